/*
 * Refreshes one table partition of the data cache by applying webhook change messages to the facts
 * of the currently active version instead of copying the whole source again. After validation and
 * a licence check, it reads the unforwarded webhook messages for the table and partition under
 * databaseLock. A chain of date and volume checks then decides between three outcomes: a full
 * copy, a fast-forward where nothing changed, or a trickle merge. A trickle merge reads the stored
 * facts from disk or the database, refetches the changed keys from the source, and drops the
 * changed keys from the old rows. The result is returned lazily through out parameters; event logs
 * and statistics record each fallback.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;

using BusinessData;

using static Draritix.Basics.Helpers;

namespace Draritix.Data.Providers.DataCache;

/// <summary>
/// ADO.Net compliant data provider for the Data Cache service.
/// </summary>
public partial class DataCacheProvider : GenericServiceDataProvider
{
    /// <summary>
    /// Refresh table partition by waiting for webhook events of the incoming messages and using these for trickle loading.
    /// </summary>
    private void RefreshTablePartitionTrickleLoading(
        GlobalState? owner,
        ExecutionOptions? executionOptions,
        IProviderManager?  manager,
        decimal           tablePartitionId,
        string            fullQualifiedName,
        string            partitionCode,
        IDataProvider      dataSourceProvider,
        ObjectDefinition   objectDefinition,
        DcTable           tbe,
        DcTablePartition  tpt,
        DcTablePartitionVersion currentlyActiveTablePartitionVersion,
        SqlExecutionStep        sqlExecutionStep,
        out long?                maxIncomingMessageId,
        out Lazy<YieldedResultSet> fetchFullYieldedDataSet,
        out bool                   fastForwardNoWorkNeeded,
        out bool                   usedCompleteCopyInsteadOfTrickleLoading)
    {
        // Each object is validated before its members are read. The table partition comes first
        // because its Table and Partition properties lead to the table, the partition and, through
        // the table, the data container.
        tpt.Validate(owner, executionOptions);

        DcTable table = tpt.Table;
        // Validation runs on the table reached through tpt, while tbe is validated on its own
        // below. Later code uses table.Id for event logs and tbe for the facts and history table
        // names, so both must be valid.
        table.Validate(owner, executionOptions);

        DcPartition partition = tpt.Partition;
        partition.Validate(owner, executionOptions);

        DcDataContainer dataContainer = table.DataContainer;
        dataContainer.Validate(owner, executionOptions);

        // The tbe parameter is used separately from tpt.Table for FactsTableName, HistoryTableName
        // and the definition hashes that get reset when the columns change.
        tbe.Validate(owner, executionOptions);

        // Any exception raised below, including the validation-style exceptions thrown on purpose,
        // reaches the catch block. That block attaches partition and table context to the
        // exception and rethrows it.
        try
        {
            // Trickle loading is gated by a separate licensed module. Without that licence the
            // method fails before any data is read, rather than falling back to a full copy.
            if (!LicenseUtility.IsModuleLicensed(
                    owner,
                    executionOptions,
                    "DraritixSqlDCTrickleLoader"))
            {
                throw new DraritixLicenceException(
                    owner,
                    executionOptions,
                    "itgenlic460",
                    /* user message part 1 */
                    StringifyFormat.FormatSafe(Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic460_user_message_par1"), this.ProviderName),
                    /* hint */
                    Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic460_hint"));
            }

            // The object name is computed once. It is reused in error texts and as part of the
            // keys for the column-name mappings created further down.
            string objectFullQualifiedName = objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

            // The webhook topic must be set because it is the entity value that incoming messages
            // are matched on. It also decides whether a message's object key or subobject key
            // holds the primary key.
            if (string.IsNullOrEmpty(objectDefinition.WebhookTopic))
            {
                throw new ValidationException(
                    owner,
                    executionOptions,
                    "itgendch122",
                    /* user message par2 */
                    StringifyFormat.FormatSafe(Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch122_user_message_par2"), objectFullQualifiedName, this.DataContainerId));
            }

            // Trickle loading merges changes into an existing version. Without an active version
            // there is nothing to merge into, so this is a hard error rather than a full-copy
            // fallback.
            if (currentlyActiveTablePartitionVersion == null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgendch232",
                    $"Fail-safe on current active version failed on '{objectFullQualifiedName}' on data container ID '{this.DataContainerId}'. Trickle loading is not possible.");
            }

            // The version is validated only after the null check, so a missing version gives the
            // specific fail-safe error instead of a null dereference.
            currentlyActiveTablePartitionVersion.Validate(owner, executionOptions);

            DraritixTrace.WriteLine(owner,
                executionOptions,
                $"Update using trickle loading: '{fullQualifiedName}' for partition '{partitionCode}'.",
                "itgendch953");

            // First get the incoming messages for this table and partition.
            AnsiSqlProviderBase factsProvider =
                RequireBackingProvider(
                    owner,
                    executionOptions,
                    sqlExecutionStep);

            DraritixTrace.WriteLine(owner,
                executionOptions,
                $"Get downloaded messages to trickle refresh table partition '{tpt.Label}'.",
                "itgendch954");

            // The query selects only webhook messages for this partition that are not yet
            // forwarded ('N'), and only for this table and entity.
            QueryObject incomingMessages =
                new QueryObject();

            // The first of three plain filters: the message type must be WEBHOOK.
            incomingMessages.AddFilter(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    "type",
                    "string"),
                CompareOperator.Equals,
                "WEBHOOK");

            // Restricts the messages to the partition being refreshed. Messages for other
            // partitions of the same table stay untouched for their own refresh.
            incomingMessages.AddFilter(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    "appl_partition_c",
                    "string"),
                CompareOperator.Equals,
                partitionCode);

            // Only messages with forwarded_flag 'N' are read. The column is typed as char, so the
            // comparison value is the char 'N' and not a string.
            incomingMessages.AddFilter(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    "forwarded_flag",
                    "char"),
                CompareOperator.Equals,
                'N');

            // The first filter group restricts the messages to the full qualified name of the
            // table being refreshed.
            FilterGroup fg1 = new FilterGroup(owner, executionOptions);

            fg1.Add(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    "table_full_qualified_name",
                    "string"),
                CompareOperator.Equals,
                fullQualifiedName,
                EquationOperation.None);

            incomingMessages.AddFilterGroup(fg1);

            // The second group matches the webhook topic in either the object entity or the
            // subobject entity. This lets messages about a related subobject still count as
            // changes to this table.
            FilterGroup fg2 = new FilterGroup(owner, executionOptions);

            fg2.Add(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    "object_entity",
                    "string"),
                CompareOperator.Equals,
                /* object entity name in webhook */ objectDefinition.WebhookTopic,
                EquationOperation.None);

            // The Or operator joins this condition to the previous one inside the group, so a
            // message passes when either entity column equals the topic.
            fg2.Add(
                owner,
                executionOptions,
                new DatabaseColumn(
                    owner,
                    executionOptions,
                    "subobject_entity",
                    "string"),
                CompareOperator.Equals,
                /* object entity name in webhook */ objectDefinition.WebhookTopic,
                LogicalOperator.Or,
                EquationOperation.None);

            incomingMessages.AddFilterGroup(fg2);

            (
            ActionResultStatus
                incomingMessagesStatus,
            ResultSet
                incomingMessagesResult,
            long incomingMessagesRecordsAffected) incomingMessagesFetch;

            // The fetch from the backing provider runs under databaseLock, so concurrent refreshes
            // on this provider do not use the backing connection at the same time.
            lock (databaseLock)
            {
                // The messages are read with the field collection of the incoming messages table.
                // The result is not yet materialised here; it is buffered into a list after the
                // status check.
                incomingMessagesFetch =
                    factsProvider.Fetch(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        CreateEntityFieldCollection(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            GetIncomingMessagesTableName()),
                        incomingMessages, null, false, false, 0, false);
            }

            // The statistic is increased before the status is checked, so failed fetches are
            // counted as well.
            IncreaseStatistic(
                owner,
                executionOptions,
                sqlExecutionStep,
                "count-metadata-incoming-messages-refresh-table-partition-trickle-loading",
                1);

            // A failed message fetch aborts the refresh. Continuing would treat missing messages
            // as "no changes" and silently fast-forward.
            if (!incomingMessagesFetch.incomingMessagesStatus.IsSuccessState())
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgendch118",
                    $"Could not fetch incoming messages for '{fullQualifiedName}'; status '{incomingMessagesFetch.incomingMessagesStatus}'.");
            }

            // Buffering is necessary, because otherwise the connection is shared and thus cloned.
            List<FieldValueRecord> incomingMessagesSetTable =
                incomingMessagesFetch.incomingMessagesResult.MapTo<FieldValueRecord>(owner, executionOptions, sqlExecutionStep, null, null).ToList();

            // The partition's first-message date drives the branch chain below. Each branch tests
            // one condition in order, and the first one that matches decides between a full copy,
            // a fast-forward or a trickle merge.
            var tablePartitionTrickleFirstMessageUtc =
                tpt.DateTrickleFirstMessageUtc;

            if (!tablePartitionTrickleFirstMessageUtc.HasValue)
            {
                // With no first-message date recorded, there is no proof that every change since
                // the active version was captured by messages. The method therefore asks the
                // caller for a complete copy.
                usedCompleteCopyInsteadOfTrickleLoading =
                    true;

                // The event log records why a complete copy was chosen, with the container, table,
                // partition and table partition ids plus the parameter id.
                DcEventLog trickleLoadingWithoutFirstMessageToken =
                    new(
                        owner,
                        executionOptions,
                        "itgendch384",
                        /* user message par2*/ StringifyFormat.FormatSafe(Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch384_user_message_par2"), fullQualifiedName, partitionCode),
                        dataContainer.Id,
                        table.Id,
                        partition.Id,
                        tpt.Id,
                        /* parameter */ tablePartitionId,
                        null);

                RegisterEventLog(owner, executionOptions, sqlExecutionStep, trickleLoadingWithoutFirstMessageToken, false);

                // In every full-copy path all three remaining outputs are cleared. The caller gets
                // no result set and no message id to mark as handled.
                fastForwardNoWorkNeeded          = false;
                fetchFullYieldedDataSet          = null;
                maxIncomingMessageId             = null;
            }
            else if (tpt.DateTrickleFirstMessageUtc!.Value
                     >=
                     (currentlyActiveTablePartitionVersion.DateLastGotActiveUtc?? DateTime.UtcNow)
                )
            {
                // This branch is taken when messages started being captured at or after the moment
                // the active version became active. Example: first message at 10:00 and version
                // active since 09:00, so 10:00 >= 09:00 and changes between 09:00 and 10:00 may be
                // missing. When the version has no activation date, UtcNow is used, so only a
                // first-message date in the future matches.
                usedCompleteCopyInsteadOfTrickleLoading =
                    true;

                // The two dates are formatted as yyyyMMddHHmmss in the event log, so both values
                // that led to the full copy can be read from it.
                DcEventLog trickleLoadingVersionLaterThanFirstMessage =
                    new(
                        owner,
                        executionOptions,
                        "itgendch386",
                        /* user message par2*/ StringifyFormat.FormatSafe(Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch386_user_message_par2"), fullQualifiedName, partitionCode),
                        dataContainer.Id,
                        table.Id,
                        partition.Id,
                        /* parameter */ tablePartitionId,
                        tpt.PtnId,
                        DateTime.UtcNow,
                        tpt.DateTrickleFirstMessageUtc!.Value.ToString("yyyyMMddHHmmss"),
                        currentlyActiveTablePartitionVersion.DateLastGotActiveUtc?.ToString("yyyyMMddHHmmss"));

                RegisterEventLog(owner, executionOptions, sqlExecutionStep, trickleLoadingVersionLaterThanFirstMessage, false);

                // Like the other fallback paths, this one returns no lazy data and no maximum
                // message id.
                fastForwardNoWorkNeeded          = false;
                fetchFullYieldedDataSet          = null;
                maxIncomingMessageId             = null;
            }
            else if (tpt.DateTrickleFirstMessageUtc!.Value
                     <=
                     (tpt.DateTrickleApproachActivatedLastUtc?? DateTime.UtcNow)
                )
            {
                // This branch is taken when the first message is not later than the last
                // activation of the trickle approach. When that activation date is missing, UtcNow
                // is compared instead, so any first message in the past matches. Example: first
                // message at 10:00, approach activated last at 10:30, so 10:00 <= 10:30 and a full
                // copy is made.
                usedCompleteCopyInsteadOfTrickleLoading =
                    true;

                // Here the stored first-message date is given null, in addition to choosing a full
                // copy and logging the reason.
                MemorizeTrickleDateFirstMessage(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    tpt,
                    null);

                // The message passes both dates and the table and partition names to the
                // translation, so the log shows which dates led to the complete copy.
                DcEventLog trickleLoadingApproachTooSlow =
                    new(
                        owner,
                        executionOptions,
                        "itgendch385",
                        /* user message par4*/ StringifyFormat.FormatSafe(Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch385_user_message_par4"), tpt.DateTrickleFirstMessageUtc, tpt.DateTrickleApproachActivatedLastUtc, fullQualifiedName, partitionCode),
                        dataContainer.Id,
                        table.Id,
                        /* parameter */ tablePartitionId,
                        tpt.Id,
                        tpt.PtnId,
                        DateTime.UtcNow,
                        tpt.DateTrickleFirstMessageUtc?.ToString("yyyyMMddHHmmss"),
                        tpt.DateTrickleApproachActivatedLastUtc?.ToString("yyyyMMddHHmmss"));

                RegisterEventLog(owner, executionOptions, sqlExecutionStep, trickleLoadingApproachTooSlow, false);

                fastForwardNoWorkNeeded          = false;
                fetchFullYieldedDataSet          = null;
                maxIncomingMessageId             = null;
            }
            else if (!incomingMessagesSetTable.Any())
            {
                // Reached only when all date checks passed and no unforwarded messages exist. The
                // active version is still complete, so no new version is needed.
                usedCompleteCopyInsteadOfTrickleLoading =
                    false;

                DraritixTrace.WriteLine(owner,
                    executionOptions,
                    $"No changes for table '{fullQualifiedName}' in partition '{partitionCode}'. No need to change the facts database by creating a new version.",
                    "itgendch958");

                // Fast-forward means the caller can keep the current facts. maxIncomingMessageId
                // stays null because no message was processed.
                fastForwardNoWorkNeeded = true;
                maxIncomingMessageId    = null;

                // ReSharper disable once ImplicitlyCapturedClosure
                // ReSharper disable once AccessToDisposedClosure
                fetchFullYieldedDataSet = new Lazy<YieldedResultSet>(
                    delegate
                    {
                        // The old data is loaded only if the caller reads Value. A fast-forward
                        // that never needs the rows therefore does no fetch at all.
                        return GetOldData(
                            owner, executionOptions, sqlExecutionStep, manager, fullQualifiedName, objectDefinition, tbe, currentlyActiveTablePartitionVersion);
                    });
            }
            else
            {
                // The webhook key field is preferred over the object's primary key field, because
                // message keys refer to the webhook's own key. The primary key field is used only
                // when no webhook key field is set.
                string? primaryKeyName = objectDefinition.WebhookKeyField;

                if (string.IsNullOrEmpty(primaryKeyName))
                {
                    primaryKeyName =
                        objectDefinition.PrimaryKeyField;
                }

                // Without a key column the changed rows cannot be matched against the old facts or
                // refetched from the source, so the refresh stops.
                if (string.IsNullOrEmpty(primaryKeyName))
                {
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgendch500",
                        $"Primary key column name of '{objectFullQualifiedName}' can not be determined.");
                }

                // The field definitions are read once here. They are used to find the key column
                // and, in the disk path, to read the stored facts.
                DatabaseColumnDefinitionCollection fields =
                    objectDefinition.GetFields(
                        owner,
                        executionOptions,
                        sqlExecutionStep);

                // The key column is looked up by name in the object's fields. The trailing true
                // argument is passed to the lookup, and a null result is still handled just below.
                DatabaseColumn primaryKeyDbColumnDefinition =
                    fields.GetDatabaseColumnDefinitionByColumnNameSafe(owner, executionOptions, primaryKeyName, true);

                if (primaryKeyDbColumnDefinition == null)
                {
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgendch138",
                        $"The primary key column definition of '{primaryKeyName}' of the table '{objectFullQualifiedName}' on data container ID '{this.DataContainerId}' could not be found.");
                }

                // The .NET type of the key column is needed to convert the textual message keys.
                // This makes them compare equal to the key values in the stored facts and serve as
                // filter values against the source.
                Type primaryKeyType =
                    DotnetDataType.GetType(owner, executionOptions, primaryKeyDbColumnDefinition.DotnetDataType, true);

                // Convert primary key values of incoming messages to the proper data type.

                string objectEntitySearched =
                    objectDefinition.WebhookTopic;

                // Check the ratio of incoming messages against the numbers of rows in the facts database.
                string factsTableName = tbe.FactsTableName;

                // A missing row count is treated as zero, which makes the change percentage 100
                // below.
                long currentlyAssumedTableRows =
                    currentlyActiveTablePartitionVersion.NumberOfRows?? 0;
                // The percentage uses the number of messages, not distinct keys, against the
                // active version's row count. Example: 50 messages on 2,000 rows gives 50 * 100 /
                // 2000 = 2.5%. An empty or unknown table gives 100, so it usually takes the
                // full-copy branch.
                decimal rowsChangedPercentage =
                    currentlyAssumedTableRows == 0
                        ? 100
                        : ((decimal)incomingMessagesSetTable.Count * 100) / currentlyAssumedTableRows;

                // Trickle loading is used only while the change percentage stays below
                // MaxPctTricklyLoading. At or above that limit, a complete copy is treated as the
                // better choice.
                if (rowsChangedPercentage < MaxPctTricklyLoading)
                {
                    // Takes the key from ObjectKey when the message's object entity is the topic,
                    // otherwise from SubobjectKey, matching the Or filter in the second group.
                    // Each key is converted to the key type; null results are dropped and
                    // duplicates removed. These keys, including deleted ones, are the rows to
                    // remove from the old data.
                    object?[] primaryKeyValuesChanged =
                        incomingMessagesSetTable
                            .Select(
                                bt =>
                                    (object?)DataUtility.ConvertTo(
                                        owner,
                                        executionOptions,
                                        primaryKeyType,
                                        bt.ObjectEntity == objectEntitySearched ? bt.ObjectKey : bt.SubobjectKey))
                            .WhereNotNull()
                            .Distinct()
                            .ToArray();

                    // Same conversion, but messages with change type 'D' are left out. These keys
                    // are the rows to fetch again from the source; deleted rows are removed from
                    // the old data and not brought back.
                    object?[] primaryKeyValuesOnChangedAndStillExistingRows =
                        incomingMessagesSetTable
                            .Where(/* Still existing */ bt => bt.ChangeType != 'D')
                            .Select(
                                bt =>
                                    (object?)DataUtility.ConvertTo(
                                        owner,
                                        executionOptions,
                                        primaryKeyType,
                                        bt.ObjectEntity == objectEntitySearched ? bt.ObjectKey : bt.SubobjectKey))
                            .WhereNotNull()
                            .Distinct()
                            .ToArray();

                    DraritixTrace.WriteLine(owner,
                        executionOptions,
                        $"Found {primaryKeyValuesChanged.Length:N0} distinct primary key values in {incomingMessagesSetTable.Count:N0} messages regarding '{fullQualifiedName}'. {primaryKeyValuesOnChangedAndStillExistingRows.Length:N0} primary key values concern rows still present. Source column for primary key is '{primaryKeyName}'. Change percentage: {rowsChangedPercentage:N2}%.",
                        "itgendch959");

                    // The highest message id is returned so the caller knows up to which message
                    // the changes were processed. Max is safe here because this branch is only
                    // reached with at least one message.
                    maxIncomingMessageId =
                        incomingMessagesSetTable
                            .Select(bt => (long)bt.Id)
                            .Max();

                    // Messages exist, but none gave a usable key after conversion, for example
                    // when every key converted to null. The active version then stays as it is.
                    if (!primaryKeyValuesChanged.Any())
                    {
                        usedCompleteCopyInsteadOfTrickleLoading =
                            false;

                        // As in the no-message case, the caller keeps the current facts. Unlike
                        // that case, maxIncomingMessageId is already set, so these messages still
                        // count as processed.
                        fastForwardNoWorkNeeded = true;

                        // ReSharper disable once ImplicitlyCapturedClosure
                        // ReSharper disable once AccessToDisposedClosure
                        fetchFullYieldedDataSet = new Lazy<YieldedResultSet>(
                            delegate
                            {
                                return GetOldData(
                                    owner, executionOptions, sqlExecutionStep, manager, fullQualifiedName, objectDefinition, tbe, currentlyActiveTablePartitionVersion);
                            });

                        DraritixTrace.WriteLine(owner,
                            executionOptions,
                            $"No changes for table '{fullQualifiedName}'. No need to change the facts database by creating a new version.",
                            "itgendch960");
                    }
                    else
                    {
                        DraritixTrace.WriteLine(owner,
                            executionOptions,
                            $"Retrieve currently replicated facts for table '{fullQualifiedName}', excluding the rows which have been updated.",
                            "itgendch961");

                        // From here on a new result is produced, so the caller must not
                        // fast-forward.
                        fastForwardNoWorkNeeded = false;

                        QueryObject
                            filtersOnPartitionWithChangedOrMaybeDeletedPrimaryKeys =
                                new QueryObject();

                        // The filter selects every row of the active version by its version id.
                        // The changed keys are removed later in memory, not by this query.
                        filtersOnPartitionWithChangedOrMaybeDeletedPrimaryKeys.AddFilter(
                            owner,
                            executionOptions,
                            new DatabaseColumn(
                                owner,
                                executionOptions,
                                WantedFactDcTpnColumnName(),
                                "decimal"),
                            CompareOperator.Equals,
                            currentlyActiveTablePartitionVersion.Id);

                        (ActionResultStatus Status,
                            YieldedResultSet ResultSet) oldDataFetch;

                        // Stored facts are read from the disk file when disk use is enabled and
                        // the version is flagged as stored in cache. Otherwise the database copy
                        // is tried, and if neither applies the refresh fails.
                        if (BetaUseFactsOnDisk
                            &&
                            currentlyActiveTablePartitionVersion.StoredInCacheFlag =='Y'
                           )
                        {
                            // The disk path needs the file path of the version. A missing path is
                            // an error rather than a fall-through to the database.
                            if (string.IsNullOrEmpty(currentlyActiveTablePartitionVersion.DataFileNamePath))
                            {
                                throw new DraritixSystemException(
                                    owner,
                                    executionOptions,
                                    "itgendci388",
                                    "Data file name path not set.");
                            }

                            // The stored file is read with the object's fields. Compression and
                            // encryption are taken from the version's own flags, so each version
                            // is read the way it was written.
                            ResultSet res =
                                ReadFactsFromDisk(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    currentlyActiveTablePartitionVersion,
                                    currentlyActiveTablePartitionVersion.DataFileNamePath,
                                    fields,
                                    /* compression used */ currentlyActiveTablePartitionVersion.CompressedInCacheFlag == 'Y',
                                    /* encryption used */ currentlyActiveTablePartitionVersion.EncryptedInCacheFlag == 'Y');

                            // The disk read returns a plain result set, which is converted to a
                            // yielded result set with a fixed success status. This gives both
                            // branches the same tuple shape for the checks below.
                            oldDataFetch = (Status    : ActionResultStatus.Successful,
                                            ResultSet : res.ToYieldedResultSet(owner, executionOptions, null, null)
                                );
                        }
                        else if (BetaUseFactsInDatabase
                            &&
                            currentlyActiveTablePartitionVersion.StoredInDatabaseFlag =='Y'
                           )
                        {
                            // The read on the backing provider runs under databaseLock, like the fetch
                            // of the incoming messages.
                            lock (databaseLock)
                            {
                                // The facts are read unfiltered except for the version filter,
                                // from the facts table named by tbe.
                                oldDataFetch =
                                    factsProvider.FetchYieldUnfiltered(
                                        owner,
                                        executionOptions,
                                        sqlExecutionStep,
                                        CreateEntityFieldCollection(
                                            owner,
                                            executionOptions,
                                            sqlExecutionStep,
                                            factsTableName),
                                        filtersOnPartitionWithChangedOrMaybeDeletedPrimaryKeys, null, false, false, 0, false);
                            }
                        }
                        else
                        {
                            // A version stored neither where enabled on disk nor in the database
                            // cannot serve as the base of a trickle merge.
                            throw new DraritixSystemException(
                                owner,
                                executionOptions,
                                "itgendch640",
                                $"The table partition version '{currentlyActiveTablePartitionVersion.Label}' must be stored in at least one of database or cache and made available for use.");
                        }

                        // The statistic is increased before the status check, so failed reads of
                        // the facts are counted too.
                        IncreaseStatistic(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            "count-refresh-table-partition-trickle-loading-fetch-facts",
                            1);

                        if (!oldDataFetch.Status.IsSuccessState())
                        {
                            throw new DraritixSystemException(
                                owner,
                                executionOptions,
                                "itgendch120",
                                $"Could not read old data for table '{fullQualifiedName}'; status '{oldDataFetch.Status}'.");
                        }

                        // The data source may name a different table to read current values from
                        // during trickle loading. An empty answer means the table's own name is
                        // used.
                        string oldDataDeviatingSourceTableName =
                            dataSourceProvider.GetDeviatingTableForTrickleLoading(
                                owner,
                                executionOptions,
                                fullQualifiedName);

                        if (!string.IsNullOrEmpty(oldDataDeviatingSourceTableName))
                        {
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                $"Retrieve current values from source for {primaryKeyValuesOnChangedAndStillExistingRows.Length:N0} recently updated rows of '{fullQualifiedName}' with deviating table name '{oldDataDeviatingSourceTableName}'.",
                                "itgendch962",
                                quantity: primaryKeyValuesOnChangedAndStillExistingRows.Length);
                        }
                        else
                        {
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                $"Retrieve current values from source for {primaryKeyValuesOnChangedAndStillExistingRows.Length:N0} recently updated rows of '{fullQualifiedName}'.",
                                "itgendch963",
                                quantity: primaryKeyValuesOnChangedAndStillExistingRows.Length);

                            // Falls back to the table's own name, so the source fetch below always
                            // has a table to query.
                            oldDataDeviatingSourceTableName =
                                fullQualifiedName;
                        }

                        // The query selects the rows to reread from the source. It is filtered on
                        // the key column with the key type derived above.
                        QueryObject incrementalDataFetchOnLowerHigher =
                            new QueryObject();

                        // The In filter lists only keys of rows that were not deleted. The source
                        // then returns current values exactly for rows that must replace their old
                        // copies.
                        if (primaryKeyValuesOnChangedAndStillExistingRows.Any())
                        {
                            incrementalDataFetchOnLowerHigher.AddFilter(
                                owner,
                                executionOptions,
                                primaryKeyDbColumnDefinition,
                                CompareOperator.In,
                                primaryKeyValuesOnChangedAndStillExistingRows);
                        }
                        else
                        {
                            incrementalDataFetchOnLowerHigher.AddFilter(
                                owner,
                                executionOptions,
                                primaryKeyDbColumnDefinition,
                                CompareOperator.Equals,
                                primaryKeyValuesChanged.First());
                            incrementalDataFetchOnLowerHigher.AddFilter(
                                owner,
                                executionOptions,
                                primaryKeyDbColumnDefinition,
                                CompareOperator.LessThan,
                                primaryKeyValuesChanged.First());
                        }

                        // The options are cloned so that the overrides below apply only to this
                        // source fetch and leave the caller's options unchanged.
                        ExecutionOptions partitionRestrictedExecutionOptions =
                            executionOptions.Clone(owner, executionOptions, "RefreshTablePartitionTrickleLoading");

                        // Overrule partition settings.
                        partitionRestrictedExecutionOptions
                            .Partitions =
                            /* Partition */ new[] { partitionCode };
                        // Disk and HTTP memory caches are neither read nor written for this fetch.
                        // The rows must be current source values, not a cached copy taken before
                        // the change messages.
                        partitionRestrictedExecutionOptions
                            .RetrieveFromDiskCache =
                            /* Modified data */false;
                        partitionRestrictedExecutionOptions
                            .RetrieveFromHttpMemoryCache =
                            /* Modified data */false;
                        partitionRestrictedExecutionOptions
                            .StoreInDiskCache =
                            /* Modified data */false;
                        partitionRestrictedExecutionOptions
                            .StoreInHttpMemoryCache =
                            /* Modified data */false;

                        (ActionResultStatus Status, YieldedResultSet ResultSet) incrementalFetch =
                            dataSourceProvider.FetchYieldUnfiltered(
                                owner,
                                partitionRestrictedExecutionOptions,
                                sqlExecutionStep,
                                new DynamicEntityFieldCollection(oldDataDeviatingSourceTableName),
                                incrementalDataFetchOnLowerHigher, null, false, false, 0, false);

                        // A null result set is checked along with the status, because both are
                        // required for the column comparison and the merge below.
                        if (!incrementalFetch.Status.IsSuccessState() || incrementalFetch.ResultSet == null)
                        {
                            throw new DraritixSystemException(
                                owner,
                                executionOptions,
                                "itgendch117",
                                $"Could not read incremental data for table '{fullQualifiedName}'; status '{incrementalFetch.Status}'.");
                        }

                        // Some fields in the incremental data which are not in the object definition?
                        string[] additionalColumnNamesInIncremental;
                        {
                            // The set compares names with SqlUtility.ColumnNameComparer, so a
                            // difference the comparer ignores, such as case if it is
                            // case-insensitive, does not count as an extra column.
                            HashSet<string> knownUnobfuscatedNames =
                                new(objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep).Select(bt => bt.Name), SqlUtility.ColumnNameComparer);

                            // Collects source columns that the object definition does not know.
                            // Such rows would not fit the facts table.
                            additionalColumnNamesInIncremental =
                                incrementalFetch.ResultSet.Fields.Select(bt => bt.Name)
                                  .Where(bt => !knownUnobfuscatedNames.Contains(bt))
                                  .ToArray();
                        }

                        // Extra source columns stop the refresh with an SQL error. Its hint names
                        // both the facts table and the history table of this table.
                        if (additionalColumnNamesInIncremental.Any())
                        {
                            string columnsNotFoundInTable =
                                StringifyFormat.JoinNull(", ",
                                    additionalColumnNamesInIncremental);

                            throw new DraritixSqlException(
                                owner,
                                executionOptions,
                                "itgendch655",
                                /* user message par4 */ StringifyFormat.FormatSafe(Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch655_user_message_par4"), additionalColumnNamesInIncremental.Length, fullQualifiedName, partitionCode, columnsNotFoundInTable),
                                /* Hint par3 */ StringifyFormat.FormatSafe(Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch655_hint_par3"), fullQualifiedName, tbe.FactsTableName, tbe.HistoryTableName),
                                null,
                                fullQualifiedName);
                        }

                        // New fields found? Recreate the table.
                        string[] additionalColumnNamesInSource;
                        {
                            // This is the reverse check: definition columns that the source fetch
                            // did not return.
                            HashSet<string> knownUnobfuscatedNames =
                                new(incrementalFetch.ResultSet.Fields.Select(bt => bt.Name), SqlUtility.ColumnNameComparer);

                            additionalColumnNamesInSource =
                                objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep).Select(bt => bt.Name)
                                  .Where(bt => !knownUnobfuscatedNames.Contains(bt))
                                  .ToArray();
                        }

                        // When the definition has columns the incremental data lacks, the method
                        // does not merge. It returns a full-copy request and prepares the facts
                        // table for the new layout.
                        if (additionalColumnNamesInSource.Any())
                        {
                            // Replace table and replicate full copy.
                            // Alter table is a disaster for performance.

                            string columnsChanged =
                                StringifyFormat.JoinNull(", ",
                                    additionalColumnNamesInSource);

                            // The output parameters are cleared as in the other fallbacks. The
                            // caller gets no merged data and no message id, so these messages are
                            // not counted as processed here.
                            usedCompleteCopyInsteadOfTrickleLoading =
                                true;

                            DcEventLog moreColumnsInTableTrickleLoadingLogMessage =
                                new(
                                    owner,
                                    executionOptions,
                                    "itgendch656",
                                    /* user message par4 */ StringifyFormat.FormatSafe(Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dch656_user_message_par4"), additionalColumnNamesInSource.Length, fullQualifiedName, partitionCode, columnsChanged),
                                    dataContainer.Id,
                                    table.Id,
                                    partition.Id,
                                    tpt.Id,
                                    /* parameter */ tablePartitionId,
                                    null);

                            RegisterEventLog(owner, executionOptions, sqlExecutionStep, moreColumnsInTableTrickleLoadingLogMessage, false);

                            fastForwardNoWorkNeeded          = false;
                            fetchFullYieldedDataSet          = null;
                            maxIncomingMessageId             = null;

                            // Both definition hashes are cleared. The facts and history table
                            // definitions then no longer match a stored hash and are treated as
                            // changed.
                            tbe.TableDefinitionMd5 = null;
                            tbe.HistoryTableDefinitionMd5 = null;

                            DatabaseColumnDefinitionCollection objectDatabaseColumnDefinitions =
                                objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep);

                            // A mapping from the object's column names to generated names is
                            // created under a key built from the object name. The numeric and text
                            // arguments are passed through unchanged to the mapping routine.
                            ObfuscatedNames fieldNameMapping =
                                CreateObfuscatedColumnNames(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    objectDatabaseColumnDefinitions,
                                    $"columns-partition-{objectFullQualifiedName}",
                                    30,
                                    "d");

                            // Clone because output columns are potentially not sorted and hence don't match the order of the fields as in the source.
                            EntityFieldCollection entityFieldsWithObfuscatedNames =
                                BuildFactFields(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    tbe,
                                    objectDatabaseColumnDefinitions
                                        .Select(
                                            bt =>
                                            {
                                                // Each column is cloned under its mapped name, so
                                                // the object definition's own columns are not
                                                // modified.
                                                DatabaseColumn result = bt.Clone(owner, executionOptions, fieldNameMapping.GetFromUnobfuscated(owner, executionOptions, bt.Name));

                                                // When the clone has no origin, it is set to the
                                                // source column name, so each fact column still
                                                // records which source column it came from.
                                                if (string.IsNullOrEmpty(result.Origin))
                                                {
                                                    result.Origin = bt.Name;
                                                }

                                                return result;
                                            }
                                        ));
                            YieldedResultSet? emptyResultSet =
                                null;

                            // The facts table is ensured with the new column set and no data (a
                            // null result set). This leaves the follow-up full copy only the rows
                            // to load.
                            EnsureFactsTableExists(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                tbe,
                                entityFieldsWithObfuscatedNames,
                                emptyResultSet,
                                fieldNameMapping);
                        }
                        else
                        {
                            // All columns line up, so the merge goes ahead and the caller gets the
                            // merged result instead of a full copy.
                            usedCompleteCopyInsteadOfTrickleLoading =
                                false;

                            // A mapping is built under a different key prefix from the
                            // table-rebuild case, for the columns of the stored old facts.
                            ObfuscatedNames fieldObfuscatedNames =
                                CreateObfuscatedColumnNames(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep),
                                    $"columns-old-{objectFullQualifiedName}",
                                    30,
                                    "d");

                            // The old facts, the incremental result and the mapping are combined
                            // into the old data. That data is searched below by source column
                            // name, so it must carry the same names as primaryKeyName.
                            YieldedResultSet oldDataWithUnobfuscatedNames =
                                MapObfuscatedToUnobfuscated(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    oldDataFetch.ResultSet,
                                    incrementalFetch.ResultSet,
                                    fieldObfuscatedNames,
                                    fullQualifiedName);

                            // The merged result uses the field list of the incremental fetch. The
                            // old rows are concatenated under those fields below.
                            DatabaseColumnDefinitionCollection outputFields = incrementalFetch.ResultSet.Fields;

                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                $"Combine old and incremental data into the new result with {outputFields.Count:N0} fields.",
                                "itgendch965",
                                quantity: outputFields.Count);

                            // The old data is expected to hold exactly one partition.
                            // SingleOrDefault throws if there are several and returns null if
                            // there are none.
                            PartitionData oldDataRecords =
                                oldDataWithUnobfuscatedNames.Data.SingleOrDefault();

                            if (oldDataRecords == null)
                            {
                                throw new DraritixSystemException(
                                    owner,
                                    executionOptions,
                                    "itgendch231",
                                    "Old data missing.");
                            }

                            // Incremental data may come back in several partitions. Only the one
                            // whose code equals the partition being refreshed is used; a duplicate
                            // code makes SingleOrDefault throw.
                            var incrementalFeDataRecord =
                                incrementalFetch.ResultSet.Data.SingleOrDefault(bt => bt.PartitionCode == partitionCode);

                            // The error lists the partition codes that did arrive, to show a
                            // mismatch between the requested code and what the source returned.
                            if (incrementalFeDataRecord == null)
                            {
                                string availablePartitions =
                                    StringifyFormat.JoinNull(", ", incrementalFetch.ResultSet.Data.Select(bt => bt.PartitionCode));

                                throw new DraritixSystemException(
                                    owner,
                                    executionOptions,
                                    "itgendch226",
                                    /* Data error par3 */ $"Incremental data missing for partition '{partitionCode}'.",
                                    $"Data is available for the partitions: {availablePartitions}.");
                            }

                            // The incremental rows are wrapped in a caching enumerable and put
                            // back on the record, so the rows that come from the source are
                            // captured once by that cache.
                            IEnumerable<ISparseArray> incrementalFeDataRecordsCopy =
                                new CachedFullEnumerable<ISparseArray>(owner, executionOptions, incrementalFeDataRecord.Data.ToEnumerable());

                            // ReSharper disable once ImplicitlyCapturedClosure
                            incrementalFeDataRecord.Data =
                                incrementalFeDataRecordsCopy.ToAsyncEnumerable();

                            // The set uses SqlUtility.ValueComparer, so old key values are matched
                            // with the same value rules the SQL layer uses, not reference
                            // equality.
                            HashSet<object?> primaryKeyValuesOnRowsChangedHashSet =
                                new(SqlUtility.ValueComparer);

                            // Every changed key, deleted ones included, goes into the set. Old
                            // rows with these keys are left out of the merged result.
                            foreach (var msg in primaryKeyValuesChanged)
                            {  // Exact de-duplicate values.
                                primaryKeyValuesOnRowsChangedHashSet.Add(msg);
                            }

                            // The old data's key column is found by name, ignoring case, and its
                            // Position is used as the index into each old row. A missing column
                            // gives -1.
                            int oldDataPrimaryKeyIndex =
                                oldDataWithUnobfuscatedNames.Fields
                                    .FirstOrDefault(bt => string.Equals(bt.Name, primaryKeyName, StringComparison.OrdinalIgnoreCase))?
                                    .Position?? -1;

                            if (oldDataPrimaryKeyIndex < 0)
                            {
                                throw new DraritixSystemException(
                                    owner,
                                    executionOptions,
                                    "itgendch260",
                                    "Can't retrieve primary key field position in the old data.");
                            }

                            // The filter is lazy and runs only when the merged data is enumerated.
                            // It keeps old rows whose key is neither null nor changed. Example:
                            // old keys 1, 2, 3, 4 with key 2 updated and key 4 deleted keep rows 1
                            // and 3.
                            var oldDataOutsideChanges =
                                    oldDataRecords.Data
                                                  .Where(
                                                      bt =>
                                                      {
                                                          object? oldPrimaryKeyValue = bt[oldDataPrimaryKeyIndex];

                                                          // Old rows with a null key are dropped as well,
                                                          // because they cannot be matched against any change
                                                          // message.
                                                          return oldPrimaryKeyValue != null && !primaryKeyValuesOnRowsChangedHashSet.Contains(oldPrimaryKeyValue);
                                                      }
                                                  );

                            // The result takes its page size and parallel-partition limit from the
                            // old data.
                            YieldedResultSet result =
                                new(
                                    owner,
                                    executionOptions,
                                    manager,
                                    oldDataWithUnobfuscatedNames.PageSize,
                                    oldDataWithUnobfuscatedNames.MaximumNumberOfParallelPartitions);

                            result.Fields =
                                outputFields;

                            // The single partition holds the unchanged old rows followed by the
                            // refetched rows. In the earlier example that is old rows 1 and 3 plus
                            // the current row 2, while row 4 is gone. The partition metadata is
                            // copied from the incremental record.
                            result.Data =
                                new[]
                                {
                                    new PartitionData(
                                        owner,
                                        executionOptions,
                                        incrementalFeDataRecord.DataContainerId,
                                        incrementalFeDataRecord.ProviderAbbreviation,
                                        incrementalFeDataRecord.PartitionCode,
                                        incrementalFeDataRecord.OriginatingProvider,
                                        oldDataOutsideChanges.Concat(incrementalFeDataRecord.Data))
                                };

                            YieldedResultSet entireResultSet =
                                result;

                            // The merged set is already built, so the lazy value simply returns
                            // it. Rows are still produced only when the caller enumerates the
                            // data.
                            fetchFullYieldedDataSet = new Lazy<YieldedResultSet>(
                                delegate
                                {
                                    return entireResultSet;
                                });
                        }
                    }

                    // Only get messages when handled.
                    if (incomingMessagesSetTable != null && incomingMessagesSetTable.Any())
                    {
                        // A first-message date is recorded as the current time when the partition
                        // has none and messages were present in this run.
                        var trickleFirstMessageUtc =
                            tpt.DateTrickleFirstMessageUtc;

                        if (!trickleFirstMessageUtc.HasValue)
                        {
                            MemorizeTrickleDateFirstMessage(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                tpt,
                                DateTime.UtcNow);
                        }
                    }
                }
                else
                {
                    // The share of changed rows is too high for trickle loading, so the caller is
                    // asked for a complete copy.
                    usedCompleteCopyInsteadOfTrickleLoading =
                        true;

                    // The log passes the percentage, the names, the assumed row count and the
                    // message count to the translation, which makes the threshold decision
                    // visible.
                    DcEventLog trickleLoadingTookTooLong =
                        new(
                            owner,
                            executionOptions,
                            "itgendci208",
                            /* user message par5 */ StringifyFormat.FormatSafe(Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dci208_user_message_par5"), rowsChangedPercentage, fullQualifiedName, partitionCode, currentlyAssumedTableRows, incomingMessagesSetTable.Count),
                            dataContainer.Id,
                            table.Id,
                            partition.Id,
                            tpt.Id,
                            /* parameter */ tablePartitionId,
                            null);

                    RegisterEventLog(owner, executionOptions, sqlExecutionStep, trickleLoadingTookTooLong, false);

                    // Unlike the earlier fallbacks, maxIncomingMessageId is filled here from the
                    // messages when there are any. A complete copy then still reports the highest
                    // message id seen.
                    fastForwardNoWorkNeeded = false;
                    fetchFullYieldedDataSet = null;
                    if (incomingMessagesSetTable != null && incomingMessagesSetTable.Any())
                    {
                        maxIncomingMessageId = incomingMessagesSetTable.Max(bt => (long)bt.Id);
                    }
                    else
                    {
                        maxIncomingMessageId = null;
                    }
                }
            }

        }
        catch (Exception ex)
        {
            // Context is attached under fixed keys before rethrowing. The parameter values are
            // always added; the object values are added only when not null.
            ex.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-data-cache-refresh-trickle-table-partition-id", tablePartitionId);
            ex.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-data-cache-refresh-trickle-full-qualified-name", fullQualifiedName);
            ex.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-data-cache-refresh-trickle-partition-code", partitionCode);

            // The name from the object definition is added under the same key as the full
            // qualified name parameter above, so the value kept depends on AddOrKeepUntyped.
            if (objectDefinition != null)
            {
                ex.Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-data-cache-refresh-trickle-full-qualified-name", objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));
            }
            if (tbe != null)
            {
                ex.Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-data-cache-refresh-trickle-table", tbe.Label);
            }

            if (tpt != null)
            {
                ex.Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-data-cache-refresh-trickle-table-partition-version", tpt.Label);
            }

            if (currentlyActiveTablePartitionVersion != null)
            {
                ex.Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-data-cache-refresh-trickle-active-version", currentlyActiveTablePartitionVersion.Label);
            }

            // A bare throw keeps the original exception and stack trace, now with the context
            // entries added to its Data.
            throw;
        }
    }
}
