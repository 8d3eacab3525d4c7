namespace Draritix.Producer.Data
{
	
#pragma warning disable 1591
	
	///<summary>
	/// Factory class for the creation of new entity objects of type FenladexAurPicklistREntity
	/// </summary>
	public class FenladexAurPicklistRFactory : Draritix.Data.FactoryBase<FenladexAurPicklistREntity, FenladexAurPicklistRCollection, FenladexAurPicklistRFields, FenladexAurPicklistRRelations>
	{
		/// <summary> CTor
		/// </summary>
		public FenladexAurPicklistRFactory()
		{
		}


		/// <summary>
		/// Deletes from the persistent storage using the primary key
		/// </summary>
		/// <param name="id">Value for id which is used as the filter value</param>
		/// <returns># of deleted elements in persistent storage</returns>
		public int DeleteUsingPK(System.Nullable<decimal> id)
		{
			Draritix.Data.FilterObject filter = new Draritix.Data.FilterObject();
			// The picklist key column is named plain id, so filters here use EntityFields.id
			// instead of a prefixed name.
			Draritix.Data.Filter fId = filter.Add(new Draritix.Data.Filter(EntityFields.id, Draritix.Data.CompareOperator.Equals, id));
			return Delete(filter, false);
		}

		
		/// <summary>
		/// Updates in the persistent storage using the primary key
		/// </summary>
		/// <param name="id">Value for id which is used as the filter value</param>
		/// <param name="newEntity">Entity with data to update</param>
		/// <returns># of updated elements in persistent storage</returns>
		public int UpdateUsingPK(System.Nullable<decimal> id, FenladexAurPicklistREntity newEntity)
		{
			Draritix.Data.FilterObject filter = new Draritix.Data.FilterObject();
			Draritix.Data.Filter fId = filter.Add(new Draritix.Data.Filter(EntityFields.id, Draritix.Data.CompareOperator.Equals, id));
			// Only id selects the picklist row; a result of zero means no row had that id.
			return Update(filter, newEntity, false);
		}
		
		
		/// <summary>
		/// Fetches an existing entity from the persistent storage using the primary key
		/// </summary>
		/// <param name="id">Value for id which is used as the filter value</param>
		/// <returns>The matching entity</returns>
		public FenladexAurPicklistREntity FetchUsingPK(System.Nullable<decimal> id)
		{
			Draritix.Data.FilterObject filter = new Draritix.Data.FilterObject();
			Draritix.Data.Filter fId = filter.Add(new Draritix.Data.Filter(EntityFields.id, Draritix.Data.CompareOperator.Equals, id));
			// The cast relies on CreateEntity below producing FenladexAurPicklistREntity.
			return (FenladexAurPicklistREntity)FetchSingle(filter);
		}
		
		/// <summary>
		/// Deletes from the persistent storage using the unique key on code
		/// </summary>
		/// <param name="code">Value for code which is used as the filter value</param>
		/// <returns># of deleted elements in persistent storage</returns>
		public int DeleteUsingNK(string code)
		{
			Draritix.Data.FilterObject filter = new Draritix.Data.FilterObject();
			// code is the single-column natural key, matched by equality.
			Draritix.Data.Filter fCode = filter.Add(new Draritix.Data.Filter(EntityFields.code, Draritix.Data.CompareOperator.Equals, code));
			return Delete(filter, false);
		}


		/// <summary>
		/// Updates in the persistent storage using the unique key on code
		/// </summary>
		/// <param name="code">Value for code which is used as the filter value</param>
		/// <param name="newEntity">Entity with data to update</param>
		/// <returns># of updated elements in persistent storage</returns>
		public int UpdateUsingNK(string code, FenladexAurPicklistREntity newEntity)
		{
			Draritix.Data.FilterObject filter = new Draritix.Data.FilterObject();
			// The row chosen by code is updated whatever id it has.
			Draritix.Data.Filter fCode = filter.Add(new Draritix.Data.Filter(EntityFields.code, Draritix.Data.CompareOperator.Equals, code));
			return Update(filter, newEntity, false);
		}


		/// <summary>
		/// Fetches an existing entity from the persistent storage using the unique key on code
		/// </summary>
		/// <param name="code">Value for code which is used as the filter value</param>
		/// <returns>The matching entity</returns>
		public FenladexAurPicklistREntity FetchUsingNK(string code)
		{
			Draritix.Data.FilterObject filter = new Draritix.Data.FilterObject();
			// This factory has no external-reference lookup, so id and code are the only ways to
			// fetch a picklist entry.
			Draritix.Data.Filter fCode = filter.Add(new Draritix.Data.Filter(EntityFields.code, Draritix.Data.CompareOperator.Equals, code));
			return (FenladexAurPicklistREntity)FetchSingle(filter);
		}
		


		/// <summary>
		/// Creates a new entity instance.
		/// </summary>
		/// <param name="pointInTime">For which point in time should the snapshot be requested?</param>
		/// <param name="fields">The set of fields.</param>
		/// <param name="values">The data in the fields.</param>
		/// <returns>Newly created object.</returns>
		public override FenladexAurPicklistREntity CreateEntity(System.Nullable<System.DateTime> pointInTime, System.Collections.Generic.List<Draritix.Data.FieldDefinition> fields, System.Collections.Generic.List<object> values)
		{
			// The base factory calls this to materialise each picklist entity from the field and
			// value lists.
			return new FenladexAurPicklistREntity(pointInTime, fields, values);
		}
		
			
		/// <summary>
		/// Returns the field mapping information
		/// </summary>
		public override FenladexAurPicklistRFields EntityFields
		{
			get { return FenladexAurPicklistRFields.Current; }
		}
		
		
		
		/// <summary>
		/// Returns the information with respect to relations to other entities. 
		/// </summary>
		public override FenladexAurPicklistRRelations Relations
		{
			get { return FenladexAurPicklistRRelations.Current; }
		}
	}
#pragma warning restore 1591
}
