/*
 * Adds a second, larger set of read-only string properties to the same partial Translations class,
 * each returning the GetTranslation result for a key literal that matches the property name. Like
 * the other fragments, it keeps no state: with no fields, each read is a new lookup, and the
 * getters can be called in any order. Keys with a shared stem, such as a hint and a message, or a
 * caption and its supertip, are still separate lookups that nothing in this code ties together.
 * Since the class is partial, none of these property names may appear in any other fragment.
 */
namespace Draritix.Producer.Data
{
    /// <summary>
    /// Typed translations that the Excel add-in (057) reads and that no other fragment of this class holds.
    /// As in the plain fragments, the key passed to GetTranslation is the property name.
    /// </summary>
    public partial class Translations : Draritix.Data.TranslationsBase
    {
        /// <summary>
        /// The properties from here through fenladex_xlam_excel_running_hint_par1 are sorted by
        /// key, and a second sorted run begins at fenladex_absolute. The sort only helps reading,
        /// because lookup goes by the literal and not by position.
        /// </summary>
        public string fenladex_all_files
        {
            // The getter passes the GetTranslation result straight through, with no null check,
            // default text or caching, so whatever the lookup yields, empty or null included, is
            // what the caller sees.
            get { return GetTranslation("fenladex_all_files"); }
        }

        /// <summary>
        /// fenladex_arn048_hint and fenladex_arn048_user_message share a stem but are separate
        /// keys. Each is read by its own call, so a caller that shows both must read both
        /// properties.
        /// </summary>
        public string fenladex_arn048_hint
        {
            get { return GetTranslation("fenladex_arn048_hint"); }
        }

        public string fenladex_arn048_user_message
        {
            get { return GetTranslation("fenladex_arn048_user_message"); }
        }

        public string fenladex_array_of_excel_formulas
        {
            get { return GetTranslation("fenladex_array_of_excel_formulas"); }
        }

        /// <summary>
        /// fenladex_cannot_evaluate_formula_par1 differs from fenladex_cannot_evaluate_formula in
        /// the Composition fragment only by its suffix. They remain two keys with two independent
        /// texts.
        /// </summary>
        public string fenladex_cannot_evaluate_formula_par1
        {
            get { return GetTranslation("fenladex_cannot_evaluate_formula_par1"); }
        }

        /// <summary>
        /// Long keys like this one must match the property name character for character. The
        /// literal is a plain string, so a typo on either side still compiles and leaves the
        /// property pointing at a different key.
        /// </summary>
        public string fenladex_cannot_find_field_in_column_expression_for_block
        {
            get { return GetTranslation("fenladex_cannot_find_field_in_column_expression_for_block"); }
        }

        /// <summary>
        /// fenladex_cannot_protect_workbook_due_to_invalid_repository and the unprotect key below
        /// differ by one word, and each has its own getter. Swapping the two properties at a call
        /// site would show the other text without any compile error.
        /// </summary>
        public string fenladex_cannot_protect_workbook_due_to_invalid_repository
        {
            get { return GetTranslation("fenladex_cannot_protect_workbook_due_to_invalid_repository"); }
        }

        public string fenladex_cannot_publish_to_same_file_error
        {
            get { return GetTranslation("fenladex_cannot_publish_to_same_file_error"); }
        }

        public string fenladex_cannot_replace_column_expression_field_invalid_dt
        {
            get { return GetTranslation("fenladex_cannot_replace_column_expression_field_invalid_dt"); }
        }

        /// <summary>
        /// As far as this code goes, fenladex_cannot_synchronize_maybe_in_edit_mode and
        /// fenladex_finish_your_edits_try_again further down are unrelated keys. Each is fetched
        /// only through its own property.
        /// </summary>
        public string fenladex_cannot_synchronize_maybe_in_edit_mode
        {
            get { return GetTranslation("fenladex_cannot_synchronize_maybe_in_edit_mode"); }
        }

        public string fenladex_cannot_unprotect_workbook_due_to_invalid_repository
        {
            get { return GetTranslation("fenladex_cannot_unprotect_workbook_due_to_invalid_repository"); }
        }

        public string fenladex_cannot_unprotect_worksheet_par1
        {
            get { return GetTranslation("fenladex_cannot_unprotect_worksheet_par1"); }
        }

        public string fenladex_chk_auth_license
        {
            get { return GetTranslation("fenladex_chk_auth_license"); }
        }

        public string fenladex_circular_ref_in_column_registering_pending_change
        {
            get { return GetTranslation("fenladex_circular_ref_in_column_registering_pending_change"); }
        }

        public string fenladex_collision_when_moving_block
        {
            get { return GetTranslation("fenladex_collision_when_moving_block"); }
        }

        public string fenladex_column_name_must_be_unique
        {
            get { return GetTranslation("fenladex_column_name_must_be_unique"); }
        }

        /// <summary>
        /// fenladex_composition_can_not_retrieve_metadata_disconnected sits here, and
        /// fenladex_control_can_not_retrieve_metadata_disconnected follows a few keys later. Both
        /// live in this fragment as separate keys with separate lookups.
        /// </summary>
        public string fenladex_composition_can_not_retrieve_metadata_disconnected
        {
            get { return GetTranslation("fenladex_composition_can_not_retrieve_metadata_disconnected"); }
        }

        public string fenladex_control_block_sheet_deleted_p3
        {
            get { return GetTranslation("fenladex_control_block_sheet_deleted_p3"); }
        }

        public string fenladex_control_calculating_sentence
        {
            get { return GetTranslation("fenladex_control_calculating_sentence"); }
        }

        public string fenladex_control_can_not_retrieve_metadata_disconnected
        {
            get { return GetTranslation("fenladex_control_can_not_retrieve_metadata_disconnected"); }
        }

        /// <summary>
        /// fenladex_control_comp_language_missing and fenladex_control_comp_language_unknown_par1
        /// are distinct keys. Nothing in the getters chooses between them, so the caller decides
        /// which one applies.
        /// </summary>
        public string fenladex_control_comp_language_missing
        {
            get { return GetTranslation("fenladex_control_comp_language_missing"); }
        }

        public string fenladex_control_comp_language_unknown_par1
        {
            get { return GetTranslation("fenladex_control_comp_language_unknown_par1"); }
        }

        public string fenladex_control_contact_info_par1
        {
            get { return GetTranslation("fenladex_control_contact_info_par1"); }
        }

        public string fenladex_control_continue_exit_cell_edit_message
        {
            get { return GetTranslation("fenladex_control_continue_exit_cell_edit_message"); }
        }

        public string fenladex_control_could_not_add_excel_functions
        {
            get { return GetTranslation("fenladex_control_could_not_add_excel_functions"); }
        }

        /// <summary>
        /// The cuy015, cuy015b and cuy016 keys split into _msg and _hint entries. Each entry is a
        /// separate key read by its own getter, and the stems are used as they stand, with no
        /// parsing.
        /// </summary>
        public string fenladex_control_cuy015_msg
        {
            get { return GetTranslation("fenladex_control_cuy015_msg"); }
        }

        public string fenladex_control_cuy015b_hint
        {
            get { return GetTranslation("fenladex_control_cuy015b_hint"); }
        }

        public string fenladex_control_cuy016_hint
        {
            get { return GetTranslation("fenladex_control_cuy016_hint"); }
        }

        public string fenladex_control_cuy016_msg
        {
            get { return GetTranslation("fenladex_control_cuy016_msg"); }
        }

        public string fenladex_control_delete_blocks_p1
        {
            get { return GetTranslation("fenladex_control_delete_blocks_p1"); }
        }

        public string fenladex_control_delete_excel_range_failed_par1
        {
            get { return GetTranslation("fenladex_control_delete_excel_range_failed_par1"); }
        }

        /// <summary>
        /// fenladex_control_draritix_model_license_dev_par4 and
        /// fenladex_control_draritix_model_license_par3 are two keys with different suffixes. The
        /// getters do not relate their texts, so each can be changed on its own.
        /// </summary>
        public string fenladex_control_draritix_model_license_dev_par4
        {
            get { return GetTranslation("fenladex_control_draritix_model_license_dev_par4"); }
        }

        public string fenladex_control_draritix_model_license_par3
        {
            get { return GetTranslation("fenladex_control_draritix_model_license_par3"); }
        }

        public string fenladex_control_empty_worksheet_missing_should_add_question
        {
            get { return GetTranslation("fenladex_control_empty_worksheet_missing_should_add_question"); }
        }

        public string fenladex_control_excel_range_action_failed_hint
        {
            get { return GetTranslation("fenladex_control_excel_range_action_failed_hint"); }
        }

        /// <summary>
        /// fenladex_control_excel_workbook_extensions is a separate key from the three file filter
        /// keys further down. None of these getters builds one text from another.
        /// </summary>
        public string fenladex_control_excel_workbook_extensions
        {
            get { return GetTranslation("fenladex_control_excel_workbook_extensions"); }
        }

        public string fenladex_control_formula_expression_causes_error_cell_fix_par2
        {
            get { return GetTranslation("fenladex_control_formula_expression_causes_error_cell_fix_par2"); }
        }

        public string fenladex_control_indeterminate_move_direction
        {
            get { return GetTranslation("fenladex_control_indeterminate_move_direction"); }
        }

        public string fenladex_control_insert_blocks_p1
        {
            get { return GetTranslation("fenladex_control_insert_blocks_p1"); }
        }

        public string fenladex_control_insert_excel_range_failed_par1
        {
            get { return GetTranslation("fenladex_control_insert_excel_range_failed_par1"); }
        }

        /// <summary>
        /// The four fenladex_control_invalid_software_used keys, in dev, plain, request and
        /// request_upd forms, are each their own lookup, and picking among them is left to the
        /// caller.
        /// </summary>
        public string fenladex_control_invalid_software_used_dev_par2
        {
            get { return GetTranslation("fenladex_control_invalid_software_used_dev_par2"); }
        }

