using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Definition of a column in a details grid.
    /// </summary>
    public class DetailsColumnDefinition : Dictionary<string, DetailsFieldDefinition>, ICloneable
    {
        /// <summary>
        /// Advanced by 5 on every Add, so fields keep their insertion order and leave gaps of 4
        /// between positions.
        /// </summary>
        private int fieldPosition = 0;
        /// <summary>
        /// Numbers the separator keys made by AddEmpty. It lives per column and is copied by Clone,
        /// so separator keys never repeat within one column or its clones.
        /// </summary>
        private int emptyItemsCounter = 0;

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public DetailsColumnDefinition()
        {
        }

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        /// <param name="position">Position of the column.</param>
        public DetailsColumnDefinition(int position)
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
        /// <param name="width">Width of the control, when empty based on the <c>DisplayLength</c> average in the entity field metadata</param>.
        /// <param name="height">Height of the control.</param>
        /// <param name="format">The format to use for display of this property.</param>
        /// <param name="imageEntityField">Entity field containing the image stream.</param>
        /// <param name="getContent">Function called when content is requested.</param>
        /// <param name="emptyImage">Image displayed when no image could be retrieved. Especially useful next to the label.</param>
        /// <param name="labelPrefixImageType">Type of the image to use when the field is named based on the key field. Null when automatic.</param>
        /// <returns>Added details field instance.</returns>
        public DetailsFieldDefinition Add(
            EntityField entityField, 
            string label = null, 
            string key = null,
            DetailsFieldOptions options = DetailsFieldOptions.None, 
            string displayControl = null, 
            int? width = null,
            int? height = null,
            string format = null,
            EntityField imageEntityField = null,
            GetContentEventHandler getContent = null,
            Image emptyImage = null,
            LabelPrefixImageType? labelPrefixImageType = null)
        {
            // The position is taken before the step, so the first field gets 0, the next 5, then
            // 10, and so on. A field whose key later gets a suffix still uses up a position.
            var position = fieldPosition;
            fieldPosition += 5;

            // The key is resolved inside DetailsFieldDefinition, so an explicit key, a field name
            // or a label can all come back as fd.Key. Only that resolved value is made unique
            // below.
            var fd = new DetailsFieldDefinition(
                entityField,
                label, 
                key,
                options, 
                displayControl,
                width,
                height,
                position,
                format,
                imageEntityField,
                getContent, 
                emptyImage,
                labelPrefixImageType);

            // The resolved key is kept as the base for suffixes, so every retry is built from it
            // and not from the previous attempt.
            var oldKey = key = fd.Key;

            // Suffixes start at 2, so a third field with key "Name" becomes "Name_3" after "Name"
            // and "Name_2" are taken.
            var alternateKeyCounter = 2;

            DetailsFieldDefinition dfTry;
            // An entry with a null value counts as free, so its key is reused instead of getting a
            // suffix.
            while (TryGetValue(key, out dfTry) && null != dfTry)
            {
                key = String.Format("{0}_{1}", oldKey, alternateKeyCounter++);
            }

            // The key written back can differ from the one asked for, so callers should read the
            // key from the returned definition.
            fd.Key = key;

            if (!String.Equals(key, oldKey))
            {
                // A renamed key is only traced and never reported as an error, so duplicate fields
                // are accepted without notice.
                System.Diagnostics.Trace.WriteLine(String.Format("Changed key from '{0}' to '{1}'.", oldKey, key));
            }

            // The dictionary key and fd.Key are always the same string.
            this.AddSafe(key, fd);

            return fd;
        }

        /// <summary>
        /// Add a empty/separator property to the details page.
        /// </summary>
        /// <returns>Added details field instance.</returns>
        public DetailsFieldDefinition AddEmpty()
        {
            // A separator has no entity field, so GetFields skips it.
            var df = new DetailsFieldDefinition();

            // The prefix plus the counter keep separator keys apart from keys made from field
            // names or labels. The counter makes each separator key in the column distinct.
            df.Key = String.Format("!@#$%EmptyField{0}", emptyItemsCounter++);
            // An empty string rather than null.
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

            // Fields come back in dictionary enumeration order, and the Position values play no
            // part.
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
        public DetailsColumnDefinition Clone()
        {
            // Built with the parameterless constructor, so Position has to be copied over
            // explicitly below.
            var dcdClone = new DetailsColumnDefinition();

            // Both counters are copied so that fields and separators added to the clone continue
            // the same positions and separator numbers.
            dcdClone.emptyItemsCounter = this.emptyItemsCounter;
            dcdClone.fieldPosition = this.fieldPosition;
            dcdClone.Position = this.Position;

            foreach (var kv in this)
            {
                // Each field definition is cloned, so changing a field in the clone leaves the
                // original untouched. Keys are reused unchanged and skip the renaming done by Add.
                dcdClone.AddSafe(kv.Key, kv.Value.Clone());
            }

            return dcdClone;
        }

        #region ICloneable Members

        /// <summary>
        /// The explicit implementation returns the same deep copy as the typed Clone.
        /// </summary>
        object ICloneable.Clone()
        {
            return Clone();
        }

        #endregion
    }
}
