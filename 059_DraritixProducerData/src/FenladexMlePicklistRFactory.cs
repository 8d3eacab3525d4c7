/*
 * Provides keyed delete, update and fetch operations for one entity type on top of the generic
 * FactoryBase. Each keyed method builds a fresh FilterObject holding a single equality Filter on
 * either the id field or the code field. It then hands that filter to the inherited Delete, Update
 * or FetchSingle. Field definitions come from EntityFields, which returns the shared Current
 * instance, and CreateEntity builds an entity from a point in time, a field list and a value list.
 */
#region

using System;
using System.Collections.Generic;
using Draritix.Data;

#endregion

namespace Draritix.Producer.Data
{
    /// <summary>
    /// The four generic arguments bind the base factory to this entity, its collection, its field
    /// set and its relation set, so inherited methods work with these concrete types.
    /// </summary>
    public class FenladexMlePicklistRFactory
        : FactoryBase<FenladexMlePicklistREntity, FenladexMlePicklistRCollection, FenladexMlePicklistRFields, FenladexMlePicklistRRelations>
    {

        public FenladexMlePicklistRFactory()
        {
        }

        /// <summary>
        /// A new filter is built on every call, so nothing carries over between calls; the id value
        /// goes into the filter as given, nullable included.
        /// </summary>
        public int DeleteUsingPK(Decimal? id)
        {
            FilterObject filter = new FilterObject();

            Filter myFilter = filter.Add(
                new Filter(EntityFields.id, CompareOperator.Equals, id, null, LogicalOperator.And, null, EquationOperation.None));

            // Every keyed Delete and Update call in this class passes true as its last argument.
            return Delete(filter, true);
        }

        public int UpdateUsingPK(Decimal? id, FenladexMlePicklistREntity newEntity)
        {
            FilterObject filter = new FilterObject();

            Filter myFilter = filter.Add(
                new Filter(EntityFields.id, CompareOperator.Equals, id, null, LogicalOperator.And, null, EquationOperation.None));

            return Update(filter, newEntity, true);
        }

        public FenladexMlePicklistREntity FetchUsingPK(Decimal? id)
        {
            FilterObject filter = new FilterObject();

            Filter myFilter = filter.Add(
                new Filter(EntityFields.id, CompareOperator.Equals, id, null, LogicalOperator.And, null, EquationOperation.None));

            // FetchSingle receives the same one-field equality filter that DeleteUsingPK and
            // UpdateUsingPK build, so all three address the rows matching a given id.
            return FetchSingle(filter);
        }

        /// <summary>
        /// The code-based methods mirror the id-based ones but compare the code field, so an entity
        /// can be reached by its code instead of its id.
        /// </summary>
        public int DeleteUsingNK(String code)
        {
            FilterObject filter = new FilterObject();

            Filter myFilter = filter.Add(
                new Filter(EntityFields.code, CompareOperator.Equals, code, null, LogicalOperator.And, null, EquationOperation.None));

            return Delete(filter, true);
        }

        public int UpdateUsingNK(String code, FenladexMlePicklistREntity newEntity)
        {
            FilterObject filter = new FilterObject();

            Filter myFilter = filter.Add(
                new Filter(EntityFields.code, CompareOperator.Equals, code, null, LogicalOperator.And, null, EquationOperation.None));

            return Update(filter, newEntity, true);
        }

        public FenladexMlePicklistREntity FetchUsingNK(String code)
        {
            FilterObject filter = new FilterObject();

            Filter myFilter = filter.Add(
                new Filter(EntityFields.code, CompareOperator.Equals, code, null, LogicalOperator.And, null, EquationOperation.None));

            return FetchSingle(filter);
        }

        /// <summary>
        /// Overrides the base factory hook and only forwards the point in time, field definitions
        /// and values to the entity constructor.
        /// </summary>
        public override FenladexMlePicklistREntity CreateEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<Object> values)
        {
            return new FenladexMlePicklistREntity(pointInTime, fields, values);
        }

        /// <summary>
        /// The filters above take their id and code fields from this shared Current field set.
        /// </summary>
        public override FenladexMlePicklistRFields EntityFields
        {
            get
            {
                return FenladexMlePicklistRFields.Current;
            }
        }

        public override FenladexMlePicklistRRelations Relations
        {
            get
            {
                return FenladexMlePicklistRRelations.Current;
            }
        }

    }
}
