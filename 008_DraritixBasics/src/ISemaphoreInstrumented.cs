namespace Draritix.Basics;

/// <summary>
/// A lock whose acquisitions, releases, waits and timeouts are counted for troubleshooting.
/// </summary>
public interface ISemaphoreInstrumented
{
    /// <summary>
    /// Unique identifier of the lock.
    /// </summary>
    Guid Uid { get; }

    /// <summary>
    /// Style of the lock, one of <see cref="Draritix.Basics.SemaphoreStyle"/>.
    /// </summary>
    string SemaphoreStyle { get; }

    /// <summary>
    /// What the lock protects, such as "CustomerService.Sender".
    /// </summary>
    string Context { get; }

    /// <summary>
    /// Request that acquired the lock most recently.
    /// </summary>
    string RequestIdLastAcquisition { get; }

    /// <summary>
    /// Number of acquisitions.
    /// </summary>
    long AcquisitionCounter { get; }

    /// <summary>
    /// Number of releases.
    /// </summary>
    long ReleaseCounter { get; }

    /// <summary>
    /// Number of waits that ended without acquiring the lock.
    /// </summary>
    long TimeoutCounter { get; }

    /// <summary>
    /// Number of entries in use now.
    /// </summary>
    int CurrentUsedReadCount { get; }

    /// <summary>
    /// Number of threads waiting now.
    /// </summary>
    int CurrentWaitingCount { get; }

    /// <summary>
    /// Number of waits completed.
    /// </summary>
    long WaitsCompletedCount { get; }

    /// <summary>
    /// Average duration of a wait in milliseconds.
    /// </summary>
    double WaitAverageDurationMs { get; }

    /// <summary>
    /// Standard deviation of the durations of the waits in milliseconds.
    /// </summary>
    double WaitStandardDeviationDurationMs { get; }

    /// <summary>
    /// Number of entries in use.
    /// </summary>
    int UsedReadCount { get; }

    /// <summary>
    /// One-line description of the lock and its statistics.
    /// </summary>
    string GetLabel(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// Request for which the lock was made.
    /// </summary>
    string RequestId { get; }

    /// <summary>
    /// Pool identity for which the lock was made.
    /// </summary>
    string PoolIdentityId { get; }

    /// <summary>
    /// Partition for which the lock was made.
    /// </summary>
    string PartitionCode { get; }

    /// <summary>
    /// The latest actions on the lock, oldest first.
    /// </summary>
    IEnumerable<SemaphoreSlimInstrumentedAction> GetLastActions(GlobalState owner, ExecutionOptions executionOptions);
}
