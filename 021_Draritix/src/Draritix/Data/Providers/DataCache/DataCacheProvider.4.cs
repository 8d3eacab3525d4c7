/*
 * Refreshes one table partition of the data cache from its source data provider and records the
 * outcome as an event log entry. RefreshTablePartition finds the active provider for the source
 * container, reads its metadata, then finds the current version of the table partition. It either
 * delegates to a trickle-loading refresh or fetches the full partition data, and registers the
 * next version number with its facts. A try/finally keeps checkOk, checkedMessageCode and
 * checkManagementText, and the finally block turns them into one event log row whether the method
 * finishes, returns early or throws.
 */
using System.Diagnostics.CodeAnalysis;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.OData;

using System;
using System.Collections.Concurrent;
using System.Collections.Immutable;
using System.Linq;
using System.Threading;

namespace Draritix.Data.Providers.DataCache {
    public partial class DataCacheProvider : GenericServiceDataProvider {
    /// <summary>
    /// Returns true when a refresh or a no-change check completed, and false when the partition was
    /// skipped because no provider, alias or selectable object matched. Errors are thrown after the
    /// event log row is written. The three ref counters tally how many calls chose each update
    /// strategy. The out parameters report the highest incoming message id consumed by trickle
    /// loading and whether that path fell back to a complete copy.
    /// </summary>
    private bool RefreshTablePartition(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IProviderManager manager,
        decimal tablePartitionId,
        string sourceDataContainerId,
        string dataContainerAlias,
        string fullQualifiedName,
        string partitionCode,
        decimal? versionLast,
        DcUpdateStrategy originalUpdateStrategy,
        decimal dcrId,
        decimal ptnId,
        decimal tbeId,
        SqlExecutionStep sqlExecutionStep,
        ref long countWithDefaultLoading,
        ref long countWithSmartSampling,
        ref long countWithTrickleLoading,
        out long? maxIncomingMessageId,
        out bool usedCompleteCopyInsteadOfTrickleLoading
    ) {
      // zero holds 1, so a partition with no previous version gets version 1 as its new version.
      int zero = 1;
      // This check sits outside the try block, so a missing manager throws without writing the
      // refresh event log in the finally block.
      if (manager == null) {
        throw new DraritixSystemException(
            owner,
            executionOptions,
            "itgendch227",
            "Manager is missing.");
      }

      // These three values carry the result from the try block into the finally block, which
      // builds the event log entry from them.
      string checkedMessageCode = null;
      string checkManagementText = null;
      bool checkOk = false;

      decimal? newVersion = null;
      try {
        // Example: versionLast 7 gives newVersion 8, and a null versionLast gives 1.
        if (!versionLast.HasValue) {
          newVersion = (decimal) zero;
        } else {
          newVersion = versionLast.Value + decimal.One;
        }

        // When no active provider serves the source container, the refresh is skipped. The names
        // of all active providers, in order of preference, are offered as similar alternatives in
        // the warning.
        IDataProvider dataProvider = manager.GetActiveDataProviderByDataContainerId(
            owner,
            executionOptions,
            sqlExecutionStep,
            sourceDataContainerId);
        if (dataProvider == null) {
          var providers = manager.GetActiveDataProvidersSortedByPreference(owner, executionOptions, sqlExecutionStep)
                                 .Select(bt => bt.Name)
                                 .ToArray();

          var alternatives = sourceDataContainerId.GetSimilarAlternatives(
              owner,
              executionOptions,
              providers);

          checkManagementText = $"Can't find an active provider with data container ID '{sourceDataContainerId}'. We are not connected to it now or we don't have sufficient privileges on the data set (any more). Alternatives: {alternatives}";
          DraritixTrace.WriteLine(
              owner,
              executionOptions,
              checkManagementText,
              "itgendch931",
              LoggingLevel.Warning);

          checkedMessageCode = "itgendch207";

          // C# requires every out parameter to be assigned before each return. The finally block
          // still runs and logs a failure with code itgendch207, because checkOk stays false.
          maxIncomingMessageId = null;
          usedCompleteCopyInsteadOfTrickleLoading = false;

          return false;
        }

        // The alias filter applies only when the caller passes an alias. Providers whose alias
        // differs, ignoring case, are skipped and the method returns false.
        if (   !string.IsNullOrEmpty(dataContainerAlias)
            && !string.Equals(dataProvider.DataContainerAlias, dataContainerAlias, StringComparison.OrdinalIgnoreCase)
           ) {
          checkManagementText = $"Data container alias '{dataProvider.DataContainerAlias}' not refreshed; it is not included in the refresh statement.";
          DraritixTrace.WriteLine(
              owner,
              executionOptions,
              checkManagementText,
              "itgendch932",
              LoggingLevel.Debug);

          checkedMessageCode = "itgendch206";

          maxIncomingMessageId = null;
          usedCompleteCopyInsteadOfTrickleLoading = false;

          return false;
        }

        // Metadata failures throw rather than return false. Since checkedMessageCode is still null
        // here, the finally block logs them under the generic failure code itgendch475.
        var databaseMetadataResult = dataProvider.GetDatabaseMetadata(owner, executionOptions, sqlExecutionStep);
        if (!databaseMetadataResult.Item1.IsSuccessState()) {
          throw new DraritixSystemException(
              owner,
              executionOptions,
              "itgendch116",
              $"Could not read metadata for table '{fullQualifiedName}'.");
        }

        var databaseMetadata = databaseMetadataResult.Item2;
        if (databaseMetadata == null) {
          throw new DraritixSystemException(
              owner,
              executionOptions,
              "itgendci355",
              $"Could not read metadata for table '{fullQualifiedName}'.");
        }

        var objectDefinition = databaseMetadata.GetObjectDefinitionByName(
            owner,
            executionOptions,
            sqlExecutionStep,
            fullQualifiedName);
        if (objectDefinition == null) {
          throw new DraritixSystemException(
              owner,
              executionOptions,
              "itgendci356",
              $"Could not read metadata for table '{fullQualifiedName}'.");
        }

        // Objects that do not allow selecting cannot be read from the source, so they are skipped
        // and not thrown on. The warning text reports this class's own DataContainerId, not
        // sourceDataContainerId.
        if (!objectDefinition.CanSelect) {
          checkManagementText = $"Object '{objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}' on data container ID '{DataContainerId}' can't be refreshed. It does not support selecting. This is probably a bug from early stages. Need to remove those objects later.";
          DraritixTrace.WriteLine(
              owner,
              executionOptions,
              checkManagementText,
              "itgendch933",
              LoggingLevel.Warning);

          checkedMessageCode = "itgendch137";

          maxIncomingMessageId = null;
          usedCompleteCopyInsteadOfTrickleLoading = false;

          return false;
        }

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Get details on latest active version.",
            "itgendch934",
            LoggingLevel.Debug);

        DcTable dcTable;
        DcDataContainer dcDataContainer;
        DcPartition dcPartition;
        DcTablePartition dcTablePartition;
        // Looks up the current version for this source, partition and object. It also fills the
        // container, table, partition and table partition records used by the later steps.
        DcTablePartitionVersion dcTablePartitionVersionLast = GetTablePartitionVersionCurrent(
            owner,
            executionOptions,
            sqlExecutionStep,
            sourceDataContainerId,
            dataProvider,
            partitionCode,
            objectDefinition,
            "R",
            true,
            out dcDataContainer,
            out dcTable,
            out dcPartition,
            out dcTablePartition);
        // Without a current version there is nothing to update incrementally, so a non-default
        // strategy falls back to Default before it is counted.
        if (  dcTablePartitionVersionLast == null
           && originalUpdateStrategy != DcUpdateStrategy.Default
           ) {
          DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"There is no active version, change update strategy from '{originalUpdateStrategy}' to 'Copy'.",
              "itgendch935",
              LoggingLevel.Debug);
          originalUpdateStrategy = DcUpdateStrategy.Default;
        }

