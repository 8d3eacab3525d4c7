/*
 * Runs one maintenance action for the data cache repository against the backing database. The
 * action is chosen by the instance's CategoryOfDmlTriggerAction string. Execute traces the action
 * and then takes one of several paths: run an adapted SQL statement, drop facts or repository
 * views, drop a column, disable lock escalation on SQL Server tables, or purge orphaned facts.
 * Each path records its outcome as an ActionResultStatus plus any caught exception. After the
 * switch, a failure is either traced and accepted when IgnoreErrors is set, or wrapped in a
 * DraritixSystemException. Exceptions raised in the body get the action's settings attached to
 * their Data dictionary before they are rethrown.
 */
using System;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Text;

using Draritix.Basics;

namespace Draritix.Data.Providers.DataCache;

public partial class DataCacheProvider : GenericServiceDataProvider
{
    internal partial class DataCacheRepositoryAction
    {
        /// <summary>
        /// Execute takes its instruction from the instance's own properties: the category,
        /// Parameter1 to Parameter3, Comment, IgnoreErrors, LoggingTable and DegreeOfParallelism.
        /// backingDatabaseProvider runs the SQL and the view or column drops. dataCacheProvider
        /// supplies the view table names and the repository prefix, and it also adapts statements
        /// and performs the purge. The method returns nothing, and returning normally means the
        /// action succeeded or its failure was accepted.
        /// </summary>
        [Obfuscation(Feature = "renaming", Exclude = true)]
        internal void Execute(
            GlobalState                      owner,
            ExecutionOptions                 executionOptions,
            AnsiSqlProviderBase              backingDatabaseProvider,
            DataCacheProvider                dataCacheProvider,
            SqlExecutionStep                 sqlExecutionStep)
        {
            try
            {
                // Both trace variants name the category and Parameter1; the Comment is appended
                // only when it is present.
                if (string.IsNullOrEmpty(this.Comment))
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Execute repository SQL action '{this.CategoryOfDmlTriggerAction}' - '{Parameter1}'.",
                        "itgendci331");
                else

                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Execute repository SQL action '{this.CategoryOfDmlTriggerAction}' - '{Parameter1}': {this.Comment}.",
                        "itgendci332");

                // Starts as NotSet; every case below either assigns a status or throws before the
                // check that follows the switch.
                ActionResultStatus actionRepositorySqlResultStatus =
                    ActionResultStatus.NotSet;

                long rowCount = 0;

                // Each case catches its own failures into this variable instead of letting them
                // escape, so the check after the switch can honour IgnoreErrors.
                Exception? actionException = null;

                // Category names are matched exactly and case-sensitively. An unknown category
                // reaches the default case, which throws outside any inner catch, so IgnoreErrors
                // cannot suppress it.
                switch (this.CategoryOfDmlTriggerAction)
                {
                    case "sqlstatement":
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            "Execute Data Cache action with SQL statement.",
                            "itgendci210");

                        try
                        {
                            string      sqlTextAdapted =
                                Parameter1;

                            // Parameter1 holds the SQL text. The text returned by
                            // DataCacheUpdateGroupsPerformance is what actually runs, and
                            // LoggingTable is passed as the last argument of PassthroughSqlAction.
                            string stmt =
                                dataCacheProvider.DataCacheUpdateGroupsPerformance(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    sqlTextAdapted);

                            (ActionResultStatus lsActionResultStatus, long rowCountReported) =
                                backingDatabaseProvider.PassthroughSqlAction(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    stmt,
                                    null,
                                    LoggingTable);

                            // The status and row count reported by the backing provider become the
                            // action's result unchanged.
                            actionRepositorySqlResultStatus =
                                lsActionResultStatus;

                            rowCount =
                                rowCountReported;
                        }
                        catch (Exception ex)
                        {
                            // A failure from either adaptation or execution is stored rather than
                            // thrown, so it is judged together with the status after the switch.
                            actionRepositorySqlResultStatus =
                                ActionResultStatus.Error;

                            actionException = ex;
                        }

                        break;

                    case "dropfactsviews":
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            "Execute Data Cache action to drop facts views (typically ending in '_r').",
                            "itgendci211");

