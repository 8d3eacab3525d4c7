/*
 * Loads rows for the data cache provider's tables into a ConcurrentBag supplied by the caller, one
 * ISparseArray per output row. Four of the loaders share one pattern: FetchCsv fills a result set
 * for a provider table, each needed column position is looked up by name once, then every source
 * row is copied into a new SparseArray in a fixed slot order. LoadInformationDump instead creates
 * a configuration provider, fetches each listed table, turns it into JSON and records per table
 * whether that worked and why not. The bag is the only state shared with the caller. Slots are
 * filled by position, so the order of the Add calls in each loader is the output column layout.
 */
using Draritix.Basics;
using System;
using System.Collections.Concurrent;
using System.Text.Json;

namespace Draritix.Data.Providers.DataCache
{
    /// <summary>
    /// Provider for Data Cache.
    /// </summary>
    public partial class DataCacheProvider : GenericServiceDataProvider
    {
        /// <summary>
        /// Builds one 31-slot row per data cache server. FetchCsv reads the rows, each needed
        /// column is located by name, and the row is rebuilt in a fixed order: server name,
        /// identity and upgrade settings, retention seconds, view naming and index flags, engine
        /// version, then the twelve SMTP and email columns. The providerManager parameter is
        /// accepted so the signature matches the other loaders, but the body does not read it.
        /// </summary>
        private void LoadDataCacheServers(GlobalState gs, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
            IProviderManager providerManager, ConcurrentBag<ISparseArray> bag)
        {
            // FetchCsv returns the parsed table through the resultset out parameter. Everything
            // below reads only resultset.Fields for positions and resultset.Data for rows. The
            // byte total it also returns is not used by this loader.
            this.FetchCsv(gs, executionOptions, sqlExecutionStep, ProviderTableDataCacheServers(), null, null, out var resultset, out var totalRowBytes, 0);

            {
                // Positions are resolved once, before the row loop, so each row is then read by
                // integer index instead of by repeated name lookups. The server name column name
                // comes from ProviderFieldNameDataCacheServerName(), the same method used by the
                // refresh and facts loaders, so slot 0 carries the same server name key in all
                // three row shapes.
                var namePosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, ProviderFieldNameDataCacheServerName());
                // The variable informationKey_pisPosition holds the position of the environment_id
                // column, and its value goes into slot 1 of the output row.
                var informationKey_pisPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "environment_id");
                var dummyPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "dummy");
                var allow_auto_upgrade_flagPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "allow_auto_upgrade_flag");
                var auto_upgrade_once_flagPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "auto_upgrade_once_flag");
                var sec_before_obsoletePosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "sec_before_obsolete");
                var sec_before_droppablePosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "sec_before_droppable");
                var sec_retention_fwd_imePosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "sec_retention_fwd_ime");
                var sec_metadata_is_droppablePosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "sec_metadata_is_droppable");
                var tokenPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "token");
                var lv_overall_view_name_prefixPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "lv_overall_view_name_prefix");
                var lv_overall_view_name_postfixPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "lv_overall_view_name_postfix");
                var lv_ptn_view_name_prefixPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "lv_ptn_view_name_prefix");
                var lv_ptn_view_name_postfixPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "lv_ptn_view_name_postfix");
                var lv_overall_active_flagPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "lv_overall_active_flag");
                var lv_ptn_active_flagPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "lv_ptn_active_flag");
                var index_facts_tables_flagPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "index_facts_tables_flag");
                var index_history_tables_flagPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "index_history_tables_flag");
                var sql_engine_versionPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "sql_engine_version");
                // The SMTP and email column names come from the ProviderFieldNameSmtp methods
                // rather than string literals. The refresh and facts loaders use the same methods,
                // so renaming one of these columns means changing the method, not these calls.
                var email_enabledPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, ProviderFieldNameSmtpEmailCreationEnabled());
                var smtp_serverPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, ProviderFieldNameSmtpServer());
                var smtp_portPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, ProviderFieldNameSmtpPort());
                var smtp_use_sslPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, ProviderFieldNameSmtpSsl());
                var smtp_user_namePosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, ProviderFieldNameSmtpUsername());
                var smtp_user_passwordPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, ProviderFieldNameSmtpPassword());
                var noreply_email_addressPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, ProviderFieldNameSmtpEmailSenderAddress());
                var noreply_email_display_namePosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, ProviderFieldNameSmtpEmailSenderDisplayName());
                var admin_email_addressPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, ProviderFieldNameSmtpEmailAdminAddress());
                var admin_email_display_namePosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, ProviderFieldNameSmtpEmailAdminDisplayName());
                var support_email_addressPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, ProviderFieldNameSmtpEmailSupportAddress());
                var support_email_display_namePosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, ProviderFieldNameSmtpEmailSupportDisplayName());

                // Each source row yields exactly one output row. An empty result set adds nothing
                // to the bag, and there is no error in that case.
                foreach (ISparseArray row in resultset.Data)
                {
                    // The 31 passed here equals the number of Add calls that follow.
                    ISparseArray sparseArray = new SparseArray(gs, executionOptions, 31);

                    // Slot order is the contract with whatever reads the bag. Slot 0 is the server
                    // name, slot 1 is environment_id, and so on down to slot 30, the support
                    // display name. Inserting or moving an Add shifts every later slot.
                    sparseArray.Add(gs, executionOptions, row[namePosition]);
                    sparseArray.Add(gs, executionOptions, row[informationKey_pisPosition]);
                    sparseArray.Add(gs, executionOptions, row[dummyPosition]);
                    sparseArray.Add(gs, executionOptions, row[allow_auto_upgrade_flagPosition]);
                    sparseArray.Add(gs, executionOptions, row[auto_upgrade_once_flagPosition]);
                    sparseArray.Add(gs, executionOptions, row[sec_before_obsoletePosition]);
                    sparseArray.Add(gs, executionOptions, row[sec_before_droppablePosition]);
                    // The three retention values sec_before_obsolete, sec_before_droppable and
                    // sec_retention_fwd_ime are copied as they are. No unit conversion or check is
                    // applied here, and the same holds for every other copied cell.
                    sparseArray.Add(gs, executionOptions, row[sec_retention_fwd_imePosition]);
                    sparseArray.Add(gs, executionOptions, row[sec_metadata_is_droppablePosition]);
                    sparseArray.Add(gs, executionOptions, row[tokenPosition]);
                    sparseArray.Add(gs, executionOptions, row[lv_overall_view_name_prefixPosition]);
                    sparseArray.Add(gs, executionOptions, row[lv_overall_view_name_postfixPosition]);
                    sparseArray.Add(gs, executionOptions, row[lv_ptn_view_name_prefixPosition]);
                    sparseArray.Add(gs, executionOptions, row[lv_ptn_view_name_postfixPosition]);
                    sparseArray.Add(gs, executionOptions, row[lv_overall_active_flagPosition]);
                    sparseArray.Add(gs, executionOptions, row[lv_ptn_active_flagPosition]);
                    sparseArray.Add(gs, executionOptions, row[index_facts_tables_flagPosition]);
                    sparseArray.Add(gs, executionOptions, row[index_history_tables_flagPosition]);
                    sparseArray.Add(gs, executionOptions, row[sql_engine_versionPosition]);
                    // Slots 19 to 30 are the twelve SMTP and email values, in the same relative
                    // order as the last twelve slots of the refresh and facts rows.
                    sparseArray.Add(gs, executionOptions, row[email_enabledPosition]);
                    sparseArray.Add(gs, executionOptions, row[smtp_serverPosition]);
                    sparseArray.Add(gs, executionOptions, row[smtp_portPosition]);
                    sparseArray.Add(gs, executionOptions, row[smtp_use_sslPosition]);
                    sparseArray.Add(gs, executionOptions, row[smtp_user_namePosition]);
                    sparseArray.Add(gs, executionOptions, row[smtp_user_passwordPosition]);
                    sparseArray.Add(gs, executionOptions, row[noreply_email_addressPosition]);
                    sparseArray.Add(gs, executionOptions, row[noreply_email_display_namePosition]);
                    sparseArray.Add(gs, executionOptions, row[admin_email_addressPosition]);
                    sparseArray.Add(gs, executionOptions, row[admin_email_display_namePosition]);
                    sparseArray.Add(gs, executionOptions, row[support_email_addressPosition]);
                    sparseArray.Add(gs, executionOptions, row[support_email_display_namePosition]);

                    // ConcurrentBag accepts adds from several threads, but its enumeration order
                    // is not insertion order. Consumers must not depend on the rows coming back in
                    // result set order.
                    bag.Add(sparseArray);
                }
            }
        }

        /// <summary>
        /// Copies each session row into a 39-slot row. Unlike the other FetchCsv loaders, every
        /// column name here is a string literal, and the output slot order is exactly the order in
        /// which the positions are resolved below, from ssn_id at slot 0 to
        /// ssn_orig_system_reference at slot 38.
        /// </summary>
        private void LoadSessions(GlobalState gs, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
            IProviderManager providerManager, ConcurrentBag<ISparseArray> bag)
        {
            // PtableSessions() selects the sessions table. The rest of the method only reshapes
            // the rows it returns and adds no derived values.
            this.FetchCsv(gs, executionOptions, sqlExecutionStep, PtableSessions(), null, null, out var resultset, out var totalRowBytes, 0);

            {
                // All 39 column names are literals, so a column renamed in the source table has to
                // be changed here as well.
                var ssn_idPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "ssn_id");
                var ssn_nkPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "ssn_nk");
                var ssn_codePosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "ssn_code");
                var ssn_date_last_heart_beatPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "ssn_date_last_heart_beat");
                var ssn_cnt_heart_beatPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "ssn_cnt_heart_beat");
                var ssn_process_labelPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "ssn_process_label");
                var ssn_machine_namePosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "ssn_machine_name");
                var ssn_process_ownerPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "ssn_process_owner");
                var ssn_application_namePosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "ssn_application_name");
                var ssn_date_startPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "ssn_date_start");
                var ssn_date_endPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "ssn_date_end");
                var ssn_cpu_time_secPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "ssn_cpu_time_sec");
                var ssn_process_filenamePosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "ssn_process_filename");
                var ssn_working_directoryPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "ssn_working_directory");
                var ssn_process_argumentsPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "ssn_process_arguments");
                var ssn_license_contract_codePosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "ssn_license_contract_code");
                var ssn_license_key_identifierPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "ssn_license_key_identifier");
                var ssn_ip_address_internalPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "ssn_ip_address_internal");
                var ssn_ip_address_externalPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "ssn_ip_address_external");
                var ssn_draretroPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "ssn_draretro");
                var ssn_iuidPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "ssn_iuid");
                var ssn_pool_identityPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "ssn_pool_identity");
                var ssn_computer_manufacturerPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "ssn_computer_manufacturer");
                var ssn_computer_modelPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "ssn_computer_model");
                var ssn_physical_memory_bytesPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "ssn_physical_memory_bytes");
                var ssn_physical_memory_loadPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "ssn_physical_memory_load");
                var ssn_event_modifiedPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "ssn_event_modified");
                var ssn_date_createdPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "ssn_date_created");
                var ssn_created_byPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "ssn_created_by");
                var ssn_created_atPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "ssn_created_at");
                var ssn_session_createdPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "ssn_session_created");
                var ssn_transaction_createdPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "ssn_transaction_created");
                var ssn_date_modifiedPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "ssn_date_modified");
                var ssn_modified_byPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "ssn_modified_by");
                var ssn_modified_atPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "ssn_modified_at");
                var ssn_session_modifiedPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "ssn_session_modified");
                var ssn_transaction_modifiedPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "ssn_transaction_modified");
                var ssn_orig_system_groupPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "ssn_orig_system_group");
                var ssn_orig_system_referencePosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "ssn_orig_system_reference");

                foreach (ISparseArray row in resultset.Data)
                {
                    // The 39 passed here matches the number of Add calls below, one per resolved
                    // column.
                    ISparseArray sparseArray = new SparseArray(gs, executionOptions, 39);

                    // This Add sequence mirrors the position lookups above line for line. Keeping
                    // the two lists in the same order is what makes slot N equal to the Nth column
                    // resolved.
                    sparseArray.Add(gs, executionOptions, row[ssn_idPosition]);
                    sparseArray.Add(gs, executionOptions, row[ssn_nkPosition]);
                    sparseArray.Add(gs, executionOptions, row[ssn_codePosition]);
                    sparseArray.Add(gs, executionOptions, row[ssn_date_last_heart_beatPosition]);
                    sparseArray.Add(gs, executionOptions, row[ssn_cnt_heart_beatPosition]);
                    sparseArray.Add(gs, executionOptions, row[ssn_process_labelPosition]);
                    sparseArray.Add(gs, executionOptions, row[ssn_machine_namePosition]);
                    sparseArray.Add(gs, executionOptions, row[ssn_process_ownerPosition]);
                    sparseArray.Add(gs, executionOptions, row[ssn_application_namePosition]);
                    sparseArray.Add(gs, executionOptions, row[ssn_date_startPosition]);
                    sparseArray.Add(gs, executionOptions, row[ssn_date_endPosition]);
                    sparseArray.Add(gs, executionOptions, row[ssn_cpu_time_secPosition]);
                    sparseArray.Add(gs, executionOptions, row[ssn_process_filenamePosition]);
                    sparseArray.Add(gs, executionOptions, row[ssn_working_directoryPosition]);
                    sparseArray.Add(gs, executionOptions, row[ssn_process_argumentsPosition]);
                    sparseArray.Add(gs, executionOptions, row[ssn_license_contract_codePosition]);
                    sparseArray.Add(gs, executionOptions, row[ssn_license_key_identifierPosition]);
                    sparseArray.Add(gs, executionOptions, row[ssn_ip_address_internalPosition]);
                    sparseArray.Add(gs, executionOptions, row[ssn_ip_address_externalPosition]);
                    sparseArray.Add(gs, executionOptions, row[ssn_draretroPosition]);
                    sparseArray.Add(gs, executionOptions, row[ssn_iuidPosition]);
                    sparseArray.Add(gs, executionOptions, row[ssn_pool_identityPosition]);
                    sparseArray.Add(gs, executionOptions, row[ssn_computer_manufacturerPosition]);
                    sparseArray.Add(gs, executionOptions, row[ssn_computer_modelPosition]);
                    sparseArray.Add(gs, executionOptions, row[ssn_physical_memory_bytesPosition]);
                    sparseArray.Add(gs, executionOptions, row[ssn_physical_memory_loadPosition]);
                    sparseArray.Add(gs, executionOptions, row[ssn_event_modifiedPosition]);
                    sparseArray.Add(gs, executionOptions, row[ssn_date_createdPosition]);
                    sparseArray.Add(gs, executionOptions, row[ssn_created_byPosition]);
                    sparseArray.Add(gs, executionOptions, row[ssn_created_atPosition]);
                    sparseArray.Add(gs, executionOptions, row[ssn_session_createdPosition]);
                    sparseArray.Add(gs, executionOptions, row[ssn_transaction_createdPosition]);
                    sparseArray.Add(gs, executionOptions, row[ssn_date_modifiedPosition]);
                    sparseArray.Add(gs, executionOptions, row[ssn_modified_byPosition]);
                    sparseArray.Add(gs, executionOptions, row[ssn_modified_atPosition]);
                    sparseArray.Add(gs, executionOptions, row[ssn_session_modifiedPosition]);
                    sparseArray.Add(gs, executionOptions, row[ssn_transaction_modifiedPosition]);
                    sparseArray.Add(gs, executionOptions, row[ssn_orig_system_groupPosition]);
                    sparseArray.Add(gs, executionOptions, row[ssn_orig_system_referencePosition]);

                    // Rows are handed over one by one as they are built, so the bag holds one
                    // entry per session row read.
                    bag.Add(sparseArray);
                }
            }
        }

        /// <summary>
        /// Produces one row per table listed by PtableInformationDump: the table name, a file name,
        /// a success flag, a failure reason and the table's JSON. The work for each table sits in
        /// its own try block, so one failing fetch or conversion is recorded in its row and the
        /// loop moves on to the next table.
        /// </summary>
        private void LoadInformationDump(GlobalState gs, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
            IProviderManager providerManager, ConcurrentBag<ISparseArray> bag)
        {
            // The configuration provider is created once and reused for every table. This call and
            // PtableInformationDump are outside the try block, so an exception from either one
            // leaves this method and adds no rows.
            var provider = CreateConfigurationProvider(
                gs,
                executionOptions,
                sqlExecutionStep
            );

            // PtableInformationDump receives the provider and returns the table specifications.
            // Only their Name is used below.
            var tableSpecifications = PtableInformationDump(gs, executionOptions, sqlExecutionStep, provider);

            foreach (var tableSpecification in tableSpecifications)
            {
                var tableName = tableSpecification.Name;

                // The three results are declared without values. Each of the three outcome paths
                // assigns all of them, and the compiler's definite-assignment check rejects any
                // new path that forgets one before the Adds below.
                string jsonContents;
                string failedReason;
                bool succeeded;

                // Building the query description, the fetch and the JSON conversion are all inside
                // this try block, so an exception from any of them becomes a failure row rather
                // than ending the dump.
                try
                {
                    // A new empty QueryObject is built for each table, so nothing set up for one
                    // fetch carries into the next.
                    var queryObject = new QueryObject();

                    // Of the returned tuple, only fetchStatus and resultset are used.
                    // recordsAffected is ignored.
                    var (fetchStatus, resultset, recordsAffected) = provider.Fetch(
                        gs, executionOptions, sqlExecutionStep,
                        PtableQueryDescriptionFromName(gs, executionOptions, sqlExecutionStep, tableName),
                        queryObject, null, false, false,
                        0
                    );

                    // Only a status for which IsSuccessState() is true leads to JSON output. Any
                    // other status is treated as a failure without throwing.
                    if (fetchStatus.IsSuccessState())
                    {
                        // The whole result set is turned into one JSON string, which becomes the
                        // fifth slot of this table's row. failedReason is null on this path.
                        jsonContents = resultset.ToJsonDataSet(gs, executionOptions);

                        failedReason = null;
                        succeeded = true;
                    }
                    else
                    {
                        jsonContents = null;
                        // The reason includes the status value, formatted in single quotes, for
                        // example "Non-success state 'X'." when the status prints as X.
                        // jsonContents stays null.
                        failedReason = $"Non-success state '{fetchStatus}'.";

                        succeeded = false;
                    }
                }
                catch (Exception e)
                {
                    jsonContents = null;
                    // GetAllMessages turns the exception into the stored reason text, and
                    // succeeded becomes false, so an exception produces the same row shape as a
                    // non-success status.
                    failedReason = e.GetAllMessages(gs, executionOptions);

                    succeeded = false;
                }

                // Five slots, filled in the order name, file name, flag, reason, JSON.
                ISparseArray sparseArray = new SparseArray(gs, executionOptions, 5);

                sparseArray.Add(gs, executionOptions, tableName);
                // The file name is the table name with ".json" added, so a table named Foo gives
                // Foo.json.
                sparseArray.Add(gs, executionOptions, $"{tableName}.json");
                // After a success this row holds true, a null reason and the JSON. After a failure
                // it holds false, the reason and a null JSON slot.
                sparseArray.Add(gs, executionOptions, succeeded);
                sparseArray.Add(gs, executionOptions, failedReason);
                sparseArray.Add(gs, executionOptions, jsonContents);
                // Exactly one row is added per table specification, whether or not the fetch
                // worked, so the row count equals the number of specifications returned.
                bag.Add(sparseArray);
            }
        }

        /// <summary>
        /// Copies each refresh row from PtableRefreshDatacache() into a row of 33 values: the
        /// server name, table identifiers and names, view settings, index flags, hash columns,
        /// timing seconds, row count bounds, then the twelve SMTP and email columns.
        /// </summary>
        private void LoadRefreshDataCache(GlobalState gs, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
            IProviderManager providerManager, ConcurrentBag<ISparseArray> bag)
        {
            // The result set comes back through the out parameter. The byte total is not read.
            this.FetchCsv(gs, executionOptions, sqlExecutionStep, PtableRefreshDatacache(), null, null, out var resultset, out var totalRowBytes, 0);

            {
                // Slot 0 is the server name column shared with the server and facts rows, so these
                // rows can be matched to a server by that value.
                var namePosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, ProviderFieldNameDataCacheServerName());
                var dcr_idPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "dcr_id");
                var table_codePosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "table_code");
                var call_safe_namePosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "call_safe_name");
                var facts_table_namePosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "facts_table_name");
                var history_table_namePosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "history_table_name");
                var lv_overall_active_flagPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "lv_overall_active_flag");
                var lv_overall_view_namePosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "lv_overall_view_name");
                var lv_ptn_active_flagPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "lv_ptn_active_flag");
                var lv_ptn_view_name_prefixPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "lv_ptn_view_name_prefix");
                var lv_ptn_view_name_postfixPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "lv_ptn_view_name_postfix");
                var date_lv_last_got_createdPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "date_lv_last_got_created");
                var index_facts_table_flagPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "index_facts_table_flag");
                var index_history_table_flagPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "index_history_table_flag");
                var table_md5Position = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "table_md5");
                var history_table_md5Position = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "history_table_md5");
                var sec_before_obsoletePosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "sec_before_obsolete");
                // In this table sec_metadata_is_droppable is resolved and written before
                // sec_before_droppable (slots 17 and 18). That is the reverse of the order in the
                // server rows, so code that reads both shapes cannot reuse one index for these
                // values.
                var sec_metadata_is_droppablePosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "sec_metadata_is_droppable");
                var sec_before_droppablePosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "sec_before_droppable");
                var check_count_rows_minPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "check_count_rows_min");
                var check_count_rows_maxPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "check_count_rows_max");
                // The email-enabled flag is found through
                // ProviderFieldNameSmtpEmailCreationEnabled(), the same method the server loader
                // uses for its email_enabled slot.
                var email_refresh_enabledPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, ProviderFieldNameSmtpEmailCreationEnabled());
                var smtp_serverPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, ProviderFieldNameSmtpServer());
                var smtp_portPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, ProviderFieldNameSmtpPort());
                var smtp_use_sslPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, ProviderFieldNameSmtpSsl());
                var smtp_user_namePosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, ProviderFieldNameSmtpUsername());
                var smtp_user_passwordPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, ProviderFieldNameSmtpPassword());
                var noreply_email_addressPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, ProviderFieldNameSmtpEmailSenderAddress());
                var noreply_email_display_namePosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, ProviderFieldNameSmtpEmailSenderDisplayName());
                var admin_email_addressPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, ProviderFieldNameSmtpEmailAdminAddress());
                var admin_email_display_namePosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, ProviderFieldNameSmtpEmailAdminDisplayName());
                var support_email_addressPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, ProviderFieldNameSmtpEmailSupportAddress());
                var support_email_display_namePosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, ProviderFieldNameSmtpEmailSupportDisplayName());

                // One output row per source row. No filtering or derived values are applied in
                // this loader.
                foreach (ISparseArray row in resultset.Data)
                {
                    ISparseArray sparseArray = new SparseArray(gs, executionOptions, 27);

                    // The output order is positional: name 0, dcr_id 1, table_code 2,
                    // call_safe_name 3, facts 4, history 5, view settings 6 to 10,
                    // date_lv_last_got_created 11, index flags 12 and 13, hashes 14 and 15,
                    // seconds 16 to 18, count bounds 19 and 20, email block 21 to 32.
                    sparseArray.Add(gs, executionOptions, row[namePosition]);
                    sparseArray.Add(gs, executionOptions, row[dcr_idPosition]);
                    sparseArray.Add(gs, executionOptions, row[table_codePosition]);
                    sparseArray.Add(gs, executionOptions, row[call_safe_namePosition]);
                    sparseArray.Add(gs, executionOptions, row[facts_table_namePosition]);
                    sparseArray.Add(gs, executionOptions, row[history_table_namePosition]);
                    sparseArray.Add(gs, executionOptions, row[lv_overall_active_flagPosition]);
                    sparseArray.Add(gs, executionOptions, row[lv_overall_view_namePosition]);
                    sparseArray.Add(gs, executionOptions, row[lv_ptn_active_flagPosition]);
                    sparseArray.Add(gs, executionOptions, row[lv_ptn_view_name_prefixPosition]);
                    sparseArray.Add(gs, executionOptions, row[lv_ptn_view_name_postfixPosition]);
                    sparseArray.Add(gs, executionOptions, row[date_lv_last_got_createdPosition]);
                    sparseArray.Add(gs, executionOptions, row[index_facts_table_flagPosition]);
                    sparseArray.Add(gs, executionOptions, row[index_history_table_flagPosition]);
                    sparseArray.Add(gs, executionOptions, row[table_md5Position]);
                    sparseArray.Add(gs, executionOptions, row[history_table_md5Position]);
                    sparseArray.Add(gs, executionOptions, row[sec_before_obsoletePosition]);
                    sparseArray.Add(gs, executionOptions, row[sec_metadata_is_droppablePosition]);
                    sparseArray.Add(gs, executionOptions, row[sec_before_droppablePosition]);
                    sparseArray.Add(gs, executionOptions, row[check_count_rows_minPosition]);
                    sparseArray.Add(gs, executionOptions, row[check_count_rows_maxPosition]);
                    // Slot 21 starts the twelve SMTP and email values. Their relative order
                    // matches the server rows (from slot 19) and the facts rows (from slot 34).
                    sparseArray.Add(gs, executionOptions, row[email_refresh_enabledPosition]);
                    sparseArray.Add(gs, executionOptions, row[smtp_serverPosition]);
                    sparseArray.Add(gs, executionOptions, row[smtp_portPosition]);
                    sparseArray.Add(gs, executionOptions, row[smtp_use_sslPosition]);
                    sparseArray.Add(gs, executionOptions, row[smtp_user_namePosition]);
                    sparseArray.Add(gs, executionOptions, row[smtp_user_passwordPosition]);
                    sparseArray.Add(gs, executionOptions, row[noreply_email_addressPosition]);
                    sparseArray.Add(gs, executionOptions, row[noreply_email_display_namePosition]);
                    sparseArray.Add(gs, executionOptions, row[admin_email_addressPosition]);
                    sparseArray.Add(gs, executionOptions, row[admin_email_display_namePosition]);
                    sparseArray.Add(gs, executionOptions, row[support_email_addressPosition]);
                    sparseArray.Add(gs, executionOptions, row[support_email_display_namePosition]);

                    // Rows go into the shared bag, whose enumeration order is not the order in
                    // which they were added.
                    bag.Add(sparseArray);
                }
            }
        }

        /// <summary>
        /// Builds one row of 46 values per source row of PtableFacts(). Most values are copied, but
        /// the state column is turned into a char with three derived slots, and the seeding
        /// approach column into a char and a looked-up value. The output order differs from the
        /// lookup order, so the slot numbers below come from the Add sequence, not from the
        /// position list.
        /// </summary>
        private void LoadFacts(GlobalState gs, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
            IProviderManager providerManager, ConcurrentBag<ISparseArray> bag)
        {
            // The source table is read by FetchCsv. The byte total is not used.
            this.FetchCsv(gs, executionOptions, sqlExecutionStep, PtableFacts(), null, null, out var resultset, out var totalRowBytes, 0);

            {
                var namePosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, ProviderFieldNameDataCacheServerName());
                var ptn_idPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "ptn_id");
                var tbe_idPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "tbe_id");
                var versionPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "version");
                var statePosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "state");
                var refresh_originPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "refresh_origin");
                // data_file_name_path holds a column position like the other variables here,
                // despite lacking the Position suffix.
                var data_file_name_path = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "data_file_name_path");
                var date_lv_last_got_created_Position = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "date_lv_last_got_created");
                var date_last_got_created_Position = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "date_last_got_created");
                var date_last_got_seeding_Position = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "date_last_got_seeding");
                var date_last_load_start_Position = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "date_last_load_start");
                // date_last_fresh_check is resolved here, between the load-start and ready dates.
                // It is written near the end of the date block, though (slot 26), not at this
                // point in the order.
                var date_last_fresh_check_Position = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "date_last_fresh_check");
                var date_last_got_ready_Position = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "date_last_got_ready");
                var date_last_got_obsoleted_Position = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "date_last_got_obsoleted");
                var date_last_got_dropped_Position = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "date_last_got_dropped");
                var date_becomes_obsolete_Position = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "date_becomes_obsolete");
                var date_becomes_droppable_Position = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "date_becomes_droppable");
                var date_metadata_is_droppable_Position = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "date_metadata_is_droppable");
                var count_rows_Position = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "count_rows");
                var count_rows_previous_Position = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "count_rows_previous");
                var count_rows_delta_Position = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "count_rows_delta");
                var count_rows_deleted_Position = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "count_rows_deleted");
                var count_rows_inserted_Position = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "count_rows_inserted");
                var count_rows_updated_Position = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "count_rows_updated");
                var estimated_size_characters_Position = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "estimated_size_characters");
                var seeding_approach_used_Position = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "seeding_approach_used");
                var seeding_parameter_used_1_Position = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "seeding_parameter_used_1");
                var seeding_parameter_used_2_Position = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "seeding_parameter_used_2");
                var seeding_parameter_used_3_Position = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "seeding_parameter_used_3");
                var seeding_parameter_used_4_Position = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "seeding_parameter_used_4");
                var seeding_parameter_used_5_Position = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, "seeding_parameter_used_5");
                var email_refresh_enabledPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, ProviderFieldNameSmtpEmailCreationEnabled());
                var smtp_serverPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, ProviderFieldNameSmtpServer());
                var smtp_portPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, ProviderFieldNameSmtpPort());
                var smtp_use_sslPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, ProviderFieldNameSmtpSsl());
                var smtp_user_namePosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, ProviderFieldNameSmtpUsername());
                var smtp_user_passwordPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, ProviderFieldNameSmtpPassword());
                var noreply_email_addressPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, ProviderFieldNameSmtpEmailSenderAddress());
                var noreply_email_display_namePosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, ProviderFieldNameSmtpEmailSenderDisplayName());
                var admin_email_addressPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, ProviderFieldNameSmtpEmailAdminAddress());
                var admin_email_display_namePosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, ProviderFieldNameSmtpEmailAdminDisplayName());
                var support_email_addressPosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, ProviderFieldNameSmtpEmailSupportAddress());
                var support_email_display_namePosition = resultset.Fields.GetPositionByColumnNameSafe(gs, executionOptions, ProviderFieldNameSmtpEmailSupportDisplayName());

                // Each source row yields one output row. The two char conversions and lookups run
                // per row before any slot is added.
                foreach (ISparseArray row in resultset.Data)
                {
                    // ConvertToChar yields a nullable char. A null result (an absent or
                    // unconvertible state, depending on ConvertToChar) falls back to 'C', so the
                    // lookups below always receive a char.
                    var ptn_state_char = DataUtility.ConvertToChar(gs, executionOptions, row[statePosition]) ?? 'C';
                    ISparseArray sparseArray = new SparseArray(gs, executionOptions, 38);

                    // StateCode receives the state char, possibly the 'C' fallback, and its result
                    // fills slot 12.
                    var datacacheState = StateCode(ptn_state_char);
                    // nbl is indexed directly with the state char, with no TryGetValue fallback.
                    // Any char reaching this line, including the 'C' fallback, has to be a key
                    // that nbl's indexer accepts, or this row fails.
                    var datacacheStateDescription = nbl[ptn_state_char];

                    // The seeding approach column gets the same 'C' fallback when the conversion
                    // yields null.
                    var seedingApproachUsedChar = DataUtility.ConvertToChar(gs, executionOptions, row[seeding_approach_used_Position]) ?? 'C';
                    // TryGetValue is used here, so a char with no entry in nbj leaves
                    // seedingApproachUsed at its default value and the row is still built. The
                    // return value is ignored.
                    nbj.TryGetValue(seedingApproachUsedChar, out var seedingApproachUsed);

                    // Slots 0 to 3 are the server name, ptn_id, tbe_id and version. The row counts
                    // and estimated size follow at 4 to 10, ahead of the state values, even though
                    // they were resolved later in the position list.
                    sparseArray.Add(gs, executionOptions, row[namePosition]);
                    sparseArray.Add(gs, executionOptions, row[ptn_idPosition]);
                    sparseArray.Add(gs, executionOptions, row[tbe_idPosition]);
                    sparseArray.Add(gs, executionOptions, row[versionPosition]);
                    sparseArray.Add(gs, executionOptions, row[count_rows_Position]);
                    sparseArray.Add(gs, executionOptions, row[count_rows_previous_Position]);
                    sparseArray.Add(gs, executionOptions, row[count_rows_delta_Position]);
                    sparseArray.Add(gs, executionOptions, row[count_rows_deleted_Position]);
                    sparseArray.Add(gs, executionOptions, row[count_rows_inserted_Position]);
                    sparseArray.Add(gs, executionOptions, row[count_rows_updated_Position]);
                    sparseArray.Add(gs, executionOptions, row[estimated_size_characters_Position]);
                    // Slots 11, 12 and 13 are the state char (after the 'C' fallback), StateCode's
                    // result and nbl's entry. The raw state cell itself is not copied.
                    sparseArray.Add(gs, executionOptions, ptn_state_char);
                    sparseArray.Add(gs, executionOptions, datacacheState);
                    sparseArray.Add(gs, executionOptions, datacacheStateDescription);
                    // Slots 14 and 15 are refresh_origin and data_file_name_path. The date block
                    // runs from slot 16 (date_lv_last_got_created) to slot 26.
                    sparseArray.Add(gs, executionOptions, row[refresh_originPosition]);
                    sparseArray.Add(gs, executionOptions, row[data_file_name_path]);
                    sparseArray.Add(gs, executionOptions, row[date_lv_last_got_created_Position]);
                    sparseArray.Add(gs, executionOptions, row[date_last_got_created_Position]);
                    sparseArray.Add(gs, executionOptions, row[date_last_got_seeding_Position]);
                    sparseArray.Add(gs, executionOptions, row[date_last_load_start_Position]);
                    sparseArray.Add(gs, executionOptions, row[date_last_got_ready_Position]);
                    sparseArray.Add(gs, executionOptions, row[date_last_got_obsoleted_Position]);
                    sparseArray.Add(gs, executionOptions, row[date_last_got_dropped_Position]);
                    sparseArray.Add(gs, executionOptions, row[date_becomes_obsolete_Position]);
                    sparseArray.Add(gs, executionOptions, row[date_becomes_droppable_Position]);
                    sparseArray.Add(gs, executionOptions, row[date_metadata_is_droppable_Position]);
                    // date_last_fresh_check is written last among the dates, at slot 26, after
                    // date_metadata_is_droppable at slot 25.
                    sparseArray.Add(gs, executionOptions, row[date_last_fresh_check_Position]);
                    // Slot 27 holds the seeding char after the fallback, and slot 28 the nbj
                    // value, or its default when there was no match. The five seeding parameters
                    // fill slots 29 to 33.
                    sparseArray.Add(gs, executionOptions, seedingApproachUsedChar);
                    sparseArray.Add(gs, executionOptions, seedingApproachUsed);
                    sparseArray.Add(gs, executionOptions, row[seeding_parameter_used_1_Position]);
                    sparseArray.Add(gs, executionOptions, row[seeding_parameter_used_2_Position]);
                    sparseArray.Add(gs, executionOptions, row[seeding_parameter_used_3_Position]);
                    sparseArray.Add(gs, executionOptions, row[seeding_parameter_used_4_Position]);
                    sparseArray.Add(gs, executionOptions, row[seeding_parameter_used_5_Position]);
                    // Slots 34 to 45 hold the twelve SMTP and email values, in the same order as
                    // in the server and refresh rows.
                    sparseArray.Add(gs, executionOptions, row[email_refresh_enabledPosition]);
                    sparseArray.Add(gs, executionOptions, row[smtp_serverPosition]);
                    sparseArray.Add(gs, executionOptions, row[smtp_portPosition]);
                    sparseArray.Add(gs, executionOptions, row[smtp_use_sslPosition]);
                    sparseArray.Add(gs, executionOptions, row[smtp_user_namePosition]);
                    sparseArray.Add(gs, executionOptions, row[smtp_user_passwordPosition]);
                    sparseArray.Add(gs, executionOptions, row[noreply_email_addressPosition]);
                    sparseArray.Add(gs, executionOptions, row[noreply_email_display_namePosition]);
                    sparseArray.Add(gs, executionOptions, row[admin_email_addressPosition]);
                    sparseArray.Add(gs, executionOptions, row[admin_email_display_namePosition]);
                    sparseArray.Add(gs, executionOptions, row[support_email_addressPosition]);
                    sparseArray.Add(gs, executionOptions, row[support_email_display_namePosition]);

                    // Each facts row is added as soon as it is built. The bag does not keep the
                    // source order.
                    bag.Add(sparseArray);
                }
            }
        }
    }
}
