/*
 * Purges cached data container fact table partition versions, picking them by their one-letter
 * State and passing them to DropTablePartitionVersions with a label and an optional runtime limit.
 * The states link the public methods: DdlMethodPurgeReadyFactsTables moves versions in 'L', 'D' or
 * 'C' to 'O', and DdlMethodPurgeObsoleteFactsTables later drops the 'O' versions.
 * DdlMethodPurgeDroppableFactsTables drops 'L' and 'D' directly, DdlMethodPurgeAllFactsTables
 * drops every version after purging unknown facts tables, and PurgeTablePartitions drops one
 * partition's 'E' versions that are past RefreshTimeoutSec. Each purge registers a DcEventLog with
 * a translated message, and most call FlushEvents in a finally block. Helpers classify table names
 * by prefix pattern, write data model and SQL engine versions into metadata tables, and look up a
 * cached table through its data container.
 */
#nullable enable
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Draritix.Basics;

namespace Draritix.Data.Providers.DataCache;

public partial class DataCacheProvider : GenericServiceDataProvider
{
    #region Purge

    /// <summary>
    /// Purge obsolete data container fact tables.
    /// </summary>
    /// <param name="owner">Connection used for execution.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">SQL execution step.</param>
    /// <param name="dataContainerIdFilter">Filter data container fact tables by ID, when NULL take all data containers.</param>
    /// <param name="maxRuntimeDatabaseSec">Maximum seconds runtime on the database, NULL for unlimited.</param>
    /// <returns>Number of dropped tables.</returns>
    public Int64 DdlMethodPurgeObsoleteFactsTables(
        GlobalState owner,
        ExecutionOptions? executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        String? dataContainerIdFilter,
        Int32? maxRuntimeDatabaseSec)
    {
        // Runs before the argument check, so a call rejected for a negative limit has still gone
        // through this step.
        EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep);

