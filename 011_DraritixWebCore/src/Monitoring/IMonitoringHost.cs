using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Threading;
using System.Threading.Tasks;

namespace Draritix.Web.Core.Monitoring;

/// <summary>
/// How an admin app distinguishes, names and stores its own kinds of measure.
///
/// The monitoring behind the admin pages is common; only these differ.
/// </summary>
public interface IMonitoringHost
{
    /// <summary>
    /// The prefix of the names of the tables of the monitoring.
    /// </summary>
    string TablePrefix { get; }

    /// <summary>
    /// Whether there is a database to write the monitoring into.
    /// </summary>
    bool HasDatabase { get; }

    /// <summary>
    /// Opens a connection of the monitoring database.
    /// </summary>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns>A connection.</returns>
    Task<DbConnection> OpenAsync(CancellationToken cancellationToken);

    /// <summary>
    /// How many connections of the pool of the monitoring database are open.
    /// </summary>
    int ConnectionsInUse { get; }

    /// <summary>
    /// The table with the nodes; '{prefix}nodes'.
    /// </summary>
    public string NodesTable => TablePrefix + "nodes";

    /// <summary>
    /// The table with the refusals; '{prefix}refusals'.
    /// </summary>
    public string RefusalsTable => TablePrefix + "refusals";

    /// <summary>
    /// Whether this role keeps the heartbeat and removes what is beyond the retention.
    /// </summary>
    bool RunsRetention { get; }

    /// <summary>
    /// Whether this role records extended measures per minute.
    /// </summary>
    bool ExtendedMinutes { get; }

    /// <summary>
    /// The column by which a process is identified within the monitoring database; 'node_id'.
    /// </summary>
    public string ProcessKeyColumn => "node_id";

    /// <summary>
    /// The column that refers to a process; 'node_id'.
    /// </summary>
    public string ProcessReferenceColumn => "node_id";

    /// <summary>
    /// The column by which an event is identified within the monitoring database; 'event_id'.
    /// </summary>
    public string EventKeyColumn => "event_id";

    /// <summary>
    /// The columns that this role adds to the registration of a node.
    /// </summary>
    /// <param name="connection">The open connection to use.</param>
    /// <param name="node">What registers.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns>Those columns with their values; empty for none.</returns>
    Task<IReadOnlyDictionary<string, object?>> RegistrationColumnsAsync(DbConnection connection, NodeIdentity node, CancellationToken cancellationToken)
        => Task.FromResult<IReadOnlyDictionary<string, object?>>(new Dictionary<string, object?>());

    /// <summary>
    /// The kind of the request to determine by its path and, for the paths that serve all of them, its query.
    /// </summary>
    /// <param name="path">The path.</param>
    /// <param name="query">The query, without the leading question mark; empty for none.</param>
    /// <returns>The kind.</returns>
    string KindOf(string path, string query);

    /// <summary>
    /// The origin of a message, given its code.
    /// </summary>
    /// <param name="messageCode">The code of the message.</param>
    /// <returns>The origin.</returns>
    string OriginOf(string messageCode);

    /// <summary>
    /// The messages of the monitoring.
    /// </summary>
    IMonitoringMessages Messages { get; }

    /// <summary>
    /// The extra columns that this role writes with a node; empty for none.
    /// </summary>
    /// <returns>The columns with their values.</returns>
    IReadOnlyDictionary<string, object?> ExtraNodeColumns();

    /// <summary>
    /// The state of this node that this role makes public.
    /// </summary>
    /// <param name="common">The state that is common to all hosts.</param>
    /// <returns>The state.</returns>
    object State(CommonNodeState common);

    /// <summary>
    /// Writes what this role adds on a pass of the heartbeat.
    /// </summary>
    /// <param name="connection">The open connection to use.</param>
    /// <param name="nodeId">The key of this node as in the monitoring database.</param>
    /// <param name="nowUtc">The instant of this pass, in UTC.</param>
    /// <param name="stopping">Whether the heartbeat is stopping.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns>The task that writes.</returns>
    Task WriteExtrasAsync(DbConnection connection, long nodeId, DateTime nowUtc, bool stopping, CancellationToken cancellationToken);

    /// <summary>
    /// Removes what this role keeps in its own tables beyond the retention of the monitoring.
    /// </summary>
    /// <param name="connection">The open connection to use.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns>How many rows were removed.</returns>
    Task<int> RemoveExpiredExtrasAsync(DbConnection connection, CancellationToken cancellationToken);
}
