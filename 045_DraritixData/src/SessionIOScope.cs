using Draritix.Basics;
using System;
using System.Diagnostics;
using System.Threading;

namespace Draritix.Data
{
    /// <summary>
    /// Scope of a single session I/O: its timing, its progress and the registration of its outcome.
    /// </summary>
    public sealed class SessionIOScope : IDisposable
    {
        /// <summary>
        /// Progress reports are meant to be at least this many milliseconds apart.
        /// </summary>
        public const int PROGRESS_INTERVAL_MS = 250;

        private readonly GlobalState owner;
        private readonly ExecutionOptions executionOptions;
        private readonly DateTime startedUtc;
        private readonly TraceActivityScope _traceActivity;

        // The native-call counts this I/O is held in and the action it is counted under;
        // released once, on discard or by the caller.
        private StatementNativeCallCounts nativeCalls;
        private string nativeCallAction;

        /// <summary>
        /// The moment the scope was created, in stopwatch ticks.
        /// </summary>
        private readonly long beganTimestamp;

        /// <summary>
        /// The moment the connection was acquired, in stopwatch ticks; 0 until then.
        /// </summary>
        private long connectionAdmissionTimestamp;

        /// <summary>
        /// The first row of the fragment was observed; 0 while none was observed.
        /// </summary>
        private long firstRowTimestamp;

        /// <summary>
        /// The accumulated stopwatch ticks the fragment spent waiting at its source for data.
        /// </summary>
        private long fetchWaitTimestamp;

        /// <summary>
        /// Something accrued to <see cref="fetchWaitTimestamp"/>.
        /// </summary>
        private bool fetchWaitObserved;

        private readonly LoggedSessionIO _sessionIO;
        private readonly SqlExecutionStep _sqlExecutionStep;
        private readonly LoggedSessionGalvoDor _loggedSessionGalvoDor;
        private readonly IDataProvider _provider;
        private readonly IDataProvider _statisticsProvider;
        private readonly IProviderManager _manager;
        private readonly ObjectDefinition _objectDefinition;
        private readonly bool? _delaySend;

        /// <summary>
        /// The scope was discarded; it registered nothing and decremented no counters.
        /// </summary>
        private bool _isDiscarded;

        internal SessionIOScope(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            LoggedSessionGalvoDor loggedSessionGalvoDor,
            IDataProvider provider,
            IDataProvider statisticsProvider,
            IProviderManager providerManager,
            LoggedSessionIO sessionIO,
            ObjectDefinition objectDefinition,
            bool? delaySend)
        {
            // The stopwatch start is taken before anything else, so that pool wait and time to
            // first row include the scope's own setup.
            beganTimestamp = Stopwatch.GetTimestamp();
            this.owner               = owner;
            this.executionOptions    = executionOptions;
            _sqlExecutionStep        = sqlExecutionStep;
            _loggedSessionGalvoDor        = loggedSessionGalvoDor;
            _provider                = provider;
            _statisticsProvider      = statisticsProvider;
            _manager                 = providerManager;
            _sessionIO               = sessionIO;
            _objectDefinition        = objectDefinition;
            _delaySend               = delaySend;

            // The start time is taken from the record, so that the logged start and the durations
            // measured from it agree.
            startedUtc               = sessionIO.ExecutionDateUtc;
            _traceActivity = TraceActivity.Start(
                owner,
                executionOptions,
                "io " + ((provider ?? statisticsProvider)?.GetType().Name ?? "unknown"),
                ActivityKind.Client,
                null);
        }

        /// <summary>
        /// Begin pseudo-column.
        /// </summary>
        public DateTime StartedUtc
        {
            get
            {
                return startedUtc;
            }
        }

        /// <summary>
        /// Remembers which counts this call is held in and the action it counts for, so they can
        /// be released later.
        /// </summary>
        internal void SetNativeCall(StatementNativeCallCounts counts, string action)
        {
            nativeCalls      = counts;
            nativeCallAction = action;
        }

