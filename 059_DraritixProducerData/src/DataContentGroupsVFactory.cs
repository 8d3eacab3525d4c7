/*
 * Builds DataContentGroupsVEntity instances for the generic FactoryBase and gives it the view's
 * shared field and relation singletons, so every factory instance reports the same metadata
 * objects.
 */
using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Data
{
    public class DataContentGroupsVFactory : FactoryBase<DataContentGroupsVEntity, DataContentGroupsVCollection, DataContentGroupsVFields, DataContentGroupsVRelations>
    {
        public DataContentGroupsVFactory()
        {
        }

        /// <summary>
        /// Arguments pass through unchanged, and the entity binds itself to DataContext.Current's
        /// factory rather than to this instance.
        /// </summary>
        public override DataContentGroupsVEntity CreateEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
        {
            return new DataContentGroupsVEntity(pointInTime, fields, values);
        }

        public override DataContentGroupsVFields EntityFields
        {
            get { return DataContentGroupsVFields.Current; }
        }

        public override DataContentGroupsVRelations Relations
        {
            get { return DataContentGroupsVRelations.Current; }
        }
    }
}
