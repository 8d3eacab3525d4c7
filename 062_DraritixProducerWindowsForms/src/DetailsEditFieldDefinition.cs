using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Contains the properties of an (database prefetch) entity field to display on the detail screen
    /// when using the visual layer WINDOWS.FORMS.
    /// </summary>
    public class DetailsEditFieldDefinition : ICloneable
    {
        #region Private members
        private DatabaseColumn _entityField;
        private string _key;
        private string _label;
        private string _displayControl;
        private DetailsEditFieldOptions? _options;
        private int? _width;
        private int? _height;
        private int _position;
        private string _format;
        private string _postText;
        private GetContentEventHandler _getContent;
        private Func<IEnumerable<Object>> _getDataSource;
        private bool _readOnly;
        private Control _editControl;
        private Label _labelControl;
        private LabelPrefixImageType _labelPrefixImage;
        private IGenericUIComponentOptions _controlOptions;

        /// <summary>
        /// Textarea heights are counted in lines, so the estimated character count is clamped to
        /// between 2 and 10 lines of CHARS_PER_LINE characters.
        /// </summary>
        private const int MIN_HEIGHT_TEXTAREA = 2;
        private const int MAX_HEIGHT_TEXTAREA = 10;

        /// <summary>
        /// Plsql fields get a larger range than textareas, clamped to between 3 and 20 lines.
        /// </summary>
        private const int MIN_HEIGHT_PLSQL = 3;
        private const int MAX_HEIGHT_PLSQL = 20;

        /// <summary>
        /// Divisor that turns an estimated character count into a line count, using integer
        /// division, so partial lines are dropped.
        /// </summary>
        private const int CHARS_PER_LINE = 80;
        #endregion

        #region Construction and destruction
        /// <summary>
        /// Default constructor.
        /// </summary>
        public DetailsEditFieldDefinition()
        {
        }

        /// <summary>
        /// Creates a new instance of <see cref="DetailsEditFieldDefinition" />.
        /// 
        /// If the display control is not provided, we got one from the entity field or mapped based on the data type.
        ///
        /// If the label is not provided, we got one from the entity field or the entity field name.
        /// </summary>
        /// <param name="owner">Current execution context.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="entityField">Entity field which value to display. May be null.</param>
        /// <param name="label">Label text to give the field. May be null.</param>
        /// <param name="key">Unique identifier of this column within the group.</param>
        /// <param name="displayControl">Name of the control to display the information in.</param>
        /// <param name="options">Options for the field on the screen.</param>
        /// <param name="width">Optional width in screen coordinates (logical pixels).</param>
        /// <param name="height">Optional height in screen coordinates (logical pixels).</param>
        /// <param name="position">Position on screen in cell groups, starting at 0.</param>
        /// <param name="format">Format to give the value in.</param>
        /// <param name="postText">If provided, this text is shown after the object in the user interface.</param>
        /// <param name="getContent">Delegate to call when the content is needed.</param>
        /// <param name="getDataSource">Provided when this object can only have a few values: an select list or free text combined with select list.</param>
        /// <param name="readOnly">Object cannot be modified when set.</param>
        /// <param name="labelPrefixImageType">Image type to be prefixed to the label.</param>
        /// <param name="controlOptions">Control specific options.</param> 
        public DetailsEditFieldDefinition(
            GlobalState owner,
            ExecutionOptions executionOptions,
            DatabaseColumn entityField,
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
            Func<IEnumerable<Object>> getDataSource,
            bool? readOnly,
            LabelPrefixImageType? labelPrefixImageType,
            IGenericUIComponentOptions controlOptions
            )
        {
            // The column is assigned first because the display control, label and height fallbacks
            // below all read DatabaseColumn.
            DatabaseColumn = entityField;
            Key = key;
            Label = label;

            string dataType;

            // An explicit displayControl always wins. Without one and without a column, the else
            // branch stores the empty or null value as given.
            if (string.IsNullOrEmpty(displayControl) && DatabaseColumn != null)
            {
                DisplayControl = DatabaseColumn.DisplayControl;

                if (string.IsNullOrEmpty(DisplayControl))
                {
                    // The fallback matches lowercase type names exactly. Any other spelling or
                    // casing falls through to "text".
                    dataType = entityField.DotnetDataType;

                    switch (dataType)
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
                            
                        // "float" is listed only for clarity; it is handled the same as the
                        // default and gets a plain text control.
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

            // This must run after DisplayControl is resolved, because the picklist and
            // textwithbutton cases choose the prefix label over the composed label.
            if (DatabaseColumn != null && string.IsNullOrEmpty(Label))
            {
                if (!string.IsNullOrEmpty(DatabaseColumn.LabelSingularPrefix) && 
                    (DisplayControl == "picklist" || DisplayControl == "picklistwithtext" || DisplayControl == "textwithbutton"))
                {
                    // The prefix label is used only when it is non-empty and the control is a
                    // picklist, picklistwithtext or textwithbutton field. Otherwise the composed
                    // label, then the column name, is used.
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
            else
            {
                // Reassigns the label passed in, which is also the path taken without a column. A
                // null or empty label stays as it is.
                Label = label;
            }

            Options = options;
            Width = width;

            // A height given by the caller is never overridden. Only a missing height on a
            // textarea or plsql field backed by a column is estimated.
            if (height == null)
            {
                if (DatabaseColumn != null)
                {
                    dataType = DisplayControl;

                    if (dataType == "textarea" || dataType == "plsql")
                    {
                        // The estimate is the average display length plus two standard deviations,
                        // or plus 2 characters when there is no deviation. For example, an average
                        // of 300 and a deviation of 100 gives 500 characters, 500 / 80 = 6 lines.
                        // A missing average counts as 0, which leaves just the minimum height.
                        int charCount = entityField.DisplayLengthAverage.GetValueOrDefault(0);

                        if (entityField.DisplayLengthSD.HasValue)
                        {
                            charCount += 2 * entityField.DisplayLengthSD.GetValueOrDefault(0);
                        }
                        else
                        {
                            charCount += 2;
                        }

                        if (DisplayControl.Equals("textarea"))
                        {
                            Height =
                                Math.Max(
                                    Math.Min(
                                        charCount / CHARS_PER_LINE,
                                        MAX_HEIGHT_TEXTAREA
                                        ),
                                    MIN_HEIGHT_TEXTAREA
                                    );
                        }
                        else
                        {
                            Height =
                                Math.Max(
                                    Math.Min(
                                        charCount / CHARS_PER_LINE,
                                        MAX_HEIGHT_PLSQL
                                        ),
                                    MIN_HEIGHT_PLSQL
                                    );
                        }
                    }
                    else
                    {
                        // Any other control keeps the null height here, so the height is left to
                        // the layout.
                        Height = height;
                    }
                }
                else
                {
                    Height = height;
                }
            }
            else
            {
                Height = height;
            }

            Position = position;
            Format = format;
            PostText = postText;
            GetContent = getContent;
            GetDataSource = getDataSource;
            // A null readOnly means the field can be edited.
            ReadOnly = readOnly.GetValueOrDefault(false);

            // An explicit image type, including None, takes priority over the one derived from the
            // control.
            if (labelPrefixImageType != null)
            {
                LabelPrefixImage = labelPrefixImageType.GetValueOrDefault();
            }
            else
            {
                switch (DisplayControl)
                {
                    case "emailaddress":
                        
                        LabelPrefixImage = LabelPrefixImageType.Email;
                        break;

                    case "url":
                        
                        LabelPrefixImage = LabelPrefixImageType.Url;
                        break;

                    case "telephone":
                        
                        LabelPrefixImage = LabelPrefixImageType.PhoneWork;
                        break;

                    default:
                        
                        LabelPrefixImage = LabelPrefixImageType.None;
                        break;
                }
            }

            ControlOptions = controlOptions;

            // ControlOptions must be assigned before these checks. A textwithbutton field always
            // needs TextWithButtonOptions, because the type of those options decides which button
            // is shown.
            if (DisplayControl == "textwithbutton")
            {
                // Type of the controloptions automatically defines the button presented.
                if (!(ControlOptions is TextWithButtonOptions))
                {
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgendtn001",
                        "Text with button options must be present when the display control is 'TextWithButton'.");
                }
            }
            else if (DisplayControl == "imagefromurl")
            {
                // For imagefromurl, null options are accepted; only options of another type are
                // rejected.
                if (ControlOptions != null && !(ControlOptions is ImageFromUrlOptions))
                {
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgendtn002",
                        "Image from URL options must be present when the display control is 'ImageFromUrl'.");
                }
            }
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
            private set
            {
                _entityField = value;
            }
        }

        /// <summary>
        /// Optional key for this column.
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
        /// Name of the display control.
        /// </summary>
        public string DisplayControl
        {
            get
            {
                return _displayControl;
            }
            private set
            {
                _displayControl = value;
            }
        }

        /// <summary>
        /// Options on the detail screen.
        /// </summary>
        public DetailsEditFieldOptions? Options
        {
            get
            {
                return _options;
            }
            private set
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
            private set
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
            private set
            {
                _format = value;
            }
        }

        /// <summary>
        /// When not null, this text is added after the value of the control.
        /// </summary>
        public string PostText
        {
            get
            {
                return _postText;
            }
            set
            {
                _postText = value;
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
            private set
            {
                _getContent = value;
            }
        }

        /// <summary>
        /// Non-null only for fields limited to a few values, such as a select list or free text
        /// combined with a select list.
        /// </summary>
        public Func<IEnumerable<Object>> GetDataSource
        {
            get
            {
                return _getDataSource;
            }
            private set
            {
                _getDataSource = value;
            }
        }

        /// <summary>
        /// Readonly object in detail screen.
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                return _readOnly;
            }
            private set
            {
                _readOnly = value;
            }
        }

        /// <summary>
        /// The runtime edit control bound to this definition, set after construction by whoever
        /// builds the screen.
        /// </summary>
        public Control Control
        {
            get
            {
                return _editControl;
            }
            set
            {
                _editControl = value;
            }
        }

        public Label LabelControl
        {
            get
            {
                return _labelControl;
            }
            set
            {
                _labelControl = value;
            }
        }

        /// <summary>
        /// Type of image to show in the left margin.
        /// </summary>
        public LabelPrefixImageType LabelPrefixImage
        {
            get
            {
                return _labelPrefixImage;
            }
            private set
            {
                _labelPrefixImage = value;
            }
        }

        /// <summary>
        /// Options when control is in edit mode.
        /// </summary>
        public IGenericUIComponentOptions ControlOptions
        {
            get
            {
                return _controlOptions;
            }
            private set
            {
                _controlOptions = value;
            }
        }

        /// <summary>
        /// This is a shallow copy: the column, delegates, options and the LabelControl reference
        /// are shared with the original. The edit control is not copied, so the clone starts
        /// without one. The default constructor is used, so no fallback or validation runs again.
        /// </summary>
        public DetailsEditFieldDefinition Clone()
        {
            return new DetailsEditFieldDefinition
            {
                ControlOptions = ControlOptions,
                DisplayControl = DisplayControl,
                DatabaseColumn = DatabaseColumn,
                Format = Format,
                GetContent = GetContent,
                GetDataSource = GetDataSource,
                Height = Height,
                Key = Key,
                Label = Label,
                LabelControl = LabelControl,
                LabelPrefixImage = LabelPrefixImage,
                Options = Options,
                Position = Position,
                PostText = PostText,
                ReadOnly = ReadOnly,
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
