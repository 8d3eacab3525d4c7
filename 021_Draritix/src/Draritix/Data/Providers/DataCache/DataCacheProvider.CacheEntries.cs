/*
 * Reads three metadata tables and turns every fetched row into a pooled sparse array that is added
 * to a caller-supplied concurrent bag. Each reader fetches all rows of one table, finds each
 * needed column's position once by name, then walks the rows and passes the cells to
 * SparseArray.CreateWithPooling in a fixed order. Two readers also turn a coded char column into
 * the char plus one or more text labels from lookup tables; two static helpers wrap those lookups.
 * All three readers end each array with the same twelve columns, whose names come from the shared
 * column-name getters.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Data.Providers.DataCache;

/// <summary>
/// Data Provider providing Data Cache API functionality.
/// </summary>
public partial class DataCacheProvider : GenericServiceDataProvider
{
    /// <summary>
    /// Fills resultList with one sparse array per row of the table named by
    /// GetTablePartitionVersionsTableName. Column positions are found once before the loop, so each
    /// row is then read by position only. The state and seeding_approach_used cells are not stored
    /// raw; each is converted to a char and stored next to its labels. Nothing is returned: results
    /// reach the caller only through the bag, and a table with no rows adds nothing.
    /// </summary>
    private void ReadCacheEntries(
    GlobalState globalState,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    IProviderManager providerManager,
    SparseArrayPool sparseArrayPool,
    ConcurrentBag<ISparseArray> resultList)
    {
        long measuredElapsedMilliseconds;
        // Loads the table's field list and rows into data; every position lookup below reads
        // data.Fields, so this call has to come first.
        FetchRowsAndCount(globalState, executionOptions, sqlExecutionStep, GetTablePartitionVersionsTableName(), null, null, out var data, out measuredElapsedMilliseconds, 0);

        // Positions are looked up by column name rather than assumed, so the fetched column order
        // does not matter here; only the argument order in the CreateWithPooling call below
        // decides where each value lands in the array. The local tableAlias holds the position of
        // the CC_METADATA_PRIMARY_KEY_FIELD_NAME column.
        var tableAlias = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, CC_METADATA_PRIMARY_KEY_FIELD_NAME);
        var ptnIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "ptn_id");
        var tbeIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "tbe_id");
        var versionIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "version");
        var stateIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "state");
        var refreshOriginIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "refresh_origin");
        var dataFileNamePathIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "data_file_name_path");
        var dateLvLastGotCreatedIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "date_lv_last_got_created");
        var dateLastGotCreatedIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "date_last_got_created");
        var dateLastGotSeedingIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "date_last_got_seeding");
        var dateLastLoadStartIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "date_last_load_start");
        var dateLastFreshCheckIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "date_last_fresh_check");
        var dateLastGotReadyIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "date_last_got_ready");
        var dateLastGotObsoletedIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "date_last_got_obsoleted");
        var dateLastGotDroppedIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "date_last_got_dropped");
        var dateBecomesObsoleteIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "date_becomes_obsolete");
        var dateBecomesDroppableIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "date_becomes_droppable");
        var dateMetadataIsDroppableIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "date_metadata_is_droppable");
        var countRowsIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "count_rows");
        var countRowsPreviousIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "count_rows_previous");
        var countRowsDeltaIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "count_rows_delta");
        var countRowsDeletedIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "count_rows_deleted");
        var countRowsInsertedIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "count_rows_inserted");
        var countRowsUpdatedIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "count_rows_updated");
        var estimatedSizeCharactersIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "estimated_size_characters");
        var seedingApproachUsedIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "seeding_approach_used");
        var seedingParameterUsed1Index = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "seeding_parameter_used_1");
        var seedingParameterUsed2Index = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "seeding_parameter_used_2");
        var seedingParameterUsed3Index = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "seeding_parameter_used_3");
        var seedingParameterUsed4Index = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "seeding_parameter_used_4");
        var seedingParameterUsed5Index = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "seeding_parameter_used_5");
        // The last twelve lookups take their column names from the shared Get...ColumnName getters
        // instead of literals. Each local holds the position of whatever column its getter
        // returns, so read the getter, not the local's name, to know which cell it points at. The
        // same twelve getters are used in the same order by every reader in this file.
        var loadedByProcessIdIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, GetDateCreatedColumnName(globalState, executionOptions));
        var processIdIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, GetCreatedByColumnName(globalState, executionOptions));
        var parametersIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, GetCreatedAtColumnName(globalState, executionOptions));
        var statusInfoIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, GetSessionCreatedColumnName(globalState, executionOptions));
        var queryRewriteCountIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, GetTransactionCreatedColumnName(globalState, executionOptions));
        var destroyCountIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, GetDateModifiedColumnName(globalState, executionOptions));
        var usagePercentageIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, GetModifiedByColumnName(globalState, executionOptions));
        var createDurationMillisecondsIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, GetModifiedAtColumnName(globalState, executionOptions));
        var createDurationSecondsIndex =
          data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, GetSessionModifiedColumnName(globalState, executionOptions));
        var loadDurationMillisecondsIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, GetTransactionModifiedColumnName(globalState, executionOptions));
        var loadDurationSecondsIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, GetOrigSystemGroupColumnName(globalState, executionOptions));
        var hitCountIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, GetOrigSystemReferenceColumnName(globalState, executionOptions));

        // One pass per fetched row. A ConcurrentBag does not keep insertion order, so whoever
        // reads resultList cannot rely on the arrays coming back in table row order.
        foreach (var row in data.Data)
        {
            // When ConvertToChar yields no value, GetValueOrDefault falls back to 'C'. For
            // example, a null state cell becomes 'C' and still goes through both label lookups
            // below.
            var stateChar = DataUtility.ConvertToChar(globalState, executionOptions, row[stateIndex]).GetValueOrDefault('C');
            // The state char feeds two label lookups, GetStateLabel here and ageb's indexer on the
            // next line. Both results are stored right after the char itself.
            var stateCodeMeaning = GetStateLabel(stateChar);
            var stateCharMeaning = ageb[stateChar];
            // The same 'C' fallback applies to the seeding approach. When the char is not a key,
            // TryGetValue leaves the meaning at its default, so an unknown approach still produces
            // an array instead of stopping the loop.
            var seedingApproachUsedChar = DataUtility.ConvertToChar(globalState, executionOptions, row[seedingApproachUsedIndex]).GetValueOrDefault('C');
            seedingApproachNames.TryGetValue(seedingApproachUsedChar, out var seedingApproachUsedCharMeaning);

            // The argument order sets each value's position in the array and does not follow the
            // lookup order above. For example, date_last_fresh_check is looked up before
            // date_last_got_ready but is passed after date_metadata_is_droppable. Anything reading
            // these arrays by position has to change along with any reordering here. The derived
            // state char and its two labels sit between the count columns and refresh_origin.
            var sa = SparseArray.CreateWithPooling(
              globalState,
              executionOptions,
              38,
              sparseArrayPool,
              row[tableAlias],
              row[ptnIndex],
              row[tbeIndex],
              row[versionIndex],
              row[countRowsIndex],
              row[countRowsPreviousIndex],
              row[countRowsDeltaIndex],
              row[countRowsDeletedIndex],
              row[countRowsInsertedIndex],
              row[countRowsUpdatedIndex],
              row[estimatedSizeCharactersIndex],
              stateChar,
              stateCodeMeaning,
              stateCharMeaning,
              row[refreshOriginIndex],
              row[dataFileNamePathIndex],
              row[dateLvLastGotCreatedIndex],
              row[dateLastGotCreatedIndex],
              row[dateLastGotSeedingIndex],
              row[dateLastLoadStartIndex],
              row[dateLastGotReadyIndex],
              row[dateLastGotObsoletedIndex],
              row[dateLastGotDroppedIndex],
              row[dateBecomesObsoleteIndex],
              row[dateBecomesDroppableIndex],
              row[dateMetadataIsDroppableIndex],
              row[dateLastFreshCheckIndex],
              seedingApproachUsedChar,
              seedingApproachUsedCharMeaning,
              row[seedingParameterUsed1Index],
              row[seedingParameterUsed2Index],
              row[seedingParameterUsed3Index],
              row[seedingParameterUsed4Index],
              row[seedingParameterUsed5Index],
              row[loadedByProcessIdIndex],
              row[processIdIndex],
              row[parametersIndex],
              row[statusInfoIndex],
              row[queryRewriteCountIndex],
              row[destroyCountIndex],
              row[usagePercentageIndex],
              row[createDurationMillisecondsIndex],
              row[createDurationSecondsIndex],
              row[loadDurationMillisecondsIndex],
              row[loadDurationSecondsIndex],
              row[hitCountIndex]);
            // Add on a ConcurrentBag may be called from several threads at once, so one shared
            // resultList can collect arrays from more than one caller.
            resultList.Add(sa);
        }
    }

    /// <summary>
    /// Fills resultList with one sparse array per row of the table named by
    /// GetTablePartitionsTableName. It follows the same pattern as ReadCacheEntries: positions are
    /// resolved once, then the rows are walked. Only the seeding_approach column is turned into a
    /// char plus a label here, and there is no state column.
    /// </summary>
    private void ReadViewCacheEntries(
      GlobalState globalState,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      IProviderManager providerManager,
      SparseArrayPool sparseArrayPool,
      ConcurrentBag<ISparseArray> resultList)
    {
        long measuredElapsedMilliseconds;
        // Fetches the partitions table. The lookups that follow need data.Fields, which this call
        // fills.
        FetchRowsAndCount(globalState, executionOptions, sqlExecutionStep, GetTablePartitionsTableName(), null, null, out var data, out measuredElapsedMilliseconds, 0);

        var tableAlias = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, CC_METADATA_PRIMARY_KEY_FIELD_NAME);
        var ptnIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "ptn_id");
        var tbeIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "tbe_id");
        var lvPtnViewNameIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "lv_ptn_view_name");
        var lvPtnViewMd5Index = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "lv_ptn_view_md5");
        var seedingApproachIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "seeding_approach");
        var seedingParameter1Index = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "seeding_parameter_1");
        var seedingParameter2Index = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "seeding_parameter_2");
        var seedingParameter3Index = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "seeding_parameter_3");
        var seedingParameter4Index = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "seeding_parameter_4");
        var seedingParameter5Index = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "seeding_parameter_5");
        // The settings columns come first, followed by statistics groups: row counts, estimated
        // sizes and seeding times. Each group has min, max, first, last and total variants, and
        // each group is passed on in that same order in the array below.
        var secBeforeObsoleteIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "sec_before_obsolete");
        var secMetadataIsDroppableIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "sec_metadata_is_droppable");
        var secBeforeDroppableIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "sec_before_droppable");
        var checkCountRowsMinIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "check_count_rows_min");
        var checkCountRowsMaxIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "check_count_rows_max");
        var versionLastIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "version_last");
        var countRowsMinIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "count_rows_min");
        var countRowsMaxIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "count_rows_max");
        var countRowsFirstIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "count_rows_first");
        var countRowsLastIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "count_rows_last");
        var countRowsTotalIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "count_rows_total");
        var estimatedSizeCharsMinIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "estimated_size_chars_min");
        var estimatedSizeCharsMaxIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "estimated_size_chars_max");
        var estimatedSizeCharsFirstIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "estimated_size_chars_first");
        var estimatedSizeCharsLastIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "estimated_size_chars_last");
        var estimatedSizeCharsTotalIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "estimated_size_chars_total");
        var seedingTimeSecMinIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "seeding_time_sec_min");
        var seedingTimeSecMaxIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "seeding_time_sec_max");
        var seedingTimeSecFirstIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "seeding_time_sec_first");
        var seedingTimeSecLastIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "seeding_time_sec_last");
        var seedingTimeSecTotalIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "seeding_time_sec_total");
        var dateTrickleActivatedIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "date_trickle_activated");
        var dateCopyActivatedIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "date_copy_activated");
        var dateSmartActivatedIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "date_smart_activated");
        var dateTrickleFirstMessageIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "date_trickle_first_message");
        var dateRowCntLastChangeIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "date_row_cnt_last_change");
        // These are the same twelve getter-based lookups as in ReadCacheEntries, so arrays from
        // both readers end with the same tail of values.
        var loadedByProcessIdIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, GetDateCreatedColumnName(globalState, executionOptions));
        var processIdIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, GetCreatedByColumnName(globalState, executionOptions));
        var parametersIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, GetCreatedAtColumnName(globalState, executionOptions));
        var statusInfoIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, GetSessionCreatedColumnName(globalState, executionOptions));
        var queryRewriteCountIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, GetTransactionCreatedColumnName(globalState, executionOptions));
        var destroyCountIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, GetDateModifiedColumnName(globalState, executionOptions));
        var usagePercentageIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, GetModifiedByColumnName(globalState, executionOptions));
        var createDurationMillisecondsIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, GetModifiedAtColumnName(globalState, executionOptions));
        var createDurationSecondsIndex =
          data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, GetSessionModifiedColumnName(globalState, executionOptions));
        var loadDurationMillisecondsIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, GetTransactionModifiedColumnName(globalState, executionOptions));
        var loadDurationSecondsIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, GetOrigSystemGroupColumnName(globalState, executionOptions));
        var hitCountIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, GetOrigSystemReferenceColumnName(globalState, executionOptions));

        foreach (var row in data.Data)
        {
            // A missing or null seeding_approach cell falls back to 'C', so every row gets a char
            // and a label lookup.
            var seedingApproachChar = DataUtility.ConvertToChar(globalState, executionOptions, row[seedingApproachIndex]).GetValueOrDefault('C');
            // GetSeedingApproachLabel looks the char up in seedingApproachNames, the same table
            // ReadCacheEntries uses directly, so both readers show the same label for the same
            // char.
            var seedingApproachMeaning = GetSeedingApproachLabel(seedingApproachChar);

            // The seeding char and its label take the place of the raw seeding_approach cell,
            // right after the view-name and view-md5 columns. Every other cell is passed through
            // unchanged, in the order listed. Positions after the label shift if a value is added
            // or removed here.
            var sa = SparseArray.CreateWithPooling(
              globalState,
              executionOptions,
              49,
              sparseArrayPool,
              row[tableAlias],
              row[ptnIndex],
              row[tbeIndex],
              row[lvPtnViewNameIndex],
              row[lvPtnViewMd5Index],
              seedingApproachChar,
              seedingApproachMeaning,
              row[seedingParameter1Index],
              row[seedingParameter2Index],
              row[seedingParameter3Index],
              row[seedingParameter4Index],
              row[seedingParameter5Index],
              row[secBeforeObsoleteIndex],
              row[secMetadataIsDroppableIndex],
              row[secBeforeDroppableIndex],
              row[checkCountRowsMinIndex],
              row[checkCountRowsMaxIndex],
              row[versionLastIndex],
              row[countRowsMinIndex],
              row[countRowsMaxIndex],
              row[countRowsFirstIndex],
              row[countRowsLastIndex],
              row[countRowsTotalIndex],
              row[estimatedSizeCharsMinIndex],
              row[estimatedSizeCharsMaxIndex],
              row[estimatedSizeCharsFirstIndex],
              row[estimatedSizeCharsLastIndex],
              row[estimatedSizeCharsTotalIndex],
              row[seedingTimeSecMinIndex],
              row[seedingTimeSecMaxIndex],
              row[seedingTimeSecFirstIndex],
              row[seedingTimeSecLastIndex],
              row[seedingTimeSecTotalIndex],
              row[dateTrickleActivatedIndex],
              row[dateCopyActivatedIndex],
              row[dateSmartActivatedIndex],
              row[dateTrickleFirstMessageIndex],
              row[dateRowCntLastChangeIndex],
              row[loadedByProcessIdIndex],
              row[processIdIndex],
              row[parametersIndex],
              row[statusInfoIndex],
              row[queryRewriteCountIndex],
              row[destroyCountIndex],
              row[usagePercentageIndex],
              row[createDurationMillisecondsIndex],
              row[createDurationSecondsIndex],
              row[loadDurationMillisecondsIndex],
              row[loadDurationSecondsIndex],
              row[hitCountIndex]);
            // Each row's array goes into the shared bag. No other output exists, so an empty table
            // leaves resultList as it was.
            resultList.Add(sa);
        }
    }

    /// <summary>
    /// Maps a state char to its label through agea. Under the TryGetValue pattern, a char with no
    /// entry leaves label at its default instead of throwing, so callers get no label rather than
    /// an error for an unknown state. ReadCacheEntries calls this once per row.
    /// </summary>
    internal static string GetStateLabel(char state)
    {
        agea.TryGetValue(state, out var label);
        return label;
    }

    /// <summary>
    /// Maps a seeding-approach char to its label through seedingApproachNames. A missing key gives
    /// the default value instead of an exception. Because the method is static, it needs no
    /// provider instance.
    /// </summary>
    internal static string GetSeedingApproachLabel(char seedingApproach)
    {
        seedingApproachNames.TryGetValue(seedingApproach, out var label);
        return label;
    }

    /// <summary>
    /// Fills resultList with one sparse array per row of the table named by GetVersionsTableName.
    /// Unlike the other two readers, it derives no values: each cell is copied through by position.
    /// Each array holds the key, data_model_version and dummy, followed by the twelve shared getter
    /// columns.
    /// </summary>
    private void ReadModelVersionRows(
      GlobalState globalState,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      IProviderManager providerManager,
      SparseArrayPool sparseArrayPool,
      ConcurrentBag<ISparseArray> resultList)
    {
        long measuredElapsedMilliseconds;
        // Fetches the versions table. The position lookups below read data.Fields, so they depend
        // on this call.
        FetchRowsAndCount(globalState, executionOptions, sqlExecutionStep, GetVersionsTableName(), null, null, out var data, out measuredElapsedMilliseconds, 0);

        // Only three literal-named columns are read here, and all of them come before the shared
        // tail.
        var tableAlias = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, CC_METADATA_PRIMARY_KEY_FIELD_NAME);
        var dataModelVersionIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "data_model_version");
        var dummyIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "dummy");
        var loadedByProcessIdIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, GetDateCreatedColumnName(globalState, executionOptions));
        var processIdIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, GetCreatedByColumnName(globalState, executionOptions));
        var parametersIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, GetCreatedAtColumnName(globalState, executionOptions));
        var statusInfoIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, GetSessionCreatedColumnName(globalState, executionOptions));
        var queryRewriteCountIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, GetTransactionCreatedColumnName(globalState, executionOptions));
        var destroyCountIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, GetDateModifiedColumnName(globalState, executionOptions));
        var usagePercentageIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, GetModifiedByColumnName(globalState, executionOptions));
        var createDurationMillisecondsIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, GetModifiedAtColumnName(globalState, executionOptions));
        var createDurationSecondsIndex =
          data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, GetSessionModifiedColumnName(globalState, executionOptions));
        var loadDurationMillisecondsIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, GetTransactionModifiedColumnName(globalState, executionOptions));
        var loadDurationSecondsIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, GetOrigSystemGroupColumnName(globalState, executionOptions));
        var hitCountIndex = data.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, GetOrigSystemReferenceColumnName(globalState, executionOptions));

        foreach (var row in data.Data)
        {
            // Each array gets the key and the two versions-table columns first, then the same
            // twelve getter columns in the same order the other readers use. Code that reads that
            // tail can therefore treat arrays from all three readers alike.
            var sa = SparseArray.CreateWithPooling(
              globalState,
              executionOptions,
              15,
              sparseArrayPool,
              row[tableAlias],
              row[dataModelVersionIndex],
              row[dummyIndex],
              row[loadedByProcessIdIndex],
              row[processIdIndex],
              row[parametersIndex],
              row[statusInfoIndex],
              row[queryRewriteCountIndex],
              row[destroyCountIndex],
              row[usagePercentageIndex],
              row[createDurationMillisecondsIndex],
              row[createDurationSecondsIndex],
              row[loadDurationMillisecondsIndex],
              row[loadDurationSecondsIndex],
              row[hitCountIndex]);
            // Each versions row adds exactly one array, so the bag grows by the row count of the
            // fetched table.
            resultList.Add(sa);
        }
    }
}
