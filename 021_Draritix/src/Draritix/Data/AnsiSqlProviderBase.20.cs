using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// ANSI SQL provider, this implementation for those not needing special SQL optimizations.
/// </summary>
public abstract partial class AnsiSqlProviderBase
{
    /// <summary>
    /// Executes a SQL statement against the database (either on Asynchronous or Synchronous basis). Might represent a query or not.
    /// WARNING: If called upon a resultset for a query, use <see cref="Select"/>.
    /// </summary>
    /// <param name="targetSql">SQL statement to use.</param>
    /// <param name="loggingTableName">Table name to use for logging.</param>
    /// <param name="parameters">Provided parameters.</param>
    /// <param name="autoCommit">When commit commit and rollback might apply, autocommit option commits.</param>
    /// <returns>number of records affected.</returns>
    public long ExecuteSql(
        string targetSql,
        string loggingTableName,
        ParameterList parameters,
        bool? autoCommit)
    {
        // Without output wrapping the call goes straight through with the current options.
        // Otherwise the statement, logging table and parameters are first rewritten through the
        // pipe.
        if (!UseWrapOutputStatement)
        {
            return
                ExecuteSql(
                    base.CurrentOwner,
                    ExecutionOptions.Current,
                    CurrentSqlExecutionStep,
                    targetSql,
                    loggingTableName,
                    parameters,
                    autoCommit
                );
        }

        var pipe =
            PipeToAndFromDatabaseTarget(
                targetSql,
                loggingTableName,
                parameters
            );

        object? executeResult = null;

        // ExecutionOptions.Current may change during ExecuteSql (mutation of parameters).
        var executionOptionsPrior = ExecutionOptions.Current;

        // Only the call and the result conversion are covered. A failure while building the pipe
        // propagates without this extra diagnostic.
        try
        {
            executeResult =
                ExecuteSql(
                    CurrentOwner,
                    executionOptionsPrior,
                    CurrentSqlExecutionStep,
                    pipe.ModifiedSql,
                    pipe.LoggingTable,
                    pipe.Parameters,
                    autoCommit
                );

            // The count returned comes from the pipe, not from the affected-row count above. That
            // count is kept only so it can be attached to a later failure.
            return
                (long)ReturnValuesFromDatabaseTarget(pipe, parameters);
        }
        catch (Exception e)
        {
            // Add diagnostics.
            if (executeResult != null)
            {
                // executeResult holds a boxed long once ExecuteSql has returned, so it is non-null
                // only when the failure came from ReturnValuesFromDatabaseTarget or the conversion
                // after it. Failures inside ExecuteSql already carry their own diagnostics.
                e.Data.AddOrKeepUntyped(CurrentOwner, executionOptionsPrior, "draritix-ansi-execute-execute-result-from-database", executeResult);
            }

            throw;
        }
    }

