/*
 * Exposes a fixed set of lookup keys as read-only string properties of Translations, each getter
 * handing one literal key to the inherited GetTranslation and returning its result. No state is
 * held here: there is no field, cache or setter, so every read goes back to GetTranslation and
 * yields whatever that method returns at that moment. Properties can be read in any order and any
 * number of times, because no getter depends on another. Apart from the final block of keys,
 * declarations run alphabetically with underscores ignored, and that order has no effect on
 * lookups.
 */
using Draritix.Data;

namespace Draritix.Producer.Data
{
    public partial class Translations : TranslationsBase {
        /// <summary>
        /// Every property here follows one pattern: the key is a string literal spelled the same as
        /// the property name, not produced by nameof. Renaming the property therefore leaves the
        /// key as it was, and editing the literal alone breaks the match between the two. Keep them
        /// identical when adding or changing an entry. A typo in the literal still compiles and
        /// only shows up at run time, as a lookup of a different key from the one the name
        /// suggests.
        /// </summary>
        public string fenladex_telugu
        {
            // The getter does nothing beyond this call. Whether an absent key gives null, an empty
            // string or an exception is decided inside GetTranslation, and callers of these
            // properties get that behaviour unchanged.
            get { return GetTranslation("fenladex_telugu");}
        }

        public string fenladex_template
        {
            get { return GetTranslation("fenladex_template");}
        }

        public string fenladex_teradata_download_driver_url
        {
            get { return GetTranslation("fenladex_teradata_download_driver_url");}
        }

        public string fenladex_term
        {
            get { return GetTranslation("fenladex_term");}
        }

        public string fenladex_terminal
        {
            get { return GetTranslation("fenladex_terminal");}
        }

        public string fenladex_terms
        {
            get { return GetTranslation("fenladex_terms");}
        }

        /// <summary>
        /// fenladex_test_connection and fenladex_test_connection_supertip are two unrelated lookups
        /// as far as this class goes. Neither getter falls back to the other, so each one is
        /// resolved only by its own key.
        /// </summary>
        public string fenladex_test_connection
        {
            get { return GetTranslation("fenladex_test_connection");}
        }

        public string fenladex_test_connection_supertip
        {
            get { return GetTranslation("fenladex_test_connection_supertip");}
        }

        public string fenladex_test_duration
        {
            get { return GetTranslation("fenladex_test_duration");}
        }

        public string fenladex_test_duration_supertip
        {
            get { return GetTranslation("fenladex_test_duration_supertip");}
        }

        /// <summary>
        /// Singular and plural forms, such as fenladex_text and fenladex_texts, are separate keys
        /// with separate getters. Nothing here picks between them by a count, so that choice is
        /// left to the code that reads them.
        /// </summary>
        public string fenladex_text
        {
            get { return GetTranslation("fenladex_text");}
        }

        public string fenladex_texts
        {
            get { return GetTranslation("fenladex_texts");}
        }

        public string fenladex_thai
        {
            get { return GetTranslation("fenladex_thai");}
        }

        public string fenladex_thanks_for_sending_feedback
        {
            get { return GetTranslation("fenladex_thanks_for_sending_feedback");}
        }

        public string fenladex_there_are_no_connections_defined
        {
            get { return GetTranslation("fenladex_there_are_no_connections_defined");}
        }

        public string fenladex_there_are_no_parameters_to_edit
        {
            get { return GetTranslation("fenladex_there_are_no_parameters_to_edit");}
        }

        public string fenladex_this_session_trace
        {
            get { return GetTranslation("fenladex_this_session_trace");}
        }

        public string fenladex_tibetan
        {
            get { return GetTranslation("fenladex_tibetan");}
        }

        public string fenladex_tigrinya
        {
            get { return GetTranslation("fenladex_tigrinya");}
        }

        public string fenladex_time
        {
            get { return GetTranslation("fenladex_time");}
        }

        public string fenladex_time_created
        {
            get { return GetTranslation("fenladex_time_created");}
        }

