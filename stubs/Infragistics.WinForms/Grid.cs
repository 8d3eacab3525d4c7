// Stand-in for the Infragistics UltraGrid (not served by any registry): the grid, its layout, bands, columns, rows and
// cells with the members that 062 and 063 call, written from their callers and shown through a DataGridView. The grid
// binds a list, a DataTable or an UltraDataSource; raises InitializeLayout and InitializeRow; sorts on a header click
// or through SortedColumns, groups rows by the columns sorted with group-by in the OutlookGroupBy view style; keeps the
// active row and the selection; saves and loads a layout as XML; and hands the row selectors to its creation filter.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Infragistics.Win.UltraWinDataSource;

namespace Infragistics.Win.UltraWinGrid
{
    /// <summary>
    /// Models the grid as a layout that holds bands, each with columns, sorted columns and column
    /// filters. A row wraps a list object: an UltraDataRow, a bound object read through a column's
    /// property descriptor, or values kept per column when neither applies. A cell's text comes
    /// from its column's value list, editor and format, in that order. Group-by rows hold rows of
    /// their own, and RowsCollection walks through them down to the data rows that the filters let
    /// pass. Selection, activation and scrolling are calls on the grid object, and layouts copy,
    /// save and load column settings and sorts.
    /// </summary>
    public class UltraGridOverride
    {
        public AllowAddNew AllowAddNew { get; set; }
        public CellClickAction CellClickAction { get; set; }
        public DefaultableBoolean AllowUpdate { get; set; }
        public DefaultableBoolean AllowDelete { get; set; }
        public DefaultableBoolean AllowRowFiltering { get; set; }
        public DefaultableBoolean AllowGroupBy { get; set; }
        public DefaultableBoolean CellMultiLine { get; set; }
        public DefaultableBoolean RowSelectors { get; set; }
        public SelectType SelectTypeRow { get; set; }
        public SelectType SelectTypeCol { get; set; }
        public SelectType SelectTypeCell { get; set; }
        public HeaderClickAction HeaderClickAction { get; set; }
        public AllowRowSummaries AllowRowSummaries { get; set; }
        public AllowColSizing AllowColSizing { get; set; }
        public AllowMultiCellOperation AllowMultiCellOperations { get; set; }
        public RowSelectorHeaderStyle RowSelectorHeaderStyle { get; set; }
        public int RowSelectorWidth { get; set; }
        public TipStyle TipStyleCell { get; set; }
        public RowSizing RowSizing { get; set; }
        public ColumnAutoSizeMode ColumnAutoSizeMode { get; set; }
        public Appearance RowSelectorAppearance { get; } = new Appearance();
        public Appearance HeaderAppearance { get; } = new Appearance();
        public Appearance RowAppearance { get; } = new Appearance();
        public Appearance CellAppearance { get; } = new Appearance();
        public Appearance ActiveRowAppearance { get; } = new Appearance();
        public Appearance SelectedRowAppearance { get; } = new Appearance();

        internal void CopyFrom(UltraGridOverride other)
        {
            foreach (var property in typeof(UltraGridOverride).GetProperties())
                if (property.CanWrite)
                    property.SetValue(this, property.GetValue(other));
        }
        public RowSelectorNumberStyle RowSelectorNumberStyle { get; set; }
    }

    public class GroupByBox
    {
        public string Prompt { get; set; }
        public bool Hidden { get; set; }
    }

    /// <summary>The grid's layout: its bands and the settings over them; saved and loaded as XML.</summary>
    public class UltraGridLayout
    {
        internal UltraGridLayout(UltraGrid grid)
        {
            Grid = grid;
            Bands = new BandsCollection(this);
        }

        public UltraGrid Grid { get; }
        public BandsCollection Bands { get; }
        public BandsCollection BandsSerializer => Bands;
        public UltraGridOverride Override { get; } = new UltraGridOverride();
        public Appearance Appearance { get; } = new Appearance();
        public AppearancesCollection Appearances { get; } = new AppearancesCollection();
        public ValueListsCollection ValueLists { get; } = new ValueListsCollection();
        public GroupByBox GroupByBox { get; } = new GroupByBox();
        public ViewStyle ViewStyle { get; set; }
        public ViewStyleBand ViewStyleBand { get; set; }
        public DefaultableBoolean CaptionVisible { get; set; }
        public bool UseFixedHeaders { get; set; }
        public ScrollStyle ScrollStyle { get; set; }
        public ScrollBounds ScrollBounds { get; set; }
        public AutoFitStyle AutoFitStyle { get; set; }
        public int MaxRowScrollRegions { get; set; }
        public int MaxColScrollRegions { get; set; }
        public string ClipboardCellDelimiter { get; set; } = "\t";
        public string ClipboardCellSeparator { get; set; } = "\t";
        public string ClipboardRowSeparator { get; set; } = Environment.NewLine;
        public UIElement UIElement => Grid?.GetMainElement();

