/*
 * Supplies display text as read-only string properties on the Translations class, which derives
 * from TranslationsBase. Each getter fetches one stored string from
 * EmbeddedStringReader.ReadString using a fixed integer offset, passes it to the inherited
 * GetTranslation, and returns that call's result unchanged. The getters set and keep no state of
 * their own, so properties can be read in any order and every read repeats both calls. The offsets
 * are hard-coded, rise in declaration order from 234997 to 244030 and are all distinct, so each
 * property maps to exactly one stored entry. Changing a literal changes which text the property
 * returns.
 */
using Draritix.Data;
using Accessors;

namespace Draritix.Producer.Data
{

    /// <summary>
    /// Contains Draritix Producer client translations.
    /// </summary>
    public partial class Translations : TranslationsBase
    {
        /// <summary>
        /// Start of the run: 234997 is the lowest offset here, and every later getter reads a
        /// larger one. The next property is 35 higher and the one after is 47 higher, so the step
        /// between entries is not fixed and an offset cannot be computed from a property's
        /// position.
        /// </summary>
        public string fenladex_names
        {
            // Only a get accessor exists, as for every property here, so callers can read the text
            // but never assign it; there is no setter or backing field to keep in step.
            get
            {
                // ReadString is evaluated first and its result becomes GetTranslation's argument.
                // Across this class the getters differ only in that integer literal, so the
                // literal alone decides which entry a property yields.
                return GetTranslation(EmbeddedStringReader.ReadString(234997));
            }
        }

        public string fenladex_name_schema
        {
            get
            {
                // No exception handling wraps the two calls: if ReadString or GetTranslation
                // throws, the exception passes straight to whoever read the property.
                return GetTranslation(EmbeddedStringReader.ReadString(235032));
            }
        }

