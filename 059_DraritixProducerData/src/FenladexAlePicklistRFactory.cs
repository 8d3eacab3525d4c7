using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Data
{
    /// <summary>
    /// Class to create, delete, update or fetch entities of type 'FenladexAlePicklistR'.
    /// </summary>
    public class FenladexAlePicklistRFactory : FactoryBase<FenladexAlePicklistREntity, FenladexAlePicklistRCollection, FenladexAlePicklistRFields, FenladexAlePicklistRRelations>
    {
        /// <summary>
        /// Delete a set of 'FenladexAlePicklistREntity' based on PK. It will delete a maximum of 1 entities.
        /// </summary>
        /// <returns>The number of affected entities.</returns>
        public int DeleteUsingPK(decimal? id)
		{
			// A single equality filter on the primary key limits the delete to at most one row.
			FilterObject filter=new FilterObject();

			// A null id is still passed into the filter unchanged, so how a null key matches is
			// decided by Filter.
			Filter filterId = filter.Add(new Filter(this.EntityFields.id, CompareOperator.Equals, id));

			// The second argument is passed as true to the base Delete.
			return Delete(filter, true);
		}        
		
		
        /// <summary>
        /// Update a set of 'FenladexAlePicklistREntity' based on PK. It will update a maximum of 1 entities.
        /// </summary>
        /// <returns>The number of affected entities.</returns>
        public int UpdateUsingPK(decimal? id, FenladexAlePicklistREntity newEntity)
		{
			FilterObject filter=new FilterObject();

			// Matches on the primary key id, so at most one row receives the values from
			// newEntity.
			Filter filterId = filter.Add(new Filter(this.EntityFields.id, CompareOperator.Equals, id));

			return Update(filter, newEntity, true);
		}        
		
		
        /// <summary>
        /// Fetch a set of 'FenladexAlePicklistREntity' based on PK. It will fetch a maximum of 1 entities.
        /// </summary>
        /// <returns>The fetched entity.</returns>
        public FenladexAlePicklistREntity FetchUsingPK(decimal? id)
		{
			FilterObject filter=new FilterObject();

			Filter filterId = filter.Add(new Filter(this.EntityFields.id, CompareOperator.Equals, id));

			// Returns a single entity, with the no-match case handled by FetchSingle.
			return FetchSingle(filter);
		}
		
		/// <summary>
        /// Delete a set of 'FenladexAlePicklistREntity' based on NK. It will delete a maximum of 1 entities.
        /// </summary>
        /// <returns>The number of affected entities.</returns>
        public int DeleteUsingNK(string code)
		{
			FilterObject filter=new FilterObject();

			// Here the natural key code is a string, unlike the decimal code used by
			// FenladexActiveSessionsRFactory.
			Filter filterId = filter.Add(new Filter(this.EntityFields.code, CompareOperator.Equals, code));

			return Delete(filter, true);
		}        
		
		
        /// <summary>
        /// Update a set of 'FenladexAlePicklistREntity' based on NK. It will update a maximum of 1 entities.
        /// </summary>
        /// <returns>The number of affected entities.</returns>
        public int UpdateUsingNK(string code, FenladexAlePicklistREntity newEntity)
		{
			FilterObject filter=new FilterObject();

			Filter filterId = filter.Add(new Filter(this.EntityFields.code, CompareOperator.Equals, code));

			// Same update as UpdateUsingPK, but the row is selected by its natural key instead of
			// its id.
			return Update(filter, newEntity, true);
		}        
		
		
        /// <summary>
        /// Fetch a set of 'FenladexAlePicklistREntity' based on NK. It will fetch a maximum of 1 entities.
        /// </summary>
        /// <returns>The fetched entity.</returns>
        public FenladexAlePicklistREntity FetchUsingNK(string code)
		{
			FilterObject filter=new FilterObject();

			Filter filterId = filter.Add(new Filter(this.EntityFields.code, CompareOperator.Equals, code));

			return FetchSingle(filter);
		}
		
        /// <summary>
        /// Create new entity
        /// </summary>
        /// <param name="pointInTime">The 'peek-back' time.</param>
        /// <param name="fields">Fields from query</param>
        /// <param name="values">Data values</param>
        /// <returns>New entity</returns>
        public override FenladexAlePicklistREntity CreateEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<Object> values)
        {
            // pointInTime is passed through so the entity can record the time the rows were read
            // as of.
            return new FenladexAlePicklistREntity(pointInTime, fields, values);
        }		
        /// <summary>
        /// Gets the relations object of this entity. This will include all relations which the entity participates in.
        /// </summary>
        public override FenladexAlePicklistRRelations Relations
        {
            get { return FenladexAlePicklistRRelations.Current; }
        }

        /// <summary>
        /// Gets EntityFields singleton from the auto-generated fields class.
        /// </summary>
        public override FenladexAlePicklistRFields EntityFields
        {
            // Every filter in this factory uses this shared fields instance.
            get { return FenladexAlePicklistRFields.Current; }
        }
    }
}
