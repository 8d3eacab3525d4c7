#nullable enable

using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using System.Numerics;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Web.Core.BotScoring;

/// <summary>
/// The in memory state of the online bot score. It tracks fixed size state per client address, per client network
/// prefix (at three levels of aggregation) and per request fingerprint. All tables are bounded, shared between the
/// requests and lock free, so the measurement overhead and the memory usage are independent of the traffic and the
/// number of client addresses.
/// </summary>
public sealed class BotScoringState : IDisposable
{
    /// <summary>
    /// Built once and reused so that each lookup on the request path does not allocate a new
    /// delegate.
    /// </summary>
    private readonly Func<ulong, IpAddressEntry> createIpAddressEntry;

    private readonly Func<ulong, ClusterEntry> createClusterEntry;

    private readonly Timer? halvingTimer;

    private long sampleCounter;

    // The scoring reasons cached per bit.
    private readonly int[] weights;
    private readonly AsnDatabase asnDatabase;
    private readonly Func<IPAddress, string>? crawlerLookup;
    private readonly BoundedTable<IpAddressEntry> ipAddresses;
    private readonly BoundedTable<ClusterEntry> clustersL1;
    private readonly BoundedTable<ClusterEntry> clustersL2;
    private readonly BoundedTable<ClusterEntry> clustersL3;
    private readonly CountMinSketch fingerprints;
    private readonly long startedTimestamp;

