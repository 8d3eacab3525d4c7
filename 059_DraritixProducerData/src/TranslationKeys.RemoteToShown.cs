/*
 * Exposes a run of read-only string properties on TranslationKeys, each named after a fenladex_
 * key. Each getter passes one fixed integer literal to EmbeddedStringReader.ReadString and returns
 * whatever string that call yields. No state is held here: there are no fields, so every property
 * read makes a fresh ReadString call, and the properties neither depend on one another nor need
 * any call order. The literals rise strictly from the first property to the last, so no two
 * properties in this list ask for the same value.
 */
using Accessors;
using Draritix.Data;

namespace Draritix.Producer.Data
{
    /// <summary>
    /// Translation keys for object with prefix fenladex.
    /// </summary>
    public partial class TranslationKeys : ITranslationKeys
    {
        /// <summary>
        /// fenladex_remote_connection_name_supertip
        /// </summary>
        public string fenladex_remote_connection_name_supertip
        {
            // Returns the ReadString result for 281434 on every access. The literal is the only
            // thing tying this property to its text, so changing it silently swaps the string
            // returned for this key without any compile error.
            get { return EmbeddedStringReader.ReadString(281434); }
        }

        /// <summary>
        /// fenladex_remove_central_model
        /// </summary>
        public string fenladex_remove_central_model
        {
            // Passes 281521, which is larger than the 281434 above it, keeping the strictly rising
            // order that every getter in this list follows.
            get { return EmbeddedStringReader.ReadString(281521); }
        }

        /// <summary>
        /// fenladex_remove_characters_outside_7bits
        /// </summary>
        public string fenladex_remove_characters_outside_7bits
        {
            // Reads 281586. The 7bits in the property name is part of the key as written and is
            // not interpreted anywhere here.
            get { return EmbeddedStringReader.ReadString(281586); }
        }

        /// <summary>
        /// fenladex_remove_database
        /// </summary>
        public string fenladex_remove_database
        {
            // Reads 281673 in a separate call from the supertip getter just below, even though the
            // two key names share a stem.
            get { return EmbeddedStringReader.ReadString(281673); }
        }

        /// <summary>
        /// fenladex_remove_database_supertip
        /// </summary>
        public string fenladex_remove_database_supertip
        {
            // The supertip counterpart of fenladex_remove_database asks for 281728, so the two
            // strings are fetched independently and neither is built from the other.
            get { return EmbeddedStringReader.ReadString(281728); }
        }

        /// <summary>
        /// fenladex_remove_downloaded_facts
        /// </summary>
        public string fenladex_remove_downloaded_facts
        {
            // Takes no argument from the caller, so this property always requests 281801 and
            // returns whatever ReadString gives for it.
            get { return EmbeddedStringReader.ReadString(281801); }
        }

        /// <summary>
        /// fenladex_remove_downloaded_facts_supertip
        /// </summary>
        public string fenladex_remove_downloaded_facts_supertip
        {
            // Supertip partner of fenladex_remove_downloaded_facts. Its 281872 differs from the
            // 281801 above, so each key has its own literal.
            get { return EmbeddedStringReader.ReadString(281872); }
        }

        /// <summary>
        /// fenladex_remove_local_cache_supertip
        /// </summary>
        public string fenladex_remove_local_cache_supertip
        {
            // This list has only a supertip key for the local cache, and its getter reads 281961.
            get { return EmbeddedStringReader.ReadString(281961); }
        }

        /// <summary>
        /// fenladex_remove_property
        /// </summary>
        public string fenladex_remove_property
        {
            // Reads 282040 on each access. Nothing in this class keeps the result between reads,
            // so repeated use repeats the call.
            get { return EmbeddedStringReader.ReadString(282040); }
        }

        /// <summary>
        /// fenladex_remove_row
        /// </summary>
        public string fenladex_remove_row
        {
            // Reads 282095. This key and its supertip below use different literals and are never
            // combined here.
            get { return EmbeddedStringReader.ReadString(282095); }
        }

        /// <summary>
        /// fenladex_remove_row_supertip
        /// </summary>
        public string fenladex_remove_row_supertip
        {
            // Reads 282140, the next literal after the 282095 used by fenladex_remove_row.
            get { return EmbeddedStringReader.ReadString(282140); }
        }

        /// <summary>
        /// fenladex_removing_boilerplate_text
        /// </summary>
        public string fenladex_removing_boilerplate_text
        {
            // Requests 282203. Its value is a plain integer literal, not computed from the
            // property name or from any other member.
            get { return EmbeddedStringReader.ReadString(282203); }
        }

        /// <summary>
        /// fenladex_repeat_columns_along
        /// </summary>
        public string fenladex_repeat_columns_along
        {
            // Reads 282278. The columns and rows keys that follow are separate properties with
            // separate literals.
            get { return EmbeddedStringReader.ReadString(282278); }
        }

        /// <summary>
        /// fenladex_repeat_rows_along
        /// </summary>
        public string fenladex_repeat_rows_along
        {
            // Reads 282343, which sits between 282278 above and 282402 below.
            get { return EmbeddedStringReader.ReadString(282343); }
        }

