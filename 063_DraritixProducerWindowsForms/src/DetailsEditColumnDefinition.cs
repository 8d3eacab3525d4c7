using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Definition of a column in a details grid.
    /// </summary>
    public class DetailsEditColumnDefinition : Dictionary<string, DetailsEditFieldDefinition>, ICloneable
    {
        /// <summary>
        /// Advanced by 4 on every Add, so edit fields get positions 0, 4, 8, and so on in insertion
        /// order.
        /// </summary>
        private int fieldPosition = 0;
        /// <summary>
        /// Numbers the separator keys made by AddEmpty. It is copied by Clone, so separator keys
        /// stay distinct in clones too.
        /// </summary>
        private int emptyItemsCounter = 0;

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public DetailsEditColumnDefinition()
        {
        }

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        /// <param name="position">Position of the column.</param>
        public DetailsEditColumnDefinition(int position)
        {
            // Set only here and by Clone; the parameterless constructor leaves the position at 0.
            Position = position;
        }

        /// <summary>
        /// Position of the column.
        /// </summary>
        public int Position { get; private set; }

        /// <summary>
        /// Add field to the details column.
        /// </summary>
        /// <param name="entityField">Entity field is constructed from a FilterConditionField.</param>
        /// <param name="label">The label of the property to add.</param>
        /// <param name="key">Explicit key of the field.</param>
        /// <param name="options">The options of the property to add. Allows for overriding the default behavior per property.</param>
        /// <param name="displayControl">Type of the control to use for display of this property.</param>
        /// <param name="width">Width of the control.</param>
        /// <param name="height">Height of the control.</param>
        /// <param name="format">The format to use for display of this property.</param>
        /// <param name="postText">Text to show after the control.</param>
        /// <param name="getContent">Function called when content is requested.</param>
        /// <param name="getDataSource">Function called when the possible data types are requested.</param>
        /// <param name="readOnly">Register this field only for reading. Default is read-only.</param>
        /// <param name="labelPrefixImageType">Type of the image to use when the field is named based on the key field. Null when automatic</param>
        /// <param name="controlOptions">Options of the used control.</param>
        /// <returns>Added details edit field instance.</returns>
        public DetailsEditFieldDefinition Add(
            EntityField entityField,
            string label = null,
            string key = null,
            string displayControl = null,
            DetailsEditFieldOptions options = DetailsEditFieldOptions.None, 
            int? width = null, 
            int? height = null,
            string format = null,
            string postText = null,
            GetContentEventHandler getContent = null,
            GetDataSourceEventHandler getDataSource = null,
            bool? readOnly = false,
            LabelPrefixImageType? labelPrefixImageType = null,
            IGenericUIComponentOptions controlOptions = null)
        {
            // The position is taken before the step, so every call uses up a slot, even when its
            // key gets a suffix later.
            var position = fieldPosition;
            fieldPosition += 4;

            // The definition is built from the caller's key, which may be null. Its Key is
            // overwritten below with the resolved, unique key.
            var df = new DetailsEditFieldDefinition(
                entityField,
                label, 
                key,
                displayControl, 
                options, 
                width, 
                height,
                position,
                format,
                postText,
                getContent,
                getDataSource,
                readOnly,
                labelPrefixImageType,
                controlOptions);

            // Key fallback order: the explicit key, then the entity field's FieldName, then the
            // label, then a fixed constant. An explicit key always wins.
            if (entityField != null && String.IsNullOrEmpty(key))
            {
                key = entityField.FieldName;
            }

            if (String.IsNullOrEmpty(key))
            {
                // A label can serve as the key only when there is no explicit key and no usable
                // field name.
                key = label;
            }

            if (String.IsNullOrEmpty(key))
            {
                // The last fallback gives every keyless, labelless field the same base key. A
                // second such field therefore becomes "<constant>_2".
                key = "DraritixEmptyKeyOfDetailsEditFieldInSomeSilly(DidNotUnderstandTheKeyCondition)Manner";
            }

            // Suffixes are always built from this base, so the retries run "X_2", "X_3" and not
            // "X_2_3".
            var oldKey = key;

            var alternateKeyCounter = 2;

            DetailsEditFieldDefinition df2;
            // An existing entry with a null value counts as free, so its key is taken over without
            // a suffix.
            while (TryGetValue(key, out df2) && null != df2)
            {
                key = String.Format("{0}_{1}", oldKey, alternateKeyCounter++);
            }

            // The key set on the constructed definition is replaced here, so Key always matches
            // the dictionary key.
            df.Key = key;

            if (!String.Equals(key, oldKey))
            {
                // A duplicate key is only traced, so a field added twice is kept under a suffixed
                // key without any error.
                System.Diagnostics.Trace.WriteLine(String.Format("Changed key from '{0}' to '{1}'.", oldKey, key));
            }

            // The dictionary key and df.Key are the same string.
            this.AddSafe(key, df);

            return df;
        }

        /// <summary>
        /// Add a empty/separator property to the details page.
        /// </summary>
        /// <returns>Added details field instance.</returns>
        public DetailsEditFieldDefinition AddEmpty()
        {
            // A separator has no entity field, so GetFields leaves it out.
            var df = new DetailsEditFieldDefinition();

            // The prefix plus the per-column counter keep separator keys apart from each other and
            // from field-derived keys.
            df.Key = String.Format("!@#$%EmptyField{0}", emptyItemsCounter++);
            df.Label = "";

            this.AddSafe(df.Key, df);

            return df;
        }

        /// <summary>
        /// Get the entity fields of the column.
        /// </summary>
        /// <returns>List of entity fields.</returns>
        public List<EntityField> GetFields()
        {
            var lstResult = new List<EntityField>();

            // Fields come back in dictionary enumeration order; Position plays no part.
            foreach (var df in this.Values)
            {
                // Only attach a valid entity field, ignore empty's.
                if (df.EntityField != null)
                {
                    lstResult.Add(df.EntityField);
                }
            }

            return lstResult;
        }

        /// <summary>
        /// Clone the current entity.
        /// </summary>
        /// <returns>Clone of the current entity instance.</returns>
        public DetailsEditColumnDefinition Clone()
        {
            // Built with the parameterless constructor, so Position has to be copied below.
            var dcdClone = new DetailsEditColumnDefinition();

            // The counters are copied so that later Add and AddEmpty calls on the clone continue
            // the original's numbering.
            dcdClone.emptyItemsCounter = this.emptyItemsCounter;
            dcdClone.fieldPosition = this.fieldPosition;
            dcdClone.Position = this.Position;

            foreach (var kv in this)
            {
                // Fields are cloned one by one, so the clone can be changed independently.
                // Existing keys are kept as they are.
                dcdClone.AddSafe(kv.Key, kv.Value.Clone());
            }

            return dcdClone;
        }

        #region ICloneable Members

        /// <summary>
        /// The explicit implementation returns the same copy as the typed Clone.
        /// </summary>
        object ICloneable.Clone()
        {
            return Clone();
        }

        #endregion
    }
}