        // Interlocked increments the caller's counters atomically, so no increment is lost if the
        // same counters are shared by calls running in parallel.
        switch (originalUpdateStrategy) {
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

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Refresh table partition ID {tablePartitionId:N0} named '{fullQualifiedName}' in data container ID '{sourceDataContainerId}', partition '{partitionCode}', active version {dcTablePartitionVersionLast?.Version:N0} using update strategy '{originalUpdateStrategy}'.",
            "itgendch936",
            LoggingLevel.Debug);

        Lazy<YieldedResultSet> lazyNewData;
        bool newDataUnchanged;
        DcUpdateStrategy updateStrategy;
        YieldedResultSet dataLast;
        bool usedTrickleLoading;
        string partitionToFilterOn;
        string[] partitionFilterToUseForFetch;

        // A version reported as current must not carry ActiveFlag 'N'; otherwise the refresh
        // aborts. Without a current version, MaintainTablePartition supplies the table partition
        // record and overwrites the container, table and partition records.
        if (dcTablePartitionVersionLast != null) {
          if (dcTablePartitionVersionLast.ActiveFlag == 'N') {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgendch478",
                $"The version {dcTablePartitionVersionLast.Version:N0} signaled as last active version for table partition '{dcTablePartitionVersionLast.pr_?.Label}' must be Active.",
                $"Investigate why the version is inactive (state '{dcTablePartitionVersionLast.State}').");
          }
        } else {
          dataLast = null;

          dcTablePartition = MaintainTablePartition(
              owner,
              executionOptions,
              sqlExecutionStep,
              sourceDataContainerId, 
              dataProvider,
              partitionCode,
              objectDefinition,
              dataLast,
              true,
              out dcDataContainer,
              out dcTable,
              out dcPartition
          );

          dcTablePartitionVersionLast = null;
        }

