using System;
using System.Collections.Generic;

using Draritix.Data;

namespace Draritix.Producer.Data
{	
	/// <summary>
	///	<para>Generated Factory class which produces instances of <see cref="FenladexDualVCollection"/> collections and <see cref="FenladexDualVEntity"/> instances for the 'FenladexDualV' table.</para>
	/// </summary>
	public class FenladexDualVFactory : FactoryBase<FenladexDualVEntity, FenladexDualVCollection,
		FenladexDualVFields, FenladexDualVRelations>
		
	{			
		/// <summary> CTor</summary>
		public FenladexDualVFactory()
		{
		}
		
		/// <summary>Removes the entity with the PkValue passed in from the persistent storage </summary>
		public int DeleteUsingPK(decimal? dal_id)
		{
			FilterObject filter = new FilterObject();
			// The primary key is the only condition, so at most one row should match; the int
			// result comes straight from the base delete.
			Filter filterDAL_ID = filter.Add(new Filter(EntityFields.dal_id, CompareOperator.Equals, dal_id));
			return base.Delete(filter, true);
		}

		/// <summary>
		/// Updates using unique key.
		/// </summary>
		/// <param name="dal_id">The dal id.</param>
		/// <param name="newEntity">The new entity.</param>
		/// <returns></returns>
		public int UpdateUsingPK(decimal? dal_id, FenladexDualVEntity newEntity)
		{
			FilterObject filter = new FilterObject();
			// Matching is on the key argument, so newEntity's own key value does not choose the
			// row.
			Filter filterDAL_ID = filter.Add(new Filter(EntityFields.dal_id, CompareOperator.Equals, dal_id));
			return base.Update(filter, newEntity, true);
		}

		/// <summary>
		/// Fetches using unique key.
		/// </summary>
		/// <param name="dal_id">The dal id.</param>
		/// <returns></returns>
		public FenladexDualVEntity FetchUsingPK(decimal? dal_id)
		{
			FilterObject filter = new FilterObject();
			Filter filterDAL_ID = filter.Add(new Filter(EntityFields.dal_id, CompareOperator.Equals, dal_id));
			return base.FetchSingle(filter);
		}

		/// <summary>
		/// Removes the entity with the natural key passed in from the persistent storage.
		/// </summary>
		public int DeleteUsingNK(string dal_dummy)
		{
			FilterObject filter = new FilterObject();
			// The dummy column is the only condition, so every row with this value is deleted.
			Filter filterDAL_DUMMY = filter.Add(new Filter(EntityFields.dal_dummy, CompareOperator.Equals, dal_dummy));
			return base.Delete(filter, true);
		}

		/// <summary>
		/// Updates using unique key.
		/// </summary>
		/// <param name="dal_dummy">The dal dummy.</param>
		/// <param name="newEntity">The new entity.</param>
		/// <returns></returns>
		public int UpdateUsingNK(string dal_dummy, FenladexDualVEntity newEntity)
		{
			FilterObject filter = new FilterObject();
			// Rows are selected by the argument, not by the value held in newEntity.
			Filter filterDAL_DUMMY = filter.Add(new Filter(EntityFields.dal_dummy, CompareOperator.Equals, dal_dummy));
			return base.Update(filter, newEntity, true);
		}

		/// <summary>
		/// Fetches using unique key.
		/// </summary>
		/// <param name="dal_dummy">The dal dummy.</param>
		/// <returns></returns>
		public FenladexDualVEntity FetchUsingNK(string dal_dummy)
		{
			FilterObject filter = new FilterObject();
			// The single-row fetch relies on the dummy column being unique.
			Filter filterDAL_DUMMY = filter.Add(new Filter(EntityFields.dal_dummy, CompareOperator.Equals, dal_dummy));
			return base.FetchSingle(filter);
		}
		
		/// <summary>
		///	<para>Create a new Entity instance of the type FenladexDualVEntity</para>
		/// </summary>
		public override FenladexDualVEntity CreateEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
		{
			// The point in time, the field list and the value list go to the entity unchanged, so
			// the two lists must stay in the same order and have the same length.
			return new FenladexDualVEntity(pointInTime, fields, values);
		}
		
		/// <summary>
		///	<para>Create a new Fields instance of the type FenladexDualVFields</para>
		/// </summary>
		public override FenladexDualVFields EntityFields
		{
			get
			{
				// Every call returns the shared Current instance, so the filters built in this
				// factory all draw on the same field descriptions.
				return FenladexDualVFields.Current;
			}
		}
		
		/// <summary>
		///	<para>Returns the Relations instance of the type FenladexDualVRelations</para>
		/// </summary>
		public override FenladexDualVRelations Relations
		{
			get
			{
				// Returns the shared Current relations instance rather than building a new one on
				// each access.
				return FenladexDualVRelations.Current;
			}
		}
	}
	
