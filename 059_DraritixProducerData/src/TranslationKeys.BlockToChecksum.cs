/*
 * Supplies a set of read-only String properties on TranslationKeys, the class that implements
 * ITranslationKeys. Each property passes one fixed integer to EmbeddedStringReader.ReadString and
 * returns whatever that call gives back. The class declares no fields and keeps no copy of any
 * result, so every property access makes a fresh ReadString call with the same number. Nothing
 * here depends on call order: properties can be read in any sequence and any number of times. The
 * integer literal is the only thing that tells one entry from another, so a mistyped number
 * silently points a property at whatever ReadString returns for that other number.
 */
using System;
using System.Runtime.CompilerServices;
using System.Data.Common;
using System.Linq.Expressions;
using Draritix.Data;
using Accessors;
namespace Draritix.Producer.Data
{
    /// <summary>
    /// Bevat de vertalingen.
    /// </summary>
    public partial class TranslationKeys : ITranslationKeys
    {

        /// <summary>
        /// The arguments start here at 28676 and rise with every property down to 38864 on
        /// fenladex_checksum_answer, so no number appears twice and each property reads its own
        /// entry. Because the sequence rises strictly, a number that breaks it or repeats a
        /// neighbour stands out when entries are checked.
        /// </summary>
        public String fenladex_block_has_no_fields
        {
            // Only a getter is declared, so callers cannot assign text through this property; the
            // value they see is decided entirely by what ReadString returns for 28676.
            get
            {
                // The result of ReadString is handed back unchanged, with no trimming, null check
                // or fallback in this getter, so whatever the reader returns reaches the caller as
                // is.
                return EmbeddedStringReader.ReadString(28676);
            }
        }

        /// <summary>
        /// fenladex_blocking and its three longer variants each read their own number: 28739,
        /// 28780, 28839 and 28896. The longer names are not built by joining anything onto the
        /// shorter text, so what ReadString returns for 28739 has no bearing on the other three in
        /// this code.
        /// </summary>
        public String fenladex_blocking
        {
            get
            {
                return EmbeddedStringReader.ReadString(28739);
            }
        }

        public String fenladex_blocking_instance
        {
            get
            {
                return EmbeddedStringReader.ReadString(28780);
            }
        }

        public String fenladex_blocking_session
        {
            get
            {
                return EmbeddedStringReader.ReadString(28839);
            }
        }

        public String fenladex_blocking_session_status
        {
            get
            {
                return EmbeddedStringReader.ReadString(28896);
            }
        }

        /// <summary>
        /// fenladex_blocks comes after fenladex_blocking_session_status because the entries are
        /// alphabetical: "blocki" sorts before "blocks", since 'i' comes before 's'.
        /// </summary>
        public String fenladex_blocks
        {
            get
            {
                return EmbeddedStringReader.ReadString(28967);
            }
        }

        /// <summary>
        /// Entries such as fenladex_bokmal, fenladex_bosnian and fenladex_breton are not grouped
        /// together by subject; they are interleaved with every other entry purely by alphabetical
        /// position of the name.
        /// </summary>
        public String fenladex_bokmal
        {
            get
            {
                return EmbeddedStringReader.ReadString(29004);
            }
        }

        public String fenladex_border_sc
        {
            get
            {
                return EmbeddedStringReader.ReadString(29041);
            }
        }

        public String fenladex_border_width
        {
            get
            {
                return EmbeddedStringReader.ReadString(29084);
            }
        }

        /// <summary>
        /// Renaming a property changes the public member that callers compile against, while the
        /// number passed to ReadString, and so the returned text, stays the same. Names are
        /// therefore best left exactly as they are written.
        /// </summary>
        public String fenladex_border_width_and_constrains
        {
            get
            {
                return EmbeddedStringReader.ReadString(29133);
            }
        }

        public String fenladex_bosnian
        {
            get
            {
                return EmbeddedStringReader.ReadString(29212);
            }
        }

        /// <summary>
        /// The four fenladex_bottom_* entries combine left or right with back or front. Each pair
        /// differs only in its last word, yet each entry reads its own number: 29251, 29308, 29367
        /// and 29426 in turn, with "back" sorting ahead of "front" in each pair.
        /// </summary>
        public String fenladex_bottom_left_back
        {
            get
            {
                return EmbeddedStringReader.ReadString(29251);
            }
        }

