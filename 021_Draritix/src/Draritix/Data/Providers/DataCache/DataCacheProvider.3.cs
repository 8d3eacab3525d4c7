/*
 * Refreshes the obsolete versions of one table partition in the data cache and tallies the
 * outcome. The obsolete entries are grouped into one work item per data container row, table row
 * and version. For each item, the source data container's provider, metadata, active partitions
 * and object definition are resolved once and kept in a caller-supplied concurrent dictionary that
 * later calls reuse. Items that pass the table, partition-mode and active-partition checks are
 * handed to RefreshTablePartition. Outcomes go into ref counters through Interlocked, so callers
 * running in parallel can share them, and per-item failures are collected rather than thrown.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;

using Draritix.Data;
using Draritix.Data.ProviderSupport;
using Draritix.Data.Providers;
using Draritix.Data.Querying;
using Draritix.Data.Providers.ODataDriver;
using Draritix.Query.SqlTree;
using Draritix.Serialization;
using Draritix.Data.Providers.DataCache;
using Draritix.Basics;
using BusinessData;

namespace Draritix.Data.Providers.DataCache
{
    public partial class DataCacheProvider : GenericServiceDataProvider
    {
        /// <summary>
        /// Walks each grouped obsolete version and decides whether to skip, refresh or record a
        /// failure. The ref counters are only ever incremented, never reset, so a caller can total
        /// several calls, including parallel ones. Errors from a failed refresh are logged, passed
        /// to Manager.HandleUnexpectedException and added to allExceptions, and the loop continues.
        /// The argument checks and the provider-cache guards still throw out of the method. Skipped
        /// items (no provider, table not in metadata, table or partition not requested) leave every
        /// counter untouched.
        /// </summary>
        private void RefreshTableObsoleteTablePartitionsPerPartition(
            GlobalState owner,
            ExecutionOptions executionOptions,
            IProviderManager manager,
            string dataContainerId,
            ObsoleteTablePartition[] obsoleteTablePartitions,
            long parallelLoopIndex,
            DcUpdateStrategy forcedUpdateStrategy,
            string dataContainerAlias,
            string fullTableName,
            string partitionCode,
            string partitionName,
            SetPartitionMode partitionMode,
            ConcurrentDictionary<string, ( IDataProvider dataProvider, bool providerFound, DatabaseMetadata dataContainerMetadata, string[] activePartitions, ObjectDefinition objectDefinition)> dataProviderByDataContainerId,
            SqlExecutionStep sqlExecutionStep
          , ref long countWithCopyLoading
          , ref long countWithSmartSampling
          , ref long countWithTrickleLoading
          , ref long countUpdatedTablePartitions
          , ref long countNoActionTablePartitions
          , ref long countFailedTablePartitions
          , ref long countWithFallbackToCompleteCopy
          , out List<Exception> allExceptions)
        {
            // Traced before the argument checks, so the entry shows up in the trace even when a
            // check below throws.
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Refresh #{parallelLoopIndex:N0}: table '{fullTableName}@{dataContainerAlias}', partition '{partitionName}' in data container '{dataContainerId}'.",
                "itgendch881",
                parallelLoopIndex: parallelLoopIndex);

            // These checks must come before allExceptions is assigned, so a thrown exception
            // leaves the out list unassigned for the caller.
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

            // Created only after validation; from here on, refresh failures are gathered here
            // instead of stopping the remaining versions.
            allExceptions = new List<Exception>();

            // Collapses entries that share DataContainerRowId, TableRowId and Version into one
            // tuple whose other fields come from the group's first entry. For example, three
            // entries with the same container row, table row and version 7 become one item with
            // version 7. Any differing scale, bounds or strategy in the second and third entries
            // is ignored. The key does not include the partition, so entries for several
            // partitions of the same version also collapse.
            var obsoleteTablePartitionsByDataContainerIdTableFullNameScaleUpdateStrategy
                = obsoleteTablePartitions
                    .GroupBy(
                        bt => (bt.DataContainerRowId, bt.TableRowId, bt.Version)
                    )
                    .Select(
                        g =>
                        {
                            // Scale is widened to decimal? so it matches the nullable scale that
                            // RefreshTablePartition receives.
                            return (
                                sourceDataContainerId: g.Select(bt => bt.SourceDataContainerId).FirstOrDefault(),
                                rn: g.Select(bt => bt.FullQualifiedName).FirstOrDefault(),
                                scale: g.Select(bt => (decimal?)bt.Scale).FirstOrDefault(),
                                version: g.Key.Version,
                                lmin: g.Select(bt => bt.Lmin).FirstOrDefault(),
                                lmax: g.Select(bt => bt.Lmax).FirstOrDefault(),
                                sourceDataContainerAlias: g.Select(bt => bt.DataContainerAlias).FirstOrDefault(),
                                modelVersionId: g.Select(bt => bt.ModelVersionId).FirstOrDefault(),
                                updateStrategy: g.Select(bt => bt.UpdateStrategy).FirstOrDefault()
                            );
                        }
                    )
                    .ToArray();

            // The trace reports how many distinct versions will be attempted, which can be fewer
            // than the number of obsolete entries passed in.
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Refresh {obsoleteTablePartitionsByDataContainerIdTableFullNameScaleUpdateStrategy.Length:N0} obsolete table partition versions of table '{fullTableName}@{dataContainerAlias}', partition '{partitionName}' in data container '{dataContainerId}'.",
                "itgendch882",
                parallelLoopIndex: obsoleteTablePartitionsByDataContainerIdTableFullNameScaleUpdateStrategy.Length);

            // Versions of this partition are processed one after another; only the counters and
            // the provider cache are shared with other callers.
            foreach (var obsoleteTablePartitionByDataContainerIdTableFullNameScale
                    in obsoleteTablePartitionsByDataContainerIdTableFullNameScaleUpdateStrategy
                )
            {
                var sourceDataContainerId = obsoleteTablePartitionByDataContainerIdTableFullNameScale.sourceDataContainerId;
                var fullQualifiedName = obsoleteTablePartitionByDataContainerIdTableFullNameScale.rn;
                var scale = obsoleteTablePartitionByDataContainerIdTableFullNameScale.scale;
                var version = obsoleteTablePartitionByDataContainerIdTableFullNameScale.version;
                var lmin = obsoleteTablePartitionByDataContainerIdTableFullNameScale.lmin;
                var lmax = obsoleteTablePartitionByDataContainerIdTableFullNameScale.lmax;
                var modelVersionId = obsoleteTablePartitionByDataContainerIdTableFullNameScale.modelVersionId;
                var updateStrategy = obsoleteTablePartitionByDataContainerIdTableFullNameScale.updateStrategy;

                // A forced strategy other than Unspecified replaces the strategy stored on the
                // obsolete entry for every version in this call. The original value appears only
                // in the trace.
                if (forcedUpdateStrategy != DcUpdateStrategy.Unspecified)
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Forced update strategy from '{updateStrategy}' to '{forcedUpdateStrategy}' for data container ID '{sourceDataContainerId}' partition '{partitionName}' table '{fullQualifiedName}'.",
                        "itgendch883");

                    updateStrategy = forcedUpdateStrategy;
                }

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Try to refresh obsolete table partition {version:N0} in data container ID '{sourceDataContainerId}' table '{fullQualifiedName}' with strategy '{updateStrategy}'.",
                    "itgendch884");

                // The dictionary caches one result per source data container ID, so later versions
                // and later calls skip CreateProvider. With ConcurrentDictionary the factory can
                // run more than once for the same key under contention, but only one result is
                // stored and returned to all callers.
                var (dataProvider, providerFound, dataContainerMetadata, activePartitions, objectDefinition)
                    = dataProviderByDataContainerId.GetOrAdd(
                        sourceDataContainerId,
                        id =>
                        {
                            // A null ID is cached as "not found", so that entry is skipped below
                            // without any error.
                            if (id == null)
                            {
                                return (null, false, null, null, null);
                            }

                            // CreateProvider's tuple is read positionally: found flag, provider,
                            // metadata and the data container's active partitions.
                            var result = manager.CreateProvider(owner, executionOptions, null, id, true, sqlExecutionStep);

                            var found = result.Item1;
                            var provider = result.Item2;
                            var metadata = result.Item3;
                            var dataContainerActivePartitions = result.Item4;

                            // When the container is not found, the metadata and active partitions
                            // are still cached, but providerFound is false, so every version for
                            // this container is skipped silently.
                            if (!found)
                            {
                                return (null, false, metadata, dataContainerActivePartitions, null);
                            }

                            // A found container that yields no provider or metadata is cached the
                            // same way as a missing container.
                            if (provider == null || metadata == null)
                            {
                                return (null, false, null, null, null);
                            }

                            // Looks up fullTableName, the table named in the refresh, rather than
                            // the per-version name. The comparison further down relies on this to
                            // tell requested tables from others in the same container.
                            var requestedObjectDefinition = metadata.GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, fullTableName);

                            return (provider, true, metadata, dataContainerActivePartitions, requestedObjectDefinition);
                        });

                // When providerFound is false, nothing is logged or counted for this version.
                if (providerFound)
                {
                    // These three guards sit outside the try block, so an inconsistent cache entry
                    // throws out of the method instead of being collected in allExceptions.
                    if (dataProvider == null)
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgendci383", "Data source provider not set.");
                    }

                    if (dataContainerMetadata == null)
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgendci384", "Data container metadata not set.");
                    }

                    if (objectDefinition == null)
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgendci385", "Object definition requested not set.");
                    }

                    // Looks up the name carried by the obsolete entry, which can differ from the
                    // requested table resolved in the factory above.
                    var registeredVersion
                        = dataContainerMetadata
                            .GetObjectDefinitionByName(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                fullQualifiedName
                            );

                    // A table missing from the metadata is only logged as a warning and counted
                    // nowhere.
                    if (registeredVersion == null)
                    {
                        var msgPostfix = $"Data container ID '{sourceDataContainerId}' on alias '{dataProvider.DataContainerAlias}' for table '{fullQualifiedName}' not refreshed; the table is not found in the metadata.";

                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            msgPostfix,
                            "itgendch892",
                            LoggingLevel.Warning);
                    }
                    else
                    {
                        // The registered name is normalised through GetFullQualifiedName so it can
                        // be compared as a string with the requested definition's name.
                        var requestedFullFullQualifiedTableName = registeredVersion.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

                        // A mismatch means the obsolete entry belongs to another table of the same
                        // container, so it is left alone and only traced.
                        if (objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep) != requestedFullFullQualifiedTableName)
                        {
                            var msgPostfix = $"Data container ID '{sourceDataContainerId}', partition '{partitionCode}' on alias '{dataProvider.DataContainerAlias}' for table '{requestedFullFullQualifiedTableName}' not refreshed; the table is not requested in the refresh statement.";

                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                msgPostfix,
                                "itgendch893");
                        }
                        else if (partitionMode == SetPartitionMode.Default &&
                                 partitionCode != partitionName)
                        {
                            var msgPostfix = $"Data container ID '{sourceDataContainerId}' on alias '{dataProvider.DataContainerAlias}' for table '{objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}' and partition '{partitionCode}' or mode '{partitionMode}' not refreshed; the partition '{partitionCode}' is not included in the refresh statement.";

                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                msgPostfix,
                                "itgendch894");
                        }
                        else if (partitionMode == SetPartitionMode.All)
                        {
                            var msgPostfix = $"Data container ID '{sourceDataContainerId}' on alias '{dataProvider.DataContainerAlias}' for table '{objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}' and partition '{partitionCode}' or mode '{partitionMode}' not refreshed; partition mode 'All' is not supported at this time.";

                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                msgPostfix,
                                "itgendch895",
                                LoggingLevel.Warning);

                        }
                        else if(!activePartitions.Contains(partitionName) &&
                                partitionName != "DEFAULT")
                        {
                            var msgPostfix = $"Data container ID '{sourceDataContainerId}' on alias '{dataProvider.DataContainerAlias}' for table '{objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}' and partition '{partitionCode}' or mode '{partitionMode}' not refreshed; the partition '{partitionName}' is not included in the list of active partitions in the provider.";

                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                msgPostfix,
                                "itgendch896",
                                LoggingLevel.Warning);
                        }
                        else
                        {
                            // Declared without a value because it is assigned either by the out
                            // argument on success or explicitly in the catch block. That keeps it
                            // definitely assigned for the check after the try.
                            bool fallbackToCompleteCopy;

                            try
                            {
                                // RefreshTablePartition increments the copy, smart-sampling and
                                // trickle counters itself through the ref arguments, and reports
                                // whether it acted and whether it fell back to a complete copy.
                                // insertedRows is received but not used here.
                                var actionTaken
                                    = RefreshTablePartition(
                                        owner,
                                        executionOptions,
                                        manager,
                                        version,
                                        sourceDataContainerId,
                                        dataContainerAlias,
                                        fullQualifiedName,
                                        partitionName,
                                        scale,
                                        updateStrategy,
                                        lmin,
                                        lmax,
                                        modelVersionId,
                                        sqlExecutionStep
                                      , ref countWithCopyLoading
                                      , ref countWithSmartSampling
                                      , ref countWithTrickleLoading
                                      , out var insertedRows
                                      , out fallbackToCompleteCopy
                                    );

                                // Only a refresh that took action counts as updated; the fallback
                                // flag changes just the trace level and message.
                                if (actionTaken)
                                {
                                    if (fallbackToCompleteCopy)
                                    {
                                        // A warning, because the data was refreshed with a
                                        // complete copy rather than the requested strategy.
                                        DraritixTrace.WriteLine(
                                            owner,
                                            executionOptions,
                                            $"Successfully refreshed table partition data for '{fullQualifiedName}' on data container ID '{DataContainerId}' and partition '{partitionName}' using complete copy, despite requested update strategy '{updateStrategy}'.",
                                            "itgendch897",
                                            LoggingLevel.Warning);
                                    }
                                    else
                                    {
                                        DraritixTrace.WriteLine(
                                            owner,
                                            executionOptions,
                                            $"Successfully refreshed table partition data for '{fullQualifiedName}' on data container ID '{DataContainerId}' and partition '{partitionName}' using update strategy '{updateStrategy}'.",
                                            "itgendch898");
                                    }

                                    Interlocked.Increment(ref countUpdatedTablePartitions);
                                }
                                else
                                {
                                    // A refresh that returns false without throwing counts as no
                                    // action, not as a failure.
                                    DraritixTrace.WriteLine(
                                        owner,
                                        executionOptions,
                                        $"No action for table partition on '{fullQualifiedName}' on data container ID '{DataContainerId}' and partition '{partitionName}' using update strategy '{updateStrategy}'.",
                                        "itgendch899");

                                    Interlocked.Increment(ref countNoActionTablePartitions);
                                }
                            }
                            catch (Exception ex)
                            {
                                // The failure is counted first, so the count is correct even if
                                // logging or handling below throws.
                                Interlocked.Increment(ref countFailedTablePartitions);

                                // The UID ties the trace line to the report given to
                                // HandleUnexpectedException.
                                var messageId = ex.GetUid();

                                DraritixTrace.WriteLine(
                                    owner,
                                    executionOptions,
                                    $"Aggregating exception during partition refresh of table partition on '{fullQualifiedName}' on data container ID '{DataContainerId}' and partition '{partitionName}', message ID '{messageId}': {ex}.",
                                    "itgendch900",
                                    LoggingLevel.Error);

                                // Reports through the Manager member with this instance as
                                // provider info, not through the manager parameter passed in.
                                Manager.HandleUnexpectedException(
                                    owner,
                                    executionOptions,
                                    messageId,
                                    ex,
                                    providerInfo: this
                                );

                                // Kept for the caller, who decides whether the collected failures
                                // should surface.
                                allExceptions.Add(ex);

                                // Set to false so a failed refresh is never also counted as a
                                // fallback to complete copy.
                                fallbackToCompleteCopy = false;
                            }

                            // Fallbacks are counted in addition to the updated count. A version
                            // that fell back therefore increments both countUpdatedTablePartitions
                            // and countWithFallbackToCompleteCopy.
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
