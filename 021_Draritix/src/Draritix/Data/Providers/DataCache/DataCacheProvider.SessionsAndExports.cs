/*
 * Reads three data-cache tables and turns each row into a pooled sparse array: the table named by
 * GetSettingsTableName, the MD_DATA_CACHE_SESSIONS_TABLE table, and the table named by
 * GetTablesTableName. It also exports every custom table as JSON and records one status row per
 * table. All four methods share one signature and return nothing. Each one appends its arrays to
 * the ConcurrentBag it is given, and draws them from the SparseArrayPool it is given. The three
 * loaders follow one path. They fetch the rows through FetchRowsAndCount, resolve every column
 * position by name once, and then copy each row's values, in a fixed order, into an array whose
 * declared length equals the number of values listed. The export goes through the backing provider
 * and catches failures per table, so one bad table does not stop the rest.
 */
using Draritix.Basics;
using Newtonsoft.Json;
using Npgsql;
using NpgsqlTypes;
using System;
using System.Collections.Concurrent;
using System.Reflection;

#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member


namespace Draritix.Data.Providers.DataCache
{
    public partial class DataCacheProvider : GenericServiceDataProvider
    {

        /// <summary>
        /// Loads the rows of the table named by GetSettingsTableName. Each row becomes a 31-value
        /// sparse array, and that array is added to sparseArrays. Nothing is returned; the bag is
        /// the only output.
        /// </summary>
        void LoadEnvironments(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager providerManager, SparseArrayPool sparseArrayPool, ConcurrentBag<ISparseArray> sparseArrays)
        {
            long isPaginated;
            ResultSet resultSet;

            // FetchRowsAndCount fills resultSet and isPaginated through out parameters.
            // LoadSessions and LoadDataCacheRegistrations call it with the same trailing
            // arguments, so all three loaders read their tables in the same way.
            FetchRowsAndCount(globalState, executionOptions, sqlExecutionStep, GetSettingsTableName(), null, null, out resultSet, out isPaginated, 0);

            // The code column and the twelve audit and origin columns further down take their
            // names from the Get...ColumnName methods. Changing one of those methods therefore
            // changes which column is read here and in LoadDataCacheRegistrations. The other
            // columns are looked up by literal name.
            var code_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, GetCodeColumnName(globalState, executionOptions));