        public String fenladex_bottom_left_front
        {
            get
            {
                return EmbeddedStringReader.ReadString(29308);
            }
        }

        public String fenladex_bottom_right_back
        {
            get
            {
                return EmbeddedStringReader.ReadString(29367);
            }
        }

        public String fenladex_bottom_right_front
        {
            get
            {
                return EmbeddedStringReader.ReadString(29426);
            }
        }

        public String fenladex_breton
        {
            get
            {
                return EmbeddedStringReader.ReadString(29487);
            }
        }

        public String fenladex_build
        {
            get
            {
                return EmbeddedStringReader.ReadString(29524);
            }
        }

        public String fenladex_build_status_text_with_expiration
        {
            get
            {
                return EmbeddedStringReader.ReadString(29559);
            }
        }

        public String fenladex_bulgarian
        {
            get
            {
                return EmbeddedStringReader.ReadString(29650);
            }
        }

        public String fenladex_burmese
        {
            get
            {
                return EmbeddedStringReader.ReadString(29693);
            }
        }

        /// <summary>
        /// Singular and plural forms are separate properties with separate numbers, here 29732 for
        /// fenladex_business_object and 29787 for fenladex_business_objects. The plural is not
        /// derived from the singular at run time, so each must be kept up on its own.
        /// </summary>
        public String fenladex_business_object
        {
            get
            {
                return EmbeddedStringReader.ReadString(29732);
            }
        }

        public String fenladex_business_objects
        {
            get
            {
                return EmbeddedStringReader.ReadString(29787);
            }
        }

        public String fenladex_business_objects_role_pre_exec
        {
            get
            {
                return EmbeddedStringReader.ReadString(29844);
            }
        }

        public String fenladex_button_to_open_discoverer_supertip
        {
            get
            {
                return EmbeddedStringReader.ReadString(29929);
            }
        }

        /// <summary>
        /// fenladex_by, the shortest name in the file, follows
        /// fenladex_button_to_open_discoverer_supertip because "bu" sorts before "by"; the length
        /// of a name plays no part in the order.
        /// </summary>
        public String fenladex_by
        {
            get
            {
                return EmbeddedStringReader.ReadString(30022);
            }
        }

        public String fenladex_byte_count
        {
            get
            {
                return EmbeddedStringReader.ReadString(30051);
            }
        }

        /// <summary>
        /// fenladex_cache_hits at 30096 opens the names starting with "c", directly after
        /// fenladex_byte_count at 30051. The change of initial letter does not reset the numbering,
        /// which simply keeps rising.
        /// </summary>
        public String fenladex_cache_hits
        {
            get
            {
                return EmbeddedStringReader.ReadString(30096);
            }
        }

        public String fenladex_calculate
        {
            get
            {
                return EmbeddedStringReader.ReadString(30141);
            }
        }

        /// <summary>
        /// The fenladex_caller_* group runs from 30184 to 32609 and holds 22 pairs, 44 properties
        /// in all. Each item is a singular followed by its plural, from fenladex_caller_action and
        /// fenladex_caller_actions through to fenladex_caller_user and fenladex_caller_users.
        /// </summary>
        public String fenladex_caller_action
        {
            get
            {
                return EmbeddedStringReader.ReadString(30184);
            }
        }

        public String fenladex_caller_actions
        {
            get
            {
                return EmbeddedStringReader.ReadString(30235);
            }
        }

        public String fenladex_caller_appl_user
        {
            get
            {
                return EmbeddedStringReader.ReadString(30288);
            }
        }

        public String fenladex_caller_appl_users
        {
            get
            {
                return EmbeddedStringReader.ReadString(30345);
            }
        }

        public String fenladex_caller_audsid
        {
            get
            {
                return EmbeddedStringReader.ReadString(30404);
            }
        }

        public String fenladex_caller_audsids
        {
            get
            {
                return EmbeddedStringReader.ReadString(30455);
            }
        }

        /// <summary>
        /// The client_* entries inside the caller group sort by the word after "client_": charset,
        /// driver, identifier, info, version. That is why fenladex_caller_client_info at 30924
        /// follows fenladex_caller_client_identifiers at 30849, since "ide" sorts before "inf".
        /// </summary>
        public String fenladex_caller_client_charset
        {
            get
            {
                return EmbeddedStringReader.ReadString(30508);
            }
        }

        public String fenladex_caller_client_charsets
        {
            get
            {
                return EmbeddedStringReader.ReadString(30575);
            }
        }

