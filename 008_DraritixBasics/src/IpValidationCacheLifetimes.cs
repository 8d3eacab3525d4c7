using System;
using System.Threading;

namespace Draritix.Basics;

/// <summary>
/// Runtime-mutable TTLs for the IP validation cache.
/// </summary>
public static class IpValidationCacheLifetimes
{
    /// <summary>
    /// Defaults: an accepted result stays fresh for 24 hours, a refused one for only 1 hour, so
    /// refusals are checked again sooner.
    /// </summary>
    public static readonly TimeSpan DefaultAcceptance = TimeSpan.FromHours   (24);
    public static readonly TimeSpan DefaultRefusal    = TimeSpan.FromHours   ( 1);
    /// <summary>
    /// Stored as ticks in longs so they can be read and written atomically with Interlocked; a
    /// TimeSpan field could be read half-written.
    /// </summary>
    private static long acceptanceTicks = DefaultAcceptance.Ticks;
    private static long refusalTicks    = DefaultRefusal.Ticks;

    /// <summary>
    /// Gets the acceptance expiry.
    /// </summary>
    public static TimeSpan Acceptance => TimeSpan.FromTicks (Interlocked.Read (ref acceptanceTicks));

    /// <summary>
    /// Gets the refusal expiry.
    /// </summary>
    public static TimeSpan Refusal    => TimeSpan.FromTicks (Interlocked.Read (ref refusalTicks));

    /// <summary>
    /// Set the cache parameters..
    /// </summary>
    public static void Set (TimeSpan? acceptance, TimeSpan? refusal)
    {
        // A null argument restores that default. The two exchanges are separate, so a reader
        // between them may see the new acceptance value with the old refusal value.
        Interlocked.Exchange (ref acceptanceTicks, (acceptance ?? DefaultAcceptance).Ticks);
        Interlocked.Exchange (ref refusalTicks   , (refusal    ?? DefaultRefusal   ).Ticks);
    }

    /// <summary>
    /// Determines whether [is technical refusal] [the specified rejection reason code].
    /// </summary>
    /// <param name="rejectionReasonCode">The rejection reason code.</param>
    /// <returns><c>true</c> if [is technical refusal] [the specified rejection reason code]; otherwise, <c>false</c>.</returns>
    public static bool IsTechnicalRefusal (string rejectionReasonCode)
    {
        // Exact, case-sensitive match against a fixed set of codes; null or any other code returns
        // false.
        bool result =
            rejectionReasonCode == "itgenivn062" ||
            rejectionReasonCode == "itgenivn205" ||
            rejectionReasonCode == "itgenivn141" ||
            rejectionReasonCode == "itgenivn169" ||
            rejectionReasonCode == "itgenivn207" ||
            rejectionReasonCode == "itgenivn209";

        return result;
    }

    /// <summary>
    /// Determines whether [is fresh] [the specified is accepted].
    /// </summary>
    /// <param name="isAccepted">if set to <c>true</c> [is accepted].</param>
    /// <param name="storedUtc">The stored UTC.</param>
    /// <param name="utcNow">The UTC now.</param>
    /// <returns><c>true</c> if [is fresh] [the specified is accepted]; otherwise, <c>false</c>.</returns>
    public static bool IsFresh (bool isAccepted, DateTime storedUtc, DateTime utcNow)
    {
        // Freshness is strict: at exactly the lifetime the entry is stale. Example: stored at
        // 10:00 with a 1 hour refusal lifetime is fresh at 10:59 and stale at 11:00. A storedUtc
        // in the future counts as fresh.
        return (utcNow - storedUtc) < (isAccepted ? Acceptance : Refusal);
    }
}
