/*
 * Wraps a SemaphoreSlim so that every wait and release also updates counters, timestamps and
 * request details that describe how the semaphore is being used. The constructor copies context
 * from the owner and the execution options and then puts the instance in a static registry keyed
 * by Uid, where it stays until Deregister. Each Wait or WaitAsync overload brackets the underlying
 * wait with BeginWait and EndWait. BeginWait samples how busy the semaphore is and counts the
 * waiter. EndWait records the duration and whether the wait entered or not. Release and EndWait
 * both append to a queue of the last 20 actions, which GetLastActions reads.
 */
using System.Collections.Concurrent;
using System.Net;
using System.Text;

namespace Draritix.Basics;

/// <summary>
/// Semaphore limiting the number of threads that enter a resource. Acquiring and releasing the
/// semaphore is instrumented, and the last actions are kept for troubleshooting.
/// </summary>
public class SemaphoreSlimInstrumented : ISemaphoreInstrumented
{
    /// <summary>
    /// Number of actions kept per semaphore.
    /// </summary>
    private const int MAXIMUM_LAST_ACTIONS = 20;

    /// <summary>
    /// Process-wide registry of live semaphores, until <see cref="Deregister"/>.
    /// </summary>
    private static readonly ConcurrentDictionary<Guid, SemaphoreSlimInstrumented> SystemSemaphores = new();

    /// <summary>
    /// The semaphore that actually limits entry; every count shown by this class is derived from
    /// its CurrentCount.
    /// </summary>
    private readonly SemaphoreSlim semaphore;
    /// <summary>
    /// Kept here because SemaphoreSlim exposes no maximum count, and the used counts are computed
    /// as this minus CurrentCount.
    /// </summary>
    private readonly int maxCount;
    /// <summary>
    /// Queue of recent actions, oldest first. RegisterAction trims it to MAXIMUM_LAST_ACTIONS.
    /// </summary>
    private readonly ConcurrentQueue<SemaphoreSlimInstrumentedAction> lastActions = new();

    /// <summary>
    /// Number of waits in progress. BeginWait increments it and EndWait decrements it, so it stays
    /// balanced even when a wait throws.
    /// </summary>
    private int waitCounter;
    private long acquisitionCounter;
    private long releaseCounter;
    private long timeoutCounter;
    /// <summary>
    /// Number of completed waits, whether they entered or not. It is the divisor for the wait
    /// duration average and standard deviation.
    /// </summary>
    private long waitDurationCount;
    /// <summary>
    /// Count, sum and sum of squares of the "active" samples taken in BeginWait. Together they give
    /// the mean and the population variance without storing each sample.
    /// </summary>
    private long activeCount;
    private long activeSum;
    private long activeSumSquared;
    /// <summary>
    /// Running sum and sum of squares of wait durations in milliseconds, added to in EndWait.
    /// </summary>
    private double waitDurationMillisecondsTotal;
    private double waitDurationMillisecondsSumSquared;

