using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.Tracing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;

namespace Draritix.Web.Core.Monitoring;

/// <summary>
/// Keeps a server's recent resource usage in memory, sampled every fifteen seconds.
/// </summary>
/// <remarks>
/// <para>
/// Each sample reads the process's CPU time, working set and I/O counters, the socket byte
/// counters, the garbage collector's and thread pool's statistics and, when running in a
/// cgroup v2 container, its throttling and memory events. The raw readings cover a little
/// over a quarter of an hour; per-minute and per-hour maxima extend the history to about a
/// day and a month. Nothing is written to disk, so the history lasts as long as the process.
/// </para>
/// <para>
/// Alongside these, the collector subscribes to <c>AppDomain.FirstChanceException</c>
/// and counts exceptions by <c>Type.FullName</c>. Distinct types are capped at 100
/// entries; any additions beyond that fold into "(other)" so a misbehaving caller that
/// produces unique types per request can't blow up the memory footprint. The totals
/// are available through <see cref="ExceptionTypes"/> and <see cref="ExceptionsSinceStart"/>.
/// </para>
/// </remarks>
public static partial class ProcessResourceHistory
{
  /// <summary>
  /// Seconds between samples.
  /// </summary>
  public const int INTERVAL_SECONDS = 15;

  /// <summary>
  /// Raw readings kept, a little over a quarter of an hour at one per interval.
  /// </summary>
  private const int raw_capacity = 66;

  /// <summary>
  /// Minute samples kept, a little over 24 hours.
  /// </summary>
  private const int minute_capacity = 1456;

  /// <summary>
  /// Hour samples kept, a little over 30 days.
  /// </summary>
  private const int hour_capacity = 727;

  /// <summary>
  /// Distinct exception types counted before the rest fold into "(other)".
  /// </summary>
  private const int max_exception_types = 100;

  private const string CPU_STAT_PATH = "/sys/fs/cgroup/cpu.stat";

  private const string MEMORY_EVENTS_PATH = "/sys/fs/cgroup/memory.events";

  /// <summary>
  /// The timespans the page can denote itself over.
  /// </summary>
  public static readonly IReadOnlyList<Horizon> Horizons = new[]
  {
    new Horizon("15m", TimeSpan.FromMinutes(15), TimeSpan.FromSeconds(15)),
    new Horizon("1h",  TimeSpan.FromHours(1),   TimeSpan.FromMinutes(1)),
    new Horizon("24h", TimeSpan.FromHours(24),  TimeSpan.FromMinutes(15)),
    new Horizon("7d",  TimeSpan.FromDays(7),    TimeSpan.FromHours(1)),
    new Horizon("30d", TimeSpan.FromDays(30),   TimeSpan.FromHours(6)),
  };

  private static readonly List<SeriesSample> recentMinute = new (minute_capacity + 1);

  private static readonly List<SeriesSample> recentHour = new (hour_capacity + 1);

  private static readonly object @lock = new ();

  private static readonly LinkedList<Reading> recent = new ();

  private static readonly IReadOnlyDictionary<string, long> NO_HOST =
      new Dictionary<string, long>(StringComparer.Ordinal);

  private static readonly ConcurrentDictionary<string, long> exceptionTypes =
      new (StringComparer.Ordinal);

  /// <summary>
  /// Checked once at type load. Both files must exist for the container statistics to be read at
  /// all.
  /// </summary>
  private static readonly bool inCgroupV2 = File.Exists(CPU_STAT_PATH) && File.Exists(MEMORY_EVENTS_PATH);

  private static Reading? firstReading;

  private static Timer? timer;

  private static NetworkCounters? networkCounters;

  private static long exceptionCount;

  private static RuntimeMeters? meters;

  /// <summary>
  /// The horizon named by the request's "horizon" query parameter, or the first one when
  /// it is absent or unknown.
  /// </summary>
  public static Horizon HorizonOf(Microsoft.AspNetCore.Http.HttpContext? http)
  {
    // A missing parameter gives an empty string, which matches no code and so falls through to the
    // first horizon.
    var requested = http?.Request.Query["horizon"].ToString() ?? string.Empty;
    foreach (var horizon in Horizons)
    {
      if (horizon.Code == requested)
      {
        return horizon;
      }
    }
    return Horizons[0];
  }

  /// <summary>
  /// The memory the runtime considers available to the managed heap, in bytes.
  /// </summary>
  public static long HeapLimitBytes =>
      Math.Max(0, GC.GetGCMemoryInfo().TotalAvailableMemoryBytes);

