using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace Draritix.Basics;

/// <summary>
/// Always-on, per-process measurement of calls into remote dependencies.
///
/// <para>
/// One call, one observation: the call's duration in microseconds, and whether it failed.
/// Per-minute counters (calls, microseconds, failures, maximum, rows) are kept per dependency
/// for the last 24 hours, and reported per hour.
/// </para>
///
/// <para>
/// One instance serves the whole executable.
/// </para>
/// </summary>
public static class DependencyMeter
{
  /// <summary>
  /// A customer service endpoint.
  /// </summary>
  public const string CUSTOMER_SERVICE = "customer-service";

  /// <summary>
  /// The central monitoring endpoint.
  /// </summary>
  public const string CENTRAL_MONITORING = "central-monitoring";

  /// <summary>
  /// The database.
  /// </summary>
  public const string DATABASE = "database";

  /// <summary>
  /// Amazon Cognito, the identity store.
  /// </summary>
  public const string COGNITO = "cognito";

  /// <summary>
  /// The forum.
  /// </summary>
  public const string FORUM = "forum";

  /// <summary>
  /// DeepL, the translation service.
  /// </summary>
  public const string DEEPL = "deepl";

  /// <summary>
  /// Anthropic, the generative-AI service.
  /// </summary>
  public const string ANTHROPIC = "anthropic";

  /// <summary>
  /// The window spans 24 hours of minutes, 1440 buckets per dependency; Figures assumes exactly 24
  /// hourly slots, so changing this alone breaks its arrays.
  /// </summary>
  const int WINDOW_HOURS = 24;

  /// <summary>
  /// Per-minute counters and latency, keyed by the minute they belong to.
  /// </summary>
  sealed class DependencyMinute
  {
    /// <summary>
    /// Fields are updated only through Interlocked, since several threads may record into the same
    /// minute at once.
    /// </summary>
    public long Calls;
    public long Failures;
    public long SumMicros;
    public long MaxMicros;
    public long RowCount;
  }

  /// <summary>
  /// Keyed by dependency and minute number since year one, so one bucket per dependency per minute;
  /// purged by EnsureMinute once older than the window.
  /// </summary>
  static readonly ConcurrentDictionary<(string Dependency, long Minute), DependencyMinute> minutes = new();

  /// <summary>
  /// Keys join dependency and gauge with a bar, so a bar inside either name can collide with
  /// another pair.
  /// </summary>
  static readonly ConcurrentDictionary<string, long> gauges = new(StringComparer.Ordinal);

  /// <summary>
  /// Guards the purge so only one caller per new minute scans the dictionary.
  /// </summary>
  static long lastPurgedMinute;

  /// <summary>
  /// Records one call into a dependency.
  /// </summary>
  /// <param name="dependency">One of the constants, or the category the call's service resolved to.</param>
  /// <param name="milliseconds">Client-measured duration, in milliseconds.</param>
  /// <param name="failed">True when the call did not complete - a failure, not a slow reply.</param>
  public static void Record(string dependency, double milliseconds, bool failed)
  {
    DependencyMinute minute = EnsureMinute(dependency, DateTime.UtcNow);
    // Negative durations count as zero; 2.5 ms becomes 2500 microseconds.
    long micros = (long) Math.Max(0, milliseconds * 1000);
    System.Threading.Interlocked.Increment(ref minute.Calls);
    System.Threading.Interlocked.Add(ref minute.SumMicros, micros);
    if (failed)
    {
      System.Threading.Interlocked.Increment(ref minute.Failures);
    }

    long observedMax;
    // Raises the maximum without a lock: retries until the stored maximum is at least this value
    // or our exchange wins.
    while (micros > (observedMax = System.Threading.Interlocked.Read(in minute.MaxMicros)))
    {
      long previous = System.Threading.Interlocked.CompareExchange(ref minute.MaxMicros, micros, observedMax);
      if (previous == observedMax)
      {
        break;
      }
    }
  }

  /// <summary>
  /// Records a failure that was not counted for its duration - a connection that could not be
  /// established, a request that timed out before a reply. Counts one failure only.
  /// </summary>
  /// <param name="dependency">One of the constants; see <see cref="Record"/>.</param>
  public static void RecordFailure(string dependency)
  {
    // Adds no call or duration, so failures may exceed calls in a minute.
    System.Threading.Interlocked.Increment(ref EnsureMinute(dependency, DateTime.UtcNow).Failures);
  }

