/*
 * Executes one action statement on a pooled connection and returns everything its reader produces
 * as a ResultSet. The SQL is prepared on a command, run with ExecuteReaderAsync under the
 * execution options' cancellation token, checked for reported errors, and read into the result set
 * by ReadDataReaderAsync. With autoCommit, an active transaction is committed on success and
 * rolled back on failure. Nested finally blocks first log the native call with its timing, sizes
 * and outcome, then dispose the session I/O scope, and an outer catch attaches the SQL, parameters
 * and logging table name to any escaping exception.
 */
using System;
using System.Xml.Serialization;
using System.Data.Common;
using System.Threading.Tasks;
using System.Buffers;
using System.Buffers.Binary;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Draritix.Basics;
using Draritix.Data.Operations;
using MessageCode = Draritix.Basics.MessageCode;
using Guid = System.Guid;

namespace Draritix.Data
{
  /// <summary>
  /// Base for ANSI SQL providers.
  /// </summary>
  public abstract partial class AnsiSqlProviderBase : GenericConnectionDataProvider, IDdlProvider, IDmlProvider, IDdlLockProvider, IDdlStreamingProvider
  {
    /// <summary>
    /// Executes an action and returns the associated native result set.
    /// </summary>
    public async Task<ResultSet> ExecuteActionSqlAndReturnResultSetAsync(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep? sqlExecutionStep,
      string actionSql,
      ParameterList? parameters,
      string? loggingTableName,
      bool autoCommit
      )
    {
      return await this.GetPooledConnectionAsync(owner, executionOptions, sqlExecutionStep, async pooledConnection =>
      {
        try
        {
          // The command lives for the whole callback, so the logging in finally can still read its
          // contents through GetDbCommandContents.
          using (var dbCommand = this.CreateCommand(owner, executionOptions, sqlExecutionStep, pooledConnection, executionOptions.TimeoutSec))
          {
            // BuildActionCommand may rewrite actionSql through ref, and every later use, including
            // the outer catch, sees the rewritten text.
            this.BuildActionCommand(owner, executionOptions, ref actionSql, parameters, dbCommand);

            // The request size is the UTF-8 byte count without BOM; for example, "select 1" gives
            // 8.
            long requestSizeBytes = EncodingUtility.Utf8NoBom.GetByteCount(actionSql);

            var responseSizeBytes = 0L;
            double roundTripMs = 0;

            var createSuccess = false;
            long recordCount = 0;

            // This is not in a using: the outer finally disposes it only after the inner finally
            // has logged with it.
            var sessionIO = this.BeginSessionIO(
              owner, executionOptions, sqlExecutionStep,
              "WRITE",
              actionSql, null, null,
              "SQL action table",
              parameters: parameters);
            try
            {
              var tsStartedUtc = sessionIO.StartedUtc;

              // These start as failure values. Success clears them, the catch replaces them, and
              // the log in finally records whichever values are current.
              string? exceptionDescription = "UNSET-AnsiSqlProviderBase",
                exceptionMessageCode = "itgenase570";

              try
              {
                if (sqlExecutionStep != null)
                {
                  sqlExecutionStep.IncrementApiCallsActual(owner, executionOptions);
                }

                ResultSet resultset;

                using (var reader = await dbCommand.ExecuteReaderAsync(executionOptions.CancellationToken).ConfigureAwait(false))
                {
                  sessionIO.MarkFirstRow();

                  // Prevent that unknown tables etc. are silently accepted.
                  //
                  this.ThrowOnReportedError(owner, executionOptions, dbCommand);

                  // This check comes after ThrowOnReportedError, so an error reported by the
                  // command is raised before the translated validation message for a missing
                  // reader.
                  if (reader == null)
                  {
                    throw new ValidationException(
                      owner,
                      executionOptions,
                      "itgenase582",
                      ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ase302_user_message"),
                      null,
                      null,
                      null,
                      null,
                      false,
                      null,
                      true);
                  }

                  var sparseArrayObjectPool = executionOptions.GetSparseArrayObjectPool();

                  this.SetDataReaderProperties(owner, executionOptions, reader);

                  // The result set is sized by the reader's FieldCount and carries the statement
                  // in its audit information before any rows are read.
                  resultset = new ResultSet(owner,
                    executionOptions,
                    this.Manager,
                    "itgenase609",
                    QueryTreeType.ActionBasedDML,
                    reader.FieldCount
                  )
                  {
                    AuditInformation =
                    {
                      SqlStatement = actionSql
                    }
                  };

                  // The timestamp taken just before reading is passed to AddFetchWait once
                  // ReadDataReaderAsync has finished.
                  var fetchWait = Stopwatch.GetTimestamp();
                  await this.ReadDataReaderAsync(owner, executionOptions, sqlExecutionStep, sparseArrayObjectPool, pooledConnection, resultset, reader)
                    .ConfigureAwait(false);
                  sessionIO.AddFetchWait(fetchWait);
                }

                // The row count and estimated response size are taken from the filled result set
                // after the reader has been disposed.
                recordCount = resultset.Data.Count;

                responseSizeBytes = resultset.GetEstimateSizeBytes(owner, executionOptions);

                resultset.AuditInformation.SqlStatement = actionSql;

                exceptionDescription = null;
                exceptionMessageCode = null;
                createSuccess = true;

                // After auto-commit action, set commit level back to original .
                //
                if (autoCommit && IsTransactionActive)
                {
                  // The commit comes only after all rows have been read and counted, so a failure
                  // while reading leads to rollback instead.
                  EndTransaction(owner, executionOptions, sqlExecutionStep, TransactionCompletion.Commit);
                }

                return resultset;
              }
              catch (Exception exception)
              {
                exceptionDescription = exception.ToString();
                exceptionMessageCode = exception.GetMessageCode(owner, executionOptions, "itgenase585");

                this.AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, null, exception);

                try
                {
                  // Cancel errors are traced as warnings and swallowed, so the exception rethrown
                  // below is the original one.
                  dbCommand?.Cancel();
                }
                catch (Exception cancelException)
                {
                  DraritixTrace.WriteLine(owner, executionOptions, $"Ignore exception during cancel: {cancelException}", "itgenase590", loggingLevel: LoggingLevel.Warning);
                }

                if (autoCommit && this.IsTransactionActive)
                {
                  // End the transaction, roll back to as we leave this scope.
                  //
                  EndTransaction(owner, executionOptions, sqlExecutionStep, TransactionCompletion.Rollback);
                }

                throw;
              }
              finally
              {
                var tsCompletedUtc = DateTime.UtcNow;
                var roundTripMsLocal = (tsCompletedUtc - tsStartedUtc).TotalMilliseconds;

                // roundTripMs starts at zero, so the logged value is this single duration.
                roundTripMs += roundTripMsLocal;

                this.OnAfterCommand(owner, executionOptions, dbCommand);

                var dbContents = this.GetDbCommandContents(owner, executionOptions, dbCommand);

                this.LogNativeCallAnsi(
                  owner,
                  executionOptions,
                  sqlExecutionStep,
                  null,
                  "itgenase569",
                  CallDirection.Out,
                  actionSql,
                  tsStartedUtc,
                  tsCompletedUtc,
                  roundTripMs,
                  "Execute statement on database",
                  null, null,
                  actionSql,
                  null, null,
                  null, parameters,
                  dbContents,
                  null,
                  null,
                  createSuccess,
                  "SQL action table",
                  exceptionMessageCode,
                  exceptionDescription,
                  recordCount,
                  responseSizeBytes,
                  requestSizeBytes,
                  false,
                  null,
                  null,
                  sessionIO
                );
              }
            }
            finally
            {
              // This runs after the inner finally, so the session scope is disposed only once the
              // native call has been logged with it.
              sessionIO?.Dispose();
            }
          }
        }
        catch (Exception e)
        {
          // Add all properties to the exception box that provide a context.
          //
          e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-execute-sql", actionSql);
          e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-execute-parameters", parameters?.ToString());
          // The logging table name is used only here, as context on the exception.
          e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-execute-logging-table-name", loggingTableName);

          throw;
        }
      }).ConfigureAwait(false);
    }
  }
}
