/*
 * Describes how one field appears in a details view: its entity field, label, key, display
 * control, size, position, format, image settings and content callback. The full constructor fills
 * in a missing display control, label and key from the entity field, resolving the display control
 * first because the label rule depends on it. The parameterless constructor leaves everything
 * unset and is used by Clone. Clone copies each property but keeps the same references to entity
 * fields, the image and the delegate.
 */
using System;
using System.Drawing;

using Draritix.Producer.Data;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
    public class DetailsFieldDefinition : ICloneable
    {
        public DetailsFieldDefinition()
        {
        }

        public DetailsFieldDefinition(EntityField entityField, string label, string key, DetailsFieldOptions options, string displayControl,
            int? width, int? height, int position, string format, EntityField imageEntityField, 
            GetContentEventHandler getContent, Image emptyImage, LabelPrefixImageType? labelPrefixImageType)
        {
            EntityField = entityField;
            Label = label;

            // The display control is chosen in this order: the argument if it is not empty, then
            // the entity field's own DisplayControl, and then a control based on the field type.
            if (String.IsNullOrEmpty(displayControl))
            {
                if (EntityField != null)
                {
                    if (!String.IsNullOrEmpty(EntityField.DisplayControl))
                    {
                        DisplayControl = EntityField.DisplayControl;
                    }
                    else
                    {
                        // The type is lowercased, so "Boolean" maps to CheckBox. A null FieldType
                        // becomes null, falls to default and gets TextBox, the same result as
                        // "numeric", "reference" and any unknown type.
                        switch (entityField.FieldType?.ToLower())
                        {
                            case "boolean":
                                DisplayControl = DetailsFieldDefinitionDisplayControl.CheckBox;
                                break;

                            case "date":
                                DisplayControl = DetailsFieldDefinitionDisplayControl.Date;
                                break;

                            case "numeric":
                                DisplayControl = DetailsFieldDefinitionDisplayControl.TextBox;
                                break;

                            case "reference":
                            default:
                                DisplayControl = DetailsFieldDefinitionDisplayControl.TextBox;
                                break;
                        }
                    }
                }
                else
                {
                    // With no argument and no entity field, the null or empty argument is kept, so
                    // DisplayControl stays empty.
                    DisplayControl = displayControl;
                }
            }
            else
            {
                DisplayControl = displayControl;
            }

            // A label is derived only when none was passed and an entity field exists; otherwise
            // Label stays null or empty.
            if (String.IsNullOrEmpty(Label))
            {
                if (EntityField != null)
                {
                    if (!String.IsNullOrEmpty(EntityField.LabelSingularPrefix))
                    {
                        // For check boxes, headers and image text buttons the prefix alone becomes
                        // the label. For example, a prefix of "Is" and a singular of "Active" give
                        // "Is" on a check box but "Is Active" on a text box.
                        if (DisplayControl == DetailsFieldDefinitionDisplayControl.CheckBox
                        || DisplayControl == DetailsFieldDefinitionDisplayControl.Header
                        || DisplayControl == DetailsFieldDefinitionDisplayControl.ImageTextButton)
                        {
                            Label = EntityField.LabelSingularPrefix;
                        }
                        else
                        {
                            if (!String.IsNullOrEmpty(EntityField.LabelSingular))
                            {
                                Label = string.Format("{0} {1}", EntityField.LabelSingularPrefix, EntityField.LabelSingular);
                            }
                            else
                            {
                                // When a prefix exists but there is no singular label, the field
                                // name is used and the prefix is dropped.
                                Label = EntityField.FieldName;
                            }
                        }
                    }
                    else
                    {
                        if (!String.IsNullOrEmpty(EntityField.LabelSingular))
                        {
                            Label = EntityField.LabelSingular;
                        }
                        else
                        {
                            Label = EntityField.FieldName;
                        }
                    }
                }
            }

            if (!String.IsNullOrEmpty(key))
            {
                Key = key;
            }
            else
            {
                if (EntityField != null)
                {
                    Key = EntityField.FieldName;
                }
                else
                {
                    // Every definition that has neither a key nor an entity field gets this same
                    // key.
                    Key = "_";
                }
            }

            Options = options;

            Width = width;
            Height = height;
            Position = position;

            Format = format;

            EmptyImage = emptyImage;
            ImageEntityField = imageEntityField;

            GetContent = getContent;

            // A null argument leaves LabelPrefixImageType at its enum default value.
            if (labelPrefixImageType.HasValue)
            {
                LabelPrefixImageType = labelPrefixImageType.Value;
            }
        }

        public EntityField EntityField { get; set; }

        public string Label { get; set; }
        public string Key { get; set; }
        public string DisplayControl { get; set; }
        public DetailsFieldOptions Options { get; set; }

        public int? Width { get; set; }
        public int? Height { get; set; }

        public int Position { get; set; }

        public string Format { get; set; }

        public EntityField ImageEntityField { get; set; }

        public GetContentEventHandler GetContent { get; set; }

        public Image EmptyImage { get; set; }

        public LabelPrefixImageType LabelPrefixImageType { get; set; }

        public DetailsFieldDefinition Clone()
        {
            DetailsFieldDefinition result = new DetailsFieldDefinition();
            result.DisplayControl = DisplayControl;
            result.EmptyImage = EmptyImage;
            result.EntityField = EntityField;
            result.Format = Format;
            result.GetContent = GetContent;
            result.Height = Height;
            result.ImageEntityField = ImageEntityField;
            result.Key = Key;
            result.Label = Label;
            result.LabelPrefixImageType = LabelPrefixImageType;
            result.Options = Options;
            result.Position = Position;
            result.Width = Width;
            return result;
        }

        object ICloneable.Clone() => Clone();
    }
}
