namespace Draritix.Cloud.Shared.Runs;

/// <summary>
/// What a <see cref="CloudRunRegistry.Sweep()"/> has done: for the trace, and for tests that see the registry as
/// black box.
/// </summary>
public sealed class CloudRunSweepOutcome
{
    /// <summary>
    /// A plain value holder; the counts refer to a single sweep and are not added up over several
    /// sweeps.
    /// </summary>
    public CloudRunSweepOutcome(int removedCount, int abandonedCount, int releasedResultCount, int heldCount)
    {
        this.RemovedCount = removedCount;
        this.AbandonedCount = abandonedCount;
        this.ReleasedResultCount = releasedResultCount;
        // Counted after removal, before any disposal, cancellation or release of results in the
        // same sweep.
        this.HeldCount = heldCount;
    }

    /// <summary>
    /// The number of runs that left the registry in this sweep because they had ended long enough ago: all the
    /// results of their statements are no longer reachable.
    /// </summary>
    public int RemovedCount { get; }

    /// <summary>
    /// The number of running runs that were cancelled in this sweep because no client asked about them within
    /// their abandon period.
    /// </summary>
    public int AbandonedCount { get; }

    /// <summary>
    /// The number of statements of which in this sweep the delivered result was released; their outcome is
    /// kept.
    /// </summary>
    public int ReleasedResultCount { get; }

    /// <summary>
    /// The number of runs that the registry still holds after the removal in this sweep.
    /// </summary>
    public int HeldCount { get; }
}
