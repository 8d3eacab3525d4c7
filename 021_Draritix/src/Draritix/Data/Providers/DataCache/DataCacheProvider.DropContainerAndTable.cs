/*
 * Removes a whole data container, or one table of it, from a cache whose contents live in a
 * backing SQL database. Each method opens that database, drops the physical facts and history
 * tables, and deletes repository metadata rows in a fixed sequence: table partition versions,
 * table partitions, tables, then (for a container) partitions and the container row itself. It
 * then updates the in-memory dictionaries. While dropping, both methods hold cacheLock in read
 * mode plus two monitors taken in the same order, record a success or failure event, and flush
 * events in a finally block. DropTable first finds the table's owning provider, either by
 * connection alias or by searching providers in preference order.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using system = System;
using Draritix.Basics;

namespace Draritix.Data.Providers.DataCache
{
    /// <summary>
    /// DCPR
    /// </summary>
    public partial class DataCacheProvider : GenericServiceDataProvider
    {
        /// <summary>
        /// Drops a data container.
        /// </summary>
        /// <param name="owner">The owner of this resource; this is used for security.</param>
        /// <param name="executionOptions">Options used on method invocation.</param>
        /// <param name="sqlExecutionStep">The associate SQL execution step; can be used to cancel.</param>
        /// <param name="manager">Manager capable of returning providers.</param>
        /// <param name="dataContainerId">Identifier of the data container.</param>
        /// <returns>Number of records deleted.</returns>
        public long DropDataContainer(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IProviderManager manager,
            string dataContainerId)
        {
            // Runs before the try block, so a failure to open the backing database writes no
            // failure event and never reaches FlushEvents.
            EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep);

            // Rejects the DraretroBasicUtility.DataContainerIdBeforeSet value before any trace, lock
            // or delete runs. This throw is outside the try, so it writes no failure event and is
            // not counted.
            if (dataContainerId == DraretroBasicUtility.DataContainerIdBeforeSet)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgendci240",
                    "The data container has an invalid value '" + dataContainerId + "'.");

            }
            
            // Never changes in this method; it is only handed to FlushEvents in the finally block.
            bool metricExecutionCounted                 = true;
            // All counters start at zero, so if the container is not found or a step throws early,
            // the later counts stay zero. For example, a container whose three tables have two
            // facts names and one history name ends with countDeletedFactsTables 2 and
            // countDeletedHistoryTables 1.
            long countDeletedFactsTables                = 0;
            long countDeletedHistoryTables              = 0;
            long countDeletedTablePartitionVersions     = 0;
            long countDeletedTablePartitions            = 0;
            long countDeletedTables                     = 0;
            long countDeletedPartitions                 = 0;
            long countDeletedDataContainers             = 0;

            // Resolved outside the try, so a lookup failure here is not recorded as a failure
            // event. The same provider is then used for both the physical drops and the metadata
            // deletes below.
            AnsiSqlProviderBase ansiSqlProvider = LookupBackingDatabaseProvider(owner, executionOptions, sqlExecutionStep);

            try
            {
                DraritixTrace.WriteLine(owner, executionOptions, 
                    "Drop data container ID '" + dataContainerId + "'.", 
                    "itgendch994");

                // When this yields null, the whole drop block is skipped: nothing is dropped, no
                // success event is written, and the method returns 0 after FlushEvents still runs.
                DcDataContainer dataContainer =
                    MaintainDataContainer(
                        owner, executionOptions, sqlExecutionStep,
                        dataContainerId, false);

                if (dataContainer != null)
                {
                    // Held across the physical drops, every metadata delete and the removal from
                    // dataContainers. The matching finally releases it even when a drop or the
                    // row-count check throws, and it is released before the success event is
                    // built.
                    cacheLock.EnterReadLock();

                    try
                    {
                        // The facts monitor is taken once around the whole loop, and the history
                        // monitor is taken per table inside it. DropTable takes them in the same
                        // facts-then-history order, which keeps concurrent callers from acquiring
                        // the two monitors in opposite order.
                        lock (_criticalSectionFactsTablesMetadata)
                        {
                            foreach (DcTable table in dataContainer.Tables.Values)
                            {
                                lock (_criticalSectionHistoryTablesMetadata)
                                {
                                    // A null or empty FactsTableName means the table has no
                                    // physical facts table, so nothing is dropped and no count or
                                    // statistic is added for it.
                                    if (!string.IsNullOrEmpty(table.FactsTableName))
                                    {
                                        string factsTableName = table.FactsTableName;

                                        DraritixTrace.WriteLine(owner, executionOptions, 
                                            $"Dropping facts table '{factsTableName}' of data container '{dataContainerId}'.", 
                                            "itgendch995");

                                        // Passes this provider's Name and three null arguments,
                                        // with the physical table name last. The history drop
                                        // below uses the same call shape.
                                        ansiSqlProvider.DropTable(owner, executionOptions, sqlExecutionStep, Name, null, null, null, factsTableName);
                                        countDeletedFactsTables++;
                                        // Incremented once per physical table actually dropped,
                                        // alongside the local counter that feeds the success
                                        // event.
                                        IncreaseStatistic(owner, executionOptions, sqlExecutionStep, "count-facts-drop-data-container");
                                    }

                                    // Checked independently of the facts table, so a table may
                                    // contribute to neither, one or both counters.
                                    if (!string.IsNullOrEmpty(table.HistoryTableName))
                                    {
                                        string historyTableName = table.HistoryTableName;

                                        DraritixTrace.WriteLine(owner, executionOptions, 
                                            $"Dropping history table '{historyTableName}' of data container '{dataContainerId}'.", 
                                            "itgendch996");

                                        ansiSqlProvider.DropTable(owner, executionOptions, sqlExecutionStep, Name, null, null, null, historyTableName);
                                        countDeletedHistoryTables++;
                                        IncreaseStatistic(owner, executionOptions, sqlExecutionStep, "count-history-drop-data-container");
                                    }
                                }
                            }
                        }

                        // Captured before any metadata row is deleted. The ids then feed the In
                        // filters on tbe_id below, so one delete per repository table covers every
                        // table of the container.
                        decimal[] deletedTableIds     = dataContainer.Tables       .Values.Select(ta => ta.Id).ToArray();
                        decimal[] deletedPartitionIds = dataContainer.Partitions   .Values.Select(pa => pa.Id).ToArray();

                        // Delete metadata.
                        DatabaseColumn dcTableId = new DatabaseColumn(
                            owner, executionOptions,
                            "tbe_id",
                            "decimal");

                        // Versions of table partitions.
                        {
                            // Each repository delete follows the same pattern: build a field
                            // collection for the target repository table, add the single filter
                            // column, and filter it with a QueryObject. The tbe_id column is
                            // shared by this delete and the table-partitions delete.
                            EntityFieldCollection fieldCollectionSubTablePartitionVersions =
                                CreateEntityFieldCollection(owner, executionOptions, sqlExecutionStep,
                                    GetTablePartitionVersionsTableName());

                            fieldCollectionSubTablePartitionVersions.Add(owner, executionOptions, dcTableId);

                            QueryObject queryObjectSubTablePartitionVersions = new QueryObject();

                            queryObjectSubTablePartitionVersions.AddFilter(
                                owner, executionOptions, dcTableId,
                                CompareOperator.In,
                                deletedTableIds);

                            // Item2 of the delete result is stored as the number of rows removed.
                            // It is reported in the success event but not checked.
                            countDeletedTablePartitionVersions = ansiSqlProvider.Delete(owner, executionOptions, sqlExecutionStep,
                                fieldCollectionSubTablePartitionVersions, queryObjectSubTablePartitionVersions).Item2;

                            IncreaseStatistic(owner, executionOptions, sqlExecutionStep, "count-metadata-table-partition-versions-drop-data-container");

                            // Table partitions.
                            {
                                EntityFieldCollection fieldCollectionSubTablePartitions =
                                    CreateEntityFieldCollection(owner, executionOptions, sqlExecutionStep,
                                        GetTablePartitionsTableName());

                                fieldCollectionSubTablePartitions.Add(owner, executionOptions, dcTableId);

                                QueryObject queryObjectSubTablePartitions = new QueryObject();

                                queryObjectSubTablePartitions.AddFilter(
                                    owner, executionOptions, dcTableId,
                                    CompareOperator.In,
                                    deletedTableIds);

                                // Same tbe_id In filter as the versions delete, now against the
                                // table partitions repository table.
                                countDeletedTablePartitions = ansiSqlProvider.Delete(owner, executionOptions, sqlExecutionStep,
                                    fieldCollectionSubTablePartitions, queryObjectSubTablePartitions).Item2;

                                IncreaseStatistic(owner, executionOptions, sqlExecutionStep, "count-metadata-table-partitions-drop-data-container");

                                // Tables.
                                {
                                    // The tables and partitions repository rows are matched on
                                    // dcr_id against the container's own Id, not on the collected
                                    // table ids.
                                    DatabaseColumn dcrId = new DatabaseColumn(
                                        owner, executionOptions,
                                        "dcr_id",
                                        "decimal");

                                    EntityFieldCollection fieldCollectionSubTables =
                                        CreateEntityFieldCollection(owner, executionOptions, sqlExecutionStep,
                                            GetTablesTableName());

                                    fieldCollectionSubTables.Add(owner, executionOptions, dcrId);

                                    QueryObject queryObjectSubTables = new QueryObject();

                                    queryObjectSubTables.AddFilter(
                                        owner, executionOptions, dcrId,
                                        CompareOperator.Equals,
                                        dataContainer.Id);

                                    // Removes every table row of the container in one statement.
                                    // The count is reported but not validated, unlike the
                                    // container row below.
                                    countDeletedTables = ansiSqlProvider.Delete(owner, executionOptions, sqlExecutionStep,
                                        fieldCollectionSubTables, queryObjectSubTables).Item2;

                                    IncreaseStatistic(owner, executionOptions, sqlExecutionStep, "count-metadata-tables-drop-data-container");

                                    // Partitions.
                                    {
                                        EntityFieldCollection fieldCollectionSubPartitions =
                                            CreateEntityFieldCollection(owner, executionOptions, sqlExecutionStep,
                                                GetPartitionsTableName());

                                        fieldCollectionSubPartitions.Add(owner, executionOptions, dcrId);

                                        QueryObject queryObjectSubPartitions = new QueryObject();

                                        queryObjectSubPartitions.AddFilter(
                                            owner, executionOptions, dcrId,
                                            CompareOperator.Equals,
                                            dataContainer.Id);

                                        // Partition rows are also removed by container Id through
                                        // dcr_id.
                                        countDeletedPartitions = ansiSqlProvider.Delete(owner, executionOptions, sqlExecutionStep,
                                            fieldCollectionSubPartitions, queryObjectSubPartitions).Item2;

                                        IncreaseStatistic(owner, executionOptions, sqlExecutionStep, "count-metadata-partitions-drop-data-container");

                                        // Data container.
                                        {
                                            // The container row itself is matched on its primary
                                            // "id" column with the same container Id.
                                            DatabaseColumn idColumn = new DatabaseColumn(
                                                owner, executionOptions,
                                                "id", 
                                                "decimal");

                                            EntityFieldCollection fieldCollectionDataContainers =
                                                CreateEntityFieldCollection(owner, executionOptions, sqlExecutionStep,
                                                    GetDataContainersTableName());

                                            fieldCollectionDataContainers.Add(owner, executionOptions, idColumn);

                                            QueryObject queryObjectDataContainers = new QueryObject();

                                            queryObjectDataContainers.AddFilter(
                                                owner, executionOptions, idColumn,
                                                CompareOperator.Equals,
                                                dataContainer.Id);

                                            countDeletedDataContainers = ansiSqlProvider.Delete(owner, executionOptions, sqlExecutionStep,
                                                fieldCollectionDataContainers, queryObjectDataContainers).Item2;

                                            // Exactly one row must go. Zero or two or more rows
                                            // throws itgendch466 inside the try, so the catch
                                            // records the failure event and rethrows. The
                                            // in-memory entry below is then not removed.
                                            if (countDeletedDataContainers != 1)
                                            {
                                                throw new DraritixSystemException(owner, executionOptions,
                                                    "itgendch466",
                                                    $"Deletion of the data container with name '{dataContainer.Label}' must remove exactly one record from the repository in the database, but {countDeletedDataContainers:N0} rows were deleted",
                                                    "Please check consistency of the repository.");
                                            }

                                            IncreaseStatistic(owner, executionOptions, sqlExecutionStep,
                                                "count-metadata-data-containers-drop-data-container");

                                            // Removal from the in-memory dictionary is reached
                                            // only after every delete succeeded and the one-row
                                            // check passed. It is keyed by the caller's
                                            // dataContainerId string.
                                            dataContainers
                                                .Remove(dataContainerId);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    finally
                    {
                        cacheLock.ExitReadLock();
                    }

                    // Built after the lock is released. It fills the translated template with
                    // seven values in this order: the id, then the counts of partitions, tables,
                    // table partitions, table partition versions, facts tables and history tables.
                    // The container row count is not among them.
                    DcEventLog dcEventLog = new DcEventLog(owner, executionOptions, 
                        "itgendch316",
                        StringifyFormat.FormatSafe(
                            Helpers.Translations.GetTranslationOfKey(owner, executionOptions,
                                "fenladex_sql_dch316_user_message_par7"),
                                    dataContainerId,
                            countDeletedPartitions,
                            countDeletedTables,
                            countDeletedTablePartitions,
                            countDeletedTablePartitionVersions,
                            countDeletedFactsTables,
                            countDeletedHistoryTables));

                    RegisterEventLog(owner, executionOptions, sqlExecutionStep, dcEventLog, false);
                }
            }
            catch (Exception exception)
            {
                // Catches failures from the trace, the lookup, the drops, the deletes and the
                // count check. It records the full exception text under itgendch317, and the plain
                // throw rethrows with the original stack trace.
                DcEventLog dcEventLog = new DcEventLog(owner, executionOptions, 
                    "itgendch317",
                    exception.ToString());

                RegisterEventLog(owner, executionOptions, sqlExecutionStep, dcEventLog, false);

                throw;
            }
            finally
            {
                // Runs on success and on failure from within the try, so events registered on
                // either path are flushed.
                FlushEvents(owner, executionOptions, sqlExecutionStep, metricExecutionCounted, true);
            }

            // 0 when the container was not found, 1 after a successful drop; any other count has
            // already thrown.
            return countDeletedDataContainers;
        }

        /// <summary>
        /// Drops a table.
        /// </summary>
        /// <param name="owner">The owner of this resource; this is used for security.</param>
        /// <param name="executionOptions">Options used on method invocation.</param>
        /// <param name="sqlExecutionStep">The associate SQL execution step; can be used to cancel.</param>
        /// <param name="manager">Manager capable of returning providers.</param>
        /// <param name="fullTableName">Name of table, optional when dataContainer is also specified.</param>
        /// <param name="dataContainerAlias">Alias of the data container to query in, optional when fullTableName is also specified.</param>
        /// <returns>Number deleted records.</returns>
        public long DropTable(
            GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager,
            string fullTableName,
            string dataContainerAlias)
        {
            // Opened outside the try, as in DropDataContainer, so a failure here is neither logged
            // as an event nor flushed.
            EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep);

            // Only metadata row counts are kept here; the physical facts and history drops below
            // add statistics but no local counters.
            bool metricExecutionCounted              = true;
            long countDeletedTables                  = 0;
            long countDeletedTablePartitions         = 0;
            long countDeletedTablePartitionVersions  = 0;

            try
            {
                DraritixTrace.WriteLine(owner, executionOptions, 
                    $"Drop table '{fullTableName}' for data container alias '{dataContainerAlias}'.", 
                    "itgendch997");

                string              dataContainerId;
                ObjectDefinition    objectToDrop;
                IDataProvider       provider;

                // A non-empty alias selects exactly one provider, and only that provider is asked
                // for the table's metadata. An empty alias falls through to a search of every
                // active connection provider.
                if (!string.IsNullOrEmpty(dataContainerAlias))
                {
                    provider = manager.
                        GetActiveProviderByConnectionAlias(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            dataContainerAlias,
                            true);

                    // The container id comes from the provider, not from the caller, and
                    // MaintainDataContainer later resolves it to the cached container.
                    dataContainerId = provider?.DataContainerId;

                    // Not needed very shortly; also expand tables just to be safe for a plain table name.
                    if (!string.IsNullOrEmpty(fullTableName))
                    {
                        // Item2 of the metadata lookup is the column metadata. The Value of its
                        // first entry is taken as the object to drop, and a null metadata result
                        // leaves objectToDrop null.
                        DataContainerColumnMetadata columnMetadata =
                            provider
                                .GetObjectMetadata(
                                    owner, executionOptions, sqlExecutionStep,
                                    fullTableName, false)
                                .Item2;

                        objectToDrop = columnMetadata?.FirstOrDefault().Value;
                    }
                    else
                    {
                        // Without a table name there is nothing to resolve, so the check below
                        // throws itgendch318.
                        objectToDrop = null;
                    }
                }
                else
                {
                    // Cleared up front so that, if no provider matches, the check below sees
                    // objectToDrop as null.
                    dataContainerId = null;
                    objectToDrop = null;
                    provider = null;

                    // OfType keeps only providers that implement IConnectionDataProvider,
                    // preserving the manager's preference order.
                    IConnectionDataProvider[] sortedProviders =
                        manager
                            .GetActiveDataProvidersSortedByPreference(
                                owner, executionOptions, sqlExecutionStep)
                            .OfType<IConnectionDataProvider>()
                            .ToArray();

                    // Not needed very shortly; also expand tables just to be safe for a plain table name.
                    if (!string.IsNullOrEmpty(fullTableName))
                    {
                        // The first provider that yields an object wins, and its provider and
                        // container id are kept. For providers A, B and C where only B knows the
                        // table, A gives null, B matches, the loop breaks and C is never queried.
                        foreach (IConnectionDataProvider sortedDataProvider in sortedProviders)
                        {
                            DataContainerColumnMetadata columnMetadata =
                                sortedDataProvider
                                    .GetObjectMetadata(
                                        owner, executionOptions, sqlExecutionStep,
                                        fullTableName, false)
                                    .Item2;

                            objectToDrop = columnMetadata?.FirstOrDefault().Value;

                            if (objectToDrop != null)
                            {
                                provider = sortedDataProvider;
                                dataContainerId = sortedDataProvider.DataContainerId;
                                break;
                            }
                        }
                    }
                    else
                    {
                        objectToDrop = null;
                    }
                }

                // Reached on either path when no table was resolved. It throws inside the try, so
                // the failure is recorded as itgendch312.
                if (objectToDrop == null)
                {
                    throw new DraritixSystemException(owner, executionOptions,
                        "itgendch318",
                        $"No match for requested table name on data container alias '{dataContainerAlias}' table '{fullTableName}'.");
                }
                
                // Looks up the cached container for whichever provider resolved the table.
                DcDataContainer dataContainer =
                    MaintainDataContainer(
                        owner, executionOptions, sqlExecutionStep,
                        dataContainerId, false);

                // Released in the inner finally, after the success event is registered but before
                // the outer catch runs on failure.
                cacheLock.EnterReadLock();

                try
                {
                    DraritixTrace.WriteLine(owner, executionOptions, 
                        $"Drop table '{fullTableName}' for data container ID '{dataContainerId}' based upon alias '{dataContainerAlias}'.", 
                        "itgendch998");

                    string message;
                    string messageCode;

                    // A null container skips all drops and deletes, yet the success event below is
                    // still written, with zero counts, and the method returns 0.
                    if (dataContainer != null)
                    {
                        // Same facts-then-history monitor order as DropDataContainer.
                        lock (_criticalSectionFactsTablesMetadata)
                        {
                            lock (_criticalSectionHistoryTablesMetadata)
                            {
                                // Matched by the fully qualified name of the resolved object. A
                                // table absent from the cache's Tables also leads to a success
                                // event with zero counts.
                                if (dataContainer.Tables.TryGetValue(
                                    objectToDrop.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),
                                    out DcTable table))
                                {
                                    // The physical facts table is dropped only when a facts table
                                    // definition hash is recorded; FactsTableName itself is not
                                    // checked here. This uses BackingDatabaseProvider rather than
                                    // the looked-up provider of DropDataContainer.
                                    if (!string.IsNullOrEmpty(table.TableDefinitionMd5))
                                    {
                                        string tableName = table.FactsTableName;

                                        DraritixTrace.WriteLine(owner, executionOptions, "Dropping table " + tableName + ".", 
                                            "itgendch999");

                                        BackingDatabaseProvider.DropTable(
                                            owner, executionOptions, sqlExecutionStep, 
                                            Name, null, null, null, tableName);

                                        IncreaseStatistic(owner, executionOptions, sqlExecutionStep, "count-facts-drop-table");
                                    }

                                    // The history table is likewise dropped only when its
                                    // definition hash is non-empty, independently of the facts
                                    // table.
                                    if (!string.IsNullOrEmpty(table.HistoryTableDefinitionMd5))
                                    {
                                        string tableName = table.HistoryTableName;

                                        DraritixTrace.WriteLine(owner, executionOptions, "Dropping table " + tableName + ".", 
                                            "itgendci001");

                                        BackingDatabaseProvider.DropTable(
                                            owner, executionOptions, sqlExecutionStep, 
                                            Name, null, null, null, tableName);

                                        IncreaseStatistic(owner, executionOptions, sqlExecutionStep, "count-history-drop-table");
                                    }

                                    // Delete metadata.
                                    DatabaseColumn dcTableId = new DatabaseColumn(
                                        owner, executionOptions,
                                        "tbe_id",
                                        "decimal");

                                    // Versions of table partitions.
                                    {
                                        // tbe_id filters here use Equals with this single table's
                                        // Id, so only rows of the dropped table are removed.
                                        EntityFieldCollection fieldCollectionSubTablePartitionVersions =
                                            CreateEntityFieldCollection(owner, executionOptions, sqlExecutionStep,
                                                GetTablePartitionVersionsTableName());

                                        fieldCollectionSubTablePartitionVersions.Add(owner, executionOptions, dcTableId);

                                        QueryObject queryObjectSubTablePartitionVersions = new QueryObject();

                                        queryObjectSubTablePartitionVersions.AddFilter(
                                            owner, executionOptions, dcTableId,
                                            CompareOperator.Equals,
                                            table.Id);

                                        // Item2 is kept as the row count and reported in the
                                        // success event without validation.
                                        countDeletedTablePartitionVersions = BackingDatabaseProvider.Delete(owner, executionOptions, sqlExecutionStep,
                                            fieldCollectionSubTablePartitionVersions, queryObjectSubTablePartitionVersions).Item2;

                                        IncreaseStatistic(owner, executionOptions, sqlExecutionStep, "count-metadata-table-partition-versions-drop-table");
                                    }

                                    // Table partitions.
                                    {
                                        EntityFieldCollection fieldCollectionSubTablePartitions =
                                            CreateEntityFieldCollection(owner, executionOptions, sqlExecutionStep,
                                                GetTablePartitionsTableName());

                                        fieldCollectionSubTablePartitions.Add(owner, executionOptions, dcTableId);

                                        QueryObject queryObjectSubTablePartitions = new QueryObject();

                                        queryObjectSubTablePartitions.AddFilter(
                                            owner, executionOptions, dcTableId,
                                            CompareOperator.Equals,
                                            table.Id);

                                        // Table partitions of this table only, matched on the same
                                        // tbe_id column.
                                        countDeletedTablePartitions = BackingDatabaseProvider.Delete(owner, executionOptions, sqlExecutionStep,
                                            fieldCollectionSubTablePartitions, queryObjectSubTablePartitions).Item2;

                                        IncreaseStatistic(owner, executionOptions, sqlExecutionStep, "count-metadata-table-partitions-drop-table");
                                    }

                                    // Tables.
                                    {
                                        // Here the tables repository row is matched on its own
                                        // "id" column, so only this table's row is targeted, not
                                        // every table of the container.
                                        DatabaseColumn idColumn = new DatabaseColumn(
                                            owner, executionOptions,
                                            "id",
                                            "decimal");

                                        EntityFieldCollection fieldCollectionSubTables =
                                            CreateEntityFieldCollection(owner, executionOptions, sqlExecutionStep,
                                                GetTablesTableName());

                                        fieldCollectionSubTables.Add(owner, executionOptions, idColumn);

                                        QueryObject queryObjectSubTables = new QueryObject();

                                        queryObjectSubTables.AddFilter(
                                            owner, executionOptions, idColumn,
                                            CompareOperator.Equals,
                                            table.Id);

                                        countDeletedTables = BackingDatabaseProvider.Delete(owner, executionOptions, sqlExecutionStep,
                                            fieldCollectionSubTables, queryObjectSubTables).Item2;

                                        // Exactly one row must go. Otherwise itgendch469 is thrown
                                        // inside the lock's try, the read lock is released, and
                                        // the outer catch logs and rethrows.
                                        if (countDeletedTables != 1)
                                        {
                                            throw new DraritixSystemException(owner, executionOptions,
                                                "itgendch469",
                                                $"Deletion of the table '{table.Label}' must remove exactly one record from the repository in the database, but {countDeletedTables:N0} rows were deleted",
                                                "Please check consistency of the repository.");
                                        }

                                        IncreaseStatistic(owner, executionOptions, sqlExecutionStep, "count-metadata-tables-drop-table");

                                        // Runs only after the one-row check passed. The key is
                                        // recomputed with the same GetFullQualifiedName call used
                                        // for the lookup.
                                        dataContainer.Tables
                                            .Remove(objectToDrop.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));
                                    }
                                }
                            }
                        }
                    }
                    
                    // Despite its name, messageCode holds the human-readable text. It reports the
                    // caller's fullTableName and dataContainerAlias as given, so either may be
                    // empty.
                    messageCode = 
                        $"Successfully dropped table '{fullTableName}' in data container '{dataContainerAlias}' with {countDeletedTables:N0} tables, {countDeletedTablePartitions:N0} table partitions and {countDeletedTablePartitionVersions:N0} table partition versions.";
                    
                    // message holds the event code; it is passed to DcEventLog before the text.
                    message = 
                        "itgendch307";

                    // Written whether or not a table was actually found in the cache, so a
                    // zero-count success event is possible.
                    DcEventLog dcEventLog = new DcEventLog(owner, executionOptions, 
                        message,
                        messageCode);

                    RegisterEventLog(owner, executionOptions, sqlExecutionStep, dcEventLog, false);
                }
                finally
                {
                    cacheLock.ExitReadLock();
                }
            }
            catch (Exception exception)
            {
                // Catches resolution, drop, delete and count-check failures alike, records the
                // full exception text under itgendch312, and rethrows unchanged.
                DcEventLog dcEventLog = new DcEventLog(owner, executionOptions, 
                    "itgendch312",
                    exception.ToString());

                RegisterEventLog(owner, executionOptions, sqlExecutionStep, dcEventLog, false);

                throw;
            }
            finally
            {
                // Runs after success or failure within the try, so the success or failure event is
                // always flushed.
                FlushEvents(owner, executionOptions, sqlExecutionStep, metricExecutionCounted, true);
            }

            // 1 after a successful drop, 0 when the container or table was not present in the
            // cache.
            return countDeletedTables;
        }

    }
}
