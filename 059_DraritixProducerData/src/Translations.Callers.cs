/*
 * Exposes one read-only string property per translation key, and each getter gets its text by
 * passing GetTranslation a literal spelled exactly like the property's own name. No field,
 * constructor or cache appears in this class body, so every read makes a new lookup, and the
 * result is whatever GetTranslation returns for that literal at that moment. The members form two
 * alphabetical runs, the second starting again at activate. Member order plays no part in lookup.
 * A text is reached only by naming its property, because nothing here maps a key or a value to a
 * property at run time.
 */
namespace Draritix.Producer.Data
{
    /// <summary>
    /// Typed translations that Draritix.Producer and Draritix.Producer.Data read and that no other fragment of this class
    /// holds. As in the plain fragments, the key passed to GetTranslation is the property name.
    /// </summary>
    public partial class Translations : Draritix.Data.TranslationsBase
    {
        /// <summary>
        /// The compiler does not tie the literal in the getter to the property name, so the two
        /// must be kept equal by hand. Renaming only the property keeps the old key. Editing only
        /// the literal sends the lookup to another entry, even though callers still read the same
        /// property.
        /// </summary>
        public string fenladex_a_optional_dot
        {
            // Every read makes a single GetTranslation call, and the getter keeps no copy of the
            // result. Two reads make two calls. A caller that shows the same text many times, for
            // example once per row, repeats the lookup each time unless it stores the string
            // itself.
            get { return GetTranslation("fenladex_a_optional_dot"); }
        }

        /// <summary>
        /// However long the name, the whole literal is the key that is passed on. Nothing here
        /// splits it, trims it or matches it by prefix, so a spelling that stops after
        /// outcome_of_last_query would be a separate key with no property of its own.
        /// </summary>
        public string fenladex_a_reference_is_made_to_outcome_of_last_query_but_result_set_is_not_available
        {
            get { return GetTranslation("fenladex_a_reference_is_made_to_outcome_of_last_query_but_result_set_is_not_available"); }
        }

        /// <summary>
        /// This key and fenladex_accepted_license_par2 below share words but are unrelated lookups.
        /// The getters take no arguments, so any value a caller shows with or inside the returned
        /// text has to be added by that caller.
        /// </summary>
        public string fenladex_accept_license_dot
        {
            get { return GetTranslation("fenladex_accept_license_dot"); }
        }

        /// <summary>
        /// The par2 ending is part of the literal like any other characters, and the getter passes
        /// it on unchanged without acting on it. Dropping or changing that ending selects a
        /// different entry.
        /// </summary>
        public string fenladex_accepted_license_par2
        {
            get { return GetTranslation("fenladex_accepted_license_par2"); }
        }

        /// <summary>
        /// fenladex_acknowledge_agreement and fenladex_acknowledgements share a start and then
        /// differ. Each getter sends only its own full string, so the text of one entry never
        /// stands in for the other here.
        /// </summary>
        public string fenladex_acknowledge_agreement
        {
            get { return GetTranslation("fenladex_acknowledge_agreement"); }
        }

        public string fenladex_acknowledgements
        {
            get { return GetTranslation("fenladex_acknowledgements"); }
        }

        public string fenladex_acquire_privs_first_par1
        {
            get { return GetTranslation("fenladex_acquire_privs_first_par1"); }
        }

        public string fenladex_action_garbage_collection
        {
            get { return GetTranslation("fenladex_action_garbage_collection"); }
        }

        public string fenladex_add_all
        {
            get { return GetTranslation("fenladex_add_all"); }
        }

        public string fenladex_agreement
        {
            get { return GetTranslation("fenladex_agreement"); }
        }

        /// <summary>
        /// Three neighbouring keys cover the expiry wording: this one,
        /// fenladex_agreement_expires_today and fenladex_agreement_expires_tomorrow. No member here
        /// takes a number of days, so the choice among the three, and the insertion of any count,
        /// happen in the code that reads them.
        /// </summary>
        public string fenladex_agreement_expires_days_par1
        {
            get { return GetTranslation("fenladex_agreement_expires_days_par1"); }
        }

        public string fenladex_agreement_expires_today
        {
            get { return GetTranslation("fenladex_agreement_expires_today"); }
        }

        public string fenladex_agreement_expires_tomorrow
        {
            get { return GetTranslation("fenladex_agreement_expires_tomorrow"); }
        }

        public string fenladex_agreement_file_path
        {
            get { return GetTranslation("fenladex_agreement_file_path"); }
        }

        /// <summary>
        /// fenladex_agreement_is_not_perpetual_valid_par1 and fenladex_agreement_is_perpetual_valid
        /// are separate keys with separate entries, and neither is derived from the other by
        /// negation. A caller that switches between the two cases reads two different properties.
        /// </summary>
        public string fenladex_agreement_is_not_perpetual_valid_par1
        {
            get { return GetTranslation("fenladex_agreement_is_not_perpetual_valid_par1"); }
        }

        public string fenladex_agreement_is_perpetual_valid
        {
            get { return GetTranslation("fenladex_agreement_is_perpetual_valid"); }
        }

        /// <summary>
        /// The hint and message keys that follow share one stem but are two lookups. Showing both
        /// costs two GetTranslation calls, and each result comes from its own literal.
        /// </summary>
        public string fenladex_agreement_not_accepted_right_version_hint
        {
            get { return GetTranslation("fenladex_agreement_not_accepted_right_version_hint"); }
        }

        public string fenladex_agreement_not_accepted_right_version_message
        {
            get { return GetTranslation("fenladex_agreement_not_accepted_right_version_message"); }
        }

        /// <summary>
        /// fenladex_alias is distinct from fenladex_dde_alias and fenladex_dde_alias_par1 further
        /// down. The three literals differ, so they reach three separate entries, even where one
        /// shared text might be expected.
        /// </summary>
        public string fenladex_alias
        {
            get { return GetTranslation("fenladex_alias"); }
        }

        public string fenladex_all_par1
        {
            get { return GetTranslation("fenladex_all_par1"); }
        }

        public string fenladex_allowed_values
        {
            get { return GetTranslation("fenladex_allowed_values"); }
        }

        /// <summary>
        /// Each of these short keys is looked up on its own. A general wording such as this one is
        /// not used in place of a more specific key elsewhere in the class, because every getter
        /// passes only its own literal.
        /// </summary>
        public string fenladex_an_error_occurred
        {
            get { return GetTranslation("fenladex_an_error_occurred"); }
        }

        public string fenladex_anonymized_due_to_possible_sensitive
        {
            get { return GetTranslation("fenladex_anonymized_due_to_possible_sensitive"); }
        }

        /// <summary>
        /// The ten properties from here to fenladex_answer_yes_answer_short form five stems (all,
        /// cancel, no, none and yes), each in a long and a short form. Every one of the ten is a
        /// separate lookup, so a dialog offering three answers in both forms reads six properties
        /// and makes six calls.
        /// </summary>
        public string fenladex_answer_all_answer_long
        {
            // The getter returns exactly what GetTranslation returns. It does no trimming, has no
            // fallback to the short form and has no null check, so the long and short variants
            // never fill in for each other here.
            get { return GetTranslation("fenladex_answer_all_answer_long"); }
        }

        public string fenladex_answer_all_answer_short
        {
            get { return GetTranslation("fenladex_answer_all_answer_short"); }
        }

        public string fenladex_answer_cancel_answer_long
        {
            get { return GetTranslation("fenladex_answer_cancel_answer_long"); }
        }

        public string fenladex_answer_cancel_answer_short
        {
            get { return GetTranslation("fenladex_answer_cancel_answer_short"); }
        }

        public string fenladex_answer_no_answer_long
        {
            get { return GetTranslation("fenladex_answer_no_answer_long"); }
        }

        public string fenladex_answer_no_answer_short
        {
            get { return GetTranslation("fenladex_answer_no_answer_short"); }
        }

        public string fenladex_answer_none_answer_long
        {
            get { return GetTranslation("fenladex_answer_none_answer_long"); }
        }

        public string fenladex_answer_none_answer_short
        {
            get { return GetTranslation("fenladex_answer_none_answer_short"); }
        }

        public string fenladex_answer_yes_answer_long
        {
            get { return GetTranslation("fenladex_answer_yes_answer_long"); }
        }

        public string fenladex_answer_yes_answer_short
        {
            get { return GetTranslation("fenladex_answer_yes_answer_short"); }
        }

        /// <summary>
        /// The question and par1 parts are both inside the literal. This key differs from
        /// fenladex_connection_name_use_not_allowed_question_par1 and
        /// fenladex_siteid_use_not_allowed_question_par1 only in its leading words, so the three
        /// share a pattern but not an entry.
        /// </summary>
        public string fenladex_application_user_use_not_allowed_question_par1
        {
            get { return GetTranslation("fenladex_application_user_use_not_allowed_question_par1"); }
        }

        public string fenladex_apply
        {
            get { return GetTranslation("fenladex_apply"); }
        }

        /// <summary>
        /// fenladex_attention_headless_mode_requested and fenladex_attention_running_headless are
        /// two entries. Nothing here decides which situation applies, so the reader chooses the
        /// property that matches its own state.
        /// </summary>
        public string fenladex_attention_headless_mode_requested
        {
            get { return GetTranslation("fenladex_attention_headless_mode_requested"); }
        }

        public string fenladex_attention_running_headless
        {
            get { return GetTranslation("fenladex_attention_running_headless"); }
        }

        public string fenladex_authorizations
        {
            get { return GetTranslation("fenladex_authorizations"); }
        }

        public string fenladex_autodiscovery_all_tasks_completed
        {
            get { return GetTranslation("fenladex_autodiscovery_all_tasks_completed"); }
        }

        /// <summary>
        /// fenladex_autodiscovery_waiting_for_count_par1 and
        /// fenladex_autodiscovery_waiting_for_one_par1 are two keys. Neither getter has a
        /// parameter, so the caller picks between them and then reads exactly one property.
        /// </summary>
        public string fenladex_autodiscovery_waiting_for_count_par1
        {
            get { return GetTranslation("fenladex_autodiscovery_waiting_for_count_par1"); }
        }

        public string fenladex_autodiscovery_waiting_for_one_par1
        {
            get { return GetTranslation("fenladex_autodiscovery_waiting_for_one_par1"); }
        }

        public string fenladex_available_local_statements
        {
            get { return GetTranslation("fenladex_available_local_statements"); }
        }

        public string fenladex_batch_file_draritix_data_hub_created
        {
            get { return GetTranslation("fenladex_batch_file_draritix_data_hub_created"); }
        }

        public string fenladex_build_configuration
        {
            get { return GetTranslation("fenladex_build_configuration"); }
        }

        /// <summary>
        /// fenladex_build_configuration, fenladex_build_date,
        /// fenladex_build_status_text_with_expiration and fenladex_build_tag return translated text
        /// only. The getters read no build information and return the looked-up text alone.
        /// </summary>
        public string fenladex_build_date
        {
            get { return GetTranslation("fenladex_build_date"); }
        }

        public string fenladex_build_status_text_with_expiration
        {
            get { return GetTranslation("fenladex_build_status_text_with_expiration"); }
        }

        public string fenladex_build_tag
        {
            get { return GetTranslation("fenladex_build_tag"); }
        }

        /// <summary>
        /// fenladex_can_filter_server_side and fenladex_can_sort_server_side return strings.
        /// Despite their names they hold no flag and test no capability, and each getter's only
        /// work is the lookup of its own literal.
        /// </summary>
        public string fenladex_can_filter_server_side
        {
            get { return GetTranslation("fenladex_can_filter_server_side"); }
        }

        public string fenladex_can_sort_server_side
        {
            get { return GetTranslation("fenladex_can_sort_server_side"); }
        }

        public string fenladex_cannot_create_batch_script_missing_required_information
        {
            get { return GetTranslation("fenladex_cannot_create_batch_script_missing_required_information"); }
        }

        public string fenladex_cannot_determine_site_id_license
        {
            get { return GetTranslation("fenladex_cannot_determine_site_id_license"); }
        }

        public string fenladex_cannot_find_all_fields_in_query
        {
            get { return GetTranslation("fenladex_cannot_find_all_fields_in_query"); }
        }

        public string fenladex_cannot_load_extension_invalid_reference
        {
            get { return GetTranslation("fenladex_cannot_load_extension_invalid_reference"); }
        }

        /// <summary>
        /// Only cbm005 has both a hint and a user message member here. cbm002 has the message
        /// alone, so a caller has no hint property to read for it through this class.
        /// </summary>
        public string fenladex_cbm002_user_message_par1
        {
            get { return GetTranslation("fenladex_cbm002_user_message_par1"); }
        }

        public string fenladex_cbm005_hint
        {
            get { return GetTranslation("fenladex_cbm005_hint"); }
        }

        public string fenladex_cbm005_user_message_par1
        {
            get { return GetTranslation("fenladex_cbm005_user_message_par1"); }
        }

        /// <summary>
        /// fenladex_changes_allowed_flag is a string property like the rest. The word flag in the
        /// key does not make it a boolean, and reading it makes a lookup instead of checking any
        /// setting.
        /// </summary>
        public string fenladex_changes_allowed_flag
        {
            get { return GetTranslation("fenladex_changes_allowed_flag"); }
        }

        public string fenladex_changes_licensed
        {
            get { return GetTranslation("fenladex_changes_licensed"); }
        }

        public string fenladex_check_compatibility_dot
        {
            get { return GetTranslation("fenladex_check_compatibility_dot"); }
        }

        public string fenladex_check_license_dot
        {
            get { return GetTranslation("fenladex_check_license_dot"); }
        }

        /// <summary>
        /// Keys ending in stmt_tip, such as this one, fenladex_column_header_stmt_tip and
        /// fenladex_wait_stmt_tip, are spread through the alphabet by their first words and not
        /// kept together. Finding all of them means searching for the ending, because their
        /// position follows the full key name.
        /// </summary>
        public string fenladex_check_sql_stmt_tip
        {
            get { return GetTranslation("fenladex_check_sql_stmt_tip"); }
        }

        public string fenladex_choose_a_connection
        {
            get { return GetTranslation("fenladex_choose_a_connection"); }
        }

        public string fenladex_choose_another_column
        {
            get { return GetTranslation("fenladex_choose_another_column"); }
        }

        public string fenladex_choose_connection_for_your_batch_script
        {
            get { return GetTranslation("fenladex_choose_connection_for_your_batch_script"); }
        }

        public string fenladex_choose_option_dot
        {
            get { return GetTranslation("fenladex_choose_option_dot"); }
        }

        public string fenladex_city
        {
            get { return GetTranslation("fenladex_city"); }
        }

        public string fenladex_cloud_help2_tip
        {
            get { return GetTranslation("fenladex_cloud_help2_tip"); }
        }

        /// <summary>
        /// fenladex_clr_platform_bits returns text only. No platform value is read here, so any
        /// figure shown with this text has to come from elsewhere.
        /// </summary>
        public string fenladex_clr_platform_bits
        {
            get { return GetTranslation("fenladex_clr_platform_bits"); }
        }

        /// <summary>
        /// Unlike fenladex_cbm002_user_message_par1, the cmm002 message key has no par ending, and
        /// here it stands beside a fenladex_cmm002_hint key. The two share the cmm002 stem but are
        /// read and resolved separately.
        /// </summary>
        public string fenladex_cmm002_hint
        {
            get { return GetTranslation("fenladex_cmm002_hint"); }
        }

        public string fenladex_cmm002_user_message
        {
            get { return GetTranslation("fenladex_cmm002_user_message"); }
        }

        public string fenladex_colon_as_separator
        {
            get { return GetTranslation("fenladex_colon_as_separator"); }
        }

        public string fenladex_column_header_stmt_tip
        {
            get { return GetTranslation("fenladex_column_header_stmt_tip"); }
        }

        public string fenladex_column_name
        {
            get { return GetTranslation("fenladex_column_name"); }
        }

        public string fenladex_column_no_filename_par1
        {
            get { return GetTranslation("fenladex_column_no_filename_par1"); }
        }

        public string fenladex_command_line_parameter_empty
        {
            get { return GetTranslation("fenladex_command_line_parameter_empty"); }
        }

        /// <summary>
        /// fenladex_company_name is a lookup of translated text, not a stored company name. Every
        /// read returns whatever GetTranslation yields for this literal.
        /// </summary>
        public string fenladex_company_name
        {
            get { return GetTranslation("fenladex_company_name"); }
        }

        public string fenladex_configure_license_question
        {
            get { return GetTranslation("fenladex_configure_license_question"); }
        }

        public string fenladex_configure_license_stmt_tip
        {
            get { return GetTranslation("fenladex_configure_license_stmt_tip"); }
        }

        public string fenladex_configure_user_dot
        {
            get { return GetTranslation("fenladex_configure_user_dot"); }
        }

        public string fenladex_conn_name_with_backslash_par1
        {
            get { return GetTranslation("fenladex_conn_name_with_backslash_par1"); }
        }

        /// <summary>
        /// The spelling autorisation is part of this key's literal. Only an entry with that same
        /// spelling matches the lookup, because the getter does no normalisation between spellings.
        /// </summary>
        public string fenladex_connect_autorisation_missing_par1
        {
            get { return GetTranslation("fenladex_connect_autorisation_missing_par1"); }
        }

        public string fenladex_connect_dot
        {
            get { return GetTranslation("fenladex_connect_dot"); }
        }

        public string fenladex_connected_with_timing
        {
            get { return GetTranslation("fenladex_connected_with_timing"); }
        }

        public string fenladex_connecting
        {
            get { return GetTranslation("fenladex_connecting"); }
        }

        /// <summary>
        /// The seventeen properties from here to fenladex_connection_activity_started share the
        /// connection_activity stem. They are not a collection: a view that labels all seventeen
        /// columns reads each property in turn and makes seventeen GetTranslation calls, one per
        /// key.
        /// </summary>
        public string fenladex_connection_activity_address
        {
            get { return GetTranslation("fenladex_connection_activity_address"); }
        }

        public string fenladex_connection_activity_bytes_received
        {
            get { return GetTranslation("fenladex_connection_activity_bytes_received"); }
        }

        public string fenladex_connection_activity_bytes_sent
        {
            get { return GetTranslation("fenladex_connection_activity_bytes_sent"); }
        }

        public string fenladex_connection_activity_cache
        {
            get { return GetTranslation("fenladex_connection_activity_cache"); }
        }

        public string fenladex_connection_activity_container
        {
            get { return GetTranslation("fenladex_connection_activity_container"); }
        }

        public string fenladex_connection_activity_duration_ms
        {
            get { return GetTranslation("fenladex_connection_activity_duration_ms"); }
        }

        public string fenladex_connection_activity_failed
        {
            get { return GetTranslation("fenladex_connection_activity_failed"); }
        }

        public string fenladex_connection_activity_fetching_ahead
        {
            get { return GetTranslation("fenladex_connection_activity_fetching_ahead"); }
        }

        public string fenladex_connection_activity_message_code
        {
            get { return GetTranslation("fenladex_connection_activity_message_code"); }
        }

        /// <summary>
        /// fenladex_connection_activity_origin, fenladex_connection_activity_origin_metadata and
        /// fenladex_connection_activity_origin_user are three keys. The longer two extend the
        /// shorter literal but are looked up whole, so neither falls back to the shorter key here.
        /// </summary>
        public string fenladex_connection_activity_origin
        {
            get { return GetTranslation("fenladex_connection_activity_origin"); }
        }

        public string fenladex_connection_activity_origin_metadata
        {
            get { return GetTranslation("fenladex_connection_activity_origin_metadata"); }
        }

        public string fenladex_connection_activity_origin_user
        {
            get { return GetTranslation("fenladex_connection_activity_origin_user"); }
        }

        public string fenladex_connection_activity_partition
        {
            get { return GetTranslation("fenladex_connection_activity_partition"); }
        }

        public string fenladex_connection_activity_requests
        {
            get { return GetTranslation("fenladex_connection_activity_requests"); }
        }

        public string fenladex_connection_activity_round_trips
        {
            get { return GetTranslation("fenladex_connection_activity_round_trips"); }
        }

        public string fenladex_connection_activity_rows
        {
            get { return GetTranslation("fenladex_connection_activity_rows"); }
        }

        public string fenladex_connection_activity_started
        {
            get { return GetTranslation("fenladex_connection_activity_started"); }
        }

        public string fenladex_connection_name_use_not_allowed_question_par1
        {
            get { return GetTranslation("fenladex_connection_name_use_not_allowed_question_par1"); }
        }

        public string fenladex_connection_not_allowed_par1
        {
            get { return GetTranslation("fenladex_connection_not_allowed_par1"); }
        }

        /// <summary>
        /// fenladex_connection_string here and fenladex_dde_connection_string further on are
        /// separate keys that reach separate entries, even though their endings match.
        /// </summary>
        public string fenladex_connection_string
        {
            get { return GetTranslation("fenladex_connection_string"); }
        }

        public string fenladex_connector
        {
            get { return GetTranslation("fenladex_connector"); }
        }

        /// <summary>
        /// The three console keys are ordinary lookups. The getters neither write to nor read from
        /// any console; they hand back the text for the caller to use.
        /// </summary>
        public string fenladex_console_please_enter_your_choice
        {
            get { return GetTranslation("fenladex_console_please_enter_your_choice"); }
        }

        public string fenladex_console_please_try_again_with_another_text
        {
            get { return GetTranslation("fenladex_console_please_try_again_with_another_text"); }
        }

        public string fenladex_console_there_are_no_local_statements_par1
        {
            get { return GetTranslation("fenladex_console_there_are_no_local_statements_par1"); }
        }

        public string fenladex_context
        {
            get { return GetTranslation("fenladex_context"); }
        }

        /// <summary>
        /// fenladex_continue and fenladex_continue_question differ only by the question suffix, and
        /// fenladex_question_continue further down reverses the words. All three literals are
        /// distinct, so each needs its own entry.
        /// </summary>
        public string fenladex_continue
        {
            get { return GetTranslation("fenladex_continue"); }
        }

        public string fenladex_continue_question
        {
            get { return GetTranslation("fenladex_continue_question"); }
        }

        public string fenladex_could_not_connect_db_par1
        {
            get { return GetTranslation("fenladex_could_not_connect_db_par1"); }
        }

        public string fenladex_could_not_set_previous_partitions_using_default_message
        {
            get { return GetTranslation("fenladex_could_not_set_previous_partitions_using_default_message"); }
        }

        public string fenladex_create_directory_stmt_tip
        {
            get { return GetTranslation("fenladex_create_directory_stmt_tip"); }
        }

        /// <summary>
        /// The cun keys run from cun003 to cun032 with gaps; for example, nothing lies between
        /// cun013 and cun020. The digits are fixed characters of each literal, padded to three
        /// places, so cun003 and cun030 are different keys, and a number absent here has no
        /// property to read.
        /// </summary>
        public string fenladex_cun003_msg_par1
        {
            get { return GetTranslation("fenladex_cun003_msg_par1"); }
        }

        /// <summary>
        /// Some cun keys end in msg and others in msg_par1. The ending belongs to the literal, so
        /// this property resolves fenladex_cun004_msg exactly, and the same stem with _par1 added
        /// would be a different key.
        /// </summary>
        public string fenladex_cun004_msg
        {
            get { return GetTranslation("fenladex_cun004_msg"); }
        }

        public string fenladex_cun005_msg
        {
            get { return GetTranslation("fenladex_cun005_msg"); }
        }

        public string fenladex_cun006_msg_par1
        {
            get { return GetTranslation("fenladex_cun006_msg_par1"); }
        }

        public string fenladex_cun007_msg_par1
        {
            get { return GetTranslation("fenladex_cun007_msg_par1"); }
        }

        public string fenladex_cun008_msg_par1
        {
            get { return GetTranslation("fenladex_cun008_msg_par1"); }
        }

        public string fenladex_cun009_msg
        {
            get { return GetTranslation("fenladex_cun009_msg"); }
        }

        public string fenladex_cun010_msg
        {
            get { return GetTranslation("fenladex_cun010_msg"); }
        }

        public string fenladex_cun011_msg
        {
            get { return GetTranslation("fenladex_cun011_msg"); }
        }

        public string fenladex_cun012_msg_par1
        {
            get { return GetTranslation("fenladex_cun012_msg_par1"); }
        }

        public string fenladex_cun013_msg_par1
        {
            get { return GetTranslation("fenladex_cun013_msg_par1"); }
        }

        public string fenladex_cun020_msg_par1
        {
            get { return GetTranslation("fenladex_cun020_msg_par1"); }
        }

        public string fenladex_cun021_msg_par1
        {
            get { return GetTranslation("fenladex_cun021_msg_par1"); }
        }

        public string fenladex_cun023_msg
        {
            get { return GetTranslation("fenladex_cun023_msg"); }
        }

