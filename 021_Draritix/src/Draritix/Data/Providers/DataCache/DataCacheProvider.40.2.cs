/*
 * Turns the results of data cache queries into rows of sparse arrays and adds them to a
 * ConcurrentBag supplied by the caller, with one reader method per kind of row. Each query-based
 * reader takes its result set from the rs out parameter of its first call. It then resolves every
 * column position by name once, before touching any row. Finally it loops over rs.Data, appending
 * values in a fixed order, so a value's position in the output is set by the order of the Add
 * calls. GetPartitionRows also turns the seeding approach into a character with a fallback and
 * adds its text from the lookups defined here, while GetTransferTypeRows runs no query and builds
 * its rows from the in-memory nbi sequence. The bag takes adds from several threads, but it keeps
 * no order, so rows may be read back in any order.
 */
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
      // The result set arrives only through the rs out parameter, and the second out value is
      // discarded. Every later step reads rs.Fields for column positions and rs.Data for the rows,
      // so nothing else from this call is used.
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

      // Each column position is resolved by name once, before the loop, and reused for every row,
      // so the number of name lookups does not grow with the row count. Because the match is by
      // name, the column order in the result set can change without any change here.
      var idx_ptn_dtm_ins_utc = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, V());
      var idx_ptn_id = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "ptn_id");
      var idx_tbe_id = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "tbe_id");
      var idx_name = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "lv_ptn_view_name");
      var idx_md5 = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "lv_ptn_view_md5");
      var idx_seeding_approach = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "seeding_approach");
      var idx_seeding_parameter_1 = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "seeding_parameter_1");
      var idx_seeding_parameter_2 = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "seeding_parameter_2");
      var idx_seeding_parameter_3 = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "seeding_parameter_3");
      var idx_seeding_parameter_4 = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "seeding_parameter_4");
      var idx_seeding_parameter_5 = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "seeding_parameter_5");
      var idx_sec_before_obsolete = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "sec_before_obsolete");
      var idx_sec_metadata_is_droppable = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "sec_metadata_is_droppable");
      var idx_sec_before_droppable = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "sec_before_droppable");
      var idx_check_count_rows_min = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "check_count_rows_min");
      var idx_check_count_rows_max = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "check_count_rows_max");
      var idx_version_last = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "version_last");
      var idx_count_rows_min = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "count_rows_min");
      var idx_count_rows_max = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "count_rows_max");
      var idx_count_rows_first = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "count_rows_first");
      var idx_count_rows_last = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "count_rows_last");
      var idx_count_rows_total = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "count_rows_total");
      var idx_estimated_size_chars_min = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "estimated_size_chars_min");
      var idx_estimated_size_chars_max = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "estimated_size_chars_max");
      var idx_estimated_size_chars_first = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "estimated_size_chars_first");
      var idx_estimated_size_chars_last = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "estimated_size_chars_last");
      var idx_estimated_size_chars_total = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "estimated_size_chars_total");
      var idx_seeding_time_sec_min = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "seeding_time_sec_min");
      var idx_seeding_time_sec_max = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "seeding_time_sec_max");
      var idx_seeding_time_sec_first = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "seeding_time_sec_first");
      var idx_seeding_time_sec_last = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "seeding_time_sec_last");
      var idx_seeding_time_sec_total = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "seeding_time_sec_total");
      var idx_date_trickle_activated = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "date_trickle_activated");
      var idx_date_copy_activated = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "date_copy_activated");
      var idx_date_smart_activated = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "date_smart_activated");
      var idx_date_trickle_first_message = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "date_trickle_first_message");
      var idx_date_row_cnt_last_change = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "date_row_cnt_last_change");
      // The twelve insert and delete counters, plain, copy and smart, each as a count and a total
      // count, are located with the same name arguments that GetModelRows uses. Both readers
      // therefore end their rows with these counters in the same order.
      var idx_insert_count = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, aI());
      var idx_delete_count = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, ai());
      var idx_insert_total_count = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, aJ());
      var idx_delete_total_count = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, aj());
      var idx_copy_insert_count = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, aK());
      var idx_copy_delete_count = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, ak());
      var idx_copy_insert_total_count = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, aL());
      var idx_copy_delete_total_count = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, al());
      var idx_smart_insert_count = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, aM());
      var idx_smart_delete_count = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, am());
      var idx_smart_insert_total_count = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, aN());
      var idx_smart_delete_total_count = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, an());

      // One output row is built per input row, and an empty result set adds nothing to results.
      foreach (var row in rs.Data)
      {
        // ConvertToChar returns a nullable character here, and on null the code falls back to 'C',
        // so every output row carries a seeding approach character. For example, a row whose
        // seeding_approach converts to null stores 'C' at index 5 of the output and passes 'C' to
        // the text lookup below.
        var seedingApproach = DataUtility.ConvertToChar(gs, executionOptions, row[idx_seeding_approach])
          ?? 'C';

        // The text comes from LookupTransferTypeText, which returns null for a code it does not
        // know. That null is stored as it is, so a row with an unrecognised code still appears,
        // just with a null text next to the code.
        var seedingApproachText = LookupTransferTypeText(seedingApproach);

        // A new array is created for each row because each one is added to the bag and kept there.
        // Reusing one instance would make every entry in results refer to the same values.
        ISparseArray rsi = new SparseArray(gs, executionOptions, 49);

        // Values are appended in a fixed order, so each value's position in rsi is set by where
        // its Add call sits. Moving, adding or dropping a call shifts every later position for
        // whatever reads these rows.
        rsi.Add(gs, executionOptions, row[idx_ptn_dtm_ins_utc]);
        rsi.Add(gs, executionOptions, row[idx_ptn_id]);
        rsi.Add(gs, executionOptions, row[idx_tbe_id]);
        rsi.Add(gs, executionOptions, row[idx_name]);
        rsi.Add(gs, executionOptions, row[idx_md5]);
        // The raw seeding_approach column is never copied. Indexes 5 and 6 instead hold the
        // converted character, with the 'C' fallback applied, and its looked-up text, so these
        // positions never contain the unconverted value from the result set.
        rsi.Add(gs, executionOptions, seedingApproach);
        rsi.Add(gs, executionOptions, seedingApproachText);
        rsi.Add(gs, executionOptions, row[idx_seeding_parameter_1]);
        rsi.Add(gs, executionOptions, row[idx_seeding_parameter_2]);
        rsi.Add(gs, executionOptions, row[idx_seeding_parameter_3]);
        rsi.Add(gs, executionOptions, row[idx_seeding_parameter_4]);
        rsi.Add(gs, executionOptions, row[idx_seeding_parameter_5]);
        rsi.Add(gs, executionOptions, row[idx_sec_before_obsolete]);
        rsi.Add(gs, executionOptions, row[idx_sec_metadata_is_droppable]);
        rsi.Add(gs, executionOptions, row[idx_sec_before_droppable]);
        rsi.Add(gs, executionOptions, row[idx_check_count_rows_min]);
        rsi.Add(gs, executionOptions, row[idx_check_count_rows_max]);
        rsi.Add(gs, executionOptions, row[idx_version_last]);
        rsi.Add(gs, executionOptions, row[idx_count_rows_min]);
        rsi.Add(gs, executionOptions, row[idx_count_rows_max]);
        rsi.Add(gs, executionOptions, row[idx_count_rows_first]);
        rsi.Add(gs, executionOptions, row[idx_count_rows_last]);
        rsi.Add(gs, executionOptions, row[idx_count_rows_total]);
        rsi.Add(gs, executionOptions, row[idx_estimated_size_chars_min]);
        rsi.Add(gs, executionOptions, row[idx_estimated_size_chars_max]);
        rsi.Add(gs, executionOptions, row[idx_estimated_size_chars_first]);
        rsi.Add(gs, executionOptions, row[idx_estimated_size_chars_last]);
        rsi.Add(gs, executionOptions, row[idx_estimated_size_chars_total]);
        rsi.Add(gs, executionOptions, row[idx_seeding_time_sec_min]);
        rsi.Add(gs, executionOptions, row[idx_seeding_time_sec_max]);
        rsi.Add(gs, executionOptions, row[idx_seeding_time_sec_first]);
        rsi.Add(gs, executionOptions, row[idx_seeding_time_sec_last]);
        rsi.Add(gs, executionOptions, row[idx_seeding_time_sec_total]);
        rsi.Add(gs, executionOptions, row[idx_date_trickle_activated]);
        rsi.Add(gs, executionOptions, row[idx_date_copy_activated]);
        rsi.Add(gs, executionOptions, row[idx_date_smart_activated]);
        rsi.Add(gs, executionOptions, row[idx_date_trickle_first_message]);
        rsi.Add(gs, executionOptions, row[idx_date_row_cnt_last_change]);
        // The twelve counters close the row, in the same order that GetModelRows appends them
        // after its three leading values.
        rsi.Add(gs, executionOptions, row[idx_insert_count]);
        rsi.Add(gs, executionOptions, row[idx_delete_count]);
        rsi.Add(gs, executionOptions, row[idx_insert_total_count]);
        rsi.Add(gs, executionOptions, row[idx_delete_total_count]);
        rsi.Add(gs, executionOptions, row[idx_copy_insert_count]);
        rsi.Add(gs, executionOptions, row[idx_copy_delete_count]);
        rsi.Add(gs, executionOptions, row[idx_copy_insert_total_count]);
        rsi.Add(gs, executionOptions, row[idx_copy_delete_total_count]);
        rsi.Add(gs, executionOptions, row[idx_smart_insert_count]);
        rsi.Add(gs, executionOptions, row[idx_smart_delete_count]);
        rsi.Add(gs, executionOptions, row[idx_smart_insert_total_count]);
        rsi.Add(gs, executionOptions, row[idx_smart_delete_total_count]);

        // ConcurrentBag accepts adds from several threads at once, but enumerating it gives no
        // guaranteed order. The rows may therefore come back in a different order than rs.Data
        // produced them.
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
      // The bool returned by TryGetValue is ignored, so a missing code does not throw. The method
      // returns whatever the lookup leaves in result on a miss, which the summary documents as
      // null. Since this method is static, nbk is read without any instance of the provider.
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
      // Works the same way as LookupTransferTypeName but reads nbj instead of nbk, so a code can
      // have a name and a text from two separate tables. GetPartitionRows calls this to fill the
      // value placed right after each seeding approach code.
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
      // As in the other readers, the rows come back through rs and the second out value is not
      // used.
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

      // Positions are resolved once before the loop, as in GetPartitionRows. The column named
      // dummy is located and copied like any other value.
      var idx_dcr_name = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, V());
      var idx_data_model_version = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "data_model_version");
      var idx_dummy = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "dummy");
      // These twelve counter lookups use the same name arguments, in the same order, as the tail
      // of GetPartitionRows.
      var idx_insert_count = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, aI());
      var idx_delete_count = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, ai());
      var idx_insert_total_count = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, aJ());
      var idx_delete_total_count = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, aj());
      var idx_copy_insert_count = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, aK());
      var idx_copy_delete_count = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, ak());
      var idx_copy_insert_total_count = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, aL());
      var idx_copy_delete_total_count = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, al());
      var idx_smart_insert_count = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, aM());
      var idx_smart_delete_count = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, am());
      var idx_smart_insert_total_count = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, aN());
      var idx_smart_delete_total_count = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, an());

      // Each row yields fifteen values: the name, the data model version and dummy, followed by
      // the twelve counters in the order they were located above.
      foreach (var row in rs.Data)
      {
        // The 15 passed here matches the number of Add calls that follow.
        ISparseArray rsi = new SparseArray(gs, executionOptions, 15);

        rsi.Add(gs, executionOptions, row[idx_dcr_name]);
        rsi.Add(gs, executionOptions, row[idx_data_model_version]);
        rsi.Add(gs, executionOptions, row[idx_dummy]);
        rsi.Add(gs, executionOptions, row[idx_insert_count]);
        rsi.Add(gs, executionOptions, row[idx_delete_count]);
        rsi.Add(gs, executionOptions, row[idx_insert_total_count]);
        rsi.Add(gs, executionOptions, row[idx_delete_total_count]);
        rsi.Add(gs, executionOptions, row[idx_copy_insert_count]);
        rsi.Add(gs, executionOptions, row[idx_copy_delete_count]);
        rsi.Add(gs, executionOptions, row[idx_copy_insert_total_count]);
        rsi.Add(gs, executionOptions, row[idx_copy_delete_total_count]);
        rsi.Add(gs, executionOptions, row[idx_smart_insert_count]);
        rsi.Add(gs, executionOptions, row[idx_smart_delete_count]);
        rsi.Add(gs, executionOptions, row[idx_smart_insert_total_count]);
        rsi.Add(gs, executionOptions, row[idx_smart_delete_total_count]);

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
      // The message rows come back through rs in the same way as in the other readers, and the
      // second out value is again discarded.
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

      // Fourteen columns are located by name before the loop, and each is later copied unchanged
      // into the output position that matches its lookup order here.
      var idx_ref_nk = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "ref_nk");
      var idx_ref_key = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "ref_key");
      // The variable is called idx_message_level, but it holds the position of the column named
      // lvl. The string argument, not the variable name, decides which column is read.
      var idx_message_level = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "lvl");
      var idx_ref_table = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "ref_table");
      var idx_message_code = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "message_code");
      var idx_explanation = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "explanation");
      var idx_kind_request = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "kind_request");
      var idx_dcr_name = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "dcr_name");
      var idx_ptn_name = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "ptn_name");
      var idx_tbe_fqn = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "tbe_full_qualified_name");
      var idx_label_parameter1 = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "label_parameter1");
      var idx_date_parameter1 = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "date_parameter1");
      var idx_label_parameter2 = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "label_parameter2");
      var idx_date_parameter2 = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "date_parameter2");

      // No value is converted or defaulted in this loop, unlike the seeding approach in
      // GetPartitionRows, so nulls and odd values pass straight into the output.
      foreach (var row in rs.Data)
      {
        // The 14 passed here matches the fourteen Add calls below, one per located column.
        ISparseArray rsi = new SparseArray(gs, executionOptions, 14);

        rsi.Add(gs, executionOptions, row[idx_ref_nk]);
        rsi.Add(gs, executionOptions, row[idx_ref_key]);
        rsi.Add(gs, executionOptions, row[idx_message_level]);
        rsi.Add(gs, executionOptions, row[idx_ref_table]);
        rsi.Add(gs, executionOptions, row[idx_message_code]);
        rsi.Add(gs, executionOptions, row[idx_explanation]);
        rsi.Add(gs, executionOptions, row[idx_kind_request]);
        rsi.Add(gs, executionOptions, row[idx_dcr_name]);
        rsi.Add(gs, executionOptions, row[idx_ptn_name]);
        rsi.Add(gs, executionOptions, row[idx_tbe_fqn]);
        rsi.Add(gs, executionOptions, row[idx_label_parameter1]);
        rsi.Add(gs, executionOptions, row[idx_date_parameter1]);
        rsi.Add(gs, executionOptions, row[idx_label_parameter2]);
        rsi.Add(gs, executionOptions, row[idx_date_parameter2]);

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
      // The statistics come back through rs like the other readers, and only rs is used
      // afterwards.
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

      // idx_dummy holds the position of the column named cnt. That value goes first in the output,
      // followed by the warning count and the error count.
      var idx_dummy = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "cnt");
      var idx_warning_count = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "cnt_warnings");
      var idx_error_count = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "cnt_errors");

      // The loop does not assume a single result row, so however many rows the result set holds
      // are all copied, each as a three-value array.
      foreach (var row in rs.Data)
      {
        ISparseArray rsi = new SparseArray(gs, executionOptions, 3);

        rsi.Add(gs, executionOptions, row[idx_dummy]);
        rsi.Add(gs, executionOptions, row[idx_warning_count]);
        rsi.Add(gs, executionOptions, row[idx_error_count]);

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
      // The model statistics come back through rs, and the second out value is not used.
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

      // Several variable names differ from the column they read; for example, idx_name_local_view
      // reads tbe_facts_table_name and idx_fact_table reads tbe_full_qualified_name. The string
      // argument is what selects the column.
      var idx_name = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "dcr_name");
      var idx_fact_table = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "tbe_full_qualified_name");
      var idx_name_local_view = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "tbe_facts_table_name");
      // After the three name columns, the figures come in groups of three (rows, characters and
      // partition count) for the total, active, deleted and obsoleted sets. They are appended in
      // that same grouped order.
      var idx_total_size_rows_m = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "total_size_rows_m");
      var idx_total_size_chars_m = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "total_size_characters_m");
      var idx_total_count_partitions = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "total_count_partitions");
      var idx_active_size_rows_m = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "active_size_rows_m");
      var idx_active_size_chars_m = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "active_size_characters_m");
      var idx_active_count_partitions = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "active_count_partitions");
      var idx_deleted_size_rows_m = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "deleted_size_rows_m");
      var idx_deleted_size_chars_m = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "deleted_size_characters_m");
      var idx_deleted_count_partitions = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "deleted_count_partitions");
      var idx_obsoleted_size_rows_m = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "obsoleted_size_rows_m");
      var idx_obsoleted_size_chars_m = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "obsoleted_size_characters_m");
      var idx_obsoleted_count_partitions = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "obsoleted_count_partitions");

      foreach (var row in rs.Data)
      {
        // 15 matches three name values plus four groups of three figures each.
        ISparseArray rsi = new SparseArray(gs, executionOptions, 15);

        rsi.Add(gs, executionOptions, row[idx_name]);
        rsi.Add(gs, executionOptions, row[idx_fact_table]);
        rsi.Add(gs, executionOptions, row[idx_name_local_view]);
        rsi.Add(gs, executionOptions, row[idx_total_size_rows_m]);
        rsi.Add(gs, executionOptions, row[idx_total_size_chars_m]);
        rsi.Add(gs, executionOptions, row[idx_total_count_partitions]);
        rsi.Add(gs, executionOptions, row[idx_active_size_rows_m]);
        rsi.Add(gs, executionOptions, row[idx_active_size_chars_m]);
        rsi.Add(gs, executionOptions, row[idx_active_count_partitions]);
        rsi.Add(gs, executionOptions, row[idx_deleted_size_rows_m]);
        rsi.Add(gs, executionOptions, row[idx_deleted_size_chars_m]);
        rsi.Add(gs, executionOptions, row[idx_deleted_count_partitions]);
        rsi.Add(gs, executionOptions, row[idx_obsoleted_size_rows_m]);
        rsi.Add(gs, executionOptions, row[idx_obsoleted_size_chars_m]);
        rsi.Add(gs, executionOptions, row[idx_obsoleted_count_partitions]);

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
      // The cached table listing comes back through rs, and the second out value is discarded.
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

      // Each output row holds four values in this order: table_name, row_count, table_space_mb and
      // index_space_mb, copied as they arrive with no unit conversion.
      var idx_name = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "table_name");
      var idx_row_count = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "row_count");
      var idx_tablespace_mb = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "table_space_mb");
      var idx_index_mb = rs.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "index_space_mb");

      foreach (var row in rs.Data)
      {
        // 4 matches the four Add calls that follow, one per located column.
        ISparseArray rsi = new SparseArray(gs, executionOptions, 4);

        rsi.Add(gs, executionOptions, row[idx_name]);
        rsi.Add(gs, executionOptions, row[idx_row_count]);
        rsi.Add(gs, executionOptions, row[idx_tablespace_mb]);
        rsi.Add(gs, executionOptions, row[idx_index_mb]);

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
      // No query runs here, and the rows come only from the nbi sequence held by the class. The
      // output therefore depends on its contents alone, and each element's three items become one
      // row.
      foreach (var type in nbi)
      {
        // Item1, Item2 and Item3 are unpacked into named locals only for readability, and they are
        // appended in that same order.
        var code = type.Item1;
        var shortName = type.Item2;
        var longName = type.Item3;

        // 3 matches the three Add calls: code, short name and long name.
        ISparseArray rsi = new SparseArray(gs, executionOptions, 3);

        rsi.Add(gs, executionOptions, code);
        rsi.Add(gs, executionOptions, shortName);
        rsi.Add(gs, executionOptions, longName);

        // As with the other readers, the bag keeps no order, so the rows need not come back in the
        // order nbi listed them.
        results.Add(rsi);
      }
    }
    #endregion
  }
}