    public SemaphoreSlimInstrumented(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        string semaphoreStyle,
        int initialCount,
        int maxCount,
        string context,
        string categoryCode,
        string? currentRendererKey = null,
        string? inputPipeKey = null,
        string? callSafeName = null,
        string? userName = null,
        string? tableName = null,
        string? sqlStatement = null,
        string? providerName = null,
        string? dataContainerId = null,
        string? dataContainerAlias = null,
        string? partitionCode = null)
    {
        // SemaphoreSlim rejects a negative initialCount, a maxCount below one and an initialCount
        // above maxCount, so such input fails here before anything is registered.
        semaphore = new SemaphoreSlim(initialCount, maxCount);
        this.maxCount = maxCount;

        SemaphoreStyle = semaphoreStyle;
        Context = context;
        CategoryCode = categoryCode;
        InitialCount = initialCount;
        CurrentRendererKey = currentRendererKey;
        InputPipeKey = inputPipeKey;
        CallSafeName = callSafeName;
        UserName = userName;
        ProviderName = providerName;
        DataContainerId = dataContainerId;
        PartitionCode = partitionCode;
        TableName = tableName;
        SqlStatement = sqlStatement;
        SqlExecutionStepId = sqlExecutionStep?.Id;

        // The last operation starts out as the registration itself, so DateLastOperationUtc always
        // has a value.
        DateRegisteredUtc = DateTime.UtcNow;
        DateLastOperationUtc = DateRegisteredUtc;
        LastOperationCategoryCode = categoryCode;
        // Owner and execution options may be null. The null-conditional reads then leave these
        // context properties null instead of failing.
        RequestId = executionOptions?.RequestId;
        PoolIdentityId = executionOptions?.PoolIdentityId;
        SessionId = owner?.SessionId;
        TraceId = TraceActivity.GetTraceId();

        // A non-empty alias of the data container wins over the alias of the calling provider.
        CallingProviderAlias = !string.IsNullOrEmpty(dataContainerAlias) ? dataContainerAlias : executionOptions?.CallingProviderAlias;
        BillingId = executionOptions?.BillingId;
        GuiAction = executionOptions?.GuiAction;
        GuiOsUser = executionOptions?.GuiOsUser;
        GuiExternalIpV6Address = executionOptions?.GuiExternalIpV6Address;
        GuiExternalIpV6Port = executionOptions?.GuiExternalIpV6Port;
        GuiUser = executionOptions?.GuiUser;
        GuiModuleName = executionOptions?.GuiModuleName;
        GuiModuleVersion = executionOptions?.GuiModuleVersion;
        GuiMachine = DeviceInfoUtility.MachineNameFull;
        ProcessId = BaseSystemHelper.GetCurrentProcessId(owner, executionOptions);

        // Registration comes last, so GetSystemLocks only lists an instance whose fields are all
        // set. The instance then stays reachable from the static registry until Deregister is
        // called.
        SystemSemaphores[Uid] = this;
    }

    /// <summary>
    /// Assigned by the property initializer before the constructor body runs, so it is ready as the
    /// registry key.
    /// </summary>
    public Guid Uid { get; } = Guid.NewGuid();
    public string SemaphoreStyle { get; }
    public string Context { get; }
    public string CategoryCode { get; }
    public int InitialCount { get; }
    public int MaxCount => maxCount;

    /// <summary>
    /// Number of threads inside the semaphore.
    /// </summary>
    public int UsedCount => maxCount - semaphore.CurrentCount;
    public string? CurrentRendererKey { get; }
    public string? InputPipeKey { get; }
    public string? CallSafeName { get; }
    public string? UserName { get; }
    public string? ProviderName { get; }
    public string? DataContainerId { get; }
    public string? PartitionCode { get; }
    public string? TableName { get; }
    public string? SqlStatement { get; }
    public long? SqlExecutionStepId { get; }
    public string? RequestId { get; }
    public string? PoolIdentityId { get; }
    public string? SessionId { get; }
    public string? TraceId { get; }
    public string? CallingProviderAlias { get; }
    public string? BillingId { get; }
    public string? GuiAction { get; }
    public string? GuiOsUser { get; }
    public IPAddress? GuiExternalIpV6Address { get; }
    public ushort? GuiExternalIpV6Port { get; }
    public string? GuiUser { get; }
    public string? GuiModuleName { get; }
    public string? GuiModuleVersion { get; }
    public string? GuiMachine { get; }
    public uint? ProcessId { get; }
    public DateTime DateRegisteredUtc { get; }
    public DateTime DateLastOperationUtc { get; private set; }
    public string? LastOperationCategoryCode { get; private set; }
    public DateTime? DateFirstAcquisitionUtc { get; private set; }
    public DateTime? DateLastAcquisitionUtc { get; private set; }
    public string? LastAcquisitionCategoryCode { get; private set; }
    public DateTime? DateFirstReleaseUtc { get; private set; }
    public DateTime? DateLastReleaseUtc { get; private set; }
    public string? LastReleaseCategoryCode { get; private set; }

