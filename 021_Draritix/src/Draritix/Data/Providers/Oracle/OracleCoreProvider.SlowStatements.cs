using System;
using System.Collections.Concurrent;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Text;
using Draritix.Basics;
using Draritix.Data;
using Oracle.ManagedDataAccess.Client;

namespace Draritix.Data.Providers.Oracle;

/// <summary>
/// Main provider connecting to an Oracle server.
/// </summary>
public partial class OracleCoreProvider : AnsiSqlProviderBase
{
    /// <summary>
    /// Fixes the wrong data type for a column like a number of 38 and a scale of 127.
    /// These will be adjusted to more common values.
    /// </summary>
    protected override (short? newPrecision, short? newScale, bool newNullable) FixWrongMetadataColumnDataType(
        GlobalState owner,
        ExecutionOptions executionOptions,
        String dotnetDataType,
        String databaseDataType,
        short? originalPrecision,
        short? originalScale,
        Boolean originalNullable,
        String columnName
        )
    {
        short? precision = originalPrecision;
        short? scale = originalScale;

        // Oracle maximum number precision is 38.
        if (precision == 38)
        {
            // A precision of 38 is the server maximum, so it is treated as unspecified.
            precision = null;
        }

        if (scale == 127)
        {
            scale = null;
        }

        if (DatabaseDataType.IsIntegerType(databaseDataType))
        {
            // Integer types always get scale zero here, whatever the server reported.
            scale = 0;
        }

        if (DatabaseDataType.IsFloatType(databaseDataType))
        {
            // AVGs are wrongly reported as float. But semantically, they are the same as an number with a (runtime) decimal precision and scale.
            if (precision != null)
            {
                // In the runtime, number can still be preciser.
                // E.g. 1/2 ==> 0,5.
                scale = originalScale;

                dotnetDataType = "decimal";
                databaseDataType = "number";
            }
            else
            {
                // A float without a usable precision reports neither precision nor scale.
                scale = null;
                precision = null;
            }
        }

        // Compares against the reported scale, not the adjusted one, so a scale above the
        // precision is capped to the precision, unless the scale was cleared as unspecified.
        // For example, precision 5 with scale 8 becomes scale 5. This cap can also replace the
        // zero scale set for integer types.
        if (precision != null && scale != null && precision < originalScale)
        {
            scale = precision;
        }

        // A zero scale is not kept without a precision. For example, an integer type reported as
        // 38 and 0 ends with both values null.
        if (precision == null && scale == 0)
        {
            scale = null;
        }

        // Nullability is passed through unchanged.
        bool nullable = originalNullable;

        return (precision, scale, nullable);
    }