        // A lifted comparison with null is false, so a null limit (unlimited) passes; only
        // negative values throw, and 0 is handed on unchanged to DropTablePartitionVersions.
        if (maxRuntimeDatabaseSec < 0)
        {
            throw new
                ValidationException(
                    owner,
                    executionOptions,
                    "itgendch731",
                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch731_user_message"));
        }

        // ToArray fixes the container list once, so both the version query below and the counts
        // work on the same set.
        var dataContainers = DataContainersFiltered(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerIdFilter)
            .ToArray();

        // Only versions in State 'O' are candidates, the state that DdlMethodPurgeReadyFactsTables
        // assigns; versions in any other state of the same partitions are left untouched.
        var tablePartitionVersions = dataContainers
            .SelectMany(
                dc =>
                    dc.GetTablePartitions()
                        .SelectMany(
                            tp =>
                                tp.TablePartitionVersions
                                    .Where(
                                        tpv =>
                                            tpv.State == 'O')))
            .ToArray();

        var countAll = tablePartitionVersions.Length;

        // The distinct PtnId values decide whether the event log can name one ptnId.
        var numberDistinctPartitionIds =
            tablePartitionVersions
                .Select(tp => tp.PtnId)
                .Distinct()
                .ToArray();

        // Set only when all candidates share one value: PtnId 7, 7, 7 gives 7, while 7, 7, 9 gives
        // null; no candidates gives an empty array and so null.
        decimal? ptnId = numberDistinctPartitionIds.Length == 1
            ? (decimal?) numberDistinctPartitionIds[0]
            : null;

        // The same one-distinct-value rule as for ptnId, applied to TbeId to fill tlaId.
        var eventLogTlaId = tablePartitionVersions
            .Select(tp => tp.TbeId)
            .Distinct()
            .ToArray();

        decimal? tlaId = eventLogTlaId.Length == 1
            ? (decimal?)eventLogTlaId[0]
            : null;

        // The same rule again for the version Id: objId is non-null only when exactly one distinct
        // Id is among the candidates.
        var objIds = tablePartitionVersions
            .Select(tp => tp.Id)
            .Distinct()
            .ToArray();

        decimal? objId = objIds.Length == 1
            ? (decimal?)objIds[0]
            : null;

        // Traced before branching, so a zero count is traced too.
        DraritixTrace.WriteLine(owner, executionOptions, $"There are {countAll:N0} candidates to consider for purge obsolete facts tables on data container filter '{dataContainerIdFilter}'.", "itgendch969");

        // With no candidates DropTablePartitionVersions is not called at all; ptnId, tlaId and
        // objId are all null here because their arrays are empty, and the method logs itgendch359
        // and returns 0.
        if (countAll == 0)
        {
            var noObsoleteRecord = new DcEventLog(
                owner,
                executionOptions,
                "itgendch359",
                StringifyFormat.FormatSafe(
                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch359_user_message_par1"),
                    dataContainerIdFilter),
                ptnId,
                tlaId,
                null,
                null,
                objId);

            RegisterEventLog(
                owner,
                executionOptions,
                sqlExecutionStep,
                noObsoleteRecord);

            return 0;
        }
        else
        {
            // The Int64 that DropTablePartitionVersions returns is both tested below and returned
            // by this method; the fifth argument is null here, as in the other callers except
            // DdlMethodPurgeDroppableFactsTables.
            var haveRuntimeForAnotherPass =
                DropTablePartitionVersions(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    tablePartitionVersions,
                    null,
                    "purge obsolete",
                    maxRuntimeDatabaseSec);

            // A zero result logs itgendch082 with the filter and candidate count; otherwise
            // itgendch253 is logged with the result first, so 10 candidates and a result of 4
            // format as (4, 10, filter).
            if (haveRuntimeForAnotherPass == 0)
            {
                var notAllPurgedRecord = new DcEventLog(
                    owner,
                    executionOptions,
                    "itgendch082",
                    StringifyFormat.FormatSafe(
                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch082_user_message_par2"),
                        dataContainerIdFilter,
                        countAll),
                    ptnId,
                    tlaId,
                    null,
                    null,
                    objId);

                RegisterEventLog(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    notAllPurgedRecord);
            }
            else
            {
                var notAllPurgedRecord = new DcEventLog(
                    owner,
                    executionOptions,
                    "itgendch253",
                    StringifyFormat.FormatSafe(
                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch253_user_message_par3"),
                        haveRuntimeForAnotherPass, countAll, dataContainerIdFilter),
                    ptnId,
                    tlaId,
                    null,
                    null,
                    objId);

                RegisterEventLog(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    notAllPurgedRecord);
            }

            // Returns the drop result rather than countAll. Unlike the other public purge methods,
            // this one has no finally block and calls FlushEvents nowhere.
            return haveRuntimeForAnotherPass;
        }
    }

