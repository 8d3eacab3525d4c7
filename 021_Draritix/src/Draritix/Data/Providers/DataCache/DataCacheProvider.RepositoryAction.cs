/*
 * Runs one configured maintenance action against the data cache's backing database: a
 * macro-expanded SQL statement, dropping facts views or the fixed set of repository views,
 * dropping a column, disabling SQL Server lock escalation table by table, or purging orphaned
 * facts. Execute dispatches on Category, and each branch reads the private settings fields. Most
 * branches turn their own exceptions into an Error status plus the captured exception. A single
 * check after the switch then handles every failure the same way, whichever branch produced it.
 * The owning DataCacheProvider and the backing provider are passed in on each call and are not
 * stored.
 */
#nullable enable

using System;
using System.Text;
using System.Threading.Tasks;
using Draritix.Basics;
using static Draritix.Basics.Helpers;

namespace Draritix.Data.Providers.DataCache;

public partial class DataCacheProvider
  : GenericServiceDataProvider
{
  internal partial class RepositoryAction
  {
    /// <summary>
    /// The switch in Execute matches Category against these values. A C# string switch uses
    /// ordinal, case-sensitive equality, so "SqlStatement" would not match "sqlstatement" and would
    /// reach the default case, which throws.
    /// </summary>
    public const string SqlStatementCategory = "sqlstatement";
    public const string DropRepositoryViewsCategory = "droprepositoryviews";
    public const string DropFactsViewsCategory = "dropfactsviews";
    public const string DropColumnIfExistsCategory = "dropcolumnifexists";
    public const string PurgeOrphanedFactsCategory = "purgeorphanedfacts";
    public const string SqlServerDisableLockEscalationCategory = "sqlserverdisablelockescalation";

    private string category;
    /// <summary>
    /// A failed status or a caught exception inside a branch is downgraded to warnings when this is
    /// true. Throws made outside the branch try blocks are still raised.
    /// </summary>
    private bool ignoreError;
    /// <summary>
    /// This is optional text. It is added to the Debug trace and to the failure message only when
    /// it is non-empty.
    /// </summary>
    private string comment;
    /// <summary>
    /// Only the SQL statement branch reads this value. It is passed there as the last argument of
    /// PassthroughSqlAction.
    /// </summary>
    private string loggingTableName;
    /// <summary>
    /// Within Execute this value is read only when recording exception Data. The lock escalation
    /// branch sizes its loop with EffectiveParallelism instead.
    /// </summary>
    private int? parallelism;

    /// <summary>
    /// The meaning of Parameter1 depends on the category. It is the SQL text for sqlstatement and
    /// the first argument of EnsureColumnDropped for dropcolumnifexists. Other branches use it only
    /// in the trace and in the failure message.
    /// </summary>
    private string parameter1;
    private string parameter2;
    private string parameter3;

    /// <summary>
    /// Runs one repository action chosen by Category. A failure is either a caught exception or a
    /// non-success status. With IgnoreError it is only logged as a warning; otherwise it is raised.
    /// Every exception that leaves this method carries the action's settings in its Data.
    /// </summary>
    internal void Execute(
      GlobalState owner,
      ExecutionOptions executionOptions,
      AnsiSqlProviderBase backingDatabaseProvider,
      DataCacheProvider dataCacheProvider,
      SqlExecutionStep sqlExecutionStep)
    {
      try
      {
        // Only the Debug message differs: the comment is appended when there is one.
        if (string.IsNullOrEmpty(comment))
        {
          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Execute repository SQL action '{Category}' - '{parameter1}'.",
            "itgendci331",
            LoggingLevel.Debug);
        }
        else
        {
          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Execute repository SQL action '{Category}' - '{parameter1}': {comment}.",
            "itgendci332",
            LoggingLevel.Debug);
        }

        // Every case either assigns both variables or throws, so both are definitely assigned at
        // the failure check.
        ActionResultStatus status;
        // This stays null on the success paths. The failure check treats a non-null value as a
        // failure, whatever the status says.
        Exception? actionExecutionException;
        // The default case throws, so control reaches the failure check only from a matched
        // branch.
        switch (Category)
        {
          case SqlStatementCategory:
            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              "Execute Data Cache action with SQL statement.",
              "itgendci210",
              LoggingLevel.Debug);

            // Any exception from macro replacement or execution becomes Error plus the captured
            // exception. The raise-or-warn decision is left to the shared check after the switch.
            try
            {
              string sqlStatementPredicate = parameter1;

              // An empty statement runs nothing and counts as GenericFailure with no exception.
              if (!string.IsNullOrEmpty(sqlStatementPredicate))
              {
                // The raw Parameter1 is qualified by the data cache provider before it is sent to
                // the backing database.
                string sqlStatementExecuting =
                  dataCacheProvider.MacroReplaceViewCreate(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    sqlStatementPredicate);

                (status, _) =
                  backingDatabaseProvider
                    .PassthroughSqlAction(
                      owner,
                      executionOptions,
                      sqlExecutionStep,
                      sqlStatementExecuting,
                      null,
                      loggingTableName
                    );
              }
              else
              {
                // Example: a Parameter1 of "" sets status to Error and leaves the exception null.
                // The failure check then throws with inner code itgendci354, or only warns when
                // ignoreError is set.
                status = ActionResultStatus.Error;
              }

              // This is set after the call, so a non-success status from PassthroughSqlAction
              // still reaches the failure check, with no exception attached.
              actionExecutionException = null;
            }
            catch (Exception exception)
            {
              status = ActionResultStatus.Error;
              actionExecutionException = exception;
            }

            break;

          case DropFactsViewsCategory:
            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              "Execute Data Cache action to drop facts views (typically ending in '_r').",
              "itgendci211",
              LoggingLevel.Debug);

            // The query unions overall view names from the tables table with partition view names
            // from the table partitions table. Null names are filtered out in SQL, and duplicates
            // are not removed by union all.
            try
            {
              (status,
                ResultSet? viewsResult) =
                  backingDatabaseProvider.PassthroughSqlActionTable(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    $"select lv_overall_view_name from {dataCacheProvider.GetTablesTableName()} where lv_overall_view_name is not null union all select lv_ptn_view_name from {dataCacheProvider.GetTablePartitionsTableName()} where lv_ptn_view_name is not null", null
                  );

              // With no result data nothing is dropped, and the action still reports success.
              if (viewsResult?.Data is not null)
              {
                DraritixTrace.WriteLine(
                  owner,
                  executionOptions,
                  $"Execute Data Cache action to drop {viewsResult.Data.Count:N0} facts views (typically ending in '_r').",
                  "itgendci216",
                  LoggingLevel.Debug,
                  null,
                  null,
                  null,
                  viewsResult.Data.Count
                );

                // Views are dropped one at a time in result order. An exception ends the loop, and
                // the views after the failing one are not attempted.
                foreach (ISparseArray row in viewsResult.Data)
                {
                  // Column 0 is the only column the query selects.
                  string repositoryViewName =
                    DataBasicUtility.ConvertToString(owner, executionOptions, row[0]);

                  // An empty view name is thrown here, caught by the catch below and turned into
                  // GenericFailure, so IgnoreError still applies to it.
                  if (string.IsNullOrEmpty(repositoryViewName))
                  {
                    throw new DraritixSqlException(
                      owner,
                      executionOptions,
                      "itgenase360",
                      Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_ase360_msg")
                    );
                  }

                  status =
                    backingDatabaseProvider.EnsureViewDropped(
                      owner,
                      executionOptions,
                      null,
                      null,
                      repositoryViewName,
                      sqlExecutionStep
                    );
                }
              }

              // The status returned by each EnsureViewDropped call is replaced here. This branch
              // therefore ends Successful whenever no exception was thrown.
              status = ActionResultStatus.Successful;
              actionExecutionException = null;
            }
            catch (Exception exception)
            {
              status = ActionResultStatus.Error;
              actionExecutionException = exception;
            }

            break;

          case DropRepositoryViewsCategory:
            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              "Execute Data Cache action to drop repository views (typically 'dc_%_r').",
              "itgendci212",
              LoggingLevel.Debug);

            try
            {
              // Fixed list of repository view suffixes. The name is dbRepositoryPrefix plus the
              // suffix: with a prefix of "dc_", "tables_r" becomes "dc_tables_r".
              foreach (
                string tableName
                in new[]
                {
                "data_containers_r",
                "event_log_r",
                "fact_size_statistics_r",
                "ime_statistics_r",
                "incoming_messages_r",
                "my_incoming_messages_r",
                "partitions_r",
                "physical_statistics_r",
                "settings_r",
                "table_partition_versions_r",
                "table_partitions_r",
                "tables_r",
                "versions_r",
                "warning_statistics_r",
                "warnings_r"
                }
              )
              {
                // The name is a plain concatenation of the GetLocalIndexPrefix value and the
                // suffix, with no quoting or schema added.
                string repositorySqlViewName =
                  dataCacheProvider.GetLocalIndexPrefix()
                  +
                  tableName;

                // An exception from any one drop ends the loop, and the remaining suffixes are not
                // tried.
                status =
                  backingDatabaseProvider.EnsureViewDropped(
                    owner,
                    executionOptions,
                    null,
                    null,
                    repositorySqlViewName,
                    sqlExecutionStep
                  );
              }

              // As in the facts views branch, only an exception fails this branch. The individual
              // drop statuses are not checked.
              status = ActionResultStatus.Successful;
              actionExecutionException = null;
            }
            catch (Exception exception)
            {
              status = ActionResultStatus.Error;
              actionExecutionException = exception;
            }

            break;

          case DropColumnIfExistsCategory:
            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"Execute Data Cache action to drop column {parameter1} {parameter2}.{parameter3}.",
              "itgendci213",
              LoggingLevel.Debug);

            // These checks throw outside the inner try, so a missing parameter is raised even when
            // IgnoreError is set. Parameter1 is passed on unchecked.
            if (string.IsNullOrEmpty(parameter2))
            {
              throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgendci351",
                "Missing parameter 2."
              );
            }

            if (string.IsNullOrEmpty(parameter3))
            {
              throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgendci352",
                "Missing parameter 3."
              );
            }

            // Only EnsureColumnDropped's own failure falls under IgnoreError. Unlike the view
            // branches, its returned status is kept and judged by the failure check.
            try
            {
              status =
                backingDatabaseProvider.EnsureColumnDropped(
                  owner,
                  executionOptions,
                  null,
                  null,
                  parameter1,
                  parameter2,
                  parameter3,
                  sqlExecutionStep
                );

              actionExecutionException = null;
            }
            catch (Exception exception)
            {
              status = ActionResultStatus.Error;
              actionExecutionException = exception;
            }

            break;

          // The statements use bracket quoting and sys.tables, which are SQL Server specific. This
          // branch does not check which kind of database the backing provider is.
          case SqlServerDisableLockEscalationCategory:
            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              "Execute Data Cache action to disable lock escalation on SQL Server.",
              "itgendci214",
              LoggingLevel.Debug);

            try
            {
              int? databaseVersionMajor =
                backingDatabaseProvider.GetDataBaseVersionNumber1(
                  owner,
                  executionOptions
                );

              string stableCollectionSql;

              // The sys.tables column is_external exists only from major version 13 onward. A null
              // version compares false and takes the older query.
              if (databaseVersionMajor >= 13)
              {
                // Only tables in the caller's default schema whose escalation is still TABLE are
                // returned. Column 0 is the ready-made alter statement and column 1 is the table
                // name.
                stableCollectionSql =
                  "SELECT 'alter table [' + t.name + '] set (lock_escalation=disable)' stmt, t.name from sys.tables t where t.lock_escalation_desc = 'TABLE' and t.schema_id = schema_id() and is_external = 0";
              }
              else
              {
                stableCollectionSql =
                  "SELECT 'alter table [' + t.name + '] set (lock_escalation=disable)' stmt, t.name from sys.tables t where t.lock_escalation_desc = 'TABLE' and t.schema_id = schema_id()";
              }

              (status,
                ResultSet? tablesResult) =
                  backingDatabaseProvider.PassthroughSqlActionTable(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    stableCollectionSql, null
                  );

              // When the result or its Data is null, no table is altered and the branch still ends
              // Successful.
              if (tablesResult?.Data is not null)
              {
                // Tables are altered in parallel, bounded by EffectiveParallelism. A failed status
                // on one table is only logged as a warning and never fails the action.
                ParallelUtility.ForEachWithAggregatedExceptions<ISparseArray>(
                  owner,
                  executionOptions,
                  tablesResult.Data,
                  new ParallelOptions { MaxDegreeOfParallelism = EffectiveParallelism },
                  (row, parallelLoopState, _) =>
                  {
                    string lockStatement =
                      DataBasicUtility.ConvertToString(owner, executionOptions, row[0]);

                    // This is only a null check. An empty string passes and is sent to the
                    // database unchanged.
                    if (lockStatement is null)
                    {
                      throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgendci472",
                        "Missing lock statement."
                      );
                    }

                    string disableLockEscalationForTableSql =
                      lockStatement;

                    // The table name goes where the SQL statement branch passes LoggingTableName.
                    string disableLockEscalationForTableName =
                      DataBasicUtility.ConvertToString(owner, executionOptions, row[1]);

                    (ActionResultStatus disableLockEscalationForTableStatus, long _) =
                      backingDatabaseProvider.PassthroughSqlAction(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        disableLockEscalationForTableSql,
                        null,
                        disableLockEscalationForTableName
                      );

                    // A per-table failure that comes back as a status only adds a warning. An
                    // exception thrown inside the body is handled differently: if it leaves the
                    // parallel call, the catch below turns it into Error.
                    if (!disableLockEscalationForTableStatus.IsSuccessState())
                    {
                      DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Disabling lock escalation on table '{disableLockEscalationForTableName}' failed with status {disableLockEscalationForTableStatus}.",
                        "itgendci440",
                        LoggingLevel.Warning
                      );
                    }
                  },
                  true,
                  true,
                  true
                );
              }

              // The status of the table query is not consulted. The branch fails only through an
              // exception.
              status = ActionResultStatus.Successful;
              actionExecutionException = null;
            }
            catch (Exception exception)
            {
              status = ActionResultStatus.Error;
              actionExecutionException = exception;
            }

            break;

          case PurgeOrphanedFactsCategory:
            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              "Execute Data Cache action to purge orphaned facts.",
              "itgendci215",
              LoggingLevel.Debug);

            try
            {
              // The status returned here is replaced by Successful on the next line. Only an
              // exception from PurgeOrphanedFactsTables fails this branch.
              status =
                dataCacheProvider.PurgeOrphanedFactsTables(
                  owner,
                  executionOptions,
                  sqlExecutionStep,
                  backingDatabaseProvider
                );

              status = ActionResultStatus.Successful;
              actionExecutionException = null;
            }
            catch (Exception exception)
            {
              status = ActionResultStatus.Error;
              actionExecutionException = exception;
            }

            break;

          // An unknown category is raised directly and is not subject to IgnoreError.
          default:
            throw new DraritixSystemException(
              owner,
              executionOptions,
              "itgendch508",
              "Unsupported action category '" + Category + "'."
            );
        }

        // Both failure signals are checked here, because some branches fail with a status and no
        // exception (an empty SQL statement, for one).
        if (actionExecutionException is not null
          || !status.IsSuccessState()
        )
        {
          // Neither path returns early. With ignoreError the method logs its warnings and then
          // returns normally.
          if (ignoreError)
          {
            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"Action failed: {status}, but is acceptable.",
              "itgendci333",
              LoggingLevel.Warning
            );

            if (actionExecutionException is not null)
            {
              DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Exception: {actionExecutionException}.",
                "itgendci334",
                LoggingLevel.Warning
              );
            }
          }
          else
          {
            // Example: status Error, category "sqlstatement", Parameter1 "drop x" and comment
            // "cleanup" give the message "Execution of repository SQL action failed (Error):
            // sqlstatement, drop x. Comment: cleanup".
            StringBuilder errorMessage = new StringBuilder(128);

            errorMessage.Append("Execution of repository SQL action failed");
            errorMessage.Append(" (");
            errorMessage.Append(status.ToString());
            errorMessage.Append(")");
            errorMessage.Append(": ");
            errorMessage.Append(Category);

            // Parameter1 and Comment are included only when they are non-empty, so the message
            // never has dangling separators.
            if (!string.IsNullOrEmpty(parameter1))
            {
              errorMessage.Append(", ");
              errorMessage.Append(parameter1);
            }

            // The period is always appended. It ends the message whether or not Parameter1 was
            // added.
            errorMessage.Append(".");

            if (!string.IsNullOrEmpty(comment))
            {
              errorMessage.Append(" Comment: ");
              errorMessage.Append(comment);
            }

            // With no caught exception, as with an empty statement or a failed status alone, the
            // inner message code falls back to itgendci354.
            throw new DraritixSystemException(
              owner,
              executionOptions,
              "itgendch545",
              errorMessage.ToString(),
              null,
              null,
              actionExecutionException
                ?.GetMessageCode(
                  owner,
                  executionOptions,
                  "itgendci353"
                )
                ?? "itgendci354",
              actionExecutionException
            );
          }
        }
      }
      catch (Exception exception)
      {
        // Details are added to every exception, including those thrown above in this method.
        exception.Data.AddOrKeepUntyped(owner, executionOptions,
          "draritix-data-cache-repository-action-category", Category);

        exception.Data.AddOrKeepUntyped(owner, executionOptions,
          "draritix-data-cache-repository-action-ignore-error", ignoreError);

        exception.Data.AddOrKeepUntyped(owner, executionOptions,
          "draritix-data-cache-repository-action-comment", comment);

        exception.Data.AddOrKeepUntyped(owner, executionOptions,
          "draritix-data-cache-repository-action-parallelism", parallelism);

        exception.Data.AddOrKeepUntyped(owner, executionOptions,
          "draritix-data-cache-repository-action-logging-table", loggingTableName);

        // All three parameters are recorded for every category, including those the failing branch
        // never read.
        exception.Data.AddOrKeepUntyped(owner, executionOptions,
          "draritix-data-cache-repository-action-parameter1", parameter1);

        exception.Data.AddOrKeepUntyped(owner, executionOptions,
          "draritix-data-cache-repository-action-parameter2", parameter2);

        exception.Data.AddOrKeepUntyped(owner, executionOptions,
          "draritix-data-cache-repository-action-parameter3", parameter3);

        // A bare throw keeps the original stack trace.
        throw;
      }
    }
  }
}