        public String fenladex_caller_client_driver
        {
            get
            {
                return EmbeddedStringReader.ReadString(30644);
            }
        }

        public String fenladex_caller_client_drivers
        {
            get
            {
                return EmbeddedStringReader.ReadString(30709);
            }
        }

        public String fenladex_caller_client_identifier
        {
            get
            {
                return EmbeddedStringReader.ReadString(30776);
            }
        }

        public String fenladex_caller_client_identifiers
        {
            get
            {
                return EmbeddedStringReader.ReadString(30849);
            }
        }

        public String fenladex_caller_client_info
        {
            get
            {
                return EmbeddedStringReader.ReadString(30924);
            }
        }

        public String fenladex_caller_client_infos
        {
            get
            {
                return EmbeddedStringReader.ReadString(30985);
            }
        }

        public String fenladex_caller_client_version
        {
            get
            {
                return EmbeddedStringReader.ReadString(31048);
            }
        }

        public String fenladex_caller_client_versions
        {
            get
            {
                return EmbeddedStringReader.ReadString(31115);
            }
        }

        public String fenladex_caller_context
        {
            get
            {
                return EmbeddedStringReader.ReadString(31184);
            }
        }

        public String fenladex_caller_contexts
        {
            get
            {
                return EmbeddedStringReader.ReadString(31237);
            }
        }

        public String fenladex_caller_database
        {
            get
            {
                return EmbeddedStringReader.ReadString(31292);
            }
        }

        public String fenladex_caller_databases
        {
            get
            {
                return EmbeddedStringReader.ReadString(31347);
            }
        }

        public String fenladex_caller_event
        {
            get
            {
                return EmbeddedStringReader.ReadString(31404);
            }
        }

        public String fenladex_caller_events
        {
            get
            {
                return EmbeddedStringReader.ReadString(31453);
            }
        }

        public String fenladex_caller_language
        {
            get
            {
                return EmbeddedStringReader.ReadString(31504);
            }
        }

        public String fenladex_caller_languages
        {
            get
            {
                return EmbeddedStringReader.ReadString(31559);
            }
        }

        public String fenladex_caller_logon_time
        {
            get
            {
                return EmbeddedStringReader.ReadString(31616);
            }
        }

        public String fenladex_caller_logon_times
        {
            get
            {
                return EmbeddedStringReader.ReadString(31675);
            }
        }

        public String fenladex_caller_machine
        {
            get
            {
                return EmbeddedStringReader.ReadString(31736);
            }
        }

        public String fenladex_caller_machines
        {
            get
            {
                return EmbeddedStringReader.ReadString(31789);
            }
        }

        public String fenladex_caller_module
        {
            get
            {
                return EmbeddedStringReader.ReadString(31844);
            }
        }

        public String fenladex_caller_modules
        {
            get
            {
                return EmbeddedStringReader.ReadString(31895);
            }
        }

        public String fenladex_caller_os_user
        {
            get
            {
                return EmbeddedStringReader.ReadString(31948);
            }
        }

        public String fenladex_caller_os_users
        {
            get
            {
                return EmbeddedStringReader.ReadString(32001);
            }
        }

        public String fenladex_caller_port
        {
            get
            {
                return EmbeddedStringReader.ReadString(32056);
            }
        }

        public String fenladex_caller_ports
        {
            get
            {
                return EmbeddedStringReader.ReadString(32103);
            }
        }

        public String fenladex_caller_process
        {
            get
            {
                return EmbeddedStringReader.ReadString(32152);
            }
        }

        public String fenladex_caller_processes
        {
            get
            {
                return EmbeddedStringReader.ReadString(32205);
            }
        }

        public String fenladex_caller_program
        {
            get
            {
                return EmbeddedStringReader.ReadString(32262);
            }
        }

        public String fenladex_caller_programs
        {
            get
            {
                return EmbeddedStringReader.ReadString(32315);
            }
        }

        public String fenladex_caller_sid
        {
            get
            {
                return EmbeddedStringReader.ReadString(32370);
            }
        }

        public String fenladex_caller_sids
        {
            get
            {
                return EmbeddedStringReader.ReadString(32415);
            }
        }

        public String fenladex_caller_stack
        {
            get
            {
                return EmbeddedStringReader.ReadString(32462);
            }
        }

        public String fenladex_caller_stacks
        {
            get
            {
                return EmbeddedStringReader.ReadString(32511);
            }
        }