        public string fenladex_cun026_msg_par1
        {
            get { return GetTranslation("fenladex_cun026_msg_par1"); }
        }

        public string fenladex_cun027_msg
        {
            get { return GetTranslation("fenladex_cun027_msg"); }
        }

        public string fenladex_cun028_msg
        {
            get { return GetTranslation("fenladex_cun028_msg"); }
        }

        public string fenladex_cun029_msg_par1
        {
            get { return GetTranslation("fenladex_cun029_msg_par1"); }
        }

        public string fenladex_cun030_msg_par1
        {
            get { return GetTranslation("fenladex_cun030_msg_par1"); }
        }

        public string fenladex_cun031_msg
        {
            get { return GetTranslation("fenladex_cun031_msg"); }
        }

        public string fenladex_cun032_msg
        {
            get { return GetTranslation("fenladex_cun032_msg"); }
        }

        public string fenladex_current_directory
        {
            get { return GetTranslation("fenladex_current_directory"); }
        }

        /// <summary>
        /// fenladex_current_export_password returns the translated text of its key. It holds and
        /// reads no password.
        /// </summary>
        public string fenladex_current_export_password
        {
            get { return GetTranslation("fenladex_current_export_password"); }
        }

        public string fenladex_data
        {
            get { return GetTranslation("fenladex_data"); }
        }

        public string fenladex_data_cache_stmt_tip
        {
            get { return GetTranslation("fenladex_data_cache_stmt_tip"); }
        }

        public string fenladex_data_container_id
        {
            get { return GetTranslation("fenladex_data_container_id"); }
        }

        /// <summary>
        /// The seven fenladex_data_discretion_ keys, from highest_level_mcp to parties_yes, are
        /// independent lookups. fenladex_data_discretion_parties_yes and
        /// fenladex_data_discretion_parties_no are not derived from
        /// fenladex_data_discretion_parties, so all three need entries.
        /// </summary>
        public string fenladex_data_discretion_highest_level_mcp
        {
            get { return GetTranslation("fenladex_data_discretion_highest_level_mcp"); }
        }

        public string fenladex_data_discretion_no_limit
        {
            get { return GetTranslation("fenladex_data_discretion_no_limit"); }
        }

        /// <summary>
        /// Member order is alphabetical by key, which puts notice_text ahead of notice_title. The
        /// order in which a caller reads them is its own choice and does not depend on where the
        /// members sit.
        /// </summary>
        public string fenladex_data_discretion_notice_text
        {
            get { return GetTranslation("fenladex_data_discretion_notice_text"); }
        }

        public string fenladex_data_discretion_notice_title
        {
            get { return GetTranslation("fenladex_data_discretion_notice_title"); }
        }

        public string fenladex_data_discretion_parties
        {
            get { return GetTranslation("fenladex_data_discretion_parties"); }
        }

        public string fenladex_data_discretion_parties_no
        {
            get { return GetTranslation("fenladex_data_discretion_parties_no"); }
        }

        public string fenladex_data_discretion_parties_yes
        {
            get { return GetTranslation("fenladex_data_discretion_parties_yes"); }
        }

        public string fenladex_data_hub_get_help_local_help
        {
            get { return GetTranslation("fenladex_data_hub_get_help_local_help"); }
        }

        public string fenladex_data_hub_help_sql_grammar
        {
            get { return GetTranslation("fenladex_data_hub_help_sql_grammar"); }
        }

        /// <summary>
        /// The twelve data_hub_usage keys, from database to verbose, are read one at a time, so a
        /// usage listing that shows all of them makes twelve lookups. Reaching a new usage text
        /// through this class takes a new property whose literal matches the new entry.
        /// </summary>
        public string fenladex_data_hub_usage_database
        {
            get { return GetTranslation("fenladex_data_hub_usage_database"); }
        }

        /// <summary>
        /// This key returns text only. No password is handled and nothing is encrypted or decrypted
        /// here.
        /// </summary>
        public string fenladex_data_hub_usage_encrypted_password
        {
            get { return GetTranslation("fenladex_data_hub_usage_encrypted_password"); }
        }

        public string fenladex_data_hub_usage_file
        {
            get { return GetTranslation("fenladex_data_hub_usage_file"); }
        }

        public string fenladex_data_hub_usage_help
        {
            get { return GetTranslation("fenladex_data_hub_usage_help"); }
        }

        public string fenladex_data_hub_usage_license_key
        {
            get { return GetTranslation("fenladex_data_hub_usage_license_key"); }
        }

        public string fenladex_data_hub_usage_log_file
        {
            get { return GetTranslation("fenladex_data_hub_usage_log_file"); }
        }

        public string fenladex_data_hub_usage_log_overwrite
        {
            get { return GetTranslation("fenladex_data_hub_usage_log_overwrite"); }
        }

        public string fenladex_data_hub_usage_password
        {
            get { return GetTranslation("fenladex_data_hub_usage_password"); }
        }

        public string fenladex_data_hub_usage_provider_attributes
        {
            get { return GetTranslation("fenladex_data_hub_usage_provider_attributes"); }
        }

        public string fenladex_data_hub_usage_user
        {
            get { return GetTranslation("fenladex_data_hub_usage_user"); }
        }

        public string fenladex_data_hub_usage_variables
        {
            get { return GetTranslation("fenladex_data_hub_usage_variables"); }
        }

        public string fenladex_data_hub_usage_verbose
        {
            get { return GetTranslation("fenladex_data_hub_usage_verbose"); }
        }

        public string fenladex_database
        {
            get { return GetTranslation("fenladex_database"); }
        }

        public string fenladex_datatype
        {
            get { return GetTranslation("fenladex_datatype"); }
        }

        public string fenladex_db_via_crd_desc
        {
            get { return GetTranslation("fenladex_db_via_crd_desc"); }
        }

        /// <summary>
        /// From here the dde keys form by far the longest run of properties in the class. They are
        /// grouped only by the shared prefix fenladex_dde_ and by alphabetical order. The class
        /// offers no way to enumerate them, so code that wants every dde text must name each
        /// property.
        /// </summary>
        public string fenladex_dde_actions_for_par1
        {
            get { return GetTranslation("fenladex_dde_actions_for_par1"); }
        }

        /// <summary>
        /// fenladex_dde_add_data_cont and fenladex_dde_pages_data_cont keep the ending cont inside
        /// their literals. The getters pass that form unchanged, so only entries with the same form
        /// match.
        /// </summary>
        public string fenladex_dde_add_data_cont
        {
            get { return GetTranslation("fenladex_dde_add_data_cont"); }
        }

        public string fenladex_dde_add_database
        {
            get { return GetTranslation("fenladex_dde_add_database"); }
        }

        public string fenladex_dde_adoption
        {
            get { return GetTranslation("fenladex_dde_adoption"); }
        }

        public string fenladex_dde_adoption_save
        {
            get { return GetTranslation("fenladex_dde_adoption_save"); }
        }

        public string fenladex_dde_advanced
        {
            get { return GetTranslation("fenladex_dde_advanced"); }
        }

        public string fenladex_dde_alias
        {
            get { return GetTranslation("fenladex_dde_alias"); }
        }

        /// <summary>
        /// fenladex_dde_alias and fenladex_dde_alias_par1 are two keys. The par1 form is a longer
        /// literal, not the same key with a value attached, and the getter passes no value along
        /// with it.
        /// </summary>
        public string fenladex_dde_alias_par1
        {
            get { return GetTranslation("fenladex_dde_alias_par1"); }
        }

        public string fenladex_dde_attributes
        {
            get { return GetTranslation("fenladex_dde_attributes"); }
        }

        public string fenladex_dde_audit
        {
            get { return GetTranslation("fenladex_dde_audit"); }
        }

        /// <summary>
        /// fenladex_dde_back, fenladex_dde_cancel, fenladex_dde_close, fenladex_dde_next and
        /// fenladex_dde_finish are separate from fenladex_wizard_back and the other keys that
        /// TranslationKeys returns without the dde segment. A translation stored under one set does
        /// not answer a lookup for the other.
        /// </summary>
        public string fenladex_dde_back
        {
            get { return GetTranslation("fenladex_dde_back"); }
        }

        public string fenladex_dde_build_cache_conn
        {
            get { return GetTranslation("fenladex_dde_build_cache_conn"); }
        }

        public string fenladex_dde_build_connection
        {
            get { return GetTranslation("fenladex_dde_build_connection"); }
        }

        public string fenladex_dde_build_dict_conn
        {
            get { return GetTranslation("fenladex_dde_build_dict_conn"); }
        }

        /// <summary>
        /// The five fenladex_dde_builder_ keys, expl, fields, platform, result and steps, are
        /// independent. Each getter resolves only its own literal, and the endings are passed on
        /// exactly as written.
        /// </summary>
        public string fenladex_dde_builder_expl
        {
            get { return GetTranslation("fenladex_dde_builder_expl"); }
        }

        public string fenladex_dde_builder_fields
        {
            get { return GetTranslation("fenladex_dde_builder_fields"); }
        }

        public string fenladex_dde_builder_platform
        {
            get { return GetTranslation("fenladex_dde_builder_platform"); }
        }

        public string fenladex_dde_builder_result
        {
            get { return GetTranslation("fenladex_dde_builder_result"); }
        }

        public string fenladex_dde_builder_steps
        {
            get { return GetTranslation("fenladex_dde_builder_steps"); }
        }

        public string fenladex_dde_cache_string_hint
        {
            get { return GetTranslation("fenladex_dde_cache_string_hint"); }
        }

        public string fenladex_dde_cancel
        {
            get { return GetTranslation("fenladex_dde_cancel"); }
        }

        /// <summary>
        /// Eighteen fenladex_dde_chooser_ keys follow. Several end in digits, such as default2,
        /// head_par2, only_set3 and order_ex2. Those digits are plain characters of the literal, so
        /// fenladex_dde_chooser_default2 has no link to any key without the 2.
        /// </summary>
        public string fenladex_dde_chooser_attribute
        {
            get { return GetTranslation("fenladex_dde_chooser_attribute"); }
        }

        public string fenladex_dde_chooser_category
        {
            get { return GetTranslation("fenladex_dde_chooser_category"); }
        }

        public string fenladex_dde_chooser_cats
        {
            get { return GetTranslation("fenladex_dde_chooser_cats"); }
        }

        public string fenladex_dde_chooser_clear_col
        {
            get { return GetTranslation("fenladex_dde_chooser_clear_col"); }
        }

        /// <summary>
        /// fenladex_dde_chooser_clear_par1, fenladex_dde_chooser_clear_col and
        /// fenladex_dde_chooser_order_clear all contain clear but are three separate literals, and
        /// each is resolved by its own getter.
        /// </summary>
        public string fenladex_dde_chooser_clear_par1
        {
            get { return GetTranslation("fenladex_dde_chooser_clear_par1"); }
        }

        public string fenladex_dde_chooser_code
        {
            get { return GetTranslation("fenladex_dde_chooser_code"); }
        }

        public string fenladex_dde_chooser_default2
        {
            get { return GetTranslation("fenladex_dde_chooser_default2"); }
        }

        public string fenladex_dde_chooser_grid
        {
            get { return GetTranslation("fenladex_dde_chooser_grid"); }
        }

        public string fenladex_dde_chooser_head_par2
        {
            get { return GetTranslation("fenladex_dde_chooser_head_par2"); }
        }

        public string fenladex_dde_chooser_only_set3
        {
            get { return GetTranslation("fenladex_dde_chooser_only_set3"); }
        }

        public string fenladex_dde_chooser_only_untick
        {
            get { return GetTranslation("fenladex_dde_chooser_only_untick"); }
        }

        public string fenladex_dde_chooser_only_why
        {
            get { return GetTranslation("fenladex_dde_chooser_only_why"); }
        }

        public string fenladex_dde_chooser_order_clear
        {
            get { return GetTranslation("fenladex_dde_chooser_order_clear"); }
        }

        public string fenladex_dde_chooser_order_ex2
        {
            get { return GetTranslation("fenladex_dde_chooser_order_ex2"); }
        }

        public string fenladex_dde_chooser_order_search
        {
            get { return GetTranslation("fenladex_dde_chooser_order_search"); }
        }

        public string fenladex_dde_chooser_search
        {
            get { return GetTranslation("fenladex_dde_chooser_search"); }
        }

        public string fenladex_dde_chooser_title
        {
            get { return GetTranslation("fenladex_dde_chooser_title"); }
        }

        public string fenladex_dde_chooser_value
        {
            get { return GetTranslation("fenladex_dde_chooser_value"); }
        }

        public string fenladex_dde_close
        {
            get { return GetTranslation("fenladex_dde_close"); }
        }

        /// <summary>
        /// fenladex_dde_comments_in_backup and fenladex_dde_comments_lost_par1 share the comments
        /// stem only by name. Reading both makes two independent lookups.
        /// </summary>
        public string fenladex_dde_comments_in_backup
        {
            get { return GetTranslation("fenladex_dde_comments_in_backup"); }
        }

        public string fenladex_dde_comments_lost_par1
        {
            get { return GetTranslation("fenladex_dde_comments_lost_par1"); }
        }

        public string fenladex_dde_connection_fields
        {
            get { return GetTranslation("fenladex_dde_connection_fields"); }
        }

        public string fenladex_dde_connection_string
        {
            get { return GetTranslation("fenladex_dde_connection_string"); }
        }

        public string fenladex_dde_container_description_hint
        {
            get { return GetTranslation("fenladex_dde_container_description_hint"); }
        }

        public string fenladex_dde_container_tab
        {
            get { return GetTranslation("fenladex_dde_container_tab"); }
        }

        public string fenladex_dde_created_by
        {
            get { return GetTranslation("fenladex_dde_created_by"); }
        }

        public string fenladex_dde_created_on
        {
            get { return GetTranslation("fenladex_dde_created_on"); }
        }

        /// <summary>
        /// The fenladex_dde_cred_ keys include labels with hint companions, such as cred_server
        /// with cred_server_hint, and cred_database with cred_db_hint. The database hint passes db
        /// in its literal, so only an entry spelled cred_db_hint matches this lookup.
        /// </summary>
        public string fenladex_dde_cred_alias_why
        {
            get { return GetTranslation("fenladex_dde_cred_alias_why"); }
        }

        public string fenladex_dde_cred_cont_hint
        {
            get { return GetTranslation("fenladex_dde_cred_cont_hint"); }
        }

        public string fenladex_dde_cred_containers
        {
            get { return GetTranslation("fenladex_dde_cred_containers"); }
        }

        public string fenladex_dde_cred_database
        {
            get { return GetTranslation("fenladex_dde_cred_database"); }
        }

        public string fenladex_dde_cred_db_hint
        {
            get { return GetTranslation("fenladex_dde_cred_db_hint"); }
        }

        public string fenladex_dde_cred_node
        {
            get { return GetTranslation("fenladex_dde_cred_node"); }
        }

        public string fenladex_dde_cred_server
        {
            get { return GetTranslation("fenladex_dde_cred_server"); }
        }

        public string fenladex_dde_cred_server_hint
        {
            get { return GetTranslation("fenladex_dde_cred_server_hint"); }
        }

        public string fenladex_dde_credentials_kind
        {
            get { return GetTranslation("fenladex_dde_credentials_kind"); }
        }

        /// <summary>
        /// fenladex_dde_data_cache_cs and fenladex_dde_data_dict_cs end in cs, while
        /// fenladex_dde_cache_string_hint and fenladex_dde_dict_string_hint spell string out. Each
        /// literal is looked up exactly as written, so the two spellings reach different entries.
        /// </summary>
        public string fenladex_dde_data_cache_cs
        {
            get { return GetTranslation("fenladex_dde_data_cache_cs"); }
        }

        public string fenladex_dde_data_containers
        {
            get { return GetTranslation("fenladex_dde_data_containers"); }
        }

        public string fenladex_dde_data_dict_cs
        {
            get { return GetTranslation("fenladex_dde_data_dict_cs"); }
        }

        public string fenladex_dde_database_tab
        {
            get { return GetTranslation("fenladex_dde_database_tab"); }
        }

        public string fenladex_dde_databases_in_par1
        {
            get { return GetTranslation("fenladex_dde_databases_in_par1"); }
        }

        public string fenladex_dde_default_password
        {
            get { return GetTranslation("fenladex_dde_default_password"); }
        }

        public string fenladex_dde_default_user_name
        {
            get { return GetTranslation("fenladex_dde_default_user_name"); }
        }

        /// <summary>
        /// Eleven keys begin fenladex_dde_delete, from the plain delete label to delete_what_par4,
        /// and fenladex_dde_del_disabled_disc before them uses the shorter del. Reading the title,
        /// ask and remedy texts together takes three properties and three lookups.
        /// </summary>
        public string fenladex_dde_del_disabled_disc
        {
            get { return GetTranslation("fenladex_dde_del_disabled_disc"); }
        }

        public string fenladex_dde_delete
        {
            get { return GetTranslation("fenladex_dde_delete"); }
        }

        public string fenladex_dde_delete_ask_par2
        {
            get { return GetTranslation("fenladex_dde_delete_ask_par2"); }
        }

        public string fenladex_dde_delete_backup_par1
        {
            get { return GetTranslation("fenladex_dde_delete_backup_par1"); }
        }

        public string fenladex_dde_delete_confirm
        {
            get { return GetTranslation("fenladex_dde_delete_confirm"); }
        }

        public string fenladex_dde_delete_disc_untick
        {
            get { return GetTranslation("fenladex_dde_delete_disc_untick"); }
        }

        public string fenladex_dde_delete_discovery
        {
            get { return GetTranslation("fenladex_dde_delete_discovery"); }
        }

        public string fenladex_dde_delete_read_only_par1
        {
            get { return GetTranslation("fenladex_dde_delete_read_only_par1"); }
        }

        public string fenladex_dde_delete_ro_remedy
        {
            get { return GetTranslation("fenladex_dde_delete_ro_remedy"); }
        }

        public string fenladex_dde_delete_title_par2
        {
            get { return GetTranslation("fenladex_dde_delete_title_par2"); }
        }

        /// <summary>
        /// fenladex_dde_delete_what_one_par3 and fenladex_dde_delete_what_par4 differ both in the
        /// one segment and in the final digit. They are two literals, and neither getter derives
        /// its result from the other.
        /// </summary>
        public string fenladex_dde_delete_what_one_par3
        {
            get { return GetTranslation("fenladex_dde_delete_what_one_par3"); }
        }

        public string fenladex_dde_delete_what_par4
        {
            get { return GetTranslation("fenladex_dde_delete_what_par4"); }
        }

        public string fenladex_dde_description
        {
            get { return GetTranslation("fenladex_dde_description"); }
        }

        public string fenladex_dde_dict_string_hint
        {
            get { return GetTranslation("fenladex_dde_dict_string_hint"); }
        }

        public string fenladex_dde_displaying_par2
        {
            get { return GetTranslation("fenladex_dde_displaying_par2"); }
        }

        public string fenladex_dde_dle022_hint
        {
            get { return GetTranslation("fenladex_dde_dle022_hint"); }
        }

        public string fenladex_dde_dle022_msg_par1
        {
            get { return GetTranslation("fenladex_dde_dle022_msg_par1"); }
        }

        /// <summary>
        /// fenladex_dde_drag_database2 and fenladex_dde_drag_group2 carry a trailing 2 as part of
        /// their literals. No key without the 2 exists for either stem in this class.
        /// </summary>
        public string fenladex_dde_drag_database2
        {
            get { return GetTranslation("fenladex_dde_drag_database2"); }
        }

        public string fenladex_dde_drag_group2
        {
            get { return GetTranslation("fenladex_dde_drag_group2"); }
        }

        /// <summary>
        /// fenladex_dde_driver and its thirteen companions share the driver stem, and each is read
        /// separately. fenladex_dde_driver_unlicensed and fenladex_dde_driver_unlic_expl keep
        /// unlicensed and unlic in their literals, and each spelling must match its own entry.
        /// </summary>
        public string fenladex_dde_driver
        {
            get { return GetTranslation("fenladex_dde_driver"); }
        }

        public string fenladex_dde_driver_card
        {
            get { return GetTranslation("fenladex_dde_driver_card"); }
        }

        public string fenladex_dde_driver_choose_why
        {
            get { return GetTranslation("fenladex_dde_driver_choose_why"); }
        }

        public string fenladex_dde_driver_chooser_conn
        {
            get { return GetTranslation("fenladex_dde_driver_chooser_conn"); }
        }

        public string fenladex_dde_driver_chooser_par
        {
            get { return GetTranslation("fenladex_dde_driver_chooser_par"); }
        }

        public string fenladex_dde_driver_cloud_only
        {
            get { return GetTranslation("fenladex_dde_driver_cloud_only"); }
        }

        public string fenladex_dde_driver_list
        {
            get { return GetTranslation("fenladex_dde_driver_list"); }
        }

        public string fenladex_dde_driver_not_in_product
        {
            get { return GetTranslation("fenladex_dde_driver_not_in_product"); }
        }

        public string fenladex_dde_driver_search
        {
            get { return GetTranslation("fenladex_dde_driver_search"); }
        }

        public string fenladex_dde_driver_select
        {
            get { return GetTranslation("fenladex_dde_driver_select"); }
        }

        public string fenladex_dde_driver_take
        {
            get { return GetTranslation("fenladex_dde_driver_take"); }
        }

        public string fenladex_dde_driver_tech_name
        {
            get { return GetTranslation("fenladex_dde_driver_tech_name"); }
        }

        public string fenladex_dde_driver_unlic_expl
        {
            get { return GetTranslation("fenladex_dde_driver_unlic_expl"); }
        }

        public string fenladex_dde_driver_unlicensed
        {
            get { return GetTranslation("fenladex_dde_driver_unlicensed"); }
        }

        public string fenladex_dde_duplicate
        {
            get { return GetTranslation("fenladex_dde_duplicate"); }
        }

        public string fenladex_dde_edit_as_text
        {
            get { return GetTranslation("fenladex_dde_edit_as_text"); }
        }

        public string fenladex_dde_edit_group_par1
        {
            get { return GetTranslation("fenladex_dde_edit_group_par1"); }
        }

        public string fenladex_dde_editor_title_par2
        {
            get { return GetTranslation("fenladex_dde_editor_title_par2"); }
        }

        public string fenladex_dde_failover_count_par1
        {
            get { return GetTranslation("fenladex_dde_failover_count_par1"); }
        }

        public string fenladex_dde_field_default
        {
            get { return GetTranslation("fenladex_dde_field_default"); }
        }

        public string fenladex_dde_field_set
        {
            get { return GetTranslation("fenladex_dde_field_set"); }
        }

        /// <summary>
        /// fenladex_dde_file_line_par4 uses file in the singular, unlike the files_ run that starts
        /// just below, and its par4 ending is part of the literal like any other characters.
        /// </summary>
        public string fenladex_dde_file_line_par4
        {
            get { return GetTranslation("fenladex_dde_file_line_par4"); }
        }

        public string fenladex_dde_file_list
        {
            get { return GetTranslation("fenladex_dde_file_list"); }
        }

        public string fenladex_dde_file_not_found
        {
            get { return GetTranslation("fenladex_dde_file_not_found"); }
        }

        /// <summary>
        /// Thirty-one fenladex_dde_files_ keys follow. They are distinct from
        /// fenladex_dde_file_list and fenladex_dde_file_not_found above, which use file without the
        /// s. fenladex_dde_files_database and fenladex_dde_files_databases also differ only by that
        /// letter and still need two entries.
        /// </summary>
        public string fenladex_dde_files_database
        {
            get { return GetTranslation("fenladex_dde_files_database"); }
        }

        public string fenladex_dde_files_databases
        {
            get { return GetTranslation("fenladex_dde_files_databases"); }
        }

        public string fenladex_dde_files_dcs
        {
            get { return GetTranslation("fenladex_dde_files_dcs"); }
        }

        public string fenladex_dde_files_detail
        {
            get { return GetTranslation("fenladex_dde_files_detail"); }
        }

        public string fenladex_dde_files_drag_hint
        {
            get { return GetTranslation("fenladex_dde_files_drag_hint"); }
        }

        public string fenladex_dde_files_file
        {
            get { return GetTranslation("fenladex_dde_files_file"); }
        }

        public string fenladex_dde_files_filter
        {
            get { return GetTranslation("fenladex_dde_files_filter"); }
        }

        public string fenladex_dde_files_folder_par1
        {
            get { return GetTranslation("fenladex_dde_files_folder_par1"); }
        }

        public string fenladex_dde_files_grid
        {
            get { return GetTranslation("fenladex_dde_files_grid"); }
        }

        public string fenladex_dde_files_groups
        {
            get { return GetTranslation("fenladex_dde_files_groups"); }
        }

