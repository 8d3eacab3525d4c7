namespace Draritix.Producer.Data 
{
public partial class Translations  : Draritix.Data.TranslationsBase 
 {
  /// <summary>Translate <see cref="fenladex_expr_get_last_identity" />.</summary>
  public string fenladex_expr_get_last_identity {
      get {
         return this.GetTranslation("fenladex_expr_get_last_identity");
         }
      }
  /// <summary>Translate <see cref="fenladex_expr_register_interaction" />.</summary>
  public string fenladex_expr_register_interaction {
      get {
         return this.GetTranslation("fenladex_expr_register_interaction");
         }
      }
  /// <summary>Translate <see cref="fenladex_expr_register_interactions" />.</summary>
  public string fenladex_expr_register_interactions {
      get {
         return this.GetTranslation("fenladex_expr_register_interactions");
         }
      }
  /// <summary>Translate <see cref="fenladex_expr_restricted_logon" />.</summary>
  public string fenladex_expr_restricted_logon {
      get {
         return this.GetTranslation("fenladex_expr_restricted_logon");
         }
      }
  /// <summary>Translate <see cref="fenladex_expr_session_user_identity" />.</summary>
  public string fenladex_expr_session_user_identity {
      get {
         return this.GetTranslation("fenladex_expr_session_user_identity");
         }
      }
  /// <summary>Translate <see cref="fenladex_expr_set_point_in_time" />.</summary>
  public string fenladex_expr_set_point_in_time {
      get {
         return this.GetTranslation("fenladex_expr_set_point_in_time");
         }
      }
  /// <summary>Translate <see cref="fenladex_expr_set_session_info" />.</summary>
  public string fenladex_expr_set_session_info {
      get {
         return this.GetTranslation("fenladex_expr_set_session_info");
         }
      }
  /// <summary>Translate <see cref="fenladex_expr_translate_keys" />.</summary>
  public string fenladex_expr_translate_keys {
      get {
         return this.GetTranslation("fenladex_expr_translate_keys");
         }
      }
  /// <summary>Translate <see cref="fenladex_expr_unset_session_info" />.</summary>
  public string fenladex_expr_unset_session_info {
      get {
         return this.GetTranslation("fenladex_expr_unset_session_info");
         }
      }
  /// <summary>Translate <see cref="fenladex_extensive_details" />.</summary>
  public string fenladex_extensive_details {
      get {
         return this.GetTranslation("fenladex_extensive_details");
         }
      }
  /// <summary>Translate <see cref="fenladex_facts" />.</summary>
  public string fenladex_facts {
      get {
         return this.GetTranslation("fenladex_facts");
         }
      }
  /// <summary>Translate <see cref="fenladex_facts_form" />.</summary>
  public string fenladex_facts_form {
      get {
         return this.GetTranslation("fenladex_facts_form");
         }
      }
  /// <summary>Translate <see cref="fenladex_failed_rows_remained_selected" />.</summary>
  public string fenladex_failed_rows_remained_selected {
      get {
         return this.GetTranslation("fenladex_failed_rows_remained_selected");
         }
      }
  /// <summary>Translate <see cref="fenladex_failures_in_business_rule_for_are_with_message" />.</summary>
  public string fenladex_failures_in_business_rule_for_are_with_message {
      get {
         return this.GetTranslation("fenladex_failures_in_business_rule_for_are_with_message");
         }
      }
  /// <summary>Translate <see cref="fenladex_faroese" />.</summary>
  public string fenladex_faroese {
      get {
         return this.GetTranslation("fenladex_faroese");
         }
      }
  /// <summary>Translate <see cref="fenladex_faulting_references" />.</summary>
  public string fenladex_faulting_references {
      get {
         return this.GetTranslation("fenladex_faulting_references");
         }
      }
  /// <summary>Translate <see cref="fenladex_favorite" />.</summary>
  public string fenladex_favorite {
      get {
         return this.GetTranslation("fenladex_favorite");
         }
      }
  /// <summary>Translate <see cref="fenladex_favorites" />.</summary>
  public string fenladex_favorites {
      get {
         return this.GetTranslation("fenladex_favorites");
         }
      }
  /// <summary>Translate <see cref="fenladex_feedback_could_not_be_delivered" />.</summary>
  public string fenladex_feedback_could_not_be_delivered {
      get {
         return this.GetTranslation("fenladex_feedback_could_not_be_delivered");
         }
      }
  /// <summary>Translate <see cref="fenladex_feedback_received_with_response" />.</summary>
  public string fenladex_feedback_received_with_response {
      get {
         return this.GetTranslation("fenladex_feedback_received_with_response");
         }
      }
  /// <summary>Translate <see cref="fenladex_feedback_supertip" />.</summary>
  public string fenladex_feedback_supertip {
      get {
         return this.GetTranslation("fenladex_feedback_supertip");
         }
      }
  /// <summary>Translate <see cref="fenladex_feedback_window_title" />.</summary>
  public string fenladex_feedback_window_title {
      get {
         return this.GetTranslation("fenladex_feedback_window_title");
         }
      }
  /// <summary>Translate <see cref="fenladex_fid_default_value_tip" />.</summary>
  public string fenladex_fid_default_value_tip {
      get {
         return this.GetTranslation("fenladex_fid_default_value_tip");
         }
      }
  /// <summary>Translate <see cref="fenladex_fid_description_channel_tip" />.</summary>
  public string fenladex_fid_description_channel_tip {
      get {
         return this.GetTranslation("fenladex_fid_description_channel_tip");
         }
      }
  /// <summary>Translate <see cref="fenladex_fid_description_display_type_tip" />.</summary>
  public string fenladex_fid_description_display_type_tip {
      get {
         return this.GetTranslation("fenladex_fid_description_display_type_tip");
         }
      }
  /// <summary>Translate <see cref="fenladex_fid_description_origin_tip" />.</summary>
  public string fenladex_fid_description_origin_tip {
      get {
         return this.GetTranslation("fenladex_fid_description_origin_tip");
         }
      }
  /// <summary>Translate <see cref="fenladex_fid_description_value_tip" />.</summary>
  public string fenladex_fid_description_value_tip {
      get {
         return this.GetTranslation("fenladex_fid_description_value_tip");
         }
      }
  /// <summary>Translate <see cref="fenladex_fid_expression_flag_tip" />.</summary>
  public string fenladex_fid_expression_flag_tip {
      get {
         return this.GetTranslation("fenladex_fid_expression_flag_tip");
         }
      }
  /// <summary>Translate <see cref="fenladex_fid_expression_sync_back_field_tip" />.</summary>
  public string fenladex_fid_expression_sync_back_field_tip {
      get {
         return this.GetTranslation("fenladex_fid_expression_sync_back_field_tip");
         }
      }
  /// <summary>Translate <see cref="fenladex_fid_expression_tip" />.</summary>
  public string fenladex_fid_expression_tip {
      get {
         return this.GetTranslation("fenladex_fid_expression_tip");
         }
      }
  /// <summary>Translate <see cref="fenladex_fid_list_code_field_tip" />.</summary>
  public string fenladex_fid_list_code_field_tip {
      get {
         return this.GetTranslation("fenladex_fid_list_code_field_tip");
         }
      }
  /// <summary>Translate <see cref="fenladex_fid_list_source_tip" />.</summary>
  public string fenladex_fid_list_source_tip {
      get {
         return this.GetTranslation("fenladex_fid_list_source_tip");
         }
      }
  /// <summary>Translate <see cref="fenladex_fid_list_value_field_tip" />.</summary>
  public string fenladex_fid_list_value_field_tip {
      get {
         return this.GetTranslation("fenladex_fid_list_value_field_tip");
         }
      }
  /// <summary>Translate <see cref="fenladex_fid_read_only_flag_tip" />.</summary>
  public string fenladex_fid_read_only_flag_tip {
      get {
         return this.GetTranslation("fenladex_fid_read_only_flag_tip");
         }
      }
  /// <summary>Translate <see cref="fenladex_fid_replace_column_expressions_flag_tip" />.</summary>
  public string fenladex_fid_replace_column_expressions_flag_tip {
      get {
         return this.GetTranslation("fenladex_fid_replace_column_expressions_flag_tip");
         }
      }
  /// <summary>Translate <see cref="fenladex_fid_sorting_order_tip" />.</summary>
  public string fenladex_fid_sorting_order_tip {
      get {
         return this.GetTranslation("fenladex_fid_sorting_order_tip");
         }
      }
  /// <summary>Translate <see cref="fenladex_fid_sync_back_flag_tip" />.</summary>
  public string fenladex_fid_sync_back_flag_tip {
      get {
         return this.GetTranslation("fenladex_fid_sync_back_flag_tip");
         }
      }
  /// <summary>Translate <see cref="fenladex_field" />.</summary>
  public string fenladex_field {
      get {
         return this.GetTranslation("fenladex_field");
         }
      }
  /// <summary>Translate <see cref="fenladex_field_must_be_7bit_clean" />.</summary>
  public string fenladex_field_must_be_7bit_clean {
      get {
         return this.GetTranslation("fenladex_field_must_be_7bit_clean");
         }
      }
  /// <summary>Translate <see cref="fenladex_fields" />.</summary>
  public string fenladex_fields {
      get {
         return this.GetTranslation("fenladex_fields");
         }
      }
  /// <summary>Translate <see cref="fenladex_field_value_exceeds_length" />.</summary>
  public string fenladex_field_value_exceeds_length {
      get {
         return this.GetTranslation("fenladex_field_value_exceeds_length");
         }
      }
  /// <summary>Translate <see cref="fenladex_fijian" />.</summary>
  public string fenladex_fijian {
      get {
         return this.GetTranslation("fenladex_fijian");
         }
      }
  /// <summary>Translate <see cref="fenladex_file" />.</summary>
  public string fenladex_file {
      get {
         return this.GetTranslation("fenladex_file");
         }
      }
  /// <summary>Translate <see cref="fenladex_file_name" />.</summary>
  public string fenladex_file_name {
      get {
         return this.GetTranslation("fenladex_file_name");
         }
      }
  /// <summary>Translate <see cref="fenladex_fill_defaults_invalid_value" />.</summary>
  public string fenladex_fill_defaults_invalid_value {
      get {
         return this.GetTranslation("fenladex_fill_defaults_invalid_value");
         }
      }
  /// <summary>Translate <see cref="fenladex_filter" />.</summary>
  public string fenladex_filter {
      get {
         return this.GetTranslation("fenladex_filter");
         }
      }
  /// <summary>Translate <see cref="fenladex_filter_clause" />.</summary>
  public string fenladex_filter_clause {
      get {
         return this.GetTranslation("fenladex_filter_clause");
         }
      }
  /// <summary>Translate <see cref="fenladex_find" />.</summary>
  public string fenladex_find {
      get {
         return this.GetTranslation("fenladex_find");
         }
      }
  /// <summary>Translate <see cref="fenladex_find_next" />.</summary>
  public string fenladex_find_next {
      get {
         return this.GetTranslation("fenladex_find_next");
         }
      }
  /// <summary>Translate <see cref="fenladex_find_support_on_support_draritix_com" />.</summary>
  public string fenladex_find_support_on_support_draritix_com {
      get {
         return this.GetTranslation("fenladex_find_support_on_support_draritix_com");
         }
      }
  /// <summary>Translate <see cref="fenladex_finishing_synchronization" />.</summary>
  public string fenladex_finishing_synchronization {
      get {
         return this.GetTranslation("fenladex_finishing_synchronization");
         }
      }
  /// <summary>Translate <see cref="fenladex_finnish" />.</summary>
  public string fenladex_finnish {
      get {
         return this.GetTranslation("fenladex_finnish");
         }
      }
  /// <summary>Translate <see cref="fenladex_first" />.</summary>
  public string fenladex_first {
      get {
         return this.GetTranslation("fenladex_first");
         }
      }
  /// <summary>Translate <see cref="fenladex_first_changed_by" />.</summary>
  public string fenladex_first_changed_by {
      get {
         return this.GetTranslation("fenladex_first_changed_by");
         }
      }
  /// <summary>Translate <see cref="fenladex_first_changed_on" />.</summary>
  public string fenladex_first_changed_on {
      get {
         return this.GetTranslation("fenladex_first_changed_on");
         }
      }
  /// <summary>Translate <see cref="fenladex_first_module" />.</summary>
  public string fenladex_first_module {
      get {
         return this.GetTranslation("fenladex_first_module");
         }
      }
  /// <summary>Translate <see cref="fenladex_first_value" />.</summary>
  public string fenladex_first_value {
      get {
         return this.GetTranslation("fenladex_first_value");
         }
      }
  /// <summary>Translate <see cref="fenladex_fixed" />.</summary>
  public string fenladex_fixed {
      get {
         return this.GetTranslation("fenladex_fixed");
         }
      }
  /// <summary>Translate <see cref="fenladex_fk_tables_in_view" />.</summary>
  public string fenladex_fk_tables_in_view {
      get {
         return this.GetTranslation("fenladex_fk_tables_in_view");
         }
      }
  /// <summary>Translate <see cref="fenladex_fk_tables_in_views" />.</summary>
  public string fenladex_fk_tables_in_views {
      get {
         return this.GetTranslation("fenladex_fk_tables_in_views");
         }
      }
  /// <summary>Translate <see cref="fenladex_flag_column_postfix" />.</summary>
  public string fenladex_flag_column_postfix {
      get {
         return this.GetTranslation("fenladex_flag_column_postfix");
         }
      }
  /// <summary>Translate <see cref="fenladex_flag_value_no" />.</summary>
  public string fenladex_flag_value_no {
      get {
         return this.GetTranslation("fenladex_flag_value_no");
         }
      }
  /// <summary>Translate <see cref="fenladex_flag_value_yes" />.</summary>
  public string fenladex_flag_value_yes {
      get {
         return this.GetTranslation("fenladex_flag_value_yes");
         }
      }
  /// <summary>Translate <see cref="fenladex_folding" />.</summary>
  public string fenladex_folding {
      get {
         return this.GetTranslation("fenladex_folding");
         }
      }
  /// <summary>Translate <see cref="fenladex_format" />.</summary>
  public string fenladex_format {
      get {
         return this.GetTranslation("fenladex_format");
         }
      }
  /// <summary>Translate <see cref="fenladex_formats" />.</summary>
  public string fenladex_formats {
      get {
         return this.GetTranslation("fenladex_formats");
         }
      }
  /// <summary>Translate <see cref="fenladex_formula" />.</summary>
  public string fenladex_formula {
      get {
         return this.GetTranslation("fenladex_formula");
         }
      }
  /// <summary>Translate <see cref="fenladex_formulas" />.</summary>
  public string fenladex_formulas {
      get {
         return this.GetTranslation("fenladex_formulas");
         }
      }
  /// <summary>Translate <see cref="fenladex_forwarded" />.</summary>
  public string fenladex_forwarded {
      get {
         return this.GetTranslation("fenladex_forwarded");
         }
      }
  /// <summary>Translate <see cref="fenladex_forwarded_flag" />.</summary>
  public string fenladex_forwarded_flag {
      get {
         return this.GetTranslation("fenladex_forwarded_flag");
         }
      }
  /// <summary>Translate <see cref="fenladex_forwarded_flags" />.</summary>
  public string fenladex_forwarded_flags {
      get {
         return this.GetTranslation("fenladex_forwarded_flags");
         }
      }
  /// <summary>Translate <see cref="fenladex_free_columns" />.</summary>
  public string fenladex_free_columns {
      get {
         return this.GetTranslation("fenladex_free_columns");
         }
      }
  /// <summary>Translate <see cref="fenladex_free_text_column_1" />.</summary>
  public string fenladex_free_text_column_1 {
      get {
         return this.GetTranslation("fenladex_free_text_column_1");
         }
      }
  /// <summary>Translate <see cref="fenladex_free_text_column_10" />.</summary>
  public string fenladex_free_text_column_10 {
      get {
         return this.GetTranslation("fenladex_free_text_column_10");
         }
      }
  /// <summary>Translate <see cref="fenladex_free_text_column_2" />.</summary>
  public string fenladex_free_text_column_2 {
      get {
         return this.GetTranslation("fenladex_free_text_column_2");
         }
      }
  /// <summary>Translate <see cref="fenladex_free_text_column_3" />.</summary>
  public string fenladex_free_text_column_3 {
      get {
         return this.GetTranslation("fenladex_free_text_column_3");
         }
      }
  /// <summary>Translate <see cref="fenladex_free_text_column_4" />.</summary>
  public string fenladex_free_text_column_4 {
      get {
         return this.GetTranslation("fenladex_free_text_column_4");
         }
      }
  /// <summary>Translate <see cref="fenladex_free_text_column_5" />.</summary>
  public string fenladex_free_text_column_5 {
      get {
         return this.GetTranslation("fenladex_free_text_column_5");
         }
      }
  /// <summary>Translate <see cref="fenladex_free_text_column_6" />.</summary>
  public string fenladex_free_text_column_6 {
      get {
         return this.GetTranslation("fenladex_free_text_column_6");
         }
      }
  /// <summary>Translate <see cref="fenladex_free_text_column_7" />.</summary>
  public string fenladex_free_text_column_7 {
      get {
         return this.GetTranslation("fenladex_free_text_column_7");
         }
      }
  /// <summary>Translate <see cref="fenladex_free_text_column_8" />.</summary>
  public string fenladex_free_text_column_8 {
      get {
         return this.GetTranslation("fenladex_free_text_column_8");
         }
      }
  /// <summary>Translate <see cref="fenladex_free_text_column_9" />.</summary>
  public string fenladex_free_text_column_9 {
      get {
         return this.GetTranslation("fenladex_free_text_column_9");
         }
      }
  /// <summary>Translate <see cref="fenladex_free_text_type" />.</summary>
  public string fenladex_free_text_type {
      get {
         return this.GetTranslation("fenladex_free_text_type");
         }
      }
  /// <summary>Translate <see cref="fenladex_french" />.</summary>
  public string fenladex_french {
      get {
         return this.GetTranslation("fenladex_french");
         }
      }
  /// <summary>Translate <see cref="fenladex_from" />.</summary>
  public string fenladex_from {
      get {
         return this.GetTranslation("fenladex_from");
         }
      }
  /// <summary>Translate <see cref="fenladex_ftn" />.</summary>
  public string fenladex_ftn {
      get {
         return this.GetTranslation("fenladex_ftn");
         }
      }
  /// <summary>Translate <see cref="fenladex_ftn_all" />.</summary>
  public string fenladex_ftn_all {
      get {
         return this.GetTranslation("fenladex_ftn_all");
         }
      }
  /// <summary>Translate <see cref="fenladex_ftn_id" />.</summary>
  public string fenladex_ftn_id {
      get {
         return this.GetTranslation("fenladex_ftn_id");
         }
      }
  /// <summary>Translate <see cref="fenladex_ftn_ids" />.</summary>
  public string fenladex_ftn_ids {
      get {
         return this.GetTranslation("fenladex_ftn_ids");
         }
      }
  /// <summary>Translate <see cref="fenladex_fulah" />.</summary>
  public string fenladex_fulah {
      get {
         return this.GetTranslation("fenladex_fulah");
         }
      }
  /// <summary>Translate <see cref="fenladex_full_copyright" />.</summary>
  public string fenladex_full_copyright {
      get {
         return this.GetTranslation("fenladex_full_copyright");
         }
      }
  /// <summary>Translate <see cref="fenladex_full_path" />.</summary>
  public string fenladex_full_path {
      get {
         return this.GetTranslation("fenladex_full_path");
         }
      }
  /// <summary>Translate <see cref="fenladex_function" />.</summary>
  public string fenladex_function {
      get {
         return this.GetTranslation("fenladex_function");
         }
      }
  /// <summary>Translate <see cref="fenladex_function_details" />.</summary>
  public string fenladex_function_details {
      get {
         return this.GetTranslation("fenladex_function_details");
         }
      }
  /// <summary>Translate <see cref="fenladex_function_does_not_exist" />.</summary>
  public string fenladex_function_does_not_exist {
      get {
         return this.GetTranslation("fenladex_function_does_not_exist");
         }
      }
  /// <summary>Translate <see cref="fenladex_function_label" />.</summary>
  public string fenladex_function_label {
      get {
         return this.GetTranslation("fenladex_function_label");
         }
      }
  /// <summary>Translate <see cref="fenladex_function_list" />.</summary>
  public string fenladex_function_list {
      get {
         return this.GetTranslation("fenladex_function_list");
         }
      }
  /// <summary>Translate <see cref="fenladex_functions" />.</summary>
  public string fenladex_functions {
      get {
         return this.GetTranslation("fenladex_functions");
         }
      }
  /// <summary>Translate <see cref="fenladex_gaelic" />.</summary>
  public string fenladex_gaelic {
      get {
         return this.GetTranslation("fenladex_gaelic");
         }
      }
  /// <summary>Translate <see cref="fenladex_galician" />.</summary>
  public string fenladex_galician {
      get {
         return this.GetTranslation("fenladex_galician");
         }
      }
  /// <summary>Translate <see cref="fenladex_ganda" />.</summary>
  public string fenladex_ganda {
      get {
         return this.GetTranslation("fenladex_ganda");
         }
      }
  /// <summary>Translate <see cref="fenladex_general" />.</summary>
  public string fenladex_general {
      get {
         return this.GetTranslation("fenladex_general");
         }
      }
  /// <summary>Translate <see cref="fenladex_generation_tasks" />.</summary>
  public string fenladex_generation_tasks {
      get {
         return this.GetTranslation("fenladex_generation_tasks");
         }
      }
  /// <summary>Translate <see cref="fenladex_georgian" />.</summary>
  public string fenladex_georgian {
      get {
         return this.GetTranslation("fenladex_georgian");
         }
      }
  /// <summary>Translate <see cref="fenladex_german" />.</summary>
  public string fenladex_german {
      get {
         return this.GetTranslation("fenladex_german");
         }
      }
  /// <summary>Translate <see cref="fenladex_get_data" />.</summary>
  public string fenladex_get_data {
      get {
         return this.GetTranslation("fenladex_get_data");
         }
      }
  /// <summary>Translate <see cref="fenladex_get_help" />.</summary>
  public string fenladex_get_help {
      get {
         return this.GetTranslation("fenladex_get_help");
         }
      }
  /// <summary>Translate <see cref="fenladex_glossaries" />.</summary>
  public string fenladex_glossaries {
      get {
         return this.GetTranslation("fenladex_glossaries");
         }
      }
  /// <summary>Translate <see cref="fenladex_glossary" />.</summary>
  public string fenladex_glossary {
      get {
         return this.GetTranslation("fenladex_glossary");
         }
      }
  /// <summary>Translate <see cref="fenladex_glossary_details" />.</summary>
  public string fenladex_glossary_details {
      get {
         return this.GetTranslation("fenladex_glossary_details");
         }
      }
  /// <summary>Translate <see cref="fenladex_glossary_flag" />.</summary>
  public string fenladex_glossary_flag {
      get {
         return this.GetTranslation("fenladex_glossary_flag");
         }
      }
  /// <summary>Translate <see cref="fenladex_glossary_list" />.</summary>
  public string fenladex_glossary_list {
      get {
         return this.GetTranslation("fenladex_glossary_list");
         }
      }
  /// <summary>Translate <see cref="fenladex_glossary_term" />.</summary>
  public string fenladex_glossary_term {
      get {
         return this.GetTranslation("fenladex_glossary_term");
         }
      }
  /// <summary>Translate <see cref="fenladex_glossary_term_details" />.</summary>
  public string fenladex_glossary_term_details {
      get {
         return this.GetTranslation("fenladex_glossary_term_details");
         }
      }
  /// <summary>Translate <see cref="fenladex_glossary_term_list" />.</summary>
  public string fenladex_glossary_term_list {
      get {
         return this.GetTranslation("fenladex_glossary_term_list");
         }
      }
  /// <summary>Translate <see cref="fenladex_glossary_terms" />.</summary>
  public string fenladex_glossary_terms {
      get {
         return this.GetTranslation("fenladex_glossary_terms");
         }
      }
  /// <summary>Translate <see cref="fenladex_glosss" />.</summary>
  public string fenladex_glosss {
      get {
         return this.GetTranslation("fenladex_glosss");
         }
      }
  /// <summary>Translate <see cref="fenladex_go_to_definition" />.</summary>
  public string fenladex_go_to_definition {
      get {
         return this.GetTranslation("fenladex_go_to_definition");
         }
      }
  /// <summary>Translate <see cref="fenladex_go_to_definition_supertip" />.</summary>
  public string fenladex_go_to_definition_supertip {
      get {
         return this.GetTranslation("fenladex_go_to_definition_supertip");
         }
      }
  /// <summary>Translate <see cref="fenladex_goto_line" />.</summary>
  public string fenladex_goto_line {
      get {
         return this.GetTranslation("fenladex_goto_line");
         }
      }
  /// <summary>Translate <see cref="fenladex_grant_delete_flag" />.</summary>
  public string fenladex_grant_delete_flag {
      get {
         return this.GetTranslation("fenladex_grant_delete_flag");
         }
      }
  /// <summary>Translate <see cref="fenladex_grant_delete_to_user" />.</summary>
  public string fenladex_grant_delete_to_user {
      get {
         return this.GetTranslation("fenladex_grant_delete_to_user");
         }
      }
  /// <summary>Translate <see cref="fenladex_grant_delete_to_user_flag" />.</summary>
  public string fenladex_grant_delete_to_user_flag {
      get {
         return this.GetTranslation("fenladex_grant_delete_to_user_flag");
         }
      }
  /// <summary>Translate <see cref="fenladex_grant_delete_to_users" />.</summary>
  public string fenladex_grant_delete_to_users {
      get {
         return this.GetTranslation("fenladex_grant_delete_to_users");
         }
      }
  /// <summary>Translate <see cref="fenladex_grant_insert_flag" />.</summary>
  public string fenladex_grant_insert_flag {
      get {
         return this.GetTranslation("fenladex_grant_insert_flag");
         }
      }
  /// <summary>Translate <see cref="fenladex_grant_insert_to_user" />.</summary>
  public string fenladex_grant_insert_to_user {
      get {
         return this.GetTranslation("fenladex_grant_insert_to_user");
         }
      }
  /// <summary>Translate <see cref="fenladex_grant_insert_to_user_flag" />.</summary>
  public string fenladex_grant_insert_to_user_flag {
      get {
         return this.GetTranslation("fenladex_grant_insert_to_user_flag");
         }
      }
  /// <summary>Translate <see cref="fenladex_grant_insert_to_users" />.</summary>
  public string fenladex_grant_insert_to_users {
      get {
         return this.GetTranslation("fenladex_grant_insert_to_users");
         }
      }
  /// <summary>Translate <see cref="fenladex_grant_select_flag" />.</summary>
  public string fenladex_grant_select_flag {
      get {
         return this.GetTranslation("fenladex_grant_select_flag");
         }
      }
  /// <summary>Translate <see cref="fenladex_grant_select_to_user" />.</summary>
  public string fenladex_grant_select_to_user {
      get {
         return this.GetTranslation("fenladex_grant_select_to_user");
         }
      }
  /// <summary>Translate <see cref="fenladex_grant_select_to_user_flag" />.</summary>
  public string fenladex_grant_select_to_user_flag {
      get {
         return this.GetTranslation("fenladex_grant_select_to_user_flag");
         }
      }
  /// <summary>Translate <see cref="fenladex_grant_select_to_users" />.</summary>
  public string fenladex_grant_select_to_users {
      get {
         return this.GetTranslation("fenladex_grant_select_to_users");
         }
      }
  /// <summary>Translate <see cref="fenladex_grant_update_flag" />.</summary>
  public string fenladex_grant_update_flag {
      get {
         return this.GetTranslation("fenladex_grant_update_flag");
         }
      }
  /// <summary>Translate <see cref="fenladex_grant_update_to_user" />.</summary>
  public string fenladex_grant_update_to_user {
      get {
         return this.GetTranslation("fenladex_grant_update_to_user");
         }
      }
  /// <summary>Translate <see cref="fenladex_grant_update_to_user_flag" />.</summary>
  public string fenladex_grant_update_to_user_flag {
      get {
         return this.GetTranslation("fenladex_grant_update_to_user_flag");
         }
      }
  /// <summary>Translate <see cref="fenladex_grant_update_to_users" />.</summary>
  public string fenladex_grant_update_to_users {
      get {
         return this.GetTranslation("fenladex_grant_update_to_users");
         }
      }
  /// <summary>Translate <see cref="fenladex_greatest_value" />.</summary>
  public string fenladex_greatest_value {
      get {
         return this.GetTranslation("fenladex_greatest_value");
         }
      }
  /// <summary>Translate <see cref="fenladex_gsy" />.</summary>
  public string fenladex_gsy {
      get {
         return this.GetTranslation("fenladex_gsy");
         }
      }
  /// <summary>Translate <see cref="fenladex_gsy_all" />.</summary>
  public string fenladex_gsy_all {
      get {
         return this.GetTranslation("fenladex_gsy_all");
         }
      }
  /// <summary>Translate <see cref="fenladex_gsyatr232_documentation" />.</summary>
  public string fenladex_gsyatr232_documentation {
      get {
         return this.GetTranslation("fenladex_gsyatr232_documentation");
         }
      }
  /// <summary>Translate <see cref="fenladex_gsyatr232_user_message" />.</summary>
  public string fenladex_gsyatr232_user_message {
      get {
         return this.GetTranslation("fenladex_gsyatr232_user_message");
         }
      }
  /// <summary>Translate <see cref="fenladex_gsy_id" />.</summary>
  public string fenladex_gsy_id {
      get {
         return this.GetTranslation("fenladex_gsy_id");
         }
      }
  /// <summary>Translate <see cref="fenladex_gtm" />.</summary>
  public string fenladex_gtm {
      get {
         return this.GetTranslation("fenladex_gtm");
         }
      }
  /// <summary>Translate <see cref="fenladex_gtm_all" />.</summary>
  public string fenladex_gtm_all {
      get {
         return this.GetTranslation("fenladex_gtm_all");
         }
      }
  /// <summary>Translate <see cref="fenladex_gtmatr233_documentation" />.</summary>
  public string fenladex_gtmatr233_documentation {
      get {
         return this.GetTranslation("fenladex_gtmatr233_documentation");
         }
      }
  /// <summary>Translate <see cref="fenladex_gtmatr233_user_message" />.</summary>
  public string fenladex_gtmatr233_user_message {
      get {
         return this.GetTranslation("fenladex_gtmatr233_user_message");
         }
      }
  /// <summary>Translate <see cref="fenladex_guarani" />.</summary>
  public string fenladex_guarani {
      get {
         return this.GetTranslation("fenladex_guarani");
         }
      }
  /// <summary>Translate <see cref="fenladex_gui_action" />.</summary>
  public string fenladex_gui_action {
      get {
         return this.GetTranslation("fenladex_gui_action");
         }
      }
  /// <summary>Translate <see cref="fenladex_gui_actions" />.</summary>
  public string fenladex_gui_actions {
      get {
         return this.GetTranslation("fenladex_gui_actions");
         }
      }
    }
}