        /// <summary>
        /// Returns the I/O's weight to the governor.
        /// </summary>
        internal void ReleaseNativeCall()
        {
            // The exchange makes the release happen at most once, even when Discard and a caller
            // release at the same time; a second call finds null and decrements nothing.
            var counts = Interlocked.Exchange(ref nativeCalls, null);

            // Without a recorded action there is nothing to decrement, so counts set with a null
            // action are dropped without a release.
            if (counts is not null && nativeCallAction is not null)
            {
                counts.Decrement(nativeCallAction);
            }
        }

        /// <summary>
        /// Records when the fragment was admitted to its connection, for <see cref="PoolWaitMs"/>
        /// and <see cref="ToFirstRowMs"/>.
        /// </summary>
        public void MarkConnectionAcquired()
        {
            connectionAdmissionTimestamp = Stopwatch.GetTimestamp();
        }

        /// <summary>
        /// Records when the first row of the fragment was observed.
        /// </summary>
        public void MarkFirstRow()
        {
            firstRowTimestamp = Stopwatch.GetTimestamp();
        }

        /// <summary>
        /// Adds the time from the given start until now to the time the fragment spent waiting
        /// at its source for data.
        /// </summary>
        /// <param name="startTimestamp">When the fetch began, in stopwatch ticks.</param>
        public void AddFetchWait(long startTimestamp)
        {
            // Each fetch adds its own span, so several fetches add up; for example three waits of
            // 5 ms each give 15 ms.
            fetchWaitTimestamp += Stopwatch.GetTimestamp() - startTimestamp;
            fetchWaitObserved = true;
        }

        /// <summary>
        /// What belongs in the log entry column 'fetchms'; NaN where no fetch wait was recorded.
        /// </summary>
        public double FetchWaitMs
        {
            get
            {
                // Fetch wait is kept as a sum of ticks, so it is converted from 0; NaN tells a log
                // without fetches apart from one with a zero wait.
                return fetchWaitObserved
                    ? ToMilliseconds(0, fetchWaitTimestamp)
                    : double.NaN;
            }
        }

        /// <summary>
        /// What belongs in the log entry column 'poolms'; NaN where no connection acquisition was recorded.
        /// </summary>
        public double PoolWaitMs
        {
            get
            {
                // A timestamp of 0 means never marked; stopwatch timestamps read while running are
                // taken to be nonzero.
                return connectionAdmissionTimestamp == 0
                    ? double.NaN
                    : ToMilliseconds(beganTimestamp, connectionAdmissionTimestamp);
            }
        }

        /// <summary>
        /// What belongs in the log entry column 'firstrowms'; NaN where no row was observed.
        /// </summary>
        public double ToFirstRowMs
        {
            get
            {
                if (firstRowTimestamp == 0)
                {
                    return double.NaN;
                }

                // Time to first row counts from connection admission where it is known, so pool
                // wait is not counted twice; otherwise it counts from scope creation.
                var start = connectionAdmissionTimestamp == 0
                    ? beganTimestamp
                    : connectionAdmissionTimestamp;

                return ToMilliseconds(start, firstRowTimestamp);
            }
        }

        private static double ToMilliseconds(long start, long end)
        {
            // Ticks are turned into milliseconds by the stopwatch frequency; for example 2,500,000
            // ticks at 10,000,000 per second give 250 ms.
            return (end - start) * 1000.0 / Stopwatch.Frequency;
        }

        public LoggedSessionIO SessionIO
        {
            get
            {
                return _sessionIO;
            }
        }

        public SqlExecutionStep SqlExecutionStep
        {
            get
            {
                return _sqlExecutionStep;
            }
        }

        public LoggedSessionGalvoDor LoggedSessionGalvoDor
        {
            get
            {
                return _loggedSessionGalvoDor;
            }
        }

        public IDataProvider Provider
        {
            get
            {
                return _provider;
            }
        }

        public IDataProvider StatisticsProvider
        {
            get
            {
                return _statisticsProvider;
            }
        }

        public IProviderManager Manager
        {
            get
            {
                return _manager;
            }
        }

        public ObjectDefinition ObjectDefinition
        {
            get
            {
                return _objectDefinition;
            }
        }

        public bool? DelaySend
        {
            get
            {
                return _delaySend;
            }
        }

