namespace Draritix.Producer.Data
{
    /// <summary>
    /// Each property here is read-only and returns whatever GetTranslation gives for its key
    /// string. The class keeps no state of its own, so every read looks the key up again. The key
    /// literal inside each getter matches the property name character for character. Keep that
    /// pairing when adding or renaming entries, because renaming only the property leaves the old
    /// key in place.
    /// </summary>
    public partial class Translations:
        Draritix.Data.TranslationsBase
    {
        /// <summary>
        /// Translation for 'fenladex_pending_changes'.
        /// </summary>
        public string fenladex_pending_changes
        {
            // The key passed here is the only link to the stored text. Changing this literal
            // changes which translation is shown, even though the property name stays the same.
            get { return GetTranslation("fenladex_pending_changes"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_pending_changes_list_form'.
        /// </summary>
        public string fenladex_pending_changes_list_form
        {
            get { return GetTranslation("fenladex_pending_changes_list_form"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_pending_changes_supertip'.
        /// </summary>
        public string fenladex_pending_changes_supertip
        {
            get { return GetTranslation("fenladex_pending_changes_supertip"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_percent_word'.
        /// </summary>
        public string fenladex_percent_word
        {
            get { return GetTranslation("fenladex_percent_word"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_persian'.
        /// </summary>
        public string fenladex_persian
        {
            get { return GetTranslation("fenladex_persian"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_pga_allocated_memory'.
        /// </summary>
        public string fenladex_pga_allocated_memory
        {
            get { return GetTranslation("fenladex_pga_allocated_memory"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_pga_max_memory'.
        /// </summary>
        public string fenladex_pga_max_memory
        {
            get { return GetTranslation("fenladex_pga_max_memory"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_pga_used_memory'.
        /// </summary>
        public string fenladex_pga_used_memory
        {
            get { return GetTranslation("fenladex_pga_used_memory"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_phase'.
        /// </summary>
        public string fenladex_phase
        {
            get { return GetTranslation("fenladex_phase"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_phases'.
        /// </summary>
        public string fenladex_phases
        {
            get { return GetTranslation("fenladex_phases"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_physical_memory'.
        /// </summary>
        public string fenladex_physical_memory
        {
            get { return GetTranslation("fenladex_physical_memory"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_physical_reads'.
        /// </summary>
        public string fenladex_physical_reads
        {
            get { return GetTranslation("fenladex_physical_reads"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_physical_table'.
        /// </summary>
        public string fenladex_physical_table
        {
            get { return GetTranslation("fenladex_physical_table"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_physical_tables'.
        /// </summary>
        public string fenladex_physical_tables
        {
            get { return GetTranslation("fenladex_physical_tables"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_plus_sign_word'.
        /// </summary>
        public string fenladex_plus_sign_word
        {
            get { return GetTranslation("fenladex_plus_sign_word"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_point_in_time'.
        /// </summary>
        public string fenladex_point_in_time
        {
            get { return GetTranslation("fenladex_point_in_time"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_polish'.
        /// </summary>
        public string fenladex_polish
        {
            get { return GetTranslation("fenladex_polish"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_popup_editor'.
        /// </summary>
        public string fenladex_popup_editor
        {
            get { return GetTranslation("fenladex_popup_editor"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_port'.
        /// </summary>
        public string fenladex_port
        {
            get { return GetTranslation("fenladex_port"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_portuguese'.
        /// </summary>
        public string fenladex_portuguese
        {
            get { return GetTranslation("fenladex_portuguese"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_position'.
        /// </summary>
        public string fenladex_position
        {
            get { return GetTranslation("fenladex_position"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_positions'.
        /// </summary>
        public string fenladex_positions
        {
            get { return GetTranslation("fenladex_positions"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_positive_value_optional'.
        /// </summary>
        public string fenladex_positive_value_optional
        {
            // The '_optional' and '_required' keys each have a '_user_message' companion, and all
            // four are distinct lookups.
            get { return GetTranslation("fenladex_positive_value_optional"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_positive_value_optional_user_message'.
        /// </summary>
        public string fenladex_positive_value_optional_user_message
        {
            get { return GetTranslation("fenladex_positive_value_optional_user_message"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_positive_value_required'.
        /// </summary>
        public string fenladex_positive_value_required
        {
            get { return GetTranslation("fenladex_positive_value_required"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_positive_value_required_user_message'.
        /// </summary>
        public string fenladex_positive_value_required_user_message
        {
            get { return GetTranslation("fenladex_positive_value_required_user_message"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_possible'.
        /// </summary>
        public string fenladex_possible
        {
            get { return GetTranslation("fenladex_possible"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_precision'.
        /// </summary>
        public string fenladex_precision
        {
            get { return GetTranslation("fenladex_precision"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_preference'.
        /// </summary>
        public string fenladex_preference
        {
            get { return GetTranslation("fenladex_preference"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_preferences'.
        /// </summary>
        public string fenladex_preferences
        {
            get { return GetTranslation("fenladex_preferences"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_preferences_details'.
        /// </summary>
        public string fenladex_preferences_details
        {
            get { return GetTranslation("fenladex_preferences_details"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_preferences_list'.
        /// </summary>
        public string fenladex_preferences_list
        {
            get { return GetTranslation("fenladex_preferences_list"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_prefix'.
        /// </summary>
        public string fenladex_prefix
        {
            get { return GetTranslation("fenladex_prefix"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_prefixes'.
        /// </summary>
        public string fenladex_prefixes
        {
            get { return GetTranslation("fenladex_prefixes"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_pre_load'.
        /// </summary>
        public string fenladex_pre_load
        {
            get { return GetTranslation("fenladex_pre_load"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_prepare_database'.
        /// </summary>
        public string fenladex_prepare_database
        {
            get { return GetTranslation("fenladex_prepare_database"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_preparing'.
        /// </summary>
        public string fenladex_preparing
        {
            get { return GetTranslation("fenladex_preparing"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_previous'.
        /// </summary>
        public string fenladex_previous
        {
            get { return GetTranslation("fenladex_previous"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_previous_results'.
        /// </summary>
        public string fenladex_previous_results
        {
            get { return GetTranslation("fenladex_previous_results"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_previous_value'.
        /// </summary>
        public string fenladex_previous_value
        {
            get { return GetTranslation("fenladex_previous_value"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_primary_key'.
        /// </summary>
        public string fenladex_primary_key
        {
            get { return GetTranslation("fenladex_primary_key"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_print'.
        /// </summary>
        public string fenladex_print
        {
            get { return GetTranslation("fenladex_print"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_printer'.
        /// </summary>
        public string fenladex_printer
        {
            get { return GetTranslation("fenladex_printer"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_print_preview'.
        /// </summary>
        public string fenladex_print_preview
        {
            get { return GetTranslation("fenladex_print_preview"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_privileges'.
        /// </summary>
        public string fenladex_privileges
        {
            get { return GetTranslation("fenladex_privileges"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_procedure'.
        /// </summary>
        public string fenladex_procedure
        {
            get { return GetTranslation("fenladex_procedure"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_procedure_logging_attribute_rules'.
        /// </summary>
        public string fenladex_procedure_logging_attribute_rules
        {
            get { return GetTranslation("fenladex_procedure_logging_attribute_rules"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_process'.
        /// </summary>
        public string fenladex_process
        {
            get { return GetTranslation("fenladex_process"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_processed_at'.
        /// </summary>
        public string fenladex_processed_at
        {
            get { return GetTranslation("fenladex_processed_at"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_processed_flag'.
        /// </summary>
        public string fenladex_processed_flag
        {
            get { return GetTranslation("fenladex_processed_flag"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_processing_headers_and_footers'.
        /// </summary>
        public string fenladex_processing_headers_and_footers
        {
            get { return GetTranslation("fenladex_processing_headers_and_footers"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_processing_main_document'.
        /// </summary>
        public string fenladex_processing_main_document
        {
            get { return GetTranslation("fenladex_processing_main_document"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_proc_log_are'.
        /// </summary>
        public string fenladex_proc_log_are
        {
            get { return GetTranslation("fenladex_proc_log_are"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_product'.
        /// </summary>
        public string fenladex_product
        {
            get { return GetTranslation("fenladex_product"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_product_name'.
        /// </summary>
        public string fenladex_product_name
        {
            get { return GetTranslation("fenladex_product_name"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_program'.
        /// </summary>
        public string fenladex_program
        {
            get { return GetTranslation("fenladex_program"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_project'.
        /// </summary>
        public string fenladex_project
        {
            get { return GetTranslation("fenladex_project"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_properties'.
        /// </summary>
        public string fenladex_properties
        {
            get { return GetTranslation("fenladex_properties"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_property'.
        /// </summary>
        public string fenladex_property
        {
            get { return GetTranslation("fenladex_property"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_property_comparison'.
        /// </summary>
        public string fenladex_property_comparison
        {
            get { return GetTranslation("fenladex_property_comparison"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_provide_file_prefix_for_metadata_files'.
        /// </summary>
        public string fenladex_provide_file_prefix_for_metadata_files
        {
            get { return GetTranslation("fenladex_provide_file_prefix_for_metadata_files"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_provide_file_prefix_for_seed_files'.
        /// </summary>
        public string fenladex_provide_file_prefix_for_seed_files
        {
            get { return GetTranslation("fenladex_provide_file_prefix_for_seed_files"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_provide_file_prefix_for_specification_files'.
        /// </summary>
        public string fenladex_provide_file_prefix_for_specification_files
        {
            get { return GetTranslation("fenladex_provide_file_prefix_for_specification_files"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_provide_file_prefix_for_translation_files'.
        /// </summary>
        public string fenladex_provide_file_prefix_for_translation_files
        {
            get { return GetTranslation("fenladex_provide_file_prefix_for_translation_files"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_provide_function_code_to_on_logon_dotnet'.
        /// </summary>
        public string fenladex_provide_function_code_to_on_logon_dotnet
        {
            get { return GetTranslation("fenladex_provide_function_code_to_on_logon_dotnet"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_prr_code_tip'.
        /// </summary>
        public string fenladex_prr_code_tip
        {
            get { return GetTranslation("fenladex_prr_code_tip"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_prr_current_value_tip'.
        /// </summary>
        public string fenladex_prr_current_value_tip
        {
            get { return GetTranslation("fenladex_prr_current_value_tip"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_prr_default_value_tip'.
        /// </summary>
        public string fenladex_prr_default_value_tip
        {
            get { return GetTranslation("fenladex_prr_default_value_tip"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_prr_description_tip'.
        /// </summary>
        public string fenladex_prr_description_tip
        {
            get { return GetTranslation("fenladex_prr_description_tip"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_p_split_into_4tuples_not_valid'.
        /// </summary>
        public string fenladex_p_split_into_4tuples_not_valid
        {
            // The digit inside this key, in '4tuples', is part of the literal and not a parameter.
            // No value is inserted here, because GetTranslation receives only the fixed string.
            get { return GetTranslation("fenladex_p_split_into_4tuples_not_valid"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_ptn'.
        /// </summary>
        public string fenladex_ptn
        {
            get { return GetTranslation("fenladex_ptn"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_ptnatr001_documentation'.
        /// </summary>
        public string fenladex_ptnatr001_documentation
        {
            // This key shares its stem with the '_user_message' key that follows. Keep both stems
            // identical.
            get { return GetTranslation("fenladex_ptnatr001_documentation"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_ptnatr001_user_message'.
        /// </summary>
        public string fenladex_ptnatr001_user_message
        {
            get { return GetTranslation("fenladex_ptnatr001_user_message"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_publication_canceled'.
        /// </summary>
        public string fenladex_publication_canceled
        {
            get { return GetTranslation("fenladex_publication_canceled"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_publication_canceled_close_document'.
        /// </summary>
        public string fenladex_publication_canceled_close_document
        {
            get { return GetTranslation("fenladex_publication_canceled_close_document"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_publication_complete'.
        /// </summary>
        public string fenladex_publication_complete
        {
            get { return GetTranslation("fenladex_publication_complete"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_publish'.
        /// </summary>
        public string fenladex_publish
        {
            get { return GetTranslation("fenladex_publish"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_publish_form'.
        /// </summary>
        public string fenladex_publish_form
        {
            get { return GetTranslation("fenladex_publish_form"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_publish_supertip'.
        /// </summary>
        public string fenladex_publish_supertip
        {
            get { return GetTranslation("fenladex_publish_supertip"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_publish_to_new_model'.
        /// </summary>
        public string fenladex_publish_to_new_model
        {
            get { return GetTranslation("fenladex_publish_to_new_model"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_publish_to_new_model_supertip'.
        /// </summary>
        public string fenladex_publish_to_new_model_supertip
        {
            get { return GetTranslation("fenladex_publish_to_new_model_supertip"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_pur'.
        /// </summary>
        public string fenladex_pur
        {
            get { return GetTranslation("fenladex_pur"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_purging_old_data'.
        /// </summary>
        public string fenladex_purging_old_data
        {
            get { return GetTranslation("fenladex_purging_old_data"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_pushto'.
        /// </summary>
        public string fenladex_pushto
        {
            get { return GetTranslation("fenladex_pushto"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_quechua'.
        /// </summary>
        public string fenladex_quechua
        {
            get { return GetTranslation("fenladex_quechua"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_queries'.
        /// </summary>
        public string fenladex_queries
        {
            get { return GetTranslation("fenladex_queries"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_query'.
        /// </summary>
        public string fenladex_query
        {
            get { return GetTranslation("fenladex_query"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_query_export_Form'.
        /// </summary>
        public string fenladex_query_export_Form
        {
            // This key uses a capital F, unlike every other key in this class. Keep the casing
            // exactly as written when moving or regenerating this entry, or the lookup key will no
            // longer match character for character.
            get { return GetTranslation("fenladex_query_export_Form"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_query_for_block_does_not_contain_columns'.
        /// </summary>
        public string fenladex_query_for_block_does_not_contain_columns
        {
            get { return GetTranslation("fenladex_query_for_block_does_not_contain_columns"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_query_tool'.
        /// </summary>
        public string fenladex_query_tool
        {
            // 'fenladex_query_tool' and 'fenladex_querytool' below are two separate keys that differ
            // only by an underscore. Each one looks up its own text, so merging them or swapping
            // their literals changes what the user sees.
            get { return GetTranslation("fenladex_query_tool"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_querytool'.
        /// </summary>
        public string fenladex_querytool
        {
            // Most query tool menu keys that follow use the 'fenladex_querytool_' prefix without the
            // inner underscore. The supertip entry further down is an exception and uses
            // 'fenladex_query_tool_supertip'.
            get { return GetTranslation("fenladex_querytool"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_querytool_administration'.
        /// </summary>
        public string fenladex_querytool_administration
        {
            get { return GetTranslation("fenladex_querytool_administration"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_querytool_application_sessions'.
        /// </summary>
        public string fenladex_querytool_application_sessions
        {
            get { return GetTranslation("fenladex_querytool_application_sessions"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_querytool_configuration'.
        /// </summary>
        public string fenladex_querytool_configuration
        {
            get { return GetTranslation("fenladex_querytool_configuration"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_querytool_configuration_supertip'.
        /// </summary>
        public string fenladex_querytool_configuration_supertip
        {
            get { return GetTranslation("fenladex_querytool_configuration_supertip"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_querytool_connect'.
        /// </summary>
        public string fenladex_querytool_connect
        {
            get { return GetTranslation("fenladex_querytool_connect"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_querytool_connection'.
        /// </summary>
        public string fenladex_querytool_connection
        {
            get { return GetTranslation("fenladex_querytool_connection"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_querytool_contents'.
        /// </summary>
        public string fenladex_querytool_contents
        {
            get { return GetTranslation("fenladex_querytool_contents"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_querytool_copy'.
        /// </summary>
        public string fenladex_querytool_copy
        {
            get { return GetTranslation("fenladex_querytool_copy"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_querytool_database_sessions'.
        /// </summary>
        public string fenladex_querytool_database_sessions
        {
            get { return GetTranslation("fenladex_querytool_database_sessions"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_querytool_dbms_output'.
        /// </summary>
        public string fenladex_querytool_dbms_output
        {
            get { return GetTranslation("fenladex_querytool_dbms_output"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_querytool_db_sessions_r'.
        /// </summary>
        public string fenladex_querytool_db_sessions_r
        {
            // The suffix '_r' is part of the key and must stay. Without it, this property would
            // read the same string as some other key, or a key that does not exist.
            get { return GetTranslation("fenladex_querytool_db_sessions_r"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_querytool_db_sql_area'.
        /// </summary>
        public string fenladex_querytool_db_sql_area
        {
            // 'fenladex_querytool_db_sql_area' and 'fenladex_querytool_sql_area' are different keys, so
            // each can carry its own text.
            get { return GetTranslation("fenladex_querytool_db_sql_area"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_querytool_describe'.
        /// </summary>
        public string fenladex_querytool_describe
        {
            get { return GetTranslation("fenladex_querytool_describe"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_querytool_disconnect'.
        /// </summary>
        public string fenladex_querytool_disconnect
        {
            get { return GetTranslation("fenladex_querytool_disconnect"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_querytool_execute'.
        /// </summary>
        public string fenladex_querytool_execute
        {
            get { return GetTranslation("fenladex_querytool_execute"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_querytool_exit'.
        /// </summary>
        public string fenladex_querytool_exit
        {
            get { return GetTranslation("fenladex_querytool_exit"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_querytool_explain_plan'.
        /// </summary>
        public string fenladex_querytool_explain_plan
        {
            get { return GetTranslation("fenladex_querytool_explain_plan"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_querytool_file'.
        /// </summary>
        public string fenladex_querytool_file
        {
            get { return GetTranslation("fenladex_querytool_file"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_querytool_help'.
        /// </summary>
        public string fenladex_querytool_help
        {
            get { return GetTranslation("fenladex_querytool_help"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_querytool_help_supertip'.
        /// </summary>
        public string fenladex_querytool_help_supertip
        {
            get { return GetTranslation("fenladex_querytool_help_supertip"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_querytool_history'.
        /// </summary>
        public string fenladex_querytool_history
        {
            get { return GetTranslation("fenladex_querytool_history"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_querytool_open_template'.
        /// </summary>
        public string fenladex_querytool_open_template
        {
            get { return GetTranslation("fenladex_querytool_open_template"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_querytool_preferences'.
        /// </summary>
        public string fenladex_querytool_preferences
        {
            get { return GetTranslation("fenladex_querytool_preferences"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_querytool_preferences_supertip'.
        /// </summary>
        public string fenladex_querytool_preferences_supertip
        {
            get { return GetTranslation("fenladex_querytool_preferences_supertip"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_querytool_results'.
        /// </summary>
        public string fenladex_querytool_results
        {
            get { return GetTranslation("fenladex_querytool_results"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_querytool_save_wa'.
        /// </summary>
        public string fenladex_querytool_save_wa
        {
            get { return GetTranslation("fenladex_querytool_save_wa"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_querytool_sessions'.
        /// </summary>
        public string fenladex_querytool_sessions
        {
            get { return GetTranslation("fenladex_querytool_sessions"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_querytool_space_usage'.
        /// </summary>
        public string fenladex_querytool_space_usage
        {
            get { return GetTranslation("fenladex_querytool_space_usage"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_querytool_sql_area'.
        /// </summary>
        public string fenladex_querytool_sql_area
        {
            get { return GetTranslation("fenladex_querytool_sql_area"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_query_tool_supertip'.
        /// </summary>
        public string fenladex_query_tool_supertip
        {
            // This key keeps the underscore between 'query' and 'tool', unlike the neighbouring
            // 'fenladex_querytool_' keys. Writing it without the underscore would give a different
            // key.
            get { return GetTranslation("fenladex_query_tool_supertip"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_querytool_template'.
        /// </summary>
        public string fenladex_querytool_template
        {
            get { return GetTranslation("fenladex_querytool_template"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_querytool_templates'.
        /// </summary>
        public string fenladex_querytool_templates
        {
            get { return GetTranslation("fenladex_querytool_templates"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_querytool_trace_activity'.
        /// </summary>
        public string fenladex_querytool_trace_activity
        {
            get { return GetTranslation("fenladex_querytool_trace_activity"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_querytool_view_list'.
        /// </summary>
        public string fenladex_querytool_view_list
        {
            get { return GetTranslation("fenladex_querytool_view_list"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_querytool_views'.
        /// </summary>
        public string fenladex_querytool_views
        {
            get { return GetTranslation("fenladex_querytool_views"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_querytool_window'.
        /// </summary>
        public string fenladex_querytool_window
        {
            get { return GetTranslation("fenladex_querytool_window"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_query_used_to_determine_problem'.
        /// </summary>
        public string fenladex_query_used_to_determine_problem
        {
            get { return GetTranslation("fenladex_query_used_to_determine_problem"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_question'.
        /// </summary>
        public string fenladex_question
        {
            get { return GetTranslation("fenladex_question"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_quickstart_wizard_form'.
        /// </summary>
        public string fenladex_quickstart_wizard_form
        {
            get { return GetTranslation("fenladex_quickstart_wizard_form"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_rct'.
        /// </summary>
        public string fenladex_rct
        {
            get { return GetTranslation("fenladex_rct"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_rct_all'.
        /// </summary>
        public string fenladex_rct_all
        {
            get { return GetTranslation("fenladex_rct_all"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_rctatr046_documentation'.
        /// </summary>
        public string fenladex_rctatr046_documentation
        {
            // The numbered '_documentation' and '_user_message' keys come in pairs that share a
            // stem, here 'rctatr046'. Changing the stem in only one of the two leaves the pair
            // pointing at unrelated entries.
            get { return GetTranslation("fenladex_rctatr046_documentation"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_rctatr046_user_message'.
        /// </summary>
        public string fenladex_rctatr046_user_message
        {
            get { return GetTranslation("fenladex_rctatr046_user_message"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_rctatr048_documentation'.
        /// </summary>
        public string fenladex_rctatr048_documentation
        {
            get { return GetTranslation("fenladex_rctatr048_documentation"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_rctatr048_user_message'.
        /// </summary>
        public string fenladex_rctatr048_user_message
        {
            get { return GetTranslation("fenladex_rctatr048_user_message"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_rctatr238_documentation'.
        /// </summary>
        public string fenladex_rctatr238_documentation
        {
            get { return GetTranslation("fenladex_rctatr238_documentation"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_rctatr238_user_message'.
        /// </summary>
        public string fenladex_rctatr238_user_message
        {
            get { return GetTranslation("fenladex_rctatr238_user_message"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_read'.
        /// </summary>
        public string fenladex_read
        {
            get { return GetTranslation("fenladex_read"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_read_more'.
        /// </summary>
        public string fenladex_read_more
        {
            get { return GetTranslation("fenladex_read_more"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_read_more_button_supertip'.
        /// </summary>
        public string fenladex_read_more_button_supertip
        {
            get { return GetTranslation("fenladex_read_more_button_supertip"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_read_only'.
        /// </summary>
        public string fenladex_read_only
        {
            get { return GetTranslation("fenladex_read_only"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_redo'.
        /// </summary>
        public string fenladex_redo
        {
            get { return GetTranslation("fenladex_redo"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_ref_columns'.
        /// </summary>
        public string fenladex_ref_columns
        {
            get { return GetTranslation("fenladex_ref_columns"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_ref_columns_l'.
        /// </summary>
        public string fenladex_ref_columns_l
        {
            // The '_l' and '_v' variants are keys in their own right, separate from
            // 'fenladex_ref_columns'. All three are looked up independently.
            get { return GetTranslation("fenladex_ref_columns_l"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_ref_columns_v'.
        /// </summary>
        public string fenladex_ref_columns_v
        {
            get { return GetTranslation("fenladex_ref_columns_v"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_ref_constraint'.
        /// </summary>
        public string fenladex_ref_constraint
        {
            get { return GetTranslation("fenladex_ref_constraint"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_ref_constraint_details'.
        /// </summary>
        public string fenladex_ref_constraint_details
        {
            get { return GetTranslation("fenladex_ref_constraint_details"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_ref_constraint_list'.
        /// </summary>
        public string fenladex_ref_constraint_list
        {
            get { return GetTranslation("fenladex_ref_constraint_list"); }
        }
        
        /// <summary>
        /// Translation for 'fenladex_ref_constraints'.
        /// </summary>
        public string fenladex_ref_constraints
        {
            // The singular 'fenladex_ref_constraint' and the plural 'fenladex_ref_constraints' are
            // separate keys. Nothing here derives one from the other, so each needs its own stored
            // text.
            get { return GetTranslation("fenladex_ref_constraints"); }
        }
    }
}
