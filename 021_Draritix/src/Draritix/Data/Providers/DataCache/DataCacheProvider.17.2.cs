using System;
using System.Linq;
using System.Threading.Tasks;
using Draritix.Basics;

namespace Draritix.Data.Providers.DataCache
{
    /// <summary>
    /// Single point of access to a group configuration of connection providers, transformation providers and optimization providers which
    /// use an intermediate directed acyclic graph caching mechanism/backing database to offer incremental provider access as if it is a
    /// single provider.
    /// </summary>
    public partial class DataCacheProvider : GenericServiceDataProvider
    {
        /// <summary>
        /// Drops a partition.
        /// </summary>
        /// <param name="owner">Owner of resources.</param>
        /// <param name="executionOptions">Execution Execution options.</param>
        /// <param name="sqlExecutionStep">Current execution step.</param>
        /// <param name="manager">Provider manager to get other providers from.</param>
        /// <param name="fullTableName">Name of the table whose partition should be dropped.</param>
        /// <param name="dataContainerAlias">Data container alias.</param>
        /// <param name="partitionCode">Partition code.</param>
        public long DropTablePartition(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IProviderManager manager,
            string fullTableName,
            string dataContainerAlias,
            string partitionCode)
        {
            // The backing database is opened first, because every step below reads or writes it.
            EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep);

            var traceSetSeedingTimer = true;
            long result = 0;
            long storeTablePartitionsRecordsAffected = 0;

            try
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Drop table partitions for table '{fullTableName}' on partition '{partitionCode}' for data container alias '{dataContainerAlias}'.", "itgendci005");

                string runtimeDataContainerId;
                ObjectDefinition objectDefinition;

                if (!String.IsNullOrEmpty(dataContainerAlias))
                {
                    IDataProvider dataProvider = manager.GetActiveProviderByConnectionAlias(owner, executionOptions, sqlExecutionStep, dataContainerAlias, true);

                    runtimeDataContainerId = dataProvider?.DataContainerId;

                    if (!String.IsNullOrEmpty(fullTableName))
                    {
                        // Only the first object returned by the metadata lookup is used.
                        objectDefinition = dataProvider.GetObjectMetadata(owner, executionOptions, sqlExecutionStep, fullTableName).Item2?.FirstOrDefault().Value;
                    }
                    else
                    {
                        objectDefinition = null;
                    }
                }
                else
                {
                    runtimeDataContainerId = null;
                    objectDefinition = null;

                    IDataProvider dataProvider = null;

                    // Without an alias, providers are tried in preference order. The first one
                    // that returns metadata for the table decides both the object definition and
                    // the data container.
                    IConnectionDataProvider[] dataProviders = manager.GetActiveDataProvidersSortedByPreference(owner, executionOptions, sqlExecutionStep).OfType<IConnectionDataProvider>().ToArray();

                    if (!String.IsNullOrEmpty(fullTableName))
                    {
                        foreach (IConnectionDataProvider candidateDataProvider in dataProviders)
                        {
                            objectDefinition = candidateDataProvider.GetObjectMetadata(owner, executionOptions, sqlExecutionStep, fullTableName).Item2?.FirstOrDefault().Value;

                            if (objectDefinition != null)
                            {
                                dataProvider = candidateDataProvider;
                                runtimeDataContainerId = candidateDataProvider.DataContainerId;
                                break;
                            }
                        }
                    }
                    else
                    {
                        objectDefinition = null;
                    }
                }

                // Reached when the table name is empty, when the alias's provider returns no
                // metadata, or when no provider knows the table. A drop always needs a table that
                // resolves to metadata.
                if (objectDefinition == null)
                {
                    throw new
                        DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgendch320",
                            $"No match for requested table name on data container alias '{dataContainerAlias}' table '{fullTableName}'.");
                }

                // Resolved from the runtime container id of the matching provider. A null
                // container is allowed and handled inside the lock.
                DcDataContainer dataContainer = MaintainDataContainer(owner, executionOptions, sqlExecutionStep, runtimeDataContainerId, false);

                // A read lock only, so several drops can run at once; changes to the in-memory
                // partitions are serialized by the inner locks.
                m_managementLock.EnterReadLock();

