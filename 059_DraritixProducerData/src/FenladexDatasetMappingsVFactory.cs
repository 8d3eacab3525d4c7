namespace Draritix.Producer.Data
{
    using System;
    using System.Collections.Generic;
    using Draritix.Data;

    /// <summary>
    /// Factory class for FenladexDatasetMappingsVEntity.
    /// </summary>
    public class FenladexDatasetMappingsVFactory : FactoryBase<FenladexDatasetMappingsVEntity, FenladexDatasetMappingsVCollection, FenladexDatasetMappingsVFields, FenladexDatasetMappingsVRelations>
	{
  		#region Class Constructor
   		/// <summary>
		/// Initializes a new instance of the FenladexDatasetMappingsVFactory class.
		/// </summary>
		public FenladexDatasetMappingsVFactory() : base()
		{
        }
		#endregion

		#region Custom Factory code

		/// <summary>
        /// Removes from the currently connected datasource, one Entity of type 'FenladexDatasetMappingsVEntity' which has as PrimaryKey the passed in values.
        /// </summary>
        /// <param name="dmg_id">PrimaryKey field 'dmg_id' of FenladexDatasetMappingsV.</param>
        /// <returns>Amount of affected entities.</returns>
        public int DeleteUsingPK(System.Nullable<decimal> dmg_id)
        {
            FilterObject filter = new FilterObject();
			// The primary key here is dmg_id, not id. Slots 203600 to 203612 hold its compare,
			// logical and equation codes and the delete flag.
			filter.Add(new Filter(EntityFields.dmg_id, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203600), dmg_id, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203604), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203608)));
			// The flag is the nonzero test of slot 203612.
			return (this.Delete(filter, FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203612) != 0));
		}

		/// <summary>
        /// Updates in the currently connected datasource, one Entity of type 'FenladexDatasetMappingsVEntity' using the passed in entity and PrimaryKey value(s).
        /// </summary>
        /// <param name="dmg_id">PrimaryKey field 'dmg_id' of FenladexDatasetMappingsV.</param>
        /// <param name="newEntity">The new values for entity.</param>
        /// <returns>Amount of affected entities.</returns>
        public int UpdateUsingPK(System.Nullable<decimal> dmg_id, FenladexDatasetMappingsVEntity newEntity)
		{
            FilterObject filter = new FilterObject();
			// Slots 203616 to 203628 belong to the update by dmg_id.
			filter.Add(new Filter(EntityFields.dmg_id, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203616), dmg_id, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203620), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203624)));
			return (this.Update(filter, newEntity, FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203628) != 0));
		}

		/// <summary>
        /// Retrieves from the currently connected datasource, one Entity of type 'FenladexDatasetMappingsVEntity' which has as PrimaryKey the passed in values.
        /// </summary>
        /// <param name="dmg_id">PrimaryKey field 'dmg_id' of FenladexDatasetMappingsV.</param>
        /// <returns>The entity or null if not found.</returns>
        public FenladexDatasetMappingsVEntity FetchUsingPK(System.Nullable<decimal> dmg_id)
		{
            FilterObject filter = new FilterObject();
			// Slots 203632 to 203640 belong to the fetch by dmg_id. FetchSingle returns null when
			// nothing matches.
			filter.Add(new Filter(EntityFields.dmg_id, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203632), dmg_id, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203636), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203640)));
			return (this.FetchSingle(filter));
		}

		/// <summary>
        /// Removes from the currently connected datasource, one Entity of type 'FenladexDatasetMappingsVEntity' which has as natural key the passed in value(s).
        /// </summary>
        /// <param name="apn_dst_code">Alternate key constraint value 'apn_dst_code' of FenladexDatasetMappingsV.</param>
        /// <param name="dst_code">Alternate key constraint value 'dst_code' of FenladexDatasetMappingsV.</param>
        /// <param name="dmg_code">Alternate key constraint value 'dmg_code' of FenladexDatasetMappingsV.</param>
        /// <param name="dmg_column_position">Alternate key constraint value 'dmg_column_position' of FenladexDatasetMappingsV.</param>
        /// <returns>Amount of affected entities.</returns>
        public int DeleteUsingNK(System.String apn_dst_code, System.String dst_code, System.String dmg_code, System.Nullable<decimal> dmg_column_position)
        {
            // The natural key has four parts, each added as its own Filter. How the parts combine
            // is set by each part's logical-operator code, read at offsets 203648, 203660, 203672
            // and 203684. Each part takes 12 bytes of slots, and the delete flag follows at
            // 203692.
            FilterObject filter = new FilterObject();
			// The parts are added in this order: apn_dst_code, dst_code, dmg_code,
			// dmg_column_position. Changing the order changes which logical code joins which part.
			filter.Add(new Filter(EntityFields.apn_dst_code, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203644), apn_dst_code, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203648), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203652)));
			filter.Add(new Filter(EntityFields.dst_code, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203656), dst_code, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203660), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203664)));
			filter.Add(new Filter(EntityFields.dmg_code, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203668), dmg_code, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203672), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203676)));
			// dmg_column_position is a Nullable<decimal>, unlike the three string parts. A null
			// value goes into the filter as it is.
			filter.Add(new Filter(EntityFields.dmg_column_position, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203680), dmg_column_position, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203684), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203688)));
			// The delete flag sits after the four part blocks, at 203692. 203644 plus 4 parts × 12
			// bytes gives 203692.
			return (this.Delete(filter, FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203692) != 0));
		}

		/// <summary>
        /// Updates in the currently connected datasource, one Entity of type 'FenladexDatasetMappingsVEntity' using the passed in entity and natural key field value(s).
        /// </summary>
        /// <param name="apn_dst_code">Natural key field 'apn_dst_code' of FenladexDatasetMappingsV.</param>
        /// <param name="dst_code">Natural key field 'dst_code' of FenladexDatasetMappingsV.</param>
        /// <param name="dmg_code">Natural key field 'dmg_code' of FenladexDatasetMappingsV.</param>
        /// <param name="dmg_column_position">Natural key field 'dmg_column_position' of FenladexDatasetMappingsV.</param>
        /// <param name="newEntity">The new values for entity.</param>
        /// <returns>Amount of affected entities.</returns>
        public int UpdateUsingNK(System.String apn_dst_code, System.String dst_code, System.String dmg_code, System.Nullable<decimal> dmg_column_position, FenladexDatasetMappingsVEntity newEntity)
		{
            FilterObject filter = new FilterObject();
			// The update reads the same four key parts in the same order, with slots 203696 to
			// 203740. The flag is at 203744, which is 203696 plus 48.
			filter.Add(new Filter(EntityFields.apn_dst_code, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203696), apn_dst_code, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203700), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203704)));
			filter.Add(new Filter(EntityFields.dst_code, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203708), dst_code, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203712), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203716)));
			filter.Add(new Filter(EntityFields.dmg_code, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203720), dmg_code, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203724), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203728)));
			// The column position is the last part of the key. A mapping is matched only with its
			// position included, so the other three codes are not enough to pick the row.
			filter.Add(new Filter(EntityFields.dmg_column_position, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203732), dmg_column_position, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203736), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203740)));
			// The returned count is the base Update's result for all rows that match the four
			// parts.
			return (this.Update(filter, newEntity, FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203744) != 0));
		}

		/// <summary>
        /// Retrieves from the currently connected datasource, one Entity of type 'FenladexDatasetMappingsVEntity' which has as natural key the passed in value(s).
        /// </summary>
        /// <param name="apn_dst_code">Natural key field 'apn_dst_code' of FenladexDatasetMappingsV.</param>
        /// <param name="dst_code">Natural key field 'dst_code' of FenladexDatasetMappingsV.</param>
        /// <param name="dmg_code">Natural key field 'dmg_code' of FenladexDatasetMappingsV.</param>
        /// <param name="dmg_column_position">Natural key field 'dmg_column_position' of FenladexDatasetMappingsV.</param>
        /// <returns>The entity or null if not found.</returns>
        public FenladexDatasetMappingsVEntity FetchUsingNK(System.String apn_dst_code, System.String dst_code, System.String dmg_code, System.Nullable<decimal> dmg_column_position)
		{
            FilterObject filter = new FilterObject();
			// The fetch reads four key parts from slots 203748 to 203792 and has no flag slot.
			// 203748 plus 4 × 12 gives 203796, where the next method starts.
			filter.Add(new Filter(EntityFields.apn_dst_code, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203748), apn_dst_code, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203752), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203756)));
			filter.Add(new Filter(EntityFields.dst_code, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203760), dst_code, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203764), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203768)));
			filter.Add(new Filter(EntityFields.dmg_code, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203772), dmg_code, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203776), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203780)));
			filter.Add(new Filter(EntityFields.dmg_column_position, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203784), dmg_column_position, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203788), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203792)));
			// FetchSingle returns null when nothing matches.
			return (this.FetchSingle(filter));
		}

		/// <summary>
        /// Removes from the currently connected datasource, one Entity of type 'FenladexDatasetMappingsVEntity' which has as natural key the passed in value(s).
        /// </summary>
        /// <param name="dmg_orig_system_reference">Alternate key constraint value 'dmg_orig_system_reference' of FenladexDatasetMappingsV.</param>
        /// <returns>Amount of affected entities.</returns>
        public int DeleteUsingUkOrig(System.String dmg_orig_system_reference)
        {
            FilterObject filter = new FilterObject();
			// This is a second alternate key, dmg_orig_system_reference, used on its own. Slots
			// 203796 to 203808 are read, with 203808 as the delete flag.
			filter.Add(new Filter(EntityFields.dmg_orig_system_reference, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203796), dmg_orig_system_reference, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203800), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203804)));
			return (this.Delete(filter, FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203808) != 0));
		}

		/// <summary>
        /// Updates in the currently connected datasource, one Entity of type 'FenladexDatasetMappingsVEntity' using the passed in entity and natural key field value(s).
        /// </summary>
        /// <param name="dmg_orig_system_reference">Natural key field 'dmg_orig_system_reference' of FenladexDatasetMappingsV.</param>
        /// <param name="newEntity">The new values for entity.</param>
        /// <returns>Amount of affected entities.</returns>
        public int UpdateUsingUkOrig(System.String dmg_orig_system_reference, FenladexDatasetMappingsVEntity newEntity)
		{
            FilterObject filter = new FilterObject();
			// The update by original system reference reads slots 203812 to 203824.
			filter.Add(new Filter(EntityFields.dmg_orig_system_reference, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203812), dmg_orig_system_reference, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203816), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203820)));
			return (this.Update(filter, newEntity, FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203824) != 0));
		}

		/// <summary>
        /// Retrieves from the currently connected datasource, one Entity of type 'FenladexDatasetMappingsVEntity' which has as natural key the passed in value(s).
        /// </summary>
        /// <param name="dmg_orig_system_reference">Natural key field 'dmg_orig_system_reference' of FenladexDatasetMappingsV.</param>
        /// <returns>The entity or null if not found.</returns>
        public FenladexDatasetMappingsVEntity FetchUsingUkOrig(System.String dmg_orig_system_reference)
		{
            FilterObject filter = new FilterObject();
			// The fetch by original system reference reads slots 203828 to 203836, the last ones
			// used in this file.
			filter.Add(new Filter(EntityFields.dmg_orig_system_reference, (CompareOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203828), dmg_orig_system_reference, null, (LogicalOperator)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203832), null, (EquationOperation)FilterOperatorCodes.EmbeddedDataReader.ReadInt32(203836)));
			return (this.FetchSingle(filter));
		}


		#endregion

		#region Class Property Declarations

		/// <summary>Creates a new instance of the FenladexDatasetMappingsVEntity class.</summary>
		/// <param name="pointInTime">Retrieve as from this moment in time.</param>
		/// <param name="fields">Field definitions.</param>
		/// <param name="values">Field values.</param>
		/// <returns>The created entity.</returns>
		public override FenladexDatasetMappingsVEntity CreateEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
        {
            // The entity is built from the definitions and values handed in, with pointInTime
            // passed on.
            return new FenladexDatasetMappingsVEntity(pointInTime, fields, values);
        }

		/// <summary>
        /// Gets the Field Names of this factory.
        /// </summary>
        public override FenladexDatasetMappingsVFields EntityFields
        {
            get
            {
                // The shared Current fields instance supplies dmg_id, the four key parts and
                // dmg_orig_system_reference used above.
                return FenladexDatasetMappingsVFields.Current;
            }
        }

		/// <summary>
        /// Gets the Relations of this factory.
        /// </summary>
        public override FenladexDatasetMappingsVRelations Relations
        {
            get
            {
                // The shared Current relations instance is returned on every call.
                return FenladexDatasetMappingsVRelations.Current;
            }
        }
        #endregion
	}
}
