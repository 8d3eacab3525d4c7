/*
 * Builds the cached facts for one table partition of a data cache. The all-versions method reads
 * the in-memory container tree under locks to choose a version to try and a fallback version. It
 * then calls MaintainTablePartitionVersion for the stored table, partition and version, gets a
 * result set from LoadTablePartitionResultSet, and hands that set to
 * MaintainTablePartitionVersionFactsOnePartition. LoadTablePartitionResultSet uses trickle loading
 * only when an active version exists and the seeding approach asks for it; otherwise it does an
 * unfiltered fetch from the source provider and keeps just the requested partition. If the first
 * attempt does not end in 'R', a second attempt uses the fallback version, and a trickle-loading
 * table that ends in 'R' then has its webhook messages handled and purged.
 */
using Draritix.Basics;

using System;
using System.Linq;

namespace Draritix.Data.Providers.DataCache
{
    /// <summary>
    /// Data cache provider to store data from other tables.
    /// </summary>
    public partial class DataCacheProvider
        : GenericServiceDataProvider
    {
        /// <summary>
        /// Number of times a full missing facts table was ensured.
        /// </summary>
        public int FactsTablesEnsuredCnt { get => factsTablesEnsuredCounter; private set => factsTablesEnsuredCounter = value; }

        /// <summary>
        /// Number of times a missing history table was ensured.
        /// </summary>
        public int HistoryTablesEnsuredCnt { get => historyTablesEnsuredCounter; private set => historyTablesEnsuredCounter = value; }

        /// <summary>
        /// Number of times a facts table exists.
        /// </summary>
        public int FactsTablesSkippedCnt { get => factsTablesSkippedCounter; private set => factsTablesSkippedCounter = value; }

        /// <summary>
        /// Number of times a table exists.
        /// </summary>
        public int HistoryTablesSkippedCnt { get => agke; private set => agke = value; }

        /// <summary>
        /// Accumulated duration of ensuring full missing facts tables.
        /// </summary>
        public double FactsTablesEnsuredDurationMs { get => factsTablesEnsuredDuration; private set => factsTablesEnsuredDuration = value; }

        /// <summary>
        /// Accumulated duration of ensuring full missing history tables.
        /// </summary>
        public double HistoryTablesEnsuredDurationMs { get => historyTablesEnsuredDuration; private set => historyTablesEnsuredDuration = value; }

        /// <summary>
        /// Returns the partition data from whichever of the two version attempts ran last. Throws
        /// DraritixSystemException when the container id is still the before-set value or when no
        /// result set can be loaded.
        /// </summary>
        private PartitionData
        MaintainTablePartitionVersionFactsOnePartitionAllVersions(
            GlobalState owner
        ,   ExecutionOptions executionOptions
        ,   SqlExecutionStep sqlExecutionStep
        ,   ObjectDefinition objectDefinition
        ,   DatabaseColumnDefinitionCollection resultFields
        ,   Boolean mayReplaceWithCachedData
        ,   string sourceDataContainerId
        ,   string partitionCode
        ,   IDataProvider dataSourceProvider
        ,   QueryObject originalQueryObject
        ,   Int64? maxAgeDataMs
        ,   String refreshOrigin
        )
        {

            // Checked before any lock is taken, so no lookup or provider work runs for a container
            // id that was never set.
            if (sourceDataContainerId == DraretroBasicUtility.DataContainerIdBeforeSet)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgendci245",
                    $"The data container has an invalid value '{sourceDataContainerId}'."
                );
            }

            // Computed once and reused as the key into the container's Tables, as the table name
            // for the full fetch, and in both webhook message calls, so all of them address the
            // same table.
            var fullQualifiedNameInProvider =
                objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

            // A maintenance for the same data container is running; introduce a wait until it has finished.
            cacheLock.EnterReadLock();

            // Tables that are not partition specific are looked up under the partition name
            // "DEFAULT". The caller's partitionCode is still passed unchanged to every later call.
            string partitionCodeToFilterOn;

            if (objectDefinition.IsPartitionSpecific)
            {
                partitionCodeToFilterOn = partitionCode;
            }
            else
            {
                partitionCodeToFilterOn = "DEFAULT";
            }

