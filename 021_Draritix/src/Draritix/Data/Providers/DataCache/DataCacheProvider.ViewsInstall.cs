/*
 * Gets the data cache's backing database ready for schema changes on its fact tables, and installs
 * the cache's views. ForceFactsDdl clears the stored hash columns in the table specification and
 * partition metadata. Only on PostgreSQL does it also read every view name recorded in that
 * metadata and drop those views. EnsureViewsInstalled splits the view create statements from
 * DataCacheScripts, groups them by an installation marker and runs the groups one by one; each
 * statement goes through ExecuteViewsGroup, which fills platform macros via MacroReplaceViewCreate
 * and GetMacrosNowAndToday. FetchDataModelVersionFromDatabase sets DataModelVersionInstalled, and
 * user-facing progress goes into the caller's dcEventLogsToProcess queue.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Draritix.Basics;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.DataCache
{
    public partial class DataCacheProvider:
        GenericServiceDataProvider
    {
        /// <summary>
        /// Calls UpdateFieldAnywhere with a null value for three hash columns of the table
        /// specifications and one of the partition table. Then, only when the backing provider's
        /// Name is exactly "PostgreSql", it drops every view named in those two tables. Each view
        /// handled queues one event, and a closing event follows the loop. Any other platform gets
        /// a single trace line and keeps its views. Every database call here goes through
        /// BackingDatabaseProvider.
        /// </summary>
        [Obfuscation(Feature = "renaming",
            Exclude = true)]
        private void ForceFactsDdl(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            ConcurrentQueue<DcEventLog> dcEventLogsToProcess,
            AnsiSqlProviderBase backingDataProvider)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Force facts DDL to be executed.",
                "itgendci024");

            // This specification is fetched once and reused for the three hash columns below. The
            // PostgreSQL branch fetches it again to read view names.
            var tableSpecificationsTable =
                DC791555_GetDcTablesTableSpecification(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    BackingDatabaseProvider);

            // This is clearing the replicator internal and doesn't drop the view.
            UpdateFieldAnywhere(
                owner,
                executionOptions,
                BackingDatabaseProvider,
                tableSpecificationsTable,
                "table_md5",
                null,
                "string",
                sqlExecutionStep);

            // This is clearing the replicator internal and doesn't drop the view.
            UpdateFieldAnywhere(
                owner,
                executionOptions,
                BackingDatabaseProvider,
                tableSpecificationsTable,
                "history_table_md5",
                null,
                "string",
                sqlExecutionStep);

            // This is clearing the replicator internal and doesn't drop the view.
            UpdateFieldAnywhere(
                owner,
                executionOptions,
                BackingDatabaseProvider,
                tableSpecificationsTable,
                "lv_overall_view_md5",
                null,
                "string",
                sqlExecutionStep);

            // The partition table holds the hash of each partition view, cleared just below. Its
            // view names are read separately in the PostgreSQL branch.
            var tablePartitioningNowBucketsTable =
                DC2A2A14_GetDcTablePartitionsTableSpecification(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    BackingDatabaseProvider);

            // This is clearing the replicator internal and doesn't drop the view.
            UpdateFieldAnywhere(
                owner,
                executionOptions,
                BackingDatabaseProvider,
                tablePartitioningNowBucketsTable,
                "lv_ptn_view_md5",
                null,
                "string",
                sqlExecutionStep);

            // Don't drop table_specifications and table_partitioning_now_buckets because that destroys bucket administration.

            // Find all ourselves drop all replicator views.
            if (BackingDatabaseProvider.Name == "PostgreSql")
            {
                // The trace line only marks the start of the branch; nothing is dropped until both
                // metadata tables have been read.
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "Drop Draritix maintained views from database, allowing DDL on facts tables on PostgreSQL.",
                    "itgendci025");

                // Partition view names are added first and overall view names second, so the drop
                // loop follows that order. Duplicates are not removed.
                var viewNamesRemaining = new List<string>();

                // Builds an object definition of the partition table, so that its fields can be
                // turned into a field collection for a direct fetch on the backing provider.
                var tablePartitioningNowBucketsObjectDefinition =
                    DC2A2A14_GetDcTablePartitionsTableSpecification(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            BackingDatabaseProvider)
                        .GetObjectDefinition(
                            owner,
                            executionOptions,
                            true);

                var tablePartitioningNowBucketsFields =
                    tablePartitioningNowBucketsObjectDefinition
                        .GetFields(
                            owner,
                            executionOptions,
                            sqlExecutionStep);

                // The standardized name, not the raw TableName, keys the field collection used by
                // Fetch.
                var tableName0 =
                    GetStandardizedTableNameSafe(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        tablePartitioningNowBucketsObjectDefinition.TableName);

                // CC_METADATA_PRIMARY_KEY_FIELD_NAME is passed as the key field, the same way as
                // for the table specifications fetch further down.
                EntityFieldCollection entityFields0 =
                    new DynamicEntityFieldCollection(
                        owner,
                        executionOptions,
                        tableName0,
                        tablePartitioningNowBucketsFields,
                        CC_METADATA_PRIMARY_KEY_FIELD_NAME);

                // This column definition only serves as the subject of the null test in the filter
                // below.
                var psfPositionLvPtnViewName =
                    tablePartitioningNowBucketsFields
                        .GetDatabaseColumnDefinitionByColumnNameSafe(
                            owner,
                            executionOptions,
                            "lv_ptn_view_name",
                            true);

                // The query carries a single null test on lv_ptn_view_name, so rows are selected
                // by whether they hold a partition view name.
                var storagesQuery = new QueryObject();

                storagesQuery.AddFilter(
                    owner,
                    executionOptions,
                    new SimpleFilter(
                        owner,
                        executionOptions,
                        psfPositionLvPtnViewName,
                        CompareOperator.IsNull, false
                    ));

                // Only the status and the data set are used; the third tuple item is discarded.
                var (getStatusTables, tablesResults, _) = BackingDatabaseProvider
                    .Fetch(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        entityFields0,
                        storagesQuery,
                        null,
                        false,
                        false,
                        0,
                        false);

                // A failed fetch aborts before any view is dropped, so the database is left
                // without partial drops from this branch.
                if (!getStatusTables.IsSuccessState())
                {
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgendch795",
                        $"Could not retrieve table partition views due to status '{getStatusTables}'.");
                }

                // The position is taken from the result's own field list, not from the definition,
                // because the row arrays are indexed by result position.
                var viewNameTablesPosition =
                    tablesResults.Fields
                        .GetPositionByColumnNameSafe(
                            owner,
                            executionOptions,
                            "lv_ptn_view_name");

                // Each value is cast straight to string, so a non-string value in that column
                // would throw here, before any view is dropped.
                viewNamesRemaining.AddRange(
                    tablesResults.Data.Select(
                        dp => (string)dp[viewNameTablesPosition]));

                // Repeats the same read as above for the table specifications, this time
                // collecting lv_overall_view_name.
                var tableSpecificationsObjectDefinition =
                    DC791555_GetDcTablesTableSpecification(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            BackingDatabaseProvider)
                        .GetObjectDefinition(
                            owner,
                            executionOptions,
                            true);

                var tableSpecificationsFields =
                    tableSpecificationsObjectDefinition
                        .GetFields(
                            owner,
                            executionOptions,
                            sqlExecutionStep);

                // As for the partition table, the standardized name keys the field collection.
                var tableName1 =
                    GetStandardizedTableNameSafe(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        tableSpecificationsObjectDefinition.TableName);

                EntityFieldCollection entityFields1 =
                    new DynamicEntityFieldCollection(
                        owner,
                        executionOptions,
                        tableName1,
                        tableSpecificationsFields,
                        CC_METADATA_PRIMARY_KEY_FIELD_NAME);

                // This is the filter column for the overall views, mirroring the partition view
                // lookup above.
                var psfPositionLvOverallViewName =
                    tableSpecificationsFields
                        .GetDatabaseColumnDefinitionByColumnNameSafe(
                            owner,
                            executionOptions,
                            "lv_overall_view_name",
                            true);

                var viewSpecsQuery = new QueryObject();

                viewSpecsQuery.AddFilter(
                    owner,
                    executionOptions,
                    new SimpleFilter(
                        owner,
                        executionOptions,
                        psfPositionLvOverallViewName,
                        CompareOperator.IsNull, false
                    ));

                // This fetch happens after the partition view names are collected. If it fails,
                // those names are not used.
                var (getStatusViewSpecs, viewSpecsResults, _) =
                    BackingDatabaseProvider
                        .Fetch(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            entityFields1,
                            viewSpecsQuery,
                            null,
                            false,
                            false,
                            0,
                            false);

                // As with the first fetch, a failure here stops the method before the drop loop
                // starts.
                if (!getStatusViewSpecs.IsSuccessState())
                {
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgendch796",
                        $"Could not retrieve table partition views; status '{getStatusViewSpecs}'.");
                }

                // This is the overall view column's position in this result, looked up separately
                // from the partition result.
                var viewNameViewSpecsPosition =
                    viewSpecsResults.Fields
                        .GetPositionByColumnNameSafe(
                            owner,
                            executionOptions,
                            "lv_overall_view_name");

                // Overall view names are appended after the partition view names.
                viewNamesRemaining.AddRange(
                    viewSpecsResults.Data.Select(
                        dp => (string)dp[viewNameViewSpecsPosition]));

                // Counts views whose drop was attempted. It is incremented before
                // EnsureViewDropped, so it includes a view whose drop throws. Example: if the
                // third of five views fails, done-cnt is 3, error-cnt is 1 and all-cnt is 5.
                var viewDropCount = 0;
                // Counts failed drops; it is stored on each caught exception as error-cnt.
                var viewDropError = 0;
                // Failed drops are gathered here and passed to
                // ErrorConstants.ThrowOneOrMoreExceptions.
                var exceptions = new List<Exception>();

                foreach (var viewName in viewNamesRemaining)
                {
                    try
                    {
                        // The event is built and queued before the drop runs, so it is also
                        // present for a view whose drop then throws.
                        DcEventLog dcEventLog = new DcEventLog(
                            owner,
                            executionOptions,
                            "itgendci217",
                            Draritix.Basics.Helpers.Translations
                                .GetTranslationOfKey(
                                    owner,
                                    executionOptions,
                                    "fenladex_sql_dci217_user_message_par1")
                                .FormatSafe(viewName));

                        // The queue is shared with the caller, which processes the events; this
                        // method only adds to it.
                        dcEventLogsToProcess.Enqueue(dcEventLog);

                        viewDropCount++;

                        // Drops the view by name alone; both leading arguments are null.
                        BackingDatabaseProvider
                            .EnsureViewDropped(
                                owner,
                                executionOptions,
                                null,
                                null,
                                viewName,
                                sqlExecutionStep);
                    }
                    catch (Exception ex)
                    {
                        // Each failure leaves the other counters as they are, so the numbers
                        // attached below show progress at the moment of failure.
                        viewDropError++;

                        // Attaches the failing view name to the exception's Data, so a handler can
                        // tell which drop failed.
                        ex.Data.AddOrKeepUntyped(
                            owner,
                            executionOptions,
                            "draritix-data-cache-force-facts-ddl-view-name",
                            viewName);

                        // Attaches the running error count at the moment of this failure.
                        ex.Data.AddOrKeepUntyped(
                            owner,
                            executionOptions,
                            "draritix-data-cache-force-facts-ddl-error-cnt",
                            viewDropError);

                        // Attaches how many drops had been attempted, including the failing one.
                        ex.Data.AddOrKeepUntyped(
                            owner,
                            executionOptions,
                            "draritix-data-cache-force-facts-ddl-done-cnt",
                            viewDropCount);

                        // Attaches the total number of collected view names, so done-cnt can be
                        // compared against it.
                        ex.Data.AddOrKeepUntyped(
                            owner,
                            executionOptions,
                            "draritix-data-cache-force-facts-ddl-all-cnt",
                            viewNamesRemaining.Count);

                        exceptions.Add(ex);
                    }

                    // This check sits inside the loop, so after the first failed drop the
                    // collected exceptions are thrown and no further views are attempted.
                    if (exceptions.Any())
                    {
                        // The list holds the exceptions caught in this loop, each with its view
                        // name and counters in Data.
                        ErrorConstants
                            .ThrowOneOrMoreExceptions(
                                owner,
                                executionOptions,
                                exceptions);
                    }
                }

                // Reached only if every drop succeeded, since any failure throws from inside the
                // loop.
                DcEventLog finishEventLog = new DcEventLog(
                    owner,
                    executionOptions,
                    "itgendch492",
                    Draritix.Basics.Helpers.Translations
                        .GetTranslationOfKey(
                            owner,
                            executionOptions,
                            "fenladex_sql_dch492_user_message"));

                // The closing event goes into the same shared queue after all the per-view events.
                dcEventLogsToProcess.Enqueue(finishEventLog);
            }
            else
            {
                // Views are kept in place on every platform other than PostgreSQL; only the hash
                // columns cleared above change there.
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Skip drop Draritix maintained views from database; platform {BackingDatabaseProvider.Name} can change table without dropping views.",
                    "itgendci218");
            }
        }

        /// <summary>
        /// Installs all marked view statements. Statements are sorted, grouped by the marker name
        /// and run group by group, each group with up to eight statements in parallel. Statements
        /// without a marker are skipped. After the last group, one event with the number of groups
        /// run is queued into dcEventLogsToProcess.
        /// </summary>
        [Obfuscation(Feature = "renaming",
            Exclude = true)]
        private void EnsureViewsInstalled(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            ConcurrentQueue<DcEventLog> dcEventLogsToProcess)
        {
            // The trace marks the start of installation; per-group start and finish traces follow
            // in the loop.
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Install repository views from views.sql.",
                "itgendci026");

            var backingDataProvider =
                LookupBackingDatabaseProvider(
                    owner,
                    executionOptions,
                    sqlExecutionStep);

            // Empty statements are dropped and the rest are sorted by their full text with the
            // default string comparer. Grouping below keeps the order in which each key first
            // appears, so this sort decides the order the groups run in.
            IEnumerable<string> statementInViews =
                from statement in SqlUtility.SplitTextInSqlStatements(
                    DataCacheScripts.ReadAllViewCreateStatements(),
                    2)
                where
                    !string.IsNullOrEmpty(statement)
                orderby statement
                select statement;

            // Example marker: "draritix-data-cache-installation-group-10 transactional tx start"
            // gives group "10" with Transactional true. Adding "not" before "tx" gives
            // Transactional false. Without "." matching newlines, the whole marker must sit on one
            // line. Statements with no marker get a null group and are left out entirely.
            var groupedStatementInViews =
                from statement in statementInViews
                let groupMatcher =
                    Regex.Match(
                        statement,
                        @"draritix-data-cache-installation-group-([^\s]*)(\s+.*?transactional\s+(not\s+)?tx)?\s+start",
                        RegexOptions.IgnoreCase |
                        RegexOptions.Multiline)
                select new
                {
                    // Capture 1 may be empty: a marker written as "installation-group- start"
                    // gives GroupName "" rather than null. That statement is then kept, and
                    // ExecuteViewsGroup rejects it with "Missing group name" unless its errors are
                    // ignored.
                    GroupName = !groupMatcher.Success
                        ? null
                        : groupMatcher.Groups[1].Value,
                    Statement = statement,
                    Transactional =
                        RegexOptions.RightToLeft switch
                        {
                            _ when groupMatcher.Success && groupMatcher.Groups.Count > 3 && groupMatcher.Groups[3].Success =>
                                false,
                            _ when groupMatcher.Success && groupMatcher.Groups.Count > 2 && groupMatcher.Groups[2].Success =>
                                true,
                            _ =>
                                false
                        }
                }
                into viewStatement
                where viewStatement.GroupName != null
                group viewStatement by viewStatement.GroupName;

            var counter = 0;

            // Each group is one step of this loop, so groups are taken one at a time in the sorted
            // order.
            foreach (var step in groupedStatementInViews)
            {
                // Both branches give 8, so at most eight statements of one group run at once on
                // any workstation.
                var numberOfConcurrentThreads =
                    LicenseUtility.RunsOnDraritixDevelopmentWorkstation(owner, executionOptions)
                        ? 8
                        : 8;

                // The trace carries the group key and the parallelism limit of this step.
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Execute view installation step '{step.Key}' with at most {numberOfConcurrentThreads:N0} substeps running in parallel.",
                    "itgendci027");

                // Each lambda call receives one statement record, despite the parameter name. Its
                // Transactional flag is inverted into ignoreErrors. A statement marked
                // "transactional not tx", or a marker with no transactional clause at all,
                // therefore has its failures swallowed.
                ParallelUtility.ForEachWithAggregatedExceptions(
                    owner,
                    executionOptions,
                    step,
                    new ParallelOptions { MaxDegreeOfParallelism = numberOfConcurrentThreads },
                    (group, state, i) =>
                    {
                        // Each call runs one statement on its own and shares only the provider and
                        // sqlExecutionStep with the others of its group.
                        ExecuteViewsGroup(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            group.GroupName,
                            !group.Transactional,
                            group.Statement);
                    },
                    false,
                    true,
                    true);

                // This trace is reached once the parallel step has returned for this group.
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Finished view installation step '{step.Key}' with at most {numberOfConcurrentThreads:N0} substeps running in parallel.",
                    "itgendci028");

                // Counts groups, not statements, and feeds the closing event.
                counter++;
            }

            // The closing event reports counter. Example: statements marked with groups "10" and
            // "20" give a count of 2, however many statements each held.
            DcEventLog finishEventLog = new DcEventLog(
                owner,
                executionOptions,
                "itgendci243",
                Draritix.Basics.Helpers.Translations
                    .GetTranslationOfKey(
                        owner,
                        executionOptions,
                        "fenladex_sql_dci243_user_message_par1")
                    .FormatSafe(counter));

            dcEventLogsToProcess.Enqueue(finishEventLog);
        }

        /// <summary>
        /// Runs one view statement: it checks the arguments, fills the macros, runs the statement
        /// as passthrough SQL and counts it. When ignoreErrors is true, any exception, including
        /// the argument checks, is swallowed with no trace. Otherwise the exception gets context in
        /// Data and is raised as a ValidationException.
        /// </summary>
        private void ExecuteViewsGroup(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            string groupName,
            bool ignoreErrors,
            string sqlStatement)
        {
            // Stays null until macro replacement succeeds, so a failure in the checks or in macro
            // lookup records null as the platform SQL.
            string statementToRun = null;

            try
            {
                // The check sits inside the try, so with ignoreErrors true a missing group name is
                // silently skipped as well.
                if (string.IsNullOrEmpty(groupName))
                {
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgendch457",
                        "Missing group name.");
                }

                // Empty statements are already filtered in EnsureViewsInstalled, so this guards
                // other callers.
                if (string.IsNullOrEmpty(sqlStatement))
                {
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgendch458",
                        "Missing SQL statement.");
                }

                // The platform macros are filled in here, before the statement is sent to the
                // database.
                statementToRun = MacroReplaceViewCreate(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    sqlStatement);

                // The group name is passed as a label for the action; the second tuple item is
                // discarded.
                var (actionResultState, _) =
                    BackingDatabaseProvider
                        .PassthroughSqlAction(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            statementToRun,
                            null,
                            $"View group {groupName}");

                // The statistic is raised once the call has returned, whatever its status. A call
                // that throws is not counted.
                IncreaseStatistic(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    "count-backing-ensure-view",
                    1);

                // Turns an unsuccessful status that came without an exception into one, so the
                // catch handles both cases in the same way.
                if (!actionResultState.IsSuccessState())
                {
                    throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgendch136",
                            $"Statement for {ProviderName} in parallel loading group '{groupName}' was not successful, but there was no error either. Status '{actionResultState}'.")
                        ;
                }
            }
            catch (Exception ex)
            {
                // Nothing happens here when ignoreErrors is true: the statement counts as handled
                // and the group goes on.
                if (!ignoreErrors)
                {
                    // Records the group, flag, original SQL and macro-filled SQL, so the exact
                    // statement sent can be rebuilt.
                    ex.Data.AddOrKeepUntyped(
                        owner,
                        executionOptions,
                        "draritix-data-cache-ensure-views-group-group",
                        groupName);

                    ex.Data.AddOrKeepUntyped(
                        owner,
                        executionOptions,
                        "draritix-data-cache-ensure-views-group-ignore",
                        ignoreErrors);

                    ex.Data.AddOrKeepUntyped(
                        owner,
                        executionOptions,
                        "draritix-data-cache-ensure-views-group-sql",
                        sqlStatement);

                    ex.Data.AddOrKeepUntyped(
                        owner,
                        executionOptions,
                        "draritix-data-cache-ensure-views-group-sql-platform",
                        statementToRun);

                    // An existing ValidationException is rethrown with "throw;", keeping its stack
                    // and message instead of wrapping it twice.
                    if (ex is ValidationException)
                    {
                        throw;
                    }

                    // The message gets only a short preview of the original text, cut at 40
                    // characters with "..." and with normalized line endings; the full text stays
                    // in Data.
                    var statement40 =
                        sqlStatement
                            .Truncate(
                                40,
                                "...")
                            .ReplaceLineEndings();

                    // The caught exception becomes the inner exception, so the database error
                    // stays reachable below the translated message.
                    throw new ValidationException(
                        owner,
                        executionOptions,
                        "itgendch372",
                        Draritix.Basics.Helpers.Translations
                            .GetTranslationOfKey(
                                owner,
                                executionOptions,
                                "fenladex_sql_dch372_user_message_par2")
                            .FormatSafe(
                                groupName,
                                statement40),
                        null,
                        null,
                        null,
                        ex);
                }
            }
        }

        /// <summary>
        /// Replaces each "{{name}}" token in the statement with its value for the current backing
        /// platform and returns the new text. string.Replace matches ordinally and
        /// case-sensitively, so "{{Now}}" is left untouched.
        /// </summary>
        private string MacroReplaceViewCreate(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            string sqlStatement)
        {
            // The values are computed again on each call, so the provider lookup happens once per
            // statement.
            var (now,
                nowMin30,
                today,
                todayMin30,
                todayMin1,
                todayMin2,
                todayMin3,
                booleanFalse,
                booleanTrue,
                dropViewPrefix,
                dropIndexPrefix,
                special1,
                special2,
                special3) =
                    GetMacrosNowAndToday(
                        owner,
                        executionOptions,
                        sqlExecutionStep);

            // The view, table and index prefix tokens all get the same value from
            // GetLocalIndexPrefix.
            sqlStatement =
                sqlStatement
                    .Replace("{{viewnameprefix}}",
                        GetLocalIndexPrefix());

            sqlStatement =
                sqlStatement
                    .Replace("{{tablenameprefix}}",
                        GetLocalIndexPrefix());

            sqlStatement =
                sqlStatement
                    .Replace("{{indexnameprefix}}",
                        GetLocalIndexPrefix());

            // The closing braces stop overlap between tokens. "{{now}}" does not occur inside
            // "{{nowmin30}}", and "{{todaymin3}}" does not occur inside "{{todaymin30}}", so the
            // order of these replacements does not change the result.
            sqlStatement =
                sqlStatement
                    .Replace("{{now}}",
                        now);

            sqlStatement =
                sqlStatement
                    .Replace("{{nowmin30}}",
                        nowMin30);

            sqlStatement =
                sqlStatement
                    .Replace("{{today}}",
                        today);

            sqlStatement =
                sqlStatement
                    .Replace("{{todaymin1}}",
                        todayMin1);

            sqlStatement =
                sqlStatement
                    .Replace("{{todaymin2}}",
                        todayMin2);

            sqlStatement =
                sqlStatement
                    .Replace("{{todaymin3}}",
                        todayMin3);

            sqlStatement =
                sqlStatement
                    .Replace("{{todaymin30}}",
                        todayMin30);

            // Needed because PostgreSQL uses true/false literals while the other platforms use
            // 1/0.
            sqlStatement =
                sqlStatement.Replace(
                    "{{booleanfalse}}",
                    booleanFalse);

            sqlStatement =
                sqlStatement
                    .Replace(
                        "{{booleantrue}}",
                        booleanTrue);

            // Lets one script drop views before creating them, with "if exists" where the platform
            // has it.
            sqlStatement =
                sqlStatement
                    .Replace(
                        "{{dropviewprefix}}",
                        dropViewPrefix);

            sqlStatement =
                sqlStatement
                    .Replace(
                        "{{dropindexprefix}}",
                        dropIndexPrefix);

            // Replaced with a date expression from the partition bucket columns; see
            // GetMacrosNowAndToday for the arithmetic.
            sqlStatement =
                sqlStatement
                    .Replace(
                        "{{special1}}",
                        special1);

            sqlStatement =
                sqlStatement
                    .Replace(
                        "{{special2}}",
                        special2);

            sqlStatement =
                sqlStatement
                    .Replace(
                        "{{special3}}",
                        special3);

            // A token not listed above is left as it is in the returned SQL.
            return sqlStatement;
        }

        /// <summary>
        /// Gives the SQL snippet for each macro on the current backing platform, chosen by the
        /// provider's Name. Names outside PostgreSql, SqlServer, Oracle, OracleManaged and MySql
        /// throw. The three special values extend a bucket date by a gap measured between its
        /// dates.
        /// </summary>
        private (
            string now,
            string nowMin30,
            string today,
            string todayMin30,
            string todayMin1,
            string todayMin2,
            string todayMin3,
            string booleanFalse,
            string booleanTrue,
            string dropViewPrefix,
            string dropIndexPrefix,
            string special1,
            string special2,
            string special3)
            GetMacrosNowAndToday(
                GlobalState owner,
                ExecutionOptions executionOptions,
                SqlExecutionStep sqlExecutionStep)
        {
            var backingDataProvider =
                LookupBackingDatabaseProvider(
                    owner,
                    executionOptions,
                    sqlExecutionStep);

            // The match is exact and case-sensitive on Name.
            switch (backingDataProvider.Name)
            {
                // Subtraction uses interval literals, and ::date drops the time part for the today
                // values.
                case "PostgreSql":

                    // Example: date_last_got_ready day 7 and date_becomes_obsolete day 10 give
                    // special1 day 13. With date_becomes_droppable day 12, special2 is 12 + (12 -
                    // 10) = day 14, and special3 adds the 2-day gap twice, giving day 16.
                    return
                    (
                        now: "now()",
                        nowMin30: "now() - interval '30 days'",
                        today: "now()::date",
                        todayMin30: "now()::date - interval '30 days'",
                        todayMin1: "now()::date - interval '1 days'",
                        todayMin2: "now()::date - interval '2 days'",
                        todayMin3: "now()::date - interval '3 days'",
                        booleanFalse: "false",
                        booleanTrue: "true",
                        dropViewPrefix: "drop view if exists",
                        dropIndexPrefix: "drop index if exists",
                        special1: "tpnb.date_becomes_obsolete + (tpnb.date_becomes_obsolete - tpnb.date_last_got_ready)",
                        special2: "tpnb.date_becomes_droppable + (tpnb.date_becomes_droppable - tpnb.date_becomes_obsolete)",
                        special3: "tpnb.date_becomes_droppable + (tpnb.date_becomes_droppable - tpnb.date_becomes_obsolete) + (tpnb.date_becomes_droppable - tpnb.date_becomes_obsolete)"
                    );

                // Subtracting an integer from a datetime subtracts whole days, so "getdate() - 30"
                // is thirty days ago.
                case "SqlServer":

                    // Each special value casts its columns to datetime because SQL Server's + and
                    // - date arithmetic works on datetime but not on datetime2. The result is cast
                    // back to datetime2.
                    return
                    (
                        now: "getdate()",
                        nowMin30: "getdate() - 30",
                        today: "current_timestamp",
                        todayMin30: "current_timestamp - 30",
                        todayMin1: "current_timestamp - 1",
                        todayMin2: "current_timestamp - 2",
                        todayMin3: "current_timestamp - 3",
                        booleanFalse: "0",
                        booleanTrue: "1",
                        dropViewPrefix:
                            backingDataProvider.GetDataBaseVersionNumber1(owner, executionOptions) >= 13
                                ? "drop view if exists"
                                : "drop view",
                        dropIndexPrefix:
                            backingDataProvider.GetDataBaseVersionNumber1(owner, executionOptions) >= 13
                                ? "drop index if exists"
                                : "drop index",
                        special1: "cast(cast(tpnb.date_becomes_obsolete as datetime) + (cast(tpnb.date_becomes_obsolete as datetime) - cast(tpnb.date_last_got_ready as datetime)) as datetime2)",
                        special2: "cast(cast(tpnb.date_becomes_droppable as datetime) + (cast(tpnb.date_becomes_droppable as datetime) - cast(tpnb.date_becomes_obsolete as datetime)) as datetime2)",
                        special3: "cast(cast(tpnb.date_becomes_droppable as datetime) + (cast(tpnb.date_becomes_droppable as datetime) - cast(tpnb.date_becomes_obsolete as datetime)) + (cast(tpnb.date_becomes_droppable as datetime) - cast(tpnb.date_becomes_obsolete as datetime)) as datetime2)"
                    );

                // Both Oracle provider names share these values. Date arithmetic here is in days,
                // and trunc(sysdate) removes the time of day.
                case "Oracle":
                case "OracleManaged":

                    // Oracle gets plain "drop view" and "drop index" with no "if exists" form.
                    return
                    (
                        now: "sysdate",
                        nowMin30: "sysdate - 30",
                        today: "trunc(sysdate)",
                        todayMin30: "trunc(sysdate) - 30",
                        todayMin1: "trunc(sysdate) - 1",
                        todayMin2: "trunc(sysdate) - 2",
                        todayMin3: "trunc(sysdate) - 3",
                        booleanFalse: "0",
                        booleanTrue: "1",
                        dropViewPrefix: "drop view",
                        dropIndexPrefix: "drop index",
                        special1: "tpnb.date_becomes_obsolete + (tpnb.date_becomes_obsolete - tpnb.date_last_got_ready)",
                        special2: "tpnb.date_becomes_droppable + (tpnb.date_becomes_droppable - tpnb.date_becomes_obsolete)",
                        special3: "tpnb.date_becomes_droppable + (tpnb.date_becomes_droppable - tpnb.date_becomes_obsolete) + (tpnb.date_becomes_droppable - tpnb.date_becomes_obsolete)"
                    );

                // MySQL gets "if exists" for views but a plain "drop index".
                case "MySql":

                    return
                    (
                        now: "now()",
                        nowMin30: "now() - 30",
                        today: "curdate()",
                        todayMin30: "curdate() - 30",
                        todayMin1: "curdate() - 1",
                        todayMin2: "curdate() - 2",
                        todayMin3: "curdate() - 3",
                        booleanFalse: "0",
                        booleanTrue: "1",
                        dropViewPrefix: "drop view if exists",
                        dropIndexPrefix: "drop index",
                        special1: "tpnb.date_becomes_obsolete + (tpnb.date_becomes_obsolete - tpnb.date_last_got_ready)",
                        special2: "tpnb.date_becomes_droppable + (tpnb.date_becomes_droppable - tpnb.date_becomes_obsolete)",
                        special3: "tpnb.date_becomes_droppable + (tpnb.date_becomes_droppable - tpnb.date_becomes_obsolete) + (tpnb.date_becomes_droppable - tpnb.date_becomes_obsolete)"
                    );

                // An unsupported platform fails before any macro is replaced, so its statement
                // never reaches the database.
                default:

                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgendch456",
                        $"The backing database provider '{BackingDatabaseProvider.Name}' is not supported.");
            }
        }

        /// <summary>
        /// Reads the settings table and sets DataModelVersionInstalled. Zero rows means version 0,
        /// the repository not being installed. One row gives its data_model_version. More than one
        /// row throws.
        /// </summary>
        private void FetchDataModelVersionFromDatabase(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            AnsiSqlProviderBase dataProvider)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Get version from database.",
                "itgendci029");

            // The versions table specification is read for the provider passed in, not for
            // BackingDatabaseProvider.
            var repoDataSettingsObjectDefinition =
                DC4DB61B_GetDcVersionsTableSpecification(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        dataProvider)
                    .GetObjectDefinition(
                        owner,
                        executionOptions,
                        true);

            // The field collection covers every field of the definition, keyed on
            // CC_METADATA_PRIMARY_KEY_FIELD_NAME.
            EntityFieldCollection entityFieldCollection =
                CreateEntityFieldCollection(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    repoDataSettingsObjectDefinition.TableName,
                    repoDataSettingsObjectDefinition.GetFields(
                        owner,
                        executionOptions,
                        sqlExecutionStep),
                    CC_METADATA_PRIMARY_KEY_FIELD_NAME);

            // An empty query applies no filter, so every row of the settings table is returned and
            // the row count can be checked.
            var queryObject = new QueryObject();

            var (actionResultStatus, outputDataSet, _) =
                dataProvider
                    .Fetch(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        entityFieldCollection,
                        queryObject,
                        null,
                        true, false, 0, false);

            // Counted before the status check, so failed reads are included.
            IncreaseStatistic(
                owner,
                executionOptions,
                sqlExecutionStep,
                "count-metadata-get-version",
                1);

            // A failed fetch throws before DataModelVersionInstalled is touched, so it keeps its
            // earlier value.
            if (!actionResultStatus.IsSuccessState())
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgendch662",
                    $"Could not retrieve the Data Cache settings due to status '{actionResultStatus}'.");
            }

            int repoDataModelVersion;

            // Exactly one row is the installed case; it is read by column position in the result.
            if (outputDataSet.Data.Count == 1)
            {
                var repoDataRow =
                    outputDataSet.Data[0];

                // A null or unconvertible-to-value result gives 0 through GetValueOrDefault, which
                // is the same as not installed.
                repoDataModelVersion =
                    DataUtility.ConvertToInt32(
                            owner,
                            executionOptions,
                            repoDataRow[
                                outputDataSet.Fields
                                    .GetPositionByColumnNameSafe(
                                        owner,
                                        executionOptions,
                                        "data_model_version")])
                        .GetValueOrDefault();

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Data Replicator repository data model version {repoDataModelVersion:N0} is currently installed.",
                    "itgendci030");
            }
            else if (outputDataSet.Data.Count > 1)
            {
                // More than one row is treated as corrupt settings. This throw reuses the error
                // code of the failed-fetch case.
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgendch662",
                    $"There must be exactly one row in the Data Cache settings table instead of {outputDataSet.Data.Count:N0} rows.");
            }
            else
            {
                // With no rows, version 0 marks a database where the repository still has to be
                // installed.
                repoDataModelVersion = 0;

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "Data Replicator repository is currently NOT installed.",
                    "itgendci031");
            }

            // Only reached after one of the two non-throwing branches.
            DataModelVersionInstalled = repoDataModelVersion;
        }

        /// <summary>
        /// Adds one named parameter typed from the matching column's DotnetDataType. When the
        /// column has a positive character limit and the value's string form is longer, the value
        /// is first cut to fit, marked with " (fitted)", and traced.
        /// </summary>
        private void UpdateFieldAnywhere(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            ParameterList parameters,
            DatabaseColumnDefinitionCollection databaseColumns,
            string columnName,
            object value)
        {
            // The lookup result is checked for null just below, and an unknown column name throws.
            DatabaseColumn databaseColumn =
                databaseColumns
                    .GetDatabaseColumnDefinitionByColumnNameUnsafe(
                        owner,
                        executionOptions,
                        columnName,
                        true);

            if (databaseColumn is null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgendch041",
                    $"Didn't find field '{columnName}' in data set.");
            }

            // The limit may be null; a null or zero limit fails the > 0 test, so no length check
            // is made.
            var maximumLengthCharacters =
                databaseColumn.MaximumLengthCharacters;

            if (maximumLengthCharacters > 0)
            {
                // Converted only to measure the length. The original value is kept unless it has
                // to be cut.
                var valueString =
                    DataUtility.ConvertToString(
                        owner,
                        executionOptions,
                        value);

                // A null string gives a null length, which fails the comparison, so null values
                // pass through unchanged.
                if (valueString?.Length > maximumLengthCharacters)
                {
                    // The cut value replaces the original as a string, whatever the value's
                    // original type was.
                    value =
                        valueString
                            .Truncate(
                                maximumLengthCharacters.Value,
                                " (fitted)");

                    // The trace keeps the full original value next to the fitted one.
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Truncated value '{valueString}' of field '{columnName}' to '{value}'.",
                        "itgendci032");
                }
            }

            // The parameter type comes from the column definition, not from the value, so a fitted
            // string still carries the column's declared type.
            parameters.Add(
                owner,
                executionOptions,
                columnName,
                databaseColumn.DotnetDataType,
                value);
        }
    }
}
