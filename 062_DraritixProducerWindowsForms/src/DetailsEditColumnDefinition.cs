/*
 * Holds the editable field definitions of one column of a details edit screen, keyed by unique
 * strings. Add first settles whether the field is read-only and builds the
 * DetailsEditFieldDefinition with a running ordinal. It then derives a key, makes it unique with a
 * numeric suffix and stores the item under it. AddEmpty stores header-less spacers under empty_N
 * keys. GetFields gathers the database columns of the stored fields, and Clone copies the entries,
 * both counters and Position. Exceptions from AddSafe are not caught here.
 */
using System;
using System.Collections.Generic;

using Draritix.Data;
using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms
    {
    public partial class DetailsEditColumnDefinition : Dictionary<string, DetailsEditFieldDefinition>
        {
        public DetailsEditColumnDefinition()
            {}

        public DetailsEditColumnDefinition(int position)
            {
            Position = position;
            }

        /// <summary>
        /// Ordinal passed to each item built by Add. It advances even when the store that follows
        /// fails.
        /// </summary>
        private int keyIndex = 0;
        private int emptyKeyIndex = 0;

        public int Position
            {
            get; private set;
            }

        public DetailsEditFieldDefinition Add
            (GlobalState owner
             , ExecutionOptions executionOptions
             , DatabaseColumn entityField
             , string label = null
             , string key = null      // Defaults to the entity field name or the label; made unique when already present.
             , string displayControl = null
             , DetailsEditFieldOptions options = DetailsEditFieldOptions.None
             , int? width = null
             , int? height = null
             , string format = null
             , string postText = null
             , GetContentEventHandler getContent = null
             , Func<IEnumerable<object>> getDataSource = null
             , bool? readOnly = null
             , LabelPrefixImageType? labelPrefixImageType = null
             , IGenericUIComponentOptions controlOptions = null
            )
            {
            // Without an explicit value, the options' ReadOnly or Editable decides, then the entity
            // field: read-only when it is not user-changeable; an explicit value always wins.
            if (readOnly == null && (options & (DetailsEditFieldOptions.ReadOnly | DetailsEditFieldOptions.Editable)) != DetailsEditFieldOptions.None)
                {
                // Example: options holding both ReadOnly and Editable yield true, because only the
                // ReadOnly bit is tested here. Editable alone yields false.
                readOnly = (options & DetailsEditFieldOptions.ReadOnly) != DetailsEditFieldOptions.None;
                }

            if (readOnly == null && entityField != null)
                {
                readOnly = !entityField.UserChangeable;
                }

            // The item is built with the caller's key before the final key is settled. item.Key is
            // overwritten once the final key is known.
            var item = new DetailsEditFieldDefinition
                (owner
                 , executionOptions
                  , entityField
                  , label
                  , key
                  , displayControl
                  , options
                  , width
                  , height
                  , keyIndex++
                  , format
                  , postText
                  , getContent
                  , getDataSource
                  , readOnly
                  , labelPrefixImageType
                 , controlOptions
                );

            // Fallback order for a missing key: the entity field's name, then the label, then the
            // literal UNKNOWN. An empty name or label also falls through. Example: no key, no
            // entity field and label 'Price' gives the key 'Price'.
            if (entityField != null && string.IsNullOrEmpty(key))
                {
                key = entityField.Name;
                }

            if (string.IsNullOrEmpty(key))
                {
                key = label;
                }

            if (string.IsNullOrEmpty(key))
                {
                key = "UNKNOWN";
                }

            DetailsEditFieldDefinition existing;

            var c = 1;
            var okey = key;
            // Suffixes always grow from the first key, so repeated clashes on 'UNKNOWN' give
            // UNKNOWN_1, then UNKNOWN_2, never UNKNOWN_1_1. A stored null value does not count as
            // taken, and each rename is traced at Debug level.
            while (TryGetValue(key, out existing) && existing != null)
                {
                key = StringifyFormat.FormatSafe
                    ("{0}_{1}",
                     okey,
                     c++
                    );

                DraritixTrace.WriteLine
                    (owner
                     , executionOptions
                     , StringifyFormat.FormatSafe
                         ("Concurrent field name found: changing '{0}' to '{1}'. Label '{2}'. Entity field '{3}'."
                          , okey
                          , key
                          , label
                          , entityField?.Name
                         )
                     , "itgenden004"
                     , null
                     , null
                     , null
                     , null
                     , LoggingLevel.Debug
                    );
                }

            item.Key = key;

            // An exception from AddSafe propagates unchanged to the caller, after keyIndex has
            // already advanced.
            this.AddSafe(owner, executionOptions, key, item);
            
            return item;
            }

        public DetailsEditFieldDefinition AddEmpty(GlobalState owner, ExecutionOptions executionOptions)
            {
            var item = new DetailsEditFieldDefinition();
            // Spacer keys run empty_0, empty_1 and so on from their own counter, independent of
            // field keys.
            item.Key = StringifyFormat.FormatSafe
                ("empty_{0}",
                 emptyKeyIndex++
                );
            item.Label = null;     // No header.
            this.AddSafe(owner, executionOptions, item.Key, item);

            return item;
            }

        public DatabaseColumnList GetFields()
            {
            // Capacity is an upper bound, since entries without a database column are skipped. The
            // order follows dictionary enumeration.
            var result = new DatabaseColumnList(Values.Count);
            
            foreach (var item in Values)
                {
                if (item.DatabaseColumn != null)
                    {
                    result.Add(item.DatabaseColumn);
                    }
                }

            return result;
            }

        public DetailsEditColumnDefinition Clone
            (GlobalState owner
             , ExecutionOptions executionOptions
            )
            {
            var clone = new DetailsEditColumnDefinition();
            // Copied counters stop new ordinals and empty_N keys on the clone from restarting at 0
            // and clashing with the copied entries.
            clone.emptyKeyIndex = this.emptyKeyIndex;
            clone.keyIndex = this.keyIndex;
            clone.Position = Position;

            foreach (var item in this)
                {
                // Keys are kept as they are, and each value is replaced by the result of its own
                // Clone.
                clone.AddSafe(owner, executionOptions, item.Key, item.Value.Clone());
                }

            return clone;
            }
        }
    }
