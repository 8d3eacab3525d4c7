namespace Draritix.Producer.Windows.Forms;

using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Sql;

public class QueryToolDocumentViewModel:
    ViewModelBase
  , IAvalonDockDocument
  , IAvalonDockPane
  , IProgressNotifier
  , IDisposable
{
    /// <summary>
    /// The sql editor helper in combination with this document.
    /// </summary>
    DrabeDexEditorHelper                    _sqlEditorHelper = null;

    /// <summary>
    /// The results helper in combination with this document.
    /// </summary>
    DrabeDexResultsHelper                   _sqlResultsHelper = null;
    /// <summary>
    /// The DBMS output helper in combination with this document.
    /// </summary>
    DrabeDexDbmsOutputHelper                _sqlDbmsOutputHelper = null;
    /// <summary>
    /// The trace helper in combination with this document.
    /// </summary>
    DrabeDexTraceHelper                     _sqlTraceHelper = null;

    /// <summary>
    /// The progress helper in combination with this document.
    /// </summary>
    DrabeDexProgressHelper                  _sqlProgressHelper = null;

    /// <summary>
    /// The results view model.
    /// </summary>
    QueryToolResultsViewModel           resultsViewModel = null;

    /// <summary>
    /// The dbms output view model.
    /// </summary>
    QueryToolDbmsOutputViewModel        dbmsOutputViewModel = null;

    /// <summary>
    /// The progress view model.
    /// </summary>
    QueryToolProgressViewModel          progressViewModel = null;

    /// <summary>
    /// The trace view model.
    /// </summary>
    QueryToolTraceViewModel             traceViewModel = null;

    /// <summary>
    /// Interval timer for count of elapsed time.
    /// </summary>
    System.Timers.Timer                 countTimer;

    /// <summary>
    /// Pausing timer?
    /// </summary>
    bool                                countTimerPausing;
    /// <summary>
    /// Pausing synchronization.
    /// </summary>
    private Object                      countTimerSyncRoot = new();
    private readonly CancellationTokenSource
        _shutdownCts =
            CancellationTokenSource
                .CreateLinkedTokenSource(
                    BaseSystemHelper.ShutdownToken
                );

    /// <summary>
    /// Default interval of timer for elapsed time counting.
    /// </summary>
    private const int                   TIMER_TICK_MILLIGSEC_DEFAULT =   5000;

    /// <summary>
    /// Very fast interval of timer for elapsed time counting.
    /// </summary>
    private const int                   TIMER_TICK_MILLIGSEC_VERYFAST =   50;

    /// <summary>
    /// Amount of document instance identifiers.
    /// </summary>
    static int                          objectIdCounter;

    /// <summary>
    /// Life-time indentifier of this document instance. Not shown in the user-interface or saved.
    /// </summary>
    readonly int                        objectId;

    /// <summary>
    /// Title of the document; containing the newly created name and the file name of the document if specific.
    /// </summary>
    public static readonly DependencyProperty           TitleProperty
        =
            DependencyProperty
                .Register(
                    "Title"
                  , typeof(String)
                  , typeof(QueryToolDocumentViewModel)
                  ,
                    new PropertyMetadata(null, new PropertyChangedCallback(Title_PropertyChanged))
                        );

    /// <summary>
    /// Title of the document; containing a star behind the name if it has been changed since last save.
    /// </summary>
    public static readonly DependencyProperty           TitleWithChangeIndicatorProperty
        =
            DependencyProperty
                .Register(
                    "TitleWithChangeIndicator"
                  , typeof(String)
                  , typeof(QueryToolDocumentViewModel)
                    );

    /// <summary>
    /// File path of the document.
    /// </summary>
    public static readonly DependencyProperty           FilePathProperty
        =
            DependencyProperty
                .Register(
                    "FilePath"
                  , typeof(String)
                  , typeof(QueryToolDocumentViewModel)
                    );

    /// <summary>
    /// Indicator if the SQL code in the editor has been saved.
    /// </summary>
    public static readonly DependencyProperty           HasChangedProperty =
        DependencyProperty
            .Register(
                "HasChanged"
              , typeof(bool)
              , typeof(QueryToolDocumentViewModel)
              ,
                new PropertyMetadata
                    (false
                   , new PropertyChangedCallback(HasChanged_PropertyChanged)
                    )
            );

    /// <summary>
    /// Indicator if there is code executed in this document; false when nothing runs in this document.
    /// </summary>
    public static readonly DependencyProperty           IsExecutingProperty
        =
            DependencyProperty
                .Register(
                    "IsExecuting"
                  , typeof(Boolean)
                  , typeof(QueryToolDocumentViewModel)
                  ,
                    new PropertyMetadata
                        (
                            false
                          , new PropertyChangedCallback(IsExecuting_PropertyChanged)
                        )
                    );

    /// <summary>
    /// Bindable list of windows / browser styled tabs for results.
    /// </summary>
    public static readonly DependencyProperty
        ToolPanesProperty
            =
                DependencyProperty
                    .Register
                        (
                            "ToolPanes"
                          , typeof(System.Collections.ObjectModel.ObservableCollection<QueryToolToolPaneViewModel>)
                          , typeof(QueryToolDocumentViewModel)
                        );

    /// <summary>
    /// Indicator to show progress.
    /// </summary>
    public static readonly DependencyProperty
        ShowProgressProperty =
            DependencyProperty
                .Register("ShowProgress"
                         , typeof(Boolean)
                         , typeof(QueryToolDocumentViewModel)
                         );

    /// <summary>
    /// Actual progress text to show.
    /// </summary>
    public static readonly DependencyProperty
        ProgressTextProperty =
            DependencyProperty
                .Register
                    ("ProgressText"
                   , typeof(String)
                   , typeof(QueryToolDocumentViewModel)
                );

    /// <summary>
    /// Actual progress details to show.
    /// </summary>
    public static readonly DependencyProperty
        ProgressDetailsProperty =
            DependencyProperty
                .Register
                    ("ProgressDetails"
                   , typeof(String)
                   , typeof(QueryToolDocumentViewModel)
                );

    /// <summary>
    /// Actual progress timing to show.
    /// </summary>
    public static readonly DependencyProperty
        ProgressTimingProperty =
            DependencyProperty
                .Register
                    ("ProgressTiming"
                   , typeof(String)
                   , typeof(QueryToolDocumentViewModel)
                );

    /// <summary>
    /// Tooltip filepath of document.
    /// </summary>
    public static readonly DependencyProperty
        DocumentFilePathProperty =
            DependencyProperty
                .Register
                    ("DocumentFilePath"
                   , typeof(String)
                   , typeof(QueryToolDocumentViewModel)
                   ,
                        new PropertyMetadata(null, new PropertyChangedCallback(DocumentFilePath_PropertyChanged))
                );

    /// <summary>
    /// Hint text of the document, shown in the tooltip.
    /// </summary>
    public static readonly DependencyProperty
        HintProperty =
            DependencyProperty
                .Register
                    ("Hint"
                   , typeof(String)
                   , typeof(QueryToolDocumentViewModel)
                   ,
                        new PropertyMetadata(null, new PropertyChangedCallback(Hint_PropertyChanged))
                    );

    /// <summary>
    /// Document specific tooltip.
    /// </summary>
    public static readonly DependencyProperty
        DocumentTooltipProperty =
            DependencyProperty
                .Register
                    ("DocumentTooltip"
                   , typeof(String)
                   , typeof(QueryToolDocumentViewModel)
                   );

    /// <summary>
    /// Lexer language used for syntax highlighting in the editor.
    /// </summary>
    public static readonly DependencyProperty LexerLanguageProperty =
        DependencyProperty.Register(
        "LexerLanguage"
      , typeof(String)
      , typeof(QueryToolDocumentViewModel)
      , new PropertyMetadata(new PropertyChangedCallback(LexerLanguage_PropertyChanged))
    );

    /// <summary>
    /// Generic constructor of a document. Is wrapped by more specific document creating methods; see e.g. New and FromFile.
    /// </summary>
    /// <param name="owner">The inherited global state.</param>
    /// <param name="executionOptions">The execution options.</param>
    /// <param name="title">The title of the document; is shown as tab text and translated to the tile of the window instance when it is detached.</param>
    /// <param name="content">The SQL code in the document.</param>
    /// <param name="path">The file name of the document; empty when this is new.</param>
    /// <param name="hasChanged">True when the document was not opened from or saved to a file.</param>
    private QueryToolDocumentViewModel(
        GlobalState owner
      , ExecutionOptions executionOptions
      , string title
      , string content
      , string path
      , bool hasChanged
        )
        :
        base(owner, executionOptions)
    {
        // Interlocked makes the identifiers unique across threads; the first document gets 1.
        objectId = Interlocked.Increment(ref objectIdCounter);

        Title = title;
        Content = content;
        // saveContent is the baseline for change detection. Null from New or from a missing file
        // counts the same as empty text.
        saveContent = content;

        FilePath = path;

        // Setting HasChanged fires HasChanged_PropertyChanged, which rebuilds
        // TitleWithChangeIndicator from the Title set above. Keep Title before this.
        HasChanged = hasChanged;

        // An unsaved document shows a translated placeholder as its path instead of an empty
        // tooltip.
        if (String.IsNullOrEmpty(path))
        {
            DocumentFilePath =
                DataContext
                    .Current
                    .Translations
                    .fenladex_unsaved_document;
        }
        else
        {
            DocumentFilePath = path;
        }

        string lexerLanguage;

        // The lexer is chosen from the file extension without its dot, for example "sql" from
        // "a.sql". A null path gives a null extension, and an unknown or missing extension falls
        // back to the SQL lexer.
        if (LexerSettings
                .TryGetLexerFromExtension(
                    owner
                  , executionOptions
                  , Path
                        .GetExtension(path)
                        ?.TrimStart(['.'])
                  , out LexerSetting lexerSetting
                ))
        {
            lexerLanguage = lexerSetting.Code;
        }
        else
        {
            lexerLanguage = LexerSettings.Sql.Code;
        }

        // The editor helper is not attached yet, so the property callback cannot apply the lexer
        // now. SetSqlEditorHelper applies it later.
        LexerLanguage = lexerLanguage;

        // The panes are added in a fixed order: results, DBMS output, progress, trace. The tabs
        // bound to ToolPanes follow this order.
        ToolPanes = [];

        resultsViewModel = new QueryToolResultsViewModel(Owner, executionOptions, this);
        ToolPanes.Add(resultsViewModel);

        dbmsOutputViewModel =
            new QueryToolDbmsOutputViewModel(Owner, executionOptions, this);
        ToolPanes.Add(dbmsOutputViewModel);

        progressViewModel =
            new QueryToolProgressViewModel(Owner, executionOptions, this);
        ToolPanes.Add(progressViewModel);

        traceViewModel =
            new QueryToolTraceViewModel(Owner, executionOptions, this);
        ToolPanes.Add(traceViewModel);

        // The lock guards the timer against the Elapsed handler, which System.Timers.Timer raises
        // on a thread-pool thread.
        lock (countTimerSyncRoot)
        {
            // Do not start automatically.
            countTimer = new System.Timers.Timer();
            countTimerPausing = false;
            // Starting interval is TIMER_TICK_MILLIGSEC_VERYFAST / 2 = 25 ms, so the elapsed time
            // shows almost at once. countTimer_Tick slows it as the run gets longer.
            countTimer.Interval = TIMER_TICK_MILLIGSEC_VERYFAST / 2;
        }
    }

    /// <summary>
    /// Life-time indentifier of this document instance.
    /// </summary>
    public int ObjectId => objectId;

    /// <summary>
    /// SQL code is taken from a file on disk.
    /// </summary>
    /// <param name="owner">The inherited global state.</param>
    /// <param name="executionOptions">The execution options.</param>
    /// <param name="path">The path of the file with SQL statements.</param>
    /// <returns></returns>
    public static QueryToolDocumentViewModel FromFile(GlobalState owner, ExecutionOptions executionOptions, string path)
    {
        DraritixTrace
            .WriteLine
            (
                owner
              , executionOptions
              , $"Load from file '{path}'."
              , "itgenqtl238"
              , loggingLevel: LoggingLevel.Warning
            );

        var title = Path.GetFileName(path);

        string content;
        bool hasChanged;

        if (FileBasicUtility
            .CheckFileExists
                (
                    owner
                  , executionOptions
                  , path
                        ))
        {
            content =
                FileBasicUtility
                    .ReadAllTextFromFile
                        (
                            owner
                          , executionOptions
                          , path
                                );
            // Text read from disk matches the file, so the document starts unchanged.
            hasChanged = false;
        }
        else
        {
            // A path that does not exist opens an empty document marked changed. The first save
            // then creates the file.
            content =
                null;
            hasChanged =
                true;
        }

        return new QueryToolDocumentViewModel(owner, executionOptions, title, content, path, hasChanged);
    }

    /// <summary>
    /// Creates a new document with title and optional contents.
    /// </summary>
    /// <param name="owner">The inherited global state.</param>
    /// <param name="executionOptions">The execution options.</param>
    /// <param name="title">The title of the new document in the window.</param>
    /// <param name="documentSourceCode">Optional as-is content of the document, e.g. SQL queries.</param>
    /// <returns></returns>
    public static QueryToolDocumentViewModel New
    (
      GlobalState owner
    , ExecutionOptions executionOptions
    , string title
    , string documentSourceCode
    )
    {
        // A new document counts as changed only when it has initial text, so an empty new document
        // closes without a save prompt.
        var anyContent = !String.IsNullOrEmpty(documentSourceCode);

        // The content goes to the property initializer, not the constructor, so saveContent stays
        // null. Any supplied text therefore differs from the baseline and stays marked as changed.
        var document = new QueryToolDocumentViewModel(owner, executionOptions, title, null, null, anyContent)
                           {
                               Content = documentSourceCode
                           };

        return document;
    }

    /// <summary>
    /// Title of the document; containing the newly created name and the file name of the document if specific.
    /// </summary>
    public String Title
    {
        get
        {
            return GetValue<String>(TitleProperty);
        }
        set
        {
            SetValue<String>(TitleProperty
                    , value
            );
        }
    }

    /// <summary>
    /// Title of the document; containing a star behind the name if it has been changed since last save.
    /// </summary>
    public String TitleWithChangeIndicator
    {
        get
        {
            return GetValue<String>(TitleWithChangeIndicatorProperty);
        }
        private set
        {
            SetValue<String>(TitleWithChangeIndicatorProperty
                    , value
            );
        }
    }

    /// <summary>
    /// File path of the document.
    /// </summary>
    public String FilePath
    {
        get
        {
            return GetValue<String>(FilePathProperty);
        }
        set
        {
            SetValue<String>(FilePathProperty
                    , value
            );
        }
    }

    /// <summary>
    /// Indicator if the SQL code in the editor has been saved.
    /// </summary>
    public bool HasChanged
    {
        get
        {
            return GetValue<bool>(HasChangedProperty);
        }
        set
        {
            SetValue<bool>(HasChangedProperty
                    , value
            );
        }
    }

    /// <summary>
    /// Indicator if there is code executed in this document; false when nothing runs in this document.
    /// </summary>
    public Boolean IsExecuting
    {
        get
        {
            return GetValue<Boolean>(IsExecutingProperty);
        }
        set
        {
            SetValue<Boolean>(IsExecutingProperty
                    , value
            );
        }
    }

    /// <summary>
    /// Bindable list of windows / browser styled tabs for results.
    /// </summary>
    public System.Collections.ObjectModel.ObservableCollection<QueryToolToolPaneViewModel> ToolPanes
    {
        get
        {
            return GetValue<System.Collections.ObjectModel.ObservableCollection<QueryToolToolPaneViewModel>>(ToolPanesProperty);
        }
        set
        {
            SetValue<System.Collections.ObjectModel.ObservableCollection<QueryToolToolPaneViewModel>>(ToolPanesProperty
                    , value
            );
        }
    }

    /// <summary>
    /// Indicator to show progress.
    /// </summary>
    public Boolean ShowProgress
    {
        get
        {
            return GetValue<Boolean>(ShowProgressProperty);
        }
        set
        {
            SetValue<Boolean>(ShowProgressProperty, value);
        }
    }

    /// <summary>
    /// Actual progress text to show.
    /// </summary>
    public String ProgressText
    {
        get
        {
            return GetValue<string>(ProgressTextProperty);
        }
        set
        {
            SetValue<string>(ProgressTextProperty
                    , value
            );
        }
    }

    /// <summary>
    /// Actual progress details to show.
    /// </summary>
    public String ProgressDetails
    {
        get
        {
            return GetValue<string>(ProgressDetailsProperty);
        }
        set
        {
            SetValue<string>(ProgressDetailsProperty
                    , value
            );
        }
    }

    /// <summary>
    /// Actual progress timing to show.
    /// </summary>
    public String ProgressTiming
    {
        get
        {
            return GetValue<string>(ProgressTimingProperty);
        }
        set
        {
            SetValue<string>(ProgressTimingProperty
                    , value
            );
        }
    }

    /// <summary>
    /// Tooltip filepath of document.
    /// </summary>
    public String DocumentFilePath
    {
        get
        {
            return GetValue<string>(DocumentFilePathProperty);
        }
        set
        {
            SetValue<string>(DocumentFilePathProperty
                    , value
            );
        }
    }

    /// <summary>
    /// Hint text of the document, shown in the tooltip.
    /// </summary>
    public String Hint
    {
        get
        {
            return GetValue<string>(HintProperty);
        }
        set
        {
            SetValue<string>(HintProperty
                    , value
            );
        }
    }

    /// <summary>
    /// File path of the DBMS output for this document.
    /// </summary>
    public string DbmsOutputFilePath
    {
        get;
        set;
    }

    /// <summary>
    /// Document specific tooltip.
    /// </summary>
    public String DocumentTooltip
    {
        get
        {
            return GetValue<string>(DocumentTooltipProperty);
        }
        private set
        {
            SetValue<string>(DocumentTooltipProperty
                    , value
            );
        }
    }

    /// <summary>
    /// Lexer language used for syntax highlighting in the editor.
    /// </summary>
    public String LexerLanguage
    {
        get
        {
            return GetValue<string>(LexerLanguageProperty);
        }
        set
        {
            SetValue<string>(LexerLanguageProperty, value);
        }
    }

    /// <summary>
    /// Event types and whether they are shown as progress details.
    /// </summary>
    private static Dictionary<EventType, bool>        statusChanges = new Dictionary<EventType, bool>()
    {
        { EventType.LanguageChanged, false },
        { EventType.DataCacheClosed, false }
    };

    public string Content
    {
        get;
        set;
    }

    private string saveContent
    {
        get;
        set;
    }

    /// <summary>
    /// Sets the reference to the interface of an object able to work with the editor via domain-specific methods.
    /// </summary>
    /// <param name="sqlEditorHelper"></param>
    public void SetSqlEditorHelper(DrabeDexEditorHelper sqlEditorHelper)
    {
        _sqlEditorHelper = sqlEditorHelper;
        // The handler is attached before Initialize, so content changes raised during
        // initialization already update HasChanged.
        _sqlEditorHelper.ContentChanged += new EventHandler(SqlEditorHelper_ContentChanged);

        _sqlEditorHelper.Initialize(this);

        // The lexer chosen in the constructor could not be applied while no editor existed. It is
        // applied now that one does.
        SetLexerLanguage(owner, executionOptions, LexerLanguage);
    }

    /// <summary>
    /// Sets the interface of an object able to visualize a list of query results.
    /// </summary>
    /// <param name="sqlResultsHelper"></param>
    public void SetSqlResultsHelper(DrabeDexResultsHelper sqlResultsHelper)
    {
        _sqlResultsHelper = sqlResultsHelper;

        _sqlResultsHelper.Initialize(this);
    }

    /// <summary>
    /// Sets the interface of an object able to visualize the DBMS_OUTPUT.PUT_LINE output.
    /// </summary>
    /// <param name="sqlDbmsOutputHelper"></param>
    public void SetSqlDbmsOutputHelper(DrabeDexDbmsOutputHelper sqlDbmsOutputHelper)
    {
        _sqlDbmsOutputHelper = sqlDbmsOutputHelper;

        _sqlDbmsOutputHelper.Initialize(this, dbmsOutputViewModel);
    }

    /// <summary>
    /// Sets the interface of an object able to visualize the progress of execution.
    /// </summary>
    /// <param name="sqlProgressHelper"></param>
    public void SetSqlProgressHelper(DrabeDexProgressHelper sqlProgressHelper)
    {
        _sqlProgressHelper = sqlProgressHelper;

        _sqlProgressHelper.Initialize(this);
    }

    /// <summary>
    /// Provides a progress visualizer for next statement to execute.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    /// <returns></returns>
    public DrabeDexExecutionRowTap GetRowTapForNextStatement(
        GlobalState owner
      , ExecutionOptions executionOptions
    )
    {
        return _sqlProgressHelper?.GetRowTapForNextStatement(owner, executionOptions);
    }

    /// <summary>
    /// Informs that the core has started executing a statement.:
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    /// <param name="rootSqlExecutionStep">The execution step of the Core.</param>
    /// <param name="statement">The statement in SQL string format, possibly stripped.</param>
    /// <param name="startedUtc">The moment in UTC that execution was initiated.</param>
    public void NotifyStatementStarted(
        GlobalState owner
      , ExecutionOptions executionOptions
      , SqlExecutionStep rootSqlExecutionStep
      , string statement
      , DateTime startedUtc
    )
    {
        _sqlProgressHelper?.NotifyStatementStarted(owner, executionOptions, rootSqlExecutionStep, statement, startedUtc);
    }

    /// <summary>
    /// Informs that the core has stopped executing a statement.:
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    /// <param name="successful"></param>
    /// <param name="message"></param>
    public void NotifyStatementEnded(
        GlobalState owner
      , ExecutionOptions executionOptions
      , bool successful
      , string message
    )
    {
        _sqlProgressHelper?.NotifyStatementEnded(owner, executionOptions, successful, message);
    }

    /// <summary>
    /// Sets the interface of an object able to trace db calls.
    /// </summary>
    /// <param name="sqlTraceHelper"></param>
    public void SetSqlTraceHelper(DrabeDexTraceHelper sqlTraceHelper)
    {
        _sqlTraceHelper = sqlTraceHelper;

        _sqlTraceHelper.Initialize(this);
    }

    /// <summary>
    /// Releases the resources of the document before it is closed.
    /// </summary>
    /// <param name="discardUnderlyingData">If true stops editor processes that access the underlying data immediately.</param>
    internal void PreClose(bool discardUnderlyingData = false)
    {
        // The order matters. The DBMS output pane is disposed first, then pending executions and
        // waits are cancelled through the token, and only then are the results released.
        try
        {
            dbmsOutputViewModel.Dispose();

            try
            {
                // Cancelling ends any EnsureResultsViewLoaded wait and stops queued execute tasks
                // from starting. The source is then disposed, so later uses of it throw
                // ObjectDisposedException.
                _shutdownCts.Cancel();
                _shutdownCts.Dispose();
            }
            catch (ObjectDisposedException)
            {
                // Already disposed.
            }

            var queryToolResults = resultsViewModel.QueryToolResults;
            // Without results there is nothing more to release, so the early return is safe.
            if (queryToolResults == null)
            {
                return;
            }

            // The reference is cleared before the possibly delayed dispose, so the view stops
            // using results that are about to go away.
            resultsViewModel.QueryToolResults = null;

            var diapatcher = System.Windows.Application.Current;
            // Without a WPF application there is no dispatcher to post to, and
            // discardUnderlyingData asks for an immediate stop. Both cases dispose right away.
            if (diapatcher == null ||
                discardUnderlyingData)
            {
                // Dispose immediately; no dispatcher anymore.
                queryToolResults.Dispose();
            }
            else
            {
                // Prepare to close the component.
                diapatcher.Dispatcher.BeginInvoke(
                    (Action)delegate
                    {
                        try
                        {
                            queryToolResults
                                .Dispose();
                        }
                        catch (Exception ex)
                        {
                            ApplicationErrorHelper
                                .HandleUnexpectedException
                                    (
                                        owner
                                      , executionOptions
                                      , null
                                      , ex
                                    );
                        }
                    }
                    , System.Windows.Threading.DispatcherPriority.ApplicationIdle
                    );

            }
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper
                .HandleUnexpectedException
                    (
                        owner
                      , executionOptions
                      , null
                      , ex
                    );
        }
    }

    /// <summary>
    /// Informs this document a table, view, model or plugin was selected at elsewhere in the user-interface (e.g. Explorer or hyperlink).
    /// </summary>
    /// <param name="item">The object to document; probably ObjectDefinition.</param>
    /// <param name="dataContainerAlias">The data container in case the item is inside a single data container.</param>
    public void FireObjectSelected(
        Object item
    , string dataContainerAlias
        )
    {
        DocumentSelectedItem(item, dataContainerAlias);
    }

    /// <summary>
    /// Tries to find the statement inside the current selection of text.
    /// </summary>
    /// <returns>SQL statement; no longer with scripting '.' character as last in interactive mode.</returns>
    public String GetSqlStatementAtCursor()
    {
        return _sqlEditorHelper.GetSqlStatementAtCursor();
    }

    /// <summary>
    /// Inserts or replaces the string.
    /// </summary>
    /// <param name="text"></param>
    public void InsertOrReplaceText(String text)
    {
        _sqlEditorHelper.InsertOrReplaceText(text);
    }

    /// <summary>
    /// Gets the content of the editor.
    /// </summary>
    /// <returns></returns>
    public String GetEditorText()
    {
        // Before an editor is attached, the text given at creation is returned.
        return
            _sqlEditorHelper == null
                ? Content
                : _sqlEditorHelper.GetEditorText();
    }

    /// <summary>
    /// Gets selected text of the editor.
    /// </summary>
    /// <returns></returns>
    public String GetEditorSelectedText()
    {
        return _sqlEditorHelper.GetEditorSelectedText();
    }

    /// <summary>
    /// Ensures the one-based line is visible; scrolls document when necessary.
    /// </summary>
    /// <param name="lineThatShouldBeVisible"></param>
    public void EnsureLineVisibleInEditor(Int32 lineThatShouldBeVisible)
    {
        _sqlEditorHelper.EnsureLineVisibleInEditor(lineThatShouldBeVisible);
    }

    /// <summary>
    /// Gets one-based count of editor lines.
    /// </summary>
    /// <returns></returns>
    public Int32 GetEditorLineCount()
    {
        return _sqlEditorHelper.GetEditorLineCount();
    }

    /// <summary>
    /// Caret is moved to the specified line of the document and that line is made visible. Deselects any selected text.
    /// </summary>
    /// <param name="statementLine"></param>
    public void GoToLineInEditor(int statementLine)
    {
        _sqlEditorHelper.GoToLineInEditor(statementLine);
    }

    /// <summary>
    /// Informs this document a table, view, model or plugin was selected at elsewhere in the user-interface (e.g. Explorer or hyperlink).
    /// </summary>
    /// <param name="item">The object to document; probably ObjectDefinition.</param>
    /// <param name="dataContainerAlias"></param>
    private void DocumentSelectedItem(
        Object item
      , string dataContainerAlias
    )
    {
        try
        {
            // Sample text depends on the item type: object definitions, package functions as a
            // (package, function) pair, native routines, or DML objects. Other items are ignored.
            if (item is ObjectDefinition objectDefinition)
            {
                string objectFullQualifiedName =
                    objectDefinition
                        .GetFullQualifiedName(
                            owner
                          , executionOptions
                          , null);

                // An object without a qualified name gives nothing to insert.
                if (String.IsNullOrEmpty(objectFullQualifiedName))
                {
                    return;
                }

                var limitClause = String.Empty;

                ConnectionManager connectionManager =
                    DataContext.Current
                               .GetConnectionManager(owner, executionOptions);

                // Only the Draritix SQL engine gets a row limit. It is the session maximum capped
                // at 5000, or 5000 when there is no session maximum; a session maximum of 200
                // gives "limit  200".
                if (connectionManager.RequireDraritixSqlEngine)
                {
                    var usableLimit = Math.Min(connectionManager.MaxRowCountSessionLevel ?? Int64.MaxValue, 5000);
                    limitClause = $"limit  {usableLimit}";

                    if (!String.IsNullOrEmpty(dataContainerAlias))
                    {
                        // The "@alias" suffix is added only when the object's container differs
                        // from the active connection's, so objects in the active container keep
                        // their plain name.
                        if (dataContainerAlias !=
                            connectionManager
                                .ActiveConnectionProvider
                                ?.DataContainerAlias)
                        {
                            objectFullQualifiedName = $"{objectFullQualifiedName}@{dataContainerAlias}";
                        }
                    }
                }

                // When the cursor is inside a statement, only the object name is inserted, with
                // parameters for a table function, so the existing statement is edited. A full
                // sample statement is inserted only at an empty spot.
                if (!String.IsNullOrEmpty(GetSqlStatementAtCursor()))
                {
                    switch (objectDefinition.TableType)
                    {
                        case "base table":
                        case "base view":
                        case "procedure":
                        case "system table":
                        case "system view":
                        case "table":
                        case "view":
                        case "function":
                        case "package":
                        case "tablefunction":

                            var sourceText = new StringBuilder(64);
                            sourceText.Append(objectFullQualifiedName);

                            // A table function needs its parameters as binds, for example "f(:a,
                            // :b)". A null parameter list gives "f()".
                            if (objectDefinition.TableType == "tablefunction")
                            {
                                var parameterNames =
                                    objectDefinition.TableFunctionParameters?.ToString(
                                        ", "
                                        , ":"
                                        , String.Empty
                                        , String.Empty
                                        , false);
                                sourceText.Append("(");
                                sourceText.Append(parameterNames);
                                sourceText.Append(")");
                            }

                            InsertOrReplaceText(
                                sourceText
                                    .ToString());
                            break;

                        default:
                            break;
                    }
                    return;
                }

                switch (objectDefinition.TableType)
                {
                    // Triggers cannot be queried or called, so nothing is inserted.
                    case "trigger":
                        break;

                    case "base table":
                    case "base view":
                    case "system table":
                    case "system view":
                    case "table":
                    case "view":
                    case "tablefunction":
                        var sqlText = new StringBuilder(128);
                        sqlText.Append("select *");
                        sqlText.AppendLine();
                        sqlText.Append("from   ");
                        sqlText.Append(objectFullQualifiedName);
                        // Example for a table function with parameters a and b and a limit:
                        // "select *", then "from   f(:a, :b)", then "limit  5000".
                        if (objectDefinition.TableType == "tablefunction")
                        {
                            var parameterNames =
                                objectDefinition
                                    .TableFunctionParameters?.ToString(
                                        ", ", ":", String.Empty, String.Empty, false);
                            sqlText.Append("(");
                            sqlText.Append(parameterNames);
                            sqlText.Append(")");
                        }

                        if (!String.IsNullOrEmpty(limitClause))
                        {
                            sqlText.AppendLine();
                            sqlText.Append(limitClause);
                        }

                        InsertOrReplaceText(
                            sqlText.ToString()
                        );
                        break;

                    case "procedure":
                    case "function":
                    case "package":
                        // Routines get an "exec" call with no arguments, for example "exec s.p".
                        InsertOrReplaceText("exec " + objectFullQualifiedName);
                        break;
                    default:
                        // Not available.
                        break;
                }
            }
            else if (item is ITuple { Length: 2 } tuple
                     && tuple[0] is PredefinedPackage package
                     && tuple[1] is PredefinedPackageFunction function)
            {
                var statement = Draritix.Sql.V1.SqlEngine.GetPackageFunctionSampleStatement(
                    owner, executionOptions, package, function, dataContainerAlias);

                InsertOrReplaceText(statement);
            }
            else if (item is NativeRoutine nativeRoutine)
            {
                if (!String.IsNullOrEmpty(GetSqlStatementAtCursor()))
                {
                    InsertOrReplaceText(nativeRoutine.QualifiedName);
                }
                else
                {
                    ConnectionManager cm =
                        DataContext.Current
                                   .GetConnectionManager(owner, executionOptions);

                    // Without an alias the active connection's provider builds the sample. With an
                    // alias, that container's provider builds it.
                    IDataProvider activeProvider =
                        String.IsNullOrEmpty(dataContainerAlias)
                            ? cm.ActiveConnectionProvider
                            : cm
                              .GetActiveDataProviderByDataContainerAlias(
                                  owner, executionOptions, dataContainerAlias);

                    // Without a provider only the qualified name is inserted, as when the cursor
                    // is inside a statement.
                    if (activeProvider != null)
                    {
                        InsertOrReplaceText(
                            ((GenericProvider)activeProvider)
                                .GetNativeRoutineSampleStatement(owner, executionOptions, null, nativeRoutine)
                        );
                    }
                    else
                    {
                        InsertOrReplaceText(nativeRoutine.QualifiedName);
                    }
                }
            }
            else if (item is IDmlObjectSpec obj)
            {
                // Only views, procedures and functions produce text; other DML object types insert
                // nothing.
                switch (obj.ObjectType)
                {
                    case "view":
                        ConnectionManager cm =
                            DataContext.Current
                                .GetConnectionManager(owner, executionOptions);

                        var fullQualified = obj.Name;

                        string limitClause;

                        // Same limit and alias rules as for object definitions: the limit is
                        // capped at 5000, and the alias is added only for a container other than
                        // the active one.
                        if (cm.RequireDraritixSqlEngine)
                        {
                            var usableLimit = Math.Min(cm.MaxRowCountSessionLevel ?? Int64.MaxValue, 5000);
                            limitClause = $"limit  {usableLimit}";

                            if (
                                !String.IsNullOrEmpty(dataContainerAlias)
                                && dataContainerAlias != cm.ActiveConnectionProvider?.DataContainerAlias
                                )
                            {
                                fullQualified = $"{obj.Name}@{dataContainerAlias}";
                            }
                        }
                        else
                        {
                            limitClause = null;
                        }

                        var sourceText = new StringBuilder(128);
                        // fill the query text
                        sourceText.Append("select *");
                        sourceText.AppendLine();
                        sourceText.Append("from   ");
                        sourceText.Append(fullQualified);
                        if (!String.IsNullOrEmpty(limitClause))
                        {
                            sourceText.AppendLine();
                            sourceText.Append(limitClause);
                        }

                        InsertOrReplaceText(
                            sourceText
                                .ToString());

                        break;

                    case "procedure":
                    case "function":
                        var statement = Draritix.Sql.V1.SqlEngine.GetDmlFunctionOrProcedureSampleStatement(
                            owner, executionOptions, obj);

                        InsertOrReplaceText(statement);
                        break;
                }
            }
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper
                .HandleUnexpectedException(
                    Owner
                  , executionOptions
                  , null
                  , ex
                );
        }
    }

    /// <summary>
    /// Calculate the block for "select * from table(f(:a, :b))" or "begin f(:a, :b);end;" to insert in the code.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    /// <param name="objectDefinition"></param>
    /// <param name="omitBegin">Omit 'begin..end;' block on true for query insert.</param>
    /// <param name="tableFunction">Insert select...from table(...)' on true for query insert.</param>
    /// <returns></returns>
    private string GetFunctionStatement(
        GlobalState owner
      , ExecutionOptions executionOptions
      , Draritix.Data.IDmlObjectSpec objectDefinition
      , bool omitBegin
      , bool tableFunction)
    {
        var sourceText = new StringBuilder();

        if (tableFunction)
        {
            sourceText.Append("select *");
            sourceText.AppendLine();
            sourceText.Append("from   table(");
        }
        else
        {
            sourceText.Append("begin");
            sourceText.AppendLine();
            sourceText.Append("  ");
        }

        sourceText.Append(objectDefinition.Name);
        sourceText.Append('(');

        TableFunctionParameterList inputParameters = objectDefinition.GetInputParameters(owner, executionOptions);

        // A null parameter list gives an empty argument list, for example "o.f()".
        if (inputParameters != null)
        {
            bool first = true;

            foreach (TableFunctionParameter paramDefinition in inputParameters)
            {
                if (first)
                {
                    first = false;
                }
                else
                {
                    sourceText.Append(", ");
                }

                sourceText.Append(':');
                sourceText.Append(paramDefinition.Name);
            }
        }

        if (tableFunction)
        {
            // The two closing brackets end both the function call and table(...).
            sourceText.Append("))");
            sourceText.AppendLine();
            sourceText.Append(';');
        }
        else
        {
            sourceText.Append(");");
            sourceText.AppendLine();
            sourceText.Append("end;");
        }

        return sourceText.ToString();
    }

    /// <summary>
    /// Calculate the block for "select * from table(f(:a, :b))" or "begin f(:a, :b);end;" to insert in the code.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    /// <param name="packageDefinition"></param>
    /// <param name="functionDefinition"></param>
    /// <param name="tableFunction">Insert select...from table(...)' on true for query insert.</param>
    /// <param name="dataContainerAlias"></param>
    /// <returns></returns>
    private string GetFunctionStatement(
        GlobalState owner
      , ExecutionOptions executionOptions
      , PredefinedPackage packageDefinition, PredefinedPackageFunction functionDefinition,
        bool tableFunction, string dataContainerAlias)
    {
        var sourceText = new StringBuilder();

        if (tableFunction)
        {
            sourceText.Append("select *");
            sourceText.AppendLine();
            sourceText.Append("from   table(");
        }
        else
        {
            sourceText.Append("begin");
            sourceText.AppendLine();
            sourceText.Append("  ");
        }

        sourceText.Append(packageDefinition.Name);
        sourceText.Append('.');
        sourceText.Append(functionDefinition.Name);

        if (!String.IsNullOrEmpty(dataContainerAlias))
        {
            sourceText.Append('@');
            sourceText.Append(dataContainerAlias);
        }

        sourceText.Append('(');

        if (functionDefinition.Parameters != null)
        {
            bool first = true;

            foreach (TableFunctionParameter paramDefinition in functionDefinition.Parameters)
            {
                if (first)
                {
                    first = false;
                }
                else
                {
                    sourceText.Append(", ");
                }

                sourceText.Append(':');
                sourceText.Append(paramDefinition.Name);
            }
        }

        if (tableFunction)
        {
            sourceText.Append("))");
            sourceText.AppendLine();
            sourceText.Append(';');
        }
        else
        {
            sourceText.Append(");");
            sourceText.AppendLine();
            sourceText.Append("end;");
        }

        return sourceText.ToString();
    }

    /// <summary>
    /// Requests the query tool to execute the first statement in the editor.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    public void ExecuteStatement(GlobalState owner, ExecutionOptions executionOptions)
    {
        try
        {
            // The results pane is selected before execution starts, so it is the visible tab when
            // output arrives.
            resultsViewModel.IsSelected = true;

            // The request runs on a thread-pool task so that waiting for the results helper does
            // not block the UI thread. If the shutdown token is already cancelled when the task is
            // queued, the body never runs.
            Task.Run(async () =>
                     {
                         if (await EnsureResultsViewLoaded())
                         {
                             // Start executing the next statement.
                             _sqlResultsHelper.ExecuteStatementUnderCursor(owner, executionOptions);
                         }
                     },
                     _shutdownCts.Token);
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
        }
    }

    public void Print(GlobalState owner, ExecutionOptions executionOptions)
    {
        try
        {
            _sqlEditorHelper.Print(owner, executionOptions);
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
        }
    }

    public void Undo(GlobalState owner, ExecutionOptions executionOptions)
    {
        try
        {
            _sqlEditorHelper.Undo(owner, executionOptions);
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
        }
    }

    public void Redo(GlobalState owner, ExecutionOptions executionOptions)
    {
        try
        {
            _sqlEditorHelper.Redo(owner, executionOptions);
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
        }
    }

    public void Cut(GlobalState owner, ExecutionOptions executionOptions)
    {
        try
        {
            _sqlEditorHelper.Cut(owner, executionOptions);
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
        }
    }

    public void Copy(GlobalState owner, ExecutionOptions executionOptions)
    {
        try
        {
            _sqlEditorHelper.Copy(owner, executionOptions);
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
        }
    }

    public void Paste(GlobalState owner, ExecutionOptions executionOptions)
    {
        try
        {
            _sqlEditorHelper.Paste(owner, executionOptions);
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
        }
    }

    public void Find(GlobalState owner, ExecutionOptions executionOptions)
    {
        try
        {
            _sqlEditorHelper.Find(owner, executionOptions);
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
        }
    }

    /// <inheritdoc />
    public void Replace(GlobalState owner, ExecutionOptions executionOptions)
    {
        try
        {
            _sqlEditorHelper.Replace(owner, executionOptions);
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
        }
    }

    /// <inheritdoc />
    public void SelectAll(GlobalState owner, ExecutionOptions executionOptions)
    {
        try
        {
            _sqlEditorHelper.SelectAll(owner, executionOptions);
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
        }
    }

    /// <inheritdoc />
    public void UpperCase(GlobalState owner, ExecutionOptions executionOptions)
    {
        try
        {
            _sqlEditorHelper.UpperCase(owner, executionOptions);
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
        }
    }

    /// <inheritdoc />
    public void LowerCase(GlobalState owner, ExecutionOptions executionOptions)
    {
        try
        {
            _sqlEditorHelper.LowerCase(owner, executionOptions);
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
        }
    }

    /// <inheritdoc />
    public void InitialCase(GlobalState owner, ExecutionOptions executionOptions)
    {
        try
        {
            _sqlEditorHelper.InitialCase(owner, executionOptions);
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
        }
    }

    /// <inheritdoc />
    public void Goto(GlobalState owner, ExecutionOptions executionOptions)
    {
        try
        {
            _sqlEditorHelper.Goto(owner, executionOptions);
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
        }
    }

    /// <inheritdoc />
    public void RemoveTrailingSpaces(GlobalState owner, ExecutionOptions executionOptions)
    {
        try
        {
            _sqlEditorHelper.RemoveTrailingSpaces(owner, executionOptions);
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
        }
    }

    /// <inheritdoc />
    public void EditorWrapCharMode(GlobalState owner, ExecutionOptions executionOptions)
    {
        try
        {
            _sqlEditorHelper.EditorWrapCharMode(owner, executionOptions);
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
        }
    }

    /// <inheritdoc />
    public void EditorWrapWordMode(GlobalState owner, ExecutionOptions executionOptions)
    {
        try
        {
            _sqlEditorHelper.EditorWrapWordMode(owner, executionOptions);
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
        }
    }

    /// <inheritdoc />
    public void EditorWrapNoneMode(GlobalState owner, ExecutionOptions executionOptions)
    {
        try
        {
            _sqlEditorHelper.EditorWrapNoneMode(owner, executionOptions);
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
        }
    }

    /// <inheritdoc />
    public void InsertFromSql(GlobalState owner, ExecutionOptions executionOptions)
    {
        try
        {
            _sqlEditorHelper.InsertFromSql(owner, executionOptions);
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
        }
    }

    /// <inheritdoc />
    public void SetLexerLanguage(GlobalState owner, ExecutionOptions executionOptions, string lexerCode)
    {
        try
        {
            // Applied only when the code is known and an editor exists; otherwise this does
            // nothing.
            if (!String.IsNullOrEmpty(lexerCode)
                && LexerSettings.TryGetLexerFromCode(owner
                                                   , executionOptions
                                                   , lexerCode
                                                   , out var lexerSetting
                    )
                && this._sqlEditorHelper != null)
            {
                _sqlEditorHelper.SetLexerLanguage(owner
                                             , executionOptions
                                             , lexerSetting.LexerName);
            }
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper
                .HandleUnexpectedException(owner
                                       , executionOptions
                                       , null
                                       , ex);
        }
    }

    /// <inheritdoc />
    public void Describe(GlobalState owner, ExecutionOptions executionOptions)
    {
        try
        {
            _sqlEditorHelper.Describe(owner, executionOptions);
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
        }
    }

    /// <summary>
    /// Requests the query tool to execute all statements in the editor.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    public void ExecuteAllStatements(GlobalState owner, ExecutionOptions executionOptions)
    {
        try
        {
            // The results pane is selected before execution starts, so it is the visible tab when
            // output arrives.
            resultsViewModel.IsSelected = true;

            // Same pattern as ExecuteStatement. The whole script runs only once the results helper
            // exists, and nothing runs if the document is shutting down.
            Task.Run(async () =>
                     {
                         if (await EnsureResultsViewLoaded())
                         {
                             // Start executing all statements.
                             _sqlResultsHelper.ExecuteStatements(owner, executionOptions);
                         }
                     },
                     _shutdownCts.Token);
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
        }
    }

    /// <summary>
    /// Preserves the results pane's host. Needed for <see cref="ExecuteStatement"/>
    /// with <c>F9</c> throughout the lifetime of this document's results view model.
    /// In the very unlikely event the host disappeared a statement is not executed, for
    /// executing where there is no place to show the results in the user-interface does
    /// not make any sense at all.
    /// </summary>
    async Task<bool> EnsureResultsViewLoaded()
    {
        // The wait is bounded at 100 polls of TIMER_TICK_MILLIGSEC_VERYFAST (50 ms) each, so about
        // 100 × 50 = 5000 ms. The warning text below states that 5000 ms, so change both together.
        int countDown = 100;
        // The results helper is attached by the view through SetSqlResultsHelper. It can arrive
        // after the execute request, so this loop polls until it is set, the document shuts down,
        // or the countdown runs out.
        while (_sqlResultsHelper == null)
        {
            // Checked first so a closed document returns false at once instead of waiting out the
            // countdown.
            if (_shutdownCts.IsCancellationRequested)
            {
                return false;
            }

            // Post-decrement. With countDown at 100 the loop polls 100 times; the 101st check
            // finds 0 and aborts.
            if (countDown-- <= 0)
            {
                // No results pane host is available; Abort.

                var executionOptions =
                    ProducerExecutionOptions
                        .GetExecutionOptions(
                            owner,
                            null,
                            null);

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"The host of the results pane of document '{Title}' did not arrive within {5000:N0} ms; the statement is not executed.",
                    "itgenqtl278",
                    loggingLevel: LoggingLevel.Warning);

                return false;
            }

            try
            {
                // The delay is tied to the shutdown token, so PreClose or SignalAbort ends the
                // wait right away.
                await Task.Delay(TIMER_TICK_MILLIGSEC_VERYFAST, _shutdownCts.Token);
            }
            catch (OperationCanceledException)
            {
                return false;
            }
            catch (ObjectDisposedException)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Helper method to cancel the token and signal to abort.
    /// </summary>
    internal void SignalAbort()
    {
        try
        {
            // Unlike PreClose, the source is only cancelled here, not disposed. After this the
            // document can no longer start executions, because their tasks and waits use this
            // token.
            _shutdownCts.Cancel();
        }
        catch (ObjectDisposedException)
        {
            // Already disposed.
        }

        // Listeners are told even if the token was already disposed.
        Abort?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Helper method to apply document changes.
    /// </summary>
    private void SqlEditorHelper_ContentChanged(
        object sender
        , EventArgs e
        )
    {
        var discrete = ProducerExecutionOptions.GetExecutionOptions(owner, null, null);

        try
        {
            if (_sqlEditorHelper == null)
            {
                throw new Draritix.Basics.DraritixSystemException(
                    owner, discrete, "itgenqtl119", "Missing SQL editor content.");
            }

            // Check if content has been changed.
            var content =
                _sqlEditorHelper.Content;

            bool has_change_n;

            // Null and empty text are treated as equal. A new empty document whose editor reports
            // "" is not flagged as changed.
            if (String.IsNullOrEmpty(content) && String.IsNullOrEmpty(saveContent))
            {
                has_change_n = false;
            }
            else
            {
                has_change_n = content != saveContent;
            }

            // Only a real change is written and traced, so ordinary typing does not log on every
            // keystroke.
            if (HasChanged != has_change_n)
            {
                DraritixTrace.WriteLine(
                    owner,
                    discrete,
                    $"Change has changed indicator from '{HasChanged}' to '{has_change_n}'.",
                    "itgenqtl239"
                );

                HasChanged = has_change_n;
            }
            // Content mirrors the editor, so GetEditorText and later comparisons use the latest
            // text.
            Content = content;
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper
                .HandleUnexpectedException
                    (
                        Owner
                      , discrete
                      , null
                      , ex
                    );
        }
    }

    /// <summary>
    /// Save the document to a specific file.
    /// </summary>
    /// <param name="filePath"></param>
    public void Save(string filePath)
    {
        var discrete = ProducerExecutionOptions.GetExecutionOptions(owner, null, null);

        try
        {
            if (_sqlEditorHelper == null)
            {
                throw new Draritix.Basics.DraritixSystemException(
                    owner, discrete, "itgenqtl118", "Missing SQL editor content.");
            }

            var content =
                _sqlEditorHelper.Content;

            FileBasicUtility
                .WriteAllTextToFile
                    (
                        owner
                      , discrete
                      , filePath
                      , content
                    );

            // HasChanged and Title are set before SetTitleWithChangeIndicator, which runs again
            // explicitly in case neither value changed. The star disappears either way.
            HasChanged = false;
            FilePath = filePath;
            Title = Path.GetFileName(FilePath);
            DocumentFilePath = filePath;

            SetTitleWithChangeIndicator();

            // The saved text becomes the new baseline; editing back to it clears the changed flag.
            saveContent = content;
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper
                .HandleUnexpectedException
                    (
                        Owner
                      , discrete
                      , null
                      , ex
                    );
        }
    }

    /// <summary>
    /// Is this document not yet saved to a file, from the template, from opening query?
    /// </summary>
    public bool IsNew => String.IsNullOrEmpty(FilePath);

    /// <summary>
    /// Sets the value of the title; used for binding.
    /// </summary>
    void SetTitleWithChangeIndicator()
    {
        try
        {
            string value;

            if (HasChanged)
            {
                value = Title + " *";
            }
            else
            {
                value = Title;
            }

            TitleWithChangeIndicator = value;
        }
        catch (Exception ex)
        {
            var discrete = ProducerExecutionOptions.GetExecutionOptions(owner, null, null);

            ApplicationErrorHelper
                .HandleUnexpectedException
                    (
                        Owner
                      , discrete
                      , null
                      , ex
                    );
        }
    }

    /// <summary>
    /// Sets the tooltip on the document.
    /// </summary>
    void SetDocumentTooltip()
    {
        try
        {
            // Without a hint the tooltip is just the path or the unsaved placeholder. A new
            // document with a hint shows only the hint, because its path is only the placeholder.
            if (string.IsNullOrEmpty(Hint))
            {
                DocumentTooltip = DocumentFilePath;
            }
            else if (IsNew)
            {
                DocumentTooltip = Hint;
            }
            else
            {
                DocumentTooltip = Hint + Environment.NewLine + DocumentFilePath;
            }
        }
        catch (Exception ex)
        {
            var discrete = ProducerExecutionOptions.GetExecutionOptions(owner, null, null);

            ApplicationErrorHelper
                .HandleUnexpectedException(Owner, discrete, null, ex);
        }
    }

    /// <summary>
    /// Asks the user for the hint text.
    /// </summary>
    internal void SetHint(GlobalState owner, ExecutionOptions executionOptions)
    {
        try
        {
            var hint =
                Hint;

            if (GenericUIHelper.AskQuestionString(
                    owner,
                    executionOptions,
                    null,
                    ref hint,
                    DataContext
                        .Current
                        .Translations
                        .fenladex_querytool_set_hint_title,
                    600,
                    100,
                    messageCode: "itgenqtl284"
                ))
            {
                // A hint that is blank after trimming is stored as null, so the tooltip falls back
                // to the path.
                hint =
                    hint?.Trim();

                Hint =
                    String.IsNullOrEmpty(hint)
                        ? null
                        : hint;

                DraritixTrace.WriteLine(
                    owner
                  , executionOptions
                  , $"The hint of document '{Title}' was set to '{Hint}'."
                  , "itgenqtl285"
                );
            }
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper
                .HandleUnexpectedException(
                    Owner
                  , executionOptions
                  , null
                  , ex
                );
        }
    }

    /// <summary>
    /// Updates the elapsed execution time on each tick of the count timer.
    /// </summary>
    void countTimer_Tick(object sender, EventArgs e)
    {
        var discretedExecutionOptions = ProducerExecutionOptions.GetExecutionOptions(owner, null, null);

        try
        {
            // Elapsed time is the current run plus everything accumulated in earlier paused runs.
            // Example: 3 s now plus 7 s paused before shows 10 s.
            TimeSpan currentExecutionDuration = DateTime.UtcNow - startTimeUtc;

            if (pausedExecutionDuration != null)
            {
                currentExecutionDuration = currentExecutionDuration + pausedExecutionDuration.Value;
            }

            // The unlocked check avoids taking the lock on every tick. It is repeated inside the
            // lock because CountTimerPauseOrStop can clear countTimerPausing in between.
            if (countTimer != null
                && countTimerPausing)
            {
                lock (countTimerSyncRoot)
                {
                    if (countTimerPausing)
                    {
                        try
                        {
                            // The tick slows as the run grows. Past 10 s the interval is 5000 / 5
                            // = 1000 ms; past 1 s it is 5000 / 10 = 500 ms; below 1 s it stays at
                            // the 25 ms start value.
                            if (currentExecutionDuration.TotalSeconds > 10)
                            {
                                countTimer.Interval = TIMER_TICK_MILLIGSEC_DEFAULT / 5;
                            }
                            else if (currentExecutionDuration.TotalMilliseconds > 1000)
                            {
                                countTimer.Interval = TIMER_TICK_MILLIGSEC_DEFAULT / 10;
                            }
                        }
                        catch (ObjectDisposedException)
                        {
                            // Already disposed.
                        }
                    }
                }
            }

            string humanReadableDuration =
                StringifyFormat.GetHumanReadableDurationMs(owner, discretedExecutionOptions, currentExecutionDuration);

            ProgressTiming =
                StringifyFormat.FormatSafe(
                    "{0} ({1})"
                    , DataContext.Current.Translations.fenladex_executing
                    , humanReadableDuration);
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper
                .HandleUnexpectedException(owner, discretedExecutionOptions, null, ex);
        }
    }

    /// <summary>Synchronization object for counters.</summary>
    readonly object progressCounterSyncRoot = new();

    DateTime startTimeUtc;

    TimeSpan? pausedExecutionDuration;

    string? countForMessageText;

    int noChangeCount;

    /// <summary>
    /// Event to respond to abort requests.
    /// </summary>
    private event EventHandler? Abort;

    /// <inheritdoc />
    event EventHandler IProgressNotifier.Abort
    {
        add
        {
            Abort += value;
        }
        remove
        {
            Abort -= value;
        }
    }

    /// <inheritdoc />
    void IProgressNotifier.Show(GlobalState owner, ExecutionOptions executionOptions, bool restart)
    {
        // Only a fresh run clears the accumulated duration and the repeat-message counter. A
        // restart keeps them, so the timing continues instead of starting again at zero.
        if (!restart)
        {
            pausedExecutionDuration =
                null
            ;

            ProgressTiming =
                null
            ;

            countForMessageText =
               null
            ;

            noChangeCount =
                0
            ;
        }

        ShowProgress =
            true
        ;

        // These handlers are attached on every Show and detached in CountTimerPauseOrStop. Show
        // and Hide must stay paired, or the same handler is attached more than once and each event
        // is shown several times.
        DataContext.Current.GetConnectionManager(owner, executionOptions).StatusChange +=
            new StatusChangeEventHandler(
                DataContextProvider_StatusChange
            );

        DataContext.Current.GetConnectionManager(owner, executionOptions).ExternalRequest +=
            new EventHandler<StatusChangeEventArgs>(
                DataContextProvider_ExternalRequest
            );

        lock (countTimerSyncRoot)
        {
            // Dispose sets the timer to null, so a Show after Dispose creates a new timer instead
            // of failing.
            if (countTimer == null)
            {
                countTimer =
                    new System.Timers.Timer()
                ;
            }

            countTimer.Start();
            countTimerPausing =
                true
            ;

            // Elapsed is attached on each Show and removed in CountTimerPauseOrStop. Keep these
            // paired so the tick does not run once per extra subscription.
            countTimer.Elapsed +=
                new ElapsedEventHandler(
                    countTimer_Tick
                );
        }

        // startTimeUtc is set after the timer starts. The first tick can therefore still read the
        // previous start time; that reading is short-lived.
        startTimeUtc =
            DateTime.UtcNow
        ;
    }

    /// <inheritdoc />
    void IProgressNotifier.Hide(
        GlobalState owner
      , ExecutionOptions executionOptions)
    {
        CountTimerPauseOrStop(
            owner,
            executionOptions
        );
    }

    public void CountTimerPauseOrStop(
        GlobalState owner
      , ExecutionOptions executionOptions
    )
    {
        // Each pause adds the time since the last Show to the running total, so a restarted Show
        // continues counting from where it stopped. Example: 4 s, pause, then 3 s gives 7 s.
        if (!pausedExecutionDuration.HasValue)
        {
            pausedExecutionDuration =
                DateTime.UtcNow - startTimeUtc
            ;
        }
        else
        {
            pausedExecutionDuration =
                pausedExecutionDuration
                + (DateTime.UtcNow - startTimeUtc)
            ;
        }

        ShowProgress =
            false
        ;

        DataContext.Current.GetConnectionManager(owner, executionOptions).StatusChange -=
            new StatusChangeEventHandler(
                DataContextProvider_StatusChange
            );

        DataContext.Current.GetConnectionManager(owner, executionOptions).ExternalRequest -=
            new EventHandler<StatusChangeEventArgs>(
                DataContextProvider_ExternalRequest
            );

        // Stopping happens under the same lock as Show and the tick's interval change, so the
        // timer is never started and stopped at the same moment.
        lock (countTimerSyncRoot)
        {
            if (countTimer != null)
            {
                // Removing a new delegate works because delegate equality compares the target and
                // the method, so this matches the handler added in Show.
                countTimer.Elapsed -=
                    new ElapsedEventHandler(
                        countTimer_Tick
                    );

                countTimer.Stop();
            }

            countTimerPausing =
                false
            ;
        }

        // Progress text and details are cleared on every pause. A restarted run shows only new
        // messages.
        ProgressText =
            null
        ;

        ProgressDetails =
            null
        ;
    }

    private bool DataContextProvider_StatusChange(
        Object sender,
        StatusChangeEventArgs statusChangeEventArguments
    )
    {
        bool show;
        // Event types not listed in statusChanges are shown by default. Only LanguageChanged and
        // DataCacheClosed are suppressed.
        if (!statusChanges.TryGetValue(statusChangeEventArguments.EventType, out show))
        {
            show = true;
        }

        if (show)
        {
            var eventText =
                GenericUIHelper
                    .GetEventUserText(
                        statusChangeEventArguments.Owner
                      , executionOptions
                      , statusChangeEventArguments);

            UpdateProgressTextWithEvent(eventText);
        }

        // Always returns true, whether or not the event was shown.
        return true;
    }

    private void DataContextProvider_ExternalRequest(
        Object sender,
        StatusChangeEventArgs statusChangeEventArguments
    )
    {
        var eventText =
            GenericUIHelper
                .GetEventUserText(
                    statusChangeEventArguments.Owner
                  , executionOptions
                  , statusChangeEventArguments);

        UpdateProgressTextWithEvent(eventText);
    }

    private void UpdateProgressTextWithEvent(string message)
    {
        string digestedMessage;

        // Status events can come from connection threads, so the comparison and the counter update
        // are done together under the lock.
        lock (progressCounterSyncRoot)
        {
            // A message repeated back to back is not shown again as-is; a counter is appended
            // instead. The first repeat shows "message #2", the next "message #3". A different
            // message resets the count.
            if (message == countForMessageText)
            {
                noChangeCount++;

                digestedMessage =
                    String
                        .Format(
                            "{0} #{1:N0}"
                          , message
                          , noChangeCount + 1);
            }
            else
            {
                digestedMessage =
                    message;

                countForMessageText =
                    message;

                noChangeCount =
                    0;
            }
        }

        ProgressDetails =
            digestedMessage;
    }

    /// <inheritdoc />
    void IProgressNotifier.SetProgressText(GlobalState owner, ExecutionOptions executionOptions, string text)
    {
        ProgressText = text;
    }

    /// <inheritdoc />
    void IProgressNotifier.SetProgressDetails(GlobalState owner, ExecutionOptions executionOptions, string details)
    {
        ProgressDetails =
            details;
    }

    /// <inheritdoc />
    void IDisposable.Dispose()
    {
        // The timer is stopped and the handlers are detached before the timer is disposed. The
        // lock then keeps a concurrent Show from using the disposed timer.
        CountTimerPauseOrStop(owner, executionOptions);

        lock (countTimerSyncRoot)
        {
            if (countTimer != null)
            {
                countTimer.Dispose();
                countTimer = null;
            }
        }
    }

    /// <summary>
    /// Requests abort of the execution.
    /// </summary>
    void RequestAbort(object parameter)
    {
        Abort?.Invoke(this, EventArgs.Empty);
    }

    private RelayCommand _abortQueryExecutionCommand;

    /// <summary>
    /// Requests the abort of the execution.
    /// </summary>
    public RelayCommand AbortQueryExecutionCommand
    {
        // The command is created on first use and reused afterwards, so bindings share one
        // instance.
        get { return _abortQueryExecutionCommand ?? (_abortQueryExecutionCommand = new RelayCommand(RequestAbort)); }
    }

    /// <summary>
    /// Event when someone is interested in the execution indicator for this document.
    /// </summary>
    public event EventHandler IsExecutingChanged;

    /// <summary>
    /// Informs interested parties the <see cref="IsExecuting"/> changed its value.
    /// </summary>
    public void OnIsExecutingChanged()
    {
        IsExecutingChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Any title change rebuilds the starred title.
    /// </summary>
    static void Title_PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        QueryToolDocumentViewModel? document = d as QueryToolDocumentViewModel;
        if (document != null)
        {
            document.SetTitleWithChangeIndicator();
        }
    }

    /// <summary>
    /// Any change in the changed flag adds or removes the star.
    /// </summary>
    static void HasChanged_PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        QueryToolDocumentViewModel? document = d as QueryToolDocumentViewModel;
        if (document != null)
        {
            document.SetTitleWithChangeIndicator();
        }
    }

    static void IsExecuting_PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        QueryToolDocumentViewModel? document = d as QueryToolDocumentViewModel;
        if (document != null)
        {
            document.OnIsExecutingChanged();
        }
    }

    /// <summary>
    /// The tooltip combines path and hint, so a change in either rebuilds it.
    /// </summary>
    static void DocumentFilePath_PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        QueryToolDocumentViewModel? document = d as QueryToolDocumentViewModel;
        if (document != null)
        {
            document.SetDocumentTooltip();
        }
    }

    static void Hint_PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        QueryToolDocumentViewModel? document = d as QueryToolDocumentViewModel;
        if (document != null)
        {
            document.SetDocumentTooltip();
        }
    }

    static void LexerLanguage_PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is QueryToolDocumentViewModel document)
        {
            if (e.NewValue is string language)
            {
                // Applies the lexer to the editor when one is attached. Without an editor this
                // does nothing, and SetSqlEditorHelper applies it later.
                document.SetLexerLanguage(document.owner, document.ExecutionOptions, language);
            }
        }
    }

    /// <summary>
    /// Asks the user for the document's hint (its current hint given to change) and sets it when the user confirms.
    /// </summary>
    public System.Threading.Tasks.Task SetHintFromUserAsync(GlobalState owner, ExecutionOptions executionOptions)
    {
        string hint = Hint;

        if (GenericUIHelper.UserInteraction.AskQuestionString(owner, executionOptions, null, ref hint, DataContext.Current.Translations.fenladex_querytool_set_hint_title))
        {
            Hint = hint;
        }

        return System.Threading.Tasks.Task.CompletedTask;
    }
}
