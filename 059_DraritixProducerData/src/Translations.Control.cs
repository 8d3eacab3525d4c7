namespace Draritix.Producer.Data
{
    /// <summary>
    /// Typed translations that the Excel add-in (057) reads and that no other fragment of this class holds.
    /// As in the plain fragments, the key passed to GetTranslation is the property name.
    /// </summary>
    public partial class Translations : Draritix.Data.TranslationsBase
    {
        public string fenladex_all_files
        {
            get { return GetTranslation("fenladex_all_files"); }
        }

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

        public string fenladex_cannot_evaluate_formula_par1
        {
            get { return GetTranslation("fenladex_cannot_evaluate_formula_par1"); }
        }

        public string fenladex_cannot_find_field_in_column_expression_for_block
        {
            get { return GetTranslation("fenladex_cannot_find_field_in_column_expression_for_block"); }
        }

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

        public string fenladex_control_label_plural_text
        {
            get { return GetTranslation("fenladex_control_label_plural_text"); }
        }

        public string fenladex_control_label_singular_text
        {
            get { return GetTranslation("fenladex_control_label_singular_text"); }
        }

        public string fenladex_control_layout_worksheet_missing_should_add_question
        {
            get { return GetTranslation("fenladex_control_layout_worksheet_missing_should_add_question"); }
        }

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

        public string fenladex_control_renumber_block_index_deleted_p4
        {
            get { return GetTranslation("fenladex_control_renumber_block_index_deleted_p4"); }
        }

        public string fenladex_control_renumber_block_index_p5
        {
            get { return GetTranslation("fenladex_control_renumber_block_index_p5"); }
        }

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

        public string fenladex_cuy003_user_message
        {
            get { return GetTranslation("fenladex_cuy003_user_message"); }
        }

        public string fenladex_cuy004_user_message
        {
            get { return GetTranslation("fenladex_cuy004_user_message"); }
        }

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

        public string fenladex_install_xlam_excel_running_msg
        {
            get { return GetTranslation("fenladex_install_xlam_excel_running_msg"); }
        }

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

        public string fenladex_make_sure_excel_not_in_cell_edit_mode_or_calculating
        {
            get { return GetTranslation("fenladex_make_sure_excel_not_in_cell_edit_mode_or_calculating"); }
        }

        public string fenladex_matrix_expression
        {
            get { return GetTranslation("fenladex_matrix_expression"); }
        }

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
    }
}
