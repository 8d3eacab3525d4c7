using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Threading;
using Draritix.Basics;
using static Draritix.Basics.Helpers;

namespace Draritix.Data.Providers.DataCache;

public partial class DataCacheProvider : GenericServiceDataProvider
{
    #region + Supporting rooutines (Internal)
    /// <summary>
    /// Returns the facts currently held for a table partition version as one yielded result set
    /// whose fields are the object definition's fields. The disk copy is used when UseCacheFlag is
    /// set and StoredInCacheFlag is 'Y'. Otherwise the backing database is used when
    /// UseCacheDatabaseFlag is set and StoredInDatabaseFlag is 'Y'. When both sources qualify, disk
    /// wins. When neither qualifies, the method throws.
    /// </summary>
    private YieldedResultSet GetOldData(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager,
        string fullQualifiedName,
        ObjectDefinition objectDefinition,
        DcTable tbe,
        DcTablePartitionVersion currentlyActiveTablePartitionVersion)
    {
        // The manager, definition, table, partition version and name are each checked here, so a
        // null input fails with its own error code instead of later inside the read; owner and
        // sqlExecutionStep are not checked.
        if (manager == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgendch487",
                "Missing connection manager.");
        }

        if (objectDefinition == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgendch488",
                "Missing object definition.");
        }

        if (tbe == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgendch489",
                "Missing table.");
        }

        if (currentlyActiveTablePartitionVersion == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgendch490",
                "Missing currently active table partition version.");
        }

        if (string.IsNullOrEmpty(fullQualifiedName))
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgendch491",
                "Missing table name.");
        }

        // Both objects are validated before their flags, path and FactsTableName are read below.
        currentlyActiveTablePartitionVersion.Validate(owner, executionOptions);
        tbe.Validate(owner, executionOptions);

        // This column collection is used twice: to build the name mapping and to tell the disk
        // reader which columns to expect.
        DatabaseColumnDefinitionCollection dbColumnCollection = objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep);

        ObfuscatedNames fieldNameMapping = CreateObfuscatedColumnNames(owner, executionOptions, sqlExecutionStep, dbColumnCollection, "columns-old-" + objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), 30, "d");

        // The facts table name is only used in the database branch, to choose the fields to fetch.
        string backingDatabaseTableName = tbe.FactsTableName;
                
        AnsiSqlProviderBase cacheAnsiSqlProvider = RequireBackingProvider(owner, executionOptions, sqlExecutionStep);

        ActionResultStatus  tpPtvActionResultStatusFetchOld;
        YieldedResultSet tpPtvResultOldNamesObfuscated;

        // Only 'Y' counts as set for these char flags, so 'y', 'N' or any other value routes to
        // the next branch.
        if (UseCacheFlag
            && currentlyActiveTablePartitionVersion.StoredInCacheFlag == 'Y')
        {
            // The disk branch cannot proceed without a file path, so an empty path throws before
            // any read.
            if (string.IsNullOrEmpty(currentlyActiveTablePartitionVersion.DataFileNamePath))
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgendci430",
                    "Data file name path not set.");
            }

            // The compressed and encrypted flags are turned into booleans by comparing with 'Y',
            // so any other character reads the file as plain.
            ResultSet oldDataFetchResult = ReadFactsFromDisk(
                owner,
                executionOptions,
                sqlExecutionStep,
                currentlyActiveTablePartitionVersion,
                currentlyActiveTablePartitionVersion.DataFileNamePath, dbColumnCollection,
                currentlyActiveTablePartitionVersion.CompressedInCacheFlag == 'Y',
                currentlyActiveTablePartitionVersion.EncryptedInCacheFlag == 'Y');

            // ReadFactsFromDisk returns no status, so Ok is assigned here. In this branch the
            // check below can only fail if the conversion returns null.
            tpPtvActionResultStatusFetchOld = ActionResultStatus.Ok;
            tpPtvResultOldNamesObfuscated = oldDataFetchResult.ToYieldedResultSet(owner, executionOptions, null, null);
        }
        else if (UseCacheDatabaseFlag
                 && currentlyActiveTablePartitionVersion.StoredInDatabaseFlag == 'Y')
        {
            (tpPtvActionResultStatusFetchOld, tpPtvResultOldNamesObfuscated) = cacheAnsiSqlProvider.FetchYieldUnfiltered(
                owner,
                executionOptions,
                sqlExecutionStep,
                GetMetadataRequiredFields(owner, executionOptions, sqlExecutionStep, backingDatabaseTableName));
        }
        else
        {
            // Reached when the matching Use flag is off or the version is not marked as stored for
            // both sources; the label in the message identifies the version.
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgendch641",
                "The table partition version '" + currentlyActiveTablePartitionVersion.Label + "' must be stored in at least one of database or cache and made available for use.");
        }

        // The counter is incremented for either source before the result is checked, so failed
        // reads are counted too.
        IncrementExactCounter(owner, executionOptions, sqlExecutionStep, "count-fetch-old-facts", 1);

        // A failed status and a null result set are both treated as unreadable old data under one
        // error code.
        if (!tpPtvActionResultStatusFetchOld.IsSuccessState()
            || tpPtvResultOldNamesObfuscated == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgendch400",
                $"Could not read old data for table '{fullQualifiedName}'; status '{tpPtvActionResultStatusFetchOld}'.");
        }

        YieldedResultSet result;
            
        // This empty set only supplies the target shape: the definition's fields, fetched again,
        // with no rows. Page size and parallel partition count are copied from the fetched set.
        // The mapper takes its Fields as the output columns.
        YieldedResultSet emptyResultSet = new YieldedResultSet(owner, executionOptions, manager, tpPtvResultOldNamesObfuscated.PageSize, tpPtvResultOldNamesObfuscated.MaximumNumberOfParallelPartitions)
        {
            Fields = objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep),

            Data = []
        };

        // The mapped result is built with the provider's Manager property, not the manager
        // argument; manager only goes into the empty target set.
        result = MapObfuscatedToUnobfuscated(
            owner,
            executionOptions,
            sqlExecutionStep,
            tpPtvResultOldNamesObfuscated,
            emptyResultSet,
            fieldNameMapping,
            fullQualifiedName);              

        // SingleOrDefault needs at most one partition. No partitions gives null and this throws;
        // more than one partition makes LINQ throw InvalidOperationException. So callers always
        // get exactly one non-null partition.
        if (result.Data.SingleOrDefault() == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgendch391",
                "Old data missing.");
        }

        return result;
    }

    #region Cache - day level

    /// <summary>
    /// Stores the oldest encountered event message date for the table partition identified at last event trickle.
    /// </summary>
    private void SetTrickleFirstMessageDate(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        DcTablePartition tablePartition,
        DateTime? dateTrickleFirstMessage)
    {
        // A null partition is rejected before any trace, database or in-memory work.
        if (tablePartition == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgendch382",
                "Table partition missing.");
        }

        string tablePartitionLabel = tablePartition.Label;

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Memorize in database and memory for table partition '{tablePartitionLabel}' that trickle event messages were first received at {dateTrickleFirstMessage}.",
            "itgendch966");

        AnsiSqlProviderBase cacheAnsiSqlProvider = RequireBackingProvider(owner, executionOptions, sqlExecutionStep);

        // The previous value is captured before anything changes. It feeds the trace line, the
        // event log values and the choice between the two event codes below.
        DateTime? currentDateTrickleFirstMessage = tablePartition.DateTrickleFirstMessageUtc;

        // The update fields start from the metadata fields of the table partitions table. The id
        // column and a datetime column named date_trickle_first_message are added, and the
        // returned column objects are reused as the filter key and the parameter name.
        EntityFieldCollection fieldsToUpdate = GetMetadataRequiredFields(owner, executionOptions, sqlExecutionStep, TableName_TablePartitions);
            
        DatabaseColumn keyColumn = fieldsToUpdate.Add(owner, executionOptions, GetTablePartitionIdColumn(owner, executionOptions));
        DatabaseColumn dateTimeColumn = fieldsToUpdate.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "date_trickle_first_message", "datetime"));            

        // The filter is the partition's Id, so a single metadata row is expected to match.
        QueryObject updateCriteria = new QueryObject();
            
        updateCriteria.AddFilter(
            owner,
            executionOptions,
            keyColumn,
            CompareOperator.Equal,
            tablePartition.Id);

        ParameterList updateValues = new ParameterList();

        // The new value may be null, which writes a null date rather than skipping the column.
        updateValues.Add(
            owner,
            executionOptions,
            dateTimeColumn.Name,
            "datetime",
            dateTrickleFirstMessage);

        // Both helpers extend fieldsToUpdate and updateValues, so they run before Update and
        // whatever they add goes into the same statement.
        EnsureColumnsAndAddStringParameter(owner, executionOptions, sqlExecutionStep, cacheAnsiSqlProvider, fieldsToUpdate, updateValues, "itgendch739");
        EnsureColumnsAndAddBoolParameter(owner, executionOptions, sqlExecutionStep, cacheAnsiSqlProvider, fieldsToUpdate, updateValues, true);

        // No dependent data is passed to the row count of the update.
        ResultSet dependentDataForRowCount = null;

        (ActionResultStatus tpPtvActionResultStatusUpdate, long modifiedRows) = cacheAnsiSqlProvider.Update(
            owner,
            executionOptions,
            sqlExecutionStep,
            fieldsToUpdate,
            updateCriteria,
            updateValues,
            dependentDataForRowCount
        );

        // A failed status throws before the in-memory partition is touched, so memory keeps the
        // old value.
        if (!tpPtvActionResultStatusUpdate.IsSuccessState())
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgendch383",
                $"Invalid result status '{tpPtvActionResultStatusUpdate}'.");
        }

        // Exactly one row must change. Zero means no metadata row carries this Id, and more means
        // several do; both throw before memory is updated.
        if (modifiedRows != 1)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgendch688",
                $"The date of the first trickle message should have been updated exactly once instead of {modifiedRows:N0} times.");
        }

        IncrementExactCounter(owner, executionOptions, sqlExecutionStep, "count-metadata-set-date-trickle-first-message", 1);

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Change date trickle first message (UTC) for '{tablePartitionLabel}' from {currentDateTrickleFirstMessage} to {dateTrickleFirstMessage}.",
            "itgendch967");

        // Memory is updated only after the database update succeeded, which keeps the two in step
        // when the update fails.
        tablePartition.DateTrickleFirstMessageUtc = dateTrickleFirstMessage;
            
        // Both values are formatted as fourteen digits from year down to seconds; fractions of a
        // second are dropped and a null date stays null.
        string dateTrickleFirstMessagePreviousYyyyMmDdHhMiSeCcHhMmSsFf = currentDateTrickleFirstMessage?.ToString("yyyyMMddHHmmss");
        string dateTrickleFirstMessageCurrentYyyyMmDdHhMiSeCcHhMmSsFf = dateTrickleFirstMessage?.ToString("yyyyMMddHHmmss");

        // The partition, its table and its data container are validated in turn before their Ids
        // go into the event log.
        tablePartition.Validate(owner, executionOptions);

        DcTable table = tablePartition.Table;
        table.Validate(owner, executionOptions);

        DcDataContainer dataContainer = table.DataContainer;
        dataContainer.Validate(owner, executionOptions);

        // A previous value of null means the date is being set for the first time, logged as
        // itgendch519; any earlier value is logged as a change under itgendch634. Both entries
        // carry the previous and new formatted values.
        if (currentDateTrickleFirstMessage == null)
        {
            DcEventLog newInstanceDcEventLog = new DcEventLog(
                owner, 
                executionOptions, 
                "itgendch519", 
                Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch519_user_message"),
                dataContainer.Id,
                table.Id,
                null,
                tablePartition.Id,
                tablePartition.PtnId,
                DateTime.UtcNow,
                dateTrickleFirstMessagePreviousYyyyMmDdHhMiSeCcHhMmSsFf,
                dateTrickleFirstMessageCurrentYyyyMmDdHhMiSeCcHhMmSsFf,
                null,
                null,
                null,
                null,
                null, 
                null, 
                null, 
                tablePartition.Label);
            
            RegisterEventLog(owner, executionOptions, sqlExecutionStep, newInstanceDcEventLog, false);
        }
        else
        {
            DcEventLog newInstanceDcEventLog = new DcEventLog(
                owner, 
                executionOptions, 
                "itgendch634",
                Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch634_user_message"),
                dataContainer.Id,
                table.Id,
                null,
                tablePartition.Id,
                tablePartition.PtnId,
                DateTime.UtcNow,
                dateTrickleFirstMessagePreviousYyyyMmDdHhMiSeCcHhMmSsFf,
                dateTrickleFirstMessageCurrentYyyyMmDdHhMiSeCcHhMmSsFf,
                null,
                null,
                null,
                null,
                null,
                null,
                null, 
                tablePartition.Label);
            
            RegisterEventLog(owner, executionOptions, sqlExecutionStep, newInstanceDcEventLog, false);
        }
    }

    #endregion

    /// <summary>
    /// Returns the backing provider's call-safe form of a table name. The name is wrapped in an
    /// ObjectSpecification with this provider's CatalogName and SchemaName, and assumeLowerCase is
    /// passed through unchanged.
    /// </summary>
    private string GetSafeTableName(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        string qualifiedName,
        bool assumeLowerCase)
    {
        AnsiSqlProviderBase cacheAnsiSqlProvider = RequireBackingProvider(owner, executionOptions, sqlExecutionStep);

        return cacheAnsiSqlProvider.GetCallSafeTableName(
            owner,
            executionOptions,
            sqlExecutionStep,
            new ObjectSpecification(CatalogName, SchemaName, qualifiedName),
            assumeLowerCase);
    }

    /// <summary>
    /// Returns the backing provider's standardized identifier for the name, qualified with this
    /// provider's CatalogName and SchemaName; sqlExecutionStep is only used to require the backing
    /// provider.
    /// </summary>
    private string GetStandardizedTableName(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        string generalIdentifier)
    {
        AnsiSqlProviderBase cacheAnsiSqlProvider = RequireBackingProvider(owner, executionOptions, sqlExecutionStep);

        return cacheAnsiSqlProvider.GetStandardizedIdentifier(owner, executionOptions, new ObjectSpecification(CatalogName, SchemaName, generalIdentifier));
    }
            
    /// <summary>
    /// Maps the column name and values from being obfuscated for storage in the database backing store to being ready for insertion in the database encoding names back to their original.
    /// </summary>
    private YieldedResultSet MapObfuscatedToUnobfuscated(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        YieldedResultSet oldDataFetchResult,
        YieldedResultSet freshDataFetchResult,
        ObfuscatedNames fieldNameMapping,
        string fullQualifiedName)
    {
        // All four inputs are required; each null or empty one fails with its own error code.
        if (oldDataFetchResult == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgendch650",
                "Missing old data fetch result.");
        }

        if (freshDataFetchResult == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgendch651",
                "Missing fresh data fetch result.");
        }

        if (fieldNameMapping == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgendch652",
                "Missing field name mapping.");
        }

        if (string.IsNullOrEmpty(fullQualifiedName))
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgendch654",
                "Missing fully qualified table name.");
        }

        // The target field count must equal the number of mapping entries. Target fields are taken
        // from freshDataFetchResult.
        int cacheFieldCount = freshDataFetchResult.Fields.Count;
        int mapFieldCount = fieldNameMapping.Count;

        DraritixTrace.WriteLine(owner, executionOptions, $"Map the original {cacheFieldCount:N0} data set column names and values of '{fullQualifiedName}' to the {mapFieldCount:N0} obfuscated column names and values in the backing database table.", "itgendch968");

        // On a count mismatch the error lists the target names the mapping does not know. If the
        // counts differ only because the mapping has extra entries, the list is empty and the
        // message reports zero elements.
        if (cacheFieldCount != mapFieldCount)
        {
            HashSet<string> knownUnobfuscatedNames = new(fieldNameMapping.ToDictionaryUnobfuscatedAsKey(owner, executionOptions)
                .Select(entry => entry.Key));

            string[] unknownColumns = freshDataFetchResult.Fields.Select(element => element.Name)
                .Where(name => !knownUnobfuscatedNames.Contains(name))
                .ToArray();

            string unknownColumnsString = StringifyFormat.JoinNull(", ", unknownColumns);

            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgendch653",
                $"The obfuscation map misses {unknownColumns.Length:N0} elements: {unknownColumnsString}",
                null,
                null,
                fullQualifiedName);
        }

        // Keys are positions in the target fields and values are positions in the fetched fields.
        // Example: target column at position 2 maps to a stored name found at position 5 in the
        // fetched set, giving mapping[2] = 5.
        Dictionary<int, int> mapping = new(cacheFieldCount);

        foreach (DatabaseColumn freshDataFetchField in freshDataFetchResult.Fields)
        {
            string oldMappedName = fieldNameMapping.GetFromUnobfuscated(owner, executionOptions, freshDataFetchField.Name);

            // A target column with no mapped name gets no entry, so every output row leaves that
            // position unset.
            if (string.IsNullOrEmpty(oldMappedName))
            {
                continue;
            }

            int oldDataFetchFieldPosition = oldDataFetchResult.Fields.GetPositionByColumnNameUnchecked(owner, executionOptions, oldMappedName);

            // A negative position means the stored column is absent from the fetched set. It is
            // skipped like an unmapped name instead of failing.
            if (oldDataFetchFieldPosition < 0)
            {
                continue;
            }

            mapping.AddSafe(owner, executionOptions, freshDataFetchField.Position, oldDataFetchFieldPosition);
        }
            
        // The output keeps the fetched set's page size and parallel partition count but takes its
        // fields from the target, so the rows line up with the definition's columns.
        YieldedResultSet result = new(owner, executionOptions, Manager, oldDataFetchResult.PageSize, oldDataFetchResult.MaximumNumberOfParallelPartitions)
        {

            Fields = freshDataFetchResult.Fields
        };

        List<PartitionData> partitions = new(oldDataFetchResult.Data.Length);

        // One pool is fetched once and shared by the conversion of every row in every partition.
        SparseArrayPool pool = executionOptions.GetSparseArrayObjectPool();

        foreach (PartitionData partition in oldDataFetchResult.Data)
        {
            // Each partition gets its own clone of the execution options. The clone is used both
            // for the new partition and for its row copies.
            ExecutionOptions executionOptionsSelection = executionOptions.Clone(owner, executionOptions, nameof(MapObfuscatedToUnobfuscated));

            // The container id, provider abbreviation, partition code and originating provider are
            // copied unchanged; only the rows are rebuilt through the position mapping.
            PartitionData newPartition = new PartitionData(owner, executionOptionsSelection, partition.DataContainerId, partition.ProviderAbbreviation, partition.PartitionCode, partition.OriginatingProvider,
                partition.Data.Select(old => CopyMappedSparseArray(owner, executionOptionsSelection, sqlExecutionStep, pool, old, mapping)));

            partitions.Add(newPartition);
        }

        result.Data = partitions.ToArray();

        return result;
    }

    /// <summary>
    /// Builds a pooled array with the source's capacity and length and fills only the mapped
    /// positions. Example: with mapping {0→3, 1→0}, mapped[0] gets source[3] and mapped[1] gets
    /// source[0]. Positions with no key are not written here.
    /// </summary>
    private SparseArray CopyMappedSparseArray(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        SparseArrayPool sparseArrayPool,
        ISparseArray sparseArray,
        Dictionary<int, int> mapping)
    {
        SparseArray mapped = SparseArray.CreateWithPooling(owner, executionOptions, sparseArray.Capacity, sparseArray.Length, sparseArrayPool);

        foreach (KeyValuePair<int, int> mapSourceToTarget in mapping)
        {
            mapped[mapSourceToTarget.Key] = sparseArray[mapSourceToTarget.Value];
        }

        return mapped;
    }
        
    #endregion

    /// <summary>
    /// Drops every versioned facts table in the backing database whose name is missing from the
    /// metadata listing of facts tables. It logs one event per dropped table plus a summary, and
    /// returns the number dropped.
    /// </summary>
    public long DdlMethodPurgeUnknownFactsTables(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        bool forceFlushEventLogs)
    {
        // The backing database is opened first, because both the metadata fetch and the catalog
        // read below go through it.
        EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep, true, true);

        long purgedCount = 0;

        AnsiSqlProviderBase cacheAnsiSqlProvider = RequireBackingProvider(owner, executionOptions, sqlExecutionStep);

        try
        {
            // An empty QueryObject fetches every row of the facts tables listing; agec is added to
            // the requested fields.
            EntityFieldCollection whatFields = GetMetadataRequiredFields(owner, executionOptions, sqlExecutionStep, TableName_TablePartitionVersions_PartitionVersionProviderOnlyFactsTables);

            whatFields.Add(owner, executionOptions, agec);

            QueryObject whereClause = new QueryObject();

            (ActionResultStatus tpPtvActionResultStatusFetch, ResultSet providerExclusiveFactsTablesResultSet, long totalDatabaseRowCountFetched) =
                cacheAnsiSqlProvider.Fetch(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    whatFields,
                    whereClause,
                    null);

            IncrementExactCounter(owner, executionOptions, sqlExecutionStep, "count-metadata-tables-facts-purge-unknown", 1);

            // A failed status or a null result stops the purge before anything is dropped, so
            // nothing is removed on a failed metadata read.
            if (!tpPtvActionResultStatusFetch.IsSuccessState()
                || providerExclusiveFactsTablesResultSet == null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgendch077",
                    $"Invalid result status '{tpPtvActionResultStatusFetch}'.");
            }

            int facts_table_nameIdx = providerExclusiveFactsTablesResultSet.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "facts_table_name");
            
            // Names are compared later with List.Contains, which uses ordinal, case-sensitive
            // string equality.
            List<string> existingTableNames = providerExclusiveFactsTablesResultSet.Data.Select(row => DataBasicUtility.ConvertToString(owner, executionOptions, row[facts_table_nameIdx])).ToList();

            (ActionResultStatus tpPtvActionResultStatusDatabaseMetadataDependentTablePartitionVersions, DatabaseMetadata databaseCatalog) = cacheAnsiSqlProvider.GetDatabaseMetadata(
                owner,
                executionOptions,
                sqlExecutionStep
            );
                
            IncrementExactCounter(owner, executionOptions, sqlExecutionStep, "count-backing-database-metadata", 1);

            // Without catalog metadata there is nothing to compare against, so a failed read
            // throws; the finally block still flushes events.
            if (!tpPtvActionResultStatusDatabaseMetadataDependentTablePartitionVersions.IsSuccessState()
                || databaseCatalog == null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgendci447",
                    $"Invalid result status '{tpPtvActionResultStatusDatabaseMetadataDependentTablePartitionVersions}'.");
            }

            // Every object across all catalog entries is visited, but only those
            // IsVersionedFactsTableName accepts are candidates. Other tables are never dropped
            // here.
            foreach (ObjectDefinition objectMetadata in databaseCatalog.Values.SelectMany(element => element.Values))
            {
                if (!IsVersionedFactsTableName(objectMetadata))
                {
                    continue;
                }

                string factsTableName = objectMetadata.TableName;

                // A table is dropped only when no metadata row lists its name. Each drop
                // increments the counter, registers its own event and adds one to purgedCount.
                if (!existingTableNames.Contains(factsTableName))
                {
                    string fullQualifiedName = objectMetadata.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

                    cacheAnsiSqlProvider.EnsureTableDropped(
                        owner,
                        executionOptions,
                        objectMetadata.CatalogName,
                        objectMetadata.SchemaName,
                        objectMetadata.TableName,
                        sqlExecutionStep);

                    IncrementExactCounter(owner, executionOptions, sqlExecutionStep, "count-backing-drop-facts-table", 1);
                        
                    DcEventLog newInstanceDcEventLog = new DcEventLog(
                        owner,
                        executionOptions,
                        "itgendch076",
                        StringifyFormat.FormatSafe(Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch076_user_message_par1"), fullQualifiedName),
                        null,
                        null,
                        null,
                        null,
                        null,
                        DateTime.UtcNow,
                        fullQualifiedName);
                        
                    RegisterEventLog(owner, executionOptions, sqlExecutionStep, newInstanceDcEventLog, false);

                    purgedCount++;
                }
            }

            // The summary event is registered even when nothing was dropped, with a count of zero.
            DcEventLog newInstanceDcEventLogComplete = new DcEventLog(
                owner,
                executionOptions,
                "itgendch075",
                StringifyFormat.FormatSafe(Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch075_user_message_par1"), purgedCount));
            
            RegisterEventLog(owner, executionOptions, sqlExecutionStep, newInstanceDcEventLogComplete, false);
        }
        finally
        {
            // Flushing sits in finally, so events registered before an exception are still
            // flushed; forceFlushEventLogs is passed through.
            FlushEvents(owner, executionOptions, sqlExecutionStep, forceFlushEventLogs, true);
        }

        return purgedCount;
    }
        
    #region Tables

    /// <summary>
    /// Returns the versions of every partition of every table in the container, or only those whose
    /// State equals state when one is given. Locks are taken in a fixed order: cacheLock for read,
    /// then containerLock, partitionLock2 and agjs.
    /// </summary>
    public DcTablePartitionVersion[] GetTablePartitionVersions(DcDataContainer dcDataContainer, char? state = null)
    {
        cacheLock.EnterReadLock();

        try
        {
            // ReaderWriterLockSlim is not reentrant.

            lock (containerLock)
            {
                lock (partitionLock2)
                {
                    lock (agjs)
                    {
                        // ToArray runs inside all the locks, so the caller gets a finished array
                        // and enumeration does not continue after the locks are released.
                        return dcDataContainer.Tables.Values
                            .SelectMany(dcTable => dcTable.TablePartitions)
                            .SelectMany(dcTablePartition => dcTablePartition.TablePartitionVersions)
                            .Where(dcTablePartitionVersion => state == null || dcTablePartitionVersion.State == state.GetValueOrDefault())
                            .ToArray();
                    }
                }
            }
        }
        finally
        {
            // The read lock is released in finally, so an exception thrown during enumeration does
            // not leave it held.
            cacheLock.ExitReadLock();
        }
    }

    #endregion

}
