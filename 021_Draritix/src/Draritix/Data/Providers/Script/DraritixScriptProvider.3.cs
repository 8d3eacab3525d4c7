/*
 * Exposes script-run profiling data as four read-only tables: statement executions, runs,
 * operating-system commands and variables. RegisterDataContainerMetadata declares each table and
 * its ordered columns under a name taken from the constants. FetchInternal resolves the requested
 * table from those names, switches on its name to a helper that fills pooled sparse arrays, wraps
 * them in a ResultSet and records timing through a session IO scope. Each row's values are matched
 * to columns by position, so a helper's value order must follow the registration order of its
 * table's columns.
 */
using System;
using System.Collections.Concurrent;

using Draritix.Basics;

namespace Draritix.Data.Providers.Script;

public partial class DraritixScriptProvider : GenericServiceDataProvider
{
  /// <summary>
  /// Table names, each used twice: as the name registered in RegisterDataContainerMetadata and as a
  /// case label in FetchInternal, so changing one constant changes both sides together.
  /// </summary>
  private const string mvm = "StatementExecutions";
  private const string mvn = "Runs";
  private const string mvo = "OsCommands";
  private const string mvp = "Variables";
  private const string C = "Script";

  /// <summary>
  /// Returns every row of the requested table as a fresh ResultSet. A recognised table gives
  /// Successful and its row count. A table that is unresolved or not among the four gives
  /// Incapable, a null result and -1. Exceptions are tagged with the table name and rethrown.
  /// Paging, counting and single-row arguments are not read in this method.
  /// </summary>
  protected override (ActionResultStatus status, ResultSet? resultSet, long recordsAffected) FetchInternal(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
    EntityFieldCollection? entityFields, QueryObject queryObject, ParameterList parameters, bool fetchSingle, bool fetchCountFirst,
    Int32 pagingSteps, bool fetchCount)
  {
    // Invariants
    if (entityFields is null)
    {
      // The table lookup needs the fully qualified name derived from entityFields. This throw
      // happens before the session IO scope is opened, so the scope neither completes nor discards
      // anything.
      throw new DraritixSystemException(owner, executionOptions, "itgenscp001", "The list of fields to retrieve is missing.");
    }

    // Used for the table lookup and again as the object name in the audit on the Incapable path.
    string fullyQualifiedName = entityFields.GetFullQualifiedName(owner, executionOptions);

    DataContainerMetadata dataContainerMetadata = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep);

