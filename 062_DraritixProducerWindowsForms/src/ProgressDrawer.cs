/*
 * Shows one of four row sets for a progress node in a single grid: partition records, call
 * records, merged records, or a raw peek DataTable. Each Show method records the node id and kind,
 * binds the rows through the binding source, rebuilds the grid's column layout only when the kind
 * changes (for peek, also when the node changes), and then reapplies the current search.
 * IsFilledFrom and MarkFilledFrom let callers store and compare the kind, node and change count
 * that last filled the drawer, and Clear resets all of this state. The close button raises
 * CloseRequested, and CanClose shows or hides that button.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

using Draritix.Basics;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms;

/// <summary>Detail drawer showing the row sets of a selected progress node.</summary>
public partial class ProgressDrawer : AdvancedControl
{
    /// <summary>
    /// Find box created in the constructor and placed on the drawer tool strip; it calls
    /// SearchInGrid for every search request.
    /// </summary>
    private readonly SearchToolStripBox _search;

    /// <summary>
    /// Passed by ref to the grid search so that the wrap-around state survives from one search step
    /// to the next.
    /// </summary>
    private bool _searchWrapped;
    /// <summary>
    /// Stays None until the first Show call or after Clear; each Show method compares against it to
    /// decide whether the grid layout must be rebuilt.
    /// </summary>
    private ProgressDrawerKind _kind;
    /// <summary>
    /// Backing delegate for CloseRequested, changed only through the lock-free add and remove
    /// accessors below.
    /// </summary>
    private EventHandler? _closeRequested;
    private long _nodeId;
    /// <summary>
    /// Null until MarkFilledFrom runs and set back to null by Clear; the Show methods never touch
    /// it, so it can describe an earlier kind.
    /// </summary>
    private (ProgressDrawerKind Kind, long NodeId, long Changes)? _filled;

    /// <summary>
    /// Whole numbers with group separators, so 1234567 shows as 1,234,567 in a culture that groups
    /// with commas.
    /// </summary>
    private const string NumericFormat = "#,##0";
    /// <summary>
    /// One decimal place, so a rate of 1234.56 shows as 1,234.6.
    /// </summary>
    private const string ReadFormat = "#,##0.0";

    public ProgressDrawer()
    {
        // Must run first, because the search box is added to drawerToolStrip and the button text
        // is set on controls created here.
        InitializeComponent();

        // Adds the translated find box to the tool strip and routes its search requests to
        // SearchInGrid.
        _search = SearchToolStripBox.AddFind(
            ownerClass, executionOptionsClass, this,
            drawerToolStrip, DataContext.Current.Translations.fenladex_find,
            DataContext.Current.Translations.fenladex_querytool_progress_search_supertip,
            SearchInGrid);

        // Replaces the designer's placeholder resource key with the translated text.
        drawerCloseButton.Text = DataContext.Current.Translations.fenladex_close;

        AutomationNaming.SetName(drawerToolStrip, DataContext.Current.Translations.fenladex_querytool_progress_collect, AccessibleRole.Default);
        AutomationNaming.SetName(drawerGrid, DataContext.Current.Translations.fenladex_querytool_progress_collect, AccessibleRole.Default);
    }

    /// <summary>
    /// Subscriptions go through compare-and-swap loops rather than the default field-like event, so
    /// handlers added or removed on several threads at once are not lost.
    /// </summary>
    public event EventHandler? CloseRequested
    {
        // Combines the handler into a snapshot and publishes it only if the field still holds that
        // snapshot; otherwise it retries with the newer value that CompareExchange returned.
        add
        {
            EventHandler? v_Original;
            EventHandler? v_Value = _closeRequested;

            do
            {
                v_Original = v_Value;
                EventHandler? v_New = (EventHandler?) Delegate.Combine(v_Original, value);
                v_Value = System.Threading.Interlocked.CompareExchange(ref _closeRequested, v_New, v_Original);
            }
            while (v_Value != v_Original);
        }
        // Same retry loop as add; removing a handler that was never added leaves the list as it
        // was.
        remove
        {
            EventHandler? v_Original;
            EventHandler? v_Value = _closeRequested;

            do
            {
                v_Original = v_Value;
                EventHandler? v_New = (EventHandler?) Delegate.Remove(v_Original, value);
                v_Value = System.Threading.Interlocked.CompareExchange(ref _closeRequested, v_New, v_Original);
            }
            while (v_Value != v_Original);
        }
    }

    public ProgressDrawerKind Kind => _kind;

    /// <summary>
    /// Set only by the Show methods and by Clear.
    /// </summary>
    public long NodeId
    {
        get => _nodeId;
        private set => _nodeId = value;
    }

    /// <summary>
    /// Hidden from designer serialization because the value lives on the close button; setting
    /// Available to false also removes the button from the tool strip layout.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool CanClose
    {
        get => drawerCloseButton.Available;
        set => drawerCloseButton.Available = value;
    }

    /// <summary>
    /// Binds partition records and rebuilds the columns only when the drawer last showed a
    /// different kind, so repeated calls for new nodes keep the grid layout configured by the first
    /// call.
    /// </summary>
    public void ShowPartitions(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string title,
    long nodeId,
    IReadOnlyList<ProgressPartitionRecord> records)
    {
        NodeId = nodeId;
        // Must be read before _kind is overwritten on the next line, or the layout would never
        // reset.
        var v_ResetLayout = _kind != ProgressDrawerKind.Partitions;
        _kind = ProgressDrawerKind.Partitions;
        drawerTitleLabel.Text = title;
        // Copies the items into a new list, so later changes to the caller's list do not reach the
        // grid.
        drawerBindingSource.DataSource = new List<ProgressPartitionRecord>(records);

        if (v_ResetLayout)
        {
            // Configure must run before ColorizeKeys, because the columns that ColorizeKeys looks
            // up exist only after the layout is built.
            drawerGrid.Configure(owner, executionOptions, this, PartitionColumns(owner, executionOptions), drawerToolStrip, false, true);
            ColorizeKeys(owner, executionOptions, "State");
        }

        // Runs after rebinding so the active search text is matched against the new rows.
        _search.Reapply();
    }

    /// <summary>
    /// Same flow as ShowPartitions for call records; the Action and ErrorMessageCode columns get
    /// centered text.
    /// </summary>
    public void ShowCalls(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string title,
        long nodeId,
        IReadOnlyList<ProgressCallRecord> records)
    {
        NodeId = nodeId;
        var v_ResetLayout = _kind != ProgressDrawerKind.Calls;
        _kind = ProgressDrawerKind.Calls;
        drawerTitleLabel.Text = title;
        drawerBindingSource.DataSource = new List<ProgressCallRecord>(records);

        if (v_ResetLayout)
        {
            drawerGrid.Configure(owner, executionOptions, this, CallColumns(owner, executionOptions), drawerToolStrip, false, true);
            ColorizeKeys(owner, executionOptions, "Action", "ErrorMessageCode");
        }

        _search.Reapply();
    }

    /// <summary>
    /// Same flow as ShowPartitions for merged records; the State column gets centered text.
    /// </summary>
    public void ShowMerged(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string title,
        long nodeId,
        IReadOnlyList<ProgressMergedRecord> records)
    {
        NodeId = nodeId;
        var v_ResetLayout = _kind != ProgressDrawerKind.Merged;
        _kind = ProgressDrawerKind.Merged;
        drawerTitleLabel.Text = title;
        drawerBindingSource.DataSource = new List<ProgressMergedRecord>(records);

        if (v_ResetLayout)
        {
            drawerGrid.Configure(owner, executionOptions, this, MergedColumns(owner, executionOptions), drawerToolStrip, false, true);
            ColorizeKeys(owner, executionOptions, "State");
        }

        _search.Reapply();
    }

    /// <summary>
    /// Binds the DataTable itself rather than a copy and passes no column definitions to Configure;
    /// the layout is rebuilt whenever the kind or the node changes.
    /// </summary>
    public void ShowPeek(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string title,
        long nodeId,
        DataTable rows)
    {
        // Compares against the previous NodeId, so it has to come before NodeId is assigned;
        // otherwise the node test would always be equal.
        var v_ResetLayout = _kind != ProgressDrawerKind.Peek || NodeId != nodeId;
        NodeId = nodeId;
        _kind = ProgressDrawerKind.Peek;
        drawerTitleLabel.Text = title;
        drawerBindingSource.DataSource = rows;

        if (v_ResetLayout)
        {
            drawerGrid.Configure(owner, executionOptions, this, null, drawerToolStrip, false, true);
        }

        _search.Reapply();
    }

    /// <summary>
    /// Setting the kind to None makes the next Show of any kind rebuild the grid, and clearing
    /// _filled makes every IsFilledFrom call return false until MarkFilledFrom runs again.
    /// </summary>
    public void Clear()
    {
        _kind = ProgressDrawerKind.None;
        NodeId = 0;
        drawerBindingSource.DataSource = null;
        _filled = null;
    }

    /// <summary>
    /// Returns true only when the drawer still shows the given kind and the last recorded fill
    /// matches all three values. For example, after MarkFilledFrom(Calls, 7, 42), the call (Calls,
    /// 7, 42) returns true and (Calls, 7, 43) returns false; after a later ShowPartitions, (Calls,
    /// 7, 42) is false even though _filled is unchanged.
    /// </summary>
    public bool IsFilledFrom(ProgressDrawerKind kind, long nodeId, long changes)
    {
        // Needed because the Show methods change _kind without resetting _filled.
        if (_kind != kind)
        {
            return false;
        }

        return _filled == (kind, nodeId, changes);
    }

    /// <summary>
    /// Stores the triple without checking the current kind; IsFilledFrom makes that check when it
    /// reads the value.
    /// </summary>
    public void MarkFilledFrom(ProgressDrawerKind kind, long nodeId, long changes)
    {
        _filled = (kind, nodeId, changes);
    }

    /// <summary>
    /// Searches the rows currently in the grid, from the step given by the find box, and keeps the
    /// wrap flag in _searchWrapped.
    /// </summary>
    private bool SearchInGrid(
        string searchText,
        SearchStep searchStep,
        bool reset)
    {
        return drawerGrid.SearchInGrid(
            searchText,
            searchStep,
            reset,
            drawerGrid.Rows.Count,
            ref _searchWrapped);
    }

    /// <summary>
    /// Each Add call passes the bound property name, translated caption, editor type, width in
    /// pixels and, for numeric columns, the display format.
    /// </summary>
    private DisplayColumnDefinitionCollection MergedColumns(GlobalState owner, ExecutionOptions executionOptions)
    {
        var v_Translations = DataContext.Current.Translations;
        var v_Collection = new DisplayColumnDefinitionCollection();

        v_Collection.Add(owner, executionOptions, null, "Number", v_Translations.fenladex_querytool_progress_column_number, "integer", 80, ColumnOptions.None, NumericFormat);
        v_Collection.Add(owner, executionOptions, null, "State", v_Translations.fenladex_state, "text", 90);
        v_Collection.Add(owner, executionOptions, null, "Rows", v_Translations.fenladex_querytool_progress_column_rows, "integer", 100, ColumnOptions.None, NumericFormat);
        v_Collection.Add(owner, executionOptions, null, "DurationMs", v_Translations.fenladex_duration_ms, "integer", 110, ColumnOptions.None, NumericFormat);
        v_Collection.Add(owner, executionOptions, null, "Calls", v_Translations.fenladex_querytool_progress_column_calls, "integer", 90, ColumnOptions.None, NumericFormat);
        v_Collection.Add(owner, executionOptions, null, "CallsInFlight", v_Translations.fenladex_querytool_progress_column_calls_in_flight, "integer", 100, ColumnOptions.None, NumericFormat);
        v_Collection.Add(owner, executionOptions, null, "CallsFailed", v_Translations.fenladex_querytool_progress_column_calls_failed, "integer", 100, ColumnOptions.None, NumericFormat);
        v_Collection.Add(owner, executionOptions, null, "BytesReceived", v_Translations.fenladex_querytool_progress_column_bytes_received, "integer", 120, ColumnOptions.None, NumericFormat);
        v_Collection.Add(owner, executionOptions, null, "BytesSent", v_Translations.fenladex_querytool_progress_column_bytes_sent, "integer", 110, ColumnOptions.None, NumericFormat);
        v_Collection.Add(owner, executionOptions, null, "DataContainer", v_Translations.fenladex_querytool_progress_column_data_container, "text", 140);
        v_Collection.Add(owner, executionOptions, null, "FailureMessage", v_Translations.fenladex_message, "text", 400);

        return v_Collection;
    }

    /// <summary>
    /// Rates use ReadFormat and the "amount" type, while counts and byte totals use NumericFormat
    /// and "integer".
    /// </summary>
    private DisplayColumnDefinitionCollection PartitionColumns(GlobalState owner, ExecutionOptions executionOptions)
    {
        var v_Translations = DataContext.Current.Translations;
        var v_Collection = new DisplayColumnDefinitionCollection();

        v_Collection.Add(owner, executionOptions, null, "Partition", v_Translations.fenladex_partition, "text", 160);
        v_Collection.Add(owner, executionOptions, null, "State", v_Translations.fenladex_state, "text", 90);
        v_Collection.Add(owner, executionOptions, null, "Rows", v_Translations.fenladex_querytool_progress_column_rows, "integer", 100, ColumnOptions.None, NumericFormat);
        v_Collection.Add(owner, executionOptions, null, "RowsPerSecond", v_Translations.fenladex_querytool_progress_column_rows_per_second, "amount", 110, ColumnOptions.None, ReadFormat);
        v_Collection.Add(owner, executionOptions, null, "Calls", v_Translations.fenladex_querytool_progress_column_calls, "integer", 90, ColumnOptions.None, NumericFormat);
        v_Collection.Add(owner, executionOptions, null, "CallsPerSecond", v_Translations.fenladex_querytool_progress_column_calls_per_second, "amount", 110, ColumnOptions.None, ReadFormat);
        v_Collection.Add(owner, executionOptions, null, "BytesTotal", v_Translations.fenladex_querytool_progress_column_bytes_total, "integer", 110, ColumnOptions.None, NumericFormat);
        v_Collection.Add(owner, executionOptions, null, "BytesSent", v_Translations.fenladex_querytool_progress_column_bytes_sent, "integer", 110, ColumnOptions.None, NumericFormat);
        v_Collection.Add(owner, executionOptions, null, "BytesReceived", v_Translations.fenladex_querytool_progress_column_bytes_received, "integer", 120, ColumnOptions.None, NumericFormat);
        v_Collection.Add(owner, executionOptions, null, "BytesPerSecond", v_Translations.fenladex_querytool_progress_column_bytes_per_second, "amount", 120, ColumnOptions.None, ReadFormat);
        v_Collection.Add(owner, executionOptions, null, "BytesSentPerSecond", v_Translations.fenladex_querytool_progress_column_bytes_sent_per_second, "amount", 130, ColumnOptions.None, ReadFormat);
        v_Collection.Add(owner, executionOptions, null, "BytesReceivedPerSecond", v_Translations.fenladex_querytool_progress_column_bytes_received_per_second, "amount", 140, ColumnOptions.None, ReadFormat);
        v_Collection.Add(owner, executionOptions, null, "DurationMs", v_Translations.fenladex_duration_ms, "integer", 110, ColumnOptions.None, NumericFormat);
        v_Collection.Add(owner, executionOptions, null, "CallsFailed", v_Translations.fenladex_querytool_progress_column_calls_failed, "integer", 100, ColumnOptions.None, NumericFormat);
        v_Collection.Add(owner, executionOptions, null, "FailureMessage", v_Translations.fenladex_message, "text", 400);

        return v_Collection;
    }

    /// <summary>
    /// Call timing, transfer size, cache and success flags, error details, URL and correlation ids
    /// for each call, in this display order.
    /// </summary>
    private DisplayColumnDefinitionCollection CallColumns(GlobalState owner, ExecutionOptions executionOptions)
    {
        var v_Translations = DataContext.Current.Translations;
        var v_Collection = new DisplayColumnDefinitionCollection();

        v_Collection.Add(owner, executionOptions, null, "StartedUtc", v_Translations.fenladex_connection_activity_started, "datetime", 160);
        v_Collection.Add(owner, executionOptions, null, "DurationMs", v_Translations.fenladex_duration_ms, "integer", 110, ColumnOptions.None, NumericFormat);
        v_Collection.Add(owner, executionOptions, null, "DurationSleepMs", v_Translations.fenladex_querytool_progress_column_sleep_ms, "integer", 110, ColumnOptions.None, NumericFormat);
        v_Collection.Add(owner, executionOptions, null, "Partition", v_Translations.fenladex_partition, "text", 160);
        v_Collection.Add(owner, executionOptions, null, "Action", v_Translations.fenladex_action, "text", 80);
        v_Collection.Add(owner, executionOptions, null, "CallName", v_Translations.fenladex_querytool_progress_column_call, "text", 300);
        v_Collection.Add(owner, executionOptions, null, "Rows", v_Translations.fenladex_querytool_progress_column_rows, "integer", 100, ColumnOptions.None, NumericFormat);
        v_Collection.Add(owner, executionOptions, null, "BytesSent", v_Translations.fenladex_querytool_progress_column_bytes_sent, "integer", 110, ColumnOptions.None, NumericFormat);
        v_Collection.Add(owner, executionOptions, null, "BytesReceived", v_Translations.fenladex_querytool_progress_column_bytes_received, "integer", 120, ColumnOptions.None, NumericFormat);
        v_Collection.Add(owner, executionOptions, null, "RoundTrips", v_Translations.fenladex_querytool_progress_column_round_trips, "integer", 100, ColumnOptions.None, NumericFormat);
        v_Collection.Add(owner, executionOptions, null, "FromCache", v_Translations.fenladex_querytool_progress_column_from_cache, "checkbox", 90);
        v_Collection.Add(owner, executionOptions, null, "Successful", v_Translations.fenladex_querytool_progress_column_successful, "checkbox", 90);
        v_Collection.Add(owner, executionOptions, null, "ErrorMessageCode", v_Translations.fenladex_message_code, "text", 110);
        v_Collection.Add(owner, executionOptions, null, "ErrorMessage", v_Translations.fenladex_message, "text", 400);
        v_Collection.Add(owner, executionOptions, null, "Url", v_Translations.fenladex_url, "text", 600);
        v_Collection.Add(owner, executionOptions, null, "RemoteCorrelationIds", v_Translations.fenladex_remote_correlation_ids, "text", 180);

        return v_Collection;
    }

    /// <summary>
    /// Centers the cell and header text of each listed column in every band; keys that a band does
    /// not have are skipped.
    /// </summary>
    private void ColorizeKeys(GlobalState owner, ExecutionOptions executionOptions, params string[] keys)
    {
        try
        {
            foreach (var v_Band in drawerGrid.DisplayLayout.Bands)
            {
                foreach (var v_Key in keys)
                {
                    if (v_Band.Columns.Exists(v_Key))
                    {
                        v_Band.Columns[v_Key].CellAppearance.TextHAlign = HAlign.Center;
                        v_Band.Columns[v_Key].Header.Appearance.TextHAlign = HAlign.Center;
                    }
                }
            }
        }
        catch (Exception v_Exception)
        {
            // Errors are logged and not rethrown, so a failed alignment step does not stop the
            // Show method that called this.
            DraritixTrace.WriteLine(owner, executionOptions, $"Ranging the columns of the drawer failed with: {v_Exception}", "itgenqtp001",
                loggingLevel: LoggingLevel.Error, loggingTags: LoggingTags.ExceptionHandlingTags);
        }
    }

    /// <summary>
    /// Raises CloseRequested with the drawer as sender; with no subscribers, nothing happens.
    /// </summary>
    private void DrawerCloseButton_Click(object sender, EventArgs e)
    {
        _closeRequested?.Invoke(this, EventArgs.Empty);
    }
}
