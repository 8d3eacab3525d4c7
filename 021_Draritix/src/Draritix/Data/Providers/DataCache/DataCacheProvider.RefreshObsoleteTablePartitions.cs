/*
 * Refreshes the obsolete partitions of one table across the data containers that hold them, one
 * partition name at a time, and adds the outcome of each attempt to counters owned by the caller.
 * For each partition, the provider of its data container is looked up once and checked against the
 * alias filter. That provider is then asked for its active partition codes and its database
 * metadata, and the result, good or bad, is stored in the caller's dictionary so later partitions
 * on the same container reuse it. A partition must then pass the table, partition-mode and
 * active-partition checks before RefreshTablePartition does the actual work. Exceptions from that
 * call are collected rather than rethrown, so one failing partition does not stop the rest.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Draritix.Data.Providers.DataCache
{
    public partial class DataCacheProvider
        : GenericServiceDataProvider
    {
        /// <summary>
        /// forcedUpdateStrategy overrides each partition's own strategy unless it is Unspecified,
        /// and partitionCode with partitionMode narrow which partitions are refreshed.
        /// dataProviderByDataContainerId is both read and written as a per-container cache. The ref
        /// counters are changed only through Interlocked or by passing them on by ref, so several
        /// calls running at once can share them. Nothing is returned; results show up only in the
        /// counters, in allExceptions and in the trace.
        /// </summary>
        private void RefreshPartitionObsoleteTablePartitionsPerTable(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions, IProviderManager manager, string dataContainerId, string dataContainerAlias, string fullQualifiedName, BusinessData.ObsoleteTablePartition[] obsoleteTablePartitions, long parallelLoopIndex, DcUpdateStrategy forcedUpdateStrategy, string partitionCode, SetPartitionMode partitionMode, Dictionary<string, (IDataProvider, bool, DatabaseMetadata, string[])> dataProviderByDataContainerId, ConcurrentBag<Exception> allExceptions, Basics.SqlExecutionStep sqlExecutionStep, ref long countWithCopyLoading, ref long countWithSmartSampling, ref long countWithTrickleLoading, ref long countUpdatedTablePartitions, ref long countNoActionTablePartitions, ref long countFailedTablePartitions, ref long countWithFallbackToCompleteCopy)
        {
            // parallelLoopIndex and dataContainerId are used only in this trace line; no decision
            // below depends on them.
            Basics.DraritixTrace.WriteLine(owner,
                executionOptions
                , $"Parallel refresh #{parallelLoopIndex:N0}: partition '{fullQualifiedName}' in data container '{dataContainerId}'."
                , "itgendch903"
                , Basics.LoggingLevel.Debug
                , parallelLoopIndex
                );

            // Entries are grouped by PartitionName, and only the first entry of each group
            // supplies the container, version, ids and strategy. For example, entries named P1,
            // P1, P2 give two iterations, and the second P1 entry is ignored. The projected
            // TableName is not read; the table lookup below uses fullQualifiedName instead.
            foreach (var tablePartition in obsoleteTablePartitions.GroupBy(partition => partition.PartitionName).Select(group => new { PartitionName = group.Key, DataContainerId = group.First().DataContainerName, VersionLastIssued = group.First().LastIssuedVersion, TablePartitionId = group.First().TablePartitionId, DataContainerIdId = group.First().DataContainerKey, PartitionId = group.First().PartitionId, TableName = group.First().FullQualifiedTableName, TableId = group.First().TableEntityId, UpdateStrategy = group.First().UpdateStrategy }))
            {
                // See if we can lay our hands on the provider
                // The database container
                string dataContainerIdInTable = tablePartition.DataContainerId;
                // The version may be null and is handed on unchanged to RefreshTablePartition.
                decimal? versionCodeInTable = tablePartition.VersionLastIssued;
                string partitionNameInTable = tablePartition.PartitionName;
                decimal tablePartitionId = tablePartition.TablePartitionId;
                decimal dataContainerIdId = tablePartition.DataContainerIdId;
                decimal partitionId = tablePartition.PartitionId;
                decimal tableId = tablePartition.TableId;
                DcUpdateStrategy dcUpdateStrategy = tablePartition.UpdateStrategy;
                string problemMessage;

                // A forced strategy wins over the strategy recorded on the partition; Unspecified
                // means each partition keeps its own.
                if (forcedUpdateStrategy != DcUpdateStrategy.Unspecified)
                {
                    Basics.DraritixTrace.WriteLine(owner,
                        executionOptions
                        , $"Forced update strategy from '{dcUpdateStrategy}' to '{forcedUpdateStrategy}' for data container ID '{dataContainerIdInTable}' table '{fullQualifiedName}'."
                        , "itgendch904"
                    );

                    dcUpdateStrategy = forcedUpdateStrategy;
                }

                Basics.DraritixTrace.WriteLine(owner,
                    executionOptions
                    , $"Try to refresh data container ID '{dataContainerIdInTable}' table '{fullQualifiedName}' with strategy '{dcUpdateStrategy}'."
                    , "itgendch905"
                );

                (IDataProvider, bool, DatabaseMetadata, string[]) providerAndMetadata;
                // Only the first partition on a container does the provider, partition and
                // metadata lookups below; every later one reuses the stored tuple, even a failed
                // one. A container that failed once is therefore skipped without another attempt
                // and without another error trace.
                if (!dataProviderByDataContainerId.TryGetValue(dataContainerIdInTable, out providerAndMetadata))
                {
                    // Null means there is no active provider for this data container ID; that case
                    // is handled first because every other branch dereferences provider.
                    IDataProvider provider = manager.GetActiveDataProviderByDataContainerId(owner, executionOptions, dataContainerIdInTable);

                    bool succeeded;
                    DatabaseMetadata destinationMetadata;

                    string[] activePartitionCodes;

                    if (provider == null)
                    {
                        // The aliases of the active providers only feed the suggestions in the
                        // error text, limited to 8 hints within 128 characters and matched
                        // ignoring case.
                        string[] availableAtTypeStrings = manager.GetActiveDataProvidersSortedByPreference(owner, executionOptions, sqlExecutionStep).Select(activeProvider => activeProvider.DataContainerAlias).ToArray();

                        string searchResultMessage = dataContainerIdInTable.GetSimilarAlternatives(
                            owner, executionOptions,
                            availableAtTypeStrings,
                            maxLengthHints: 128,
                            maxEntriesHints: 8,
                            ignoreCase: true,
                            maxAllowedKeepPercentage: 75,
                            includeContaining: true,
                            onNoneAddSome: true);

                        problemMessage =
                            "Can't find an active provider with data container ID '"
                            + dataContainerIdInTable
                            + "'. We are not connected to it now or we don't have sufficient privileges on the data set (any more). Alternatives: "
                            + searchResultMessage;
                        Basics.DraritixTrace.WriteLine(owner,
                            executionOptions,
                            problemMessage,
                            "itgendch906",
                            Basics.LoggingLevel.Error
                        );

                        succeeded = false;
                        destinationMetadata = null;
                        activePartitionCodes = null;
                    }
                    else if (!String.IsNullOrEmpty(dataContainerAlias) && !String.Equals(provider.DataContainerAlias, dataContainerAlias, StringComparison.OrdinalIgnoreCase))
                    {
                        // Not included in alias selection. 
                        problemMessage =
                            $"Data container ID '{dataContainerIdInTable}' on alias '{provider.DataContainerAlias}' not refreshed; it is not included in the refresh statement.";
                        // An empty dataContainerAlias means no alias filter. With a filter the
                        // comparison ignores case, so 'sales' matches a provider alias 'SALES'. A
                        // mismatch is traced only at Debug level, as an intended exclusion rather
                        // than an error.
                        Basics.DraritixTrace.WriteLine(owner,
                            executionOptions,
                            problemMessage,
                            "itgendch907",
                            Basics.LoggingLevel.Debug
                        );

                        succeeded = false;
                        destinationMetadata = null;
                        activePartitionCodes = null;
                    }
                    else
                    {
                        // Partition info is fetched before metadata. Any failure on the way leaves
                        // succeeded false, with null metadata and null codes.
                        var destination = provider.GetPartitionsCached(owner, executionOptions, sqlExecutionStep, false, true);

                        if (!destination.Item1.IsSuccessState())
                        {
                            problemMessage =
                                $"Data container ID '{dataContainerIdInTable}' on alias '{provider.DataContainerAlias}' for partition '{partitionCode}' or mode '{partitionMode}' not refreshed; could not retrieve the partition info on the provider.";
                            Basics.DraritixTrace.WriteLine(owner,
                                executionOptions,
                                problemMessage,
                                "itgendch908",
                                Basics.LoggingLevel.Error
                            );

                            succeeded = false;
                            activePartitionCodes = null;
                            destinationMetadata = null;
                        }
                        else if (destination.Item2 == null)
                        {
                            problemMessage =
                                $"Data container ID '{dataContainerIdInTable}' on alias '{provider.DataContainerAlias}' for partition '{partitionCode}' or mode '{partitionMode}' not refreshed; there is no partition info on the provider.";
                            Basics.DraritixTrace.WriteLine(owner,
                                executionOptions,
                                problemMessage,
                                "itgendch909",
                                Basics.LoggingLevel.Error
                            );

                            succeeded = false;
                            activePartitionCodes = null;
                            destinationMetadata = null;
                        }
                        else
                        {
                            // These active codes are cached with the provider and later matched
                            // against each partition name.
                            activePartitionCodes = destination.Item2.Partitions.SelectedPartitionCodes.ToArray();

                            var success = provider.GetDatabaseMetadata(owner, executionOptions, sqlExecutionStep);

                            // On a metadata failure the codes just read are still stored, but they
                            // go unused because the success flag is false.
                            if (!success.Item1.IsSuccessState())
                            {
                                problemMessage =
                                    $"Data container ID '{dataContainerIdInTable}' on alias '{provider.DataContainerAlias}' for partition '{partitionCode}' not refreshed; retrieving the metadata was not successful.";
                                Basics.DraritixTrace.WriteLine(owner,
                                    executionOptions,
                                    problemMessage,
                                    "itgendch910",
                                    Basics.LoggingLevel.Error
                                );

                                destinationMetadata = null;
                                succeeded = false;
                            }
                            else
                            {
                                destinationMetadata = success.Item2;
                                succeeded = true;
                            }
                        }
                    }

                    // The tuple is stored even on failure. Item2 is the success flag, and in every
                    // failure branch Item3 and Item4 are null, so readers must test Item2 first.
                    // Item1 is null when no provider was found, but still set when only the alias
                    // filter excluded it.
                    providerAndMetadata = (provider, succeeded, destinationMetadata, activePartitionCodes);
                    dataProviderByDataContainerId[dataContainerIdInTable] = providerAndMetadata;
                }

                // Failed containers fall through without any counter change; their reason was
                // traced once, when the tuple was built.
                if (providerAndMetadata.Item2)
                {
                    // Succeeded
                    IDataProvider provider = providerAndMetadata.Item1;
                    DatabaseMetadata destinationMetadata = providerAndMetadata.Item3;

                    // These throws sit outside the try below. They end the whole method and skip
                    // the remaining partitions, instead of being collected in allExceptions.
                    if (provider == null)
                    {
                        throw new Basics.DraritixSystemException(owner, executionOptions, "itgendci399", "Missing data source provider.");
                    }

                    if (destinationMetadata == null)
                    {
                        throw new Basics.DraritixSystemException(owner, executionOptions, "itgendci400", "Missing data container metadata.");
                    }

                    string[] activePartitionCodes = providerAndMetadata.Item4;

                    // When the table is absent from the container's metadata, the partition is
                    // traced as an error and added to none of the counters.
                    ObjectDefinition tableDefinition = destinationMetadata.GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, fullQualifiedName);

                    if (tableDefinition == null) // Did not make it yet
                    {
                        problemMessage =
                            $"Data container ID '{dataContainerIdInTable}' on alias '{provider.DataContainerAlias}' for table '{fullQualifiedName}' not refreshed; the table is not found in the metadata.";

                        Basics.DraritixTrace.WriteLine(owner,
                            executionOptions,
                            problemMessage,
                            "itgendch911",
                            Basics.LoggingLevel.Error
                        );
                    }
                    else
                    {
                        // SpecificList refreshes only the partition whose name equals
                        // partitionCode exactly, by ordinal comparison that respects case. For
                        // example, partitionCode 'P2' skips both 'P1' and 'p2', with a Debug trace
                        // and no counter.
                        if (partitionMode == SetPartitionMode.SpecificList) //  CODE
                        {
                            if (partitionCode != partitionNameInTable)
                            {
                                problemMessage =
                                    $"Data container ID '{dataContainerIdInTable}' on alias '{provider.DataContainerAlias}' for partition '{partitionCode}' or mode '{partitionMode}' not refreshed; the partition '{partitionCode}' is not included in the refresh statement.";
                                Basics.DraritixTrace.WriteLine(owner,
                                    executionOptions,
                                    problemMessage,
                                    "itgendch912",
                                    Basics.LoggingLevel.Debug
                                );

                                continue;
                            }
                        }
                        else
                        {
                            // Mode All is rejected for every partition with an error trace. Any
                            // mode other than SpecificList and All continues with no partition
                            // filter.
                            if (partitionMode == SetPartitionMode.All) // ALL
                            {
                                problemMessage =
                                    $"Data container ID '{dataContainerIdInTable}' on alias '{provider.DataContainerAlias}' for partition '{partitionCode}' or mode '{partitionMode}' not refreshed; partition mode 'All' is not supported at this time.";
                                Basics.DraritixTrace.WriteLine(owner,
                                    executionOptions,
                                    problemMessage,
                                    "itgendch913",
                                    Basics.LoggingLevel.Error
                                );

                                continue;
                            }
                        }

                        // Contains uses default string equality on the cached codes. A partition
                        // name that differs from an active code only in case counts as inactive,
                        // and no counter is changed.
                        if (!activePartitionCodes.Contains(partitionNameInTable))
                        {
                            problemMessage =
                                $"Data container ID '{dataContainerIdInTable}' on alias '{provider.DataContainerAlias}' for partition '{partitionCode}' or mode '{partitionMode}' not refreshed; the partition '{partitionNameInTable}' is not included in the lis of active partitions in the provider.";

                            Basics.DraritixTrace.WriteLine(owner,
                                executionOptions,
                                problemMessage,
                                "itgendch914",
                                Basics.LoggingLevel.Error
                            );
                        }
                        else
                        {
                            // This check runs after the activity test, so an empty or null name
                            // gets here only if the active codes hold such an entry. Like the
                            // checks above, the throw is outside the try and ends the method.
                            if (String.IsNullOrEmpty(partitionNameInTable))
                            {
                                throw new Basics.DraritixSystemException(owner, executionOptions, "itgendci401", "Missing partition name.");
                            }

                            bool fallbackToCompleteCopy;

                            try
                            {
                                // RefreshTablePartition gets the copy, sampling and trickle
                                // counters by ref. A true result counts the partition as updated
                                // and false as no action, and the value returned through the first
                                // out parameter is discarded.
                                if (
                                    RefreshTablePartition(
                                        owner,
                                        executionOptions,
                                        manager,
                                        tablePartitionId,
                                        dataContainerIdInTable,
                                        dataContainerAlias,
                                        fullQualifiedName,
                                        partitionNameInTable,
                                        versionCodeInTable,
                                        dcUpdateStrategy,
                                        dataContainerIdId,
                                        partitionId,
                                        tableId,
                                        sqlExecutionStep,
                                        ref countWithCopyLoading,
                                        ref countWithSmartSampling,
                                        ref countWithTrickleLoading,
                                        out long? _,
                                        out fallbackToCompleteCopy
                                    )
                                )
                                {
                                    Basics.DraritixTrace.WriteLine(owner,
                                        executionOptions
                                        , $"Successfully refreshed table partition data for '{fullQualifiedName}' on data container ID '{DataContainerId}' and partition '{partitionNameInTable}' using update strategy '{dcUpdateStrategy}'."
                                        , "itgendch915"
                                    );

                                    // Interlocked keeps the shared counters correct when several
                                    // refreshes update them at the same time.
                                    Interlocked.Increment(ref countUpdatedTablePartitions);
                                }
                                else
                                {
                                    Basics.DraritixTrace.WriteLine(owner,
                                        executionOptions
                                        , $"No action for table partition on '{fullQualifiedName}' on data container ID '{DataContainerId}' and partition '{partitionNameInTable}' using update strategy '{dcUpdateStrategy}'."
                                        , "itgendch916"
                                    );

                                    Interlocked.Increment(ref countNoActionTablePartitions);
                                }
                            }
                            catch (Exception ex)
                            {
                                // Aggregating exception.
                                Interlocked.Increment(ref countFailedTablePartitions);

                                // On failure the partition is counted and traced, reported to the
                                // manager, and added to allExceptions. The loop then goes on with
                                // the next partition, and the caller decides what to do with the
                                // collected exceptions.
                                Basics.DraritixTrace.WriteLine(owner,
                                    executionOptions,
                                    $"Aggregating exception during table refresh of table partition on '{fullQualifiedName}' on data container ID '{DataContainerId}' and partition '{partitionNameInTable}': {ex}.",
                                    "itgendch917",
                                    Basics.LoggingLevel.Error
                                );

                                Manager.HandleUnexpectedException(owner, executionOptions, Basics.ExtensionMethods.GetUid(ex), ex, originatingProvider: this);
                                allExceptions.Add(ex);

                                // The out value is not definitely assigned when the call throws,
                                // so it must be set here; a failed refresh must not also count as
                                // a fallback.
                                fallbackToCompleteCopy = false;
                            }

                            // The fallback counter is separate from the updated and no-action
                            // counters, so one partition can add to both.
                            if (fallbackToCompleteCopy)
                            {
                                Interlocked.Increment(ref countWithFallbackToCompleteCopy);
                            }
                        }
                    }
                }
            }
        }
    }
}
