using System;
using System.Numerics;
using System.Threading;

namespace Draritix.Web.Core.BotScoring;

/// <summary>
/// Rolling 10-second buckets of what one client did. The minimum the behavioural
/// rules need - request count, page versus asset, 4xx, unique paths - and nothing
/// else. Actions and navigations belong to the separate action pipeline; counting
/// them here as well would only create a second source of truth.
///
/// One instance per client, shared by every request that client makes, so the
/// counters are Interlocked and the record path is allocation-free. A contended
/// CAS loop would be the cost we are trying to avoid by sharding, not introducing.
///
/// Why buckets rather than a deque of timestamps: the deque is exact, but every
/// request enqueues and the tail has to forget expired entries one at a time -
/// under sustained load that is the allocation profile being avoided. Buckets
/// discard whole seconds in O(1) and bound memory per client regardless of QPS.
/// 10 s buckets over 60 s is good enough here because the thresholding is coarse;
/// a 1-second window would need 10x the buckets for no gain.
/// </summary>
public sealed class WindowCounters
{
    /// <summary>
    /// Every clock value is divided by this, so a change alters both the bucket width and what
    /// Seconds means in a snapshot.
    /// </summary>
    public const int BUCKET_SECONDS = 10;
    /// <summary>
    /// 60 / 10 = 6 slots. BUCKET_SECONDS must divide 60, or the window stops being exactly one
    /// minute.
    /// </summary>
    const int BUCKETS = 60 / BUCKET_SECONDS;

    // The second each bucket currently holds. Checked before use so a quiet
    // client's last buckets read as empty instead of as week-old data.
    readonly long[] slotSecond = new long[BUCKETS];
    readonly int[] requests = new int[BUCKETS];
    readonly int[] pages = new int[BUCKETS];
    readonly int[] assets = new int[BUCKETS];
    readonly int[] status4xx = new int[BUCKETS];
    readonly int[] withCookie = new int[BUCKETS];
    readonly long[] pathBits = new long[BUCKETS];

    /// <summary>
    /// Raised when a bucket is taken over for a new 10-second period: once for the
    /// most recent closed period with its request count, then once with 0 for every
    /// period skipped since, so the autocorrelation sees dormant runs instead of
    /// assuming a steady rhythm.
    /// </summary>
    public Action<WindowCounters, int>? OnPeriodEnded { get; set; }

    /// <param name="nowSeconds">Monotonic clock, whole seconds. Callers must not mix units across calls.</param>
    /// <param name="pathHash">Stable hash of the request path, supplied by the caller so this class stays ignorant of strings.</param>
    public void Record(long nowSeconds, RequestResourceKind kind, bool is4xx, bool hasCookie, ulong pathHash)
    {
        // Despite the name, this is a bucket number, not a second: nowSeconds 125 gives bucket 12
        // and slot 12 % 6 = 0.
        var second = nowSeconds / BUCKET_SECONDS;
        var slot = (int)(second % BUCKETS);

        var currentSecond = Volatile.Read(in slotSecond[slot]);
        // Only the thread whose CAS installs the new bucket number resets the counters, so a slot
        // is cleared at most once per period.
        if (currentSecond != second && Interlocked.CompareExchange(ref slotSecond[slot], second, currentSecond) == currentSecond)
        {
            // We won the starter of this slot - discard its old contents.
            // A lost race against a reader is harmless: the worst outcome is one
            // stale bucket in an aggregate that averages over a minute anyway.
            ClosePeriods(second, currentSecond);
            Volatile.Write(ref requests[slot], 0);
            Volatile.Write(ref pages[slot], 0);
            Volatile.Write(ref assets[slot], 0);
            Volatile.Write(ref status4xx[slot], 0);
            Volatile.Write(ref withCookie[slot], 0);
            Volatile.Write(ref pathBits[slot], 0);
        }

        // Every request counts toward requests, but only Asset and Page kinds feed their own
        // counters, so pages + assets can be less than requests.
        Interlocked.Increment(ref requests[slot]);
        if (kind == RequestResourceKind.Asset)
        {
            Interlocked.Increment(ref assets[slot]);
        }
        else if (kind == RequestResourceKind.Page)
        {
            Interlocked.Increment(ref pages[slot]);
        }

        if (is4xx)
        {
            Interlocked.Increment(ref status4xx[slot]);
        }

        if (hasCookie)
        {
            Interlocked.Increment(ref withCookie[slot]);
        }

        // Unique-path estimate is the OR of per-bucket bitmaps rather than the sum
        // of per-bucket distinct counts, so a path visited in three different
        // buckets is counted once - that is the point of the feature.
        Interlocked.Or(ref pathBits[slot], 1L << (int)(HyperLogLog.Mix(pathHash) & 63));
    }