        /// <summary>
        /// fenladex_replace
        /// </summary>
        public string fenladex_replace
        {
            // The shortest key in this stretch still follows the same pattern: one ReadString call
            // with 282402.
            get { return EmbeddedStringReader.ReadString(282402); }
        }

        /// <summary>
        /// fenladex_replace_column_expressions
        /// </summary>
        public string fenladex_replace_column_expressions
        {
            // Reads 282441 for the column-expression replace key, independently of
            // fenladex_replace.
            get { return EmbeddedStringReader.ReadString(282441); }
        }

        /// <summary>
        /// fenladex_reporting_date
        /// </summary>
        public string fenladex_reporting_date
        {
            // Reads 282518. The tip variant below has its own literal, 282571, rather than reusing
            // this one.
            get { return EmbeddedStringReader.ReadString(282518); }
        }

        /// <summary>
        /// fenladex_reporting_date_tip
        /// </summary>
        public string fenladex_reporting_date_tip
        {
            // The tip counterpart of fenladex_reporting_date requests 282571.
            get { return EmbeddedStringReader.ReadString(282571); }
        }

        /// <summary>
        /// fenladex_reporting_objects
        /// </summary>
        public string fenladex_reporting_objects
        {
            // Reads 282632 on every access.
            get { return EmbeddedStringReader.ReadString(282632); }
        }

        /// <summary>
        /// fenladex_reports
        /// </summary>
        public string fenladex_reports
        {
            // Reads 282691. A getter like this one has no branches, so it cannot pick a different
            // value at run time.
            get { return EmbeddedStringReader.ReadString(282691); }
        }

        /// <summary>
        /// fenladex_repository_worksheets
        /// </summary>
        public string fenladex_repository_worksheets
        {
            // Reads 282730 for the base repository worksheets key.
            get { return EmbeddedStringReader.ReadString(282730); }
        }

        /// <summary>
        /// fenladex_repository_worksheets_supertip
        /// </summary>
        public string fenladex_repository_worksheets_supertip
        {
            // Supertip partner of the key above, reading 282797.
            get { return EmbeddedStringReader.ReadString(282797); }
        }

        /// <summary>
        /// fenladex_request
        /// </summary>
        public string fenladex_request
        {
            // Reads 282882. The singular and plural forms, here and at fenladex_requests, are
            // distinct properties with distinct literals.
            get { return EmbeddedStringReader.ReadString(282882); }
        }

        /// <summary>
        /// fenladex_requested_index_is_higher_than_expected
        /// </summary>
        public string fenladex_requested_index_is_higher_than_expected
        {
            // Reads 282921. The property name describes a message key; this getter performs no
            // index check itself.
            get { return EmbeddedStringReader.ReadString(282921); }
        }

        /// <summary>
        /// fenladex_requests
        /// </summary>
        public string fenladex_requests
        {
            // Plural form of fenladex_request, reading 283024. It appears after the
            // requested_index key in this list, and its literal still rises in that same order.
            get { return EmbeddedStringReader.ReadString(283024); }
        }

        /// <summary>
        /// fenladex_request_url
        /// </summary>
        public string fenladex_request_url
        {
            // Reads 283065, placed after fenladex_requests here and numbered above it, so the
            // literals follow declaration order rather than any other sorting of names.
            get { return EmbeddedStringReader.ReadString(283065); }
        }

        /// <summary>
        /// fenladex_request_urls
        /// </summary>
        public string fenladex_request_urls
        {
            // Plural of fenladex_request_url, reading 283112.
            get { return EmbeddedStringReader.ReadString(283112); }
        }

        /// <summary>
        /// fenladex_required_field
        /// </summary>
        public string fenladex_required_field
        {
            // Reads 283161.
            get { return EmbeddedStringReader.ReadString(283161); }
        }

        /// <summary>
        /// fenladex_resource
        /// </summary>
        public string fenladex_resource
        {
            // Reads 283214. The resource keys from here on each make their own ReadString call.
            get { return EmbeddedStringReader.ReadString(283214); }
        }

        /// <summary>
        /// fenladex_resource_code
        /// </summary>
        public string fenladex_resource_code
        {
            // Reads 283255 for the singular code key.
            get { return EmbeddedStringReader.ReadString(283255); }
        }

        /// <summary>
        /// fenladex_resource_codes
        /// </summary>
        public string fenladex_resource_codes
        {
            // Plural code key, reading 283306.
            get { return EmbeddedStringReader.ReadString(283306); }
        }

        /// <summary>
        /// fenladex_resource_flag
        /// </summary>
        public string fenladex_resource_flag
        {
            // Reads 283359 for the singular flag key.
            get { return EmbeddedStringReader.ReadString(283359); }
        }

        /// <summary>
        /// fenladex_resource_flags
        /// </summary>
        public string fenladex_resource_flags
        {
            // Plural flag key, reading 283410.
            get { return EmbeddedStringReader.ReadString(283410); }
        }

