namespace Draritix.Producer.Data
{
    using System;
    using System.Collections.Generic;
    using Draritix.Data;

    /// <summary>
    /// Factory class for the creation of new Entity objects filled by ObtaRel.
    /// </summary>
    public class FenladexSettingsVFactory : FactoryBase<FenladexSettingsVEntity, FenladexSettingsVCollection, FenladexSettingsVFields, FenladexSettingsVRelations>
	{
		/// <summary>
        /// Deletes a single entity using the primary key fields as filter cq logical predicate.
        /// </summary>
		/// <param name="stg_id">PK value for FenladexSettingsV which data has to be deleted</param>
		/// <returns>Amount of affected rows.</returns>
		public int DeleteUsingPK(System.Nullable<decimal> stg_id)
		{
			// The filter holds one equality condition on stg_id, so the delete reaches every row
			// whose stg_id matches; a non-unique value removes more than one row.
			FilterObject filterPK = new FilterObject();
			// The returned Filter is not used further; the condition is already held inside
			// filterPK after Add.
			Filter filter = filterPK.Add(new Filter(EntityFields.stg_id, CompareOperator.Equals, stg_id));
			// The count of deleted rows is returned unchanged, so zero means no row matched the
			// given key.
			return base.Delete(filterPK, true);
		}
        
		/// <summary>
        /// Updates a single entity using the primary key fields as filter cq logical predicate.
        /// </summary>
		/// <param name="stg_id">PK value for FenladexSettingsV which data has to be updated</param>
		/// <param name="newEntity">New values</param>
		/// <returns>Amount of affected rows.</returns>
		/// <remarks>Primary key field(s) are assumed unchanged and will be used to determine the predicate to locate the entity to update.</remarks>
		public int UpdateUsingPK(System.Nullable<decimal> stg_id, FenladexSettingsVEntity newEntity)
		{
			// The row is located by the stg_id passed in, not by a key read from newEntity, so a
			// caller must pass the key of the row to change.
			FilterObject filterPK = new FilterObject();
			Filter filter = filterPK.Add(new Filter(EntityFields.stg_id, CompareOperator.Equals, stg_id));
			// The result is the number of rows written; zero means no row held this stg_id.
			return base.Update(filterPK, newEntity, true);
		}
        
		/// <summary>
        /// Fetches a single entity using the primary key fields as filter cq logical predicate.
        /// </summary>
        /// <param name="stg_id">PK value for FenladexSettingsV which data has to be fetched</param>
		/// <returns>Entity object with the data</returns>
		public FenladexSettingsVEntity FetchUsingPK(System.Nullable<decimal> stg_id)
		{
			// A null stg_id is passed into the equality filter as is; what it matches is decided
			// inside FactoryBase.
			FilterObject filterPK = new FilterObject();
			Filter filter = filterPK.Add(new Filter(EntityFields.stg_id, CompareOperator.Equals, stg_id));
			// FetchSingle expects the filter to narrow the result to one row, which holds only
			// while stg_id is unique.
			return base.FetchSingle(filterPK);
		}

		/// <summary>
        /// Deletes a single entity using the natural key fields as filter cq logical predicate.
        /// </summary>
		/// <param name="stg_dummy">NK value for FenladexSettingsV which data has to be deleted</param>
		/// <returns>Amount of affected rows.</returns>
		public int DeleteUsingNK(System.String stg_dummy)
		{
			// stg_dummy is matched by equality only, so letter case and trailing spaces follow the
			// database comparison rules.
			FilterObject filterNK = new FilterObject();
			Filter filter = filterNK.Add(new Filter(EntityFields.stg_dummy, CompareOperator.Equals, stg_dummy));
			// Every row with this stg_dummy value is deleted, so the count can exceed one if the
			// natural key is not enforced as unique.
			return base.Delete(filterNK, true);
		}
        
		/// <summary>
        /// Updates a single entity using the natural key fields as filter cq logical predicate.
        /// </summary>
		/// <param name="stg_dummy">NK value for FenladexSettingsV which data has to be updated</param>
		/// <param name="newEntity">New values</param>
		/// <returns>Amount of affected rows.</returns>
		/// <remarks>Natural key field(s) are assumed unchanged and will be used to determine the predicate to locate the entity to update.</remarks>
		public int UpdateUsingNK(System.String stg_dummy, FenladexSettingsVEntity newEntity)
		{
			// The natural key locates the row; changing stg_dummy inside newEntity does not move
			// the filter to the new value.
			FilterObject filterNK = new FilterObject();
			Filter filter = filterNK.Add(new Filter(EntityFields.stg_dummy, CompareOperator.Equals, stg_dummy));
			return base.Update(filterNK, newEntity, true);
		}
        