        /// <summary>
        /// fenladex_time_cs and fenladex_time_cses show the prefix rule of this ordering: a key
        /// that is a prefix of another comes first, so time_cs precedes time_cses, which in turn
        /// precedes time_first.
        /// </summary>
        public string fenladex_time_cs
        {
            get { return GetTranslation("fenladex_time_cs");}
        }

        public string fenladex_time_cses
        {
            get { return GetTranslation("fenladex_time_cses");}
        }

        public string fenladex_time_first
        {
            get { return GetTranslation("fenladex_time_first");}
        }

        public string fenladex_time_last
        {
            get { return GetTranslation("fenladex_time_last");}
        }

        public string fenladex_time_last_printed
        {
            get { return GetTranslation("fenladex_time_last_printed");}
        }

        public string fenladex_time_last_saved
        {
            get { return GetTranslation("fenladex_time_last_saved");}
        }

        public string fenladex_time_number
        {
            get { return GetTranslation("fenladex_time_number");}
        }

        public string fenladex_times
        {
            get { return GetTranslation("fenladex_times");}
        }

        public string fenladex_tip_ldap_password_producer_web
        {
            get { return GetTranslation("fenladex_tip_ldap_password_producer_web");}
        }

        public string fenladex_title
        {
            get { return GetTranslation("fenladex_title");}
        }

        /// <summary>
        /// fenladex_tln, fenladex_tln_all and fenladex_tlnatr126_documentation show that
        /// underscores are skipped when ordering. Compared as tln, tlnall and tlnatr126, the
        /// shortest comes first, and after the shared tlna the letter l sorts before t, so tln_all
        /// lands ahead of the tlnatr keys.
        /// </summary>
        public string fenladex_tln
        {
            get { return GetTranslation("fenladex_tln");}
        }

        public string fenladex_tln_all
        {
            get { return GetTranslation("fenladex_tln_all");}
        }

        /// <summary>
        /// The tlnatr keys come in pairs that share a number, one ending _documentation and one
        /// ending _user_message. The numbers shown are 126, 222, 224, 245 and 259, each with both
        /// forms, ten properties in all. The pairs are ordered by the number as text, which matches
        /// numeric order here only because every number has three digits.
        /// </summary>
        public string fenladex_tlnatr126_documentation
        {
            get { return GetTranslation("fenladex_tlnatr126_documentation");}
        }

        public string fenladex_tlnatr126_user_message
        {
            get { return GetTranslation("fenladex_tlnatr126_user_message");}
        }

        public string fenladex_tlnatr222_documentation
        {
            get { return GetTranslation("fenladex_tlnatr222_documentation");}
        }

        public string fenladex_tlnatr222_user_message
        {
            get { return GetTranslation("fenladex_tlnatr222_user_message");}
        }

        public string fenladex_tlnatr224_documentation
        {
            get { return GetTranslation("fenladex_tlnatr224_documentation");}
        }

        public string fenladex_tlnatr224_user_message
        {
            get { return GetTranslation("fenladex_tlnatr224_user_message");}
        }

        public string fenladex_tlnatr245_documentation
        {
            get { return GetTranslation("fenladex_tlnatr245_documentation");}
        }

        public string fenladex_tlnatr245_user_message
        {
            get { return GetTranslation("fenladex_tlnatr245_user_message");}
        }

        public string fenladex_tlnatr259_documentation
        {
            get { return GetTranslation("fenladex_tlnatr259_documentation");}
        }

        public string fenladex_tlnatr259_user_message
        {
            get { return GetTranslation("fenladex_tlnatr259_user_message");}
        }

        public string fenladex_to
        {
            get { return GetTranslation("fenladex_to");}
        }

        public string fenladex_to_code
        {
            get { return GetTranslation("fenladex_to_code");}
        }

        public string fenladex_tonga
        {
            get { return GetTranslation("fenladex_tonga");}
        }

