using System;
using System.Collections.Generic;
using Draritix.Data;

#pragma warning disable 1591

namespace Draritix.Producer.Data
{
	/// <summary>
	/// FenladexIndexColumnsVFactory class.
	/// </summary>
	public class FenladexIndexColumnsVFactory : FactoryBase<FenladexIndexColumnsVEntity, FenladexIndexColumnsVCollection, FenladexIndexColumnsVFields, FenladexIndexColumnsVRelations>
	{
		/// <inheritdoc />
		public FenladexIndexColumnsVFactory () :
			base()
		{
		}
		
		#region Class Property Declarations

		/// <inheritdoc />
		public override FenladexIndexColumnsVFields EntityFields
		{
			get
			{ 
				// The field set is the shared Current instance rather than a new one per factory.
				// Every filter built here therefore refers to the same field definitions.
				return FenladexIndexColumnsVFields.Current;
			}
		}

		/// <inheritdoc />
		public override FenladexIndexColumnsVRelations Relations
		{
			get
			{ 
				// Relations likewise returns the shared Current instance.
				return FenladexIndexColumnsVRelations.Current;
			}
		}

		#endregion

		#region Custom Attributes
		
		/// <summary>
		/// Method to raise a delete action based on a PK.
		/// </summary>
		/// <param name="icn_id">PK field 'ICN_ID' of table 'FENLADEX_INDEX_COLUMNS_V'.</param>
		/// <returns>Amount of changes</returns>
		public int DeleteUsingPK(Nullable<System.Decimal> icn_id)
		{
			FilterObject filter = new FilterObject();
			
			// The primary key is matched on EntityFields.IndexColumnId, not a field named after
			// ICN_ID. If the field mapping is renamed, all three PK methods must follow together.
			filter.Add(new Filter(EntityFields.IndexColumnId, CompareOperator.Equals, icn_id));
			
			return Delete(filter);
		}

		/// <summary>
		/// Method to raise an update action based on a PK.
		/// </summary>
		/// <param name="icn_id">PK field 'ICN_ID' of table 'FENLADEX_INDEX_COLUMNS_V'.</param>
		/// <param name="newEntity">Entity with new values to update to.</param>
		/// <returns>Amount of changes</returns>
		public int UpdateUsingPK(Nullable<System.Decimal> icn_id, FenladexIndexColumnsVEntity newEntity)
		{
			FilterObject filter = new FilterObject();

			filter.Add(new Filter(EntityFields.IndexColumnId, CompareOperator.Equals, icn_id));

			// The whole of newEntity is handed to Update together with the PK filter. This method
			// does not choose which of its values are written.
			return Update(filter, newEntity);
		}

		/// <summary>
		/// Method to fetch a single record based on a PK.
		/// </summary>
		/// <param name="icn_id">PK field 'ICN_ID' of table 'FENLADEX_INDEX_COLUMNS_V'.</param>
		/// <returns>Entity.</returns>
		public FenladexIndexColumnsVEntity FetchUsingPK(Nullable<System.Decimal> icn_id)
		{
			FilterObject filter = new FilterObject();
			
			filter.Add(new Filter(EntityFields.IndexColumnId, CompareOperator.Equals, icn_id));
			
			// FetchSingle is given only the PK condition. Any other narrowing, such as by point in
			// time, has to come from the base class.
			return FetchSingle(filter);
		}


		/// <summary>
		/// Method to raise a delete action based on a NK.
		/// </summary>
		/// <param name="apn_idx_code">NK field 'APN_IDX_CODE' of table 'FENLADEX_INDEX_COLUMNS_V'.</param>
		/// <param name="tbe_idx_code">NK field 'TBE_IDX_CODE' of table 'FENLADEX_INDEX_COLUMNS_V'.</param>
		/// <param name="idx_name">NK field 'IDX_NAME' of table 'FENLADEX_INDEX_COLUMNS_V'.</param>
		/// <param name="icn_position">NK field 'ICN_POSITION' of table 'FENLADEX_INDEX_COLUMNS_V'.</param>
		/// <returns>Amount of changes</returns>
		public int DeleteUsingNK(System.String apn_idx_code, System.String tbe_idx_code, System.String idx_name, Nullable<System.Decimal> icn_position)
		{
			FilterObject filter = new FilterObject();
			
			// The natural key is the index, given by its three code and name parts, plus the
			// column position within it. All four conditions are added to one filter, so a row is
			// matched only if it agrees on every part. Dropping one widens the match from a single
			// position to many rows.
			filter.Add(new Filter(EntityFields.apn_idx_code, CompareOperator.Equals, apn_idx_code));
			filter.Add(new Filter(EntityFields.tbe_idx_code, CompareOperator.Equals, tbe_idx_code));
			filter.Add(new Filter(EntityFields.idx_name, CompareOperator.Equals, idx_name));
			// icn_position is added even when it is null, like every other key part here. How an
			// equality test against null is turned into a condition is left to Filter and
			// FetchSingle. Callers should pass a real position when they mean one entry.
			filter.Add(new Filter(EntityFields.icn_position, CompareOperator.Equals, icn_position));
			
			// The count returned is whatever Delete reports for this filter. With a partial or
			// null key it can be more than one, so callers should check it rather than assume one
			// row.
			return Delete(filter);
		}