    /// <summary>
    /// Drops the failed versions of a single table partition, optionally narrowed to one version Id
    /// by ndpTarget, and returns the value reported by DropTablePartitionVersions.
    /// </summary>
    private Int64 PurgeTablePartitions(
        GlobalState                owner,
        ExecutionOptions?          executionOptions,
        SqlExecutionStep?          sqlExecutionStep,
        DcTablePartition           tablePartition,
        Decimal?                   ndpTarget,
        Boolean                    flushEventLog,
        Int32?                     maxRuntimeDatabaseSec)
    {
        try
        {
            Int64 countdpDropped = 0;

            DcTablePartitionVersion[] tablePartitionVersionsFailed;

            // Both nhc and nhe are held, taken in this order, while the candidate list is built;
            // ToArray runs inside the locks so the lazy Where clauses are evaluated while they are
            // held rather than after release.
            lock (nhc)
            {
                lock (nhe)
                {
                    // A version qualifies when its State is 'E', its RefreshFinishDatetime lies in
                    // the past and more than RefreshTimeoutSec seconds have passed since then:
                    // with a timeout of 600, a finish 900 seconds ago qualifies and one 300
                    // seconds ago does not; future timestamps are excluded by the first
                    // comparison.
                    tablePartitionVersionsFailed =
                        tablePartition
                            .TablePartitionVersions
                            .Where(
                                tpv =>
                                    tpv.State == 'E'
                                    && (tpv.RefreshFinishDatetime < DateTime.UtcNow
                                        && DateTime.UtcNow
                                            .Subtract(tpv.RefreshFinishDatetime)
                                            .TotalSeconds > RefreshTimeoutSec))
                            .Where(
                                tpv =>
                                    ndpTarget == null || tpv.Id == ndpTarget)
                            .ToArray();
                }
            }

            // Dropped under the label "purge failed" with the caller's runtime limit; an empty
            // array still goes through this call.
            countdpDropped +=
                DropTablePartitionVersions(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    tablePartitionVersionsFailed,
                    null,
                    "purge failed",
                    maxRuntimeDatabaseSec);

            // Nothing dropped means only a trace line and no event log record.
            if (countdpDropped == 0)
            {
                DraritixTrace.WriteLine(owner, executionOptions, "Purged no failed table partition versions for table partition '" + tablePartition.Label + "'.", "itgendch970");
            }
            else
            {
                // ndpId depends on how many candidates there were, not on how many were dropped:
                // one candidate gives its Id, two or more give null even if only one was dropped.
                decimal? ndpId = tablePartitionVersionsFailed.Length == 1 ? (decimal?) tablePartitionVersionsFailed[0].Id : null;

                // The record carries the partition's container Id, table Id, partition Id, PtnId
                // and Label, in the positions the DcEventLog constructor takes them.
                RegisterEventLog(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    new DcEventLog(
                        owner,
                        executionOptions,
                        "itgendch254",
                        StringifyFormat.FormatSafe(
                            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch254_user_message_par2"),
                            countdpDropped, tablePartition.Label),
                        tablePartition.Table.DataContainer.Id,
                        tablePartition.Table.Id,
                        ndpId,
                        tablePartition.Id,
                        tablePartition.PtnId,
                        null, null, null, null, null, null, null, null,
                        tablePartition.Label));
            }

            return countdpDropped;
        }
        finally
        {
            // Runs even when the drop throws; flushEventLog is passed through and the last
            // argument is always true.
            FlushEvents(owner, executionOptions, sqlExecutionStep, flushEventLog, true);
        }
    }

    /// <summary>
    /// Purge all data container fact tables, up to the specified time-out.
    /// </summary>
    /// <param name="owner">Connection used for execution.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">SQL execution step.</param>
    /// <param name="dataContainerIdFilter">Filter data container fact tables by ID, when NULL take all data containers.</param>
    /// <param name="flushEventLog">Should the event log be flushed when purging unknown facts tables?</param>
    /// <param name="maxRuntimeDatabaseSec">Maximum seconds runtime on the database, NULL for unlimited.</param>
    /// <returns>Number of dropped facts tables.</returns>
    public Int64 DdlMethodPurgeAllFactsTables(
        GlobalState                        owner,
        ExecutionOptions?                  executionOptions,
        SqlExecutionStep                   sqlExecutionStep,
        String?                            dataContainerIdFilter,
        Boolean                            flushEventLog,
        Int32?                             maxRuntimeDatabaseSec)
    {
        // Same order as the other purge methods: the backing database step first, then the limit
        // check.
        EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep);

        // As elsewhere, null passes and only a negative limit is rejected, before anything is
        // purged.
        if (maxRuntimeDatabaseSec < 0)
        {
            throw new
                ValidationException(
                    owner,
                    executionOptions,
                    "itgendch732",
                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch732_user_message"));
        }

        // Declared outside the try so it can be returned after the finally block has flushed
        // events.
        Int64 countdpDropped = 0;

        try
        {
            // Unknown facts tables are purged first, with the caller's flushEventLog; any result
            // of this call is not added to countdpDropped, so the returned count covers only the
            // versions dropped below.
            DdlMethodPurgeUnknownFactsTables(owner, executionOptions, sqlExecutionStep, flushEventLog);

            // No State filter: every version of every partition of the filtered containers is a
            // candidate.
            var tablePartitionVersions =
                DataContainersFiltered(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    dataContainerIdFilter)
                .SelectMany(
                    dc =>
                        dc.GetTablePartitions()
                            .SelectMany(tp => tp.TablePartitionVersions))
                .ToArray();

            // Dropped under the label "purge all", with a null fifth argument and the caller's
            // runtime limit.
            countdpDropped +=
                DropTablePartitionVersions(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    tablePartitionVersions,
                    null,
                    "purge all",
                    maxRuntimeDatabaseSec);

            // Registered only if the drop did not throw; the flush in the finally block runs
            // either way.
            RegisterEventLog(
                owner,
                executionOptions,
                sqlExecutionStep,
                new DcEventLog(
                    owner,
                    executionOptions,
                    "itgendch130",
                    StringifyFormat.FormatSafe(
                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch130_user_message_par2"),
                        countdpDropped,
                        dataContainerIdFilter)));
        }
        finally
        {
            // Always flushes with true here, whatever flushEventLog was; that parameter reaches
            // only the unknown-tables purge.
            FlushEvents(owner, executionOptions, sqlExecutionStep, true, true);
        }

        return countdpDropped;
    }

