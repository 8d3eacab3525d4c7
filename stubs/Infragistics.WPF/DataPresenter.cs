// Stand-in for the Infragistics WPF data presenter (XamDataGrid, not served by any registry): the members that 062's
// compare and patch windows, its privilege matrices and its Exact Online documents window call, on WPF's DataGrid. Its
// rows are the records, its columns the fields of its field layout: the columns it makes from the data (one layout over
// them), or, once a layout is added, the fields of that layout (their name, label, width, fixed place, whether they are
// edited, and the editor that shows their cells); the field layout settings say whether the columns are made from the
// data, rows added or deleted, and cells selected in ranges. Like the suite, it adds and deletes no rows unless told to.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://infragistics.com/DataPresenter", "Infragistics.Windows.DataPresenter")]

namespace Infragistics
{
    /// <summary>Colours from their text, as WPF's own converter reads them ("#AARRGGBB", names).</summary>
    public static class ColorConverter
    {
        public static Color FromString(string value)
        {
            return (Color)System.Windows.Media.ColorConverter.ConvertFromString(value);
        }
    }
}

namespace Infragistics.Windows
{
    public static class Utilities
    {
        /// <summary>The element itself or its nearest ancestor of the type, through the visual tree (and the logical tree
        /// where there is no visual parent, unless only the visual tree is asked for); null if none is.</summary>
        public static DependencyObject GetAncestorFromType(DependencyObject descendant, Type type, bool walkVisualTreeOnly)
        {
            for (DependencyObject element = descendant; element != null; )
            {
                if (type.IsInstanceOfType(element))
                {
                    return element;
                }

                DependencyObject parent = element is Visual || element is System.Windows.Media.Media3D.Visual3D ? VisualTreeHelper.GetParent(element) : null;
                element = parent ?? (walkVisualTreeOnly ? null : LogicalTreeHelper.GetParent(element));
            }

            return null;
        }
    }
}

namespace Infragistics.Windows.DataPresenter
{
    public enum SelectionType
    {
        Default,
        None,
        Single,
        Extended,
        Range
    }

    public enum CellClickAction
    {
        Default,
        EnterEditModeIfAllowed,
        SelectCell,
        SelectRecord
    }

    public enum FixedFieldLocation
    {
        Scrollable,
        FixedToNearEdge,
        FixedToFarEdge
    }

    /// <summary>A width of a field, in pixels.</summary>
    public struct FieldLength
    {
        public FieldLength(double value)
        {
            Value = value;
        }

        public double Value { get; }
    }

    public class FieldLayoutSettings
    {
        private SelectionType selectionTypeCell;

        public bool? AutoGenerateFields { get; set; }

        public bool? AllowAddNew { get; set; }

        public bool? AllowDelete { get; set; }

        /// <summary>How cells are selected (Range: a block of cells with the mouse or the shift key).</summary>
        public SelectionType SelectionTypeCell
        {
            get { return selectionTypeCell; }
            set
            {
                selectionTypeCell = value;
                Changed?.Invoke();
            }
        }

        internal Action Changed { get; set; }
    }

    public class FieldSettings
    {
        public bool? AllowEdit { get; set; }

        /// <summary>The editor (a ValueEditor) that shows and edits the field's cells.</summary>
        public Type EditorType { get; set; }

        public CellClickAction CellClickAction { get; set; }
    }

    /// <summary>A column of the grid.</summary>
    public class Field
    {
        private Visibility visibility = Visibility.Visible;

        public Field()
        {
        }

        internal Field(DataGridColumn column)
        {
            Column = column;
            Name = Convert.ToString(column.Header);
        }

        public string Name { get; set; }

        public object Label { get; set; }

        public FieldLength? Width { get; set; }

        public FixedFieldLocation FixedLocation { get; set; }

        public FieldSettings Settings { get; } = new FieldSettings();

        /// <summary>Whether the column shows.</summary>
        public Visibility Visibility
        {
            get { return visibility; }
            set
            {
                visibility = value;

                if (Column != null)
                {
                    Column.Visibility = value;
                }
            }
        }

        internal DataGridColumn Column { get; set; }

