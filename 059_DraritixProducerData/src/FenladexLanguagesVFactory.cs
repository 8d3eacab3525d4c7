namespace Draritix.Producer.Data
{
	using System;
	using System.Collections.Generic;
	using Draritix.Data;

	/// <summary>
	/// Factory class for the creation of new entity objects.<br/><br/>
	/// </summary>
	public class FenladexLanguagesVFactory : FactoryBase<FenladexLanguagesVEntity, FenladexLanguagesVCollection, FenladexLanguagesVFields, FenladexLanguagesVRelations>
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public FenladexLanguagesVFactory()
		{
		}
		/// <summary>
		/// Deletes an entity of type 'FenladexLanguagesVEntity' using the unique index primary key which is passed in. It will delete the entity which represents exactly this primary key.
		/// </summary>
		/// <param name="lge_id">PARAM</param>
		/// <returns>amount of rows affected, 0 if delete failed.</returns>
		public int DeleteUsingPK(System.Nullable<System.Decimal> lge_id)
		{
			FilterObject filter = new FilterObject();
			// Languages are keyed by lge_id rather than id, so the filter uses the lge_id field of
			// this entity's field set.
			Filter filter1 = filter.Add(new Filter(EntityFields.lge_id, CompareOperator.Equals, lge_id, null, LogicalOperator.And));
			// Returns the number of rows deleted; 0 means no language had this identifier.
			return Delete(filter, true);
		}

		/// <summary>
		/// Updates an entity in the database, using its primary key for a match. This method does not use a concurrency field in the where clause of the update statement. This method updates an by unique index primary key identified entity using the values in the passed entity.
		/// </summary>
		/// <param name="lge_id">PARAM</param>
		/// <param name="newEntity">Entity with the new values for the entity to update</param>
		/// <returns>amount of rows affected, 0 if update failed.</returns>
		public int UpdateUsingPK(System.Nullable<System.Decimal> lge_id, FenladexLanguagesVEntity newEntity)
		{
			FilterObject filter = new FilterObject();
			// No concurrency field is part of the match, so the last writer wins; 0 rows affected
			// means the identifier was not found.
			Filter filter1 = filter.Add(new Filter(EntityFields.lge_id, CompareOperator.Equals, lge_id, null, LogicalOperator.And));
			return Update(filter, newEntity, true);
		}		
		
		/// <summary>
		/// Fetches an entity using its primary key value as passed in as a parameter.
		/// </summary>
		/// <param name="lge_id">PARAM</param>
		/// <returns>Entity with the requested id. If the requested entity was not found, null will be returned.</returns>
		public FenladexLanguagesVEntity FetchUsingPK(System.Nullable<System.Decimal> lge_id)
		{
			FilterObject filter = new FilterObject();
			Filter filter1 = filter.Add(new Filter(EntityFields.lge_id, CompareOperator.Equals, lge_id, null, LogicalOperator.And));
			// Returns null when no language has this identifier.
			return FetchSingle(filter);		
		}
		
		/// <summary>
		/// Deletes an entity of type 'FenladexLanguagesVEntity' using the unique index natural key which is passed in. It will delete the entity which represents exactly this natural key.
		/// </summary>
		/// <param name="lge_code">PARAM</param>
		/// <returns>amount of rows affected, 0 if delete failed.</returns>
		public int DeleteUsingNK(System.String lge_code)
		{
			FilterObject filter = new FilterObject();
			// Matches on the business code lge_code, which is expected to identify at most one
			// language.
			Filter filter1 = filter.Add(new Filter(EntityFields.lge_code, CompareOperator.Equals, lge_code, null, LogicalOperator.And));
			return Delete(filter, true);
		}

		/// <summary>
		/// Updates an entity in the database, using its natural key for a match. This method does not use a concurrency field in the where clause of the update statement. This method updates an by unique index natural key identified entity using the values in the passed entity.
		/// </summary>
		/// <param name="lge_code">PARAM</param>
		/// <param name="newEntity">Entity with the new values for the entity to update</param>
		/// <returns>amount of rows affected, 0 if update failed.</returns>
		public int UpdateUsingNK(System.String lge_code, FenladexLanguagesVEntity newEntity)
		{
			FilterObject filter = new FilterObject();
			Filter filter1 = filter.Add(new Filter(EntityFields.lge_code, CompareOperator.Equals, lge_code, null, LogicalOperator.And));
			// Updates by language code without a concurrency check; 0 rows affected means no
			// language carried this code.
			return Update(filter, newEntity, true);
		}		
		
		/// <summary>
		/// Fetches an entity using its natural key value as passed in as a parameter.
		/// </summary>
		/// <param name="lge_code">PARAM</param>
		/// <returns>Entity with the requested code. If the requested entity was not found, null will be returned.</returns>
		public FenladexLanguagesVEntity FetchUsingNK(System.String lge_code)
		{
			FilterObject filter = new FilterObject();
			Filter filter1 = filter.Add(new Filter(EntityFields.lge_code, CompareOperator.Equals, lge_code, null, LogicalOperator.And));
			// Returns null when no language carries this code.
			return FetchSingle(filter);		
		}
		
		/// <summary>
		/// Deletes an entity of type 'FenladexLanguagesVEntity' using the unique index key combination which is passed in. It will delete the entity which represents exactly this key combination.
		/// </summary>
		/// <param name="lge_orig_system_reference">PARAM</param>
		/// <returns>amount of rows affected, 0 if delete failed.</returns>
		public int DeleteUsingUkOrig(System.String lge_orig_system_reference)
		{
			FilterObject filter = new FilterObject();
			// This third lookup matches on the reference assigned by the originating system, so a
			// record can be reached by the key that system knows it under.
			Filter filter1 = filter.Add(new Filter(EntityFields.lge_orig_system_reference, CompareOperator.Equals, lge_orig_system_reference, null, LogicalOperator.And));
			// Returns the number of rows deleted by origin reference; 0 means nothing matched.
			return Delete(filter, true);
		}

		/// <summary>
		/// Updates an entity in the database, using the indicated field combination for a match. This method does not use a concurrency field in the where clause of the update statement. This method updates an by unique index key identified entity using the values in the passed entity.
		/// </summary>
		/// <param name="lge_orig_system_reference">PARAM</param>
		/// <param name="newEntity">FenladexLanguagesVEntity object with updated values to update with, matching the passed in unique field combination.</param>
		/// <returns>amount of rows affected, 0 if update failed.</returns>
		public int UpdateUsingUkOrig(System.String lge_orig_system_reference, FenladexLanguagesVEntity newEntity)
		{
			FilterObject filter = new FilterObject();
			// The filter holds a single condition, so despite the field-combination wording only
			// the origin reference is compared.
			Filter filter1 = filter.Add(new Filter(EntityFields.lge_orig_system_reference, CompareOperator.Equals, lge_orig_system_reference, null, LogicalOperator.And));
			// No concurrency field is used; 0 rows affected means no language had this origin
			// reference.
			return Update(filter, newEntity, true);
		}		
		
		/// <summary>
		/// Fetches an entity using the indicated field combination as passed in as a parameter.
		/// </summary>
		/// <param name="lge_orig_system_reference">PARAM</param>
		/// <returns>Entity with the requested id combination. If the requested entity was not found, null will be returned.</returns>
		public FenladexLanguagesVEntity FetchUsingUkOrig(System.String lge_orig_system_reference)
		{
			FilterObject filter = new FilterObject();
			Filter filter1 = filter.Add(new Filter(EntityFields.lge_orig_system_reference, CompareOperator.Equals, lge_orig_system_reference, null, LogicalOperator.And));
			// Returns null when no language matches the origin reference.
			return FetchSingle(filter);		
		}
		

		/// <summary>
		/// Creates a new entity of the requested type 'FenladexLanguagesVEntity' from the passed fields and values.
		/// </summary>
		/// <returns>A new entity of the requested type.</returns>
		public override FenladexLanguagesVEntity CreateEntity(System.Nullable<DateTime> pointInTime, List<FieldDefinition> fields, List<object> values)
		{
			// The base class calls this for each row read; fields and values are handed to the
			// entity constructor in matching order.
			return new FenladexLanguagesVEntity(pointInTime, fields, values);
		}

		/// <summary>
		/// Gets the singleton object of the static field collection of this class with its properties set to be of use for a database query.
		/// </summary>
		public override FenladexLanguagesVFields EntityFields
		{
			// Supplies the shared field set from which lge_id, lge_code and
			// lge_orig_system_reference filters are built.
			get { return FenladexLanguagesVFields.Current; }
		}

		/// <summary>
		/// Gets the singleton object of the static collection of relations for this class.
		/// </summary>
		public override FenladexLanguagesVRelations Relations
		{
			get { return FenladexLanguagesVRelations.Current; }
		}
	}
}
