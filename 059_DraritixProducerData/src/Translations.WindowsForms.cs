/*
 * Each property returns the localized text stored under its fixed key by calling the inherited
 * GetTranslation and passing the result back unchanged. Nothing here holds a field, a cache or any
 * other state, so every read of a property is a new lookup. What a caller gets for an unknown key
 * or an unloaded language is decided inside TranslationsBase, not in this code. All declarations
 * of the partial class Translations compile into one type, so member names here share one
 * namespace with every other declaration of that class.
 */
namespace Draritix.Producer.Data
{
    /// <summary>
    /// Typed translations that the Producer's Windows Forms layer (062) reads and that no other fragment of this class holds.
    /// As in the plain fragments, the key passed to GetTranslation is the property name.
    /// </summary>
    public partial class Translations : Draritix.Data.TranslationsBase
    {
        /// <summary>
        /// This member opens a run sorted by name that lasts down to
        /// fenladex_you_can_run_script_editor_using_f5_key. That order lets a maintainer check by
        /// eye whether a key already has a property before adding one. The getter has no setter and
        /// no backing field. Editing this code therefore never changes the wording a caller sees;
        /// only the entry stored under the key can do that.
        /// </summary>
        public string fenladex_abort_button
        {
            get { return GetTranslation("fenladex_abort_button"); }
        }

        /// <summary>
        /// A base name and the same name with a suffix are two separate entries, as with
        /// fenladex_about and fenladex_about_supertip. Each getter makes its own lookup, so
        /// rewording one stored text leaves the other unchanged. A caller that shows both a caption
        /// and its tip reads two properties and makes two calls to GetTranslation.
        /// </summary>
        public string fenladex_about
        {
            get { return GetTranslation("fenladex_about"); }
        }

        public string fenladex_about_supertip
        {
            get { return GetTranslation("fenladex_about_supertip"); }
        }

        public string fenladex_access_is_not_secured
        {
            get { return GetTranslation("fenladex_access_is_not_secured"); }
        }

        public string fenladex_account_type
        {
            get { return GetTranslation("fenladex_account_type"); }
        }

        public string fenladex_action
        {
            get { return GetTranslation("fenladex_action"); }
        }

        public string fenladex_active_sessions
        {
            get { return GetTranslation("fenladex_active_sessions"); }
        }

        /// <summary>
        /// fenladex_add, fenladex_add_item and fenladex_add_item_par1 differ only by suffix, and
        /// each suffix is part of the literal key. The compiler never compares a literal with the
        /// keys in the translation store. If a suffix is dropped or added in the literal, the
        /// getter quietly points at another entry, and the slip shows only when the text is read at
        /// run time.
        /// </summary>
        public string fenladex_add
        {
            get { return GetTranslation("fenladex_add"); }
        }

        public string fenladex_add_item
        {
            get { return GetTranslation("fenladex_add_item"); }
        }

        /// <summary>
        /// The _par1 ending is part of the key string like any other characters. Renaming the
        /// property to drop it without also changing the literal and the stored key breaks the rule
        /// that the name and the key match. It also makes this member collide in meaning with
        /// fenladex_add_item just above.
        /// </summary>
        public string fenladex_add_item_par1
        {
            get { return GetTranslation("fenladex_add_item_par1"); }
        }

        public string fenladex_add_resources_supertip
        {
            get { return GetTranslation("fenladex_add_resources_supertip"); }
        }

        public string fenladex_add_to_named_sqls
        {
            get { return GetTranslation("fenladex_add_to_named_sqls"); }
        }

        public string fenladex_adobe_pdf
        {
            get { return GetTranslation("fenladex_adobe_pdf"); }
        }

        public string fenladex_adobe_pdf_document
        {
            get { return GetTranslation("fenladex_adobe_pdf_document"); }
        }

        public string fenladex_advertorial
        {
            get { return GetTranslation("fenladex_advertorial"); }
        }

        public string fenladex_agreement_supertip
        {
            get { return GetTranslation("fenladex_agreement_supertip"); }
        }

        /// <summary>
        /// fenladex_all and fenladex_all_files_file_filter_par1 share a prefix, but the code passes
        /// each whole literal to GetTranslation and builds nothing from parts. No property here
        /// takes an argument, so the key a given member looks up is fixed at compile time and is
        /// the same on every call.
        /// </summary>
        public string fenladex_all
        {
            get { return GetTranslation("fenladex_all"); }
        }

        public string fenladex_all_files_file_filter_par1
        {
            get { return GetTranslation("fenladex_all_files_file_filter_par1"); }
        }

        public string fenladex_analyze
        {
            get { return GetTranslation("fenladex_analyze"); }
        }

        /// <summary>
        /// Names are compared character by character, and the underscore sorts before any lowercase
        /// letter. That is why fenladex_app_offline and fenladex_app_wrong_configuration come
        /// before fenladex_application: after "app", '_' beats 'l'. Place a new member by the same
        /// comparison, not by an order that skips punctuation.
        /// </summary>
        public string fenladex_app_offline
        {
            get { return GetTranslation("fenladex_app_offline"); }
        }

        public string fenladex_app_wrong_configuration
        {
            get { return GetTranslation("fenladex_app_wrong_configuration"); }
        }

        /// <summary>
        /// fenladex_application, fenladex_application_languages, fenladex_application_server,
        /// fenladex_application_user and fenladex_application_users are five separate keys. A
        /// caller that needs the singular or the plural must pick the matching property itself,
        /// because nothing in this class chooses a form by count.
        /// </summary>
        public string fenladex_application
        {
            get { return GetTranslation("fenladex_application"); }
        }

        public string fenladex_application_languages
        {
            get { return GetTranslation("fenladex_application_languages"); }
        }

        public string fenladex_application_server
        {
            get { return GetTranslation("fenladex_application_server"); }
        }

        public string fenladex_application_user
        {
            get { return GetTranslation("fenladex_application_user"); }
        }

        public string fenladex_application_users
        {
            get { return GetTranslation("fenladex_application_users"); }
        }

        /// <summary>
        /// fenladex_applications sorts after every fenladex_application_... key because at the
        /// position after "application" the underscore comes before 's'. A new key such as one
        /// starting fenladex_application_x would therefore go above this member, not below it.
        /// </summary>
        public string fenladex_applications
        {
            get { return GetTranslation("fenladex_applications"); }
        }

        public string fenladex_applications_supertip
        {
            get { return GetTranslation("fenladex_applications_supertip"); }
        }

        public string fenladex_assemblies
        {
            get { return GetTranslation("fenladex_assemblies"); }
        }

        /// <summary>
        /// fenladex_attribute_rule and fenladex_attribute_rules are two lookups that return two
        /// independently stored texts. A caller that shows a count decides which one to read.
        /// Removing either property breaks every caller that names it at compile time, even if the
        /// stored entry is kept.
        /// </summary>
        public string fenladex_attribute_rule
        {
            get { return GetTranslation("fenladex_attribute_rule"); }
        }

        public string fenladex_attribute_rules
        {
            get { return GetTranslation("fenladex_attribute_rules"); }
        }

        /// <summary>
        /// fenladex_audit and fenladex_audit_form are separate keys. The later
        /// fenladex_open_audit_supertip is a third one that sorts under "open" rather than here,
        /// because order is set by the full name. Grouping by meaning would need a different
        /// arrangement of the members.
        /// </summary>
        public string fenladex_audit
        {
            get { return GetTranslation("fenladex_audit"); }
        }

        public string fenladex_audit_form
        {
            get { return GetTranslation("fenladex_audit_form"); }
        }

        public string fenladex_authentication_package
        {
            get { return GetTranslation("fenladex_authentication_package"); }
        }

        public string fenladex_available_bytes
        {
            get { return GetTranslation("fenladex_available_bytes"); }
        }

        public string fenladex_available_objects
        {
            get { return GetTranslation("fenladex_available_objects"); }
        }

        public string fenladex_awaiting_source_data_dot
        {
            get { return GetTranslation("fenladex_awaiting_source_data_dot"); }
        }

        /// <summary>
        /// Nine fenladex_batch_script_..._tooltip members sit together only because of their shared
        /// prefix. A tooltip for a new batch-script option needs both a new property here and a
        /// stored entry with exactly the same name. Without the stored entry, the property compiles
        /// but whatever GetTranslation does for an unknown key applies.
        /// </summary>
        public string fenladex_batch_script_connections_tooltip
        {
            get { return GetTranslation("fenladex_batch_script_connections_tooltip"); }
        }

        public string fenladex_batch_script_encrypt_password_device_key_tooltip
        {
            get { return GetTranslation("fenladex_batch_script_encrypt_password_device_key_tooltip"); }
        }

        public string fenladex_batch_script_executable_tooltip
        {
            get { return GetTranslation("fenladex_batch_script_executable_tooltip"); }
        }

        public string fenladex_batch_script_interactive_tooltip
        {
            get { return GetTranslation("fenladex_batch_script_interactive_tooltip"); }
        }

        public string fenladex_batch_script_log_file_location_tooltip
        {
            get { return GetTranslation("fenladex_batch_script_log_file_location_tooltip"); }
        }

        public string fenladex_batch_script_log_on_code_tooltip
        {
            get { return GetTranslation("fenladex_batch_script_log_on_code_tooltip"); }
        }

        public string fenladex_batch_script_overwrite_log_file_tooltip
        {
            get { return GetTranslation("fenladex_batch_script_overwrite_log_file_tooltip"); }
        }

        public string fenladex_batch_script_password_tooltip
        {
            get { return GetTranslation("fenladex_batch_script_password_tooltip"); }
        }

        public string fenladex_batch_script_sql_file_location_tooltip
        {
            get { return GetTranslation("fenladex_batch_script_sql_file_location_tooltip"); }
        }

        public string fenladex_blog
        {
            get { return GetTranslation("fenladex_blog"); }
        }

        public string fenladex_build
        {
            get { return GetTranslation("fenladex_build"); }
        }

        /// <summary>
        /// fenladex_business_object_must_be_provided_query_metadata sorts before
        /// fenladex_business_objects because the underscore after "object" comes ahead of the 's'
        /// in "objects". fenladex_select_clause_must_be_provided_query_metadata further down ends
        /// the same way but is a separate key with its own stored text.
        /// </summary>
        public string fenladex_business_object_must_be_provided_query_metadata
        {
            get { return GetTranslation("fenladex_business_object_must_be_provided_query_metadata"); }
        }

        public string fenladex_business_objects
        {
            get { return GetTranslation("fenladex_business_objects"); }
        }

        /// <summary>
        /// fenladex_cache_bytes, fenladex_cache_bytes_peak and fenladex_cache_faults_per_second
        /// each carry their own literal. fenladex_calculate follows them because "cac" sorts before
        /// "cal" letter by letter; words are not compared as whole units.
        /// </summary>
        public string fenladex_cache_bytes
        {
            get { return GetTranslation("fenladex_cache_bytes"); }
        }

        public string fenladex_cache_bytes_peak
        {
            get { return GetTranslation("fenladex_cache_bytes_peak"); }
        }

        public string fenladex_cache_faults_per_second
        {
            get { return GetTranslation("fenladex_cache_faults_per_second"); }
        }

        public string fenladex_calculate
        {
            get { return GetTranslation("fenladex_calculate"); }
        }

        /// <summary>
        /// fenladex_cancel and fenladex_cancel_button return two texts that are stored apart. Code
        /// that binds a button caption to one of them does not pick up changes made to the other.
        /// The same holds for the later _button members for copy, delete and edit.
        /// </summary>
        public string fenladex_cancel
        {
            get { return GetTranslation("fenladex_cancel"); }
        }

        public string fenladex_cancel_button
        {
            get { return GetTranslation("fenladex_cancel_button"); }
        }

        /// <summary>
        /// Whatever this text reports at run time, the class itself cannot hold two members with
        /// the same name. A second property called fenladex_cannot_add_duplicate_keys in this or
        /// any other declaration of the partial class Translations is rejected by the compiler.
        /// That gives a built-in check against duplicate keys across declarations.
        /// </summary>
        public string fenladex_cannot_add_duplicate_keys
        {
            get { return GetTranslation("fenladex_cannot_add_duplicate_keys"); }
        }

        public string fenladex_cannot_find_translation_replacements_database
        {
            get { return GetTranslation("fenladex_cannot_find_translation_replacements_database"); }
        }

        public string fenladex_cannot_preview_file
        {
            get { return GetTranslation("fenladex_cannot_preview_file"); }
        }

        public string fenladex_cannot_write_to_file
        {
            get { return GetTranslation("fenladex_cannot_write_to_file"); }
        }

        public string fenladex_catalog
        {
            get { return GetTranslation("fenladex_catalog"); }
        }

        /// <summary>
        /// The letters and digits in fenladex_cfv006_user_message_par3 are part of one fixed
        /// literal and must be kept exactly as stored. The getter takes no argument, so no caller
        /// can vary the number or the suffix through this property. A different number needs a
        /// different property.
        /// </summary>
        public string fenladex_cfv006_user_message_par3
        {
            get { return GetTranslation("fenladex_cfv006_user_message_par3"); }
        }

        public string fenladex_choose_a_value_form
        {
            get { return GetTranslation("fenladex_choose_a_value_form"); }
        }

        public string fenladex_clear
        {
            get { return GetTranslation("fenladex_clear"); }
        }

        public string fenladex_click_to_show_more
        {
            get { return GetTranslation("fenladex_click_to_show_more"); }
        }

        public string fenladex_client_side_cacheable
        {
            get { return GetTranslation("fenladex_client_side_cacheable"); }
        }

        public string fenladex_clipboard
        {
            get { return GetTranslation("fenladex_clipboard"); }
        }

        public string fenladex_close
        {
            get { return GetTranslation("fenladex_close"); }
        }

        /// <summary>
        /// fenladex_cnt_column_par1 and fenladex_cnt_columns_par1 are singular and plural versions
        /// under two keys. Which one a caller reads decides which stored text appears. This class
        /// performs no pluralisation of its own.
        /// </summary>
        public string fenladex_cnt_column_par1
        {
            get { return GetTranslation("fenladex_cnt_column_par1"); }
        }

        public string fenladex_cnt_columns_par1
        {
            get { return GetTranslation("fenladex_cnt_columns_par1"); }
        }

        /// <summary>
        /// fenladex_code, fenladex_code_value, fenladex_code_values and fenladex_codes show the
        /// sort rule: fenladex_code_values precedes fenladex_codes because '_' sorts ahead of 's'
        /// after "code". A new fenladex_code_... key belongs before fenladex_codes, not after it.
        /// </summary>
        public string fenladex_code
        {
            get { return GetTranslation("fenladex_code"); }
        }

        public string fenladex_code_value
        {
            get { return GetTranslation("fenladex_code_value"); }
        }

        public string fenladex_code_values
        {
            get { return GetTranslation("fenladex_code_values"); }
        }

        public string fenladex_codes
        {
            get { return GetTranslation("fenladex_codes"); }
        }

        public string fenladex_columns
        {
            get { return GetTranslation("fenladex_columns"); }
        }

        public string fenladex_command_line
        {
            get { return GetTranslation("fenladex_command_line"); }
        }

        public string fenladex_comment
        {
            get { return GetTranslation("fenladex_comment"); }
        }

        public string fenladex_commit_limit
        {
            get { return GetTranslation("fenladex_commit_limit"); }
        }

        public string fenladex_committed_bytes
        {
            get { return GetTranslation("fenladex_committed_bytes"); }
        }

        public string fenladex_compare
        {
            get { return GetTranslation("fenladex_compare"); }
        }

        public string fenladex_compare_properties
        {
            get { return GetTranslation("fenladex_compare_properties"); }
        }

