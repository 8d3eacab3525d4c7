// Stand-in for the Infragistics UltraGrid control (not served by any registry), written from the callers in 062 and 063:
// a DataGridView in virtual mode shows the rows that the grid makes of its data source, in the order and grouping
// of the band's sorted columns.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinDataSource;

namespace Infragistics.Win.UltraWinGrid
{
    public class UltraGrid : UserControl
    {
        private readonly DataGridView view;
        private readonly List<UltraGridRow> shown = new List<UltraGridRow>();
        private readonly List<UltraGridColumn> shownColumns = new List<UltraGridColumn>();
        private object dataSource;
        private string dataMember = "";
        private int updating;
        private bool binding;

        public UltraGrid()
        {
            DisplayLayout = new UltraGridLayout(this);
            Rows = new RowsCollection(this, null);
            Selected = new Selected(this);
            ActiveRowScrollRegion = new RowScrollRegion(this);
            view = new DataGridView
            {
                Dock = DockStyle.Fill,
                VirtualMode = true,
                ReadOnly = false,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                AutoGenerateColumns = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                RowHeadersWidth = 25,
            };
            view.CellValueNeeded += (s, e) => e.Value = CellAt(e.RowIndex, e.ColumnIndex) is UltraGridCell cell ? cell.Text : GroupText(e.RowIndex, e.ColumnIndex);
            view.CellValuePushed += (s, e) => { if (CellAt(e.RowIndex, e.ColumnIndex) is UltraGridCell cell) cell.Value = e.Value; };
            view.CellFormatting += View_CellFormatting;
            view.CurrentCellChanged += (s, e) => { if (!binding) AfterRowActivate?.Invoke(this, EventArgs.Empty); };
            view.SelectionChanged += (s, e) => { if (!binding) AfterSelectChange?.Invoke(this, new AfterSelectChangeEventArgs(typeof(UltraGridRow))); };
            view.CellDoubleClick += View_CellDoubleClick;
            view.ColumnHeaderMouseClick += View_ColumnHeaderMouseClick;
            view.RowPostPaint += View_RowPostPaint;
            view.CellPainting += View_CellPainting;
            view.KeyDown += (s, e) => OnKeyDown(e);
            view.MouseDown += (s, e) => OnMouseDown(e);
            view.DataError += (s, e) =>
            {
                var args = new ErrorEventArgs(e.Exception?.Message, e.Exception);
                Error?.Invoke(this, args);
                e.ThrowException = false;
            };
            Controls.Add(view);
        }

        public UltraGridLayout DisplayLayout { get; }
        public RowsCollection Rows { get; private set; }
        public Selected Selected { get; }
        public RowScrollRegion ActiveRowScrollRegion { get; }
        public IUIElementCreationFilter CreationFilter { get; set; }
        public IUIElementDrawFilter DrawFilter { get; set; }
        /// <summary>
        /// SyncWithCurrencyManager is only stored in this stub, and nothing else here reads it, so
        /// the active row never follows the bound CurrencyManager's position. In Infragistics, true
        /// keeps the active row in step with that position.
        /// </summary>
        public bool SyncWithCurrencyManager { get; set; }
        public bool UpdateMode { get; set; }
        public string UseAppStyling { get; set; }
        public override string Text { get => base.Text; set => base.Text = value; }

        public event InitializeLayoutEventHandler InitializeLayout;
        public event InitializeRowEventHandler InitializeRow;
        public event InitializeTemplateAddRowEventHandler InitializeTemplateAddRow;
        public event DoubleClickRowEventHandler DoubleClickRow;
        public event DoubleClickCellEventHandler DoubleClickCell;
        public event AfterSelectChangeEventHandler AfterSelectChange;
        public event EventHandler AfterRowActivate;
        public event CancelableRowEventHandler BeforeRowDeactivate;
        public event BeforeSortChangeEventHandler BeforeSortChange;
        public event BandEventHandler AfterSortChange;
        public event BeforeRowFilterDropDownEventHandler BeforeRowFilterDropDown;
        public event BeforeRowFilterChangedEventHandler BeforeRowFilterChanged;
        public event BeforeCustomRowFilterDialogEventHandler BeforeCustomRowFilterDialog;
        public event BeforeRowsDeletedEventHandler BeforeRowsDeleted;
        public event CancelableCellEventHandler BeforeCellActivate;
        public event CancelableCellEventHandler BeforeCellListDropDown;
        public event CellEventHandler AfterCellListCloseUp;
        public event CellEventHandler AfterCellUpdate;
        public event ErrorEventHandler Error;
        public event UIElementEventHandler MouseEnterElement;
        public event UIElementEventHandler MouseLeaveElement;
        public event CancelEventHandler SelectionDrag;
        public event AfterUltraGridPerformActionEventHandler AfterPerformAction;

