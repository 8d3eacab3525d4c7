using System;
using System.Collections.Frozen;
using System.Threading;
namespace Draritix.Web.Core.BotScoring;

/// <summary>
/// An IP address tracking entry: its window counters.
/// </summary>
public sealed class IpAddressEntry : BoundedTableEntry
{
    private readonly WindowCounters window = new();
    private AsnInfo asn = AsnInfo.Unknown;
    private string? crawler;

    public IpAddressEntry(ulong key) : base(key)
    {
    }

    public WindowCounters Window => window;

    /// <summary>
    /// The last resolved network of the address, replaced atomically.
    /// </summary>
    public AsnInfo Asn
    {
        // Volatile access lets readers on other threads see a whole newly published value without
        // taking a lock.
        get => Volatile.Read(ref asn);
        internal set => Volatile.Write(ref asn, value);
    }

    /// <summary>
    /// The last verified crawler claim of this address, else null.
    /// </summary>
    public string? Crawler
    {
        get => Volatile.Read(ref crawler);
        internal set => Volatile.Write(ref crawler, value);
    }
}

/// <summary>
/// A cluster tracking entry: its window counters, its unique source IPs and the
/// personal adaptive baseline of its period count, updated atomically per period roll.
/// </summary>
public sealed class ClusterEntry : BoundedTableEntry
{
    private readonly WindowCounters window = new();
    private readonly HyperLogLog uniqueIps;
    private long baselineBits;

    // the cached unique ip count of the current second
    private long ipCountAtTick = long.MinValue;
    private long ipCount;

    public ClusterEntry(ulong key, int hyperLogLogPrecision, double ewmaAlpha) : base(key)
    {
        uniqueIps = new HyperLogLog(hyperLogLogPrecision);

        // The baseline moves once per ended period of the window; the completed argument is not
        // used.
        Window.OnPeriodEnded = (completed, period) => UpdateBaseline(period, ewmaAlpha);
    }

    public WindowCounters Window => window;

    /// <summary>
    /// The unique source IP counter of this cluster.
    /// </summary>
    public HyperLogLog UniqueIps => uniqueIps;

    /// <summary>
    /// The personal rolling average of the period count, NaN until established.
    /// </summary>
    public double Baseline
    {
        get
        {
            var bits = Interlocked.Read(ref baselineBits);

            // Zero bits mean no baseline yet; UpdateBaseline never stores 0.0, whose bits are also
            // zero, so this sentinel stays unambiguous.
            return bits == 0 ? double.NaN : BitConverter.Int64BitsToDouble(bits);
        }
    }

    /// <summary>
    /// The unique source IPs of this cluster, estimated at most once per second.
    /// </summary>
    public long GetUniqueIps(long nowSeconds)
    {
        // Two threads in a new second may both estimate; both results are valid, so only some work
        // is repeated.
        if (Interlocked.Read(ref ipCountAtTick) != nowSeconds)
        {
            // The count is stored before the tick, so a reader that sees the new tick also finds
            // this second's count.
            Interlocked.Exchange(ref ipCount, UniqueIps.Estimate());
            Interlocked.Exchange(ref ipCountAtTick, nowSeconds);
        }

        return Interlocked.Read(ref ipCount);
    }

    private void UpdateBaseline(int period, double alpha)
    {
        // a stale roll racing the fresh one only drops an update, acceptable for an average
        var bits = Interlocked.Read(ref baselineBits);
        // The first period seeds the average with its own count, so the baseline starts at the
        // first observed value instead of zero.
        var current = bits == 0 ? period : BitConverter.Int64BitsToDouble(bits);
        // Exponential moving average, eg alpha 0.2, period 50 and current 30 give 0.2*50 + 0.8*30
        // = 34.
        var updated = (alpha * period) + ((1 - alpha) * current);

        // Results at or below zero are stored as 1e-09, so a quiet cluster keeps an established,
        // tiny positive baseline instead of falling back to the NaN sentinel.
        Interlocked.Exchange(ref baselineBits, BitConverter.DoubleToInt64Bits(updated <= 0 ? 1e-09 : updated));
    }
}
