/*
 * Supports spreadsheet formula functions. It resolves data providers by alias and caches them,
 * fetches a result set, and reduces one column to a single value. Failures become #N/A or #VALUE!
 * answers that a cell can show. The check methods form a chain: model loaded, then data context
 * and connection manager, then logged on, each returning a shared answer at the first failing
 * step. Exceptions raised inside formulas are queued while the system is busy and later reported
 * as one aggregate, holding back duplicates and bursts. Every call's timing is recorded, and an
 * Opened connection event drops the provider cache and both formula result caches.
 */
namespace Draritix.Producer.Control
{
    using Draritix.Data;
    using Draritix.Basics;
    using Draritix.Producer;
    using Draritix.Producer.Control;
    using Producer.Data;
    using Producer.Windows.Forms;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Concurrent;
    using System.ComponentModel;
    using System.Data;
    using System.Diagnostics;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Windows.Forms;
    using Microsoft.Win32;

    public static partial class UdfUtilities
    {
        /// <summary>
        /// The date that is used in a date range to specify infinite.
        /// This also applies to +Date.MaxValue, but that does not work in VBA.
        /// </summary>
        /// <value>The VBA default date.</value>
        public static DateTime VBA_DEFAULT_DATE = new DateTime(1899, 12, 30, 0, 0, 0);

        private const string SPLIT_NRS = "~";

        /// <summary>
        /// Guards every read and write of DictProviders, including the lazy creation in
        /// StartupProviders and the reset in ClearUdfCache. C# locks are reentrant, so
        /// StartupProviders can take this lock again while GetProviderForAlias already holds it.
        /// </summary>
        private static readonly object padlockProviders = new object();

        /// <summary>
        /// Cache from provider alias to resolved provider, filled by GetProviderForAlias. It starts
        /// null, is created on first use and is set back to null by ClearUdfCache. Any reader must
        /// therefore call StartupProviders first and read it again under the lock.
        /// </summary>
        private static Dictionary<string, IConnectionDataProvider> DictProviders;

        /// <summary>
        /// Exceptions queued by HandleUdfException while the system is busy. It is null until
        /// Startup_UdfExceptions creates it. ProcessUnprocessedUdfExceptions sets it back to null
        /// after reporting its contents, so the next use starts with a fresh bag.
        /// </summary>
        private static ConcurrentBag<Exception> udfExceptions = null;

        /// <summary>
        /// Serializes the creation, draining and replacement of udfExceptions.
        /// </summary>
        private static readonly object udfExceptionsLocker = new object();

        /// <summary>
        /// Message code of the most recent validation exception handled outside busy periods. A
        /// different code restarts the rate window kept in the three fields below.
        /// </summary>
        private static string lastValidation;

        /// <summary>
        /// Number of validations with the lastValidation code since firstValidation. Together with
        /// the two timestamps it gives the per-minute rate that HandleUdfException compares against
        /// three.
        /// </summary>
        private static int validationCount;
        private static DateTime firstValidation;
        private static DateTime lastValidationInSpan;

        /// <summary>
        /// Shared #N/A error wrapper. GetExcelErrorWrapperNA creates it once, with double-checked
        /// locking, and then assigns it to every unwrapped #N/A answer.
        /// </summary>
        private static ErrorWrapper ErrNaSingleton = null;
        private static object ErrNaSingletonLocker = new object();
        /// <summary>
        /// Shared #VALUE! error wrapper, created lazily by GetExcelErrorWrapperValue in the same
        /// way.
        /// </summary>
        private static ErrorWrapper ExcelErrorWrapperValue = null;
        private static object ExcelErrorWrapperValueLocker = new object();

        /// <summary>
        /// Fixed answers returned by the check methods below. Each failure carries its own message
        /// code, so a caller can tell which step failed. The two ribbon answers share a text but
        /// differ in code: one is for a ribbon lookup that throws, the other for one that returns
        /// null.
        /// </summary>
        private static readonly UdfCheckAnswer HAS_MODEL_LOADED_INTERMEDIATE = new UdfCheckAnswer(false, "itgenuck239", "XLAM is being relocated.");
        private static readonly UdfCheckAnswer HAS_MODEL_LOADED_NO_RIBBON_COLLECTION = new UdfCheckAnswer(false, "itgenuck240", "No ribbon collection.");
        private static readonly UdfCheckAnswer HAS_MODEL_LOADED_NO_RIBBON_COLLECTION_2 = new UdfCheckAnswer(false, "itgenuck241", "No ribbon collection.");
        private static readonly UdfCheckAnswer HAS_MODEL_LOADED_NO_MODEL_CACHE = new UdfCheckAnswer(false, "itgenuck242", "No model cache.");
        private static readonly UdfCheckAnswer HAS_MODEL_LOADED_NO_MODEL_CACHE_SETTINGS = new UdfCheckAnswer(false, "itgenuck243", "No model cache settings.");
        private static readonly UdfCheckAnswer HAS_MODEL_LOADED_NO_MODEL_CACHE_MODEL = new UdfCheckAnswer(false, "itgenuck244", "No model cache model.");
        private static readonly UdfCheckAnswer HAS_MODEL_DATA_CONTEXT_AND_CONNECTED_NO_DATA_CONTEXT = new UdfCheckAnswer(false, "itgenuck008", "Has no data context.");
        private static readonly UdfCheckAnswer HAS_MODEL_DATA_CONTEXT_AND_CONNECTED_NO_CONNECTION_MANAGER = new UdfCheckAnswer(false, "itgenuck009", "Has no connection manager.");
        private static readonly UdfCheckAnswer HAS_MODEL_DATA_CONTEXT_AND_CONNECTED_NOT_CONNECTED = new UdfCheckAnswer(false, "itgenuck010", "Is not connected.");
        /// <summary>
        /// The single success answer, returned by HasModelLoaded, HasModelDataContextAndModelLoaded
        /// and HasModelDataContextAndConnected alike. Callers should test IsSuccess rather than
        /// compare instances to learn which check ran.
        /// </summary>
        private static readonly UdfCheckAnswer HAS_MODEL_LOADED_SUCCESS = new UdfCheckAnswer(true, "itgenuck245", "Successful.");

        /// <summary>
        /// Subscribes to status changes of the connection manager that exists when the type is
        /// first initialized. If there is no data context or connection manager at that moment, no
        /// handler is attached here, and later connection openings do not clear the caches through
        /// this path.
        /// </summary>
        static UdfUtilities()
        {
            var owner = GlobalState.ForProperty(nameof(UdfUtilities));
            var executionOptions = ProducerExecutionOptions.GetExecutionOptions(owner, null);

            var dataContext = DataContextBase.GetCurrentNullable(owner, executionOptions);
            var connectionManager = dataContext?.GetConnectionManager(owner, executionOptions);

            if (connectionManager != null)
            {
                connectionManager.StatusChange += OnConnectionStatusChange;
            }
        }

        /// <summary>
        /// Records a formula call that ended because the calculation was stopped. The call is
        /// passed on as neither exceeding the time limit nor failed, and forceAdd is set to true.
        /// </summary>
        internal static void HandleCalculationAborted(
         GlobalState owner, ExecutionOptions executionOptions, string udfName, string alias, string fieldOrColumnName, string partitionName,
         DateTime startTimestamp, Object returnValue,
         String field01Value = null, Object field02Value = null, Object field03Value = null, Object field04Value = null,
         Object field05Value = null, Object field06Value = null, Object field07Value = null,
         Object field08Value = null,
         Object field09Value = null,
         Object field10Value = null,
         Object field11Value = null
)
        {
            // startTimestamp must be UTC, because it is subtracted from UtcNow. Example: a start
            // of 12:00:00.000 and a now of 12:00:01.250 give 1,250 ms, which HandleExternalAccess
            // then also warns about as over 500 ms.
            var durationTotal = DateTime.UtcNow - startTimestamp;

            HandleExternalAccess(
                owner, executionOptions,
                udfName, alias, fieldOrColumnName, partitionName,
                startTimestamp,
                false, false, durationTotal, returnValue, field01Value, field02Value, field03Value,
                field04Value, field05Value, field06Value, field07Value, field08Value, field09Value,
                field10Value, field11Value,
                forceAdd: true);
        }

