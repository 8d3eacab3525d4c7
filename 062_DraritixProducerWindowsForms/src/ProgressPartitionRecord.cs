/*
 * Carries one partition's counters for display as one row of an expanded step. It holds plain
 * settable properties with no logic, and each total sits beside its per-second rate.
 */
namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// One partition row of an expanded step, including per-second rates.
    /// </summary>
    public sealed class ProgressPartitionRecord
    {
        public string Partition { get; set; } = string.Empty;
        public string State { get; set; } = string.Empty;
        public long Rows { get; set; }
        public double RowsPerSecond { get; set; }
        public long Calls { get; set; }
        public double CallsPerSecond { get; set; }
        public long BytesTotal { get; set; }
        public long BytesSent { get; set; }
        public long BytesReceived { get; set; }
        public double BytesPerSecond { get; set; }
        public double BytesSentPerSecond { get; set; }
        public double BytesReceivedPerSecond { get; set; }
        public long DurationMs { get; set; }
        public long CallsFailed { get; set; }
        /// <summary>
        /// Unlike Partition and State, this has no initializer, so it stays null until a caller
        /// sets it.
        /// </summary>
        public string FailureMessage { get; set; }
    }
}
