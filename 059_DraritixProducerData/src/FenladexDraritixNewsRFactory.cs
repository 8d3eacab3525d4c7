namespace Draritix.Producer.Data
{
	using System;
	using System.Collections.Generic;
	using Draritix.Data;

	/// <summary>
	/// Factory class for the creation of new entity objects.<br/><br/>
	/// </summary>
	public class FenladexDraritixNewsRFactory : FactoryBase<FenladexDraritixNewsREntity, FenladexDraritixNewsRCollection, FenladexDraritixNewsRFields, FenladexDraritixNewsRRelations>
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public FenladexDraritixNewsRFactory()
		{
		}
		/// <summary>
		/// Deletes an entity of type 'FenladexDraritixNewsREntity' using the unique index primary key which is passed in. It will delete the entity which represents exactly this primary key.
		/// </summary>
		/// <param name="id">PARAM</param>
		/// <returns>amount of rows affected, 0 if delete failed.</returns>
		public int DeleteUsingPK(System.Nullable<System.Decimal> id)
		{
			// The filter holds exactly one equality condition on the primary key column, so at
			// most the one row with this id is matched; the And operator has no effect while it is
			// the only condition.
			FilterObject filter = new FilterObject();
			// The returned Filter is kept in a local but never read again; only its addition to
			// the filter object matters here.
			Filter filter1 = filter.Add(new Filter(EntityFields.id, CompareOperator.Equals, id, null, LogicalOperator.And));
			// Returns the number of rows removed, so 0 means no row had this id and nothing was
			// deleted.
			return Delete(filter, true);
		}

		/// <summary>
		/// Updates an entity in the database, using its primary key for a match. This method does not use a concurrency field in the where clause of the update statement. This method updates an by unique index primary key identified entity using the values in the passed entity.
		/// </summary>
		/// <param name="id">PARAM</param>
		/// <param name="newEntity">Entity with the new values for the entity to update</param>
		/// <returns>amount of rows affected, 0 if update failed.</returns>
		public int UpdateUsingPK(System.Nullable<System.Decimal> id, FenladexDraritixNewsREntity newEntity)
		{
			FilterObject filter = new FilterObject();
			// The update matches on id only and carries no concurrency field, so values written by
			// another caller since this entity was fetched are overwritten.
			Filter filter1 = filter.Add(new Filter(EntityFields.id, CompareOperator.Equals, id, null, LogicalOperator.And));
			// A result of 0 means no row had this id; the caller must check it, since no exception
			// signals a missing record.
			return Update(filter, newEntity, true);
		}		
		
		/// <summary>
		/// Fetches an entity using its primary key value as passed in as a parameter.
		/// </summary>
		/// <param name="id">PARAM</param>
		/// <returns>Entity with the requested id. If the requested entity was not found, null will be returned.</returns>
		public FenladexDraritixNewsREntity FetchUsingPK(System.Nullable<System.Decimal> id)
		{
			FilterObject filter = new FilterObject();
			Filter filter1 = filter.Add(new Filter(EntityFields.id, CompareOperator.Equals, id, null, LogicalOperator.And));
			// Returns null when no row matches, so callers must test the result before using it.
			return FetchSingle(filter);		
		}
		
		/// <summary>
		/// Deletes an entity of type 'FenladexDraritixNewsREntity' using the unique index natural key which is passed in. It will delete the entity which represents exactly this natural key.
		/// </summary>
		/// <param name="code">PARAM</param>
		/// <returns>amount of rows affected, 0 if delete failed.</returns>
		public int DeleteUsingNK(System.String code)
		{
			FilterObject filter = new FilterObject();
			// Matching on the business code instead of the id; the code column is expected to be
			// unique, so this reaches one record at most.
			Filter filter1 = filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code, null, LogicalOperator.And));
			return Delete(filter, true);
		}

		/// <summary>
		/// Updates an entity in the database, using its natural key for a match. This method does not use a concurrency field in the where clause of the update statement. This method updates an by unique index natural key identified entity using the values in the passed entity.
		/// </summary>
		/// <param name="code">PARAM</param>
		/// <param name="newEntity">Entity with the new values for the entity to update</param>
		/// <returns>amount of rows affected, 0 if update failed.</returns>
		public int UpdateUsingNK(System.String code, FenladexDraritixNewsREntity newEntity)
		{
			FilterObject filter = new FilterObject();
			Filter filter1 = filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code, null, LogicalOperator.And));
			// As with the primary key update, there is no concurrency check, and 0 rows affected
			// means the code was not found.
			return Update(filter, newEntity, true);
		}		
		
		/// <summary>
		/// Fetches an entity using its natural key value as passed in as a parameter.
		/// </summary>
		/// <param name="code">PARAM</param>
		/// <returns>Entity with the requested code. If the requested entity was not found, null will be returned.</returns>
		public FenladexDraritixNewsREntity FetchUsingNK(System.String code)
		{
			FilterObject filter = new FilterObject();
			Filter filter1 = filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code, null, LogicalOperator.And));
			// Returns null when no record carries this code.
			return FetchSingle(filter);		
		}
		

		/// <summary>
		/// Creates a new entity of the requested type 'FenladexDraritixNewsREntity' from the passed fields and values.
		/// </summary>
		/// <returns>A new entity of the requested type.</returns>
		public override FenladexDraritixNewsREntity CreateEntity(System.Nullable<DateTime> pointInTime, List<FieldDefinition> fields, List<object> values)
		{
			// Called by the base class when rows are read; the fields and values lists are passed
			// through in the same order to the entity constructor.
			return new FenladexDraritixNewsREntity(pointInTime, fields, values);
		}

		/// <summary>
		/// Gets the singleton object of the static field collection of this class with its properties set to be of use for a database query.
		/// </summary>
		public override FenladexDraritixNewsRFields EntityFields
		{
			// Every filter in this class is built from this shared field set, so the column
			// definitions it returns decide what each query compares against.
			get { return FenladexDraritixNewsRFields.Current; }
		}

		/// <summary>
		/// Gets the singleton object of the static collection of relations for this class.
		/// </summary>
		public override FenladexDraritixNewsRRelations Relations
		{
			get { return FenladexDraritixNewsRRelations.Current; }
		}
	}
}