        public string fenladex_control_invalid_software_used_par2
        {
            get { return GetTranslation("fenladex_control_invalid_software_used_par2"); }
        }

        public string fenladex_control_invalid_software_used_request_par2
        {
            get { return GetTranslation("fenladex_control_invalid_software_used_request_par2"); }
        }

        public string fenladex_control_invalid_software_used_request_upd_par2
        {
            get { return GetTranslation("fenladex_control_invalid_software_used_request_upd_par2"); }
        }

        /// <summary>
        /// fenladex_control_label_plural_text and fenladex_control_label_singular_text are separate
        /// keys. Nothing here selects one by a count, so any such choice happens at the call site.
        /// </summary>
        public string fenladex_control_label_plural_text
        {
            get { return GetTranslation("fenladex_control_label_plural_text"); }
        }

        public string fenladex_control_label_singular_text
        {
            get { return GetTranslation("fenladex_control_label_singular_text"); }
        }

        /// <summary>
        /// This key spells layout_worksheet with an underscore, while the keys that follow spell
        /// layoutworksheet as one word. Each literal is copied exactly, so the two spellings name
        /// different keys.
        /// </summary>
        public string fenladex_control_layout_worksheet_missing_should_add_question
        {
            get { return GetTranslation("fenladex_control_layout_worksheet_missing_should_add_question"); }
        }

        /// <summary>
        /// The fenladex_control_layoutworksheet_ getters that follow form a run of keys with a
        /// common prefix. Each is fetched on its own, and nothing here joins them into one text or
        /// fixes the order they are shown in.
        /// </summary>
        public string fenladex_control_layoutworksheet_do_not_remove
        {
            get { return GetTranslation("fenladex_control_layoutworksheet_do_not_remove"); }
        }

        public string fenladex_control_layoutworksheet_feel_free_to_format
        {
            get { return GetTranslation("fenladex_control_layoutworksheet_feel_free_to_format"); }
        }

        public string fenladex_control_layoutworksheet_hidden_worksheet
        {
            get { return GetTranslation("fenladex_control_layoutworksheet_hidden_worksheet"); }
        }

        public string fenladex_control_layoutworksheet_on_every_synchronization
        {
            get { return GetTranslation("fenladex_control_layoutworksheet_on_every_synchronization"); }
        }

        public string fenladex_control_layoutworksheet_then_you_enter_that_name
        {
            get { return GetTranslation("fenladex_control_layoutworksheet_then_you_enter_that_name"); }
        }

        public string fenladex_control_layoutworksheet_then_you_typically_select
        {
            get { return GetTranslation("fenladex_control_layoutworksheet_then_you_typically_select"); }
        }

        public string fenladex_control_layoutworksheet_this_worksheet_can_be_used
        {
            get { return GetTranslation("fenladex_control_layoutworksheet_this_worksheet_can_be_used"); }
        }

        /// <summary>
        /// The three typical_etcetera keys end in code, first and header. Each is a separate key,
        /// so another variant needs another getter rather than a change to one of these.
        /// </summary>
        public string fenladex_control_layoutworksheet_typical_etcetera_for_the_code
        {
            get { return GetTranslation("fenladex_control_layoutworksheet_typical_etcetera_for_the_code"); }
        }

        public string fenladex_control_layoutworksheet_typical_etcetera_for_the_first
        {
            get { return GetTranslation("fenladex_control_layoutworksheet_typical_etcetera_for_the_first"); }
        }

        public string fenladex_control_layoutworksheet_typical_etcetera_for_the_header
        {
            get { return GetTranslation("fenladex_control_layoutworksheet_typical_etcetera_for_the_header"); }
        }

        public string fenladex_control_layoutworksheet_typical_use_copy_the_first
        {
            get { return GetTranslation("fenladex_control_layoutworksheet_typical_use_copy_the_first"); }
        }

        public string fenladex_control_layoutworksheet_typical_use_put_copy_the_header
        {
            get { return GetTranslation("fenladex_control_layoutworksheet_typical_use_put_copy_the_header"); }
        }

        public string fenladex_control_layoutworksheet_typical_use_put_the_code
        {
            get { return GetTranslation("fenladex_control_layoutworksheet_typical_use_put_the_code"); }
        }

        public string fenladex_control_layoutworksheet_typically_you_will_create
        {
            get { return GetTranslation("fenladex_control_layoutworksheet_typically_you_will_create"); }
        }

        public string fenladex_control_layoutworksheet_you_can_change_fonts
        {
            get { return GetTranslation("fenladex_control_layoutworksheet_you_can_change_fonts"); }
        }

        public string fenladex_control_make_udf_available_question
        {
            get { return GetTranslation("fenladex_control_make_udf_available_question"); }
        }

        public string fenladex_control_missing_worksheet_par1
        {
            get { return GetTranslation("fenladex_control_missing_worksheet_par1"); }
        }

        public string fenladex_control_model
        {
            get { return GetTranslation("fenladex_control_model"); }
        }

        public string fenladex_control_move_block_p4
        {
            get { return GetTranslation("fenladex_control_move_block_p4"); }
        }

        public string fenladex_control_no_active_workbook_message
        {
            get { return GetTranslation("fenladex_control_no_active_workbook_message"); }
        }

        public string fenladex_control_no_model_repository_message
        {
            get { return GetTranslation("fenladex_control_no_model_repository_message"); }
        }

        /// <summary>
        /// fenladex_control_renumber_block_index_deleted_p4 and
        /// fenladex_control_renumber_block_index_p5 differ in their suffix and in the deleted part.
        /// Each has its own key, so one text can be edited without the other.
        /// </summary>
        public string fenladex_control_renumber_block_index_deleted_p4
        {
            get { return GetTranslation("fenladex_control_renumber_block_index_deleted_p4"); }
        }

        public string fenladex_control_renumber_block_index_p5
        {
            get { return GetTranslation("fenladex_control_renumber_block_index_p5"); }
        }

        /// <summary>
        /// fenladex_control_repository_worksheet_outdated_upgrade and its _par2 twin just below are
        /// two keys. Which one a caller reads decides the text, and the getters keep no link
        /// between them.
        /// </summary>
        public string fenladex_control_repository_worksheet_outdated_upgrade
        {
            get { return GetTranslation("fenladex_control_repository_worksheet_outdated_upgrade"); }
        }

        public string fenladex_control_repository_worksheet_outdated_upgrade_par2
        {
            get { return GetTranslation("fenladex_control_repository_worksheet_outdated_upgrade_par2"); }
        }

        public string fenladex_control_sheet_protection_failed_format_par1
        {
            get { return GetTranslation("fenladex_control_sheet_protection_failed_format_par1"); }
        }

        /// <summary>
        /// The uct307 and uct308 keys each come as a _hint and a _msg entry. The four getters are
        /// independent, so a hint can be read without its message and the other way round.
        /// </summary>
        public string fenladex_control_uct307_hint
        {
            get { return GetTranslation("fenladex_control_uct307_hint"); }
        }

        public string fenladex_control_uct307_msg
        {
            get { return GetTranslation("fenladex_control_uct307_msg"); }
        }

        public string fenladex_control_uct308_hint
        {
            get { return GetTranslation("fenladex_control_uct308_hint"); }
        }

        public string fenladex_control_uct308_msg
        {
            get { return GetTranslation("fenladex_control_uct308_msg"); }
        }

        public string fenladex_control_uty517_user_message_par1
        {
            get { return GetTranslation("fenladex_control_uty517_user_message_par1"); }
        }

        public string fenladex_control_workbook_structure_checked_message_par2
        {
            get { return GetTranslation("fenladex_control_workbook_structure_checked_message_par2"); }
        }

        public string fenladex_control_worksheet_added_par1
        {
            get { return GetTranslation("fenladex_control_worksheet_added_par1"); }
        }

        public string fenladex_copy_pasting_multiple_rows_columns_not_supported
        {
            get { return GetTranslation("fenladex_copy_pasting_multiple_rows_columns_not_supported"); }
        }

        public string fenladex_could_not_register_draritix_functions_excel
        {
            get { return GetTranslation("fenladex_could_not_register_draritix_functions_excel"); }
        }

        public string fenladex_could_not_store_repository_in_excel_workbook
        {
            get { return GetTranslation("fenladex_could_not_store_repository_in_excel_workbook"); }
        }

        /// <summary>
        /// fenladex_cuy003_user_message and fenladex_cuy004_user_message have no control_ prefix,
        /// unlike the cuy015 and cuy016 keys above. The prefix is only part of the literal and has
        /// no effect on how the lookup is made.
        /// </summary>
        public string fenladex_cuy003_user_message
        {
            get { return GetTranslation("fenladex_cuy003_user_message"); }
        }

        public string fenladex_cuy004_user_message
        {
            get { return GetTranslation("fenladex_cuy004_user_message"); }
        }

        /// <summary>
        /// This is the longest key in this fragment. As with the others, the literal must stay
        /// identical to the property name, because nothing checks that the two agree.
        /// </summary>
        public string fenladex_draritix_control_can_only_be_activated_on_workbooks_that_are_not_protected_by_password
        {
            get { return GetTranslation("fenladex_draritix_control_can_only_be_activated_on_workbooks_that_are_not_protected_by_password"); }
        }

        public string fenladex_enable_xlam_hint
        {
            get { return GetTranslation("fenladex_enable_xlam_hint"); }
        }

        public string fenladex_error
        {
            get { return GetTranslation("fenladex_error"); }
        }

        /// <summary>
        /// The three file filter keys differ only in the letter after workbook: none, b or m. They
        /// are three separate lookups, and a caller reads each one it needs.
        /// </summary>
        public string fenladex_excel_workbook_file_filter_par1
        {
            get { return GetTranslation("fenladex_excel_workbook_file_filter_par1"); }
        }

        public string fenladex_excel_workbookb_file_filter_par1
        {
            get { return GetTranslation("fenladex_excel_workbookb_file_filter_par1"); }
        }

