/*
 * Shows the records held by QueryToolTraceStore in a read-only, filterable grid and lets the user
 * start, stop and clear collection. The constructor configures the designer's grid with the
 * columns from DefineDisplayColumns, adds a find box, and binds the grid to the store's Messages.
 * It then registers this pane with the store and starts a one-second timer. Each tick adds the
 * messages written since the last call, re-applies a show-only-matches search when any arrived,
 * and recolours the toggle button. Dispose stops the timer and deregisters the pane, undoing the
 * constructor's registration.
 */
using Infragistics.Win.UltraWinGrid;

using Draritix.Basics;
using Draritix.Producer.Data;

using System;
using System.Linq;
using System.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
  public partial class QueryToolTrace : AdvancedControl, DrabeDexTraceHelper
  {
    /// <summary>
    /// Standard .NET numeric format with group separators and no decimals, so 1234567 shows as
    /// 1,234,567 under an English culture; used by the duration, quantity, heap and CPU-time
    /// columns.
    /// </summary>
    private const string Format1000s     = "N0";

    /// <summary>
    /// Timer interval, so new trace messages are pulled into the grid about once a second.
    /// </summary>
    private const int RefreshPeriodMillis = 1000;

    /// <summary>
    /// A Windows Forms timer, so Tick runs on the UI thread and may touch the grid and binding
    /// source directly.
    /// </summary>
    private readonly Timer _timer;

    private readonly SearchToolStripBox _searchToolStripBox;

    /// <summary>
    /// Passed by reference to each grid search, which may read and update it, so its value carries
    /// from one find step to the next.
    /// </summary>
    private bool _lastSearchFound;

    private QueryToolDocumentViewModel _document;

    public QueryToolTrace()
    {
      InitializeComponent();

      // traceGrid only exists after InitializeComponent, so this must follow it; the grid is tied
      // to the tool strip and gets the column list built below.
      traceGrid.Configure(ownerClass, executionOptionsClass, this, DefineDisplayColumns(), traceToolStrip);

      // Sorts on OccurredUtc; the true argument asks the grid for descending order, so the newest
      // record sits at the top.
      traceGrid.DisplayLayout.Bands[0].SortedColumns.Add("OccurredUtc", true);

      _searchToolStripBox
        = SearchToolStripBox.AddFind(ownerClass,
                                     executionOptionsClass,
                                     this,
                                     traceToolStrip,
                                     DataContext.Current.Translations.fenladex_find,
                                     DataContext.Current.Translations.fenladex_querytool_search_trace_supertip,
                                     SearchInRows);

      SetTranslations();

      // Replaces the designer's type-only data source with the store's live message list.
      _bindingSource.DataSource = QueryToolTraceStore.Messages;

      // Paired with DeregisterPane in Dispose, so each pane registers with the shared store once
      // for its lifetime.
      QueryToolTraceStore.RegisterPane();

      _timer = new Timer(this.components);

      _timer.Interval = RefreshPeriodMillis;
      _timer.Tick += new System.EventHandler(this.RefreshMessagesWritten);

      // Started only after binding and registration, so the first tick already finds the grid
      // bound to the store.
      _timer.Start();
    }

    public QueryToolDocumentViewModel Document
    {
      get
      {
        return _document;
      }
      set
      {
        _document = value;
      }
    }

    /// <summary>
    /// By Windows Forms designer convention, returning false keeps the designer from writing
    /// Document into generated code.
    /// </summary>
    public bool ShouldSerializeDocument()
    {
      return false;
    }

    public void Initialize(QueryToolDocumentViewModel document)
    {
      Document = document;
    }

    /// <summary>
    /// Only an explicit dispose (disposing true) stops the timer and deregisters; a finalizer call
    /// skips both because they touch managed objects.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        _timer.Stop();

        QueryToolTraceStore.DeregisterPane();
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the grid's columns in display order. Each names a QueryToolTraceRecord property
    /// through nameof, a translated header, a type name, a width and options, plus Format1000s for
    /// large counts. Renaming a record property therefore fails to compile instead of leaving an
    /// empty column.
    /// </summary>
    private DisplayColumnDefinitionCollection DefineDisplayColumns()
    {
      DisplayColumnDefinitionCollection displayColumnDefinitionCollection
        = new DisplayColumnDefinitionCollection();

      displayColumnDefinitionCollection
        .Add(ownerClass,
             executionOptionsClass,
             null,
             nameof(QueryToolTraceRecord.OccurredUtc),
             DataContext.Current.Translations.fenladex_querytool_trace_occurred_utc,
             "datetime",
             160,
             ColumnOptions.None);

      displayColumnDefinitionCollection
        .Add(ownerClass,
             executionOptionsClass,
             null,
             nameof(QueryToolTraceRecord.Level),
             DataContext.Current.Translations.fenladex_level,
             "text",
             80,
             ColumnOptions.None);

      displayColumnDefinitionCollection
        .Add(ownerClass,
             executionOptionsClass,
             null,
             nameof(QueryToolTraceRecord.MessageCode),
             DataContext.Current.Translations.fenladex_message_code,
             "text",
             100,
             ColumnOptions.None);

      displayColumnDefinitionCollection
        .Add(ownerClass,
             executionOptionsClass,
             null,
             nameof(QueryToolTraceRecord.Message),
             DataContext.Current.Translations.fenladex_message,
             "text",
             1050,
             ColumnOptions.None);

      displayColumnDefinitionCollection
        .Add(ownerClass,
             executionOptionsClass,
             null,
             nameof(QueryToolTraceRecord.DurationMs),
             DataContext.Current.Translations.fenladex_duration_ms,
             "integer",
             110,
             ColumnOptions.None,
             Format1000s);

      displayColumnDefinitionCollection
        .Add(ownerClass,
             executionOptionsClass,
             null,
             nameof(QueryToolTraceRecord.Quantity),
             DataContext.Current.Translations.fenladex_quantity,
             "integer",
             100,
             ColumnOptions.None,
             Format1000s);

      displayColumnDefinitionCollection
        .Add(ownerClass,
             executionOptionsClass,
             null,
             nameof(QueryToolTraceRecord.Tags),
             DataContext.Current.Translations.fenladex_tags,
             "text",
             150,
             ColumnOptions.None);

      displayColumnDefinitionCollection
        .Add(ownerClass,
             executionOptionsClass,
             null,
             nameof(QueryToolTraceRecord.Provider),
             DataContext.Current.Translations.fenladex_provider,
             "text",
             120,
             ColumnOptions.None);

      displayColumnDefinitionCollection
        .Add(ownerClass,
             executionOptionsClass,
             null,
             nameof(QueryToolTraceRecord.Table),
             DataContext.Current.Translations.fenladex_table,
             "text",
             150,
             ColumnOptions.None);

      displayColumnDefinitionCollection
        .Add(ownerClass,
             executionOptionsClass,
             null,
             nameof(QueryToolTraceRecord.Partition),
             DataContext.Current.Translations.fenladex_partition,
             "text",
             120,
             ColumnOptions.None);

      displayColumnDefinitionCollection
        .Add(ownerClass,
             executionOptionsClass,
             null,
             nameof(QueryToolTraceRecord.NaturalKey),
             DataContext.Current.Translations.fenladex_natural_key,
             "text",
             150,
             ColumnOptions.None);

      // Thread is an integer column but has no Format1000s, so ids show without group separators.
      displayColumnDefinitionCollection
        .Add(ownerClass,
             executionOptionsClass,
             null,
             nameof(QueryToolTraceRecord.Thread),
             DataContext.Current.Translations.fenladex_thread,
             "integer",
             70,
             ColumnOptions.None);

      displayColumnDefinitionCollection
        .Add(ownerClass,
             executionOptionsClass,
             null,
             nameof(QueryToolTraceRecord.ThreadHeapAllocatedBytes),
             DataContext.Current.Translations.fenladex_querytool_trace_heap_allocated_bytes,
             "integer",
             140,
             ColumnOptions.None,
             Format1000s);

      displayColumnDefinitionCollection
        .Add(ownerClass,
             executionOptionsClass,
             null,
             nameof(QueryToolTraceRecord.ThreadCpuTimeNs),
             DataContext.Current.Translations.fenladex_querytool_trace_cpu_time_ns,
             "integer",
             130,
             ColumnOptions.None,
             Format1000s);

      displayColumnDefinitionCollection
        .Add(ownerClass,
             executionOptionsClass,
             null,
             nameof(QueryToolTraceRecord.ProviderAlias),
             DataContext.Current.Translations.fenladex_provider_alias,
             "text",
             120,
             ColumnOptions.None);

      displayColumnDefinitionCollection
        .Add(ownerClass,
             executionOptionsClass,
             null,
             nameof(QueryToolTraceRecord.RemoteCorrelationIds),
             DataContext.Current.Translations.fenladex_remote_correlation_ids,
             "text",
             160,
             ColumnOptions.None);

      displayColumnDefinitionCollection
        .Add(ownerClass,
             executionOptionsClass,
             null,
             nameof(QueryToolTraceRecord.GuiAction),
             DataContext.Current.Translations.fenladex_connection_activity_gui_action,
             "text",
             150,
             ColumnOptions.None);

      displayColumnDefinitionCollection
        .Add(ownerClass,
             executionOptionsClass,
             null,
             nameof(QueryToolTraceRecord.Uid),
             DataContext.Current.Translations.fenladex_uid,
             "text",
             250,
             ColumnOptions.None);

      // The ten parameter columns share one header text, type and width, so they are added in a
      // loop.
      string[] columnNames =
      [
        nameof(QueryToolTraceRecord.Parameter1),
        nameof(QueryToolTraceRecord.Parameter2),
        nameof(QueryToolTraceRecord.Parameter3),
        nameof(QueryToolTraceRecord.Parameter4),
        nameof(QueryToolTraceRecord.Parameter5),
        nameof(QueryToolTraceRecord.Parameter6),
        nameof(QueryToolTraceRecord.Parameter7),
        nameof(QueryToolTraceRecord.Parameter8),
        nameof(QueryToolTraceRecord.Parameter9),
        nameof(QueryToolTraceRecord.Parameter10)
      ];

      // Counts from 1 for a 1-based header number, indexing the array with i - 1; i = 1 adds
      // Parameter1 with the header formatted with 1, and i = 10 adds Parameter10.
      for (int i = 1;
           i <= columnNames.Length;
           i++)
      {
        displayColumnDefinitionCollection
          .Add(ownerClass,
               executionOptionsClass,
               null,
               columnNames[i - 1],
               DataContext.Current.Translations.fenladex_parameter_par1.FormatSafe(i),
               "text",
               150,
               ColumnOptions.None);
      }

      return
        displayColumnDefinitionCollection;
    }

    #region Strings

    /// <summary>
    /// Replaces the designer's placeholder texts with translations and sets the tooltips. It ends
    /// with SetButtonStates so the toggle image matches the shared store, which may already be
    /// collecting when this pane is made.
    /// </summary>
    private void SetTranslations()
    {
      traceEnableToggleButton.Text = DataContext.Current.Translations.fenladex_trace;

      // The toggle tooltip is three translated sentences joined by single spaces, the last with
      // 100,000 put into its placeholder.
      var traceEnableToggleButtonTipText =
        string.Join
        (
          " ",
          new string[]
          {
            DataContext.Current.Translations.fenladex_querytool_trace_enable_supertip,
            DataContext.Current.Translations.fenladex_querytool_trace_enable_scope,
            DataContext.Current.Translations.fenladex_querytool_trace_enable_limit_par1.FormatSafe(100_000),
          }
        );

      traceEnableToggleButton.ToolTipText
        = WindowsUIHelper
            .AddTipTextWithFunction(ownerClass,
                                    executionOptionsClass,
                                    traceEnableToggleButtonTipText,
                                    "fenladex_trace",
                                    traceEnableToggleButton);

      traceClearButton.Text = DataContext.Current.Translations.fenladex_clear;

      traceClearButton.ToolTipText
        = WindowsUIHelper
            .AddTipTextWithFunction(ownerClass,
                                    executionOptionsClass,
                                    DataContext.Current.Translations.fenladex_querytool_trace_clear_supertip,
                                    "fenladex_trace",
                                    traceClearButton);

      traceToolStrip
        .SetName(DataContext.Current.Translations.fenladex_trace);

      traceGrid
        .SetName(DataContext.Current.Translations.fenladex_trace);

      SetButtonStates();
    }


    #endregion Strings

    /// <summary>
    /// Flips collecting in the shared store, then makes the same AddMessagesWritten call as the
    /// timer tick so the grid updates without waiting up to a second. It then recolours the button.
    /// Errors go to the application handler, and the timer keeps running.
    /// </summary>
    private void ToggleCollecting
    (
      object? sender,
      EventArgs eventArguments
    )
    {
      try
      {
        QueryToolTraceStore.SetCollecting(!QueryToolTraceStore.IsCollecting);

        QueryToolTraceStore.AddMessagesWritten(ownerClass, executionOptionsClass);

        SetButtonStates();
      }
      catch (Exception exception)
      {
        ApplicationErrorHelper
          .HandleUnexpectedException(ownerClass,
                                     executionOptionsClass,
                                     null,
                                     exception);
      }
    }

    /// <summary>
    /// Event handler for clearing the trace messages written buffer.
    /// </summary>
    /// <param name="sender">Event sender.</param>
    /// <param name="eventArguments">Event arguments.</param>
    private void ClearTrace
    (
      object? sender,
      EventArgs eventArguments
    )
    {
      try
      {
        QueryToolTraceStore.Clear();
      }
      catch (Exception exception)
      {
        ApplicationErrorHelper
          .HandleUnexpectedException(ownerClass,
                                     executionOptionsClass,
                                     null,
                                     exception);
      }
    }

    /// <summary>
    /// Timer handler; the store returns the count of messages written by this call. A
    /// show-only-matches search is re-applied only when that count is above zero, so rows that just
    /// arrived are checked against it too. The button image is refreshed on every tick so a
    /// collecting change made elsewhere shows within a second.
    /// </summary>
    private void RefreshMessagesWritten
    (
      object? sender,
      EventArgs eventArguments
    )
    {
      try
      {
        int traceMessagesWritten
          = QueryToolTraceStore
              .AddMessagesWritten(ownerClass, executionOptionsClass);

        if (traceMessagesWritten > 0)
        {
          if (_searchToolStripBox.ShowOnlyMatches)
          {
            _searchToolStripBox.Reapply();
          }
        }

        SetButtonStates();
      }
      catch (Exception exception)
      {
        // Stops the timer before reporting so a lasting failure is reported once rather than every
        // second; nothing in this control starts it again.
        _timer.Stop();

        ApplicationErrorHelper
          .HandleUnexpectedException(ownerClass,
                                     executionOptionsClass,
                                     null,
                                     exception);
      }
    }

    /// <summary>
    /// Green while the store is collecting, red otherwise; the button text stays the same.
    /// </summary>
    private void SetButtonStates()
    {
      traceEnableToggleButton.Image
        = QueryToolTraceStore.IsCollecting
            ? Properties.Resources.green_16
            : Properties.Resources.red_16;
    }

    /// <summary>
    /// Find-box callback that searches all current grid rows, passing the row count and the
    /// previous result held in _lastSearchFound.
    /// </summary>
    private bool SearchInRows
    (
      String     text,
      SearchStep searchStep,
      bool       keepHitList
    )
    {
      return
        traceGrid
          .SearchInGrid(text,
                        searchStep,
                        keepHitList,
                        traceGrid.Rows.Count,
                        ref _lastSearchFound);
    }
  }
}
