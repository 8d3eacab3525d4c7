/*
 * Shows the shared store of executed SQL statements in a grid the user can filter, sort and group,
 * and lets the user copy a statement or give it a name. One static set of column definitions
 * serves all instances; each instance uses it to tag and align grid columns, build its toolstrip
 * and later translate the headers. Data arrives only once the window handle exists: HandleCreated
 * calls RefreshContent, which refreshes the document manager and then rebinds the binding source
 * to the history store. Two static display filters turn the raw execution time and SQL text into
 * readable cell text, and Activate puts this control's toolstrip into the nearest toolstrip
 * container.
 */
namespace Draritix.Producer.Windows.Forms
{
  using Infragistics.Win.UltraWinGrid;
  using Draritix.Data;
  using Draritix.Producer.Data;
  using Draritix.Windows.Forms;
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Windows.Forms;

  /// <summary>
  /// User control showing the history of executed SQL statements.
  /// </summary>
  public class SqlHistoryList : UserControl, IDocument
  {
    /// <summary>
    /// Toolstrip with all active button.
    /// </summary>
    private ToolStrip toolStrip;
    /// <summary>
    /// Manager for opening and closing of documents in the interface.
    /// </summary>
    private IDocumentManager documentManager;

    /// <summary>
    /// Column configuration.
    /// </summary>
    private static ColumnDefinitionCollection columnDefinitions;

    /// <summary>
    /// Static constructor for creating the column definitions.
    /// </summary>
    static SqlHistoryList()
    {
      // Runs once, on first use of the type, and reads translation keys from DataContext.Current,
      // so that context must already exist; an exception here surfaces as a
      // TypeInitializationException and makes the type unusable for the rest of the process.
      columnDefinitions = new ColumnDefinitionCollection();

      // Execution time and SQL text get custom display filters. The widths 100 and 500 match the
      // designer columns.
      columnDefinitions.Add(null, "fenladex_execution_time", Draritix.Producer.Data.DataContext.Current.TranslationKeys.fenladex_execution_time, "System.String", 100, ColumnOptions.DisplayColumn, null, null, false, true, false, executionTime_CustomDataFilter);
      columnDefinitions.Add(null, "fenladex_rows_affected", Draritix.Producer.Data.DataContext.Current.TranslationKeys.fenladex_rows_affected, "System.Int32", 100, ColumnOptions.DisplayColumn, null, null, false, true, false, null);
      columnDefinitions.Add(null, "fenladex_execution_start", Draritix.Producer.Data.DataContext.Current.TranslationKeys.fenladex_execution_start, "System.DateTime", 100, ColumnOptions.DisplayColumn, null, null, false, false, false, null);
      columnDefinitions.Add(null, "fenladex_name", Draritix.Producer.Data.DataContext.Current.TranslationKeys.fenladex_name, "System.String", 100, ColumnOptions.DisplayColumn, null, null, false, true, false, null);
      columnDefinitions.Add(null, "fenladex_sql_text", Draritix.Producer.Data.DataContext.Current.TranslationKeys.fenladex_sql_text, "System.String", 500, ColumnOptions.DisplayColumn, null, null, false, true, false, sql_CustomDataFilter);
    }

