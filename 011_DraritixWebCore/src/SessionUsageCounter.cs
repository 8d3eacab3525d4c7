using Draritix.Basics;

namespace Draritix.Web.Core;

/// <summary>
/// Counts usage of a session.
/// </summary>
public class SessionUsageCounter
{
    /// <summary>
    /// Changed only through Interlocked, so requests running at the same time on one session count
    /// correctly.
    /// </summary>
    private int SessionUsageCount;

    /// <summary>
    /// Indicates whether the session is in use.
    /// </summary>
    public bool IsInUse => SessionUsageCount > 0;

    /// <summary>
    /// Last point in time when the use of the session started.
    /// </summary>
    public DateTime LastStartUtc { get; private set; }

    /// <summary>
    /// Last point in time when the use of the session ended.
    /// </summary>
    public DateTime LastEndUtc { get; private set; }

    /// <summary>
    /// Indicates if use of the session started.
    /// </summary>
    /// <param name="owner">Governing object.</param>
    /// <param name="executionOptions">Used execution options.</param>
    public void StartUse(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The timestamps are not set atomically with the count; with overlapping requests they
        // hold whichever call ran last.
        LastStartUtc = DateTime.UtcNow;

        Interlocked.Increment(ref SessionUsageCount);
    }

    /// <summary>
    /// Indicates if use of the session ended.
    /// </summary>
    /// <param name="owner">Governing object.</param>
    /// <param name="executionOptions">Used execution options.</param>
    public void EndUse(GlobalState owner, ExecutionOptions executionOptions)
    {
        LastEndUtc = DateTime.UtcNow;

        // The count stays negative after the throw, so IsInUse stays false until enough StartUse
        // calls follow.
        if (Interlocked.Decrement(ref SessionUsageCount) < 0)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgensur001", "More session use periods ended than started.");
        }
    }
}
