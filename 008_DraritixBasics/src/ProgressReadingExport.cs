using System;
using System.Collections.Generic;
using System.Linq;

namespace Draritix.Basics
{
    /// <summary>
    /// One reading of a running execution ready for serialisation ('{job stem}.progress.json'). It holds
    /// all nodes, the critical path across them and the calls behind the nodes: per node the first and
    /// the slowest few plus all calls added up per template.
    /// </summary>
    public sealed class ProgressReading
    {
        /// <summary>
        /// The statement text as last submitted.
        /// </summary>
        public string Statement { get; set; }

        /// <summary>
        /// The unique id of the statement.
        /// </summary>
        public Guid? SqlStatementId { get; set; }

        /// <summary>
        /// Copied from the snapshot; the registry's snapshot reading passes the registration's
        /// start time through.
        /// </summary>
        public DateTime? StartedUtc { get; set; }

        /// <summary>
        /// Set when the reading is the final display of a finished statement.
        /// </summary>
        public DateTime? EndedUtc { get; set; }

        /// <summary>
        /// Set when the reading was taken (UTC).
        /// </summary>
        public DateTime TakenUtc { get; set; }

        /// <summary>
        /// Elapsed milliseconds.
        /// </summary>
        public double ElapsedMs { get; set; }

        /// <summary>
        /// True while the statement has not ended; a reading taken after End carries EndedUtc
        /// instead.
        /// </summary>
        public bool IsRunning { get; set; }

        /// <summary>
        /// Goes together with FailureMessage, which holds the text of the error when set.
        /// </summary>
        public bool IsFailed { get; set; }

        /// <summary>
        /// Set when the statement ended as error.
        /// </summary>
        public string FailureMessage { get; set; }

        /// <summary>
        /// Id of the limiting node; null when nothing was measured.
        /// </summary>
        public long? LimitingNodeId { get; set; }

        /// <summary>
        /// Node ids on the critical path, the slowest sequential work.
        /// </summary>
        public List<long> CriticalPathNodeIds { get; set; } = new List<long>();

        /// <summary>
        /// Ms of the window the critical path was measured on.
        /// </summary>
        public double CriticalWindowMs { get; set; }

        /// <summary>
        /// When false, LimitingNodeId, CriticalPathNodeIds and CriticalWindowMs carry no
        /// measurement and should not be shown as a result.
        /// </summary>
        public bool IsCriticalPathMeasured { get; set; }

        /// <summary>
        /// Initialised so a reading that is built by hand or deserialised without totals still has
        /// an object to read from.
        /// </summary>
        public ProgressReadingTotals Totals { get; set; } = new ProgressReadingTotals();

        /// <summary>
        /// Number of nodes not included in Nodes, so a reader can tell a bounded list from a
        /// complete one.
        /// </summary>
        public int NodesLeftOut { get; set; }

        /// <summary>
        /// All nodes with their resources.
        /// </summary>
        public List<ProgressNode> Nodes { get; set; } = new List<ProgressNode>();

        /// <summary>
        /// The calls behind the nodes; null when not included.
        /// </summary>
        [JsonDocumentation(
            "Calls behind the nodes of the reading: per node the first and the slowest calls and all calls added up per "
                + "template. Present in an export only.",
            AvailableSince = "28.0")]
        [System.Text.Json.Serialization.JsonIgnore(
            Condition = System.Text.Json.Serialization.JsonIgnoreCondition.WhenWritingNull)]
        public ProgressReadingCallLog CallLog { get; set; }

        /// <summary>
        /// Reading of a plan snapshot.
        /// </summary>
        public static ProgressReading From(ProgressSnapshot snapshot)
        {
            // CallLog is left unset here, so it stays null and the JsonIgnore condition drops it
            // from the output; only an export fills it in.
            return new ProgressReading
            {
                Statement = snapshot.Statement,
                SqlStatementId = snapshot.SqlStatementId,
                StartedUtc = snapshot.StartedUtc,
                EndedUtc = snapshot.EndedUtc,
                TakenUtc = snapshot.TakenUtc,
                ElapsedMs = snapshot.ElapsedMs,
                IsRunning = snapshot.IsRunning,
                IsFailed = snapshot.IsFailed,
                FailureMessage = snapshot.FailureMessage,
                Totals = new ProgressReadingTotals
                {
                    RowsOut = snapshot.RowsOut,
                    Calls = snapshot.Calls,
                    CallsInFlight = snapshot.CallsInFlight,
                    CallsFailed = snapshot.CallsFailed,
                    BytesReceived = snapshot.BytesReceived,
                    BytesSent = snapshot.BytesSent,
                    PartitionsTotal = snapshot.PartitionsTotal,
                    FilesTotal = snapshot.FilesTotal,
                    BytesPerSecond = snapshot.BytesPerSecond
                },
                LimitingNodeId = snapshot.LimitingNodeId,
                CriticalPathNodeIds = snapshot.CriticalPathNodeIds,
                CriticalWindowMs = snapshot.CriticalWindowMs,
                IsCriticalPathMeasured = snapshot.IsCriticalPathMeasured,
                NodesLeftOut = snapshot.NodesLeftOut,
                Nodes = snapshot.Nodes
            };
        }
    }

    /// <summary>
    /// The totals of a reading.
    /// </summary>
    public sealed class ProgressReadingTotals
    {
        /// <summary>
        /// Totals mix widths: call counters are int, rows and bytes are long because they can pass
        /// the int range on large statements.
        /// </summary>
        public long RowsOut { get; set; }

        public int Calls { get; set; }

        public int CallsInFlight { get; set; }

        public int CallsFailed { get; set; }

        public long BytesReceived { get; set; }

