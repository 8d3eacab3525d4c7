/*
 * Builds FenladexBusinessObjectsVEntity objects for the generic factory base and hands that base
 * the shared field and relation collections through their Current instances. CreateEntity passes
 * the point in time, field definitions and values straight to the entity constructor.
 */
using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Data
{
    public class FenladexBusinessObjectsVFactory : FactoryBase<FenladexBusinessObjectsVEntity, FenladexBusinessObjectsVCollection, FenladexBusinessObjectsVFields, FenladexBusinessObjectsVRelations>
    {
        public FenladexBusinessObjectsVFactory()
        {
        }

        public override FenladexBusinessObjectsVEntity CreateEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
        {
            return new FenladexBusinessObjectsVEntity(pointInTime, fields, values);
        }

        public override FenladexBusinessObjectsVFields EntityFields
        {
            get { return FenladexBusinessObjectsVFields.Current; }
        }

        public override FenladexBusinessObjectsVRelations Relations
        {
            get { return FenladexBusinessObjectsVRelations.Current; }
        }
    }
}