    /// <summary>
    /// Standard constructor.
    /// </summary>
    public SqlHistoryList()
    {
      // The designer builds the band, so its columns can be looked up by definition key below.
      InitializeComponent();

      toolStrip = new ToolStrip();

      toolStrip.Stretch = true;

      // The same static definitions feed every instance's toolstrip. SetTranslations repeats this
      // call with a new toolstrip after a language change.
      this.ultraGrid1.SetAllowedKeys(columnDefinitions, toolStrip, false, true);

      // Binding is deferred to handle creation rather than done here, so the grid loads data only
      // once it has a window.
      this.HandleCreated += new EventHandler(SqlHistoryList_HandleCreated);

      {
        UltraGridBand band = this.ultraGrid1.DisplayLayout.Bands[0];

        foreach (KeyValuePair<string, ColumnDefinition> pair in columnDefinitions)
        {
          ColumnDefinition columnDefinition = pair.Value;

          UltraGridColumn column = band.Columns[columnDefinition.Key];
          // The key stored in Tag is what SetTranslations later uses to find each column's label.
          column.Tag = columnDefinition.Key;

          // Numeric and date columns are right-aligned, for example rows affected and execution
          // start; text columns keep the default alignment.
          if (columnDefinition.DisplayControl == "System.Int32")
          {
            column.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
          }
          if (columnDefinition.DisplayControl == "System.DateTime")
          {
            column.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
          }
        }
      }

      // Index 0 is the copy item and index 1 the naming item, in the order InitializeComponent
      // adds them.
      this.contextMenuStrip1.Items[0].Text = DataContext.Current.Translations.fenladex_copy_query;
      this.contextMenuStrip1.Items[1].Text = DataContext.Current.Translations.fenladex_add_to_named_sqls;
    }

    /// <summary>
    /// Apply translations.
    /// </summary>
    public void SetTranslations()
    {
      // Set translated header captions.
      foreach (UltraGridColumn column in this.ultraGrid1.DisplayLayout.Bands[0].Columns)
      {
        // This needs every band column to carry a Tag that is a key in the definitions. A column
        // without one throws here, and the exception leaves this method.
        column.Header.Caption = DataContext.Current.GetTranslation(columnDefinitions[column.Tag.ToString()].Label);
      }

      // A new toolstrip replaces the old one so that SetAllowedKeys builds it again with the
      // current language. The call to Activate below then swaps it into the container.
      this.toolStrip = new ToolStrip();

      this.toolStrip.Stretch = true;

      this.ultraGrid1.SetAllowedKeys(columnDefinitions, this.toolStrip, false, true);

      this.contextMenuStrip1.Items[0].Text = DataContext.Current.Translations.fenladex_copy_query;
      this.contextMenuStrip1.Items[1].Text = DataContext.Current.Translations.fenladex_add_to_named_sqls;

      // Otherwise the translations are not shown.
      this.Activate();
    }

    /// <summary>
    /// Binds the grid to the datasource.
    /// </summary>
    private void Bind()
    {
      try
      {
        // The binding source points at the shared store, not a copy, so every SqlHistoryList
        // instance shows the same entries.
        this.fenladexSqlHistoryBindingSource.DataSource = SqlHistoryStore.Current;
      }
      catch (Exception exception)
      {
        UtilityBase.Current.HandleUnexpectedException(exception);
      }
    }

    /// <summary>
    /// Refreshes the content (the form that the history view calls, with its state).
    /// </summary>
    public void RefreshContent(GlobalState owner, ExecutionOptions executionOptions) => RefreshContent();

    /// <summary>
    /// Refreshes the content.
    /// </summary>
    public void RefreshContent()
    {
      try
      {
        // The document manager is null until Initialize runs; refreshing it is skipped until then.
        if (this.documentManager != null)
        {
          this.documentManager.RefreshContent();
        }
        // Assigning the type first makes the store assignment in Bind a change of value, so the
        // binding source rebuilds its list even when the store object is the same.
        this.fenladexSqlHistoryBindingSource.DataSource = typeof(SqlHistory);

        this.Bind();
      }
      catch (Exception exception)
      {
        UtilityBase.Current.HandleUnexpectedException(exception);
      }
    }

    /// <summary>
    /// Number of result records.
    /// </summary>
    public int RecordCount
    {
      get
      {
        // Counts the grid's rows, not the entries in the store.
        return this.ultraGrid1.Rows.Count;
      }
    }

    /// <summary>
    /// Event handler called when a handle is created for this control.
    /// </summary>
    /// <param name="sender">Originator of the event.</param>
    /// <param name="e">Additional information.</param>
    private void SqlHistoryList_HandleCreated(object sender, EventArgs e)
    {
      try
      {
        // Runs when the window handle is created; the constructor registers this handler.
        this.RefreshContent();
      }
      catch (Exception exception)
      {
        UtilityBase.Current.HandleUnexpectedException(exception);
      }
    }