        public void PerformAutoResizeColumns(bool sizeHiddenColumns, PerformAutoSizeType type)
        {
            // Both arguments are ignored in this stub, unlike Infragistics, which uses them to
            // choose the columns and the rows that the sizing is measured on.
            Grid?.AutoResizeColumns();
        }

        /// <summary>Takes the column settings (caption, width, visibility, order, sorting) and the overrides of another layout.</summary>
        public void CopyFrom(UltraGridLayout source)
        {
            if (source == null)
                return;
            // The override's appearances have no setter, so this copy skips them in this stub,
            // unlike Infragistics, whose layout copy takes appearances too.
            Override.CopyFrom(source.Override);
            ViewStyle = source.ViewStyle;
            ViewStyleBand = source.ViewStyleBand;
            AutoFitStyle = source.AutoFitStyle;
            for (int i = 0; i < source.Bands.Count && i < Bands.Count; i++)
                Bands[i].CopySettingsFrom(source.Bands[i]);
            Grid?.Refresh();
        }

        /// <summary>
        /// The categories are ignored in this stub, unlike Infragistics, which copies only the
        /// parts of the layout they name.
        /// </summary>
        public void CopyFrom(UltraGridLayout source, PropertyCategories categories) => CopyFrom(source);

        public UltraGridLayout Clone()
        {
            var copy = new UltraGridLayout(null);
            foreach (UltraGridBand band in Bands)
            {
                var bandCopy = copy.Bands.Add(band.Key);
                foreach (UltraGridColumn column in band.Columns)
                    bandCopy.Columns.Add(column.Key, column.Header.Caption).DataType = column.DataType;
                bandCopy.CopySettingsFrom(band);
            }
            copy.Override.CopyFrom(Override);
            copy.ViewStyle = ViewStyle;
            copy.ViewStyleBand = ViewStyleBand;
            copy.AutoFitStyle = AutoFitStyle;
            return copy;
        }

        /// <summary>
        /// The categories are ignored in this stub, unlike Infragistics, which clones only the
        /// parts of the layout they name.
        /// </summary>
        public UltraGridLayout Clone(PropertyCategories categories) => Clone();

        public void SaveAsXml(string fileName)
        {
            using (var stream = File.Create(fileName))
                SaveAsXml(stream);
        }

        /// <summary>
        /// Writes only the view style band and each column's key, width, visibility, position,
        /// caption and sort, in an XML layout of this stub's own, unlike Infragistics, which saves
        /// the whole layout in a serialized form of its own.
        /// </summary>
        public void SaveAsXml(Stream stream) => ToXml().Save(stream);

        /// <summary>
        /// In these overloads the categories are ignored in this stub, unlike Infragistics, which
        /// saves or loads only the parts of the layout they name.
        /// </summary>
        public void SaveAsXml(Stream stream, PropertyCategories categories) => SaveAsXml(stream);

        public void SaveAsXml(string fileName, PropertyCategories categories) => SaveAsXml(fileName);

        public void LoadFromXml(string fileName)
        {
            using (var stream = File.OpenRead(fileName))
                LoadFromXml(stream);
        }

        public void LoadFromXml(Stream stream) => FromXml(XDocument.Load(stream));

        public void LoadFromXml(Stream stream, PropertyCategories categories) => LoadFromXml(stream);

        public void LoadFromXml(string fileName, PropertyCategories categories) => LoadFromXml(fileName);

        public void Load(Stream stream, PropertyCategories categories) => LoadFromXml(stream);

        public void Save(Stream stream, PropertyCategories categories) => SaveAsXml(stream);

        // Rows are read as the grid asks for them or all at once; the stand-in's grid holds its rows either way.
        public LoadStyle LoadStyle { get; set; }

        internal XDocument ToXml()
        {
            return new XDocument(new XElement("Layout",
                new XAttribute("ViewStyleBand", ViewStyleBand),
                Bands.Cast<UltraGridBand>().Select(band => new XElement("Band", new XAttribute("Key", band.Key ?? ""),
                    band.Columns.Cast<UltraGridColumn>().Select(c => new XElement("Column",
                        new XAttribute("Key", c.Key),
                        new XAttribute("Width", c.Width),
                        new XAttribute("Hidden", c.Hidden),
                        new XAttribute("VisiblePosition", c.Header.VisiblePosition),
                        new XAttribute("Caption", c.Header.Caption ?? ""))),
                    band.SortedColumns.Cast<UltraGridColumn>().Select(c => new XElement("Sort",
                        new XAttribute("Key", c.Key),
                        new XAttribute("Descending", c.SortIndicator == SortIndicator.Descending),
                        new XAttribute("GroupBy", c.IsGroupByColumn)))))));
        }