        /// <summary>
        /// The too_many_..._for_license keys only return text. No count, limit or license is
        /// checked in this class, and each getter takes no argument.
        /// </summary>
        public string fenladex_too_many_attribute_rules_for_license
        {
            get { return GetTranslation("fenladex_too_many_attribute_rules_for_license");}
        }

        public string fenladex_too_many_modules_for_license
        {
            get { return GetTranslation("fenladex_too_many_modules_for_license");}
        }

        public string fenladex_too_many_owners_for_restricted_logon
        {
            get { return GetTranslation("fenladex_too_many_owners_for_restricted_logon");}
        }

        public string fenladex_too_many_rows_during_read_back
        {
            get { return GetTranslation("fenladex_too_many_rows_during_read_back");}
        }

        public string fenladex_too_many_table_columns_for_license
        {
            get { return GetTranslation("fenladex_too_many_table_columns_for_license");}
        }

        public string fenladex_too_many_tables_for_license
        {
            get { return GetTranslation("fenladex_too_many_tables_for_license");}
        }

        public string fenladex_too_many_views_for_license
        {
            get { return GetTranslation("fenladex_too_many_views_for_license");}
        }

        /// <summary>
        /// fenladex_topic sits ahead of fenladex_top_left_back because, with underscores ignored,
        /// topic and topleftback first differ at their fourth letter, where i sorts before l.
        /// </summary>
        public string fenladex_topic
        {
            get { return GetTranslation("fenladex_topic");}
        }

        public string fenladex_top_left_back
        {
            get { return GetTranslation("fenladex_top_left_back");}
        }

        public string fenladex_top_left_front
        {
            get { return GetTranslation("fenladex_top_left_front");}
        }

        public string fenladex_top_right_back
        {
            get { return GetTranslation("fenladex_top_right_back");}
        }

        public string fenladex_top_right_front
        {
            get { return GetTranslation("fenladex_top_right_front");}
        }

        /// <summary>
        /// fenladex_to_report_error_goto_inv_support follows the four top_ keys by the same rule:
        /// toreport and topleft first differ at their third letter, where p sorts before r.
        /// </summary>
        public string fenladex_to_report_error_goto_inv_support
        {
            get { return GetTranslation("fenladex_to_report_error_goto_inv_support");}
        }

        public string fenladex_total_requests
        {
            get { return GetTranslation("fenladex_total_requests");}
        }

        /// <summary>
        /// fenladex_total_requests, fenladex_total_rows_count, fenladex_totals and
        /// fenladex_total_usage_of_storage are ordered as totalrequests, totalrowscount, totals and
        /// totalusage. A plain ordinal sort would put totals last, because an underscore sorts
        /// below s, so a new key here goes where its name falls once underscores are removed.
        /// </summary>
        public string fenladex_total_rows_count
        {
            get { return GetTranslation("fenladex_total_rows_count");}
        }

        public string fenladex_totals
        {
            get { return GetTranslation("fenladex_totals");}
        }

        public string fenladex_total_usage_of_storage
        {
            get { return GetTranslation("fenladex_total_usage_of_storage");}
        }

        public string fenladex_trace
        {
            get { return GetTranslation("fenladex_trace");}
        }

        public string fenladex_trace_activity
        {
            get { return GetTranslation("fenladex_trace_activity");}
        }

        public string fenladex_trace_file
        {
            get { return GetTranslation("fenladex_trace_file");}
        }

        public string fenladex_trace_supertip
        {
            get { return GetTranslation("fenladex_trace_supertip");}
        }

        /// <summary>
        /// fenladex_transactions sorts before fenladex_transaction_updated because transactions and
        /// transactionupdated first differ at their twelfth letter, where s comes before u.
        /// </summary>
        public string fenladex_transaction
        {
            get { return GetTranslation("fenladex_transaction");}
        }

        public string fenladex_transaction_column
        {
            get { return GetTranslation("fenladex_transaction_column");}
        }

        public string fenladex_transaction_created
        {
            get { return GetTranslation("fenladex_transaction_created");}
        }