        /// <summary>
        /// fenladex_completed_download_dot and fenladex_completed_upload_dot are separate lookups
        /// with no shared part at run time. The _dot endings are part of their keys, the same as
        /// the _dot endings on fenladex_awaiting_source_data_dot and fenladex_done_processing_dot.
        /// </summary>
        public string fenladex_completed_download_dot
        {
            get { return GetTranslation("fenladex_completed_download_dot"); }
        }

        public string fenladex_completed_upload_dot
        {
            get { return GetTranslation("fenladex_completed_upload_dot"); }
        }

        public string fenladex_composition_building_block
        {
            get { return GetTranslation("fenladex_composition_building_block"); }
        }

        public string fenladex_configuration
        {
            get { return GetTranslation("fenladex_configuration"); }
        }

        public string fenladex_configuration_file
        {
            get { return GetTranslation("fenladex_configuration_file"); }
        }

        public string fenladex_configure_batch_script
        {
            get { return GetTranslation("fenladex_configure_batch_script"); }
        }

        /// <summary>
        /// fenladex_confirm_delete_row and fenladex_confirm_delete_rows are read separately. A
        /// caller asking for confirmation picks the one that fits its row count; this getter knows
        /// nothing about how many rows are involved.
        /// </summary>
        public string fenladex_confirm_delete_row
        {
            get { return GetTranslation("fenladex_confirm_delete_row"); }
        }

        public string fenladex_confirm_delete_rows
        {
            get { return GetTranslation("fenladex_confirm_delete_rows"); }
        }

        public string fenladex_connect
        {
            get { return GetTranslation("fenladex_connect"); }
        }

        public string fenladex_connection_provider
        {
            get { return GetTranslation("fenladex_connection_provider"); }
        }

        public string fenladex_contact_draritix_support
        {
            get { return GetTranslation("fenladex_contact_draritix_support"); }
        }

        public string fenladex_contains_text
        {
            get { return GetTranslation("fenladex_contains_text"); }
        }

        public string fenladex_continue_processing
        {
            get { return GetTranslation("fenladex_continue_processing"); }
        }

        public string fenladex_continue_rest_stmts
        {
            get { return GetTranslation("fenladex_continue_rest_stmts"); }
        }

        public string fenladex_control_type_missing
        {
            get { return GetTranslation("fenladex_control_type_missing"); }
        }

        /// <summary>
        /// fenladex_copy, fenladex_copy_button, fenladex_copy_ellipsis and fenladex_copy_query are
        /// four keys, so four stored texts must exist for one language.
        /// fenladex_selective_copy_ellipsis and fenladex_open_copy_details_supertip sort far away
        /// by their first word but are just as independent.
        /// </summary>
        public string fenladex_copy
        {
            get { return GetTranslation("fenladex_copy"); }
        }

        public string fenladex_copy_button
        {
            get { return GetTranslation("fenladex_copy_button"); }
        }

        public string fenladex_copy_ellipsis
        {
            get { return GetTranslation("fenladex_copy_ellipsis"); }
        }

        public string fenladex_copy_query
        {
            get { return GetTranslation("fenladex_copy_query"); }
        }

        public string fenladex_could_not_get_result_of_query
        {
            get { return GetTranslation("fenladex_could_not_get_result_of_query"); }
        }

        public string fenladex_could_not_log_on_dot
        {
            get { return GetTranslation("fenladex_could_not_log_on_dot"); }
        }

        public string fenladex_could_not_retrieve_list_all_windows_processes
        {
            get { return GetTranslation("fenladex_could_not_retrieve_list_all_windows_processes"); }
        }

        /// <summary>
        /// fenladex_create_data_hub_batch_script and the member after it share a stem but end
        /// differently. Each literal matches its own property name character for character.
        /// Renaming either property also means changing its literal and the stored key, or the
        /// lookup no longer finds the entry.
        /// </summary>
        public string fenladex_create_data_hub_batch_script
        {
            get { return GetTranslation("fenladex_create_data_hub_batch_script"); }
        }

        public string fenladex_create_data_hub_batch_script_superscript
        {
            get { return GetTranslation("fenladex_create_data_hub_batch_script_superscript"); }
        }

        public string fenladex_cut
        {
            get { return GetTranslation("fenladex_cut"); }
        }

        public string fenladex_data_cache_supertip
        {
            get { return GetTranslation("fenladex_data_cache_supertip"); }
        }

        /// <summary>
        /// fenladex_data_container, fenladex_data_objects and fenladex_data_type_support come
        /// before fenladex_database_data_type because the underscore after "data" sorts before 'b'.
        /// The same rule puts fenladex_dataset_mappings and fenladex_dataset_rows before
        /// fenladex_datasets.
        /// </summary>
        public string fenladex_data_container
        {
            get { return GetTranslation("fenladex_data_container"); }
        }

        public string fenladex_data_objects
        {
            get { return GetTranslation("fenladex_data_objects"); }
        }

        public string fenladex_data_type_support
        {
            get { return GetTranslation("fenladex_data_type_support"); }
        }

        public string fenladex_database_data_type
        {
            get { return GetTranslation("fenladex_database_data_type"); }
        }

        public string fenladex_database_server
        {
            get { return GetTranslation("fenladex_database_server"); }
        }

        public string fenladex_database_views
        {
            get { return GetTranslation("fenladex_database_views"); }
        }

        public string fenladex_dataset_mappings
        {
            get { return GetTranslation("fenladex_dataset_mappings"); }
        }

        public string fenladex_dataset_rows
        {
            get { return GetTranslation("fenladex_dataset_rows"); }
        }

        public string fenladex_datasets
        {
            get { return GetTranslation("fenladex_datasets"); }
        }

        /// <summary>
        /// The four fenladex_datasource_not_set_on_... members differ only in their last word. The
        /// caller that raises the matching message has to read the right one, because the property
        /// gets nothing that could choose between them.
        /// </summary>
        public string fenladex_datasource_not_set_on_detailspanebase
        {
            get { return GetTranslation("fenladex_datasource_not_set_on_detailspanebase"); }
        }

        public string fenladex_datasource_not_set_on_listbase
        {
            get { return GetTranslation("fenladex_datasource_not_set_on_listbase"); }
        }

        public string fenladex_datasource_not_set_on_propertygridbase
        {
            get { return GetTranslation("fenladex_datasource_not_set_on_propertygridbase"); }
        }

        public string fenladex_datasource_not_set_on_summarybase
        {
            get { return GetTranslation("fenladex_datasource_not_set_on_summarybase"); }
        }

        /// <summary>
        /// fenladex_date_created starts a run of nine date keys that ends at
        /// fenladex_date_logical_view_last_got_created. The "last_got" members sort by the word
        /// after "got" (active, created, dropped, obsoleted, seeding).
        /// fenladex_date_last_load_start and fenladex_date_last_updated follow because "got" sorts
        /// before "load" and "updated".
        /// </summary>
        public string fenladex_date_created
        {
            get { return GetTranslation("fenladex_date_created"); }
        }

        public string fenladex_date_last_got_active
        {
            get { return GetTranslation("fenladex_date_last_got_active"); }
        }

        public string fenladex_date_last_got_created
        {
            get { return GetTranslation("fenladex_date_last_got_created"); }
        }

        public string fenladex_date_last_got_dropped
        {
            get { return GetTranslation("fenladex_date_last_got_dropped"); }
        }

        public string fenladex_date_last_got_obsoleted
        {
            get { return GetTranslation("fenladex_date_last_got_obsoleted"); }
        }

        public string fenladex_date_last_got_seeding
        {
            get { return GetTranslation("fenladex_date_last_got_seeding"); }
        }

        public string fenladex_date_last_load_start
        {
            get { return GetTranslation("fenladex_date_last_load_start"); }
        }

        public string fenladex_date_last_updated
        {
            get { return GetTranslation("fenladex_date_last_updated"); }
        }

        public string fenladex_date_logical_view_last_got_created
        {
            get { return GetTranslation("fenladex_date_logical_view_last_got_created"); }
        }

        /// <summary>
        /// The trailing _0 in fenladex_dddeventsource_traceinfo_0 is part of the key and is not an
        /// index. The property takes no parameter, so this member always looks up this one entry,
        /// and there is no way to ask for another number through it.
        /// </summary>
        public string fenladex_dddeventsource_traceinfo_0
        {
            get { return GetTranslation("fenladex_dddeventsource_traceinfo_0"); }
        }

        public string fenladex_debug_trace_form
        {
            get { return GetTranslation("fenladex_debug_trace_form"); }
        }

        public string fenladex_default
        {
            get { return GetTranslation("fenladex_default"); }
        }

        public string fenladex_default_file_log
        {
            get { return GetTranslation("fenladex_default_file_log"); }
        }

        public string fenladex_default_file_sql
        {
            get { return GetTranslation("fenladex_default_file_sql"); }
        }

        public string fenladex_default_value
        {
            get { return GetTranslation("fenladex_default_value"); }
        }

        public string fenladex_definition
        {
            get { return GetTranslation("fenladex_definition"); }
        }

        /// <summary>
        /// fenladex_delete_button, fenladex_delete_current_row_supertip, fenladex_delete_flag,
        /// fenladex_delete_is_not_allowed and fenladex_delete_label are five entries. Changing the
        /// text for the button does not change the label, and the reverse is also true.
        /// </summary>
        public string fenladex_delete_button
        {
            get { return GetTranslation("fenladex_delete_button"); }
        }

        public string fenladex_delete_current_row_supertip
        {
            get { return GetTranslation("fenladex_delete_current_row_supertip"); }
        }

        public string fenladex_delete_flag
        {
            get { return GetTranslation("fenladex_delete_flag"); }
        }

        public string fenladex_delete_is_not_allowed
        {
            get { return GetTranslation("fenladex_delete_is_not_allowed"); }
        }

        public string fenladex_delete_label
        {
            get { return GetTranslation("fenladex_delete_label"); }
        }

        public string fenladex_delimited_text
        {
            get { return GetTranslation("fenladex_delimited_text"); }
        }

        public string fenladex_demand_zero_faults_per_second
        {
            get { return GetTranslation("fenladex_demand_zero_faults_per_second"); }
        }

        public string fenladex_describe_form
        {
            get { return GetTranslation("fenladex_describe_form"); }
        }

        public string fenladex_describe_object
        {
            get { return GetTranslation("fenladex_describe_object"); }
        }

        public string fenladex_description
        {
            get { return GetTranslation("fenladex_description"); }
        }

        /// <summary>
        /// fenladex_details_edit_base_picklist_requires_value_field,
        /// fenladex_detailsbase_field_definitions_missing and
        /// fenladex_detailseditbase_field_definitions_missing differ by where an underscore falls.
        /// That also sets their order: "details_" sorts before "detailsb", which sorts before
        /// "detailse". Keep the spelling exactly when moving or renaming them.
        /// </summary>
        public string fenladex_details_edit_base_picklist_requires_value_field
        {
            get { return GetTranslation("fenladex_details_edit_base_picklist_requires_value_field"); }
        }

        public string fenladex_detailsbase_field_definitions_missing
        {
            get { return GetTranslation("fenladex_detailsbase_field_definitions_missing"); }
        }

        public string fenladex_detailseditbase_field_definitions_missing
        {
            get { return GetTranslation("fenladex_detailseditbase_field_definitions_missing"); }
        }

        public string fenladex_development
        {
            get { return GetTranslation("fenladex_development"); }
        }

        public string fenladex_diagnostics_ellipsis
        {
            get { return GetTranslation("fenladex_diagnostics_ellipsis"); }
        }

        public string fenladex_diagnostics_supertip
        {
            get { return GetTranslation("fenladex_diagnostics_supertip"); }
        }

        public string fenladex_different_values
        {
            get { return GetTranslation("fenladex_different_values"); }
        }

        public string fenladex_different_values_explanation
        {
            get { return GetTranslation("fenladex_different_values_explanation"); }
        }

        public string fenladex_disabled
        {
            get { return GetTranslation("fenladex_disabled"); }
        }

        public string fenladex_disconnected
        {
            get { return GetTranslation("fenladex_disconnected"); }
        }

        public string fenladex_display_layout
        {
            get { return GetTranslation("fenladex_display_layout"); }
        }

        /// <summary>
        /// Key names that mix letters and digits, such as fenladex_dml001_user_message, are fixed
        /// literals. Keep their digits, padding included, exactly as stored; the code does no
        /// formatting or trimming before it calls GetTranslation.
        /// </summary>
        public string fenladex_dml001_user_message
        {
            get { return GetTranslation("fenladex_dml001_user_message"); }
        }

        public string fenladex_domain
        {
            get { return GetTranslation("fenladex_domain"); }
        }

        public string fenladex_done_processing_dot
        {
            get { return GetTranslation("fenladex_done_processing_dot"); }
        }

        public string fenladex_draritix_data_loader
        {
            get { return GetTranslation("fenladex_draritix_data_loader"); }
        }

        public string fenladex_duration_ms
        {
            get { return GetTranslation("fenladex_duration_ms"); }
        }

        /// <summary>
        /// fenladex_edit, fenladex_edit_button, fenladex_edit_item, fenladex_edit_label and
        /// fenladex_edit_patch are five lookups. fenladex_open_edit_details_supertip and
        /// fenladex_tlw_edit_term sort elsewhere by their leading words, even though they share the
        /// word "edit".
        /// </summary>
        public string fenladex_edit
        {
            get { return GetTranslation("fenladex_edit"); }
        }

        public string fenladex_edit_button
        {
            get { return GetTranslation("fenladex_edit_button"); }
        }

        public string fenladex_edit_item
        {
            get { return GetTranslation("fenladex_edit_item"); }
        }

        public string fenladex_edit_label
        {
            get { return GetTranslation("fenladex_edit_label"); }
        }

        public string fenladex_edit_patch
        {
            get { return GetTranslation("fenladex_edit_patch"); }
        }

        public string fenladex_elements
        {
            get { return GetTranslation("fenladex_elements"); }
        }

        public string fenladex_ellipsis
        {
            get { return GetTranslation("fenladex_ellipsis"); }
        }

        public string fenladex_email
        {
            get { return GetTranslation("fenladex_email"); }
        }

        public string fenladex_email_address_for_registration
        {
            get { return GetTranslation("fenladex_email_address_for_registration"); }
        }

        public string fenladex_encrypt_password_with_device_key
        {
            get { return GetTranslation("fenladex_encrypt_password_with_device_key"); }
        }

        public string fenladex_end_user_device
        {
            get { return GetTranslation("fenladex_end_user_device"); }
        }

        public string fenladex_ensure_your_assistance
        {
            get { return GetTranslation("fenladex_ensure_your_assistance"); }
        }

        /// <summary>
        /// The four fenladex_entity_datasource_not_converted_... members differ only in their
        /// closing letters. Each must match its stored key exactly; a caller using the wrong one
        /// gets a different text, not an error.
        /// </summary>
        public string fenladex_entity_datasource_not_converted_to_collection_on_lb
        {
            get { return GetTranslation("fenladex_entity_datasource_not_converted_to_collection_on_lb"); }
        }

        public string fenladex_entity_datasource_not_converted_to_entity_on_db
        {
            get { return GetTranslation("fenladex_entity_datasource_not_converted_to_entity_on_db"); }
        }

        public string fenladex_entity_datasource_not_converted_to_entity_on_eb
        {
            get { return GetTranslation("fenladex_entity_datasource_not_converted_to_entity_on_eb"); }
        }

        public string fenladex_entity_datasource_not_converted_to_entity_on_sb
        {
            get { return GetTranslation("fenladex_entity_datasource_not_converted_to_entity_on_sb"); }
        }

        public string fenladex_entries
        {
            get { return GetTranslation("fenladex_entries"); }
        }

        public string fenladex_eol_business_phone
        {
            get { return GetTranslation("fenladex_eol_business_phone"); }
        }

        public string fenladex_eol_mobile
        {
            get { return GetTranslation("fenladex_eol_mobile"); }
        }

