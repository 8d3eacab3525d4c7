using System;
using System.Collections.Concurrent;

using Draritix.Basics;

namespace Draritix.Data.Providers.DataCache
{
  /// <summary>
  /// Backend of the DataCache.
  /// </summary>
  public partial class DataCacheProvider:
      GenericServiceDataProvider
    {
    #region Rows of the data cache tables.

    /// <summary>
    /// Selects rows from all partitions.
    /// </summary>
    /// <param name="gs">Environment properties.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">Execution step.</param>
    /// <param name="pm">For (sub)queries.</param>
    /// <param name="results">Holder of the result rows.</param>
    private void GetPartitionRows(
      GlobalState gs,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      IProviderManager pm,
      ConcurrentBag<ISparseArray> results)
    {
      // Only rs is used from this call; its second output is discarded.
      this.A(
        gs,
        executionOptions,
        sqlExecutionStep,
        p(),
        null,
        null,
        out var rs,
        out _,
        0);

      // Positions are resolved once by column name before the loop, so the rows stay right
      // whatever order the source returns its columns in. Each row is then read by index only.
      var idx_ptn_dtm_ins_utc = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, V(), true);
      var idx_ptn_id = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "ptn_id", true);
      var idx_tbe_id = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "tbe_id", true);
      var idx_name = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "lv_ptn_view_name", true);
      var idx_md5 = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "lv_ptn_view_md5", true);
      var idx_seeding_approach = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "seeding_approach", true);
      var idx_seeding_parameter_1 = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "seeding_parameter_1", true);
      var idx_seeding_parameter_2 = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "seeding_parameter_2", true);
      var idx_seeding_parameter_3 = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "seeding_parameter_3", true);
      var idx_seeding_parameter_4 = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "seeding_parameter_4", true);
      var idx_seeding_parameter_5 = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "seeding_parameter_5", true);
      var idx_sec_before_obsolete = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "sec_before_obsolete", true);
      var idx_sec_metadata_is_droppable = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "sec_metadata_is_droppable", true);
      var idx_sec_before_droppable = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "sec_before_droppable", true);
      var idx_check_count_rows_min = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "check_count_rows_min", true);
      var idx_check_count_rows_max = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "check_count_rows_max", true);
      var idx_version_last = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "version_last", true);
      var idx_count_rows_min = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "count_rows_min", true);
      var idx_count_rows_max = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "count_rows_max", true);
      var idx_count_rows_first = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "count_rows_first", true);
      var idx_count_rows_last = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "count_rows_last", true);
      var idx_count_rows_total = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "count_rows_total", true);
      var idx_estimated_size_chars_min = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "estimated_size_chars_min", true);
      var idx_estimated_size_chars_max = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "estimated_size_chars_max", true);
      var idx_estimated_size_chars_first = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "estimated_size_chars_first", true);
      var idx_estimated_size_chars_last = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "estimated_size_chars_last", true);
      var idx_estimated_size_chars_total = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "estimated_size_chars_total", true);
      var idx_seeding_time_sec_min = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "seeding_time_sec_min", true);
      var idx_seeding_time_sec_max = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "seeding_time_sec_max", true);
      var idx_seeding_time_sec_first = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "seeding_time_sec_first", true);
      var idx_seeding_time_sec_last = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "seeding_time_sec_last", true);
      var idx_seeding_time_sec_total = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "seeding_time_sec_total", true);
      var idx_date_trickle_activated = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "date_trickle_activated", true);
      var idx_date_copy_activated = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "date_copy_activated", true);
      var idx_date_smart_activated = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "date_smart_activated", true);
      var idx_date_trickle_first_message = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "date_trickle_first_message", true);
      var idx_date_row_cnt_last_change = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "date_row_cnt_last_change", true);
      // The insert and delete counters are named by the same helpers as in GetModelRows, so
      // partition and model rows read identically named counter columns.
      var idx_insert_count = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, aI(), true);
      var idx_delete_count = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, ai(), true);
      var idx_insert_total_count = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, aJ(), true);
      var idx_delete_total_count = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, aj(), true);
      var idx_copy_insert_count = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, aK(), true);
      var idx_copy_delete_count = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, ak(), true);
      var idx_copy_insert_total_count = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, aL(), true);
      var idx_copy_delete_total_count = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, al(), true);
      var idx_smart_insert_count = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, aM(), true);
      var idx_smart_delete_count = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, am(), true);
      var idx_smart_insert_total_count = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, aN(), true);
      var idx_smart_delete_total_count = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, an(), true);

      // An empty result set adds nothing to results, and the table simply has no partition rows.
      foreach (var row in rs.Data)
      {
        // When the conversion yields null, the seeding approach falls back to 'C', so the code
        // column is never empty and the text lookup always gets a code. The fallback value, not
        // the raw source value, is emitted in both columns that follow.
        var seedingApproach = DataUtility.ConvertToChar(gs, executionOptions, row[idx_seeding_approach])
          ?? 'C';

        // An unknown code gives a null text rather than an error, so a partition with an
        // unrecognised approach still produces a row; only the text column is empty.
        var seedingApproachText = LookupTransferTypeText(seedingApproach);

        ISparseArray rsi = new SparseArray(gs, executionOptions, 49);

        // Each value is appended in turn, so the order of these calls is the column order of the
        // produced row. Inserting, dropping or moving a line shifts every later column.
        rsi.Add(row[idx_ptn_dtm_ins_utc]);
        rsi.Add(row[idx_ptn_id]);
        rsi.Add(row[idx_tbe_id]);
        rsi.Add(row[idx_name]);
        rsi.Add(row[idx_md5]);
        // The code and its text sit side by side, so a consumer gets both without a second lookup.
        rsi.Add(seedingApproach);
        rsi.Add(seedingApproachText);
        rsi.Add(row[idx_seeding_parameter_1]);
        rsi.Add(row[idx_seeding_parameter_2]);
        rsi.Add(row[idx_seeding_parameter_3]);
        rsi.Add(row[idx_seeding_parameter_4]);
        rsi.Add(row[idx_seeding_parameter_5]);
        rsi.Add(row[idx_sec_before_obsolete]);
        rsi.Add(row[idx_sec_metadata_is_droppable]);
        rsi.Add(row[idx_sec_before_droppable]);
        rsi.Add(row[idx_check_count_rows_min]);
        rsi.Add(row[idx_check_count_rows_max]);
        rsi.Add(row[idx_version_last]);
        rsi.Add(row[idx_count_rows_min]);
        rsi.Add(row[idx_count_rows_max]);
        rsi.Add(row[idx_count_rows_first]);
        rsi.Add(row[idx_count_rows_last]);
        rsi.Add(row[idx_count_rows_total]);
        rsi.Add(row[idx_estimated_size_chars_min]);
        rsi.Add(row[idx_estimated_size_chars_max]);
        rsi.Add(row[idx_estimated_size_chars_first]);
        rsi.Add(row[idx_estimated_size_chars_last]);
        rsi.Add(row[idx_estimated_size_chars_total]);
        rsi.Add(row[idx_seeding_time_sec_min]);
        rsi.Add(row[idx_seeding_time_sec_max]);
        rsi.Add(row[idx_seeding_time_sec_first]);
        rsi.Add(row[idx_seeding_time_sec_last]);
        rsi.Add(row[idx_seeding_time_sec_total]);
        rsi.Add(row[idx_date_trickle_activated]);
        rsi.Add(row[idx_date_copy_activated]);
        rsi.Add(row[idx_date_smart_activated]);
        rsi.Add(row[idx_date_trickle_first_message]);
        rsi.Add(row[idx_date_row_cnt_last_change]);
        rsi.Add(row[idx_insert_count]);
        rsi.Add(row[idx_delete_count]);
        rsi.Add(row[idx_insert_total_count]);
        rsi.Add(row[idx_delete_total_count]);
        rsi.Add(row[idx_copy_insert_count]);
        rsi.Add(row[idx_copy_delete_count]);
        rsi.Add(row[idx_copy_insert_total_count]);
        rsi.Add(row[idx_copy_delete_total_count]);
        rsi.Add(row[idx_smart_insert_count]);
        rsi.Add(row[idx_smart_delete_count]);
        rsi.Add(row[idx_smart_insert_total_count]);
        rsi.Add(row[idx_smart_delete_total_count]);

        // ConcurrentBag keeps no insertion order, so readers of results cannot rely on rows
        // following the order of rs.Data.
        results.Add(rsi);
      }
    }

    /// <summary>
    /// Looks up the name of a transfer type by its code.
    /// </summary>
    /// <param name="seedingApproach">Transfer type code.</param>
    /// <returns>Name, or null when unknown.</returns>
    internal static string LookupTransferTypeName(
      char seedingApproach)
    {
      // Names come from nbk and texts from nbj, two separate maps. A code can therefore be known
      // to one lookup and not the other.
      nbk.TryGetValue(seedingApproach, out var result);

      return result;
    }

    /// <summary>
    /// Looks up the text of a transfer type by its code.
    /// </summary>
    /// <param name="seedingApproach">Transfer type code.</param>
    /// <returns>Text, or null when unknown.</returns>
    internal static string LookupTransferTypeText(char seedingApproach)
    {
      // Callers get null for a code missing from nbj, as GetPartitionRows does for an unrecognised
      // seeding approach.
      nbj.TryGetValue(seedingApproach, out var result);

      return result;
    }

    /// <summary>
    /// Selects rows from all models.
    /// </summary>
    /// <param name="gs">Environment properties.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">Execution step.</param>
    /// <param name="pm">For (sub)queries.</param>
    /// <param name="results">Holder of the result rows.</param>
    private void GetModelRows(GlobalState gs, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager pm, ConcurrentBag<ISparseArray> results)
    {
      this.A(
        gs,
        executionOptions,
        sqlExecutionStep,
        O(),
        null,
        null,
        out var rs,
        out _,
        0);

      // The first column is looked up through V(), the same helper that names the first partition
      // column.
      var idx_dcr_name = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, V(), true);
      var idx_data_model_version = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "data_model_version", true);
      var idx_dummy = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "dummy", true);
      // These counter lookups match the partition ones one for one, so a new counter needs adding
      // in both methods.
      var idx_insert_count = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, aI(), true);
      var idx_delete_count = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, ai(), true);
      var idx_insert_total_count = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, aJ(), true);
      var idx_delete_total_count = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, aj(), true);
      var idx_copy_insert_count = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, aK(), true);
      var idx_copy_delete_count = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, ak(), true);
      var idx_copy_insert_total_count = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, aL(), true);
      var idx_copy_delete_total_count = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, al(), true);
      var idx_smart_insert_count = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, aM(), true);
      var idx_smart_delete_count = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, am(), true);
      var idx_smart_insert_total_count = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, aN(), true);
      var idx_smart_delete_total_count = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, an(), true);

      // Each source row maps to exactly one output row, and no model row is filtered or merged
      // here.
      foreach (var row in rs.Data)
      {
        ISparseArray rsi = new SparseArray(gs, executionOptions, 15);

        // The append order here is the column order of the model table, so it must follow the same
        // rule as the partition rows.
        rsi.Add(row[idx_dcr_name]);
        rsi.Add(row[idx_data_model_version]);
        rsi.Add(row[idx_dummy]);
        rsi.Add(row[idx_insert_count]);
        rsi.Add(row[idx_delete_count]);
        rsi.Add(row[idx_insert_total_count]);
        rsi.Add(row[idx_delete_total_count]);
        rsi.Add(row[idx_copy_insert_count]);
        rsi.Add(row[idx_copy_delete_count]);
        rsi.Add(row[idx_copy_insert_total_count]);
        rsi.Add(row[idx_copy_delete_total_count]);
        rsi.Add(row[idx_smart_insert_count]);
        rsi.Add(row[idx_smart_delete_count]);
        rsi.Add(row[idx_smart_insert_total_count]);
        rsi.Add(row[idx_smart_delete_total_count]);

        results.Add(rsi);
      }
    }

    /// <summary>
    /// Selects rows of the log messages.
    /// </summary>
    /// <param name="gs">Environment properties.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">Execution step.</param>
    /// <param name="pm">For (sub)queries.</param>
    /// <param name="results">Holder of the result rows.</param>
    private void GetMessageRows(GlobalState gs, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager pm, ConcurrentBag<ISparseArray> results)
    {
      this.A(
        gs,
        executionOptions,
        sqlExecutionStep,
        T(),
        null,
        null,
        out var rs,
        out _,
        0);

      var idx_ref_nk = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "ref_nk", true);
      var idx_ref_key = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "ref_key", true);
      // The message level is read from the column "lvl", whatever the index variable calls it.
      var idx_message_level = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "lvl", true);
      var idx_ref_table = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "ref_table", true);
      var idx_message_code = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "message_code", true);
      var idx_explanation = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "explanation", true);
      var idx_kind_request = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "kind_request", true);
      var idx_dcr_name = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "dcr_name", true);
      var idx_ptn_name = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "ptn_name", true);
      var idx_tbe_fqn = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "tbe_full_qualified_name", true);
      var idx_label_parameter1 = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "label_parameter1", true);
      var idx_date_parameter1 = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "date_parameter1", true);
      var idx_label_parameter2 = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "label_parameter2", true);
      var idx_date_parameter2 = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "date_parameter2", true);

      // One output row per log message; an empty result gives an empty table.
      foreach (var row in rs.Data)
      {
        ISparseArray rsi = new SparseArray(gs, executionOptions, 14);

        rsi.Add(row[idx_ref_nk]);
        rsi.Add(row[idx_ref_key]);
        rsi.Add(row[idx_message_level]);
        rsi.Add(row[idx_ref_table]);
        rsi.Add(row[idx_message_code]);
        rsi.Add(row[idx_explanation]);
        rsi.Add(row[idx_kind_request]);
        rsi.Add(row[idx_dcr_name]);
        rsi.Add(row[idx_ptn_name]);
        rsi.Add(row[idx_tbe_fqn]);
        rsi.Add(row[idx_label_parameter1]);
        rsi.Add(row[idx_date_parameter1]);
        rsi.Add(row[idx_label_parameter2]);
        rsi.Add(row[idx_date_parameter2]);

        results.Add(rsi);
      }
    }

    /// <summary>
    /// Selects message statistics.
    /// </summary>
    /// <param name="gs">Environment properties.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">Execution step.</param>
    /// <param name="pm">For (sub)queries.</param>
    /// <param name="results">Holder of the result rows.</param>
    private void GetMessageStatisticRows(GlobalState gs, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager pm, ConcurrentBag<ISparseArray> results)
    {
      this.A(
        gs,
        executionOptions,
        sqlExecutionStep,
        t(),
        null,
        null,
        out var rs,
        out _,
        0);

      // The first output value is taken from the column "cnt".
      var idx_dummy = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "cnt", true);
      var idx_warning_count = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "cnt_warnings", true);
      var idx_error_count = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "cnt_errors", true);

      // Every statistics row is passed through as it comes, with no totals computed here.
      foreach (var row in rs.Data)
      {
        ISparseArray rsi = new SparseArray(gs, executionOptions, 3);

        rsi.Add(row[idx_dummy]);
        rsi.Add(row[idx_warning_count]);
        rsi.Add(row[idx_error_count]);

        results.Add(rsi);
      }
    }

    /// <summary>
    /// Selects model statistics.
    /// </summary>
    /// <param name="gs">Environment properties.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">Execution step.</param>
    /// <param name="pm">For (sub)queries.</param>
    /// <param name="results">Holder of the result rows.</param>
    private void GetModelStatisticRows(GlobalState gs, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager pm, ConcurrentBag<ISparseArray> results)
    {
      this.A(
        gs,
        executionOptions,
        sqlExecutionStep,
        U(),
        null,
        null,
        out var rs,
        out _,
        0);

      var idx_name = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "dcr_name", true);
      // The fact table value comes from tbe_full_qualified_name, while the next column reads
      // tbe_facts_table_name.
      var idx_fact_table = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "tbe_full_qualified_name", true);
      var idx_name_local_view = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "tbe_facts_table_name", true);
      var idx_total_size_rows_m = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "total_size_rows_m", true);
      var idx_total_size_chars_m = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "total_size_characters_m", true);
      var idx_total_count_partitions = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "total_count_partitions", true);
      var idx_active_size_rows_m = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "active_size_rows_m", true);
      var idx_active_size_chars_m = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "active_size_characters_m", true);
      var idx_active_count_partitions = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "active_count_partitions", true);
      var idx_deleted_size_rows_m = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "deleted_size_rows_m", true);
      var idx_deleted_size_chars_m = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "deleted_size_characters_m", true);
      var idx_deleted_count_partitions = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "deleted_count_partitions", true);
      var idx_obsoleted_size_rows_m = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "obsoleted_size_rows_m", true);
      var idx_obsoleted_size_chars_m = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "obsoleted_size_characters_m", true);
      var idx_obsoleted_count_partitions = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "obsoleted_count_partitions", true);

      // The five-value blocks follow the order total, active, deleted, obsoleted, each as rows,
      // characters and partition count.
      foreach (var row in rs.Data)
      {
        ISparseArray rsi = new SparseArray(gs, executionOptions, 15);

        rsi.Add(row[idx_name]);
        rsi.Add(row[idx_fact_table]);
        rsi.Add(row[idx_name_local_view]);
        rsi.Add(row[idx_total_size_rows_m]);
        rsi.Add(row[idx_total_size_chars_m]);
        rsi.Add(row[idx_total_count_partitions]);
        rsi.Add(row[idx_active_size_rows_m]);
        rsi.Add(row[idx_active_size_chars_m]);
        rsi.Add(row[idx_active_count_partitions]);
        rsi.Add(row[idx_deleted_size_rows_m]);
        rsi.Add(row[idx_deleted_size_chars_m]);
        rsi.Add(row[idx_deleted_count_partitions]);
        rsi.Add(row[idx_obsoleted_size_rows_m]);
        rsi.Add(row[idx_obsoleted_size_chars_m]);
        rsi.Add(row[idx_obsoleted_count_partitions]);

        results.Add(rsi);
      }
    }

    /// <summary>
    /// Selects cached tables.
    /// </summary>
    /// <param name="gs">Environment properties.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">Execution step.</param>
    /// <param name="pm">For (sub)queries.</param>
    /// <param name="results">Holder of the result rows.</param>
    private void GetCachedTableRows(GlobalState gs, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager pm, ConcurrentBag<ISparseArray> results)
    {
      this.A(
        gs,
        executionOptions,
        sqlExecutionStep,
        u(),
        null,
        null,
        out var rs,
        out _,
        0);

      // The space columns are read as given in megabytes, with no unit conversion here.
      var idx_name = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "table_name", true);
      var idx_row_count = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "row_count", true);
      var idx_tablespace_mb = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "table_space_mb", true);
      var idx_index_mb = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "index_space_mb", true);

      // Each cached table yields one row with name, row count, table space and index space, in
      // that order.
      foreach (var row in rs.Data)
      {
        ISparseArray rsi = new SparseArray(gs, executionOptions, 4);

        rsi.Add(row[idx_name]);
        rsi.Add(row[idx_row_count]);
        rsi.Add(row[idx_tablespace_mb]);
        rsi.Add(row[idx_index_mb]);

        results.Add(rsi);
      }
    }

    /// <summary>
    /// Selects transfer types.
    /// </summary>
    /// <param name="gs">Environment properties.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">Execution step.</param>
    /// <param name="pm">For (sub)queries.</param>
    /// <param name="results">Holder of the result rows.</param>
    private void GetTransferTypeRows(GlobalState gs, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager pm, ConcurrentBag<ISparseArray> results)
    {
      // The rows come from the fixed list nbi rather than from a call to A, so this table has the
      // same content on every call.
      foreach (var type in nbi)
      {
        // Each entry is a tuple of code, short name and long name, emitted in that order.
        var code = type.Item1;
        var shortName = type.Item2;
        var longName = type.Item3;

        ISparseArray rsi = new SparseArray(gs, executionOptions, 3);

        rsi.Add(code);
        rsi.Add(shortName);
        rsi.Add(longName);

        results.Add(rsi);
      }
    }
    #endregion

    /// <summary>
    /// Constant model set as it does not change.
    /// </summary>
    public override bool IsDataModelStatic => true;
  }
}
