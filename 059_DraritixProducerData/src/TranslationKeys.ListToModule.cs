namespace Draritix.Producer.Data
{
    /// <summary>
    /// Translation phrase unique identifiers.
    /// </summary>
    public partial class TranslationKeys: Draritix.Data.ITranslationKeys
    {
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_list_source          {  get  {  return "List Source";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_list_value_field          {  get  {  return "List Value Field";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_list_where_clause          {  get  {  return "List Where Clause";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_lithuanian          {  get  {  return "Lithuanian";  }  }
    
        /// <summary> Load data </summary>
        public string fenladex_load          {  get  {  return "Load";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_loaded_interface_at          {  get  {  return "Loaded at";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_loader_lob          {  get  {  return "Loader LOB";  }  }
    
        /// <summary> Adding custom components </summary>
        public string fenladex_loading_addins          {  get  {  return "Loading custom components";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_loading_message          {  get  {  return "Loading message";  }  }
    
        /// <summary> Loading privileges card </summary>
        public string fenladex_loading_privileges          {  get  {  return "Loading privileges card";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_loading_translations          {  get  {  return "Loading translations";  }  }
    
        /// <summary> Loading user card </summary>
        public string fenladex_loading_user_info          {  get  {  return "Loading user card";  }  }
    
        /// <summary> Loading user preferences </summary>
        public string fenladex_loading_user_preferences          {  get  {  return "Loading user preferences";  }  }
    
        /// <summary> Load order </summary>
        public string fenladex_load_order          {  get  {  return "Load order";  }  }
    
        /// <summary> Activity location </summary>
        public string fenladex_location          {  get  {  return "Location";  }  }
    
        /// <summary> Location licensee </summary>
        public string fenladex_location_licensee          {  get  {  return "Location licensee";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_locations          {  get  {  return "Locations";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_locking_machine          {  get  {  return "Locking machine";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_locking_os_user          {  get  {  return "Locking OS user";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_locking_program          {  get  {  return "Locking program";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_locking_user_name          {  get  {  return "Locking user name";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_locks          {  get  {  return "Locks";  }  }
    
        /// <summary> Wait if locked? </summary>
        public string fenladex_lock_wait          {  get  {  return "Wait if locked";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_log_file_format          {  get  {  return "Log file format";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_logging          {  get  {  return "Logging";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_logging_details          {  get  {  return "Logging details";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_logging_level_audit          {  get  {  return "Logging audit";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_logging_level_debug          {  get  {  return "Logging debug";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_logging_level_error          {  get  {  return "Logging error";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_logging_level_informational          {  get  {  return "Logging informational";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_logging_level_type          {  get  {  return "Logging level type";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_logging_level_types          {  get  {  return "Logging level types";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_logging_level_warning          {  get  {  return "Logging warning";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_logging_list          {  get  {  return "Logging list";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_logging_on          {  get  {  return "Logging on";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_loggings          {  get  {  return "Loggings";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_login          {  get  {  return "Login";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_login_code          {  get  {  return "Login code";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_log_location          {  get  {  return "Log location";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_log_message          {  get  {  return "Log message";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_log_off          {  get  {  return "Log off";  }  }
    
        /// <summary> Logon code </summary>
        public string fenladex_logon_code          {  get  {  return "Logon code";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_logon_codes          {  get  {  return "Logon codes";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_log_on_details_event          {  get  {  return "Log on details event";  }  }
    
        /// <summary> Logon message </summary>
        public string fenladex_logon_message          {  get  {  return "Logon message";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_logon_messages          {  get  {  return "Logon messages";  }  }
    
        /// <summary> Logon time </summary>
        public string fenladex_logon_time          {  get  {  return "Logon time";  }  }
    
        /// <summary> Look-up? </summary>
        public string fenladex_lookup_flag          {  get  {  return "Look-up";  }  }
    
        /// <summary> Lower case </summary>
        public string fenladex_lower_case          {  get  {  return "Lower case";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_luba_katanga          {  get  {  return "Luba Katanga";  }  }
    
        /// <summary> Luxembourgish </summary>
        public string fenladex_luxembourgish          {  get  {  return "Luxembourgish";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_lvl          {  get  {  return "Lvl";  }  }
    
        /// <summary> Lvls </summary>
        public string fenladex_lvls          {  get  {  return "Lvls";  }  }
    
        /// <summary> Mab </summary>
        public string fenladex_mab          {  get  {  return "Mab";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_macedonian          {  get  {  return "Macedonian";  }  }
    
        /// <summary> Machine </summary>
        public string fenladex_machine          {  get  {  return "Machine";  }  }
    
        /// <summary> Machine name </summary>
        public string fenladex_machine_name          {  get  {  return "Machine name";  }  }
    
        /// <summary> Machines </summary>
        public string fenladex_machines          {  get  {  return "Machines";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_maintain_local_image_cache          {  get  {  return "Maintain local image cache";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_maintain_local_news_cache          {  get  {  return "Maintain local news cache";  }  }
    
        /// <summary> Malagasy </summary>
        public string fenladex_malagasy          {  get  {  return "Malagasy";  }  }
    
        /// <summary> Malay </summary>
        public string fenladex_malay          {  get  {  return "Malay";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_malayalam          {  get  {  return "Malayalam";  }  }
    
        /// <summary> Maltese </summary>
        public string fenladex_maltese          {  get  {  return "Maltese";  }  }
    
        /// <summary> Man </summary>
        public string fenladex_man          {  get  {  return "Man";  }  }
    
        /// <summary> Manage account </summary>
        public string fenladex_manage_account          {  get  {  return "Manage account";  }  }
    
        /// <summary> Designation </summary>
        public string fenladex_manager          {  get  {  return "Manager";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_mandatory_flag          {  get  {  return "Mandatory";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_manually_add_service          {  get  {  return "Manually add service";  }  }
    
        /// <summary> Manx </summary>
        public string fenladex_manx          {  get  {  return "Manx";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_maori          {  get  {  return "Maori";  }  }
    
        /// <summary> Marathi </summary>
        public string fenladex_marathi          {  get  {  return "Marathi";  }  }
    
        /// <summary> Mark row as New </summary>
        public string fenladex_mark_row_as_new          {  get  {  return "Mark row as New";  }  }
    
        /// <summary> Clears status update and inserts new instead of updates. </summary>
        public string fenladex_mark_row_as_new_supertip          {  get  {  return "Clears status update. Inserts new instead of updates.";  }  }
    
        /// <summary> Mark row as Updated </summary>
        public string fenladex_mark_row_as_updated          {  get  {  return "Mark row as Updated";  }  }
    
        /// <summary> Clears status new. Updates instead of inserts new. </summary>
        public string fenladex_mark_row_as_updated_supertip          {  get  {  return "Clears status new. Updates instead of inserts new.";  }  }
    
        /// <summary> Marshallese </summary>
        public string fenladex_marshallese          {  get  {  return "Marshallese";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_master_table_per_view          {  get  {  return "Master table per view";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_master_tables_per_view          {  get  {  return "Master tables per view";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_max_columns_export          {  get  {  return "Maximum number of columns export";  }  }
    
        /// <summary> Maximum age password days </summary>
        public string fenladex_maximum_age_password_days          {  get  {  return "Maximum age password days";  }  }
    
        /// <summary> Maximum length </summary>
        public string fenladex_maximum_length          {  get  {  return "Maximum length";  }  }
    
        /// <summary> Max comp. users </summary>
        public string fenladex_maximum_number_of_composition_users          {  get  {  return "Max comp. users";  }  }
    
        /// <summary> Max contr. users </summary>
        public string fenladex_maximum_number_of_control_users          {  get  {  return "Max contr. users";  }  }
    
        /// <summary> Max number of developers </summary>
        public string fenladex_maximum_number_of_developers          {  get  {  return "Max number of developers";  }  }
    
        /// <summary> Max number of named users </summary>
        public string fenladex_maximum_number_of_named_users          {  get  {  return "Max number of named users";  }  }
    
        /// <summary> Repository maximum; the given value may not be exceeded to prevent inconsistent behavior. </summary>
        public string fenladex_maximum_number_of_own_attribute_rules          {  get  {  return "Maximum number of custom attribute rules";  }  }
    
        /// <summary> Repository maximum; the given value may not be exceeded to prevent inconsistent behavior. </summary>
        public string fenladex_maximum_number_of_own_modules          {  get  {  return "Maximum number of modules";  }  }
    
        /// <summary> Repository maximum; the given value may not be exceeded to prevent inconsistent behavior. </summary>
        public string fenladex_maximum_number_of_own_table_columns          {  get  {  return "Maximum number of columns";  }  }
    
        /// <summary> Repository maximum; the given value may not be exceeded to prevent inconsistent behavior. </summary>
        public string fenladex_maximum_number_of_own_tables          {  get  {  return "Maximum number of tables";  }  }
    
        /// <summary> Repository maximum; the given value may not be exceeded to prevent inconsistent behavior. </summary>
        public string fenladex_maximum_number_of_own_views          {  get  {  return "Maximum number of views";  }  }
    
        /// <summary> Max. No. of querytool users </summary>
        public string fenladex_maximum_number_of_querytool_users          {  get  {  return "Max. No. of querytool users";  }  }
    
        /// <summary> Maximum number of results </summary>
        public string fenladex_maximum_number_of_results          {  get  {  return "Maximum number of results";  }  }
    
        /// <summary> Maximum number of threads </summary>
        public string fenladex_maximum_number_of_threads          {  get  {  return "Maximum number of threads";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_maxlength          {  get  {  return "Maximum length";  }  }
    
        /// <summary> Max rows export </summary>
        public string fenladex_max_rows_export          {  get  {  return "Max rows export";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_may_read_abbr          {  get  {  return "R";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_may_read_and_write_abbr          {  get  {  return "R/W";  }  }
    
        /// <summary> Model </summary>
        public string fenladex_mde          {  get  {  return "Model";  }  }
    
        /// <summary> All models </summary>
        public string fenladex_mde_all          {  get  {  return "All models";  }  }
    
        /// <summary> MDEATR236, help...(this key was not documented in the translation table) </summary>
        public string fenladex_mdeatr236_documentation          {  get  {  return "Help";  }  }
    
        /// <summary> MDEATR236, user message...(this key was not documented in the translation table) </summary>
        public string fenladex_mdeatr236_user_message          {  get  {  return "User message";  }  }
    
        /// <summary> Model ID </summary>
        public string fenladex_mde_id          {  get  {  return "Model ID";  }  }
    
        /// <summary> Mode ID... </summary>
        public string fenladex_mde_id_pre_exec          {  get  {  return "Specify model identifier to execute again.";  }  }
    
        /// <summary> Model IDs </summary>
        public string fenladex_mde_ids          {  get  {  return "Model IDs";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_mdl_allow_changes_outside_blocks_tip          {  get  {  return "Allow changes outside blocks";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_mdl_author_tip          {  get  {  return "Author";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_mdl_code_tip          {  get  {  return "Model";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_mdl_comment_tip          {  get  {  return "Comment";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_mdl_company_tip          {  get  {  return "Company";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_mdl_copyright_tip          {  get  {  return "Copyright";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_mdl_description_tip          {  get  {  return "Description";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_mdl_name_tip          {  get  {  return "Name";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_mdl_password_access_tip          {  get  {  return "Access password";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_mdl_password_edit_tip          {  get  {  return "Edit password";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_mdl_version_tip          {  get  {  return "Version";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_message          {  get  {  return "Message";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_message_code          {  get  {  return "Message code";  }  }
    
        /// <summary> Message codes </summary>
        public string fenladex_message_codes          {  get  {  return "Message codes";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_metadata          {  get  {  return "Metadata";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_metadata_file_prefix          {  get  {  return "Metadata file prefix";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_microsoft_clickonce          {  get  {  return "Microsoft ClickOnce";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_microsoft_excel          {  get  {  return "Microsoft Excel";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_microsoft_odbc          {  get  {  return "Microsoft ODBC";  }  }
    
        /// <summary> http://msdn.microsoft.com/nl-nl/library/ms710252(VS.85).aspx </summary>
        public string fenladex_microsoft_odbc_help_url          {  get  {  return "http://msdn.microsoft.com/nl-nl/library/ms710252(VS.85).aspx";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_microsoft_office_powerpoint_presentation          {  get  {  return "Microsoft Office PowerPoint 2007/2010 Presentation";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_microsoft_office_word_document          {  get  {  return "Microsoft Office Word 2007/2010 Document";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_microsoft_sql_server          {  get  {  return "Microsoft SQL Server";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_microsoft_sql_server_connection_name_prefix          {  get  {  return "MICROSOFT SQL SERVER ODBC";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_microsoft_sql_server_connection_sample          {  get  {  return "Driver={SQL Server};Server=dbserver.example;Database=master;UID=user;PWD=password;";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_microsoft_sql_server_help_url          {  get  {  return "http://msdn.microsoft.com/library/aa286561.aspx";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_microsoft_word          {  get  {  return "Microsoft Word";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_microsoft_xps          {  get  {  return "Microsoft XPS";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_microsoft_xps_document          {  get  {  return "Microsoft XPS Document";  }  }
    
        /// <summary> Model language </summary>
        public string fenladex_mle          {  get  {  return "Model language";  }  }
    
        /// <summary> All model languages </summary>
        public string fenladex_mle_all          {  get  {  return "All model languages";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_mle_id          {  get  {  return "Model language ID";  }  }
    
        /// <summary> Mode Held </summary>
        public string fenladex_mode_held          {  get  {  return "Mode Held";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_model_access_password_form          {  get  {  return "Model access password form";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_model_edit_password_form          {  get  {  return "Model edit password form";  }  }
    
        /// <summary> Model has no blocks. </summary>
        public string fenladex_model_has_no_blocks          {  get  {  return "Model has no blocks.";  }  }
    
        /// <summary> Model has no parameters. </summary>
        public string fenladex_model_has_no_parameters          {  get  {  return "Model has no parameters.";  }  }
    
        /// <summary> Model has no resources. </summary>
        public string fenladex_model_has_no_resources          {  get  {  return "Model has no resources.";  }  }
    
        /// <summary> Model is valid. </summary>
        public string fenladex_model_is_valid          {  get  {  return "Model is valid.";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_mode_requested          {  get  {  return "Mode Requested";  }  }
    
        /// <summary> Modify </summary>
        public string fenladex_modify          {  get  {  return "Modify";  }  }
    
        /// <summary> Module </summary>
        public string fenladex_module          {  get  {  return "Module";  }  }
    
        /// <summary> Module details </summary>
        public string fenladex_module_details          {  get  {  return "Module detail";  }  }
    
        /// <summary> Module language </summary>
        public string fenladex_module_language          {  get  {  return "Module language";  }  }
    
        /// <summary> Module language language </summary>
        public string fenladex_module_language_description          {  get  {  return "Module language language";  }  }
    
        /// <summary> Module language details </summary>
        public string fenladex_module_language_details          {  get  {  return "Module language detail";  }  }
    
        /// <summary> Module languages </summary>
        public string fenladex_module_language_list          {  get  {  return "Module languages";  }  }
    
        /// <summary> Module languages </summary>
        public string fenladex_module_languages          {  get  {  return "Module languages";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_module_list          {  get  {  return "Module list";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_module_parameter          {  get  {  return "Module parameter";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_module_parameter_details          {  get  {  return "Module parameter detail";  }  }
    
        /// <summary> Module parameters </summary>
        public string fenladex_module_parameter_list          {  get  {  return "Module parameter list";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_module_parameters          {  get  {  return "Module parameters";  }  }
    
        /// <summary> Module role... </summary>
        public string fenladex_module_role_pre_exec          {  get  {  return "Select service to compile.";  }  }
    
        /// <summary> This translation key...(this key was not documented in the translation table) </summary>
        public string fenladex_modules          {  get  {  return "Modules";  }  }
    
        /// <summary> Module view usage </summary>
        public string fenladex_module_view_usage          {  get  {  return "Module view usage";  }  }
    
        /// <summary> Module view usage </summary>
        public string fenladex_module_view_usage_details          {  get  {  return "Module view usage";  }  }
    }
}
