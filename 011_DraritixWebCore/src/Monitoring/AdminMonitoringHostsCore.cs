using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Draritix.Basics;
using Draritix.Data;

using Npgsql;

namespace Draritix.Web.Core.Monitoring;

/// <summary>
/// The message codes that a host which keeps its monitoring in memory uses.
/// </summary>
/// <param name="EventsNotWritten">Message code for a batch of events that could not be kept.</param>
/// <param name="TableMissing">Message code for a table that is not set up where it is about to be used.</param>
/// <param name="HeartbeatNotWritten">Message code for a heartbeat that could not be kept.</param>
/// <param name="Registered">Message code for a node that registers.</param>
/// <param name="Removed">Message code for what was kept beyond the retention and was removed.</param>
/// <param name="HeartbeatStopped">Message code for the heartbeat that stops because of an exception.</param>
public sealed record MemoryOnlyMonitoringMessages(
    string EventsNotWritten,
    string TableMissing,
    string HeartbeatNotWritten,
    string Registered,
    string Removed,
    string HeartbeatStopped
);

/// <summary>
/// The bookkeeping that a host which keeps its admin pages' monitoring in memory makes public.
/// </summary>
/// <param name="Writers">The writers that buffer events.</param>
/// <param name="InFlight">What is being handled now.</param>
/// <param name="TraceRingLines">How many lines of the trace log are in memory.</param>
/// <param name="TraceRingOldestUtc">Since when.</param>
public sealed record MemoryOnlyNodeState(
    IReadOnlyList<WriterState> Writers,
    IReadOnlyList<InFlightRequest> InFlight,
    int TraceRingLines,
    DateTime? TraceRingOldestUtc
);

/// <summary>
/// A host which keeps its admin pages' monitoring in memory, without a database.
/// </summary>
public sealed class MemoryOnlyMonitoringHost : CsTablesMonitoringHost
{
    private readonly Func<string, string> _kindOf;
    private readonly string _productName;
    private readonly MemoryOnlyMonitoringMessages _codes;

    /// <summary>
    /// Constructs a host.
    /// </summary>
    /// <param name="options">The options of the admin pages.</param>
    /// <param name="nodeName">The name of this node.</param>
    /// <param name="productCode">The code that marks what this product writes.</param>
    /// <param name="productName">The name of the product as it appears in messages.</param>
    /// <param name="kindOf">Determines the kind of a request by its path.</param>
    /// <param name="codes">The message codes.</param>
    public MemoryOnlyMonitoringHost(
        AdminMonitoringOptions options,
        string nodeName,
        string productCode,
        string productName,
        Func<string, string> kindOf,
        MemoryOnlyMonitoringMessages codes
    ) : base(null, options, nodeName, productCode)
    {
        _kindOf = kindOf;
        _productName = productName;
        _codes = codes;
    }

    /// <inheritdoc/>
    public override string KindOf(string path, string query)
    {
        // The query is ignored; this host tells kinds apart by path alone.
        return _kindOf(path);
    }

    /// <inheritdoc/>
    public override string OriginOf(string messageCode)
    {
        // Every message code maps to the same origin here, as this host has no other kinds of
        // origin to tell apart.
        return "request";
    }

    /// <inheritdoc/>
    public override object State(CommonNodeState common)
    {
        return new MemoryOnlyNodeState(common.Writers, common.InFlight, common.TraceRingLines, common.TraceRingOldestUtc);
    }

    /// <inheritdoc/>
    protected override Task WriteMeasuresAsync(DbConnection connection, long nodeId, DateTime nowUtc,
        bool stopping, CancellationToken cancellationToken)
    {
        // Nothing is written, because this host has no database to write measures into.
        return Task.CompletedTask;
    }

    /// <inheritdoc/>
    public override Task<int> RemoveExpiredExtrasAsync(DbConnection connection, CancellationToken cancellationToken)
    {
        // Always reports zero rows removed, as there are no tables of its own to clean up.
        return Task.FromResult(0);
    }

    /// <inheritdoc/>
    public override bool IsOwnLine(string json)
    {
        // A trace line that carries one of these two codes came from this host itself; recognising
        // it lets the monitoring keep its own failure reports apart from ordinary lines.
        return json.Contains(_codes.EventsNotWritten, StringComparison.Ordinal)
            || json.Contains(_codes.HeartbeatStopped, StringComparison.Ordinal);
    }