        /// <summary>
        /// Turns a check answer into the value a cell shows: its ExcelText when set, otherwise its
        /// ExcelError wrapper. Any other input, null included, passes through unchanged, so callers
        /// can apply it to every formula result.
        /// </summary>
        internal static object UnwrapUS(object input)
        {
            if (input is UdfCheckAnswer answer)
            {
                if (answer.ExcelText != null)
                {
                    return answer.ExcelText;
                }
                else
                {
                    return answer.ExcelError;
                }
            }

            return input;
        }

        /// <summary>
        /// Handles an external access by a formula, performing after effect jobs.
        /// </summary>
        /// <param name="owner">The owner / thread.</param>
        /// <param name="executionOptions">The execution options / tracing messages.</param>
        /// <param name="udfName">Name of the UDF.</param>
        /// <param name="alias">The alias.</param>
        /// <param name="fieldOrColumnName">Name of the field or column.</param>
        /// <param name="partitionName">The partition name.</param>
        /// <param name="startTimestamp">The timestamp of the start of the call.</param>
        /// <param name="isExceedingTimeLimit">Fetch exceeded duration limit.</param>
        /// <param name="isError">Any error occurred.</param>
        /// <param name="durationTotal">The total duration for the call.</param>
        /// <param name="returnValue">The return value.</param>
        /// <param name="field01Value">The field01 value.</param>
        /// <param name="field02Value">The field02 value.</param>
        /// <param name="field03Value">The field03 value.</param>
        /// <param name="field04Value">The field04 value.</param>
        /// <param name="field05Value">The field05 value.</param>
        /// <param name="field06Value">The field06 value.</param>
        /// <param name="field07Value">The field07 value.</param>
        /// <param name="field08Value">The field08 value.</param>
        /// <param name="field09Value">The field09 value.</param>
        /// <param name="field10Value">The field10 value.</param>
        /// <param name="field11Value">The field11 value.</param>
        /// <param name="forceAdd">Forces adding to the performance string.</param>
        internal static void HandleExternalAccess(
            GlobalState owner, ExecutionOptions executionOptions,
            string udfName, string alias, string fieldOrColumnName, string partitionName,
            DateTime startTimestamp, bool isExceedingTimeLimit, bool isError,
            TimeSpan durationTotal, Object returnValue,
            String field01Value = null, Object field02Value = null, Object field03Value = null, Object field04Value = null,
            Object field05Value = null, Object field06Value = null, Object field07Value = null,
            Object field08Value = null,
            Object field09Value = null,
            Object field10Value = null,
            Object field11Value = null,
            bool forceAdd = false
        )
        {
            // The end time is taken before the error context lookup and the logging below, so
            // neither is part of the recorded span.
            var end = DateTime.UtcNow;

            string udfContext;

            // The error context is looked up only for failed calls. Successful calls keep it null,
            // which also leaves the natural key of the slow-call warning empty.
            if (isError)
            {
                udfContext = Utility.Current
                    .GetErrorExcelContext(owner, executionOptions, false);
            }
            else
            {
                udfContext = null;
            }

            // One measurement holds the whole call: names, partition, both timestamps, flags, the
            // return value, up to eleven field values and the error context.
            var udfTiming = new UdfMeasurement(
                owner, executionOptions,
                udfName, alias, fieldOrColumnName, partitionName,
                startTimestamp, end, isExceedingTimeLimit, isError, durationTotal, forceAdd, returnValue,
                field01Value, field02Value, field03Value,
                field04Value, field05Value, field06Value, field07Value, field08Value, field09Value,
                field10Value, field11Value,
                udfContext);

            // Every call, successful or not, is stored as a measurement before its duration is
            // added to the running total below.
            UdfMeasurement.Add(udfTiming);

            // The same duration is fed into the total accumulated by CalculationAbort, so time
            // spent in this call counts there too.
            CalculationAbort.AccumulateCalculationDuration(owner, executionOptions, durationTotal);

            var durationTotalInMilliseconds = durationTotal.TotalMilliseconds;

            // Only calls strictly over 500 ms are warned about. Exactly 500.0 ms stays silent,
            // while 1,250 ms is logged with the number formatted by the current culture's group
            // separator.
            if (durationTotalInMilliseconds > 500)
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Retrieval of field '{fieldOrColumnName}' in '{alias}' for partition '{partitionName}' took rather long in '{udfName}' ({durationTotalInMilliseconds:N0} ms).",
                    "itgenuut006",
                    naturalKey: udfContext,
                    durationMs: durationTotalInMilliseconds,
                    quantity: null,
                    loggingLevel: LoggingLevel.Warning
                );
            }
        }

        /// <summary>
        /// Handler for connection status events. Any exception is reported through the application
        /// error helper and does not reach the code that raised the event.
        /// </summary>
        private static bool OnConnectionStatusChange(
            object sender,
            StatusChangeEventArgs args
        )
        {
            try
            {
                // The sender is cast with as, so a sender that is not a ConnectionManager arrives
                // as null.
                RecordConnectionMoment(sender as ConnectionManager, args.EventType);

                // Only an Opened event clears the caches. Providers cached by alias and formula
                // outcomes computed before the connection opened are then dropped; other event
                // types are only recorded.
                if (args.EventType == Draritix.Data.EventType.Opened)
                {
                    UdfUtilities.ClearUdfCache(args.Owner, args.ExecutionOptions);
                }
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(args.Owner, args.ExecutionOptions, null, ex);
            }

            // Returns true on every path, including after a caught exception.
            return true;
        }

        /// <summary>
        /// Processes the unprocessed UDF exceptions.
        /// </summary>
        /// <remarks>Should be executed when a predecessor is executed.</remarks>
        public static void ProcessUnprocessedUdfExceptions(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The bag may be null after an earlier run, so it is recreated before counting.
            Startup_UdfExceptions();

            lock (udfExceptionsLocker)
            {
                // The count is read under the lock, which keeps two concurrent calls from both
                // reporting the same batch.
                var previousExcelExceptionCount = udfExceptions.Count;

                if (previousExcelExceptionCount > 0)
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Process {previousExcelExceptionCount:N0} unprocessed UDF exceptions.",
                        "itgenuut007",
                        count: previousExcelExceptionCount
                    );

                    // All queued exceptions go out as one AggregateException, so a burst from many
                    // cells produces a single report.
                    var aggregateExceptions =
                        new AggregateException(udfExceptions);

                    // The bag is dropped rather than emptied, and the next call to
                    // Startup_UdfExceptions creates a new one. The aggregate above already holds
                    // the reported exceptions.
                    udfExceptions = null;

                    ApplicationErrorHelper.HandleUnexpectedException(
                        owner, executionOptions, null, aggregateExceptions
                    );
                }
                else
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        "There are no unprocessed UDF exceptions.",
                        "itgenuut008");
                }
            }
        }

        /// <summary>
        /// Lazily creates the exception bag with double-checked locking. The unlocked test skips
        /// the lock once the bag exists, and the second test inside the lock keeps two threads from
        /// each creating one.
        /// </summary>
        private static void Startup_UdfExceptions()
        {
            if (udfExceptions == null)
            {
                lock (udfExceptionsLocker)
                {
                    if (udfExceptions == null)
                    {
                        udfExceptions = new ConcurrentBag<Exception>();
                    }
                }
            }
        }

        /// <summary>
        /// Handle the UDF exception.
        /// </summary>
        /// <param name="owner">The owner / thread.</param>
        /// <param name="executionOptions">The execution options / tracing messages.</param>
        /// <param name="ex">The exception to handle.</param>
        public static void HandleUdfException(GlobalState owner, ExecutionOptions executionOptions, Exception ex)
        {
            // A stopped calculation can make many formulas fail with abort exceptions at once.
            // Those are only traced at debug level and are neither queued nor reported.
            if (CalculationAbort.IsAbortRequested && CalculationAbort.IsAbortException(ex))
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"A formula ended because the calculation was stopped, reason '{CalculationAbort.Reason}'.",
                    "itgencab016",
                    loggingLevel: LoggingLevel.Debug
                );
            }
            else
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "Handle UDF exception.",
                    "itgenuut009",
                    loggingLevel: LoggingLevel.Debug);

                // While the system is busy, exceptions are queued for
                // ProcessUnprocessedUdfExceptions instead of being reported at once. This block
                // always returns, so the throttling and reporting below never run in that state.
                if (Utility.Current.IsSystemCurrentlyWorking)
                {
                    Startup_UdfExceptions();

                    // The queue size picks the branch. Below 10, the exception may be queued. At
                    // exactly 10, one closing notice is added, making 11. Above 10, every further
                    // exception is dropped with a warning trace. Example: the eleventh distinct
                    // exception arrives at count 10 and is replaced by the notice.
                    var previousExcelExceptionCount = udfExceptions.Count();

                    // Equal to 10 means warning; larger means silent.
                    if (previousExcelExceptionCount < 10)
                    {
                        bool isAnyAlreadyRaised;

                        // Validations count as duplicates when message code, natural key, message
                        // text and exact runtime type all match, so the same validation raised by
                        // many rows is queued only once.
                        if (ex is ValidationException vex)
                        {
                            // Do not show many equal validations, e.g. when 'exactnrst' is incorrect and rows in new record mode.

                            isAnyAlreadyRaised = udfExceptions
                                .Where(f => f is ValidationException)
                                .Select(f => (f as ValidationException))
                                .Where(
                                    f =>
                                        f.MessageCode == vex.MessageCode &&
                                        f.NaturalKey == vex.NaturalKey &&
                                        f.Message == vex.Message &&
                                        f.GetType() == ex.GetType()
                                )
                                .Any();
                        }
                        else
                        {
                            // Other exceptions count as duplicates when message text and exact
                            // runtime type match. Stack traces and inner exceptions are not
                            // compared.
                            isAnyAlreadyRaised = udfExceptions
                                .Where(f => f.Message == ex.Message && f.GetType() == ex.GetType())
                                .Any();
                        }

                        // Only the first exception of each kind is queued. A duplicate only adds a
                        // debug trace and leaves the queue size unchanged.
                        if (!isAnyAlreadyRaised)
                        {
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                "Queue UDF exception.",
                                "itgenuut010",
                                loggingLevel: LoggingLevel.Debug);

                            udfExceptions.Add(ex);
                        }
                        else
                        {
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                "A very similar UDF exception is already queued.",
                                "itgenuut011",
                                loggingLevel: LoggingLevel.Debug);
                        }
                    }
                    else
                    {
                        // At exactly 10, a system exception is queued as the last entry, so the
                        // later aggregate report shows that further errors were dropped. It raises
                        // the count to 11, which keeps this branch from firing again until the
                        // queue is drained.
                        if (previousExcelExceptionCount == 10)
                        {
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                "Add message signaling no longer queuing UDF exceptions.",
                                "itgenuut012",
                                loggingLevel: LoggingLevel.Warning
                            );

                            udfExceptions.Add(
                                new DraritixSystemException(
                                    owner,
                                    executionOptions,
                                    "itgenuut005",
                                    "Ignoring remaining UDF errors to avoid over-run."
                                ));
                        }
                        else
                        {
                            // Above 10 queued entries, the exception is discarded and only a
                            // warning trace remains.
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                "Ignore UDF exception. Too many queued.",
                                "itgenuut013",
                                loggingLevel: LoggingLevel.Warning
                            );
                        }

                        // Largest number has no additional action required, already signaling shutoff.
                    }

                    return;
                }

                // Outside busy periods, each exception is reported at once, except that repeats of
                // one validation code are throttled by their rate over time.
                bool forceValidationNow;

                if (ex is ValidationException validationEx)
                {
                    var messageCode = validationEx.MessageCode;

                    // Same validation code as the previous one: the window keeps its original
                    // start, and only the count and the latest time move forward.
                    if (messageCode == lastValidation)
                    {
                        validationCount++;

                        lastValidationInSpan = DateTime.UtcNow;

                        var spanInMilliseconds = (lastValidationInSpan - firstValidation).TotalMilliseconds;

                        double validationPerMinute;

                        // A zero window, such as two identical validations within the clock's
                        // resolution, is treated as 30 per minute. That suppresses the report and
                        // avoids dividing by zero.
                        if (spanInMilliseconds == 0)
                        {
                            validationPerMinute = 30;
                        }
                        else
                        {
                            // Rate in calls per minute is count × 60,000 ms divided by the window
                            // length. Example: a second occurrence 10 s after the first gives 2 ×
                            // 60,000 / 10,000 = 12, above 3, so it is suppressed. A second
                            // occurrence after 60 s gives 2 and is reported.
                            validationPerMinute = validationCount * 1000 * 60 / spanInMilliseconds;
                        }

                        // The window does not restart while the code stays the same, so reports
                        // resume once the average over the whole window falls to 3 or lower.
                        // Example: the fourth occurrence 120 s after the first gives 4 × 60,000 /
                        // 120,000 = 2 and is reported.
                        if (validationPerMinute > 3)
                        {
                            forceValidationNow = false;
                        }
                        else
                        {
                            forceValidationNow = true;
                        }
                    }
                    else
                    {
                        // A new code starts a fresh window with count 1 and is always reported.
                        lastValidation = messageCode;

                        firstValidation = DateTime.UtcNow;
                        lastValidationInSpan = DateTime.UtcNow;
                        validationCount = 1;

                        forceValidationNow = true;
                    }
                }
                else
                {
                    // Exceptions other than validations are never throttled.
                    forceValidationNow = true;
                }

                if (forceValidationNow)
                {
                    ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
                }

                // Runs on every path outside busy periods, even when this exception itself was
                // suppressed, so anything queued during an earlier busy period is reported now.
                ProcessUnprocessedUdfExceptions(owner, executionOptions);
            }
        }

        /// <summary>
        /// Builds the #N/A result for a formula. Without a given answer, naOrigin picks the message
        /// code and text, inserting the context where the text has a placeholder; an unlisted
        /// origin throws. Verbose hints return a new answer with a readable "#NA: text (category)"
        /// line. Otherwise the answer receives the shared #N/A wrapper and is returned.
        /// </summary>
        internal static object GetExcelErrorWrapperNA(
               GlobalState owner,
               ExecutionOptions executionOptions,
               NAOrigin naOrigin,
               ExecutionHints executionHints,
               UdfCheckAnswer udfCheckAnswer = null,
               Object context = null
        )
        {
            try
            {
                // The wrapper is created once and then shared; GetExcelErrorWrapper itself returns
                // a new wrapper on every call.
                if (ErrNaSingleton == null)
                {
                    lock (ErrNaSingletonLocker)
                    {
                        if (ErrNaSingleton == null)
                        {
                            ErrNaSingleton = GetExcelErrorWrapper(ExcelErrorCode.ErrNA);
                        }
                    }
                }

                // Null and "" both count as empty, while a whitespace string or any non-string
                // object does not. Only three origins use this to choose between a "missing" and
                // an "invalid" message.
                var isContextEmpty = (context is string cl && string.IsNullOrEmpty(cl)) || context == null;

                // A caller-supplied answer skips the origin table entirely, so its code and text
                // are used as given.
                if (udfCheckAnswer == null)
                {
                    switch (naOrigin)
                    {
                        case NAOrigin.MissingFieldName:
                            udfCheckAnswer = new UdfCheckAnswer(false, "itgenuck031", $"Missing field name.");
                            break;
                        case NAOrigin.MissingModel:
                            udfCheckAnswer = new UdfCheckAnswer(false, "itgenuck088", $"Missing repository model.");
                            break;
                        case NAOrigin.NoData:
                            udfCheckAnswer = new UdfCheckAnswer(false, "itgenuck089", $"No data on '{context}'.");
                            break;
                        case NAOrigin.PartitionsInaccessible:
                            // Example: context "" gives code itgenuck249 with no quoted value.
                            // Context "X.Y" gives itgenuck090 with 'X.Y' in the text.
                            if (isContextEmpty)
                            {
                                udfCheckAnswer = new UdfCheckAnswer(false, "itgenuck249", $"Partitions inaccessible for empty context.");
                            }
                            else
                            {
                                udfCheckAnswer = new UdfCheckAnswer(false, "itgenuck090", $"Partitions inaccessible for '{context}'.");
                            }
                            break;

                        case NAOrigin.InvalidExactOnlineDivisionSpecification:
                            if (isContextEmpty)
                            {
                                udfCheckAnswer = new UdfCheckAnswer(false, "itgenuck248", $"Missing Exact Online division specification.");
                            }
                            else
                            {
                                udfCheckAnswer = new UdfCheckAnswer(false, "itgenuck032", $"Invalid Exact Online division specification '{context}'.");
                            }
                            break;
                        case NAOrigin.InvalidExactOnlineAccountCode:
                            if (isContextEmpty)
                            {
                                udfCheckAnswer = new UdfCheckAnswer(false, "itgenuck250", $"Missing Exact Online account specification.");
                            }
                            else
                            {
                                udfCheckAnswer = new UdfCheckAnswer(false, "itgenuck033", $"Invalid Exact Online account specification '{context}'.");
                            }
                            break;
                        case NAOrigin.MissingEntityFields:
                            udfCheckAnswer = new UdfCheckAnswer(false, "itgenuck034", $"Missing entity fields.");
                            break;
                        case NAOrigin.InvalidParameterValue:
                            udfCheckAnswer = new UdfCheckAnswer(false, "itgenuck063", $"Invalid parameter value '{context}'.");
                            break;
                        case NAOrigin.MissingParameterValue:
                            udfCheckAnswer = new UdfCheckAnswer(false, "itgenuck234", $"Missing parameter with name '{context}'.");
                            break;
                        case NAOrigin.InvalidExactOnlineYear:
                            udfCheckAnswer = new UdfCheckAnswer(false, "itgenuck085", $"Invalid value for Exact Online year '{context}'.");
                            break;
                        case NAOrigin.InvalidExactOnlinePeriod:
                            udfCheckAnswer = new UdfCheckAnswer(false, "itgenuck235", $"Invalid value for Exact Online period '{context}'.");
                            break;
                        case NAOrigin.InvalidExactOnlineClassificationLevelsIncluded:
                            udfCheckAnswer = new UdfCheckAnswer(false, "itgenuck086", $"Invalid value for Exact Online classification levels included '{context}'.");
                            break;
                        case NAOrigin.InvalidExactOnlineDate:
                            udfCheckAnswer = new UdfCheckAnswer(false, "itgenuck087", $"Invalid value for Exact Online date '{context}'.");
                            break;
                        case NAOrigin.MissingModelDataContextAndConnected:
                            udfCheckAnswer = new UdfCheckAnswer(false, "itgenuck011", "No repository model, no data context or not connected.");
                            break;
                        case NAOrigin.MissingModelAndDataContext:
                            udfCheckAnswer = new UdfCheckAnswer(false, "itgenuck233", "Missing repository and data context.");
                            break;
                        // The abort reason is read when this answer is built, so it reflects the
                        // reason at that moment.
                        case NAOrigin.CalculationAborted:
                            udfCheckAnswer = new UdfCheckAnswer(false, "itgencab015", $"The calculation was ended before this formula was calculated, reason '{CalculationAbort.Reason}'.");
                            break;
                        default:
                            // Any origin not listed ends here, so a new NAOrigin value needs its
                            // own case before it can be used without a supplied answer.
                            throw new DraritixSystemException(
                                owner,
                                executionOptions,
                                "itgenuck263",
                                $"Missing UDF check answer for #N/A origin '{naOrigin}'."
                            );
                    }
                }

                // Verbose output applies when either IsVerboseNA or IsVerboseAll is set. A null
                // hints object always takes the unwrapped path.
                if (executionHints != null && (executionHints.IsVerboseNA || executionHints.IsVerboseAll))
                {
                    // Wrapped
                    return new UdfCheckAnswer(udfCheckAnswer, $"#NA: {udfCheckAnswer.Text} ({udfCheckAnswer.Category})");
                }
                else
                {
                    // Unwrapped
                    udfCheckAnswer.ExcelError = ErrNaSingleton;
                    // The answer object itself is changed. A caller that passes in a shared answer
                    // will see its ExcelError set to the shared #N/A wrapper afterwards.
                    return udfCheckAnswer;
                }
            }
            catch (Exception ex)
            {
                // The origin is stored in the exception's Data under a fixed key. throw; then
                // rethrows, keeping the original stack trace.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-udf-get-wrapper-na-origin", naOrigin);

                throw;
            }
        }

        /// <summary>
        /// Gets the wrapper for ERR_VALUE in an UDF.
        /// </summary>
        /// <param name="owner">The owner / thread.</param>
        /// <param name="executionOptions">The execution options / tracing messages.</param>
        /// <param name="errOrigin">The origin of the error.</param>
        /// <param name="executionHints">The execution hints to targetted the execution.</param>
        /// <param name="udfCheckAnswer">The UDF check answer to use; <c>null</c> to derive it from the origin.</param>
        /// <param name="context">The context.</param>
        /// <returns>A <see cref="UdfCheckAnswer"/>.</returns>
        internal static Object GetExcelErrorWrapperValue(
            GlobalState owner,
            ExecutionOptions executionOptions,
            ErrOrigin errOrigin, ExecutionHints executionHints,
            UdfCheckAnswer udfCheckAnswer,
            object context = null
        )
        {
            // Follows the same pattern as GetExcelErrorWrapperNA for #VALUE!, but all texts come
            // from the current translations.
            try
            {
                if (ExcelErrorWrapperValue == null)
                {
                    lock (ExcelErrorWrapperValueLocker)
                    {
                        if (ExcelErrorWrapperValue == null)
                        {
                            ExcelErrorWrapperValue = GetExcelErrorWrapper(ExcelErrorCode.ErrValue);
                        }
                    }
                }

                // A null context uses the translated no-context text. Any other context is quoted
                // with a leading space, e.g. X.Y becomes " 'X.Y'", and that string fills the
                // placeholder of the templates below.
                var contextAsString =
                    context == null
                        ? DataContext.Current.Translations.fenladex_control_no_context_lc
                        : $" '{context}'";

                // Each origin fills its translated template with contextAsString. An unlisted
                // origin throws, unless the caller supplied an answer.
                if (udfCheckAnswer == null)
                {
                    switch (errOrigin)
                    {
                        case ErrOrigin.Exception:
                            udfCheckAnswer = new UdfCheckAnswer(
                                false,
                                "itgenuck236",
                                StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_control_chk_exception_par1, contextAsString));
                            break;
                        case ErrOrigin.Unsupported:
                            udfCheckAnswer = new UdfCheckAnswer(
                                false,
                                "itgenuck237",
                                StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_control_chk_unsupported_par1, contextAsString));
                            break;
                        case ErrOrigin.Results:
                            udfCheckAnswer = new UdfCheckAnswer(
                                false,
                                "itgenuck238",
                                StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_control_chk_results_par1, contextAsString));
                            break;
                        default:
                            throw new DraritixSystemException(
                                owner,
                                executionOptions,
                                "itgenuck264",
                                $"Missing UDF check answer for #VALUE! origin '{errOrigin}'.");
                    }
                }

                // The verbose path composes a separate reason from the origin, with "#Err: " as
                // the first template argument. The Unsupported template takes only that prefix and
                // no context. Unlike the switch above, an unknown origin here falls back to the
                // default template instead of throwing.
                if (executionHints != null && (executionHints.IsVerboseERR || executionHints.IsVerboseAll))
                {
                    var forWho = "#Err: ";
                    string reason;

                    switch (errOrigin)
                    {
                        case ErrOrigin.Results:
                            reason = StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_control_err_results_par2, forWho, contextAsString);
                            break;
                        case ErrOrigin.Unsupported:
                            reason = StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_control_err_unsupported_par1, forWho);
                            break;
                        case ErrOrigin.Exception:
                            reason = StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_control_err_exception_par2, forWho, contextAsString);
                            break;
                        default:
                            reason = StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_control_err_default_par2, forWho, contextAsString);
                            break;
                    }

                    // Wrapped
                    return new UdfCheckAnswer(udfCheckAnswer, reason);
                }
                else
                {
                    // Unwrapped
                    udfCheckAnswer.ExcelError = ExcelErrorWrapperValue;
                    // As with #N/A, the given answer object itself receives the shared #VALUE!
                    // wrapper.
                    return udfCheckAnswer;
                }
            }
            catch (Exception ex)
            {
                // The origin is attached to the exception data before throw; rethrows with the
                // stack intact.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-udf-get-wrapper-value-origin", errOrigin);

                throw;
            }
        }

        /// <summary>
        /// Determines whether the argument is an errorous <see cref="ErrorWrapper"/>, e.g. created with <see cref="GetExcelErrorWrapper"/>.
        /// </summary>
        /// <param name="val">The value.</param>
        /// <returns><c>true</c> if is excel error; otherwise, <c>false</c>.</returns>
        public static bool IsExcelError(Object val)
        {
            // True for any UdfCheckAnswer whatever its IsSuccess, and for any ErrorWrapper
            // whatever its code. Null gives false.
            return val is UdfCheckAnswer || val is ErrorWrapper;
        }

        /// <summary>
        /// Wraps the numeric code in an interop ErrorWrapper, which marshals to COM as an error
        /// value (VT_ERROR) rather than a number. A new instance is made on every call.
        /// </summary>
        public static ErrorWrapper GetExcelErrorWrapper(
            ExcelErrorCode excelErrorCode
        )
        {
            return new ErrorWrapper((int)excelErrorCode);
        }

        /// <summary>
        /// Determine whether a model is loaded.
        /// </summary>
        /// <param name="owner">The owner / thread.</param>
        /// <param name="executionOptions">The execution options / tracing messages.</param>
        /// <returns><c>true</c> if model loaded; otherwise, <c>false</c>.</returns>
        public static UdfCheckAnswer HasModelLoaded(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Checks run in a fixed order, and the first failure wins: a pending abort answer,
            // then relocation, then the ribbon collection, then the model cache with its settings
            // and model.
            var haveToAbort = CalculationAbort.GetAbortAnswer();

            if (haveToAbort != null)
            {
                return haveToAbort;
            }

            if (Utility.Current.IsRelocatingXlam)
            {
                return HAS_MODEL_LOADED_INTERMEDIATE;
            }

            ThisRibbonCollection addIn;

            // Reading the ribbons may throw NullReferenceException. Only that exception type is
            // caught here, and it becomes a not-loaded answer plus a warning trace; others
            // propagate.
            try
            {
                addIn = Globals.Ribbons;
            }
            catch (NullReferenceException ex)
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Determination of the ribbons of the add-in failed with: {ex}. Report the model as not loaded.",
                    "itgenuck257",
                    loggingLevel: LoggingLevel.Warning,
                    tags: LoggingTags.ExceptionHandlingTags);

                return HAS_MODEL_LOADED_NO_RIBBON_COLLECTION;
            }

            ModelCache modelCache;

            if (addIn != null)
            {
                // The ribbons are read a second time here rather than through addIn. A null
                // actions ribbon also yields a null cache, which is reported as no model cache.
                modelCache = Globals.Ribbons?.ActionsRibbon?.GetModelCacheIfLoaded();
            }
            else
            {
                return HAS_MODEL_LOADED_NO_RIBBON_COLLECTION_2;
            }

            if (modelCache == null)
            {
                return HAS_MODEL_LOADED_NO_MODEL_CACHE;
            }

            if (modelCache.Settings == null)
            {
                return HAS_MODEL_LOADED_NO_MODEL_CACHE_SETTINGS;
            }

            if (modelCache.Model == null)
            {
                return HAS_MODEL_LOADED_NO_MODEL_CACHE_MODEL;
            }

            return HAS_MODEL_LOADED_SUCCESS;
        }

        /// <summary>
        /// Returns the relocation answer while relocation is under way and null otherwise, so a
        /// caller can return the result directly whenever it is not null.
        /// </summary>
        internal static UdfCheckAnswer DetermineIfIntermediateModelState()
        {
            if (!Utility.Current.IsRelocatingXlam)
            {
                return null;
            }

            return HAS_MODEL_LOADED_INTERMEDIATE;
        }

        /// <summary>
        /// Adds a data context test and a connection manager test after HasModelLoaded, passing the
        /// first failing answer through unchanged. The data context is tested through
        /// DataContext.Current, but the connection manager is looked up through
        /// DataContextBase.GetCurrentNullable.
        /// </summary>
        internal static UdfCheckAnswer HasModelDataContextAndModelLoaded(GlobalState owner, ExecutionOptions executionOptions)
        {
            var udfCheckAnswerHasModelLoaded = HasModelLoaded(owner, executionOptions);

            if (!udfCheckAnswerHasModelLoaded.IsSuccess)
            {
                return udfCheckAnswerHasModelLoaded;
            }

            var dataContext = DataContext.Current;

            if (dataContext == null)
            {
                return HAS_MODEL_DATA_CONTEXT_AND_CONNECTED_NO_DATA_CONTEXT;
            }

            var connectionManager = DataContextBase.GetCurrentNullable(owner, executionOptions)?.GetConnectionManager(owner, executionOptions);

            if (connectionManager == null)
            {
                return HAS_MODEL_DATA_CONTEXT_AND_CONNECTED_NO_CONNECTION_MANAGER;
            }

            return HAS_MODEL_LOADED_SUCCESS;
        }

        /// <summary>
        /// Extends the chain with a logged-on test. Success from the previous check means the
        /// connection manager was not null a moment ago; IsLoggedOn below depends on that, because
        /// this fresh lookup is not tested for null.
        /// </summary>
        public static UdfCheckAnswer HasModelDataContextAndConnected(GlobalState owner, ExecutionOptions executionOptions)
        {
            var udfCheckAnswerHasModelDataContextAndModelLoaded = HasModelDataContextAndModelLoaded(owner, executionOptions);

            if (!udfCheckAnswerHasModelDataContextAndModelLoaded.IsSuccess)
            {
                return udfCheckAnswerHasModelDataContextAndModelLoaded;
            }

            var connectionManager = DataContextBase.GetCurrentNullable(owner, executionOptions)?.GetConnectionManager(owner, executionOptions);

            if (!connectionManager.IsLoggedOn)
            {
                return HAS_MODEL_DATA_CONTEXT_AND_CONNECTED_NOT_CONNECTED;
            }

            return HAS_MODEL_LOADED_SUCCESS;
        }

        /// <summary>
        /// Gets the results using the specified connection.
        /// </summary>
        /// <remarks>Formerly <c>GetResultsRequestCaching</c>.</remarks>
        /// <param name="owner">The owner / thread.</param>
        /// <param name="executionOptions">The execution options / tracing messages.</param>
        /// <param name="providerAlias">The provider alias.</param>
        /// <param name="entityFields">The entity fields.</param>
        /// <param name="queryObject">The query.</param>
        /// <param name="isNoValueNA">Return NA if no value is supplied as argument.</param>
        /// <param name="resultAggregationMethod">The function to use for aggregation, e.g. Open, LastClose, Minimum, Maximum, Average or Sum.</param>
        /// <param name="executionHints">The execution hints to targetted the execution.</param>
        /// <param name="columnName">Name of the column.</param>
        /// <param name="parameterList">The parameter list to apply on the request execution (inclusive fixed parameters).</param>
        /// <returns>An Object.</returns>
        public static Object GetResults(
            GlobalState owner, ExecutionOptions executionOptions,
            string providerAlias, EntityFieldCollection entityFields, QueryObject queryObject, bool isNoValueNA,
            ResultAggregationMethod resultAggregationMethod,
            ExecutionHints executionHints,
            string columnName,
            ParameterList parameterList = null
        )
        {
            // Thin wrapper that discards the result set.
            var (result, _) = GetResultsWithResultSet(owner, executionOptions, providerAlias, entityFields, queryObject, isNoValueNA,
                resultAggregationMethod, executionHints, columnName, parameterList);

            return result;
        }

        /// <summary>
        /// Gets the results and results set using the specified connection.
        /// </summary>
        /// <remarks>Formerly <c>GetResultsRequestCaching</c>.</remarks>
        /// <param name="owner">The owner / thread.</param>
        /// <param name="executionOptions">The execution options / tracing messages.</param>
        /// <param name="providerAlias">UDF provider alias.</param>
        /// <param name="entityFields">The entity fields.</param>
        /// <param name="queryObject">The query.</param>
        /// <param name="isNoValueNA">Return NA if no value is supplied as argument.</param>
        /// <param name="resultAggregationMethod">The function to use for aggregation, e.g. Open, LastClose, Minimum, Maximum, Average or Sum.</param>
        /// <param name="executionHints">The execution hints to targetted the execution.</param>
        /// <param name="columnName">Name of the column.</param>
        /// <param name="parameterList">The parameter list to apply on the request execution (inclusive fixed parameters).</param>
        /// <returns>A ValueTuple.</returns>
        public static (object, ResultSet ResultSet) GetResultsWithResultSet(
            GlobalState owner, ExecutionOptions executionOptions,
            string providerAlias, EntityFieldCollection entityFields, QueryObject queryObject, bool isNoValueNA,
            ResultAggregationMethod resultAggregationMethod,
            ExecutionHints executionHints,
            string columnName,
            ParameterList parameterList = null
        )
        {
            // The provider is resolved before the try. A missing provider therefore throws without
            // the result details added below, although GetProviderForAlias attaches the alias
            // itself.
            var provider = GetProviderForAlias(owner, executionOptions, providerAlias);

            try
            {
                try
                {
                    // Both fallback answers are built before fetching, using "entity.column" as
                    // context. When isNoValueNA is false the no-data result is null, so an empty
                    // result set then yields null instead of #N/A.
                    var resultNoData = (isNoValueNA)
                        ? GetExcelErrorWrapperNA(
                            owner, executionOptions, NAOrigin.NoData, executionHints, null, $"{entityFields.FullQualifiedName}.{columnName}")
                        : null;

                    // This #VALUE! answer is returned by GetResults when the fetch yields no
                    // result set or no data.
                    var resultError = GetExcelErrorWrapperValue(
                            owner, executionOptions, ErrOrigin.Results, executionHints, null, $"{entityFields.FullQualifiedName}.{columnName}");

                    // The provider overload fetches and aggregates, including the OAuth retry and
                    // the conversion of cancellation into #N/A.
                    var (result, resultSet) = GetResults(
                        owner,
                        executionOptions,
                        provider,           // adapter
                        entityFields,
                        queryObject,
                        parameterList,
                        resultAggregationMethod: resultAggregationMethod,
                        resultError: resultError,
                        resultNoData: resultNoData,
                        columnName: columnName,
                        executionHints: executionHints
                    );

                    // Show a form with results.
                    if (executionHints != null &&
                        executionHints.IsShowProgress)
                    {
                        // With IsShowProgress set, the full result set is shown in a modal dialog
                        // before returning. The formula call waits until the dialog closes, and
                        // the using block disposes the form.
                        using (var form = new FactsForm(owner, executionOptions, false))
                        {
                            var fullQualifiedName = entityFields.GetFullQualifiedName(owner, executionOptions);

                            form.SetDataSource(resultSet);

                            form.Text =
                                GenericUIHelper.FormatWindowTitle(
                                    owner, executionOptions,
                                    DataContext.Current.Translations.fenladex_progress,
                                    new[] { StringifyFormat.FormatSafe("{0} - {1}", fullQualifiedName, queryObject.FilterGroups?.ToString()) });

                            form.ShowDialog();
                        }
                    }

                    return (result, resultSet);
                }
                catch (ValidationException vex)
                {
                    // These two message codes become a #N/A PartitionsInaccessible answer with a
                    // null result set, so a cell shows #N/A instead of raising the error again on
                    // every recalculation. All other validations are rethrown.
                    if (vex.MessageCode == "itgenxml054" ||
                        vex.MessageCode == "itgenoda017"
                    )
                    {
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            "Partition not accessible. Return #N/A error instead of continuously raising errors.",
                            "itgenuut014",
                            loggingLevel: LoggingLevel.Warning);

                        return (
                            GetExcelErrorWrapperNA(
                                owner, executionOptions, NAOrigin.PartitionsInaccessible, executionHints,
                                null, $"{entityFields.FullQualifiedName}.{columnName}"),
                            null);
                    }
                    else
                    {
                        throw;
                    }
                }
            }
            catch (Exception ex)
            {
                // On any failure, the alias, column, aggregation method and each field's name and
                // .NET type are attached to the exception before rethrowing.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-udf-get-results-provider-alias", providerAlias);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-udf-get-results-column-name", columnName);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-udf-get-results-result-aggregation-method", resultAggregationMethod);

                // Field keys include the field's column position. A field without a column gets a
                // key with no position number, so several such fields share one key.
                if (entityFields != null)
                {
                    foreach (var field in entityFields.Values)
                    {
                        ex.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-udf-get-results-field{field.Column?.Position}-name", field.Name);
                        ex.Data.AddOrKeepUntyped(owner, executionOptions, $"draritix-udf-get-results-field{field.Column?.Position}-dotnet-data-type", field.DotnetDataType);
                    }
                }

                throw;
            }
        }

        /// <summary>
        /// Resolves a provider for a formula. Without a connection manager there is no provider. An
        /// empty alias uses the active connection provider, which is not cached. Any other alias is
        /// looked up in DictProviders and, on a miss, resolved through the connection manager and
        /// stored. A null provider always ends in a ValidationException naming the alias.
        /// </summary>
        internal static IConnectionDataProvider GetProviderForAlias(GlobalState owner, ExecutionOptions executionOptions, string providerAlias)
        {
            try
            {
                // Makes sure the cache exists. The call is repeated inside the lock below, because
                // ClearUdfCache may set the cache to null in between.
                StartupProviders();

                IConnectionDataProvider provider;

                var dataContext = DataContextBase.GetCurrentNullable(owner, executionOptions);
                var connectionManager = dataContext?.GetConnectionManager(owner, executionOptions);

                if (connectionManager == null)
                {
                    provider = null;
                }
                else if (string.IsNullOrEmpty(providerAlias))
                {
                    // If in a UDF and no explicit provider alias, use connection manager active connection provider.
                    provider = connectionManager.ActiveConnectionProvider;
                }
                else
                {
                    Dictionary<string, IConnectionDataProvider> dictProviders;
                    bool isFound;

                    // The lookup runs under the lock, but on a miss the resolution runs outside
                    // it. Two threads missing the same alias may therefore both resolve it, and
                    // the later write replaces the earlier one.
                    lock (padlockProviders)
                    {
                        StartupProviders();
                        dictProviders = DictProviders;
                        isFound = dictProviders.TryGetValue(providerAlias, out provider);
                    }

                    if (!isFound)
                    {
                        // The as-cast turns a result that is not an IConnectionDataProvider into
                        // null. That null is still cached, so later calls with the alias find it
                        // and fail below without resolving again, until ClearUdfCache runs.
                        provider = connectionManager.GetActiveProviderByConnectionAlias(owner, executionOptions, providerAlias, failWhenNotFound: true)
                            as IConnectionDataProvider;

                        lock (padlockProviders)
                        {
                            // Writes into the dictionary read under the first lock, held in the
                            // local dictProviders.
                            dictProviders[providerAlias] = provider;
                        }
                    }
                }

                if (provider == null)
                {
                    throw new ValidationException(
                        owner,
                        executionOptions,
                        "itgenuut004",
                        StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_uut004_user_message_par1, providerAlias)
                    );
                }

                return provider;
            }
            catch (Exception ex)
            {
                // The alias is attached to the exception data and the exception rethrown with its
                // stack intact.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-getprovider-alias", providerAlias);

                throw;
            }
        }

        /// <summary>
        /// Gets a fingerprint identifying a function call with its parameter values.
        /// </summary>
        /// <param name="owner">The owner / thread.</param>
        /// <param name="executionOptions">The execution options / tracing messages.</param>
        /// <param name="functionName">Name of the function.</param>
        /// <param name="parameters">The parameter values.</param>
        /// <returns>The fingerprint.</returns>
        public static string GetFingerprint(GlobalState owner, ExecutionOptions executionOptions, string functionName, params object[] parameters)
        {
            // Builds a key of the form "name-<letter><text>-<letter><text>…", with one type letter
            // per parameter. A "-" inside a value's text becomes "-x", and x is no type letter, so
            // separators stay distinguishable from values. Example: ("Sum", null, true, -5) gives
            // "Sum-0-bT-i-x5".
            var separatorReplacement = "-x";

            var sb = new StringBuilder();

            sb.Append(functionName);

            foreach (var parameter in parameters)
            {
                sb.Append("-");

                string parameterText;

                // Null writes only the letter 0 with empty text, so null ("-0") and an empty
                // string ("-s") give different keys.
                if (parameter == null)
                {
                    sb.Append('0');
                    parameterText = string.Empty;
                }
                else if (parameter is bool boolValue)
                {
                    sb.Append('b');

                    if (boolValue)
                    {
                        parameterText = "T";
                    }
                    else
                    {
                        parameterText = "F";
                    }
                }
                else if (parameter is DateTime dateTimeValue)
                {
                    sb.Append('d');
                    // DateTime values are kept to the second, so values differing only in
                    // milliseconds or in Kind produce the same text.
                    parameterText = dateTimeValue.ToString("yyyyMMddHHmmss");
                }
                else if (parameter is double)
                {
                    sb.Append('e');
                    // Numbers use ToString with the current culture. Under a culture with a
                    // decimal comma, 1.5 becomes "1,5", so keys built under different cultures
                    // differ.
                    parameterText = parameter.ToString();
                }
                else if (parameter is float)
                {
                    sb.Append('f');
                    parameterText = parameter.ToString();
                }
                else if (parameter is int)
                {
                    sb.Append('i');
                    parameterText = parameter.ToString();
                }
                else if (parameter is long)
                {
                    sb.Append('l');
                    parameterText = parameter.ToString();
                }
                else if (parameter is ResultAggregationMethod resultAggregationMethod)
                {
                    sb.Append('r');
                    parameterText = resultAggregationMethod.ToString();
                }
                else if (parameter is string)
                {
                    sb.Append('s');
                    parameterText = parameter.ToString();
                }
                else if (parameter is short)
                {
                    sb.Append('t');
                    parameterText = parameter.ToString();
                }
                else
                {
                    // Any other type, such as decimal or an enum other than
                    // ResultAggregationMethod, throws instead of being turned into text.
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgenuut003",
                        $"The type '{parameter.GetType().GetReadableName()}' is not supported for fingerprinting yet.");
                }

                parameterText = parameterText.Replace("-", separatorReplacement);

                sb.Append(parameterText);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Clears the cached providers and the UDF caches.
        /// </summary>
        /// <param name="owner">The owner / thread.</param>
        /// <param name="executionOptions">The execution options / tracing messages.</param>
        internal static void ClearUdfCache(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The provider cache is reset to null under the lock, and StartupProviders recreates
            // it on next use. Both formula caches are then purged, each with true as the third
            // argument.
            if (DictProviders != null)
            {
                lock (padlockProviders)
                {
                    if (DictProviders != null)
                    {
                        DictProviders = null;
                    }
                }
            }

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Clearing UDF function outcome cache.",
                "itgenuut015",
                loggingLevel: LoggingLevel.Debug);

            UdfFunctionCache.Current.Purge(owner, executionOptions, true);

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Clearing UDF function rows cache.",
                "itgenuut016",
                loggingLevel: LoggingLevel.Debug);

            UdfFunctionRowsCache.Current.Purge(owner, executionOptions, true);
        }

        /// <summary>
        /// Creates the provider dictionary with double-checked locking, the same pattern as
        /// Startup_UdfExceptions.
        /// </summary>
        private static void StartupProviders()
        {
            if (DictProviders == null)
            {
                lock (padlockProviders)
                {
                    if (DictProviders == null)
                    {
                        DictProviders = new Dictionary<string, IConnectionDataProvider>();
                    }
                }
            }
        }

        /// <summary>
        /// Gets the results using the Excel provider.
        /// </summary>
        /// <remarks>Formerly <c>GetResultsExcelCaching</c>.</remarks>
        /// <param name="owner">The owner / thread.</param>
        /// <param name="executionOptions">The execution options / tracing messages.</param>
        /// <param name="provider">The provider.</param>
        /// <param name="entityFields">The entity fields.</param>
        /// <param name="queryObject">The query.</param>
        /// <param name="parameters">The parameters to apply on the request execution.</param>
        /// <param name="resultAggregationMethod">The function to use for aggregation, e.g. Open, LastClose, Minimum, Maximum, Average or Sum.</param>
        /// <param name="resultError">Value to return upon error; whether a <see cref="ErrorWrapper"/> instance returned by <see cref="GetExcelErrorWrapper"/> or an <see cref="Object"/>.</param>
        /// <param name="resultNoData">What to return if not data available; <c>Nothing</c> to return NA.</param>
        /// <param name="executionHints">The execution hints to targetted the execution.</param>
        /// <param name="columnName">Name of the column.</param>
        /// <returns>An Object.</returns>
        public static (object, ResultSet ResultSet) GetResults(
            GlobalState owner, ExecutionOptions executionOptions,
            IConnectionDataProvider provider, EntityFieldCollection entityFields, QueryObject queryObject, ParameterList parameters,
            ResultAggregationMethod resultAggregationMethod,
            Object resultError, Object resultNoData,
            string columnName,
            ExecutionHints executionHints = null)
        {
            // Fetches through CalculationAbort.RunAbortable, retries once after an OAuth token
            // refresh, then reduces one column to a value according to resultAggregationMethod.
            // Cancellation becomes a #N/A CalculationAborted answer. Other failures get the query,
            // column and method attached and are rethrown.
            try
            {
                // Here a missing provider is a system exception, unlike the validation raised for
                // an unresolvable alias in GetProviderForAlias.
                if (provider == null)
                {
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgengcp005",
                        "Missing provider.");
                }

                ResultSet resultSet;

                try
                {
                    // RunAbortable hands its own execution options to the delegate, which the
                    // fetch uses instead of the outer ones. Any status other than Successful
                    // throws, with the row count in the message.
                    var (status, resultSetFetch, rows) =
                        CalculationAbort.RunAbortable(owner, executionOptions, executionOptionsFetch =>
                            provider.Fetch(owner, executionOptionsFetch, null, entityFields, queryObject, parameters, false, false, 0, false)
                        );

                    resultSet = resultSetFetch;

                    if (status != ActionResultStatus.Successful)
                    {
                        throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgengcp003",
                            $"Could not retrieve data on '{entityFields.FullQualifiedName}', resulting status is '{status}', {rows} rows.");
                    }
                }
                catch (OAuthException)
                {
                    // After an OAuthException, the token is refreshed for this provider and the
                    // fetch is repeated once with the same arguments. A second failure from the
                    // retry is not caught here and goes to the handlers below.
                    var connectionManager = DataContextBase.GetCurrentNullable(owner, executionOptions)?.GetConnectionManager(owner, executionOptions);

                    connectionManager.RefreshOAuthToken(
                        owner,
                        executionOptions,
                        provider);

                    var (status, resultSetFetch, rows) =
                         CalculationAbort.RunAbortable(owner, executionOptions, executionOptionsFetch =>
                             provider.Fetch(owner, executionOptionsFetch, null, entityFields, queryObject, parameters, false, false, 0, false)
                         );

                    resultSet = resultSetFetch;

                    if (status != ActionResultStatus.Successful)
                    {
                        throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgengcp004",
                            $"Could not retrieve data on '{entityFields.FullQualifiedName}', even after refreshing the connection, resulting status is '{status}', {rows} rows.");
                    }
                }

                Object result;

                // A missing result set or missing data gives resultError. Empty data or an empty
                // first row returns resultNoData at once. Only the first row's width is checked;
                // every row is then indexed at the same column number.
                if (resultSet == null || resultSet.Data == null)
                {
                    result = resultError;
                }
                else if (resultSet.Data.Count == 0)
                {
                    return (resultNoData, resultSet);
                }
                else if (resultSet.Data[0].Length == 0)
                {
                    return (resultNoData, resultSet);
                }
                else
                {
                    int columnNumber;

                    // An empty column name selects column 0. Otherwise the position is looked up
                    // by name in the result set's fields.
                    if (!string.IsNullOrEmpty(columnName))
                    {
                        columnNumber = resultSet.Fields.GetPositionByColumnNameSafe(owner, executionOptions, columnName);
                    }
                    else
                    {
                        columnNumber = 0;
                    }

                    try
                    {
                        switch (resultAggregationMethod)
                        {
                            case ResultAggregationMethod.Concatenation:
                                // Eighteen characters per row is only the builder's starting
                                // capacity. Each row's value is appended through AppendSeparated
                                // with ", ".
                                var sb = new StringBuilder(resultSet.Data.Count * 18);

                                foreach (var sparseArray in resultSet.Data)
                                {
                                    sb.AppendSeparated(sparseArray[columnNumber], ", ");
                                }

                                result = sb.ToString();
                                break;
                            case ResultAggregationMethod.Count:
                                // Count ignores the column and returns the number of rows as an
                                // int.
                                result = resultSet.Data.Count;
                                break;
                            case ResultAggregationMethod.Raw:
                                // Raw returns the result set's own data list, not a copy.
                                result = resultSet.Data;
                                break;
                            // First and Last take the selected column of the first or last row.
                            case ResultAggregationMethod.First:
                                result = resultSet.Data[0][columnNumber];
                                break;
                            case ResultAggregationMethod.Last:
                                result = resultSet.Data[resultSet.Data.Count - 1][columnNumber];
                                break;
                            case ResultAggregationMethod.Sum:
                                // Sum converts each value to decimal and counts failed or null
                                // conversions as zero. Example: 2, null and 3.5 give 5.5.
                                decimal sum = 0;

                                foreach (var sparseArray in resultSet.Data)
                                {
                                    sum += DataUtility.ConvertToDecimal(owner, executionOptions, sparseArray[columnNumber]) ?? decimal.Zero;
                                }

                                result = sum;
                                break;
                            case ResultAggregationMethod.Average:
                                // Average divides by all rows, including those converted to zero.
                                // Example: 2, null and 4 give 6 / 3 = 2.
                                decimal sum2 = 0;
                                var i = 0;

                                foreach (var sparseArray in resultSet.Data)
                                {
                                    sum2 += DataUtility.ConvertToDecimal(owner, executionOptions, sparseArray[columnNumber]) ?? decimal.Zero;

                                    i++;
                                }

                                if (i == 0)
                                {
                                    return (0, resultSet);
                                }

                                result = sum2 / i;
                                break;
                            case ResultAggregationMethod.Rmse:
                                // Square root of the mean of squares: squares are summed in
                                // decimal, then converted to double. Example: 3 and 4 give sqrt((9
                                // + 16) / 2) = sqrt(12.5) ≈ 3.536. The result is a double, while
                                // Sum and Average give decimal.
                                decimal rmse = 0;
                                var i2 = 0;

                                foreach (var sparseArray in resultSet.Data)
                                {
                                    var current = DataUtility.ConvertToDecimal(owner, executionOptions, sparseArray[columnNumber]) ?? decimal.Zero;

                                    rmse += current * current;

                                    i2++;
                                }

                                if (i2 == 0)
                                {
                                    return (0, resultSet);
                                }

                                result = Math.Sqrt((double)rmse / (double)i2);
                                break;
                            // Any aggregation method not listed throws a system exception.
                            default:
                                throw new DraritixSystemException(
                                    owner, executionOptions, "itgengcp002", $"Unimplemented result aggregation method {resultAggregationMethod}.");
                        }
                    }
                    catch (Exception ex)
                    {
                        // The column number is attached to the exception data before rethrowing.
                        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-getresults-column-number", columnNumber);

                        throw;
                    }
                }

                return (result, resultSet);
            }
            catch (OperationCanceledException)
            {
                // Cancellation is caught before the general handler and becomes a #N/A
                // CalculationAborted answer, with the entity name as context and no result set.
                return (
                    GetExcelErrorWrapperNA(
                        owner, executionOptions, NAOrigin.CalculationAborted, executionHints,
                        null, $"{entityFields.FullQualifiedName}"),
                    null);
            }
            catch (Exception ex)
            {
                // The query text, column name and aggregation method are attached for diagnosis; a
                // null query is stored as null.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-getresults-queryobject", (queryObject == null) ? null : queryObject.ToString());
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-getresults-column-name", columnName);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-getresults-aggregation-method", $"{resultAggregationMethod}");

                throw;
            }
        }

        /// <summary>
        /// Only null and "" are rejected; a whitespace-only name passes.
        /// </summary>
        public static void CheckFieldName(GlobalState owner, ExecutionOptions executionOptions, string fieldName)
        {
            if (string.IsNullOrEmpty(fieldName))
            {
                throw new ValidationException(
                    owner,
                    executionOptions,
                    "itgenuut002",
                    DataContext.Current.Translations.fenladex_specify_field_name
                );
            }
        }

        /// <summary>
        /// Starts an external feature mode on the active workbook. Without a loaded model cache it
        /// returns silently, an unparsable mode is ignored, and any exception is reported rather
        /// than rethrown.
        /// </summary>
        public static void StartMode(GlobalState owner, ExecutionOptions executionOptions, String mode)
        {
            try
            {
                var cache = Globals.Ribbons?.ActionsRibbon;
                var modelCache = cache?.ModelCache;

                if (modelCache == null) return;

                // Enum.TryParse here is case-sensitive and also accepts numeric text, including
                // numbers that match no defined member.
                if (Enum.TryParse(mode, out ExternalFeatureMode globalModeType))
                {
                    Utility.Current.StartMode(owner, executionOptions, globalModeType, Globals.ThisAddIn.Application.ActiveWorkbook);
                }
                // else ignore parse errors; formerly raising exception.
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        /// <summary>
        /// Mirror of StartMode, without the model cache check. Parse failures are ignored, and
        /// exceptions are reported but not rethrown.
        /// </summary>
        public static void EndMode(GlobalState owner, ExecutionOptions executionOptions, String mode)
        {
            try
            {
                if (Enum.TryParse(mode, out ExternalFeatureMode globalModeType))
                {
                    Utility.Current.EndMode(owner, executionOptions, globalModeType, Globals.ThisAddIn.Application.ActiveWorkbook);
                }
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }
    }
}