        public string fenladex_transaction_details
        {
            get { return GetTranslation("fenladex_transaction_details");}
        }

        public string fenladex_transaction_list
        {
            get { return GetTranslation("fenladex_transaction_list");}
        }

        public string fenladex_transaction_number
        {
            get { return GetTranslation("fenladex_transaction_number");}
        }

        public string fenladex_transaction_numbers
        {
            get { return GetTranslation("fenladex_transaction_numbers");}
        }

        public string fenladex_transactions
        {
            get { return GetTranslation("fenladex_transactions");}
        }

        public string fenladex_transaction_updated
        {
            get { return GetTranslation("fenladex_transaction_updated");}
        }

        public string fenladex_translatable_flag
        {
            get { return GetTranslation("fenladex_translatable_flag");}
        }

        public string fenladex_translatable_flags
        {
            get { return GetTranslation("fenladex_translatable_flags");}
        }

        public string fenladex_translation
        {
            get { return GetTranslation("fenladex_translation");}
        }

        public string fenladex_translation_details
        {
            get { return GetTranslation("fenladex_translation_details");}
        }

        public string fenladex_translation_file_prefix
        {
            get { return GetTranslation("fenladex_translation_file_prefix");}
        }

        public string fenladex_translation_list
        {
            get { return GetTranslation("fenladex_translation_list");}
        }

        /// <summary>
        /// fenladex_translation_part_2 through fenladex_translation_part_4 are three independent
        /// keys. Nothing here joins them to fenladex_translation or to each other, so any combining
        /// of them is done by the code that reads them.
        /// </summary>
        public string fenladex_translation_part_2
        {
            get { return GetTranslation("fenladex_translation_part_2");}
        }

        public string fenladex_translation_part_3
        {
            get { return GetTranslation("fenladex_translation_part_3");}
        }

        public string fenladex_translation_part_4
        {
            get { return GetTranslation("fenladex_translation_part_4");}
        }

        public string fenladex_translations
        {
            get { return GetTranslation("fenladex_translations");}
        }

        public string fenladex_trigger
        {
            get { return GetTranslation("fenladex_trigger");}
        }

        /// <summary>
        /// Language-name keys such as fenladex_telugu, fenladex_thai, fenladex_tibetan,
        /// fenladex_tsonga and fenladex_turkish are mixed in with unrelated keys purely by
        /// spelling. This class has no separate list, grouping or enumeration of them.
        /// </summary>
        public string fenladex_tsonga
        {
            get { return GetTranslation("fenladex_tsonga");}
        }

        public string fenladex_tswana
        {
            get { return GetTranslation("fenladex_tswana");}
        }

        public string fenladex_turkish
        {
            get { return GetTranslation("fenladex_turkish");}
        }

        public string fenladex_turkmen
        {
            get { return GetTranslation("fenladex_turkmen");}
        }

        public string fenladex_twi
        {
            get { return GetTranslation("fenladex_twi");}
        }

        /// <summary>
        /// fenladex_txt, fenladex_txts and fenladex_txt_with_file_pattern repeat the prefix rule:
        /// txt comes first, then txts, then txtwithfilepattern, because s sorts before w.
        /// </summary>
        public string fenladex_txt
        {
            get { return GetTranslation("fenladex_txt");}
        }

        public string fenladex_txts
        {
            get { return GetTranslation("fenladex_txts");}
        }

        public string fenladex_txt_with_file_pattern
        {
            get { return GetTranslation("fenladex_txt_with_file_pattern");}
        }

        public string fenladex_type
        {
            get { return GetTranslation("fenladex_type");}
        }

        public string fenladex_type_code
        {
            get { return GetTranslation("fenladex_type_code");}
        }

        /// <summary>
        /// The fenladex_ug_ run starts here and keeps the same ordering.
        /// fenladex_ug_accessibleactionpush precedes
        /// fenladex_ug_accessible_defaultaction_scrollnext because, with underscores dropped,
        /// accessibleaction and accessibledefault first differ where a sorts before d.
        /// </summary>
        public string fenladex_ug_accessibleactionpush
        {
            get { return GetTranslation("fenladex_ug_accessibleactionpush");}
        }

