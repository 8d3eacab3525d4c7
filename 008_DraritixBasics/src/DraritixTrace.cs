using System.Collections;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Net;
using System.Text;

namespace Draritix.Basics;

/// <summary>
/// The trace of the software. Every line becomes a <see cref="TraceContext"/>, which is queued and
/// handed by a forwarder thread, as one JSON line, to the listeners of
/// <see cref="System.Diagnostics.Trace"/>; the <see cref="Draritix.Data.DebugTraceListener"/> among
/// them feeds the trace file and the trace cache. The line is also added as an event to the span of
/// the current activity, to the collected lines while they are collected, and to AWS CloudWatch
/// while that is switched on.
/// </summary>
/// <remarks>
/// While the trace is not active only warnings, more severe lines, audit and security lines are
/// written; while it is active every line is.
/// </remarks>
public static partial class DraritixTrace
{
    /// <summary>
    /// The number of trace records waiting for the forwarder when the runtime settings give none.
    /// </summary>
    public const int DEFAULT_MAX_QUEUED_TRACE_RECORDS = 50000;

    /// <summary>
    /// The error level, for callers that pass the level of a line through the trace.
    /// </summary>
    public const LoggingLevel Error = LoggingLevel.Error;

    /// <summary>
    /// The number of characters of the latest trace output kept for exceptions.
    /// </summary>
    private const int TRACE_CACHE_CHARACTERS = 250_000;

    /// <summary>
    /// Key in the data of an exception that holds the identifier of the context where the exception
    /// was first handled without execution options.
    /// </summary>
    internal const string NO_EXECUTION_OPTIONS_HANDLER_ID_KEY = "draritix-no-execution-options-handler-id";

    /// <summary>
    /// The number of contexts of exceptions remembered for <see cref="CompleteExecutionOptionData"/>.
    /// </summary>
    private const int MAX_REMEMBERED_HANDLER_CONTEXTS = 1000;

    /// <summary>
    /// -1 while the active flag has not yet been read from the environment, 0 when off, 1 when on.
    /// </summary>
    private static int activeState = -1;

    private static readonly object queueLock = new object();
    private static readonly LinkedList<TraceContext> queue = new LinkedList<TraceContext>();
    private static Thread forwarder;
    private static bool forwarding;
    private static long droppedTraceRecordCount;
    private static long droppedSinceReport;

    private static readonly object collectLock = new object();
    private static Queue<TraceContext> collected;
    private static int maximumCollected;
    private static long droppedCollected;

    private static readonly object traceCacheLock = new object();
    private static StringBuilder traceCache;

    private static readonly ConcurrentDictionary<string, Dictionary<string, object>> handlerContexts = new ConcurrentDictionary<string, Dictionary<string, object>>(StringComparer.Ordinal);
    private static readonly ConcurrentQueue<string> handlerContextOrder = new ConcurrentQueue<string>();

    private static readonly object listenerLock = new object();
    private static Draritix.Data.DebugTraceListener debugTraceListener;

    private static readonly GlobalState forwarderOwner = GlobalState.ForMethod("DraritixTrace.Forwarder");

    [ThreadStatic]
    private static bool licenseSystemInitializingOnThread;

    [ThreadStatic]
    private static bool isDeliveringRecordInTraceCache;

    /// <summary>
    /// Whether the trace is sent to AWS CloudWatch.
    /// </summary>
    public static bool LogTraceToAwsCloudWatch { get; set; }

    /// <summary>
    /// Whether the trace lines feed the instruments that <see cref="DraritixTraceMeters"/> sets up
    /// per message code, on the event counters of the process.
    /// </summary>
    public static bool LogTraceToMeters { get; set; }

    /// <summary>
    /// Whether the process-wide exception handlers that write to the trace are registered.
    /// </summary>
    public static bool IsExceptionHandlerRegistered { get; set; }

    /// <summary>
    /// Whether the listener feeding the trace file is registered with <see cref="System.Diagnostics.Trace"/>.
    /// </summary>
    public static bool IsDebugTraceListenerRegistered
    {
        get
        {
            Draritix.Data.DebugTraceListener listener = debugTraceListener;

            return listener != null && Trace.Listeners.Contains(listener);
        }
    }

    /// <summary>
    /// Set while the license system initializes on this thread. Lines written meanwhile skip AWS
    /// CloudWatch, whose log group may be derived from the license.
    /// </summary>
    public static bool LicenseSystemInitializingOnThread
    {
        get => licenseSystemInitializingOnThread;
        set => licenseSystemInitializingOnThread = value;
    }

    /// <summary>
    /// Set while the trace delivers a line about itself; such lines are kept out of the trace cache.
    /// </summary>
    public static bool IsDeliveringRecordInTraceCache => isDeliveringRecordInTraceCache;

    /// <summary>
    /// Whether debug lines are written, which is the active flag.
    /// </summary>
    public static bool DebugTrace => GetActive(null, null);

    /// <summary>
    /// The maximum number of trace records waiting for the forwarder, from the runtime settings.
    /// </summary>
    public static int MaxQueuedTraceRecords
    {
        get
        {
            int? setting = RuntimeSettings.Current?.Basics?.Trace?.MaxQueuedRecords;

            return setting.HasValue && setting.Value > 0 ? setting.Value : DEFAULT_MAX_QUEUED_TRACE_RECORDS;
        }
    }

    /// <summary>
    /// The number of trace records waiting now for the forwarder.
    /// </summary>
    public static int QueuedTraceRecordCount
    {
        get
        {
            lock (queueLock)
            {
                return queue.Count;
            }
        }
    }

    /// <summary>
    /// The number of debug trace records dropped since the start because too many waited.
    /// </summary>
    public static long DroppedTraceRecordCount => Interlocked.Read(ref droppedTraceRecordCount);

    /// <summary>
    /// The AWS region to which the trace goes now; empty while it does not go to CloudWatch.
    /// </summary>
    public static string TraceCloudWatchRegionInUse => LogTraceToAwsCloudWatch && AwsLogger.IsActive ? AwsLogger.Region : string.Empty;

    /// <summary>
    /// The log group to which the trace goes now; empty while it does not go to CloudWatch.
    /// </summary>
    public static string TraceCloudWatchGroupInUse => LogTraceToAwsCloudWatch && AwsLogger.IsActive ? AwsLogger.Group : string.Empty;

    /// <summary>
    /// Whether trace lines are collected for <see cref="TakeCollectedTraceContexts"/>.
    /// </summary>
    public static bool IsCollectingTraceContexts => Volatile.Read(ref collected) != null;

    /// <summary>
    /// Whether the trace is active: when not, only warnings, more severe lines, audit and security
    /// lines are written. Until set, the environment variable DRARITIX_TRACE_ACTIVE decides.
    /// </summary>
    public static bool GetActive(GlobalState owner, ExecutionOptions executionOptions)
    {
        int state = Volatile.Read(ref activeState);

        if (state < 0)
        {
            string value = Environment.GetEnvironmentVariable(EnvironmentVariableNames.ENVIRONMENT_VARIABLE_TRACE_ACTIVE);

            state = IsTrueText(value) ? 1 : 0;

            Interlocked.CompareExchange(ref activeState, state, -1);
        }

        return state == 1;
    }