                        // One union all query collects the non-null view names from both the
                        // overall view table and the partition view table. Each result row carries
                        // its view name in column 0.
                        try
                        {
                            (ActionResultStatus actionRepositorySqlResultStatusTmp,
                                ResultSet?               results) =
                                backingDatabaseProvider.PassthroughSqlActionTable(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    $"select lv_overall_view_name from {dataCacheProvider.OverallViewTableName} where lv_overall_view_name is not null " +
                                    $"union all " +
                                    $"select lv_ptn_view_name from {dataCacheProvider.PartitionViewTableName} where lv_ptn_view_name is not null");

                            actionRepositorySqlResultStatus =
                                actionRepositorySqlResultStatusTmp;

                            // A missing result set or missing Data means no views are dropped, and
                            // the case still ends as successful.
                            if (results is { Data: not null })
                            {
                                DraritixTrace.WriteLine(
                                    owner,
                                    executionOptions,
                                    $"Execute Data Cache action to drop {results.Data.Count:N0} facts views (typically ending in '_r').",
                                    "itgendci216");

                                foreach (ISparseArray row in results.Data)
                                {
                                    string viewName =
                                        DataUtility.ConvertToString(
                                            owner,
                                            executionOptions,
                                            row[0]);

                                    // An empty name aborts the loop with a DraritixSqlException.
                                    // Views dropped earlier in the loop stay dropped, and the
                                    // inner catch turns the exception into an Error status.
                                    if (string.IsNullOrEmpty(viewName))
                                        throw new
                                            DraritixSqlException(
                                                owner,
                                                executionOptions,
                                                "itgenase360",
                                                "View name missing.");

                                    // Each view goes through EnsureViewDropped with null for the
                                    // two arguments before the name; the status of the latest drop
                                    // is held only until the loop ends.
                                    actionRepositorySqlResultStatus =
                                        backingDatabaseProvider.EnsureViewDropped(
                                            owner,
                                            executionOptions,
                                            null,
                                            null,
                                            viewName,
                                            sqlExecutionStep);
                                }
                            }

                            // Reaching this point without an exception sets Successful, replacing
                            // the status from the last EnsureViewDropped call.
                            actionRepositorySqlResultStatus =
                                ActionResultStatus.Successful;
                        }
                        catch (Exception ex)
                        {
                            actionRepositorySqlResultStatus =
                                ActionResultStatus.Error;

                            actionException = ex;
                        }

                        break;

