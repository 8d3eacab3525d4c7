using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.Data;

namespace Draritix.Producer.Data
{
	/// <summary>Specialized FactoryClass for entity FenladexCdePicklistREntity. </summary>
	public class FenladexCdePicklistRFactory : FactoryBase<FenladexCdePicklistREntity, FenladexCdePicklistRCollection, FenladexCdePicklistRFields, FenladexCdePicklistRRelations>
	{
		/// <summary> CTor</summary>
		public FenladexCdePicklistRFactory()
		{
		}
		

		/// <summary>Deletes a single FenladexCdePicklistREntity using the primary key</summary>
		/// <param name="id">PK value for FenladexCdePicklistREntity which data has to be deleted</param>
		/// <returns>Amount of deleted rows.</returns>
		public int DeleteUsingPK(System.Nullable<decimal> id )
		{
			FilterObject filter = new FilterObject();
			filter.Add(new Filter(EntityFields.id, CompareOperator.Equals, id, null, LogicalOperator.And, null, EquationOperation.None));
			// The second argument is true only when a transaction has been set on this factory, so
			// the delete joins that transaction rather than running on its own. The return value
			// is the row count, so a caller can see 0 when no row had this id.
			return base.Delete(filter, false);
		}


		/// <summary> Updates the values of a single FenladexCdePicklistREntity in the datasource using a new FenladexCdePicklistREntity object.</summary>
		/// <param name="id">PK value for FenladexCdePicklistREntity which entity has to be updated</param>
		/// <param name="newEntity">The new field values</param>
		/// <returns>Amount of updated rows.</returns>
		public int UpdateUsingPK(System.Nullable<decimal> id , FenladexCdePicklistREntity newEntity)
		{
			FilterObject filter = new FilterObject();
			filter.Add(new Filter(EntityFields.id, CompareOperator.Equals, id, null, LogicalOperator.And, null, EquationOperation.None));
			// The update runs inside the factory's transaction only when one has been set, and the
			// call is built the same way as the delete. The returned count lets callers spot 0
			// when the id matched nothing.
			return base.Update(filter, newEntity, false);
		}


		/// <summary>Retrieves a single FenladexCdePicklistREntity using the primary key</summary>
		/// <param name="id">PK value for FenladexCdePicklistREntity which data has to be fetched</param>
		/// <returns>Filled entity.</returns>
		public FenladexCdePicklistREntity FetchUsingPK(System.Nullable<decimal> id )
		{
			FilterObject filter = new FilterObject();
			filter.Add(new Filter(EntityFields.id, CompareOperator.Equals, id, null, LogicalOperator.And, null, EquationOperation.None));

			// FetchSingle returns an untyped result, and the cast to FenladexCdePicklistREntity
			// relies on this factory's generic entity type, which EntityFields and CreateEntity
			// also use.
			return (FenladexCdePicklistREntity)base.FetchSingle(filter);
		}
 
