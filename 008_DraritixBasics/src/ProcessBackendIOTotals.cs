using System.Collections.Concurrent;

namespace Draritix.Basics
{
  /// <summary>
  /// Process-wide running totals of backend I/O per provider, both for the lifetime of the process and per hour
  /// (the data behind the sparkline). Each provider's totals are guarded by their own lock.
  /// </summary>
  public static class ProcessBackendIOTotals
  {
    /// <summary>The most recent hours kept per provider: one week, and the whole basis of a sparkline.</summary>
    public const int HOURS_KEPT = 168;

    private sealed class ProviderTotals
    {
      internal readonly BackendIOTotal Lifetime = new BackendIOTotal();
      internal readonly SortedDictionary<DateTime, BackendIOTotal> Hourly = new SortedDictionary<DateTime, BackendIOTotal>();
    }

    private static readonly ConcurrentDictionary<string, ProviderTotals> _totals =
      new ConcurrentDictionary<string, ProviderTotals>(StringComparer.Ordinal);

    /// <summary>When these totals came to life on this process: the start of the process's window.</summary>
    public static DateTime StartedUtc { get; } = DateTime.UtcNow;

    /// <summary>
    /// Adds a completed I/O to the process totals. Cache hits count no round trips and no bytes sent or received.
    /// </summary>
    public static void Add(LoggedSessionIO? sessionIO)
    {
      if (sessionIO == null)
      {
        return;
      }

      bool fromCache = sessionIO.FromCache;
      Add(
        sessionIO.ProviderName ?? "-",
        fromCache,
        sessionIO.Successful,
        fromCache ? 0 : sessionIO.BytesSent ?? 0,
        fromCache ? 0 : sessionIO.BytesReceived ?? 0,
        fromCache ? 0 : sessionIO.RoundTrips ?? 0,
        sessionIO.RowCount ?? 0,
        DateTime.UtcNow);
    }

    /// <summary>Adds one observation to the lifetime totals and to the bucket of its hour.</summary>
    public static void Add(
      string providerName,
      bool fromCache,
      bool successful,
      long bytesSent,
      long bytesReceived,
      long roundTrips,
      long rows,
      DateTime atUtc)
    {
      // Null or empty provider names fold into "-", the same bucket the session I/O overload uses.
      string provider = String.IsNullOrEmpty(providerName) ? "-" : providerName;

      ProviderTotals providerTotals = _totals.GetOrAdd(provider, _ => new ProviderTotals());

      BackendIOTotal observation = new BackendIOTotal()
      {
        Calls = 1,
        FromCache = fromCache ? 1 : 0,
        Failed = successful ? 0 : 1,
        BytesSent = bytesSent,
        BytesReceived = bytesReceived,
        RoundTrips = roundTrips,
        Rows = rows,
        LastUtc = atUtc
      };

      // Truncates to the hour, e.g. 14:37:05 UTC becomes 14:00:00 UTC, the key of that hour's
      // bucket.
      DateTime hourUtc = new DateTime(atUtc.Year, atUtc.Month, atUtc.Day, atUtc.Hour, 0, 0, DateTimeKind.Utc);

      // Lock per provider, so providers do not block each other; Totals and Hourly take the same
      // lock.
      lock (providerTotals)
      {
        observation.AddTo(providerTotals.Lifetime);

        if (!providerTotals.Hourly.TryGetValue(hourUtc, out BackendIOTotal? hour))
        {
          hour = new BackendIOTotal() { ProviderName = provider };
          providerTotals.Hourly.Add(hourUtc, hour);

          // Only checked when a new hour opens. SortedDictionary keeps the earliest hour first, so
          // that one is dropped. An observation timed older than every kept hour creates a bucket
          // that is evicted at once, and its data then lands in a bucket no longer held.
          while (providerTotals.Hourly.Count > HOURS_KEPT)
          {
            providerTotals.Hourly.Remove(providerTotals.Hourly.Keys.First());
          }
        }

        observation.AddTo(hour);
      }
    }

    /// <summary>
    /// The totals per provider: the lifetime of this process, or since <paramref name="sinceUtc"/> (the kept hours weigh in whole).
    /// More than a week ago maps to the whole basis, to the oldest hours still kept.
    /// </summary>
    public static List<BackendIOTotal> Totals(DateTime? sinceUtc = null)
    {
      var totals = new List<BackendIOTotal>();

      // Whole hours only: the buckets are hourly and weigh in whole anyway.
      DateTime? fromHour = sinceUtc == null ? null : sinceUtc.Value.Date.AddHours(sinceUtc.Value.Hour);

      foreach (var entry in _totals)
      {
        var total = new BackendIOTotal() { ProviderName = entry.Key };

        lock (entry.Value)
        {
          if (fromHour == null)
          {
            entry.Value.Lifetime.AddTo(total);
          }
          else
          {
            foreach (var hour in entry.Value.Hourly.Where(h => h.Key >= fromHour.Value))
            {
              hour.Value.AddTo(total);
            }
          }
        }

        // Providers with no calls in the range are left out.
        if (total.Calls > 0)
        {
          totals.Add(total);
        }
      }

      return totals;
    }

    /// <summary>The totals per kept hour from the hour of <paramref name="sinceUtc"/> on, per provider, UTC-timed (the sparkline).</summary>
    public static List<(DateTime HourUtc, BackendIOTotal Total)> Hourly(DateTime sinceUtc)
    {
      var result = new List<(DateTime HourUtc, BackendIOTotal Total)>();

      foreach (var entry in _totals)
      {
        lock (entry.Value)
        {
          // Rows come per provider per hour, not merged across providers; within one provider they
          // are ordered by hour.
          foreach (var hour in entry.Value.Hourly.Where(h => h.Key >= sinceUtc.Date.AddHours(sinceUtc.Hour)))
          {
            var total = new BackendIOTotal() { ProviderName = entry.Key };
            hour.Value.AddTo(total);
            result.Add((hour.Key, total));
          }
        }
      }

      return result;
    }
  }
}
