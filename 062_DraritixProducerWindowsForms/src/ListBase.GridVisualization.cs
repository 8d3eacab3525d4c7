/*
 * Turns a set of display column definitions into configured grid columns, and keeps the list's
 * title and read-ahead timer up to date while rows are still arriving. Bound columns are first
 * added to the shared ultraDataSource band and then fetched from the grid's first band by the same
 * key. Unbound columns are added only to the grid band. Each column found in the contained fields
 * is then styled, masked and given an editor according to its display-control string. A column's
 * Tag starts out as its definition, and the filter drop-down handler may later replace it with a
 * cached value dictionary. Title refreshes are throttled while more rows are pending, and a single
 * lazily created 200 ms timer drives read-ahead ticks.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinGrid;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
    public abstract partial class ListBase<T0, T1, T2, EF, R, EI> : AdvancedControl, IDataSourceCollection<T0, T1, T2, EF, R>, IGenericUIComponent, IEventHandlerHelper, IDocument, IListBase, IChangeFunctionSource
    where T0 : EntityCollectionBase<T1>, new()
    where T1 : EntityBase
    where T2 : FactoryBase<T1, T0, EF, R>, new()
    where EF : EntityFieldCollection
    where R : RelationCollection
    where EI : EntityInformation<T1>, new()
    {
        /// <summary>
        /// Overridable row-count threshold with a base value of 2000; derived lists can return a
        /// different number by overriding the getter.
        /// </summary>
        protected virtual long LargeCollectionRowSizingThreshold
        {
            get { return 2000; }
        }

        /// <summary>
        /// Builds one grid column per definition on band 0 of l. Bound columns must end up in
        /// ultraDataSource, because the grid column is looked up by key right after being added
        /// there. A missing field is reported and skipped, but an unknown display control or an
        /// impossible image retype throws and stops the loop. Definitions whose Format is empty get
        /// the default format written back into them.
        /// </summary>
        private void VisualizeGridOnUltraGridCore(UltraGrid l, DisplayColumnDefinitionCollection displayColumnDefinitions, EntityFieldCollection containedFields, string rowDescriptionSourcesCommaSeparated)
        {
            UltraGridBand gridBand = l.DisplayLayout.Bands[0];
            UltraDataSource ds = ultraDataSource;

            // Iteration order does not decide column order, because every column gets its
            // VisiblePosition from the definition's Position.
            foreach ( DisplayColumnDefinition columnDefinition in displayColumnDefinitions.Values )
            {
                DatabaseColumn containedField = null;
                // Only a bound column whose database column name equals its key is checked against
                // containedFields. For unbound columns, or ones whose name differs from the key,
                // containedField stays null, so the column is still created but the
                // display-control styling switch below is skipped.
                if ((columnDefinition.Options & ColumnOptions.Unbound) == ColumnOptions.None &&
                    columnDefinition.DatabaseColumn.Name == columnDefinition.Key &&
                    !containedFields.TryGetField(ownerClass, executionOptionsClass, columnDefinition.Key, out containedField))
                {
                    // The missing field is reported instead of thrown, so the remaining columns
                    // are still built; continue then skips creating a grid column for it.
                    ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, new DraritixSystemException(ownerClass, executionOptionsClass, "itgenlbe002", StringifyFormat.FormatSafe("The field '{0}' cannot be found in list for entity type '{1}'.", columnDefinition.Key, rowDescriptionSourcesCommaSeparated)));

                    continue;
                }

                UltraGridColumn column;
                // Unbound columns exist only on the grid band and get no data-source column, so
                // their values must be supplied by the grid itself.
                if ((columnDefinition.Options & ColumnOptions.Unbound) != ColumnOptions.None)
                {
                    column = gridBand.Columns.Add(columnDefinition.Key);
                }
                else
                {
                    // The field type comes from the database column combined with its display
                    // control; when no type can be determined, the data-source column is added
                    // without one.
                    Type type = null;

                    if (columnDefinition.DatabaseColumn != null)
                    {
                        type = DisplayControlUtility.DetermineFieldType(ownerClass, executionOptionsClass, columnDefinition.DatabaseColumn, columnDefinition.DisplayControl);
                    }

                    if (type != null)
                    {
                        ds.Band.Columns.Add(columnDefinition.Key, type);
                    }
                    else
                    {
                        ds.Band.Columns.Add(columnDefinition.Key);
                    }

                    // Works only if the grid already exposes the data source band's columns; the
                    // indexer is used to get the grid column that mirrors the data-source column
                    // just added.
                    column = gridBand.Columns[columnDefinition.Key];
                }

                column.Header.VisiblePosition = columnDefinition.Position;

                // containedField is non-null only for bound columns that passed the lookup above,
                // so only those get display-control specific styling.
                if (containedField != null)
                {
                    switch (columnDefinition.DisplayControl)
                    {
                        case "checkbox":
                            CheckEditor ce = new CheckEditor();
                            ce.CheckAlign       = ContentAlignment.MiddleCenter;
                            column.Editor       = ce;
                            column.Style        = Infragistics.Win.UltraWinGrid.ColumnStyle.CheckBox;
                            column.GroupByEvaluator = new BooleanGroupByEvaluator(ownerClass, executionOptionsClass);

                            break;
                        case "date":
                        case "datetime":
                            // date and datetime share this branch and differ only in the column
                            // style and the default format chosen below.
                            column.Style        = columnDefinition.DisplayControl == "date" ? Infragistics.Win.UltraWinGrid.ColumnStyle.Date : Infragistics.Win.UltraWinGrid.ColumnStyle.DateTime;
                            column.GroupByEvaluator = new DateTimeGroupByEvaluator(ownerClass, executionOptionsClass);

                            column.CellAppearance.TextHAlign = HAlign.Center;

                            if (string.IsNullOrEmpty(columnDefinition.Format))
                            {
                                // The default format is written back into the definition, so later
                                // uses of the same definition see this format instead of an empty
                                // one. The quotes make the dashes, space and colons literal
                                // separators.
                                columnDefinition.Format = columnDefinition.DisplayControl == "date"
                                    ? "dd'-'MM'-'yyyy"
                                    : "dd'-'MM'-'yyyy' 'HH':'mm':'ss";
                            }

                            // Nullable.Null makes an emptied cell store null rather than an empty
                            // value.
                            column.Nullable = Infragistics.Win.UltraWinGrid.Nullable.Null;
                            column.Format   = columnDefinition.Format;
                            break;
                        case "time":
                            column.Style        = Infragistics.Win.UltraWinGrid.ColumnStyle.Time;
                            column.GroupByEvaluator = new DateTimeGroupByEvaluator(ownerClass, executionOptionsClass);

                            column.CellAppearance.TextHAlign = HAlign.Center;

                            if (string.IsNullOrEmpty(columnDefinition.Format))
                            {
                                columnDefinition.Format = "HH:mm";
                            }

                            column.Nullable = Infragistics.Win.UltraWinGrid.Nullable.Null;
                            column.Format   = columnDefinition.Format;
                            break;
                        case "amount":
                        case "currency":
                            column.Style                = Infragistics.Win.UltraWinGrid.ColumnStyle.Double;
                            column.CellAppearance.TextHAlign = HAlign.Right;

                            // Missing precision or scale default to 15 and 2. For example,
                            // precision 15 with scale 2 gives format N2 and mask {double:-13.2}:
                            // 13 integer digits and 2 decimals.
                            int precision = columnDefinition.DatabaseColumn.Precision ?? 15;
                            int scale     = columnDefinition.DatabaseColumn.Scale ?? 2;

                            // Defaulting must occur at this point, since the scale can be null.
                            if (string.IsNullOrEmpty(columnDefinition.Format))
                            {
                                columnDefinition.Format = StringifyFormat.FormatSafe("N{0}", scale);
                            }

                            // The digit count in an N format overrides the database scale through
                            // the out parameter. Format N4 with precision 10 gives mask
                            // {double:-6.4}. A format such as C2, or a bare N, leaves the column
                            // without an input mask. The leading minus is only added when neither
                            // negative-restricting option is set.
                            if (columnDefinition.Format.StartsWith("N") && int.TryParse(columnDefinition.Format.Replace("N", string.Empty), out scale))
                            {
                                string mask = "{double:"
                                              + (((columnDefinition.Options & (ColumnOptions.NumberDisallowNegative | ColumnOptions.NumberRequirePositive)) == ColumnOptions.None)
                                                  ? "-"
                                                  : "")
                                              + (precision - scale)
                                              + "."
                                              + scale
                                              + "}";
                                // Masks repeat across many columns with the same precision and
                                // scale, so the string may be interned to share one instance.
                                mask   = MemoryUtility.StringInternOptional(mask);
                                column.MaskInput = mask;
                            }

                            column.Format = columnDefinition.Format;
                            break;
                        case "integer":
                            column.Style                = Infragistics.Win.UltraWinGrid.ColumnStyle.Double;
                            column.CellAppearance.TextHAlign = HAlign.Right;

                            // The scale is taken away from the precision before any mask is built.
                            // Precision 10 with scale 2 leaves 8 digits; with the default format
                            // N0 the mask becomes {double:-8.0}, and with defaults only it is
                            // {double:-15.0}.
                            precision = columnDefinition.DatabaseColumn.Precision ?? 15;
                            scale     = columnDefinition.DatabaseColumn.Scale ?? 0;
                            int precisionLeft = 0;

                            precision -= scale;

                            // Defaulting must occur at this point, since the scale can be null.
                            if (string.IsNullOrEmpty(columnDefinition.Format))
                            {
                                columnDefinition.Format = StringifyFormat.FormatSafe("N{0}", precisionLeft);
                            }

                            // An explicit format such as N2 reuses the same precision budget and
                            // splits it. With 8 digits available, N2 yields {double:-6.2}.
                            if (columnDefinition.Format.StartsWith("N") && int.TryParse(columnDefinition.Format.Replace("N", string.Empty), out precisionLeft))
                            {
                                string mask = "{double:"
                                              + (((columnDefinition.Options & (ColumnOptions.NumberDisallowNegative | ColumnOptions.NumberRequirePositive)) == ColumnOptions.None)
                                                  ? "-"
                                                  : "")
                                              + (precision - precisionLeft)
                                              + "."
                                              + precisionLeft
                                              + "}";
                                column.MaskInput = mask;
                            }

                            column.Format = columnDefinition.Format;
                            break;
                        case "percentage":
                            column.Style                = Infragistics.Win.UltraWinGrid.ColumnStyle.Double;
                            column.CellAppearance.TextHAlign = HAlign.Right;

                            // Percentages default to precision 3 and scale 0, giving format N0 and
                            // mask {double:-3.0}, which allows up to three integer digits.
                            precision = columnDefinition.DatabaseColumn.Precision ?? 3;
                            scale     = columnDefinition.DatabaseColumn.Scale ?? 0;

                            // Defaulting must occur at this point, since the scale can be null.
                            if (string.IsNullOrEmpty(columnDefinition.Format))
                            {
                                columnDefinition.Format = StringifyFormat.FormatSafe("N{0}", scale);
                            }

                            if (columnDefinition.Format.StartsWith("N") && int.TryParse(columnDefinition.Format.Replace("N", string.Empty), out scale))
                            {
                                column.MaskInput = "{double:"
                                                   + (((columnDefinition.Options & (ColumnOptions.NumberDisallowNegative | ColumnOptions.NumberRequirePositive)) == ColumnOptions.None)
                                                       ? "-"
                                                       : "")
                                                   + (precision - scale)
                                                   + "."
                                                   + scale
                                                   + "}";
                            }

                            column.Format = columnDefinition.Format;
                            break;
                        case "text":
                        case "textarea":
                        case "plsql":
                        case "telephone":
                        case "emailaddress":
                        case "url":
                            // The cell input length is limited to the database column's character
                            // maximum when one is known; otherwise MaxLength is left unchanged.
                            if (columnDefinition.DatabaseColumn != null && columnDefinition.DatabaseColumn.MaximumLengthCharacters != null)
                            {
                                column.MaxLength = columnDefinition.DatabaseColumn.MaximumLengthCharacters.Value;
                            }

                            if (columnDefinition.DisplayControl == "emailaddress")
                            {
                                // Email addresses are lower-cased as they are typed.
                                column.CharacterCasing = CharacterCasing.Lower;
                            }

                            break;
                        case "icon":
                        case "imagefromurl":
                            column.CellAppearance.ImageHAlign = HAlign.Center;

                            EmbeddableImageRenderer eir = new EmbeddableImageRenderer
                            {
                                ScaleImage           = ScaleImage.Always,
                                DrawBorderShadow = false
                            };

                            // Image columns must hold Image values. An unbound column is retyped.
                            // A bound column of another type is logged and raises itgenlbe003,
                            // which aborts the whole column build.
                            if (column.DataType != typeof(Image))
                            {
                                if (column.IsBound)
                                {
                                    Exception exSystemException = new DraritixSystemException(ownerClass, executionOptionsClass, "itgenlbe003", "Cannot change data type of bound column with key '" + columnDefinition.Key + "' from '" + column.DataType.GetReadableName() + "' to 'Image'.");
                                    AddLogExceptionData(ownerClass, executionOptionsClass, exSystemException);

                                    throw exSystemException;
                                }

                                column.DataType = typeof(Image);
                            }


                            column.Editor = eir;
                            // A fresh Appearance replaces the column's CellAppearance, so only the
                            // centred image alignment set here remains on the cell appearance.
                            Infragistics.Win.Appearance app = new Infragistics.Win.Appearance();
                            app.ImageHAlign  = HAlign.Center;
                            column.CellAppearance = app;

                            break;
                        case "picklist":
                        case "picklistwithtext":
                            object    ds2              = null;
                            string displayMember = null;
                            string valueMember   = null;
                            // A GetDataSource delegate takes precedence over a pick-list factory.
                            // Its value member falls back to the display member when none is
                            // given, so one property can serve as both shown text and stored
                            // value.
                            if (columnDefinition.GetDataSource != null)
                            {
                                ds2        = columnDefinition.GetDataSource.Invoke();
                                displayMember = columnDefinition.PickListDisplayMember;
                                valueMember = string.IsNullOrEmpty(columnDefinition.PickListValueMember)
                                    ? columnDefinition.PickListDisplayMember
                                    : columnDefinition.PickListValueMember;
                            }
                            else if (columnDefinition.PickListFactory != null)
                            {
                                // The factory path requires a value field and throws itgenlbe016
                                // without one. The display field falls back to the value field.
                                if (columnDefinition.PickListValueField == null)
                                {
                                    string message = StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_details_edit_base_picklist_requires_value_field, rowDescriptionSourcesCommaSeparated);
                                    throw new DraritixSystemException(ownerClass, executionOptionsClass, "itgenlbe016", message);
                                }

                                DatabaseColumn displayField = null;

                                if (columnDefinition.PickListDisplayField != null)
                                {
                                    displayField = columnDefinition.PickListDisplayField;
                                }
                                else
                                {
                                    displayField = columnDefinition.PickListValueField;
                                }

                                // The factory path computes member names but leaves ds2 null, so,
                                // like the last branch, it exits at the null check below without a
                                // drop-down.
                                ds2        = null;
                                displayMember = displayField.Name;
                                valueMember = columnDefinition.PickListValueField.Name;
                            }
                            else
                            {
                                ds2        = null;
                                displayMember = null;
                                valueMember = null;
                            }

                            if (ds2 == null)
                            {
                                break;
                            }

                            UltraDropDown ultraDropDown = new UltraDropDown();
                            // The drop-down is bound to the data source first, so its band columns
                            // exist when they are walked below.
                            ultraDropDown.DropDownWidth               = 0;
                            ultraDropDown.SetDataBinding(ds2, null);
                            ultraDropDown.ValueMember                 = valueMember;
                            ultraDropDown.DisplayMember               = displayMember;
                            ultraDropDown.DisplayLayout.ScrollStyle   = ScrollStyle.Immediate;

                            // Every column except the display member is hidden, and headers are
                            // turned off below. The drop-down then shows a plain list of display
                            // texts while the value member supplies the stored value.
                            foreach (UltraGridColumn ugc in ultraDropDown.DisplayLayout.Bands[0].Columns)
                            {
                                if (!string.Equals(ugc.Key, displayMember))
                                {
                                    ugc.Hidden = true;
                                }
                            }

                            ultraDropDown.DisplayLayout.Bands[0].ColHeadersVisible = false;

                            // picklist uses DropDownList, so only listed values can be chosen.
                            // picklistwithtext uses DropDown, which also accepts free text.
                            if (columnDefinition.DisplayControl == "picklist")
                            {
                                column.Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList;
                            }
                            else if (columnDefinition.DisplayControl == "picklistwithtext")
                            {
                                column.Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDown;
                            }

                            column.ValueList = ultraDropDown;

                            break;
                        default:
                            // An unrecognised display control is logged and thrown as itgenlbe010.
                            // This stops the build for all remaining columns, unlike the
                            // missing-field case, which only skips one column.
                            Exception exUnknownDisplayControl = new ValidationException(ownerClass, executionOptionsClass, "itgenlbe010", StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_unknown_displaycontrol_on_listbase, rowDescriptionSourcesCommaSeparated, columnDefinition.DatabaseColumn.Name, columnDefinition.DisplayControl));
                            AddLogExceptionData(ownerClass, executionOptionsClass, exUnknownDisplayControl);

                            throw exUnknownDisplayControl;
                    }
                }

                if (columnDefinition.ReadOnly)
                {
                    // Read-only columns are disabled entirely rather than just made non-editable.
                    column.CellActivation = Activation.Disabled;
                }

                // Columns for the natural key field, or for any field in the natural key set, get
                // fixed headers so they stay visible during horizontal scrolling.
                if (columnDefinition.DatabaseColumn != null &&
                    columnDefinition.DatabaseColumn == containedFields.GetNaturalKeyField(ownerClass, executionOptionsClass))
                {
                    column.Header.Fixed = true;
                }
                else if (columnDefinition.DatabaseColumn != null && containedFields.GetNaturalKeyFields(ownerClass, executionOptionsClass).Contains(columnDefinition.DatabaseColumn))
                {
                    column.Header.Fixed = true;
                }



                // The Tag holds the definition so later handlers can find it. The grouped-value
                // filter handler below replaces this Tag with a value dictionary the first time
                // its drop-down opens.
                column.Tag = columnDefinition;

                // Image columns (icon, imagefromurl) never allow filtering, grouping or summaries,
                // whatever their definition flags say.
                if (!columnDefinition.ShowFilter || columnDefinition.DisplayControl == "icon" || columnDefinition.DisplayControl == "imagefromurl")
                {
                    column.AllowRowFiltering = DefaultableBoolean.False;
                }

                if (!columnDefinition.ShowGroupBy || columnDefinition.DisplayControl == "icon" || columnDefinition.DisplayControl == "imagefromurl")
                {
                    column.AllowGroupBy = DefaultableBoolean.False;
                }

                if (!columnDefinition.ShowSummary || columnDefinition.DisplayControl == "icon" || columnDefinition.DisplayControl == "imagefromurl")
                {
                    column.AllowRowSummaries = AllowRowSummaries.False;
                }

                if (columnDefinition.CustomDataFilter != null)
                {
                    // The definition's custom filter is wrapped so it can be attached to the
                    // column's editor.
                    IEditorDataFilter ief = new CustomDataFilter(columnDefinition.CustomDataFilter, null);

                    // Non-image columns get a new EditorWithText, which replaces any editor set
                    // above, such as a checkbox editor. Image columns keep their renderer, and the
                    // filter is attached to it when present.
                    if (column.DataType != typeof(Image) && column.DataType != typeof(Bitmap))
                    {
                        column.Editor = new EditorWithText();
                    }

                    // Add the custom data filter.
                    if (column.Editor != null)
                    {
                        column.Editor.DataFilter = ief;
                    }
                }

                if (!string.IsNullOrEmpty(columnDefinition.GroupedValueSortSeperator))
                {
                    // One handler is added to the grid for each column with a separator. Every
                    // handler runs for every filter drop-down, and each compares keys so it acts
                    // only on its own column. The lambda captures this iteration's definition.
                    l.BeforeRowFilterDropDown += delegate(object _, BeforeRowFilterDropDownEventArgs evt)
                    {
                        try
                        {
                            if (string.Equals(columnDefinition.Key, evt.Column.Key))
                            {
                                // Then load the value list.
                                if (!string.IsNullOrEmpty(columnDefinition.GroupedValueSortSeperator))
                                {
                                    // The grouped values are computed on first open and cached in
                                    // the column Tag, replacing the definition. Later opens reuse
                                    // the cached dictionary, which the cast below expects to find.
                                    if (evt.Column.Tag == null || evt.Column.Tag is DisplayColumnDefinition)
                                    {
                                        evt.Column.Tag = UltraGridExtensionMethods.groupedValueSort_ColumnFilter(columnDefinition, evt.Column, new GroupedValueSortEventArgs(evt.ValueList, columnDefinition.GroupedValueSortSeperator));
                                    }

                                    Dictionary<string, string> values = (Dictionary<string, string>)evt.Column.Tag;

                                    // Clear previously loaded items.
                                    for (int valueListItemIndex = evt.ValueList.ValueListItems.Count - 1;
                                         valueListItemIndex > 3;
                                         valueListItemIndex--)
                                    {
                                        evt.ValueList.ValueListItems.RemoveAt(valueListItemIndex);
                                    }

                                    if (values != null)
                                    {
                                        // Each grouped value becomes a Contains filter on this
                                        // column and is inserted from index 4 onward in dictionary
                                        // order, directly after the kept entries.
                                        int insertAfterIndex = 4;
                                        foreach (var itemValue in values)
                                        {
                                            FilterCondition fc = new FilterCondition(evt.Column.Band.Columns[evt.Column.Key],
                                                FilterComparisionOperator.Contains,
                                                itemValue.Key);
                                            evt.ValueList.ValueListItems.Insert(insertAfterIndex, fc, itemValue.Key);
                                            insertAfterIndex++;
                                        }
                                    }
                                }
                                else if (evt.Column.DataType == typeof(bool))
                                {
                                    // Translation of values. De-select existing values still not possible.
                                    foreach (ValueListItem item in evt.ValueList.ValueListItems)
                                    {
                                        if (item.DisplayText == bool.FalseString)
                                        {
                                            item.DisplayText = DataContext.Current.Translations.fenladex_no;
                                        }
                                        else if (item.DisplayText == bool.TrueString)
                                        {
                                            item.DisplayText = DataContext.Current.Translations.fenladex_yes;
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception exx)
                        {
                            // Errors are tagged with this list's function code and handled here
                            // rather than escaping from the grid's event.
                            exx.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-exception-gui-module", FunctionCode, false);

                            ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exx);
                        }
                    };
                }

                // Only text-like controls wrap onto several lines; telephone shares their styling
                // branch above but is not made multi-line.
                switch (columnDefinition.DisplayControl)
                {
                    case "emailaddress":
                    case "plsql":
                    case "text":
                    case "textarea":
                    case "url":
                        column.CellMultiLine = DefaultableBoolean.True;
                        break;
                }

                if ((columnDefinition.Options & ColumnOptions.Group) != ColumnOptions.None)
                {
                    // Arguments false and true add the column as an ascending sort that also
                    // groups the rows by this column.
                    gridBand.SortedColumns.Add(column, false, true);
                }
            }
        }

        public bool HasMoreRows
        {
            // Reports false when no collection is loaded yet.
            get { return Collection != null && Collection.HasMoreRows; }
        }

        /// <summary>
        /// While more rows are pending, the title is refreshed at most once per 1000 ms; calls at
        /// 0, 300 and 1200 ms refresh at 0 and 1200. Once fetching ends, or when there is no
        /// collection, every call refreshes, so the final state is always shown.
        /// </summary>
        private void RefreshTitleOptionalRateLimited()
        {
            // At the end of fetching the data, we always want to have a final update.
            if (Collection != null && Collection.HasMoreRows)
            {
                // Prevent many updates in a second.
                if ((DateTime.UtcNow - lastTitleRefreshUtc).TotalMilliseconds < 1000)
                {
                    return;
                }
            }

            // The timestamp moves only when a refresh actually happens, so skipped calls do not
            // push the next refresh further away.
            lastTitleRefreshUtc = DateTime.UtcNow;

            RefreshTitle();
        }

        /// <summary>
        /// The timer is created once and reused, with its Tick handler attached only at creation.
        /// Calling this again just restarts the same 200 ms Windows Forms timer, whose ticks run on
        /// the UI thread.
        /// </summary>
        private void StartQueryDurationReporting()
        {
            if (readAheadTimer == null)
            {
                readAheadTimer = new Timer();
                readAheadTimer.Interval = 200;
                readAheadTimer.Tick += OnReadAheadTimerTick;
            }

            readAheadTimer.Start();
        }


    }
}
