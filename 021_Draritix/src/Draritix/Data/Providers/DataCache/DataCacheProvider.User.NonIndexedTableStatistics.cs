/*
 * Refreshes every obsolete table partition handed to it for one partition of a data container, as
 * one iteration of a parallel refresh. It collapses duplicate entries and picks each table
 * partition's update strategy, or a forced one. It then hands the work to RefreshTablePartition
 * and tallies outcomes in counters passed by reference and bumped with Interlocked, so concurrent
 * iterations can share them. A single table partition's failure goes into the shared exception bag
 * and the loop moves on. A failure outside that per-table guard gets the call's context and
 * counters attached, and is rethrown.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using BusinessData;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers;

using Microsoft.Data.SqlClient;
using Microsoft.Extensions.ObjectPool;

using Npgsql;


using ExtensionMethods = Draritix.Basics.ExtensionMethods;

namespace Draritix.Data.Providers.DataCache;

#pragma warning disable CA1303, RCS1197, RCS1226

public partial class DataCacheProvider
{
    private void RefreshObsoleteTablePartitionsPerPartition(
        GlobalState              owner
      , ExecutionOptions         executionOptions
      , IProviderManager         manager
      , string                   dataContainerId
      , string                   dataContainerAlias
      , string                   partitionName
      , ObsoleteTablePartition[] obsoleteTablePartitions
      , long                     parallelLoopIndex
      , DcUpdateStrategy         forcedUpdateStrategy
      , ConcurrentBag<Exception> allExceptions
      , SqlExecutionStep         sqlExecutionStep

      , ref long                 countWithDefaultLoading
      , ref long                 countWithSmartSampling
      , ref long                 countWithTrickleLoading

      , ref long                 countUpdatedTablePartitions
      , ref long                 countNoActionTablePartitions
      , ref long                 countFailedTablePartitions
      , ref long                 countWithFallbackToCompleteCopy
        )
    {
        try
        {
            // parallelLoopIndex only labels the trace lines at the start and end of this
            // iteration, so interleaved output from concurrent iterations can be told apart.
            DraritixTrace.WriteLine(owner, executionOptions, $"Parallel refresh #{parallelLoopIndex:N0}: partition '{partitionName}' in data container '{dataContainerId}'.", "itgendch925");

            // These two checks run inside the outer try, so the system exception they raise also
            // receives the context data before it is rethrown.
            if (manager == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgendch419", "Missing connection manager.");
            }

            if (obsoleteTablePartitions == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgendch420", "Missing list of obsolete table partitions.");
            }

            // Entries sharing the same container key, partition ID and table ID collapse into one
            // group, and only the group's first entry is used. For example, two entries keyed
            // 7-3-42 lead to a single refresh, and the second entry's strategy and version are
            // ignored. The query is deferred, so grouping happens when the foreach starts.
            var tableIds = obsoleteTablePartitions.GroupBy(tp => $"{tp.DataContainerKey}-{tp.PartitionId}-{tp.TableEntityId}")
                .Select(tp => {
                                 var tablePartition = tp.First();

                                 return new
                                     {
                                         DataContainerId         = tablePartition.DataContainerName,
                                         FullQualifiedName       = tablePartition.FullQualifiedTableName,
                                         VersionLastIssued       = tablePartition.LastIssuedVersion,
                                         TablePartitionId        = tablePartition.TablePartitionId,
                                         DataContainerIdId       = tablePartition.DataContainerKey,
                                         PartitionId             = tablePartition.PartitionId,
                                         PartitionName           = tablePartition.PartitionName,
                                         TableId                 = tablePartition.TableEntityId,
                                         UpdateStrategy          = tablePartition.UpdateStrategy,
                                     }; });

            // Counts distinct groups handled by this call, failed ones included. It is local, so a
            // plain increment is enough, unlike the shared ref counters.
            var countTablePartitions = 0;

            foreach (var tableId in tableIds)
            {
                string        sourceDataContainerId   = tableId.DataContainerId;
                string        fullQualifiedTableName  = tableId.FullQualifiedName;
                decimal?      versionLastIssued       = tableId.VersionLastIssued;
                decimal       tablePartitionId        = tableId.TablePartitionId;
                decimal       dataContainerIdId       = tableId.DataContainerIdId;
                decimal       partitionId             = tableId.PartitionId;
                decimal       tableId2                = tableId.TableId;
 
                DcUpdateStrategy updateStrategy = tableId.UpdateStrategy;

                // Unspecified means no override, so each table partition keeps its own strategy.
                // Any other value replaces it for every table partition in this call.
                if (forcedUpdateStrategy != DcUpdateStrategy.Unspecified)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Forced update strategy from '{updateStrategy}' to '{forcedUpdateStrategy}'.", "itgendch926");

                    updateStrategy = forcedUpdateStrategy;
                }

                // These checks sit outside the per-table try, so a missing name aborts the
                // remaining table partitions and surfaces through the outer catch instead of being
                // aggregated. Counts already added for earlier table partitions stay in place.
                if (string.IsNullOrEmpty(sourceDataContainerId))
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgendci405", "Missing source data container name.");
                }

                if (string.IsNullOrEmpty(fullQualifiedTableName))
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgendci406", "Missing full qualified name.");
                }

                bool fallbackToCompleteCopy;
                
                try
                {
                    // True means data was refreshed and false means nothing was done. Both are
                    // counted separately. The loading-mode counters are passed straight through,
                    // so RefreshTablePartition updates them itself. The first out value is
                    // discarded.
                    if (RefreshTablePartition(
                            owner
                          , executionOptions
                          , manager
                          , tablePartitionId                    
                          , sourceDataContainerId               
                          , dataContainerAlias                  
                          , fullQualifiedTableName              
                          , partitionName                              
                          , versionLastIssued       
                          , updateStrategy
                          , dataContainerIdId                   
                          , partitionId                         
                          , tableId2                            
                          , sqlExecutionStep
                          , ref countWithDefaultLoading
                          , ref countWithSmartSampling
                          , ref countWithTrickleLoading
                          , out _
                          , out fallbackToCompleteCopy
                            ))
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, $"Successfully refreshed table partition data for '{fullQualifiedTableName}' on data container ID '{DataContainerId}' and partition '{partitionName}' using update strategy '{updateStrategy}'.", "itgendch927");

                        // Interlocked keeps increments from concurrent iterations from being lost,
                        // since the same ref variables may be updated by other threads at the same
                        // time.
                        Interlocked.Increment(ref countUpdatedTablePartitions);
                    }
                    else
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, $"No action for table partition on '{fullQualifiedTableName}' on data container ID '{DataContainerId}' and partition '{partitionName}' using update strategy '{updateStrategy}'.", "itgendch928");

                        Interlocked.Increment(ref countNoActionTablePartitions);
                    }

                }
                catch (Exception exception)
                {
                    // The failure is counted before reporting, so the count still reflects it if
                    // reporting itself throws.
                    Interlocked.Increment(ref countFailedTablePartitions);

                    DraritixTrace.WriteLine(owner, executionOptions, $"Aggregating exception during obsolete partition refresh of table partition on '{fullQualifiedTableName}' on data container ID '{DataContainerId}' and partition '{partitionName}': {exception}.", "itgendch929", LoggingLevel.Warning);
                    
                    Manager.HandleUnexpectedException(owner, executionOptions, exception.GetUid(), exception, false, originatingProvider: this);
                    // Collecting the exception instead of rethrowing lets the remaining table
                    // partitions in this call still be refreshed. The caller can inspect the bag
                    // afterwards.
                    allExceptions.Add(exception);

                    // The out value is not reliably set when RefreshTablePartition throws, and the
                    // compiler requires it assigned before the check below. False keeps failed
                    // table partitions out of the fallback count.
                    fallbackToCompleteCopy = false;
                }

                // A fallback to a complete copy is counted in addition to the updated or no-action
                // outcome, so it overlaps those counts.
                if (fallbackToCompleteCopy)
                {
                    Interlocked.Increment(ref countWithFallbackToCompleteCopy);
                }

                countTablePartitions++;
            }

            DraritixTrace.WriteLine(owner, executionOptions, $"Parallel refresh #{parallelLoopIndex:N0} finished for {countTablePartitions:N0} table partitions: partition '{partitionName}' in data container '{dataContainerId}'.", "itgendch930");
        }
        catch (Exception genericException)
        {
            // The context and the current counter values are attached to the exception's Data, so
            // whoever handles it can see how far the refresh got. The counters can include work
            // from other concurrent iterations.
            genericException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-refresh-obsolete-partition-data-container-id",                         dataContainerId);
            genericException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-refresh-obsolete-partition-data-container-alias",                      dataContainerAlias);
            genericException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-refresh-obsolete-partition-partition-name",                           partitionName);
            genericException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-refresh-obsolete-partition-loop-index",                               parallelLoopIndex);
            genericException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-refresh-obsolete-partition-forced-update-strategy",                    forcedUpdateStrategy);
            genericException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-refresh-obsolete-partition-count-default-loading",                     countWithDefaultLoading);
            genericException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-refresh-obsolete-partition-count-smart-sampling",                      countWithSmartSampling);
            genericException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-refresh-obsolete-partition-count-trickle-loading",                     countWithTrickleLoading);
            genericException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-refresh-obsolete-partition-count-updated-table-partitions",            countUpdatedTablePartitions);
            genericException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-refresh-obsolete-partition-count-no-action-table-partitions",          countNoActionTablePartitions);
            genericException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-refresh-obsolete-partition-count-failed-table-partitions",             countFailedTablePartitions);
            genericException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-refresh-obsolete-partition-count-fallback-complete-copy",              countWithFallbackToCompleteCopy);

            // A bare throw rethrows the same exception object with its original stack trace, now
            // carrying the added Data entries.
            throw;
        }
    }
}
