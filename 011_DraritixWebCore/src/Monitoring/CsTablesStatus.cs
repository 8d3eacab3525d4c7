using System.Data.Common;
using System.Globalization;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Web.Core.Site;
using static Draritix.Web.Core.Monitoring.AdminPageKit;

namespace Draritix.Web.Core.Monitoring;

/// <summary>
/// The way in which the console program of a product reads its own tables from the same
/// database as the monitoring writes to: opening the connection named in the configuration.
/// </summary>
public static class CsTablesStatus
{
  public const string MISSING = "A table of the admin pages is missing; upgrade data model V9 of tcustomerservice.";

  /// <summary>
  /// The database named in the configuration. Null, with a message on the output, when no
  /// database is named or it is not a PostgreSQL database with a host.
  /// </summary>
  public static MonitoringDatabase Open(GlobalState owner, ExecutionOptions executionOptions, ConnectionManager manager, string databaseName, string applicationName, TextWriter output, string containerAlias = null)
  {
    if (string.IsNullOrEmpty(databaseName))
    {
      output.WriteLine("No DatabaseName in the configuration; nothing to read.");

      return null;
    }

    manager.SetDatabaseFullName(owner, executionOptions, databaseName);

    var database = MonitoringDatabase.Create(owner, executionOptions, manager, applicationName, containerAlias);

    if (database == null)
    {
      output.WriteLine($"Database '{databaseName}' is not a PostgreSQL database with a host; nothing to read.");
    }

    return database;
  }

  /// <summary>
  /// The parameters of the reads of the last hour: its start, the node name and the machine
  /// name.
  /// </summary>
  public static Action<DbCommand> LastHourOf(CsTablesMonitoringHost host)
  {
    // The start is fixed when the action is made, so every read that uses the same action covers
    // the same hour, even when they run some seconds apart.
    var since = DateTime.UtcNow.AddHours(-1);

    return command =>
           {
             Parameter(command, "since", since);
             Parameter(command, "nodename", host.NodeName);
             Parameter(command, "machine", Environment.MachineName);
           };
  }

  /// <summary>
  /// The rows of an SQL text with <c>{0}</c> filled in for this node.
  /// </summary>
  public static List<object[]> Rows(CsTablesMonitoringHost host, string sql, List<string> notices)
  {
    // The condition for this node is filled in as text for {0}, while the times and names go in as
    // parameters.
    var nodeId = AdminSite.ThisNodeOf(host.ProductCode);

    // The SQL text is formatted with the node condition before the parameters are set; a literal
    // brace in the text must therefore be doubled, as in Events.
    return RowsAsync(host, string.Format(CultureInfo.InvariantCulture, sql, nodeId), LastHourOf(host), notices, MISSING, CancellationToken.None).GetAwaiter().GetResult();
  }

  /// <summary>
  /// The most recent run events of the last day: what the product kept of this node.
  /// </summary>
  public static List<Dictionary<string, object>> ProcessStarts(CsTablesMonitoringHost host, List<string> notices)
  {
    const int LAST_DAY = 1;
    const int RECENT = 5;
    var sql = "select machine_name, process_id, version, started_at, heartbeat_at, stopped_at " +
              "from cs_node_processes where product_code = @productcode and node_name = @nodename and machine_name = @machine " +
              $"and coalesce(stopped_at, heartbeat_at) >= now() - interval '{LAST_DAY} day' " +
              $"order by started_at desc limit {RECENT}";
    // Only the node name and machine parameters are used here; the "since" parameter is set as
    // well and remains unused by this text.
    var lastHour = LastHourOf(host);

    return RowsAsync(host, sql, command =>
                                {
                                  lastHour(command);
                                  Parameter(command, "productcode", host.ProductCode);
                                }, notices, MISSING, CancellationToken.None).GetAwaiter().GetResult()
                                                    .Select(row => new Dictionary<string, object>
                                                                   {
                                                                     { "Machine", row[0] },
                                                                     { "Process", row[1] },
                                                                     { "Version", row[2] },
                                                                     { "StartedUtc", Moment(row[3]) },
                                                                     { "HeartbeatUtc", Moment(row[4]) },
                                                                     { "StoppedUtc", Moment(row[5]) }
                                                                   })
                                                    .ToList();
  }

