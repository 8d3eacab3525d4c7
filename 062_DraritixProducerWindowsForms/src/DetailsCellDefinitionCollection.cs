/*
 * Keeps the details view's groups keyed by string, where each DetailsGroupDefinition holds columns
 * and each column holds fields. The constructor creates the default group first, so DefaultGroup
 * can be read right after construction. Every group added through Add takes the next number from a
 * counter shared by the whole collection. GetFields and GetByEntityField search across all groups,
 * and Clone rebuilds the collection group by group while carrying the counter over.
 */
using System;
using System.Collections.Generic;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
    public partial class DetailsCellDefinitionCollection : Dictionary<string, DetailsGroupDefinition>
    {
        public const string DEFAULT_GROUP_KEY = "DEFAULT";

        /// <summary>
        /// Next sequence number for a new group; the default group added by the constructor takes
        /// 0, so the first group added later takes 1.
        /// </summary>
        private int _groupIndex; 

        public DetailsCellDefinitionCollection(GlobalState owner, ExecutionOptions executionOptions)
        {
            this.Add(owner, executionOptions, DEFAULT_GROUP_KEY, "{res:fenladex_general}");
        }

        public DetailsGroupDefinition Add(GlobalState owner, ExecutionOptions executionOptions, string key, string name, bool collapsed = false, CheckDetailsGroupShowEventHandler checkGroupShow = null)
        {
            // A null display name falls back to the key, e.g. Add(owner, options, "ADDR", null)
            // gives a group named ADDR.
            if (name == null)
            {
                name = key;
            }

            DetailsGroupDefinition result = new DetailsGroupDefinition(_groupIndex++, key, name, collapsed, checkGroupShow);
            
            this.AddSafe(owner, executionOptions, key, result);

            return result;
        }

        public DetailsGroupDefinition DefaultGroup
        {
            get { return this[DEFAULT_GROUP_KEY]; }
            private set { this[DEFAULT_GROUP_KEY] = value; }
        }

        /// <summary>
        /// Returns all fields from all groups.
        /// </summary>
        public DatabaseColumnList GetFields()
        {
            DatabaseColumnList result = new DatabaseColumnList(this.Values.Count);

            foreach (DetailsGroupDefinition definition in this.Values)
            {
                result.AddRange(definition.GetFields());
            }

            return result;
        }

        /// <summary>
        /// Walks every group, then each of its columns, then each column's fields, and returns the
        /// first field whose DatabaseColumn equals entityField by ==. It returns null when nothing
        /// matches and throws when entityField itself is null.
        /// </summary>
        public DetailsFieldDefinition GetByEntityField(GlobalState owner, ExecutionOptions executionOptions, DatabaseColumn entityField)
        {
            if (entityField != null)
            {
                foreach (DetailsGroupDefinition group in this.Values)
                {
                    foreach (DetailsColumnDefinition column in group.Values)
                    {
                        foreach (DetailsFieldDefinition _field in column.Values)
                        {
                            if (_field.DatabaseColumn == entityField)
                            {
                                return _field;
                            }
                        }
                    }
                }

                return null;
            }

            throw new DraritixSystemException(owner, executionOptions, "itgendgn001", "Entity field cannot be null.");
        }

        public DetailsCellDefinitionCollection Clone(GlobalState owner, ExecutionOptions executionOptions)
        {
            DetailsCellDefinitionCollection result = new DetailsCellDefinitionCollection(owner, executionOptions);
            // The new collection's constructor has already made a fresh default group and moved
            // its counter to 1. Copying the counter keeps groups added to the clone later from
            // reusing numbers. The default group is then replaced by a clone of this one before
            // the other groups are copied under their keys.
            result._groupIndex = this._groupIndex;
            result.DefaultGroup = this.DefaultGroup.Clone(owner, executionOptions);

            foreach (KeyValuePair<string, DetailsGroupDefinition> kvp in this)
            {
                if (kvp.Key != DEFAULT_GROUP_KEY)
                {
                    result.AddSafe(owner, executionOptions, kvp.Key, kvp.Value.Clone(owner, executionOptions));
                }
            }

            return result;
        }
    }
}