    /// <summary>
    /// Constructs the state and loads the ASN database.
    /// </summary>
    /// <param name="owner"> The owning global state of the ASN database. </param>
    /// <param name="executionOptions"> The execution options of the host. </param>
    /// <param name="config"> The configuration, captured at construction. </param>
    /// <param name="crawlerLookup">
    /// The function to determine whether a client address is a known (search engine) crawler, <c>null</c> for
    /// none.
    /// </param>
    public BotScoringState(
        GlobalState owner,
        ExecutionOptions executionOptions,
        BotScoringConfig config,
        Func<IPAddress, string>? crawlerLookup
    )
    {
        Config = config;
        // Built once from the configuration, so later changes to the weights are not picked up by
        // this instance.
        weights = BotScoringReasons.BuildWeights(
            config.Weights);
        this.crawlerLookup = crawlerLookup;

        asnDatabase = new AsnDatabase(
            owner,
            executionOptions,
            config);

        ipAddresses = new BoundedTable<IpAddressEntry>(
            config.MaxTrackedIpAddresses);

        clustersL1 = new BoundedTable<ClusterEntry>(
            config.MaxTrackedClusters);

        clustersL2 = new BoundedTable<ClusterEntry>(
            config.MaxTrackedClusters);

        clustersL3 = new BoundedTable<ClusterEntry>(
            config.MaxTrackedClusters);

        fingerprints = new CountMinSketch(
            config.CountMinWidth,
            config.CountMinDepth);

        startedTimestamp = Stopwatch.GetTimestamp();

        // Clamped to the same range as HyperLogLog uses, so the value each entry receives matches
        // the estimate of the memory usage.
        int precision = Math.Clamp(
            config.HyperLogLogPrecision,
            4,
            14);

        double alpha = Math.Clamp(
            config.EwmaAlpha,
            0.001,
            1.0);

        createIpAddressEntry = b => new IpAddressEntry(
            b);

        createClusterEntry = kb => new ClusterEntry(
            kb,
            precision,
            alpha);

        // A half life of zero or less turns the decay off, and the fingerprint counts then only
        // grow.
        if (config.CountMinHalfLifeHours > 0)
        {
            TimeSpan interval = TimeSpan.FromHours(
                config.CountMinHalfLifeHours);

            // The callback runs on a thread pool thread at the same time as additions, so a count
            // may miss an increment or a halving, which the sketch tolerates.
            halvingTimer = new Timer(
                _ => fingerprints.Halve(),
                null,
                interval,
                interval);
        }

        // The estimate is evaluated twice, once for the message and once as the value logged, and
        // both come from the same configuration.
        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"The bot score observes every request, using at most about {EstimateMaximumBytes() / 1024 / 1024:N0} MB for {ipAddresses.Capacity:N0} client addresses and {clustersL1.Capacity:N0} clusters per level; ASN database {(asnDatabase.IsLoaded ? "loaded" : "absent")}.",
            "itgenbsc004",
            LoggingLevel.Debug,
            null,
            null,
            null,
            EstimateMaximumBytes());
    }

    public BotScoringConfig Config { get; }

    /// <summary>
    /// The scoring reasons per bit, without the base of the country.
    /// </summary>
    public int[] Weights => weights;

    /// <summary>
    /// The ASN database.
    /// </summary>
    public AsnDatabase Asn => asnDatabase;

    /// <summary>
    /// The function to determine whether a client address is a known crawler, <c>null</c> for none.
    /// </summary>
    public Func<IPAddress, string>? CrawlerLookup => crawlerLookup;

    /// <summary>
    /// The sink for the sampled score records, <c>null</c> for none.
    /// </summary>
    public Action<BotScoringRecord>? Observer { get; set; }

    /// <summary>
    /// Observes a failure in the scoring which was swallowed because the scoring may never disturb a user facing
    /// response.
    /// </summary>
    public Action<Exception>? FailureObserver { get; set; }

    /// <summary>
    /// The tracked client addresses.
    /// </summary>
    public BoundedTable<IpAddressEntry> IpAddresses => ipAddresses;

    /// <summary>
    /// The tracked network prefixes of level 1.
    /// </summary>
    public BoundedTable<ClusterEntry> ClustersL1 => clustersL1;

    /// <summary>
    /// The tracked network prefixes of level 2.
    /// </summary>
    public BoundedTable<ClusterEntry> ClustersL2 => clustersL2;

    /// <summary>
    /// The tracked network prefixes of level 3.
    /// </summary>
    public BoundedTable<ClusterEntry> ClustersL3 => clustersL3;

    /// <summary>
    /// The request fingerprints, a fixed size summary of their counts.
    /// </summary>
    public CountMinSketch Fingerprints => fingerprints;

    /// <summary>
    /// The request counters over all clients.
    /// </summary>
    public WindowCounters Total { get; } = new WindowCounters();

    /// <summary>
    /// The timestamp, by <see cref="System.Diagnostics.Stopwatch.GetTimestamp" />, at which the state was
    /// constructed.
    /// </summary>
    public long StartedTimestamp => startedTimestamp;

    /// <summary>
    /// Gets whether the warming up, without actions, has completed.
    /// </summary>
    public bool IsWarmedUp => Stopwatch.GetElapsedTime(
            StartedTimestamp)
        .TotalMinutes >= Config.WarmUpMinutes;

    /// <summary>
    /// Takes a sample by the diagnostic sampling rate.
    /// </summary>
    /// <returns> <c>true</c> when the current request is taken, otherwise <c>false</c>. </returns>
    public bool TakeDiagnosticSample()
    {
        int rate = Config.DiagnosticSampleOneIn;

        // A rate of zero or less disables sampling; otherwise every rate-th call across all
        // threads is taken, for example 100 takes calls 100, 200 and so on.
        return rate > 0
               && Interlocked.Increment(
                      ref sampleCounter) %
               rate
               == 0;
    }

    /// <summary>
    /// Gets the state of a client address, created and enriched with the ASN ownership and the crawler when
    /// missing.
    /// </summary>
    /// <param name="ipAddress"> The client address. </param>
    /// <param name="nowTicks">
    /// The timestamp by <see cref="System.Diagnostics.Stopwatch.GetTimestamp" />.
    /// </param>
    public IpAddressEntry GetIpAddress(
        IPAddress ipAddress,
        long nowTicks
    )
    {
        ulong key = ComputeKey(
            ipAddress);

        IpAddressEntry entry = IpAddresses.GetOrAdd(
            key,
            nowTicks,
            createIpAddressEntry,
            out bool created);

        // Only the thread that created the entry enriches it, so the ASN lookup and the crawler
        // lookup run once per entry while it stays in the table.
        if (created)
        {
            entry.Asn = Asn.Lookup(
                ipAddress);

            Func<IPAddress, string>? lookup = CrawlerLookup;

            if (lookup != null)
            {
                // The lookup is performed off the request path.
                _ = Task.Run(
                    () =>
                    {
                        // Failures are logged and swallowed because an exception in a fire and
                        // forget task would otherwise go unobserved.
                        try
                        {
                            entry.Crawler = lookup(
                                ipAddress);
                        }
                        catch (Exception exception)
                        {
                            GlobalState state = GlobalState.ForMethod(
                                "BotScoringState.GetIpAddress");

                            DraritixTrace.WriteLine(
                                state,
                                AspNetCoreHelper.GetDefaultExecutionOptions(
                                    state,
                                    null,
                                    "GetIpAddress"),
                                $"The crawler lists could not be consulted for the bot score: {exception.Message}",
                                "itgenbsc008",
                                LoggingLevel.Warning);
                        }
                    });
            }
        }

        return entry;
    }

    public ClusterEntry GetCluster(
        BoundedTable<ClusterEntry> table,
        ulong key,
        long nowTicks
    )
    {
        // Whether the entry was created is ignored because cluster entries need no enrichment.
        return table.GetOrAdd(
            key,
            nowTicks,
            createClusterEntry,
            out _);
    }

    /// <summary>
    /// Estimates the dominant memory usage with the configured capacities.
    /// </summary>
    public long EstimateMaximumBytes()
    {
        return EstimateMaximumBytes(
            Config);
    }

    /// <summary>
    /// Estimates the dominant memory usage with the supplied capacities.
    /// </summary>
    public static long EstimateMaximumBytes(
        BotScoringConfig config
    )
    {
        // Repeats the clamping and rounding of BoundedTable and CountMinSketch, so the estimate
        // only stays right while those rules match.
        nuint ipAddressCapacity = BitOperations.RoundUpToPowerOf2(
            (uint)Math.Clamp(
                config.MaxTrackedIpAddresses,
                16,
                16_777_216));

        long clusterCapacity = BitOperations.RoundUpToPowerOf2(
            (uint)Math.Clamp(
                config.MaxTrackedClusters,
                16,
                16_777_216));

        // Counts one byte per register, for example 4096 bytes at precision 12.
        long registerBytes = 1L << Math.Clamp(
            config.HyperLogLogPrecision,
            4,
            14);

        // With a width of 1000 and a depth of 4 this is 1024 * 4 * 4 = 16384 bytes.
        long sketchBytes = BitOperations.RoundUpToPowerOf2(
                (uint)Math.Clamp(
                    config.CountMinWidth,
                    64,
                    16_777_216)) *
            Math.Clamp(
                config.CountMinDepth,
                2,
                8) *
            sizeof(int);

        // The tables with their entry objects and register vectors, and the sketch.
        return ( long ) ipAddressCapacity *
               (400L + IntPtr.Size) +
               3L *
               clusterCapacity *
               (400L + registerBytes + IntPtr.Size) +
               sketchBytes;
    }

    /// <summary>
    /// Computes the key of a client address, with IPv4 addresses mapped to IPv6 treated as IPv4.
    /// </summary>
    internal static ulong ComputeKey(
        IPAddress ipAddress
    )
    {
        // Maps IPv4 addresses written as IPv6 to IPv4, so that both forms of one client share a
        // key.
        IPAddress address = ipAddress.IsIPv4MappedToIPv6
            ? ipAddress.MapToIPv4()
            : ipAddress;

        Span<byte> bytes = stackalloc byte[16];

        if (!address.TryWriteBytes(
                bytes,
                out int length))
        {
            // An address that cannot be written hashes to the seed alone, so all such addresses
            // share one key.
            length = 0;
        }

        ulong hash = RequestSignals.SeedAccumulator;

        for (int i = 0; i < length; i++)
        {
            // FNV-1a over the address bytes; an IPv4 address hashes 4 bytes and an IPv6 address
            // 16.
            hash = (hash ^ bytes[i]) * 1099511628211ul;
        }

        return hash;
    }

    public void Dispose()
    {
        halvingTimer?.Dispose();
        // The timer is disposed first so that no halving runs while the rest of the state is torn
        // down.
        Asn.Dispose();
    }
}