        /// <summary>
        /// fenladex_resources
        /// </summary>
        public string fenladex_resources
        {
            // Plural of fenladex_resource. It reads 283463 and comes after the code and flag keys
            // in both declaration order and literal value.
            get { return EmbeddedStringReader.ReadString(283463); }
        }

        /// <summary>
        /// fenladex_response_code
        /// </summary>
        public string fenladex_response_code
        {
            // Reads 283506.
            get { return EmbeddedStringReader.ReadString(283506); }
        }

        /// <summary>
        /// fenladex_result
        /// </summary>
        public string fenladex_result
        {
            // Reads 283557 for the singular result key.
            get { return EmbeddedStringReader.ReadString(283557); }
        }

        /// <summary>
        /// fenladex_results
        /// </summary>
        public string fenladex_results
        {
            // Plural of fenladex_result, reading 283594.
            get { return EmbeddedStringReader.ReadString(283594); }
        }

        /// <summary>
        /// fenladex_retrieve
        /// </summary>
        public string fenladex_retrieve
        {
            // Reads 283633.
            get { return EmbeddedStringReader.ReadString(283633); }
        }

        /// <summary>
        /// fenladex_retrieve_settings_from
        /// </summary>
        public string fenladex_retrieve_settings_from
        {
            // Reads 283674. The tip key below uses 283743, so the label and its tip stay separate.
            get { return EmbeddedStringReader.ReadString(283674); }
        }

        /// <summary>
        /// fenladex_retrieve_settings_from_tip
        /// </summary>
        public string fenladex_retrieve_settings_from_tip
        {
            // Tip counterpart of fenladex_retrieve_settings_from, reading 283743.
            get { return EmbeddedStringReader.ReadString(283743); }
        }

        /// <summary>
        /// fenladex_retry_button
        /// </summary>
        public string fenladex_retry_button
        {
            // Reads 283820 for the retry button key.
            get { return EmbeddedStringReader.ReadString(283820); }
        }

        /// <summary>
        /// fenladex_revision
        /// </summary>
        public string fenladex_revision
        {
            // Reads 283869.
            get { return EmbeddedStringReader.ReadString(283869); }
        }

        /// <summary>
        /// fenladex_rfn
        /// </summary>
        public string fenladex_rfn
        {
            // Reads 283910. The rfn name is kept as written and is not expanded anywhere in this
            // class.
            get { return EmbeddedStringReader.ReadString(283910); }
        }

        /// <summary>
        /// fenladex_rfn_all
        /// </summary>
        public string fenladex_rfn_all
        {
            // The _all variant of fenladex_rfn reads 283941 rather than deriving its text from
            // fenladex_rfn.
            get { return EmbeddedStringReader.ReadString(283941); }
        }

        /// <summary>
        /// fenladex_rle
        /// </summary>
        public string fenladex_rle
        {
            // Reads 283980 for the rle key, which is used as written.
            get { return EmbeddedStringReader.ReadString(283980); }
        }

        /// <summary>
        /// fenladex_rle_all
        /// </summary>
        public string fenladex_rle_all
        {
            // The _all variant of fenladex_rle, reading 284011.
            get { return EmbeddedStringReader.ReadString(284011); }
        }

        /// <summary>
        /// fenladex_rle_id
        /// </summary>
        public string fenladex_rle_id
        {
            // Reads 284050 for the rle_id key.
            get { return EmbeddedStringReader.ReadString(284050); }
        }

        /// <summary>
        /// fenladex_rle_ids
        /// </summary>
        public string fenladex_rle_ids
        {
            // Plural of fenladex_rle_id, reading 284087.
            get { return EmbeddedStringReader.ReadString(284087); }
        }

        /// <summary>
        /// fenladex_role
        /// </summary>
        public string fenladex_role
        {
            // Reads 284126. The role keys that follow form the longest run of related properties
            // in this list, and each makes its own call.
            get { return EmbeddedStringReader.ReadString(284126); }
        }

        /// <summary>
        /// fenladex_role_code
        /// </summary>
        public string fenladex_role_code
        {
            // Reads 284159.
            get { return EmbeddedStringReader.ReadString(284159); }
        }

        /// <summary>
        /// fenladex_role_codes
        /// </summary>
        public string fenladex_role_codes
        {
            // Plural of fenladex_role_code, reading 284202.
            get { return EmbeddedStringReader.ReadString(284202); }
        }

        /// <summary>
        /// fenladex_role_description
        /// </summary>
        public string fenladex_role_description
        {
            // Reads 284247.
            get { return EmbeddedStringReader.ReadString(284247); }
        }

        /// <summary>
        /// fenladex_role_details
        /// </summary>
        public string fenladex_role_details
        {
            // Reads 284304.
            get { return EmbeddedStringReader.ReadString(284304); }
        }

        /// <summary>
        /// fenladex_role_function
        /// </summary>
        public string fenladex_role_function
        {
            // Reads 284353 for the role function key.
            get { return EmbeddedStringReader.ReadString(284353); }
        }

        /// <summary>
        /// fenladex_role_function_details
        /// </summary>
        public string fenladex_role_function_details
        {
            // Reads 284404 for the function details key.
            get { return EmbeddedStringReader.ReadString(284404); }
        }

