/*
 * Builds a layout of detail cells as two nested dictionaries: a DetailsCellDefinitionCollection
 * maps group keys to DetailsGroupDefinition objects, and each group maps integer slot keys to
 * DetailsColumnDefinition objects. Both levels take positions from a private counter that grows by
 * 320 per addition, so groups and columns added later get larger positions than earlier ones. A
 * collection starts with a group under DEFAULT_GROUP_KEY whose caption comes from the translation
 * keys. Field lookups walk group, then column, then field. Clone at each level copies the counter
 * along with the contents, so adding to a copy continues numbering past the copied entries.
 */
using System;
using System.Collections.Generic;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Columns of one group keyed by their slot position, together with the group's own sort
    /// position, caption, collapsed state and show callback.
    /// </summary>
    public class DetailsGroupDefinition : Dictionary<int, DetailsColumnDefinition>, ICloneable
    {
        /// <summary>
        /// Next slot key handed out by Add, starting at 0 and growing by 320 per column, e.g. keys
        /// 0, 320 and 640 for three columns.
        /// </summary>
        private int fieldPosition;

        /// <summary>
        /// Leaves Position, Key and Name at their defaults; Clone uses this and fills them in
        /// afterwards.
        /// </summary>
        public DetailsGroupDefinition()
        {
        }

        /// <param name="position">The position of the group, used for sorting groups.</param>
        /// <param name="key">Unique key of the group.</param>
        /// <param name="name">Caption for the group.</param>
        public DetailsGroupDefinition(
            int position,
            string key,
            string name,
            bool collapsed,
            CheckDetailsGroupShowEventHandler checkGroupShow)
        {
            Position = position;
            Key = key;
            Name = name;
            Collapsed = collapsed;
            CheckGroupShow = checkGroupShow;
        }

        /// <summary>
        /// The position of the group, used for sorting groups.
        /// </summary>
        public int Position { get; private set; }

        public string Key { get; set; }

        /// <summary>
        /// Caption for the group.
        /// </summary>
        public string Name { get; set; }

        public bool Collapsed { get; set; }

        /// <summary>
        /// Function pointer to a function that determines whether the group should be shown or not.
        /// </summary>
        public CheckDetailsGroupShowEventHandler CheckGroupShow { get; set; }

        /// <summary>
        /// Adds a new column to this group.
        /// </summary>
        public DetailsColumnDefinition Add()
        {
            // The slot value is both the column's constructor argument and its dictionary key, so
            // the two stay equal.
            var columnDefinition = new DetailsColumnDefinition(fieldPosition);
            this.AddSafe(fieldPosition, columnDefinition);
            fieldPosition += 320;
            return columnDefinition;
        }

        /// <summary>
        /// Returns a list of all fields in this group.
        /// </summary>
        public List<EntityField> GetFields()
        {
            var fieldList = new List<EntityField>();
            foreach (var group in Values)
            {
                // Concatenates each column's fields in dictionary enumeration order.
                fieldList.AddRange(group.GetFields());
            }
            return fieldList;
        }

        /// <summary>
        /// True only for the group whose key equals the collection's reserved default key.
        /// </summary>
        public bool IsDefault { get { return (Key == DetailsCellDefinitionCollection.DEFAULT_GROUP_KEY); } }

        public DetailsGroupDefinition Clone()
        {
            var clone = new DetailsGroupDefinition();
            clone.CheckGroupShow = CheckGroupShow;
            clone.Collapsed = Collapsed;
            // Copying the counter keeps later Add calls on the clone from reusing keys of the
            // copied columns.
            clone.fieldPosition = fieldPosition;
            clone.Key = Key;
            clone.Name = Name;
            clone.Position = Position;
            // Columns are cloned one by one under their existing keys, so the copy can be changed
            // without touching this group's columns, while the same CheckGroupShow delegate is
            // assigned to both.
            foreach (var column in this)
            {
                clone.AddSafe(column.Key, column.Value.Clone());
            }
            return clone;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }
    }

    public class DetailsCellDefinitionCollection : Dictionary<string, DetailsGroupDefinition>, ICloneable
    {
        public const string DEFAULT_GROUP_KEY = "DEFAULT";
        private string defaultLabel;
        /// <summary>
        /// Position for the next group; the constructor's default group takes 0, so the first group
        /// a caller adds gets 320.
        /// </summary>
        private int position;

        public DetailsCellDefinitionCollection()
        {
            defaultLabel = DataContext.Current.TranslationKeys.fenladex_general;
            // Runs on every construction, including inside Clone, so each new collection already
            // holds a default group.
            var grp = this.Add(DEFAULT_GROUP_KEY, defaultLabel, false);
        }

        /// <summary>
        /// Adds a new group of columns to this collection.
        /// </summary>
        public DetailsGroupDefinition Add(string key, string name, bool collapsed = false, CheckDetailsGroupShowEventHandler checkGroupShow = null)
        {
            // Only a null caption falls back to the key; an empty string is kept as given.
            if (name == null)
            {
                name = key;
            }
            var groupDefinition = new DetailsGroupDefinition(position, key, name, collapsed, checkGroupShow);
            position += 320;
            this.AddSafe(key, groupDefinition);
            return groupDefinition;
        }

        public DetailsGroupDefinition DefaultGroup
        {
            get { return this[DEFAULT_GROUP_KEY]; }
            // The private setter lets Clone replace the default group made by the constructor with
            // a copy of this instance's default group.
            private set { this[DEFAULT_GROUP_KEY] = value; }
        }

        public List<EntityField> GetFields()
        {
            var fieldList = new List<EntityField>();
            foreach (var group in Values)
            {
                fieldList.AddRange(group.GetFields());
            }
            return fieldList;
        }

        /// <summary>
        /// Scans every group, column and field and returns the first field whose EntityField equals
        /// the argument by ==; returns null for a null argument or when nothing matches.
        /// </summary>
        public DetailsFieldDefinition GetByEntityField(EntityField entityField)
        {
            if (entityField != null)
            {
                foreach (var group in Values)
                {
                    foreach (var column in group.Values)
                    {
                        foreach (var field in column.Values)
                        {
                            if (field.EntityField == entityField)
                            {
                                return field;
                            }
                        }
                    }
                }
            }
            return null;
        }

        public DetailsCellDefinitionCollection Clone()
        {
            // The new collection already has a fresh default group and its counter at 320; both
            // are overwritten from this instance in the next two lines.
            var clone = new DetailsCellDefinitionCollection();
            clone.position = position;
            clone.DefaultGroup = DefaultGroup.Clone();
            foreach (var group in this)
            {
                // The default group is skipped because its copy is already in place from the line
                // above.
                if (group.Key != DEFAULT_GROUP_KEY)
                {
                    clone.AddSafe(group.Key, group.Value.Clone());
                }
            }
            return clone;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }
    }
}
