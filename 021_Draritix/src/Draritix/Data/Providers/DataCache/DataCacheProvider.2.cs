/*
 * Loads the whole data cache repository from the metadata views into memory, links the objects to
 * each other, checks that they are consistent and reports any problems. Data containers,
 * partitions, tables, table partitions and table partition versions are each read in turn and then
 * linked by their IDs. The linking throws at once on any reference to an ID that was not loaded.
 * The consistency checks run under the repository write lock and collect their exceptions and
 * event logs instead of stopping at the first one. After the lock is released the statistics are
 * traced, the collected exceptions are raised, the event logs are registered, and at most one
 * overdue-freshness warning event is fired.
 */
using Draritix.Basics;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace Draritix.Data.Providers.DataCache;

public partial class DataCacheProvider : GenericServiceDataProvider
{
    /// <summary>
    /// Must run before any reader uses dataContainerByName, because that map is replaced here under
    /// the write lock. Every linking step before the lock is needed by the consistency walk, which
    /// reaches versions only through container, table and table partition links.
    /// </summary>
    private void LoadDefinitionsFromDatabaseIntoMemory(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep)
    {
        // Communication messages are loaded first, for the current UTC time floored to whole days.
        // They are not counted in the elapsed time traced at the end, because started is taken
        // after this call.
        LoadAllCommunicationMessagesIntoCache(owner, executionOptions, sqlExecutionStep, DateTime.UtcNow.Floor(TimeSpan.FromDays(1)));

        // Start time for the final duration trace, in UTC.
        DateTime started = DateTime.UtcNow;

        DraritixTrace.WriteLine(owner, executionOptions, "Load all data of repository into memory.", "itgendch838");

        ResultSet rs;
        Int64 recordCnt;

        // Smallest and largest version over all loaded table partition versions; both stay null
        // when no version is loaded.
        decimal? minVersion = null, maxVersion = null;
        string firstDataContainerName = null;

        // Load data containers.
        ExecuteMetaData(owner, executionOptions, sqlExecutionStep, C_Viw_Local_Dc_DataContainer, null, null, out rs, out recordCnt, 0);

        // Each metadata view is read in full: no filter is passed, and only the versions query
        // further down adds one. The reused rs and recordCnt variables are overwritten by each
        // query.
        List<DcDataContainer> dataContainers = rs.MapTo<DcDataContainer>(owner, executionOptions, sqlExecutionStep, null, null).ToList();

        // Taken from the result order before any dictionary is built; it is only used in the
        // closing trace and is null when there are no data containers.
        firstDataContainerName = dataContainers.FirstOrDefault()?.Name;

        // ID lookup used to attach partitions and tables to their container before the name map
        // exists.
        Dictionary<decimal, DcDataContainer> dataContainerById = dataContainers.ToDictionarySafe(owner, executionOptions, bt => bt.Id, bt => bt);

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Data container map has {dataContainerById.Count:N0} elements.",
            "itgendch839",
            LoggingLevel.Debug,
            numberOfRecords: dataContainerById.Count);

        // Load partitions.
        ExecuteMetaData(owner, executionOptions, sqlExecutionStep, C_Viw_Local_Dc_Partition, null, null, out rs, out recordCnt, 0);

        // Partitions are validated and attached to their container one by one; the first unknown
        // container ID aborts the whole load.
        List<DcPartition> repartitions = rs.MapTo<DcPartition>(owner, executionOptions, sqlExecutionStep, null, null).ToList();

