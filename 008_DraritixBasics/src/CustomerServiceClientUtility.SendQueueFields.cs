using System.Collections.Concurrent;
using System.Net;

namespace Draritix.Basics;

/// <summary>
/// State of the Customer Service client that the other parts of this class use and that was not
/// declared with them.
/// </summary>
public static partial class CustomerServiceClientUtility
{
    /// <summary>
    /// Milliseconds in one minute; the default time-out of a post.
    /// </summary>
    private const long MS_IN_ONE_MINUTE = 60 * 1000;

    /// <summary>
    /// Compression level of posted data, and the number of queued logging messages named in the
    /// queue trace.
    /// </summary>
    private const int L = 8;

    #region "Computer clock deviation"

    /// <summary>
    /// Lock on the registration of the computer clock deviation.
    /// </summary>
    private static readonly object clockDeviationLock = new object();

    /// <summary>
    /// Number of computer clock deviations registered.
    /// </summary>
    private static int clockDeviationCount;

    /// <summary>
    /// Whether the first computer clock deviation has been registered.
    /// </summary>
    private static bool isFirstClockDeviationRegistered;

    #endregion

    #region "Sending"

    /// <summary>
    /// Lock on determining <see cref="currentCustomerServiceBaseUri"/>.
    /// </summary>
    private static readonly object currentCustomerServiceBaseUriLock = new object();

    /// <summary>
    /// Whether sending the envelopes left at unload failed; clean-up then tries again.
    /// </summary>
    private static bool _unloadedCleanedUpToServerException;

    /// <summary>
    /// Approximate size in bytes of the envelopes in <see cref="queue"/>.
    /// </summary>
    private static long queueApproximateSizeBytes;

    /// <summary>
    /// Number of logging messages dropped because the queue was full since start.
    /// </summary>
    private static long droppedLoggingMessages;

    /// <summary>
    /// The task that processes the queue, or null when none is started.
    /// </summary>
    private static Task queueProcessingTask;

    /// <summary>
    /// When the processing of the queue last started.
    /// </summary>
    private static DateTime? lastSendStartedUtc;

    /// <summary>
    /// When aggregated logging messages were last sent.
    /// </summary>
    private static DateTime lastAggregatedSendSucceededUtc;

    /// <summary>
    /// Number of restarts of the processing since the queue was last empty.
    /// </summary>
    private static int checkRestartsSinceCount;

    /// <summary>
    /// Maximum number of logging messages per batch; lowered after failures, raised after successes.
    /// </summary>
    private static int maxLoggingMessagesPerBatch = 250;

    /// <summary>
    /// Why the maximum number of logging messages per batch was lowered, or null when it is not.
    /// </summary>
    private static string maxLoggingMessagesPerBatchLoweredReason;

    /// <summary>
    /// Data container identifiers known per provider object.
    /// </summary>
    private static readonly Dictionary<Guid, string> ipV6AddressToIuidToDataContainerIds = new Dictionary<Guid, string>();

    /// <summary>
    /// Number of session I/O statistics left unresolved by the previous send.
    /// </summary>
    private static int countUnresolvedAtLastProcess;

    /// <summary>
    /// When session I/O statistics were last sent.
    /// </summary>
    private static DateTime? lastSendStartedForSessionIo;

    /// <summary>
    /// Number of error messages registered, to send some of them synchronously.
    /// </summary>
    private static int synchronousMessageCounter;

    /// <summary>
    /// Message codes whose logging messages are always sent synchronously.
    /// </summary>
    private static readonly HashSet<string> _syntheticMessageCodes = new HashSet<string>(StringComparer.Ordinal);

    /// <summary>
    /// Message codes whose logging messages are preferably sent synchronously.
    /// </summary>
    private static readonly HashSet<string> _syntheticMessageCodesForced = new HashSet<string>(StringComparer.Ordinal);

    #endregion

    #region "Messages and tips"

    /// <summary>
    /// Lock on <see cref="LastUserMessages"/>.
    /// </summary>
    private static readonly object _userMessagesLock = new object();

    /// <summary>
    /// Lock on refreshing the cached generic messages.
    /// </summary>
    private static readonly object _genericMessagesLock = new object();

    /// <summary>
    /// Locks per tip request.
    /// </summary>
    private static NamedLock tipRequestLocks;

    /// <summary>
    /// Lock on creating <see cref="tipRequestLocks"/>.
    /// </summary>
    private static readonly object tipRequestLocksLock = new object();

    /// <summary>
    /// When retrieving tips last failed, per request fingerprint.
    /// </summary>
    private static readonly ConcurrentDictionary<string, DateTime> tipRetrievalErrorsUtc = new ConcurrentDictionary<string, DateTime>(StringComparer.Ordinal);

    /// <summary>
    /// Call contexts already logged as skipping the validation.
    /// </summary>
    private static readonly ConcurrentBag<string> asi = new ConcurrentBag<string>();

    #endregion

    #region "Session I/O"

    /// <summary>
    /// Optional maximum age of undelivered session I/O on a node of the trusted network.
    /// </summary>
    private static TimeSpan? undeliveredSessionIOMaximumAge;

    /// <summary>
    /// Optional maximum number of undelivered session I/O on a node of the trusted network; 0 for
    /// none.
    /// </summary>
    private static int undeliveredSessionIOMaximumCount;

    /// <summary>
    /// Ticks (UTC) from which undelivered session I/O is bounded again.
    /// </summary>
    private static long nextSessionIOBoundCheckTicks;

    /// <summary>
    /// Number of session I/O registered since undelivered session I/O was last bounded.
    /// </summary>
    private static int sessionIORegisteredSinceBound;