		/// <summary>
		/// Method to raise an update action based on a NK.
		/// </summary>
		/// <param name="apn_idx_code">NK field 'APN_IDX_CODE' of table 'FENLADEX_INDEX_COLUMNS_V'.</param>
		/// <param name="tbe_idx_code">NK field 'TBE_IDX_CODE' of table 'FENLADEX_INDEX_COLUMNS_V'.</param>
		/// <param name="idx_name">NK field 'IDX_NAME' of table 'FENLADEX_INDEX_COLUMNS_V'.</param>
		/// <param name="icn_position">NK field 'ICN_POSITION' of table 'FENLADEX_INDEX_COLUMNS_V'.</param>
		/// <param name="newEntity">Entity with new values to update to.</param>
		/// <returns>Amount of changes</returns>
		public int UpdateUsingNK(System.String apn_idx_code, System.String tbe_idx_code, System.String idx_name, Nullable<System.Decimal> icn_position, FenladexIndexColumnsVEntity newEntity)
		{
			FilterObject filter = new FilterObject();

			filter.Add(new Filter(EntityFields.apn_idx_code, CompareOperator.Equals, apn_idx_code));
			filter.Add(new Filter(EntityFields.tbe_idx_code, CompareOperator.Equals, tbe_idx_code));
			filter.Add(new Filter(EntityFields.idx_name, CompareOperator.Equals, idx_name));
			filter.Add(new Filter(EntityFields.icn_position, CompareOperator.Equals, icn_position));

			return Update(filter, newEntity);
		}

		/// <summary>
		/// Method to fetch a single record based on a NK.
		/// </summary>
		/// <param name="apn_idx_code">NK field 'APN_IDX_CODE' of table 'FENLADEX_INDEX_COLUMNS_V'.</param>
		/// <param name="tbe_idx_code">NK field 'TBE_IDX_CODE' of table 'FENLADEX_INDEX_COLUMNS_V'.</param>
		/// <param name="idx_name">NK field 'IDX_NAME' of table 'FENLADEX_INDEX_COLUMNS_V'.</param>
		/// <param name="icn_position">NK field 'ICN_POSITION' of table 'FENLADEX_INDEX_COLUMNS_V'.</param>
		/// <returns>Entity.</returns>
		public FenladexIndexColumnsVEntity FetchUsingNK(System.String apn_idx_code, System.String tbe_idx_code, System.String idx_name, Nullable<System.Decimal> icn_position)
		{
			FilterObject filter = new FilterObject();
			
			filter.Add(new Filter(EntityFields.apn_idx_code, CompareOperator.Equals, apn_idx_code));
			filter.Add(new Filter(EntityFields.tbe_idx_code, CompareOperator.Equals, tbe_idx_code));
			filter.Add(new Filter(EntityFields.idx_name, CompareOperator.Equals, idx_name));
			filter.Add(new Filter(EntityFields.icn_position, CompareOperator.Equals, icn_position));
			
			// This uses the same four conditions as DeleteUsingNK and UpdateUsingNK. Keep the
			// three NK methods in step, or a fetched row may not be the one a later update or
			// delete touches.
			return FetchSingle(filter);
		}


		/// <summary>
		/// Method to raise a delete action based on a UK.
		/// </summary>
		/// <param name="icn_orig_system_reference">UK field 'ICN_ORIG_SYSTEM_REFERENCE' of table 'FENLADEX_INDEX_COLUMNS_V'.</param>
		/// <returns>Amount of changes</returns>
		public int DeleteUsingUkOrig(System.String icn_orig_system_reference)
		{
			FilterObject filter = new FilterObject();
			
			// icn_orig_system_reference is the only condition, so this key must be unique on its
			// own. A null or empty reference is passed through unchanged.
			filter.Add(new Filter(EntityFields.icn_orig_system_reference, CompareOperator.Equals, icn_orig_system_reference));
			
			return Delete(filter);
		}