        public string fenladex_eol_website
        {
            get { return GetTranslation("fenladex_eol_website"); }
        }

        /// <summary>
        /// A long key like fenladex_error_window_details_error_message_copy_clipboard_template is
        /// handled exactly like a short one. The whole literal goes to GetTranslation, and whatever
        /// that call returns is passed on without any change.
        /// </summary>
        public string fenladex_error_window_details_error_message_copy_clipboard_template
        {
            get { return GetTranslation("fenladex_error_window_details_error_message_copy_clipboard_template"); }
        }

        public string fenladex_estimated_number_of_rows
        {
            get { return GetTranslation("fenladex_estimated_number_of_rows"); }
        }

        public string fenladex_estimated_size_characters
        {
            get { return GetTranslation("fenladex_estimated_size_characters"); }
        }

        public string fenladex_exact_online_rest_samples
        {
            get { return GetTranslation("fenladex_exact_online_rest_samples"); }
        }

        public string fenladex_executable
        {
            get { return GetTranslation("fenladex_executable"); }
        }

        public string fenladex_executable_files_filter
        {
            get { return GetTranslation("fenladex_executable_files_filter"); }
        }

        /// <summary>
        /// The fenladex_explain_tabs members here sit in sorted order. More
        /// fenladex_explain_tabs_... members (change_function, no_rights_par1, rights_supertip,
        /// tab) appear only in the unsorted tail near the end of the class. A search for this group
        /// has to cover both places.
        /// </summary>
        public string fenladex_explain_tabs
        {
            get { return GetTranslation("fenladex_explain_tabs"); }
        }

        public string fenladex_explain_tabs_count_par2
        {
            get { return GetTranslation("fenladex_explain_tabs_count_par2"); }
        }

        public string fenladex_explain_tabs_no_function
        {
            get { return GetTranslation("fenladex_explain_tabs_no_function"); }
        }

        public string fenladex_explain_tabs_supertip
        {
            get { return GetTranslation("fenladex_explain_tabs_supertip"); }
        }

        public string fenladex_explain_tabs_title_par1
        {
            get { return GetTranslation("fenladex_explain_tabs_title_par1"); }
        }

        /// <summary>
        /// fenladex_facebook and the later fenladex_linkedin, fenladex_twitter, fenladex_xing and
        /// fenladex_skype are plain keys like the rest. The getters only return stored text;
        /// nothing in this class opens a link or checks that a stored value is a valid address.
        /// </summary>
        public string fenladex_facebook
        {
            get { return GetTranslation("fenladex_facebook"); }
        }

        public string fenladex_field_is_required
        {
            get { return GetTranslation("fenladex_field_is_required"); }
        }

        public string fenladex_find_next_supertip
        {
            get { return GetTranslation("fenladex_find_next_supertip"); }
        }

        public string fenladex_find_previous
        {
            get { return GetTranslation("fenladex_find_previous"); }
        }

        public string fenladex_find_previous_supertip
        {
            get { return GetTranslation("fenladex_find_previous_supertip"); }
        }

        /// <summary>
        /// fenladex_forums_tip is stored apart from fenladex_forums, which sits at the very end of
        /// the class outside the sorted run. Editing the tip leaves that caption unchanged.
        /// </summary>
        public string fenladex_forums_tip
        {
            get { return GetTranslation("fenladex_forums_tip"); }
        }

        public string fenladex_free_system_page_table_entries
        {
            get { return GetTranslation("fenladex_free_system_page_table_entries"); }
        }

        /// <summary>
        /// fenladex_frequency_object, fenladex_frequency_performance_time and
        /// fenladex_frequency_system_100ns end in the same three ways as the fenladex_timestamp_...
        /// members further down. Even so, all six are distinct keys, and each needs its own stored
        /// text in every language.
        /// </summary>
        public string fenladex_frequency_object
        {
            get { return GetTranslation("fenladex_frequency_object"); }
        }

        public string fenladex_frequency_performance_time
        {
            get { return GetTranslation("fenladex_frequency_performance_time"); }
        }

        public string fenladex_frequency_system_100ns
        {
            get { return GetTranslation("fenladex_frequency_system_100ns"); }
        }

        public string fenladex_full_name
        {
            get { return GetTranslation("fenladex_full_name"); }
        }

        public string fenladex_functions_and_procedures
        {
            get { return GetTranslation("fenladex_functions_and_procedures"); }
        }

        public string fenladex_gct001_msg_par1
        {
            get { return GetTranslation("fenladex_gct001_msg_par1"); }
        }

        public string fenladex_get_assistance_now
        {
            get { return GetTranslation("fenladex_get_assistance_now"); }
        }

        public string fenladex_glossary_export_failed
        {
            get { return GetTranslation("fenladex_glossary_export_failed"); }
        }

        public string fenladex_handle
        {
            get { return GetTranslation("fenladex_handle"); }
        }

        /// <summary>
        /// fenladex_hide_empty_columns, fenladex_show_empty_columns and
        /// fenladex_querytool_hide_empty_columns_supertip are three entries. A caller that flips a
        /// caption between hide and show reads the two properties in turn; no single member returns
        /// both states.
        /// </summary>
        public string fenladex_hide_empty_columns
        {
            get { return GetTranslation("fenladex_hide_empty_columns"); }
        }

        public string fenladex_id_not_find_translations_selected_application_language
        {
            get { return GetTranslation("fenladex_id_not_find_translations_selected_application_language"); }
        }

        public string fenladex_invalid_user_name_password
        {
            get { return GetTranslation("fenladex_invalid_user_name_password"); }
        }

        /// <summary>
        /// Eight fenladex_io_... keys follow, each plain name paired with a _volume name. They sort
        /// so that every base name sits directly above its _volume partner, which makes a missing
        /// partner easy to spot.
        /// </summary>
        public string fenladex_io_other
        {
            get { return GetTranslation("fenladex_io_other"); }
        }

        public string fenladex_io_other_volume
        {
            get { return GetTranslation("fenladex_io_other_volume"); }
        }

        public string fenladex_io_reads
        {
            get { return GetTranslation("fenladex_io_reads"); }
        }

        public string fenladex_io_reads_volume
        {
            get { return GetTranslation("fenladex_io_reads_volume"); }
        }

        public string fenladex_io_total
        {
            get { return GetTranslation("fenladex_io_total"); }
        }

        public string fenladex_io_total_volume
        {
            get { return GetTranslation("fenladex_io_total_volume"); }
        }

        public string fenladex_io_writes
        {
            get { return GetTranslation("fenladex_io_writes"); }
        }

        public string fenladex_io_writes_volume
        {
            get { return GetTranslation("fenladex_io_writes_volume"); }
        }

        /// <summary>
        /// fenladex_is_logged_on only returns a stored text. Reading it does not query any logon
        /// state, and the getter reads nothing except its fixed key.
        /// </summary>
        public string fenladex_is_logged_on
        {
            get { return GetTranslation("fenladex_is_logged_on"); }
        }

        public string fenladex_kernel_time
        {
            get { return GetTranslation("fenladex_kernel_time"); }
        }

        /// <summary>
        /// fenladex_keychain_ellipsis and fenladex_keychain_supertip are two lookups. The order
        /// follows the letters 'e' and 's' after "keychain_", as everywhere in the sorted run.
        /// </summary>
        public string fenladex_keychain_ellipsis
        {
            get { return GetTranslation("fenladex_keychain_ellipsis"); }
        }

        public string fenladex_keychain_supertip
        {
            get { return GetTranslation("fenladex_keychain_supertip"); }
        }

        public string fenladex_ksh
        {
            get { return GetTranslation("fenladex_ksh"); }
        }

        /// <summary>
        /// fenladex_lic494_user_message belongs to the Windows Forms set, while
        /// fenladex_lic243_user_message and fenladex_lic243_hint are declared in the web set.
        /// Because every declaration builds the same class, a key that both front ends need can
        /// still have only one property of that name across them.
        /// </summary>
        public string fenladex_lic494_user_message
        {
            get { return GetTranslation("fenladex_lic494_user_message"); }
        }

        public string fenladex_linkedin
        {
            get { return GetTranslation("fenladex_linkedin"); }
        }

        /// <summary>
        /// fenladex_list_paste_skipped_par1 and fenladex_list_paste_supertip are in sorted order
        /// here. fenladex_list_paste_no_column, fenladex_list_paste_no_new_rows and
        /// fenladex_list_paste_read_only_par1 appear only in the tail, so the whole group is split
        /// in two.
        /// </summary>
        public string fenladex_list_paste_skipped_par1
        {
            get { return GetTranslation("fenladex_list_paste_skipped_par1"); }
        }

        public string fenladex_list_paste_supertip
        {
            get { return GetTranslation("fenladex_list_paste_supertip"); }
        }

        public string fenladex_loaded_rows_target_dot
        {
            get { return GetTranslation("fenladex_loaded_rows_target_dot"); }
        }

        public string fenladex_local_account
        {
            get { return GetTranslation("fenladex_local_account"); }
        }

        public string fenladex_locked_out
        {
            get { return GetTranslation("fenladex_locked_out"); }
        }

        public string fenladex_log_on_webiste_is_unreachable_currently_dot
        {
            get { return GetTranslation("fenladex_log_on_webiste_is_unreachable_currently_dot"); }
        }

        public string fenladex_log_with_file_pattern
        {
            get { return GetTranslation("fenladex_log_with_file_pattern"); }
        }

        public string fenladex_logon_id
        {
            get { return GetTranslation("fenladex_logon_id"); }
        }

        public string fenladex_logon_type
        {
            get { return GetTranslation("fenladex_logon_type"); }
        }

        public string fenladex_manually_typed_content_was_not_valid_patch_xml
        {
            get { return GetTranslation("fenladex_manually_typed_content_was_not_valid_patch_xml"); }
        }

        /// <summary>
        /// fenladex_max_working_set and fenladex_min_working_set sort by their first word.
        /// fenladex_peak_working_set and fenladex_working_set therefore land far from them, under
        /// "peak" and "working". All four are separate keys.
        /// </summary>
        public string fenladex_max_working_set
        {
            get { return GetTranslation("fenladex_max_working_set"); }
        }

        public string fenladex_maximum_number_rows
        {
            get { return GetTranslation("fenladex_maximum_number_rows"); }
        }

        public string fenladex_min_working_set
        {
            get { return GetTranslation("fenladex_min_working_set"); }
        }

        public string fenladex_new_supertip
        {
            get { return GetTranslation("fenladex_new_supertip"); }
        }

        public string fenladex_no_extension_files_found_selected_path_please_verify_par2
        {
            get { return GetTranslation("fenladex_no_extension_files_found_selected_path_please_verify_par2"); }
        }

        public string fenladex_no_patch_content_was_entered
        {
            get { return GetTranslation("fenladex_no_patch_content_was_entered"); }
        }

        public string fenladex_no_patch_target_was_selected
        {
            get { return GetTranslation("fenladex_no_patch_target_was_selected"); }
        }

        public string fenladex_no_privileges_summary
        {
            get { return GetTranslation("fenladex_no_privileges_summary"); }
        }

        public string fenladex_no_similar_objects
        {
            get { return GetTranslation("fenladex_no_similar_objects"); }
        }

        public string fenladex_numeric_updown_amount_tip
        {
            get { return GetTranslation("fenladex_numeric_updown_amount_tip"); }
        }

        public string fenladex_numeric_updown_integer_tip
        {
            get { return GetTranslation("fenladex_numeric_updown_integer_tip"); }
        }

        public string fenladex_numeric_updown_percentage_tip
        {
            get { return GetTranslation("fenladex_numeric_updown_percentage_tip"); }
        }

        /// <summary>
        /// fenladex_oap011_hint/msg, fenladex_oap012_hint/msg and fenladex_oap016_hint plus
        /// _user_message come in pairs. A caller that shows both the message and the hint reads
        /// both properties, because nothing here joins them. fenladex_oap014_user_message_par1 has
        /// no hint property at all.
        /// </summary>
        public string fenladex_oap011_hint
        {
            get { return GetTranslation("fenladex_oap011_hint"); }
        }

        public string fenladex_oap011_msg
        {
            get { return GetTranslation("fenladex_oap011_msg"); }
        }

        public string fenladex_oap012_hint
        {
            get { return GetTranslation("fenladex_oap012_hint"); }
        }

        public string fenladex_oap012_msg
        {
            get { return GetTranslation("fenladex_oap012_msg"); }
        }

        public string fenladex_oap014_user_message_par1
        {
            get { return GetTranslation("fenladex_oap014_user_message_par1"); }
        }

        public string fenladex_oap016_hint
        {
            get { return GetTranslation("fenladex_oap016_hint"); }
        }

        public string fenladex_oap016_user_message
        {
            get { return GetTranslation("fenladex_oap016_user_message"); }
        }

        /// <summary>
        /// The fenladex_oauth_... members take the word "oauth" into their keys, so
        /// fenladex_oauth_oap017_msg and a plain fenladex_oap017_msg would be different entries.
        /// Keep the full literal, prefix included, when changing any of them.
        /// </summary>
        public string fenladex_oauth_invalid_client_application_identification_message
        {
            get { return GetTranslation("fenladex_oauth_invalid_client_application_identification_message"); }
        }

        public string fenladex_oauth_invalid_client_application_identification_request
        {
            get { return GetTranslation("fenladex_oauth_invalid_client_application_identification_request"); }
        }

        public string fenladex_oauth_invalid_client_eol_hint2
        {
            get { return GetTranslation("fenladex_oauth_invalid_client_eol_hint2"); }
        }

        /// <summary>
        /// The oauth hint and msg pairs run from 017 to 029 in sorted order. The numbers missing
        /// from that range simply have no property here. Each pair still follows the same rule: two
        /// literals, two lookups.
        /// </summary>
        public string fenladex_oauth_oap017_hint
        {
            get { return GetTranslation("fenladex_oauth_oap017_hint"); }
        }

        public string fenladex_oauth_oap017_msg
        {
            get { return GetTranslation("fenladex_oauth_oap017_msg"); }
        }

        public string fenladex_oauth_oap018_hint
        {
            get { return GetTranslation("fenladex_oauth_oap018_hint"); }
        }

        public string fenladex_oauth_oap018_msg
        {
            get { return GetTranslation("fenladex_oauth_oap018_msg"); }
        }

        public string fenladex_oauth_oap019_hint
        {
            get { return GetTranslation("fenladex_oauth_oap019_hint"); }
        }

        public string fenladex_oauth_oap019_msg
        {
            get { return GetTranslation("fenladex_oauth_oap019_msg"); }
        }

        public string fenladex_oauth_oap020_hint
        {
            get { return GetTranslation("fenladex_oauth_oap020_hint"); }
        }

        public string fenladex_oauth_oap020_msg
        {
            get { return GetTranslation("fenladex_oauth_oap020_msg"); }
        }

        public string fenladex_oauth_oap022_hint
        {
            get { return GetTranslation("fenladex_oauth_oap022_hint"); }
        }

        public string fenladex_oauth_oap022_msg
        {
            get { return GetTranslation("fenladex_oauth_oap022_msg"); }
        }

        public string fenladex_oauth_oap023_hint
        {
            get { return GetTranslation("fenladex_oauth_oap023_hint"); }
        }

        public string fenladex_oauth_oap023_msg
        {
            get { return GetTranslation("fenladex_oauth_oap023_msg"); }
        }

        public string fenladex_oauth_oap024_hint
        {
            get { return GetTranslation("fenladex_oauth_oap024_hint"); }
        }

        public string fenladex_oauth_oap024_msg
        {
            get { return GetTranslation("fenladex_oauth_oap024_msg"); }
        }

        public string fenladex_oauth_oap025_hint
        {
            get { return GetTranslation("fenladex_oauth_oap025_hint"); }
        }