        public string fenladex_ug_accessible_defaultaction_scrollnext
        {
            get { return GetTranslation("fenladex_ug_accessible_defaultaction_scrollnext");}
        }

        public string fenladex_ug_accessible_defaultaction_scrollprevious
        {
            get { return GetTranslation("fenladex_ug_accessible_defaultaction_scrollprevious");}
        }

        /// <summary>
        /// fenladex_ug_accessibledesc_previewpage comes before
        /// fenladex_ug_accessibledescription_preview because accessibledescp and accessibledescr
        /// differ at p versus r.
        /// </summary>
        public string fenladex_ug_accessibledesc_previewpage
        {
            get { return GetTranslation("fenladex_ug_accessibledesc_previewpage");}
        }

        public string fenladex_ug_accessibledescription_preview
        {
            get { return GetTranslation("fenladex_ug_accessibledescription_preview");}
        }

        public string fenladex_ug_accessibledescription_statusbar
        {
            get { return GetTranslation("fenladex_ug_accessibledescription_statusbar");}
        }

        public string fenladex_ug_accessibledescription_thumbnail
        {
            get { return GetTranslation("fenladex_ug_accessibledescription_thumbnail");}
        }

        public string fenladex_ug_accessiblename_addnewboxarea
        {
            get { return GetTranslation("fenladex_ug_accessiblename_addnewboxarea");}
        }

        public string fenladex_ug_accessiblename_addrow
        {
            get { return GetTranslation("fenladex_ug_accessiblename_addrow");}
        }

        public string fenladex_ug_accessiblename_caption
        {
            get { return GetTranslation("fenladex_ug_accessiblename_caption");}
        }

        public string fenladex_ug_accessiblename_childbands
        {
            get { return GetTranslation("fenladex_ug_accessiblename_childbands");}
        }

        public string fenladex_ug_accessiblename_columnheaders
        {
            get { return GetTranslation("fenladex_ug_accessiblename_columnheaders");}
        }

        public string fenladex_ug_accessiblename_dataarea
        {
            get { return GetTranslation("fenladex_ug_accessiblename_dataarea");}
        }

        public string fenladex_ug_accessiblename_filterrow
        {
            get { return GetTranslation("fenladex_ug_accessiblename_filterrow");}
        }

        public string fenladex_ug_accessiblename_groupbybox
        {
            get { return GetTranslation("fenladex_ug_accessiblename_groupbybox");}
        }

        public string fenladex_ug_accessiblename_preview
        {
            get { return GetTranslation("fenladex_ug_accessiblename_preview");}
        }

        public string fenladex_ug_accessiblename_previewpage
        {
            get { return GetTranslation("fenladex_ug_accessiblename_previewpage");}
        }

        public string fenladex_ug_accessiblename_row
        {
            get { return GetTranslation("fenladex_ug_accessiblename_row");}
        }

        public string fenladex_ug_accessiblename_rowcolregion
        {
            get { return GetTranslation("fenladex_ug_accessiblename_rowcolregion");}
        }

        /// <summary>
        /// fenladex_ug_accessible_name_scrollnext and fenladex_ug_accessible_name_scrollprevious
        /// fall between rowcolregion and statusbar. Read as accessiblenamescroll, they sort among
        /// the accessiblename_ keys, so their extra underscore does not start a new group.
        /// </summary>
        public string fenladex_ug_accessible_name_scrollnext
        {
            get { return GetTranslation("fenladex_ug_accessible_name_scrollnext");}
        }

        public string fenladex_ug_accessible_name_scrollprevious
        {
            get { return GetTranslation("fenladex_ug_accessible_name_scrollprevious");}
        }

        public string fenladex_ug_accessiblename_statusbar
        {
            get { return GetTranslation("fenladex_ug_accessiblename_statusbar");}
        }

