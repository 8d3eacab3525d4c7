/*
 * Refreshes one table partition of the cache by trickle loading, which means applying only the
 * rows named in unforwarded webhook messages instead of copying the whole table again. The method
 * runs in a fixed order: guard checks, then a fetch of the pending messages from the facts store,
 * then the checks that choose complete copy, then the no-change check and the change-percentage
 * check. After those it reads the currently active version's rows from the cache file or the facts
 * database, fetches fresh rows for the changed keys from the source provider, checks that both
 * sets of fields match, and merges the two sets. The outcome goes back through four out
 * parameters: whether complete copy must be used, whether there is nothing to do, the highest
 * message id handled, and a lazily returned result set. Both uses of factsProvider are made while
 * holding factsLock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;

namespace Draritix.Data.Providers.DataCache;

/// <summary>
/// Implements the ADO.NET provider for Smart Data Cache databases.
/// </summary>
public partial class DataCacheProvider : GenericServiceDataProvider
{
  /// <summary>
  /// Refreshes the partition using trickle loading.
  /// </summary>
  /// <remarks>
  /// Behind the scenes it boils down to:
  /// 
  /// - Retrieve the webhook messages not yet forwarded for the table and partition.
  /// 
  /// - Use the complete copy approach when trickle loading has not started yet, when the table partition version became active before the first message or when trickle loading was used for too long.
  /// 
  /// - If no messages found: no changes; nothing to be done. Exit.
  /// 
  /// - If the percentage of changed rows exceeds the limit percentage rows in the table, use the complete copy approach. It's cheaper.
  /// 
  /// - Fetch current facts of the table partition version.
  /// 
  /// - Fetch new data for the changed primary key values.
  /// 
  /// - Compare the fields; use the complete copy approach when the data source lacks defined fields.
  /// 
  /// - Combine the unchanged current rows with the new rows.
  /// </remarks>
  /// <param name="owner">Enclosing object having state.</param>
  /// <param name="executionOptions">SQL execution options.</param>
  /// <param name="manager">Data provider manager.</param>
  /// <param name="tablePartitionId">ID of the table partition to refresh.</param>
  /// <param name="fullQualifiedName">Full qualified name of the dynamic table to refresh.</param>
  /// <param name="partitionCode">Code of the partition for which the data should be refreshed.</param>
  /// <param name="dataSourceProvider">Provider to compare changes against. Typically the remote data provider.</param>
  /// <param name="objectDefinition">Table information.</param>
  /// <param name="tbe">Table to check.</param>
  /// <param name="tpt">Table partition to check.</param>
  /// <param name="maxIncomingMessageId">ID of the maximum incoming message ID, if any.</param>
  /// <param name="fetchFullYieldedDataSet">Fetch for a completely new version with the full set.</param>
  /// <param name="fastForwardNoWorkNeeded">Indicates the refresh task could be considered no work needed.</param>
  /// <param name="usedCompleteCopyInsteadOfTrickleLoading">Set when the complete copy approach is used instead of trickle loading.</param>
  /// <param name="currentlyActiveTablePartitionVersion">Currently opened table partition version.</param>
  /// <param name="sqlExecutionStep">Current execution step.</param>
  [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true)]
  private void RefreshTablePartitionTrickleLoading(
    GlobalState owner,
    ExecutionOptions executionOptions,
    IProviderManager manager,
    decimal tablePartitionId,
    string fullQualifiedName,
    string partitionCode,
    IDataProvider dataSourceProvider,
    ObjectDefinition objectDefinition,
    DcTable tbe,
    DcTablePartition tpt,
    DcTablePartitionVersion currentlyActiveTablePartitionVersion,
    SqlExecutionStep sqlExecutionStep,

    out long? maxIncomingMessageId,
    out Lazy<YieldedResultSet> fetchFullYieldedDataSet,
    out bool fastForwardNoWorkNeeded,
    out bool usedCompleteCopyInsteadOfTrickleLoading
  )
  {
    // Every exception raised inside this block, including the guard exceptions below, reaches the
    // catch at the end. The catch adds table and partition details to the exception and rethrows
    // it.
    try
    {
      // The license guard comes first, so an unlicensed installation stops before any message or
      // facts query is issued.
      if (!SoftLicenseValidation.AllowDraritixSqlDCTrickleLoader)
      {
        throw new DraritixLicenseException(
          owner,
          executionOptions,
          "itgenlic460",
          $@"{Translations.GetTranslationOfKey(owner, executionOptions, @"fenladex_sql_lic460_user_message_par1")}".FormatSafe(
            ProviderName
          ),
          hint: Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic460_hint")
        );
      }

      // The webhook topic is required because it is the value the message query below matches
      // against object_entity or subobject_entity. Without it, no message could be tied to this
      // table.
      if (string.IsNullOrEmpty(objectDefinition.WebhookTopic))
      {
        throw new ValidationException(
          owner,
          executionOptions,
          "itgendch122",
          $@"{Translations.GetTranslationOfKey(owner, executionOptions, @"fenladex_sql_dch122_user_message_par2")}".FormatSafe(
            objectDefinition.GetFullQualifiedName(
              owner,
              executionOptions,
              sqlExecutionStep
            ),
            DataContainerId
          )
        );
      }

      // An active version is needed later for its activation date, its row count, its id and its
      // storage flags. If it were null, the method would fail deep inside the merge, so it stops
      // here instead.
      if (currentlyActiveTablePartitionVersion == null)
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgendch232",
          $"Fail-safe on current active version failed on '{objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}' on data container ID '{DataContainerId}'. Trickle loading is not possible."
        );
      }

      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"Update using trickle loading: '{fullQualifiedName}' for partition '{partitionCode}'.",
        "itgendch953"
      );

      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"Get downloaded messages to trickle refresh table partition '{tpt.Label}'.",
        "itgendch954"
      );

      // Builds the message query. A message qualifies only if it is of type WEBHOOK, belongs to
      // this partition code, is not yet forwarded ('N') and names this table. It must also match
      // the topic group built below.
      QueryObject qo = new QueryObject();

      qo.AddFilter(owner, executionOptions, new DatabaseColumn(owner, executionOptions, @"type", @"string"), CompareOperator.Equal, "WEBHOOK");
      qo.AddFilter(owner, executionOptions, new DatabaseColumn(owner, executionOptions, @"appl_partition_c", @"string"), CompareOperator.Equal, partitionCode);
      qo.AddFilter(owner, executionOptions, new DatabaseColumn(owner, executionOptions, @"forwarded_flag", @"char"), CompareOperator.Equal, 'N');

      FilterGroup fgp = new FilterGroup(owner, executionOptions);

      fgp.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, @"table_full_qualified_name", @"string"), CompareOperator.Equal, fullQualifiedName);
      qo.AddFilterGroup(fgp);

      // The second entry of this group is added with LogicalOperator.Or, so a message matches when
      // either object_entity or subobject_entity equals the webhook topic.
      FilterGroup fgp2 = new FilterGroup(owner, executionOptions);

      // IMS.
      fgp2.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, @"object_entity", @"string"), CompareOperator.Equal, objectDefinition.WebhookTopic);

      // ARM
      fgp2.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, @"subobject_entity", @"string"), CompareOperator.Equal, objectDefinition.WebhookTopic, LogicalOperator.Or);
      qo.AddFilterGroup(fgp2);

      ActionResultStatus actionResult_incomingMessages;
      ResultSet resultSet_incomingMessages;

      // Calls to factsProvider are wrapped in factsLock here and again when the old data is read
      // from the database. Any other access to factsProvider should take the same lock.
      lock (factsLock)
      {
        (actionResult_incomingMessages, resultSet_incomingMessages, _) = 
          factsProvider.Fetch(
            owner, 
            executionOptions, 
            sqlExecutionStep, 
            GetFactsTableFieldCollection(
              owner, 
              executionOptions, 
              sqlExecutionStep,
              GetIncomingMessagesTableName()
            ), 
            qo
          );
      }

      // Adds one to the statistics counter for message fetches on every call, whichever branch is
      // chosen afterwards.
      AddOptimizeQueryStatisticsWhileWaiting(
        owner,
        executionOptions,
        sqlExecutionStep,
        "count-metadata-incoming-messages-refresh-table-partition-trickle-loading",
        1
      );

      // If the message fetch fails, the refresh stops before any decision is taken. This means a
      // failed read is never treated as "no changes".
      if (!actionResult_incomingMessages.IsSuccessState())
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgendch118",
          $"Could not fetch incoming messages for '{fullQualifiedName}'; status '{actionResult_incomingMessages}'."
        );
      }

      // The messages are turned into a list because the branches below read them several times,
      // through Any, Count, Select and Max.
      List<dynamic> lDynIncomingMessages =
        resultSet_incomingMessages
          .MapTo<dynamic>(
            owner,
            executionOptions,
            sqlExecutionStep
          )
          .ToList();

      // Trickle loading refresh begin gesture.

      if (tpt.DateTrickleFirstMessageUtc == null)
      {
        // Avoid subsequent runs.
        //
        usedCompleteCopyInsteadOfTrickleLoading = true;

        // First branch: no trickle start time is recorded for the partition yet. An event is
        // logged, complete copy is requested and the other out values are left empty.
        DcEventLog dcEventLog = new DcEventLog(
          owner,
          executionOptions,
          "itgendch384",
          $"{Translations.GetTranslationOfKey(owner, executionOptions, @"fenladex_sql_dch384_user_message_par2")}".FormatSafe(
            fullQualifiedName,
            partitionCode
          ),
          tpt.Table.DataContainer.Id,
          tpt.Table.Id,
          tpt.Partition.Id,
          tpt.Id,
          tablePartitionId
        );

        AddOptimizeQueryStatisticsWhileWaiting(
          owner,
          executionOptions,
          sqlExecutionStep,
          dcEventLog,
          false
        );

        fastForwardNoWorkNeeded = false;

        fetchFullYieldedDataSet = null;

        maxIncomingMessageId = null;
      }
      else if (tpt.DateTrickleFirstMessageUtc >= (currentlyActiveTablePartitionVersion.DateLastGotActiveUtc ?? DateTime.UtcNow))
      {
        // The trickle loading information stored at the beginning refers to a later timestamp then the
        // last time that this table partition was made active. 
        //
        // When this happens, fall back to the complete copy approach.
        //
        usedCompleteCopyInsteadOfTrickleLoading = true;

        DcEventLog dcEventLog = new DcEventLog(
          owner,
          executionOptions,
          "itgendch386",
          $"{Translations.GetTranslationOfKey(owner, executionOptions, @"fenladex_sql_dch386_user_message_par2")}".FormatSafe(
            fullQualifiedName,
            partitionCode
          ),
          tpt.Table.DataContainer.Id,
          tpt.Table.Id,
          tpt.Partition.Id,
          tablePartitionId,
          tpt.PtnId,
          DateTime.UtcNow,
          tpt.DateTrickleFirstMessageUtc.Value.ToString("yyyyMMddHHmmss"),
          currentlyActiveTablePartitionVersion.DateLastGotActiveUtc?.ToString("yyyyMMddHHmmss")
        );

        AddOptimizeQueryStatisticsWhileWaiting(
          owner,
          executionOptions,
          sqlExecutionStep,
          dcEventLog,
          false
        );

        fastForwardNoWorkNeeded = false;

        fetchFullYieldedDataSet = null;

        maxIncomingMessageId = null;
      }
      else if (tpt.DateTrickleFirstMessageUtc <= (tpt.DateTrickleApproachActivatedLastUtc ?? DateTime.UtcNow ))
      {
        // The trickle loading approach was used for too long.
        //
        // We will have to start all over.
        //
        usedCompleteCopyInsteadOfTrickleLoading = true;

        // Passes null as the start time, so the partition's trickle start is reset before complete
        // copy is requested.
        UpdateTablePartitionOnTrickleLoadingApproachStart(
          owner,
          executionOptions,
          sqlExecutionStep,
          tpt,
          null
        );

        DcEventLog dcEventLog = new DcEventLog(
          owner,
          executionOptions,
          "itgendch385",
          $"{Translations.GetTranslationOfKey(owner, executionOptions, @"fenladex_sql_dch385_user_message_par4")}".FormatSafe(
            tpt.DateTrickleFirstMessageUtc,
            tpt.DateTrickleApproachActivatedLastUtc,
            fullQualifiedName,
            partitionCode
          ),
          tpt.Table.DataContainer.Id,
          tpt.Table.Id,
          tablePartitionId,
          tpt.Id,
          tpt.PtnId,
          DateTime.UtcNow,
          tpt.DateTrickleFirstMessageUtc?.ToString("yyyyMMddHHmmss"),
          tpt.DateTrickleApproachActivatedLastUtc?.ToString("yyyyMMddHHmmss")
        );

        AddOptimizeQueryStatisticsWhileWaiting(
          owner,
          executionOptions,
          sqlExecutionStep,
          dcEventLog,
          false
        );

        fastForwardNoWorkNeeded = false;

        fetchFullYieldedDataSet = null;

        maxIncomingMessageId = null;
      }
      else if (!lDynIncomingMessages.Any())
      {
        // Avoid subsequent runs with no changes.
        //
        usedCompleteCopyInsteadOfTrickleLoading = false;

        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"No changes for table '{fullQualifiedName}' in partition '{partitionCode}'. No need to change the facts database by creating a new version.",
          "itgendch958"
        );

        // Here there are no pending messages: the caller is told there is no work, and the lazy
        // result set is empty. The maximum message id stays null because no message was read.
        fastForwardNoWorkNeeded = true;

        maxIncomingMessageId = null;

        fetchFullYieldedDataSet = new Lazy<YieldedResultSet>(
          () =>
          {
            return
              new YieldedResultSet(
                owner,
                executionOptions,
                manager
              );
          }
        );
      }
      else
      {
        // 1. Compute what to do.

        if (lDynIncomingMessages.Any())
        {
          lDynIncomingMessages
            .GroupBy(
              r => r.table_full_qualified_name
            )
            .Sum(
              r => r.Count()
            );
        }

        // Determine the primary key column name.
        //
        String keyColumnName = objectDefinition.WebhookKeyField;
        // The key column comes from the webhook key field when one is set, and otherwise from the
        // primary key field. Each message payload is read under this name.
        if (string.IsNullOrEmpty(keyColumnName))
        {
          keyColumnName = objectDefinition.PrimaryKeyField;
        }

        if (string.IsNullOrEmpty(keyColumnName))
        {
          throw new DraritixSystemException(
            owner,
            executionOptions,
            "itgendch500",
            $"Primary key column name of '{objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}' can not be determined."
          );
        }

        // The key must also exist among the table's defined fields. Its definition supplies the
        // data type and is the column used in the source filter.
        DatabaseColumn dcPrimaryKey =
          objectDefinition
            .GetFields(
              owner,
              executionOptions,
              sqlExecutionStep
            )
            .GetDatabaseColumnDefinitionByColumnNameSafe(
              owner,
              executionOptions,
              keyColumnName,
              true
            );

        if (dcPrimaryKey == null)
        {
          throw new DraritixSystemException(
            owner,
            executionOptions,
            "itgendch138",
            $"The primary key column definition of '{keyColumnName}' of the table '{objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}' on data container ID '{DataContainerId}' could not be found."
          );
        }

        // The .NET type of the key decides below whether payload values are turned into Guid
        // values before they are compared.
        Type tyPrimaryKey =
          DotnetDataType
            .GetType(
              owner,
              executionOptions,
              dcPrimaryKey.DotnetDataType,
              true
            );

        string sBaseTopic = objectDefinition.WebhookTopic;
        string sFactsTableName = tbe.FactsTableName;

        // Number of unique primary key values changing is divided by the number of rows to decide for shortcut.
        //
        long lRows = currentlyActiveTablePartitionVersion.NumberOfRows ?? 0;
        decimal dPercentageUpdated = lRows == 0 ? 100.0M : (((decimal) lDynIncomingMessages.Count)*100M / lRows);

        // Trickle loading goes on only when the percentage is strictly below the limit. At or
        // above the limit, the final else requests complete copy instead.
        if (dPercentageUpdated < GetTrickleLoadingPercentageRowsToRefreshBeforeUsingCompleteCopy())
        {
          // This collects the keys of all messages, whatever action each message carries. Every
          // row whose key is in this set is removed from the old data further down.
          object[] arDistinctPrimaryKeys = lDynIncomingMessages
            .Select(
              r => tyPrimaryKey == typeof(Guid)
                  ? new Guid(r.payload[keyColumnName].Value)
                  : r.payload[keyColumnName].Value
            )
            .Distinct()
            .ToArray();

          // This collects only the keys whose message has a payload. Only these keys are fetched
          // again from the source. A key that appears only in messages without a payload is
          // therefore removed and not put back.
          object[] arDistinctPrimaryKeysOfCreatesOrUpdates =

            // Where its payload has been stored irrespective of the action.
            //
            lDynIncomingMessages
              .Where( r => r.payload.Exists)
              .Select(
                r => tyPrimaryKey == typeof(Guid)
                  ? new Guid(r.payload[keyColumnName].Value)
                  : r.payload[keyColumnName].Value
              )
              .Distinct()
              .ToArray();

          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Found {arDistinctPrimaryKeys.Length:N0} distinct primary key values in {lDynIncomingMessages.Count:N0} messages regarding '{fullQualifiedName}'. {arDistinctPrimaryKeysOfCreatesOrUpdates.Length:N0} primary key values concern rows still present. Source column for primary key is '{keyColumnName}'. Change percentage: {dPercentageUpdated:N2}%.",
            "itgendch959"
          );

          // Messages whose id is not a boxed long count as 0. For example, ids 17 and 42 give 42.
          maxIncomingMessageId =
            lDynIncomingMessages
              .Select(
                r => r.id as long? ?? 0
              )
              .Max();
          if (!arDistinctPrimaryKeys.Any())
          {
            // Avoid subsequent runs with no changes.
            //
            usedCompleteCopyInsteadOfTrickleLoading = false;

            fastForwardNoWorkNeeded = true;

            fetchFullYieldedDataSet = new Lazy<YieldedResultSet>(
              () =>
              {
                return
                      new YieldedResultSet(
                        owner,
                        executionOptions,
                        manager
                      );
              }
            );

            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"No changes for table '{fullQualifiedName}'. No need to change the facts database by creating a new version.",
              "itgendch960"
            );
          }
          else
          {
            // 2. Retrieve current data.
            //
            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"Retrieve currently replicated facts for table '{fullQualifiedName}', excluding the rows which have been updated.",
              "itgendch961"
            );

            // From this point the partition is really rebuilt, so the caller must not treat the
            // refresh as having nothing to do.
            fastForwardNoWorkNeeded = false;

            QueryObject qoOldData = new QueryObject();

            // This version-id filter is used only on the database path. The cache path reads the
            // whole persisted file of the active version.
            qoOldData.AddFilter(owner, executionOptions, new DatabaseColumn(owner, executionOptions, GetTablePartitionVersionIdColumnName(), "decimal"), CompareOperator.Equal, currentlyActiveTablePartitionVersion.Id);
            
            (ActionResultStatus cacheActionResult, YieldedResultSet yrsCurrentData) fetchedCache;

            // The cache copy is preferred when caching is on and the version is stored there. The
            // database is the next choice. A version in neither place cannot be merged, so the
            // method throws.
            if (UseCache() && currentlyActiveTablePartitionVersion.StoredInCacheFlag == 'Y')
            {
              ResultSet resultSet2 = ReadPersistedDataCachePartitionFile(
                owner,
                executionOptions,
                sqlExecutionStep,
                currentlyActiveTablePartitionVersion,
                currentlyActiveTablePartitionVersion.DataFileNamePath,
                null, // Don't unobfuscate.
                currentlyActiveTablePartitionVersion.CompressedInCacheFlag == 'Y',
                currentlyActiveTablePartitionVersion.EncryptedInCacheFlag == 'Y'
              );

              // The cache path records Success directly. Only the database path can give the
              // status check below a failing result.
              fetchedCache =
                (ActionResultStatus.Success,
                  resultSet2.ToYieldedResultSet(
                    owner,
                    executionOptions,
                    null,
                    null
                  )
                );
            }
            else if (UseDbAccess() && currentlyActiveTablePartitionVersion.StoredInDatabaseFlag == 'Y')
            {
              lock (factsLock)
              {
                (ActionResultStatus actionResult, YieldedResultSet yrsCurrentData2) =
                  factsProvider.FetchYieldUnfiltered(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    GetFactsTableFieldCollection(
                      owner,
                      executionOptions,
                      sqlExecutionStep,
                      sFactsTableName
                    ),
                    qoOldData
                  );

                fetchedCache = (actionResult, yrsCurrentData2);
              }
            }
            else
            {
              throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgendch640",
                $"The table partition version '{currentlyActiveTablePartitionVersion.Label}' must be stored in at least one of database or cache and made available for use."
              );
            }

            AddOptimizeQueryStatisticsWhileWaiting(
              owner,
              executionOptions,
              sqlExecutionStep,
              "count-refresh-table-partition-trickle-loading-fetch-facts",
              1
            );

            if (!fetchedCache.cacheActionResult.IsSuccessState())
            {
              throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgendch120",
                $"Could not read old data for table '{fullQualifiedName}'; status '{fetchedCache.cacheActionResult}'."
              );
            }

            // The source provider may name another table to read trickle rows from. When it
            // returns null or an empty name, the table's own full name is used.
            string sDeviatedTableName =
              dataSourceProvider
                .GetDeviatingTableForTrickleLoading(
                  owner,
                  executionOptions,
                  fullQualifiedName
                );

            if (!string.IsNullOrEmpty(sDeviatedTableName))
            {
              DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Retrieve current values from source for {arDistinctPrimaryKeysOfCreatesOrUpdates.Length:N0} recently updated rows of '{fullQualifiedName}' with deviating table name '{sDeviatedTableName}'.",
                "itgendch962"
              );
            }
            else
            {
              DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Retrieve current values from source for {arDistinctPrimaryKeysOfCreatesOrUpdates.Length:N0} recently updated rows of '{fullQualifiedName}'.",
                "itgendch963"
              );

              sDeviatedTableName = fullQualifiedName;
            }

            QueryObject qoNewDataFilter = new QueryObject();

            // When at least one changed key has a payload, the source filter is an In list of
            // exactly those keys.
            if (arDistinctPrimaryKeysOfCreatesOrUpdates.Any())
            {
              qoNewDataFilter.AddFilter(owner, executionOptions, dcPrimaryKey, CompareOperator.In, arDistinctPrimaryKeysOfCreatesOrUpdates);
            }
            else
            {
              // When no changed key has a payload, the filter is built from the first changed key
              // alone, with both an Equal and a Less condition on it.
              object refererValue = arDistinctPrimaryKeys.First();

              qoNewDataFilter.AddFilter(owner, executionOptions, dcPrimaryKey, CompareOperator.Equal, refererValue);
              qoNewDataFilter.AddFilter(owner, executionOptions, dcPrimaryKey, CompareOperator.Less, refererValue);
            }

            (ActionResultStatus actionResult_newData, YieldedResultSet yrsCurrentData_newData) =
              ((IDmlProvider)dataSourceProvider).FetchYieldUnfiltered(
                owner,
                new ExecutionOptions(executionOptions, "RefreshTablePartitionTrickleLoading")
                {
                  Partitions = new string[] { partitionCode },

                  RetrieveFromDiskCache = false,
                  RetrieveFromHttpMemoryCache = false,
                  StoreInDiskCache = false,
                  StoreInHttpMemoryCache = false
                },
                sqlExecutionStep,
                new DynamicEntityFieldCollection(
                          sDeviatedTableName,
                          null,
                          null,
                          null,
                          null

                        ),
                qoNewDataFilter
              );

            if (!actionResult_newData.IsSuccessState())
            {
              throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgendch117",
                $"Could not read incremental data for table '{fullQualifiedName}'; status '{actionResult_newData}'."
              );
            }

            // Verify the fields of the new data structure are matching the field of the new data.
            //
            HashSet<string> lDefinedFieldNames = new HashSet<string>(
              objectDefinition.GetFields(
                owner,
                executionOptions,
                sqlExecutionStep
              ).Select( f => f.ColumnName ),
              SqlUtility.ColumnNameComparer
            );

            string[] missingFields =

              yrsCurrentData_newData.Fields
                .Select( f => f.ColumnName)
                .Where( f => !lDefinedFieldNames.Contains(f))
                .ToArray();

            if (missingFields.Any())
            {
              string sMissingFields = missingFields.JoinNull( ", ");

              throw new DraritixSqlException(
                owner,
                executionOptions,
                "itgendch655",
                $@"{Translations.GetTranslationOfKey(owner, executionOptions, @"fenladex_sql_dch655_user_message_par4")}".FormatSafe(
                  missingFields.Length,
                  fullQualifiedName,
                  partitionCode,
                  sMissingFields
                ),
                $@"{Translations.GetTranslationOfKey(owner, executionOptions, @"fenladex_sql_dch655_hint_par3")}".FormatSafe(
                  fullQualifiedName,
                  tbe.FactsTableName,
                  tbe.HistoryTableName
                ),
                fieldOrTableName: fullQualifiedName
              );
            }

            // Make sure used to retrieve new data is free of not-defined columns.
            //
            HashSet<string> lFieldsInDataSource = new HashSet<string>(
              yrsCurrentData_newData
                .Fields
                .Select( f => f.ColumnName ),
              SqlUtility.ColumnNameComparer
            );

            string[] definedFieldsNotInDataSource =

              objectDefinition
                .GetFields(
                  owner,
                  executionOptions,
                  sqlExecutionStep
                )
                .Select( f => f.ColumnName)
                .Where( f => !lFieldsInDataSource.Contains(f))
                .ToArray();

            if (definedFieldsNotInDataSource.Any())
            {
              // The data source can't provide all defined fields; use the complete copy approach.
              //
              string sFieldsNotInDataSource = definedFieldsNotInDataSource.JoinNull( ", ");

              // Unlike the earlier fallbacks, this branch does not leave the complete copy to the
              // caller. It clears both stored definition hashes and runs
              // CompleteCopyTablePartition itself, and it still returns
              // usedCompleteCopyInsteadOfTrickleLoading as true.
              usedCompleteCopyInsteadOfTrickleLoading = true;

              DcEventLog dcEventLog = new DcEventLog(
                owner,
                executionOptions,
                "itgendch656",
                @$"{Translations.GetTranslationOfKey(owner, executionOptions, @"fenladex_sql_dch656_user_message_par4")}".FormatSafe(
                  definedFieldsNotInDataSource.Length,
                  fullQualifiedName,
                  partitionCode,
                  sFieldsNotInDataSource
                )
                ,
                tpt.Table.DataContainer.Id,
                tpt.Table.Id,
                tpt.Partition.Id,
                tpt.Id,
                tablePartitionId
              );

              AddOptimizeQueryStatisticsWhileWaiting(
                owner,
                executionOptions,
                sqlExecutionStep,
                dcEventLog,
                false
              );

              fastForwardNoWorkNeeded = false;

              fetchFullYieldedDataSet = null;

              maxIncomingMessageId = null;

              tbe.TableDefinitionMd5 = null;
              tbe.HistoryTableDefinitionMd5 = null;

              DatabaseColumnDefinitionCollection listMetaDataColumns = objectDefinition.GetFields(
                owner,
                executionOptions,
                sqlExecutionStep
              );

              // Builds the column-name mapping for all defined fields, with names limited to 30
              // characters. CompleteCopyRetrievalFields and CompleteCopyTablePartition both
              // receive this mapping.
              ObfuscatedNames mddcColumns = ObfuscateColumns(
                owner,
                executionOptions,
                sqlExecutionStep,
                listMetaDataColumns,
                $"columns-partition-{objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}",
                30, // Limit to 30 characters.
                "d"
              );

              EntityFieldCollection listMetaDataColumnsToCopy = CompleteCopyRetrievalFields(
                owner,
                executionOptions,
                sqlExecutionStep,
                tbe,
                listMetaDataColumns.Select(c => mddcColumns.GetObfuscatedColumn(owner, executionOptions, c))
              );

              YieldedResultSet yrsToCopyData = null;

              CompleteCopyTablePartition(
                owner,
                executionOptions,
                sqlExecutionStep,
                tbe,
                listMetaDataColumnsToCopy,
                yrsToCopyData,
                mddcColumns
              );
            }
            else
            {
              // All columns are available in the incremental data. Continue trickle loading.
              //
              ObfuscatedNames mddcMetadataColumns =
                ObfuscateColumns(
                  owner,
                  executionOptions,
                  sqlExecutionStep,
                  objectDefinition.GetFields(
                    owner,
                    executionOptions,
                    sqlExecutionStep
                  ),
                  $"columns-old-{objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}",
                  30, // Limit to 30 characters.
                  "d"
                );

              usedCompleteCopyInsteadOfTrickleLoading = false;

              // 2. Create combined results.
              //
              YieldedResultSet yrsYieldedCurrentData = MapObfuscatedToUnobfuscated(
                owner,
                executionOptions,
                sqlExecutionStep,

                fetchedCache.yrsCurrentData,
                yrsCurrentData_newData,

                mddcMetadataColumns,
                fullQualifiedName
              );

              // The merged result takes its fields from the new data. The new rows, and the old
              // rows taken from the mapped result, are expected to follow this field order.
              DatabaseColumnDefinitionCollection dcdcEntityFieldCollection = yrsCurrentData_newData.Fields;

              DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Combine old and incremental data into the new result with {dcdcEntityFieldCollection.Count:N0} fields.",
                "itgendch965"
              );

              // The old result must hold exactly one partition. With none, the method throws "Old
              // data missing"; with more than one, SingleOrDefault itself throws.
              PartitionData pdCurrent = yrsYieldedCurrentData.Data.SingleOrDefault();
              if (pdCurrent == null)
              {
                throw new DraritixSystemException(
                  owner,
                  executionOptions,
                  "itgendch231",
                  "Old data missing."
                );
              }

              // The new data is searched for the refreshed partition code. When it is missing, the
              // exception hint lists the partition codes that did come back.
              PartitionData pdNew = yrsCurrentData_newData.Data.SingleOrDefault( d => d.PartitionCode == partitionCode);
              if (pdNew == null)
              {
                string sAvailablePartitions = string.Join( ", ", yrsCurrentData_newData.Data.Select( d => d.PartitionCode ) );

                throw new DraritixSystemException(
                  owner,
                  executionOptions,
                  "itgendch226",
                  "Incremental data missing for partition '" + partitionCode + "'.",
                  "Data is available for the partitions: " + sAvailablePartitions + "."
                );
              }

              // The wrapped sequence replaces pdNew.Data before the concatenation below, so the
              // merged result reads the wrapped rows.
              IEnumerable<ISparseArray> cachedPdNew = new CachedFullEnumerable<ISparseArray>(
                owner,
                executionOptions,
                pdNew.Data
              );

              pdNew.Data = cachedPdNew;

              // The changed keys go into a set that uses SqlUtility.ValueComparer. Because Guid
              // keys were converted earlier, they enter the set as Guid values and not as text.
              HashSet<object> lSetDistinctPrimaryKeysChanged = new HashSet<object>(SqlUtility.ValueComparer);

              foreach (object oPk in arDistinctPrimaryKeys)
              {
                lSetDistinctPrimaryKeysChanged.Add(oPk);
              }

              // The key column is looked up by name in the mapped old fields. A missing column
              // gives -1, and the method throws.
              int? iPositionColumnKey = yrsYieldedCurrentData
                .Fields
                .FirstOrDefault( f => f.ColumnName.Equals( keyColumnName, SqlUtility.ColumnNameComparison ))?.Position
                ?? -1;

              if (iPositionColumnKey < 0)
              {
                throw new DraritixSystemException(
                  owner,
                  executionOptions,
                  "itgendch260",
                  $@"Can't retrieve primary key field position in the old data."
                );
              }

              // This filter is lazy. Old rows are checked against the changed-key set only when
              // the combined result is enumerated. A row is kept only if its key value is not in
              // the set.
              IEnumerable<ISparseArray> matchedPdCurrent =
                pdCurrent
                      .Data
                      .Where(
                        r => !lSetDistinctPrimaryKeysChanged.Contains(r[iPositionColumnKey.Value])
                      );

              // The combined result has one partition that takes its identity from the new data.
              // It holds the unchanged old rows first and the fresh rows after them. For example,
              // old keys 1, 2 and 3 with changed keys {2, 4} give the order 1, 3, 2, 4.
              YieldedResultSet yrsCombined = new YieldedResultSet(
                owner,
                executionOptions,
                manager,
                yrsYieldedCurrentData.PageSize,
                yrsYieldedCurrentData.MaximumNumberOfParallelPartitions
              );

              yrsCombined.Fields = dcdcEntityFieldCollection;
              yrsCombined.Data = new PartitionData[]
              {
                new PartitionData(
                  owner,
                  executionOptions,

                  pdNew.DataContainerId,

                  pdNew.ProviderAbbreviation,

                  pdNew.PartitionCode,
                  pdNew.OriginatingProvider,

                  matchedPdCurrent.Concat( pdNew.Data )
                )
              };

              // The Lazy only returns the set that is already assembled. The rows themselves are
              // read only when the caller enumerates it.
              fetchFullYieldedDataSet = new Lazy<YieldedResultSet>(
                () =>
                {
                  return yrsCombined;
                }
              );
            }
          }

          if (lDynIncomingMessages != null && lDynIncomingMessages.Any())
          {
            // At least one messsage was processed.

            if (!tpt.DateTrickleFirstMessageUtc.HasValue)
            {
              // No information on trickle loading yet.
              //
              UpdateTablePartitionOnTrickleLoadingApproachStart(
                owner,
                executionOptions,
                sqlExecutionStep,
                tpt,
                DateTime.UtcNow
              );
            }
          }
        }
        else
        {
          // Avoid subsequent runs with no changes.
          //
          usedCompleteCopyInsteadOfTrickleLoading = true;

          DcEventLog dcEventLog = new DcEventLog(
            owner,
            executionOptions,
            "itgendci208",
            @$"{Translations.GetTranslationOfKey(owner, executionOptions, @"fenladex_sql_dci208_user_message_par5")}".FormatSafe(
              dPercentageUpdated,
              fullQualifiedName,
              partitionCode,
              lRows,
              lDynIncomingMessages.Count
            )
            ,
            tpt.Table.DataContainer.Id,
            tpt.Table.Id,
            tpt.Partition.Id,
            tpt.Id,
            tablePartitionId
          );

          AddOptimizeQueryStatisticsWhileWaiting(
            owner,
            executionOptions,
            sqlExecutionStep,
            dcEventLog,
            false
          );

          fastForwardNoWorkNeeded = false;

          fetchFullYieldedDataSet = null;

          if (lDynIncomingMessages != null && lDynIncomingMessages.Any())
          {
            maxIncomingMessageId =
              lDynIncomingMessages
                    .Max(
                      r => r.id
                    );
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
      // Put information related to the dynamic table to enable better diagnostics.
      //
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-refresh-trickle-table-partition-id", tablePartitionId);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-refresh-trickle-full-qualified-name", fullQualifiedName);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-refresh-trickle-partition-code", partitionCode);

      if (objectDefinition != null)
      {
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-refresh-trickle-full-qualified-name", objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));
      }
      if (tbe != null)
      {
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-refresh-trickle-table", tbe.Label);
      }
      if (tpt != null)
      {
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-refresh-trickle-table-partition-version", tpt.Label);
      }
      if (currentlyActiveTablePartitionVersion != null)
      {
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-cache-refresh-trickle-active-version", currentlyActiveTablePartitionVersion.Label);
      }

      // A bare throw rethrows the same exception object, so the original stack trace and the data
      // added here are kept.
      throw;
    }
  }
}
