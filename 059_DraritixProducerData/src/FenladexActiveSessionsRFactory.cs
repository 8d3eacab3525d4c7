using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Data
{
    /// <summary>
    /// Class to create, delete, update or fetch entities of type 'FenladexActiveSessionsR'.
    /// </summary>
    public class FenladexActiveSessionsRFactory : FactoryBase<FenladexActiveSessionsREntity, FenladexActiveSessionsRCollection, FenladexActiveSessionsRFields, FenladexActiveSessionsRRelations>
    {
        /// <summary>
        /// Delete a set of 'FenladexActiveSessionsREntity' based on PK. It will delete a maximum of 1 entities.
        /// </summary>
        /// <returns>The number of affected entities.</returns>
        public int DeleteUsingPK(decimal? id)
		{
			// Each filter added to this FilterObject narrows the rows affected, and a single
			// equality filter on the primary key limits the delete to at most one row.
			FilterObject filter=new FilterObject();

			// A null id is still passed into the filter unchanged, so how a null key matches is
			// decided by Filter.
			Filter filterId = filter.Add(new Filter(FenladexActiveSessionsRFields.Current.id, CompareOperator.Equals, id));

			// The second argument is passed as true to the base Delete.
			return Delete(filter, true);
		}        
		
		
        /// <summary>
        /// Update a set of 'FenladexActiveSessionsREntity' based on PK. It will update a maximum of 1 entities.
        /// </summary>
        /// <returns>The number of affected entities.</returns>
        public int UpdateUsingPK(decimal? id, FenladexActiveSessionsREntity newEntity)
		{
			FilterObject filter=new FilterObject();

			// Matches on the primary key id, so at most one row receives the values from
			// newEntity.
			Filter filterId = filter.Add(new Filter(FenladexActiveSessionsRFields.Current.id, CompareOperator.Equals, id));

			return Update(filter, newEntity, true);
		}        
		
		
        /// <summary>
        /// Fetch a set of 'FenladexActiveSessionsREntity' based on PK. It will fetch a maximum of 1 entities.
        /// </summary>
        /// <returns>The fetched entity.</returns>
        public FenladexActiveSessionsREntity FetchUsingPK(decimal? id)
		{
			FilterObject filter=new FilterObject();

			Filter filterId = filter.Add(new Filter(FenladexActiveSessionsRFields.Current.id, CompareOperator.Equals, id));

			// Returns a single entity, with the no-match case handled by FetchSingle.
			return FetchSingle(filter);
		}
		
		/// <summary>
        /// Delete a set of 'FenladexActiveSessionsREntity' based on NK. It will delete a maximum of 1 entities.
        /// </summary>
        /// <returns>The number of affected entities.</returns>
        public int DeleteUsingNK(decimal? code)
		{
			FilterObject filter=new FilterObject();

			// Matches on the natural key column code, which is a nullable decimal in this table.
			Filter filterId = filter.Add(new Filter(FenladexActiveSessionsRFields.Current.code, CompareOperator.Equals, code));

			return Delete(filter, true);
		}        
		
		
        /// <summary>
        /// Update a set of 'FenladexActiveSessionsREntity' based on NK. It will update a maximum of 1 entities.
        /// </summary>
        /// <returns>The number of affected entities.</returns>
        public int UpdateUsingNK(decimal? code, FenladexActiveSessionsREntity newEntity)
		{
			FilterObject filter=new FilterObject();

			Filter filterId = filter.Add(new Filter(FenladexActiveSessionsRFields.Current.code, CompareOperator.Equals, code));

			// Same update as UpdateUsingPK, but the row is selected by its natural key instead of
			// its id.
			return Update(filter, newEntity, true);
		}        
		
		
        /// <summary>
        /// Fetch a set of 'FenladexActiveSessionsREntity' based on NK. It will fetch a maximum of 1 entities.
        /// </summary>
        /// <returns>The fetched entity.</returns>
        public FenladexActiveSessionsREntity FetchUsingNK(decimal? code)
		{
			FilterObject filter=new FilterObject();

			Filter filterId = filter.Add(new Filter(FenladexActiveSessionsRFields.Current.code, CompareOperator.Equals, code));

			return FetchSingle(filter);
		}
		
        /// <summary>
        /// Create new entity
        /// </summary>
        /// <param name="pointInTime">The 'peek-back' time.</param>
        /// <param name="fields">Fields from query</param>
        /// <param name="values">Data values</param>
        /// <returns>New entity</returns>
        public override FenladexActiveSessionsREntity CreateEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<Object> values)
        {
            // pointInTime is passed through so the entity can record the time the rows were read
            // as of.
            return new FenladexActiveSessionsREntity(pointInTime, fields, values);
        }		
        /// <summary>
        /// Gets the relations object of this entity. This will include all relations which the entity participates in.
        /// </summary>
        public override FenladexActiveSessionsRRelations Relations
        {
            get { return FenladexActiveSessionsRRelations.Current; }
        }

        /// <summary>
        /// Gets EntityFields singleton from the auto-generated fields class.
        /// </summary>
        public override FenladexActiveSessionsRFields EntityFields
        {
            // Every filter in this factory uses this shared fields instance.
            get { return FenladexActiveSessionsRFields.Current; }
        }
    }
}