        public string fenladex_dde_files_identifier
        {
            get { return GetTranslation("fenladex_dde_files_identifier"); }
        }

        public string fenladex_dde_files_import
        {
            get { return GetTranslation("fenladex_dde_files_import"); }
        }

        public string fenladex_dde_files_last_write
        {
            get { return GetTranslation("fenladex_dde_files_last_write"); }
        }

        public string fenladex_dde_files_move_db
        {
            get { return GetTranslation("fenladex_dde_files_move_db"); }
        }

        public string fenladex_dde_files_new_file
        {
            get { return GetTranslation("fenladex_dde_files_new_file"); }
        }

        public string fenladex_dde_files_open_folder
        {
            get { return GetTranslation("fenladex_dde_files_open_folder"); }
        }

        /// <summary>
        /// fenladex_dde_files_precedence, fenladex_dde_files_precedence_wins and
        /// fenladex_dde_files_wins overlap in wording but are three literals. A longer key never
        /// resolves to the text of a shorter one here.
        /// </summary>
        public string fenladex_dde_files_precedence
        {
            get { return GetTranslation("fenladex_dde_files_precedence"); }
        }

        public string fenladex_dde_files_precedence_wins
        {
            get { return GetTranslation("fenladex_dde_files_precedence_wins"); }
        }

        public string fenladex_dde_files_refresh
        {
            get { return GetTranslation("fenladex_dde_files_refresh"); }
        }

        public string fenladex_dde_files_rename
        {
            get { return GetTranslation("fenladex_dde_files_rename"); }
        }

        public string fenladex_dde_files_selection_why
        {
            get { return GetTranslation("fenladex_dde_files_selection_why"); }
        }

        public string fenladex_dde_files_state
        {
            get { return GetTranslation("fenladex_dde_files_state"); }
        }

        /// <summary>
        /// The four tidy_ids keys, plain, action, effect and why, are read separately. A panel that
        /// shows all four makes four GetTranslation calls, one per property.
        /// </summary>
        public string fenladex_dde_files_tidy_ids
        {
            get { return GetTranslation("fenladex_dde_files_tidy_ids"); }
        }

        public string fenladex_dde_files_tidy_ids_action
        {
            get { return GetTranslation("fenladex_dde_files_tidy_ids_action"); }
        }

        public string fenladex_dde_files_tidy_ids_effect
        {
            get { return GetTranslation("fenladex_dde_files_tidy_ids_effect"); }
        }

        public string fenladex_dde_files_tidy_ids_why
        {
            get { return GetTranslation("fenladex_dde_files_tidy_ids_why"); }
        }

        public string fenladex_dde_files_title
        {
            get { return GetTranslation("fenladex_dde_files_title"); }
        }

        /// <summary>
        /// fenladex_dde_files_wins, fenladex_dde_files_wins_no_par1 and fenladex_dde_files_wins_yes
        /// are three keys. No getter here takes a yes or no value, so the reader selects the
        /// matching property itself.
        /// </summary>
        public string fenladex_dde_files_wins
        {
            get { return GetTranslation("fenladex_dde_files_wins"); }
        }

        public string fenladex_dde_files_wins_no_par1
        {
            get { return GetTranslation("fenladex_dde_files_wins_no_par1"); }
        }

        public string fenladex_dde_files_wins_yes
        {
            get { return GetTranslation("fenladex_dde_files_wins_yes"); }
        }

        public string fenladex_dde_files_writable
        {
            get { return GetTranslation("fenladex_dde_files_writable"); }
        }

        public string fenladex_dde_finish
        {
            get { return GetTranslation("fenladex_dde_finish"); }
        }

        /// <summary>
        /// Keys ending in why, such as fenladex_dde_finish_why, fenladex_dde_next_why and
        /// fenladex_dde_native_conn_why, pair with a shorter key by name only. The class holds no
        /// link from a label to its why text, so each is fetched through its own property.
        /// </summary>
        public string fenladex_dde_finish_why
        {
            get { return GetTranslation("fenladex_dde_finish_why"); }
        }

        public string fenladex_dde_folder_list
        {
            get { return GetTranslation("fenladex_dde_folder_list"); }
        }

        public string fenladex_dde_folder_not_found
        {
            get { return GetTranslation("fenladex_dde_folder_not_found"); }
        }

        /// <summary>
        /// fenladex_dde_fraction_expected and fenladex_dde_fraction_not_a_number return texts only.
        /// No fraction is parsed or checked here.
        /// </summary>
        public string fenladex_dde_fraction_expected
        {
            get { return GetTranslation("fenladex_dde_fraction_expected"); }
        }

        public string fenladex_dde_fraction_not_a_number
        {
            get { return GetTranslation("fenladex_dde_fraction_not_a_number"); }
        }

        public string fenladex_dde_from_elsewhere
        {
            get { return GetTranslation("fenladex_dde_from_elsewhere"); }
        }

        public string fenladex_dde_group
        {
            get { return GetTranslation("fenladex_dde_group"); }
        }

        public string fenladex_dde_group_list
        {
            get { return GetTranslation("fenladex_dde_group_list"); }
        }

        public string fenladex_dde_identifier
        {
            get { return GetTranslation("fenladex_dde_identifier"); }
        }

        public string fenladex_dde_iuid_source
        {
            get { return GetTranslation("fenladex_dde_iuid_source"); }
        }

        /// <summary>
        /// kind_creds and kind_direct each have an expl partner, while kind_direct_server and
        /// kind_undecided do not. A caller that shows an explanation for every kind has a property
        /// to read only for the two kinds that have an expl key.
        /// </summary>
        public string fenladex_dde_kind_creds
        {
            get { return GetTranslation("fenladex_dde_kind_creds"); }
        }

        public string fenladex_dde_kind_creds_expl
        {
            get { return GetTranslation("fenladex_dde_kind_creds_expl"); }
        }

        public string fenladex_dde_kind_direct
        {
            get { return GetTranslation("fenladex_dde_kind_direct"); }
        }

        public string fenladex_dde_kind_direct_expl
        {
            get { return GetTranslation("fenladex_dde_kind_direct_expl"); }
        }

        public string fenladex_dde_kind_direct_server
        {
            get { return GetTranslation("fenladex_dde_kind_direct_server"); }
        }

        public string fenladex_dde_kind_undecided
        {
            get { return GetTranslation("fenladex_dde_kind_undecided"); }
        }

        /// <summary>
        /// fenladex_dde_kw_browsableconnectionstring has no db2, odbc, oracle or sqlserver segment.
        /// It stands apart from the three keyword runs that follow, even though alphabetical order
        /// puts it first.
        /// </summary>
        public string fenladex_dde_kw_browsableconnectionstring
        {
            get { return GetTranslation("fenladex_dde_kw_browsableconnectionstring"); }
        }

        /// <summary>
        /// Fifty-seven properties carry the fenladex_dde_kw_db2_ prefix, from authentication to
        /// userid. Each keyword text can be reached only through its own property, because no
        /// member takes a keyword and returns its text. Supporting another keyword through this
        /// class takes a new property with a matching literal.
        /// </summary>
        public string fenladex_dde_kw_db2_authentication
        {
            get { return GetTranslation("fenladex_dde_kw_db2_authentication"); }
        }

        public string fenladex_dde_kw_db2_clientaccountingstring
        {
            get { return GetTranslation("fenladex_dde_kw_db2_clientaccountingstring"); }
        }

        public string fenladex_dde_kw_db2_clientapplicationname
        {
            get { return GetTranslation("fenladex_dde_kw_db2_clientapplicationname"); }
        }

        public string fenladex_dde_kw_db2_clientcorrelationtoken
        {
            get { return GetTranslation("fenladex_dde_kw_db2_clientcorrelationtoken"); }
        }

        public string fenladex_dde_kw_db2_clientencalg
        {
            get { return GetTranslation("fenladex_dde_kw_db2_clientencalg"); }
        }

        public string fenladex_dde_kw_db2_clientuserid
        {
            get { return GetTranslation("fenladex_dde_kw_db2_clientuserid"); }
        }

        public string fenladex_dde_kw_db2_clientworkstationname
        {
            get { return GetTranslation("fenladex_dde_kw_db2_clientworkstationname"); }
        }

        public string fenladex_dde_kw_db2_clischema
        {
            get { return GetTranslation("fenladex_dde_kw_db2_clischema"); }
        }

        public string fenladex_dde_kw_db2_codepage
        {
            get { return GetTranslation("fenladex_dde_kw_db2_codepage"); }
        }

        public string fenladex_dde_kw_db2_concurrentaccessresolution
        {
            get { return GetTranslation("fenladex_dde_kw_db2_concurrentaccessresolution"); }
        }

        public string fenladex_dde_kw_db2_connectionlifetime
        {
            get { return GetTranslation("fenladex_dde_kw_db2_connectionlifetime"); }
        }

        public string fenladex_dde_kw_db2_connectionreset
        {
            get { return GetTranslation("fenladex_dde_kw_db2_connectionreset"); }
        }

        public string fenladex_dde_kw_db2_connectnodenumber
        {
            get { return GetTranslation("fenladex_dde_kw_db2_connectnodenumber"); }
        }

        public string fenladex_dde_kw_db2_connecttimeout
        {
            get { return GetTranslation("fenladex_dde_kw_db2_connecttimeout"); }
        }

        public string fenladex_dde_kw_db2_currentfunctionpath
        {
            get { return GetTranslation("fenladex_dde_kw_db2_currentfunctionpath"); }
        }

        public string fenladex_dde_kw_db2_currentpackageset
        {
            get { return GetTranslation("fenladex_dde_kw_db2_currentpackageset"); }
        }

        public string fenladex_dde_kw_db2_currentschema
        {
            get { return GetTranslation("fenladex_dde_kw_db2_currentschema"); }
        }

        public string fenladex_dde_kw_db2_currentsqlid
        {
            get { return GetTranslation("fenladex_dde_kw_db2_currentsqlid"); }
        }

        public string fenladex_dde_kw_db2_database
        {
            get { return GetTranslation("fenladex_dde_kw_db2_database"); }
        }

        /// <summary>
        /// fenladex_dde_kw_db2_db2dumpsqlcodesinterval extends the db2dumpsqlcodes literal with
        /// interval, yet the two are separate lookups. Each getter passes only its own string, so
        /// the shorter key's text is never used in place of the longer one.
        /// </summary>
        public string fenladex_dde_kw_db2_db2dumpsqlcodes
        {
            get { return GetTranslation("fenladex_dde_kw_db2_db2dumpsqlcodes"); }
        }

        public string fenladex_dde_kw_db2_db2dumpsqlcodesinterval
        {
            get { return GetTranslation("fenladex_dde_kw_db2_db2dumpsqlcodesinterval"); }
        }

        public string fenladex_dde_kw_db2_delimident
        {
            get { return GetTranslation("fenladex_dde_kw_db2_delimident"); }
        }

        /// <summary>
        /// fenladex_dde_kw_db2_enlist, fenladex_dde_kw_oracle_enlist and
        /// fenladex_dde_kw_sqlserver_enlist end in the same word but carry different middle
        /// segments. Three entries are needed, because the getters share no text between them.
        /// </summary>
        public string fenladex_dde_kw_db2_enlist
        {
            get { return GetTranslation("fenladex_dde_kw_db2_enlist"); }
        }

        public string fenladex_dde_kw_db2_ensuredefaultdfrm
        {
            get { return GetTranslation("fenladex_dde_kw_db2_ensuredefaultdfrm"); }
        }

        public string fenladex_dde_kw_db2_fetchbuffersize
        {
            get { return GetTranslation("fenladex_dde_kw_db2_fetchbuffersize"); }
        }

        public string fenladex_dde_kw_db2_fithighprecisiontype
        {
            get { return GetTranslation("fenladex_dde_kw_db2_fithighprecisiontype"); }
        }

        public string fenladex_dde_kw_db2_hostvarparameters
        {
            get { return GetTranslation("fenladex_dde_kw_db2_hostvarparameters"); }
        }

        public string fenladex_dde_kw_db2_interrupt
        {
            get { return GetTranslation("fenladex_dde_kw_db2_interrupt"); }
        }

        public string fenladex_dde_kw_db2_isolationlevel
        {
            get { return GetTranslation("fenladex_dde_kw_db2_isolationlevel"); }
        }

        public string fenladex_dde_kw_db2_librarylist
        {
            get { return GetTranslation("fenladex_dde_kw_db2_librarylist"); }
        }

        public string fenladex_dde_kw_db2_mapdate
        {
            get { return GetTranslation("fenladex_dde_kw_db2_mapdate"); }
        }

        public string fenladex_dde_kw_db2_maptime
        {
            get { return GetTranslation("fenladex_dde_kw_db2_maptime"); }
        }

        public string fenladex_dde_kw_db2_maptimestamp
        {
            get { return GetTranslation("fenladex_dde_kw_db2_maptimestamp"); }
        }

        public string fenladex_dde_kw_db2_maxpoolsize
        {
            get { return GetTranslation("fenladex_dde_kw_db2_maxpoolsize"); }
        }

        public string fenladex_dde_kw_db2_minpoolsize
        {
            get { return GetTranslation("fenladex_dde_kw_db2_minpoolsize"); }
        }

        public string fenladex_dde_kw_db2_newpwd
        {
            get { return GetTranslation("fenladex_dde_kw_db2_newpwd"); }
        }

        /// <summary>
        /// Like fenladex_dde_kw_db2_newpwd above, this getter returns translated text for its key.
        /// It reads and stores no password.
        /// </summary>
        public string fenladex_dde_kw_db2_password
        {
            get { return GetTranslation("fenladex_dde_kw_db2_password"); }
        }

        public string fenladex_dde_kw_db2_persistsecurityinfo
        {
            get { return GetTranslation("fenladex_dde_kw_db2_persistsecurityinfo"); }
        }

        public string fenladex_dde_kw_db2_pooling
        {
            get { return GetTranslation("fenladex_dde_kw_db2_pooling"); }
        }

        public string fenladex_dde_kw_db2_programid
        {
            get { return GetTranslation("fenladex_dde_kw_db2_programid"); }
        }

        public string fenladex_dde_kw_db2_programname
        {
            get { return GetTranslation("fenladex_dde_kw_db2_programname"); }
        }

        public string fenladex_dde_kw_db2_querytimeout
        {
            get { return GetTranslation("fenladex_dde_kw_db2_querytimeout"); }
        }

        public string fenladex_dde_kw_db2_schemalist
        {
            get { return GetTranslation("fenladex_dde_kw_db2_schemalist"); }
        }

        public string fenladex_dde_kw_db2_security
        {
            get { return GetTranslation("fenladex_dde_kw_db2_security"); }
        }

        public string fenladex_dde_kw_db2_server
        {
            get { return GetTranslation("fenladex_dde_kw_db2_server"); }
        }

        /// <summary>
        /// The five db2 keys with the ssl stem differ only in their endings, such as
        /// clientkeystoredb and clientkeystoredbpassword. Each is looked up whole, so the longer
        /// literal does not fall back to the shorter one.
        /// </summary>
        public string fenladex_dde_kw_db2_sslclientkeystash
        {
            get { return GetTranslation("fenladex_dde_kw_db2_sslclientkeystash"); }
        }

        public string fenladex_dde_kw_db2_sslclientkeystoredb
        {
            get { return GetTranslation("fenladex_dde_kw_db2_sslclientkeystoredb"); }
        }

        public string fenladex_dde_kw_db2_sslclientkeystoredbpassword
        {
            get { return GetTranslation("fenladex_dde_kw_db2_sslclientkeystoredbpassword"); }
        }

        public string fenladex_dde_kw_db2_sslclientlabel
        {
            get { return GetTranslation("fenladex_dde_kw_db2_sslclientlabel"); }
        }

        public string fenladex_dde_kw_db2_sslservercertificate
        {
            get { return GetTranslation("fenladex_dde_kw_db2_sslservercertificate"); }
        }

        public string fenladex_dde_kw_db2_statementconcentrator
        {
            get { return GetTranslation("fenladex_dde_kw_db2_statementconcentrator"); }
        }

        public string fenladex_dde_kw_db2_targetprincipal
        {
            get { return GetTranslation("fenladex_dde_kw_db2_targetprincipal"); }
        }

        public string fenladex_dde_kw_db2_tlsversion
        {
            get { return GetTranslation("fenladex_dde_kw_db2_tlsversion"); }
        }

        public string fenladex_dde_kw_db2_trustedcontextsystempassword
        {
            get { return GetTranslation("fenladex_dde_kw_db2_trustedcontextsystempassword"); }
        }

        public string fenladex_dde_kw_db2_trustedcontextsystemuserid
        {
            get { return GetTranslation("fenladex_dde_kw_db2_trustedcontextsystemuserid"); }
        }

        public string fenladex_dde_kw_db2_trustedcontextuserregistryname
        {
            get { return GetTranslation("fenladex_dde_kw_db2_trustedcontextuserregistryname"); }
        }

        public string fenladex_dde_kw_db2_userid
        {
            get { return GetTranslation("fenladex_dde_kw_db2_userid"); }
        }

        /// <summary>
        /// Only two keys carry the odbc segment, driver and dsn, so the odbc run is far shorter
        /// than the db2, oracle and sqlserver runs around it. fenladex_dde_kw_odbc_driver is also
        /// separate from fenladex_dde_driver.
        /// </summary>
        public string fenladex_dde_kw_odbc_driver
        {
            get { return GetTranslation("fenladex_dde_kw_odbc_driver"); }
        }

        public string fenladex_dde_kw_odbc_dsn
        {
            get { return GetTranslation("fenladex_dde_kw_odbc_dsn"); }
        }

        /// <summary>
        /// Thirty properties carry the fenladex_dde_kw_oracle_ prefix, from applicationcontinuity
        /// to walletpassword. Where a keyword appears under more than one prefix, such as pooling,
        /// maxpoolsize and minpoolsize, each prefix has its own key and its own entry.
        /// </summary>
        public string fenladex_dde_kw_oracle_applicationcontinuity
        {
            get { return GetTranslation("fenladex_dde_kw_oracle_applicationcontinuity"); }
        }

        public string fenladex_dde_kw_oracle_connectionlifetime
        {
            get { return GetTranslation("fenladex_dde_kw_oracle_connectionlifetime"); }
        }

        public string fenladex_dde_kw_oracle_connectiontimeout
        {
            get { return GetTranslation("fenladex_dde_kw_oracle_connectiontimeout"); }
        }

        public string fenladex_dde_kw_oracle_contextconnection
        {
            get { return GetTranslation("fenladex_dde_kw_oracle_contextconnection"); }
        }

        public string fenladex_dde_kw_oracle_datasource
        {
            get { return GetTranslation("fenladex_dde_kw_oracle_datasource"); }
        }

        public string fenladex_dde_kw_oracle_dbaprivilege
        {
            get { return GetTranslation("fenladex_dde_kw_oracle_dbaprivilege"); }
        }

        /// <summary>
        /// fenladex_dde_kw_oracle_decrpoolsize and fenladex_dde_kw_oracle_incrpoolsize differ in
        /// their opening letters only. The getters compute no pool size; they return text.
        /// </summary>
        public string fenladex_dde_kw_oracle_decrpoolsize
        {
            get { return GetTranslation("fenladex_dde_kw_oracle_decrpoolsize"); }
        }

        public string fenladex_dde_kw_oracle_enlist
        {
            get { return GetTranslation("fenladex_dde_kw_oracle_enlist"); }
        }

        public string fenladex_dde_kw_oracle_haevents
        {
            get { return GetTranslation("fenladex_dde_kw_oracle_haevents"); }
        }

        public string fenladex_dde_kw_oracle_incrpoolsize
        {
            get { return GetTranslation("fenladex_dde_kw_oracle_incrpoolsize"); }
        }

        public string fenladex_dde_kw_oracle_loadbalancing
        {
            get { return GetTranslation("fenladex_dde_kw_oracle_loadbalancing"); }
        }

        public string fenladex_dde_kw_oracle_maxpoolsize
        {
            get { return GetTranslation("fenladex_dde_kw_oracle_maxpoolsize"); }
        }

        public string fenladex_dde_kw_oracle_metadatapooling
        {
            get { return GetTranslation("fenladex_dde_kw_oracle_metadatapooling"); }
        }

        public string fenladex_dde_kw_oracle_minpoolsize
        {
            get { return GetTranslation("fenladex_dde_kw_oracle_minpoolsize"); }
        }

        public string fenladex_dde_kw_oracle_password
        {
            get { return GetTranslation("fenladex_dde_kw_oracle_password"); }
        }

        public string fenladex_dde_kw_oracle_persistsecurityinfo
        {
            get { return GetTranslation("fenladex_dde_kw_oracle_persistsecurityinfo"); }
        }

        public string fenladex_dde_kw_oracle_pooling
        {
            get { return GetTranslation("fenladex_dde_kw_oracle_pooling"); }
        }

        public string fenladex_dde_kw_oracle_promotabletransaction
        {
            get { return GetTranslation("fenladex_dde_kw_oracle_promotabletransaction"); }
        }

        public string fenladex_dde_kw_oracle_proxypassword
        {
            get { return GetTranslation("fenladex_dde_kw_oracle_proxypassword"); }
        }

        public string fenladex_dde_kw_oracle_proxyuser
        {
            get { return GetTranslation("fenladex_dde_kw_oracle_proxyuser"); }
        }

        public string fenladex_dde_kw_oracle_selftuning
        {
            get { return GetTranslation("fenladex_dde_kw_oracle_selftuning"); }
        }

        public string fenladex_dde_kw_oracle_statementcachepurge
        {
            get { return GetTranslation("fenladex_dde_kw_oracle_statementcachepurge"); }
        }

        public string fenladex_dde_kw_oracle_statementcachesize
        {
            get { return GetTranslation("fenladex_dde_kw_oracle_statementcachesize"); }
        }

        public string fenladex_dde_kw_oracle_tnsadmin
        {
            get { return GetTranslation("fenladex_dde_kw_oracle_tnsadmin"); }
        }

        /// <summary>
        /// fenladex_dde_kw_oracle_tokenauthentication and fenladex_dde_kw_oracle_tokenlocation
        /// share the token stem but resolve separately. Neither getter reads or holds a token.
        /// </summary>
        public string fenladex_dde_kw_oracle_tokenauthentication
        {
            get { return GetTranslation("fenladex_dde_kw_oracle_tokenauthentication"); }
        }

        public string fenladex_dde_kw_oracle_tokenlocation
        {
            get { return GetTranslation("fenladex_dde_kw_oracle_tokenlocation"); }
        }

        public string fenladex_dde_kw_oracle_userid
        {
            get { return GetTranslation("fenladex_dde_kw_oracle_userid"); }
        }

        public string fenladex_dde_kw_oracle_validateconnection
        {
            get { return GetTranslation("fenladex_dde_kw_oracle_validateconnection"); }
        }

        public string fenladex_dde_kw_oracle_walletlocation
        {
            get { return GetTranslation("fenladex_dde_kw_oracle_walletlocation"); }
        }

        public string fenladex_dde_kw_oracle_walletpassword
        {
            get { return GetTranslation("fenladex_dde_kw_oracle_walletpassword"); }
        }

        /// <summary>
        /// Forty properties carry the fenladex_dde_kw_sqlserver_ prefix, from applicationintent to
        /// workstationid. The three keyword prefixes hold 57, 30 and 40 properties, which makes 127
        /// keyword keys in all, besides the two odbc keys and the browsable one.
        /// </summary>
        public string fenladex_dde_kw_sqlserver_applicationintent
        {
            get { return GetTranslation("fenladex_dde_kw_sqlserver_applicationintent"); }
        }

        public string fenladex_dde_kw_sqlserver_applicationname
        {
            get { return GetTranslation("fenladex_dde_kw_sqlserver_applicationname"); }
        }

        public string fenladex_dde_kw_sqlserver_attachdbfilename
        {
            get { return GetTranslation("fenladex_dde_kw_sqlserver_attachdbfilename"); }
        }

        public string fenladex_dde_kw_sqlserver_attestationprotocol
        {
            get { return GetTranslation("fenladex_dde_kw_sqlserver_attestationprotocol"); }
        }

        public string fenladex_dde_kw_sqlserver_authentication
        {
            get { return GetTranslation("fenladex_dde_kw_sqlserver_authentication"); }
        }

        public string fenladex_dde_kw_sqlserver_columnencryptionsetting
        {
            get { return GetTranslation("fenladex_dde_kw_sqlserver_columnencryptionsetting"); }
        }

        public string fenladex_dde_kw_sqlserver_commandtimeout
        {
            get { return GetTranslation("fenladex_dde_kw_sqlserver_commandtimeout"); }
        }