    /// <summary>
    /// Last moment that the semaphore became wholly free by a release.
    /// </summary>
    public DateTime? DateLastFullReleaseUtc { get; private set; }
    public string? LastFullReleaseCategoryCode { get; private set; }
    public DateTime? DateFirstTimeoutUtc { get; private set; }
    public DateTime? DateLastTimeoutUtc { get; private set; }
    public string? LastTimeoutCategoryCode { get; private set; }

    /// <summary>
    /// Timeout in milliseconds of the wait going on; null while none waits with a timeout.
    /// </summary>
    public double? LastWaitTimeoutMs { get; private set; }
    public string RequestIdLastAcquisition { get; private set; }
    public string? PoolIdentityIdLastAcquisition { get; private set; }
    public IPAddress? GuiExternalIpV6AddressLastAcquisition { get; private set; }
    public ushort? GuiExternalIpV6PortLastAcquisition { get; private set; }
    public string? BillingIdLastAcquisition { get; private set; }
    public string? RequestIdLastTimeout { get; private set; }
    public string? PoolIdentityIdLastTimeout { get; private set; }
    public IPAddress? GuiExternalIpV6AddressLastTimeout { get; private set; }
    public ushort? GuiExternalIpV6PortLastTimeout { get; private set; }
    public string? BillingIdLastTimeout { get; private set; }

    /// <summary>
    /// Average number of threads inside or waiting for the semaphore at the start of a wait.
    /// </summary>
    public decimal ActiveAverage => activeCount == 0 ? decimal.Zero : (decimal)activeSum / activeCount;

    /// <summary>
    /// Standard deviation of the number of threads inside or waiting for the semaphore at the
    /// start of a wait.
    /// </summary>
    public decimal ActiveStandardDeviation
    {
        get
        {
            // With no samples taken yet, zero is returned rather than dividing by zero.
            if (activeCount == 0)
            {
                return decimal.Zero;
            }

            double average = (double)activeSum / activeCount;
            // Population variance as the mean of squares minus the square of the mean. Math.Max
            // keeps floating rounding from giving a negative value. For example, samples 1 and 3
            // give sum 4, sum of squares 10 and count 2, so the average is 2, the variance is 5 -
            // 4 = 1 and the deviation is 1.
            double variance = Math.Max(0, (double)activeSumSquared / activeCount - average * average);

            return (decimal)Math.Sqrt(variance);
        }
    }

    /// <summary>
    /// Number of threads that can still enter.
    /// </summary>
    public int FreeCount => semaphore.CurrentCount;

    public long AcquisitionCounter => Interlocked.Read(ref acquisitionCounter);
    public long ReleaseCounter => Interlocked.Read(ref releaseCounter);
    public long TimeoutCounter => Interlocked.Read(ref timeoutCounter);
    /// <summary>
    /// Same formula as UsedCount and UsedReadCount.
    /// </summary>
    public int CurrentUsedReadCount => maxCount - semaphore.CurrentCount;
    public int CurrentWaitingCount => waitCounter;
    public long WaitsCompletedCount => Interlocked.Read(ref waitDurationCount);
    public double WaitAverageDurationMs => waitDurationCount == 0 ? 0 : waitDurationMillisecondsTotal / waitDurationCount;
    /// <summary>
    /// Uses the same mean-of-squares-minus-squared-mean formula as ActiveStandardDeviation, but
    /// applied to wait durations.
    /// </summary>
    public double WaitStandardDeviationDurationMs => waitDurationCount == 0 ? 0 : Math.Sqrt(Math.Max(0, waitDurationMillisecondsSumSquared / waitDurationCount - WaitAverageDurationMs * WaitAverageDurationMs));
    public int UsedReadCount => maxCount - semaphore.CurrentCount;