        public string fenladex_oauth_oap025_msg
        {
            get { return GetTranslation("fenladex_oauth_oap025_msg"); }
        }

        public string fenladex_oauth_oap029_hint
        {
            get { return GetTranslation("fenladex_oauth_oap029_hint"); }
        }

        public string fenladex_oauth_oap029_msg
        {
            get { return GetTranslation("fenladex_oauth_oap029_msg"); }
        }

        /// <summary>
        /// fenladex_objects_count_par1 and fenladex_objects_count_shown_par2 are two keys with
        /// different suffix numbers. The number is part of each key and is never computed, so both
        /// remain fixed strings.
        /// </summary>
        public string fenladex_objects_count_par1
        {
            get { return GetTranslation("fenladex_objects_count_par1"); }
        }

        public string fenladex_objects_count_shown_par2
        {
            get { return GetTranslation("fenladex_objects_count_shown_par2"); }
        }

        public string fenladex_objects_of_type_cannot_be_compared_par1
        {
            get { return GetTranslation("fenladex_objects_of_type_cannot_be_compared_par1"); }
        }

        public string fenladex_ole005_user_message_par2
        {
            get { return GetTranslation("fenladex_ole005_user_message_par2"); }
        }

        public string fenladex_ole006_user_message_par2
        {
            get { return GetTranslation("fenladex_ole006_user_message_par2"); }
        }

        public string fenladex_ole010_user_message
        {
            get { return GetTranslation("fenladex_ole010_user_message"); }
        }

        /// <summary>
        /// fenladex_online_assistance, fenladex_online_assistance_email_business_closed and
        /// fenladex_online_assistance_email_business_open are three stored texts. Choosing between
        /// "closed" and "open" is up to the caller; no clock or schedule is consulted here.
        /// </summary>
        public string fenladex_online_assistance
        {
            get { return GetTranslation("fenladex_online_assistance"); }
        }

        public string fenladex_online_assistance_email_business_closed
        {
            get { return GetTranslation("fenladex_online_assistance_email_business_closed"); }
        }

        public string fenladex_online_assistance_email_business_open
        {
            get { return GetTranslation("fenladex_online_assistance_email_business_open"); }
        }

        /// <summary>
        /// Seven fenladex_open_..._supertip members run from add_details to summary and are sorted
        /// by the word after "open". fenladex_open_table and fenladex_open_table_column follow
        /// because "summary" sorts before "table".
        /// </summary>
        public string fenladex_open_add_details_supertip
        {
            get { return GetTranslation("fenladex_open_add_details_supertip"); }
        }

        public string fenladex_open_audit_supertip
        {
            get { return GetTranslation("fenladex_open_audit_supertip"); }
        }

        public string fenladex_open_copy_details_supertip
        {
            get { return GetTranslation("fenladex_open_copy_details_supertip"); }
        }

        public string fenladex_open_edit_details_supertip
        {
            get { return GetTranslation("fenladex_open_edit_details_supertip"); }
        }

        public string fenladex_open_history_supertip
        {
            get { return GetTranslation("fenladex_open_history_supertip"); }
        }

        public string fenladex_open_reports_menu_supertip
        {
            get { return GetTranslation("fenladex_open_reports_menu_supertip"); }
        }

        public string fenladex_open_summary_supertip
        {
            get { return GetTranslation("fenladex_open_summary_supertip"); }
        }

        public string fenladex_open_table
        {
            get { return GetTranslation("fenladex_open_table"); }
        }

        public string fenladex_open_table_column
        {
            get { return GetTranslation("fenladex_open_table_column"); }
        }

        public string fenladex_open_web_supertip
        {
            get { return GetTranslation("fenladex_open_web_supertip"); }
        }

        public string fenladex_operation_loading_par1
        {
            get { return GetTranslation("fenladex_operation_loading_par1"); }
        }

        public string fenladex_original_text
        {
            get { return GetTranslation("fenladex_original_text"); }
        }

        public string fenladex_output_format
        {
            get { return GetTranslation("fenladex_output_format"); }
        }

        public string fenladex_overwrite_log_file
        {
            get { return GetTranslation("fenladex_overwrite_log_file"); }
        }

        public string fenladex_own_definitions_limits
        {
            get { return GetTranslation("fenladex_own_definitions_limits"); }
        }

        public string fenladex_packages
        {
            get { return GetTranslation("fenladex_packages"); }
        }

        /// <summary>
        /// fenladex_page_faults through fenladex_page_writes_per_second sort ahead of
        /// fenladex_pages_input_per_second and the other "pages" keys because the underscore after
        /// "page" comes before 's'. The eight members in this run are all distinct keys.
        /// </summary>
        public string fenladex_page_faults
        {
            get { return GetTranslation("fenladex_page_faults"); }
        }

        public string fenladex_page_faults_per_second
        {
            get { return GetTranslation("fenladex_page_faults_per_second"); }
        }

        public string fenladex_page_file_usage
        {
            get { return GetTranslation("fenladex_page_file_usage"); }
        }

        public string fenladex_page_reads_per_second
        {
            get { return GetTranslation("fenladex_page_reads_per_second"); }
        }

        public string fenladex_page_writes_per_second
        {
            get { return GetTranslation("fenladex_page_writes_per_second"); }
        }

        public string fenladex_pages_input_per_second
        {
            get { return GetTranslation("fenladex_pages_input_per_second"); }
        }

        public string fenladex_pages_output_per_second
        {
            get { return GetTranslation("fenladex_pages_output_per_second"); }
        }

        public string fenladex_pages_per_second
        {
            get { return GetTranslation("fenladex_pages_per_second"); }
        }

        public string fenladex_parameters_supported
        {
            get { return GetTranslation("fenladex_parameters_supported"); }
        }

        public string fenladex_parent_id
        {
            get { return GetTranslation("fenladex_parent_id"); }
        }

        /// <summary>
        /// fenladex_password_changeable, fenladex_password_expiry_date and
        /// fenladex_password_required only return stored captions. They hold no password data and
        /// read nothing apart from their keys.
        /// </summary>
        public string fenladex_password_changeable
        {
            get { return GetTranslation("fenladex_password_changeable"); }
        }

        public string fenladex_password_expiry_date
        {
            get { return GetTranslation("fenladex_password_expiry_date"); }
        }

        public string fenladex_password_required
        {
            get { return GetTranslation("fenladex_password_required"); }
        }

        public string fenladex_patch_file_format
        {
            get { return GetTranslation("fenladex_patch_file_format"); }
        }

        public string fenladex_peak_page_file_usage
        {
            get { return GetTranslation("fenladex_peak_page_file_usage"); }
        }

        public string fenladex_peak_virtual_memory
        {
            get { return GetTranslation("fenladex_peak_virtual_memory"); }
        }

        public string fenladex_peak_working_set
        {
            get { return GetTranslation("fenladex_peak_working_set"); }
        }

        public string fenladex_percent_committed_bytes_in_use
        {
            get { return GetTranslation("fenladex_percent_committed_bytes_in_use"); }
        }

        public string fenladex_percent_committed_bytes_in_use_base
        {
            get { return GetTranslation("fenladex_percent_committed_bytes_in_use_base"); }
        }

        /// <summary>
        /// The fenladex_personal_information_... members are separate from the shorter
        /// fenladex_receive_news and fenladex_receive_support_messages further down. Each of those
        /// two names appears twice, once with and once without the personal_information prefix, and
        /// the four lookups can return different texts.
        /// </summary>
        public string fenladex_personal_information
        {
            get { return GetTranslation("fenladex_personal_information"); }
        }

        public string fenladex_personal_information_addressing_you_correctly
        {
            get { return GetTranslation("fenladex_personal_information_addressing_you_correctly"); }
        }

        public string fenladex_personal_information_blog_desc
        {
            get { return GetTranslation("fenladex_personal_information_blog_desc"); }
        }

        public string fenladex_personal_information_business_phone_desc
        {
            get { return GetTranslation("fenladex_personal_information_business_phone_desc"); }
        }

        public string fenladex_personal_information_job_title_desc
        {
            get { return GetTranslation("fenladex_personal_information_job_title_desc"); }
        }

        public string fenladex_personal_information_mobile_desc
        {
            get { return GetTranslation("fenladex_personal_information_mobile_desc"); }
        }

        public string fenladex_personal_information_receive_news
        {
            get { return GetTranslation("fenladex_personal_information_receive_news"); }
        }

        public string fenladex_personal_information_receive_support_messages
        {
            get { return GetTranslation("fenladex_personal_information_receive_support_messages"); }
        }

        public string fenladex_personal_information_rss_desc
        {
            get { return GetTranslation("fenladex_personal_information_rss_desc"); }
        }

        public string fenladex_personal_information_skype_desc
        {
            get { return GetTranslation("fenladex_personal_information_skype_desc"); }
        }

        public string fenladex_personal_information_url_of_profile
        {
            get { return GetTranslation("fenladex_personal_information_url_of_profile"); }
        }

        public string fenladex_personal_information_website_desc
        {
            get { return GetTranslation("fenladex_personal_information_website_desc"); }
        }

        public string fenladex_pgn001_user_message
        {
            get { return GetTranslation("fenladex_pgn001_user_message"); }
        }

        /// <summary>
        /// The six fenladex_phone_... members are sorted by their last word, from extension to
        /// work. Adding a new phone kind means adding a property in the matching position, together
        /// with a stored entry under the same name.
        /// </summary>
        public string fenladex_phone_extension
        {
            get { return GetTranslation("fenladex_phone_extension"); }
        }

        public string fenladex_phone_fax
        {
            get { return GetTranslation("fenladex_phone_fax"); }
        }

        public string fenladex_phone_home
        {
            get { return GetTranslation("fenladex_phone_home"); }
        }

        public string fenladex_phone_mobile
        {
            get { return GetTranslation("fenladex_phone_mobile"); }
        }

        public string fenladex_phone_sip
        {
            get { return GetTranslation("fenladex_phone_sip"); }
        }

        public string fenladex_phone_work
        {
            get { return GetTranslation("fenladex_phone_work"); }
        }

        public string fenladex_picklist_must_be_present_control_is_picklist_par2
        {
            get { return GetTranslation("fenladex_picklist_must_be_present_control_is_picklist_par2"); }
        }

        public string fenladex_pin001_user_message
        {
            get { return GetTranslation("fenladex_pin001_user_message"); }
        }

        public string fenladex_please_provide_direcory_for_extension_par1
        {
            get { return GetTranslation("fenladex_please_provide_direcory_for_extension_par1"); }
        }

        public string fenladex_please_provide_url
        {
            get { return GetTranslation("fenladex_please_provide_url"); }
        }

        public string fenladex_please_try_again_later_dot
        {
            get { return GetTranslation("fenladex_please_try_again_later_dot"); }
        }

        /// <summary>
        /// Five fenladex_pool_... members are sorted so that "nonpaged" comes before "paged", and
        /// "allocations" before "bytes" before "resident_bytes" within each. Each is its own key.
        /// </summary>
        public string fenladex_pool_nonpaged_allocations
        {
            get { return GetTranslation("fenladex_pool_nonpaged_allocations"); }
        }

        public string fenladex_pool_nonpaged_bytes
        {
            get { return GetTranslation("fenladex_pool_nonpaged_bytes"); }
        }

        public string fenladex_pool_paged_allocations
        {
            get { return GetTranslation("fenladex_pool_paged_allocations"); }
        }

        public string fenladex_pool_paged_bytes
        {
            get { return GetTranslation("fenladex_pool_paged_bytes"); }
        }

        public string fenladex_pool_paged_resident_bytes
        {
            get { return GetTranslation("fenladex_pool_paged_resident_bytes"); }
        }

        public string fenladex_postgresql
        {
            get { return GetTranslation("fenladex_postgresql"); }
        }

        public string fenladex_preferred_support_engineer
        {
            get { return GetTranslation("fenladex_preferred_support_engineer"); }
        }

        public string fenladex_preferred_support_engineer_description
        {
            get { return GetTranslation("fenladex_preferred_support_engineer_description"); }
        }

        public string fenladex_priority
        {
            get { return GetTranslation("fenladex_priority"); }
        }

        public string fenladex_private_pages
        {
            get { return GetTranslation("fenladex_private_pages"); }
        }

        public string fenladex_processing_dot_par1
        {
            get { return GetTranslation("fenladex_processing_dot_par1"); }
        }

        public string fenladex_producer_runtime
        {
            get { return GetTranslation("fenladex_producer_runtime"); }
        }

        public string fenladex_product_forums
        {
            get { return GetTranslation("fenladex_product_forums"); }
        }

        public string fenladex_progress
        {
            get { return GetTranslation("fenladex_progress"); }
        }

        public string fenladex_psql_packages
        {
            get { return GetTranslation("fenladex_psql_packages"); }
        }

        /// <summary>
        /// fenladex_ptn_plural and fenladex_puser_plural are odd names kept as they stand. Their
        /// literals copy the names exactly, so any rename must touch the property, the literal and
        /// the stored key together.
        /// </summary>
        public string fenladex_ptn_plural
        {
            get { return GetTranslation("fenladex_ptn_plural"); }
        }

        public string fenladex_puser_plural
        {
            get { return GetTranslation("fenladex_puser_plural"); }
        }

        /// <summary>
        /// In the fenladex_qt_statement_exec_... group, fenladex_qt_statement_exec_success_par2 and
        /// fenladex_qt_statement_exec_success_par2b are two different keys; the extra 'b' makes a
        /// second entry. All fenladex_qt_statement_ keys sort before fenladex_qt_statements_
        /// because '_' comes before 's'.
        /// </summary>
        public string fenladex_qt_statement_exec_fail_par1
        {
            get { return GetTranslation("fenladex_qt_statement_exec_fail_par1"); }
        }

        public string fenladex_qt_statement_exec_fail_par2
        {
            get { return GetTranslation("fenladex_qt_statement_exec_fail_par2"); }
        }

        public string fenladex_qt_statement_exec_fail_par3
        {
            get { return GetTranslation("fenladex_qt_statement_exec_fail_par3"); }
        }

        public string fenladex_qt_statement_exec_success_par1
        {
            get { return GetTranslation("fenladex_qt_statement_exec_success_par1"); }
        }

        public string fenladex_qt_statement_exec_success_par2
        {
            get { return GetTranslation("fenladex_qt_statement_exec_success_par2"); }
        }

        public string fenladex_qt_statement_exec_success_par2b
        {
            get { return GetTranslation("fenladex_qt_statement_exec_success_par2b"); }
        }

        public string fenladex_qt_statement_exec_success_par3
        {
            get { return GetTranslation("fenladex_qt_statement_exec_success_par3"); }
        }

        public string fenladex_qt_statements_exec_fail_par3
        {
            get { return GetTranslation("fenladex_qt_statements_exec_fail_par3"); }
        }

        public string fenladex_qt_statements_exec_fail_par4
        {
            get { return GetTranslation("fenladex_qt_statements_exec_fail_par4"); }
        }

        public string fenladex_qt_statements_exec_success_par2
        {
            get { return GetTranslation("fenladex_qt_statements_exec_success_par2"); }
        }

        public string fenladex_qt_statements_exec_success_par3
        {
            get { return GetTranslation("fenladex_qt_statements_exec_success_par3"); }
        }

        /// <summary>
        /// fenladex_qtl056_user_message_par3 and the fenladex_qtl065_ pair sort after every
        /// fenladex_qt_statement... key because 'l' comes after '_'. Reading the message and the
        /// hint for one number still takes two calls.
        /// </summary>
        public string fenladex_qtl056_user_message_par3
        {
            get { return GetTranslation("fenladex_qtl056_user_message_par3"); }
        }

        public string fenladex_qtl065_hint_par1
        {
            get { return GetTranslation("fenladex_qtl065_hint_par1"); }
        }

