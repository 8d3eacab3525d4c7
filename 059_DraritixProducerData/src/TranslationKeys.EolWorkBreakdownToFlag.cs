/*
 * Gives TranslationKeys a set of read-only string properties, each returning a literal that
 * matches its own property name character for character, so a caller can name a key through a
 * member the compiler checks. The properties share no state and call nothing. Each getter is a
 * single return of a constant literal, so no property depends on another and the order of calls
 * does not matter. Related keys share a prefix and are extended with suffixes. The entries follow
 * a fixed order that a new key has to fit into. The class is declared as implementing
 * ITranslationKeys.
 */
using Draritix.Data;


namespace Draritix.Producer.Data
{
    public partial class TranslationKeys : ITranslationKeys
    {
        /// <summary>
        /// Every property in this part returns its own name as the key text. For example,
        /// fenladex_eol_workcenter returns "fenladex_eol_workcenter". The getters build nothing and hold
        /// no state, so each read gives the same string, never null and never empty. Callers that
        /// look up translations by this text depend on the string staying exactly as written.
        /// Renaming a property changes the member that callers bind to, and editing a literal
        /// changes the key that is looked up. Either change alone breaks the match between name and
        /// text that every entry here keeps.
        /// </summary>
        public string fenladex_eol_workbreakdownstructures
        {
            // Because the returned value is a C# string literal, the runtime interns it. Every
            // read of this property gives back the same string instance, so comparing two reads by
            // reference or by value gives the same answer.
            get { return "fenladex_eol_workbreakdownstructures"; }
        }
        
        
        /// <summary>
        /// This key is the one above plus "_project". The shorter key's string is only a prefix of
        /// this one, so code that needs the project entry has to read this member and cannot build
        /// the text by appending to the other.
        /// </summary>
        public string fenladex_eol_workbreakdownstructures_project
        {
            // Each key here is an instance property and not a const field. It can only be read
            // through a TranslationKeys object, and it cannot be used as a switch case label or an
            // attribute argument, because both need compile-time constants.
            get { return "fenladex_eol_workbreakdownstructures_project"; }
        }
        
        
        /// <summary>
        /// The singular key and the plural fenladex_eol_workcenters that follows are separate keys.
        /// The field keys below extend the plural form, such as fenladex_eol_workcenters_code, and
        /// never the singular one.
        /// </summary>
        public string fenladex_eol_workcenter
        {
            get { return "fenladex_eol_workcenter"; }
        }
        
        
        /// <summary>
        /// fenladex_eol_workcenter comes before fenladex_eol_workcenters because the shorter string
        /// is a prefix of the longer one. The same rule puts every fenladex_eol_workcenters_ field
        /// key after the bare plural.
        /// </summary>
        public string fenladex_eol_workcenters
        {
            get { return "fenladex_eol_workcenters"; }
        }
        
        
        /// <summary>
        /// The fifteen field keys from _code through _type are kept in alphabetical order of their
        /// suffix. A new field key in this group goes where its suffix sorts: for example, _notes
        /// would fall between _machine_burden_rate and _production_area, since "m" &lt; "n" &lt;
        /// "p".
        /// </summary>
        public string fenladex_eol_workcenters_code
        {
            get { return "fenladex_eol_workcenters_code"; }
        }
        
        
        public string fenladex_eol_workcenters_costcenter
        {
            get { return "fenladex_eol_workcenters_costcenter"; }
        }
        
        
        public string fenladex_eol_workcenters_costunit
        {
            get { return "fenladex_eol_workcenters_costunit"; }
        }
        
        
        public string fenladex_eol_workcenters_description
        {
            get { return "fenladex_eol_workcenters_description"; }
        }
        
        
        /// <summary>
        /// _general_burden_rate, _labor_burden_rate and _machine_burden_rate share an ending but
        /// not a first word, so they are not next to each other. _general_ sorts before _id, while
        /// _labor_ and _machine_ sort after _is_labor_burden_percent.
        /// </summary>
        public string fenladex_eol_workcenters_general_burden_rate
        {
            get { return "fenladex_eol_workcenters_general_burden_rate"; }
        }
        
        
        public string fenladex_eol_workcenters_id
        {
            get { return "fenladex_eol_workcenters_id"; }
        }
        
        
        /// <summary>
        /// _is_labor_burden_percent follows _id because "is" sorts after "id" ("s" after "d"). It
        /// also holds the words "labor_burden" that appear in _labor_burden_rate, yet the two
        /// properties return different strings.
        /// </summary>
        public string fenladex_eol_workcenters_is_labor_burden_percent
        {
            get { return "fenladex_eol_workcenters_is_labor_burden_percent"; }
        }
        
        
        public string fenladex_eol_workcenters_labor_burden_rate
        {
            get { return "fenladex_eol_workcenters_labor_burden_rate"; }
        }
        
        
        public string fenladex_eol_workcenters_machine_burden_rate
        {
            get { return "fenladex_eol_workcenters_machine_burden_rate"; }
        }
        
        
        public string fenladex_eol_workcenters_production_area
        {
            get { return "fenladex_eol_workcenters_production_area"; }
        }
        
        
        public string fenladex_eol_workcenters_run_labor_rate
        {
            get { return "fenladex_eol_workcenters_run_labor_rate"; }
        }
        
        
        public string fenladex_eol_workcenters_sell_rate
        {
            get { return "fenladex_eol_workcenters_sell_rate"; }
        }
        
        
        public string fenladex_eol_workcenters_setup_labor_rate
        {
            get { return "fenladex_eol_workcenters_setup_labor_rate"; }
        }
        
        
        public string fenladex_eol_workcenters_status
        {
            get { return "fenladex_eol_workcenters_status"; }
        }
        
        
        public string fenladex_eol_workcenters_type
        {
            get { return "fenladex_eol_workcenters_type"; }
        }
        
        
        /// <summary>
        /// fenladex_erd sits between the eol keys and the error keys. After the shared "e", "r"
        /// comes after "o", which places it after "eol". Against "error", the third letter "d"
        /// comes before "r", which places it first.
        /// </summary>
        public string fenladex_erd
        {
            get { return "fenladex_erd"; }
        }
        
        
        /// <summary>
        /// Three keys share the "can_not_remove_sys" start: fenladex_error_can_not_remove_sys,
        /// fenladex_error_can_not_remove_system and fenladex_error_can_not_remove_system_related_user.
        /// Each returns its own full string, so lookups never match one of them by prefix.
        /// </summary>
        public string fenladex_error_can_not_remove_sys
        {
            get { return "fenladex_error_can_not_remove_sys"; }
        }
        
        
        public string fenladex_error_can_not_remove_system
        {
            get { return "fenladex_error_can_not_remove_system"; }
        }
        
        
        public string fenladex_error_can_not_remove_system_related_user
        {
            get { return "fenladex_error_can_not_remove_system_related_user"; }
        }
        
        
        public string fenladex_error_evaluating_expression
        {
            get { return "fenladex_error_evaluating_expression"; }
        }
        
        
        public string fenladex_error_evaluating_sql_statement
        {
            get { return "fenladex_error_evaluating_sql_statement"; }
        }
        
        
        /// <summary>
        /// This key holds the whole text of fenladex_error_evaluating_sql_statement followed by
        /// "_for_block". Each literal is written out in full, so changing the shorter key's text
        /// leaves this one as it is, and the reverse is also true.
        /// </summary>
        public string fenladex_error_evaluating_sql_statement_for_block
        {
            get { return "fenladex_error_evaluating_sql_statement_for_block"; }
        }
        
        
        public string fenladex_error_in_customization_contact_implementation_partner
        {
            get { return "fenladex_error_in_customization_contact_implementation_partner"; }
        }
        
        
        public string fenladex_error_no_privileges_to_change_data
        {
            get { return "fenladex_error_no_privileges_to_change_data"; }
        }
        
        
        public string fenladex_error_not_connected
        {
            get { return "fenladex_error_not_connected"; }
        }
        
        
        public string fenladex_error_package
        {
            get { return "fenladex_error_package"; }
        }
        
        
        /// <summary>
        /// The word "one" is spelled out in both the property name and the literal. Keeping the two
        /// spellings the same is what keeps this entry's name and text in step.
        /// </summary>
        public string fenladex_error_parameter_number_not_one_digit
        {
            get { return "fenladex_error_parameter_number_not_one_digit"; }
        }
        
        
        /// <summary>
        /// The fenladex_error_req family grows by adding suffixes: _table, then _table_reference, and
        /// the _txn_addr, _txn_login, _txn_module and _txn_number keys. Each entry is a complete,
        /// separate string.
        /// </summary>
        public string fenladex_error_req
        {
            get { return "fenladex_error_req"; }
        }
        
        
        public string fenladex_error_req_table
        {
            get { return "fenladex_error_req_table"; }
        }
        
        
        public string fenladex_error_req_table_reference
        {
            get { return "fenladex_error_req_table_reference"; }
        }
        
        
        public string fenladex_error_req_txn_addr
        {
            get { return "fenladex_error_req_txn_addr"; }
        }
        
        
        public string fenladex_error_req_txn_login
        {
            get { return "fenladex_error_req_txn_login"; }
        }
        
        
        public string fenladex_error_req_txn_module
        {
            get { return "fenladex_error_req_txn_module"; }
        }
        
        
        public string fenladex_error_req_txn_number
        {
            get { return "fenladex_error_req_txn_number"; }
        }
        
        
        /// <summary>
        /// "requested" begins with "req", but this key is not part of the fenladex_error_req
        /// family. It comes after fenladex_error_req_txn_number because, once underscores are set
        /// aside, "reqt" sorts before "requ".
        /// </summary>
        public string fenladex_error_requested_unknown_action_pre_laden
        {
            get { return "fenladex_error_requested_unknown_action_pre_laden"; }
        }
        
        
        /// <summary>
        /// The plural fenladex_errors sits between fenladex_error_requested_... and
        /// fenladex_error_styles_... because the entries follow plain character order, where "s" comes
        /// before "_". Other singular and plural pairs here follow the same order, such as
        /// fenladex_example and fenladex_examples.
        /// </summary>
        public string fenladex_errors
        {
            get { return "fenladex_errors"; }
        }
        
        
        public string fenladex_error_styles_cannot_be_loaded_from_location
        {
            get { return "fenladex_error_styles_cannot_be_loaded_from_location"; }
        }
        
        
        /// <summary>
        /// The two window header keys differ only by the "no_" in the second one. Each property
        /// returns exactly its own string, so the pair cannot stand in for each other even though
        /// both end in "continue".
        /// </summary>
        public string fenladex_error_window_header_continue
        {
            get { return "fenladex_error_window_header_continue"; }
        }
        
        
        public string fenladex_error_window_header_no_continue
        {
            get { return "fenladex_error_window_header_no_continue"; }
        }
        
        
        /// <summary>
        /// Single-word keys such as fenladex_esperanto, fenladex_estonian, fenladex_ewe,
        /// fenladex_faroese, fenladex_fijian and fenladex_finnish have no shared prefix of their
        /// own. Each one sits among the other keys wherever its letters put it.
        /// </summary>
        public string fenladex_esperanto
        {
            get { return "fenladex_esperanto"; }
        }
        
        
        public string fenladex_estonian
        {
            get { return "fenladex_estonian"; }
        }
        
        
        public string fenladex_event
        {
            get { return "fenladex_event"; }
        }
        
        
        /// <summary>
        /// The plural fenladex_event_categories comes before the singular fenladex_event_category.
        /// The two match up to "categor", and then "i" sorts before "y".
        /// </summary>
        public string fenladex_event_categories
        {
            get { return "fenladex_event_categories"; }
        }
        
        
        public string fenladex_event_category
        {
            get { return "fenladex_event_category"; }
        }
        
        
        /// <summary>
        /// The _all, _delete, _insert, _mutate and _update keys extend the singular
        /// fenladex_event_category and not the plural. They run in alphabetical order of their
        /// suffix.
        /// </summary>
        public string fenladex_event_category_all
        {
            get { return "fenladex_event_category_all"; }
        }
        
        
        public string fenladex_event_category_delete
        {
            get { return "fenladex_event_category_delete"; }
        }
        
        
        public string fenladex_event_category_insert
        {
            get { return "fenladex_event_category_insert"; }
        }
        
        
        public string fenladex_event_category_mutate
        {
            get { return "fenladex_event_category_mutate"; }
        }
        
        
        public string fenladex_event_category_update
        {
            get { return "fenladex_event_category_update"; }
        }
        
        
        /// <summary>
        /// fenladex_event_ind and fenladex_event_invalid_value come after the category keys because
        /// "in" sorts after "ca". Between the two, "ind" comes first since "d" sorts before "v".
        /// </summary>
        public string fenladex_event_ind
        {
            get { return "fenladex_event_ind"; }
        }
        
        
        public string fenladex_event_invalid_value
        {
            get { return "fenladex_event_invalid_value"; }
        }
        
        
        /// <summary>
        /// fenladex_every_x_minutes and fenladex_every_x_seconds differ only in their last word.
        /// "minutes" sorts before "seconds", which sets their order.
        /// </summary>
        public string fenladex_every_x_minutes
        {
            get { return "fenladex_every_x_minutes"; }
        }
        
        
        public string fenladex_every_x_seconds
        {
            get { return "fenladex_every_x_seconds"; }
        }
        
        
        public string fenladex_ewe
        {
            get { return "fenladex_ewe"; }
        }
        
        
        public string fenladex_exact_online
        {
            get { return "fenladex_exact_online"; }
        }
        
        
        public string fenladex_exact_online_samples
        {
            get { return "fenladex_exact_online_samples"; }
        }
        
        
        public string fenladex_example
        {
            get { return "fenladex_example"; }
        }
        
        
        public string fenladex_example_natural_key
        {
            get { return "fenladex_example_natural_key"; }
        }
        
        
        public string fenladex_example_none_provided
        {
            get { return "fenladex_example_none_provided"; }
        }
        
        
        /// <summary>
        /// fenladex_examples sits between fenladex_example_none_provided and
        /// fenladex_example_see_table_1_par. With underscores set aside, "examplen" sorts before
        /// "examples", and "examples" is a prefix of "exampleseetable", so it comes first.
        /// </summary>
        public string fenladex_examples
        {
            get { return "fenladex_examples"; }
        }
        
        
        public string fenladex_example_see_table_1_par
        {
            get { return "fenladex_example_see_table_1_par"; }
        }
        
        
        public string fenladex_excel
        {
            get { return "fenladex_excel"; }
        }
        
        
        public string fenladex_excel_2000_2003_workbook
        {
            get { return "fenladex_excel_2000_2003_workbook"; }
        }
        
        
        public string fenladex_excel_2007_and_later_workbook
        {
            get { return "fenladex_excel_2007_and_later_workbook"; }
        }
        
        
        public string fenladex_executable_location
        {
            get { return "fenladex_executable_location"; }
        }
        
        
        public string fenladex_execute
        {
            get { return "fenladex_execute"; }
        }
        
        
        /// <summary>
        /// fenladex_execute, fenladex_executing and the two fenladex_execution_ keys share the
        /// "execut" stem but are four separate literals. No one of them is built from another at
        /// run time.
        /// </summary>
        public string fenladex_executing
        {
            get { return "fenladex_executing"; }
        }
        
        
        public string fenladex_execution_start
        {
            get { return "fenladex_execution_start"; }
        }
        
        
        public string fenladex_execution_time
        {
            get { return "fenladex_execution_time"; }
        }
        
        
        public string fenladex_exit
        {
            get { return "fenladex_exit"; }
        }
        
        
        public string fenladex_explain_plan
        {
            get { return "fenladex_explain_plan"; }
        }
        
        
        public string fenladex_explanation
        {
            get { return "fenladex_explanation"; }
        }
        
        
        public string fenladex_export
        {
            get { return "fenladex_export"; }
        }
        
        
        public string fenladex_export_failed
        {
            get { return "fenladex_export_failed"; }
        }
        
        
        public string fenladex_export_format
        {
            get { return "fenladex_export_format"; }
        }
        
        
        /// <summary>
        /// fenladex_export_to is a key in its own right and also the start of the ten
        /// fenladex_export_to_ keys that follow it. Those are ordered by the target word, from _csv
        /// through _xps.
        /// </summary>
        public string fenladex_export_to
        {
            get { return "fenladex_export_to"; }
        }
        
        
        public string fenladex_export_to_csv
        {
            get { return "fenladex_export_to_csv"; }
        }
        
        
        public string fenladex_export_to_excel
        {
            get { return "fenladex_export_to_excel"; }
        }
        
        
        public string fenladex_export_to_image
        {
            get { return "fenladex_export_to_image"; }
        }
        
        
        public string fenladex_export_to_pdf
        {
            get { return "fenladex_export_to_pdf"; }
        }
        
        
        public string fenladex_export_to_printer
        {
            get { return "fenladex_export_to_printer"; }
        }
        
        
        public string fenladex_export_to_sql
        {
            get { return "fenladex_export_to_sql"; }
        }
        
        
        public string fenladex_export_to_txt
        {
            get { return "fenladex_export_to_txt"; }
        }
        
        
        public string fenladex_export_to_word
        {
            get { return "fenladex_export_to_word"; }
        }
        
        
        public string fenladex_export_to_xml
        {
            get { return "fenladex_export_to_xml"; }
        }
        
        
        public string fenladex_export_to_xps
        {
            get { return "fenladex_export_to_xps"; }
        }
        
        
        /// <summary>
        /// "x" here is part of the key, as it is in fenladex_every_x_minutes. The returned string
        /// holds no value that was filled in.
        /// </summary>
        public string fenladex_exporttype_of_application_x_saved_to_file
        {
            get { return "fenladex_exporttype_of_application_x_saved_to_file"; }
        }
        
        
        /// <summary>
        /// Keys using the short "expr" form and the long "expression" form live side by side. For
        /// example, fenladex_expr_session_user_identity and
        /// fenladex_expression_to_get_session_user_identity are different keys, and neither one stands
        /// in for the other.
        /// </summary>
        public string fenladex_expr_effective_date
        {
            get { return "fenladex_expr_effective_date"; }
        }
        
        
        /// <summary>
        /// fenladex_expression sits between fenladex_expr_effective_date and
        /// fenladex_expr_get_all_translations. With underscores set aside, "expref" sorts before
        /// "expres" ("f" before "s"), and "expres" sorts before "exprg" ("e" before "g").
        /// </summary>
        public string fenladex_expression
        {
            get { return "fenladex_expression"; }
        }
        
        
        public string fenladex_expression_point_in_time
        {
            get { return "fenladex_expression_point_in_time"; }
        }
        
        
        public string fenladex_expression_sync_back_field
        {
            get { return "fenladex_expression_sync_back_field"; }
        }
        
        
        public string fenladex_expression_to_get_last_identity_assigned
        {
            get { return "fenladex_expression_to_get_last_identity_assigned"; }
        }
        
        
        public string fenladex_expression_to_get_session_user_identity
        {
            get { return "fenladex_expression_to_get_session_user_identity"; }
        }
        
        
        public string fenladex_expr_get_all_translations
        {
            get { return "fenladex_expr_get_all_translations"; }
        }
        
        
        public string fenladex_expr_get_last_identity
        {
            get { return "fenladex_expr_get_last_identity"; }
        }
        
        
        public string fenladex_expr_register_interaction
        {
            get { return "fenladex_expr_register_interaction"; }
        }
        
        
        /// <summary>
        /// The plural fenladex_expr_register_interactions is the singular key above plus a final
        /// "s". Callers choose between the two by the member they read, and neither one falls back
        /// to the other.
        /// </summary>
        public string fenladex_expr_register_interactions
        {
            get { return "fenladex_expr_register_interactions"; }
        }
        
        
        public string fenladex_expr_restricted_logon
        {
            get { return "fenladex_expr_restricted_logon"; }
        }
        
        
        public string fenladex_expr_session_user_identity
        {
            get { return "fenladex_expr_session_user_identity"; }
        }
        
        
        public string fenladex_expr_set_point_in_time
        {
            get { return "fenladex_expr_set_point_in_time"; }
        }
        
        
        public string fenladex_expr_set_session_info
        {
            get { return "fenladex_expr_set_session_info"; }
        }
        
        
        public string fenladex_expr_translate_keys
        {
            get { return "fenladex_expr_translate_keys"; }
        }
        
        
        /// <summary>
        /// "unset" begins with "u", so fenladex_expr_unset_session_info comes last among the
        /// fenladex_expr_ keys, after fenladex_expr_translate_keys. It is apart from
        /// fenladex_expr_set_session_info even though the two texts differ only by "un".
        /// </summary>
        public string fenladex_expr_unset_session_info
        {
            get { return "fenladex_expr_unset_session_info"; }
        }
        
        
        public string fenladex_extensive_details
        {
            get { return "fenladex_extensive_details"; }
        }
        
        
        public string fenladex_facts
        {
            get { return "fenladex_facts"; }
        }
        
        
        public string fenladex_facts_form
        {
            get { return "fenladex_facts_form"; }
        }
        
        
        public string fenladex_failed_rows_remained_selected
        {
            get { return "fenladex_failed_rows_remained_selected"; }
        }
        
        
        public string fenladex_failures_in_business_rule_for_are_with_message
        {
            get { return "fenladex_failures_in_business_rule_for_are_with_message"; }
        }
        
        
        public string fenladex_faroese
        {
            get { return "fenladex_faroese"; }
        }
        
        
        public string fenladex_faulting_references
        {
            get { return "fenladex_faulting_references"; }
        }
        
        
        public string fenladex_favorite
        {
            get { return "fenladex_favorite"; }
        }
        
        
        public string fenladex_favorites
        {
            // fenladex_favorite comes directly before fenladex_favorites because it is a prefix of
            // it. No key here extends either one, so nothing sits between them.
            get { return "fenladex_favorites"; }
        }
        
        
        public string fenladex_feedback_could_not_be_delivered
        {
            get { return "fenladex_feedback_could_not_be_delivered"; }
        }
        
        
        public string fenladex_feedback_received_with_response
        {
            get { return "fenladex_feedback_received_with_response"; }
        }
        
        
        public string fenladex_feedback_supertip
        {
            get { return "fenladex_feedback_supertip"; }
        }
        
        
        public string fenladex_feedback_window_title
        {
            get { return "fenladex_feedback_window_title"; }
        }
        
        
        /// <summary>
        /// The fid_*_tip keys are grouped by their shared "fenladex_fid_" prefix. Each holds the key
        /// for one tip text, and the getter itself does no field work.
        /// </summary>
        public string fenladex_fid_default_value_tip
        {
            get { return "fenladex_fid_default_value_tip"; }
        }
        
        
        public string fenladex_fid_description_channel_tip
        {
            get { return "fenladex_fid_description_channel_tip"; }
        }
        
        
        public string fenladex_fid_description_display_type_tip
        {
            get { return "fenladex_fid_description_display_type_tip"; }
        }
        
        
        public string fenladex_fid_description_origin_tip
        {
            get { return "fenladex_fid_description_origin_tip"; }
        }
        
        
        public string fenladex_fid_description_value_tip
        {
            get { return "fenladex_fid_description_value_tip"; }
        }
        
        
        public string fenladex_fid_expression_flag_tip
        {
            get { return "fenladex_fid_expression_flag_tip"; }
        }
        
        
        public string fenladex_fid_expression_sync_back_field_tip
        {
            // This key contains the text of fenladex_expression_sync_back_field, with "fid_"
            // before it and "_tip" after. The two properties return different strings.
            get { return "fenladex_fid_expression_sync_back_field_tip"; }
        }
        
        
        /// <summary>
        /// fenladex_fid_expression_tip follows the _flag_tip and _sync_back_field_tip keys. With
        /// underscores set aside, "expressionf" and "expressions" both sort before "expressiont".
        /// </summary>
        public string fenladex_fid_expression_tip
        {
            get { return "fenladex_fid_expression_tip"; }
        }
        
        
        public string fenladex_fid_list_code_field_tip
        {
            get { return "fenladex_fid_list_code_field_tip"; }
        }
        
        
        public string fenladex_fid_list_source_tip
        {
            get { return "fenladex_fid_list_source_tip"; }
        }
        
        
        public string fenladex_fid_list_value_field_tip
        {
            get { return "fenladex_fid_list_value_field_tip"; }
        }
        
        
        public string fenladex_fid_read_only_flag_tip
        {
            get { return "fenladex_fid_read_only_flag_tip"; }
        }
        
        
        public string fenladex_fid_replace_column_expressions_flag_tip
        {
            get { return "fenladex_fid_replace_column_expressions_flag_tip"; }
        }
        
        
        public string fenladex_fid_sorting_order_tip
        {
            get { return "fenladex_fid_sorting_order_tip"; }
        }
        
        
        public string fenladex_fid_sync_back_flag_tip
        {
            get { return "fenladex_fid_sync_back_flag_tip"; }
        }
        
        
        public string fenladex_field
        {
            get { return "fenladex_field"; }
        }
        
        
        public string fenladex_field_must_be_7bit_clean
        {
            get { return "fenladex_field_must_be_7bit_clean"; }
        }
        
        
        /// <summary>
        /// fenladex_fields sits between fenladex_field_must_be_7bit_clean and
        /// fenladex_field_value_exceeds_length. Once underscores are set aside, "fieldm" &lt;
        /// "fields" &lt; "fieldv".
        /// </summary>
        public string fenladex_fields
        {
            get { return "fenladex_fields"; }
        }
        
        
        public string fenladex_field_value_exceeds_length
        {
            get { return "fenladex_field_value_exceeds_length"; }
        }
        
        
        public string fenladex_fijian
        {
            get { return "fenladex_fijian"; }
        }
        
        
        public string fenladex_file
        {
            get { return "fenladex_file"; }
        }
        
        
        /// <summary>
        /// fenladex_file_name is fenladex_file plus "_name". The two are separate literals, so
        /// editing either string leaves the other unchanged.
        /// </summary>
        public string fenladex_file_name
        {
            get { return "fenladex_file_name"; }
        }
        
        
        public string fenladex_fill_defaults_invalid_value
        {
            get { return "fenladex_fill_defaults_invalid_value"; }
        }
        
        
        public string fenladex_filter
        {
            get { return "fenladex_filter"; }
        }
        
        
        public string fenladex_filter_clause
        {
            get { return "fenladex_filter_clause"; }
        }
        
        
        public string fenladex_find
        {
            get { return "fenladex_find"; }
        }
        
        
        public string fenladex_find_next
        {
            get { return "fenladex_find_next"; }
        }
        
        
        public string fenladex_find_support_on_support_draritix_com
        {
            get { return "fenladex_find_support_on_support_draritix_com"; }
        }
        
        
        public string fenladex_finishing_synchronization
        {
            get { return "fenladex_finishing_synchronization"; }
        }
        
        
        public string fenladex_finnish
        {
            get { return "fenladex_finnish"; }
        }
        
        
        public string fenladex_first
        {
            get { return "fenladex_first"; }
        }
        
        
        public string fenladex_first_changed_by
        {
            get { return "fenladex_first_changed_by"; }
        }
        
        
        /// <summary>
        /// fenladex_first_changed_by and fenladex_first_changed_on differ only in their last word.
        /// "by" sorts before "on", so the _by key comes first.
        /// </summary>
        public string fenladex_first_changed_on
        {
            get { return "fenladex_first_changed_on"; }
        }
        
        
        public string fenladex_first_module
        {
            get { return "fenladex_first_module"; }
        }
        
        
        public string fenladex_first_value
        {
            get { return "fenladex_first_value"; }
        }
        
        
        public string fenladex_fixed
        {
            get { return "fenladex_fixed"; }
        }
        
        
        public string fenladex_fk_tables_in_view
        {
            get { return "fenladex_fk_tables_in_view"; }
        }
        
        
        /// <summary>
        /// fenladex_fk_tables_in_views is the singular key above plus a final "s". The shorter
        /// string sorts first because it is a prefix of the longer one.
        /// </summary>
        public string fenladex_fk_tables_in_views
        {
            get { return "fenladex_fk_tables_in_views"; }
        }
        
        
        public string fenladex_flag_column_postfix
        {
            get { return "fenladex_flag_column_postfix"; }
        }
        
        
        /// <summary>
        /// fenladex_flag_value_no is the last entry in this part. A key such as
        /// fenladex_flag_value_yes would go after it, since "y" sorts after "n", while a key
        /// starting with "fenladex_flag_c" or earlier belongs before fenladex_flag_column_postfix.
        /// </summary>
        public string fenladex_flag_value_no
        {
            get { return "fenladex_flag_value_no"; }
        }
        
    }
}