    /// <summary>
    /// Blocks until the semaphore is entered.
    /// </summary>
    public void Wait(GlobalState owner, ExecutionOptions executionOptions, string messageCode)
    {
        // Timeout.Infinite makes the general overload wait without limit. Its boolean result is
        // not needed here, since an unlimited wait only returns after entering.
        Wait(owner, executionOptions, Timeout.Infinite, CancellationToken.None, messageCode);
    }

    /// <summary>
    /// Blocks until the semaphore is entered or the token is cancelled.
    /// </summary>
    public void Wait(GlobalState owner, ExecutionOptions executionOptions, CancellationToken cancellationToken, string messageCode)
    {
        Wait(owner, executionOptions, Timeout.Infinite, cancellationToken, messageCode);
    }

    /// <summary>
    /// Blocks until the semaphore is entered, the timeout in milliseconds passes or the token is
    /// cancelled. Returns whether the semaphore was entered.
    /// </summary>
    public bool Wait(GlobalState owner, ExecutionOptions executionOptions, int millisecondsTimeout, CancellationToken cancellationToken, string messageCode)
    {
        // BeginWait runs before the wait so that this caller counts as waiting, and as active, for
        // the whole time it is blocked.
        DateTime started = BeginWait(messageCode, millisecondsTimeout);
        bool entered = false;

        try
        {
            // A cancelled token makes SemaphoreSlim throw OperationCanceledException. In that case
            // entered stays false.
            entered = semaphore.Wait(millisecondsTimeout, cancellationToken);
        }
        finally
        {
            // The finally block ensures EndWait runs even when the wait throws, so waitCounter is
            // always decremented. A cancelled wait is therefore recorded like a timeout.
            EndWait(owner, executionOptions, started, entered, messageCode);
        }

        return entered;
    }

    /// <summary>
    /// Waits asynchronously until the semaphore is entered, the timeout in milliseconds passes or
    /// the token is cancelled. Returns whether the semaphore was entered.
    /// </summary>
    public async Task<bool> WaitAsync(GlobalState owner, ExecutionOptions executionOptions, string messageCode, int millisecondsTimeout, CancellationToken cancellationToken)
    {
        DateTime started = BeginWait(messageCode, millisecondsTimeout);
        bool entered = false;

        try
        {
            // ConfigureAwait(false) avoids resuming on the caller's synchronization context.
            entered = await semaphore.WaitAsync(millisecondsTimeout, cancellationToken).ConfigureAwait(false);
        }
        finally
        {
            EndWait(owner, executionOptions, started, entered, messageCode);
        }

        return entered;
    }

    /// <summary>
    /// Waits asynchronously until the semaphore is entered.
    /// </summary>
    public Task WaitAsync(GlobalState owner, ExecutionOptions executionOptions, string messageCode)
    {
        // Delegates with no cancellation. The text description is left null.
        return WaitAsync(owner, executionOptions, CancellationToken.None, messageCode);
    }

    /// <summary>
    /// Waits asynchronously until the semaphore is entered or the token is cancelled.
    /// </summary>
    /// <param name="text">Description of this wait, such as the request it is for, kept with the action.</param>
    public async Task WaitAsync(GlobalState owner, ExecutionOptions executionOptions, CancellationToken cancellationToken, string messageCode, string text = null)
    {
        DateTime started = BeginWait(messageCode, Timeout.Infinite);
        bool entered = false;

        try
        {
            // This overload of SemaphoreSlim.WaitAsync has no timeout and no result: it completes
            // only after entering or throws. That is why entered is set to true after the await.
            await semaphore.WaitAsync(cancellationToken).ConfigureAwait(false);
            entered = true;
        }
        finally
        {
            EndWait(owner, executionOptions, started, entered, messageCode, text);
        }
    }