        public string fenladex_dde_kw_sqlserver_connectretrycount
        {
            get { return GetTranslation("fenladex_dde_kw_sqlserver_connectretrycount"); }
        }

        public string fenladex_dde_kw_sqlserver_connectretryinterval
        {
            get { return GetTranslation("fenladex_dde_kw_sqlserver_connectretryinterval"); }
        }

        /// <summary>
        /// The db2 and sqlserver runs both have connecttimeout, while the oracle run has
        /// connectiontimeout. The literals differ in more than their prefix, so a search for one
        /// spelling does not find all three keys.
        /// </summary>
        public string fenladex_dde_kw_sqlserver_connecttimeout
        {
            get { return GetTranslation("fenladex_dde_kw_sqlserver_connecttimeout"); }
        }

        public string fenladex_dde_kw_sqlserver_currentlanguage
        {
            get { return GetTranslation("fenladex_dde_kw_sqlserver_currentlanguage"); }
        }

        public string fenladex_dde_kw_sqlserver_datasource
        {
            get { return GetTranslation("fenladex_dde_kw_sqlserver_datasource"); }
        }

        public string fenladex_dde_kw_sqlserver_enclaveattestationurl
        {
            get { return GetTranslation("fenladex_dde_kw_sqlserver_enclaveattestationurl"); }
        }

        public string fenladex_dde_kw_sqlserver_encrypt
        {
            get { return GetTranslation("fenladex_dde_kw_sqlserver_encrypt"); }
        }

        public string fenladex_dde_kw_sqlserver_enlist
        {
            get { return GetTranslation("fenladex_dde_kw_sqlserver_enlist"); }
        }

        /// <summary>
        /// fenladex_dde_kw_sqlserver_failoverpartner and
        /// fenladex_dde_kw_sqlserver_failoverpartnerspn are two keys. The longer one is looked up
        /// whole and does not fall back to the shorter.
        /// </summary>
        public string fenladex_dde_kw_sqlserver_failoverpartner
        {
            get { return GetTranslation("fenladex_dde_kw_sqlserver_failoverpartner"); }
        }

        public string fenladex_dde_kw_sqlserver_failoverpartnerspn
        {
            get { return GetTranslation("fenladex_dde_kw_sqlserver_failoverpartnerspn"); }
        }

        public string fenladex_dde_kw_sqlserver_hostnameincertificate
        {
            get { return GetTranslation("fenladex_dde_kw_sqlserver_hostnameincertificate"); }
        }

        public string fenladex_dde_kw_sqlserver_initialcatalog
        {
            get { return GetTranslation("fenladex_dde_kw_sqlserver_initialcatalog"); }
        }

        public string fenladex_dde_kw_sqlserver_integratedsecurity
        {
            get { return GetTranslation("fenladex_dde_kw_sqlserver_integratedsecurity"); }
        }

        public string fenladex_dde_kw_sqlserver_ipaddresspreference
        {
            get { return GetTranslation("fenladex_dde_kw_sqlserver_ipaddresspreference"); }
        }

        public string fenladex_dde_kw_sqlserver_loadbalancetimeout
        {
            get { return GetTranslation("fenladex_dde_kw_sqlserver_loadbalancetimeout"); }
        }

        public string fenladex_dde_kw_sqlserver_maxpoolsize
        {
            get { return GetTranslation("fenladex_dde_kw_sqlserver_maxpoolsize"); }
        }

        public string fenladex_dde_kw_sqlserver_minpoolsize
        {
            get { return GetTranslation("fenladex_dde_kw_sqlserver_minpoolsize"); }
        }

        public string fenladex_dde_kw_sqlserver_multipleactiveresultsets
        {
            get { return GetTranslation("fenladex_dde_kw_sqlserver_multipleactiveresultsets"); }
        }

        public string fenladex_dde_kw_sqlserver_multisubnetfailover
        {
            get { return GetTranslation("fenladex_dde_kw_sqlserver_multisubnetfailover"); }
        }

        public string fenladex_dde_kw_sqlserver_packetsize
        {
            get { return GetTranslation("fenladex_dde_kw_sqlserver_packetsize"); }
        }

        public string fenladex_dde_kw_sqlserver_password
        {
            get { return GetTranslation("fenladex_dde_kw_sqlserver_password"); }
        }

        public string fenladex_dde_kw_sqlserver_persistsecurityinfo
        {
            get { return GetTranslation("fenladex_dde_kw_sqlserver_persistsecurityinfo"); }
        }

        public string fenladex_dde_kw_sqlserver_poolblockingperiod
        {
            get { return GetTranslation("fenladex_dde_kw_sqlserver_poolblockingperiod"); }
        }

        public string fenladex_dde_kw_sqlserver_pooling
        {
            get { return GetTranslation("fenladex_dde_kw_sqlserver_pooling"); }
        }

        public string fenladex_dde_kw_sqlserver_replication
        {
            get { return GetTranslation("fenladex_dde_kw_sqlserver_replication"); }
        }

        public string fenladex_dde_kw_sqlserver_servercertificate
        {
            get { return GetTranslation("fenladex_dde_kw_sqlserver_servercertificate"); }
        }

        public string fenladex_dde_kw_sqlserver_serverspn
        {
            get { return GetTranslation("fenladex_dde_kw_sqlserver_serverspn"); }
        }

        public string fenladex_dde_kw_sqlserver_transactionbinding
        {
            get { return GetTranslation("fenladex_dde_kw_sqlserver_transactionbinding"); }
        }

        /// <summary>
        /// fenladex_dde_kw_sqlserver_trustservercertificate and
        /// fenladex_dde_kw_sqlserver_servercertificate end alike but are separate literals with
        /// separate entries.
        /// </summary>
        public string fenladex_dde_kw_sqlserver_trustservercertificate
        {
            get { return GetTranslation("fenladex_dde_kw_sqlserver_trustservercertificate"); }
        }

        public string fenladex_dde_kw_sqlserver_typesystemversion
        {
            get { return GetTranslation("fenladex_dde_kw_sqlserver_typesystemversion"); }
        }

        public string fenladex_dde_kw_sqlserver_userid
        {
            get { return GetTranslation("fenladex_dde_kw_sqlserver_userid"); }
        }

        public string fenladex_dde_kw_sqlserver_userinstance
        {
            get { return GetTranslation("fenladex_dde_kw_sqlserver_userinstance"); }
        }

        public string fenladex_dde_kw_sqlserver_workstationid
        {
            get { return GetTranslation("fenladex_dde_kw_sqlserver_workstationid"); }
        }

        public string fenladex_dde_labels_and_hints
        {
            get { return GetTranslation("fenladex_dde_labels_and_hints"); }
        }

        public string fenladex_dde_list_editor
        {
            get { return GetTranslation("fenladex_dde_list_editor"); }
        }

        /// <summary>
        /// Eight mode keys follow: mode_auto, three pw forms, mode_read_only and three user forms.
        /// The pw and user forms use ro where mode_read_only spells the words out, so the literals
        /// differ and each needs its own entry.
        /// </summary>
        public string fenladex_dde_mode_auto
        {
            get { return GetTranslation("fenladex_dde_mode_auto"); }
        }

        public string fenladex_dde_mode_pw_auto
        {
            get { return GetTranslation("fenladex_dde_mode_pw_auto"); }
        }

        public string fenladex_dde_mode_pw_hidden
        {
            get { return GetTranslation("fenladex_dde_mode_pw_hidden"); }
        }

        public string fenladex_dde_mode_pw_ro
        {
            get { return GetTranslation("fenladex_dde_mode_pw_ro"); }
        }

        public string fenladex_dde_mode_read_only
        {
            get { return GetTranslation("fenladex_dde_mode_read_only"); }
        }

        public string fenladex_dde_mode_user_auto
        {
            get { return GetTranslation("fenladex_dde_mode_user_auto"); }
        }

        public string fenladex_dde_mode_user_hidden
        {
            get { return GetTranslation("fenladex_dde_mode_user_hidden"); }
        }

        public string fenladex_dde_mode_user_ro
        {
            get { return GetTranslation("fenladex_dde_mode_user_ro"); }
        }

        public string fenladex_dde_more_par1
        {
            get { return GetTranslation("fenladex_dde_more_par1"); }
        }

        /// <summary>
        /// fenladex_dde_move_down and fenladex_dde_move_up are separate from fenladex_dde_tree_down
        /// and fenladex_dde_tree_up further on. The getters pass different literals, so the four
        /// reach four entries.
        /// </summary>
        public string fenladex_dde_move_down
        {
            get { return GetTranslation("fenladex_dde_move_down"); }
        }

        public string fenladex_dde_move_up
        {
            get { return GetTranslation("fenladex_dde_move_up"); }
        }

        public string fenladex_dde_name
        {
            get { return GetTranslation("fenladex_dde_name"); }
        }

        public string fenladex_dde_native_conn_why
        {
            get { return GetTranslation("fenladex_dde_native_conn_why"); }
        }

        public string fenladex_dde_native_connection
        {
            get { return GetTranslation("fenladex_dde_native_connection"); }
        }

        public string fenladex_dde_never
        {
            get { return GetTranslation("fenladex_dde_never"); }
        }

        public string fenladex_dde_new_in_group_par1
        {
            get { return GetTranslation("fenladex_dde_new_in_group_par1"); }
        }

        public string fenladex_dde_next
        {
            get { return GetTranslation("fenladex_dde_next"); }
        }

        public string fenladex_dde_next_why
        {
            get { return GetTranslation("fenladex_dde_next_why"); }
        }

        /// <summary>
        /// fenladex_dde_obsolete_expl, fenladex_dde_obsolete_par2 and fenladex_dde_obsolete_shown
        /// are three lookups. None of these getters tests whether anything is obsolete.
        /// </summary>
        public string fenladex_dde_obsolete_expl
        {
            get { return GetTranslation("fenladex_dde_obsolete_expl"); }
        }

        public string fenladex_dde_obsolete_par2
        {
            get { return GetTranslation("fenladex_dde_obsolete_par2"); }
        }

        public string fenladex_dde_obsolete_shown
        {
            get { return GetTranslation("fenladex_dde_obsolete_shown"); }
        }

        public string fenladex_dde_ok
        {
            get { return GetTranslation("fenladex_dde_ok"); }
        }

        /// <summary>
        /// fenladex_dde_order, fenladex_dde_order_par1 and fenladex_dde_sort_order further on all
        /// contain order, yet each passes its own literal. One order text is never served in place
        /// of another here.
        /// </summary>
        public string fenladex_dde_order
        {
            get { return GetTranslation("fenladex_dde_order"); }
        }

        public string fenladex_dde_order_par1
        {
            get { return GetTranslation("fenladex_dde_order_par1"); }
        }

        public string fenladex_dde_pages_data_cont
        {
            get { return GetTranslation("fenladex_dde_pages_data_cont"); }
        }

        public string fenladex_dde_pages_database
        {
            get { return GetTranslation("fenladex_dde_pages_database"); }
        }

        /// <summary>
        /// The four fenladex_dde_password_ keys return wording only. Reading them neither reveals
        /// nor checks any password value.
        /// </summary>
        public string fenladex_dde_password_empty
        {
            get { return GetTranslation("fenladex_dde_password_empty"); }
        }

        public string fenladex_dde_password_hint
        {
            get { return GetTranslation("fenladex_dde_password_hint"); }
        }

        public string fenladex_dde_password_label
        {
            get { return GetTranslation("fenladex_dde_password_label"); }
        }

        public string fenladex_dde_password_readable
        {
            get { return GetTranslation("fenladex_dde_password_readable"); }
        }

        public string fenladex_dde_provider_count_par1
        {
            get { return GetTranslation("fenladex_dde_provider_count_par1"); }
        }

        public string fenladex_dde_read_only_file
        {
            get { return GetTranslation("fenladex_dde_read_only_file"); }
        }

        public string fenladex_dde_refresh_group_hint
        {
            get { return GetTranslation("fenladex_dde_refresh_group_hint"); }
        }

        public string fenladex_dde_refresh_group_par1
        {
            get { return GetTranslation("fenladex_dde_refresh_group_par1"); }
        }

        public string fenladex_dde_save
        {
            get { return GetTranslation("fenladex_dde_save"); }
        }

        public string fenladex_dde_select_row_first
        {
            get { return GetTranslation("fenladex_dde_select_row_first"); }
        }

        public string fenladex_dde_shadowed
        {
            get { return GetTranslation("fenladex_dde_shadowed"); }
        }

        public string fenladex_dde_short_description
        {
            get { return GetTranslation("fenladex_dde_short_description"); }
        }

        /// <summary>
        /// The side keys come as two pairs, no_cs and no_driver, each with a hint and a par1
        /// message, plus fenladex_dde_side_ok_par1. The caller chooses between the ok text and the
        /// pairs, and each read is one lookup.
        /// </summary>
        public string fenladex_dde_side_no_cs_hint
        {
            get { return GetTranslation("fenladex_dde_side_no_cs_hint"); }
        }

        public string fenladex_dde_side_no_cs_par1
        {
            get { return GetTranslation("fenladex_dde_side_no_cs_par1"); }
        }

        public string fenladex_dde_side_no_driver_hint
        {
            get { return GetTranslation("fenladex_dde_side_no_driver_hint"); }
        }

        public string fenladex_dde_side_no_driver_par1
        {
            get { return GetTranslation("fenladex_dde_side_no_driver_par1"); }
        }

        public string fenladex_dde_side_ok_par1
        {
            get { return GetTranslation("fenladex_dde_side_ok_par1"); }
        }

        public string fenladex_dde_sort_order
        {
            get { return GetTranslation("fenladex_dde_sort_order"); }
        }

        public string fenladex_dde_source_draritix
        {
            get { return GetTranslation("fenladex_dde_source_draritix"); }
        }

        public string fenladex_dde_source_platform
        {
            get { return GetTranslation("fenladex_dde_source_platform"); }
        }

        public string fenladex_dde_starred
        {
            get { return GetTranslation("fenladex_dde_starred"); }
        }

        /// <summary>
        /// fenladex_dde_state_denied, fenladex_dde_state_http, fenladex_dde_state_read_only and
        /// fenladex_dde_state_discovery_why are separate keys. fenladex_dde_state_read_only is also
        /// distinct from fenladex_dde_mode_read_only and fenladex_dde_read_only_file.
        /// </summary>
        public string fenladex_dde_state_denied
        {
            get { return GetTranslation("fenladex_dde_state_denied"); }
        }

        public string fenladex_dde_state_discovery_why
        {
            get { return GetTranslation("fenladex_dde_state_discovery_why"); }
        }

        public string fenladex_dde_state_http
        {
            get { return GetTranslation("fenladex_dde_state_http"); }
        }

        public string fenladex_dde_state_read_only
        {
            get { return GetTranslation("fenladex_dde_state_read_only"); }
        }

        /// <summary>
        /// fenladex_dde_test and the thirty-one keys that extend it follow. They return wording
        /// only; reading any of them runs no test and reports no result.
        /// </summary>
        public string fenladex_dde_test
        {
            get { return GetTranslation("fenladex_dde_test"); }
        }

        public string fenladex_dde_test_all
        {
            get { return GetTranslation("fenladex_dde_test_all"); }
        }

        public string fenladex_dde_test_cancel
        {
            get { return GetTranslation("fenladex_dde_test_cancel"); }
        }

        public string fenladex_dde_test_cancelled
        {
            get { return GetTranslation("fenladex_dde_test_cancelled"); }
        }

        public string fenladex_dde_test_connected
        {
            get { return GetTranslation("fenladex_dde_test_connected"); }
        }

        public string fenladex_dde_test_copy
        {
            get { return GetTranslation("fenladex_dde_test_copy"); }
        }

        public string fenladex_dde_test_cred_child
        {
            get { return GetTranslation("fenladex_dde_test_cred_child"); }
        }

        public string fenladex_dde_test_cred_count_par1
        {
            get { return GetTranslation("fenladex_dde_test_cred_count_par1"); }
        }

        public string fenladex_dde_test_cred_server
        {
            get { return GetTranslation("fenladex_dde_test_cred_server"); }
        }

        public string fenladex_dde_test_data_cache
        {
            get { return GetTranslation("fenladex_dde_test_data_cache"); }
        }

        public string fenladex_dde_test_data_dict
        {
            get { return GetTranslation("fenladex_dde_test_data_dict"); }
        }

        /// <summary>
        /// The nine test_det_ keys, from code to version, are read one per property.
        /// fenladex_dde_test_det_dur and fenladex_dde_test_dur_par1 both carry dur but remain
        /// different keys.
        /// </summary>
        public string fenladex_dde_test_det_code
        {
            get { return GetTranslation("fenladex_dde_test_det_code"); }
        }

        public string fenladex_dde_test_det_dur
        {
            get { return GetTranslation("fenladex_dde_test_det_dur"); }
        }

        public string fenladex_dde_test_det_error
        {
            get { return GetTranslation("fenladex_dde_test_det_error"); }
        }

        public string fenladex_dde_test_det_kind
        {
            get { return GetTranslation("fenladex_dde_test_det_kind"); }
        }

        public string fenladex_dde_test_det_nat_key
        {
            get { return GetTranslation("fenladex_dde_test_det_nat_key"); }
        }

        public string fenladex_dde_test_det_none
        {
            get { return GetTranslation("fenladex_dde_test_det_none"); }
        }

        public string fenladex_dde_test_det_row
        {
            get { return GetTranslation("fenladex_dde_test_det_row"); }
        }

        public string fenladex_dde_test_det_state
        {
            get { return GetTranslation("fenladex_dde_test_det_state"); }
        }

        public string fenladex_dde_test_det_version
        {
            get { return GetTranslation("fenladex_dde_test_det_version"); }
        }

        public string fenladex_dde_test_details
        {
            get { return GetTranslation("fenladex_dde_test_details"); }
        }

        public string fenladex_dde_test_dur_par1
        {
            get { return GetTranslation("fenladex_dde_test_dur_par1"); }
        }

        public string fenladex_dde_test_failed
        {
            get { return GetTranslation("fenladex_dde_test_failed"); }
        }

        public string fenladex_dde_test_no_driver
        {
            get { return GetTranslation("fenladex_dde_test_no_driver"); }
        }

        public string fenladex_dde_test_no_driver_hint
        {
            get { return GetTranslation("fenladex_dde_test_no_driver_hint"); }
        }

        public string fenladex_dde_test_no_manager
        {
            get { return GetTranslation("fenladex_dde_test_no_manager"); }
        }

        public string fenladex_dde_test_no_version
        {
            get { return GetTranslation("fenladex_dde_test_no_version"); }
        }

        public string fenladex_dde_test_resolved
        {
            get { return GetTranslation("fenladex_dde_test_resolved"); }
        }

        /// <summary>
        /// fenladex_dde_test_rows and fenladex_dde_test_det_row differ by the det segment and by
        /// the plural s, so they are two entries. Neither getter counts anything.
        /// </summary>
        public string fenladex_dde_test_rows
        {
            get { return GetTranslation("fenladex_dde_test_rows"); }
        }

        public string fenladex_dde_test_side_why
        {
            get { return GetTranslation("fenladex_dde_test_side_why"); }
        }

        public string fenladex_dde_test_testing
        {
            get { return GetTranslation("fenladex_dde_test_testing"); }
        }

        public string fenladex_dde_test_title_par2
        {
            get { return GetTranslation("fenladex_dde_test_title_par2"); }
        }

        /// <summary>
        /// fenladex_dde_tree and the ten keys that extend it follow. add, down and up each have a
        /// plain form and a _name form, while delete is paired with del_name. The getter for
        /// fenladex_dde_tree_del_name passes del, not delete, in its literal.
        /// </summary>
        public string fenladex_dde_tree
        {
            get { return GetTranslation("fenladex_dde_tree"); }
        }

        public string fenladex_dde_tree_actions
        {
            get { return GetTranslation("fenladex_dde_tree_actions"); }
        }

        public string fenladex_dde_tree_add
        {
            get { return GetTranslation("fenladex_dde_tree_add"); }
        }

        public string fenladex_dde_tree_add_name
        {
            get { return GetTranslation("fenladex_dde_tree_add_name"); }
        }

        public string fenladex_dde_tree_del_name
        {
            get { return GetTranslation("fenladex_dde_tree_del_name"); }
        }

        public string fenladex_dde_tree_delete
        {
            get { return GetTranslation("fenladex_dde_tree_delete"); }
        }

        public string fenladex_dde_tree_down
        {
            get { return GetTranslation("fenladex_dde_tree_down"); }
        }

        public string fenladex_dde_tree_down_name
        {
            get { return GetTranslation("fenladex_dde_tree_down_name"); }
        }

        public string fenladex_dde_tree_remove_why
        {
            get { return GetTranslation("fenladex_dde_tree_remove_why"); }
        }

        public string fenladex_dde_tree_up
        {
            get { return GetTranslation("fenladex_dde_tree_up"); }
        }

        public string fenladex_dde_tree_up_name
        {
            get { return GetTranslation("fenladex_dde_tree_up_name"); }
        }

        public string fenladex_dde_user_defined
        {
            get { return GetTranslation("fenladex_dde_user_defined"); }
        }

        public string fenladex_dde_user_hint
        {
            get { return GetTranslation("fenladex_dde_user_hint"); }
        }

        public string fenladex_dde_user_label
        {
            get { return GetTranslation("fenladex_dde_user_label"); }
        }

        /// <summary>
        /// The thirteen fenladex_dde_wizard_ keys are separate from the fenladex_wizard_ keys
        /// returned by TranslationKeys, which lack the dde segment. The two sets do not resolve to
        /// each other.
        /// </summary>
        public string fenladex_dde_wizard_add_dc_par1
        {
            get { return GetTranslation("fenladex_dde_wizard_add_dc_par1"); }
        }

        public string fenladex_dde_wizard_conn
        {
            get { return GetTranslation("fenladex_dde_wizard_conn"); }
        }

        public string fenladex_dde_wizard_driver
        {
            get { return GetTranslation("fenladex_dde_wizard_driver"); }
        }

        public string fenladex_dde_wizard_file_backup
        {
            get { return GetTranslation("fenladex_dde_wizard_file_backup"); }
        }

        public string fenladex_dde_wizard_file_par1
        {
            get { return GetTranslation("fenladex_dde_wizard_file_par1"); }
        }

        /// <summary>
        /// fenladex_dde_wizard_kind2 and fenladex_dde_wizard_kind_choose share the kind stem with
        /// the fenladex_dde_kind_ keys, but the wizard segment and the trailing 2 make all of them
        /// distinct literals.
        /// </summary>
        public string fenladex_dde_wizard_kind2
        {
            get { return GetTranslation("fenladex_dde_wizard_kind2"); }
        }

        public string fenladex_dde_wizard_kind_choose
        {
            get { return GetTranslation("fenladex_dde_wizard_kind_choose"); }
        }

        public string fenladex_dde_wizard_logon
        {
            get { return GetTranslation("fenladex_dde_wizard_logon"); }
        }

        public string fenladex_dde_wizard_save
        {
            get { return GetTranslation("fenladex_dde_wizard_save"); }
        }

        public string fenladex_dde_wizard_save_more
        {
            get { return GetTranslation("fenladex_dde_wizard_save_more"); }
        }

        /// <summary>
        /// fenladex_dde_wizard_step1 and fenladex_dde_wizard_step1_name are two keys. The _name
        /// form is looked up whole and never falls back to the shorter one.
        /// </summary>
        public string fenladex_dde_wizard_step1
        {
            get { return GetTranslation("fenladex_dde_wizard_step1"); }
        }

        public string fenladex_dde_wizard_step1_name
        {
            get { return GetTranslation("fenladex_dde_wizard_step1_name"); }
        }

        public string fenladex_dde_wizard_title
        {
            get { return GetTranslation("fenladex_dde_wizard_title"); }
        }

        public string fenladex_dde_your_file
        {
            get { return GetTranslation("fenladex_dde_your_file"); }
        }

        public string fenladex_dealer
        {
            get { return GetTranslation("fenladex_dealer"); }
        }

        public string fenladex_default_partition_label_par1
        {
            get { return GetTranslation("fenladex_default_partition_label_par1"); }
        }

        public string fenladex_define_stmt_tip
        {
            get { return GetTranslation("fenladex_define_stmt_tip"); }
        }

        public string fenladex_delete_files_stmt_tip
        {
            get { return GetTranslation("fenladex_delete_files_stmt_tip"); }
        }

        public string fenladex_derived_value
        {
            get { return GetTranslation("fenladex_derived_value"); }
        }

        /// <summary>
        /// The dhb keys, from dhb002 to dhb308, carry a three-digit number followed by a kind such
        /// as hint, msg, user_message or no_rows_msg. The numbers are not contiguous, and dhb086
        /// appears with both no_rows_msg and user_message, so one number needs two lookups.
        /// </summary>
        public string fenladex_dhb002_user_message_par1
        {
            get { return GetTranslation("fenladex_dhb002_user_message_par1"); }
        }