  /// <summary>
  /// The totals of the requests of the last hour: the full minutes are counted.
  /// </summary>
  public static Dictionary<string, long> LastHour(CsTablesMonitoringHost host, List<string> notices)
  {
    // Refusals are counted among the 4xx statuses, so they are subtracted to give the client
    // errors alone; probes and admin requests are left out of all totals.
    var sql = "select sum(requests), sum(status_4xx - refused), sum(status_5xx), sum(refused) " +
              "from cs_node_minutes where {0} and minute_at >= @since and kind not in ('probe', 'admin')";
    // An aggregate without rows still gives one row of nulls; the empty array only covers a failed
    // read, and Long of a null gives the zero.
    var row = Rows(host, sql, notices).FirstOrDefault() ?? new object[4];

    return new Dictionary<string, long>
           {
             { "Requests", Long(row[0]) },
             { "ClientErrors", Long(row[1]) },
             { "ServerErrors", Long(row[2]) },
             { "Refused", Long(row[3]) }
           };
  }

  /// <summary>
  /// The totals of the refusals of the common kinds of the last hour.
  /// </summary>
  public static Dictionary<string, long> CommonRefusals(CsTablesMonitoringHost host, List<string> notices)
  {
    var sql = "select sum(refused_rate), sum(refused_concurrency), sum(refused_load), sum(refused_attack), " +
              "sum(refused_country), sum(refused_filter), sum(delayed_authentication) " +
              "from cs_node_states where {0} and minute_at >= @since";
    var row = Rows(host, sql, notices).FirstOrDefault() ?? new object[7];

    return new Dictionary<string, long>
           {
             { "RatePerSender", Long(row[0]) },
             { "SenderAtATime", Long(row[1]) },
             { "LoadLimit", Long(row[2]) },
             { "AttackPrevention", Long(row[3]) },
             { "Country", Long(row[4]) },
             { "Filter", Long(row[5]) },
             { "AuthenticationDelayed", Long(row[6]) }
           };
  }

  /// <summary>
  /// The messages of the last hour, by message code, highest occurrence first.
  /// </summary>
  public static List<Dictionary<string, object>> Events(CsTablesMonitoringHost host, List<string> notices)
  {
    const int LIMIT = 20;
    // The doubled braces leave a literal {0} after interpolation, for Rows to fill in. Each row
    // counts itself once plus the repeats that were suppressed, so a code with 3 rows and 5
    // suppressed counts 8.
    var sql = $"select message_code, max(level), count(*) + sum(suppressed) from cs_events where {{0}} and occurred_at >= @since " +
              $"group by message_code order by 3 desc limit {LIMIT}";

    return Rows(host, sql, notices).Select(row => new Dictionary<string, object>
                                                  {
                                                    { "Code", row[0] },
                                                    { "Level", row[1] },
                                                    { "Count", Long(row[2]) }
                                                  })
                                   .ToList();
  }

  /// <summary>
  /// Writes the head of the message of a status page console program: the run, and the last
  /// hour of the own node.
  /// </summary>
  public static void WriteHead(TextWriter output, string node, IEnumerable<Dictionary<string, object>> processStarts, IReadOnlyDictionary<string, long> lastHour)
  {
    output.WriteLine($"Node {node}, data of {Seconds(DateTime.UtcNow)}.");

    foreach (var start in processStarts)
    {
      // The stop time is shown only for a run that has stopped; a running process has no stopped
      // value.
      output.WriteLine($"Process {start["Process"]} on {start["Machine"]}, version {start["Version"]}, started {Seconds((DateTime?)start["StartedUtc"])}, heartbeat {Seconds((DateTime?)start["HeartbeatUtc"])}{(start["StoppedUtc"] is DateTime stopped ? ", stopped " + Seconds(stopped) : string.Empty)}.");
    }

    output.WriteLine($"Last hour: {string.Join(", ", lastHour.Select(pair => pair.Key + " " + pair.Value.ToString("N0", CultureInfo.InvariantCulture)))}.");
  }

  /// <summary>
  /// Writes the tail of the message of a status page console program: the events of the hour
  /// per code with their level, and the notices.
  /// </summary>
  public static void WriteTail(TextWriter output, IEnumerable<Dictionary<string, object>> events, IEnumerable<string> notices)
  {
    var list = events.ToList();

    // The list is built once so that it can be both counted and joined.
    output.WriteLine("Events: " + (list.Count == 0 ? "none" : string.Join(", ", list.Select(row => row["Code"] + " " + row["Level"] + " " + row["Count"]))) + ".");

    foreach (var notice in notices)
    {
      output.WriteLine(notice);
    }
  }
}
