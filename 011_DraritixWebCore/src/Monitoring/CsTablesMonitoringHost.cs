using System.Data.Common;
using Draritix.Web.Core.Site;

namespace Draritix.Web.Core.Monitoring;

/// <summary>
/// The parts of a monitoring host that a workflow writes into its own tables, and that
/// follow the naming of the tables of the status pages: 'cs_node_processes' and so on.
/// </summary>
public abstract class CsTablesMonitoringHost : IMonitoringHost, IMonitoringMessages
{
  private MonitoringDatabase _database;

  // Whether the id of the own node is present in the process record of this run.
  private bool _nodeIdentified;

  // When the id of the own node may be tried next; at most once an hour.
  private DateTime _lastAttemptUtc = DateTime.MinValue;

  private readonly string _nodeName;
  private readonly string _productCode;

  protected CsTablesMonitoringHost(MonitoringDatabase database, AdminMonitoringOptions options, string nodeName, string productCode)
  {
    _database = database;
    _nodeName = nodeName;
    _productCode = productCode;

    Options = options;
  }

  public AdminMonitoringOptions Options { get; }
  public string NodeName => _nodeName;
  public string ProductCode => _productCode;
  public MonitoringDatabase Database { get => _database; set => _database = value; }
  public string TablePrefix => "cs_";
  public string NodesTable => "cs_node_processes";
  /// <summary>
  /// No refusals table: the refusals of these products are read from the columns of cs_node_states.
  /// </summary>
  public string RefusalsTable => null;
  public string ProcessKeyColumn => "id";
  public string ProcessReferenceColumn => "npr_id";
  public string EventKeyColumn => "id";
  public bool HasDatabase => _database != null;
  /// <summary>
  /// Throws when no database is set, instead of returning a failed task from a null reference.
  /// </summary>
  public Task<DbConnection> OpenAsync(CancellationToken cancellationToken) => (_database ?? throw new InvalidOperationException("database")).OpenAsync(cancellationToken);
  /// <summary>
  /// Without a database one connection is reported as in use, so a reading of zero only ever comes
  /// from a real count.
  /// </summary>
  public int ConnectionsInUse => _database?.ConnectionsInUse ?? 1;
  public bool RunsRetention => true; // Every host of these workflows takes care of retention.
  public bool ExtendedMinutes => false;
  public IMonitoringMessages Messages => this;

  public IReadOnlyDictionary<string, object> ExtraNodeColumns() => new Dictionary<string, object>();

  /// <summary>
  /// Registers the product code and the id of this node in the process record. The id lets
  /// the process records of a node be combined with the minutes and the states, which are
  /// written against the id of this node in the node list, without matching on the name.
  /// </summary>
  public async Task<IReadOnlyDictionary<string, object>> RegistrationColumnsAsync(DbConnection connection, NodeIdentity node, CancellationToken cancellationToken)
  {
    // The lookup runs on the connection of the registration, so the id is the one present when the
    // record is written; a node added later is taken up by WriteExtrasAsync.
    object nodeId = await NodeIdAsync(connection, cancellationToken).ConfigureAwait(false);

    return new Dictionary<string, object>
           {
             { "product_code", _productCode },
             { "nde_id", nodeId ?? DBNull.Value }
           };
  }

  /// <summary>
  /// The id of this node in the node list, or null when this node is not on it.
  /// </summary>
  private async Task<object> NodeIdAsync(DbConnection connection, CancellationToken cancellationToken)
  {
    await using var select = MonitoringSql.Command(connection, "select id from cs_nodes where code = @code", ("code", NodeName));

    var value = await select.ExecuteScalarAsync(cancellationToken).ConfigureAwait(false);

    // A missing row and a null column both count as not on the list.
    return value == null || value is DBNull ? null : value;
  }

  /// <summary>
  /// Writes the measures of the product and, at most once an hour until it is present, the id
  /// of this node into the process record of this run.
  /// </summary>
  public async Task WriteExtrasAsync(DbConnection connection, long nodeId, DateTime nowUtc, bool stopping, CancellationToken cancellationToken)
  {
    await WriteMeasuresAsync(connection, nodeId, nowUtc, stopping, cancellationToken).ConfigureAwait(false);

    // At most one attempt an hour: with a heartbeat each minute and a node that is missing from
    // the node list, sixty lookups an hour become one.
    if (!_nodeIdentified && nowUtc >= _lastAttemptUtc)
    {
      _lastAttemptUtc = nowUtc.AddHours(1);

      // The condition "nde_id is null" keeps an id that is already written, and when the node is
      // not in the list the subquery gives null, so the record stays as it was.
      await using var update = MonitoringSql.Command(connection, "update cs_node_processes set nde_id = (select n.id from cs_nodes n where n.code = @code) where id = @id and nde_id is null", ("code", NodeName), ("id", nodeId));
      await update.ExecuteNonQueryAsync(cancellationToken).ConfigureAwait(false);

      // The flag follows what is written, not one attempt: this node can exist only after
      // the start, as at a deployment.
      _nodeIdentified = await NodeIdAsync(connection, cancellationToken).ConfigureAwait(false) != null;
    }
  }

  /// <summary>
  /// Writes the per-minute measures kept by the product itself.
  /// </summary>
  protected abstract Task WriteMeasuresAsync(DbConnection connection, long nodeId, DateTime nowUtc, bool stopping, CancellationToken cancellationToken);

  /// <summary>
  /// Removes the expired records that belong to the product.
  /// </summary>
  public abstract Task<int> RemoveExpiredExtrasAsync(DbConnection connection, CancellationToken cancellationToken);

  public abstract bool IsOwnLine(string json);

  public abstract string KindOf(string path, string query);
  public abstract string OriginOf(string messageCode);
  public abstract object State(CommonNodeState common);

  #region Messages

  public abstract void EventsNotWritten(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, int count, string error);

  public abstract void TableMissing(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, string table, int minutes);

  public abstract void HeartbeatNotWritten(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, string error);

  public abstract void Registered(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, long nodeId, NodeIdentity node);

  public abstract void Removed(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, int days, int events, int minutes, int nodes);

  public abstract void HeartbeatStopped(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, Exception exception);

  #endregion
}