    /// <summary>
    /// Lock on appending to the local session I/O file.
    /// </summary>
    private static readonly object localSessionIOFileLock = new object();

    /// <summary>
    /// Whether session I/O is written to the local file at once.
    /// </summary>
    private static bool logIOToFileRealtime;

    /// <summary>
    /// Whether <see cref="logIOToFileRealtime"/> is determined.
    /// </summary>
    private static bool logIOToFileRealtimeDetermined;

    /// <summary>
    /// Lock on determining <see cref="logIOToFileRealtime"/>.
    /// </summary>
    private static readonly object logIOToFileRealtimeLock = new object();

    /// <summary>
    /// Whether session I/O is written to the local file.
    /// </summary>
    private static bool logIOToFile;

    /// <summary>
    /// Whether <see cref="logIOToFile"/> is determined.
    /// </summary>
    private static bool logIOToFileDetermined;

    /// <summary>
    /// Lock on determining <see cref="logIOToFile"/>.
    /// </summary>
    private static readonly object logIOToFileLock = new object();

    /// <summary>
    /// Path of the local session I/O file.
    /// </summary>
    private static string logIOToFileNamePath;

    /// <summary>
    /// Whether <see cref="logIOToFileNamePath"/> is determined.
    /// </summary>
    private static bool logIOToFileNamePathDetermined;

    /// <summary>
    /// Lock on determining <see cref="logIOToFileNamePath"/>.
    /// </summary>
    private static readonly object logIOToFileNamePathLock = new object();

    #endregion

    #region "Registered values"

    /// <summary>
    /// Number of registered values of one kind above which the oldest are forgotten.
    /// </summary>
    private static int registeredValuesMaximumCount = 3072;

    /// <summary>
    /// Lock on the registered DRARETROs.
    /// </summary>
    private static readonly object registeredDraretrosLock = new object();

    /// <summary>
    /// Registered DRARETROs with when they were registered.
    /// </summary>
    private static readonly Dictionary<string, DateTime> registeredDraretros = new Dictionary<string, DateTime>(StringComparer.Ordinal);

    /// <summary>
    /// The DRARETRO registered last.
    /// </summary>
    private static string lastRegisteredDraretro;

    /// <summary>
    /// Lock on the registered data container identifiers.
    /// </summary>
    private static readonly object registeredDataContainerIdsLock = new object();

    /// <summary>
    /// Registered data container identifiers with when they were registered.
    /// </summary>
    private static readonly Dictionary<string, DateTime> registeredDataContainerIds = new Dictionary<string, DateTime>(StringComparer.Ordinal);

    /// <summary>
    /// Lock on the registered IUIDs.
    /// </summary>
    private static readonly object registeredIuidsLock = new object();

    /// <summary>
    /// Registered IUIDs with when they were registered.
    /// </summary>
    private static readonly Dictionary<string, DateTime> registeredIuids = new Dictionary<string, DateTime>(StringComparer.Ordinal);

    /// <summary>
    /// The IUID registered last.
    /// </summary>
    private static string lastRegisteredIuid;

    /// <summary>
    /// Registered GUI modules with when they were registered.
    /// </summary>
    private static readonly Dictionary<string, DateTime> registeredGuiModules = new Dictionary<string, DateTime>(StringComparer.Ordinal);

    /// <summary>
    /// The GUI module registered last.
    /// </summary>
    private static string lastRegisteredGuiModule;

    /// <summary>
    /// Registered GUI module names with when they were registered.
    /// </summary>
    private static readonly Dictionary<string, DateTime> registeredGuiModuleNames = new Dictionary<string, DateTime>(StringComparer.Ordinal);

    /// <summary>
    /// The GUI module name registered last.
    /// </summary>
    private static string lastRegisteredGuiModuleName;

    /// <summary>
    /// Registered GUI module versions with when they were registered.
    /// </summary>
    private static readonly Dictionary<string, DateTime> registeredGuiModuleVersions = new Dictionary<string, DateTime>(StringComparer.Ordinal);

    /// <summary>
    /// The GUI module version registered last.
    /// </summary>
    private static string lastRegisteredGuiModuleVersion;

    #endregion

    /// <summary>
    /// Identifies the person using this process in messages: the operating system user with its
    /// domain, as sent as GUI OS user in the requests.
    /// </summary>
    private static string GetPersonIdentification(GlobalState owner, ExecutionOptions executionOptions)
    {
        return DeviceInfoUtility.UserLogonCodeWithDomain;
    }

    /// <summary>
    /// Posts the data and returns the reply, stripped of the expected marker when one is given.
    /// Oversized data is not posted but handled as by <see cref="PostMessageToCustomerServiceUrl"/>.
    /// </summary>
    private static async Task<string> PostMessageToCustomerServiceUrlAsync(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IBasicProviderManager manager,
        string url,
        byte[] uncompressedData,
        string iuid,
        string dataContainerId,
        string userAgent,
        bool isChangingCustomerServiceState,
        bool isRestartable,
        CancellationToken cancellationToken,
        string expectedAnswerEnd = null,
        bool compress = false,
        long timeoutMs = 30000L,
        string mimeType = "application/x-www-form-urlencoded",
        CookieContainer cookies = null)
    {
        if (uncompressedData.Length > 30000000)
        {
            return PostMessageToCustomerServiceUrl(owner, executionOptions, manager, url, uncompressedData, iuid, dataContainerId, userAgent, isChangingCustomerServiceState, isRestartable, expectedAnswerEnd, compress, timeoutMs, mimeType, cookies);
        }

        return await PostUrlAsync(owner, executionOptions, userAgent, uncompressedData, url, expectedAnswerEnd, compress, mimeType, cookies, cancellationToken, timeoutMs).ConfigureAwait(false);
    }
}
