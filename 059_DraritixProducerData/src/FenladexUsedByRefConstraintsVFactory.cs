/*
 * Supplies FenladexUsedByRefConstraintsV's entities, fields and relations to the generic factory
 * base. CreateEntity builds a new entity from the given point in time, fields and values, and the
 * two properties return the shared Current instances.
 */
using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Data
{
    public class FenladexUsedByRefConstraintsVFactory : FactoryBase<FenladexUsedByRefConstraintsVEntity, FenladexUsedByRefConstraintsVCollection, FenladexUsedByRefConstraintsVFields, FenladexUsedByRefConstraintsVRelations>
    {
        public FenladexUsedByRefConstraintsVFactory()
        {
        }

        /// <summary>
        /// The entity constructor binds itself to DataContext.Current's factory for this view, not
        /// to this instance.
        /// </summary>
        public override FenladexUsedByRefConstraintsVEntity CreateEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
        {
            return new FenladexUsedByRefConstraintsVEntity(pointInTime, fields, values);
        }

        public override FenladexUsedByRefConstraintsVFields EntityFields
        {
            get { return FenladexUsedByRefConstraintsVFields.Current; }
        }

        public override FenladexUsedByRefConstraintsVRelations Relations
        {
            get { return FenladexUsedByRefConstraintsVRelations.Current; }
        }
    }
}
