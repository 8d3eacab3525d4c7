/*
 * Hosts a results grid for an SQL editor document. It reads the statement under the cursor or a
 * whole script, asks for bind values and runs each statement on a worker thread, then feeds the
 * rows to a data source that asks for every cell value on demand. A select can be streamed: the
 * first rows come from a live enumerator, a background reader keeps pulling ahead of the highest
 * row the grid asked for, and cell requests beyond the rows read pull more rows on demand. A run
 * counter, bumped by ClearDisplay, lets every deferred UI callback and cell request of an older
 * run drop out once a newer statement has replaced the results. An integer gate lets only one
 * statement, script or empty-column toggle run at a time, and two background workers drive the
 * countdown and the timed re-execution of the automatic refresh.
 */
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinGrid;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// Control showing the results of a SQL statement.
  /// </summary>
  public class QueryToolResults : AdvancedControl, DrabeDexResultsHelper
  {
    #region Events

    /// <summary>
    /// Event raised when the backing SQL source code is changed.
    /// </summary>
    public event EventHandler? SourceCodeChanged;

    #endregion // Events

    #region Constants

    /// <summary>
    /// File name pattern of a stored grid layout.
    /// </summary>
    private const string FILENAME_RESULT_LAYOUT = "Draritix-Query-Tool-Results-{0}-{1}.xml";

    /// <summary>
    /// Layout property categories that are stored, loaded and restored.
    /// </summary>
    private const PropertyCategories LAYOUT_PROPERTY_CATEGORIES = (PropertyCategories)6637;

    /// <summary>
    /// Layout property categories remembered on the first display of the grid.
    /// </summary>
    private const PropertyCategories FIRST_SHOW_PROPERTY_CATEGORIES = (PropertyCategories)256;

    /// <summary>
    /// Number of rows pulled at once from the live cursor.
    /// </summary>
    private const long LIVE_NIBBLE_ROWS = 50L;

    /// <summary>
    /// Number of rows read ahead of the highest row requested by the grid.
    /// </summary>
    private const long LIVE_LOOK_AHEAD_ROWS = 500L;

    /// <summary>
    /// Number of rows ahead of the highest requested row at which the read-ahead pauses.
    /// </summary>
    private const long LIVE_HEADROOM_ROWS = 100L;

    /// <summary>
    /// Block size to which read-ahead targets are rounded up.
    /// </summary>
    private const long LIVE_READ_BLOCK_ROWS = 100L;

    /// <summary>
    /// Pause in milliseconds of the read-ahead when enough rows are ahead.
    /// </summary>
    private const int LIVE_WAIT_MILLISECONDS = 200;

    /// <summary>
    /// Time in milliseconds to wait for claiming the live cursor.
    /// </summary>
    private const int CURSOR_CLAIM_TIMEOUT_MILLISECONDS = 1000;

    /// <summary>
    /// Maximum length of a flattened statement.
    /// </summary>
    private const int MAX_FLATTENED_STATEMENT_LENGTH = 80;

    #endregion // Constants

    #region Fields

    /// <summary>
    /// Shared list handed to every bind-variable dialog opened by SelectBindVariables; it is
    /// created once in the constructor and passed again on every run.
    /// </summary>
    private VariableTypeValueList bindVariableTypeValues;
    private string? sqlStatementShown;
    private string? sqlStatementExecuted;
    /// <summary>
    /// Row count last given to the data source through SetCount. While streaming it can run ahead
    /// of resultsRead (see NotifyGridRowCount), and uds_CellDataRequested rejects any row index at
    /// or above it.
    /// </summary>
    private long knownRowCount;
    /// <summary>
    /// Number of rows present in SqlResults.Data as last recorded; it is re-read from the list
    /// after every pull and is the base for the next pull target.
    /// </summary>
    private long resultsRead;
    /// <summary>
    /// True while the live enumerator may still yield rows. It is cleared when the enumeration
    /// ends, when fetching is stopped or when ClearDisplay runs, and it switches NotifyGridRowCount
    /// from the padded count to the exact one.
    /// </summary>
    private bool isFetchingMore;
    /// <summary>
    /// Set by AdjustGridRows right after resultsGrid.BeginUpdate and cleared by EndGridUpdate, so
    /// the update is ended once however many paths call ShowResults.
    /// </summary>
    private bool testingBindingInProgress;
    /// <summary>
    /// Copy of the showStatistics argument of the last ExecuteStatement call; UpdateFetchingStatus
    /// writes nothing while it is false.
    /// </summary>
    private bool showResultFetchingState;
    /// <summary>
    /// Enumerator of the streamed select, or null when none is live. Pulls happen under
    /// enumeratorLockObject, and whichever caller sees the end disposes it and sets the field to
    /// null.
    /// </summary>
    private IEnumerator<ISparseArray>? liveResultEnumerator;
    /// <summary>
    /// Linked cancellation source of the current streamed run; replaced by
    /// AttachCurrentLiveCancellation, and cancelled and disposed by ClearDisplay.
    /// </summary>
    private CancellationTokenSource? currentLiveCancellation;
    /// <summary>
    /// Run counter incremented by ClearDisplay. Code that defers work to the UI thread or reads
    /// SqlResults takes a copy first and does nothing if the counter has moved meanwhile.
    /// </summary>
    private long resultFetchGeneration;
    /// <summary>
    /// Highest row index the grid has requested in the current run. It rises only through
    /// RaisePullHighWaterMark and is reset to zero per run; the read-ahead and the padded row count
    /// are measured from it.
    /// </summary>
    private long viewportBottomRowIndex;
    private ToolStripDropDownButton layoutToolStripDropDownButton;
    private ToolStripMenuItem saveLayoutToolStripMenuItem;
    private ToolStripMenuItem openLayoutToolStripMenuItem;
    private ToolStripMenuItem defaultLayoutToolStripMenuItem;
    private ToolStripButton resultsToolStripButtonHideEmptyColumns;
    /// <summary>
    /// Layout captured on the first successful run; the default layout action and the fallback of
    /// the load action copy from it.
    /// </summary>
    private UltraGridLayout? gridFirstShow;
    private bool hideEmptyColumns;
    /// <summary>
    /// True when the rows shown come from a select that went into the grid; only then do cell
    /// requests check the row index and pull further rows.
    /// </summary>
    private bool isSelectsResults;
    /// <summary>
    /// Statement texts of the last run. lastOriginalStatement and lastEvaluatedStatement are handed
    /// to the local query processor on the next run, and lastClientSideStatement records the last
    /// statement that processor handled itself.
    /// </summary>
    private string? lastStatement;
    private string? lastClientSideStatement;
    private string? lastEvaluatedStatement;
    private string? lastOriginalStatement;
    private ToolStripSplitButton resultsBtnRefreshInterval;
    /// <summary>
    /// Performs a single one-second wait per run; its completion handler drives the countdown of
    /// the automatic refresh.
    /// </summary>
    private BackgroundWorker refreshWorker;
    /// <summary>
    /// Runs the refresh statement by invoking ExecuteWithLiveResults on the UI thread.
    /// </summary>
    private BackgroundWorker fetchWorker;

    /// <summary>
    /// Should the results be fetched again once the current fetch completes?
    /// </summary>
    public bool needsRefetch;

    /// <summary>
    /// Set only around the launch of a refresh, in the RefreshInterval setter and in
    /// ExecuteWithLiveResults.
    /// </summary>
    private bool isRefreshing;
    /// <summary>
    /// Makes SelectBindVariables take the statement from the last history entry instead of the
    /// editor, keeps a missing statement from raising an error and skips the history;
    /// AdjustGridColumns resets it once the grid shows the results.
    /// </summary>
    private bool isRefreshFetchRequested;
    /// <summary>
    /// UTC moment at which the waiting refresh fires; DateTime.MinValue makes the next completed
    /// wait fire at once.
    /// </summary>
    private DateTime applyRefreshTime;
    /// <summary>
    /// Seconds between automatic refreshes; zero means a single refresh on demand.
    /// </summary>
    private int refreshInterval;
    /// <summary>
    /// Passed by reference to the grid search helper on every search.
    /// </summary>
    private bool areInBackgroundEventsBeingHandled;
    /// <summary>
    /// Time of the last fully reported cell-request error; together with the next field it
    /// throttles errors that keep recurring (see uds_CellDataRequested).
    /// </summary>
    private DateTime? lastExceptionCellDataRequested;
    private DateTime? lastMessageBoxCellDataRequested;

    /// <summary>
    /// One flag per thread, so FetchMoreOutOfGridPull can detect a nested pull on the same thread
    /// while the UI thread and the read-ahead thread still pull in turn.
    /// </summary>
    [ThreadStatic]
    private static bool isPullingRows;

    private UltraDataSource uds;
    private UltraGrid resultsGrid;
    private ContextMenuStrip contextMenuStrip1;
    private ToolStripMenuItem copyToolStripContextMenuItem1;
    private ToolStrip resultsToolStrip;
    private ToolStripContainer resultsToolStripContainer;
    private ToolStripStatusLabel rowsAffectedToolStripStatusLabel;
    private ToolStripStatusLabel executionTimeToolStripStatusLabel;
    private StatusStrip statusStrip;

    #endregion // Fields

    #region Properties

    /// <summary>
    /// Function resolving Excel-style named references to a value.
    /// </summary>
    public Func<string, object?>? ExcelNameResolverFunc
    {
      // Read by SelectBindVariables for each $X{...} placeholder; when it is null those
      // placeholders stay in the statement text as written.
      get;
      set;
    }

    /// <summary>
    /// Should <see cref="ExcelNameResolverFunc"/> be persisted?
    /// </summary>
    /// <returns>Always false because a delegate cannot be persisted.</returns>
    public bool ShouldSerializeExcelNameResolverFunc()
    {
      return false;
    }

    /// <summary>
    /// Current set of results.
    /// </summary>
    public ResultSet? SqlResults
    {
      // Replaced on each run, either by a fresh ResultSet whose Data list the pulls fill while
      // streaming or by the complete result of a full fetch.
      get;
      private set;
    }

    /// <summary>
    /// Should <see cref="SqlResults"/> be persisted?
    /// </summary>
    /// <returns>Always false since interactively generated.</returns>
    public Boolean ShouldSerializeSqlResults()
    {
      return false;
    }

    /// <summary>
    /// Document with which it is associated.
    /// </summary>
    public QueryToolDocumentViewModel? Document
    {
      // Supplies the editor text, the busy flag and the statement notifications, and also serves
      // as the progress notifier. ExecuteStatementUnderCursorOnThread dereferences it without a
      // null check, so Initialize has to run first.
      get;
      set;
    }

    /// <summary>
    /// Should <see cref="Document"/> be persisted?
    /// </summary>
    /// <returns>Always false since interactively generated.</returns>
    public Boolean ShouldSerializeDocument()
    {
      return false;
    }

    #endregion // Properties

    #region Public

    /// <summary>
    /// Initializes the control with its document.
    /// </summary>
    /// <param name="document">Associated document.</param>
    public void Initialize(
      QueryToolDocumentViewModel document)
    {
      Document = document;
    }

    /// <summary>
    /// Determines whether a statement execution or script is in progress on this control or that it is available.
    /// </summary>
    private int _isStatementOrScriptExecuting;

    /// <summary>
    /// Takes the execution gate; returns false when a statement or script is already being executed on these
    /// results, in which case the caller should not proceed.
    /// </summary>
    private bool TryBeginStatementExecution() => Interlocked.CompareExchange(ref _isStatementOrScriptExecuting, 1, 0) == 0;

    /// <summary>
    /// Releases the execution gate taken by <see cref="TryBeginStatementExecution"/>.
    /// </summary>
    private void EndStatementExecution() => Interlocked.Exchange(ref _isStatementOrScriptExecuting, 0);

    /// <summary>
    /// Runs the specified action on the UI thread.
    /// </summary>
    /// <param name="owner">Diagnostic information regarding the current Producer usage.</param>
    /// <param name="executionOptions">Optional execution options with regard to culture etc.</param>
    /// <param name="action">Action to run.</param>
    private void ShifIsNotOnThreadAndInvoke(
      GlobalState owner,
      ExecutionOptions executionOptions,
      Action action)
    {
      // InvokeRequired is true off the UI thread; the action is then handed to the UI thread
      // through the Invoke extension and this method returns after that call, otherwise the action
      // runs inline.
      if (InvokeRequired)
      {
        this.Invoke(owner, executionOptions, action);
        return;
      }

      action();
    }

    /// <summary>
    /// Ends a pending grid update on the UI thread.
    /// </summary>
    /// <param name="owner">Diagnostic information regarding the current Producer usage.</param>
    /// <param name="executionOptions">Optional execution options with regard to culture etc.</param>
    private void ShowResults(
      GlobalState owner,
      ExecutionOptions executionOptions)
    {
      // EndGridUpdate does nothing unless a grid update is pending, so this may be called after
      // every run and on every error path.
      ShifIsNotOnThreadAndInvoke(owner, executionOptions, EndGridUpdate);
    }

    /// <summary>
    /// Executes the statement under the cursor.
    /// </summary>
    /// <param name="owner">Diagnostic information regarding the current Producer usage.</param>
    /// <param name="executionOptions">Optional execution options with regard to culture etc.</param>
    public void ExecuteStatementUnderCursor(
      GlobalState owner,
      ExecutionOptions executionOptions)
    {
      // Marshals to the UI thread because the inner method reads the editor and may show the bind
      // dialog before it starts its worker thread.
      if (InvokeRequired)
      {
        this.Invoke(owner, executionOptions, delegate()
        {
          ExecuteStatementUnderCursorOnThread(
            owner,
            executionOptions);
        });

        return;
      }

      ExecuteStatementUnderCursorOnThread(
        owner,
        executionOptions);
    }

    /// <summary>
    /// Executes all statements as a script.
    /// </summary>
    /// <param name="owner">Diagnostic information regarding the current Producer usage.</param>
    /// <param name="executionOptions">Optional execution options with regard to culture etc.</param>
    public void ExecuteStatements(
      GlobalState owner,
      ExecutionOptions executionOptions)
    {
      QueryToolDocumentViewModel? thisDocument = Document; // Avoid concurrency issues

      // Only one statement, script or column toggle may own the gate; a second request is traced
      // and dropped, not queued.
      if (!TryBeginStatementExecution())
      {
        owner.Trace(
          executionOptions,
          "A statement or script is already being executed on these results; the request to execute a script is dropped.",
          "itgenqtl282");

        return;
      }

      try
      {
        if (thisDocument != null)
        {
          // The script runs on this thread, so IsExecuting stays true for the whole script; the
          // finally below clears it and releases the gate even when the access check or the script
          // throws.
          thisDocument.IsExecuting = true;
        }

        // Runs before anything is read or executed; an exception from it is reported by the catch
        // below.
        UtilityBase.Current.CheckBasicFunctionAccess(
          owner,
          executionOptions,
          "fenladex_querytool_execute_script",
          false);

        // With no file and no text, ExecuteStatementsOnThread runs the editor selection, or the
        // whole editor text when nothing is selected, and shows a summary message at the end.
        ExecuteStatementsOnThread(
          owner,
          executionOptions,
          null,
          null,
          true);
      }
      catch (Exception e)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e);
      }
      finally
      {
        if (thisDocument != null)
        {
          thisDocument.IsExecuting = false;
        }

        EndStatementExecution();
      }
    }

    /// <summary>
    /// Initializes the query tool results.
    /// </summary>
    public QueryToolResults()
      : base()
    {
      // The export settings, the lock object and the column lookup must exist before any cell
      // request or grid clear can run.
      ExportSettingColumns = new ExportSettingColumns();

      enumeratorLockObject = new Object();
      columnPositionLookup = new Dictionary<string, int>();
      // Enables the $P{...} and $X{...} placeholder handling in IsSqlStatement and
      // SelectBindVariables.
      producerScriptingMode = true;

      InitializeComponent();

      // Ensure results can be easily seen.
      //
      executionTimeToolStripStatusLabel.Width = 80;
      // The status labels get fixed widths so the row count and the duration stay readable.
      rowsAffectedToolStripStatusLabel.Width = 200;

      bindVariableTypeValues = new VariableTypeValueList();

      // The data source asks for every cell through this handler; the rows are only a count set
      // with SetCount, and the values come from SqlResults.
      uds.CellDataRequested += uds_CellDataRequested;

      // Export pulls its data through GetResultsForExport, which first drains the rest of a
      // streamed result.
      resultsGrid.AddExportMenu(
        ownerClass,
        executionOptionsClass,
        this,
        resultsToolStrip,
        GetResultsForExport,
        null);

      // Creates the refresh split button and its interval items; they must exist before
      // InitializeComponentTranslations, which iterates those items.
      InitializeRefreshComponents(
        resultsGrid,
        resultsToolStrip);

      // Adds the layout drop-down and the hide-empty-columns button, which the translations also
      // expect to be present.
      InitializeLayoutComponent(
        resultsGrid,
        resultsToolStrip);

      // Adds the find box to the results tool strip; each search runs through SearchInGrid.
      SearchToolStripBox.AddFind(
        ownerClass,
        executionOptionsClass,
        this,
        resultsToolStrip,
        DataContext.Current.Translations.fenladex_find,
        string.Join(
          " ",
          DataContext.Current.Translations.fenladex_querytool_search_results_supertip,
          DataContext.Current.Translations.fenladex_search_ignores_case,
          DataContext.Current.Translations.fenladex_querytool_search_results_as_shown),
        SearchInGrid);

      resultsGrid.DisplayLayout.Override.CellMultiLine = Infragistics.Win.DefaultableBoolean.True;

      // Creates the two background workers; the RefreshInterval setter and the refresh chain use
      // them.
      InitializeRefreshComponents();

      // When the window handle appears later, a refresh requested before it existed is applied
      // then.
      this.HandleCreated += Form_HandleCreated;

      InitializeComponentTranslations();
    }

    private ExportSettingColumns ExportSettingColumns;
    private readonly object enumeratorLockObject;
    private Dictionary<string, int> columnPositionLookup;
    private Boolean producerScriptingMode;

    /// <summary>
    /// Cleans up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // Stops the automatic refresh before the base class disposes the controls.
        StopAutomaticRefresh(ref refreshInterval, ref refreshWorker, ref fetchWorker);

        // ClearDisplay bumps the run counter and cancels the live cursor, so pending UI callbacks
        // of the read-ahead drop out.
        ClearDisplay();
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Determines the filename for the layout stored in the user settings folder.
    /// </summary>
    /// <param name="kindOfLayout">Headers, column widths and other.</param>
    /// <returns>Filename for the current control and the indicated layout part.</returns>
    private String FileNameLayout(
      String kindOfLayout = "headers")
    {
      // Without columns there is nothing to key a layout on and "none" is returned; the click
      // handlers check the column count before calling.
      if (resultsGrid.Rows.Band.Columns.Count > 0)
      {
        StringBuilder columnDescription = new StringBuilder(64);

        // Builds "-" plus the string form of each header of band 0 in order, e.g. "-ID-NAME" for
        // columns ID and NAME, so the same columns in the same order map to the same file.
        foreach (UltraGridColumn column in resultsGrid.DisplayLayout.Bands[0].Columns)
        {
          columnDescription.Append("-");
          columnDescription.Append(column.Header);
        }

        // While MD5 is not safe as cryptographically signature, we only use it for determining 32 character hash.
        StringBuilder layoutIdentifier = new StringBuilder(32);

        using (MD5 md5Hasher = MD5.Create())
        {
          // Hashes the UTF-16 bytes of that description; each of the 16 hash bytes becomes two
          // lowercase hex digits.
          Byte[] hash = md5Hasher.ComputeHash(Encoding.Unicode.GetBytes(columnDescription.ToString()));

          for (int ix = 0; ix < hash.Length; ix++)
          {
            layoutIdentifier.Append(hash[ix].ToString("x2"));
          }
        }

        // The file sits in the user layout directory, e.g.
        // "Draritix-Query-Tool-Results-headers-<32 hex digits>.xml" with the default kind.
        return Path.Combine(FileBasicUtility.GetUserLayoutDirectory(ownerClass, executionOptionsClass), FILENAME_RESULT_LAYOUT.FormatSafe(kindOfLayout, layoutIdentifier.ToString()));
      }

      return "none";
    }

    /// <summary>
    /// Translates the display of the components.
    /// </summary>
    void InitializeComponentTranslations()
    {
      this.copyToolStripContextMenuItem1.Text = DataContext.Current.Translations.fenladex_querytool_copy;
      this.copyToolStripContextMenuItem1.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(ownerClass, executionOptionsClass, DataContext.Current.Translations.fenladex_querytool_copy_supertip, DataContext.Current.Translations.fenladex_access_is_not_secured, copyToolStripContextMenuItem1);

      this.resultsBtnRefreshInterval.Text = DataContext.Current.Translations.fenladex_refresh_button;
      this.resultsBtnRefreshInterval.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(ownerClass, executionOptionsClass, DataContext.Current.Translations.fenladex_querytool_refresh_supertip, "fenladex_refresh", resultsBtnRefreshInterval);

      // Each drop-down item carries its interval in seconds as an int Tag, set by
      // AddRefreshIntervalMenuItem; the cast throws for an item without one.
      foreach (ToolStripMenuItem refreshMenuItem in this.resultsBtnRefreshInterval.DropDownItems)
      {
        switch ((Int32)refreshMenuItem.Tag)
        {
          case 10:
          case 30:
            // Intervals of 10 and 30 are shown in seconds.
            refreshMenuItem.Text = DataContext.Current.Translations.fenladex_every_x_seconds.FormatSafe(((int)refreshMenuItem.Tag).ToString());
            break;
          case 300:
          case 1800:
            // Intervals of 300 and 1800 are shown in minutes: 300 / 60 = 5 and 1800 / 60 = 30.
            refreshMenuItem.Text = DataContext.Current.Translations.fenladex_every_x_minutes.FormatSafe((((int)refreshMenuItem.Tag) / 60).ToString());
            break;
          default:
            // The item tagged 0 runs the statement once.
            refreshMenuItem.Text = DataContext.Current.Translations.fenladex_refresh_once;
            break;
        }
      }

      this.layoutToolStripDropDownButton.Text = DataContext.Current.Translations.fenladex_display_layout;
      this.layoutToolStripDropDownButton.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(ownerClass, executionOptionsClass, DataContext.Current.Translations.fenladex_querytool_layout_supertip, DataContext.Current.Translations.fenladex_access_is_not_secured, layoutToolStripDropDownButton);

      // The layout items only exist when a tool strip was passed to InitializeLayoutComponent,
      // hence these null checks.
      if (saveLayoutToolStripMenuItem != null)
      {
        saveLayoutToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_save;
        saveLayoutToolStripMenuItem.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(ownerClass, executionOptionsClass, DataContext.Current.Translations.fenladex_querytool_layout_save_supertip, DataContext.Current.Translations.fenladex_access_is_not_secured, saveLayoutToolStripMenuItem);
      }

      if (openLayoutToolStripMenuItem != null)
      {
        openLayoutToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_load;
        openLayoutToolStripMenuItem.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(ownerClass, executionOptionsClass, DataContext.Current.Translations.fenladex_querytool_layout_load_supertip, DataContext.Current.Translations.fenladex_access_is_not_secured, openLayoutToolStripMenuItem);
      }

      defaultLayoutToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_default;
      defaultLayoutToolStripMenuItem.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(ownerClass, executionOptionsClass, DataContext.Current.Translations.fenladex_querytool_layout_default_supertip, DataContext.Current.Translations.fenladex_access_is_not_secured, defaultLayoutToolStripMenuItem);

      resultsToolStripButtonHideEmptyColumns.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(ownerClass, executionOptionsClass, DataContext.Current.Translations.fenladex_querytool_hide_empty_columns_supertip, "fenladex_grid_hide_empty_columns", resultsToolStripButtonHideEmptyColumns);
      // The hide-empty-columns button is shown only to users privileged for that function.
      resultsToolStripButtonHideEmptyColumns.Visible = UtilityBase.Current.IsUserPrivileged(ownerClass, executionOptionsClass, "fenladex_grid_hide_empty_columns");

      // All three parts get the same accessible name.
      AutomationNaming.SetName(resultsToolStrip, DataContext.Current.Translations.fenladex_results, AccessibleRole.Default);
      AutomationNaming.SetName(resultsGrid, DataContext.Current.Translations.fenladex_results, AccessibleRole.Default);
      AutomationNaming.SetName(statusStrip, DataContext.Current.Translations.fenladex_results, AccessibleRole.Default);
    }

    /// <summary>
    /// Initializes the layout-related components.
    /// </summary>
    /// <param name="resultsGrid">Grid.</param>
    /// <param name="stripResults">Tool strip results.</param>
    void InitializeLayoutComponent(
      UltraGrid resultsGrid,
      ToolStrip stripResults)
    {
      // Without a tool strip none of the layout controls are created.
      if (stripResults != null)
      {
        // The layout drop-down gathers open, save and default; each item is wired to its click
        // handler in its constructor.
        this.layoutToolStripDropDownButton = new System.Windows.Forms.ToolStripDropDownButton(null, Producer.Windows.Forms.Properties.Resources.layout_16);

        this.openLayoutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem(null, Producer.Windows.Forms.Properties.Resources.folder_16, this.loadLayoutToolStripMenuItem_Click);
        this.layoutToolStripDropDownButton.DropDownItems.Add(this.openLayoutToolStripMenuItem);

        this.saveLayoutToolStripMenuItem = new ToolStripMenuItem(null, Producer.Windows.Forms.Properties.Resources.save_16, this.saveLayoutToolStripMenuItem_Click);
        this.layoutToolStripDropDownButton.DropDownItems.Add(this.saveLayoutToolStripMenuItem);

        this.defaultLayoutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem(null, Producer.Windows.Forms.Properties.Resources.layout_default_16, this.defaultLayoutToolStripMenuItem_Click);
        this.layoutToolStripDropDownButton.DropDownItems.Add(this.defaultLayoutToolStripMenuItem);

        stripResults.Items.Add(this.layoutToolStripDropDownButton);

        // The hide-empty-columns toggle sits directly on the strip; its text switches between hide
        // and show in ToolStripButtonHideEmptyRows_Click.
        this.resultsToolStripButtonHideEmptyColumns = new System.Windows.Forms.ToolStripButton(DataContext.Current.Translations.fenladex_hide_empty_columns);

        stripResults.Items.Add(this.resultsToolStripButtonHideEmptyColumns);

        // The click handler of the hide-empty-columns button is attached and detached through this
        // pair of methods rather than directly.
        RegisterEventHandler(AddHandlerToolStripMenuItemClick, RemoveHandlerToolStripMenuItemClick);
      }
    }

    /// <summary>
    /// Initializes the background workers for refreshing.
    /// </summary>
    void InitializeRefreshComponents()
    {
      try
      {
        // The fetch worker supports no cancellation; it only invokes ExecuteWithLiveResults on the
        // UI thread.
        fetchWorker = new BackgroundWorker();
        fetchWorker.DoWork += fetchWorker_DoWork;
        fetchWorker.RunWorkerCompleted += fetchWorker_RunWorkerCompleted;

        refreshWorker = new BackgroundWorker();
        // Cancellation is enabled so that changing the interval can call CancelAsync while a wait
        // is running.
        refreshWorker.WorkerSupportsCancellation = true;
        refreshWorker.DoWork += refreshWorker_DoWork;
        refreshWorker.RunWorkerCompleted += refreshWorker_RunWorkerCompleted;
      }
      catch (Exception e)
      {
        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, e);
      }
    }

    /// <summary>
    /// Initializes the refresh components.
    /// </summary>
    /// <param name="resultsGrid">Grid.</param>
    /// <param name="stripResults">Tool strip results.</param>
    void InitializeRefreshComponents(
      UltraGrid resultsGrid,
      System.Windows.Forms.ToolStrip stripResults)
    {
      try
      {
        if (stripResults != null)
        {
          this.resultsBtnRefreshInterval = new System.Windows.Forms.ToolStripSplitButton(null, Producer.Windows.Forms.Properties.Resources.refresh_16);
          this.resultsBtnRefreshInterval.ToolTipText = WindowsUIHelper.AddTipTextWithFunction(ownerClass, executionOptionsClass, DataContext.Current.Translations.fenladex_refresh_supertip, "fenladex_refresh", resultsBtnRefreshInterval);
          // Clicking the button itself sets RefreshInterval to 0, which refreshes once.
          this.resultsBtnRefreshInterval.Click += resultsBtnRefreshInterval_Click;

          // Intervals in seconds: 10 s, 30 s, 5 min and 30 min, plus 0 for a single refresh.
          AddRefreshIntervalMenuItem(10);
          AddRefreshIntervalMenuItem(30);
          AddRefreshIntervalMenuItem(300);
          AddRefreshIntervalMenuItem(1800);
          AddRefreshIntervalMenuItem(0);
          // With the default interval of 0 this marks the refresh-once item.
          UpdateRefreshIntervalMenuItems();

          WindowsUIHelper.AddSeperatorIfNeeded(stripResults);
          stripResults.Items.Add(this.resultsBtnRefreshInterval);

          // The refresh button is shown only to users privileged for refreshing.
          this.resultsBtnRefreshInterval.Visible = UtilityBase.Current.IsUserPrivileged(ownerClass, executionOptionsClass, "fenladex_refresh");
        }
      }
      catch (Exception exceptioninfo)
      {
        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exceptioninfo);
      }
    }

    /// <summary>
    /// Add a menu item for the indicated check interval in seconds.
    /// </summary>
    /// <param name="intervalInSec">Interval in seconds.</param>
    private void AddRefreshIntervalMenuItem(Int32 intervalInSec)
    {
      try
      {
        ToolStripMenuItem refreshMenuItem = null;
        refreshMenuItem = new ToolStripMenuItem();
        refreshMenuItem.Name = "refreshMenuItem";
        // The Tag holds the interval in seconds; the click handler, the checkmark update and the
        // translations read it back.
        refreshMenuItem.Tag = intervalInSec;
        refreshMenuItem.Click += refreshMenuItem_Click;
        this.resultsBtnRefreshInterval.DropDownItems.Add(refreshMenuItem);
      }
      catch (Exception exceptioninfo)
      {
        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exceptioninfo);
      }
    }

    /// <summary>
    /// Indicates whether an automatic refresh is running right now.
    /// </summary>
    public bool IsRefreshing
    {
      get
      {
        return isRefreshing;
      }
      protected set
      {
        isRefreshing = value;
      }
    }

    /// <summary>
    /// Should <see cref="IsRefreshing"/> be persisted?
    /// </summary>
    /// <returns>Always false since interactively generated.</returns>
    public Boolean ShouldSerializeIsRefreshing()
    {
      return false;
    }

    /// <summary>
    /// Automatic execution interval for this grid in seconds.
    /// </summary>
    public Int32 RefreshInterval
    {
      get
      {
        return refreshInterval;
      }
      set
      {
        // Resetting the due time to DateTime.MinValue makes the next completed wait fire the
        // refresh at once.
        refreshInterval = value;
        applyRefreshTime = DateTime.MinValue;

        try
        {
          UpdateRefreshIntervalMenuItems();

          // A running wait is asked to stop; when it completes, its handler finds the due time in
          // the past and applies the refresh, so a new interval takes effect after at most the
          // one-second wait. A negative interval only updates the checkmarks.
          if (refreshWorker.IsBusy)
          {
            refreshWorker.CancelAsync();
          }
          else if (refreshInterval > 0)
          {
            // Worker was idle: start the interval timer.
            //
            refreshWorker.RunWorkerAsync();
          }
          else if (refreshInterval == 0)
          {
            // An interval of zero refreshes right here on the calling thread. The flag makes the
            // statement come from the last history entry, and IsRefreshing only brackets the
            // launch, because ExecuteStatementUnderCursorOnThread returns as soon as its worker
            // thread has started.
            isRefreshFetchRequested = true;
            IsRefreshing = true;
            this.ExecuteStatementUnderCursorOnThread(ownerClass, executionOptionsClass);
            IsRefreshing = false;
          }
        }
        catch (Exception exceptioninfo)
        {
          ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exceptioninfo);
        }
      }
    }

    /// <summary>
    /// Should <see cref="RefreshInterval"/> be persisted?
    /// </summary>
    /// <returns>Always false since interactively generated.</returns>
    public Boolean ShouldSerializeRefreshInterval()
    {
      return false;
    }

    /// <summary>
    /// Refresh the current checkmark for the refresh interval menu item (can be modified by hot switching).
    /// </summary>
    void UpdateRefreshIntervalMenuItems()
    {
      try
      {
        // Marks the item whose Tag equals the current interval with the green image and clears the
        // image of all the others; an interval that no item carries leaves none marked.
        foreach (ToolStripMenuItem refreshMenuItem in this.resultsBtnRefreshInterval.DropDownItems)
        {
          if ((Int32)refreshMenuItem.Tag == RefreshInterval)
          {
            refreshMenuItem.Image = Producer.Windows.Forms.Properties.Resources.green_16;
          }
          else
          {
            refreshMenuItem.Image = null;
          }
        }
      }
      catch (Exception exceptioninfo)
      {
        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exceptioninfo);
      }
    }

    /// <summary>
    /// Schedules the next automatic refresh one interval from now.
    /// </summary>
    public void WaitForApplyRefresh()
    {
      try
      {
        // If a wait is already running, its completion handler picks up this new due moment, so
        // the timer is moved rather than doubled.
        applyRefreshTime = DateTime.UtcNow.AddSeconds(refreshInterval);

        // Without a window handle the worker is not started either; only the trace is written.
        if (!refreshWorker.IsBusy && IsHandleCreated)
        {
          refreshWorker.RunWorkerAsync();
        }
        else
        {
          ownerClass.Trace(
            executionOptionsClass,
            "{0}: already waiting. Update timer.".FormatSafe(this.Name),
            "itgenqtl241");
        }
      }
      catch (Exception exceptioninfo)
      {
        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exceptioninfo);
      }
    }

    /// <summary>
    /// Starts the refresh run, or records it for later when that is not possible yet.
    /// </summary>
    void ApplyRefresh()
    {
      try
      {
        // The fetch worker starts only when it is idle and the handle exists; otherwise
        // needsRefetch records the request, which ExecuteWithLiveResults loops on and
        // Form_HandleCreated applies.
        if (!fetchWorker.IsBusy && IsHandleCreated)
        {
          fetchWorker.RunWorkerAsync();
        }
        else
        {
          ownerClass.Trace(
            executionOptionsClass,
            "{0} | {1} | {2}".FormatSafe(DateTime.UtcNow.ToString("hh:mm:ss.fff"), this.Name, "Action skipped!"),
            "itgenqtl242");

          // In progress; refetch once it completes.
          //
          needsRefetch = true;
        }
      }
      catch (Exception exceptioninfo)
      {
        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exceptioninfo);
      }
    }

    /// <summary>
    /// Runs after each refresh run and schedules the next one.
    /// </summary>
    private void fetchWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      try
      {
        ownerClass.Trace(
          executionOptionsClass,
          "{0} | {1} | {2}".FormatSafe(DateTime.UtcNow.ToString("hh:mm:ss.fff"), this.Name, "Worker completed..."),
          "itgenqtl243");

        // The next wait is scheduled only for a positive interval. ExecuteWithLiveResults returns
        // once the statement's worker thread has started, so the interval counts from the launch
        // of a refresh, not from the end of its query.
        if ((refreshInterval > 0) && !refreshWorker.IsBusy)
        {
          WaitForApplyRefresh();
        }
      }
      catch (Exception exceptioninfo)
      {
        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exceptioninfo);
      }
    }

    /// <summary>
    /// Worker body of a refresh run.
    /// </summary>
    private void fetchWorker_DoWork(object sender, DoWorkEventArgs e)
    {
      try
      {
        // Control.Invoke blocks this worker until ExecuteWithLiveResults has run on the UI thread.
        if (IsHandleCreated && !IsDisposed && !Disposing)
        {
          Invoke((MethodInvoker)ExecuteWithLiveResults);
        }
        else
        {
          // The control was not created yet or is disposed.
          needsRefetch = true;
        }
      }
      catch (ObjectDisposedException)
      {
        // Acceptable.
      }
      catch(Exception exceptioninfo)
      {
        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exceptioninfo);
      }
    }

    /// <summary>
    /// Checks whether the refresh is due after each one-second wait, and either fires it or waits
    /// again.
    /// </summary>
    private void refreshWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      try
      {
        if (e.Cancelled)
        {
          applyRefreshTime = DateTime.MinValue;
        }

        // Due: the refresh runs, and with interval 0 the countdown text is replaced by the plain
        // button text.
        if (DateTime.UtcNow > applyRefreshTime)
        {
          ownerClass.Trace(
            executionOptionsClass,
            "{0} | {1} | {2}".FormatSafe(DateTime.UtcNow.ToString("hh:mm:ss.fff"), this.Name, "Waiting done. Apply filter..."),
            "itgenqtl245");

          ApplyRefresh();

          if (refreshInterval == 0)
          {
            RefreshButtonText(DataContext.Current.Translations.fenladex_refresh_button);
          }
        }
        else if (!IsDisposed && !Disposing)
        {
          ownerClass.Trace(
            executionOptionsClass,
            "{0} | {1} | {2}".FormatSafe(DateTime.UtcNow.ToString("hh:mm:ss.fff"), this.Name, "Waiting done. Keep waiting..."),
            "itgenqtl246");

          // Not yet due: the button shows the remaining time, e.g. a refresh due in 25 seconds
          // gives the button text followed by " (00:25)".
          TimeSpan retryIn = applyRefreshTime - DateTime.UtcNow;

          RefreshButtonText(
            "{0} ({1:mm\\:ss})".FormatSafe(
              DataContext.Current.Translations.fenladex_refresh_button,
              retryIn));

          // Another one-second wait starts only for a positive interval while the handle exists;
          // otherwise only the text is updated.
          if (!refreshWorker.IsBusy && IsHandleCreated && (refreshInterval > 0))
          {
            ownerClass.Trace(
              executionOptionsClass,
              "{0} | {1} | {2}".FormatSafe(DateTime.UtcNow.ToString("hh:mm:ss.fff"), this.Name, "Waiting done. Keep still waiting..."),
              "itgenqtl247");

            refreshWorker.RunWorkerAsync();
          }
          else
          {
            ownerClass.Trace(
              executionOptionsClass,
              "{0} | {1} | {2}".FormatSafe(DateTime.UtcNow.ToString("hh:mm:ss.fff"), this.Name, "Wait completed... Just update timer"),
              "itgenqtl248");

            if (refreshInterval == 0)
            {
              RefreshButtonText(DataContext.Current.Translations.fenladex_refresh_button);
            }
          }
        }
        else
        {
          ownerClass.Trace(
            executionOptionsClass,
            "{0} | {1} | {2}".FormatSafe(DateTime.UtcNow.ToString("hh:mm:ss.fff"), this.Name, "Disposed!"),
            "itgenqtl249");
        }
      }
      catch (Exception exceptioninfo)
      {
        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exceptioninfo);
      }
    }

    /// <summary>
    /// The whole wait is this one-second sleep; the due check and the countdown happen in the
    /// completion handler, which restarts the worker until the due moment has passed.
    /// </summary>
    private void refreshWorker_DoWork(object sender, DoWorkEventArgs e)
    {
      try
      {
        ownerClass.Trace(
          executionOptionsClass,
          "{0} | {1} | {2}".FormatSafe(DateTime.UtcNow.ToString("hh:mm:ss.fff"), this.Name, "Start waiting..."),
          "itgenqtl250");

        Thread.Sleep(1000);
      }
      catch (Exception exceptioninfo)
      {
        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exceptioninfo);
      }
    }

    /// <summary>
    /// Sets the refresh button text from any thread.
    /// </summary>
    void RefreshButtonText(
      string text)
    {
      try
      {
        // When called off the UI thread, the method calls itself again on the UI thread through
        // the delegate.
        if (InvokeRequired)
        {
          RefreshButtonTextDelegate d = new RefreshButtonTextDelegate(RefreshButtonText);
          Invoke(d, text);
        }
        else
        {
          resultsBtnRefreshInterval.Text = text;
        }
      }
      catch (Exception exceptioninfo)
      {
        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exceptioninfo);
      }
    }

    delegate void RefreshButtonTextDelegate(string text);

    /// <summary>
    /// Copies the selected cells of the grid from the context menu.
    /// </summary>
    private void toolStripButtonCopy_Click(object sender, EventArgs e)
    {
      try
      {
        // Copy runs only when the grid has rows.
        if (this.resultsGrid.Rows.Count > 0)
        {
          this.resultsGrid.PerformAction(UltraGridAction.Copy);
        }
      }
      catch (Exception exceptioninfo)
      {
        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exceptioninfo);
      }
    }

    /// <summary>
    /// Passes the number of rows read so far and the background-events flag to the grid search
    /// extension.
    /// </summary>
    private Boolean SearchInGrid(string searchText, SearchStep step, Boolean searchMatchingCase)
    {
      return resultsGrid.SearchInGrid(searchText, step, searchMatchingCase, resultsRead, ref areInBackgroundEventsBeingHandled);
    }

    /// <summary>
    /// Called by the grid whenever a layout is initialized.
    /// </summary>
    private void gr_InitializeLayout(object sender, InitializeLayoutEventArgs e)
    {
      StandardGridLayout.ApplyClipboardFormat(e.Layout);

      // Multi-cell operations are limited to copy, and the row selectors show row numbers through
      // the creation filter at its desired width.
      e.Layout.Override.AllowMultiCellOperations = AllowMultiCellOperation.Copy;

      resultsGrid.CreationFilter = new RowNumberUIElement();
      e.Layout.Override.RowSelectorWidth = RowNumberUIElement.DesiredWidth;
    }

    /// <summary>
    /// Actions to perform after the selection has changed.
    /// </summary>
    /// <param name="sender">Sender of the event.</param>
    /// <param name="e"></param>
    private void resultsGrid_AfterSelectChange(object sender, AfterSelectChangeEventArgs e)
    {
      UpdateCopyMenuOptimization();
    }

    /// <summary>
    /// Actions to perform after a grid action was performed.
    /// </summary>
    /// <param name="sender">Sender of the event.</param>
    /// <param name="e"></param>
    private void resultsGrid_AfterUltraGridPerformAction(object sender, AfterUltraGridPerformActionEventArgs e)
    {
      UpdateCopyMenuOptimization();
    }

    /// <summary>
    /// Keeps the context menu copy item in line with what the grid allows.
    /// </summary>
    private void UpdateCopyMenuOptimization()
    {
      copyToolStripContextMenuItem1.Enabled = IsActionAllowed(UltraGridAction.Copy);
    }

    /// <summary>
    /// Determines whether the indicated grid action can be executed.
    /// </summary>
    /// <param name="action">Function to determine.</param>
    /// <returns>True when possible, else false.</returns>
    private Boolean IsActionAllowed(UltraGridAction action)
    {
      // Asks the grid's key action mappings whether the action is allowed in the grid's current
      // state.
      return resultsGrid.KeyActionMappings.IsActionAllowed(action, (long)resultsGrid.CurrentState);
    }

    /// <summary>
    /// Supplies one cell value on demand: it checks the row, pulls more rows of a streamed select
    /// when needed, and assigns the value from SqlResults; errors are reported here, throttled, and
    /// never thrown to the grid.
    /// </summary>
    private void uds_CellDataRequested(object sender, CellDataRequestedEventArgs e)
    {
      if (e.Row == null)
      {
        // Should never happen.

        throw new DraritixSystemException(
          ownerClass,
          executionOptionsClass,
          "itgenqtl015",
          "Row of the cell requested must be specified.");
      }

      if (e.Column == null)
      {
        // Should never happen.

        throw new DraritixSystemException(
          ownerClass,
          executionOptionsClass,
          "itgenqtl016",
          "Column of the cell requested must be specified.");
      }

      // The row index is used directly as the position in SqlResults.Data.
      int indexRecord = e.Row.Index;
      string columnName = e.Column.Key;

      // Columns with the "$$image" suffix read the value of their base column, e.g. "PHOTO$$image"
      // reads "PHOTO".
      if (!String.IsNullOrEmpty(columnName) && columnName.EndsWith("$$image"))
      {
        // Remove temporary suffix from key, if applicable.
        //
        columnName = columnName.Substring(0, columnName.Length - "$$image".Length);
      }

      // Take a consistent snapshot; skip when a newer statement replaced the results meanwhile.
      long fetchGeneration = Interlocked.Read(ref resultFetchGeneration);
      // The counter is read before and after taking these two references, so both are known to
      // belong to the same run.
      ResultSet? currentSqlResults = SqlResults;
      var currentColumnPositionLookup = columnPositionLookup;

      if (Interlocked.Read(ref resultFetchGeneration) != fetchGeneration)
      {
        return;
      }

      try
      {
        if (isSelectsResults)
        {
          // Row indexes at or above the count given to the data source are turned into validation
          // errors, which the catch below reports.
          if (indexRecord >= knownRowCount)
          {
            throw new ValidationException(
              ownerClass,
              executionOptionsClass,
              "itgenqtl018",
              DataContext.Current.Translations.fenladex_requested_index_is_higher_than_expected.FormatSafe(indexRecord, knownRowCount));
          }

          // Every request raises the high-water mark that the background read-ahead and
          // NotifyGridRowCount measure from.
          RaisePullHighWaterMark(indexRecord);

          // A row not read yet triggers a blocking pull; e.g. row 620 with 600 rows read pulls up
          // to 1200 (620 + 500 rounded up to a block of 100), so 600 more rows.
          if (indexRecord >= resultsRead)
          {
            FetchMoreIfNeeded(
              ownerClass,
              executionOptionsClass,
              indexRecord);
          }
        }

        // The row may still be missing, e.g. when the cursor was stopped or the data ended; then
        // nothing is assigned. The counter is checked again because a new statement may have
        // started during the pull.
        if (currentSqlResults != null && currentSqlResults.Data.Count > indexRecord && Interlocked.Read(ref resultFetchGeneration) == fetchGeneration)
        {
          object dataElement;

          try
          {
            // The column key maps to a position in the row's sparse array; an unknown key becomes
            // a validation error with similar column names as a hint.
            dataElement = currentSqlResults.Data[indexRecord][currentColumnPositionLookup[columnName]];
          }
          catch (KeyNotFoundException keyNotFoundException)
          {
            string hint = columnName.GetSimilarAlternatives(
              ownerClass,
              executionOptionsClass,
              currentColumnPositionLookup
              .Keys
              .ToArray());

            throw new ValidationException(
              ownerClass,
              executionOptionsClass,
              "itgenqtl065",
              DataContext.Current.Translations.fenladex_qtl065_user_message_par1.FormatSafe(columnName),
              !String.IsNullOrEmpty(hint)
                ? DataContext.Current.Translations.fenladex_qtl065_hint_par1.FormatSafe(hint)
                : null,
              null,
              null,
              keyNotFoundException);
          }

          UltraGridExtensionMethods.AssignCellData(
            ownerClass,
            executionOptionsClass,
            e,
            dataElement);
        }
      }
      catch (Exception exceptioninfo)
      {
        // The state of the results is attached to the exception before it is reported.
        exceptioninfo.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-producer-grid-cell-has-select-results", isSelectsResults);
        exceptioninfo.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-producer-grid-cell-count-sqlresults", currentSqlResults?.Data.Count);
        exceptioninfo.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-producer-grid-cell-count-records", knownRowCount);
        exceptioninfo.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-producer-grid-cell-field-name", columnName);
        exceptioninfo.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-producer-grid-cell-row-index", indexRecord);

        // Limit the number of messages shown when the error keeps recurring.
        if (lastExceptionCellDataRequested != null)
        {
          // Within 30 seconds of the last full report, the error is passed on through the call
          // with extra arguments at most once every 10 seconds, and the rest only go to the debug
          // trace. The full-report time is not moved here, so errors at 0, 5, 8, 16 and 31 seconds
          // give full, extra-argument call, trace, extra-argument call and full.
          if (lastExceptionCellDataRequested.Value >= DateTime.UtcNow.AddSeconds(-30))
          {
            if (!lastMessageBoxCellDataRequested.HasValue ||
                lastMessageBoxCellDataRequested.Value < DateTime.UtcNow.AddSeconds(-10))
            {
              ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exceptioninfo, false, null, false);

              lastMessageBoxCellDataRequested = DateTime.UtcNow;
            }
            else
            {
              DraritixTrace.WriteLine(
                ownerClass,
                executionOptionsClass,
                String.Format("Ignore too frequent exception in cell data requested: {0}", exceptioninfo),
                "itgenqtl251",
                null,
                null,
                null,
                null,
                LoggingLevel.Debug);
            }
          }
          else
          {
            // The last full report is more than 30 seconds ago: report in full and restart the
            // window.
            ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exceptioninfo);
            lastExceptionCellDataRequested = DateTime.UtcNow;
          }
        }
        else
        {
          ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exceptioninfo);
          lastExceptionCellDataRequested = DateTime.UtcNow;
        }
      }
    }

    /// <summary>
    /// Execute the statement under the cursor on a background thread.
    /// </summary>
    /// <param name="owner">Diagnostic information regarding the current Producer usage.</param>
    /// <param name="executionOptions">Optional execution options with regard to culture etc.</param>
    private void ExecuteStatementUnderCursorOnThread(
      GlobalState owner,
      ExecutionOptions executionOptions)
    {
      // The gate is taken on the UI thread; once the worker thread has started, releasing it
      // becomes that thread's job, as the started flag records.
      if (!TryBeginStatementExecution())
      {
        owner.Trace(
          executionOptions,
          "A statement or script is already being executed on these results; the request to execute the statement under the cursor is dropped.",
          "itgenqtl282");

        return;
      }

      bool started = false;

      try
      {
        SourceCodeChanged?.Invoke(this, EventArgs.Empty);

        UtilityBase.Current.CheckFormFunctionAccess(
          owner,
          executionOptions,
          "fenladex_querytool_execute",
          false);

        // With an empty editor nothing runs and nothing is reported, unless a refresh is
        // requested, in which case the statement comes from the history.
        if (!String.IsNullOrEmpty(Document.GetEditorText()) || isRefreshFetchRequested)
        {
          string? sqlStatement;

          // May show the bind dialog; cancelling it yields an empty parameter list, and the
          // statement still runs.
          SelectBindVariables(
            out sqlStatement,
            out ParameterList bindVariables);

          // Set before the thread starts and cleared in the thread's finally block.
          Document.IsExecuting = true;

          Thread t = new Thread(delegate()
                               {
                                 // The worker thread gets its own clone of the options, or new
                                 // options when none were passed.
                                 ExecutionOptions clonedOptions = executionOptions?.Clone(owner, executionOptions, "FetchResultsOfStatementUnderCursor")
                                                                  ?? ProducerExecutionOptions.GetExecutionOptions(owner, executionOptions, null, false, "FetchResultsOfStatementUnderCursor");

                                 clonedOptions.GetSparseArrayObjectPool();

                                 try
                                 {
                                   try
                                   {
                                     // FetchSqlSelect returns false instead of throwing for
                                     // ordinary failures, so the UI callback runs with the
                                     // outcome.
                                     bool successful = FetchSqlSelect(owner, clonedOptions, sqlStatement, bindVariables);

                                     this.Invoke(
                                       owner,
                                       clonedOptions,
                                       delegate()
                                       {
                                         StatementIsExecutedAjax(
                                           successful);
                                       });
                                   }
                                   catch (ThreadAbortException)
                                   {
                                     // Thread abort exception is normal behaviour.
                                     //
                                     owner.Trace(
                                       clonedOptions,
                                       "Fetch data was aborted. Silently ignoring.",
                                       "itgenqtl252");
                                   }
                                   catch (OperationCanceledException)
                                   {
                                     // User cancelled, silently ignore.
                                     //
                                     owner.Trace(
                                       clonedOptions,
                                       "Fetch data was cancelled. Silently ignoring.",
                                       "itgenqtl269");
                                   }
                                 }
                                 finally
                                 {
                                   // The busy flag is cleared and the gate released on the worker
                                   // thread once the fetch is over, whatever happened.
                                   Document.IsExecuting = false;

                                   EndStatementExecution();
                                 }
                               })
              {
                // A background thread does not keep the process alive.
                Name = "DraritixQueryToolExecuteSQL",
                IsBackground = true
              };

          t.Start();

          started = true;
        }
      }
      catch (Exception e)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e);
      }
      finally
      {
        // If the worker never started, because the editor was empty, the access check threw or the
        // bind step failed, the busy flag and the gate are released here.
        if (!started)
        {
          if(Document != null && Document.IsExecuting) {
            Document.IsExecuting = false;
          }

          EndStatementExecution();
        }
      }
    }

    /// <summary>
    /// Pull the next rows from the live cursor until the requested count is reached or the enumeration is finished.
    /// </summary>
    /// <param name="owner">Diagnostic information regarding the current Producer usage.</param>
    /// <param name="executionOptions">Optional execution options with regard to culture etc.</param>
    /// <param name="requestedCount">How many additional rows should be pulled?</param>
    /// <param name="onRowPulled">Optional callback invoked for every row actually pulled.</param>
    /// <returns>True when more rows may become available, false after the enumeration ended.</returns>
    private bool FetchMoreOutOfGridPull(
      GlobalState owner,
      ExecutionOptions executionOptions,
      long requestedCount,
      Action? onRowPulled = null)
    {
      // A nested call on the same thread returns false at once without pulling anything.
      if (isPullingRows) // Avoid re-entrance on the same thread.
      {
        return false;
      }

      isPullingRows = true;

      try
      {
        for (long pulled = 0;
             pulled < requestedCount;
             pulled++)
        {
          // The lock is taken per row, so the UI thread and the read-ahead thread interleave row
          // by row and never call MoveNext at the same time, and StopFetchingMore can take the
          // lock between rows.
          lock (enumeratorLockObject)
          {
            // The fields are re-read under the lock every time because ClearDisplay or
            // StopFetchingMore may clear them between rows.
            IEnumerator<ISparseArray>? currentEnumerator = liveResultEnumerator;

            if (currentEnumerator == null || SqlResults == null)
            {
              // Nulled by stopping the live result cursor.
              return false;
            }

            // The caller that sees the end disposes the enumerator, clears the field and tells the
            // document that the statement ended successfully.
            if (!currentEnumerator.MoveNext())
            {
              currentEnumerator.Dispose();
              liveResultEnumerator = null;
              Document?.NotifyStatementEnded(owner, executionOptions, true, null);

              return false;
            }

            SqlResults.Data.Add(
              currentEnumerator.Current);
          }

          // The callback runs outside the lock, so a slow progress update does not hold up the
          // other puller.
          onRowPulled?.Invoke();
        }
      }
      finally
      {
        isPullingRows = false;
      }

      // Returns true once the requested count is reached, even when the enumeration ends right
      // after; the next call then finds the end. A request for 50 rows with 30 left adds 30 and
      // returns false.
      return true;
    }

    /// <summary>
    /// Rounds up to the next multiple of the block size (e.g., 110 with 100 yields 200).
    /// </summary>
    /// <param name="value">Value to round up.</param>
    /// <param name="step">Multiple to round up to.</param>
    /// <returns>Rounded up value, at least the value itself.</returns>
    private static long RoundUpToBlock(
      long value,
      long step)
    {
      // Integer division truncates, so adding step - 1 first rounds up: 1230 with 100 gives (1329
      // / 100) * 100 = 1300, and 1300 stays 1300.
      return ((value + step - 1) / step) * step;
    }

    /// <summary>
    /// Proactively reads results ahead of the highest row requested by the grid until all results are in.
    /// </summary>
    /// <param name="owner">Diagnostic information regarding the current Producer usage.</param>
    /// <param name="executionOptions">Options for the pull from the live cursor.</param>
    /// <param name="cancellationToken">Cancellation token of the run; the loop ends once it fires.</param>
    private void RunLiveViewportReader(
      GlobalState owner,
      ExecutionOptions executionOptions,
      CancellationToken cancellationToken)
    {
      // Cancellation is checked once per round; the run's linked token fires when ClearDisplay or
      // the next run cancels it, and when the parent execution token is cancelled.
      while (!cancellationToken.IsCancellationRequested)
      {
        long fetchedTillNow = SqlResults?.Data.Count ?? 0;
        long viewportBottom = Interlocked.Read(ref viewportBottomRowIndex);

        // With at least 100 rows read beyond the high-water mark it waits up to 200 ms, woken
        // early by cancellation.
        if (fetchedTillNow - viewportBottom >= LIVE_HEADROOM_ROWS)
        {
          // Plenty ahead; take a short nap before reassessing.
          //
          cancellationToken.WaitHandle.WaitOne(LIVE_WAIT_MILLISECONDS);
          continue;
        }

        // Otherwise it pulls at most 50 rows toward the mark plus 500, rounded up to a block. E.g.
        // mark 0 with 50 rows read: target 500, pull min(50, 450) = 50, giving 100 rows, which
        // reaches the headroom. This loop therefore stays about 100 to 149 rows ahead of the mark,
        // and rows further out are pulled by FetchMoreIfNeeded.
        long wantedTo = RoundUpToBlock(
          viewportBottom + LIVE_LOOK_AHEAD_ROWS,
          LIVE_READ_BLOCK_ROWS);

        if (!FetchMoreOutOfGridPull(owner, executionOptions, Math.Min(LIVE_NIBBLE_ROWS, wantedTo - fetchedTillNow)))
        {
          // Enumeration finished.
          //
          isFetchingMore = false;
          // End of data: the grid gets the exact count and the status drops the "+".
          resultsRead = SqlResults?.Data.Count ?? resultsRead;
          NotifyGridRowCount(owner, executionOptions);
          UpdateFetchingStatus(owner, executionOptions);

          return;
        }

        // After each round the grid gets the new padded count and the status shows the rows read
        // so far.
        resultsRead = SqlResults?.Data.Count ?? resultsRead;
        NotifyGridRowCount(owner, executionOptions);
        UpdateFetchingStatus(owner, executionOptions);
      }
    }

    /// <summary>
    /// Raises the high-water mark of the rows requested so far (atomic max).
    /// </summary>
    /// <param name="reached">Row index reached.</param>
    private void RaisePullHighWaterMark(
      long reached)
    {
      long observed;

      // Compare-and-swap loop: if another thread moves the mark between the read and the swap, the
      // loop reads again. E.g. reading 40 and asking for 90 while another thread stores 120 makes
      // the swap fail; the retry reads 120 and returns, since 90 is not higher.
      do
      {
        observed = Interlocked.Read(ref viewportBottomRowIndex);

        if (reached <= observed)
        {
          return;
        }
      }
      while (Interlocked.CompareExchange(ref viewportBottomRowIndex, reached, observed) != observed);
    }

    /// <summary>
    /// Prepares the next statement run: cancels the previous run, resets the pull high-water mark and starts a fresh cancellation scope linked to the parent execution token.
    /// </summary>
    /// <param name="owner">Diagnostic information regarding the current Producer usage.</param>
    /// <param name="executionOptions">Parent execution options of the current statement.</param>
    /// <returns>Clone of the execution options carrying the run's linked cancellation token.</returns>
    private ExecutionOptions AttachCurrentLiveCancellation(
      GlobalState owner,
      ExecutionOptions executionOptions)
    {
      // The previous run's read-ahead and any pull waiting on its token are cancelled before its
      // source is disposed.
      currentLiveCancellation?.Cancel();
      currentLiveCancellation?.Dispose();

      // A new run starts with no rows requested.
      Interlocked.Exchange(ref viewportBottomRowIndex, 0);

      // Linked to the parent token, so stopping the whole execution also ends this run, while
      // cancelling this run leaves the parent untouched.
      CancellationTokenSource statementCancellation = CancellationTokenSource.CreateLinkedTokenSource(executionOptions.CancellationToken);
      currentLiveCancellation = statementCancellation;

      // The clone carries the run's token, so the parent options keep their own token.
      ExecutionOptions liveExecutionOptions = executionOptions.Clone(owner, executionOptions, "StartLiveResultCursor");
      liveExecutionOptions.CancellationToken = statementCancellation.Token;

      return liveExecutionOptions;
    }

    /// <summary>
    /// Starts the background read-ahead for a result still being pulled from the live cursor.
    /// </summary>
    /// <param name="owner">Diagnostic information regarding the current Producer usage.</param>
    /// <param name="liveExecutionOptions">Options for the read-ahead; carry the run's cancellation.</param>
    private void StartLiveTailReadAhead(
      GlobalState owner,
      ExecutionOptions liveExecutionOptions)
    {
      // The locals capture this run's owner, options and token, so the thread keeps working on its
      // own run after the fields have moved on to the next one.
      GlobalState tailOwner = owner;
      ExecutionOptions tailExecutionOptions = liveExecutionOptions;
      CancellationToken tailCancellation = tailExecutionOptions.CancellationToken;

      // Every exception is only traced; the read-ahead stops, isFetchingMore stays as it was, and
      // rows not read yet are pulled on demand by cell requests.
      Thread tailReader = new Thread(delegate()
        {
          try
          {
            RunLiveViewportReader(
              tailOwner,
              tailExecutionOptions,
              tailCancellation);
          }
          catch (ThreadAbortException)
          {
            tailOwner.Trace(
              tailExecutionOptions,
              "Background read-ahead was aborted. Silently ignoring.",
              "itgenqtl277");
          }
          catch (OperationCanceledException)
          {
            // User cancelled or a newer run superseded this one.
            //
            tailOwner.Trace(
              tailExecutionOptions,
              "Background read-ahead was cancelled. Silently ignoring.",
              "itgenqtl277");
          }
          catch (Exception e)
          {
            tailOwner.Trace(
              tailExecutionOptions,
              "Background read-ahead stopped: " + e.Message,
              "itgenqtl277");
          }
        })
                           {
                             // A background thread does not keep the process alive.
                             Name = "DraritixQueryToolReadAhead",
                             IsBackground = true
                           };

      tailReader.Start();
    }

    /// <summary>
    /// Brings the known row count of the grid up to date on the UI thread; it never shrinks while fetching.
    /// </summary>
    /// <param name="owner">Diagnostic information regarding the current Producer usage.</param>
    /// <param name="executionOptions">Optional execution options with regard to culture etc.</param>
    private void NotifyGridRowCount(
      GlobalState owner,
      ExecutionOptions executionOptions)
    {
      // While fetching, the count is padded to the largest of the current count, the mark plus 500
      // and the rows read plus 50; e.g. mark 0 with 50 rows read gives max(0, 500, 100) = 500, so
      // the grid can scroll into rows that cell requests will pull. Once fetching has ended it
      // becomes the exact number read, which can make the grid shrink.
      long revealTo = Interlocked.Read(ref viewportBottomRowIndex) + LIVE_LOOK_AHEAD_ROWS;

      long barrier = isFetchingMore
        ? Math.Max(
            knownRowCount,
            Math.Max(
              revealTo,
              resultsRead + LIVE_NIBBLE_ROWS))
        : resultsRead;

      if (barrier == knownRowCount)
      {
        // Nothing to reveal.
        //
        return;
      }

      // The field changes on the calling thread; the SetCount itself runs on the UI thread and is
      // skipped if a newer run has started in between.
      knownRowCount = barrier;
      long myGeneration = Interlocked.Read(ref resultFetchGeneration);

      Action setRowCount = delegate()
        {
          if (Interlocked.Read(ref resultFetchGeneration) != myGeneration)
          {
            return;
          }

          uds.Rows.SetCount((int)knownRowCount);
        };

      if (this.InvokeRequired)
      {
        this.Invoke(
          owner,
          executionOptions,
          setRowCount);
      }
      else
      {
        setRowCount();
      }
    }

    /// <summary>
    /// Shows the number of rows read so far in the status bar.
    /// </summary>
    /// <param name="owner">Diagnostic information regarding the current Producer usage.</param>
    /// <param name="executionOptions">Optional execution options with regard to culture etc.</param>
    private void UpdateFetchingStatus(
      GlobalState owner,
      ExecutionOptions executionOptions)
    {
      if (!showResultFetchingState || rowsAffectedToolStripStatusLabel == null)
      {
        return;
      }

      // A trailing "+" means more rows may follow, e.g. "1,250+" followed by the rows-affected
      // text; N0 adds group separators.
      string status = isFetchingMore
        ? "{0:N0}+ {1}".FormatSafe(resultsRead, DataContext.Current.Translations.fenladex_rows_affected)
        : "{0:N0} {1}".FormatSafe(resultsRead, DataContext.Current.Translations.fenladex_rows_affected);

      // The label is only written if no newer run has started by the time the UI thread gets to
      // it.
      long myGeneration = Interlocked.Read(ref resultFetchGeneration);

      Action updateStatus = delegate()
        {
          if (Interlocked.Read(ref resultFetchGeneration) != myGeneration)
          {
            return;
          }

          rowsAffectedToolStripStatusLabel.Text = status;
          rowsAffectedToolStripStatusLabel.BorderSides = String.IsNullOrEmpty(status)
            ? ToolStripStatusLabelBorderSides.None
            : ToolStripStatusLabelBorderSides.Right;
        };

      if (InvokeRequired)
      {
        this.Invoke(
          owner,
          executionOptions,
          updateStatus);
      }
      else
      {
        updateStatus();
      }
    }

    /// <summary>
    /// Fetches more rows from the live cursor when needed.
    /// </summary>
    /// <param name="owner">Diagnostic information regarding the current Producer usage.</param>
    /// <param name="executionOptions">Optional execution options with regard to culture etc.</param>
    /// <param name="recIndex">The index of the record that should become available.</param>
    private void FetchMoreIfNeeded(
      GlobalState owner,
      ExecutionOptions executionOptions,
      long recIndex)
    {
      // The cancellation source is captured at entry, so the abort handler cancels this run's
      // cursor even if a newer run replaces the field meanwhile.
      long target = 0;
      long fetchGeneration = Interlocked.Read(ref resultFetchGeneration);
      CancellationTokenSource? readForLiveCancellation = currentLiveCancellation;

      try
      {
        // When the enumeration has already ended, nothing is pulled.
        if (isFetchingMore)
        {
          // Pull target: the requested row plus 500, rounded up to a block of 100, and at least
          // one row. E.g. row 120 with 100 rows read gives a target of 700 (620 rounded up) and
          // 600 rows to pull.
          target = RoundUpToBlock(recIndex + LIVE_LOOK_AHEAD_ROWS, LIVE_READ_BLOCK_ROWS);
          long rowsToPull = Math.Max(1, target - resultsRead);

          // Runs as an abortable operation with one step per row, so the user sees progress and
          // can abort a long pull.
          OperationAbort.RunAbortable(
            owner,
            executionOptions,
            delegate(ExecutionOptions operationOptions)
            {
              OperationAbort.DescribeOperation(DataContext.Current.Translations.fenladex_operation_loading_par1.FormatSafe(DataContext.Current.Translations.fenladex_rows));
              OperationAbort.DescribeSteps(rowsToPull, DataContext.Current.Translations.fenladex_rows);

              // Bind the handler to a local so removal unsubscribes exactly the delegate instance that was added.
              EventHandler abort = delegate(Object? sender, EventArgs e)
                {
                  try
                  {
                    // Aborting cancels the source captured at entry.
                    readForLiveCancellation?.Cancel();
                  }
                  catch (ObjectDisposedException)
                  {
                    // Already disposed.
                  }
                };

              OperationAbort.Progress.Aborted += abort;

              try
              {
                // Each row pulled counts as one step, and the result becomes the new fetching
                // state.
                isFetchingMore = FetchMoreOutOfGridPull(owner, operationOptions, rowsToPull, OperationAbort.NoticeStepCompleted);
              }
              finally
              {
                // The handler is detached however the pull ends.
                OperationAbort.Progress.Aborted -= abort;
              }
            });

          resultsRead = SqlResults?.Data.Count ?? resultsRead;
          NotifyGridRowCount(owner, executionOptions);
          UpdateFetchingStatus(owner, executionOptions);
        }
      }
      catch (Exception exceptioninfo) when (OperationAbort.IsAbortException(exceptioninfo) && IsCancelled(readForLiveCancellation))
      {
        // An abort after cancellation ends fetching for good: the rows read so far stay, and
        // StopFetchingMore only runs if no newer statement has replaced the results.
        owner.Trace(
          executionOptions,
          "Fetching further rows ended after {0:N0} rows: {1}.".FormatSafe(SqlResults?.Data.Count ?? resultsRead, exceptioninfo.Message),
          "itgenqtl252");

        if (Interlocked.Read(ref resultFetchGeneration) == fetchGeneration)
        {
          StopFetchingMore(owner, executionOptions);
        }
      }
      catch (Exception exceptioninfo)
      {
        // Any other failure gets the requested index, the target and the rows read attached and is
        // rethrown to the caller.
        exceptioninfo.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-query-tool-fetch-more-atleast", recIndex);
        exceptioninfo.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-query-tool-fetch-more-target", target);
        exceptioninfo.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-query-tool-fetch-already-fetched", resultsRead);

        throw;
      }
    }

    /// <summary>
    /// Determines whether the cancellation linked to the result is requested, tolerating the source being disposed.
    /// </summary>
    /// <param name="liveCancellation">Cancellation source current when the fetch started.</param>
    /// <returns>True when the underlying statement is requested to be cancelled.</returns>
    private static Boolean IsCancelled(CancellationTokenSource? liveCancellation)
    {
      // No source means nothing was cancelled.
      if (liveCancellation == null)
      {
        return false;
      }

      try
      {
        return liveCancellation.IsCancellationRequested;
      }
      catch (ObjectDisposedException)
      {
        // A disposed source counts as cancelled, because ClearDisplay and
        // AttachCurrentLiveCancellation dispose a source right after cancelling it.
        return true;
      }
    }

    /// <summary>
    /// Stops fetching from the live cursor: cancels it, disposes the enumerator and updates the status.
    /// </summary>
    /// <param name="owner">Diagnostic information regarding the current Producer usage.</param>
    /// <param name="executionOptions">Optional execution options with regard to culture etc.</param>
    private void StopFetchingMore(
      GlobalState owner,
      ExecutionOptions executionOptions)
    {
      // Cleared first, so concurrent cell requests stop pulling.
      isFetchingMore = false;

      try
      {
        // Cancels the run's cursor; the source may already have been disposed by a newer run.
        currentLiveCancellation?.Cancel();
      }
      catch (ObjectDisposedException)
      {
        // Already disposed.
      }

      // The lock may be held by a pull blocked in MoveNext; waiting at most one second keeps the
      // UI responsive. If the lock cannot be taken, the enumerator stays in the field, and the
      // next statement disposes it before starting its own.
      if (Monitor.TryEnter(enumeratorLockObject, CURSOR_CLAIM_TIMEOUT_MILLISECONDS))
      {
        try
        {
          IEnumerator<ISparseArray>? currentEnumerator = liveResultEnumerator;
          liveResultEnumerator = null;

          if (currentEnumerator != null)
          {
            currentEnumerator.Dispose();
          }
        }
        finally
        {
          Monitor.Exit(enumeratorLockObject);
        }
      }
      else
      {
        owner.Trace(
          executionOptions,
          "The cursor of the statement showing could not be claimed within {0:N0} ms of the stop; it is left to the next statement to dispose of.".FormatSafe(CURSOR_CLAIM_TIMEOUT_MILLISECONDS),
          "itgenqtl252");
      }

      // The grid and the status show the final count of the rows read so far.
      resultsRead = SqlResults?.Data.Count ?? resultsRead;
      NotifyGridRowCount(owner, executionOptions);
      UpdateFetchingStatus(owner, executionOptions);
      // The statement is reported to the document as ended successfully.
      Document?.NotifyStatementEnded(owner, executionOptions, true, null);
    }

    /// <summary>
    /// Fetches all remaining rows of the current select statement.
    /// </summary>
    /// <returns>All results.</returns>
    private ResultSet? BeginExportBeforeDrain()
    {
      // Only a streamed select that is still fetching needs draining; anything else is exported as
      // it is.
      if (isSelectsResults && isFetchingMore)
      {
        ownerClass.Trace(
          executionOptionsClass,
          "Fetching the remaining rows beyond the {0:N0} read so far before export.".FormatSafe(resultsRead),
          "itgenqtl273");

        // Pulls 50 rows at a time on the calling thread until the enumeration ends, interleaving
        // with the read-ahead through the per-row lock; the export waits for the whole result.
        while (isFetchingMore)
        {
          isFetchingMore = FetchMoreOutOfGridPull(ownerClass, executionOptionsClass, LIVE_NIBBLE_ROWS);
        }

        resultsRead = SqlResults?.Data.Count ?? resultsRead;
        NotifyGridRowCount(ownerClass, executionOptionsClass);
        UpdateFetchingStatus(ownerClass, executionOptionsClass);
      }

      return SqlResults;
    }

    /// <summary>
    /// Results to export.
    /// </summary>
    /// <returns>All results.</returns>
    private ResultSet? GetResultsForExport()
    {
      return BeginExportBeforeDrain();
    }

    /// <summary>
    /// Determines whether the statement may contain bind variables.
    /// </summary>
    /// <param name="currentStatement">The current statement.</param>
    /// <returns>True when the statement may contain bind variables.</returns>
    private Boolean IsSqlStatement(string? currentStatement)
    {
      // Empty text, or a connection without a parameter prefix, never asks for binds.
      if (String.IsNullOrEmpty(currentStatement))
      {
        return false;
      }

      var assistant = DataContext.Current.GetConnectionManager(ownerClass, executionOptionsClass);
      string? parameterPrefix = assistant.GetSqlPrefixParameter(ownerClass, executionOptionsClass).ToString();

      if (String.IsNullOrEmpty(parameterPrefix))
      {
        return false;
      }

      // In scripting mode the $P{...} and $X{...} placeholders also count as binds.
      if (producerScriptingMode)
      {
        if (currentStatement.Contains("$P{"))
        {
          return true;
        }

        if (currentStatement.Contains("$X{"))
        {
          return true;
        }
      }

      // A plain containment test, so a prefix character anywhere, even inside a string literal,
      // counts; the exact match is done later with GetNamedBinderRegex.
      return currentStatement.Contains(parameterPrefix);
    }

    /// <summary>
    /// Select bind variables.
    /// </summary>
    /// <param name="sqlStatement">SQL statement.</param>
    /// <param name="bindVariables">Bind variables.</param>
    private void SelectBindVariables(
      out string? sqlStatement,
      out ParameterList bindVariables)
    {
      // Normally the editor selection is used, or the statement at the cursor when nothing is
      // selected.
      if (!isRefreshFetchRequested)
      {
        sqlStatement = GetEditorSqlStatementAtCursor();
      }
      else
      {
        var sqlStatements = SqlHistoryStore.Current.Items;

        // On refresh the last history entry is reused, but only when it starts with "select",
        // ignoring case; anything else gives a null statement and no binds, and ExecuteStatement
        // then does nothing for that refresh.
        if (sqlStatements.Count > 0 && sqlStatements[sqlStatements.Count - 1].Sql.StartsWith("select", StringComparison.CurrentCultureIgnoreCase))
        {
          sqlStatement = sqlStatements[sqlStatements.Count - 1].Sql;
        }
        else
        {
          sqlStatement = null;
        }
      }

      if (IsSqlStatement(sqlStatement))
      {
        // This resolver returns null for every name, so the binders collected below are offered to
        // the dialog without a preset value.
        Func<string, string?>
          resolveViaExcelScoping = delegate(string binder)
            {
              return null;
            };

        string nameRegex = GetNamedBinderRegex();

        // Named binders outside string literals are collected by name without the prefix, and
        // duplicates are dropped ignoring case; the $P and $X placeholders are only rewritten when
        // no named binder is found.
        MatchCollection matches = Regex.Matches(sqlStatement, nameRegex);

        var bindersAlreadyProcessed = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        bindVariables = new ParameterList();

        if (matches.Count > 0)
        {
          for (int ix = 0; ix < matches.Count; ix++)
          {
            Match match = matches[ix];

            if (match.Groups.Count > 1)
            {
              string name = match.Groups[1].Value;

              if (!bindersAlreadyProcessed.Contains(name))
              {
                bindersAlreadyProcessed.Add(name);
              }
            }
          }
        }
        else
        {
          if (producerScriptingMode)
          {
            if (!String.IsNullOrEmpty(sqlStatement))
            {
              // producer scripting bind variables

              Match mParmMatch = Regex.Match(sqlStatement, "\\$P\\{(.*?)\\}");

              // Each $P{name} is replaced by the connection prefix plus the name, and the search
              // restarts on the new text. With prefix ":", "a = $P{id}" becomes "a = :id": Index
              // is 4 and "id" has 2 characters, so the tail starts at 4 + 2 + 4 = 10, the 4
              // covering "$P{" and "}".
              while (mParmMatch != null && mParmMatch.Success)
              {
                string name = mParmMatch.Groups[1].Value;

                if (!bindersAlreadyProcessed.Contains(name))
                {
                  bindersAlreadyProcessed.Add(name);
                }

                sqlStatement =
                  sqlStatement.Substring(0, mParmMatch.Index) +
                  DataContext.Current.GetConnectionManager(ownerClass, executionOptionsClass).GetSqlPrefixParameter(ownerClass, executionOptionsClass) +
                  name +
                  sqlStatement.Substring(mParmMatch.Index + mParmMatch.Groups[1].Value.Length + 4);

                if (!String.IsNullOrEmpty(sqlStatement))
                {
                  mParmMatch = Regex.Match(sqlStatement, "\\$P\\{(.*?)\\}");
                }
                else
                {
                  mParmMatch = null;
                }
              }
            }

            // Resolve variables.

            if (ExcelNameResolverFunc != null)
            {
              // Each $X{name} is resolved through ExcelNameResolverFunc; the value's .NET type
              // gives the bind type, and a null value is typed "string". The placeholder is then
              // rewritten the same way as $P.
              Match mVarMatch = Regex.Match(sqlStatement, "\\$X\\{(.*?)\\}");

              while (mVarMatch != null && mVarMatch.Success)
              {
                string binder = mVarMatch.Groups[1].Value;
                object? name = ExcelNameResolverFunc(binder);

                if (!bindersAlreadyProcessed.Contains(binder))
                {
                  bindersAlreadyProcessed.Add(binder);
                  string dataTypeAsString;

                  if (name != null)
                  {
                    dataTypeAsString = DotnetDataType.GetDotnetDataTypeFromType(ownerClass, executionOptionsClass, name.GetType());
                  }
                  else
                  {
                    // We don't know, just guess.
                    dataTypeAsString = "string";
                  }

                  bindVariables.Add(ownerClass, executionOptionsClass, binder, dataTypeAsString, name);
                }

                sqlStatement =
                  sqlStatement.Substring(0, mVarMatch.Index) +
                  DataContext.Current.GetConnectionManager(ownerClass, executionOptionsClass).GetSqlPrefixParameter(ownerClass, executionOptionsClass) +
                  binder +
                  sqlStatement.Substring(mVarMatch.Index + mVarMatch.Groups[1].Value.Length + 4);

                if (!String.IsNullOrEmpty(sqlStatement))
                {
                  mVarMatch = Regex.Match(sqlStatement, "\\$X\\{(.*?)\\}");
                }
                else
                {
                  mVarMatch = null;
                }
              }
            }
          }
        }

        // Each collected name is added as a "string" bind with a null value, after removing the
        // active provider's prefix if the name starts with it.
        IConnectionDataProvider? activeConnectionProvider = DataContext.Current.GetConnectionManager(ownerClass, executionOptionsClass).ActiveConnectionProvider;
        string? sqlPrefixParameter = activeConnectionProvider?.SqlPrefixParameter.ToString();

        foreach (string binder in bindersAlreadyProcessed)
        {
          string name = binder;

          // Remove parameter prefix from named variable
          //
          if (!String.IsNullOrEmpty(sqlPrefixParameter) && name.StartsWith(sqlPrefixParameter))
          {
            name = binder.Substring(sqlPrefixParameter.Length);
          }

          bindVariables.Add(
            ownerClass,
            executionOptionsClass,
            name,
            "string",
            resolveViaExcelScoping(name));
        }

        // The dialog opens only when there is at least one bind; OK takes the edited list, any
        // other result leaves an empty list, and the statement still runs.
        if (bindVariables.Count > 0)
        {
          using (QueryToolEditVariables editBindVariables = new QueryToolEditVariables(ownerClass, executionOptionsClass))
          {
            // The dialog gets the rewritten statement, the binds and the shared list of remembered
            // types and values.
            editBindVariables.SetDataSource(
              sqlStatement,
              bindVariables,
              bindVariableTypeValues);

            if (editBindVariables.ShowDialog() == DialogResult.OK)
            {
              bindVariables = editBindVariables.BindVariables;
            }
            else
            {
              bindVariables = new ParameterList();
            }
          }
        }
        else
        {
          bindVariables = new ParameterList();
        }
      }
      else
      {
        bindVariables = new ParameterList();
      }
    }

    /// <summary>
    /// Regex to match named bind variables outside of string literals.
    /// </summary>
    /// <returns>Regular expression.</returns>
    private String GetNamedBinderRegex()
    {
      string sqlPrefixParameter = DataContext.Current.GetConnectionManager(ownerClass, executionOptionsClass).GetSqlPrefixParameter(ownerClass, executionOptionsClass).ToString();

      // Matches a character that is not a letter, digit, underscore or "@", then the escaped
      // prefix, and captures the identifier after it as group 1. The lookahead requires the rest
      // of the text to hold balanced quote pairs, skipping backslash escapes, so binders inside
      // string literals fail. With prefix ":", in "where a = :id and b = ':x'" only "id" is
      // captured, and a binder at the very start of the text is not matched.
      string result = @"[^a-zA-Z0-9_@]" + Regex.Escape(sqlPrefixParameter) + @"([a-zA-Z_][a-zA-Z0-9_]*)(?=([^""'\\]*(\\.|(?:""|')([^""'\\]*\\.)*[^""'\\]*(?:""|')))*[^""']*$)";

      return result;
    }

    /// <summary>
    /// Execute the SQL statement with its binds and show the results in the grid.
    /// </summary>
    /// <param name="owner">Diagnostic information regarding the current Producer usage.</param>
    /// <param name="executionOptions">Optional execution options with regard to culture etc.</param>
    /// <param name="sqlStatement">The SQL statement.</param>
    /// <param name="bindVariables">Bind variables.</param>
    /// <returns>True when executed successfully.</returns>
    private bool FetchSqlSelect(
      GlobalState owner,
      ExecutionOptions executionOptions,
      string? sqlStatement,
      ParameterList bindVariables)
    {
      // Reset, so that only a run that actually shows a select in the grid enables the on-demand
      // cell path.
      isSelectsResults = false;

      try
      {
        // Always shows the results in the grid, with statistics, history and streaming allowed.
        ExecuteStatement(
          owner,
          executionOptions,
          null,
          sqlStatement,
          bindVariables,
          true,
          true,
          true,
          true);

        // The layout captured after the first successful run is kept for the default and load
        // layout actions; the clone is taken on the UI thread.
        if (gridFirstShow == null)
        {
          ShifIsNotOnThreadAndInvoke(
            owner,
            executionOptions,
            () => gridFirstShow = resultsGrid.DisplayLayout.Clone(FIRST_SHOW_PROPERTY_CATEGORIES));
        }
      }
      catch (ThreadAbortException)
      {
        // Thread abort exception is normal behaviour.
        //
        owner.Trace(
          executionOptions,
          "Fetch SQL results was aborted. Silently ignoring.",
          "itgenqtl254");

        try
        {
          // Calling it again is harmless, because EndGridUpdate acts only while an update is
          // pending.
          ShowResults(owner, executionOptions);
        }
        catch (Exception x)
        {
          ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, x, false, null, false);
        }

        return false;
      }
      catch (Exception exceptioninfo) when (ErrorConstants.IsCancellationException(owner, executionOptions, exceptioninfo))
      {
        // Can be caused by the stop button during execution; no error is reported.
        //
        owner.Trace(
          executionOptions,
          "Fetch SQL results was cancelled. Silently ignoring.",
          "itgenqtl268");

        try
        {
          ShowResults(owner, executionOptions);
        }
        catch (Exception x)
        {
          ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, x, false, null, false);
        }

        return false;
      }
      catch (Exception exceptioninfo)
      {
        try
        {
          ShowResults(owner, executionOptions);
        }
        catch (Exception x)
        {
          ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, x, false, null, false);
        }

        // The error is reported on the UI thread.
        this.Invoke(new Func<bool>(() => ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exceptioninfo)));

        return false;
      }

      return true;
    }

    /// <summary>
    /// Returns the text the statement under the cursor is taken from.
    /// </summary>
    private string? GetEditorSqlStatementAtCursor()
    {
      // The selection takes precedence; the statement at the cursor is used when the selection is
      // empty.
      return Document.GetEditorSelectedText().IfNullOrEmpty(Document.GetSqlStatementAtCursor());
    }

    /// <summary>
    /// Totals the logged session I/O.
    /// </summary>
    /// <param name="sessionGalvodor">Logged session I/O.</param>
    /// <returns>CPU, I/O and sleep durations in milliseconds, round trips and number of partitions.</returns>
    private static (long cpuMs, long ioMs, long sleepMs, long roundTrips, long partitions) SumSessionGalvodor(
      IEnumerable<LoggedSessionIO>? sessionGalvodor)
    {
      if (sessionGalvodor == null)
      {
        // No logged entries give five zeros.
        return (0, 0, 0, 0, 0);
      }

      // Durations are summed as doubles and truncated to whole milliseconds at the end.
      double cpuMs = 0;
      double ioMs = 0;
      double sleepMs = 0;
      long roundTrips = 0;
      HashSet<string> partitions = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

      foreach (LoggedSessionIO sessionIo in sessionGalvodor)
      {
        cpuMs += sessionIo.DurationOnCpuMs.GetValueOrDefault();
        ioMs += sessionIo.DurationOnIoMs.GetValueOrDefault();
        sleepMs += sessionIo.DurationOnSleepMs.GetValueOrDefault();
        // An entry without a round-trip count counts as one, so entries with 3 and with none give
        // 4.
        roundTrips += sessionIo.RoundTrips.GetValueOrDefault(1);

        string partition = sessionIo.Partition;

        // Each partition is counted once, ignoring case, and empty names are skipped, so "A", "a"
        // and "" count as 1.
        if (!String.IsNullOrEmpty(partition))
        {
          partitions.Add(partition);
        }
      }

      return ((long)cpuMs, (long)ioMs, (long)sleepMs, roundTrips, partitions.Count);
    }

    /// <summary>
    /// Execute a statement and show its results.
    /// </summary>
    /// <param name="owner">Diagnostic information regarding the current Producer usage.</param>
    /// <param name="executionOptions">Optional execution options with regard to culture etc.</param>
    /// <param name="notifier">Progress notifier; when null one is created for this statement.</param>
    /// <param name="statement">Statement to execute.</param>
    /// <param name="bindVariables">Bind variables.</param>
    /// <param name="showResultsInGrid">Should results be shown in the grid?</param>
    /// <param name="showStatistics">Should row count and duration be shown?</param>
    /// <param name="memorizeHistory">Should the statement be registered in the history?</param>
    /// <param name="allowPaging">May the results be read progressively?</param>
    private void ExecuteStatement(
      GlobalState owner,
      ExecutionOptions executionOptions,
      IProgressNotifier? notifier,
      string? statement,
      ParameterList bindVariables,
      bool showResultsInGrid,
      bool showStatistics,
      bool memorizeHistory,
      bool allowPaging)
    {
      // UpdateFetchingStatus writes the status only when statistics were requested.
      showResultFetchingState = showStatistics;

      bool ownsNotifier;
      QueryAbortScope? abortScope = null;

      // Without a notifier this call owns one, with an abort scope on a copy of the options; the
      // script runner passes its own notifier so that one progress display spans all statements.
      if (notifier == null)
      {
        notifier = GetProgressNotifier();
        abortScope = QueryAbortScope.BeginOnCopy(owner, executionOptions, notifier);
        // From here on the options carry the abort scope.
        executionOptions = abortScope.ExecutionOptions;
        ownsNotifier = true;
      }
      else
      {
        ownsNotifier = false;
      }

      try
      {
        notifier.Show(owner, executionOptions, false);

        // An empty statement is an error, except during a refresh, where it means no select was
        // found in the history.
        if (!String.IsNullOrEmpty(statement))
        {
          TimeSpan? statementExecutionTime = null;
          DateTime startMoment = DateTime.UtcNow;

          owner.Trace(
            executionOptions,
            "Execute '" + statement.CutOutWithEllipsis(100) + "'.",
            "itgenqtl255");

          // The current results are handed to the local query processor, which may use them for
          // client-side statements.
          ResultSet? results = SqlResults;

          using (ScriptExecutionSessionScope sessionScope = ScriptExecutionSessionScope.BeginWhenNoRunBusy(owner, executionOptions, "INTERACTIVE"))
          {
            ScriptExecutionSession? session = ScriptExecutionSession.Current;
            ScriptStatementExecution? statementExecution = session?.BeginStatement(owner, executionOptions);

            // The local query processor handles client-side statements completely; it gets
            // FetchMoreIfNeeded and this method as callbacks and returns false when the statement
            // has to go to the database.
            if (LocalQueryProcessor.Current.ProcessClientSideStatement(
                  owner,
                  executionOptions,
                  notifier,
                  statement,
                  resultsGrid,
                  results,
                  ExportSettingColumns,
                  FetchMoreIfNeeded,
                  ExecuteStatement,
                  lastOriginalStatement,
                  lastEvaluatedStatement,
                  bindVariables,
                  showResultsInGrid,
                  showStatistics,
                  memorizeHistory,
                  allowPaging,
                  out ScriptingLanguageNextStepSpecification nextStep))
            {
              statementExecutionTime = DateTime.UtcNow - startMoment;
              lastClientSideStatement = statement;
              // Stores back the results reference taken before the call.
              SqlResults = results;

              if (nextStep != null)
              {
                session?.RegisterLocalStatement(owner, executionOptions, statementExecution, nextStep.LastStatementType, statement, statement);
              }

              if (session != null)
              {
                session.EndStatement(owner, executionOptions, statementExecution, null, null);
              }

              // A client-side Exit step closes the form that hosts this control.
              if (nextStep != null && nextStep.ScriptingLanguageNextStep == ScriptingLanguageNextStep.Exit && ParentForm != null)
              {
                ParentForm.Close();
              }
            }
            else
            {
              string originalStatement = statement;
              // Scripting expressions are evaluated first; the session records both the original
              // and the evaluated text.
              statement = UtilityBase.Current.EvaluateScriptingExpression(owner, executionOptions, statement, null);
              session?.RegisterSqlStatement(owner, executionOptions, statementExecution, originalStatement, statement);

              long? rowsAffected = null;
              bool isDmlStatement = false;
              string toolStripLabelRowsAffected = string.Empty;
              bool isStreaming = false;

              _ = DataContext.Current.ActionProcedures;

              // Insert, update, delete and set statements run as actions and report an affected
              // count instead of rows.
              if (SqlUtility.IsInsertStatement(statement) || SqlUtility.IsUpdateStatement(statement) || SqlUtility.IsDeleteStatement(statement) || SqlUtility.IsSetStatement(statement))
              {
                startMoment = DateTime.UtcNow;
                long? affected = null;
                bool successful = false;
                string? actionProcedure = null;

                SqlExecutionStep actionStep = new SqlExecutionStep(owner, executionOptions, null, "Query Tool action", null, null, null, null, startMoment, null, null, null, null, null);
                actionStep.RowTap = Document?.GetRowTapForNextStatement(owner, executionOptions);
                Document?.NotifyStatementStarted(owner, executionOptions, actionStep, statement, startMoment);

                SqlHistoryEntry? historyEntry;

                // The history gets an entry before execution with zero figures, and again in the
                // finally block with the measured duration, the session totals and the affected
                // count.
                if (memorizeHistory)
                {
                  historyEntry = SqlHistoryStore.Current.Memorize(owner, executionOptions, 0, 0, 0, 0, 0, 0, 0, startMoment, statement, null, successful, true, true);
                }
                else
                {
                  historyEntry = null;
                }

                try
                {
                  try
                  {
                    IProviderManager actionProviderManager = DataContext.Current.GetConnectionManager(owner, executionOptions);
                    affected = actionProviderManager.PassthroughSqlAction(owner, executionOptions, actionStep, statement, bindVariables, actionProcedure, null);
                    successful = true;
                  }
                  catch (Exception)
                  {
                    successful = false;
                    throw;
                  }
                }
                finally
                {
                  // Runs on failure too: timing, output flush and the end notification with the
                  // outcome.
                  statementExecutionTime = DateTime.UtcNow - startMoment;
                  DataContext.Current.GetConnectionManager(owner, executionOptions).FlushDbmsOutput(owner, executionOptions);
                  Document?.NotifyStatementEnded(owner, executionOptions, successful, null);

                  if (historyEntry != null)
                  {
                    var (cpuMs, ioMs, sleepMs, roundTrips, partitions) = SumSessionGalvodor(actionStep.GetSqlExecutionStepsInTree(owner, executionOptions).SelectMany(step => step.LoggedSessionGalvoDor));

                    SqlHistoryStore.Current.Memorize(owner, executionOptions, (long?)statementExecutionTime?.TotalMilliseconds, cpuMs, ioMs, sleepMs, affected.GetValueOrDefault(), roundTrips, partitions, startMoment, statement, null, successful, true, false);
                  }
                }

                // The status text shows the affected count.
                toolStripLabelRowsAffected = "{0:N0} {1}".FormatSafe(affected, DataContext.Current.Translations.fenladex_rows_affected);
                rowsAffected = affected;
                isDmlStatement = true;
              }
              else
              {
                bool isSelect = SqlUtility.IsSelectStatement(statement);

                // For the grid, FetchResults cancels the previous live cursor, bumps the run
                // counter and clears the columns under a pending BeginUpdate; otherwise the
                // display is cleared and the grid emptied.
                if (showResultsInGrid)
                {
                  isSelectsResults = isSelect;
                  FetchResults();
                }
                else
                {
                  ClearDisplay();

                  if (uds != null)
                  {
                    ShifIsNotOnThreadAndInvoke(owner, executionOptions, () => uds.Rows.SetCount(0));
                  }
                }

                if (!SqlUtility.IsPlSqlStatement(statement) && !isSelect)
                {
                  owner.Trace(
                    executionOptions,
                    "Unknown type of SQL statement, just hand it over to back end.",
                    "itgenqtl256");
                }

                statementExecution?.RestartThreadMeasurements(owner, executionOptions);

                bool resultsStreamed = false;
                // Reset, so NotifyGridRowCount starts from zero in the streamed path.
                knownRowCount = 0;

                ConnectionManager connectionManager = DataContext.Current.GetConnectionManager(owner, executionOptions);
                // Only selects on an active connection provider can be streamed, and only when the
                // caller allows paging; script statements run with paging off and are read in
                // full.
                bool canStream = connectionManager.ActiveConnectionProvider != null & isSelect;
                string[]? columnsToHideInGrid = null;

                if (canStream & allowPaging)
                {
                  startMoment = DateTime.UtcNow;

                  try
                  {
                    sqlStatementShown = statement;
                    sqlStatementExecuted = statement;

                    // Disposes a cursor that StopFetchingMore could not claim.
                    liveResultEnumerator?.Dispose();
                    liveResultEnumerator = null;

                    ExecutionOptions liveExecutionOptions = AttachCurrentLiveCancellation(owner, executionOptions);

                    SqlExecutionStep liveStep = new SqlExecutionStep(owner, liveExecutionOptions, null, "Root", statement, null, null, null, DateTime.UtcNow, null, null, null, null, null);
                    liveStep.RowTap = Document?.GetRowTapForNextStatement(owner, liveExecutionOptions);
                    Document?.NotifyStatementStarted(owner, liveExecutionOptions, liveStep, statement, startMoment);

                    // A null yield falls through to the full fetch below.
                    YieldedResultSet? yieldedResults = connectionManager.PassthroughSqlActionTableYield(owner, liveExecutionOptions, liveStep, statement, bindVariables, null, "itgenqtl275");

                    if (yieldedResults != null)
                    {
                      // Rows are pulled from this enumerator one at a time under the lock.
                      liveResultEnumerator = yieldedResults.SelectManyParallel(owner, liveExecutionOptions, null, YieldedResultSet.Shuffle, "ExecuteStatement", 50, 500).GetEnumerator();

                      // An empty ResultSet that the pulls fill; cell requests read from its Data
                      // list.
                      SqlResults = new ResultSet(owner, executionOptions, connectionManager, "itgenqtl275", QueryTreeType.Select, yieldedResults.Fields, new List<ISparseArray>(50), yieldedResults.AuditInformation);

                      // The first 50 rows are read right here so the grid has something to show;
                      // when more may follow, the background read-ahead takes over.
                      isFetchingMore = FetchMoreOutOfGridPull(owner, liveExecutionOptions, LIVE_NIBBLE_ROWS);
                      resultsRead = SqlResults.Data.Count;
                      NotifyGridRowCount(owner, executionOptions);

                      if (isFetchingMore)
                      {
                        StartLiveTailReadAhead(owner, liveExecutionOptions);
                      }

                      owner.Trace(
                        executionOptions,
                        isFetchingMore
                          ? String.Format("Read the first {0:N0} rows of the statement; more may follow as the grid scrolls.", resultsRead)
                          : String.Format("Read all {0:N0} rows of the statement in the first step; nothing more to fetch.", resultsRead),
                        "itgenqtl276",
                        optionalAdditionalNumericValue1: resultsRead);

                      UpdateFetchingStatus(owner, executionOptions);

                      // In the streamed path the end of the statement is reported when the
                      // enumeration ends or fetching stops, and no history entry is written.
                      resultsStreamed = true;
                      isStreaming = true;
                    }
                  }
                  catch (Exception streamingException)
                  {
                    // A failing start is reported with the extra-argument call and rethrown, so
                    // the outer catch adds its context.
                    Document?.NotifyStatementEnded(owner, executionOptions, false, streamingException.Message);
                    ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, streamingException, false, null, false);
                    throw;
                  }
                }

                // For a streamed select this covers only the first rows.
                statementExecutionTime = DateTime.UtcNow - startMoment;

                if (!resultsStreamed)
                {
                  sqlStatementShown = statement;
                  sqlStatementExecuted = statement;
                  startMoment = DateTime.UtcNow;

                  bool successful = false;
                  string? errorMessage = null;

                  // No history during a refresh; the entry written before execution has zero
                  // figures and is completed in the finally block.
                  if (!isRefreshFetchRequested & memorizeHistory)
                  {
                    SqlHistoryStore.Current.Memorize(owner, executionOptions, 0, 0, 0, 0, knownRowCount, 0, 0, startMoment, statement, null, successful, true, true);
                  }

                  SqlExecutionStep rootStep = new SqlExecutionStep(owner, executionOptions, null, "Root", sqlStatementExecuted, null, null, null, DateTime.UtcNow, null, null, null, null, null);
                  rootStep.RowTap = Document?.GetRowTapForNextStatement(owner, executionOptions);
                  Document?.NotifyStatementStarted(owner, executionOptions, rootStep, sqlStatementExecuted, startMoment);

                  try
                  {
                    try
                    {
                      IProviderManager tableProviderManager = DataContext.Current.GetConnectionManager(owner, executionOptions);
                      SqlResults = tableProviderManager.PassthroughSqlActionTable(owner, executionOptions, rootStep, sqlStatementExecuted, bindVariables, null, null);
                      successful = true;
                    }
                    catch (Exception executeException)
                    {
                      successful = false;
                      errorMessage = executeException.Message;
                      throw;
                    }
                  }
                  finally
                  {
                    statementExecutionTime = DateTime.UtcNow - startMoment;
                    DataContext.Current.GetConnectionManager(owner, executionOptions).FlushDbmsOutput(owner, executionOptions);
                    Document?.NotifyStatementEnded(owner, executionOptions, successful, errorMessage);

                    if (!isRefreshFetchRequested & memorizeHistory)
                    {
                      var (cpuMs, ioMs, sleepMs, roundTrips, partitions) = SumSessionGalvodor(SqlResults?.AuditInformation.SqlExecutionSteps.GetLoggedSessionGalvodorInTreeForRead(owner, executionOptions));
                      long rowCount = SqlResults?.Data?.Count ?? 0;

                      SqlHistoryStore.Current.Memorize(owner, executionOptions, (long?)statementExecutionTime?.TotalMilliseconds, cpuMs, ioMs, sleepMs, rowCount, roundTrips, partitions, startMoment, statement, null, successful, true, false);
                    }
                  }

                  // A full fetch makes the known count exact: e.g. 1,234 rows set both
                  // knownRowCount and resultsRead to 1234.
                  if (SqlResults == null)
                  {
                    knownRowCount = 0;
                    resultsRead = 0;
                  }
                  else
                  {
                    knownRowCount = SqlResults?.Data?.Count ?? 0;
                    resultsRead = knownRowCount;
                  }

                  toolStripLabelRowsAffected = "{0:N0} {1}".FormatSafe(knownRowCount, DataContext.Current.Translations.fenladex_rows_affected);
                }

                statementExecution?.CloseThreadMeasurementsEarly(owner, executionOptions);

                // The counter is read after FetchResults bumped it, so if a newer run starts
                // before the UI callback runs, the callback only ends the pending grid update.
                long myGeneration = Interlocked.Read(ref resultFetchGeneration);

                this.Invoke(
                  owner,
                  executionOptions,
                  delegate()
                  {
                    if (Interlocked.Read(ref resultFetchGeneration) != myGeneration)
                    {
                      // A newer statement replaced these results.
                      ShowResults(owner, executionOptions);
                      return;
                    }

                    // Adds the columns and shows the known number of rows.
                    AdjustGridColumns(showResultsInGrid, columnsToHideInGrid);
                  });
              }

              if (showStatistics)
              {
                // Streamed results show the running count with "+", the others the final text
                // prepared above.
                if (isStreaming)
                {
                  UpdateFetchingStatus(owner, executionOptions);
                }
                else
                {
                  this.Invoke(
                    owner,
                    executionOptions,
                    delegate()
                    {
                      if (rowsAffectedToolStripStatusLabel != null)
                      {
                        rowsAffectedToolStripStatusLabel.Text = toolStripLabelRowsAffected;

                        if (String.IsNullOrEmpty(toolStripLabelRowsAffected))
                        {
                          rowsAffectedToolStripStatusLabel.BorderSides = ToolStripStatusLabelBorderSides.None;
                          return;
                        }

                        rowsAffectedToolStripStatusLabel.BorderSides = ToolStripStatusLabelBorderSides.Right;
                      }
                    });
                }
              }

              // Remembered for the local query processor on the next run.
              lastEvaluatedStatement = statement;
              lastOriginalStatement = originalStatement;

              // Actions pass no result set, only the affected count.
              session?.EndStatement(owner, executionOptions, statementExecution, isDmlStatement ? null : SqlResults, rowsAffected);
            }

            if (showStatistics)
            {
              this.Invoke(
                owner,
                executionOptions,
                delegate()
                {
                  if (executionTimeToolStripStatusLabel != null)
                  {
                    // An empty duration clears the label and drops its border.
                    executionTimeToolStripStatusLabel.Text = statementExecutionTime.HasValue ? ProgressWriter.FormatDuration(owner, executionOptions, statementExecutionTime.Value.TotalMilliseconds) : string.Empty;

                    if (!statementExecutionTime.HasValue)
                    {
                      executionTimeToolStripStatusLabel.BorderSides = ToolStripStatusLabelBorderSides.None;
                      return;
                    }

                    executionTimeToolStripStatusLabel.BorderSides = ToolStripStatusLabelBorderSides.Right;
                  }
                });
            }

            lastStatement = statement;
          }
        }
        else if (!isRefreshFetchRequested)
        {
          throw new ValidationException(
            owner,
            executionOptions,
            "itgenqtl011",
            DataContext.Current.Translations.fenladex_no_sql_query_supplied);
        }
      }
      catch (Exception exceptioninfo)
      {
        // The script session records the failure; then the statement, binds and flags are attached
        // to the exception, which is rethrown.
        ScriptExecutionSession? currentSession = ScriptExecutionSession.Current;
        currentSession?.EndStatementFailed(owner, executionOptions, currentSession.CurrentStatement, exceptioninfo);

        exceptioninfo.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-query-tool-execute-statement", statement);
        exceptioninfo.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-sql-statement", statement);
        exceptioninfo.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-query-tool-execute-bind-variables", bindVariables?.ToString());
        exceptioninfo.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-sql-parameters", bindVariables?.ToString());
        exceptioninfo.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-query-tool-execute-show-results-in-grid", showResultsInGrid);
        exceptioninfo.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-query-tool-execute-show-statistics", showStatistics);
        exceptioninfo.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-query-tool-execute-memorize-history", memorizeHistory);
        exceptioninfo.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-query-tool-execute-allow-paging", allowPaging);

        throw;
      }
      finally
      {
        // Only a notifier created by this call is disposed here, together with its abort scope.
        if (ownsNotifier)
        {
          abortScope?.Dispose();
          notifier?.Dispose();
        }

        // Ends any grid update left pending, on every path.
        ShowResults(owner, executionOptions);
      }
    }

    /// <summary>
    /// Adds the columns to the grid and shows the known rows.
    /// </summary>
    /// <param name="showResultsInGrid">Should results be shown in the grid?</param>
    /// <param name="columnsToHideInGrid">Columns to hide; may be null.</param>
    private void AdjustGridColumns(
      Boolean showResultsInGrid,
      string[]? columnsToHideInGrid)
    {
      try
      {
        List<string> hiddenColumns = columnsToHideInGrid != null
          ? new List<string>(columnsToHideInGrid)
          : new List<string>();

        // Hiding empty columns scans the rows present, so for a streamed result only the rows read
        // so far count; a column whose position no row uses is hidden.
        if (hideEmptyColumns && SqlResults != null)
        {
          HashSet<int> usedPositions = new HashSet<int>(SqlResults.Data.SelectMany(row => row.GetUsedPositions()).Distinct());

          foreach (DatabaseColumn field in SqlResults.Fields)
          {
            if (!usedPositions.Contains(field.Position))
            {
              hiddenColumns.Add(field.Name);
            }
          }
        }

        if (showResultsInGrid)
        {
          // Also assigns columnPositionLookup through the out parameter, which is why cell
          // requests copy the reference before reading it.
          UltraGridExtensionMethods.AddColumnsToDataGrid(ownerClass, executionOptionsClass, uds.Band.Columns, SqlResults, out columnPositionLookup, hiddenColumns.ToArray(), null);
        }

        // Setting zero first and then the real count restarts the rows from scratch.
        uds.Rows.SetCount(0);
        uds.Rows.SetCount((int)knownRowCount);

        // The refresh flag ends here, once the grid shows the refreshed results.
        if (isRefreshFetchRequested)
        {
          isRefreshFetchRequested = false;
        }

        if (showResultsInGrid)
        {
          resultsGrid.Configure(ownerClass, executionOptionsClass, this, null, null, false, true, ExportSettingColumns, null, null);
          resultsGrid.DataBind();
          resultsGrid.DisplayLayout.PerformAutoResizeColumns(false, PerformAutoSizeType.None);
        }
      }
      finally
      {
        // Ends the grid update begun by ClearGrid.
        ShowResults(ownerClass, executionOptionsClass);
      }
    }

    /// <summary>
    /// Execute all statements as a script.
    /// </summary>
    /// <param name="owner">Diagnostic information regarding the current Producer usage.</param>
    /// <param name="executionOptions">Optional execution options with regard to culture etc.</param>
    /// <param name="fileToRun">Optional file with the statements.</param>
    /// <param name="textToRun">Optional text with the statements.</param>
    /// <param name="showTimeMessageBox">Should a message with the outcome be shown?</param>
    /// <returns>True when all statements were run, else false.</returns>
    private bool ExecuteStatementsOnThread(
      GlobalState owner,
      ExecutionOptions executionOptions,
      string? fileToRun = null,
      string? textToRun = null,
      bool showTimeMessageBox = true)
    {
      owner.Trace(
        executionOptions,
        "Execute all statements as a script.",
        "itgenqtl260");

      // Reset before the script; each statement runs with paging off, so the grid holds full
      // results.
      isSelectsResults = false;
      Exception? oudException = null;

      DateTime durationFrom = DateTime.UtcNow;

      // The counters live in the user settings and restart at zero for each script.
      Producer.UserSettings.NumberOfStatementsExecuted = 0;
      Producer.UserSettings.NumberOfErrorsContinue = 0;
      Producer.UserSettings.NumberOfErrorsIgnored = 0;
      Producer.UserSettings.NumberOfErrorsDefaulted = 0;

      int numberOfStatements = 0;

      List<Exception> errors = new List<Exception>();

      try
      {
        var noExplicitBindsPerRun = new ParameterList();

        string? contentsToRun = null;

        if (!String.IsNullOrEmpty(fileToRun))
        {
          // A file is read with shared read access, with the retry arguments passed as they stand.
          contentsToRun = FileBasicUtility.ReadAllTextFromFile(owner, executionOptions, fileToRun, FileShare.Read, null, false, 3, 250, 100, false, true);
        }
        else if (!String.IsNullOrEmpty(textToRun))
        {
          contentsToRun = textToRun;
        }
        else
        {
          // The editor is read on the UI thread; the selection wins, and the whole editor text is
          // the fallback.
          contentsToRun = this.Invoke(owner, executionOptions, GetEditorSelectedText);

          if (String.IsNullOrEmpty(contentsToRun))
          {
            contentsToRun = this.Invoke(owner, executionOptions, GetEditorText);
          }
        }

        // Statements are split with their line numbers and keyed by line, so each can be scrolled
        // to and reported by its line.
        Dictionary<int, string> statementsIndexed = SqlUtility.SplitTextInSqlStatementsWithLineNumbers(contentsToRun, 2)
          .Select((s, i) => new { Statement = s.Item1, Index = s.Item2 })
          .ToDictionarySafe(
            owner,
            executionOptions,
            aq => aq.Index,
            st => st.Statement
          );

        // The line count caps the scroll target below.
        int lineCounter = this.Invoke(owner, executionOptions, () => this.GetEditorLineCount());

        numberOfStatements = statementsIndexed.Count;

        owner.Trace(
          executionOptions,
          String.Format("Execute {0:N0} statements.", numberOfStatements),
          "itgenqtl261",
          optionalAdditionalNumericValue1: numberOfStatements);

        var errorsStatements = new List<Exception>();
        string targetForLog = String.IsNullOrEmpty(fileToRun) ? "INTERACTIVE" : "FILE";

        // One notifier, abort scope and script session span all statements, so a single stop
        // aborts the rest of the script.
        using (IProgressNotifier progressNotifier = GetProgressNotifier())
        using (QueryAbortScope abortScope = QueryAbortScope.BeginOnCopy(owner, executionOptions, progressNotifier))
        using (ScriptExecutionSessionScope scriptScope = new ScriptExecutionSessionScope(owner, abortScope.ExecutionOptions, fileToRun, targetForLog))
        {
          foreach (var kvp in statementsIndexed)
          {
            int statementLine = kvp.Key;
            int lineThatShouldBeVisible = Math.Min(statementLine + 5, lineCounter);

            // BeginInvoke does not wait for the editor to scroll.
            this.BeginInvoke(new Action(() =>
            {
              Document.EnsureLineVisibleInEditor(lineThatShouldBeVisible);
            }));

            var statement = kvp.Value;

            owner.Trace(
              executionOptions,
              String.Format("Execute statement #{0:N0}.", Producer.UserSettings.NumberOfStatementsExecuted),
              "itgenqtl262",
              optionalAdditionalNumericValue1: Producer.UserSettings.NumberOfStatementsExecuted);

            try
            {
              try
              {
                // Runs with the shared notifier, no binds and paging off.
                ExecuteStatement(owner, abortScope.ExecutionOptions, progressNotifier, statement, noExplicitBindsPerRun, true, true, true, false);
              }
              finally
              {
                // Counted even when it fails, so the count includes the failing statement.
                Producer.UserSettings.NumberOfStatementsExecuted++;
              }
            }
            catch (ThreadAbortException)
            {
              // Aborts and cancellations end the whole script.
              throw;
            }
            catch (Exception exception) when (ErrorConstants.IsCancellationException(owner, executionOptions, exception))
            {
              // User cancelled the statement; the script is aborted too.
              //
              throw;
            }
            catch (Exception exceptioninfo)
            {
              // Other failures are collected; the message gives the 1-based statement number, the
              // flattened text and the line as statementLine + 1.
              progressNotifier.Hide(owner, executionOptions);

              errors.Add(exceptioninfo);

              var onErrorBehavior = LocalQueryProcessor.Current.OnErrorBehavior;

              Exception comprehensibleException =
                new ValidationException(
                  owner,
                  executionOptions,
                  "itgenqtl056",
                  DataContext.Current.Translations.fenladex_qtl056_user_message_par3.FormatSafe(
                    Producer.UserSettings.NumberOfStatementsExecuted,
                    FlattenStatement(statement),
                    statementLine + 1),
                  null,
                  null,
                  null,
                  exceptioninfo,
                  true);

              // With an error behaviour of Continue or Ignore the error is kept for one combined
              // report at the end and counted; otherwise it is reported right away.
              if (onErrorBehavior != null
                  && (onErrorBehavior.ScriptingLanguageNextStep == ScriptingLanguageNextStep.Continue
                      || onErrorBehavior.ScriptingLanguageNextStep == ScriptingLanguageNextStep.Ignore))
              {
                errorsStatements.Add(comprehensibleException);

                if (onErrorBehavior.ScriptingLanguageNextStep == ScriptingLanguageNextStep.Continue)
                {
                  Producer.UserSettings.NumberOfErrorsContinue++;
                }
                else
                {
                  Producer.UserSettings.NumberOfErrorsIgnored++;
                }
              }
              else
              {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, comprehensibleException);
              }

              this.BeginInvoke(new Action(() =>
              {
                // The editor jumps to the failing statement.
                Document.GoToLineInEditor(statementLine);
              }));

              // When statements remain, Continue or Ignore go on without asking; otherwise the
              // user is asked, with Yes as default, and No stops the script.
              if (Producer.UserSettings.NumberOfStatementsExecuted != numberOfStatements)
              {
                QuestionResult? answer;

                if (onErrorBehavior != null
                    && (onErrorBehavior.ScriptingLanguageNextStep == ScriptingLanguageNextStep.Continue
                        || onErrorBehavior.ScriptingLanguageNextStep == ScriptingLanguageNextStep.Ignore))
                {
                  // Just continue
                  answer = QuestionResult.Yes;
                }
                else
                {
                  answer = GenericUIHelper.AskQuestionYesNo(
                        owner,
                        executionOptions,
                        null,
                        DataContext.Current.Translations.fenladex_continue_rest_stmts,
                        null,
                        null,
                        MessageType.Question,
                        QuestionResult.Yes,
                        "itgenqtl020");
                }

                // Stopping returns false and skips the summary message.
                if (answer.GetValueOrDefault() == QuestionResult.No)
                {
                  try
                  {
                    ShowResults(owner, executionOptions);
                  }
                  catch (Exception x)
                  {
                    ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, x, false, null, false);
                  }

                  progressNotifier.Hide(owner, executionOptions);

                  return false;
                }
              }
              else
              {
                // A failure in the last statement also returns false without a summary.
                try
                {
                  ShowResults(owner, executionOptions);
                }
                catch (Exception x)
                {
                  ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, x, false, null, false);
                }

                progressNotifier.Hide(owner, executionOptions);

                return false;
              }

              // The progress display hidden for the error comes back for the next statement.
              progressNotifier.Show(owner, executionOptions, true);
            }
          }

          progressNotifier.Hide(owner, executionOptions);
        }

        // The errors kept under Continue or Ignore are combined into one report.
        if (errorsStatements.Any())
        {
          var normalized = ErrorConstants.SimplifyAggregateExceptions(owner, executionOptions, errorsStatements);

          if (normalized != null)
          {
            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, normalized);
          }
        }
      }
      catch (ThreadAbortException)
      {
        // Thread abort exception is normal behaviour.
        //
        owner.Trace(
          executionOptions,
          "Execute all statements was aborted. Silently ignoring.",
          "itgenqtl263");

        try
        {
          ShowResults(owner, executionOptions);
        }
        catch (Exception x)
        {
          ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, x, false, null, false);
        }

        return false;
      }
      catch (Exception exceptioninfo) when (ErrorConstants.IsCancellationException(owner, executionOptions, exceptioninfo))
      {
        // User cancelled the script (e.g., the stop button).
        //
        owner.Trace(
          executionOptions,
          "Execute all statements was cancelled. Silently ignoring.",
          "itgenqtl267");

        try
        {
          ShowResults(owner, executionOptions);
        }
        catch (Exception x)
        {
          ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, x, false, null, false);
        }

        return false;
      }
      catch (Exception exceptioninfo)
      {
        try
        {
          ShowResults(owner, executionOptions);
        }
        catch (Exception x)
        {
          ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, x, false, null, false);
        }

        // Reported in the finally block, after the grid update has been ended.
        oudException = exceptioninfo;

        return false;
      }
      finally
      {
        if (oudException != null)
        {
          ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, oudException);
        }
      }

      TimeSpan duration = DateTime.UtcNow - durationFrom;

      // The summary depends on whether a file ran, on the error count (0, 1 or more) and on the
      // statement count (1 or more); from the editor, four statements with two errors give the
      // text coded itgenqtl109. For a file with one error the message type stays Information.
      if (showTimeMessageBox)
      {
        // Counts every error, including those continued or ignored.
        int numberOfErrors = errors.Count;

        String messageText;
        String messageCode;
        MessageType messageType;

        if (String.IsNullOrEmpty(fileToRun))
        {
          if (numberOfErrors == 0)
          {
            if (Producer.UserSettings.NumberOfStatementsExecuted == 1)
            {
              messageText = DataContext.Current.Translations.fenladex_qt_statement_exec_success_par1.FormatSafe(duration.TotalSeconds);
              messageCode = "itgenqtl181";
              messageType = MessageType.Information;
            }
            else
            {
              messageText = DataContext.Current.Translations.fenladex_qt_statements_exec_success_par2.FormatSafe(
                Producer.UserSettings.NumberOfStatementsExecuted,
                duration.TotalSeconds);

              messageCode = "itgenqtl105";
              messageType = MessageType.Information;
            }
          }
          else if (numberOfErrors == 1)
          {
            if (Producer.UserSettings.NumberOfStatementsExecuted == 1)
            {
              messageText = DataContext.Current.Translations.fenladex_qt_statement_exec_fail_par1.FormatSafe(duration.TotalSeconds);
              messageCode = "itgenqtl179";
              messageType = MessageType.Error;
            }
            else
            {
              messageText = DataContext.Current.Translations.fenladex_qt_statement_exec_fail_par2.FormatSafe(Producer.UserSettings.NumberOfStatementsExecuted, duration.TotalSeconds);
              messageCode = "itgenqtl182";
              messageType = MessageType.Error;
            }
          }
          else
          {
            messageText = DataContext.Current.Translations.fenladex_qt_statements_exec_fail_par3.FormatSafe(numberOfErrors, Producer.UserSettings.NumberOfStatementsExecuted, duration.TotalSeconds);
            messageCode = "itgenqtl109";
            messageType = MessageType.Error;
          }
        }
        else
        {
          if (numberOfErrors == 0)
          {
            if (Producer.UserSettings.NumberOfStatementsExecuted == 1)
            {
              messageText = DataContext.Current.Translations.fenladex_qt_statement_exec_success_par2.FormatSafe(fileToRun, duration.TotalSeconds);
              messageCode = "itgenqtl183";
              messageType = MessageType.Information;
            }
            else
            {
              messageText = DataContext.Current.Translations.fenladex_qt_statements_exec_success_par3.FormatSafe(fileToRun, Producer.UserSettings.NumberOfStatementsExecuted, duration.TotalSeconds);
              messageCode = "itgenqtl110";
              messageType = MessageType.Information;
            }
          }
          else if (numberOfErrors == 1)
          {
            if (Producer.UserSettings.NumberOfStatementsExecuted == 1)
            {
              messageText = DataContext.Current.Translations.fenladex_qt_statement_exec_success_par2b.FormatSafe(fileToRun, duration.TotalSeconds);
              messageCode = "itgenqtl184";
              messageType = MessageType.Information;
            }
            else
            {
              messageText = DataContext.Current.Translations.fenladex_qt_statement_exec_success_par3.FormatSafe(fileToRun, Producer.UserSettings.NumberOfStatementsExecuted, duration.TotalSeconds);
              messageCode = "itgenqtl180";
              messageType = MessageType.Information;
            }
          }
          else
          {
            if (Producer.UserSettings.NumberOfStatementsExecuted == 1)
            {
              messageText = DataContext.Current.Translations.fenladex_qt_statement_exec_fail_par3.FormatSafe(fileToRun, numberOfErrors, duration.TotalSeconds);
              messageCode = "itgenqtl185";
              messageType = MessageType.Error;
            }
            else
            {
              messageText = DataContext.Current.Translations.fenladex_qt_statements_exec_fail_par4.FormatSafe(fileToRun, numberOfErrors, Producer.UserSettings.NumberOfStatementsExecuted, duration.TotalSeconds);
              messageCode = "itgenqtl111";
              messageType = MessageType.Error;
            }
          }
        }

        ShowMessagingUtilityTimingMessage(owner, executionOptions, messageText, messageType, messageCode);
      }

      return true;
    }

    /// <summary>
    /// Shows the message with the outcome of a script.
    /// </summary>
    /// <param name="owner">Diagnostic information regarding the current Producer usage.</param>
    /// <param name="executionOptions">Optional execution options with regard to culture etc.</param>
    /// <param name="messageText">Human-readable message text.</param>
    /// <param name="messageType">Information, warning or error.</param>
    /// <param name="messageCode">Stable diagnostic code for this message.</param>
    private void ShowMessagingUtilityTimingMessage(
      GlobalState owner,
      ExecutionOptions executionOptions,
      string messageText,
      MessageType messageType,
      string messageCode)
    {
      // Posted to the UI thread without waiting when a handle exists; otherwise reported directly
      // on this thread.
      if (IsHandleCreated && !IsDisposed)
      {
        BeginInvoke(
          new Action(() =>
          {
            GenericUIHelper.ReportMessage(owner, executionOptions, null, messageText, null, null, messageType, messageCode);
          }));
      }
      else
      {
        GenericUIHelper.ReportMessage(owner, executionOptions, null, messageText, null, null, messageType, messageCode);
      }
    }

    /// <summary>
    /// Returns the progress notifier.
    /// </summary>
    /// <returns>Progress notifier.</returns>
    private IProgressNotifier GetProgressNotifier()
    {
      // The document itself serves as the progress notifier.
      return Document;
    }

    /// <summary>
    /// Applies a refresh that was requested before the window handle existed.
    /// </summary>
    private void Form_HandleCreated(object? sender, EventArgs e)
    {
      try
      {
        if (needsRefetch)
        {
          ApplyRefresh();
        }
      }
      catch (Exception exceptioninfo)
      {
        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exceptioninfo);
      }
    }

    /// <summary>
    /// Toggles the hiding of empty columns and rebuilds the grid while keeping the scroll position.
    /// </summary>
    private void ToolStripButtonHideEmptyRows_Click(object? sender, EventArgs e)
    {
      // Shares the gate with statement execution, so the columns are never rebuilt while results
      // are being produced.
      if (!TryBeginStatementExecution())
      {
        ownerClass.Trace(
          executionOptionsClass,
          "A statement or script is being executed on these results; the request to change the visibility of the empty columns is dropped.",
          "itgenqtl282");

        return;
      }

      try
      {
        hideEmptyColumns = !hideEmptyColumns;

        // Remember the scroll position and active row spanning the replacement of the columns and rows.
        //
        int? savedFirstRow = resultsGrid.ActiveRowScrollRegion?.FirstRow?.Index;
        int? savedActiveRow = resultsGrid.ActiveRow?.Index;

        // ClearGrid starts a grid update and empties the columns; AdjustGridColumns rebuilds them
        // with the new setting and ends the update.
        ClearGrid();

        AdjustGridColumns(
          true,
          null);

        // Only restore when still within range.
        //
        if (savedActiveRow != null && savedActiveRow.Value >= 0 && savedActiveRow.Value < resultsGrid.Rows.Count)
        {
          resultsGrid.ActiveRow = resultsGrid.Rows[savedActiveRow.Value];
        }

        if (savedFirstRow != null && resultsGrid.ActiveRowScrollRegion != null && savedFirstRow.Value >= 0 && savedFirstRow.Value < resultsGrid.Rows.Count)
        {
          resultsGrid.ActiveRowScrollRegion.FirstRow = resultsGrid.Rows[savedFirstRow.Value];
        }

        // Change text.
        resultsToolStripButtonHideEmptyColumns.Text = hideEmptyColumns
          ? DataContext.Current.Translations.fenladex_show_empty_columns
          : DataContext.Current.Translations.fenladex_hide_empty_columns;

        // Change state.
        resultsToolStripButtonHideEmptyColumns.Checked = hideEmptyColumns;
      }
      catch (Exception exceptioninfo)
      {
        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exceptioninfo);
      }
      finally
      {
        // Ends any pending update and releases the gate even when rebuilding failed.
        ShowResults(ownerClass, executionOptionsClass);

        EndStatementExecution();
      }
    }

    /// <summary>
    /// The container of the components (data source, menus, timers) that InitializeComponent creates.
    /// </summary>
    private System.ComponentModel.IContainer components = new System.ComponentModel.Container();

    private void InitializeComponent()
    {
      this.statusStrip = new System.Windows.Forms.StatusStrip();
      this.rowsAffectedToolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
      this.executionTimeToolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
      this.uds = new Infragistics.Win.UltraWinDataSource.UltraDataSource(this.components);
      this.resultsGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
      this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.copyToolStripContextMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
      this.resultsToolStripContainer = new System.Windows.Forms.ToolStripContainer();
      this.resultsToolStrip = new System.Windows.Forms.ToolStrip();
      this.resultsToolStripContainer.ContentPanel.SuspendLayout();
      this.resultsToolStripContainer.TopToolStripPanel.SuspendLayout();
      this.resultsToolStripContainer.SuspendLayout();
      this.contextMenuStrip1.SuspendLayout();
      this.statusStrip.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.uds)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.resultsGrid)).BeginInit();
      // 
      // uds
      // 
      this.uds.AllowAdd = false;
      this.uds.AllowDelete = false;
      // 
      // contextMenuStrip1
      // 
      this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.copyToolStripContextMenuItem1 });
      this.contextMenuStrip1.Name = "contextMenuStrip1";
      this.contextMenuStrip1.Size = new System.Drawing.Size(159, 26);
      // 
      // copyToolStripContextMenuItem1
      // 
      this.copyToolStripContextMenuItem1.Name = "copyToolStripContextMenuItem1";
      this.copyToolStripContextMenuItem1.Size = new System.Drawing.Size(158, 22);
      this.copyToolStripContextMenuItem1.Text = "{res:fenladex_copy}";
      this.copyToolStripContextMenuItem1.Click += new System.EventHandler(toolStripButtonCopy_Click);
      // 
      // resultsGrid
      // 
      this.resultsGrid.ContextMenuStrip = this.contextMenuStrip1;
      this.resultsGrid.DataMember = "Band 0";
      this.resultsGrid.DataSource = this.uds;
      this.resultsGrid.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
      this.resultsGrid.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
      this.resultsGrid.DisplayLayout.Override.AllowColSizing = Infragistics.Win.UltraWinGrid.AllowColSizing.Free;
      this.resultsGrid.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
      this.resultsGrid.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
      this.resultsGrid.DisplayLayout.Override.AllowRowSummaries = Infragistics.Win.UltraWinGrid.AllowRowSummaries.True;
      this.resultsGrid.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
      this.resultsGrid.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
      this.resultsGrid.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
      this.resultsGrid.DisplayLayout.Override.RowSelectorHeaderStyle = Infragistics.Win.UltraWinGrid.RowSelectorHeaderStyle.ColumnChooserButton;
      this.resultsGrid.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
      this.resultsGrid.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.Extended;
      this.resultsGrid.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.Extended;
      this.resultsGrid.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Extended;
      this.resultsGrid.DisplayLayout.UseFixedHeaders = true;
      this.resultsGrid.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
      this.resultsGrid.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
      this.resultsGrid.Dock = System.Windows.Forms.DockStyle.Fill;
      this.resultsGrid.Location = new System.Drawing.Point(0, 0);
      this.resultsGrid.Name = "resultsGrid";
      this.resultsGrid.Size = new System.Drawing.Size(1060, 260);
      this.resultsGrid.TabIndex = 0;
      this.resultsGrid.Text = "resultsGrid";
      this.resultsGrid.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(gr_InitializeLayout);
      this.resultsGrid.AfterSelectChange += new Infragistics.Win.UltraWinGrid.AfterSelectChangeEventHandler(resultsGrid_AfterSelectChange);
      // 
      // statusStrip
      // 
      this.statusStrip.Dock = System.Windows.Forms.DockStyle.None;
      this.statusStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Visible;
      this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.rowsAffectedToolStripStatusLabel, this.executionTimeToolStripStatusLabel });
      this.statusStrip.Location = new System.Drawing.Point(0, 0);
      this.statusStrip.Name = "statusStrip";
      this.statusStrip.Size = new System.Drawing.Size(1076, 22);
      this.statusStrip.TabIndex = 0;
      // 
      // rowsAffectedToolStripStatusLabel
      // 
      this.rowsAffectedToolStripStatusLabel.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.None;
      this.rowsAffectedToolStripStatusLabel.Name = "rowsAffectedToolStripStatusLabel";
      this.rowsAffectedToolStripStatusLabel.Size = new System.Drawing.Size(0, 17);
      this.rowsAffectedToolStripStatusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // executionTimeToolStripStatusLabel
      // 
      this.executionTimeToolStripStatusLabel.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.None;
      this.executionTimeToolStripStatusLabel.Name = "executionTimeToolStripStatusLabel";
      this.executionTimeToolStripStatusLabel.Size = new System.Drawing.Size(4, 17);
      this.executionTimeToolStripStatusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // resultsToolStrip
      // 
      this.resultsToolStrip.Dock = System.Windows.Forms.DockStyle.None;
      this.resultsToolStrip.Location = new System.Drawing.Point(3, 0);
      this.resultsToolStrip.Name = "resultsToolStrip1";
      this.resultsToolStrip.Stretch = true;
      this.resultsToolStrip.Size = new System.Drawing.Size(111, 25);
      this.resultsToolStrip.TabIndex = 0;
      // 
      // resultsToolStripContainer
      // 
      this.resultsToolStripContainer.BottomToolStripPanel.Controls.Add(this.statusStrip);
      this.resultsToolStripContainer.ContentPanel.AutoScroll = true;
      this.resultsToolStripContainer.ContentPanel.Controls.Add(this.resultsGrid);
      this.resultsToolStripContainer.ContentPanel.Size = new System.Drawing.Size(1060, 260);
      this.resultsToolStripContainer.Dock = System.Windows.Forms.DockStyle.Fill;
      this.resultsToolStripContainer.Location = new System.Drawing.Point(3, 3);
      this.resultsToolStripContainer.Name = "resultsToolStripContainer";
      this.resultsToolStripContainer.Size = new System.Drawing.Size(1060, 285);
      this.resultsToolStripContainer.TabIndex = 0;
      this.resultsToolStripContainer.Text = "resultsToolStripContainer";
      this.resultsToolStripContainer.TopToolStripPanel.Controls.Add(this.resultsToolStrip);
      // 
      // QueryToolResults
      // 
      base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.resultsToolStripContainer);
      this.contextMenuStrip1.ResumeLayout(false);
      this.statusStrip.ResumeLayout(false);
      this.statusStrip.PerformLayout();
      this.resultsToolStripContainer.ContentPanel.ResumeLayout(false);
      this.resultsToolStripContainer.TopToolStripPanel.ResumeLayout(false);
      this.resultsToolStripContainer.TopToolStripPanel.PerformLayout();
      this.resultsToolStripContainer.ResumeLayout(false);
      this.resultsToolStripContainer.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.uds)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.resultsGrid)).EndInit();
    }

    /// <summary>
    /// Ends the grid update started when clearing the grid.
    /// </summary>
    private void EndGridUpdate()
    {
      // Pairs with the BeginUpdate in AdjustGridRows.
      if (testingBindingInProgress)
      {
        resultsGrid.EndUpdate();
        testingBindingInProgress = false;
      }
    }

    /// <summary>
    /// Stops the live result cursor of the previous statement.
    /// </summary>
    private void ClearDisplay()
    {
      // Incremented first, so every pending UI callback and cell request of the old run is ignored
      // from here on.
      Interlocked.Increment(ref resultFetchGeneration);
      // Stops the old read-ahead and any pull waiting on it.
      currentLiveCancellation?.Cancel();
      currentLiveCancellation?.Dispose();
      currentLiveCancellation = null;
      liveResultEnumerator?.Dispose();
      liveResultEnumerator = null;
      // The next run sets the fetching state again once it has streamed its first rows.
      isFetchingMore = false;
    }

    /// <summary>
    /// Prepares the grid for a new select shown in it.
    /// </summary>
    private void FetchResults()
    {
      // The old cursor is stopped before the grid is cleared, so no pull feeds rows into a grid
      // being emptied.
      ClearDisplay();
      ClearGrid();
    }

    /// <summary>
    /// Clears the columns and rows of the grid on the UI thread.
    /// </summary>
    private void ClearGrid()
    {
      // Runs AdjustGridRows on the UI thread.
      ShifIsNotOnThreadAndInvoke(ownerClass, executionOptionsClass, AdjustGridRows);
    }

    internal static String FlattenStatement(string statement)
    {
      // Splitting with a null separator splits on whitespace; empty entries are dropped and the
      // words joined with single spaces, so "select *\n   from t" gives "select * from t".
      String statementFlattened = String.Join(" ", statement.Split((Char[])null, StringSplitOptions.RemoveEmptyEntries));

      // Text longer than 80 characters keeps its first 77 characters plus "...", exactly 80 in
      // all.
      return statementFlattened.Length > MAX_FLATTENED_STATEMENT_LENGTH
        ? statementFlattened.Substring(0, MAX_FLATTENED_STATEMENT_LENGTH - 3) + "..."
        : statementFlattened;
    }

    /// <summary>
    /// Restores the layout captured on the first run and resizes the columns.
    /// </summary>
    private void defaultLayoutToolStripMenuItem_Click(object? sender, EventArgs e)
    {
      if (resultsGrid.Rows.Band.Columns.Count > 0)
      {
        resultsGrid.DisplayLayout.CopyFrom(gridFirstShow, LAYOUT_PROPERTY_CATEGORIES);
        resultsGrid.DisplayLayout.PerformAutoResizeColumns(false, PerformAutoSizeType.None);
      }
    }

    /// <summary>
    /// Saves the layout for the current set of column headers to the user layout directory.
    /// </summary>
    private void saveLayoutToolStripMenuItem_Click(object? sender, EventArgs e)
    {
      if (resultsGrid.Rows.Band.Columns.Count > 0)
      {
        resultsGrid.DisplayLayout.SaveAsXml(FileNameLayout(), LAYOUT_PROPERTY_CATEGORIES);
      }
    }

    /// <summary>
    /// Loads the saved layout for the current column headers.
    /// </summary>
    private void loadLayoutToolStripMenuItem_Click(object? sender, EventArgs e)
    {
      if (resultsGrid.Rows.Band.Columns.Count > 0)
      {
        String fileName = FileNameLayout();

        // Without a saved file for these headers, it falls back to the layout captured on the
        // first run.
        if (FileBasicUtility.CheckFileExists(ownerClass, executionOptionsClass, fileName, false))
        {
          resultsGrid.DisplayLayout.LoadFromXml(fileName, LAYOUT_PROPERTY_CATEGORIES);
        }
        else
        {
          resultsGrid.DisplayLayout.CopyFrom(gridFirstShow, LAYOUT_PROPERTY_CATEGORIES);
          resultsGrid.DisplayLayout.PerformAutoResizeColumns(false, PerformAutoSizeType.None);
        }
      }
    }

    /// <summary>
    /// Attaches the click handler of the hide-empty-columns button.
    /// </summary>
    private void AddHandlerToolStripMenuItemClick()
    {
      resultsToolStripButtonHideEmptyColumns.Click += ToolStripButtonHideEmptyRows_Click;
    }

    private void RemoveHandlerToolStripMenuItemClick()
    {
      resultsToolStripButtonHideEmptyColumns.Click -= ToolStripButtonHideEmptyRows_Click;
    }

    /// <summary>
    /// The button itself means refresh once.
    /// </summary>
    private void resultsBtnRefreshInterval_Click(object? sender, EventArgs e)
    {
      RefreshInterval = 0;
    }

    private void refreshMenuItem_Click(object? sender, EventArgs e)
    {
      // Only items that carry an int Tag change the interval.
      if (sender is ToolStripMenuItem item)
      {
        object tag = item.Tag;

        if (tag is int)
        {
          int interval = (int)tag;

          RefreshInterval = interval;
        }
      }
    }

    /// <summary>
    /// Called on the UI thread when the execution thread finished.
    /// </summary>
    /// <param name="successful">Whether the statement was executed successfully.</param>
    private void StatementIsExecutedAjax(bool successful)
    {
      // Only traces whether the grid holds select results.
      ownerClass.Trace(
        executionOptionsClass,
        String.Format("Grid contains SQL select results: {0}", isSelectsResults),
        "itgenqtl253");
    }

    /// <summary>
    /// Executes the statement again, repeating while a refetch was requested meanwhile.
    /// </summary>
    private void ExecuteWithLiveResults()
    {
      // needsRefetch is cleared before each run; if ApplyRefresh is called while this runs, it
      // finds the fetch worker busy and sets the flag again, and the loop runs once more.
      do
      {
        needsRefetch = false;
        // Makes the run take its statement from the history instead of the editor.
        isRefreshFetchRequested = true;
        IsRefreshing = true;
        this.ExecuteStatementUnderCursorOnThread(ownerClass, executionOptionsClass);
        IsRefreshing = false;

        if (needsRefetch)
        {
          ownerClass.Trace(
            executionOptionsClass,
            "{0} | {1} | {2}".FormatSafe(DateTime.UtcNow.ToString("hh:mm:ss.fff"), this.Name, "Needs refetch..."),
            "itgenqtl244");
        }
      }
      while (needsRefetch);
    }

    private void AdjustGridRows()
    {
      // The lookup is emptied together with the columns, so cell requests cannot map to positions
      // of the old columns.
      columnPositionLookup.Clear();
      // The update begun here stays open until EndGridUpdate, called through ShowResults after the
      // new columns are in.
      this.resultsGrid.BeginUpdate();
      testingBindingInProgress = true;

      DateTime moment = DateTime.UtcNow;
      // Clearing the columns is timed and written to the trace.
      uds.Band.Columns.Clear();

      TimeSpan duration = DateTime.UtcNow - moment;

      DraritixTrace.WriteLine(
        ownerClass,
        executionOptionsClass,
        $"Clearing column list took {duration.TotalMilliseconds:N0} ms.",
        "itgenqtl259",
        null,
        null,
        duration.TotalMilliseconds);

      uds.Rows.SetCount(0);
    }

    /// <summary>
    /// These editor accessors are passed to Invoke by the script runner so the editor is read on
    /// the UI thread.
    /// </summary>
    private string? GetEditorSelectedText()
    {
      return Document.GetEditorSelectedText();
    }

    private string? GetEditorText()
    {
      return Document.GetEditorText();
    }

    private int GetEditorLineCount()
    {
      return Document.GetEditorLineCount();
    }

    #endregion // Public
  }
}
