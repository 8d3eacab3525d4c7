namespace Draritix.Basics
{
  /// <summary>
  /// Call counts and I/O flow for one grouping key, such as a provider.
  /// Additive; used both for the lifetime totals and for an hourly bucket.
  /// </summary>
  public sealed class BackendIOTotal
  {
    public string ProviderName { get; set; } = string.Empty;

    public long Calls { get; set; }

    /// <summary>Calls answered from a response cache instead of reaching out.</summary>
    public long FromCache { get; set; }

    public long Failed { get; set; }

    public long BytesSent { get; set; }

    public long BytesReceived { get; set; }

    public long RoundTrips { get; set; }

    public long Rows { get; set; }

    public DateTime LastUtc { get; set; }

    /// <summary>
    /// Adds this instance into total. LastUtc takes the later of the two instead of a sum. Counters
    /// are unchecked, so overflow wraps silently.
    /// </summary>
    internal void AddTo(BackendIOTotal total)
    {
      total.Calls += Calls;
      total.FromCache += FromCache;
      total.Failed += Failed;
      total.BytesSent += BytesSent;
      total.BytesReceived += BytesReceived;
      total.RoundTrips += RoundTrips;
      total.Rows += Rows;
      total.LastUtc = LastUtc > total.LastUtc ? LastUtc : total.LastUtc;
    }
  }
}