	/// <summary>
	///	<para>Generated Factory class which produces instances of <see cref="FenladexFtnPicklistRCollection"/> collections and <see cref="FenladexFtnPicklistREntity"/> instances for the 'FenladexFtnPicklistR' table.</para>
	/// </summary>
	public class FenladexFtnPicklistRFactory : FactoryBase<FenladexFtnPicklistREntity, FenladexFtnPicklistRCollection,
		FenladexFtnPicklistRFields, FenladexFtnPicklistRRelations>
		
	{			
		/// <summary> CTor</summary>
		public FenladexFtnPicklistRFactory()
		{
		}
		
		/// <summary>Removes the entity with the PkValue passed in from the persistent storage </summary>
		public int DeleteUsingPK(decimal? id)
		{
			FilterObject filter = new FilterObject();
			// The id is the only condition; the int result comes straight from the base delete.
			Filter filterID = filter.Add(new Filter(EntityFields.id, CompareOperator.Equals, id));
			return base.Delete(filter, true);
		}

		/// <summary>
		/// Updates using unique key.
		/// </summary>
		/// <param name="id">The id.</param>
		/// <param name="newEntity">The new entity.</param>
		/// <returns></returns>
		public int UpdateUsingPK(decimal? id, FenladexFtnPicklistREntity newEntity)
		{
			FilterObject filter = new FilterObject();
			// Matching is on the id argument, not on newEntity's id.
			Filter filterID = filter.Add(new Filter(EntityFields.id, CompareOperator.Equals, id));
			return base.Update(filter, newEntity, true);
		}

		/// <summary>
		/// Fetches using unique key.
		/// </summary>
		/// <param name="id">The id.</param>
		/// <returns></returns>
		public FenladexFtnPicklistREntity FetchUsingPK(decimal? id)
		{
			FilterObject filter = new FilterObject();
			Filter filterID = filter.Add(new Filter(EntityFields.id, CompareOperator.Equals, id));
			return base.FetchSingle(filter);
		}

		/// <summary>
		/// Removes the entity with the natural key passed in from the persistent storage.
		/// </summary>
		public int DeleteUsingNK(string code)
		{
			FilterObject filter = new FilterObject();
			// The picklist code is the only condition, so every row with this code is deleted.
			Filter filterCODE = filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));
			return base.Delete(filter, true);
		}

		/// <summary>
		/// Updates using unique key.
		/// </summary>
		/// <param name="code">The code.</param>
		/// <param name="newEntity">The new entity.</param>
		/// <returns></returns>
		public int UpdateUsingNK(string code, FenladexFtnPicklistREntity newEntity)
		{
			FilterObject filter = new FilterObject();
			// Rows are selected by the code argument, not by the code held in newEntity.
			Filter filterCODE = filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));
			return base.Update(filter, newEntity, true);
		}

		/// <summary>
		/// Fetches using unique key.
		/// </summary>
		/// <param name="code">The code.</param>
		/// <returns></returns>
		public FenladexFtnPicklistREntity FetchUsingNK(string code)
		{
			FilterObject filter = new FilterObject();
			// The single-row fetch relies on the picklist code being unique.
			Filter filterCODE = filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));
			return base.FetchSingle(filter);
		}
		
		/// <summary>
		///	<para>Create a new Entity instance of the type FenladexFtnPicklistREntity</para>
		/// </summary>
		public override FenladexFtnPicklistREntity CreateEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
		{
			// The field and value lists are passed through unchanged and must correspond position
			// by position.
			return new FenladexFtnPicklistREntity(pointInTime, fields, values);
		}
		
		/// <summary>
		///	<para>Create a new Fields instance of the type FenladexFtnPicklistRFields</para>
		/// </summary>
		public override FenladexFtnPicklistRFields EntityFields
		{
			get
			{
				// Returns the shared Current instance, so all key filters here use the same field
				// descriptions.
				return FenladexFtnPicklistRFields.Current;
			}
		}
		
		/// <summary>
		///	<para>Returns the Relations instance of the type FenladexFtnPicklistRRelations</para>
		/// </summary>
		public override FenladexFtnPicklistRRelations Relations
		{
			get
			{
				return FenladexFtnPicklistRRelations.Current;
			}
		}
	}
	
	/// <summary>
	///	<para>Generated Factory class which produces instances of <see cref="FenladexFunctionsVCollection"/> collections and <see cref="FenladexFunctionsVEntity"/> instances for the 'FenladexFunctionsV' table.</para>
	/// </summary>
	public class FenladexFunctionsVFactory : FactoryBase<FenladexFunctionsVEntity, FenladexFunctionsVCollection,
		FenladexFunctionsVFields, FenladexFunctionsVRelations>
		
	{			
		/// <summary> CTor</summary>
		public FenladexFunctionsVFactory()
		{
		}
		
		/// <summary>Removes the entity with the PkValue passed in from the persistent storage </summary>
		public int DeleteUsingPK(decimal? ftn_id)
		{
			FilterObject filter = new FilterObject();
			// The function id is the only condition; the int result comes straight from the base
			// delete.
			Filter filterFTN_ID = filter.Add(new Filter(EntityFields.ftn_id, CompareOperator.Equals, ftn_id));
			return base.Delete(filter, true);
		}

		/// <summary>
		/// Updates using unique key.
		/// </summary>
		/// <param name="ftn_id">The ftn id.</param>
		/// <param name="newEntity">The new entity.</param>
		/// <returns></returns>
		public int UpdateUsingPK(decimal? ftn_id, FenladexFunctionsVEntity newEntity)
		{
			FilterObject filter = new FilterObject();
			// Matching is on the id argument, not on newEntity's id.
			Filter filterFTN_ID = filter.Add(new Filter(EntityFields.ftn_id, CompareOperator.Equals, ftn_id));
			return base.Update(filter, newEntity, true);
		}

		/// <summary>
		/// Fetches using unique key.
		/// </summary>
		/// <param name="ftn_id">The ftn id.</param>
		/// <returns></returns>
		public FenladexFunctionsVEntity FetchUsingPK(decimal? ftn_id)
		{
			FilterObject filter = new FilterObject();
			Filter filterFTN_ID = filter.Add(new Filter(EntityFields.ftn_id, CompareOperator.Equals, ftn_id));
			return base.FetchSingle(filter);
		}

		/// <summary>
		/// Removes the entity with the natural key passed in from the persistent storage.
		/// </summary>
		public int DeleteUsingNK(string ftn_code)
		{
			FilterObject filter = new FilterObject();
			// Only the function code is compared, so if two functions ever share a code, this
			// delete removes both.
			Filter filterFTN_CODE = filter.Add(new Filter(EntityFields.ftn_code, CompareOperator.Equals, ftn_code));
			return base.Delete(filter, true);
		}

		/// <summary>
		/// Updates using unique key.
		/// </summary>
		/// <param name="ftn_code">The ftn code.</param>
		/// <param name="newEntity">The new entity.</param>
		/// <returns></returns>
		public int UpdateUsingNK(string ftn_code, FenladexFunctionsVEntity newEntity)
		{
			FilterObject filter = new FilterObject();
			// Rows are selected by the code passed in, not by the code held in newEntity, which
			// lets a caller change a function's code through this call.
			Filter filterFTN_CODE = filter.Add(new Filter(EntityFields.ftn_code, CompareOperator.Equals, ftn_code));
			return base.Update(filter, newEntity, true);
		}

		/// <summary>
		/// Fetches using unique key.
		/// </summary>
		/// <param name="ftn_code">The ftn code.</param>
		/// <returns></returns>
		public FenladexFunctionsVEntity FetchUsingNK(string ftn_code)
		{
			FilterObject filter = new FilterObject();
			// The single-row fetch relies on the function code being unique in storage.
			Filter filterFTN_CODE = filter.Add(new Filter(EntityFields.ftn_code, CompareOperator.Equals, ftn_code));
			return base.FetchSingle(filter);
		}

		/// <summary>
		/// Removes the entity with the original system reference passed in from the persistent storage.
		/// </summary>
		public int DeleteUsingUkOrig(string ftn_orig_system_reference)
		{
			FilterObject filter = new FilterObject();
			// The filter holds one equality condition on the original-system reference, so this
			// delete reaches every row carrying that reference; it removes one record only while
			// the reference stays unique in storage.
			Filter filterFTN_ORIG_SYSTEM_REFERENCE = filter.Add(new Filter(EntityFields.ftn_orig_system_reference, CompareOperator.Equals, ftn_orig_system_reference));
			return base.Delete(filter, true);
		}

		/// <summary>
		/// Updates using unique key.
		/// </summary>
		/// <param name="ftn_orig_system_reference">The ftn orig system reference.</param>
		/// <param name="newEntity">The new entity.</param>
		/// <returns></returns>
		public int UpdateUsingUkOrig(string ftn_orig_system_reference, FenladexFunctionsVEntity newEntity)
		{
			FilterObject filter = new FilterObject();
			// Matching is on the original-system reference alone, so the key fields inside
			// newEntity play no part in choosing which rows are updated.
			Filter filterFTN_ORIG_SYSTEM_REFERENCE = filter.Add(new Filter(EntityFields.ftn_orig_system_reference, CompareOperator.Equals, ftn_orig_system_reference));
			return base.Update(filter, newEntity, true);
		}

		/// <summary>
		/// Fetches using unique key.
		/// </summary>
		/// <param name="ftn_orig_system_reference">The ftn orig system reference.</param>
		/// <returns></returns>
		public FenladexFunctionsVEntity FetchUsingUkOrig(string ftn_orig_system_reference)
		{
			FilterObject filter = new FilterObject();
			// The original-system reference is the third lookup key besides the primary key and
			// the function code; the single-row fetch expects it to pick out at most one function.
			Filter filterFTN_ORIG_SYSTEM_REFERENCE = filter.Add(new Filter(EntityFields.ftn_orig_system_reference, CompareOperator.Equals, ftn_orig_system_reference));
			return base.FetchSingle(filter);
		}
		
		/// <summary>
		///	<para>Create a new Entity instance of the type FenladexFunctionsVEntity</para>
		/// </summary>
		public override FenladexFunctionsVEntity CreateEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
		{
			// The field and value lists are passed through unchanged and must correspond position
			// by position.
			return new FenladexFunctionsVEntity(pointInTime, fields, values);
		}
		
		/// <summary>
		///	<para>Create a new Fields instance of the type FenladexFunctionsVFields</para>
		/// </summary>
		public override FenladexFunctionsVFields EntityFields
		{
			get
			{
				// Returns the shared Current instance, so all key filters here use the same field
				// descriptions.
				return FenladexFunctionsVFields.Current;
			}
		}
		
		/// <summary>
		///	<para>Returns the Relations instance of the type FenladexFunctionsVRelations</para>
		/// </summary>
		public override FenladexFunctionsVRelations Relations
		{
			get
			{
				return FenladexFunctionsVRelations.Current;
			}
		}
	}
}