        public bool IsCompleted
        {
            get
            {
                return SessionIO.IsCompleted;
            }
        }

        public bool IsDiscarded
        {
            get
            {
                return _isDiscarded;
            }
            private set
            {
                _isDiscarded = value;
            }
        }

        /// <summary>
        /// Withdraws the session I/O without registering an outcome, releasing its weight and
        /// announcing its end. Not allowed once its outcome was registered.
        /// </summary>
        public void Discard(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Once the outcome is registered and reported the record can no longer be taken back,
            // so this is treated as a system error rather than ignored.
            if (IsCompleted)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenlss013",
                    $"The I/O '{SessionIO.Action}' on '{SessionIO.Url}' cannot be withdrawn, since its outcome was already registered and reported.");
            }

            // Discard can run twice for one scope, for instance from a failed start notice and
            // again later; this guard keeps the counts from being released twice and the record
            // from being withdrawn twice.
            if (IsDiscarded)                                               // Dispose after Discard.
            {
                return;
            }

            IsDiscarded = true;

            ReleaseNativeCall();

            // The record is withdrawn from the session's list and, when there is a step, from the
            // step's own list as well, mirroring where completion registers it.
            LoggedSessionGalvoDor.Withdraw(owner, executionOptions, SqlExecutionStep, SessionIO);

            if (SqlExecutionStep is not null)
            {
                // The step's list is locked here because other I/Os of the same step may be
                // registered or withdrawn at the same moment.
                lock (SqlExecutionStep.LoggedSessionGalvoDor)
                {
                    SqlExecutionStep.LoggedSessionGalvoDor.Withdraw(owner, executionOptions, SqlExecutionStep, SessionIO);
                }
            }

