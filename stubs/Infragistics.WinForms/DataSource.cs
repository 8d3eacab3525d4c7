// Stand-in for the Infragistics UltraDataSource (not served by any registry), written from the callers in 062 and 063:
// a data source of a counted number of rows whose cell values the program gives on request (CellDataRequested), kept
// until they are reset, and told back when the grid changes one (CellDataUpdated).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Infragistics.Win.UltraWinDataSource
{
    public class UltraDataColumn
    {
        internal UltraDataColumn(string key, Type dataType) { Key = key; DataType = dataType ?? typeof(string); }
        public string Key { get; }
        public Type DataType { get; set; }
        public object Tag { get; set; }
        public object DefaultValue { get; set; }
        internal UltraDataColumnsCollection Collection { get; set; }
        /// <summary>The position of the column in its band's columns; -1 when in none.</summary>
        public int Index => Collection?.IndexOf(this) ?? -1;
    }

    public class UltraDataColumnsCollection : IEnumerable<UltraDataColumn>
    {
        private readonly List<UltraDataColumn> columns = new List<UltraDataColumn>();
        private readonly UltraDataSource owner;

        internal UltraDataColumnsCollection(UltraDataSource owner) { this.owner = owner; }

        public int Count => columns.Count;
        public UltraDataColumn this[int index] => columns[index];
        public UltraDataColumn this[string key] => columns.FirstOrDefault(c => c.Key == key);
        public IEnumerable<UltraDataColumn> All => columns;

        public bool Exists(string key) => this[key] != null;

        public int IndexOf(UltraDataColumn column) => columns.IndexOf(column);

        public UltraDataColumn Add(string key) => Add(key, typeof(string));

        public UltraDataColumn Add(string key, Type dataType)
        {
            var column = new UltraDataColumn(key, dataType) { Collection = this };
            columns.Add(column);
            owner.OnChanged();
            return column;
        }

        public void Clear()
        {
            columns.Clear();
            owner.OnChanged();
        }

        public IEnumerator<UltraDataColumn> GetEnumerator() => columns.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => columns.GetEnumerator();
    }

    public class UltraDataBand
    {
        internal UltraDataBand(UltraDataSource owner) { Columns = new UltraDataColumnsCollection(owner); }
        public string Key { get; set; } = "Band 0";
        public UltraDataColumnsCollection Columns { get; }
    }

    /// <summary>A row of the data source; its values are asked of the program once and kept until reset.</summary>
    public class UltraDataRow
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private readonly UltraDataSource owner;

        internal UltraDataRow(UltraDataSource owner, int index) { this.owner = owner; Index = index; }

        public int Index { get; internal set; }
        public object Tag { get; set; }

        public object GetCellValue(string key)
        {
            if (values.TryGetValue(key, out var value))
                return value;
            var column = owner.Band.Columns[key];
            var args = new CellDataRequestedEventArgs(this, column);
            owner.RaiseCellDataRequested(args);
            if (args.CacheData)
                values[key] = args.Data;
            return args.Data;
        }

        public object GetCellValue(UltraDataColumn column) => GetCellValue(column.Key);

        public object this[string key] { get => GetCellValue(key); set => SetCellValue(key, value); }

        public void SetCellValue(string key, object value) => SetCellValue(key, value, true);

        public void SetCellValue(string key, object value, bool fireEvent)
        {
            values[key] = value;
            if (fireEvent)
                owner.RaiseCellDataUpdated(new CellDataUpdatedEventArgs(this, owner.Band.Columns[key], value));
        }

        public void SetCellValue(UltraDataColumn column, object value) => SetCellValue(column.Key, value);

        public void ResetCachedValues() => values.Clear();

        public void ResetCachedValue(string key) => values.Remove(key);
    }

    public class UltraDataRowsCollection : IEnumerable<UltraDataRow>
    {
        private readonly List<UltraDataRow> rows = new List<UltraDataRow>();
        private readonly UltraDataSource owner;

        internal UltraDataRowsCollection(UltraDataSource owner) { this.owner = owner; }

        public int Count => rows.Count;
        public UltraDataRow this[int index] => rows[index];

        /// <summary>Sets the number of rows: rows are added at the end or taken from it; the values of those kept stay.</summary>
        public void SetCount(int count)
        {
            if (count < rows.Count)
                rows.RemoveRange(count, rows.Count - count);
            while (rows.Count < count)
                rows.Add(new UltraDataRow(owner, rows.Count));
            owner.OnChanged();
        }

        public UltraDataRow Add() => Add(new object[0]);

        public UltraDataRow Add(object[] cellValues)
        {
            var args = new RowAddingEventArgs(rows.Count);
            owner.RaiseRowAdding(args);
            if (args.Cancel)
                return null;
            var row = new UltraDataRow(owner, rows.Count);
            rows.Add(row);
            for (int i = 0; i < cellValues.Length && i < owner.Band.Columns.Count; i++)
                row.SetCellValue(owner.Band.Columns[i].Key, cellValues[i], false);
            owner.OnChanged();
            return row;
        }

        public void RemoveAt(int index)
        {
            var args = new RowDeletingEventArgs(rows[index]);
            owner.RaiseRowDeleting(args);
            if (args.Cancel)
                return;
            rows.RemoveAt(index);
            for (int i = index; i < rows.Count; i++)
                rows[i].Index = i;
            owner.OnChanged();
        }

        public void Clear() => SetCount(0);

        public IEnumerator<UltraDataRow> GetEnumerator() => rows.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => rows.GetEnumerator();
    }

    public class UltraDataSource : Component
    {
        public UltraDataSource()
        {
            Band = new UltraDataBand(this);
            Rows = new UltraDataRowsCollection(this);
        }

        public UltraDataSource(IContainer container) : this() { container?.Add(this); }

        public UltraDataBand Band { get; }
        public UltraDataRowsCollection Rows { get; }
        public bool AllowAdd { get; set; } = true;
        public bool AllowDelete { get; set; } = true;
        public bool ReadOnly { get; set; }

        public event CellDataRequestedEventHandler CellDataRequested;
        public event CellDataUpdatedEventHandler CellDataUpdated;
        public event RowAddingEventHandler RowAdding;
        public event RowDeletingEventHandler RowDeleting;
        public event RowEndEditEventHandler RowEndEdit;
        public event RowCancelEditEventHandler RowCancelEdit;

        /// <summary>Raised when the columns or the rows change, so that a bound grid reads them anew.</summary>
        internal event EventHandler Changed;

        internal void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);

        internal void RaiseCellDataRequested(CellDataRequestedEventArgs e) => CellDataRequested?.Invoke(this, e);

        internal void RaiseCellDataUpdated(CellDataUpdatedEventArgs e)
        {
            CellDataUpdated?.Invoke(this, e);
            // Each cell change here also raises RowEndEdit at once, unlike Infragistics, where
            // RowEndEdit comes when the edit of the whole row is ended.
            RowEndEdit?.Invoke(this, new RowEndEditEventArgs(e.Row));
        }

        internal void RaiseRowAdding(RowAddingEventArgs e) => RowAdding?.Invoke(this, e);

        internal void RaiseRowDeleting(RowDeletingEventArgs e) => RowDeleting?.Invoke(this, e);

        /// <summary>
        /// RowCancelEdit is raised by nothing in this stub, while Infragistics raises it when a
        /// bound control cancels the edit of a row.
        /// </summary>
        internal void RaiseRowCancelEdit(UltraDataRow row) => RowCancelEdit?.Invoke(this, new RowCancelEditEventArgs(row));
    }

    public class CellDataRequestedEventArgs : EventArgs
    {
        public CellDataRequestedEventArgs(UltraDataRow row, UltraDataColumn column) { Row = row; Column = column; }
        public UltraDataRow Row { get; }
        public UltraDataColumn Column { get; }
        public object Data { get; set; }
        public bool CacheData { get; set; } = true;
    }

    public class CellDataUpdatedEventArgs : EventArgs
    {
        public CellDataUpdatedEventArgs(UltraDataRow row, UltraDataColumn column, object newValue) { Row = row; Column = column; NewValue = newValue; }
        public UltraDataRow Row { get; }
        public UltraDataColumn Column { get; }
        public object NewValue { get; }
    }

    public class RowAddingEventArgs : CancelEventArgs
    {
        public RowAddingEventArgs(int index) { Index = index; }
        public int Index { get; }
    }

    public class RowDeletingEventArgs : CancelEventArgs
    {
        public RowDeletingEventArgs(UltraDataRow row) { Row = row; }
        public UltraDataRow Row { get; }
    }

    public class RowEndEditEventArgs : EventArgs
    {
        public RowEndEditEventArgs(UltraDataRow row) { Row = row; }
        public UltraDataRow Row { get; }
    }

    public class RowCancelEditEventArgs : EventArgs
    {
        public RowCancelEditEventArgs(UltraDataRow row) { Row = row; }
        public UltraDataRow Row { get; }
    }

    public delegate void CellDataRequestedEventHandler(object sender, CellDataRequestedEventArgs e);
    public delegate void CellDataUpdatedEventHandler(object sender, CellDataUpdatedEventArgs e);
    public delegate void RowAddingEventHandler(object sender, RowAddingEventArgs e);
    public delegate void RowDeletingEventHandler(object sender, RowDeletingEventArgs e);
    public delegate void RowEndEditEventHandler(object sender, RowEndEditEventArgs e);
    public delegate void RowCancelEditEventHandler(object sender, RowCancelEditEventArgs e);
}
