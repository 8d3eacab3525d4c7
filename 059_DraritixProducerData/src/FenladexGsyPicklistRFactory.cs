using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Data
{
    /// <summary>
    /// Factory to create new, type safe, FenladexGsyPicklistREntity objects.<br /><br />
    /// </summary>
    public class FenladexGsyPicklistRFactory : FactoryBase<FenladexGsyPicklistREntity, FenladexGsyPicklistRCollection, FenladexGsyPicklistRFields, FenladexGsyPicklistRRelations>
	{
		/// <summary>
        /// Deletes row from database, using passed in value for the PK
		/// </summary>
		/// <param name="id">PK value for FenladexGsyPicklistR which data has to be deleted</param>
		/// <returns>Amount of rows affected</returns>
		public int DeleteUsingPK(decimal? id)
		{
            // The filter compares id by equality only, so a null id is passed to the filter as is;
            // what a null comparison matches is decided by the filter layer, not here.
            FilterObject filterToUse = new FilterObject();
            filterToUse.Add(new Filter(EntityFields.id, CompareOperator.Equals, id, null, LogicalOperator.And, null, EquationOperation.None));
			// The false argument is passed unchanged to the base Delete; the return is the row
			// count, so 0 means no row had this id.
			return Delete(filterToUse, false);
		}

 
		/// <summary>
        /// Updates row from database, using passed in value for the PK
		/// </summary>
		/// <param name="id">PK value for FenladexGsyPicklistR which data has to be updated</param>
		/// <param name="newEntity">The entity to update. New values for the fields to update are in this object.</param>
		/// <returns>Amount of rows affected</returns>
		public int UpdateUsingPK(decimal? id, FenladexGsyPicklistREntity newEntity)
		{
            FilterObject filterToUse = new FilterObject();
            filterToUse.Add(new Filter(EntityFields.id, CompareOperator.Equals, id, null, LogicalOperator.And, null, EquationOperation.None));
			// Only rows matching the id filter are updated; a count of 0 means nothing matched and
			// newEntity was not written anywhere.
			return Update(filterToUse, newEntity, false);
		}

		/// <summary>
        /// Retrieves the entity using the passed in value for the PK.
		/// </summary>
		/// <param name="id">PK value for FenladexGsyPicklistR of the requested entity</param>
		/// <returns>A new entity of the requested type or null if not found.</returns>
		public FenladexGsyPicklistREntity FetchUsingPK(decimal? id)
		{
            FilterObject filterToUse = new FilterObject();
            filterToUse.Add(new Filter(EntityFields.id, CompareOperator.Equals, id, null, LogicalOperator.And, null, EquationOperation.None));
			// FetchSingle returns null when no row matches, so callers must check for null rather
			// than expect an exception.
			return FetchSingle(filterToUse);
		}
		/// <summary>
        /// Deletes row from database, using passed in value for the natural key
		/// </summary>
		/// <param name="code">Natural key value for FenladexGsyPicklistR which data has to be deleted</param>
		/// <returns>Amount of rows affected</returns>
		public int DeleteUsingNK(string code)
		{
            FilterObject filterToUse = new FilterObject();
            // The code column is treated as a natural key; if it were not unique, this filter
            // would match several rows and all of them would be deleted.
            filterToUse.Add(new Filter(EntityFields.code, CompareOperator.Equals, code, null, LogicalOperator.And, null, EquationOperation.None));
			return Delete(filterToUse, false);
		}

 
		/// <summary>
        /// Updates row from database, using passed in value for the natural key
		/// </summary>
		/// <param name="code">Natural key value for FenladexGsyPicklistR which data has to be updated</param>
		/// <param name="newEntity">The entity to update. New values for the fields to update are in this object.</param>
		/// <returns>Amount of rows affected</returns>
		public int UpdateUsingNK(string code, FenladexGsyPicklistREntity newEntity)
		{
            FilterObject filterToUse = new FilterObject();
            filterToUse.Add(new Filter(EntityFields.code, CompareOperator.Equals, code, null, LogicalOperator.And, null, EquationOperation.None));
			// Updating by code touches every row sharing this code, so the returned count can
			// exceed one if codes repeat.
			return Update(filterToUse, newEntity, false);
		}

		/// <summary>
        /// Retrieves the entity using the passed in value for the natural key.
		/// </summary>
		/// <param name="code">Natural key value for FenladexGsyPicklistR of the requested entity</param>
		/// <returns>A new entity of the requested type or null if not found.</returns>
		public FenladexGsyPicklistREntity FetchUsingNK(string code)
		{
            FilterObject filterToUse = new FilterObject();
            filterToUse.Add(new Filter(EntityFields.code, CompareOperator.Equals, code, null, LogicalOperator.And, null, EquationOperation.None));
			// Fetch by code relies on code being unique, since FetchSingle yields one entity from
			// the matching rows.
			return FetchSingle(filterToUse);
		}
 		/// <summary>
        /// Create a new entity with the passed in data. This method is used by the Fetch methods to create new objects with their values.
		/// </summary>
		/// <param name="pointInTime">Date Time object containing the point in time this entity has to be fetched. Supports historic records retrieval.</param>
		/// <param name="fields">The field list to fetch.</param>
		/// <param name="values">The values to load into the entity.</param>
		/// <returns>The new entity, filled with the values retrieved from the database.</returns>
		public override FenladexGsyPicklistREntity CreateEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
		{
		    // Fields and values are handed over in matching order, position by position, so both
		    // lists must have the same length and ordering.
		    return new FenladexGsyPicklistREntity(pointInTime, fields, values);
		}

		/// <summary>
		/// Gets the fields object of this factory instance.
		/// </summary>
		public override FenladexGsyPicklistRFields EntityFields {
			// Returns the shared Current instance, so every factory of this type filters on the
			// same field definitions.
			get { return FenladexGsyPicklistRFields.Current; }
		}

		/// <summary>
		/// Gets the relations object of this factory instance.
		/// </summary>
		public override FenladexGsyPicklistRRelations Relations {
			// Returns the shared Current relations instance rather than a new object per factory.
			get { return FenladexGsyPicklistRRelations.Current; }
		}
  	}
}
