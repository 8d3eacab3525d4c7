using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Interfaces;

namespace Draritix.Data.Windows.Providers.Logging
{
    /// <summary>
    /// Provider for simple actions and methods which can be used to test other providers.
    /// </summary>
    public class LoggingProvider : GenericServiceDataProvider
    {
        /// <summary>
        /// Global state used by the background writer.
        /// </summary>
        static readonly GlobalState _owner;

        /// <summary>
        /// Execution options used by the background writer.
        /// </summary>
        static readonly ExecutionOptions _executionOptions;

        /// <summary>
        /// Asynchronously writer of the log file.
        /// </summary>
        static BackgroundWorker backgroundWorker;

        /// <summary>
        /// Queue with buffered log lines for next asynchronously write.
        /// </summary>
        static Queue<String> queue;

        /// <summary>
        /// Guards enqueuing and the exchange of the queue instance.
        /// </summary>
        static readonly Object queueLock = new Object();

        /// <summary>
        /// Queue capacity.
        /// </summary>
        static Int32 queueCapacity;

        /// <summary>
        /// Whether the log writer has been started.
        /// </summary>
        static Boolean isInitialized;

        /// <summary>
        /// Trace listener forwarding trace lines to the log file.
        /// </summary>
        static DebugTraceListener debugTraceListener;

        /// <summary>
        /// Time in milliseconds to wait before the writer restarts.
        /// </summary>
        const Int32 BACKGROUND_WORKER_SLEEPING_TIME = 500;

        /// <summary>
        /// Typed data provider name.
        /// </summary>
        const String PROVIDER_NAME = "Logging";

        /// <summary>
        /// Sequence number of the logged actions.
        /// </summary>
        Int32 actionCounter;

        /// <summary>
        /// Constructs a new instance of the class Provider.
        /// </summary>
        public LoggingProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        : base(owner, executionOptions, sqlExecutionStep)
        {
        }

        /// <summary>
        /// Type code for this provider.
        /// </summary>
        protected override String MainCatalog => PROVIDER_NAME;

        /// <summary>
        /// Main category for this provider.
        /// </summary>
        public override String MainCategory => "Internal";

        /// <summary>
        /// The location is shared by all instances in the process. It is set through the provider
        /// attribute and read by the writer.
        /// </summary>
        static String logFileLocation;

        /// <summary>
        /// Static constructor of the type.
        /// </summary>
        static LoggingProvider()
        {
            // A static state and static options are created once for the background writer,
            // because its callbacks have no caller that could supply them.
            _owner            = GlobalState.ForAuto(nameof(LoggingProvider), nameof(_owner));
            _executionOptions = ExecutionOptions.GetDefaultExecutionOptions(_owner, null, null, false, nameof(_executionOptions));

            // 32 is the starting capacity, which the worker raises when the backlog grows.
            queueCapacity    = 32;
            // The queue exists from type load onward, so traces are buffered even before any
            // writer has started.
            queue            = new Queue<String>();
        }

