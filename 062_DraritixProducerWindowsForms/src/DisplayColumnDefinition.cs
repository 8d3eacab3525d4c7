/*
 * Describes one display column and derives whatever the caller leaves out from its DatabaseColumn:
 * key, display control, label, position, mandatory and read-only flags, and a pixel width. The
 * constructor must choose DisplayControl before it computes the width, because
 * GetMinimumWidthForDisplayControl reads it to set the lower bound. Clone copies the finished
 * values through the parameterless constructor, so nothing is derived again. GetToolTipText builds
 * hover text from the column's documentation and example, translated by default.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;
using Draritix.Data;
using System.Drawing;

namespace Draritix.Producer.Windows.Forms
{
    public class DisplayColumnDefinition
    {
        /// <summary>
        /// Width rules: estimated characters times 6 pixels, rounded up to a multiple of 10, never
        /// below the control's minimum and never above 300 pixels.
        /// </summary>
        private const int WidthPerCharacter = 6;
        /// <summary>
        /// Character estimate used when nothing better is known: either there is no column, or the
        /// column's data type is not covered by the estimate switch.
        /// </summary>
        private const int DefaultMinimumWidthInCharacters = 10;
        private const int RoundWidthToMultipleOf = 10;
        private const int MaximumWidth = 300;

        /// <summary>
        /// Leaves every property at its default; Clone uses it and then sets each value itself.
        /// </summary>
        public DisplayColumnDefinition()
        {
        }

        public DisplayColumnDefinition(
            DatabaseColumn entityField,
            string key,
            string label,
            string displayControl,
            int? width,
            ColumnOptions? options,
            int position,
            string format,
            bool? mandatory,
            bool showFilter,
            bool showGroupBy,
            bool showSummary,
            CustomDataFilterEventHandler customDataFilter,
            string groupedValueSortSeperator,
            Type customDataType,
            Func<IEnumerable<object>> getDataSource,
            IFactory pickListFactory,
            string pickListDisplayMember,
            string pickListValueMember,
            DatabaseColumn pickListDisplayField,
            DatabaseColumn pickListValueField,
            DatabaseColumn pickListImageField,
            GetListQueryObjectEventHandler getPickListQueryObject,
            DatabaseColumn imageEntityField,
            Image emptyImage,
            bool? readOnly)
        {
            this.DatabaseColumn = entityField;
            this.Label = label;
            // With a column and no key, the column's name becomes the key. Otherwise the given key
            // is used even when it is null, and a null or empty key keeps the collection's Add
            // from storing the definition.
            if (DatabaseColumn != null && key == null)
            {
                Key = DatabaseColumn.Name;
            }
            else
            {
                Key = key;
            }

            // An explicit control wins. Without one, the column's own DisplayControl is used, and
            // only when that is empty too is the control chosen from the data type name. The
            // switch compares exact lowercase strings, so a type such as "Int32" falls to the
            // default branch, which picks "picklist" only when a pick list factory is given.
            // Without a column, displayControl is stored as is, even when null.
            if (DatabaseColumn != null && string.IsNullOrEmpty(displayControl))
            {
                if (!string.IsNullOrEmpty(DatabaseColumn.DisplayControl))
                {
                    DisplayControl = DatabaseColumn.DisplayControl;
                }
                else
                {
                    switch (DatabaseColumn.DotnetDataType)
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

                        default:
                            if (pickListFactory != null)
                            {
                                DisplayControl = "picklist";
                            }
                            else
                            {
                                DisplayControl = "text";
                            }
                            break;
                    }
                }
            }
            else
            {
                DisplayControl = displayControl;
            }

            // Label fallback order: the singular prefix for pick list and text-with-button
            // controls, then the composed singular label, then the cleaned-up column name. For
            // example, "Order_Total()" becomes "Order Total".
            if (DatabaseColumn != null && string.IsNullOrEmpty(Label))
            {
                if (!string.IsNullOrEmpty(DatabaseColumn.LabelSingularPrefix) &&
                    (DisplayControl == "picklist" ||
                     DisplayControl == "picklistwithtext" ||
                     DisplayControl == "textwithbutton"))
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
                    if (!string.IsNullOrEmpty(Label))
                    {
                        if (Label.EndsWith("()"))
                        {
                            Label = Label.Substring(0, Label.Length - 2);
                        }
                        Label = Label.Replace("_", " ");
                    }
                }
            }
            else
            {
                Label = label;
            }

            this.Options = options;
            // Position 0 counts as unset when a column exists, so the column's DisplayOrder is
            // used if it has one; any other position is kept as given.
            if (position == 0 && entityField != null)
            {
                if (entityField.DisplayOrder.HasValue)
                {
                    Position = entityField.DisplayOrder.Value;
                }
                else
                {
                    Position = position;
                }
            }
            else
            {
                Position = position;
            }

            this.Format = format;
            // When not given, Mandatory is the inverse of the column's Nullable: Nullable false
            // gives true, and Nullable null leaves Mandatory null.
            if (!mandatory.HasValue && DatabaseColumn != null)
            {
                Mandatory = (DatabaseColumn.Nullable.HasValue ? (bool?)!DatabaseColumn.Nullable.Value : (bool?)null);
            }
            else
            {
                Mandatory = mandatory;
            }

            this.ShowFilter = showFilter;
            this.ShowGroupBy = showGroupBy;
            this.ShowSummary = showSummary;
            this.CustomDataFilter = customDataFilter;
            this.GroupedValueSortSeperator = groupedValueSortSeperator;
            this.GetDataSource = getDataSource;
            this.PickListFactory = pickListFactory;
            this.PickListDisplayMember = pickListDisplayMember;
            this.PickListValueMember = pickListValueMember;
            this.PickListDisplayField = pickListDisplayField;
            this.PickListValueField = pickListValueField;
            this.GetPickListQueryObject = getPickListQueryObject;
            this.PickListImageField = pickListImageField;
            this.ImageEntityField = imageEntityField;
            this.EmptyImage = emptyImage;
            // An unset read-only flag becomes true when the column does not influence inserts or
            // is not user changeable. With neither a flag nor a column, the definition ends up
            // read-only.
            if (!readOnly.HasValue && DatabaseColumn != null)
            {
                readOnly = !DatabaseColumn.InfluencesInsert || !DatabaseColumn.UserChangeable;
            }
            this.ReadOnly = readOnly ?? true;

            int newWidth;
            // Width estimate in characters: the average display length plus two standard
            // deviations, or plus 2 when there is no deviation. Without an average, it is a guess
            // from the data type and, for strings, from words in the field name.
            if (!width.HasValue)
            {
                int estimatedLength;
                if (entityField != null)
                {
                    if (entityField.DisplayLengthAverage.HasValue)
                    {
                        estimatedLength = entityField.DisplayLengthAverage.Value;
                        if (entityField.DisplayLengthSD.HasValue)
                        {
                            estimatedLength += (2 * entityField.DisplayLengthSD.Value);
                        }
                        else
                        {
                            estimatedLength += 2;
                        }
                    }
                    else
                    {
                        switch (entityField.DotnetDataType)
                        {
                            case "int16":
                            case "uint16":
                                estimatedLength = 6;
                                break;
                            case "datetime":
                                estimatedLength = 6 * 3;
                                break;
                            case "float":
                            case "double":
                            case "decimal":
                                estimatedLength = 15;
                                break;
                            case "char":
                                estimatedLength = 2;
                                break;
                            case "guid":
                                estimatedLength = 36;
                                break;
                            case "string":
                                // Name checks ignore case and run in order, so a field called
                                // "NAME_NOTES" gets 80 from the first test.
                                if (entityField.Name.IndexOf("NOTES", StringComparison.OrdinalIgnoreCase) != -1 ||
                                    entityField.Name.IndexOf("COMMENT", StringComparison.OrdinalIgnoreCase) != -1)
                                {
                                    estimatedLength = 80;
                                }
                                else if (entityField.Name.IndexOf("DESCRIPTION", StringComparison.OrdinalIgnoreCase) != -1 ||
                                    entityField.Name.IndexOf("NAME", StringComparison.OrdinalIgnoreCase) != -1 ||
                                    entityField.Name.IndexOf("ADDRESS", StringComparison.OrdinalIgnoreCase) != -1)
                                {
                                    estimatedLength = 40;
                                }
                                else
                                {
                                    estimatedLength = 20;
                                }
                                break;
                            default:
                                estimatedLength = DefaultMinimumWidthInCharacters;
                                break;
                        }
                    }
                }
                else
                {
                    estimatedLength = DefaultMinimumWidthInCharacters;
                }


                // The estimate is capped by the column's maximum character length when that is
                // known; without a column or a length, the cap equals the estimate and changes
                // nothing.
                var maxLength = DatabaseColumn?.MaximumLengthCharacters
                    ?? estimatedLength;

                estimatedLength = Math.Min(maxLength, estimatedLength);

                // Example: an average of 7 with a deviation of 3 gives 13 characters, which is 78
                // pixels, rounded up to 80. A string field named "CUSTOMER_NAME" with maximum
                // length 30 gives min(30, 40) = 30 characters, which is 180 pixels, already a
                // multiple of 10.
                var baseWidth = estimatedLength * WidthPerCharacter;
                if (baseWidth % RoundWidthToMultipleOf != 0)
                {
                    baseWidth = baseWidth + RoundWidthToMultipleOf - baseWidth % RoundWidthToMultipleOf;
                }

                newWidth = baseWidth;
            }
            else
            {
                newWidth = width.Value;
            }

            // An explicit width is clamped too: 500 becomes 300, and 20 for a "datetime" control
            // becomes 120.
            Width = Math.Min(MaximumWidth, Math.Max(newWidth, GetMinimumWidthForDisplayControl()));
        }

        /// <summary>
        /// Minimum pixel width for each display control name; unknown or null controls get 60. It
        /// reads DisplayControl, so it gives the right bound only after that property is set.
        /// </summary>
        private int GetMinimumWidthForDisplayControl()
        {
            switch (DisplayControl)
            {
                case "amount":
                case "currency":
                    return 100;

                case "checkbox":
                    return 80;

                case "color":
                    return 60;

                case "date":
                    return 80;

                case "datetime":
                    return 120;

                case "emailaddress":
                    return 200;

                case "file":
                    return 60;

                case "icon":
                    return 40;

                case "imagefromurl":
                    return 40;

                case "integer":
                    return 100;

                case "percentage":
                    return 100;

                case "picklist":
                case "picklistwithtext":
                    return 100;

                case "plsql":
                    return 60;

                case "telephone":
                    return 100;

                case "text":
                    return 60;

                case "textarea":
                    return 60;

                case "textwithbutton":
                    return 60;

                case "time":
                    return 50;

                case "url":
                    return 60;

                default:
                    return 60;
            }
        }

        public string Key { get; set; }
        public DatabaseColumn DatabaseColumn { get; set; }

        // Label
        public string Label { get; set; }
        public string DisplayControl { get; set; }
        public ColumnOptions? Options { get; set; }
        public int Width { get; set; }
        public int Position { get; set; }

        public string Format { get; set; }
        public bool? Mandatory { get; set; }
        public bool ShowFilter { get; set; }
        public bool ShowGroupBy { get; set; }
        public bool ShowSummary { get; set; }
        public CustomDataFilterEventHandler CustomDataFilter { get; set; }
        public string GroupedValueSortSeperator { get; set; }
        public Func<IEnumerable<object>> GetDataSource { get; set; }
        public IFactory PickListFactory { get; set; }
        public string PickListDisplayMember { get; set; }
        public string PickListValueMember { get; set; }
        public DatabaseColumn PickListDisplayField { get; set; }
        public DatabaseColumn PickListValueField { get; set; }
        public GetListQueryObjectEventHandler GetPickListQueryObject { get; set; }
        public DatabaseColumn PickListImageField { get; set; }
        public DatabaseColumn ImageEntityField { get; set; }
        public Image EmptyImage { get; set; }
        public bool ReadOnly { get; set; }

        /// <summary>
        /// Copies each property value into a new definition; reference values such as
        /// DatabaseColumn, EmptyImage, the factory and the delegates are shared with the original,
        /// not duplicated. Width and Position are copied as already computed, without the
        /// constructor's derivation.
        /// </summary>
        public DisplayColumnDefinition Clone()
        {
            return new DisplayColumnDefinition
            {
                CustomDataFilter = this.CustomDataFilter,
                DisplayControl = this.DisplayControl,
                EmptyImage = this.EmptyImage,
                DatabaseColumn = this.DatabaseColumn,
                Format = this.Format,
                GetDataSource = this.GetDataSource,
                GetPickListQueryObject = this.GetPickListQueryObject,
                GroupedValueSortSeperator = this.GroupedValueSortSeperator,
                ImageEntityField = this.ImageEntityField,
                Key = this.Key,
                Label = this.Label,
                Mandatory = this.Mandatory,
                Options = this.Options,
                PickListDisplayField = this.PickListDisplayField,
                PickListDisplayMember = this.PickListDisplayMember,
                PickListFactory = this.PickListFactory,
                PickListValueField = this.PickListValueField,
                PickListValueMember = this.PickListValueMember,
                PickListImageField = this.PickListImageField,
                Position = this.Position,
                ReadOnly = this.ReadOnly,
                ShowFilter = this.ShowFilter,
                ShowGroupBy = this.ShowGroupBy,
                ShowSummary = this.ShowSummary,
                Width = this.Width
            };
        }

        /// <summary>
        /// Builds hover text from the column's Documentation and Example. It returns null without a
        /// column or when both are empty, and only the non-empty one when just one exists, passed
        /// through translation unless translate is false.
        /// </summary>
        public string GetToolTipText(GlobalState owner,
            ExecutionOptions executionOptions, bool translate = true)
        {
            string result = null;

            if (this.DatabaseColumn != null)
            {
                bool toolTipContainsExample = !string.IsNullOrEmpty(this.DatabaseColumn.Example);
                bool toolTipContainsDocumentation = !string.IsNullOrEmpty(this.DatabaseColumn.Documentation);

                if (!toolTipContainsExample && !toolTipContainsDocumentation)
                {
                    return result;
                }
                else if (!toolTipContainsExample)
                {
                    if (!translate)
                    {
                        return this.DatabaseColumn.Documentation;
                    }

                    return Draritix.Basics.Helpers.Translations.GetTranslation(owner, executionOptions, this.DatabaseColumn.Documentation);
                }
                else if (!toolTipContainsDocumentation)
                {
                    if (!translate)
                    {
                        return this.DatabaseColumn.Example;
                    }

                    return Draritix.Basics.Helpers.Translations.GetTranslation(owner, executionOptions, this.DatabaseColumn.Example);
                }
                else
                {
                    string doc;
                    string ex;
                    if (translate)
                    {
                        doc = Draritix.Basics.Helpers.Translations.GetTranslation(owner, executionOptions, this.DatabaseColumn.Documentation);
                        ex = Draritix.Basics.Helpers.Translations.GetTranslation(owner, executionOptions, this.DatabaseColumn.Example);
                    }
                    else
                    {
                        doc = this.DatabaseColumn.Documentation;
                        ex = this.DatabaseColumn.Example;
                    }

                    // When both texts exist, the translated or raw pieces are joined. They go on
                    // separate lines if either contains a line break. Otherwise they are joined
                    // after a space when the documentation ends in a period, and after a comma and
                    // space when it does not. For example, "Customer code." and "C-001" give
                    // "Customer code. C-001", while "Customer code" gives "Customer code, C-001".
                    return doc.Contains('\r')
                           || doc.Contains('\n')
                           || ex.Contains('\r')
                           || ex.Contains('\n')
                        ? Draritix.Basics.StringifyFormat.FormatSafe("{0}{1}{2}", doc, Environment.NewLine, ex)
                        : doc.EndsWith(".")
                            ? StringifyFormat.FormatSafe("{0} {1}", doc, ex)
                            : StringifyFormat.FormatSafe("{0}, {1}", doc, ex);
                }
            }

            return result;
        }
    }
}
