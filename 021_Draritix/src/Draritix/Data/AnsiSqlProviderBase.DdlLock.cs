using System;
using System.Data.Common;
using System.Diagnostics;
using System.Globalization;
using System.Threading;

using Draritix.Basics;

namespace Draritix.Data;

public abstract partial class AnsiSqlProviderBase
{
    /// <summary>
    /// Whether the database offers an advisory lock for synchronizing DDL: when the platform gives
    /// the statement that takes it (<see cref="GetDdlLockSql"/>).
    /// </summary>
    public virtual bool SupportsDdlLock => GetDdlLockSql("ddl") != null;

    /// <summary>
    /// The statement that tries once, without waiting, to take the advisory lock on the resource for
    /// the session, selecting 1 when it got the lock; null when the platform has no such lock.
    /// </summary>
    protected virtual string GetDdlLockSql(string resource) => null;

    /// <summary>
    /// The statement that releases the advisory lock of the session on the resource, selecting 1 when
    /// it did; null when the platform has no such lock.
    /// </summary>
    protected virtual string GetDdlUnlockSql(string resource) => null;

    /// <summary>
    /// The statement that selects a description of the sessions holding the advisory lock on the
    /// resource; null when the platform cannot tell.
    /// </summary>
    protected virtual string GetDdlLockHoldersSql(string resource) => null;

    /// <summary>
    /// Takes the advisory DDL lock on a resource, trying again until <paramref name="wait"/> has
    /// passed. The lock belongs to the session that took it, so a connection of the pool is kept for
    /// it until the lock is disposed. Null, with the sessions holding the lock in
    /// <paramref name="holders"/>, when the lock was not got in time.
    /// </summary>
    public virtual IDisposable AcquireDdlLock(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string resource, TimeSpan wait, out string holders)
    {
        string lockSql = GetDdlLockSql(resource);

        if (lockSql == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenase700", $"The data container '{DataContainerAlias}' does not support a DDL lock on '{resource}'.");
        }

        Connection connection = AcquirePooledConnection(owner, executionOptions, sqlExecutionStep, new ConnectionContext(GetUserLogOnCode(owner, executionOptions), resource));

        try
        {
            var stopwatch = Stopwatch.StartNew();
            int sleepMs = 50;

            while (true)
            {
                if (RunDdlLockStatement(owner, executionOptions, sqlExecutionStep, connection, lockSql) == 1)
                {
                    holders = null;

                    Connection lockConnection = connection;
                    connection = null;

                    return new DdlLock(this, owner, executionOptions, sqlExecutionStep, lockConnection, resource);
                }

                if (stopwatch.Elapsed >= wait)
                {
                    break;
                }

                executionOptions.CancellationToken.ThrowIfCancellationRequested();

                Thread.Sleep((int)Math.Min(sleepMs, Math.Max(1, (wait - stopwatch.Elapsed).TotalMilliseconds)));
                sleepMs = Math.Min(sleepMs * 2, 1000);
            }

            string holdersSql = GetDdlLockHoldersSql(resource);

            holders = holdersSql == null ? null : RunDdlLockQuery(owner, executionOptions, sqlExecutionStep, connection, holdersSql);

            DraritixTrace.WriteLine(owner, executionOptions, $"The DDL lock on '{resource}' was not got within {wait.TotalMilliseconds:N0} ms; held by {holders ?? "unknown"}.", "itgenase719", LoggingLevel.Info, providerName: Name, dataContainerAlias: DataContainerAlias);

            return null;
        }
        finally
        {
            if (connection != null)
            {
                ReleasePooledConnection(owner, executionOptions, sqlExecutionStep, connection);
            }
        }
    }

    /// <summary>
    /// Runs a statement of the DDL lock on the connection and gives the number it selects; 0 for none.
    /// </summary>
    private long RunDdlLockStatement(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Connection connection, string sql)
    {
        string value = RunDdlLockQuery(owner, executionOptions, sqlExecutionStep, connection, sql);

        return long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out long number) ? number : 0;
    }

    /// <summary>
    /// Runs a statement of the DDL lock on the connection and gives the text of the value it selects.
    /// </summary>
    private string RunDdlLockQuery(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Connection connection, string sql)
    {
        try
        {
            using DbCommand command = CreateCommand(owner, executionOptions, sqlExecutionStep, connection, executionOptions.TimeoutSec);

            command.CommandText = sql;

            object value = command.ExecuteScalar();

            return value == null || value is DBNull ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
        }
        catch (Exception exception)
        {
            throw HandleException(owner, executionOptions, sqlExecutionStep, connection, exception, sql, null);
        }
    }

    /// <summary>
    /// A DDL lock that is held: disposing releases the lock and gives its connection back to the pool.
    /// </summary>
    private sealed class DdlLock : IDisposable
    {
        private readonly AnsiSqlProviderBase provider;
        private readonly GlobalState owner;
        private readonly ExecutionOptions executionOptions;
        private readonly SqlExecutionStep sqlExecutionStep;
        private readonly string resource;
        private Connection connection;

        internal DdlLock(AnsiSqlProviderBase provider, GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Connection connection, string resource)
        {
            this.provider = provider;
            this.owner = owner;
            this.executionOptions = executionOptions;
            this.sqlExecutionStep = sqlExecutionStep;
            this.connection = connection;
            this.resource = resource;
        }

        /// <summary>
        /// Releases the lock once; a failing release is traced, and the lock then ends with the session.
        /// </summary>
        public void Dispose()
        {
            Connection held = Interlocked.Exchange(ref connection, null);

            if (held == null)
            {
                return;
            }

            try
            {
                string unlockSql = provider.GetDdlUnlockSql(resource);

                if (unlockSql != null && provider.RunDdlLockStatement(owner, executionOptions, sqlExecutionStep, held, unlockSql) != 1)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"The DDL lock on '{resource}' was not held any more at its release.", "itgenase720", LoggingLevel.Warning, providerName: provider.Name, dataContainerAlias: provider.DataContainerAlias);
                }
            }
            catch (Exception exception)
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Releasing the DDL lock on '{resource}' failed: {exception.Message}", "itgenase721", LoggingLevel.Warning, providerName: provider.Name, dataContainerAlias: provider.DataContainerAlias);
            }
            finally
            {
                provider.ReleasePooledConnection(owner, executionOptions, sqlExecutionStep, held);
            }
        }
    }
}
