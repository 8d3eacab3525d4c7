using Draritix.Basics;

namespace Draritix.Web.Core.Monitoring;

/// <summary>
/// The messages written by the monitoring into its log.
/// </summary>
public interface IMonitoringMessages
{
    /// <summary>Whether the line is one of our own entries.</summary>
    bool IsOwnLine (string json);

    /// <summary>The events could not be written.</summary>
    void EventsNotWritten (GlobalState owner, ExecutionOptions executionOptions, int count, string error);

    /// <summary>A table is missing.</summary>
    void TableMissing (GlobalState owner, ExecutionOptions executionOptions, string table, int minutes);

    /// <summary>The heartbeat could not be written.</summary>
    void HeartbeatNotWritten (GlobalState owner, ExecutionOptions executionOptions, string error);

    /// <summary>The node was registered.</summary>
    void Registered (GlobalState owner, ExecutionOptions executionOptions, long nodeId, NodeIdentity node);

    /// <summary>Old rows were removed.</summary>
    void Removed (GlobalState owner, ExecutionOptions executionOptions, int days, int events, int minutes, int nodes);

    /// <summary>The heartbeat stopped because of an exception.</summary>
    void HeartbeatStopped (GlobalState owner, ExecutionOptions executionOptions, Exception exception);
}