            // Both values are assigned on every path inside the locked block. They form a snapshot
            // of the in-memory state that the calls below use after the locks are released.
            decimal currentHighestKnownVersion;
            decimal versionToTry;

            try
            {
                // Protect the in-search-memory structures.
                lock (containerLock)
                {
                    // The monitors are nested in a fixed order: containerLock, partitionLock,
                    // partitionLock2, agjs. Any other place that nests them must use the same
                    // order, or two threads can deadlock.
                    lock (partitionLock)
                    {
                        lock (partitionLock2)
                        {
                            lock (agjs)
                            {
                                // Walks container, then tables, then partitions by key and by
                                // name. FirstOrDefault gives null when any level is absent, for
                                // example a table not yet loaded for this container or a partition
                                // whose Partition is null.
                                var tablePartition =
                                    dataContainers
                                        .Where(
                                            bt =>
                                                bt.Key == sourceDataContainerId
                                        )
                                        .SelectMany(bt => bt.Value.Tables)
                                        .Where(
                                            bt =>
                                                bt.Key == fullQualifiedNameInProvider
                                        )
                                        .SelectMany(bt => bt.Value.TablePartitions)
                                        .Where(
                                            bt =>
                                                bt.Partition != null
                                                &&
                                                bt.Partition.Name == partitionCodeToFilterOn
                                        )
                                        .FirstOrDefault();

                                if (tablePartition == null)
                                {
                                    DraritixTrace.WriteLine(
                                        owner,
                                        executionOptions,
                                        $"There is yet no existing table partition for data container '{sourceDataContainerId}', table {fullQualifiedNameInProvider} and partition '{partitionCode}'.",
                                        "itgendci110",
                                        LoggingLevel.Debug
                                    );

                                    // Insert one version from the kick-off.
                                    currentHighestKnownVersion = 2;
                                    // With nothing cached, version 1 is tried first and version 2
                                    // is kept as the fallback for the second attempt.
                                    versionToTry = 1;
                                }
                                else
                                {
                                    // The fallback is one above the last issued version. For
                                    // example, VersionLastIssued 5 gives 6, and a null
                                    // VersionLastIssued counts as 0 and gives 1.
                                    currentHighestKnownVersion =
                                        tablePartition.VersionLastIssued
                                        ??
                                        0M;

                                    // The increment keeps the fallback above every version issued
                                    // so far. The version to try is the first active version in
                                    // list order, and DefaultIfEmpty makes it the fallback when
                                    // none is active. For example, active version 3 with last
                                    // issued 5 gives try 3 and fallback 6. With no active version
                                    // both are 6, so both attempts target 6.
                                    currentHighestKnownVersion++;

                                    // Try the lowest first and then the highest until one waits in a critical section.
                                    versionToTry =
                                        tablePartition
                                            .TablePartitionVersions
                                            .Where(
                                                bt =>
                                                    bt.ActiveFlag == 'Y'
                                            )
                                            .Select(
                                                bt =>
                                                    bt.Version
                                            )
                                            .DefaultIfEmpty(
                                               currentHighestKnownVersion
                                             )
                                            .FirstOrDefault();
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                // Released in finally, so an exception from the lookup does not leave the read
                // lock held. The provider and maintenance calls below run outside all of these
                // locks.
                cacheLock.ExitReadLock();
            }

            // Set through the out parameter of each MaintainTablePartitionVersionFactsOnePartition
            // call. The value from the last call that runs is returned.
            PartitionData? internalPartitionData;

            //
            // 27.0.103: New logic: move the selection into a higher version if locked.
            //
            var tablePartitionVersion =
                MaintainTablePartitionVersion(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    sourceDataContainerId,
                    dataSourceProvider,
                    partitionCode,
                    objectDefinition,
                    versionToTry,
                    null,
                    null,
                    null,
                    refreshOrigin,
                    true,
                    out _,
                    out DcTable tableInProvider,
                    out _,
                    out DcTablePartition tablePartitionInProvider
                );

            // Only a version with ActiveFlag 'Y' counts as active. A null or inactive version
            // makes LoadTablePartitionResultSet skip trickle loading and do the full fetch.
            DcTablePartitionVersion? currentlyActiveTablePartitionVersion;

            if (tablePartitionVersion != null && tablePartitionVersion.ActiveFlag == 'Y')
            {
                currentlyActiveTablePartitionVersion = tablePartitionVersion;
            }
            else
            {
                currentlyActiveTablePartitionVersion = null;
            }

            // Parsed from the stored seeding approach, not from the downgraded value inside
            // LoadTablePartitionResultSet. The webhook steps at the end therefore depend on the
            // stored setting and on the outcome 'R'.
            var updateStrategy =
                ParseUpdateStrategyCode(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    tablePartitionInProvider.SeedingApproach
                );

            // Stays null unless trickle loading reports the timestamp of the last webhook message
            // it consumed; the full fetch sets it to null.
            Int64? timestampLastWebHookConsumedMessage = null;

            // Uses tableInProvider and tablePartitionInProvider from
            // MaintainTablePartitionVersion, so that call must come first.
            var refreshedPartitionResultSet =
                LoadTablePartitionResultSet(
                    owner
                ,   executionOptions
                ,   Manager
                ,   tablePartitionInProvider.Id
                ,   fullQualifiedNameInProvider
                ,   partitionCode
                ,   dataSourceProvider
                ,   objectDefinition
                ,   tableInProvider
                ,   tablePartitionInProvider
                ,   currentlyActiveTablePartitionVersion
                ,   sqlExecutionStep
                ,   out timestampLastWebHookConsumedMessage
                ,   out _
                ,   out _
                );

            // A null result means trickle loading returned no set but reported fetchedFullTable as
            // true. The full-fetch branch of LoadTablePartitionResultSet always builds a set.
            if (refreshedPartitionResultSet == null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgendci454",
                    $"Missing full fetched data set."
                );
            }

            // The first attempt uses versionToTry, which is the active version when one exists.
            // The same lazily wrapped result set is passed to both attempts.
            var result2 =
                MaintainTablePartitionVersionFactsOnePartition(
                    owner
                ,   executionOptions
                ,   sqlExecutionStep
                ,   objectDefinition
                ,   resultFields
                ,   refreshedPartitionResultSet!
                ,   mayReplaceWithCachedData
                ,   sourceDataContainerId
                ,   partitionCode
                ,   dataSourceProvider
                ,   originalQueryObject
                ,   maxAgeDataMs
                ,   versionToTry
                ,   currentlyActiveTablePartitionVersion
                ,   refreshOrigin
                ,   out internalPartitionData
                );

            // The trace below reports 'R' as a ready and active version. Any other outcome leads
            // to the second attempt.
            if (result2 == 'R')
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"A Ready and active version {versionToTry:N0} is available.",
                    "itgendci111",
                    LoggingLevel.Debug
                );
            }
            else
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Try the next version {currentHighestKnownVersion:N0}.",
                    "itgendci112",
                    LoggingLevel.Warning
                );

                // The second attempt targets the fallback version. Its outcome is not retried. It
                // only decides whether the trickle-loading steps below run and which partition
                // data is returned.
                result2 =
                    MaintainTablePartitionVersionFactsOnePartition(
                        owner
                    ,   executionOptions
                    ,   sqlExecutionStep
                    ,   objectDefinition
                    ,   resultFields
                    ,   refreshedPartitionResultSet!
                    ,   mayReplaceWithCachedData
                    ,   sourceDataContainerId
                    ,   partitionCode
                    ,   dataSourceProvider
                    ,   originalQueryObject
                    ,   maxAgeDataMs
                    ,   currentHighestKnownVersion
                    ,   currentlyActiveTablePartitionVersion
                    ,   refreshOrigin
                    ,   out internalPartitionData
                    );
            }

