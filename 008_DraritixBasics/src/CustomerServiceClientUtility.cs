using System.Collections.Concurrent;
using System.IO.Compression;
using System.Net.Http.Json;
using System.Net.NetworkInformation;
using System.Reflection;
using Newtonsoft.Json;

#nullable enable

namespace Draritix.Basics;

/// <summary>
/// Utility code for the communication with the Draritix Customer Service providing centralised information about license usage, support information and centrally shared executions.
/// </summary>
public static partial class CustomerServiceClientUtility
{
    /// <summary>
    /// The maximum number of envelopes per request.
    /// </summary>
    private const int MaximumEnvelopesPerRequest = 256;

    /// <summary>
    /// Threshold in milliseconds for automatic network upload suspension.
    /// </summary>
    private const int AutomaticSuspensionThresholdMs = 100 * 1000;

    /// <summary>
    /// The exception type reported to Customer Service for Draritix System exceptions.
    /// </summary>
    public const string ExceptionTypeDraritixSystem = "DraritixSystem";

    /// <summary>
    /// The exception type reported to Customer Service for SQL exceptions.
    /// </summary>
    public const string ExceptionTypeDraritixSql = "DraritixSql";

    /// <summary>
    /// The exception type reported to Customer Service for validation errors.
    /// </summary>
    public const string ExceptionTypeValidation = "Validation";

    /// <summary>
    /// The exception type reported to Customer Service for other exceptions.
    /// </summary>
    public const string ExceptionTypeOther = "Other";

    /// <summary>
    /// The lowest initial customer service timeout in seconds for connect and read/send actions.
    /// To be increased for time consuming operations.
    /// </summary>
    private const int InitialFastTimeoutSeconds = 6;

    /// <summary>
    /// The lowest customer service timeout in seconds.
    /// </summary>
    private const long MinimumTimeoutSeconds = 4;

    /// <summary>
    /// The delay in ms before a retry.
    /// </summary>
    private const long RetryDelayMs = 2500;

    /// <summary>
    /// The short timeout in ms.
    /// </summary>
    private const long ShortTimeoutMs = 15000;

    /// <summary>
    /// The long timeout in ms.
    /// </summary>
    private const long LongTimeoutMs = 60000;

    /// <summary>
    /// The default timeout in ms.
    /// </summary>
    private const long DefaultTimeoutMs = 30000;

    /// <summary>
    /// The wait in ms before clean-up.
    /// </summary>
    private const long WaitBeforeCleanUpMs = 3000;

    /// <summary>
    /// The maximum timeout in ms.
    /// </summary>
    private const long MaximumTimeoutMs = 60000;

    /// <summary>
    /// The interval in ms between retries.
    /// </summary>
    private const long RetryIntervalMs = 3000;

    /// <summary>
    /// The maximum wait in seconds.
    /// </summary>
    private const int MaximumWaitSeconds = 300;

    /// <summary>
    /// The refresh interval in seconds.
    /// </summary>
    private const int RefreshIntervalSeconds = 60;

    /// <summary>
    /// The number of seconds to wait for no network activity.
    /// </summary>
    private const int TimeInSecondsWaitWithoutChangeGeneric = 3;

    /// <summary>
    /// The execution time in ms of roundtrips to customer service for messages.
    /// </summary>
    private const long ExecutionTimeCustomerServiceRoundTripMessagesMs = 30 * 1000;

    /// <summary>
    /// The maximum count of envelopes with characters per batch.
    /// </summary>
    private const int MaximumEnvelopesWithCharactersPerBatch = 250;

    /// <summary>
    /// The maximum number of retries.
    /// </summary>
    private const int MaximumRetries = 10;

    /// <summary>
    /// The minimum count of envelopes with characters per envelope queue request.
    /// </summary>
    private const int MinimumEnvelopesWithCharactersPerRequest = 25;

    /// <summary>
    /// The refresh interval in ms for messages.
    /// </summary>
    private const long MessagesRefreshIntervalMs = 30000;

    /// <summary>
    /// The initial count of envelopes with characters per envelope queue request.
    /// </summary>
    private const int InitialEnvelopesWithCharactersPerRequest = 100;