        /// <summary>
        /// fenladex_name_schema reads 235032 and fenladex_name_schemas reads 235079. Singular and
        /// plural are separate entries and nothing here derives one from the other, so editing one
        /// text leaves the other as it was.
        /// </summary>
        public string fenladex_name_schemas
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(235079));
            }
        }

        public string fenladex_name_system
        {
            get
            {
                // The getter checks nothing, so whatever GetTranslation returns, null or empty
                // included, is handed to the caller unchanged.
                return GetTranslation(EmbeddedStringReader.ReadString(235128));
            }
        }

        public string fenladex_name_systems
        {
            get
            {
                // Same singular and plural split as the schema pair, at 235128 and 235175.
                return GetTranslation(EmbeddedStringReader.ReadString(235175));
            }
        }

        public string fenladex_natural_key
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(235224));
            }
        }

        public string fenladex_natural_key_column
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(235271));
            }
        }

        public string fenladex_natural_key_columns
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(235332));
            }
        }

        /// <summary>
        /// fenladex_natural_keys is declared after the two column entries and reads 235395, above
        /// fenladex_natural_key_columns at 235332. The offsets track the order of declaration, not
        /// the shared prefix of the names.
        /// </summary>
        public string fenladex_natural_keys
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(235395));
            }
        }

        public string fenladex_nauru
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(235444));
            }
        }

        public string fenladex_navajo
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(235479));
            }
        }

        public string fenladex_navigate
        {
            get
            {
                // Nothing is cached in this class: each read of fenladex_navigate repeats the
                // lookup of 235516 and the call to GetTranslation, so the result is only as stable
                // as those two calls are.
                return GetTranslation(EmbeddedStringReader.ReadString(235516));
            }
        }

        public string fenladex_ncr_teradata
        {
            get
            {
                // fenladex_ncr_teradata heads a group of four properties that share its prefix,
                // yet each reads its own offset, from 235557 up to 235786.
                return GetTranslation(EmbeddedStringReader.ReadString(235557));
            }
        }

        public string fenladex_ncr_teradata_connection_name_prefix
        {
            get
            {
                // The connection name prefix is not built from the fenladex_ncr_teradata text. Its
                // getter reads 235606 on its own, so the two texts can change independently.
                return GetTranslation(EmbeddedStringReader.ReadString(235606));
            }
        }

        public string fenladex_ncr_teradata_connection_sample
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(235701));
            }
        }

        public string fenladex_ncr_teradata_help_url
        {
            get
            {
                // Although the name ends in url, this value goes through GetTranslation like every
                // other property, with no separate handling of its own.
                return GetTranslation(EmbeddedStringReader.ReadString(235786));
            }
        }

        public string fenladex_ndebele_north
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(235853));
            }
        }

        public string fenladex_ndebele_south
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(235904));
            }
        }

        public string fenladex_ndonga
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(235955));
            }
        }

        public string fenladex_need_help_question
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(235992));
            }
        }

        public string fenladex_need_precision_scale_on_sync_back_field
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(236053));
            }
        }

        public string fenladex_nepali
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(236156));
            }
        }

        public string fenladex_never_rnd
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(236193));
            }
        }

        public string fenladex_new
        {
            get
            {
                // fenladex_new and fenladex_news read different offsets. They are unrelated entries
                // despite their similar names.
                return GetTranslation(EmbeddedStringReader.ReadString(236236));
            }
        }

        public string fenladex_new_row_sc
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(236267));
            }
        }

        public string fenladex_news
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(236312));
            }
        }

        public string fenladex_new_software_installed_try_again
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(236345));
            }
        }

        public string fenladex_new_translations_overview_email_subject
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(236434));
            }
        }

        public string fenladex_new_value
        {
            get
            {
                // fenladex_new_value (236537) and fenladex_old_value (241443) sit far apart in the
                // run and are unrelated lookups; nothing in code pairs them.
                return GetTranslation(EmbeddedStringReader.ReadString(236537));
            }
        }

        public string fenladex_next
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(236580));
            }
        }

        public string fenladex_next_value
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(236613));
            }
        }

        public string fenladex_ngen_optimizer
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(236658));
            }
        }

        public string fenladex_nk_postfix_value
        {
            get
            {
                // The nk entries come as value and values pairs for postfix and prefix, each of
                // the four at its own offset, from 236711 to 236882.
                return GetTranslation(EmbeddedStringReader.ReadString(236711));
            }
        }

        public string fenladex_nk_postfix_values
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(236768));
            }
        }

        public string fenladex_nk_prefix_value
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(236827));
            }
        }

        public string fenladex_nk_prefix_values
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(236882));
            }
        }

        public string fenladex_nk_separator_value
        {
            get
            {
                // fenladex_nk_separator_value at 236939 has no plural partner here, unlike the
                // prefix and postfix entries above it.
                return GetTranslation(EmbeddedStringReader.ReadString(236939));
            }
        }

        /// <summary>
        /// fenladex_no is a plain answer word and reads its own key. It is separate from the no_
        /// message entries that follow.
        /// </summary>
        public string fenladex_no
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(237000));
            }
        }

        public string fenladex_no_access_to_function_with_code
        {
            get
            {
                // The getter applies no formatting and returns the stored text as is. Any value a
                // caller wants placed into this message has to be inserted by the caller after
                // reading the property.
                return GetTranslation(EmbeddedStringReader.ReadString(237029));
            }
        }

        public string fenladex_no_action
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(237116));
            }
        }

        public string fenladex_no_active_blocks_in_model_user_message
        {
            get
            {
                // The _user_message suffix marks a separate entry, read at 237159, not a variant
                // chosen by any argument; these properties take no parameters.
                return GetTranslation(EmbeddedStringReader.ReadString(237159));
            }
        }

        public string fenladex_no_block_selected
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(237260));
            }
        }

        public string fenladex_no_connection_defined
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(237319));
            }
        }

        public string fenladex_no_control_attached_to_function
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(237386));
            }
        }

        public string fenladex_no_data_found_during_read_back
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(237473));
            }
        }

        public string fenladex_no_describe_possible
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(237558));
            }
        }

        public string fenladex_no_id_provided
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(237623));
            }
        }

        public string fenladex_no_license_found_install_license_as_user_system
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(237676));
            }
        }

        public string fenladex_no_name_sql_file_name
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(237795));
            }
        }

        public string fenladex_none
        {
            get
            {
                // Declaration order is not a plain character sort of the names. fenladex_none
                // follows fenladex_no_name_sql_file_name, and
                // fenladex_no_rasterizer_for_extension_and_mime_type follows the non_negative
                // entries, yet the offsets still rise step by step with that order.
                return GetTranslation(EmbeddedStringReader.ReadString(237862));
            }
        }

        public string fenladex_non_negative_value_optional
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(237895));
            }
        }

        public string fenladex_non_negative_value_optional_user_message
        {
            get
            {
                // The non_negative entries form two pairs: optional at 237895 and 237974, and
                // required at 238079 and 238158. A caller picks the short text or the user-message
                // text by choosing the property.
                return GetTranslation(EmbeddedStringReader.ReadString(237974));
            }
        }

        public string fenladex_non_negative_value_required
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(238079));
            }
        }

        public string fenladex_non_negative_value_required_user_message
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(238158));
            }
        }

        public string fenladex_no_rasterizer_for_extension_and_mime_type
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(238263));
            }
        }

        public string fenladex_northern_sami
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(238370));
            }
        }

        public string fenladex_norwegian
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(238421));
            }
        }

        public string fenladex_norwegian_nynorsk
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(238464));
            }
        }

        public string fenladex_no_search_results_refine_search_criteria
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(238523));
            }
        }

        public string fenladex_no_sql_query_supplied
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(238628));
            }
        }

        public string fenladex_not_connected
        {
            get
            {
                // fenladex_not_connected (238695) and fenladex_not_connected_to_draritix_producer
                // (238746) are two stored entries. The getter of the longer one does not build on
                // the shorter text.
                return GetTranslation(EmbeddedStringReader.ReadString(238695));
            }
        }

        public string fenladex_not_connected_to_draritix_producer
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(238746));
            }
        }

        public string fenladex_notes
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(238841));
            }
        }

        public string fenladex_not_logged_on
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(238876));
            }
        }

        public string fenladex_no_user_with_logon_code
        {
            get
            {
                // As with the other with_code and with_name entries, the text read from 238927
                // comes back unformatted.
                return GetTranslation(EmbeddedStringReader.ReadString(238927));
            }
        }

        public string fenladex_no_view_with_code_found
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(238998));
            }
        }

        public string fenladex_no_view_with_name_and_code_found
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(239069));
            }
        }

        public string fenladex_no_viw_label_singular_provided
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(239158));
            }
        }

        public string fenladex_nr_of_gigabyte_with_postfix
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(239243));
            }
        }

        public string fenladex_nullable_flag
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(239322));
            }
        }

        public string fenladex_nullable_flags
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(239373));
            }
        }

        public string fenladex_nullify
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(239426));
            }
        }

        public string fenladex_number
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(239465));
            }
        }

        public string fenladex_number_free_columns
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(239502));
            }
        }

        public string fenladex_number_of
        {
            get
            {
                // fenladex_number_of at 239565 is a separate entry from the longer number_of_
                // names that follow it; their getters never combine it with other text.
                return GetTranslation(EmbeddedStringReader.ReadString(239565));
            }
        }

        public string fenladex_number_of_available_connections
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(239608));
            }
        }

        public string fenladex_number_of_background_jobs_errored_last_hour
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(239695));
            }
        }

        public string fenladex_number_of_erp_job_errors_last_hour
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(239806));
            }
        }

        public string fenladex_number_of_errors
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(239899));
            }
        }

        public string fenladex_number_of_job_message_errors_last_hour
        {
            get
            {
                // The three last_hour entries at 239695, 239806 and 239956 are plain strings. No
                // time window or count is computed here, whatever the names suggest.
                return GetTranslation(EmbeddedStringReader.ReadString(239956));
            }
        }

        public string fenladex_number_of_nodes_processed
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(240057));
            }
        }

        public string fenladex_number_of_oracle_errors
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(240132));
            }
        }

        public string fenladex_number_of_rows
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(240203));
            }
        }

        public string fenladex_number_rows
        {
            get
            {
                // fenladex_number_of_rows (240203) and fenladex_number_rows (240256) are
                // near-identical names with different offsets. A caller using one gets a different
                // entry from a caller using the other, and editing one entry leaves the other
                // untouched.
                return GetTranslation(EmbeddedStringReader.ReadString(240256));
            }
        }

        public string fenladex_object
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(240303));
            }
        }

        public string fenladex_object_checksum
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(240340));
            }
        }

        public string fenladex_object_checksums
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(240395));
            }
        }

        public string fenladex_object_id
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(240452));
            }
        }

        public string fenladex_object_name
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(240495));
            }
        }

        public string fenladex_object_origin
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(240542));
            }
        }

        public string fenladex_object_origins
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(240593));
            }
        }

        public string fenladex_object_owner
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(240646));
            }
        }

        public string fenladex_objects
        {
            get
            {
                // fenladex_objects comes after fenladex_object_owner in the run, at 240695, while
                // its singular fenladex_object sits at 240303. The object group does not keep each
                // plural next to its singular.
                return GetTranslation(EmbeddedStringReader.ReadString(240695));
            }
        }

        public string fenladex_object_tree_change
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(240734));
            }
        }

        public string fenladex_object_tree_changes
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(240795));
            }
        }

        public string fenladex_object_type
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(240858));
            }
        }

        public string fenladex_object_usages
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(240905));
            }
        }

        public string fenladex_object_version
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(240956));
            }
        }

        public string fenladex_object_versions
        {
            get
            {
                // fenladex_object_versions at 241009 ends the object group. From fenladex_object
                // at 240303 onward, every singular and plural pair in it reads two distinct
                // offsets.
                return GetTranslation(EmbeddedStringReader.ReadString(241009));
            }
        }

        public string fenladex_office_version_not_supported
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(241064));
            }
        }

        public string fenladex_ojibwa
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(241145));
            }
        }

        /// <summary>
        /// fenladex_ok and fenladex_ok_button read different offsets, so a button caption and a plain OK
        /// text may translate differently.
        /// </summary>
        public string fenladex_ok
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(241182));
            }
        }

        public string fenladex_ok_button
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(241211));
            }
        }

        public string fenladex_ola_configuration
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(241254));
            }
        }

        public string fenladex_ola_continue_processing
        {
            get
            {
                // The three ola entries, 241254 through 241384, are separate lookups that share
                // nothing beyond the prefix.
                return GetTranslation(EmbeddedStringReader.ReadString(241313));
            }
        }

        public string fenladex_ola_continue_save
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(241384));
            }
        }

        public string fenladex_old_value
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(241443));
            }
        }

        public string fenladex_on_delete_categories
        {
            get
            {
                // Here the plural comes first: fenladex_on_delete_categories reads 241486 and the
                // singular fenladex_on_delete_category reads 241551, again following declaration
                // order.
                return GetTranslation(EmbeddedStringReader.ReadString(241486));
            }
        }

        public string fenladex_on_delete_category
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(241551));
            }
        }

        public string fenladex_on_delete_ind
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(241612));
            }
        }

        public string fenladex_only_one_parameter_as_default_value
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(241663));
            }
        }

        public string fenladex_only_positive_numbers_supported
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(241758));
            }
        }

        public string fenladex_only_show_differences
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(241845));
            }
        }

        public string fenladex_open
        {
            get
            {
                // fenladex_open reads 241912. Each open_ property below reads its own offset, up
                // to fenladex_open_web at 242409, and none is built from this text.
                return GetTranslation(EmbeddedStringReader.ReadString(241912));
            }
        }

        public string fenladex_open_file
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(241945));
            }
        }

        public string fenladex_open_file_location
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(241988));
            }
        }

        public string fenladex_open_in_editor
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(242049));
            }
        }

        public string fenladex_open_in_new
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(242102));
            }
        }

        public string fenladex_open_selected_rows
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(242149));
            }
        }

        public string fenladex_open_template
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(242210));
            }
        }

        public string fenladex_open_template_from_dms_form
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(242261));
            }
        }

        public string fenladex_open_template_supertip
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(242340));
            }
        }

        public string fenladex_open_web
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(242409));
            }
        }

        public string fenladex_openxml_editor
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(242450));
            }
        }

        public string fenladex_operating_system
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(242503));
            }
        }

        public string fenladex_operating_system_authentication
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(242560));
            }
        }

        public string fenladex_operating_system_superuser
        {
            get
            {
                // fenladex_operating_system, its authentication entry and its superuser entry read
                // 242503, 242560 and 242647. The longer names are not formed from the shorter
                // text.
                return GetTranslation(EmbeddedStringReader.ReadString(242647));
            }
        }

        public string fenladex_operation
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(242724));
            }
        }

        public string fenladex_optimization
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(242767));
            }
        }

        public string fenladex_optimizer_hint
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(242816));
            }
        }

        public string fenladex_optimizer_hints
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(242869));
            }
        }

        public string fenladex_optional
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(242924));
            }
        }

        /// <summary>
        /// The abbreviated form is its own entry, so short layouts can use a translated
        /// abbreviation rather than a cut-down copy of fenladex_optional.
        /// </summary>
        public string fenladex_optional_abbreviated
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(242965));
            }
        }

        public string fenladex_oracle_audit_sessionid
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(243030));
            }
        }

        public string fenladex_oracle_audit_sessionids
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(243099));
            }
        }

        public string fenladex_oracle_download_driver_url
        {
            get
            {
                // Like fenladex_ncr_teradata_help_url, this url-named entry at 243170 is passed
                // through GetTranslation.
                return GetTranslation(EmbeddedStringReader.ReadString(243170));
            }
        }

        public string fenladex_oracle_mysql
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(243247));
            }
        }

        public string fenladex_oracle_mysql_connection_name_prefix
        {
            get
            {
                // fenladex_oracle_mysql and its connection name prefix, at 243247 and 243296, have
                // the same shape as the first two ncr_teradata properties: two independent
                // lookups.
                return GetTranslation(EmbeddedStringReader.ReadString(243296));
            }
        }

        public string fenladex_oracle_nls_date_format
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(243391));
            }
        }

        public string fenladex_oracle_nls_date_formats
        {
            get
            {
                // Each nls date variant and its plural are separate entries: date at 243391 and
                // 243460, date_s at 243531 and 243604, and date_t at 243679 and 243752.
                return GetTranslation(EmbeddedStringReader.ReadString(243460));
            }
        }

        public string fenladex_oracle_nls_date_s_format
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(243531));
            }
        }

        public string fenladex_oracle_nls_date_s_formats
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(243604));
            }
        }

        public string fenladex_oracle_nls_date_t_format
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(243679));
            }
        }

        public string fenladex_oracle_nls_date_t_formats
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(243752));
            }
        }

        public string fenladex_oracle_nls_date_ts_format
        {
            get
            {
                // fenladex_oracle_nls_date_ts_format at 243827 is the only one of the four date
                // variants without a plural property here.
                return GetTranslation(EmbeddedStringReader.ReadString(243827));
            }
        }

        public string fenladex_oracle_nls_language
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(243902));
            }
        }

        public string fenladex_oracle_nls_languages
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(243965));
            }
        }

        public string fenladex_oracle_nls_numeric_characters
        {
            get
            {
                // Last and highest offset in the run, 244030. A property added after it that keeps
                // the ascending order needs a larger literal, and one no other property uses,
                // because two getters with the same literal return the same text.
                return GetTranslation(EmbeddedStringReader.ReadString(244030));
            }
        }

    }

}