        public string fenladex_ug_accessiblename_templateaddrow
        {
            get { return GetTranslation("fenladex_ug_accessiblename_templateaddrow");}
        }

        public string fenladex_ug_accessiblename_thumbnail
        {
            get { return GetTranslation("fenladex_ug_accessiblename_thumbnail");}
        }

        public string fenladex_ug_accessible_name_week
        {
            get { return GetTranslation("fenladex_ug_accessible_name_week");}
        }

        public string fenladex_ug_accessible_name_weekof
        {
            get { return GetTranslation("fenladex_ug_accessible_name_weekof");}
        }

        public string fenladex_ug_actionbuttonuielementaccessibleobject_description
        {
            get { return GetTranslation("fenladex_ug_actionbuttonuielementaccessibleobject_description");}
        }

        public string fenladex_ug_actionbuttonuielementaccessibleobject_displayname
        {
            get { return GetTranslation("fenladex_ug_actionbuttonuielementaccessibleobject_displayname");}
        }

        public string fenladex_ug_activate
        {
            get { return GetTranslation("fenladex_ug_activate");}
        }

        public string fenladex_ug_activitiesdatabindingbase_p_datemembersdeserializationmode
        {
            get { return GetTranslation("fenladex_ug_activitiesdatabindingbase_p_datemembersdeserializationmode");}
        }

        public string fenladex_ug_activityscrollbuttonaccessibleobject_defaultaction
        {
            get { return GetTranslation("fenladex_ug_activityscrollbuttonaccessibleobject_defaultaction");}
        }

        public string fenladex_ug_activityscrollbuttonaccessibleobject_description
        {
            get { return GetTranslation("fenladex_ug_activityscrollbuttonaccessibleobject_description");}
        }

        public string fenladex_ug_activityscrollbuttonaccessibleobject_name
        {
            get { return GetTranslation("fenladex_ug_activityscrollbuttonaccessibleobject_name");}
        }

        public string fenladex_ug_activityscrollbuttonuielement_tooltiptext
        {
            get { return GetTranslation("fenladex_ug_activityscrollbuttonuielement_tooltiptext");}
        }

        /// <summary>
        /// fenladex_ug_add_a_condition sorts before fenladex_ug_additemdescription because
        /// addacondition and additem first differ at their fourth letter, where a sorts before i.
        /// </summary>
        public string fenladex_ug_add
        {
            get { return GetTranslation("fenladex_ug_add");}
        }

        public string fenladex_ug_add_a_condition
        {
            get { return GetTranslation("fenladex_ug_add_a_condition");}
        }

        public string fenladex_ug_additemdescription
        {
            get { return GetTranslation("fenladex_ug_additemdescription");}
        }

        public string fenladex_ug_additemdescriptiondetailed
        {
            get { return GetTranslation("fenladex_ug_additemdescriptiondetailed");}
        }

        public string fenladex_ug_additionalintervalstypeconverter_defaulttext
        {
            get { return GetTranslation("fenladex_ug_additionalintervalstypeconverter_defaulttext");}
        }

        public string fenladex_ug_addnew_area
        {
            get { return GetTranslation("fenladex_ug_addnew_area");}
        }

        public string fenladex_ug_addnewboxdefaultprompt
        {
            get { return GetTranslation("fenladex_ug_addnewboxdefaultprompt");}
        }

        public string fenladex_ug_addrangedescription
        {
            get { return GetTranslation("fenladex_ug_addrangedescription");}
        }

        public string fenladex_ug_addrangedescriptiondetailed
        {
            get { return GetTranslation("fenladex_ug_addrangedescriptiondetailed");}
        }

        public string fenladex_ug_add_row
        {
            get { return GetTranslation("fenladex_ug_add_row");}
        }

        public string fenladex_ug_add_via_ultragrid_designer
        {
            get { return GetTranslation("fenladex_ug_add_via_ultragrid_designer");}
        }