        /// <summary>
        /// fenladex_role_function_list
        /// </summary>
        public string fenladex_role_function_list
        {
            // Reads 284471 for the function list key.
            get { return EmbeddedStringReader.ReadString(284471); }
        }

        /// <summary>
        /// fenladex_role_functions
        /// </summary>
        public string fenladex_role_functions
        {
            // Plural of fenladex_role_function, reading 284532.
            get { return EmbeddedStringReader.ReadString(284532); }
        }

        /// <summary>
        /// fenladex_role_is_invalid
        /// </summary>
        public string fenladex_role_is_invalid
        {
            // Reads 284585. Only the message text is fetched here; no role is validated.
            get { return EmbeddedStringReader.ReadString(284585); }
        }

        /// <summary>
        /// fenladex_role_label
        /// </summary>
        public string fenladex_role_label
        {
            // Reads 284640.
            get { return EmbeddedStringReader.ReadString(284640); }
        }

        /// <summary>
        /// fenladex_role_label_from
        /// </summary>
        public string fenladex_role_label_from
        {
            // Reads 284685. The matching _to key appears further down with 284787.
            get { return EmbeddedStringReader.ReadString(284685); }
        }

        /// <summary>
        /// fenladex_role_labels
        /// </summary>
        public string fenladex_role_labels
        {
            // Plural of fenladex_role_label, reading 284740. It is declared between the _from and
            // _to keys, and its literal lies between theirs.
            get { return EmbeddedStringReader.ReadString(284740); }
        }

        /// <summary>
        /// fenladex_role_label_to
        /// </summary>
        public string fenladex_role_label_to
        {
            // Reads 284787, the counterpart of fenladex_role_label_from.
            get { return EmbeddedStringReader.ReadString(284787); }
        }

        /// <summary>
        /// fenladex_role_list
        /// </summary>
        public string fenladex_role_list
        {
            // Reads 284838.
            get { return EmbeddedStringReader.ReadString(284838); }
        }

        /// <summary>
        /// fenladex_roles
        /// </summary>
        public string fenladex_roles
        {
            // Plural of fenladex_role, reading 284881.
            get { return EmbeddedStringReader.ReadString(284881); }
        }

        /// <summary>
        /// fenladex_role_web_details
        /// </summary>
        public string fenladex_role_web_details
        {
            // Reads 284916 for the web details key.
            get { return EmbeddedStringReader.ReadString(284916); }
        }

        /// <summary>
        /// fenladex_role_web_list
        /// </summary>
        public string fenladex_role_web_list
        {
            // Reads 284973 for the web list key.
            get { return EmbeddedStringReader.ReadString(284973); }
        }

        /// <summary>
        /// fenladex_romanian
        /// </summary>
        public string fenladex_romanian
        {
            // Reads 285024.
            get { return EmbeddedStringReader.ReadString(285024); }
        }

        /// <summary>
        /// fenladex_romansh
        /// </summary>
        public string fenladex_romansh
        {
            // Reads 285065.
            get { return EmbeddedStringReader.ReadString(285065); }
        }

        /// <summary>
        /// fenladex_row
        /// </summary>
        public string fenladex_row
        {
            // Reads 285104 for the singular row key.
            get { return EmbeddedStringReader.ReadString(285104); }
        }

        /// <summary>
        /// fenladex_rows
        /// </summary>
        public string fenladex_rows
        {
            // Plural of fenladex_row, reading 285135.
            get { return EmbeddedStringReader.ReadString(285135); }
        }

        /// <summary>
        /// fenladex_rows_affected
        /// </summary>
        public string fenladex_rows_affected
        {
            // Reads 285168.
            get { return EmbeddedStringReader.ReadString(285168); }
        }

        /// <summary>
        /// fenladex_rundi
        /// </summary>
        public string fenladex_rundi
        {
            // Reads 285219.
            get { return EmbeddedStringReader.ReadString(285219); }
        }

        /// <summary>
        /// fenladex_run_optimizer_button
        /// </summary>
        public string fenladex_run_optimizer_button
        {
            // Reads 285254 for the optimizer button key.
            get { return EmbeddedStringReader.ReadString(285254); }
        }

        /// <summary>
        /// fenladex_russian
        /// </summary>
        public string fenladex_russian
        {
            // Reads 285319.
            get { return EmbeddedStringReader.ReadString(285319); }
        }

        /// <summary>
        /// fenladex_samoan
        /// </summary>
        public string fenladex_samoan
        {
            // Reads 285358.
            get { return EmbeddedStringReader.ReadString(285358); }
        }

        /// <summary>
        /// fenladex_sample
        /// </summary>
        public string fenladex_sample
        {
            // Reads 285395 for the singular sample key.
            get { return EmbeddedStringReader.ReadString(285395); }
        }

        /// <summary>
        /// fenladex_samples
        /// </summary>
        public string fenladex_samples
        {
            // Plural of fenladex_sample, reading 285432.
            get { return EmbeddedStringReader.ReadString(285432); }
        }

