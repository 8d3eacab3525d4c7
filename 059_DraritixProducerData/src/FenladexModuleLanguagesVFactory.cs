/*
 * Provides keyed delete, update and fetch operations for one entity type through the generic
 * FactoryBase, using three alternative keys: mle_id, mle_code and mle_orig_system_reference. Each
 * keyed method builds a fresh FilterObject with one equality Filter on its key field and passes it
 * to the inherited Delete, Update or FetchSingle. Field definitions come from the shared
 * EntityFields instance. CreateEntity turns a point in time, a field list and a value list into an
 * entity.
 */
#region

using System;
using System.Collections.Generic;
using Draritix.Data;

#endregion

namespace Draritix.Producer.Data
{
    /// <summary>
    /// The generic arguments bind the inherited operations to this entity, its collection, its
    /// field set and its relation set.
    /// </summary>
    public class FenladexModuleLanguagesVFactory
        : FactoryBase<FenladexModuleLanguagesVEntity, FenladexModuleLanguagesVCollection, FenladexModuleLanguagesVFields, FenladexModuleLanguagesVRelations>
    {

        public FenladexModuleLanguagesVFactory()
        {
        }

        /// <summary>
        /// Deletes rows whose mle_id equals the argument; the nullable value goes into the filter
        /// unchanged, and the filter is rebuilt on every call.
        /// </summary>
        public int DeleteUsingPK(Decimal? mle_id)
        {
            FilterObject filter = new FilterObject();

            Filter myFilter = filter.Add(
                new Filter(EntityFields.mle_id, CompareOperator.Equals, mle_id, null, LogicalOperator.And, null, EquationOperation.None));

            return Delete(filter, true);
        }

        /// <summary>
        /// The entity passed in is handed to the base Update along with the mle_id filter, so only
        /// rows matching that id are addressed.
        /// </summary>
        public int UpdateUsingPK(Decimal? mle_id, FenladexModuleLanguagesVEntity newEntity)
        {
            FilterObject filter = new FilterObject();

            Filter myFilter = filter.Add(
                new Filter(EntityFields.mle_id, CompareOperator.Equals, mle_id, null, LogicalOperator.And, null, EquationOperation.None));

            return Update(filter, newEntity, true);
        }

        /// <summary>
        /// Uses the same mle_id equality filter as the delete and update methods above, so a fetch
        /// reaches the rows those calls would change.
        /// </summary>
        public FenladexModuleLanguagesVEntity FetchUsingPK(Decimal? mle_id)
        {
            FilterObject filter = new FilterObject();

            Filter myFilter = filter.Add(
                new Filter(EntityFields.mle_id, CompareOperator.Equals, mle_id, null, LogicalOperator.And, null, EquationOperation.None));

            return FetchSingle(filter);
        }

        /// <summary>
        /// The mle_code methods mirror the mle_id ones, differing only in the field the equality
        /// filter compares.
        /// </summary>
        public int DeleteUsingNK(String mle_code)
        {
            FilterObject filter = new FilterObject();

            Filter myFilter = filter.Add(
                new Filter(EntityFields.mle_code, CompareOperator.Equals, mle_code, null, LogicalOperator.And, null, EquationOperation.None));

            return Delete(filter, true);
        }

        public int UpdateUsingNK(String mle_code, FenladexModuleLanguagesVEntity newEntity)
        {
            FilterObject filter = new FilterObject();

            Filter myFilter = filter.Add(
                new Filter(EntityFields.mle_code, CompareOperator.Equals, mle_code, null, LogicalOperator.And, null, EquationOperation.None));

            return Update(filter, newEntity, true);
        }

        public FenladexModuleLanguagesVEntity FetchUsingNK(String mle_code)
        {
            FilterObject filter = new FilterObject();

            Filter myFilter = filter.Add(
                new Filter(EntityFields.mle_code, CompareOperator.Equals, mle_code, null, LogicalOperator.And, null, EquationOperation.None));

            return FetchSingle(filter);
        }

        /// <summary>
        /// A third key group filters on mle_orig_system_reference, so an entity can be deleted,
        /// updated or fetched by that reference as well as by mle_id or mle_code.
        /// </summary>
        public int DeleteUsingUkOrig(String mle_orig_system_reference)
        {
            FilterObject filter = new FilterObject();

            Filter myFilter = filter.Add(
                new Filter(EntityFields.mle_orig_system_reference, CompareOperator.Equals, mle_orig_system_reference, null, LogicalOperator.And, null, EquationOperation.None));

            // As in every keyed Delete and Update call in this class, true is passed as the last
            // argument.
            return Delete(filter, true);
        }

        public int UpdateUsingUkOrig(String mle_orig_system_reference, FenladexModuleLanguagesVEntity newEntity)
        {
            FilterObject filter = new FilterObject();

            Filter myFilter = filter.Add(
                new Filter(EntityFields.mle_orig_system_reference, CompareOperator.Equals, mle_orig_system_reference, null, LogicalOperator.And, null, EquationOperation.None));

            return Update(filter, newEntity, true);
        }

        /// <summary>
        /// FetchSingle receives a one-field equality filter on mle_orig_system_reference.
        /// </summary>
        public FenladexModuleLanguagesVEntity FetchUsingUkOrig(String mle_orig_system_reference)
        {
            FilterObject filter = new FilterObject();

            Filter myFilter = filter.Add(
                new Filter(EntityFields.mle_orig_system_reference, CompareOperator.Equals, mle_orig_system_reference, null, LogicalOperator.And, null, EquationOperation.None));

            return FetchSingle(filter);
        }

        /// <summary>
        /// Overrides the base factory hook and only forwards the point in time, field definitions
        /// and values to the entity constructor.
        /// </summary>
        public override FenladexModuleLanguagesVEntity CreateEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<Object> values)
        {
            return new FenladexModuleLanguagesVEntity(pointInTime, fields, values);
        }

        /// <summary>
        /// Returns the shared Current field set, from which every filter in this class takes its
        /// key field.
        /// </summary>
        public override FenladexModuleLanguagesVFields EntityFields
        {
            get
            {
                return FenladexModuleLanguagesVFields.Current;
            }
        }

        /// <summary>
        /// Returns the shared Current relation set for this entity.
        /// </summary>
        public override FenladexModuleLanguagesVRelations Relations
        {
            get
            {
                return FenladexModuleLanguagesVRelations.Current;
            }
        }

    }
}
