/*
 * Holds an EntityFieldCollection as plain data: fields keyed by name, default select fields and
 * the primary key as names, and the table names. The copying constructor flattens a collection,
 * and ToEntityFieldCollection builds a DynamicEntityFieldCollection by looking those names up
 * again in Fields.
 */
using System.Collections.Generic;

namespace Draritix.Data
{
    public class EntityFieldCollectionWrapper
    {
        public EntityFieldCollectionWrapper()
        {
            this.Fields = new Dictionary<string, EntityField>();
            this.DefaultSelectFields = new List<string>();
        }

        public EntityFieldCollectionWrapper(EntityFieldCollection entityFields) : this()
        {
            // Dictionary.Add throws ArgumentException if two entries share a key.
            foreach (var field in entityFields)
                this.Fields.Add(field.Key, field.Value);

            foreach (var field in entityFields.DefaultSelectFields)
                this.DefaultSelectFields.Add(field.FieldName);

            // Only the primary key's name is kept, and ToEntityFieldCollection passes that name on
            // unchanged.
            this.PK = entityFields.PK.FieldName;
            this.TableName = entityFields.TableName;
            this.TableShortKey = entityFields.TableShortKey;
            this.TimeTravelTableName = entityFields.TimeTravelTableName;
        }

        public List<string> DefaultSelectFields { get; private set; }

        public Dictionary<string, EntityField> Fields { get; private set; }

        public string PK { get; set; }

        public string TimeTravelTableName { get; set; }

        public string TableShortKey { get; set; }

        public string TableName { get; set; }

        public EntityFieldCollection ToEntityFieldCollection()
        {
            var defaultSelectFields = new List<EntityField>();
            
            // Each default select name must be a key of Fields or the indexer throws
            // KeyNotFoundException; these fields are gathered first because the collection's
            // constructor takes them.
            foreach (var item in this.DefaultSelectFields)
                defaultSelectFields.Add(this.Fields[item]);

            EntityFieldCollection entityFields = new DynamicEntityFieldCollection(TableName, PK, defaultSelectFields, TableShortKey, TimeTravelTableName);

            // All fields, the default ones included, are then added under their original keys.
            foreach (var item in this.Fields)
                entityFields.Add(item.Key, item.Value);

            return entityFields;
        }
    }
}