        /// <summary>
        /// fenladex_caller_user and fenladex_caller_users close the caller group. The next entry,
        /// fenladex_cancel at 32658, begins the names starting with "can".
        /// </summary>
        public String fenladex_caller_user
        {
            get
            {
                return EmbeddedStringReader.ReadString(32562);
            }
        }

        public String fenladex_caller_users
        {
            get
            {
                return EmbeddedStringReader.ReadString(32609);
            }
        }

        /// <summary>
        /// Both fenladex_cancel and fenladex_cancel_button exist with different numbers. They are
        /// independent texts, so translating one does not change the other.
        /// </summary>
        public String fenladex_cancel
        {
            get
            {
                // ReadString receives the literal 32658 directly, and there is no lookup by the
                // property's name, so this line is the only link between the name and the number.
                return EmbeddedStringReader.ReadString(32658);
            }
        }

        public String fenladex_cancel_button
        {
            get
            {
                return EmbeddedStringReader.ReadString(32695);
            }
        }

        /// <summary>
        /// fenladex_cancel_connect_to_service_supertip comes before fenladex_cancel_supertip
        /// because "connect" sorts ahead of "supertip". Both read their own numbers, 32746 and
        /// 32839, apart from those of fenladex_cancel and fenladex_cancel_button.
        /// </summary>
        public String fenladex_cancel_connect_to_service_supertip
        {
            get
            {
                return EmbeddedStringReader.ReadString(32746);
            }
        }

        public String fenladex_cancel_supertip
        {
            get
            {
                return EmbeddedStringReader.ReadString(32839);
            }
        }

        /// <summary>
        /// The fenladex_cannot_* entries, from 32894 up to 36303, are ordinary getters like the
        /// rest. They do no formatting, so a caller that needs values inserted into the text must
        /// do that on the returned String.
        /// </summary>
        public String fenladex_cannot_add_duplicate_keys
        {
            get
            {
                return EmbeddedStringReader.ReadString(32894);
            }
        }

        public String fenladex_cannot_connect_to_data_source_check_configuration
        {
            get
            {
                return EmbeddedStringReader.ReadString(32969);
            }
        }

        public String fenladex_cannot_delete_pending_change
        {
            get
            {
                return EmbeddedStringReader.ReadString(33092);
            }
        }

        /// <summary>
        /// A longer name that extends a shorter one still gets its own number. Here
        /// fenladex_cannot_delete_pending_change reads 33092 and this entry reads 33173; the update
        /// pair further down does the same with 35992 and 36073.
        /// </summary>
        public String fenladex_cannot_delete_pending_change_due_to_database_change
        {
            get
            {
                return EmbeddedStringReader.ReadString(33173);
            }
        }

        public String fenladex_cannot_determine_block_dimensions_in_expression
        {
            get
            {
                return EmbeddedStringReader.ReadString(33300);
            }
        }

        public String fenladex_cannot_determine_block_in_expression
        {
            get
            {
                return EmbeddedStringReader.ReadString(33419);
            }
        }

        public String fenladex_cannot_edit_restricted_document
        {
            get
            {
                return EmbeddedStringReader.ReadString(33516);
            }
        }

        public String fenladex_cannot_evaluate_formula
        {
            get
            {
                return EmbeddedStringReader.ReadString(33603);
            }
        }

        public String fenladex_cannot_find_all_fields_in_query
        {
            get
            {
                return EmbeddedStringReader.ReadString(33674);
            }
        }

        public String fenladex_cannot_find_block_error_message
        {
            get
            {
                return EmbeddedStringReader.ReadString(33761);
            }
        }

        public String fenladex_cannot_find_block_or_sql_statement_on_foreach
        {
            get
            {
                return EmbeddedStringReader.ReadString(33848);
            }
        }

        public String fenladex_cannot_find_field_in_column_expression_for_block
        {
            get
            {
                return EmbeddedStringReader.ReadString(33963);
            }
        }

        public String fenladex_cannot_find_hook_file
        {
            get
            {
                return EmbeddedStringReader.ReadString(34084);
            }
        }

        public String fenladex_cannot_find_language_for_user_with_name
        {
            get
            {
                return EmbeddedStringReader.ReadString(34151);
            }
        }

        public String fenladex_cannot_find_parameter
        {
            get
            {
                return EmbeddedStringReader.ReadString(34254);
            }
        }

