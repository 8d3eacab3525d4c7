using System.Collections.Generic;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
    {
    /// <summary>
    /// Maps the column identifier to a details column definition.
    /// </summary>
    /// <see cref="SelectDetails"/>
    public partial class DetailsEditCellDefinitionCollection : Dictionary<string, DetailsEditGroupDefinition>
        {
        public const string DEFAULT_CATEGORY_KEY = "DEFAULT";

        /// <summary>
        /// The label length of a field whose label has no fixed length: no width, so the field takes the layout's default span.
        /// </summary>
        public static readonly int? LABEL_LENGTH_DIFFUSE = null;

        /// <summary>
        /// A content length of 200 characters, in the lines of 80 characters that the height counts.
        /// </summary>
        public static readonly int? CONTENT_LENGTH_200 = 200 / 80;

        /// <summary>
        /// A resource placeholder used as the default group's caption.
        /// </summary>
        private static readonly string DEFAULT_CATEGORY_NAME = "{res:fenladex_general}";

        /// <summary>
        /// Each added group gets the next index, starting at 0 with the default group.
        /// </summary>
        private int groupIndex = 0;

        /// <summary>
        /// Cell with entity field metadata
        /// </summary>
        /// <param name="owner">Owner of cursors.</param>
        /// <param name="executionOptions">Options for execution; could modify the outcomes.</param>

        public DetailsEditCellDefinitionCollection
            (GlobalState owner
             , ExecutionOptions executionOptions
            )
            {
            Add(owner, executionOptions, DEFAULT_CATEGORY_KEY, DEFAULT_CATEGORY_NAME);
            }

        /// <summary>
        /// Adds a group of cells for displaying on the details screen.
        /// </summary>
        /// <param name="owner">Owner of cursors.</param>
        /// <param name="executionOptions">Options for execution; could modify the outcomes.</param>
        /// <param name="key">Key for mapping between entity field names and persistence.</param>
        /// <param name="name">Name as shown on the screen.</param>
        /// <param name="collapsed">Should the group be shown collapsed?</param>
        public DetailsEditGroupDefinition Add
            (GlobalState owner
             , ExecutionOptions executionOptions
             , string key
             , string name
             , bool collapsed = false
             , CheckDetailsEditGroupShowEventHandler checkGroupShow = null
            )
            {
            // Without a name the key is shown as the caption.
            if (name == null)
                { 
                name = key;
                }

            // The index is consumed even when the key is a duplicate and the add fails.
            var item = new DetailsEditGroupDefinition(groupIndex++, key, name, collapsed, checkGroupShow);

            try
                {
                // Unlike field keys, group keys are not renamed; a duplicate raises an error.
                this.AddSafe(owner, executionOptions, key, item);
                }
            catch (System.ArgumentException)
                {
                throw new DraritixSystemException
                    (owner
                     , executionOptions
                     , "itgenden001"
                     , StringifyFormat.FormatSafe
                         ("The details edit group with key '{0}' and name '{1}' has already been added to the list."
                          , key
                          , name
                         )
                    );
                }

            return item;
            }

        public DetailsEditGroupDefinition DefaultGroup
            {
            get
                {
                // Throws if the default entry was removed, as the dictionary indexer does for a
                // missing key.
                return this[DEFAULT_CATEGORY_KEY];
                }

            private set
                {
                // The indexer replaces the entry rather than adding, so the default key stays
                // unique.
                this[DEFAULT_CATEGORY_KEY] = value;
            }
            }

        public DatabaseColumnList GetFields()
            {
            var result = new DatabaseColumnList(Values.Count);

            foreach (var group in Values)
                {
                // Fields from every group are concatenated, so a column used in two groups appears
                // twice.
                result.AddRange(group.GetFields());
                }

            return result;
            }

        /// <summary>
        /// Gets the cell definition by entity field.
        /// </summary>
        /// <param name="owner">Owner of cursors.</param>
        /// <param name="executionOptions">Options for execution; could modify the outcomes.</param>
        /// <param name="entityField">Entity field of the information schema to search the cell for.</param>
        /// <returns>Cell definition or 'null' when not found.</returns>
        public DetailsEditFieldDefinition GetByEntityField
            (GlobalState owner
             , ExecutionOptions executionOptions
             , DatabaseColumn entityField
            )
            {
            // The search compares column references, not names, and returns the first match in
            // enumeration order.
            if (entityField != null)
                {
                foreach (var categorydef in Values)
                    {
                    foreach (var columndef in categorydef)
                        {
                        foreach (var celldef in columndef.Values)
                            {
                            if (celldef.DatabaseColumn == entityField)
                                {
                                return celldef;
                                }
                            }
                        }
                    }

                return null;
                }

            // A null entity field is treated as an error rather than a not-found.
            throw new DraritixSystemException
                (owner
                 , executionOptions
                 , "itgenden002"
                 , "Entity field cannot be null.");
            }

        public DetailsEditCellDefinitionCollection Clone
            (GlobalState owner
             , ExecutionOptions executionOptions
            )
            {
            // The new collection already holds a fresh default group; it is replaced by a clone of
            // this one and skipped in the loop below.
            var clone = new DetailsEditCellDefinitionCollection(owner, executionOptions);
            // Copied so groups added to the clone keep indexes after the existing ones.
            clone.groupIndex = groupIndex;

            clone.DefaultGroup = DefaultGroup.Clone(owner, executionOptions);

            foreach (var item in this)
                {
                if (item.Key != DEFAULT_CATEGORY_KEY)
                    {
                    try
                        {
                        clone.AddSafe(owner, executionOptions, item.Key, item.Value.Clone(owner, executionOptions));
                        }
                    catch (System.ArgumentException)
                        {
                        throw new DraritixSystemException
                            (owner
                             , executionOptions
                             , "itgenden003"
                             , StringifyFormat.FormatSafe
                                              ("The details edit group with key '{0}' and name '{1}' has already been added to the cloned list."
                                               , item.Key
                                               , item.Value
                                              )
                            );
                        }
                    }
                }

            return clone;
            }
        }
    }