    /// <summary>
    /// The minimum count of envelopes per envelope queue request.
    /// </summary>
    private const int MinimumEnvelopesPerRequest = 10000000;

    /// <summary>
    /// The maximum count of envelopes with characters per envelope queue request.
    /// </summary>
    private const int MaximumEnvelopesWithCharactersPerRequest = 500;

    #region "Endpoint path for the Customer Service"

    /// <summary>
    /// The path for myinfo request.
    /// </summary>
    private const string PathForMyInfo = "/api/system/myinfo/v4";

    /// <summary>
    /// The path for online help request.
    /// </summary>
    private const string PathForOnlineHelp = "/api/system/onlinehelp/v1";

    /// <summary>
    /// The path for validation request.
    /// </summary>
    private const string PathForValidate = "/api/system/validate/v5";

    /// <summary>
    /// The path for email validation request.
    /// </summary>
    private const string PathForValidateemail = "/api/system/validateemail/v2";

    /// <summary>
    /// The path for user messages request.
    /// </summary>
    private const string PathForUsermessages = "/api/system/usermessages/v3";

    /// <summary>
    /// The path for generic messages request.
    /// </summary>
    private const string PathForGenericmessages = "/api/system/genericmessages/v3";

    /// <summary>
    /// The path for data replicator messages request.
    /// </summary>
    private const string PathForDatareplicatormessages = "/api/datareplicator/messages/v2";

    /// <summary>
    /// The path for statistics request.
    /// </summary>
    private const string PathForStatistics = "/api/logging/statistics/v4";

    /// <summary>
    /// The path for test requests.
    /// </summary>
    private const string PathForTest = "/test";

    #endregion

    /// <summary>
    /// The path to use to the events endpoint over the API, excluding Customer Service server for an environment.
    /// </summary>
    public const string EVENT_PATH = "/api/logging/event/v6";

    /// <summary>
    /// The path to use to the AI issues endpoint over the API, excluding Customer Service server for an environment.
    /// </summary>
    public const string AI_ISSUE_PATH = "/api/logging/ai-issue/v1";

    /// <summary>
    /// The exception key for storing the HTTP status of the answered received when creating exceptions.
    /// </summary>
    public const string EXCEPTION_KEY_ANSWERED_HTTP_STATUS = "draritix-customer-service-answered-http-status";

    /// <summary>
    /// The exception key for storing the body of the answered received when creating exceptions.
    /// </summary>
    public const string EXCEPTION_KEY_ANSWERED_BODY = "draritix-customer-service-answered-body";

    /// <summary>
    /// The maximum number of envelopes queued.
    /// </summary>
    internal const int MaximumEnvelopesQueued = 10000;

    /// <summary>
    /// The number of characters sent.
    /// </summary>
    private static long _numberCharactersSent;

    /// <summary>
    /// The maximum size in bytes of an uploaded envelope queue request.
    /// </summary>
    internal const long MaximumEnvelopeQueueRequestSizeBytes = 64 * 1024 * 1024;

    /// <summary>
    /// The number of envelopes sent.
    /// </summary>
    private static long _numberEnvelopesSent;

    /// <summary>
    /// The previous encrypted client IP addresses.
    /// Used to ensure only one header but with changes.
    /// </summary>
    private static string? _previousEncryptedClientIpAddresses;

    /// <summary>
    /// The base URL in use to the customer service.
    /// </summary>
    public static string BaseUrlInUse => Volatile.Read(ref currentCustomerServiceBaseUri);

    /// <summary>
    /// Gets the previous call statistics.
    /// </summary>
    public static (long numberRequests, long numberRetries, DateTime? lastSuccessUtc, DateTime? lastFailureUtc, DateTime requestsSince) PeekCallStatistics()
    {
        long ticksLastSuccess = Interlocked.Read(ref _lastSuccessTicksUtc);
        long ticksLastFailure = Interlocked.Read(ref _lastFailureTicksUtc);
        long numberRequests = Interlocked.Read(ref _numberRequests);
        long numberRetries = Interlocked.Read(ref _numberRetries);

        DateTime? transformedLastSuccess =
            ticksLastSuccess != 0
                ? new DateTime(ticksLastSuccess, DateTimeKind.Utc)
                : null;

        DateTime? transformedLastFailure =
            ticksLastFailure != 0
                ? new DateTime(ticksLastFailure, DateTimeKind.Utc)
                : null;
        
        return (numberRequests, numberRetries, transformedLastSuccess, transformedLastFailure, firstUseUtc);
    }
    #region "Customer Service call statistics"