        /// <summary>Sizes the column to its cells and header.</summary>
        public void PerformAutoSize()
        {
            Column.Width = DataGridLength.Auto;
        }
    }

    public class FieldCollection : Collection<Field>
    {
        internal FieldCollection()
        {
        }

        internal FieldCollection(IList<Field> fields) : base(fields)
        {
        }
    }

    public class FieldLayout
    {
        public FieldLayout()
        {
            Fields = new FieldCollection();
        }

        internal FieldLayout(IList<Field> fields)
        {
            Fields = new FieldCollection(fields);
            IsGenerated = true;
        }

        public FieldCollection Fields { get; }

        public FieldLayoutSettings Settings { get; } = new FieldLayoutSettings();

        /// <summary>The layout that the grid made from the columns of its data.</summary>
        internal bool IsGenerated { get; }
    }

    /// <summary>A row of the grid, over its data item.</summary>
    public class Record
    {
        internal Record(XamDataGrid grid, object dataItem)
        {
            Grid = grid;
            DataItem = dataItem;
        }

        internal XamDataGrid Grid { get; }

        public int Index => Grid.Items.IndexOf(DataItem);

        public object DataItem { get; }

        /// <summary>Whether the row shows; a row made later takes it when it is made.</summary>
        public Visibility Visibility
        {
            get { return Grid.Hidden.TryGetValue(DataItem, out var visibility) ? visibility : Visibility.Visible; }
            set
            {
                Grid.Hidden[DataItem] = value;

                if (Grid.ItemContainerGenerator.ContainerFromItem(DataItem) is DataGridRow row)
                {
                    row.Visibility = value;
                }
            }
        }
    }

    /// <summary>A row over a data item, with its cells: the values of its fields.</summary>
    public class DataRecord : Record
    {
        internal DataRecord(XamDataGrid grid, object dataItem) : base(grid, dataItem)
        {
            Cells = new CellCollection(this);
        }

        public CellCollection Cells { get; }

        /// <summary>The value of the field in the row: the column of a data row, else the item's property.</summary>
        public object GetCellValue(Field field)
        {
            if (DataItem is DataRowView rowView)
            {
                return rowView.Row.Table.Columns.Contains(field.Name) ? rowView[field.Name] : null;
            }

            return DataItem == null ? null : TypeDescriptor.GetProperties(DataItem)[field.Name]?.GetValue(DataItem);
        }
    }

    public class CellCollection
    {
        private readonly DataRecord record;
        private readonly Dictionary<Field, Cell> cells = new Dictionary<Field, Cell>();

        internal CellCollection(DataRecord record)
        {
            this.record = record;
        }

        public Cell this[Field field]
        {
            get
            {
                if (!cells.TryGetValue(field, out Cell cell))
                {
                    cell = new Cell(record, field);
                    cells.Add(field, cell);
                }

                return cell;
            }
        }
    }

    /// <summary>A cell: a field of a row.</summary>
    public class Cell
    {
        internal Cell(DataRecord record, Field field)
        {
            Record = record;
            Field = field;
        }

        public DataRecord Record { get; }

        public Field Field { get; }

        public object Value => Record.GetCellValue(Field);
    }

    /// <summary>The selected cells of the grid.</summary>
    public class SelectedCellCollection : IEnumerable<Cell>
    {
        private readonly XamDataGrid grid;

        internal SelectedCellCollection(XamDataGrid grid)
        {
            this.grid = grid;
        }

        public int Count => grid.SelectedCells.Count;

        public void Clear()
        {
            grid.SelectedCells.Clear();
        }

        public void AddRange(IEnumerable<Cell> cells)
        {
            foreach (Cell cell in cells)
            {
                if (cell.Field.Column != null)
                {
                    grid.SelectedCells.Add(new DataGridCellInfo(cell.Record.DataItem, cell.Field.Column));
                }
            }
        }