        public string fenladex_qtl065_user_message_par1
        {
            get { return GetTranslation("fenladex_qtl065_user_message_par1"); }
        }

        /// <summary>
        /// fenladex_query_cannot_null_empty_provide_query and
        /// fenladex_query_tool_data_loader_supertip sort before the long fenladex_querytool_ run
        /// because the underscore after "query" comes before 't'. Keys spelled "query_tool" and
        /// "querytool" are therefore different and appear in different places.
        /// </summary>
        public string fenladex_query_cannot_null_empty_provide_query
        {
            get { return GetTranslation("fenladex_query_cannot_null_empty_provide_query"); }
        }

        public string fenladex_query_tool_data_loader_supertip
        {
            get { return GetTranslation("fenladex_query_tool_data_loader_supertip"); }
        }

        public string fenladex_querytool_active_sessions_supertip
        {
            get { return GetTranslation("fenladex_querytool_active_sessions_supertip"); }
        }

        public string fenladex_querytool_administration_supertip
        {
            get { return GetTranslation("fenladex_querytool_administration_supertip"); }
        }

        public string fenladex_querytool_connect_supertip
        {
            get { return GetTranslation("fenladex_querytool_connect_supertip"); }
        }

        public string fenladex_querytool_connection_supertip
        {
            get { return GetTranslation("fenladex_querytool_connection_supertip"); }
        }

        public string fenladex_querytool_copy_supertip
        {
            get { return GetTranslation("fenladex_querytool_copy_supertip"); }
        }

        public string fenladex_querytool_db_sessions_r_supertip
        {
            get { return GetTranslation("fenladex_querytool_db_sessions_r_supertip"); }
        }

        /// <summary>
        /// fenladex_querytool_dbms_clear_output and its _supertip partner are two entries, as are
        /// the other querytool supertip members. Renaming one of a pair does not affect the other.
        /// </summary>
        public string fenladex_querytool_dbms_clear_output
        {
            get { return GetTranslation("fenladex_querytool_dbms_clear_output"); }
        }

        public string fenladex_querytool_dbms_clear_output_supertip
        {
            get { return GetTranslation("fenladex_querytool_dbms_clear_output_supertip"); }
        }

        public string fenladex_querytool_dbms_copy_too_large_par1
        {
            get { return GetTranslation("fenladex_querytool_dbms_copy_too_large_par1"); }
        }

        public string fenladex_querytool_dbms_enable_supertip
        {
            get { return GetTranslation("fenladex_querytool_dbms_enable_supertip"); }
        }

        public string fenladex_querytool_dbms_line_count_par1
        {
            get { return GetTranslation("fenladex_querytool_dbms_line_count_par1"); }
        }

        public string fenladex_querytool_dbms_save_as_supertip
        {
            get { return GetTranslation("fenladex_querytool_dbms_save_as_supertip"); }
        }

        public string fenladex_querytool_describe_supertip
        {
            get { return GetTranslation("fenladex_querytool_describe_supertip"); }
        }

        public string fenladex_querytool_development_supertip
        {
            get { return GetTranslation("fenladex_querytool_development_supertip"); }
        }

        public string fenladex_querytool_do_you_want_to_open_a_script
        {
            get { return GetTranslation("fenladex_querytool_do_you_want_to_open_a_script"); }
        }

        public string fenladex_querytool_eol_samples_supertip
        {
            get { return GetTranslation("fenladex_querytool_eol_samples_supertip"); }
        }

        public string fenladex_querytool_estate_samples_supertip
        {
            get { return GetTranslation("fenladex_querytool_estate_samples_supertip"); }
        }

        /// <summary>
        /// fenladex_querytool_execute_all, fenladex_querytool_execute_all_supertip and
        /// fenladex_querytool_execute_supertip are three keys. The one without "all" sorts last
        /// because "all" comes before "supertip".
        /// </summary>
        public string fenladex_querytool_execute_all
        {
            get { return GetTranslation("fenladex_querytool_execute_all"); }
        }

        public string fenladex_querytool_execute_all_supertip
        {
            get { return GetTranslation("fenladex_querytool_execute_all_supertip"); }
        }

        public string fenladex_querytool_execute_supertip
        {
            get { return GetTranslation("fenladex_querytool_execute_supertip"); }
        }

        public string fenladex_querytool_explain_plan_supertip
        {
            get { return GetTranslation("fenladex_querytool_explain_plan_supertip"); }
        }

        public string fenladex_querytool_hide_empty_columns_supertip
        {
            get { return GetTranslation("fenladex_querytool_hide_empty_columns_supertip"); }
        }

        /// <summary>
        /// Several fenladex_querytool_..._samples_supertip members are scattered through this run
        /// because the word before "samples" sets their order. fenladex_querytool_samples_supertip
        /// itself sorts under "samples". Adding a new one means placing it by that middle word.
        /// </summary>
        public string fenladex_querytool_ibm_db2_udb_samples_supertip
        {
            get { return GetTranslation("fenladex_querytool_ibm_db2_udb_samples_supertip"); }
        }

        public string fenladex_querytool_layout_default_supertip
        {
            get { return GetTranslation("fenladex_querytool_layout_default_supertip"); }
        }

        public string fenladex_querytool_layout_load_supertip
        {
            get { return GetTranslation("fenladex_querytool_layout_load_supertip"); }
        }

        public string fenladex_querytool_layout_save_supertip
        {
            get { return GetTranslation("fenladex_querytool_layout_save_supertip"); }
        }

        public string fenladex_querytool_layout_supertip
        {
            get { return GetTranslation("fenladex_querytool_layout_supertip"); }
        }

        public string fenladex_querytool_my_sql_samples_supertip
        {
            get { return GetTranslation("fenladex_querytool_my_sql_samples_supertip"); }
        }

        /// <summary>
        /// fenladex_querytool_objects_adding_tree_wide,
        /// fenladex_querytool_objects_containers_added_par2,
        /// fenladex_querytool_objects_metadata_retrieved_par2 and
        /// fenladex_querytool_objects_showing_par1 each have their own literal. The suffix numbers
        /// differ and must stay exactly as stored.
        /// </summary>
        public string fenladex_querytool_objects_adding_tree_wide
        {
            get { return GetTranslation("fenladex_querytool_objects_adding_tree_wide"); }
        }

        public string fenladex_querytool_objects_containers_added_par2
        {
            get { return GetTranslation("fenladex_querytool_objects_containers_added_par2"); }
        }

        public string fenladex_querytool_objects_metadata_retrieved_par2
        {
            get { return GetTranslation("fenladex_querytool_objects_metadata_retrieved_par2"); }
        }

        public string fenladex_querytool_objects_showing_par1
        {
            get { return GetTranslation("fenladex_querytool_objects_showing_par1"); }
        }

        public string fenladex_querytool_odbc_samples_supertip
        {
            get { return GetTranslation("fenladex_querytool_odbc_samples_supertip"); }
        }

        public string fenladex_querytool_open_website_supertip
        {
            get { return GetTranslation("fenladex_querytool_open_website_supertip"); }
        }

        public string fenladex_querytool_oracle_samples_supertip
        {
            get { return GetTranslation("fenladex_querytool_oracle_samples_supertip"); }
        }

        public string fenladex_querytool_postgresql_samples_supertip
        {
            get { return GetTranslation("fenladex_querytool_postgresql_samples_supertip"); }
        }

        public string fenladex_querytool_progress_collect
        {
            get { return GetTranslation("fenladex_querytool_progress_collect"); }
        }

        /// <summary>
        /// Nineteen fenladex_querytool_progress_column_... members run from bytes_per_second to
        /// successful. Inside the run, "bytes_received" sorts before "bytes_received_per_second"
        /// because the shorter name is a prefix of the longer. A new column caption belongs
        /// wherever that comparison puts it.
        /// </summary>
        public string fenladex_querytool_progress_column_bytes_per_second
        {
            get { return GetTranslation("fenladex_querytool_progress_column_bytes_per_second"); }
        }

        public string fenladex_querytool_progress_column_bytes_received
        {
            get { return GetTranslation("fenladex_querytool_progress_column_bytes_received"); }
        }

        public string fenladex_querytool_progress_column_bytes_received_per_second
        {
            get { return GetTranslation("fenladex_querytool_progress_column_bytes_received_per_second"); }
        }

        public string fenladex_querytool_progress_column_bytes_sent
        {
            get { return GetTranslation("fenladex_querytool_progress_column_bytes_sent"); }
        }

        public string fenladex_querytool_progress_column_bytes_sent_per_second
        {
            get { return GetTranslation("fenladex_querytool_progress_column_bytes_sent_per_second"); }
        }

        public string fenladex_querytool_progress_column_bytes_total
        {
            get { return GetTranslation("fenladex_querytool_progress_column_bytes_total"); }
        }

        public string fenladex_querytool_progress_column_call
        {
            get { return GetTranslation("fenladex_querytool_progress_column_call"); }
        }

        public string fenladex_querytool_progress_column_calls
        {
            get { return GetTranslation("fenladex_querytool_progress_column_calls"); }
        }

        public string fenladex_querytool_progress_column_calls_failed
        {
            get { return GetTranslation("fenladex_querytool_progress_column_calls_failed"); }
        }

        public string fenladex_querytool_progress_column_calls_in_flight
        {
            get { return GetTranslation("fenladex_querytool_progress_column_calls_in_flight"); }
        }

        public string fenladex_querytool_progress_column_calls_per_second
        {
            get { return GetTranslation("fenladex_querytool_progress_column_calls_per_second"); }
        }

        public string fenladex_querytool_progress_column_data_container
        {
            get { return GetTranslation("fenladex_querytool_progress_column_data_container"); }
        }

        public string fenladex_querytool_progress_column_from_cache
        {
            get { return GetTranslation("fenladex_querytool_progress_column_from_cache"); }
        }

        public string fenladex_querytool_progress_column_number
        {
            get { return GetTranslation("fenladex_querytool_progress_column_number"); }
        }

        public string fenladex_querytool_progress_column_round_trips
        {
            get { return GetTranslation("fenladex_querytool_progress_column_round_trips"); }
        }

        public string fenladex_querytool_progress_column_rows
        {
            get { return GetTranslation("fenladex_querytool_progress_column_rows"); }
        }

        public string fenladex_querytool_progress_column_rows_per_second
        {
            get { return GetTranslation("fenladex_querytool_progress_column_rows_per_second"); }
        }

        public string fenladex_querytool_progress_column_sleep_ms
        {
            get { return GetTranslation("fenladex_querytool_progress_column_sleep_ms"); }
        }

        public string fenladex_querytool_progress_column_successful
        {
            get { return GetTranslation("fenladex_querytool_progress_column_successful"); }
        }

        /// <summary>
        /// fenladex_querytool_progress_fold_card and fenladex_querytool_progress_unfold_card are
        /// far apart because 'f' and 'u' sort apart. The two captions are read through different
        /// properties, and no single member switches between them.
        /// </summary>
        public string fenladex_querytool_progress_fold_card
        {
            get { return GetTranslation("fenladex_querytool_progress_fold_card"); }
        }

        public string fenladex_querytool_progress_limiter_per_partition
        {
            get { return GetTranslation("fenladex_querytool_progress_limiter_per_partition"); }
        }

        public string fenladex_querytool_progress_limiter_per_partition_par1
        {
            get { return GetTranslation("fenladex_querytool_progress_limiter_per_partition_par1"); }
        }

        public string fenladex_querytool_progress_merged_tip_par1
        {
            get { return GetTranslation("fenladex_querytool_progress_merged_tip_par1"); }
        }

        public string fenladex_querytool_progress_peek_column_par1
        {
            get { return GetTranslation("fenladex_querytool_progress_peek_column_par1"); }
        }

        public string fenladex_querytool_progress_search_supertip
        {
            get { return GetTranslation("fenladex_querytool_progress_search_supertip"); }
        }

        /// <summary>
        /// fenladex_querytool_progress_stop_after_prompt, _rows and _title sit here in sorted
        /// order. The similar fenladex_querytool_progress_freeze_at_... and
        /// fenladex_querytool_progress_state_... members appear only in the unsorted tail of the
        /// class.
        /// </summary>
        public string fenladex_querytool_progress_stop_after_prompt
        {
            get { return GetTranslation("fenladex_querytool_progress_stop_after_prompt"); }
        }

        public string fenladex_querytool_progress_stop_after_rows
        {
            get { return GetTranslation("fenladex_querytool_progress_stop_after_rows"); }
        }

        public string fenladex_querytool_progress_stop_after_title
        {
            get { return GetTranslation("fenladex_querytool_progress_stop_after_title"); }
        }

        public string fenladex_querytool_progress_unfold_card
        {
            get { return GetTranslation("fenladex_querytool_progress_unfold_card"); }
        }

        public string fenladex_querytool_recall_named_supertip
        {
            get { return GetTranslation("fenladex_querytool_recall_named_supertip"); }
        }

        public string fenladex_querytool_refresh_supertip
        {
            get { return GetTranslation("fenladex_querytool_refresh_supertip"); }
        }

        public string fenladex_querytool_samples_supertip
        {
            get { return GetTranslation("fenladex_querytool_samples_supertip"); }
        }

        public string fenladex_querytool_scripts_supertip
        {
            get { return GetTranslation("fenladex_querytool_scripts_supertip"); }
        }

        public string fenladex_querytool_search_dbms_output_supertip
        {
            get { return GetTranslation("fenladex_querytool_search_dbms_output_supertip"); }
        }

        public string fenladex_querytool_search_objects_supertip
        {
            get { return GetTranslation("fenladex_querytool_search_objects_supertip"); }
        }

        public string fenladex_querytool_search_results_as_shown
        {
            get { return GetTranslation("fenladex_querytool_search_results_as_shown"); }
        }

        public string fenladex_querytool_search_results_supertip
        {
            get { return GetTranslation("fenladex_querytool_search_results_supertip"); }
        }

        public string fenladex_querytool_search_trace_supertip
        {
            get { return GetTranslation("fenladex_querytool_search_trace_supertip"); }
        }

        public string fenladex_querytool_set_hint_title
        {
            get { return GetTranslation("fenladex_querytool_set_hint_title"); }
        }

        public string fenladex_querytool_space_usage_supertip
        {
            get { return GetTranslation("fenladex_querytool_space_usage_supertip"); }
        }

        public string fenladex_querytool_sql_area_supertip
        {
            get { return GetTranslation("fenladex_querytool_sql_area_supertip"); }
        }

        public string fenladex_querytool_sql_server_samples_supertip
        {
            get { return GetTranslation("fenladex_querytool_sql_server_samples_supertip"); }
        }

        public string fenladex_querytool_studio_samples_supertip
        {
            get { return GetTranslation("fenladex_querytool_studio_samples_supertip"); }
        }

        public string fenladex_querytool_teradata_samples_supertip
        {
            get { return GetTranslation("fenladex_querytool_teradata_samples_supertip"); }
        }

        public string fenladex_querytool_views_supertip
        {
            get { return GetTranslation("fenladex_querytool_views_supertip"); }
        }

        public string fenladex_querytool_vision_samples_supertip
        {
            get { return GetTranslation("fenladex_querytool_vision_samples_supertip"); }
        }

        public string fenladex_receive_news
        {
            get { return GetTranslation("fenladex_receive_news"); }
        }

        public string fenladex_receive_support_messages
        {
            get { return GetTranslation("fenladex_receive_support_messages"); }
        }

        /// <summary>
        /// fenladex_received_row_dot_par1 and fenladex_received_row_sec_dot_par2 are separate keys.
        /// The second is not built from the first, and each getter passes its own full literal.
        /// </summary>
        public string fenladex_received_row_dot_par1
        {
            get { return GetTranslation("fenladex_received_row_dot_par1"); }
        }

