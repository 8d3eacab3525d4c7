using Draritix.Data;

namespace Draritix.Producer.Data
{
  /// <summary>
  /// Translations for the application. </summary>
  public partial class Translations : TranslationsBase
  {
    /// <summary>
    /// Translation for 'fenladex_server'. </summary>
    public string fenladex_server
    {
      // Each getter passes a fixed key that is spelled the same as its property name. Renaming the
      // property leaves the lookup unchanged, but editing the quoted key changes which text is
      // fetched.
      get { return GetTranslation("fenladex_server"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_server_logging'. </summary>
    public string fenladex_server_logging
    {
      // The key is the base key 'fenladex_server' followed by a suffix. It is a separate entry, so
      // its text is not built from the 'fenladex_server' text.
      get { return GetTranslation("fenladex_server_logging"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_server_page'. </summary>
    public string fenladex_server_page
    {
      get { return GetTranslation("fenladex_server_page"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_server_page_details'. </summary>
    public string fenladex_server_page_details
    {
      get { return GetTranslation("fenladex_server_page_details"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_server_page_list'. </summary>
    public string fenladex_server_page_list
    {
      get { return GetTranslation("fenladex_server_page_list"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_server_pages'. </summary>
    public string fenladex_server_pages
    {
      // Singular and plural forms use separate keys, here 'fenladex_server_page' and
      // 'fenladex_server_pages'. Each one needs its own translated text.
      get { return GetTranslation("fenladex_server_pages"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_service_chosen_picklist'. </summary>
    public string fenladex_service_chosen_picklist
    {
      get { return GetTranslation("fenladex_service_chosen_picklist"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_session_action'. </summary>
    public string fenladex_session_action
    {
      get { return GetTranslation("fenladex_session_action"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_session_blocked'. </summary>
    public string fenladex_session_blocked
    {
      get { return GetTranslation("fenladex_session_blocked"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_session_blocked_serial_number'. </summary>
    public string fenladex_session_blocked_serial_number
    {
      get { return GetTranslation("fenladex_session_blocked_serial_number"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_session_created'. </summary>
    public string fenladex_session_created
    {
      get { return GetTranslation("fenladex_session_created"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_sessionid'. </summary>
    public string fenladex_sessionid
    {
      // This key is written 'sessionid' with no underscore, unlike the 'session_' keys around it.
      // Keep the spelling exactly as it is, or the lookup will use a different key.
      get { return GetTranslation("fenladex_sessionid"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_sessionids'. </summary>
    public string fenladex_sessionids
    {
      // This is the plural of 'fenladex_sessionid' and follows the same spelling without an
      // underscore.
      get { return GetTranslation("fenladex_sessionids"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_session_machine'. </summary>
    public string fenladex_session_machine
    {
      get { return GetTranslation("fenladex_session_machine"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_session_module'. </summary>
    public string fenladex_session_module
    {
      get { return GetTranslation("fenladex_session_module"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_session_os_user'. </summary>
    public string fenladex_session_os_user
    {
      get { return GetTranslation("fenladex_session_os_user"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_session_process'. </summary>
    public string fenladex_session_process
    {
      get { return GetTranslation("fenladex_session_process"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_session_program'. </summary>
    public string fenladex_session_program
    {
      get { return GetTranslation("fenladex_session_program"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_sessions'. </summary>
    public string fenladex_sessions
    {
      get { return GetTranslation("fenladex_sessions"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_session_serial_number'. </summary>
    public string fenladex_session_serial_number
    {
      get { return GetTranslation("fenladex_session_serial_number"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_session_state'. </summary>
    public string fenladex_session_state
    {
      get { return GetTranslation("fenladex_session_state"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_session_statistics'. </summary>
    public string fenladex_session_statistics
    {
      get { return GetTranslation("fenladex_session_statistics"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_session_temp_usage'. </summary>
    public string fenladex_session_temp_usage
    {
      get { return GetTranslation("fenladex_session_temp_usage"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_session_temp_usages'. </summary>
    public string fenladex_session_temp_usages
    {
      // Like the other singular and plural pairs, 'fenladex_session_temp_usages' is looked up
      // separately from 'fenladex_session_temp_usage'.
      get { return GetTranslation("fenladex_session_temp_usages"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_session_trace_list'. </summary>
    public string fenladex_session_trace_list
    {
      get { return GetTranslation("fenladex_session_trace_list"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_session_updated'. </summary>
    public string fenladex_session_updated
    {
      get { return GetTranslation("fenladex_session_updated"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_session_user_name'. </summary>
    public string fenladex_session_user_name
    {
      get { return GetTranslation("fenladex_session_user_name"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_setting'. </summary>
    public string fenladex_setting
    {
      get { return GetTranslation("fenladex_setting"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_settings'. </summary>
    public string fenladex_settings
    {
      get { return GetTranslation("fenladex_settings"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_settings_details'. </summary>
    public string fenladex_settings_details
    {
      get { return GetTranslation("fenladex_settings_details"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_settings_list'. </summary>
    public string fenladex_settings_list
    {
      get { return GetTranslation("fenladex_settings_list"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_set_to_default'. </summary>
    public string fenladex_set_to_default
    {
      get { return GetTranslation("fenladex_set_to_default"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_setup'. </summary>
    public string fenladex_setup
    {
      get { return GetTranslation("fenladex_setup"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_shared_environment'. </summary>
    public string fenladex_shared_environment
    {
      get { return GetTranslation("fenladex_shared_environment"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_shona'. </summary>
    public string fenladex_shona
    {
      // Language names such as this one are ordinary keys. They are fetched through the same
      // lookup as the command and field labels.
      get { return GetTranslation("fenladex_shona"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_show_details'. </summary>
    public string fenladex_show_details
    {
      get { return GetTranslation("fenladex_show_details"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_show_facts'. </summary>
    public string fenladex_show_facts
    {
      get { return GetTranslation("fenladex_show_facts"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_show_history'. </summary>
    public string fenladex_show_history
    {
      get { return GetTranslation("fenladex_show_history"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_show_history_flag'. </summary>
    public string fenladex_show_history_flag
    {
      get { return GetTranslation("fenladex_show_history_flag"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_show_in_ui'. </summary>
    public string fenladex_show_in_ui
    {
      get { return GetTranslation("fenladex_show_in_ui"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_shown_to_user_flag'. </summary>
    public string fenladex_shown_to_user_flag
    {
      get { return GetTranslation("fenladex_shown_to_user_flag"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_show_repository'. </summary>
    public string fenladex_show_repository
    {
      get { return GetTranslation("fenladex_show_repository"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_show_repository_supertip'. </summary>
    public string fenladex_show_repository_supertip
    {
      // Each '_supertip' key is a separate entry from the command key it goes with. Adding a new
      // command label does not provide its supertip text.
      get { return GetTranslation("fenladex_show_repository_supertip"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_show_trace'. </summary>
    public string fenladex_show_trace
    {
      get { return GetTranslation("fenladex_show_trace"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_show_trace_supertip'. </summary>
    public string fenladex_show_trace_supertip
    {
      // This is the supertip paired with 'fenladex_show_trace'. It is looked up independently of that
      // key.
      get { return GetTranslation("fenladex_show_trace_supertip"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_sichuan_yi'. </summary>
    public string fenladex_sichuan_yi
    {
      get { return GetTranslation("fenladex_sichuan_yi"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_sid'. </summary>
    public string fenladex_sid
    {
      get { return GetTranslation("fenladex_sid"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_simple_sql_queries'. </summary>
    public string fenladex_simple_sql_queries
    {
      get { return GetTranslation("fenladex_simple_sql_queries"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_sindhi'. </summary>
    public string fenladex_sindhi
    {
      get { return GetTranslation("fenladex_sindhi"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_sinhala'. </summary>
    public string fenladex_sinhala
    {
      get { return GetTranslation("fenladex_sinhala"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_site'. </summary>
    public string fenladex_site
    {
      get { return GetTranslation("fenladex_site"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_sites'. </summary>
    public string fenladex_sites
    {
      get { return GetTranslation("fenladex_sites"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_size'. </summary>
    public string fenladex_size
    {
      get { return GetTranslation("fenladex_size"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_size_decoded'. </summary>
    public string fenladex_size_decoded
    {
      // Keys that share a prefix, such as 'fenladex_size' and 'fenladex_size_decoded', are distinct
      // entries. No text is derived from another.
      get { return GetTranslation("fenladex_size_decoded"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_size_excluding_programs'. </summary>
    public string fenladex_size_excluding_programs
    {
      get { return GetTranslation("fenladex_size_excluding_programs"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_size_to_fit'. </summary>
    public string fenladex_size_to_fit
    {
      get { return GetTranslation("fenladex_size_to_fit"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_slovak'. </summary>
    public string fenladex_slovak
    {
      get { return GetTranslation("fenladex_slovak"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_slovenian'. </summary>
    public string fenladex_slovenian
    {
      get { return GetTranslation("fenladex_slovenian"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_software_build'. </summary>
    public string fenladex_software_build
    {
      get { return GetTranslation("fenladex_software_build"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_software_incorrect_installed'. </summary>
    public string fenladex_software_incorrect_installed
    {
      get { return GetTranslation("fenladex_software_incorrect_installed"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_solitary_bus_view'. </summary>
    public string fenladex_solitary_bus_view
    {
      get { return GetTranslation("fenladex_solitary_bus_view"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_solitary_bus_views'. </summary>
    public string fenladex_solitary_bus_views
    {
      get { return GetTranslation("fenladex_solitary_bus_views"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_somali'. </summary>
    public string fenladex_somali
    {
      get { return GetTranslation("fenladex_somali"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_some_table_id'. </summary>
    public string fenladex_some_table_id
    {
      get { return GetTranslation("fenladex_some_table_id"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_some_table_ids'. </summary>
    public string fenladex_some_table_ids
    {
      get { return GetTranslation("fenladex_some_table_ids"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_sorting_order'. </summary>
    public string fenladex_sorting_order
    {
      get { return GetTranslation("fenladex_sorting_order"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_sorting_orders'. </summary>
    public string fenladex_sorting_orders
    {
      get { return GetTranslation("fenladex_sorting_orders"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_sotho_southern'. </summary>
    public string fenladex_sotho_southern
    {
      get { return GetTranslation("fenladex_sotho_southern"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_source'. </summary>
    public string fenladex_source
    {
      get { return GetTranslation("fenladex_source"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_source_code'. </summary>
    public string fenladex_source_code
    {
      get { return GetTranslation("fenladex_source_code"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_source_code_line'. </summary>
    public string fenladex_source_code_line
    {
      get { return GetTranslation("fenladex_source_code_line"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_source_code_lines'. </summary>
    public string fenladex_source_code_lines
    {
      get { return GetTranslation("fenladex_source_code_lines"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_source_codes'. </summary>
    public string fenladex_source_codes
    {
      get { return GetTranslation("fenladex_source_codes"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_source_column'. </summary>
    public string fenladex_source_column
    {
      get { return GetTranslation("fenladex_source_column"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_source_of_referential_constraint'. </summary>
    public string fenladex_source_of_referential_constraint
    {
      get { return GetTranslation("fenladex_source_of_referential_constraint"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_spanish'. </summary>
    public string fenladex_spanish
    {
      get { return GetTranslation("fenladex_spanish"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_spe'. </summary>
    public string fenladex_spe
    {
      get { return GetTranslation("fenladex_spe"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_spe_all'. </summary>
    public string fenladex_spe_all
    {
      get { return GetTranslation("fenladex_spe_all"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_speatr239_documentation'. </summary>
    public string fenladex_speatr239_documentation
    {
      // The digits inside this key belong to the key itself. They must stay exactly as written for
      // the lookup to match.
      get { return GetTranslation("fenladex_speatr239_documentation"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_speatr239_user_message'. </summary>
    public string fenladex_speatr239_user_message
    {
      get { return GetTranslation("fenladex_speatr239_user_message"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_specification'. </summary>
    public string fenladex_specification
    {
      get { return GetTranslation("fenladex_specification"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_specification_file_prefix'. </summary>
    public string fenladex_specification_file_prefix
    {
      get { return GetTranslation("fenladex_specification_file_prefix"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_specifications'. </summary>
    public string fenladex_specifications
    {
      get { return GetTranslation("fenladex_specifications"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_spell_check_flag'. </summary>
    public string fenladex_spell_check_flag
    {
      get { return GetTranslation("fenladex_spell_check_flag"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_sql'. </summary>
    public string fenladex_sql
    {
      get { return GetTranslation("fenladex_sql"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_sql_area'. </summary>
    public string fenladex_sql_area
    {
      get { return GetTranslation("fenladex_sql_area"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_sql_authentication'. </summary>
    public string fenladex_sql_authentication
    {
      get { return GetTranslation("fenladex_sql_authentication"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_sql_execution_start'. </summary>
    public string fenladex_sql_execution_start
    {
      get { return GetTranslation("fenladex_sql_execution_start"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_sql_file_value'. </summary>
    public string fenladex_sql_file_value
    {
      get { return GetTranslation("fenladex_sql_file_value"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_sql_from_dms'. </summary>
    public string fenladex_sql_from_dms
    {
      get { return GetTranslation("fenladex_sql_from_dms"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_sql_from_file'. </summary>
    public string fenladex_sql_from_file
    {
      get { return GetTranslation("fenladex_sql_from_file"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_sql_hash_value'. </summary>
    public string fenladex_sql_hash_value
    {
      get { return GetTranslation("fenladex_sql_hash_value"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_sqlloader'. </summary>
    public string fenladex_sqlloader
    {
      get { return GetTranslation("fenladex_sqlloader"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_sql_parameters'. </summary>
    public string fenladex_sql_parameters
    {
      get { return GetTranslation("fenladex_sql_parameters"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_sql_recall_named'. </summary>
    public string fenladex_sql_recall_named
    {
      get { return GetTranslation("fenladex_sql_recall_named"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_sqlserver_download_driver_url'. </summary>
    public string fenladex_sqlserver_download_driver_url
    {
      // This getter returns whatever text is stored for the key. Nothing here checks or changes
      // the form of that text.
      get { return GetTranslation("fenladex_sqlserver_download_driver_url"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_sql_statement'. </summary>
    public string fenladex_sql_statement
    {
      get { return GetTranslation("fenladex_sql_statement"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_sql_statements'. </summary>
    public string fenladex_sql_statements
    {
      get { return GetTranslation("fenladex_sql_statements"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_sql_text'. </summary>
    public string fenladex_sql_text
    {
      get { return GetTranslation("fenladex_sql_text"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_sql_trace'. </summary>
    public string fenladex_sql_trace
    {
      get { return GetTranslation("fenladex_sql_trace"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_sql_value'. </summary>
    public string fenladex_sql_value
    {
      get { return GetTranslation("fenladex_sql_value"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_sql_with_file_pattern'. </summary>
    public string fenladex_sql_with_file_pattern
    {
      get { return GetTranslation("fenladex_sql_with_file_pattern"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_stack'. </summary>
    public string fenladex_stack
    {
      get { return GetTranslation("fenladex_stack"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_start_position'. </summary>
    public string fenladex_start_position
    {
      get { return GetTranslation("fenladex_start_position"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_statistics'. </summary>
    public string fenladex_statistics
    {
      get { return GetTranslation("fenladex_statistics"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_status'. </summary>
    public string fenladex_status
    {
      get { return GetTranslation("fenladex_status"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_std_select_clause'. </summary>
    public string fenladex_std_select_clause
    {
      get { return GetTranslation("fenladex_std_select_clause"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_std_select_clause_view'. </summary>
    public string fenladex_std_select_clause_view
    {
      get { return GetTranslation("fenladex_std_select_clause_view"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_std_select_clause_view_l'. </summary>
    public string fenladex_std_select_clause_view_l
    {
      // Keys ending in '_l' are distinct from the same key without the suffix. Both are looked up
      // as written.
      get { return GetTranslation("fenladex_std_select_clause_view_l"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_std_select_clause_views'. </summary>
    public string fenladex_std_select_clause_views
    {
      get { return GetTranslation("fenladex_std_select_clause_views"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_std_where_clause'. </summary>
    public string fenladex_std_where_clause
    {
      get { return GetTranslation("fenladex_std_where_clause"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_std_where_clause_view'. </summary>
    public string fenladex_std_where_clause_view
    {
      get { return GetTranslation("fenladex_std_where_clause_view"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_std_where_clause_view_l'. </summary>
    public string fenladex_std_where_clause_view_l
    {
      get { return GetTranslation("fenladex_std_where_clause_view_l"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_std_where_clause_views'. </summary>
    public string fenladex_std_where_clause_views
    {
      get { return GetTranslation("fenladex_std_where_clause_views"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_stg'. </summary>
    public string fenladex_stg
    {
      get { return GetTranslation("fenladex_stg"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_stg_all'. </summary>
    public string fenladex_stg_all
    {
      get { return GetTranslation("fenladex_stg_all"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_storage_group_plus_name'. </summary>
    public string fenladex_storage_group_plus_name
    {
      get { return GetTranslation("fenladex_storage_group_plus_name"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_string2datatype_sql'. </summary>
    public string fenladex_string2datatype_sql
    {
      // The '2' in this key is a literal part of the key string and must be kept as it is.
      get { return GetTranslation("fenladex_string2datatype_sql"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_studio'. </summary>
    public string fenladex_studio
    {
      get { return GetTranslation("fenladex_studio"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_studio_administration'. </summary>
    public string fenladex_studio_administration
    {
      get { return GetTranslation("fenladex_studio_administration"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_studio_applications'. </summary>
    public string fenladex_studio_applications
    {
      get { return GetTranslation("fenladex_studio_applications"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_studio_apply_patch'. </summary>
    public string fenladex_studio_apply_patch
    {
      get { return GetTranslation("fenladex_studio_apply_patch"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_studio_apply_patch_supertip'. </summary>
    public string fenladex_studio_apply_patch_supertip
    {
      get { return GetTranslation("fenladex_studio_apply_patch_supertip"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_studio_auto_complete'. </summary>
    public string fenladex_studio_auto_complete
    {
      // 'fenladex_studio_auto_complete' and 'fenladex_studio_autocomplete' differ only by an underscore,
      // yet they are two separate keys. Each one returns its own stored text.
      get { return GetTranslation("fenladex_studio_auto_complete"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_studio_autocomplete'. </summary>
    public string fenladex_studio_autocomplete
    {
      // This is the form without an underscore. It is a separate entry from
      // 'fenladex_studio_auto_complete'.
      get { return GetTranslation("fenladex_studio_autocomplete"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_studio_build'. </summary>
    public string fenladex_studio_build
    {
      get { return GetTranslation("fenladex_studio_build"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_studio_build_all'. </summary>
    public string fenladex_studio_build_all
    {
      get { return GetTranslation("fenladex_studio_build_all"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_studio_build_all_supertip'. </summary>
    public string fenladex_studio_build_all_supertip
    {
      // This is the supertip for 'fenladex_studio_build_all'. It is separate from
      // 'fenladex_studio_build_supertip'.
      get { return GetTranslation("fenladex_studio_build_all_supertip"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_studio_build_supertip'. </summary>
    public string fenladex_studio_build_supertip
    {
      get { return GetTranslation("fenladex_studio_build_supertip"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_studio_compare_applications'. </summary>
    public string fenladex_studio_compare_applications
    {
      get { return GetTranslation("fenladex_studio_compare_applications"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_studio_compare_applications_supertip'. </summary>
    public string fenladex_studio_compare_applications_supertip
    {
      get { return GetTranslation("fenladex_studio_compare_applications_supertip"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_studio_compare_contents'. </summary>
    public string fenladex_studio_compare_contents
    {
      get { return GetTranslation("fenladex_studio_compare_contents"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_studio_compare_contents_supertip'. </summary>
    public string fenladex_studio_compare_contents_supertip
    {
      get { return GetTranslation("fenladex_studio_compare_contents_supertip"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_studio_configuration'. </summary>
    public string fenladex_studio_configuration
    {
      get { return GetTranslation("fenladex_studio_configuration"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_studio_configuration_supertip'. </summary>
    public string fenladex_studio_configuration_supertip
    {
      get { return GetTranslation("fenladex_studio_configuration_supertip"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_studio_connect'. </summary>
    public string fenladex_studio_connect
    {
      get { return GetTranslation("fenladex_studio_connect"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_studio_connection'. </summary>
    public string fenladex_studio_connection
    {
      // 'fenladex_studio_connection' is a separate key from 'fenladex_studio_connect', even though the
      // two names share a prefix.
      get { return GetTranslation("fenladex_studio_connection"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_studio_connect_supertip'. </summary>
    public string fenladex_studio_connect_supertip
    {
      get { return GetTranslation("fenladex_studio_connect_supertip"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_studio_disconnect'. </summary>
    public string fenladex_studio_disconnect
    {
      get { return GetTranslation("fenladex_studio_disconnect"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_studio_disconnect_supertip'. </summary>
    public string fenladex_studio_disconnect_supertip
    {
      get { return GetTranslation("fenladex_studio_disconnect_supertip"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_studio_distribute_excel'. </summary>
    public string fenladex_studio_distribute_excel
    {
      get { return GetTranslation("fenladex_studio_distribute_excel"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_studio_distribute_sqlloader'. </summary>
    public string fenladex_studio_distribute_sqlloader
    {
      // The distribute and export commands use separate keys for each format. Every one of them
      // needs its own entry.
      get { return GetTranslation("fenladex_studio_distribute_sqlloader"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_studio_distribute_xml'. </summary>
    public string fenladex_studio_distribute_xml
    {
      get { return GetTranslation("fenladex_studio_distribute_xml"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_studio_exit'. </summary>
    public string fenladex_studio_exit
    {
      get { return GetTranslation("fenladex_studio_exit"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_studio_export_excel'. </summary>
    public string fenladex_studio_export_excel
    {
      get { return GetTranslation("fenladex_studio_export_excel"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_studio_export_excel_supertip'. </summary>
    public string fenladex_studio_export_excel_supertip
    {
      get { return GetTranslation("fenladex_studio_export_excel_supertip"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_studio_export_sqlloader'. </summary>
    public string fenladex_studio_export_sqlloader
    {
      get { return GetTranslation("fenladex_studio_export_sqlloader"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_studio_export_sqlloader_supertip'. </summary>
    public string fenladex_studio_export_sqlloader_supertip
    {
      get { return GetTranslation("fenladex_studio_export_sqlloader_supertip"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_studio_export_xml'. </summary>
    public string fenladex_studio_export_xml
    {
      get { return GetTranslation("fenladex_studio_export_xml"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_studio_export_xml_supertip'. </summary>
    public string fenladex_studio_export_xml_supertip
    {
      get { return GetTranslation("fenladex_studio_export_xml_supertip"); }
    }
    
    /// <summary>
    /// Translation for 'fenladex_studio_go_to_definition'. </summary>
    public string fenladex_studio_go_to_definition
    {
      // New entries are added as further properties in the same form, each getter passing its own
      // fixed key to GetTranslation.
      get { return GetTranslation("fenladex_studio_go_to_definition"); }
    }
    
  }
}