        /// <summary>
        /// fenladex_cannot_find_user_preferences_with_name comes before
        /// fenladex_cannot_find_user_with_name because, after the shared "user", 'p' sorts before
        /// 'w'. Their numbers, 34321 and 34422, follow that order.
        /// </summary>
        public String fenladex_cannot_find_user_preferences_with_name
        {
            get
            {
                return EmbeddedStringReader.ReadString(34321);
            }
        }

        public String fenladex_cannot_find_user_with_name
        {
            get
            {
                return EmbeddedStringReader.ReadString(34422);
            }
        }

        public String fenladex_cannot_load_extension_invalid_reference
        {
            get
            {
                return EmbeddedStringReader.ReadString(34499);
            }
        }

        public String fenladex_cannot_locate_help_file
        {
            get
            {
                return EmbeddedStringReader.ReadString(34602);
            }
        }

        public String fenladex_cannot_move_excel_tables_explanation
        {
            get
            {
                return EmbeddedStringReader.ReadString(34673);
            }
        }

        public String fenladex_cannot_navigate_from_node
        {
            get
            {
                return EmbeddedStringReader.ReadString(34770);
            }
        }

        public String fenladex_cannot_preview_file
        {
            get
            {
                return EmbeddedStringReader.ReadString(34845);
            }
        }

        public String fenladex_cannot_process_part_due_to_error
        {
            get
            {
                return EmbeddedStringReader.ReadString(34908);
            }
        }

        public String fenladex_cannot_protect_workbook_due_to_invalid_repository
        {
            get
            {
                return EmbeddedStringReader.ReadString(34997);
            }
        }

        public String fenladex_cannot_publish_to_same_file_error
        {
            get
            {
                return EmbeddedStringReader.ReadString(35120);
            }
        }

        public String fenladex_cannot_read_model_from_file
        {
            get
            {
                return EmbeddedStringReader.ReadString(35211);
            }
        }

        public String fenladex_cannot_read_settings
        {
            get
            {
                // The getter takes no arguments and catches nothing, so any exception ReadString
                // raises for 35290 passes straight to the code that read the property.
                return EmbeddedStringReader.ReadString(35290);
            }
        }

        public String fenladex_cannot_refresh_fields_for_block
        {
            get
            {
                return EmbeddedStringReader.ReadString(35355);
            }
        }

        /// <summary>
        /// This entry and fenladex_cannot_replace_column_expression_field_invalid_dt below have almost
        /// the same name but read different numbers (35442 and 35572). They are separate texts, and
        /// neither name may be assumed to stand in for the other.
        /// </summary>
        public String fenladex_cannot_replace_column_expression_field_invalid_datat
        {
            get
            {
                return EmbeddedStringReader.ReadString(35442);
            }
        }

        public String fenladex_cannot_replace_column_expression_field_invalid_dt
        {
            get
            {
                return EmbeddedStringReader.ReadString(35572);
            }
        }

        public String fenladex_cannot_save_should_exit
        {
            get
            {
                return EmbeddedStringReader.ReadString(35695);
            }
        }

        public String fenladex_cannot_synchronize_maybe_in_edit_mode
        {
            get
            {
                return EmbeddedStringReader.ReadString(35766);
            }
        }

        public String fenladex_cannot_unprotect_workbook_due_to_invalid_repository
        {
            get
            {
                return EmbeddedStringReader.ReadString(35865);
            }
        }

        public String fenladex_cannot_update_pending_change
        {
            get
            {
                return EmbeddedStringReader.ReadString(35992);
            }
        }

        public String fenladex_cannot_update_pending_change_due_to_database_change
        {
            get
            {
                return EmbeddedStringReader.ReadString(36073);
            }
        }

        public String fenladex_cannot_use_inactive_block_error_message
        {
            get
            {
                return EmbeddedStringReader.ReadString(36200);
            }
        }

        public String fenladex_cannot_write_to_file
        {
            get
            {
                return EmbeddedStringReader.ReadString(36303);
            }
        }

        /// <summary>
        /// fenladex_caret_word, fenladex_cascade and fenladex_catalan run "car", "cas", "cat" in
        /// order. They continue the plain alphabetical sequence after the last fenladex_cannot_*
        /// entry at 36303.
        /// </summary>
        public String fenladex_caret_word
        {
            get
            {
                return EmbeddedStringReader.ReadString(36368);
            }
        }

