namespace Draritix.Producer.Data
{
	
#pragma warning disable 1591
	
	///<summary>
	/// Factory class for the creation of new entity objects of type FenladexApplicationsVEntity
	/// </summary>
	public class FenladexApplicationsVFactory : Draritix.Data.FactoryBase<FenladexApplicationsVEntity, FenladexApplicationsVCollection, FenladexApplicationsVFields, FenladexApplicationsVRelations>
	{
		/// <summary> CTor
		/// </summary>
		public FenladexApplicationsVFactory()
		{
		}


		/// <summary>
		/// Deletes from the persistent storage using the primary key
		/// </summary>
		/// <param name="apn_id">Value for apn_id which is used as the filter value</param>
		/// <returns># of deleted elements in persistent storage</returns>
		public int DeleteUsingPK(System.Nullable<decimal> apn_id)
		{
			// The filter holds one equality condition on apn_id, so exactly the row with that key
			// is targeted; the returned Filter reference is not used further.
			Draritix.Data.FilterObject filter = new Draritix.Data.FilterObject();
			Draritix.Data.Filter fApn__Id = filter.Add(new Draritix.Data.Filter(EntityFields.apn_id, Draritix.Data.CompareOperator.Equals, apn_id));
			// The false flag is passed unchanged by every key-based delete, update and fetch-style
			// call in these factories, so a change here should be made in all of them together.
			return Delete(filter, false);
		}

		
		/// <summary>
		/// Updates in the persistent storage using the primary key
		/// </summary>
		/// <param name="apn_id">Value for apn_id which is used as the filter value</param>
		/// <param name="newEntity">Entity with data to update</param>
		/// <returns># of updated elements in persistent storage</returns>
		public int UpdateUsingPK(System.Nullable<decimal> apn_id, FenladexApplicationsVEntity newEntity)
		{
			// Only apn_id selects the row; the key values carried inside newEntity do not decide
			// which record is changed.
			Draritix.Data.FilterObject filter = new Draritix.Data.FilterObject();
			Draritix.Data.Filter fApn__Id = filter.Add(new Draritix.Data.Filter(EntityFields.apn_id, Draritix.Data.CompareOperator.Equals, apn_id));
			// The return is the count of updated rows, so zero means no row had this apn_id.
			return Update(filter, newEntity, false);
		}
		
		
		/// <summary>
		/// Fetches an existing entity from the persistent storage using the primary key
		/// </summary>
		/// <param name="apn_id">Value for apn_id which is used as the filter value</param>
		/// <returns>The matching entity</returns>
		public FenladexApplicationsVEntity FetchUsingPK(System.Nullable<decimal> apn_id)
		{
			Draritix.Data.FilterObject filter = new Draritix.Data.FilterObject();
			Draritix.Data.Filter fApn__Id = filter.Add(new Draritix.Data.Filter(EntityFields.apn_id, Draritix.Data.CompareOperator.Equals, apn_id));
			// FetchSingle yields the base entity type, so the cast to FenladexApplicationsVEntity
			// relies on CreateEntity below producing that type.
			return (FenladexApplicationsVEntity)FetchSingle(filter);
		}
		
		/// <summary>
		/// Deletes from the persistent storage using the unique key on apn_code
		/// </summary>
		/// <param name="apn_code">Value for apn_code which is used as the filter value</param>
		/// <returns># of deleted elements in persistent storage</returns>
		public int DeleteUsingNK(string apn_code)
		{
			// apn_code is matched by equality as the natural key, so a delete through it should
			// touch at most one row when the unique key holds.
			Draritix.Data.FilterObject filter = new Draritix.Data.FilterObject();
			Draritix.Data.Filter fApn__Code = filter.Add(new Draritix.Data.Filter(EntityFields.apn_code, Draritix.Data.CompareOperator.Equals, apn_code));
			return Delete(filter, false);
		}


		/// <summary>
		/// Updates in the persistent storage using the unique key on apn_code
		/// </summary>
		/// <param name="apn_code">Value for apn_code which is used as the filter value</param>
		/// <param name="newEntity">Entity with data to update</param>
		/// <returns># of updated elements in persistent storage</returns>
		public int UpdateUsingNK(string apn_code, FenladexApplicationsVEntity newEntity)
		{
			// Updating by apn_code selects the row by business code rather than by apn_id, so the
			// same record can be changed through either key.
			Draritix.Data.FilterObject filter = new Draritix.Data.FilterObject();
			Draritix.Data.Filter fApn__Code = filter.Add(new Draritix.Data.Filter(EntityFields.apn_code, Draritix.Data.CompareOperator.Equals, apn_code));
			return Update(filter, newEntity, false);
		}