        public object DataSource
        {
            get => dataSource;
            set => SetDataBinding(value, dataMember);
        }

        public string DataMember
        {
            get => dataMember;
            set => SetDataBinding(dataSource, value);
        }

        public void SetDataBinding(object source, string member) => SetDataBinding(source, member, false);

        public void SetDataBinding(object source, string member, bool hideNewColumns)
        {
            if (source is UltraDataSource ultraDataSource && this.dataSource != source)
                ultraDataSource.Changed += (s, e) => { if (this.dataSource == s) Rebind(); };
            dataSource = source;
            dataMember = member ?? "";
            Rebind();
        }

        /// <summary>
        /// The body is empty in this stub, so the column, band and appearance settings made so far
        /// stay as they are. In Infragistics, ResetDisplayLayout puts the display layout back to
        /// its defaults.
        /// </summary>
        public void ResetDisplayLayout() { }

        /// <summary>Reads the rows of the data source again.</summary>
        public void DataBind() => Rebind();

        /// <summary>Commits the edit of the active cell to the bound list.</summary>
        public void UpdateData() => view.EndEdit();

        public void SuspendRowSynchronization() => BeginUpdate();

        public void ResumeRowSynchronization() => EndUpdate();

        public ColScrollRegion ActiveColScrollRegion { get; } = new ColScrollRegion();

        /// <summary>The grid's state as flags, for the key action mappings.</summary>
        public UltraGridState CurrentState
        {
            get
            {
                UltraGridState state = 0;
                if (ActiveRow != null) state |= UltraGridState.Row;
                if (ActiveCell != null) state |= UltraGridState.Cell;
                if (view.IsCurrentCellInEditMode) state |= UltraGridState.InEdit;
                int index = ActiveRow == null ? -1 : shown.IndexOf(ActiveRow);
                if (index == 0) state |= UltraGridState.FirstRow;
                if (index >= 0 && index == shown.Count - 1) state |= UltraGridState.LastRow;
                return state;
            }
        }

        public GridKeyActionMappings KeyActionMappings { get; } = new GridKeyActionMappings();

        public void BeginUpdate() => updating++;

        public void EndUpdate()
        {
            if (updating > 0 && --updating == 0)
                Refresh();
        }

        /// <summary>
        /// The invalidate argument is ignored in this stub: ending the last update always calls
        /// Refresh. In Infragistics, EndUpdate(false) ends the update without invalidating the
        /// control.
        /// </summary>
        public void EndUpdate(bool invalidate) => EndUpdate();

        /// <summary>Reads the rows of the data source anew, and raises InitializeLayout when the columns are new.</summary>
        internal void Rebind()
        {
            binding = true;
            try
            {
                var band = DisplayLayout.Bands.Count > 0 ? DisplayLayout.Bands[0] : DisplayLayout.Bands.Add("Band 0");
                var items = new List<object>();
                bool newColumns = false;
                if (dataSource is UltraDataSource uds)
                {
                    foreach (UltraDataColumn dataColumn in uds.Band.Columns)
                        newColumns |= Bind(band, dataColumn.Key, dataColumn.DataType, null);
                    for (int i = 0; i < uds.Rows.Count; i++)
                        items.Add(uds.Rows[i]);
                }
                else if (dataSource != null)
                {
                    IEnumerable list = BoundList();
                    foreach (PropertyDescriptor property in ItemProperties(list))
                        newColumns |= Bind(band, property.Name, property.PropertyType, property);
                    if (list != null)
                        foreach (object item in list)
                            items.Add(item);
                }
                var rows = new List<UltraGridRow>();
                for (int i = 0; i < items.Count; i++)
                    rows.Add(new UltraGridRow(this, band, items[i], i));
                if (newColumns)
                    InitializeLayout?.Invoke(this, new InitializeLayoutEventArgs(DisplayLayout));
                allRows = rows;
                foreach (var row in rows)
                    InitializeRow?.Invoke(this, new InitializeRowEventArgs(row, false));
            }
            finally
            {
                binding = false;
            }
            Refresh();
        }