                try
                {
                    long rowsAffected = 0;

                    // A missing data container, table or partition is not an error. Nothing is
                    // deleted, result stays 0, and the event log below still records the request
                    // with zero counts.
                    if (dataContainer != null)
                    {
                        // Locks are taken in this order: management read lock, then
                        // m_lockTableUpdateInformation, then m_lockPartitionChange. Taking the
                        // same locks in another order elsewhere risks deadlock.
                        lock (m_lockTableUpdateInformation)
                        {
                            // The lookup key is the fully qualified name from the provider's
                            // metadata, not the name as passed in.
                            if (dataContainer.Tables.TryGetValue(objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), out DcTable table))
                            {
                                lock (m_lockPartitionChange)
                                {
                                    DcTablePartition tablePartition = table.GetTablePartition(partitionCode);

                                    if (tablePartition != null)
                                    {
                                        // Both the facts table and the history table keep rows per
                                        // partition version. Null names are filtered out, so a
                                        // table without history only touches its facts table.
                                        foreach (string fullTableVersioningName in
                                            new[] { table.FactsTableName, table.HistoryTableName }
                                            .Where(value => value != null)
                                            .ToArray())
                                        {
                                            rowsAffected +=
                                                DeleteFactsTablePartitionVersions(
                                                    owner,
                                                    executionOptions,
                                                    sqlExecutionStep,
                                                    fullTableVersioningName,
                                                    tablePartition.TablePartitionVersions,
                                                    table,
                                                    false,
                                                    false,
                                                    "drop table partition");
                                        }

                                        // Both filter columns are declared as decimal by name, and
                                        // the same two column objects serve both deletes.
                                        DatabaseColumn tableIdColumn = new DatabaseColumn(owner, executionOptions, "tbe_id", "decimal");
                                        DatabaseColumn tablePartitionIdColumn = new DatabaseColumn(owner, executionOptions, "ptn_id", "decimal");

                                        EntityFieldCollection tablePartitionVersionTableFieldCollection =
                                            CreateEntityFieldCollection(owner, executionOptions,
                                                sqlExecutionStep,
                                                GetTablePartitionVersionFullTableName());

                                        tablePartitionVersionTableFieldCollection.Add(owner, executionOptions, tableIdColumn);
                                        tablePartitionVersionTableFieldCollection.Add(owner, executionOptions, tablePartitionIdColumn);

                                        QueryObject deleteTablePartitionVersionQueryObject = new QueryObject();
                                        deleteTablePartitionVersionQueryObject.AddFilter(owner, executionOptions, tableIdColumn, CompareOperator.Equals, table.Id);
                                        deleteTablePartitionVersionQueryObject.AddFilter(owner, executionOptions, tablePartitionIdColumn, CompareOperator.Equals, tablePartition.Partition.Id);

                                        // Partition version rows are deleted before the partition
                                        // row they belong to. This count only goes into the event
                                        // log; the method returns the partition row count.
                                        storeTablePartitionsRecordsAffected =
                                            m_providerOptimized
                                                .Delete(
                                                    owner, executionOptions,
                                                    sqlExecutionStep,
                                                    tablePartitionVersionTableFieldCollection,
                                                    deleteTablePartitionVersionQueryObject).Item2;

                                        CountMetaDataServedRequest(owner, executionOptions, sqlExecutionStep, "count-metadata-table-partition-versions-drop-table-partition");

                                        EntityFieldCollection tablePartitionTableFieldCollection =
                                            CreateEntityFieldCollection(owner, executionOptions,
                                                sqlExecutionStep,
                                                GetTablePartitionFullTableName());

                                        tablePartitionTableFieldCollection.Add(owner, executionOptions, tableIdColumn);
                                        tablePartitionTableFieldCollection.Add(owner, executionOptions, tablePartitionIdColumn);

                                        QueryObject deleteTablePartitionQueryObject = new QueryObject();
                                        deleteTablePartitionQueryObject.AddFilter(owner, executionOptions, tableIdColumn, CompareOperator.Equals, table.Id);
                                        deleteTablePartitionQueryObject.AddFilter(owner, executionOptions, tablePartitionIdColumn, CompareOperator.Equals, tablePartition.Partition.Id);

                                        result =
                                            m_providerOptimized
                                                .Delete(
                                                    owner,
                                                    executionOptions,
                                                    sqlExecutionStep,
                                                    tablePartitionTableFieldCollection,
                                                    deleteTablePartitionQueryObject).Item2;

                                        // Version rows and facts or history rows are already
                                        // deleted at this point, so any count other than one
                                        // raises itgendch468 after those deletes and leaves the
                                        // partition in table.TablePartitions. The filter on table
                                        // id and partition id should match exactly one repository
                                        // row.
                                        if (result != 1)
                                        {
                                            throw new
                                                DraritixSystemException(
                                                    owner,
                                                    executionOptions,
                                                    "itgendch468",
                                                    $"Deletion of the table partition '{tablePartition.Label}' must remove exactly one record from the repository in the database, but {result:N0} rows were deleted",
                                                    "Please check consistency of the repository.");
                                        }

                                        CountMetaDataServedRequest(owner, executionOptions, sqlExecutionStep, "count-metadata-table-partitions-drop-table-partition");

                                        // The in-memory partition is removed only after both
                                        // repository deletes succeed, which keeps the cache in
                                        // step with the backing database.
                                        table.TablePartitions.Remove(tablePartition);                                     
                                    }
                                }
                            }
                        }
                    }

