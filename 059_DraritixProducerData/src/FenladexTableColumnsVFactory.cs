using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using Draritix.Data;



namespace Draritix.Producer.Data
{
    /// <summary>
    /// Creates Entities of the type 'FenladexTableColumnsV'.<br/>
    /// </summary>
    public class FenladexTableColumnsVFactory : FactoryBase<FenladexTableColumnsVEntity, FenladexTableColumnsVCollection, FenladexTableColumnsVFields, FenladexTableColumnsVRelations>
    {
        /// <summary>
        /// Default constructor. Initializes a new instance of the <see cref="FenladexTableColumnsVFactory"/> class
        /// </summary>
        public FenladexTableColumnsVFactory()
            : base()
        {
        }
        
        /// <summary>
        /// Deletes an entity of the type 'FenladexTableColumnsV' using the primary key fields.
		/// </summary>
        /// <param name="tcn_id">Pk-field which is part of the primary key.</param>
		/// <returns>Amount of deleted rows. Can't be greater than 1.</returns>
        public int DeleteUsingPK(Nullable<decimal> tcn_id)
        {
            // The filter holds only the single PK column, so it matches at most one row; a null
            // tcn_id is passed straight to the Equal filter and how it matches is left to Filter
            // and FactoryBase.
            var filter = new FilterObject();
            filter.Add(new Filter(EntityFields.tcn_id, CompareOperator.Equals, tcn_id, null, LogicalOperator.And));             
            // The second argument is passed as true here, as in every Delete and Update call in
            // this factory; any change to it should be made alike across all of them.
            return Delete(filter, true);
        }
        /// <summary>
        /// Updates using an filter formed by the primary key (only PK fields), all records which match that filter with the field values found in the passed entity.<br/>
        /// No concurrency checks are done.
        /// </summary>
        /// <param name="tcn_id">Pk-field which is part of the primary key.</param>
        /// <param name="newEntity">The object containing the new data.</param>
		/// <returns>The amount of rows updated.</returns>
        public int UpdateUsingPK(Nullable<decimal> tcn_id, FenladexTableColumnsVEntity newEntity)
        {
            // Same PK-only filter as DeleteUsingPK, so this update affects at most one row; the
            // key columns of newEntity are not part of the filter.
            var filter = new FilterObject();
            filter.Add(new Filter(EntityFields.tcn_id, CompareOperator.Equals, tcn_id, null, LogicalOperator.And));
            // No version or timestamp column is added to the filter, so the last writer wins; the
            // returned count is 0 when the key no longer exists.
            return Update(filter, newEntity, true);
        }
        /// <summary>
        /// Fetches the single entity of the type 'FenladexTableColumnsV' from persistent storage using the primary key fields.
        /// Returns null if no entity was found.
		/// </summary>
        /// <param name="tcn_id">Pk-field which is part of the primary key.</param>

		/// <returns>null if entity wasn't found, the appropriate entity otherwise</returns>
        public FenladexTableColumnsVEntity FetchUsingPK(Nullable<decimal> tcn_id)
        {
            // FetchSingle gets a filter that can match at most one row, because tcn_id is the
            // primary key; the caller must handle a null result.
            var filter = new FilterObject();
            filter.Add(new Filter(EntityFields.tcn_id, CompareOperator.Equals, tcn_id, null, LogicalOperator.And));
     		return FetchSingle(filter);     		
        }
    
        /// <summary>
        /// Deletes an entity of the type 'FenladexTableColumnsV' using the not primary key fields.
		/// </summary>
        /// <param name="apn_code">Not Pk field which is part of a Unique Constraint, but not the primary key.</param>
        /// <param name="tbe_code">Not Pk field which is part of a Unique Constraint, but not the primary key.</param>
        /// <param name="tcn_name">Not Pk field which is part of a Unique Constraint, but not the primary key.</param>
		/// <returns>Amount of deleted rows. Can't be greater than 1.</returns>
        public int DeleteUsingNK(string apn_code, string tbe_code, string tcn_name)
        {
			// All three natural-key columns are joined with And; dropping one would widen the
			// match from one row to every column of a table or application.
			var filter = new FilterObject();			
			filter.Add(new Filter(EntityFields.apn_code, CompareOperator.Equals, apn_code, null, LogicalOperator.And));
			filter.Add(new Filter(EntityFields.tbe_code, CompareOperator.Equals, tbe_code, null, LogicalOperator.And));
			filter.Add(new Filter(EntityFields.tcn_name, CompareOperator.Equals, tcn_name, null, LogicalOperator.And));
            // The unique constraint over apn_code, tbe_code and tcn_name is what limits this
            // delete to one row; the code itself does not check the count.
            return Delete(filter, true);
        }
    
        /// <summary>
        /// Updates using an filter formed by the alternative key (only NK fields), all records which match that filter with the field values found in the passed entity.<br/>
        /// No concurrency checks are done.
        /// </summary>
        /// <param name="apn_code">Not Pk field which is part of a Unique Constraint, but not the primary key.</param>
        /// <param name="tbe_code">Not Pk field which is part of a Unique Constraint, but not the primary key.</param>
        /// <param name="tcn_name">Not Pk field which is part of a Unique Constraint, but not the primary key.</param>
        /// <param name="newEntity">The new values for the entities to update.</param>
		/// <returns>The amount of rows updated.</returns>
        public int UpdateUsingNK(string apn_code, string tbe_code, string tcn_name, FenladexTableColumnsVEntity newEntity)
        {
			// This builds the same three-column And filter as DeleteUsingNK and FetchUsingNK; keep
			// the three in step if the natural key changes.
			var filter = new FilterObject();			
			filter.Add(new Filter(EntityFields.apn_code, CompareOperator.Equals, apn_code, null, LogicalOperator.And));
			filter.Add(new Filter(EntityFields.tbe_code, CompareOperator.Equals, tbe_code, null, LogicalOperator.And));
			filter.Add(new Filter(EntityFields.tcn_name, CompareOperator.Equals, tcn_name, null, LogicalOperator.And));
			// If newEntity carries different apn_code, tbe_code or tcn_name values, the row moves
			// to a new natural key and later NK lookups must use the new values.
			return Update(filter, newEntity, true);
        }
        /// <summary>
        /// Fetches the single entity of the type 'FenladexTableColumnsV' from persistent storage using the not primary key fields.
        /// Returns null if no entity was found.
		/// </summary>
        /// <param name="apn_code">Not Pk field which is part of a Unique Constraint, but not the primary key.</param>
        /// <param name="tbe_code">Not Pk field which is part of a Unique Constraint, but not the primary key.</param>
        /// <param name="tcn_name">Not Pk field which is part of a Unique Constraint, but not the primary key.</param>

