/*
 * Drops a partition from the data cache, either across data containers or for one table, through
 * the backing provider that RequireBackingProvider returns. Fact and history rows go first, then
 * the table partition version rows, then the table partition rows, and for a whole partition also
 * the partition row itself. Both methods open the backing database and resolve the container
 * through the provider manager, usually by connection alias. They edit the repository and the
 * in-memory container while holding cacheLock in read mode plus nested monitors. Each success and
 * each failure is registered as a DcEventLog, and FlushEvents runs in an outer finally.
 */
using Draritix.Basics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draritix.Data.Providers.DataCache {
    public partial class DataCacheProvider: GenericServiceDataProvider {
        /// <summary>
        /// Drop partition.
        /// </summary>
        /// <param name="owner">
        /// The global state which owns these resources.
        /// </param>
        /// <param name="executionOptions">
        /// Execution options in effect. E.g. using cursors.
        /// </param>
        /// <param name="sqlExecutionStep">
        /// The SQL Execution step containing the execution context.
        /// </param>
        /// <param name="manager">
        /// The manager.
        /// </param>
        /// <param name="dataContainerAlias">
        /// The data container alias.
        /// </param>
        /// <param name="partitionCode">
        /// The partition code.
        /// </param>
        /// <returns>
        /// The number of partitions dropped.
        /// </returns>
        public Int64 DropPartition(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IProviderManager manager,
            String dataContainerAlias,
            String partitionCode
        ) {
            // Runs before the try, so if opening the backing database throws, FlushEvents is not
            // reached and nothing is logged for this call.
            EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep, true, true);

            // Passed unchanged to FlushEvents in the outer finally. Nothing in this method changes
            // it.
            Boolean gcReadLockHeld = true;
            // Sums the row counts of the partition deletions, each of which must be exactly 1. For
            // example, dropping a partition found in two containers returns 2, and dropping one
            // found in none returns 0.
            Int64 affectedCount = 0;

            try {
                // Only traces the request. The partition code is checked for null later, once per
                // container, inside the locks.
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Drop partition '{partitionCode}' for data container alias '{dataContainerAlias}'.",
                    "itgendci002",
                    LoggingLevel.Debug
                );

                DcDataContainer[] dataContainers;

                // With an alias, only the container behind that connection is searched. Without
                // one, every cached container is visited.
                if (!String.IsNullOrEmpty(dataContainerAlias)) {
                    // The trailing true is passed straight to the manager. A null result is turned
                    // into error itgendci414 just below.
                    var dataSourceProvider =
                        manager.GetActiveProviderByConnectionAlias( owner, executionOptions, sqlExecutionStep, dataContainerAlias, true );

                    if (dataSourceProvider == null) {
                        throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgendci414",
                            "Data source provider not set."
                        );
                    }

                    // Matches cached containers by Name against the provider's DataContainerId. A
                    // provider whose container is not cached leaves this array empty.
                    dataContainers = this.dataContainers.Values.Where(
                            dt => dt.Name == dataSourceProvider.DataContainerId
                        ).
                        ToArray();

                    // Reached only with an alias, so an empty match is an error. With no alias and
                    // no cached containers the loop is skipped and 0 is returned without an error.
                    if (dataContainers.Length == 0) {
                        throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgendch319",
                            "Can not find any data container containing partition '" + partitionCode + "'."
                        );
                    }
                }
                else {
                    // Copied to an array so the loop does not enumerate the dictionary's live
                    // Values view.
                    dataContainers = this.dataContainers.Values.ToArray();
                }

                // A container that does not hold the partition code is skipped silently. Only
                // containers that hold it add to affectedCount.
                foreach (var dataContainer in dataContainers) {
                    // The read lock is taken and released once per container, so it is not held
                    // while moving from one container to the next.
                    cacheLock.EnterReadLock();

                    try {
                        // A null entry in the array is skipped, but the read lock is still
                        // released by the finally below.
                        if (dataContainer != null) {
                            // The four monitors are always taken in this order. DropTablePartition
                            // takes containerLock before partitionLock2 in the same relative
                            // order.
                            lock (containerLock) {
                                lock (partitionLock2) {
                                    lock (partitionLock) {
                                        lock (agjs) {
                                            // Checked here rather than before the loop, so with no
                                            // containers to visit a null code raises no error. The
                                            // exception is also logged as itgendch315 by the catch
                                            // below.
                                            if (partitionCode == null) {
                                                throw new DraritixSystemException(
                                                    owner,
                                                    executionOptions,
                                                    "itgendci478",
                                                    "Missing partition code."
                                                );
                                            }

                                            // Partitions is keyed by partition code. The partition
                                            // found here supplies the Id used in every repository
                                            // filter and the Name used to match table partitions.
                                            if (dataContainer.Partitions.TryGetValue(partitionCode, out var partition)) {
                                                // Fetched only when the partition exists, so the
                                                // backing provider is not required for containers
                                                // that lack the partition.
                                                var ansiSqlProvider = RequireBackingProvider(owner, executionOptions, sqlExecutionStep);

                                                // The number of table partition versions removed from the repository.
                                                Int64 partitionVersionsDeletedCount = 0;

                                                // The number partition table partitions freed from repository.
                                                Int64 partitionTablePartitionsDeletedCount = 0;

                                                // The number of facts removed.
                                                Int64 factsDeletedCount = 0;

                                                // Visits every table of the container, because one
                                                // partition can have table partitions on many
                                                // tables.
                                                foreach (var dataContainerTable in dataContainer.Tables.Values) {
                                                    // Flattens every version of every table partition
                                                    // whose partition Name equals the dropped one. For
                                                    // example, two matching table partitions with 3 and
                                                    // 2 versions give an array of 5 versions.
                                                    var partitionTablePartitionVersions = 
                                                        dataContainerTable.
                                                            TablePartitions.
                                                            Where(tp => tp.Partition != null && tp.Partition.Name == partition.Name).
                                                            ToArray().
                                                            SelectMany(tp => tp.TablePartitionVersions).
                                                            ToArray();

                                                    // Tables with no matching versions only get a trace
                                                    // line, so no delete statement is sent for them.
                                                    if (partitionTablePartitionVersions.Any()) {
                                                        DraritixTrace.WriteLine(
                                                            owner,
                                                            executionOptions,
                                                            $"Delete current and historical facts in {partitionTablePartitionVersions.Length:N0} versions on table '{dataContainerTable.FullQualifiedName}' for partition '{partition.Label}'.",
                                                            "itgendci003",
                                                            LoggingLevel.Debug,
                                                            recordsAffected: partitionTablePartitionVersions.Length
                                                        );

                                                        // This removes the facts only.
                                                        foreach(var tableName in new[] { dataContainerTable.FactsTableName, dataContainerTable.HistoryTableName }.WhereNotNullOrEmpty().ToArray()) {
                                                            // Runs once for the facts table and once for the
                                                            // history table, skipping either name when it is
                                                            // null or empty. Both runs get the same version
                                                            // list.
                                                            var localFactVersionRowsDeleted =
                                                                DeleteFactsTablePartitionVersions(
                                                                    owner,
                                                                    executionOptions,
                                                                    sqlExecutionStep,
                                                                    tableName,
                                                                    partitionTablePartitionVersions,
                                                                    dataContainerTable,
                                                                    false,
                                                                    false,
                                                                    "drop partition", null
                                                                );

                                                            // Adds the rows deleted from both tables. For
                                                            // example, 120 fact rows plus 30 history rows add
                                                            // 150.
                                                            factsDeletedCount += localFactVersionRowsDeleted;
                                                        }
                                                    }
                                                    else {
#pragma warning disable CA1854
                                                        DraritixTrace.WriteLine(
                                                            owner,
                                                            executionOptions,
                                                            $"There are no current and historical facts stored for table '{dataContainerTable.FullQualifiedName}' and partition '{partition.Label}'.",
                                                            "itgendci004",
                                                            LoggingLevel.Debug
                                                        );
#pragma warning restore CA1854
                                                    }
                                                }

                                                // Remove table partition versions first.
                                                {
                                                    // The same ptn_id column object is added to the
                                                    // field collection and used in the filter, so the
                                                    // delete targets rows whose ptn_id equals the
                                                    // partition Id.
                                                    var ptn_id =
                                                        new DatabaseColumn(
                                                            owner,
                                                            executionOptions,
                                                            "ptn_id",
                                                            "decimal"
                                                        );

                                                    // Builds the field list for the table partition
                                                    // versions table named by
                                                    // GetTablePartitionVersionsTableName.
                                                    var efc =
                                                        CreateEntityFieldCollection(
                                                            owner,
                                                            executionOptions,
                                                            sqlExecutionStep,
                                                            GetTablePartitionVersionsTableName()
                                                        );

                                                    efc.Add(
                                                        owner,
                                                        executionOptions,
                                                        ptn_id
                                                    );

                                                    // A fresh QueryObject per block keeps the filters of
                                                    // one delete from leaking into the next.
                                                    var qobj = new QueryObject();

                                                    qobj.AddFilter(
                                                        owner,
                                                        executionOptions,
                                                        ptn_id,
                                                        CompareOperator.Equals,
                                                        partition.Id
                                                    );

                                                    // Item2 of the Delete result is used as the number
                                                    // of deleted rows. Any count, including zero, is
                                                    // accepted for the versions.
                                                    partitionVersionsDeletedCount = ansiSqlProvider.Delete(owner, executionOptions, sqlExecutionStep, efc, qobj).Item2;
                                                    // Adds 1 per delete statement, not per deleted row.
                                                    IncreaseStatistic(owner, executionOptions, sqlExecutionStep, "count-metadata-table-partition-versions-drop-partition", 1);
                                                }

                                                // Table partitions table partitions.
                                                {
                                                    // Same filter shape as the block above, now on the
                                                    // table partitions table. It removes every table
                                                    // partition of this partition across all tables of
                                                    // the container.
                                                    var ptn_id =
                                                        new DatabaseColumn(
                                                            owner,
                                                            executionOptions,
                                                            "ptn_id",
                                                            "decimal"
                                                        );

                                                    var efc =
                                                        CreateEntityFieldCollection(
                                                            owner,
                                                            executionOptions,
                                                            sqlExecutionStep,
                                                            GetTablePartitionsTableName()
                                                        );

                                                    efc.Add(
                                                        owner,
                                                        executionOptions,
                                                        ptn_id
                                                    );

                                                    var qobj = new QueryObject();

                                                    qobj.AddFilter(
                                                        owner,
                                                        executionOptions,
                                                        ptn_id,
                                                        CompareOperator.Equals,
                                                        partition.Id
                                                    );

                                                    // Any count is accepted here as well. It feeds the
                                                    // event message, not the return value.
                                                    partitionTablePartitionsDeletedCount = ansiSqlProvider.Delete(owner, executionOptions, sqlExecutionStep, efc, qobj).Item2;
                                                    IncreaseStatistic(owner, executionOptions, sqlExecutionStep, "count-metadata-table-partitions-drop-partition", 1);
                                                }

                                                // Partitions.
                                                {
                                                    // The partitions table is keyed by its own id
                                                    // column, so the filter uses id rather than ptn_id.
                                                    var id =
                                                        new DatabaseColumn(
                                                            owner,
                                                            executionOptions,
                                                            "id",
                                                            "decimal"
                                                        );

                                                    var efc =
                                                        CreateEntityFieldCollection(
                                                            owner,
                                                            executionOptions,
                                                            sqlExecutionStep,
                                                            GetPartitionsTableName()
                                                        );

                                                    efc.Add(
                                                        owner,
                                                        executionOptions,
                                                        id
                                                    );

                                                    var qobj = new QueryObject();

                                                    qobj.AddFilter(
                                                        owner,
                                                        executionOptions,
                                                        id,
                                                        CompareOperator.Equals,
                                                        partition.Id
                                                    );

                                                    // Item2 is the number of rows the backing provider
                                                    // reports as deleted.
                                                    var count = ansiSqlProvider.Delete(owner, executionOptions, sqlExecutionStep, efc, qobj).Item2;

                                                    // Exactly one row must match a partition Id. Any
                                                    // other count throws before the cached Partitions
                                                    // entry is removed, so the cache keeps listing the
                                                    // partition.
                                                    if (count != 1) {
                                                        throw new DraritixSystemException(
                                                            owner,
                                                            executionOptions,
                                                            "itgendch467",
                                                            $"Deletion of the table '{partition.Label}' must remove exactly one record from the repository in the database, but {count:N0} rows were deleted",
                                                                "Please check consistency of the repository."
                                                        );
                                                    }

                                                    // Counted only after the single-row check has
                                                    // passed.
                                                    IncreaseStatistic(owner, executionOptions, sqlExecutionStep, "count-metadata-partitions-drop-partition", 1);

                                                    // The in-memory entry is removed only after the
                                                    // repository row is gone. Later lookups by this code
                                                    // in the same container then find nothing.
                                                    dataContainer.Partitions.Remove(partitionCode);

                                                    // count is 1 here, so each container that dropped
                                                    // the partition adds exactly 1.
                                                    affectedCount += count;
                                                }

                                                // The five arguments must stay in the order the
                                                // translated text's placeholders expect: partition
                                                // code, alias, table partitions deleted, versions
                                                // deleted and facts deleted.
                                                var dcel =
                                                    new DcEventLog(
                                                        owner,
                                                        executionOptions,
                                                        "itgendch314",
                                                        StringifyFormat.FormatSafe(
                                                                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch314_user_message_par5"),
                                                                new object[] {
                                                                    partitionCode,
                                                                    dataContainerAlias,
                                                                    partitionTablePartitionsDeletedCount, // Removed explicit partition table version from metadata due to drop partition, not the rows removed from the facts table.
                                                                    partitionVersionsDeletedCount,
                                                                    factsDeletedCount
                                                                }
                                                            )
                                                    );

                                                // Registered inside the locks and once per container
                                                // that dropped the partition. Containers that lack
                                                // the partition log nothing.
                                                RegisterEventLog(
                                                    owner,
                                                    executionOptions,
                                                    sqlExecutionStep,
                                                    dcel,
                                                    false
                                                );
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception e) {
                        // Records the full exception text, including the stack trace. Only
                        // failures inside the per-container loop reach this catch; a missing
                        // provider or container before the loop is not logged here.
                        var dcel =
                            new DcEventLog(
                                owner,
                                executionOptions,
                                "itgendch315",
                                e.ToString()
                            );

                        RegisterEventLog(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            dcel,
                            false
                        );

                        // Rethrows the original exception unchanged, so the loop stops and later
                        // containers are not processed.
                        throw;
                    }
                    finally {
                        // Runs on success and on failure, balancing the EnterReadLock taken for
                        // this container.
                        cacheLock.ExitReadLock();                    
                    }
                }
            }
            finally {
                // In the finally, so events registered before an exception are still flushed while
                // that exception propagates.
                FlushEvents(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    gcReadLockHeld,
                    true
                );
            }

            // Reached only if no container threw. It returns the number of partition rows removed.
            return affectedCount;
        }

        /// <summary>
        /// Drop table partition for selected data container alias and table.
        /// </summary>
        /// <param name="owner">
        /// The global state which owns these resources.
        /// </param>
        /// <param name="executionOptions">
        /// Execution options in effect. E.g. using cursors.
        /// </param>
        /// <param name="sqlExecutionStep">
        /// The SQL Execution step containing the execution context.
        /// </param>
        /// <param name="manager">
        /// The manager.
        /// </param>
        /// <param name="fullTableName">
        /// The full qualified table name.
        /// </param>
        /// <param name="dataContainerAlias">
        /// The data container alias.
        /// </param>
        /// <param name="partitionCode">
        /// The partition code.
        /// </param>
        /// <returns>
        /// The number of data container table partition table versions dropped.
        /// </returns>
        public Int64 DropTablePartition(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IProviderManager manager,
            String fullTableName,
            String dataContainerAlias,
            String partitionCode
        ) {

            // Outside the try, as in DropPartition, so a failure here bypasses both the
            // itgendch311 log and FlushEvents.
            EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep, true, true);

            Boolean gcReadLockHeld = true;
            // Becomes 1 after the table partition row is deleted and stays 0 when the container,
            // the table or the partition is not found.
            Int64 affectedCount = 0;
            // Sums the fact and history rows deleted for the table partition. It is used only in
            // the event message.
            Int64 factsAffectedCount = 0;

            try {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Drop table partitions for table '{fullTableName}' on partition '{partitionCode}' for data container alias '{dataContainerAlias}'.",
                    "itgendci005",
                    LoggingLevel.Debug
                );

                // These three are set by either the alias branch or the search branch and are
                // checked together after the if.
                String dataContainerId;
                ObjectDefinition objectDefinition;
                IDataProvider dataSourceProvider;

                // With an alias, the table is looked up only on that connection. Without one,
                // every active connection provider is searched.
                if (!String.IsNullOrEmpty(dataContainerAlias)) {
                    // A null provider raises itgendci419, which the outer catch logs as
                    // itgendch311.
                    dataSourceProvider =
                        manager.GetActiveProviderByConnectionAlias(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            dataContainerAlias,
                            true);

                    if (dataSourceProvider == null) {
                        throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgendci419",
                            "Data source provider not set."
                        );
                    }

                    // Taken from the provider even if the table lookup below finds nothing. The
                    // null object definition check then decides the outcome.
                    dataContainerId = dataSourceProvider.DataContainerId;

                    // An empty table name yields null directly. When Item2 of the metadata result
                    // is null, the null-conditional chain also yields null. Both cases raise
                    // itgendch320 below.
                    objectDefinition =
                        String.IsNullOrEmpty(fullTableName)
                            ? null
                            : dataSourceProvider.
                                GetObjectMetadata(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    fullTableName,
                                    false).
                                Item2?.
                                FirstOrDefault().
                                Value;

                }
                else {
                    // Cleared so that if no provider has the table, the object definition check
                    // below fails.
                    dataContainerId = null;
                    objectDefinition = null;
                    dataSourceProvider = null;

                    // Only providers that implement IConnectionDataProvider are searched, in the
                    // manager's order of preference.
                    var dataConnectionProviders =
                        manager.
                            GetActiveDataProvidersSortedByPreference(
                                owner,
                                executionOptions,
                                sqlExecutionStep
                            ).
                            OfType<IConnectionDataProvider>().
                            ToArray();

                    // Check which data container has the table.
                    if (!String.IsNullOrEmpty(fullTableName)) {
                        // The first provider in preference order that describes the table wins. If
                        // several providers hold the same table name, a lower-ranked one is never
                        // used.
                        foreach (var connectionDataProvider in dataConnectionProviders) {
                            objectDefinition =
                                connectionDataProvider.GetObjectMetadata(
                                        owner,
                                        executionOptions,
                                        sqlExecutionStep,
                                        fullTableName,
                                        false
                                    ).Item2?.FirstOrDefault().Value;

                            // The provider and its container ID are taken together from the
                            // matching provider, so the container always belongs to the connection
                            // that holds the table.
                            if (objectDefinition != null) {
                                dataSourceProvider = connectionDataProvider;

                                dataContainerId = connectionDataProvider.DataContainerId;

                                break;
                            }
                        }
                    }
                    else {
                        // An empty table name without an alias ends in the itgendch320 error
                        // below.
                        objectDefinition = null;
                    }
                }

                // Covers a missing table, an empty table name, and an alias whose provider has no
                // metadata for the name.
                if (objectDefinition == null) {
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgendch320",
                        $"No match for requested table name on data container alias '{dataContainerAlias}' table '{fullTableName}'."
                    );
                }

                // Raised when the resolved provider reports no container ID.
                if (String.IsNullOrEmpty(dataContainerId)) {
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgendci470",
                        "Missing data container ID."
                    );
                }

                // The resolved container ID is handed to MaintainDataContainer. A null result
                // skips all deletions but still logs the itgendch310 event with zero counts.
                var dataContainer = MaintainDataContainer(owner, executionOptions, sqlExecutionStep, dataContainerId, false);

                // Held in read mode across both the repository deletes and the in-memory removal,
                // and released in the inner finally.
                cacheLock.EnterReadLock();

                try {
                    // The number of partition table partition versions freed.
                    Int64 partitionTablePartitionVersionsDeletedCount = 0;

                    if (dataContainer != null) {
                        lock (containerLock) {
                            // Tables is keyed by the full qualified name taken from the object
                            // definition, not by the raw fullTableName argument, so differently
                            // spelled names that resolve to the same object match. No match means
                            // nothing is deleted.
                            if (dataContainer.Tables.TryGetValue(objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), out var dataContainerTable)) {
                                lock (partitionLock2) {
                                    // Unlike DropPartition, the partition is looked up on the
                                    // table by a case sensitive name, so a code in a different
                                    // case finds nothing and deletes nothing.
                                    var dataContainerTablePartition = dataContainerTable.GetTablePartitionForCaseSensitiveName(partitionCode);

                                    if (dataContainerTablePartition != null) {
                                        // Runs before any delete, so a table partition that fails
                                        // validation throws with the repository untouched.
                                        dataContainerTablePartition.Validate(owner, executionOptions);

                                        var ansiSqlProvider = RequireBackingProvider(owner, executionOptions, sqlExecutionStep);

                                        // Deletes fact and history rows only for this table
                                        // partition's own versions, skipping a missing facts or
                                        // history table name.
                                        foreach(var tableName in new[] { dataContainerTable.FactsTableName, dataContainerTable.HistoryTableName }.WhereNotNullOrEmpty().ToArray()) {
                                            var localFactVersionRowsDeleted =
                                                DeleteFactsTablePartitionVersions(
                                                    owner,
                                                    executionOptions,
                                                    sqlExecutionStep,
                                                    tableName,
                                                    dataContainerTablePartition.TablePartitionVersions,
                                                    dataContainerTable,
                                                    false,
                                                    false,
                                                    "drop table partition", null
                                                );

                                            // For example, 40 fact rows and 10 history rows make
                                            // factsAffectedCount 50.
                                            factsAffectedCount += localFactVersionRowsDeleted;
                                        }

                                        // Remove table partition versions first.
                                        {
                                            // The local is named tbl_id but uses column tbe_id. It
                                            // narrows the delete to this table, where
                                            // DropPartition filters on ptn_id alone.
                                            var tbl_id =
                                                new DatabaseColumn(
                                                    owner,
                                                    executionOptions,
                                                    "tbe_id",
                                                    "decimal"
                                                );

                                            var ptn_id =
                                                new DatabaseColumn(
                                                    owner,
                                                    executionOptions,
                                                    "ptn_id",
                                                    "decimal"
                                                );

                                            var efc =
                                                CreateEntityFieldCollection(
                                                    owner,
                                                    executionOptions,
                                                    sqlExecutionStep,
                                                    GetTablePartitionVersionsTableName()
                                                );

                                            efc.Add(
                                                owner,
                                                executionOptions,
                                                tbl_id
                                            );
                                            efc.Add(
                                                owner,
                                                executionOptions,
                                                ptn_id
                                            );

                                            var qobj = new QueryObject();

                                            // Filters on the table Id from the cache, so version
                                            // rows of the same partition on other tables are kept.
                                            qobj.AddFilter(
                                                owner,
                                                executionOptions,
                                                tbl_id,
                                                CompareOperator.Equals,
                                                dataContainerTable.Id
                                            );

                                            // The partition Id comes from the table partition's
                                            // Partition, not from the code, so the filter matches
                                            // repository ids.
                                            qobj.AddFilter(
                                                owner,
                                                executionOptions,
                                                ptn_id,
                                                CompareOperator.Equals,
                                                dataContainerTablePartition.Partition.Id
                                            );

                                            // Any count is accepted here. It is reported in the
                                            // event message only.
                                            partitionTablePartitionVersionsDeletedCount = ansiSqlProvider.Delete(owner, executionOptions, sqlExecutionStep, efc, qobj).Item2;

                                            // Adds 1 per delete statement regardless of how many
                                            // version rows were removed.
                                            IncreaseStatistic(owner, executionOptions, sqlExecutionStep, "count-metadata-table-partition-versions-drop-table-partition", 1);
                                        }

                                        // Table partitions table partitions
                                        {
                                            // Same two filters as the versions delete, applied to
                                            // the table partitions table, where one row per table
                                            // and partition is expected.
                                            var tbl_id =
                                                new DatabaseColumn(
                                                    owner,
                                                    executionOptions,
                                                    "tbe_id",
                                                    "decimal"
                                                );

                                            var ptn_id =
                                                new DatabaseColumn(
                                                    owner,
                                                    executionOptions,
                                                    "ptn_id",
                                                    "decimal"
                                                );

                                            var efc =
                                                CreateEntityFieldCollection(
                                                    owner,
                                                    executionOptions,
                                                    sqlExecutionStep,
                                                    GetTablePartitionsTableName()
                                                );

                                            efc.Add(
                                                owner,
                                                executionOptions,
                                                tbl_id
                                            );
                                            efc.Add(
                                                owner,
                                                executionOptions,
                                                ptn_id
                                            );

                                            var qobj = new QueryObject();

                                            qobj.AddFilter(
                                                owner,
                                                executionOptions,
                                                tbl_id,
                                                CompareOperator.Equals,
                                                dataContainerTable.Id
                                            );

                                            qobj.AddFilter(
                                                owner,
                                                executionOptions,
                                                ptn_id,
                                                CompareOperator.Equals,
                                                dataContainerTablePartition.Partition.Id
                                            );

                                            // Item2 is the deleted row count reported by the
                                            // backing provider.
                                            var count = ansiSqlProvider.Delete(owner, executionOptions, sqlExecutionStep, efc, qobj).Item2;

                                            // Any count other than 1 throws itgendch468 before the
                                            // cached table partition is removed, so the cache
                                            // still lists it.
                                            if (count != 1) {
                                                throw new DraritixSystemException(
                                                    owner,
                                                    executionOptions,
                                                    "itgendch468",
                                                    $"Deletion of the table partition '{dataContainerTablePartition.Label}' must remove exactly one record from the repository in the database, but {count:N0} rows were deleted",
                                                    "Please check consistency of the repository."
                                                );
                                            }

                                            IncreaseStatistic(owner, executionOptions, sqlExecutionStep, "count-metadata-table-partitions-drop-table-partition", 1);

                                            // Removes this object from the table's TablePartitions
                                            // only after the repository row has been deleted.
                                            dataContainerTable.TablePartitions.Remove(dataContainerTablePartition);
                                            // count is 1 here, so the method returns 1 after a
                                            // successful drop.
                                            affectedCount += count;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    {
                        // Logged even when nothing was found to drop. The five arguments follow
                        // the translated text's placeholder order: table name, partition code,
                        // alias, versions deleted and facts deleted.
                        var dcel =
                            new DcEventLog(
                                owner,
                                executionOptions,
                                "itgendch310",
                                StringifyFormat.FormatSafe(
                                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch310_user_message_par5"),
                                        new object[] {
                                            fullTableName,
                                            partitionCode,
                                            dataContainerAlias,
                                            partitionTablePartitionVersionsDeletedCount,
                                            factsAffectedCount
                                        }
                                    )
                            );

                        // Registered while the read lock is still held.
                        RegisterEventLog(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            dcel,
                            false
                        );
                    }
                }
                finally {
                    // Releases the read lock whether the deletes succeed or throw.
                    cacheLock.ExitReadLock();
                }
            }
            catch (Exception e) {
                // Wraps the whole method after the open, so resolution errors such as a missing
                // provider, table or container ID are logged as well as failed deletes.
                var dcel =
                    new DcEventLog(
                        owner,
                        executionOptions,
                        "itgendch311",
                        e.ToString()
                    );

                RegisterEventLog(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    dcel,
                    false
                );

                // Rethrows unchanged after logging, so callers see the original exception type and
                // stack.
                throw;
            }
            finally {
                // Runs after the catch, so the itgendch311 event registered there is flushed
                // before the exception leaves the method.
                FlushEvents(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    gcReadLockHeld,
                    true
                );
            }

            // Returns the number of table partition rows removed, 0 or 1, not the number of
            // version or fact rows.
            return affectedCount;
        }
    }
}