    /// <summary>
    /// Leaves the semaphore once; returns the number of entries still in use.
    /// </summary>
    /// <param name="text">Description of this release, such as the request it is for, kept with the action.</param>
    public int Release(GlobalState owner, ExecutionOptions executionOptions, string messageCode, string text = null)
    {
        // SemaphoreSlim throws SemaphoreFullException when a release would push the count above
        // maxCount. The counters below are then left unchanged.
        semaphore.Release();

        Interlocked.Increment(ref releaseCounter);

        DateTime now = DateTime.UtcNow;
        DateFirstReleaseUtc ??= now;
        DateLastReleaseUtc = now;
        LastReleaseCategoryCode = messageCode;
        DateLastOperationUtc = now;
        LastOperationCategoryCode = messageCode;

        // A CurrentCount equal to maxCount means no thread holds the semaphore after this release.
        if (semaphore.CurrentCount == maxCount)
        {
            DateLastFullReleaseUtc = now;
            LastFullReleaseCategoryCode = messageCode;
        }

        RegisterAction(owner, executionOptions, messageCode, text == null ? "release" : $"release: {text}");

        // Read after the release. For example, with maxCount 5 and 3 holders, a release returns 2
        // unless other threads enter or leave in between.
        return UsedCount;
    }

    private DateTime BeginWait(string messageCode, int millisecondsTimeout)
    {
        // Active is the number of waiters, including this one, plus the number of holders. For
        // example, with maxCount 4, CurrentCount 1 and two other waiters, Increment returns 3 and
        // active is 3 + 4 - 1 = 6.
        long active = Interlocked.Increment(ref waitCounter) + maxCount - semaphore.CurrentCount;

        Interlocked.Increment(ref activeCount);
        Interlocked.Add(ref activeSum, active);
        Interlocked.Add(ref activeSumSquared, active * active);

        DateTime now = DateTime.UtcNow;
        DateLastOperationUtc = now;
        LastOperationCategoryCode = messageCode;
        // An unlimited wait is stored as null rather than as -1.
        LastWaitTimeoutMs = millisecondsTimeout == Timeout.Infinite ? null : millisecondsTimeout;

        return now;
    }

    private void EndWait(GlobalState owner, ExecutionOptions executionOptions, DateTime started, bool entered, string messageCode, string text = null)
    {
        // Undoes the increment made in BeginWait.
        Interlocked.Decrement(ref waitCounter);

        DateTime now = DateTime.UtcNow;
        double durationMs = (now - started).TotalMilliseconds;

        Interlocked.Increment(ref waitDurationCount);
        waitDurationMillisecondsTotal += durationMs;
        waitDurationMillisecondsSumSquared += durationMs * durationMs;

        // The wait is over, so there is no longer a timeout in progress.
        LastWaitTimeoutMs = null;
        DateLastOperationUtc = now;
        LastOperationCategoryCode = messageCode;

        // False covers a timeout, and also a cancellation or other exception passed through the
        // finally blocks of the callers.
        if (entered)
        {
            Interlocked.Increment(ref acquisitionCounter);
            DateFirstAcquisitionUtc ??= now;
            DateLastAcquisitionUtc = now;
            LastAcquisitionCategoryCode = messageCode;
            RequestIdLastAcquisition = executionOptions?.RequestId;
            PoolIdentityIdLastAcquisition = executionOptions?.PoolIdentityId;
            GuiExternalIpV6AddressLastAcquisition = executionOptions?.GuiExternalIpV6Address;
            GuiExternalIpV6PortLastAcquisition = executionOptions?.GuiExternalIpV6Port;
            BillingIdLastAcquisition = executionOptions?.BillingId;
            // The N0 format rounds the duration to whole milliseconds with group separators in the
            // current culture.
            RegisterAction(owner, executionOptions, messageCode, $"acquired after {durationMs:N0} ms" + (text == null ? string.Empty : $": {text}"));
        }
        else
        {
            // Counts every wait that did not enter, not only those whose timeout expired.
            Interlocked.Increment(ref timeoutCounter);
            DateFirstTimeoutUtc ??= now;
            DateLastTimeoutUtc = now;
            LastTimeoutCategoryCode = messageCode;
            RequestIdLastTimeout = executionOptions?.RequestId;
            PoolIdentityIdLastTimeout = executionOptions?.PoolIdentityId;
            GuiExternalIpV6AddressLastTimeout = executionOptions?.GuiExternalIpV6Address;
            GuiExternalIpV6PortLastTimeout = executionOptions?.GuiExternalIpV6Port;
            BillingIdLastTimeout = executionOptions?.BillingId;
            RegisterAction(owner, executionOptions, messageCode, $"not acquired after {durationMs:N0} ms");
        }
    }