        /// <summary>
        /// fenladex_ug_afghanistan_standard_time and fenladex_ug_alaskan_standard_time are ordinary
        /// keys like the rest. Their getters do no time or zone computation and return text only.
        /// </summary>
        public string fenladex_ug_afghanistan_standard_time
        {
            get { return GetTranslation("fenladex_ug_afghanistan_standard_time");}
        }

        public string fenladex_ug_alaskan_standard_time
        {
            get { return GetTranslation("fenladex_ug_alaskan_standard_time");}
        }

        /// <summary>
        /// fenladex_ug_all precedes the key after it by the prefix rule, and that next key closes
        /// the alphabetical run.
        /// </summary>
        public string fenladex_ug_all
        {
            get { return GetTranslation("fenladex_ug_all");}
        }

        public string fenladex_ug_alldayeventareadayuielementaccessibleobject_displayname
        {
            get { return GetTranslation("fenladex_ug_alldayeventareadayuielementaccessibleobject_displayname");}
        }

        // The texts that the Query Tool's trace and editors and the connection activity read by these names.
        public string fenladex_connection_activity_gui_action
        {
            // Unlike everything above, the keys from here on are not placed in the t-to-ug
            // sequence. They start again at connection and run alphabetically to uid, so someone
            // scanning only the sorted run will not find them there. Their position changes
            // nothing at run time, because each getter resolves its own literal independently.
            get { return GetTranslation("fenladex_connection_activity_gui_action");}
        }

        public string fenladex_data_type
        {
            get { return GetTranslation("fenladex_data_type");}
        }

        /// <summary>
        /// Keys ending par1, such as this one and fenladex_querytool_trace_enable_limit_par1, are
        /// handled exactly like the others. The getter takes no argument, applies no formatting and
        /// returns GetTranslation's result for the literal as written.
        /// </summary>
        public string fenladex_parameter_par1
        {
            get { return GetTranslation("fenladex_parameter_par1");}
        }

        public string fenladex_provider
        {
            get { return GetTranslation("fenladex_provider");}
        }

        public string fenladex_provider_alias
        {
            get { return GetTranslation("fenladex_provider_alias");}
        }

        public string fenladex_quantity
        {
            get { return GetTranslation("fenladex_quantity");}
        }

        public string fenladex_querytool_trace_clear_supertip
        {
            get { return GetTranslation("fenladex_querytool_trace_clear_supertip");}
        }

        /// <summary>
        /// The querytool_trace keys are distinct literals that share a prefix. None is derived from
        /// another at run time, so adding another such key means adding its own property with the
        /// full literal spelled out.
        /// </summary>
        public string fenladex_querytool_trace_cpu_time_ns
        {
            get { return GetTranslation("fenladex_querytool_trace_cpu_time_ns");}
        }

        public string fenladex_querytool_trace_enable_limit_par1
        {
            get { return GetTranslation("fenladex_querytool_trace_enable_limit_par1");}
        }

        public string fenladex_querytool_trace_enable_scope
        {
            get { return GetTranslation("fenladex_querytool_trace_enable_scope");}
        }

        public string fenladex_querytool_trace_enable_supertip
        {
            get { return GetTranslation("fenladex_querytool_trace_enable_supertip");}
        }

        public string fenladex_querytool_trace_heap_allocated_bytes
        {
            get { return GetTranslation("fenladex_querytool_trace_heap_allocated_bytes");}
        }

        public string fenladex_querytool_trace_occurred_utc
        {
            get { return GetTranslation("fenladex_querytool_trace_occurred_utc");}
        }

        public string fenladex_tags
        {
            get { return GetTranslation("fenladex_tags");}
        }

        public string fenladex_thread
        {
            get { return GetTranslation("fenladex_thread");}
        }

        /// <summary>
        /// fenladex_uid closes the final block. Like every getter here, it has no side effects in
        /// this class, so reading it before or after any other property needs no setup beyond
        /// whatever GetTranslation itself requires.
        /// </summary>
        public string fenladex_uid
        {
            get { return GetTranslation("fenladex_uid");}
        }
    }
}