        internal void FromXml(XDocument document)
        {
            var root = document.Root;
            if (Enum.TryParse((string)root.Attribute("ViewStyleBand"), out ViewStyleBand viewStyleBand))
                ViewStyleBand = viewStyleBand;
            int bandIndex = 0;
            foreach (var bandElement in root.Elements("Band"))
            {
                if (bandIndex >= Bands.Count)
                    break;
                var band = Bands[bandIndex++];
                foreach (var columnElement in bandElement.Elements("Column"))
                {
                    var column = band.Columns[(string)columnElement.Attribute("Key")];
                    if (column == null)
                        continue;
                    column.Width = (int)columnElement.Attribute("Width");
                    column.Hidden = (bool)columnElement.Attribute("Hidden");
                    column.Header.VisiblePosition = (int)columnElement.Attribute("VisiblePosition");
                    column.Header.Caption = (string)columnElement.Attribute("Caption");
                }
                band.SortedColumns.Clear();
                foreach (var sortElement in bandElement.Elements("Sort"))
                {
                    var column = band.Columns[(string)sortElement.Attribute("Key")];
                    if (column != null)
                        band.SortedColumns.Add(column, (bool)sortElement.Attribute("Descending"), (bool)sortElement.Attribute("GroupBy"));
                }
            }
            Grid?.Refresh();
        }
    }

    public enum PerformAutoSizeType { None, VisibleRows, AllRowsInBand }
    public enum LoadStyle { PreloadRows, LoadOnDemand }

    [Flags]
    public enum PropertyCategories { All = -1, Bands = 1, Groups = 2, SortedColumns = 4, ColumnFilters = 8, General = 16, HiddenColumns = 32, Nested = 64, SortIndicators = 128, Sorting = 256, Style = 512, Summary = 1024 }

    public class BandsCollection : IEnumerable<UltraGridBand>
    {
        private readonly List<UltraGridBand> bands = new List<UltraGridBand>();
        private readonly UltraGridLayout layout;

        internal BandsCollection(UltraGridLayout layout) { this.layout = layout; }

        public int Count => bands.Count;
        /// <summary>The band at the position; the first band is there before the grid is bound, as the layout's settings are made first.</summary>
        public UltraGridBand this[int index] => index == 0 && bands.Count == 0 ? Add("Band 0") : bands[index];
        /// <summary>
        /// A key that no band has gives null in this stub, unlike Infragistics, which throws.
        /// </summary>
        public UltraGridBand this[string key] => bands.FirstOrDefault(b => b.Key == key);

        public UltraGridBand Add(string key)
        {
            var band = new UltraGridBand(layout, key, bands.Count);
            bands.Add(band);
            return band;
        }

        /// <summary>Adds the band (or, for a layout copy, takes the settings of an equal band).</summary>
        public void Add(UltraGridBand band, bool addRelations, bool addFields)
        {
            var own = this[band.Key] ?? Add(band.Key);
            foreach (UltraGridColumn column in band.Columns)
                if (!own.Columns.Exists(column.Key))
                    own.Columns.Add(column.Key, column.Header.Caption).DataType = column.DataType;
            own.CopySettingsFrom(band);
        }

        /// <summary>Adds a band that a designer set up (its columns and settings).</summary>
        public void Add(UltraGridBand band) => Add(band, false, false);

        internal void Clear() => bands.Clear();

        public IEnumerator<UltraGridBand> GetEnumerator() => bands.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => bands.GetEnumerator();
    }

    public class ColumnFilter
    {
        public FilterConditionsCollection FilterConditions { get; } = new FilterConditionsCollection();
    }

    public enum FilterComparisionOperator { Equals, NotEquals, Contains, DoesNotContain, StartsWith, LessThan, GreaterThan, Like }
    public enum FilterLogicalOperator { And, Or }

    public class FilterCondition
    {
        public FilterCondition(FilterComparisionOperator comparisionOperator, object compareValue) { ComparisionOperator = comparisionOperator; CompareValue = compareValue; }
        public FilterComparisionOperator ComparisionOperator { get; }
        public object CompareValue { get; }

        internal bool Matches(object value)
        {
            string text = Convert.ToString(value, CultureInfo.CurrentCulture) ?? "";
            string compare = Convert.ToString(CompareValue, CultureInfo.CurrentCulture) ?? "";
            switch (ComparisionOperator)
            {
                case FilterComparisionOperator.Equals: return string.Equals(text, compare, StringComparison.CurrentCultureIgnoreCase);
                case FilterComparisionOperator.NotEquals: return !string.Equals(text, compare, StringComparison.CurrentCultureIgnoreCase);
                case FilterComparisionOperator.Contains: return text.IndexOf(compare, StringComparison.CurrentCultureIgnoreCase) >= 0;
                case FilterComparisionOperator.DoesNotContain: return text.IndexOf(compare, StringComparison.CurrentCultureIgnoreCase) < 0;
                case FilterComparisionOperator.StartsWith: return text.StartsWith(compare, StringComparison.CurrentCultureIgnoreCase);
                // Like also falls to this branch and is compared as greater-than in this stub,
                // unlike Infragistics, which matches it as a wildcard pattern.
                default: return Comparer.Default.Compare(value, CompareValue) is int c && (ComparisionOperator == FilterComparisionOperator.LessThan ? c < 0 : c > 0);
            }
        }

        /// <summary>A condition on the column given (the filter drop-down's items name their column).</summary>
        public FilterCondition(UltraGridColumn column, FilterComparisionOperator comparisionOperator, object compareValue) : this(comparisionOperator, compareValue) { Column = column; }
        public UltraGridColumn Column { get; }
    }