    /// <summary>
    /// Initializes the look and feel of the grid.
    /// </summary>
    /// <param name="sender">Originator of the event.</param>
    /// <param name="e">Additional information.</param>
    private void ultraGrid1_InitializeLayout(object sender, InitializeLayoutEventArgs e)
    {
      // Allows multiple selected cells to be copied, and replaces the designer's Edit click action
      // with CellSelect so a click selects a cell instead of opening an editor.
      e.Layout.Override.AllowMultiCellOperations = AllowMultiCellOperation.Copy;
      e.Layout.Override.CellClickAction = CellClickAction.CellSelect;
    }

    /// <summary>
    /// Name sql.
    /// </summary>
    /// <param name="sender">Originator of the event.</param>
    /// <param name="e">Additional information.</param>
    private void nameSqlToolStripMenuItem_Click(object sender, EventArgs e)
    {
      try
      {
        // Acts only on a row that is active and backed by a SqlHistory; otherwise the menu item
        // does nothing.
        if (this.ultraGrid1.ActiveRow != null)
        {
          SqlHistory sh = this.ultraGrid1.ActiveRow.ListObject as SqlHistory;
          if (sh != null)
          {
            Label lbl = new Label();
            lbl.Anchor = AnchorStyles.Left;
            lbl.AutoSize = true;
            lbl.Text = DataContext.Current.Translations.fenladex_name;

            ComboBox comboBox = new ComboBox();
            comboBox.Dock = DockStyle.Fill;
            // The box starts with the entry's current name, and its list offers every non-empty
            // name already in the store, so the user can pick a name that is in use.
            comboBox.Text = sh.Name;
            for (int i = 0; i < SqlHistoryStore.Current.Count; i += 1)
            {
              if (!string.IsNullOrEmpty(SqlHistoryStore.Current[i].Name))
              {
                comboBox.Items.Add(SqlHistoryStore.Current[i].Name);
              }
            }

            Button okButton = new Button();
            okButton.Anchor = AnchorStyles.Right;
            okButton.AutoSize = true;
            okButton.DialogResult = DialogResult.OK;
            okButton.Location = new System.Drawing.Point(254, 20);
            okButton.Name = "okButton";
            okButton.TabIndex = 0;
            okButton.Text = DataContext.Current.Translations.fenladex_ok_button;
            okButton.Click += new System.EventHandler(this.okButton_Click);

            Button cancelButton = new Button();
            cancelButton.Anchor = AnchorStyles.Right;
            cancelButton.AutoSize = true;
            cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            cancelButton.Location = new System.Drawing.Point(292, 20);
            cancelButton.Name = "cancelButton";
            cancelButton.TabIndex = 0;
            cancelButton.Text = DataContext.Current.Translations.fenladex_cancel_button;

            // The label sits in column 0 and row 0, and the combo box spans the two columns after
            // it. OK and Cancel go in the second row.
            TableLayoutPanel optionsPanel = new TableLayoutPanel();
            optionsPanel.Dock = DockStyle.Fill;
            optionsPanel.ColumnCount = 3;
            optionsPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.AutoSize));
            optionsPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.Percent, 100));
            optionsPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.AutoSize));
            optionsPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.AutoSize));
            optionsPanel.Controls.Add(lbl, 0, 0);
            optionsPanel.SetColumnSpan(comboBox, 2);
            optionsPanel.Controls.Add(comboBox, 1, 0);
            optionsPanel.Controls.Add(okButton, 2, 1);
            optionsPanel.Controls.Add(cancelButton, 3, 1);
            optionsPanel.Dock = DockStyle.Fill;
            optionsPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            optionsPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
            optionsPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));

            Form optionsForm = new Form();
            optionsForm.Tag = sh;
            optionsForm.Text = DataContext.Current.Translations.fenladex_add_to_named_sqls;
            optionsForm.Icon = UtilityBase.Current.ApplicationIcon;
            optionsForm.Controls.Add(optionsPanel);
            optionsForm.Size = new System.Drawing.Size(400, 200);
            optionsForm.MinimumSize = new System.Drawing.Size(250, 200);
            // Enter triggers OK and Escape triggers Cancel. Each button's DialogResult closes the
            // modal form with that result.
            optionsForm.AcceptButton = okButton;
            optionsForm.CancelButton = cancelButton;

            // The dialog is modal, so the loop below runs only after the user closes the form.
            var dr = optionsForm.ShowDialog();
            if (dr == DialogResult.OK)
            {
              // Before the chosen name is assigned, it is taken off every stored query that holds
              // it, whether or not the grid is grouped, so each name belongs to at most one query.
              for (int i = 0; i < SqlHistoryStore.Current.Count; i++)
              {
                // For example, if entry A is named "daily" and the user gives B that name, A's
                // name becomes empty and then B gets "daily".
                SqlHistoryEntry sqlSingle = SqlHistoryStore.Current[i];
                if (!string.IsNullOrEmpty(sqlSingle.Name))
                {
                  if (sqlSingle.Name == comboBox.Text)
                  {
                    sqlSingle.Name = "";
                  }
                }
              }
              sh.Name = comboBox.Text;
              // Repaints the grid so the changed names are shown.
              this.ultraGrid1.Refresh();
            }
          }
        }
      }
      catch (Exception exception)
      {
        UtilityBase.Current.HandleUnexpectedException(exception);
      }
    }
    
    private void okButton_Click(object sender, EventArgs e)
    {
      SqlHistory sqlTmp = (sender as Button).Tag as SqlHistory; 
    }

    /// <summary>
    /// Copy sql.
    /// </summary>
    /// <param name="sender">Originator of the event.</param>
    /// <param name="e">Additional information.</param>
    private void copySqlToolStripMenuItem_Click(object sender, EventArgs e)
    {
      try
      {
        if (this.ultraGrid1.ActiveRow != null)
        {
          SqlHistory sh = this.ultraGrid1.ActiveRow.ListObject as SqlHistory;
          if (sh != null)
          {
            // Clipboard.SetText throws on a null or empty string. That exception goes to the
            // handler below, so copying an empty statement only reports an error.
            System.Windows.Forms.Clipboard.SetText(sh.Sql);
          }
        }
      }
      catch (Exception exception)
      {
        UtilityBase.Current.HandleUnexpectedException(exception);
      }
    }
    #region Custom filtering 

    /// <summary>
    /// Special implementation to display the execution time as a formatted time span.
    /// </summary>
    /// <param name="sender">Originator of the event.</param>
    /// <param name="e">Additional information.</param>
    /// <returns>Translated value or null.</returns>
    private static object executionTime_CustomDataFilter(object sender, CustomDataFilterEventArgs e)
    {
      // The context is cast without a check, so the filter assumes it is always called for a grid
      // cell whose row is bound to a SqlHistory.
      UltraGridCell cell = (UltraGridCell)e.Context;
      UltraGridRow row = cell.Row;
      SqlHistory sh = (SqlHistory)row.ListObject;

      switch (e.Direction)
      {
        case Infragistics.Win.ConversionDirection.EditorToOwner:
          e.Handled = true;
          // Values written back to the data object pass through unchanged.
          return e.Value;
        case Infragistics.Win.ConversionDirection.EditorToDisplay:
          e.Handled = true;
          // The displayed text comes from the entry, not from e.Value, and ExecutionTime is read
          // as milliseconds. For example, 1500 becomes a TimeSpan of 1.5 seconds before it is
          // formatted.
          return QueryTool.FormatExecutionTime(TimeSpan.FromMilliseconds(sh.ExecutionTime));
        default:
          e.Handled = true;
          // Every other direction is marked handled and yields null.
          return null;
      }
    }

    /// <summary>
    /// Special implementation to display the SQL statement in a single row.
    /// </summary>
    /// <param name="sender">Originator of the event.</param>
    /// <param name="e">Additional information.</param>
    /// <returns>Translated value or null.</returns>
    private static object sql_CustomDataFilter(object sender, CustomDataFilterEventArgs e)
    {
      switch (e.Direction)
      {
        case Infragistics.Win.ConversionDirection.EditorToOwner:
          e.Handled = true;
          return e.Value;
        case Infragistics.Win.ConversionDirection.EditorToDisplay:
          e.Handled = true;
          string sqlValue = e.Value as string;
          // Null or empty SQL shows as an empty cell and sets no tooltip.
          if (string.IsNullOrEmpty(sqlValue))
          {
            return string.Empty;
          }

          UltraGridCell ugc = e.Context as UltraGridCell;
          if(ugc != null)
          {
          // The tooltip keeps the full statement with its line breaks, while the cell shows the
          // shortened single-row text.
          ugc.ToolTipText = sqlValue;
          }

          // Only the ends are trimmed, so "\r\n  SELECT 1 \r\n" becomes "SELECT 1". Line breaks
          // and tabs inside the text stay.
          sqlValue = sqlValue.Trim(new char[] { ' ', '\n', '\r', '\t' });

          // Carriage returns inside the statement become spaces. Line feeds are left as they are.
          sqlValue = sqlValue.Replace((char)13, (char)32);
          sqlValue = sqlValue.Replace("  ", "");

          return sqlValue;
        default:
          e.Handled = true;
          return null;
      }
    }
    #endregion
      #region IDocument Members

      /// <summary>
      /// Initialize the user document.
      /// </summary>
      /// <param name="documentManager">Manager for opening and closing of documents in the interface.</param>
      public void Initialize(IDocumentManager documentManager)
    {
      // Stores the manager that RefreshContent refreshes before it rebinds the grid.
      this.documentManager = documentManager;
    }

    /// <summary>
    /// Activate this document's user interface.
    /// </summary>
    public void Activate()
    {
      try
      {
        // Searches from this control up through its parents for a toolstrip container, so Activate
        // only takes effect once the control is placed in one.
        System.Windows.Forms.ToolStripContainer toolStripContainer = UtilityBase.Current.FindParentOrSelf<System.Windows.Forms.ToolStripContainer>(this);

        if (toolStripContainer != null)
        {
          // Clearing the top panel first leaves only this document's toolstrip in it, replacing
          // whatever the previously active document put there.
          toolStripContainer.TopToolStripPanel.Controls.Clear();
          toolStripContainer.TopToolStripPanel.Controls.Add(this.toolStrip);
        }
      }
      catch (Exception exception)
      {
        UtilityBase.Current.HandleUnexpectedException(exception);
      }
    }

    /// <summary>
    /// Deactivate this document's user interface.
    /// </summary>
    /// <returns>true if and only if the document can be deactivated</returns>
    public bool Deactivate()
    {
      try
      {
        // Deactivation is never refused.
        return true;
      }
      catch (Exception exception)
      {
        UtilityBase.Current.HandleUnexpectedException(exception);
      }

      return false;
    }

    /// <summary>
    /// Releases all resources used by this document.
    /// </summary>
    /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // The components container holds the context menu and the binding source, because both are
        // created with it in InitializeComponent; the grid is released through the base class's
        // child controls.
        if (this.components != null)
        {
          this.components.Dispose();
        }
      }

      base.Dispose(disposing);
    }
    #endregion

    #region Component Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Result", -1);
      Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn1 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("fenladex_execution_time");
      Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn2 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("fenladex_rows_affected");
      Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn3 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("fenladex_execution_start", 3, null, 0, Infragistics.Win.UltraWinGrid.SortIndicator.Ascending, false);
      Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn4 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("fenladex_sql_text");
      this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.copySqlToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.nameSqlToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.ultraGrid1 = new Infragistics.Win.UltraWinGrid.UltraGrid();
      this.fenladexSqlHistoryBindingSource = new System.Windows.Forms.BindingSource(this.components);
      this.contextMenuStrip1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.ultraGrid1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.fenladexSqlHistoryBindingSource)).BeginInit();
      this.SuspendLayout();
      this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copySqlToolStripMenuItem,
            this.nameSqlToolStripMenuItem});
      this.contextMenuStrip1.Name = "contextMenuStrip1";
      this.contextMenuStrip1.Size = new System.Drawing.Size(150, 48);
      this.copySqlToolStripMenuItem.Name = "copySqlToolStripMenuItem";
      this.copySqlToolStripMenuItem.Size = new System.Drawing.Size(149, 22);
      this.copySqlToolStripMenuItem.Text = "Copy Sql";
      this.copySqlToolStripMenuItem.Click += new System.EventHandler(this.copySqlToolStripMenuItem_Click);
      this.nameSqlToolStripMenuItem.Name = "nameSqlToolStripMenuItem";
      this.nameSqlToolStripMenuItem.Size = new System.Drawing.Size(149, 22);
      this.nameSqlToolStripMenuItem.Text = "Name Sql ...";
      this.nameSqlToolStripMenuItem.Click += new System.EventHandler(this.nameSqlToolStripMenuItem_Click);
      this.ultraGrid1.ContextMenuStrip = this.contextMenuStrip1;
      this.ultraGrid1.DataSource = this.fenladexSqlHistoryBindingSource;
      this.ultraGrid1.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
      ultraGridColumn1.Header.VisiblePosition = 0;
      ultraGridColumn1.Width = 100;
      ultraGridColumn2.Format = "d";
      ultraGridColumn2.Header.VisiblePosition = 1;
      ultraGridColumn2.Width = 100;
      ultraGridColumn3.Format = "G";
      ultraGridColumn3.Header.VisiblePosition = 2;
      ultraGridColumn3.Width = 100;
      ultraGridColumn4.Header.VisiblePosition = 3;
      ultraGridColumn4.Width = 500;
      ultraGridBand1.Columns.AddRange(new object[] {
            ultraGridColumn1,
            ultraGridColumn2,
            ultraGridColumn3,
            ultraGridColumn4});
      this.ultraGrid1.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
      this.ultraGrid1.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
      this.ultraGrid1.DisplayLayout.MaxColScrollRegions = 1;
      this.ultraGrid1.DisplayLayout.MaxRowScrollRegions = 1;
      this.ultraGrid1.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
      this.ultraGrid1.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
      this.ultraGrid1.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
      this.ultraGrid1.DisplayLayout.Override.AllowRowSummaries = Infragistics.Win.UltraWinGrid.AllowRowSummaries.False;
      this.ultraGrid1.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
      this.ultraGrid1.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.Edit;
      this.ultraGrid1.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortSingle;
      this.ultraGrid1.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.Extended;
      this.ultraGrid1.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
      this.ultraGrid1.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
      this.ultraGrid1.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
      this.ultraGrid1.DisplayLayout.UseFixedHeaders = true;
      this.ultraGrid1.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
      this.ultraGrid1.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
      this.ultraGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.ultraGrid1.Location = new System.Drawing.Point(0, 0);
      this.ultraGrid1.Name = "ultraGrid1";
      this.ultraGrid1.Size = new System.Drawing.Size(540, 176);
      this.ultraGrid1.TabIndex = 0;
      this.ultraGrid1.Text = "ultraGrid1";
      this.fenladexSqlHistoryBindingSource.DataSource = typeof(SqlHistory);
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ContextMenuStrip = this.contextMenuStrip1;
      this.Controls.Add(this.ultraGrid1);
      this.Name = "SqlHistoryList";
      this.Size = new System.Drawing.Size(540, 176);
      this.contextMenuStrip1.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.ultraGrid1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.fenladexSqlHistoryBindingSource)).EndInit();
      this.ResumeLayout(false);
    }

    /// <summary>
    /// These designer fields are created in InitializeComponent. The binding source connects the
    /// grid to the history store, and the context menu holds the copy and naming items.
    /// </summary>
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.BindingSource fenladexSqlHistoryBindingSource;
    private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
    private System.Windows.Forms.ToolStripMenuItem copySqlToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem nameSqlToolStripMenuItem;
    private Infragistics.Win.UltraWinGrid.UltraGrid ultraGrid1;
    #endregion
  }
}