        /// <summary>
        /// fenladex_sango
        /// </summary>
        public string fenladex_sango
        {
            // Reads 285471.
            get { return EmbeddedStringReader.ReadString(285471); }
        }

        /// <summary>
        /// fenladex_sanskrit
        /// </summary>
        public string fenladex_sanskrit
        {
            // Reads 285506.
            get { return EmbeddedStringReader.ReadString(285506); }
        }

        /// <summary>
        /// fenladex_sardinian
        /// </summary>
        public string fenladex_sardinian
        {
            // Reads 285547.
            get { return EmbeddedStringReader.ReadString(285547); }
        }

        /// <summary>
        /// fenladex_save
        /// </summary>
        public string fenladex_save
        {
            // Reads 285590. The save keys below, including fenladex_save_button, use their own
            // literals, so related names can return different strings.
            get { return EmbeddedStringReader.ReadString(285590); }
        }

        /// <summary>
        /// fenladex_save_and_continue
        /// </summary>
        public string fenladex_save_and_continue
        {
            // Reads 285623.
            get { return EmbeddedStringReader.ReadString(285623); }
        }

        /// <summary>
        /// fenladex_save_as
        /// </summary>
        public string fenladex_save_as
        {
            // Reads 285682.
            get { return EmbeddedStringReader.ReadString(285682); }
        }

        /// <summary>
        /// fenladex_save_before_close_edit
        /// </summary>
        public string fenladex_save_before_close_edit
        {
            // Reads 285721 for the edit form of the save-before-close key.
            get { return EmbeddedStringReader.ReadString(285721); }
        }

        /// <summary>
        /// fenladex_save_before_close_list
        /// </summary>
        public string fenladex_save_before_close_list
        {
            // Reads 285790 for the list form, separate from the edit form above.
            get { return EmbeddedStringReader.ReadString(285790); }
        }

        /// <summary>
        /// fenladex_save_button
        /// </summary>
        public string fenladex_save_button
        {
            // Reads 285859, a value distinct from the 285590 used by fenladex_save.
            get { return EmbeddedStringReader.ReadString(285859); }
        }

        /// <summary>
        /// fenladex_save_changes
        /// </summary>
        public string fenladex_save_changes
        {
            // Reads 285906.
            get { return EmbeddedStringReader.ReadString(285906); }
        }

        /// <summary>
        /// fenladex_save_documents
        /// </summary>
        public string fenladex_save_documents
        {
            // Reads 285955.
            get { return EmbeddedStringReader.ReadString(285955); }
        }

        /// <summary>
        /// fenladex_saved_to
        /// </summary>
        public string fenladex_saved_to
        {
            // Reads 286008.
            get { return EmbeddedStringReader.ReadString(286008); }
        }

        /// <summary>
        /// fenladex_saved_x_documents
        /// </summary>
        public string fenladex_saved_x_documents
        {
            // Reads 286049. The x in the name is part of the key; this getter inserts no count
            // into the returned string.
            get { return EmbeddedStringReader.ReadString(286049); }
        }

        /// <summary>
        /// fenladex_save_file
        /// </summary>
        public string fenladex_save_file
        {
            // Reads 286108.
            get { return EmbeddedStringReader.ReadString(286108); }
        }

        /// <summary>
        /// fenladex_save_label
        /// </summary>
        public string fenladex_save_label
        {
            // Reads 286151 for the save label key.
            get { return EmbeddedStringReader.ReadString(286151); }
        }

        /// <summary>
        /// fenladex_save_password
        /// </summary>
        public string fenladex_save_password
        {
            // Reads 286196. Only the key's text is returned; no password is handled here.
            get { return EmbeddedStringReader.ReadString(286196); }
        }

        /// <summary>
        /// fenladex_save_repository_error_form
        /// </summary>
        public string fenladex_save_repository_error_form
        {
            // Reads 286247.
            get { return EmbeddedStringReader.ReadString(286247); }
        }

        /// <summary>
        /// fenladex_save_selected_lines
        /// </summary>
        public string fenladex_save_selected_lines
        {
            // Reads 286324.
            get { return EmbeddedStringReader.ReadString(286324); }
        }

        /// <summary>
        /// fenladex_save_supertip
        /// </summary>
        public string fenladex_save_supertip
        {
            // Reads 286387, a supertip for the save keys that is kept separate from
            // fenladex_save's 285590.
            get { return EmbeddedStringReader.ReadString(286387); }
        }

        /// <summary>
        /// fenladex_save_the_workbook_first
        /// </summary>
        public string fenladex_save_the_workbook_first
        {
            // Reads 286438.
            get { return EmbeddedStringReader.ReadString(286438); }
        }

        /// <summary>
        /// fenladex_saving_model_to_disk
        /// </summary>
        public string fenladex_saving_model_to_disk
        {
            // Reads 286509.
            get { return EmbeddedStringReader.ReadString(286509); }
        }

        /// <summary>
        /// fenladex_scale
        /// </summary>
        public string fenladex_scale
        {
            // Reads 286574.
            get { return EmbeddedStringReader.ReadString(286574); }
        }

