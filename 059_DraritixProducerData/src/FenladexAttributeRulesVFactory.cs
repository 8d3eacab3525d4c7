namespace Draritix.Producer.Data
{
	
#pragma warning disable 1591
	
	///<summary>
	/// Factory class for the creation of new entity objects of type FenladexAttributeRulesVEntity
	/// </summary>
	public class FenladexAttributeRulesVFactory : Draritix.Data.FactoryBase<FenladexAttributeRulesVEntity, FenladexAttributeRulesVCollection, FenladexAttributeRulesVFields, FenladexAttributeRulesVRelations>
	{
		/// <summary> CTor
		/// </summary>
		public FenladexAttributeRulesVFactory()
		{
		}


		/// <summary>
		/// Deletes from the persistent storage using the primary key
		/// </summary>
		/// <param name="are_id">Value for are_id which is used as the filter value</param>
		/// <returns># of deleted elements in persistent storage</returns>
		public int DeleteUsingPK(System.Nullable<decimal> are_id)
		{
			Draritix.Data.FilterObject filter = new Draritix.Data.FilterObject();
			// One equality condition on are_id targets the single attribute-rule row with that
			// primary key.
			Draritix.Data.Filter fAre__Id = filter.Add(new Draritix.Data.Filter(EntityFields.are_id, Draritix.Data.CompareOperator.Equals, are_id));
			return Delete(filter, false);
		}

		
		/// <summary>
		/// Updates in the persistent storage using the primary key
		/// </summary>
		/// <param name="are_id">Value for are_id which is used as the filter value</param>
		/// <param name="newEntity">Entity with data to update</param>
		/// <returns># of updated elements in persistent storage</returns>
		public int UpdateUsingPK(System.Nullable<decimal> are_id, FenladexAttributeRulesVEntity newEntity)
		{
			Draritix.Data.FilterObject filter = new Draritix.Data.FilterObject();
			Draritix.Data.Filter fAre__Id = filter.Add(new Draritix.Data.Filter(EntityFields.are_id, Draritix.Data.CompareOperator.Equals, are_id));
			// Only are_id decides which row is updated; the returned count is zero when no row
			// matches.
			return Update(filter, newEntity, false);
		}
		
		
		/// <summary>
		/// Fetches an existing entity from the persistent storage using the primary key
		/// </summary>
		/// <param name="are_id">Value for are_id which is used as the filter value</param>
		/// <returns>The matching entity</returns>
		public FenladexAttributeRulesVEntity FetchUsingPK(System.Nullable<decimal> are_id)
		{
			Draritix.Data.FilterObject filter = new Draritix.Data.FilterObject();
			Draritix.Data.Filter fAre__Id = filter.Add(new Draritix.Data.Filter(EntityFields.are_id, Draritix.Data.CompareOperator.Equals, are_id));
			// The cast relies on CreateEntity below producing FenladexAttributeRulesVEntity.
			return (FenladexAttributeRulesVEntity)FetchSingle(filter);
		}
		
		/// <summary>
		/// Deletes from the persistent storage using the unique key on apn_code, tbe_code and are_code
		/// </summary>
		/// <param name="apn_code">Value for apn_code which is used as the filter value</param>
		/// <param name="tbe_code">Value for tbe_code which is used as the filter value</param>
		/// <param name="are_code">Value for are_code which is used as the filter value</param>
		/// <returns># of deleted elements in persistent storage</returns>
		public int DeleteUsingNK(string apn_code, string tbe_code, string are_code)
		{
			// The natural key is made of three parts, apn_code, tbe_code and are_code, and all
			// three conditions are added to one filter.
			Draritix.Data.FilterObject filter = new Draritix.Data.FilterObject();
			Draritix.Data.Filter fApn__Code = filter.Add(new Draritix.Data.Filter(EntityFields.apn_code, Draritix.Data.CompareOperator.Equals, apn_code));
			Draritix.Data.Filter fTbe__Code = filter.Add(new Draritix.Data.Filter(EntityFields.tbe_code, Draritix.Data.CompareOperator.Equals, tbe_code));
			// Leaving out any one of the three conditions would widen the delete to every rule
			// that shares the remaining codes.
			Draritix.Data.Filter fAre__Code = filter.Add(new Draritix.Data.Filter(EntityFields.are_code, Draritix.Data.CompareOperator.Equals, are_code));
			return Delete(filter, false);
		}


		/// <summary>
		/// Updates in the persistent storage using the unique key on apn_code, tbe_code and are_code
		/// </summary>
		/// <param name="apn_code">Value for apn_code which is used as the filter value</param>
		/// <param name="tbe_code">Value for tbe_code which is used as the filter value</param>
		/// <param name="are_code">Value for are_code which is used as the filter value</param>
		/// <param name="newEntity">Entity with data to update</param>
		/// <returns># of updated elements in persistent storage</returns>
		public int UpdateUsingNK(string apn_code, string tbe_code, string are_code, FenladexAttributeRulesVEntity newEntity)
		{
			Draritix.Data.FilterObject filter = new Draritix.Data.FilterObject();
			// The three code conditions together pick the row; for example the same are_code under
			// another apn_code or tbe_code belongs to a different rule and is not updated.
			Draritix.Data.Filter fApn__Code = filter.Add(new Draritix.Data.Filter(EntityFields.apn_code, Draritix.Data.CompareOperator.Equals, apn_code));
			Draritix.Data.Filter fTbe__Code = filter.Add(new Draritix.Data.Filter(EntityFields.tbe_code, Draritix.Data.CompareOperator.Equals, tbe_code));
			Draritix.Data.Filter fAre__Code = filter.Add(new Draritix.Data.Filter(EntityFields.are_code, Draritix.Data.CompareOperator.Equals, are_code));
			return Update(filter, newEntity, false);
		}


		/// <summary>
		/// Fetches an existing entity from the persistent storage using the unique key on apn_code, tbe_code and are_code
		/// </summary>
		/// <param name="apn_code">Value for apn_code which is used as the filter value</param>
		/// <param name="tbe_code">Value for tbe_code which is used as the filter value</param>
		/// <param name="are_code">Value for are_code which is used as the filter value</param>
		/// <returns>The matching entity</returns>
		public FenladexAttributeRulesVEntity FetchUsingNK(string apn_code, string tbe_code, string are_code)
		{
			Draritix.Data.FilterObject filter = new Draritix.Data.FilterObject();
			// The fetch needs all three codes because only their combination is unique.
			Draritix.Data.Filter fApn__Code = filter.Add(new Draritix.Data.Filter(EntityFields.apn_code, Draritix.Data.CompareOperator.Equals, apn_code));
			Draritix.Data.Filter fTbe__Code = filter.Add(new Draritix.Data.Filter(EntityFields.tbe_code, Draritix.Data.CompareOperator.Equals, tbe_code));
			Draritix.Data.Filter fAre__Code = filter.Add(new Draritix.Data.Filter(EntityFields.are_code, Draritix.Data.CompareOperator.Equals, are_code));
			return (FenladexAttributeRulesVEntity)FetchSingle(filter);
		}
		

		/// <summary>
		/// Deletes from the persistent storage using the unique key on are_orig_system_reference
		/// </summary>
		/// <param name="are_orig_system_reference">Value for are_orig_system_reference which is used as the filter value</param>
		/// <returns># of deleted elements in persistent storage</returns>
		public int DeleteUsingUkOrig(string are_orig_system_reference)
		{
			Draritix.Data.FilterObject filter = new Draritix.Data.FilterObject();
			// are_orig_system_reference is a separate single-column unique key that refers to the
			// external system.
			Draritix.Data.Filter fAre__Orig_System_Reference = filter.Add(new Draritix.Data.Filter(EntityFields.are_orig_system_reference, Draritix.Data.CompareOperator.Equals, are_orig_system_reference));
			return Delete(filter, false);
		}


		/// <summary>
		/// Updates in the persistent storage using the unique key on are_orig_system_reference
		/// </summary>
		/// <param name="are_orig_system_reference">Value for are_orig_system_reference which is used as the filter value</param>
		/// <param name="newEntity">Entity with data to update</param>
		/// <returns># of updated elements in persistent storage</returns>
		public int UpdateUsingUkOrig(string are_orig_system_reference, FenladexAttributeRulesVEntity newEntity)
		{
			Draritix.Data.FilterObject filter = new Draritix.Data.FilterObject();
			// Rows are selected by external reference alone, independent of are_id and the three
			// codes.
			Draritix.Data.Filter fAre__Orig_System_Reference = filter.Add(new Draritix.Data.Filter(EntityFields.are_orig_system_reference, Draritix.Data.CompareOperator.Equals, are_orig_system_reference));
			return Update(filter, newEntity, false);
		}


		/// <summary>
		/// Fetches an existing entity from the persistent storage using the unique key on are_orig_system_reference
		/// </summary>
		/// <param name="are_orig_system_reference">Value for are_orig_system_reference which is used as the filter value</param>
		/// <returns>The matching entity</returns>
		public FenladexAttributeRulesVEntity FetchUsingUkOrig(string are_orig_system_reference)
		{
			Draritix.Data.FilterObject filter = new Draritix.Data.FilterObject();
			Draritix.Data.Filter fAre__Orig_System_Reference = filter.Add(new Draritix.Data.Filter(EntityFields.are_orig_system_reference, Draritix.Data.CompareOperator.Equals, are_orig_system_reference));
			return (FenladexAttributeRulesVEntity)FetchSingle(filter);
		}
		


		/// <summary>
		/// Creates a new entity instance.
		/// </summary>
		/// <param name="pointInTime">For which point in time should the snapshot be requested?</param>
		/// <param name="fields">The set of fields.</param>
		/// <param name="values">The data in the fields.</param>
		/// <returns>Newly created object.</returns>
		public override FenladexAttributeRulesVEntity CreateEntity(System.Nullable<System.DateTime> pointInTime, System.Collections.Generic.List<Draritix.Data.FieldDefinition> fields, System.Collections.Generic.List<object> values)
		{
			// The base factory calls this to materialise each attribute-rule entity from the field
			// and value lists.
			return new FenladexAttributeRulesVEntity(pointInTime, fields, values);
		}
		
			
		/// <summary>
		/// Returns the field mapping information
		/// </summary>
		public override FenladexAttributeRulesVFields EntityFields
		{
			// The shared Current field set backs every filter in this factory.
			get { return FenladexAttributeRulesVFields.Current; }
		}
		
		
		
		/// <summary>
		/// Returns the information with respect to relations to other entities. 
		/// </summary>
		public override FenladexAttributeRulesVRelations Relations
		{
			get { return FenladexAttributeRulesVRelations.Current; }
		}
	}
#pragma warning restore 1591
}