        private List<UltraGridRow> allRows = new List<UltraGridRow>();

        /// <summary>The list that the data source and data member stand for (a list source's list, a data set's table).</summary>
        private IEnumerable BoundList()
        {
            object source = dataSource is IListSource listSource ? listSource.GetList() : dataSource;
            if (dataSource is DataSet dataSet && !string.IsNullOrEmpty(dataMember) && dataSet.Tables.Contains(dataMember))
                source = dataSet.Tables[dataMember].DefaultView;
            return source as IEnumerable ?? new[] { source };
        }

        /// <summary>The properties of the list's items: those of a typed list, else those of its item type.</summary>
        private static PropertyDescriptorCollection ItemProperties(IEnumerable list)
        {
            if (list is ITypedList typed)
                return typed.GetItemProperties(null);
            Type itemType = list.GetType().GetInterfaces().Concat(new[] { list.GetType() })
                .Where(t => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(IEnumerable<>))
                .Select(t => t.GetGenericArguments()[0]).FirstOrDefault();
            if (itemType == null || itemType == typeof(object))
                itemType = list.Cast<object>().FirstOrDefault()?.GetType();
            return itemType == null ? new PropertyDescriptorCollection(new PropertyDescriptor[0]) : TypeDescriptor.GetProperties(itemType);
        }

        private static bool Bind(UltraGridBand band, string key, Type type, PropertyDescriptor property)
        {
            bool isNew = !band.Columns.Exists(key);
            var column = band.Columns.Add(key, isNew ? key : band.Columns[key].Header.Caption);
            column.DataType = type;
            column.IsBound = true;
            column.Property = property;
            return isNew;
        }

        /// <summary>Sorts, groups and filters the rows, and shows them.</summary>
        public override void Refresh()
        {
            if (updating > 0 || binding)
                return;
            binding = true;
            try
            {
                var band = DisplayLayout.Bands.Count > 0 ? DisplayLayout.Bands[0] : null;
                Rows = new RowsCollection(this, band);
                IEnumerable<UltraGridRow> ordered = allRows.Where(r => !r.IsFilteredOut);
                var sorted = band?.SortedColumns.Cast<UltraGridColumn>().ToList() ?? new List<UltraGridColumn>();
                var comparer = Comparer<object>.Create(CompareValues);
                IOrderedEnumerable<UltraGridRow> order = null;
                foreach (var column in sorted)
                {
                    bool descending = column.SortIndicator == SortIndicator.Descending;
                    Func<UltraGridRow, object> key = r => r.Cells[column].Value;
                    order = order == null
                        ? (descending ? ordered.OrderByDescending(key, comparer) : ordered.OrderBy(key, comparer))
                        : (descending ? order.ThenByDescending(key, comparer) : order.ThenBy(key, comparer));
                }
                var rows = (order ?? ordered).ToList();
                var groupColumns = DisplayLayout.ViewStyleBand == ViewStyleBand.OutlookGroupBy ? sorted.Where(c => c.IsGroupByColumn).ToList() : new List<UltraGridColumn>();
                AddRows(Rows, rows, groupColumns, 0, null);
                shown.Clear();
                Flatten(Rows);
                BuildColumns(band);
                view.RowCount = 0;
                view.RowCount = shown.Count;
                view.RowHeadersVisible = DisplayLayout.Override.RowSelectors != DefaultableBoolean.False;
                if (DisplayLayout.Override.RowSelectorWidth > 0)
                    view.RowHeadersWidth = Math.Max(4, DisplayLayout.Override.RowSelectorWidth);
                view.MultiSelect = DisplayLayout.Override.SelectTypeRow != SelectType.Single && DisplayLayout.Override.SelectTypeRow != SelectType.SingleAutoDrag;
                view.ReadOnly = DisplayLayout.Override.AllowUpdate == DefaultableBoolean.False;
                view.ColumnHeadersVisible = band?.ColHeadersVisible ?? true;
                view.AutoSizeColumnsMode = DisplayLayout.AutoFitStyle == AutoFitStyle.ResizeAllColumns ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
                view.ClearSelection();
            }
            finally
            {
                binding = false;
            }
            base.Refresh();
        }