    /// <summary>
    /// The UTC date/time in ticks when a call succeeded.
    ///
    /// Uses 0 for DateTime.MinValue as default value.
    /// </summary>
    private static long _lastSuccessTicksUtc;

    /// <summary>
    /// The UTC date/time in ticks when a call failed.
    ///
    /// Uses 0 for DateTime.MinValue as default value.
    /// </summary>
    private static long _lastFailureTicksUtc;

    /// <summary>
    /// The number of retries on the Customer Service calls.
    /// </summary>
    private static long _numberRetries;

    /// <summary>
    /// The number of requests have been sent.
    /// </summary>
    private static long _numberRequests;

    /// <summary>
    /// Records the statistics on the call.
    /// </summary>
    private static void RegisterCallStatistics(bool success, double totalMilliseconds)
    {
        DependencyMeter.Record("customer-service", totalMilliseconds, !success);

        Interlocked.Increment(ref _numberRequests);

        if (success)
        {
            Interlocked.Exchange(ref _lastSuccessTicksUtc, DateTime.UtcNow.Ticks);
        }
        else
        {
            Interlocked.Increment(ref _numberRetries);
            Interlocked.Exchange(ref _lastFailureTicksUtc, DateTime.UtcNow.Ticks);
        }
    }

    #endregion

    /// <summary>
    /// The UTC date/time of the last dependency call.
    /// </summary>
    private static DateTime _lastDependencyCall;

    /// <summary>
    /// No SQL execution step.
    /// </summary>
    private const SqlExecutionStep? NoSqlExecutionStep = null;

    /// <summary>
    /// The clean-up task for the sending.
    /// </summary>
    private static Task? _taskCleanUp;

    /// <summary>
    /// The number of succeeded envelope queue requests.
    /// </summary>
    private static int _numberQueueRequestsSucceeded;

    /// <summary>
    /// The number of failed envelope queue requests.
    /// </summary>
    private static int _numberQueueRequestsFailed;

    /// <summary>
    /// The number of clean-up attempts.
    /// </summary>
    private const int NumberOfCleanupAttempts = 1;

    /// <summary>
    /// The first clean-up attempt.
    /// </summary>
    private const int FirstCleanupAttempt = 0;

    /// <summary>
    /// Gets the latest user messages.
    /// </summary>
    public static UserMessages? LastUserMessages { get; private set; }

    /// <summary>
    /// Gets the latest generic messages.
    /// </summary>
    public static GenericMessages? LastGenericMessages { get; private set; } = null;

    /// <summary>
    /// Gets the latest generic message expiry UTC date/time.
    /// </summary>
    public static DateTime? LastGenericMessageExpiryUtc { get; private set; }

    #region "Applications running on the machine"
    /// <summary>
    /// Indicates whether this is the Customer Service API.
    ///
    /// Does not use <see cref="UtilityApplication.IsApplicationExecutingCustomerServiceRestApi"/> as it is not set early.
    /// </summary>
    public static bool GetIsCustomerServiceApi(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetIsExecutingApplication(
            owner,
            executionOptions,
            AssemblyIndicatingExecutingCustomerServiceApi, 
            ref _manualIsCustomerServiceApi,
            ref _isManualCustomerServiceApiChanged,
            "itgencsy293");
    }

    /// <summary>
    /// Indicates whether this is the License Service API.
    /// </summary>
    public static bool GetIsLicenseServiceApi(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetIsExecutingApplication(
            owner,
            executionOptions,
            AssemblyIndicatingExecutingLicenseServiceApi,
            ref _manualIsLicenseServiceApi,
            ref _isManualLicenseServiceApiChanged,
            "itgencsy318");
    }

