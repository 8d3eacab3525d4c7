namespace Draritix.Web.Core.Site;

/// <summary>
/// Reporter of the usage of a cache over consecutive intervals.
/// </summary>
public sealed class CacheUsageReporter
{
  private const double BytesPerMegabyte = 1024.0 * 1024.0;

  private readonly System.Func<(long Hits, long Misses, long UsedBytes, long LimitBytes)> read;
  private readonly object lockObject = new();

  private long lastHits;
  private long lastMisses;
  private System.DateTime mayNextReportAfterUtc;
  private CacheUsage? lastInterval;

  /// <param name="read">
  /// Obtains the counters: the hits and misses so far, and the bytes used
  /// within the limit in bytes.
  /// </param>
  public CacheUsageReporter(System.Func<(long Hits, long Misses, long UsedBytes, long LimitBytes)> read) {
    // The counters are read once here, so the first Take covers only activity since construction
    // and not the lifetime totals.
    this.read = read;

    (long firstHits, long firstMisses, _, _) = read();
    lastHits = firstHits;
    lastMisses = firstMisses;
    mayNextReportAfterUtc = System.DateTime.UtcNow;
  }

  /// <summary>The interval which was taken last, or nothing before the first take.</summary>
  /// <remarks>Read only, so that reading back does not itself start a new interval.</remarks>
  public CacheUsage? LastInterval => System.Threading.Volatile.Read(in lastInterval);

  /// <summary>
  /// The usage over the interval now running, without starting a new interval.
  /// </summary>
  public CacheUsage Peek() {
    lock (lockObject) {
      return ComputeInterval(System.DateTime.UtcNow, consume: false);
    }
  }

  /// <summary>The usage over the interval which the last take left (or all since the start).</summary>
  public CacheUsage Take() {
    // The lock keeps reading the counters and advancing the baselines together, so concurrent
    // calls neither count hits twice nor lose them.
    lock (lockObject) {
      CacheUsage interval = ComputeInterval(System.DateTime.UtcNow, consume: true);
      // The volatile write lets LastInterval be read without taking the lock.
      System.Threading.Volatile.Write(ref lastInterval, interval);
      return interval;
    }
  }

  /// <summary>
  /// Writes the current interval at the chosen rate, until the cancellation
  /// takes place, and once more upon cancellation.
  /// </summary>
  public async System.Threading.Tasks.Task RunAsync(
    System.TimeSpan interval,
    System.Action<CacheUsage> write,
    System.Threading.CancellationToken cancellationToken
  ) {
    using System.Threading.PeriodicTimer timer = new(interval);

    try {
      while (await timer.WaitForNextTickAsync(cancellationToken).ConfigureAwait(false)) {
        write(Take());
      }
    }
    catch (System.OperationCanceledException) when (cancellationToken.IsCancellationRequested) {
      // On cancellation a final Take writes the partial interval since the last tick. Only
      // cancellation of this token is caught; other exceptions propagate.
      write(Take());
    }
  }

  private CacheUsage ComputeInterval(System.DateTime now, bool consume) {
    (long hits, long misses, long usedBytes, long limitBytes) = read();

    // A counter below its baseline counts as reset, so its whole value becomes the delta, e.g.
    // last 200 and now 50 gives 50.
    long hitsDelta = hits >= lastHits ? hits - lastHits : hits;
    long missesDelta = misses >= lastMisses ? misses - lastMisses : misses;

    // When total is zero, both percentages are 0 instead of NaN, so they do not sum to hundred.
    long total = hitsDelta + missesDelta;

    // For example, 30 hits and 10 misses give 75 and 25, and 3145728 used bytes give 3.0
    // megabytes.
    CacheUsage result = new(
      mayNextReportAfterUtc,
      now,
      total,
      total == 0 ? 0.0 : 100.0 * hitsDelta / total,
      total == 0 ? 0.0 : 100.0 * missesDelta / total,
      usedBytes / BytesPerMegabyte,
      limitBytes / BytesPerMegabyte
      );

    // Peek leaves the baselines untouched, so repeated peeks report a growing interval from the
    // same start.
    if (consume) {
      lastHits = hits;
      lastMisses = misses;
      mayNextReportAfterUtc = now;
    }

    return result;
  }
}