        public string fenladex_received_row_sec_dot_par2
        {
            get { return GetTranslation("fenladex_received_row_sec_dot_par2"); }
        }

        public string fenladex_refresh_supertip
        {
            get { return GetTranslation("fenladex_refresh_supertip"); }
        }

        /// <summary>
        /// fenladex_register and the fenladex_register_..._license members each come with a
        /// _description partner. Showing a license option with its explanation takes two property
        /// reads.
        /// </summary>
        public string fenladex_register
        {
            get { return GetTranslation("fenladex_register"); }
        }

        public string fenladex_register_free_license
        {
            get { return GetTranslation("fenladex_register_free_license"); }
        }

        public string fenladex_register_free_license_description
        {
            get { return GetTranslation("fenladex_register_free_license_description"); }
        }

        public string fenladex_register_product
        {
            get { return GetTranslation("fenladex_register_product"); }
        }

        public string fenladex_register_public_data_license
        {
            get { return GetTranslation("fenladex_register_public_data_license"); }
        }

        public string fenladex_register_public_data_license_description
        {
            get { return GetTranslation("fenladex_register_public_data_license_description"); }
        }

        public string fenladex_register_trial_license
        {
            get { return GetTranslation("fenladex_register_trial_license"); }
        }

        public string fenladex_register_trial_license_description
        {
            get { return GetTranslation("fenladex_register_trial_license_description"); }
        }

        /// <summary>
        /// fenladex_release_notes_ellipsis and fenladex_release_notes_supertip sit here, while
        /// plain fenladex_release_notes appears only near the end of the class. All three are
        /// separate keys, and a rename of one leaves the others as they are.
        /// </summary>
        public string fenladex_release_notes_ellipsis
        {
            get { return GetTranslation("fenladex_release_notes_ellipsis"); }
        }

        public string fenladex_release_notes_supertip
        {
            get { return GetTranslation("fenladex_release_notes_supertip"); }
        }

        public string fenladex_remote_correlation_ids
        {
            get { return GetTranslation("fenladex_remote_correlation_ids"); }
        }

        public string fenladex_replacement
        {
            get { return GetTranslation("fenladex_replacement"); }
        }

        public string fenladex_request_support_tip
        {
            get { return GetTranslation("fenladex_request_support_tip"); }
        }

        public string fenladex_required
        {
            get { return GetTranslation("fenladex_required"); }
        }

        public string fenladex_required_specify_application_language
        {
            get { return GetTranslation("fenladex_required_specify_application_language"); }
        }

        public string fenladex_row_read_only_supertip
        {
            get { return GetTranslation("fenladex_row_read_only_supertip"); }
        }

        public string fenladex_rss
        {
            get { return GetTranslation("fenladex_rss"); }
        }

        /// <summary>
        /// fenladex_rtl003_user_message, the fenladex_rtl004_ pair and the fenladex_rvl00x_ members
        /// come in order by letters first and digits second, as everywhere in the sorted run. Their
        /// digits must be kept exactly as stored.
        /// </summary>
        public string fenladex_rtl003_user_message
        {
            get { return GetTranslation("fenladex_rtl003_user_message"); }
        }

        public string fenladex_rtl004_hint
        {
            get { return GetTranslation("fenladex_rtl004_hint"); }
        }

        public string fenladex_rtl004_msg
        {
            get { return GetTranslation("fenladex_rtl004_msg"); }
        }

        public string fenladex_run_interactive
        {
            get { return GetTranslation("fenladex_run_interactive"); }
        }

        public string fenladex_rvl003_user_message_par2
        {
            get { return GetTranslation("fenladex_rvl003_user_message_par2"); }
        }

        public string fenladex_rvl004_user_message_par1
        {
            get { return GetTranslation("fenladex_rvl004_user_message_par1"); }
        }

        public string fenladex_schema
        {
            get { return GetTranslation("fenladex_schema"); }
        }

        public string fenladex_script_took_par1
        {
            get { return GetTranslation("fenladex_script_took_par1"); }
        }

        public string fenladex_scripts
        {
            get { return GetTranslation("fenladex_scripts"); }
        }

        public string fenladex_search_clear_supertip
        {
            get { return GetTranslation("fenladex_search_clear_supertip"); }
        }

        public string fenladex_search_ignores_case
        {
            get { return GetTranslation("fenladex_search_ignores_case"); }
        }

        public string fenladex_security_identifier
        {
            get { return GetTranslation("fenladex_security_identifier"); }
        }

        public string fenladex_seeding_approach_used_code
        {
            get { return GetTranslation("fenladex_seeding_approach_used_code"); }
        }

        public string fenladex_select_clause_must_be_provided_query_metadata
        {
            get { return GetTranslation("fenladex_select_clause_must_be_provided_query_metadata"); }
        }

        /// <summary>
        /// fenladex_select_... members sort before fenladex_selected_... and fenladex_selective_...
        /// because the underscore after "select" comes before 'e'.
        /// fenladex_selected_applicationcode_empty runs "applicationcode" together while others use
        /// underscores, so copy the literal exactly rather than retyping it.
        /// </summary>
        public string fenladex_select_mapping
        {
            get { return GetTranslation("fenladex_select_mapping"); }
        }

        public string fenladex_select_source
        {
            get { return GetTranslation("fenladex_select_source"); }
        }

        public string fenladex_select_table_message
        {
            get { return GetTranslation("fenladex_select_table_message"); }
        }

        public string fenladex_select_target
        {
            get { return GetTranslation("fenladex_select_target"); }
        }

        public string fenladex_select_valid_application_code_hints
        {
            get { return GetTranslation("fenladex_select_valid_application_code_hints"); }
        }

        public string fenladex_select_valid_language_code_translation_hints
        {
            get { return GetTranslation("fenladex_select_valid_language_code_translation_hints"); }
        }

        public string fenladex_selected_applicationcode_empty
        {
            get { return GetTranslation("fenladex_selected_applicationcode_empty"); }
        }

        public string fenladex_selected_language_code_empty
        {
            get { return GetTranslation("fenladex_selected_language_code_empty"); }
        }

        public string fenladex_selective_copy_ellipsis
        {
            get { return GetTranslation("fenladex_selective_copy_ellipsis"); }
        }

        public string fenladex_send_to_draritix
        {
            get { return GetTranslation("fenladex_send_to_draritix"); }
        }

        public string fenladex_server_license
        {
            get { return GetTranslation("fenladex_server_license"); }
        }

        public string fenladex_server_license_supertip
        {
            get { return GetTranslation("fenladex_server_license_supertip"); }
        }

        public string fenladex_show_empty_columns
        {
            get { return GetTranslation("fenladex_show_empty_columns"); }
        }

        public string fenladex_show_only_matches
        {
            get { return GetTranslation("fenladex_show_only_matches"); }
        }

        public string fenladex_show_only_matches_supertip
        {
            get { return GetTranslation("fenladex_show_only_matches_supertip"); }
        }

        public string fenladex_similar
        {
            get { return GetTranslation("fenladex_similar"); }
        }

        public string fenladex_skype
        {
            get { return GetTranslation("fenladex_skype"); }
        }

        /// <summary>
        /// fenladex_source_application_language, fenladex_source_directory and their _tooltip
        /// partners sit here. The matching fenladex_target_directory pair sorts under "target", and
        /// fenladex_tlw_source_language is a different key again.
        /// </summary>
        public string fenladex_source_application_language
        {
            get { return GetTranslation("fenladex_source_application_language"); }
        }

        public string fenladex_source_application_language_tooltip
        {
            get { return GetTranslation("fenladex_source_application_language_tooltip"); }
        }

        public string fenladex_source_directory
        {
            get { return GetTranslation("fenladex_source_directory"); }
        }

        public string fenladex_source_directory_tooltip
        {
            get { return GetTranslation("fenladex_source_directory_tooltip"); }
        }

        public string fenladex_sql_file
        {
            get { return GetTranslation("fenladex_sql_file"); }
        }

        public string fenladex_sql_script_does_not_exist_par2
        {
            get { return GetTranslation("fenladex_sql_script_does_not_exist_par2"); }
        }

        public string fenladex_start_time
        {
            get { return GetTranslation("fenladex_start_time"); }
        }

        public string fenladex_starting_dot
        {
            get { return GetTranslation("fenladex_starting_dot"); }
        }

        public string fenladex_starts_with
        {
            get { return GetTranslation("fenladex_starts_with"); }
        }

        /// <summary>
        /// The seven fenladex_stay_informed_... members are sorted by their last word, so "female"
        /// lands between "at_most_one" and "first_name". Each is a lookup of its own.
        /// </summary>
        public string fenladex_stay_informed_at_most_one
        {
            get { return GetTranslation("fenladex_stay_informed_at_most_one"); }
        }

        public string fenladex_stay_informed_female
        {
            get { return GetTranslation("fenladex_stay_informed_female"); }
        }

        public string fenladex_stay_informed_first_name
        {
            get { return GetTranslation("fenladex_stay_informed_first_name"); }
        }

        public string fenladex_stay_informed_gender
        {
            get { return GetTranslation("fenladex_stay_informed_gender"); }
        }

        public string fenladex_stay_informed_last_name
        {
            get { return GetTranslation("fenladex_stay_informed_last_name"); }
        }

        public string fenladex_stay_informed_male
        {
            get { return GetTranslation("fenladex_stay_informed_male"); }
        }

        public string fenladex_stay_informed_unspecified
        {
            get { return GetTranslation("fenladex_stay_informed_unspecified"); }
        }

        public string fenladex_studio_icon
        {
            get { return GetTranslation("fenladex_studio_icon"); }
        }

        public string fenladex_studio_supertip
        {
            get { return GetTranslation("fenladex_studio_supertip"); }
        }

        public string fenladex_suppress_pk_error_messages_question
        {
            get { return GetTranslation("fenladex_suppress_pk_error_messages_question"); }
        }

        public string fenladex_system_cache_resident_bytes
        {
            get { return GetTranslation("fenladex_system_cache_resident_bytes"); }
        }

        public string fenladex_system_code_resident_bytes
        {
            get { return GetTranslation("fenladex_system_code_resident_bytes"); }
        }

        public string fenladex_system_code_total_bytes
        {
            get { return GetTranslation("fenladex_system_code_total_bytes"); }
        }

        public string fenladex_system_driver_resident_bytes
        {
            get { return GetTranslation("fenladex_system_driver_resident_bytes"); }
        }

        public string fenladex_system_driver_total_bytes
        {
            get { return GetTranslation("fenladex_system_driver_total_bytes"); }
        }

        /// <summary>
        /// The seven fenladex_tab_why_... members are separate keys, some ending in _par1 and some
        /// not. A caller picks the one that fits the reason it needs to show; nothing here decides
        /// that reason.
        /// </summary>
        public string fenladex_tab_why_condition
        {
            get { return GetTranslation("fenladex_tab_why_condition"); }
        }

        public string fenladex_tab_why_edit_control_par1
        {
            get { return GetTranslation("fenladex_tab_why_edit_control_par1"); }
        }

        public string fenladex_tab_why_error_par1
        {
            get { return GetTranslation("fenladex_tab_why_error_par1"); }
        }

        public string fenladex_tab_why_key_empty_par1
        {
            get { return GetTranslation("fenladex_tab_why_key_empty_par1"); }
        }

        public string fenladex_tab_why_no_changes
        {
            get { return GetTranslation("fenladex_tab_why_no_changes"); }
        }

        public string fenladex_tab_why_no_function
        {
            get { return GetTranslation("fenladex_tab_why_no_function"); }
        }

        public string fenladex_tab_why_no_row
        {
            get { return GetTranslation("fenladex_tab_why_no_row"); }
        }

        public string fenladex_target_directory
        {
            get { return GetTranslation("fenladex_target_directory"); }
        }

        public string fenladex_target_directory_tooltip
        {
            get { return GetTranslation("fenladex_target_directory_tooltip"); }
        }

        public string fenladex_threads
        {
            get { return GetTranslation("fenladex_threads"); }
        }

        /// <summary>
        /// fenladex_timestamp_object, fenladex_timestamp_performance_time and
        /// fenladex_timestamp_system_100ns use the same three endings as the fenladex_frequency_...
        /// members. All six still need their own stored entries.
        /// </summary>
        public string fenladex_timestamp_object
        {
            get { return GetTranslation("fenladex_timestamp_object"); }
        }

        public string fenladex_timestamp_performance_time
        {
            get { return GetTranslation("fenladex_timestamp_performance_time"); }
        }

        public string fenladex_timestamp_system_100ns
        {
            get { return GetTranslation("fenladex_timestamp_system_100ns"); }
        }

        /// <summary>
        /// fenladex_tlw_accept_proposal starts the largest run in the class, the fenladex_tlw_
        /// keys. It follows the same sort rule down to fenladex_tlw_warnings_par1, so a new
        /// fenladex_tlw_ key is placed by comparing character by character within that run.
        /// </summary>
        public string fenladex_tlw_accept_proposal
        {
            get { return GetTranslation("fenladex_tlw_accept_proposal"); }
        }

        public string fenladex_tlw_accept_proposal_tip
        {
            get { return GetTranslation("fenladex_tlw_accept_proposal_tip"); }
        }

        public string fenladex_tlw_add_term_tip
        {
            get { return GetTranslation("fenladex_tlw_add_term_tip"); }
        }

        public string fenladex_tlw_add_to_glossary
        {
            get { return GetTranslation("fenladex_tlw_add_to_glossary"); }
        }

        public string fenladex_tlw_application
        {
            get { return GetTranslation("fenladex_tlw_application"); }
        }

        public string fenladex_tlw_apply
        {
            get { return GetTranslation("fenladex_tlw_apply"); }
        }

        public string fenladex_tlw_card_independent
        {
            get { return GetTranslation("fenladex_tlw_card_independent"); }
        }

        public string fenladex_tlw_card_translate_par1
        {
            get { return GetTranslation("fenladex_tlw_card_translate_par1"); }
        }

        public string fenladex_tlw_changed_since
        {
            get { return GetTranslation("fenladex_tlw_changed_since"); }
        }

        public string fenladex_tlw_changed_since_tip
        {
            get { return GetTranslation("fenladex_tlw_changed_since_tip"); }
        }

        /// <summary>
        /// fenladex_tlw_check_q01 sorts before fenladex_tlw_check_quality because 'u' follows '0'
        /// in the comparison. fenladex_tlw_check_quality_all_tip is a third separate key.
        /// </summary>
        public string fenladex_tlw_check_q01
        {
            get { return GetTranslation("fenladex_tlw_check_q01"); }
        }

        public string fenladex_tlw_check_quality
        {
            get { return GetTranslation("fenladex_tlw_check_quality"); }
        }

        public string fenladex_tlw_check_quality_all_tip
        {
            get { return GetTranslation("fenladex_tlw_check_quality_all_tip"); }
        }

        /// <summary>
        /// fenladex_tlw_clear and the four fenladex_tlw_clear_... members are five entries.
        /// fenladex_clear and fenladex_search_clear_supertip elsewhere are different keys again, so
        /// changing one clear caption leaves the rest unchanged.
        /// </summary>
        public string fenladex_tlw_clear
        {
            get { return GetTranslation("fenladex_tlw_clear"); }
        }

        public string fenladex_tlw_clear_asks_on_leave
        {
            get { return GetTranslation("fenladex_tlw_clear_asks_on_leave"); }
        }

        public string fenladex_tlw_clear_empties_target
        {
            get { return GetTranslation("fenladex_tlw_clear_empties_target"); }
        }

        public string fenladex_tlw_clear_proposal_back
        {
            get { return GetTranslation("fenladex_tlw_clear_proposal_back"); }
        }

        public string fenladex_tlw_clear_question_par1
        {
            get { return GetTranslation("fenladex_tlw_clear_question_par1"); }
        }