    /// <summary>
    /// Purge data container facts tables marked as ready for cleanup.
    /// </summary>
    /// <param name="owner">Connection used for execution.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">SQL execution step.</param>
    /// <param name="dataContainerIdFilter">Filter data container fact tables by ID, when NULL take all data containers.</param>
    /// <returns>Number of table partition versions marked for purge.</returns>
    public Int64 DdlMethodPurgeReadyFactsTables(
        GlobalState            owner,
        ExecutionOptions?      executionOptions,
        SqlExecutionStep?      sqlExecutionStep,
        String                 dataContainerIdFilter)
    {
        // This method takes no runtime limit, so there is no limit check, and it drops nothing
        // itself.
        EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep);

        Int64 countdpMarkedForPurge = 0;

        try
        {
            // The parameter is non-nullable here, but an empty string still selects every
            // container in DataContainersFiltered.
            var dataContainers = DataContainersFiltered(
                owner,
                executionOptions,
                sqlExecutionStep,
                dataContainerIdFilter);

            // Versions in 'L', 'D' or 'C' are collected; ToArray fixes the set before any state is
            // changed in the loop below.
            var tablePartitionVersionsReady =
                dataContainers
                    .SelectMany(
                        dc =>
                            dc.GetTablePartitions()
                                .SelectMany(
                                    tp =>
                                        tp.TablePartitionVersions
                                            .Where(
                                                tpv =>
                                                    tpv.State is 'L' or 'D' or 'C')))
                    .ToArray();

            // Each version is moved to 'O' under code itgendch209 with a null message, which makes
            // it a candidate for DdlMethodPurgeObsoleteFactsTables; for example 3 versions in 'L'
            // and 2 in 'C' give a count of 5.
            foreach (var tablePartitionVersion in tablePartitionVersionsReady)
            {
                var message = (String?)null;

                SetTablePartitionVersionState(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    "itgendch209",
                    message,
                    tablePartitionVersion,
                    'O',
                    null);

                countdpMarkedForPurge++;
            }

            {
                // The braces only scope the variable; the record is registered even when no
                // version was marked, with a count of 0.
                var notAllPurgedRecord = new DcEventLog(
                    owner,
                    executionOptions,
                    "itgendch092",
                    StringifyFormat.FormatSafe(
                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch092_user_message_par2"),
                        countdpMarkedForPurge,
                        dataContainerIdFilter));

                RegisterEventLog(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    notAllPurgedRecord);
            }
        }
        finally
        {
            // Flushes with both flags true, also when a state change throws part-way, in which
            // case the versions already marked stay marked.
            FlushEvents(owner, executionOptions, sqlExecutionStep, true, true);
        }

