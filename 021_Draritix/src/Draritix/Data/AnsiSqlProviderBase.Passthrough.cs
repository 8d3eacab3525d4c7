using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Running the statements that a caller passes through: without a result, with a single value or
/// with a table; and fetching the rows of an entity over a connection the caller holds.
/// </summary>
public abstract partial class AnsiSqlProviderBase
{
    /// <summary>
    /// Options of the work run when the process exits, which has no caller options of its own.
    /// </summary>
    private static ExecutionOptions? slowStatementSnapshotExecutionOptions;

    /// <inheritdoc/>
    public override (ActionResultStatus resultStatus, long lastRowCount) PassthroughSqlAction(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string actionSql, ParameterList parameters, string? callSafeNameOverrule)
    {
        if (!IsOpened)
        {
            DraritixTrace.WriteLine(owner, executionOptions, "Pass-through SQL action not possible since provider not open.", "itgenase707", LoggingLevel.Info);

            return (ActionResultStatus.Error, 0);
        }

        long rowCount = ExecutePassthrough(owner, executionOptions, sqlExecutionStep, actionSql, parameters, callSafeNameOverrule, "WRITE", "SQL action", command => command.ExecuteNonQuery());

        return (ActionResultStatus.Successful, rowCount);
    }

    /// <inheritdoc/>
    public override (ActionResultStatus resultStatus, object? lastResult) PassthroughSqlActionScalar(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string actionSql, ParameterList parameters, string? callSafeNameOverrule = null)
    {
        if (!IsOpened)
        {
            DraritixTrace.WriteLine(owner, executionOptions, "Pass-through SQL action scalar not possible since provider not open.", "itgenase708", LoggingLevel.Info);

            return (ActionResultStatus.Error, null);
        }

        object? result = null;

        // The first column of the first row; a database null is returned as null.
        ExecutePassthrough(owner, executionOptions, sqlExecutionStep, actionSql, parameters, callSafeNameOverrule, "READ", "SQL action scalar", command =>
        {
            object value = command.ExecuteScalar();

            result = value is DBNull ? null : value;

            return result == null ? 0 : 1;
        });

        return (ActionResultStatus.Successful, result);
    }