    public class FilterConditionsCollection : List<FilterCondition>
    {
        public FilterCondition Add(FilterComparisionOperator comparisionOperator, object compareValue)
        {
            var condition = new FilterCondition(comparisionOperator, compareValue);
            Add(condition);
            return condition;
        }
    }

    public class ColumnFiltersCollection
    {
        private readonly Dictionary<string, ColumnFilter> filters = new Dictionary<string, ColumnFilter>();

        public ColumnFilter this[string key] => filters.TryGetValue(key, out var filter) ? filter : filters[key] = new ColumnFilter();
        public ColumnFilter this[UltraGridColumn column] => this[column.Key];

        public void ClearAllFilters() => filters.Clear();

        /// <summary>Whether the row passes every column's filter conditions (any condition of a column).</summary>
        internal bool Passes(UltraGridRow row)
        {
            // Conditions of one column are joined by Or in this stub, unlike Infragistics, whose
            // column filter joins them by And unless its LogicalOperator is set to Or.
            foreach (var pair in filters)
                if (pair.Value.FilterConditions.Count > 0 && !pair.Value.FilterConditions.Any(c => c.Matches(row.Cells[pair.Key].Value)))
                    return false;
            return true;
        }
    }

    /// <summary>The columns of a band sorted on, in order; those added with group-by group the rows.</summary>
    public class SortedColumnsCollection : IEnumerable
    {
        private readonly List<UltraGridColumn> columns = new List<UltraGridColumn>();
        private readonly UltraGridBand band;

        internal SortedColumnsCollection(UltraGridBand band) { this.band = band; }

        public int Count => columns.Count;
        public UltraGridColumn this[int index] => columns[index];

        public int Add(UltraGridColumn column, bool descending) => Add(column, descending, false);

        public int Add(string key, bool descending, bool groupBy = false) => Add(band.Columns[key], descending, groupBy);

        public int Add(UltraGridColumn column, bool descending, bool groupBy)
        {
            columns.Remove(column);
            column.SortIndicator = descending ? SortIndicator.Descending : SortIndicator.Ascending;
            column.IsGroupByColumn = groupBy;
            // group-by columns come first
            int index = groupBy ? columns.Count(c => c.IsGroupByColumn) : columns.Count;
            columns.Insert(index, column);
            band.Layout?.Grid?.Refresh();
            return index;
        }

        /// <summary>
        /// Removing or clearing sorts does not refresh the grid in this stub, unlike Add, so rows
        /// keep their order and grouping until the next refresh; Infragistics re-sorts at once.
        /// </summary>
        public void Remove(UltraGridColumn column)
        {
            if (columns.Remove(column))
            {
                column.SortIndicator = SortIndicator.None;
                column.IsGroupByColumn = false;
            }
        }

        public void Clear()
        {
            foreach (var column in columns)
            {
                column.SortIndicator = SortIndicator.None;
                column.IsGroupByColumn = false;
            }
            columns.Clear();
        }

        public IEnumerator GetEnumerator() => columns.GetEnumerator();
    }

    public class UltraGridBand
    {
        internal UltraGridBand(UltraGridLayout layout, string key, int index)
        {
            Layout = layout;
            Key = key;
            Index = index;
            Columns = new ColumnsCollection(this);
            SortedColumns = new SortedColumnsCollection(this);
        }

        // A designer's band (its key and its parent's index), whose columns a layout's Bands.Add takes.
        public UltraGridBand(string key, int parentIndex) : this(null, key, 0) { }

        public UltraGridLayout Layout { get; }
        public string Key { get; }
        public int Index { get; }
        public ColumnsCollection Columns { get; }
        public SortedColumnsCollection SortedColumns { get; }
        public ColumnFiltersCollection ColumnFilters { get; } = new ColumnFiltersCollection();
        public UltraGridOverride Override { get; } = new UltraGridOverride();
        public bool ColHeadersVisible { get; set; } = true;
        public bool Hidden { get; set; }
        public object Tag { get; set; }

        public UltraGridColumn GetFirstVisibleCol(ColScrollRegion region, bool includeNonActivable) =>
            Columns.Cast<UltraGridColumn>().Where(c => !c.Hidden).OrderBy(c => c.Header.VisiblePosition).FirstOrDefault();

        /// <summary>Adds a new row to the grid's list.</summary>
        public UltraGridRow AddNew() => Layout?.Grid?.AddNewRow();

        internal void CopySettingsFrom(UltraGridBand source)
        {
            foreach (UltraGridColumn sourceColumn in source.Columns)
            {
                var column = Columns[sourceColumn.Key];
                if (column == null)
                    continue;
                column.Width = sourceColumn.Width;
                column.Hidden = sourceColumn.Hidden;
                column.Header.VisiblePosition = sourceColumn.Header.VisiblePosition;
                column.Header.Caption = sourceColumn.Header.Caption;
                column.Format = sourceColumn.Format;
            }
            SortedColumns.Clear();
            foreach (UltraGridColumn sorted in source.SortedColumns)
                if (Columns[sorted.Key] is UltraGridColumn column)
                    SortedColumns.Add(column, sorted.SortIndicator == SortIndicator.Descending, sorted.IsGroupByColumn);
        }
    }

