namespace Draritix.Producer.Data
{
    using System;
    using System.Collections.Generic;
    using Draritix.Data;

    /// <summary>
    /// Factory class for FenladexCurrentBlockingLocksREntity.
    /// </summary>
    public class FenladexCurrentBlockingLocksRFactory : FactoryBase<FenladexCurrentBlockingLocksREntity, FenladexCurrentBlockingLocksRCollection, FenladexCurrentBlockingLocksRFields, FenladexCurrentBlockingLocksRRelations>
	{
  		#region Class Constructor
   		/// <summary>
		/// Initializes a new instance of the FenladexCurrentBlockingLocksRFactory class.
		/// </summary>
		public FenladexCurrentBlockingLocksRFactory() : base()
		{
        }
		#endregion

		#region Custom Factory code

		/// <summary>
        /// Removes from the currently connected datasource, one Entity of type 'FenladexCurrentBlockingLocksREntity' which has as PrimaryKey the passed in values.
        /// </summary>
        /// <param name="id">PrimaryKey field 'id' of FenladexCurrentBlockingLocks.</param>
        /// <returns>Amount of affected entities.</returns>
        public int DeleteUsingPK(System.Nullable<decimal> id)
        {
            // Each Filter takes three operator codes (compare, logical, equation) read from the
            // embedded value table. Every call site has its own slots, 4 bytes apart to match one
            // Int32 each: here 203424, 203428, 203432, then 203436 for the flag. Moving or reusing
            // an offset changes which operator this lookup uses.
            FilterObject filter = new FilterObject();
			// The id goes into the filter unchanged, including a null Nullable<decimal>. Whatever
			// a null key matches is decided by the operator codes and the base query code.
			filter.Add(new Filter(EntityFields.id, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203424), id, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203428), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203432)));
			// The flag is true for any nonzero value read from offset 203436. The count returned
			// is the base Delete's result, so a caller can see whether zero, one or more rows were
			// hit.
			return (this.Delete(filter, FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203436) != 0));
		}

		/// <summary>
        /// Updates in the currently connected datasource, one Entity of type 'FenladexCurrentBlockingLocksREntity' using the passed in entity and PrimaryKey value(s).
        /// </summary>
        /// <param name="id">PrimaryKey field 'id' of FenladexCurrentBlockingLocks.</param>
        /// <param name="newEntity">The new values for entity.</param>
        /// <returns>Amount of affected entities.</returns>
        public int UpdateUsingPK(System.Nullable<decimal> id, FenladexCurrentBlockingLocksREntity newEntity)
		{
            // This filter mirrors DeleteUsingPK but reads its own slots (203440 to 203452). The
            // two methods therefore only agree while those table entries hold matching codes.
            FilterObject filter = new FilterObject();
			filter.Add(new Filter(EntityFields.id, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203440), id, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203444), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203448)));
			// newEntity supplies the new values. The filter alone picks the rows, so only the id
			// decides what is changed.
			return (this.Update(filter, newEntity, FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203452) != 0));
		}

		/// <summary>
        /// Retrieves from the currently connected datasource, one Entity of type 'FenladexCurrentBlockingLocksREntity' which has as PrimaryKey the passed in values.
        /// </summary>
        /// <param name="id">PrimaryKey field 'id' of FenladexCurrentBlockingLocks.</param>
        /// <returns>The entity or null if not found.</returns>
        public FenladexCurrentBlockingLocksREntity FetchUsingPK(System.Nullable<decimal> id)
		{
            // Slots 203456, 203460 and 203464 are the compare, logical and equation codes for this
            // fetch. No flag slot is read, because FetchSingle takes only the filter.
            FilterObject filter = new FilterObject();
			filter.Add(new Filter(EntityFields.id, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203456), id, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203460), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203464)));
			// FetchSingle returns null when nothing matches, as the summary states.
			return (this.FetchSingle(filter));
		}

		/// <summary>
        /// Removes from the currently connected datasource, one Entity of type 'FenladexCurrentBlockingLocksREntity' which has as natural key the passed in value(s).
        /// </summary>
        /// <param name="code">Alternate key constraint value 'code' of FenladexCurrentBlockingLocks.</param>
        /// <returns>Amount of affected entities.</returns>
        public int DeleteUsingNK(System.String code)
        {
            // The natural key 'code' is matched through the same three-code pattern, with slots
            // 203468 to 203480. A null or empty code is passed to the filter as it is.
            FilterObject filter = new FilterObject();
			filter.Add(new Filter(EntityFields.code, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203468), code, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203472), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203476)));
			// As with the primary-key delete, the flag is the nonzero test of its own slot,
			// 203480.
			return (this.Delete(filter, FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203480) != 0));
		}

		/// <summary>
        /// Updates in the currently connected datasource, one Entity of type 'FenladexCurrentBlockingLocksREntity' using the passed in entity and natural key field value(s).
        /// </summary>
        /// <param name="code">Natural key field 'code' of FenladexCurrentBlockingLocks.</param>
        /// <param name="newEntity">The new values for entity.</param>
        /// <returns>Amount of affected entities.</returns>
        public int UpdateUsingNK(System.String code, FenladexCurrentBlockingLocksREntity newEntity)
		{
            FilterObject filter = new FilterObject();
			// Slots 203484 to 203496 belong to this update by code. They are separate from the
			// fetch and delete slots even though the field is the same.
			filter.Add(new Filter(EntityFields.code, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203484), code, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203488), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203492)));
			return (this.Update(filter, newEntity, FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203496) != 0));
		}

		/// <summary>
        /// Retrieves from the currently connected datasource, one Entity of type 'FenladexCurrentBlockingLocksREntity' which has as natural key the passed in value(s).
        /// </summary>
        /// <param name="code">Natural key field 'code' of FenladexCurrentBlockingLocks.</param>
        /// <returns>The entity or null if not found.</returns>
        public FenladexCurrentBlockingLocksREntity FetchUsingNK(System.String code)
		{
            FilterObject filter = new FilterObject();
			// Slots 203500 to 203508 are read for this fetch. They end the run of offsets used by
			// this factory.
			filter.Add(new Filter(EntityFields.code, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203500), code, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203504), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203508)));
			return (this.FetchSingle(filter));
		}


		#endregion

		#region Class Property Declarations

		/// <summary>Creates a new instance of the FenladexCurrentBlockingLocksREntity class.</summary>
		/// <param name="pointInTime">Retrieve as from this moment in time.</param>
		/// <param name="fields">Field definitions.</param>
		/// <param name="values">Field values.</param>
		/// <returns>The created entity.</returns>
		public override FenladexCurrentBlockingLocksREntity CreateEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
        {
            // The entity is built straight from the field definitions and values handed in.
            // pointInTime is passed on so the entity knows which moment it was retrieved as of.
            return new FenladexCurrentBlockingLocksREntity(pointInTime, fields, values);
        }

		/// <summary>
        /// Gets the Field Names of this factory.
        /// </summary>
        public override FenladexCurrentBlockingLocksRFields EntityFields
        {
            get
            {
                // The shared Current instance is returned, so every filter above builds on the
                // same field definitions.
                return FenladexCurrentBlockingLocksRFields.Current;
            }
        }

		/// <summary>
        /// Gets the Relations of this factory.
        /// </summary>
        public override FenladexCurrentBlockingLocksRRelations Relations
        {
            get
            {
                // The shared Current relations instance is returned on every call.
                return FenladexCurrentBlockingLocksRRelations.Current;
            }
        }
        #endregion
	}
}
