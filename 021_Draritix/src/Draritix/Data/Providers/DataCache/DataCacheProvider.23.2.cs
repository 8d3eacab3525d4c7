/*
 * Stores a batch of incoming webhook messages as rows in a repository table, writing one row per
 * message for each replicated table that the message's topic feeds into. Messages are grouped by
 * data container and provider, then by partition, then by object/sub-object entity. For each group
 * the code finds the webhook-replicated tables from the active provider's metadata and keeps only
 * those registered for that partition. It then sets each row's forwarded flag to 'Y' (nothing to
 * replicate) or 'N' (replicated tables exist). All rows go into one result set, are audited, and
 * are bulk inserted under repositoryInsertLock; a failed insert throws. When LoadMyMessages is
 * set, the same messages are also stored once each, flagged 'N', in a second table, and running
 * counters feed trace lines and three summary event logs.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Draritix.Basics;

namespace Draritix.Data.Providers.DataCache;

/// <summary>
/// DataCache provider.
/// </summary>
public partial class DataCacheProvider : GenericServiceDataProvider
{
    /// <summary>
    /// Adjust the repository events for the denormalized webhook information.
    /// </summary>
    /// <param name="owner">        Connection knowledge including the database connection.</param>
    /// <param name="executionOptions">           Execution Parameters.</param>
    /// <param name="sqlExecutionStep">       The execution step used for SQL emit.</param>
    /// <param name="batchNumber">  The batch number in the run.</param>
    /// <param name="messages">     The messages to store.</param>
    [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true)]
    private void RegisterDataReplicatorMessages(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, int batchNumber, List<Basics.DataReplicatorMessage> messages)
    {
        // A null or empty batch returns before any tracing, provider lookup or insert, so it
        // writes no rows and logs no events.
        if (messages == null || !messages.Any())
        {
            return;
        }

        // The batch number passed in appears in every trace line and event log below, which ties
        // all output of one call together.
        DraritixTrace.WriteLine(owner, executionOptions, $"Batch #{batchNumber}: Register {messages.Count:N0} messages.", "itgendci049");

        // The backing provider is resolved once and reused for the virtual column values, the
        // audit step and both bulk inserts.
        AnsiSqlProviderBase databaseProvider = LookupBackingDatabaseProvider(owner, executionOptions, sqlExecutionStep);

        #region Load the webhook explosion dictionary

        DraritixTrace.WriteLine(owner, executionOptions, $"Batch #{batchNumber}: Load incoming messages for trickle loading.", "itgendci050");

        // Marks the start of the whole registration. It is later used as DateStartedUtc on the
        // event log for the first bulk insert, so that log's start time covers loading as well as
        // inserting, while its duration value covers only the insert.
        DateTime started = DateTime.UtcNow;

        // Each column added below takes the current value and then increments it, so the 30 fixed
        // columns get ordinals 0 to 29 in declaration order.
        int colNum = 0;

        // The field collection is built for the explosion table name; the same collection is later
        // passed to InsertBulk as the target definition.
        EntityFieldCollection efc = BuildEntityFieldCollection(owner, executionOptions, sqlExecutionStep, GetWebhookExplosionTableName());

        // Rows are filled through positions looked up by column name further down, so reordering
        // these declarations changes ordinals but not which value lands in which column, as long
        // as the names match.
        efc.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, colNum++, "action",                      "char", null));
        efc.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, colNum++, "appl_client_id",              "string", null));
        efc.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, colNum++, "appl_partition_c",            "string", null));
        efc.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, colNum++, "data_container_id",           "string", null));
        efc.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, colNum++, "date_downloaded",             "datetime", null));
        efc.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, colNum++, "date_occurred",                "datetime", null));
        efc.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, colNum++, "date_received",                "datetime", null));
        efc.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, colNum++, "description",                  "string", null));
        efc.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, colNum++, "forwarded_flag",               "char", null));
        efc.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, colNum++, "draretro",                         "string", null));
        efc.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, colNum++, "ip_address_external_sender",   "string", null));
        efc.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, colNum++, "iuid",                         "string", null));
        efc.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, colNum++, "license_contract_code",        "string", null));
        efc.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, colNum++, "message_key",                  "string", null));
        efc.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, colNum++, "object_entity",                "string", null));
        efc.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, colNum++, "object_key",                   "string", null));
        efc.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, colNum++, "object_url",                   "string", null));
        efc.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, colNum++, "provider_name",                "string", null));
        efc.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, colNum++, "receiving_url",                "string", null));
        efc.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, colNum++, "session_id",                   "string", null));
        efc.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, colNum++, "subobject_entity",             "string", null));
        efc.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, colNum++, "subobject_key",                "string", null));
        efc.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, colNum++, "text_payload",                 "string", null));
        efc.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, colNum++, "type",                         "string", null));
        efc.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, colNum++, "verb",                         "string", null));
        // This decimal column receives the message Id when rows are filled.
        efc.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, colNum++, "cs_ref_key",                   "decimal", null));
        efc.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, colNum++, "cs_message_key",               "string", null));
        efc.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, colNum++, "date_occurred_server_local",    "datetime", null));
        // This column holds the replicated table a row was exploded for; it stays null when a
        // message is stored once without a target table.
        efc.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, colNum++, "table_full_qualified_name",     "string", null));
        // This column receives the shared batch timestamp for forwarded rows and null for rows
        // left unforwarded.
        efc.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, colNum++, "date_forwarded",               "datetime", null));

        // This call runs before efcs is built from efc.Values, so the definitions the result set
        // uses include whatever it adds to efc.
        AddWebhookExplosionColumns(owner, executionOptions, sqlExecutionStep, efc);

        // This definition collection serves both as the result set's field list and as the source
        // of the column positions used to index each row.
        var efcs = new DatabaseColumnDefinitionCollection(owner, executionOptions, efc.Values);

        // Positions are looked up by name instead of reusing the colNum ordinals, so the lookup
        // also holds if AddWebhookExplosionColumns affects the positions.
        int colActionNum           = efcs.GetPositionByColumnNameSafe(owner, executionOptions, "action");
        int colApplClientIdNum     = efcs.GetPositionByColumnNameSafe(owner, executionOptions, "appl_client_id");
        int colApplPartitionNum    = efcs.GetPositionByColumnNameSafe(owner, executionOptions, "appl_partition_c");
        int colDataContainerNum    = efcs.GetPositionByColumnNameSafe(owner, executionOptions, "data_container_id");
        int colDateDownloadedNum   = efcs.GetPositionByColumnNameSafe(owner, executionOptions, "date_downloaded");
        int colDateOccurredNum     = efcs.GetPositionByColumnNameSafe(owner, executionOptions, "date_occurred");
        int colDateReceivedNum     = efcs.GetPositionByColumnNameSafe(owner, executionOptions, "date_received");
        int colDescriptionNum      = efcs.GetPositionByColumnNameSafe(owner, executionOptions, "description");
        int colForwardedFlagNum    = efcs.GetPositionByColumnNameSafe(owner, executionOptions, "forwarded_flag");
        int colDraretroNum             = efcs.GetPositionByColumnNameSafe(owner, executionOptions, "draretro");
        int colIpNum               = efcs.GetPositionByColumnNameSafe(owner, executionOptions, "ip_address_external_sender");
        int colIuidNum             = efcs.GetPositionByColumnNameSafe(owner, executionOptions, "iuid");
        int colLicenseContractNum  = efcs.GetPositionByColumnNameSafe(owner, executionOptions, "license_contract_code");
        int colMessageKeyNum       = efcs.GetPositionByColumnNameSafe(owner, executionOptions, "message_key");
        int colObjectEntityNum     = efcs.GetPositionByColumnNameSafe(owner, executionOptions, "object_entity");
        int colObjectKeyNum        = efcs.GetPositionByColumnNameSafe(owner, executionOptions, "object_key");
        int colObjectUrlNum        = efcs.GetPositionByColumnNameSafe(owner, executionOptions, "object_url");
        int colProviderNameNum     = efcs.GetPositionByColumnNameSafe(owner, executionOptions, "provider_name");
        int colReceivingUrlNum     = efcs.GetPositionByColumnNameSafe(owner, executionOptions, "receiving_url");
        int colSessionIdNum        = efcs.GetPositionByColumnNameSafe(owner, executionOptions, "session_id");
        int colSubObjectEntityNum  = efcs.GetPositionByColumnNameSafe(owner, executionOptions, "subobject_entity");
        int colSubObjectKeyNum     = efcs.GetPositionByColumnNameSafe(owner, executionOptions, "subobject_key");
        int colTextPayloadNum      = efcs.GetPositionByColumnNameSafe(owner, executionOptions, "text_payload");
        int colTypeNum             = efcs.GetPositionByColumnNameSafe(owner, executionOptions, "type");
        int colVerbNum             = efcs.GetPositionByColumnNameSafe(owner, executionOptions, "verb");
        int colCsRefKeyNum         = efcs.GetPositionByColumnNameSafe(owner, executionOptions, "cs_ref_key");
        int colCsMessageKeyNum     = efcs.GetPositionByColumnNameSafe(owner, executionOptions, "cs_message_key");
        int colDateServerLocalNum  = efcs.GetPositionByColumnNameSafe(owner, executionOptions, "date_occurred_server_local");
        int colTableFullNum        = efcs.GetPositionByColumnNameSafe(owner, executionOptions, "table_full_qualified_name");
        // These lookups must name exactly the columns added above, or the positions would not
        // match the intended columns.
        int colDateForwardedNum    = efcs.GetPositionByColumnNameSafe(owner, executionOptions, "date_forwarded");

        // A single result set collects every exploded row of the whole batch for one bulk insert.
        var rs = new ResultSet(owner, executionOptions, Manager)
        {
            Fields = efcs
        };

        // The total field count, including added explosion columns, is passed to each sparse array
        // as its width.
        var cnt = rs.Fields.Count;

        ParameterList pars = new();

        // This fills pars with name/value pairs for virtual columns. They are computed once per
        // call and then copied into every row.
        FillWebhookExplosionVirtualColumns(owner, executionOptions, sqlExecutionStep, databaseProvider, pars, false);

        // The parameter names are turned into column positions, so each row can receive these
        // values by index without a name lookup per row.
        var precomputedWebhookExplosionsDictionary = pars.GetNameValues(owner, executionOptions).ToDictionarySafe(owner, executionOptions,
            kvp => efcs.GetPositionByColumnNameSafe(owner, executionOptions, kvp.Key),
            kvp => kvp.Value);

        // Message counters count each incoming message once. Row counters count every row written.
        // For example, one message whose topic maps to 3 replicated tables adds 1 to countMessages
        // and 3 to countRows.
        long countMessages = 0;
        long countMessagesForwarded = 0;
        long countMessagesNotForwarded = 0;
        long countRows = 0;
        long countRowsForwarded = 0;
        long countRowsNotForwarded = 0;
        // countDataContainers and countDataContainerGroups are both incremented once per
        // container/provider group, so they end with the same value.
        long countDataContainers = 0;
        // The container-level and partition-level forwarded and not-forwarded totals sum message
        // counts from the inner groups, not the number of containers or partitions.
        long countDataContainerMessagesForwarded = 0;
        long countDataContainerMessagesNotForwarded = 0;
        long countPartitions = 0;
        long countPartitionMessagesForwarded = 0;
        long countPartitionMessagesNotForwarded = 0;
        long countDataContainerGroups = 0;

        #endregion Load the webhook explosion dictionary
        #region Process the outstanding messages

        // Declared outside the loop and reassigned for every container/provider group.
        IDataProvider webhookProvider;

        // One timestamp is shared by the whole batch. It becomes date_forwarded on every forwarded
        // row and DateStartedUtc on the three summary event logs.
        DateTime started2 = DateTime.UtcNow;

        // Group per data container and process all topics.
        //
        foreach (var dataContainerAndProviderGroup in messages.GroupBy(m => new { DataContainerId = m.DataContainerID, Provider = m.ProviderName }).ToList())
        {
            // Per-group totals are added to the batch-wide container counters when the group
            // finishes.
            long countGroupMessagesForwarded = 0;
            long countGroupMessagesNotForwarded = 0;

            countDataContainerGroups++;

            // Messages that share a data container but differ in provider name fall into separate
            // groups, and the container is maintained and looked up once per group.
            string dataContainerId = dataContainerAndProviderGroup.Key.DataContainerId;
            string providerName = dataContainerAndProviderGroup.Key.Provider;

            DraritixTrace.WriteLine(owner, executionOptions, $"Batch #{batchNumber}: Process messages for provider '{providerName}' and data container ID '{dataContainerId}'.", "itgendci051");

            // The container is fetched or maintained with true as the last argument. A null result
            // is handled later by treating every partition of the group as unknown.
            DcDataContainer dataContainer = MaintainDataContainer(owner, executionOptions, sqlExecutionStep, dataContainerId, true);

            #region Load the webook explosion dictionary

            // The active data provider for this container supplies the table metadata. Without
            // one, no message of the group gets explosion tables.
            webhookProvider = Manager.GetActiveDataProviderByDataContainerId(owner, executionOptions, dataContainerId);

            // All webhooks enabled.
            Dictionary<string, string[]> dictionaryTableFullQualifiedNameByWebhookTopicNames;

            if (webhookProvider != null)
            {
                // This builds a map from table Name to the full names of all tables replicated by
                // webhook. Tables that share a Name land under one key; for example, two webhook
                // tables named "orders" in different schemas give one entry holding both full
                // names. The key is later matched against the message topic.
                dictionaryTableFullQualifiedNameByWebhookTopicNames = webhookProvider.GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep).Values
                    .Where(t => t.ReplicationMethod == DatabaseTableReplicationMethod.Webhook)
                    .GroupBy(t => t.Name)
                    .ToDictionarySafe(owner, executionOptions,
                        t => t.Key,
                        t => t.Select(objectDefinition => objectDefinition.FullName).ToArray());

                // The count reported here is the number of distinct table names, not the number of
                // tables.
                DraritixTrace.WriteLine(owner, executionOptions, $"Batch #{batchNumber}: There are {dictionaryTableFullQualifiedNameByWebhookTopicNames.Count:N0} tables associated with webhooks for provider '{providerName}'.", "itgendci052");
            }
            else
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Batch #{batchNumber}: There are no tables associated with webhooks for provider '{providerName}'.", "itgendci053");
                // A null map stands for "no provider". It leads to the same outcome as a topic
                // with no match: no explosion tables.
                dictionaryTableFullQualifiedNameByWebhookTopicNames = null;
            }

            #endregion Load the webook explosion dictionary

            // Group per partition in a data container.
            //
            foreach (var p2 in dataContainerAndProviderGroup.GroupBy(s => s.ApplicationPartition))
            {
                // These totals are added to the batch-wide partition counters once all topic
                // groups of the partition are done.
                long countGroupPartitionMessagesForwarded = 0;
                long countGroupPartitionMessagesNotForwarded = 0;

                // Messages are grouped by ApplicationPartition, so this id is both the dictionary
                // key for the repository partition and the value compared with table partitions
                // below.
                string partitionId = p2.Key;

                DraritixTrace.WriteLine(owner, executionOptions, $"Batch #{batchNumber}: Process messages for partition '{partitionId}' on provider '{providerName}' and data container ID '{dataContainerId}'.", "itgendci054");

                DcPartition partition;

                if (dataContainer != null)
                {
                    // When the id is absent, TryGetValue leaves partition null, and every message
                    // of this partition is later stored as forwarded.
                    dataContainer.Partitions.TryGetValue(partitionId, out partition);

                    if (partition == null)
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, $"Batch #{batchNumber}: Partition '{partitionId}' is not registered in the repository.", "itgendci055");
                    }
                }
                else
                {
                    // With no data container there is no partition to look up, so the partition is
                    // treated as not replicated.
                    partition = null;
                    DraritixTrace.WriteLine(owner, executionOptions, $"Batch #{batchNumber}: Partition '{partitionId}' is unknown in the repository.", "itgendci056");
                }

                // Within a partition, messages are grouped by the pair of object and sub-object
                // entity; each pair yields one topic and one set of explosion tables.
                foreach (var webhookTopicGroup in p2.GroupBy(s => new { s.ObjectEntity, s.SubObjectEntity }))
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Batch #{batchNumber}: Process messages for object/sub-object '{webhookTopicGroup.Key.ObjectEntity}/{webhookTopicGroup.Key.SubObjectEntity}' on partition '{partitionId}', provider '{providerName}' and data container ID '{dataContainerId}'.", "itgendci057");

                    // This composite key gathers the grouping levels; its PartitionId is what
                    // table partitions are matched against.
                    var webhookTopicKey = new
                    {
                        Provider = dataContainerAndProviderGroup.Key.Provider,
                        DataContainerId = dataContainerId,
                        PartitionId = partitionId,
                        webhookTopicGroup.Key.ObjectEntity,
                        webhookTopicGroup.Key.SubObjectEntity
                    };

                    // Combines SubObjectEntity and ObjectEntity into the topic name looked up in
                    // the table map. An empty result is handled by the next checks as a message
                    // without a topic.
                    string webhookTopic = ExtensionMethods.IfNullOrEmpty(webhookTopicKey.SubObjectEntity, webhookTopicKey.ObjectEntity);

                    List<string> explosionTables;

                    if (dictionaryTableFullQualifiedNameByWebhookTopicNames != null)
                    {
                        if (!string.IsNullOrEmpty(webhookTopic))
                        {
                            // The lookup is by exact key, so the topic must equal a table Name
                            // from the metadata for any table to be considered.
                            if (dictionaryTableFullQualifiedNameByWebhookTopicNames.TryGetValue(webhookTopic, out var tables))
                            {
                                // Sized for the best case, where every table with this name is
                                // replicated for the partition.
                                explosionTables = new List<string>(tables.Length);

                                int countInteresting = 0;
                                int countNotInteresting = 0;

                                foreach (string tableFullName in tables)
                                {
                                    // A table counts only if the repository data container knows
                                    // it by full name and one of its table partitions has a
                                    // DatabaseName equal to the message partition id. Every other
                                    // case is counted as not interesting and gets no row.
                                    if (dataContainer != null && dataContainer.Tables.TryGetValue(tableFullName, out var table))
                                    {
                                        if (table.TablePartitions.Any(tp => tp.DatabaseName == webhookTopicKey.PartitionId))
                                        {
                                            explosionTables.Add(tableFullName);

                                            countInteresting++;
                                        }
                                        else
                                        {
                                            countNotInteresting++;
                                        }
                                    }
                                    else
                                    {
                                        countNotInteresting++;
                                    }
                                }

                                // With a single candidate table, the trace names it directly; with
                                // several, only the counts are reported.
                                if (tables.Length == 1)
                                {
                                    if (countInteresting == 0)
                                    {
                                        DraritixTrace.WriteLine(owner, executionOptions, $"Batch #{batchNumber}: Webhook topic '{webhookTopic}' is not used by a replicated table.", "itgendci058");
                                    }
                                    else
                                    {
                                        DraritixTrace.WriteLine(owner, executionOptions, $"Batch #{batchNumber}: Webhook topic '{webhookTopic}' is used by the replicated table '{tables[0]}'.", "itgendci059");
                                    }
                                }
                                else
                                {
                                    DraritixTrace.WriteLine(owner, executionOptions, $"Batch #{batchNumber}: Webhook topic '{webhookTopic}' is used by {countInteresting:N0} replicated tables. The other {countNotInteresting:N0} tables are not replicated.", "itgendci060");
                                }
                            }
                            else
                            {
                                DraritixTrace.WriteLine(owner, executionOptions, $"Batch #{batchNumber}: Object/sub-object of the message has no associated webhook topics for the topic '{webhookTopic}' on provider '{providerName}'.", "itgendci061");
                                // No matching table name for the topic, so the messages of this
                                // group are stored without a target table.
                                explosionTables = null;
                            }
                        }
                        else
                        {
                            DraritixTrace.WriteLine(owner, executionOptions, $"Batch #{batchNumber}: Object/sub-object of the message has no webhook topic on provider '{providerName}'.", "itgendci062");
                            // An empty topic cannot be looked up, so the group is stored without
                            // target tables.
                            explosionTables = null;
                        }
                    }
                    else
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, $"Batch #{batchNumber}: There are no webhook topics associated on provider '{providerName}'.", "itgendci063");
                        // Without provider metadata, every topic group of this container is stored
                        // without target tables.
                        explosionTables = null;
                    }

                    // The three branches below choose one flag and forwarding date for the whole
                    // topic group; every row of the group shares them.
                    char forwardedFlag;
                    DateTime? dateForwarded;

                    // An unregistered partition marks the group forwarded. If matching tables were
                    // found, each still gets its own row flagged 'Y'.
                    if (partition == null)
                    {
                        // Partition not replicated, so nothing to do with this partition but mark as forwarded.
                        //
                        DraritixTrace.WriteLine(owner, executionOptions, $"Batch #{batchNumber}: Partition '{partitionId}' is not replicated. Mark incoming messages on webhook topic '{webhookTopic}' as processed.", "itgendci064");
                        // A list holding one null entry makes the row loop write exactly one row
                        // per message, with a null table name, instead of skipping the message.
                        if (explosionTables == null || explosionTables.Count == 0)
                        {
                            // Store each message once, with a null table_full_qualified_name.
                            explosionTables = new List<string> { null };
                        }
                        // A 'Y' flag always comes with the batch timestamp as forwarding date.
                        forwardedFlag = 'Y';
                        dateForwarded = started2;
                    }
                    else if (explosionTables == null || explosionTables.Count == 0)
                    {
                        // For a replicated partition with no matching table, each message is still
                        // written once, with a null table name, so it is kept in the repository.
                        explosionTables = new List<string> { null };

                        // Partition is replicated, but no webhooks to call, so enter with message marked as processed.
                        DraritixTrace.WriteLine(owner, executionOptions, $"Batch #{batchNumber}: There are no replicated tables for webhook event. Store incoming message and mark as processed.", "itgendci065");
                        // These messages have no table to feed, so they are stored as already
                        // forwarded.
                        forwardedFlag = 'Y';
                        dateForwarded = started2;
                    }
                    else
                    {
                        // Process the event, so mark as unhandled.
                        DraritixTrace.WriteLine(owner, executionOptions, $"Batch #{batchNumber}: There are replicated tables for webhook event of partition '{partitionId}'. Store incoming message as available for processing.", "itgendci066");
                        // Only this branch leaves rows unforwarded, with a null forwarding date,
                        // and only when at least one replicated table matched the topic and
                        // partition.
                        forwardedFlag = 'N';
                        dateForwarded = null;
                    }

                    // Local counts feed the per-topic trace line after the loop.
                    int countLocalMessages = 0;
                    int countLocalMessageRecords = 0;

                    // Rows are the product of messages and explosion tables. For example, 4
                    // messages and 3 tables give 12 rows, adding 4 to the message counters and 12
                    // to the row counters.
                    foreach (var webhookMessage in webhookTopicGroup)
                    {
                        foreach (string explosionTable in explosionTables)
                        {
                            // 18 + 12 is 30, the number of fixed columns filled below. Added to
                            // the precomputed virtual columns, this gives the number of entries
                            // each row receives.
                            int colCnt = precomputedWebhookExplosionsDictionary.Count + 18 + 12;

                            // A new sparse array is taken for every row, because each row is added
                            // to the result set and must not share storage with another.
                            ISparseArray sa = SparseArray.CreateWithPooling(owner, executionOptions, colCnt, cnt, null);

                            // The precomputed values are written first, so if a fixed column
                            // shared a position with one, the message value below would overwrite
                            // it.
                            foreach (var kvp in precomputedWebhookExplosionsDictionary)
                            {
                                sa[kvp.Key] = kvp.Value;
                            }

                            sa[colActionNum]           = webhookMessage.Action;
                            sa[colApplClientIdNum]     = webhookMessage.ApplClientId;
                            sa[colApplPartitionNum]    = webhookMessage.ApplicationPartition;
                            sa[colDataContainerNum]    = webhookMessage.DataContainerID;
                            // date_downloaded takes the message's creation time, not a separate
                            // download time.
                            sa[colDateDownloadedNum]   = webhookMessage.DateCreatedUtc;
                            sa[colDateOccurredNum]     = webhookMessage.DateOccurredUtc;
                            sa[colDateReceivedNum]     = webhookMessage.DateReceivedUtc;
                            sa[colDescriptionNum]      = webhookMessage.Description;
                            // The flag chosen for the topic group is written into every row of the
                            // group.
                            sa[colForwardedFlagNum]    = forwardedFlag;
                            sa[colDraretroNum]             = webhookMessage.Draretro;
                            // The external sender column takes the message's IPv6 address
                            // property.
                            sa[colIpNum]               = webhookMessage.IpV6AddressExternalSender;
                            sa[colIuidNum]             = webhookMessage.Iuid;
                            sa[colLicenseContractNum]  = webhookMessage.LicenseContractCode;
                            sa[colMessageKeyNum]       = webhookMessage.MessageKey;
                            sa[colObjectEntityNum]     = webhookMessage.ObjectEntity;
                            sa[colObjectKeyNum]        = webhookMessage.ObjectKey;
                            sa[colObjectUrlNum]        = webhookMessage.ObjectUrl;
                            sa[colProviderNameNum]     = webhookMessage.ProviderName;
                            sa[colReceivingUrlNum]     = webhookMessage.ReceivingUrl;
                            sa[colSessionIdNum]        = webhookMessage.SessionID;
                            sa[colSubObjectEntityNum]  = webhookMessage.SubObjectEntity;
                            sa[colSubObjectKeyNum]     = webhookMessage.SubObjectKey;
                            sa[colTextPayloadNum]      = webhookMessage.TextPayload;
                            sa[colTypeNum]             = webhookMessage.Type;
                            sa[colVerbNum]             = webhookMessage.Verb;
                            // cs_ref_key takes the message Id.
                            sa[colCsRefKeyNum]         = webhookMessage.Id;
                            sa[colCsMessageKeyNum]     = webhookMessage.CustomerServiceMessageKey;
                            sa[colDateServerLocalNum]  = webhookMessage.DateOccurredServerLocal;
                            // This is null for the single-row cases and a full table name for
                            // exploded rows.
                            sa[colTableFullNum]        = explosionTable;
                            sa[colDateForwardedNum]    = dateForwarded;

                            // Rows are added in iteration order of the groups; the whole set is
                            // inserted in one bulk call after all groups are done.
                            rs.Data.Add(sa);

                            countLocalMessageRecords++;
                            countRows++;

                            // Row counters are raised per written row, so a message exploded over
                            // several tables counts several times here.
                            if (forwardedFlag == 'Y')
                            {
                                countRowsForwarded++;
                            }
                            else if (forwardedFlag == 'N')
                            {
                                countRowsNotForwarded++;
                            }
                        }

                        // Message counters run once per message after its inner table loop,
                        // whatever number of rows that message produced.
                        countLocalMessages++;
                        countMessages++;

                        if (forwardedFlag == 'Y')
                        {
                            countMessagesForwarded++;
                            countGroupPartitionMessagesForwarded++;
                            countGroupMessagesForwarded++;
                        }
                        else if (forwardedFlag == 'N')
                        {
                            countMessagesNotForwarded++;
                            countGroupPartitionMessagesNotForwarded++;
                            countGroupMessagesNotForwarded++;
                        }
                    }

                    // The wording of the trace depends on the group's flag: 'Y' groups are
                    // reported as handled and 'N' groups as registered for processing.
                    if (forwardedFlag == 'Y')
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, $"Batch #{batchNumber}: Handled {countLocalMessageRecords:N0} irrelevant messages from webhook explosion on {countLocalMessages:N0} messages for object/sub-object '{webhookTopicGroup.Key.ObjectEntity}/{webhookTopicGroup.Key.SubObjectEntity}'.", "itgendci067");
                    }
                    else
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, $"Batch #{batchNumber}: Registered {countLocalMessageRecords:N0} unprocessed messages from webhook explosion on {countLocalMessages:N0} messages for object/sub-object '{webhookTopicGroup.Key.ObjectEntity}/{webhookTopicGroup.Key.SubObjectEntity}'.", "itgendci068");
                    }
                }

                // Each partition group adds one partition and its message totals to the batch-wide
                // counters.
                countPartitions++;
                countPartitionMessagesForwarded += countGroupPartitionMessagesForwarded;
                countPartitionMessagesNotForwarded += countGroupPartitionMessagesNotForwarded;
            }

            // Runs once per container/provider group, matching countDataContainerGroups.
            countDataContainers++;
            countDataContainerMessagesForwarded += countGroupMessagesForwarded;
            countDataContainerMessagesNotForwarded += countGroupMessagesNotForwarded;
        }

        // Log summaries.

        string eventDescriptionTotal = $"Batch #{batchNumber} summary: Registered {countRows:N0} rows from webhook explosion on {countMessages:N0} messages across {countPartitions:N0} partitions and {countDataContainers:N0} data containers. The batch was handled in {countDataContainerGroups:N0} data container groups.";

        // The total summary goes both to the trace and to the event log, using the same text.
        DraritixTrace.WriteLine(owner, executionOptions, eventDescriptionTotal, "itgendci068");
        // The event values are passed as text; the final false argument is the same for all event
        // log calls here.
        RegisterEventLog(owner, executionOptions, sqlExecutionStep, new DcEventLog(owner, executionOptions,
            "itgendch628", eventDescriptionTotal,
            value1: $"{batchNumber}",
            value2: $"{countRows}",
            value3: $"{countMessages}",
            value4: $"{countPartitions}",
            value5: $"{countDataContainers}"
        )
        {
            DateStartedUtc = started2
        }
        , false
        );

        // These totals cover only 'Y' rows and messages; the partition and container figures are
        // sums of forwarded messages.
        string eventDescriptionForwarded = $"Batch #{batchNumber} summary: Inserted as forwarded were {countRowsForwarded:N0} rows on {countMessagesForwarded:N0} messages across {countPartitionMessagesForwarded:N0} partitions and {countDataContainerMessagesForwarded:N0} data containers.";

        DraritixTrace.WriteLine(owner, executionOptions, eventDescriptionForwarded, "itgendci069");
        RegisterEventLog(owner, executionOptions, sqlExecutionStep, new DcEventLog(owner, executionOptions,
            "itgendch629", eventDescriptionForwarded,
            value1: $"{batchNumber}",
            value2: $"{countRowsForwarded}",
            value3: $"{countMessagesForwarded}",
            value4: $"{countPartitionMessagesForwarded}",
            value5: $"{countDataContainerMessagesForwarded}"
        )
        {
            DateStartedUtc = started2
        }
        , false
        );

        // These totals cover only 'N' rows and messages. Together with the forwarded totals they
        // add up to the overall row and message counts, since the flag is always 'Y' or 'N'.
        string eventDescriptionNotForwarded = $"Batch #{batchNumber} summary: Inserted as non-forwarded were {countRowsNotForwarded:N0} rows on {countMessagesNotForwarded:N0} messages across {countPartitionMessagesNotForwarded:N0} partitions and {countDataContainerMessagesNotForwarded:N0} data containers.";

        DraritixTrace.WriteLine(owner, executionOptions, eventDescriptionNotForwarded, "itgendci070");
        RegisterEventLog(owner, executionOptions, sqlExecutionStep, new DcEventLog(owner, executionOptions,
            "itgendch630", eventDescriptionNotForwarded,
            value1: $"{batchNumber}",
            value2: $"{countRowsNotForwarded}",
            value3: $"{countMessagesNotForwarded}",
            value4: $"{countPartitionMessagesNotForwarded}",
            value5: $"{countDataContainerMessagesNotForwarded}"
        )
        {
            DateStartedUtc = started2
        }
        , false
        );
        #endregion Process the outstanding messages
        #region Store the full messages with original event order for a correct resolve of the latest values

        // Audit values are completed on the full result set for the explosion table before it is
        // inserted.
        Manager.CompleteAudit(owner, executionOptions, rs, databaseProvider, account: null, GetWebhookExplosionTableName(), "repository");

        {
            // This timer measures only the lock wait plus the bulk insert, for the duration value
            // of the event below.
            DateTime started3 = DateTime.UtcNow;

            ActionResultStatus actionResultStatus;
            InsertResponse insertResponse;

            // The first bulk insert is serialized on repositoryInsertLock. The batch size is read
            // inside the lock, just before the insert.
            lock (repositoryInsertLock)
            {
                long? bulkInsertBatchSize = GetBulkInsertBatchSize();

                (actionResultStatus, insertResponse) = databaseProvider.InsertBulk(owner, executionOptions, sqlExecutionStep, efc, rs, bulkInsertBatchSize, null);

                // The statistic rises by 1 per call, not by the number of rows inserted.
                IncreaseStatistic(owner, executionOptions, sqlExecutionStep, "count-metadata-incoming-messages-register", 1);
            }

            // A non-success status throws. The insert event log and the optional second table load
            // are then skipped.
            if (!actionResultStatus.IsSuccessState())
            {
                throw new DraritixSystemException(owner, executionOptions, "itgendch060", $"Result status for table '{efc.FullQualifiedName}' must be successful, but it was '{actionResultStatus}'.");
            }

            // Elapsed milliseconds since the insert step began, reported as value1.
            double retrievalTook = (DateTime.UtcNow - started3).TotalMilliseconds;

            // DateStartedUtc uses the method start, while value1 holds only the insert duration.
            RegisterEventLog(owner, executionOptions, sqlExecutionStep, new DcEventLog(owner, executionOptions
                                                               , "itgendch062"          // p_event_name
                                                               , $"Stored {insertResponse.RowsInserted:N0} webhook events in local queue in database."
                                                               , value1          : $"{retrievalTook:N0}"
                                                               , value2          : $"{insertResponse.RowsInserted:N0}"
                                                               )
            {
                DateStartedUtc = started
            }
            , false
            );
        }
        #region Load my incoming messages in a separate table

        // The second table is written only when LoadMyMessages is set; otherwise only a trace line
        // is written.
        if (LoadMyMessages)
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"Batch #{batchNumber}: Load my incoming messages.", "itgendci071");

            // Start time for the second load, used as DateStartedUtc on its event log.
            DateTime started4 = DateTime.UtcNow;

            int colNum2 = 0;

            // This second table has 28 fixed columns: the first 28 of the explosion table, without
            // table_full_qualified_name or date_forwarded.
            EntityFieldCollection efcMyData = BuildEntityFieldCollection(owner, executionOptions, sqlExecutionStep, GetWebhookEventTableName());

            efcMyData.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, colNum2++, "action",               "char", null));
            efcMyData.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, colNum2++, "appl_client_id",       "string", null));
            efcMyData.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, colNum2++, "appl_partition_c",     "string", null));
            efcMyData.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, colNum2++, "data_container_id",    "string", null));
            efcMyData.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, colNum2++, "date_downloaded",      "datetime", null));
            efcMyData.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, colNum2++, "date_occurred",         "datetime", null));
            efcMyData.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, colNum2++, "date_received",         "datetime", null));
            efcMyData.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, colNum2++, "description",           "string", null));
            efcMyData.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, colNum2++, "forwarded_flag",        "char", null));
            efcMyData.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, colNum2++, "draretro",                  "string", null));
            efcMyData.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, colNum2++, "ip_address_external_sender", "string", null));
            efcMyData.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, colNum2++, "iuid",                  "string", null));
            efcMyData.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, colNum2++, "license_contract_code", "string", null));
            efcMyData.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, colNum2++, "message_key",           "string", null));
            efcMyData.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, colNum2++, "object_entity",         "string", null));
            efcMyData.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, colNum2++, "object_key",            "string", null));
            efcMyData.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, colNum2++, "object_url",            "string", null));
            efcMyData.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, colNum2++, "provider_name",         "string", null));
            efcMyData.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, colNum2++, "receiving_url",         "string", null));
            efcMyData.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, colNum2++, "session_id",            "string", null));
            efcMyData.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, colNum2++, "subobject_entity",      "string", null));
            efcMyData.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, colNum2++, "subobject_key",         "string", null));
            efcMyData.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, colNum2++, "text_payload",          "string", null));
            efcMyData.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, colNum2++, "type",                  "string", null));
            efcMyData.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, colNum2++, "verb",                  "string", null));
            efcMyData.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, colNum2++, "cs_ref_key",            "decimal", null));
            efcMyData.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, colNum2++, "cs_message_key",        "string", null));
            efcMyData.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, colNum2++, "date_occurred_server_local", "datetime", null));

            // The same explosion column call is applied to this collection, so both tables share
            // whatever columns it adds.
            AddWebhookExplosionColumns(owner, executionOptions, sqlExecutionStep, efcMyData);

            var rsMyData = new ResultSet(owner, executionOptions, Manager);

            // Positions and field count come from this collection, not from the first table's
            // efcs.
            DatabaseColumnDefinitionCollection efcMyDatad = new(owner, executionOptions, efcMyData.Values);

            rsMyData.Fields = efcMyDatad;

            // These lookups must match the 28 column names declared above, or values would go to
            // the wrong positions.
            int colActionMyNum          = efcMyDatad.GetPositionByColumnNameSafe(owner, executionOptions, "action");
            int colApplClientIdMyNum    = efcMyDatad.GetPositionByColumnNameSafe(owner, executionOptions, "appl_client_id");
            int colApplPartitionMyNum   = efcMyDatad.GetPositionByColumnNameSafe(owner, executionOptions, "appl_partition_c");
            int colDataContainerMyNum   = efcMyDatad.GetPositionByColumnNameSafe(owner, executionOptions, "data_container_id");
            int colDateDownloadedMyNum  = efcMyDatad.GetPositionByColumnNameSafe(owner, executionOptions, "date_downloaded");
            int colDateOccurredMyNum    = efcMyDatad.GetPositionByColumnNameSafe(owner, executionOptions, "date_occurred");
            int colDateReceivedMyNum    = efcMyDatad.GetPositionByColumnNameSafe(owner, executionOptions, "date_received");
            int colDescriptionMyNum     = efcMyDatad.GetPositionByColumnNameSafe(owner, executionOptions, "description");
            int colForwardedFlagMyNum   = efcMyDatad.GetPositionByColumnNameSafe(owner, executionOptions, "forwarded_flag");
            int colDraretroMyNum            = efcMyDatad.GetPositionByColumnNameSafe(owner, executionOptions, "draretro");
            int colIpMyNum              = efcMyDatad.GetPositionByColumnNameSafe(owner, executionOptions, "ip_address_external_sender");
            int colIuidMyNum            = efcMyDatad.GetPositionByColumnNameSafe(owner, executionOptions, "iuid");
            int colLicenseContractMyNum = efcMyDatad.GetPositionByColumnNameSafe(owner, executionOptions, "license_contract_code");
            int colMessageKeyMyNum      = efcMyDatad.GetPositionByColumnNameSafe(owner, executionOptions, "message_key");
            int colObjectEntityMyNum    = efcMyDatad.GetPositionByColumnNameSafe(owner, executionOptions, "object_entity");
            int colObjectKeyMyNum       = efcMyDatad.GetPositionByColumnNameSafe(owner, executionOptions, "object_key");
            int colObjectUrlMyNum       = efcMyDatad.GetPositionByColumnNameSafe(owner, executionOptions, "object_url");
            int colProviderNameMyNum    = efcMyDatad.GetPositionByColumnNameSafe(owner, executionOptions, "provider_name");
            int colReceivingUrlMyNum    = efcMyDatad.GetPositionByColumnNameSafe(owner, executionOptions, "receiving_url");
            int colSessionIdMyNum       = efcMyDatad.GetPositionByColumnNameSafe(owner, executionOptions, "session_id");
            int colSubObjectEntityMyNum = efcMyDatad.GetPositionByColumnNameSafe(owner, executionOptions, "subobject_entity");
            int colSubObjectKeyMyNum    = efcMyDatad.GetPositionByColumnNameSafe(owner, executionOptions, "subobject_key");
            int colTextPayloadMyNum     = efcMyDatad.GetPositionByColumnNameSafe(owner, executionOptions, "text_payload");
            int colTypeMyNum            = efcMyDatad.GetPositionByColumnNameSafe(owner, executionOptions, "type");
            int colVerbMyNum            = efcMyDatad.GetPositionByColumnNameSafe(owner, executionOptions, "verb");
            int colCsRefKeyMyNum        = efcMyDatad.GetPositionByColumnNameSafe(owner, executionOptions, "cs_ref_key");
            int colCsMessageKeyMyNum    = efcMyDatad.GetPositionByColumnNameSafe(owner, executionOptions, "cs_message_key");
            int colDateServerLocalMyNum = efcMyDatad.GetPositionByColumnNameSafe(owner, executionOptions, "date_occurred_server_local");

            var cntMyData = rsMyData.Fields.Count;

            // The virtual columns are filled again into a fresh list, and their positions are
            // resolved against this table's definitions.
            ParameterList parsMyData = new();

            FillWebhookExplosionVirtualColumns(owner, executionOptions, sqlExecutionStep, databaseProvider, parsMyData, false);

            var precomputedMyExplosionsDictionary = parsMyData.GetNameValues(owner, executionOptions).ToDictionarySafe(owner, executionOptions,
                kvp => efcMyDatad.GetPositionByColumnNameSafe(owner, executionOptions, kvp.Key),
                kvp => kvp.Value);

            // Iterates the original list in the given order, writing exactly one row per message
            // with no grouping or explosion, unlike the first table.
            foreach (var webhookMessage in messages)
            {
                // 28 is the number of fixed columns written below for each row.
                int colMyCnt = precomputedMyExplosionsDictionary.Count + 28;

                // As above, each row gets its own sparse array, sized by this table's field count.
                ISparseArray sa = SparseArray.CreateWithPooling(owner, executionOptions, colMyCnt, cntMyData, null);

                foreach (var kvp in precomputedMyExplosionsDictionary)
                {
                    sa[kvp.Key] = kvp.Value;
                }

                sa[colActionMyNum]           = webhookMessage.Action;
                sa[colApplClientIdMyNum]     = webhookMessage.ApplClientId;
                sa[colApplPartitionMyNum]    = webhookMessage.ApplicationPartition;
                sa[colDataContainerMyNum]    = webhookMessage.DataContainerID;
                sa[colDateDownloadedMyNum]   = webhookMessage.DateCreatedUtc;
                sa[colDateOccurredMyNum]     = webhookMessage.DateOccurredUtc;
                sa[colDateReceivedMyNum]     = webhookMessage.DateReceivedUtc;
                sa[colDescriptionMyNum]      = webhookMessage.Description;
                // Every row in this table is written with forwarded flag 'N', whatever flag its
                // message got in the first table.
                sa[colForwardedFlagMyNum]    = 'N';
                sa[colDraretroMyNum]             = webhookMessage.Draretro;
                sa[colIpMyNum]               = webhookMessage.IpV6AddressExternalSender;
                sa[colIuidMyNum]             = webhookMessage.Iuid;
                sa[colLicenseContractMyNum]  = webhookMessage.LicenseContractCode;
                sa[colMessageKeyMyNum]       = webhookMessage.MessageKey;
                sa[colObjectEntityMyNum]     = webhookMessage.ObjectEntity;
                sa[colObjectKeyMyNum]        = webhookMessage.ObjectKey;
                sa[colObjectUrlMyNum]        = webhookMessage.ObjectUrl;
                sa[colProviderNameMyNum]     = webhookMessage.ProviderName;
                sa[colReceivingUrlMyNum]     = webhookMessage.ReceivingUrl;
                sa[colSessionIdMyNum]        = webhookMessage.SessionID;
                sa[colSubObjectEntityMyNum]  = webhookMessage.SubObjectEntity;
                sa[colSubObjectKeyMyNum]     = webhookMessage.SubObjectKey;
                sa[colTextPayloadMyNum]      = webhookMessage.TextPayload;
                sa[colTypeMyNum]             = webhookMessage.Type;
                sa[colVerbMyNum]             = webhookMessage.Verb;
                sa[colCsRefKeyMyNum]         = webhookMessage.Id;
                sa[colCsMessageKeyMyNum]     = webhookMessage.CustomerServiceMessageKey;
                sa[colDateServerLocalMyNum]  = webhookMessage.DateOccurredServerLocal;

                // Rows follow message order, giving one row per incoming message.
                rsMyData.Data.Add(sa);
            }

            // Audit values are completed for the second table's result set before its insert.
            Manager.CompleteAudit(owner, executionOptions, rsMyData, databaseProvider, account: null, GetWebhookEventTableName(), "repository");

            {
                DateTime started5 = DateTime.UtcNow;

                // Unlike the first insert, this one is not taken under repositoryInsertLock.
                long? bulkInsertBatchSize2 = GetBulkInsertBatchSize();

                (ActionResultStatus actionResultStatus2, InsertResponse insertResponse2) = databaseProvider.InsertBulk(owner, executionOptions, sqlExecutionStep, efcMyData, rsMyData, bulkInsertBatchSize2, null);

                // Raised by 1 per call, after the insert and before its status is checked.
                IncreaseStatistic(owner, executionOptions, sqlExecutionStep, "count-metadata-my-incoming-messages-register", 1);

                // A failed insert here throws after the first table has already been written.
                if (!actionResultStatus2.IsSuccessState())
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgendch177", $"Result status for table '{efcMyData.FullQualifiedName}' must be successful, but it was '{actionResultStatus2}'.");
                }

                // Duration covers only this bulk insert.
                double retrievalTook = (DateTime.UtcNow - started5).TotalMilliseconds;

                // The rows-inserted value is formatted as a plain number here, without the
                // grouping used in the first table's event.
                RegisterEventLog(owner, executionOptions, sqlExecutionStep, new DcEventLog(owner, executionOptions
                                                                   , "itgendch178"          // p_event_name
                                                                   , $"Stored {insertResponse2.RowsInserted:N0} webhook events in my local queue in database."
                                                                   , value1          : $"{retrievalTook:N0}"
                                                                   , value2          : $"{insertResponse2.RowsInserted}"
                                                                   )
                {
                    DateStartedUtc = started4
                }
                , false
                );
            }

        }
        else
        {
            // No rows are written to the second table when the setting is off.
            DraritixTrace.WriteLine(owner, executionOptions, $"Batch #{batchNumber}: Skip loading my incoming messages, since not activated.", "itgendci072");
        }

        #endregion Load only my incoming messages in a separate table
        #endregion Store the full messages with original event order for a correct resolve of the latest values
    }
}