    public class ColScrollRegion { }

    public class ColumnsCollection : IEnumerable<UltraGridColumn>
    {
        private readonly List<UltraGridColumn> columns = new List<UltraGridColumn>();

        internal ColumnsCollection(UltraGridBand band) { Band = band; }

        public UltraGridBand Band { get; }
        public int Count => columns.Count;
        public UltraGridColumn this[int index] => columns[index];
        /// <summary>
        /// An unknown key gives null in this stub, unlike Infragistics, which throws for a key that
        /// no column has.
        /// </summary>
        public UltraGridColumn this[string key] => columns.FirstOrDefault(c => string.Equals(c.Key, key, StringComparison.OrdinalIgnoreCase));
        public IEnumerable<UltraGridColumn> All => columns;

        public bool Exists(string key) => this[key] != null;

        public UltraGridColumn Add(string key) => Add(key, key);

        public UltraGridColumn Add(string key, string caption)
        {
            var column = this[key];
            if (column == null)
            {
                column = new UltraGridColumn(Band, key) { Index = columns.Count };
                column.Header.VisiblePosition = columns.Count;
                columns.Add(column);
            }
            column.Header.Caption = caption;
            return column;
        }

        public void AddRange(object[] keys)
        {
            foreach (object key in keys)
            {
                if (key is UltraGridColumn c && c.Band == null && this[c.Key] == null)
                {
                    c.Band = Band;
                    c.Index = columns.Count;
                    columns.Add(c);
                }
                else
                    Add(key is UltraGridColumn known ? known.Key : Convert.ToString(key));
            }
        }

        public void Remove(UltraGridColumn column) => columns.Remove(column);

        public void ClearUnbound() => columns.RemoveAll(c => !c.IsBound);

        internal void Clear() => columns.Clear();

        public IEnumerator<UltraGridColumn> GetEnumerator() => columns.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => columns.GetEnumerator();
    }

    public class ColumnHeader
    {
        internal ColumnHeader(UltraGridColumn column) { Column = column; }

        public UltraGridColumn Column { get; }
        public string Caption { get; set; }
        public int VisiblePosition { get; set; }
        public bool Fixed { get; set; }
        public Appearance Appearance { get; } = new Appearance();
        public string ToolTipText { get; set; }
    }

    public class UltraGridColumn
    {
        private int width = 100;

        internal UltraGridColumn(UltraGridBand band, string key)
        {
            Band = band;
            Key = key;
            Header = new ColumnHeader(this) { Caption = key };
        }

        // A designer's column, set up before a band's AddRange takes it.
        public UltraGridColumn(string key) : this(null, key) { }

        public UltraGridBand Band { get; internal set; }
        public string Key { get; }
        public int Index { get; internal set; }
        public ColumnHeader Header { get; }
        public Appearance CellAppearance { get; set; } = new Appearance();
        public Type DataType { get; set; } = typeof(string);
        public bool IsBound { get; internal set; }
        internal PropertyDescriptor Property { get; set; }
        public int Width { get => width; set => width = value; }
        /// <summary>
        /// The height is fixed at 20 in this stub, unlike Infragistics, which resolves it from the
        /// row's font and settings.
        /// </summary>
        public Size CellSizeResolved => new Size(width, 20);
        public bool Hidden { get; set; }
        public string Format { get; set; }
        public IFormatProvider FormatInfo { get; set; }
        public ColumnStyle Style { get; set; }
        public Activation CellActivation { get; set; }
        public Nullable Nullable { get; set; }
        public string MaskInput { get; set; }
        public int MaxLength { get; set; }
        public CharacterCasing CharacterCasing { get; set; }
        public DefaultableBoolean CellMultiLine { get; set; }
        public DefaultableBoolean AllowRowFiltering { get; set; }
        public DefaultableBoolean AllowGroupBy { get; set; }
        public AllowRowSummaries AllowRowSummaries { get; set; }
        public bool TabStop { get; set; } = true;
        public HAlign TextAlign { get => CellAppearance.TextHAlign; set => CellAppearance.TextHAlign = value; }
        public IValueList ValueList { get; set; }
        public EmbeddableEditorBase Editor { get; set; } = new EditorWithText();
        public IGroupByEvaluator GroupByEvaluator { get; set; }
        public SortIndicator SortIndicator { get; set; }
        public bool IsGroupByColumn { get; internal set; }
        public object Tag { get; set; }
        public string NullText { get; set; }

        public UltraGridColumn GetRelatedVisibleColumn(VisibleRelation relation)
        {
            var visible = Band.Columns.Where(c => !c.Hidden).OrderBy(c => c.Header.VisiblePosition).ToList();
            int index = visible.IndexOf(this);
            switch (relation)
            {
                case VisibleRelation.First: return visible.FirstOrDefault();
                case VisibleRelation.Last: return visible.LastOrDefault();
                case VisibleRelation.Next: return index >= 0 && index + 1 < visible.Count ? visible[index + 1] : null;
                default: return index > 0 ? visible[index - 1] : null;
            }
        }