		/// <summary>
		/// Method to raise an update action based on a UK.
		/// </summary>
		/// <param name="icn_orig_system_reference">UK field 'ICN_ORIG_SYSTEM_REFERENCE' of table 'FENLADEX_INDEX_COLUMNS_V'.</param>
		/// <param name="newEntity">Entity with new values to update to.</param>
		/// <returns>Amount of changes</returns>
		public int UpdateUsingUkOrig(System.String icn_orig_system_reference, FenladexIndexColumnsVEntity newEntity)
		{
			FilterObject filter = new FilterObject();

			// This shares its single condition with DeleteUsingUkOrig and FetchUsingUkOrig, so
			// changing one means changing all three.
			filter.Add(new Filter(EntityFields.icn_orig_system_reference, CompareOperator.Equals, icn_orig_system_reference));

			return Update(filter, newEntity);
		}

		/// <summary>
		/// Method to fetch a single record based on a UK.
		/// </summary>
		/// <param name="icn_orig_system_reference">UK field 'ICN_ORIG_SYSTEM_REFERENCE' of table 'FENLADEX_INDEX_COLUMNS_V'.</param>
		/// <returns>Entity.</returns>
		public FenladexIndexColumnsVEntity FetchUsingUkOrig(System.String icn_orig_system_reference)
		{
			FilterObject filter = new FilterObject();
			
			filter.Add(new Filter(EntityFields.icn_orig_system_reference, CompareOperator.Equals, icn_orig_system_reference));
			
			return FetchSingle(filter);
		}


		/// <summary>
		/// Method to raise a delete action based on a UK.
		/// </summary>
		/// <param name="apn_idx_code">UK field 'APN_IDX_CODE' of table 'FENLADEX_INDEX_COLUMNS_V'.</param>
		/// <param name="tbe_idx_code">UK field 'TBE_IDX_CODE' of table 'FENLADEX_INDEX_COLUMNS_V'.</param>
		/// <param name="idx_name">UK field 'IDX_NAME' of table 'FENLADEX_INDEX_COLUMNS_V'.</param>
		/// <param name="apn_tbe_code">UK field 'APN_TBE_CODE' of table 'FENLADEX_INDEX_COLUMNS_V'.</param>
		/// <param name="tbe_tcn_code">UK field 'TBE_TCN_CODE' of table 'FENLADEX_INDEX_COLUMNS_V'.</param>
		/// <param name="tcn_name">UK field 'TCN_NAME' of table 'FENLADEX_INDEX_COLUMNS_V'.</param>
		/// <returns>Amount of changes</returns>
		public int DeleteUsingUkTcn(System.String apn_idx_code, System.String tbe_idx_code, System.String idx_name, System.String apn_tbe_code, System.String tbe_tcn_code, System.String tcn_name)
		{
			FilterObject filter = new FilterObject();
			
			// The column-based key reuses the first three natural-key parts (apn_idx_code,
			// tbe_idx_code, idx_name) but swaps icn_position for the table column, identified by
			// apn_tbe_code, tbe_tcn_code and tcn_name. Keep those three shared conditions
			// identical to the natural-key methods, so both keys address entries of the same index
			// in the same way.
			filter.Add(new Filter(EntityFields.apn_idx_code, CompareOperator.Equals, apn_idx_code));
			filter.Add(new Filter(EntityFields.tbe_idx_code, CompareOperator.Equals, tbe_idx_code));
			filter.Add(new Filter(EntityFields.idx_name, CompareOperator.Equals, idx_name));
			filter.Add(new Filter(EntityFields.apn_tbe_code, CompareOperator.Equals, apn_tbe_code));
			filter.Add(new Filter(EntityFields.tbe_tcn_code, CompareOperator.Equals, tbe_tcn_code));
			filter.Add(new Filter(EntityFields.tcn_name, CompareOperator.Equals, tcn_name));
			
			return Delete(filter);
		}