    private void RegisterAction(GlobalState owner, ExecutionOptions executionOptions, string messageCode, string text)
    {
        // Actions are recorded only when execution options are given. The counters and dates above
        // are updated either way.
        if (executionOptions == null)
        {
            return;
        }

        lastActions.Enqueue(new SemaphoreSlimInstrumentedAction(owner, executionOptions, messageCode, text));

        // Drops the oldest entries until at most MAXIMUM_LAST_ACTIONS remain. The loop also stops
        // if another thread has emptied the queue first.
        while (lastActions.Count > MAXIMUM_LAST_ACTIONS && lastActions.TryDequeue(out _))
        {
        }
    }

    /// <summary>
    /// The last actions on the semaphore, oldest first.
    /// </summary>
    public IEnumerable<SemaphoreSlimInstrumentedAction> GetLastActions(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Returns a copy, so the caller can enumerate it while other threads keep adding actions.
        return lastActions.ToArray();
    }

    /// <summary>
    /// The semaphores registered in the process.
    /// </summary>
    public static IEnumerable<SemaphoreSlimInstrumented> GetSystemLocks(GlobalState owner, ExecutionOptions executionOptions)
    {
        // ConcurrentDictionary.Values returns a snapshot, so semaphores registered or removed
        // afterwards do not change the collection already returned.
        return SystemSemaphores.Values;
    }

    /// <summary>
    /// Removes the semaphore from the registry; it stays usable.
    /// </summary>
    public void Deregister(GlobalState owner, ExecutionOptions executionOptions)
    {
        // TryRemove does nothing when the key is already gone, so calling Deregister twice is
        // harmless.
        SystemSemaphores.TryRemove(Uid, out _);
    }

    /// <summary>
    /// Builds a single-line description of the semaphore's identity and usage.
    /// </summary>
    public string GetLabel(GlobalState owner, ExecutionOptions executionOptions)
    {
        StringBuilder label = new StringBuilder(256);

        label.Append(SemaphoreStyle);
        label.Append(", UID: ").Append(Uid);
        label.Append(", context: ").Append(Context);
        label.Append(", category code: ").Append(CategoryCode);
        label.Append(", registered (UTC): ").Append(DateRegisteredUtc);
        // A null date appends nothing. Dates that are set are formatted in the current culture.
        label.Append(", last acquisition (UTC): ").Append(DateLastAcquisitionUtc);
        label.Append(", last release (UTC): ").Append(DateLastReleaseUtc);
        label.Append(", last timeout (UTC): ").Append(DateLastTimeoutUtc);
        label.Append(", used count: ").Append(UsedReadCount);
        label.Append(", current waiting count: ").Append(CurrentWaitingCount);
        label.Append(", waits completed count: ").Append(WaitsCompletedCount);
        label.Append(", wait average duration (ms): ").Append(WaitAverageDurationMs);
        label.Append(", acquisition counter: ").Append(AcquisitionCounter);
        label.Append(", release counter: ").Append(ReleaseCounter);
        label.Append(", timeout counter: ").Append(TimeoutCounter);
        label.Append(", request ID last acquisition: ").Append(RequestIdLastAcquisition);
        label.Append(", table name: ").Append(TableName);
        label.Append(", SQL execution step ID: ").Append(SqlExecutionStepId);

        return label.ToString();
    }
}
