namespace Draritix.Producer.Data
{
	using System;
	using System.Collections.Generic;
	using Draritix.Data;

	/// <summary>
	/// Factory class for the creation of new entity objects.<br/><br/>
	/// </summary>
	public class FenladexLceUsageRFactory : FactoryBase<FenladexLceUsageREntity, FenladexLceUsageRCollection, FenladexLceUsageRFields, FenladexLceUsageRRelations>
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public FenladexLceUsageRFactory()
		{
		}
		/// <summary>
		/// Deletes an entity of type 'FenladexLceUsageREntity' using the unique index primary key which is passed in. It will delete the entity which represents exactly this primary key.
		/// </summary>
		/// <param name="id">PARAM</param>
		/// <returns>amount of rows affected, 0 if delete failed.</returns>
		public int DeleteUsingPK(System.Nullable<System.Decimal> id)
		{
			FilterObject filter = new FilterObject();
			// A single equality condition on id; the And operator only matters if more conditions
			// are added.
			Filter filter1 = filter.Add(new Filter(EntityFields.id, CompareOperator.Equals, id, null, LogicalOperator.And));
			// Returns rows deleted; 0 means no licence usage record had this id.
			return Delete(filter, true);
		}

		/// <summary>
		/// Updates an entity in the database, using its primary key for a match. This method does not use a concurrency field in the where clause of the update statement. This method updates an by unique index primary key identified entity using the values in the passed entity.
		/// </summary>
		/// <param name="id">PARAM</param>
		/// <param name="newEntity">Entity with the new values for the entity to update</param>
		/// <returns>amount of rows affected, 0 if update failed.</returns>
		public int UpdateUsingPK(System.Nullable<System.Decimal> id, FenladexLceUsageREntity newEntity)
		{
			FilterObject filter = new FilterObject();
			Filter filter1 = filter.Add(new Filter(EntityFields.id, CompareOperator.Equals, id, null, LogicalOperator.And));
			// The id alone decides the match and no concurrency field is checked, so concurrent
			// changes are overwritten; 0 means not found.
			return Update(filter, newEntity, true);
		}		
		
		/// <summary>
		/// Fetches an entity using its primary key value as passed in as a parameter.
		/// </summary>
		/// <param name="id">PARAM</param>
		/// <returns>Entity with the requested id. If the requested entity was not found, null will be returned.</returns>
		public FenladexLceUsageREntity FetchUsingPK(System.Nullable<System.Decimal> id)
		{
			FilterObject filter = new FilterObject();
			Filter filter1 = filter.Add(new Filter(EntityFields.id, CompareOperator.Equals, id, null, LogicalOperator.And));
			// Returns null when no record has this id.
			return FetchSingle(filter);		
		}
		
		/// <summary>
		/// Deletes an entity of type 'FenladexLceUsageREntity' using the unique index natural key which is passed in. It will delete the entity which represents exactly this natural key.
		/// </summary>
		/// <param name="code">PARAM</param>
		/// <returns>amount of rows affected, 0 if delete failed.</returns>
		public int DeleteUsingNK(System.String code)
		{
			FilterObject filter = new FilterObject();
			// Matches on the business code, expected to be unique for licence usage records.
			Filter filter1 = filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code, null, LogicalOperator.And));
			return Delete(filter, true);
		}

		/// <summary>
		/// Updates an entity in the database, using its natural key for a match. This method does not use a concurrency field in the where clause of the update statement. This method updates an by unique index natural key identified entity using the values in the passed entity.
		/// </summary>
		/// <param name="code">PARAM</param>
		/// <param name="newEntity">Entity with the new values for the entity to update</param>
		/// <returns>amount of rows affected, 0 if update failed.</returns>
		public int UpdateUsingNK(System.String code, FenladexLceUsageREntity newEntity)
		{
			FilterObject filter = new FilterObject();
			Filter filter1 = filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code, null, LogicalOperator.And));
			// Updates by code without a concurrency check; 0 rows affected means the code was not
			// found.
			return Update(filter, newEntity, true);
		}		
		
		/// <summary>
		/// Fetches an entity using its natural key value as passed in as a parameter.
		/// </summary>
		/// <param name="code">PARAM</param>
		/// <returns>Entity with the requested code. If the requested entity was not found, null will be returned.</returns>
		public FenladexLceUsageREntity FetchUsingNK(System.String code)
		{
			FilterObject filter = new FilterObject();
			Filter filter1 = filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code, null, LogicalOperator.And));
			// Returns null when no record carries this code.
			return FetchSingle(filter);		
		}
		

		/// <summary>
		/// Creates a new entity of the requested type 'FenladexLceUsageREntity' from the passed fields and values.
		/// </summary>
		/// <returns>A new entity of the requested type.</returns>
		public override FenladexLceUsageREntity CreateEntity(System.Nullable<DateTime> pointInTime, List<FieldDefinition> fields, List<object> values)
		{
			// Called by the base class per row read; fields and values must line up position by
			// position.
			return new FenladexLceUsageREntity(pointInTime, fields, values);
		}

		/// <summary>
		/// Gets the singleton object of the static field collection of this class with its properties set to be of use for a database query.
		/// </summary>
		public override FenladexLceUsageRFields EntityFields
		{
			// All filters in this class take their column definitions from this shared field set.
			get { return FenladexLceUsageRFields.Current; }
		}

		/// <summary>
		/// Gets the singleton object of the static collection of relations for this class.
		/// </summary>
		public override FenladexLceUsageRRelations Relations
		{
			get { return FenladexLceUsageRRelations.Current; }
		}
	}
}
