/*
 * Reads the active partition version of a cache table and lays its stored rows out in the table's
 * own column order. It also records when the first trickle message arrived for a table partition,
 * drops leftover fact tables from the backing database, and lists partition versions. GetOldData
 * builds a column-name map and fetches the stored rows from local disk files or from the backing
 * database. It then hands both to the remapping method, which builds a position dictionary and has
 * RepositionSparseArray copy each row cell by cell. The purge method compares the backing
 * database's tables against the facts table names recorded in metadata. GetTablePartitionVersions
 * reads the in-memory model under a reader lock plus three monitor locks.
 */
using Draritix.Basics;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Dynamic;
using System.Linq;
using System.Security.Cryptography;

namespace Draritix.Data.Providers.DataCache;

/// <summary>
/// Trickle cache based generic database provider for general data access, data management cache and schema management.
/// </summary>
public partial class DataCacheProvider
    : GenericServiceDataProvider
{
    /// <summary>
    /// Localized Trickle engine business logic: Gets data from the old (current active) table partition.
    /// </summary>
    /// <param name="owner">Owner and caretaker of the provider execution.</param>
    /// <param name="executionOptions">Optional settings to influence the execution scenario.</param>
    /// <param name="sqlExecutionStep">SQL execution step for the outside world.</param>
    /// <param name="manager">Connection manager for either local or source providers.</param>
    /// <param name="fullQualifiedName">Fully qualifies name in the source data container.</param>
    /// <param name="objectDefinition">Metadata object to discover.</param>
    /// <param name="tbe">Cache table.</param>
    /// <param name="currentlyActiveTablePartitionVersion">Table version to get data from.</param>
    /// <returns>Sorted reader on success, otherwise an exception.</returns>
    [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true)]
    private YieldedResultSet GetOldData(
        GlobalState owner, ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IProviderManager? manager,
        string fullQualifiedName, ObjectDefinition? objectDefinition,
        DcTable tbe, DcTablePartitionVersion currentlyActiveTablePartitionVersion)
    {
        // Every input is checked before any map is built or any data is read, so each missing
        // argument fails with its own error code; an empty fullQualifiedName counts as missing,
        // just like null.
        if (manager == null)
        {
            throw new DraritixSystemException(
                owner, executionOptions,
                "itgendch487",
                "Missing connection manager.");
        }

        if (objectDefinition == null)
        {
            throw new DraritixSystemException(
                owner, executionOptions,
                "itgendch488",
                "Missing object definition.");
        }

        if (tbe == null)
        {
            throw new DraritixSystemException(
                owner, executionOptions,
                "itgendch489",
                "Missing table.");
        }

        if (currentlyActiveTablePartitionVersion == null)
        {
            throw new DraritixSystemException(
                owner, executionOptions,
                "itgendch490",
                "Missing currently active table partition version.");
        }

        if (string.IsNullOrEmpty(fullQualifiedName))
        {
            throw new DraritixSystemException(
                owner, executionOptions,
                "itgendch491",
                "Missing table name.");
        }

        #region Old fact data from best source.

        // Builds the map between the object definition's field names and the column names used in
        // the stored facts. The key string is "columns-old-" followed by the object's full name.
        // The remapping step at the end uses this map to turn stored columns back into field
        // positions.
        ObfuscatedNames fieldObfuscationMap = CreateObfuscatedColumnNames(
            owner, executionOptions,
            sqlExecutionStep,
            objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep),
            "columns-old-" + objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),
            30,
            "d");

        // Only the database branch below reads from this table; the disk branch reads the
        // version's own data file path instead.
        string factsTableName = tbe.FactsTableName;

        #region Old data.

        // Filter not needed as there is only one partition.
        var filter = new QueryObject();
        filter.AddFilter(
            owner, executionOptions,
            new DatabaseColumn(owner, executionOptions,
                WantedFactDcTpnColumnName(),
                "decimal"), CompareOperator.Equals,
            currentlyActiveTablePartitionVersion.Id);

        ActionResultStatus oldDataFetchStatus;
        YieldedResultSet oldDataFecth;

        // The source is chosen in order. Local disk files are used when the on-disk switch is on
        // and the version is flagged 'Y' for stored in cache. Otherwise the backing database is
        // used when its switch is on and the version is flagged 'Y' for stored in database. Any
        // flag value other than upper-case 'Y' counts as not stored.
        if (BetaUseFactsOnDisk
            && currentlyActiveTablePartitionVersion.StoredInCacheFlag == 'Y')
        {
            // The version's compressed and encrypted flags are each passed as true only when they
            // hold 'Y', so the file is read according to how this version is flagged.
            ResultSet cachedDataFetchResult = ReadFactsFromDisk(
                owner, executionOptions,
                sqlExecutionStep,
                currentlyActiveTablePartitionVersion, currentlyActiveTablePartitionVersion.DataFileNamePath,
                null,
                currentlyActiveTablePartitionVersion.CompressedInCacheFlag == 'Y', currentlyActiveTablePartitionVersion.EncryptedInCacheFlag == 'Y');

            // ReadFactsFromDisk returns no status, so success is set directly; the status check
            // further down can therefore only reject a result from the database branch.
            oldDataFetchStatus = ActionResultStatus.Successful;
            // Converting to the yielded form gives both branches the same result type for the
            // remapping step.
            oldDataFecth = cachedDataFetchResult.ToYieldedResultSet(owner, executionOptions, Manager, this);
        }
        else if (BetaUseFactsInDatabase
            && currentlyActiveTablePartitionVersion.StoredInDatabaseFlag == 'Y')
        {
            // DCH-572: Space after DCH-654, get the old data from the database instead of keeping it in very large stream queue in memory.
            #region Get old data.

            (oldDataFetchStatus, oldDataFecth) =
                BackingDatabaseProvider!.FetchYieldUnfiltered(
                    owner, executionOptions,
                    sqlExecutionStep,
                    CreateEntityFieldCollection(owner, executionOptions, sqlExecutionStep, factsTableName),
                    null, null, false, false, 0, false);

            #endregion

        }
        else
        {
            // Also reached when a version is stored in a place whose feature switch is turned off,
            // not only when both flags are missing.
            throw new DraritixSystemException(
                owner, executionOptions,
                "itgendch641",
                $"The table partition version '{currentlyActiveTablePartitionVersion.Label}' must be stored in at least one of database or cache and made available for use.");
        }

        // Counted once per call and before the status check, so failed database reads are included
        // in this statistic.
        IncreaseStatistic(
            owner, executionOptions,
            sqlExecutionStep,
            "count-fetch-old-facts", 1L);

        // A status outside the success states stops the call here, before any remapping is
        // attempted.
        if (!oldDataFetchStatus.IsSuccessState())
        {
            throw new DraritixSystemException(
                owner, executionOptions,
                "itgendch400",
                $"Could not read old data for table '{fullQualifiedName}'; status '{oldDataFetchStatus}'.");
        }

        #endregion

        #region Data fetcher for columns of both new source and previous backing database fascts table.

        // Empty.
        YieldedResultSet newDataFetchResult = new YieldedResultSet(
            owner, executionOptions,
            manager,
            oldDataFecth.PageSize, oldDataFecth.MaximumNumberOfParallelPartitions)
        {
            Fields = objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep),
            Data = new PartitionData[0]
        };

        #endregion

        // The empty result supplies only the field list in definition order. The remapping takes
        // all rows, page size and parallel partition limit from oldDataFecth and places each value
        // at the matching field position.
        YieldedResultSet tableFetchResult = MapObfuscatedToUnobfuscated(
            owner, executionOptions,
            sqlExecutionStep,
            oldDataFecth, newDataFetchResult,
            fieldObfuscationMap, fullQualifiedName);

        #endregion

        // Exactly one partition is required. SingleOrDefault yields null for zero partitions,
        // which fails the type test and raises this error. For two or more partitions it throws
        // InvalidOperationException instead.
        if (tableFetchResult.Data.SingleOrDefault()
            is not PartitionData)
        {
            throw new DraritixSystemException(
                owner, executionOptions,
                "itgendch391",
                "Old data missing.");
        }

        #region Return result.

        return tableFetchResult;

        #endregion
    }

    /// <summary>
    /// Localized Trickle engine business logic: Memorizes that the first message for this table partition was received at the provided date (UTC).
    /// </summary>
    /// <param name="owner">Owner and caretaker of the provider execution.</param>
    /// <param name="executionOptions">Optional settings to influence the execution scenario.</param>
    /// <param name="sqlExecutionStep">SQL execution step for the outside world.</param>
    /// <param name="tablePartition">Table partition for which to store the date of the first trickle message (UTC).</param>
    /// <param name="dateTrickleFirstMessageUtc">Date and time (UTC) of the first trickle message.</param>
    private void MemorizeTrickleDateFirstMessage(
        GlobalState owner, ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        DcTablePartition tablePartition, DateTime? dateTrickleFirstMessageUtc
    )
    {
        // The label is read with a null-conditional so the trace below can be written before the
        // null check; a null partition traces an empty label and then throws.
        string? tablePartitionLabel = tablePartition?.Label;

        DraritixTrace.WriteLine(
            owner, executionOptions,
            $"Memorize in database and memory for table partition '{tablePartitionLabel}' that trickle event messages were first received at {dateTrickleFirstMessageUtc}.",
            "itgendch966");

        if (tablePartition == null)
        {
            throw new DraritixSystemException(
                owner, executionOptions,
                "itgendch382",
                "Table partition missing.");
        }

        // The previous value is captured before anything changes; it picks which event log entry
        // is written and is shown in the change trace.
        DateTime? oldDateTrickleFirstMessageUtc =
            tablePartition.DateTrickleFirstMessageUtc;

        // The field collection targets the table partitions metadata table with two columns: the
        // primary key, used for the filter, and the date column being set.
        EntityFieldCollection tablePartitionDataFields =
            CreateEntityFieldCollection(
                owner, executionOptions,
                sqlExecutionStep,
                GetTablePartitionsTableName());

        DatabaseColumn ttIdColumn = tablePartitionDataFields.Add(owner, executionOptions, PrimaryColumn(owner, executionOptions));

        DatabaseColumn dateTrickleFirstMessageColumn =
            tablePartitionDataFields.Add(
                owner, executionOptions,
                new DatabaseColumn(owner, executionOptions,
                    "date_trickle_first_message",
                    "datetime"));

        #region Update

        var filter = new QueryObject();

        // Filtering on the primary key equal to the partition Id means a correct update touches
        // exactly one row, which the count check below enforces.
        filter.AddFilter(owner, executionOptions,
            ttIdColumn, CompareOperator.Equals,
            tablePartition.Id);

        var parameters = new ParameterList();

        // The parameter is named after the date column and carries the new value; the argument is
        // nullable, so the value passed here may be null.
        parameters.Add(
            owner, executionOptions,
            dateTrickleFirstMessageColumn.Name,
            "datetime",
            dateTrickleFirstMessageUtc);

        // Both helpers receive the same field collection and parameter list, so anything they add
        // becomes part of the Update below. They must stay between building the date parameter and
        // the Update call.
        EnsureColumnsAndAddStringParameter(
            owner, executionOptions,
            sqlExecutionStep,
            BackingDatabaseProvider,
            tablePartitionDataFields, parameters,
            "itgendch739");

        EnsureColumnsAndAddBoolParameter(
            owner, executionOptions,
            sqlExecutionStep,
            BackingDatabaseProvider,
            tablePartitionDataFields, parameters,
            true);

        (ActionResultStatus status, long recordsAffected) = BackingDatabaseProvider.Update(
            owner, executionOptions,
            sqlExecutionStep,
            tablePartitionDataFields,
            filter,
            parameters, null);

        // Any failing status throws before the in-memory partition is touched.
        if (!status.IsSuccessState())
        {
            throw new DraritixSystemException(
                owner, executionOptions,
                "itgendch383",
                $"Invalid result status '{status}'.");
        }

        // Zero rows means no metadata row has this partition Id, and more than one means the Id
        // matched several rows. Both throw, leaving the in-memory model unchanged.
        if (recordsAffected != 1)
        {
            throw new DraritixSystemException(
                owner, executionOptions,
                "itgendch688",
                $"The date of the first trickle message should have been updated exactly once instead of {recordsAffected:N0} times.");
        }

        IncreaseStatistic(
            owner, executionOptions,
            sqlExecutionStep,
            "count-metadata-set-date-trickle-first-message", 1L);

        #endregion

        #region Change the object model.

        DraritixTrace.WriteLine(
            owner, executionOptions,
            $"Change date trickle first message (UTC) for '{tablePartitionLabel}' from {oldDateTrickleFirstMessageUtc} to {dateTrickleFirstMessageUtc}.",
            "itgendch967");

        // The in-memory partition is changed only after the database update succeeded with one
        // row, so a failed update leaves memory holding the old value.
        tablePartition.DateTrickleFirstMessageUtc = dateTrickleFirstMessageUtc;

        #endregion

        #region Register the activity in the event log.

        // Both values become fourteen-digit strings in yyyyMMddHHmmss form (24-hour clock, no
        // separators), or null when absent, for the event log's old and new value slots.
        String? dateTrickleFirstMessageUtcOldString =
            oldDateTrickleFirstMessageUtc == null
                ? null
                : oldDateTrickleFirstMessageUtc.Value.ToString("yyyyMMddHHmmss");

        String? dateTrickleFirstMessageUtcNewString =
            dateTrickleFirstMessageUtc == null
                ? null
                : dateTrickleFirstMessageUtc.Value.ToString("yyyyMMddHHmmss");

        // Setting the date for the first time logs event itgendch519, and replacing an existing
        // date logs itgendch634. Both entries carry the container, table and partition ids, the
        // partition's PtnId and label, and the old and new strings.
        if (oldDateTrickleFirstMessageUtc == null)
        {
            var communicateDateFirstMessage =
                new DcEventLog(
                    owner, executionOptions,
                    "itgendch519",
                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch519_user_message"),
                    tablePartition.Table.DataContainer.Id,
                    tablePartition.Table.Id,
                    null,
                    tablePartition.Id,
                    tablePartition.PtnId,
                    DateTime.UtcNow,
                    dateTrickleFirstMessageUtcOldString,
                    dateTrickleFirstMessageUtcNewString,
                    null, null, null, null, null, null, null,
                    tablePartition.Label);

            RegisterEventLog(
                owner, executionOptions,
                sqlExecutionStep,
                communicateDateFirstMessage,
                false);
        }
        else
        {
            var communicateDateFirstMessage =
                new DcEventLog(
                    owner, executionOptions,
                    "itgendch634",
                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch634_user_message"),
                    tablePartition.Table.DataContainer.Id,
                    tablePartition.Table.Id,
                    null,
                    tablePartition.Id,
                    tablePartition.PtnId,
                    DateTime.UtcNow,
                    dateTrickleFirstMessageUtcOldString,
                    dateTrickleFirstMessageUtcNewString,
                    null, null, null, null, null, null, null,
                    tablePartition.Label);

            // Same registration as the first-time branch; only the event code and message key
            // differ.
            RegisterEventLog(
                owner, executionOptions,
                sqlExecutionStep,
                communicateDateFirstMessage,
                false);
        }

        #endregion
    }

    /// <summary>
    /// Combines the backing catalog and schema names with the given table name and asks the backing
    /// provider for a name usable in calls; isTableCatalogNameSupported is passed through
    /// unchanged.
    /// </summary>
    private string GetAnsiStandardizedTableNameSafe(
        GlobalState owner, ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        string tableName, bool isTableCatalogNameSupported)
    {
        return LookupBackingDatabaseProvider(owner, executionOptions, sqlExecutionStep)
            .GetCallSafeTableName(
                owner, executionOptions,
                sqlExecutionStep,
                new ObjectSpecification(BackingCatalogName, BackingSchemaName, tableName),
                isTableCatalogNameSupported);
    }
    /// <summary>
    /// Gets a standardized table name for the backing provider.
    /// </summary>
    /// <param name="owner">Owner and caretaker of the provider execution.</param>
    /// <param name="executionOptions">Optional settings to influence the execution scenario.</param>
    /// <param name="sqlExecutionStep">SQL execution step for the outside world.</param>
    /// <param name="tableName">Table name - in any notation and casing.</param>
    /// <returns>Identification of the table name for the backing database provider.</returns>
    private string GetStandardizedTableNameSafe(
        GlobalState owner, ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        string tableName)
    {
        // Notation and casing rules come entirely from the backing provider, so the result follows
        // that provider's identifier standard.
        return LookupBackingDatabaseProvider(owner, executionOptions, sqlExecutionStep)
            .GetStandardizedIdentifier(owner, executionOptions, tableName);
    }

    /// <summary>
    /// Lays out rows read under stored column names by the fresh result's field positions. The
    /// fresh result contributes only its field list. The old result contributes all data plus page
    /// size and parallel partition limit.
    /// </summary>
    [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true)]
    private YieldedResultSet MapObfuscatedToUnobfuscated(
        GlobalState owner, ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        YieldedResultSet oldDataFetchResult, YieldedResultSet freshDataFetchResult,
        ObfuscatedNames fieldNameMapping, string fullQualifiedName)
    {
        #region Preconditions.

        // Every input is checked before any dictionary is built; an empty fullQualifiedName counts
        // as missing.
        if (oldDataFetchResult == null)
        {
            throw new DraritixSystemException(
                owner, executionOptions,
                "itgendch650",
                "Missing old data fetch result.");
        }

        if (freshDataFetchResult == null)
        {
            throw new DraritixSystemException(
                owner, executionOptions,
                "itgendch651",
                "Missing fresh data fetch result.");
        }

        if (fieldNameMapping == null)
        {
            throw new DraritixSystemException(
                owner, executionOptions,
                "itgendch652",
                "Missing field name mapping.");
        }

        if (string.IsNullOrEmpty(fullQualifiedName))
        {
            throw new DraritixSystemException(
                owner, executionOptions,
                "itgendch654",
                "Missing fully qualified table name.");
        }

        #endregion

        #region Map data

        // The null-forgiving operators assume Fields is set. The field count must equal the map
        // size, or the call fails just below.
        int totalNumberOfFreshDataFetchResultFields = freshDataFetchResult.Fields!.Count;
        int totalNumberOfObfuscatedFieldNames = fieldNameMapping!.Count;

        DraritixTrace.WriteLine(
            owner, executionOptions,
            $"Map the original {totalNumberOfFreshDataFetchResultFields:N0} data set column names and values of '{fullQualifiedName}' to the {totalNumberOfObfuscatedFieldNames:N0} obfuscated column names and values in the backing database table.",
            "itgendch968");

        // On a count mismatch, the error lists each fresh field name that is not a key in the map.
        // For example, fields id, amount and note against a map holding only id and amount report
        // one element: note.
        if (totalNumberOfFreshDataFetchResultFields != totalNumberOfObfuscatedFieldNames)
        {
            string[] columnsWithoutMapping =
                freshDataFetchResult
                    .Fields
                    .Select(r => r.Name)
                    .Where(
                        obfuscatedColumnName =>
                        {
                            HashSet<string> obfuscatedColumnNames = fieldNameMapping.ToDictionaryUnobfuscatedAsKey(owner, executionOptions)
                                .Select(r => r.Key)
                                .ToHashSet();

                            return !obfuscatedColumnNames.Contains(obfuscatedColumnName);
                        })
                    .ToArray();

            string columnsWithoutMappingJoined = StringifyFormat.JoinNull(", ", columnsWithoutMapping);

            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgendch653",
                $"The obfuscation map misses {columnsWithoutMapping.Length:N0} elements: {columnsWithoutMappingJoined}",
                null,
                null,
                fullQualifiedName);
        }

        // Maps each fresh field position to a column index in the old result. A field whose mapped
        // name is empty gets no entry, and so does a field whose mapped column is absent from the
        // old result. Such fields stay unset in every output row. Example: a field at position 2
        // whose mapped column sits at index 7 gives entry 2→7.
        Dictionary<int, int> translationDictionary = new Dictionary<int, int>(totalNumberOfFreshDataFetchResultFields);

        foreach (var originalColumn in freshDataFetchResult.Fields)
        {
            string? obfuscatedColumnName = fieldNameMapping.GetFromUnobfuscated(owner, executionOptions, originalColumn.Name);

            if (string.IsNullOrEmpty(obfuscatedColumnName))
            {
                continue;
            }

            // The unchecked lookup does not throw here; the test below treats a negative index as
            // not found and skips the field.
            int obfuscatedColumnIndex = oldDataFetchResult.Fields.GetPositionByColumnNameUnchecked(owner, executionOptions, obfuscatedColumnName);

            if (obfuscatedColumnIndex >= 0)
            {
                translationDictionary.AddSafe(
                    owner, executionOptions,
                    originalColumn.Position, obfuscatedColumnIndex);
            }
        }

        #endregion

        #region Transfer the data and properties.

        // The output gets the fresh field list and the old result's page settings, and is built
        // with this provider's Manager property rather than a caller-supplied manager.
        var tableFetchResult =
            new YieldedResultSet(
                owner, executionOptions,
                Manager,
                oldDataFetchResult.PageSize, oldDataFetchResult.MaximumNumberOfParallelPartitions)
            {
                Fields = freshDataFetchResult.Fields
            };

        // One output partition is produced per input partition, in the same order, and each keeps
        // its container id, provider abbreviation, partition code and originating provider.
        var d = new List<PartitionData>(oldDataFetchResult.Data.Length);

        foreach (PartitionData obfuscatedData in oldDataFetchResult.Data)
        {
            #region Map partition data.

            // Each partition gets its own ExecutionOptions derived from the caller's and named
            // after this method; the row projection below captures it.
            var t = new ExecutionOptions(executionOptions, nameof(MapObfuscatedToUnobfuscated));

            // The rows are passed as a LINQ Select, which is deferred: each row is remapped by
            // RepositionSparseArray when the sequence is enumerated, not at this line.
            var partitionData =
                new PartitionData(
                    owner, t,
                    obfuscatedData.DataContainerId,
                    obfuscatedData.ProviderAbbreviation, obfuscatedData.PartitionCode,
                    obfuscatedData.OriginatingProvider,
                    obfuscatedData.Data.Select(r => RepositionSparseArray(owner, t, sqlExecutionStep, r, translationDictionary)));

            d.Add(partitionData);

            #endregion
        }

        // The list is turned into an array so the result holds a fixed Data array like the other
        // results in this class.
        tableFetchResult.Data = d.ToArray();

        #endregion

        return tableFetchResult;
    }

    /// <summary>
    /// Creates a pooled row with the source row's capacity and length, then copies only the cells
    /// listed in the dictionary. With entry 2→7, cell 2 of the new row receives cell 7 of the
    /// stored row. Positions without an entry are left as the new array was created, and every key
    /// must fit within the copied capacity.
    /// </summary>
    private ISparseArray RepositionSparseArray(
        GlobalState owner, ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ISparseArray obfuscatedData, Dictionary<int, int> translationDictionary
    )
    {
        ISparseArray originalDataRow =
            SparseArray.CreateWithPooling(
                owner, executionOptions,
                obfuscatedData.Capacity,
                obfuscatedData.Length, null);

        foreach (KeyValuePair<int, int> columnPosition in translationDictionary)
        {
            originalDataRow[columnPosition.Key] =
                obfuscatedData[columnPosition.Value];
        }

        return originalDataRow;
    }

    /// <summary>
    /// Localized Trickle engine business logic: Purge fact tables not used anymore in the data caching system meta data.
    /// </summary>
    /// <param name="owner">Owner and caretaker of the execution.</param>
    /// <param name="executionOptions">Execution optional settings to influence the execution scenario.</param>
    /// <param name="sqlExecutionStep">SQL execution step for the outside world.</param>
    /// <param name="forceFlushEventLogs">true; event logs flushed independent of size, otherwise false for storage friendly.</param>
    /// <returns>Number of table partitions purged.</returns>
    public long DdlMethodPurgeUnknownFactsTables(
        GlobalState owner, ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        bool forceFlushEventLogs)
    {
        // The backing database is opened before any metadata is read; both flags are passed as
        // true.
        EnsureBackingDatabaseOpened(
            owner, executionOptions,
            sqlExecutionStep,
            true, true);

        // Counts the tables actually dropped; this count is the return value and appears in the
        // closing summary event.
        long result = 0L;
        AnsiSqlProviderBase backingDatabaseAnsiProvider = LookupBackingDatabaseProvider(owner, executionOptions, sqlExecutionStep);

        try
        {
            // Holds the facts table name of every partition version in metadata; any backing table
            // whose name appears here is kept.
            List<string> facts_table_names_other;

            #region Fact table names for all table partition versions in data caching system meta data.

            #region Fields

            EntityFieldCollection tablePartitionSchemaFields =
                CreateEntityFieldCollection(
                    owner, executionOptions,
                    sqlExecutionStep,
                    GetTablePartitionVersionsTableName());

            tablePartitionSchemaFields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "facts_table_name", "string"));

            #endregion

            #region Filter

            // The filter is left empty, so every row of the partition versions table is fetched
            // whatever its state, despite the variable names.
            var fetchIncompleteTablePartitionVersionsFilter = new QueryObject();

            #endregion

            #region Fetch

            (ActionResultStatus incompleteTablePartitionVersionsFetchStatus, ResultSet incompleteTablePartitionVersionsResult, long _) =
                backingDatabaseAnsiProvider.Fetch(
                    owner, executionOptions,
                    sqlExecutionStep,
                    tablePartitionSchemaFields,
                    fetchIncompleteTablePartitionVersionsFilter, null, false, false, 0, false);

            // Counted before the status check, so a failed metadata fetch is included.
            IncreaseStatistic(
                owner, executionOptions,
                sqlExecutionStep,
                "count-metadata-tables-facts-purge-unknown", 1L);

            #endregion

            #region Check if successful.

            if (!incompleteTablePartitionVersionsFetchStatus.IsSuccessState())
            {
                throw new DraritixSystemException(
                    owner, executionOptions,
                    "itgendch077",
                    $"Invalid result status '{incompleteTablePartitionVersionsFetchStatus}'.");
            }

            #endregion

            // The column position is found by name once; each row's value is then converted to a
            // string, and these exact strings are what the drop test compares against.
            int facts_nm_index = incompleteTablePartitionVersionsResult!.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "facts_table_name");

            facts_table_names_other = incompleteTablePartitionVersionsResult!.Data
                .Select(array => array[facts_nm_index]!.ToString()!)
                .ToList();

            #endregion


            // Get database metadata: enumerates all tables and columns.

            #region Enumerate backing database.

            (ActionResultStatus backingSchemaFetchStatus, DatabaseMetadata databaseMetadata) =
                backingDatabaseAnsiProvider.GetDatabaseMetadata(owner, executionOptions, sqlExecutionStep);

            // Counted once per call, after the metadata read returns and before any table is
            // dropped.
            IncreaseStatistic(
                owner, executionOptions,
                sqlExecutionStep,
                "count-backing-database-metadata", 1L);

            #endregion

            // Only tables accepted by IsPartitionedTable become drop
            // candidates; other tables in the backing schema are never touched here.
            var distinctCompleteFactsTablesResult = databaseMetadata.Values
                    .SelectMany(databaseSchema => databaseSchema.ObjectDefinitions)
                    .Where(IsPartitionedTable); /* DCH-611: Do not purge everything in the data caching system schema, just the internal administration fact tables. */

            #region Drop tables not in the list of incomplete fact tables.

            foreach (ObjectDefinition tableSchema in distinctCompleteFactsTablesResult!)
            {
                string tableName = tableSchema.TableName;

                // List.Contains uses ordinal, case-sensitive string equality, so a backing table
                // whose name differs from the metadata entry only in casing is treated as unknown
                // and dropped.
                if(!facts_table_names_other.Contains(tableName))
                {
                    #region Drop table in database.

                    // The table is addressed by the catalog, schema and table names reported by
                    // the database metadata, not by the names stored in the data caching metadata.
                    backingDatabaseAnsiProvider.EnsureTableDropped(
                        owner, executionOptions,
                        tableSchema.CatalogName, tableSchema.SchemaName, tableSchema.TableName,
                        sqlExecutionStep);

                    IncreaseStatistic(
                        owner, executionOptions,
                        sqlExecutionStep,
                        "count-backing-drop-facts-table", 1L);

                    #endregion

                    #region Register communication about drop in event log.

                    // Event itgendch076 carries the dropped table's full name, both in the
                    // translated message and as its value field.
                    DcEventLog communicateDueToStale =
                        new DcEventLog(
                            owner, executionOptions,
                            "itgendch076",
                            StringifyFormat.FormatSafe(
                                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch076_user_message_par1"),
                                tableSchema.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)),
                            null, null, null, null, null,
                            DateTime.UtcNow,
                            tableSchema.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),
                            null, null, null, null, null, null, null, null, null);

                    RegisterEventLog(
                        owner, executionOptions,
                        sqlExecutionStep,
                        communicateDueToStale,
                        false);

                    #endregion

                    // Incremented only after the drop call returned, so a throwing drop is not
                    // counted.
                    result++;
                }
            }

            #endregion

            // The summary event itgendch075 is written even when nothing was dropped, but only if
            // no earlier step threw.
            DcEventLog communicate =
                new DcEventLog(
                    owner, executionOptions,
                    "itgendch075",
                    StringifyFormat.FormatSafe(
                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch075_user_message_par1"),
                        result),
                    null, null, null, null, null,
                    null,
                    null, null, null, null, null, null, null, null, null, null);

            RegisterEventLog(
                owner, executionOptions,
                sqlExecutionStep,
                communicate,
                false);
        }
        finally
        {
            #region Flush event log.

            // Running in finally means events registered so far are flushed even when the purge
            // throws, including per-table drop events from before the failure; forceFlushEventLogs
            // is passed through.
            FlushEvents(
                owner, executionOptions,
                sqlExecutionStep,
                forceFlushEventLogs,
                true);

            #endregion
        }

        return result;
    }

    /// <summary>
    /// Gets all table partition versions for facts and dictionaries which have been completed.
    /// </summary>
    /// <param name="dcDataContainer">Data container for which to retrieve.</param>
    /// <returns>All table partitions.</returns>
    public DcTablePartitionVersion[] GetTablePartitionVersions(DcDataContainer dcDataContainer, char? state = null)
    {
        // The read lock on cacheLock is taken first, then monitor locks on nhd, nhf and nhe in
        // that fixed order. Any other code taking several of these must use the same order, or two
        // threads can deadlock.
        cacheLock.EnterReadLock();

        try
        {
            lock (nhd)
            {
                lock (nhf)
                {
                    lock (nhe)
                    {
                        // ToArray runs while all locks are held, so the caller gets a separate
                        // array rather than a live query over the container's tables. With state
                        // null, every version of every table is returned; otherwise only versions
                        // whose State equals it.
                        return dcDataContainer.Tables.Values
                            .SelectMany(r => r.TablePartitionVersions)
                            .Where(r =>
                                !state.HasValue // DCH-720: Avoid NULL.
                                || r.State == state.Value)
                            .ToArray();
                    }
                }
            }
        }
        finally
        {
            // Released in finally so an exception inside the query cannot leave the read lock held
            // and block writers.
            cacheLock.ExitReadLock();
        }
    }
}