    /// <summary>
    /// Switches the trace on or off.
    /// </summary>
    public static void SetActive(GlobalState owner, ExecutionOptions executionOptions, bool active)
    {
        Volatile.Write(ref activeState, active ? 1 : 0);
    }

    /// <summary>
    /// Whether a line of <paramref name="level"/> is written now.
    /// </summary>
    public static bool IsLevelWritten(GlobalState owner, ExecutionOptions executionOptions, LoggingLevel level)
    {
        return IsWrittenWhenInactive(level) || GetActive(owner, executionOptions);
    }

    /// <summary>
    /// Warnings, more severe lines, audit and security lines are written also while the trace is
    /// not active, and are never dropped from the queue.
    /// </summary>
    private static bool IsWrittenWhenInactive(LoggingLevel level)
    {
        return level <= LoggingLevel.Warning || level == LoggingLevel.Audit || level == LoggingLevel.Security;
    }

    private static bool IsTrueText(string value)
    {
        if (string.IsNullOrWhiteSpace(value))
        {
            return false;
        }

        value = value.Trim();

        return value == "1"
            || string.Equals(value, "true", StringComparison.OrdinalIgnoreCase)
            || string.Equals(value, "yes", StringComparison.OrdinalIgnoreCase)
            || string.Equals(value, "on", StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Writes a line to the trace.
    /// </summary>
    /// <remarks>
    /// Two orders of the parameters after the message code are in use: the level first (level,
    /// moment, natural key, duration, quantity) and the older one with the level after them
    /// (moment, natural key, duration, quantity, level). The slots that differ take any value and
    /// are read by the type of the value. Values passed under another name than the ones of the
    /// record are written as named property values of the line, except levels, which set the
    /// level when none is given, and lists of tags, which add to the tags.
    /// </remarks>
    /// <param name="owner">The owner of the call.</param>
    /// <param name="executionOptions">The execution options of the call.</param>
    /// <param name="message">The text of the line.</param>
    /// <param name="messageId">The message code, such as "itgentuy001".</param>
    /// <param name="loggingLevel">The level; in the older order the moment.</param>
    /// <param name="occurredUtc">The moment; in the older order the natural key.</param>
    /// <param name="naturalKey">The business key; in the older order the duration.</param>
    /// <param name="durationMs">The duration in milliseconds; in the older order the quantity.</param>
    /// <param name="quantity">The quantity, such as a number of rows; in the older order the level.</param>
    /// <param name="tags">Tags grouping the line, from <see cref="LoggingTags"/>.</param>
    /// <param name="providerName">Name of the provider in scope.</param>
    /// <param name="tableName">Name of the table in scope.</param>
    /// <param name="partitionCode">Code of the partition in scope.</param>
    /// <param name="dataContainerAlias">Alias of the data container in scope.</param>
    /// <param name="remoteCorrelationIds">Comma separated identifiers of remote sessions.</param>
    /// <param name="userEmailAddress">E-mail address of the user concerned.</param>
    /// <param name="stackTrace">Stack trace to go with the line.</param>
    /// <param name="billingId">Billing identifier.</param>
    /// <param name="guiExternalIpV6Address">Address of the client.</param>
    /// <param name="noExecutionOptionsHandlerId">Identifier of the context where an exception was handled without execution options.</param>
    /// <param name="isSensitive">Whether the line holds personal data, which is then masked.</param>
    /// <param name="timeoutMs">The time limit in milliseconds that the line is about.</param>
    /// <param name="uid">Identifier of the line; a new one when null.</param>
    public static void WriteLine(GlobalState owner,
                                 ExecutionOptions executionOptions,
                                 string message,
                                 string messageId = null,
                                 object loggingLevel = null,
                                 object occurredUtc = null,
                                 object naturalKey = null,
                                 double? durationMs = null,
                                 object quantity = null,
                                 string[] tags = null,
                                 string providerName = null,
                                 string tableName = null,
                                 string partitionCode = null,
                                 string dataContainerAlias = null,
                                 string remoteCorrelationIds = null,
                                 object parameter1 = null,
                                 object parameter2 = null,
                                 object parameter3 = null,
                                 object parameter4 = null,
                                 object parameter5 = null,
                                 object parameter6 = null,
                                 object parameter7 = null,
                                 object parameter8 = null,
                                 object parameter9 = null,
                                 object parameter10 = null,
                                 string userEmailAddress = null,
                                 string stackTrace = null,
                                 string billingId = null,
                                 IPAddress guiExternalIpV6Address = null,
                                 string noExecutionOptionsHandlerId = null,
                                 bool isSensitive = false,
                                 double? timeoutMs = null,
                                 Guid? uid = null,
                                 // Other names for values, used by callers.
                                 object level = null,
                                 object logLevel = null,
                                 object reportingLevel = null,
                                 object LoggingTags = null,
                                 object loggingTags = null,
                                 object logTags = null,
                                 object loggingDetails = null,
                                 object messageTags = null,
                                 object metricTags = null,
                                 object traceTypes = null,
                                 object additionalKeys = null,
                                 object additionalUniqueTags = null,
                                 object tag = null,
                                 object messageCode = null,
                                 object code = null,
                                 object enumMessageCode = null,
                                 object reportingMetricString = null,
                                 object account = null,
                                 object amount = null,
                                 object argEmailAddress = null,
                                 object argument0 = null,
                                 object argumentNames = null,
                                 object bytesCount = null,
                                 object consecutiveSleeps = null,
                                 object contextValue = null,
                                 object count3 = null,
                                 object dataObject = null,
                                 object delayInMs = null,
                                 object delayMs = null,
                                 object diagnostic = null,
                                 object duration = null,
                                 object elapsedMilliseconds = null,
                                 object elapsedTime = null,
                                 object elapsedTimeMs = null,
                                 object handlerId = null,
                                 object length = null,
                                 object nrOfProcessedRows = null,
                                 object numberOfRecordsAny = null,
                                 object objectName = null,
                                 object objectProperties = null,
                                 object path = null,
                                 object performance = null,
                                 object performance2 = null,
                                 object predefinedTranslationVariableRootValue = null,
                                 object rowsProcessed = null,
                                 object secondsSpentOnTask = null,
                                 object sourceData = null,
                                 object sourceReference = null,
                                 object startedUtc = null,
                                 object text3 = null,
                                 object timingInMs = null,
                                 object value = null,
                                 object value1 = null,
                                 object valueValue = null,
                                 object valueValueValue = null,
                                 object provider = null,
                                 object table = null,
                                 object partition = null,
                                 object dataContainer = null,
                                 object rows = null,
                                 object containerId = null,
                                 object rowCount = null,
                                 object correlationIds = null,
                                 object containerName = null,
                                 object logCode = null,
                                 object callSafeName = null,
                                 object logonCode = null,
                                 object providerAlias = null,
                                 object category = null,
                                 object connection = null,
                                 object numberValue = null,
                                 object traceLevel = null,
                                 object remoteCorrelationId = null,
                                 object dataSource = null,
                                 object dataProviderName = null,
                                 object sourceName = null,
                                 object fullQualifiedObjectName = null,
                                 object dataContainerName = null,
                                 object newTableAlias = null,
                                 object currentFullTableName = null,
                                 object objectSource = null,
                                 object directive = null,
                                 object dataProducerId = null,
                                 object count = null,
                                 object recordsAffected = null,
                                 object divisionCode = null,
                                 object executionProviderName = null,
                                 object executionNodeName = null,
                                 object callIdentification = null,
                                 object webServiceObject = null,
                                 object correlationid = null,
                                 object correlationId = null,
                                 object eventCode = null,
                                 object dataProvider = null,
                                 object msgCode = null,
                                 object traceReferenceCode = null,
                                 object sqlProvider = null,
                                 object sqlDataContainer = null,
                                 object partitionName = null,
                                 object programName = null,
                                 object userName = null,
                                 object runLocalStatisticsCount1 = null,
                                 object name = null,
                                 object contextExplanation = null,
                                 object id = null,
                                 object logCategory = null,
                                 object numberOfRows = null,
                                 object dataSourceContext = null,
                                 object dataSourceProvider = null,
                                 object runLocalStatisticsCount2 = null,
                                 object runLocalStatisticsCount3 = null,
                                 object ignoreableMessageCodeForCaller = null,
                                 object traceCode = null,
                                 object tag1 = null,
                                 object dataConnectorName = null,
                                 object dataConnectorId = null,
                                 object number = null,
                                 object Tags = null,
                                 object container = null,
                                 object connectionName = null,
                                 object logCallsOwnershipFormat = null,
                                 object sleepFromUtc = null,
                                 object sqlStatement = null,
                                 object iTraceCode = null,
                                 object iLoggingLevel = null,
                                 object data1 = null,
                                 object MessageId = null,
                                 object NamedLoggingLevel = null,
                                 object url = null,
                                 object fullQualifiedTableName = null,
                                 object msgId = null,
                                 object providerInstanceName = null,
                                 object milliseconds = null,
                                 object urlProvider = null,
                                 object partitionId = null,
                                 object positionNumber = null,
                                 object chapter = null,
                                 object value2 = null,
                                 object logName = null,
                                 object executionMilliSecondsAsLong = null,
                                 object toBeMaskedValue = null,
                                 object tag10 = null,
                                 object reference = null,
                                 object numeric = null,
                                 object counter = null,
                                 object options = null,
                                 object ipAddress = null,
                                 object durationMilliseconds = null,
                                 object data = null,
                                 object Data = null,
                                 object urlDurationMillis = null,
                                 object productName = null,
                                 object iterations = null,
                                 object executionMilliSeconds = null,
                                 object bytesProcessed = null,
                                 object RecordsProcessed = null,
                                 object iteration = null,
                                 object queryExecution = null,
                                 object sharedCallToken = null,
                                 object objectOrAction = null,
                                 object bytes = null,
                                 object emailAddress = null,
                                 object label = null,
                                 object additionalData = null,
                                 object references = null,
                                 object time = null,
                                 object timeout = null,
                                 object itemCount = null,
                                 object score = null,
                                 object recordCount = null,
                                 object messageText = null,
                                 object callerIpV6AddressExternal = null,
                                 object value3 = null,
                                 object eventSeverity = null,
                                 object CalculationDurationMs = null,
                                 object addInfo = null,
                                 object addInfoLong = null,
                                 object callingFrom = null,
                                 object contextIdentifier1 = null,
                                 object dataPartition = null,
                                 object errorException = null,
                                 object execTimeInMs = null,
                                 object fqn = null,
                                 object i0 = null,
                                 object itemsRetrieved = null,
                                 object @long = null,
                                 object numberOfRecordsBytes = null,
                                 object numericValue1 = null,
                                 object objectOfOperation = null,
                                 object procedureName = null,
                                 object processInformation = null,
                                 object processed = null,
                                 object providerFactory = null,
                                 object rowsModified = null,
                                 object sourceSystemName = null,
                                 object statementNodeCallName = null,
                                 object sysParamTotalFilterLength = null,
                                 object totalBytes = null,
                                 object valueNumber = null,
                                 object totalRows = null,
                                 object perfMetricEachCall = null,
                                 object catalog = null,
                                 object httpAcceptEncoding = null,
                                 object httpContentEncoding = null,
                                 object httpMethod = null,
                                 object httpStatusCode = null,
                                 object label2 = null,
                                 object label3 = null,
                                 object short0 = null,
                                 object short1 = null,
                                 object timestamp1 = null,
                                 object value4 = null,
                                 object value5 = null,
                                 object value6 = null,
                                 object value9 = null,
                                 object propertyValues = null)
    {
        TraceLine line = new TraceLine(messageId);

        line.ReadSlots(loggingLevel, occurredUtc, naturalKey, durationMs, quantity);

        line.AddName(nameof(level), level);
        line.AddName(nameof(logLevel), logLevel);
        line.AddName(nameof(reportingLevel), reportingLevel);
        line.AddName(nameof(LoggingTags), LoggingTags);
        line.AddName(nameof(loggingTags), loggingTags);
        line.AddName(nameof(logTags), logTags);
        line.AddName(nameof(loggingDetails), loggingDetails);
        line.AddName(nameof(messageTags), messageTags);
        line.AddName(nameof(metricTags), metricTags);
        line.AddName(nameof(traceTypes), traceTypes);
        line.AddName(nameof(additionalKeys), additionalKeys);
        line.AddName(nameof(additionalUniqueTags), additionalUniqueTags);
        line.AddName(nameof(tag), tag);
        line.AddCode(nameof(messageCode), messageCode);
        line.AddCode(nameof(code), code);
        line.AddCode(nameof(enumMessageCode), enumMessageCode);
        line.AddCode(nameof(reportingMetricString), reportingMetricString);
        line.AddName(nameof(account), account);
        line.AddName(nameof(amount), amount);
        line.AddName(nameof(argEmailAddress), argEmailAddress);
        line.AddName(nameof(argument0), argument0);
        line.AddName(nameof(argumentNames), argumentNames);
        line.AddName(nameof(bytesCount), bytesCount);
        line.AddName(nameof(consecutiveSleeps), consecutiveSleeps);
        line.AddName(nameof(contextValue), contextValue);
        line.AddName(nameof(count3), count3);
        line.AddName(nameof(dataObject), dataObject);
        line.AddName(nameof(delayInMs), delayInMs);
        line.AddName(nameof(delayMs), delayMs);
        line.AddName(nameof(diagnostic), diagnostic);
        line.AddName(nameof(duration), duration);
        line.AddName(nameof(elapsedMilliseconds), elapsedMilliseconds);
        line.AddName(nameof(elapsedTime), elapsedTime);
        line.AddName(nameof(elapsedTimeMs), elapsedTimeMs);
        line.AddName(nameof(handlerId), handlerId);
        line.AddName(nameof(length), length);
        line.AddName(nameof(nrOfProcessedRows), nrOfProcessedRows);
        line.AddName(nameof(numberOfRecordsAny), numberOfRecordsAny);
        line.AddName(nameof(objectName), objectName);
        line.AddName(nameof(objectProperties), objectProperties);
        line.AddName(nameof(path), path);
        line.AddName(nameof(performance), performance);
        line.AddName(nameof(performance2), performance2);
        line.AddName(nameof(predefinedTranslationVariableRootValue), predefinedTranslationVariableRootValue);
        line.AddName(nameof(rowsProcessed), rowsProcessed);
        line.AddName(nameof(secondsSpentOnTask), secondsSpentOnTask);
        line.AddName(nameof(sourceData), sourceData);
        line.AddName(nameof(sourceReference), sourceReference);
        line.AddName(nameof(startedUtc), startedUtc);
        line.AddName(nameof(text3), text3);
        line.AddName(nameof(timingInMs), timingInMs);
        line.AddName(nameof(value), value);
        line.AddName(nameof(value1), value1);
        line.AddName(nameof(valueValue), valueValue);
        line.AddName(nameof(valueValueValue), valueValueValue);
        line.AddName(nameof(provider), provider);
        line.AddName(nameof(table), table);
        line.AddName(nameof(partition), partition);
        line.AddName(nameof(dataContainer), dataContainer);
        line.AddName(nameof(rows), rows);
        line.AddName(nameof(containerId), containerId);
        line.AddName(nameof(rowCount), rowCount);
        line.AddName(nameof(correlationIds), correlationIds);
        line.AddName(nameof(containerName), containerName);
        line.AddCode(nameof(logCode), logCode);
        line.AddName(nameof(callSafeName), callSafeName);
        line.AddName(nameof(logonCode), logonCode);
        line.AddName(nameof(providerAlias), providerAlias);
        line.AddName(nameof(category), category);
        line.AddName(nameof(connection), connection);
        line.AddName(nameof(numberValue), numberValue);
        line.AddName(nameof(traceLevel), traceLevel);
        line.AddName(nameof(remoteCorrelationId), remoteCorrelationId);
        line.AddName(nameof(dataSource), dataSource);
        line.AddName(nameof(dataProviderName), dataProviderName);
        line.AddName(nameof(sourceName), sourceName);
        line.AddName(nameof(fullQualifiedObjectName), fullQualifiedObjectName);
        line.AddName(nameof(dataContainerName), dataContainerName);
        line.AddName(nameof(newTableAlias), newTableAlias);
        line.AddName(nameof(currentFullTableName), currentFullTableName);
        line.AddName(nameof(objectSource), objectSource);
        line.AddName(nameof(directive), directive);
        line.AddName(nameof(dataProducerId), dataProducerId);
        line.AddName(nameof(count), count);
        line.AddName(nameof(recordsAffected), recordsAffected);
        line.AddName(nameof(divisionCode), divisionCode);
        line.AddName(nameof(executionProviderName), executionProviderName);
        line.AddName(nameof(executionNodeName), executionNodeName);
        line.AddName(nameof(callIdentification), callIdentification);
        line.AddName(nameof(webServiceObject), webServiceObject);
        line.AddName(nameof(correlationid), correlationid);
        line.AddName(nameof(correlationId), correlationId);
        line.AddCode(nameof(eventCode), eventCode);
        line.AddName(nameof(dataProvider), dataProvider);
        line.AddCode(nameof(msgCode), msgCode);
        line.AddCode(nameof(traceReferenceCode), traceReferenceCode);
        line.AddName(nameof(sqlProvider), sqlProvider);
        line.AddName(nameof(sqlDataContainer), sqlDataContainer);
        line.AddName(nameof(partitionName), partitionName);
        line.AddName(nameof(programName), programName);
        line.AddName(nameof(userName), userName);
        line.AddName(nameof(runLocalStatisticsCount1), runLocalStatisticsCount1);
        line.AddName(nameof(name), name);
        line.AddName(nameof(contextExplanation), contextExplanation);
        line.AddName(nameof(id), id);
        line.AddName(nameof(logCategory), logCategory);
        line.AddName(nameof(numberOfRows), numberOfRows);
        line.AddName(nameof(dataSourceContext), dataSourceContext);
        line.AddName(nameof(dataSourceProvider), dataSourceProvider);
        line.AddName(nameof(runLocalStatisticsCount2), runLocalStatisticsCount2);
        line.AddName(nameof(runLocalStatisticsCount3), runLocalStatisticsCount3);
        line.AddName(nameof(ignoreableMessageCodeForCaller), ignoreableMessageCodeForCaller);
        line.AddCode(nameof(traceCode), traceCode);
        line.AddName(nameof(tag1), tag1);
        line.AddName(nameof(dataConnectorName), dataConnectorName);
        line.AddName(nameof(dataConnectorId), dataConnectorId);
        line.AddName(nameof(number), number);
        line.AddName(nameof(Tags), Tags);
        line.AddName(nameof(container), container);
        line.AddName(nameof(connectionName), connectionName);
        line.AddName(nameof(logCallsOwnershipFormat), logCallsOwnershipFormat);
        line.AddName(nameof(sleepFromUtc), sleepFromUtc);
        line.AddName(nameof(sqlStatement), sqlStatement);
        line.AddName(nameof(iTraceCode), iTraceCode);
        line.AddName(nameof(iLoggingLevel), iLoggingLevel);
        line.AddName(nameof(data1), data1);
        line.AddCode(nameof(MessageId), MessageId);
        line.AddName(nameof(NamedLoggingLevel), NamedLoggingLevel);
        line.AddName(nameof(url), url);
        line.AddName(nameof(fullQualifiedTableName), fullQualifiedTableName);
        line.AddCode(nameof(msgId), msgId);
        line.AddName(nameof(providerInstanceName), providerInstanceName);
        line.AddName(nameof(milliseconds), milliseconds);
        line.AddName(nameof(urlProvider), urlProvider);
        line.AddName(nameof(partitionId), partitionId);
        line.AddName(nameof(positionNumber), positionNumber);
        line.AddName(nameof(chapter), chapter);
        line.AddName(nameof(value2), value2);
        line.AddName(nameof(logName), logName);
        line.AddName(nameof(executionMilliSecondsAsLong), executionMilliSecondsAsLong);
        line.AddName(nameof(toBeMaskedValue), toBeMaskedValue);
        line.AddName(nameof(tag10), tag10);
        line.AddName(nameof(reference), reference);
        line.AddName(nameof(numeric), numeric);
        line.AddName(nameof(counter), counter);
        line.AddName(nameof(options), options);
        line.AddName(nameof(ipAddress), ipAddress);
        line.AddName(nameof(durationMilliseconds), durationMilliseconds);
        line.AddName(nameof(data), data);
        line.AddName(nameof(Data), Data);
        line.AddName(nameof(urlDurationMillis), urlDurationMillis);
        line.AddName(nameof(productName), productName);
        line.AddName(nameof(iterations), iterations);
        line.AddName(nameof(executionMilliSeconds), executionMilliSeconds);
        line.AddName(nameof(bytesProcessed), bytesProcessed);
        line.AddName(nameof(RecordsProcessed), RecordsProcessed);
        line.AddName(nameof(iteration), iteration);
        line.AddName(nameof(queryExecution), queryExecution);
        line.AddName(nameof(sharedCallToken), sharedCallToken);
        line.AddName(nameof(objectOrAction), objectOrAction);
        line.AddName(nameof(bytes), bytes);
        line.AddName(nameof(emailAddress), emailAddress);
        line.AddName(nameof(label), label);
        line.AddName(nameof(additionalData), additionalData);
        line.AddName(nameof(references), references);
        line.AddName(nameof(time), time);
        line.AddName(nameof(timeout), timeout);
        line.AddName(nameof(itemCount), itemCount);
        line.AddName(nameof(score), score);
        line.AddName(nameof(recordCount), recordCount);
        line.AddName(nameof(messageText), messageText);
        line.AddName(nameof(callerIpV6AddressExternal), callerIpV6AddressExternal);
        line.AddName(nameof(value3), value3);
        line.AddName(nameof(eventSeverity), eventSeverity);
        line.AddName(nameof(CalculationDurationMs), CalculationDurationMs);
        line.AddName(nameof(addInfo), addInfo);
        line.AddName(nameof(addInfoLong), addInfoLong);
        line.AddName(nameof(callingFrom), callingFrom);
        line.AddName(nameof(contextIdentifier1), contextIdentifier1);
        line.AddName(nameof(dataPartition), dataPartition);
        line.AddName(nameof(errorException), errorException);
        line.AddName(nameof(execTimeInMs), execTimeInMs);
        line.AddName(nameof(fqn), fqn);
        line.AddName(nameof(i0), i0);
        line.AddName(nameof(itemsRetrieved), itemsRetrieved);
        line.AddName(nameof(@long), @long);
        line.AddName(nameof(numberOfRecordsBytes), numberOfRecordsBytes);
        line.AddName(nameof(numericValue1), numericValue1);
        line.AddName(nameof(objectOfOperation), objectOfOperation);
        line.AddName(nameof(procedureName), procedureName);
        line.AddName(nameof(processInformation), processInformation);
        line.AddName(nameof(processed), processed);
        line.AddName(nameof(providerFactory), providerFactory);
        line.AddName(nameof(rowsModified), rowsModified);
        line.AddName(nameof(sourceSystemName), sourceSystemName);
        line.AddName(nameof(statementNodeCallName), statementNodeCallName);
        line.AddName(nameof(sysParamTotalFilterLength), sysParamTotalFilterLength);
        line.AddName(nameof(totalBytes), totalBytes);
        line.AddName(nameof(valueNumber), valueNumber);
        line.AddName(nameof(totalRows), totalRows);
        line.AddName(nameof(perfMetricEachCall), perfMetricEachCall);
        line.AddName(nameof(catalog), catalog);
        line.AddName(nameof(httpAcceptEncoding), httpAcceptEncoding);
        line.AddName(nameof(httpContentEncoding), httpContentEncoding);
        line.AddName(nameof(httpMethod), httpMethod);
        line.AddName(nameof(httpStatusCode), httpStatusCode);
        line.AddName(nameof(label2), label2);
        line.AddName(nameof(label3), label3);
        line.AddName(nameof(short0), short0);
        line.AddName(nameof(short1), short1);
        line.AddName(nameof(timestamp1), timestamp1);
        line.AddName(nameof(value4), value4);
        line.AddName(nameof(value5), value5);
        line.AddName(nameof(value6), value6);
        line.AddName(nameof(value9), value9);
        line.AddPropertyValues(propertyValues);

        if (!IsLevelWritten(owner, executionOptions, line.Level) && !IsCollectingTraceContexts)
        {
            return;
        }

        TraceContext context = new TraceContext(owner, executionOptions, message, line.MessageCode, line.Level, line.OccurredUtc, line.NaturalKey, line.DurationMs, line.Quantity, line.MergeTags(tags), providerName, tableName, partitionCode, dataContainerAlias, parameter1, parameter2, parameter3, parameter4, parameter5, parameter6, parameter7, parameter8, parameter9, parameter10, userEmailAddress, remoteCorrelationIds, stackTrace, billingId, guiExternalIpV6Address, noExecutionOptionsHandlerId, isSensitive);

        context.TimeoutMs = timeoutMs;
        context.PropertyValues = line.PropertyValues;

        if (uid.HasValue)
        {
            context.Uid = uid.Value;
        }

        WriteTraceContext(owner, executionOptions, context);
    }

    /// <summary>
    /// Writes a line to the trace when <paramref name="condition"/> holds, see <see cref="WriteLine"/>.
    /// </summary>
    public static void WriteLineIf(GlobalState owner,
                                   ExecutionOptions executionOptions,
                                   bool condition,
                                   string message,
                                   string messageId = null,
                                   object loggingLevel = null,
                                   object occurredUtc = null,
                                   object naturalKey = null,
                                   double? durationMs = null,
                                   object quantity = null,
                                   string[] tags = null,
                                   string providerName = null,
                                   string tableName = null,
                                   string partitionCode = null,
                                   string dataContainerAlias = null,
                                   object logLevel = null,
                                   object tag10 = null,
                                   string emailAddress = null)
    {
        if (condition)
        {
            WriteLine(owner, executionOptions, message, messageId, loggingLevel, occurredUtc, naturalKey, durationMs, quantity, tags, providerName, tableName, partitionCode, dataContainerAlias, logLevel: logLevel, tag10: tag10, userEmailAddress: emailAddress);
        }
    }

    /// <summary>
    /// Writes a line to the trace, see <see cref="WriteLine"/>.
    /// </summary>
    public static void Write(GlobalState owner, ExecutionOptions executionOptions, object message, string messageId = null, object loggingLevel = null)
    {
        WriteLine(owner, executionOptions, Convert.ToString(message, CultureInfo.InvariantCulture), messageId, loggingLevel);
    }

    /// <summary>
    /// Writes a warning to the trace; the values after the message code follow the order of
    /// <see cref="WriteLine"/> without the level.
    /// </summary>
    public static void TraceWarning(GlobalState owner,
                                    ExecutionOptions executionOptions,
                                    string message,
                                    string messageId = null,
                                    DateTime? occurredUtc = null,
                                    string naturalKey = null,
                                    double? durationMs = null,
                                    long? quantity = null,
                                    string[] tags = null)
    {
        WriteLine(owner, executionOptions, message, messageId, LoggingLevel.Warning, occurredUtc, naturalKey, durationMs, quantity, tags);
    }

    /// <summary>
    /// Whether the SQL engine adds its performance figures to the trace: only while the trace is
    /// active, since they are debug lines.
    /// </summary>
    public static bool GetAddSqlPerformanceInfoToTrace(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetActive(owner, executionOptions);
    }

    /// <summary>
    /// Writes a line holding personal data, such as a message or answer of an outside service. The
    /// personal data in the text and parameters is masked before the line is written.
    /// </summary>
    public static void WriteSensitiveLine(GlobalState owner,
                                          ExecutionOptions executionOptions,
                                          string message,
                                          string messageId = null,
                                          object loggingLevel = null,
                                          object occurredUtc = null,
                                          object naturalKey = null,
                                          double? durationMs = null,
                                          object quantity = null,
                                          string[] tags = null,
                                          string providerName = null,
                                          string tableName = null,
                                          string partitionCode = null,
                                          string dataContainerAlias = null,
                                          string remoteCorrelationIds = null,
                                          object parameter1 = null,
                                          object parameter2 = null,
                                          object parameter3 = null,
                                          object parameter4 = null,
                                          object parameter5 = null,
                                          // Other names for values, used by callers.
                                          object loggingTags = null,
                                          object messageCode = null,
                                          object msgId = null,
                                          object table = null,
                                          object partition = null,
                                          object provider = null,
                                          object providerAlias = null,
                                          object dataSource = null,
                                          object dataContainer = null,
                                          object containerId = null,
                                          object containerName = null,
                                          object duration = null,
                                          object value1 = null)
    {
        WriteLine(owner, executionOptions, message, messageId, loggingLevel, occurredUtc, naturalKey, durationMs, quantity, tags, providerName, tableName, partitionCode, dataContainerAlias, remoteCorrelationIds, parameter1, parameter2, parameter3, parameter4, parameter5, isSensitive: true,
                  loggingTags: loggingTags, messageCode: messageCode, msgId: msgId, table: table, partition: partition, provider: provider, providerAlias: providerAlias, dataSource: dataSource,
                  dataContainer: dataContainer, containerId: containerId, containerName: containerName, duration: duration, value1: value1);
    }

    /// <summary>
    /// Writes a line built beforehand. The line is handed to the listeners by the forwarder thread,
    /// or at once when <see cref="TraceContext.WriteDirectly"/> is set, as for a last chance write.
    /// </summary>
    public static void WriteTraceContext(GlobalState owner, ExecutionOptions executionOptions, TraceContext traceContext)
    {
        if (traceContext == null)
        {
            return;
        }

        LoggingLevel level = traceContext.LoggingLevel ?? LoggingLevel.Debug;

        Collect(traceContext);

        if (!IsLevelWritten(owner, executionOptions, level))
        {
            return;
        }

        TraceActivity.AddActivityEvent(traceContext);

        if (traceContext.WriteDirectly)
        {
            Deliver(traceContext);
        }
        else
        {
            Enqueue(traceContext);
        }
    }

    /// <summary>
    /// Adds a line to the queue of the forwarder. When more lines wait than allowed, the oldest line
    /// below warning level is dropped; when only warnings wait, a new line below warning level is.
    /// </summary>
    private static void Enqueue(TraceContext traceContext)
    {
        lock (queueLock)
        {
            if (queue.Count >= MaxQueuedTraceRecords)
            {
                LinkedListNode<TraceContext> node = queue.First;

                while (node != null && IsWrittenWhenInactive(node.Value.LoggingLevel ?? LoggingLevel.Debug))
                {
                    node = node.Next;
                }

                Interlocked.Increment(ref droppedTraceRecordCount);
                droppedSinceReport++;

                if (node != null)
                {
                    queue.Remove(node);
                }
                else if (!IsWrittenWhenInactive(traceContext.LoggingLevel ?? LoggingLevel.Debug))
                {
                    Monitor.PulseAll(queueLock);
                    return;
                }
            }

            queue.AddLast(traceContext);

            EnsureForwarderStartedLocked();

            Monitor.PulseAll(queueLock);
        }
    }

    private static void EnsureForwarderStartedLocked()
    {
        if (forwarder == null)
        {
            forwarder = new Thread(Forward)
            {
                IsBackground = true,
                Name = "Draritix trace forwarder"
            };

            forwarder.Start();

            // Lines still queued at the end of the process are handed on before the trace file
            // closes; this handler is added before the one of the trace file.
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => DrainToListeners(forwarderOwner, null, 2000);
        }
    }

    /// <summary>
    /// The loop of the forwarder thread: hands the queued lines on in the order they were written.
    /// </summary>
    private static void Forward()
    {
        while (true)
        {
            TraceContext traceContext = null;
            long droppedToReport;

            lock (queueLock)
            {
                while (queue.Count == 0 && droppedSinceReport == 0)
                {
                    forwarding = false;
                    Monitor.PulseAll(queueLock);
                    Monitor.Wait(queueLock);
                }

                forwarding = true;
                droppedToReport = droppedSinceReport;
                droppedSinceReport = 0;

                if (queue.Count != 0)
                {
                    traceContext = queue.First.Value;
                    queue.RemoveFirst();
                }
            }

            if (droppedToReport != 0)
            {
                isDeliveringRecordInTraceCache = true;

                try
                {
                    Deliver(new TraceContext(forwarderOwner, null, $"Dropped {droppedToReport:N0} trace lines below warning level, since more than {MaxQueuedTraceRecords:N0} lines waited to be written; {DroppedTraceRecordCount:N0} dropped since the start.", "itgendtr001", LoggingLevel.Warning, null, null, null, droppedToReport, Draritix.Basics.LoggingTags.TracingTags));
                }
                finally
                {
                    isDeliveringRecordInTraceCache = false;
                }
            }

            if (traceContext != null)
            {
                Deliver(traceContext);
            }
        }
    }

    /// <summary>
    /// Hands one line to the listeners of <see cref="System.Diagnostics.Trace"/>, to AWS CloudWatch
    /// and to the event counters. A failing listener never fails the caller.
    /// </summary>
    private static void Deliver(TraceContext traceContext)
    {
        try
        {
            Trace.WriteLine(traceContext.ToJson(forwarderOwner, null));
        }
        catch (Exception)
        {
            // A trace describes errors; it may never cause one.
        }

        try
        {
            if (LogTraceToAwsCloudWatch && !LicenseSystemInitializingOnThread && AwsLogger.IsActive)
            {
                AwsLogger.AddMessage(forwarderOwner, null, traceContext);
            }

            if (LogTraceToMeters)
            {
                TraceMeters.Count(traceContext);
            }
        }
        catch (Exception)
        {
            // Idem.
        }
    }

    /// <summary>
    /// Waits until the lines written before this call have been handed to the listeners, at most
    /// <paramref name="timeoutMs"/> milliseconds.
    /// </summary>
    /// <returns>True when all lines were handed on in time.</returns>
    public static bool DrainToListeners(GlobalState owner, ExecutionOptions executionOptions, long timeoutMs)
    {
        Stopwatch stopwatch = Stopwatch.StartNew();

        lock (queueLock)
        {
            // The forwarder can not wait for itself.
            if (forwarder == null || Thread.CurrentThread == forwarder)
            {
                return queue.Count == 0;
            }

            while (queue.Count != 0 || forwarding || droppedSinceReport != 0)
            {
                long remainingMs = timeoutMs - stopwatch.ElapsedMilliseconds;

                if (remainingMs <= 0)
                {
                    return false;
                }

                Monitor.Wait(queueLock, (int)Math.Min(remainingMs, int.MaxValue));
            }
        }

        return true;
    }

    /// <summary>
    /// Hands the waiting lines to the listeners and flushes them; with
    /// <paramref name="flushFile"/> also the trace file.
    /// </summary>
    public static bool ForceFlush(GlobalState owner, ExecutionOptions executionOptions, bool flushFile = true, int timeoutMs = 2000)
    {
        bool drained = DrainToListeners(owner, executionOptions, timeoutMs);

        Trace.Flush();

        if (flushFile)
        {
            TraceUtility.FlushToFile(owner, executionOptions, "Forced flush of the trace.");
        }

        return drained;
    }

    /// <summary>
    /// Registers the listener feeding the trace file with <see cref="System.Diagnostics.Trace"/>,
    /// once.
    /// </summary>
    /// <param name="name">Name of the listener.</param>
    public static void RegisterDebugTraceListener(GlobalState owner, ExecutionOptions executionOptions, string name = null)
    {
        lock (listenerLock)
        {
            if (!IsDebugTraceListenerRegistered)
            {
                Draritix.Data.DebugTraceListener listener = new Draritix.Data.DebugTraceListener(owner, executionOptions)
                {
                    Name = name ?? "Draritix"
                };

                listener.TraceWritten += TraceUtility.WriteOnTraceWritten;

                Trace.Listeners.Add(listener);

                debugTraceListener = listener;
            }
        }
    }

    /// <summary>
    /// Writes the names and kinds of the listeners of <see cref="System.Diagnostics.Trace"/> to the
    /// trace.
    /// </summary>
    public static void SendTraceListenersToTrace(GlobalState owner, ExecutionOptions executionOptions)
    {
        foreach (TraceListener listener in Trace.Listeners)
        {
            WriteLine(owner, executionOptions, $"Trace listener '{listener.Name}' of type '{listener.GetType().FullName}'.", "itgendtr002", LoggingLevel.Debug, null, null, null, null, Draritix.Basics.LoggingTags.LoggerTags);
        }
    }

    /// <summary>
    /// Starts collecting the trace lines, at most <paramref name="maximum"/>; the oldest are dropped
    /// beyond it. Lines are collected whether the trace is active or not.
    /// </summary>
    public static void StartCollectingTraceContexts(int maximum)
    {
        lock (collectLock)
        {
            maximumCollected = Math.Max(1, maximum);
            droppedCollected = 0;
            Volatile.Write(ref collected, new Queue<TraceContext>());
        }
    }

    /// <summary>
    /// Stops collecting the trace lines and forgets the lines not yet taken.
    /// </summary>
    public static void StopCollectingTraceContexts()
    {
        lock (collectLock)
        {
            Volatile.Write(ref collected, null);
            droppedCollected = 0;
        }
    }

    /// <summary>
    /// Takes the lines collected since the last call.
    /// </summary>
    /// <param name="droppedCount">The number of lines dropped since the last call because more were collected than the maximum.</param>
    public static List<TraceContext> TakeCollectedTraceContexts(out long droppedCount)
    {
        lock (collectLock)
        {
            droppedCount = droppedCollected;
            droppedCollected = 0;

            if (collected == null)
            {
                return new List<TraceContext>();
            }

            List<TraceContext> result = new List<TraceContext>(collected);
            collected.Clear();
            return result;
        }
    }

    private static void Collect(TraceContext traceContext)
    {
        if (Volatile.Read(ref collected) == null)
        {
            return;
        }

        lock (collectLock)
        {
            if (collected != null)
            {
                while (collected.Count >= maximumCollected)
                {
                    collected.Dequeue();
                    droppedCollected++;
                }

                collected.Enqueue(traceContext);
            }
        }
    }

    /// <summary>
    /// Starts the trace cache, which keeps the latest trace output for exceptions.
    /// </summary>
    /// <returns>A description for the trace.</returns>
    public static string InitializeTraceCache()
    {
        lock (traceCacheLock)
        {
            traceCache ??= new StringBuilder(TRACE_CACHE_CHARACTERS + 4096);
        }

        // The forwarder starts before the trace file exists, so its handler for the end of the
        // process, which hands on the queued lines, runs before the one that closes the file.
        lock (queueLock)
        {
            EnsureForwarderStartedLocked();
        }

        return $"Trace cache keeps the latest {TRACE_CACHE_CHARACTERS:N0} characters of trace output.";
    }

    /// <summary>
    /// Adds trace output to the trace cache, dropping the oldest output beyond its size.
    /// </summary>
    /// <param name="message">The output.</param>
    /// <param name="endsLine">Whether the output ends a line.</param>
    public static void UpdateTraceCache(string message, bool endsLine)
    {
        lock (traceCacheLock)
        {
            if (traceCache == null)
            {
                return;
            }

            traceCache.Append(message);

            if (endsLine)
            {
                traceCache.Append('\n');
            }

            if (traceCache.Length > TRACE_CACHE_CHARACTERS)
            {
                traceCache.Remove(0, traceCache.Length - TRACE_CACHE_CHARACTERS);
            }
        }
    }

    /// <summary>
    /// The latest trace output, at most <paramref name="maximumCharacters"/> characters, starting
    /// at a whole line where possible.
    /// </summary>
    public static string GetTraceCache(GlobalState owner, ExecutionOptions executionOptions, int maximumCharacters)
    {
        lock (traceCacheLock)
        {
            if (traceCache == null || traceCache.Length == 0 || maximumCharacters <= 0)
            {
                return string.Empty;
            }

            int start = Math.Max(0, traceCache.Length - maximumCharacters);
            string result = traceCache.ToString(start, traceCache.Length - start);

            if (start > 0)
            {
                int lineStart = result.IndexOf('\n');

                if (lineStart >= 0 && lineStart < result.Length - 1)
                {
                    result = result.Substring(lineStart + 1);
                }
            }

            return result;
        }
    }

    /// <summary>
    /// Remembers the context where an exception was handled without execution options, under the
    /// identifier that <see cref="ExtensionMethods.GetNoExecutionOptionsHandlerId"/> stored in the
    /// data of the exception.
    /// </summary>
    internal static void RememberHandlerContext(string handlerId)
    {
        Dictionary<string, object> context = new Dictionary<string, object>(StringComparer.Ordinal)
        {
            ["draritix-origin-managed-thread-id"] = Environment.CurrentManagedThreadId,
            ["draritix-origin-task-id"] = Task.CurrentId,
            ["draritix-origin-thread-name"] = Thread.CurrentThread.Name,
            ["draritix-origin-trace-id"] = Activity.Current?.TraceId.ToString(),
            ["draritix-origin-utc"] = DateTime.UtcNow
        };

        if (handlerContexts.TryAdd(handlerId, context))
        {
            handlerContextOrder.Enqueue(handlerId);

            while (handlerContextOrder.Count > MAX_REMEMBERED_HANDLER_CONTEXTS && handlerContextOrder.TryDequeue(out string oldest))
            {
                handlerContexts.TryRemove(oldest, out _);
            }
        }
    }

    /// <summary>
    /// Adds to the data of the execution options the context of the thread where an exception was
    /// first handled without execution options, so the lines written next carry it, and writes the
    /// link to the trace.
    /// </summary>
    /// <param name="noExecutionOptionsHandlerId">The identifier from the data of the exception.</param>
    /// <param name="overwrite">Whether values already in the data of the execution options are replaced.</param>
    public static void CompleteExecutionOptionData(GlobalState owner, ExecutionOptions executionOptions, string noExecutionOptionsHandlerId, bool overwrite)
    {
        if (string.IsNullOrEmpty(noExecutionOptionsHandlerId) || !handlerContexts.TryGetValue(noExecutionOptionsHandlerId, out Dictionary<string, object> context))
        {
            return;
        }

        if (executionOptions != null)
        {
            foreach (KeyValuePair<string, object> pair in context)
            {
                if (overwrite || !executionOptions.TryGetData(pair.Key, out _))
                {
                    executionOptions.SetData(owner, executionOptions, pair.Key, pair.Value);
                }
            }
        }

        WriteLine(owner, executionOptions, $"The exception handled as '{noExecutionOptionsHandlerId}' on thread {context["draritix-origin-managed-thread-id"]} belongs to execution options '{executionOptions?.Id}'.", "itgendtr003", LoggingLevel.Debug, null, null, null, null, Draritix.Basics.LoggingTags.ExceptionHandlingTags, noExecutionOptionsHandlerId: noExecutionOptionsHandlerId);
    }

    /// <summary>
    /// Converts a value given for a number to a whole number; null when it is none.
    /// </summary>
    internal static long? ToInt64OrNull(object value)
    {
        switch (value)
        {
            case null:
                return null;
            case long l:
                return l;
            case int i:
                return i;
            case TimeSpan t:
                return (long)t.TotalMilliseconds;
            case IConvertible c when IsNumber(value):
                return Convert.ToInt64(c, CultureInfo.InvariantCulture);
            default:
                return null;
        }
    }

    /// <summary>
    /// Converts a value given for a duration to milliseconds; null when it is none.
    /// </summary>
    internal static double? ToMillisecondsOrNull(object value)
    {
        switch (value)
        {
            case null:
                return null;
            case TimeSpan t:
                return t.TotalMilliseconds;
            case IConvertible c when IsNumber(value):
                return Convert.ToDouble(c, CultureInfo.InvariantCulture);
            default:
                return null;
        }
    }

    private static bool IsNumber(object value)
    {
        return value is byte or sbyte or short or ushort or int or uint or long or ulong or float or double or decimal;
    }

    /// <summary>
    /// The values of one line as read from the arguments of <see cref="WriteLine"/>.
    /// </summary>
    private sealed class TraceLine
    {
        private LoggingLevel? level;
        private List<string> extraTags;

        public TraceLine(string messageCode)
        {
            MessageCode = messageCode;
        }

        public string MessageCode { get; private set; }

        public LoggingLevel Level => level ?? LoggingLevel.Info;

        public DateTime? OccurredUtc { get; private set; }

        public string NaturalKey { get; private set; }

        public double? DurationMs { get; private set; }

        public long? Quantity { get; private set; }

        public Dictionary<string, object> PropertyValues { get; private set; }

        /// <summary>
        /// Reads the five slots after the message code, in the order with the level first or in
        /// the older order with the level after them.
        /// </summary>
        public void ReadSlots(object loggingLevel, object occurredUtc, object naturalKey, double? durationMs, object quantity)
        {
            bool olderOrder = quantity is LoggingLevel
                              || loggingLevel is DateTime
                              || (loggingLevel == null && (occurredUtc is string || IsNumber(naturalKey) || naturalKey is TimeSpan));

            if (olderOrder)
            {
                AddName(nameof(quantity), quantity);
                AddSlot(nameof(loggingLevel), loggingLevel);
                AddSlot(nameof(occurredUtc), occurredUtc);
                DurationMs = ToMillisecondsOrNull(naturalKey);

                if (!DurationMs.HasValue)
                {
                    AddSlot(nameof(naturalKey), naturalKey);
                }

                Quantity = durationMs.HasValue ? (long)durationMs.Value : null;
            }
            else
            {
                AddSlot(nameof(loggingLevel), loggingLevel);
                AddSlot(nameof(occurredUtc), occurredUtc);
                AddSlot(nameof(naturalKey), naturalKey);
                DurationMs = durationMs;
                Quantity = ToInt64OrNull(quantity);

                if (!Quantity.HasValue && quantity != null)
                {
                    AddName(nameof(quantity), quantity);
                }
            }
        }

        private void AddSlot(string name, object value)
        {
            switch (value)
            {
                case null:
                    break;
                case DateTime moment when !OccurredUtc.HasValue:
                    OccurredUtc = moment.Kind == DateTimeKind.Local ? moment.ToUniversalTime() : moment;
                    break;
                case string text when NaturalKey == null:
                    NaturalKey = text;
                    break;
                default:
                    AddName(name, value);
                    break;
            }
        }

        /// <summary>
        /// A value given under another name: a level sets the level when none is set yet, a list
        /// of texts adds tags, anything else becomes a named property value of the line.
        /// </summary>
        public void AddName(string name, object value)
        {
            switch (value)
            {
                case null:
                    break;
                case LoggingLevel givenLevel when !level.HasValue:
                    level = givenLevel;
                    break;
                case string:
                    AddPropertyValue(name, value);
                    break;
                case IEnumerable<string> texts:
                    extraTags ??= new List<string>();
                    extraTags.AddRange(texts.Where(t => !string.IsNullOrEmpty(t)));
                    break;
                default:
                    AddPropertyValue(name, value);
                    break;
            }
        }

        /// <summary>
        /// A message code given under another name; when a code is given already, it becomes a
        /// named property value of the line.
        /// </summary>
        public void AddCode(string name, object value)
        {
            if (value is string text && string.IsNullOrEmpty(MessageCode))
            {
                MessageCode = text;
            }
            else
            {
                AddName(name, value);
            }
        }

        /// <summary>
        /// Adds named values given as a dictionary or a list of name and value pairs.
        /// </summary>
        public void AddPropertyValues(object values)
        {
            switch (values)
            {
                case null:
                    break;
                case IDictionary dictionary:
                    foreach (DictionaryEntry entry in dictionary)
                    {
                        AddPropertyValue(Convert.ToString(entry.Key, CultureInfo.InvariantCulture), entry.Value);
                    }

                    break;
                case IEnumerable<KeyValuePair<string, object>> pairs:
                    foreach (KeyValuePair<string, object> pair in pairs)
                    {
                        AddPropertyValue(pair.Key, pair.Value);
                    }

                    break;
                default:
                    AddPropertyValue("propertyValues", values);
                    break;
            }
        }

        private void AddPropertyValue(string name, object value)
        {
            if (value == null || string.IsNullOrEmpty(name))
            {
                return;
            }

            PropertyValues ??= new Dictionary<string, object>(StringComparer.Ordinal);
            PropertyValues[name] = TraceContext.ToPropertyValue(value);
        }

        public string[] MergeTags(string[] tags)
        {
            if (extraTags == null)
            {
                return tags;
            }

            return (tags ?? Array.Empty<string>()).Concat(extraTags).Distinct(StringComparer.Ordinal).ToArray();
        }
    }
}