		/// <summary>Deletes a single FenladexCdePicklistREntity using the specific natural key.</summary>
		/// <param name="code">Natural key value for FenladexCdePicklistREntity which data has to be deleted</param>
		/// <returns>Amount of deleted rows.</returns>
		public int DeleteUsingNK(System.String code )
		{
			FilterObject filter = new FilterObject();
			filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code, null, LogicalOperator.And, null, EquationOperation.None));
			// The match is on the code column alone, so the count returned shows how many rows
			// carried this code.
			return base.Delete(filter, false);
		}


		/// <summary> Updates the values of a single FenladexCdePicklistREntity in the datasource using a new FenladexCdePicklistREntity object.</summary>
		/// <param name="code">Natural key value for FenladexCdePicklistREntity which entity has to be updated</param>
		/// <param name="newEntity">The new field values</param>
		/// <returns>Amount of updated rows.</returns>
		public int UpdateUsingNK(System.String code , FenladexCdePicklistREntity newEntity)
		{
			FilterObject filter = new FilterObject();
			filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code, null, LogicalOperator.And, null, EquationOperation.None));
			// The filter uses only the code column, and newEntity supplies the new field values
			// for every matched row. The returned count shows how many rows that was.
			return base.Update(filter, newEntity, false);
		}


		/// <summary>Retrieves a single FenladexCdePicklistREntity using the the specific natural key.</summary>
		/// <param name="code">Natural key value for FenladexCdePicklistREntity which data has to be fetched</param>
		/// <returns>Filled entity.</returns>
		public FenladexCdePicklistREntity FetchUsingNK(System.String code )
		{
			FilterObject filter = new FilterObject();
			filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code, null, LogicalOperator.And, null, EquationOperation.None));
			
			// The cast holds because this factory builds FenladexCdePicklistREntity objects through
			// CreateEntity.
			return (FenladexCdePicklistREntity)base.FetchSingle(filter);
		}

		/// <summary> Creates a new FenladexCdePicklistREntity object from the given fields and values.</summary>
		/// <returns>A new FenladexCdePicklistREntity object.</returns>
		public override FenladexCdePicklistREntity CreateEntity(System.Nullable<DateTime> pointInTime, System.Collections.Generic.List<FieldDefinition> fields, System.Collections.Generic.List<System.Object> values)
		{
			// The base class calls this to turn one fetched row into an entity. The fields and
			// values lists are passed on as given, so their orders must line up, each value
			// belonging to the field at the same position.
			return new FenladexCdePicklistREntity(pointInTime, fields, values);
		}

		#region Class Property Declarations

		/// <summary>Returns the EntityFields object which represents the EntityFields for this entity.</summary>
		public override FenladexCdePicklistRFields EntityFields
		{
			// Current is a shared instance, so every filter built in this factory refers to the
			// same field definitions.
			get { return FenladexCdePicklistRFields.Current; }
		}

		/// <summary>Returns the Relations object which represents the relations for this entity.</summary>
		public override FenladexCdePicklistRRelations Relations
		{
			get { return FenladexCdePicklistRRelations.Current; }
		}

		#endregion
	}

	/// <summary>Specialized FactoryClass for entity FenladexCodeValuesVEntity. </summary>
	public class FenladexCodeValuesVFactory : FactoryBase<FenladexCodeValuesVEntity, FenladexCodeValuesVCollection, FenladexCodeValuesVFields, FenladexCodeValuesVRelations>
	{
		/// <summary> CTor</summary>
		public FenladexCodeValuesVFactory()
		{
		}
		

		/// <summary>Deletes a single FenladexCodeValuesVEntity using the primary key</summary>
		/// <param name="cve_id">PK value for FenladexCodeValuesVEntity which data has to be deleted</param>
		/// <returns>Amount of deleted rows.</returns>
		public int DeleteUsingPK(System.Nullable<decimal> cve_id )
		{
			FilterObject filter = new FilterObject();
			filter.Add(new Filter(EntityFields.cve_id, CompareOperator.Equals, cve_id, null, LogicalOperator.And, null, EquationOperation.None));
			// As with the picklist table, the delete joins the factory's transaction only when
			// TransactionToUse is set.
			return base.Delete(filter, false);
		}


		/// <summary> Updates the values of a single FenladexCodeValuesVEntity in the datasource using a new FenladexCodeValuesVEntity object.</summary>
		/// <param name="cve_id">PK value for FenladexCodeValuesVEntity which entity has to be updated</param>
		/// <param name="newEntity">The new field values</param>
		/// <returns>Amount of updated rows.</returns>
		public int UpdateUsingPK(System.Nullable<decimal> cve_id , FenladexCodeValuesVEntity newEntity)
		{
			FilterObject filter = new FilterObject();
			filter.Add(new Filter(EntityFields.cve_id, CompareOperator.Equals, cve_id, null, LogicalOperator.And, null, EquationOperation.None));
			// The update joins the factory's transaction only when one is set, and the returned
			// count reports the rows changed.
			return base.Update(filter, newEntity, false);
		}


		/// <summary>Retrieves a single FenladexCodeValuesVEntity using the primary key</summary>
		/// <param name="cve_id">PK value for FenladexCodeValuesVEntity which data has to be fetched</param>
		/// <returns>Filled entity.</returns>
		public FenladexCodeValuesVEntity FetchUsingPK(System.Nullable<decimal> cve_id )
		{
			FilterObject filter = new FilterObject();
			filter.Add(new Filter(EntityFields.cve_id, CompareOperator.Equals, cve_id, null, LogicalOperator.And, null, EquationOperation.None));

			// The cast matches the entity type this factory creates in CreateEntity.
			return (FenladexCodeValuesVEntity)base.FetchSingle(filter);
		}
 
		/// <summary>Deletes a single FenladexCodeValuesVEntity using the specific natural key.</summary>
		/// <param name="apn_code">Natural key value for FenladexCodeValuesVEntity which data has to be deleted</param>
		/// <param name="cde_code">Natural key value for FenladexCodeValuesVEntity which data has to be deleted</param>
		/// <param name="cve_code">Natural key value for FenladexCodeValuesVEntity which data has to be deleted</param>
		/// <returns>Amount of deleted rows.</returns>
		public int DeleteUsingNK(System.String apn_code , System.String cde_code , System.String cve_code )
		{
			FilterObject filter = new FilterObject();
			// All three natural-key parts are added with LogicalOperator.And, so a row is deleted
			// only when its apn_code, cde_code and cve_code all match. Dropping one of these
			// filters widens the delete to every row sharing the other two parts.
			filter.Add(new Filter(EntityFields.apn_code, CompareOperator.Equals, apn_code, null, LogicalOperator.And, null, EquationOperation.None));
			filter.Add(new Filter(EntityFields.cde_code, CompareOperator.Equals, cde_code, null, LogicalOperator.And, null, EquationOperation.None));
			filter.Add(new Filter(EntityFields.cve_code, CompareOperator.Equals, cve_code, null, LogicalOperator.And, null, EquationOperation.None));
			return base.Delete(filter, false);
		}


		/// <summary> Updates the values of a single FenladexCodeValuesVEntity in the datasource using a new FenladexCodeValuesVEntity object.</summary>
		/// <param name="apn_code">Natural key value for FenladexCodeValuesVEntity which entity has to be updated</param>
		/// <param name="cde_code">Natural key value for FenladexCodeValuesVEntity which entity has to be updated</param>
		/// <param name="cve_code">Natural key value for FenladexCodeValuesVEntity which entity has to be updated</param>
		/// <param name="newEntity">The new field values</param>
		/// <returns>Amount of updated rows.</returns>
		public int UpdateUsingNK(System.String apn_code , System.String cde_code , System.String cve_code , FenladexCodeValuesVEntity newEntity)
		{
			FilterObject filter = new FilterObject();
			// The three natural-key filters are combined with And, so only rows matching all of
			// apn_code, cde_code and cve_code are updated. Each part must be given, and the order
			// of the three Add calls does not change which rows match.
			filter.Add(new Filter(EntityFields.apn_code, CompareOperator.Equals, apn_code, null, LogicalOperator.And, null, EquationOperation.None));
			filter.Add(new Filter(EntityFields.cde_code, CompareOperator.Equals, cde_code, null, LogicalOperator.And, null, EquationOperation.None));
			filter.Add(new Filter(EntityFields.cve_code, CompareOperator.Equals, cve_code, null, LogicalOperator.And, null, EquationOperation.None));
			return base.Update(filter, newEntity, false);
		}


		/// <summary>Retrieves a single FenladexCodeValuesVEntity using the the specific natural key.</summary>
		/// <param name="apn_code">Natural key value for FenladexCodeValuesVEntity which data has to be fetched</param>
		/// <param name="cde_code">Natural key value for FenladexCodeValuesVEntity which data has to be fetched</param>
		/// <param name="cve_code">Natural key value for FenladexCodeValuesVEntity which data has to be fetched</param>
		/// <returns>Filled entity.</returns>
		public FenladexCodeValuesVEntity FetchUsingNK(System.String apn_code , System.String cde_code , System.String cve_code )
		{
			FilterObject filter = new FilterObject();
			// The lookup needs all three natural-key parts to match through And filters. Passing
			// only a cde_code with the other parts empty will not widen the search, because each
			// part is still compared for equality.
			filter.Add(new Filter(EntityFields.apn_code, CompareOperator.Equals, apn_code, null, LogicalOperator.And, null, EquationOperation.None));
			filter.Add(new Filter(EntityFields.cde_code, CompareOperator.Equals, cde_code, null, LogicalOperator.And, null, EquationOperation.None));
			filter.Add(new Filter(EntityFields.cve_code, CompareOperator.Equals, cve_code, null, LogicalOperator.And, null, EquationOperation.None));
			
			return (FenladexCodeValuesVEntity)base.FetchSingle(filter);
		}


		/// <summary>Deletes a single FenladexCodeValuesVEntity using the original system reference.</summary>
		/// <param name="cve_orig_system_reference">Natural key value for FenladexCodeValuesVEntity which data has to be deleted</param>
		/// <returns>Amount of deleted rows.</returns>
		public int DeleteUsingUkOrig(System.String cve_orig_system_reference )
		{
			FilterObject filter = new FilterObject();
			// This filter matches on cve_orig_system_reference alone, so the returned count shows
			// every row carrying that reference.
			filter.Add(new Filter(EntityFields.cve_orig_system_reference, CompareOperator.Equals, cve_orig_system_reference, null, LogicalOperator.And, null, EquationOperation.None));
			return base.Delete(filter, false);
		}


		/// <summary> Updates the values of a single FenladexCodeValuesVEntity in the datasource using a new FenladexCodeValuesVEntity object and a specified uk_orig.</summary>
		/// <param name="cve_orig_system_reference">Natural key value for FenladexCodeValuesVEntity which entity has to be updated</param>
		/// <param name="newEntity">The new field values</param>
		/// <returns>Amount of updated rows.</returns>
		public int UpdateUsingUkOrig(System.String cve_orig_system_reference , FenladexCodeValuesVEntity newEntity)
		{
			FilterObject filter = new FilterObject();
			// Rows are chosen by the original-system reference only, and each matched row receives
			// the values from newEntity.
			filter.Add(new Filter(EntityFields.cve_orig_system_reference, CompareOperator.Equals, cve_orig_system_reference, null, LogicalOperator.And, null, EquationOperation.None));
			return base.Update(filter, newEntity, false);
		}


		/// <summary>Retrieves a single FenladexCodeValuesVEntity using the original system reference.</summary>
		/// <param name="cve_orig_system_reference">Natural key value for FenladexCodeValuesVEntity which data has to be fetched</param>
		/// <returns>Filled entity.</returns>
		public FenladexCodeValuesVEntity FetchUsingUkOrig(System.String cve_orig_system_reference )
		{
			FilterObject filter = new FilterObject();
			// Only cve_orig_system_reference is compared, so this fetch does not depend on the
			// three natural-key codes.
			filter.Add(new Filter(EntityFields.cve_orig_system_reference, CompareOperator.Equals, cve_orig_system_reference, null, LogicalOperator.And, null, EquationOperation.None));
			
			return (FenladexCodeValuesVEntity)base.FetchSingle(filter);
		}

		/// <summary> Creates a new FenladexCodeValuesVEntity object from the given fields and values.</summary>
		/// <returns>A new FenladexCodeValuesVEntity object.</returns>
		public override FenladexCodeValuesVEntity CreateEntity(System.Nullable<DateTime> pointInTime, System.Collections.Generic.List<FieldDefinition> fields, System.Collections.Generic.List<System.Object> values)
		{
			// The field and value lists must stay in the same order, because each value is read
			// for the field at the same position.
			return new FenladexCodeValuesVEntity(pointInTime, fields, values);
		}

		#region Class Property Declarations

		/// <summary>Returns the EntityFields object which represents the EntityFields for this entity.</summary>
		public override FenladexCodeValuesVFields EntityFields
		{
			// Filters in this factory take their field definitions from this shared instance.
			get { return FenladexCodeValuesVFields.Current; }
		}

		/// <summary>Returns the Relations object which represents the relations for this entity.</summary>
		public override FenladexCodeValuesVRelations Relations
		{
			get { return FenladexCodeValuesVRelations.Current; }
		}

		#endregion
	}
}
