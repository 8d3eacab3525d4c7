namespace Draritix.Producer.Data
{
    using System;
    using System.Collections.Generic;
    using Draritix.Data;

    /// <summary>
    /// Factory class for FenladexCvePicklistREntity.
    /// </summary>
    public class FenladexCvePicklistRFactory : FactoryBase<FenladexCvePicklistREntity, FenladexCvePicklistRCollection, FenladexCvePicklistRFields, FenladexCvePicklistRRelations>
	{
  		#region Class Constructor
   		/// <summary>
		/// Initializes a new instance of the FenladexCvePicklistRFactory class.
		/// </summary>
		public FenladexCvePicklistRFactory() : base()
		{
        }
		#endregion

		#region Custom Factory code

		/// <summary>
        /// Removes from the currently connected datasource, one Entity of type 'FenladexCvePicklistREntity' which has as PrimaryKey the passed in values.
        /// </summary>
        /// <param name="id">PrimaryKey field 'id' of FenladexCvePicklist.</param>
        /// <returns>Amount of affected entities.</returns>
        public int DeleteUsingPK(System.Nullable<decimal> id)
        {
            // This factory uses the same shape as the blocking-locks factory, with its own block
            // of slots starting at 203512. Slots 203512, 203516 and 203520 hold the compare,
            // logical and equation codes, and 203524 holds the flag.
            FilterObject filter = new FilterObject();
			filter.Add(new Filter(EntityFields.id, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203512), id, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203516), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203520)));
			// The delete flag is true only when slot 203524 reads nonzero. The return value is the
			// affected count from the base Delete.
			return (this.Delete(filter, FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203524) != 0));
		}

		/// <summary>
        /// Updates in the currently connected datasource, one Entity of type 'FenladexCvePicklistREntity' using the passed in entity and PrimaryKey value(s).
        /// </summary>
        /// <param name="id">PrimaryKey field 'id' of FenladexCvePicklist.</param>
        /// <param name="newEntity">The new values for entity.</param>
        /// <returns>Amount of affected entities.</returns>
        public int UpdateUsingPK(System.Nullable<decimal> id, FenladexCvePicklistREntity newEntity)
		{
            FilterObject filter = new FilterObject();
			// The update by primary key reads slots 203528 to 203540. A null id is put into the
			// filter without any check.
			filter.Add(new Filter(EntityFields.id, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203528), id, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203532), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203536)));
			// Only the filter decides which rows take the values in newEntity.
			return (this.Update(filter, newEntity, FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203540) != 0));
		}

		/// <summary>
        /// Retrieves from the currently connected datasource, one Entity of type 'FenladexCvePicklistREntity' which has as PrimaryKey the passed in values.
        /// </summary>
        /// <param name="id">PrimaryKey field 'id' of FenladexCvePicklist.</param>
        /// <returns>The entity or null if not found.</returns>
        public FenladexCvePicklistREntity FetchUsingPK(System.Nullable<decimal> id)
		{
            FilterObject filter = new FilterObject();
			// The fetch reads slots 203544 to 203552 and has no flag slot.
			filter.Add(new Filter(EntityFields.id, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203544), id, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203548), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203552)));
			// FetchSingle returns null when no row matches.
			return (this.FetchSingle(filter));
		}

		/// <summary>
        /// Removes from the currently connected datasource, one Entity of type 'FenladexCvePicklistREntity' which has as natural key the passed in value(s).
        /// </summary>
        /// <param name="code">Alternate key constraint value 'code' of FenladexCvePicklist.</param>
        /// <returns>Amount of affected entities.</returns>
        public int DeleteUsingNK(System.String code)
        {
            FilterObject filter = new FilterObject();
			// 'code' is the alternate key here. Slots 203556 to 203568 are used, with the last one
			// being the delete flag.
			filter.Add(new Filter(EntityFields.code, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203556), code, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203560), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203564)));
			return (this.Delete(filter, FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203568) != 0));
		}

		/// <summary>
        /// Updates in the currently connected datasource, one Entity of type 'FenladexCvePicklistREntity' using the passed in entity and natural key field value(s).
        /// </summary>
        /// <param name="code">Natural key field 'code' of FenladexCvePicklist.</param>
        /// <param name="newEntity">The new values for entity.</param>
        /// <returns>Amount of affected entities.</returns>
        public int UpdateUsingNK(System.String code, FenladexCvePicklistREntity newEntity)
		{
            FilterObject filter = new FilterObject();
			// The update by code reads slots 203572 to 203584, 4 bytes apart like every other
			// call.
			filter.Add(new Filter(EntityFields.code, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203572), code, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203576), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203580)));
			return (this.Update(filter, newEntity, FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203584) != 0));
		}

		/// <summary>
        /// Retrieves from the currently connected datasource, one Entity of type 'FenladexCvePicklistREntity' which has as natural key the passed in value(s).
        /// </summary>
        /// <param name="code">Natural key field 'code' of FenladexCvePicklist.</param>
        /// <returns>The entity or null if not found.</returns>
        public FenladexCvePicklistREntity FetchUsingNK(System.String code)
		{
            FilterObject filter = new FilterObject();
			// The fetch by code reads slots 203588 to 203596. That is the last block this factory
			// uses before the mappings factory starts at 203600.
			filter.Add(new Filter(EntityFields.code, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203588), code, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203592), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203596)));
			return (this.FetchSingle(filter));
		}


		#endregion

		#region Class Property Declarations

		/// <summary>Creates a new instance of the FenladexCvePicklistREntity class.</summary>
		/// <param name="pointInTime">Retrieve as from this moment in time.</param>
		/// <param name="fields">Field definitions.</param>
		/// <param name="values">Field values.</param>
		/// <returns>The created entity.</returns>
		public override FenladexCvePicklistREntity CreateEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
        {
            // pointInTime, fields and values are handed unchanged to the entity constructor.
            return new FenladexCvePicklistREntity(pointInTime, fields, values);
        }

		/// <summary>
        /// Gets the Field Names of this factory.
        /// </summary>
        public override FenladexCvePicklistRFields EntityFields
        {
            get
            {
                // The shared Current fields instance is used by all filters in this class.
                return FenladexCvePicklistRFields.Current;
            }
        }

		/// <summary>
        /// Gets the Relations of this factory.
        /// </summary>
        public override FenladexCvePicklistRRelations Relations
        {
            get
            {
                // The shared Current relations instance is returned on every call.
                return FenladexCvePicklistRRelations.Current;
            }
        }
        #endregion
	}
}
