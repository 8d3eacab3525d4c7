/*
 * Keeps a property grid's categories by key and numbers them in the order they are added. The
 * constructor adds the default category first, so it takes position 0 and DefaultCategory can read
 * it by key. GetFields joins the entity fields of all categories.
 */
using System;
using System.Collections.Generic;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
    public class PropertyCategoryDefinitionCollection : Dictionary<String, PropertyCategoryDefinition>
    {
        public const String DEFAULT_CATEGORY_KEY = "DEFAULT";
        private int position = 0;

        public PropertyCategoryDefinitionCollection()
        {
            PropertyCategoryDefinition categoryDefinition = this.Add(DEFAULT_CATEGORY_KEY, DEFAULT_CATEGORY_KEY);
        }

        /// <summary />
        public PropertyCategoryDefinition Add(String key, String name)
        {
            // position++ gives the default category 0 and each later category the next number.
            PropertyCategoryDefinition definition = new PropertyCategoryDefinition(position++ , key, name);
            Draritix.Data.ExtensionMethods.AddSafe<String, PropertyCategoryDefinition>(this, key, definition);
            return definition;
        }

        /// <summary>
        /// A category of the entity type's grid, keyed by its name (the grids of that form name each category once).
        /// </summary>
        public PropertyCategoryDefinition Add(Type entityType, String name)
        {
            return Add(name, name);
        }

        /// <summary />
        public PropertyCategoryDefinition DefaultCategory
        {
            // Indexes the base dictionary directly, so if the default entry has been removed this
            // throws KeyNotFoundException.
            get { return base[DEFAULT_CATEGORY_KEY]; }
        }


        /// <summary />
        public List<EntityField> GetFields()
        {
            List<EntityField> fields = new List<EntityField>();
            foreach (PropertyCategoryDefinition categoryDefinition in this.Values)
            {
                // A field that appears in several categories is added once for each of them.
                fields.AddRange(categoryDefinition.GetFields());
            }
            return fields;
        }
    }
}