        public string fenladex_excel_workbookm_file_filter_par1
        {
            get { return GetTranslation("fenladex_excel_workbookm_file_filter_par1"); }
        }

        public string fenladex_finish_your_edits_try_again
        {
            get { return GetTranslation("fenladex_finish_your_edits_try_again"); }
        }

        public string fenladex_first_open_worksheet_relocate_references
        {
            get { return GetTranslation("fenladex_first_open_worksheet_relocate_references"); }
        }

        public string fenladex_first_open_worksheet_translate
        {
            get { return GetTranslation("fenladex_first_open_worksheet_translate"); }
        }

        public string fenladex_formula_evaluated_error
        {
            get { return GetTranslation("fenladex_formula_evaluated_error"); }
        }

        public string fenladex_grant_excel_1min_dot
        {
            get { return GetTranslation("fenladex_grant_excel_1min_dot"); }
        }

        /// <summary>
        /// fenladex_install_xlam_excel_running_msg, fenladex_replace_xlam_excel_running_msg and
        /// fenladex_xlam_excel_running_hint_par1 are close in wording but are three separate keys,
        /// each read by its own getter.
        /// </summary>
        public string fenladex_install_xlam_excel_running_msg
        {
            get { return GetTranslation("fenladex_install_xlam_excel_running_msg"); }
        }

        /// <summary>
        /// lic338 and lic339 have only a message key here, while lic662, lic663 and lic668 each
        /// pair a hint with a message. Reading one key of a pair never reads the other.
        /// </summary>
        public string fenladex_lic338_user_message
        {
            get { return GetTranslation("fenladex_lic338_user_message"); }
        }

        public string fenladex_lic339_user_message_par3
        {
            get { return GetTranslation("fenladex_lic339_user_message_par3"); }
        }

        public string fenladex_lic662_hint
        {
            get { return GetTranslation("fenladex_lic662_hint"); }
        }

        public string fenladex_lic662_user_message_par3
        {
            get { return GetTranslation("fenladex_lic662_user_message_par3"); }
        }

        public string fenladex_lic663_hint
        {
            get { return GetTranslation("fenladex_lic663_hint"); }
        }

        public string fenladex_lic663_user_message_par2
        {
            get { return GetTranslation("fenladex_lic663_user_message_par2"); }
        }

        public string fenladex_lic668_hint
        {
            get { return GetTranslation("fenladex_lic668_hint"); }
        }

        public string fenladex_lic668_user_message
        {
            get { return GetTranslation("fenladex_lic668_user_message"); }
        }

        /// <summary>
        /// This key is one of several with similar wording, including the exit cell edit keys. The
        /// getter checks no editor or calculation state; it only returns the text.
        /// </summary>
        public string fenladex_make_sure_excel_not_in_cell_edit_mode_or_calculating
        {
            get { return GetTranslation("fenladex_make_sure_excel_not_in_cell_edit_mode_or_calculating"); }
        }

        public string fenladex_matrix_expression
        {
            get { return GetTranslation("fenladex_matrix_expression"); }
        }

        /// <summary>
        /// The fenladex_mdl_license_ keys are a set of separate entries. The getters return each
        /// text alone and do not combine them, so any layout of these texts together is done by the
        /// caller.
        /// </summary>
        public string fenladex_mdl_license_build_end_date
        {
            get { return GetTranslation("fenladex_mdl_license_build_end_date"); }
        }

        public string fenladex_mdl_license_build_start_date
        {
            get { return GetTranslation("fenladex_mdl_license_build_start_date"); }
        }

        public string fenladex_mdl_license_end_date
        {
            get { return GetTranslation("fenladex_mdl_license_end_date"); }
        }

        public string fenladex_mdl_license_license_code
        {
            get { return GetTranslation("fenladex_mdl_license_license_code"); }
        }

        public string fenladex_mdl_license_pattern_appl_label
        {
            get { return GetTranslation("fenladex_mdl_license_pattern_appl_label"); }
        }

        public string fenladex_mdl_license_pattern_appl_users
        {
            get { return GetTranslation("fenladex_mdl_license_pattern_appl_users"); }
        }

        public string fenladex_mdl_license_pattern_appl_version
        {
            get { return GetTranslation("fenladex_mdl_license_pattern_appl_version"); }
        }

        public string fenladex_mdl_license_pattern_draretro
        {
            get { return GetTranslation("fenladex_mdl_license_pattern_draretro"); }
        }

        public string fenladex_mdl_license_pattern_machine_name
        {
            get { return GetTranslation("fenladex_mdl_license_pattern_machine_name"); }
        }

        public string fenladex_mdl_license_provider
        {
            get { return GetTranslation("fenladex_mdl_license_provider"); }
        }

        public string fenladex_mdl_license_start_date
        {
            get { return GetTranslation("fenladex_mdl_license_start_date"); }
        }

        /// <summary>
        /// fenladex_merged_model_has_password_for_editing_model_security_model_not_authorized and
        /// fenladex_model_has_password_security_not_authorized are separate keys with independent
        /// texts.
        /// </summary>
        public string fenladex_merged_model_has_password_for_editing_model_security_model_not_authorized
        {
            get { return GetTranslation("fenladex_merged_model_has_password_for_editing_model_security_model_not_authorized"); }
        }

        public string fenladex_model_has_password_security_not_authorized
        {
            get { return GetTranslation("fenladex_model_has_password_security_not_authorized"); }
        }

        public string fenladex_no_corrections_excel_link_for_functions
        {
            get { return GetTranslation("fenladex_no_corrections_excel_link_for_functions"); }
        }

        public string fenladex_not_authorized_to_download_facts
        {
            get { return GetTranslation("fenladex_not_authorized_to_download_facts"); }
        }

        public string fenladex_not_authorized_to_upload_facts
        {
            get { return GetTranslation("fenladex_not_authorized_to_upload_facts"); }
        }

        /// <summary>
        /// fenladex_on_after_connect_database and fenladex_on_after_open_workbook sit in the first
        /// sorted run, while the other on_after and on_before keys sit in the second. All are plain
        /// lookups, and where they appear has no effect.
        /// </summary>
        public string fenladex_on_after_connect_database
        {
            get { return GetTranslation("fenladex_on_after_connect_database"); }
        }

        public string fenladex_on_after_open_workbook
        {
            get { return GetTranslation("fenladex_on_after_open_workbook"); }
        }

        public string fenladex_please_remove_password_protection_and_then_try_again
        {
            get { return GetTranslation("fenladex_please_remove_password_protection_and_then_try_again"); }
        }

        public string fenladex_please_save_your_workbook_first
        {
            get { return GetTranslation("fenladex_please_save_your_workbook_first"); }
        }

        public string fenladex_publish_excel_workbook_as
        {
            get { return GetTranslation("fenladex_publish_excel_workbook_as"); }
        }

        public string fenladex_published
        {
            get { return GetTranslation("fenladex_published"); }
        }

        public string fenladex_replace_xlam_excel_running_msg
        {
            get { return GetTranslation("fenladex_replace_xlam_excel_running_msg"); }
        }

        public string fenladex_report_placed_on_range_cells
        {
            get { return GetTranslation("fenladex_report_placed_on_range_cells"); }
        }

        /// <summary>
        /// fenladex_sdf072_msg_par2 and fenladex_sdf190_msg_par2 are two separate keys. Each getter
        /// calls GetTranslation once per read and keeps nothing between reads.
        /// </summary>
        public string fenladex_sdf072_msg_par2
        {
            get { return GetTranslation("fenladex_sdf072_msg_par2"); }
        }

        public string fenladex_sdf190_msg_par2
        {
            get { return GetTranslation("fenladex_sdf190_msg_par2"); }
        }

        public string fenladex_select_range_cells
        {
            get { return GetTranslation("fenladex_select_range_cells"); }
        }

        public string fenladex_star_end_of_report_end
        {
            get { return GetTranslation("fenladex_star_end_of_report_end"); }
        }

        public string fenladex_unknown_parameter_par1
        {
            get { return GetTranslation("fenladex_unknown_parameter_par1"); }
        }

        public string fenladex_user_does_not_exists
        {
            get { return GetTranslation("fenladex_user_does_not_exists"); }
        }

        /// <summary>
        /// Some uty keys from here on come as a hint and message pair, and others as a message
        /// alone. The pairing exists only in the names, and each property triggers its own lookup.
        /// </summary>
        public string fenladex_uty025_hint
        {
            get { return GetTranslation("fenladex_uty025_hint"); }
        }

        public string fenladex_uty025_msg
        {
            get { return GetTranslation("fenladex_uty025_msg"); }
        }

        public string fenladex_uty182_user_message_par2
        {
            get { return GetTranslation("fenladex_uty182_user_message_par2"); }
        }

        public string fenladex_uty263_user_message_par1
        {
            get { return GetTranslation("fenladex_uty263_user_message_par1"); }
        }

        public string fenladex_uty271_msg_par3
        {
            get { return GetTranslation("fenladex_uty271_msg_par3"); }
        }

        public string fenladex_uty363_hint
        {
            get { return GetTranslation("fenladex_uty363_hint"); }
        }

        public string fenladex_uty363_msg_par4
        {
            get { return GetTranslation("fenladex_uty363_msg_par4"); }
        }

        public string fenladex_uty434_msg_par1
        {
            get { return GetTranslation("fenladex_uty434_msg_par1"); }
        }

        public string fenladex_uty477_hint
        {
            get { return GetTranslation("fenladex_uty477_hint"); }
        }

        public string fenladex_uty477_user_message
        {
            get { return GetTranslation("fenladex_uty477_user_message"); }
        }

        public string fenladex_uty480_hint
        {
            get { return GetTranslation("fenladex_uty480_hint"); }
        }

        public string fenladex_uty480_msg_par2
        {
            get { return GetTranslation("fenladex_uty480_msg_par2"); }
        }

