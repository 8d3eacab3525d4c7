using System;
using System.Drawing;
using Draritix.Data;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Contains the properties of an (database prefetch) entity field to display on the detail screen
    /// when using the visual layer WINDOWS.FORMS.
    /// </summary>
    public class DetailsFieldDefinition : ICloneable
    {
        #region Private members
        private DatabaseColumn _entityField;
        private string _label;
        private string _key;

        private string _displayControl;
        private DetailsFieldOptions _options;
        private int? _width;
        private int? _height;
        private int _position;
        private string _format;
        private DatabaseColumn _imageEntityField;
        private GetContentEventHandler _getContent;
        private Image _emptyImage;
        private LabelPrefixImageType _labelPrefixImageType;
        #endregion

        #region Construction and destruction

        /// <summary>
        /// Default constructor.
        /// </summary>
        public DetailsFieldDefinition()
        {
        }

        /// <summary>
        /// Creates a new instance of <see cref="DetailsFieldDefinition" />.
        /// 
        /// If the display control is not provided, we got one from the entity field or mapped based on the data type.
        ///
        /// If the label is not provided, we got one from the entity field or the entity field name.
        /// </summary>
        /// <param name="entityField">Entity field which value to display. May be null.</param>
        /// <param name="label">Label text to give the field. May be null.</param>
        /// <param name="key">Key of the field.</param>
        /// <param name="options">Options for the field on the screen.</param>
        /// <param name="displayControl">Name of the control to display the information in.</param>
        /// <param name="width">Optional width in screen coordinates (logical pixels).</param>
        /// <param name="height">Optional height in screen coordinates (logical pixels).</param>
        /// <param name="position">Position on screen in cell groups, starting at 0.
        /// When no position is given, the next free column is located in this cell group.</param>
        /// <param name="format">Format to give the value in.</param>
        /// <param name="imageEntityField">Database column containing the image to show for this column. RowIdentifier, MimeType and Content are mandatory fields.</param>
        /// <param name="getContent">Delegate to call when the content is needed.</param>
        /// <param name="emptyImage">Image with which to replace the entity field content. </param>
        /// <param name="labelPrefixImageType">Image type to be prefixed to the label.</param>
        public DetailsFieldDefinition(
            DatabaseColumn entityField, 
            string label,
            string key,
            DetailsFieldOptions options, 
            string displayControl,
            int? width,
            int? height,
            int position,
            string format,
            DatabaseColumn imageEntityField,
            GetContentEventHandler getContent,
            Image emptyImage,
            LabelPrefixImageType? labelPrefixImageType)
        {
            DatabaseColumn = entityField;
            
            Label = label;
            
            // An explicit displayControl always wins. Without one and without a column, the else
            // branch stores the empty or null value as given.
            if (string.IsNullOrEmpty(displayControl) && DatabaseColumn != null)
            {
                if (!string.IsNullOrEmpty(DatabaseColumn.DisplayControl))
                {
                    DisplayControl = DatabaseColumn.DisplayControl;
                }
                else
                {
                    // The fallback matches lowercase type names exactly. Any other name, including
                    // "float", maps to "text".
                    switch (entityField.DotnetDataType)
                    {
                        case "boolean":

                            DisplayControl = "checkbox";
                            break;

                        case "byte[]":

                            DisplayControl = "file";
                            break;

                        case "datetime":

                            DisplayControl = "datetime";
                            break;

                        case "timespan":

                            DisplayControl = "timespan";
                            break;

                        case "decimal":

                            DisplayControl = "amount";
                            break;

                        case "int16":
                        case "int32":
                        case "int64":

                            DisplayControl = "integer";
                            break;

                        case "float":
                        default:
                            
                            DisplayControl = "text";
                            break;
                    }
                }
            }
            else
            {
                DisplayControl = displayControl;
            }

            // Unlike the edit-field variant, this switch has no default. Other controls keep the
            // enum's default value.
            if (labelPrefixImageType != null)
            {
                this.LabelPrefixImageType = labelPrefixImageType.GetValueOrDefault();
            }
            else
            {
                switch (DisplayControl)
                {
                    case "emailaddress":
                    
                        LabelPrefixImageType = LabelPrefixImageType.Email;
                        break;

                    case "url":
                    
                        LabelPrefixImageType = LabelPrefixImageType.Url;
                        break;

                    case "telephone":
                    
                        LabelPrefixImageType = LabelPrefixImageType.PhoneWork;
                        break;
                }
            }

            // This runs after DisplayControl is set because the prefix label applies only to
            // picklist, picklistwithtext and textwithbutton controls. When no column is given, the
            // label stays null or empty.
            if (string.IsNullOrEmpty(Label) && DatabaseColumn != null)
            {
                if (!string.IsNullOrEmpty(DatabaseColumn.LabelSingularPrefix) && 
                    (DisplayControl == "picklist" || DisplayControl == "picklistwithtext" || DisplayControl == "textwithbutton"))
                {
                    Label = DatabaseColumn.LabelSingularPrefix;
                }
                else if (!string.IsNullOrEmpty(DatabaseColumn.LabelSingularComposed))
                {
                    Label = DatabaseColumn.LabelSingularComposed;
                }
                else
                {
                    Label = DatabaseColumn.Name;
                }
            }

            // Key falls back to the column name, and then to "UNKNOWN" when there is no column, so
            // Key is never null after this constructor. Several fields without a column can share
            // "UNKNOWN".
            if (!string.IsNullOrEmpty(key))
            {
                Key = key;
            }
            else
            {
                if (DatabaseColumn != null)
                {
                    Key = DatabaseColumn.Name;
                }
                else
                {
                    Key = "UNKNOWN";
                }
            }

            Options = options;
            Width = width;
            // The height is taken as given; this class makes no textarea estimate.
            Height = height;
            Position = position;
            Format = format;
            EmptyImage = emptyImage;
            ImageEntityField = imageEntityField;
            GetContent = getContent;
        }
        #endregion

        #region Public interface

        /// <summary>
        /// Entity field which value to display.
        /// </summary>
        public DatabaseColumn DatabaseColumn
        {
            get
            {
                return _entityField;
            }
            set
            {
                _entityField = value;
            }
        }

        /// <summary>
        /// Label to be shown together with the value.
        /// </summary>
        public string Label
        {
            get
            {
                return _label;
            }
            set
            {
                _label = value;
            }
        }

        /// <summary>
        /// Unique key for this column.
        /// </summary>
        public string Key
        {
            get
            {
                return _key;
            }
            set
            {
                _key = value;
            }
        }

        /// <summary>
        /// Name of the display control.
        /// </summary>
        public string DisplayControl
        {
            get
            {
                return _displayControl;
            }
            set
            {
                _displayControl = value;
            }
        }

        /// <summary>
        /// Options on the detail screen.
        /// </summary>
        public DetailsFieldOptions Options
        {
            get
            {
                return _options;
            }
            set
            {
                _options = value;
            }
        }

        /// <summary>
        /// Width in screen coordinates (logical pixels).
        /// </summary>
        public int? Width
        {
            get
            {
                return _width;
            }
            set
            {
                _width = value;
            }
        }

        /// <summary>
        /// Height in screen coordinates (logical pixels).
        /// </summary>
        public int? Height
        {
            get
            {
                return _height;
            }
            set
            {
                _height = value;
            }
        }

        /// <summary>
        /// Position on the group layout panel starting at 0.
        /// </summary>
        public int Position
        {
            get
            {
                return _position;
            }
            set
            {
                _position = value;
            }
        }

        /// <summary>
        /// Formatting to give the contents.
        /// </summary>
        public string Format
        {
            get
            {
                return _format;
            }
            set
            {
                _format = value;
            }
        }

        /// <summary>
        /// Database column containing the image to show for this column. RowIdentifier, MimeType and Content are mandatory fields.
        /// </summary>
        public DatabaseColumn ImageEntityField
        {
            get
            {
                return _imageEntityField;
            }
            set
            {
                _imageEntityField = value;
            }
        }

        /// <summary>
        /// Gets the delegate called when the content is needed.
        /// </summary>
        public GetContentEventHandler GetContent
        {
            get
            {
                return _getContent;
            }
            set
            {
                _getContent = value;
            }
        }

        /// <summary>
        /// Image with which to replace the entity field content. 
        /// </summary>
        public Image EmptyImage
        {
            get
            {
                return _emptyImage;
            }
            set
            {
                _emptyImage = value;
            }
        }

        public LabelPrefixImageType LabelPrefixImageType
        {
            get
            {
                return _labelPrefixImageType;
            }
            set
            {
                _labelPrefixImageType = value;
            }
        }

        /// <summary>
        /// This is a shallow copy that shares the column, image column, delegate and EmptyImage
        /// instance. The default constructor is used, so no fallback logic runs again.
        /// </summary>
        public DetailsFieldDefinition Clone()
        {
            return new DetailsFieldDefinition
            {
                DisplayControl = DisplayControl,
                EmptyImage = EmptyImage,
                DatabaseColumn = DatabaseColumn,
                Format = Format,
                GetContent = GetContent,
                Height = Height,
                ImageEntityField = ImageEntityField,
                Key = Key,
                Label = Label,
                LabelPrefixImageType = LabelPrefixImageType,
                Options = Options,
                Position = Position,
                Width = Width,
            };
        }
        object ICloneable.Clone()
        {
            return Clone();
        }

        #endregion
    }
}