        public IEnumerator<Cell> GetEnumerator()
        {
            return grid.SelectedCells.Select(grid.GetCell).Where(cell => cell != null).ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class SelectedItemsHolder
    {
        internal SelectedItemsHolder(XamDataGrid grid)
        {
            Cells = new SelectedCellCollection(grid);
        }

        public SelectedCellCollection Cells { get; }
    }

    /// <summary>The visual of a cell shown by a field's editor: it knows its row (from its data item) and its field.</summary>
    public class CellValuePresenter : ContentControl
    {
        internal static readonly DependencyProperty FieldProperty =
            DependencyProperty.Register(nameof(Field), typeof(Field), typeof(CellValuePresenter));

        public Field Field => (Field)GetValue(FieldProperty);

        public DataRecord Record =>
            (Utilities.GetAncestorFromType(this, typeof(XamDataGrid), true) as XamDataGrid)?.GetRecord(DataContext);
    }

    public class XamDataGrid : DataGrid
    {
        public static readonly DependencyProperty DataSourceProperty =
            DependencyProperty.Register(nameof(DataSource), typeof(IEnumerable), typeof(XamDataGrid), new PropertyMetadata(null, (grid, e) => ((XamDataGrid)grid).ItemsSource = e.NewValue as IEnumerable));

        private FieldLayoutSettings fieldLayoutSettings = new FieldLayoutSettings();

        private readonly ObservableCollection<FieldLayout> fieldLayouts = new ObservableCollection<FieldLayout>();

        private readonly Dictionary<object, DataRecord> records = new Dictionary<object, DataRecord>();

        internal readonly Dictionary<object, Visibility> Hidden = new Dictionary<object, Visibility>();

        public XamDataGrid()
        {
            CanUserAddRows = false;
            CanUserDeleteRows = false;
            SelectedItems = new SelectedItemsHolder(this);
            LoadingRow += (sender, e) => e.Row.Visibility = Hidden.TryGetValue(e.Row.Item, out var visibility) ? visibility : Visibility.Visible;
            AutoGeneratedColumns += (sender, e) => ShowGeneratedLayout();
            fieldLayouts.CollectionChanged += FieldLayouts_CollectionChanged;
        }

        public IEnumerable DataSource
        {
            get { return (IEnumerable)GetValue(DataSourceProperty); }
            set { SetValue(DataSourceProperty, value); }
        }

        public FieldLayoutSettings FieldLayoutSettings
        {
            get { return fieldLayoutSettings; }
            set
            {
                fieldLayoutSettings = value ?? new FieldLayoutSettings();
                AutoGenerateColumns = fieldLayoutSettings.AutoGenerateFields ?? true;
                CanUserAddRows = fieldLayoutSettings.AllowAddNew ?? CanUserAddRows;
                CanUserDeleteRows = fieldLayoutSettings.AllowDelete ?? CanUserDeleteRows;
            }
        }

        /// <summary>The layouts of the grid: the one made from the columns of its data, or the ones added.</summary>
        public IList<FieldLayout> FieldLayouts => fieldLayouts;

        /// <summary>The rows of the grid.</summary>
        public IList<Record> Records => Items.Cast<object>().Where(item => item != CollectionView.NewItemPlaceholder).Select(item => (Record)GetRecord(item)).ToList();

        /// <summary>The cell that has the focus, or null.</summary>
        public Cell ActiveCell => GetCell(CurrentCell);

        public new SelectedItemsHolder SelectedItems { get; }

        /// <summary>The data item of the selected row, or null.</summary>
        public object SelectedDataItem => SelectedItem == CollectionView.NewItemPlaceholder ? null : SelectedItem;

        internal DataRecord GetRecord(object dataItem)
        {
            if (dataItem == null || dataItem == CollectionView.NewItemPlaceholder)
            {
                return null;
            }

            if (!records.TryGetValue(dataItem, out DataRecord record))
            {
                record = new DataRecord(this, dataItem);
                records.Add(dataItem, record);
            }

            return record;
        }

        internal Cell GetCell(DataGridCellInfo cellInfo)
        {
            DataRecord record = cellInfo.IsValid ? GetRecord(cellInfo.Item) : null;
            Field field = fieldLayouts.SelectMany(layout => layout.Fields).FirstOrDefault(candidate => candidate.Column == cellInfo.Column);

            return record == null || field == null ? null : record.Cells[field];
        }

        /// <summary>One layout over the columns made from the data, unless a layout was added.</summary>
        private void ShowGeneratedLayout()
        {
            if (fieldLayouts.Any(layout => !layout.IsGenerated))
            {
                return;
            }

            fieldLayouts.Clear();
            fieldLayouts.Add(new FieldLayout(Columns.Select(column => new Field(column)).ToList()));
        }

        /// <summary>An added layout replaces the columns made from the data with its fields.</summary>
        private void FieldLayouts_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems == null)
            {
                return;
            }

            foreach (FieldLayout layout in e.NewItems.Cast<FieldLayout>().Where(added => !added.IsGenerated))
            {
                foreach (FieldLayout generated in fieldLayouts.Where(existing => existing.IsGenerated).ToList())
                {
                    fieldLayouts.Remove(generated);
                }

                AutoGenerateColumns = false;
                Columns.Clear();

                foreach (Field field in layout.Fields)
                {
                    field.Column = CreateColumn(field);
                    Columns.Add(field.Column);
                }

                FrozenColumnCount = layout.Fields.Count(field => field.FixedLocation == FixedFieldLocation.FixedToNearEdge);
                layout.Settings.Changed = () => ApplySelectionType(layout.Settings.SelectionTypeCell);
                ApplySelectionType(layout.Settings.SelectionTypeCell);
            }
        }