    /// <inheritdoc/>
    public override void EventsNotWritten(GlobalState owner, ExecutionOptions executionOptions, int count, string error)
    {
        // The count is formatted with group separators, so 12345 appears as "12,345" under an
        // English culture.
        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"{count:N0} events of the admin pages could not be kept: {error}",
            _codes.EventsNotWritten,
            LoggingLevel.Error,
            null,
            null,
            null,
            count);
    }

    /// <inheritdoc/>
    public override void TableMissing(GlobalState owner, ExecutionOptions executionOptions, string table, int minutes)
    {
        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Table '{table}' of the admin pages is missing; {_productName} keeps its monitoring in memory and uses no table. Asked again in {minutes:N0} minutes.",
            _codes.TableMissing,
            LoggingLevel.Error,
            null,
            table);
    }

    /// <inheritdoc/>
    public override void HeartbeatNotWritten(GlobalState owner, ExecutionOptions executionOptions, string error)
    {
        DraritixTrace.WriteLine(owner, executionOptions, "The heartbeat of the admin pages could not be kept: " + error, _codes.HeartbeatNotWritten, LoggingLevel.Error);
    }

    /// <inheritdoc/>
    public override void Registered(GlobalState owner, ExecutionOptions executionOptions, long nodeId, NodeIdentity node)
    {
        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Process {node.ProcessId:N0} on '{node.MachineName}' counts for the admin pages of node '{NodeName}' in memory.",
            _codes.Registered,
            LoggingLevel.Info,
            null,
            NodeName);
    }

    /// <inheritdoc/>
    public override void Removed(GlobalState owner, ExecutionOptions executionOptions, int days, int events, int minutes, int nodes)
    {
        // Nodes are not reported since this host keeps no node rows; the count logged with the
        // line is events plus minutes, for example 120 events and 30 minutes give 150.
        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Removed what the admin pages keep beyond its retention: {events:N0} events older than {days:N0} days, {minutes:N0} minutes.",
            _codes.Removed,
            LoggingLevel.Info,
            null,
            null,
            null,
            events + minutes);
    }

    /// <inheritdoc/>
    public override void HeartbeatStopped(GlobalState owner, ExecutionOptions executionOptions, System.Exception exception)
    {
        DraritixTrace.WriteLine(owner, executionOptions, "The heartbeat of the admin pages stopped: " + exception.ToStringWithData(owner, executionOptions), _codes.HeartbeatStopped, LoggingLevel.Error);
    }

}

/// <summary>
/// The database into which a host writes its monitoring.
///
/// It opens its own connections, from its own pool of at most <see cref="StorageMaxConnections"/>, so that the
/// writing of a batch of events or of a heartbeat never waits for, and never is awaited by, the handling of a request.
/// </summary>
public sealed class MonitoringDatabase : IAsyncDisposable
{
    private const int StorageMaxConnections = 4;

    private readonly NpgsqlDataSource _dataSource;

    private int _inUse;

    private static HashSet<string>? _driverAttributeCodes;

    private MonitoringDatabase(NpgsqlDataSource dataSource)
    {
        _dataSource = dataSource;
    }

    /// <summary>
    /// How many connections opened by <see cref="OpenAsync"/> are not closed yet.
    /// </summary>
    public int ConnectionsInUse
    {
        get { return Volatile.Read(ref _inUse); }
    }

