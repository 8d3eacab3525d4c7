/*
 * Shows a read-only grid of rows of one type that can be filtered and sorted, and raises RowOpened
 * with the bound object when the user opens a row. Configure must run first. It records the row
 * type, binds that type as an empty schema, sets up the grid and an optional search box, and, when
 * given a caption, wires the context menu and double-click handlers. SetDataSource then swaps in
 * the real list and the row count that searching uses. Right-button presses record the row under
 * the pointer so the menu item opens that row rather than only the active one.
 */
using Draritix.Producer.Query;
using System;
using System.Collections;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Extensibility;

namespace Draritix.Producer.Windows.Forms
{
    public partial class DescribeDataContainerRows : AdvancedControl, IDocument
    {
        /// <summary>
        /// Kept so SetDataSource can fall back to binding the bare type when given a null list,
        /// which keeps the grid's columns while showing no rows.
        /// </summary>
        private Type _rowType;
        private bool _rowSearchFound;
        /// <summary>
        /// Row under the pointer at the last right-button press, or null when that press hit no
        /// row; read by the context menu item.
        /// </summary>
        private UltraGridRow _lastOvernNewWindowRightMouseDown;
        private Int32 _rowCount;

        public int RowCount
        {
            get
            {
                return _rowCount;
            }
            private set
            {
                _rowCount = value;
            }
        }

        /// <summary>
        /// Raised with a row's bound list object; it can only fire once Configure got a non-empty
        /// caption, since only then are the menu and double-click handlers attached.
        /// </summary>
        public event EventHandler<Object> RowOpened;

        public DescribeDataContainerRows()
        {
            //
            // The InitializeComponent() call is required for Windows Forms designer support.
            //
            InitializeComponent();
        }

        public void Configure(DisplayColumnDefinitionCollection columns, Type rowType, String accessibleName, bool withSearch, string openRowCaption = null)
        {
            try
            {
                _rowType = rowType;

                // Binding a Type gives the grid an empty list of that type, so the columns exist
                // before any data arrives.
                rowsBindingSource.DataSource = rowType;

                rowsGrid.Configure(this.ownerClass, executionOptionsClass,
                                       this, columns, rowsToolStrip, false, true);

                rowsGrid.AccessibleName = accessibleName;

                if (withSearch)
                {
                    SearchToolStripBox.AddFind(this.ownerClass, executionOptionsClass,
                                          this, rowsToolStrip, DataContext.Current.Translations.fenladex_find, DataContext.Current.Translations.fenladex_querytool_search_trace_supertip, SearchRowsGrid);
                }

                // Hides the strip when neither the grid setup nor the search box added any item.
                rowsToolStrip.Visible = rowsToolStrip.Items.Count > 0;

                if (!string.IsNullOrEmpty(openRowCaption))
                {
                    Configure(openRowCaption);
                }
            }
            catch (Exception e)
            {
                ApplicationErrorHelper.HandleUnexpectedException(this.ownerClass, this.executionOptionsClass, null, e);
            }
        }

        private void Configure(string openRowCaption)
        {
            // Grid context menu.
            //
            var openRowNewWindowMenu = new ContextMenuStrip(components);
            var openRowNewWindowMenuItem = new ToolStripMenuItem(openRowCaption);
            openRowNewWindowMenuItem.Click +=
                new EventHandler(openRowMenuItem_Click);
            openRowNewWindowMenu.Items.Add(openRowNewWindowMenuItem);

            rowsGrid.ContextMenuStrip = openRowNewWindowMenu;
            rowsGrid.MouseDown += new MouseEventHandler(rowsGrid_MouseDown);

            // Row.
            //
            rowsGrid.DoubleClickRow += new DoubleClickRowEventHandler(rowsGrid_DoubleClickRow);

            // Cell: e.g. when not overridden row style.
            //
            rowsGrid.DoubleClickCell += new DoubleClickCellEventHandler(rowsGrid_DoubleClickCell);
        }

        private void rowsGrid_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                // Only right-button presses are tracked, so a left click leaves the stored row
                // unchanged.
                if (e.Button != MouseButtons.Right)
                {
                    return;
                }

                // The null-conditional steps leave element null if the layout or its UI element is
                // absent, so the stored row becomes null instead of throwing.
                var element = rowsGrid.DisplayLayout?.UIElement
                                     ?.ElementFromPoint(new System.Drawing.Point(e.X, e.Y));

                _lastOvernNewWindowRightMouseDown = element?.GetContext(typeof(UltraGridRow)) as UltraGridRow;
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(this.ownerClass, executionOptionsClass, null, ex);
            }
        }

        private void openRowMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Prefers the row recorded at the right-click: right-clicking row 3 and choosing
                // the item opens row 3's object, while right-clicking empty space stores null, so
                // the active row is used instead.
                HandleOpenRow((_lastOvernNewWindowRightMouseDown ?? rowsGrid.ActiveRow)?.ListObject);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(this.ownerClass, executionOptionsClass, null, ex);
            }
        }

        private void rowsGrid_DoubleClickRow(object sender, DoubleClickRowEventArgs e)
        {
            try
            {
                HandleOpenRow(e.Row?.ListObject);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(this.ownerClass, executionOptionsClass, null, ex);
            }
        }

        private void rowsGrid_DoubleClickCell(object sender, DoubleClickCellEventArgs e)
        {
            try
            {
                HandleOpenRow(e.Cell?.Row?.ListObject);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(this.ownerClass, executionOptionsClass, null, ex);
            }
        }

        /// <summary>
        /// Null rows are dropped, so double-clicks on headers or empty space raise nothing.
        /// </summary>
        private void HandleOpenRow(Object row)
        {
            if (row != null)
            {
                RowOpened?.Invoke(this, row);
            }
        }

        private bool SearchRowsGrid(string key, SearchStep searchStep, bool ignoreCase)
        {
            // _rowSearchFound is passed by ref so SearchInGrid can carry its value across
            // successive find steps.
            return rowsGrid.SearchInGrid(key, searchStep, ignoreCase, RowCount, ref _rowSearchFound);
        }

        public void SetDataSource(IList rows)
        {
            try
            {
                // A null list counts as 0 rows and the binding reverts to _rowType; for example,
                // SetDataSource(null) after 12 rows leaves an empty grid that keeps its columns,
                // with RowCount 0.
                RowCount = rows?.Count ?? 0;

                rowsBindingSource.DataSource = rows ?? (object)_rowType;
            }
            catch (Exception e)
            {
                ApplicationErrorHelper.HandleUnexpectedException(this.ownerClass, this.executionOptionsClass, null, e);
            }
        }

        #region IDocument

        private IDocumentManager _documentManager;
        
        public IDocumentManager DocumentManager
        {
            get
            {
                return _documentManager;
            }
            private set
            {
                _documentManager = value;
            }
        }

        /// <summary>
        /// Follows the WinForms ShouldSerialize naming pattern, so the designer never writes
        /// DocumentManager into generated code.
        /// </summary>
        public bool ShouldSerializeDocumentManager()
        {
            return false;
        }

        /// <summary>
        /// Activation needs no work here, and Deactivate always permits it by returning true.
        /// </summary>
        public void Activate()
        {
        }

        public bool Deactivate()
        {
            return true;
        }

        public void Initialize(IDocumentManager documentManager)
        {
            DocumentManager = documentManager;
        }

        #endregion
    }
}