        public string fenladex_dhb005_hint
        {
            get { return GetTranslation("fenladex_dhb005_hint"); }
        }

        public string fenladex_dhb005_user_message_par1
        {
            get { return GetTranslation("fenladex_dhb005_user_message_par1"); }
        }

        public string fenladex_dhb017_no_rows_msg
        {
            get { return GetTranslation("fenladex_dhb017_no_rows_msg"); }
        }

        public string fenladex_dhb019_msg_par2
        {
            get { return GetTranslation("fenladex_dhb019_msg_par2"); }
        }

        public string fenladex_dhb043_user_message_par1
        {
            get { return GetTranslation("fenladex_dhb043_user_message_par1"); }
        }

        public string fenladex_dhb044_user_message_par2
        {
            get { return GetTranslation("fenladex_dhb044_user_message_par2"); }
        }

        public string fenladex_dhb053_user_message_par1
        {
            get { return GetTranslation("fenladex_dhb053_user_message_par1"); }
        }

        public string fenladex_dhb058_user_message_par1
        {
            get { return GetTranslation("fenladex_dhb058_user_message_par1"); }
        }

        public string fenladex_dhb064_user_message_par1
        {
            get { return GetTranslation("fenladex_dhb064_user_message_par1"); }
        }

        public string fenladex_dhb077_user_message
        {
            get { return GetTranslation("fenladex_dhb077_user_message"); }
        }

        public string fenladex_dhb086_no_rows_msg
        {
            get { return GetTranslation("fenladex_dhb086_no_rows_msg"); }
        }

        public string fenladex_dhb086_user_message
        {
            get { return GetTranslation("fenladex_dhb086_user_message"); }
        }

        public string fenladex_dhb170_msg_par1
        {
            get { return GetTranslation("fenladex_dhb170_msg_par1"); }
        }

        /// <summary>
        /// This literal continues past par3 with the segment dynamic. The getter treats that extra
        /// segment like any other characters, so the entry must carry the whole string.
        /// </summary>
        public string fenladex_dhb196_msg_par3_dynamic
        {
            get { return GetTranslation("fenladex_dhb196_msg_par3_dynamic"); }
        }

        public string fenladex_dhb209_msg_par3
        {
            get { return GetTranslation("fenladex_dhb209_msg_par3"); }
        }

        public string fenladex_dhb210_user_message
        {
            get { return GetTranslation("fenladex_dhb210_user_message"); }
        }

        public string fenladex_dhb211_user_message
        {
            get { return GetTranslation("fenladex_dhb211_user_message"); }
        }

        public string fenladex_dhb232_msg
        {
            get { return GetTranslation("fenladex_dhb232_msg"); }
        }

        public string fenladex_dhb277_no_rows_msg
        {
            get { return GetTranslation("fenladex_dhb277_no_rows_msg"); }
        }

        /// <summary>
        /// fenladex_dhb307_hint and fenladex_dhb307_msg are the only dhb pair here with a hint key.
        /// Showing both makes two calls.
        /// </summary>
        public string fenladex_dhb307_hint
        {
            get { return GetTranslation("fenladex_dhb307_hint"); }
        }

        public string fenladex_dhb307_msg
        {
            get { return GetTranslation("fenladex_dhb307_msg"); }
        }

        public string fenladex_dhb308_msg_par2
        {
            get { return GetTranslation("fenladex_dhb308_msg_par2"); }
        }

        public string fenladex_diagnostics
        {
            get { return GetTranslation("fenladex_diagnostics"); }
        }

        public string fenladex_diagnostics_stmt_tip
        {
            get { return GetTranslation("fenladex_diagnostics_stmt_tip"); }
        }

        public string fenladex_did_you_read_and_agree_to_the_agreement_question
        {
            get { return GetTranslation("fenladex_did_you_read_and_agree_to_the_agreement_question"); }
        }

        public string fenladex_discover_connections_stmt_tip
        {
            get { return GetTranslation("fenladex_discover_connections_stmt_tip"); }
        }

        public string fenladex_discover_none_found
        {
            get { return GetTranslation("fenladex_discover_none_found"); }
        }

        public string fenladex_discover_time_passed_par1
        {
            get { return GetTranslation("fenladex_discover_time_passed_par1"); }
        }

        /// <summary>
        /// fenladex_discovered_0_par1, fenladex_discovered_1_par1 and fenladex_discovered_n_par2
        /// are three keys. No getter receives a count, so the choice among them, and any value
        /// placed into the chosen text, are made by the reader. The digit or letter in the literal
        /// selects nothing by itself.
        /// </summary>
        public string fenladex_discovered_0_par1
        {
            get { return GetTranslation("fenladex_discovered_0_par1"); }
        }

        public string fenladex_discovered_1_par1
        {
            get { return GetTranslation("fenladex_discovered_1_par1"); }
        }

        public string fenladex_discovered_n_par2
        {
            get { return GetTranslation("fenladex_discovered_n_par2"); }
        }

        public string fenladex_discovering_ellipsis
        {
            get { return GetTranslation("fenladex_discovering_ellipsis"); }
        }

        public string fenladex_discovery_completed
        {
            get { return GetTranslation("fenladex_discovery_completed"); }
        }

        public string fenladex_discovery_title
        {
            get { return GetTranslation("fenladex_discovery_title"); }
        }

        /// <summary>
        /// fenladex_discretion_label, fenladex_discretion_level and fenladex_discretion_type are
        /// three separate keys. The type key is not the prefix of a collection; the
        /// fenladex_discretion_type_ keys that follow are each fetched alone.
        /// </summary>
        public string fenladex_discretion_label
        {
            get { return GetTranslation("fenladex_discretion_label"); }
        }

        public string fenladex_discretion_level
        {
            get { return GetTranslation("fenladex_discretion_level"); }
        }

        public string fenladex_discretion_type
        {
            get { return GetTranslation("fenladex_discretion_type"); }
        }

        /// <summary>
        /// Fifty-two fenladex_discretion_type_ keys follow, from business to unclassified. They
        /// form a flat list of properties with no mapping from any type value to its key. Code that
        /// shows the text for a type picks the property itself, and adding a type means adding a
        /// property with a matching literal.
        /// </summary>
        public string fenladex_discretion_type_business
        {
            get { return GetTranslation("fenladex_discretion_type_business"); }
        }

        public string fenladex_discretion_type_business_secret
        {
            get { return GetTranslation("fenladex_discretion_type_business_secret"); }
        }

        public string fenladex_discretion_type_business_web_address
        {
            get { return GetTranslation("fenladex_discretion_type_business_web_address"); }
        }

        public string fenladex_discretion_type_citizen_service_number
        {
            get { return GetTranslation("fenladex_discretion_type_citizen_service_number"); }
        }

        public string fenladex_discretion_type_company_address
        {
            get { return GetTranslation("fenladex_discretion_type_company_address"); }
        }

        public string fenladex_discretion_type_company_contact
        {
            get { return GetTranslation("fenladex_discretion_type_company_contact"); }
        }

        public string fenladex_discretion_type_company_financial
        {
            get { return GetTranslation("fenladex_discretion_type_company_financial"); }
        }

        /// <summary>
        /// fenladex_discretion_type_company_iban, fenladex_discretion_type_party_iban and
        /// fenladex_discretion_type_person_iban end alike, but each is its own literal and its own
        /// entry.
        /// </summary>
        public string fenladex_discretion_type_company_iban
        {
            get { return GetTranslation("fenladex_discretion_type_company_iban"); }
        }

        public string fenladex_discretion_type_company_name
        {
            get { return GetTranslation("fenladex_discretion_type_company_name"); }
        }

        public string fenladex_discretion_type_company_number
        {
            get { return GetTranslation("fenladex_discretion_type_company_number"); }
        }

        public string fenladex_discretion_type_criminal_record
        {
            get { return GetTranslation("fenladex_discretion_type_criminal_record"); }
        }

        public string fenladex_discretion_type_employment
        {
            get { return GetTranslation("fenladex_discretion_type_employment"); }
        }

        public string fenladex_discretion_type_free_text
        {
            get { return GetTranslation("fenladex_discretion_type_free_text"); }
        }

        public string fenladex_discretion_type_health
        {
            get { return GetTranslation("fenladex_discretion_type_health"); }
        }

        public string fenladex_discretion_type_national_number
        {
            get { return GetTranslation("fenladex_discretion_type_national_number"); }
        }

        /// <summary>
        /// The party run has eleven keys and the person run has twenty-one. They share endings such
        /// as city, street and postal_code, but each ending exists once per run as its own key, so
        /// a text for the person city key is not used for the party city key.
        /// </summary>
        public string fenladex_discretion_type_party_address
        {
            get { return GetTranslation("fenladex_discretion_type_party_address"); }
        }

        public string fenladex_discretion_type_party_bank_account
        {
            get { return GetTranslation("fenladex_discretion_type_party_bank_account"); }
        }

        public string fenladex_discretion_type_party_city
        {
            get { return GetTranslation("fenladex_discretion_type_party_city"); }
        }

        public string fenladex_discretion_type_party_country
        {
            get { return GetTranslation("fenladex_discretion_type_party_country"); }
        }

        public string fenladex_discretion_type_party_house_number
        {
            get { return GetTranslation("fenladex_discretion_type_party_house_number"); }
        }

        public string fenladex_discretion_type_party_iban
        {
            get { return GetTranslation("fenladex_discretion_type_party_iban"); }
        }

        public string fenladex_discretion_type_party_name
        {
            get { return GetTranslation("fenladex_discretion_type_party_name"); }
        }

        public string fenladex_discretion_type_party_postal_code
        {
            get { return GetTranslation("fenladex_discretion_type_party_postal_code"); }
        }

        public string fenladex_discretion_type_party_street
        {
            get { return GetTranslation("fenladex_discretion_type_party_street"); }
        }

        public string fenladex_discretion_type_party_tax_number
        {
            get { return GetTranslation("fenladex_discretion_type_party_tax_number"); }
        }

        public string fenladex_discretion_type_party_vat_number
        {
            get { return GetTranslation("fenladex_discretion_type_party_vat_number"); }
        }

        public string fenladex_discretion_type_payment_card
        {
            get { return GetTranslation("fenladex_discretion_type_payment_card"); }
        }

        public string fenladex_discretion_type_person_address
        {
            get { return GetTranslation("fenladex_discretion_type_person_address"); }
        }

        public string fenladex_discretion_type_person_attribute
        {
            get { return GetTranslation("fenladex_discretion_type_person_attribute"); }
        }

        public string fenladex_discretion_type_person_bank_account
        {
            get { return GetTranslation("fenladex_discretion_type_person_bank_account"); }
        }

        public string fenladex_discretion_type_person_birth_date
        {
            get { return GetTranslation("fenladex_discretion_type_person_birth_date"); }
        }

        public string fenladex_discretion_type_person_city
        {
            get { return GetTranslation("fenladex_discretion_type_person_city"); }
        }

        public string fenladex_discretion_type_person_contact
        {
            get { return GetTranslation("fenladex_discretion_type_person_contact"); }
        }

        public string fenladex_discretion_type_person_country
        {
            get { return GetTranslation("fenladex_discretion_type_person_country"); }
        }

        public string fenladex_discretion_type_person_email_address
        {
            get { return GetTranslation("fenladex_discretion_type_person_email_address"); }
        }

        public string fenladex_discretion_type_person_financial
        {
            get { return GetTranslation("fenladex_discretion_type_person_financial"); }
        }

        public string fenladex_discretion_type_person_house_number
        {
            get { return GetTranslation("fenladex_discretion_type_person_house_number"); }
        }

        public string fenladex_discretion_type_person_iban
        {
            get { return GetTranslation("fenladex_discretion_type_person_iban"); }
        }

        public string fenladex_discretion_type_person_image
        {
            get { return GetTranslation("fenladex_discretion_type_person_image"); }
        }

        public string fenladex_discretion_type_person_ip_address
        {
            get { return GetTranslation("fenladex_discretion_type_person_ip_address"); }
        }

        public string fenladex_discretion_type_person_name
        {
            get { return GetTranslation("fenladex_discretion_type_person_name"); }
        }

        public string fenladex_discretion_type_person_number
        {
            get { return GetTranslation("fenladex_discretion_type_person_number"); }
        }

        public string fenladex_discretion_type_person_online_identifier
        {
            get { return GetTranslation("fenladex_discretion_type_person_online_identifier"); }
        }

        /// <summary>
        /// fenladex_discretion_type_person_or_company_name is distinct from both
        /// fenladex_discretion_type_person_name and fenladex_discretion_type_company_name, and it
        /// is not assembled from them.
        /// </summary>
        public string fenladex_discretion_type_person_or_company_name
        {
            get { return GetTranslation("fenladex_discretion_type_person_or_company_name"); }
        }

        public string fenladex_discretion_type_person_postal_code
        {
            get { return GetTranslation("fenladex_discretion_type_person_postal_code"); }
        }

        public string fenladex_discretion_type_person_social_profile
        {
            get { return GetTranslation("fenladex_discretion_type_person_social_profile"); }
        }

        public string fenladex_discretion_type_person_street
        {
            get { return GetTranslation("fenladex_discretion_type_person_street"); }
        }

        public string fenladex_discretion_type_person_telephone_number
        {
            get { return GetTranslation("fenladex_discretion_type_person_telephone_number"); }
        }

        public string fenladex_discretion_type_public
        {
            get { return GetTranslation("fenladex_discretion_type_public"); }
        }

        /// <summary>
        /// fenladex_discretion_type_secret and fenladex_discretion_type_business_secret are
        /// separate keys. The shorter literal does not stand in for the longer one.
        /// </summary>
        public string fenladex_discretion_type_secret
        {
            get { return GetTranslation("fenladex_discretion_type_secret"); }
        }

        public string fenladex_discretion_type_special_category
        {
            get { return GetTranslation("fenladex_discretion_type_special_category"); }
        }

        public string fenladex_discretion_type_unclassified
        {
            get { return GetTranslation("fenladex_discretion_type_unclassified"); }
        }

        public string fenladex_display_control
        {
            get { return GetTranslation("fenladex_display_control"); }
        }

        public string fenladex_display_order
        {
            get { return GetTranslation("fenladex_display_order"); }
        }

        public string fenladex_documentation
        {
            get { return GetTranslation("fenladex_documentation"); }
        }

        /// <summary>
        /// fenladex_dotnet_data_type, fenladex_datatype and fenladex_original_database_data_type
        /// write data type in two ways, with and without an underscore. Each getter passes its own
        /// spelling.
        /// </summary>
        public string fenladex_dotnet_data_type
        {
            get { return GetTranslation("fenladex_dotnet_data_type"); }
        }

        /// <summary>
        /// fenladex_dotnet_version returns translated text. It reads no runtime version.
        /// </summary>
        public string fenladex_dotnet_version
        {
            get { return GetTranslation("fenladex_dotnet_version"); }
        }

        public string fenladex_draretro
        {
            get { return GetTranslation("fenladex_draretro"); }
        }

        /// <summary>
        /// fenladex_dutch and fenladex_english are language names that are read like any other
        /// text. The class selects no language, and the value returned depends on GetTranslation
        /// alone.
        /// </summary>
        public string fenladex_dutch
        {
            get { return GetTranslation("fenladex_dutch"); }
        }

        public string fenladex_either_a_b_dot
        {
            get { return GetTranslation("fenladex_either_a_b_dot"); }
        }

        /// <summary>
        /// Seven keys beginning fenladex_email_address_ cover invalid and missing wordings with
        /// dot, question, hint or par1 endings. fenladex_email_address_is_invalid_dot_par1 and
        /// fenladex_email_address_is_invalid_par1 differ only by dot.
        /// fenladex_entered_email_address_invalid further on is yet another key.
        /// </summary>
        public string fenladex_email_address_is_invalid_dot_par1
        {
            get { return GetTranslation("fenladex_email_address_is_invalid_dot_par1"); }
        }

        public string fenladex_email_address_is_invalid_par1
        {
            get { return GetTranslation("fenladex_email_address_is_invalid_par1"); }
        }

        public string fenladex_email_address_is_invalid_question_par1
        {
            get { return GetTranslation("fenladex_email_address_is_invalid_question_par1"); }
        }

        public string fenladex_email_address_is_missing
        {
            get { return GetTranslation("fenladex_email_address_is_missing"); }
        }

        public string fenladex_email_address_missing_dot
        {
            get { return GetTranslation("fenladex_email_address_missing_dot"); }
        }

        public string fenladex_email_address_missing_hint
        {
            get { return GetTranslation("fenladex_email_address_missing_hint"); }
        }

        public string fenladex_email_address_missing_question
        {
            get { return GetTranslation("fenladex_email_address_missing_question"); }
        }

        public string fenladex_ended_time_par1
        {
            get { return GetTranslation("fenladex_ended_time_par1"); }
        }

        public string fenladex_english
        {
            get { return GetTranslation("fenladex_english"); }
        }

        public string fenladex_enter_license_key_par1
        {
            get { return GetTranslation("fenladex_enter_license_key_par1"); }
        }

        public string fenladex_enter_password_for_database
        {
            get { return GetTranslation("fenladex_enter_password_for_database"); }
        }

        public string fenladex_enter_user_name_for_database
        {
            get { return GetTranslation("fenladex_enter_user_name_for_database"); }
        }

        /// <summary>
        /// The business email hint and par1 keys are a pair by name only. No email address is
        /// checked here; the getters just return wording.
        /// </summary>
        public string fenladex_enter_valid_business_email_hint
        {
            get { return GetTranslation("fenladex_enter_valid_business_email_hint"); }
        }

        public string fenladex_enter_valid_business_email_par1
        {
            get { return GetTranslation("fenladex_enter_valid_business_email_par1"); }
        }

        /// <summary>
        /// fenladex_enter_value_colon and fenladex_enter_value_for_variable_par1 share a start but
        /// are separate lookups. A colon in the key name is part of the literal and says nothing
        /// about the returned text.
        /// </summary>
        public string fenladex_enter_value_colon
        {
            get { return GetTranslation("fenladex_enter_value_colon"); }
        }

        public string fenladex_enter_value_for_variable_par1
        {
            get { return GetTranslation("fenladex_enter_value_for_variable_par1"); }
        }

        public string fenladex_entered_email_address_invalid
        {
            get { return GetTranslation("fenladex_entered_email_address_invalid"); }
        }

        public string fenladex_execute_last_sql_tip
        {
            get { return GetTranslation("fenladex_execute_last_sql_tip"); }
        }

        /// <summary>
        /// Thirty-seven fenladex_executed_ keys follow. Most end in dot or dot_par1, while the
        /// executed_local_ ones have neither ending. One key therefore cannot be turned into
        /// another by adding a common suffix, and each is reached through its own property.
        /// </summary>
        public string fenladex_executed_create_directory_statement_dot
        {
            get { return GetTranslation("fenladex_executed_create_directory_statement_dot"); }
        }

        public string fenladex_executed_define_variable_statement_dot
        {
            get { return GetTranslation("fenladex_executed_define_variable_statement_dot"); }
        }

        public string fenladex_executed_delete_files_statement_dot
        {
            get { return GetTranslation("fenladex_executed_delete_files_statement_dot"); }
        }

        public string fenladex_executed_delete_statement_dot_par1
        {
            get { return GetTranslation("fenladex_executed_delete_statement_dot_par1"); }
        }

        public string fenladex_executed_execute_last_sql_statement_dot
        {
            get { return GetTranslation("fenladex_executed_execute_last_sql_statement_dot"); }
        }

        public string fenladex_executed_exit_statement_dot
        {
            get { return GetTranslation("fenladex_executed_exit_statement_dot"); }
        }

        public string fenladex_executed_exit_unhandled_statement_dot
        {
            get { return GetTranslation("fenladex_executed_exit_unhandled_statement_dot"); }
        }

        public string fenladex_executed_export_documents_statement_dot
        {
            get { return GetTranslation("fenladex_executed_export_documents_statement_dot"); }
        }

        public string fenladex_executed_export_results_statement_dot
        {
            get { return GetTranslation("fenladex_executed_export_results_statement_dot"); }
        }

        public string fenladex_executed_host_statement_dot
        {
            get { return GetTranslation("fenladex_executed_host_statement_dot"); }
        }

        public string fenladex_executed_insert_statement_dot_par1
        {
            get { return GetTranslation("fenladex_executed_insert_statement_dot_par1"); }
        }

        public string fenladex_executed_local_column_specification_statement
        {
            get { return GetTranslation("fenladex_executed_local_column_specification_statement"); }
        }

        public string fenladex_executed_local_configure_license_statement
        {
            get { return GetTranslation("fenladex_executed_local_configure_license_statement"); }
        }

        public string fenladex_executed_local_data_cache_statement
        {
            get { return GetTranslation("fenladex_executed_local_data_cache_statement"); }
        }

        public string fenladex_executed_local_diagnostics_statement
        {
            get { return GetTranslation("fenladex_executed_local_diagnostics_statement"); }
        }

        public string fenladex_executed_local_discover_databases_statement
        {
            get { return GetTranslation("fenladex_executed_local_discover_databases_statement"); }
        }

        public string fenladex_executed_local_error_statement
        {
            get { return GetTranslation("fenladex_executed_local_error_statement"); }
        }

        public string fenladex_executed_local_load_license_statement
        {
            get { return GetTranslation("fenladex_executed_local_load_license_statement"); }
        }

        public string fenladex_executed_local_none_statement
        {
            get { return GetTranslation("fenladex_executed_local_none_statement"); }
        }

        /// <summary>
        /// fenladex_executed_local_on_error_statement and its continue, exit and ignore variants
        /// are four keys. The getters hold no error mode, so the code that reads them decides which
        /// text fits.
        /// </summary>
        public string fenladex_executed_local_on_error_continue_statement
        {
            get { return GetTranslation("fenladex_executed_local_on_error_continue_statement"); }
        }

        public string fenladex_executed_local_on_error_exit_statement
        {
            get { return GetTranslation("fenladex_executed_local_on_error_exit_statement"); }
        }

        public string fenladex_executed_local_on_error_ignore_statement
        {
            get { return GetTranslation("fenladex_executed_local_on_error_ignore_statement"); }
        }

        public string fenladex_executed_local_on_error_statement
        {
            get { return GetTranslation("fenladex_executed_local_on_error_statement"); }
        }

        public string fenladex_executed_local_preferences_statement
        {
            get { return GetTranslation("fenladex_executed_local_preferences_statement"); }
        }

        public string fenladex_executed_local_remark_statement
        {
            get { return GetTranslation("fenladex_executed_local_remark_statement"); }
        }

        public string fenladex_executed_local_show_message_statement
        {
            get { return GetTranslation("fenladex_executed_local_show_message_statement"); }
        }

        public string fenladex_executed_local_wait_statement
        {
            get { return GetTranslation("fenladex_executed_local_wait_statement"); }
        }

        public string fenladex_executed_log_on_statement_dot
        {
            get { return GetTranslation("fenladex_executed_log_on_statement_dot"); }
        }

        public string fenladex_executed_move_files_statement_dot
        {
            get { return GetTranslation("fenladex_executed_move_files_statement_dot"); }
        }

        public string fenladex_executed_open_file_statement_dot
        {
            get { return GetTranslation("fenladex_executed_open_file_statement_dot"); }
        }

        public string fenladex_executed_open_url_statement_dot
        {
            get { return GetTranslation("fenladex_executed_open_url_statement_dot"); }
        }

        public string fenladex_executed_plsql_statement_dot_par1
        {
            get { return GetTranslation("fenladex_executed_plsql_statement_dot_par1"); }
        }

        public string fenladex_executed_select_statement_dot_par1
        {
            get { return GetTranslation("fenladex_executed_select_statement_dot_par1"); }
        }

        public string fenladex_executed_set_statement_dot_par1
        {
            get { return GetTranslation("fenladex_executed_set_statement_dot_par1"); }
        }

        public string fenladex_executed_undefine_variable_statement_dot
        {
            get { return GetTranslation("fenladex_executed_undefine_variable_statement_dot"); }
        }

        public string fenladex_executed_update_statement_dot_par1
        {
            get { return GetTranslation("fenladex_executed_update_statement_dot_par1"); }
        }

        public string fenladex_executed_use_statement_dot_par1
        {
            get { return GetTranslation("fenladex_executed_use_statement_dot_par1"); }
        }

        /// <summary>
        /// fenladex_executing_assembly returns text only. No assembly is inspected here.
        /// </summary>
        public string fenladex_executing_assembly
        {
            get { return GetTranslation("fenladex_executing_assembly"); }
        }