        /// <summary>
        /// uty521 and uty522, like uty579 and uty580 and the uty593 to uty595 run below, are keys
        /// of the same shape. Each has its own getter, and nothing builds a key from a number.
        /// </summary>
        public string fenladex_uty521_msg_par1
        {
            get { return GetTranslation("fenladex_uty521_msg_par1"); }
        }

        public string fenladex_uty522_msg_par1
        {
            get { return GetTranslation("fenladex_uty522_msg_par1"); }
        }

        public string fenladex_uty579_msg_par1
        {
            get { return GetTranslation("fenladex_uty579_msg_par1"); }
        }

        public string fenladex_uty580_msg_par1
        {
            get { return GetTranslation("fenladex_uty580_msg_par1"); }
        }

        public string fenladex_uty593_msg_par1
        {
            get { return GetTranslation("fenladex_uty593_msg_par1"); }
        }

        public string fenladex_uty594_msg_par1
        {
            get { return GetTranslation("fenladex_uty594_msg_par1"); }
        }

        public string fenladex_uty595_msg_par1
        {
            get { return GetTranslation("fenladex_uty595_msg_par1"); }
        }

        /// <summary>
        /// fenladex_uty662_hint_par1 carries the suffix on the hint, while
        /// fenladex_uty662_user_message has none. The suffix is part of each key literal, and the
        /// getter neither strips nor adds it.
        /// </summary>
        public string fenladex_uty662_hint_par1
        {
            get { return GetTranslation("fenladex_uty662_hint_par1"); }
        }

        public string fenladex_uty662_user_message
        {
            get { return GetTranslation("fenladex_uty662_user_message"); }
        }

        public string fenladex_uty730_hint
        {
            get { return GetTranslation("fenladex_uty730_hint"); }
        }

        public string fenladex_uty730_msg
        {
            get { return GetTranslation("fenladex_uty730_msg"); }
        }

        public string fenladex_workbook_published_as_original_workbook_open
        {
            get { return GetTranslation("fenladex_workbook_published_as_original_workbook_open"); }
        }

        public string fenladex_workbook_upgraded_reopen
        {
            get { return GetTranslation("fenladex_workbook_upgraded_reopen"); }
        }

        public string fenladex_xlam_excel_running_hint_par1
        {
            get { return GetTranslation("fenladex_xlam_excel_running_hint_par1"); }
        }

        /// <summary>
        /// The second sorted run of keys starts here with fenladex_absolute and continues to
        /// fenladex_uut004_user_message_par1. Placing a new key in order keeps the list readable,
        /// but the lookup works wherever it sits.
        /// </summary>
        public string fenladex_absolute
        {
            get { return GetTranslation("fenladex_absolute"); }
        }

        /// <summary>
        /// fenladex_add_row and fenladex_add_row_supertip are two keys. The supertip text is not
        /// derived from the caption, and the same holds for every other caption and supertip pair
        /// in this fragment.
        /// </summary>
        public string fenladex_add_row
        {
            get { return GetTranslation("fenladex_add_row"); }
        }

        public string fenladex_add_row_supertip
        {
            get { return GetTranslation("fenladex_add_row_supertip"); }
        }

        public string fenladex_advanced
        {
            get { return GetTranslation("fenladex_advanced"); }
        }

        public string fenladex_allow_changes_outside_blocks
        {
            get { return GetTranslation("fenladex_allow_changes_outside_blocks"); }
        }

        public string fenladex_anchored
        {
            get { return GetTranslation("fenladex_anchored"); }
        }

        public string fenladex_apply_style
        {
            get { return GetTranslation("fenladex_apply_style"); }
        }

        public string fenladex_apply_style_supertip
        {
            get { return GetTranslation("fenladex_apply_style_supertip"); }
        }

        /// <summary>
        /// In this fragment, arn050 has only a user message key, whereas arn048 above has both a
        /// hint and a message.
        /// </summary>
        public string fenladex_arn050_user_message
        {
            get { return GetTranslation("fenladex_arn050_user_message"); }
        }

        public string fenladex_automatically_format_data
        {
            get { return GetTranslation("fenladex_automatically_format_data"); }
        }

        public string fenladex_available_bandwidth
        {
            get { return GetTranslation("fenladex_available_bandwidth"); }
        }

        /// <summary>
        /// fenladex_backing_up_sheets and fenladex_backing_up_workbook are separate keys, and
        /// reading one makes no call for the other.
        /// </summary>
        public string fenladex_backing_up_sheets
        {
            get { return GetTranslation("fenladex_backing_up_sheets"); }
        }

        public string fenladex_backing_up_workbook
        {
            get { return GetTranslation("fenladex_backing_up_workbook"); }
        }

        /// <summary>
        /// The four bottom_ keys differ only in left or right and in back or front. Each getter
        /// names one combination, so the caller picks the property that matches its case.
        /// </summary>
        public string fenladex_bottom_left_back
        {
            get { return GetTranslation("fenladex_bottom_left_back"); }
        }

        public string fenladex_bottom_left_front
        {
            get { return GetTranslation("fenladex_bottom_left_front"); }
        }

        public string fenladex_bottom_right_back
        {
            get { return GetTranslation("fenladex_bottom_right_back"); }
        }

        public string fenladex_bottom_right_front
        {
            get { return GetTranslation("fenladex_bottom_right_front"); }
        }

        public string fenladex_business_object
        {
            get { return GetTranslation("fenladex_business_object"); }
        }

        /// <summary>
        /// fenladex_cannot_update_pending_change, its _due_to_database_change variant and the
        /// delete key above are separate keys. The getters never fall back from the longer key to
        /// the shorter one.
        /// </summary>
        public string fenladex_cannot_delete_pending_change_due_to_database_change
        {
            get { return GetTranslation("fenladex_cannot_delete_pending_change_due_to_database_change"); }
        }

        public string fenladex_cannot_determine_block_dimensions_in_expression
        {
            get { return GetTranslation("fenladex_cannot_determine_block_dimensions_in_expression"); }
        }

        public string fenladex_cannot_refresh_fields_for_block
        {
            get { return GetTranslation("fenladex_cannot_refresh_fields_for_block"); }
        }

        public string fenladex_cannot_register_changes_missing_sync_back_field_par2
        {
            get { return GetTranslation("fenladex_cannot_register_changes_missing_sync_back_field_par2"); }
        }

        public string fenladex_cannot_update_pending_change
        {
            get { return GetTranslation("fenladex_cannot_update_pending_change"); }
        }

        public string fenladex_cannot_update_pending_change_due_to_database_change
        {
            get { return GetTranslation("fenladex_cannot_update_pending_change_due_to_database_change"); }
        }

        public string fenladex_choose_a_value
        {
            get { return GetTranslation("fenladex_choose_a_value"); }
        }

        public string fenladex_choose_a_value_supertip
        {
            get { return GetTranslation("fenladex_choose_a_value_supertip"); }
        }

        public string fenladex_choose_the_style_to_apply
        {
            get { return GetTranslation("fenladex_choose_the_style_to_apply"); }
        }

        public string fenladex_column_expressions
        {
            get { return GetTranslation("fenladex_column_expressions"); }
        }

        public string fenladex_comments
        {
            get { return GetTranslation("fenladex_comments"); }
        }

        /// <summary>
        /// The fenladex_composition_fid_ tip keys cover internal datatype, label singular, max
        /// length, name, precision and scale. Each is its own lookup, with no step shared between
        /// them.
        /// </summary>
        public string fenladex_composition_fid_internal_datatype_tip
        {
            get { return GetTranslation("fenladex_composition_fid_internal_datatype_tip"); }
        }

        public string fenladex_composition_fid_label_singular_tip
        {
            get { return GetTranslation("fenladex_composition_fid_label_singular_tip"); }
        }

        public string fenladex_composition_fid_max_length_tip
        {
            get { return GetTranslation("fenladex_composition_fid_max_length_tip"); }
        }

        public string fenladex_composition_fid_name_tip
        {
            get { return GetTranslation("fenladex_composition_fid_name_tip"); }
        }

        public string fenladex_composition_fid_precision_tip
        {
            get { return GetTranslation("fenladex_composition_fid_precision_tip"); }
        }

        public string fenladex_composition_fid_scale_tip
        {
            get { return GetTranslation("fenladex_composition_fid_scale_tip"); }
        }

        public string fenladex_composition_model_has_no_parameters_supertip
        {
            get { return GetTranslation("fenladex_composition_model_has_no_parameters_supertip"); }
        }

        public string fenladex_composition_show_trace_supertip
        {
            get { return GetTranslation("fenladex_composition_show_trace_supertip"); }
        }

        /// <summary>
        /// fenladex_confirm_delete_block, _hook, _parameter and _pending_change sit alongside
        /// fenladex_confirm_delete_model in the Composition fragment. They are five distinct keys,
        /// each with its own getter.
        /// </summary>
        public string fenladex_confirm_delete_block
        {
            get { return GetTranslation("fenladex_confirm_delete_block"); }
        }

        public string fenladex_confirm_delete_hook
        {
            get { return GetTranslation("fenladex_confirm_delete_hook"); }
        }

        public string fenladex_confirm_delete_parameter
        {
            get { return GetTranslation("fenladex_confirm_delete_parameter"); }
        }

        public string fenladex_confirm_delete_pending_change
        {
            get { return GetTranslation("fenladex_confirm_delete_pending_change"); }
        }

        public string fenladex_connection_activity_title
        {
            get { return GetTranslation("fenladex_connection_activity_title"); }
        }

        public string fenladex_connection_changed_since_last_sync_change
        {
            get { return GetTranslation("fenladex_connection_changed_since_last_sync_change"); }
        }

        public string fenladex_continue_download_with_delete_pending_changes
        {
            get { return GetTranslation("fenladex_continue_download_with_delete_pending_changes"); }
        }

        public string fenladex_control_about_supertip
        {
            get { return GetTranslation("fenladex_control_about_supertip"); }
        }

        public string fenladex_control_add_model_on_log_on
        {
            get { return GetTranslation("fenladex_control_add_model_on_log_on"); }
        }