    /// <summary>
    /// Indicates whether sending is never possible as this is a dependency of the Customer Service and must not be used in a sending context.
    /// </summary>
    public static bool GetNeverCallsCustomerService(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetIsCustomerServiceApi(owner, executionOptions) || GetIsLicenseServiceApi(owner, executionOptions);
    }

    /// <summary>
    /// Indicates whether the given prefix matches the current application.
    /// </summary>
    private static bool GetIsExecutingApplication(GlobalState owner, ExecutionOptions executionOptions, string prefixSought, ref bool valueIndicator, ref bool setIndicator, string tkey)
    {
        if (setIndicator)
        {
            return valueIndicator;
        }

        string? applicationAssemblyName = AssemblyInfo.GetApplicationAssembly(owner, executionOptions, true)
            ?.GetName()
            .Name;

        if (!String.IsNullOrEmpty(applicationAssemblyName))
        {
            valueIndicator = applicationAssemblyName.StartsWith(prefixSought, StringComparison.Ordinal);
            setIndicator = true;

            return valueIndicator;
        }

        string? entryAssemblyName = Assembly.GetEntryAssembly()?
            .GetName()
            .Name;

        if (!String.IsNullOrEmpty(entryAssemblyName))
        {
            bool matchesMarkerForNow = entryAssemblyName.StartsWith(prefixSought, StringComparison.Ordinal);

            if (matchesMarkerForNow != valueIndicator)
            {
                // Do not fix the result yet, as another assembly might came as start indication through a call to Set..., which fits too.
                DraritixTrace.WriteLine(owner, executionOptions, $"The application assembly is not registered yet; entry assembly '{entryAssemblyName}' indicates is '{prefixSought}' '{matchesMarkerForNow}'.", tkey, LoggingLevel.Debug, tags: LoggingTags.CustomerServiceLoggerTags);
            }

            return matchesMarkerForNow;
        }

        return valueIndicator;
    }

    public static void SetIsCustomerServiceApi(GlobalState owner, ExecutionOptions executionOptions, bool value)
    {
        if (value != _manualIsCustomerServiceApi)
        {
            // 21.1.30.0 For error checking; changing sometimes unexpectedly happens! 
            DraritixTrace.WriteLine(owner, executionOptions, $"Changing is Customer Service API indicator from {_manualIsCustomerServiceApi} to {value}.", "itgencsy060", LoggingLevel.Debug, tags: LoggingTags.CustomerServiceLoggerTags);
        }

        _manualIsCustomerServiceApi = value;

        // Now we know...
        _isManualCustomerServiceApiChanged = true;
    }

    public static void SetIsLicenseServiceApi(GlobalState owner, ExecutionOptions executionOptions, bool value)
    {
        if (value != _manualIsLicenseServiceApi)
        {
            // 21.1.30.0 For error checking; changing sometimes unexpectedly happens! 
            DraritixTrace.WriteLine(owner, executionOptions, $"Changing is License Service API indicator from {_manualIsLicenseServiceApi} to {value}.", "itgencsy319", LoggingLevel.Debug, tags: LoggingTags.CustomerServiceLoggerTags);
        }

        _manualIsLicenseServiceApi = value;

        // Now we know...
        _isManualLicenseServiceApiChanged = true;
    }

    /// <summary>
    /// Indicates whether this is the Customer Service API.
    /// </summary>
    private static bool _manualIsCustomerServiceApi;
    private static bool _isManualCustomerServiceApiChanged;

    /// <summary>
    /// Indicates whether this is the License Service API.
    /// </summary>
    private static bool _manualIsLicenseServiceApi;
    private static bool _isManualLicenseServiceApiChanged;

    #endregion

    #region "Computer clock deviation"

    /// <summary>
    /// The last registered Internet clock time in UTC.
    /// </summary>
    private static DateTime _lastComputerClockInternetTimeUtc;

    /// <summary>
    /// The first registered Internet clock time in UTC.
    /// </summary>
    private static DateTime _firstComputerClockInternetTimeUtc;

    /// <summary>
    /// The last registered local computer clock time in UTC.
    /// </summary>
    private static DateTime _lastComputerClockTimeUtc;

    /// <summary>
    /// The first registered local computer clock time in UTC.
    /// </summary>
    private static DateTime _firstComputerClockTimeUtc;