    /// <summary>
    /// Behaviour over the last ~10 seconds, with the previous bucket weighted by
    /// how much of it still falls inside that span.
    /// </summary>
    /// <param name="nowSeconds">Whole seconds, the bucket clock.</param>
    /// <param name="nowFraction">
    /// Sub-second position within the current second, 0..1. Optional: when
    /// omitted, the position is taken at the start of the current second.
    /// </param>
    public WindowSnapshot Last10Seconds(long nowSeconds, double nowFraction = 0.0)
    {
        var second = nowSeconds / BUCKET_SECONDS;
        // Example: nowSeconds 123 with fraction 0.5 gives position (3 + 0.5) / 10 = 0.35, so the
        // previous bucket is weighted 0.65.
        var position = ((nowSeconds % BUCKET_SECONDS) + nowFraction) / BUCKET_SECONDS;   // how far into the current bucket
        var previousWeight = Math.Max(0.0, 1.0 - position);

        var currentSlot = (int)(second % BUCKETS);
        // Adding BUCKETS before subtracting 1 keeps the result non-negative: for bucket 12, (12 +
        // 5) % 6 = 5.
        var previousSlot = (int)((second + BUCKETS - 1) % BUCKETS);
        // A slot counts only if it holds exactly the expected bucket. Otherwise it is read as
        // empty, which keeps leftovers from a quiet client out of the sum.
        var currentIsFresh = Volatile.Read(in slotSecond[currentSlot]) == second;
        var previousIsFresh = Volatile.Read(in slotSecond[previousSlot]) == second - 1;

        // Requests stay fractional, while the other counts truncate their weighted share: 7 pages
        // at weight 0.65 gives 4.55, which becomes 4.
        double requests = (currentIsFresh ? Volatile.Read(in this.requests[currentSlot]) : 0)
            + (previousIsFresh ? previousWeight * Volatile.Read(in this.requests[previousSlot]) : 0);
        int pages = (currentIsFresh ? Volatile.Read(in this.pages[currentSlot]) : 0)
            + (previousIsFresh ? (int)(previousWeight * Volatile.Read(in this.pages[previousSlot])) : 0);
        int assets = (currentIsFresh ? Volatile.Read(in this.assets[currentSlot]) : 0)
            + (previousIsFresh ? (int)(previousWeight * Volatile.Read(in this.assets[previousSlot])) : 0);
        int status4xx = (currentIsFresh ? Volatile.Read(in this.status4xx[currentSlot]) : 0)
            + (previousIsFresh ? (int)(previousWeight * Volatile.Read(in this.status4xx[previousSlot])) : 0);
        int withCookie = (currentIsFresh ? Volatile.Read(in this.withCookie[currentSlot]) : 0)
            + (previousIsFresh ? (int)(previousWeight * Volatile.Read(in this.withCookie[previousSlot])) : 0);
        // Path bitmaps are OR'd without weighting, because a bit cannot be partially present.
        long pathBits = (currentIsFresh ? Volatile.Read(in this.pathBits[currentSlot]) : 0L)
            | (previousIsFresh ? Volatile.Read(in this.pathBits[previousSlot]) : 0L);

        // Seconds is fixed at 10 here, so RequestsPerSecond is the blended count divided by 10.
        return new WindowSnapshot(requests, pages, assets, status4xx, withCookie, UniquePaths(pathBits), BUCKET_SECONDS);
    }