  /// <summary>
  /// Whether the process runs under cgroup v2 with its CPU and memory statistics readable.
  /// </summary>
  public static bool InCgroupV2 => inCgroupV2;

  /// <summary>
  /// Exceptions thrown since the collector started, including those caught.
  /// </summary>
  public static long ExceptionsSinceStart => Interlocked.Read(ref exceptionCount);

  /// <summary>
  /// A timespan the chart is drawn over, together with the distance between two of its points.
  /// </summary>
  public sealed record Horizon(string Code, TimeSpan Length, TimeSpan Step);

  /// <summary>
  /// The values of one reading: the process's CPU time and I/O, the socket byte counters, and
  /// the runtime's counters and gauges the next reading subtracts from.
  /// </summary>
  internal readonly record struct Reading(
      DateTime AtUtc,
      TimeSpan Cpu,
      long? IoReadBytes,
      long? IoWriteBytes,
      long NetReceived,
      long NetSent,
      TimeSpan GcPause,
      long WorkingSetBytes,
      long ManagedHeapBytes)
  {
    public RuntimeCounters Counters { get; init; } = RuntimeCounters.Empty;
    public RuntimeGauges Gauges { get; init; }
    public IReadOnlyDictionary<string, long> HostConnections { get; init; } = NO_HOST;
  }

  /// <summary>
  /// One column of the series, as the page serialises it.
  /// </summary>
  public readonly record struct Point(
      DateTime AtUtc,
      decimal CpuPercent,
      decimal NetReceivedKibPerSecond,
      decimal NetSentKibPerSecond,
      decimal DiskReadKibPerSecond,
      decimal DiskWrittenKibPerSecond,
      decimal GcPausePercent,
      decimal WorkingSetMib,
      decimal ManagedHeapMib)
  {
    public RuntimePoint Runtime { get; init; } = RuntimePoint.Empty;
  }

  /// <summary>
  /// The runtime counters taken over between the two readings behind one column.
  /// </summary>
  public sealed record RuntimePoint
  {
    public RuntimePoint()
    {
      Hosts = new Dictionary<string, HostPoint>(StringComparer.Ordinal);
    }

    public decimal ThreadPoolThreads { get; init; }
    public decimal ThreadPoolQueue { get; init; }
    public decimal ThreadPoolCompletedPerSecond { get; init; }
    public decimal Gen0PerMinute { get; init; }
    public decimal Gen1PerMinute { get; init; }
    public decimal Gen2PerMinute { get; init; }
    public decimal AllocatedMibPerSecond { get; init; }
    public decimal Gen0Mib { get; init; }
    public decimal Gen1Mib { get; init; }
    public decimal Gen2Mib { get; init; }
    public decimal LargeObjectHeapMib { get; init; }
    public decimal PinnedObjectHeapMib { get; init; }
    public decimal FragmentedMib { get; init; }
    public decimal ExceptionsPerSecond { get; init; }
    public decimal LockContentionsPerSecond { get; init; }
    public decimal? ThrottledPercent { get; init; }
    public decimal? MemoryHighEvents { get; init; }
    public decimal? MemoryMaxEvents { get; init; }
    public decimal? OomKills { get; init; }
    public decimal Handles { get; init; }
    public decimal Threads { get; init; }
    public decimal KestrelActive { get; init; }
    public decimal KestrelQueued { get; init; }
    public decimal KestrelRejectedPerMinute { get; init; }
    public decimal TlsHandshakeMs { get; init; }
    public decimal HttpQueueMs { get; init; }
    public decimal DnsMs { get; init; }
    public IReadOnlyDictionary<string, HostPoint> Hosts { get; init; }

    /// <summary>
    /// A point without runtime counters.
    /// </summary>
    public static readonly RuntimePoint Empty = new ();