        public string fenladex_exit_prg_code_par1
        {
            get { return GetTranslation("fenladex_exit_prg_code_par1"); }
        }

        public string fenladex_exit_stmt_tip
        {
            get { return GetTranslation("fenladex_exit_stmt_tip"); }
        }

        /// <summary>
        /// Three keys end in _2 after an export or import stem. The suffix is fixed text in each
        /// literal, and this class has no key with the same stems without _2.
        /// </summary>
        public string fenladex_export_all_keepass_xml_2
        {
            get { return GetTranslation("fenladex_export_all_keepass_xml_2"); }
        }

        public string fenladex_export_current_keepass_xml_2
        {
            get { return GetTranslation("fenladex_export_current_keepass_xml_2"); }
        }

        public string fenladex_export_documents_stmt_tip
        {
            get { return GetTranslation("fenladex_export_documents_stmt_tip"); }
        }

        public string fenladex_export_results_stmt_tip
        {
            get { return GetTranslation("fenladex_export_results_stmt_tip"); }
        }

        public string fenladex_export_settings_not_provided
        {
            get { return GetTranslation("fenladex_export_settings_not_provided"); }
        }

        /// <summary>
        /// fenladex_exported_document_report_par1 and fenladex_exported_document_report_par2 share
        /// their stem and differ only in the last digit. Because the digit is part of the literal,
        /// a caller reads the matching property, and the two need separate entries.
        /// </summary>
        public string fenladex_exported_document_report_par1
        {
            get { return GetTranslation("fenladex_exported_document_report_par1"); }
        }

        public string fenladex_exported_document_report_par2
        {
            get { return GetTranslation("fenladex_exported_document_report_par2"); }
        }

        /// <summary>
        /// fenladex_favorite_ambiguous_par2 and fenladex_favorite_gone_par1 sit beside six
        /// favorite_repair_ keys, from asterisk to title_par1. Each is one independent lookup.
        /// </summary>
        public string fenladex_favorite_ambiguous_par2
        {
            get { return GetTranslation("fenladex_favorite_ambiguous_par2"); }
        }

        public string fenladex_favorite_gone_par1
        {
            get { return GetTranslation("fenladex_favorite_gone_par1"); }
        }

        public string fenladex_favorite_repair_asterisk
        {
            get { return GetTranslation("fenladex_favorite_repair_asterisk"); }
        }

        public string fenladex_favorite_repair_button
        {
            get { return GetTranslation("fenladex_favorite_repair_button"); }
        }

        public string fenladex_favorite_repair_choose
        {
            get { return GetTranslation("fenladex_favorite_repair_choose"); }
        }

        public string fenladex_favorite_repair_explain
        {
            get { return GetTranslation("fenladex_favorite_repair_explain"); }
        }

        public string fenladex_favorite_repair_forget
        {
            get { return GetTranslation("fenladex_favorite_repair_forget"); }
        }

        public string fenladex_favorite_repair_title_par1
        {
            get { return GetTranslation("fenladex_favorite_repair_title_par1"); }
        }

        /// <summary>
        /// fenladex_fetch_by_default returns text only. No fetch setting is read or changed.
        /// </summary>
        public string fenladex_fetch_by_default
        {
            get { return GetTranslation("fenladex_fetch_by_default"); }
        }

        public string fenladex_file_has_no_binary_contents
        {
            get { return GetTranslation("fenladex_file_has_no_binary_contents"); }
        }

        public string fenladex_file_not_exist_par1
        {
            get { return GetTranslation("fenladex_file_not_exist_par1"); }
        }

        public string fenladex_file_saved_as_par1
        {
            get { return GetTranslation("fenladex_file_saved_as_par1"); }
        }

        /// <summary>
        /// The wording of this key speaks of starting a repair, but the getter starts nothing; it
        /// only looks up its literal, which is the longest key in this class.
        /// </summary>
        public string fenladex_file_with_database_connections_has_an_invalid_format_discovery_will_be_started_to_repair_it
        {
            get { return GetTranslation("fenladex_file_with_database_connections_has_an_invalid_format_discovery_will_be_started_to_repair_it"); }
        }

        /// <summary>
        /// The first and last name keys, such as fenladex_first_name_invalid_dot and
        /// fenladex_last_name_par1, return wording only. No name is validated in these getters.
        /// </summary>
        public string fenladex_first_name_invalid_dot
        {
            get { return GetTranslation("fenladex_first_name_invalid_dot"); }
        }

        public string fenladex_first_name_par1
        {
            get { return GetTranslation("fenladex_first_name_par1"); }
        }

        public string fenladex_fix_export_limit_hint
        {
            get { return GetTranslation("fenladex_fix_export_limit_hint"); }
        }

        public string fenladex_fix_export_limit_msg
        {
            get { return GetTranslation("fenladex_fix_export_limit_msg"); }
        }

        public string fenladex_free_license_configured
        {
            get { return GetTranslation("fenladex_free_license_configured"); }
        }

        /// <summary>
        /// Ten fenladex_ftn_why_ keys follow, from edit_granted_par1 to system_user. The getters
        /// evaluate nothing, so the reader matches each case to its text, reading one property per
        /// case.
        /// </summary>
        public string fenladex_ftn_why_edit_granted_par1
        {
            get { return GetTranslation("fenladex_ftn_why_edit_granted_par1"); }
        }

        public string fenladex_ftn_why_edit_unlicensed_par1
        {
            get { return GetTranslation("fenladex_ftn_why_edit_unlicensed_par1"); }
        }

        public string fenladex_ftn_why_no_function
        {
            get { return GetTranslation("fenladex_ftn_why_no_function"); }
        }

        public string fenladex_ftn_why_not_granted_par1
        {
            get { return GetTranslation("fenladex_ftn_why_not_granted_par1"); }
        }

        public string fenladex_ftn_why_not_licensed_par1
        {
            get { return GetTranslation("fenladex_ftn_why_not_licensed_par1"); }
        }

        public string fenladex_ftn_why_not_loaded
        {
            get { return GetTranslation("fenladex_ftn_why_not_loaded"); }
        }

        public string fenladex_ftn_why_pre_logon_no_par1
        {
            get { return GetTranslation("fenladex_ftn_why_pre_logon_no_par1"); }
        }

        /// <summary>
        /// fenladex_ftn_why_pre_logon_no_par1 and fenladex_ftn_why_pre_logon_par1 differ only by
        /// the no segment. They are two literals and two entries.
        /// </summary>
        public string fenladex_ftn_why_pre_logon_par1
        {
            get { return GetTranslation("fenladex_ftn_why_pre_logon_par1"); }
        }

        public string fenladex_ftn_why_read_only_par1
        {
            get { return GetTranslation("fenladex_ftn_why_read_only_par1"); }
        }

        public string fenladex_ftn_why_system_user
        {
            get { return GetTranslation("fenladex_ftn_why_system_user"); }
        }

        /// <summary>
        /// par6 is the largest par ending in this class. Like the others it is just the last
        /// characters of the literal, and the getter passes no values.
        /// </summary>
        public string fenladex_ftt003_user_message_par6
        {
            get { return GetTranslation("fenladex_ftt003_user_message_par6"); }
        }

        /// <summary>
        /// fenladex_global_configuration_file, fenladex_product_configuration_file and
        /// fenladex_product_installation_configuration_file are three keys. None of their getters
        /// opens or locates a file.
        /// </summary>
        public string fenladex_global_configuration_file
        {
            get { return GetTranslation("fenladex_global_configuration_file"); }
        }

        public string fenladex_global_user_config_not_loaded_disabled_investigate_par1
        {
            get { return GetTranslation("fenladex_global_user_config_not_loaded_disabled_investigate_par1"); }
        }

        public string fenladex_hard_wired_license_expires_request_par2
        {
            get { return GetTranslation("fenladex_hard_wired_license_expires_request_par2"); }
        }

        public string fenladex_help_draritix_sql
        {
            get { return GetTranslation("fenladex_help_draritix_sql"); }
        }

        public string fenladex_host_stmt_tip
        {
            get { return GetTranslation("fenladex_host_stmt_tip"); }
        }

        /// <summary>
        /// fenladex_hub_dhb291_msg, fenladex_hub_dhb291b_msg and fenladex_hub_dhb291c_msg_par1 add
        /// letters after the number, and b and c make new keys. These hub_dhb keys are also
        /// separate from the fenladex_dhb keys above, which lack the hub segment.
        /// </summary>
        public string fenladex_hub_dhb291_msg
        {
            get { return GetTranslation("fenladex_hub_dhb291_msg"); }
        }

        public string fenladex_hub_dhb291b_msg
        {
            get { return GetTranslation("fenladex_hub_dhb291b_msg"); }
        }

        public string fenladex_hub_dhb291c_msg_par1
        {
            get { return GetTranslation("fenladex_hub_dhb291c_msg_par1"); }
        }

        public string fenladex_hub_dhb297_hint
        {
            get { return GetTranslation("fenladex_hub_dhb297_hint"); }
        }

        public string fenladex_hub_dhb297_msg
        {
            get { return GetTranslation("fenladex_hub_dhb297_msg"); }
        }

        public string fenladex_hub_dhb298_hint_par1
        {
            get { return GetTranslation("fenladex_hub_dhb298_hint_par1"); }
        }

        public string fenladex_hub_dhb298_msg_par1
        {
            get { return GetTranslation("fenladex_hub_dhb298_msg_par1"); }
        }

        /// <summary>
        /// The thirteen fenladex_hub_opt_ keys, from accept_license to steps, are plain lookups.
        /// Reading one neither sets nor checks the option it names.
        /// </summary>
        public string fenladex_hub_opt_accept_license
        {
            get { return GetTranslation("fenladex_hub_opt_accept_license"); }
        }

        public string fenladex_hub_opt_debug
        {
            get { return GetTranslation("fenladex_hub_opt_debug"); }
        }

        /// <summary>
        /// fenladex_hub_opt_debug and its compare, journal and output variants are four literals.
        /// None of them falls back to the plain debug key.
        /// </summary>
        public string fenladex_hub_opt_debug_compare
        {
            get { return GetTranslation("fenladex_hub_opt_debug_compare"); }
        }

        public string fenladex_hub_opt_debug_journal
        {
            get { return GetTranslation("fenladex_hub_opt_debug_journal"); }
        }

        public string fenladex_hub_opt_debug_output
        {
            get { return GetTranslation("fenladex_hub_opt_debug_output"); }
        }

        public string fenladex_hub_opt_interactive
        {
            get { return GetTranslation("fenladex_hub_opt_interactive"); }
        }

        public string fenladex_hub_opt_license_info
        {
            get { return GetTranslation("fenladex_hub_opt_license_info"); }
        }

        /// <summary>
        /// fenladex_hub_opt_person_first_name, fenladex_hub_opt_person_last_name and
        /// fenladex_hub_opt_person_phone_work are distinct from fenladex_your_first_name and
        /// fenladex_your_last_name near the end of the first run, though the words overlap.
        /// </summary>
        public string fenladex_hub_opt_person_first_name
        {
            get { return GetTranslation("fenladex_hub_opt_person_first_name"); }
        }

        public string fenladex_hub_opt_person_last_name
        {
            get { return GetTranslation("fenladex_hub_opt_person_last_name"); }
        }

        public string fenladex_hub_opt_person_phone_work
        {
            get { return GetTranslation("fenladex_hub_opt_person_phone_work"); }
        }

        public string fenladex_hub_opt_post_mortem
        {
            get { return GetTranslation("fenladex_hub_opt_post_mortem"); }
        }

        public string fenladex_hub_opt_prefix_timestamp
        {
            get { return GetTranslation("fenladex_hub_opt_prefix_timestamp"); }
        }

        public string fenladex_hub_opt_steps
        {
            get { return GetTranslation("fenladex_hub_opt_steps"); }
        }

        public string fenladex_import_keepass_xml_2
        {
            get { return GetTranslation("fenladex_import_keepass_xml_2"); }
        }

        /// <summary>
        /// lickey is kept as written in both fenladex_incorrect_lickey_ literals, and the entries
        /// must use that same form.
        /// </summary>
        public string fenladex_incorrect_lickey_correct_question
        {
            get { return GetTranslation("fenladex_incorrect_lickey_correct_question"); }
        }

        public string fenladex_incorrect_lickey_not_configured
        {
            get { return GetTranslation("fenladex_incorrect_lickey_not_configured"); }
        }

        public string fenladex_influences_insert
        {
            get { return GetTranslation("fenladex_influences_insert"); }
        }

        public string fenladex_itgenltf023_msg_par1
        {
            get { return GetTranslation("fenladex_itgenltf023_msg_par1"); }
        }

        /// <summary>
        /// fenladex_keychain and fenladex_keychain_statistics are two keys. The longer one does not
        /// reuse the text of the shorter.
        /// </summary>
        public string fenladex_keychain
        {
            get { return GetTranslation("fenladex_keychain"); }
        }

        public string fenladex_keychain_statistics
        {
            get { return GetTranslation("fenladex_keychain_statistics"); }
        }

        public string fenladex_ksh_file_draritix_data_hub_created
        {
            get { return GetTranslation("fenladex_ksh_file_draritix_data_hub_created"); }
        }

        public string fenladex_ktm009_hint
        {
            get { return GetTranslation("fenladex_ktm009_hint"); }
        }

        public string fenladex_ktm009_user_message
        {
            get { return GetTranslation("fenladex_ktm009_user_message"); }
        }

        public string fenladex_label_singular_i18n
        {
            get { return GetTranslation("fenladex_label_singular_i18n"); }
        }

        public string fenladex_last_name_invalid_dot
        {
            get { return GetTranslation("fenladex_last_name_invalid_dot"); }
        }

        public string fenladex_last_name_par1
        {
            get { return GetTranslation("fenladex_last_name_par1"); }
        }

        /// <summary>
        /// The fenladex_lic keys run from lic053 to lic764 with large gaps. Hint keys exist only
        /// for lic223, lic225 and lic232, each beside a user_message_par1 key, so the other lic
        /// numbers have a message property here but no hint property.
        /// </summary>
        public string fenladex_lic053_user_message
        {
            get { return GetTranslation("fenladex_lic053_user_message"); }
        }

        public string fenladex_lic082_user_message
        {
            get { return GetTranslation("fenladex_lic082_user_message"); }
        }

        public string fenladex_lic091_user_message_par1
        {
            get { return GetTranslation("fenladex_lic091_user_message_par1"); }
        }

        public string fenladex_lic109_user_message_par2
        {
            get { return GetTranslation("fenladex_lic109_user_message_par2"); }
        }

        public string fenladex_lic116_user_message
        {
            get { return GetTranslation("fenladex_lic116_user_message"); }
        }

        public string fenladex_lic117_user_message
        {
            get { return GetTranslation("fenladex_lic117_user_message"); }
        }

        public string fenladex_lic164_user_message_par2
        {
            get { return GetTranslation("fenladex_lic164_user_message_par2"); }
        }

        public string fenladex_lic205_user_message
        {
            get { return GetTranslation("fenladex_lic205_user_message"); }
        }

        public string fenladex_lic223_hint
        {
            get { return GetTranslation("fenladex_lic223_hint"); }
        }

        public string fenladex_lic223_user_message_par1
        {
            get { return GetTranslation("fenladex_lic223_user_message_par1"); }
        }

        public string fenladex_lic225_hint
        {
            get { return GetTranslation("fenladex_lic225_hint"); }
        }

        public string fenladex_lic225_user_message_par1
        {
            get { return GetTranslation("fenladex_lic225_user_message_par1"); }
        }

        public string fenladex_lic232_hint
        {
            get { return GetTranslation("fenladex_lic232_hint"); }
        }

        public string fenladex_lic232_user_message_par1
        {
            get { return GetTranslation("fenladex_lic232_user_message_par1"); }
        }

        public string fenladex_lic478_user_message
        {
            get { return GetTranslation("fenladex_lic478_user_message"); }
        }

        public string fenladex_lic763_user_message
        {
            get { return GetTranslation("fenladex_lic763_user_message"); }
        }

        public string fenladex_lic764_user_message
        {
            get { return GetTranslation("fenladex_lic764_user_message"); }
        }

        public string fenladex_license_appl_failed
        {
            get { return GetTranslation("fenladex_license_appl_failed"); }
        }

        public string fenladex_license_appl_unsupported_par1
        {
            get { return GetTranslation("fenladex_license_appl_unsupported_par1"); }
        }

        /// <summary>
        /// fenladex_license_code_not_configured_and_accepted_yet and
        /// fenladex_license_code_not_configured_yet differ only by and_accepted. The getters
        /// inspect no licence state, so the reader picks the key.
        /// </summary>
        public string fenladex_license_code_cannot_be_determined
        {
            get { return GetTranslation("fenladex_license_code_cannot_be_determined"); }
        }

        public string fenladex_license_code_not_configured_and_accepted_yet
        {
            get { return GetTranslation("fenladex_license_code_not_configured_and_accepted_yet"); }
        }

        public string fenladex_license_code_not_configured_yet
        {
            get { return GetTranslation("fenladex_license_code_not_configured_yet"); }
        }

        public string fenladex_license_contract_code
        {
            get { return GetTranslation("fenladex_license_contract_code"); }
        }

        public string fenladex_license_invalid_provided
        {
            get { return GetTranslation("fenladex_license_invalid_provided"); }
        }

        /// <summary>
        /// fenladex_license_invalid_provided,
        /// fenladex_license_invalid_provided_for_application_hint and
        /// fenladex_license_invalid_provided_for_application_par1 are three lookups. The longer two
        /// are not built from the first.
        /// </summary>
        public string fenladex_license_invalid_provided_for_application_hint
        {
            get { return GetTranslation("fenladex_license_invalid_provided_for_application_hint"); }
        }

        public string fenladex_license_invalid_provided_for_application_par1
        {
            get { return GetTranslation("fenladex_license_invalid_provided_for_application_par1"); }
        }

        public string fenladex_license_issue_dot
        {
            get { return GetTranslation("fenladex_license_issue_dot"); }
        }

        public string fenladex_license_issue_headless_dot_par2
        {
            get { return GetTranslation("fenladex_license_issue_headless_dot_par2"); }
        }

        public string fenladex_license_key_file_path
        {
            get { return GetTranslation("fenladex_license_key_file_path"); }
        }

        public string fenladex_license_key_id
        {
            get { return GetTranslation("fenladex_license_key_id"); }
        }

        /// <summary>
        /// Although this key's wording mentions falling back to a default value, the getter itself
        /// has no fallback. It returns whatever GetTranslation yields for the literal.
        /// </summary>
        public string fenladex_license_key_is_saved_using_an_unknown_scheme_falling_back_to_default_value
        {
            get { return GetTranslation("fenladex_license_key_is_saved_using_an_unknown_scheme_falling_back_to_default_value"); }
        }

        /// <summary>
        /// fenladex_license_key_par1, fenladex_license_key_id and fenladex_license_key_file_path
        /// share a stem with fenladex_enter_license_key_par1 and fenladex_no_license_key_provided,
        /// but every one is its own literal.
        /// </summary>
        public string fenladex_license_key_par1
        {
            get { return GetTranslation("fenladex_license_key_par1"); }
        }

        public string fenladex_license_lic126_question
        {
            get { return GetTranslation("fenladex_license_lic126_question"); }
        }

        /// <summary>
        /// fenladex_license_lic126_question and fenladex_license_lic136_question embed lic numbers
        /// inside a longer license_ stem. For lookup they are unrelated to the fenladex_lic keys.
        /// </summary>
        public string fenladex_license_lic136_question
        {
            get { return GetTranslation("fenladex_license_lic136_question"); }
        }

        public string fenladex_license_menu_only_in_interactive_mode
        {
            get { return GetTranslation("fenladex_license_menu_only_in_interactive_mode"); }
        }

        public string fenladex_license_only_allowed_after_approval_hint
        {
            get { return GetTranslation("fenladex_license_only_allowed_after_approval_hint"); }
        }

        public string fenladex_license_only_allowed_after_approval_text
        {
            get { return GetTranslation("fenladex_license_only_allowed_after_approval_text"); }
        }

        public string fenladex_license_product_use_impossible_hint
        {
            get { return GetTranslation("fenladex_license_product_use_impossible_hint"); }
        }

        public string fenladex_license_product_use_impossible_text_par1
        {
            get { return GetTranslation("fenladex_license_product_use_impossible_text_par1"); }
        }

        public string fenladex_license_top_up_using_par1
        {
            get { return GetTranslation("fenladex_license_top_up_using_par1"); }
        }

        public string fenladex_license_type
        {
            get { return GetTranslation("fenladex_license_type"); }
        }

        public string fenladex_license_unaccepted_headless_dot
        {
            get { return GetTranslation("fenladex_license_unaccepted_headless_dot"); }
        }

        public string fenladex_license_validated_success
        {
            get { return GetTranslation("fenladex_license_validated_success"); }
        }

        public string fenladex_license_variant_mismatch_par2
        {
            get { return GetTranslation("fenladex_license_variant_mismatch_par2"); }
        }

        /// <summary>
        /// fenladex_licensee and fenladex_licensor differ in two letters. A misread name here would
        /// silently select the other entry, because both getters follow the same pattern.
        /// </summary>
        public string fenladex_licensee
        {
            get { return GetTranslation("fenladex_licensee"); }
        }

        public string fenladex_licensor
        {
            get { return GetTranslation("fenladex_licensor"); }
        }

        public string fenladex_line_number
        {
            get { return GetTranslation("fenladex_line_number"); }
        }

        /// <summary>
        /// This key returns text only. Nothing here measures or truncates a list.
        /// </summary>
        public string fenladex_list_too_long_some_items_truncated
        {
            get { return GetTranslation("fenladex_list_too_long_some_items_truncated"); }
        }

        /// <summary>
        /// The five fenladex_load_ keys for licences sit apart from the
        /// fenladex_successfully_loaded_ keys further on, and each of the ten is read through its
        /// own property.
        /// </summary>
        public string fenladex_load_free_license
        {
            get { return GetTranslation("fenladex_load_free_license"); }
        }

        public string fenladex_load_license_key_from_file_par1
        {
            get { return GetTranslation("fenladex_load_license_key_from_file_par1"); }
        }

        public string fenladex_load_license_stmt_tip
        {
            get { return GetTranslation("fenladex_load_license_stmt_tip"); }
        }

        public string fenladex_load_public_data_license
        {
            get { return GetTranslation("fenladex_load_public_data_license"); }
        }

        public string fenladex_load_trial_license
        {
            get { return GetTranslation("fenladex_load_trial_license"); }
        }

        /// <summary>
        /// fenladex_loading_db_settings_failed_par1 and fenladex_loading_db_settings_failed_par2
        /// differ only in their last digit, and fenladex_loading_db_settings_succeeded_par1 follows
        /// them. The caller chooses among three properties, because no getter knows the outcome.
        /// </summary>
        public string fenladex_loading_db_settings_failed_par1
        {
            get { return GetTranslation("fenladex_loading_db_settings_failed_par1"); }
        }

        public string fenladex_loading_db_settings_failed_par2
        {
            get { return GetTranslation("fenladex_loading_db_settings_failed_par2"); }
        }

        public string fenladex_loading_db_settings_succeeded_par1
        {
            get { return GetTranslation("fenladex_loading_db_settings_succeeded_par1"); }
        }

        public string fenladex_local
        {
            get { return GetTranslation("fenladex_local"); }
        }

        public string fenladex_local_statements_help
        {
            get { return GetTranslation("fenladex_local_statements_help"); }
        }

        public string fenladex_log_file
        {
            get { return GetTranslation("fenladex_log_file"); }
        }

        public string fenladex_log_on_stmt_tip
        {
            get { return GetTranslation("fenladex_log_on_stmt_tip"); }
        }

        public string fenladex_logging_started_par1
        {
            get { return GetTranslation("fenladex_logging_started_par1"); }
        }

        /// <summary>
        /// fenladex_logon_decrypta_failed_dot_par1, fenladex_logon_decrypta_failed_dot_par2 and
        /// fenladex_logon_decryptb_failed_dot_par1 are three keys. No decryption takes place in
        /// these getters.
        /// </summary>
        public string fenladex_logon_decrypta_failed_dot_par1
        {
            get { return GetTranslation("fenladex_logon_decrypta_failed_dot_par1"); }
        }

        public string fenladex_logon_decrypta_failed_dot_par2
        {
            get { return GetTranslation("fenladex_logon_decrypta_failed_dot_par2"); }
        }

        public string fenladex_logon_decryptb_failed_dot_par1
        {
            get { return GetTranslation("fenladex_logon_decryptb_failed_dot_par1"); }
        }

        /// <summary>
        /// lol012 has only a hint key here, while lol015 has both a hint and a user message, each
        /// with a par2 ending. lol016 has only a user message.
        /// </summary>
        public string fenladex_lol012_hint
        {
            get { return GetTranslation("fenladex_lol012_hint"); }
        }

