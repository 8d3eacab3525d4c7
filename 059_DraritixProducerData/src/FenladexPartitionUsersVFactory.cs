/*
 * Provides keyed delete, update and single-row fetch for FenladexPartitionUsersV entities through
 * the generic FactoryBase. Three keys are supported: the primary key pur_id, a two-column natural
 * key made of ptn_partition_number plus usr_code, and a unique key on pur_orig_system_reference.
 * Each method starts from a new FilterObject, adds one Equals filter per key column using field
 * descriptors from EntityFields, and returns whatever the base Delete, Update or FetchSingle
 * returns. CreateEntity and the EntityFields and Relations overrides tie the base class to this
 * entity's concrete types.
 */
using System;

namespace Draritix.Producer.Data
{
    public class FenladexPartitionUsersVFactory : Draritix.Data.FactoryBase<FenladexPartitionUsersVEntity, FenladexPartitionUsersVCollection, FenladexPartitionUsersVFields, FenladexPartitionUsersVRelations>
    {
        
        public FenladexPartitionUsersVFactory()
        {
        }

                /// <summary>
                /// Returns the count from the base Delete. The nullable pur_id is placed in the
                /// filter as given, with no null check here.
                /// </summary>
                public int DeleteUsingPK(System.Nullable<decimal> pur_id)
        {
            Draritix.Data.FilterObject filter = new Draritix.Data.FilterObject();

            Draritix.Data.Filter filter0 = filter.Add(new Draritix.Data.Filter(EntityFields.pur_id, Draritix.Data.CompareOperator.Equals, pur_id, null, Draritix.Data.LogicalOperator.And, null, Draritix.Data.EquationOperation.None));

            return this.Delete(filter, true);
        }

        /// <summary>
        /// Only the pur_id filter selects the rows. The replacement values travel separately in
        /// newEntity to the base Update.
        /// </summary>
        public int UpdateUsingPK(System.Nullable<decimal> pur_id, FenladexPartitionUsersVEntity newEntity)
        {
            Draritix.Data.FilterObject filter = new Draritix.Data.FilterObject();

            Draritix.Data.Filter filter0 = filter.Add(new Draritix.Data.Filter(EntityFields.pur_id, Draritix.Data.CompareOperator.Equals, pur_id, null, Draritix.Data.LogicalOperator.And, null, Draritix.Data.EquationOperation.None));

            return this.Update(filter, newEntity, true);
        }

        /// <summary>
        /// Runs the same single-condition filter through FetchSingle. The base class decides the
        /// result when nothing matches.
        /// </summary>
        public FenladexPartitionUsersVEntity FetchUsingPK(System.Nullable<decimal> pur_id)
        {
            Draritix.Data.FilterObject filter = new Draritix.Data.FilterObject();

            Draritix.Data.Filter filter0 = filter.Add(new Draritix.Data.Filter(EntityFields.pur_id, Draritix.Data.CompareOperator.Equals, pur_id, null, Draritix.Data.LogicalOperator.And, null, Draritix.Data.EquationOperation.None));

            return this.FetchSingle(filter);
        }
        
        /// <summary>
        /// The natural key spans two columns. Both filters go into the same FilterObject, and each
        /// is marked LogicalOperator.And, which combines the partition number test with the user
        /// code test.
        /// </summary>
        public int DeleteUsingNK(System.Nullable<decimal> ptn_partition_number, string usr_code)
        {
            Draritix.Data.FilterObject filter = new Draritix.Data.FilterObject();

            Draritix.Data.Filter filter0 = filter.Add(new Draritix.Data.Filter(EntityFields.ptn_partition_number, Draritix.Data.CompareOperator.Equals, ptn_partition_number, null, Draritix.Data.LogicalOperator.And, null, Draritix.Data.EquationOperation.None));
			// Dropping this second filter would leave only the partition number test, so the
			// delete could reach every user row in that partition.
			Draritix.Data.Filter filter1 = filter.Add(new Draritix.Data.Filter(EntityFields.usr_code, Draritix.Data.CompareOperator.Equals, usr_code, null, Draritix.Data.LogicalOperator.And, null, Draritix.Data.EquationOperation.None));

            return this.Delete(filter, true);
        }

