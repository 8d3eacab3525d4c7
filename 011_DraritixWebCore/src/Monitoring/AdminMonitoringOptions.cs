using Draritix.Basics;

namespace Draritix.Web.Core.Monitoring
{
    /// <summary>
    /// How the admin node watches itself.
    /// </summary>
    public class AdminMonitoringOptions
    {
        /// <summary>
        /// Whether the node writes its heartbeat, request counters and events for
        /// the admin pages; the trace ring works either way.
        /// </summary>
        [JsonDocumentation("Whether the node writes its heartbeat, request counters and events for the admin pages; the trace ring works either way.", Default = true, AvailableSince = "27.0")]
        public bool Enabled { get; set; } = true;

        /// <summary>
        /// Interval of the heartbeat of the admin pages in seconds.
        /// </summary>
        [JsonDocumentation("Interval of the heartbeat of the admin pages in seconds.", Default = "15", AvailableSince = "27.0")]
        public int HeartbeatSeconds { get; set; } = 15;

        /// <summary>
        /// Most lines in the trace ring of the process shown on the Trace page.
        /// </summary>
        [JsonDocumentation("Most lines in the trace ring of the process shown on the Trace page.", Default = "20000", AvailableSince = "27.0")]
        public int TraceRingLines { get; set; } = 20000;

        /// <summary>
        /// Most memory of the trace ring of the process in megabytes.
        /// </summary>
        [JsonDocumentation("Most memory of the trace ring of the process in megabytes.", Default = "32", AvailableSince = "27.0")]
        public int TraceRingMegabytes { get; set; } = 32;

        /// <summary>
        /// Most events written per message code, process and minute; the rest is
        /// counted as suppressed.
        /// </summary>
        [JsonDocumentation("Most events written per message code, process and minute; the rest is counted as suppressed.", Default = "60", AvailableSince = "27.0")]
        public int EventsPerCodePerMinute { get; set; } = 60;

        /// <summary>
        /// Days an event is kept; the counts per minute are kept five days longer.
        /// </summary>
        [JsonDocumentation("Days an event is kept; the counts per minute are kept five days longer.", Default = "30", AvailableSince = "27.0")]
        public int EventsRetentionDays { get; set; } = 30;

        /// <summary>
        /// Least count under which a share is not shown, only the counts.
        /// </summary>
        [JsonDocumentation("Least count under which a share is not shown, only the counts.", Default = "100", AvailableSince = "27.0")]
        public int MinimumCountForShare { get; set; } = 100;

        /// <summary>
        /// Empty by default; unlike the options around it, this one carries no JSON documentation.
        /// </summary>
        public string CloudMonitoringNodeUrl { get; set; } = string.Empty;

        /// <summary>
        /// Empty by default, with no JSON documentation either.
        /// </summary>
        public string CloudMonitoringRequestUrl { get; set; } = string.Empty;

        /// <summary>
        /// Empty by default, with no JSON documentation either.
        /// </summary>
        public string JaegerTraceUrl { get; set; } = string.Empty;

        /// <summary>
        /// Nodes of the product expected alive.
        /// </summary>
        [JsonDocumentation("Nodes of the product expected alive.", Default = "1", AvailableSince = "27.0")]
        public int ExpectedNodes { get; set; } = 1;

        /// <summary>
        /// Days the counts per hour, such as the refusals, are kept.
        /// </summary>
        [JsonDocumentation("Days the counts per hour, such as the refusals, are kept.", Default = "90", AvailableSince = "27.0")]
        public int HourlyRetentionDays { get; set; } = 90;

        /// <summary>
        /// Without a database: hours the counts of the admin pages are kept per
        /// minute in memory before they are added to their hour.
        /// </summary>
        [JsonDocumentation("Without a database: hours the counts of the admin pages are kept per minute in memory before they are added to their hour.", Default = "24", AvailableSince = "28.0")]
        public int MinuteBucketsHours { get; set; } = 24;

        /// <summary>
        /// Without a database: days the counts of the admin pages are kept per
        /// hour in memory.
        /// </summary>
        [JsonDocumentation("Without a database: days the counts of the admin pages are kept per hour in memory.", Default = "7", AvailableSince = "28.0")]
        public int HourBucketsDays { get; set; } = 7;

        /// <summary>
        /// Without a database: most warnings and errors kept in memory for the
        /// Events page; the oldest is replaced first.
        /// </summary>
        [JsonDocumentation("Without a database: most warnings and errors kept in memory for the Events page; the oldest is replaced first.", Default = "5000", AvailableSince = "28.0")]
        public int EventsInMemory { get; set; } = 5000;
    }
}
