using System;
using System.Data.Common;
using System.Threading;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Pooled connection of an ANSI SQL provider to its data container: holds the native ADO.NET
/// connection and the usage figures which the connection pool reports.
/// </summary>
public class Connection : IConnection
{
    private readonly object usageLock = new();

    private DbConnection nativeDatabaseConnection;

    private int numberOfUsages;

    private double usageDurationMs;

    /// <summary>
    /// New pooled connection, still without native database connection.
    /// </summary>
    /// <param name="owner">Owner of the execution.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">Step creating the connection.</param>
    /// <param name="id">Number of the connection within its pool.</param>
    /// <param name="currentContext">Context of the first user of the connection, if known.</param>
    public Connection(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, int id, ConnectionContext? currentContext)
    {
        Id = id;
        CurrentContext = currentContext;
        CreatedUtc = DateTime.UtcNow;
    }

    /// <inheritdoc/>
    public int Id { get; }

    /// <summary>
    /// Globally unique identification of this connection, for the trace.
    /// </summary>
    public Guid Uid { get; } = Guid.NewGuid();

    /// <inheritdoc/>
    public DateTime CreatedUtc { get; }

    /// <inheritdoc/>
    public int NumberOfUsages => Volatile.Read(ref numberOfUsages);

    /// <inheritdoc/>
    public double UsageDurationMs
    {
        get
        {
            lock (usageLock)
            {
                return usageDurationMs;
            }
        }
    }

    /// <summary>
    /// Share of the lifetime of this connection during which it was in use, as a rounded percentage.
    /// </summary>
    public double UsagePercentage
    {
        get
        {
            double lifetimeMs = (DateTime.UtcNow - CreatedUtc).TotalMilliseconds;

            return lifetimeMs <= 0 ? 0 : Math.Round(100.0 * UsageDurationMs / lifetimeMs, 1);
        }
    }

    /// <inheritdoc/>
    public DateTime? LastUseStartUtc { get; private set; }

    /// <inheritdoc/>
    public DateTime? LastUseEndUtc { get; private set; }

    /// <inheritdoc/>
    public double? LastUseDurationMs { get; private set; }

    /// <summary>
    /// Number of nested acquisitions of this connection by the thread holding it.
    /// </summary>
    public int AcquisitionDepth { get; set; }

    /// <summary>
    /// Managed thread which acquired this connection; null while the connection is free.
    /// </summary>
    public int? AcquiredByManagedThreadId { get; set; }

    /// <summary>
    /// Whether buffered server output (such as dbms_output) still needs to be drained.
    /// </summary>
    public bool IsDbmsOutputDrainPending { get; set; }

    /// <summary>
    /// Last time the buffered server output was drained.
    /// </summary>
    public DateTime? DbmsOutputDrainedUtc { get; set; }

    /// <summary>
    /// Number of native database connections created for this connection when it was added to the pool.
    /// </summary>
    public long FreshNativeDbConnectionsCreated { get; set; }

    /// <summary>
    /// Number of native database connections created to replace a missing one of this connection.
    /// </summary>
    public long ReplacementNativeDbConnectionsCreated { get; set; }

    /// <inheritdoc/>
    public double? OnOpenSqlDurationMs { get; set; }

    /// <inheritdoc/>
    public double? OnCloseSqlDurationMs { get; set; }

    /// <inheritdoc/>
    public string? OnOpenSqlStatement { get; set; }

    /// <inheritdoc/>
    public int OnOpenSqlGeneration { get; set; }

    /// <inheritdoc/>
    public string? OnCloseSqlStatement { get; set; }

    /// <inheritdoc/>
    public DateTime? OnOpenSqlStartUtc { get; set; }

    /// <inheritdoc/>
    public DateTime? OnCloseSqlStartUtc { get; set; }

    /// <inheritdoc/>
    public ConnectionContext? CurrentContext { get; set; }

    /// <inheritdoc/>
    public bool ApplicationLogOnRecovered { get; set; }

    /// <summary>
    /// The native database connection, if created.
    /// </summary>
    public DbConnection DatabaseConnection => nativeDatabaseConnection;

    /// <inheritdoc/>
    public DbConnection GetNativeDatabaseConnection(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep) => nativeDatabaseConnection;

    /// <summary>
    /// Attaches the native database connection to this connection.
    /// </summary>
    public void SetNativeDatabaseConnection(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, DbConnection databaseConnection)
    {
        nativeDatabaseConnection = databaseConnection;
    }

    /// <summary>
    /// Registers that a user starts to use this connection.
    /// </summary>
    public void RegisterUsageStart(GlobalState owner, ExecutionOptions executionOptions)
    {
        lock (usageLock)
        {
            numberOfUsages++;
            LastUseStartUtc = DateTime.UtcNow;
            LastUseEndUtc = null;
            LastUseDurationMs = null;
        }
    }

    /// <summary>
    /// Registers that the user of this connection released it, adding the duration of its use.
    /// </summary>
    public void RegisterUsageEnd(GlobalState owner, ExecutionOptions executionOptions)
    {
        lock (usageLock)
        {
            // A release without a started use (or a second release) adds no duration.
            if (LastUseStartUtc == null || LastUseEndUtc != null)
            {
                return;
            }

            LastUseEndUtc = DateTime.UtcNow;
            LastUseDurationMs = (LastUseEndUtc.Value - LastUseStartUtc.Value).TotalMilliseconds;
            usageDurationMs += LastUseDurationMs.Value;
        }
    }

    /// <summary>
    /// Label of this connection for the trace.
    /// </summary>
    public string GetLabel(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep)
    {
        return $"Database connection #{Id:N0} ({Uid}), created at {CreatedUtc:O} (UTC), state {nativeDatabaseConnection?.State.ToString() ?? "not created"}, used {NumberOfUsages:N0} times for {UsageDurationMs:N0} ms, acquired by thread {AcquiredByManagedThreadId?.ToString() ?? "none"}, context {CurrentContext}.";
    }

    /// <inheritdoc/>
    public override string ToString() => $"#{Id} ({Uid})";
}