        /// <summary>
        /// Returns specific properties of this provider, possibly regarding a connection.
        /// </summary>
        public override ProviderAttributes GetProviderAttributes(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        { 
            ProviderAttributes result =
                new ProviderAttributes();

            // The "log" attribute reads and writes the static location, so setting it through any
            // instance changes it for every instance in the process.
            result.Add(
                owner                   , 
                executionOptions        ,
                new ProviderAttribute<String>(
                    owner               ,
                    executionOptions    ,
                    sqlExecutionStep    ,
                    typeof(LoggingProvider)       ,
                    "log",
                    null,
                    "{res:fenladex_pae_log}",
                    null,
                    null,
                    (_, _, _) => logFileLocation,
                    (_, _, _, value) =>
                    {
                        // Changing the location after the writer has started redirects later
                        // appends without creating or emptying the new file, and TryLogTrace skips
                        // writing until that file exists.
                        logFileLocation = value;
                    },
                    true,
                    true,
                    true,
                    false,
                    ProviderAttributeValueDisplaySecurityLevel.Show,
                    null));

            // Only the log location attribute is exposed.
            return result;
        }

        /// <summary>
        /// Invoked by the system right after the instance of the type has been constructed.
        /// </summary>
        protected override void OnInitialize(GlobalState owner, ExecutionOptions executionOptions)
        {
            base.OnInitialize(owner, executionOptions);

            // Writer state is static, so only the first instance that initializes while a log
            // location is set starts the writer for the whole process. Later instances skip this
            // block. If no location is set at that moment, nothing is started, and a location set
            // afterwards only takes effect when another instance initializes.
            if (!isInitialized &&
                !String.IsNullOrEmpty(logFileLocation))
            {
                // The log file is created, or emptied, before the writer starts, so the first
                // append finds the file in place.
                Initialize(owner, executionOptions);

                // The listener is reused if one already exists, so a second start never creates
                // another one.
                if (debugTraceListener == null)
                {
                    debugTraceListener = new DebugTraceListener(owner, executionOptions);
                }

                // The listener is registered with both the Debug and the Trace listener
                // collections, so messages written through either reach this log; where both are
                // one collection, as on the classic framework, it is added once.
                System.Diagnostics.Debug.Listeners.Add(debugTraceListener);
                if (!System.Diagnostics.Trace.Listeners.Contains(debugTraceListener))
                {
                    System.Diagnostics.Trace.Listeners.Add(debugTraceListener);
                }

                // Only the instance that runs this block is subscribed, and only its Uninitialize
                // removes the handler.
                debugTraceListener.TraceWritten += DebugTraceListener_Written;

                backgroundWorker = new BackgroundWorker();

                // Each worker pass runs on a thread-pool thread, so file writes never happen on
                // the caller's thread.
                backgroundWorker.DoWork += backgroundWorker_overruled;
                backgroundWorker.RunWorkerCompleted += Worker_RunWorkerCompleted;

                backgroundWorker.RunWorkerAsync();

                // The flag is set last, after the writer has started.
                isInitialized = true;
            }
        }

        /// <summary>
        /// Counts restarts of the writer over the whole process. It is only ever incremented.
        /// </summary>
        static Int32 workerInterruptionCount;

        /// <summary>
        /// Recovery mechanism for when the thread with the writer stops working
        /// while we do not want to have locks.
        /// </summary>
        private void Worker_RunWorkerCompleted(Object sender, RunWorkerCompletedEventArgs e)
        {
            // A warning is written on every completion, including normal ones, because each pass
            // ends here.
            DraritixTrace.WriteLine(
                _owner,
                _executionOptions,
                $"Sleep for {BACKGROUND_WORKER_SLEEPING_TIME:N0} ms before logging continues.",
                "itgenlpr008",
                loggingLevel: LoggingLevel.Warning);

            // The pause sets the write interval. The interruption counter grows by one with every
            // pass and is handed to the sleep call.
            ThreadUtility.Sleep(
                _owner,
                _executionOptions,
                null,
                BACKGROUND_WORKER_SLEEPING_TIME,
                "itgenlpr015",
                "logging worker completed",
                null,
                null,
                ++workerInterruptionCount);

            // Restarting only while the worker field is set means that clearing the field ends the
            // loop after the current pause.
            if (backgroundWorker != null)
            {
                // RunWorkerAsync is valid here because the completed event is raised after the
                // worker is no longer busy.
                backgroundWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Writes the buffered trace lines to the log file.
        /// </summary>
        private void backgroundWorker_overruled(Object sender, DoWorkEventArgs e)
        {
            // The new queue's capacity is twice the backlog just drained, and it never shrinks.
            // For example, 20 waiting entries give 40, which is above 32, so every later queue is
            // created with room for 40. This keeps a busy period from making the next queue grow
            // step by step.
            Int32 lineCount = queue.Count * 2;

            if (lineCount > queueCapacity)
            {
                queueCapacity = lineCount;
            }

            Queue<String> newQueue = 
                new Queue<String>(queueCapacity);

            // Swapping in a fresh queue lets callers keep enqueuing into the new instance while
            // this pass drains the old one without holding its lock. After the exchange, only this
            // worker reads currentQueue.
            Queue<String> currentQueue;
            lock (queueLock)
            {
                currentQueue = 
                    Interlocked.Exchange(ref queue, newQueue);
            }

            // The field only ever receives a queue created in this class, so this guards just
            // against the exchange returning no instance.
            if (currentQueue != null)
            {
                // The buffer starts with room for an estimated 256 characters per entry. For
                // example, 10 entries start it at 2,560 characters, and it grows beyond that if
                // needed.
                StringBuilder sb = new StringBuilder(currentQueue.Count * 256);

                try
                {
                    // Entries are joined with no separator. Formatted entries from AddTrace
                    // already end with a line break. Plain messages from the single-argument
                    // AddTrace do not, so they run straight into the next entry.
                    while (currentQueue.Count > 0)
                    {
                        sb.Append(currentQueue.Dequeue());
                    }
                }
                catch (Exception ex)
                {
                    DraritixTrace.WriteLine(
                        _owner,
                        _executionOptions,
                        StringifyFormat.FormatSafe("Ignoring exception: {0}", ex),
                        "itgenlpr006",
                        loggingLevel: LoggingLevel.Info);
                }

                // An empty pass writes nothing, so idle cycles never touch the file.
                if (sb.Length > 0)
                {
                    // Everything drained in one pass goes to the file in a single append call.
                    TryLogTrace(_owner, _executionOptions, sb.ToString());
                }
            }
        }

        /// <summary>
        /// Writes a trace line to the log file.
        /// </summary>
        void DebugTraceListener_Written(Object sender, TraceWrittenEventArgs e)
        {
            // Trace output can come from anywhere in the process, so any failure while queuing is
            // swallowed rather than passed back to the code that wrote the trace.
            try
            {
                AddTrace(e.Message);
            }
            catch (Exception)
            {
                // Never stop.
            }
        }

        /// <summary>
        /// Invoked when the object is to be closed.
        /// </summary>
        public override void Uninitialize(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            // The handler is removed only when a listener exists. The listener itself stays in the
            // Debug and Trace collections, and the writer loop keeps running.
            if (debugTraceListener != null)
            {
                debugTraceListener.TraceWritten -= DebugTraceListener_Written;
            }

            base.Uninitialize(owner, executionOptions, sqlExecutionStep);
        }

        /// <summary>
        /// Name of the provider.
        /// </summary>
        public override String Name => PROVIDER_NAME;

        /// <summary>
        /// Long name label.
        /// </summary>
        public override String DisplayName => "{res:fenladex_logging}";

        /// <summary>
        /// Short name label.
        /// </summary>
        public override String ShortName => "logging";

        /// <summary>
        /// Abbreviation label.
        /// </summary>
        public override String Abbreviation => "lgg";

        /// <summary>
        /// Descriptive text of the type.
        /// </summary>
        public override String Description => "{res:fenladex_logging_provider_description_text}";

        /// <summary>
        /// General instructions and documentation URL of the typed data provider.
        /// </summary>
        public override String Documentation => null;

        /// <summary>
        /// URI to the platform documentation.<br/>
        /// <br/>
        /// Used to view the official API documentation.
        /// </summary>
        public override String PlatformTechnicalDocumentationURL => null;

        /// <summary>
        /// Default user logon code for the type.
        /// </summary>
        public override String DefaultUserLogonCode => null;

        /// <summary>
        /// Default password for the type.
        /// </summary>
        public override String DefaultPassword => null;

        /// <summary>
        /// Scenario under which the user logon code can be edited.<br/>
        /// <br/>
        /// Used to create new and test existing connections.
        /// </summary>
        public override Editability UserLogonCodeMode => Editability.ReadOnly;

        /// <summary>
        /// Scenario under which the password can be edited.<br/>
        /// <br/>
        /// Used to create new and test existing connections.
        /// </summary>
        public override Editability PasswordMode => Editability.ReadOnly;

        /// <summary>
        /// Every instance reports the same fixed connection id.
        /// </summary>
        static readonly Guid defaultConnectionId = new Guid("0070E1AF-C3DE-4CAF-B9F8-A7695DEC2C75");

        /// <summary>
        /// Either the empty guid, or the unique identifier of a wizard-only configured provider.
        /// </summary>
        public override Guid DefaultConnectionId => defaultConnectionId;

        /// <summary>
        /// Label name for the user logon code.<br/>
        /// <br/>
        /// Used to overrule defaults.
        /// </summary>
        public override String UserLogOnCodeLabel => null;

        /// <summary>
        /// Label name for the password.<br/>
        /// <br/>
        /// Used to overrule defaults.
        /// </summary>
        public override String PasswordLabel => null;

        /// <summary>
        /// Descriptive text for the password hint.<br/>
        /// <br/>
        /// Used to overrule defaults.
        /// </summary>
        public override String PasswordHint => null;

        /// <summary>
        /// Name of the URI to an icon sized 16x16 pixels.
        /// </summary>
        public override String IconResourceName16 => null;

        /// <summary>
        /// Name of the URI to an icon sized 32x32 pixels.
        /// </summary>
        public override String IconResourceName32 => null;

        /// <summary>
        /// Descriptive text for the user logon code hint.<br/>
        /// <br/>
        /// Used to overrule defaults.
        /// </summary>
        public override String UserLogonCodeHint => null;

        /// <summary>
        /// URL to the general instructions page on the Internet.      
        /// </summary>
        public override String DocumentationURL => null;

        /// <summary>
        /// URL to the general download page for the data provider on the Internet.
        /// </summary>
        public override String DownloadImplementationURL => null;

        /// <summary>
        /// Whether production use of the data provider is allowed.<br/>
        /// <br/>
        /// Used to show errors when starting a production application.
        /// </summary>
        public override Boolean IsProductionUseAllowed => true;

        /// <summary>
        /// Whether the provider queries are always publicly observed.
        /// </summary>
        public override Boolean IsPublicDataSource => false;

        /// <summary>
        /// Whether easy use is published.
        /// </summary>
        public override Boolean IsCommunityEdition => false;

        /// <summary>
        /// Whether joins are limited to a small number for this provider.
        /// </summary>
        public override Boolean IsInfluencerMaximumNumberOfJoins => false;

        /// <summary>
        /// Invoked right after the open, after the data providers have been organized and reset.
        /// </summary>
        protected override void OnAfterOpenInternal(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, String context)
        {
            base.OnAfterOpenInternal(owner, executionOptions, sqlExecutionStep, context);

            // The trace is queued after the base open has completed, so it is only logged when the
            // open did not throw.
            AddTrace("After Open");
        }

        /// <summary>
        /// Invoked when the connection is to be closed.
        /// </summary>
        protected override void OnClose(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            // The trace is queued before the base close runs.
            AddTrace("Close");

            base.OnClose(owner, executionOptions, sqlExecutionStep);
        }

        /// <summary>
        /// Invoked right after the connection is to be reinitialized.
        /// </summary>
        public void AfterReinitializeConnection(GlobalState owner, ExecutionOptions executionOptions)
        {
            AddTrace("ReInitializeConnection");
        }

        /// <summary>
        /// Begins an atomic transaction.
        /// </summary>
        public override ActionResultStatus BeginTransaction(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            AddTrace("Begin transaction");

            // Transactions are only recorded and never started. Each transaction call reports the
            // action as unsupported and ignored.
            return ActionResultStatus.Incapable;
        }

        /// <summary>
        /// Commits or rollbacks the atomic transaction, depending on <see paramref="transactionCompletion"/>.
        /// </summary>
        public override ActionResultStatus EndTransaction(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, TransactionCompletion transactionCompletion)
        {
            // The completion kind is logged so that commits and rollbacks can be told apart in the
            // file.
            AddTrace(owner, executionOptions, "End transaction", new Dictionary<String, Object> { { "transactionCompletion", transactionCompletion } });

            return ActionResultStatus.Incapable;
        }

        /// <summary>
        /// Executes an action, i.e. a query without result set, such as INSERT, UPDATE and DELETE.<br/>
        /// <br/>
        /// Named parameters are optional and would normally correspond to bind variables.
        /// </summary>
        public override (ActionResultStatus, Int64)
        ExecuteAction(
            GlobalState      owner                   ,
            ExecutionOptions executionOptions        ,
            SqlExecutionStep sqlExecutionStep        ,
            String           action                  ,
            ParameterList    parameters              ,
            String           callSafeNameOverrule    = null
        )
        {
            // Without parameters, the statement text is queued as a plain message with no header
            // and no line break.
            if (parameters == null)
            {
                AddTrace(action);
            }
            else
            {
                AddTrace(
                    owner                             ,
                    executionOptions                  ,
                    action                            , 
                    new Dictionary<String, Object>
                    {
                        { "parameters", parameters }
                    }
                );
            }

            // No rows are touched, so the status marks the action as ignored, and the count is -1
            // rather than a real number.
            return (ActionResultStatus.Incapable, -1);
        }

        /// <summary>
        /// Executes an action returning a single value, such as a query comprising a synchronous request to an endpoint.
        /// </summary>
        public override
        (ActionResultStatus, Object)
        ExecuteScalar(
            GlobalState       owner                   ,
            ExecutionOptions  executionOptions        ,
            SqlExecutionStep  sqlExecutionStep        ,
            String            action                  ,
            ParameterList     parameters              ,
            String            callSafeNameOverrule    = null
        )
        {
            // Same logging rule as ExecuteAction: the formatted entry is used only when parameters
            // exist.
            if (parameters == null)
            {
                AddTrace(action);
            }
            else
            {
                AddTrace(
                    owner                             ,
                    executionOptions                  ,
                    action                            , 
                    new Dictionary<String, Object>
                    {
                        { "parameters", parameters }
                    }
                );
            }
            // No value is produced, so callers receive null along with the ignored status.
            return (ActionResultStatus.Incapable, null);
        }

        /// <summary>
        /// Executes an action returning a result set, such as a select query.
        /// </summary>
        public override
        (ActionResultStatus, ResultSet)
        ExecuteTable(
            GlobalState      owner                   , 
            ExecutionOptions executionOptions        , 
            SqlExecutionStep sqlExecutionStep        ,
            String           action                  , 
            ParameterList    parameters              ,
            String           callSafeNameOverrule    = null
        )
        {
            // Same logging rule as ExecuteAction: the formatted entry is used only when parameters
            // exist.
            if (parameters == null)
            {
                AddTrace(action);
            }
            else
            {
                AddTrace(
                    owner                             ,
                    executionOptions                  ,
                    action                            , 
                    new Dictionary<String, Object>
                    {
                        { "parameters", parameters }
                    }
                );
            }

            // No result set is built, so callers receive null along with the ignored status.
            return (ActionResultStatus.Incapable, null);
        }

        /// <summary>
        /// Executes a query with the specified request criteria.<br/>
        /// <br/>
        /// Negative signals are thrown as an Exception.
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">Execution execution options to apply.</param>
        /// <param name="sqlExecutionStep">SQL/DML execution state.</param>
        /// <param name="entityFields">Names of the query columns to retrieve; if null, all columns of the object should be retrieved.</param>
        /// <param name="queryObject">Object or table to retrieve.</param>
        /// <param name="parameters">Optional bind variable names and corresponding values.</param>
        /// <param name="fetchSingle">Whether a single record suffices.</param>
        /// <param name="fetchCountFirst">Whether to fetch count first and then, if non-zero, the fields.</param>
        /// <param name="pagingSteps">Suggested paginign steps; use rows (can be null).</param>
        /// <param name="fetchCount">Whether to fetch a record count as an approximation of the number of records.</param>
        /// <returns>Tuple with the status, the result set and the source record count.</returns>
        protected override (ActionResultStatus, ResultSet, Int64)
        FetchInternal(
            GlobalState      owner                   ,
            ExecutionOptions executionOptions        ,
            SqlExecutionStep sqlExecutionStep        ,
            EntityFieldCollection entityFields       ,
            QueryObject      queryObject             ,
            ParameterList    parameters              ,
            Boolean          fetchSingle             ,
            Boolean          fetchCountFirst         ,
            Int32            pagingSteps             ,
            Boolean          fetchCount
        )
        {
            // A null field list is rejected before anything is logged, so the log only shows
            // fetches that passed this check.
            if (entityFields == null)
            {
                throw new DraritixSystemException(
                    owner         ,
                    executionOptions,
                    "itgenlpr003",            
                    "The list of fields to retrieve is missing.");
            }

            // Every fetch option is logged, including parameters that may be null, so the log
            // shows exactly how the fetch was requested.
            AddTrace(
                owner                        ,
                executionOptions                     ,
                "Fetch"                      , 
                new Dictionary<String, Object>
                {
                    { "entityFields", entityFields },
                    { "queryObject", queryObject },
                    { "parameters", parameters },
                    { "fetchSingle", fetchSingle },
                    { "fetchCountFirst", fetchCountFirst },
                    { "pagingSteps", pagingSteps },
                    { "fetchCount", fetchCount }
                }
            );

            // No rows are fetched, so the result set is null and the source record count is -1.
            return (ActionResultStatus.Incapable, null, -1);
        }

        /// <summary>
        /// Inserts an item using parameterized query.
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">Execution execution options to apply.</param>
        /// <param name="sqlExecutionStep">SQL/DML execution state.</param>
        /// <param name="entityFields">Column names to insert (fetchable is ignored).</param>
        /// <param name="parameterList">Values to assign to the fields.</param>
        /// <param name="partitionCode">Target partition qualification; if null, the impersonate qualifier is used.</param>
        /// <param name="identifiedBy">Qualification method of the field set.</param>
        /// <param name="attachTo">Field serving as the next qualification.</param>
        /// <returns>Result status of the action</returns>
        public override (ActionResultStatus, InsertResponse)
        Insert(
            GlobalState           owner                   ,
            ExecutionOptions      executionOptions        ,
            SqlExecutionStep      sqlExecutionStep        ,
            EntityFieldCollection entityFields            ,
            ParameterList         parameterList           ,
            String                partitionCode           ,
            Object                identifiedBy            ,
            Object                attachTo
        )
        {
            // Inserts are checked in order: missing fields, then missing values, then an empty
            // value list. Each case throws with its own code and logs nothing.
            if (entityFields == null)
            {
                throw new DraritixSystemException(
                    owner         ,
                    executionOptions,
                    "itgenlpr009",            
                    "Missing fields.");
            }

            if (parameterList == null)
            {
                throw new DraritixSystemException(
                    owner         ,
                    executionOptions,
                    "itgenlpr010",            
                    "Missing parameter values.");
            }

            // A list that exists but holds no values is rejected as well.
            if (!parameterList.Any())
            {
                throw new DraritixSystemException(
                    owner         ,
                    executionOptions,
                    "itgenlpr011",            
                    "The list with parameter values is empty.");
            }

            // Only the fields and values are logged. The partition code and the qualifiers are
            // left out.
            AddTrace(
                owner                        ,
                executionOptions                     ,
                "Insert"                     , 
                new Dictionary<String, Object>
                {
                    { "entityFields", entityFields },
                    { "values", parameterList }
                }
            );

            // No insert happens, so the insert response is null.
            return (ActionResultStatus.Incapable, null);
        }

        /// <summary>
        /// Insert a single record.<br/>
        /// <br/>
        /// Only supported when the column names do not offer request conditions.
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">Execution execution options to apply.</param>
        /// <param name="sqlExecutionStep">SQL/DML execution state.</param>
        /// <param name="entityFields">Field definition collection for the parameter values.</param>
        /// <param name="parameterList">Values for the columns.</param>
        /// <param name="partitionCode">Target partition qualification; if null, the impersonate qualifier is used.</param>
        /// <param name="identifiedBy">Qualification method of the field set.</param>
        /// <param name="attachTo">Field serving as the next qualification.</param>
        /// <returns>Tuple with both a completion status and the insert response.</returns>
        public override (ActionResultStatus, InsertResponse)
        InsertReturnAffectedCount(
            GlobalState      owner                          ,
            ExecutionOptions executionOptions               ,
            SqlExecutionStep sqlExecutionStep               ,
            EntityFieldCollection entityFields              ,
            ParameterList         parameterList             ,
            String                partitionCode             ,
            Object                identifiedBy              ,
            Object                attachTo
        )
        {
            // Same checks as Insert, with different error codes.
            if (entityFields == null)
            {
                throw new DraritixSystemException(
                    owner         ,
                    executionOptions,
                    "itgenlpr012",            
                    "The list with entity fields is null.");
            }

            if (parameterList == null)
            {
                throw new DraritixSystemException(
                    owner         ,
                    executionOptions,
                    "itgenlpr013",            
                    "The list with parameter values is null.");
            }

            if (!parameterList.Any())
            {
                throw new DraritixSystemException(
                    owner         ,
                    executionOptions,
                    "itgenlpr014",            
                    "The list with parameter values is empty.");
            }

            AddTrace(
                owner                        ,
                executionOptions                     ,
                "InsertReturnAffectedCount"  , 
                new Dictionary<String, Object>
                {
                    { "entityFields", entityFields },
                    { "values", parameterList }
                }
            );

            // This variant reports a failed insert response instead of null, so callers that
            // inspect the response see a failure.
            return (ActionResultStatus.Incapable, InsertResponse.ACTION_FAILED);
        }

        /// <summary>
        /// Updates all rows with the specified column names and values.
        /// </summary>
        /// <returns>Tuple with the status and the number of updated rows.</returns>
        public override (ActionResultStatus, Int64)
        Update(
            GlobalState           owner            ,
            ExecutionOptions      executionOptions ,
            SqlExecutionStep      sqlExecutionStep ,
            EntityFieldCollection entityFields     ,
            QueryObject           queryObject      ,
            ParameterList         parameterList    ,
            ResultSet             sourceContext
        )
        {
            // Update performs no argument checks. Null fields, query object or values are logged
            // as they are, and the source context is not logged.
            AddTrace(
                owner        ,
                executionOptions     ,
                "Update"     , 
                new Dictionary<String, Object>
                {
                    { "entityFields", entityFields },
                    { "queryObject", queryObject },
                    { "values", parameterList }
                }
            );

            // No rows are updated, so the count is -1.
            return (ActionResultStatus.Incapable, -1);
        }

        /// <summary>
        /// Deletes all rows.
        /// </summary>
        /// <returns>Tuple with the status and the number of deleted rows.</returns>
        public override (ActionResultStatus, Int64)
        Delete(
            GlobalState           owner            ,
            ExecutionOptions      executionOptions ,
            SqlExecutionStep      sqlExecutionStep ,
            EntityFieldCollection entityFields     ,
            QueryObject           queryObject
        )
        {
            // Delete performs no argument checks. Unlike the other entries, it also logs the
            // execution options.
            AddTrace(
                owner        ,
                executionOptions     ,
                "Delete"     , 
                new Dictionary<String, Object>
                {
                {"entityFields"     , entityFields}
              , {"queryObject"      , queryObject}
              , {"executionOptions" , executionOptions } }
            );

            // No rows are deleted, so the count is -1.
            return (ActionResultStatus.Incapable, -1);
        }

        /// <summary>
        /// Executes a given action, ignoring the SQL completely.
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">Execution execution options to apply.</param>
        /// <param name="sqlExecutionStep">SQL/DML execution state.</param>
        /// <param name="parameters">Parameters to pass along.</param>
        /// <param name="actionSql">Provider specific action (such as an API request).</param>
        /// <param name="callSafeNameOverrule">Optional name for error reporting.</param>
        /// <returns>Tuple with both a completion status and the number of affected records.</returns>
        public override (ActionResultStatus, Int64)
        PassthroughSqlAction(
            GlobalState       owner                   ,
            ExecutionOptions  executionOptions        ,
            SqlExecutionStep  sqlExecutionStep        ,
            String            actionSql               ,
            ParameterList     parameters              ,
            String            callSafeNameOverrule    )
        {
            // The statement text is always logged. Parameters are added only when present.
            if (parameters == null)
            {
                AddTrace(
                    owner                        ,
                    executionOptions                     ,
                    "PassthroughSqlAction"             , 
                    new Dictionary<String, Object>
                    {
                        { "actionSql", actionSql }
                    }
                );
            }
            else
            {
                AddTrace(
                    owner                        ,
                    executionOptions                     ,
                    "PassthroughSqlAction"             , 
                    new Dictionary<String, Object>
                    {
                        { "actionSql", actionSql },
                        { "parameters", parameters }
                    }
                );
            }

            // No action runs, so the count is -1.
            return (ActionResultStatus.Incapable, -1);
        }

        /// <summary>
        /// Executes a given action returning a scalar value, ignoring the SQL completely.
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">Execution execution options to apply.</param>
        /// <param name="sqlExecutionStep">SQL/DML execution state.</param>
        /// <param name="parameters">Parameters to pass along.</param>
        /// <param name="actionSql">Provider specific action (such as an API request).</param>
        /// <param name="callSafeNameOverrule">Optional name for error reporting.</param>
        /// <returns>Tuple with both a completion status and the value returned from the template.</returns>
        public override (ActionResultStatus, Object)
        PassthroughSqlActionScalar(
            GlobalState      owner                  ,
            ExecutionOptions executionOptions       ,
            SqlExecutionStep sqlExecutionStep       ,
            String           actionSql              ,
            ParameterList    parameters             ,
            String           callSafeNameOverrule   = null
        )
        {
            // The attributes are collected step by step so that each optional part is added only
            // when present.
            var attributes = new Dictionary<String, Object>();

            attributes.AddSafe(
                owner                        ,
                executionOptions                     ,
                "actionSql",
                actionSql);

            // Parameters are added only when present.
            if (parameters != null)
            {
                attributes.AddSafe(
                    owner                        ,
                    executionOptions                     ,
                    "parameters",
                    parameters);
            }

            // The name override is logged only in this passthrough variant, and only when it is
            // not empty.
            if (!String.IsNullOrEmpty(callSafeNameOverrule))
            {
                attributes.AddSafe(
                    owner                        ,
                    executionOptions                     ,
                    "callSafeNameOverrule",
                    callSafeNameOverrule);
            }

            AddTrace(
                owner                        ,
                executionOptions                     ,
                "PassthroughSqlActionScalar"             , 
                attributes
            );

            // No value is produced, so callers receive null.
            return (ActionResultStatus.Incapable, null);
        }

        /// <summary>
        /// Executes a given action returning a result set, ignoring the SQL completely.
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">Execution execution options to apply.</param>
        /// <param name="sqlExecutionStep">SQL/DML execution state.</param>
        /// <param name="parameters">Parameters to pass along.</param>
        /// <param name="actionSql">Provider specific action (such as an API request).</param>
        /// <param name="callSafeNameOverrule">Optional name for error reporting.</param>
        /// <returns>Tuple with both a completion status and the result set.</returns>
        public override (ActionResultStatus, ResultSet)
        PassthroughSqlActionTable(
            GlobalState      owner                  ,
            ExecutionOptions executionOptions       ,
            SqlExecutionStep sqlExecutionStep       ,
            String           actionSql              ,
            ParameterList    parameters             ,
            String           callSafeNameOverrule   = null,
            String           originMethod           = null,
            Int32?           originLineNumber       = null
        )
        {
            // The origin method and line number are accepted but not logged.
            if (parameters == null)
            {
                AddTrace(
                    owner                        ,
                    executionOptions                     ,
                    "PassthroughSqlActionTable"             , 
                    new Dictionary<String, Object>
                    {
                        { "actionSql", actionSql }
                    }
                );
            }
            else
            {
                AddTrace(
                    owner                        ,
                    executionOptions                     ,
                    "PassthroughSqlActionTable"             , 
                    new Dictionary<String, Object>
                    {
                        { "actionSql", actionSql },
                        { "parameters", parameters }
                    }
                );
            }

            // No result set is built, so callers receive null.
            return (ActionResultStatus.Incapable, null);
        }

        /// <summary>
        /// Whether the provider implies a static database model.
        /// </summary>
        public override Boolean IsDataModelStatic => true;

        /// <summary>
        /// Returns a list of available partitions for the current user in the database.
        /// </summary>
        public override (ActionResultStatus, PartitionInfo)
        GetPartitionsUncached(
            GlobalState      owner                        , 
            ExecutionOptions executionOptions             , 
            SqlExecutionStep sqlExecutionStep             ,
            Boolean          failWhenPartitionListNotAvailable
        )
        {
            // Partitions are never listed. Callers receive null even if they asked for a failure
            // when no list is available.
            AddTrace("GetPartitions");

            return (ActionResultStatus.Incapable, null);
        }

        /// <summary>
        /// Sets the partitions in which to search for additional objects.<br/>
        /// <br/>
        /// Depending on <see paramref="setPartitionMode"/>, the partitions are added to or replace any existing selection list.
        /// </summary>
        public override ActionResultStatus SetSelectedPartitions(
            GlobalState      owner                   , 
            ExecutionOptions executionOptions        , 
            SqlExecutionStep sqlExecutionStep        , 
            SetPartitionMode setPartitionMode,
            String[]         partitions)
        {
            // The selection mode and the partition names are not logged. Only the call itself is
            // recorded.
            AddTrace("SetSelectedPartitions");

            // The partition selection is left unchanged.
            return ActionResultStatus.Incapable;
        }

        /// <summary>
        /// Produces query metadata based on a sample query.
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">Execution execution options to apply.</param>
        /// <param name="sqlExecutionStep">SQL/DML execution state.</param>
        /// <param name="baseObject">Basis for column names when no name is given explicitly in <paramref name="actionSql"/>.</param>
        /// <param name="actionSql">SQL statement to execute.</param>
        /// <param name="parameters">Any optional bind variables.</param>
        /// <returns>Database columns implied by the query.</returns>
        public override (ActionResultStatus, DatabaseColumnDefinitionCollection)
        GetQueryMetadata(
            GlobalState      owner                        , 
            ExecutionOptions executionOptions             , 
            SqlExecutionStep sqlExecutionStep             ,
            String           baseObject                   ,
            String           actionSql                    ,
            ParameterList    parameters) 
        {
            // The base object and the statement text are always logged. Parameters are added only
            // when present.
            if (parameters == null)
            {
                AddTrace(
                    owner                           ,
                    executionOptions                ,
                    "GetQueryMetadata", 
                    new Dictionary<String, Object>
                    {
                        { "baseObject", baseObject },
                        {
                            "actionSql", actionSql
                        }
                    }
                );
            }
            else
            {
                AddTrace(
                    owner                         ,
                    executionOptions                     ,
                    "GetQueryMetadata", 
                    new Dictionary<String, Object>
                    {
                        { "baseObject", baseObject },
                        {
                            "actionSql", actionSql
                        },
                        { "parameters", parameters }
                    }
                );
            }

            // No column definitions are derived, so callers receive null.
            return (ActionResultStatus.Incapable, null);
        }

        /// <summary>
        /// Returns a <see cref="DatabaseMetadata"/> object to facilitate metadata reading.
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">Execution execution options to apply.</param>
        /// <param name="sqlExecutionStep">SQL/DML execution state.</param>
        /// <returns>Tuple with the status and the database metadata.</returns>
        public override (ActionResultStatus, DatabaseMetadata)
        GetDatabaseMetadata(
            GlobalState      owner                        , 
            ExecutionOptions executionOptions             , 
            SqlExecutionStep sqlExecutionStep)
        {
            // No metadata object is created, so callers receive null.
            AddTrace("GetDatabaseMetadata");

            return (ActionResultStatus.Incapable, null);
        }

        /// <summary>
        /// Gets object metadata for the specified object, this may also contain a simple verification and corrections to the name.
        /// </summary>
        public override (ActionResultStatus, DataContainerColumnMetadata, String, String, String) 
        GetObjectMetadata(
            GlobalState           owner                  , 
            ExecutionOptions      executionOptions       , 
            SqlExecutionStep      sqlExecutionStep       ,
            String                fullyQualifiedName     , 
            Boolean               raiseErrorIfNotFound)
        {
            // The name is logged under "objectName". The raise-if-not-found flag is neither logged
            // nor acted on.
            AddTrace(
                owner                           ,
                executionOptions                ,
                "GetObjectMetadata",
                new Dictionary<String, Object>
                {
                    { "objectName", fullyQualifiedName }
                }
            );

            // All metadata and name parts are null, whatever the object name.
            return (ActionResultStatus.Incapable, null, null, null, null);
        }

        private void Initialize(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Without a configured location, no file is created, and TryLogTrace then writes
            // nothing.
            if (!String.IsNullOrEmpty(logFileLocation))
            {
                // File.Create truncates an existing file, so each process start begins with an
                // empty log. Disposing at once releases the handle so that later appends can open
                // the file.
                File.Create(logFileLocation).Dispose();
            }
        }

        /// <summary>
        /// Adds trace to write to disk without line format.
        /// </summary>
        /// <param name="message">Message to log.</param>
        private void AddTrace(String message)
        {
            // Plain messages skip the header, the counter and the trailing line break.
            addTrace(message);
        }

        /// <summary>
        /// Adds trace to write to disk.
        /// </summary>
        private void AddTrace(GlobalState owner, ExecutionOptions executionOptions, String action, Dictionary<String, Object> attributes)
        {
            // Each formatted entry is a header line, an action line and one line per attribute,
            // all ending with a line break.
            StringBuilder message =
                new StringBuilder(256);

            // The header is padded with dashes to 150 characters as a visual divider. For example,
            // "Action 7" is 8 characters followed by 142 dashes. The counter belongs to this
            // instance, starts at 0 and increases once per formatted entry.
            message
                .Append(
                    StringifyFormat
                        .FormatSafe("Action {0}", actionCounter++)
                        .PadRight(150, '-')
                );
            message.AppendLine();

            message.AppendFormat("Action: {0}", action);
            message.AppendLine();

            // A null attribute dictionary gives just the header and the action line.
            if (attributes != null)
            {
                foreach (var kvp in attributes)
                {
                    // Values are written through their default string form, so for collections and
                    // other complex objects the output depends on their ToString implementation.
                    message.AppendFormat("Attribute {0}: {1}", kvp.Key, kvp.Value);
                    message.AppendLine();

                }
            }

            addTrace(message.ToString());
        }

        private void addTrace(String messageLine)
        {
            // The queue is read from the field each time, so an entry goes into whichever queue is
            // current at that moment. Entries are dropped only if no queue exists.
            if (queue != null)
            {
                // The lock is shared with the worker's exchange, so an entry is never added to a
                // queue that the worker is already draining.
                lock (queueLock)
                {
                    queue.Enqueue(messageLine);
                }
            }
        }

        private void TryLogTrace(GlobalState owner, ExecutionOptions executionOptions, String message)
        {
            // Appending happens only while the file still exists. If it is deleted while the
            // process runs, the drained lines are dropped rather than the file being created
            // again.
            if (!String.IsNullOrEmpty(logFileLocation) &&
                FileBasicUtility.CheckFileExists(owner, executionOptions, logFileLocation, false))
            {
                FileBasicUtility.AppendAllTextToFile(
                    owner,
                    executionOptions,
                    logFileLocation,
                    message,
                    false);
            }
        }

        /// <summary>
        /// Outside code can read the location, but only this class can change it.
        /// </summary>
        public static String LogFileLocation
        {
            get => logFileLocation;
            private set => logFileLocation = value;
        }
    }
}
