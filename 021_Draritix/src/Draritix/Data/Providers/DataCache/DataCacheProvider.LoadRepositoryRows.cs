/*
 * Four private loaders each read one table in full through FetchRowsAndCount, with no sort or
 * filter, and turn its rows into pooled SparseArray instances added to a ConcurrentBag the caller
 * supplies. Each loader first resolves the position of every column it needs by name in the
 * fetched ResultSet. It then copies each row's values by index into a fixed order that defines the
 * cached layout for that kind of row. All four end their rows with the same twelve columns named
 * by the Get...ColumnName methods. The loaders read nothing from one another and share only the
 * bag and the pool, so rows from all four tables end up mixed in one unordered collection.
 */
using Draritix.Basics;

using System.Collections.Concurrent;

namespace Draritix.Data.Providers.DataCache;

#nullable enable

public partial class DataCacheProvider
  :GenericServiceDataProvider
{
  /// <summary>
  /// Copies every object action row into a pooled sparse array and adds it to the shared result
  /// bag. ConcurrentBag keeps no insertion order, so readers of the bag must not depend on row
  /// order, either within this table or against rows from the other loaders.
  /// </summary>
  private void LoadObjectActions(GlobalState gs, ExecutionOptions eo, SqlExecutionStep sqlExecutionStep, IProviderManager thisIProviderManager, SparseArrayPool sparseArrayPool, ConcurrentBag<ISparseArray> resultBag)
  {
    // FetchRowsAndCount assigns source through its out parameter. Both the field positions and the
    // rows below are then read from this one ResultSet, so every position indexes only into rows
    // of this fetch.
    ResultSet  source;

    // No sort and no filter are passed, so every row the fetch returns is copied.
    FetchRowsAndCount(gs, eo, sqlExecutionStep,
      GetIncomingMessageStatisticsTableName(), 
      null, // SortExpression sort,
      null, // FilterGroup where,
      out source, 
      out var sourceRowCount,
      0
      );
  
    // Each position is resolved by column name, so the order of columns in the fetched result does
    // not affect the output layout. Only the order in the value list below does.
    int pos_id                     = source.Fields.GetPositionByColumnNameSafe(gs, eo, CC_METADATA_PRIMARY_KEY_FIELD_NAME);
    // The lookup order here does not match the output order. For example, action is the second
    // column looked up, but it lands at index 4 of the cached row, after id, provider_name,
    // data_container_id and appl_partition_c.
    int pos_action                 = source.Fields.GetPositionByColumnNameSafe(gs, eo, "action");
    // The received-first and received-last dates land at indexes 7 and 8 of the cached row, right
    // after subobject_entity at index 6.
    int pos_date_received_first    = source.Fields.GetPositionByColumnNameSafe(gs, eo, "date_received_first");
    int pos_date_received_last     = source.Fields.GetPositionByColumnNameSafe(gs, eo, "date_received_last");
    int pos_object_entity          = source.Fields.GetPositionByColumnNameSafe(gs, eo, "object_entity");
    // provider_name sits at index 1 here but at index 12 in a received-message row. Code that
    // reads the shared bag therefore cannot use one fixed index for a column across the different
    // row kinds.
    int pos_provider_name          = source.Fields.GetPositionByColumnNameSafe(gs, eo, "provider_name");
    int pos_data_container_id      = source.Fields.GetPositionByColumnNameSafe(gs, eo, "data_container_id");
    int pos_appl_partition_c       = source.Fields.GetPositionByColumnNameSafe(gs, eo, "appl_partition_c");
    int pos_subobject_entity       = source.Fields.GetPositionByColumnNameSafe(gs, eo, "subobject_entity");
    // cnt and download_cnt land at indexes 9 and 10 and pass through unchanged. No counting or
    // summing happens in this loader; it only copies what the fetch returned.
    int pos_cnt                    = source.Fields.GetPositionByColumnNameSafe(gs, eo, "cnt");
    int pos_download_cnt           = source.Fields.GetPositionByColumnNameSafe(gs, eo, "download_cnt");
    // The twelve appl_reference names come from the Get...ColumnName methods, not from literals,
    // so these lookups follow whatever names those methods return for gs and eo. All four loaders
    // make the same twelve calls in the same order, and in each the values close the row from 1 to
    // 12. Here appl_reference_1 lands at index 11, right after download_cnt.
    int pos_appl_reference_1       = source.Fields.GetPositionByColumnNameSafe(gs, eo, GetDateCreatedColumnName(gs, eo));
    int pos_appl_reference_2       = source.Fields.GetPositionByColumnNameSafe(gs, eo, GetCreatedByColumnName(gs, eo));
    int pos_appl_reference_3       = source.Fields.GetPositionByColumnNameSafe(gs, eo, GetCreatedAtColumnName(gs, eo));
    int pos_appl_reference_4       = source.Fields.GetPositionByColumnNameSafe(gs, eo, GetSessionCreatedColumnName(gs, eo));
    int pos_appl_reference_5       = source.Fields.GetPositionByColumnNameSafe(gs, eo, GetTransactionCreatedColumnName(gs, eo));
    int pos_appl_reference_6       = source.Fields.GetPositionByColumnNameSafe(gs, eo, GetDateModifiedColumnName(gs, eo));
    int pos_appl_reference_7       = source.Fields.GetPositionByColumnNameSafe(gs, eo, GetModifiedByColumnName(gs, eo));
    int pos_appl_reference_8       = source.Fields.GetPositionByColumnNameSafe(gs, eo, GetModifiedAtColumnName(gs, eo));
    int pos_appl_reference_9       = source.Fields.GetPositionByColumnNameSafe(gs, eo, GetSessionModifiedColumnName(gs, eo));
    int pos_appl_reference_10      = source.Fields.GetPositionByColumnNameSafe(gs, eo, GetTransactionModifiedColumnName(gs, eo));
    int pos_appl_reference_11      = source.Fields.GetPositionByColumnNameSafe(gs, eo, GetOrigSystemGroupColumnName(gs, eo));
    // Each loader calls the name methods again once per load, not once per row, because the
    // positions are fixed before the loop starts.
    int pos_appl_reference_12      = source.Fields.GetPositionByColumnNameSafe(gs, eo, GetOrigSystemReferenceColumnName(gs, eo));
    
    // Positions are resolved once before the loop, so each row is copied by index only. When the
    // fetch returns no rows, nothing is added to the bag.
    foreach (ISparseArray row in source.Data)
    {
      // The order of the values in this list fixes the column layout of each cached row, not the
      // order of the lookups above. Here provider_name and data_container_id come right after the
      // id even though they are looked up later. Moving one entry shifts every value after it.
      resultBag.Add(
        SparseArray
          .CreateWithPooling(
          gs, eo, 22,
          sparseArrayPool,
          [
            row[pos_id]                  ,  row[pos_provider_name]    ,  row[pos_data_container_id],
            row[pos_appl_partition_c]    ,  row[pos_action]           ,  row[pos_object_entity]    ,
            row[pos_subobject_entity]    ,  row[pos_date_received_first] ,  row[pos_date_received_last]   ,
            row[pos_cnt]                 ,  row[pos_download_cnt]       , row[pos_appl_reference_1],
            row[pos_appl_reference_2], row[pos_appl_reference_3], row[pos_appl_reference_4],
            row[pos_appl_reference_5], row[pos_appl_reference_6], row[pos_appl_reference_7],
            row[pos_appl_reference_8], row[pos_appl_reference_9], row[pos_appl_reference_10],
            row[pos_appl_reference_11], row[pos_appl_reference_12]
          ]
        )
    );
    }
  }

  /// <summary>
  /// Follows the same pattern as LoadObjectActions for received messages and produces the widest
  /// rows of the four loaders.
  /// </summary>
  private void LoadReceivedMessages(GlobalState gs, ExecutionOptions eo, SqlExecutionStep sqlExecutionStep, IProviderManager thisIProviderManager, SparseArrayPool sparseArrayPool, ConcurrentBag<ISparseArray> resultBag)
  {
    // The ResultSet here is separate from the one in LoadObjectActions. Positions resolved here
    // apply only to rows of the received-messages fetch.
    ResultSet  source;

    // The table name comes from GetMyIncomingMessagesTableName. As in the other loaders, no sort
    // and no filter are given, so the bag receives one entry per fetched row.
    FetchRowsAndCount(gs, eo, sqlExecutionStep,
      GetMyIncomingMessagesTableName(), 
      null, // SortExpression sort,
      null, // FilterGroup where,
      out source, 
      out var sourceRowCount,
      0
      );
  
    // The lookups run in the same order as the value list below, so the two can be compared line
    // by line when columns are added or removed.
    int pos_id                         = source.Fields.GetPositionByColumnNameSafe(gs, eo, CC_METADATA_PRIMARY_KEY_FIELD_NAME);
    // Because the lookup order matches the output order, the n-th named lookup gives index n-1 of
    // the cached row. For example, receiving_url is the second lookup and lands at index 1.
    int pos_receiving_url              = source.Fields.GetPositionByColumnNameSafe(gs, eo, "receiving_url");
    int pos_type                       = source.Fields.GetPositionByColumnNameSafe(gs, eo, "type");
    int pos_verb                       = source.Fields.GetPositionByColumnNameSafe(gs, eo, "verb");
    int pos_ip_address_external_sender = source.Fields.GetPositionByColumnNameSafe(gs, eo, "ip_address_external_sender");
    int pos_date_received              = source.Fields.GetPositionByColumnNameSafe(gs, eo, "date_received");
    int pos_forwarded_flag             = source.Fields.GetPositionByColumnNameSafe(gs, eo, "forwarded_flag");
    // action lands at index 7 here, against index 4 in an object action row, even though both
    // loaders look it up by the same literal name.
    int pos_action                     = source.Fields.GetPositionByColumnNameSafe(gs, eo, "action");
    int pos_object_entity              = source.Fields.GetPositionByColumnNameSafe(gs, eo, "object_entity");
    int pos_object_key                 = source.Fields.GetPositionByColumnNameSafe(gs, eo, "object_key");
    int pos_description                = source.Fields.GetPositionByColumnNameSafe(gs, eo, "description");
    int pos_appl_client_id             = source.Fields.GetPositionByColumnNameSafe(gs, eo, "appl_client_id");
    // provider_name lands at index 12 here. data_container_id lands at index 18 here but at index
    // 2 in an object action row, so the same literal column name has a different cached index in
    // each row kind.
    int pos_provider_name              = source.Fields.GetPositionByColumnNameSafe(gs, eo, "provider_name");
    int pos_license_contract_code      = source.Fields.GetPositionByColumnNameSafe(gs, eo, "license_contract_code");
    int pos_object_url                 = source.Fields.GetPositionByColumnNameSafe(gs, eo, "object_url");
    int pos_draretro                       = source.Fields.GetPositionByColumnNameSafe(gs, eo, "draretro");
    int pos_iuid                       = source.Fields.GetPositionByColumnNameSafe(gs, eo, "iuid");
    int pos_session_id                 = source.Fields.GetPositionByColumnNameSafe(gs, eo, "session_id");
    int pos_data_container_id          = source.Fields.GetPositionByColumnNameSafe(gs, eo, "data_container_id");
    int pos_appl_partition_c           = source.Fields.GetPositionByColumnNameSafe(gs, eo, "appl_partition_c");
    int pos_date_downloaded            = source.Fields.GetPositionByColumnNameSafe(gs, eo, "date_downloaded");
    int pos_message_key                = source.Fields.GetPositionByColumnNameSafe(gs, eo, "message_key");
    int pos_subobject_entity           = source.Fields.GetPositionByColumnNameSafe(gs, eo, "subobject_entity");
    int pos_subobject_key              = source.Fields.GetPositionByColumnNameSafe(gs, eo, "subobject_key");
    // The date_occurred and date_occurred_server_local values are kept as two separate entries, at
    // indexes 24 and 28, and neither one is derived from the other here.
    int pos_date_occurred              = source.Fields.GetPositionByColumnNameSafe(gs, eo, "date_occurred");
    int pos_text_payload               = source.Fields.GetPositionByColumnNameSafe(gs, eo, "text_payload");
    int pos_cs_ref_key                 = source.Fields.GetPositionByColumnNameSafe(gs, eo, "cs_ref_key");
    int pos_cs_message_key             = source.Fields.GetPositionByColumnNameSafe(gs, eo, "cs_message_key");
    // date_occurred_server_local is the 29th and last named lookup, so it lands at index 28.
    // appl_reference_1 follows it at index 29.
    int pos_date_occurred_server_local = source.Fields.GetPositionByColumnNameSafe(gs, eo, "date_occurred_server_local");
    // These positions are resolved against this table's own fields. The same name method can
    // therefore give a different position here than in the other three loaders, and the copy still
    // picks the right value.
    int pos_appl_reference_1           = source.Fields.GetPositionByColumnNameSafe(gs, eo, GetDateCreatedColumnName(gs, eo));
    int pos_appl_reference_2           = source.Fields.GetPositionByColumnNameSafe(gs, eo, GetCreatedByColumnName(gs, eo));
    int pos_appl_reference_3           = source.Fields.GetPositionByColumnNameSafe(gs, eo, GetCreatedAtColumnName(gs, eo));
    int pos_appl_reference_4           = source.Fields.GetPositionByColumnNameSafe(gs, eo, GetSessionCreatedColumnName(gs, eo));
    int pos_appl_reference_5           = source.Fields.GetPositionByColumnNameSafe(gs, eo, GetTransactionCreatedColumnName(gs, eo));
    int pos_appl_reference_6           = source.Fields.GetPositionByColumnNameSafe(gs, eo, GetDateModifiedColumnName(gs, eo));
    int pos_appl_reference_7           = source.Fields.GetPositionByColumnNameSafe(gs, eo, GetModifiedByColumnName(gs, eo));
    int pos_appl_reference_8           = source.Fields.GetPositionByColumnNameSafe(gs, eo, GetModifiedAtColumnName(gs, eo));
    int pos_appl_reference_9           = source.Fields.GetPositionByColumnNameSafe(gs, eo, GetSessionModifiedColumnName(gs, eo));
    int pos_appl_reference_10          = source.Fields.GetPositionByColumnNameSafe(gs, eo, GetTransactionModifiedColumnName(gs, eo));
    int pos_appl_reference_11          = source.Fields.GetPositionByColumnNameSafe(gs, eo, GetOrigSystemGroupColumnName(gs, eo));
    int pos_appl_reference_12          = source.Fields.GetPositionByColumnNameSafe(gs, eo, GetOrigSystemReferenceColumnName(gs, eo));
    
    // Each iteration draws a new row through the sparseArrayPool the caller passed in. That pool
    // is shared with the other loaders' CreateWithPooling calls, just as the bag is.
    foreach (ISparseArray row in source.Data)
    {
      // ConcurrentBag allows concurrent Add calls, so no lock is taken while other loaders fill
      // the same bag.
      resultBag.Add(
        SparseArray
          .CreateWithPooling(
          gs, eo, 39,
          sparseArrayPool,
          [
            row[pos_id]           ,  row[pos_receiving_url]               ,  row[pos_type],
            row[pos_verb]         ,  row[pos_ip_address_external_sender]  ,  row[pos_date_received],
            row[pos_forwarded_flag],  row[pos_action]                     ,  row[pos_object_entity],
            row[pos_object_key]   ,  row[pos_description]                 ,  row[pos_appl_client_id],
            row[pos_provider_name],  row[pos_license_contract_code]       ,  row[pos_object_url],
            row[pos_draretro]         ,  row[pos_iuid]                        ,  row[pos_session_id],
            row[pos_data_container_id], row[pos_appl_partition_c]         ,  row[pos_date_downloaded],
            row[pos_message_key]  ,  row[pos_subobject_entity]            ,  row[pos_subobject_key],
            row[pos_date_occurred],  row[pos_text_payload]                ,  row[pos_cs_ref_key],
            row[pos_cs_message_key],  row[pos_date_occurred_server_local] ,  row[pos_appl_reference_1],
            row[pos_appl_reference_2], row[pos_appl_reference_3], row[pos_appl_reference_4],
            row[pos_appl_reference_5], row[pos_appl_reference_6], row[pos_appl_reference_7],
            row[pos_appl_reference_8], row[pos_appl_reference_9], row[pos_appl_reference_10],
            row[pos_appl_reference_11], row[pos_appl_reference_12]
          ]
        )
    );
    }
  }

  /// <summary>
  /// Loads data containers into the bag. This is the narrowest row of the four loaders, with six
  /// named columns before the appl_reference values.
  /// </summary>
  private void LoadDataContainers(GlobalState gs, ExecutionOptions eo, SqlExecutionStep sqlExecutionStep, IProviderManager thisIProviderManager, SparseArrayPool sparseArrayPool, ConcurrentBag<ISparseArray> resultBag)
  {
    // This source holds only the data-container fetch. Its positions are never reused by another
    // loader.
    ResultSet  source;

    // The rows are read from the table that GetPartitionsTableName names, with no sort and no
    // filter. The bag receives one entry per fetched row.
    FetchRowsAndCount(gs, eo, sqlExecutionStep,
      GetPartitionsTableName(), 
      null, // SortExpression sort,
      null, // FilterGroup where,
      out source, 
      out var sourceRowCount,
      0
      );
  
    // The lookups follow the output order. id through view_code take indexes 0 to 5, and
    // appl_reference_1 to appl_reference_12 take 6 to 17, which gives the width of 18.
    int pos_id = source.Fields.GetPositionByColumnNameSafe(gs, eo, CC_METADATA_PRIMARY_KEY_FIELD_NAME);
    // dcr_id lands at index 1 here. LoadProcessLogs reads a column of the same name but places it
    // at index 2, after txt.
    int pos_dcr_id = source.Fields.GetPositionByColumnNameSafe(gs, eo, "dcr_id");
    int pos_name   = source.Fields.GetPositionByColumnNameSafe(gs, eo, "name");
    int pos_description = source.Fields.GetPositionByColumnNameSafe(gs, eo, "description");
    // table_code and view_code land at indexes 4 and 5, the last two named values before the
    // appl_reference block.
    int pos_table_code = source.Fields.GetPositionByColumnNameSafe(gs, eo, "table_code");
    int pos_view_code = source.Fields.GetPositionByColumnNameSafe(gs, eo, "view_code");
    // The twelve appl_reference positions use the same name methods, in the same order, as the
    // other loaders. They only differ in where the block starts: index 6 here, 11 for object
    // actions, 19 for process logs.
    int pos_appl_reference_1 = source.Fields.GetPositionByColumnNameSafe(gs, eo, GetDateCreatedColumnName(gs, eo));
    int pos_appl_reference_2 = source.Fields.GetPositionByColumnNameSafe(gs, eo, GetCreatedByColumnName(gs, eo));
    int pos_appl_reference_3 = source.Fields.GetPositionByColumnNameSafe(gs, eo, GetCreatedAtColumnName(gs, eo));
    int pos_appl_reference_4 = source.Fields.GetPositionByColumnNameSafe(gs, eo, GetSessionCreatedColumnName(gs, eo));
    int pos_appl_reference_5 = source.Fields.GetPositionByColumnNameSafe(gs, eo, GetTransactionCreatedColumnName(gs, eo));
    int pos_appl_reference_6 = source.Fields.GetPositionByColumnNameSafe(gs, eo, GetDateModifiedColumnName(gs, eo));
    int pos_appl_reference_7 = source.Fields.GetPositionByColumnNameSafe(gs, eo, GetModifiedByColumnName(gs, eo));
    int pos_appl_reference_8 = source.Fields.GetPositionByColumnNameSafe(gs, eo, GetModifiedAtColumnName(gs, eo));
    int pos_appl_reference_9 = source.Fields.GetPositionByColumnNameSafe(gs, eo, GetSessionModifiedColumnName(gs, eo));
    int pos_appl_reference_10 = source.Fields.GetPositionByColumnNameSafe(gs, eo, GetTransactionModifiedColumnName(gs, eo));
    int pos_appl_reference_11 = source.Fields.GetPositionByColumnNameSafe(gs, eo, GetOrigSystemGroupColumnName(gs, eo));
    int pos_appl_reference_12 = source.Fields.GetPositionByColumnNameSafe(gs, eo, GetOrigSystemReferenceColumnName(gs, eo));
    
    // Every value in the list is read from this row by a position resolved before the loop. Adding
    // a column therefore needs both a new lookup above and a new entry in the list.
    foreach (ISparseArray row in source.Data)
    {
      // The width of 18 is the 6 named columns (id, dcr_id, name, description, table_code,
      // view_code) plus the 12 appl_reference columns, and 18 values follow. A new column needs
      // this number raised along with it.
      resultBag.Add(
        SparseArray
          .CreateWithPooling(
          gs, eo, 18,
          sparseArrayPool,
          [
            row[pos_id]         ,  row[pos_dcr_id]           ,  row[pos_name]            ,
            row[pos_description],  row[pos_table_code]       ,  row[pos_view_code]       ,
            row[pos_appl_reference_1], row[pos_appl_reference_2], row[pos_appl_reference_3],
            row[pos_appl_reference_4], row[pos_appl_reference_5], row[pos_appl_reference_6],
            row[pos_appl_reference_7], row[pos_appl_reference_8], row[pos_appl_reference_9],
            row[pos_appl_reference_10], row[pos_appl_reference_11], row[pos_appl_reference_12]
          ]
        )
    );
    }
  }

  /// <summary>
  /// Loads process logs into the bag. Each of the dcr, tbe, tpn, tpt and ptn ids is carried
  /// together with its label column, next to five free fields.
  /// </summary>
  private void LoadProcessLogs(GlobalState gs, ExecutionOptions eo, SqlExecutionStep sqlExecutionStep, IProviderManager thisIProviderManager, SparseArrayPool sparseArrayPool, ConcurrentBag<ISparseArray> resultBag)
  {
    // This source holds only the process-log fetch. It is filled by FetchRowsAndCount below,
    // before any position is read.
    ResultSet  source;

    // The rows are read from the table that GetEventLogTableName names, with no sort and no
    // filter. The bag receives one entry per fetched row.
    FetchRowsAndCount(gs, eo, sqlExecutionStep,
      GetEventLogTableName(), 
      null, // SortExpression sort,
      null, // FilterGroup where,
      out source, 
      out var sourceRowCount,
      0
      );
  
    // The lookups follow the output order, so each lookup's place in this list gives its cached
    // index. For example, id is 0, txt is 1, and dcr_id is 2.
    int pos_id = source.Fields.GetPositionByColumnNameSafe(gs, eo, CC_METADATA_PRIMARY_KEY_FIELD_NAME);
    int pos_txt = source.Fields.GetPositionByColumnNameSafe(gs, eo, "txt");
    int pos_dcr_id = source.Fields.GetPositionByColumnNameSafe(gs, eo, "dcr_id");
    // The five ids dcr_id, tbe_id, tpn_id, tpt_id and ptn_id take indexes 2 to 6, in the same
    // order their labels use later.
    int pos_tbe_id = source.Fields.GetPositionByColumnNameSafe(gs, eo, "tbe_id");
    int pos_tpn_id = source.Fields.GetPositionByColumnNameSafe(gs, eo, "tpn_id");
    int pos_tpt_id = source.Fields.GetPositionByColumnNameSafe(gs, eo, "tpt_id");
    int pos_ptn_id = source.Fields.GetPositionByColumnNameSafe(gs, eo, "ptn_id");
    // category_code and date_started land at indexes 7 and 8, between the ids and the free fields.
    int pos_category_code = source.Fields.GetPositionByColumnNameSafe(gs, eo, "category_code");
    int pos_date_started = source.Fields.GetPositionByColumnNameSafe(gs, eo, "date_started");
    // free_field_1 to free_field_5 land at indexes 9 to 13 in numeric order. Any extra free field
    // would shift every label and appl_reference value after it.
    int pos_free_field_1 = source.Fields.GetPositionByColumnNameSafe(gs, eo, "free_field_1");
    int pos_free_field_2 = source.Fields.GetPositionByColumnNameSafe(gs, eo, "free_field_2");
    int pos_free_field_3 = source.Fields.GetPositionByColumnNameSafe(gs, eo, "free_field_3");
    int pos_free_field_4 = source.Fields.GetPositionByColumnNameSafe(gs, eo, "free_field_4");
    int pos_free_field_5 = source.Fields.GetPositionByColumnNameSafe(gs, eo, "free_field_5");
    // Each label sits exactly 12 places after its id. For example, dcr_id is at index 2 and
    // dcr_label at 14, and ptn_id is at 6 and ptn_label at 18. Adding a column between the two
    // groups would change that offset.
    int pos_dcr_label = source.Fields.GetPositionByColumnNameSafe(gs, eo, "dcr_label");
    int pos_tbe_label = source.Fields.GetPositionByColumnNameSafe(gs, eo, "tbe_label");
    int pos_tpn_label = source.Fields.GetPositionByColumnNameSafe(gs, eo, "tpn_label");
    int pos_tpt_label = source.Fields.GetPositionByColumnNameSafe(gs, eo, "tpt_label");
    int pos_ptn_label = source.Fields.GetPositionByColumnNameSafe(gs, eo, "ptn_label");
    // appl_reference_1 lands at index 19, right after ptn_label, and the twelve values fill
    // indexes 19 to 30.
    int pos_appl_reference_1 = source.Fields.GetPositionByColumnNameSafe(gs, eo, GetDateCreatedColumnName(gs, eo));
    int pos_appl_reference_2 = source.Fields.GetPositionByColumnNameSafe(gs, eo, GetCreatedByColumnName(gs, eo));
    int pos_appl_reference_3 = source.Fields.GetPositionByColumnNameSafe(gs, eo, GetCreatedAtColumnName(gs, eo));
    int pos_appl_reference_4 = source.Fields.GetPositionByColumnNameSafe(gs, eo, GetSessionCreatedColumnName(gs, eo));
    int pos_appl_reference_5 = source.Fields.GetPositionByColumnNameSafe(gs, eo, GetTransactionCreatedColumnName(gs, eo));
    int pos_appl_reference_6 = source.Fields.GetPositionByColumnNameSafe(gs, eo, GetDateModifiedColumnName(gs, eo));
    int pos_appl_reference_7 = source.Fields.GetPositionByColumnNameSafe(gs, eo, GetModifiedByColumnName(gs, eo));
    int pos_appl_reference_8 = source.Fields.GetPositionByColumnNameSafe(gs, eo, GetModifiedAtColumnName(gs, eo));
    int pos_appl_reference_9 = source.Fields.GetPositionByColumnNameSafe(gs, eo, GetSessionModifiedColumnName(gs, eo));
    int pos_appl_reference_10 = source.Fields.GetPositionByColumnNameSafe(gs, eo, GetTransactionModifiedColumnName(gs, eo));
    int pos_appl_reference_11 = source.Fields.GetPositionByColumnNameSafe(gs, eo, GetOrigSystemGroupColumnName(gs, eo));
    // appl_reference_12 is the last value, at index 30, which makes 31 values for the width of 31.
    int pos_appl_reference_12 = source.Fields.GetPositionByColumnNameSafe(gs, eo, GetOrigSystemReferenceColumnName(gs, eo));
    
    // Every row gets its own pooled SparseArray. Nothing from a previous row is kept or reused
    // inside the loop.
    foreach (ISparseArray row in source.Data)
    {
      // The width of 31 is the 19 named columns (id through ptn_label) plus the 12 appl_reference
      // columns. The ids dcr_id through ptn_id come first, and their labels follow after the free
      // fields in the same order.
      resultBag.Add(
        SparseArray
          .CreateWithPooling(
          gs, eo, 31,
          sparseArrayPool,
          [
            row[pos_id]             ,  row[pos_txt]              ,  row[pos_dcr_id]           ,
            row[pos_tbe_id]         ,  row[pos_tpn_id]           ,  row[pos_tpt_id]           ,
            row[pos_ptn_id]         ,  row[pos_category_code]    ,  row[pos_date_started]     ,
            row[pos_free_field_1]   ,  row[pos_free_field_2]     ,  row[pos_free_field_3]     ,
            row[pos_free_field_4]   ,  row[pos_free_field_5]     ,  row[pos_dcr_label]        ,
            row[pos_tbe_label]      ,  row[pos_tpn_label]        ,  row[pos_tpt_label]        ,
            row[pos_ptn_label]      ,  row[pos_appl_reference_1], row[pos_appl_reference_2],
            row[pos_appl_reference_3], row[pos_appl_reference_4], row[pos_appl_reference_5],
            row[pos_appl_reference_6], row[pos_appl_reference_7], row[pos_appl_reference_8],
            row[pos_appl_reference_9], row[pos_appl_reference_10], row[pos_appl_reference_11],
            row[pos_appl_reference_12]
          ]
        )
    );
    }
  }
}