    /// <summary>
    /// The last registered deviation in ms of the computer clock ahead of the Internet clock.
    /// </summary>
    private static double _lastComputerClockAheadOfInternetMs;

    /// <summary>
    /// The minimum registered deviation in ms.
    /// </summary>
    private static double _minimumComputerClockAheadOfInternetMs;

    /// <summary>
    /// The maximum registered deviation in ms.
    /// </summary>
    private static double _maximumComputerClockAheadOfInternetMs;

    /// <summary>
    /// The first registered deviation in ms.
    /// </summary>
    private static double _firstComputerClockAheadOfInternetMs;

    /// <summary>
    /// The sum of the squared deviations in ms.
    /// </summary>
    private static double _sumSquaredComputerClockAheadOfInternetMs;

    /// <summary>
    /// The sum of the deviations in ms.
    /// </summary>
    private static double _sumComputerClockAheadOfInternetMs;

    /// <summary>
    /// The cumulative sum of the sums of squared deviations in ms.
    /// </summary>
    private static double _cumulativeSumSquaredComputerClockAheadOfInternetMs;

    #endregion

    /// <summary>
    /// No SQL execution step for messages.
    /// </summary>
    private const SqlExecutionStep? NoSqlExecutionStepForMessages = null;

    /// <summary>
    /// The previous generic messages.
    /// </summary>
    private static GenericMessages? _lastGenericMessages;

    /// <summary>
    /// The maximum number of characters in a single request.
    /// </summary>
    private static int _numberCharactersPerRequestMaximum;

    /// <summary>
    /// The number of session I/O statistics sent.
    /// </summary>
    private static long _numberSessionGalvodorSent;

    /// <summary>
    /// The maximum number of parallel requests.
    /// </summary>
    private const int MaximumParallelRequests = 5;

    /// <summary>
    /// The medium buffer size in bytes.
    /// </summary>
    private const int BufferSizeMediumBytes = 40960;

    /// <summary>
    /// The large buffer size in bytes.
    /// </summary>
    private const int BufferSizeLargeBytes = 81920;

    /// <summary>
    /// Indicates whether initialization has been done.
    /// </summary>
    private static bool _isInitialized;

    /// <summary>
    /// Indicates whether my info has been requested.
    /// </summary>
    private static bool _isMyInfoRequested;

    /// <summary>
    /// Indicates whether online help has been requested.
    /// </summary>
    private static bool _isOnlineHelpRequested;

    /// <summary>
    /// Indicates whether validation has been done.
    /// </summary>
    private static bool _isValidated;

    /// <summary>
    /// Indicates whether sending is active.
    /// </summary>
    private static volatile bool _isSending;

    /// <summary>
    /// The small buffer size in bytes.
    /// </summary>
    private const int BufferSizeSmallBytes = 4096;

    /// <summary>
    /// Used to track whether an explicit IP address is set, for example if DNS resolve fails for Pi-hole settings.
    /// </summary>
    private static string? _targetCustomerServiceIpAddress;

    /// <summary>
    /// The current remote Customer Service Base Uri which can change.
    /// </summary>
    private static string? currentCustomerServiceBaseUri;

    /// <summary>
    /// The client name.
    /// </summary>
    private static string? _clientName;

    /// <summary>
    /// The client version.
    /// </summary>
    private static string? _clientVersion;

    /// <summary>
    /// The computer name.
    /// </summary>
    private static string? _computerName;

    #region "Batch Customer Service client Cleam-up"

