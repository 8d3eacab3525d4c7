/*
 * Serves the profile kept by ScriptExecutionProfile as four read-only in-memory tables: statement
 * executions, runs, operating-system commands and variables. RegisterDataContainerMetadata
 * declares each table with its columns in a fixed order, then attaches foreign keys built from
 * CONST_SCRIPT_FOREIGN_KEY_LIST. FetchInternal resolves the requested table by name and lets the
 * matching Fetch_ method copy every profile record into a pooled sparse array whose values follow
 * that same column order. It wraps those arrays in a ResultSet while a session IO scope records
 * timing. Two provider attributes read and write ScriptExecutionProfile.Enabled and MaxRetained
 * directly.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using Draritix.Basics;

namespace Draritix.Data.Providers.Script
{
  /// <summary>
  /// Execution profile of the Draritix Scripts running in this process.
  /// </summary>
  /// <version_info><version driver="1.0.0.0" ssp="4.1.274.0">Created.</version></version_info>
  public partial class DraritixScriptProvider: GenericServiceDataProvider
  {
    #region Constants

    /// <summary>
    /// Date when this driver was created.
    /// </summary>
    /// <version_info><version driver="1.0.0.0" ssp="4.1.274.0">Created.</version></version_info>
    private static readonly DateTime DRIVER_CREATED_ON = new DateTime(2026, 08, 09);

    /// <summary>
    /// Date after which test scenario parities should be checked again.
    /// </summary>
    /// <version_info><version driver="1.0.1.0" ssp="4.1.332.0">Actualized.</version></version_info>
    private static readonly DateTime DRIVER_LAST_FULL_REVIEW_ON = new DateTime(2026, 08, 09);

    /// <summary>
    /// Name of the main catalog of this driver.
    /// </summary>
    private const string SCRIPT_CATALOG = "Script";

    #endregion

    private readonly string DocumentationInternal;

    private readonly string PlatformTechnicalDocumentationUrlInternal;

    private readonly string DefaultUserLogonCodeInternal;

    private readonly string DefaultPasswordInternal;

    private readonly string UserLogOnCodeLabelInternal;

    private readonly string PasswordLabelInternal;

    private readonly string PasswordHintInternal;

    private readonly string IconResourceName16Internal;

    private readonly string IconResourceName32Internal;

    private readonly string UserLogonCodeHintInternal;

    private readonly string DocumentationUrlInternal;

    private readonly string DownloadImplementationUrlInternal;

    /// <summary>
    /// Both the logon code mode and the password mode start as Hidden and are reported through
    /// UserLogonCodeMode and PasswordMode. FetchInternal reads only the in-process profile and
    /// takes no credentials.
    /// </summary>
    private readonly Editability UserLogonCodeModeInternal = Editability.Hidden;

    private readonly Editability PasswordModeInternal = Editability.Hidden;

    /// <summary>
    /// Fixed identifier returned by DefaultConnectionId. Because it is a literal in the
    /// initializer, every instance of this provider reports the same value.
    /// </summary>
    private readonly Guid DefaultConnectionIdInternal = new Guid("2F1D4B4C-9C6E-4E52-9C3E-1B7F0A6D5C31");

    #region Table definitions: StatementExecutions, Runs, OsCommands, Variables

    /// <summary>
    /// Table names of the profiler tables provided by this driver.
    /// </summary>
    private const string SCRIPT_TABLE_STATEMENT_EXECUTIONS = "StatementExecutions";

    /// <summary>
    /// Table names of the profiler tables provided by this driver.
    /// </summary>
    private const string SCRIPT_TABLE_RUNS = "Runs";

    /// <summary>
    /// Table names of the profiler tables provided by this driver.
    /// </summary>
    private const string SCRIPT_TABLE_OS_COMMANDS = "OsCommands";

    /// <summary>
    /// Table names of the profiler tables provided by this driver.
    /// </summary>
    private const string SCRIPT_TABLE_VARIABLES = "Variables";

    /// <summary>
    /// Foreign keys between the profiler tables: (fromTable, fromColumn, toTable, toColumn).
    /// </summary>
    private static readonly (string FromTable, string FromColumn, string ToTable, string ToColumn)[] CONST_SCRIPT_FOREIGN_KEY_LIST =
    [
      (SCRIPT_TABLE_STATEMENT_EXECUTIONS, "RUN_ID",                 SCRIPT_TABLE_RUNS,                 "ID"),
      (SCRIPT_TABLE_STATEMENT_EXECUTIONS, "PARENT_STATEMENT_ID",    SCRIPT_TABLE_STATEMENT_EXECUTIONS, "ID"),
      (SCRIPT_TABLE_RUNS,                 "PARENT_RUN_ID",          SCRIPT_TABLE_RUNS,                 "ID"),
      (SCRIPT_TABLE_RUNS,                 "PARENT_STATEMENT_ID",    SCRIPT_TABLE_STATEMENT_EXECUTIONS, "ID"),
      (SCRIPT_TABLE_OS_COMMANDS,          "RUN_ID",                 SCRIPT_TABLE_RUNS,                 "ID"),
      (SCRIPT_TABLE_OS_COMMANDS,          "STATEMENT_ID",           SCRIPT_TABLE_STATEMENT_EXECUTIONS, "ID"),
      (SCRIPT_TABLE_VARIABLES,            "RUN_ID",                 SCRIPT_TABLE_RUNS,                 "ID"),
      (SCRIPT_TABLE_VARIABLES,            "DEFINED_BY_STATEMENT_ID", SCRIPT_TABLE_STATEMENT_EXECUTIONS, "ID")
    ];

    #endregion

    #region Provider properties

    /// <summary>
    /// See base.
    /// </summary>
    public override SessionIOProtocol GetSessionIOProtocol(GlobalState owner, ExecutionOptions executionOptions, string url)
    {
      // The url and options are ignored. Every session uses local memory, because all rows come
      // from the profile held in this process rather than from a remote source.
      return SessionIOProtocol.LocalMemory;
    }

    /// <summary>
    /// See base.
    /// </summary>
    protected override string MainCatalog => SCRIPT_CATALOG;

    /// <summary>
    /// See base.
    /// </summary>
    public override string MainCategory => "Internal";

    /// <summary>
    /// See base.
    /// </summary>
    public override string Name => SCRIPT_CATALOG;

    /// <summary>
    /// See base.
    /// </summary>
    public override string DisplayName => "Draritix Script";

    /// <summary>
    /// See base.
    /// </summary>
    public override string ShortName => "script";

    /// <summary>
    /// See base.
    /// </summary>
    public override string Abbreviation => "isc";

    /// <summary>
    /// See base.
    /// </summary>
    public override string Description => "Execution profile of the Draritix Scripts running in this process.";

    /// <summary>
    /// See base.
    /// </summary>
    public override string Documentation => DocumentationInternal;

    /// <summary>
    /// See base.
    /// </summary>
    public override string PlatformTechnicalDocumentationURL => PlatformTechnicalDocumentationUrlInternal;

    /// <summary>
    /// See base.
    /// </summary>
    public override string DefaultUserLogonCode => DefaultUserLogonCodeInternal;

    /// <summary>
    /// See base.
    /// </summary>
    public override string DefaultPassword => DefaultPasswordInternal;

    /// <summary>
    /// See base.
    /// </summary>
    public override Editability UserLogonCodeMode => UserLogonCodeModeInternal;

    /// <summary>
    /// See base.
    /// </summary>
    public override Editability PasswordMode => PasswordModeInternal;

    /// <summary>
    /// See base.
    /// </summary>
    public override Guid DefaultConnectionId => DefaultConnectionIdInternal;

    /// <summary>
    /// See base.
    /// </summary>
    public override string UserLogOnCodeLabel => UserLogOnCodeLabelInternal;

    /// <summary>
    /// See base.
    /// </summary>
    public override string PasswordLabel => PasswordLabelInternal;

    /// <summary>
    /// See base.
    /// </summary>
    public override string PasswordHint => PasswordHintInternal;

    /// <summary>
    /// See base.
    /// </summary>
    public override string IconResourceName16 => IconResourceName16Internal;

    /// <summary>
    /// See base.
    /// </summary>
    public override string IconResourceName32 => IconResourceName32Internal;

    /// <summary>
    /// See base.
    /// </summary>
    public override string UserLogonCodeHint => UserLogonCodeHintInternal;

    /// <summary>
    /// See base.
    /// </summary>
    public override string DocumentationURL => DocumentationUrlInternal;

    /// <summary>
    /// See base.
    /// </summary>
    public override string DownloadImplementationURL => DownloadImplementationUrlInternal;

    /// <summary>
    /// See base.
    /// </summary>
    public override bool IsProductionUseAllowed => true;

    /// <summary>
    /// See base.
    /// </summary>
    public override bool IsPublicDataSource => false;

    /// <summary>
    /// See base.
    /// </summary>
    public override bool IsCommunityEdition => false;

    /// <summary>
    /// See base.
    /// </summary>
    public override bool IsInfluencerMaximumNumberOfJoins => true;

    #endregion

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="owner">Reference to global state.</param>
    /// <param name="executionOptions">Options for the execution of a statement or method call as present in <see cref="ISchedulerStatement"/>.</param>
    /// <param name="sqlExecutionStep">Step being executed in this scheduler by this statement.</param>
    /// <version_info><version driver="1.0.0.0" ssp="4.1.274.0">Created.</version></version_info>
    public DraritixScriptProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) :
      base(owner, executionOptions, sqlExecutionStep)
    {
    }

    /// <summary>
    /// See base.
    /// </summary>
    /// <version_info><version driver="1.2.0.0" ssp="4.1.337.0">Attribute-based.</version></version_info>
    public override ProviderAttributes GetProviderAttributes(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
      // The base attributes are collected first, and the two script attributes are appended to
      // that same collection. Anything the base class defines stays available next to them.
      var result = base.GetProviderAttributes(owner, executionOptions, sqlExecutionStep);

      // The getter and setter go straight to ScriptExecutionProfile.Enabled, so the attribute
      // keeps no value of its own. Reading it always reflects the profile's current state, and
      // writing it changes that state at once. The default getter answers true.
      result.Add(owner, executionOptions,
        new ProviderAttribute<bool>(owner, executionOptions, sqlExecutionStep,
          typeof(DraritixScriptProvider),
          "script-profiling-enabled",
          null,
          "{res:fenladex_pae_script_profiling_enabled_desc}",
          null,
          defaultValueGetter: (_owner, _executionOptions, _sqlExecutionStep) => true,
          getter: (_owner, _executionOptions, _sqlExecutionStep) => ScriptExecutionProfile.Enabled,
          setter: (_owner, _executionOptions, _sqlExecutionStep, value) => { ScriptExecutionProfile.Enabled = value; }));

      // The value written here is handed to ScriptExecutionProfile.MaxRetained exactly as given.
      // No range check happens on this side, so zero or negative numbers reach the profile
      // unchanged. The default getter answers 10000.
      result.Add(owner, executionOptions,
        new ProviderAttribute<int>(owner, executionOptions, sqlExecutionStep,
          typeof(DraritixScriptProvider),
          "script-max-statement-executions-retained",
          null,
          "{res:fenladex_pae_script_max_statement_executions_retained_desc}",
          null,
          defaultValueGetter: (_owner, _executionOptions, _sqlExecutionStep) => 10000,
          getter: (_owner, _executionOptions, _sqlExecutionStep) => ScriptExecutionProfile.MaxRetained,
          setter: (_owner, _executionOptions, _sqlExecutionStep, value) => { ScriptExecutionProfile.MaxRetained = value; }));

      // The returned collection holds the base attributes plus the two added above, in that order
      // of addition.
      return result;
    }

    /// <summary>
    /// See base.
    /// </summary>
    /// <version_info><version driver="1.0.0.0" ssp="4.1.274.0">Default message when open.</version></version_info>
    protected override void OnAfterOpenInternal(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string context)
    {
      // The base open logic runs first, and only afterwards is the container identifier set. The
      // trace below therefore reports the identifier after any work done by the base.
      base.OnAfterOpenInternal(owner, executionOptions, sqlExecutionStep, context);

      // The identifier comes from a lambda returning a constant, so every opened provider gets the
      // same container ID. It is a separate literal from ShortName, and changing one does not
      // change the other.
      SetDataContainerId(owner, executionOptions, () => "script");

      // Logged at Info level under code itgenscp002, reading DataContainerId after the set above.
      DraritixTrace.WriteLine(owner, executionOptions,
        $"Data container ID is '{DataContainerId}'.",
        "itgenscp002", LoggingLevel.Info);
    }

    /// <summary>
    /// Single fetch action on the profiler tables using input parameters and the columns of the uderlying table.
    /// </summary>
    /// <param name="owner">Reference to global state.</param>
    /// <param name="executionOptions">Options for the execution of a statement or method call as present in <see cref="ISchedulerStatement"/>.</param>
    /// <param name="sqlExecutionStep">Step being executed in this scheduler by this statement.</param>
    /// <param name="entityFields">List with fields to retrieve.</param>
    /// <param name="queryObject">Details about the type of fetch.</param>
    /// <param name="parameters">List of input parameters with at least the primary key defined.</param>
    /// <param name="fetchSingle">Flag if only one record must be fetched.</param>
    /// <param name="fetchCountFirst">Flag if first count records only must be fetched.</param>
    /// <param name="pagingSteps">Maximum number of iterations, using paging, to use to retrieve results.</param>
    /// <param name="fetchCount">Flag if only the count records must be counted; paging then is not important.</param>
    /// <returns>Value indicating if the date was retrieved successful with optional a tabular result set and the number of records affected.</returns>
    /// <version_info><version driver="1.0.0.0" ssp="4.1.274.0">Created.</version></version_info>
    /// <version_info><version driver="1.1.0.0" ssp="4.1.279.0">Results fetched directly using methods, without table function.</version></version_info>
    protected override (ActionResultStatus, ResultSet, long) FetchInternal(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, QueryObject queryObject, ParameterList parameters, bool fetchSingle, bool fetchCountFirst, int pagingSteps, bool fetchCount)
    {
      // This check runs before the session IO scope is opened. A missing field list therefore
      // throws itgenscp001 without leaving a scope to discard or dispose.
      if (entityFields == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenscp001",
          "The list of fields to retrieve is missing.");
      }

      // The full qualified name taken from the requested fields is the key used to find the table
      // registered in RegisterDataContainerMetadata.
      var fullQualifiedName = entityFields.GetFullQualifiedName(owner, executionOptions);
      var dataContainerMetadata = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep);
      // For a name that was not registered the lookup can yield no definition. The switch below
      // then sees a null table name and falls through to the Incapable path.
      var objectDefinition = dataContainerMetadata.GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, fullQualifiedName);

      // The required-parameter check runs before any session IO bookkeeping begins.
      CheckRequiredTableParameter(owner, executionOptions, objectDefinition, parameters);

      // Incapable is the starting status, and the inner finally block decides on it. Only a path
      // that sets Successful gets its scope completed. Every other path, including an exception
      // thrown by a Fetch_ method before the status changes, has its scope discarded.
      var actionResultStatus = ActionResultStatus.Incapable;
      ResultSet resultSet = null;
      long electableFetchCount;

      // The scope is labelled READ/Fetch and carries the object definition and parameters. Its
      // StartedUtc is the reference point for the durations computed in the finally block.
      var sessionIOScope = BeginSessionIO(owner, executionOptions, sqlExecutionStep,
        "READ",
        "Fetch",
        objectDefinition: objectDefinition,
        parameters: parameters);

      // The outer try exists only so the scope is disposed on every exit. That covers the early
      // returns inside the switch, the fall-through return and a rethrown exception.
      try
      {
        // These locals feed sessionIOScope.Complete. rows is fixed at 1 and url stays null on
        // every path, while messageText and messageCode start as placeholders that the Incapable
        // path or the catch block overwrite.
        var success = false;
        var rows = 1;
        string url = null;
        var messageText = "UNSET-DraritixScriptProvider";
        var messageCode = "itgenscp003";
        // The table name is captured up front so the catch block can attach it to an exception
        // even when objectDefinition is null.
        var tableName = objectDefinition?.TableName;

        // A single pool, taken from the execution options, serves every sparse array built by
        // whichever Fetch_ method runs.
        var sparseArrayPool = executionOptions.GetSparseArrayObjectPool();
        try
        {
          // A C# switch on a string compares ordinally and is case-sensitive. A definition whose
          // table name is, for example, "runs" instead of "Runs" matches no case and ends up
          // Incapable.
          switch (objectDefinition?.TableName)
          {
            case SCRIPT_TABLE_STATEMENT_EXECUTIONS:
            {
              // A ConcurrentBag does not enumerate in insertion order. The rows of the result set
              // are therefore not guaranteed to follow the order in which the profile returned its
              // records.
              var collectedList = new ConcurrentBag<ISparseArray>();

              // Fills the bag with one sparse array per statement execution. The bag stays owned
              // by this case and is handed to the ResultSet below.
              Fetch_StatementExecutions(owner, executionOptions, sparseArrayPool, collectedList);

              // The field list comes from the same object definition whose columns were registered
              // in order. Position N in each sparse array must therefore be the value for column
              // N; otherwise values land under the wrong headers.
              resultSet = new ResultSet(owner, executionOptions, Manager, "itgenscp004",
                queryTreeType: QueryTreeType.Local,
                fields: objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep),
                data: collectedList);

              // The third element of the returned tuple is the full number of collected rows, for
              // example 3 when the profile held three statement executions.
              electableFetchCount = collectedList.Count;
              success = true;
              actionResultStatus = ActionResultStatus.Successful;

              // Returning from inside the try still runs the inner finally, which completes the
              // scope as successful, and then the outer finally, which disposes it.
              return (actionResultStatus, resultSet, electableFetchCount);
            }

            case SCRIPT_TABLE_RUNS:
            {
              // Same pattern as the statement executions case, with its own bag and message code
              // itgenscp005.
              var collectedList = new ConcurrentBag<ISparseArray>();

              Fetch_Runs(owner, executionOptions, sparseArrayPool, collectedList);

              // Fields are again taken from the resolved definition, so they line up with the
              // eleven values per row built in Fetch_Runs.
              resultSet = new ResultSet(owner, executionOptions, Manager, "itgenscp005",
                queryTreeType: QueryTreeType.Local,
                fields: objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep),
                data: collectedList);

              electableFetchCount = collectedList.Count;
              success = true;
              actionResultStatus = ActionResultStatus.Successful;

              return (actionResultStatus, resultSet, electableFetchCount);
            }

            case SCRIPT_TABLE_OS_COMMANDS:
            {
              // Same pattern for operating-system commands, with message code itgenscp006.
              var collectedList = new ConcurrentBag<ISparseArray>();

              Fetch_OsCommands(owner, executionOptions, sparseArrayPool, collectedList);

              // The fourteen registered OsCommands columns line up with the fourteen values per
              // row built in Fetch_OsCommands.
              resultSet = new ResultSet(owner, executionOptions, Manager, "itgenscp006",
                queryTreeType: QueryTreeType.Local,
                fields: objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep),
                data: collectedList);

              electableFetchCount = collectedList.Count;
              success = true;
              actionResultStatus = ActionResultStatus.Successful;

              return (actionResultStatus, resultSet, electableFetchCount);
            }

            case SCRIPT_TABLE_VARIABLES:
            {
              // Same pattern for variables, with message code itgenscp007.
              var collectedList = new ConcurrentBag<ISparseArray>();

              Fetch_Variables(owner, executionOptions, sparseArrayPool, collectedList);

              // The eight registered Variables columns line up with the eight values per row built
              // in Fetch_Variables, VALUE already masked where needed.
              resultSet = new ResultSet(owner, executionOptions, Manager, "itgenscp007",
                queryTreeType: QueryTreeType.Local,
                fields: objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep),
                data: collectedList);

              electableFetchCount = collectedList.Count;
              success = true;
              actionResultStatus = ActionResultStatus.Successful;

              return (actionResultStatus, resultSet, electableFetchCount);
            }
          }

          // Reached only when no case matched, which includes a missing object definition. The
          // result set is null and the count is -1, so callers can tell this apart from an empty
          // table, which returns 0.
          resultSet = null;
          actionResultStatus = ActionResultStatus.Incapable;
          electableFetchCount = -1;

          // Message
          messageText = "Incapable";
          // These values replace the placeholders, but the inner finally discards the scope on the
          // Incapable status and never passes them to Complete.
          messageCode = "itgenscp008";

          success = false;

          // The audit is completed with a null result set and the literal action text fetch, so
          // the unsupported request is still recorded.
          Manager.CompleteAudit(owner, executionOptions, resultSet, this,
            null, fullQualifiedName, $"fetch");
        }
        catch (Exception exception)
        {
          // The table name is stored on the exception's data before rethrowing, and it may be null
          // when no definition was found. The bare throw below keeps the original stack trace.
          exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-script-fetch-table-name", tableName, false);

          // The combined messages and the message code, falling back to itgenscp009, are captured
          // here for the scope. They only reach Complete if the status had already moved off
          // Incapable when the exception was raised.
          messageText = exception.GetAllMessages(owner, executionOptions);
          messageCode = exception.GetMessageCode(owner, executionOptions, "itgenscp009");

          success = false;

          throw;
        }
        finally
        {
          // This branch decides between recording the fetch as measured IO and dropping the scope
          // without statistics.
          if (actionResultStatus != ActionResultStatus.Incapable)
          {
            // Elapsed wall time since the scope started. For example, a start 200 ms ago gives
            // durationMs 200.
            var durationMs = (DateTime.UtcNow - sessionIOScope.StartedUtc).TotalMilliseconds;
            // CPU time is estimated as a fixed share of the wall time. With a multiplier of 0.3,
            // 200 ms gives 60 ms CPU.
            var durationCpuMs = durationMs * BaseSystemHelper.DurationCpuMultiplierCpu;
            // IO time is the remainder, so CPU plus IO always equals the total. In the example
            // that is 200 - 60 = 140 ms.
            var durationIoMs = durationMs - durationCpuMs;
            // Local duration and download size are reported as 0 and null, since no data is
            // transferred from elsewhere.
            var durationLocalMs = 0;
            var downloadSizeBytes = (long?)null;

            // Both the estimated size and the affected row count become null when there is no
            // result set.
            var estimateSizeBytes = resultSet?.GetEstimateSizeBytes(owner, executionOptions);
            // The count comes from the result set's data, which for the four tables is the number
            // of collected sparse arrays.
            var rowsAffected = resultSet?.Data?.Count ?? null;

            // Argument order matters here: durations first, then success, url, message, sizes, and
            // finally the fixed rows value of 1 and the affected rows.
            sessionIOScope.Complete(owner, executionOptions,
              durationMs, durationCpuMs, durationIoMs, durationLocalMs,
              success,
              url,
              messageText, messageCode, null,
              estimateSizeBytes, downloadSizeBytes,
              rows, rowsAffected);
          }
          else
          {
            // Discarding leaves no completion record for an unsupported table or for a fetch that
            // failed before reaching Successful.
            sessionIOScope.Discard(owner, executionOptions);
          }
        }

        // Only the Incapable path gets here, since every matched case returns from inside the
        // switch.
        return (actionResultStatus, resultSet, electableFetchCount);
      }
      finally
      {
        // The null-conditional call tolerates a scope that BeginSessionIO did not produce.
        sessionIOScope?.Dispose();
      }
    }

    /// <summary>
    /// Collects the statement executions of the execution profile.
    /// </summary>
    private void Fetch_StatementExecutions(
      GlobalState owner, ExecutionOptions executionOptions,
      SparseArrayPool sparseArrayPool,
      ConcurrentBag<ISparseArray> collectedList)
    {
      // Produces one row per statement execution reported by the profile. An empty profile yields
      // an empty bag and a count of 0, not the Incapable path.
      foreach (var statementExecution in ScriptExecutionProfile.GetStatementExecutions())
      {
        // The 42 values are passed in exactly the order of the 42 StatementExecutions columns
        // registered below, from ID at position 0 to TASK_ID at position 41. Inserting or
        // reordering a value requires the same change in RegisterDataContainerMetadata.
        var sparseArray = SparseArray.CreateWithPooling(owner, executionOptions, sparseArrayPool,
          statementExecution.Id,
          statementExecution.RunId,
          statementExecution.ParentStatementId,
          statementExecution.NestingLevel,
          statementExecution.SourceFileName,
          statementExecution.SequenceInSource,
          statementExecution.StatementType,
          statementExecution.LocalStatementType,
          statementExecution.SqlOperation,
          statementExecution.StatementText,
          statementExecution.StatementTextRaw,
          statementExecution.StatementHash,
          statementExecution.IsAnonymized,
          statementExecution.StartedUtc,
          statementExecution.EndedUtc,
          statementExecution.DurationMs,
          statementExecution.CpuMs,
          statementExecution.IoMs,
          statementExecution.SleepMs,
          statementExecution.HeapBytesAllocated,
          statementExecution.ThreadCpuTimeNs,
          statementExecution.GcPauseMs,
          statementExecution.GcCollectionsGeneration0,
          statementExecution.GcCollectionsGeneration1,
          statementExecution.GcCollectionsGeneration2,
          statementExecution.RowsAffected,
          statementExecution.ExecutionSteps,
          statementExecution.SessionGalvodor,
          statementExecution.RoundTrips,
          statementExecution.BytesReceived,
          statementExecution.BytesSent,
          statementExecution.Successful,
          statementExecution.ErrorMessageCode,
          statementExecution.ErrorMessage,
          statementExecution.OnErrorMode,
          statementExecution.DatabaseFullName,
          statementExecution.ProviderName,
          statementExecution.AuditId,
          statementExecution.FingerPrint,
          statementExecution.RequestId,
          statementExecution.ManagedThreadId,
          statementExecution.TaskId);

        // ConcurrentBag.Add accepts items in any order; callers must not rely on row order.
        collectedList.Add(sparseArray);
      }
    }

    /// <summary>
    /// Collects the runs of the execution profile.
    /// </summary>
    private void Fetch_Runs(
      GlobalState owner, ExecutionOptions executionOptions,
      SparseArrayPool sparseArrayPool,
      ConcurrentBag<ISparseArray> collectedList)
    {
      // Produces one row per run, including nested runs. Their links to a parent run or statement
      // travel as plain values in PARENT_RUN_ID and PARENT_STATEMENT_ID.
      foreach (var run in ScriptExecutionProfile.GetRuns())
      {
        // The eleven values follow the Runs column order from ID to EXIT_CODE and must change
        // together with that registration.
        var sparseArray = SparseArray.CreateWithPooling(owner, executionOptions, sparseArrayPool,
          run.Id,
          run.ParentRunId,
          run.ParentStatementId,
          run.NestingLevel,
          run.SourceFileName,
          run.SourceKind,
          run.StartedUtc,
          run.EndedUtc,
          run.DurationMs,
          run.Outcome,
          run.ExitCode);

        // Each run yields exactly one sparse array, so the row count equals the number of runs the
        // profile returns.
        collectedList.Add(sparseArray);
      }
    }

    /// <summary>
    /// Collects the operating-system commands of the execution profile.
    /// </summary>
    private void Fetch_OsCommands(
      GlobalState owner, ExecutionOptions executionOptions,
      SparseArrayPool sparseArrayPool,
      ConcurrentBag<ISparseArray> collectedList)
    {
      // Produces one row per operating-system command. RUN_ID and STATEMENT_ID tie it to the Runs
      // and StatementExecutions tables through the registered foreign keys.
      foreach (var osCommand in ScriptExecutionProfile.GetOsCommands())
      {
        // The fourteen values follow the OsCommands column order from ID to STDERR_BYTES and must
        // change together with that registration.
        var sparseArray = SparseArray.CreateWithPooling(owner, executionOptions, sparseArrayPool,
          osCommand.Id,
          osCommand.RunId,
          osCommand.StatementId,
          osCommand.Command,
          osCommand.Arguments,
          osCommand.WorkingDirectory,
          osCommand.StartedUtc,
          osCommand.EndedUtc,
          osCommand.DurationMs,
          osCommand.MaxDurationMs,
          osCommand.ExitCode,
          osCommand.TimedOut,
          osCommand.StdoutBytes,
          osCommand.StderrBytes);

        // Each command yields exactly one sparse array in the bag.
        collectedList.Add(sparseArray);
      }
    }

    /// <summary>
    /// Collects the variables of the execution profile.
    /// </summary>
    private void Fetch_Variables(
      GlobalState owner, ExecutionOptions executionOptions,
      SparseArrayPool sparseArrayPool,
      ConcurrentBag<ISparseArray> collectedList)
    {
      // Produces one row per variable. Unlike the other tables there is no ID column, and NAME
      // comes first.
      foreach (var variable in ScriptExecutionProfile.GetVariables())
      {
        // Encrypted variables never leave the masking convention in the profiler table.
        var value = variable.IsEncrypted ? "(masked)" : variable.Value;

        // IS_ENCRYPTED still carries the real flag, so a reader can tell a masked value from a
        // variable whose value is literally the masking text. The eight values follow the
        // Variables column order from NAME to ORIGIN.
        var sparseArray = SparseArray.CreateWithPooling(owner, executionOptions, sparseArrayPool,
          variable.Name,
          value,
          variable.IsEncrypted,
          variable.DataType,
          variable.DefinedUtc,
          variable.DefinedByStatementId,
          variable.RunId,
          variable.Origin);

        // Each variable yields exactly one sparse array in the bag.
        collectedList.Add(sparseArray);
      }
    }

    /// <summary>
    /// See base.
    /// </summary>
    /// <version_info><version driver="2.1.0.0" ssp="4.2.18.0">Transient script metadata scope.</version></version_info>
    public override bool IsDataModelStatic => true;

    /// <summary>
    /// See base.
    /// </summary>
    protected override void RegisterDataContainerMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection connection, DataContainerMetadata dataContainerMetadata)
    {
      // The base registration runs first, and the four profiler tables are then added to the same
      // metadata container.
      base.RegisterDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection, dataContainerMetadata);

      // ===================================================================
      // StatementExecutions
      // ===================================================================
      var objectDefinitionStatementExecutions = new ObjectDefinition(owner, executionOptions,
        MainCatalog,
        null,
        SCRIPT_TABLE_STATEMENT_EXECUTIONS,
        "table",
        null,
        SCRIPT_TABLE_STATEMENT_EXECUTIONS,
        null, null, null,
        "Statement executions", null);

      // Each table is registered under its full qualified name, the same key FetchInternal derives
      // from the requested fields. The name must therefore resolve to a definition whose TableName
      // matches one of the switch cases.
      dataContainerMetadata.Add(owner, executionOptions, sqlExecutionStep,
        objectDefinitionStatementExecutions.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),
        objectDefinitionStatementExecutions);

      // The cursor is the zero-based column ordinal and grows by one per column. ID is 0, RUN_ID
      // is 1, and so on up to TASK_ID at 41, the same positions as the values in
      // Fetch_StatementExecutions.
      var cursorStatementExecutions = 0;
      objectDefinitionStatementExecutions.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorStatementExecutions++, "ID", "int64", "int64"));
      objectDefinitionStatementExecutions.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorStatementExecutions++, "RUN_ID", "int64", "int64"));
      objectDefinitionStatementExecutions.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorStatementExecutions++, "PARENT_STATEMENT_ID", "int64", "int64"));
      objectDefinitionStatementExecutions.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorStatementExecutions++, "NESTING_LEVEL", "int32", "int32"));
      objectDefinitionStatementExecutions.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorStatementExecutions++, "SOURCE_FILE_NAME", "string", "varchar2"));
      objectDefinitionStatementExecutions.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorStatementExecutions++, "SEQUENCE_IN_SOURCE", "int32", "int32"));
      objectDefinitionStatementExecutions.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorStatementExecutions++, "STATEMENT_TYPE", "string", "varchar2"));
      objectDefinitionStatementExecutions.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorStatementExecutions++, "LOCAL_STATEMENT_TYPE", "string", "varchar2"));
      objectDefinitionStatementExecutions.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorStatementExecutions++, "SQL_OPERATION", "string", "varchar2"));
      objectDefinitionStatementExecutions.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorStatementExecutions++, "STATEMENT_TEXT", "string", "varchar2"));
      objectDefinitionStatementExecutions.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorStatementExecutions++, "STATEMENT_TEXT_RAW", "string", "varchar2"));
      objectDefinitionStatementExecutions.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorStatementExecutions++, "STATEMENT_HASH", "string", "varchar2"));
      objectDefinitionStatementExecutions.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorStatementExecutions++, "IS_ANONYMIZED", "boolean", "boolean"));
      objectDefinitionStatementExecutions.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorStatementExecutions++, "STARTED_UTC", "datetime", "datetime"));
      objectDefinitionStatementExecutions.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorStatementExecutions++, "ENDED_UTC", "datetime", "datetime"));
      objectDefinitionStatementExecutions.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorStatementExecutions++, "DURATION_MS", "double", "double"));
      objectDefinitionStatementExecutions.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorStatementExecutions++, "CPU_MS", "double", "double"));
      objectDefinitionStatementExecutions.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorStatementExecutions++, "IO_MS", "double", "double"));
      objectDefinitionStatementExecutions.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorStatementExecutions++, "SLEEP_MS", "double", "double"));
      objectDefinitionStatementExecutions.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorStatementExecutions++, "HEAP_BYTES_ALLOCATED", "int64", "int64"));
      objectDefinitionStatementExecutions.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorStatementExecutions++, "THREAD_CPU_TIME_NS", "int64", "int64"));
      objectDefinitionStatementExecutions.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorStatementExecutions++, "GC_PAUSE_MS", "double", "double"));
      objectDefinitionStatementExecutions.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorStatementExecutions++, "GC_COLLECTIONS_GENERATION_0", "int32", "int32"));
      objectDefinitionStatementExecutions.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorStatementExecutions++, "GC_COLLECTIONS_GENERATION_1", "int32", "int32"));
      objectDefinitionStatementExecutions.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorStatementExecutions++, "GC_COLLECTIONS_GENERATION_2", "int32", "int32"));
      objectDefinitionStatementExecutions.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorStatementExecutions++, "ROWS_AFFECTED", "int64", "int64"));
      objectDefinitionStatementExecutions.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorStatementExecutions++, "EXECUTION_STEPS", "int32", "int32"));
      objectDefinitionStatementExecutions.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorStatementExecutions++, "SESSION_GALVODOR", "int32", "int32"));
      objectDefinitionStatementExecutions.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorStatementExecutions++, "ROUND_TRIPS", "int64", "int64"));
      objectDefinitionStatementExecutions.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorStatementExecutions++, "BYTES_RECEIVED", "int64", "int64"));
      objectDefinitionStatementExecutions.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorStatementExecutions++, "BYTES_SENT", "int64", "int64"));
      objectDefinitionStatementExecutions.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorStatementExecutions++, "SUCCESSFUL", "boolean", "boolean"));
      objectDefinitionStatementExecutions.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorStatementExecutions++, "ERROR_MESSAGE_CODE", "string", "varchar2"));
      objectDefinitionStatementExecutions.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorStatementExecutions++, "ERROR_MESSAGE", "string", "varchar2"));
      objectDefinitionStatementExecutions.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorStatementExecutions++, "ON_ERROR_MODE", "string", "varchar2"));
      objectDefinitionStatementExecutions.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorStatementExecutions++, "DATABASE_FULL_NAME", "string", "varchar2"));
      objectDefinitionStatementExecutions.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorStatementExecutions++, "PROVIDER_NAME", "string", "varchar2"));
      // AUDIT_ID is declared with logical type guid but stored as varchar2. It is the only column
      // of the four tables declared as guid.
      objectDefinitionStatementExecutions.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorStatementExecutions++, "AUDIT_ID", "guid", "varchar2"));
      objectDefinitionStatementExecutions.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorStatementExecutions++, "FINGERPRINT", "string", "varchar2"));
      objectDefinitionStatementExecutions.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorStatementExecutions++, "REQUEST_ID", "string", "varchar2"));
      objectDefinitionStatementExecutions.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorStatementExecutions++, "MANAGED_THREAD_ID", "int32", "int32"));
      objectDefinitionStatementExecutions.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorStatementExecutions++, "TASK_ID", "int32", "int32"));

      // ===================================================================
      // Runs
      // ===================================================================
      var objectDefinitionRuns = new ObjectDefinition(owner, executionOptions,
        MainCatalog,
        null,
        SCRIPT_TABLE_RUNS,
        "table",
        null,
        SCRIPT_TABLE_RUNS,
        null, null, null,
        "Runs", null);

      // Registered under its full qualified name, just like StatementExecutions, so FetchInternal
      // can resolve it by name.
      dataContainerMetadata.Add(owner, executionOptions, sqlExecutionStep,
        objectDefinitionRuns.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),
        objectDefinitionRuns);

      // A fresh cursor restarts at 0, so ordinals are per table. Runs goes from ID at 0 to
      // EXIT_CODE at 10.
      var cursorRuns = 0;
      objectDefinitionRuns.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorRuns++, "ID", "int64", "int64"));
      objectDefinitionRuns.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorRuns++, "PARENT_RUN_ID", "int64", "int64"));
      objectDefinitionRuns.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorRuns++, "PARENT_STATEMENT_ID", "int64", "int64"));
      objectDefinitionRuns.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorRuns++, "NESTING_LEVEL", "int32", "int32"));
      objectDefinitionRuns.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorRuns++, "SOURCE_FILE_NAME", "string", "varchar2"));
      objectDefinitionRuns.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorRuns++, "SOURCE_KIND", "string", "varchar2"));
      objectDefinitionRuns.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorRuns++, "STARTED_UTC", "datetime", "datetime"));
      objectDefinitionRuns.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorRuns++, "ENDED_UTC", "datetime", "datetime"));
      objectDefinitionRuns.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorRuns++, "DURATION_MS", "double", "double"));
      objectDefinitionRuns.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorRuns++, "OUTCOME", "string", "varchar2"));
      objectDefinitionRuns.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorRuns++, "EXIT_CODE", "int32", "int32"));

      // ===================================================================
      // OsCommands
      // ===================================================================
      var objectDefinitionOsCommands = new ObjectDefinition(owner, executionOptions,
        MainCatalog,
        null,
        SCRIPT_TABLE_OS_COMMANDS,
        "table",
        null,
        SCRIPT_TABLE_OS_COMMANDS,
        null, null, null,
        "Operating-system commands", null);

      // Registered the same way under its full qualified name.
      dataContainerMetadata.Add(owner, executionOptions, sqlExecutionStep,
        objectDefinitionOsCommands.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),
        objectDefinitionOsCommands);

      // The OsCommands ordinals run from ID at 0 to STDERR_BYTES at 13, matching Fetch_OsCommands.
      var cursorOsCommands = 0;
      objectDefinitionOsCommands.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorOsCommands++, "ID", "int64", "int64"));
      objectDefinitionOsCommands.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorOsCommands++, "RUN_ID", "int64", "int64"));
      objectDefinitionOsCommands.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorOsCommands++, "STATEMENT_ID", "int64", "int64"));
      objectDefinitionOsCommands.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorOsCommands++, "COMMAND", "string", "varchar2"));
      objectDefinitionOsCommands.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorOsCommands++, "ARGUMENTS", "string", "varchar2"));
      objectDefinitionOsCommands.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorOsCommands++, "WORKING_DIRECTORY", "string", "varchar2"));
      objectDefinitionOsCommands.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorOsCommands++, "STARTED_UTC", "datetime", "datetime"));
      objectDefinitionOsCommands.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorOsCommands++, "ENDED_UTC", "datetime", "datetime"));
      objectDefinitionOsCommands.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorOsCommands++, "DURATION_MS", "double", "double"));
      objectDefinitionOsCommands.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorOsCommands++, "MAX_DURATION_MS", "double", "double"));
      objectDefinitionOsCommands.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorOsCommands++, "EXIT_CODE", "int32", "int32"));
      objectDefinitionOsCommands.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorOsCommands++, "TIMED_OUT", "boolean", "boolean"));
      objectDefinitionOsCommands.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorOsCommands++, "STDOUT_BYTES", "int64", "int64"));
      objectDefinitionOsCommands.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorOsCommands++, "STDERR_BYTES", "int64", "int64"));

      // ===================================================================
      // Variables
      // ===================================================================
      var objectDefinitionVariables = new ObjectDefinition(owner, executionOptions,
        MainCatalog,
        null,
        SCRIPT_TABLE_VARIABLES,
        "table",
        null,
        SCRIPT_TABLE_VARIABLES,
        null, null, null,
        "Scripting variables", null);

      // Registered the same way under its full qualified name.
      dataContainerMetadata.Add(owner, executionOptions, sqlExecutionStep,
        objectDefinitionVariables.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),
        objectDefinitionVariables);

      // The Variables ordinals run from NAME at 0 to ORIGIN at 7, matching Fetch_Variables.
      var cursorVariables = 0;
      objectDefinitionVariables.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorVariables++, "NAME", "string", "varchar2"));
      objectDefinitionVariables.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorVariables++, "VALUE", "string", "varchar2"));
      objectDefinitionVariables.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorVariables++, "IS_ENCRYPTED", "boolean", "boolean"));
      objectDefinitionVariables.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorVariables++, "DATA_TYPE", "string", "varchar2"));
      objectDefinitionVariables.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorVariables++, "DEFINED_UTC", "datetime", "datetime"));
      objectDefinitionVariables.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorVariables++, "DEFINED_BY_STATEMENT_ID", "int64", "int64"));
      objectDefinitionVariables.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorVariables++, "RUN_ID", "int64", "int64"));
      objectDefinitionVariables.AddField(owner, executionOptions, new DatabaseColumn(owner, executionOptions, cursorVariables++, "ORIGIN", "string", "varchar2"));

      // ===================================================================
      // Foreign keys (single source of truth, see CONST_SCRIPT_FOREIGN_KEY_LIST)
      // ===================================================================
      RegisterForeignKeys(owner, executionOptions, sqlExecutionStep, dataContainerMetadata);
    }

    /// <summary>
    /// Registers the foreign keys between the profiler tables.
    /// </summary>
    private void RegisterForeignKeys(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
      DataContainerMetadata dataContainerMetadata)
    {
      // Turns each tuple into a key named source table, underscore, source column, then _fk, for
      // example StatementExecutions_RUN_ID_fk. The keys are then grouped by source table. The list
      // gives each of the four tables two keys, and StatementExecutions and Runs each include one
      // key that points back to themselves.
      var foreignKeysPerTable = CONST_SCRIPT_FOREIGN_KEY_LIST
        .Select(f => (f.FromTable, ForeignKey: new ForeignKeyDefinition(
          name: f.FromTable + "_" + f.FromColumn + "_fk",
          columnNames: [f.FromColumn],
          referencedSchemaName: null,
          referencedTableName: f.ToTable,
          referencedColumnNames: [f.ToColumn],
          guarantee: KeyGuarantee.Enforced)))
        .GroupBy(f => f.FromTable);

      // Runs once per source table that appears in CONST_SCRIPT_FOREIGN_KEY_LIST. A table missing
      // from the list keeps whatever foreign keys it already had.
      foreach (var group in foreignKeysPerTable)
      {
        // The lookup uses the main catalog, no schema and the plain table name, which are the same
        // parts the ObjectDefinition constructors above were given.
        var objectDefinition = dataContainerMetadata.GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep,
          MainCatalog,
          null,
          group.Key);

        // A source table that is not registered is skipped silently instead of raising an error.
        if (objectDefinition != null)
        {
          // The array is assigned rather than appended to. Running the registration again yields
          // the same keys without duplicates, and any keys set earlier on that definition are
          // replaced.
          objectDefinition.ForeignKeys = group.Select(f => f.ForeignKey).ToArray();
        }
      }
    }
  }
}