        public void PerformAutoResize(PerformAutoSizeType type) => Band.Layout?.Grid?.AutoResizeColumns();

        /// <summary>The text shown for a value: through the value list, the editor's data filter, or the format.</summary>
        internal string GetText(object value, UltraGridCell cell)
        {
            if (value == null || value == DBNull.Value)
                return NullText ?? "";
            if (ValueList != null)
                return ValueList.GetText(value);
            object shown = Editor?.ToDisplay(cell, value) ?? value;
            if (!string.IsNullOrEmpty(Format) && shown is IFormattable formattable)
                return formattable.ToString(Format, FormatInfo ?? CultureInfo.CurrentCulture);
            return Convert.ToString(shown, CultureInfo.CurrentCulture);
        }

        // A designer's column with its place, value list, sort and visibility (the sort's index has no counterpart here).
        public UltraGridColumn(string key, int visiblePosition, object valueList, int sortIndex, SortIndicator sortIndicator, bool hidden) : this(key)
        {
            Header.VisiblePosition = visiblePosition;
            ValueList = valueList as IValueList;
            SortIndicator = sortIndicator;
            Hidden = hidden;
        }

        /// <summary>The narrowest the column may be: a narrower column is widened to it.</summary>
        public int MinWidth
        {
            get => minWidth;
            set { minWidth = value; if (width < value) width = value; }
        }

        private int minWidth;
    }

    public enum VisibleRelation { First, Last, Next, Previous }

    public class UltraGridCell
    {
        internal UltraGridCell(UltraGridRow row, UltraGridColumn column) { Row = row; Column = column; }

        public UltraGridRow Row { get; }
        public UltraGridColumn Column { get; }
        public UltraGridBand Band => Column.Band;
        public Appearance Appearance { get; } = new Appearance();
        public string ToolTipText { get; set; }
        public object Tag { get; set; }
        public Activation Activation { get; set; }
        public bool Disposed => Row.Grid == null;

        public object Value
        {
            get => Row.GetValue(Column);
            set => Row.SetValue(Column, value);
        }

        public string Text => Column.GetText(Value, this);

        public IValueList ValueListResolved => Column.ValueList;

        public bool IsInEditMode => Row.Grid?.IsInEditMode(this) ?? false;

        public bool Selected
        {
            get => Row.Grid?.IsCellSelected(this) ?? false;
            set => Row.Grid?.SelectCell(this, value);
        }

        public bool Activate()
        {
            if (Row.Grid == null)
                return false;
            Row.Grid.ActiveCell = this;
            return true;
        }
    }

    public class CellsCollection : IEnumerable<UltraGridCell>
    {
        private readonly UltraGridRow row;
        private readonly Dictionary<UltraGridColumn, UltraGridCell> cells = new Dictionary<UltraGridColumn, UltraGridCell>();

        internal CellsCollection(UltraGridRow row) { this.row = row; }

        public int Count => row.Band?.Columns.Count ?? 0;

        public UltraGridCell this[UltraGridColumn column]
        {
            get
            {
                if (column == null)
                    return null;
                if (!cells.TryGetValue(column, out var cell))
                    cells[column] = cell = new UltraGridCell(row, column);
                return cell;
            }
        }

        public UltraGridCell this[string key] => this[row.Band?.Columns[key] ?? throw new ArgumentException("No column " + key, nameof(key))];
        public UltraGridCell this[int index] => this[row.Band.Columns[index]];

        public bool Exists(string key) => row.Band?.Columns.Exists(key) ?? false;

        public IEnumerator<UltraGridCell> GetEnumerator() => row.Band.Columns.Select(c => this[c]).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>A data row of the grid: the list object it shows and its cells.</summary>
    public class UltraGridRow
    {
        private readonly Dictionary<UltraGridColumn, object> unboundValues = new Dictionary<UltraGridColumn, object>();

        internal UltraGridRow(UltraGrid grid, UltraGridBand band, object listObject, int listIndex)
        {
            Grid = grid;
            Band = band;
            ListObject = listObject;
            ListIndex = listIndex;
            Cells = new CellsCollection(this);
        }

