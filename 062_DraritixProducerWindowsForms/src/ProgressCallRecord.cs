/*
 * Mutable record of one call: start time, millisecond durations, partition, action and name,
 * optional row, byte and round-trip counts, cache and success flags, and error and remote details.
 */
using System;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// One stored call.
  /// </summary>
  public sealed class ProgressCallRecord
  {
    public DateTime StartedUtc { get; set; }
    public long DurationMs { get; set; }
    public long DurationSleepMs { get; set; }
    public string Partition { get; set; }
    public string Action { get; set; }
    public string CallName { get; set; }

    /// <summary>
    /// These counts are nullable, so an absent count stays distinct from zero.
    /// </summary>
    public long? Rows { get; set; }
    public long? BytesSent { get; set; }
    public long? BytesReceived { get; set; }
    public int? RoundTrips { get; set; }
    public bool FromCache { get; set; }

    public bool Successful { get; set; }
    public string ErrorMessageCode { get; set; }
    public string ErrorMessage { get; set; }
    public string Url { get; set; }
    public string RemoteCorrelationIds { get; set; }
  }
}