    /// <summary>
    /// Rates between two readings' counters, together with the gauges and open connections
    /// of the column.
    /// </summary>
    internal static RuntimePoint Between(
        RuntimeCounters before,
        RuntimeCounters after,
        double seconds,
        RuntimeGauges gauges,
        IReadOnlyDictionary<string, long> hostConnections)
    {
      var beforeMeters = before.Meters;
      var afterMeters = after.Meters;
      var hosts = new Dictionary<string, HostPoint>(StringComparer.Ordinal);
      // Covers every host that either reports meter values or has open connections, so a host with
      // connections but no requests still shows up.
      foreach (var host in afterMeters.Hosts.Keys.Concat(hostConnections.Keys).Distinct(StringComparer.Ordinal))
      {
        var afterHost = afterMeters.Hosts.TryGetValue(host, out var afterValue) ? afterValue : default;
        var beforeHost = beforeMeters.Hosts.TryGetValue(host, out var beforeValue) ? beforeValue : default;
        hosts[host] = new HostPoint(
            PerMinute(beforeHost.Requests, afterHost.Requests),
            AverageMs(beforeHost.Seconds, afterHost.Seconds, beforeHost.Requests, afterHost.Requests),
            hostConnections.TryGetValue(host, out var open) ? open : 0);
      }
      return new RuntimePoint
      {
        ThreadPoolThreads = gauges.ThreadPoolThreads,
        ThreadPoolQueue = gauges.ThreadPoolQueue,
        ThreadPoolCompletedPerSecond = PerSecond(before.ThreadPoolCompleted, after.ThreadPoolCompleted),
        Gen0PerMinute = PerMinute(before.Gen0Collections, after.Gen0Collections),
        Gen1PerMinute = PerMinute(before.Gen1Collections, after.Gen1Collections),
        Gen2PerMinute = PerMinute(before.Gen2Collections, after.Gen2Collections),
        AllocatedMibPerSecond = (decimal)Math.Round(Math.Max(0L, after.AllocatedBytes - before.AllocatedBytes) / 1024d / 1024d / seconds, 2),
        Gen0Mib = MibOf(gauges.Gen0Bytes),
        Gen1Mib = MibOf(gauges.Gen1Bytes),
        Gen2Mib = MibOf(gauges.Gen2Bytes),
        LargeObjectHeapMib = MibOf(gauges.LargeObjectHeapBytes),
        PinnedObjectHeapMib = MibOf(gauges.PinnedObjectHeapBytes),
        FragmentedMib = MibOf(gauges.FragmentedBytes),
        ExceptionsPerSecond = PerSecond(before.Exceptions, after.Exceptions),
        LockContentionsPerSecond = PerSecond(before.LockContentions, after.LockContentions),
        ThrottledPercent = before.ThrottledMicroseconds.HasValue && after.ThrottledMicroseconds.HasValue
            ? (decimal)Math.Round(Math.Clamp(Math.Max(0L, after.ThrottledMicroseconds.Value - before.ThrottledMicroseconds.Value) / 1e6 / seconds * 100, 0, 100), 1)
            : null,
        MemoryHighEvents = Increase(before.MemoryHighEvents, after.MemoryHighEvents),
        MemoryMaxEvents = Increase(before.MemoryMaxEvents, after.MemoryMaxEvents),
        OomKills = Increase(before.OomKills, after.OomKills),
        Handles = gauges.Handles,
        Threads = gauges.Threads,
        KestrelActive = gauges.KestrelActive,
        KestrelQueued = gauges.KestrelQueued,
        KestrelRejectedPerMinute = PerMinute(beforeMeters.KestrelRejected, afterMeters.KestrelRejected),
        TlsHandshakeMs = AverageMs(beforeMeters.TlsHandshakeSeconds, afterMeters.TlsHandshakeSeconds, beforeMeters.TlsHandshakes, afterMeters.TlsHandshakes),
        HttpQueueMs = AverageMs(beforeMeters.HttpQueueSeconds, afterMeters.HttpQueueSeconds, beforeMeters.HttpQueued, afterMeters.HttpQueued),
        DnsMs = AverageMs(beforeMeters.DnsSeconds, afterMeters.DnsSeconds, beforeMeters.DnsLookups, afterMeters.DnsLookups),
        Hosts = hosts,
      };

      decimal PerSecond(long first, long last)
      {
        return (decimal)Math.Round(Math.Max(0L, last - first) / seconds, 2);
      }

      decimal PerMinute(long first, long last)
      {
        return (decimal)Math.Round(Math.Max(0L, last - first) * 60d / seconds, 2);
      }

      static decimal AverageMs(double firstSum, double lastSum, long firstCount, long lastCount)
      {
        // When no events happened in the span, the average is 0 rather than a division by zero.
        if (lastCount - firstCount > 0)
        {
          return (decimal)Math.Round((lastSum - firstSum) * 1000d / (lastCount - firstCount), 1);
        }
        return 0;
      }

      // Container event counts are null whenever either reading lacks them, so "no data" stays
      // distinct from "no events".
      static decimal? Increase(long? first, long? last)
      {
        if (first.HasValue && last.HasValue)
        {
          return Math.Max(0L, last.Value - first.Value);
        }
        return null;
      }
    }
  }

  /// <summary>
  /// One host's request rate, average duration and open connections in one column.
  /// </summary>
  public readonly record struct HostPoint(
      decimal RequestsPerMinute,
      decimal AverageMs,
      decimal OpenConnections);

