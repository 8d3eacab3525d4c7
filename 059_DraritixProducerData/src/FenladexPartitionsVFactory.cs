/*
 * Provides keyed delete, update and single-row fetch for FenladexPartitionsV entities on top of
 * FactoryBase. There are four lookup keys, each with a delete, an update and a fetch method, for
 * twelve keyed methods in all. The keys are a primary key on the PartitionId field, a natural key
 * on ptn_partition_number, and unique keys on ptn_description and on ptn_orig_system_reference.
 * Every keyed method builds a new FilterObject holding one Equals filter and returns the result of
 * the matching base call unchanged. CreateEntity and the property overrides give the base class
 * this entity's concrete types.
 */
using System;

namespace Draritix.Producer.Data
{
    public class FenladexPartitionsVFactory : Draritix.Data.FactoryBase<FenladexPartitionsVEntity, FenladexPartitionsVCollection, FenladexPartitionsVFields, FenladexPartitionsVRelations>
    {
        
        public FenladexPartitionsVFactory()
        {
        }

                /// <summary>
                /// The parameter is named ptn_id, but the filter compares against
                /// EntityFields.PartitionId. Returns the count from the base Delete.
                /// </summary>
                public int DeleteUsingPK(System.Nullable<decimal> ptn_id)
        {
            Draritix.Data.FilterObject filter = new Draritix.Data.FilterObject();

            Draritix.Data.Filter filter0 = filter.Add(new Draritix.Data.Filter(EntityFields.PartitionId, Draritix.Data.CompareOperator.Equals, ptn_id, null, Draritix.Data.LogicalOperator.And, null, Draritix.Data.EquationOperation.None));

            return this.Delete(filter, true);
        }

        /// <summary>
        /// Rows are chosen only by the PartitionId filter. The new values come from newEntity.
        /// </summary>
        public int UpdateUsingPK(System.Nullable<decimal> ptn_id, FenladexPartitionsVEntity newEntity)
        {
            Draritix.Data.FilterObject filter = new Draritix.Data.FilterObject();

            Draritix.Data.Filter filter0 = filter.Add(new Draritix.Data.Filter(EntityFields.PartitionId, Draritix.Data.CompareOperator.Equals, ptn_id, null, Draritix.Data.LogicalOperator.And, null, Draritix.Data.EquationOperation.None));

            return this.Update(filter, newEntity, true);
        }

        /// <summary>
        /// Passes the single PartitionId condition to FetchSingle. The base class decides the
        /// result when no row matches.
        /// </summary>
        public FenladexPartitionsVEntity FetchUsingPK(System.Nullable<decimal> ptn_id)
        {
            Draritix.Data.FilterObject filter = new Draritix.Data.FilterObject();

            Draritix.Data.Filter filter0 = filter.Add(new Draritix.Data.Filter(EntityFields.PartitionId, Draritix.Data.CompareOperator.Equals, ptn_id, null, Draritix.Data.LogicalOperator.And, null, Draritix.Data.EquationOperation.None));

            return this.FetchSingle(filter);
        }
        
        /// <summary>
        /// Here the natural key is the partition number alone. The partition-users factory, by
        /// contrast, pairs it with a user code.
        /// </summary>
        public int DeleteUsingNK(System.Nullable<decimal> ptn_partition_number)
        {
            Draritix.Data.FilterObject filter = new Draritix.Data.FilterObject();

            Draritix.Data.Filter filter0 = filter.Add(new Draritix.Data.Filter(EntityFields.ptn_partition_number, Draritix.Data.CompareOperator.Equals, ptn_partition_number, null, Draritix.Data.LogicalOperator.And, null, Draritix.Data.EquationOperation.None));

            return this.Delete(filter, true);
        }

        /// <summary>
        /// Updates whichever rows match ptn_partition_number, taking the replacement values from
        /// newEntity.
        /// </summary>
        public int UpdateUsingNK(System.Nullable<decimal> ptn_partition_number, FenladexPartitionsVEntity newEntity)
        {
            Draritix.Data.FilterObject filter = new Draritix.Data.FilterObject();

            Draritix.Data.Filter filter0 = filter.Add(new Draritix.Data.Filter(EntityFields.ptn_partition_number, Draritix.Data.CompareOperator.Equals, ptn_partition_number, null, Draritix.Data.LogicalOperator.And, null, Draritix.Data.EquationOperation.None));

            return this.Update(filter, newEntity, true);
        }

        /// <summary>
        /// Fetches by partition number with the same one-filter pattern as the other fetch methods.
        /// </summary>
        public FenladexPartitionsVEntity FetchUsingNK(System.Nullable<decimal> ptn_partition_number)
        {
            Draritix.Data.FilterObject filter = new Draritix.Data.FilterObject();

            Draritix.Data.Filter filter0 = filter.Add(new Draritix.Data.Filter(EntityFields.ptn_partition_number, Draritix.Data.CompareOperator.Equals, ptn_partition_number, null, Draritix.Data.LogicalOperator.And, null, Draritix.Data.EquationOperation.None));

            return this.FetchSingle(filter);
        }
        
