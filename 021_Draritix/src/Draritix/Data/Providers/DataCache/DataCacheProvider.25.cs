/*
 * Prepares a backing database for changes to facts tables and installs the views that sit on the
 * cache's meta tables. ForceFactsDdl writes null into the *_md5 columns of the table-partition and
 * partition-boundary meta tables. On PostgreSql it also reads the partition and overall view names
 * out of those tables and drops each of those views. EnsureViewsInstalled splits the embedded
 * views script into platform-tagged, grouped statements and runs the groups one after another,
 * with up to eight statements of a group in parallel. ExecuteViewGroup fills each statement's
 * {{...}} placeholders through ReplaceViewPlaceholders, which takes per-platform SQL fragments
 * from GetPlatformTimeExpressions, and then passes the SQL through. Progress is reported by
 * enqueueing DcEventLog entries on the queue the caller supplies.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Draritix.Basics;
using Draritix.Data.Providers.Properties;

namespace Draritix.Data.Providers.DataCache;

/// <summary>Provides database provider functionalities with caching of results.</summary>
public partial class DataCacheProvider : GenericServiceDataProvider
{
    /// <summary>
    /// Force execution of DDL to remove table locks when running DML.
    /// </summary>
    /// <param name="owner">The connection.</param>
    /// <param name="executionOptions">The execution options.</param>
    /// <param name="sqlExecutionStep">The SQL execution step.</param>
    /// <param name="dcEventLogsToProcess">All errors as a queue.</param>
    /// <param name="backingDataProvider">The backing data provider.</param>
    private void ForceFactsDdl(
        GlobalState                                        owner,
        ExecutionOptions                                   executionOptions,
        SqlExecutionStep                                   sqlExecutionStep,
        ConcurrentQueue<DcEventLog>                        dcEventLogsToProcess,
        AnsiSqlProviderBase                                backingDataProvider)
    {
        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Force facts DDL to be executed.",
            "itgendci024");

        // The database provider used below is the one RequireBackingProvider returns, not the
        // backingDataProvider argument.
        var databaseProvider = RequireBackingProvider(owner, executionOptions, sqlExecutionStep);

        //
        // 1. Force DDL to remove locks on meta-tables.
        //
        var tpTable = TablePartitionTable(owner, executionOptions, sqlExecutionStep, databaseProvider);

        // Each *_md5 column of the table-partition meta table is set to null through
        // UpdateFieldAnywhere, with "string" given as the value type.
        UpdateFieldAnywhere(owner, executionOptions, databaseProvider, tpTable, "table_md5", null, "string", sqlExecutionStep);
        UpdateFieldAnywhere(owner, executionOptions, databaseProvider, tpTable, "history_table_md5", null, "string", sqlExecutionStep);
        UpdateFieldAnywhere(owner, executionOptions, databaseProvider, tpTable, "lv_overall_view_md5", null, "string", sqlExecutionStep);

        // The partition-boundary meta table holds the per-partition view hash, which is set to
        // null in the same way.
        var tpnbTable = TablePartitionNumberBoundaryTable(owner, executionOptions, sqlExecutionStep, databaseProvider);

        UpdateFieldAnywhere(owner, executionOptions, databaseProvider, tpnbTable, "lv_ptn_view_md5", null, "string", sqlExecutionStep);

        // Only PostgreSql has its maintained views dropped; every other platform name only gets a
        // trace line in the else branch.
        if (databaseProvider.Name is "PostgreSql")
        {
            DraritixTrace.WriteLine(owner, executionOptions
                , "Drop Draritix maintained views from database, allowing DDL on facts tables on PostgreSQL."
                , "itgendci025");

            //
            // 2. Drop partition views.
            //
            var viewNames = new List<string>();
            {
                // ReSharper disable once PossibleNullReferenceException
                var meta      = TablePartitionNumberBoundaryImplementation(owner, executionOptions, sqlExecutionStep, databaseProvider).GetObjectDefinition(owner, executionOptions, true);
                // The two bare blocks below run the same read against two meta tables, one for
                // partition view names and one for overall view names; the braces let each block
                // reuse the names meta, fields and tableName.
                var fields    = meta.GetFields   (owner, executionOptions, sqlExecutionStep);
                var tableName = GetStandardizedTableName(owner, executionOptions, sqlExecutionStep, meta.TableName);

                // The fetch is described by a dynamic field collection built from the meta
                // definition's fields and standardized table name, so it is not bound to a
                // compiled entity type.
                var entityFieldCollection = new DynamicEntityFieldCollection(owner, executionOptions, tableName, fields, GetOwningDataProvider(owner, executionOptions));
                var filterField           = fields.GetDatabaseColumnDefinitionByColumnNameSafe(owner, executionOptions, "lv_ptn_view_name", true);

                var queryObject         = new QueryObject();
                // The single filter applies CompareOperator.Unequal to the lv_ptn_view_name
                // column, with false as the comparison value.
                var lvPtnViewNameFilter = new SimpleFilter(owner, executionOptions, filterField, CompareOperator.Unequal, false);
                queryObject.AddFilter(owner, executionOptions, lvPtnViewNameFilter);

                // A failed status and a null result set are both treated as fatal below, so no
                // view is dropped unless both reads succeed.
                var (status, resultSet, _) = databaseProvider.Fetch(owner, executionOptions, sqlExecutionStep, entityFieldCollection, queryObject, null, false, false, 0, false);

                if (!status.IsSuccessState() || resultSet == null)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgendch795"
                        , $"Could not retrieve table partition views due to status '{status}'.");
                }

                // The column position is looked up by name in the result set's own fields, so the
                // lookup does not depend on where the meta definition places the column.
                var ordinal = resultSet.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "lv_ptn_view_name");

                // Each row's view-name cell is converted to a string and nulls are dropped, so
                // rows without a view name add nothing to viewNames.
                var recordViewNames =
                    resultSet.Data.Select(bt => DataBasicUtility.ConvertToString(owner, executionOptions, bt[ordinal]))
                        .WhereNotNull();

                viewNames.AddRange(recordViewNames);
            }
            {
                // ReSharper disable once PossibleNullReferenceException
                var meta      = TablePartitionTable(owner, executionOptions, sqlExecutionStep, databaseProvider).GetObjectDefinition(owner, executionOptions, true);
                var fields    = meta.GetFields   (owner, executionOptions, sqlExecutionStep);
                var tableName = GetStandardizedTableName(owner, executionOptions, sqlExecutionStep, meta.TableName);

                // This block repeats the read above against the table-partition meta table, using
                // the lv_overall_view_name column and a separate error code.
                var entityFieldCollection = new DynamicEntityFieldCollection(owner, executionOptions, tableName, fields, GetOwningDataProvider(owner, executionOptions));
                var filterField           = fields.GetDatabaseColumnDefinitionByColumnNameSafe(owner, executionOptions, "lv_overall_view_name", true);

                var queryObject           = new QueryObject();
                var lvOverallViewNameFilter = new SimpleFilter(owner, executionOptions, filterField, CompareOperator.Unequal, false);
                queryObject.AddFilter(owner, executionOptions, lvOverallViewNameFilter);

                var (status, resultSet, _) = databaseProvider.Fetch(owner, executionOptions, sqlExecutionStep, entityFieldCollection, queryObject, null, false, false, 0, false);

                if (!status.IsSuccessState() || resultSet == null)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgendch796"
                        , $"Could not retrieve table partition views; status '{status}'.");
                }

                var ordinal = resultSet.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "lv_overall_view_name");

                var recordViewNames =
                    resultSet.Data.Select(bt => DataBasicUtility.ConvertToString(owner, executionOptions, bt[ordinal]))
                        .WhereNotNull();

                viewNames.AddRange(recordViewNames);
            }

            // viewsDropped, viewsDropFail and the total count are attached to every failing
            // exception, so each error records how far the loop had got when it failed.
            var viewsDropped  = 0;
            var viewsDropFail = 0;
            var dropErrors    = new List<Exception>();

            // A failure on one view does not stop the loop; every name is tried and all failures
            // are thrown together afterwards.
            foreach (var viewName in viewNames)
            {
                try
                {
                    // The per-view event is enqueued and counted before EnsureViewDropped runs, so
                    // a view whose drop throws still appears in the queue and in viewsDropped.
                    var dcEventLog = new DcEventLog(owner, executionOptions, "itgendci217"
                        , StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dci217_user_message_par1"), viewName));

                    dcEventLogsToProcess.Enqueue(dcEventLog);
                    viewsDropped++;

                    // Do not log to catalog as we would be dropping part of the views it currently uses.
                    databaseProvider.EnsureViewDropped(owner, executionOptions, null, null, viewName, sqlExecutionStep);
                }
                catch (Exception e)
                {
                    // Example: with 5 names where the third drop throws, that exception carries
                    // error count 1, done count 3 and all count 5.
                    viewsDropFail++;

                    // The view name and counters are stored in the exception's Data dictionary
                    // under fixed keys, with a false final argument to AddOrKeepUntyped.
                    e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-force-facts-ddl-view-name", viewName, false);
                    e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-force-facts-ddl-error-cnt", viewsDropFail, false);
                    e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-force-facts-ddl-done-cnt", viewsDropped, false); // We do not know if the drop suceeds, so we count it as done.
                    e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-force-facts-ddl-all-cnt", viewNames.Count, false);
                    dropErrors.Add(e);
                }
            }

            // All collected failures are passed to ErrorConstants.ThrowOneOrMoreExceptions after
            // the loop, so the plan evaporation event below is only queued when no drop threw.
            if (dropErrors.Any())
            {
                ErrorConstants.ThrowOneOrMoreExceptions(owner, executionOptions, dropErrors);
            }

            // Force immediate dropping of execution plans waiting for dropped views.
            var dcEventLogPlanEvaporation = new DcEventLog(owner, executionOptions, "itgendch492"
                , Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch492_user_message"));

            // Only this event is queued after the drops; the method performs no other action for
            // the plans itself.
            dcEventLogsToProcess.Enqueue(dcEventLogPlanEvaporation);
        }
        else
        {
            // Platforms other than PostgreSql keep their views; only the md5 columns above have
            // been set to null.
            DraritixTrace.WriteLine(owner, executionOptions
                , $"Skip drop Draritix maintained views from database; platform {databaseProvider.Name} can change table without dropping views."
                , "itgendci218");
        }
    }

    /// <summary>
    /// Ensures all views are installed.
    /// </summary>
    /// <param name="owner">The connection.</param>
    /// <param name="executionOptions">The execution options.</param>
    /// <param name="sqlExecutionStep">The SQL execution step.</param>
    /// <param name="dcEventLogsToProcess">All errors as a queue.</param>
    private void EnsureViewsInstalled(
        GlobalState                                        owner,
        ExecutionOptions                                   executionOptions,
        SqlExecutionStep                                   sqlExecutionStep,
        ConcurrentQueue<DcEventLog>                        dcEventLogsToProcess)
    {
        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Install repository views from views.sql.",
            "itgendci026");

        // The provider name is read inside the statement parser below to filter statements by
        // platform.
        var backingDatabaseProvider = RequireBackingProvider(owner, executionOptions, sqlExecutionStep);

        // Lines whose text starts with "--" are removed after splitting, so a comment block that
        // is its own statement never reaches the parser.
        var statements =
            Resources.data_cache_views
                .SplitTextInSqlStatements()
                .Where(bt => !bt.StartsWith("--"))
                .ToList();

        // Each statement begins with its Platform:Flag:Group: prefix, so this text sort orders by
        // platform, then by ignore flag, then by group. GroupBy then yields groups in the order
        // their first member appears in the sorted list.
        statements.Sort();

        // Example: the text "*:N:010:create view v as select 1" yields Platform "*", IgnoreErrors
        // false, Group "010" and Sql "create view v as select 1". Only the first three colons are
        // used, so colons inside the SQL stay part of Sql.
        var groupedStatements = statements.Select(bt =>
            {
                // A statement with fewer than three colons gets an IndexOf result of -1, which
                // makes one of the Substring calls below throw ArgumentOutOfRangeException.
                var platformDelimiterIdx = bt.IndexOf(':');
                var ignoreErrorDelimIx   = bt.IndexOf(':', platformDelimiterIdx + 1);
                var sqlPrefixIdx         = bt.IndexOf(':', ignoreErrorDelimIx + 1);

                // IgnoreErrors is true only for the exact text "Y"; any other flag, including a
                // lowercase "y", means errors are reported.
                var dc = new
                {
                    Platform     = bt.Substring(0, platformDelimiterIdx)
                  , IgnoreErrors = bt.Substring(platformDelimiterIdx + 1, ignoreErrorDelimIx - platformDelimiterIdx - 1) == "Y"
                  , Group        = bt.Substring(ignoreErrorDelimIx + 1, sqlPrefixIdx - ignoreErrorDelimIx - 1)
                  , Sql          = bt.Substring(sqlPrefixIdx + 1)
                };

                // A "*" platform runs everywhere; any other tag must equal the value agjd maps the
                // provider name to, and a provider name missing from agjd skips every tagged
                // statement.
                if (dc.Platform != "*")
                {
                    // Skip statements not dedicated to underlying platform.
                    if (agjd.TryGetValue(backingDatabaseProvider.Name, out var value))
                    {
                        if (dc.Platform != value)
                        {
                            return null;
                        }
                    }
                    else
                    {
                        return null;
                    }
                }

                return dc;
            })
            .WhereNotNull()
            .GroupBy(bt => bt.Group);

        // count holds the number of groups executed, not the number of statements, and is reported
        // in the final event.
        var count = 0;

        foreach (var groupedStatement in groupedStatements)
        {
            // Within one group at most eight statements run at a time, and the next group starts
            // only after this one's call returns, so a later group can rely on views that an
            // earlier group created.
            var substeps = 8;
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Execute view installation step '{groupedStatement.Key}' with at most {substeps:N0} substeps running in parallel.",
                "itgendci027");

            // Each item is one parsed statement. Errors go through ExecuteViewGroup's own
            // handling, and those it rethrows are gathered by ForEachWithAggregatedExceptions.
            ParallelUtility.ForEachWithAggregatedExceptions(owner, executionOptions, groupedStatement
              , new ParallelOptions { MaxDegreeOfParallelism = substeps }
              , (bt, parallelLoopState, l) =>
                {
                    ExecuteViewGroup(owner, executionOptions, sqlExecutionStep, bt.Group, bt.IgnoreErrors, bt.Sql);
                }
              , false
              , true
              , true
            );

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Finished view installation step '{groupedStatement.Key}' with at most {substeps:N0} substeps running in parallel.",
                "itgendci028");

            count++;
        }

        // The completion event is queued only when every group finished without an exception
        // escaping, and it reports the group count.
        var dcEventLogViewsParallelDone = new DcEventLog(owner, executionOptions, "itgendci243"
            , StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dci243_user_message_par1"), count));

        dcEventLogsToProcess.Enqueue(dcEventLogViewsParallelDone);
    }

    /// <summary>
    /// Executes a single statement of a view group.
    /// </summary>
    /// <param name="owner">The connection.</param>
    /// <param name="executionOptions">The execution options.</param>
    /// <param name="sqlExecutionStep">The SQL execution step.</param>
    /// <param name="group">The name of the view group.</param>
    /// <param name="ignoreErrors">Whether errors are ignored.</param>
    /// <param name="statement">The SQL statement.</param>
    private void ExecuteViewGroup(
        GlobalState                                        owner,
        ExecutionOptions                                   executionOptions,
        SqlExecutionStep                                   sqlExecutionStep,
        string                                             group,
        bool                                               ignoreErrors,
        string                                             statement)
    {
        // sql starts as null so that an error raised before the placeholders are replaced records
        // null under the platform-SQL key in the catch block.
        string sql = null;

        try
        {
            // An empty group or statement is rejected through an exception, so when ignoreErrors
            // is true these checks are swallowed like any other error.
            if (string.IsNullOrEmpty(group))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgendch457",
                    "Missing group name.");
            }

            if (string.IsNullOrEmpty(statement))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgendch458",
                    "Missing SQL statement.");
            }

            var backingDb = RequireBackingProvider(owner, executionOptions, sqlExecutionStep);
            // The placeholders are filled for each statement, so the platform fragments are
            // rebuilt for every statement that runs.
            sql           = ReplaceViewPlaceholders(owner, executionOptions, sqlExecutionStep, statement);

            // The group name goes into the description passed with the SQL; the second tuple
            // element is discarded.
            var (status, _) =
                backingDb.PassthroughSqlAction(owner, executionOptions, sqlExecutionStep, sql, null,
                    $"View group {group}");

            // The step counter is increased once for each statement that reached the database,
            // including statements that return a non-success status below.
            IncrementStep(owner, executionOptions, sqlExecutionStep, "count-backing-ensure-view", 1);

            // A non-success status without an exception is turned into one, so it follows the same
            // ignore or report path as a thrown error.
            if (!status.IsSuccessState())
            {
                throw new DraritixSystemException(owner, executionOptions, "itgendch136"
                    , $"Statement for {ProviderName} in parallel loading group '{group}' was not successful, but there was no error either. Status '{status}'.");
            }
        }
        catch (Exception e)
        {
            // When ignoreErrors is true, every exception, including the validation ones above, is
            // swallowed and the method returns normally.
            if (!ignoreErrors)
            {
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-ensure-views-group-group",
                    group, false);

                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-ensure-views-group-ignore",
                    ignoreErrors, false);

                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-ensure-views-group-sql",
                    statement, false);

                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-ensure-views-group-sql-platform",
                    sql, false);

                // An existing ValidationException is rethrown unchanged after the context keys are
                // added, so it is not wrapped a second time.
                if (e is ValidationException)
                {
                    throw;
                }

                // The summary holds the first 40 characters of the unreplaced statement, truncated
                // with an ellipsis, with line endings turned into spaces so the message stays on
                // one line.
                var sqlSummary =
                    statement
                        .TruncateWithEllipsis(40)
                        .ReplaceLineEndings2(" ");

                // Other exceptions are wrapped as the inner exception of a translated
                // ValidationException that names the group and the SQL summary.
                throw new ValidationException(owner, executionOptions, "itgendch372"
                    , StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch372_user_message_par2"), group, sqlSummary),
                    exceptionToWrap: e
                );
            }
        }
    }

    /// <summary>
    /// Replaces the table and view meta-database references.
    /// </summary>
    /// <param name="owner">The connection.</param>
    /// <param name="executionOptions">The execution options.</param>
    /// <param name="sqlExecutionStep">The SQL execution step.</param>
    /// <param name="sql">The SQL text.</param>
    private string ReplaceViewPlaceholders(
        GlobalState                                        owner,
        ExecutionOptions                                   executionOptions,
        SqlExecutionStep                                   sqlExecutionStep,
        string                                             sql)
    {
        // All fourteen fragments come from one call, and an unsupported provider throws there
        // before any replacement happens.
        GetPlatformTimeExpressions(owner, executionOptions, sqlExecutionStep
             , out var now
             , out var nowMin30
             , out var today
             , out var todayMin30
             , out var todayMin1
             , out var todayMin2
             , out var todayMin3
             , out var booleanFalse
             , out var booleanTrue
             , out var dropViewPrefix
             , out var dropIndexPrefix
             , out var special1
             , out var special2
             , out var special3
            );

        // The three name prefixes come from members of the class, not from the platform switch, so
        // they are the same on every platform.
        sql = sql.Replace("{{viewnameprefix}}", DraritixViewNamePrefix);
        sql = sql.Replace("{{tablenameprefix}}", DraritixTableNamePrefix);
        sql = sql.Replace("{{indexnameprefix}}", DraritixIndexNamePrefix);
        sql = sql.Replace("{{now}}", now);
        sql = sql.Replace("{{nowmin30}}", nowMin30);
        sql = sql.Replace("{{today}}", today);
        // Each placeholder includes its closing braces, so {{todaymin3}} cannot match inside
        // {{todaymin30}}, and the order of these Replace calls does not change the result.
        sql = sql.Replace("{{todaymin1}}", todayMin1);
        sql = sql.Replace("{{todaymin2}}", todayMin2);
        sql = sql.Replace("{{todaymin3}}", todayMin3);
        sql = sql.Replace("{{todaymin30}}", todayMin30);
        sql = sql.Replace("{{booleanfalse}}", booleanFalse);
        sql = sql.Replace("{{booleantrue}}", booleanTrue);
        sql = sql.Replace("{{dropviewprefix}}", dropViewPrefix);
        sql = sql.Replace("{{dropindexprefix}}", dropIndexPrefix);
        // special1 to special3 become the obsolete, droppable and oblivion date expressions built
        // over the tpnb alias, so the view SQL that uses them must name the boundary table tpnb.
        sql = sql.Replace("{{special1}}", special1);
        sql = sql.Replace("{{special2}}", special2);
        sql = sql.Replace("{{special3}}", special3);

        // Placeholders not listed above, and any placeholder in a different case, are returned
        // unchanged, because string.Replace matches text exactly.
        return sql;
    }

    /// <summary>
    /// Gets some SQL differentiators between database implementations.
    /// </summary>
    /// <param name="owner">The connection.</param>
    /// <param name="executionOptions">The execution options.</param>
    /// <param name="sqlExecutionStep">The SQL execution step.</param>
    /// <param name="now">The current timestamp.</param>
    /// <param name="nowMin30">The current timestamp minus 30 days.</param>
    /// <param name="today">Today's date.</param>
    /// <param name="todayMin30">Today's date minus 30 days.</param>
    /// <param name="todayMin1">Today's date minus 1 days.</param>
    /// <param name="todayMin2">Today's date minus 2 days.</param>
    /// <param name="todayMin3">Today's date minus 3 days.</param>
    /// <param name="booleanFalse">The string representation of a false value in a query.</param>
    /// <param name="booleanTrue">The string representation of a true value in a query.</param>
    /// <param name="dropViewPrefix">practical replacement for if exists drop view.</param>
    /// <param name="dropIndexPrefix">practical replacement for if exists drop index.</param>
    /// <param name="special1">The SQL fragment to compute the date the table becomes obsolete.</param>
    /// <param name="special2">The SQL fragment to compute the date the table becomes droppable.</param>
    /// <param name="special3">The SQL fragment to compute the date the oblivion of the table.</param>
    private void GetPlatformTimeExpressions(
        GlobalState                                        owner,
        ExecutionOptions                                   executionOptions,
        SqlExecutionStep                                   sqlExecutionStep
      , out string                                         now
      , out string                                         nowMin30
      , out string                                         today
      , out string                                         todayMin30
      , out string                                         todayMin1
      , out string                                         todayMin2
      , out string                                         todayMin3
      , out string                                         booleanFalse
      , out string                                         booleanTrue
      , out string                                         dropViewPrefix
      , out string                                         dropIndexPrefix
      , out string                                         special1
      , out string                                         special2
      , out string                                         special3
    )
    {
        var backingDatabaseProvider = RequireBackingProvider(owner, executionOptions, sqlExecutionStep);

        // Every case assigns all fourteen out values, and any other name throws, so callers never
        // receive unset fragments.
        switch (backingDatabaseProvider.Name)
        {
            // PostgreSql states day offsets as interval literals and gets today's date by casting
            // now() to date.
            case "PostgreSql":
                now = "now()";
                nowMin30 = "now() - interval '30 days'";
                today = "now()::date";
                todayMin30 = "now()::date - interval '30 days'";
                todayMin1 = "now()::date - interval '1 days'";
                todayMin2 = "now()::date - interval '2 days'";
                todayMin3 = "now()::date - interval '3 days'";
                booleanFalse = "false";
                booleanTrue = "true";
                dropViewPrefix = "drop view if exists";
                dropIndexPrefix = "drop index if exists";
                // Example for special1: last got ready on day 1 and obsolete on day 11 give day 11
                // + (11 - 1) = day 21. special2 adds the obsolete-to-droppable gap once to the
                // droppable date, and special3 adds it twice, so obsolete day 10 and droppable day
                // 15 give day 20 and day 25.
                special1 = "tpnb.date_becomes_obsolete + (tpnb.date_becomes_obsolete - tpnb.date_last_got_ready)";
                special2 = "tpnb.date_becomes_droppable + (tpnb.date_becomes_droppable - tpnb.date_becomes_obsolete)";
                special3 =
                    "tpnb.date_becomes_droppable + (tpnb.date_becomes_droppable - tpnb.date_becomes_obsolete) + (tpnb.date_becomes_droppable - tpnb.date_becomes_obsolete)";
                break;

            // SQL Server subtracts days by taking an integer away from a datetime value, as in
            // getdate() - 30.
            case "SqlServer":
                now = "getdate()";
                nowMin30 = "getdate() - 30";
                today = "current_timestamp";
                todayMin30 = "current_timestamp - 30";
                todayMin1 = "current_timestamp - 1";
                todayMin2 = "current_timestamp - 2";
                todayMin3 = "current_timestamp - 3";
                booleanFalse = "0";
                booleanTrue = "1";
                // The dates are cast to datetime for the arithmetic because datetime supports +
                // and - between values and datetime2 does not; the result is cast back to
                // datetime2.
                special1 =
                    "cast(cast(tpnb.date_becomes_obsolete as datetime) + (cast(tpnb.date_becomes_obsolete as datetime) - cast(tpnb.date_last_got_ready as datetime)) as datetime2)";
                special2 =
                    "cast(cast(tpnb.date_becomes_droppable as datetime) + (cast(tpnb.date_becomes_droppable as datetime) - cast(tpnb.date_becomes_obsolete as datetime)) as datetime2)";
                special3 =
                    "cast(cast(tpnb.date_becomes_droppable as datetime) + (cast(tpnb.date_becomes_droppable as datetime) - cast(tpnb.date_becomes_obsolete as datetime)) + (cast(tpnb.date_becomes_droppable as datetime) - cast(tpnb.date_becomes_obsolete as datetime)) as datetime2)";

                // Only a major version of 13 or higher gets the "if exists" form; older versions
                // get the plain drop statements.
                if (backingDatabaseProvider.GetDataBaseVersionNumber1(owner, executionOptions) >= 13)
                {
                    dropViewPrefix = "drop view if exists";
                    dropIndexPrefix = "drop index if exists";
                }
                else
                {
                    dropViewPrefix = "drop view";
                    dropIndexPrefix = "drop index";
                }

                break;

            // On Oracle, sysdate minus an integer subtracts days, and trunc(sysdate) removes the
            // time of day to give today's date.
            case "OracleManaged":
                now = "sysdate";
                nowMin30 = "sysdate - 30";
                today = "trunc(sysdate)";
                todayMin30 = "trunc(sysdate) - 30";
                todayMin1 = "trunc(sysdate) - 1";
                todayMin2 = "trunc(sysdate) - 2";
                todayMin3 = "trunc(sysdate) - 3";
                booleanFalse = "0";
                booleanTrue = "1";
                dropViewPrefix = "drop view";
                dropIndexPrefix = "drop index";
                special1 = "tpnb.date_becomes_obsolete + (tpnb.date_becomes_obsolete - tpnb.date_last_got_ready)";
                special2 = "tpnb.date_becomes_droppable + (tpnb.date_becomes_droppable - tpnb.date_becomes_obsolete)";
                special3 =
                    "tpnb.date_becomes_droppable + (tpnb.date_becomes_droppable - tpnb.date_becomes_obsolete) + (tpnb.date_becomes_droppable - tpnb.date_becomes_obsolete)";
                break;

            // DB2 spells out the unit, as in current date - 30 days, and uses the special
            // registers current timestamp and current date.
            case "IbmDb2Udb":
                now = "current timestamp";
                nowMin30 = "current timestamp - 30 days";
                today = "current date";
                todayMin30 = "current date - 30 days";
                todayMin1 = "current date - 1 days";
                todayMin2 = "current date - 2 days";
                todayMin3 = "current date - 3 days";
                booleanFalse = "false";
                booleanTrue = "true";
                dropViewPrefix = "drop view";
                dropIndexPrefix = "drop index";
                special1 = "tpnb.date_becomes_obsolete + (tpnb.date_becomes_obsolete - tpnb.date_last_got_ready)";
                special2 = "tpnb.date_becomes_droppable + (tpnb.date_becomes_droppable - tpnb.date_becomes_obsolete)";
                special3 =
                    "tpnb.date_becomes_droppable + (tpnb.date_becomes_droppable - tpnb.date_becomes_obsolete) + (tpnb.date_becomes_droppable - tpnb.date_becomes_obsolete)";
                break;
            
            // This case uses the "if exists" form for views but the plain form for indexes.
            case "MySql":
                now = "now()";
                nowMin30 = "now() - 30";
                today = "curdate()";
                todayMin30 = "curdate() - 30";
                todayMin1 = "curdate() - 1";
                todayMin2 = "curdate() - 2";
                todayMin3 = "curdate() - 3";
                booleanFalse = "0";
                booleanTrue = "1";
                dropViewPrefix = "drop view if exists";
                dropIndexPrefix = "drop index";
                special1 = "tpnb.date_becomes_obsolete + (tpnb.date_becomes_obsolete - tpnb.date_last_got_ready)";
                special2 = "tpnb.date_becomes_droppable + (tpnb.date_becomes_droppable - tpnb.date_becomes_obsolete)";
                special3 =
                    "tpnb.date_becomes_droppable + (tpnb.date_becomes_droppable - tpnb.date_becomes_obsolete) + (tpnb.date_becomes_droppable - tpnb.date_becomes_obsolete)";
                break;
            
            // Any provider name not matched above stops view installation here with a
            // DraritixSystemException naming that provider.
            default:
                throw new DraritixSystemException(owner, executionOptions, "itgendch456"
                    , $"The backing database provider '{backingDatabaseProvider.Name}' is not supported.");
        }
    }
}