  /// <summary>
  /// The points of the first horizon.
  /// </summary>
  public static IReadOnlyList<Point> Series()
  {
    return Series(Horizons[0]);
  }

  /// <summary>
  /// The points of the chart over the given horizon.
  /// </summary>
  /// <param name="horizon">how far back the series reaches</param>
  public static IReadOnlyList<Point> Series(Horizon horizon)
  {
    Start();
    var now = DateTime.UtcNow;
    var points = new List<Point>();
    lock (@lock)
    {
      // Steps below a minute are drawn from the raw readings, one point per consecutive pair.
      // Longer steps use the per-minute or per-hour samples, choosing hours once the step reaches
      // an hour.
      if (horizon.Step < TimeSpan.FromMinutes(1))
      {
        var since = now - horizon.Length;
        Reading? before = null;
        foreach (var reading in recent)
        {
          // The first reading has nothing to take a difference from, so it gives no point of its
          // own; it only starts the next pair.
          if (before is not null && reading.AtUtc > since)
          {
            points.Add(PointBetween(reading.AtUtc, before.Value, reading, reading.WorkingSetBytes, reading.ManagedHeapBytes, reading.Gauges, reading.HostConnections));
          }
          before = reading;
        }
        return points;
      }
      return SamplingPoints(horizon, horizon.Step >= TimeSpan.FromHours(1)
          ? recentHour
          : recentMinute, firstReading, now);
    }
  }

  /// <summary>
  /// Shows a timespan from its own samples, each point standing for one step.
  /// </summary>
  /// <param name="source">one sample at a time, in time</param>
  /// <param name="first">the reading to start from when no sample precedes the timespan</param>
  /// <param name="now">the moment the timespan reaches back from</param>
  internal static List<Point> SamplingPoints(
      Horizon horizon,
      IReadOnlyList<SeriesSample> source,
      Reading? first,
      DateTime now)
  {
    var points = new List<Point>();
    var step = horizon.Step.Ticks;
    // Columns are aligned to whole steps ending with the step that holds now: with a one-hour step
    // at 14:37 the last column starts at 14:00, and a 7d horizon then starts 167 steps earlier, so
    // it gets 168 columns.
    var through = now.Ticks - now.Ticks % step;
    var since = through - horizon.Length.Ticks + step;
    var firstEdge = 0;
    for (var at = since; at <= through; at += step)
    {
      while (firstEdge < source.Count && source[firstEdge].AtUtc < at)
      {
        firstEdge++;
      }
      // The rate of a column runs from the last sample before it, so the first column still gets a
      // rate; before any sample precedes it, the very first reading stands in.
      var before = firstEdge > 0 ? source[firstEdge - 1].Reading : first;
      long workingSet = 0;
      long managedHeap = 0;
      var gauges = default(RuntimeGauges);
      var hosts = new Dictionary<string, long>(StringComparer.Ordinal);
      Reading? after = null;
      while (firstEdge < source.Count && source[firstEdge].AtUtc < at + step)
      {
        var sample = source[firstEdge];
        after = sample.Reading;
        workingSet = Math.Max(workingSet, sample.WorkingSetBytes);
        managedHeap = Math.Max(managedHeap, sample.ManagedHeapBytes);
        gauges = RuntimeGauges.Maximum(gauges, sample.Gauges);
        MaximumByHost(hosts, sample.Host);
        firstEdge++;
      }
      // A column gets a point only when it has a reading of its own that is later than its
      // starting reading. Columns without samples are left out rather than drawn as zero.
      if (before is not null && after is not null && after.Value.AtUtc > before.Value.AtUtc)
      {
        points.Add(PointBetween(new DateTime(at, DateTimeKind.Utc), before.Value, after.Value, workingSet, managedHeap, gauges, hosts));
      }
    }
    return points;
  }