        public String fenladex_cascade
        {
            get
            {
                return EmbeddedStringReader.ReadString(36413);
            }
        }

        public String fenladex_catalan
        {
            get
            {
                return EmbeddedStringReader.ReadString(36452);
            }
        }

        public String fenladex_category
        {
            get
            {
                return EmbeddedStringReader.ReadString(36491);
            }
        }

        public String fenladex_cause
        {
            get
            {
                return EmbeddedStringReader.ReadString(36532);
            }
        }

        /// <summary>
        /// Entries prefixed with fenladex_c_ and fenladex_c_h_ are sorted here by the letters that follow
        /// the prefix, not by the full name. That is why they sit among the "ca…" and "ch…"
        /// entries.
        /// </summary>
        public String fenladex_c_column_prefix
        {
            get
            {
                return EmbeddedStringReader.ReadString(36567);
            }
        }

        public String fenladex_c_column_type
        {
            get
            {
                return EmbeddedStringReader.ReadString(36622);
            }
        }

        /// <summary>
        /// The fenladex_c_ entries follow the same rule among themselves. fenladex_c_created_by at
        /// 36673 comes before fenladex_c_created_in at 36722 because 'b' comes before 'i', and
        /// fenladex_c_date_created comes before the two fenladex_c_date_intrf_ entries.
        /// </summary>
        public String fenladex_c_created_by
        {
            get
            {
                return EmbeddedStringReader.ReadString(36673);
            }
        }

        public String fenladex_c_created_in
        {
            get
            {
                return EmbeddedStringReader.ReadString(36722);
            }
        }

        public String fenladex_c_date_created
        {
            get
            {
                return EmbeddedStringReader.ReadString(36771);
            }
        }

        public String fenladex_c_date_intrf_created
        {
            get
            {
                return EmbeddedStringReader.ReadString(36824);
            }
        }

        public String fenladex_c_date_intrf_last_updated
        {
            get
            {
                return EmbeddedStringReader.ReadString(36889);
            }
        }

        public String fenladex_c_date_last_updated
        {
            get
            {
                return EmbeddedStringReader.ReadString(36964);
            }
        }

        /// <summary>
        /// From here the order is easiest to follow with underscores ignored: "cde", "cdeall",
        /// "cdeatr227", "cdeid", "cdeids" is alphabetical. That is why
        /// fenladex_cdeatr227_documentation at 37097 sits between fenladex_cde_all at 37058 and
        /// fenladex_cde_id at 37237.
        /// </summary>
        public String fenladex_cde
        {
            get
            {
                return EmbeddedStringReader.ReadString(37027);
            }
        }

        public String fenladex_cde_all
        {
            get
            {
                return EmbeddedStringReader.ReadString(37058);
            }
        }

        /// <summary>
        /// The digits in this name are part of the property name only. The getter does not use
        /// them; it passes 37097.
        /// </summary>
        public String fenladex_cdeatr227_documentation
        {
            get
            {
                return EmbeddedStringReader.ReadString(37097);
            }
        }

        public String fenladex_cdeatr227_user_message
        {
            get
            {
                return EmbeddedStringReader.ReadString(37168);
            }
        }

        public String fenladex_cde_id
        {
            get
            {
                return EmbeddedStringReader.ReadString(37237);
            }
        }

        public String fenladex_cde_ids
        {
            get
            {
                return EmbeddedStringReader.ReadString(37274);
            }
        }

        public String fenladex_central_khmer
        {
            get
            {
                return EmbeddedStringReader.ReadString(37313);
            }
        }

        public String fenladex_central_model
        {
            get
            {
                return EmbeddedStringReader.ReadString(37364);
            }
        }

        public String fenladex_central_model_password_form
        {
            get
            {
                return EmbeddedStringReader.ReadString(37415);
            }
        }

        public String fenladex_central_release
        {
            get
            {
                return EmbeddedStringReader.ReadString(37494);
            }
        }

        /// <summary>
        /// Read with underscores ignored, fenladex_c_h_active_when_filled becomes "chactive", which
        /// falls between "centralrelease" and "chamorro". That places it at 37549, after
        /// fenladex_central_release at 37494 and before fenladex_chamorro at 37618.
        /// </summary>
        public String fenladex_c_h_active_when_filled
        {
            get
            {
                return EmbeddedStringReader.ReadString(37549);
            }
        }

        public String fenladex_chamorro
        {
            get
            {
                return EmbeddedStringReader.ReadString(37618);
            }
        }

