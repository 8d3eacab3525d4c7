/*
 * Shows the logged connection calls of the last hour in a window: a load graph on top and a
 * filterable virtual list below it, with one row per call or one row per statement with its calls
 * added up. A 500 ms timer samples the graph and, while refreshing is on, RefreshTheList asks the
 * tracker for recent calls, narrows them to the graph selection, the search text and the check
 * boxes, sorts them and sets the list's row count. The list then pulls each row through
 * listView_RetrieveVirtualItem from the shared _shownCalls or _statementsShown. The column
 * constants tie together the row cells, the width tables, the sort comparers and the copy and cell
 * actions, so their order must stay in step. The shown rows can be copied as tab separated text or
 * exported to CSV, Excel or JSON, and the context menu opens the details, statement or progress of
 * a single call.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using Translations = Draritix.Producer.Data.Translations; // the Producer's translations, which these texts read

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// A window showing the logged calls of the connections over a recent period: a chart of the
/// activity and a list of the calls, optionally grouped per statement.
/// </summary>
public class ConnectionActivityForm : AdvancedForm
{
  /// <summary>
  /// The milliseconds between the refreshes the form makes while it is open.
  /// </summary>
  private const int RefreshMilliseconds = 500;

  /// <summary>
  /// The number of minutes of calls considered at most.
  /// </summary>
  private const int ShownMinutes = 60;

  /// <summary>
  /// The number of characters of a statement shown before it is cut off.
  /// </summary>
  private const int StatementPatternLength = 400;

  /// <summary>
  /// Cell positions shared by AddColumns, the two width tables, the row builders, the sort
  /// comparers and the cell actions. Each index must match the order in which AddColumns adds the
  /// headers and the row builders add their sub items. ColumnExpander is the zero width first
  /// column that holds the item text, so every figure sits in a sub item. ColumnCount is the length
  /// every per-column array is built with.
  /// </summary>
  private const int ColumnExpander = 0;
  private const int ColumnNumber = 1;
  private const int ColumnRequests = 2;
  private const int ColumnFailed = 3;
  private const int ColumnStarted = 4;
  private const int ColumnDurationMs = 5;
  private const int ColumnAction = 6;
  private const int ColumnRows = 7;
  private const int ColumnRoundTrips = 8;
  private const int ColumnBytesSent = 9;
  private const int ColumnBytesReceived = 10;
  private const int ColumnFromCache = 11;
  private const int ColumnDataContainer = 12;
  private const int ColumnPartition = 13;
  private const int ColumnErrorMessageCode = 14;
  private const int ColumnOrigin = 15;
  private const int ColumnGuiAction = 16;
  private const int ColumnStatement = 17;
  private const int ColumnCount = 18;

  /// <summary>
  /// The header of the read-write column.
  /// </summary>
  private const string ReadWriteHeader = "R/W";

  /// <summary>
  /// The width of the read-write column.
  /// </summary>
  private const int WidthAction = 45;

  /// <summary>
  /// The longest text a double click on a statement puts in the search box.
  /// </summary>
  private const int MaximumSearchLength = 200;

  /// <summary>
  /// Call names that only tell something together with the safe name of the call.
  /// </summary>
  private static readonly HashSet<string> GenericCallNames = new HashSet<string>(StringComparer.Ordinal)
  {
    "Fetch", "Create table", "Insert bulk", "Drop table"
  };

  /// <summary>
  /// How wide each column is for calls.
  /// </summary>
  private static readonly int[] ColumnWidthsForCalls = new int[]
  {
    0, 50, 0, 0, 90, 90, 45, 70, 80, 100, 110, 80, 120, 70, 105, 110, 160, 800
  };

  /// <summary>
  /// How wide each column is for statements; a width of zero hides the column.
  /// </summary>
  private static readonly int[] ColumnWidthsForStatements = new int[]
  {
    0, 50, 70, 70, 90, 100, 45, 80, 80, 100, 110, 0, 120, 0, 0, 0, 160, 800
  };

  /// <summary>
  /// The column the cache flag is drawn as a check box in; -1 when there is none.
  /// </summary>
  private int _columnFromCache;

  /// <summary>
  /// _tracker supplies the calls, the change marker and the two busy monitors that the graph and
  /// the status line read. _listView runs in virtual mode and keeps no rows of its own.
  /// </summary>
  private readonly ConnectionActivityTracker _tracker;
  private readonly BufferedListView _listView;

  /// <summary>
  /// The calls the list shows, in the order shown.
  /// </summary>
  private IReadOnlyList<LoggedSessionIO> _shownCalls;

  /// <summary>
  /// The column the list is ordered on.
  /// </summary>
  private int _sortColumn;

  /// <summary>
  /// Whether the list is ordered ascending on its column.
  /// </summary>
  private bool _sortAscending;

  /// <summary>
  /// The header texts of the columns without sort marker.
  /// </summary>
  private readonly string[] _headerTexts;

  /// <summary>
  /// The change marker of the activity the list was last refreshed with.
  /// </summary>
  private long _changeMarkerShown;

  /// <summary>
  /// Whether the next refresh must redraw even when the activity did not change.
  /// </summary>
  private bool _redraw;

  /// <summary>
  /// The moment of the last refresh, used for the duration of calls still running.
  /// </summary>
  private DateTime _lastRefreshedAtUtc;

  /// <summary>
  /// Whether a shown call was still running at the last refresh.
  /// </summary>
  private bool _anyCallRunning;

  /// <summary>
  /// The message of the last failed refresh; null when the last refresh succeeded.
  /// </summary>
  private string _refreshFailedWith;

  /// <summary>
  /// Whether it has been reported that an absent row was asked for.
  /// </summary>
  private bool _emptyRowReported;

  /// <summary>
  /// Whether it has been reported that a row was asked for.
  /// </summary>
  private bool _rowRequestReported;

  /// <summary>
  /// The lowest row index asked for since the last refresh.
  /// </summary>
  private int _paintLow;

  /// <summary>
  /// The highest row index asked for since the last refresh.
  /// </summary>
  private int _paintHigh;

  /// <summary>
  /// The number of rows asked for since the last refresh.
  /// </summary>
  private int _paintRows;

  /// <summary>
  /// Whether the painting after the last refresh has been reported.
  /// </summary>
  private bool _paintReported;

  /// <summary>
  /// When this is cleared, the timer still samples the graph and rewrites the status, but the list
  /// stops refreshing itself.
  /// </summary>
  private readonly CheckBox _chkRefresh;

  private readonly Button _btnExport;

  private readonly Label _statusLabel;

  private readonly TextBox _searchBox;

  /// <summary>
  /// One tool tip component serves the search box, the grouping box, the period box and both parts
  /// of the legend.
  /// </summary>
  private readonly ToolTip _superTip;

  private readonly ToolStripMenuItem _copy;

  private readonly ToolStripMenuItem _copyCell;

  /// <summary>
  /// _details, _gotoUsql and _gotoProgress act on the call under the last mouse press, and
  /// contextMenu_Opening enables them only in the call view.
  /// </summary>
  private readonly ToolStripMenuItem _details;

  private readonly ToolStripMenuItem _gotoUsql;

  private readonly ToolStripMenuItem _gotoProgress;

  /// <summary>
  /// The position of the mouse at the last mouse button press on the list.
  /// </summary>
  private Point _mouseLocation;

  private readonly CheckBox _onlyErrors;

  private readonly CheckBox _hideFromCache;

  /// <summary>
  /// Chooses between the call view and the statement view; everything else reads its Checked value
  /// through AsStatement.
  /// </summary>
  private readonly CheckBox _asStatement;

  /// <summary>
  /// The statements the shown calls were grouped to.
  /// </summary>
  private IReadOnlyList<StatementRow> _statementsShown;

  private readonly ConnectionActivityGraph _graph;

  /// <summary>
  /// Sets the span of the graph only; the list always reads the last ShownMinutes of calls,
  /// narrowed by the graph selection.
  /// </summary>
  private readonly NumericUpDown _minutesBox;

  /// <summary>
  /// Drives every periodic update; Dispose stops and disposes it.
  /// </summary>
  private readonly Timer _refreshTimer;

  /// <summary>
  /// Opens the window.
  /// </summary>
  /// <param name="owner">The owner the form is held for.</param>
  /// <param name="executionOptions">The execution options the form is executed under.</param>
  /// <param name="tracker">The tracker holding the connection activity.</param>
  /// <param name="icon">The icon for the window.</param>
  public ConnectionActivityForm(
    GlobalState owner
  , ExecutionOptions executionOptions
  , ConnectionActivityTracker tracker
  , Icon icon
  )
    : base(null, executionOptions)
  {
    // Stays -1 only until ApplyColumnWidths, called from AddColumns, sets it for the current view.
    _columnFromCache = -1;
    _shownCalls = new List<LoggedSessionIO>();
    // The call view opens sorted on the start time, and because _sortAscending stays false the
    // newest calls come first.
    _sortColumn = ColumnStarted;
    _headerTexts = new string[ColumnCount];
    // Together with _redraw being true, this makes the first RefreshTheList in the constructor
    // read the calls instead of returning early.
    _changeMarkerShown = -1L;
    _redraw = true;
    _lastRefreshedAtUtc = DateTime.UtcNow;
    // Sentinels for the painted range: any real index lowers _paintLow and raises _paintHigh.
    // RefreshTheList resets them to these values.
    _paintLow = int.MaxValue;
    _paintHigh = -1;
    _superTip = new ToolTip();
    _statementsShown = new List<StatementRow>();

    _tracker = tracker;

    // Translations are read once for all texts built here; later handlers read
    // DataContext.Current.Translations again.
    Translations translations = DataContext.Current.Translations;

    Text = GenericUIHelper.FormatWindowTitle(
      owner
    , executionOptions
    , translations.fenladex_connection_activity_title
    );
    // Without an icon the window falls back to the system information icon.
    Icon = icon ?? SystemIcons.Information;

    StartPosition = FormStartPosition.CenterScreen;

    ClientSize = new Size(1400, 600);

    MinimumSize = new Size(600, 300);

    // Virtual mode makes the list ask for each row through RetrieveVirtualItem, up to the row
    // count set in RefreshTheList. Owner drawing lets listView_DrawSubItem paint the selection,
    // the aligned text and the cache check box.
    _listView = new BufferedListView
    {
      VirtualMode = true
    , OwnerDraw = true
    };

    // The handlers are attached before any row count is set, so the first refresh already finds
    // RetrieveVirtualItem in place.
    _listView.RetrieveVirtualItem += listView_RetrieveVirtualItem;
    _listView.ColumnClick += listView_ColumnClick;
    _listView.KeyDown += listView_KeyDown;
    _listView.MouseDown += listView_MouseDown;
    _listView.DrawColumnHeader += listView_DrawColumnHeader;
    _listView.DrawItem += listView_DrawItem;
    _listView.DrawSubItem += listView_DrawSubItem;
    _listView.ColumnWidthChanging += listView_ColumnWidthChanging;
    _listView.DoubleClick += listView_DoubleClick;

    ContextMenuStrip menu = new ContextMenuStrip();

    _copyCell = new ToolStripMenuItem(translations.fenladex_connection_activity_copy_cell);
    _copyCell.Click += copyCell_Click;

    _copy = new ToolStripMenuItem(translations.fenladex_copy);
    _copy.Click += copy_Click;

    _details = new ToolStripMenuItem(translations.fenladex_connection_activity_details);
    _details.Click += details_Click;

    menu.Items.Add(_copyCell);
    menu.Items.Add(_copy);
    menu.Items.Add(new ToolStripSeparator());
    menu.Items.Add(_details);

    _gotoUsql = new ToolStripMenuItem(translations.fenladex_connection_activity_goto_usql);
    _gotoUsql.Click += gotoUsql_Click;

    menu.Items.Add(_gotoUsql);

    _gotoProgress = new ToolStripMenuItem(translations.fenladex_connection_activity_goto_progress);
    _gotoProgress.Click += gotoProgress_Click;

    menu.Items.Add(_gotoProgress);

    // The entries are enabled or disabled each time the menu opens, from the row under the last
    // mouse press.
    menu.Opening += contextMenu_Opening;

    _listView.ContextMenuStrip = menu;

    _listView.Dock = DockStyle.Fill;
    _listView.View = View.Details;
    _listView.FullRowSelect = true;
    // With HideSelection off, the selected rows stay marked while focus is in the search box or
    // another control.
    _listView.HideSelection = false;

    ListViewTheming.ApplyTheme(_listView);

    Panel bottom = new Panel
    {
      Dock = DockStyle.Bottom
    , Height = 30
    };

    // Refreshing starts switched on.
    _chkRefresh = new CheckBox
    {
      Text = translations.fenladex_connection_activity_keep_refreshing
    , Checked = true
    , AutoSize = true
    , Location = new Point(8, 6)
    };

    _btnExport = new Button
    {
      Text = translations.fenladex_connection_activity_export
    , AutoSize = true
    , Location = new Point(150, 3)
    };

    _btnExport.Click += btnExport_Click;

    // Stretches with the window. UpdateStatus fills it with counts and load, or with the message
    // of the last failed refresh.
    _statusLabel = new Label
    {
      AutoSize = false
    , Location = new Point(240, 8)
    , Size = new Size(900, 18)
    , Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right
    , Text = string.Empty
    };

    bottom.Controls.Add(_chkRefresh);
    bottom.Controls.Add(_btnExport);
    bottom.Controls.Add(_statusLabel);

    Panel searchBar = new Panel
    {
      Dock = DockStyle.Top
    , Height = 30
    };

    Label searchLabel = new Label
    {
      Text = translations.fenladex_connection_activity_search
    , AutoSize = true
    , Location = new Point(8, 8)
    };

    _searchBox = new TextBox
    {
      Location = new Point(90, 5)
    , Width = 320
    };

    // Each edit of the search text refreshes the list at once through filter_Changed.
    _searchBox.TextChanged += filter_Changed;

    _superTip.SetToolTip(_searchBox, translations.fenladex_connection_activity_search_supertip);

    _onlyErrors = new CheckBox
    {
      Text = translations.fenladex_connection_activity_only_with_error
    , AutoSize = true
    , Margin = new Padding(0, 7, 16, 0)
    };

    _onlyErrors.CheckedChanged += filter_Changed;

    _hideFromCache = new CheckBox
    {
      Text = translations.fenladex_connection_activity_exclude_cached
    , AutoSize = true
    , Margin = new Padding(0, 7, 16, 0)
    };

    _hideFromCache.CheckedChanged += filter_Changed;

    _asStatement = new CheckBox
    {
      Text = translations.fenladex_connection_activity_group
    , AutoSize = true
    , Margin = new Padding(0, 7, 16, 0)
    };

    _asStatement.CheckedChanged += asStatement_CheckedChanged;
    _superTip.SetToolTip(_asStatement, translations.fenladex_connection_activity_group_supertip);

    // The filter boxes flow to the right of the search box, starting 16 pixels after its right
    // edge.
    FlowLayoutPanel filters = new FlowLayoutPanel
    {
      FlowDirection = FlowDirection.LeftToRight
    , WrapContents = false
    , AutoSize = true
    , AutoSizeMode = AutoSizeMode.GrowAndShrink
    , Location = new Point(_searchBox.Right + 16, 0)
    , Margin = Padding.Empty
    , Padding = Padding.Empty
    };

    filters.Controls.Add(_onlyErrors);
    filters.Controls.Add(_hideFromCache);
    filters.Controls.Add(_asStatement);

    searchBar.Controls.Add(searchLabel);
    searchBar.Controls.Add(_searchBox);
    searchBar.Controls.Add(filters);

    // AddColumns must run after _asStatement exists, because ApplyColumnWidths reads AsStatement
    // to choose the width table. The box is unchecked at this point, so the call widths apply.
    AddColumns();

    // The graph draws from the tracker's two monitors, and its selection narrows the list through
    // graph_SelectionChanged.
    _graph = new ConnectionActivityGraph(owner, executionOptions, tracker.Monitor, tracker.FetchingAheadMonitor);
    _graph.Dock = DockStyle.Top;
    _graph.Height = 140;
    _graph.SelectionChanged += graph_SelectionChanged;

    Panel graphHeader = new Panel
    {
      Dock = DockStyle.Top
    , Height = 28
    };

    Label periodLabel = new Label
    {
      Text = translations.fenladex_connection_activity_period
    , AutoSize = true
    , Location = new Point(8, 7)
    };

    // DefaultMinutes already clamps to 1..60, so the starting Value stays within this box's
    // Minimum and Maximum, which NumericUpDown would otherwise reject.
    _minutesBox = new NumericUpDown
    {
      Minimum = 1
    , Maximum = 60
    , Increment = 1
    , Value = DefaultMinutes()
    , Width = 60
    , Location = new Point(periodLabel.Right + 8, 4)
    };

    // The handler is attached after the starting value is set, so opening the window does not save
    // the period again.
    _minutesBox.ValueChanged += minutes_ValueChanged;
    _superTip.SetToolTip(_minutesBox, translations.fenladex_connection_activity_period_supertip);

    // The legend of the fetching ahead color is painted as a swatch in that color.
    Panel openSwatch = new Panel
    {
      Size = new Size(12, 12)
    , Location = new Point(_minutesBox.Right + 24, 8)
    };

    openSwatch.Paint += openSwatch_Paint;

    Label openLegend = new Label
    {
      Text = translations.fenladex_connection_activity_fetching_ahead
    , AutoSize = true
    , Location = new Point(openSwatch.Right + 6, 7)
    };

    openSwatch.AccessibleName = translations.fenladex_connection_activity_fetching_ahead;
    openSwatch.AccessibleDescription = translations.fenladex_connection_activity_fetching_ahead_supertip;
    openSwatch.AccessibleRole = AccessibleRole.Graphic;
    openLegend.AccessibleName = translations.fenladex_connection_activity_fetching_ahead;
    openLegend.AccessibleDescription = translations.fenladex_connection_activity_fetching_ahead_supertip;
    _superTip.SetToolTip(openSwatch, translations.fenladex_connection_activity_fetching_ahead_supertip);
    _superTip.SetToolTip(openLegend, translations.fenladex_connection_activity_fetching_ahead_supertip);

    graphHeader.Controls.Add(periodLabel);
    graphHeader.Controls.Add(_minutesBox);
    graphHeader.Controls.Add(openSwatch);
    graphHeader.Controls.Add(openLegend);

    // The graph gets the starting span here because ValueChanged did not fire for the starting
    // value.
    _graph.SetSpanSeconds((double)_minutesBox.Value * 60.0);

    // WinForms docks the last added control first. The bottom panel takes the lower edge and
    // graphHeader the upper edge, the graph and then the search bar stack below it, and the list,
    // added first, fills what remains.
    Controls.Add(_listView);
    Controls.Add(searchBar);
    Controls.Add(_graph);
    Controls.Add(graphHeader);
    Controls.Add(bottom);

    // A Windows Forms timer ticks on the UI thread, so its handler can touch the controls
    // directly.
    _refreshTimer = new Timer
    {
      Interval = RefreshMilliseconds
    };

    _refreshTimer.Tick += refreshTimer_Tick;

    _refreshTimer.Start();

    // The first fill runs here, after every control RefreshTheList reads (graph selection, search
    // box, filter boxes) has been created. The status line waits for the first tick.
    RefreshTheList();
  }

  /// <summary>
  /// Whether the calls are shown grouped per statement.
  /// </summary>
  private bool AsStatement
  {
    get
    {
      return _asStatement.Checked;
    }
  }

  /// <summary>
  /// The period of the graph in minutes: the one remembered, else five minutes.
  /// </summary>
  private decimal DefaultMinutes()
  {
    // A remembered period outside 1..ShownMinutes is clamped, so 90 becomes 60 and 0 becomes 1. No
    // remembered value, or a failed read, gives five minutes.
    int minimumMinutes = 1;
    int maximumMinutes = ShownMinutes;
    int defaultMinutes = 5;

    try
    {
      int? remembered = ProductInstallationUserSettings.GetCurrent(owner, executionOptions)
                                                       .ConnectionActivityGraphMinutes;
      if (remembered.HasValue)
      {
        return Math.Max(minimumMinutes, Math.Min(maximumMinutes, remembered.Value));
      }
    }
    catch (Exception ex)
    {
      // A failed read is traced at debug level only, and the default is used.
      DraritixTrace.WriteLine(
                               owner
                             , executionOptions
                             , $"Reading the period of the connection activity graph failed with: {ex}."
                             , "itgenacm015"
                             , null
                             , null
                             , null
                             , null
                             , LoggingLevel.Debug
                             , LoggingTags.ExceptionHandlingTags
                              );
    }

    return defaultMinutes;
  }

  /// <summary>
  /// Paints the swatch in the color of fetching ahead with a border.
  /// </summary>
  private static void openSwatch_Paint(object sender, PaintEventArgs e)
  {
    Control swatch = sender as Control;

    if (swatch == null || e == null)
    {
      return;
    }

    // The swatch is filled with the fetching ahead color from ConnectionActivityPalette, then
    // given a one pixel border.
    using (SolidBrush brush = new SolidBrush(ConnectionActivityPalette.GetColorOfFetchingAhead()))
    {
      e.Graphics.FillRectangle(brush, swatch.ClientRectangle);
    }

    using (Pen pen = new Pen(AppTheme.Border))
    {
      // Width - 1 and Height - 1 keep the right and bottom border lines inside the 12 by 12 panel,
      // since DrawRectangle draws one pixel beyond the given size.
      e.Graphics.DrawRectangle(pen, 0, 0, swatch.ClientRectangle.Width - 1, swatch.ClientRectangle.Height - 1);
    }
  }

  /// <summary>
  /// Applies the chosen period to the graph and remembers it.
  /// </summary>
  private void minutes_ValueChanged(object sender, EventArgs e)
  {
    // The graph span changes before anything is saved, so the graph follows the box even when
    // saving fails; that failure is traced as an error.
    decimal minutes = _minutesBox.Value;

    _graph.SetSpanSeconds((double)minutes * 60.0);

    try
    {
      // Every change of the box is saved right away as the remembered period that DefaultMinutes
      // reads next time.
      ProductInstallationUserSettings settings = ProductInstallationUserSettings.GetCurrent(owner, executionOptions);
      settings.ConnectionActivityGraphMinutes = (int)minutes;
      settings.Save(owner, executionOptions);
    }
    catch (Exception ex)
    {
      DraritixTrace.WriteLine(
                               owner
                             , executionOptions
                             , $"Remembering the period of the connection activity graph failed with: {ex}."
                             , "itgenacm016"
                             , null
                             , null
                             , null
                             , null
                             , LoggingLevel.Error
                             , LoggingTags.ExceptionHandlingTags
                              );
    }
  }

  /// <summary>
  /// Reads the activity again and fills the list, unless nothing changed since the last time.
  /// </summary>
  private void RefreshTheList()
  {
    try
    {
      // The tracker's change marker lets a tick skip all work when the activity did not change.
      long changeMarker = _tracker.GetChangeMarker();

      // Even with an unchanged marker, the list refreshes when a filter, sort or view change asked
      // for it through _redraw. It also refreshes while a shown call is still running, because
      // that call's duration grows with each refresh time.
      if (changeMarker == _changeMarkerShown
          && !_redraw
          && !_anyCallRunning)
      {
        return;
      }

      // This moment is the "now" for running calls everywhere else: the row builder, the sort
      // keys, copying and export all read _lastRefreshedAtUtc, so they agree until the next
      // refresh.
      _lastRefreshedAtUtc = DateTime.UtcNow;

      // The list always considers the last ShownMinutes (60) minutes, whatever period the graph
      // shows.
      IReadOnlyList<LoggedSessionIO> thisCalls = _tracker.GetRecentCalls(owner, executionOptions, TimeSpan.FromMinutes(ShownMinutes));

      // Calls are narrowed to the graph selection, then filtered, then sorted. Grouping takes the
      // sorted calls, and SortedStatements orders the statements again with their own comparer.
      thisCalls = CallsWithin(thisCalls, _graph.SelectedFromUtc, _graph.SelectedToUtc, _lastRefreshedAtUtc);

      thisCalls = FilteredCalls(thisCalls);

      _shownCalls = SortedCalls(thisCalls);

      // While this is true, every tick refreshes, so the durations of running calls stay current.
      _anyCallRunning = _shownCalls.Any(call => !call.IsCompleted);

      // In the call view no statements are built, and the statement list is left empty.
      _statementsShown = AsStatement
                           ? SortedStatements(GroupByStatement(_shownCalls, _lastRefreshedAtUtc))
                           : new List<StatementRow>();

      int visibleCount = AsStatement ? _statementsShown.Count : _shownCalls.Count;

      // Setting the row count makes the virtual list ask again for the rows it shows, and
      // Invalidate forces a repaint even when the count did not change.
      _listView.VirtualListSize = visibleCount;

      _listView.Invalidate();

      DraritixTrace.WriteLine(
                               owner
                             , executionOptions
                             , $"The connection activity refreshed as {(AsStatement ? "statements" : "calls")}: {thisCalls.Count:N0} call(s) after filtering, {_statementsShown.Count:N0} statement(s), {_listView.Columns.Count:N0} column(s), list told {visibleCount:N0} row(s)."
                             , "itgenacm011"
                             , null
                             , null
                             , null
                             , visibleCount
                             , LoggingLevel.Debug
                              );

      // The marker and the flags are stored only after every step succeeded, so a failed refresh
      // is tried again on the next tick.
      _changeMarkerShown = changeMarker;

      _redraw = false;

      _refreshFailedWith = null;

      // The once-per-refresh reports and the painted range start over for the new rows.
      _emptyRowReported = false;

      _rowRequestReported = false;

      _paintReported = false;

      _paintLow = int.MaxValue;

      _paintHigh = -1;

      _paintRows = 0;
    }
    catch (Exception ex)
    {
      // Makes the next tick try again even when the marker does not change.
      _redraw = true;

      // A repeating error is traced only once instead of every 500 ms. UpdateStatus shows its
      // message in the error color until a refresh succeeds and clears it.
      if (!string.Equals(ex.Message, _refreshFailedWith, StringComparison.Ordinal))
      {
        _refreshFailedWith = ex.Message;

        DraritixTrace.WriteLine(
                                 owner
                               , executionOptions
                               , $"Refreshing the connection activity failed with: {ex}."
                               , "itgenacm004"
                               , null
                               , null
                               , null
                               , null
                               , LoggingLevel.Error
                               , LoggingTags.ExceptionHandlingTags
                                );
      }
    }
  }

  /// <summary>
  /// Builds the row the list asks for.
  /// </summary>
  private void listView_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
  {
    if (e == null)
    {
      return;
    }

    // Collects the range and number of rows asked for since the last refresh; ReportPaintOnce
    // traces them.
    _paintLow = Math.Min(_paintLow, e.ItemIndex);
    _paintHigh = Math.Max(_paintHigh, e.ItemIndex);
    _paintRows++;

    // Only the first row request after each refresh is traced.
    if (!_rowRequestReported)
    {
      _rowRequestReported = true;

      DraritixTrace.WriteLine(
                               owner
                             , executionOptions
                             , $"The connection activity was asked to build row {e.ItemIndex:N0} as {(AsStatement ? "statements" : "calls")}."
                             , "itgenacm013"
                             , null
                             , null
                             , null
                             , null
                             , LoggingLevel.Debug
                              );
    }

    if (AsStatement)
    {
      e.Item = StatementItem(e.ItemIndex);
      return;
    }

    IReadOnlyList<LoggedSessionIO> calls = _shownCalls;

    // An index outside the shown calls gets an empty row with a cell per column instead of an
    // out-of-range error.
    if (e.ItemIndex < 0 || e.ItemIndex >= calls.Count)
    {
      e.Item = EmptyItem();
      return;
    }

    LoggedSessionIO call = calls[e.ItemIndex];

    // The item text fills column 0, the zero width expander, and the sub items follow in the order
    // of the column constants. Requests and Failed stay empty because those columns belong to the
    // statement view and are hidden here.
    ListViewItem item = new ListViewItem(string.Empty);

    // The number is the 1 based position in the current order, not an identity of the call, so it
    // changes when the order changes.
    item.SubItems.Add((e.ItemIndex + 1).ToString("N0", CultureInfo.CurrentCulture));
    item.SubItems.Add(string.Empty);
    item.SubItems.Add(string.Empty);
    item.SubItems.Add(call.ExecutionDateUtc.ToString("HH:mm:ss.fff", CultureInfo.CurrentCulture));
    item.SubItems.Add(FormatNumber(ConnectionActivityFigures.GetDurationMs(call, _lastRefreshedAtUtc)));
    item.SubItems.Add(GetActionLetter(call.Action));
    item.SubItems.Add(FormatNumber(ConnectionActivityFigures.GetRowCount(call)));
    item.SubItems.Add(FormatNumber(call.RoundTrips));
    item.SubItems.Add(FormatNumber(ConnectionActivityFigures.GetBytesSent(call)));
    item.SubItems.Add(FormatNumber(ConnectionActivityFigures.GetBytesReceived(call)));
    // The cache cell stays empty; listView_DrawSubItem draws the check box in it from the call
    // itself.
    item.SubItems.Add(string.Empty);
    item.SubItems.Add(call.DataContainerAlias ?? string.Empty);
    item.SubItems.Add(call.Partition ?? string.Empty);
    item.SubItems.Add(call.ErrorMessageCode ?? string.Empty);
    item.SubItems.Add(SessionIOOriginText.Describe(call.Origin));
    item.SubItems.Add(call.GuiAction ?? string.Empty);
    item.SubItems.Add(CallText(call));

    // Any shortfall is padded with empty cells so that every column has a cell to draw.
    while (item.SubItems.Count < _listView.Columns.Count)
    {
      item.SubItems.Add(string.Empty);
    }

    // A running call is dimmed and a failed one shown in the error color. UseItemStyleForSubItems
    // applies the item's color to the whole row.
    if (!call.IsCompleted)
    {
      item.UseItemStyleForSubItems = true;
      item.ForeColor = AppTheme.DimmedText;
    }
    else if (!call.Successful)
    {
      item.UseItemStyleForSubItems = true;
      item.ForeColor = AppTheme.ErrorText;
    }

    e.Item = item;
  }

  /// <summary>
  /// An empty row with a cell for every column, for a row that is not held.
  /// </summary>
  private ListViewItem EmptyItem()
  {
    // Traced once per refresh. The trace gives the column, call and statement counts to compare
    // with the requested index.
    if (!_emptyRowReported)
    {
      _emptyRowReported = true;

      DraritixTrace.WriteLine(
                               owner
                             , executionOptions
                             , $"The connection activity was asked for a row it does not hold and handed back an empty one of {_listView.Columns.Count:N0} cell(s); it holds {_shownCalls.Count:N0} call(s) and {_statementsShown.Count:N0} statement(s) as {(AsStatement ? "statements" : "calls")}."
                             , "itgenacm012"
                             , null
                             , null
                             , null
                             , null
                             , LoggingLevel.Debug
                              );
    }

    ListViewItem item = new ListViewItem(string.Empty);

    while (item.SubItems.Count < _listView.Columns.Count)
    {
      item.SubItems.Add(string.Empty);
    }

    return item;
  }

  /// <summary>
  /// The calls that ran at some moment within the selection of the graph; all calls without a
  /// selection.
  /// </summary>
  private static IReadOnlyList<LoggedSessionIO> CallsWithin(
    IReadOnlyList<LoggedSessionIO> calls
  , DateTime? fromUtc
  , DateTime? toUtc
  , DateTime nowUtc
  )
  {
    // Without both ends of a selection, every call passes.
    if (!fromUtc.HasValue || !toUtc.HasValue)
    {
      return calls;
    }

    List<LoggedSessionIO> result = new List<LoggedSessionIO>();

    foreach (LoggedSessionIO call in calls)
    {
      // A call is kept when it overlaps the selection: it ends at or after the start and starts at
      // or before the end. A call without a duration counts as ending when it started. For a
      // selection of 10:00:00 to 10:00:10, a call that started at 09:59:58 and took 3,000 ms ends
      // at 10:00:01 and is kept.
      if (call.ExecutionDateUtc.AddMilliseconds(ConnectionActivityFigures.GetDurationMs(call, nowUtc).GetValueOrDefault()) >= fromUtc.Value
          && call.ExecutionDateUtc <= toUtc.Value)
      {
        result.Add(call);
      }
    }

    return result;
  }

  /// <summary>
  /// The calls ordered on the sort column.
  /// </summary>
  private IReadOnlyList<LoggedSessionIO> SortedCalls(IReadOnlyList<LoggedSessionIO> calls)
  {
    (LoggedSessionIO Call, double? Key)[] keyed = new (LoggedSessionIO Call, double? Key)[calls.Count];

    for (int index = 0; index < keyed.Length; index++)
    {
      // The numeric key is computed once per call instead of in every comparison. For non-numeric
      // columns it is null, and the comparer falls back to CompareCalls.
      keyed[index] = (calls[index], NumericSortKey(calls[index], _sortColumn));
    }

    // Array.Sort does not keep the order of equal entries, so CompareKeyedCalls breaks ties on the
    // start time.
    Array.Sort(keyed, CompareKeyedCalls);

    return keyed.Select(entry => entry.Call).ToList();
  }

  /// <summary>
  /// The numeric value a call is sorted on for the column; null for a column that is not numeric.
  /// </summary>
  private double? NumericSortKey(LoggedSessionIO call, int column)
  {
    // A missing figure sorts as zero. Columns not listed here, including the start time, give
    // null.
    switch (column)
    {
      case ColumnDurationMs:
        return ConnectionActivityFigures.GetDurationMs(call, _lastRefreshedAtUtc).GetValueOrDefault();
      case ColumnRows:
        return ConnectionActivityFigures.GetRowCount(call).GetValueOrDefault();
      case ColumnBytesSent:
        return ConnectionActivityFigures.GetBytesSent(call).GetValueOrDefault();
      case ColumnBytesReceived:
        return ConnectionActivityFigures.GetBytesReceived(call).GetValueOrDefault();
      default:
        return null;
    }
  }

  /// <summary>
  /// Compares two calls on a column that is not numeric.
  /// </summary>
  private int CompareCalls(LoggedSessionIO first, LoggedSessionIO second, int column)
  {
    // Columns without a case here, such as the row number, requests, failed and the start time,
    // order by start time. string.Compare puts null before any text, so calls without a value come
    // first when ascending.
    switch (column)
    {
      case ColumnAction:
        return string.Compare(GetActionLetter(first.Action), GetActionLetter(second.Action), StringComparison.Ordinal);
      case ColumnRoundTrips:
        return first.RoundTrips.GetValueOrDefault().CompareTo(second.RoundTrips.GetValueOrDefault());
      case ColumnFromCache:
        return first.FromCache.CompareTo(second.FromCache);
      case ColumnDataContainer:
        return string.Compare(first.DataContainerAlias, second.DataContainerAlias, StringComparison.OrdinalIgnoreCase);
      case ColumnPartition:
        return string.Compare(first.Partition, second.Partition, StringComparison.OrdinalIgnoreCase);
      case ColumnErrorMessageCode:
        return string.Compare(first.ErrorMessageCode, second.ErrorMessageCode, StringComparison.OrdinalIgnoreCase);
      case ColumnOrigin:
        return first.Origin.CompareTo(second.Origin);
      case ColumnGuiAction:
        return string.Compare(first.GuiAction, second.GuiAction, StringComparison.OrdinalIgnoreCase);
      case ColumnStatement:
        return string.Compare(CallText(first), CallText(second), StringComparison.OrdinalIgnoreCase);
      default:
        return first.ExecutionDateUtc.CompareTo(second.ExecutionDateUtc);
    }
  }

  /// <summary>
  /// Compares two calls with their sort key; equal ones newest first, before the direction.
  /// </summary>
  private int CompareKeyedCalls((LoggedSessionIO Call, double? Key) first, (LoggedSessionIO Call, double? Key) second)
  {
    // Numeric columns give both calls a key and other columns give neither, so the two branches
    // never mix. On a tie the newer start comes first, and the direction then flips the whole
    // result: ascending shows equal values newest first, descending shows them oldest first.
    int result = first.Key.HasValue || second.Key.HasValue
                   ? first.Key.GetValueOrDefault().CompareTo(second.Key.GetValueOrDefault())
                   : CompareCalls(first.Call, second.Call, _sortColumn);

    if (result == 0)
    {
      result = second.Call.ExecutionDateUtc.CompareTo(first.Call.ExecutionDateUtc);
    }

    return _sortAscending ? result : -result;
  }

  /// <summary>
  /// Orders on the clicked column; a second click on the same column reverses the order.
  /// </summary>
  private void listView_ColumnClick(object sender, ColumnClickEventArgs e)
  {
    if (e == null)
    {
      return;
    }

    // A click on the sorted column reverses the direction; a click on another column sorts it
    // ascending.
    if (e.Column == _sortColumn)
    {
      _sortAscending = !_sortAscending;
    }
    else
    {
      _sortColumn = e.Column;
      _sortAscending = true;
    }

    // The header marker is updated first, and _redraw forces a new sort even though the activity
    // did not change.
    RefreshHeaders();

    _redraw = true;

    RefreshTheList();
  }

  /// <summary>
  /// The calls matching the search text and the filters.
  /// </summary>
  private IReadOnlyList<LoggedSessionIO> FilteredCalls(IReadOnlyList<LoggedSessionIO> calls)
  {
    // The search text is trimmed. With no search and neither box checked, the calls are returned
    // unchanged.
    string search = _searchBox.Text.Trim();
    bool onlyErrors = _onlyErrors.Checked;
    bool hideFromCache = _hideFromCache.Checked;

    if (search.Length == 0 && !onlyErrors && !hideFromCache)
    {
      return calls;
    }

    List<LoggedSessionIO> result = new List<LoggedSessionIO>();

    foreach (LoggedSessionIO call in calls)
    {
      // With only errors checked, only completed calls that failed pass; running calls are dropped
      // because they have no outcome yet.
      if (onlyErrors && (call.Successful || !call.IsCompleted))
      {
        continue;
      }

      if (hideFromCache && call.FromCache)
      {
        continue;
      }

      // The search is a case insensitive substring match over the statement on one line plus the
      // safe name, container, partition and GUI action, joined with spaces. Null parts join as
      // empty text.
      if (search.Length > 0
          && (SingleLine(CallOf(call)) + " " + call.CallSafeName + " " + call.DataContainerAlias + " " + call.Partition + " " + call.GuiAction)
             .IndexOf(search, StringComparison.OrdinalIgnoreCase) < 0)
      {
        continue;
      }

      result.Add(call);
    }

    return result;
  }

  /// <summary>
  /// Any filter change refreshes at once and updates the status line, instead of waiting up to 500
  /// ms for the next tick.
  /// </summary>
  private void filter_Changed(object sender, EventArgs e)
  {
    _redraw = true;

    RefreshTheList();

    UpdateStatus(_shownCalls);
  }

  /// <summary>
  /// A new graph selection narrows the list through CallsWithin at once and updates the status
  /// line.
  /// </summary>
  private void graph_SelectionChanged(object sender, EventArgs e)
  {
    _redraw = true;

    RefreshTheList();

    UpdateStatus(_shownCalls);
  }

  /// <summary>
  /// Shows the number of calls, the last start, the load and the share of fetching ahead, or the
  /// reason the last refresh failed.
  /// </summary>
  private void UpdateStatus(IReadOnlyList<LoggedSessionIO> calls)
  {
    DateTime nowUtc = DateTime.UtcNow;

    // Both ratios are read for the same moment, so the fetching ahead share compares like with
    // like.
    double busyRatio = _tracker.Monitor.GetBusyRatio(owner, executionOptions, nowUtc);
    double fetchingAheadRatio = _tracker.FetchingAheadMonitor.GetBusyRatio(owner, executionOptions, nowUtc);

    // Fetching ahead as a share of the whole load, capped at 100. With a busy ratio of 0.5 and a
    // fetching ahead ratio of 0.2 the share is 40; an idle monitor gives 0 instead of dividing by
    // zero.
    long fetchingAheadPercentage = busyRatio <= 0d
                                     ? 0L
                                     : (long)Math.Round(Math.Min(1d, fetchingAheadRatio / busyRatio) * 100d);

    // This takes the latest start among the shown calls, whatever the sort column and direction.
    string lastStarted = calls.Count == 0
                           ? "-"
                           : calls.Max(call => call.ExecutionDateUtc).ToString("HH:mm:ss", CultureInfo.CurrentCulture);

    // A failed refresh replaces the whole status with its message in the error color.
    if (_refreshFailedWith != null)
    {
      _statusLabel.ForeColor = AppTheme.ErrorText;
      _statusLabel.Text = _refreshFailedWith;
      return;
    }

    _statusLabel.ForeColor = AppTheme.WindowText;
    // The translated text gets, in this order: the shown call count, the last start, the load in
    // percent (0.73 gives 73), the monitor window in whole seconds and the fetching ahead share.
    // The count is of calls, also in the statement view.
    _statusLabel.Text = StringifyFormat.FormatSafe(
                                                   DataContext.Current.Translations.fenladex_connection_activity_status_par5
                                                 , new object[]
                                                   {
                                                     calls.Count
                                                   , lastStarted
                                                   , (long)Math.Round(busyRatio * 100d)
                                                   , (long)Math.Round(_tracker.Monitor.WindowSeconds)
                                                   , fetchingAheadPercentage
                                                   }
                                                  );
  }

  /// <summary>
  /// The press position is kept because the cell copy, context menu and double click handlers hit
  /// test with it, not with where the mouse is when they run.
  /// </summary>
  private void listView_MouseDown(object sender, MouseEventArgs e)
  {
    if (e != null)
    {
      _mouseLocation = e.Location;
    }
  }

  private void listView_KeyDown(object sender, KeyEventArgs e)
  {
    // Ctrl+C copies the selected rows, and Handled keeps the key from the list's own handling.
    if (e != null && e.Control && e.KeyCode == Keys.C)
    {
      CopySelection();
      e.Handled = true;
    }
  }

  private void copy_Click(object sender, EventArgs e)
  {
    CopySelection();
  }

  /// <summary>
  /// Copies the value of the cell the mouse was on; the statement in full and the cache flag as
  /// yes or no.
  /// </summary>
  private void copyCell_Click(object sender, EventArgs e)
  {
    try
    {
      // The hit row and cell come from the last mouse press; IndexOf on the row's sub items gives
      // the column, which decides what is copied.
      ListViewHitTestInfo hit = _listView.HitTest(_mouseLocation);

      if (hit.Item == null
          || hit.SubItem == null)
      {
        return;
      }

      int columnIndex = hit.Item.SubItems.IndexOf(hit.SubItem);

      int rowIndex = hit.Item.Index;

      if (AsStatement)
      {
        IReadOnlyList<StatementRow> statements = _statementsShown;

        if (rowIndex < 0
            || rowIndex >= statements.Count)
        {
          return;
        }

        // In the statement view, the statement cell copies the full statement instead of its cut
        // off text; any other cell copies its shown text.
        CopyToClipboard(
                        "itgenwcb046"
                      , columnIndex == ColumnStatement
                          ? statements[rowIndex].Statement
                          : hit.SubItem.Text
                       );

        return;
      }

      IReadOnlyList<LoggedSessionIO> thisCalls = _shownCalls;

      if (rowIndex < 0
          || rowIndex >= thisCalls.Count)
      {
        return;
      }

      LoggedSessionIO call = thisCalls[rowIndex];

      if (columnIndex == ColumnStatement)
      {
        // The statement is copied in full, with its line breaks, not as the cut off single line
        // shown.
        CopyToClipboard("itgenwcb047", CallOf(call));
      }
      else if (columnIndex == _columnFromCache)
      {
        // The cache cell shows a check box and no text, so its value is copied as the translated
        // yes or no.
        CopyToClipboard(
                        "itgenwcb048"
                      , call.FromCache
                          ? DataContext.Current.Translations.fenladex_yes
                          : DataContext.Current.Translations.fenladex_no
                       );
      }
      else
      {
        CopyToClipboard("itgenwcb049", hit.SubItem.Text);
      }
    }
    catch (Exception ex)
    {
      DraritixTrace.WriteLine(
                               owner
                             , executionOptions
                             , $"An action in the window of the connection activity failed with: {ex}."
                             , "itgenacm005"
                             , null
                             , null
                             , null
                             , null
                             , LoggingLevel.Error
                             , LoggingTags.ExceptionHandlingTags
                              );
    }
  }

  /// <summary>
  /// The call the mouse was on, in the call view; null otherwise.
  /// </summary>
  private LoggedSessionIO CallUnderMouse()
  {
    // A statement row stands for many calls, so there is no single call to act on.
    if (AsStatement)
    {
      return null;
    }

    ListViewHitTestInfo hit = _listView.HitTest(_mouseLocation);

    if (hit.Item == null)
    {
      return null;
    }

    IReadOnlyList<LoggedSessionIO> calls = _shownCalls;

    int index = hit.Item.Index;

    if (index >= 0 && index < calls.Count)
    {
      return calls[index];
    }

    return null;
  }

  /// <summary>
  /// Selects a call picked in the window of its statement, switching to the call view.
  /// </summary>
  private void ShowCall(LoggedSessionIO call)
  {
    try
    {
      // Unchecking raises CheckedChanged at once, which switches the columns and refreshes the
      // list, so _shownCalls below is current for the call view.
      if (AsStatement)
      {
        _asStatement.Checked = false;
      }

      IReadOnlyList<LoggedSessionIO> calls = _shownCalls;

      int index = -1;

      for (int position = 0; position < calls.Count; position++)
      {
        // A call matches by reference or by Id, so a different object with the same Id is still
        // found.
        if (ReferenceEquals(calls[position], call) || calls[position].Id == call.Id)
        {
          index = position;
          break;
        }
      }

      // A call dropped by the filters or the graph selection cannot be selected. The status line
      // says so until the next tick rewrites it.
      if (index < 0)
      {
        _statusLabel.Text = DataContext.Current.Translations.fenladex_connection_activity_call_filtered_out;
        return;
      }

      // The selection is replaced, and EnsureVisible scrolls the virtual list to the row.
      _listView.SelectedIndices.Clear();
      _listView.SelectedIndices.Add(index);
      _listView.EnsureVisible(index);
    }
    catch (Exception ex)
    {
      DraritixTrace.WriteLine(
                               owner
                             , executionOptions
                             , $"Showing a call picked in the window of its statement failed with: {ex}."
                             , "itgenacm005"
                             , null
                             , null
                             , null
                             , null
                             , LoggingLevel.Debug
                             , LoggingTags.ExceptionHandlingTags
                              );
    }
  }

  /// <summary>
  /// Shows the progress of the statement of the call the menu was opened on.
  /// </summary>
  private void gotoProgress_Click(object sender, EventArgs e)
  {
    try
    {
      // The call comes from the last mouse press. Calls without a statement id have no progress to
      // show.
      LoggedSessionIO call = CallUnderMouse();

      if (call == null || !call.SqlStatementId.HasValue)
      {
        return;
      }

      // When Show returns false, the translated message is traced as an error.
      if (!ProgressStatementRegistry.Show(owner, executionOptions, call.SqlStatementId.Value))
      {
        DraritixTrace.WriteLine(
                                 owner
                               , executionOptions
                               , DataContext.Current.Translations.fenladex_connection_activity_progress_gone
                               , "itgenqtp020"
                               , null
                               , null
                               , null
                               , null
                               , LoggingLevel.Error
                                );
      }
    }
    catch (Exception ex)
    {
      DraritixTrace.WriteLine(
                               owner
                             , executionOptions
                             , $"Opening the picture of a statement failed with: {ex}."
                             , "itgenacm005"
                             , null
                             , null
                             , null
                             , null
                             , LoggingLevel.Error
                             , LoggingTags.ExceptionHandlingTags
                              );
    }
  }

  /// <summary>
  /// Opens the statement of the call the menu was opened on.
  /// </summary>
  private void gotoUsql_Click(object sender, EventArgs e)
  {
    try
    {
      LoggedSessionIO call = CallUnderMouse();

      if (call == null || !call.SqlStatementId.HasValue)
      {
        return;
      }

      // The statement window gets every call of the last hour, not only the filtered ones, and it
      // gets ShowCall as the way back to select a call in this list.
      IReadOnlyList<LoggedSessionIO> all = _tracker.GetRecentCalls(owner, executionOptions, TimeSpan.FromMinutes(ShownMinutes));

      new ConnectionActivityQueryDetailsForm(
                                             owner
                                           , executionOptions
                                           , call.SqlStatementId.Value
                                           , all
                                           , _tracker
                                           , Icon
                                           , ShowCall
                                            )
        .Show();
    }
    catch (Exception ex)
    {
      DraritixTrace.WriteLine(
                               owner
                             , executionOptions
                             , $"Opening the statement of a call failed with: {ex}."
                             , "itgenacm005"
                             , null
                             , null
                             , null
                             , null
                             , LoggingLevel.Error
                             , LoggingTags.ExceptionHandlingTags
                              );
    }
  }

  /// <summary>
  /// Opens the details of the call the menu was opened on.
  /// </summary>
  private void details_Click(object sender, EventArgs e)
  {
    try
    {
      LoggedSessionIO call = CallUnderMouse();

      if (call == null)
      {
        return;
      }

      // Each request opens a new modeless details window.
      new ConnectionActivityCallDetailsForm(owner, executionOptions, call, Icon).Show();
    }
    catch (Exception ex)
    {
      DraritixTrace.WriteLine(
                               owner
                             , executionOptions
                             , $"Opening the details of a call failed with: {ex}."
                             , "itgenacm005"
                             , null
                             , null
                             , null
                             , null
                             , LoggingLevel.Error
                             , LoggingTags.ExceptionHandlingTags
                              );
    }
  }

  /// <summary>
  /// Copies the selected rows as tab separated text.
  /// </summary>
  private void CopySelection()
  {
    try
    {
      IReadOnlyList<LoggedSessionIO> calls = _shownCalls;

      IReadOnlyList<StatementRow> statements = _statementsShown;

      // Both views write one tab separated line per selected row, with invariant culture numbers,
      // so the text pastes the same in any locale.
      StringBuilder sb = new StringBuilder(256);

      if (AsStatement)
      {
        // Statement lines hold calls, failed, duration, R/W, rows, round trips, bytes sent and
        // received, last start, container, GUI action and the statement on one line.
        foreach (int index in _listView.SelectedIndices)
        {
          if (index < 0
              || index >= statements.Count)
          {
            continue;
          }

          StatementRow statement = statements[index];

          sb.AppendLine(
                        string.Join(
                                    "\t"
                                  , new string[]
                                    {
                                      statement.CallCount.ToString(CultureInfo.InvariantCulture)
                                    , statement.FailedCount.ToString(CultureInfo.InvariantCulture)
                                    , statement.DurationMs.ToString("F0", CultureInfo.InvariantCulture)
                                    , statement.ActionLetters
                                    , statement.RowCount.ToString(CultureInfo.InvariantCulture)
                                    , statement.RoundTrips.ToString(CultureInfo.InvariantCulture)
                                    , statement.BytesSent.ToString(CultureInfo.InvariantCulture)
                                    , statement.BytesReceived.ToString(CultureInfo.InvariantCulture)
                                    , statement.LastStartedUtc.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture)
                                    , statement.DataContainerAlias ?? string.Empty
                                    , statement.GuiAction ?? string.Empty
                                    , SingleLine(statement.Statement)
                                    }
                                   )
                       );
        }

        CopyToClipboard("itgenwcb050", sb.ToString());

        return;
      }

      // Call lines hold start, duration, R/W, rows, round trips, bytes sent and received, cache as
      // 1 or 0, container, partition, message code, GUI action and the statement on one line.
      // Missing figures are written as 0, and a duration of 1234.6 is written as 1235.
      foreach (int index in _listView.SelectedIndices)
      {
        if (index >= 0
            && index < calls.Count)
        {
          LoggedSessionIO call = calls[index];

          sb.AppendLine(
                        string.Join(
                                    "\t"
                                  , new string[]
                                    {
                                      call.ExecutionDateUtc.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture)
                                    , ConnectionActivityFigures.GetDurationMs(call, _lastRefreshedAtUtc)
                                                               .GetValueOrDefault()
                                                               .ToString("F0", CultureInfo.InvariantCulture)
                                    , GetActionLetter(call.Action)
                                    , ConnectionActivityFigures.GetRowCount(call).GetValueOrDefault().ToString(CultureInfo.InvariantCulture)
                                    , call.RoundTrips.GetValueOrDefault().ToString(CultureInfo.InvariantCulture)
                                    , ConnectionActivityFigures.GetBytesSent(call).GetValueOrDefault().ToString(CultureInfo.InvariantCulture)
                                    , ConnectionActivityFigures.GetBytesReceived(call).GetValueOrDefault().ToString(CultureInfo.InvariantCulture)
                                    , call.FromCache ? "1" : "0"
                                    , call.DataContainerAlias ?? string.Empty
                                    , call.Partition ?? string.Empty
                                    , call.ErrorMessageCode ?? string.Empty
                                    , call.GuiAction ?? string.Empty
                                    , SingleLine(CallOf(call))
                                    }
                                   )
                       );
        }
      }

      // With no rows selected the text is empty, and CopyToClipboard does nothing.
      CopyToClipboard("itgenwcb051", sb.ToString());
    }
    catch (Exception ex)
    {
      DraritixTrace.WriteLine(
                               owner
                             , executionOptions
                             , $"An action in the window of the connection activity failed with: {ex}."
                             , "itgenacm005"
                             , null
                             , null
                             , null
                             , null
                             , LoggingLevel.Error
                             , LoggingTags.ExceptionHandlingTags
                              );
    }
  }

  /// <summary>
  /// Puts text on the clipboard; nothing happens for empty text.
  /// </summary>
  private void CopyToClipboard(string code, string text)
  {
    // Empty text leaves the clipboard unchanged.
    if (string.IsNullOrEmpty(text))
    {
      return;
    }

    try
    {
      // Clipboard errors are traced, not shown to the user.
      UtilityBase.Current.SetClipboardText(owner, executionOptions, code, text);
    }
    catch (Exception ex)
    {
      DraritixTrace.WriteLine(
                               owner
                             , executionOptions
                             , $"Putting the selection of the connection activity on the clipboard failed with: {ex}."
                             , "itgenacm004"
                             , null
                             , null
                             , null
                             , null
                             , LoggingLevel.Error
                             , LoggingTags.ExceptionHandlingTags
                              );
    }
  }

  /// <summary>
  /// Writes the list as shown to a file in the chosen format.
  /// </summary>
  private void btnExport_Click(object sender, EventArgs e)
  {
    try
    {
      Translations translations = DataContext.Current.Translations;

      // The dialog lists the formats in this array's order, and FilterIndex maps back into it.
      ExportFormats[] formats = new[]
                                  {
                                    ExportFormats.Csv, ExportFormats.Xlsx, ExportFormats.Json
                                  , ExportFormats.NdJson
                                  };

      using (SaveFileDialog dlg = new SaveFileDialog())
      {
        dlg.Title = GenericUIHelper.FormatWindowTitle(owner, executionOptions, translations.fenladex_save_file_to);
        dlg.Filter = string.Join(
                                 "|"
                               , formats
                                 .Select(candidate => FormatFilter(candidate))
                                 .ToArray()
                                );
        // FilterIndex is 1 based, so CSV is preselected.
        dlg.FilterIndex = 1;
        dlg.FileName = "connection-activity";

        if (dlg.ShowDialog(this)
            != DialogResult.OK)
        {
          return;
        }

        // The chosen index is made 0 based and clamped, so any index still picks a format: 1 gives
        // CSV, 4 gives NDJSON, and 0 also gives CSV.
        ExportFormats format = formats[
                                       Math.Min(
                                                Math.Max(dlg.FilterIndex - 1, 0)
                                              , formats.Length - 1
                                               )
                                     ];
        // The extension is added when the typed name lacks it, so report.txt saved as CSV becomes
        // report.txt.csv.
        string savedTo = EnsureFileNameExtension(dlg.FileName, ExtensionOf(format));

        WriteExportToFile(savedTo, format);
      }
    }
    catch (Exception ex)
    {
      DraritixTrace.WriteLine(
                               owner
                             , executionOptions
                             , $"Writing the connection activity to a file failed with: {ex}."
                             , "itgenacm005"
                             , null
                             , null
                             , null
                             , null
                             , LoggingLevel.Error
                             , LoggingTags.ExceptionHandlingTags
                              );

      // The user sees the error here; WriteExportToFile has already registered the failed write.
      MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
    }
  }

  /// <summary>
  /// The name of the format followed by its wildcard, as a save filter asks for it.
  /// </summary>
  private static string FormatFilter(ExportFormats format)
  {
    ExportFormat supported = FormatInfo(format);
    string extension = ExtensionOf(format);

    // A format without registered information is named by its upper case extension, so JSON gives
    // "JSON|*.json".
    return (supported == null
              ? extension.ToUpperInvariant()
              : supported.Name)
           + "|*."
           + extension;
  }

  /// <summary>
  /// The extension a format is saved under, without a dot.
  /// </summary>
  private static string ExtensionOf(ExportFormats format)
  {
    ExportFormat supported = FormatInfo(format);

    // The registered default extension wins. Otherwise the extension follows the format, and any
    // other format gets csv.
    if (supported != null
        && !string.IsNullOrEmpty(supported.DefaultExtension))
    {
      return supported.DefaultExtension;
    }

    switch (format)
    {
      case ExportFormats.Json:
        return "json";
      case ExportFormats.NdJson:
        return "ndjson";
    }

    if (format == ExportFormats.Xlsx)
    {
      return "xlsx";
    }

    return "csv";
  }

  /// <summary>
  /// The information the format is supported with, if it is supported.
  /// </summary>
  private static ExportFormat FormatInfo(ExportFormats format)
  {
    // A null table or a format missing from it both give null.
    Dictionary<ExportFormats, ExportFormat> supportedFormats = UltraGridExtensionMethods.SupportedExportFormats;

    ExportFormat supported;

    if (supportedFormats == null
        || !supportedFormats.TryGetValue(format, out supported))
    {
      return null;
    }

    return supported;
  }

  /// <summary>
  /// The file name with the extension added when it does not end with it yet.
  /// </summary>
  private static string EnsureFileNameExtension(string fileName, string extension)
  {
    // The check ignores case, so activity.CSV keeps its name.
    if (!fileName.EndsWith("." + extension, StringComparison.OrdinalIgnoreCase))
    {
      return fileName + "." + extension;
    }

    return fileName;
  }

  /// <summary>
  /// Writes the list as shown to the file and registers the file action, also when writing failed.
  /// </summary>
  private void WriteExportToFile(string savedTo, ExportFormats format)
  {
    // Columns and rows come from the current view, so the export follows the view, sort, filters
    // and graph selection as shown.
    List<ExportColumn> columns = ExportColumns();

    List<object[]> rows = ShownRows(columns);

    // bytes stays null when writing fails; the size is read from the file only after a successful
    // write.
    Exception error = null;
    long? bytes = null;

    try
    {
      switch (format)
      {
        case ExportFormats.Json:
          WriteToJson(savedTo, columns, rows, false);
          break;

        case ExportFormats.NdJson:
          WriteToJson(savedTo, columns, rows, true);
          break;

        default:
          if (format == ExportFormats.Xlsx)
          {
            WriteToXlsx(savedTo, columns, rows);
          }
          else
          {
            WriteToCsv(savedTo, columns, rows);
          }
          break;
      }

      bytes = new FileInfo(savedTo).Length;
    }
    catch (Exception ex)
    {
      error = ex;

      // The error is rethrown so btnExport_Click can show it, and the finally block still
      // registers the attempt.
      throw;
    }
    finally
    {
      // Every export attempt, successful or not, is registered as a write of an export file, with
      // its size or its error.
      ManagedFilesUtility
        .RegisterFileAction(
                            owner
                          , executionOptions
                          , ManagedFileStoreAction.Write
                          , ManagedFileTypes.Exports
                          , "itgenacm053"
                          , savedTo
                          , bytes
                          , null
                          , false
                          , error
                          , null
                           );
    }
  }

  /// <summary>
  /// The key and title of every exported column, in the order of the exported cells.
  /// </summary>
  private List<ExportColumn> ExportColumns()
  {
    Translations translations = DataContext.Current.Translations;

    List<ExportColumn> columns = new List<ExportColumn>();

    // The column order here must match the value order in ShownRows, because JSON pairs keys with
    // values by position and CSV and Excel place titles above values by position. The statement
    // view has eleven columns and the call view thirteen.
    if (AsStatement)
    {
      columns.Add(new ExportColumn("calls", translations.fenladex_connection_activity_requests));
      columns.Add(new ExportColumn("failed", translations.fenladex_connection_activity_failed));
      columns.Add(new ExportColumn("durationMs", translations.fenladex_connection_activity_duration_ms));
      columns.Add(new ExportColumn("action", ReadWriteHeader));
      columns.Add(new ExportColumn("rows", translations.fenladex_connection_activity_rows));
      columns.Add(new ExportColumn("roundTrips", translations.fenladex_connection_activity_round_trips));
      columns.Add(new ExportColumn("bytesSent", translations.fenladex_connection_activity_bytes_sent));
      columns.Add(new ExportColumn("bytesReceived", translations.fenladex_connection_activity_bytes_received));
      columns.Add(new ExportColumn("lastStarted", translations.fenladex_connection_activity_started));
      columns.Add(new ExportColumn("dataContainer", translations.fenladex_connection_activity_container));
      columns.Add(new ExportColumn("statement", translations.fenladex_connection_activity_address));

      return columns;
    }

    columns.Add(new ExportColumn("started", translations.fenladex_connection_activity_started));
    columns.Add(new ExportColumn("durationMs", translations.fenladex_connection_activity_duration_ms));
    columns.Add(new ExportColumn("action", ReadWriteHeader));
    columns.Add(new ExportColumn("rows", translations.fenladex_connection_activity_rows));
    columns.Add(new ExportColumn("roundTrips", translations.fenladex_connection_activity_round_trips));
    columns.Add(new ExportColumn("bytesSent", translations.fenladex_connection_activity_bytes_sent));
    columns.Add(new ExportColumn("bytesReceived", translations.fenladex_connection_activity_bytes_received));
    columns.Add(new ExportColumn("fromCache", translations.fenladex_connection_activity_cache));
    columns.Add(new ExportColumn("dataContainer", translations.fenladex_connection_activity_container));
    columns.Add(new ExportColumn("partition", translations.fenladex_connection_activity_partition));
    columns.Add(new ExportColumn("errorMessageCode", translations.fenladex_connection_activity_message_code));
    columns.Add(new ExportColumn("origin", translations.fenladex_connection_activity_origin));
    columns.Add(new ExportColumn("statement", translations.fenladex_connection_activity_address));

    return columns;
  }

  /// <summary>
  /// Every row the list shows, in the list's own order.
  /// </summary>
  private List<object[]> ShownRows(List<ExportColumn> columns)
  {
    // Rows hold raw values (dates, numbers, flags, possibly null) so each writer can format them
    // its own way. The statement is exported in full, not cut off.
    List<object[]> rows = new List<object[]>();

    if (AsStatement)
    {
      // A statement whose container varies is exported with the container of its first call.
      foreach (StatementRow statement in _statementsShown)
      {
        rows.Add(
          new object[]
          {
            statement.CallCount, statement.FailedCount, statement.DurationMs, statement.ActionLetters
          , statement.RowCount, statement.RoundTrips, statement.BytesSent, statement.BytesReceived
          , statement.LastStartedUtc, statement.DataContainerAlias, statement.Statement
          }
        );
      }

      return rows;
    }

    // Durations of running calls are measured up to the last refresh, as in the list.
    foreach (LoggedSessionIO item in _shownCalls)
    {
      rows.Add(
        new object[]
        {
          item.ExecutionDateUtc, ConnectionActivityFigures.GetDurationMs(item, _lastRefreshedAtUtc)
        , GetActionLetter(item.Action), ConnectionActivityFigures.GetRowCount(item), item.RoundTrips
        , ConnectionActivityFigures.GetBytesSent(item), ConnectionActivityFigures.GetBytesReceived(item), item.FromCache
        , item.DataContainerAlias, item.Partition, item.ErrorMessageCode, SessionIOOriginText.Describe(item.Origin)
        , CallOf(item)
        }
      );
    }

    return rows;
  }

  /// <summary>
  /// Writes the rows comma separated, every value between quotes, with a header row of titles.
  /// </summary>
  private static void WriteToCsv(string savedTo, List<ExportColumn> columns, List<object[]> rows)
  {
    // The header row carries the translated titles, and every cell is quoted.
    StringBuilder sb = new StringBuilder(1024);

    sb.AppendLine(string.Join(",", columns.Select(column => CsvQuoted(column.Title)).ToArray()));

    foreach (object[] row in rows)
    {
      sb.AppendLine(string.Join(",", row.Select(value => CsvQuoted(CsvText(value))).ToArray()));
    }

    // Encoding.UTF8 writes a byte order mark at the start of the file.
    File.WriteAllText(savedTo, sb.ToString(), Encoding.UTF8);
  }

  /// <summary>
  /// Writes the rows as objects keyed by the column keys; as lines, one object per line, else one
  /// indented array.
  /// </summary>
  private static void WriteToJson(string savedTo, List<ExportColumn> columns, List<object[]> rows, bool asLines)
  {
    List<Dictionary<string, object>> objects = new List<Dictionary<string, object>>();

    foreach (object[] row in rows)
    {
      // Keys are compared ordinally, and the loop stops at the shorter of the columns and the
      // values.
      Dictionary<string, object> obj = new Dictionary<string, object>(columns.Count, StringComparer.Ordinal);

      for (int index = 0; index < columns.Count && index < row.Length; index++)
      {
        obj.Add(columns[index].Key, row[index]);
      }

      objects.Add(obj);
    }

    // NDJSON writes one compact object per line; plain JSON writes one indented array of all
    // objects.
    if (asLines)
    {
      StringBuilder sb = new StringBuilder(1024);

      foreach (Dictionary<string, object> obj in objects)
      {
        sb.AppendLine(Newtonsoft.Json.JsonConvert.SerializeObject(obj, Newtonsoft.Json.Formatting.None));
      }

      File.WriteAllText(savedTo, sb.ToString(), Encoding.UTF8);

      return;
    }

    File.WriteAllText(savedTo
                    , Newtonsoft.Json.JsonConvert.SerializeObject(objects
                                                                , Newtonsoft.Json.Formatting.Indented)
                    , Encoding.UTF8);
  }

  /// <summary>
  /// Writes the rows to an Excel sheet with a header row of titles, each value in its own cell.
  /// </summary>
  private static void WriteToXlsx(string savedTo, List<ExportColumn> columns, List<object[]> rows)
  {
    // Excel2007 is the xlsx workbook format of the Infragistics library.
    Infragistics.Documents.Excel.Workbook workbook = new Infragistics.Documents.Excel.Workbook(Infragistics.Documents.Excel.WorkbookFormat.Excel2007);

    Infragistics.Documents.Excel.Worksheet worksheet = workbook.Worksheets.Add("ConnectionActivity");

    // Row 0 holds the titles and the data starts at row 1, with each value written in its own
    // type.
    for (int index = 0; index < columns.Count; index++)
    {
      worksheet.Rows[0]
               .Cells[index]
               .Value = columns[index].Title;
    }

    for (int line = 0; line < rows.Count; line++)
    {
      object[] row = rows[line];

      for (int index = 0; index < columns.Count && index < row.Length; index++)
      {
        worksheet.Rows[line + 1]
                 .Cells[index]
                 .Value = row[index];
      }
    }

    workbook.Save(savedTo);
  }

  /// <summary>
  /// A value the way it is written in CSV.
  /// </summary>
  private static string CsvText(object value)
  {
    // Null, including a missing figure, becomes an empty cell.
    if (value == null)
    {
      return string.Empty;
    }

    if (value is DateTime dateTime)
    {
      return dateTime.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
    }

    if (value is bool flag)
    {
      return flag ? "1" : "0";
    }

    // Doubles are written without decimals, so a duration of 1234.6 ms becomes 1235.
    if (value is double number)
    {
      return number.ToString("F0", CultureInfo.InvariantCulture);
    }

    // Other values, such as longs, ints and strings, are converted with the invariant culture.
    return Convert.ToString(value, CultureInfo.InvariantCulture)
           ?? string.Empty;
  }

  /// <summary>
  /// The value bounded by quotes, the quotes in the value itself doubled.
  /// </summary>
  private static string CsvQuoted(string value)
  {
    // Quotes inside the value are doubled, so a"b becomes "a""b"; null becomes an empty quoted
    // value.
    return "\"" + (value ?? string.Empty).Replace("\"", "\"\"") + "\"";
  }

  /// <summary>
  /// The statement of a call as shown in the list: on one line and cut off when long.
  /// </summary>
  private static string CallText(LoggedSessionIO call)
  {
    return ShortenedText(CallOf(call));
  }

  /// <summary>
  /// The statement a call was executed as; generic call names are completed with the safe name of
  /// the call.
  /// </summary>
  private static string CallOf(LoggedSessionIO call)
  {
    // The URL wins over the safe name. Without either the text is empty, never null, which
    // SingleLine relies on.
    string text = call.Url ?? call.CallSafeName ?? string.Empty;

    // Only an exact, case sensitive match with a generic name is completed, so "Fetch" followed by
    // the safe name becomes the text.
    if (!string.IsNullOrEmpty(call.CallSafeName) && GenericCallNames.Contains(text))
    {
      text = text + " " + call.CallSafeName;
    }

    return text;
  }

  /// <summary>
  /// The text with its line breaks replaced by spaces.
  /// </summary>
  private static string SingleLine(string text)
  {
    // Carriage returns and line feeds each become a space, so a CR LF pair turns into two spaces.
    return text.Replace("\r", " ").Replace("\n", " ");
  }

  /// <summary>
  /// The text on one line, cut off with an ellipsis when longer than
  /// <see cref="StatementPatternLength"/> characters.
  /// </summary>
  private static string ShortenedText(string text)
  {
    string line = SingleLine(text);

    // A 500 character text shows its first 400 characters followed by three dots, 403 characters
    // in all.
    if (line.Length > StatementPatternLength)
    {
      return line.Substring(0, StatementPatternLength) + "...";
    }

    return line;
  }

  /// <summary>
  /// Reports once after a refresh how the list was painted.
  /// </summary>
  private void ReportPaintOnce()
  {
    // One trace per refresh, and none for an empty list, since GetItemRect(0) needs a row.
    if (_paintReported || _listView.VirtualListSize == 0)
    {
      return;
    }

    _paintReported = true;

    try
    {
      Rectangle firstRow = _listView.GetItemRect(0);

      int topRow = _listView.TopItem == null ? -1 : _listView.TopItem.Index;

      // The range reads "-" when no row was asked for since the refresh.
      string indices = _paintRows == 0
                         ? "-"
                         : _paintLow.ToString("N0", CultureInfo.InvariantCulture) + ".." + _paintHigh.ToString("N0", CultureInfo.InvariantCulture);

      DraritixTrace.WriteLine(
                               owner
                             , executionOptions
                             , string.Format(
                                             "After painting the connection activity as {0}: {1:N0} row(s) asked for, indices {2}, first row at {3}, top row {4:N0}, client {5:N0}x{6:N0}, back {7}, fore {8}, font {9} {10:N1}."
                                           , new object[]
                                             {
                                               AsStatement ? "statements" : "calls"
                                             , _paintRows
                                             , indices
                                             , firstRow
                                             , topRow
                                             , _listView.ClientSize.Width
                                             , _listView.ClientSize.Height
                                             , _listView.BackColor
                                             , _listView.ForeColor
                                             , _listView.Font.Name
                                             , _listView.Font.Size
                                             }
                                            )
                             , "itgenacm014"
                             , null
                             , null
                             , null
                             , null
                             , LoggingLevel.Debug
                              );
    }
    catch (Exception ex)
    {
      DraritixTrace.WriteLine(
                               owner
                             , executionOptions
                             , $"Reporting on the painting of the connection activity failed with: {ex}."
                             , "itgenacm014"
                             , null
                             , null
                             , null
                             , null
                             , LoggingLevel.Debug
                              );
    }
  }

  private void refreshTimer_Tick(object sender, EventArgs e)
  {
    // The graph is sampled on every tick, even when refreshing the list is switched off.
    DateTime nowUtc = DateTime.UtcNow;

    _graph.Sample(nowUtc);

    if (_chkRefresh.Checked)
    {
      RefreshTheList();
    }

    // The paint report is written once per refresh, and the status line is rewritten on every
    // tick.
    ReportPaintOnce();

    UpdateStatus(_shownCalls);
  }

  private void listView_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
  {
    // ListViewTheming draws the header when it can; otherwise the default header is drawn.
    if (e != null && !ListViewTheming.DrawHeader(e))
    {
      e.DrawDefault = true;
    }
  }

  private void listView_DrawItem(object sender, DrawListViewItemEventArgs e)
  {
    if (e == null)
    {
      return;
    }

    // In the details view rows are drawn cell by cell in listView_DrawSubItem; only other views
    // fall back to default drawing.
    if (_listView.View != View.Details)
    {
      e.DrawDefault = true;
    }
  }

  /// <summary>
  /// Draws a cell; the cache flag of a call as a check box.
  /// </summary>
  private void listView_DrawSubItem(object sender, DrawListViewSubItemEventArgs e)
  {
    if (e == null)
    {
      return;
    }

    // Selected rows are filled with the theme highlight, other rows with their normal background.
    bool selected = _listView.SelectedIndices.Contains(e.ItemIndex);

    if (selected)
    {
      using (SolidBrush brush = new SolidBrush(AppTheme.Highlight))
      {
        e.Graphics.FillRectangle(brush, e.Bounds);
      }
    }
    else
    {
      e.DrawBackground();
    }

    IReadOnlyList<LoggedSessionIO> calls = _shownCalls;

    // Text is drawn for every cell except the cache cell of a call; _columnFromCache is -1 in the
    // statement view, so no cell there gets a check box.
    if (AsStatement
        || e.ColumnIndex != _columnFromCache
        || e.ItemIndex < 0
        || e.ItemIndex >= calls.Count)
    {
      DrawSubItemText(e, selected);
      return;
    }

    // The 13 pixel glyph is centred in the cell: in a cell 80 wide and 17 high it starts 33 pixels
    // from the left and 2 from the top.
    Point glyphLocation = new Point(
                                    e.Bounds.Left + (e.Bounds.Width - 13) / 2
                                  , e.Bounds.Top + (e.Bounds.Height - 13) / 2
                                   );

    CheckBoxRenderer.DrawCheckBox(
                                  e.Graphics
                                , glyphLocation
                                , calls[e.ItemIndex].FromCache
                                    ? CheckBoxState.CheckedNormal
                                    : CheckBoxState.UncheckedNormal
                                 );
  }

  /// <summary>
  /// Draws the text of a cell aligned as its column.
  /// </summary>
  private void DrawSubItemText(DrawListViewSubItemEventArgs e, bool selected)
  {
    // Empty cells need no text, because their background is already drawn.
    if (e.SubItem == null || string.IsNullOrEmpty(e.SubItem.Text))
    {
      return;
    }

    TextFormatFlags flags = TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter;

    // The text follows the alignment its column was given in AddColumns.
    HorizontalAlignment alignment = e.ColumnIndex >= 0 && e.ColumnIndex < _listView.Columns.Count
                                      ? _listView.Columns[e.ColumnIndex].TextAlign
                                      : HorizontalAlignment.Left;

    switch (alignment)
    {
      case HorizontalAlignment.Right:
        flags |= TextFormatFlags.Right;
        break;
      case HorizontalAlignment.Center:
        flags |= TextFormatFlags.HorizontalCenter;
        break;
      default:
        flags |= TextFormatFlags.Left;
        break;
    }

    // Four pixels of padding on each side; a cell narrower than 8 pixels gets a text width of 0.
    Rectangle bounds = new Rectangle(e.Bounds.Left + 4, e.Bounds.Top, Math.Max(0, e.Bounds.Width - 8), e.Bounds.Height);

    // Selected text uses the highlight text color so it stays readable on the highlight fill.
    Color color = selected ? AppTheme.HighlightText : e.SubItem.ForeColor;

    TextRenderer.DrawText(e.Graphics, e.SubItem.Text, e.SubItem.Font ?? _listView.Font, bounds, color, flags);
  }

  /// <summary>
  /// Keeps hidden columns hidden.
  /// </summary>
  private void listView_ColumnWidthChanging(object sender, ColumnWidthChangingEventArgs e)
  {
    // Dragging a zero width column's edge would reveal it; setting the width to 0 and cancelling
    // keeps it closed.
    if (e != null && IsHiddenColumn(e.ColumnIndex))
    {
      e.NewWidth = 0;
      e.Cancel = true;
    }
  }

  /// <summary>
  /// Adds all columns of the list.
  /// </summary>
  private void AddColumns()
  {
    Translations translations = DataContext.Current.Translations;

    _listView.BeginUpdate();

    try
    {
      // Columns are added in the order of the column constants. The widths given here are replaced
      // by ApplyColumnWidths below.
      _listView.Columns.Add(string.Empty, 0, HorizontalAlignment.Left);
      _listView.Columns.Add("#", 50, HorizontalAlignment.Center);
      _listView.Columns.Add(translations.fenladex_connection_activity_requests, 70, HorizontalAlignment.Right);
      _listView.Columns.Add(translations.fenladex_connection_activity_failed, 70, HorizontalAlignment.Right);
      _listView.Columns.Add(translations.fenladex_connection_activity_started, 90, HorizontalAlignment.Center);
      _listView.Columns.Add(translations.fenladex_connection_activity_duration_ms, 90, HorizontalAlignment.Right);
      _listView.Columns.Add(ReadWriteHeader, WidthAction, HorizontalAlignment.Center);
      _listView.Columns.Add(translations.fenladex_connection_activity_rows, 70, HorizontalAlignment.Right);
      _listView.Columns.Add(translations.fenladex_connection_activity_round_trips, 80, HorizontalAlignment.Center);
      _listView.Columns.Add(translations.fenladex_connection_activity_bytes_sent, 100, HorizontalAlignment.Right);
      _listView.Columns.Add(translations.fenladex_connection_activity_bytes_received, 110, HorizontalAlignment.Right);
      _listView.Columns.Add(translations.fenladex_connection_activity_cache, 80, HorizontalAlignment.Left);
      _listView.Columns.Add(translations.fenladex_connection_activity_container, 120, HorizontalAlignment.Left);
      _listView.Columns.Add(translations.fenladex_connection_activity_partition, 70, HorizontalAlignment.Left);
      _listView.Columns.Add(translations.fenladex_connection_activity_message_code, 105, HorizontalAlignment.Left);
      _listView.Columns.Add(translations.fenladex_connection_activity_origin, 110, HorizontalAlignment.Left);
      _listView.Columns.Add(translations.fenladex_connection_activity_gui_action, 160, HorizontalAlignment.Left);
      _listView.Columns.Add(translations.fenladex_connection_activity_address, 800, HorizontalAlignment.Left);

      ListViewTheming.ApplyColumns(_listView);

      // The plain header texts are saved before RefreshHeaders adds the sort marker, so the marker
      // is never added twice.
      for (int column = 0; column < ColumnCount; column++)
      {
        _headerTexts[column] = _listView.Columns[column].Text;
      }

      RefreshHeaders();

      ApplyColumnWidths();
    }
    finally
    {
      _listView.EndUpdate();
    }
  }

  /// <summary>
  /// Sets the header texts, with a marker of the direction on the sort column.
  /// </summary>
  private void RefreshHeaders()
  {
    for (int column = 0; column < ColumnCount && column < _listView.Columns.Count; column++)
    {
      string text = _headerTexts[column] ?? string.Empty;

      // Empty headers never get a marker, so the expander column stays blank. When sorting
      // descending on duration, the duration header gets "▼ " in front.
      if (column == _sortColumn && text.Length > 0)
      {
        text = (_sortAscending ? "▲ " : "▼ ") + text;
      }

      // Only changed texts are set, so unchanged headers are not redrawn.
      if (_listView.Columns[column].Text != text)
      {
        _listView.Columns[column].Text = text;
      }
    }
  }

  /// <summary>
  /// Sets the column widths of the current view.
  /// </summary>
  private void ApplyColumnWidths()
  {
    int[] widths = AsStatement ? ColumnWidthsForStatements : ColumnWidthsForCalls;

    // The cache check box exists only in the call view.
    _columnFromCache = AsStatement ? -1 : ColumnFromCache;

    for (int column = 0; column < ColumnCount && column < _listView.Columns.Count; column++)
    {
      // Only changed widths are set.
      if (_listView.Columns[column].Width != widths[column])
      {
        _listView.Columns[column].Width = widths[column];
      }
    }
  }

  /// <summary>
  /// Whether the column is hidden in the current view.
  /// </summary>
  private bool IsHiddenColumn(int column)
  {
    int[] widths = AsStatement ? ColumnWidthsForStatements : ColumnWidthsForCalls;

    // Indexes outside 0..ColumnCount are never treated as hidden.
    return column >= 0 && column < ColumnCount && widths[column] == 0;
  }

  /// <summary>
  /// Switches between calls and statements, with the columns and order of the view.
  /// </summary>
  private void asStatement_CheckedChanged(object sender, EventArgs e)
  {
    try
    {
      // The statement view starts sorted on total duration and the call view on start time, both
      // descending because _sortAscending is false.
      _sortColumn = AsStatement
        ? ColumnDurationMs
        : ColumnStarted;
      _sortAscending = false;

      RefreshHeaders();

      // BeginUpdate and EndUpdate keep the list from repainting after each width change.
      _listView.BeginUpdate();

      try
      {
        ApplyColumnWidths();
      }
      finally
      {
        _listView.EndUpdate();
      }

      DraritixTrace.WriteLine(
                               owner
                             , executionOptions
                             , $"The connection activity switched to {(AsStatement ? "statements" : "calls")}: {_listView.Columns.Count:N0} column(s), sorting on {_sortColumn:N0}, statement at {ColumnStatement:N0}, cache at {_columnFromCache:N0}."
                             , "itgenacm010"
                             , null
                             , null
                             , null
                             , null
                             , LoggingLevel.Debug
                              );

      // Forces a refresh that builds or drops the statements for the new view.
      _redraw = true;

      RefreshTheList();
    }
    catch (Exception ex)
    {
      DraritixTrace.WriteLine(
                               owner
                             , executionOptions
                             , $"Switching the connection activity between calls and statements failed with: {ex}."
                             , "itgenacm005"
                             , null
                             , null
                             , null
                             , null
                             , LoggingLevel.Error
                             , LoggingTags.ExceptionHandlingTags
                              );
    }
  }

  /// <summary>
  /// A double click on a statement searches its calls in the call view.
  /// </summary>
  private void listView_DoubleClick(object sender, EventArgs e)
  {
    // Only a statement row can be turned into a search; in the call view a double click does
    // nothing.
    if (!AsStatement)
    {
      return;
    }

    ListViewHitTestInfo hit = _listView.HitTest(_mouseLocation);

    if (hit.Item == null)
    {
      return;
    }

    IReadOnlyList<StatementRow> statements = _statementsShown;

    int index = hit.Item.Index;

    if (index < 0 || index >= statements.Count)
    {
      return;
    }

    string statement = SingleLine(statements[index].Statement);

    // The search is cut to 200 characters. Because FilteredCalls matches substrings, the prefix
    // still finds every call of the statement, and also any call whose text contains the same
    // prefix.
    _searchBox.Text = statement.Length <= MaximumSearchLength
                        ? statement
                        : statement.Substring(0, MaximumSearchLength);

    // Setting the search text refreshes through filter_Changed, and unchecking then switches to
    // the call view, which refreshes again with the new search.
    _asStatement.Checked = false;
  }

  /// <summary>
  /// The calls grouped per statement, in the order each statement was first met.
  /// </summary>
  private static IReadOnlyList<StatementRow> GroupByStatement(IReadOnlyList<LoggedSessionIO> calls, DateTime nowUtc)
  {
    // Calls are grouped on the exact text from CallOf, compared case sensitively, so statements
    // that differ in case or spacing get separate rows.
    Dictionary<string, StatementRow> byStatement = new Dictionary<string, StatementRow>(StringComparer.Ordinal);

    List<StatementRow> statements = new List<StatementRow>();

    foreach (LoggedSessionIO call in calls)
    {
      string statement = CallOf(call);

      StatementRow row;

      if (!byStatement.TryGetValue(statement, out row))
      {
        row = new StatementRow(statement);
        byStatement.Add(statement, row);
        // The list keeps the order in which statements were first met; SortedStatements reorders
        // it afterwards.
        statements.Add(row);
      }

      // Running calls count with their duration up to nowUtc.
      row.Add(call, nowUtc);
    }

    return statements;
  }

  /// <summary>
  /// The statements ordered on the sort column.
  /// </summary>
  private IReadOnlyList<StatementRow> SortedStatements(IReadOnlyList<StatementRow> statements)
  {
    // A copy is sorted, and the input list is left unchanged.
    List<StatementRow> sorted = new List<StatementRow>(statements);

    sorted.Sort(CompareStatementRows);

    return sorted;
  }

  /// <summary>
  /// Compares two statements on a column.
  /// </summary>
  private int CompareStatements(StatementRow first, StatementRow second, int column)
  {
    // Columns without a case here (the number, the start and the columns left empty in this view)
    // order by the last start.
    switch (column)
    {
      case ColumnRequests:
        return first.CallCount.CompareTo(second.CallCount);
      case ColumnFailed:
        return first.FailedCount.CompareTo(second.FailedCount);
      case ColumnDurationMs:
        return first.DurationMs.CompareTo(second.DurationMs);
      case ColumnAction:
        return string.Compare(first.ActionLetters, second.ActionLetters, StringComparison.Ordinal);
      case ColumnRows:
        return first.RowCount.CompareTo(second.RowCount);
      case ColumnRoundTrips:
        return first.RoundTrips.CompareTo(second.RoundTrips);
      case ColumnBytesSent:
        return first.BytesSent.CompareTo(second.BytesSent);
      case ColumnBytesReceived:
        return first.BytesReceived.CompareTo(second.BytesReceived);
      case ColumnDataContainer:
        return string.Compare(first.DataContainerAlias, second.DataContainerAlias, StringComparison.OrdinalIgnoreCase);
      case ColumnGuiAction:
        return string.Compare(first.GuiAction, second.GuiAction, StringComparison.OrdinalIgnoreCase);
      case ColumnStatement:
        return string.Compare(first.Statement, second.Statement, StringComparison.OrdinalIgnoreCase);
      default:
        return first.LastStartedUtc.CompareTo(second.LastStartedUtc);
    }
  }

  /// <summary>
  /// Compares two statements on the sort column; equal ones latest first, before the direction.
  /// </summary>
  private int CompareStatementRows(StatementRow first, StatementRow second)
  {
    // Ties fall back to the last start, latest first, and the direction then flips the whole
    // result, as in CompareKeyedCalls.
    int result = CompareStatements(first, second, _sortColumn);

    if (result == 0)
    {
      result = second.LastStartedUtc.CompareTo(first.LastStartedUtc);
    }

    return _sortAscending ? result : -result;
  }

  /// <summary>
  /// The row of a statement.
  /// </summary>
  private ListViewItem StatementItem(int index)
  {
    IReadOnlyList<StatementRow> statements = _statementsShown;

    if (index < 0 || index >= statements.Count)
    {
      return EmptyItem();
    }

    StatementRow statement = statements[index];

    Translations translations = DataContext.Current.Translations;

    // Cells follow the column constants as in the call rows. The cache, partition, message code
    // and origin cells stay empty because the statement view hides those columns.
    ListViewItem item = new ListViewItem(string.Empty);

    // The start column shows the last start among the statement's calls, and the duration column
    // shows the sum of their durations.
    item.SubItems.Add((index + 1).ToString("N0", CultureInfo.CurrentCulture));
    item.SubItems.Add(statement.CallCount.ToString("N0", CultureInfo.CurrentCulture));
    item.SubItems.Add(statement.FailedCount.ToString("N0", CultureInfo.CurrentCulture));
    item.SubItems.Add(statement.LastStartedUtc.ToString("HH:mm:ss.fff", CultureInfo.CurrentCulture));
    item.SubItems.Add(statement.DurationMs.ToString("N0", CultureInfo.CurrentCulture));
    item.SubItems.Add(statement.ActionLetters);
    item.SubItems.Add(statement.RowCount.ToString("N0", CultureInfo.CurrentCulture));
    item.SubItems.Add(statement.RoundTrips.ToString("N0", CultureInfo.CurrentCulture));
    item.SubItems.Add(statement.BytesSent.ToString("N0", CultureInfo.CurrentCulture));
    item.SubItems.Add(statement.BytesReceived.ToString("N0", CultureInfo.CurrentCulture));
    item.SubItems.Add(string.Empty);
    // When a statement's calls used different containers or GUI actions, the translated "various"
    // text is shown instead of the first call's value.
    item.SubItems.Add(statement.DataContainerVaries
                        ? translations.fenladex_connection_activity_various
                        : statement.DataContainerAlias ?? string.Empty);
    item.SubItems.Add(string.Empty);
    item.SubItems.Add(string.Empty);
    item.SubItems.Add(string.Empty);
    item.SubItems.Add(statement.GuiActionVaries
                        ? translations.fenladex_connection_activity_various
                        : statement.GuiAction ?? string.Empty);
    item.SubItems.Add(ShortenedText(statement.Statement));

    while (item.SubItems.Count < _listView.Columns.Count)
    {
      item.SubItems.Add(string.Empty);
    }

    // A statement with any failed call is shown in the error color.
    if (statement.FailedCount > 0)
    {
      item.UseItemStyleForSubItems = true;
      item.ForeColor = AppTheme.ErrorText;
    }

    return item;
  }

  /// <summary>
  /// Enables the menu entries that apply to the row the mouse was on.
  /// </summary>
  private void contextMenu_Opening(object sender, CancelEventArgs e)
  {
    // Details, statement and progress apply only to a single call; CallUnderMouse returns null in
    // the statement view.
    _details.Enabled = !AsStatement;

    Guid? statementId = CallUnderMouse()?.SqlStatementId;

    _gotoUsql.Enabled = !AsStatement && statementId.HasValue;
    // Progress is enabled only when the registry can also show it for that statement.
    _gotoProgress.Enabled = !AsStatement && statementId.HasValue && ProgressStatementRegistry.CanShow(owner, executionOptions, statementId.Value);
  }

  protected override void Dispose(bool disposing)
  {
    if (disposing)
    {
      // The timer is stopped and unhooked first, so no tick runs against controls being disposed.
      _refreshTimer.Stop();
      _refreshTimer.Tick -= refreshTimer_Tick;
      _refreshTimer.Dispose();
    }

    base.Dispose(disposing);
  }

  /// <summary>
  /// The letter a call's action is shown with: R for read, W for write.
  /// </summary>
  public static string GetActionLetter(string action)
  {
    // Matching ignores case, so "read" and "Read" both give R. Anything else, including null,
    // gives an empty string.
    if (string.Equals(action, "READ", StringComparison.OrdinalIgnoreCase))
    {
      return "R";
    }

    if (string.Equals(action, "WRITE", StringComparison.OrdinalIgnoreCase))
    {
      return "W";
    }

    return string.Empty;
  }

  /// <summary>
  /// A number without decimals; empty when there is none.
  /// </summary>
  private static string FormatNumber(double? value)
  {
    // Rounded to a whole number with group separators of the current culture, so 1234.6 gives
    // 1,235 in English cultures.
    if (value.HasValue)
    {
      return value.Value.ToString("N0", CultureInfo.CurrentCulture);
    }

    return string.Empty;
  }

  /// <summary>
  /// An exported column: its key in JSON and its title in CSV and Excel.
  /// </summary>
  private sealed class ExportColumn
  {
    public ExportColumn(string key, string title)
    {
      Key = key;
      Title = title;
    }

    public string Key { get; private set; }

    public string Title { get; private set; }
  }

  /// <summary>
  /// The calls of one statement added up.
  /// </summary>
  private sealed class StatementRow
  {
    public StatementRow(string statement)
    {
      // All totals start at zero and LastStartedUtc at DateTime.MinValue, so the first added call
      // always sets the last start.
      Statement = statement;
    }

    public string Statement { get; private set; }

    public int CallCount { get; private set; }

    public int FailedCount { get; private set; }

    public double DurationMs { get; private set; }

    public long RowCount { get; private set; }

    public long RoundTrips { get; private set; }

    public long BytesSent { get; private set; }

    public long BytesReceived { get; private set; }

    public DateTime LastStartedUtc { get; private set; }

    public string DataContainerAlias { get; private set; }

    public bool DataContainerVaries { get; private set; }

    public string GuiAction { get; private set; }

    public bool GuiActionVaries { get; private set; }

    /// <summary>
    /// Reads and Writes only ever turn on, so ActionLetters gives R, W, RW or an empty string for
    /// the calls seen.
    /// </summary>
    public bool Reads { get; private set; }

    public bool Writes { get; private set; }

    public string ActionLetters
    {
      get
      {
        // A statement with both read and write calls shows RW.
        return (Reads ? "R" : string.Empty) + (Writes ? "W" : string.Empty);
      }
    }

    /// <summary>
    /// Adds a call of the statement.
    /// </summary>
    public void Add(LoggedSessionIO call, DateTime nowUtc)
    {
      string letter = GetActionLetter(call.Action);

      Reads |= letter == "R";
      Writes |= letter == "W";

      // The first call sets the container and GUI action. A later call with a different value
      // marks the field as varying for good, while the first value is kept.
      if (CallCount == 0)
      {
        DataContainerAlias = call.DataContainerAlias;
        GuiAction = call.GuiAction;
      }
      else
      {
        if (!DataContainerVaries && !string.Equals(DataContainerAlias, call.DataContainerAlias, StringComparison.Ordinal))
        {
          DataContainerVaries = true;
        }

        if (!GuiActionVaries && !string.Equals(GuiAction, call.GuiAction, StringComparison.Ordinal))
        {
          GuiActionVaries = true;
        }
      }

      CallCount++;

      // Only completed calls can fail, so running calls count as calls but not as failures.
      if (call.IsCompleted && !call.Successful)
      {
        FailedCount++;
      }

      // Missing figures add zero.
      DurationMs = DurationMs + ConnectionActivityFigures.GetDurationMs(call, nowUtc).GetValueOrDefault();
      RowCount = RowCount + ConnectionActivityFigures.GetRowCount(call).GetValueOrDefault();
      RoundTrips = RoundTrips + call.RoundTrips.GetValueOrDefault();
      BytesSent = BytesSent + ConnectionActivityFigures.GetBytesSent(call).GetValueOrDefault();
      BytesReceived = BytesReceived + ConnectionActivityFigures.GetBytesReceived(call).GetValueOrDefault();

      // Keeps the latest start among the calls.
      if (call.ExecutionDateUtc > LastStartedUtc)
      {
        LastStartedUtc = call.ExecutionDateUtc;
      }
    }
  }

  /// <summary>
  /// A list view that paints double buffered.
  /// </summary>
  private sealed class BufferedListView : ListView
  {
    public BufferedListView()
    {
      // Double buffering paints the list off screen first, which keeps the frequent refreshes from
      // flickering.
      DoubleBuffered = true;
    }
  }
}
