using System;
using System.Collections.Generic;

using Draritix.Data;

namespace Draritix.Producer.Data
{
	/// <summary>
	/// Factory class for the creation of typed entities and collections.
	/// </summary>
	public class FenladexUrePicklistRFactory : FactoryBase<FenladexUrePicklistREntity, FenladexUrePicklistRCollection, FenladexUrePicklistRFields, FenladexUrePicklistRRelations>
	{
		/// <summary>
		/// Deletes from current database an entity of type 'FenladexUrePicklistR' which has as primary key PK where PK equals the passed in parameters.
		/// </summary>
		/// <returns>The amount of affected rows.</returns>
		public int DeleteUsingPK(Nullable<decimal> id)
		{
			// The same pattern as the translations factory, except that both keys here are a
			// single decimal column each.
			FilterObject filter = new FilterObject();
			// A null id is passed through unchanged and is not rejected here.
			var subFilterObject1 = filter.Add(new Filter(EntityFields.id, CompareOperator.Equals, id));
			// The affected row count is returned; zero means no match.
			return Delete(filter, true);
		}




		/// <summary>
		/// Updates the entity which has as primary key PK with the values in the passed in newEntity.
		/// </summary>
		public int UpdateUsingPK(Nullable<decimal> id, FenladexUrePicklistREntity newEntity)
		{
			FilterObject filter = new FilterObject();
			var subFilterObject1 = filter.Add(new Filter(EntityFields.id, CompareOperator.Equals, id));
			return Update(filter, newEntity, true);
		}





		/// <summary>
		/// Fetches the entity from the persistent storage which has PK with the passed in parameters.
		/// </summary>
		/// <param name="id">Value for parameter 'id' to use when fetching the entity.</param>
		/// <returns>The requested entity or null when the entity was not found.</returns>
		public FenladexUrePicklistREntity FetchUsingPK(Nullable<decimal> id)
		{
			FilterObject filter = new FilterObject();
			var subFilterObject1 = filter.Add(new Filter(EntityFields.id, CompareOperator.Equals, id));
			return FetchSingle(filter);
		}
	
		/// <summary>
		/// Deletes from current database an entity of type 'FenladexUrePicklistR' which has as key NK where NK equals the passed in parameters.
		/// </summary>
		/// <returns>The amount of affected rows.</returns>
		public int DeleteUsingNK(Nullable<decimal> code)
		{
			FilterObject filter = new FilterObject();
			// The natural key is the numeric code column alone, so it must be different from id
			// even though both are Nullable<decimal>.
			var subFilterObject1 = filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));
			return Delete(filter, true);
		}




		/// <summary>
		/// Updates the entity which has as key NK with the values in the passed in newEntity.
		/// </summary>
		public int UpdateUsingNK(Nullable<decimal> code, FenladexUrePicklistREntity newEntity)
		{
			FilterObject filter = new FilterObject();
			var subFilterObject1 = filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));
			// Only the code condition limits the update; the key values inside newEntity are not
			// used to pick the row.
			return Update(filter, newEntity, true);
		}





		/// <summary>
		/// Fetches the entity from the persistent storage which has NK with the passed in parameters.
		/// </summary>
		/// <param name="code">Value for parameter 'code' to use when fetching the entity.</param>
		/// <returns>The requested entity or null when the entity was not found.</returns>
		public FenladexUrePicklistREntity FetchUsingNK(Nullable<decimal> code)
		{
			FilterObject filter = new FilterObject();
			var subFilterObject1 = filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code));
			// Returns the matching entity, or null when none is found.
			return FetchSingle(filter);
		}
	
		/// <summary>
		/// Create a new typed entity
		/// </summary>
		/// <param name="pointInTime">The point in time.</param>
		/// <param name="fields">The fields.</param>
		/// <param name="values">The values.</param>
		/// <returns>
		/// The new entity.
		/// </returns>
		public override FenladexUrePicklistREntity CreateEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
{
// The arguments are passed straight to the entity constructor.
return new FenladexUrePicklistREntity(pointInTime, fields, values);
}
		/// <summary>
		/// Gets the fields collection.
		/// </summary>
		public override FenladexUrePicklistRFields EntityFields
		{
			// Returns the shared Current field set that the filters in this class use.
			get { return FenladexUrePicklistRFields.Current; }
		}

		/// <summary>
		/// Gets the relations collection.
		/// </summary>
		public override FenladexUrePicklistRRelations Relations
		{
			get { return FenladexUrePicklistRRelations.Current; }
		}
	}
}