        public string fenladex_lol015_hint_par2
        {
            get { return GetTranslation("fenladex_lol015_hint_par2"); }
        }

        public string fenladex_lol015_user_message_par2
        {
            get { return GetTranslation("fenladex_lol015_user_message_par2"); }
        }

        public string fenladex_lol016_user_message
        {
            get { return GetTranslation("fenladex_lol016_user_message"); }
        }

        public string fenladex_lol068_msg_par1
        {
            get { return GetTranslation("fenladex_lol068_msg_par1"); }
        }

        public string fenladex_lol069_msg
        {
            get { return GetTranslation("fenladex_lol069_msg"); }
        }

        public string fenladex_lom035_user_message_par1
        {
            get { return GetTranslation("fenladex_lom035_user_message_par1"); }
        }

        public string fenladex_lom036_user_message
        {
            get { return GetTranslation("fenladex_lom036_user_message"); }
        }

        /// <summary>
        /// In fenladex_mem_insufficient_par1_request the par1 segment sits in the middle of the
        /// literal, not at its end. The getter handles the whole string the same way.
        /// fenladex_phys_mem_insufficient_request, further on, has no par segment at all.
        /// </summary>
        public string fenladex_mem_insufficient_par1
        {
            get { return GetTranslation("fenladex_mem_insufficient_par1"); }
        }

        public string fenladex_mem_insufficient_par1_request
        {
            get { return GetTranslation("fenladex_mem_insufficient_par1_request"); }
        }

        public string fenladex_microsoft_office
        {
            get { return GetTranslation("fenladex_microsoft_office"); }
        }

        public string fenladex_move_files_stmt_tip
        {
            get { return GetTranslation("fenladex_move_files_stmt_tip"); }
        }

        public string fenladex_multiple_error_app_par1
        {
            get { return GetTranslation("fenladex_multiple_error_app_par1"); }
        }

        /// <summary>
        /// The four fenladex_must_provide_ keys return wording only. None of these getters checks
        /// that anything was provided.
        /// </summary>
        public string fenladex_must_provide_email_address
        {
            get { return GetTranslation("fenladex_must_provide_email_address"); }
        }

        public string fenladex_must_provide_first_name
        {
            get { return GetTranslation("fenladex_must_provide_first_name"); }
        }

        public string fenladex_must_provide_last_name
        {
            get { return GetTranslation("fenladex_must_provide_last_name"); }
        }

        public string fenladex_must_provide_phone_number
        {
            get { return GetTranslation("fenladex_must_provide_phone_number"); }
        }

        /// <summary>
        /// fenladex_current_export_password, fenladex_new_export_password,
        /// fenladex_repeat_new_export_password, fenladex_set_export_password and
        /// fenladex_password_for_export are five separate keys. All of them return text, and none
        /// handles a password.
        /// </summary>
        public string fenladex_new_export_password
        {
            get { return GetTranslation("fenladex_new_export_password"); }
        }

        public string fenladex_new_file_par2
        {
            get { return GetTranslation("fenladex_new_file_par2"); }
        }

        /// <summary>
        /// fenladex_no_access_on_form and fenladex_no_access_on_form_for_edits are two keys. The
        /// longer one does not fall back to the shorter.
        /// </summary>
        public string fenladex_no_access_on_form
        {
            get { return GetTranslation("fenladex_no_access_on_form"); }
        }

        public string fenladex_no_access_on_form_for_edits
        {
            get { return GetTranslation("fenladex_no_access_on_form_for_edits"); }
        }

        /// <summary>
        /// The four with_code_par2 keys combine edit or not with unlicensed or not, and each
        /// combination is its own literal. Two yes-or-no conditions give four properties, and no
        /// getter takes the conditions as input.
        /// </summary>
        public string fenladex_no_access_to_function_with_code_par2
        {
            get { return GetTranslation("fenladex_no_access_to_function_with_code_par2"); }
        }

        public string fenladex_no_access_to_unlicensed_function_with_code_par2
        {
            get { return GetTranslation("fenladex_no_access_to_unlicensed_function_with_code_par2"); }
        }

        public string fenladex_no_connection_name_provided
        {
            get { return GetTranslation("fenladex_no_connection_name_provided"); }
        }

        public string fenladex_no_edit_access_to_function_with_code_par2
        {
            get { return GetTranslation("fenladex_no_edit_access_to_function_with_code_par2"); }
        }

        public string fenladex_no_edit_access_to_unlicensed_function_with_code_par2
        {
            get { return GetTranslation("fenladex_no_edit_access_to_unlicensed_function_with_code_par2"); }
        }

        public string fenladex_no_file_path_provided
        {
            get { return GetTranslation("fenladex_no_file_path_provided"); }
        }

        public string fenladex_no_license_key_provided
        {
            get { return GetTranslation("fenladex_no_license_key_provided"); }
        }

        public string fenladex_no_license_key_provided_par1
        {
            get { return GetTranslation("fenladex_no_license_key_provided_par1"); }
        }

        public string fenladex_no_sql_file_provided_headless_mode
        {
            get { return GetTranslation("fenladex_no_sql_file_provided_headless_mode"); }
        }

        /// <summary>
        /// fenladex_no_value, fenladex_value_missing and fenladex_please_provide_value are worded
        /// alike but are three literals. None of these getters tests a value.
        /// </summary>
        public string fenladex_no_value
        {
            get { return GetTranslation("fenladex_no_value"); }
        }

        public string fenladex_not_configured
        {
            get { return GetTranslation("fenladex_not_configured"); }
        }

        public string fenladex_not_integrated
        {
            get { return GetTranslation("fenladex_not_integrated"); }
        }

        public string fenladex_on_error_stmt_tip
        {
            get { return GetTranslation("fenladex_on_error_stmt_tip"); }
        }

        public string fenladex_open_file_stmt_tip
        {
            get { return GetTranslation("fenladex_open_file_stmt_tip"); }
        }

        public string fenladex_open_url_stmt_tip
        {
            get { return GetTranslation("fenladex_open_url_stmt_tip"); }
        }

        public string fenladex_original_database_data_type
        {
            get { return GetTranslation("fenladex_original_database_data_type"); }
        }

        /// <summary>
        /// Keys in this class write log on both ways: fenladex_os_log_on_code and
        /// fenladex_log_on_stmt_tip use log_on, while fenladex_user_logon_code_missing and the
        /// logon_decrypt keys use logon. Searching for one spelling misses the other.
        /// </summary>
        public string fenladex_os_log_on_code
        {
            get { return GetTranslation("fenladex_os_log_on_code"); }
        }

        public string fenladex_owner_company
        {
            get { return GetTranslation("fenladex_owner_company"); }
        }

        public string fenladex_password_for_export
        {
            get { return GetTranslation("fenladex_password_for_export"); }
        }

        /// <summary>
        /// The three fenladex_personal_information_invalid_ keys end in dot, par1 and question.
        /// Each ending makes its own key, and none of them validates anything.
        /// </summary>
        public string fenladex_personal_information_invalid_dot
        {
            get { return GetTranslation("fenladex_personal_information_invalid_dot"); }
        }

        public string fenladex_personal_information_invalid_par1
        {
            get { return GetTranslation("fenladex_personal_information_invalid_par1"); }
        }

        public string fenladex_personal_information_invalid_question
        {
            get { return GetTranslation("fenladex_personal_information_invalid_question"); }
        }

        public string fenladex_phone_number_invalid_dot
        {
            get { return GetTranslation("fenladex_phone_number_invalid_dot"); }
        }

        public string fenladex_phone_number_par1
        {
            get { return GetTranslation("fenladex_phone_number_par1"); }
        }

        public string fenladex_phys_mem_insufficient_message_par1
        {
            get { return GetTranslation("fenladex_phys_mem_insufficient_message_par1"); }
        }

        public string fenladex_phys_mem_insufficient_request
        {
            get { return GetTranslation("fenladex_phys_mem_insufficient_request"); }
        }

        public string fenladex_pis002_user_message_par1
        {
            get { return GetTranslation("fenladex_pis002_user_message_par1"); }
        }

        public string fenladex_placeholder_name_dot
        {
            get { return GetTranslation("fenladex_placeholder_name_dot"); }
        }

        /// <summary>
        /// fenladex_please_acquire_new_license_exec_par2 and
        /// fenladex_please_acquire_new_license_minutes_par2 differ in one segment. Which applies is
        /// the reader's choice, since neither getter takes a count.
        /// </summary>
        public string fenladex_please_acquire_new_license_exec_par2
        {
            get { return GetTranslation("fenladex_please_acquire_new_license_exec_par2"); }
        }

        public string fenladex_please_acquire_new_license_minutes_par2
        {
            get { return GetTranslation("fenladex_please_acquire_new_license_minutes_par2"); }
        }

        /// <summary>
        /// Eleven fenladex_please_enter_ keys follow, grouped by first name, last name and phone
        /// number with try_again, in_full and own variants. None of these getters validates input;
        /// they only return wording.
        /// </summary>
        public string fenladex_please_enter_email_address_try_again
        {
            get { return GetTranslation("fenladex_please_enter_email_address_try_again"); }
        }

        public string fenladex_please_enter_first_name_in_full
        {
            get { return GetTranslation("fenladex_please_enter_first_name_in_full"); }
        }

        public string fenladex_please_enter_first_name_try_again
        {
            get { return GetTranslation("fenladex_please_enter_first_name_try_again"); }
        }

        public string fenladex_please_enter_last_name_in_full
        {
            get { return GetTranslation("fenladex_please_enter_last_name_in_full"); }
        }

        public string fenladex_please_enter_last_name_try_again
        {
            get { return GetTranslation("fenladex_please_enter_last_name_try_again"); }
        }

        public string fenladex_please_enter_own_first_name
        {
            get { return GetTranslation("fenladex_please_enter_own_first_name"); }
        }

        public string fenladex_please_enter_own_last_name
        {
            get { return GetTranslation("fenladex_please_enter_own_last_name"); }
        }

        public string fenladex_please_enter_phone_number_characters
        {
            get { return GetTranslation("fenladex_please_enter_phone_number_characters"); }
        }

        public string fenladex_please_enter_phone_number_in_full
        {
            get { return GetTranslation("fenladex_please_enter_phone_number_in_full"); }
        }

        public string fenladex_please_enter_phone_number_try_again
        {
            get { return GetTranslation("fenladex_please_enter_phone_number_try_again"); }
        }

        public string fenladex_please_enter_reachable_phone_number
        {
            get { return GetTranslation("fenladex_please_enter_reachable_phone_number"); }
        }

        public string fenladex_please_enter_supported_action_such_as
        {
            get { return GetTranslation("fenladex_please_enter_supported_action_such_as"); }
        }

        public string fenladex_please_execute_query_first
        {
            get { return GetTranslation("fenladex_please_execute_query_first"); }
        }

        public string fenladex_please_provide_command_line_parameter
        {
            get { return GetTranslation("fenladex_please_provide_command_line_parameter"); }
        }

        public string fenladex_please_provide_export_settings
        {
            get { return GetTranslation("fenladex_please_provide_export_settings"); }
        }

        public string fenladex_please_provide_result_set
        {
            get { return GetTranslation("fenladex_please_provide_result_set"); }
        }

        public string fenladex_please_provide_value
        {
            get { return GetTranslation("fenladex_please_provide_value"); }
        }

        public string fenladex_please_restart_program_in_interactive_mode
        {
            get { return GetTranslation("fenladex_please_restart_program_in_interactive_mode"); }
        }

        public string fenladex_please_select_a_connection
        {
            get { return GetTranslation("fenladex_please_select_a_connection"); }
        }

        public string fenladex_please_select_location_executable
        {
            get { return GetTranslation("fenladex_please_select_location_executable"); }
        }

        public string fenladex_please_select_location_sql_file
        {
            get { return GetTranslation("fenladex_please_select_location_sql_file"); }
        }

        public string fenladex_please_specify_connection_name
        {
            get { return GetTranslation("fenladex_please_specify_connection_name"); }
        }

        public string fenladex_please_upgrade_software
        {
            get { return GetTranslation("fenladex_please_upgrade_software"); }
        }

        /// <summary>
        /// fenladex_pls_contact_app_administrator uses pls where most nearby keys spell please. The
        /// getter passes the literal exactly, so only an entry with pls matches.
        /// </summary>
        public string fenladex_pls_contact_app_administrator
        {
            get { return GetTranslation("fenladex_pls_contact_app_administrator"); }
        }

        public string fenladex_preferences_stmt_tip
        {
            get { return GetTranslation("fenladex_preferences_stmt_tip"); }
        }

        /// <summary>
        /// fenladex_press_enter_to_continue returns text only. No key press is awaited here.
        /// </summary>
        public string fenladex_press_enter_to_continue
        {
            get { return GetTranslation("fenladex_press_enter_to_continue"); }
        }

        public string fenladex_processed_local_statement_dot
        {
            get { return GetTranslation("fenladex_processed_local_statement_dot"); }
        }

        public string fenladex_processed_stmts_par2
        {
            get { return GetTranslation("fenladex_processed_stmts_par2"); }
        }

        /// <summary>
        /// fenladex_processing_finished_dot and fenladex_processing_finished_error_enter2exit_dot
        /// are two keys. The digit in enter2exit is an ordinary character of the literal.
        /// </summary>
        public string fenladex_processing_finished_dot
        {
            get { return GetTranslation("fenladex_processing_finished_dot"); }
        }

        public string fenladex_processing_finished_error_enter2exit_dot
        {
            get { return GetTranslation("fenladex_processing_finished_error_enter2exit_dot"); }
        }

        public string fenladex_product_code
        {
            get { return GetTranslation("fenladex_product_code"); }
        }

        public string fenladex_product_configuration_file
        {
            get { return GetTranslation("fenladex_product_configuration_file"); }
        }

        public string fenladex_product_installation_configuration_file
        {
            get { return GetTranslation("fenladex_product_installation_configuration_file"); }
        }

        /// <summary>
        /// fenladex_public_data_license_configured, fenladex_free_license_configured and
        /// fenladex_trial_license_configured are three keys. The getters read no licence
        /// configuration.
        /// </summary>
        public string fenladex_public_data_license_configured
        {
            get { return GetTranslation("fenladex_public_data_license_configured"); }
        }

        /// <summary>
        /// fenladex_purge_images returns text only. No image is removed.
        /// </summary>
        public string fenladex_purge_images
        {
            get { return GetTranslation("fenladex_purge_images"); }
        }

        public string fenladex_pus001_hint
        {
            get { return GetTranslation("fenladex_pus001_hint"); }
        }

        public string fenladex_pus001_user_message_par1
        {
            get { return GetTranslation("fenladex_pus001_user_message_par1"); }
        }

        /// <summary>
        /// fenladex_qt_def_var_first_par1 and fenladex_qt_invalid_local_stmt_par1 use qt, without
        /// the l of the qtl keys that follow. The two groups have different prefixes and never
        /// resolve to each other.
        /// </summary>
        public string fenladex_qt_def_var_first_par1
        {
            get { return GetTranslation("fenladex_qt_def_var_first_par1"); }
        }

        public string fenladex_qt_invalid_local_stmt_par1
        {
            get { return GetTranslation("fenladex_qt_invalid_local_stmt_par1"); }
        }

        public string fenladex_qtl007_user_message_par1
        {
            get { return GetTranslation("fenladex_qtl007_user_message_par1"); }
        }

        public string fenladex_qtl034_user_message_par1
        {
            get { return GetTranslation("fenladex_qtl034_user_message_par1"); }
        }

        public string fenladex_qtl035_user_message_par1
        {
            get { return GetTranslation("fenladex_qtl035_user_message_par1"); }
        }

        public string fenladex_qtl091_hint
        {
            get { return GetTranslation("fenladex_qtl091_hint"); }
        }

        public string fenladex_qtl091_user_message
        {
            get { return GetTranslation("fenladex_qtl091_user_message"); }
        }

        public string fenladex_qtl100_hint
        {
            get { return GetTranslation("fenladex_qtl100_hint"); }
        }

        public string fenladex_qtl100_user_message
        {
            get { return GetTranslation("fenladex_qtl100_user_message"); }
        }

        public string fenladex_qtl104_hint
        {
            get { return GetTranslation("fenladex_qtl104_hint"); }
        }

        public string fenladex_qtl104_user_message_par1
        {
            get { return GetTranslation("fenladex_qtl104_user_message_par1"); }
        }

        public string fenladex_qtl115_hint
        {
            get { return GetTranslation("fenladex_qtl115_hint"); }
        }

        public string fenladex_qtl115_user_message_par2
        {
            get { return GetTranslation("fenladex_qtl115_user_message_par2"); }
        }

        /// <summary>
        /// qtl283 has four keys: expected_par2, hint, quoting and user_message_par2. Showing all
        /// four makes four lookups, one through each property.
        /// </summary>
        public string fenladex_qtl283_expected_par2
        {
            get { return GetTranslation("fenladex_qtl283_expected_par2"); }
        }

        public string fenladex_qtl283_hint
        {
            get { return GetTranslation("fenladex_qtl283_hint"); }
        }

        public string fenladex_qtl283_quoting
        {
            get { return GetTranslation("fenladex_qtl283_quoting"); }
        }

        public string fenladex_qtl283_user_message_par2
        {
            get { return GetTranslation("fenladex_qtl283_user_message_par2"); }
        }

        public string fenladex_qtl309_check_sql_valid
        {
            get { return GetTranslation("fenladex_qtl309_check_sql_valid"); }
        }

        public string fenladex_query_processor_multi_line_hint
        {
            get { return GetTranslation("fenladex_query_processor_multi_line_hint"); }
        }

        public string fenladex_query_processor_multi_line_msg
        {
            get { return GetTranslation("fenladex_query_processor_multi_line_msg"); }
        }

        /// <summary>
        /// fenladex_querytool_dbms_output_lines_dropped_par2 and
        /// fenladex_querytool_trace_dropped_par1 return wording only. No lines or traces are
        /// counted or dropped here.
        /// </summary>
        public string fenladex_querytool_dbms_output_lines_dropped_par2
        {
            get { return GetTranslation("fenladex_querytool_dbms_output_lines_dropped_par2"); }
        }

        public string fenladex_querytool_trace_dropped_par1
        {
            get { return GetTranslation("fenladex_querytool_trace_dropped_par1"); }
        }

        public string fenladex_question_continue
        {
            get { return GetTranslation("fenladex_question_continue"); }
        }

        public string fenladex_question_show_details
        {
            get { return GetTranslation("fenladex_question_show_details"); }
        }

        public string fenladex_recently_used
        {
            get { return GetTranslation("fenladex_recently_used"); }
        }

        public string fenladex_references
        {
            get { return GetTranslation("fenladex_references"); }
        }

        public string fenladex_related_forums_topics
        {
            get { return GetTranslation("fenladex_related_forums_topics"); }
        }

        public string fenladex_remaining_messages_excluded_dot
        {
            get { return GetTranslation("fenladex_remaining_messages_excluded_dot"); }
        }

        public string fenladex_remark_stmt_tip
        {
            get { return GetTranslation("fenladex_remark_stmt_tip"); }
        }

        public string fenladex_remote_database_name
        {
            get { return GetTranslation("fenladex_remote_database_name"); }
        }

        public string fenladex_repeat_new_export_password
        {
            get { return GetTranslation("fenladex_repeat_new_export_password"); }
        }

        /// <summary>
        /// The two required_to_provide_location keys pair with
        /// fenladex_please_select_location_executable and fenladex_please_select_location_sql_file
        /// by wording only. Each of the four is a separate lookup.
        /// </summary>
        public string fenladex_required_to_provide_location_of_executable_batch_script
        {
            get { return GetTranslation("fenladex_required_to_provide_location_of_executable_batch_script"); }
        }

        public string fenladex_required_to_provide_location_of_sql_file_batch_script
        {
            get { return GetTranslation("fenladex_required_to_provide_location_of_sql_file_batch_script"); }
        }

        public string fenladex_requires_license
        {
            get { return GetTranslation("fenladex_requires_license"); }
        }

        public string fenladex_result_set_to_be_exported_not_provided
        {
            get { return GetTranslation("fenladex_result_set_to_be_exported_not_provided"); }
        }

        public string fenladex_run_discovery_to_add_connections
        {
            get { return GetTranslation("fenladex_run_discovery_to_add_connections"); }
        }

        /// <summary>
        /// fenladex_run_file_script_directory_par1 and fenladex_run_file_working_directory_par1
        /// differ in one word. No directory is read; the caller supplies any path it shows.
        /// </summary>
        public string fenladex_run_file_script_directory_par1
        {
            get { return GetTranslation("fenladex_run_file_script_directory_par1"); }
        }

        public string fenladex_run_file_working_directory_par1
        {
            get { return GetTranslation("fenladex_run_file_working_directory_par1"); }
        }

        public string fenladex_save_agreement_to_file
        {
            get { return GetTranslation("fenladex_save_agreement_to_file"); }
        }

        public string fenladex_send_feedback_to_draritix
        {
            get { return GetTranslation("fenladex_send_feedback_to_draritix"); }
        }

        /// <summary>
        /// fenladex_session_id returns translated text, not a session identifier.
        /// </summary>
        public string fenladex_session_id
        {
            get { return GetTranslation("fenladex_session_id"); }
        }

        public string fenladex_set_export_password
        {
            get { return GetTranslation("fenladex_set_export_password"); }
        }

        public string fenladex_show_agreement_text
        {
            get { return GetTranslation("fenladex_show_agreement_text"); }
        }

        public string fenladex_show_message_stmt_tip
        {
            get { return GetTranslation("fenladex_show_message_stmt_tip"); }
        }

        /// <summary>
        /// fenladex_site_id_not_allowed_par1 writes site_id, while
        /// fenladex_siteid_use_not_allowed_question_par1 writes siteid. The literals are passed
        /// exactly, so the two spellings reach different entries.
        /// </summary>
        public string fenladex_site_id_not_allowed_par1
        {
            get { return GetTranslation("fenladex_site_id_not_allowed_par1"); }
        }

        public string fenladex_siteid_use_not_allowed_question_par1
        {
            get { return GetTranslation("fenladex_siteid_use_not_allowed_question_par1"); }
        }

        /// <summary>
        /// fenladex_soft_license_has_expired_par1 and fenladex_soft_license_will_expire_par1 are
        /// two keys. The getters hold no date, so the reader chooses between them.
        /// </summary>
        public string fenladex_soft_license_has_expired_par1
        {
            get { return GetTranslation("fenladex_soft_license_has_expired_par1"); }
        }

        public string fenladex_soft_license_will_expire_par1
        {
            get { return GetTranslation("fenladex_soft_license_will_expire_par1"); }
        }

        public string fenladex_source_file
        {
            get { return GetTranslation("fenladex_source_file"); }
        }

        public string fenladex_source_path
        {
            get { return GetTranslation("fenladex_source_path"); }
        }

        public string fenladex_specify_name_sql_file
        {
            get { return GetTranslation("fenladex_specify_name_sql_file"); }
        }

        public string fenladex_sql_script_file
        {
            get { return GetTranslation("fenladex_sql_script_file"); }
        }

        /// <summary>
        /// The four fenladex_stat_cred_ keys return labels. No count is taken by these getters, and
        /// refresht is kept as written in its literal.
        /// </summary>
        public string fenladex_stat_cred_db_cnt
        {
            get { return GetTranslation("fenladex_stat_cred_db_cnt"); }
        }

        public string fenladex_stat_cred_group_cnt
        {
            get { return GetTranslation("fenladex_stat_cred_group_cnt"); }
        }

        public string fenladex_stat_cred_refresht_cnt
        {
            get { return GetTranslation("fenladex_stat_cred_refresht_cnt"); }
        }

        public string fenladex_stat_cred_totp_cnt
        {
            get { return GetTranslation("fenladex_stat_cred_totp_cnt"); }
        }

        public string fenladex_state
        {
            get { return GetTranslation("fenladex_state"); }
        }

        /// <summary>
        /// Despite the stringbuilder stem, fenladex_stringbuilder_active_data_containers and
        /// fenladex_stringbuilder_log_on build no string. Each returns the lookup result as it is.
        /// </summary>
        public string fenladex_stringbuilder_active_data_containers
        {
            get { return GetTranslation("fenladex_stringbuilder_active_data_containers"); }
        }

        public string fenladex_stringbuilder_log_on
        {
            get { return GetTranslation("fenladex_stringbuilder_log_on"); }
        }

        public string fenladex_studio_sig012_msg
        {
            get { return GetTranslation("fenladex_studio_sig012_msg"); }
        }

        public string fenladex_studio_sig013_msg
        {
            get { return GetTranslation("fenladex_studio_sig013_msg"); }
        }