        /// <summary>
        /// The description string is itself used as a unique key. The Equals filter receives it
        /// with no trimming or case change in this code.
        /// </summary>
        public int DeleteUsingUkDescription(string ptn_description)
        {
            Draritix.Data.FilterObject filter = new Draritix.Data.FilterObject();

            Draritix.Data.Filter filter0 = filter.Add(new Draritix.Data.Filter(EntityFields.ptn_description, Draritix.Data.CompareOperator.Equals, ptn_description, null, Draritix.Data.LogicalOperator.And, null, Draritix.Data.EquationOperation.None));

            return this.Delete(filter, true);
        }

        /// <summary>
        /// Rows are selected by exact description, so a caller holding a slightly different
        /// spelling updates nothing through this method.
        /// </summary>
        public int UpdateUsingUkDescription(string ptn_description, FenladexPartitionsVEntity newEntity)
        {
            Draritix.Data.FilterObject filter = new Draritix.Data.FilterObject();

            Draritix.Data.Filter filter0 = filter.Add(new Draritix.Data.Filter(EntityFields.ptn_description, Draritix.Data.CompareOperator.Equals, ptn_description, null, Draritix.Data.LogicalOperator.And, null, Draritix.Data.EquationOperation.None));

            return this.Update(filter, newEntity, true);
        }

        /// <summary>
        /// Fetches by description. The same untrimmed string goes into the Equals comparison before
        /// FetchSingle runs.
        /// </summary>
        public FenladexPartitionsVEntity FetchUsingUkDescription(string ptn_description)
        {
            Draritix.Data.FilterObject filter = new Draritix.Data.FilterObject();

            Draritix.Data.Filter filter0 = filter.Add(new Draritix.Data.Filter(EntityFields.ptn_description, Draritix.Data.CompareOperator.Equals, ptn_description, null, Draritix.Data.LogicalOperator.And, null, Draritix.Data.EquationOperation.None));

            return this.FetchSingle(filter);
        }
        
        /// <summary>
        /// The second unique key is the ptn_orig_system_reference string, matched with
        /// CompareOperator.Equals.
        /// </summary>
        public int DeleteUsingUkOrig(string ptn_orig_system_reference)
        {
            Draritix.Data.FilterObject filter = new Draritix.Data.FilterObject();

            Draritix.Data.Filter filter0 = filter.Add(new Draritix.Data.Filter(EntityFields.ptn_orig_system_reference, Draritix.Data.CompareOperator.Equals, ptn_orig_system_reference, null, Draritix.Data.LogicalOperator.And, null, Draritix.Data.EquationOperation.None));

            return this.Delete(filter, true);
        }

        /// <summary>
        /// Only the ptn_orig_system_reference filter selects the rows to change. The new values
        /// come from newEntity.
        /// </summary>
        public int UpdateUsingUkOrig(string ptn_orig_system_reference, FenladexPartitionsVEntity newEntity)
        {
            Draritix.Data.FilterObject filter = new Draritix.Data.FilterObject();

            Draritix.Data.Filter filter0 = filter.Add(new Draritix.Data.Filter(EntityFields.ptn_orig_system_reference, Draritix.Data.CompareOperator.Equals, ptn_orig_system_reference, null, Draritix.Data.LogicalOperator.And, null, Draritix.Data.EquationOperation.None));

            return this.Update(filter, newEntity, true);
        }

        /// <summary>
        /// Fetches by ptn_orig_system_reference. The base FetchSingle decides the outcome when no
        /// row or several rows match.
        /// </summary>
        public FenladexPartitionsVEntity FetchUsingUkOrig(string ptn_orig_system_reference)
        {
            Draritix.Data.FilterObject filter = new Draritix.Data.FilterObject();

            Draritix.Data.Filter filter0 = filter.Add(new Draritix.Data.Filter(EntityFields.ptn_orig_system_reference, Draritix.Data.CompareOperator.Equals, ptn_orig_system_reference, null, Draritix.Data.LogicalOperator.And, null, Draritix.Data.EquationOperation.None));

            return this.FetchSingle(filter);
        }
		#region Custom Factory code

        /// <summary>
        /// Builds the entity directly from the point in time, the field definitions and the values,
        /// passing them to the constructor unchanged.
        /// </summary>
        public override FenladexPartitionsVEntity CreateEntity(DateTime? pointInTime, System.Collections.Generic.List<Draritix.Data.FieldDefinition> fields, System.Collections.Generic.List<object> values)
		{
			return new FenladexPartitionsVEntity(pointInTime, fields, values);
    	}

		#endregion

        #region Class Property Declarations

        /// <summary>
        /// Every filter in this class, including the PartitionId one, draws its field descriptor
        /// from the shared FenladexPartitionsVFields.Current instance.
        /// </summary>
        public override FenladexPartitionsVFields EntityFields
        {
            get { return FenladexPartitionsVFields.Current; }
        }
        
        /// <summary>
        /// Returns the shared FenladexPartitionsVRelations.Current instance, so repeated reads give
        /// the base class the same relations object.
        /// </summary>
        public override FenladexPartitionsVRelations Relations
        {
            get { return FenladexPartitionsVRelations.Current; }
        }


        #endregion
    }
}
