/*
 * Turns one batch of replicator messages into rows of the repository's incoming-message queue and
 * bulk-inserts them. When LoadMyMessages is set, it then stores a flat copy of the batch in a
 * second table. For the queue, the method declares a 30-column layout and caches each column's
 * position by name. It then walks the messages grouped by provider and data container, then by
 * application partition, then by object/sub-object pair. For each group it finds the replicated
 * tables that follow the webhook topic and decides whether the rows are stored as forwarded ('Y')
 * or pending ('N'). Rows are only buffered in result sets during that walk. Audit completion and
 * InsertBulk run after the summary events, so a failure in any group stops the batch before
 * anything is written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;

namespace Draritix.Data.Providers.DataCache;

/// <summary>
///     An instance of <see cref="DataCacheProvider" /> implementing support for generic data providers.
/// </summary>
public partial class DataCacheProvider
  : GenericServiceDataProvider
{
  /// <summary>
  /// Records one batch of incoming change notifications in the repository's incoming message table.
  /// Each message is matched to the replicated tables that follow its webhook topic and gets one
  /// row per matched table. Messages with no replicated target are stored already marked as
  /// forwarded. When LoadMyMessages is set, one unexpanded copy of every message is also stored in
  /// the table named by myIncomingMessageTableName. Summary events are written to the event log for
  /// every non-empty batch.
  /// </summary>
  private void RegisterDataReplicatorMessages(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    SparseArrayPool sparseArrayPool,
    int batchNumber,
    List<DataReplicatorMessage> messages
  )
  {
    // A null list and an empty list both return before any trace, database lookup or event log
    // entry. Nothing at all is recorded for them, not even the summary events written at the end
    // for every other batch.
    if (messages == null)
    {
      return;
    }

    if (!messages.Any())
    {
      return;
    }

    // N0 formats with the current culture's group separator. For example, 1234 messages are traced
    // as "1,234" under an English culture.
    DraritixTrace.WriteLine(
      owner,
      executionOptions,
      $"Batch #{batchNumber}: Register {messages.Count:N0} messages.",
      "itgendci049"
    );

    // The same backing provider is used for audit completion and for both bulk inserts further
    // down, so every write of this method goes to this one database.
    AnsiSqlProviderBase ansiSqlProvider = LookupBackingDatabaseProvider(
      owner,
      executionOptions,
      sqlExecutionStep
    );

    DraritixTrace.WriteLine(
      owner,
      executionOptions,
      $"Batch #{batchNumber}: Load incoming messages for trickle loading.",
      "itgendci050"
    );

    // This is the start of the whole method. The event logged after the first bulk insert carries
    // this time, while its elapsed time covers only the insert itself.
    var startDateTimeUts = DateTime.UtcNow;

    // A shared counter for the queue layout. Each Add below takes its current value and then
    // increments it, so action gets position 0 and date_forwarded, the thirtieth column, gets 29.
    int position = 0;

    // The collection is bound to the table named by GetIncomingMessagesTableName. It is later
    // passed to InsertBulk as the target description, so its columns must match the cells the row
    // loop fills.
    var incomingMessageFields = CreateEntityFieldCollection(
      owner,
      executionOptions,
      sqlExecutionStep,
      GetIncomingMessagesTableName()
    );

    // Positions are assigned in the order of these calls, from 0 upward. The name lookups below
    // depend on these exact column names, not on their order.
    incomingMessageFields.Add(
      owner,
      executionOptions,
      new DatabaseColumn(
        owner,
        executionOptions,
        position++,
        "action",
        "char", null
      )
    );

    incomingMessageFields.Add(
      owner,
      executionOptions,
      new DatabaseColumn(
        owner,
        executionOptions,
        position++,
        "appl_client_id",
        "string", null
      )
    );

    incomingMessageFields.Add(
      owner,
      executionOptions,
      new DatabaseColumn(
        owner,
        executionOptions,
        position++,
        "appl_partition_c",
        "string", null
      )
    );

    incomingMessageFields.Add(
      owner,
      executionOptions,
      new DatabaseColumn(
        owner,
        executionOptions,
        position++,
        "data_container_id",
        "string", null
      )
    );

    // This column is filled from message.DateCreatedUtc in the row loop, not from a message field
    // of the same name.
    incomingMessageFields.Add(
      owner,
      executionOptions,
      new DatabaseColumn(
        owner,
        executionOptions,
        position++,
        "date_downloaded",
        "datetime", null
      )
    );

    incomingMessageFields.Add(
      owner,
      executionOptions,
      new DatabaseColumn(
        owner,
        executionOptions,
        position++,
        "date_occurred",
        "datetime", null
      )
    );

    incomingMessageFields.Add(
      owner,
      executionOptions,
      new DatabaseColumn(
        owner,
        executionOptions,
        position++,
        "date_received",
        "datetime", null
      )
    );

    incomingMessageFields.Add(
      owner,
      executionOptions,
      new DatabaseColumn(
        owner,
        executionOptions,
        position++,
        "description",
        "string", null
      )
    );

    // This column holds the per-group 'Y' or 'N' decided in the loop. The char type matches the
    // char values written there.
    incomingMessageFields.Add(
      owner,
      executionOptions,
      new DatabaseColumn(
        owner,
        executionOptions,
        position++,
        "forwarded_flag",
        "char", null
      )
    );

    incomingMessageFields.Add(
      owner,
      executionOptions,
      new DatabaseColumn(
        owner,
        executionOptions,
        position++,
        "draretro",
        "string", null
      )
    );

    incomingMessageFields.Add(
      owner,
      executionOptions,
      new DatabaseColumn(
        owner,
        executionOptions,
        position++,
        "ip_address_external_sender",
        "string", null
      )
    );

    incomingMessageFields.Add(
      owner,
      executionOptions,
      new DatabaseColumn(
        owner,
        executionOptions,
        position++,
        "iuid",
        "string", null
      )
    );

    incomingMessageFields.Add(
      owner,
      executionOptions,
      new DatabaseColumn(
        owner,
        executionOptions,
        position++,
        "license_contract_code",
        "string", null
      )
    );

    incomingMessageFields.Add(
      owner,
      executionOptions,
      new DatabaseColumn(
        owner,
        executionOptions,
        position++,
        "message_key",
        "string", null
      )
    );

    incomingMessageFields.Add(
      owner,
      executionOptions,
      new DatabaseColumn(
        owner,
        executionOptions,
        position++,
        "object_entity",
        "string", null
      )
    );

    incomingMessageFields.Add(
      owner,
      executionOptions,
      new DatabaseColumn(
        owner,
        executionOptions,
        position++,
        "object_key",
        "string", null
      )
    );

    incomingMessageFields.Add(
      owner,
      executionOptions,
      new DatabaseColumn(
        owner,
        executionOptions,
        position++,
        "object_url",
        "string", null
      )
    );

    incomingMessageFields.Add(
      owner,
      executionOptions,
      new DatabaseColumn(
        owner,
        executionOptions,
        position++,
        "provider_name",
        "string", null
      )
    );

    incomingMessageFields.Add(
      owner,
      executionOptions,
      new DatabaseColumn(
        owner,
        executionOptions,
        position++,
        "receiving_url",
        "string", null
      )
    );

    incomingMessageFields.Add(
      owner,
      executionOptions,
      new DatabaseColumn(
        owner,
        executionOptions,
        position++,
        "session_id",
        "string", null
      )
    );

    incomingMessageFields.Add(
      owner,
      executionOptions,
      new DatabaseColumn(
        owner,
        executionOptions,
        position++,
        "subobject_entity",
        "string", null
      )
    );

    incomingMessageFields.Add(
      owner,
      executionOptions,
      new DatabaseColumn(
        owner,
        executionOptions,
        position++,
        "subobject_key",
        "string", null
      )
    );

    incomingMessageFields.Add(
      owner,
      executionOptions,
      new DatabaseColumn(
        owner,
        executionOptions,
        position++,
        "text_payload",
        "string", null
      )
    );

    incomingMessageFields.Add(
      owner,
      executionOptions,
      new DatabaseColumn(
        owner,
        executionOptions,
        position++,
        "type",
        "string", null
      )
    );

    incomingMessageFields.Add(
      owner,
      executionOptions,
      new DatabaseColumn(
        owner,
        executionOptions,
        position++,
        "verb",
        "string", null
      )
    );

    // This is the only decimal column of the layout. The row loop fills it from message.Id.
    incomingMessageFields.Add(
      owner,
      executionOptions,
      new DatabaseColumn(
        owner,
        executionOptions,
        position++,
        "cs_ref_key",
        "decimal", null
      )
    );

    incomingMessageFields.Add(
      owner,
      executionOptions,
      new DatabaseColumn(
        owner,
        executionOptions,
        position++,
        "cs_message_key",
        "string", null
      )
    );

    incomingMessageFields.Add(
      owner,
      executionOptions,
      new DatabaseColumn(
        owner,
        executionOptions,
        position++,
        "date_occurred_server_local",
        "datetime", null
      )
    );

    // Holds the fully qualified name of the replicated table a row was expanded for, or null when
    // the message matched no replicated table.
    incomingMessageFields.Add(
      owner,
      executionOptions,
      new DatabaseColumn(
        owner,
        executionOptions,
        position++,
        "table_full_qualified_name",
        "string", null
      )
    );

    // Gets the batch timestamp on 'Y' rows and stays null on 'N' rows. Only the main queue has
    // this column and table_full_qualified_name.
    incomingMessageFields.Add(
      owner,
      executionOptions,
      new DatabaseColumn(
        owner,
        executionOptions,
        position++,
        "date_forwarded",
        "datetime", null
      )
    );

    // Runs once the column list is complete, so it sees every column added above.
    EnsureMetadataColumns(
      owner,
      executionOptions,
      sqlExecutionStep,
      incomingMessageFields
    );

    // The position variables below are resolved against this collection, the same one the result
    // set uses.
    DatabaseColumnDefinitionCollection columns
      = new(
        owner,
        executionOptions,
        incomingMessageFields.GetDatabaseColumnList()
      );

    // Each lookup runs once per batch, and its position is reused for every row of every group.
    // Renaming a column in the Add calls above requires the same name here, and again in the copy
    // section further down, where names are looked up per row.
    int positionAction = columns.GetPositionByColumnNameSafe(
      owner,
      executionOptions,
      "action"
    );

    int positionApplClientId = columns.GetPositionByColumnNameSafe(
      owner,
      executionOptions,
      "appl_client_id"
    );

    int positionApplPartitionC = columns.GetPositionByColumnNameSafe(
      owner,
      executionOptions,
      "appl_partition_c"
    );

    int positionDataContainerId = columns.GetPositionByColumnNameSafe(
      owner,
      executionOptions,
      "data_container_id"
    );

    // This position belongs to the date_downloaded column. The row loop writes
    // message.DateCreatedUtc into it.
    int positionDateCreatedUtc = columns.GetPositionByColumnNameSafe(
      owner,
      executionOptions,
      "date_downloaded"
    );

    int positionDateOccurredUtc = columns.GetPositionByColumnNameSafe(
      owner,
      executionOptions,
      "date_occurred"
    );

    int positionDateReceivedUtc = columns.GetPositionByColumnNameSafe(
      owner,
      executionOptions,
      "date_received"
    );

    int positionDescription = columns.GetPositionByColumnNameSafe(
      owner,
      executionOptions,
      "description"
    );

    int positionForwardedFlag = columns.GetPositionByColumnNameSafe(
      owner,
      executionOptions,
      "forwarded_flag"
    );

    int positionDraretro = columns.GetPositionByColumnNameSafe(
      owner,
      executionOptions,
      "draretro"
    );

    // This position belongs to ip_address_external_sender. The row loop fills it from
    // message.IpV6AddressExternalSender.
    int positionIpV6AddressExternalSender = columns.GetPositionByColumnNameSafe(
      owner,
      executionOptions,
      "ip_address_external_sender"
    );

    int positionIuid = columns.GetPositionByColumnNameSafe(
      owner,
      executionOptions,
      "iuid"
    );

    int positionLicenseContractCode = columns.GetPositionByColumnNameSafe(
      owner,
      executionOptions,
      "license_contract_code"
    );

    int positionMessageKey = columns.GetPositionByColumnNameSafe(
      owner,
      executionOptions,
      "message_key"
    );

    int positionObjectEntity = columns.GetPositionByColumnNameSafe(
      owner,
      executionOptions,
      "object_entity"
    );

    int positionObjectKey = columns.GetPositionByColumnNameSafe(
      owner,
      executionOptions,
      "object_key"
    );

    int positionObjectUrl = columns.GetPositionByColumnNameSafe(
      owner,
      executionOptions,
      "object_url"
    );

    int positionProviderName = columns.GetPositionByColumnNameSafe(
      owner,
      executionOptions,
      "provider_name"
    );

    int positionReceivingUrl = columns.GetPositionByColumnNameSafe(
      owner,
      executionOptions,
      "receiving_url"
    );

    int positionSessionId = columns.GetPositionByColumnNameSafe(
      owner,
      executionOptions,
      "session_id"
    );

    int positionSubObjectEntity = columns.GetPositionByColumnNameSafe(
      owner,
      executionOptions,
      "subobject_entity"
    );

    int positionSubObjectKey = columns.GetPositionByColumnNameSafe(
      owner,
      executionOptions,
      "subobject_key"
    );

    int positionTextPayload = columns.GetPositionByColumnNameSafe(
      owner,
      executionOptions,
      "text_payload"
    );

    int positionType = columns.GetPositionByColumnNameSafe(
      owner,
      executionOptions,
      "type"
    );

    int positionVerb = columns.GetPositionByColumnNameSafe(
      owner,
      executionOptions,
      "verb"
    );

    // This position belongs to cs_ref_key, the decimal column, which the row loop fills from
    // message.Id.
    int positionId = columns.GetPositionByColumnNameSafe(
      owner,
      executionOptions,
      "cs_ref_key"
    );

    // This position belongs to cs_message_key, filled from message.CustomerServiceMessageKey.
    int positionCustomerServiceMessageKey = columns.GetPositionByColumnNameSafe(
      owner,
      executionOptions,
      "cs_message_key"
    );

    int positionDateOccurredServerLocal = columns.GetPositionByColumnNameSafe(
      owner,
      executionOptions,
      "date_occurred_server_local"
    );

    int positionProviderTableFullQualifiedName = columns.GetPositionByColumnNameSafe(
      owner,
      executionOptions,
      "table_full_qualified_name"
    );

    int positionDateForwarded = columns.GetPositionByColumnNameSafe(
      owner,
      executionOptions,
      "date_forwarded"
    );

    // Rows of every group accumulate in this one result set. It is written in a single InsertBulk
    // call after the loop, and only after the summary events have been logged.
    ResultSet incomingMessageResultSet
      = new(
        owner,
        executionOptions,
        Manager,
        "itgendci362",
        QueryTreeType.DataReplicatorMessage
      );

    // Sharing one column collection means the cached positions index straight into each row.
    // resultSetFieldCount then gives every pooled sparse array the same logical width.
    incomingMessageResultSet.Fields = columns;
    int resultSetFieldCount = incomingMessageResultSet.Fields.Count;

    var parameters = new ParameterList();

    // Fills parameters with name/value pairs. These are copied into every row before the message
    // fields are set, so they act as per-row defaults.
    AddInsertionParameterss(
      owner,
      executionOptions,
      sqlExecutionStep,
      ansiSqlProvider,
      parameters,
      false
    );

    // Request parameters are turned into default cell values keyed by column position in this
    // result set.
    Dictionary<int, object> defaults
      = parameters
        .GetNameValues(
          owner,
          executionOptions
        )
        .ToDictionarySafe(
          owner,
          executionOptions,
          pair =>
            columns.GetPositionByColumnNameSafe(
              owner,
              executionOptions,
              pair.Key
            ),
          pair =>
            pair.Value
        );

    // There are three families of counters: rows after expansion (the inserted* ones), source
    // messages (processed, forwarded, non-forwarded), and group counts. For example, 3 messages on
    // one topic with 2 replicated tables in a registered partition raise insertedRecordsMessages
    // and insertedNonForwardedRecordsMessages by 6, and raise processedMessages and
    // nonForwardedMessages by 3.
    long processedMessages = 0;
    long forwardedMessages = 0;
    long nonForwardedMessages = 0;
    long insertedRecordsMessages = 0;
    long insertedForwardedRecordsMessages = 0;
    long insertedNonForwardedRecordsMessages = 0;
    // processedDataContainerIds is raised at the end of each outer group and dataContainerGroups
    // at its start. Once the summary is reached both equal the number of provider/container
    // groups, because an exception in between ends the method before any summary.
    long processedDataContainerIds = 0;
    long forwardedMessagesAcrossDataContainers = 0;
    long nonForwardedMessagesAcrossDataContainers = 0;
    // The across-partition and across-container totals are sums of message counters taken at the
    // end of each group. When the loop completes they equal forwardedMessages or
    // nonForwardedMessages, not a number of partitions or containers.
    long processedApplicationPartitions = 0;
    long forwardedMessagesAcrossPartitions = 0;
    long nonForwardedMessagesAcrossPartitions = 0;
    long dataContainerGroups = 0;

    // This single timestamp becomes date_forwarded for every row marked 'Y' in the batch and the
    // event date of the three summary entries.
    var startDateTimeUtc = DateTime.UtcNow;

    // The outer grouping is by provider and data container. The inner groupings are by application
    // partition and then by object/sub-object pair. All counters below follow that nesting.
    foreach (var messagesPerDataContainerId
        in messages
           .GroupBy(
             x => new
             {
               x.ProviderName,
               x.DataContainerID
             }
           )
           .ToList()
    )
    {
      // These reset for each provider/container group. They are added to the across-container
      // totals only after all partition groups of this container are done.
      long forwardedMessagesPerDataContainer = 0;
      long nonForwardedMessagesPerDataContainer = 0;

      // This is counted before the data container ID is checked, so a group that throws has
      // already been counted, although no summary is written then.
      dataContainerGroups++;

      // The grouping key is an anonymous type, which compares by value. Two messages share a group
      // only when provider name and data container ID are both equal under ordinal string
      // comparison.
      string dataContainerId = messagesPerDataContainerId.Key.DataContainerID;
      string providerName = messagesPerDataContainerId.Key.ProviderName;

      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"Batch #{batchNumber}: Process messages for provider '{providerName}' and data container ID '{dataContainerId}'.",
        "itgendci051"
      );

      // A message without a data container ID fails the whole batch. No rows are inserted before
      // this check, because both bulk inserts run only after every group has been walked. Earlier
      // groups of the same batch are therefore lost too, not half-stored.
      if (String.IsNullOrEmpty(dataContainerId))
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgendci416",
          "Missing data container ID."
        );
      }

      // This runs before the topic lookup, because the container's Tables and Partitions
      // collections are read further down.
      var dataContainer
        = MaintainDataContainer(
          owner,
          executionOptions,
          sqlExecutionStep,
          dataContainerId,
          true
        );

      // The active provider is looked up by data container ID alone. The group's provider name is
      // used only in trace text.
      IDataProvider dataProviderForMessage
        = Manager.GetActiveDataProviderByDataContainerId(
          owner,
          executionOptions,
          dataContainerId
        );

      // Assigned in both branches below, either to a topic map or to null. Every object/sub-object
      // group of this container reads it.
      Dictionary<string, string[]> webhookTopicsWithProviderTables;

      // With no active data provider for the container, the topic map stays null. Every message of
      // the container then ends up stored as forwarded, either with no rows or with a single
      // null-table row, depending on whether its partition is registered.
      if (dataProviderForMessage != null)
      {
        // Only the tables of this plan are candidates for a message. Their WebhookTopic and fully
        // qualified names build the map below.
        DataContainerMetadata dataContainerPlan
          = dataProviderForMessage.GetDataContainerMetadata(
            owner,
            executionOptions,
            sqlExecutionStep
          );

        // The map goes from webhook topic to the fully qualified names of every table in the
        // container plan that carries that topic. Tables with an empty topic are left out, so they
        // can never receive a message.
        webhookTopicsWithProviderTables
          = dataContainerPlan.Values
              .Where(
                bt => !String.IsNullOrEmpty(bt.WebhookTopic)
              )
              .GroupBy(
                bt => bt.WebhookTopic
              )
              .ToDictionarySafe(
                owner,
                executionOptions,
                bt =>
                {
                  var webhookTopic = bt.Key;

                  if (webhookTopic == null)
                  {
                    throw new DraritixSystemException(
                      owner,
                      executionOptions,
                      "itgendci358",
                      "Webhook topic missing."
                    );
                  }

                  return webhookTopic;
                },
                bt
                  => bt
                     .Select(
                       bu => bu.GetFullQualifiedName(
                         owner,
                         executionOptions,
                         sqlExecutionStep
                       )
                     )
                     .ToArray()
              );

        // The traced number is the map's key count, that is the number of distinct webhook topics.
        // Each topic may list several tables.
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"Batch #{batchNumber}: There are {webhookTopicsWithProviderTables.Count:N0} tables associated with webhooks for provider '{providerName}'.",
          "itgendci052"
        );
      }
      else
      {
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"Batch #{batchNumber}: There are no tables associated with webhooks for provider '{providerName}'.",
          "itgendci053"
        );

        webhookTopicsWithProviderTables = null;
      }

      // GroupBy accepts null keys, so messages with a null partition and messages with an empty
      // partition form two separate groups. Both skip the partition lookup below.
      foreach (var messagesPerApplicationPartition
          in messagesPerDataContainerId.GroupBy(
            bt => bt.ApplicationPartition
          )
      )
      {
        // These reset per partition group and are added to the across-partition totals once all
        // object/sub-object groups of the partition are done.
        long forwardedMessagesPerPartition = 0;
        long nonForwardedMessagesPerPartition = 0;

        var applicationPartition = messagesPerApplicationPartition.Key;

        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"Batch #{batchNumber}: Process messages for partition '{applicationPartition}' on provider '{providerName}' and data container ID '{dataContainerId}'.",
          "itgendci054"
        );

        DcPartition dataContainerForMessageApplicationPartition = null;

        // An empty or null application partition is never looked up. The partition stays null,
        // which later forces the group's messages to be marked as forwarded.
        if (!String.IsNullOrEmpty(applicationPartition))
        {
          // The out value is the only result used. The null check right after treats a partition
          // name unknown to the container like a missing partition name from here on.
          dataContainer.Partitions.TryGetValue(
            applicationPartition,
            out dataContainerForMessageApplicationPartition
          );

          if (dataContainerForMessageApplicationPartition is null)
          {
            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"Batch #{batchNumber}: Partition '{applicationPartition}' is not registered in the repository.",
              "itgendci055"
            );
          }
        }
        else
        {
          dataContainerForMessageApplicationPartition = null;

          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Batch #{batchNumber}: Partition '{applicationPartition}' is unknown in the repository.",
            "itgendci056"
          );
        }

        // The grouping uses object and sub-object together. Messages for the same object with
        // different sub-objects therefore resolve to different webhook topics and may get
        // different forwarded flags.
        foreach (var table
            in messagesPerApplicationPartition.GroupBy(
              bt => new
              {
                bt.ObjectEntity,
                bt.SubObjectEntity
              }
            )
        )
        {
          // A fresh holder for each object/sub-object group. Its grp scope is what
          // IsApplicationPartitionTable is evaluated against when table partitions are matched
          // below.
          MessageGroupHolder messageGroup = new MessageGroupHolder();

          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Batch #{batchNumber}: Process messages for object/sub-object '{table.Key.ObjectEntity}/{table.Key.SubObjectEntity}' on partition '{applicationPartition}', provider '{providerName}' and data container ID '{dataContainerId}'.",
            "itgendci057"
          );

          // The scope carries all five grouping keys of the current group: provider, container,
          // partition, object entity and sub-object entity.
          messageGroup.grp
            = new MessageScope<string, string, string, string, string>(
              providerName,
              dataContainerId,
              applicationPartition,
              table.Key.ObjectEntity,
              table.Key.SubObjectEntity
            );

          // The webhook topic is the sub-object entity when it is set, otherwise the object
          // entity. For example, object "A" with an empty sub-object gives topic "A", while object
          // "A" with sub-object "B" gives topic "B".
          string webhookTopic = messageGroup.grp.SubObjectEntity.IfNullOrEmpty(messageGroup.grp.ObjectEntity);

          // Ends as a list of matched replicated tables, or as null when there is no topic map, no
          // topic or no map entry. The decision block further down replaces a null or empty list
          // before any row is built.
          List<string> providerTableNames;

          if (webhookTopicsWithProviderTables != null)
          {
            if (!String.IsNullOrEmpty(webhookTopic))
            {
              if (webhookTopicsWithProviderTables.TryGetValue(
                    webhookTopic,
                    out var tables
                  ))
              {
                // The capacity is the number of tables on the topic, which is the most that can
                // pass the checks below.
                providerTableNames = new List<string>(tables.Length);

                /*
                 * Only operate on replicated tables.
                 */

                int processedTables = 0;
                // After the loop, processedTables plus skippedProcessedTables equals
                // tables.Length.
                int skippedProcessedTables = 0;

                // Each name comes from GetFullQualifiedName in the topic map and is used unchanged
                // as the key into dataContainer.Tables.
                foreach (var table2
                    in tables
                )
                {
                  DcTable fullQualifiedNamedTable;

                  // A table linked to the topic counts only when the data container registers it
                  // and one of its table partitions matches this message group. Otherwise it is
                  // skipped and only shows up in the skipped count of the trace.
                  if (dataContainer.Tables.TryGetValue(
                        table2,
                        out fullQualifiedNamedTable
                      ))
                  {
                    // Any stops at the first table partition that satisfies the group's predicate,
                    // so one match is enough to include the table.
                    if (fullQualifiedNamedTable.TablePartitions.Any(
                          messageGroup.IsApplicationPartitionTable
                        ))
                    {
                      providerTableNames.Add(table2);
                      processedTables++;
                    }
                    else
                    {
                      skippedProcessedTables++;
                    }
                  }
                  else
                  {
                    skippedProcessedTables++;
                  }
                }

                // For a single-table topic, the trace names that table whether or not it is
                // replicated. Topics with several tables only report counts.
                if (tables.Length == 1)
                {
                  if (processedTables == 0)
                  {
                    DraritixTrace.WriteLine(
                      owner,
                      executionOptions,
                      $"Batch #{batchNumber}: Webhook topic '{webhookTopic}' is not used by a replicated table.",
                      "itgendci058"
                    );
                  }
                  else
                  {
                    DraritixTrace.WriteLine(
                      owner,
                      executionOptions,
                      $"Batch #{batchNumber}: Webhook topic '{webhookTopic}' is used by the replicated table '{tables[0]}'.",
                      "itgendci059"
                    );
                  }
                }
                else
                {
                  // For example, a topic linked to 4 tables, of which 3 pass both checks, is
                  // traced as used by 3 replicated tables, with 1 not replicated.
                  DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Batch #{batchNumber}: Webhook topic '{webhookTopic}' is used by {processedTables:N0} replicated tables. The other {skippedProcessedTables:N0} tables are not replicated.",
                    "itgendci060"
                  );
                }
              }
              else
              {
                // A topic that no table of the plan lists ends here with a null list. The group's
                // messages are then stored as forwarded, each with a null table name.
                DraritixTrace.WriteLine(
                  owner,
                  executionOptions,
                  $"Batch #{batchNumber}: Object/sub-object of the message has no associated webhook topics for the topic '{webhookTopic}' on provider '{providerName}'.",
                  "itgendci061"
                );

                providerTableNames = null;
              }
            }
            else
            {
              // Reached only when both ObjectEntity and SubObjectEntity of the group are null or
              // empty, since the topic falls back from one to the other.
              DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Batch #{batchNumber}: Object/sub-object of the message has no webhook topic on provider '{providerName}'.",
                "itgendci062"
              );

              providerTableNames = null;
            }
          }
          else
          {
            // This is traced once for each object/sub-object group of a container that has no
            // active data provider.
            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"Batch #{batchNumber}: There are no webhook topics associated on provider '{providerName}'.",
              "itgendci063"
            );

            providerTableNames = null;
          }

          // Every branch of the decision below assigns both values, so C# definite assignment
          // guarantees each row of the group receives them.
          char forwardedFlag;
          DateTime? dateForwarded;

          // The forwarded flag is decided once per object/sub-object group and applies to every
          // row of that group. A partition missing from the repository wins over table matching,
          // so such messages are always stored as 'Y'. Here providerTableNames keeps what the
          // topic lookup found. If that lookup gave null or nothing, each message is stored once,
          // with a null table_full_qualified_name.
          if (dataContainerForMessageApplicationPartition is null)
          {
            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"Batch #{batchNumber}: Partition '{applicationPartition}' is not replicated. Mark incoming messages on webhook topic '{webhookTopic}' as processed.",
              "itgendci064"
            );

            // Unlike the next branch, a non-empty list from the topic lookup is kept here. Such
            // messages still expand into one 'Y' row per matched table.
            if (providerTableNames == null || providerTableNames.Count == 0)
            {
              providerTableNames = new List<string> { null };
            }

            // 'Y' rows take date_forwarded from the shared batch timestamp, so all forwarded rows
            // of one call carry the same date.
            forwardedFlag = 'Y';
            dateForwarded = startDateTimeUtc;
          }
          else if (providerTableNames == null || providerTableNames.Count == 0)
          {
            // A list holding one null entry makes the loop below still write exactly one row per
            // message, with a null table_full_qualified_name. Without it, messages with no
            // replicated table would leave no trace in the queue.
            providerTableNames
              = new List<string>
              {
                null
              };

            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"Batch #{batchNumber}: There are no replicated tables for webhook event. Store incoming message and mark as processed.",
              "itgendci065"
            );
            forwardedFlag = 'Y';
            dateForwarded = startDateTimeUtc;
          }
          else
          {
            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"Batch #{batchNumber}: There are replicated tables for webhook event of partition '{applicationPartition}'. Store incoming message as available for processing.",
              "itgendci066"
            );

            // 'N' with a null date_forwarded marks rows as waiting. Only this branch produces
            // them, and it needs a registered partition plus at least one matched replicated
            // table.
            forwardedFlag = 'N';
            dateForwarded = null;
          }

          // Both counters reset per object/sub-object group and only feed the group trace below.
          // The batch-wide counters are raised alongside them.
          int processedRecordsPerMessage = 0;
          int processedMessagesPerTable = 0;

          // Each message is expanded into one row per target table. For example, 3 messages on a
          // topic followed by 2 replicated tables give 6 rows, so processedRecordsPerMessage
          // becomes 6 while processedMessagesPerTable becomes 3.
          foreach (var message in table)
          {
            if (providerTableNames != null)
            {
              foreach (var providerTableName in providerTableNames)
              {
                // The capacity allows for every default plus the 30 explicit columns set below.
                int arraySize = defaults.Count + 30;

                // Each row takes an array from sparseArrayPool, sized by arraySize and given the
                // result set's field count. The same pool is used again for the copy table.
                SparseArray sparseArray
                  = SparseArray.CreateWithPooling(
                    owner,
                    executionOptions,
                    arraySize,
                    resultSetFieldCount,
                    sparseArrayPool
                  );

                foreach (var keyValuePair
                    in defaults
                )
                {
                  // Parameter defaults are written first, so any default whose name matches an
                  // explicit column below is overwritten by the message value.
                  sparseArray[keyValuePair.Key] = keyValuePair.Value;
                }

                // Action is converted with DataUtility.ConvertToChar to match the char type
                // declared for its column. Every other cell takes the message value unchanged.
                sparseArray[positionAction] = DataUtility.ConvertToChar(owner, executionOptions, message.Action);
                sparseArray[positionApplClientId] = message.ApplClientId;
                sparseArray[positionApplPartitionC] = message.ApplicationPartition;
                sparseArray[positionDataContainerId] = message.DataContainerID;
                sparseArray[positionDateCreatedUtc] = message.DateCreatedUtc;
                sparseArray[positionDateOccurredUtc] = message.DateOccurredUtc;
                sparseArray[positionDateReceivedUtc] = message.DateReceivedUtc;
                sparseArray[positionDescription] = message.Description;
                sparseArray[positionForwardedFlag] = forwardedFlag;
                sparseArray[positionDraretro] = message.Draretro;
                sparseArray[positionIpV6AddressExternalSender] = message.IpV6AddressExternalSender;
                sparseArray[positionIuid] = message.Iuid;
                sparseArray[positionLicenseContractCode] = message.LicenseContractCode;
                sparseArray[positionMessageKey] = message.MessageKey;
                sparseArray[positionObjectEntity] = message.ObjectEntity;
                sparseArray[positionObjectKey] = message.ObjectKey;
                sparseArray[positionObjectUrl] = message.ObjectUrl;
                sparseArray[positionProviderName] = message.ProviderName;
                sparseArray[positionReceivingUrl] = message.ReceivingUrl;
                sparseArray[positionSessionId] = message.SessionID;
                sparseArray[positionSubObjectEntity] = message.SubObjectEntity;
                sparseArray[positionSubObjectKey] = message.SubObjectKey;
                sparseArray[positionTextPayload] = message.TextPayload;
                sparseArray[positionType] = message.Type;
                sparseArray[positionVerb] = message.Verb;
                sparseArray[positionId] = message.Id;
                sparseArray[positionCustomerServiceMessageKey] = message.CustomerServiceMessageKey;
                sparseArray[positionDateOccurredServerLocal] = message.DateOccurredServerLocal;
                // This is null when the group matched no replicated table, which comes from the
                // list holding one null entry set above.
                sparseArray[positionProviderTableFullQualifiedName] = providerTableName;
                sparseArray[positionDateForwarded] = dateForwarded;

                incomingMessageResultSet.Data.Add(sparseArray);

                // processedRecordsPerMessage counts the rows of this group, while
                // insertedRecordsMessages counts the rows of the whole batch.
                processedRecordsPerMessage++;
                insertedRecordsMessages++;

                // forwardedFlag is only ever 'Y' or 'N', so exactly one of these row counters
                // moves for each row.
                if (forwardedFlag == 'Y')
                {
                  insertedForwardedRecordsMessages++;
                }
                else if (forwardedFlag == 'N')
                {
                  insertedNonForwardedRecordsMessages++;
                }
              }
            }

            // Track progress.

            processedMessagesPerTable++;

            processedMessages++;

            // Message counters move once per source message, whatever the number of rows it
            // expanded into.
            if (forwardedFlag == 'Y')
            {
              forwardedMessages++;
              forwardedMessagesPerPartition++;
              forwardedMessagesPerDataContainer++;
            }
            else if (forwardedFlag == 'N')
            {
              nonForwardedMessages++;
              nonForwardedMessagesPerPartition++;
              nonForwardedMessagesPerDataContainer++;
            }
          }

          // Because the flag is constant for the group, this single trace describes all rows the
          // group produced.
          if (forwardedFlag == 'Y')
          {
            // For example, 2 messages with no replicated table are traced as 2 rows on 2 messages,
            // because each expands into one null-table row.
            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"Batch #{batchNumber}: Handled {processedRecordsPerMessage:N0} irrelevant messages from webhook explosion on {processedMessagesPerTable:N0} messages for object/sub-object '{table.Key.ObjectEntity}/{table.Key.SubObjectEntity}'.",
              "itgendci067"
            );
          }
          else
          {
            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"Batch #{batchNumber}: Registered {processedRecordsPerMessage:N0} unprocessed messages from webhook explosion on {processedMessagesPerTable:N0} messages for object/sub-object '{table.Key.ObjectEntity}/{table.Key.SubObjectEntity}'.",
              "itgendci068"
            );
          }
        }

        // Each partition group adds one to this count. The same partition name under two different
        // data containers is therefore counted twice.
        processedApplicationPartitions++;
        forwardedMessagesAcrossPartitions += forwardedMessagesPerPartition;
        nonForwardedMessagesAcrossPartitions += nonForwardedMessagesPerPartition;
      }

      // This container's totals are added only after all of its partition groups have been
      // handled.
      processedDataContainerIds++;
      forwardedMessagesAcrossDataContainers += forwardedMessagesPerDataContainer;
      nonForwardedMessagesAcrossDataContainers += nonForwardedMessagesPerDataContainer;
    }

    // This one text is both traced and stored in the event log. The counts are rows after
    // expansion, then source messages, partitions and data containers.
    string messagesHandleag
      = $"Batch #{batchNumber} summary: Registered {insertedRecordsMessages:N0} rows from webhook explosion on {processedMessages:N0} messages across {processedApplicationPartitions:N0} partitions and {processedDataContainerIds:N0} data containers. The batch was handled in {dataContainerGroups:N0} data container groups.";

    // Traced under itgendci467 and then logged as event itgendch628. The log entry carries the
    // batch number and four counts as separate strings.
    DraritixTrace.WriteLine(
      owner,
      executionOptions,
      messagesHandleag,
      "itgendci467"
    );

    // The event date is startDateTimeUtc, the batch timestamp. Counts are passed without N0, so
    // 1234 rows appear as "1234" here, while the message text shows "1,234" under an English
    // culture.
    RegisterEventLog(
      owner,
      executionOptions,
      sqlExecutionStep,
      new DcEventLog(
        owner,
        executionOptions,
        "itgendch628",
        messagesHandleag,
        null,
        null,
        null,
        null,
        null,
        startDateTimeUtc,
        $"{batchNumber}",
        $"{insertedRecordsMessages}",
        $"{processedMessages}",
        $"{processedApplicationPartitions}",
        $"{processedDataContainerIds}"
      ),
      false
    );

    // Rows and messages here cover only those stored with forwarded flag 'Y'.
    string insertedAsForwardedEof
      = $"Batch #{batchNumber} summary: Inserted as forwarded were {insertedForwardedRecordsMessages:N0} rows on {forwardedMessages:N0} messages across {forwardedMessagesAcrossPartitions:N0} partitions and {forwardedMessagesAcrossDataContainers:N0} data containers.";

    // The forwarded and non-forwarded texts split the overall figures. Their row counts add up to
    // insertedRecordsMessages and their message counts add up to processedMessages.
    DraritixTrace.WriteLine(
      owner,
      executionOptions,
      insertedAsForwardedEof,
      "itgendci069"
    );

    // Same slot layout as the overall event, filled with the 'Y' subset. Slots four and five hold
    // message sums here, not numbers of partitions or containers.
    RegisterEventLog(
      owner,
      executionOptions,
      sqlExecutionStep,
      new DcEventLog(
        owner,
        executionOptions,
        "itgendch629",
        insertedAsForwardedEof,
        null,
        null,
        null,
        null,
        null,
        startDateTimeUtc,
        $"{batchNumber}",
        $"{insertedForwardedRecordsMessages}",
        $"{forwardedMessages}",
        $"{forwardedMessagesAcrossPartitions}",
        $"{forwardedMessagesAcrossDataContainers}"
      ),
      false
    );

    // Rows and messages here cover only those stored with forwarded flag 'N'. They are the only
    // rows left to be processed.
    string insertedAsNonForwardedEof
      = $"Batch #{batchNumber} summary: Inserted as non-forwarded were {insertedNonForwardedRecordsMessages:N0} rows on {nonForwardedMessages:N0} messages across {nonForwardedMessagesAcrossPartitions:N0} partitions and {nonForwardedMessagesAcrossDataContainers:N0} data containers.";

    DraritixTrace.WriteLine(
      owner,
      executionOptions,
      insertedAsNonForwardedEof,
      "itgendci070"
    );

    // Same layout for the 'N' subset, which holds the only rows left pending in the queue after
    // this call.
    RegisterEventLog(
      owner,
      executionOptions,
      sqlExecutionStep,
      new DcEventLog(
        owner,
        executionOptions,
        "itgendch630",
        insertedAsNonForwardedEof,
        null,
        null,
        null,
        null,
        null,
        startDateTimeUtc,
        $"{batchNumber}",
        $"{insertedNonForwardedRecordsMessages}",
        $"{nonForwardedMessages}",
        $"{nonForwardedMessagesAcrossPartitions}",
        $"{nonForwardedMessagesAcrossDataContainers}"
      ),
      false
    );

    // Audit columns are filled on the rows before the insert, so they are part of what gets
    // stored.
    Manager.CompleteAudit(
      owner,
      executionOptions,
      incomingMessageResultSet,
      ansiSqlProvider,
      null,
      GetIncomingMessagesTableName(),
      "repository"
    );

    {
      // The timing starts before the lock is taken, so elapsedMs includes any wait for
      // repositoryInsertLock as well as the insert itself.
      var startDateTimeUtc2 = DateTime.UtcNow;

      // Declared outside the lock so the tuple returned inside it can be checked after the lock is
      // released.
      ActionResultStatus status;
      InsertResponse response;

      // The lock serialises the bulk insert into the shared queue and its counter across
      // concurrent callers.
      lock (repositoryInsertLock)
      {
        (status, response)
          = ansiSqlProvider
            .InsertBulk(
              owner,
              executionOptions,
              sqlExecutionStep,
              incomingMessageFields,
              incomingMessageResultSet,
              BackingBulkInsertPageSizeRows
            );

        // The statistic rises by 1 per call, not per inserted row.
        IncreaseStatistic(
          owner,
          executionOptions,
          sqlExecutionStep,
          "count-metadata-incoming-messages-register",
          1
        );
      }

      // The status is checked only after the lock is released. The counter has already been
      // incremented, even for a failed insert.
      if (!status.IsSuccessState())
      {
        // The exception reports the table's fully qualified name and the status received.
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgendch060",
          $"Result status for table '{incomingMessageFields.GetFullQualifiedName(owner, executionOptions)}' must be successful, but it was '{status}'."
        );
      }

      // For example, an insert taking 1234.6 ms is logged as "1,235", since N0 rounds to whole
      // milliseconds and adds a group separator under an English culture.
      double elapsedMs = (DateTime.UtcNow - startDateTimeUtc2).TotalMilliseconds;

      // This event uses startDateTimeUts from the method start as its date. It is therefore dated
      // before the three summary events, although it is written after them.
      RegisterEventLog(
        owner,
        executionOptions,
        sqlExecutionStep,
        new DcEventLog(
          owner,
          executionOptions,
          "itgendch062",
          $"Stored {response.RowsInserted:N0} webhook events in local queue in database.",
          null,
          null,
          null,
          null,
          null,
          startDateTimeUts,
          $"{elapsedMs:N0}",
          $"{response.RowsInserted:N0}"
        ),
        false
      );
    }

    // The optional copy below is skipped entirely when this is not set. The main queue has already
    // been written at this point.
    if (!LoadMyMessages)
    {
      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"Batch #{batchNumber}: Skip loading my incoming messages, since not activated.",
        "itgendci072"
      );

      // Returning here leaves the main queue insert in place and only skips the copy.
      return;
    }

    DraritixTrace.WriteLine(
      owner,
      executionOptions,
      $"Batch #{batchNumber}: Load my incoming messages.",
      "itgendci071"
    );

    // Taken before the second layout is built, so the date of event itgendch178 is earlier than
    // the start of the insert timing in startDateTimeUtc3.
    var startDateTimeUts3 = DateTime.UtcNow;

    // A separate counter gives this layout positions 0 to 27, in the same order as the first 28
    // columns of the main queue.
    int position3 = 0;

    // Bound to GetMyIncomingMessagesTableName. This collection is the target description for the
    // second InsertBulk.
    var myIncomingMessageFields = CreateEntityFieldCollection(
      owner,
      executionOptions,
      sqlExecutionStep,
      GetMyIncomingMessagesTableName()
    );

    myIncomingMessageFields.Add(
      owner,
      executionOptions,
      new DatabaseColumn(
        owner,
        executionOptions,
        position3++,
        "action",
        "char", null
      )
    );

    myIncomingMessageFields.Add(
      owner,
      executionOptions,
      new DatabaseColumn(
        owner,
        executionOptions,
        position3++,
        "appl_client_id",
        "string", null
      )
    );

    myIncomingMessageFields.Add(
      owner,
      executionOptions,
      new DatabaseColumn(
        owner,
        executionOptions,
        position3++,
        "appl_partition_c",
        "string", null
      )
    );

    myIncomingMessageFields.Add(
      owner,
      executionOptions,
      new DatabaseColumn(
        owner,
        executionOptions,
        position3++,
        "data_container_id",
        "string", null
      )
    );

    myIncomingMessageFields.Add(
      owner,
      executionOptions,
      new DatabaseColumn(
        owner,
        executionOptions,
        position3++,
        "date_downloaded",
        "datetime", null
      )
    );

    myIncomingMessageFields.Add(
      owner,
      executionOptions,
      new DatabaseColumn(
        owner,
        executionOptions,
        position3++,
        "date_occurred",
        "datetime", null
      )
    );

    myIncomingMessageFields.Add(
      owner,
      executionOptions,
      new DatabaseColumn(
        owner,
        executionOptions,
        position3++,
        "date_received",
        "datetime", null
      )
    );

    myIncomingMessageFields.Add(
      owner,
      executionOptions,
      new DatabaseColumn(
        owner,
        executionOptions,
        position3++,
        "description",
        "string", null
      )
    );

    // Every row of this table gets 'N' here, whatever flag the main queue stored for the same
    // message.
    myIncomingMessageFields.Add(
      owner,
      executionOptions,
      new DatabaseColumn(
        owner,
        executionOptions,
        position3++,
        "forwarded_flag",
        "char", null
      )
    );

    myIncomingMessageFields.Add(
      owner,
      executionOptions,
      new DatabaseColumn(
        owner,
        executionOptions,
        position3++,
        "draretro",
        "string", null
      )
    );

    myIncomingMessageFields.Add(
      owner,
      executionOptions,
      new DatabaseColumn(
        owner,
        executionOptions,
        position3++,
        "ip_address_external_sender",
        "string", null
      )
    );

    myIncomingMessageFields.Add(
      owner,
      executionOptions,
      new DatabaseColumn(
        owner,
        executionOptions,
        position3++,
        "iuid",
        "string", null
      )
    );

    myIncomingMessageFields.Add(
      owner,
      executionOptions,
      new DatabaseColumn(
        owner,
        executionOptions,
        position3++,
        "license_contract_code",
        "string", null
      )
    );

    myIncomingMessageFields.Add(
      owner,
      executionOptions,
      new DatabaseColumn(
        owner,
        executionOptions,
        position3++,
        "message_key",
        "string", null
      )
    );

    myIncomingMessageFields.Add(
      owner,
      executionOptions,
      new DatabaseColumn(
        owner,
        executionOptions,
        position3++,
        "object_entity",
        "string", null
      )
    );

    myIncomingMessageFields.Add(
      owner,
      executionOptions,
      new DatabaseColumn(
        owner,
        executionOptions,
        position3++,
        "object_key",
        "string", null
      )
    );

    myIncomingMessageFields.Add(
      owner,
      executionOptions,
      new DatabaseColumn(
        owner,
        executionOptions,
        position3++,
        "object_url",
        "string", null
      )
    );

    myIncomingMessageFields.Add(
      owner,
      executionOptions,
      new DatabaseColumn(
        owner,
        executionOptions,
        position3++,
        "provider_name",
        "string", null
      )
    );

    myIncomingMessageFields.Add(
      owner,
      executionOptions,
      new DatabaseColumn(
        owner,
        executionOptions,
        position3++,
        "receiving_url",
        "string", null
      )
    );

    myIncomingMessageFields.Add(
      owner,
      executionOptions,
      new DatabaseColumn(
        owner,
        executionOptions,
        position3++,
        "session_id",
        "string", null
      )
    );

    myIncomingMessageFields.Add(
      owner,
      executionOptions,
      new DatabaseColumn(
        owner,
        executionOptions,
        position3++,
        "subobject_entity",
        "string", null
      )
    );

    myIncomingMessageFields.Add(
      owner,
      executionOptions,
      new DatabaseColumn(
        owner,
        executionOptions,
        position3++,
        "subobject_key",
        "string", null
      )
    );

    myIncomingMessageFields.Add(
      owner,
      executionOptions,
      new DatabaseColumn(
        owner,
        executionOptions,
        position3++,
        "text_payload",
        "string", null
      )
    );

    myIncomingMessageFields.Add(
      owner,
      executionOptions,
      new DatabaseColumn(
        owner,
        executionOptions,
        position3++,
        "type",
        "string", null
      )
    );

    myIncomingMessageFields.Add(
      owner,
      executionOptions,
      new DatabaseColumn(
        owner,
        executionOptions,
        position3++,
        "verb",
        "string", null
      )
    );

    // As in the main queue, this decimal column is filled from message.Id.
    myIncomingMessageFields.Add(
      owner,
      executionOptions,
      new DatabaseColumn(
        owner,
        executionOptions,
        position3++,
        "cs_ref_key",
        "decimal", null
      )
    );

    myIncomingMessageFields.Add(
      owner,
      executionOptions,
      new DatabaseColumn(
        owner,
        executionOptions,
        position3++,
        "cs_message_key",
        "string", null
      )
    );

    myIncomingMessageFields.Add(
      owner,
      executionOptions,
      new DatabaseColumn(
        owner,
        executionOptions,
        position3++,
        "date_occurred_server_local",
        "datetime", null
      )
    );

    // Called on the finished 28-column list, in the same way as for the main queue.
    EnsureMetadataColumns(
      owner,
      executionOptions,
      sqlExecutionStep,
      myIncomingMessageFields
    );

    // A separate result set, so the copy is built from the messages list itself and not from the
    // expanded rows in incomingMessageResultSet.
    ResultSet resultSet
      = new(
        owner,
        executionOptions,
        Manager,
        "itgendci366",
        QueryTreeType.DataReplicatorMessage
      );

    DatabaseColumnDefinitionCollection columns2
      = new(
        owner,
        executionOptions,
        myIncomingMessageFields.GetDatabaseColumnList()
      );

    // Rows are indexed by positions from columns2, which is the same collection the lookups in the
    // loop below query.
    resultSet.Fields = columns2;
    int fieldCountResultSet = resultSet.Fields.Count;

    ParameterList parameters2
      = new();

    // Parameters are gathered again into parameters2 and mapped against columns2, not against the
    // main layout's columns.
    AddInsertionParameterss(
      owner,
      executionOptions,
      sqlExecutionStep,
      ansiSqlProvider,
      parameters2,
      false
    );

    Dictionary<int, object> defaults2
      = parameters2
        .GetNameValues(
          owner,
          executionOptions
        )
        .ToDictionarySafe(
          owner,
          executionOptions,
          pair =>
            columns2.GetPositionByColumnNameSafe(
              owner,
              executionOptions,
              pair.Key
            ),
          pair
            => pair.Value
        );

    // Every message in the batch gets exactly one row here, with no grouping, no topic matching
    // and no expansion per table. The forwarded flag is always 'N'.
    foreach (var message in messages)
    {
      // The capacity allows for every default plus the 28 explicit columns of this table. That is
      // two fewer than the main queue, because table_full_qualified_name and date_forwarded are
      // absent here.
      int arraySize = defaults2.Count + 28;

      // Draws from the same sparseArrayPool as the main queue rows.
      SparseArray sparseArray
        = SparseArray.CreateWithPooling(
          owner,
          executionOptions,
          arraySize,
          fieldCountResultSet,
          sparseArrayPool
        );

      foreach (var keyValuePair
          in defaults2
      )
      {
        // Defaults are written first, so a default whose name matches an explicit column below is
        // overwritten by the message value.
        sparseArray[keyValuePair.Key] = keyValuePair.Value;
      }

      // Column positions are resolved by name for each row, not cached as they are for the main
      // queue.
      sparseArray[
          columns2.GetPositionByColumnNameSafe(
            owner,
            executionOptions,
            "action"
          )
        ]
        = DataUtility.ConvertToChar(owner, executionOptions, message.Action);

      sparseArray[
          columns2.GetPositionByColumnNameSafe(
            owner,
            executionOptions,
            "appl_client_id"
          )
        ]
        = message.ApplClientId;

      sparseArray[
          columns2.GetPositionByColumnNameSafe(
            owner,
            executionOptions,
            "appl_partition_c"
          )
        ]
        = message.ApplicationPartition;

      sparseArray[
          columns2.GetPositionByColumnNameSafe(
            owner,
            executionOptions,
            "data_container_id"
          )
        ]
        = message.DataContainerID;

      // As in the main queue, date_downloaded takes message.DateCreatedUtc.
      sparseArray[
          columns2.GetPositionByColumnNameSafe(
            owner,
            executionOptions,
            "date_downloaded"
          )
        ]
        = message.DateCreatedUtc;

      sparseArray[
          columns2.GetPositionByColumnNameSafe(
            owner,
            executionOptions,
            "date_occurred"
          )
        ]
        = message.DateOccurredUtc;

      sparseArray[
          columns2.GetPositionByColumnNameSafe(
            owner,
            executionOptions,
            "date_received"
          )
        ]
        = message.DateReceivedUtc;

      sparseArray[
          columns2.GetPositionByColumnNameSafe(
            owner,
            executionOptions,
            "description"
          )
        ]
        = message.Description;

      // A constant 'N'. The grouping and topic decision of the main queue plays no part in this
      // table.
      sparseArray[
          columns2.GetPositionByColumnNameSafe(
            owner,
            executionOptions,
            "forwarded_flag"
          )
        ]
        = 'N';

      sparseArray[
          columns2.GetPositionByColumnNameSafe(
            owner,
            executionOptions,
            "draretro"
          )
        ]
        = message.Draretro;

      // ip_address_external_sender takes message.IpV6AddressExternalSender, as in the main queue.
      sparseArray[
          columns2.GetPositionByColumnNameSafe(
            owner,
            executionOptions,
            "ip_address_external_sender"
          )
        ]
        = message.IpV6AddressExternalSender;

      sparseArray[
          columns2.GetPositionByColumnNameSafe(
            owner,
            executionOptions,
            "iuid"
          )
        ]
        = message.Iuid;

      sparseArray[
          columns2.GetPositionByColumnNameSafe(
            owner,
            executionOptions,
            "license_contract_code"
          )
        ]
        = message.LicenseContractCode;

      sparseArray[
          columns2.GetPositionByColumnNameSafe(
            owner,
            executionOptions,
            "message_key"
          )
        ]
        = message.MessageKey;

      sparseArray[
          columns2.GetPositionByColumnNameSafe(
            owner,
            executionOptions,
            "object_entity"
          )
        ]
        = message.ObjectEntity;

      sparseArray[
          columns2.GetPositionByColumnNameSafe(
            owner,
            executionOptions,
            "object_key"
          )
        ]
        = message.ObjectKey;

      sparseArray[
          columns2.GetPositionByColumnNameSafe(
            owner,
            executionOptions,
            "object_url"
          )
        ]
        = message.ObjectUrl;

      sparseArray[
          columns2.GetPositionByColumnNameSafe(
            owner,
            executionOptions,
            "provider_name"
          )
        ]
        = message.ProviderName;

      sparseArray[
          columns2.GetPositionByColumnNameSafe(
            owner,
            executionOptions,
            "receiving_url"
          )
        ]
        = message.ReceivingUrl;

      sparseArray[
          columns2.GetPositionByColumnNameSafe(
            owner,
            executionOptions,
            "session_id"
          )
        ]
        = message.SessionID;

      sparseArray[
          columns2.GetPositionByColumnNameSafe(
            owner,
            executionOptions,
            "subobject_entity"
          )
        ]
        = message.SubObjectEntity;

      sparseArray[
          columns2.GetPositionByColumnNameSafe(
            owner,
            executionOptions,
            "subobject_key"
          )
        ]
        = message.SubObjectKey;

      sparseArray[
          columns2.GetPositionByColumnNameSafe(
            owner,
            executionOptions,
            "text_payload"
          )
        ]
        = message.TextPayload;

      sparseArray[
          columns2.GetPositionByColumnNameSafe(
            owner,
            executionOptions,
            "type"
          )
        ]
        = message.Type;

      sparseArray[
          columns2.GetPositionByColumnNameSafe(
            owner,
            executionOptions,
            "verb"
          )
        ]
        = message.Verb;

      // cs_ref_key takes message.Id, as in the main queue.
      sparseArray[
          columns2.GetPositionByColumnNameSafe(
            owner,
            executionOptions,
            "cs_ref_key"
          )
        ]
        = message.Id;

      sparseArray[
          columns2.GetPositionByColumnNameSafe(
            owner,
            executionOptions,
            "cs_message_key"
          )
        ]
        = message.CustomerServiceMessageKey;

      sparseArray[
          columns2.GetPositionByColumnNameSafe(
            owner,
            executionOptions,
            "date_occurred_server_local"
          )
        ]
        = message.DateOccurredServerLocal;

      // One row per message. For example, a batch of 5 messages gives 5 rows here, even if the
      // main queue received 8 after expansion.
      resultSet.Data.Add(sparseArray);
    }

    // Audit columns are completed for the copy table before its insert, in the same way as for the
    // main queue.
    Manager.CompleteAudit(
      owner,
      executionOptions,
      resultSet,
      ansiSqlProvider,
      null,
      GetMyIncomingMessagesTableName(),
      "repository"
    );

    {
      // This insert and its counter run without repositoryInsertLock.
      var startDateTimeUtc3 = DateTime.UtcNow;

      (ActionResultStatus myStatus, InsertResponse myInsertResponse)
        = ansiSqlProvider
          .InsertBulk(
            owner,
            executionOptions,
            sqlExecutionStep,
            myIncomingMessageFields,
            resultSet,
            BackingBulkInsertPageSizeRows
          );

      // Incremented before the status check, so a failed copy insert still counts once.
      IncreaseStatistic(
        owner,
        executionOptions,
        sqlExecutionStep,
        "count-metadata-my-incoming-messages-register",
        1
      );

      // A failure here throws after the main queue insert has already returned success, so the
      // caller gets an exception even though the main rows were sent.
      if (!myStatus.IsSuccessState())
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgendch177",
          $"Result status for table '{myIncomingMessageFields.GetFullQualifiedName(owner, executionOptions)}' must be successful, but it was '{myStatus}'."
        );
      }

      var rowsInsertedMyMessages = myInsertResponse.RowsInserted;
      // Unlike elapsedMs for the main queue, this covers the insert and the counter but no lock
      // wait.
      double elapsedMsMyMessages = (DateTime.UtcNow - startDateTimeUtc3).TotalMilliseconds;

      // The row count in the detail slot is passed without N0 here, while itgendch062 formats its
      // count with N0.
      RegisterEventLog(
        owner,
        executionOptions,
        sqlExecutionStep,
        new DcEventLog(
          owner,
          executionOptions,
          "itgendch178",
          $"Stored {rowsInsertedMyMessages:N0} webhook events in my local queue in database.",
          null,
          null,
          null,
          null,
          null,
          startDateTimeUts3,
          $"{elapsedMsMyMessages:N0}",
          $"{rowsInsertedMyMessages}"
        ),
        false
      );
    }
  }
}