        /// <summary>
        /// fenladex_schema_name
        /// </summary>
        public string fenladex_schema_name
        {
            // Reads 286609.
            get { return EmbeddedStringReader.ReadString(286609); }
        }

        /// <summary>
        /// fenladex_score
        /// </summary>
        public string fenladex_score
        {
            // Reads 286656.
            get { return EmbeddedStringReader.ReadString(286656); }
        }

        /// <summary>
        /// fenladex_search
        /// </summary>
        public string fenladex_search
        {
            // Reads 286691 for the base search key. Its three supertip variants below each read
            // their own literal.
            get { return EmbeddedStringReader.ReadString(286691); }
        }

        /// <summary>
        /// fenladex_search_advanced_supertip
        /// </summary>
        public string fenladex_search_advanced_supertip
        {
            // Reads 286728 for the advanced search supertip.
            get { return EmbeddedStringReader.ReadString(286728); }
        }

        /// <summary>
        /// fenladex_search_result_for_query
        /// </summary>
        public string fenladex_search_result_for_query
        {
            // Reads 286801. The query named in the key is not inserted by this getter.
            get { return EmbeddedStringReader.ReadString(286801); }
        }

        /// <summary>
        /// fenladex_search_split_supertip
        /// </summary>
        public string fenladex_search_split_supertip
        {
            // Reads 286872 for the split search supertip.
            get { return EmbeddedStringReader.ReadString(286872); }
        }

        /// <summary>
        /// fenladex_search_supertip
        /// </summary>
        public string fenladex_search_supertip
        {
            // Reads 286939 for the plain search supertip.
            get { return EmbeddedStringReader.ReadString(286939); }
        }

        /// <summary>
        /// fenladex_search_type
        /// </summary>
        public string fenladex_search_type
        {
            // Reads 286994.
            get { return EmbeddedStringReader.ReadString(286994); }
        }

        /// <summary>
        /// fenladex_security
        /// </summary>
        public string fenladex_security
        {
            // Reads 287041.
            get { return EmbeddedStringReader.ReadString(287041); }
        }

        /// <summary>
        /// fenladex_see_all_apn_flag
        /// </summary>
        public string fenladex_see_all_apn_flag
        {
            // Reads 287082. The apn name is kept as written.
            get { return EmbeddedStringReader.ReadString(287082); }
        }

        /// <summary>
        /// fenladex_seed
        /// </summary>
        public string fenladex_seed
        {
            // Reads 287139.
            get { return EmbeddedStringReader.ReadString(287139); }
        }

        /// <summary>
        /// fenladex_seed_file_prefix
        /// </summary>
        public string fenladex_seed_file_prefix
        {
            // Reads 287172. The prefix named in the key is returned as a string only; nothing here
            // builds a file name from it.
            get { return EmbeddedStringReader.ReadString(287172); }
        }

        /// <summary>
        /// fenladex_select_all
        /// </summary>
        public string fenladex_select_all
        {
            // Reads 287229.
            get { return EmbeddedStringReader.ReadString(287229); }
        }

        /// <summary>
        /// fenladex_select_clause
        /// </summary>
        public string fenladex_select_clause
        {
            // Reads 287274 for the singular select clause key.
            get { return EmbeddedStringReader.ReadString(287274); }
        }

        /// <summary>
        /// fenladex_select_clauses
        /// </summary>
        public string fenladex_select_clauses
        {
            // Plural of fenladex_select_clause, reading 287325.
            get { return EmbeddedStringReader.ReadString(287325); }
        }

        /// <summary>
        /// fenladex_selected_service_description
        /// </summary>
        public string fenladex_selected_service_description
        {
            // Reads 287378.
            get { return EmbeddedStringReader.ReadString(287378); }
        }

        /// <summary>
        /// fenladex_select_flag
        /// </summary>
        public string fenladex_select_flag
        {
            // Reads 287459.
            get { return EmbeddedStringReader.ReadString(287459); }
        }

        /// <summary>
        /// fenladex_select_multiple_objects_of_same_type
        /// </summary>
        public string fenladex_select_multiple_objects_of_same_type
        {
            // Reads 287506. Like every getter here, it returns text and does no selection check.
            get { return EmbeddedStringReader.ReadString(287506); }
        }

        /// <summary>
        /// fenladex_select_nodes_of_same_type
        /// </summary>
        public string fenladex_select_nodes_of_same_type
        {
            // Reads 287603 for the node-oriented variant, separate from the objects variant above.
            get { return EmbeddedStringReader.ReadString(287603); }
        }

        /// <summary>
        /// fenladex_send_feedback_menu_option
        /// </summary>
        public string fenladex_send_feedback_menu_option
        {
            // Reads 287678.
            get { return EmbeddedStringReader.ReadString(287678); }
        }

        /// <summary>
        /// fenladex_send_to_draritix
        /// </summary>
        public string fenladex_send_to_draritix
        {
            // Reads 287753.
            get { return EmbeddedStringReader.ReadString(287753); }
        }

        /// <summary>
        /// fenladex_seq
        /// </summary>
        public string fenladex_seq
        {
            // Reads 287812 for the singular seq key.
            get { return EmbeddedStringReader.ReadString(287812); }
        }