        /// <summary>
        /// fenladex_change_all_apn_flag comes before fenladex_changed_by because "changea" sorts
        /// before "changed" once underscores are set aside.
        /// </summary>
        public String fenladex_change_all_apn_flag
        {
            get
            {
                return EmbeddedStringReader.ReadString(37659);
            }
        }

        public String fenladex_changed_by
        {
            get
            {
                return EmbeddedStringReader.ReadString(37722);
            }
        }

        public String fenladex_changed_fields
        {
            get
            {
                return EmbeddedStringReader.ReadString(37767);
            }
        }

        public String fenladex_changed_on
        {
            get
            {
                return EmbeddedStringReader.ReadString(37820);
            }
        }

        /// <summary>
        /// fenladex_changes_allowed_flag and fenladex_changes_saved follow fenladex_changed_on
        /// because "changes" sorts after "changed". The two "changes" entries then order by 'a'
        /// before 's'.
        /// </summary>
        public String fenladex_changes_allowed_flag
        {
            get
            {
                return EmbeddedStringReader.ReadString(37865);
            }
        }

        public String fenladex_changes_saved
        {
            get
            {
                return EmbeddedStringReader.ReadString(37930);
            }
        }

        public String fenladex_character
        {
            get
            {
                return EmbeddedStringReader.ReadString(37981);
            }
        }

        public String fenladex_character_count
        {
            get
            {
                return EmbeddedStringReader.ReadString(38024);
            }
        }

        public String fenladex_character_count_with_spaces
        {
            get
            {
                return EmbeddedStringReader.ReadString(38079);
            }
        }

        /// <summary>
        /// fenladex_c_h_date_ends and fenladex_c_h_date_starts, read as "chdateends" and
        /// "chdatestarts", sort after "charactercountwithspaces" and before "chechen". So they sit
        /// at 38158 and 38209 rather than next to fenladex_c_h_active_when_filled.
        /// </summary>
        public String fenladex_c_h_date_ends
        {
            get
            {
                return EmbeddedStringReader.ReadString(38158);
            }
        }

        public String fenladex_c_h_date_starts
        {
            get
            {
                return EmbeddedStringReader.ReadString(38209);
            }
        }

        public String fenladex_chechen
        {
            get
            {
                return EmbeddedStringReader.ReadString(38264);
            }
        }

        /// <summary>
        /// The check names below form one alphabetical run once underscores are ignored:
        /// "checkacl", "checkbox", "checkcompatibility", "checkdata", "checking", "checklicense",
        /// "checksum". So fenladex_checking_compatibility lands after
        /// fenladex_check_data_valid_error, even though "checking" reads as a separate word.
        /// </summary>
        public String fenladex_check_acl_invalid_value
        {
            get
            {
                return EmbeddedStringReader.ReadString(38303);
            }
        }

        public String fenladex_checkbox_checked
        {
            get
            {
                return EmbeddedStringReader.ReadString(38374);
            }
        }

        public String fenladex_checkbox_unchecked
        {
            get
            {
                return EmbeddedStringReader.ReadString(38431);
            }
        }

        public String fenladex_check_compatibility
        {
            get
            {
                return EmbeddedStringReader.ReadString(38492);
            }
        }

        public String fenladex_check_data_valid_error
        {
            get
            {
                return EmbeddedStringReader.ReadString(38555);
            }
        }

        public String fenladex_checking_compatibility
        {
            get
            {
                return EmbeddedStringReader.ReadString(38624);
            }
        }

        public String fenladex_checking_license
        {
            get
            {
                return EmbeddedStringReader.ReadString(38693);
            }
        }

        public String fenladex_check_license_compliance
        {
            get
            {
                return EmbeddedStringReader.ReadString(38750);
            }
        }

        /// <summary>
        /// fenladex_checksum at 38823 and fenladex_checksum_answer at 38864 are the last two
        /// entries and pass the highest numbers in the file.
        /// </summary>
        public String fenladex_checksum
        {
            get
            {
                return EmbeddedStringReader.ReadString(38823);
            }
        }

        public String fenladex_checksum_answer
        {
            get
            {
                // Reading fenladex_checksum_answer twice calls ReadString(38864) twice. Code that
                // reads many of these properties in a loop can keep the returned strings in local
                // variables to avoid repeating the calls.
                return EmbeddedStringReader.ReadString(38864);
            }
        }
    }
}