    /// <summary>Whole-window totals over the last minute, for the aggregate rules only.</summary>
    public WindowSnapshot Last60Seconds(long nowSeconds)
    {
        var currentSecond = nowSeconds / BUCKET_SECONDS;
        long requests = 0, pages = 0, assets = 0, status4xx = 0, withCookie = 0, bits = 0;

        for (var slot = 0; slot < BUCKETS; slot++)
        {
            var second = Volatile.Read(in slotSecond[slot]);
            // A slot qualifies when its bucket is among the six ending at the current one: for
            // bucket 12, buckets 7 through 12.
            if (second > currentSecond - BUCKETS && second <= currentSecond)
            {
                requests += Volatile.Read(in this.requests[slot]);
                pages += Volatile.Read(in this.pages[slot]);
                assets += Volatile.Read(in this.assets[slot]);
                status4xx += Volatile.Read(in this.status4xx[slot]);
                withCookie += Volatile.Read(in this.withCookie[slot]);
                bits |= Volatile.Read(in pathBits[slot]);
            }
        }

        // The sums are gathered in longs and then narrowed to int for the snapshot. Seconds is 60.
        return new WindowSnapshot(requests, (int)pages, (int)assets, (int)status4xx, (int)withCookie, UniquePaths(bits), BUCKETS * BUCKET_SECONDS);
    }

    /// <summary>
    /// Requests in the bucket just before the current one, which by this point is
    /// fully closed. The periodicity autocorrelation reads exactly this, because
    /// only closed buckets are stable enough to correlate against.
    /// </summary>
    public int PreviousPeriodRequests(long nowSeconds)
    {
        // nowSeconds 125 gives previous bucket 11, which lives in slot 11 % 6 = 5.
        var previousSecond = nowSeconds / BUCKET_SECONDS - 1;
        var slot = (int)(previousSecond % BUCKETS);
        // If the slot holds another bucket, 0 is reported, so a dormant client reads as idle
        // rather than repeating an old count.
        return Volatile.Read(in slotSecond[slot]) == previousSecond ? Volatile.Read(in requests[slot]) : 0;
    }

    void ClosePeriods(long newSecond, long replacedSecond)
    {
        // The handler is copied to a local so a concurrent reassignment cannot null it between the
        // check and the calls.
        var callback = OnPeriodEnded;
        if (callback is null)
        {
            return;
        }

        // Report the last closed period, then the empty ones between it and the
        // new one: skipping them would hide the dormant runs.
        var lastClosedSecond = 0L;
        // -1 means no stored bucket is older than the new one, and in that case nothing is
        // reported. Only stored values above 0 can be chosen.
        var lastClosedSlot = -1;
        for (var slot = 0; slot < BUCKETS; slot++)
        {
            var storedSecond = slot == (int)(newSecond % BUCKETS) ? replacedSecond : Volatile.Read(in slotSecond[slot]);
            if (storedSecond < newSecond && storedSecond > lastClosedSecond)
            {
                lastClosedSecond = storedSecond;
                lastClosedSlot = slot;
            }
        }

        if (lastClosedSlot < 0)
        {
            return;
        }

        // Example: last closed bucket 10, new bucket 14: the handler gets 10's count, then 0 for
        // buckets 11, 12 and 13. The zeros stop before lastClosed + 6, so at most five are
        // reported.
        callback(this, Volatile.Read(in requests[lastClosedSlot]));

        // Gaps: every period between the last closed one and the new one, capped at one window.
        for (var missed = lastClosedSecond + 1; missed < newSecond && missed < lastClosedSecond + BUCKETS; missed++)
        {
            callback(this, 0);
        }
    }

    internal static int UniquePaths(long bits)
    {
        // Linear counting over 64 bits: 32 bits set gives -64 × ln(32/64) ≈ 44.
        int set = BitOperations.PopCount(unchecked((ulong)bits));
        if (set == 0)
        {
            return 0;
        }

        // With all 64 bits set, the logarithm would be ln 0, so a fixed ceiling of 250 is returned
        // instead.
        if (set >= 64)
        {
            return 250;   // Saturated: far past any threshold, so the exact value stops mattering.
        }

        // Linear counting: n = -m * ln((m - set) / m).
        return (int)Math.Round(-64.0 * Math.Log((64.0 - set) / 64.0));
    }
}
