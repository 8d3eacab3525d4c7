/*
 * Builds the specifications of three monitoring tables: one for process starts, one for requests
 * per minute and kind, and one for load per minute. Each method starts a specification from its
 * table name and code, adds columns and indexes, and ends with AddDefaultCentralLoggingMetrics
 * before returning it. The minute tables first call AddProcessColumn with their own table code.
 * Their natural keys begin with npr_id, which no AddColumn here adds. The process table links to
 * the nodes table through nde_id.
 */
using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// The tables in which the nodes of the services record their monitoring: one row per process start, the requests
/// per minute of a process and the load per minute of a process. Their columns are those that the node monitoring
/// of the web core writes (NodeMonitor, NodeStateMeasures and CsTablesMonitoringHost).
/// </summary>
public static partial class CustomerServiceUtility
{
  public static TableSpecification GetCsNodeProcessesTableSpecificationV9(
    GlobalState owner,
    ExecutionOptions executionOptions,
    IProviderManager manager
  )
  {
    // Starts the specification from the table name and code; every later call in this method adds
    // to this same object.
    var result = NewTableSpecification(owner, executionOptions, CsNodeProcessesTableName, CsNodeProcessesTableCode);

    result.Documentation = "Starts of the processes of the nodes of Draritix services, with the heartbeat and the latest load of each; rows are removed seven days after the last heartbeat when nothing refers to them anymore.";

    AddColumn(owner, executionOptions, result, "machine_name", "string", 240, null, null, false, null, null, null, null, "Name of the machine running the process.", null, null);
    AddColumn(owner, executionOptions, result, "process_id", "int32", null, null, null, false, null, null, null, null, "Identifier of the process on its machine.", null, null);
    AddColumn(owner, executionOptions, result, "node_name", "string", 60, null, null, false, null, null, null, null, "Name under which the node reports itself.", null, null);
    // Nullable, unlike machine_name, process_id, node_name and role, which every row must fill.
    AddColumn(owner, executionOptions, result, "version", "string", 30, null, null, true, null, null, null, null, "Version of the software of the process.", null, null);
    AddColumn(owner, executionOptions, result, "role", "string", 30, null, null, false, null, null, null, null, "Role of the process: writer, reader or web.", null, null);
    AddColumn(owner, executionOptions, result, "started_at", "datetime", null, null, null, false, null, null, null, null, "Moment the process started in UTC.", null, null);
    AddColumn(owner, executionOptions, result, "heartbeat_at", "datetime", null, null, null, false, null, null, null, null, "Moment of the latest heartbeat of the process in UTC.", null, null);
    // The only nullable moment column here; started_at and heartbeat_at are required on every row.
    AddColumn(owner, executionOptions, result, "stopped_at", "datetime", null, null, null, true, null, null, null, null, "Moment the process stopped in UTC; empty while it runs or when it ended without stopping.", null, null);
    AddColumn(owner, executionOptions, result, "product_code", "string", 30, null, null, true, null, null, null, null, "Code of the Draritix product the process runs.", null, null);
    // Precision 15 with scale 0 holds only whole numbers, up to 999,999,999,999,999. It is
    // nullable so that the foreign key below can clear it.
    AddColumn(owner, executionOptions, result, "nde_id", "decimal", null, 15, 0, true, null, null, null, null, "Node the process runs on, in cs_nodes; empty while the node is not on the list.", null, null);
    AddColumn(owner, executionOptions, result, "working_set_bytes", "int64", null, null, null, true, null, null, null, null, "Working set of the process in bytes at the latest heartbeat.", null, null);
    AddColumn(owner, executionOptions, result, "gc_heap_bytes", "int64", null, null, null, true, null, null, null, null, "Managed heap of the process in bytes at the latest heartbeat.", null, null);
    // Precision 4 with scale 1 allows values up to 999.9. A value such as 12.34 keeps a single
    // decimal.
    AddColumn(owner, executionOptions, result, "cpu_percent", "decimal", null, 4, 1, true, null, null, null, null, "Processor use of the process in percent since the previous heartbeat.", null, null);
    AddColumn(owner, executionOptions, result, "threads_busy", "int32", null, null, null, true, null, null, null, null, "Worker threads in use at the latest heartbeat.", null, null);
    AddColumn(owner, executionOptions, result, "threadpool_queue", "int64", null, null, null, true, null, null, null, null, "Work items waiting for a thread at the latest heartbeat.", null, null);
    AddColumn(owner, executionOptions, result, "db_connections_busy", "int32", null, null, null, true, null, null, null, null, "Database connections in use at the latest heartbeat, besides the one of the monitoring.", null, null);
    AddColumn(owner, executionOptions, result, "requests_in_flight", "int32", null, null, null, true, null, null, null, null, "Requests being handled at the latest heartbeat.", null, null);
    AddColumn(owner, executionOptions, result, "state_json", "string", null, null, null, true, null, null, null, null, "State of the process at the latest heartbeat in JSON.", null, null);

    // Unique index over the identifier column.
    result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_npr_pk", true, new[] { ID_COLUMN }));

    // A process registers itself again with the same machine, process and start, and then updates its row.
    result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_npr_nk", true, new[] { "machine_name", "process_id", "started_at" }));
    // Non-unique, so several starts of the same node on the same machine, each with its own
    // process and start moment, can share these values.
    result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_npr_n1", false, new[] { "product_code", "node_name", "machine_name" }));
    // Non-unique index over the foreign key column, shared by many processes on one node. It
    // carries the same name as the foreign key.
    result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_npr_nde_fk", false, new[] { "nde_id" }));

    // With SetNull, deleting a node leaves its process rows in place and empties their nde_id.
    // This only works because that column is nullable.
    result.ForeignKeys.Add(new ForeignKeySpecification(owner, executionOptions, "cs_npr_nde_fk", new[] { "nde_id" }, CsNodesTableName, new[] { ID_COLUMN }, ForeignKeyDeleteAction.SetNull));

    AddDefaultCentralLoggingMetrics(owner, executionOptions, manager, result, true, true);

    return result;
  }

