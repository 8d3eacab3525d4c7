using Draritix.Data;


namespace Draritix.Producer.Data {

/// <summary>
/// Current translation keys in <i>Ultimate Cockpit – Producer</i>.
/// </summary>
public partial class TranslationKeys : Draritix.Data.ITranslationKeys {

/// <summary>
/// Translation key 'fenladex_checksums'.
/// </summary>
public string fenladex_checksums {
    // Each getter returns a string literal identical to its own property name. Lookups depend on
    // that exact text, so renaming a property without also changing the literal, or the reverse,
    // makes the key miss in the translation store.
    get {
        // String literals are interned, so every call returns the same instance with no
        // allocation. Callers may read these keys in loops or when building forms without caching
        // them.
        return "fenladex_checksums" ;
    }
}

/// <summary>
/// Translation key 'fenladex_check_to_include_in_configuration'.
/// </summary>
public string fenladex_check_to_include_in_configuration {
    // The key text is case-sensitive as written. All keys here are lower case with underscores and
    // share the "fenladex_" prefix, and new entries should follow that pattern so they sort and group
    // with the rest.
    get {
        return "fenladex_check_to_include_in_configuration" ;
    }
}

/// <summary>
/// Translation key 'fenladex_c_h_event'.
/// </summary>
public string fenladex_c_h_event {
    get {
        return "fenladex_c_h_event" ;
    }
}

/// <summary>
/// Translation key 'fenladex_chichewa'.
/// </summary>
public string fenladex_chichewa {
    get {
        return "fenladex_chichewa" ;
    }
}

/// <summary>
/// Translation key 'fenladex_c_h_identity'.
/// </summary>
public string fenladex_c_h_identity {
    get {
        return "fenladex_c_h_identity" ;
    }
}

/// <summary>
/// Translation key 'fenladex_chinese'.
/// </summary>
public string fenladex_chinese {
    get {
        return "fenladex_chinese" ;
    }
}

/// <summary>
/// Translation key 'fenladex_choose_a'.
/// </summary>
public string fenladex_choose_a {
    get {
        return "fenladex_choose_a" ;
    }
}

/// <summary>
/// Translation key 'fenladex_choose_a_connection'.
/// </summary>
public string fenladex_choose_a_connection {
    get {
        return "fenladex_choose_a_connection" ;
    }
}

/// <summary>
/// Translation key 'fenladex_choose_a_value'.
/// </summary>
public string fenladex_choose_a_value {
    get {
        return "fenladex_choose_a_value" ;
    }
}

/// <summary>
/// Translation key 'fenladex_choose_a_value_form'.
/// </summary>
public string fenladex_choose_a_value_form {
    get {
        return "fenladex_choose_a_value_form" ;
    }
}

/// <summary>
/// Translation key 'fenladex_chuvash'.
/// </summary>
public string fenladex_chuvash {
    get {
        return "fenladex_chuvash" ;
    }
}

/// <summary>
/// Translation key 'fenladex_c_icon'.
/// </summary>
public string fenladex_c_icon {
    get {
        return "fenladex_c_icon" ;
    }
}

/// <summary>
/// Translation key 'fenladex_c_identity'.
/// </summary>
public string fenladex_c_identity {
    get {
        return "fenladex_c_identity" ;
    }
}

/// <summary>
/// Translation key 'fenladex_circular_reference_in_column_registering_pending_change'.
/// </summary>
public string fenladex_circular_reference_in_column_registering_pending_cha {
    get {
        return "fenladex_circular_reference_in_column_registering_pending_cha" ;
    }
}

/// <summary>
/// Translation key 'fenladex_circular_ref_in_column_registering_pending_change'.
/// </summary>
public string fenladex_circular_ref_in_column_registering_pending_change {
    // This key is separate from the "fenladex_circular_reference_in_column_registering_pending_cha"
    // key above, even though the two names are close. Each resolves to its own translation entry,
    // and neither falls back to the other.
    get {
        return "fenladex_circular_ref_in_column_registering_pending_change" ;
    }
}

/// <summary>
/// Translation key 'fenladex_c_label'.
/// </summary>
public string fenladex_c_label {
    get {
        return "fenladex_c_label" ;
    }
}

/// <summary>
/// Translation key 'fenladex_classifications'.
/// </summary>
public string fenladex_classifications {
    get {
        return "fenladex_classifications" ;
    }
}

/// <summary>
/// Translation key 'fenladex_clear'.
/// </summary>
public string fenladex_clear {
    get {
        return "fenladex_clear" ;
    }
}

/// <summary>
/// Translation key 'fenladex_clear_all'.
/// </summary>
public string fenladex_clear_all {
    get {
        return "fenladex_clear_all" ;
    }
}

/// <summary>
/// Translation key 'fenladex_clear_cache'.
/// </summary>
public string fenladex_clear_cache {
    get {
        return "fenladex_clear_cache" ;
    }
}

/// <summary>
/// Translation key 'fenladex_click_to_show_more'.
/// </summary>
public string fenladex_click_to_show_more {
    get {
        return "fenladex_click_to_show_more" ;
    }
}

/// <summary>
/// Translation key 'fenladex_client_character_set'.
/// </summary>
public string fenladex_client_character_set {
    get {
        // This key and "fenladex_client_charset" below are two separate lookup keys. Merging them
        // would break any caller that asks for the one that was removed.
        return "fenladex_client_character_set" ;
    }
}

/// <summary>
/// Translation key 'fenladex_client_charset'.
/// </summary>
public string fenladex_client_charset {
    get {
        // This key has a near twin, "fenladex_client_character_set". They are kept apart because
        // every interface member returns only its own literal.
        return "fenladex_client_charset" ;
    }
}

/// <summary>
/// Translation key 'fenladex_client_driver'.
/// </summary>
public string fenladex_client_driver {
    get {
        return "fenladex_client_driver" ;
    }
}

/// <summary>
/// Translation key 'fenladex_client_identifier'.
/// </summary>
public string fenladex_client_identifier {
    get {
        return "fenladex_client_identifier" ;
    }
}

/// <summary>
/// Translation key 'fenladex_client_info'.
/// </summary>
public string fenladex_client_info {
    get {
        return "fenladex_client_info" ;
    }
}

/// <summary>
/// Translation key 'fenladex_client_version'.
/// </summary>
public string fenladex_client_version {
    get {
        return "fenladex_client_version" ;
    }
}

/// <summary>
/// Translation key 'fenladex_clipboard'.
/// </summary>
public string fenladex_clipboard {
    get {
        return "fenladex_clipboard" ;
    }
}

/// <summary>
/// Translation key 'fenladex_close'.
/// </summary>
public string fenladex_close {
    get {
        return "fenladex_close" ;
    }
}

/// <summary>
/// Translation key 'fenladex_close_service_discovery_window'.
/// </summary>
public string fenladex_close_service_discovery_window {
    get {
        return "fenladex_close_service_discovery_window" ;
    }
}

/// <summary>
/// Translation key 'fenladex_close_window'.
/// </summary>
public string fenladex_close_window {
    get {
        return "fenladex_close_window" ;
    }
}

/// <summary>
/// Translation key 'fenladex_clr_platform_bits'.
/// </summary>
public string fenladex_clr_platform_bits {
    get {
        return "fenladex_clr_platform_bits" ;
    }
}

/// <summary>
/// Translation key 'fenladex_clr_platform_version'.
/// </summary>
public string fenladex_clr_platform_version {
    get {
        return "fenladex_clr_platform_version" ;
    }
}

/// <summary>
/// Translation key 'fenladex_clr_version'.
/// </summary>
public string fenladex_clr_version {
    get {
        return "fenladex_clr_version" ;
    }
}

/// <summary>
/// Translation key 'fenladex_c_nk'.
/// </summary>
public string fenladex_c_nk {
    // This is a short key kept exactly as named. Its singular and plural forms, "fenladex_c_nk" and
    // "fenladex_c_nks", are separate entries.
    get {
        return "fenladex_c_nk" ;
    }
}

/// <summary>
/// Translation key 'fenladex_c_nks'.
/// </summary>
public string fenladex_c_nks {
    get {
        return "fenladex_c_nks" ;
    }
}

/// <summary>
/// Translation key 'fenladex_cnt_users_systemusers'.
/// </summary>
public string fenladex_cnt_users_systemusers {
    get {
        return "fenladex_cnt_users_systemusers" ;
    }
}

/// <summary>
/// Translation key 'fenladex_code'.
/// </summary>
public string fenladex_code {
    get {
        return "fenladex_code" ;
    }
}

/// <summary>
/// Translation key 'fenladex_code_column_postfix'.
/// </summary>
public string fenladex_code_column_postfix {
    get {
        return "fenladex_code_column_postfix" ;
    }
}

/// <summary>
/// Translation key 'fenladex_code_details'.
/// </summary>
public string fenladex_code_details {
    get {
        return "fenladex_code_details" ;
    }
}

/// <summary>
/// Translation key 'fenladex_code_field'.
/// </summary>
public string fenladex_code_field {
    get {
        return "fenladex_code_field" ;
    }
}

/// <summary>
/// Translation key 'fenladex_code_helpdesk'.
/// </summary>
public string fenladex_code_helpdesk {
    get {
        // Singular and plural keys, such as "fenladex_code_helpdesk" and "fenladex_code_helpdesks", are
        // never derived from each other. Each one needs its own translation text.
        return "fenladex_code_helpdesk" ;
    }
}

/// <summary>
/// Translation key 'fenladex_code_helpdesks'.
/// </summary>
public string fenladex_code_helpdesks {
    get {
        return "fenladex_code_helpdesks" ;
    }
}

/// <summary>
/// Translation key 'fenladex_code_language'.
/// </summary>
public string fenladex_code_language {
    get {
        return "fenladex_code_language" ;
    }
}

/// <summary>
/// Translation key 'fenladex_code_language_tip'.
/// </summary>
public string fenladex_code_language_tip {
    get {
        return "fenladex_code_language_tip" ;
    }
}

/// <summary>
/// Translation key 'fenladex_code_license'.
/// </summary>
public string fenladex_code_license {
    get {
        // This key and "fenladex_code_licenses" are distinct entries. Adding or removing an "s"
        // changes which text the lookup finds.
        return "fenladex_code_license" ;
    }
}

/// <summary>
/// Translation key 'fenladex_code_licenses'.
/// </summary>
public string fenladex_code_licenses {
    get {
        return "fenladex_code_licenses" ;
    }
}

/// <summary>
/// Translation key 'fenladex_code_list'.
/// </summary>
public string fenladex_code_list {
    get {
        return "fenladex_code_list" ;
    }
}

/// <summary>
/// Translation key 'fenladex_code_new_application'.
/// </summary>
public string fenladex_code_new_application {
    get {
        return "fenladex_code_new_application" ;
    }
}

/// <summary>
/// Translation key 'fenladex_codes'.
/// </summary>
public string fenladex_codes {
    get {
        return "fenladex_codes" ;
    }
}

/// <summary>
/// Translation key 'fenladex_code_value'.
/// </summary>
public string fenladex_code_value {
    get {
        return "fenladex_code_value" ;
    }
}

/// <summary>
/// Translation key 'fenladex_code_value_details'.
/// </summary>
public string fenladex_code_value_details {
    get {
        return "fenladex_code_value_details" ;
    }
}

/// <summary>
/// Translation key 'fenladex_code_value_list'.
/// </summary>
public string fenladex_code_value_list {
    get {
        return "fenladex_code_value_list" ;
    }
}

/// <summary>
/// Translation key 'fenladex_code_values'.
/// </summary>
public string fenladex_code_values {
    get {
        return "fenladex_code_values" ;
    }
}

/// <summary>
/// Translation key 'fenladex_code_view_name_template'.
/// </summary>
public string fenladex_code_view_name_template {
    get {
        // The "_name_template" keys and the "_template" keys below form four separate entries in
        // singular and plural. None of them is built from another at run time.
        return "fenladex_code_view_name_template" ;
    }
}

/// <summary>
/// Translation key 'fenladex_code_view_name_templates'.
/// </summary>
public string fenladex_code_view_name_templates {
    get {
        return "fenladex_code_view_name_templates" ;
    }
}

/// <summary>
/// Translation key 'fenladex_code_view_template'.
/// </summary>
public string fenladex_code_view_template {
    get {
        return "fenladex_code_view_template" ;
    }
}

/// <summary>
/// Translation key 'fenladex_code_view_templates'.
/// </summary>
public string fenladex_code_view_templates {
    get {
        return "fenladex_code_view_templates" ;
    }
}

/// <summary>
/// Translation key 'fenladex_collision_when_moving_block'.
/// </summary>
public string fenladex_collision_when_moving_block {
    get {
        return "fenladex_collision_when_moving_block" ;
    }
}

/// <summary>
/// Translation key 'fenladex_colon_as_separator'.
/// </summary>
public string fenladex_colon_as_separator {
    get {
        return "fenladex_colon_as_separator" ;
    }
}

/// <summary>
/// Translation key 'fenladex_column'.
/// </summary>
public string fenladex_column {
    get {
        return "fenladex_column" ;
    }
}

/// <summary>
/// Translation key 'fenladex_column_column_prefix'.
/// </summary>
public string fenladex_column_column_prefix {
    get {
        // This is a column-related key. The "fenladex_column_" entries are plain keys like every
        // other member here, and no column metadata is read in this class.
        return "fenladex_column_column_prefix" ;
    }
}

/// <summary>
/// Translation key 'fenladex_column_column_type'.
/// </summary>
public string fenladex_column_column_type {
    get {
        return "fenladex_column_column_type" ;
    }
}

/// <summary>
/// Translation key 'fenladex_column_created_by'.
/// </summary>
public string fenladex_column_created_by {
    get {
        return "fenladex_column_created_by" ;
    }
}

/// <summary>
/// Translation key 'fenladex_column_created_in'.
/// </summary>
public string fenladex_column_created_in {
    get {
        return "fenladex_column_created_in" ;
    }
}

/// <summary>
/// Translation key 'fenladex_column_date_created'.
/// </summary>
public string fenladex_column_date_created {
    get {
        return "fenladex_column_date_created" ;
    }
}

/// <summary>
/// Translation key 'fenladex_column_date_interface_created'.
/// </summary>
public string fenladex_column_date_interface_created {
    get {
        return "fenladex_column_date_interface_created" ;
    }
}

/// <summary>
/// Translation key 'fenladex_column_date_interface_last_updated'.
/// </summary>
public string fenladex_column_date_interface_last_updated {
    get {
        return "fenladex_column_date_interface_last_updated" ;
    }
}

/// <summary>
/// Translation key 'fenladex_column_date_last_updated'.
/// </summary>
public string fenladex_column_date_last_updated {
    get {
        return "fenladex_column_date_last_updated" ;
    }
}

/// <summary>
/// Translation key 'fenladex_column_expression_not_found_or_incorrect'.
/// </summary>
public string fenladex_column_expression_not_found_or_incorrect {
    get {
        return "fenladex_column_expression_not_found_or_incorrect" ;
    }
}

/// <summary>
/// Translation key 'fenladex_column_history_active_when_filled'.
/// </summary>
public string fenladex_column_history_active_when_filled {
    get {
        return "fenladex_column_history_active_when_filled" ;
    }
}

/// <summary>
/// Translation key 'fenladex_column_history_date_ends'.
/// </summary>
public string fenladex_column_history_date_ends {
    get {
        return "fenladex_column_history_date_ends" ;
    }
}

/// <summary>
/// Translation key 'fenladex_column_history_date_starts'.
/// </summary>
public string fenladex_column_history_date_starts {
    get {
        return "fenladex_column_history_date_starts" ;
    }
}

/// <summary>
/// Translation key 'fenladex_column_history_event'.
/// </summary>
public string fenladex_column_history_event {
    get {
        return "fenladex_column_history_event" ;
    }
}

/// <summary>
/// Translation key 'fenladex_column_history_id'.
/// </summary>
public string fenladex_column_history_id {
    get {
        return "fenladex_column_history_id" ;
    }
}

/// <summary>
/// Translation key 'fenladex_column_history_identity'.
/// </summary>
public string fenladex_column_history_identity {
    get {
        return "fenladex_column_history_identity" ;
    }
}

/// <summary>
/// Translation key 'fenladex_column_id'.
/// </summary>
public string fenladex_column_id {
    get {
        return "fenladex_column_id" ;
    }
}

/// <summary>
/// Translation key 'fenladex_column_identity'.
/// </summary>
public string fenladex_column_identity {
    get {
        return "fenladex_column_identity" ;
    }
}

/// <summary>
/// Translation key 'fenladex_column_name'.
/// </summary>
public string fenladex_column_name {
    get {
        return "fenladex_column_name" ;
    }
}

/// <summary>
/// Translation key 'fenladex_column_name_must_be_unique'.
/// </summary>
public string fenladex_column_name_must_be_unique {
    get {
        // This key names a message text only. Nothing in this getter checks whether column names
        // are unique.
        return "fenladex_column_name_must_be_unique" ;
    }
}

/// <summary>
/// Translation key 'fenladex_column_names'.
/// </summary>
public string fenladex_column_names {
    get {
        return "fenladex_column_names" ;
    }
}

/// <summary>
/// Translation key 'fenladex_column_orig_system_group'.
/// </summary>
public string fenladex_column_orig_system_group {
    get {
        return "fenladex_column_orig_system_group" ;
    }
}

/// <summary>
/// Translation key 'fenladex_column_orig_system_reference'.
/// </summary>
public string fenladex_column_orig_system_reference {
    get {
        return "fenladex_column_orig_system_reference" ;
    }
}

/// <summary>
/// Translation key 'fenladex_column_position'.
/// </summary>
public string fenladex_column_position {
    get {
        return "fenladex_column_position" ;
    }
}

/// <summary>
/// Translation key 'fenladex_column_positions'.
/// </summary>
public string fenladex_column_positions {
    get {
        return "fenladex_column_positions" ;
    }
}

/// <summary>
/// Translation key 'fenladex_column_referenced'.
/// </summary>
public string fenladex_column_referenced {
    get {
        return "fenladex_column_referenced" ;
    }
}

/// <summary>
/// Translation key 'fenladex_columns'.
/// </summary>
public string fenladex_columns {
    get {
        return "fenladex_columns" ;
    }
}

/// <summary>
/// Translation key 'fenladex_column_session_created'.
/// </summary>
public string fenladex_column_session_created {
    get {
        return "fenladex_column_session_created" ;
    }
}

/// <summary>
/// Translation key 'fenladex_column_session_updated'.
/// </summary>
public string fenladex_column_session_updated {
    get {
        return "fenladex_column_session_updated" ;
    }
}

/// <summary>
/// Translation key 'fenladex_column_specifications'.
/// </summary>
public string fenladex_column_specifications {
    get {
        return "fenladex_column_specifications" ;
    }
}

/// <summary>
/// Translation key 'fenladex_column_transaction_created'.
/// </summary>
public string fenladex_column_transaction_created {
    get {
        return "fenladex_column_transaction_created" ;
    }
}

/// <summary>
/// Translation key 'fenladex_column_transaction_updated'.
/// </summary>
public string fenladex_column_transaction_updated {
    get {
        return "fenladex_column_transaction_updated" ;
    }
}

/// <summary>
/// Translation key 'fenladex_column_updated_by'.
/// </summary>
public string fenladex_column_updated_by {
    get {
        return "fenladex_column_updated_by" ;
    }
}

/// <summary>
/// Translation key 'fenladex_column_updated_in'.
/// </summary>
public string fenladex_column_updated_in {
    get {
        return "fenladex_column_updated_in" ;
    }
}

/// <summary>
/// Translation key 'fenladex_command'.
/// </summary>
public string fenladex_command {
    get {
        return "fenladex_command" ;
    }
}

/// <summary>
/// Translation key 'fenladex_command_line'.
/// </summary>
public string fenladex_command_line {
    get {
        return "fenladex_command_line" ;
    }
}

/// <summary>
/// Translation key 'fenladex_comment'.
/// </summary>
public string fenladex_comment {
    get {
        return "fenladex_comment" ;
    }
}

/// <summary>
/// Translation key 'fenladex_comment_block'.
/// </summary>
public string fenladex_comment_block {
    get {
        return "fenladex_comment_block" ;
    }
}

/// <summary>
/// Translation key 'fenladex_comment_given'.
/// </summary>
public string fenladex_comment_given {
    get {
        return "fenladex_comment_given" ;
    }
}

/// <summary>
/// Translation key 'fenladex_comments'.
/// </summary>
public string fenladex_comments {
    get {
        return "fenladex_comments" ;
    }
}

/// <summary>
/// Translation key 'fenladex_comments_given'.
/// </summary>
public string fenladex_comments_given {
    get {
        return "fenladex_comments_given" ;
    }
}

/// <summary>
/// Translation key 'fenladex_company'.
/// </summary>
public string fenladex_company {
    get {
        return "fenladex_company" ;
    }
}

/// <summary>
/// Translation key 'fenladex_compare'.
/// </summary>
public string fenladex_compare {
    get {
        return "fenladex_compare" ;
    }
}

/// <summary>
/// Translation key 'fenladex_compare_properties'.
/// </summary>
public string fenladex_compare_properties {
    get {
        return "fenladex_compare_properties" ;
    }
}

/// <summary>
/// Translation key 'fenladex_comp_max_number'.
/// </summary>
public string fenladex_comp_max_number {
    get {
        return "fenladex_comp_max_number" ;
    }
}

/// <summary>
/// Translation key 'fenladex_composition'.
/// </summary>
public string fenladex_composition {
    get {
        return "fenladex_composition" ;
    }
}

/// <summary>
/// Translation key 'fenladex_composition_about_supertip'.
/// </summary>
public string fenladex_composition_about_supertip {
    get {
        // Keys ending in "_supertip" are separate from the label key of the same base name. For
        // example, "fenladex_composition_about_supertip" does not resolve the same way as a plain
        // "fenladex_composition" key.
        return "fenladex_composition_about_supertip" ;
    }
}

/// <summary>
/// Translation key 'fenladex_composition_always_load_from_remote_location'.
/// </summary>
public string fenladex_composition_always_load_from_remote_location {
    get {
        // This label key has a "_tip" counterpart below. The two must stay distinct so the label
        // and its hint can carry different texts.
        return "fenladex_composition_always_load_from_remote_location" ;
    }
}

/// <summary>
/// Translation key 'fenladex_composition_always_load_from_remote_location_tip'.
/// </summary>
public string fenladex_composition_always_load_from_remote_location_tip {
    get {
        return "fenladex_composition_always_load_from_remote_location_tip" ;
    }
}

/// <summary>
/// Translation key 'fenladex_composition_archive_document_supertip'.
/// </summary>
public string fenladex_composition_archive_document_supertip {
    get {
        return "fenladex_composition_archive_document_supertip" ;
    }
}

/// <summary>
/// Translation key 'fenladex_composition_archive_document_to_dms'.
/// </summary>
public string fenladex_composition_archive_document_to_dms {
    get {
        return "fenladex_composition_archive_document_to_dms" ;
    }
}

/// <summary>
/// Translation key 'fenladex_composition_blk_active_flag_tip'.
/// </summary>
public string fenladex_composition_blk_active_flag_tip {
    get {
        // The "fenladex_composition_blk_" keys are tip texts grouped by prefix. Each one is still
        // looked up on its own, and the prefix carries no lookup behaviour.
        return "fenladex_composition_blk_active_flag_tip" ;
    }
}

/// <summary>
/// Translation key 'fenladex_composition_blk_code_tip'.
/// </summary>
public string fenladex_composition_blk_code_tip {
    get {
        return "fenladex_composition_blk_code_tip" ;
    }
}

/// <summary>
/// Translation key 'fenladex_composition_blk_comment_tip'.
/// </summary>
public string fenladex_composition_blk_comment_tip {
    get {
        return "fenladex_composition_blk_comment_tip" ;
    }
}

/// <summary>
/// Translation key 'fenladex_composition_blk_filter_clause_tip'.
/// </summary>
public string fenladex_composition_blk_filter_clause_tip {
    get {
        return "fenladex_composition_blk_filter_clause_tip" ;
    }
}

/// <summary>
/// Translation key 'fenladex_composition_blk_label_plural_tip'.
/// </summary>
public string fenladex_composition_blk_label_plural_tip {
    get {
        return "fenladex_composition_blk_label_plural_tip" ;
    }
}

/// <summary>
/// Translation key 'fenladex_composition_blk_label_singular_tip'.
/// </summary>
public string fenladex_composition_blk_label_singular_tip {
    get {
        return "fenladex_composition_blk_label_singular_tip" ;
    }
}

/// <summary>
/// Translation key 'fenladex_composition_blk_select_business_object_tip'.
/// </summary>
public string fenladex_composition_blk_select_business_object_tip {
    get {
        return "fenladex_composition_blk_select_business_object_tip" ;
    }
}

/// <summary>
/// Translation key 'fenladex_composition_blk_select_clause_tip'.
/// </summary>
public string fenladex_composition_blk_select_clause_tip {
    get {
        return "fenladex_composition_blk_select_clause_tip" ;
    }
}

/// <summary>
/// Translation key 'fenladex_composition_blk_select_filter_clause_tip'.
/// </summary>
public string fenladex_composition_blk_select_filter_clause_tip {
    get {
        // "fenladex_composition_blk_select_filter_clause_tip" and
        // "fenladex_composition_blk_filter_clause_tip" are different keys. Either one can be changed
        // without affecting the other.
        return "fenladex_composition_blk_select_filter_clause_tip" ;
    }
}

/// <summary>
/// Translation key 'fenladex_composition_blk_select_ordering_clause_tip'.
/// </summary>
public string fenladex_composition_blk_select_ordering_clause_tip {
    get {
        return "fenladex_composition_blk_select_ordering_clause_tip" ;
    }
}

/// <summary>
/// Translation key 'fenladex_composition_blk_usage_mode_tip'.
/// </summary>
public string fenladex_composition_blk_usage_mode_tip {
    get {
        return "fenladex_composition_blk_usage_mode_tip" ;
    }
}

/// <summary>
/// Translation key 'fenladex_composition_building'.
/// </summary>
public string fenladex_composition_building {
    get {
        return "fenladex_composition_building" ;
    }
}

/// <summary>
/// Translation key 'fenladex_composition_building_block'.
/// </summary>
public string fenladex_composition_building_block {
    get {
        return "fenladex_composition_building_block" ;
    }
}

/// <summary>
/// Translation key 'fenladex_composition_building_blocks'.
/// </summary>
public string fenladex_composition_building_blocks {
    get {
        return "fenladex_composition_building_blocks" ;
    }
}

/// <summary>
/// Translation key 'fenladex_composition_building_block_supertip'.
/// </summary>
public string fenladex_composition_building_block_supertip {
    get {
        return "fenladex_composition_building_block_supertip" ;
    }
}

/// <summary>
/// Translation key 'fenladex_composition_cannot_find_field'.
/// </summary>
public string fenladex_composition_cannot_find_field {
    get {
        return "fenladex_composition_cannot_find_field" ;
    }
}

/// <summary>
/// Translation key 'fenladex_composition_cannot_find_parameter'.
/// </summary>
public string fenladex_composition_cannot_find_parameter {
    get {
        return "fenladex_composition_cannot_find_parameter" ;
    }
}

/// <summary>
/// Translation key 'fenladex_composition_central_model'.
/// </summary>
public string fenladex_composition_central_model {
    get {
        return "fenladex_composition_central_model" ;
    }
}

/// <summary>
/// Translation key 'fenladex_composition_code_language_tip'.
/// </summary>
public string fenladex_composition_code_language_tip {
    get {
        return "fenladex_composition_code_language_tip" ;
    }
}

/// <summary>
/// Translation key 'fenladex_composition_composition_mdl_comment_tip'.
/// </summary>
public string fenladex_composition_composition_mdl_comment_tip {
    get {
        return "fenladex_composition_composition_mdl_comment_tip" ;
    }
}

/// <summary>
/// Translation key 'fenladex_composition_configuration'.
/// </summary>
public string fenladex_composition_configuration {
    get {
        return "fenladex_composition_configuration" ;
    }
}

/// <summary>
/// Translation key 'fenladex_composition_configuration_supertip'.
/// </summary>
public string fenladex_composition_configuration_supertip {
    get {
        return "fenladex_composition_configuration_supertip" ;
    }
}

/// <summary>
/// Translation key 'fenladex_composition_connect'.
/// </summary>
public string fenladex_composition_connect {
    get {
        return "fenladex_composition_connect" ;
    }
}

/// <summary>
/// Translation key 'fenladex_composition_connection'.
/// </summary>
public string fenladex_composition_connection {
    get {
        return "fenladex_composition_connection" ;
    }
}

/// <summary>
/// Translation key 'fenladex_composition_connect_supertip'.
/// </summary>
public string fenladex_composition_connect_supertip {
    get {
        return "fenladex_composition_connect_supertip" ;
    }
}

/// <summary>
/// Translation key 'fenladex_composition_customizations'.
/// </summary>
public string fenladex_composition_customizations {
    get {
        return "fenladex_composition_customizations" ;
    }
}

/// <summary>
/// Translation key 'fenladex_composition_debug_and_analysis'.
/// </summary>
public string fenladex_composition_debug_and_analysis {
    get {
        return "fenladex_composition_debug_and_analysis" ;
    }
}

/// <summary>
/// Translation key 'fenladex_composition_design_mode'.
/// </summary>
public string fenladex_composition_design_mode {
    get {
        return "fenladex_composition_design_mode" ;
    }
}

/// <summary>
/// Translation key 'fenladex_composition_design_mode_supertip'.
/// </summary>
public string fenladex_composition_design_mode_supertip {
    get {
        return "fenladex_composition_design_mode_supertip" ;
    }
}

/// <summary>
/// Translation key 'fenladex_composition_disconnect'.
/// </summary>
public string fenladex_composition_disconnect {
    get {
        return "fenladex_composition_disconnect" ;
    }
}

/// <summary>
/// Translation key 'fenladex_composition_disconnect_supertip'.
/// </summary>
public string fenladex_composition_disconnect_supertip {
    get {
        return "fenladex_composition_disconnect_supertip" ;
    }
}

/// <summary>
/// Translation key 'fenladex_composition_document_management'.
/// </summary>
public string fenladex_composition_document_management {
    get {
        return "fenladex_composition_document_management" ;
    }
}

/// <summary>
/// Translation key 'fenladex_composition_edit_model'.
/// </summary>
public string fenladex_composition_edit_model {
    get {
        return "fenladex_composition_edit_model" ;
    }
}

/// <summary>
/// Translation key 'fenladex_composition_edit_model_supertip'.
/// </summary>
public string fenladex_composition_edit_model_supertip {
    get {
        return "fenladex_composition_edit_model_supertip" ;
    }
}

/// <summary>
/// Translation key 'fenladex_composition_edit_parameters'.
/// </summary>
public string fenladex_composition_edit_parameters {
    get {
        return "fenladex_composition_edit_parameters" ;
    }
}

/// <summary>
/// Translation key 'fenladex_composition_exit'.
/// </summary>
public string fenladex_composition_exit {
    get {
        return "fenladex_composition_exit" ;
    }
}

/// <summary>
/// Translation key 'fenladex_composition_export_model'.
/// </summary>
public string fenladex_composition_export_model {
    get {
        return "fenladex_composition_export_model" ;
    }
}

/// <summary>
/// Translation key 'fenladex_composition_extension'.
/// </summary>
public string fenladex_composition_extension {
    get {
        return "fenladex_composition_extension" ;
    }
}

/// <summary>
/// Translation key 'fenladex_composition_extensions'.
/// </summary>
public string fenladex_composition_extensions {
    get {
        return "fenladex_composition_extensions" ;
    }
}

/// <summary>
/// Translation key 'fenladex_composition_fid_documentation_tip'.
/// </summary>
public string fenladex_composition_fid_documentation_tip {
    get {
        // The "fenladex_composition_fid_" keys are likewise independent tip keys that share a prefix.
        return "fenladex_composition_fid_documentation_tip" ;
    }
}

/// <summary>
/// Translation key 'fenladex_composition_fid_internal_datatype_tip'.
/// </summary>
public string fenladex_composition_fid_internal_datatype_tip {
    get {
        return "fenladex_composition_fid_internal_datatype_tip" ;
    }
}

/// <summary>
/// Translation key 'fenladex_composition_fid_label_singular_tip'.
/// </summary>
public string fenladex_composition_fid_label_singular_tip {
    get {
        return "fenladex_composition_fid_label_singular_tip" ;
    }
}

/// <summary>
/// Translation key 'fenladex_composition_fid_max_length_tip'.
/// </summary>
public string fenladex_composition_fid_max_length_tip {
    get {
        return "fenladex_composition_fid_max_length_tip" ;
    }
}

/// <summary>
/// Translation key 'fenladex_composition_fid_name_tip'.
/// </summary>
public string fenladex_composition_fid_name_tip {
    get {
        return "fenladex_composition_fid_name_tip" ;
    }
}

/// <summary>
/// Translation key 'fenladex_composition_fid_precision_tip'.
/// </summary>
public string fenladex_composition_fid_precision_tip {
    get {
        return "fenladex_composition_fid_precision_tip" ;
    }
}

/// <summary>
/// Translation key 'fenladex_composition_fid_scale_tip'.
/// </summary>
public string fenladex_composition_fid_scale_tip {
    get {
        return "fenladex_composition_fid_scale_tip" ;
    }
}

/// <summary>
/// Translation key 'fenladex_composition_file'.
/// </summary>
public string fenladex_composition_file {
    get {
        return "fenladex_composition_file" ;
    }
}

/// <summary>
/// Translation key 'fenladex_composition_help'.
/// </summary>
public string fenladex_composition_help {
    get {
        return "fenladex_composition_help" ;
    }
}

/// <summary>
/// Translation key 'fenladex_composition_help_supertip'.
/// </summary>
public string fenladex_composition_help_supertip {
    get {
        return "fenladex_composition_help_supertip" ;
    }
}

/// <summary>
/// Translation key 'fenladex_composition_hok_active_flag_tip'.
/// </summary>
public string fenladex_composition_hok_active_flag_tip {
    get {
        // This class is partial and implements Draritix.Data.ITranslationKeys. Every interface
        // member must appear in some part of the class, so removing a property here breaks the
        // build unless the interface changes too.
        return "fenladex_composition_hok_active_flag_tip" ;
    }
}

}
}