        /// <summary>
        /// fenladex_control_anchoring_block_not_yet_downloaded_kind_request and the _message_par2
        /// key after it share a long stem but are looked up separately. No getter here reads the
        /// stem alone.
        /// </summary>
        public string fenladex_control_anchoring_block_not_yet_downloaded_kind_request
        {
            get { return GetTranslation("fenladex_control_anchoring_block_not_yet_downloaded_kind_request"); }
        }

        public string fenladex_control_anchoring_block_not_yet_downloaded_message_par2
        {
            get { return GetTranslation("fenladex_control_anchoring_block_not_yet_downloaded_message_par2"); }
        }

        public string fenladex_control_avoid_inconsistent_formula_warnings
        {
            get { return GetTranslation("fenladex_control_avoid_inconsistent_formula_warnings"); }
        }

        /// <summary>
        /// The anchor offset tip keys differ only in a final x, y or z, as do the start position
        /// tip keys below. Each of the six is a separate lookup, and no getter builds a key from an
        /// axis letter.
        /// </summary>
        public string fenladex_control_blk_anchor_offset_x_tip
        {
            get { return GetTranslation("fenladex_control_blk_anchor_offset_x_tip"); }
        }

        public string fenladex_control_blk_anchor_offset_y_tip
        {
            get { return GetTranslation("fenladex_control_blk_anchor_offset_y_tip"); }
        }

        public string fenladex_control_blk_anchor_offset_z_tip
        {
            get { return GetTranslation("fenladex_control_blk_anchor_offset_z_tip"); }
        }

        public string fenladex_control_blk_named_row_curr_col_curr
        {
            get { return GetTranslation("fenladex_control_blk_named_row_curr_col_curr"); }
        }

        public string fenladex_control_blk_pk_missing
        {
            get { return GetTranslation("fenladex_control_blk_pk_missing"); }
        }

        /// <summary>
        /// fenladex_control_blk_ro_with_deletes_par1 and fenladex_control_blk_ro_with_updates_par1
        /// differ by one word. Swapping the properties at a call site still compiles and shows the
        /// other text.
        /// </summary>
        public string fenladex_control_blk_ro_with_deletes_par1
        {
            get { return GetTranslation("fenladex_control_blk_ro_with_deletes_par1"); }
        }

        public string fenladex_control_blk_ro_with_updates_par1
        {
            get { return GetTranslation("fenladex_control_blk_ro_with_updates_par1"); }
        }

        public string fenladex_control_blk_start_position_x_tip
        {
            get { return GetTranslation("fenladex_control_blk_start_position_x_tip"); }
        }

        public string fenladex_control_blk_start_position_y_tip
        {
            get { return GetTranslation("fenladex_control_blk_start_position_y_tip"); }
        }

        public string fenladex_control_blk_start_position_z_tip
        {
            get { return GetTranslation("fenladex_control_blk_start_position_z_tip"); }
        }

        /// <summary>
        /// fenladex_control_blk_txn_missing and fenladex_control_blk_txn_missing_action are
        /// separate keys, so reading the first never returns the text of the second.
        /// </summary>
        public string fenladex_control_blk_txn_missing
        {
            get { return GetTranslation("fenladex_control_blk_txn_missing"); }
        }

        public string fenladex_control_blk_txn_missing_action
        {
            get { return GetTranslation("fenladex_control_blk_txn_missing_action"); }
        }

        public string fenladex_control_block_actions
        {
            get { return GetTranslation("fenladex_control_block_actions"); }
        }

        /// <summary>
        /// Each block tab supertip key (advanced, facts, fields, general, presentation, statistics
        /// and triggers) has its own getter. The model tab supertips further down are separate keys
        /// again.
        /// </summary>
        public string fenladex_control_block_advanced_tab_supertip
        {
            get { return GetTranslation("fenladex_control_block_advanced_tab_supertip"); }
        }

        public string fenladex_control_block_facts_tab_supertip
        {
            get { return GetTranslation("fenladex_control_block_facts_tab_supertip"); }
        }

        public string fenladex_control_block_fields_tab_supertip
        {
            get { return GetTranslation("fenladex_control_block_fields_tab_supertip"); }
        }

        public string fenladex_control_block_general_tab_supertip
        {
            get { return GetTranslation("fenladex_control_block_general_tab_supertip"); }
        }

        public string fenladex_control_block_information
        {
            get { return GetTranslation("fenladex_control_block_information"); }
        }

        public string fenladex_control_block_presentation_tab_supertip
        {
            get { return GetTranslation("fenladex_control_block_presentation_tab_supertip"); }
        }

        public string fenladex_control_block_statistics_tab_supertip
        {
            get { return GetTranslation("fenladex_control_block_statistics_tab_supertip"); }
        }

        public string fenladex_control_block_triggers_tab_supertip
        {
            get { return GetTranslation("fenladex_control_block_triggers_tab_supertip"); }
        }

        public string fenladex_control_building_blocks
        {
            get { return GetTranslation("fenladex_control_building_blocks"); }
        }

        public string fenladex_control_building_blocks_supertip
        {
            get { return GetTranslation("fenladex_control_building_blocks_supertip"); }
        }

        public string fenladex_control_check_structure
        {
            get { return GetTranslation("fenladex_control_check_structure"); }
        }

        public string fenladex_control_check_structure_supertip
        {
            get { return GetTranslation("fenladex_control_check_structure_supertip"); }
        }

        /// <summary>
        /// The chk keys here and the err keys further down both have exception, results and
        /// unsupported forms. The two sets are different keys, and err has an extra default entry.
        /// </summary>
        public string fenladex_control_chk_exception_par1
        {
            get { return GetTranslation("fenladex_control_chk_exception_par1"); }
        }

        public string fenladex_control_chk_results_par1
        {
            get { return GetTranslation("fenladex_control_chk_results_par1"); }
        }

        public string fenladex_control_chk_unsupported_par1
        {
            get { return GetTranslation("fenladex_control_chk_unsupported_par1"); }
        }

        public string fenladex_control_column_expression_enabled_not_working_check_block_par1
        {
            get { return GetTranslation("fenladex_control_column_expression_enabled_not_working_check_block_par1"); }
        }

        public string fenladex_control_column_expression_hint_text
        {
            get { return GetTranslation("fenladex_control_column_expression_hint_text"); }
        }

        public string fenladex_control_configuration
        {
            get { return GetTranslation("fenladex_control_configuration"); }
        }

        public string fenladex_control_configuration_supertip
        {
            get { return GetTranslation("fenladex_control_configuration_supertip"); }
        }

        public string fenladex_control_connect
        {
            get { return GetTranslation("fenladex_control_connect"); }
        }

        /// <summary>
        /// fenladex_control_connect_connected_supertip_par1, the disconnected form and
        /// fenladex_control_connect_supertip are three keys, and fenladex_connect_supertip in the
        /// Composition fragment is a fourth. The getters do not switch between them by connection
        /// state; that choice is left to the caller.
        /// </summary>
        public string fenladex_control_connect_connected_supertip_par1
        {
            get { return GetTranslation("fenladex_control_connect_connected_supertip_par1"); }
        }

        public string fenladex_control_connect_disconnected_supertip_par1
        {
            get { return GetTranslation("fenladex_control_connect_disconnected_supertip_par1"); }
        }

        /// <summary>
        /// The _exit_cell_edit_message keys for connect, disconnect, edit model, install model,
        /// upgrade model and validate model, plus the continue key above, are each looked up
        /// separately. None falls back to another.
        /// </summary>
        public string fenladex_control_connect_exit_cell_edit_message
        {
            get { return GetTranslation("fenladex_control_connect_exit_cell_edit_message"); }
        }

        public string fenladex_control_connect_supertip
        {
            get { return GetTranslation("fenladex_control_connect_supertip"); }
        }

        public string fenladex_control_connection
        {
            get { return GetTranslation("fenladex_control_connection"); }
        }

        /// <summary>
        /// fenladex_control_customizations and fenladex_customizations in the Composition fragment
        /// are distinct keys with separate texts.
        /// </summary>
        public string fenladex_control_customizations
        {
            get { return GetTranslation("fenladex_control_customizations"); }
        }

        public string fenladex_control_data_loader_supertip
        {
            get { return GetTranslation("fenladex_control_data_loader_supertip"); }
        }

        public string fenladex_control_debug_and_analysis
        {
            get { return GetTranslation("fenladex_control_debug_and_analysis"); }
        }

        public string fenladex_control_design_mode
        {
            get { return GetTranslation("fenladex_control_design_mode"); }
        }

        public string fenladex_control_design_mode_supertip
        {
            get { return GetTranslation("fenladex_control_design_mode_supertip"); }
        }

        public string fenladex_control_disconnect
        {
            get { return GetTranslation("fenladex_control_disconnect"); }
        }

        public string fenladex_control_disconnect_exit_cell_edit_message
        {
            get { return GetTranslation("fenladex_control_disconnect_exit_cell_edit_message"); }
        }

        public string fenladex_control_disconnect_supertip
        {
            get { return GetTranslation("fenladex_control_disconnect_supertip"); }
        }

        public string fenladex_control_do_you_want_to_open_a_template
        {
            get { return GetTranslation("fenladex_control_do_you_want_to_open_a_template"); }
        }

        public string fenladex_control_do_you_want_to_sync
        {
            get { return GetTranslation("fenladex_control_do_you_want_to_sync"); }
        }

        public string fenladex_control_document_management
        {
            get { return GetTranslation("fenladex_control_document_management"); }
        }

        public string fenladex_control_edit_model_exit_cell_edit_message
        {
            get { return GetTranslation("fenladex_control_edit_model_exit_cell_edit_message"); }
        }

        public string fenladex_control_edit_model_short
        {
            get { return GetTranslation("fenladex_control_edit_model_short"); }
        }

        public string fenladex_control_edit_model_supertip
        {
            get { return GetTranslation("fenladex_control_edit_model_supertip"); }
        }