                    case "droprepositoryviews":
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            "Execute Data Cache action to drop repository views (typically 'dc_%_r').",
                            "itgendci212");

                        try
                        {
                            // A fixed list of fifteen repository view names. Each is prefixed with
                            // the provider's RepositoryTablePrefix, so with a prefix of 'dc_' the
                            // entry 'tables_r' becomes 'dc_tables_r'.
                            string[] viewNames =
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
                            };

                            // Views are dropped one at a time in list order; an exception stops
                            // the loop, and the remaining names are not attempted.
                            foreach (string viewName in viewNames)
                            {
                                string viewQualifiedName =
                                    dataCacheProvider.RepositoryTablePrefix + viewName;

                                actionRepositorySqlResultStatus =
                                    backingDatabaseProvider.EnsureViewDropped(
                                        owner,
                                        executionOptions,
                                        null,
                                        null,
                                        viewQualifiedName,
                                        sqlExecutionStep);
                            }

                            // As in the facts view case, only an exception makes this case fail.
                            actionRepositorySqlResultStatus =
                                ActionResultStatus.Successful;
                        }
                        catch (Exception ex)
                        {
                            actionRepositorySqlResultStatus =
                                ActionResultStatus.Error;

                            actionException = ex;
                        }

                        break;

                    case "dropcolumnifexists":
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"Execute Data Cache action to drop column {Parameter1} {Parameter2}.{Parameter3}.",
                            "itgendci213");

                        // Parameter2 and Parameter3 are checked before the try, so a missing one
                        // goes straight to the outer catch and IgnoreErrors does not soften it.
                        // Parameter1 is passed on without a check.
                        if (string.IsNullOrEmpty(Parameter2))
                            throw
                                new
                                    DraritixSystemException(
                                        owner,
                                        executionOptions,
                                        "itgendci351",
                                        "Missing parameter 2.");

                        if (string.IsNullOrEmpty(Parameter3))
                            throw
                                new
                                    DraritixSystemException(
                                        owner,
                                        executionOptions,
                                        "itgendci352",
                                        "Missing parameter 3.");

                        try
                        {
                            // Parameter1, Parameter2 and Parameter3 go to EnsureColumnDropped in
                            // that order, matching the traced text '{Parameter1}
                            // {Parameter2}.{Parameter3}'; the returned status is the case's
                            // result.
                            actionRepositorySqlResultStatus =
                                backingDatabaseProvider.EnsureColumnDropped(
                                    owner,
                                    executionOptions,
                                    null,
                                    null,
                                    Parameter1,
                                    Parameter2,
                                    Parameter3,
                                    sqlExecutionStep);
                        }
                        catch (Exception ex)
                        {
                            actionRepositorySqlResultStatus =
                                ActionResultStatus.Error;

                            actionException = ex;
                        }

                        break;

                    case "sqlserverdisablelockescalation":
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            "Execute Data Cache action to disable lock escalation on SQL Server.",
                            "itgendci214");

                        try
                        {
                            string sqlStatementLockEscalationDisable;

                            // The query builds one ALTER TABLE statement per table in the current
                            // default schema whose lock escalation is still TABLE. For example, a
                            // table named orders yields "alter table [orders] set
                            // (lock_escalation=disable)" in column 0 and "orders" in column 1.
                            // Major versions 13 and above add the is_external filter.
                            if (backingDatabaseProvider.DataBaseVersionNumber1 >= 13)
                                sqlStatementLockEscalationDisable =
                                    "SELECT 'alter table [' + t.name + '] set (lock_escalation=disable)' stmt, t.name " +
                                    "from   sys.tables t " +
                                    "where  t.lock_escalation_desc = 'TABLE' " +
                                    "and    t.schema_id = schema_id() " +           // metadata not shared over all dbs
                                    "and    is_external = 0";                       // Azure External Table not supported.                       
                            else
                                sqlStatementLockEscalationDisable =
                                    "SELECT 'alter table [' + t.name + '] set (lock_escalation=disable)' stmt, t.name " +
                                    "from   sys.tables t " +
                                    "where  t.lock_escalation_desc = 'TABLE' " +
                                    "and    t.schema_id = schema_id()";             // metadata not shared over all dbs

                            (ActionResultStatus actionRepositorySqlResultStatusTmp,
                                ResultSet?               resultSetLockEscalationDisable) =
                                backingDatabaseProvider.PassthroughSqlActionTable(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    sqlText:
                                    sqlStatementLockEscalationDisable
                                );

                            // The status of the query that generated the statements is recorded
                            // first.
                            actionRepositorySqlResultStatus =
                                actionRepositorySqlResultStatusTmp;

                            // Each generated statement then runs through PassthroughSqlAction, up
                            // to DegreeOfParallelism at a time. The table name takes the argument
                            // slot that the sqlstatement case fills with LoggingTable.
                            if (resultSetLockEscalationDisable is { Data: not null })
                            {
                                // The flags ask the helper to raise on partial success and on
                                // cancellation, not on an empty source. Any such exception reaches the
                                // catch below and fails the action, unless IgnoreErrors is set.
                                ParallelUtility.ForEachWithAggregatedExceptions(
                                    owner,
                                    executionOptions,
                                    resultSetLockEscalationDisable.Data,
                                    new ParallelOptions()
                                    {
                                        MaxDegreeOfParallelism =
                                            this.DegreeOfParallelism
                                    },
                                    (
                                        ISparseArray resultRow,
                                        ParallelLoopState state,
                                        long rowNumber
                                    ) =>
                                    {
                                        // Column 0 holds the ALTER TABLE text and column 1 holds
                                        // the bare table name, as selected by the query above.
                                        string stmt =
                                            DataUtility.ConvertToString(
                                                owner,
                                                executionOptions,
                                                resultRow[0]);

                                        string tbl =
                                            DataUtility.ConvertToString(
                                                owner,
                                                executionOptions,
                                                resultRow[1]);

                                        (ActionResultStatus lsActionResultStatus, long rowCountReported) =
                                            backingDatabaseProvider.PassthroughSqlAction(
                                                owner,
                                                executionOptions,
                                                sqlExecutionStep,
                                                stmt,
                                                null,
                                                tbl);

                                        actionRepositorySqlResultStatus =
                                            lsActionResultStatus;

                                        rowCount =
                                            rowCountReported;
                                    },
                                    raiseExceptionOnPartialSuccess: true,
                                    raiseExceptionOnEmptySource: false,
                                    treatCanceledAsFailure: true);
                            }

                            // An empty result, or a loop that completes without raising, sets
                            // Successful.
                            actionRepositorySqlResultStatus =
                                ActionResultStatus.Successful;
                        }
                        catch (Exception ex)
                        {
                            actionRepositorySqlResultStatus =
                                ActionResultStatus.Error;

                            actionException = ex;
                        }

                        break;

                    case "purgeorphanedfacts":
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            "Execute Data Cache action to purge orphaned facts.",
                            "itgendci215");

                        try
                        {
                            // DataCachePurgeOrphanedDatasets performs the purge with the backing
                            // provider. The next step replaces its returned status with
                            // Successful, so only an exception marks this case as failed.
                            actionRepositorySqlResultStatus =
                                dataCacheProvider.DataCachePurgeOrphanedDatasets(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    backingDatabaseProvider);

                            actionRepositorySqlResultStatus =
                                ActionResultStatus.Successful;
                        }
                        catch (Exception ex)
                        {
                            actionRepositorySqlResultStatus =
                                ActionResultStatus.Error;

                            actionException = ex;
                        }

                        break;

                    default:
                        // The message carries the unknown category; the outer catch still attaches
                        // the action's context before rethrowing.
                        throw
                            new
                                DraritixSystemException(
                                    owner,
                                    executionOptions,
                                    "itgendch508",
                                    $"Unsupported action category '{CategoryOfDmlTriggerAction}'.");
                }

                // A failure is either an exception caught by a case or a status that
                // IsSuccessState rejects. A case can also fail through its status alone, for
                // example when PassthroughSqlAction reports a non-success status in the
                // sqlstatement case.
                if (actionException != null || !actionRepositorySqlResultStatus.IsSuccessState())
                {
                    // With IgnoreErrors the failure is only traced, along with the exception text
                    // when there is one, and the method returns normally.
                    if (IgnoreErrors)
                    {
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"Action failed: {actionRepositorySqlResultStatus}, but is acceptable.",
                            "itgendci333");

                        if (actionException != null)
                        {
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                $"Exception: {actionException}.",
                                "itgendci334");
                        }
                    }
                    else
                    {
                        // Builds the message in a fixed order. With status Error, category
                        // sqlstatement, Parameter1 'x' and Comment 'c', it reads "Execution of
                        // repository SQL action failed (Error): sqlstatement, x. Comment: c". The
                        // Parameter1 and comment parts are left out when they are empty.
                        StringBuilder                sbError =
                            new StringBuilder(128);

                        sbError.Append("Execution of repository SQL action failed");
                        sbError.Append(" (");
                        sbError.Append(actionRepositorySqlResultStatus.ToString());
                        sbError.Append(")");
                        sbError.Append(": ");
                        sbError.Append(this.CategoryOfDmlTriggerAction);

                        if (!string.IsNullOrEmpty(Parameter1))
                        {
                            sbError.Append(", ");
                            sbError.Append(this.Parameter1);
                        }

                        sbError.Append(".");

                        if (!string.IsNullOrEmpty(Comment))
                        {
                            sbError.Append(" Comment: ");
                            sbError.Append(this.Comment);
                        }

                        // With a caught exception, the code comes from its GetMessageCode, called
                        // with itgendci353. A failure by status alone has no exception and falls
                        // back to itgendci354.
                        string innerMessageCode =
                            actionException?.GetMessageCode(
                                owner,
                                executionOptions,
                                "itgendci353")
                            ?? "itgendci354";

                        // The caught exception, possibly null, becomes the inner exception, so its
                        // stack and details survive the wrap.
                        throw
                          new
                              DraritixSystemException(
                                  owner,
                                  executionOptions,
                                  "itgendch545",
                                  sbError.ToString(),
                                  null,
                                  null,
                                  innerMessageCode,
                                  actionException);
                    }
                }
            }
            catch (Exception ex)
            {
                // Every exception from the body reaches this catch, including the wrap above, the
                // parameter checks, the default case and the trace calls. The action's settings
                // are attached under fixed keys through AddOrKeepUntyped, so the caller can tell
                // which action failed and how it was configured.
                ex.Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-data-cache-repository-action-category",
                    this.CategoryOfDmlTriggerAction);

                ex.Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-data-cache-repository-action-ignore-error",
                    this.IgnoreErrors);

                ex.Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-data-cache-repository-action-comment",
                    this.Comment);

                ex.Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-data-cache-repository-action-parallelism",
                    this.Parallelism);

                ex.Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-data-cache-repository-action-logging-table",
                    this.LoggingTable);

                ex.Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-data-cache-repository-action-parameter1",
                    this.Parameter1);

                ex.Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-data-cache-repository-action-parameter2",
                    this.Parameter2);

                ex.Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-data-cache-repository-action-parameter3",
                    this.Parameter3);

                // A bare throw rethrows the same exception object and keeps its original stack
                // trace.
                throw;
            }
        }
    }
}
