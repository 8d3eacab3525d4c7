#nullable enable

using System.Threading;

namespace Draritix.Web.Core.BotScoring;

/// <summary>
/// Common base of tracked 64-bit keys: the key itself and the tick of the last observation which allows least
/// recently used eviction.
/// </summary>
public abstract class BoundedTableEntry
{
    /// <summary>
    /// Written and read only through Volatile so that a reader on another thread sees a recent tick
    /// without taking a lock.
    /// </summary>
    private long lastSeenTicks;

    private readonly ulong key;

    protected BoundedTableEntry(ulong key)
    {
        this.key = key;
    }

    /// <summary>
    /// The 64-bit key.
    /// </summary>
    public ulong Key => key;

    /// <summary>
    /// The last observation, in <see cref="System.Diagnostics.Stopwatch.GetTimestamp" /> ticks.
    /// </summary>
    public long LastSeenTicks => Volatile.Read(
        ref lastSeenTicks);

    /// <summary>
    /// Last writer wins when several requests touch the same entry; any of their ticks is good
    /// enough for eviction order.
    /// </summary>
    internal void Touch(
        long nowTicks)
    {
        Volatile.Write(
            ref lastSeenTicks,
            nowTicks);
    }
}