		/// <summary>
		/// Fetches an existing entity from the persistent storage using the unique key on apn_code
		/// </summary>
		/// <param name="apn_code">Value for apn_code which is used as the filter value</param>
		/// <returns>The matching entity</returns>
		public FenladexApplicationsVEntity FetchUsingNK(string apn_code)
		{
			Draritix.Data.FilterObject filter = new Draritix.Data.FilterObject();
			// Lookup by the natural key apn_code uses the same single-condition filter shape as
			// the primary-key fetch.
			Draritix.Data.Filter fApn__Code = filter.Add(new Draritix.Data.Filter(EntityFields.apn_code, Draritix.Data.CompareOperator.Equals, apn_code));
			return (FenladexApplicationsVEntity)FetchSingle(filter);
		}
		

		/// <summary>
		/// Deletes from the persistent storage using the unique key on apn_orig_system_reference
		/// </summary>
		/// <param name="apn_orig_system_reference">Value for apn_orig_system_reference which is used as the filter value</param>
		/// <returns># of deleted elements in persistent storage</returns>
		public int DeleteUsingUkOrig(string apn_orig_system_reference)
		{
			// apn_orig_system_reference identifies the row by its reference in an external system
			// and is the third unique key this factory accepts.
			Draritix.Data.FilterObject filter = new Draritix.Data.FilterObject();
			Draritix.Data.Filter fApn__Orig_System_Reference = filter.Add(new Draritix.Data.Filter(EntityFields.apn_orig_system_reference, Draritix.Data.CompareOperator.Equals, apn_orig_system_reference));
			return Delete(filter, false);
		}


		/// <summary>
		/// Updates in the persistent storage using the unique key on apn_orig_system_reference
		/// </summary>
		/// <param name="apn_orig_system_reference">Value for apn_orig_system_reference which is used as the filter value</param>
		/// <param name="newEntity">Entity with data to update</param>
		/// <returns># of updated elements in persistent storage</returns>
		public int UpdateUsingUkOrig(string apn_orig_system_reference, FenladexApplicationsVEntity newEntity)
		{
			Draritix.Data.FilterObject filter = new Draritix.Data.FilterObject();
			// The external reference alone chooses the row to update; apn_id and apn_code are not
			// part of this filter.
			Draritix.Data.Filter fApn__Orig_System_Reference = filter.Add(new Draritix.Data.Filter(EntityFields.apn_orig_system_reference, Draritix.Data.CompareOperator.Equals, apn_orig_system_reference));
			return Update(filter, newEntity, false);
		}


		/// <summary>
		/// Fetches an existing entity from the persistent storage using the unique key on apn_orig_system_reference
		/// </summary>
		/// <param name="apn_orig_system_reference">Value for apn_orig_system_reference which is used as the filter value</param>
		/// <returns>The matching entity</returns>
		public FenladexApplicationsVEntity FetchUsingUkOrig(string apn_orig_system_reference)
		{
			Draritix.Data.FilterObject filter = new Draritix.Data.FilterObject();
			Draritix.Data.Filter fApn__Orig_System_Reference = filter.Add(new Draritix.Data.Filter(EntityFields.apn_orig_system_reference, Draritix.Data.CompareOperator.Equals, apn_orig_system_reference));
			// The cast has the same dependency on CreateEntity as the other fetches.
			return (FenladexApplicationsVEntity)FetchSingle(filter);
		}
		


		/// <summary>
		/// Creates a new entity instance.
		/// </summary>
		/// <param name="pointInTime">For which point in time should the snapshot be requested?</param>
		/// <param name="fields">The set of fields.</param>
		/// <param name="values">The data in the fields.</param>
		/// <returns>Newly created object.</returns>
		public override FenladexApplicationsVEntity CreateEntity(System.Nullable<System.DateTime> pointInTime, System.Collections.Generic.List<Draritix.Data.FieldDefinition> fields, System.Collections.Generic.List<object> values)
		{
			// The base factory calls this to build each entity, passing the point in time, the
			// field definitions and the values as parallel lists.
			return new FenladexApplicationsVEntity(pointInTime, fields, values);
		}
		
			
		/// <summary>
		/// Returns the field mapping information
		/// </summary>
		public override FenladexApplicationsVFields EntityFields
		{
			// The shared Current field set is returned on every access, so all filters built in
			// this factory refer to the same field definitions.
			get { return FenladexApplicationsVFields.Current; }
		}
		
		
		
		/// <summary>
		/// Returns the information with respect to relations to other entities. 
		/// </summary>
		public override FenladexApplicationsVRelations Relations
		{
			// The shared Current relations instance is returned, so every caller sees the same
			// relation information.
			get { return FenladexApplicationsVRelations.Current; }
		}
	}
#pragma warning restore 1591
}