    /// <summary>
    /// Cleans-up the stored packages locally to the Customer Service in the background.
    ///
    /// Forces sending with dependency statistics when <paramref name="forceSendCustomerService"/> is
    /// set.
    /// </summary>
    public static void Cleanup(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IBasicProviderManager? manager,
        bool forceSendCustomerService,
        bool waitTillDone,
        int? maxWaitMs)
    {
        // Default of 15 seconds hardcoded for now.
        long maximumWait = maxWaitMs ?? 15000;
        if (maximumWait < 0)
        {
            maximumWait = 0;
        }

        // Fraction reserved for the first wait.

        var maximumWaitFraction = maximumWait / 3;
        var maximumWaitSending = maximumWait - maximumWaitFraction;

        for (int attempt = FirstCleanupAttempt; attempt < NumberOfCleanupAttempts; attempt++)
        {
            bool nothingToDoForSending = !(queue?.Any() ?? false)
                                         && !_unloadedCleanedUpToServerException;

            if (nothingToDoForSending
                && !(sessionIOForLocalFile?.Any() ?? false))
            {
                break;
            }

            DateTime startCleanup = DateTime.UtcNow;

            var numberOfEnvelopesToSend = (queue?.Count ?? 0);
            var numberOfEnvelopesSessionIo = (sessionIOToDeliver?.Count ?? 0);
            var numberOfEnvelopesSessionIoDraritix = (sessionIOForLocalFile?.Count ?? 0);

            DraritixTrace.WriteLine(owner, executionOptions, $"Customer Service clean-up starts with {numberOfEnvelopesToSend:N0} envelopes, {numberOfEnvelopesSessionIo:N0} session I/O statistics for Customer Service and {numberOfEnvelopesSessionIoDraritix:N0} for local registration queued; budget {maximumWait:N0} ms.", "itgencsy294", LoggingLevel.Debug, performance2: numberOfEnvelopesToSend, tags: LoggingTags.CustomerServiceLoggerTags);

            Task task = Task.Factory.StartNew(() => EnsureCustomerServiceThreadStarted(owner, executionOptions, manager, forceSendCustomerService, waitTillDone, maxWaitMs), CancellationToken.None, TaskCreationOptions.LongRunning, TaskScheduler.Default);

            if (!task.IsCompleted)
            {
                ThreadBasicUtility.Wait(owner, executionOptions, task, maximumWaitFraction, "itgencsy267");

                if (!task.IsCompleted)
                {
                    if (cancellationTokenSource?.IsCancellationRequested == false)
                    {
                        var wait = (maximumWait - (long)((DateTime.UtcNow - startCleanup).TotalMilliseconds));
                        if (wait > maximumWaitSending)
                        {
                            wait = maximumWaitSending;
                        }

                        if (wait > 0)
                        {
                            ThreadBasicUtility.Wait(owner, executionOptions, task, wait, cancellationTokenSource.Token, "itgencsy268");
                        }
                    }
                }
            }

            if (!task.IsCompleted)
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"The customer service sender did not drain its queue within the budget of {maximumWait:N0} ms; the messages left are not sent.",
                    "itgencsy291",
                    LoggingLevel.Warning,
                    null, null, null, null,
                    LoggingTags.CustomerServiceLoggerTags,
                    null, null, null, null, null,
                    null, null, null, null, null, null, null, null, null, null,
                    null, null, null,
                    null, null,
                    false,
                    maximumWait);
            }

            try
            {
                cancellationTokenSource?.Cancel();
            }
            catch (Exception)
            {
            }

            double workedInMs = (DateTime.UtcNow - startCleanup).TotalMilliseconds;
            var numberOfEnvelopesToSendAfter = (queue?.Count ?? 0);
            var numberOfEnvelopesSessionIoAfter = (sessionIOToDeliver?.Count ?? 0)
                                                  + (sessionIOForLocalFile?.Count ?? 0);

