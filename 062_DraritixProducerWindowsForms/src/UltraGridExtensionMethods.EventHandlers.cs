/*
 * Wires keyboard, filter-dropdown and export-menu behaviour for UltraGrid controls through small
 * holder classes whose public fields supply the grid, column and column definition each handler
 * needs; these fields must be set before the handlers run. The filter handler builds a grouped
 * value list once per column, keeps it in the column's Tag, and rebuilds the dropdown from it each
 * time the dropdown opens. The export handlers forward the captured grid to static export and
 * print helpers. A URL-keyed cache list loads from an XML file, keeps only entries whose UTC
 * expiry is still ahead, and writes its values back as a serialized ArrayList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
    public static partial class UltraGridExtensionMethods
    {
        /// <summary>
        /// Turns key presses into grid actions for the grid in ultraGrid, which must be assigned
        /// before HandleKeyDown is called.
        /// </summary>
        private sealed class GridKeyHandler
        {
            public UltraGrid ultraGrid;

            public void HandleKeyDown(object sender1, KeyEventArgs e1)
            {
                // F2, F5 and F10 are only taken over while a cell click selects the cell; under
                // any other click action they reach the grid unhandled.
                var cellClickActionOriginal = ultraGrid.DisplayLayout.Override.CellClickAction;
                if (cellClickActionOriginal == CellClickAction.CellSelect)
                {
                    Keys keys = (Keys)e1.KeyValue;
                    switch (keys)
                    {
                        case Keys.F2:
                            // The two false arguments report Shift and Control as not held, so the
                            // action runs as a plain keystroke.
                            var ifIsPerformed = ultraGrid.PerformAction(UltraGridAction.EnterEditMode, false, false);
                            e1.Handled = true;
                            break;
                        case Keys.F5:
                            var ifIsPerformed1 = ultraGrid.PerformAction(UltraGridAction.ToggleCellSel, false, false);
                            e1.Handled = true;
                            break;
                        case Keys.F10:
                            var ifIsPerformed2 = ultraGrid.PerformAction(UltraGridAction.ToggleRowGroupByBox, false, false);
                            e1.Handled = true;
                            break;
                    }
                }

                // This switch runs whatever the click action is; its keys differ from the first
                // switch's, so one press triggers at most one action, and Handled stops further
                // handling of the key.
                Keys key = (Keys)e1.KeyValue;
                switch (key)
                {
                    case Keys.Insert:
                        var ifIsPerformed1 = ultraGrid.PerformAction(UltraGridAction.AddNewRow, false, false);
                        e1.Handled = true;
                        break;
                    case Keys.Scroll:
                        var ifIsPerformed2 = ultraGrid.PerformAction(UltraGridAction.ExitEditMode, false, false);
                        e1.Handled = true;
                        break;
                    case Keys.Delete:
                        var ifIsPerformed3 = ultraGrid.PerformAction(UltraGridAction.DeleteRows, false, false);
                        e1.Handled = true;
                        break;
                    case Keys.PageDown:
                        // PageDown leaves edit mode as if Shift were held, and PageUp as if
                        // Control were held.
                        var ifIsPerformed4 = ultraGrid.PerformAction(UltraGridAction.ExitEditMode, true, false);
                        e1.Handled = true;
                        break;
                    case Keys.PageUp:
                        var ifIsPerformed5 = ultraGrid.PerformAction(UltraGridAction.ExitEditMode, false, true);
                        e1.Handled = true;
                        break;
                }
            }
        }

        private sealed class ColumnHolder
        {
            public UltraGridColumn column;
        }

        /// <summary>
        /// Rewrites a column's filter dropdown: grouped values for the column named by
        /// columnDefinition, or localized yes/no text for Boolean columns.
        /// </summary>
        private sealed class ColumnFilterState
        {
            public ColumnHolder ColumnHolder;
            public GridKeyHandler GridKeyHandler;
            public ColumnDefinition columnDefinition;

            public void OnBeforeRowFilterDropDown(object sender1, BeforeRowFilterDropDownEventArgs e1)
            {
                // Grouped handling applies only to the defined column and only when a separator is
                // set; in that case a Boolean column skips the yes/no translation below.
                if (!string.IsNullOrEmpty(columnDefinition.GroupedValueSortSeperator) &&
                    columnDefinition.Key == e1.Column.Key)
                {
                    // assume all unique values are equal in all combinations, so only keep first unique values for each value/sortvalue combination.
                    if (e1.Column.Tag == null)
                    {
                        // Built on the first dropdown only; later dropdowns reuse the dictionary
                        // stored in Tag, even if the rows have changed since.
                        e1.Column.Tag = UltraGridExtensionMethods.groupedValueSort_ColumnFilter(columnDefinition, ColumnHolder.column, new GroupedValueSortEventArgs(e1.ValueList, columnDefinition.GroupedValueSortSeperator));
                    }

                    var keyValuePairs = e1.Column.Tag as Dictionary<string,string>;

                    // Counting down to index 1 keeps item 0 and stops RemoveAt from shifting items
                    // still to be visited; with five items it removes 4, 3, 2 and 1.
                    for (var i = e1.ValueList.ValueListItems.Count - 1; i > 0 ; i--)
                    {
                        e1.ValueList.ValueListItems.RemoveAt(i);
                    }
                    if (keyValuePairs != null)
                    {
                        // Insertion starts after the kept item 0, so each dictionary key becomes
                        // one equality filter item in enumeration order, displayed as the key
                        // itself.
                        var index = 1;
                        foreach (var keyValuePair in keyValuePairs)
                        {
                            var filterCondition = new FilterCondition(e1.Column.Band.Columns[e1.Column.Key], FilterComparisionOperator.Equals,
                                                                      keyValuePair.Key);
                            var valueListItem = e1.ValueList.ValueListItems.Insert(index, filterCondition,
                                                                                    keyValuePair.Key);
                            index += 1;
                        }
                    }
                }
                // Select DataType->Display Text when showing the filter dropdown.
                else if (e1.Column.DataType == typeof(Boolean))
                {
                    // Matches the exact "False" and "True" strings from bool, so any other display
                    // text is left unchanged.
                    foreach (var valueListItem in e1.ValueList.ValueListItems)
                    {
                        if (valueListItem.DisplayText == bool.FalseString)
                        {
                            valueListItem.DisplayText = DataContext.Current.Translations.fenladex_no;
                        }
                        else if (valueListItem.DisplayText == bool.TrueString)
                        {
                            valueListItem.DisplayText = DataContext.Current.Translations.fenladex_yes;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Holds the grid that the export and print menu handlers act on.
        /// </summary>
        private sealed class ExportMenuState
        {
            public UltraGrid ultraGrid;

            public void OnExportToExcelClick(object sender, EventArgs e)
            {
                UltraGridExtensionMethods.exportToExcel(ultraGrid);
            }

            public void OnExportToPdfClick(object sender, EventArgs e)
            {
                UltraGridExtensionMethods.exportToPDF(ultraGrid);
            }

            public void OnExportToWordClick(object sender, EventArgs e)
            {
                UltraGridExtensionMethods.exportToWord(ultraGrid);
            }

            public void OnExportToXpsClick(object sender, EventArgs e)
            {
                UltraGridExtensionMethods.exportToXPS(ultraGrid);
            }

            public void OnPrintGridClick(object sender, EventArgs e)
            {
                UltraGridExtensionMethods.printGrid(ultraGrid);
            }
        }
    }

    /// <summary>
    /// A cache with special persistence because instantiating image objects is an expensive operation.
    /// </summary>
    public class UrlLobCacheList :
        Dictionary<string, Draritix.Data.UrlLobCacheElement>,
        System.Xml.Serialization.IXmlSerializable
    {
        public UrlLobCacheList()
        {
        }

        /// <summary>
        /// The cache that the file holds, without the content that has expired; empty when there is no such file.
        /// </summary>
        public static UrlLobCacheList LoadFromFile(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, string file)
        {
            // Starts empty, so a missing file yields an empty cache rather than an error.
            var result = new UrlLobCacheList();

            if (System.IO.File.Exists(file))
            {
                using (var reader = System.Xml.XmlReader.Create(file))
                {
                    // Moves past the declaration and whitespace onto the root element, where
                    // ReadXml expects to start.
                    reader.MoveToContent();
                    result.ReadXml(reader);
                }
            }

            return result;
        }

        #region IXmlSerializable Members

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(
            System.Xml.XmlReader reader)
        {
            Trace.WriteLine(
                string.Format(
                    @"Start de-serialisation of read URL {0}", 
                    new object[1]));

            // The list is serialized as an ArrayList of elements; the extra type lets the
            // serializer read and write those elements inside it.
            var list_type = typeof (System.Collections.ArrayList);

            var xmlSerializer = new System.Xml.Serialization.XmlSerializer(
                list_type,
                new[]
                    {
                        typeof (Draritix.Data.UrlLobCacheElement)
                    }
                );

            // Steps from the enclosing element into its first child, the serialized list.
            reader.Read();
            var xmlList = xmlSerializer.Deserialize(reader) as System.Collections.ArrayList;

            // When the content is not a list, the dictionary is left unchanged.
            if (xmlList == null)
            {
                return;
            }

            // One timestamp for the whole load, so every entry is judged against the same instant;
            // an entry expiring exactly now counts as expired.
            var now = DateTime.UtcNow;

            var added = 0;
            var addedSize = 0;
            var expired = 0;
            var expiredSize = 0;
            foreach (Draritix.Data.UrlLobCacheElement e in xmlList)
            {
                if (e.ExpirationDateUtc > now)
                {
                    // Keyed by Url, because WriteXml stores only values and the key has to be
                    // rebuilt from each element.
                    Draritix.Data.ExtensionMethods.AddSafe(
                        this,
                        e.Url,
                        e);
                    added++;
                    // Size counts bytes of Content, so each element needs non-null Content here.
                    addedSize += e.Content.Length;

                    Trace.WriteLine(string.Format(@"Loaded {0:N0} '{1}' with length {2:N0} from cache, which expires at {3:yyyy-MM-dd HH:mm:ss}",
                        added, e.Url, e.Content.Length, e.ExpirationDateUtc));
                }
                else
                {
                    expired++;
                    expiredSize += e.Content.Length;
                    Trace.WriteLine(string.Format(@"Did not load {0:N0} '{1}' with length {2:N0} from cache, which expired at {3:yyyy-MM-dd HH:mm:ss}",
                        expired, e.Url, e.Content.Length, e.ExpirationDateUtc));
                }
            }

            // Summary line; for example, three live entries of 100 bytes and one expired entry of
            // 50 bytes gives added 3, 300 bytes, lost 1, 50 bytes.
            Trace.WriteLine(string.Format(@"Added {0:N0}, {1:N0} bytes, lost {2:N0}, {3:N0} bytes since those expired during loading from cache.",
                added, addedSize, expired, expiredSize));
        }

        public void WriteXml(
            System.Xml.XmlWriter writer
            )
        {
            var list_type = typeof (System.Collections.ArrayList);

            var xmlSerializer = new System.Xml.Serialization.XmlSerializer(
                list_type,
                new[]
                    {
                        typeof (Draritix.Data.UrlLobCacheElement)
                    }
                );

            // Only values are copied; keys are restored from each element's Url when read back.
            var root = new System.Collections.ArrayList(Values);

            xmlSerializer.Serialize(writer, root);
        }

        #endregion


        public int ContentSize
        {
            // Total bytes over all entries, 0 for an empty cache; each entry needs non-null
            // Content.
            get { return this.Values.Sum(x => x.Content.Length);  }
        }
    }

    public class UrlLobCacheElement
    {
        /// <summary>
        /// A public parameterless constructor lets XmlSerializer create instances.
        /// </summary>
        public UrlLobCacheElement()
        {
        }

        public string Url
        {
            get;
            set;
        }

        public byte[] Content
        {
            get;
            set;
        }

        public DateTime ExpirationDate
        {
            get;
            set;
        }
    }
}