        public string fenladex_control_enter_excel_range_with_zeroes_and_empty
        {
            get { return GetTranslation("fenladex_control_enter_excel_range_with_zeroes_and_empty"); }
        }

        public string fenladex_control_enter_parameters
        {
            get { return GetTranslation("fenladex_control_enter_parameters"); }
        }

        /// <summary>
        /// fenladex_control_err_default_par2 has no chk counterpart among the keys above. Like the
        /// rest, it is fetched only when this property is read.
        /// </summary>
        public string fenladex_control_err_default_par2
        {
            get { return GetTranslation("fenladex_control_err_default_par2"); }
        }

        public string fenladex_control_err_exception_par2
        {
            get { return GetTranslation("fenladex_control_err_exception_par2"); }
        }

        public string fenladex_control_err_results_par2
        {
            get { return GetTranslation("fenladex_control_err_results_par2"); }
        }

        public string fenladex_control_err_unsupported_par1
        {
            get { return GetTranslation("fenladex_control_err_unsupported_par1"); }
        }

        public string fenladex_control_exit
        {
            get { return GetTranslation("fenladex_control_exit"); }
        }

        public string fenladex_control_export_model
        {
            get { return GetTranslation("fenladex_control_export_model"); }
        }

        public string fenladex_control_field_actions
        {
            get { return GetTranslation("fenladex_control_field_actions"); }
        }

        public string fenladex_control_file
        {
            get { return GetTranslation("fenladex_control_file"); }
        }

        public string fenladex_control_formula_not_available
        {
            get { return GetTranslation("fenladex_control_formula_not_available"); }
        }

        public string fenladex_control_help
        {
            get { return GetTranslation("fenladex_control_help"); }
        }

        public string fenladex_control_help_supertip
        {
            get { return GetTranslation("fenladex_control_help_supertip"); }
        }

        public string fenladex_control_hide_empty_rows
        {
            get { return GetTranslation("fenladex_control_hide_empty_rows"); }
        }

        public string fenladex_control_hide_empty_rows_supertip
        {
            get { return GetTranslation("fenladex_control_hide_empty_rows_supertip"); }
        }

        public string fenladex_control_import_model
        {
            get { return GetTranslation("fenladex_control_import_model"); }
        }

        public string fenladex_control_install_model_exit_cell_edit_message
        {
            get { return GetTranslation("fenladex_control_install_model_exit_cell_edit_message"); }
        }

        public string fenladex_control_install_model_supertip
        {
            get { return GetTranslation("fenladex_control_install_model_supertip"); }
        }

        public string fenladex_control_ip_workbook_expected
        {
            get { return GetTranslation("fenladex_control_ip_workbook_expected"); }
        }

        /// <summary>
        /// fenladex_control_model_editor_form differs from fenladex_model_editor_form in the
        /// Composition fragment, so the two texts are kept under separate keys.
        /// </summary>
        public string fenladex_control_model_editor_form
        {
            get { return GetTranslation("fenladex_control_model_editor_form"); }
        }

        /// <summary>
        /// The model tab supertip keys (general, license, statistics and triggers) are a separate
        /// set from the block tab supertips above, so each tab text is changed under its own key.
        /// </summary>
        public string fenladex_control_model_general_tab_supertip
        {
            get { return GetTranslation("fenladex_control_model_general_tab_supertip"); }
        }

        public string fenladex_control_model_information
        {
            get { return GetTranslation("fenladex_control_model_information"); }
        }

        public string fenladex_control_model_license_tab_supertip
        {
            get { return GetTranslation("fenladex_control_model_license_tab_supertip"); }
        }

        public string fenladex_control_model_statistics_tab_supertip
        {
            get { return GetTranslation("fenladex_control_model_statistics_tab_supertip"); }
        }

        public string fenladex_control_model_triggers_tab_supertip
        {
            get { return GetTranslation("fenladex_control_model_triggers_tab_supertip"); }
        }

        /// <summary>
        /// fenladex_control_mse_001_msg, 004 and 005 put an underscore before the number, while
        /// fenladex_mse002_user_message further down does not. Each literal is kept as written, so
        /// the spellings are not interchangeable.
        /// </summary>
        public string fenladex_control_mse_001_msg
        {
            get { return GetTranslation("fenladex_control_mse_001_msg"); }
        }

        public string fenladex_control_mse_004_msg
        {
            get { return GetTranslation("fenladex_control_mse_004_msg"); }
        }

        public string fenladex_control_mse_005_msg
        {
            get { return GetTranslation("fenladex_control_mse_005_msg"); }
        }

        public string fenladex_control_no_context_lc
        {
            get { return GetTranslation("fenladex_control_no_context_lc"); }
        }

        public string fenladex_control_open_website_supertip
        {
            get { return GetTranslation("fenladex_control_open_website_supertip"); }
        }

        public string fenladex_control_partitions_supertip
        {
            get { return GetTranslation("fenladex_control_partitions_supertip"); }
        }

        public string fenladex_control_planned_field_check_regular_included_par1
        {
            get { return GetTranslation("fenladex_control_planned_field_check_regular_included_par1"); }
        }

        public string fenladex_control_preferences
        {
            get { return GetTranslation("fenladex_control_preferences"); }
        }

        public string fenladex_control_preferences_supertip
        {
            get { return GetTranslation("fenladex_control_preferences_supertip"); }
        }

        public string fenladex_control_processed_rows_at_par2
        {
            get { return GetTranslation("fenladex_control_processed_rows_at_par2"); }
        }

        public string fenladex_control_progress_find_changed_data
        {
            get { return GetTranslation("fenladex_control_progress_find_changed_data"); }
        }

        public string fenladex_control_progress_recalculate
        {
            get { return GetTranslation("fenladex_control_progress_recalculate"); }
        }

        public string fenladex_control_protect_blocks
        {
            get { return GetTranslation("fenladex_control_protect_blocks"); }
        }

        public string fenladex_control_publishing
        {
            get { return GetTranslation("fenladex_control_publishing"); }
        }

        public string fenladex_control_range_next_two_col
        {
            get { return GetTranslation("fenladex_control_range_next_two_col"); }
        }

        public string fenladex_control_refresh_metadata
        {
            get { return GetTranslation("fenladex_control_refresh_metadata"); }
        }

        public string fenladex_control_remove_backup_sentence
        {
            get { return GetTranslation("fenladex_control_remove_backup_sentence"); }
        }

        public string fenladex_control_remove_model_supertip
        {
            get { return GetTranslation("fenladex_control_remove_model_supertip"); }
        }

        public string fenladex_control_retrieving_data_par1
        {
            get { return GetTranslation("fenladex_control_retrieving_data_par1"); }
        }

        public string fenladex_control_ribbon_modeler
        {
            get { return GetTranslation("fenladex_control_ribbon_modeler"); }
        }

        /// <summary>
        /// The row and col keys, such as fenladex_control_row_3up_col_1right and the row_curr_col_
        /// set, are individual keys. No getter builds one from a row part and a column part.
        /// </summary>
        public string fenladex_control_row_3up_col_1right
        {
            get { return GetTranslation("fenladex_control_row_3up_col_1right"); }
        }

        public string fenladex_control_row_curr_col_first
        {
            get { return GetTranslation("fenladex_control_row_curr_col_first"); }
        }

        public string fenladex_control_row_curr_col_last
        {
            get { return GetTranslation("fenladex_control_row_curr_col_last"); }
        }

        public string fenladex_control_row_curr_col_pre_last
        {
            get { return GetTranslation("fenladex_control_row_curr_col_pre_last"); }
        }

        public string fenladex_control_row_curr_col_prev
        {
            get { return GetTranslation("fenladex_control_row_curr_col_prev"); }
        }

        public string fenladex_control_row_curr_col_second
        {
            get { return GetTranslation("fenladex_control_row_curr_col_second"); }
        }

        public string fenladex_control_row_information
        {
            get { return GetTranslation("fenladex_control_row_information"); }
        }

        public string fenladex_control_row_prev_col_curr
        {
            get { return GetTranslation("fenladex_control_row_prev_col_curr"); }
        }

        /// <summary>
        /// fenladex_control_save_wa is a separate key from fenladex_save_wa in the Composition
        /// fragment, so each text is edited on its own.
        /// </summary>
        public string fenladex_control_save_wa
        {
            get { return GetTranslation("fenladex_control_save_wa"); }
        }

        public string fenladex_control_saved_repository_changes
        {
            get { return GetTranslation("fenladex_control_saved_repository_changes"); }
        }

        /// <summary>
        /// The sdf034 and sdf035 keys each have an _alt_hint and a _hint form. The four are
        /// distinct lookups, and choosing the alt form is left to the caller.
        /// </summary>
        public string fenladex_control_sdf034_alt_hint_par2
        {
            get { return GetTranslation("fenladex_control_sdf034_alt_hint_par2"); }
        }

        public string fenladex_control_sdf034_hint_par2
        {
            get { return GetTranslation("fenladex_control_sdf034_hint_par2"); }
        }

        public string fenladex_control_sdf035_alt_hint_par2
        {
            get { return GetTranslation("fenladex_control_sdf035_alt_hint_par2"); }
        }

        public string fenladex_control_sdf035_hint_par2
        {
            get { return GetTranslation("fenladex_control_sdf035_hint_par2"); }
        }

        /// <summary>
        /// fenladex_control_stop_calculation and its _hint key are read independently, so reading
        /// the caption does not fetch the hint.
        /// </summary>
        public string fenladex_control_stop_calculation
        {
            get { return GetTranslation("fenladex_control_stop_calculation"); }
        }

        public string fenladex_control_stop_calculation_hint
        {
            get { return GetTranslation("fenladex_control_stop_calculation_hint"); }
        }

        public string fenladex_control_synchronization
        {
            get { return GetTranslation("fenladex_control_synchronization"); }
        }

