using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Threading;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// The native connections of the pooled connections: factory, connection string, log on and the
/// statements run on opening a connection.
/// </summary>
public abstract partial class AnsiSqlProviderBase
{
    /// <summary>
    /// Connection acquired by the current flow of execution, also across awaits.
    /// </summary>
    private readonly AsyncLocal<Connection> currentConnection = new();

    /// <summary>
    /// Process-wide state for work that no caller owns, such as draining server output of idle connections.
    /// </summary>
    private static readonly GlobalState sharedGlobalState = GlobalState.ForAuto(nameof(AnsiSqlProviderBase), nameof(sharedGlobalState));

    /// <summary>
    /// Whether only the data model is inspected, without using the data (setting "data-model-inspect-only").
    /// </summary>
    private bool dataModelInspectOnly;

    /// <inheritdoc/>
    public override bool DataModelInspectOnly => dataModelInspectOnly;

    /// <summary>
    /// The transaction of the provider, while one is active.
    /// </summary>
    protected DbTransaction ActiveTransaction => currentTransaction;

    /// <summary>
    /// The ADO.NET factory of the provider, created once.
    /// </summary>
    protected DbProviderFactory GetDbFactory(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
        return providerFactory ??= GetDbFactoryUncached(owner, executionOptions, sqlExecutionStep);
    }

    /// <summary>
    /// Creates the ADO.NET factory of the provider from its invariant name.
    /// </summary>
    protected virtual DbProviderFactory GetDbFactoryUncached(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
        return DbProviderFactories.GetFactory(ProviderInvariantName);
    }

    /// <summary>
    /// The native database connection of a pooled connection; null while none is attached.
    /// </summary>
    protected DbConnection GetNativeDatabaseConnection(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection pooledConnection)
    {
        return pooledConnection?.GetNativeDatabaseConnection(owner, executionOptions, sqlExecutionStep);
    }

    /// <summary>
    /// Creates a native database connection with the factory of the provider and attaches it to the pooled connection.
    /// </summary>
    protected virtual DbConnection CreateNativeDatabaseConnectionAndAttach(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Connection pooledConnection)
    {
        DbConnection result = GetDbFactory(owner, executionOptions, sqlExecutionStep)?.CreateConnection();

        if (result is null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenase350", "Could not create a native database connection.");
        }

        pooledConnection.SetNativeDatabaseConnection(owner, executionOptions, sqlExecutionStep, result);

        return result;
    }

