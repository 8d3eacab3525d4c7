/*
 * Refreshes one table partition of the data cache from its source data provider and records the
 * outcome as an event log entry. RefreshTablePartition finds the provider and the object's
 * metadata, settles the update strategy, and then either only updates the state of the existing
 * active version or loads the data into a new version numbered one above the last. Trickle loading
 * is delegated to RefreshTablePartitionTrickleLoading, which reports whether fresh data is needed
 * and which incoming messages were consumed. Any exit after the try block opens, whether by early
 * return, success or exception, passes through the finally block that writes the closing event
 * log. GetActiveTablePartitionVersion makes sure the table partition exists and reads its version
 * under two nested locks.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using Draritix.Basics;

namespace Draritix.Data.Providers.DataCache
{
    public partial class DataCacheProvider
    {
        /// <summary>
        /// Maintains a table partition, but only from a single given parti(i)on. 
        /// All data in the cache from other partition(ion)s is not updated (and therefore still delivered).
        /// In other words: a partition filter or implicit fixed filter is never overwritten.
        /// </summary>
        [Obfuscation(Feature = "renaming", Exclude = true)]
        private bool RefreshTablePartition(
            GlobalState owner,
            ExecutionOptions executionOptions,
            IProviderManager manager,
            decimal tablePartitionId,
            string sourceDataContainerId,
            string dataContainerAlias,
            string fullQualifiedName,
            String partitionCode,
            decimal? versionLast,
            DcUpdateStrategy originalUpdateStrategy,
            decimal dcrId, decimal ptnId, decimal tbeId, SqlExecutionStep sqlExecutionStep, 
            ref long countWithDefaultLoading, ref long countWithSmartSampling, ref long countWithTrickleLoading, out long? maxIncomingMessageId, out bool usedCompleteCopyInsteadOfTrickleLoading)
        {
            // Number given to the very first version of a table partition when versionLast is
            // null.
            const int firstVersionNumber = 1;

            // This check sits before the try block, so a missing manager throws without writing
            // the closing event log in the finally block.
            if (manager == null)
            {
                throw new DraritixSystemException(owner, executionOptions, 
                    "itgendch227", "Manager is missing.");
            }

            // Stays null until the try block starts; from then on it holds the number of the
            // version this refresh creates, and the finally block reports it.
            decimal? versionToDelete = null;

            // Event code for the closing log; branches set specific codes, and the finally block
            // falls back to a generic success or failure code when it is still null or empty.
            string extracode = null;
            // Extra text appended to the closing log description, set only on the early returns
            // that skip the refresh.
            string alternativeDescription = null;
            // Set to true only as the last step of the try block, so any exception or early return
            // is logged as a failure.
            bool succeeded = false;

            try
            {
                // The new version number is always one above the last known version, for example
                // versionLast 7 gives 8, and a null versionLast gives 1.
                if (versionLast == null)
                {
                    // no earlier versions; don't bother; there are not relevant versions.
                    versionToDelete = firstVersionNumber;
                }
                else
                {
                    versionToDelete = versionLast + 1;
                }

                // Resolve the source by data container ID; a null result means there is no active
                // provider for it, so the refresh is skipped instead of aborted.
                IDataProvider dataProvider =
                    manager.GetActiveDataProviderByDataContainerId(owner, executionOptions, sourceDataContainerId);

                // Builds a hint listing similar data container IDs from the active providers in
                // preference order, so the trace and the closing log show what could have been
                // meant.
                if (dataProvider == null)
                {
                    // warning.

                    String[] availableDataProviderDataContainerIds =
                        manager.GetActiveDataProvidersSortedByPreference(owner, executionOptions, sqlExecutionStep)
                            .Select(dp => dp.DataContainerId)
                            .ToArray();

                    String dataContainerAlternatives =
                        sourceDataContainerId.GetSimilarAlternatives(owner, executionOptions,
                            availableDataProviderDataContainerIds);

                    alternativeDescription =
                        $"Can't find an active provider with data container ID '{sourceDataContainerId}'. We are not connected to it now or we don't have sufficient privileges on the data set (any more). Alternatives: {dataContainerAlternatives}";

                    DraritixTrace.WriteLine(owner, executionOptions, alternativeDescription, "itgendch931");

                    // Both out parameters must be assigned on every normal return, including this
                    // early one; the finally block still runs and logs this as a failure with code
                    // itgendch207.
                    extracode = "itgendch207";
                    maxIncomingMessageId = null;
                    usedCompleteCopyInsteadOfTrickleLoading = false;

                    return succeeded;
                }

                // An empty alias means the refresh statement covers every alias; otherwise the
                // provider's alias must match case-insensitively, and a mismatch skips this
                // partition.
                if (!String.IsNullOrEmpty(dataContainerAlias) && !String.Equals(dataProvider.DataContainerAlias, dataContainerAlias, StringComparison.OrdinalIgnoreCase))
                {
                    alternativeDescription =
                        $"Data container alias '{dataProvider.DataContainerAlias}' not refreshed; it is not included in the refresh statement.";

                    DraritixTrace.WriteLine(owner, executionOptions, alternativeDescription, "itgendch932");

                    extracode = "itgendch206";
                    maxIncomingMessageId = null;
                    usedCompleteCopyInsteadOfTrickleLoading = false;

                    return succeeded;
                }

                (ActionResultStatus databaseMetadataActionResultStatus, DatabaseMetadata databaseMetadata) =
                     dataProvider.GetDatabaseMetadata(owner, executionOptions, sqlExecutionStep);

                // A failed status, a null metadata object and an unknown object name each throw
                // with their own code, so the event log shows which step failed.
                if (!databaseMetadataActionResultStatus.IsSuccessState())
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgendch116", 
                        $"Could not read metadata for table '{fullQualifiedName}'.");
                }

                if (databaseMetadata == null)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgendci355",
                        $"Could not read metadata for table '{fullQualifiedName}'.");
                }

                ObjectDefinition objectDefinition = databaseMetadata.GetObjectDefinitionByName(owner,
                    executionOptions, sqlExecutionStep, fullQualifiedName);

                if (objectDefinition == null)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgendci356",
                        $"Could not read metadata for table '{fullQualifiedName}'.");
                }

                // Objects that can't be selected can't be copied, so they are skipped with a false
                // result and code itgendch137 instead of an exception.
                if (!objectDefinition.CanSelect)
                {
                    alternativeDescription =
                        $"Object '{objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}' on data container ID '{DataContainerId}' can't be refreshed. It does not support selecting. This is probably a bug from early stages. Need to remove those objects later.";

                    DraritixTrace.WriteLine(owner, executionOptions, alternativeDescription, "itgendch933");

                    extracode = "itgendch137";
                    maxIncomingMessageId = null;
                    usedCompleteCopyInsteadOfTrickleLoading = false;

                    return succeeded;
                }


                DraritixTrace.WriteLine(owner, executionOptions, "Get details on latest active version.", "itgendch934");

                // Looks up the current version with createWhenMissing true, so the table partition
                // entries exist afterwards even when no version does.
                DcTablePartitionVersion activeVersion = GetActiveTablePartitionVersion(
                        owner, executionOptions, sqlExecutionStep,
                        sourceDataContainerId, dataProvider, partitionCode,
                        objectDefinition, "R", true,
                        out DcDataContainer dataContainer, out DcTable table, out DcPartition partition, out DcTablePartition tablePartition);

                // Sampling and trickle loading need an existing copy to work from; without an
                // active version the strategy falls back to Default before the counters are
                // touched, so such a call counts as a default load.
                if (activeVersion == null && originalUpdateStrategy != DcUpdateStrategy.Default)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"There is no active version, change update strategy from '{originalUpdateStrategy}' to 'Copy'.", "itgendch935");
                    originalUpdateStrategy = DcUpdateStrategy.Default;
                }

                // The counters are passed by ref and may be shared by concurrent refreshes, so
                // Interlocked keeps each increment atomic; an enum value not listed here is not
                // counted.
                switch (originalUpdateStrategy)
                {
                    case DcUpdateStrategy.Default:
                        Interlocked.Increment(ref countWithDefaultLoading);
                        break;
                    case DcUpdateStrategy.SmartSampling:
                        Interlocked.Increment(ref countWithSmartSampling);
                        break;
                    case DcUpdateStrategy.TrickleLoading:
                        Interlocked.Increment(ref countWithTrickleLoading);
                        break;
                }

                DraritixTrace.WriteLine(owner, executionOptions, $"Refresh table partition ID {tablePartitionId:N0} named '{fullQualifiedName}' in data container ID '{sourceDataContainerId}', partition '{partitionCode}', active version {activeVersion?.Version:N0} using update strategy '{originalUpdateStrategy}'.", "itgendch936");

                Lazy<YieldedResultSet> partitionLoader = null;

                // An existing active version must not carry ActiveFlag 'N'; that is treated as
                // inconsistent metadata and aborts the refresh.
                if (activeVersion != null)
                {
                    // partition must exist.

                    if (activeVersion.ActiveFlag == 'N')
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgendch478",
                            $"The version {activeVersion.Version:N0} signaled as last active version for table partition '{activeVersion.GetTablePartition().Label}' must be Active.",
                            $"Investigate why the version is inactive (state '{activeVersion.State}').");
                    }
                }
                else
                {
                    // Without an active version the table partition is maintained again with
                    // creation allowed, and its container, table and partition outputs replace
                    // those from the lookup.
                    tablePartition = MaintainTablePartition(
                        owner, executionOptions, sqlExecutionStep,
                        sourceDataContainerId, dataProvider, partitionCode,
                        objectDefinition, null, true,
                        out dataContainer, out table, out partition);
                }

                bool updateDates;

                // updateDates decides whether message bookkeeping and purging run after the load;
                // it is false only where the strategy is downgraded to Default here.
                if (originalUpdateStrategy != DcUpdateStrategy.Default)
                {
                    // trickle loading requires an earlier copy.

                    if (activeVersion == null)
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, $"There is no current table partition version; change update strategy from '{originalUpdateStrategy}' to 'Copy'.", "itgendch937");

                        originalUpdateStrategy = DcUpdateStrategy.Default;
                        updateDates = false;
                    }
                    else
                    {
                        updateDates = true;
                    }
                }
                else
                {
                    // not trickle loading.
                    updateDates = true;
                }

                String partitionFilter;
                String[] partitionFilterArray = null;

                // Partition-specific objects are read and matched by partition code; for other
                // objects the filter stays null, so the fetch below is not restricted and only
                // rows whose partition code is null are kept.
                if (objectDefinition.IsPartitionSpecific)
                {
                    partitionFilter = partitionCode;
                    partitionFilterArray = new[] { partitionFilter };
                }
                else
                {
                    partitionFilter = null;
                }

                // copy data.

                bool RefreshDataFastForward;

                // Trickle loading supplies the highest consumed incoming message ID, an optional
                // lazy loader with the data, the fast-forward flag, and whether it fell back to a
                // complete copy.
                if (originalUpdateStrategy == DcUpdateStrategy.TrickleLoading)
                {
                    RefreshTablePartitionTrickleLoading(
                        owner, executionOptions, manager,
                        tablePartitionId, fullQualifiedName, partitionCode,
                        dataProvider, objectDefinition, table, tablePartition, activeVersion, sqlExecutionStep, 
                        out maxIncomingMessageId, out partitionLoader, out RefreshDataFastForward, out usedCompleteCopyInsteadOfTrickleLoading);
                }
                else
                {
                    // Every other strategy takes a full copy: no fast-forward, no loader, and no
                    // message ID, so the message handling further down is skipped.
                    RefreshDataFastForward = false;
                    usedCompleteCopyInsteadOfTrickleLoading = false;

                    DraritixTrace.WriteLine(owner, executionOptions, $"Update strategy is other: '{originalUpdateStrategy}': {fullQualifiedName} for table partition ID {tablePartitionId:N0}.", "itgendch938");

                    partitionLoader = null;
                    maxIncomingMessageId = null;
                } 

                if (activeVersion != null)
                {
                    // Recorded whenever there is an active version, before branching, so a
                    // fast-forward refresh also counts as a fresh check.
                    activeVersion.DateLastFreshCheckUtc = DateTime.UtcNow;
                }

                // The same timeout value is passed to both the state change and the facts
                // maintenance below.
                const Int32 timeoutMilliSeconds = 0;

                // Fast forward means no data needs copying; the existing version is kept and only
                // its state is set, and no new version is created.
                if (RefreshDataFastForward)
                {
                    // only the obsoletion date of the active partition needs updating.

                    if (activeVersion != null)
                    {
                        String contextCode;
                        String message;

                        Char oldState;

                        // A version not in state 'R' gets 'R' passed as the state, matching the
                        // message about bumping it back to Ready; a version already in 'R' keeps
                        // its own state.
                        if (activeVersion.State != 'R')
                        {
                            contextCode = "itgendch306";
                            message = "Fast forward obsoletion date of table partition version. No work to be done. Bump obsolete state back to Ready; it is still current.";

                            oldState = 'R';

                            DraritixTrace.WriteLine(owner, executionOptions, message, "itgendch939");

                            extracode = "itgendch550";

                            DcEventLog logEvent =
                                new DcEventLog(
                                    owner, executionOptions,
                                    extracode,
                                    message,
                                    dcrId, tbeId, null,
                                    tablePartitionId,
                                    ptnId);

                            logEvent.FreeField2 = null;
                            // FreeField3 carries the version number that would have been created,
                            // even though fast forward creates none.
                            logEvent.FreeField3 = $"{versionToDelete}";

                            RegisterEventLog(
                                owner, executionOptions, sqlExecutionStep,
                                logEvent);
                        }
                        else
                        {
                            contextCode = "itgendch208";
                            message = "Fast forward obsoletion date of table partition version. No work to be done.";

                            DraritixTrace.WriteLine(owner, executionOptions, message, "itgendch940");

                            oldState = activeVersion.State;

                            extracode = "itgendch551";

                            DcEventLog logEvent = new DcEventLog(
                               owner, executionOptions, extracode,
                               message,
                               dcrId, tbeId, null,
                               tablePartitionId,
                               ptnId);

                            logEvent.FreeField2 = null;
                            logEvent.FreeField3 = $"{versionToDelete}";

                            RegisterEventLog(
                                owner, executionOptions, sqlExecutionStep,
                                logEvent);
                        }

                        // Both paths end with one state call; contextCode and message differ only
                        // to tell in the log whether the state actually changed.
                        SetTablePartitionVersionState(
                            owner, executionOptions, sqlExecutionStep,
                            contextCode, message,
                            activeVersion, oldState, timeoutMilliSeconds);
                    }
                    else
                    {
                        // Fast forward without an active version has nothing to update, so only
                        // the event code is set and the refresh still counts as successful.
                        DraritixTrace.WriteLine(owner, executionOptions, "There is no current ready table partition version to update the state for. There are no changes anyway to be applied.", "itgendch941");
                        extracode = "itgendch549";
                    }
                }
                else
                {
                    // version management.

                    bool loadedAllRecords;

                    // With no loader from trickle loading, all records are read directly from the
                    // provider with every disk and HTTP memory cache turned off, so the new
                    // version is built from the source and not from cached results.
                    if (partitionLoader == null)
                    {
                        // load all records (if no partition filter, only read from current partition).

                        loadedAllRecords = true;

                        (ActionResultStatus actionResultStatus, YieldedResultSet yieldedResultSet) =
                            ((IDmlProvider)dataProvider).FetchYieldUnfiltered(
                                owner,
                                new ExecutionOptions(executionOptions, "RefreshTablePartition")
                                {
                                    Partitions = partitionFilterArray,
                                    RetrieveFromDiskCache = false,
                                    RetrieveFromHttpMemoryCache = false,
                                    StoreInDiskCache = false,
                                    StoreInHttpMemoryCache = false
                                },
                                sqlExecutionStep,
                                new DynamicEntityFieldCollection(fullQualifiedName, null, null, null, null),
                                null, null, false, false, 0, false);

                        // A failed read aborts the refresh before any new version is created.
                        if (!actionResultStatus.IsSuccessState())
                        {
                            throw new DraritixSystemException(owner, executionOptions, "itgendch119",
                                $"Could not read current data for table '{fullQualifiedName}', status '{actionResultStatus}'.");
                        }

                        // Keeps only the partition whose code matches partitionFilter
                        // case-insensitively; SingleOrDefault yields null when none matches and
                        // throws when more than one does.
                        PartitionData subset = yieldedResultSet.Data
                            .Where(o => String.Equals(o.PartitionCode, partitionFilter, StringComparison.OrdinalIgnoreCase))
                            .SingleOrDefault();

                        // Wraps that single partition in a new result set that keeps the original
                        // fields, page size and parallelism limit.
                        YieldedResultSet singlePartitionResultSet = new YieldedResultSet(owner, executionOptions, manager, yieldedResultSet.PageSize, yieldedResultSet.MaximumNumberOfParallelPartitions)
                        {
                            Fields = yieldedResultSet.Fields,
                            Data = new PartitionData[]
                            {   // only single partition.
                                subset
                            }
                        };

                        // The data is already read; the Lazy only gives it the same shape as the
                        // loader that trickle loading returns.
                        partitionLoader = new Lazy<YieldedResultSet>(() => singlePartitionResultSet);
                    }
                    else
                    {
                        loadedAllRecords = false;
                    }

                    Int32? minimumVersionNumber = null;
                    Int32? maximumVersionNumber = null;

                    // Any existing version numbered at or above the new one blocks creation; for
                    // example with versionLast 4 the new version is 5, so an existing version 5 or
                    // 6 aborts the refresh.
                    DcTablePartitionVersion[] versionsHigher =
                        GetTablePartitionVersions(owner, executionOptions, sqlExecutionStep,
                            sourceDataContainerId, fullQualifiedName, null)
                            .Where(o => o.Version >= versionToDelete)
                            .ToArray();

                    // One blocking version and several blocking versions throw with different
                    // codes; the multi-version error also carries the joined version list.
                    if (versionsHigher.Length == 1)
                    {
                        // got one.  Still blocks the new version.
                        // Throw error.

                        throw new DraritixSystemException(owner, executionOptions, "itgendch672",
                            $@"There is a table partition version with version number {versionsHigher[0].Version:N0}, which is higher than or equal to the new upcoming version {versionToDelete:N0} in state 'Ready' for the table partition with data container '{sourceDataContainerId}', partition filter '{partitionFilter}' and table '{fullQualifiedName}'.");
                    }

                    if (versionsHigher.Any())
                    {
                        String versionList = StringifyFormat.JoinNull(", ", versionsHigher.AsEnumerable());

                        throw new DraritixSystemException(owner, executionOptions, "itgendch657",
                            $@"There are {versionsHigher.Length:N0} table partition versions with a version number higher than or equal to the new upcoming version {versionToDelete:N0} in state 'Ready' for the table partition with data container '{sourceDataContainerId}', partition filter '{partitionFilter}' and table '{fullQualifiedName}'.",
                            null, null, versionList);
                    }

                    // create partition.
                    
                    YieldedResultSet incomingData = null;

                    // Creates the new version with number versionToDelete in state "R"; its
                    // DcTablePartition output is the one the partition info and message purge
                    // below work on.
                    MaintainTablePartitionVersion(owner, executionOptions, sqlExecutionStep,
                        dataProvider.DataContainerId, dataProvider, partitionCode, objectDefinition,
                        versionToDelete.Value, incomingData, minimumVersionNumber, maximumVersionNumber,
                        "R", true,
                        out DcDataContainer _, out DcTable _, out DcPartition _, out DcTablePartition activePartition);

                    // Always true here, so the value 2 is always part of changeCode below.
                    bool forceConsolidationInfo = true;

                    SetPartitionInfo(owner, executionOptions, sqlExecutionStep,
                        activePartition, 
                        versionLast, false,
                        300);

                    // update facts ready.

                    DatabaseColumnDefinitionCollection columns = null;
                    QueryObject queryObject = null;

                    // Fills the facts of the new version from partitionLoader, which is either the
                    // directly read single partition or the loader from trickle loading; the
                    // previous active version, possibly null, is passed along.
                    MaintainTablePartitionVersionFactsOnePartition(owner, executionOptions, sqlExecutionStep,
                        objectDefinition, columns,
                        partitionLoader,
                        false,
                        dataProvider.DataContainerId, partitionCode, dataProvider,
                        queryObject, timeoutMilliSeconds,
                        versionToDelete.Value, activeVersion, "R",
                        out PartitionData partitionData);

                    Boolean historyDatesChanged;
                    Boolean surrogateStartStopDateChanged;
                    Boolean messageIdsChanged;

                    // maxIncomingMessageId is only non-null when trickle loading set it, so
                    // history dates and message IDs can only change under trickle loading.
                    if (updateDates)
                    {
                        // determine new start date, message ids.

                        if (maxIncomingMessageId != null)
                        {
                            historyDatesChanged = true;

                            // MarkConsumedIncomingMessagesAsHandled returns a count; any non-zero
                            // count means message IDs changed.
                            messageIdsChanged =
                                MarkConsumedIncomingMessagesAsHandled(owner, executionOptions, sqlExecutionStep,
                                    fullQualifiedName, partitionCode, objectDefinition.WebhookTopic, maxIncomingMessageId) != 0;
                        }
                        else
                        {
                            historyDatesChanged = false;
                            messageIdsChanged = false;
                        }

                        // Purging of forwarded messages runs whenever dates are updated,
                        // regardless of strategy, and is limited by
                        // ForwardedIncomingMessageDeleteMaximumRuntimeSec; a non-zero count marks
                        // the surrogate dates as changed.
                        surrogateStartStopDateChanged = PurgeForwardedMessages(owner, executionOptions,
                            sqlExecutionStep, fullQualifiedName, partitionCode, objectDefinition.WebhookTopic, 
                            activePartition, ForwardedIncomingMessageDeleteMaximumRuntimeSec) != 0;
                    }
                    else
                    {
                        historyDatesChanged = false;
                        messageIdsChanged = false;
                        surrogateStartStopDateChanged = false;
                    }

                    //  Maintain statistics.
                    
                    int changeCode =
                        (loadedAllRecords ? 1 : 0) +
                        (forceConsolidationInfo ? 2 : 0) +
                        (historyDatesChanged ? 4 : 0) +
                        (messageIdsChanged ? 8 : 0) +
                        (surrogateStartStopDateChanged ? 16 : 0) +
                        (originalUpdateStrategy == DcUpdateStrategy.TrickleLoading ?
                            32 : 0);

                    // The bit sum indexes ngj to pick the event code for the closing log.
                    extracode = ngj[changeCode];
                }

                // Only reached when no step threw or returned early; clearing the extra text keeps
                // the success description free of it.
                succeeded = true;
                alternativeDescription = null;
            }
            finally
            {
                // The finally block writes the closing event log for every exit after the try
                // block started, including exceptions, which are not caught and keep propagating
                // afterwards.
                String description;

                // Description wording depends on whether a new version number was set and whether
                // the refresh succeeded.
                if (versionToDelete != null)
                {
                    if (succeeded)
                    {
                        description =
                            $"Refresh check on table partition ID {tablePartitionId:N0} with name '{fullQualifiedName}' at '{partitionCode}' on data container alias '{dataContainerAlias}' successfully completed. Ready version moved to {versionToDelete:N0}. {alternativeDescription}";
                    }
                    else
                    {
                        description =
                            $"Failure refreshing table partition ID {tablePartitionId:N0} with name '{fullQualifiedName}' at '{partitionCode}' on data container alias '{dataContainerAlias}'. Ready version moved to {versionToDelete:N0}. {alternativeDescription}";
                    }
                }
                else
                {
                    if (succeeded)
                    {
                        description =
                            $"Refresh check on table partition ID {tablePartitionId:N0} with name '{fullQualifiedName}' at '{partitionCode}' on data container alias '{dataContainerAlias}' successfully complete. No new data; active version remains unchanged. {alternativeDescription}";
                    }
                    else
                    {
                        description =
                            $"Failure refreshing table partition ID {tablePartitionId:N0} with name '{fullQualifiedName}' at '{partitionCode}' on data container alias '{dataContainerAlias}'. Active version unchanged. {alternativeDescription}";
                    }
                }

                // Branches that set no specific event code fall back to one generic code for
                // success and another for failure.
                if (String.IsNullOrEmpty(extracode))
                {
                    if (succeeded)
                    {
                        extracode = "itgendch474";
                    }
                    else
                    {
                        extracode = "itgendch475";
                    }
                }

                DcEventLog endLogEvent = new DcEventLog(
                    owner, executionOptions, extracode,
                    description,
                    dcrId, tbeId, null,
                    tablePartitionId,
                    ptnId);

                endLogEvent.FreeField2 = null;
                // FreeField3 records the version number as text; it is empty when versionToDelete
                // is null.
                endLogEvent.FreeField3 = $"{versionToDelete}";

                RegisterEventLog(
                    owner, executionOptions, sqlExecutionStep,
                    endLogEvent);
            }

            // Reached only when the try block completed without an early return or an exception.
            return succeeded;
        }

        /// <summary>
        /// Get the active version of the table partition, creating the table partition when requested.
        /// </summary>
        private DcTablePartitionVersion GetActiveTablePartitionVersion(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            string dataContainerId,
            IDataProvider dataProvider,
            string partitionCode,
            ObjectDefinition objectDefinition,
            string expectedState,
            bool createWhenMissing,
            out DcDataContainer dataContainer, out DcTable table, out DcPartition partition, out DcTablePartition tablePartition)
        {
            // Checked before the try block, so the catch handler below can read
            // dataProvider.Abbreviation for a non-null provider.
            if (dataProvider == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgendch669", "Missing data source provider.");
            }

            try
            {
                YieldedResultSet incomingData = null;

                // With createWhenMissing true this makes sure the data container, table, partition
                // and table partition exist, and returns them through the out parameters.
                tablePartition = MaintainTablePartition(
                    owner, executionOptions, sqlExecutionStep,
                    dataContainerId, dataProvider, partitionCode,
                    objectDefinition, incomingData, createWhenMissing,
                    out dataContainer, out table, out partition);

                // The partition ID is copied into a local before locking so the filter below
                // compares against a fixed value.
                decimal partitionId = partition.Id;

                DcTablePartitionVersion activeVersion;

                // Both locks are taken in this nested order while the table partitions and their
                // versions are read; any other path that takes both must take them in the same
                // order or risk a deadlock.
                lock (nhf)
                {
                    lock (nhe)
                    {
                        // Returns the first version of the table partition that belongs to this
                        // partition, or null when there is none; it is assumed to be the active
                        // one.
                        activeVersion = table.TablePartitions
                            .Where(tp => tp.PtnId == partitionId)
                            .SelectMany(tp => tp.TablePartitionVersions)
                            .FirstOrDefault();
                    }
                }

                return activeVersion;
            }
            catch (Exception ex)
            {
                // Adds the container ID, provider abbreviation and partition code to the exception
                // data for diagnosis, then rethrows with throw; so the original stack trace is
                // kept.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-get-active-tpn-data-container-id", dataContainerId, false);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-get-active-tpn-provider-abbreviation", dataProvider.Abbreviation, false);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-get-active-tpn-partition-name", partitionCode, false);
                throw;
            }
        }
    }
}