        public string fenladex_successfully_acknowledged_agreement
        {
            get { return GetTranslation("fenladex_successfully_acknowledged_agreement"); }
        }

        /// <summary>
        /// The five fenladex_successfully_loaded_ keys cover free, plain, par1, public data and
        /// trial wordings. The plain and par1 license_key forms are two entries.
        /// </summary>
        public string fenladex_successfully_loaded_free_license_key
        {
            get { return GetTranslation("fenladex_successfully_loaded_free_license_key"); }
        }

        public string fenladex_successfully_loaded_license_key
        {
            get { return GetTranslation("fenladex_successfully_loaded_license_key"); }
        }

        public string fenladex_successfully_loaded_license_key_par1
        {
            get { return GetTranslation("fenladex_successfully_loaded_license_key_par1"); }
        }

        public string fenladex_successfully_loaded_public_data_license_key
        {
            get { return GetTranslation("fenladex_successfully_loaded_public_data_license_key"); }
        }

        public string fenladex_successfully_loaded_trial_license_key
        {
            get { return GetTranslation("fenladex_successfully_loaded_trial_license_key"); }
        }

        public string fenladex_successfully_saved_agreement_text
        {
            get { return GetTranslation("fenladex_successfully_saved_agreement_text"); }
        }

        public string fenladex_system_information
        {
            get { return GetTranslation("fenladex_system_information"); }
        }

        public string fenladex_terminal_server
        {
            get { return GetTranslation("fenladex_terminal_server"); }
        }

        /// <summary>
        /// This key returns text only. No value is decoded or checked here.
        /// </summary>
        public string fenladex_the_base64_encoded_value_encrypted_password_missing
        {
            get { return GetTranslation("fenladex_the_base64_encoded_value_encrypted_password_missing"); }
        }

        /// <summary>
        /// Six fenladex_trial_license_code_ keys follow, beyond the three expiry keys of the
        /// agreement run, with expired_date_par1, has_expired_today and is_perpetual_valid added.
        /// The reader picks one, since no getter takes a date.
        /// </summary>
        public string fenladex_trial_license_code_expired_date_par1
        {
            get { return GetTranslation("fenladex_trial_license_code_expired_date_par1"); }
        }

        public string fenladex_trial_license_code_expires_days_par1
        {
            get { return GetTranslation("fenladex_trial_license_code_expires_days_par1"); }
        }

        public string fenladex_trial_license_code_expires_today
        {
            get { return GetTranslation("fenladex_trial_license_code_expires_today"); }
        }

        public string fenladex_trial_license_code_expires_tomorrow
        {
            get { return GetTranslation("fenladex_trial_license_code_expires_tomorrow"); }
        }

        public string fenladex_trial_license_code_has_expired_today
        {
            get { return GetTranslation("fenladex_trial_license_code_has_expired_today"); }
        }

        public string fenladex_trial_license_code_is_perpetual_valid
        {
            get { return GetTranslation("fenladex_trial_license_code_is_perpetual_valid"); }
        }

        public string fenladex_trial_license_configured
        {
            get { return GetTranslation("fenladex_trial_license_configured"); }
        }

        /// <summary>
        /// Eighteen fenladex_trs_ keys follow. fenladex_trs_switch_file_on,
        /// fenladex_trs_switch_file_off, fenladex_trs_switch_trace_on and
        /// fenladex_trs_switch_trace_off are four keys, and no on or off state is kept here, so the
        /// reader picks which one to show.
        /// </summary>
        public string fenladex_trs_change_folder
        {
            get { return GetTranslation("fenladex_trs_change_folder"); }
        }

        public string fenladex_trs_opt_trace
        {
            get { return GetTranslation("fenladex_trs_opt_trace"); }
        }

        public string fenladex_trs_opt_trace_folder
        {
            get { return GetTranslation("fenladex_trs_opt_trace_folder"); }
        }

        public string fenladex_trs_opt_trace_to_file
        {
            get { return GetTranslation("fenladex_trs_opt_trace_to_file"); }
        }

        public string fenladex_trs_settings
        {
            get { return GetTranslation("fenladex_trs_settings"); }
        }

        public string fenladex_trs_switch_file_off
        {
            get { return GetTranslation("fenladex_trs_switch_file_off"); }
        }

        public string fenladex_trs_switch_file_on
        {
            get { return GetTranslation("fenladex_trs_switch_file_on"); }
        }

        public string fenladex_trs_switch_trace_off
        {
            get { return GetTranslation("fenladex_trs_switch_trace_off"); }
        }

        public string fenladex_trs_switch_trace_on
        {
            get { return GetTranslation("fenladex_trs_switch_trace_on"); }
        }

        public string fenladex_trs_trace_active
        {
            get { return GetTranslation("fenladex_trs_trace_active"); }
        }

        public string fenladex_trs_trace_folder
        {
            get { return GetTranslation("fenladex_trs_trace_folder"); }
        }

        public string fenladex_trs_trace_to_file
        {
            get { return GetTranslation("fenladex_trs_trace_to_file"); }
        }

        /// <summary>
        /// The trs_tsm keys pair a hint with a msg for tsm001, tsm004 and tsm012. The par1 ending
        /// appears on the msg keys of tsm001 and tsm012 only.
        /// </summary>
        public string fenladex_trs_tsm001_hint
        {
            get { return GetTranslation("fenladex_trs_tsm001_hint"); }
        }

        public string fenladex_trs_tsm001_msg_par1
        {
            get { return GetTranslation("fenladex_trs_tsm001_msg_par1"); }
        }

        public string fenladex_trs_tsm004_hint
        {
            get { return GetTranslation("fenladex_trs_tsm004_hint"); }
        }

        public string fenladex_trs_tsm004_msg
        {
            get { return GetTranslation("fenladex_trs_tsm004_msg"); }
        }

        public string fenladex_trs_tsm012_hint
        {
            get { return GetTranslation("fenladex_trs_tsm012_hint"); }
        }

        public string fenladex_trs_tsm012_msg_par1
        {
            get { return GetTranslation("fenladex_trs_tsm012_msg_par1"); }
        }

        public string fenladex_ube054_user_message_par3
        {
            get { return GetTranslation("fenladex_ube054_user_message_par3"); }
        }

        public string fenladex_ube060_user_message_par1
        {
            get { return GetTranslation("fenladex_ube060_user_message_par1"); }
        }

        public string fenladex_ube109_hint_par1
        {
            get { return GetTranslation("fenladex_ube109_hint_par1"); }
        }

        /// <summary>
        /// fenladex_ube346_par1 has no hint or message segment between its number and par1, unlike
        /// its ube neighbours. It is still one literal looked up whole.
        /// </summary>
        public string fenladex_ube346_par1
        {
            get { return GetTranslation("fenladex_ube346_par1"); }
        }

        public string fenladex_ube436_hint_par1
        {
            get { return GetTranslation("fenladex_ube436_hint_par1"); }
        }

        public string fenladex_ube437_hint
        {
            get { return GetTranslation("fenladex_ube437_hint"); }
        }

        public string fenladex_ube438_hint
        {
            get { return GetTranslation("fenladex_ube438_hint"); }
        }

        public string fenladex_ube439_hint
        {
            get { return GetTranslation("fenladex_ube439_hint"); }
        }

        public string fenladex_undefine_stmt_tip
        {
            get { return GetTranslation("fenladex_undefine_stmt_tip"); }
        }

        public string fenladex_unique_keys
        {
            get { return GetTranslation("fenladex_unique_keys"); }
        }

        public string fenladex_unknown
        {
            get { return GetTranslation("fenladex_unknown"); }
        }

        public string fenladex_unknown_application
        {
            get { return GetTranslation("fenladex_unknown_application"); }
        }

        public string fenladex_unknown_cmd_line_par_par1
        {
            get { return GetTranslation("fenladex_unknown_cmd_line_par_par1"); }
        }

        public string fenladex_unknown_export_document_action_par1
        {
            get { return GetTranslation("fenladex_unknown_export_document_action_par1"); }
        }

        public string fenladex_unknown_local_variable_par1
        {
            get { return GetTranslation("fenladex_unknown_local_variable_par1"); }
        }

        public string fenladex_unknown_option_dot_par1
        {
            get { return GetTranslation("fenladex_unknown_option_dot_par1"); }
        }

        /// <summary>
        /// fenladex_unknown_reply_par3, fenladex_unknown_reply_par4 and fenladex_unknown_reply_par5
        /// differ only in their final digit. They are three entries, and the reader chooses one.
        /// </summary>
        public string fenladex_unknown_reply_par3
        {
            get { return GetTranslation("fenladex_unknown_reply_par3"); }
        }

        public string fenladex_unknown_reply_par4
        {
            get { return GetTranslation("fenladex_unknown_reply_par4"); }
        }

        public string fenladex_unknown_reply_par5
        {
            get { return GetTranslation("fenladex_unknown_reply_par5"); }
        }

        public string fenladex_unknown_rows_affected
        {
            get { return GetTranslation("fenladex_unknown_rows_affected"); }
        }

        public string fenladex_unkown_token_type_par1
        {
            get { return GetTranslation("fenladex_unkown_token_type_par1"); }
        }

        /// <summary>
        /// fenladex_uptime returns text only. No time is measured here.
        /// </summary>
        public string fenladex_uptime
        {
            get { return GetTranslation("fenladex_uptime"); }
        }

        public string fenladex_url_root_draritix_website
        {
            get { return GetTranslation("fenladex_url_root_draritix_website"); }
        }

        /// <summary>
        /// This key and its licence-system neighbour return wording. Reading either one selects no
        /// licensing system.
        /// </summary>
        public string fenladex_use_crypto_licensing_system
        {
            get { return GetTranslation("fenladex_use_crypto_licensing_system"); }
        }

        public string fenladex_use_default_value
        {
            get { return GetTranslation("fenladex_use_default_value"); }
        }

        public string fenladex_use_draritix_license_server_system
        {
            get { return GetTranslation("fenladex_use_draritix_license_server_system"); }
        }

        public string fenladex_use_free_license
        {
            get { return GetTranslation("fenladex_use_free_license"); }
        }

        public string fenladex_user_changeable
        {
            get { return GetTranslation("fenladex_user_changeable"); }
        }

        public string fenladex_user_email_address
        {
            get { return GetTranslation("fenladex_user_email_address"); }
        }

        public string fenladex_user_interface_no_logging_log_file
        {
            get { return GetTranslation("fenladex_user_interface_no_logging_log_file"); }
        }

        public string fenladex_user_logon_code_missing
        {
            get { return GetTranslation("fenladex_user_logon_code_missing"); }
        }

        public string fenladex_user_logon_code_not_allowed_par1
        {
            get { return GetTranslation("fenladex_user_logon_code_not_allowed_par1"); }
        }

        public string fenladex_user_phone_number
        {
            get { return GetTranslation("fenladex_user_phone_number"); }
        }

        /// <summary>
        /// Eighteen uty keys follow. uty451 pairs hint_par2 with user_message_par1, so the par
        /// ending can differ between the two keys of one number. uty476 likewise pairs a plain hint
        /// with user_message_par2.
        /// </summary>
        public string fenladex_uty370_user_message_par1
        {
            get { return GetTranslation("fenladex_uty370_user_message_par1"); }
        }

        public string fenladex_uty371_user_message_par5
        {
            get { return GetTranslation("fenladex_uty371_user_message_par5"); }
        }

        public string fenladex_uty424_user_message_par3
        {
            get { return GetTranslation("fenladex_uty424_user_message_par3"); }
        }

        public string fenladex_uty449_hint_par1
        {
            get { return GetTranslation("fenladex_uty449_hint_par1"); }
        }

        public string fenladex_uty449_user_message_par1
        {
            get { return GetTranslation("fenladex_uty449_user_message_par1"); }
        }

        public string fenladex_uty451_hint_par2
        {
            get { return GetTranslation("fenladex_uty451_hint_par2"); }
        }

        public string fenladex_uty451_user_message_par1
        {
            get { return GetTranslation("fenladex_uty451_user_message_par1"); }
        }

        public string fenladex_uty452_hint_par1
        {
            get { return GetTranslation("fenladex_uty452_hint_par1"); }
        }

        public string fenladex_uty452_user_message_par1
        {
            get { return GetTranslation("fenladex_uty452_user_message_par1"); }
        }

        public string fenladex_uty476_hint
        {
            get { return GetTranslation("fenladex_uty476_hint"); }
        }

        public string fenladex_uty476_user_message_par2
        {
            get { return GetTranslation("fenladex_uty476_user_message_par2"); }
        }

        public string fenladex_uty581_hint
        {
            get { return GetTranslation("fenladex_uty581_hint"); }
        }

        public string fenladex_uty581_user_message
        {
            get { return GetTranslation("fenladex_uty581_user_message"); }
        }

        public string fenladex_uty588_user_message
        {
            get { return GetTranslation("fenladex_uty588_user_message"); }
        }

        public string fenladex_uty589_user_message
        {
            get { return GetTranslation("fenladex_uty589_user_message"); }
        }

        public string fenladex_uty648_hint_par2
        {
            get { return GetTranslation("fenladex_uty648_hint_par2"); }
        }

        public string fenladex_uty651_user_message_par1
        {
            get { return GetTranslation("fenladex_uty651_user_message_par1"); }
        }

        public string fenladex_uty725_hint_par2
        {
            get { return GetTranslation("fenladex_uty725_hint_par2"); }
        }

        /// <summary>
        /// fenladex_value_kind and fenladex_value_missing are labels. No value is inspected.
        /// </summary>
        public string fenladex_value_kind
        {
            get { return GetTranslation("fenladex_value_kind"); }
        }

        public string fenladex_value_missing
        {
            get { return GetTranslation("fenladex_value_missing"); }
        }

        public string fenladex_virtual_machine
        {
            get { return GetTranslation("fenladex_virtual_machine"); }
        }

        public string fenladex_wait_stmt_tip
        {
            get { return GetTranslation("fenladex_wait_stmt_tip"); }
        }

        /// <summary>
        /// This key returns wording only. No devices are counted.
        /// </summary>
        public string fenladex_warning_approaching_maximum_number_devices
        {
            get { return GetTranslation("fenladex_warning_approaching_maximum_number_devices"); }
        }

        public string fenladex_yet_no_doc_to_export
        {
            get { return GetTranslation("fenladex_yet_no_doc_to_export"); }
        }

        /// <summary>
        /// fenladex_your_first_name and fenladex_your_last_name close the first alphabetical run.
        /// Any member that sorts after them by key is placed in this run, before the second run
        /// below.
        /// </summary>
        public string fenladex_your_first_name
        {
            get { return GetTranslation("fenladex_your_first_name"); }
        }

        public string fenladex_your_last_name
        {
            get { return GetTranslation("fenladex_your_last_name"); }
        }
    

        /// <summary>
        /// From here the members start a new alphabetical run at activate, separate from the run
        /// that ended at your_last_name. Lookup does not depend on position, so the split affects
        /// only where a reader looks; for example, fenladex_connection sits here and not next to
        /// fenladex_connection_string.
        /// </summary>
        public string fenladex_activate_auto_upgrade_once
        {
            get { return GetTranslation("fenladex_activate_auto_upgrade_once"); }
        }

        /// <summary>
        /// fenladex_activate_auto_upgrade_once and fenladex_activated_auto_upgrade_once differ by
        /// the single letter d. Each getter passes its own literal, so both need entries.
        /// </summary>
        public string fenladex_activated_auto_upgrade_once
        {
            get { return GetTranslation("fenladex_activated_auto_upgrade_once"); }
        }

        /// <summary>
        /// fenladex_allow_auto_upgrade and fenladex_auto_upgrade_once return text. Reading them
        /// neither allows nor starts an upgrade.
        /// </summary>
        public string fenladex_allow_auto_upgrade
        {
            get { return GetTranslation("fenladex_allow_auto_upgrade"); }
        }

        public string fenladex_auto_upgrade_once
        {
            get { return GetTranslation("fenladex_auto_upgrade_once"); }
        }

        /// <summary>
        /// fenladex_backing_database_connection_string and
        /// fenladex_backing_database_data_provider_name return wording. They hold no connection
        /// string or provider name.
        /// </summary>
        public string fenladex_backing_database_connection_string
        {
            get { return GetTranslation("fenladex_backing_database_connection_string"); }
        }

        public string fenladex_backing_database_data_provider_name
        {
            get { return GetTranslation("fenladex_backing_database_data_provider_name"); }
        }

        /// <summary>
        /// fenladex_change_model_version_par1, fenladex_change_registered_data_model_version,
        /// fenladex_data_model_version_installed and fenladex_new_data_model_version overlap in
        /// wording but are four lookups, and none of them reads a version.
        /// </summary>
        public string fenladex_change_model_version_par1
        {
            get { return GetTranslation("fenladex_change_model_version_par1"); }
        }

        public string fenladex_change_registered_data_model_version
        {
            get { return GetTranslation("fenladex_change_registered_data_model_version"); }
        }

        /// <summary>
        /// fenladex_characters_processed and fenladex_rows_processed further on are labels. No
        /// characters or rows are counted in these getters.
        /// </summary>
        public string fenladex_characters_processed
        {
            get { return GetTranslation("fenladex_characters_processed"); }
        }

        public string fenladex_connection
        {
            get { return GetTranslation("fenladex_connection"); }
        }

        /// <summary>
        /// fenladex_cs_authentication_token returns text. It holds no token.
        /// </summary>
        public string fenladex_cs_authentication_token
        {
            get { return GetTranslation("fenladex_cs_authentication_token"); }
        }

        /// <summary>
        /// fenladex_data_cache is separate from the longer data cache key a few members on, from
        /// fenladex_dde_data_cache_cs and from fenladex_data_cache_stmt_tip. Each literal reaches
        /// its own entry.
        /// </summary>
        public string fenladex_data_cache
        {
            get { return GetTranslation("fenladex_data_cache"); }
        }

        public string fenladex_data_cache_replicator_not_active
        {
            get { return GetTranslation("fenladex_data_cache_replicator_not_active"); }
        }

        /// <summary>
        /// This key returns wording only. The getter treats nothing as empty and applies nothing to
        /// all containers.
        /// </summary>
        public string fenladex_data_container_alias_empty_for_all
        {
            get { return GetTranslation("fenladex_data_container_alias_empty_for_all"); }
        }

        /// <summary>
        /// fenladex_data_containers and fenladex_dde_data_containers in the first run differ by the
        /// dde segment, so they are two entries.
        /// </summary>
        public string fenladex_data_containers
        {
            get { return GetTranslation("fenladex_data_containers"); }
        }

        public string fenladex_data_model_version_installed
        {
            get { return GetTranslation("fenladex_data_model_version_installed"); }
        }

        public string fenladex_dimension
        {
            get { return GetTranslation("fenladex_dimension"); }
        }

        public string fenladex_draritix_data_cache
        {
            get { return GetTranslation("fenladex_draritix_data_cache"); }
        }

        /// <summary>
        /// Single-word keys such as fenladex_dropped, fenladex_inactivated, fenladex_obsoleted,
        /// fenladex_prepared, fenladex_ready and fenladex_seeding are scattered by alphabetical
        /// order. No state value here maps to them, so the reader names each property.
        /// </summary>
        public string fenladex_dropped
        {
            get { return GetTranslation("fenladex_dropped"); }
        }

        public string fenladex_event_log_entries
        {
            get { return GetTranslation("fenladex_event_log_entries"); }
        }

        public string fenladex_inactivated
        {
            get { return GetTranslation("fenladex_inactivated"); }
        }

        public string fenladex_include_non_obsolete_tables
        {
            get { return GetTranslation("fenladex_include_non_obsolete_tables"); }
        }

        /// <summary>
        /// fenladex_incoming_messages and fenladex_my_incoming_messages differ only by my. Both are
        /// looked up whole.
        /// </summary>
        public string fenladex_incoming_messages
        {
            get { return GetTranslation("fenladex_incoming_messages"); }
        }

        public string fenladex_initial_replication_available_data
        {
            get { return GetTranslation("fenladex_initial_replication_available_data"); }
        }

        public string fenladex_initializing
        {
            get { return GetTranslation("fenladex_initializing"); }
        }

        public string fenladex_loading
        {
            get { return GetTranslation("fenladex_loading"); }
        }

        /// <summary>
        /// The logical view keys include active, prefix and postfix forms for both the overall and
        /// the partition view, plus fenladex_logical_view, seven keys in all. The getters return
        /// each piece alone and join nothing, so any combining costs one lookup per piece.
        /// </summary>
        public string fenladex_logical_overall_view_active
        {
            get { return GetTranslation("fenladex_logical_overall_view_active"); }
        }

        public string fenladex_logical_overall_view_postfix
        {
            get { return GetTranslation("fenladex_logical_overall_view_postfix"); }
        }

        public string fenladex_logical_overall_view_prefix
        {
            get { return GetTranslation("fenladex_logical_overall_view_prefix"); }
        }

        public string fenladex_logical_partition_view_active
        {
            get { return GetTranslation("fenladex_logical_partition_view_active"); }
        }

        public string fenladex_logical_partition_view_postfix
        {
            get { return GetTranslation("fenladex_logical_partition_view_postfix"); }
        }

        public string fenladex_logical_partition_view_prefix
        {
            get { return GetTranslation("fenladex_logical_partition_view_prefix"); }
        }

        public string fenladex_logical_view
        {
            get { return GetTranslation("fenladex_logical_view"); }
        }

        public string fenladex_memory
        {
            get { return GetTranslation("fenladex_memory"); }
        }

        /// <summary>
        /// fenladex_most_recent_log_entries and fenladex_event_log_entries share their ending but
        /// are two literals. No log is read.
        /// </summary>
        public string fenladex_most_recent_log_entries
        {
            get { return GetTranslation("fenladex_most_recent_log_entries"); }
        }

        public string fenladex_my_incoming_messages
        {
            get { return GetTranslation("fenladex_my_incoming_messages"); }
        }

        public string fenladex_new_data_model_version
        {
            get { return GetTranslation("fenladex_new_data_model_version"); }
        }

        public string fenladex_obsoleted
        {
            get { return GetTranslation("fenladex_obsoleted"); }
        }

        public string fenladex_prepared
        {
            get { return GetTranslation("fenladex_prepared"); }
        }

        public string fenladex_ready
        {
            get { return GetTranslation("fenladex_ready"); }
        }

        public string fenladex_refresh_replicated_data
        {
            get { return GetTranslation("fenladex_refresh_replicated_data"); }
        }

        public string fenladex_rows_processed
        {
            get { return GetTranslation("fenladex_rows_processed"); }
        }

        /// <summary>
        /// The four fenladex_seconds_ keys return labels. No duration is computed or held, and
        /// fenladex_seconds_before_metadata_droppable does not fall back to
        /// fenladex_seconds_before_droppable.
        /// </summary>
        public string fenladex_seconds_before_droppable
        {
            get { return GetTranslation("fenladex_seconds_before_droppable"); }
        }

        public string fenladex_seconds_before_metadata_droppable
        {
            get { return GetTranslation("fenladex_seconds_before_metadata_droppable"); }
        }

        public string fenladex_seconds_before_obsolete
        {
            get { return GetTranslation("fenladex_seconds_before_obsolete"); }
        }

        public string fenladex_seconds_retention_forwarded_incoming_messages
        {
            get { return GetTranslation("fenladex_seconds_retention_forwarded_incoming_messages"); }
        }

        public string fenladex_seeding
        {
            get { return GetTranslation("fenladex_seeding"); }
        }

        /// <summary>
        /// fenladex_table_partition_versions and fenladex_table_partitions share a start and differ
        /// after partition. Each getter passes its full string.
        /// </summary>
        public string fenladex_table_partition_versions
        {
            get { return GetTranslation("fenladex_table_partition_versions"); }
        }

        public string fenladex_table_partitions
        {
            get { return GetTranslation("fenladex_table_partitions"); }
        }

        public string fenladex_time_travel
        {
            get { return GetTranslation("fenladex_time_travel"); }
        }

        /// <summary>
        /// fenladex_trickle_loader and fenladex_trickle_loading differ only in their endings, and
        /// each is its own entry.
        /// </summary>
        public string fenladex_trickle_loader
        {
            get { return GetTranslation("fenladex_trickle_loader"); }
        }

        public string fenladex_trickle_loading
        {
            get { return GetTranslation("fenladex_trickle_loading"); }
        }

        /// <summary>
        /// This is the last member. A new key follows the same pattern: a read-only property whose
        /// getter passes a literal equal to its name. It can be placed anywhere in either run,
        /// because position plays no part in lookup.
        /// </summary>
        public string fenladex_view_creation
        {
            get { return GetTranslation("fenladex_view_creation"); }
        }
    }
}
