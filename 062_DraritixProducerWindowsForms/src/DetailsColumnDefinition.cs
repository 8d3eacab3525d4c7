/*
 * Holds the field definitions of one column of a details view in a Dictionary subclass keyed by
 * unique strings. Add builds a DetailsFieldDefinition with a running ordinal and settles key
 * clashes by appending _1, _2 and so on. AddEmpty stores header-less spacer fields under their own
 * running empty_N keys. GetFields collects the database columns behind the stored fields. Clone
 * copies the definitions together with both counters and Position. Storing goes through AddSafe,
 * and an ArgumentException it throws is rethrown as a DraritixSystemException carrying a code.
 */
using System.Collections.Generic;
using Draritix.Basics;
using Draritix.Data;
using Image = System.Drawing.Image;

namespace Draritix.Producer.Windows.Forms
    {
    public partial class DetailsColumnDefinition : Dictionary<string, DetailsFieldDefinition>
        {
        public DetailsColumnDefinition()
            {}

        public DetailsColumnDefinition(int position)
            {
            Position = position;
            }

        /// <summary>
        /// Running ordinal handed to each DetailsFieldDefinition built by Add. It advances on every
        /// call, including calls whose later store fails.
        /// </summary>
        private int keyIndex = 0;
        /// <summary>
        /// Counter behind the empty_N keys of AddEmpty. It is kept apart from keyIndex, so spacer
        /// numbering starts at empty_0.
        /// </summary>
        private int emptyKeyIndex = 0;

        public int Position
            {
            get; private set;
            }
        
        public DetailsFieldDefinition Add(
            GlobalState owner
            , ExecutionOptions executionOptions
            , DatabaseColumn entityField
            , string label = null
            , string key = null      // Creates unique key if not passed.
            , DetailsFieldOptions options = DetailsFieldOptions.None
            , string displayControl = null
            , int? width = null
            , int? height = null
            , string format = null
            , DatabaseColumn imageEntityField = null
            , GetContentEventHandler getContent = null
            , Image emptyImage = null
            , LabelPrefixImageType? labelPrefixImageType = null
            )
            {
            var item = new DetailsFieldDefinition
                (
                 entityField
                 , label
                 , key
                 , options
                 , displayControl
                 , width
                 , height
                 , keyIndex++
                 , format
                 , imageEntityField
                 , getContent
                 , emptyImage
                 , labelPrefixImageType
                 );

            DetailsFieldDefinition existing;

            var c = 1;
            // The key parameter is overwritten with the key the new item reports, so the item
            // constructor decides the starting key. okey keeps that key as the stem for suffixed
            // retries.
            var okey=key = item.Key;
            // Suffixes are always built from okey, not from the last attempt. Example: with 'Name'
            // and 'Name_1' present, the loop tries 'Name_1', then 'Name_2', and stops, never
            // producing 'Name_1_1'. A key whose stored value is null does not count as taken. Each
            // rename is traced at Debug level.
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
                     , "itgendcd004"
                     , null
                     , null
                     , null
                     , null
                     , LoggingLevel.Debug
                    );
                }

            // Writes the final key back so the item's Key matches the dictionary key it is stored
            // under.
            item.Key = key;

            try
                {
                this.AddSafe(owner, executionOptions, key, item);
                }
            catch (System.ArgumentException)
                {
                throw new DraritixSystemException
                    (owner
                     , executionOptions
                     , "itgendcd001"
                     , StringifyFormat.FormatSafe
                         ("The field with name '{0}' has already been added to the list of detail columns."
                          , key
                         )
                    );
                }

            return item;
            }

        public DetailsFieldDefinition AddEmpty(GlobalState owner, ExecutionOptions executionOptions)
            {
            var item = new DetailsFieldDefinition();
            // Spacer keys run empty_0, empty_1 and so on. The counter advances before the store,
            // so a failed store still uses up a number.
            item.Key = StringifyFormat.FormatSafe
                ("empty_{0}",
                 emptyKeyIndex++
                );

            item.Label = null;     // No header.

            try
                {
                this.AddSafe(owner, executionOptions, item.Key, item);
                }
            catch (System.ArgumentException)
                {
                throw new DraritixSystemException
                    (owner
                     , executionOptions
                     , "itgendcd002"
                     , StringifyFormat.FormatSafe
                                          ("The empty field with name '{0}' has already been added to the list of detail columns."
                          , item.Key
                         )
                    );
                }

            return item;
            }

        public DatabaseColumnList GetFields()
            {
            // Capacity is the value count, an upper bound because entries without a database
            // column are skipped. The result follows the dictionary's enumeration order.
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

        public DetailsColumnDefinition Clone
            (GlobalState owner
             , ExecutionOptions executionOptions
            )
            {
            var clone = new DetailsColumnDefinition();
            // Copying both counters lets later Add and AddEmpty calls on the clone continue
            // numbering. Otherwise they would restart at 0 and reuse empty_N keys already copied.
            clone.emptyKeyIndex = this.emptyKeyIndex;
            clone.keyIndex = this.keyIndex;
            clone.Position = Position;

            foreach (var item in this)
                {
                try
                    {
                    // Each entry keeps its original key and receives a value produced by that
                    // value's own Clone.
                    clone.AddSafe(owner, executionOptions, item.Key, item.Value.Clone());
                    }
                catch (System.ArgumentException)
                    {
                    throw new DraritixSystemException
                        (owner
                         , executionOptions
                         , "itgendcd003"
                         , StringifyFormat.FormatSafe
                             ("The field with name '{0}' has already been added to the cloned list of detail columns."
                              , item.Key
                             )
                        );
                    }
                }

            return clone;
            }
        }
    }