    // Null when no table is registered under this name; the switch is then skipped and the call
    // ends as Incapable rather than throwing.
    ObjectDefinition? databaseTable = dataContainerMetadata.GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, fullyQualifiedName);

    // Runs before the session IO scope exists, so a failure here is not recorded through that
    // scope.
    CheckRequiredTableParameter(owner, executionOptions, databaseTable, parameters);

    // The finally block reads this. If an exception is thrown before any assignment, it stays
    // UnknownError, which is not Incapable, so the scope is completed with successful false
    // instead of being discarded.
    ActionResultStatus status  = ActionResultStatus.UnknownError;
    ResultSet?         resultSet = null;
    // Left unassigned on purpose; each return path sets it first, and the exception path never
    // returns.
    long               recordsAffected;

    using SessionIOScope? sessionIOScope = BeginSessionIO(owner, executionOptions, sqlExecutionStep, "READ", "Fetch",
      null, databaseTable, null, parameters, null);

    // Passed to sessionIOScope.Complete in finally; only the four recognised-table branches set it
    // to true.
    bool  successful        = false;
    // Always 1 because this method makes one attempt and has no retry loop.
    Int32 nrAttempts        = 1;
    // The success branches never reassign this, so Complete receives this placeholder together
    // with successful true. Only the Incapable path and the catch block replace it.
    string? errorMessage  = "UNSET-DraritixScriptProvider";
    string  errorMessageCode = "itgenscp003";
    // Captured before the try so the catch block can attach it to the exception. It is null when
    // the lookup found no table.
    string? tableName       = databaseTable?.TableName;

    // Each created row is taken from this pool through SparseArray.CreateWithPooling in the
    // helpers.
    SparseArrayPool sparseArrayPool = executionOptions.GetSparseArrayObjectPool();

    try
    {
      // A null table skips the switch and falls through to the Incapable result below.
      if (databaseTable is not null)
      {
        // String switch matching is ordinal and case-sensitive, so only names exactly equal to the
        // four constants are served.
        switch (databaseTable.TableName)
        {
          case mvm:
          {
            // A new bag is created for each fetch, so rows from earlier fetches never carry over.
            // ConcurrentBag does not guarantee that enumeration follows insertion order, so the
            // ResultSet's row order need not match the profile's order.
            ConcurrentBag<ISparseArray> sparseArrays = new ();

            StatementExecutionsIntoSparseArrays(owner, executionOptions, sparseArrayPool, sparseArrays);

            // The field list comes from the table's registered columns, which the positional
            // values in each sparse array must line up with. Each branch passes its own message
            // code (004 to 007).
            resultSet = new ResultSet(owner, executionOptions, Manager, "itgenscp004", QueryTreeType.TableDataFetch, databaseTable.GetFields(owner, executionOptions, sqlExecutionStep), sparseArrays);
            // Row count equals the number of profile entries converted; for example, three
            // recorded statement executions give 3.
            recordsAffected = sparseArrays.Count;
            successful = true;
            status = ActionResultStatus.Successful;
            // Returning from inside the try still runs finally, which completes the scope with
            // successful true and itemsAffected taken from the result set.
            return (status, resultSet, recordsAffected);
          }

          // Same steps as the branch above, filled from run records and tagged with message code
          // itgenscp005.
          case mvn:
          {
            ConcurrentBag<ISparseArray> sparseArrays = new ();

            RunsIntoSparseArrays(owner, executionOptions, sparseArrayPool, sparseArrays);

            resultSet = new ResultSet(owner, executionOptions, Manager, "itgenscp005", QueryTreeType.TableDataFetch, databaseTable.GetFields(owner, executionOptions, sqlExecutionStep), sparseArrays);
            recordsAffected = sparseArrays.Count;
            successful = true;
            status = ActionResultStatus.Successful;
            return (status, resultSet, recordsAffected);
          }

          // Same steps, filled from operating-system command records and tagged with message code
          // itgenscp006.
          case mvo:
          {
            ConcurrentBag<ISparseArray> sparseArrays = new ();

            OsCommandsIntoSparseArrays(owner, executionOptions, sparseArrayPool, sparseArrays);

            resultSet = new ResultSet(owner, executionOptions, Manager, "itgenscp006", QueryTreeType.TableDataFetch, databaseTable.GetFields(owner, executionOptions, sqlExecutionStep), sparseArrays);
            recordsAffected = sparseArrays.Count;
            successful = true;
            status = ActionResultStatus.Successful;
            return (status, resultSet, recordsAffected);
          }

          // Same steps, filled from scripting variables and tagged with message code itgenscp007.
          case mvp:
          {
            ConcurrentBag<ISparseArray> sparseArrays = new ();

            VariablesIntoSparseArrays(owner, executionOptions, sparseArrayPool, sparseArrays);

            resultSet = new ResultSet(owner, executionOptions, Manager, "itgenscp007", QueryTreeType.TableDataFetch, databaseTable.GetFields(owner, executionOptions, sqlExecutionStep), sparseArrays);
            recordsAffected = sparseArrays.Count;
            successful = true;
            status = ActionResultStatus.Successful;
            return (status, resultSet, recordsAffected);
          }
        }
      }

      // Reached only when databaseTable is null or its name matches no case.
      resultSet = null;
      status = ActionResultStatus.Incapable;
      // -1 marks that no row count applies, as distinct from an empty table, which returns 0.
      recordsAffected = -1;
      errorMessage = "Incapable";
      errorMessageCode = "itgenscp008";

      successful = false;

      // The audit is completed here only on the Incapable path, with a null result set; the
      // success branches return without calling CompleteAudit.
      Manager.CompleteAudit(owner, executionOptions, resultSet, this, null, fullyQualifiedName, "fetch");

      return (status, resultSet, recordsAffected);
    }
    catch (Exception exception)
    {
      // Attaches the table name under a provider-specific key so handlers further up can tell
      // which table the fetch failed on. The value is null when the lookup failed.
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-script-fetch-table-name", tableName);

      // These overwrite the placeholder values so the finally block reports the real failure text
      // and code to the scope.
      errorMessage     = exception.GetAllMessages(owner, executionOptions, false);
      errorMessageCode = exception.GetMessageCode(owner, executionOptions, "itgenscp009");
      successful       = false;

      // A bare throw keeps the original stack trace. The finally block still runs, and it sees
      // successful false and the captured messages.
      throw;
    }
    finally
    {
      // Incapable fetches are discarded, so requests for unsupported tables leave no IO record.
      // Every other outcome, including exceptions, is completed.
      if (status != ActionResultStatus.Incapable)
      {
        // Wall-clock time in UTC from the moment the scope was opened, so it includes table lookup
        // and row building.
        double durationTotalMs = (DateTime.UtcNow - sessionIOScope.StartedUtc).TotalMilliseconds;
        // Total time is split by a fixed multiplier rather than measured. If the multiplier were
        // 0.25, a 200 ms fetch would be reported as 50 ms CPU and 150 ms IO.
        double durationCpuMs   = durationTotalMs * BaseSystemHelper.DurationCpuMultiplierCpu;
        double durationIoMs    = durationTotalMs - durationCpuMs;
        // Sleep time and IO byte size are not measured for in-memory tables, so they are reported
        // as zero and null.
        double durationSleepMs = 0.0;
        long?  sizeIoBytes     = null;
        // Both are null when resultSet was never built, for example when a helper throws.
        long?  sizeBytes       = resultSet?.GetEstimateSizeBytes(owner, executionOptions);
        long?  itemsAffected   = resultSet?.Data?.Count;

        sessionIOScope.Complete(owner, executionOptions,
          durationTotalMs, durationCpuMs, durationIoMs, durationSleepMs, successful, null,
          errorMessage, errorMessageCode, null, sizeBytes, sizeIoBytes, 
          nrAttempts,
          itemsAffected);
      }
      else
      {
        // Drops the scope without recording duration or outcome.
        sessionIOScope.Discard(owner, executionOptions);
      }
    }
  }

  /// <summary>
  ///   Converts statement executions that are registered in the Draritix Script Execution Profile to rows in a data container.
  /// </summary>
  private void StatementExecutionsIntoSparseArrays(GlobalState owner, ExecutionOptions executionOptions, SparseArrayPool sparseArrayPool, ConcurrentBag<ISparseArray> scriptExecutionStepSparseArrayCollection)
  {
    // An empty array gives an empty bag, and FetchInternal then returns a successful result with 0
    // rows.
    ScriptStatementExecution[] statementExecutions = ScriptExecutionProfile.GetStatementExecutions();

    foreach (ScriptStatementExecution currentStatementExecution in statementExecutions)
    {
      // The 42 values here pair by position with the 42 columns registered for the
      // statement-executions table, from ID at ordinal 0 to TASK_ID at ordinal 41. A new field
      // must be inserted at the same position in both lists, or later columns will show the wrong
      // values.
      SparseArray sparseArray = SparseArray.CreateWithPooling( owner, executionOptions,
          sparseArrayPool, [
            currentStatementExecution.Id,
            currentStatementExecution.RunId,
            currentStatementExecution.ParentStatementId,
            currentStatementExecution.NestingLevel,
            currentStatementExecution.SourceFileName,
            currentStatementExecution.SequenceInSource,
            currentStatementExecution.StatementType,
            currentStatementExecution.LocalStatementType,
            currentStatementExecution.SqlOperation,
            currentStatementExecution.StatementText,
            currentStatementExecution.StatementTextRaw,
            currentStatementExecution.StatementHash,
            currentStatementExecution.IsAnonymized,
            currentStatementExecution.StartedUtc,
            currentStatementExecution.EndedUtc,
            currentStatementExecution.DurationMs,
            currentStatementExecution.CpuMs,
            currentStatementExecution.IoMs,
            currentStatementExecution.SleepMs,
            currentStatementExecution.HeapBytesAllocated,
            currentStatementExecution.ThreadCpuTimeNs,
            currentStatementExecution.GcPauseMs,
            currentStatementExecution.GcCollectionsGeneration0,
            currentStatementExecution.GcCollectionsGeneration1,
            currentStatementExecution.GcCollectionsGeneration2,
            currentStatementExecution.RowsAffected,
            currentStatementExecution.ExecutionSteps,
            currentStatementExecution.SessionGalvodor,
            currentStatementExecution.RoundTrips,
            currentStatementExecution.BytesReceived,
            currentStatementExecution.BytesSent,
            currentStatementExecution.Successful,
            currentStatementExecution.ErrorMessageCode,
            currentStatementExecution.ErrorMessage,
            currentStatementExecution.OnErrorMode,
            currentStatementExecution.DatabaseFullName,
            currentStatementExecution.ProviderName,
            currentStatementExecution.AuditId,
            currentStatementExecution.FingerPrint,
            currentStatementExecution.RequestId,
            currentStatementExecution.ManagedThreadId,
            currentStatementExecution.TaskId
          ]);

      // ConcurrentBag.Add is thread-safe, although this loop adds rows one at a time on the
      // calling thread.
      scriptExecutionStepSparseArrayCollection.Add(sparseArray);
    }

  }

  /// <summary>
  /// Calls the base registration first, then declares the four tables, then calls
  /// RegisterScriptMetadata last. Each table is added to the metadata under its fully qualified
  /// name before its columns are attached. FetchInternal later finds these tables by that name and
  /// reads their columns with GetFields.
  /// </summary>
  protected override void RegisterDataContainerMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, IConnection connection, DataContainerMetadata dataContainerMetadata)
  {
    base.RegisterDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection, dataContainerMetadata);

    // The constant is passed both as the object name and in a second name position. The
    // description text shown for the table is "Statement executions".
    ObjectDefinition mainMultiVisitModel = new (owner, executionOptions, MainCatalog, null, mvm, "table", null, mvm, null, null, null, "Statement executions", null, null, null, null);

    dataContainerMetadata.Add(owner, executionOptions, sqlExecutionStep, mainMultiVisitModel.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), mainMultiVisitModel);

    // Post-increment gives ordinals in declaration order starting at 0: ID is 0, RUN_ID is 1, and
    // so on up to TASK_ID at 41.
    int order = 0;

    mainMultiVisitModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order++, "ID", "int64", "int64"));
    mainMultiVisitModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order++, "RUN_ID", "int64", "int64"));
    mainMultiVisitModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order++, "PARENT_STATEMENT_ID", "int64", "int64"));
    mainMultiVisitModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order++, "NESTING_LEVEL", "int32", "int32"));
    mainMultiVisitModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order++, "SOURCE_FILE_NAME", "string", "varchar2"));
    mainMultiVisitModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order++, "SEQUENCE_IN_SOURCE", "int32", "int32"));
    mainMultiVisitModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order++, "STATEMENT_TYPE", "string", "varchar2"));
    mainMultiVisitModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order++, "LOCAL_STATEMENT_TYPE", "string", "varchar2"));
    mainMultiVisitModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order++, "SQL_OPERATION", "string", "varchar2"));
    mainMultiVisitModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order++, "STATEMENT_TEXT", "string", "varchar2"));
    mainMultiVisitModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order++, "STATEMENT_TEXT_RAW", "string", "varchar2"));
    mainMultiVisitModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order++, "STATEMENT_HASH", "string", "varchar2"));
    mainMultiVisitModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order++, "IS_ANONYMIZED", "boolean", "boolean"));
    mainMultiVisitModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order++, "STARTED_UTC", "datetime", "datetime"));
    mainMultiVisitModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order++, "ENDED_UTC", "datetime", "datetime"));
    mainMultiVisitModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order++, "DURATION_MS", "double", "double"));
    mainMultiVisitModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order++, "CPU_MS", "double", "double"));
    mainMultiVisitModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order++, "IO_MS", "double", "double"));
    mainMultiVisitModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order++, "SLEEP_MS", "double", "double"));
    mainMultiVisitModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order++, "HEAP_BYTES_ALLOCATED", "int64", "int64"));
    mainMultiVisitModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order++, "THREAD_CPU_TIME_NS", "int64", "int64"));
    mainMultiVisitModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order++, "GC_PAUSE_MS", "double", "double"));
    mainMultiVisitModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order++, "GC_COLLECTIONS_GENERATION_0", "int32", "int32"));
    mainMultiVisitModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order++, "GC_COLLECTIONS_GENERATION_1", "int32", "int32"));
    mainMultiVisitModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order++, "GC_COLLECTIONS_GENERATION_2", "int32", "int32"));
    mainMultiVisitModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order++, "ROWS_AFFECTED", "int64", "int64"));
    mainMultiVisitModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order++, "EXECUTION_STEPS", "int32", "int32"));
    mainMultiVisitModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order++, "SESSION_GALVODOR", "int32", "int32"));
    mainMultiVisitModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order++, "ROUND_TRIPS", "int64", "int64"));
    mainMultiVisitModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order++, "BYTES_RECEIVED", "int64", "int64"));
    mainMultiVisitModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order++, "BYTES_SENT", "int64", "int64"));
    mainMultiVisitModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order++, "SUCCESSFUL", "boolean", "boolean"));
    mainMultiVisitModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order++, "ERROR_MESSAGE_CODE", "string", "varchar2"));
    mainMultiVisitModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order++, "ERROR_MESSAGE", "string", "varchar2"));
    mainMultiVisitModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order++, "ON_ERROR_MODE", "string", "varchar2"));
    mainMultiVisitModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order++, "DATABASE_FULL_NAME", "string", "varchar2"));
    mainMultiVisitModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order++, "PROVIDER_NAME", "string", "varchar2"));
    // The only column in this table whose two type names differ: guid and varchar2.
    mainMultiVisitModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order++, "AUDIT_ID", "guid", "varchar2"));
    mainMultiVisitModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order++, "FINGERPRINT", "string", "varchar2"));
    mainMultiVisitModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order++, "REQUEST_ID", "string", "varchar2"));
    mainMultiVisitModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order++, "MANAGED_THREAD_ID", "int32", "int32"));
    mainMultiVisitModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order++, "TASK_ID", "int32", "int32"));
    
    // Runs table with 11 columns. Its own counter, order1, restarts ordinals at 0 so they are
    // independent of the previous table.
    ObjectDefinition mainRunModel = new (owner, executionOptions, MainCatalog, null, mvn, "table", null, mvn, null, null, null, "Runs", null, null, null, null);

    dataContainerMetadata.Add(owner, executionOptions, sqlExecutionStep, mainRunModel.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), mainRunModel);

    int order1 = 0;

    mainRunModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order1++, "ID", "int64", "int64"));
    mainRunModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order1++, "PARENT_RUN_ID", "int64", "int64"));
    mainRunModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order1++, "PARENT_STATEMENT_ID", "int64", "int64"));
    mainRunModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order1++, "NESTING_LEVEL", "int32", "int32"));
    mainRunModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order1++, "SOURCE_FILE_NAME", "string", "varchar2"));
    mainRunModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order1++, "SOURCE_KIND", "string", "varchar2"));
    mainRunModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order1++, "STARTED_UTC", "datetime", "datetime"));
    mainRunModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order1++, "ENDED_UTC", "datetime", "datetime"));
    mainRunModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order1++, "DURATION_MS", "double", "double"));
    mainRunModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order1++, "OUTCOME", "string", "varchar2"));
    mainRunModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order1++, "EXIT_CODE", "int32", "int32"));
    
    // Operating-system commands table with 14 columns, numbered from 0 by order2.
    ObjectDefinition mainOsCommandModel = new (owner, executionOptions, MainCatalog, null, mvo, "table", null, mvo, null, null, null, "Operating-system commands", null, null, null, null);

    dataContainerMetadata.Add(owner, executionOptions, sqlExecutionStep, mainOsCommandModel.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), mainOsCommandModel);

    int order2 = 0;

    mainOsCommandModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order2++, "ID", "int64", "int64"));
    mainOsCommandModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order2++, "RUN_ID", "int64", "int64"));
    mainOsCommandModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order2++, "STATEMENT_ID", "int64", "int64"));
    mainOsCommandModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order2++, "COMMAND", "string", "varchar2"));
    mainOsCommandModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order2++, "ARGUMENTS", "string", "varchar2"));
    mainOsCommandModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order2++, "WORKING_DIRECTORY", "string", "varchar2"));
    mainOsCommandModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order2++, "STARTED_UTC", "datetime", "datetime"));
    mainOsCommandModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order2++, "ENDED_UTC", "datetime", "datetime"));
    mainOsCommandModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order2++, "DURATION_MS", "double", "double"));
    mainOsCommandModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order2++, "MAX_DURATION_MS", "double", "double"));
    mainOsCommandModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order2++, "EXIT_CODE", "int32", "int32"));
    mainOsCommandModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order2++, "TIMED_OUT", "boolean", "boolean"));
    mainOsCommandModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order2++, "STDOUT_BYTES", "int64", "int64"));
    mainOsCommandModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order2++, "STDERR_BYTES", "int64", "int64"));
    
    // Variables table with 8 columns, numbered from 0 by order3, keyed by NAME as its first
    // column.
    ObjectDefinition mainVariableModel = new (owner, executionOptions, MainCatalog, null, mvp, "table", null, mvp, null, null, null, "Scripting variables", null, null, null, null);

    dataContainerMetadata.Add(owner, executionOptions, sqlExecutionStep, mainVariableModel.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), mainVariableModel);

    int order3 = 0;

    mainVariableModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order3++, "NAME", "string", "varchar2"));
    mainVariableModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order3++, "VALUE", "string", "varchar2"));
    mainVariableModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order3++, "IS_ENCRYPTED", "boolean", "boolean"));
    mainVariableModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order3++, "DATA_TYPE", "string", "varchar2"));
    mainVariableModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order3++, "DEFINED_UTC", "datetime", "datetime"));
    mainVariableModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order3++, "DEFINED_BY_STATEMENT_ID", "int64", "int64"));
    mainVariableModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order3++, "RUN_ID", "int64", "int64"));
    mainVariableModel.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, order3++, "ORIGIN", "string", "varchar2"));

    // Runs after the four tables are registered, so it receives metadata that already contains
    // them.
    RegisterScriptMetadata(owner, executionOptions, sqlExecutionStep, dataContainerMetadata);
  }
}