        /// <summary>
        /// The fenladex_tlw_column_... members sort by the word after "column".
        /// fenladex_tlw_column_updated_by comes before fenladex_tlw_column_updated_utc because 'b'
        /// precedes 'u'.
        /// </summary>
        public string fenladex_tlw_column_machine
        {
            get { return GetTranslation("fenladex_tlw_column_machine"); }
        }

        public string fenladex_tlw_column_source_par1
        {
            get { return GetTranslation("fenladex_tlw_column_source_par1"); }
        }

        public string fenladex_tlw_column_target_par1
        {
            get { return GetTranslation("fenladex_tlw_column_target_par1"); }
        }

        public string fenladex_tlw_column_updated_by
        {
            get { return GetTranslation("fenladex_tlw_column_updated_by"); }
        }

        public string fenladex_tlw_column_updated_utc
        {
            get { return GetTranslation("fenladex_tlw_column_updated_utc"); }
        }

        public string fenladex_tlw_copy_source
        {
            get { return GetTranslation("fenladex_tlw_copy_source"); }
        }

        public string fenladex_tlw_copy_source_tip
        {
            get { return GetTranslation("fenladex_tlw_copy_source_tip"); }
        }

        public string fenladex_tlw_counts_application_par5
        {
            get { return GetTranslation("fenladex_tlw_counts_application_par5"); }
        }

        public string fenladex_tlw_counts_filter_par1
        {
            get { return GetTranslation("fenladex_tlw_counts_filter_par1"); }
        }

        public string fenladex_tlw_edit_all_par1
        {
            get { return GetTranslation("fenladex_tlw_edit_all_par1"); }
        }

        public string fenladex_tlw_edit_term
        {
            get { return GetTranslation("fenladex_tlw_edit_term"); }
        }

        public string fenladex_tlw_edit_term_par1
        {
            get { return GetTranslation("fenladex_tlw_edit_term_par1"); }
        }

        public string fenladex_tlw_enter_next_row
        {
            get { return GetTranslation("fenladex_tlw_enter_next_row"); }
        }

        public string fenladex_tlw_errors_par1
        {
            get { return GetTranslation("fenladex_tlw_errors_par1"); }
        }

        public string fenladex_tlw_glossary_terms_par1
        {
            get { return GetTranslation("fenladex_tlw_glossary_terms_par1"); }
        }

        public string fenladex_tlw_hide_independent_tip
        {
            get { return GetTranslation("fenladex_tlw_hide_independent_tip"); }
        }

        public string fenladex_tlw_hide_language_independent
        {
            get { return GetTranslation("fenladex_tlw_hide_language_independent"); }
        }

        public string fenladex_tlw_in_column
        {
            get { return GetTranslation("fenladex_tlw_in_column"); }
        }

        public string fenladex_tlw_key_counts
        {
            get { return GetTranslation("fenladex_tlw_key_counts"); }
        }

        public string fenladex_tlw_key_filters
        {
            get { return GetTranslation("fenladex_tlw_key_filters"); }
        }

        public string fenladex_tlw_keys_with_term
        {
            get { return GetTranslation("fenladex_tlw_keys_with_term"); }
        }

        /// <summary>
        /// fenladex_tlw_length, fenladex_tlw_length_par2, fenladex_tlw_length_through and
        /// fenladex_tlw_length_tip are four keys. The plain name sorts first because it is a prefix
        /// of the other three.
        /// </summary>
        public string fenladex_tlw_length
        {
            get { return GetTranslation("fenladex_tlw_length"); }
        }

        public string fenladex_tlw_length_par2
        {
            get { return GetTranslation("fenladex_tlw_length_par2"); }
        }

        public string fenladex_tlw_length_through
        {
            get { return GetTranslation("fenladex_tlw_length_through"); }
        }

        public string fenladex_tlw_length_tip
        {
            get { return GetTranslation("fenladex_tlw_length_tip"); }
        }

        public string fenladex_tlw_loaded_par2
        {
            get { return GetTranslation("fenladex_tlw_loaded_par2"); }
        }

        public string fenladex_tlw_loaded_rows
        {
            get { return GetTranslation("fenladex_tlw_loaded_rows"); }
        }

        public string fenladex_tlw_machine_caption_par1
        {
            get { return GetTranslation("fenladex_tlw_machine_caption_par1"); }
        }

        public string fenladex_tlw_machine_key
        {
            get { return GetTranslation("fenladex_tlw_machine_key"); }
        }

        public string fenladex_tlw_machine_translation
        {
            get { return GetTranslation("fenladex_tlw_machine_translation"); }
        }

        public string fenladex_tlw_machine_translations
        {
            get { return GetTranslation("fenladex_tlw_machine_translations"); }
        }

        /// <summary>
        /// fenladex_tlw_no_... members sort before fenladex_tlw_none, which sorts before
        /// fenladex_tlw_not_saved_par1 and fenladex_tlw_nothing_to_revert. In the last pair, the
        /// underscore after "not" sorts ahead of 'h'.
        /// </summary>
        public string fenladex_tlw_no_active_row
        {
            get { return GetTranslation("fenladex_tlw_no_active_row"); }
        }

        public string fenladex_tlw_no_change_right
        {
            get { return GetTranslation("fenladex_tlw_no_change_right"); }
        }

        public string fenladex_tlw_no_machine_text
        {
            get { return GetTranslation("fenladex_tlw_no_machine_text"); }
        }

        public string fenladex_tlw_no_target_text
        {
            get { return GetTranslation("fenladex_tlw_no_target_text"); }
        }

        public string fenladex_tlw_no_term_here
        {
            get { return GetTranslation("fenladex_tlw_no_term_here"); }
        }

        public string fenladex_tlw_none
        {
            get { return GetTranslation("fenladex_tlw_none"); }
        }

        public string fenladex_tlw_not_saved_par1
        {
            get { return GetTranslation("fenladex_tlw_not_saved_par1"); }
        }

        public string fenladex_tlw_nothing_to_revert
        {
            get { return GetTranslation("fenladex_tlw_nothing_to_revert"); }
        }

        /// <summary>
        /// fenladex_tlw_one_error and fenladex_tlw_one_warning are separate from
        /// fenladex_tlw_errors_par1 and fenladex_tlw_warnings_par1. A caller reads the "one" form
        /// or the counted form depending on its count, because no member here picks by number.
        /// </summary>
        public string fenladex_tlw_one_error
        {
            get { return GetTranslation("fenladex_tlw_one_error"); }
        }

        public string fenladex_tlw_one_warning
        {
            get { return GetTranslation("fenladex_tlw_one_warning"); }
        }

        public string fenladex_tlw_open_all_par1
        {
            get { return GetTranslation("fenladex_tlw_open_all_par1"); }
        }

        public string fenladex_tlw_open_machine_text
        {
            get { return GetTranslation("fenladex_tlw_open_machine_text"); }
        }

        public string fenladex_tlw_open_source_text
        {
            get { return GetTranslation("fenladex_tlw_open_source_text"); }
        }

        public string fenladex_tlw_open_target_text
        {
            get { return GetTranslation("fenladex_tlw_open_target_text"); }
        }

        public string fenladex_tlw_open_term
        {
            get { return GetTranslation("fenladex_tlw_open_term"); }
        }

        public string fenladex_tlw_open_term_par1
        {
            get { return GetTranslation("fenladex_tlw_open_term_par1"); }
        }

        public string fenladex_tlw_origin_par1
        {
            get { return GetTranslation("fenladex_tlw_origin_par1"); }
        }

        public string fenladex_tlw_origin_updated_par2
        {
            get { return GetTranslation("fenladex_tlw_origin_updated_par2"); }
        }

        public string fenladex_tlw_pane_source_par1
        {
            get { return GetTranslation("fenladex_tlw_pane_source_par1"); }
        }

        public string fenladex_tlw_pane_target_par1
        {
            get { return GetTranslation("fenladex_tlw_pane_target_par1"); }
        }

        public string fenladex_tlw_placeholders_same_set
        {
            get { return GetTranslation("fenladex_tlw_placeholders_same_set"); }
        }

        /// <summary>
        /// fenladex_tlw_preparation, its _failed and _step forms, fenladex_tlw_prepared_percent and
        /// the six fenladex_tlw_preparing_... members sort as "prepara" &lt; "prepare" &lt;
        /// "prepari". Each is its own entry.
        /// </summary>
        public string fenladex_tlw_preparation
        {
            get { return GetTranslation("fenladex_tlw_preparation"); }
        }

        public string fenladex_tlw_preparation_failed
        {
            get { return GetTranslation("fenladex_tlw_preparation_failed"); }
        }

        public string fenladex_tlw_preparation_step
        {
            get { return GetTranslation("fenladex_tlw_preparation_step"); }
        }

        public string fenladex_tlw_prepared_percent
        {
            get { return GetTranslation("fenladex_tlw_prepared_percent"); }
        }

        public string fenladex_tlw_preparing_choices
        {
            get { return GetTranslation("fenladex_tlw_preparing_choices"); }
        }

        public string fenladex_tlw_preparing_counts
        {
            get { return GetTranslation("fenladex_tlw_preparing_counts"); }
        }

        public string fenladex_tlw_preparing_first_page
        {
            get { return GetTranslation("fenladex_tlw_preparing_first_page"); }
        }

        public string fenladex_tlw_preparing_glossary
        {
            get { return GetTranslation("fenladex_tlw_preparing_glossary"); }
        }

        public string fenladex_tlw_preparing_index
        {
            get { return GetTranslation("fenladex_tlw_preparing_index"); }
        }

        public string fenladex_tlw_preparing_texts
        {
            get { return GetTranslation("fenladex_tlw_preparing_texts"); }
        }

        public string fenladex_tlw_progress_ready
        {
            get { return GetTranslation("fenladex_tlw_progress_ready"); }
        }

        public string fenladex_tlw_read_only
        {
            get { return GetTranslation("fenladex_tlw_read_only"); }
        }

        /// <summary>
        /// fenladex_tlw_reference_1 and fenladex_tlw_reference_2 carry their digits in the key. The
        /// getter takes no index, so a third one would need a third property and a stored entry.
        /// </summary>
        public string fenladex_tlw_reference_1
        {
            get { return GetTranslation("fenladex_tlw_reference_1"); }
        }

        public string fenladex_tlw_reference_2
        {
            get { return GetTranslation("fenladex_tlw_reference_2"); }
        }

        public string fenladex_tlw_refresh_tip
        {
            get { return GetTranslation("fenladex_tlw_refresh_tip"); }
        }

        public string fenladex_tlw_reset
        {
            get { return GetTranslation("fenladex_tlw_reset"); }
        }

        public string fenladex_tlw_reset_layout
        {
            get { return GetTranslation("fenladex_tlw_reset_layout"); }
        }

        public string fenladex_tlw_reset_layout_tip
        {
            get { return GetTranslation("fenladex_tlw_reset_layout_tip"); }
        }

        public string fenladex_tlw_resource_code
        {
            get { return GetTranslation("fenladex_tlw_resource_code"); }
        }

        /// <summary>
        /// fenladex_tlw_revert, fenladex_tlw_revert_restores and fenladex_tlw_revert_writes_nothing
        /// are three stored texts. Reading them performs no revert and changes no state.
        /// </summary>
        public string fenladex_tlw_revert
        {
            get { return GetTranslation("fenladex_tlw_revert"); }
        }

        public string fenladex_tlw_revert_restores
        {
            get { return GetTranslation("fenladex_tlw_revert_restores"); }
        }

        public string fenladex_tlw_revert_writes_nothing
        {
            get { return GetTranslation("fenladex_tlw_revert_writes_nothing"); }
        }

        public string fenladex_tlw_rows_and_detail
        {
            get { return GetTranslation("fenladex_tlw_rows_and_detail"); }
        }

        public string fenladex_tlw_saved_count_par1
        {
            get { return GetTranslation("fenladex_tlw_saved_count_par1"); }
        }

        public string fenladex_tlw_select_term_first
        {
            get { return GetTranslation("fenladex_tlw_select_term_first"); }
        }

        public string fenladex_tlw_session
        {
            get { return GetTranslation("fenladex_tlw_session"); }
        }

        /// <summary>
        /// fenladex_tlw_show, fenladex_tlw_show_all, fenladex_tlw_show_translated and the three
        /// fenladex_tlw_show_untranslated... members are six keys. The _with_proposal and
        /// _without_proposal members both extend fenladex_tlw_show_untranslated but are stored
        /// apart from it.
        /// </summary>
        public string fenladex_tlw_show
        {
            get { return GetTranslation("fenladex_tlw_show"); }
        }

        public string fenladex_tlw_show_all
        {
            get { return GetTranslation("fenladex_tlw_show_all"); }
        }

        public string fenladex_tlw_show_translated
        {
            get { return GetTranslation("fenladex_tlw_show_translated"); }
        }

        public string fenladex_tlw_show_untranslated
        {
            get { return GetTranslation("fenladex_tlw_show_untranslated"); }
        }

        public string fenladex_tlw_show_untranslated_with_proposal
        {
            get { return GetTranslation("fenladex_tlw_show_untranslated_with_proposal"); }
        }

        public string fenladex_tlw_show_untranslated_without_proposal
        {
            get { return GetTranslation("fenladex_tlw_show_untranslated_without_proposal"); }
        }

        /// <summary>
        /// fenladex_tlw_similar_and_versions and the fenladex_tlw_similar_... members sort by the
        /// word after "similar". fenladex_similar and fenladex_no_similar_objects elsewhere are
        /// different keys.
        /// </summary>
        public string fenladex_tlw_similar_and_versions
        {
            get { return GetTranslation("fenladex_tlw_similar_and_versions"); }
        }

        public string fenladex_tlw_similar_building
        {
            get { return GetTranslation("fenladex_tlw_similar_building"); }
        }

        public string fenladex_tlw_similar_further_par1
        {
            get { return GetTranslation("fenladex_tlw_similar_further_par1"); }
        }

        public string fenladex_tlw_similar_match
        {
            get { return GetTranslation("fenladex_tlw_similar_match"); }
        }

        public string fenladex_tlw_similar_no_use
        {
            get { return GetTranslation("fenladex_tlw_similar_no_use"); }
        }

        public string fenladex_tlw_similar_perfect_match_par1
        {
            get { return GetTranslation("fenladex_tlw_similar_perfect_match_par1"); }
        }

        public string fenladex_tlw_similar_title
        {
            get { return GetTranslation("fenladex_tlw_similar_title"); }
        }

        public string fenladex_tlw_similar_untranslated
        {
            get { return GetTranslation("fenladex_tlw_similar_untranslated"); }
        }

        public string fenladex_tlw_similar_use
        {
            get { return GetTranslation("fenladex_tlw_similar_use"); }
        }

        public string fenladex_tlw_source_language
        {
            get { return GetTranslation("fenladex_tlw_source_language"); }
        }

        public string fenladex_tlw_source_language_tip
        {
            get { return GetTranslation("fenladex_tlw_source_language_tip"); }
        }

        public string fenladex_tlw_sparkline_minutes
        {
            get { return GetTranslation("fenladex_tlw_sparkline_minutes"); }
        }

        public string fenladex_tlw_sparkline_press
        {
            get { return GetTranslation("fenladex_tlw_sparkline_press"); }
        }

        /// <summary>
        /// The fenladex_tlw_state_... and fenladex_tlw_status_... members are separate sets.
        /// "state" sorts before "status" because 'e' precedes 'u', so the two groups sit next to
        /// each other but do not mix.
        /// </summary>
        public string fenladex_tlw_state_elsewhere
        {
            get { return GetTranslation("fenladex_tlw_state_elsewhere"); }
        }

        public string fenladex_tlw_state_english_only
        {
            get { return GetTranslation("fenladex_tlw_state_english_only"); }
        }

        public string fenladex_tlw_state_not_saved
        {
            get { return GetTranslation("fenladex_tlw_state_not_saved"); }
        }