            var taskState = task.IsCompleted ? "completed" : "still running";
            DraritixTrace.WriteLine(owner, executionOptions, $"Customer Service clean-up took {workedInMs:N0} ms of the budget of {maximumWait:N0} ms; sender {taskState}, {numberOfEnvelopesToSendAfter:N0} envelopes and {numberOfEnvelopesSessionIoAfter:N0} session I/O statistics left.", "itgencsy295", LoggingLevel.Debug, performance: workedInMs, performance2: numberOfEnvelopesToSendAfter, tags: LoggingTags.CustomerServiceLoggerTags);
        }
    }

    /// <summary>
    /// Original local clock deviation after 20.1.22.0 was registered in local time rather than in UTC-time.
    /// </summary>
    public static void RegisterComputerClockDeviation(
        GlobalState owner,
        ExecutionOptions executionOptions,
        DateTime localComputerClockTimeUtc,
        DateTime internetClockTimeUtc)
    {
        lock (clockDeviationLock)
        {
            clockDeviationCount++;
            _lastComputerClockInternetTimeUtc = internetClockTimeUtc;
            _lastComputerClockTimeUtc = localComputerClockTimeUtc;

            _lastComputerClockAheadOfInternetMs = (double)(localComputerClockTimeUtc - internetClockTimeUtc).TotalMilliseconds;
            _sumSquaredComputerClockAheadOfInternetMs += _lastComputerClockAheadOfInternetMs * _lastComputerClockAheadOfInternetMs;

            if (!isFirstClockDeviationRegistered)
            {
                _firstComputerClockInternetTimeUtc = _lastComputerClockInternetTimeUtc;
                _firstComputerClockTimeUtc = _lastComputerClockTimeUtc;

                _firstComputerClockAheadOfInternetMs = _lastComputerClockAheadOfInternetMs;
                _maximumComputerClockAheadOfInternetMs = _lastComputerClockAheadOfInternetMs;
                _minimumComputerClockAheadOfInternetMs = _lastComputerClockAheadOfInternetMs;

                isFirstClockDeviationRegistered = true;
            }

            _sumComputerClockAheadOfInternetMs += _lastComputerClockAheadOfInternetMs;
            _cumulativeSumSquaredComputerClockAheadOfInternetMs += _sumSquaredComputerClockAheadOfInternetMs;

            if (_lastComputerClockAheadOfInternetMs > _maximumComputerClockAheadOfInternetMs)
            {
                _maximumComputerClockAheadOfInternetMs = _lastComputerClockAheadOfInternetMs;
            }

            if (_lastComputerClockAheadOfInternetMs < _minimumComputerClockAheadOfInternetMs)
            {
                _minimumComputerClockAheadOfInternetMs = _lastComputerClockAheadOfInternetMs;
            }

            if (_lastComputerClockAheadOfInternetMs == 0)
            {
                DraritixTrace.WriteLine(owner, executionOptions, "No local clock deviation of Internet time.", "itgencsy231", LoggingLevel.Debug, tags: LoggingTags.CustomerServiceLoggerTags);
            }
            else if (_lastComputerClockAheadOfInternetMs > 0)
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Registered local clock deviation of {_lastComputerClockAheadOfInternetMs:N0} ms ahead of Internet time.", "itgencsy061", LoggingLevel.Debug, performance: _lastComputerClockAheadOfInternetMs, tags: LoggingTags.CustomerServiceLoggerTags);
            }
            else
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Registered local clock deviation of {-_lastComputerClockAheadOfInternetMs:N0} ms behind of Internet time.", "itgencsy062", LoggingLevel.Debug, performance: _lastComputerClockAheadOfInternetMs, tags: LoggingTags.CustomerServiceLoggerTags);
            }

            double computerClockAheadOfInternetMsCorrected = GetComputerClockAheadOfInternetMsCorrected(owner, executionOptions);

            if (computerClockAheadOfInternetMsCorrected == 0)
            {
                DraritixTrace.WriteLine(owner, executionOptions, "Draritix software will apply no shift on local clock time for future essential UTC-time based requests.", "itgencsy230", LoggingLevel.Debug, tags: LoggingTags.CustomerServiceLoggerTags);
            }
            else if (computerClockAheadOfInternetMsCorrected > 0)
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Draritix software will apply an averaged subtraction of {computerClockAheadOfInternetMsCorrected:N0} ms on local clock time for future essential UTC-time based requests.", "itgencsy063", LoggingLevel.Debug, performance: computerClockAheadOfInternetMsCorrected, tags: LoggingTags.CustomerServiceLoggerTags);
            }
            else
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Draritix software will apply an averaged addition of {-computerClockAheadOfInternetMsCorrected:N0} ms on local clock time for future essential UTC-time based requests.", "itgencsy064", LoggingLevel.Debug, performance: computerClockAheadOfInternetMsCorrected, tags: LoggingTags.CustomerServiceLoggerTags);
            }
        }
    }
    #endregion

    /// <summary>
    /// Gets the corrected UTC-time of the computer clock by using the average deviation
    /// in this computer that was collected during the earlier client's calls to the Customer Services.
    ///
    /// Alternative for DateTime.UtcNow, but corrected with latest known deviation.
    /// </summary>
    public static DateTime GetUtcNowCorrected(GlobalState owner, ExecutionOptions executionOptions)
    {
        double computerClockAheadOfInternetMsCorrected = GetComputerClockAheadOfInternetMsCorrected(owner, executionOptions);
        DateTime uncorrectedUtc = DateTime.UtcNow;
        return computerClockAheadOfInternetMsCorrected == 0
            ? uncorrectedUtc
            : uncorrectedUtc
                .AddMilliseconds(-computerClockAheadOfInternetMsCorrected);
    }

    /// <summary>
    /// Gets the computer clock deviation in ms ahead of the Internet clock.
    /// </summary>
    public static double GetComputerClockAheadOfInternetMsLast(GlobalState owner, ExecutionOptions executionOptions)
    {
        return _lastComputerClockAheadOfInternetMs;
    }

    /// <summary>
    /// Gets the averaged computer clock deviation in ms ahead of the Internet clock.
    /// </summary>
    public static double GetComputerClockAheadOfInternetMsAverage(GlobalState owner, ExecutionOptions executionOptions)
    {
        return _sumComputerClockAheadOfInternetMs / clockDeviationCount;
    }

    /// <summary>
    /// Gets the averaged computer clock deviation in ms ahead of the Internet clock.
    /// </summary>
    public static double GetComputerClockAheadOfInternetMsCorrected(GlobalState owner, ExecutionOptions executionOptions)
    {
        if (!isFirstClockDeviationRegistered)
        {
            return 0;
        }

        double averagedComputerClockAheadOfInternetMs = _sumComputerClockAheadOfInternetMs / clockDeviationCount;

        // A tighter limit applies to the first measurement.
        long maximumDeviationMs = clockDeviationCount == 1 
            ? 15 * 60 * 1000 
            : 2 * 60 * 60 * 1000;

        if (averagedComputerClockAheadOfInternetMs < -maximumDeviationMs)
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"Deviation of {-averagedComputerClockAheadOfInternetMs:N0} ms behind compared to atomic clock exceeds acceptable limit of {maximumDeviationMs:N0} ms.", "itgencsy065", LoggingLevel.Warning, performance: _sumComputerClockAheadOfInternetMs, performance2: clockDeviationCount, tags: LoggingTags.CustomerServiceLoggerTags);

            return 0;
        }

        if (averagedComputerClockAheadOfInternetMs > maximumDeviationMs)
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"Deviation of {averagedComputerClockAheadOfInternetMs:N0} ms forward compared to atomic clock exceeds acceptable limit of {maximumDeviationMs:N0} ms.", "itgencsy066", LoggingLevel.Warning, performance: _sumComputerClockAheadOfInternetMs, performance2: clockDeviationCount, tags: LoggingTags.CustomerServiceLoggerTags);

            return 0;
        }

        return averagedComputerClockAheadOfInternetMs;
    }

    /// <summary>
    /// The DNS address of the server for resolving the actual IP address.
    /// </summary>
    public const string CS_CURRENT_BASE_URL
#if WASMBUILD
        = "https://tcustomerservice.vendor.example";
#else
        = "https://customerservice.vendor.example";
#endif

    public const string CS_CURRENT_BASE_URL_TEST
        = "https://tcustomerservice.vendor.example";

    /// <summary>
    /// The key for storing the assembly which indicates we are executing the Customer Service.
    /// </summary>
    private const string AssemblyIndicatingExecutingCustomerServiceApi = "Draritix.CustomerService.Api";

    /// <summary>
    /// The key for storing the assembly which indicates we are executing the License Service API.
    /// </summary>
    private const string AssemblyIndicatingExecutingLicenseServiceApi = "Draritix.LicenseService.Api";

    #region "Customer Service communication architecture"

    /// <summary>
    /// The dummy session identifier for overviews.
    /// </summary>
    public static Guid DefaultSessionUid => defaultSessionUid;

    /// <summary>
    /// The dummy session idenitfier for overviews.
    /// </summary>
    public static string DefaultSessionId => ase;

    #endregion
}
