/*
 * Refreshes cached table partitions of the data cache from their end data providers, running one
 * parallel worker per table. RefreshPartition opens the backing database and gets the table
 * partitions due for refresh. It groups them by end data provider ID and table name, and hands
 * each group to RefreshPartitionObsoleteTablePartitionsPerTable. The workers share a lock-guarded
 * provider lookup dictionary, an exception bag and counters changed with Interlocked. After all
 * workers end, old row versions are dropped and outcome events are logged for the synchronizer.
 * Any collected exceptions are then rethrown as one; otherwise the count of updated table
 * partitions is returned.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Draritix.Basics;
using Draritix.Data.Interfaces;
using Draritix.Data.Providers.Common;

namespace Draritix.Data.Providers.DataCache
{
  /// <summary>
  /// Data cache provider operating on metadata and exposing data container and tables. It caches the data of another data provider.
  /// </summary>
  public partial class DataCacheProvider
    : GenericServiceDataProvider
  {
    /// <summary>
    ///   Refreshes a partition in the DATACACHE.
    /// </summary>
    /// <returns>Total to update table partitions.</returns>
    /// <param name="owner"> Owner of state.</param>
    /// <param name="executionOptions">     Options which apply for all execution.</param>
    /// <param name="sqlExecutionStep">     Step in SQL execution.</param>
    /// <param name="manager">Provider manager running this provider.</param>
    /// <param name="includeObsoleteOnly">  When set, refreshes only the partitions marked for update - and in
    ///                                     re-creations skips the full copying of all tables.] Otherwise all partitions
    ///                                     are forcefully updated.</param>
    /// <param name="dataContainerAlias">Filters partitions directly by mapped to data container alias when set.</param>
    /// <param name="forcedUpdateStrategy"> When specified, no update strategy in the metadata will be used or
    ///                                     determined, but this will be used. For debug purposes only; don't rely on
    ///                                     this overriding the recommendations in a future release, but in this case
    ///                                     leave the parameter out.</param>
    /// <param name="partitionCode"> Code of the partition in the data cache to refresh.</param>
    /// <param name="partitionMode"> Partition mode to refresh, such as included obsolete, selected, other partitions.</param>
    /// <param name="parallelRefreshes">Total to execute in parallel.</param>
    /// <param name="readyVersionMinimumFreshnessAgeMs">Minimum time before this data version becomes ready for use.</param>
    public long RefreshPartition(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      IProviderManager manager,
      bool includeObsoleteOnly,
      string dataContainerAlias,
      SetPartitionMode partitionMode,
      string partitionCode,
      int? parallelRefreshes,
      DcUpdateStrategy forcedUpdateStrategy,
      long? readyVersionMinimumFreshnessAgeMs)
    {
      // May rely on metadata to determine which tables are to be updated.    
      EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep, true, true);
      // Value handed back to EnsureBackingDatabaseOpened in the finally block, so the open state
      // is restored the same way whether the method returns normally, returns early or throws.
      bool originalMetadataAccess = true;
      // Outcome counters shared by all parallel workers through ref parameters. Workers change
      // them only with Interlocked, and they feed the trace, the event messages and the return
      // value.
      long countUpdatedTablePartitions = 0;
      long countNoActionTablePartitions = 0;
      long countWithCopyLoading = 0;
      long countWithTrickleLoading = 0;
      long countWithSmartSampling = 0;
      long countWithFallbackToCompleteCopy = 0;
      long countFailedTablePartitions = 0;

      // The try covers every exit, including the early return of 0, so the finally block always
      // reopens the backing database with the original setting.
      try
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Refresh partition '{partitionCode}' or mode '{partitionMode}', for data container alias '{dataContainerAlias}'. Force to include obsolete only: {includeObsoleteOnly}.");

        // dataContainerId is passed as null, so partitions are narrowed only by alias and
        // partition code. includeObsoleteOnly is forwarded as isForRefreshOnly, which decides
        // whether only partitions marked for update come back.
        var tablePartitions = GetObsoleteTablePartitions(
          owner,
          executionOptions,
          sqlExecutionStep,
          manager,
          isForRefreshOnly: includeObsoleteOnly,
          dataContainerId: null,
          dataContainerAlias: dataContainerAlias,
          partitionCode,
          readyVersionMinimumFreshnessAgeMs
        );

        // Nothing to refresh: returns 0 without logging any event or dropping row versions, while
        // the finally block still runs.
        if (tablePartitions == null || tablePartitions.Length == 0)
        {
          return 0;
        }

        // Failures of single table partitions are collected here instead of stopping the loop, so
        // one failing partition does not cancel the others.
        var allExceptions = new ConcurrentBag<Exception>();

        // Shared lookup from data container ID to (provider, found flag, metadata, active
        // partition codes), filled lazily by the workers. Failed lookups are stored too, with
        // found false, so later tables of the same container don't repeat the slow provider
        // queries.
        var dataProviderByDataContainerId = new Dictionary<string, (IDataProvider, bool, DatabaseMetadata, string[])>(4);

        // One group per pair of end data provider ID and table name. The prototype array only
        // gives the comparer the anonymous key type, and the comparer matches both strings
        // ordinally. For example, rows (A, T1, p1), (A, T1, p2) and (A, T2, p1) give two groups:
        // (A, T1) with two rows and (A, T2) with one.
        var grouped = tablePartitions
          .GroupBy(
            f => new { f.dcenddataproviderid, f.dctename },
            DerivedAnonymousTypeEqualityComparer.Create(
              new[] { new { dcenddataproviderid = string.Empty, dctename = string.Empty } },
              (x, y) => x.dcenddataproviderid == y.dcenddataproviderid && x.dctename == y.dctename,
              x => (x.dcenddataproviderid, x.dctename).GetHashCode()))
          .ToArray();

        // Number of table groups whose worker returned without throwing.
        long refreshedTables = 0;

        // Sum of rows over those groups. A row repeating a partition is counted again, so this can
        // exceed the distinct partitions processed. It also sizes the row version drop below.
        long refreshedTablePartitions = 0;

        // A null parallelRefreshes falls back to the provider default. The value caps how many
        // table groups are refreshed at once.
        int effParallelRefreshes = parallelRefreshes ?? GetDefaultParallelRefreshes();

        // Runs one worker per table group, at most effParallelRefreshes at once. allExceptions
        // only receives failures caught around a single table partition refresh, not other errors
        // a worker may raise.
        ParallelUtility.ForEachWithAggregatedExceptions(
          owner,
          executionOptions,
          grouped,
          new ParallelOptions { MaxDegreeOfParallelism = effParallelRefreshes },
          (group, loopState, parallelLoopIndex) =>
          {
            // The group key's end data provider ID is passed as the data container ID used for the
            // provider lookup. The counters are passed by ref so the worker can add to them
            // atomically.
            RefreshPartitionObsoleteTablePartitionsPerTable(
              owner,
              executionOptions,
              manager,
              group.Key.dcenddataproviderid,
              dataContainerAlias,
              group.Key.dctename,
              group.ToArray(),
              parallelLoopIndex,
              forcedUpdateStrategy,
              partitionCode,
              partitionMode,
              dataProviderByDataContainerId,
              allExceptions,
              sqlExecutionStep,
              ref countWithCopyLoading,
              ref countWithSmartSampling,
              ref countWithTrickleLoading,
              ref countUpdatedTablePartitions,
              ref countNoActionTablePartitions,
              ref countFailedTablePartitions,
              ref countWithFallbackToCompleteCopy);

            // Reached only when the worker returned without throwing.
            Interlocked.Increment(ref refreshedTables);
            // Adds the group's row count, not the number of distinct partitions in it.
            Interlocked.Add(ref refreshedTablePartitions, group.Count());
          },
          true, true, true
        );

        // Apply after all tables are updated.
        long? rowVersionMaxTimeDropExpressionMilliseconds = GetRowVersionCreatedTimestampMaximumTimeDropExpressionMilliseconds(refreshedTablePartitions);

        // Drops old row versions once for the whole run, with the limit derived from
        // refreshedTablePartitions. This runs even when some partitions failed, before the
        // collected exception is thrown.
        AggregatedStateDropRowVersionsAfterSynchronizerUpdate(
          owner,
          executionOptions,
          sqlExecutionStep,
          rowVersionMaxTimeDropExpressionMilliseconds);

        DraritixTrace.WriteLine(owner, executionOptions, $"On refresh partition '{partitionCode}@{dataContainerAlias}' a total {refreshedTablePartitions:N0} table partitions were refreshed on {refreshedTables:N0} parallel runs. A total of {countWithCopyLoading:N0} versions were updated using copy loading, {countWithSmartSampling:N0} using smart sampling and {countWithTrickleLoading:N0} using trickle-loading. A maximum of {rowVersionMaxTimeDropExpressionMilliseconds:N0} is dropped.");

        // Any collected failure makes the whole call fail, but only after all other partitions
        // have been tried and the failure event is recorded.
        if (allExceptions.Count > 0)
        {
          // The translated message gets four arguments in this order: updated, no-action, failed
          // and fallback-to-complete-copy counts.
          DcEventLog eventMaterializeFail =
            new DcEventLog(
              owner, executionOptions,
              "itgendch354",
              StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch354_user_message_par4"), new object[] { countUpdatedTablePartitions, countNoActionTablePartitions, countFailedTablePartitions, countWithFallbackToCompleteCopy })
            );

          LogLastRefreshedEntryForSynchronizer(
            owner,
            executionOptions,
            sqlExecutionStep,
            eventMaterializeFail,
            false);

          // Throws all collected exceptions as one; the finally block still restores the backing
          // database, and nothing is returned.
          throw ErrorConstants.SimplifyAggregateExceptions(owner, executionOptions, allExceptions);
        }

        // Success event whose code and text depend on whether only obsolete partitions were
        // refreshed or the refresh was forced.
        DcEventLog eventMaterializeOk =
          new DcEventLog(
            owner, executionOptions,
            includeObsoleteOnly ? "itgendch356" : "itgendch355",
            includeObsoleteOnly ? $"Successfully refreshed {countUpdatedTablePartitions:N0} table partitions and {countNoActionTablePartitions:N0} with no action." : $"Successfully forcefully refreshed {countUpdatedTablePartitions:N0} table partitions and {countNoActionTablePartitions:N0} with no action.");

        LogLastRefreshedEntryForSynchronizer(
          owner,
          executionOptions,
          sqlExecutionStep,
          eventMaterializeOk,
          false);

        // Second success event with the counts per loading method, again coded by
        // includeObsoleteOnly.
        DcEventLog eventProvider =
          new DcEventLog(
            owner, executionOptions,
            includeObsoleteOnly ? "itgendch358" : "itgendch357",
            includeObsoleteOnly ? $"Copy: {countWithCopyLoading:N0}, trickle loading: {countWithTrickleLoading:N0}, smart sampling: {countWithSmartSampling:N0}, fallback to complete: {countWithFallbackToCompleteCopy:N0}." : $"Forced, copy: {countWithCopyLoading:N0}, trickle loading: {countWithTrickleLoading:N0}, smart sampling: {countWithSmartSampling:N0}, fallback to complete: {countWithFallbackToCompleteCopy:N0}.");

        LogLastRefreshedEntryForSynchronizer(
          owner,
          executionOptions,
          sqlExecutionStep,
          eventProvider,
          false);
      }
      finally
      {
        // Restores the backing database with the original metadata access flag on every exit path.
        EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep, originalMetadataAccess, true);
      }

      // Only partitions whose refresh reported success are counted; no-action, skipped and failed
      // partitions are not.
      return countUpdatedTablePartitions;
    }

    /// <summary>
    /// Refreshes all partitions of one table from one end data provider; it is called once per
    /// table group by a parallel worker. It first resolves the provider, its selected partitions
    /// and its metadata through the shared dictionary. It then skips partitions by table presence,
    /// partition mode and active partitions, and refreshes the rest one by one. Each result goes
    /// into the shared counters. An exception from a partition refresh is counted, reported and
    /// collected, and the loop goes on with the next partition.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    private void RefreshPartitionObsoleteTablePartitionsPerTable(
      GlobalState owner,
      ExecutionOptions executionOptions,
      IProviderManager manager,
      string dataContainerId,
      string dataContainerAlias,
      string fullQualifiedName,
      ObsoleteTablePartition[] obsoleteTablePartitions,
      long parallelLoopIndex,
      DcUpdateStrategy forcedUpdateStrategy,
      string partitionCode,
      SetPartitionMode partitionMode,
      Dictionary<string, (IDataProvider, bool, DatabaseMetadata, string[])> dataProviderByDataContainerId,
      ConcurrentBag<Exception> allExceptions,
      SqlExecutionStep sqlExecutionStep,
      ref long countWithCopyLoading,
      ref long countWithSmartSampling,
      ref long countWithTrickleLoading,
      ref long countUpdatedTablePartitions,
      ref long countNoActionTablePartitions,
      ref long countFailedTablePartitions,
      ref long countWithFallbackToCompleteCopy
    )
    {
      DraritixTrace.WriteLine(owner, executionOptions, $"Parallel refresh #{parallelLoopIndex:N0}: partition '{fullQualifiedName}' in data container '{dataContainerId}'.");

      // One iteration per distinct dcendpartition within this table. Every field is taken
      // from the first row of its group. The data container ID of this table is used below for
      // the provider lookup.
      foreach (var tablePartition in
               obsoleteTablePartitions
                 .GroupBy(f => f.dcendpartition)
                 .Select(f =>
                 new
                 {
                   DataContainerId = dataContainerId,
                   MaterializeAllThreshold = f.Select(f => f.dcendmaterialiseallthreshold).First(),
                   dcenddataprovidername = f.Select(f => f.dcenddataprovidername).First(),
                   dcendpartition = f.Select(f => f.dcendpartition).First(),
                   dccompleteinterval = f.Select(f => f.dctermax).First(),
                   dctepagelimit = f.Select(f => f.dctepagelimit).First(),
                   dcterowsobsolete = f.Select(f => f.dcterowsobsolete).First(),
                   estimatedtablepartitionsize = f.Select(f => f.estimatedtablepartitionsize).First(),
                   dcupdatestrategy = f.Select(f => f.dcupdatestrategy).First()
                 })
               )
      {
        var dataContainerIdActual = tablePartition.DataContainerId;
        var materializeAllThreshold = tablePartition.MaterializeAllThreshold;        
        var dataPartition = tablePartition.dcendpartition;
        var dataCompletePartitionInterval = tablePartition.dccompleteinterval;
        var dataBulkPartitionStepSize = tablePartition.dctepagelimit;
        var rowsObsolete = tablePartition.dcterowsobsolete;
        // Starts from the update strategy stored in the metadata row. It is replaced below only
        // when the caller forced a strategy.
        var forcedUpdateStrategyActual = tablePartition.dcupdatestrategy;

        // Unspecified means no override; any other value replaces the stored strategy for every
        // partition of this table.
        if (forcedUpdateStrategy != DcUpdateStrategy.Unspecified)
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"Forced update strategy from '{forcedUpdateStrategyActual}' to '{forcedUpdateStrategy}' for data container ID '{dataContainerIdActual}' table '{fullQualifiedName}'.");
          forcedUpdateStrategyActual = forcedUpdateStrategy;
        }

        DraritixTrace.WriteLine(owner, executionOptions, $"Try to refresh data container ID '{dataContainerIdActual}' table '{fullQualifiedName}' with strategy '{forcedUpdateStrategyActual}'.");

        (IDataProvider, bool, DatabaseMetadata, string[]) tupleValue;
        bool isCached;

        // Reads and writes on the shared dictionary are locked, but the slow provider queries
        // below run outside the lock, so other workers are not blocked meanwhile.
        lock (dataProviderByDataContainerId)
        {
          isCached = dataProviderByDataContainerId.TryGetValue(dataContainerIdActual, out tupleValue);
        }

        // On a miss the provider state is resolved and stored whatever the outcome. A stored entry
        // with found false makes later tables of this container skip without querying the provider
        // again.
        if (!isCached)
        {
          var m = manager.GetActiveDataProviderByDataContainerId(owner, executionOptions, sqlExecutionStep, dataContainerIdActual);

          bool found;
          DatabaseMetadata dataProviderMetadata;
          string[] activePartitions;

          if (m == null)
          {
            // Used only for the trace: collects the data container IDs of active providers to
            // suggest similar IDs.
            string[] allKnownDataContainerIds = manager.GetActiveDataProvidersSortedByPreference(owner, executionOptions, sqlExecutionStep)
              .Select(f => ((IBasicProviderInfo)f).DataContainerId)
              .ToArray();

            var alternatives = dataContainerIdActual.GetSimilarAlternatives(
              owner,
              executionOptions,
              allKnownDataContainerIds);

            DraritixTrace.WriteLine(owner, executionOptions, $"Can't find an active provider with data container ID '{dataContainerIdActual}'. We are not connected to it now or we don't have sufficient privileges on the data set (any more). Alternatives: {alternatives}");
            found = false;
            dataProviderMetadata = null;
            activePartitions = null;
          }
          else
          {
            // With an alias filter given, a provider on another alias (compared
            // case-insensitively) is marked not found. A null or empty alias disables the filter.
            if (!string.IsNullOrEmpty(dataContainerAlias)
                && string.Equals(m.DataContainerAlias, dataContainerAlias, StringComparison.OrdinalIgnoreCase) == false)
            {
              DraritixTrace.WriteLine(owner, executionOptions, $"Data container ID '{dataContainerIdActual}' on alias '{m.DataContainerAlias}' not refreshed; it is not included in the refresh statement.");
              found = false;
              dataProviderMetadata = null;
              activePartitions = null;
            }
            else
            {
              // Reads the provider's partition info; a failed state and a null result both leave
              // the entry marked not found.
              var partitionsResult = m.GetPartitionsCached(owner, executionOptions, sqlExecutionStep, false, true);

              if (!partitionsResult.Item1.IsSuccessState())
              {
                DraritixTrace.WriteLine(owner, executionOptions, $"Data container ID '{dataContainerIdActual}' on alias '{m.DataContainerAlias}' for partition '{partitionCode}' or mode '{partitionMode}' not refreshed; could not retrieve the partition info on the provider.");
                found = false;
                activePartitions = null;
                dataProviderMetadata = null;
              }
              else if (partitionsResult.Item2 == null)
              {
                DraritixTrace.WriteLine(owner, executionOptions, $"Data container ID '{dataContainerIdActual}' on alias '{m.DataContainerAlias}' for partition '{partitionCode}' or mode '{partitionMode}' not refreshed; there is no partition info on the provider.");
                found = false;
                activePartitions = null;
                dataProviderMetadata = null;
              }
              else
              {
                // Codes of the partitions selected on the provider. Each table partition must be
                // in this list to be refreshed.
                activePartitions = partitionsResult.Item2.Partitions.SelectedPartitionCodes.ToArray();
              
                // Getting the metadata takes some significant time.
                var getDatabaseMetadataResult = m.GetDatabaseMetadata(owner, executionOptions, sqlExecutionStep);                

                // Without metadata the table can't be checked, so the entry is stored as not
                // found, even though the active partitions were read.
                if (!getDatabaseMetadataResult.Item1.IsSuccessState())
                {
                  DraritixTrace.WriteLine(owner, executionOptions, $"Data container ID '{dataContainerIdActual}' on alias '{m.DataContainerAlias}' for partition '{partitionCode}' not refreshed; retrieving the metadata was not successful.");
                  dataProviderMetadata = null;
                  found = false;
                }
                else
                {
                  dataProviderMetadata = getDatabaseMetadataResult.Item2;
                  found = true;
                }
              }
            }
          }

          // The metadata in this tuple is null whenever found is false; the provider itself is
          // null only when no active provider matched the ID.
          tupleValue = (m, found, dataProviderMetadata, activePartitions);

          lock (dataProviderByDataContainerId)
          {
            dataProviderByDataContainerId[dataContainerIdActual] = tupleValue;
          }
        } 
        
        // When the provider wasn't found, the partitions of this table are skipped without
        // touching any counter, so they count as neither updated, no action nor failed.
        if (tupleValue.Item2)
        {
          var dataProvider = tupleValue.Item1;
          var dataProviderMetadata = tupleValue.Item3;
          var activePartitions = tupleValue.Item4;
          
          // Looks the table up by its full qualified name in the provider's metadata. Null means
          // the table is unknown there, and all its partitions are skipped.
          var materializeLastSuccessfully =
            dataProviderMetadata
              .GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, fullQualifiedName);                            

          if (materializeLastSuccessfully == null)
          {
            DraritixTrace.WriteLine(owner, executionOptions, $"Data container ID '{dataContainerIdActual}' on alias '{dataProvider.DataContainerAlias}' for table '{fullQualifiedName}' not refreshed; the table is not found in the metadata.");
          }
          else
          {
            // In Include mode only the partition whose code equals partitionCode, compared
            // case-sensitively, goes on. For example, with partitionCode p1, rows for p1 continue
            // and rows for p2 are skipped.
            if (partitionMode == SetPartitionMode.Include)
            {
              if (partitionCode != dataPartition)
              {
                DraritixTrace.WriteLine(owner, executionOptions, $"Data container ID '{dataContainerIdActual}' on alias '{dataProvider.DataContainerAlias}' for partition '{partitionCode}' or mode '{partitionMode}' not refreshed; the partition '{partitionCode}' is not included in the refresh statement.");
                continue;
              }
            }
                        
            // In mode All every partition is skipped with a trace.
            if (partitionMode == SetPartitionMode.All)
            {
              DraritixTrace.WriteLine(owner, executionOptions, $"Data container ID '{dataContainerIdActual}' on alias '{dataProvider.DataContainerAlias}' for partition '{partitionCode}' or mode '{partitionMode}' not refreshed; partition mode 'All' is not supported at this time.");
              continue;
            }
            
            // A partition that is no longer among the provider's selected partitions is skipped.
            if (!activePartitions.Contains(dataPartition))
            {
              DraritixTrace.WriteLine(owner, executionOptions, $"Data container ID '{dataContainerIdActual}' on alias '{dataProvider.DataContainerAlias}' for partition '{partitionCode}' or mode '{partitionMode}' not refreshed; the partition '{dataPartition}' is not included in the lis of active partitions in the provider.");
              continue;
            }

            bool fallbackToCompleteCopy;

            // Errors of one partition are caught here, so the other partitions of this table still
            // run.
            try
            {
              // Returns true when the partition was updated and false when no action was taken. It
              // adds to the loading-method counters and reports through fallbackToCompleteCopy
              // whether it fell back to a complete copy. The ready time is discarded.
              var isSuccess = RefreshTablePartition(
                owner,
                executionOptions,
                manager,
                materializeAllThreshold: materializeAllThreshold,
                dataContainerId: dataContainerIdActual,
                dataContainerAlias: dataContainerAlias,
                fullQualifiedName: fullQualifiedName,
                partition: dataPartition,
                estimatedNbrOfRowsInTablePartition: tablePartition.estimatedtablepartitionsize,
                forcedUpdateStrategy: forcedUpdateStrategyActual,
                dataCompletePartitionInterval: dataCompletePartitionInterval,
                dataBulkPartitionStepSize: dataBulkPartitionStepSize,
                rowsObsolete: rowsObsolete,
                sqlExecutionStep: sqlExecutionStep,
                countWithCopyLoading: ref countWithCopyLoading,
                countWithSmartSampling: ref countWithSmartSampling,
                countWithTrickleLoading: ref countWithTrickleLoading,
                readyUtc: out _,
                out fallbackToCompleteCopy
              );

              if (isSuccess)
              {
                DraritixTrace.WriteLine(owner, executionOptions, $"Successfully refreshed table partition data for '{fullQualifiedName}' on data container ID '{base.DataContainerId}' and partition '{dataPartition}' using update strategy '{forcedUpdateStrategyActual}'.");
                Interlocked.Increment(ref countUpdatedTablePartitions);
              }
              else
              {
                DraritixTrace.WriteLine(owner, executionOptions, $"No action for table partition on '{fullQualifiedName}' on data container ID '{base.DataContainerId}' and partition '{dataPartition}' using update strategy '{forcedUpdateStrategyActual}'.");
                Interlocked.Increment(ref countNoActionTablePartitions);
              }
            }
            catch (Exception ex)
            {
              // The failure is counted, reported to the manager without rethrowing, and kept in
              // allExceptions, which makes RefreshPartition throw after all workers end.
              Interlocked.Increment(ref countFailedTablePartitions);

              DraritixTrace.WriteLine(owner, executionOptions, $"Aggregating exception during table refresh of table partition on '{fullQualifiedName}' on data container ID '{base.DataContainerId}' and partition '{dataPartition}': {ex}.");

              base.Manager.HandleUnexpectedException(
                owner,
                executionOptions,
                Uid: ex.GetUid(),
                ex: ex,
                returnException: false,
                logLevel: LoggingLevel.Error,
                classification: this
              );

              allExceptions.Add(ex);

              // Assigned so the variable is definitely set after the catch; failed partitions
              // never count as fallbacks.
              fallbackToCompleteCopy = false;
            }

            if (fallbackToCompleteCopy)
            {
              // Useful to study providers.
              Interlocked.Increment(ref countWithFallbackToCompleteCopy);
            }
          }
        }
      }
    }
  }
}
