using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using Draritix.Data;



namespace Draritix.Producer.Data
{
    /// <summary>
    /// Creates Entities of the type 'FenladexTablesPhysicalR'.<br/>
    /// </summary>
    public class FenladexTablesPhysicalRFactory : FactoryBase<FenladexTablesPhysicalREntity, FenladexTablesPhysicalRCollection, FenladexTablesPhysicalRFields, FenladexTablesPhysicalRRelations>
    {
        /// <summary>
        /// Default constructor. Initializes a new instance of the <see cref="FenladexTablesPhysicalRFactory"/> class
        /// </summary>
        public FenladexTablesPhysicalRFactory()
            : base()
        {
        }
        
        /// <summary>
        /// Deletes an entity of the type 'FenladexTablesPhysicalR' using the primary key fields.
		/// </summary>
        /// <param name="id">Pk-field which is part of the primary key.</param>
		/// <returns>Amount of deleted rows. Can't be greater than 1.</returns>
        public int DeleteUsingPK(Nullable<decimal> id)
        {
            // A filter on the single id column matches at most one physical table record; how a
            // null id is matched is left to Filter.
            var filter = new FilterObject();
            filter.Add(new Filter(EntityFields.id, CompareOperator.Equals, id, null, LogicalOperator.And));             
            // The second argument is true here, as in every Delete and Update call in this
            // factory.
            return Delete(filter, true);
        }
        /// <summary>
        /// Updates using an filter formed by the primary key (only PK fields), all records which match that filter with the field values found in the passed entity.<br/>
        /// No concurrency checks are done.
        /// </summary>
        /// <param name="id">Pk-field which is part of the primary key.</param>
        /// <param name="newEntity">The object containing the new data.</param>
		/// <returns>The amount of rows updated.</returns>
        public int UpdateUsingPK(Nullable<decimal> id, FenladexTablesPhysicalREntity newEntity)
        {
            // No concurrency column is added, so this overwrites whatever is stored for id; 0 rows
            // come back when the id is gone.
            var filter = new FilterObject();
            filter.Add(new Filter(EntityFields.id, CompareOperator.Equals, id, null, LogicalOperator.And));
            return Update(filter, newEntity, true);
        }
        /// <summary>
        /// Fetches the single entity of the type 'FenladexTablesPhysicalR' from persistent storage using the primary key fields.
        /// Returns null if no entity was found.
		/// </summary>
        /// <param name="id">Pk-field which is part of the primary key.</param>

		/// <returns>null if entity wasn't found, the appropriate entity otherwise</returns>
        public FenladexTablesPhysicalREntity FetchUsingPK(Nullable<decimal> id)
        {
            var filter = new FilterObject();
            filter.Add(new Filter(EntityFields.id, CompareOperator.Equals, id, null, LogicalOperator.And));
     		// Returns null when no record has this id.
     		return FetchSingle(filter);     		
        }
    
        /// <summary>
        /// Deletes an entity of the type 'FenladexTablesPhysicalR' using the not primary key fields.
		/// </summary>
        /// <param name="code">Not Pk field which is part of a Unique Constraint, but not the primary key.</param>
		/// <returns>Amount of deleted rows. Can't be greater than 1.</returns>
        public int DeleteUsingNK(string code)
        {
			// code alone is the natural key for physical table records, so this single-column
			// filter is enough to reach at most one row.
			var filter = new FilterObject();			
			filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code, null, LogicalOperator.And));
            return Delete(filter, true);
        }
    
        /// <summary>
        /// Updates using an filter formed by the alternative key (only NK fields), all records which match that filter with the field values found in the passed entity.<br/>
        /// No concurrency checks are done.
        /// </summary>
        /// <param name="code">Not Pk field which is part of a Unique Constraint, but not the primary key.</param>
        /// <param name="newEntity">The new values for the entities to update.</param>
		/// <returns>The amount of rows updated.</returns>
        public int UpdateUsingNK(string code, FenladexTablesPhysicalREntity newEntity)
        {
			var filter = new FilterObject();			
			filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code, null, LogicalOperator.And));
			// Changing code in newEntity re-keys the record, so later FetchUsingNK calls must use
			// the new code.
			return Update(filter, newEntity, true);
        }
        /// <summary>
        /// Fetches the single entity of the type 'FenladexTablesPhysicalR' from persistent storage using the not primary key fields.
        /// Returns null if no entity was found.
		/// </summary>
        /// <param name="code">Not Pk field which is part of a Unique Constraint, but not the primary key.</param>

		/// <returns>null if entity wasn't found, the appropriate entity otherwise</returns>
        public FenladexTablesPhysicalREntity FetchUsingNK(string code)
        {
    		var filter = new FilterObject();			
			filter.Add(new Filter(EntityFields.code, CompareOperator.Equals, code, null, LogicalOperator.And));
    		// Returns null when no record has this code.
    		return FetchSingle(filter);       		
        }
    						
		
        #region Class Property Declarations
        /// <summary>
        /// Creates a new entity of the type 'FenladexTablesPhysicalR'.
        /// </summary>
        /// <param name="pointInTime">If not null, the entity will not contain data that is valid after the passed DateTime.</param> 
        /// <param name="fields">List with field definitions. The index into these fields is known in the collection of values.</param> 
        /// <param name="values">List with values of an entity.</param> 
        /// <returns>Newly created entity.</returns>
        public override FenladexTablesPhysicalREntity CreateEntity(Nullable<System.DateTime> pointInTime, List<FieldDefinition> fields, List<Object> values)
        {
            // The values must be in the same order as fields, since the entity pairs them by
            // index.
            return new FenladexTablesPhysicalREntity(pointInTime, fields, values);
        }
        /// <summary>
        /// Gets the fieldscollection of this Factory / Collection instance.
        /// </summary>
        public override FenladexTablesPhysicalRFields EntityFields
        {
            get { return FenladexTablesPhysicalRFields.Current; }
        }
        /// <summary>
        /// Gets the relations of this Factory's entity to others
        /// </summary>
        public override FenladexTablesPhysicalRRelations Relations
        {
            get { return FenladexTablesPhysicalRRelations.Current; }
        }
		
		#endregion
	}
}