  public static TableSpecification GetCsNodeMinutesTableSpecificationV9(
    GlobalState owner,
    ExecutionOptions executionOptions,
    IProviderManager manager
  )
  {
    // Same start as the process table, with the table name and code of the minutes table.
    var result = NewTableSpecification(owner, executionOptions, CsNodeMinutesTableName, CsNodeMinutesTableCode);

    result.Documentation = "Requests handled by a process of a node of Draritix services, per minute and kind of request, with the distribution of their durations.";

    // Added first, before the minute and kind columns, with this table's code.
    AddProcessColumn(owner, executionOptions, result, CsNodeMinutesTableCode);

    AddColumn(owner, executionOptions, result, "minute_at", "datetime", null, null, null, false, null, null, null, null, "Start of the minute in UTC.", null, null);
    AddColumn(owner, executionOptions, result, "kind", "string", 30, null, null, false, null, null, null, null, "Kind of the requests, such as probe or admin.", null, null);
    // The counters are not nullable and default to 0. A row inserted with only its key columns
    // therefore starts with every count at zero.
    AddColumn(owner, executionOptions, result, "requests", "int32", null, null, null, false, "0", null, null, null, "Requests handled.", null, null);
    AddColumn(owner, executionOptions, result, "requests_bot", "int32", null, null, null, false, "0", null, null, null, "Requests of bots.", null, null);
    // Per the column documentation, refused requests are also counted here. So refused is at most
    // status_4xx when both are filled as documented.
    AddColumn(owner, executionOptions, result, "status_4xx", "int32", null, null, null, false, "0", null, null, null, "Requests answered with a 4xx status, the refused ones included.", null, null);
    AddColumn(owner, executionOptions, result, "status_5xx", "int32", null, null, null, false, "0", null, null, null, "Requests answered with a 5xx status.", null, null);
    AddColumn(owner, executionOptions, result, "refused", "int32", null, null, null, false, "0", null, null, null, "Requests refused.", null, null);

    // Receives the table code and the name of the requests column. It is called after the counters
    // and before the process figures.
    AddResponseTimeBuckets(owner, executionOptions, result, CsNodeMinutesTableCode, "requests");

    // Only the first kind of each minute carries the figures of the process; the others leave them empty.
    AddColumn(owner, executionOptions, result, "working_set_bytes", "int64", null, null, null, true, null, null, null, null, "Working set of the process in bytes.", null, null);
    // Same precision and scale as cpu_percent in the process table, so up to 999.9.
    AddColumn(owner, executionOptions, result, "cpu_percent", "decimal", null, 4, 1, true, null, null, null, null, "Processor use of the process in percent.", null, null);

    // Unique index over the identifier column.
    result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_ndm_pk", true, new[] { ID_COLUMN }));

    // The counters of a minute that is written again are added to its row.
    result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_ndm_nk", true, new[] { "npr_id", "minute_at", "kind" }));
    // Non-unique, because many processes and kinds share one minute.
    result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_ndm_n1", false, new[] { "minute_at" }));

    AddDefaultCentralLoggingMetrics(owner, executionOptions, manager, result, true, true);

    return result;
  }