            // Webhook bookkeeping runs only when the stored strategy is trickle loading and the
            // last attempt ended in 'R'.
            if (updateStrategy == DcUpdateStrategy.TrickleLoading
                &&
                result2 == 'R'
                )
            {
                // A trickle-loading table without a webhook topic fails here, even though the
                // version was already maintained.
                if (string.IsNullOrEmpty(objectDefinition.WebhookTopic))
                {
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgendci421",
                        $"Missing web hook topic."
                    );
                }

                // Mark as handled all webhook messages that resulted in this version.
                if (timestampLastWebHookConsumedMessage != null)
                {
                    // Passes the timestamp of the last message consumed while loading. The call is
                    // skipped when loading reported no timestamp.
                    MarkConsumedIncomingMessagesAsHandled(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        fullQualifiedNameInProvider,
                        partitionCode,
                        objectDefinition.WebhookTopic,
                        timestampLastWebHookConsumedMessage
                    );
                }

                // Runs even when no messages were marked above. It is passed
                // ForwardedIncomingMessageDeleteMaximumRuntimeSec as its runtime limit.
                PurgeForwardedMessages(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    fullQualifiedNameInProvider,
                    partitionCode,
                    objectDefinition.WebhookTopic,
                    null,
                    ForwardedIncomingMessageDeleteMaximumRuntimeSec
                );
            }

            // This is the out value from whichever attempt ran last, the first or the retry.
            return internalPartitionData;
        }

        /// <summary>
        /// Refreshes a table partition using the trickle loading produre.
        /// First tries to use table partition versions to retrieve records. When this is not possible, the full version is refetched.
        /// </summary>
        private Lazy<YieldedResultSet>? LoadTablePartitionResultSet(
            GlobalState owner,
            ExecutionOptions executionOptions,
            IProviderManager providerManager,
            decimal tablePartitionId,
            string fullQualifiedTableName,
            string partitionCode,
            IDataProvider dataSourceProvider,
            ObjectDefinition objectDefinition,
            DcTable tableInProvider,
            DcTablePartition tablePartitionInProvider,
            DcTablePartitionVersion? currentlyActiveTablePartitionVersion,
            SqlExecutionStep sqlExecutionStep,
            out Int64? timestampLastWebHookConsumedMessage,
            out bool fetchedFullTable,
            out bool cancelled
        )
        {
            // Each branch below assigns result and all three out parameters before the shared
            // full-fetch check. C# definite assignment requires this.
            Lazy<YieldedResultSet>? result;

            var updateStrategy =
                ParseUpdateStrategyCode(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    tablePartitionInProvider.SeedingApproach
                );

            // Without an active version, trickle loading has nothing to extend. The strategy drops
            // to Default and the full fetch below runs.
            if (currentlyActiveTablePartitionVersion == null)
            {
                if (updateStrategy != DcUpdateStrategy.Default)
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"There is no active table partition version, change update strategy from '{updateStrategy}' to 'Copy'.",
                        "itgendci113",
                        LoggingLevel.Debug
                    );

                    // The downgraded value appears only in the trace written after the full fetch.
                    updateStrategy = DcUpdateStrategy.Default;
                }

                result = null;
                timestampLastWebHookConsumedMessage = null;
                fetchedFullTable = false;
                cancelled = false;
            }
            else if (updateStrategy == DcUpdateStrategy.TrickleLoading)
            {
                // Trickle loading sets the result, the timestamp and both flags itself. A null
                // result with fetchedFullTable false still falls through to the full fetch. A null
                // result with fetchedFullTable true makes this method return null.
                RefreshTablePartitionTrickleLoading(
                    owner,
                    executionOptions,
                    providerManager,
                    tablePartitionId,
                    fullQualifiedTableName,
                    partitionCode,
                    dataSourceProvider,
                    objectDefinition,
                    tableInProvider,
                    tablePartitionInProvider,
                    currentlyActiveTablePartitionVersion,
                    sqlExecutionStep,
                    out timestampLastWebHookConsumedMessage,
                    out result,
                    out fetchedFullTable,
                    out cancelled
                );
            }
            else
            {
                // Any other strategy with an active version also falls through to the full fetch.
                result = null;
                timestampLastWebHookConsumedMessage = null;
                fetchedFullTable = false;
                cancelled = false;
            }

            // Reached on the Default path, on any non-trickle strategy, and on trickle loading
            // that produced neither a result nor a full table.
            if (result == null && !fetchedFullTable)
            {
                // Fetch the single partition for Copy or when Trickle Loading was not possible (new full version).
                string? partitionToFilterOn;
                string[]? partitions;

                // Partition-specific tables request only their own partition through the options
                // and filter on it afterwards. Other tables request all partitions and keep
                // whatever is returned.
                if (objectDefinition.IsPartitionSpecific)
                {
                    partitionToFilterOn = partitionCode;
                    partitions = new[] { partitionToFilterOn };
                }
                else
                {
                    partitionToFilterOn = null;
                    partitions = null;
                }

                // The same development setting decides both reading from and storing in the disk
                // cache. The HTTP memory cache is bypassed for this fetch in both directions.
                var cachingInternalData = DevelopmentUseHttpDiskCache;
                var cachingStorageInternalData = DevelopmentUseHttpDiskCache;

                // Skipping cache not needed because of the new Unfiltered approach.
                var refreshOptions = executionOptions.Clone(owner, executionOptions, "GetResultSetForTablePartition");
                // These partition and cache settings are set on the clone, not on
                // executionOptions.
                refreshOptions.Partitions = partitions;
                refreshOptions.RetrieveFromDiskCache = cachingInternalData;
                refreshOptions.RetrieveFromHttpMemoryCache = false;
                refreshOptions.StoreInDiskCache = cachingStorageInternalData;
                refreshOptions.StoreInHttpMemoryCache = false;

                // The cast requires dataSourceProvider to implement IDmlProvider; otherwise it
                // throws InvalidCastException before any fetch.
                var (currentStatus, currentDataFromProvider) =
                    ((IDmlProvider)dataSourceProvider)
                    .FetchYieldUnfiltered(
                        owner,
                        refreshOptions,
                        sqlExecutionStep,
                        new DynamicEntityFieldCollection(fullQualifiedTableName),
                        null,
                        null,
                        false,
                        false,
                        0,
                        false
                    );

                // A failed status and a null result are both fatal, so no partial data is used.
                if (!currentStatus.IsSuccessState() || currentDataFromProvider == null)
                {
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgendci450",
                        $"Could not read current data for table '{fullQualifiedTableName}'."
                    );
                }

                //
                // Limited to the current partition we are trying to synchronize.
                //
                var currentPartitionData =
                    currentDataFromProvider.Data
                    .Where(
                        ci =>
                            partitionToFilterOn == null
                            ||
                            ci.PartitionCode == partitionToFilterOn
                    ).SingleOrDefault();

                // The filter above uses SingleOrDefault, so at most one PartitionData may match.
                // When partitionToFilterOn is null every entry matches, so two returned partitions
                // throw InvalidOperationException, and none gives null. Page size and parallelism
                // are copied from the provider's result.
                var synchronizedPartitionResultSet =
                    new YieldedResultSet(owner, executionOptions, providerManager, currentDataFromProvider.PageSize, currentDataFromProvider.MaximumNumberOfParallelPartitions)
                    {
                        Fields =
                            currentDataFromProvider.Fields
                    ,
                        // Server-side FETCH FIRST 1 ROWS ONLY may lead to empty partition data; guard against it.
                        Data =
                            currentPartitionData != null
                                ?
                            [
                                currentPartitionData
                            ]
                                :
                            Array.Empty<PartitionData>()
                    };

                // The Lazy only wraps the set that is already built, so no fetch is deferred. Each
                // access returns the same object.
                result = new Lazy<YieldedResultSet>(() => synchronizedPartitionResultSet);
                fetchedFullTable = false;

                // The trace reports the possibly downgraded strategy, so a missing active version
                // shows up here as Default.
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Update strategy is other: '{updateStrategy}': {fullQualifiedTableName} for table partition ID {tablePartitionId:N0}.",
                    "itgendci114",
                    LoggingLevel.Debug
                );

                // The full fetch consumes no webhook messages. With a null timestamp, the caller
                // skips marking messages as handled.
                timestampLastWebHookConsumedMessage = null;
            }

            return result;
        }

    }
}