                    {
                        // Logged inside the read lock, also when nothing matched. Format arguments
                        // in order: table name, partition code, alias, partition version rows
                        // removed, facts and history rows removed.
                        DcEventLog eventLog = new DcEventLog(owner, executionOptions, "itgendch310", 
                            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch310_user_message_par5").FormatSafe(fullTableName, partitionCode, dataContainerAlias, storeTablePartitionsRecordsAffected, rowsAffected));

                        AddEventLogMessage(owner, executionOptions, sqlExecutionStep, eventLog);
                    }
                }
                finally
                {
                    m_managementLock.ExitReadLock();
                }
            }
            catch (Exception ex)
            {
                // Every failure, including validation inside the locks, is logged as itgendch311
                // with the full exception text and then rethrown unchanged.
                DcEventLog eventLog = new DcEventLog(owner, executionOptions, "itgendch311", ex.ToString());

                AddEventLogMessage(owner, executionOptions, sqlExecutionStep, eventLog);

                throw;
            }
            finally
            {
                // Runs on success and on failure, after the event log entry.
                AddTraceSetSeedingTimer(owner, executionOptions, sqlExecutionStep, traceSetSeedingTimer);
            }

            return result;
        }

        /// <summary>
        /// Sets the seeding approach for a data container.
        /// </summary>
        /// <param name="owner">Owner of resources.</param>
        /// <param name="executionOptions">Execution Execution options.</param>
        /// <param name="sqlExecutionStep">Current execution step.</param>
        /// <param name="manager">Provider manager to get other providers from.</param>
        /// <param name="fullTableName">Name of the table which should get a new seeding approach for its partition(s).</param>
        /// <param name="dataContainerAlias">Data container alias.</param>
        /// <param name="partitionMode">Partition Mode.</param>
        /// <param name="partitionCode">Partition code when applicable; otherwise null.</param>
        /// <param name="seedingApproach">Seeding approach.</param>
        /// <param name="agreementCode">Customer agreement code.</param>
        /// <returns>Records affected.</returns>
        public long SetTableSeedingApproach(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IProviderManager manager,
            string fullTableName,
            string dataContainerAlias,
            SetPartitionMode partitionMode,
            string partitionCode,
            DcUpdateStrategy seedingApproach,
            string agreementCode)
        {
            EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep);

            // Traced before any validation, so rejected requests appear in the trace too.
            DraritixTrace.WriteLine(owner, executionOptions, $"Change table '{fullTableName}' seeding approach to {seedingApproach} for all selected partitions in mode {partitionMode}. Agreement code is '{agreementCode}'.", "itgendci006");

            long result = 0;
            string dataContainerId = null;

            try
            {
                if (!String.IsNullOrEmpty(dataContainerAlias))
                {
                    dataContainerId = manager.GetActiveProviderByConnectionAlias(owner, executionOptions, sqlExecutionStep, dataContainerAlias, true)?.DataContainerId;

                    if (String.IsNullOrEmpty(dataContainerId))
                    {
                        throw new
                            ValidationException(owner, executionOptions,
                                "itgendch342",
                                ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch342_user_message_par1").FormatSafe(dataContainerAlias));
                    }

                    // Besides an empty id, an id equal to
                    // DraretroBasicUtility.DataContainerIdBeforeSet is refused, as a system error
                    // rather than a validation error.
                    if (dataContainerId == DraretroBasicUtility.DataContainerIdBeforeSet)
                    {
                        throw new
                            DraritixSystemException(owner, executionOptions,
                                "itgendci241",
                                $"The data container has an invalid value '{dataContainerId}'.");
                    }
                }
                else
                {
                    // Without an alias, the manager's active connection provider decides which
                    // data container is used.
                    dataContainerId = manager.ActiveConnectionProvider.DataContainerId;

                    if (String.IsNullOrEmpty(dataContainerId))
                    {
                        throw new
                            ValidationException(owner, executionOptions,
                                "itgendch360",
                                ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch360_user_message"));
                    }
                }

                DcDataContainer dataContainer = MaintainDataContainer(owner, executionOptions, sqlExecutionStep, dataContainerId, false);

                if (dataContainer == null)
                {
                    throw new
                        ValidationException(owner, executionOptions,
                            "itgendch343",
                            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch343_user_message_par1").FormatSafe(dataContainerAlias));
                }
                else
                {
                    DraritixTrace.WriteLine(owner, executionOptions,
                        $"Use data container '{dataContainer.Name}' with ID '{dataContainerId}'.",
                        "itgendci007");
                }

                // The provider is looked up by the container's name, not by its id.
                IDataProvider dataProvider = manager.GetActiveDataProviderByDataContainerId(owner, executionOptions, sqlExecutionStep, dataContainer.Name);

                if (dataProvider == null)
                {
                    throw new
                        ValidationException(owner, executionOptions,
                            "itgendch344",
                            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch344_user_message_par1").FormatSafe(dataContainer.Name));
                }

                var targetMetadataResult = dataProvider.GetDatabaseMetadata(owner, executionOptions, sqlExecutionStep);

                if (!targetMetadataResult.Item1.IsSuccessState())
                {
                    throw new
                        DraritixSystemException(owner, executionOptions,
                            "itgendch450",
                            $"Could not retrieve metadata for the data container with name '{dataContainer.Name}' and ID '{dataContainerId}'; status '{targetMetadataResult.Item1}'.");
                }

                DatabaseMetadata targetMetadata = targetMetadataResult.Item2;

                // The table name is resolved against the target provider's own metadata, so names
                // are matched the way that provider qualifies them.
                ObjectDefinition tableDesignHandle = targetMetadata.GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, fullTableName);

                DcTable dcTable = MaintainTable(owner, executionOptions, sqlExecutionStep, dataContainer.Name, dataProvider, tableDesignHandle, false, null, false, out DcDataContainer _);

                if (dcTable == null)
                {
                    throw new
                        ValidationException(owner, executionOptions,
                            "itgendch345",
                            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch345_user_message_par2").FormatSafe(fullTableName, dataContainerId));
                }

                // One served metadata request is counted per call, keyed by the seeding approach,
                // before any partition is touched.
                CountMetaDataServedRequest(owner, executionOptions, sqlExecutionStep, seedingApproach);


                string[] partitionCodes;

                switch (partitionMode)
                {
                    // Takes every partition the table already has in the cache. The codes are
                    // copied under the lock so the parallel loop below works on a snapshot.
                    case SetPartitionMode.MAINTAINED:
                        lock (m_lockPartitionChange)
                        {
                            partitionCodes = dcTable.TablePartitions.Select(value => value.Partition.Code).ToArray();
                        }

                        break;
                    // The single code is used as given and is not checked against the table's
                    // cached partitions here.
                    case SetPartitionMode.SPECIFIED:
                        if (!String.IsNullOrEmpty(partitionCode))
                        {
                            partitionCodes = new[] { partitionCode };
                        }
                        else
                        {
                            throw new
                                ValidationException(owner, executionOptions,
                                    "itgendch424",
                                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch424_user_message_par1").FormatSafe(dataContainerId));
                        }

                        break;
                    // The provider's selected partition codes are used. A failed lookup or a null
                    // selection raises itgendch505 with the provider properties attached. An empty
                    // selection gives an empty list, so nothing is updated and 0 is returned.
                    case SetPartitionMode.SELECTED:
                        var partitionsResult = dataProvider.GetPartitionsCached(owner, executionOptions, sqlExecutionStep, false, true);

                        if (partitionsResult.Item1.IsSuccessState() && partitionsResult.Item2 != null)
                        {
                            partitionCodes = partitionsResult.Item2.SelectedPartitionCodes?.ToArray();
                        }
                        else
                        {
                            partitionCodes = null;
                        }

                        if (partitionCodes == null)
                        {
                            var valiExc =
                                new
                                    ValidationException(owner, executionOptions,
                                        "itgendch505",
                                        ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch505_user_message_par1").FormatSafe(dataContainerId),
                                        ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch505_hint"));

                            dataProvider.AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, valiExc);

                            throw valiExc;
                        }

                        lock (m_lockPartitionChange)
                        {
                            // Keeps only the selected codes that the table already has partitions
                            // for in the cache. Intersect also removes duplicate codes, so each
                            // partition is handled once.
                            partitionCodes = partitionCodes.Intersect(dcTable.TablePartitions.Select(value => value.Partition.Code)).ToArray();
                        }

                        break;
                    default:
                        throw new
                            DraritixSystemException(owner, executionOptions,
                                "itgendci220",
                                $"Unsupported partition mode '{partitionMode}'.");
                }

                if (partitionCodes != null)
                {
                    // Partitions are handled in parallel, with at most GetParallelism at a time.
                    // Exceptions are gathered by ForEachWithAggregatedExceptions rather than
                    // stopping at the first one.
                    ParallelUtility.ForEachWithAggregatedExceptions(owner, executionOptions,
                        partitionCodes,
                        new ParallelOptions
                        {
                            MaxDegreeOfParallelism = GetParallelism(owner, executionOptions, sqlExecutionStep)
                        },
                        (partitionCodeToAssign, state, partitionIndex) =>
                        {
                            QueryObject tablePartitionQuery = new QueryObject();

                            tablePartitionQuery.AddFilter(owner, executionOptions, DcField.TablePartition.Table, CompareOperator.Equals, dcTable.Id);
                            tablePartitionQuery.AddFilter(owner, executionOptions, DcField.TablePartition.Partition, CompareOperator.Equals, partitionCodeToAssign,
                                dataProvider: dataProvider);

                            var queryResult = m_providerOptimized.Query(owner, executionOptions, sqlExecutionStep, DcField.DcFields[C_DC_SCHEMA_NAME][C_DC_TABLE_PARTITION_NAME], tablePartitionQuery);

                            DcTablePartition deployTablePartition = null;

                            // When several rows match, the last one read wins. When no row
                            // matches, deployTablePartition stays null and is passed on like that.
                            using (IDataReader reader = queryResult.Item2.GetReader())
                                while (reader.MoveNext())
                                {
                                    deployTablePartition = new DcTablePartition(owner, executionOptions, sqlExecutionStep, reader, this, dataContainer);
                                }

                            // The partition to change comes from the provider's cached partitions,
                            // looked up by code for each item.
                            DcPartition handlingPartition = dataProvider.GetPartitionsCached(owner, executionOptions, sqlExecutionStep, false, false).Item2?.GetByCode(partitionCodeToAssign);

                            if (handlingPartition != null)
                            {
                                SetPartitionSeedingApproach(owner, executionOptions, sqlExecutionStep,
                                    handlingPartition,
                                    deployTablePartition, seedingApproach, agreementCode);

                                // Counts partitions handed to SetPartitionSeedingApproach, not
                                // database rows. A code the provider's cached partitions do not
                                // know is skipped and not counted.
                                result++;
                            }
                        },
                        ShufflePartitions);
                }
                else
                {
                    throw new
                        ValidationException(owner, executionOptions,
                            "itgendch425",
                            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch425_user_message"));
                }

                return result;
            }
            catch (Exception ex)
            {
                // Call context is attached to the exception before rethrowing. The rows-affected
                // value holds the count reached before the failure.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-set-seeding-approach-container-id", dataContainerId, false);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-set-seeding-approach-rows-affected", result, false);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-set-seeding-approach-container-alias", dataContainerAlias, false);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-set-seeding-approach-table-name", fullTableName, false);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-set-seeding-approach-partition-code", partitionCode, false);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-set-seeding-approach-agreement-code", agreementCode, false);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-set-seeding-approach-partition-mode", partitionMode, false);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-set-seeding-approach-seeding-approach", seedingApproach, false);

                throw;
            }
        }
    }
}