  /// <summary>
  /// The point at a moment from the difference between two readings.
  /// </summary>
  private static Point PointBetween(
      DateTime at,
      Reading before,
      Reading after,
      long workingSet,
      long managedHeap,
      RuntimeGauges gauges,
      IReadOnlyDictionary<string, long> hosts)
  {
    // The span is held at one second or more, so two readings taken close together cannot divide
    // by zero or inflate the rates.
    var seconds = Math.Max(1d, (after.AtUtc - before.AtUtc).TotalSeconds);
    double cores = Math.Max(1, Environment.ProcessorCount);
    var received = Math.Max(0L, after.NetReceived - before.NetReceived);
    var sent = Math.Max(0L, after.NetSent - before.NetSent);
    // The process's I/O counters include socket traffic, so the network bytes of the same span are
    // taken off to leave disk traffic. If the result would go below zero, it is held at zero.
    var read = after.IoReadBytes.HasValue && before.IoReadBytes.HasValue
        ? Math.Max(0L, after.IoReadBytes.Value - before.IoReadBytes.Value - received)
        : 0L;
    var written = after.IoWriteBytes.HasValue && before.IoWriteBytes.HasValue
        ? Math.Max(0L, after.IoWriteBytes.Value - before.IoWriteBytes.Value - sent)
        : 0L;
    return new Point(
        at,
        (decimal)Math.Round(Math.Clamp((after.Cpu - before.Cpu).TotalSeconds / seconds / cores * 100, 0, 100), 1),
        KibPerSecond(received),
        KibPerSecond(sent),
        KibPerSecond(read),
        KibPerSecond(written),
        (decimal)Math.Round(Math.Clamp((after.GcPause - before.GcPause).TotalSeconds / seconds * 100, 0, 100), 1),
        MibOf(workingSet),
        MibOf(managedHeap))
    {
      Runtime = RuntimePoint.Between(before.Counters, after.Counters, seconds, gauges, hosts)
    };

    decimal KibPerSecond(long bytes)
    {
      return (decimal)Math.Round(bytes / 1024d / seconds, 1);
    }
  }

  /// <summary>
  /// Folds one reading into the sample of its step, starting a new sample when needed.
  /// </summary>
  internal static void AddToSamples(
      List<SeriesSample> samples,
      Reading reading,
      long step,
      int capacity)
  {
    // Rounds the reading's time down to the start of its step, so every reading within the same
    // minute or hour lands in one sample.
    var at = reading.AtUtc.Ticks - reading.AtUtc.Ticks % step;
    var sample = samples.Count > 0 && samples[^1].AtUtc == at ? samples[^1] : null;
    if (sample is null)
    {
      sample = new SeriesSample { AtUtc = at, Reading = reading };
      samples.Add(sample);
      // Only the oldest samples are dropped, and only once capacity is exceeded, so a list never
      // holds more than capacity samples after a new one is added.
      if (samples.Count > capacity)
      {
        samples.RemoveRange(0, samples.Count - capacity);
      }
    }
    // The last reading always replaces the stored one, because rates are taken from a step's last
    // reading. Sizes and gauges keep the maximum instead.
    sample.Reading = reading;
    sample.WorkingSetBytes = Math.Max(sample.WorkingSetBytes, reading.WorkingSetBytes);
    sample.ManagedHeapBytes = Math.Max(sample.ManagedHeapBytes, reading.ManagedHeapBytes);
    sample.Gauges = RuntimeGauges.Maximum(sample.Gauges, reading.Gauges);
    MaximumByHost(sample.Host, reading.HostConnections);
  }

  /// <summary>
  /// The last reading of one step together with the maxima seen during it.
  /// </summary>
  internal sealed class SeriesSample
  {
    public long AtUtc { get; init; }
    public Reading Reading { get; set; }
    public long WorkingSetBytes { get; set; }
    public long ManagedHeapBytes { get; set; }
    public RuntimeGauges Gauges { get; set; }
    public Dictionary<string, long> Host { get; } =
        new (StringComparer.Ordinal);
  }

  private static decimal MibOf(long bytes)
  {
    return (decimal)Math.Round(bytes / 1024d / 1024d, 1);
  }

  private static void MaximumByHost(
      Dictionary<string, long> values,
      IReadOnlyDictionary<string, long> turn)
  {
    foreach (var host in turn)
    {
      values[host.Key] = values.TryGetValue(host.Key, out var held) ? Math.Max(held, host.Value) : host.Value;
    }
  }

  /// <summary>
  /// The size of a generation of the heap after the last collection (0, 1 and 2, 3 the large and
  /// 4 the pinned object heap); 0 when the runtime reports fewer generations.
  /// </summary>
  internal static long GenerationSizeBytes(GCMemoryInfo info, int generation)
    => generation < info.GenerationInfo.Length ? info.GenerationInfo[generation].SizeAfterBytes : 0L;

  /// <summary>
  /// The value under a key, when the file was read and holds it.
  /// </summary>
  internal static long? ValueOf(
      Dictionary<string, long>? values, string key)
  {
    return values is not null && values.TryGetValue(key, out var value) ? value : null;
  }

  /// <summary>
  /// Starts sampling, once per process.
  /// </summary>
  public static void Start()
  {
    lock (@lock)
    {
      // The timer is set only under the lock, so concurrent first calls start exactly one
      // listener, one subscription and one timer.
      if (timer is not null)
      {
        return;
      }
      networkCounters = new NetworkCounters();
      SubscribeExceptions();
      // One reading is taken straight away, so the first timer tick, 15 s later, already has a
      // reading to take a difference from.
      Record();
      timer = new Timer(
          _ => Record(),
          null,
          TimeSpan.FromSeconds(INTERVAL_SECONDS),
          TimeSpan.FromSeconds(INTERVAL_SECONDS));
    }
  }