    /// <summary>
    /// Allow adjustment of view(s) of this database once in a while, e.g. on first connect.
    ///
    /// Since the views are coming from the server, they can be adjusted when the server changes.
    /// </summary>
    public override ActionResultStatus MaintainView(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        string nonStandardizedViewName,
        string viewDefinition,
        bool replaceWhenExists,
        out long rowsAffected
        )
    {
        if (replaceWhenExists)
        {
            // The trace is written before the arguments are checked, so even an invalid call
            // leaves a trace line.
            DraritixTrace.WriteLine(owner, executionOptions, $"Replace definition of view '{nonStandardizedViewName}'.", "itgenora761", LoggingLevel.Debug);
        }
        else
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"Define view '{nonStandardizedViewName}'.", "itgenora762", LoggingLevel.Debug);
        }

        if (string.IsNullOrEmpty(nonStandardizedViewName))
        {
            throw new DraritixSystemException(owner,
                executionOptions,
                "itgenora763",
                "View name is missing.");
        }

        if (string.IsNullOrEmpty(viewDefinition))
        {
            throw new DraritixSystemException(owner,
                executionOptions,
                "itgenora764",
                "View definition is missing.");
        }

        if (IsOpened)
        {
            var standardizedViewName = GetStandardizedIdentifier(owner, executionOptions, nonStandardizedViewName, true);
            var escapedViewName = GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, standardizedViewName);

            // The row count of the DDL is not reported; callers always get -1.
            rowsAffected = -1;
            ActionResultStatus subResult = ActionResultStatus.Incapable;

            // The lock key uses the standardized name, so differently spelled references to the
            // same view share one lock while the DDL runs.
            using (KeyedLock.Enter($"ddl{standardizedViewName}"))
            {
                var alterViewDdl = new StringBuilder(512);
                if (replaceWhenExists)
                {
                    alterViewDdl.Append($"create or replace view ");
                }
                else
                {
                    alterViewDdl.Append($"create view ");
                }
                alterViewDdl.AppendLine($"{escapedViewName}");
                alterViewDdl.AppendLine("as");
                alterViewDdl.Append($"{viewDefinition}");
                var alterViewDdlString = alterViewDdl.ToString();

                (subResult, _) = PassthroughSqlAction(owner, executionOptions, sqlExecutionStep, alterViewDdlString, null, standardizedViewName);
            }

            return subResult;
        }
        else
        {
            // An unopened provider is a non-fatal error, unlike the missing name or definition,
            // which throw.
            DraritixTrace.WriteLine(owner, executionOptions, $"Maintain view not possible since provider not open.", "itgenora800", LoggingLevel.Debug);

            rowsAffected = -1;
            return ActionResultStatus.Error;
        }
    }

    /// <inheritdoc />
    protected override StatementTextDialect SlowStatementTextDialect => slowStatementDialect;

    /// <inheritdoc/>
    protected override string SlowStatementPlanKind => "cursor-plan";

    /// <inheritdoc/>
    protected override SlowStatementCapabilities GetSlowStatementCapabilities(GlobalState owner,
        ExecutionOptions executionOptions) =>
        SlowStatementCapabilities.BackendIdentity
        | SlowStatementCapabilities.PlanCapture
        | SlowStatementCapabilities.AfterCancelCheck;

    /// <inheritdoc/>
    protected override (string Id, long Pid)? GetBackendIdentityByAsking(
        DbConnection nativeConnection, int timeoutSec)
    {
        // The session id of the connection.
        using var idCommand = nativeConnection.CreateCommand();
        idCommand.CommandText = "select sys_context('USERENV', 'SESSIONID') from dual";
        idCommand.CommandTimeout = timeoutSec;

        // NumberStyles.None rejects signs, whitespace and separators. A value that does not parse,
        // or is zero or below, gives null, meaning the session identity is unknown.
        return long.TryParse(Convert.ToString(idCommand.ExecuteScalar(), CultureInfo.InvariantCulture),
            NumberStyles.None,
            CultureInfo.InvariantCulture,
            out var audsid) && audsid > 0
            ? ("oracle-audsid", audsid)
            : null;
    }

    /// <inheritdoc/>
    protected override string BuildPlanStatement(string sql, string backendId) =>
        backendId is not null && OracleSlowStatementSupport.IsBackendId(backendId)
            ? OracleSlowStatementSupport.BuildPlanStatement(backendId)
            : null;

    /// <inheritdoc/>
    protected override string BuildAfterCancelCheckStatement(string backendId, DateTime statementEndedUtc) =>
        OracleSlowStatementSupport.IsBackendId(backendId)
            ? OracleSlowStatementSupport.BuildAfterCancelCheckStatement(backendId)
            : null;

    /// <inheritdoc/>
    protected override string ScrubStatementPlan(string plan) =>
        OracleSlowStatementSupport.ScrubPlan(plan);

    /// <inheritdoc/>
    protected override bool IsMissingRightException(Exception ex)
    {
        // Walks the whole inner-exception chain, because the OracleException may be wrapped by
        // other layers.
        for (var current = ex; current != null; current = current.InnerException)
        {
            if (current is OracleException oracle && OracleSlowStatementSupport.IsMissingRight(oracle.Number))
            {
                return true;
            }
        }

        return false;
    }

    /// <inheritdoc/>
    protected override SlowStatementCause ClassifyStatementFailure(Exception ex, string errorMessage)
    {
        for (var current = ex; current != null; current = current.InnerException)
        {
            // Any cancel error in the chain wins before the base classification is consulted.
            if (current is OracleException oracle && OracleSlowStatementSupport.IsCancel(oracle.Number))
            {
                return SlowStatementCause.Canceled;
            }
        }

        return base.ClassifyStatementFailure(ex, errorMessage);
    }

    private int PendingValue
    {
        get => pendingValue;
        set => pendingValue = value;
    }

    /// <summary>
    /// Commits the rows of the failed page of a bulk insert on the connection.<br/>
    ///
    /// Returns whether the commit succeeded.
    /// </summary>
    private bool TryCommit(GlobalState owner, ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep, Connection connection)
    {
        // Without a connection there is nothing to commit, so the result is simply false.
        if (connection == null)
        {
            return false;
        }

        try
        {
            var nativeConnection = GetNativeDatabaseConnection(owner, executionOptions,
                sqlExecutionStep, connection);

            if (nativeConnection == null)
            {
                return false;
            }

            using var commandTransaction = nativeConnection.CreateCommand();

            // The commit is sent as plain SQL on the native connection, so it ends whatever
            // transaction that session holds.
            commandTransaction.CommandText = "commit";
            commandTransaction.ExecuteNonQuery();

            return true;
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            DraritixTrace.WriteLine(owner, executionOptions,
                $"The rows of the failed page of the bulk insert could not be committed; they stay of unknown outcome: {ex.Message}",
                "itgenora875",
                LoggingLevel.Warning,
                tags: LoggingTags.ExceptionHandlingTags);

            return false;
        }
    }
}