        /// <summary>
        /// fenladex_control_tools here, and fenladex_tools and fenladex_tools_tip further down, are
        /// three separate keys with separate getters.
        /// </summary>
        public string fenladex_control_tools
        {
            get { return GetTranslation("fenladex_control_tools"); }
        }

        public string fenladex_control_update_pivot_tables
        {
            get { return GetTranslation("fenladex_control_update_pivot_tables"); }
        }

        public string fenladex_control_upgrade_model
        {
            get { return GetTranslation("fenladex_control_upgrade_model"); }
        }

        public string fenladex_control_upgrade_model_exit_cell_edit_message
        {
            get { return GetTranslation("fenladex_control_upgrade_model_exit_cell_edit_message"); }
        }

        public string fenladex_control_upgrade_model_supertip
        {
            get { return GetTranslation("fenladex_control_upgrade_model_supertip"); }
        }

        public string fenladex_control_validate_model
        {
            get { return GetTranslation("fenladex_control_validate_model"); }
        }

        public string fenladex_control_validate_model_exit_cell_edit_message
        {
            get { return GetTranslation("fenladex_control_validate_model_exit_cell_edit_message"); }
        }

        public string fenladex_control_validate_model_supertip
        {
            get { return GetTranslation("fenladex_control_validate_model_supertip"); }
        }

        /// <summary>
        /// fenladex_control_version_to_old_for_model is distinct from the Composition key with
        /// similar wording, so the two fragments' texts can differ.
        /// </summary>
        public string fenladex_control_version_to_old_for_model
        {
            get { return GetTranslation("fenladex_control_version_to_old_for_model"); }
        }

        public string fenladex_could_not_determine_range_format
        {
            get { return GetTranslation("fenladex_could_not_determine_range_format"); }
        }

        public string fenladex_could_not_find_field_information
        {
            get { return GetTranslation("fenladex_could_not_find_field_information"); }
        }

        public string fenladex_create_backup_on_sync
        {
            get { return GetTranslation("fenladex_create_backup_on_sync"); }
        }

        public string fenladex_creating_backup
        {
            get { return GetTranslation("fenladex_creating_backup"); }
        }

        public string fenladex_custom_style
        {
            get { return GetTranslation("fenladex_custom_style"); }
        }

        public string fenladex_dch019_hint
        {
            get { return GetTranslation("fenladex_dch019_hint"); }
        }

        public string fenladex_dch019_user_message
        {
            get { return GetTranslation("fenladex_dch019_user_message"); }
        }

        public string fenladex_debug
        {
            get { return GetTranslation("fenladex_debug"); }
        }

        /// <summary>
        /// The three decrement_along keys differ only in a final x, y or z. As with the anchor
        /// keys, each axis has its own property.
        /// </summary>
        public string fenladex_decrement_along_x
        {
            get { return GetTranslation("fenladex_decrement_along_x"); }
        }

        public string fenladex_decrement_along_y
        {
            get { return GetTranslation("fenladex_decrement_along_y"); }
        }

        public string fenladex_decrement_along_z
        {
            get { return GetTranslation("fenladex_decrement_along_z"); }
        }

        public string fenladex_delete
        {
            get { return GetTranslation("fenladex_delete"); }
        }

        public string fenladex_description_channel
        {
            get { return GetTranslation("fenladex_description_channel"); }
        }

        public string fenladex_description_display_type
        {
            get { return GetTranslation("fenladex_description_display_type"); }
        }

        public string fenladex_description_origin
        {
            get { return GetTranslation("fenladex_description_origin"); }
        }

        public string fenladex_description_value
        {
            get { return GetTranslation("fenladex_description_value"); }
        }

        public string fenladex_download_only
        {
            get { return GetTranslation("fenladex_download_only"); }
        }

        public string fenladex_download_only_supertip
        {
            get { return GetTranslation("fenladex_download_only_supertip"); }
        }

        public string fenladex_draritix_control_model
        {
            get { return GetTranslation("fenladex_draritix_control_model"); }
        }

        public string fenladex_draritix_style
        {
            get { return GetTranslation("fenladex_draritix_style"); }
        }

        public string fenladex_edit_parameters_form
        {
            get { return GetTranslation("fenladex_edit_parameters_form"); }
        }

        public string fenladex_elements_publish_workbook
        {
            get { return GetTranslation("fenladex_elements_publish_workbook"); }
        }

        /// <summary>
        /// fenladex_enable_debug_formulas, its _block_code variant and fenladex_enable_debug_mode
        /// are three keys. The block code variant has a literal of its own and is not built from
        /// the shorter key.
        /// </summary>
        public string fenladex_enable_debug_formulas
        {
            get { return GetTranslation("fenladex_enable_debug_formulas"); }
        }

        public string fenladex_enable_debug_formulas_block_code
        {
            get { return GetTranslation("fenladex_enable_debug_formulas_block_code"); }
        }

        public string fenladex_enable_debug_mode
        {
            get { return GetTranslation("fenladex_enable_debug_mode"); }
        }

        public string fenladex_enabled
        {
            get { return GetTranslation("fenladex_enabled"); }
        }

        public string fenladex_exact_online_style
        {
            get { return GetTranslation("fenladex_exact_online_style"); }
        }

        public string fenladex_excel_expression_par1
        {
            get { return GetTranslation("fenladex_excel_expression_par1"); }
        }

        public string fenladex_excel_formula
        {
            get { return GetTranslation("fenladex_excel_formula"); }
        }

        public string fenladex_executing_trigger_par1
        {
            get { return GetTranslation("fenladex_executing_trigger_par1"); }
        }

        public string fenladex_execution_hint_not_parsed_par1
        {
            get { return GetTranslation("fenladex_execution_hint_not_parsed_par1"); }
        }

        public string fenladex_fid_list_sort_expression_tip
        {
            get { return GetTranslation("fenladex_fid_list_sort_expression_tip"); }
        }

        public string fenladex_fill_cells_using
        {
            get { return GetTranslation("fenladex_fill_cells_using"); }
        }

        public string fenladex_free_format_sql
        {
            get { return GetTranslation("fenladex_free_format_sql"); }
        }

        public string fenladex_general_ledger_account_code_intermediate_postings_not_supported
        {
            get { return GetTranslation("fenladex_general_ledger_account_code_intermediate_postings_not_supported"); }
        }

        public string fenladex_general_ledger_account_code_missing
        {
            get { return GetTranslation("fenladex_general_ledger_account_code_missing"); }
        }

        /// <summary>
        /// Most icr keys pair a _hint with a _msg entry that carries a suffix. icr012 and icr014
        /// appear here with only a message key.
        /// </summary>
        public string fenladex_icr006_hint
        {
            get { return GetTranslation("fenladex_icr006_hint"); }
        }

        public string fenladex_icr006_msg_par5
        {
            get { return GetTranslation("fenladex_icr006_msg_par5"); }
        }

        public string fenladex_icr008_hint
        {
            get { return GetTranslation("fenladex_icr008_hint"); }
        }

        public string fenladex_icr008_msg_par3
        {
            get { return GetTranslation("fenladex_icr008_msg_par3"); }
        }

        public string fenladex_icr009_hint
        {
            get { return GetTranslation("fenladex_icr009_hint"); }
        }

        public string fenladex_icr009_msg_par2
        {
            get { return GetTranslation("fenladex_icr009_msg_par2"); }
        }

        public string fenladex_icr010_hint
        {
            get { return GetTranslation("fenladex_icr010_hint"); }
        }

        public string fenladex_icr010_msg_par2
        {
            get { return GetTranslation("fenladex_icr010_msg_par2"); }
        }

        public string fenladex_icr011_hint
        {
            get { return GetTranslation("fenladex_icr011_hint"); }
        }

        public string fenladex_icr011_msg_par2
        {
            get { return GetTranslation("fenladex_icr011_msg_par2"); }
        }

        public string fenladex_icr012_msg_par2
        {
            get { return GetTranslation("fenladex_icr012_msg_par2"); }
        }

        public string fenladex_icr014_msg_par5
        {
            get { return GetTranslation("fenladex_icr014_msg_par5"); }
        }

        public string fenladex_identical_translation
        {
            get { return GetTranslation("fenladex_identical_translation"); }
        }

        /// <summary>
        /// fenladex_instead_of_delete, _insert and _update are three keys read separately. None of
        /// the getters picks one from an operation value.
        /// </summary>
        public string fenladex_instead_of_delete
        {
            get { return GetTranslation("fenladex_instead_of_delete"); }
        }

        public string fenladex_instead_of_insert
        {
            get { return GetTranslation("fenladex_instead_of_insert"); }
        }

        public string fenladex_instead_of_update
        {
            get { return GetTranslation("fenladex_instead_of_update"); }
        }

        public string fenladex_journal_code_missing
        {
            get { return GetTranslation("fenladex_journal_code_missing"); }
        }

        public string fenladex_layout_range_not_expected_size_par3
        {
            get { return GetTranslation("fenladex_layout_range_not_expected_size_par3"); }
        }

        /// <summary>
        /// lic102, lic103 and lic104 each have only a user message key, while the later lic keys
        /// pair a hint with a message. Either way, each getter stands on its own.
        /// </summary>
        public string fenladex_lic102_user_message
        {
            get { return GetTranslation("fenladex_lic102_user_message"); }
        }

        public string fenladex_lic103_user_message
        {
            get { return GetTranslation("fenladex_lic103_user_message"); }
        }

        public string fenladex_lic104_user_message
        {
            get { return GetTranslation("fenladex_lic104_user_message"); }
        }

        public string fenladex_lic289_hint
        {
            get { return GetTranslation("fenladex_lic289_hint"); }
        }

        public string fenladex_lic289_user_message
        {
            get { return GetTranslation("fenladex_lic289_user_message"); }
        }

        public string fenladex_lic367_hint
        {
            get { return GetTranslation("fenladex_lic367_hint"); }
        }

        public string fenladex_lic367_user_message_par1
        {
            get { return GetTranslation("fenladex_lic367_user_message_par1"); }
        }

