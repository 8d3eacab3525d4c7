/*
 * Holds the shared static state of this partial class, plus one method that fetches generic
 * messages and caches them. The state is mostly lock objects paired with plain per-key UTC
 * timestamp dictionaries, plus concurrent queues, bags and dictionaries, and two
 * owner/options/instrumented-semaphore sets built at type initialization.
 * RetrieveGenericMessagesAsync first checks GetNeverCallsCustomerService and returns null if it
 * applies. Otherwise it wraps an empty request in an envelope, sends it, and stores the messages
 * and their expiry together under CustomerServiceMessagesLocker. It then logs the count and
 * elapsed time and returns the stored messages.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Draritix.Basics
{
public static partial class CustomerServiceClientUtility
{
    private static readonly object StateAction = new object();

    /// <summary>
    /// Taken when LastGenericMessages and LastGenericMessageExpiryUtc are written together, so a
    /// reader holding the same lock never sees messages paired with another call's expiry.
    /// </summary>
    private static readonly object CustomerServiceMessagesLocker = new object();


    /// <summary>
    /// A plain Dictionary is not safe for concurrent writes, so every access has to be serialized
    /// by the caller. The capacity of 512 only presizes it and sets no limit.
    /// </summary>
    private static Dictionary<string, DateTime> _lastJsonActionsLocalUtc = new Dictionary<string, DateTime>(512);
    
    private static readonly object myInfoLock = new object();

    private static Dictionary<string, MyInfoResponse> myInfoCache = new Dictionary<string, MyInfoResponse>(1);
    
    /// <summary>
    /// Builds 256 distinct monitor objects once, when the type initializes; each element can be
    /// locked independently of the others.
    /// </summary>
    private static readonly object[] ape =
        Enumerable
            .Range(0, 256)
            .Select(n => new object())
            .ToArray();
    
    /// <summary>
    /// The Ordinal comparer matches keys by exact character values, so keys differing only in case
    /// or culture are separate entries. Each value pairs a response with the UTC time it was
    /// obtained.
    /// </summary>
    private static readonly ConcurrentDictionary<string, CustomerServiceValidateResponse> apf =
        new ConcurrentDictionary<string, CustomerServiceValidateResponse>(StringComparer.Ordinal);


    private static readonly object StartupLocker = new object();

    private static Dictionary<string, DateTime> _startupsPerPersonLocalUtc = new Dictionary<string, DateTime>(512);

    private static readonly object GeheugenLocker = new object();

    private static Dictionary<string, DateTime> _gehugenLocalUtc = new Dictionary<string, DateTime>(512);

    private static Dictionary<string, DateTime> _lastWriteLocalUtc = new Dictionary<string, DateTime>(4);
    private static Dictionary<string, DateTime> _lastReadLocalUtc = new Dictionary<string, DateTime>(4);
    private static Dictionary<string, DateTime> _lastProviderOperationLocalUtc = new Dictionary<string, DateTime>(4);

    private static readonly object QueueLocker = new object();

    private static int _maxQueueSize = 250;
    private static string _previousLoginSession = null;
    private static CookieContainer sharedCookies = new CookieContainer();

    /// <summary>
    /// A lock-free FIFO of envelopes that many threads can enqueue to and dequeue from without a
    /// lock.
    /// </summary>
    private static ConcurrentQueue<ICustomerServiceEnvelope> queue =
        new ConcurrentQueue<ICustomerServiceEnvelope>();


    private static string _customerServiceSenderTaskFailure = null;

    private static readonly object CustomerServiceTaskSendersLocker = new object();

    /// <summary>
    /// Captured when the static initializers run, i.e. the first time this type is used, not when
    /// the process starts.
    /// </summary>
    private static readonly DateTime firstUseUtc = DateTime.UtcNow;




    /// <summary>
    /// Static initializers in one file run in textual order, so this owner and the options below
    /// must stay above singleSenderSemaphore. If they were moved below it, the semaphore would be
    /// built with null arguments.
    /// </summary>
    private static readonly GlobalState CustomerServiceSenderTaskGlobalState =
        GlobalState.ForAuto(
            nameof(CustomerServiceClientUtility),
            "customerServiceSenderTaskOwner"
        );

    private static readonly ExecutionOptions CustomerServiceSenderTaskExecutionOptions =
        ExecutionOptions.GetEmptyExecutionOptionsForBootstrapping(
            CustomerServiceSenderTaskGlobalState,
            "customerServiceSenderTaskExecutionOptions");

    private static readonly SemaphoreSlimInstrumented singleSenderSemaphore =
        new SemaphoreSlimInstrumented(
            CustomerServiceSenderTaskGlobalState,
            CustomerServiceSenderTaskExecutionOptions,
            null,
            "Static",
            1,
            1,
            "CustomerService.Sender",
            "itgencsy286");

    private static readonly object CustomerServiceSenderStatisticsLocker = new object();

    private static ConcurrentDictionary<Guid, string> _sessionLabels =
        new ConcurrentDictionary<Guid, string>();

    private static int _concurrentSends = 0;

    private static bool _isCustomerServiceSenderTaskEnded = false;

    /// <summary>
    /// A new Guid each time the type initializes, so its value differs between runs.
    /// </summary>
    private static readonly Guid defaultSessionUid = Guid.NewGuid();

    private static readonly string ase = $"BRIBETRA-{DefaultSessionUid}";

    private static NamedLock _customerServiceSenderLatch = null;
    private static readonly object SendBlocker = new object();

    private static readonly ConcurrentDictionary<string, DateTime> 
        LastPersonSkipsLocalUtc =
            new ConcurrentDictionary<string, DateTime>();

    /// <summary>
    /// A bag keeps duplicates and no order, and has no way to remove one chosen item; a name added
    /// twice is stored twice.
    /// </summary>
    private static ConcurrentBag<string> _transientPersonsSkipSending =
        new ConcurrentBag<string>();

    private static ValidateResponse asj = null;

    private static object ask = new object();

    /// <summary>
    /// Retrieves generic messages from the Cloud.
    /// </summary>
    /// <returns>Generic messages.</returns>
    public static async Task<GenericMessages> RetrieveGenericMessagesAsync(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string iuid,
        CancellationToken cancellationToken)
    {
        // The early exit returns null rather than an empty GenericMessages, so callers must handle
        // null.
        if (GetNeverCallsCustomerService(owner, executionOptions))
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Skip 'GetUserMessagesAsync' to avoid recursive loops.",
                "itgencsy285",
                LoggingLevel.Debug,
                null,
                null,
                null,
                null,
                LoggingTags.CustomerServiceLoggerTags
            );

            return null;
        }

        // Retrieve the messages.
        var now = DateTime.UtcNow;

        var request =
            new CustomerServiceEnvelope<RetrieveGenericMessagesRequest>(
                new RetrieveGenericMessagesRequest(),
                null,
                true,
                true,
                iuid,
                null,
                false,
                true);

        var response =
            await SendRetrieveGenericMessagesToCustomerServiceAsync(
                owner,
                executionOptions,
                null,
                request,
                cancellationToken).ConfigureAwait(false);

        var messages =
            new GenericMessages();

        // A null response or a null list both become an empty list, so the Count read below cannot
        // throw.
        messages.Messages =
            response?.GenericMessages ?? new List<GenericMessage>();

        lock (CustomerServiceMessagesLocker)
        {
            CustomerServiceClientUtility.LastGenericMessages = messages;
            // With no response the expiry defaults to four hours ahead; e.g. a call at 10:00 UTC
            // that gets no response stores 14:00 UTC.
            CustomerServiceClientUtility.LastGenericMessageExpiryUtc = response?.DateExpiryUtc ?? DateTime.UtcNow.AddHours(4);
        }

        // Read after the lock is released, so it reflects whatever set is stored at this moment.
        int messageTypesCount = CustomerServiceClientUtility.LastGenericMessages.Messages.Count;

        var durationMsFetching = (DateTime.UtcNow - now).TotalMilliseconds;

        // Picks the log text: a zero count gets a short message, and any other count also reports
        // the expiry.
        if (messageTypesCount == 0)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $@"Retrieved no generic messages in {durationMsFetching:N0} ms.",
                "itgencsy282",
                LoggingLevel.Debug, null, null,
                durationMsFetching,
                null,
                LoggingTags.CustomerServiceLoggerTags
            );
        }
        else
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $@"Retrieved {messageTypesCount:N0} generic messages in {durationMsFetching:N0} ms, expires at {CustomerServiceClientUtility.LastGenericMessageExpiryUtc}.",
                "itgencsy283",
                LoggingLevel.Debug, null, null,
                durationMsFetching,
                null,
                LoggingTags.CustomerServiceLoggerTags
            );
        }

        // Returns the static field rather than the local, i.e. the set currently stored there.
        return CustomerServiceClientUtility.LastGenericMessages;
    }

    public static System.Threading.CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();

    /// <summary>
    /// A second owner/options/semaphore set, separate from the sender set above, so waiting on one
    /// semaphore never blocks the other.
    /// </summary>
    private static readonly GlobalState CustomerServiceMessagesProcessingGlobalState =
        GlobalState.ForAuto(
            nameof(CustomerServiceClientUtility),
            "processQueuedMessagesLockOwner"
        );

    private static readonly ExecutionOptions
        CustomerServiceMessagesProcessingExecutionOptions =
            ExecutionOptions.GetEmptyExecutionOptionsForBootstrapping(
                CustomerServiceMessagesProcessingGlobalState,
                "processQueuedMessagesLockExecutionOptions");

    private static readonly SemaphoreSlimInstrumented sendSemaphore =
        new SemaphoreSlimInstrumented(
            CustomerServiceMessagesProcessingGlobalState,
            CustomerServiceMessagesProcessingExecutionOptions,
            null,
            "Static",
            1,
            1,
            "CustomerService.Messages",
            "itgencsy287");


    /// <summary>
    /// Null until a value is assigned.
    /// </summary>
    private static DateTime? _customerServiceReceiverTaskShutdownStartedUtc = default(DateTime?);

    private static int _processActivity = 0;

    private static DateTime? _lastActivityUtc = default(DateTime?);

    /// <summary>
    /// HashSets with the default case-sensitive string comparer give constant-time membership
    /// checks on these ids.
    /// </summary>
    private static HashSet<string> RemoteConfigurationProcessIds =
        new HashSet<string>() { "itgengpr026" };

    private static HashSet<string> RemoteLoggingProcessIds =
        new HashSet<string>()
        {
            "itgenube077",
            "itgenacc023",
            "itgenacc075"
        };

    private static object PersonsActionsLocker = new object();

    /// <summary>
    /// Two separate bags, so an item added to one is not visible in the other.
    /// </summary>
    private static ConcurrentBag<LoggedSessionIO> sessionIOToDeliver =
        new ConcurrentBag<LoggedSessionIO>();

    private static ConcurrentBag<LoggedSessionIO> sessionIOForLocalFile =
        new ConcurrentBag<LoggedSessionIO>();

    /// <summary>
    /// Holds one hour (3600 seconds). The type is nullable, so a null value is possible.
    /// </summary>
    private static TimeSpan? SessionMaxIdleSeconds =
        TimeSpan.FromSeconds(3600);

    private static int SessionStatisticsPressureWithSingleStatisticMaxBytesPerChunk = 50000;

    /// <summary>
    /// Seconds between 'housekeeping'.
    /// </summary>
    private static readonly TimeSpan housekeepingInterval = TimeSpan.FromSeconds(60);

    /// <summary>
    /// A StringBuilder presized to 81,920 characters (1024 × 80), so text up to that length is
    /// appended without reallocating.
    /// </summary>
    private static StringBuilder SendLock = new StringBuilder(1024 * 80);

    /// <summary>
    /// Four separate monitor objects: holding one does not block a thread that locks another.
    /// </summary>
    private static readonly object OmitFindLocker = new object();
    private static readonly object OmitRemoveLocker = new object();
    private static readonly object OmitAddLocker = new object();
    private static readonly object OmitClearLocker = new object();

    /// <summary>
    /// An immutable value pairing a ValidateResponse with the UTC time it was obtained. Two
    /// instances are equal only if both fields match.
    /// </summary>
    private readonly struct CustomerServiceValidateResponse : IEquatable<CustomerServiceValidateResponse>
    {
        public CustomerServiceValidateResponse(ValidateResponse response, DateTime obtainedUtc)
        {
            Response = response;
            ObtainedUtc = obtainedUtc;
        }

        public ValidateResponse Response { get; }

        public DateTime ObtainedUtc { get; }

        public bool Equals(CustomerServiceValidateResponse other)
        {
            // The default comparer uses ValidateResponse's own Equals and treats two null
            // responses as equal without throwing.
            return EqualityComparer<ValidateResponse>.Default.Equals(Response, other.Response)
                && ObtainedUtc == other.ObtainedUtc;
        }

        public override bool Equals(object obj)
        {
            return obj is CustomerServiceValidateResponse other && Equals(other);
        }

        public override int GetHashCode()
        {
            // Multiplying by the odd constant 397 before the XOR spreads the response hash, so
            // values whose field hashes match do not cancel to zero. A null response hashes to 0,
            // which leaves just the ObtainedUtc hash.
            return (EqualityComparer<ValidateResponse>.Default.GetHashCode(Response) * 397) ^ ObtainedUtc.GetHashCode();
        }
    }
}

}