        /// <summary>
        /// fenladex_seqs
        /// </summary>
        public string fenladex_seqs
        {
            // Plural of fenladex_seq, reading 287843.
            get { return EmbeddedStringReader.ReadString(287843); }
        }

        /// <summary>
        /// fenladex_serbian
        /// </summary>
        public string fenladex_serbian
        {
            // Reads 287876.
            get { return EmbeddedStringReader.ReadString(287876); }
        }

        /// <summary>
        /// fenladex_serial_number
        /// </summary>
        public string fenladex_serial_number
        {
            // Reads 287915. The session_serial_number key further down has its own literal,
            // 288991, so it does not share this string.
            get { return EmbeddedStringReader.ReadString(287915); }
        }

        /// <summary>
        /// fenladex_server
        /// </summary>
        public string fenladex_server
        {
            // Reads 287966.
            get { return EmbeddedStringReader.ReadString(287966); }
        }

        /// <summary>
        /// fenladex_server_logging
        /// </summary>
        public string fenladex_server_logging
        {
            // Reads 288003.
            get { return EmbeddedStringReader.ReadString(288003); }
        }

        /// <summary>
        /// fenladex_server_page
        /// </summary>
        public string fenladex_server_page
        {
            // Reads 288056. The details and list variants below each have their own literal.
            get { return EmbeddedStringReader.ReadString(288056); }
        }

        /// <summary>
        /// fenladex_server_page_details
        /// </summary>
        public string fenladex_server_page_details
        {
            // Reads 288103 for the server page details key.
            get { return EmbeddedStringReader.ReadString(288103); }
        }

        /// <summary>
        /// fenladex_server_page_list
        /// </summary>
        public string fenladex_server_page_list
        {
            // Reads 288166 for the server page list key.
            get { return EmbeddedStringReader.ReadString(288166); }
        }

        /// <summary>
        /// fenladex_server_pages
        /// </summary>
        public string fenladex_server_pages
        {
            // Plural of fenladex_server_page, reading 288223.
            get { return EmbeddedStringReader.ReadString(288223); }
        }

        /// <summary>
        /// fenladex_service_chosen_picklist
        /// </summary>
        public string fenladex_service_chosen_picklist
        {
            // Reads 288272.
            get { return EmbeddedStringReader.ReadString(288272); }
        }

        /// <summary>
        /// fenladex_session_action
        /// </summary>
        public string fenladex_session_action
        {
            // Reads 288343. The session keys that follow each make an independent ReadString call.
            get { return EmbeddedStringReader.ReadString(288343); }
        }

        /// <summary>
        /// fenladex_session_blocked
        /// </summary>
        public string fenladex_session_blocked
        {
            // Reads 288396.
            get { return EmbeddedStringReader.ReadString(288396); }
        }

        /// <summary>
        /// fenladex_session_blocked_serial_number
        /// </summary>
        public string fenladex_session_blocked_serial_number
        {
            // Reads 288451, a separate string from fenladex_session_blocked's 288396.
            get { return EmbeddedStringReader.ReadString(288451); }
        }

        /// <summary>
        /// fenladex_session_created
        /// </summary>
        public string fenladex_session_created
        {
            // Reads 288534.
            get { return EmbeddedStringReader.ReadString(288534); }
        }

        /// <summary>
        /// fenladex_sessionid
        /// </summary>
        public string fenladex_sessionid
        {
            // Reads 288589.
            get { return EmbeddedStringReader.ReadString(288589); }
        }

        /// <summary>
        /// fenladex_sessionids
        /// </summary>
        public string fenladex_sessionids
        {
            // Plural of fenladex_sessionid, reading 288632.
            get { return EmbeddedStringReader.ReadString(288632); }
        }

        /// <summary>
        /// fenladex_session_machine
        /// </summary>
        public string fenladex_session_machine
        {
            // Reads 288677.
            get { return EmbeddedStringReader.ReadString(288677); }
        }

        /// <summary>
        /// fenladex_session_module
        /// </summary>
        public string fenladex_session_module
        {
            // Reads 288732.
            get { return EmbeddedStringReader.ReadString(288732); }
        }

        /// <summary>
        /// fenladex_session_os_user
        /// </summary>
        public string fenladex_session_os_user
        {
            // Reads 288785. It returns only this key's text and reads no user information itself.
            get { return EmbeddedStringReader.ReadString(288785); }
        }

        /// <summary>
        /// fenladex_session_process
        /// </summary>
        public string fenladex_session_process
        {
            // Reads 288840.
            get { return EmbeddedStringReader.ReadString(288840); }
        }

        /// <summary>
        /// fenladex_session_program
        /// </summary>
        public string fenladex_session_program
        {
            // Reads 288895.
            get { return EmbeddedStringReader.ReadString(288895); }
        }

        /// <summary>
        /// fenladex_sessions
        /// </summary>
        public string fenladex_sessions
        {
            // Reads 288950, declared among the session_ keys and numbered in declaration order.
            get { return EmbeddedStringReader.ReadString(288950); }
        }

