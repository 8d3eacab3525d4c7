/*
 * Holds the columns of one details-edit group in list order, along with the group's key, display
 * name, collapsed flag, optional show-check callback and the position given to it by its owning
 * collection. Add numbers new columns from a private counter that grows by
 * DetailsEditColumnDefinition.Padding. GetFields joins the fields of the columns in list order.
 * Clone copies each column through its own Clone but keeps the same callback delegate.
 */
using System;
using System.Collections.Generic;

using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
    public class DetailsEditGroupDefinition : List<DetailsEditColumnDefinition>, ICloneable
    {
        private int fieldPosition;

        public DetailsEditGroupDefinition()
        {
        }

        public DetailsEditGroupDefinition(int position, string key, string name, bool collapsed, CheckDetailsEditGroupShowEventHandler checkGroupShow)
        {
            Position = position;
            Key = key;
            Name = name;
            Collapsed = collapsed;
            CheckGroupShow = checkGroupShow;
        }

        public int Position { get; private set; }
        public string Key { get; set; }
        public string Name { get; set; }
        public bool Collapsed { get; set; }
        public CheckDetailsEditGroupShowEventHandler CheckGroupShow { get; set; }

        public DetailsEditColumnDefinition Add()
        {
            // Column positions start at 0 and step by Padding, so the first column gets 0, the
            // second Padding and the third twice Padding.
            DetailsEditColumnDefinition result = new DetailsEditColumnDefinition(fieldPosition);
            Add(result);
            fieldPosition += DetailsEditColumnDefinition.Padding;
            return result;
        }

        public List<EntityField> GetFields()
        {
            List<EntityField> result = new List<EntityField>();
            foreach (DetailsEditColumnDefinition columnDefinition in this)
            {
                result.AddRange(columnDefinition.GetFields());
            }

            return result;
        }

        /// <summary>
        /// Uses the same literal as DetailsEditCellDefinitionCollection.DEFAULT_GROUP_KEY and
        /// compares it case-sensitively.
        /// </summary>
        public bool IsDefault => string.Equals(Key, "DEFAULT");

        public DetailsEditGroupDefinition Clone()
        {
            DetailsEditGroupDefinition result = new DetailsEditGroupDefinition();
            result.CheckGroupShow = CheckGroupShow;
            result.Collapsed = Collapsed;
            // The counter is copied so that columns added to the clone are numbered after the
            // copied ones instead of starting again at 0.
            result.fieldPosition = fieldPosition;
            result.Key = Key;
            result.Name = Name;
            result.Position = Position;
            foreach (DetailsEditColumnDefinition columns in this)
            {
                result.Add(columns.Clone());
            }
            return result;
        }

        object ICloneable.Clone() => Clone();
    }
}