        private void ApplySelectionType(SelectionType selectionType)
        {
            if (selectionType == SelectionType.Range || selectionType == SelectionType.Extended || selectionType == SelectionType.Single)
            {
                SelectionUnit = DataGridSelectionUnit.Cell;
                SelectionMode = selectionType == SelectionType.Single ? DataGridSelectionMode.Single : DataGridSelectionMode.Extended;
            }
        }

        /// <summary>The column of a field: its cells shown by its editor inside a cell presenter, or as text.</summary>
        private static DataGridColumn CreateColumn(Field field)
        {
            var binding = new Binding { Path = new PropertyPath("[" + field.Name + "]"), Mode = BindingMode.OneWay };
            DataGridColumn column;

            if (field.Settings.EditorType != null)
            {
                var editor = new FrameworkElementFactory(field.Settings.EditorType);
                editor.SetBinding(Editors.ValueEditor.ValueProperty, binding);

                var presenter = new FrameworkElementFactory(typeof(CellValuePresenter));
                presenter.SetValue(CellValuePresenter.FieldProperty, field);
                presenter.AppendChild(editor);

                column = new DataGridTemplateColumn { CellTemplate = new DataTemplate { VisualTree = presenter } };
            }
            else
            {
                column = new DataGridTextColumn { Binding = binding };
            }

            column.Header = field.Label ?? field.Name;
            column.IsReadOnly = field.Settings.AllowEdit != true;
            column.Visibility = field.Visibility;

            if (field.Width.HasValue)
            {
                column.Width = new DataGridLength(field.Width.Value.Value);
            }

            return column;
        }
    }
}

namespace Infragistics.Windows.Editors
{
    /// <summary>The base of the editors of a field's cells: a control over a value. The grid sets the value from the cell;
    /// each value that it sets is the editor's original value.</summary>
    public abstract class ValueEditor : Control
    {
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(nameof(Value), typeof(object), typeof(ValueEditor), new PropertyMetadata(null, (editor, e) => ((ValueEditor)editor).OnValueChanged(e.OldValue, e.NewValue)));

        public static readonly RoutedEvent ValueChangedEvent =
            EventManager.RegisterRoutedEvent(nameof(ValueChanged), RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<object>), typeof(ValueEditor));

        public object Value
        {
            get { return GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public object OriginalValue { get; private set; }

        public event RoutedPropertyChangedEventHandler<object> ValueChanged
        {
            add { AddHandler(ValueChangedEvent, value); }
            remove { RemoveHandler(ValueChangedEvent, value); }
        }

        public abstract bool CanEditType(Type type);

        public abstract bool CanRenderType(Type type);

        protected virtual void InitializeOriginalValueFromValue()
        {
            OriginalValue = Value;
        }

        private void OnValueChanged(object oldValue, object newValue)
        {
            InitializeOriginalValueFromValue();
            RaiseEvent(new RoutedPropertyChangedEventArgs<object>(oldValue, newValue, ValueChangedEvent));
        }
    }
}