        /// <summary>
        /// fenladex_session_serial_number
        /// </summary>
        public string fenladex_session_serial_number
        {
            // Reads 288991, distinct from the 287915 behind fenladex_serial_number.
            get { return EmbeddedStringReader.ReadString(288991); }
        }

        /// <summary>
        /// fenladex_session_state
        /// </summary>
        public string fenladex_session_state
        {
            // Reads 289058.
            get { return EmbeddedStringReader.ReadString(289058); }
        }

        /// <summary>
        /// fenladex_session_statistics
        /// </summary>
        public string fenladex_session_statistics
        {
            // Reads 289109.
            get { return EmbeddedStringReader.ReadString(289109); }
        }

        /// <summary>
        /// fenladex_session_temp_usage
        /// </summary>
        public string fenladex_session_temp_usage
        {
            // Reads 289170 for the singular temp usage key.
            get { return EmbeddedStringReader.ReadString(289170); }
        }

        /// <summary>
        /// fenladex_session_temp_usages
        /// </summary>
        public string fenladex_session_temp_usages
        {
            // Plural of the temp usage key, reading 289231.
            get { return EmbeddedStringReader.ReadString(289231); }
        }

        /// <summary>
        /// fenladex_session_trace_list
        /// </summary>
        public string fenladex_session_trace_list
        {
            // Reads 289294.
            get { return EmbeddedStringReader.ReadString(289294); }
        }

        /// <summary>
        /// fenladex_session_updated
        /// </summary>
        public string fenladex_session_updated
        {
            // Reads 289355, separate from the 288534 behind fenladex_session_created.
            get { return EmbeddedStringReader.ReadString(289355); }
        }

        /// <summary>
        /// fenladex_session_user_name
        /// </summary>
        public string fenladex_session_user_name
        {
            // Reads 289410.
            get { return EmbeddedStringReader.ReadString(289410); }
        }

        /// <summary>
        /// fenladex_setting
        /// </summary>
        public string fenladex_setting
        {
            // Reads 289469 for the singular setting key.
            get { return EmbeddedStringReader.ReadString(289469); }
        }

        /// <summary>
        /// fenladex_settings
        /// </summary>
        public string fenladex_settings
        {
            // Plural of fenladex_setting, reading 289508. The details and list variants below each
            // have their own literal.
            get { return EmbeddedStringReader.ReadString(289508); }
        }

        /// <summary>
        /// fenladex_settings_details
        /// </summary>
        public string fenladex_settings_details
        {
            // Reads 289549.
            get { return EmbeddedStringReader.ReadString(289549); }
        }

        /// <summary>
        /// fenladex_settings_list
        /// </summary>
        public string fenladex_settings_list
        {
            // Reads 289606.
            get { return EmbeddedStringReader.ReadString(289606); }
        }

        /// <summary>
        /// fenladex_set_to_default
        /// </summary>
        public string fenladex_set_to_default
        {
            // Reads 289657.
            get { return EmbeddedStringReader.ReadString(289657); }
        }

        /// <summary>
        /// fenladex_setup
        /// </summary>
        public string fenladex_setup
        {
            // Reads 289710.
            get { return EmbeddedStringReader.ReadString(289710); }
        }

        /// <summary>
        /// fenladex_shared_environment
        /// </summary>
        public string fenladex_shared_environment
        {
            // Reads 289745.
            get { return EmbeddedStringReader.ReadString(289745); }
        }

        /// <summary>
        /// fenladex_shona
        /// </summary>
        public string fenladex_shona
        {
            // Reads 289806.
            get { return EmbeddedStringReader.ReadString(289806); }
        }

        /// <summary>
        /// fenladex_show_details
        /// </summary>
        public string fenladex_show_details
        {
            // Reads 289841.
            get { return EmbeddedStringReader.ReadString(289841); }
        }

        /// <summary>
        /// fenladex_show_facts
        /// </summary>
        public string fenladex_show_facts
        {
            // Reads 289890.
            get { return EmbeddedStringReader.ReadString(289890); }
        }

        /// <summary>
        /// fenladex_show_history
        /// </summary>
        public string fenladex_show_history
        {
            // Reads 289935. The flag variant below uses 289984, so the two keys can return
            // different text.
            get { return EmbeddedStringReader.ReadString(289935); }
        }

        /// <summary>
        /// fenladex_show_history_flag
        /// </summary>
        public string fenladex_show_history_flag
        {
            // Reads 289984.
            get { return EmbeddedStringReader.ReadString(289984); }
        }

        /// <summary>
        /// fenladex_show_in_ui
        /// </summary>
        public string fenladex_show_in_ui
        {
            // Reads 290043.
            get { return EmbeddedStringReader.ReadString(290043); }
        }

        /// <summary>
        /// fenladex_shown_to_user_flag
        /// </summary>
        public string fenladex_shown_to_user_flag
        {
            // The last and highest literal in this list, 290088. A property added after it and
            // given a greater number would keep the rising order that the other getters follow.
            get { return EmbeddedStringReader.ReadString(290088); }
        }
    }
}
