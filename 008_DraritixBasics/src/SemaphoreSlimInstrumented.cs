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

    private readonly SemaphoreSlim semaphore;
    private readonly int maxCount;
    private readonly ConcurrentQueue<SemaphoreSlimInstrumentedAction> lastActions = new();

    private int waitCounter;
    private long acquisitionCounter;
    private long releaseCounter;
    private long timeoutCounter;
    private long waitDurationCount;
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
        string? sqlStatement = null)
    {
        semaphore = new SemaphoreSlim(initialCount, maxCount);
        this.maxCount = maxCount;

        SemaphoreStyle = semaphoreStyle;
        Context = context;
        CategoryCode = categoryCode;
        CurrentRendererKey = currentRendererKey;
        InputPipeKey = inputPipeKey;
        CallSafeName = callSafeName;
        UserName = userName;
        TableName = tableName;
        SqlStatement = sqlStatement;
        SqlExecutionStepId = sqlExecutionStep?.Id;

        DateRegisteredUtc = DateTime.UtcNow;
        RequestId = executionOptions?.RequestId;
        PoolIdentityId = executionOptions?.PoolIdentityId;
        SessionId = owner?.SessionId;

        SystemSemaphores[Uid] = this;
    }

    public Guid Uid { get; } = Guid.NewGuid();
    public string SemaphoreStyle { get; }
    public string Context { get; }
    public string CategoryCode { get; }
    public string? CurrentRendererKey { get; }
    public string? InputPipeKey { get; }
    public string? CallSafeName { get; }
    public string? UserName { get; }
    public string? TableName { get; }
    public string? SqlStatement { get; }
    public long? SqlExecutionStepId { get; }
    public string? RequestId { get; }
    public string? PoolIdentityId { get; }
    public string? SessionId { get; }
    public DateTime DateRegisteredUtc { get; }
    public DateTime? DateLastAcquisitionUtc { get; private set; }
    public DateTime? DateLastReleaseUtc { get; private set; }
    public DateTime? DateLastTimeoutUtc { get; private set; }
    public string RequestIdLastAcquisition { get; private set; }
    public string? RequestIdLastTimeout { get; private set; }
    public IPAddress? GuiExternalIpV6AddressLastAcquisition { get; private set; }

    /// <summary>
    /// Number of threads that can still enter.
    /// </summary>
    public int FreeCount => semaphore.CurrentCount;

    public long AcquisitionCounter => Interlocked.Read(ref acquisitionCounter);
    public long ReleaseCounter => Interlocked.Read(ref releaseCounter);
    public long TimeoutCounter => Interlocked.Read(ref timeoutCounter);
    public int CurrentUsedReadCount => maxCount - semaphore.CurrentCount;
    public int CurrentWaitingCount => waitCounter;
    public long WaitsCompletedCount => Interlocked.Read(ref waitDurationCount);
    public double WaitAverageDurationMs => waitDurationCount == 0 ? 0 : waitDurationMillisecondsTotal / waitDurationCount;
    public double WaitStandardDeviationDurationMs => waitDurationCount == 0 ? 0 : waitDurationMillisecondsSumSquared / waitDurationCount;
    public int UsedReadCount => maxCount - semaphore.CurrentCount;

    /// <summary>
    /// Blocks until the semaphore is entered.
    /// </summary>
    public void Wait(GlobalState owner, ExecutionOptions executionOptions, string messageCode)
    {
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
        DateTime started = BeginWait();
        bool entered = false;

        try
        {
            entered = semaphore.Wait(millisecondsTimeout, cancellationToken);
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
        return WaitAsync(owner, executionOptions, CancellationToken.None, messageCode);
    }

    /// <summary>
    /// Waits asynchronously until the semaphore is entered or the token is cancelled.
    /// </summary>
    public async Task WaitAsync(GlobalState owner, ExecutionOptions executionOptions, CancellationToken cancellationToken, string messageCode)
    {
        DateTime started = BeginWait();
        bool entered = false;

        try
        {
            await semaphore.WaitAsync(cancellationToken).ConfigureAwait(false);
            entered = true;
        }
        finally
        {
            EndWait(owner, executionOptions, started, entered, messageCode);
        }
    }

    /// <summary>
    /// Leaves the semaphore once.
    /// </summary>
    public void Release(GlobalState owner, ExecutionOptions executionOptions, string messageCode)
    {
        semaphore.Release();

        Interlocked.Increment(ref releaseCounter);
        DateLastReleaseUtc = DateTime.UtcNow;
        RegisterAction(owner, executionOptions, messageCode, "release");
    }

    private DateTime BeginWait()
    {
        Interlocked.Increment(ref waitCounter);

        return DateTime.UtcNow;
    }

    private void EndWait(GlobalState owner, ExecutionOptions executionOptions, DateTime started, bool entered, string messageCode)
    {
        Interlocked.Decrement(ref waitCounter);

        DateTime now = DateTime.UtcNow;
        double durationMs = (now - started).TotalMilliseconds;

        Interlocked.Increment(ref waitDurationCount);
        waitDurationMillisecondsTotal += durationMs;
        waitDurationMillisecondsSumSquared += durationMs * durationMs;

        if (entered)
        {
            Interlocked.Increment(ref acquisitionCounter);
            DateLastAcquisitionUtc = now;
            RequestIdLastAcquisition = executionOptions?.RequestId;
            GuiExternalIpV6AddressLastAcquisition = executionOptions?.GuiExternalIpV6Address;
            RegisterAction(owner, executionOptions, messageCode, $"acquired after {durationMs:N0} ms");
        }
        else
        {
            Interlocked.Increment(ref timeoutCounter);
            DateLastTimeoutUtc = now;
            RequestIdLastTimeout = executionOptions?.RequestId;
            RegisterAction(owner, executionOptions, messageCode, $"not acquired after {durationMs:N0} ms");
        }
    }

    private void RegisterAction(GlobalState owner, ExecutionOptions executionOptions, string messageCode, string text)
    {
        if (executionOptions == null)
        {
            return;
        }

        lastActions.Enqueue(new SemaphoreSlimInstrumentedAction(owner, executionOptions, messageCode, text));

        while (lastActions.Count > MAXIMUM_LAST_ACTIONS && lastActions.TryDequeue(out _))
        {
        }
    }

    /// <summary>
    /// The last actions on the semaphore, oldest first.
    /// </summary>
    public IEnumerable<SemaphoreSlimInstrumentedAction> GetLastActions(GlobalState owner, ExecutionOptions executionOptions)
    {
        return lastActions.ToArray();
    }

    /// <summary>
    /// The semaphores registered in the process.
    /// </summary>
    public static IEnumerable<SemaphoreSlimInstrumented> GetSystemLocks(GlobalState owner, ExecutionOptions executionOptions)
    {
        return SystemSemaphores.Values;
    }

    /// <summary>
    /// Removes the semaphore from the registry; it stays usable.
    /// </summary>
    public void Deregister(GlobalState owner, ExecutionOptions executionOptions)
    {
        SystemSemaphores.TryRemove(Uid, out _);
    }

    public string GetLabel(GlobalState owner, ExecutionOptions executionOptions)
    {
        StringBuilder label = new StringBuilder(256);

        label.Append(SemaphoreStyle);
        label.Append(", UID: ").Append(Uid);
        label.Append(", context: ").Append(Context);
        label.Append(", category code: ").Append(CategoryCode);
        label.Append(", registered (UTC): ").Append(DateRegisteredUtc);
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
