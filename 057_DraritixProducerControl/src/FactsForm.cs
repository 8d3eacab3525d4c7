/*
 * This form shows a ResultSet in a read-only Infragistics grid that fetches its cell values on
 * demand. SetDataSource stores the result set, and ReloadDataTable rebuilds the unbound data
 * source from it: one column per field, a map from field name to column index, and a row count
 * equal to the number of result rows. The grid then binds to it and resizes its columns. The
 * CellDataRequested handler reads each cell from the stored result set through that map. Escape
 * and File > Exit close the form, and every handler here passes exceptions to the application's
 * unexpected-exception handler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinGrid;

using Draritix.Producer;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// Displays the rows of a result set in a grid.
    /// </summary>
    public class FactsForm : Form
    {
        /// <summary>
        /// Maps each column key, which is the field name, to its column index. ReloadDataTable
        /// rebuilds it together with the columns, and the cell handler reads it. A repeated field
        /// name makes Add throw, and the columns after it are not added.
        /// </summary>
        Dictionary<string, int> _columnKeyToIndex = new Dictionary<string, int>();
        /// <summary>
        /// Holds the result set from the last SetDataSource call. It stays null until then, and in
        /// that case ReloadDataTable leaves the grid empty.
        /// </summary>
        private ResultSet _actionTable;

        private IContainer components;
        private ToolStripContainer ctlToolStripContainer;
        private StatusStrip ctlStatusStrip;
        private MenuStrip ctlMenuStrip;
        private ToolStrip ctlActionsToolStrip;
        private UltraGrid ctlGrid;
        private UltraDataSource ctlDataSource;
        private ToolStripMenuItem ctlFileMenu;
        private ToolStripMenuItem ctlFileExitMenu;

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        /// <summary>
        /// The facts form as the block and parameter editors open it, with their state (written from those callers; the
        /// flag that they pass as false changes nothing here).
        /// </summary>
        public FactsForm(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, bool flag) : this()
        {
        }

        /// <summary>
        /// Shows the facts that a statement of the editors gives with its parameters (written from those callers): the
        /// statement runs on the connection, and its result is shown as SetDataSource(ResultSet) shows a result. The
        /// business object that they name with it changes nothing here.
        /// </summary>
        public void SetDataSource(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, string sql, ParameterList parameters, string businessObject)
        {
            // Runs the statement through the connection manager for this owner and these options,
            // then hands the result to the other overload. Failures while running the statement
            // reach the caller, because only that overload catches exceptions.
            SetDataSource(DataContext.Current.GetConnectionManager(owner, executionOptions).PassthroughSqlActionTable(owner, executionOptions, sql, parameters));
        }

        /// <summary>
        /// The editors' constructor chains to this one, so all the setup happens here.
        /// </summary>
        public FactsForm()
        {
            try
            {
                InitializeComponent();

                // Application form icon.
                Icon = Utility.Current.ApplicationIcon;

                Text = string.Format(Properties.Resources.WindowNameFormat, Utility.Current.ApplicationName, DataContext.Current.Translations.fenladex_facts_form);

                ctlFileMenu.Text = DataContext.Current.Translations.fenladex_control_file;
                ctlFileExitMenu.Text = DataContext.Current.Translations.fenladex_control_exit;

                // The data source stores only a row count and no values, so this handler supplies
                // every value the grid shows.
                ctlDataSource.CellDataRequested += ctlDataSource_CellDataRequested;
                ctlGrid.SetAllowedKeys(null, ctlActionsToolStrip, true, true);
            }
            catch (Exception e)
            {
                Utility.Current.HandleUnexpectedException(e);
            }
        }

        /// <summary>
        /// Configures the form to display the specified result set.
        /// </summary>
        /// <param name="actionTable">Result set with actions to display.</param>
        public void SetDataSource(ResultSet actionTable)
        {
            try
            {
                // If the assertion fails and execution continues, a null table makes
                // ReloadDataTable show an empty grid.
                Trace.Assert(actionTable != null);

                this._actionTable = actionTable;
                ReloadDataTable();
            }
            catch (Exception e)
            {
                Utility.Current.HandleUnexpectedException(e);
            }
        }

        /// <summary>
        /// Reloads the table for the grid.
        /// </summary>
        private void ReloadDataTable()
        {
            try
            {
                // Columns, the map and rows are cleared first so that a second call does not mix
                // old columns or indexes with the new ones.
                ctlDataSource.Band.Columns.Clear();
                _columnKeyToIndex.Clear();
                ctlDataSource.Rows.SetCount(0);

                if (_actionTable != null)
                {
                    foreach (FieldDefinition fieldDefinition in _actionTable.Fields)
                    {
                        UltraDataColumn dataColumn = ctlDataSource.Band.Columns.Add(fieldDefinition.Name);
                        _columnKeyToIndex.Add(fieldDefinition.Name, dataColumn.Index);
                    }

                    // For example, fields A and B with three result rows give columns 0 and 1 and
                    // three rows, and the grid then asks the handler for each cell it needs.
                    ctlDataSource.Rows.SetCount(_actionTable.Result.Count);
                }

                // Binding again after the rebuild lets the grid pick up the new columns.
                // Auto-resizing looks only at visible rows, so its cost does not grow with the
                // size of the result.
                ctlGrid.DataBind();
                ctlGrid.DisplayLayout.PerformAutoResizeColumns(true, PerformAutoSizeType.VisibleRows);
            }
            catch (Exception e)
            {
                Utility.Current.HandleUnexpectedException(e);
            }
        }

        /// <summary>
        /// Responds to special keys that are normally treated as <see cref="FactsForm"/> input.
        /// </summary>
        /// <param name="keyData">Code for the key that was pressed.</param>
        /// <returns>True if the key was processed, false if not.</returns>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            try
            {
                switch (keyData)
                {
                    case Keys.Escape:

                        // Returning true marks Escape as handled, so the base class does not
                        // process it again.
                        Close();
                        return true;

                }
            }
            catch (Exception e)
            {
                Utility.Current.HandleUnexpectedException(e);
            }

            return base.ProcessDialogKey(keyData);
        }

        private void ctlDataSource_CellDataRequested(object sender, CellDataRequestedEventArgs args)
        {
            try
            {
                // The row index and the column key together pick the value. For example, row 2 of
                // column "B" reads Result[2][1] when B was the second field added.
                object cellData = this._actionTable.Result[args.Row.Index][_columnKeyToIndex[args.Column.Key]];

                if (cellData == null || cellData is DBNull)
                {
                    // Both null and DBNull are shown as the text "[null]", so empty cells can be
                    // told apart from empty strings.
                    args.Data = "[null]";
                }
                else
                {
                    args.Data = cellData;
                }
            }
            catch (Exception e)
            {
                Utility.Current.HandleUnexpectedException(e);
            }
        }


        /// <summary>
        /// Wired to File &gt; Exit in InitializeComponent, which also gives that menu item the
        /// Alt+F4 shortcut.
        /// </summary>
        private void ctlMenuFileExit_Click(object sender, EventArgs e)
        {
            try
            {
                Close();
            }
            catch (Exception err)
            {
                Utility.Current.HandleUnexpectedException(err);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The container owns the data source, which was created with it, so disposing the
            // container also disposes the data source.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls of the form.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.ctlToolStripContainer = new ToolStripContainer();
            this.ctlStatusStrip = new StatusStrip();
            this.ctlGrid = new UltraGrid();
            this.ctlDataSource = new UltraDataSource(this.components);
            this.ctlMenuStrip = new MenuStrip();
            this.ctlFileMenu = new ToolStripMenuItem();
            this.ctlFileExitMenu = new ToolStripMenuItem();
            this.ctlActionsToolStrip = new ToolStrip();
            this.ctlToolStripContainer.BottomToolStripPanel.SuspendLayout();
            this.ctlToolStripContainer.ContentPanel.SuspendLayout();
            this.ctlToolStripContainer.TopToolStripPanel.SuspendLayout();
            this.ctlToolStripContainer.SuspendLayout();
            ((ISupportInitialize)(this.ctlGrid)).BeginInit();
            ((ISupportInitialize)(this.ctlDataSource)).BeginInit();
            this.ctlMenuStrip.SuspendLayout();
            this.SuspendLayout();
            //
            // ctlToolStripContainer
            //
            this.ctlToolStripContainer.BottomToolStripPanel.Controls.Add(this.ctlStatusStrip);
            this.ctlToolStripContainer.ContentPanel.Controls.Add(this.ctlGrid);
            this.ctlToolStripContainer.ContentPanel.Size = new Size(784, 491);
            this.ctlToolStripContainer.Dock = DockStyle.Fill;
            this.ctlToolStripContainer.Location = new Point(0, 0);
            this.ctlToolStripContainer.Name = "ctlToolStripContainer";
            this.ctlToolStripContainer.Size = new Size(784, 562);
            this.ctlToolStripContainer.TabIndex = 0;
            this.ctlToolStripContainer.Text = "ctlToolStripContainer";
            this.ctlToolStripContainer.TopToolStripPanel.Controls.Add(this.ctlMenuStrip);
            this.ctlToolStripContainer.TopToolStripPanel.Controls.Add(this.ctlActionsToolStrip);
            //
            // ctlStatusStrip
            //
            this.ctlStatusStrip.Dock = DockStyle.None;
            this.ctlStatusStrip.Location = new Point(0, 0);
            this.ctlStatusStrip.Name = "ctlStatusStrip";
            this.ctlStatusStrip.Size = new Size(784, 22);
            this.ctlStatusStrip.TabIndex = 0;
            //
            // ctlGrid
            //
            this.ctlGrid.DataMember = string.Empty;
            this.ctlGrid.DataSource = this.ctlDataSource;
            this.ctlGrid.DisplayLayout.CaptionVisible = DefaultableBoolean.False;
            this.ctlGrid.DisplayLayout.Override.AllowAddNew = AllowAddNew.No;
            this.ctlGrid.DisplayLayout.Override.AllowColSizing = AllowColSizing.Free;
            this.ctlGrid.DisplayLayout.Override.AllowDelete = DefaultableBoolean.False;
            this.ctlGrid.DisplayLayout.Override.AllowRowFiltering = DefaultableBoolean.True;
            this.ctlGrid.DisplayLayout.Override.AllowRowSummaries = AllowRowSummaries.True;
            this.ctlGrid.DisplayLayout.Override.AllowUpdate = DefaultableBoolean.False;
            this.ctlGrid.DisplayLayout.Override.CellClickAction = CellClickAction.RowSelect;
            this.ctlGrid.DisplayLayout.Override.HeaderClickAction = HeaderClickAction.SortMulti;
            this.ctlGrid.DisplayLayout.Override.SelectTypeCell = SelectType.None;
            this.ctlGrid.DisplayLayout.Override.SelectTypeCol = SelectType.None;
            this.ctlGrid.DisplayLayout.Override.SelectTypeRow = SelectType.Extended;
            this.ctlGrid.DisplayLayout.ViewStyle = ViewStyle.SingleBand;
            this.ctlGrid.DisplayLayout.ViewStyleBand = ViewStyleBand.OutlookGroupBy;
            this.ctlGrid.Dock = DockStyle.Fill;
            this.ctlGrid.Location = new Point(0, 0);
            this.ctlGrid.Name = "ctlGrid";
            this.ctlGrid.Size = new Size(784, 491);
            this.ctlGrid.TabIndex = 0;
            this.ctlGrid.Text = "ctlGrid";
            //
            // ctlDataSource
            //
            this.ctlDataSource.AllowAdd = false;
            this.ctlDataSource.AllowDelete = false;
            //
            // ctlMenuStrip
            //
            this.ctlMenuStrip.Dock = DockStyle.None;
            this.ctlMenuStrip.Items.AddRange(new ToolStripItem[] {
            this.ctlFileMenu});
            this.ctlMenuStrip.Location = new Point(0, 0);
            this.ctlMenuStrip.Name = "ctlMenuStrip";
            this.ctlMenuStrip.Size = new Size(784, 24);
            this.ctlMenuStrip.TabIndex = 0;
            this.ctlMenuStrip.Text = "ctlMenuStrip";
            //
            // ctlFileMenu
            //
            this.ctlFileMenu.DropDownItems.AddRange(new ToolStripItem[] {
            this.ctlFileExitMenu});
            this.ctlFileMenu.Name = "ctlFileMenu";
            this.ctlFileMenu.Size = new Size(37, 20);
            this.ctlFileMenu.Text = "File";
            //
            // ctlFileExitMenu
            //
            this.ctlFileExitMenu.Name = "ctlFileExitMenu";
            this.ctlFileExitMenu.ShortcutKeys = ((Keys)((Keys.Alt | Keys.F4)));
            this.ctlFileExitMenu.Size = new Size(152, 22);
            this.ctlFileExitMenu.Text = "Exit";
            this.ctlFileExitMenu.Click += new EventHandler(this.ctlMenuFileExit_Click);
            //
            // ctlActionsToolStrip
            //
            this.ctlActionsToolStrip.Dock = DockStyle.None;
            this.ctlActionsToolStrip.Location = new Point(3, 24);
            this.ctlActionsToolStrip.Name = "ctlActionsToolStrip";
            this.ctlActionsToolStrip.Size = new Size(111, 25);
            this.ctlActionsToolStrip.TabIndex = 1;
            //
            // FactsForm
            //
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(784, 562);
            this.Controls.Add(this.ctlToolStripContainer);
            this.MainMenuStrip = this.ctlMenuStrip;
            this.Name = "FactsForm";
            this.Text = "FactsForm";
            this.ctlToolStripContainer.BottomToolStripPanel.ResumeLayout(false);
            this.ctlToolStripContainer.BottomToolStripPanel.PerformLayout();
            this.ctlToolStripContainer.ContentPanel.ResumeLayout(false);
            this.ctlToolStripContainer.TopToolStripPanel.ResumeLayout(false);
            this.ctlToolStripContainer.TopToolStripPanel.PerformLayout();
            this.ctlToolStripContainer.ResumeLayout(false);
            this.ctlToolStripContainer.PerformLayout();
            ((ISupportInitialize)(this.ctlGrid)).EndInit();
            ((ISupportInitialize)(this.ctlDataSource)).EndInit();
            this.ctlMenuStrip.ResumeLayout(false);
            this.ctlMenuStrip.PerformLayout();
            this.ResumeLayout(false);
        }
    }

}
