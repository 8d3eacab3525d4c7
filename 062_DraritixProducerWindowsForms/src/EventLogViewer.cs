/*
 * Shows the entries of a chosen Windows event log on the local machine in a read-only grid that
 * fetches each cell only when it is drawn. The combo box lists the logs, and each change of
 * selection calls Populate, which stores that log's live entry collection and sets only the grid's
 * row count. The grid then raises CellDataRequested per cell, and the handler reads the entry at
 * the row index and picks the property by column key. The keys "Index" through "MachineName" must
 * match in GetColumnDefinitions, OnLoad and the handler's switch. Failures while filling a cell
 * are reported through a time-based throttle kept in two timestamp fields.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinGrid;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
  // ReSharper disable once InconsistentNaming
  public class EventLogViewer
    : AdvancedControl
  {
    /// <summary>
    /// Virtual data source: it holds only a row count, and cell values come from
    /// ultraDataSource1_CellDataRequested.
    /// </summary>
    private readonly UltraDataSource _ultraDataSource1;
    /// <summary>
    /// Entry collection of the selected log; Populate sets it, and the cell handler reads from it.
    /// </summary>
    private EventLogEntryCollection _eventLogEntryCollection;

    /// <summary>
    /// Minimum gap between two error reports from the cell handler.
    /// </summary>
    private const int ExceptionSecondsSleep = 10;
    /// <summary>
    /// Length of one slow-down window; the first report in each window is marked as slowed down.
    /// </summary>
    private const int SlowDownExceptionSecondsSleep = 60;

    /// <summary>
    /// UTC time of the last reported cell error, or null before the first one.
    /// </summary>
    private DateTime? _lastDateTimeExceptionReportingCanContinue;
    private DateTime? _lastDateTimeExceptionSlowDownStarted;

    private readonly Lazy<DisplayColumnDefinitionCollection> _columnDefinitionsLazy;

    private BindingSource eventLogBindingSource;
    private FlowLayoutPanel flowLayoutPanel1;
    private AdvancedLabel selectEventLogLabel;
    private ComboBox eventLogComboBox;
    private TableLayoutPanel tableLayoutPanel1;
    private UltraGrid ultraGrid;

    protected DisplayColumnDefinitionCollection GetColumnDefinitions()
    {
      var displayColumnDefinitionCollection = new DisplayColumnDefinitionCollection();
      // The keys given here are looked up by column key in the cell handler, so renaming one
      // without the matching switch case makes that column show empty cells.
      displayColumnDefinitionCollection.Add(ownerClass, executionOptionsClass, null, "Index", DataContext.Current.Translations.fenladex_id, width: 100);
      displayColumnDefinitionCollection.Add(ownerClass, executionOptionsClass, null, "EntryType", DataContext.Current.Translations.fenladex_type, width: 100);
      displayColumnDefinitionCollection.Add(ownerClass, executionOptionsClass, null, "Source", DataContext.Current.Translations.fenladex_source, width: 160);
      displayColumnDefinitionCollection.Add(ownerClass, executionOptionsClass, null, "TimeGenerated", DataContext.Current.Translations.fenladex_date_created, width: 125);
      displayColumnDefinitionCollection.Add(ownerClass, executionOptionsClass, null, "Message", DataContext.Current.Translations.fenladex_message, width: 500);
      displayColumnDefinitionCollection.Add(ownerClass, executionOptionsClass, null, "UserName", DataContext.Current.Translations.fenladex_user_name, width: 160);
      displayColumnDefinitionCollection.Add(ownerClass, executionOptionsClass, null, "MachineName", DataContext.Current.Translations.fenladex_machine_name, width: 160);

      return displayColumnDefinitionCollection;
    }

    /// <summary>
    /// Gets the column definitions for this grid.
    /// </summary>
    public DisplayColumnDefinitionCollection ColumnDefinitions
    {
      get
      {
        return _columnDefinitionsLazy.Value;
      }
    }

    public EventLogViewer()
    {
      InitializeComponent();

      // Deferred so the translated captions are read on first use of ColumnDefinitions rather than
      // in the constructor.
      _columnDefinitionsLazy = new Lazy<DisplayColumnDefinitionCollection>(
        () => GetColumnDefinitions());

      _ultraDataSource1 = new UltraDataSource();
      _ultraDataSource1.CellDataRequested += ultraDataSource1_CellDataRequested;
    }

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);

      // "." lists the logs of the local machine.
      eventLogBindingSource.DataSource = EventLog.GetEventLogs(".");

      Populate();

      ultraGrid.DataSource = _ultraDataSource1;

      var databaseColumnDefinitionCollection = new DatabaseColumnDefinitionCollection();
      databaseColumnDefinitionCollection.Add(new DatabaseColumn(ownerClass, executionOptionsClass, "Index", "uint64", null, null));
      databaseColumnDefinitionCollection.Add(new DatabaseColumn(ownerClass, executionOptionsClass, "EntryType", "string", null, null));
      databaseColumnDefinitionCollection.Add(new DatabaseColumn(ownerClass, executionOptionsClass, "Source", "string", null, null));
      databaseColumnDefinitionCollection.Add(new DatabaseColumn(ownerClass, executionOptionsClass, "TimeGenerated", "datetime", null, null));
      databaseColumnDefinitionCollection.Add(new DatabaseColumn(ownerClass, executionOptionsClass, "Message", "string", null, null));
      databaseColumnDefinitionCollection.Add(new DatabaseColumn(ownerClass, executionOptionsClass, "UserName", "string", null, null));
      databaseColumnDefinitionCollection.Add(new DatabaseColumn(ownerClass, executionOptionsClass, "MachineName", "string", null, null));

      // Built only to describe the seven columns, so AddColumnsToDataGrid can create the data
      // source's band columns; its out result is discarded.
      ResultSet resultSet = new ResultSet(
        ownerClass,
        executionOptionsClass,
        (IProviderManager)((DataContextBase)Draritix.Producer.Data.DataContext.Current).GetConnectionManager(ownerClass, executionOptionsClass),
        "itgenwlr004",
        QueryTreeType.Gui,
        databaseColumnDefinitionCollection,
        null);

      UltraGridExtensionMethods.AddColumnsToDataGrid(
        ownerClass,
        executionOptionsClass,
        _ultraDataSource1.Band.Columns,
        resultSet,
        out _);

      ultraGrid.Configure(
        ownerClass,
        executionOptionsClass,
        this,
        ColumnDefinitions);
    }

    private void eventLogComboBoxSelectedIndexChanged(object sender, EventArgs e)
    {
      try
      {
        Populate();
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(
          ownerClass,
          executionOptionsClass,
          null,
          ex,
          askContinue: false);
      }
    }

    /// <summary>
    /// Populates the grid with the entries of the selected event log.
    /// </summary>
    private void Populate()
    {
      // With nothing selected, the cast yields null and the grid keeps its current rows.
      EventLog selectedLog = eventLogComboBox.SelectedItem as EventLog;

      if (selectedLog != null)
      {
        _eventLogEntryCollection = selectedLog.Entries;

        ultraGrid.BeginUpdate();

        try
        {
          // Clearing to zero before setting the new count means no row from the previously shown
          // log carries over.
          _ultraDataSource1.Rows.SetCount(0);
          _ultraDataSource1.Rows.SetCount(_eventLogEntryCollection.Count);
        }
        finally
        {
          // In finally, so the grid resumes drawing even if SetCount throws.
          ultraGrid.EndUpdate();
        }
      }
    }

    private void ultraDataSource1_CellDataRequested(object sender, CellDataRequestedEventArgs args)
    {
      // These checks sit outside the try below, so a missing row or column throws to the grid
      // instead of going through the throttled reporting.
      if (args.Row == null)
      {
        throw new DraritixSystemException(
          ownerClass,
          executionOptionsClass,
          "itgenwlr001",
          "Row of the cell requested must be specified.");
      }

      if (args.Column == null)
      {
        throw new DraritixSystemException(
          ownerClass,
          executionOptionsClass,
          "itgenwlr002",
          "Row of the cell requested must be specified.");
      }

      var rowIndex  = args.Row.Index;
      var columnKey = args.Column.Key;

      try
      {
        // Rows past the current entry count get null instead of an index error.
        if (_eventLogEntryCollection != null &&
            rowIndex < _eventLogEntryCollection.Count)
        {
          DisplayColumnDefinition databaseColumnDefinition;

          var eventLogEntry = _eventLogEntryCollection[rowIndex];

          if (eventLogEntry == null)
          {
            args.Data = null;
            return;
          }

          if (!ColumnDefinitions.TryGetValue(columnKey, out databaseColumnDefinition) ||
            databaseColumnDefinition == null)
          {
            // An unknown column is only traced as a warning; args.Data is left unset.
            DraritixTrace.WriteLine(
              ownerClass,
              executionOptionsClass,
              StringifyFormat.FormatSafe("Column '{0}' can't be found.", columnKey),
              "itgenwlr003",
              null,
              null,
              null,
              null,
              LoggingLevel.Warning);

            return;
          }

          if (databaseColumnDefinition.DatabaseColumn != null &&
              columnKey != ColumnDefinitions[columnKey].DatabaseColumn.Name)
          {
            // Use database columns for binding, because available column definition instances are equal.

            columnKey = ColumnDefinitions[columnKey].DatabaseColumn.Name;
          }

          object              value;

          // Any key without a case yields null, shown as an empty cell.
          switch (columnKey)
          {
            case "Index":
              
              value = eventLogEntry.Index;
              break;

            case "EntryType":

              value = eventLogEntry.EntryType;
              break;

            case "Message":

              value = eventLogEntry.Message;
              break;

            case "Source":

              value = eventLogEntry.Source;
              break;

            case "TimeGenerated":

              value = eventLogEntry.TimeGenerated;
              break;

            case "UserName":

              value = eventLogEntry.UserName;
              break;

            case "MachineName":

              value = eventLogEntry.MachineName;
              break;

            default:

              value = null;
              break;
          }

          try
          {
            args.Data = value;
          }
          catch (Exception exception)
          {
            // Adds the value's type name to the exception, then rethrows to the outer catch, which
            // adds the column key and row index.
            exception.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-producer-grid-cell-type", value.GetType().Name, false);

            throw;
          }
        }
        else
        {
          args.Data = null;
        }
      }
      catch (Exception e)
      {
        e.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-producer-grid-cell-field-name", columnKey, false);
        e.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-producer-grid-cell-row-index", rowIndex, false);

        args.Data = null;

        // Reporting happens when no report was made in the last 10 seconds, or when the 60-second
        // slow-down window has expired. Example: errors at 0, 5, 12 and 61 seconds are reported at
        // 0 (slow-down), skipped at 5, reported at 12 (no slow-down) and reported at 61 (slow-down
        // again, window restarts).
        bool reportProblemAtLeastOnce =
          !_lastDateTimeExceptionReportingCanContinue.HasValue ||
          _lastDateTimeExceptionReportingCanContinue.Value < DateTime.UtcNow.AddSeconds(-ExceptionSecondsSleep);

        bool slowDownProblemReporting =
          !_lastDateTimeExceptionSlowDownStarted.HasValue ||
          _lastDateTimeExceptionSlowDownStarted.Value < DateTime.UtcNow.AddSeconds(-SlowDownExceptionSecondsSleep);

        if (slowDownProblemReporting || reportProblemAtLeastOnce)
        {
          if (slowDownProblemReporting)
          {
            _lastDateTimeExceptionSlowDownStarted = DateTime.UtcNow;
          }

          _lastDateTimeExceptionReportingCanContinue = DateTime.UtcNow;

          e.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-exception-gui-module", nameof(EventLogViewer), false);

          ApplicationErrorHelper.HandleUnexpectedException(
            ownerClass,
            executionOptionsClass,
            null,
            e,
            false,
            null,
            slowDownProblemReporting);
        }
      }
    }

    /// <summary>
    /// Lays out the combo box above the grid, binds the combo box to the log list by its Log
    /// property, wires selection changes to Populate, and makes the grid read-only with row
    /// selection and multi-column sorting.
    /// </summary>
    private void InitializeComponent()
    {
      eventLogBindingSource = new BindingSource(components);
      flowLayoutPanel1 = new FlowLayoutPanel();
      selectEventLogLabel = new AdvancedLabel();
      eventLogComboBox = new ComboBox();
      tableLayoutPanel1 = new TableLayoutPanel();
      ultraGrid = new UltraGrid();
      ((System.ComponentModel.ISupportInitialize)eventLogBindingSource).BeginInit();
      flowLayoutPanel1.SuspendLayout();
      tableLayoutPanel1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)ultraGrid).BeginInit();
      SuspendLayout();
      //
      // eventLogBindingSource
      //
      eventLogBindingSource.DataSource = typeof(EventLog);
      //
      // flowLayoutPanel1
      //
      flowLayoutPanel1.AutoSize = true;
      flowLayoutPanel1.Controls.Add(selectEventLogLabel);
      flowLayoutPanel1.Controls.Add(eventLogComboBox);
      flowLayoutPanel1.Dock = DockStyle.Fill;
      flowLayoutPanel1.Location = new System.Drawing.Point(3, 3);
      flowLayoutPanel1.Name = "flowLayoutPanel1";
      flowLayoutPanel1.Size = new System.Drawing.Size(633, 27);
      flowLayoutPanel1.TabIndex = 1;
      //
      // selectEventLogLabel
      //
      selectEventLogLabel.Anchor = AnchorStyles.Left;
      selectEventLogLabel.AutoSize = true;
      selectEventLogLabel.Location = new System.Drawing.Point(3, 7);
      selectEventLogLabel.Name = "selectEventLogLabel";
      selectEventLogLabel.Size = new System.Drawing.Size(55, 13);
      selectEventLogLabel.TabIndex = 0;
      selectEventLogLabel.Text = "Event log:";
      //
      // eventLogComboBox
      //
      eventLogComboBox.Anchor = AnchorStyles.Left;
      eventLogComboBox.DataSource = eventLogBindingSource;
      eventLogComboBox.DisplayMember = "Log";
      eventLogComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
      eventLogComboBox.FormattingEnabled = true;
      eventLogComboBox.Location = new System.Drawing.Point(71, 3);
      eventLogComboBox.Margin = new Padding(10, 3, 3, 3);
      eventLogComboBox.Name = "eventLogComboBox";
      eventLogComboBox.Size = new System.Drawing.Size(200, 21);
      eventLogComboBox.TabIndex = 1;
      eventLogComboBox.ValueMember = "Log";
      eventLogComboBox.SelectedIndexChanged += eventLogComboBoxSelectedIndexChanged;
      //
      // tableLayoutPanel1
      //
      tableLayoutPanel1.AutoScroll = true;
      tableLayoutPanel1.ColumnCount = 1;
      tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.Percent, 100F));
      tableLayoutPanel1.Controls.Add(flowLayoutPanel1, 0, 0);
      tableLayoutPanel1.Controls.Add(ultraGrid, 0, 1);
      tableLayoutPanel1.Dock = DockStyle.Fill;
      tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
      tableLayoutPanel1.Name = "tableLayoutPanel1";
      tableLayoutPanel1.RowCount = 2;
      tableLayoutPanel1.RowStyles.Add(new RowStyle());
      tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
      tableLayoutPanel1.Size = new System.Drawing.Size(639, 335);
      tableLayoutPanel1.TabIndex = 0;
      //
      // ultraGrid
      //
      ultraGrid.DisplayLayout.CaptionVisible = DefaultableBoolean.False;
      ultraGrid.DisplayLayout.Override.AllowAddNew = AllowAddNew.No;
      ultraGrid.DisplayLayout.Override.AllowColSizing = AllowColSizing.Free;
      ultraGrid.DisplayLayout.Override.AllowDelete = DefaultableBoolean.False;
      ultraGrid.DisplayLayout.Override.AllowRowFiltering = DefaultableBoolean.True;
      ultraGrid.DisplayLayout.Override.AllowRowSummaries = AllowRowSummaries.False;
      ultraGrid.DisplayLayout.Override.AllowUpdate = DefaultableBoolean.False;
      ultraGrid.DisplayLayout.Override.CellClickAction = CellClickAction.RowSelect;
      ultraGrid.DisplayLayout.Override.HeaderClickAction = HeaderClickAction.SortMulti;
      ultraGrid.DisplayLayout.Override.RowSelectorHeaderStyle = RowSelectorHeaderStyle.ColumnChooserButton;
      ultraGrid.DisplayLayout.Override.RowSelectors = DefaultableBoolean.True;
      ultraGrid.DisplayLayout.Override.SelectTypeCell = SelectType.Extended;
      ultraGrid.DisplayLayout.Override.SelectTypeCol = SelectType.Extended;
      ultraGrid.DisplayLayout.Override.SelectTypeRow = SelectType.Extended;
      ultraGrid.DisplayLayout.UseFixedHeaders = true;
      ultraGrid.DisplayLayout.ViewStyle = ViewStyle.SingleBand;
      ultraGrid.DisplayLayout.ViewStyleBand = ViewStyleBand.OutlookGroupBy;
      ultraGrid.Dock = DockStyle.Fill;
      ultraGrid.Location = new System.Drawing.Point(3, 36);
      ultraGrid.Name = "ultraGrid";
      ultraGrid.Size = new System.Drawing.Size(633, 296);
      ultraGrid.TabIndex = 2;
      ultraGrid.Text = "ultraGrid1";
      //
      // EventLogViewer
      //
      AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      AutoScaleMode = AutoScaleMode.Font;
      Controls.Add(tableLayoutPanel1);
      Name = "EventLogViewer";
      Size = new System.Drawing.Size(639, 335);
      ((System.ComponentModel.ISupportInitialize)eventLogBindingSource).EndInit();
      flowLayoutPanel1.ResumeLayout(false);
      flowLayoutPanel1.PerformLayout();
      tableLayoutPanel1.ResumeLayout(false);
      tableLayoutPanel1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)ultraGrid).EndInit();
      ResumeLayout(false);
    }
  }
}
