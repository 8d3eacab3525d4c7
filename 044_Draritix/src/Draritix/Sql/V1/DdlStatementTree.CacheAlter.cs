/*
 * Runs one persistent-cache ALTER statement. It first finds the data provider named by the
 * statement's container alias and the active data cache provider, checks that the cache is
 * permitted, and opens the cache's backing database. It then dispatches on SubAction to a single
 * cache-provider or Manager call. Settings changes report a fixed count of 1, while loads,
 * refreshes, drops, purges and downloads report whatever count the provider returns. That count is
 * stored as the execution's last rows affected and then yielded as a one-value pooled sparse
 * array, so callers read the outcome the same way as a query result.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.DataCache;

namespace Draritix.Sql.V1;

internal partial class DdlStatementTree
{
    /// <summary>
    /// As an async iterator, nothing in the body runs until the caller starts enumerating; the
    /// provider checks, the change itself and the rows-affected update all happen on the first
    /// MoveNextAsync. A successful run yields exactly one array, and every failure surfaces as an
    /// exception from that first step rather than as an empty sequence.
    /// </summary>
    private async IAsyncEnumerable<ISparseArray> EvaluateCacheAlter(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IQueryStatePerExecution queryStatePerExecution,
        SparseArrayPool sparseArrayPool)
    {
        // Resolved before any sub-action is chosen because several branches need it later:
        // table-option changes pass its DataContainerId and the provider itself, and purges use
        // its DataContainerId as the container filter when an alias was given.
        IDataProvider dataProvider = this.GetProviderByDataContainerAlias(owner, executionOptions,
            sqlExecutionStep, DataContainerAlias);
        // The cache provider is looked up by type rather than by alias; a null result means no
        // active cache and ends the statement at the else branch below.
        DataCacheProvider
            dataCacheProvider = Manager.GetActiveDataProviderByType<DataCacheProvider>(owner,
                executionOptions, sqlExecutionStep);

        if (dataCacheProvider != null)
        {
            // The permission check comes before any backing database is opened or changed, so a
            // disallowed cache fails with a licence exception and a translated user message,
            // without side effects from this method.
            if (!dataCacheProvider.IsDataCacheAllowed(owner, executionOptions))
            {
                throw new DraritixLicenceException(owner, executionOptions, "itgenlic649",
                    "fenladex_sql_lic649_user_message".Translate(owner, executionOptions));
            }

            // Setting the backing connection string is excluded because that branch opens the
            // cache itself through Manager.OpenDataCache; opening the old backing database first
            // would work against the one being replaced.
            if (SubAction != DdlSubActions.AlterPersistentCacheSetBackingConnectionString)
            {
                // The fourth flag is false only for the data-model-version sub-action and true for
                // every other one; the last argument is always true.
                dataCacheProvider.EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep, !(SubAction == DdlSubActions.AlterPersistentCacheSetDataModelVersion),
                    true);
            }
        }
        else
        {
            // Without an active data cache provider no sub-action can run, so the statement fails
            // with a SQL exception carrying both a translated message and a translated hint.
            throw new DraritixSqlException(owner, executionOptions, "itgensql092",
                "fenladex_sql_sql092_user_message".Translate(owner, executionOptions),
                "fenladex_sql_sql092_hint".Translate(owner, executionOptions));
        }

        // Every non-throwing path through the switch assigns this, which is what lets the compiler
        // accept its use after the switch.
        long changedRows;

        switch (SubAction)
        {
            // Each global settings sub-action from here on forwards one statement value to a
            // provider method with a trailing true and reports exactly 1 changed row, whatever the
            // provider did.
            case DdlSubActions.AlterPersistentCacheSetFreshSeconds:
                dataCacheProvider!.ChangeSettingsSecondsBeforeObsoleteInDatabase(owner, executionOptions, sqlExecutionStep,
                    persistentCacheFreshSeconds, true);
                changedRows = 1;
                break;

            case DdlSubActions.AlterPersistentCacheSetRecycleBinSeconds:
                dataCacheProvider!.ChangeSettingsSecondsBeforeDroppableInDatabase(owner, executionOptions, sqlExecutionStep,
                    persistentCacheRecycleBinSeconds, true);
                changedRows = 1;
                break;

            case DdlSubActions.AlterPersistentCacheSetRetentionForwardedIncomingMessagesSeconds:
                dataCacheProvider!.ChangeSettingsSecondsRetentionForwardedIncomingMessagesInDatabase(owner, executionOptions, sqlExecutionStep,
                    persistentCacheRetentionForwardedIncomingMessagesSeconds, true);
                changedRows = 1;
                break;

            case DdlSubActions.AlterPersistentCacheSetMetadataRecycleBinSeconds:
                dataCacheProvider!.ChangeSettingsSecondsMetadataIsDroppableInDatabase(owner, executionOptions, sqlExecutionStep,
                    persistentCacheMetadataRecycleBinSeconds, true);
                changedRows = 1;
                break;

            // The token change passes the persistentCache field as the new value.
            case DdlSubActions.AlterPersistentCacheSetToken:
                dataCacheProvider!.ChangeSettingsTokenInDatabase(owner, executionOptions, sqlExecutionStep,
                    persistentCache, true);
                changedRows = 1;
                break;

            case DdlSubActions.AlterPersistentCacheSetAutoUpgradeOnce:
                // The auto-upgrade flag takes no statement value; the sub-action itself is the
                // instruction.
                dataCacheProvider!.ChangeSettingsAllowAutoUpgradeOnce(owner, executionOptions, sqlExecutionStep, true);
                changedRows = 1;
                break;

            case DdlSubActions.AlterPersistentCacheSetDataModelVersion:
                dataCacheProvider!.ChangeVersionsDataModelVersion(owner, executionOptions, sqlExecutionStep,
                    dataModelVersion, true);
                changedRows = 1;
                break;

            case DdlSubActions.AlterPersistentCacheSetOverallViewNamePrefix:
                dataCacheProvider!.ChangeSettingsOverallViewNamePrefixInDatabase(owner, executionOptions, sqlExecutionStep,
                    overallViewNamePrefix, true);
                changedRows = 1;
                break;

            case DdlSubActions.AlterPersistentCacheSetOverallViewNamePostfix:
                dataCacheProvider!.ChangeSettingsOverallViewNamePostfixInDatabase(owner, executionOptions, sqlExecutionStep,
                    overallViewNamePostfix, true);
                changedRows = 1;
                break;

            case DdlSubActions.AlterPersistentCacheSetPartitionViewNamePrefix:
                dataCacheProvider!.ChangeSettingsPartitionViewNamePrefixInDatabase(owner, executionOptions, sqlExecutionStep,
                    partitionViewNamePrefix, true);
                changedRows = 1;
                break;

            case DdlSubActions.AlterPersistentCacheSetPartitionViewNamePostfix:
                dataCacheProvider!.ChangeSettingsPartitionViewNamePostfixInDatabase(owner, executionOptions, sqlExecutionStep,
                    partitionViewNamePostfix, true);
                changedRows = 1;
                break;

            // The flag fields are nullable, so comparing with true maps both null and false to
            // false; for example, a missing maintainOverallView value turns maintenance off rather
            // than leaving it unchanged.
            case DdlSubActions.AlterPersistentCacheSetMaintainOverallView:
                dataCacheProvider!.ChangeSettingsMaintainOverallViewInDatabase(owner, executionOptions, sqlExecutionStep,
                    maintainOverallView == true, true);
                changedRows = 1;
                break;

            case DdlSubActions.AlterPersistentCacheSetIndexFactsTables:
                dataCacheProvider!.ChangeSettingsDefaultIndexFactsTablesFlagInDatabase(owner, executionOptions, sqlExecutionStep,
                    indexFactsTables == true, true);
                changedRows = 1;
                break;

            case DdlSubActions.AlterPersistentCacheSetIndexHistoryTables:
                dataCacheProvider!.ChangeSettingsDefaultIndexHistoryTablesFlagInDatabase(owner, executionOptions, sqlExecutionStep,
                    indexHistoryTables == true, true);
                changedRows = 1;
                break;

            case DdlSubActions.AlterPersistentCacheSetMaintainPartitionView:
                dataCacheProvider!.ChangeSettingsMaintainPartitionViewInDatabase(owner, executionOptions, sqlExecutionStep,
                    maintainPartitionView == true, true);
                changedRows = 1;
                break;

            case DdlSubActions.AlterPersistentCacheSetLoadMyMessages:
                dataCacheProvider!.ChangeSettingsLoadMyMessagesInDatabase(owner, executionOptions, sqlExecutionStep,
                    loadMyMessages == true, true);
                changedRows = 1;
                break;

            // These nine sub-actions act on one table of the data container, so they share the
            // metadata lookup below and then split again on SubAction.
            case DdlSubActions.AlterPersistentCacheSetTableOptionLogicalOverallViewMaintain:
            case DdlSubActions.AlterPersistentCacheSetTableOptionLogicalPartitionViewMaintain:
            case DdlSubActions.AlterPersistentCacheSetTableOptionIndexFactsTable:
            case DdlSubActions.AlterPersistentCacheSetTableOptionIndexHistoryTable:
            case DdlSubActions.AlterPersistentCacheSetTableOptionLogicalOverallViewName:
            case DdlSubActions.AlterPersistentCacheSetTableOptionLogicalPartitionViewPrefix:
            case DdlSubActions.AlterPersistentCacheSetTableOptionLogicalPartitionViewPostfix:
            case DdlSubActions.AlterPersistentCacheSetTableOptionStateObsolete:
            case DdlSubActions.AlterPersistentCacheSetTableOptionStateDropped:
                // Column metadata identifies the table whose options are changed; a null result is
                // treated as an internal error, not a user error.
                DataContainerColumnMetadata tableMetadata =
                    this.GetDataContainerColumnMetadata(owner, executionOptions, sqlExecutionStep);

                if (tableMetadata == null)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgendid808", "Missing column metadata of the data container.");
                }

                // Only the first entry's ObjectDefinition is used. LINQ First throws
                // InvalidOperationException if the metadata is non-null but empty, so an empty set
                // does not reach the provider.
                ObjectDefinition objectDefinition = tableMetadata.First().Value;

                switch (SubAction)
                {
                    case DdlSubActions.AlterPersistentCacheSetTableOptionLogicalOverallViewMaintain:
                        // GetValueOrDefault turns an unset option into false, so omitting the
                        // value switches the overall view off for this table.
                        bool overallViewActiveFlag = alterPersistentCacheSetTableOptionLogicalOverallViewMaintain.GetValueOrDefault();

                        // Each table-option call receives the container id, the resolved provider
                        // and the table definition, which ties the change to one table in one
                        // container.
                        dataCacheProvider!.ChangeTableOptionLogicalOverallViewActiveFlag(owner, executionOptions, sqlExecutionStep,
                            dataProvider.DataContainerId, dataProvider, objectDefinition,
                            overallViewActiveFlag, true);
                        changedRows = 1;
                        break;

                    case DdlSubActions.AlterPersistentCacheSetTableOptionLogicalPartitionViewMaintain:
                        bool partitionViewActiveFlag = alterPersistentCacheSetTableOptionLogicalPartitionViewMaintain.GetValueOrDefault();

                        dataCacheProvider!.ChangeTableOptionLogicalPartitionViewActiveFlag(owner, executionOptions, sqlExecutionStep,
                            dataProvider.DataContainerId, dataProvider, objectDefinition,
                            partitionViewActiveFlag, true);
                        changedRows = 1;
                        break;

                    case DdlSubActions.AlterPersistentCacheSetTableOptionIndexFactsTable:
                        bool indexFactsTable = alterPersistentCacheSetTableOptionIndexFactsTable.GetValueOrDefault();

                        dataCacheProvider!.ChangeTableOptionIndexFactsTableFlag(owner, executionOptions, sqlExecutionStep,
                            dataProvider.DataContainerId, dataProvider, objectDefinition,
                            indexFactsTable, true);
                        changedRows = 1;
                        break;

                    case DdlSubActions.AlterPersistentCacheSetTableOptionIndexHistoryTable:
                        bool indexHistoryTable = alterPersistentCacheSetTableOptionIndexHistoryTable.GetValueOrDefault();

                        dataCacheProvider!.ChangeTableOptionIndexHistoryTableFlag(owner, executionOptions, sqlExecutionStep,
                            dataProvider.DataContainerId, dataProvider, objectDefinition,
                            indexHistoryTable, true);
                        changedRows = 1;
                        break;

                    case DdlSubActions.AlterPersistentCacheSetTableOptionLogicalOverallViewName:
                        // The null-forgiving operator only silences the compiler; whatever the
                        // field holds, including null, is passed on unchanged.
                        string logicalOverallViewName =
                            alterPersistentCacheSetTableOptionLogicalOverallViewName!;

                        dataCacheProvider!.ChangeTableOptionLogicalOverallViewName(owner, executionOptions, sqlExecutionStep,
                            dataProvider.DataContainerId, dataProvider, objectDefinition,
                            logicalOverallViewName, true);
                        changedRows = 1;
                        break;

                    case DdlSubActions.AlterPersistentCacheSetTableOptionLogicalPartitionViewPrefix:
                        string logicalPartitionViewPrefix =
                            alterPersistentCacheSetTableOptionLogicalPartitionViewPrefix!;

                        dataCacheProvider!.ChangeTableOptionLogicalPartitionViewPrefix(owner, executionOptions, sqlExecutionStep,
                            dataProvider.DataContainerId, dataProvider, objectDefinition,
                            logicalPartitionViewPrefix, true);
                        changedRows = 1;
                        break;

                    case DdlSubActions.AlterPersistentCacheSetTableOptionLogicalPartitionViewPostfix:
                        string logicalPartitionViewPostfix =
                            alterPersistentCacheSetTableOptionLogicalPartitionViewPostfix!;

                        dataCacheProvider!.ChangeTableOptionLogicalPartitionViewPostfix(owner, executionOptions, sqlExecutionStep,
                            dataProvider.DataContainerId, dataProvider, objectDefinition,
                            logicalPartitionViewPostfix, true);
                        changedRows = 1;
                        break;

                    // State changes, unlike the option setters above, return their own count from
                    // the provider, so changedRows can differ from 1.
                    case DdlSubActions.AlterPersistentCacheSetTableOptionStateDropped:
                        changedRows = dataCacheProvider!.DdlMethodChangeTableOptionStateDropped(owner, executionOptions, sqlExecutionStep,
                            dataProvider.DataContainerId, dataProvider, objectDefinition);
                        break;

                    case DdlSubActions.AlterPersistentCacheSetTableOptionStateObsolete:
                        changedRows = dataCacheProvider!.ChangeTableOptionStateObsolete(owner, executionOptions, sqlExecutionStep,
                            dataProvider.DataContainerId, dataProvider, objectDefinition);
                        break;

                    // A sub-action listed in the outer case labels but lacking its own inner case
                    // ends here with a system exception.
                    default:
                        throw new DraritixSystemException(owner, executionOptions, "itgensql093",
                            $"Unsupported sub action '{SubAction}'.");
                }

                break;

            case DdlSubActions.AlterPersistentCacheDownloadFeed:
                if (SubAction == DdlSubActions.AlterPersistentCacheDownloadFeed)
                {
                    bool includeAsynchronous;
                    // When the statement does not say otherwise, downloaded messages are deleted,
                    // because the unset value defaults to true.
                    bool deleteMessages = this.deleteMessages.GetValueOrDefault(true);
                    // Asynchronous messages are always included; the statement has no way to turn
                    // this off here.
                    includeAsynchronous = true;
                    // The download runs without a sequence floor, a duration cap, file or
                    // repository output, or a timestamp window; only the container, partition,
                    // limit, token and licence contract come from the statement.
                    decimal? minimumMessageSequence = null;
                    decimal? maximumDurationSeconds = null;
                    string licenseContractCode = this.licenseContractCode;
                    string? downloadMessagesToken = this.downloadMessagesToken;
                    string? outputDirectory = null;
                    string outputFilenamePrefix = null;
                    string outputRepoDirectory = null;
                    string outputRepoOrganization = null;
                    string outputRepoName = null;
                    string dataContainerId = DataContainerId;
                    string partitionCode = PartitionCode;
                    DateTime? minimumMessageTimestamp = null;
                    DateTime? maximumMessageTimestamp = null;

                    // A contract code missing from the statement is taken from the current licence
                    // info. Because of the null-conditional, it stays null when no licence info is
                    // available.
                    if (string.IsNullOrEmpty(licenseContractCode))
                    {
                        licenseContractCode = LicenseUtility.GetLicenseInfo(owner, executionOptions)?.LicenseContractCode;
                    }

                    // Of the four out values, only rowsDownloaded is used; the message sequence
                    // bounds and processed count are discarded.
                    dataCacheProvider!.DownloadDataReplicatorMessages(owner, executionOptions, sqlExecutionStep,
                        licenseContractCode, minimumMessageSequence, maximumDurationSeconds,
                        includeAsynchronous, deleteMessages, limit,null,
                        outputDirectory, outputFilenamePrefix, outputRepoDirectory, outputRepoOrganization,
                        outputRepoName, dataContainerId, partitionCode, minimumMessageTimestamp,
                        maximumMessageTimestamp, downloadMessagesToken, out long rowsDownloaded,
                        out int? firstMessageSequence, out int? lastMessageSequence, out int messagesProcessed);

                    // For example, a download that writes 250 rows reports 250 affected rows, not
                    // the number of messages.
                    changedRows = rowsDownloaded;
                }
                else
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgensql856",
                        $"Unsupported sub action '{SubAction}'.");
                }

                break;

            case DdlSubActions.AlterPersistentCacheLoadStatement:
                // The initial load reports the count returned by the provider.
                changedRows = dataCacheProvider!.InitialLoad(owner, executionOptions, sqlExecutionStep);
                break;

            case DdlSubActions.AlterPersistentCacheConfigureWebhooksStatement:
                {
                    string[] partitionCodes;

                    // A single partition code becomes a one-element array; a null or empty code
                    // passes null instead of an empty array.
                    if (!string.IsNullOrEmpty(PartitionCode))
                    {
                        partitionCodes = new[] { PartitionCode };
                    }
                    else
                    {
                        partitionCodes = null;
                    }

                    // enableWebhooks and the optional partition list decide what ConfigureWebhooks
                    // changes, and its return value becomes the row count.
                    changedRows = dataCacheProvider!.ConfigureWebhooks(owner, executionOptions,
                        sqlExecutionStep,
                        Manager, FullTableName, DataContainerAlias, partitionCodes, licenseContractCode,
                        enableWebhooks);
                    break;
                }

            // A table refresh forwards the statement's partition mode, partition code,
            // parallelism, update strategy and minimum ready-version freshness age.
            // IncludeObsoleteTablePartitionVersionsOnly narrows which versions are refreshed.
            case DdlSubActions.AlterPersistentCacheTableRefreshStatement:
                changedRows = dataCacheProvider!.RefreshTable(owner, executionOptions, sqlExecutionStep,
                    Manager, IncludeObsoleteTablePartitionVersionsOnly, FullTableName, DataContainerAlias,
                    PartitionMode, PartitionCode, Parallel, updateStrategy, readyVersionMinimumFreshnessAgeMs);

                break;

            case DdlSubActions.AlterPersistentCachePartitionRefreshStatement:
                // This is the same as the table refresh but without a table name, so the provider
                // receives only the container alias and partition information.
                changedRows = dataCacheProvider!.RefreshPartition(owner, executionOptions, sqlExecutionStep,
                    Manager, IncludeObsoleteTablePartitionVersionsOnly, DataContainerAlias,
                    PartitionMode,  PartitionCode, Parallel, updateStrategy, readyVersionMinimumFreshnessAgeMs);

                break;

            case DdlSubActions.AlterPersistentCacheTableApproachStatement:
                // Sets the seeding approach for a table, with the partition mode and code given by
                // the statement, and uses the update strategy as the approach.
                changedRows = dataCacheProvider!.SetTableSeedingApproach(owner, executionOptions, sqlExecutionStep,
                    Manager, FullTableName, DataContainerAlias, PartitionMode, PartitionCode, updateStrategy,
                    licenseContractCode);

                break;

            case DdlSubActions.AlterPersistentCacheTablePartitionApproachStatement:
                // Same as the table approach, but scoped to one table partition and without a
                // partition mode.
                changedRows = dataCacheProvider!.SetTablePartitionSeedingApproach(owner, executionOptions, sqlExecutionStep,
                    Manager, FullTableName, PartitionCode, DataContainerAlias, updateStrategy,
                    licenseContractCode);

                break;

            // The four drop sub-actions narrow scope step by step: a table, one partition of a
            // table, a partition across the container, and the whole data container.
            case DdlSubActions.AlterPersistentCacheDropTableStatement:
                changedRows = dataCacheProvider!.DropTable(owner, executionOptions, sqlExecutionStep,
                    Manager, FullTableName, DataContainerAlias);

                break;

            case DdlSubActions.AlterPersistentCacheDropTablePartitionStatement:
                changedRows = dataCacheProvider!.DropTablePartition(owner, executionOptions, sqlExecutionStep,
                    Manager, FullTableName, DataContainerAlias, PartitionCode);

                break;

            case DdlSubActions.AlterPersistentCacheDropPartitionStatement:
                changedRows = dataCacheProvider!.DropPartition(owner, executionOptions, sqlExecutionStep,
                    Manager, DataContainerAlias, PartitionCode);

                break;

            case DdlSubActions.AlterPersistentCacheDropDataContainerStatement:
                changedRows = dataCacheProvider!.DropDataContainer(owner, executionOptions, sqlExecutionStep,
                    Manager, DataContainerAlias);

                break;

            case DdlSubActions.AlterPersistentCacheRefreshStatement:
                // The container-wide refresh takes the same freshness and parallel settings as the
                // table refresh but no table or partition.
                changedRows = dataCacheProvider!.Refresh(owner, executionOptions, sqlExecutionStep,
                    Manager, IncludeObsoleteTablePartitionVersionsOnly, DataContainerAlias, Parallel, updateStrategy, readyVersionMinimumFreshnessAgeMs);

                break;

            case DdlSubActions.AlterPersistentCachePurgeUnknownTables:
            case DdlSubActions.AlterPersistentCachePurgeObsoleteTables:
            case DdlSubActions.AlterPersistentCachePurgeReadyTables:
            case DdlSubActions.AlterPersistentCachePurgeDroppableTables:
            case DdlSubActions.AlterPersistentCachePurgeAllTables:
                // The purges share one container filter, computed once before the inner switch.
                string? dataContainerDataCacheId;

                // The filter is the resolved provider's DataContainerId only when an alias was
                // given; otherwise null is passed, so the container provider resolved at the top
                // is not used for filtering.
                if (!string.IsNullOrEmpty(DataContainerAlias))
                {
                    dataContainerDataCacheId = dataProvider.DataContainerId;
                }
                else
                {
                    dataContainerDataCacheId = null;
                }

                // Always passed as null; no purge here supplies a table count.
                int? purgedTables = null;

                switch (SubAction)
                {
                    case DdlSubActions.AlterPersistentCachePurgeDroppableTables:
                        changedRows = dataCacheProvider!.DdlMethodPurgeDroppableFactsTables(owner, executionOptions, sqlExecutionStep,
                            dataContainerDataCacheId, purgedTables);

                        break;

                    case DdlSubActions.AlterPersistentCachePurgeObsoleteTables:
                        changedRows = dataCacheProvider!.DdlMethodPurgeObsoleteFactsTables(owner, executionOptions, sqlExecutionStep,
                            dataContainerDataCacheId, purgedTables);

                        break;

                    case DdlSubActions.AlterPersistentCachePurgeReadyTables:
                        changedRows = dataCacheProvider!.DdlMethodPurgeReadyFactsTables(owner, executionOptions,
                            sqlExecutionStep,
                            dataContainerDataCacheId);

                        break;

                    // The unknown-tables purge does not take the container filter; it receives
                    // only a fixed true flag.
                    case DdlSubActions.AlterPersistentCachePurgeUnknownTables:
                        changedRows = dataCacheProvider!.DdlMethodPurgeUnknownFactsTables(owner, executionOptions,
                            sqlExecutionStep,
                            true);
                        break;

                    case DdlSubActions.AlterPersistentCachePurgeAllTables:
                        // The all-tables purge combines the container filter with a fixed true
                        // flag and the null table count.
                        changedRows = dataCacheProvider!.DdlMethodPurgeAllFactsTables(owner, executionOptions, sqlExecutionStep,
                            dataContainerDataCacheId, true,
                            purgedTables);
                        break;

                    case DdlSubActions.AlterPersistentCacheSetDataContainerOptionsLogicalOverallViewNamePrefix:
                        changedRows = dataCacheProvider!.ChangeDataContainerOptionLogicalOverallViewPrefix(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            dataContainerDataCacheId,
                            overallViewNamePrefix, true);
                        break;
                    case DdlSubActions.AlterPersistentCacheSetDataContainerOptionsLogicalOverallViewNamePostfix:
                        changedRows = dataCacheProvider!.ChangeDataContainerOptionLogicalOverallViewPostfix(owner,
                            executionOptions, sqlExecutionStep,
                            dataContainerDataCacheId,
                            overallViewNamePostfix, true);
                        break;

                    default:
                        // A purge sub-action with no inner case fails here with its own error
                        // code, separate from the outer default.
                        throw new DraritixSystemException(owner, executionOptions, "itgensql103",
                            $"Unsupported sub action '{SubAction}'.");
                }

                break;

            case DdlSubActions.AlterPersistentCacheSetBackingConnectionString:
                // Opens the data cache against the new connection string through Manager rather
                // than the provider. It reports 1 like the other settings changes.
                Manager.OpenDataCache(owner, executionOptions, sqlExecutionStep, connectionString);
                changedRows = 1;
                break;

            default:
                // Any sub-action not matched above fails with a system exception naming it, before
                // rows affected are recorded.
                throw new DraritixSystemException(owner, executionOptions, "itgensql094",
                    $"Unsupported sub action '{SubAction}'.");
        }

        // Recorded before the yield, so the per-execution state already holds the count when the
        // caller receives the array.
        queryStatePerExecution.SetLastRowsAffected(owner, executionOptions, changedRows);

        // Wraps the count in a pooled array created with size argument 1; a partition drop that
        // returns 3, for example, yields one array holding 3.
        yield return SparseArray.CreateWithPooling(owner, executionOptions, 1, sparseArrayPool, changedRows);
    }
}