  /// <summary>
  /// Cumulative counters as of one reading, so that the next reading can take over the
  /// rate since the previous one.
  /// </summary>
  internal sealed record RuntimeCounters(
      long ThreadPoolCompleted,
      long Gen0Collections,
      long Gen1Collections,
      long Gen2Collections,
      long AllocatedBytes,
      long Exceptions,
      long LockContentions,
      long? ThrottledMicroseconds,
      long? MemoryHighEvents,
      long? MemoryMaxEvents,
      long? OomKills,
      RuntimeMeters.Totals Meters)
  {
    public static readonly RuntimeCounters Empty = new(0, 0, 0, 0, 0, 0, 0, null, null, null, null, RuntimeMeters.Totals.Empty);
  }

  /// <summary>
  /// Values at one column's last reading, which stay what they were.
  /// </summary>
  internal readonly record struct RuntimeGauges(
      long ThreadPoolThreads,
      long ThreadPoolQueue,
      long Gen0Bytes,
      long Gen1Bytes,
      long Gen2Bytes,
      long LargeObjectHeapBytes,
      long PinnedObjectHeapBytes,
      long FragmentedBytes,
      long Handles,
      long Threads,
      long KestrelActive,
      long KestrelQueued)
  {
    public static RuntimeGauges Maximum(RuntimeGauges first, RuntimeGauges second)
    {
      return new (
          Math.Max(first.ThreadPoolThreads, second.ThreadPoolThreads),
          Math.Max(first.ThreadPoolQueue, second.ThreadPoolQueue),
          Math.Max(first.Gen0Bytes, second.Gen0Bytes),
          Math.Max(first.Gen1Bytes, second.Gen1Bytes),
          Math.Max(first.Gen2Bytes, second.Gen2Bytes),
          Math.Max(first.LargeObjectHeapBytes, second.LargeObjectHeapBytes),
          Math.Max(first.PinnedObjectHeapBytes, second.PinnedObjectHeapBytes),
          Math.Max(first.FragmentedBytes, second.FragmentedBytes),
          Math.Max(first.Handles, second.Handles),
          Math.Max(first.Threads, second.Threads),
          Math.Max(first.KestrelActive, second.KestrelActive),
          Math.Max(first.KestrelQueued, second.KestrelQueued));
    }
  }

  /// <summary>
  /// Averages over the last 1, 5 and 15 minutes, after taking a fresh reading.
  /// </summary>
  public static IReadOnlyList<Averages> LastMinutes()
  {
    Start();
    Record();
    var result = new List<Averages>(3);
    lock (@lock)
    {
      // At least two readings are needed for a difference. Otherwise the list comes back empty,
      // even after the fresh reading.
      if (recent.Count < 2)
      {
        return result;
      }
      var latest = recent.Last!.Value;
      foreach (var minutes in new[] { 1, 5, 15 })
      {
        var window = TimeSpan.FromMinutes(minutes);
        // If no reading is a full window old, the oldest reading is used, and Covered reports the
        // shorter span actually measured.
        var reference = recent.First!.Value;
        for (var node = recent.Last; node is not null; node = node.Previous)
        {
          if (latest.AtUtc - node.Value.AtUtc >= window)
          {
            reference = node.Value;
            break;
          }
        }
        var covered = (latest.AtUtc - reference.AtUtc).TotalSeconds;
        // With less than a second covered the averages would be meaningless, so that window is
        // left out of the result.
        if (covered < 1)
        {
          continue;
        }
        var cores = Math.Max(1, Environment.ProcessorCount);
        var cpu = (decimal)Math.Round(Math.Clamp((latest.Cpu - reference.Cpu).TotalSeconds / covered / cores * 100, 0, 100), 1);
        var received = Math.Max(0, latest.NetReceived - reference.NetReceived) / covered;
        var sent = Math.Max(0, latest.NetSent - reference.NetSent) / covered;
        var read = latest.IoReadBytes is not null && reference.IoReadBytes is not null
            ? Math.Max(0, latest.IoReadBytes.Value - reference.IoReadBytes.Value - (latest.NetReceived - reference.NetReceived)) / covered
            : (double?)null;
        var written = latest.IoWriteBytes is not null && reference.IoWriteBytes is not null
            ? Math.Max(0, latest.IoWriteBytes.Value - reference.IoWriteBytes.Value - (latest.NetSent - reference.NetSent)) / covered
            : (double?)null;
        var gcPause = (decimal)Math.Round(Math.Clamp((latest.GcPause - reference.GcPause).TotalSeconds / covered * 100, 0, 100), 1);
        result.Add(new Averages(
            window,
            TimeSpan.FromSeconds(covered),
            cpu,
            received,
            sent,
            read,
            written,
            gcPause));
      }
    }
    return result;
  }