        // Picks the strategy that is actually used. A non-default strategy with no current version
        // becomes Default again. usedTrickleLoading is false only in that fallback, and it decides
        // below whether incoming messages are marked as handled.
        if (originalUpdateStrategy != DcUpdateStrategy.Default) {
          if (dcTablePartitionVersionLast == null) {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"There is no current table partition version; change update strategy from '{originalUpdateStrategy}' to 'Copy'.",
                "itgendch937",
                LoggingLevel.Debug);
            updateStrategy = DcUpdateStrategy.Default;
            usedTrickleLoading = false;
          } else {
            updateStrategy = originalUpdateStrategy;
            usedTrickleLoading = true;
          }
        } else {
          updateStrategy = originalUpdateStrategy;
          usedTrickleLoading = true;
        }

        // When fetching the data, filter on the partition only in case of a partition specific object.
        if (objectDefinition.IsPartitionSpecific) {
          // Example: a partition-specific object with partitionCode "P1" fetches only ["P1"] and
          // checks only versions of partition "P1". Other objects fetch unfiltered and check
          // versions of every partition.
          partitionToFilterOn = partitionCode;
          partitionFilterToUseForFetch = new[] {
                                                   partitionToFilterOn
                                               };
        } else {
          partitionToFilterOn = null;
          partitionFilterToUseForFetch = null;
        }

        // Trickle loading needs a current version to apply changes to. It returns the new data
        // lazily, whether nothing changed, the highest message id consumed and whether it used a
        // complete copy instead.
        if (updateStrategy == DcUpdateStrategy.TrickleLoading) {
          if (dcTablePartitionVersionLast == null) {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgendci407",
                "Missing currently active table partition version.");
          }

          RefreshTablePartitionTrickleLoading(
              owner,
              executionOptions,
              manager,
              tablePartitionId,
              fullQualifiedName,
              partitionCode,
              dataProvider,
              objectDefinition,
              dcTable,
              dcTablePartition,
              dcTablePartitionVersionLast,
              sqlExecutionStep,
              out maxIncomingMessageId,
              out lazyNewData,
              out newDataUnchanged,
              out usedCompleteCopyInsteadOfTrickleLoading);
        } else {
          // For every other strategy, lazyNewData stays null, which makes the branch below fetch
          // the complete partition data from the source.
          newDataUnchanged = false;
          usedCompleteCopyInsteadOfTrickleLoading = false;

          DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"Update strategy is other: '{updateStrategy}': {fullQualifiedName} for table partition ID {tablePartitionId:N0}.",
              "itgendch938",
              LoggingLevel.Debug);

          lazyNewData = null;
          maxIncomingMessageId = null;
        }

        if (dcTablePartitionVersionLast != null) {
          // The fresh-check time is stamped on the current version whether or not any data
          // changed.
          dcTablePartitionVersionLast.DateLastFreshCheckUtc = DateTime.UtcNow;
        }

        int numIncomingMessageHandled = 0;

        // When trickle loading reports no changes, no new version is created; only the current
        // version's state is refreshed.
        if (newDataUnchanged) {
          if (dcTablePartitionVersionLast != null) {
            string stateMessageCode;
            string userComment;
            char newState;
            // A current version whose state is not 'R' is set back to 'R', which the comment text
            // calls Ready. A version already in 'R' keeps its state, but both cases write their
            // own event log entry.
            if (dcTablePartitionVersionLast.State != 'R') {
              stateMessageCode = "itgendch306";
              userComment = "Fast forward obsoletion date of table partition version. No work to be done. Bump obsolete state back to Ready; it is still current.";
              newState = 'R';

              DraritixTrace.WriteLine(
                  owner,
                  executionOptions,
                  userComment,
                  "itgendch939",
                  LoggingLevel.Debug);

              checkedMessageCode = "itgendch550";

              DcEventLog dcEventLog = new DcEventLog(
                  owner,
                  executionOptions,
                  "itgendch550",
                  userComment,
                  dcrId,
                  tbeId,
                  null,
                  tablePartitionId,
                  ptnId,
                  null
              ) {
                    FreeField2 = null,
                    FreeField3 = $"{newVersion}"
                };

              UpsertEventLog(
                  owner,
                  executionOptions,
                  sqlExecutionStep,
                  dcEventLog,
                  false);
            } else {
              stateMessageCode = "itgendch208";
              userComment = "Fast forward obsoletion date of table partition version. No work to be done.";

              DraritixTrace.WriteLine(
                  owner,
                  executionOptions,
                  userComment,
                  "itgendch940",
                  LoggingLevel.Debug);

              newState = dcTablePartitionVersionLast.State;

              checkedMessageCode = "itgendch551";

              DcEventLog dcEventLog = new DcEventLog(
                  owner,
                  executionOptions,
                  "itgendch551",
                  userComment,
                  dcrId,
                  tbeId,
                  null,
                  tablePartitionId,
                  ptnId,
                  null
              ) {
                    FreeField2 = null,
                    FreeField3 = $"{newVersion}"
                };

              UpsertEventLog(
                  owner,
                  executionOptions,
                  sqlExecutionStep,
                  dcEventLog,
                  false);
            }

            // Both branches end here with the chosen message code and state.
            // numIncomingMessageHandled is still 0 at this point.
            SetTablePartitionVersionState(
                owner,
                executionOptions,
                sqlExecutionStep,
                stateMessageCode,
                userComment,
                dcTablePartitionVersionLast,
                newState,
                numIncomingMessageHandled);
          } else {
            // No current version and no changes leaves nothing to update, so only the message code
            // for the final event log is set.
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"There is no current ready table partition version to update the state for. There are no changes anyway to be applied.",
                "itgendch941",
                LoggingLevel.Debug);
            checkedMessageCode = "itgendch549";
          }
        } else {
          bool newIsComplete;

          // A null lazyNewData means the complete partition is read from the source, so the new
          // version is complete rather than incremental.
          if (lazyNewData == null) {
            newIsComplete = true;

            // The partition filter and the disabled caches are set on a clone rather than on the
            // executionOptions passed in. Turning off disk and HTTP memory caches both ways makes
            // the fetch read current source data and leaves no cached copy behind.
            ExecutionOptions executionOptionsVerySecondAnotherTime = executionOptions.Clone(
                owner,
                executionOptions,
                nameof(RefreshTablePartition));

            executionOptionsVerySecondAnotherTime.Partitions = partitionFilterToUseForFetch;
            executionOptionsVerySecondAnotherTime.RetrieveFromDiskCache = false;
            executionOptionsVerySecondAnotherTime.RetrieveFromHttpMemoryCache = false;
            executionOptionsVerySecondAnotherTime.StoreInDiskCache = false;
            executionOptionsVerySecondAnotherTime.StoreInHttpMemoryCache = false;

            (ActionResultStatus statusNew, YieldedResultSet yieldNew) = dataProvider.FetchYieldUnfiltered(
                owner,
                executionOptionsVerySecondAnotherTime,
                sqlExecutionStep,
                new DynamicEntityFieldCollection(
                  fullQualifiedName),
                null,
                null,
                false,
                false,
                0,
                false);
            // A failed status or a missing result set aborts the refresh.
            if (!statusNew.IsSuccessState() || yieldNew == null) {
              throw new DraritixSystemException(
                  owner,
                  executionOptions,
                  "itgendch119",
                  $"Could not read current data for table '{fullQualifiedName}', status '{statusNew}'.");
            }

            // SingleOrDefault yields null when no partition matches and throws when more than one
            // does. Example: with no partition filter, a result holding two partitions throws
            // here.
            PartitionData firstPartition = yieldNew.Data.Where(
                    bt =>
                        partitionToFilterOn == null
                        || bt.PartitionCode == partitionToFilterOn)
                .SingleOrDefault();

            // The result set is rebuilt with the source's fields, page size and parallelism, but
            // carries only the selected partition.
            YieldedResultSet yieldedPartitionResultSet = new YieldedResultSet(
                owner,
                executionOptions,
                manager,
                yieldNew.PageSize,
                yieldNew.MaximumNumberOfParallelPartitions) {
                Fields = yieldNew.Fields,
                Data = firstPartition.Yield().WhereNotNull().ToArray()
            };

            // The data is already fetched; wrapping it in a Lazy lets the facts step below take
            // the same type that the trickle-loading path supplies.
            lazyNewData = new Lazy<YieldedResultSet> (
                () => yieldedPartitionResultSet
            );
          } else {
            // Data coming from trickle loading is treated as not complete, which clears bit 1 of
            // the message code below.
            newIsComplete = false;
          }

          // Null limits are passed unchanged to MaintainTablePartitionVersion.
          int? maxChunkSize = null;
          int? maxRecurseDepth = null;

          // Any stored version at or above the new number for the same table and partition, or for
          // any partition when there is no filter, means the next number is taken. Example:
          // versionLast 4 gives newVersion 5, and an existing version 5 or 6 aborts the refresh.
          var tablePartitionVersions = GetTablePartitionVersions(
                  owner,
                  executionOptions,
                  sqlExecutionStep,
                  sourceDataContainerId,
                  fullQualifiedName)
              .Where(
                  bt =>
                      (  string.IsNullOrEmpty(partitionToFilterOn)
                      || (   bt.pr_?.Partition != null
                          && bt.pr_.Partition.Name == partitionToFilterOn))
                      && bt.Version >= newVersion)
              .ToArray();

          // A single conflicting version throws itgendch672. The exception's Data carries the
          // conflicting and new versions, source container, partition filter, table and whether
          // the full data set was fetched.
          if (tablePartitionVersions.Length == 1) {
            DraritixSystemException exception = new DraritixSystemException(
                owner,
                executionOptions,
                "itgendch672",
                $"There is a table partition version with version number {tablePartitionVersions[0].Version:N0}, which is higher than or equal to the new upcoming version {newVersion:N0} in state 'Ready' for the table partition with data container '{sourceDataContainerId}', partition filter '{partitionToFilterOn}' and table '{fullQualifiedName}'.");

            exception.Data.AddOrKeepUntyped(
                          owner,
                          executionOptions,
                          "draritix-datacache-refresh-existing-version",
                          tablePartitionVersions[0].Version
            );
            exception.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-datacache-refresh-new-version",
                newVersion
            );
            exception.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-datacache-refresh-source-data-container-id",
                sourceDataContainerId
            );
            exception.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-datacache-refresh-partition-filter",
                partitionToFilterOn
            );
            exception.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-datacache-refresh-table",
                fullQualifiedName
            );
            exception.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-datacache-refresh-used-fetch-full-data-set",
                newIsComplete
            );
            throw exception;
          }

          // Several conflicting versions throw itgendch657 instead. The exception carries a joined
          // summary of them and their count in place of a single version.
          if (tablePartitionVersions.Any()) {
            string summary = StringifyFormat.JoinNull(
                ", ",
                tablePartitionVersions);
            DraritixSystemException exception = new DraritixSystemException(
                owner,
                executionOptions,
                "itgendch657",
                $"There are {tablePartitionVersions.Length:N0} table partition versions with a version number higher than or equal to the new upcoming version {newVersion:N0} in state 'Ready' for the table partition with data container '{sourceDataContainerId}', partition filter '{partitionToFilterOn}' and table '{fullQualifiedName}'.",
                summary: summary);

            exception.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-datacache-refresh-existing-version-count",
                tablePartitionVersions.Length
            );
            exception.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-datacache-refresh-new-version",
                newVersion
            );
            exception.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-datacache-refresh-source-data-container-id",
                sourceDataContainerId
            );
            exception.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-datacache-refresh-partition-filter",
                partitionToFilterOn
            );
            exception.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-datacache-refresh-table",
                fullQualifiedName
            );
            exception.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-datacache-refresh-used-fetch-full-data-set",
                newIsComplete
            );
            throw exception;
          }

          YieldedResultSet data = null;
          DcTablePartition newDcTablePartition;

          // Registers the new version number for this table partition under the provider's own
          // container id, with no data attached yet, and returns the table partition record for it
          // as newDcTablePartition.
          MaintainTablePartitionVersion(
              owner,
              executionOptions,
              sqlExecutionStep,
              dataProvider.DataContainerId,
              dataProvider,
              partitionCode,
              objectDefinition,
              newVersion.Value,
              data,
              maxChunkSize,
              maxRecurseDepth,
              "R",
              true,
              out dcDataContainer,
              out dcTable,
              out dcPartition,
              out newDcTablePartition);

          // Always true once MaintainTablePartitionVersion has returned. It sets bit 2 of the
          // message code below.
          bool checkedVersionInserted = true;

          // Records that creating the new version has started, passing the previous version number
          // along.
          SetTablePartitionVersionCreationStartedAt(
              owner,
              executionOptions,
              sqlExecutionStep,
              newDcTablePartition,
              versionLast,
              false,
              300);

          DatabaseColumnDefinitionCollection columnDefinitions =
              null;
          QueryObject queryObject = null;

          PartitionData newDataYield;

          // Stores the facts of the new version from lazyNewData, with the current version passed
          // as the previous one. newDataYield is received but not read afterwards.
          MaintainTablePartitionVersionFactsOnePartition(
              owner,
              executionOptions,
              sqlExecutionStep,
              objectDefinition,
              columnDefinitions,
              lazyNewData,
              false,
              dataProvider.DataContainerId,
              partitionCode,
              dataProvider,
              queryObject,
              numIncomingMessageHandled,
              newVersion.Value,
              dcTablePartitionVersionLast,
              "R",
              out newDataYield);

          bool hasMaxIncomingMessageId;
          bool incomingMessagesHandled;
          bool tableEventLogVersionsSet;

          // Mark all processed incoming messages as handled.
          if (usedTrickleLoading) {
            // Trickle loading is driven by incoming webhook messages, so it requires the object to
            // name a webhook topic.
            if (updateStrategy == DcUpdateStrategy.TrickleLoading && string.IsNullOrEmpty(objectDefinition.WebhookTopic)) {
              throw new DraritixSystemException(
                  owner,
                  executionOptions,
                  "itgendci408",
                  "Missing web hook topic.");
            }

            // Messages for this table, partition and topic up to maxIncomingMessageId are marked
            // as handled. A nonzero count from the call sets incomingMessagesHandled.
            if (maxIncomingMessageId.HasValue) {
              hasMaxIncomingMessageId = true;

              incomingMessagesHandled = MarkConsumedIncomingMessagesAsHandled(
                  owner,
                  executionOptions,
                  sqlExecutionStep,
                  fullQualifiedName,
                  partitionCode,
                  objectDefinition.WebhookTopic,
                  maxIncomingMessageId) != 0;
            } else {
              hasMaxIncomingMessageId = false;
              incomingMessagesHandled = false;
            }

            // Ties the table event log entries for this topic to the new table partition. A
            // nonzero count from the call sets tableEventLogVersionsSet.
            tableEventLogVersionsSet = SetTableEventLogTableVersionsInAction(
                owner,
                executionOptions,
                sqlExecutionStep,
                fullQualifiedName,
                partitionCode,
                objectDefinition.WebhookTopic,
                newDcTablePartition,
                pb_) != 0;
          } else {
            // Only the fallback from a non-default strategy to Default reaches this branch, so it
            // skips all message bookkeeping.
            hasMaxIncomingMessageId = false;
            incomingMessagesHandled = false;
            tableEventLogVersionsSet = false;
          }

          // Each outcome adds one bit to the code. Example: a full fetch with no messages gives 1
          // + 2 = 3. A trickle load that consumed messages and updated event logs gives 2 + 4 + 8
          // + 16 + 32 = 62.
          int code = (newIsComplete ? 1 : 0)
                     + (checkedVersionInserted ? 2 : 0)
                     + (hasMaxIncomingMessageId ? 4 : 0)
                     + (incomingMessagesHandled ? 8 : 0)
                     + (tableEventLogVersionsSet ? 16 : 0)
                     + (updateStrategy == DcUpdateStrategy.TrickleLoading ? 32 : 0);
          // agix is indexed by the bit code to choose the message code for the final event log.
          checkedMessageCode = agix[code];
        }

        // checkOk becomes true only when the try block runs to its end, either through the
        // no-change branch or after a new version was stored.
        checkOk = true;

        // Clearing the text on success keeps the earlier diagnostics out of the success message.
        // The early returns leave their reason in it for the failure message.
        checkManagementText = null;
      } finally {
        // The finally block runs for success, early return and exception alike. It picks one of
        // four texts from whether newVersion is set and whether checkOk is true.
        string userComment;
        if (newVersion.HasValue) {
          if (checkOk) {
            userComment = $"Refresh check on table partition ID {tablePartitionId:N0} with name '{fullQualifiedName}' at '{partitionCode}' on data container alias '{dataContainerAlias}' successfully completed. Ready version moved to {newVersion:N0}. {checkManagementText}";
          } else {
            userComment = $"Failure refreshing table partition ID {tablePartitionId:N0} with name '{fullQualifiedName}' at '{partitionCode}' on data container alias '{dataContainerAlias}'. Ready version moved to {newVersion:N0}. {checkManagementText}";
          }
        } else {
          if (checkOk) {
            userComment = $"Refresh check on table partition ID {tablePartitionId:N0} with name '{fullQualifiedName}' at '{partitionCode}' on data container alias '{dataContainerAlias}' successfully complete. No new data; active version remains unchanged. {checkManagementText}";
          } else {
            userComment = $"Failure refreshing table partition ID {tablePartitionId:N0} with name '{fullQualifiedName}' at '{partitionCode}' on data container alias '{dataContainerAlias}'. Active version unchanged. {checkManagementText}";
          }
        }

        // A code set earlier in the try block takes precedence. Otherwise the generic code is
        // itgendch474 for success or itgendch475 for failure, for example when metadata could not
        // be read.
        if (string.IsNullOrEmpty(checkedMessageCode)) {
          if (checkOk) {
            checkedMessageCode = "itgendch474";
          } else {
            checkedMessageCode = "itgendch475";
          }
        }

        // FreeField3 records the version number attempted, so even failed or skipped refreshes
        // show which version they were working on.
        DcEventLog dcEventLog = new DcEventLog(
            owner,
            executionOptions,
            checkedMessageCode,
            userComment,
            dcrId,
            tbeId,
            null,
            tablePartitionId,
            ptnId,
            null
        ) {
              FreeField2 = null,
              FreeField3 = $"{newVersion}"
          };

        // When an exception is propagating, this entry is written before the exception leaves the
        // method, and the return statement below is not reached.
        UpsertEventLog(
            owner,
            executionOptions,
            sqlExecutionStep,
            dcEventLog,
            false);
      }

      // This line is reached only after the try block completed, so it returns true. The early
      // returns inside the try block return false themselves.
      return checkOk;
    }
    }
}