        public long BytesSent { get; set; }

        public long PartitionsTotal { get; set; }

        public long FilesTotal { get; set; }

        /// <summary>
        /// Rate over the reading; not derivable from the other totals alone because the time base
        /// is the snapshot's.
        /// </summary>
        public double BytesPerSecond { get; set; }
    }

    /// <summary>
    /// The calls in a progress reading: per node the most significant calls and per server call template
    /// how often, long and how large.
    /// </summary>
    public sealed class ProgressReadingCallLog
    {
        /// <summary>
        /// Set when parameter values are included in the calls.
        /// </summary>
        public bool ValuesIncluded { get; set; }

        /// <summary>
        /// Set when the nodes carry their steps of the statement.
        /// </summary>
        public bool StepsAvailable { get; set; }

        /// <summary>
        /// The limits the call lists were cut to, stored so a reader knows a short list may be a
        /// truncated one.
        /// </summary>
        public int MaximumCallsListedFirst { get; set; }

        public int MaximumCallsListedSlowest { get; set; }

        public int MaximumCallsListedFailed { get; set; }

        /// <summary>
        /// Counts across all nodes, including calls not listed individually.
        /// </summary>
        public int CallsTotal { get; set; }

        public int CallsFailed { get; set; }

        /// <summary>
        /// Per node with calls (a node without calls is left out).
        /// </summary>
        public List<ProgressReadingNodeCalls> Nodes { get; set; } = new List<ProgressReadingNodeCalls>();
    }

    /// <summary>
    /// The selection of web calls of one node.
    /// </summary>
    public sealed class ProgressReadingNodeCalls
    {
        /// <summary>
        /// Matches a node id in ProgressReading.Nodes.
        /// </summary>
        public long NodeId { get; set; }

        public int CallsTotal { get; set; }

        public int CallsFailed { get; set; }

        /// <summary>
        /// Calls that matched no server call template.
        /// </summary>
        public int CallsWithoutTemplate { get; set; }

        /// <summary>
        /// Only the selected calls (first, slowest, failed); the template aggregates below still
        /// count every call.
        /// </summary>
        public List<ProgressReadingCall> Calls { get; set; } = new List<ProgressReadingCall>();

        /// <summary>
        /// The calls of the node added up per server call template.
        /// </summary>
        public List<ProgressReadingCallTemplate> Templates { get; set; } = new List<ProgressReadingCallTemplate>();
    }

    /// <summary>
    /// One web call of a node.
    /// </summary>
    public sealed class ProgressReadingCall
    {
        public long Id { get; set; }

        /// <summary>
        /// The step of the statement the call belongs to; null when unknown.
        /// </summary>
        public long? SqlExecutionStepId { get; set; }

        /// <summary>
        /// The server call template the call matched — null when it matched none.
        /// </summary>
        public int? TemplateId { get; set; }

        public string Action { get; set; }

        public string CallName { get; set; }

        /// <summary>
        /// The partition the call ran on.
        /// </summary>
        public string Partition { get; set; }

        public DateTime StartedUtc { get; set; }

        /// <summary>
        /// Absent while still in progress.
        /// </summary>
        public DateTime? EndedUtc { get; set; }

        /// <summary>
        /// Null while the call is running, like EndedUtc.
        /// </summary>
        public double? DurationMs { get; set; }

        public double? DurationIoMs { get; set; }

        public double? DurationCpuMs { get; set; }

        public double? DurationSleepMs { get; set; }

        public long? Rows { get; set; }

        public long? BytesSent { get; set; }

        public long? BytesReceived { get; set; }

        public int? RoundTrips { get; set; }

        public bool IsCompleted { get; set; }

        public bool Successful { get; set; }

        /// <summary>
        /// A cached call still counts in the template's Calls total.
        /// </summary>
        public bool FromCache { get; set; }

        public int? HttpStatusCode { get; set; }

        public string ErrorMessageCode { get; set; }

        public string ErrorMessage { get; set; }

        public string Url { get; set; }

        /// <summary>
        /// The parameters of the call.
        /// </summary>
        public string Parameters { get; set; }

        /// <summary>
        /// The parameters from the query string.
        /// </summary>
        public string PublicQueryParameters { get; set; }

        /// <summary>
        /// Identifiers returned by the remote side, kept as one string.
        /// </summary>
        public string RemoteCorrelationIds { get; set; }
    }

    /// <summary>
    /// One server call template matched by calls of a node, with the aggregate of its calls.
    /// </summary>
    public sealed class ProgressReadingCallTemplate
    {
        public int Id { get; set; }

        public string Action { get; set; }

        public string CallName { get; set; }

        public string Url { get; set; }

        /// <summary>
        /// Calls that matched the template (from the cache included).
        /// </summary>
        public int Calls { get; set; }

        /// <summary>
        /// Calls of the template not yet ended; their durations are not yet in DurationMs.
        /// </summary>
        public int CallsInFlight { get; set; }

        public int CallsFailed { get; set; }

        public int CallsFromCache { get; set; }

        public long Rows { get; set; }

        public long BytesSent { get; set; }

        public long BytesReceived { get; set; }

        /// <summary>
        /// Summed over all calls of the template, so dividing by Calls gives the average, e.g. 1200
        /// ms over 4 calls is 300 ms each.
        /// </summary>
        public double DurationMs { get; set; }

        /// <summary>
        /// Median and 95th percentile per call — the tail that the average hides.
        /// </summary>
        public double? DurationMedianMs { get; set; }

        public double? DurationP95Ms { get; set; }

        /// <summary>
        /// Null when no call of the template has a duration yet.
        /// </summary>
        public double? DurationMaxMs { get; set; }
    }
}