  /// <summary>
  /// Averages over one window.
  /// </summary>
  public readonly record struct Averages(
      TimeSpan Window,
      TimeSpan Covered,
      decimal CpuPercent,
      double NetReceivedPerSecond,
      double NetSentPerSecond,
      double? DiskReadPerSecond,
      double? DiskWrittenPerSecond,
      decimal GcPausePercent);

  /// <summary>
  /// Adds one reading, but only insofar as the previous one stands a second back, so that
  /// no surplus comes from adding it several times over.
  /// </summary>
  private static void Record()
  {
    try
    {
      TimeSpan cpu;
      long workingSet;
      long handles;
      long threads;
      using (var process = Process.GetCurrentProcess())
      {
        cpu = process.TotalProcessorTime;
        workingSet = process.WorkingSet64;
        (handles, threads) = HandlesAndThreadsOf(process);
      }
      var io = Draritix.Basics.ProcessIOCounters.Read();
      var network = networkCounters?.Totals ?? (0L, 0L);
      var runtime = SampleRuntime(handles, threads);
      var now = DateTime.UtcNow;
      var reading = new Reading(
          now,
          cpu,
          io?.ReadBytes,
          io?.WriteBytes,
          network.Received,
          network.Sent,
          GC.GetTotalPauseDuration(),
          workingSet,
          GC.GetTotalMemory(false))
      {
        Counters = runtime.Counters,
        Gauges = runtime.Gauges,
        HostConnections = runtime.HostConnections
      };
      lock (@lock)
      {
        // Readings under a second apart are dropped. Start and LastMinutes can both call Record
        // right after the timer fires, and a near-zero span would give spiky rates.
        if (recent.Last is not null && (reading.AtUtc - recent.Last.Value.AtUtc).TotalSeconds < 1)
        {
          return;
        }
        recent.AddLast(reading);
        // Trims to the raw capacity of 66 readings, which at 15 s each is 16.5 minutes. That is
        // enough for the 15-minute window plus the reading it starts from.
        while (recent.Count > raw_capacity)
        {
          recent.RemoveFirst();
        }
        // Only the first reading ever is kept here. It serves as the starting point for the first
        // minute or hour column.
        firstReading ??= reading;
        AddToSamples(recentMinute, reading, TimeSpan.TicksPerMinute, minute_capacity);
        AddToSamples(recentHour, reading, TimeSpan.TicksPerHour, hour_capacity);
      }
    }
    catch (Exception)
    {
      // Left out rather than raised.
    }
  }

  /// <summary>
  /// The exception types seen most often, most frequent first.
  /// </summary>
  public static IReadOnlyList<(string, long)> ExceptionTypes(int count)
  {
    return exceptionTypes
        .OrderByDescending(entry => entry.Value)
        .ThenBy(entry => entry.Key, StringComparer.Ordinal)
        .Take(count)
        .Select(entry => (entry.Key, entry.Value))
        .ToList();
  }

  private static void SubscribeExceptions()
  {
    AppDomain.CurrentDomain.FirstChanceException += (_, args) => CountException(args.Exception);
    meters = new RuntimeMeters();
  }

  /// <summary>
  /// Counts one exception under its type.
  /// </summary>
  internal static void CountException(Exception exception)
  {
    // The total is counted before any folding, so it always includes exceptions that fall under
    // "(other)".
    Interlocked.Increment(ref exceptionCount);
    var type = exception?.GetType().FullName ?? "(unknown)";
    // Checking the count and then adding is not atomic, so threads racing each other may push the
    // number of distinct types slightly past the cap before later types fold into "(other)".
    if (exceptionTypes.Count >= max_exception_types && !exceptionTypes.ContainsKey(type))
    {
      type = "(other)";
    }
    exceptionTypes.AddOrUpdate(type, 1L, (_, count) => count + 1L);
  }

