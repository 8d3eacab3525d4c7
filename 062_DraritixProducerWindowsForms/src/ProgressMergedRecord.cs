namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// One step row merging the executor log markers with the per-node execution counters.
    /// </summary>
    public sealed class ProgressMergedRecord
    {
        /// <summary>
        /// Step number as used to match the log markers with the node counters.
        /// </summary>
        public int Number { get; set; }
        public string State { get; set; } = string.Empty;
        public long Rows { get; set; }
        public double DurationMs { get; set; }
        public long Calls { get; set; }
        public long CallsInFlight { get; set; }
        public long CallsFailed { get; set; }
        public long BytesReceived { get; set; }
        public long BytesSent { get; set; }
        /// <summary>
        /// Empty rather than null by default, so bindings and string comparisons need no null
        /// checks.
        /// </summary>
        public string DataContainer { get; set; } = string.Empty;
        public string FailureMessage { get; set; } = string.Empty;
    }
}
