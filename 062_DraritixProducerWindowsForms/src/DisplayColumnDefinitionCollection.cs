/*
 * Holds display column definitions keyed by Key and numbers them in the order they are added. Add
 * builds each definition through the long DisplayColumnDefinition constructor, merging alternative
 * parameter names into it, and stores it unless its key is empty. An ArgumentException raised
 * while storing becomes a DraritixSystemException. GetFields and GetByEntityField look through the
 * stored definitions, and Clone copies them together with the numbering counter.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
    public class DisplayColumnDefinitionCollection : Dictionary<string, DisplayColumnDefinition>
    {
        /// <summary>
        /// Position for the next added definition. It starts at 0 and rises on every Add, including
        /// calls whose key is empty and whose definition is therefore not stored.
        /// </summary>
        private int _order;

        public DisplayColumnDefinitionCollection()
        {
        }

        public DisplayColumnDefinitionCollection(int capacity)
            : base(capacity)
        {
        }

        public DisplayColumnDefinition Add(
            GlobalState owner,
            ExecutionOptions executionOptions,
            DatabaseColumn entityField = null,
            string key = null,
            string label = null,
            string displayControl = null,
            int? width = null,
            ColumnOptions options = ColumnOptions.None,
            string format = null,
            bool? mandatory = null,
            bool showFilter = true,
            bool showGroupBy = true,
            bool showSummary = true,
            CustomDataFilterEventHandler customDataFilter = null,
            string groupedValueSortSeperator = null,
            Type customDataType = null,
            Func<IEnumerable<object>> getDataSource = null,
            IFactory pickListFactory = null,
            string pickListDisplayMember = null,
            string pickListValueMember = null,
            DatabaseColumn pickListDisplayField = null,
            DatabaseColumn pickListValueField = null,
            DatabaseColumn pickListImageField = null,
            GetListQueryObjectEventHandler getPickListQueryObject = null,
            DatabaseColumn imageEntityField = null,
            Image emptyImage = null,
            bool? readOnly = null,
            // The names of another version's calls: a column by its property name and title, the width and cell options,
            // sortability (every column sorts) and the pick list by factory, label field and key field
            string nameField = null,
            string title = null,
            int? columnWidth = null,
            ColumnOptions cellOptions = ColumnOptions.None,
            ColumnOptions columnOptions = ColumnOptions.None,
            bool isSortable = true,
            IFactory picklist = null,
            DatabaseColumn picklistValueField = null,
            DatabaseColumn picklistKeyField = null)
        {
            // Each pair of alternative parameters is merged with ??, so the first listed one wins
            // when both are set, and the three option sets are combined with bitwise OR. The first
            // definition added gets position 0, which the constructor replaces with the column's
            // DisplayOrder when it has one.
            DisplayColumnDefinition result = new DisplayColumnDefinition(entityField, key ?? nameField, label ?? title, displayControl, width ?? columnWidth, options | cellOptions | columnOptions, this._order++, format, mandatory,
                showFilter, showGroupBy, showSummary, customDataFilter, groupedValueSortSeperator, customDataType,
                getDataSource, pickListFactory ?? picklist, pickListDisplayMember, pickListValueMember, pickListDisplayField ?? picklistValueField,
                pickListValueField ?? picklistKeyField, pickListImageField, getPickListQueryObject, imageEntityField, emptyImage, readOnly);

            try
            {
                // A definition whose key ends up null or empty is returned to the caller but kept
                // out of the dictionary.
                if (!String.IsNullOrEmpty(result.Key))
                {
                    this.AddSafe(owner, executionOptions, result.Key, result);
                }
            }
            catch (ArgumentException)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgendpn001", Draritix.Basics.StringifyFormat.FormatSafe("The field with name '{0}' has already been added to the list.", result.Key));
            }

            return result;
        }

        /// <summary>
        /// Gathers each definition's bound column and its image column, skipping nulls. The
        /// starting capacity is the definition count, although up to two columns can be added per
        /// definition.
        /// </summary>
        public DatabaseColumnList GetFields()
        {
            DatabaseColumnList result = new DatabaseColumnList(this.Values.Count);

            foreach (DisplayColumnDefinition definition in this.Values)
            {
                if (definition.DatabaseColumn != null)
                {
                    result.Add(definition.DatabaseColumn);
                }

                if (definition.ImageEntityField != null)
                {
                    result.Add(definition.ImageEntityField);
                }
            }

            return result;
        }

        /// <summary>
        /// Linear search that returns the first definition, in dictionary enumeration order, whose
        /// DatabaseColumn equals entityField by ==. It returns null if none matches and throws if
        /// entityField is null.
        /// </summary>
        public DisplayColumnDefinition GetByEntityField(GlobalState owner, ExecutionOptions executionOptions, DatabaseColumn entityField)
        {
            if (entityField != null)
            {
                foreach (DisplayColumnDefinition column in this.Values)
                {
                    if (column.DatabaseColumn == entityField)
                    {
                        return column;
                    }
                }

                return null;
            }

            throw new DraritixSystemException(owner, executionOptions, "itgendpn002", "Entity field cannot be null.");
        }

        public DisplayColumnDefinitionCollection Clone(GlobalState owner, ExecutionOptions executionOptions)
        {
            DisplayColumnDefinitionCollection result = new DisplayColumnDefinitionCollection();
            // Carrying the counter over numbers definitions added to the clone after the copied
            // ones. Each copy is stored under the original dictionary key, not under a key re-read
            // from its Key property.
            result._order = this._order;

            foreach (KeyValuePair<string, DisplayColumnDefinition> kvp in this)
            {
                try
                {
                    result.AddSafe(owner, executionOptions, kvp.Key, kvp.Value.Clone());
                }
                catch (ArgumentException)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgendpn003", Draritix.Basics.StringifyFormat.FormatSafe("The field with name '{0}' has already been added to the cloned list.", kvp.Key));
                }
            }

            return result;
        }
    }
}
