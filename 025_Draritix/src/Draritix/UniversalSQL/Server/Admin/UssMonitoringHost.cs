using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Threading;
using System.Threading.Tasks;

using Draritix.Basics;

using Draritix.Web.Core.Monitoring;

namespace Draritix.UniversalSQL.Server.Admin;

/*
  UniversalSQL Server keeps the monitoring of its admin pages in memory. It has no database of its own, so the
  heartbeat, the events of the admin pages and the removing of what is older than the retention have nothing to
  write and do nothing.
*/

/// <summary>
/// The monitoring host of UniversalSQL Server. It has no database: the monitoring stays in memory.
/// </summary>
public sealed class UssMonitoringHost
    : IMonitoringHost, IMonitoringMessages
{
    /// <summary>
    /// Lowercase product code under which this host identifies itself to the monitoring.
    /// </summary>
    public const string PRODUCT_CODE = "universalsqlserver";

    /// <summary>
    /// Read once per process from the assembly of this type, so every instance reports the same
    /// version.
    /// </summary>
    public static readonly string ProductVersion = NodeIdentity.VersionOf(typeof(UssMonitoringHost).Assembly);

    private readonly string nodeName;

    /// <summary>
    /// The node name is stored as given; it is not checked for null or empty here.
    /// </summary>
    public UssMonitoringHost(string nodeName)
    {
        this.nodeName = nodeName;
    }

    public string NodeName => nodeName;

    /// <summary>
    /// Prefix for monitoring table names; with no database it only names tables in messages such as
    /// TableMissing.
    /// </summary>
    public string TablePrefix => "uss_";

    // There is no database: the monitoring is kept in the memory of the process. A host with no database never
    // calls OpenAsync.
    public bool HasDatabase => false;

    /// <summary>
    /// Always throws, because HasDatabase is false and callers are expected not to open a
    /// connection.
    /// </summary>
    public Task<DbConnection> OpenAsync(CancellationToken cancellationToken)
      => throw new InvalidOperationException("Contoso UniversalSQL Server keeps its monitoring in memory and has no database.");

    // There is no database, so there is never a connection to be in use.
    public int ConnectionsInUse => 0;

    /// <summary>
    /// Retention is never run by this host, so nothing is removed on a schedule.
    /// </summary>
    public bool RunsRetention => false;

    public bool ExtendedMinutes => false;

    /// <summary>
    /// The host itself supplies the messages, so both interfaces share one instance.
    /// </summary>
    public IMonitoringMessages Messages => this;

    /// <summary>
    /// The query string plays no part; only the path decides the kind.
    /// </summary>
    public string KindOf(string path, string query)
      => KindOfRequest(path);

    public static string KindOfRequest(string path)
    {
        // Trailing slashes are removed and case is ignored, so "/Admin/" and "/admin" both give
        // "admin"; a path of only "/" becomes empty and so counts as "home".
        var trimmed = path.TrimEnd('/').ToLowerInvariant();

        // The "/admin/" prefix check stops "/administrator" from counting as an admin page.
        if (trimmed == "/admin" || trimmed.StartsWith("/admin/", StringComparison.Ordinal))
        {
            return "admin";
        }

        // The checks directed at this host: /heartbeat and /test.
        if (trimmed == "/heartbeat" || trimmed == "/test")
        {
            return "probe";
        }

        if (trimmed.Length == 0)
        {
            return "home";
        }

        return "other";
    }

    /// <summary>
    /// Every message code starting with "itgenpgm" counts as "start", the monitoring messages below
    /// included.
    /// </summary>
    public string OriginOf(string messageCode)
      => messageCode.StartsWith("itgenpgm", StringComparison.Ordinal) ? "start" : "other";

    /// <summary>
    /// A new empty dictionary on each call, so callers may change it without touching other calls.
    /// </summary>
    public IReadOnlyDictionary<string, object?> ExtraNodeColumns()
      => new Dictionary<string, object?>();

    // There is no repository, so there is nothing else to add than the common state.
    public object State(CommonNodeState common)
      => common;

    // There is no database, so there is nothing to write into it.
    public Task WriteExtrasAsync(DbConnection connection, long nodeId, DateTime nowUtc, bool stopping, CancellationToken cancellationToken)
      => Task.CompletedTask;

    // There is no database, so there is nothing to remove from it.
    public Task<int> RemoveExpiredExtrasAsync(DbConnection connection, CancellationToken cancellationToken)
      => Task.FromResult(0);

    // The lines about the failures of the monitoring itself: events not kept and a stopped heartbeat.
    public bool IsOwnLine(string json)
      => json.Contains("itgenpgm221", StringComparison.Ordinal) || json.Contains("itgenpgm226", StringComparison.Ordinal);

    /// <summary>
    /// Code itgenpgm221 is one of the two codes IsOwnLine looks for; changing it here breaks that
    /// check.
    /// </summary>
    public void EventsNotWritten(GlobalState owner, ExecutionOptions executionOptions, int count, string error)
      => DraritixTrace.WriteLine(owner, executionOptions, $"{count:N0} events of the admin pages could not be kept: {error}", "itgenpgm221", LoggingLevel.Debug);

    public void TableMissing(GlobalState owner, ExecutionOptions executionOptions, string table, int minutes)
      => DraritixTrace.WriteLine(owner, executionOptions, $"Table '{table}' of the admin pages is missing; Contoso UniversalSQL Server keeps its monitoring in memory. The monitoring tries again in {minutes:N0} minutes.", "itgenpgm222", LoggingLevel.Debug);

    public void HeartbeatNotWritten(GlobalState owner, ExecutionOptions executionOptions, string error)
      => DraritixTrace.WriteLine(owner, executionOptions, "The heartbeat of the admin pages could not be kept: " + error, "itgenpgm223", LoggingLevel.Debug);

    public void Registered(GlobalState owner, ExecutionOptions executionOptions, long nodeId, NodeIdentity node)
      => DraritixTrace.WriteLine(owner, executionOptions, $"Registered process {node.ProcessId:N0} on '{node.MachineName}' as process start {nodeId:N0} of node '{NodeName}'.", "itgenpgm224", LoggingLevel.Info);

    /// <summary>
    /// The object id is the sum of all removed events, minutes and process starts; for example 10
    /// events, 5 minutes and 2 starts give 17.
    /// </summary>
    public void Removed(GlobalState owner, ExecutionOptions executionOptions, int days, int events, int minutes, int nodes)
      => DraritixTrace.WriteLine(owner, executionOptions, $"Removed what the admin pages keep beyond its retention: {events:N0} events older than {days:N0} days, {minutes:N0} minutes, {nodes:N0} process starts.", "itgenpgm225", LoggingLevel.Info);

    /// <summary>
    /// Code itgenpgm226 is also matched by IsOwnLine and must stay in step with it.
    /// </summary>
    public void HeartbeatStopped(GlobalState owner, ExecutionOptions executionOptions, Exception exception)
      => DraritixTrace.WriteLine(owner, executionOptions, "The heartbeat of the admin pages stopped: " + exception.ToStringWithData(owner, executionOptions), "itgenpgm226", LoggingLevel.Debug);
}