		/// <summary>
        /// Fetches a single entity using the natural key fields as filter cq logical predicate.
        /// </summary>
        /// <param name="stg_dummy">NK value for FenladexSettingsV which data has to be fetched</param>
		/// <returns>Entity object with the data</returns>
		public FenladexSettingsVEntity FetchUsingNK(System.String stg_dummy)
		{
			// Fetching by natural key gives the same kind of entity as fetching by primary key;
			// only the filtered column differs.
			FilterObject filterNK = new FilterObject();
			Filter filter = filterNK.Add(new Filter(EntityFields.stg_dummy, CompareOperator.Equals, stg_dummy));
			return base.FetchSingle(filterNK);
		}

		/// <summary>
        /// Deletes a single entity using the unique key field(s) stg_orig_system_reference as filter cq logical predicate.
        /// </summary>
		/// <param name="stg_orig_system_reference">UK value for FenladexSettingsV which data has to be deleted</param>
		/// <returns>Amount of affected rows.</returns>
		public int DeleteUsingUkOrig(System.String stg_orig_system_reference)
		{
			// stg_orig_system_reference is the third way to find a settings row, next to stg_id
			// and stg_dummy.
			FilterObject filterUK = new FilterObject();
			Filter filter = filterUK.Add(new Filter(EntityFields.stg_orig_system_reference, CompareOperator.Equals, stg_orig_system_reference));
			// The delete count tells whether the reference matched any row.
			return base.Delete(filterUK, true);
		}
		
		/// <summary>
        /// Updates an Entity using the unique key field(s).
        /// </summary>
		/// <param name="stg_orig_system_reference">UK value for FenladexSettingsV which data has to be updated</param>
		/// <param name="newEntity">New values</param>
		/// <returns>Amount of affected rows.</returns>
		/// <remarks>Unique key field(s) are assumed unchanged and will be used to determine the predicate to locate the entity to update.</remarks>
		public int UpdateUsingUkOrig(System.String stg_orig_system_reference, FenladexSettingsVEntity newEntity)
		{
			// The reference passed in, not the one inside newEntity, selects the row to overwrite.
			FilterObject filterUK = new FilterObject();
			Filter filter = filterUK.Add(new Filter(EntityFields.stg_orig_system_reference, CompareOperator.Equals, stg_orig_system_reference));
			return base.Update(filterUK, newEntity, true);
		}
        
		/// <summary>
        /// Fetches a single entity using the unique key field(s) stg_orig_system_reference as filter cq logical predicate.
        /// </summary>
		/// <param name="stg_orig_system_reference">UK value for FenladexSettingsV which data has to be fetched</param>
		/// <returns>Entity object with the data</returns>
		public FenladexSettingsVEntity FetchUsingUkOrig(System.String stg_orig_system_reference)
		{
			FilterObject filterUK = new FilterObject();
			Filter filter = filterUK.Add(new Filter(EntityFields.stg_orig_system_reference, CompareOperator.Equals, stg_orig_system_reference));
			// The single result depends on stg_orig_system_reference being unique in the stored
			// data.
			return base.FetchSingle(filterUK);
		}
        
		/// <summary>Creates a new Entity object from the given fields and values.</summary>
		/// <returns>A new FenladexSettingsVEntity object.</returns>
		public override FenladexSettingsVEntity CreateEntity(System.DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
		{
			// The entity is built from parallel lists, so fields and values must line up position
			// by position.
			return new FenladexSettingsVEntity(pointInTime, fields, values);
		}
        
		
        /// <summary>Gets the singleton instance of the Fields infor object</summary>
        /// <returns>A singleton object containing the fields</returns>
		public override FenladexSettingsVFields EntityFields
		{
			get 
			{
				// Returns the shared Current instance, so all callers see the same field
				// definitions.
				return FenladexSettingsVFields.Current;
			}
		}
		
        /// <summary>Gets the singleton instance of the relations info object</summary>
        /// <returns>A singleton object containing the relations</returns>
		public override FenladexSettingsVRelations Relations
		{
			get 
			{
				// Returns the shared Current relations instance instead of building a new one on
				// each read.
				return FenladexSettingsVRelations.Current;
			}
		}
	}
}