  public static TableSpecification GetCsNodeStatesTableSpecificationV9(
    GlobalState owner,
    ExecutionOptions executionOptions,
    IProviderManager manager
  )
  {
    // Same start as the other tables, with the table name and code of the states table.
    var result = NewTableSpecification(owner, executionOptions, CsNodeStatesTableName, CsNodeStatesTableCode);

    result.Documentation = "Load of a process of a node of Draritix services per minute: requests in progress and queued, refusals per reason and the use of memory and processor.";

    // Added before minute_at, with this table's code, as in the minutes table.
    AddProcessColumn(owner, executionOptions, result, CsNodeStatesTableCode);

    // Unlike the minutes table, there is no kind column. The natural key below therefore allows
    // one row per process per minute.
    AddColumn(owner, executionOptions, result, "minute_at", "datetime", null, null, null, false, null, null, null, null, "Start of the minute in UTC.", null, null);

    // Each pair gives a column code and its documentation. The loop turns all ten into columns of
    // the same shape, keeping their order in the array.
    foreach (var (columnCode, documentation) in new (string, string)[]
               {
                 ("in_progress_max",        "Most requests in progress at the same time."),
                 ("queued_max",             "Most requests queued at the same time."),
                 ("reserved_in_use_max",    "Most reserved places in use at the same time."),
                 ("refused_rate",           "Requests refused for exceeding the rate per sender."),
                 ("refused_concurrency",    "Requests refused for exceeding the requests of a sender at a time."),
                 ("refused_load",           "Requests refused for the load of the node."),
                 ("refused_attack",         "Requests refused to prevent an attack."),
                 ("refused_country",        "Requests refused for the country of the sender."),
                 ("refused_filter",         "Requests refused by a filter."),
                 ("delayed_authentication", "Authentications delayed.")
               })
    {
      // Every column from the array is int32, not nullable and defaults to 0. An inserted row thus
      // has all ten figures at zero until they are set.
      AddColumn(owner, executionOptions, result, columnCode, "int32", null, null, null, false, "0", null, null, null, documentation, null, null);
    }

    AddColumn(owner, executionOptions, result, "working_set_bytes", "int64", null, null, null, true, null, null, null, null, "Working set of the process in bytes at the end of the minute.", null, null);
    // Precision 5 with scale 1, one digit more than cpu_percent in the other two tables, so values
    // up to 9999.9 fit.
    AddColumn(owner, executionOptions, result, "cpu_percent", "decimal", null, 5, 1, true, null, null, null, null, "Processor use of the process in percent at the end of the minute.", null, null);
    AddColumn(owner, executionOptions, result, "gc_heap_bytes", "int64", null, null, null, true, null, null, null, null, "Managed heap of the process in bytes at the end of the minute.", null, null);
    // Nullable like the other process figures. This one is documented as a maximum over the
    // minute, while the three before it are taken at the end of the minute.
    AddColumn(owner, executionOptions, result, "threadpool_queue", "int64", null, null, null, true, null, null, null, null, "Most work items waiting for a thread.", null, null);

    // Unique index over the identifier column.
    result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_nds_pk", true, new[] { ID_COLUMN }));

    // A minute that is written again is merged into its row.
    result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_nds_nk", true, new[] { "npr_id", "minute_at" }));
    // Non-unique, because every process writes a row for the same minute.
    result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_nds_n1", false, new[] { "minute_at" }));

    // Called with the same two flags as in the other two methods here.
    AddDefaultCentralLoggingMetrics(owner, executionOptions, manager, result, true, true);

    return result;
  }
}
