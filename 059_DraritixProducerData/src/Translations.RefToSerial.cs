/*
 * Exposes a set of read-only string properties on the partial Translations class, each of which
 * turns a fixed integer into text in two steps. A getter passes its integer literal to
 * EmbeddedStringReader.ReadString, then hands the string that comes back to GetTranslation and
 * returns that result unchanged. None of these properties keeps a field or cache, so every read
 * repeats both calls, and any state lives inside those two methods. The properties do not read one
 * another and can be called in any order.
 */
using Accessors;
using Draritix.Data;

namespace Draritix.Producer.Data
{
    /// <summary>
    /// Translations in C#.
    /// </summary>
    public partial class Translations : TranslationsBase
    {
        /// <summary>
        /// The getter is the whole behavior: there is no setter, so code outside cannot assign this
        /// text and an attempt to do so fails to compile.
        /// </summary>
        public string fenladex_ref_constraints_role_from
        {
            // Evaluation order matters: ReadString runs first and its result becomes
            // GetTranslation's only argument. If ReadString throws, GetTranslation is never
            // reached and the exception goes straight to the caller, because nothing here catches
            // it.
            get { return GetTranslation(EmbeddedStringReader.ReadString(279731)); }
        }

        /// <summary>
        /// Differs from fenladex_ref_constraints_role_from only in its name and its argument
        /// (279806 instead of 279731). Sharing a name prefix gives the two properties no shared
        /// state or fallback.
        /// </summary>
        public string fenladex_ref_constraints_role_to
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(279806)); }
        }

        /// <summary>
        /// Like every getter in this class, this one does no null check, trimming or formatting. A
        /// null or empty string from GetTranslation therefore reaches the caller exactly as
        /// returned.
        /// </summary>
        public string fenladex_ref_constraint_vvr_details
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(279877)); }
        }

        /// <summary>
        /// Changing the literal passed to ReadString is the only way this property's text changes
        /// in this code. The property name plays no part in the lookup.
        /// </summary>
        public string fenladex_ref_constraint_vvr_list
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(279954)); }
        }

        public string fenladex_reference
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(280025)); }
        }

        /// <summary>
        /// The singular and plural forms are separate lookups with separate arguments, 280068 here
        /// and 280137 below. No code here builds one form from the other, so both must be kept in
        /// step by hand.
        /// </summary>
        public string fenladex_referential_constraint
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(280068)); }
        }

        public string fenladex_referential_constraints
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(280137)); }
        }

        /// <summary>
        /// fenladex_ref_key and fenladex_ref_keys follow the same singular/plural split, reading
        /// 280208 and 280247 independently.
        /// </summary>
        public string fenladex_ref_key
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(280208)); }
        }

        public string fenladex_ref_keys
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(280247)); }
        }

        /// <summary>
        /// fenladex_refresh, fenladex_refresh_button and fenladex_refresh_once share a stem but
        /// read 280288, 280327 and 280524. Editing one of these integers affects only that one
        /// property.
        /// </summary>
        public string fenladex_refresh
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(280288)); }
        }

        public string fenladex_refresh_button
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(280327)); }
        }

        /// <summary>
        /// Each read calls both methods again. A caller that reads this property many times in a
        /// loop repeats that work on every pass. Copying the result into a local does the lookup
        /// once, but the local will not see a different result that a later call could return.
        /// </summary>
        public string fenladex_refreshing_model_metadata
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(280380)); }
        }

        public string fenladex_refreshing_system_info
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(280455)); }
        }

        public string fenladex_refresh_once
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(280524)); }
        }

        public string fenladex_ref_table
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(280573)); }
        }

        public string fenladex_ref_tables
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(280616)); }
        }

        /// <summary>
        /// The property name is the public surface callers compile against. Renaming it breaks
        /// those callers, while the argument can change without touching them.
        /// </summary>
        public string fenladex_registering_pending_changes
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(280661)); }
        }

        public string fenladex_register_interactions
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(280740)); }
        }

        public string fenladex_register_transactions
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(280807)); }
        }

        /// <summary>
        /// Follows the unchanged pattern. The argument 280874 lies between its neighbours 280807
        /// and 280945, as the arguments in this class do from one property to the next.
        /// </summary>
        public string fenladex_relatively_large_in_par
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(280874)); }
        }

        /// <summary>
        /// The three fenladex_remark_ properties from here on are unrelated lookups (280945,
        /// 281010, 281093). Reading one does not make the others available or cheaper.
        /// </summary>
        public string fenladex_remark_no_connection
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(280945)); }
        }

        public string fenladex_remark_no_connection_settings
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(281010)); }
        }

        public string fenladex_remark_unknown_connection_type
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(281093)); }
        }

        /// <summary>
        /// fenladex_remember_password and fenladex_remember_password_supertip are two distinct
        /// properties. Neither falls back to the other if its own lookup yields nothing.
        /// </summary>
        public string fenladex_remember_password
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(281178)); }
        }

        public string fenladex_remember_password_supertip
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(281237)); }
        }

        public string fenladex_remember_user
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(281314)); }
        }

        /// <summary>
        /// Only the argument ties this property to its text. A property copied from a neighbour
        /// without changing its literal would send ReadString the same input as that neighbour.
        /// </summary>
        public string fenladex_remote_connection_name
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(281365)); }
        }

        public string fenladex_remote_connection_name_supertip
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(281434)); }
        }

        public string fenladex_remove_central_model
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(281521)); }
        }

        /// <summary>
        /// The name is used as it stands. The getter does nothing with characters of the returned
        /// text; it passes along whatever GetTranslation produces.
        /// </summary>
        public string fenladex_remove_characters_outside_7bits
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(281586)); }
        }

        public string fenladex_remove_database
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(281673)); }
        }

        public string fenladex_remove_database_supertip
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(281728)); }
        }

        /// <summary>
        /// fenladex_remove_downloaded_facts and its _supertip variant read 281801 and 281872.
        /// </summary>
        public string fenladex_remove_downloaded_facts
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(281801)); }
        }

        public string fenladex_remove_downloaded_facts_supertip
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(281872)); }
        }

        /// <summary>
        /// This _supertip property has no plain counterpart among these members. The code puts no
        /// pairing rule in place, so a property can stand alone.
        /// </summary>
        public string fenladex_remove_local_cache_supertip
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(281961)); }
        }

        public string fenladex_remove_property
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(282040)); }
        }

        /// <summary>
        /// fenladex_remove_row and fenladex_remove_row_supertip use 282095 and 282140 and are read
        /// separately.
        /// </summary>
        public string fenladex_remove_row
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(282095)); }
        }

        public string fenladex_remove_row_supertip
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(282140)); }
        }

        public string fenladex_removing_boilerplate_text
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(282203)); }
        }

        public string fenladex_repeat_columns_along
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(282278)); }
        }

        public string fenladex_repeat_rows_along
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(282343)); }
        }

        /// <summary>
        /// A getter that does nothing but call two methods leaves any validation or fallback to
        /// ReadString and GetTranslation. Nothing can be caught or substituted at this level.
        /// </summary>
        public string fenladex_replace
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(282402)); }
        }

        public string fenladex_replace_column_expressions
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(282441)); }
        }

        /// <summary>
        /// fenladex_reporting_date and fenladex_reporting_date_tip are two separate lookups (282518
        /// and 282571).
        /// </summary>
        public string fenladex_reporting_date
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(282518)); }
        }

        public string fenladex_reporting_date_tip
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(282571)); }
        }

        public string fenladex_reporting_objects
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(282632)); }
        }

        public string fenladex_reports
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(282691)); }
        }

        public string fenladex_repository_worksheets
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(282730)); }
        }

        public string fenladex_repository_worksheets_supertip
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(282797)); }
        }

        public string fenladex_request
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(282882)); }
        }

        /// <summary>
        /// The long name does not change the pattern: argument 282921 goes to ReadString and the
        /// result goes through GetTranslation.
        /// </summary>
        public string fenladex_requested_index_is_higher_than_expected
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(282921)); }
        }

        public string fenladex_requests
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(283024)); }
        }

        /// <summary>
        /// The singular and plural request URL properties use 283065 and 283112.
        /// </summary>
        public string fenladex_request_url
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(283065)); }
        }

        public string fenladex_request_urls
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(283112)); }
        }

        public string fenladex_required_field
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(283161)); }
        }

        /// <summary>
        /// The fenladex_resource_ group that follows (resource, code, codes, flag, flags,
        /// resources) uses six separate arguments from 283214 to 283463. Adding a new member to the
        /// group needs its own distinct literal.
        /// </summary>
        public string fenladex_resource
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(283214)); }
        }

        public string fenladex_resource_code
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(283255)); }
        }

        public string fenladex_resource_codes
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(283306)); }
        }

        public string fenladex_resource_flag
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(283359)); }
        }

        public string fenladex_resource_flags
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(283410)); }
        }

        public string fenladex_resources
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(283463)); }
        }

        public string fenladex_response_code
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(283506)); }
        }

        /// <summary>
        /// fenladex_result and fenladex_results read 283557 and 283594. No plural logic links them.
        /// </summary>
        public string fenladex_result
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(283557)); }
        }

        public string fenladex_results
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(283594)); }
        }

        public string fenladex_retrieve
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(283633)); }
        }

        /// <summary>
        /// fenladex_retrieve_settings_from and its _tip variant read 283674 and 283743.
        /// </summary>
        public string fenladex_retrieve_settings_from
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(283674)); }
        }

        public string fenladex_retrieve_settings_from_tip
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(283743)); }
        }

        public string fenladex_retry_button
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(283820)); }
        }

        public string fenladex_revision
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(283869)); }
        }

        /// <summary>
        /// The names fenladex_rfn, fenladex_rfn_all, fenladex_rle and the fenladex_rle_ variants
        /// are used as they stand. Their getters follow the same two-call pattern with their own
        /// arguments.
        /// </summary>
        public string fenladex_rfn
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(283910)); }
        }

        public string fenladex_rfn_all
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(283941)); }
        }

        public string fenladex_rle
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(283980)); }
        }

        public string fenladex_rle_all
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(284011)); }
        }

        public string fenladex_rle_id
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(284050)); }
        }

        public string fenladex_rle_ids
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(284087)); }
        }

        /// <summary>
        /// The fenladex_role properties from here to fenladex_role_web_list all use this getter
        /// shape. Their arguments differ, so each property's text can be changed without the
        /// others.
        /// </summary>
        public string fenladex_role
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(284126)); }
        }

        public string fenladex_role_code
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(284159)); }
        }

        public string fenladex_role_codes
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(284202)); }
        }

        public string fenladex_role_description
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(284247)); }
        }

        public string fenladex_role_details
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(284304)); }
        }

        public string fenladex_role_function
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(284353)); }
        }

        public string fenladex_role_function_details
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(284404)); }
        }

        public string fenladex_role_function_list
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(284471)); }
        }

        public string fenladex_role_functions
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(284532)); }
        }

        /// <summary>
        /// fenladex_role_is_invalid returns a string like its neighbours. Nothing in this class
        /// checks or raises anything about roles.
        /// </summary>
        public string fenladex_role_is_invalid
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(284585)); }
        }

        public string fenladex_role_label
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(284640)); }
        }

        /// <summary>
        /// fenladex_role_label_from and fenladex_role_label_to are declared apart, with
        /// fenladex_role_labels between them. Their order in the file has no effect, since each
        /// getter works alone.
        /// </summary>
        public string fenladex_role_label_from
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(284685)); }
        }

        public string fenladex_role_labels
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(284740)); }
        }

        public string fenladex_role_label_to
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(284787)); }
        }

        public string fenladex_role_list
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(284838)); }
        }

        public string fenladex_roles
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(284881)); }
        }

        public string fenladex_role_web_details
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(284916)); }
        }

        public string fenladex_role_web_list
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(284973)); }
        }

        /// <summary>
        /// The language-named properties such as this one go through the same lookup as any other
        /// entry. Nothing in the code treats them differently.
        /// </summary>
        public string fenladex_romanian
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(285024)); }
        }

        public string fenladex_romansh
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(285065)); }
        }

        public string fenladex_row
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(285104)); }
        }

        public string fenladex_rows
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(285135)); }
        }

        public string fenladex_rows_affected
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(285168)); }
        }

        public string fenladex_rundi
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(285219)); }
        }

        /// <summary>
        /// fenladex_run_optimizer_button is still just a text lookup. Reading it triggers no action
        /// beyond the two method calls.
        /// </summary>
        public string fenladex_run_optimizer_button
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(285254)); }
        }

        public string fenladex_russian
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(285319)); }
        }

        public string fenladex_samoan
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(285358)); }
        }

        public string fenladex_sample
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(285395)); }
        }

        public string fenladex_samples
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(285432)); }
        }

        public string fenladex_sango
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(285471)); }
        }

        public string fenladex_sanskrit
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(285506)); }
        }

        public string fenladex_sardinian
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(285547)); }
        }

        /// <summary>
        /// The fenladex_save properties that follow read separate arguments from 285590 to 286509.
        /// For example, fenladex_save and fenladex_save_button read 285590 and 285859.
        /// </summary>
        public string fenladex_save
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(285590)); }
        }

        public string fenladex_save_and_continue
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(285623)); }
        }

        public string fenladex_save_as
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(285682)); }
        }

        /// <summary>
        /// The _edit and _list variants read 285721 and 285790. Callers pick the one they need,
        /// since nothing here selects between them.
        /// </summary>
        public string fenladex_save_before_close_edit
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(285721)); }
        }

        public string fenladex_save_before_close_list
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(285790)); }
        }

        public string fenladex_save_button
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(285859)); }
        }

        public string fenladex_save_changes
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(285906)); }
        }

        public string fenladex_save_documents
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(285955)); }
        }

        public string fenladex_saved_to
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(286008)); }
        }

        /// <summary>
        /// The getter returns the text as GetTranslation gives it. Any filling-in of values into
        /// that text is left to the caller.
        /// </summary>
        public string fenladex_saved_x_documents
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(286049)); }
        }

        public string fenladex_save_file
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(286108)); }
        }

        public string fenladex_save_label
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(286151)); }
        }

        /// <summary>
        /// The name is used as it stands. The property only returns text and neither stores nor
        /// reads any value it names.
        /// </summary>
        public string fenladex_save_password
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(286196)); }
        }

        public string fenladex_save_repository_error_form
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(286247)); }
        }

        public string fenladex_save_selected_lines
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(286324)); }
        }

        public string fenladex_save_supertip
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(286387)); }
        }

        public string fenladex_save_the_workbook_first
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(286438)); }
        }

        public string fenladex_saving_model_to_disk
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(286509)); }
        }

        public string fenladex_scale
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(286574)); }
        }

        public string fenladex_schema_name
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(286609)); }
        }

        public string fenladex_score
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(286656)); }
        }

        /// <summary>
        /// The fenladex_search properties use distinct arguments from 286691 to 286994. The
        /// _supertip variants are not derived from fenladex_search_supertip.
        /// </summary>
        public string fenladex_search
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(286691)); }
        }

        public string fenladex_search_advanced_supertip
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(286728)); }
        }

        public string fenladex_search_result_for_query
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(286801)); }
        }

        public string fenladex_search_split_supertip
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(286872)); }
        }

        public string fenladex_search_supertip
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(286939)); }
        }

        public string fenladex_search_type
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(286994)); }
        }

        public string fenladex_security
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(287041)); }
        }

        /// <summary>
        /// Same pattern; argument 287082 goes to ReadString first.
        /// </summary>
        public string fenladex_see_all_apn_flag
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(287082)); }
        }

        public string fenladex_seed
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(287139)); }
        }

        public string fenladex_seed_file_prefix
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(287172)); }
        }

        public string fenladex_select_all
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(287229)); }
        }

        /// <summary>
        /// fenladex_select_clause and fenladex_select_clauses read 287274 and 287325.
        /// </summary>
        public string fenladex_select_clause
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(287274)); }
        }

        public string fenladex_select_clauses
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(287325)); }
        }

        public string fenladex_selected_service_description
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(287378)); }
        }

        public string fenladex_select_flag
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(287459)); }
        }

        /// <summary>
        /// Two long-named selection properties follow, using 287506 and 287603. They have no link
        /// to each other beyond their position in the file.
        /// </summary>
        public string fenladex_select_multiple_objects_of_same_type
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(287506)); }
        }

        public string fenladex_select_nodes_of_same_type
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(287603)); }
        }

        public string fenladex_send_feedback_menu_option
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(287678)); }
        }

        public string fenladex_send_to_invantive
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(287753)); }
        }

        /// <summary>
        /// fenladex_seq and fenladex_seqs read 287812 and 287843 as unrelated lookups.
        /// </summary>
        public string fenladex_seq
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(287812)); }
        }

        public string fenladex_seqs
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(287843)); }
        }

        public string fenladex_serbian
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(287876)); }
        }

        /// <summary>
        /// Last property in this part. Across the class the arguments rise in declaration order
        /// from 279731 to 287915 and none repeats. A new property should keep its argument distinct
        /// so that ReadString gets a separate input for it.
        /// </summary>
        public string fenladex_serial_number
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(287915)); }
        }
    }
}
