using System;
using System.Collections.Generic;
using System.Linq;

namespace Draritix.Basics;

/// <summary>
/// Read of a running SQL statement's progress state.
/// </summary>
public sealed class ProgressSnapshot
{
    /// <summary>SQL text of the running statement.</summary>
    public string Statement { get; set; }

    /// <summary>Identifier of the statement execution, or <c>null</c> when unknown.</summary>
    public Guid? SqlStatementId { get; set; }

    /// <summary>UTC timestamp of when statement execution started.</summary>
    public DateTime? StartedUtc { get; set; }

    /// <summary>UTC timestamp of when statement execution completed, or <c>null</c> while
    /// the statement is still running.</summary>
    public DateTime? EndedUtc { get; set; }

    /// <summary>UTC wall clock at the moment this state was captured.</summary>
    public DateTime TakenUtc { get; set; }

    /// <summary>Time elapsed in milliseconds.</summary>
    public double ElapsedMs { get; set; }

    /// <summary>True while the statement is running.</summary>
    public bool IsRunning { get; set; }

    /// <summary>True once the statement failed.</summary>
    public bool IsFailed { get; set; }

    /// <summary>Failure message, or <c>null</c> when <see cref="IsFailed"/> is false.</summary>
    public string FailureMessage { get; set; }

    /// <summary>Root node of the progress tree.</summary>
    public ProgressNode Root { get; set; }

    /// <summary>
    /// The list reference is readonly and exposed without a setter, so callers fill or clear this
    /// same instance instead of replacing it. It starts out empty, which keeps lookups from ever
    /// seeing a null list.
    /// </summary>
    private readonly List<ProgressNode> nodes = new List<ProgressNode>();

    /// <summary>Flat list of the nodes in the tree at snapshot time.</summary>
    public List<ProgressNode> Nodes => nodes;

    /// <summary>Number of nodes left out of <see cref="Nodes"/>.</summary>
    public int NodesLeftOut { get; set; }

    /// <summary>Total rows pushed out so far.</summary>
    public long RowsOut { get; set; }

    /// <summary>Number of calls executed under this snapshot.</summary>
    public int Calls { get; set; }

    /// <summary>Number of calls currently in flight.</summary>
    public int CallsInFlight { get; set; }

    /// <summary>Number of calls that failed.</summary>
    public int CallsFailed { get; set; }

    /// <summary>Cumulative bytes read from external sources.</summary>
    public long BytesReceived { get; set; }

    /// <summary>Cumulative bytes written to external sinks.</summary>
    public long BytesSent { get; set; }

    /// <summary>Number of partitions worked on so far.</summary>
    public long PartitionsTotal { get; set; }

    /// <summary>Number of files loaded so far.</summary>
    public long FilesTotal { get; set; }

    /// <summary>Cumulative I/O throughput in bytes per second.</summary>
    public double BytesPerSecond { get; set; }

    /// <summary>Id of the limiting node, or <c>null</c> when unknown.</summary>
    public long? LimitingNodeId { get; set; }

    /// <summary>Ids of the nodes on the critical path.</summary>
    public List<long> CriticalPathNodeIds { get; set; } = new();

    /// <summary>Wall-clock window in which the critical path was active (ms).</summary>
    public double CriticalWindowMs { get; set; }

    /// <summary>Whether the critical path was measured.</summary>
    public bool IsCriticalPathMeasured { get; set; }

    /// <summary>True iff the node is on the critical path.</summary>
    public bool IsOnCriticalPath(GlobalState owner, ExecutionOptions executionOptions, long id)
        => CriticalPathNodeIds.Contains(id);

    /// <summary>True iff the first node is on the critical path and the other node is directly
    /// next to it on that path.</summary>
    public bool IsOnCriticalPath(GlobalState owner, ExecutionOptions executionOptions, long oneId, long otherId)
    {
        // A linear scan over the path list. If oneId is not present, the method returns false even
        // when otherId is on the path.
        int idx = CriticalPathNodeIds.IndexOf(oneId);
        if (idx < 0) return false;
        // Adjacency is checked only around the first index where oneId occurs, so later duplicates
        // of oneId in the path are not considered. Either neighbour counts, so the order of the
        // two ids on the path does not matter.
        return (idx > 0 && CriticalPathNodeIds[idx - 1] == otherId)
            || (idx + 1 < CriticalPathNodeIds.Count && CriticalPathNodeIds[idx + 1] == otherId);
    }

    /// <summary>Find a node by id in <see cref="Nodes"/>, or <c>null</c> when not found.</summary>
    public ProgressNode GetNodeById(GlobalState owner, ExecutionOptions executionOptions, long id)
    {
        // This is a linear search that returns the first match, so it finds only nodes kept in
        // Nodes. A node counted in NodesLeftOut gives null here even though it belongs to the
        // tree.
        foreach (ProgressNode current in Nodes) if (current.Id == id) return current;
        return null;
    }
}