        foreach (DcPartition repartition in repartitions)
        {
            // Validation happens before the container lookup, so a partition that fails validation
            // stops the load even if its container exists.
            repartition.ValidateIntialize(owner, executionOptions);

            Decimal dcrId = repartition.DcrId;

            if (dataContainerById.ContainsKey(dcrId))
            {
                DcDataContainer dataContainer = dataContainerById[dcrId];

                repartition.DataContainer = dataContainer;

                // Stored under the partition name through the indexer, so a second partition with
                // the same name in one container replaces the first in that map.
                dataContainer.Partitions[repartition.Name] = repartition;
            }
            else
            {
                // The label is used in the message because the referenced container, which would
                // give more context, does not exist.
                string numbRepFirstTable = repartition.Label;

                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgendch141",
                    $"The partition '{numbRepFirstTable}' refers to a non-existing data container with ID '{dcrId:N0}'.");
            }
        }

        // Built after the loop, so only partitions that passed validation and linking reach this
        // map; it resolves PtnId on table partitions below.
        Dictionary<decimal, DcPartition> repartitionById = repartitions.ToDictionarySafe(owner, executionOptions, bt => bt.Id, bt => bt);

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Partition map has {repartitionById.Count:N0} elements.",
            "itgendch840",
            LoggingLevel.Debug,
            numberOfRecords: repartitionById.Count);

        // Load tables.
        ExecuteMetaData(owner, executionOptions, sqlExecutionStep, C_Viw_Local_Dc_Table, null, null, out rs, out recordCnt, 0);

        List<DcTable> tables = rs.MapTo<DcTable>(owner, executionOptions, sqlExecutionStep, null, null).ToList();

        // Tables are not linked to containers until the versions have been processed; until then
        // this map only serves the table partition lookups.
        Dictionary<decimal, DcTable> tableById = tables.ToDictionarySafe(owner, executionOptions, bt => bt.Id, bt => bt);

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Table map has {tableById.Count:N0} elements.",
            "itgendch841",
            LoggingLevel.Debug,
            numberOfRecords: tableById.Count);

        // Load table partitions.
        ExecuteMetaData(owner, executionOptions, sqlExecutionStep, C_Viw_Local_Dc_TablePartition, null, null, out rs, out recordCnt, 0);

        List<DcTablePartition> tablePartitions = rs.MapTo<DcTablePartition>(owner, executionOptions, sqlExecutionStep, null, null).ToList();

        // Two-level lookup: outer key TbeId, inner key PtnId. For example, a version with TbeId 7
        // and PtnId 3 is resolved by looking up 7 and then 3. The trace below counts tables, not
        // table partitions.
        Dictionary<decimal, Dictionary<decimal, DcTablePartition>> tablePartitionByTableIdAndPartitionId = tablePartitions
            .GroupBy(bt => bt.TbeId)
            .ToDictionarySafe(owner, executionOptions, bt => bt.Key, bt =>
                bt.ToDictionarySafe(owner, executionOptions, bu => bu.PtnId, bv => bv));

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Table partitions map has {tablePartitionByTableIdAndPartitionId.Count:N0} master elements.",
            "itgendch842",
            LoggingLevel.Debug,
            numberOfRecords: tablePartitionByTableIdAndPartitionId.Count);

        // Load table partition versions.
        FilterGroup filter = new FilterGroup(owner, executionOptions);
        // Versions with state 'D' are filtered out in the query itself, so they are never linked,
        // counted or checked.
        filter.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "state", "string", null), CompareOperator.NotEqual, 'D');

        ExecuteMetaData(owner, executionOptions, sqlExecutionStep, C_Viw_Local_Dc_TablePartitionVersion, null, filter, out rs, out recordCnt, 0);

        List<DcTablePartitionVersion> tablePartitionVersions = rs.MapTo<DcTablePartitionVersion>(owner, executionOptions, sqlExecutionStep, null, null).ToList();

        // Links each table partition both ways to its table and, one way, to its partition. A
        // missing table or partition aborts the load.
        foreach (DcTablePartition tablePartition in tablePartitions)
        {
            Decimal tablePartitionTableId = tablePartition.TbeId;
            Decimal tablePartitionPartitionId = tablePartition.PtnId;

            if (tableById.TryGetValue(tablePartitionTableId, out DcTable table))
            {
                tablePartition.Table = table;

                // The add to the table's list is serialized on tablePartitionsLock, a field shared
                // with the rest of this partial class.
                lock (tablePartitionsLock)
                {
                    table.TablePartitions.Add(tablePartition);
                }
            }
            else
            {
                string tpfp = tablePartition.Label;

                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgendch129",
                    $"The table partition '{tpfp}' refers to a non-existing table with ID '{tablePartitionTableId:N0}'.");
            }

            // Link to partition.
            if (repartitionById.TryGetValue(tablePartitionPartitionId, out DcPartition partition))
            {
                // Only the table partition points to the partition; no back-reference is added to
                // the partition here.
                tablePartition.Partition = partition;
            }
            else
            {
                string id = tablePartition.Label;

                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgendch288",
                    $"The table partition '{id}' refers to a non-existing partition with ID '{tablePartitionPartitionId:N0}'.");
            }
        }

        // Now link table partition versions to table partitions.
        int cntOverdueReadyToObsoleted = 0;
        DateTime? firstOverdueReadyToObsoleted = null;

        int cntOverdueObsoletedToDroppable = 0;
        DateTime? firstOverdueObsoletedToDroppable = null;

        // For each version this loop does three things: it links the version to its table
        // partition, updates the overall min and max version, and counts versions that are far
        // behind their freshness deadlines.
        foreach (DcTablePartitionVersion tablePartitionVersion in tablePartitionVersions)
        {
            Decimal tablePartitionVersionTableId = tablePartitionVersion.TbeId;
            Decimal tablePartitionVersionPartitionId = tablePartitionVersion.PtnId;

            // The table ID is resolved first and then the partition ID, so the two error codes
            // tell which level of the lookup failed.
            if (tablePartitionByTableIdAndPartitionId.TryGetValue(tablePartitionVersionTableId, out Dictionary<decimal, DcTablePartition> tablePartitionByPartition))
            {
                if (tablePartitionByPartition.TryGetValue(tablePartitionVersionPartitionId, out DcTablePartition tablePartition))
                {
                    tablePartitionVersion.TablePartition = tablePartition;

                    // The version list receives the versions in result order of the versions view.
                    tablePartition.TablePartitionVersions.Add(tablePartitionVersion);
                }
                else
                {
                    string tpvfp = tablePartitionVersion.Label;

                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgendch447",
                        $"The table partition version '{tpvfp}' refers to a non-existing table partition with partition ID {tablePartitionVersionPartitionId:N0} on table ID {tablePartitionVersionTableId:N0}.");
                }
            }
            else
            {
                string tpvfp = tablePartitionVersion.Label;

                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgendch448",
                    $"The table partition version '{tpvfp}' refers to a non-existing table partition with table ID {tablePartitionVersionTableId:N0} on partition ID {tablePartitionVersionPartitionId:N0}.");
            }

            // Calc min/max version overall.
            if (minVersion == null || tablePartitionVersion.Version < minVersion)
            {
                minVersion = tablePartitionVersion.Version;
            }

            if (maxVersion == null || tablePartitionVersion.Version > maxVersion)
            {
                maxVersion = tablePartitionVersion.Version;
            }

            // Compare with freshness constraint.
            if (tablePartitionVersion.ActiveFlag == 'Y')
            {
                if (tablePartitionVersion.DateAtWhichBecomesObsoleteUtc != null &&
                    tablePartitionVersion.DateLastGotActiveUtc != null)
                {
                    TimeSpan? freshness = tablePartitionVersion.DateAtWhichBecomesObsoleteUtc - tablePartitionVersion.DateLastGotActiveUtc;

                    if (freshness != null)
                    {
                        DateTime? obsoletedAt = tablePartitionVersion.DateAtWhichBecomesObsoleteUtc + freshness;

                        if (obsoletedAt < DateTime.UtcNow.AddDays(-1))
                        {
                            firstOverdueReadyToObsoleted = tablePartitionVersion.DateAtWhichBecomesObsoleteUtc;

                            cntOverdueReadyToObsoleted++;
                        }
                    }
                }
            }

            // Obsoleted versions use the span from the obsolete date to the droppable date, added
            // twice to the droppable date. For example, with obsolete date at day 10 and droppable
            // date at day 11, droppableAt is day 13. It is counted only if day 13 is more than one
            // day before now.
            if (tablePartitionVersion.State == 'O')
            {
                if (tablePartitionVersion.DateAtWhichBecomesDroppableUtc != null &&
                    tablePartitionVersion.DateAtWhichBecomesObsoleteUtc != null)
                {
                    TimeSpan? freshness = tablePartitionVersion.DateAtWhichBecomesDroppableUtc - tablePartitionVersion.DateAtWhichBecomesObsoleteUtc;

                    if (freshness != null)
                    {
                        DateTime? droppableAt = tablePartitionVersion.DateAtWhichBecomesDroppableUtc + freshness + freshness;

                        if (droppableAt < DateTime.UtcNow.AddDays(-1))
                        {
                            firstOverdueObsoletedToDroppable = tablePartitionVersion.DateAtWhichBecomesDroppableUtc;

                            cntOverdueObsoletedToDroppable++;
                        }
                    }
                }
            }
        }

        // Now link tables to data containers.
        foreach (DcTable table in tables)
        {
            Decimal dcrId = table.DcrId;

            if (dataContainerById.TryGetValue(dcrId, out DcDataContainer dataContainer))
            {
                table.DataContainer = dataContainer;

                string fqn = table.FullQualifiedName;

                // A table without a qualified name aborts the load, because it could not be keyed
                // in the container map.
                if (string.IsNullOrEmpty(fqn))
                {
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgendci369",
                        "Missing table name.");
                }

                // Same container instance as dataContainer above; AddSafe is given the owner and
                // options used by its error reporting.
                dataContainerById[dcrId].Tables.AddSafe(owner, executionOptions, fqn, table);
            }
            else
            {
                string tlb = table.Label;

                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgendch094",
                    $"The table '{tlb}' refers to a non-existing data container with ID '{dcrId:N0}'.");
            }
        }

        DraritixTrace.WriteLine(owner, executionOptions, "Check consistency of loaded data.", "itgendch843");

        // Counters are incremented while walking the container tree, so they only include objects
        // reachable from a container.
        Int64 dataContainerCount = 0;
        Int64 partitionCount = 0;
        Int64 tableCount = 0;
        Int64 tablePartitionCount = 0;
        Int64 tablePartitionVersionCount = 0;

        // Collects failures from every CheckConsistency call, so that all problems are reported
        // together instead of only the first.
        List<Exception> exceptions = new();

        // Event logs from all levels are merged into one queue and registered after the lock is
        // released.
        ConcurrentQueue<DcEventLog> dcEventLogs = new();

        // Lock entire dictionary to check consistency to prevent a heavy scanner to compare versions that
        // are changed in that same group due to data synchonization.
        repositoryLock.EnterWriteLock();
        try
        {
            // Replaced inside the write lock, so readers taking the read lock cannot see the new
            // map until all checks have finished. A container without a name throws here, and the
            // finally block still releases the lock.
            dataContainerByName =

                dataContainers.ToDictionarySafe(owner, executionOptions, bt => bt.Name ?? throw new DraritixSystemException(owner, executionOptions, "itgendci357", "Name missing."), bt => bt);

            foreach (DcDataContainer dataContainer in dataContainerByName.Values)
            {
                dataContainerCount++;

                ConcurrentQueue<DcEventLog>? dataContainerLogs = null;

                try
                {
                    // When the check throws, the logs variable stays null, so the finally block
                    // adds logs only from calls that returned.
                    dataContainerLogs = dataContainer.CheckConsistency(owner, executionOptions);
                }
                catch (Exception ex)
                {
                    exceptions.Add(ex);
                }
                finally
                {
                    if (dataContainerLogs != null) foreach (DcEventLog log in dataContainerLogs) dcEventLogs.Enqueue(log);
                }

                // Partitions are checked per container, after the container itself.
                foreach (DcPartition partition in dataContainer.Partitions.Values)
                {
                    partitionCount++;

                    ConcurrentQueue<DcEventLog>? partitionLogs = null;

                    try
                    {
                        partitionLogs = partition.CheckConsistency(owner, executionOptions);
                    }
                    catch (Exception ex)
                    {
                        exceptions.Add(ex);
                    }
                    finally
                    {
                        if (partitionLogs != null) foreach (DcEventLog log in partitionLogs) dcEventLogs.Enqueue(log);
                    }
                }

                // Tables are checked before their table partitions and versions.
                foreach (DcTable table in dataContainer.Tables.Values)
                {
                    tableCount++;

                    ConcurrentQueue<DcEventLog>? tableLogs = null;

                    try
                    {
                        tableLogs = table.CheckConsistency(owner, executionOptions);
                    }
                    catch (Exception ex)
                    {
                        exceptions.Add(ex);
                    }
                    finally
                    {
                        if (tableLogs != null) foreach (DcEventLog log in tableLogs) dcEventLogs.Enqueue(log);
                    }

                    foreach (DcTablePartition tablePartition in table.TablePartitions)
                    {
                        tablePartitionCount++;

                        // Versions are checked before the table partition that holds them, and the
                        // table partition check also receives the manager.
                        foreach (DcTablePartitionVersion tablePartitionVersion in tablePartition.TablePartitionVersions)
                        {
                            tablePartitionVersionCount++;

                            ConcurrentQueue<DcEventLog>? tablePartitionVersionLogs = null;

                            try
                            {
                                tablePartitionVersionLogs = tablePartitionVersion.CheckConsistency(owner, executionOptions);
                            }
                            catch (Exception ex)
                            {
                                exceptions.Add(ex);
                            }
                            finally
                            {
                                if (tablePartitionVersionLogs != null) foreach (DcEventLog log in tablePartitionVersionLogs) dcEventLogs.Enqueue(log);
                            }
                        }

                        ConcurrentQueue<DcEventLog>? tablePartitionLogs = null;

                        try
                        {
                            tablePartitionLogs = tablePartition.CheckConsistency(owner, executionOptions, base.Manager);
                        }
                        catch (Exception ex)
                        {
                            exceptions.Add(ex);
                        }
                        finally
                        {
                            if (tablePartitionLogs != null) foreach (DcEventLog log in tablePartitionLogs) dcEventLogs.Enqueue(log);
                        }
                    }
                }
            }

            // Check consistency at system level - e.g. number of elements match.
            ConcurrentQueue<DcEventLog>? systemLogs = null;

            try
            {
                // Runs last, after every object-level check, to compare counts across the whole
                // repository.
                systemLogs = CheckConsistency(owner, executionOptions, sqlExecutionStep);
            }
            catch (Exception ex)
            {
                exceptions.Add(ex);
            }
            finally
            {
                if (systemLogs != null) foreach (DcEventLog log in systemLogs) dcEventLogs.Enqueue(log);
            }
        }
        finally
        {
            // Releasing the lock in finally keeps readers from blocking forever if anything inside
            // throws without being caught.
            repositoryLock.ExitWriteLock();
        }

        // The statistics and overdue counts are traced before the collected exceptions are raised,
        // so they are logged even for a repository that fails its checks.
        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Consistency of repository checked, statistics: {dataContainerCount:N0} data containers, {partitionCount:N0} partitions, {tableCount:N0} tables, {tablePartitionCount:N0} table partitions, {tablePartitionVersionCount:N0} table partition versions.",
            "itgendch844");

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"{cntOverdueReadyToObsoleted:N0} table partitions far overdue freshness to have Ready state for inclusion in queries.",
            "itgendch845",
            numberOfRecords: cntOverdueReadyToObsoleted);

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"{cntOverdueObsoletedToDroppable:N0} table partitions far overdue freshness to have Obsoletion state.",
            "itgendch846",
            numberOfRecords: cntOverdueObsoletedToDroppable);

        DraritixTrace.WriteLine(owner, executionOptions, $"Table partition version min overall: {minVersion}, max overall: {maxVersion}.", "itgendch847");

        DraritixTrace.WriteLine(owner, executionOptions, "Data container name first: " + firstDataContainerName + ".", "itgendch848");

        // Runs outside the lock, after all tracing; the event logs below are registered only if
        // this call returns.
        if (exceptions.Any())
        {
            ErrorConstants.ThrowOneOrMoreExceptions(owner, executionOptions, exceptions);
        }

        // The provider may be null; it is passed unchanged to RegisterEvents together with all
        // collected logs.
        AnsiSqlProviderBase? ansiSqlProvider = CreateProvider(owner, executionOptions, sqlExecutionStep);

        RegisterEvents(owner, executionOptions, sqlExecutionStep, ansiSqlProvider, dcEventLogs);

        // At most one warning event is fired. When both counters are positive, one combined event
        // carries all four values; otherwise an event is fired for whichever counter is positive.
        if (cntOverdueReadyToObsoleted > 0 || cntOverdueObsoletedToDroppable > 0)
        {
            if (cntOverdueReadyToObsoleted > 0 && cntOverdueObsoletedToDroppable > 0)
            {
                // The translated message is filled with the counts and dates in the order given
                // here, which must match the placeholders of the translation key.
                EventContext ec = new()
                {
                    ActionName = StringifyFormat.FormatSafe
                        (
                            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch646_user_message_par4"),
                            cntOverdueReadyToObsoleted,
                            firstOverdueReadyToObsoleted,
                            cntOverdueObsoletedToDroppable,
                            firstOverdueObsoletedToDroppable
                        )
                };

                Manager.FireEvent
                (
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    "itgendch646",
                    EventType.DataCacheReadyAndObsoletionOverdueWarning,
                    ec
                );
            }
            else if (cntOverdueReadyToObsoleted > 0)
            {
                // Two-value message: the ready-overdue count and its date.
                EventContext ec = new()
                {
                    ActionName = StringifyFormat.FormatSafe
                        (
                            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch440_user_message_par2"),
                            cntOverdueReadyToObsoleted,
                            firstOverdueReadyToObsoleted
                        )
                };

                Manager.FireEvent
                (
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    "itgendch440",
                    EventType.DataCacheReadyOverdueWarning,
                    ec
                );
            }
            else if (cntOverdueObsoletedToDroppable > 0)
            {
                // Two-value message: the obsoletion-overdue count and its date.
                EventContext ec = new()
                {
                    ActionName = StringifyFormat.FormatSafe(
                        ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch445_user_message_par2"),
                        cntOverdueObsoletedToDroppable, firstOverdueObsoletedToDroppable)
                };

                Manager.FireEvent
                (
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    "itgendch445",
                    EventType.DataCacheObsoletionOverdueWarning,
                    ec
                );
            }
        }

        // The elapsed time covers everything after the message load, including the consistency
        // checks and event registration.
        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Finished load of all data of repository into memory in {(DateTime.UtcNow - started).TotalMilliseconds:N0} ms.",
            "itgendch849");
    }
}