            // Each position is resolved once, before the row loop, so each row only costs a series
            // of array index reads. A column renamed in the table must be renamed in its literal
            // here too, or this lookup no longer points at it.
            var environment_id_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "environment_id");
            var dummy_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "dummy");
            var allow_auto_upgrade_flag_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "allow_auto_upgrade_flag");
            var auto_upgrade_once_flag_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "auto_upgrade_once_flag");
            var sec_before_obsolete_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "sec_before_obsolete");
            var sec_before_droppable_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "sec_before_droppable");
            var sec_retention_fwd_ime_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "sec_retention_fwd_ime");
            var sec_metadata_is_droppable_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "sec_metadata_is_droppable");
            var token_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "token");
            var lv_overall_view_name_prefix_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "lv_overall_view_name_prefix");
            var lv_overall_view_name_postfix_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "lv_overall_view_name_postfix");
            var lv_ptn_view_name_prefix_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "lv_ptn_view_name_prefix");
            var lv_ptn_view_name_postfix_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "lv_ptn_view_name_postfix");
            var lv_overall_active_flag_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "lv_overall_active_flag");
            var lv_ptn_active_flag_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "lv_ptn_active_flag");
            // These flag names are the plural "tables" forms. LoadDataCacheRegistrations reads the
            // singular index_facts_table_flag and index_history_table_flag, so the two lookups
            // must not be copied between methods.
            var index_facts_tables_flag_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "index_facts_tables_flag");
            var index_history_tables_flag_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "index_history_tables_flag");
            var sql_engine_version_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "sql_engine_version");
            // This block of ten audit columns and two origin columns uses the same getters, in the
            // same order, as LoadDataCacheRegistrations. As a result, both kinds of array end with
            // the same twelve values laid out the same way.
            var date_created_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, GetDateCreatedColumnName(globalState, executionOptions));
            var created_by_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, GetCreatedByColumnName(globalState, executionOptions));
            var created_at_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, GetCreatedAtColumnName(globalState, executionOptions));
            var session_created_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, GetSessionCreatedColumnName(globalState, executionOptions));
            var transaction_created_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, GetTransactionCreatedColumnName(globalState, executionOptions));
            var date_modified_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, GetDateModifiedColumnName(globalState, executionOptions));
            var modified_by_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, GetModifiedByColumnName(globalState, executionOptions));
            var modified_at_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, GetModifiedAtColumnName(globalState, executionOptions));
            var session_modified_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, GetSessionModifiedColumnName(globalState, executionOptions));
            var transaction_modified_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, GetTransactionModifiedColumnName(globalState, executionOptions));
            var orig_system_group_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, GetOrigSystemGroupColumnName(globalState, executionOptions));
            var orig_system_reference_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, GetOrigSystemReferenceColumnName(globalState, executionOptions));

            // An empty result set runs this loop zero times and adds nothing to the bag. Each
            // iteration handles exactly one row.
            foreach (var values in resultSet.Data)
            {
                // The length 31 is the number of values in the list: 1 code value, 18 literal
                // settings columns (environment_id through sql_engine_version) and 12 audit and
                // origin columns. If a column is added or removed, the list and this number must
                // change together. The array's layout follows the order of this list, not the
                // order of the columns in resultSet.
                var sparseArray = SparseArray.CreateWithPooling(
                    globalState,
                    executionOptions,
                    31,
                    sparseArrayPool,
                    [
                        values[code_columnIndex],
                        values[environment_id_columnIndex],
                        values[dummy_columnIndex],
                        values[allow_auto_upgrade_flag_columnIndex],
                        values[auto_upgrade_once_flag_columnIndex],
                        values[sec_before_obsolete_columnIndex],
                        values[sec_before_droppable_columnIndex],
                        values[sec_retention_fwd_ime_columnIndex],
                        values[sec_metadata_is_droppable_columnIndex],
                        values[token_columnIndex],
                        values[lv_overall_view_name_prefix_columnIndex],
                        values[lv_overall_view_name_postfix_columnIndex],
                        values[lv_ptn_view_name_prefix_columnIndex],
                        values[lv_ptn_view_name_postfix_columnIndex],
                        values[lv_overall_active_flag_columnIndex],
                        values[lv_ptn_active_flag_columnIndex],
                        values[index_facts_tables_flag_columnIndex],
                        values[index_history_tables_flag_columnIndex],
                        values[sql_engine_version_columnIndex],
                        values[date_created_columnIndex],
                        values[created_by_columnIndex],
                        values[created_at_columnIndex],
                        values[session_created_columnIndex],
                        values[transaction_created_columnIndex],
                        values[date_modified_columnIndex],
                        values[modified_by_columnIndex],
                        values[modified_at_columnIndex],
                        values[session_modified_columnIndex],
                        values[transaction_modified_columnIndex],
                        values[orig_system_group_columnIndex],
                        values[orig_system_reference_columnIndex]
                    ]
                );

                // A ConcurrentBag accepts adds from several threads but does not keep insertion
                // order. The arrays added here may therefore be read back in a different order, or
                // mixed with arrays other callers added to the same bag.
                sparseArrays.Add(sparseArray);
            }
        }


        /// <summary>
        /// Loads the rows of the sessions table into 39-value sparse arrays, one per row, and adds
        /// each one to sparseArrays. The steps are the same as in LoadEnvironments.
        /// </summary>
        void LoadSessions(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager providerManager, SparseArrayPool sparseArrayPool, ConcurrentBag<ISparseArray> sparseArrays)
        {
            long isPaginated;
            ResultSet resultSet;

            // The table name comes from the MD_DATA_CACHE_SESSIONS_TABLE constant rather than from
            // a getter method, unlike the other two loaders.
            FetchRowsAndCount(globalState, executionOptions, sqlExecutionStep, MD_DATA_CACHE_SESSIONS_TABLE, null, null, out resultSet, out isPaginated, 0);

            // Every column name here is a literal, including the ssn_-prefixed audit columns.
            // Changes to the Get...ColumnName methods leave this mapping untouched, and a renamed
            // sessions column has to be renamed here by hand.
            var ssn_id_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "ssn_id");
            var ssn_nk_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "ssn_nk");
            var ssn_code_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "ssn_code");
            var ssn_date_last_heart_beat_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "ssn_date_last_heart_beat");
            var ssn_cnt_heart_beat_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "ssn_cnt_heart_beat");
            var ssn_process_label_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "ssn_process_label");
            var ssn_machine_name_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "ssn_machine_name");
            var ssn_processowner_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "ssn_processowner");
            var ssn_application_name_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "ssn_application_name");
            var ssn_date_start_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "ssn_date_start");
            var ssn_date_end_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "ssn_date_end");
            var ssn_cpu_time_sec_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "ssn_cpu_time_sec");
            var ssn_process_filename_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "ssn_process_filename");
            var ssn_working_directory_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "ssn_working_directory");
            var ssn_process_arguments_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "ssn_process_arguments");
            var ssn_license_contract_code_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "ssn_license_contract_code");
            var ssn_license_key_identifier_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "ssn_license_key_identifier");
            var ssn_ip_address_internal_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "ssn_ip_address_internal");
            var ssn_ip_address_external_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "ssn_ip_address_external");
            var ssn_draretro_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "ssn_draretro");
            var ssn_iuid_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "ssn_iuid");
            var ssn_pool_identity_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "ssn_pool_identity");
            var ssn_computer_manufacturer_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "ssn_computer_manufacturer");
            var ssn_computer_model_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "ssn_computer_model");
            var ssn_physical_memory_bytes_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "ssn_physical_memory_bytes");
            var ssn_physical_memory_load_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "ssn_physical_memory_load");
            var ssn_event_modified_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "ssn_event_modified");
            // These twelve ssn_ audit and origin columns match, one for one, the getter-named
            // columns read in LoadEnvironments and LoadDataCacheRegistrations. They still sit at
            // different array positions, because this array has 27 values in front of them rather
            // than 19 or 21.
            var ssn_date_created_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "ssn_date_created");
            var ssn_created_by_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "ssn_created_by");
            var ssn_created_at_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "ssn_created_at");
            var ssn_session_created_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "ssn_session_created");
            var ssn_transaction_created_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "ssn_transaction_created");
            var ssn_date_modified_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "ssn_date_modified");
            var ssn_modified_by_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "ssn_modified_by");
            var ssn_modified_at_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "ssn_modified_at");
            var ssn_session_modified_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "ssn_session_modified");
            var ssn_transaction_modified_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "ssn_transaction_modified");
            var ssn_orig_system_group_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "ssn_orig_system_group");
            var ssn_orig_system_reference_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "ssn_orig_system_reference");

            // One array is built per session row; an empty sessions table adds nothing to the bag.
            foreach (var values in resultSet.Data)
            {
                // The length 39 is 27 session columns (ssn_id through ssn_event_modified) plus 12
                // audit and origin columns. It must stay equal to the number of values listed
                // below. The array's positions follow this list order.
                var sparseArray = SparseArray.CreateWithPooling(
                    globalState,
                    executionOptions,
                    39,
                    sparseArrayPool,
                    [
                        values[ssn_id_columnIndex],
                        values[ssn_nk_columnIndex],
                        values[ssn_code_columnIndex],
                        values[ssn_date_last_heart_beat_columnIndex],
                        values[ssn_cnt_heart_beat_columnIndex],
                        values[ssn_process_label_columnIndex],
                        values[ssn_machine_name_columnIndex],
                        values[ssn_processowner_columnIndex],
                        values[ssn_application_name_columnIndex],
                        values[ssn_date_start_columnIndex],
                        values[ssn_date_end_columnIndex],
                        values[ssn_cpu_time_sec_columnIndex],
                        values[ssn_process_filename_columnIndex],
                        values[ssn_working_directory_columnIndex],
                        values[ssn_process_arguments_columnIndex],
                        values[ssn_license_contract_code_columnIndex],
                        values[ssn_license_key_identifier_columnIndex],
                        values[ssn_ip_address_internal_columnIndex],
                        values[ssn_ip_address_external_columnIndex],
                        values[ssn_draretro_columnIndex],
                        values[ssn_iuid_columnIndex],
                        values[ssn_pool_identity_columnIndex],
                        values[ssn_computer_manufacturer_columnIndex],
                        values[ssn_computer_model_columnIndex],
                        values[ssn_physical_memory_bytes_columnIndex],
                        values[ssn_physical_memory_load_columnIndex],
                        values[ssn_event_modified_columnIndex],
                        values[ssn_date_created_columnIndex],
                        values[ssn_created_by_columnIndex],
                        values[ssn_created_at_columnIndex],
                        values[ssn_session_created_columnIndex],
                        values[ssn_transaction_created_columnIndex],
                        values[ssn_date_modified_columnIndex],
                        values[ssn_modified_by_columnIndex],
                        values[ssn_modified_at_columnIndex],
                        values[ssn_session_modified_columnIndex],
                        values[ssn_transaction_modified_columnIndex],
                        values[ssn_orig_system_group_columnIndex],
                        values[ssn_orig_system_reference_columnIndex]
                    ]
                );

                // The session arrays go into the same kind of unordered bag as the other loaders'
                // output, so nothing in the bag marks which method added a given array.
                sparseArrays.Add(sparseArray);
            }
        }


        /// <summary>
        /// Exports every table returned by GetCustomTableSpecifications as a JSON data set. It adds one
        /// five-value status row per table, whether that table's export succeeded or not. An empty
        /// table list adds no rows.
        /// </summary>
        void ExportTablesAsJson(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager providerManager, SparseArrayPool sparseArrayPool, ConcurrentBag<ISparseArray> sparseArrays)
        {
            // Both this call and GetCustomTableSpecifications sit outside the per-table try block.
            // An exception from either one leaves the method before any status row is added.
            var dataProvider = RequireBackingProvider(globalState, executionOptions, sqlExecutionStep);
            // Fetching all tables used.
            var versions = GetCustomTableSpecifications(globalState, executionOptions, sqlExecutionStep, dataProvider);

            // Each specification's Name is used both as the table to fetch and as the label in its
            // status row.
            foreach (var version in versions)
            {
                var tableName = version.Name;

                // Every path below assigns all three variables: success, non-success state, and
                // exception. Because of that, each status row holds either json or error, never
                // both.
                string? json;
                string? error;
                bool success;

                // The try wraps one table at a time. If building the field collection, fetching or
                // converting to JSON fails, only this table's row is marked as failed, and the
                // loop moves on to the next table.
                try
                {
                    // A new QueryObject is created for each table, so no query state carries over
                    // from one table's fetch to the next.
                    var queryObject = new QueryObject();

                    // The field collection is built from tableName alone, and the other fetch
                    // arguments are the same for every table.
                    var fetchTuple = dataProvider.Fetch(
                            globalState, executionOptions, sqlExecutionStep,
                            CreateEntityFieldCollection(globalState, executionOptions, sqlExecutionStep, tableName),
                            queryObject,
                            null,
                            false, false, 0, false)
                        ;

                    // Fetch returns a tuple: Item1 is the action state and Item2 is the result
                    // set. Both are checked before any JSON is produced.
                    var fetchActionState = fetchTuple.Item1;
                    var resultSet = fetchTuple.Item2;

                    // Both tests must pass. A success state with a null result set also goes to
                    // the failure branch, so ToJsonDataSet is never called on null.
                    if (fetchActionState.IsSuccessState() && (resultSet != null))
                    {
                        // The whole fetched result set is serialized through ToJsonDataSet. The
                        // resulting string becomes the fifth value of the status row.
                        json = resultSet.ToJsonDataSet(globalState, executionOptions);
                        error = null;
                        success = true;
                    }
                    else
                    {
                        json = null;
                        // The state is formatted into the message through string interpolation.
                        // The row's error value then names the state the fetch reported.
                        error = $"Non-success state '{fetchActionState}'.";
                        success = false;
                    }
                }
                catch (Exception e)
                {
                    // The catch takes any exception thrown for this table. GetAllMessages turns it
                    // into the text stored as the row's error, and json stays null.
                    json = null;
                    error = e.GetAllMessages(globalState, executionOptions);
                    success = false;
                }

                // Each status row holds five values in a fixed order: table name, file name,
                // success flag, error and json. The file name is the table name with ".json"
                // appended, so a table named orders gives orders.json. When success is true, error
                // is null and json holds the data set. When success is false, json is null and
                // error holds the message.
                var sparseArray = SparseArray.CreateWithPooling(
                    globalState,
                    executionOptions,
                    5,
                    sparseArrayPool,
                    [
                        tableName,
                        tableName + ".json",
                        success, 
                        error,
                        json
                    ]
                );

                // One row is added per table whatever the outcome, so the bag gains as many rows
                // as GetCustomTableSpecifications returned entries.
                sparseArrays.Add(sparseArray);
            }
        }


        /// <summary>
        /// Loads the rows of the table named by GetTablesTableName into 33-value sparse arrays, one
        /// per row, and adds each one to sparseArrays. The steps are the same as in
        /// LoadEnvironments.
        /// </summary>
        void LoadDataCacheRegistrations(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager providerManager, SparseArrayPool sparseArrayPool, ConcurrentBag<ISparseArray> sparseArrays)
        {
            long isPaginated;
            ResultSet resultSet;

            // The same FetchRowsAndCount call as in LoadEnvironments, differing only in the table
            // name.
            FetchRowsAndCount(globalState, executionOptions, sqlExecutionStep, GetTablesTableName(), null, null, out resultSet, out isPaginated, 0);

            // As in LoadEnvironments, the code column and the audit and origin columns are named
            // by getter methods, and the columns in between are literals.
            var code_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, GetCodeColumnName(globalState, executionOptions));

            var dcr_id_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "dcr_id");
            var table_code_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "table_code");
            var call_safe_name_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "call_safe_name");
            var facts_table_name_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "facts_table_name");
            var history_table_name_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "history_table_name");
            var lv_overall_active_flag_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "lv_overall_active_flag");
            // This table has a single lv_overall_view_name column where LoadEnvironments reads a
            // prefix and a postfix. The partition view name, however, is read as prefix and
            // postfix in both methods.
            var lv_overall_view_name_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "lv_overall_view_name");
            var lv_ptn_active_flag_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "lv_ptn_active_flag");
            var lv_ptn_view_name_prefix_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "lv_ptn_view_name_prefix");
            var lv_ptn_view_name_postfix_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "lv_ptn_view_name_postfix");
            var date_lv_last_got_created_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "date_lv_last_got_created");
            var index_facts_table_flag_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "index_facts_table_flag");
            var index_history_table_flag_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "index_history_table_flag");
            var table_md5_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "table_md5");
            var history_table_md5_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "history_table_md5");
            var sec_before_obsolete_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "sec_before_obsolete");
            var sec_metadata_is_droppable_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "sec_metadata_is_droppable");
            var sec_before_droppable_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "sec_before_droppable");
            var check_count_rows_min_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "check_count_rows_min");
            var check_count_rows_max_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "check_count_rows_max");
            // The twelve audit and origin columns are read through the same getters and in the
            // same order as in LoadEnvironments. They form the last twelve values of every array
            // built here.
            var date_created_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, GetDateCreatedColumnName(globalState, executionOptions));
            var created_by_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, GetCreatedByColumnName(globalState, executionOptions));
            var created_at_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, GetCreatedAtColumnName(globalState, executionOptions));
            var session_created_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, GetSessionCreatedColumnName(globalState, executionOptions));
            var transaction_created_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, GetTransactionCreatedColumnName(globalState, executionOptions));
            var date_modified_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, GetDateModifiedColumnName(globalState, executionOptions));
            var modified_by_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, GetModifiedByColumnName(globalState, executionOptions));
            var modified_at_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, GetModifiedAtColumnName(globalState, executionOptions));
            var session_modified_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, GetSessionModifiedColumnName(globalState, executionOptions));
            var transaction_modified_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, GetTransactionModifiedColumnName(globalState, executionOptions));
            var orig_system_group_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, GetOrigSystemGroupColumnName(globalState, executionOptions));
            var orig_system_reference_columnIndex = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, GetOrigSystemReferenceColumnName(globalState, executionOptions));

            // One array is built per row of the tables table; an empty table adds nothing to the
            // bag.
            foreach (var values in resultSet.Data)
            {
                // The length 33 is 1 code value, plus 20 literal columns (dcr_id through
                // check_count_rows_max), plus 12 audit and origin columns. The number and the list
                // must change together. Values keep the order listed here, not the order of the
                // columns in resultSet.
                var sparseArray = SparseArray.CreateWithPooling(
                    globalState,
                    executionOptions,
                    33,
                    sparseArrayPool,
                    [
                        values[code_columnIndex],
                        values[dcr_id_columnIndex],
                        values[table_code_columnIndex],
                        values[call_safe_name_columnIndex],
                        values[facts_table_name_columnIndex],
                        values[history_table_name_columnIndex],
                        values[lv_overall_active_flag_columnIndex],
                        values[lv_overall_view_name_columnIndex],
                        values[lv_ptn_active_flag_columnIndex],
                        values[lv_ptn_view_name_prefix_columnIndex],
                        values[lv_ptn_view_name_postfix_columnIndex],
                        values[date_lv_last_got_created_columnIndex],
                        values[index_facts_table_flag_columnIndex],
                        values[index_history_table_flag_columnIndex],
                        values[table_md5_columnIndex],
                        values[history_table_md5_columnIndex],
                        values[sec_before_obsolete_columnIndex],
                        values[sec_metadata_is_droppable_columnIndex],
                        values[sec_before_droppable_columnIndex],
                        values[check_count_rows_min_columnIndex],
                        values[check_count_rows_max_columnIndex],
                        values[date_created_columnIndex],
                        values[created_by_columnIndex],
                        values[created_at_columnIndex],
                        values[session_created_columnIndex],
                        values[transaction_created_columnIndex],
                        values[date_modified_columnIndex],
                        values[modified_by_columnIndex],
                        values[modified_at_columnIndex],
                        values[session_modified_columnIndex],
                        values[transaction_modified_columnIndex],
                        values[orig_system_group_columnIndex],
                        values[orig_system_reference_columnIndex]
                    ]
                );

                // The arrays added here go into the unordered bag along with anything else added
                // to it, so their order there is not the row order of the table.
                sparseArrays.Add(sparseArray);
            }
        }

    }
}