  /// <summary>
  /// Adds rows that a call returned - what a reply actually carried, as distinct from what
  /// it cost. Ignored unless positive.
  /// </summary>
  /// <param name="dependency">One of the constants; see <see cref="Record"/>.</param>
  /// <param name="rows">Rows returned. Ignored unless positive.</param>
  public static void AddRows(string dependency, long rows)
  {
    if (rows > 0)
    {
      System.Threading.Interlocked.Add(ref EnsureMinute(dependency, DateTime.UtcNow).RowCount, rows);
    }
  }

  /// <summary>
  /// Sets the latest captured value of a named gauge for a dependency.
  /// </summary>
  /// <param name="dependency">One of the constants; see <see cref="Record"/>.</param>
  /// <param name="gauge">The gauge name.</param>
  /// <param name="value">The latest captured value.</param>
  public static void SetGauge(string dependency, string gauge, long value)
  {
    gauges[dependency + "|" + gauge] = value;
  }

  /// <summary>
  /// A gauge's latest captured value, or null when it was never set.
  /// </summary>
  public static long? Gauge(string dependency, string gauge)
  {
    return gauges.TryGetValue(dependency + "|" + gauge, out long value) ? value : (long?) null;
  }

  /// <summary>
  /// The figures for one dependency, as of the given instant.
  /// </summary>
  /// <param name="dependency">One of the constants.</param>
  /// <param name="nowUtc">Coordinated universal time.</param>
  /// <returns>The figures; all zero when nothing was recorded into the dependency in the window.</returns>
  public static DependencyFigures Figures(string dependency, DateTime nowUtc)
  {
    // Whole minutes since year one, the same unit as the bucket keys.
    long currentMinute = nowUtc.Ticks / TimeSpan.TicksPerMinute;
    long[] calls = new long[24];
    long[] micros = new long[24];
    long[] rows = new long[24];
    long failuresInWindow = 0;
    long maxMicros = 0;

    foreach (KeyValuePair<(string Dependency, long Minute), DependencyMinute> entry in minutes)
    {
      // Negative age means a bucket newer than nowUtc, skipped along with ones outside the window.
      long age = currentMinute - entry.Key.Minute;
      if (!StringComparer.Ordinal.Equals(entry.Key.Dependency, dependency) || age < 0 || age >= WINDOW_HOURS * 60)
      {
        continue;
      }

      // Slot 23 is the most recent hour; an age of 0 to 59 minutes lands there, 60 to 119 in slot
      // 22, and so on down to slot 0.
      int slot = 23 - (int) (age / 60);
      DependencyMinute value = entry.Value;
      calls[slot] += System.Threading.Interlocked.Read(in value.Calls);
      micros[slot] += System.Threading.Interlocked.Read(in value.SumMicros);
      rows[slot] += System.Threading.Interlocked.Read(in value.RowCount);
      // Failures and maximum are reported only for the last hour, not per slot.
      if (age < 60)
      {
        failuresInWindow += System.Threading.Interlocked.Read(in value.Failures);
        maxMicros = Math.Max(maxMicros, System.Threading.Interlocked.Read(in value.MaxMicros));
      }
    }

    // Despite its name this is the call count of the last 60 minutes, slot 23.
    long lastMinute = calls[23];
    return new DependencyFigures(
      lastMinute,
      failuresInWindow,
      lastMinute == 0 ? 0 : Math.Round((decimal) micros[23] / 1000m / lastMinute, 1),
      Math.Round((decimal) maxMicros / 1000m, 1),
      rows[23],
      calls.Select(b => (decimal) b).ToArray(),
      calls.Select((b, c) => b == 0 ? 0 : Math.Round((decimal) micros[c] / 1000m / b, 1)).ToArray(),
      rows.Select(b => (decimal) b).ToArray());
  }

  /// <summary>
  /// Forgets everything, for tests.
  /// </summary>
  public static void Reset()
  {
    minutes.Clear();
    gauges.Clear();
  }

  static DependencyMinute EnsureMinute(string dependency, DateTime now)
  {
    // Purging happens on writes only; a quiet process keeps old buckets until the next record,
    // though Figures ignores them.
    long minute = now.Ticks / TimeSpan.TicksPerMinute;
    long previous = System.Threading.Interlocked.Read(in lastPurgedMinute);
    // The exchange ensures a single caller purges per minute; losers skip straight to adding their
    // bucket.
    if (minute > previous
        && System.Threading.Interlocked.CompareExchange(ref lastPurgedMinute, minute, previous) == previous)
    {
      // Copied to a list so removal does not disturb the enumeration; a bucket exactly 1440
      // minutes old is removed.
      foreach ((string Dependency, long Minute) key in minutes.Keys.Where(k => k.Minute <= minute - WINDOW_HOURS * 60).ToList())
      {
        minutes.TryRemove(key, out _);
      }
    }

    return minutes.GetOrAdd((dependency, minute), _ => new DependencyMinute());
  }
}