        internal UltraGrid Grid { get; set; }
        public UltraGridBand Band { get; }
        public object ListObject { get; }
        public int ListIndex { get; }
        public int Index { get; internal set; }
        public CellsCollection Cells { get; }
        public UltraGridRow ParentRow { get; internal set; }
        public UltraGridRow Parent => ParentRow;
        public Appearance Appearance { get; } = new Appearance();
        public Appearance RowSelectorAppearance { get; } = new Appearance();
        public bool Hidden { get; set; }
        public int Height { get; set; } = 20;
        public object Tag { get; set; }
        public string Description { get; set; }
        public bool DataChanged { get; internal set; }
        public bool IsAddRow { get; internal set; }
        /// <summary>
        /// Always false in this stub, which shows no template add row, unlike Infragistics, which
        /// has one when AllowAddNew asks for it.
        /// </summary>
        public bool IsTemplateAddRow => false;
        public virtual bool IsGroupByRow => false;
        public bool IsDataRow => !IsGroupByRow;
        public bool Expanded { get; set; } = true;
        public bool IsFilteredOut => Band.ColumnFilters.Passes(this) == false;
        public string Key => Band?.Key;
        public bool IsActiveRow => Grid != null && Grid.ActiveRow == this;
        public bool Activated
        {
            get => IsActiveRow;
            set
            {
                if (value)
                    Activate();
                else if (IsActiveRow)
                    Grid.ActiveRow = null;
            }
        }

        public bool Selected
        {
            get => Grid?.IsRowSelected(this) ?? false;
            set => Grid?.SelectRow(this, value);
        }

        public bool Activate()
        {
            if (Grid == null)
                return false;
            Grid.ActiveRow = this;
            return true;
        }

        public object GetCellValue(UltraGridColumn column) => GetValue(column);

        public object GetCellValue(string key) => GetValue(Band.Columns[key]);

        public object GetFieldValue(string key) => GetCellValue(key);

        public string GetCellText(UltraGridColumn column) => Cells[column].Text;

        public void Refresh() => Grid?.InvalidateRow(this);

        public void Refresh(RefreshRow action) => Grid?.InvalidateRow(this);

        public void ResetCachedValues() => (ListObject as UltraDataRow)?.ResetCachedValues();

        /// <summary>
        /// Returns true without writing anything to the list in this stub, unlike Infragistics,
        /// which commits the row's pending changes to the data source and may return false.
        /// </summary>
        public bool Update() => true;

        /// <summary>
        /// Only clears DataChanged in this stub, and values already written stay in the list,
        /// unlike Infragistics, which restores the row's original values.
        /// </summary>
        public void CancelUpdate() => DataChanged = false;

        /// <summary>
        /// Expands this row only, unlike Infragistics, which expands its descendant rows too.
        /// </summary>
        public void ExpandAll() => Expanded = true;

        internal virtual object GetValue(UltraGridColumn column)
        {
            if (column == null)
                return null;
            if (ListObject is UltraDataRow dataRow)
                return dataRow.GetCellValue(column.Key);
            if (column.Property != null && ListObject != null)
                return column.Property.GetValue(ListObject);
            return unboundValues.TryGetValue(column, out var value) ? value : null;
        }

        internal virtual void SetValue(UltraGridColumn column, object value)
        {
            if (ListObject is UltraDataRow dataRow)
                dataRow.SetCellValue(column.Key, value);
            else if (column.Property != null && ListObject != null && !column.Property.IsReadOnly)
                column.Property.SetValue(ListObject, ConvertTo(value, column.Property.PropertyType));
            else
                unboundValues[column] = value;
            DataChanged = true;
            Grid?.InvalidateRow(this);
        }

        private static object ConvertTo(object value, Type type)
        {
            if (value == null || value == DBNull.Value || type.IsInstanceOfType(value))
                return value;
            Type target = System.Nullable.GetUnderlyingType(type) ?? type;
            if (value is string text && text.Length == 0 && target != typeof(string))
                return null;
            return TypeDescriptor.GetConverter(target).ConvertFrom(null, CultureInfo.CurrentCulture, value);
        }
        public Appearance CellAppearance { get; } = new Appearance();
    }

    public enum RefreshRow { RefreshDisplay, FireInitializeRow, ReloadData, RepopulateCellData }

    /// <summary>A row that stands for a group of rows with one group-by value of a column.</summary>
    public class UltraGridGroupByRow : UltraGridRow
    {
        internal UltraGridGroupByRow(UltraGrid grid, UltraGridBand band, UltraGridColumn column, object value)
            : base(grid, band, null, -1)
        {
            Column = column;
            Value = value;
            Rows = new RowsCollection(grid, band);
        }

        public UltraGridColumn Column { get; }
        public object Value { get; internal set; }
        public RowsCollection Rows { get; }
        public override bool IsGroupByRow => true;

        public string GetDescription() =>
            $"{Column.Header.Caption}: {Column.GetText(Value, null)} ({Rows.GetFilteredInNonGroupByRows().Length} items)";

        internal override object GetValue(UltraGridColumn column) => column == Column ? Value : null;

        internal override void SetValue(UltraGridColumn column, object value) { }
    }

    public class RowsCollection : IEnumerable<UltraGridRow>
    {
        private readonly List<UltraGridRow> rows = new List<UltraGridRow>();

        internal RowsCollection(UltraGrid grid, UltraGridBand band) { Grid = grid; Band = band; }

        internal UltraGrid Grid { get; }
        public UltraGridBand Band { get; }
        public int Count => rows.Count;
        public UltraGridRow this[int index] => rows[index];
        public int FilteredInRowCount => rows.Count(r => !r.IsFilteredOut);
        public int VisibleRowCount => rows.Count(r => !r.Hidden);
        /// <summary>Whether the user changed the add row (kept as the screens set it).</summary>
        public bool AddRowModifiedByUser { get; set; }