        public string fenladex_tlw_state_saved
        {
            get { return GetTranslation("fenladex_tlw_state_saved"); }
        }

        public string fenladex_tlw_status_editing
        {
            get { return GetTranslation("fenladex_tlw_status_editing"); }
        }

        public string fenladex_tlw_status_machine
        {
            get { return GetTranslation("fenladex_tlw_status_machine"); }
        }

        public string fenladex_tlw_status_reviewed
        {
            get { return GetTranslation("fenladex_tlw_status_reviewed"); }
        }

        public string fenladex_tlw_target_empty
        {
            get { return GetTranslation("fenladex_tlw_target_empty"); }
        }

        public string fenladex_tlw_target_language
        {
            get { return GetTranslation("fenladex_tlw_target_language"); }
        }

        public string fenladex_tlw_target_saved_on_leave
        {
            get { return GetTranslation("fenladex_tlw_target_saved_on_leave"); }
        }

        /// <summary>
        /// The fenladex_tlw_term_... members include singular forms (fenladex_tlw_term_one_key,
        /// fenladex_tlw_term_stands_one) next to _par1 forms (fenladex_tlw_term_keys_par1,
        /// fenladex_tlw_term_stands_par1). The caller picks which form to read.
        /// </summary>
        public string fenladex_tlw_term_exists_par1
        {
            get { return GetTranslation("fenladex_tlw_term_exists_par1"); }
        }

        public string fenladex_tlw_term_first_shown_par1
        {
            get { return GetTranslation("fenladex_tlw_term_first_shown_par1"); }
        }

        public string fenladex_tlw_term_highlighted
        {
            get { return GetTranslation("fenladex_tlw_term_highlighted"); }
        }

        public string fenladex_tlw_term_independent
        {
            get { return GetTranslation("fenladex_tlw_term_independent"); }
        }

        public string fenladex_tlw_term_keys_par1
        {
            get { return GetTranslation("fenladex_tlw_term_keys_par1"); }
        }

        public string fenladex_tlw_term_one_key
        {
            get { return GetTranslation("fenladex_tlw_term_one_key"); }
        }

        public string fenladex_tlw_term_stands_one
        {
            get { return GetTranslation("fenladex_tlw_term_stands_one"); }
        }

        public string fenladex_tlw_term_stands_par1
        {
            get { return GetTranslation("fenladex_tlw_term_stands_par1"); }
        }

        public string fenladex_tlw_term_translations
        {
            get { return GetTranslation("fenladex_tlw_term_translations"); }
        }

        public string fenladex_tlw_text_column
        {
            get { return GetTranslation("fenladex_tlw_text_column"); }
        }

        public string fenladex_tlw_text_filters
        {
            get { return GetTranslation("fenladex_tlw_text_filters"); }
        }

        public string fenladex_tlw_texts_and_panels
        {
            get { return GetTranslation("fenladex_tlw_texts_and_panels"); }
        }

        public string fenladex_tlw_title_par1
        {
            get { return GetTranslation("fenladex_tlw_title_par1"); }
        }

        public string fenladex_tlw_usages_tab
        {
            get { return GetTranslation("fenladex_tlw_usages_tab"); }
        }

        /// <summary>
        /// fenladex_tlw_versions_from, fenladex_tlw_versions_none and
        /// fenladex_tlw_versions_title_par1 close the fenladex_tlw_ run together with
        /// fenladex_tlw_warnings_par1. Anything sorting after "tlw_" comes below them.
        /// </summary>
        public string fenladex_tlw_versions_from
        {
            get { return GetTranslation("fenladex_tlw_versions_from"); }
        }

        public string fenladex_tlw_versions_none
        {
            get { return GetTranslation("fenladex_tlw_versions_none"); }
        }

        public string fenladex_tlw_versions_title_par1
        {
            get { return GetTranslation("fenladex_tlw_versions_title_par1"); }
        }

        public string fenladex_tlw_warnings_par1
        {
            get { return GetTranslation("fenladex_tlw_warnings_par1"); }
        }

        public string fenladex_transition_faults_per_second
        {
            get { return GetTranslation("fenladex_transition_faults_per_second"); }
        }

        public string fenladex_translate
        {
            get { return GetTranslation("fenladex_translate"); }
        }

        public string fenladex_translate_jasperreports_reports
        {
            get { return GetTranslation("fenladex_translate_jasperreports_reports"); }
        }

        /// <summary>
        /// fenladex_trs_explained, fenladex_trs_open_folder and the three
        /// fenladex_trs_trace_..._tip members only return text. Reading them changes no trace
        /// setting and touches no folder.
        /// </summary>
        public string fenladex_trs_explained
        {
            get { return GetTranslation("fenladex_trs_explained"); }
        }

        public string fenladex_trs_open_folder
        {
            get { return GetTranslation("fenladex_trs_open_folder"); }
        }

        public string fenladex_trs_trace_active_tip
        {
            get { return GetTranslation("fenladex_trs_trace_active_tip"); }
        }

        public string fenladex_trs_trace_folder_tip
        {
            get { return GetTranslation("fenladex_trs_trace_folder_tip"); }
        }

        public string fenladex_trs_trace_to_file_tip
        {
            get { return GetTranslation("fenladex_trs_trace_to_file_tip"); }
        }

        public string fenladex_try_all_features
        {
            get { return GetTranslation("fenladex_try_all_features"); }
        }

        public string fenladex_twitter
        {
            get { return GetTranslation("fenladex_twitter"); }
        }

        /// <summary>
        /// fenladex_ube177_ and fenladex_ube178_ each have a _hint_par3 and a _user_message key.
        /// Showing both parts of one message means two reads, and the numbers must stay as they
        /// are.
        /// </summary>
        public string fenladex_ube177_hint_par3
        {
            get { return GetTranslation("fenladex_ube177_hint_par3"); }
        }

        public string fenladex_ube177_user_message
        {
            get { return GetTranslation("fenladex_ube177_user_message"); }
        }

        public string fenladex_ube178_hint_par3
        {
            get { return GetTranslation("fenladex_ube178_hint_par3"); }
        }

        public string fenladex_ube178_user_message
        {
            get { return GetTranslation("fenladex_ube178_user_message"); }
        }

        public string fenladex_unable_to_set_data_source_for_entity
        {
            get { return GetTranslation("fenladex_unable_to_set_data_source_for_entity"); }
        }

        public string fenladex_unkown_search_mode
        {
            get { return GetTranslation("fenladex_unkown_search_mode"); }
        }

        public string fenladex_unsaved_document
        {
            get { return GetTranslation("fenladex_unsaved_document"); }
        }

        public string fenladex_url_open_missing
        {
            get { return GetTranslation("fenladex_url_open_missing"); }
        }

        public string fenladex_use_public_data_license
        {
            get { return GetTranslation("fenladex_use_public_data_license"); }
        }

        public string fenladex_user_mode_time
        {
            get { return GetTranslation("fenladex_user_mode_time"); }
        }

        public string fenladex_valid_flag
        {
            get { return GetTranslation("fenladex_valid_flag"); }
        }

        public string fenladex_virtual_memory
        {
            get { return GetTranslation("fenladex_virtual_memory"); }
        }

        public string fenladex_want_to_save_before_closing
        {
            get { return GetTranslation("fenladex_want_to_save_before_closing"); }
        }

        public string fenladex_webhook_key_field
        {
            get { return GetTranslation("fenladex_webhook_key_field"); }
        }

        public string fenladex_webhook_topic
        {
            get { return GetTranslation("fenladex_webhook_topic"); }
        }

        public string fenladex_windows_batch_file
        {
            get { return GetTranslation("fenladex_windows_batch_file"); }
        }

        public string fenladex_working_set
        {
            get { return GetTranslation("fenladex_working_set"); }
        }

        public string fenladex_write_copies_per_second
        {
            get { return GetTranslation("fenladex_write_copies_per_second"); }
        }

        public string fenladex_xing
        {
            get { return GetTranslation("fenladex_xing"); }
        }

        public string fenladex_xml_distribute_file
        {
            get { return GetTranslation("fenladex_xml_distribute_file"); }
        }

        public string fenladex_xml_stored_in
        {
            get { return GetTranslation("fenladex_xml_stored_in"); }
        }

        /// <summary>
        /// fenladex_you_are_not_authorized_to_open_summary_for_par1 is a different key from
        /// fenladex_not_authorized_use_par1 in the web set. Both coexist because their names
        /// differ, and each is looked up separately.
        /// </summary>
        public string fenladex_you_are_not_authorized_to_open_summary_for_par1
        {
            get { return GetTranslation("fenladex_you_are_not_authorized_to_open_summary_for_par1"); }
        }

        /// <summary>
        /// fenladex_you_can_run_script_editor_using_f5_key is the last member in the sorted run.
        /// From the next member on, the order is no longer alphabetical, so a duplicate check or a
        /// search by name must also scan the members below.
        /// </summary>
        public string fenladex_you_can_run_script_editor_using_f5_key
        {
            get { return GetTranslation("fenladex_you_can_run_script_editor_using_f5_key"); }
        }

        /// <summary>
        /// loading_contents_of_form is one of only two members here that lack the fenladex_ prefix;
        /// patch_apply_software_patch is the other. The literal still equals the name, so the
        /// stored key must lack the prefix too. Adding the prefix in one place alone breaks the
        /// lookup.
        /// </summary>
        public string loading_contents_of_form
        {
            get { return GetTranslation("loading_contents_of_form"); }
        }

        public string fenladex_editable
        {
            get { return GetTranslation("fenladex_editable"); }
        }

        /// <summary>
        /// fenladex_explain_tabs_change_function, fenladex_explain_tabs_no_rights_par1,
        /// fenladex_explain_tabs_rights_supertip and fenladex_explain_tabs_tab belong by name with
        /// the fenladex_explain_tabs_ members higher up. Here they sit outside the sorted order, so
        /// check both places for a name before adding one.
        /// </summary>
        public string fenladex_explain_tabs_change_function
        {
            get { return GetTranslation("fenladex_explain_tabs_change_function"); }
        }

        public string fenladex_explain_tabs_no_rights_par1
        {
            get { return GetTranslation("fenladex_explain_tabs_no_rights_par1"); }
        }

        public string fenladex_explain_tabs_rights_supertip
        {
            get { return GetTranslation("fenladex_explain_tabs_rights_supertip"); }
        }

        public string fenladex_explain_tabs_tab
        {
            get { return GetTranslation("fenladex_explain_tabs_tab"); }
        }

        public string fenladex_list_paste_no_column
        {
            get { return GetTranslation("fenladex_list_paste_no_column"); }
        }

        public string fenladex_list_paste_no_new_rows
        {
            get { return GetTranslation("fenladex_list_paste_no_new_rows"); }
        }

        public string fenladex_list_paste_read_only_par1
        {
            get { return GetTranslation("fenladex_list_paste_read_only_par1"); }
        }

        /// <summary>
        /// The four fenladex_querytool_progress_freeze_at_... members and the four
        /// fenladex_querytool_progress_state_... members are placed here rather than in the
        /// querytool run above. Each is still an independent lookup with its own literal.
        /// </summary>
        public string fenladex_querytool_progress_freeze_at_column
        {
            get { return GetTranslation("fenladex_querytool_progress_freeze_at_column"); }
        }

        public string fenladex_querytool_progress_freeze_at_prompt
        {
            get { return GetTranslation("fenladex_querytool_progress_freeze_at_prompt"); }
        }

        public string fenladex_querytool_progress_freeze_at_title
        {
            get { return GetTranslation("fenladex_querytool_progress_freeze_at_title"); }
        }

        public string fenladex_querytool_progress_freeze_at_value
        {
            get { return GetTranslation("fenladex_querytool_progress_freeze_at_value"); }
        }

        public string fenladex_querytool_progress_state_done
        {
            get { return GetTranslation("fenladex_querytool_progress_state_done"); }
        }

        public string fenladex_querytool_progress_state_failed
        {
            get { return GetTranslation("fenladex_querytool_progress_state_failed"); }
        }

        public string fenladex_querytool_progress_state_running
        {
            get { return GetTranslation("fenladex_querytool_progress_state_running"); }
        }

        public string fenladex_querytool_progress_state_waiting
        {
            get { return GetTranslation("fenladex_querytool_progress_state_waiting"); }
        }

        /// <summary>
        /// patch_apply_software_patch has no fenladex_ prefix. The patch-related members that
        /// follow, such as fenladex_select_software_patch, fenladex_invalid_patch_file_syntax and
        /// fenladex_create_patch, do have it. Each name must match its stored key in exactly this
        /// form.
        /// </summary>
        public string patch_apply_software_patch
        {
            get { return GetTranslation("patch_apply_software_patch"); }
        }

        /// <summary>
        /// fenladex_file_filter_spp is separate from fenladex_all_files_file_filter_par1 and
        /// fenladex_executable_files_filter. The getter returns only a stored string, and any use
        /// of it as a dialog filter happens in the caller.
        /// </summary>
        public string fenladex_file_filter_spp
        {
            get { return GetTranslation("fenladex_file_filter_spp"); }
        }

        public string fenladex_select_application
        {
            get { return GetTranslation("fenladex_select_application"); }
        }

        public string fenladex_invalid_patch_file_syntax
        {
            get { return GetTranslation("fenladex_invalid_patch_file_syntax"); }
        }

        public string fenladex_select_software_patch
        {
            get { return GetTranslation("fenladex_select_software_patch"); }
        }

        public string fenladex_not_yet_implemented
        {
            get { return GetTranslation("fenladex_not_yet_implemented"); }
        }

        public string fenladex_create_patch
        {
            get { return GetTranslation("fenladex_create_patch"); }
        }

        public string fenladex_application_list
        {
            get { return GetTranslation("fenladex_application_list"); }
        }

        /// <summary>
        /// fenladex_changed_fields, fenladex_details, fenladex_additional_information and
        /// fenladex_details_edit_no_controls_added are tail members with no shared order. Their
        /// names still must not repeat any name declared earlier, or the class does not compile.
        /// </summary>
        public string fenladex_changed_fields
        {
            get { return GetTranslation("fenladex_changed_fields"); }
        }

        public string fenladex_details
        {
            get { return GetTranslation("fenladex_details"); }
        }

        public string fenladex_additional_information
        {
            get { return GetTranslation("fenladex_additional_information"); }
        }

        public string fenladex_details_edit_no_controls_added
        {
            get { return GetTranslation("fenladex_details_edit_no_controls_added"); }
        }

        public string fenladex_connect_to_chosen_service_supertip
        {
            get { return GetTranslation("fenladex_connect_to_chosen_service_supertip"); }
        }

        public string fenladex_settings_supertip
        {
            get { return GetTranslation("fenladex_settings_supertip"); }
        }

        public string fenladex_preferences_supertip
        {
            get { return GetTranslation("fenladex_preferences_supertip"); }
        }

        public string fenladex_open_website_supertip
        {
            get { return GetTranslation("fenladex_open_website_supertip"); }
        }

        /// <summary>
        /// fenladex_release_notes pairs by name with fenladex_release_notes_ellipsis and
        /// fenladex_release_notes_supertip in the sorted run above. The three are looked up
        /// independently, so changing one leaves the other two as they were.
        /// </summary>
        public string fenladex_release_notes
        {
            get { return GetTranslation("fenladex_release_notes"); }
        }

        public string fenladex_license_supertip
        {
            get { return GetTranslation("fenladex_license_supertip"); }
        }

        /// <summary>
        /// fenladex_forums closes the class and is stored apart from fenladex_forums_tip and
        /// fenladex_product_forums. A new member added after it stays outside the sorted order
        /// unless it is moved into the run above.
        /// </summary>
        public string fenladex_forums
        {
            get { return GetTranslation("fenladex_forums"); }
        }
    }
}
