/*
 * Builds FenladexObjectUsagesVEntity objects for the generic factory base and points it at this
 * view's shared field and relation collections. CreateEntity passes the point in time, field list
 * and values straight to the entity constructor, which binds the new entity to this view's factory
 * in the data context.
 */
using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Data
{
    public class FenladexObjectUsagesVFactory : FactoryBase<FenladexObjectUsagesVEntity, FenladexObjectUsagesVCollection, FenladexObjectUsagesVFields, FenladexObjectUsagesVRelations>
    {
        public FenladexObjectUsagesVFactory()
        {
        }

        public override FenladexObjectUsagesVEntity CreateEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
        {
            return new FenladexObjectUsagesVEntity(pointInTime, fields, values);
        }

        public override FenladexObjectUsagesVFields EntityFields
        {
            get { return FenladexObjectUsagesVFields.Current; }
        }

        public override FenladexObjectUsagesVRelations Relations
        {
            get { return FenladexObjectUsagesVRelations.Current; }
        }
    }
}