        internal void Add(UltraGridRow row) => rows.Add(row);

        internal void Clear() => rows.Clear();

        public int IndexOf(UltraGridRow row) => rows.IndexOf(row);

        public void Refresh(RefreshRow action) => Grid?.Refresh();

        /// <summary>
        /// In this stub the recursive flag is ignored here and in CollapseAll, and only these rows
        /// change, unlike Infragistics, which also expands or collapses nested rows when the flag
        /// is true.
        /// </summary>
        public void ExpandAll(bool recursive)
        {
            foreach (var row in rows)
                row.Expanded = true;
            Grid?.Refresh();
        }

        public void CollapseAll(bool recursive)
        {
            foreach (var row in rows)
                row.Expanded = false;
            Grid?.Refresh();
        }

        /// <summary>The data rows under these rows (through the group-by rows), without those filtered out.</summary>
        public UltraGridRow[] GetFilteredInNonGroupByRows() => DataRows().Where(r => !r.IsFilteredOut).ToArray();

        public UltraGridRow[] GetAllNonGroupByRows() => DataRows().ToArray();

        internal IEnumerable<UltraGridRow> DataRows()
        {
            foreach (var row in rows)
            {
                if (row is UltraGridGroupByRow group)
                    foreach (var child in group.Rows.DataRows())
                        yield return child;
                else
                    yield return row;
            }
        }

        public IEnumerable<UltraGridRow> All => rows;

        public IEnumerator<UltraGridRow> GetEnumerator() => rows.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => rows.GetEnumerator();
    }

    public class SelectedRowsCollection : IEnumerable<UltraGridRow>
    {
        private readonly UltraGrid grid;

        internal SelectedRowsCollection(UltraGrid grid) { this.grid = grid; }

        public int Count => grid.SelectedRowList().Count;
        public UltraGridRow this[int index] => grid.SelectedRowList()[index];

        public void Add(UltraGridRow row) => grid.SelectRow(row, true);

        public void AddRange(UltraGridRow[] rows)
        {
            foreach (var row in rows)
                grid.SelectRow(row, true);
        }

        public void Clear() => grid.ClearSelection();

        public IEnumerator<UltraGridRow> GetEnumerator() => grid.SelectedRowList().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class SelectedCellsCollection : IEnumerable<UltraGridCell>
    {
        private readonly UltraGrid grid;

        internal SelectedCellsCollection(UltraGrid grid) { this.grid = grid; }

        public int Count => grid.SelectedCellList().Count;
        public UltraGridCell this[int index] => grid.SelectedCellList()[index];

        public void Clear() => grid.ClearSelection();

        public IEnumerator<UltraGridCell> GetEnumerator() => grid.SelectedCellList().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Selected
    {
        internal Selected(UltraGrid grid)
        {
            Rows = new SelectedRowsCollection(grid);
            Cells = new SelectedCellsCollection(grid);
        }

        public SelectedRowsCollection Rows { get; }
        public SelectedCellsCollection Cells { get; }
    }

    /// <summary>The row selector of a row, as handed to a creation filter.</summary>
    public class RowSelectorUIElement : UIElement
    {
        public RowSelectorUIElement(UIElement parent) : base(parent) { }
    }

    public class CellUIElement : UIElement
    {
        public CellUIElement(UIElement parent) : base(parent) { }
    }

    public class RowUIElement : UIElement
    {
        public RowUIElement(UIElement parent) : base(parent) { }
        public UltraGridRow Row => GetContext(typeof(UltraGridRow)) as UltraGridRow;
    }

    public class UltraGridUIElement : UIElement
    {
        public UltraGridUIElement(UltraGrid grid) : base(null) { SetContext(grid); Control = grid; }
    }

    public class RowScrollRegion
    {
        private readonly UltraGrid grid;

        internal RowScrollRegion(UltraGrid grid) { this.grid = grid; }

        public void ScrollRowIntoView(UltraGridRow row) => grid.ScrollIntoView(row);

        /// <summary>The first row shown at the top of the grid.</summary>
        public UltraGridRow FirstRow
        {
            get => grid.FirstShownRow;
            set => grid.ScrollIntoView(value);
        }
    }

    [Flags]
    public enum UltraGridState : long { Row = 1, Cell = 2, InEdit = 4, FirstRow = 8, LastRow = 16 }

    /// <summary>Which grid actions the keys may run in which states: every action is allowed, except moving past the ends.</summary>
    public class GridKeyActionMappings
    {
        public bool IsActionAllowed(UltraGridAction action, long state)
        {
            var current = (UltraGridState)state;
            if (action == UltraGridAction.PrevRowByBand && (current & UltraGridState.FirstRow) != 0)
                return false;
            if ((action == UltraGridAction.NextRowByBand || action == UltraGridAction.NextRowInGridByPage) && (current & UltraGridState.LastRow) != 0)
                return false;
            return true;
        }
    }
}
