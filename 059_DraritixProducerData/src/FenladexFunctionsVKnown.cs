namespace Draritix.Producer.Data;

/// <summary>
/// Known functions in the system.
/// </summary>
public static class FenladexFunctionsVKnown
{
    /// <summary>
    /// Every constant here holds a string equal to its own name, so the value can be read straight
    /// from the identifier. Because these are const fields, the C# compiler copies each value into
    /// every calling assembly when it compiles. If a value is changed here, assemblies built
    /// against the old value keep the old text until they are recompiled. The entries are sorted
    /// alphabetically by name. This first entry is the only one without the fenladex_ prefix.
    /// </summary>
    public const string bubs_ola = "bubs_ola";
    /// <summary>
    /// From here on, every key starts with fenladex_ followed by lowercase words joined by
    /// underscores. Any key added here should keep that form and its alphabetical place, so the
    /// list stays easy to scan and a duplicate shows up next to its twin. Two constants with the
    /// same name will not compile. Two constants with different names but the same value will
    /// compile, so a duplicate value has to be caught by eye.
    /// </summary>
    public const string fenladex_application_details = "fenladex_application_details";
    public const string fenladex_application_language_details = "fenladex_application_language_details";
    public const string fenladex_application_language_list = "fenladex_application_language_list";
    /// <summary>
    /// Many subjects come as a _list and _details pair, for example application_list and
    /// application_details. The two halves are separate keys, and holding one of them does not
    /// imply holding the other.
    /// </summary>
    public const string fenladex_application_list = "fenladex_application_list";
    public const string fenladex_application_user_details = "fenladex_application_user_details";
    public const string fenladex_application_user_list = "fenladex_application_user_list";
    public const string fenladex_attribute_rule_details = "fenladex_attribute_rule_details";
    public const string fenladex_attribute_rule_list = "fenladex_attribute_rule_list";
    public const string fenladex_audit = "fenladex_audit";
    public const string fenladex_code_details = "fenladex_code_details";
    public const string fenladex_code_list = "fenladex_code_list";
    public const string fenladex_code_value_details = "fenladex_code_value_details";
    public const string fenladex_code_value_list = "fenladex_code_value_list";
    /// <summary>
    /// The fenladex_composition key and its fenladex_composition_ sub-keys are separate strings. Nothing
    /// in this class links a sub-key to its parent, so each one has to be checked or granted on its
    /// own.
    /// </summary>
    public const string fenladex_composition = "fenladex_composition";
    public const string fenladex_composition_building_blocks = "fenladex_composition_building_blocks";
    public const string fenladex_composition_design_mode = "fenladex_composition_design_mode";
    public const string fenladex_composition_document_management = "fenladex_composition_document_management";
    public const string fenladex_composition_edit_model = "fenladex_composition_edit_model";
    public const string fenladex_composition_edit_parameters = "fenladex_composition_edit_parameters";
    public const string fenladex_composition_import_document = "fenladex_composition_import_document";
    public const string fenladex_composition_install_database = "fenladex_composition_install_database";
    public const string fenladex_composition_model_instructions = "fenladex_composition_model_instructions";
    public const string fenladex_composition_open_template = "fenladex_composition_open_template";
    public const string fenladex_composition_openxml_editor = "fenladex_composition_openxml_editor";
    public const string fenladex_composition_publish = "fenladex_composition_publish";
    public const string fenladex_composition_remove_database = "fenladex_composition_remove_database";
    public const string fenladex_composition_save_document_to_dms = "fenladex_composition_save_document_to_dms";
    public const string fenladex_composition_select_model = "fenladex_composition_select_model";
    public const string fenladex_composition_show_repository = "fenladex_composition_show_repository";
    public const string fenladex_composition_upgrade_database = "fenladex_composition_upgrade_database";
    public const string fenladex_composition_validate_model = "fenladex_composition_validate_model";
    public const string fenladex_configuration = "fenladex_configuration";
    public const string fenladex_connect = "fenladex_connect";
    /// <summary>
    /// The control family mirrors several composition keys, such as design_mode, edit_model,
    /// publish and the database install, upgrade and remove actions. The two families are still
    /// distinct strings and never match each other in a comparison.
    /// </summary>
    public const string fenladex_control = "fenladex_control";
    public const string fenladex_control_add_row = "fenladex_control_add_row";
    public const string fenladex_control_choose_field_value = "fenladex_control_choose_field_value";
    public const string fenladex_control_design_mode = "fenladex_control_design_mode";
    public const string fenladex_control_edit_model = "fenladex_control_edit_model";
    public const string fenladex_control_edit_parameters = "fenladex_control_edit_parameters";
    public const string fenladex_control_install_database = "fenladex_control_install_database";
    public const string fenladex_control_mark_row_as_new = "fenladex_control_mark_row_as_new";
    public const string fenladex_control_mark_row_as_updated = "fenladex_control_mark_row_as_updated";
    public const string fenladex_control_open_template = "fenladex_control_open_template";
    public const string fenladex_control_pending_changes = "fenladex_control_pending_changes";
    public const string fenladex_control_publish = "fenladex_control_publish";
    public const string fenladex_control_publish_to_new_model = "fenladex_control_publish_to_new_model";
    public const string fenladex_control_remove_database = "fenladex_control_remove_database";
    public const string fenladex_control_remove_downloaded_facts = "fenladex_control_remove_downloaded_facts";
    public const string fenladex_control_remove_row = "fenladex_control_remove_row";
    /// <summary>
    /// There are three synchronize keys: the general one, a download one and an upload one. Each is
    /// its own value, so granting fenladex_control_synchronize grants neither direction by itself.
    /// </summary>
    public const string fenladex_control_synchronize = "fenladex_control_synchronize";
    public const string fenladex_control_synchronize_download = "fenladex_control_synchronize_download";
    public const string fenladex_control_synchronize_upload = "fenladex_control_synchronize_upload";
    public const string fenladex_control_upgrade_database = "fenladex_control_upgrade_database";
    public const string fenladex_control_validate_model = "fenladex_control_validate_model";
    public const string fenladex_dataset_details = "fenladex_dataset_details";
    public const string fenladex_dataset_list = "fenladex_dataset_list";
    public const string fenladex_dataset_mapping_details = "fenladex_dataset_mapping_details";
    public const string fenladex_dataset_mapping_list = "fenladex_dataset_mapping_list";
    public const string fenladex_dataset_row_details = "fenladex_dataset_row_details";
    public const string fenladex_dataset_row_list = "fenladex_dataset_row_list";
    /// <summary>
    /// The export keys share the fenladex_export_to_ prefix and end in the target format. Code that
    /// filters on that prefix picks up all ten of them, from csv to xps.
    /// </summary>
    public const string fenladex_export_to_csv = "fenladex_export_to_csv";
    public const string fenladex_export_to_excel = "fenladex_export_to_excel";
    public const string fenladex_export_to_image = "fenladex_export_to_image";
    public const string fenladex_export_to_pdf = "fenladex_export_to_pdf";
    public const string fenladex_export_to_printer = "fenladex_export_to_printer";
    public const string fenladex_export_to_sql = "fenladex_export_to_sql";
    public const string fenladex_export_to_txt = "fenladex_export_to_txt";
    public const string fenladex_export_to_word = "fenladex_export_to_word";
    public const string fenladex_export_to_xml = "fenladex_export_to_xml";
    public const string fenladex_export_to_xps = "fenladex_export_to_xps";
    public const string fenladex_function_details = "fenladex_function_details";
    public const string fenladex_function_list = "fenladex_function_list";
    public const string fenladex_glossary_details = "fenladex_glossary_details";
    public const string fenladex_glossary_list = "fenladex_glossary_list";
    public const string fenladex_glossary_term_details = "fenladex_glossary_term_details";
    public const string fenladex_glossary_term_list = "fenladex_glossary_term_list";
    public const string fenladex_help = "fenladex_help";
    public const string fenladex_history = "fenladex_history";
    public const string fenladex_index_column_details = "fenladex_index_column_details";
    public const string fenladex_index_column_list = "fenladex_index_column_list";
    public const string fenladex_index_details = "fenladex_index_details";
    public const string fenladex_index_list = "fenladex_index_list";
    public const string fenladex_interaction_details = "fenladex_interaction_details";
    public const string fenladex_interaction_list = "fenladex_interaction_list";
    public const string fenladex_language_details = "fenladex_language_details";
    public const string fenladex_language_list = "fenladex_language_list";
    public const string fenladex_license_details = "fenladex_license_details";
    public const string fenladex_license_list = "fenladex_license_list";
    public const string fenladex_license_usage_list = "fenladex_license_usage_list";
    public const string fenladex_logging_details = "fenladex_logging_details";
    public const string fenladex_logging_list = "fenladex_logging_list";
    public const string fenladex_module_details = "fenladex_module_details";
    public const string fenladex_module_language_details = "fenladex_module_language_details";
    public const string fenladex_module_language_list = "fenladex_module_language_list";
    public const string fenladex_module_list = "fenladex_module_list";
    public const string fenladex_module_parameter_details = "fenladex_module_parameter_details";
    public const string fenladex_module_parameter_list = "fenladex_module_parameter_list";
    public const string fenladex_module_view_usage_details = "fenladex_module_view_usage_details";
    public const string fenladex_module_view_usage_list = "fenladex_module_view_usage_list";
    public const string fenladex_partition_details = "fenladex_partition_details";
    public const string fenladex_partition_list = "fenladex_partition_list";
    public const string fenladex_partition_user_details = "fenladex_partition_user_details";
    public const string fenladex_partition_user_list = "fenladex_partition_user_list";
    /// <summary>
    /// fenladex_preferences stands alone, next to the fenladex_preferences_list and
    /// fenladex_preferences_details pair. A prefix match on fenladex_preferences catches all three.
    /// </summary>
    public const string fenladex_preferences = "fenladex_preferences";
    public const string fenladex_preferences_details = "fenladex_preferences_details";
    public const string fenladex_preferences_list = "fenladex_preferences_list";
    /// <summary>
    /// The fenladex_querytool_ keys extend fenladex_querytool, and fenladex_querytool_sessions sits beside
    /// the application and database session keys. A plain prefix test on fenladex_querytool_sessions
    /// therefore matches only itself.
    /// </summary>
    public const string fenladex_querytool = "fenladex_querytool";
    public const string fenladex_querytool_application_sessions = "fenladex_querytool_application_sessions";
    public const string fenladex_querytool_database_sessions = "fenladex_querytool_database_sessions";
    public const string fenladex_querytool_db_sql_area = "fenladex_querytool_db_sql_area";
    public const string fenladex_querytool_describe = "fenladex_querytool_describe";
    public const string fenladex_querytool_execute = "fenladex_querytool_execute";
    public const string fenladex_querytool_explain_plan = "fenladex_querytool_explain_plan";
    public const string fenladex_querytool_open_template = "fenladex_querytool_open_template";
    public const string fenladex_querytool_sessions = "fenladex_querytool_sessions";
    public const string fenladex_querytool_trace_activity = "fenladex_querytool_trace_activity";
    public const string fenladex_querytool_view_list = "fenladex_querytool_view_list";
    public const string fenladex_ref_constraint_details = "fenladex_ref_constraint_details";
    public const string fenladex_ref_constraint_list = "fenladex_ref_constraint_list";
    public const string fenladex_ref_constraint_vvr_details = "fenladex_ref_constraint_vvr_details";
    public const string fenladex_ref_constraint_vvr_list = "fenladex_ref_constraint_vvr_list";
    public const string fenladex_role_details = "fenladex_role_details";
    public const string fenladex_role_function_details = "fenladex_role_function_details";
    public const string fenladex_role_function_list = "fenladex_role_function_list";
    public const string fenladex_role_list = "fenladex_role_list";
    public const string fenladex_role_web_details = "fenladex_role_web_details";
    public const string fenladex_role_web_list = "fenladex_role_web_list";
    public const string fenladex_server_page_details = "fenladex_server_page_details";
    public const string fenladex_server_page_list = "fenladex_server_page_list";
    public const string fenladex_session_trace_list = "fenladex_session_trace_list";
    public const string fenladex_settings_details = "fenladex_settings_details";
    public const string fenladex_settings_list = "fenladex_settings_list";
    /// <summary>
    /// The fenladex_studio_ keys cover the actions under fenladex_studio, including three distribute
    /// targets (excel, sqlloader and xml) and two publish targets (datamodel and erd).
    /// </summary>
    public const string fenladex_studio = "fenladex_studio";
    public const string fenladex_studio_autocomplete = "fenladex_studio_autocomplete";
    public const string fenladex_studio_build = "fenladex_studio_build";
    public const string fenladex_studio_distribute_excel = "fenladex_studio_distribute_excel";
    public const string fenladex_studio_distribute_sqlloader = "fenladex_studio_distribute_sqlloader";
    public const string fenladex_studio_distribute_xml = "fenladex_studio_distribute_xml";
    public const string fenladex_studio_goto_definition = "fenladex_studio_goto_definition";
    public const string fenladex_studio_open_in_new = "fenladex_studio_open_in_new";
    public const string fenladex_studio_output = "fenladex_studio_output";
    public const string fenladex_studio_publish_datamodel = "fenladex_studio_publish_datamodel";
    public const string fenladex_studio_publish_erd = "fenladex_studio_publish_erd";
    public const string fenladex_studio_search = "fenladex_studio_search";
    public const string fenladex_studio_security = "fenladex_studio_security";
    public const string fenladex_studio_setup = "fenladex_studio_setup";
    public const string fenladex_studio_wizards = "fenladex_studio_wizards";
    public const string fenladex_table_column_details = "fenladex_table_column_details";
    public const string fenladex_table_column_list = "fenladex_table_column_list";
    public const string fenladex_table_details = "fenladex_table_details";
    public const string fenladex_table_list = "fenladex_table_list";
    /// <summary>
    /// fenladex_trace is a different key from fenladex_session_trace_list and from
    /// fenladex_querytool_trace_activity. None of the three contains another as a prefix.
    /// </summary>
    public const string fenladex_trace = "fenladex_trace";
    public const string fenladex_transaction_details = "fenladex_transaction_details";
    public const string fenladex_transaction_list = "fenladex_transaction_list";
    public const string fenladex_translation_details = "fenladex_translation_details";
    public const string fenladex_translation_list = "fenladex_translation_list";
    public const string fenladex_user_details = "fenladex_user_details";
    public const string fenladex_user_list = "fenladex_user_list";
    public const string fenladex_user_role_details = "fenladex_user_role_details";
    public const string fenladex_user_role_list = "fenladex_user_role_list";
    public const string fenladex_view_column_details = "fenladex_view_column_details";
    public const string fenladex_view_column_list = "fenladex_view_column_list";
    public const string fenladex_view_details = "fenladex_view_details";
    public const string fenladex_view_element_details = "fenladex_view_element_details";
    public const string fenladex_view_element_list = "fenladex_view_element_list";
    public const string fenladex_view_list = "fenladex_view_list";
    /// <summary>
    /// This is the last entry, so new keys that sort after fenladex_ws_ belong below it.
    /// </summary>
    public const string fenladex_ws_cache_details = "fenladex_ws_cache_details";
    public const string fenladex_ws_cache_list = "fenladex_ws_cache_list";
}
