/*
 * Refreshes cached table partitions that are out of date, or all matching partitions when forced.
 * The method opens the backing database and asks GetTablePartitionVersionsToObsolete for
 * candidates. It groups them per data container and table and hands each group to
 * RefreshPartitionObsoleteTablePartitionsPerTable on parallel workers, which share the outcome
 * counters by ref, a connection dictionary and a concurrent exception bag. Afterwards it purges
 * old versions up to a limit derived from the refresh count. It then either logs and throws the
 * collected errors or writes success and summary event logs, and events are flushed in the finally
 * block on every path.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using Draritix.Basics;
using BusinessData;

namespace Draritix.Data.Providers.DataCache
{
    public partial class DataCacheProvider: GenericServiceDataProvider {
        /// <summary>
        /// Perform a refresh for a specific partition, either specifying the code of the partition and / or the mode of the partition.
        /// </summary>
        /// <param name="owner">The owner / global state of the current operation.</param>
        /// <param name="executionOptions">The options of the execution.</param>
        /// <param name="sqlExecutionStep">The step of in the Virtual Database that will be registered in the execution log for this operation. Optional.</param>
        /// <param name="manager">The provider manager.</param>
        /// <param name="includeObsoleteOnly">Refresh only obsolete; true: run for obsolete; false: forced refresh.</param>
        /// <param name="dataContainerAlias">Refresh for this particular data container alias connector or null for all.</param>
        /// <param name="partitionMode">Refresh for this type of partitions.</param>
        /// <param name="partitionCode">The partition code of partitions to be refreshed. Set this to null for just refreshing the table partitions with a specific partition mode.</param>
        /// <param name="parallelRefreshes">How many tables to be refreshed in parallel or null for using the default.</param>
        /// <param name="forcedUpdateStrategy">Update method when refresh is forced.</param>
        /// <param name="readyVersionMinimumFreshnessAgeMs">Skip refresh when the freshest ready version is younger than this many milliseconds.</param>
        /// <returns>Amount of partitions that has been refreshed.</returns>
        /// <exception cref="T:Draritix.Basics.DraritixSystemException">Unexpected technical exception.</exception>
        public long RefreshPartition(
            GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager,
            bool includeObsoleteOnly, string dataContainerAlias, SetPartitionMode partitionMode, string partitionCode, int? parallelRefreshes,
            DcUpdateStrategy forcedUpdateStrategy, long? readyVersionMinimumFreshnessAgeMs)
        {
            // The backing database has to be open before partition versions can be read or
            // refreshed, so this runs ahead of everything else, outside the try.
            EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep, true, true);

            // Nothing in this method changes restoreState, so FlushEvents in the finally block
            // always receives true.
            bool restoreState = true;

            // These outcome counters sit outside the try so the return after finally can read
            // countUpdatedTablePartitions, and all seven are passed by ref into every parallel
            // per-table refresh.
            long countUpdatedTablePartitions = 0;
            long countNoActionTablePartitions = 0;
            long countFailedTablePartitions = 0;
            long countWithTrickleLoading = 0;
            long countWithFallbackToCompleteCopy = 0;
            long countWithSmartSampling = 0;
            long countWithCopyLoading = 0;

            try
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Refresh partition '{partitionCode}' or mode '{partitionMode}', for data container alias '{dataContainerAlias}'. Force to include obsolete only: {includeObsoleteOnly}.", "itgendch901");

                // When includeObsoleteOnly is false the refresh is forced, as the parameter
                // documentation describes; the freshness age is passed through so recently readied
                // versions can be skipped.
                ObsoleteTablePartition[] tablePartitions =
                    GetTablePartitionVersionsToObsolete(
                        owner, executionOptions, sqlExecutionStep,
                        manager, includeObsoleteOnly, null, dataContainerAlias, partitionCode,
                        readyVersionMinimumFreshnessAgeMs);

                // With nothing to refresh the method returns 0 without tracing a summary, purging
                // or writing event logs, though the finally block still flushes events.
                if (tablePartitions is null || tablePartitions.Length == 0)
                {
                    return 0;
                }

                // A ConcurrentBag is used because several workers may add exceptions at the same
                // time.
                var allExceptions = new ConcurrentBag<Exception>();

                // Caching of database connections.
                var dataProviderByDataContainerId = new Dictionary<string, (IDataProvider dataProvider, bool onlyLogin, DatabaseMetadata dataContainerMetadata, string[] schemas)>(4);

                // Grouping keeps all partitions of one table together. For example, partitions A
                // and B of table T in container X plus partition C of table U give two groups, so
                // A and B are refreshed by the same worker.
                var tablePartitionsPerTable = tablePartitions.GroupBy(
                    tablePartition => (tablePartition.DataContainerName, tablePartition.FullQualifiedTableName)).ToArray();

                // countParallelRuns counts groups processed and countTablePartitionRefreshes
                // counts partitions; both are changed only through Interlocked because workers run
                // concurrently.
                long countParallelRuns = 0;
                long countTablePartitionRefreshes = 0;

                // A null parallelRefreshes is resolved to the default degree of parallelism, per
                // the parameter documentation.
                int maxParallelism = ResolveParallelism(parallelRefreshes);

                // The call blocks until every group has been processed, so the counters and
                // exception bag are complete when the code below reads them.
                ParallelUtility.ForEachBlocking(
                    owner, executionOptions,
                    tablePartitionsPerTable,
                    maxParallelism,
                    (parallelObsoleteTablePartitions, instance) =>
                    {
                        // The grouping is materialized once so its length can be counted and the
                        // same array passed on.
                        ObsoleteTablePartition[] obsoleteTablePartitions =
                            parallelObsoleteTablePartitions.ToArray();

                        // These counts are taken before the key checks, so a group that then fails
                        // validation is still included in the totals.
                        Interlocked.Increment(ref countParallelRuns);
                        Interlocked.Add(ref countTablePartitionRefreshes, obsoleteTablePartitions.Length);

                        // A group without a container name cannot be routed to a data provider, so
                        // it throws instead of refreshing.
                        if (string.IsNullOrEmpty(parallelObsoleteTablePartitions.Key.DataContainerName))
                        {
                            throw new
                                DraritixSystemException(
                                    owner, executionOptions,
                                    "itgendci396", "Missing data container ID.");
                        }

                        if (string.IsNullOrEmpty(parallelObsoleteTablePartitions.Key.FullQualifiedTableName))
                        {
                            throw new
                                DraritixSystemException(
                                    owner, executionOptions,
                                    "itgendci397", "Missing full qualified name.");
                        }

                        // The per-table refresh receives the shared connection dictionary, the
                        // exception bag and the counters by ref, which lets all groups contribute
                        // to one set of totals.
                        RefreshPartitionObsoleteTablePartitionsPerTable(
                            owner, executionOptions, manager,
                            parallelObsoleteTablePartitions.Key.DataContainerName,
                            dataContainerAlias,
                            parallelObsoleteTablePartitions.Key.FullQualifiedTableName, obsoleteTablePartitions,
                            instance, forcedUpdateStrategy, partitionCode, partitionMode,
                            dataProviderByDataContainerId, allExceptions, sqlExecutionStep,
                            ref countWithCopyLoading, ref countWithSmartSampling, ref countWithTrickleLoading,
                            ref countUpdatedTablePartitions, ref countNoActionTablePartitions, ref countFailedTablePartitions, ref countWithFallbackToCompleteCopy);
                    },
                    null, true, true, true);

                // The drop limit is derived only from the number of partitions refreshed in this
                // run.
                long countVersionsToBeDropped = calculateMaxDrop(countTablePartitionRefreshes);

                // Purging happens before the error check, so old versions are dropped even when
                // some refreshes failed.
                PurgeObsoletePartitionVersions(owner, executionOptions, sqlExecutionStep, countVersionsToBeDropped);

                DraritixTrace.WriteLine(owner, executionOptions,
                    $"On refresh partition '{partitionCode}@{dataContainerAlias}' a total {countTablePartitionRefreshes:N0} table partitions were refreshed on {countParallelRuns:N0} parallel runs. A total of {countWithCopyLoading:N0} versions were updated using copy loading, {countWithSmartSampling:N0} using smart sampling and {countWithTrickleLoading:N0} using trickle-loading. A maximum of {countVersionsToBeDropped:N0} is dropped.",
                    "itgendch902");

                // Log the errors.
                if (allExceptions.Count != 0)
                {
                    // The aggregated message fills a translated template with the updated,
                    // no-action, failed and fallback-to-complete counts.
                    DcEventLog aggregatedExceptionLogEntryDcObject =
                        new DcEventLog(
                            owner, executionOptions,
                            "itgendch354",
                            StringifyFormat.FormatSafe(
                                ((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch354_user_message_par4"),
                                countUpdatedTablePartitions, countNoActionTablePartitions, countFailedTablePartitions, countWithFallbackToCompleteCopy));

                    // Write to log table.
                    RegisterEventLog(
                        owner, executionOptions, sqlExecutionStep,
                        aggregatedExceptionLogEntryDcObject,
                        false);

                    // After the aggregated entry is logged the collected exceptions are thrown, so
                    // the success and summary log entries below are skipped for a run with any
                    // error.
                    throw
                        ErrorConstants.SimplifyAggregateExceptions(
                            owner, executionOptions, allExceptions);
                }

                // The event code follows the mode: itgendch356 when only obsolete partitions were
                // refreshed, itgendch355 when the refresh was forced.
                DcEventLog logEntryDcObject =
                    new DcEventLog(
                        owner, executionOptions,
                        includeObsoleteOnly ? "itgendch356" : "itgendch355",
                        includeObsoleteOnly
                            ? $"Successfully refreshed {countUpdatedTablePartitions:N0} table partitions and {countNoActionTablePartitions:N0} with no action."
                            : $"Successfully forcefully refreshed {countUpdatedTablePartitions:N0} table partitions and {countNoActionTablePartitions:N0} with no action.");

                // Write to log table.
                RegisterEventLog(
                    owner, executionOptions, sqlExecutionStep,
                    logEntryDcObject,
                    false);

                // A second entry breaks the run down by loading method, using itgendch358 or
                // itgendch357 by the same mode rule.
                DcEventLog summaryDcObject =
                    new DcEventLog(
                        owner, executionOptions,
                        includeObsoleteOnly ? "itgendch358" : "itgendch357",
                        includeObsoleteOnly
                            ? $"Copy: {countWithCopyLoading:N0}, trickle loading: {countWithTrickleLoading:N0}, smart sampling: {countWithSmartSampling:N0}, fallback to complete: {countWithFallbackToCompleteCopy:N0}."
                            : $"Forced, copy: {countWithCopyLoading:N0}, trickle loading: {countWithTrickleLoading:N0}, smart sampling: {countWithSmartSampling:N0}, fallback to complete: {countWithFallbackToCompleteCopy:N0}.");

                // Write to log table.
                RegisterEventLog(
                    owner, executionOptions, sqlExecutionStep,
                    summaryDcObject,
                    false);
            }
            finally
            {
                // Flushing in finally writes the queued events whether the method returns early,
                // completes or throws.
                FlushEvents(owner, executionOptions, sqlExecutionStep, restoreState, true);
            }

            // Only updated partitions are counted in the result. For example, a run with 5 updated
            // and 3 no-action partitions returns 5.
            return countUpdatedTablePartitions;
        }
    }
}