        /// <summary>
        /// Uses the same two And-marked filters as DeleteUsingNK, so the update targets the row
        /// matching both the partition number and the user code.
        /// </summary>
        public int UpdateUsingNK(System.Nullable<decimal> ptn_partition_number, string usr_code, FenladexPartitionUsersVEntity newEntity)
        {
            Draritix.Data.FilterObject filter = new Draritix.Data.FilterObject();

            Draritix.Data.Filter filter0 = filter.Add(new Draritix.Data.Filter(EntityFields.ptn_partition_number, Draritix.Data.CompareOperator.Equals, ptn_partition_number, null, Draritix.Data.LogicalOperator.And, null, Draritix.Data.EquationOperation.None));
			Draritix.Data.Filter filter1 = filter.Add(new Draritix.Data.Filter(EntityFields.usr_code, Draritix.Data.CompareOperator.Equals, usr_code, null, Draritix.Data.LogicalOperator.And, null, Draritix.Data.EquationOperation.None));

            return this.Update(filter, newEntity, true);
        }

        /// <summary>
        /// Both key parts must be supplied. The usr_code string, like the decimal, is placed into
        /// its filter without trimming or a null check.
        /// </summary>
        public FenladexPartitionUsersVEntity FetchUsingNK(System.Nullable<decimal> ptn_partition_number, string usr_code)
        {
            Draritix.Data.FilterObject filter = new Draritix.Data.FilterObject();

            Draritix.Data.Filter filter0 = filter.Add(new Draritix.Data.Filter(EntityFields.ptn_partition_number, Draritix.Data.CompareOperator.Equals, ptn_partition_number, null, Draritix.Data.LogicalOperator.And, null, Draritix.Data.EquationOperation.None));
			Draritix.Data.Filter filter1 = filter.Add(new Draritix.Data.Filter(EntityFields.usr_code, Draritix.Data.CompareOperator.Equals, usr_code, null, Draritix.Data.LogicalOperator.And, null, Draritix.Data.EquationOperation.None));

            return this.FetchSingle(filter);
        }
        
        /// <summary>
        /// The unique key is a single string column, pur_orig_system_reference, compared with
        /// CompareOperator.Equals.
        /// </summary>
        public int DeleteUsingUkOrig(string pur_orig_system_reference)
        {
            Draritix.Data.FilterObject filter = new Draritix.Data.FilterObject();

            Draritix.Data.Filter filter0 = filter.Add(new Draritix.Data.Filter(EntityFields.pur_orig_system_reference, Draritix.Data.CompareOperator.Equals, pur_orig_system_reference, null, Draritix.Data.LogicalOperator.And, null, Draritix.Data.EquationOperation.None));

            return this.Delete(filter, true);
        }

        /// <summary>
        /// Selects rows only by pur_orig_system_reference. The values to write come from newEntity.
        /// </summary>
        public int UpdateUsingUkOrig(string pur_orig_system_reference, FenladexPartitionUsersVEntity newEntity)
        {
            Draritix.Data.FilterObject filter = new Draritix.Data.FilterObject();

            Draritix.Data.Filter filter0 = filter.Add(new Draritix.Data.Filter(EntityFields.pur_orig_system_reference, Draritix.Data.CompareOperator.Equals, pur_orig_system_reference, null, Draritix.Data.LogicalOperator.And, null, Draritix.Data.EquationOperation.None));

            return this.Update(filter, newEntity, true);
        }

        /// <summary>
        /// Fetches by the same string key. As with the other fetches, the no-match and many-match
        /// outcomes come from FetchSingle.
        /// </summary>
        public FenladexPartitionUsersVEntity FetchUsingUkOrig(string pur_orig_system_reference)
        {
            Draritix.Data.FilterObject filter = new Draritix.Data.FilterObject();

            Draritix.Data.Filter filter0 = filter.Add(new Draritix.Data.Filter(EntityFields.pur_orig_system_reference, Draritix.Data.CompareOperator.Equals, pur_orig_system_reference, null, Draritix.Data.LogicalOperator.And, null, Draritix.Data.EquationOperation.None));

            return this.FetchSingle(filter);
        }
		#region Custom Factory code

        /// <summary>
        /// Builds the entity directly from the point in time, the field definitions and the values.
        /// </summary>
        public override FenladexPartitionUsersVEntity CreateEntity(DateTime? pointInTime, System.Collections.Generic.List<Draritix.Data.FieldDefinition> fields, System.Collections.Generic.List<object> values)
		{
			return new FenladexPartitionUsersVEntity(pointInTime, fields, values);
    	}

		#endregion

        #region Class Property Declarations

        /// <summary>
        /// Every filter above resolves its field descriptors here, from the shared
        /// FenladexPartitionUsersVFields.Current instance.
        /// </summary>
        public override FenladexPartitionUsersVFields EntityFields
        {
            get { return FenladexPartitionUsersVFields.Current; }
        }
        
        public override FenladexPartitionUsersVRelations Relations
        {
            get { return FenladexPartitionUsersVRelations.Current; }
        }


        #endregion
    }
}