        private void AddRows(RowsCollection target, List<UltraGridRow> rows, List<UltraGridColumn> groupColumns, int level, UltraGridRow parent)
        {
            if (level >= groupColumns.Count)
            {
                foreach (var row in rows)
                {
                    row.Index = target.Count;
                    row.ParentRow = parent;
                    target.Add(row);
                }
                return;
            }
            var column = groupColumns[level];
            UltraGridGroupByRow group = null;
            var members = new List<UltraGridRow>();
            foreach (var row in rows)
            {
                if (group != null && (column.GroupByEvaluator?.DoesGroupContainRow(group, row) ?? Equals(GroupValue(column, group, row), group.Value)))
                {
                    members.Add(row);
                    continue;
                }
                if (group != null)
                    AddRows(group.Rows, members, groupColumns, level + 1, group);
                group = new UltraGridGroupByRow(this, target.Band, column, null) { Index = target.Count, ParentRow = parent };
                group.Value = GroupValue(column, group, row);
                target.Add(group);
                members = new List<UltraGridRow> { row };
            }
            if (group != null)
                AddRows(group.Rows, members, groupColumns, level + 1, group);
        }

        private static object GroupValue(UltraGridColumn column, UltraGridGroupByRow group, UltraGridRow row) =>
            column.GroupByEvaluator != null ? column.GroupByEvaluator.GetGroupByValue(group, row) : row.Cells[column].Value;

        private void Flatten(RowsCollection rows)
        {
            foreach (var row in rows)
            {
                if (row.Hidden)
                    continue;
                shown.Add(row);
                if (row is UltraGridGroupByRow group && group.Expanded)
                    Flatten(group.Rows);
            }
        }

        private static int CompareValues(object a, object b)
        {
            if (a == DBNull.Value) a = null;
            if (b == DBNull.Value) b = null;
            if (a == null || b == null)
                return a == null ? (b == null ? 0 : -1) : 1;
            if (a is string sa && b is string sb)
                return string.Compare(sa, sb, StringComparison.CurrentCultureIgnoreCase);
            return a is IComparable ca && a.GetType() == b.GetType() ? ca.CompareTo(b) : string.Compare(a.ToString(), b.ToString(), StringComparison.CurrentCulture);
        }

        private void BuildColumns(UltraGridBand band)
        {
            shownColumns.Clear();
            view.Columns.Clear();
            if (band == null)
                return;
            foreach (var column in band.Columns.Where(c => !c.Hidden).OrderBy(c => c.Header.VisiblePosition).ThenBy(c => c.Index))
            {
                // Every shown column becomes a plain text box column whatever its DataType, so no
                // check box, combo or other editor is ever shown. UltraGrid, by contrast, picks an
                // editor from the column's type and Style, for example a check box for a Boolean
                // column.
                var viewColumn = new DataGridViewTextBoxColumn
                {
                    Name = column.Key,
                    HeaderText = column.Header.Caption,
                    Width = Math.Max(column.Width, 5),
                    ReadOnly = column.CellActivation != Activation.AllowEdit || column.Property?.IsReadOnly == true,
                    SortMode = DataGridViewColumnSortMode.Programmatic,
                };
                column.CellAppearance.ApplyTo(viewColumn.DefaultCellStyle, Font);
                viewColumn.HeaderCell.SortGlyphDirection = column.SortIndicator == SortIndicator.Ascending ? SortOrder.Ascending
                    : column.SortIndicator == SortIndicator.Descending ? SortOrder.Descending : SortOrder.None;
                shownColumns.Add(column);
                view.Columns.Add(viewColumn);
            }
        }

        internal void AutoResizeColumns()
        {
            view.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
            for (int i = 0; i < shownColumns.Count && i < view.Columns.Count; i++)
                shownColumns[i].Width = view.Columns[i].Width;
        }

        private UltraGridCell CellAt(int rowIndex, int columnIndex)
        {
            if (rowIndex < 0 || rowIndex >= shown.Count || columnIndex < 0 || columnIndex >= shownColumns.Count || shown[rowIndex].IsGroupByRow)
                return null;
            return shown[rowIndex].Cells[shownColumns[columnIndex]];
        }