  /// <summary>
  /// The process's handle and thread counts, -1 where the platform does not provide them.
  /// </summary>
  private static (long Handles, long Threads) HandlesAndThreadsOf(Process process)
  {
    long handles = -1;
    long threads = -1;
    try
    {
      handles = process.HandleCount;
    }
    catch (Exception exception) when (exception is InvalidOperationException or NotSupportedException or Win32Exception)
    {
    }
    try
    {
      threads = process.Threads.Count;
    }
    catch (Exception exception) when (exception is InvalidOperationException or NotSupportedException or Win32Exception)
    {
    }
    return (handles, threads);
  }

  /// <summary>
  /// Reads the runtime's counters and gauges, and the open connections by host.
  /// </summary>
  private static (RuntimeCounters Counters, RuntimeGauges Gauges, IReadOnlyDictionary<string, long> HostConnections)
      SampleRuntime(long handles, long threads)
  {
    var info = GC.GetGCMemoryInfo();
    var cpuStat = InCgroupV2 ? ReadKeyValues(CPU_STAT_PATH) : null;
    var memoryEvents = InCgroupV2 ? ReadKeyValues(MEMORY_EVENTS_PATH) : null;
    var meterValues = meters?.Snapshot() ?? RuntimeMeters.Totals.Empty;
    var counters = new RuntimeCounters(
        ThreadPool.CompletedWorkItemCount,
        GC.CollectionCount(0),
        GC.CollectionCount(1),
        GC.CollectionCount(2),
        GC.GetTotalAllocatedBytes(false),
        Interlocked.Read(ref exceptionCount),
        System.Threading.Monitor.LockContentionCount,
        ValueOf(cpuStat, "throttled_usec"),
        ValueOf(memoryEvents, "high"),
        ValueOf(memoryEvents, "max"),
        ValueOf(memoryEvents, "oom_kill"),
        meterValues);
    var gauges = new RuntimeGauges(
        ThreadPool.ThreadCount,
        ThreadPool.PendingWorkItemCount,
        GenerationSizeBytes(info, 0),
        GenerationSizeBytes(info, 1),
        GenerationSizeBytes(info, 2),
        GenerationSizeBytes(info, 3),
        GenerationSizeBytes(info, 4),
        info.FragmentedBytes,
        Math.Max(0L, handles),
        Math.Max(0L, threads),
        Math.Max(0L, meterValues.KestrelActive),
        Math.Max(0L, meterValues.KestrelQueued));
    return (counters, gauges, meterValues.HostConnections);
  }

  /// <summary>
  /// Reads a file of "key value" lines, or null when it cannot be read.
  /// </summary>
  private static Dictionary<string, long>? ReadKeyValues(string path)
  {
    try
    {
      var values = new Dictionary<string, long>(StringComparer.Ordinal);
      foreach (var line in File.ReadAllLines(path))
      {
        // Splits at the first space only, so a value is the rest of the line. Lines whose value
        // does not parse as a whole number are skipped.
        var parts = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 2 && long.TryParse(parts[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out var value))
        {
          values[parts[0]] = value;
        }
      }
      return values;
    }
    catch (Exception exception) when (exception is IOException or UnauthorizedAccessException)
    {
      return null;
    }
  }

  /// <summary>
  /// Follows the socket byte counters the runtime publishes.
  /// </summary>
  private sealed class NetworkCounters : EventListener
  {
    private long received;
    private long sent;

    public (long Received, long Sent) Totals =>
        (Interlocked.Read(ref received), Interlocked.Read(ref sent));

    protected override void OnEventSourceCreated(EventSource eventSource)
    {
      if (eventSource.Name == "System.Net.Sockets")
      {
        // The socket source publishes its counters only on request, at the interval given here,
        // which matches the sampling interval.
        EnableEvents(
            eventSource,
            EventLevel.LogAlways,
            EventKeywords.None,
            new Dictionary<string, string?>
            {
              ["EventCounterIntervalSec"] = INTERVAL_SECONDS.ToString(CultureInfo.InvariantCulture)
            });
      }
    }

    protected override void OnEventWritten(EventWrittenEventArgs eventData)
    {
      if (eventData.EventName != "EventCounters"
          || eventData.Payload == null
          || eventData.Payload.Count == 0
          || eventData.Payload[0] is not IDictionary<string, object> payload)
      {
        return;
      }
      if (!payload.TryGetValue("Name", out var name) || !payload.TryGetValue("Mean", out var mean) || mean == null)
      {
        return;
      }
      // The Mean of these counters holds the running total of bytes, so the latest value simply
      // replaces the stored one.
      var value = Convert.ToInt64(mean, CultureInfo.InvariantCulture);
      switch (name as string)
      {
        case "bytes-received":
          Interlocked.Exchange(ref received, value);
          break;
        case "bytes-sent":
          Interlocked.Exchange(ref sent, value);
          break;
      }
    }
  }
}