            FireExternalRequestEnded(owner, executionOptions);
        }

        /// <summary>
        /// Registers the record on the session and on the activity step, marking it completed at
        /// the same time -- so the invariant that a registered record is a completed one holds.
        /// </summary>
        public LoggedSessionIO Complete(
            GlobalState owner,
            ExecutionOptions executionOptions,
            double       durationOnClockMs,
            double       durationOnCpuMs,
            double       durationOnIoMs,
            double       durationOnSleepMs,
            bool         successful,
            string       url,
            string       errorMessage,
            string       errorMessageCode,
            string       partition,
            long?        bytesReceived,
            long?        bytesSent,
            int          roundTrips,
            long? rowCount,
            bool         fromMemoryCache = false,
            bool         fromDiskCache = false,
            bool         fromApplicationCache = false,
            string       cacheId = null,
            string       remoteCorrelationIds = null,
            bool? isSharedEnvironment = null,
            bool? isInternalOnly = null)
        {
            LoggedSessionIO sessionIO = DataUtility.CompleteSessionIO(
                owner, executionOptions, this, durationOnClockMs, durationOnCpuMs, durationOnIoMs, durationOnSleepMs, successful, url,
                errorMessage, errorMessageCode, partition, bytesReceived, bytesSent, roundTrips, rowCount,
                fromMemoryCache, fromDiskCache, fromApplicationCache, cacheId, remoteCorrelationIds, isSharedEnvironment, isInternalOnly);

            // The I/O counts in the session totals of the provider it is accounted to.
            ((_statisticsProvider ?? _provider) as GenericProvider)?.RegisterSessionIOStatistic(owner, executionOptions, sessionIO);

            return sessionIO;
        }

        /// <summary>
        /// Reports the running fragment's accumulated progress while the call remains in flight:
        /// cumulative row count and bytes transferred, not the totals of a completed fragment.
        /// </summary>
        public void ReportProgress(
            GlobalState owner,
            ExecutionOptions executionOptions,
            long           rowCount,
            long           bytesSent,
            long           bytesReceived)
        {
            SessionIO.ReportProgress(owner, executionOptions, rowCount, bytesSent, bytesReceived);
        }

        /// <summary>
        /// Completes with the time elapsed since the start as both clock and I/O duration, and
        /// without URL, partition, byte counts, correlations or cache details.
        /// </summary>
        public LoggedSessionIO Complete(
            GlobalState owner,
            ExecutionOptions executionOptions,
            bool successful,
            string errorMessage,
            string errorMessageCode,
            long? rowCount,
            int roundTrips = 1)
        {
            // This duration comes from the wall clock and the session's execution date, not from
            // the stopwatch, and it is used as both the clock time and the I/O time.
            var durationMs = (DateTime.UtcNow - StartedUtc).TotalMilliseconds;

            return Complete(
                owner, executionOptions,
                durationMs, 0, durationMs, 0,
                successful, null, errorMessage, errorMessageCode, null,
                null, null, roundTrips, rowCount,
                false, false, false, null, null, null, null);
        }

        /// <summary>
        /// A session I/O has started.
        /// </summary>
        internal void FireExternalRequestStarted(GlobalState owner, ExecutionOptions executionOptions)
        {
            if (executionOptions.PSqlDebugContext is IPSqlDebugIoObserver observer)
            {
                try
                {
                    observer.OnIoStarting(owner, executionOptions, SessionIO);
                }
                catch
                {
                    // A failing debug observer must not leave the I/O counted and registered: it
                    // is withdrawn first, then the original exception is rethrown with its stack
                    // kept.
                    Discard(owner, executionOptions);
                    throw;
                }
            }

            FireExternalRequestEvent(owner, executionOptions, "itgenacm001", EventType.ExternalRequestStarted, StartedUtc);
        }

        /// <summary>
        /// A session I/O has reached its outcome.
        /// </summary>
        internal void FireExternalRequestEnded(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The external event goes out before the debugger's end notice; failures of the event
            // are logged and swallowed, while an exception from the debug observer reaches the
            // caller.
            FireExternalRequestEvent(owner, executionOptions, "itgenacm002", EventType.ExternalRequestEnded, SessionIO);

            (executionOptions.PSqlDebugContext as IPSqlDebugIoObserver)?.OnIoEnded(owner, executionOptions, SessionIO);
        }

        private void FireExternalRequestEvent(
            GlobalState owner, ExecutionOptions executionOptions, string action, EventType eventType, object data)
        {
            try
            {
                // Announcing is best effort: a listener's exception must never fail the request
                // itself, so it is only traced.
                Manager.FireExternalRequestEvent(owner, executionOptions, action, eventType, data);
            }
            catch (Exception ex)
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Announcing '{eventType}' of a session I/O failed with: {ex}.",
                    action,
                    Draritix.Basics.LoggingLevel.Error,
                    tags: LoggingTags.ExceptionHandlingTags);
            }
        }

        /// <summary>
        /// Ends the trace activity. If the outcome was neither registered nor discarded, a warning
        /// is written and the I/O is registered as failed.
        /// </summary>
        public void Dispose()
        {
            // The trace activity ends first, so it is closed even when the outcome was already
            // registered or discarded and the method returns early.
            _traceActivity.Dispose();

            // A registered or withdrawn I/O needs nothing more; only an I/O that was begun and
            // then left behind gets here.
            if (IsCompleted || IsDiscarded)
            {
                return;
            }

            try
            {
                var warning = $"The I/O '{SessionIO.Action}' on '{SessionIO.Url}' of data container '{SessionIO.DataContainerAlias}' was begun and its outcome was never registered.";

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    warning,
                    "itgenlss015",
                    Draritix.Basics.LoggingLevel.Warning);

                var durationMs = (DateTime.UtcNow - StartedUtc).TotalMilliseconds;

                // A forgotten outcome is still registered, as a failure with zero round trips, so
                // the session log never keeps an I/O that is neither completed nor withdrawn.
                Complete(
                    owner, executionOptions,
                    durationMs, 0, durationMs, 0,
                    false, null, warning, "itgenlss011",
                    null, null, null, 0, null,
                    false, false, false, null, null, null, null);
            }
            catch (Exception ex)
            {
                // Dispose must not throw, since it often runs while another exception unwinds; a
                // failed registration is only traced.
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Registering an incomplete session I/O failed with: {ex}.",
                    "itgenlss016",
                    Draritix.Basics.LoggingLevel.Error,
                    tags: LoggingTags.ExceptionHandlingTags);
            }
        }
    }
}