    /// <summary>
    /// Constructs a database for a host, from the data container in the active database that has PostgreSQL as its provider;
    /// from its connection attributes, with its default user and password where those give none.
    /// </summary>
    /// <param name="owner">The owner of the monitor that writes.</param>
    /// <param name="executionOptions">The execution options.</param>
    /// <param name="manager">The connection manager of the host.</param>
    /// <param name="applicationName">The application name that its connections get.</param>
    /// <param name="containerAlias">The alias of the connection data container to use; none means the first with PostgreSQL as its provider.</param>
    /// <returns>A database; null when the active database has no such data container or it does not tell where it is.</returns>
    public static MonitoringDatabase? Create(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ConnectionManager manager,
        string applicationName,
        string containerAlias = null
    )
    {
        SerializableDatabase database = manager.GetActiveDatabase(owner, executionOptions);

        // The provider and alias are compared case-insensitively; with no alias the first
        // PostgreSQL container is taken, in the order the active database lists them. A null
        // active database also ends in null.
        DataContainer container = database?.DataContainers.FirstOrDefault(candidate =>
            string.Equals(candidate.ProviderName, "PostgreSql", StringComparison.OrdinalIgnoreCase) &&
            (string.IsNullOrEmpty(containerAlias) || string.Equals(candidate.Alias, containerAlias, StringComparison.OrdinalIgnoreCase)));

        if (container == null)
        {
            return null;
        }

        NpgsqlConnectionStringBuilder builder = new();

        HashSet<string> codes = GetDriverAttributeCodes(owner, executionOptions, manager, container.ProviderName);

        foreach (ConnectionStringAttribute attribute in container.GetConnectionAttributes(owner, executionOptions, false, out _))
        {
            object? value = attribute.GetValue();

            // An attribute without a value is skipped, so it neither overrides a default nor is
            // checked against the known names.
            if (value != null)
            {
                // A keyword Npgsql knows is copied as it stands; an attribute that only the
                // Draritix driver knows is skipped, and any other name throws, so a mistyped
                // keyword fails here instead of silently leaving the pool misconfigured.
                if (builder.ContainsKey(attribute.Name))
                {
                    builder[attribute.Name] = value;
                }
                else if (!codes.Contains(attribute.Name))
                {
                    throw new ArgumentException($"The connection attribute '{attribute.Name}' of data container '{container.Alias}' is neither a keyword of Npgsql nor an attribute of the Draritix PostgreSQL driver.", nameof(manager));
                }
            }
        }

        // The container's defaults fill in only what the attributes leave empty; an explicit user
        // or password in the attributes always wins.
        if (string.IsNullOrEmpty(builder.Username) && !string.IsNullOrEmpty(container.DefaultUserLogonCode))
        {
            builder.Username = container.DefaultUserLogonCode;
        }

        if (string.IsNullOrEmpty(builder.Password) && !string.IsNullOrEmpty(container.DefaultPassword))
        {
            builder.Password = container.DefaultPassword;
        }

        // Without a host the container does not tell where it is, which is reported as null, like
        // a missing container, rather than as an error.
        if (string.IsNullOrEmpty(builder.Host))
        {
            return null;
        }

        // Forced after the attributes are copied, so these four settings win over whatever the
        // container gives for them.
        builder.Timezone = "UTC";
        builder.ApplicationName = applicationName;
        // The pool is capped at StorageMaxConnections (4) and keeps no idle connections, so the
        // monitoring never holds more than four server connections and none while idle.
        builder.MaxPoolSize = StorageMaxConnections;
        builder.MinPoolSize = 0;

        return new MonitoringDatabase(NpgsqlDataSource.Create(builder));
    }

    /// <summary>
    /// The codes and alternative codes of the attributes of the driver, to tell a mistyped keyword of Npgsql from an
    /// attribute of the driver; determined once.
    /// </summary>
    private static HashSet<string> GetDriverAttributeCodes(GlobalState owner, ExecutionOptions executionOptions, ConnectionManager manager, string providerName)
    {
        // The set is built once per process and then shared; two first callers may both build it,
        // and the later assignment wins, which is harmless because both read the same provider
        // attributes. The provider name of the first container that asks decides the set for all
        // later calls.
        HashSet<string>? codes = _driverAttributeCodes;

        if (codes == null)
        {
            codes = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            IConnectionDataProvider? provider = string.IsNullOrEmpty(providerName)
                ? null
                : manager.InstantiateProvider(owner, executionOptions, providerName);

            IEnumerable<IProviderAttribute>? attributes = provider?.ProviderAttributes;

            foreach (IProviderAttribute attribute in attributes ?? Array.Empty<IProviderAttribute>())
            {
                codes.Add(attribute.Code);

                foreach (string alternative in attribute.AlternativeCodes ?? Array.Empty<string>())
                {
                    codes.Add(alternative);
                }
            }

            _driverAttributeCodes = codes;
        }

        return codes;
    }

    /// <summary>
    /// Opens a connection from the pool.
    /// </summary>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns>A connection, opened.</returns>
    public async Task<DbConnection> OpenAsync(CancellationToken cancellationToken)
    {
        DbConnection connection = await _dataSource.OpenConnectionAsync(cancellationToken).ConfigureAwait(false);

        // Counted only after the open succeeds, so a cancelled or failed open leaves the count
        // untouched.
        Interlocked.Increment(ref _inUse);

        int counted = 1;

        // The handler runs on every later change of state, and Close followed by Dispose may raise
        // Closed more than once; the exchange lets only the first Closed decrement, so
        // ConnectionsInUse never drops below the connections really open.
        connection.StateChange += (_, event_arguments) =>
        {
            if (event_arguments.CurrentState == System.Data.ConnectionState.Closed &&
                Interlocked.Exchange(ref counted, 0) == 1)
            {
                Interlocked.Decrement(ref _inUse);
            }
        };

        return connection;
    }

    /// <inheritdoc/>
    public ValueTask DisposeAsync()
    {
        return _dataSource.DisposeAsync();
    }
}
