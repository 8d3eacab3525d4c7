using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Data
{
    /// <summary>
    /// Factory to create new, type safe, FenladexGuiColumnsREntity objects.<br /><br />
    /// </summary>
    public class FenladexGuiColumnsRFactory : FactoryBase<FenladexGuiColumnsREntity, FenladexGuiColumnsRCollection, FenladexGuiColumnsRFields, FenladexGuiColumnsRRelations>
	{
		/// <summary>
        /// Deletes row from database, using passed in value for the PK
		/// </summary>
		/// <param name="id">PK value for FenladexGuiColumnsR which data has to be deleted</param>
		/// <returns>Amount of rows affected</returns>
		public int DeleteUsingPK(decimal? id)
		{
            // The id filter is built fresh on each call, so no filter state is shared between
            // calls on one factory.
            FilterObject filterToUse = new FilterObject();
            filterToUse.Add(new Filter(EntityFields.id, CompareOperator.Equals, id, null, LogicalOperator.And, null, EquationOperation.None));
			// The count returned tells the caller how many rows were removed; 0 means the id did
			// not exist.
			return Delete(filterToUse, false);
		}

 
		/// <summary>
        /// Updates row from database, using passed in value for the PK
		/// </summary>
		/// <param name="id">PK value for FenladexGuiColumnsR which data has to be updated</param>
		/// <param name="newEntity">The entity to update. New values for the fields to update are in this object.</param>
		/// <returns>Amount of rows affected</returns>
		public int UpdateUsingPK(decimal? id, FenladexGuiColumnsREntity newEntity)
		{
            FilterObject filterToUse = new FilterObject();
            filterToUse.Add(new Filter(EntityFields.id, CompareOperator.Equals, id, null, LogicalOperator.And, null, EquationOperation.None));
			// Rows not matching the id are left untouched; a count of 0 means newEntity changed
			// nothing.
			return Update(filterToUse, newEntity, false);
		}

		/// <summary>
        /// Retrieves the entity using the passed in value for the PK.
		/// </summary>
		/// <param name="id">PK value for FenladexGuiColumnsR of the requested entity</param>
		/// <returns>A new entity of the requested type or null if not found.</returns>
		public FenladexGuiColumnsREntity FetchUsingPK(decimal? id)
		{
            FilterObject filterToUse = new FilterObject();
            filterToUse.Add(new Filter(EntityFields.id, CompareOperator.Equals, id, null, LogicalOperator.And, null, EquationOperation.None));
			// A missing id gives null, not an exception, so callers must test the result.
			return FetchSingle(filterToUse);
		}
		/// <summary>
        /// Deletes row from database, using passed in value for the natural key
		/// </summary>
		/// <param name="code">Natural key value for FenladexGuiColumnsR which data has to be deleted</param>
		/// <returns>Amount of rows affected</returns>
		public int DeleteUsingNK(string code)
		{
            FilterObject filterToUse = new FilterObject();
            // Deleting by code removes every row with this code, which is one row only while codes
            // stay unique.
            filterToUse.Add(new Filter(EntityFields.code, CompareOperator.Equals, code, null, LogicalOperator.And, null, EquationOperation.None));
			return Delete(filterToUse, false);
		}

 
		/// <summary>
        /// Updates row from database, using passed in value for the natural key
		/// </summary>
		/// <param name="code">Natural key value for FenladexGuiColumnsR which data has to be updated</param>
		/// <param name="newEntity">The entity to update. New values for the fields to update are in this object.</param>
		/// <returns>Amount of rows affected</returns>
		public int UpdateUsingNK(string code, FenladexGuiColumnsREntity newEntity)
		{
            FilterObject filterToUse = new FilterObject();
            filterToUse.Add(new Filter(EntityFields.code, CompareOperator.Equals, code, null, LogicalOperator.And, null, EquationOperation.None));
			// Update by code affects all rows whose code matches, so the count may exceed one if
			// codes repeat.
			return Update(filterToUse, newEntity, false);
		}

		/// <summary>
        /// Retrieves the entity using the passed in value for the natural key.
		/// </summary>
		/// <param name="code">Natural key value for FenladexGuiColumnsR of the requested entity</param>
		/// <returns>A new entity of the requested type or null if not found.</returns>
		public FenladexGuiColumnsREntity FetchUsingNK(string code)
		{
            FilterObject filterToUse = new FilterObject();
            filterToUse.Add(new Filter(EntityFields.code, CompareOperator.Equals, code, null, LogicalOperator.And, null, EquationOperation.None));
			// FetchSingle by code assumes code is unique and returns null when no row carries it.
			return FetchSingle(filterToUse);
		}
 		/// <summary>
        /// Create a new entity with the passed in data. This method is used by the Fetch methods to create new objects with their values.
		/// </summary>
		/// <param name="pointInTime">Date Time object containing the point in time this entity has to be fetched. Supports historic records retrieval.</param>
		/// <param name="fields">The field list to fetch.</param>
		/// <param name="values">The values to load into the entity.</param>
		/// <returns>The new entity, filled with the values retrieved from the database.</returns>
		public override FenladexGuiColumnsREntity CreateEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
		{
		    // The entity is built straight from the parallel fields and values lists; their order
		    // and length must agree.
		    return new FenladexGuiColumnsREntity(pointInTime, fields, values);
		}

		/// <summary>
		/// Gets the fields object of this factory instance.
		/// </summary>
		public override FenladexGuiColumnsRFields EntityFields {
			// The shared Current fields instance supplies the id and code definitions used by all
			// filters above.
			get { return FenladexGuiColumnsRFields.Current; }
		}

		/// <summary>
		/// Gets the relations object of this factory instance.
		/// </summary>
		public override FenladexGuiColumnsRRelations Relations {
			// The shared Current relations instance is returned on every access.
			get { return FenladexGuiColumnsRRelations.Current; }
		}
  	}
}
