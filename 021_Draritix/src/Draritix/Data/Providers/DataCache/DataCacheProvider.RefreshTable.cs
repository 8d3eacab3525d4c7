/*
 * Refreshes the stored partition versions of one cached table. RefreshTable fetches the versions
 * to refresh and groups them by source data container, partition name and three more version
 * fields. It then runs each group in parallel through
 * RefreshTableObsoleteTablePartitionsPerPartition. That method resolves the container's active
 * data provider through a dictionary shared by all iterations, checks that the table and partition
 * are requested and known to the provider, and calls RefreshTablePartition for the group's first
 * version. Outcome counters belong to RefreshTable and are passed down by ref, while per-partition
 * exceptions are collected and rethrown together after obsolete versions are purged and event logs
 * are written.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlTypes;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using Draritix.Data.Providers.SqlServer;

using Draritix.Basics;

using Draritix;
using Draritix.Data;


namespace Draritix.Data.Providers.DataCache
{
  /// <summary>
  /// Data Cache Ado.NET Provider.
  /// </summary>
  public partial class DataCacheProvider : GenericServiceDataProvider
  {
    /// <summary>
    /// Refreshes one group of table partition versions that belong to the same data container, and
    /// adds its outcome to the caller's shared counters. Because the same ref counters are handed
    /// to every parallel iteration, each change goes through Interlocked. The method returns no
    /// value: results reach the caller only through those counters and through allExceptions. Any
    /// group whose checks fail is traced and left without touching a counter.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
    private void RefreshTableObsoleteTablePartitionsPerPartition
    (
          GlobalState                                                                                                       owner
        , ExecutionOptions                                                                                                  executionOptions
        , IProviderManager                                                                                                  manager
        , string                                                                                                            dataContainerId
        , BusinessData.ObsoleteTablePartition[]                                                                        obsoleteTablePartitions
        , long                                                                                                              parallelLoopIndex
        , DcUpdateStrategy                                                                                                  forcedUpdateStrategy
        , string                                                                                                            dataContainerAlias
        , string                                                                                                            fullTableName
        , string                                                                                                            partitionCode
        , string                                                                                                            partitionName
        , SetPartitionMode                                                                                                  partitionMode
        , ConcurrentDictionary<string, (IDataProvider DataProvider, bool IsSupportedVersion, DatabaseMetadata DatabaseMetadata, string[] ProviderTablePartitions, ObjectDefinition CachedTableDefinition)> dataProviderByDataContainerId
        , SqlExecutionStep                                                                                                  sqlExecutionStep
        , ref long                                                                                                          countWithCopyLoading
        , ref long                                                                                                          countWithSmartSampling
        , ref long                                                                                                          countWithTrickleLoading
        , ref long                                                                                                          countUpdatedTablePartitions
        , ref long                                                                                                          countNoActionTablePartitions
        , ref long                                                                                                          countFailedTablePartitions
        , ref long                                                                                                          countWithFallbackToCompleteCopy
        , out List<Exception>                                                                                               allExceptions
    )
    {
      DraritixTrace.WriteLine(owner, executionOptions, $"Refresh #{parallelLoopIndex:N0}: table '{fullTableName}@{dataContainerAlias}', partition '{partitionName}' in data container '{dataContainerId}'.");

      // These precondition checks throw instead of adding to allExceptions, so they leave the
      // method directly and are not counted as failed partitions.
      if (obsoleteTablePartitions == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgendch414", "Missing list of obsolete table partitions.");
      }

      if (dataProviderByDataContainerId == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgendch415", "Missing dictionary of data container IDs and providers.");
      }

      if (manager == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgendch416", "Missing manager.");
      }

      // Created on every call and filled only by exceptions caught around RefreshTablePartition,
      // so the caller can merge it into its own bag after each iteration.
      allExceptions = new List<Exception>();

      var parallelLoopIndexLocal = parallelLoopIndex;

      // Regroups by DataContainerName. When called from RefreshTable, every element already shares
      // one DataContainerName because the caller's grouping key includes it, so this yields
      // exactly one group. GroupBy never produces an empty group, so reading element [0] below is
      // always possible.
      var refreshTablePartitionVersionsPerDataContainerId = obsoleteTablePartitions.GroupBy(_ => _.DataContainerName).
                                                                                    Select
                                                                                    (
                                                                                       _ => new
                                                                                            {
                                                                                              DataContainerId = _.Key,
                                                                                              ObsoleteTablePartitions = _.ToArray()
                                                                                            }
                                                                                    ).
                                                                                    ToArray();

      DraritixTrace.WriteLine(owner, executionOptions, $"Refresh {refreshTablePartitionVersionsPerDataContainerId.Length:N0} obsolete table partition versions of table '{fullTableName}@{dataContainerAlias}', partition '{partitionName}' in data container '{dataContainerId}'.");

      foreach (var refreshTablePartitionVersionPerGroup in refreshTablePartitionVersionsPerDataContainerId)
      {
        var curPartitionRefreshDataContainerId        = refreshTablePartitionVersionPerGroup.DataContainerId;
        var curPartitionRefreshObsoleteTablePartitions = refreshTablePartitionVersionPerGroup.ObsoleteTablePartitions;

        if (curPartitionRefreshObsoleteTablePartitions == null)
        {
          throw new DraritixSystemException(owner, executionOptions, "itgendch418", "Missing obsolete table partition.");
        }

        // Only the first element of the group is read. The caller groups on DataContainerName,
        // PartitionName, TablePartitionId, LastIssuedVersion and PartitionId, so those values
        // match across the group. FullQualifiedTableName, DataContainerKey, TableEntityId and
        // UpdateStrategy come from the first element alone. The group therefore leads to at most
        // one RefreshTablePartition call, however many versions it holds.
        var refTableName                 = curPartitionRefreshObsoleteTablePartitions[0].FullQualifiedTableName;
        var refTableExpirySeconds        = curPartitionRefreshObsoleteTablePartitions[0].TablePartitionId;
        var refTableFreshnessAgeMs       = curPartitionRefreshObsoleteTablePartitions[0].LastIssuedVersion;
        var refRowsInserted              = curPartitionRefreshObsoleteTablePartitions[0].DataContainerKey;
        var refRowsUpdated               = curPartitionRefreshObsoleteTablePartitions[0].PartitionId;
        var refRowsDeleted               = curPartitionRefreshObsoleteTablePartitions[0].TableEntityId;
        var refPartitionName             = curPartitionRefreshObsoleteTablePartitions[0].PartitionName;
        var refPartitionFreshnessAgeMs   = curPartitionRefreshObsoleteTablePartitions[0].PartitionId;
        var refUpdateStrategy            = curPartitionRefreshObsoleteTablePartitions[0].UpdateStrategy;

        // Any value other than Unspecified overrides the strategy stored on the version for this
        // group only. Unspecified keeps the stored strategy.
        if (forcedUpdateStrategy != DcUpdateStrategy.Unspecified)
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"Forced update strategy from '{refUpdateStrategy}' to '{forcedUpdateStrategy}' for data container ID '{curPartitionRefreshDataContainerId}' partition '{partitionName}' table '{refTableName}'.");

          refUpdateStrategy = forcedUpdateStrategy;
        }

        DraritixTrace.WriteLine(owner, executionOptions, $"Try to refresh obsolete table partition {parallelLoopIndexLocal:N0} in data container ID '{curPartitionRefreshDataContainerId}' table '{refTableName}' with strategy '{refUpdateStrategy}'.");

        // The dictionary is created by RefreshTable and shared by all parallel iterations, so each
        // container's provider, metadata and partition list are resolved once per RefreshTable
        // call and reused by later groups. As is normal for ConcurrentDictionary, the factory can
        // run more than once for the same key under contention, but only one result is kept.
        var sourceProvider = dataProviderByDataContainerId.GetOrAdd
                                                           (
                                                             curPartitionRefreshDataContainerId
                                                           , _ =>
                                                             {
                                                               var dataProvider = manager.GetActiveDataProviderByDataContainerId(owner, executionOptions, _);
                                                               // The active provider of the container is the one its version is served by.
                                                               var isSupportedVersion = true;

                                                               // A missing provider, one without a recorded
                                                               // connection-open time, or one that is not an
                                                               // IDataProvider is cached with null metadata. Every
                                                               // group for that container is then skipped by the
                                                               // metadata check below, without a second lookup.
                                                               if (dataProvider == null         ||
                                                                   ((IDataProvider)dataProvider).ConnectionOpenedAtUtc == null ||
                                                                   dataProvider is not IDataProvider inventory)
                                                               {
                                                                 return (dataProvider, isSupportedVersion, null, null, null);
                                                               }

                                                               // Only the metadata element of the returned tuple is
                                                               // kept.
                                                               var curDatabaseMetadata = inventory.
                                                                                                   GetDatabaseMetadata  (owner, executionOptions, sqlExecutionStep).Item2;
                                                               // If the cached partitions call yields no result
                                                               // set, an empty array is stored. The later
                                                               // membership check then accepts only the "DEFAULT"
                                                               // partition for this container.
                                                               var providerTablePartitions = inventory.
                                                                                                                 GetPartitionsCached(owner, executionOptions, sqlExecutionStep).resultSet?.SelectedPartitionCodes.
                                                                                                                 ToArray() ?? [];

                                                               // The cached table definition slot is left null
                                                               // here. The lookup below therefore falls back to
                                                               // resolving fullTableName against the metadata.
                                                               return (dataProvider, isSupportedVersion, curDatabaseMetadata, providerTablePartitions, null);
                                                             }
                                                           );

        // A version that is not supported, or a provider without metadata, is skipped silently,
        // with no trace line and no counter.
        if (!sourceProvider.IsSupportedVersion || sourceProvider.DatabaseMetadata == null)
        {
          continue;
        }

        var curProvider                   = sourceProvider.DataProvider;
        var curDatabaseMetadata           = sourceProvider.DatabaseMetadata;
        var curProviderTablePartitions    = sourceProvider.ProviderTablePartitions;
        // The definition of the table named in the refresh request, used to confirm that this
        // group's table is the one that was asked for.
        var curProviderCachedTableInParti = sourceProvider.CachedTableDefinition ?? curDatabaseMetadata.GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, fullTableName);

        // The definition of the table that this group's first version refers to, looked up in the
        // same provider metadata.
        var curProviderCachedTable = curDatabaseMetadata.GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, refTableName);

        // The checks run in order and the first match wins. A matching group is only traced: no
        // counter changes, although the caller has already counted its versions as refreshed
        // versions.
        if (curProviderCachedTable == null)
        {
          var skipped1message = $"Data container ID '{curPartitionRefreshDataContainerId}' on alias '{curProvider.DataContainerAlias}' for table '{refTableName}' not refreshed; the table is not found in the metadata.";

          DraritixTrace.WriteLine(owner, executionOptions, skipped1message);
        }
        else if (curProviderCachedTableInParti?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep) != curProviderCachedTable.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep))
        {
          var skipped2message = $"Data container ID '{curPartitionRefreshDataContainerId}', partition '{partitionCode}' on alias '{curProvider.DataContainerAlias}' for table '{curProviderCachedTable.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}' not refreshed; the table is not requested in the refresh statement.";

          DraritixTrace.WriteLine(owner, executionOptions, skipped2message);
        }
        else if (partitionMode == SetPartitionMode.SpecificList &&
                 partitionCode != refPartitionName)
        {
          var skipped3message = $"Data container ID '{curPartitionRefreshDataContainerId}' on alias '{curProvider.DataContainerAlias}' for table '{curProviderCachedTableInParti.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}' and partition '{partitionCode}' not refreshed; the partition '{partitionCode}' is not included in the refresh statement.";

          DraritixTrace.WriteLine(owner, executionOptions, skipped3message);
        }
        else if (partitionMode == SetPartitionMode.All)
        {
          var skipped4message = $"Data container ID '{curPartitionRefreshDataContainerId}' on alias '{curProvider.DataContainerAlias}' for table '{curProviderCachedTableInParti.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}' and partition '{partitionCode}' not refreshed; partition mode 'All' is not supported at this time.";

          DraritixTrace.WriteLine(owner, executionOptions, skipped4message);
        }
        else if (!curProviderTablePartitions.Contains(refPartitionName) &&
                 refPartitionName != "DEFAULT")
        {
          var skipped6message = $"Data container ID '{curPartitionRefreshDataContainerId}' on alias '{curProvider.DataContainerAlias}' for table '{curProviderCachedTableInParti.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}' and partition '{partitionCode}' not refreshed; the partition '{refPartitionName}' is not included in the list of active partitions in the provider.";

          DraritixTrace.WriteLine(owner, executionOptions, skipped6message);
        }
        else
        {
          long? countVersions;
          bool fallbackToCompleteCopy;

          try
          {
            // A true result counts the group as updated and false counts it as no action.
            // RefreshTablePartition also adds to the three loading-method counters through the
            // passed refs.
            if (RefreshTablePartition(owner, executionOptions, manager, refTableExpirySeconds, curPartitionRefreshDataContainerId, dataContainerAlias, refTableName,
                                      refPartitionName, refTableFreshnessAgeMs, refUpdateStrategy, refRowsInserted, refRowsUpdated, refRowsDeleted, sqlExecutionStep,
                                      ref countWithCopyLoading, ref countWithSmartSampling, ref countWithTrickleLoading, out countVersions, out
                                        fallbackToCompleteCopy))
            {
              // Only changes the trace text. The fallback counter is increased after the try
              // block.
              if (fallbackToCompleteCopy)
              {
                DraritixTrace.WriteLine(owner, executionOptions, $"Successfully refreshed table partition data for '{refTableName}' on data container ID '{DataContainerId}' and partition '{refPartitionName}' using complete copy, despite requested update strategy '{refUpdateStrategy}'.");
              }
              else
              {
                DraritixTrace.WriteLine(owner, executionOptions, $"Successfully refreshed table partition data for '{refTableName}' on data container ID '{DataContainerId}' and partition '{refPartitionName}' using update strategy '{refUpdateStrategy}'.");
              }

              // Interlocked is needed because other iterations update the same caller locals at
              // the same time.
              Interlocked.Increment(ref countUpdatedTablePartitions);
            }
            else
            {
              DraritixTrace.WriteLine(owner, executionOptions, $"No action for table partition on '{refTableName}' on data container ID '{DataContainerId}' and partition '{refPartitionName}' using update strategy '{refUpdateStrategy}'.");

              Interlocked.Increment(ref countNoActionTablePartitions);
            }
          }
          catch (Exception ine)
          {
            // A failure here is counted and collected, and the loop moves on to the next group
            // instead of stopping.
            Interlocked.Increment(ref countFailedTablePartitions);

            // The same message ID is used in the trace and in the unexpected-exception handler, so
            // the two entries can be matched.
            var messageId = ine.GetUid();

            DraritixTrace.WriteLine(owner, executionOptions, $"Aggregating exception during partition refresh of table partition on '{refTableName}' on data container ID '{DataContainerId}' and partition '{refPartitionName}', message ID '{messageId}': {ine}.");

            Manager.HandleUnexpectedException(owner, executionOptions, messageId, ine);

            allExceptions.Add(ine);

            // Required for definite assignment, because the call may have thrown before its out
            // value was set. It also keeps a failed group out of the fallback counter.
            fallbackToCompleteCopy = false;
          }

          if (fallbackToCompleteCopy)
          {
            // Counted only when the refresh succeeded, because the catch path forces this flag to
            // false.
            Interlocked.Increment(ref countWithFallbackToCompleteCopy);
          }
        }
      }
    }
    
    /// <summary>
    /// Refresh the provided table.
    /// </summary>
    /// <param name="owner">Owner of this execution.</param>
    /// <param name="executionOptions">The way to interprete the execution.</param>
    /// <param name="sqlExecutionStep">Execution step for evaluating the expressions.</param>
    /// <param name="manager">Manager to use for metadata retrieval.</param>
    /// <param name="includeObsoleteOnly"> When <c>true</c> refresh only table partition versions which are obsolete. </param>
    /// <param name="fullTableName">The name of the table to partially refresh.</param>
    /// <param name="dataContainerAlias">Alias of the target the table is in.</param>
    /// <param name="partitionMode">Partition mode.</param>
    /// <param name="partitionCode">The name of the partition to partially refresh.</param>
    /// <param name="parallelRefreshes">Number of parallel refreshes.</param>
    /// <param name="forcedUpdateStrategy">Updating strategy; when explicitly defined not the <c>cachedtable</c> versions are used.</param>
    /// <param name="readyVersionMinimumFreshnessAgeMs">Only refresh when complete table version is absent or older than indicated.  Default when absent is <c>INTERVAL '15' MINUTE</c>.</param>
    /// <returns>
    /// The number of refreshed table partitions.
    /// </returns>
    public long RefreshTable
    (
        GlobalState       owner
      , ExecutionOptions  executionOptions
      , SqlExecutionStep  sqlExecutionStep
      , IProviderManager  manager
      , bool              includeObsoleteOnly
      , string            fullTableName
      , string            dataContainerAlias
      , SetPartitionMode  partitionMode
      , string            partitionCode
      , int?              parallelRefreshes
      , DcUpdateStrategy  forcedUpdateStrategy
      , long?             readyVersionMinimumFreshnessAgeMs
    )
    {
      // Paired with FlushEvents in the finally block, so the early return, the normal
      // return and the aggregated throw all release it.
      EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep, true, true);

      // Passed to FlushEvents in the finally block and not changed anywhere else in this method.
      var everEnforceCheckPoint = true;

      // Locals shared with the parallel lambda. They are passed by ref to the per-group method, so
      // all iterations update the same storage through Interlocked.
      long
          countUpdatedTablePartitions         = 0
        , countNoActionTablePartitions        = 0
        , countFailedTablePartitions          = 0
        , countWithCopyLoading                = 0
        , countWithSmartSampling              = 0
        , countWithTrickleLoading             = 0
        , countUpdatedTableCountWithFallbackToCompleteCopy = 0;

      try
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Refresh table '{fullTableName}' for partition '{partitionCode}' or mode '{partitionMode}', for data container alias '{dataContainerAlias}'. Force to include obsolete only: {includeObsoleteOnly}.", "itgendch879");

        // When nothing qualifies, the method returns 0 before any grouping, purge or event
        // logging. The finally block still flushes events.
        var refreshTablePartitionVersions = GetTablePartitionVersionsToObsolete(owner, executionOptions, sqlExecutionStep, manager, includeObsoleteOnly, fullTableName,  dataContainerAlias, partitionCode, readyVersionMinimumFreshnessAgeMs);
        
        if (refreshTablePartitionVersions == null ||
            refreshTablePartitionVersions.Length == 0)
        {
          return 0L;
        }
        
        // Aggregate the requested table partition versions of the same cached table in the same source container.
        //
        var allExceptions = new ConcurrentBag<Exception>();

        // Local to this call, so cached provider lookups never outlive one RefreshTable run.
        var dataProviderByDataContainerId =
            new ConcurrentDictionary
                <
                  string
                , (IDataProvider DataProvider, bool IsSupportedVersion, DatabaseMetadata DatabaseMetadata,
                    string[] ProviderTablePartitions, ObjectDefinition CachedTableDefinition)
                >
                ();

        // The sample array only fixes the anonymous key type. For the GroupBy below to compile
        // with this comparer, the property names, order and types must match the key selector's,
        // including decimal for TablePartitionId and PartitionId and decimal? for
        // LastIssuedVersion. Equality and hashing delegate to the anonymous type, which compares
        // every property value.
        var tablePartitionVersionKeyComparer =
            DerivedAnonymousTypeEqualityComparer.Create
            (
                new[]
                {
                  new
                  {
                    DataContainerId         = string.Empty
                  , TableExpirySeconds      = 0m
                  , PartitionName           = string.Empty
                  , TableFreshnessAgeMs     = (decimal?)0m
                  , PartitionFreshnessAgeMs = 0m
                  }
                }
              , (x, y) => x.Equals(y)
              , x => x.GetHashCode()
            );
        
        // Example: three versions share container "A", and two of them have partition "P1" with
        // identical TablePartitionId, LastIssuedVersion and PartitionId, while the third has "P2".
        // This gives two groups of sizes 2 and 1, so two parallel runs, three counted versions,
        // and at most two RefreshTablePartition calls.
        var tablePartitionVersionsPerDataContainerIdAndPartition =
            refreshTablePartitionVersions.
                GroupBy
                (
                    _ => new
                         {
                           DataContainerId = _.DataContainerName
                         , TableExpirySeconds = _.TablePartitionId
                         , _.PartitionName
                         , TableFreshnessAgeMs = _.LastIssuedVersion
                         , PartitionFreshnessAgeMs = _.PartitionId
                         }
                  , tablePartitionVersionKeyComparer
                ).
                ToArray();

        long
            countParallelRuns                    = 0
          , countRefreshedTablePartitionVersions = 0;

        // With no explicit value, MaximumRefreshCountServingParallel sets the limit. As in .NET
        // generally, ParallelOptions rejects 0 or anything below -1 with an
        // ArgumentOutOfRangeException, and -1 means no limit.
        var parallelOptions = new ParallelOptions { MaxDegreeOfParallelism = parallelRefreshes ?? MaximumRefreshCountServingParallel };

        ParallelUtility.ForEachWithAggregatedExceptions
        (
            owner, executionOptions
          , tablePartitionVersionsPerDataContainerIdAndPartition
          , parallelOptions
          , (curTablePartitionGroup, parallelLoopState, parallelLoopIndex) =>
            {
              // Counts groups processed; the next counter counts the versions inside them.
              Interlocked.Increment(ref countParallelRuns);

              // The group is materialised once, so the same array serves for the count and for the
              // call.
              var refObsoleteTablePartitions = curTablePartitionGroup.ToArray();

              Interlocked.Add(ref countRefreshedTablePartitionVersions, refObsoleteTablePartitions.Length);

              // The loop index is passed down only for trace numbering. The group key supplies the
              // container ID and partition name used in traces.
              RefreshTableObsoleteTablePartitionsPerPartition(owner, executionOptions, manager, curTablePartitionGroup.Key.DataContainerId, refObsoleteTablePartitions, parallelLoopIndex, forcedUpdateStrategy, dataContainerAlias, fullTableName, partitionCode, curTablePartitionGroup.Key.PartitionName, partitionMode, dataProviderByDataContainerId, sqlExecutionStep, ref countWithCopyLoading, ref countWithSmartSampling, ref countWithTrickleLoading, ref countUpdatedTablePartitions, ref countNoActionTablePartitions, ref countFailedTablePartitions, ref countUpdatedTableCountWithFallbackToCompleteCopy, out var allPartitionExceptions);

              // Moves this group's caught exceptions into the shared bag. Exceptions that escape
              // the per-group method, such as its precondition failures, are not collected here.
              foreach (var curException in allPartitionExceptions)
              {
                allExceptions.Add(curException);
              }
            }
          , YieldedResultSet.Shuffle
          , true
          , true
        );

        // Derived from the number of versions handled, not from the number updated. It feeds the
        // purge and the summary trace.
        long? accumulatedDropOnlyAgedSeconds = calculateMaxDrop(countRefreshedTablePartitionVersions);

        // Runs before the exception check, so obsolete versions are purged even when some
        // partitions failed.
        PurgeObsoletePartitionVersions(owner, executionOptions, sqlExecutionStep, accumulatedDropOnlyAgedSeconds);

        DraritixTrace.WriteLine(owner, executionOptions, $"On refresh table '{fullTableName}@{dataContainerAlias}' a total {countRefreshedTablePartitionVersions:N0} table partitions were refreshed on {countParallelRuns:N0} parallel runs. A total of {countWithCopyLoading:N0} versions were updated using copy loading, {countWithSmartSampling:N0} using smart sampling and {countWithTrickleLoading:N0} using trickle-loading. A maximum of {accumulatedDropOnlyAgedSeconds:N0} is dropped.", "itgendch880");

        // Each of these values is reported only when every version shares it. For example,
        // DataContainerKey values 5, 5, 5 give 5, while 5, 7 give null.
        var distinctTableFreshnesses = refreshTablePartitionVersions.Select(_ => _.DataContainerKey).Distinct().ToArray();
        var distinctDataFreshnesses  = refreshTablePartitionVersions.Select(_ => _.TableEntityId ).Distinct().ToArray();
        var distinctDataVolumes      = refreshTablePartitionVersions.Select(_ => _.PartitionId      ).Distinct().ToArray();

        decimal?
              count1DistinctTableFreshnesses = distinctTableFreshnesses.Length == 1 ? distinctTableFreshnesses[0] : null
            , count1DistinctTableFreshnessesC = distinctDataFreshnesses.Length == 1 ? distinctDataFreshnesses[0] : null
            , count1DistinctTableFreshnessesD = distinctDataVolumes.Length == 1 ? distinctDataVolumes[0] : null
            ;

        // On any failure, one event log with the updated, no-action and failed counts is written,
        // and the collected exceptions are thrown as one. The success logs are not written and the
        // count of updated partitions is not returned.
        if (!allExceptions.IsEmpty)
        {
          var curFinishedEventLogEntry = new DcEventLog
              (
                  owner
                , executionOptions
                , "itgendch247"
                , StringifyFormat.FormatSafe
                  (
                      ((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch247_user_message_par3")
                    , new object[] { countUpdatedTablePartitions, countNoActionTablePartitions, countFailedTablePartitions }
                  )
                , count1DistinctTableFreshnesses
                , count1DistinctTableFreshnessesC
                , null
                , null
                , count1DistinctTableFreshnessesD
          );

          RegisterEventLog(owner, executionOptions, sqlExecutionStep, curFinishedEventLogEntry, false);

          throw ErrorConstants.SimplifyAggregateExceptions(owner, executionOptions, allExceptions);
        }

        // The wording and message ID distinguish an obsolete-only refresh from a forced one.
        var message1 = includeObsoleteOnly
            ? $"Successfully refreshed {countUpdatedTablePartitions:N0} table partitions and {countNoActionTablePartitions:N0} with no action."
            : $"Successfully forcefully refreshed {countUpdatedTablePartitions:N0} table partitions and {countNoActionTablePartitions:N0} with no action.";

        var messageId1 = includeObsoleteOnly
            ? "itgendch249"
            : "itgendch248";

        // The first success log reports updated and no-action counts; skipped groups appear in
        // neither.
        var curFinishedEventLogEntry1 = new DcEventLog
            (
                owner
              , executionOptions
              , messageId1
              , message1
              , count1DistinctTableFreshnesses
              , count1DistinctTableFreshnessesC
              , null
              , null
              , count1DistinctTableFreshnessesD
        );

        RegisterEventLog(owner, executionOptions, sqlExecutionStep, curFinishedEventLogEntry1, false);

        // The second success log breaks the work down by loading method and fallback count.
        var message2 = includeObsoleteOnly
            ? $"Copy: {countWithCopyLoading:N0}, trickle loading: {countWithTrickleLoading:N0}, smart sampling: {countWithSmartSampling:N0}, fallback to complete: {countUpdatedTableCountWithFallbackToCompleteCopy:N0}."
            : $"Forced, copy: {countWithCopyLoading:N0}, trickle loading: {countWithTrickleLoading:N0}, smart sampling: {countWithSmartSampling:N0}, fallback to complete: {countUpdatedTableCountWithFallbackToCompleteCopy:N0}.";

        var messageId2 = includeObsoleteOnly
            ? "itgendch251"
            : "itgendch250";

        var curFinishedEventLogEntry2 = new DcEventLog
            (
                owner
              , executionOptions
              , messageId2
              , message2
              , count1DistinctTableFreshnesses
              , count1DistinctTableFreshnessesC
              , null
              , null
              , count1DistinctTableFreshnessesD
          );

        RegisterEventLog(owner, executionOptions, sqlExecutionStep, curFinishedEventLogEntry2, false);

        // Only groups whose RefreshTablePartition call returned true are counted; no-action,
        // skipped and failed groups are not.
        return countUpdatedTablePartitions;
      }
      finally
      {
        // Runs on every exit from the try block, including the early zero return and exceptions
        // from the parallel loop or the aggregated throw.
        FlushEvents(owner, executionOptions, sqlExecutionStep, everEnforceCheckPoint, true);
      }
    }
  }
}
