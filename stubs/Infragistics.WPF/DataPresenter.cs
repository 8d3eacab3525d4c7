// Stand-in for the Infragistics WPF data presenter (XamDataGrid, not served by any registry): the members that 062's
// compare and patch windows call, on WPF's DataGrid. Its rows are the records, its columns the fields of its one
// field layout; the field layout settings say whether the columns are made from the data and rows added or deleted.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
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

namespace Infragistics.Windows.DataPresenter
{
    public class FieldLayoutSettings
    {
        public bool? AutoGenerateFields { get; set; }

        public bool? AllowAddNew { get; set; }

        public bool? AllowDelete { get; set; }
    }

    /// <summary>A column of the grid.</summary>
    public class Field
    {
        internal Field(DataGridColumn column)
        {
            Column = column;
        }

        public string Name => Convert.ToString(Column.Header);

        internal DataGridColumn Column { get; }

        /// <summary>Sizes the column to its cells and header.</summary>
        public void PerformAutoSize()
        {
            Column.Width = DataGridLength.Auto;
        }
    }

    public class FieldCollection : ReadOnlyCollection<Field>
    {
        internal FieldCollection(IList<Field> fields) : base(fields)
        {
        }
    }

    public class FieldLayout
    {
        internal FieldLayout(IList<Field> fields)
        {
            Fields = new FieldCollection(fields);
        }

        public FieldCollection Fields { get; }
    }

    /// <summary>A row of the grid, over its data item.</summary>
    public class Record
    {
        private readonly XamDataGrid grid;

        internal Record(XamDataGrid grid, int index)
        {
            this.grid = grid;
            Index = index;
        }

        public int Index { get; }

        public object DataItem => grid.Items[Index];

        /// <summary>Whether the row shows; a row made later takes it when it is made.</summary>
        public Visibility Visibility
        {
            get { return grid.Hidden.TryGetValue(DataItem, out var visibility) ? visibility : Visibility.Visible; }
            set
            {
                grid.Hidden[DataItem] = value;

                if (grid.ItemContainerGenerator.ContainerFromIndex(Index) is DataGridRow row)
                {
                    row.Visibility = value;
                }
            }
        }
    }

    public class XamDataGrid : DataGrid
    {
        public static readonly DependencyProperty DataSourceProperty =
            DependencyProperty.Register(nameof(DataSource), typeof(IEnumerable), typeof(XamDataGrid), new PropertyMetadata(null, (grid, e) => ((XamDataGrid)grid).ItemsSource = e.NewValue as IEnumerable));

        private FieldLayoutSettings fieldLayoutSettings = new FieldLayoutSettings();

        internal readonly Dictionary<object, Visibility> Hidden = new Dictionary<object, Visibility>();

        public XamDataGrid()
        {
            LoadingRow += (sender, e) => e.Row.Visibility = Hidden.TryGetValue(e.Row.Item, out var visibility) ? visibility : Visibility.Visible;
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

        /// <summary>The one layout of the grid: its columns.</summary>
        public IList<FieldLayout> FieldLayouts
        {
            get
            {
                var fields = new List<Field>();

                foreach (var column in Columns)
                {
                    fields.Add(new Field(column));
                }

                return new List<FieldLayout> { new FieldLayout(fields) };
            }
        }

        /// <summary>The rows of the grid.</summary>
        public IList<Record> Records
        {
            get
            {
                var records = new List<Record>();

                for (int index = 0; index < Items.Count; index++)
                {
                    records.Add(new Record(this, index));
                }

                return records;
            }
        }
    }
}
