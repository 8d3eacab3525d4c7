/*
 * Drops cached table partition versions. One routine picks the versions whose droppable date has
 * passed, deletes their facts in parallel per facts table, and then detaches them from their
 * in-memory partitions. Another routine marks versions as dropped in the metadata table in batches
 * and mirrors the change on the objects. The number of delete threads starts from a configured
 * maximum, which is cut back when the backing SQL provider pools connections so that two pooled
 * connections stay free. The actual facts deletion runs in
 * DropRequestState.DeleteObsoletePartitions, which receives the call's options, runtime limit,
 * context and start time through that state object.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;

using Draritix.Basics;


namespace Draritix.Data.Providers.DataCache
{
    public partial class DataCacheProvider : GenericServiceDataProvider
    {
        /// <summary>
        /// Returns the number of versions whose facts were sent for deletion. Versions that are
        /// active, that have no table hash, or that are not yet droppable are not counted. A null
        /// droppableBeforeUtc drops every non-active version regardless of its date, and
        /// maxRuntimeSec is handed to the delete work as its database runtime limit.
        /// </summary>
        private int DropTablePartitionVersions(GlobalState globalState, ExecutionOptions options, SqlExecutionStep sqlExecutionStep, DcTablePartitionVersion[] tablePartitionVersions, DateTime? droppableBeforeUtc, string contextLabel, int? maxRuntimeSec)
        {
            GlobalState owner = globalState;
            ExecutionOptions executionOptions = options;
            int? maxRuntimeDatabaseSec = maxRuntimeSec;
            DataCacheProvider dataCacheProvider = this;
            SqlExecutionStep sqlExecutionStep2 = sqlExecutionStep;
            string context = contextLabel;
            // Null input is an error, while an empty array is a normal no-op that returns zero.
            if (tablePartitionVersions == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgendch290", "Table partition versions missing.", null, null, null, null, false);
            }

            if (tablePartitionVersions.Length == 0)
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"There are no table partition versions to drop (context '{context}').", "itgendci228", LoggingLevel.Debug);
                return 0;
            }

            // Taken before any filtering, so the parallel deletes receive the start time of the
            // whole call.
            DateTime dateStartMethodUtc = DateTime.UtcNow;
            // Collects the versions that will actually be deleted; its count is the return value.
            List<DcTablePartitionVersion> list = new List<DcTablePartitionVersion>();
            if (!droppableBeforeUtc.HasValue)
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Drop {tablePartitionVersions.Length:N0} table partition versions irrespective of droppable date with context '{context}'.", "itgendci175", LoggingLevel.Debug, null, null, null, tablePartitionVersions.Length);
            }
            else
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Drop {tablePartitionVersions.Length:N0} table partition versions when droppable date is before {droppableBeforeUtc} (UTC) with context '{context}'.", "itgendci176", LoggingLevel.Debug, null, null, null, tablePartitionVersions.Length);
            }

            int num = 0;
            DcTablePartitionVersion[] array = tablePartitionVersions;
            foreach (DcTablePartitionVersion dcTablePartitionVersion in array)
            {
                // Each version, its partition and its table are validated before their properties
                // are read, so a broken chain fails here before any delete starts.
                dcTablePartitionVersion.Validate(owner, executionOptions);
                DcTablePartition tablePartition = dcTablePartitionVersion.TablePartition;
                tablePartition.Validate(owner, executionOptions);
                DcTable table = tablePartition.Table;
                table.Validate(owner, executionOptions);
                // A version qualifies when no cutoff is given or when its droppable date is
                // strictly earlier than the cutoff. A version that becomes droppable exactly at
                // the cutoff is kept.
                if (!droppableBeforeUtc.HasValue || dcTablePartitionVersion.DateAtWhichBecomesDroppableUtc < droppableBeforeUtc)
                {
                    // Active versions are not deleted now. An event is logged for each one, and
                    // they stay attached to their partition.
                    if (dcTablePartitionVersion.ActiveFlag == 'Y')
                    {
                        RegisterEventLog(owner, executionOptions, sqlExecutionStep2, new DcEventLog(owner, executionOptions, "itgendch548", $"Postpone drop of table partition version '{dcTablePartitionVersion.Label}' since it is still in active use within context '{context}'.", table.DataContainer.Id, table.Id, dcTablePartitionVersion.Id, tablePartition.Id, tablePartition.Partition.Id, null, null, null, null, null, null, null, null, dcTablePartitionVersion.Label, null, null), false);
                    }
                    else if (!string.IsNullOrEmpty(table.TableDefinitionMd5))
                    {
                        list.Add(dcTablePartitionVersion);
                    }
                    else
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, $"Skip remove data from facts table '{table.FactsTableName}' since the MD5 hash is empty, indicating the table was never created or already deleted. Context is '{context}'.", "itgendci177", LoggingLevel.Debug);
                        num++;
                    }
                }
                else
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"A droppable date before '{droppableBeforeUtc}' (UTC) does not raise the need to drop the table partition version '{dcTablePartitionVersion.Label}' in context '{context}'.", "itgendci178", LoggingLevel.Debug);
                }
            }

            // One summary event is logged instead of one per skipped version.
            if (num != 0)
            {
                RegisterEventLog(owner, executionOptions, sqlExecutionStep2, new DcEventLog(owner, executionOptions, "itgendch727", $"Skipped remove of {num:N0} table partition versions and facts since the facts table does not yet exist according to the MD5 in context '{context}'.", null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null), false);
            }

            if (list.Count > 0)
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"{list.Count:N0} table partition versions match the filter for dropping in context '{context}'.", "itgendci179", LoggingLevel.Debug, null, null, null, list.Count);
                // For example, a maximum of 16 with a pool of 10 connections gives 8 threads.
                int num2 = ComputeDeleteThreadCount(owner, executionOptions, sqlExecutionStep2);
                // Grouping by facts table name makes one work item out of all selected versions
                // stored in the same facts table.
                IGrouping<string, DcTablePartitionVersion>[] array2 = list.GroupBy(tpv => tpv.TablePartition.Table.FactsTableName).ToArray();
                DraritixTrace.WriteLine(owner, executionOptions, $"Remove facts in parallel across {num2:N0} connections for {array2.Length} facts tables in context '{context}'.", "itgendci180", LoggingLevel.Debug, null, null, null, num2);
                // The state object carries this call's settings to DeleteObsoletePartitions, which
                // is handed each facts table group.
                DropRequestState dropRequestState = new DropRequestState();
                dropRequestState.owner = owner;
                dropRequestState.executionOptions = executionOptions;
                dropRequestState.maxRuntimeDatabaseSec = maxRuntimeDatabaseSec;
                dropRequestState.cacheProvider = dataCacheProvider;
                dropRequestState.sqlExecutionStep = sqlExecutionStep2;
                dropRequestState.context = context;
                dropRequestState.dateStartMethodUtc = dateStartMethodUtc;
                // A thread count below one falls back to eight parallel workers. The selector
                // passes each group's version count along with the group.
                ParallelUtility.ForEachBlocking(owner, executionOptions, array2, num2 >= 1 ? num2 : 8, dropRequestState.DeleteObsoletePartitions, group => group.LongCount(), true, true, true);
                // Versions are detached from their partition's version collection only after the
                // parallel call returns. Versions that were postponed or skipped keep their place.
                foreach (DcTablePartitionVersion item in list)
                {
                    item.Validate(owner, executionOptions);
                    item.TablePartition.TablePartitionVersions.Remove(item);
                }
            }
            else
            {
                DraritixTrace.WriteLine(owner, executionOptions, "No table partition versions match the filter for dropping in context '" + context + "'. All work is done.", "itgendci181", LoggingLevel.Debug);
            }

            return list.Count;
        }

        /// <summary>
        /// Uses the given parallelism, or MaximumRefreshCountServingParallel when none is given,
        /// and returns 32 when the result is zero or negative. For example, null with a configured
        /// 0 gives 32, while 4 gives 4.
        /// </summary>
        private int ResolveParallelism(int? parallelism)
        {
            int num = parallelism ?? MaximumRefreshCountServingParallel;
            if (num < 1)
            {
                return 32;
            }

            return num;
        }

        /// <summary>
        /// Starts from MaximumDeleteCountFactsParallel and consults the pool size only when the
        /// backing provider pools connections. Without pooling, the configured value is returned
        /// unchanged, even when it is below one.
        /// </summary>
        private int ComputeDeleteThreadCount(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            AnsiSqlProviderBase ansiSqlProviderBase = RequireBackingProvider(owner, executionOptions, sqlExecutionStep);
            int num = MaximumDeleteCountFactsParallel;
            if (ansiSqlProviderBase.IsPoolingConnections(owner, executionOptions))
            {
                int? num2 = GetPooledSlotLimit(owner, executionOptions, sqlExecutionStep);
                int num3 = LimitThreadsToPool(num, num2);
                // A trace is written only when the pool actually lowers the thread count.
                if (num3 != num)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Connection pooling is enabled with {num2:N0} database connections and massive delete would run across {num:N0} threads. Large scale deletes might consume all pooled connections and leave no space for internal processing. Reserve some connections to avoid starving due to lack of pooled connections. Delete runs across {num3:N0} threads.", "itgendci182", LoggingLevel.Debug);
                    num = num3;
                }
            }

            return num;
        }

        /// <summary>
        /// Caps the thread count at the pool size minus two reserved connections. For example, pool
        /// 10 with 16 threads gives 8, pool 10 with 0 threads also gives 8 because a non-positive
        /// count is replaced, and pool 10 with 5 threads stays 5. With a pool of two or fewer no
        /// positive cap remains, so threadCount is returned as is; a null pool size also leaves it
        /// unchanged.
        /// </summary>
        internal static int LimitThreadsToPool(int threadCount, int? poolSize)
        {
            if (!poolSize.HasValue)
            {
                return threadCount;
            }

            int num = poolSize.Value - 2;
            if (num >= 1 && (threadCount < 1 || threadCount > num))
            {
                return num;
            }

            return threadCount;
        }

        /// <summary>
        /// Gives the same result as ComputeDeleteThreadCount.
        /// </summary>
        private int GetDeleteThreadCount(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            return ComputeDeleteThreadCount(owner, executionOptions, sqlExecutionStep);
        }

        /// <summary>
        /// Writes state, drop date and active flag for the given versions to the metadata table,
        /// then mirrors the change on the in-memory objects. Null input throws, and an empty array
        /// returns without touching the database.
        /// </summary>
        private void SetPartitionVersionsDropped(GlobalState globalState, ExecutionOptions options, SqlExecutionStep sqlExecutionStep, string context, DcTablePartitionVersion[] tablePartitionVersions)
        {
            GlobalState owner = globalState;
            ExecutionOptions executionOptions = options;
            SqlExecutionStep sqlExecutionStep2 = sqlExecutionStep;
            DcTablePartitionVersion[] array = tablePartitionVersions;
            if (array == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgendch294", "Table partition versions missing.", null, null, null, null, false);
            }

            if (array.Length == 0)
            {
                return;
            }

            // According to the trace below, each batch holds at most this many versions and is
            // written by one UPDATE. For example, 250 versions with a size of 100 would give
            // batches of 100, 100 and 50.
            int num = NumberTablePartitionVersionsPerGroupUpdate;
            DraritixTrace.WriteLine(owner, executionOptions, $"Set table partition version state to dropped in batches of at most {num:N0} table partition versions.", "itgendci183", LoggingLevel.Debug, null, null, null, num);
            int num2 = 0;
            IEnumerable<DcTablePartitionVersion>[] array2 = array.GroupPer(owner, executionOptions, num).ToArray();
            foreach (IEnumerable<DcTablePartitionVersion> enumerable in array2)
            {
                // A single timestamp per batch is written both to the database and to every
                // in-memory version of that batch, so the two agree.
                DateTime utcNow = DateTime.UtcNow;
                AnsiSqlProviderBase ansiSqlProviderBase = RequireBackingProvider(owner, executionOptions, sqlExecutionStep2);
                // The column structure is rebuilt for each batch. estimated_size_characters and
                // count_rows are declared but receive no value in this update.
                EntityFieldCollection structure = CreateEntityFieldCollection(owner, executionOptions, sqlExecutionStep2, GetTablePartitionVersionsTableName());
                DatabaseColumn keyDatabaseColumn = structure.Add(owner, executionOptions, CreateIdColumn(owner, executionOptions));
                DatabaseColumn databaseColumn = structure.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "state", "string"));
                DatabaseColumn databaseColumn2 = structure.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "date_last_got_dropped", "datetime"));
                structure.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "estimated_size_characters", "int64"));
                structure.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "count_rows", "int32"));
                DatabaseColumn databaseColumn3 = structure.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "active_flag", "char"));
                decimal[] array3 = enumerable.Select(version => version.Id).ToArray();
                QueryObject keyCollection = new QueryObject();
                // The batch's rows are selected by id with an IN filter.
                keyCollection.AddFilter(owner, executionOptions, keyDatabaseColumn, CompareOperator.In, array3);
                ParameterList updateParameters = new ParameterList();
                // Dropped rows get state 'D' and active flag 'N'.
                updateParameters.Add(owner, executionOptions, databaseColumn.Name, "string", 'D');
                updateParameters.Add(owner, executionOptions, databaseColumn2.Name, "datetime", utcNow);
                updateParameters.Add(owner, executionOptions, databaseColumn3.Name, "char", 'N');
                ResultSet resultSet = null;
                // Called before Update with the same structure and parameter list that Update then
                // uses.
                EnsureColumnsAndAddBoolParameter(owner, executionOptions, sqlExecutionStep2, ansiSqlProviderBase, structure, updateParameters, true);
                (ActionResultStatus, long) tuple = ansiSqlProviderBase.Update(owner, executionOptions, sqlExecutionStep2, structure, keyCollection, updateParameters, resultSet);
                ActionResultStatus item = tuple.Item1;
                long item2 = tuple.Item2;
                // A failed status or a row count that differs from the number of ids aborts the
                // call before this batch's in-memory objects are changed. Earlier batches have
                // already been applied in memory. A repeated id within one batch counts twice in
                // the expected number but matches only one row.
                if (!item.IsSuccessState())
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgendch293", $"Invalid result status '{item}'.", null, null, null, null, false);
                }

                if (item2 != array3.Length)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgendch724", $"Exactly {array3.Length:N0} rows should have been instead instead of {item2:N0}.", null, null, null, null, false);
                }

                // num3 is the position within the batch and advances for every version, including
                // versions already dropped, so the event's element number matches that position.
                int num3 = 0;
                foreach (DcTablePartitionVersion item3 in enumerable)
                {
                    // Versions already in state 'D' are not changed again and get no event,
                    // although their database row was still rewritten.
                    if (item3.State != 'D')
                    {
                        item3.Validate(owner, executionOptions);
                        DcTablePartition tablePartition = item3.TablePartition;
                        tablePartition.Validate(owner, executionOptions);
                        DcTable table = tablePartition.Table;
                        table.Validate(owner, executionOptions);
                        DcPartition partition = tablePartition.Partition;
                        partition.Validate(owner, executionOptions);
                        DcDataContainer dataContainer = table.DataContainer;
                        dataContainer.Validate(owner, executionOptions);
                        // The previous state is kept so that the event records the transition from
                        // the old state to 'D'.
                        char state = item3.State;
                        char newState = (item3.State = 'D');
                        item3.DateLastGotDroppedUtc = utcNow;
                        item3.ActiveFlag = 'N';
                        RegisterEventLog(owner, executionOptions, sqlExecutionStep2, new DcEventLog(owner, executionOptions, "itgendch546", $"Batch #{num2} element {num3:N0}; drop one of {array.Length:N0} table partition versions.", table.DcrId, table.Id, item3.Id, tablePartition.Id, partition.Id, DateTime.UtcNow, $"{state}", $"{newState}", null, null, null, dataContainer.Label, table.Label, item3.Label, tablePartition.Label, partition.Label), false);
                    }

                    num3++;
                }

                // The statistic counts update batches, not versions.
                IncreaseStatistic(owner, executionOptions, sqlExecutionStep2, "count-metadata-table-partition-version-set-state-dropped", 1L);
                num2++;
            }
        }
    }
}
