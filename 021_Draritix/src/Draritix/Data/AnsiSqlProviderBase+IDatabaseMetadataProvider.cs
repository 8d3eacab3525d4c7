/*
 * Runs a query only to learn the shape of its result. It executes the SQL through a pooled
 * connection, reads the reader's schema table, and maps each result field, by ordinal, to a column
 * definition. Command setup, session I/O bookkeeping, optional auto-commit or rollback, and a
 * native-call log entry in finally follow the same pattern as the action-execution path. On
 * failure it cancels the command, rolls back an active auto-commit transaction, attaches the SQL
 * and parameters to the exception's Data and rethrows.
 */
using System;
using Draritix.Basics;

namespace Draritix.Data
{
  public partial class AnsiSqlProviderBase
  {

    /// <summary>
    /// Retrieves the definition of the columns at a certain location in the database for use in an ADO.NET call.
    /// </summary>
    /// <param name="owner">Owner of the call.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">Step.</param>
    /// <param name="actionSql">Execute SQL, should be ADO.NET specific.</param>
    /// <param name="parameters">Any parameter to the SQL.</param>
    /// <param name="baseObject">Form to scan, only used for logging.</param>
    /// <param name="autoCommit">Whether to commit immediately or at the end of normal processing.</param>
    /// <returns></returns>
    public DatabaseColumnDefinitionCollection GetColumnMetadataForQuery(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep? sqlExecutionStep,
      string actionSql,
      ParameterList? parameters,
      string? baseObject,
      bool autoCommit)
    {
      return GetPooledConnection(owner, executionOptions, sqlExecutionStep, pooledConnection =>
      {
        try
        {
          // BuildActionCommand takes the SQL by ref and may rewrite it. The byte count, session
          // text and log below therefore use the rewritten statement, and so does the outer catch,
          // because the lambda captures the same variable.
          using var dbCommand = this.CreateCommand(owner, executionOptions, sqlExecutionStep, pooledConnection, executionOptions.TimeoutSec);
          this.BuildActionCommand(owner, executionOptions, ref actionSql, parameters, dbCommand);

          // The request size is the UTF-8 byte count without BOM; for example, "select 1" gives 8.
          long requestSizeBytes = EncodingUtility.Utf8NoBom.GetByteCount(actionSql);

          var responseSizeBytes = 0L;

          var roundTripMs = 0.0;

          var createSuccess = false;
          // No data rows are read here, so recordCount stays 0 in the log.
          long recordCount = 0;

          using var sessionIO = this.BeginSessionIO(
            owner, executionOptions, sqlExecutionStep,
            "READ",
            actionSql, null, null,
            "SQL metadata",
            parameters: parameters);
          {
            var tsStartedUtc = sessionIO.StartedUtc;

            // Default ok unless otherwise notified.
            //
            string? exceptionDescription = "UNSET-AnsiSqlProviderBase",
              exceptionMessageCode = "itgenase253";

            try
            {
              var result = new DatabaseColumnDefinitionCollection();

              // API call to execute native query.
              //
              if (sqlExecutionStep != null)
              {
                // When a step is given, one API call is counted on its statistics for this
                // execution.
                sqlExecutionStep.IncrementApiCallsActual(owner, executionOptions);
              }

              using (var dataReader = dbCommand.ExecuteReader())
              {
                sessionIO.MarkFirstRow();

                // Connect to intermediary.
                //
                this.SetDataReaderProperties(owner, executionOptions, dataReader);

                var numberOfFieldsLoop = 0;
                // FieldCount drives the loop, and each ordinal is passed with the schema table to
                // MapColumnMetadata; three fields give ordinals 0, 1 and 2, added in that order.
                var numberOfFields = dataReader.FieldCount;

                // Only GetSchemaTable is timed here and traced at Info level, separately from the
                // round trip logged in finally.
                var readSchemaTableStart = DateTime.UtcNow;
                var schemaTable = dataReader.GetSchemaTable();
                var readSchemaTableCompleted = DateTime.UtcNow;

                DraritixTrace.WriteLine(owner, executionOptions,
                  $"Retrieval of query metadata data took {(readSchemaTableCompleted - readSchemaTableStart).TotalMilliseconds:N0} ms.", 
                  "itgenase256", 
                  loggingLevel: LoggingLevel.Info, 
                  objectDescription: baseObject);

                // A reader without a schema table gives nothing to map. This throw goes through
                // the catch below, which cancels the command and logs the failure.
                if (schemaTable == null)
                {
                  throw new DraritixSystemException(
                    owner, executionOptions,
                    "itgenase465",
                    "Missing schema table."
                  );
                }

                // Presizing to FieldCount matches the one definition added per field.
                result.Capacity = numberOfFields;

                for (numberOfFieldsLoop = 0; numberOfFieldsLoop < numberOfFields; numberOfFieldsLoop++)
                {
                  result.Add(
                    owner, executionOptions,
                    this.MapColumnMetadata(owner, executionOptions, sqlExecutionStep, pooledConnection, dataReader, schemaTable, numberOfFieldsLoop));
                }
              }

              responseSizeBytes = 0;

              // All is fine, no exceptions so reset to ok exception values.
              //
              exceptionDescription = null;
              exceptionMessageCode = null;

              createSuccess = true;

              // After auto-commit action, set commit level back to original.
              //
              if (autoCommit && this.IsTransactionActive)
              {
                // With autoCommit, a transaction still active after a successful read is committed
                // here, before returning, so it does not remain open after this call.
                this.EndTransaction(owner, executionOptions, sqlExecutionStep, TransactionCompletion.Commit);
              }

              return result;
            }
            catch (Exception exception)
            {
              exceptionDescription = exception.ToString();
              exceptionMessageCode = exception.GetMessageCode(owner, executionOptions, "itgenase274");

              this.AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, null, exception);

              try
              {
                // Cancel errors are only traced, so the exception rethrown below is the original
                // one.
                dbCommand?.Cancel();
              }
              catch (Exception cancelException)
              {
                DraritixTrace.WriteLine(owner, executionOptions, $"Ignore exception during cancel: {cancelException}", "itgenase334", loggingLevel: LoggingLevel.Warning);
              }

              if (autoCommit && this.IsTransactionActive)
              {
                // End the transaction, roll back to as we leave this scope.
                this.EndTransaction(owner, executionOptions, sqlExecutionStep, TransactionCompletion.Rollback);
              }

              throw;
            }
            finally
            {
              var tsCompletedUtc = DateTime.UtcNow;
              var roundTripMsLocal = (tsCompletedUtc - tsStartedUtc).TotalMilliseconds;

              roundTripMs += roundTripMsLocal;

              // OnAfterCommand and GetDbCommandContents run in finally, on both success and
              // failure, so the log carries the command's contents either way.
              this.OnAfterCommand(owner, executionOptions, dbCommand);

              var dbContents = this.GetDbCommandContents(owner, executionOptions, dbCommand);

              this.LogNativeCallAnsi(
                owner,
                executionOptions,
                sqlExecutionStep,
                null,
                "itgenase252",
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
                "SQL metadata",
                exceptionMessageCode,
                exceptionDescription,
                recordCount,
                responseSizeBytes,
                requestSizeBytes,
                false,
                null,
                null,
                sessionIO);
            }
          }
        }
        catch (Exception e)
        {
          // Add all properties to the exception box that provide a context.
          //
          e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-execute-sql", actionSql);
          // This catch adds context to any exception leaving the callback, including ones from
          // command creation before the inner try, and then rethrows it unchanged.
          e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-execute-parameters", parameters?.ToString());

          throw;
        }
      });
    }
  }
}