        public string fenladex_lic664_hint
        {
            get { return GetTranslation("fenladex_lic664_hint"); }
        }

        public string fenladex_lic664_user_message
        {
            get { return GetTranslation("fenladex_lic664_user_message"); }
        }

        public string fenladex_lic666_hint
        {
            get { return GetTranslation("fenladex_lic666_hint"); }
        }

        public string fenladex_lic666_user_message
        {
            get { return GetTranslation("fenladex_lic666_user_message"); }
        }

        public string fenladex_lic667_hint
        {
            get { return GetTranslation("fenladex_lic667_hint"); }
        }

        public string fenladex_lic667_user_message
        {
            get { return GetTranslation("fenladex_lic667_user_message"); }
        }

        public string fenladex_matrix_formula
        {
            get { return GetTranslation("fenladex_matrix_formula"); }
        }

        public string fenladex_mse002_user_message
        {
            get { return GetTranslation("fenladex_mse002_user_message"); }
        }

        public string fenladex_offsets
        {
            get { return GetTranslation("fenladex_offsets"); }
        }

        /// <summary>
        /// These on_after and on_before keys, like the two in the first sorted run, are distinct
        /// entries with their own getters. Their order here sets no order of use.
        /// </summary>
        public string fenladex_on_after_download
        {
            get { return GetTranslation("fenladex_on_after_download"); }
        }

        public string fenladex_on_after_partition_change
        {
            get { return GetTranslation("fenladex_on_after_partition_change"); }
        }

        public string fenladex_on_after_sync
        {
            get { return GetTranslation("fenladex_on_after_sync"); }
        }

        public string fenladex_on_after_upload
        {
            get { return GetTranslation("fenladex_on_after_upload"); }
        }

        public string fenladex_on_before_close_workbook
        {
            get { return GetTranslation("fenladex_on_before_close_workbook"); }
        }

        public string fenladex_on_before_download
        {
            get { return GetTranslation("fenladex_on_before_download"); }
        }

        public string fenladex_on_before_sync
        {
            get { return GetTranslation("fenladex_on_before_sync"); }
        }

        public string fenladex_on_before_upload
        {
            get { return GetTranslation("fenladex_on_before_upload"); }
        }

        public string fenladex_output_options
        {
            get { return GetTranslation("fenladex_output_options"); }
        }

        public string fenladex_pivot_table
        {
            get { return GetTranslation("fenladex_pivot_table"); }
        }

        public string fenladex_presentation
        {
            get { return GetTranslation("fenladex_presentation"); }
        }

        public string fenladex_provide_execution_hint_par1
        {
            get { return GetTranslation("fenladex_provide_execution_hint_par1"); }
        }

        public string fenladex_re_register_vba_integration
        {
            get { return GetTranslation("fenladex_re_register_vba_integration"); }
        }

        public string fenladex_re_register_vba_integration_supertip
        {
            get { return GetTranslation("fenladex_re_register_vba_integration_supertip"); }
        }

        public string fenladex_relocate_references
        {
            get { return GetTranslation("fenladex_relocate_references"); }
        }

        public string fenladex_relocate_references_supertip
        {
            get { return GetTranslation("fenladex_relocate_references_supertip"); }
        }

        public string fenladex_revisions
        {
            get { return GetTranslation("fenladex_revisions"); }
        }

        public string fenladex_rsm001_hint
        {
            get { return GetTranslation("fenladex_rsm001_hint"); }
        }

        public string fenladex_rsm001_msg
        {
            get { return GetTranslation("fenladex_rsm001_msg"); }
        }

        public string fenladex_rsm002_hint
        {
            get { return GetTranslation("fenladex_rsm002_hint"); }
        }

        public string fenladex_rsm002_msg
        {
            get { return GetTranslation("fenladex_rsm002_msg"); }
        }

        public string fenladex_save_current_workbook_title
        {
            get { return GetTranslation("fenladex_save_current_workbook_title"); }
        }

        public string fenladex_sdf039_documentation_par3
        {
            get { return GetTranslation("fenladex_sdf039_documentation_par3"); }
        }

        public string fenladex_sdf039_user_message_par1
        {
            get { return GetTranslation("fenladex_sdf039_user_message_par1"); }
        }

        public string fenladex_sdf049_hint
        {
            get { return GetTranslation("fenladex_sdf049_hint"); }
        }

        public string fenladex_sdf049_message
        {
            get { return GetTranslation("fenladex_sdf049_message"); }
        }

        public string fenladex_sdf052_hint
        {
            get { return GetTranslation("fenladex_sdf052_hint"); }
        }

        public string fenladex_sdf052_message_par1
        {
            get { return GetTranslation("fenladex_sdf052_message_par1"); }
        }

        public string fenladex_sdf057_message_par1
        {
            get { return GetTranslation("fenladex_sdf057_message_par1"); }
        }

        public string fenladex_sdf073_hint
        {
            get { return GetTranslation("fenladex_sdf073_hint"); }
        }

        public string fenladex_sdf073_message
        {
            get { return GetTranslation("fenladex_sdf073_message"); }
        }

        public string fenladex_sdf074_hint
        {
            get { return GetTranslation("fenladex_sdf074_hint"); }
        }

        /// <summary>
        /// fenladex_sdf074 has a _hint, a _hint2_par1, a _hint3_par1 and a _message_par2 key. The
        /// numbered hints are separate keys, not parts that a getter joins.
        /// </summary>
        public string fenladex_sdf074_hint2_par1
        {
            get { return GetTranslation("fenladex_sdf074_hint2_par1"); }
        }

        public string fenladex_sdf074_hint3_par1
        {
            get { return GetTranslation("fenladex_sdf074_hint3_par1"); }
        }

        public string fenladex_sdf074_message_par2
        {
            get { return GetTranslation("fenladex_sdf074_message_par2"); }
        }

        public string fenladex_sdf075_hint_par1
        {
            get { return GetTranslation("fenladex_sdf075_hint_par1"); }
        }

        public string fenladex_sdf075_message_par1
        {
            get { return GetTranslation("fenladex_sdf075_message_par1"); }
        }

        public string fenladex_snc006_hint
        {
            get { return GetTranslation("fenladex_snc006_hint"); }
        }

        public string fenladex_snc006_user_message
        {
            get { return GetTranslation("fenladex_snc006_user_message"); }
        }

        public string fenladex_specify_field_name
        {
            get { return GetTranslation("fenladex_specify_field_name"); }
        }

        public string fenladex_sql_set_the_parameter_process
        {
            get { return GetTranslation("fenladex_sql_set_the_parameter_process"); }
        }

        public string fenladex_sync_error_pk_value_null_hint
        {
            get { return GetTranslation("fenladex_sync_error_pk_value_null_hint"); }
        }

        public string fenladex_target_excel_range
        {
            get { return GetTranslation("fenladex_target_excel_range"); }
        }

        /// <summary>
        /// fenladex_tools and fenladex_tools_tip are separate from fenladex_control_tools above,
        /// and reading one makes no call for the others.
        /// </summary>
        public string fenladex_tools
        {
            get { return GetTranslation("fenladex_tools"); }
        }

        public string fenladex_tools_tip
        {
            get { return GetTranslation("fenladex_tools_tip"); }
        }

        public string fenladex_translate_supertip
        {
            get { return GetTranslation("fenladex_translate_supertip"); }
        }

        public string fenladex_triggers
        {
            get { return GetTranslation("fenladex_triggers"); }
        }

        public string fenladex_ude006_hint
        {
            get { return GetTranslation("fenladex_ude006_hint"); }
        }

        public string fenladex_ude006_user_message_par5
        {
            get { return GetTranslation("fenladex_ude006_user_message_par5"); }
        }

        public string fenladex_ude007_user_message
        {
            get { return GetTranslation("fenladex_ude007_user_message"); }
        }

        public string fenladex_ude008_user_message
        {
            get { return GetTranslation("fenladex_ude008_user_message"); }
        }

        public string fenladex_ude037_hint
        {
            get { return GetTranslation("fenladex_ude037_hint"); }
        }

        public string fenladex_ude037_user_message
        {
            get { return GetTranslation("fenladex_ude037_user_message"); }
        }

        /// <summary>
        /// fenladex_ude060_msg to fenladex_ude064_msg are five keys of the same shape. Each has its
        /// own getter, and nothing computes a key from a number.
        /// </summary>
        public string fenladex_ude060_msg
        {
            get { return GetTranslation("fenladex_ude060_msg"); }
        }

        public string fenladex_ude061_msg
        {
            get { return GetTranslation("fenladex_ude061_msg"); }
        }

        public string fenladex_ude062_msg
        {
            get { return GetTranslation("fenladex_ude062_msg"); }
        }

        public string fenladex_ude063_msg
        {
            get { return GetTranslation("fenladex_ude063_msg"); }
        }

        public string fenladex_ude064_msg
        {
            get { return GetTranslation("fenladex_ude064_msg"); }
        }

        public string fenladex_ugc001_user_message_par2
        {
            get { return GetTranslation("fenladex_ugc001_user_message_par2"); }
        }

        public string fenladex_ugc002_user_message_par2
        {
            get { return GetTranslation("fenladex_ugc002_user_message_par2"); }
        }

        public string fenladex_unknown_column_tip_par1
        {
            get { return GetTranslation("fenladex_unknown_column_tip_par1"); }
        }

        public string fenladex_update_software_to_current_version
        {
            get { return GetTranslation("fenladex_update_software_to_current_version"); }
        }

        public string fenladex_uut004_user_message_par1
        {
            get { return GetTranslation("fenladex_uut004_user_message_par1"); }
        }

        /// <summary>
        /// fenladex_could_not_validate_database_for_version comes after the end of the second
        /// sorted run rather than among the other could_not keys. Its position has no effect, since
        /// the getter names its key directly.
        /// </summary>
        public string fenladex_could_not_validate_database_for_version
        {
            get { return GetTranslation("fenladex_could_not_validate_database_for_version"); }
        }
    }
}