    /// <summary>
    /// Logs the pooled connection on, retrying up to <see cref="OpenConnectionMaxRetries"/> times with
    /// <see cref="OpenConnectionIntervalMs"/> in between.
    /// </summary>
    protected virtual void PooledConnectionLogin(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection pooledConnection, Credentials credentials)
    {
        int maximumAttempts = Math.Max(MinimumRetryCount, OpenConnectionMaxRetries);

        for (int attempt = 1; ; attempt++)
        {
            try
            {
                PooledConnectionLoginOnce(owner, executionOptions, sqlExecutionStep, pooledConnection, credentials);

                return;
            }
            catch (Exception exception) when (attempt < maximumAttempts && !executionOptions.CancellationToken.IsCancellationRequested)
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Log on of database connection #{pooledConnection?.Id:N0} failed in attempt #{attempt:N0} of {maximumAttempts:N0}; retrying in {OpenConnectionIntervalMs:N0} ms. Error: {exception.Message}", "itgenase701", LoggingLevel.Warning);

                if (OpenConnectionIntervalMs > 0)
                {
                    ThreadUtility.Sleep(owner, executionOptions, sqlExecutionStep, OpenConnectionIntervalMs, "itgenase702", "retry log on", null, null, attempt);
                }
            }
        }
    }

    /// <summary>
    /// Called after a pooled connection has been logged on; false when the connection can not be used.
    /// </summary>
    public virtual bool OnAfterPooledConnectionLogin(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection connection)
    {
        return true;
    }

    /// <summary>
    /// Called before the native connection of a pooled connection is closed: runs the on-close statement, if any.
    /// </summary>
    public virtual void OnBeforeClose(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection connection)
    {
        var nativeConnection = GetNativeDatabaseConnection(owner, executionOptions, sqlExecutionStep, connection);

        if (string.IsNullOrEmpty(OnCloseSqlStatement) || nativeConnection is null || nativeConnection.State != ConnectionState.Open)
        {
            return;
        }

        connection.OnCloseSqlStartUtc = DateTime.UtcNow;

        using (var command = nativeConnection.CreateCommand())
        {
            command.CommandText = OnCloseSqlStatement;
            command.ExecuteNonQuery();
        }

        connection.OnCloseSqlStatement = OnCloseSqlStatement;
        connection.OnCloseSqlDurationMs = (DateTime.UtcNow - connection.OnCloseSqlStartUtc.Value).TotalMilliseconds;
    }

    /// <summary>
    /// Runs the on-open statement with its parameters on the pooled connection, and records the
    /// generation of the statement so it is not run again until it changes.
    /// </summary>
    protected void ExecuteOnOpenSqlStatement(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Connection pooledConnection)
    {
        string statement = OnOpenSqlStatement;
        int generation = Volatile.Read(ref retryDelayMs);

        pooledConnection.OnOpenSqlStartUtc = DateTime.UtcNow;

        using (DbCommand command = CreateCommand(owner, executionOptions, sqlExecutionStep, pooledConnection, null))
        {
            BuildActionCommand(owner, executionOptions, ref statement, OnOpenSqlParameters, command);

            sqlExecutionStep?.IncrementApiCallsActual(owner, executionOptions);

            command.ExecuteNonQuery();
        }

        pooledConnection.OnOpenSqlStatement = statement;
        pooledConnection.OnOpenSqlGeneration = generation;
        pooledConnection.OnOpenSqlDurationMs = (DateTime.UtcNow - pooledConnection.OnOpenSqlStartUtc.Value).TotalMilliseconds;
    }

    /// <summary>
    /// Clears what the on-open statement recorded on the pooled connection when its native connection is closed.
    /// </summary>
    private void SetConnectionAttributesOnClose(Connection pooledConnection)
    {
        pooledConnection.OnOpenSqlGeneration = 0;
        pooledConnection.OnOpenSqlStatement = null;
        pooledConnection.OnOpenSqlStartUtc = null;
        pooledConnection.OnOpenSqlDurationMs = null;
    }

    /// <summary>
    /// Reopens the closed or broken native connection of a pooled connection taken from the pool.
    /// </summary>
    protected virtual void RepairPooledConnection(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Connection pooledConnection, ConnectionState state)
    {
        DraritixTrace.WriteLine(owner, executionOptions, $"Database connection #{pooledConnection.Id:N0} is {state}; logging on again before handing it out.", "itgenase703", LoggingLevel.Info);

        PooledConnectionLogin(owner, executionOptions, sqlExecutionStep, pooledConnection,
            new Credentials(owner, executionOptions, GetUserLogOnCode(owner, executionOptions), Password, null, null, DataContainer?.ProviderName, DataContainerId, Database?.SourceFileLastModifiedUtc));

        ReplacementNativeDbConnectionsCreated++;
        pooledConnection.ReplacementNativeDbConnectionsCreated++;
    }

    /// <summary>
    /// Runs the function on a pooled connection, which is released afterwards.
    /// </summary>
    protected T GetPooledConnection<T>(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Func<Connection, T> function)
    {
        Connection pooledConnection = AcquirePooledConnection(owner, executionOptions, sqlExecutionStep, new ConnectionContext(GetUserLogOnCode(owner, executionOptions), DataContainerAlias));

        try
        {
            return function(pooledConnection);
        }
        finally
        {
            ReleasePooledConnection(owner, executionOptions, sqlExecutionStep, pooledConnection);
        }
    }

    /// <summary>
    /// Stores the connection settings of the database and data container; false when the provider can not use them.
    /// </summary>
    protected virtual bool SetConnection(GlobalState owner, ExecutionOptions executionOptions, SerializableDatabase database, SerializableDataContainer connectionSettings)
    {
        Database = database;
        DataContainer = connectionSettings;

        return true;
    }

    /// <summary>
    /// Connection string settings that the provider always sets.
    /// </summary>
    protected virtual Dictionary<string, ConnectionStringSetting> GetRequiredConnectionStringProperties(GlobalState owner, ExecutionOptions executionOptions) => null;

    /// <summary>
    /// Connection string settings that the provider sets when the connection string leaves them out.
    /// </summary>
    protected virtual Dictionary<string, ConnectionStringSetting> GetOptionalConnectionStringProperties(GlobalState owner, ExecutionOptions executionOptions) => null;

    /// <summary>
    /// Sets a connection string setting: always when it is required, else only when neither its key
    /// nor one of its alternative keys is present.
    /// </summary>
    protected internal string EnsureConnectionStringAttrributeSet(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string connectionString, ConnectionStringSetting setting, bool required)
    {
        var builder = new DbConnectionStringBuilder { ConnectionString = connectionString ?? string.Empty };

        string presentKey = new[] { setting.Key }.Concat(setting.AlternativeKeys ?? Enumerable.Empty<string>()).FirstOrDefault(builder.ContainsKey);

        if (presentKey != null && !required)
        {
            return connectionString;
        }

        builder[presentKey ?? setting.Key] = setting.Value;

        return builder.ConnectionString;
    }

    /// <summary>
    /// Whether the connection logs on with the Windows identity (integrated security).
    /// </summary>
    protected virtual bool IsWindowsIdentityName(GlobalState owner, ExecutionOptions executionOptions, ConnectionStringAttributes connectionStringAttributes)
    {
        var builder = new DbConnectionStringBuilder { ConnectionString = connectionStringAttributes?.ComposedConnectionString ?? string.Empty };

        foreach (string key in new[] { "Integrated Security", "Trusted_Connection" })
        {
            if (builder.TryGetValue(key, out object value))
            {
                string text = Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture)?.Trim();

                return string.Equals(text, "sspi", StringComparison.OrdinalIgnoreCase)
                    || string.Equals(text, "true", StringComparison.OrdinalIgnoreCase)
                    || string.Equals(text, "yes", StringComparison.OrdinalIgnoreCase);
            }
        }

        return false;
    }

    /// <summary>
    /// The Windows domain of the process, used when a user name has no domain.
    /// </summary>
    protected virtual string GetWindowsDomain(GlobalState owner, ExecutionOptions executionOptions) => Environment.UserDomainName;

    /// <summary>
    /// Gives the native connection the connection string to log on with; a failure keeps the
    /// anonymized connection string under <paramref name="exceptionDataKey"/>.
    /// </summary>
    protected virtual void SetDatabaseConnectionIdentity(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection pooledConnection, DbConnection connection, string connectionString, string exceptionDataKey)
    {
        try
        {
            connection.ConnectionString = connectionString;
        }
        catch (Exception exception)
        {
            exception.Data.AddOrKeepUntyped(owner, executionOptions, exceptionDataKey, AnonymizedConnectionString, false);

            throw;
        }
    }
}
