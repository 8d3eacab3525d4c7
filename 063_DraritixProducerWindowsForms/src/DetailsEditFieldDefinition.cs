using System;
using System.Linq;
using System.Windows.Forms;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Details field definition.
    /// </summary>
    public class DetailsEditFieldDefinition : ICloneable
    {
        /// <summary>
        /// Bounds, in rows, for the computed height of Image and other non-PlSql controls.
        /// </summary>
        private const int MAXIMUM_TEXTAREA_HEIGHT = 10;
        private const int MINIMUM_TEXTAREA_HEIGHT = 2;
        /// <summary>
        /// Bounds, in rows, for the computed height of PlSql controls.
        /// </summary>
        private const int MAXIMUM_PLSQL_HEIGHT = 20;
        private const int MINIMUM_PLSQL_HEIGHT = 3;

        /// <summary>
        /// Initializes a new - empty - details definition.
        /// </summary>
        public DetailsEditFieldDefinition()
        {
        }

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        /// <param name="entityField">Entity field is constructed from a FilterConditionField.</param>
        /// <param name="label">The label of the property to add.</param>
        /// <param name="key">Explicit key of the field.</param>
        /// <param name="displayControl">Type of the control to use for display of this property.</param>
        /// <param name="options">The options of the property to add. Allows for overriding the default behavior per property.</param>
        /// <param name="width">Width of the control, when empty based on the <c>DisplayLength</c> average in the entity field metadata</param>.
        /// <param name="height">Height of the control.</param>
        /// <param name="position">Position of the property to add.</param>
        /// <param name="format">The format to use for display of this property.</param>
        /// <param name="postText">Text to show after the control.</param>
        /// <param name="getContent">Function called when content is requested.</param>
        /// <param name="getDataSource">Function called when the possible data types are requested.</param>
        /// <param name="readOnly">Register this field only for reading. Default is read-only.</param>
        /// <param name="labelPrefixImageType">Type of the image to use when the field is named based on the key field. Null when automatic.</param>
        /// <param name="controlOptions">Options of the used control.</param>
        public DetailsEditFieldDefinition( 
            EntityField entityField, 
            string label, 
            string key,
            string displayControl,
            DetailsEditFieldOptions options, 
            int? width, 
            int? height,
            int position,
            string format,
            string postText,
            GetContentEventHandler getContent,
            GetDataSourceEventHandler getDataSource,
            bool? readOnly,
            LabelPrefixImageType? labelPrefixImageType,
            IGenericUIComponentOptions controlOptions)
        {
            // Null is allowed. A null entity field means the control falls back to TextBox and no
            // label or height is derived.
            EntityField = entityField;

            Key = key;

            Label = label;

            // An explicit display control always wins. Otherwise the entity field's own control is
            // used, and only after that the field type.
            if (String.IsNullOrEmpty(displayControl))
            {
                if (EntityField != null)
                {
                    DisplayControl = EntityField.DisplayControl;

                    if (String.IsNullOrEmpty(DisplayControl))
                    {
                        // Both clob and plsql map to TextArea, so no field type alone ever gives
                        // "PlSql". That control comes only from an explicit value or from the
                        // entity field's own DisplayControl.
                        switch (entityField.FieldType?.ToLower())
                        {
                            case "clob":
                                DisplayControl = "TextArea";
                                break;

                            case "image":
                                DisplayControl = "Image";
                                break;

                            case "plsql":
                                DisplayControl = "TextArea";
                                break;

                            default:
                                DisplayControl = "TextBox";
                                break;
                        }
                    }
                }
                else
                {
                    DisplayControl = "TextBox";
                }
            }
            else
            {
                DisplayControl = displayControl;
            }

            // A label is derived only when there is an entity field and no label was given.
            // Otherwise the given label is kept even when it is null or empty.
            if (null != EntityField && String.IsNullOrEmpty(Label))
            {
                // For Image, TextBox and PlSql controls the prefix alone is the label. Other
                // controls get the prefix and the singular label joined by a space.
                if (null != EntityField
                    &&
                    !String.IsNullOrEmpty(EntityField.LabelSingularPrefix)
                    &&
                    (DisplayControl.Equals("Image") || DisplayControl.Equals("TextBox") || DisplayControl.Equals("PlSql")))
                {
                    Label = EntityField.LabelSingularPrefix;
                }
                else
                {
                    // Fallback order: "prefix singular", then singular alone, then FieldName when
                    // there is no singular label.
                    Label = EntityField != null && !String.IsNullOrEmpty(EntityField.LabelSingular)
                        ? 
                        !String.IsNullOrEmpty(EntityField.LabelSingularPrefix)
                        ? String.Format("{0} {1}", EntityField.LabelSingularPrefix, EntityField.LabelSingular)
                        : EntityField.LabelSingular
                        : EntityField.FieldName;
                }
            }
            else
            {
                Label = label;
            }

            Options = options;
            Width = width;
            // A height is computed only for Image and PlSql controls with an entity field and no
            // explicit height. All other cases keep the given height, which may be null.
            Height = (height == null && null != EntityField)
                ? 
                (DisplayControl.Equals("Image") || DisplayControl.Equals("PlSql"))
                ? 
                Math.Max(Math.Min(
                    ((EntityField.DisplayLengthAverage ?? 0)        // this is the average width
                         +
                         (EntityField.DisplayLengthSD.HasValue 
                            ? 3 * EntityField.DisplayLengthSD.Value
                            : 100)) / 100
                    , 
                    DisplayControl.Equals("PlSql") ? MAXIMUM_PLSQL_HEIGHT : MAXIMUM_TEXTAREA_HEIGHT), DisplayControl.Equals("PlSql") ? MINIMUM_PLSQL_HEIGHT : MINIMUM_TEXTAREA_HEIGHT)
                : height
                : height;

            Position = position;
            Format = format;
            PostText = postText;

            GetContent = getContent;
            GetDataSource = getDataSource;
            // A null readOnly means read-only. Only an explicit false makes the field editable.
            ReadOnly = readOnly ?? true;

            // An explicit image type wins. Otherwise it follows the final display control, and
            // everything that is neither Image nor PlSql counts as TextLike.
            if (labelPrefixImageType.HasValue)
            {
                LabelPrefixImageType = labelPrefixImageType.Value;
            }
            else
            {
                switch (DisplayControl)
                {
                    case "Image":
                        LabelPrefixImageType = LabelPrefixImageType.Image;
                        break;

                    case "PlSql":
                        LabelPrefixImageType = LabelPrefixImageType.PlSql;
                        break;

                    default:
                        LabelPrefixImageType = LabelPrefixImageType.TextLike;
                        break;
                }
            }

            ControlOptions = controlOptions;
        }

        /// <summary>
        /// Entity field is constructed from a FilterConditionField.
        /// </summary>
        public EntityField EntityField { get; private set; }

        /// <summary>
        /// Unique key of the details field usually taken from the Entity.
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// Label, visible to the user, of the property to add.
        /// </summary>
        public string Label { get; set; }

        /// <summary>
        /// Type of the control to use for display of this property.
        /// </summary>
        public string DisplayControl { get; private set; }

        /// <summary>
        /// Options of the current field.
        /// </summary>
        public DetailsEditFieldOptions Options { get; private set; }

        /// <summary>
        /// Width of the control, when empty based on the <c>DisplayLength</c> average in the entity field metadata
        /// </summary>
        public int? Width { get; set; }

        /// <summary>
        /// Height of the control.
        /// </summary>
        public int? Height { get; set; }

        /// <summary>
        /// Position of the field within the control.
        /// </summary>
        public int Position { get; private set; }

        /// <summary>
        /// The format to use for display of this property.
        /// </summary>
        public string Format { get; private set; }

        /// <summary>
        /// Text to display after the control.
        /// </summary>
        public string PostText { get; set; }

        /// <summary>
        /// Delegate for click requests for content.
        /// </summary>
        public GetContentEventHandler GetContent { get; private set; }

        /// <summary>
        /// Delegate for click requests for the selection from a set of possibly values for the editable field.
        /// </summary>
        public GetDataSourceEventHandler GetDataSource { get; private set; }

        /// <summary>
        /// Register this field only for reading. Default is read-only.
        /// </summary>
        public bool ReadOnly { get; private set; }

        /// <summary>
        /// Control associated with the details edit field definition.
        /// </summary>
        public Control Control { get; set; }

        /// <summary>
        /// Label control associated with the details edit field definition.
        /// </summary>
        public Draritix.Windows.Forms.AdvancedLabel LabelControl { get; set; }

        /// <summary>
        /// Control whether an image may be shown depending on the type of label.
        /// </summary>
        public LabelPrefixImageType LabelPrefixImageType { get; private set; }

        /// <summary>
        /// Options of the generic control.
        /// </summary>
        public IGenericUIComponentOptions ControlOptions { get; private set; }

        /// <summary>
        /// Create a deep copy of the details field definition.
        /// </summary>
        /// <returns>New instance.</returns>
        public DetailsEditFieldDefinition Clone()
        {
            // Built with the parameterless constructor and then filled in member by member. A new
            // property has to be added here as well, or clones will silently lose it.
            var dfClone = new DetailsEditFieldDefinition();

            // References such as the options, entity field, delegates and label control are shared
            // with the original, not copied.
            dfClone.ControlOptions = ControlOptions;
            dfClone.DisplayControl = DisplayControl;
            dfClone.EntityField = EntityField;
            dfClone.Format = Format;
            dfClone.GetContent = GetContent;
            dfClone.GetDataSource = GetDataSource;
            dfClone.Height = Height;
            dfClone.Key = Key;
            dfClone.Label = Label;
            // Control is not copied, so a clone starts with no control bound. LabelControl,
            // however, is shared with the original.
            dfClone.LabelControl = LabelControl;
            dfClone.LabelPrefixImageType = LabelPrefixImageType;
            dfClone.Options = Options;
            dfClone.Position = Position;
            dfClone.PostText = PostText;
            dfClone.ReadOnly = ReadOnly;
            dfClone.Width = Width;

            return dfClone;
        }

        #region ICloneable Members

        object ICloneable.Clone()
        {
            return Clone();
        }

        #endregion
    }
}