    /// <inheritdoc/>
    /// <remarks>
    /// The rows are read through <see cref="YieldPassthroughSqlTable"/> and gathered in the result set.
    /// </remarks>
    public override (ActionResultStatus resultStatus, ResultSet lastResult) PassthroughSqlActionTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string actionSql, ParameterList parameters, string? callSafeNameOverrule = null, string? originMethod = null, int? originLineNumber = null)
    {
        (ActionResultStatus status, YieldedResultSet yielded) =
            YieldPassthroughSqlTable(owner, executionOptions, sqlExecutionStep, actionSql, parameters, callSafeNameOverrule, true);

        return (status, yielded?.ToResultSet(owner, executionOptions, "itgenase709", QueryTreeType.Select));
    }

    /// <inheritdoc/>
    /// <remarks>
    /// The rows are streamed through <see cref="YieldPassthroughSqlTable"/>, as the table above gathers them.
    /// </remarks>
    public override (ActionResultStatus, YieldedResultSet) PassthroughSqlActionTableYield(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string actionSql, ParameterList parameters, string? fullQualifiedNameOverrule = null)
        => YieldPassthroughSqlTable(owner, executionOptions, sqlExecutionStep, actionSql, parameters, fullQualifiedNameOverrule, true);

    /// <summary>
    /// Runs a query and gives its table, to be awaited, and the step to take once the caller has
    /// used the table. Without <paramref name="fetch"/> the table holds the columns only.
    /// </summary>
    /// <remarks>
    /// The rows come from a yielded reader, which releases its connection once its rows are read;
    /// the step afterwards has nothing left to close.
    /// </remarks>
    private async Task<(Task<ResultSet> tableAsync, Action<ResultSet> afterEvent)> PassthroughSqlActionTableStreamAsync(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, string actionSql, ParameterList? parameters, bool fetch)
    {
        (ActionResultStatus status, YieldedResultSet yielded) =
            await PassthroughSqlActionTableYieldAsync(owner, executionOptions, sqlExecutionStep, actionSql, parameters).ConfigureAwait(false);

        ResultSet table =
            !status.IsSuccessState() || yielded == null
                ? null
                : fetch
                    ? yielded.ToResultSet(owner, executionOptions, "itgenase710", QueryTreeType.Select)
                    : new ResultSet(owner, executionOptions, Manager, "itgenase711", QueryTreeType.Select, yielded.Fields, new List<ISparseArray>(0), yielded.AuditInformation);

        return (Task.FromResult(table), _ => { });
    }

    /// <summary>
    /// Runs a statement over a connection of the pool with the command that
    /// <paramref name="execute"/> gives it, and logs the call. Gives the number that
    /// <paramref name="execute"/> returns: the rows affected or read.
    /// </summary>
    private long ExecutePassthrough(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string actionSql, ParameterList parameters, string? callSafeNameOverrule, string action, string label, Func<DbCommand, long> execute)
    {
        if (string.IsNullOrEmpty(actionSql))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenase712", "Missing SQL statement.");
        }

        actionSql = PrepareActionSql(owner, executionOptions, actionSql);

        using SessionIOScope sessionIO = BeginSessionIO(owner, executionOptions, sqlExecutionStep, action, actionSql, null, null, label);

        DateTime startedUtc = sessionIO.StartedUtc;
        Connection connection = null;
        DbCommand command = null;
        string commandSql = actionSql;
        long rowCount = 0;
        bool success = false;
        string errorCode = null;
        string errorMessage = null;
        Exception failure = null;

        try
        {
            connection = AcquirePooledConnection(owner, executionOptions, sqlExecutionStep, new ConnectionContext(GetUserLogOnCode(owner, executionOptions), actionSql));
            sessionIO.MarkConnectionAcquired();

            command = CreateCommand(owner, executionOptions, sqlExecutionStep, connection, executionOptions.TimeoutSec);
            BuildActionCommand(owner, executionOptions, ref commandSql, parameters, command);

            sqlExecutionStep?.IncrementApiCallsActual(owner, executionOptions);

            rowCount = execute(command);
            sessionIO.MarkFirstRow();

            // An error the database reports through the command fails the call as well.
            ThrowOnReportedError(owner, executionOptions, command);

            success = true;

            return rowCount;
        }
        catch (Exception ex)
        {
            errorCode = ex.GetMessageCode(owner, executionOptions, "itgenase713");
            errorMessage = ex.Message;
            failure = ex;

            throw HandleException(owner, executionOptions, sqlExecutionStep, connection, ex, commandSql, parameters);
        }
        finally
        {
            DateTime endedUtc = DateTime.UtcNow;

            if (command != null)
            {
                OnAfterCommand(owner, executionOptions, command);
            }

            LogNativeCallAnsi(owner, executionOptions, sqlExecutionStep, null, "itgenase714", CallDirection.Outbound, commandSql,
                              startedUtc, endedUtc, (endedUtc - startedUtc).TotalMilliseconds, "Execute statement on database",
                              null, null, commandSql, null, null, callSafeNameOverrule, parameters,
                              command == null ? null : GetDbCommandContents(owner, executionOptions, command),
                              success ? rowCount.ToString(CultureInfo.InvariantCulture) : null, null,
                              success, label, errorCode, errorMessage, rowCount, 0, EncodingUtility.Utf8NoBom.GetByteCount(commandSql),
                              false, null, failure, sessionIO);

            command?.Dispose();

            if (connection != null)
            {
                ReleasePooledConnection(owner, executionOptions, sqlExecutionStep, connection);
            }
        }
    }

    /// <summary>
    /// Fetches the rows of the entity over the connection the caller holds: the select statements of
    /// the query object run one after another on it. With paging or counting first only the count is
    /// fetched and the result set stays null.
    /// </summary>
    protected ActionResultStatus FetchInternal(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Connection connection, EntityFieldCollection entityFields, QueryObject queryObject, ParameterList parameters, bool fetchSingle, bool fetchCountFirst, int pagingSteps, bool fetchCount, out ResultSet resultSet, out long rowCount)
    {
        if (pagingSteps > 0 | fetchCountFirst)
        {
            resultSet = null;
            rowCount = FetchCountQuery(owner, executionOptions, entityFields, queryObject, sqlExecutionStep);

            return ActionResultStatus.Successful;
        }

        (_, string fullQualifiedTableName, (string sqlStatement, ParameterList? sqlParameters)[] sqlStatements, _) =
            BuildSqlStatements(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, fetchSingle, true);

        resultSet = null;

        foreach ((string sqlStatement, ParameterList? sqlParameters) in sqlStatements)
        {
            ResultSet statementResult = RetrieveSimpleResultSet(owner, executionOptions, sqlExecutionStep, connection, sqlStatement, sqlParameters, fullQualifiedTableName);

            // The statements share their select list, so the rows of the later ones join the first.
            if (resultSet == null)
            {
                resultSet = statementResult;
            }
            else
            {
                resultSet.Data.AddRange(statementResult.Data);
            }
        }

        rowCount = resultSet?.Data.Count ?? -1;

        return ActionResultStatus.Successful;
    }

    /// <summary>
    /// Splits a connection string into the attributes for the database and, as remainders, those
    /// that name attributes of the provider.
    /// </summary>
    private void StructureConnectionString(GlobalState owner, ExecutionOptions executionOptions, string connectionString, out ConnectionStringAttributes structured, out IEnumerable<ConnectionStringAttribute> remainders)
    {
        structured = ConnectionString.GetConnectionAttributes(owner, executionOptions, Name, DataContainerId, connectionString, "Database connection string.");

        var providerAttributeCodes = new HashSet<string>(ProviderAttributes.UniqueCodes, StringComparer.OrdinalIgnoreCase);
        var providerAttributes = structured?.Where(attribute => providerAttributeCodes.Contains(attribute.Name)).ToList() ?? new List<ConnectionStringAttribute>(0);

        // An attribute that also belongs in the connection string of the database (such as its database) stays in it.
        foreach (ConnectionStringAttribute attribute in providerAttributes.Where(attribute => !(ProviderAttributes.TryGetAttributeByCode(attribute.Name, out IProviderAttribute providerAttribute) && providerAttribute.IncludeInDatabaseConnectionString)))
        {
            structured.Remove(attribute.Name);
        }

        remainders = providerAttributes;
    }

    /// <summary>
    /// The conversion of a value to the .NET data type.
    /// </summary>
    private static Func<object, object> GetConversionMethod(GlobalState owner, ExecutionOptions executionOptions, string dotnetDataType)
    {
        Type type = DotnetDataType.GetType(owner, executionOptions, dotnetDataType, false);

        return value => DataUtility.ConvertTo(owner, executionOptions, type, value);
    }

    /// <summary>
    /// Whether a fetch takes the path of the slow statement probes. It does not: the diagnostics and
    /// their probes come with every statement through <see cref="LogNativeCallAnsi"/>, and the
    /// identity of the database session is kept when a connection is acquired.
    /// </summary>
    private bool IsSlowStatementActive(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, EntityFieldCollection? entityFields) => false;

    /// <summary>
    /// The fetch with slow statement probes: the synchronous fetch, whose statements carry the probes.
    /// </summary>
    private (ActionResultStatus actionResultStatus, ResultSet mandatoryResultSet, long rowCount) FetchInternalWithSlowStatementProbes(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, EntityFieldCollection? entityFields, QueryObject? queryObject, ParameterList? parameters, bool fetchSingle, bool fetchCountFirst, int pagingSteps, bool fetchCount)
        => FetchInternal(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters, fetchSingle, fetchCountFirst, pagingSteps, fetchCount);

    /// <summary>
    /// Writes the snapshot of the slow statements when the process exits, whichever exit path runs
    /// first; the diagnostics write it once.
    /// </summary>
    private sealed class SlowStatementExitHandler
    {
        /// <summary>
        /// The diagnostics of the process.
        /// </summary>
        internal SlowStatementDiagnostics diagnostics;

        /// <summary>
        /// Writes the snapshot; at exit a failure can no longer be reported and is ignored.
        /// </summary>
        internal void WriteSnapshotSafely()
        {
            try
            {
                ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptionsWithoutWaiting(sharedGlobalState, ref slowStatementSnapshotExecutionOptions, nameof(slowStatementSnapshotExecutionOptions));

                diagnostics?.WriteSnapshot(sharedGlobalState, executionOptions);
            }
            catch (Exception)
            {
                // The process ends; there is nowhere left to report to.
            }
        }

        /// <summary>
        /// Handler of <see cref="AppDomain.ProcessExit"/>.
        /// </summary>
        internal void OnProcessExit(object sender, EventArgs e) => WriteSnapshotSafely();
    }
}