		/// <returns>null if entity wasn't found, the appropriate entity otherwise</returns>
        public FenladexTableColumnsVEntity FetchUsingNK(string apn_code, string tbe_code, string tcn_name)
        {
    		// For example, apn_code "A", tbe_code "T" and tcn_name "C" together name at most one
    		// column row; any one of them alone does not.
    		var filter = new FilterObject();			
			filter.Add(new Filter(EntityFields.apn_code, CompareOperator.Equals, apn_code, null, LogicalOperator.And));
			filter.Add(new Filter(EntityFields.tbe_code, CompareOperator.Equals, tbe_code, null, LogicalOperator.And));
			filter.Add(new Filter(EntityFields.tcn_name, CompareOperator.Equals, tcn_name, null, LogicalOperator.And));
    		return FetchSingle(filter);       		
        }
    					
        /// <summary>
        /// Deletes an entity of the type 'FenladexTableColumnsV' using the unique key fields.
		/// </summary>
        /// <param name="tcn_orig_system_reference">Not Pk field which is part of a Unique Constraint, but not the primary key.</param>
		/// <returns>Amount of deleted rows. Can't be greater than 1.</returns>
        public int DeleteUsingUkOrig(string tcn_orig_system_reference)
        {
			// tcn_orig_system_reference is a single-column unique key of its own, separate from
			// both the PK and the natural key.
			var filter = new FilterObject();			
			filter.Add(new Filter(EntityFields.tcn_orig_system_reference, CompareOperator.Equals, tcn_orig_system_reference, null, LogicalOperator.And));
            return Delete(filter, true);
        }
  
        /// <summary>
        /// Updates using an filter formed by the unique key (only UK fields), all records which match that filter with the field values found in the passed entity.<br/>
        /// No concurrency checks are done.
        /// </summary>
        /// <param name="tcn_orig_system_reference">Not Pk field which is part of a Unique Constraint, but not the primary key.</param>
        /// <param name="newEntity">The new values for the entities to update.</param>
		/// <returns>The amount of rows updated.</returns>
        public int UpdateUsingUkOrig(string tcn_orig_system_reference, FenladexTableColumnsVEntity newEntity)
        {
			// The match is on the original system reference only; other rows are left alone
			// because that column is unique.
			var filter = new FilterObject();			
			filter.Add(new Filter(EntityFields.tcn_orig_system_reference, CompareOperator.Equals, tcn_orig_system_reference, null, LogicalOperator.And));
			return Update(filter, newEntity, true);            
        }
        /// <summary>
        /// Fetches the single entity of the type 'FenladexTableColumnsV' from persistent storage using the unique key fields.
        /// Returns null if no entity was found.
		/// </summary>
        /// <param name="tcn_orig_system_reference">Not Pk field which is part of a Unique Constraint, but not the primary key.</param>

		/// <returns>null if entity wasn't found, the appropriate entity otherwise</returns>
        public FenladexTableColumnsVEntity FetchUsingUkOrig(string tcn_orig_system_reference)
        {
            // The caller gets null when no row carries this reference, the same as with the PK and
            // NK lookups.
            var filter = new FilterObject();			
			filter.Add(new Filter(EntityFields.tcn_orig_system_reference, CompareOperator.Equals, tcn_orig_system_reference, null, LogicalOperator.And));
			return FetchSingle(filter);
        }
		
        #region Class Property Declarations
        /// <summary>
        /// Creates a new entity of the type 'FenladexTableColumnsV'.
        /// </summary>
        /// <param name="pointInTime">If not null, the entity will not contain data that is valid after the passed DateTime.</param> 
        /// <param name="fields">List with field definitions. The index into these fields is known in the collection of values.</param> 
        /// <param name="values">List with values of an entity.</param> 
        /// <returns>Newly created entity.</returns>
        public override FenladexTableColumnsVEntity CreateEntity(Nullable<System.DateTime> pointInTime, List<FieldDefinition> fields, List<Object> values)
        {
            // The fields list gives the column order for values, so both lists must line up index
            // by index; pointInTime is passed on unchanged to the entity.
            return new FenladexTableColumnsVEntity(pointInTime, fields, values);
        }
        /// <summary>
        /// Gets the fieldscollection of this Factory / Collection instance.
        /// </summary>
        public override FenladexTableColumnsVFields EntityFields
        {
            // Each access returns the shared Current instance, and every filter in this class
            // reads its column definitions from it.
            get { return FenladexTableColumnsVFields.Current; }
        }
        /// <summary>
        /// Gets the relations of this Factory's entity to others
        /// </summary>
        public override FenladexTableColumnsVRelations Relations
        {
            get { return FenladexTableColumnsVRelations.Current; }
        }
		
		#endregion
	}
}