    /// <summary>
    /// Executes a SQL statement against the database (either on Asynchronous or Synchronous basis). Might represent a query or not.
    /// WARNING: Use asynchronous invocation whenever possible, will be the sole calling method in later versions.
    /// </summary>
    /// <param name="owner">Global state</param>
    /// <param name="executionOptions">Options to honor</param>
    /// <param name="sqlExecutionStep">Parsed server-side representation of a row source execution</param>
    /// <param name="autoCommit">When commit commit and rollback might apply, autocommit option commits.</param>
    /// <param name="targetSql">SQL statement to use.</param>
    /// <param name="loggingTableName">Table name to use for logging.</param>
    /// <param name="parameters">Provided parameters.</param>
    /// <returns>Number of records affected, estimate sufficing.</returns>
    public long ExecuteSql(
        in GlobalState owner
            , in ExecutionOptions executionOptions
            , SqlExecutionStep sqlExecutionStep
            , in string? targetSql
            , in string? loggingTableName
            , in ParameterList? parameters
            , bool? autoCommit)
    {
        // Copied because BuildActionCommand may rewrite the text through ref. The rewritten SQL is
        // what gets byte-counted, logged and attached to exceptions, while a failure before that
        // point reports the text as passed in.
        var actionSql = targetSql;

        // The outer try also covers connection acquisition and command building, so the SQL,
        // parameters and logging table name are attached to exceptions from those steps too.
        // Within this method, loggingTableName is used only for these diagnostics.
        try
        {
            using Connection pooledConnection
                    = AcquirePooledConnection(owner, executionOptions);

            using var dbCommand = CreateCommand(owner, executionOptions, sqlExecutionStep, pooledConnection, executionOptions.TimeoutSec);
            BuildActionCommand(owner, executionOptions, ref actionSql, parameters, dbCommand);
            // UTF-8 length, without a byte order mark, of the final SQL: "SELECT 1" counts 8
            // bytes, and each non-ASCII character counts 2 to 4 bytes.
            var requestBytes = EncodingUtility.Utf8NoBom.GetByteCount(actionSql);

            long respondeBytes = 0;
            var resultSuccessful = false;
            long recordsOut = 0;
            using var callScope = BeginSessionIO(owner, executionOptions, sqlExecutionStep, "WRITE", actionSql, null, null, "SQL action", parameters);
            var callStarted = callScope.StartedUtc;
            DateTime? callFinished = null;
            // These start with placeholder values. Success sets both to null and the handler
            // replaces them with the exception text and message code, so the log shows which path
            // finished.
            var sessionOutcomeState = "UNSET-AnsiSqlProviderBase";
            var sessionOutcomeState2 = "itgenape909";
            try
            {
                // Counted before execution, so failed attempts are included in the call count.
                sqlExecutionStep?.IncrementApiCallsActual(owner, executionOptions);

                // The int count is widened to long. Providers typically return -1 for statements
                // that do not report affected rows.
                recordsOut = dbCommand.ExecuteNonQuery();

                // For a non-query, the first response is the completion itself.
                callScope.MarkFirstRow();

                // Checked before the commit, so an error reported through the command turns into
                // an exception and takes the rollback path instead of being committed.
                ThrowOnReportedError(owner, executionOptions, dbCommand);

                // A fixed response size, independent of how many rows were affected.
                respondeBytes = 4;

                sessionOutcomeState = null;
                sessionOutcomeState2 = null;
                resultSuccessful = true;

                // Commits only when autoCommit is exactly true and a transaction is open. False or
                // null leave any open transaction to the caller.
                if (autoCommit == true && IsTransactionActive)
                {
                    EndTransaction(owner, executionOptions, sqlExecutionStep, TransactionCompletion.Commit);
                }

                return recordsOut;
            }
            catch (Exception ex)
            {
                sessionOutcomeState = ex.ToString();
                sessionOutcomeState2 = ex.GetMessageCode(owner, executionOptions, "itgenase561");

                // Enrichment comes first in the handler, so the provider properties are on the
                // exception even if the cancel or rollback below fails.
                AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, null, ex);

                // A failing Cancel is only traced, so the caller still receives the original
                // exception.
                try
                {
                    dbCommand?.Cancel();
                }
                catch (Exception ex2)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Ignore exception during cancel: {ex2}");
                }

                // Rolls back under the same condition as the commit, and only after the cancel
                // attempt.
                if (autoCommit == true && IsTransactionActive)
                {
                    EndTransaction(owner, executionOptions, sqlExecutionStep, TransactionCompletion.Rollback);
                }

                throw;
            }
            finally
            {
                // This finally block runs before callScope, dbCommand and the pooled connection
                // are disposed, because those using declarations end with the enclosing block. The
                // command is therefore still usable for OnAfterCommand and GetDbCommandContents,
                // and every attempt is logged once, whether it succeeded or failed.
                callFinished = DateTime.UtcNow;
                // Duration in milliseconds from the scope's start. A call finishing 1.25 seconds
                // after StartedUtc logs 1250.
                var sessionDurationMs = (callFinished.Value - callStarted).TotalMilliseconds;
                OnAfterCommand(owner, executionOptions, dbCommand);
                var commContents = GetDbCommandContents(owner, executionOptions, dbCommand);
                // On failure recordsOut is still 0, so the logged count and result text show 0
                // rather than a partial figure.
                LogNativeCallAnsi(owner, executionOptions, sqlExecutionStep, null, "itgenase565", CallDirection.WRITE, actionSql,
                    callStarted, callFinished, sessionDurationMs, "Execute statement on database", null, null,
                    actionSql, null, null, null, parameters, commContents, recordsOut.ToString(), null, resultSuccessful,
                    "SQL action", sessionOutcomeState2, sessionOutcomeState, recordsOut, respondeBytes, requestBytes, callIOScope: callScope);
            }
        }
        catch (Exception ex)
        {
            // Added to whichever exception leaves the block, including one raised by a commit or a
            // rollback.
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-execute-sql", actionSql);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-execute-parameters", parameters?.ToString());
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-execute-logging-table-name", loggingTableName);
            throw;
        }
    }

    /// <summary>
    /// Executes a SQL statement against the database (either on Asynchronous or Synchronous basis). Might represent a query or not.
    /// WARNING: If called upon a resultset for a query, use <see cref="SelectAsync"/>.
    /// </summary>
    /// <param name="targetSql">SQL statement to use.</param>
    /// <param name="loggingTableName">Table name to use for logging.</param>
    /// <param name="parameters">Provided parameters.</param>
    /// <param name="autoCommit">When commit commit and rollback might apply, autocommit option commits.</param>
    /// <returns>number of records affected.</returns>
    public Task<long> ExecuteSqlAsync(
        string targetSql,
        string loggingTableName,
        ParameterList parameters,
        bool? autoCommit)
    {
        // A null autoCommit is treated as false on this path, since the asynchronous overload
        // takes a plain bool.
        if (!UseWrapOutputStatement)
        {
            return
                ExecuteSqlAsync(
                    base.CurrentOwner,
                    ExecutionOptions.Current,
                    CurrentSqlExecutionStep,
                    targetSql,
                    loggingTableName,
                    parameters,
                    autoCommit == true
                );
        }

        var pipe =
            PipeToAndFromDatabaseTarget(
                targetSql,
                loggingTableName,
                parameters
            );

        object? executeResult = null;

        // ExecutionOptions.Current may change during ExecuteSqlAsync (mutation of parameters).
        var executionOptionsPrior = ExecutionOptions.Current;

        try
        {
            // This wrap path calls the synchronous ExecuteSql and wraps the result in a completed
            // task. The work runs on the caller's thread, and any exception is thrown by the call
            // itself rather than stored in the returned task.
            executeResult =
                ExecuteSql(
                    CurrentOwner,
                    executionOptionsPrior,
                    CurrentSqlExecutionStep,
                    pipe.ModifiedSql,
                    pipe.LoggingTable,
                    pipe.Parameters,
                    autoCommit
                );

            return
                Task.FromResult(
                    (long)ReturnValuesFromDatabaseTarget(pipe, parameters));
        }
        catch (Exception e)
        {
            // Add diagnostics.
            if (executeResult != null)
            {
                // Same rule as the synchronous wrapper: this holds a value only when the call
                // itself finished and the later conversion of the pipe results failed.
                e.Data.AddOrKeepUntyped(CurrentOwner, executionOptionsPrior, "draritix-ansi-execute-execute-result-from-database", executeResult);
            }

            throw;
        }
    }

    /// <summary>
    /// Executes a SQL statement against the database (either on Asynchronous or Synchronous basis). Might represent a query or not.
    /// </summary>
    /// <param name="owner">Global state</param>
    /// <param name="executionOptions">Options to honor</param>
    /// <param name="sqlExecutionStep">Parsed server-side representation of a row source execution</param>
    /// <param name="autoCommit">When commit commit and rollback might apply, autocommit option commits.</param>
    /// <param name="targetSql">SQL statement to use.</param>
    /// <param name="loggingTableName">Table name to use for logging.</param>
    /// <param name="parameters">Provided parameters.</param>
    /// <returns>Number of records affected, estimate sufficing.</returns>
    public async Task<long> ExecuteSqlAsync(
        GlobalState owner
        , ExecutionOptions executionOptions
        , SqlExecutionStep sqlExecutionStep
        , string targetSql
        , string loggingTableName
        , ParameterList parameters
        , bool autoCommit)
    {
        // Same rules as the synchronous overload: the SQL may be rewritten by BuildActionCommand,
        // and the rewritten text is what is logged and attached to exceptions.
        var actionSql = targetSql;

        try
        {
            using Connection pooledConnection
                    = AcquirePooledConnection(owner, executionOptions);

            using var dbCommand = CreateCommand(owner, executionOptions, sqlExecutionStep, pooledConnection, executionOptions.TimeoutSec);
            
            BuildActionCommand(owner, executionOptions, ref actionSql, parameters, dbCommand);

            var requestBytes = EncodingUtility.Utf8NoBom.GetByteCount(actionSql);

            long respondeBytes = 0;
            var resultSuccessful = false;
            long recordsOut = 0;
            using var callScope = BeginSessionIO(owner, executionOptions, sqlExecutionStep, "WRITE", actionSql, null, null, "SQL action", parameters);
            var callStarted = callScope.StartedUtc;
            DateTime? callFinished = null;
            var sessionOutcomeState = "UNSET-AnsiSqlProviderBase";
            var sessionOutcomeState2 = "itgenape909";
            try
            {
                sqlExecutionStep?.IncrementApiCallsActual(owner, executionOptions);

                // The options' token is passed to the provider. ConfigureAwait(false) means the
                // rest of this method may continue on a pool thread, so nothing after this line
                // may rely on the caller's context.
                recordsOut = await dbCommand.ExecuteNonQueryAsync(executionOptions.CancellationToken).ConfigureAwait(false);

                callScope.MarkFirstRow();

                ThrowOnReportedError(owner, executionOptions, dbCommand);

                respondeBytes = 4;

                sessionOutcomeState = null;
                sessionOutcomeState2 = null;
                resultSuccessful = true;

                if (autoCommit == true
                    && IsTransactionActive)
                {
                    EndTransaction(owner, executionOptions, sqlExecutionStep, TransactionCompletion.Commit);
                }

                return recordsOut;
            }
            catch (Exception ex)
            {
                sessionOutcomeState = ex.ToString();
                sessionOutcomeState2 = ex.GetMessageCode(owner, executionOptions, "itgenase561");

                AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, null, ex);

                try
                {
                    // As in the synchronous overload, a failing Cancel is only traced, so the
                    // original exception is rethrown.
                    dbCommand?.Cancel();
                }
                catch (Exception ex2)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Ignore exception during cancel: {ex2}", "itgenase586");
                }

                if (autoCommit == true
                    && IsTransactionActive)
                {
                    // Rollback happens only for autoCommit true with an open transaction, after
                    // the cancel attempt.
                    EndTransaction(owner, executionOptions, sqlExecutionStep, TransactionCompletion.Rollback);
                }

                throw;
            }
            finally
            {
                callFinished = DateTime.UtcNow;
                var sessionDurationMs = (callFinished.Value - callStarted).TotalMilliseconds;
                OnAfterCommand(owner, executionOptions, dbCommand);
                string commContents = GetDbCommandContents(owner, executionOptions, dbCommand);
                LogNativeCallAnsi(owner, executionOptions, sqlExecutionStep, null, "itgenase565", CallDirection.WRITE, actionSql,
                    callStarted, callFinished, sessionDurationMs, "Execute statement on database", null, null,
                    actionSql, null, null, null, parameters, commContents, recordsOut.ToString(), null, resultSuccessful,
                    "SQL action", sessionOutcomeState2, sessionOutcomeState, recordsOut, respondeBytes, requestBytes, callIOScope: callScope);
            }
        }
        catch (Exception ex)
        {
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-execute-sql", actionSql);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-execute-parameters", parameters?.ToString());
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-execute-logging-table-name", loggingTableName);
            throw;
        }
    }

    /// <summary>
    /// Executes a SQL statement against the database (either on Asynchronous or Synchronous basis). Might represent a query or not.
    /// WARNING: If called upon a resultset for a query, use <see cref="Select"/>.
    /// </summary>
    /// <param name="targetSql">SQL statement to use.</param>
    /// <param name="loggingTableName">Table name to use for logging.</param>
    /// <param name="parameters">Provided parameters.</param>
    /// <returns>first row, first column.</returns>
    public object? ExecuteScalar(
        string targetSql,
        string loggingTableName,
        ParameterList parameters)
    {
        // These convenience overloads always pass autoCommit false, so they never commit or roll
        // back.
        return
            ExecuteScalar(
                base.CurrentOwner,
                ExecutionOptions.Current,
                CurrentSqlExecutionStep,
                targetSql,
                loggingTableName,
                parameters,
                false
            );
    }

    /// <summary>
    /// Executes a SQL statement against the database (either on Asynchronous or Synchronous basis). Might represent a query or not.
    /// WARNING: Use asynchronous invocation whenever possible, will be the sole calling method in later versions.
    /// </summary>
    /// <param name="owner">Global state</param>
    /// <param name="executionOptions">Options to honor</param>
    /// <param name="sqlExecutionStep">Parsed server-side representation of a row source execution</param>
    /// <param name="targetSql">SQL statement to use.</param>
    /// <param name="loggingTableName">Table name to use for logging.</param>
    /// <param name="parameters">Provided parameters.</param>
    /// <param name="autoCommit">When commit commit and rollback might apply, autocommit option commits.</param>
    /// <returns>first row, first column.</returns>
    public object? ExecuteScalar(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        string targetSql,
        string loggingTableName,
        ParameterList parameters,
        bool autoCommit)
    {
        var actionSql = targetSql;

        try
        {
            using Connection pooledConnection
                    = AcquirePooledConnection(owner, executionOptions);

            using var dbCommand = CreateCommand(owner, executionOptions, sqlExecutionStep, pooledConnection, executionOptions.TimeoutSec);
            
            BuildActionCommand(owner, executionOptions, ref actionSql, parameters, dbCommand);

            var requestBytes = EncodingUtility.Utf8NoBom.GetByteCount(actionSql);

            long respondeBytes = 0;
            var resultSuccessful = false;
            long recordsOut = 0;
            object? scalarResult = null;
            using var callScope = BeginSessionIO(owner, executionOptions, sqlExecutionStep, "READ", actionSql, null, null, "SQL scalar", parameters);
            var callStarted = callScope.StartedUtc;
            DateTime? callFinished = null;
            var sessionOutcomeState = "UNSET-AnsiSqlProviderBase";
            var sessionOutcomeState2 = "itgenase446";
            try
            {
                sqlExecutionStep?.IncrementApiCallsActual(owner, executionOptions);

                // The registration ties the options' cancellation token to the command only for
                // the call and the error check; it is released before the size estimate and
                // commit.
                using (RegisterCancellation(owner, executionOptions, dbCommand))
                {
                    scalarResult = dbCommand.ExecuteScalar();

                    callScope.MarkFirstRow();

                    ThrowOnReportedError(owner, executionOptions, dbCommand);
                }

                // Always 1, even when the query returned no rows and ExecuteScalar gave null.
                // DBNull.Value instead means a row whose first column is null.
                recordsOut = 1;

                respondeBytes = SizeUtility.GetEstimateSizeBytes(owner, executionOptions, scalarResult);

                sessionOutcomeState = null;
                sessionOutcomeState2 = null;
                resultSuccessful = true;

                if (autoCommit == true
                    && IsTransactionActive)
                {
                    EndTransaction(owner, executionOptions, sqlExecutionStep, TransactionCompletion.Commit);
                }

                return scalarResult;
            }
            catch (Exception ex)
            {
                sessionOutcomeState = ex.ToString();
                sessionOutcomeState2 = ex.GetMessageCode(owner, executionOptions, "itgenase447");

                AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, null, ex);

                try
                {
                    dbCommand?.Cancel();
                }
                catch (Exception ex2)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Ignore exception during cancel: {ex2}", "itgenase342");
                }

                if (autoCommit == true
                    && IsTransactionActive)
                {
                    EndTransaction(owner, executionOptions, sqlExecutionStep, TransactionCompletion.Rollback);
                }

                // When the token was cancelled, an OperationCanceledException replaces the
                // provider's exception. By then the cancel and rollback have already run.
                executionOptions.CancellationToken.ThrowIfCancellationRequested();

                throw;
            }
            finally
            {
                callFinished = DateTime.UtcNow;
                var sessionDurationMs = (callFinished.Value - callStarted).TotalMilliseconds;
                OnAfterCommand(owner, executionOptions, dbCommand);
                var commContents = GetDbCommandContents(owner, executionOptions, dbCommand);
                LogNativeCallAnsi(owner, executionOptions, sqlExecutionStep, null, "itgenase211", CallDirection.WRITE, actionSql,
                    callStarted, callFinished, sessionDurationMs, "Execute statement on database", null, null,
                    actionSql, null, null, null, parameters, commContents, scalarResult?.ToString(), null, resultSuccessful,
                    "SQL scalar", sessionOutcomeState2, sessionOutcomeState, recordsOut, respondeBytes, requestBytes, callIOScope: callScope);
            }
        }
        catch (Exception ex)
        {
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-execute-sql", actionSql);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-execute-parameters", parameters?.ToString());
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-execute-logging-table-name", loggingTableName);
            throw;
        }
    }

    /// <summary>
    /// Executes a SQL statement against the database (either on Asynchronous or Synchronous basis). Might represent a query or not.
    /// WARNING: If called upon a resultset for a query, use <see cref="SelectAsync"/>.
    /// </summary>
    /// <param name="targetSql">SQL statement to use.</param>
    /// <param name="loggingTableName">Table name to use for logging.</param>
    /// <param name="parameters">Provided parameters.</param>
    /// <returns>first row, first column.</returns>
    public Task<object?> ExecuteScalarAsync(
        string targetSql,
        string loggingTableName,
        ParameterList parameters)
    {
        return
            ExecuteScalarAsync(
                base.CurrentOwner,
                ExecutionOptions.Current,
                CurrentSqlExecutionStep,
                targetSql,
                loggingTableName,
                parameters,
                false
            );
    }

    /// <summary>
    /// Executes a SQL statement against the database (either on Asynchronous basis).
    /// Might represent a query or not.
    /// Use asynchronous invocation whenever possible, will be the sole calling method in later versions.
    /// </summary>
    /// <param name="owner">Global state</param>
    /// <param name="executionOptions">Options to honor</param>
    /// <param name="sqlExecutionStep">Parsed server-side representation of a row source execution</param>
    /// <param name="targetSql">SQL statement to use.</param>
    /// <param name="loggingTableName">Table name to use for logging.</param>
    /// <param name="parameters">Provided parameters.</param>
    /// <param name="autoCommit">When commit commit and rollback might apply, autocommit option commits.</param>
    /// <returns>first row, first column.</returns>
    public async Task<object?> ExecuteScalarAsync(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        string targetSql,
        string loggingTableName,
        ParameterList parameters,
        bool autoCommit)
    {
        var actionSql = targetSql;

        try
        {
            using Connection pooledConnection
                    = AcquirePooledConnection(owner, executionOptions);

            using var dbCommand = CreateCommand(owner, executionOptions, sqlExecutionStep, pooledConnection, executionOptions.TimeoutSec);
            
            BuildActionCommand(owner, executionOptions, ref actionSql, parameters, dbCommand);

            var requestBytes = EncodingUtility.Utf8NoBom.GetByteCount(actionSql);

            long respondeBytes = 0;
            var resultSuccessful = false;
            long recordsOut = 0;
            object? scalarResult = null;
            using var callScope = BeginSessionIO(owner, executionOptions, sqlExecutionStep, "READ", actionSql, null, null, "SQL scalar", parameters);
            var callStarted = callScope.StartedUtc;
            DateTime? callFinished = null;
            var sessionOutcomeState = "UNSET-AnsiSqlProviderBase";
            var sessionOutcomeState2 = "itgenase603";
            try
            {
                sqlExecutionStep?.IncrementApiCallsActual(owner, executionOptions);

                // The token is passed directly to the provider here, so no separate registration
                // is used.
                scalarResult = await dbCommand.ExecuteScalarAsync(executionOptions.CancellationToken).ConfigureAwait(false);

                callScope.MarkFirstRow();

                ThrowOnReportedError(owner, executionOptions, dbCommand);

                recordsOut = 1;

                respondeBytes = SizeUtility.GetEstimateSizeBytes(owner, executionOptions, scalarResult);

                sessionOutcomeState = null;
                sessionOutcomeState2 = null;
                resultSuccessful = true;

                if (autoCommit == true
                    && IsTransactionActive)
                {
                    EndTransaction(owner, executionOptions, sqlExecutionStep, TransactionCompletion.Commit);
                }

                return scalarResult;
            }
            catch (Exception ex)
            {
                sessionOutcomeState = ex.ToString();
                sessionOutcomeState2 = ex.GetMessageCode(owner, executionOptions, "itgenase604");

                AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, null, ex);

                try
                {
                    dbCommand?.Cancel();
                }
                catch (Exception ex2)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Ignore exception during cancel: {ex2}", "itgenase591");
                }

                if (autoCommit == true
                    && IsTransactionActive)
                {
                    EndTransaction(owner, executionOptions, sqlExecutionStep, TransactionCompletion.Rollback);
                }

                throw;
            }
            finally
            {
                callFinished = DateTime.UtcNow;
                var sessionDurationMs = (callFinished.Value - callStarted).TotalMilliseconds;
                OnAfterCommand(owner, executionOptions, dbCommand);
                string commContents = GetDbCommandContents(owner, executionOptions, dbCommand);
                LogNativeCallAnsi(owner, executionOptions, sqlExecutionStep, null, "itgenase568", CallDirection.WRITE, actionSql,
                    callStarted, callFinished, sessionDurationMs, "Execute statement on database", null, null,
                    actionSql, null, null, null, parameters, commContents, scalarResult?.ToString(), null, resultSuccessful,
                    "SQL scalar", sessionOutcomeState2, sessionOutcomeState, recordsOut, respondeBytes, requestBytes, callIOScope: callScope);
            }
        }
        catch (Exception ex)
        {
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-execute-sql", actionSql);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-execute-parameters", parameters?.ToString());
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-execute-logging-table-name", loggingTableName);
            throw;
        }
    }

    /// <summary>
    /// Executes a SQL statement against the database (either on Asynchronous or Synchronous basis). Might represent a query or not.
    /// </summary>
    /// <param name="targetSql">SQL statement to use.</param>
    /// <param name="loggingTableName">Table name to use for logging.</param>
    /// <param name="parameters">Provided parameters.</param>
    /// <returns>table-like result.</returns>
    public ResultSet ExecuteSqlTable(
        string targetSql,
        string loggingTableName,
        ParameterList parameters)
    {
        // As with ExecuteScalar, autoCommit is always false here, so any open transaction is left
        // to the caller.
        return
            ExecuteSqlTable(
                base.CurrentOwner,
                ExecutionOptions.Current,
                CurrentSqlExecutionStep,
                targetSql,
                loggingTableName,
                parameters,
                false
            );
    }

    /// <summary>
    /// Executes a SQL statement against the database (either on Asynchronous or Synchronous basis). Might represent a query or not.
    /// WARNING: Use asynchronous invocation whenever possible, will be the sole calling method in later versions.
    /// </summary>
    /// <param name="owner">Global state</param>
    /// <param name="executionOptions">Options to honor</param>
    /// <param name="sqlExecutionStep">Parsed server-side representation of a row source execution</param>
    /// <param name="targetSql">SQL statement to use.</param>
    /// <param name="loggingTableName">Table name to use for logging.</param>
    /// <param name="parameters">Provided parameters.</param>
    /// <param name="autoCommit">When commit commit and rollback might apply, autocommit option commits.</param>
    /// <returns>table-like result.</returns>
    public ResultSet ExecuteSqlTable(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        string targetSql,
        string? loggingTableName,
        ParameterList? parameters,
        bool autoCommit)
    {
        var actionSql = targetSql;

        try
        {
            using Connection pooledConnection
                    = AcquirePooledConnection(owner, executionOptions);

            using var dbCommand = CreateCommand(owner, executionOptions, sqlExecutionStep, pooledConnection, executionOptions.TimeoutSec);

            BuildActionCommand(owner, executionOptions, ref actionSql, parameters, dbCommand);

            var requestBytes = EncodingUtility.Utf8NoBom.GetByteCount(actionSql);

            long respondeBytes = 0;
            var resultSuccessful = false;
            long rowFetchSum = 0;
            using var callScope = BeginSessionIO(owner, executionOptions, sqlExecutionStep, "WRITE", actionSql, null, null, "SQL action table", parameters);
            var callStarted = callScope.StartedUtc;
            DateTime? callFinished = null;
            var sessionOutcomeState = "UNSET-AnsiSqlProviderBase";
            var sessionOutcomeState2 = "itgenase220";
            try
            {
                sqlExecutionStep?.IncrementApiCallsActual(owner, executionOptions);
            
                ResultSet resultSet;
                IDataReader? dataReader = null;
                int rowsAffected;
                var estimateSizeBytes = 0L;
                // The nested usings dispose the reader before the cancellation registration, so
                // both are released before RowsAffected is computed below.
                using (RegisterCancellation(owner, executionOptions, dbCommand))
                using (var reader = dbCommand.ExecuteReader())
                {
                    callScope.MarkFirstRow();

                    // v copy from Reader, execute should already have been called.
                    ThrowOnReportedError(owner, executionOptions, dbCommand);

                    // Raised inside the try, so it goes through the same cancel, rollback and
                    // logging as a provider failure.
                    if (reader == null)
                    {
                        throw new ValidationException(owner, executionOptions, "itgenase302", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ase302_user_message"));
                    }

                    dataReader = reader;

                    var sparseArrayObjectPool = executionOptions.GetSparseArrayObjectPool();

                    // Applied before the ResultSet is created and any row is read.
                    SetDataReaderProperties(owner, executionOptions, reader);

                    // The column count comes from the reader, so it is fixed before any row is
                    // read.
                    resultSet = new ResultSet(owner, executionOptions, Manager, "itgenase480", QueryTreeType.SQL_ACTION_TABLE, reader.FieldCount);
                    resultSet.AuditInformation.SqlStatement = actionSql;

                    // The timestamp is taken just before reading, so AddFetchWait records only the
                    // row fetch and not statement execution. If reading throws, no fetch wait is
                    // added.
                    var fetchSw = Stopwatch.GetTimestamp();
                    ReadDataReader(owner, executionOptions, sqlExecutionStep, sparseArrayObjectPool, pooledConnection, resultSet, reader);
                    callScope.AddFetchWait(fetchSw);
                }

                // RecordsAffected is read after the reader has been disposed, which ADO.NET allows
                // for this property; dataReader is kept outside the using block for that reason.
                // Providers report -1 for plain SELECT statements.
                rowsAffected = dataReader?.RecordsAffected ?? -1;
                resultSet.RowsAffected = rowsAffected < 0 ? null : rowsAffected;
                // Example: an UPDATE touching 3 rows gives RowsAffected 3 and a logged row count
                // of 3. A SELECT returning 20 rows reports -1, so RowsAffected becomes null and
                // the logged count falls back to the 20 fetched rows.
                rowFetchSum = resultSet.RowsAffected ?? resultSet.Data.Count;
                estimateSizeBytes = resultSet.GetEstimateSizeBytes(owner, executionOptions);

                resultSet.AuditInformation.SqlStatement = actionSql;

                // The response size is the estimate for the whole result set, and stays 0 if the
                // call fails before this point.
                respondeBytes = estimateSizeBytes;

                sessionOutcomeState = null;
                sessionOutcomeState2 = null;
                resultSuccessful = true;

                if (autoCommit == true
                    && IsTransactionActive)
                {
                    EndTransaction(owner, executionOptions, sqlExecutionStep, TransactionCompletion.Commit);
                }

                return resultSet;
            }
            catch (Exception ex)
            {
                sessionOutcomeState = ex.ToString();
                sessionOutcomeState2 = ex.GetMessageCode(owner, executionOptions, "itgenase325");

                AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, null, ex);

                try
                {
                    dbCommand?.Cancel();
                }
                catch (Exception ex2)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Ignore exception during cancel: {ex2}", "itgenase341");
                }

                if (autoCommit == true
                    && IsTransactionActive)
                {
                    EndTransaction(owner, executionOptions, sqlExecutionStep, TransactionCompletion.Rollback);
                }

                // As in ExecuteScalar, a cancelled token turns the failure into an
                // OperationCanceledException after cancel and rollback.
                executionOptions.CancellationToken.ThrowIfCancellationRequested();

                throw;
            }
            finally
            {
                callFinished = DateTime.UtcNow;
                var sessionDurationMs = (callFinished.Value - callStarted).TotalMilliseconds;
                OnAfterCommand(owner, executionOptions, dbCommand);
                var commContents = GetDbCommandContents(owner, executionOptions, dbCommand);
                // The result text is null for table calls. The logged row count is rowFetchSum,
                // which stays 0 on failure.
                LogNativeCallAnsi(owner, executionOptions, sqlExecutionStep, null, "itgenase216", CallDirection.WRITE, actionSql,
                    callStarted, callFinished, sessionDurationMs, "Execute statement on database", null, null,
                    actionSql, null, null, null, parameters, commContents, null, null, resultSuccessful,
                    "SQL action table", sessionOutcomeState2, sessionOutcomeState, rowFetchSum, respondeBytes, requestBytes, callIOScope: callScope);
            }
        }
        catch (Exception ex)
        {
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-execute-sql", actionSql);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-execute-parameters", parameters?.ToString());
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-execute-logging-table-name", loggingTableName);
            throw;
        }
    }

    /// <summary>
    /// Executes a SQL statement against the database (either on Asynchronous or Synchronous basis). Might represent a query or not.
    /// WARNING: If called upon a resultset for a query, use <see cref="Select"/>.
    /// </summary>
    /// <param name="targetSql">SQL statement to use.</param>
    /// <param name="loggingTableName">Table name to use for logging.</param>
    /// <param name="parameters">Provided parameters.</param>
    /// <returns>table-like result.</returns>
    public Task<ResultSet> ExecuteSqlTableAsync(
        string targetSql,
        string loggingTableName,
        ParameterList parameters)
    {
        // autoCommit is always false, so this overload never commits or rolls back.
        return
            ExecuteSqlTableAsync(
                base.CurrentOwner,
                ExecutionOptions.Current,
                CurrentSqlExecutionStep,
                targetSql,
                loggingTableName,
                parameters,
                false
            );
    }

    /// <summary>
    /// Executes a SQL statement against the database (either on Asynchronous basis).
    /// Might represent a query or not.
    /// Use asynchronous invocation whenever possible, will be the sole calling method in later versions.
    /// </summary>
    /// <param name="owner">Global state</param>
    /// <param name="executionOptions">Options to honor</param>
    /// <param name="sqlExecutionStep">Parsed server-side representation of a row source execution</param>
    /// <param name="targetSql">SQL statement to use.</param>
    /// <param name="loggingTableName">Table name to use for logging.</param>
    /// <param name="parameters">Provided parameters.</param>
    /// <param name="autoCommit">When commit commit and rollback might apply, autocommit option commits.</param>
    /// <returns>table-like result.</returns>
    public async Task<ResultSet> ExecuteSqlTableAsync(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        string targetSql,
        string? loggingTableName,
        ParameterList? parameters,
        bool autoCommit)
    {
        var actionSql = targetSql;

        try
        {
            using Connection pooledConnection
                    = AcquirePooledConnection(owner, executionOptions);

            using var dbCommand = CreateCommand(owner, executionOptions, sqlExecutionStep, pooledConnection, executionOptions.TimeoutSec);
            
            BuildActionCommand(owner, executionOptions, ref actionSql, parameters, dbCommand);

            var requestBytes = EncodingUtility.Utf8NoBom.GetByteCount(actionSql);

            long respondeBytes = 0;
            var resultSuccessful = false;
            long rowFetchSum = 0;
            using var callScope = BeginSessionIO(owner, executionOptions, sqlExecutionStep, "WRITE", actionSql, null, null, "SQL action table", parameters);
            var callStarted = callScope.StartedUtc;
            DateTime? callFinished = null;
            var sessionOutcomeState = "UNSET-AnsiSqlProviderBase";
            var sessionOutcomeState2 = "itgenase603";
            try
            {
                sqlExecutionStep?.IncrementApiCallsActual(owner, executionOptions);

                ResultSet resultSet;
                IDataReader? dataReader = null;
                int rowsAffected;
                var estimateSizeBytes = 0L;
                // The token goes to ExecuteReaderAsync instead of a separate registration.
                using (var reader =
                           await dbCommand.ExecuteReaderAsync(executionOptions.CancellationToken).ConfigureAwait(false))
                {
                    callScope.MarkFirstRow();

                    // v copy from Reader, execute should already have been called.
                    ThrowOnReportedError(owner, executionOptions, dbCommand);

                    if (reader == null)
                    {
                        throw new ValidationException(owner, executionOptions, "itgenase302", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ase302_user_message"));
                    }

                    dataReader = reader;

                    var sparseArrayObjectPool = executionOptions.GetSparseArrayObjectPool();

                    SetDataReaderProperties(owner, executionOptions, reader);

                    resultSet = new ResultSet(owner, executionOptions, Manager, "itgenase481", QueryTreeType.SQL_ACTION_TABLE, reader.FieldCount);
                    resultSet.AuditInformation.SqlStatement = actionSql;

                    var fetchSw = Stopwatch.GetTimestamp();
                    // Awaited inside the using, so the reader stays open until all rows have been
                    // read.
                    await ReadDataReaderAsync(owner, executionOptions, sqlExecutionStep, sparseArrayObjectPool, pooledConnection, resultSet, reader)
                        .ConfigureAwait(false);
                    callScope.AddFetchWait(fetchSw);
                }

                // Same rules as the synchronous version: the property is read after disposal,
                // negative values become null, and the row count falls back to the fetched rows.
                rowsAffected = dataReader?.RecordsAffected ?? -1;
                resultSet.RowsAffected = rowsAffected < 0 ? null : rowsAffected;
                rowFetchSum = resultSet.RowsAffected ?? resultSet.Data.Count;
                estimateSizeBytes = resultSet.GetEstimateSizeBytes(owner, executionOptions);

                resultSet.AuditInformation.SqlStatement = actionSql;

                respondeBytes = estimateSizeBytes;

                sessionOutcomeState = null;
                sessionOutcomeState2 = null;
                resultSuccessful = true;

                if (autoCommit == true
                    && IsTransactionActive)
                {
                    EndTransaction(owner, executionOptions, sqlExecutionStep, TransactionCompletion.Commit);
                }

                return resultSet;
            }
            catch (Exception ex)
            {
                sessionOutcomeState = ex.ToString();
                sessionOutcomeState2 = ex.GetMessageCode(owner, executionOptions, "itgenase604");

                AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, null, ex);

                try
                {
                    dbCommand?.Cancel();
                }
                catch (Exception ex2)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Ignore exception during cancel: {ex2}");
                }

                if (autoCommit == true
                    && IsTransactionActive)
                {
                    EndTransaction(owner, executionOptions, sqlExecutionStep, TransactionCompletion.Rollback);
                }

                throw;
            }
            finally
            {
                callFinished = DateTime.UtcNow;
                var sessionDurationMs = (callFinished.Value - callStarted).TotalMilliseconds;
                OnAfterCommand(owner, executionOptions, dbCommand);
                var commContents = GetDbCommandContents(owner, executionOptions, dbCommand);
                LogNativeCallAnsi(owner, executionOptions, sqlExecutionStep, null, "itgenase217", CallDirection.WRITE, actionSql,
                    callStarted, callFinished, sessionDurationMs, "Execute statement on database", null, null,
                    actionSql, null, null, null, parameters, commContents, null, null, resultSuccessful,
                    "SQL action table", sessionOutcomeState2, sessionOutcomeState, rowFetchSum, respondeBytes, requestBytes, callIOScope: callScope);
            }
        }
        catch (Exception ex)
        {
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-execute-sql", actionSql);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-execute-parameters", parameters?.ToString());
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-execute-logging-table-name", loggingTableName);
            throw;
        }
    }
}
