/*
 * Loads the data cache's definitions from the backing repository into memory and installs them as
 * the provider's current set. It reads five tables in dependency order: data containers,
 * partitions, tables, table partitions, and finally table partition versions filtered to state
 * 'D'. Each result is mapped to objects, indexed by ID and wired to its parents and children, and
 * any dangling ID throws. While linking versions it also tracks the version range and counts
 * versions that look far overdue for Ready or Obsoletion. Under the cache write lock it installs
 * the new container map and runs every object's consistency check, collecting failures instead of
 * stopping at the first one; afterwards it traces statistics, throws the collected failures,
 * registers the event logs and fires at most one overdue warning.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using Draritix.Basics;


namespace Draritix.Data.Providers.DataCache;


/// <summary>
/// This DataCache is meant for encapsulating repositories of data as database views/query results and the definitions thereof (data, table, table access).
/// </summary>
public partial class DataCacheProvider : GenericServiceDataProvider
{
    /// <summary>
    /// All database reads and all object linking happen before cacheLock is taken, so the write
    /// lock is held only for swapping in the container map and running the checks. A dangling
    /// reference throws before this.dataContainers is assigned, so the previously installed
    /// container map stays in place.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    private void LoadDefinitionsFromDatabaseIntoMemory(
        GlobalState owner,
        ExecutionOptions executionOptions, 
        SqlExecutionStep sqlExecutionStep)
    {
        // The current UTC time is passed truncated to a whole day, so every load within the same
        // UTC day passes the same value; for example 14:37 becomes 00:00 of that day.
        this.ResetWarning(owner, executionOptions, sqlExecutionStep, DateTime.UtcNow.Truncate(TimeSpan.FromDays(1)));

        // Start time for the elapsed-milliseconds figure traced at the very end of the method.
        DateTime start = DateTime.UtcNow;

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Load all data of repository into memory.",
            "itgendch838");

        // One result set variable is the out target of all five Pluck calls; each result is mapped
        // to a list before the next call overwrites it.
        ResultSet dataContainerResultSet;
        long recordCount;

        // Lowest and highest Version among the loaded table partition versions; both stay null,
        // and trace as empty text, when no version is loaded.
        decimal? tablePartitionVersionMin = null;
        decimal? tablePartitionVersionMax = null;
        // Name of the first container returned, traced at the end; null when the containers table
        // has no rows.
        string dataContainerNameFirst = null;

        // No filter group is passed here, so every data container row is read.
        this.Pluck(
            owner,
            executionOptions,
            sqlExecutionStep,
            GetDataContainersTableName(),
            null,
            null,
            out dataContainerResultSet,
            out recordCount);

        List<DcDataContainer> dataContainers = dataContainerResultSet
                                                   .MapTo<DcDataContainer>(
                                                       owner,
                                                       executionOptions,
                                                       sqlExecutionStep)
                                                   .ToList();

        // FirstOrDefault with the null-conditional keeps an empty container list from throwing
        // here.
        dataContainerNameFirst = dataContainers.FirstOrDefault()?.Name;

        // At least get an exception on the ID here to avoid future problems with data container trying to do 
        // database queries while having the lock for this DataCacheProvider instance.
        Dictionary<decimal, DcDataContainer> dataContainerMap = dataContainers
            .ToDictionarySafe(
                owner,
                executionOptions,
                dcd => dcd.DcrId,
                dcd => dcd);

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Data container map has {dataContainerMap.Count:N0} elements.",
           "itgendch839");
        
        // Partitions are read after containers because each one is attached to its container
        // through dataContainerMap.
        this.Pluck(
            owner,
            executionOptions,
            sqlExecutionStep,
            GetPartitionsTableName(),
            null,
            null,
            out dataContainerResultSet,
            out recordCount);

        // The partition list is kept after this point because partitionMap is built from it after
        // the linking loop.
        var partitions = dataContainerResultSet
                             .MapTo<DcPartition>(
                                 owner,
                                 executionOptions,
                                 sqlExecutionStep)
                             .ToList();


        // Links each partition both ways: the partition points at its container, and the
        // container's Partitions collection holds it under the partition name.
        foreach (DcPartition partition in partitions)
        {
            decimal dcrid = partition.DcrId;

            // A partition whose DcrId has no entry in dataContainerMap stops the whole load with
            // the exception below.
            if (dataContainerMap.ContainsKey(dcrid))
            {
                var dataContainer = dataContainerMap[dcrid];

                partition.DataContainer                = dataContainer;
                dataContainer.Partitions[partition.Name] = partition;
            }
            else
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgendch141",
                    $"The partition '{partition.Label}' refers to a non-existing data container with ID '{dcrid:N0}'.");
            }
        }

        // Keyed by partition Id, not by DcrId as above; table partitions resolve their PtnId
        // through this map.
        Dictionary<decimal, DcPartition> partitionMap = partitions
                                                            .ToDictionarySafe(
                                                                owner,
                                                                executionOptions,
                                                                p => p.Id,
                                                                p => p);

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Partition map has {partitionMap.Count:N0} elements.",
            "itgendch840");

        this.Pluck(
            owner,
            executionOptions,
            sqlExecutionStep,
            GetTablesTableName(),
            null,
            null,
            out dataContainerResultSet,
            out recordCount);

        // Tables are indexed by Id now but attached to their containers only after the versions
        // loop.
        List<DcTable> tables = dataContainerResultSet
                                   .MapTo<DcTable>(
                                       owner,
                                       executionOptions,
                                       sqlExecutionStep)
                                   .ToList();

        Dictionary<decimal, DcTable> tableMap = tables
                                                    .ToDictionarySafe(
                                                        owner,
                                                        executionOptions,
                                                        p => p.Id,
                                                        p => p);

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Table map has {tableMap.Count:N0} elements.",
            "itgendch841");

        this.Pluck(
            owner,
            executionOptions,
            sqlExecutionStep,
            GetTablePartitionsTableName(),
            null,
            null,
            out dataContainerResultSet,
            out recordCount);

        // The flat list is kept for the linking loop below, while the grouped map serves the
        // version lookup.
        var tablePartitions = dataContainerResultSet
                                  .MapTo<DcTablePartition>(
                                      owner,
                                      executionOptions,
                                      sqlExecutionStep)
                                  .ToList();

        // Two-level index: the outer key is the table ID (TbeId) and the inner key is the
        // partition ID (PtnId), so a row with TbeId 7 and PtnId 3 is found as
        // tablePartitionMap[7][3]. Only the outer count is traced below.
        Dictionary<decimal, Dictionary<decimal, DcTablePartition>> tablePartitionMap = tablePartitions
                                                                                           .GroupBy(
                                                                                               tp => tp.TbeId)
                                                                                           .ToDictionarySafe(
                                                                                               owner,
                                                                                               executionOptions,
                                                                                               g => g.Key,
                                                                                               g => g.ToDictionarySafe(
                                                                                                   owner,
                                                                                                   executionOptions,
                                                                                                   x => x.PtnId,
                                                                                                   x => x));

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Table partitions map has {tablePartitionMap.Count:N0} master elements.",
            "itgendch842");

        // Builds the condition state = 'D' for the versions read; the compared value is passed as
        // a char.
        FilterGroup filterGroup = new FilterGroup(owner, executionOptions);

        DatabaseColumn stateResultSet =
                new DatabaseColumn(owner, executionOptions, "state", "string");

        filterGroup.Add(
            owner,
            executionOptions,
            stateResultSet,
            CompareOperator.Equals,
            'D');

        // Unlike the four earlier reads, this one passes a filter group, so only matching version
        // rows are read and linked.
        this.Pluck(
            owner,
            executionOptions,
            sqlExecutionStep,
            GetTablePartitionVersionsTableName(),
            null,
            filterGroup, // Only D should be loaded to reduce memory footprint.
            out dataContainerResultSet,
            out recordCount);

        // Only versions returned by the filtered read take part in the linking, range and overdue
        // checks below.
        List<DcTablePartitionVersion> tablePartitionVersions = dataContainerResultSet
                                                                   .MapTo<DcTablePartitionVersion>(
                                                                       owner,
                                                                       executionOptions,
                                                                       sqlExecutionStep)
                                                                   .ToList();

        // Each table partition must resolve both its table and its partition; the table lookup
        // comes first, so a row missing both reports the missing table.
        foreach (DcTablePartition tablePartition in tablePartitions)
        {
            decimal tableId = tablePartition.TbeId;
            decimal partitionId = tablePartition.PtnId;

            if (tableMap.TryGetValue(tableId, out var table))
            {
                tablePartition.Table = table;

                lock (nhf)
                {
                    table.TablePartitions.Add(tablePartition);
                }
            }
            else
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgendch129",
                    $"The table partition '{tablePartition.Label}' refers to a non-existing table with ID '{tableId:N0}'.");
            }

            // Partition lookup uses partitionMap, keyed by partition Id, so PtnId must match a
            // partition Id rather than a name.
            if (partitionMap.TryGetValue(partitionId, out var partition))
            {
                tablePartition.Partition = partition;
            }
            else
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgendch288",
                    $"The table partition '{tablePartition.Label}' refers to a non-existing partition with ID '{partitionId:N0}'.");
            }
        }

        // Count of active versions past the Ready threshold, and the obsolete date recorded for
        // the warning message.
        int tablePartitionVersionsReadyOverdue = 0;
        DateTime? tablePartitionVersionReadyOverdueMax = null;

        // Count of 'O' versions past the Obsoletion threshold, and the droppable date recorded for
        // the warning message.
        int tablePartitionVersionsObsoletionOverdue = 0;
        DateTime? tablePartitionVersionObsoletionOverdueMax = null;

        // Each version is resolved through the two-level map; an unknown table ID and an unknown
        // partition ID on a known table throw with different messages.
        foreach (DcTablePartitionVersion tablePartitionVersion in tablePartitionVersions)
        {
            decimal tableId = tablePartitionVersion.TbeId;
            decimal partitionId = tablePartitionVersion.PtnId;

            if (tablePartitionMap.TryGetValue(tableId, out var table))
            {
                if (table.TryGetValue(partitionId, out var tablePartition))
                {
                    // Set top-down reference.
                    tablePartitionVersion.SetTablePartition(tablePartition);

                    // Record bottom-up reference.
                    tablePartition.TablePartitionVersions.Add(tablePartitionVersion);
                }
                else
                {
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgendch447",
                        $"The table partition version '{tablePartitionVersion.Label}' refers to a non-existing table partition with partition ID {partitionId:N0} on table ID {tableId:N0}.");
                }
            }
            else
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgendch448",
                    $"The table partition version '{tablePartitionVersion.Label}' refers to a non-existing table partition with table ID {tableId:N0} on partition ID {partitionId:N0}.");
            }

            // Nullable comparisons: the first version seen sets both bounds because they start
            // null, and later versions only widen the range.
            if (tablePartitionVersionMin is null
                || tablePartitionVersion.Version < tablePartitionVersionMin)
            {
                tablePartitionVersionMin = tablePartitionVersion.Version;
            }

            if (tablePartitionVersionMax is null
                || tablePartitionVersion.Version > tablePartitionVersionMax)
            {
                tablePartitionVersionMax = tablePartitionVersion.Version;
            }

            // Only versions flagged 'Y' are checked for a late Ready state. Subtracting DateTime?
            // values yields null when either date is null, which skips the check.
            if (tablePartitionVersion.ActiveFlag == 'Y')
            {
                TimeSpan? ageWindow = tablePartitionVersion.DateAtWhichBecomesObsoleteUtc
                                      - tablePartitionVersion.DateLastGotActiveUtc;

                if (ageWindow is not null)
                {
                    // The overdue point lies one window past the obsolete date. Example: last
                    // active day 10, obsolete day 12, window 2 days, overdue point day 14; it
                    // counts once the current time is later than day 15, because the comparison
                    // allows one more day.
                    DateTime? readyOverdueTime = tablePartitionVersion.DateAtWhichBecomesObsoleteUtc?.Add(ageWindow.Value);

                    if (readyOverdueTime is not null && readyOverdueTime < DateTime.UtcNow.AddDays(-1))
                    {
                        // The obsolete date of the counted version is kept for the warning text;
                        // each later match overwrites it.
                        tablePartitionVersionReadyOverdueMax = tablePartitionVersion.DateAtWhichBecomesObsoleteUtc;
                        tablePartitionVersionsReadyOverdue++;
                    }
                }
            }

            // Only versions whose State is 'O' are checked, using the span between their obsolete
            // and droppable dates.
            if (tablePartitionVersion.State == 'O')
            {
                TimeSpan? retainWindow = tablePartitionVersion.DateAtWhichBecomesDroppableUtc
                                         - tablePartitionVersion.DateAtWhichBecomesObsoleteUtc;

                if (retainWindow is not null)
                {
                    // The window is added twice past the droppable date. Example: obsolete day 12,
                    // droppable day 15, window 3 days, overdue point day 21; it counts once the
                    // current time is past day 22.
                    DateTime? obsoletionOverdueTime = tablePartitionVersion.DateAtWhichBecomesDroppableUtc?.Add(retainWindow.Value).Add(retainWindow.Value);

                    if (obsoletionOverdueTime is not null && obsoletionOverdueTime < DateTime.UtcNow.AddDays(-1))
                    {
                        // The droppable date of the counted version is kept for the warning text;
                        // each later match overwrites it.
                        tablePartitionVersionObsoletionOverdueMax = tablePartitionVersion.DateAtWhichBecomesDroppableUtc;
                        tablePartitionVersionsObsoletionOverdue++;
                    }
                }
            }
        }

        // Each table joins its container's Tables collection under FullQualifiedName; a table
        // whose DcrId has no container stops the load.
        foreach (DcTable dcTable in tables)
        {
            decimal dcrid = dcTable.DcrId;

            if (dataContainerMap.TryGetValue(dcrid, out var dataContainer))
            {
                dcTable.DataContainer = dataContainer;

                // The container is found again through the map indexer, although the TryGetValue
                // above already returned the same object.
                dataContainerMap[dcrid].Tables.AddSafe(
                    owner,
                    executionOptions,
                    dcTable.FullQualifiedName,
                    dcTable);
            }
            else
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgendch094",
                    $"The table '{dcTable.Label}' refers to a non-existing data container with ID '{dcrid:N0}'.");
            }
        }

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Check consistency of loaded data.",
            "itgendch843");

        // Counters filled during the consistency walk; each object is counted even when its own
        // check throws.
        long dcCount = 0;
        long partitionCount = 0;
        long tableCount = 0;
        long tablePartitionCount = 0;
        long tablePartitionVersionCount = 0;

        // -- Set results
        List<Exception> exceptions = new();
        // Exceptions and event logs from every check are collected here, so one failing check does
        // not prevent the remaining checks from running.
        ConcurrentQueue<DcEventLog> dcEventLogs = new();

        // Other users of cacheLock are held off while the container map is replaced and all checks
        // run; the finally block releases the lock even if building the new map throws.
        cacheLock.EnterWriteLock();

        try
        {
            // Replaces the provider's container set, keyed by lowercased name, so names that
            // differ only in case end up under the same key.
            this.dataContainers = dataContainers
                                     .ToDictionarySafe(
                                         owner,
                                         executionOptions,
                                         dcd => dcd.Name.ToLowerInvariant(),
                                         dcd => dcd);

            // Walk order per container: the container itself, then its partitions, then each
            // table, with each table partition's versions checked before the table partition
            // itself.
            foreach (
                DcDataContainer dataContainer in this.dataContainers.Values)
            {
                ConcurrentQueue<DcEventLog> dataContainerEvents = null;

                // When a check throws, its result stays null, so the finally block enqueues
                // nothing for that object and only the exception is kept.
                try
                {
                    dataContainerEvents =
                        dataContainer.CheckConsistency(owner, executionOptions);
                }
                catch (Exception exception)
                {
                    exceptions.Add(exception);
                }
                finally
                {
                    if (dataContainerEvents != null)
                    {
                        foreach (DcEventLog dcEventLog in dataContainerEvents)
                        {
                            dcEventLogs.Enqueue(dcEventLog);
                        }
                    }
                }

                foreach (var partition in dataContainer.Partitions.Values)
                {
                    ConcurrentQueue<DcEventLog> partitionEvents = null;

                    try
                    {
                        partitionEvents =
                            partition.CheckConsistency(owner, executionOptions);
                    }
                    catch (Exception exception)
                    {
                        exceptions.Add(exception);
                    }
                    finally
                    {
                        if (partitionEvents != null)
                        {
                            foreach (DcEventLog dcEventLog in partitionEvents)
                            {
                                dcEventLogs.Enqueue(dcEventLog);
                            }
                        }
                    }

                    partitionCount++;
                }


                foreach (var table in dataContainer.Tables.Values)
                {
                    ConcurrentQueue<DcEventLog> tableEvents = null;

                    try
                    {
                        tableEvents =
                            table.CheckConsistency(owner, executionOptions);
                    }
                    catch (Exception exception)
                    {
                        exceptions.Add(exception);
                    }
                    finally
                    {
                        if (tableEvents != null)
                        {
                            foreach (DcEventLog dcEventLog in tableEvents)
                            {
                                dcEventLogs.Enqueue(dcEventLog);
                            }
                        }
                    }

                    foreach (var tablePartition in table.TablePartitions)
                    {
                        foreach (var tablePartitionVersion in tablePartition.TablePartitionVersions)
                        {
                            ConcurrentQueue<DcEventLog> tablePartitionVersionsEvents = null;

                            try
                            {
                                tablePartitionVersionsEvents =
                                    tablePartitionVersion.CheckConsistency(owner, executionOptions);
                            }
                            catch (Exception exception)
                            {
                                exceptions.Add(exception);
                            }
                            finally
                            {
                                if (tablePartitionVersionsEvents != null)
                                {
                                    foreach (DcEventLog dcEventLog in tablePartitionVersionsEvents)
                                    {
                                        dcEventLogs.Enqueue(dcEventLog);
                                    }
                                }
                            }

                            tablePartitionVersionCount++;
                        }


                        ConcurrentQueue<DcEventLog> tablePartitionEvents = null;

                        try
                        {
                            tablePartitionEvents =
                                tablePartition.CheckConsistency(owner, executionOptions);
                        }
                        catch (Exception exception)
                        {
                            exceptions.Add(exception);
                        }
                        finally
                        {
                            if (tablePartitionEvents != null)
                            {
                                foreach (DcEventLog dcEventLog in tablePartitionEvents)
                                {
                                    dcEventLogs.Enqueue(dcEventLog);
                                }
                            }
                        }

                        tablePartitionCount++;
                    }

                    tableCount++;
                }

                dcCount++;
            }


            // The provider-wide check runs last, still under the write lock, after every
            // per-object check has run.
            try
            {
                ConcurrentQueue<DcEventLog> dataCacheEvents = this.CheckConsistency(owner, executionOptions, sqlExecutionStep);
                foreach (DcEventLog dcEventLog in dataCacheEvents)
                {
                    dcEventLogs.Enqueue(dcEventLog);
                }
            }
            catch (Exception exception)
            {
                exceptions.Add(exception);
            }
        }
        finally
        {
            // Released before any tracing and before the collected exceptions are thrown.
            this.cacheLock.ExitWriteLock();
        }

        // These traces are written even when checks failed, because the collected exceptions are
        // thrown only after them.
        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Consistency of repository checked, statistics: {dcCount:N0} data containers, {partitionCount:N0} partitions, {tableCount:N0} tables, {tablePartitionCount:N0} table partitions, {tablePartitionVersionCount:N0} table partition versions.",
            "itgendch844");

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"{tablePartitionVersionsReadyOverdue:N0} table partitions far overdue freshness to have Ready state for inclusion in queries.",
            "itgendch845");

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"{tablePartitionVersionsObsoletionOverdue:N0} table partitions far overdue freshness to have Obsoletion state.",
            "itgendch846");

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Table partition version min overall: {tablePartitionVersionMin}, max overall: {tablePartitionVersionMax}.",
            "itgendch847");

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Data container name first: {dataContainerNameFirst}.",
            "itgendch848");

        // When any check failed, this throws; the event logs are then not registered and no
        // overdue warning fires.
        if (exceptions.Any())
        {
            ErrorConstants.ThrowOneOrMoreExceptions(
                owner,
                executionOptions,
                exceptions);
        }

        // Collected event logs are passed to the backing database provider only after every check
        // succeeded.
        this.RegisterEvents(owner, executionOptions, sqlExecutionStep, this.BackingDatabaseProvider, dcEventLogs);

        // At most one warning fires: the combined event when both counts are positive, otherwise
        // the event for whichever count is positive.
        if(tablePartitionVersionsReadyOverdue > 0 || tablePartitionVersionsObsoletionOverdue > 0)
        {
            if(tablePartitionVersionsReadyOverdue > 0 && tablePartitionVersionsObsoletionOverdue > 0)
            {
                // The translated message template receives the Ready count and date, then the
                // Obsoletion count and date, in that order.
                this.Manager.FireEvent(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    "itgendch646",
                    EventType.DataCacheReadyAndObsoletionOverdueWarning,
                    new EventContext
                    {
                        ActionName = 
                            StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations)
                                .GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch646_user_message_par4"), tablePartitionVersionsReadyOverdue, tablePartitionVersionReadyOverdueMax, tablePartitionVersionsObsoletionOverdue, tablePartitionVersionObsoletionOverdueMax)
                    }, null);
            }
            else if(tablePartitionVersionsReadyOverdue > 0)
            {
                // Only the Ready count and its recorded obsolete date fill this message template.
                this.Manager.FireEvent(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    "itgendch440",
                    EventType.DataCacheReadyOverdueWarning,
                    new EventContext
                    {
                        ActionName = StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch440_user_message_par2"), tablePartitionVersionsReadyOverdue, tablePartitionVersionReadyOverdueMax)
                    }, null);
            }
            else
            {
                // Reached only when the Obsoletion count alone is positive; its count and recorded
                // droppable date fill the template.
                this.Manager.FireEvent(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    "itgendch445",
                    EventType.DataCacheObsoletionOverdueWarning,
                    new EventContext
                    {
                        ActionName =
                            StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch445_user_message_par2"), tablePartitionVersionsObsoletionOverdue, tablePartitionVersionObsoletionOverdueMax)
                    }, null);
            }
        }

        // The elapsed time covers the whole load, including reads, checks, event registration and
        // any warning event.
        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Finished load of all data of repository into memory in {(DateTime.UtcNow - start).TotalMilliseconds:N0} ms.",
            "itgendch849");
    }
}