        private string GroupText(int rowIndex, int columnIndex) =>
            rowIndex >= 0 && rowIndex < shown.Count && columnIndex == 0 && shown[rowIndex] is UltraGridGroupByRow group ? group.GetDescription() : null;

        private void View_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= shown.Count)
                return;
            var row = shown[e.RowIndex];
            if (row.IsGroupByRow)
            {
                e.CellStyle.BackColor = SystemColors.ControlLight;
                e.CellStyle.Font = new Font(Font, FontStyle.Bold);
                return;
            }
            row.Appearance.ApplyTo(e.CellStyle, Font);
            CellAt(e.RowIndex, e.ColumnIndex)?.Appearance.ApplyTo(e.CellStyle, Font);
        }

        private void View_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= shown.Count)
                return;
            var row = shown[e.RowIndex];
            if (row is UltraGridGroupByRow group)
            {
                group.Expanded = !group.Expanded;
                Refresh();
                return;
            }
            if (CellAt(e.RowIndex, e.ColumnIndex) is UltraGridCell cell)
                DoubleClickCell?.Invoke(this, new DoubleClickCellEventArgs(cell));
            DoubleClickRow?.Invoke(this, new DoubleClickRowEventArgs(row));
        }

        private void View_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            var action = DisplayLayout.Override.HeaderClickAction;
            if (e.ColumnIndex < 0 || e.ColumnIndex >= shownColumns.Count || (action != HeaderClickAction.SortSingle && action != HeaderClickAction.SortMulti && action != HeaderClickAction.Default))
                return;
            var column = shownColumns[e.ColumnIndex];
            var band = column.Band;
            var args = new BeforeSortChangeEventArgs(band, band.SortedColumns);
            BeforeSortChange?.Invoke(this, args);
            if (args.Cancel)
                return;
            bool descending = column.SortIndicator == SortIndicator.Ascending;
            if (action != HeaderClickAction.SortMulti || (ModifierKeys & Keys.Control) == 0)
                foreach (var other in band.SortedColumns.Cast<UltraGridColumn>().Where(c => c != column && !c.IsGroupByColumn).ToList())
                    band.SortedColumns.Remove(other);
            band.SortedColumns.Add(column, descending, column.IsGroupByColumn);
            AfterSortChange?.Invoke(this, new BandEventArgs(band));
        }

        /// <summary>Builds the row selector element of a painted row and lets the creation filter fill it.</summary>
        private void View_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            // Only the row selector of each painted row goes through the creation filter here, and
            // only when a filter is set and row headers are visible. In Infragistics, the creation
            // filter is consulted for the child elements of every UI element the grid builds.
            if (CreationFilter == null || !view.RowHeadersVisible || e.RowIndex < 0 || e.RowIndex >= shown.Count)
                return;
            var element = new RowSelectorUIElement(GetMainElement())
            {
                Rect = new Rectangle(e.RowBounds.Left, e.RowBounds.Top, view.RowHeadersWidth, e.RowBounds.Height),
            };
            element.SetContext(shown[e.RowIndex]);
            if (CreationFilter.BeforeCreateChildElements(element))
            {
                using (var brush = new SolidBrush(view.RowHeadersDefaultCellStyle.BackColor))
                    e.Graphics.FillRectangle(brush, element.Rect);
                element.Draw(e.Graphics, Font, ForeColor);
            }
            CreationFilter.AfterCreateChildElements(element);
        }

        /// <summary>Paints the cell, then hands its text element to the draw filter after drawing.</summary>
        private void View_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // The draw filter here sees only a text element inside a data cell, and only in the
            // AfterDrawElement phase, after the cell is fully painted by the DataGridView. In
            // Infragistics, the draw filter is asked about every element and every phase it
            // requests, before or in place of the grid's own drawing.
            if (DrawFilter == null || !(CellAt(e.RowIndex, e.ColumnIndex) is UltraGridCell cell))
                return;
            e.Paint(e.CellBounds, DataGridViewPaintParts.All);
            var cellElement = new CellUIElement(GetMainElement()) { Rect = e.CellBounds };
            cellElement.SetContext(cell);
            cellElement.SetContext(cell.Row);
            cellElement.SetContext(cell.Column);
            var text = new TextUIElement(cellElement, cell.Text) { Rect = e.CellBounds };
            cellElement.ChildElements.Add(text);
            var drawParams = new UIElementDrawParams(text, e.Graphics, cell.Appearance);
            if ((DrawFilter.GetPhasesToFilter(ref drawParams) & DrawPhase.AfterDrawElement) != 0)
                DrawFilter.DrawElement(DrawPhase.AfterDrawElement, ref drawParams);
            e.Handled = true;
        }

        internal UIElement GetMainElement()
        {
            var element = new UltraGridUIElement(this) { Rect = ClientRectangle };
            for (int i = 0; i < shown.Count; i++)
            {
                if (!view.Rows[i].Displayed)
                    continue;
                Rectangle bounds = view.GetRowDisplayRectangle(i, false);
                var rowElement = new RowUIElement(element) { Rect = bounds };
                rowElement.SetContext(shown[i]);
                element.ChildElements.Add(rowElement);
                for (int c = 0; c < shownColumns.Count; c++)
                {
                    var cell = CellAt(i, c);
                    if (cell == null)
                        continue;
                    var cellElement = new CellUIElement(rowElement) { Rect = view.GetCellDisplayRectangle(c, i, false) };
                    cellElement.SetContext(cell);
                    cellElement.SetContext(cell.Column);
                    rowElement.ChildElements.Add(cellElement);
                }
            }
            return element;
        }

        public UltraGridRow ActiveRow
        {
            get
            {
                int index = view.CurrentCell?.RowIndex ?? -1;
                return index >= 0 && index < shown.Count ? shown[index] : null;
            }
            set
            {
                var current = ActiveRow;
                if (current == value)
                    return;
                if (current != null)
                {
                    var args = new CancelableRowEventArgs(current);
                    BeforeRowDeactivate?.Invoke(this, args);
                    if (args.Cancel)
                        return;
                }
                int index = value == null ? -1 : shown.IndexOf(value);
                if (index < 0)
                    view.CurrentCell = null;
                else if (view.ColumnCount > 0)
                    view.CurrentCell = view.Rows[index].Cells[Math.Max(0, view.CurrentCell?.ColumnIndex ?? 0)];
            }
        }

        public UltraGridCell ActiveCell
        {
            get => view.CurrentCell == null ? null : CellAt(view.CurrentCell.RowIndex, view.CurrentCell.ColumnIndex);
            set
            {
                if (value == null)
                {
                    view.CurrentCell = null;
                    return;
                }
                var args = new CancelableCellEventArgs(value);
                BeforeCellActivate?.Invoke(this, args);
                if (args.Cancel)
                    return;
                int row = shown.IndexOf(value.Row);
                int column = shownColumns.IndexOf(value.Column);
                if (row >= 0 && column >= 0)
                    view.CurrentCell = view.Rows[row].Cells[column];
            }
        }

        internal bool IsInEditMode(UltraGridCell cell) => view.IsCurrentCellInEditMode && ActiveCell == cell;

        internal bool IsRowSelected(UltraGridRow row)
        {
            int index = shown.IndexOf(row);
            return index >= 0 && view.Rows[index].Selected;
        }

        internal void SelectRow(UltraGridRow row, bool selected)
        {
            int index = shown.IndexOf(row);
            if (index >= 0)
                view.Rows[index].Selected = selected;
        }

        internal bool IsCellSelected(UltraGridCell cell)
        {
            int row = shown.IndexOf(cell.Row), column = shownColumns.IndexOf(cell.Column);
            return row >= 0 && column >= 0 && view.Rows[row].Cells[column].Selected;
        }

        internal void SelectCell(UltraGridCell cell, bool selected)
        {
            int row = shown.IndexOf(cell.Row), column = shownColumns.IndexOf(cell.Column);
            if (row >= 0 && column >= 0)
                view.Rows[row].Cells[column].Selected = selected;
        }

        internal List<UltraGridRow> SelectedRowList() =>
            view.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index).OrderBy(i => i).Where(i => i < shown.Count).Select(i => shown[i]).ToList();

        internal List<UltraGridCell> SelectedCellList() =>
            view.SelectedCells.Cast<DataGridViewCell>().Select(c => CellAt(c.RowIndex, c.ColumnIndex)).Where(c => c != null).ToList();

        internal void ClearSelection() => view.ClearSelection();

        internal void InvalidateRow(UltraGridRow row)
        {
            int index = shown.IndexOf(row);
            if (index >= 0)
                view.InvalidateRow(index);
        }

        internal UltraGridRow FirstShownRow
        {
            get
            {
                int index = view.FirstDisplayedScrollingRowIndex;
                return index >= 0 && index < shown.Count ? shown[index] : null;
            }
        }

        internal void ScrollIntoView(UltraGridRow row)
        {
            int index = shown.IndexOf(row);
            if (index >= 0)
                view.FirstDisplayedScrollingRowIndex = index;
        }

        /// <summary>Adds a new item to the bound list (an IBindingList, or an UltraDataSource) and activates its row.</summary>
        internal UltraGridRow AddNewRow()
        {
            if (dataSource is UltraDataSource uds)
                uds.Rows.Add();
            else if (BoundList() is IBindingList list && list.AllowNew)
                list.AddNew();
            else
                return null;
            Rebind();
            var row = allRows.LastOrDefault();
            if (row != null)
            {
                row.IsAddRow = true;
                ActiveRow = row;
            }
            return row;
        }

        /// <summary>Carries out a keyboard action; true when it did something.</summary>
        public bool PerformAction(UltraGridAction action) => PerformAction(action, false, false);

        public bool PerformAction(UltraGridAction action, bool shift, bool control)
        {
            bool done = true;
            int index = ActiveRow == null ? -1 : shown.IndexOf(ActiveRow);
            switch (action)
            {
                case UltraGridAction.FirstRowInGrid: ActiveRow = shown.FirstOrDefault(); break;
                case UltraGridAction.LastRowInGrid: ActiveRow = shown.LastOrDefault(); break;
                case UltraGridAction.NextRowByBand:
                case UltraGridAction.NextRowInGridByPage:
                    done = index + 1 < shown.Count;
                    if (done) ActiveRow = shown[index + 1];
                    break;
                case UltraGridAction.PrevRowByBand:
                    done = index > 0;
                    if (done) ActiveRow = shown[index - 1];
                    break;
                case UltraGridAction.EnterEditMode:
                case UltraGridAction.EnterEditModeWithText: done = view.BeginEdit(action == UltraGridAction.EnterEditModeWithText); break;
                case UltraGridAction.ExitEditMode:
                case UltraGridAction.EndEditMode:
                case UltraGridAction.CommitRow: done = view.EndEdit(); break;
                case UltraGridAction.CancelRowEditMode: done = view.CancelEdit(); break;
                case UltraGridAction.Copy:
                case UltraGridAction.CopyWithHeaders:
                    view.ClipboardCopyMode = action == UltraGridAction.CopyWithHeaders ? DataGridViewClipboardCopyMode.EnableWithAutoHeaderText : DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
                    var content = view.GetClipboardContent();
                    if (content != null) Clipboard.SetDataObject(content);
                    break;
                case UltraGridAction.DeleteRows: done = DeleteSelectedRows(true); break;
                case UltraGridAction.AddNewRow: done = AddNewRow() != null; break;
                case UltraGridAction.ToggleRowGroupByBox: DisplayLayout.GroupByBox.Hidden = !DisplayLayout.GroupByBox.Hidden; break;
                default: done = false; break;
            }
            AfterPerformAction?.Invoke(this, new AfterUltraGridPerformActionEventArgs(action));
            return done;
        }

        /// <summary>Deletes the selected rows from the bound list, after BeforeRowsDeleted allows it.</summary>
        public bool DeleteSelectedRows(bool displayPrompt)
        {
            var rows = Selected.Rows.Where(r => r.IsDataRow).ToArray();
            if (rows.Length == 0 || DisplayLayout.Override.AllowDelete == DefaultableBoolean.False)
                return false;
            // displayPrompt is only passed on in the event arguments; this stub never shows a
            // confirmation itself. In Infragistics, true makes the grid show its own confirmation
            // message before the rows are deleted, unless a BeforeRowsDeleted handler turns that
            // off.
            var args = new BeforeRowsDeletedEventArgs(rows, displayPrompt);
            BeforeRowsDeleted?.Invoke(this, args);
            if (args.Cancel)
                return false;
            var list = BoundList() as IList;
            foreach (var row in rows.OrderByDescending(r => r.ListIndex))
            {
                if (dataSource is UltraDataSource uds)
                    uds.Rows.RemoveAt(row.ListIndex);
                else if (list != null && !list.IsReadOnly && !list.IsFixedSize)
                    list.RemoveAt(row.ListIndex);
            }
            Rebind();
            return true;
        }

        public bool DeleteSelectedRows() => DeleteSelectedRows(true);

        /// <summary>The grid's rows as the view shows them, for printing and export.</summary>
        internal IReadOnlyList<UltraGridRow> ShownRows => shown;
        internal IReadOnlyList<UltraGridColumn> ShownColumns => shownColumns;

        /// <summary>Shows the print preview of the grid's rows (as a printed table).</summary>
        public void PrintPreview() { using (var document = new UltraGridPrintDocument { Grid = this }) { using (var dialog = new PrintPreviewDialog { Document = document }) dialog.ShowDialog(this); } }

        public void Print() { using (var document = new UltraGridPrintDocument { Grid = this }) document.Print(); }

        /// <summary>Shows the print preview of the grid's rows through the print document given (its page settings), under the title given (none: the dialog's own), as a dialog or not.</summary>
        public void PrintPreview(UltraGridPrintDocument document, string title, bool modal)
        {
            document.Grid = this;
            var dialog = new PrintPreviewDialog { Document = document };
            if (!string.IsNullOrEmpty(title))
                dialog.Text = title;
            if (modal)
                using (dialog) dialog.ShowDialog(this);
            else
            {
                dialog.FormClosed += (sender, e) => dialog.Dispose();
                dialog.Show(this);
            }
        }
    }

    /// <summary>A drop down grid: a value list over the bound list, its ValueMember giving the value and DisplayMember the text.</summary>
    public class UltraDropDown : UltraGrid, IValueList
    {
        public string ValueMember { get; set; }
        public string DisplayMember { get; set; }
        public int MaxDropDownItems { get; set; }
        public int DropDownWidth { get; set; }

        // The item picked in the drop down: its active row's place in the data source.
        public int SelectedItemIndex => ActiveRow?.ListIndex ?? -1;

        public string GetText(object dataValue)
        {
            foreach (var row in Rows.DataRows())
                if (Equals(row.GetCellValue(ValueMember), dataValue))
                    return Convert.ToString(row.GetCellValue(DisplayMember ?? ValueMember));
            return dataValue?.ToString();
        }
    }

    /// <summary>Prints the grid's shown rows as a table: the headers, then a line a row.</summary>
    public class UltraGridPrintDocument : System.Drawing.Printing.PrintDocument
    {
        private int nextRow;

        public UltraGrid Grid { get; set; }

        protected override void OnBeginPrint(System.Drawing.Printing.PrintEventArgs e)
        {
            nextRow = 0;
            base.OnBeginPrint(e);
        }

        protected override void OnPrintPage(System.Drawing.Printing.PrintPageEventArgs e)
        {
            base.OnPrintPage(e);
            if (Grid == null)
                return;
            var font = Grid.Font;
            float y = e.MarginBounds.Top, line = font.GetHeight(e.Graphics) + 2;
            var columns = Grid.ShownColumns;
            float width = columns.Count == 0 ? 0 : e.MarginBounds.Width / (float)columns.Count;
            for (int c = 0; c < columns.Count; c++)
                e.Graphics.DrawString(columns[c].Header.Caption, new Font(font, FontStyle.Bold), Brushes.Black, new RectangleF(e.MarginBounds.Left + c * width, y, width, line));
            y += line;
            var rows = Grid.ShownRows;
            while (nextRow < rows.Count && y + line <= e.MarginBounds.Bottom)
            {
                var row = rows[nextRow++];
                if (row is UltraGridGroupByRow group)
                    e.Graphics.DrawString(group.GetDescription(), font, Brushes.Black, e.MarginBounds.Left, y);
                else
                    for (int c = 0; c < columns.Count; c++)
                        e.Graphics.DrawString(row.Cells[columns[c]].Text, font, Brushes.Black, new RectangleF(e.MarginBounds.Left + c * width, y, width, line));
                y += line;
            }
            e.HasMorePages = nextRow < rows.Count;
        }
    }
}