        return countdpMarkedForPurge;
    }

    /// <summary>
    /// Shared by all four public purge methods to turn the optional container Id into the list of
    /// containers to scan.
    /// </summary>
    private DcDataContainer[] DataContainersFiltered(
        GlobalState        owner,
        ExecutionOptions?  executionOptions,
        SqlExecutionStep?  sqlExecutionStep,
        String?            dataContainerIdFilter)
    {
        // A null or empty filter means every data container. ToArray snapshots dataContainers.Values, so
        // later changes to dataContainers do not affect the caller's loop. A non-empty filter yields exactly
        // one container from MaintainDataContainer.
        return
            !string.IsNullOrEmpty(dataContainerIdFilter)
                ? [
                    MaintainDataContainer(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        dataContainerIdFilter!,
                        true
                    )
                ]
                : this.dataContainers.Values.ToArray();
    }

    /// <summary>
    /// Purge droppable data container fact tables.
    /// </summary>
    /// <param name="owner">Connection used for execution.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">SQL execution step.</param>
    /// <param name="dataContainerIdFilter">Filter data container fact tables by ID, when NULL take all data containers.</param>
    /// <param name="maxRuntimeDatabaseSec">Maximum seconds runtime on the database, NULL for unlimited.</param>
    /// <returns>Number of dropped table partition versions.</returns>
    public Int64 DdlMethodPurgeDroppableFactsTables(
        GlobalState owner,
        ExecutionOptions? executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        String? dataContainerIdFilter,
        Int32? maxRuntimeDatabaseSec)
    {
        // Same order as the other purge methods: the backing database step first, then the limit
        // check.
        EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep);

        // Null passes as unlimited; only a negative limit throws, and nothing is dropped before
        // this check.
        if (maxRuntimeDatabaseSec < 0)
        {
            throw new
                ValidationException(
                    owner,
                    executionOptions,
                    "itgendch730",
                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch730_user_message"));
        }

        Int64 countdpDropped = 0;

        try
        {
            // Only 'L' and 'D' versions are taken; 'C' versions are not dropped here and reach a
            // drop only after DdlMethodPurgeReadyFactsTables moves them to 'O'.
            var tablePartitionVersions =
                DataContainersFiltered(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    dataContainerIdFilter)
                .SelectMany(
                    dc =>
                        dc.GetTablePartitions()
                            .SelectMany(
                                tp =>
                                    tp.TablePartitionVersions
                                        .Where(
                                            tpv =>
                                                tpv.State is 'L' or 'D')))
                .ToArray();

            // The only call in this group that passes a non-null fifth argument, the current UTC
            // time, together with the label "purge droppable".
            countdpDropped +=
                DropTablePartitionVersions(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    tablePartitionVersions,
                    DateTime.UtcNow,
                    "purge droppable",
                    maxRuntimeDatabaseSec);

            // Registered only when the drop returns normally; the count may be 0.
            RegisterEventLog(
                owner,
                executionOptions,
                sqlExecutionStep,
                new DcEventLog(
                    owner,
                    executionOptions,
                    "itgendch083",
                    StringifyFormat.FormatSafe(
                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch083_user_message_par2"),
                        countdpDropped,
                        dataContainerIdFilter)));
        }
        finally
        {
            // Flushes even when the drop throws, with both flags true.
            FlushEvents(owner, executionOptions, sqlExecutionStep, true, true);
        }

        return countdpDropped;
    }

    /// <summary>
    /// Is the specified object definition a partitioned facts table?
    /// </summary>
    /// <param name="obd">Table or view metadata object definition with table name.</param>
    /// <returns>Is the specified object definition a partitioned fact table?</returns>
    private Boolean IsPartitionedFactsTable(ObjectDefinition? obd)
    {
        // A missing definition is simply not a facts table.
        if (obd == null)
        {
            return false;
        }

        var tableName = obd.TableName;

        // A name with the application prefix qualifies only when exactly five more characters
        // follow it: prefix plus "ab123" matches, prefix plus "ab1234" or "ab12" does not.
        if (tableName.StartsWith(ApplicationPrefixFacts))
        {
            if (Regex.IsMatch(tableName, $"^{ApplicationPrefixFacts}.....$"))
            {
                return true;
            }

            // A name that starts with the application prefix but fails the pattern returns false
            // without being tried against the second prefix.
            return false;
        }

        // The second prefix gets the same five-character rule; table_f_facts_table_prefix() is
        // evaluated once for the StartsWith test and again for the pattern.
        if (tableName.StartsWith(table_f_facts_table_prefix()))
        {
            if (Regex.IsMatch(tableName, $"^{table_f_facts_table_prefix()}.....$"))
            {
                return true;
            }

            return false;
        }

        return false;
    }
    
    /// <summary>
    /// Is the specified object definition a partitioned table?
    /// </summary>
    /// <param name="obd">Table or view metadata object definition with table name.</param>
    /// <returns>Is the specified object definition a partitioned table?</returns>
    private Boolean IsPartitionedTable(ObjectDefinition? obd)
    {
        if (obd == null)
        {
            return false;
        }

        var tableName = obd.TableName;
        
        // Matches the application prefix followed by three groups of five characters joined by
        // underscores, such as prefix plus "aaaaa_bbbbb_ccccc"; the pattern's dots also accept
        // underscores inside a group.
        if (tableName.StartsWith(ApplicationPrefixFacts)
        && Regex.IsMatch(tableName, $"^{ApplicationPrefixFacts}....._....._.....$"))
        {
            return true;
        }

        // Falls back to the facts-table rule, so every name IsPartitionedFactsTable accepts counts
        // as a partitioned table too.
        return IsPartitionedFactsTable(obd);
    }

    private void MigrateDataModelVersionPostgreSql(
        GlobalState                                                  owner,
        ExecutionOptions?                                            executionOptions,
        SqlExecutionStep?                                            sqlExecutionStep,
        AnsiSqlProviderBase?                                     sqlProviderGeneric,
        Int32                                                      lastDataModelVersionMigrated)
    {
        // Set before any update runs, so the property keeps the new value even if a later step
        // below throws.
        DataModelVersionInstalled = lastDataModelVersionMigrated;

        // Version thresholds choose the work: 0 changes only the property, 3 updates the versions
        // row with data_model_version alone, 9 also adds the bool parameter and updates the
        // settings row, and 25 or more adds the string parameters to both.
        if (lastDataModelVersionMigrated >= 1)
        {
            var hostnameRecord =
                DC4DB61B_GetDcVersionsTableSpecification(owner, executionOptions, sqlExecutionStep, sqlProviderGeneric);

            var hostnameObjectDefinition =
                hostnameRecord.GetObjectDefinition(owner, executionOptions, true);

            // The field collection is built from the object definition's table name and fields,
            // keyed on CC_METADATA_PRIMARY_KEY_FIELD_NAME, and is the table the update below
            // writes to.
            var tableDefinitionHostname =
                CreateEntityFieldCollection(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    hostnameObjectDefinition!.TableName,
                    hostnameObjectDefinition.GetFields(owner, executionOptions, sqlExecutionStep),
                    CC_METADATA_PRIMARY_KEY_FIELD_NAME);

            var queryObjectHostname =
                new QueryObject();

            var parametersDataModelVersion = new ParameterList();

            // The value written is the version passed in, typed as int32.
            parametersDataModelVersion.Add(owner, executionOptions, "data_model_version", "int32", lastDataModelVersionMigrated);

            var resultSetHostname = (ResultSet?)null;

            // From version 4 the bool parameter is added, after EnsureColumnsAndAddBoolParameter
            // is given the table definition to work on.
            if (lastDataModelVersionMigrated >= 4)
            {
                EnsureColumnsAndAddBoolParameter(owner, executionOptions, sqlExecutionStep, sqlProviderGeneric, tableDefinitionHostname, parametersDataModelVersion, true);
            }

            if (lastDataModelVersionMigrated >= 25)
            {
                // Passes BackingDatabaseProvider as the provider here, not sqlProviderGeneric.
                EnsureColumnsAndAddStringParameter(owner, executionOptions, sqlExecutionStep, BackingDatabaseProvider, tableDefinitionHostname, parametersDataModelVersion, "itgendch742");
            }

            // Item2 of the Update result is read as the number of rows updated.
            var countRecordsUpdated =
                sqlProviderGeneric.Update(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    tableDefinitionHostname,
                    queryObjectHostname,
                    parametersDataModelVersion,
                    resultSetHostname).Item2;

            // Anything but exactly one updated row throws, so both 0 and 2 rows stop the migration
            // before the settings table is touched.
            if (countRecordsUpdated != 1)
            {
                throw new
                    DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgendch689",
                        $"Exactly one row should have updated been instead instead of {countRecordsUpdated:N0}.");
            }
        }

        // From version 9 the current SQL engine version is read and written to the settings table.
        if (lastDataModelVersionMigrated >= 9)
        {
            var sqlEngineVersion = Sql.V1.SqlEngine.GetVersion(owner, executionOptions);

            DraritixTrace.WriteLine(owner, executionOptions, "Update registered SQL engine version to " + sqlEngineVersion + ".", "itgendch971");

            var parentRecord =
                DC8E03CF_GetDcSettingsTableSpecification(owner, executionOptions, sqlExecutionStep, sqlProviderGeneric);

            var parentObjectDefinition =
                parentRecord.GetObjectDefinition(owner, executionOptions, true);

            // Unlike the versions table above, fields with a null Name are filtered out before the
            // collection is built.
            var tableDefinition =
                CreateEntityFieldCollection(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    parentObjectDefinition!.TableName,
                    parentObjectDefinition.GetFields(owner, executionOptions, sqlExecutionStep)
                        .Where(f => f.Name != null),
                    CC_METADATA_PRIMARY_KEY_FIELD_NAME);

            var queryObject =
                new QueryObject();

            var parameters = new ParameterList();

            parameters.Add(owner, executionOptions, "sql_engine_version", "string", sqlEngineVersion);

            var resultSet = (ResultSet?)null;

            // Not gated on version 4 here, since this block only runs from version 9 onward.
            EnsureColumnsAndAddBoolParameter(owner, executionOptions, sqlExecutionStep, sqlProviderGeneric, tableDefinition, parameters, true);

            // From version 25 the string parameter is added through BackingDatabaseProvider, under
            // code itgendch743.
            if (lastDataModelVersionMigrated >= 25)
            {
                EnsureColumnsAndAddStringParameter(owner, executionOptions, sqlExecutionStep, BackingDatabaseProvider, tableDefinition, parameters, "itgendch743");
            }

            var countRecordsUpdated =
                sqlProviderGeneric.Update(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    tableDefinition,
                    queryObject,
                    parameters,
                    resultSet).Item2;

            // Same single-row rule as the versions table; a throw here leaves
            // SqlEngineVersionLastUsed unchanged.
            if (countRecordsUpdated != 1)
            {
                throw new
                    DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgendch690",
                        $"Exactly one row should have updated been instead instead of {countRecordsUpdated:N0}.");
            }

            // Recorded only after the settings row update has succeeded.
            SqlEngineVersionLastUsed = sqlEngineVersion;
        }
    }

    /// <summary>
    /// Ensure the metadata about a specific table is maintained.
    /// </summary>
    /// <param name="owner">Connection used for execution.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">SQL execution step.</param>
    /// <param name="hostname">Data container ID.</param>
    /// <param name="tableProvider">Data source provider of the table.</param>
    /// <param name="tableObjectDefinition">Table metadata object definition.</param>
    /// <param name="tableOrPartitionNotFound">Was the table or partition not found?</param>
    /// <returns>Cached table.</returns>
    private DcTable MaintainTable(
        GlobalState       owner,
        ExecutionOptions? executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        String            hostname,
        IDataProvider   tableProvider,
        ObjectDefinition tableObjectDefinition,
        Boolean           tableOrPartitionNotFound)
    {
        // The checks run in this order, so with several arguments missing, the first failing check
        // decides which exception is thrown.
        if (String.IsNullOrEmpty(hostname))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgendch065", "Missing data container ID.");
        }

        if (tableObjectDefinition == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgendch066", "Missing table.");
        }

        if (tableProvider == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgendch283", "Missing data source provider.");
        }

        // A null constant is passed as the yielded result set to the overload.
        const YieldedResultSet? yieldedResultSet = null;

        // The overload is called with true and the caller's not-found flag; only its out
        // dataContainer is used afterwards, because its return value is overwritten below.
        var dataContainerTable =
            MaintainTable(
                owner,
                executionOptions,
                sqlExecutionStep,
                hostname,
                tableProvider,
                tableObjectDefinition,
                true,
                yieldedResultSet,
                tableOrPartitionNotFound,
                out var dataContainer);

        // The returned table is the one held in the container's Tables dictionary under the
        // definition's full qualified name, not the overload's direct return value.
        if (!dataContainer.Tables.TryGetValue(tableObjectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),
                out dataContainerTable))
        {
            // A name missing from that dictionary throws a ValidationException naming the table,
            // ProviderName and the container Id.
            throw new
                ValidationException(
                    owner,
                    executionOptions,
                    "itgendch067",
                    StringifyFormat.FormatSafe(
                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch067_user_message_par3"),
                        tableObjectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),
                        ProviderName,
                        hostname));
        }

        return dataContainerTable;
    }
    #endregion Purge
}
