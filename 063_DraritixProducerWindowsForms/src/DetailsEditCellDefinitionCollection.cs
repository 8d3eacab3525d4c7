/*
 * Holds the groups of a details-edit layout, mapping each group key to its group definition. The
 * constructor always creates a default group, so every collection starts with one entry. Add gives
 * each new group a position from a private counter that grows by
 * DetailsEditColumnDefinition.Padding, so groups are numbered in the order they are created. Field
 * lookups walk each group, then its columns, then their field definitions. Clone copies the
 * counter and every group into a new collection.
 */
using System;
using System.Collections.Generic;

using Draritix.Producer.Data;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
    public class DetailsEditCellDefinitionCollection : Dictionary<string, DetailsEditGroupDefinition>, ICloneable
    {
        public const string DEFAULT_GROUP_KEY = "DEFAULT";

        private string defaultLabel;

        private int position;

        public DetailsEditCellDefinitionCollection()
        {
            // The default group is added before any other, so it always takes position 0 and the
            // groups added later follow it.
            defaultLabel = DataContext.Current.TranslationKeys.fenladex_general;
            DetailsEditGroupDefinition definition = Add(DEFAULT_GROUP_KEY, defaultLabel, false);
        }

        public DetailsEditGroupDefinition Add(string key, string name, bool collapsed = false, CheckDetailsEditGroupShowEventHandler checkGroupShow = null)
        {
            // Only a null name falls back to the key; an empty string is kept as the name.
            if (name == null)
            {
                name = key;
            }

            // With Padding written as P, the default group gets 0, the next group P, and the one
            // after that 2P.
            int groupPosition = position;
            position += DetailsEditColumnDefinition.Padding;
            DetailsEditGroupDefinition result = new DetailsEditGroupDefinition(groupPosition, key, name, collapsed, checkGroupShow);
            this.AddSafe(key, result);
            return result;
        }

        public DetailsEditGroupDefinition DefaultGroup
        {
            get
            {
                return this[DEFAULT_GROUP_KEY];
            }

            private set
            {
                this[DEFAULT_GROUP_KEY] = value;
            }
        }

        public List<EntityField> GetFields()
        {
            List<EntityField> result = new List<EntityField>();
            foreach (DetailsEditGroupDefinition groupDefinition in Values)
            {
                result.AddRange(groupDefinition.GetFields());
            }

            return result;
        }

        public DetailsEditFieldDefinition GetByEntityField(EntityField entityField)
        {
            // A null field returns null without searching; otherwise the first definition whose
            // EntityField matches is returned, or null if none does.
            if (entityField != null)
            {
                foreach (DetailsEditGroupDefinition groupDefinition in Values)
                {
                    foreach (DetailsEditColumnDefinition columnDefinition in groupDefinition)
                    {
                        foreach (DetailsEditFieldDefinition detailsEditFieldDefinition in columnDefinition.Values)
                        {
                            if (detailsEditFieldDefinition.EntityField == entityField)
                            {
                                return detailsEditFieldDefinition;
                            }
                        }
                    }
                }
            }

            return null;
        }

        public DetailsEditCellDefinitionCollection Clone()
        {
            // The new collection's constructor has already made a default group and moved its
            // counter, so both are overwritten here to match this collection.
            DetailsEditCellDefinitionCollection result = new DetailsEditCellDefinitionCollection();
            result.position = this.position;
            result.DefaultGroup = this.DefaultGroup.Clone();
            foreach (KeyValuePair<string, DetailsEditGroupDefinition> group in this)
            {
                // The default group was copied just above, so it is skipped here to avoid adding
                // the same key a second time.
                if (!string.Equals(group.Key, DEFAULT_GROUP_KEY))
                {
                    result.AddSafe(group.Key, group.Value.Clone());
                }
            }

            return result;
        }

        object ICloneable.Clone() => Clone();
    }
}