		/// <summary>
		/// Method to raise an update action based on a UK.
		/// </summary>
		/// <param name="apn_idx_code">UK field 'APN_IDX_CODE' of table 'FENLADEX_INDEX_COLUMNS_V'.</param>
		/// <param name="tbe_idx_code">UK field 'TBE_IDX_CODE' of table 'FENLADEX_INDEX_COLUMNS_V'.</param>
		/// <param name="idx_name">UK field 'IDX_NAME' of table 'FENLADEX_INDEX_COLUMNS_V'.</param>
		/// <param name="apn_tbe_code">UK field 'APN_TBE_CODE' of table 'FENLADEX_INDEX_COLUMNS_V'.</param>
		/// <param name="tbe_tcn_code">UK field 'TBE_TCN_CODE' of table 'FENLADEX_INDEX_COLUMNS_V'.</param>
		/// <param name="tcn_name">UK field 'TCN_NAME' of table 'FENLADEX_INDEX_COLUMNS_V'.</param>
		/// <param name="newEntity">Entity with new values to update to.</param>
		/// <returns>Amount of changes</returns>
		public int UpdateUsingUkTcn(System.String apn_idx_code, System.String tbe_idx_code, System.String idx_name, System.String apn_tbe_code, System.String tbe_tcn_code, System.String tcn_name, FenladexIndexColumnsVEntity newEntity)
		{
			FilterObject filter = new FilterObject();

			// This is the same six-part filter as DeleteUsingUkTcn. Update writes newEntity to
			// every row it matches.
			filter.Add(new Filter(EntityFields.apn_idx_code, CompareOperator.Equals, apn_idx_code));
			filter.Add(new Filter(EntityFields.tbe_idx_code, CompareOperator.Equals, tbe_idx_code));
			filter.Add(new Filter(EntityFields.idx_name, CompareOperator.Equals, idx_name));
			filter.Add(new Filter(EntityFields.apn_tbe_code, CompareOperator.Equals, apn_tbe_code));
			filter.Add(new Filter(EntityFields.tbe_tcn_code, CompareOperator.Equals, tbe_tcn_code));
			filter.Add(new Filter(EntityFields.tcn_name, CompareOperator.Equals, tcn_name));

			return Update(filter, newEntity);
		}

		/// <summary>
		/// Method to fetch a single record based on a UK.
		/// </summary>
		/// <param name="apn_idx_code">UK field 'APN_IDX_CODE' of table 'FENLADEX_INDEX_COLUMNS_V'.</param>
		/// <param name="tbe_idx_code">UK field 'TBE_IDX_CODE' of table 'FENLADEX_INDEX_COLUMNS_V'.</param>
		/// <param name="idx_name">UK field 'IDX_NAME' of table 'FENLADEX_INDEX_COLUMNS_V'.</param>
		/// <param name="apn_tbe_code">UK field 'APN_TBE_CODE' of table 'FENLADEX_INDEX_COLUMNS_V'.</param>
		/// <param name="tbe_tcn_code">UK field 'TBE_TCN_CODE' of table 'FENLADEX_INDEX_COLUMNS_V'.</param>
		/// <param name="tcn_name">UK field 'TCN_NAME' of table 'FENLADEX_INDEX_COLUMNS_V'.</param>
		/// <returns>Entity.</returns>
		public FenladexIndexColumnsVEntity FetchUsingUkTcn(System.String apn_idx_code, System.String tbe_idx_code, System.String idx_name, System.String apn_tbe_code, System.String tbe_tcn_code, System.String tcn_name)
		{
			FilterObject filter = new FilterObject();
			
			// All six conditions must match before FetchSingle is called. Leaving any one out
			// could match several columns of the same index.
			filter.Add(new Filter(EntityFields.apn_idx_code, CompareOperator.Equals, apn_idx_code));
			filter.Add(new Filter(EntityFields.tbe_idx_code, CompareOperator.Equals, tbe_idx_code));
			filter.Add(new Filter(EntityFields.idx_name, CompareOperator.Equals, idx_name));
			filter.Add(new Filter(EntityFields.apn_tbe_code, CompareOperator.Equals, apn_tbe_code));
			filter.Add(new Filter(EntityFields.tbe_tcn_code, CompareOperator.Equals, tbe_tcn_code));
			filter.Add(new Filter(EntityFields.tcn_name, CompareOperator.Equals, tcn_name));
			
			return FetchSingle(filter);
		}
		#endregion

		#region Included Code

		/// <inheritdoc />
		public override FenladexIndexColumnsVEntity CreateEntity(Nullable<System.DateTime> pointInTime, List<FieldDefinition> fields, List<object> values)
		{
			// Rows are built straight from the parallel fields and values lists plus pointInTime.
			// The entity constructor decides how they line up, so the lists must come from the
			// same fetch.
			return new FenladexIndexColumnsVEntity(pointInTime, fields, values);
		}

		#endregion
	}	
}
#pragma warning restore 1591
