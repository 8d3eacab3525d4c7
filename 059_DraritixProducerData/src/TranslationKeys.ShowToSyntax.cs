/*
 * Supplies the keys for one alphabetical stretch of the ITranslationKeys contract, from
 * fenladex_show_repository through fenladex_syntax_javascript, as read-only string properties. No
 * state is kept: each getter makes a single call to EmbeddedStringReader.ReadString with an
 * integer literal and returns what that call gives back, so properties can be read in any order
 * and any number of times. The literals rise strictly from top to bottom, from 290149 to 299670,
 * in the same order as the property names, and no two getters pass the same literal. There is no
 * setter, so callers can only read.
 */
using Accessors;
using Draritix.Data;

namespace Draritix.Producer.Data
{
    /// <summary>
    /// Each property returns the lookup key for one user-interface text; the key is read from text
    /// stored inside the program, at the offset given in its getter. The class implements
    /// ITranslationKeys implicitly, so each public property name must match its interface member
    /// exactly. Renaming a property here breaks that contract, even though the string it returns is
    /// unchanged.
    /// </summary>
    public partial class TranslationKeys : ITranslationKeys
    {
        /// <summary>
        /// Every getter body is the same single call, and only the literal differs. Here it is
        /// 290149, the smallest in the list, and each property below passes a larger one, so a
        /// mistyped literal usually shows up as a break in that rising run.
        /// </summary>
        public string fenladex_show_repository
        {
            // Nothing is cached: every read of a property calls EmbeddedStringReader.ReadString
            // again. Callers in loops that want to avoid repeated reads should keep the returned
            // key in a local variable.
            get { return EmbeddedStringReader.ReadString(290149); }
        }
        /// <summary>
        /// A "_supertip" property holds the key for the tooltip text of the matching plain
        /// property, for example fenladex_show_repository. Both keys are read separately, each from
        /// its own offset.
        /// </summary>
        public string fenladex_show_repository_supertip
        {
            // The _supertip partner passes 290204, and the plain key above passes 290149. The two
            // calls are independent, so reading one key never reads or checks the other.
            get { return EmbeddedStringReader.ReadString(290204); }
        }
        public string fenladex_show_trace
        {
            // fenladex_show_trace and its _supertip partner form the second such pair. The partner
            // reads from 290322, after this key's 290277, so in every pair here the plain key's
            // literal is the smaller one.
            get { return EmbeddedStringReader.ReadString(290277); }
        }
        public string fenladex_show_trace_supertip
        {
            get { return EmbeddedStringReader.ReadString(290322); }
        }
        /// <summary>
        /// Language names appear in this list as separate keys, such as this one and fenladex_sindhi,
        /// fenladex_spanish and fenladex_swedish. They follow the same alphabetical order as the other
        /// keys.
        /// </summary>
        public string fenladex_sichuan_yi
        {
            get { return EmbeddedStringReader.ReadString(290385); }
        }
        public string fenladex_sid
        {
            get { return EmbeddedStringReader.ReadString(290430); }
        }
        public string fenladex_simple_sql_queries
        {
            get { return EmbeddedStringReader.ReadString(290461); }
        }
        public string fenladex_sindhi
        {
            get { return EmbeddedStringReader.ReadString(290522); }
        }
        public string fenladex_sinhala
        {
            get { return EmbeddedStringReader.ReadString(290559); }
        }
        public string fenladex_site
        {
            get { return EmbeddedStringReader.ReadString(290598); }
        }
        /// <summary>
        /// fenladex_site and fenladex_sites are distinct members, read from 290598 and 290631.
        /// Neither getter takes a count, so choosing the singular or plural key is the caller's
        /// job. The same holds for the sorting_order/orders, some_table_id/ids and
        /// source_code_line/lines pairs.
        /// </summary>
        public string fenladex_sites
        {
            get { return EmbeddedStringReader.ReadString(290631); }
        }
        public string fenladex_size
        {
            get { return EmbeddedStringReader.ReadString(290666); }
        }
        public string fenladex_size_decoded
        {
            get { return EmbeddedStringReader.ReadString(290699); }
        }
        public string fenladex_size_excluding_programs
        {
            get { return EmbeddedStringReader.ReadString(290748); }
        }
        public string fenladex_size_to_fit
        {
            get { return EmbeddedStringReader.ReadString(290819); }
        }
        public string fenladex_slovak
        {
            // fenladex_slovak, at 290866, sits between fenladex_size_to_fit and fenladex_slovenian
            // because keys are placed by name rather than grouped by kind. Finding every language
            // key therefore means scanning the whole list.
            get { return EmbeddedStringReader.ReadString(290866); }
        }
        public string fenladex_slovenian
        {
            get { return EmbeddedStringReader.ReadString(290903); }
        }
        public string fenladex_software_build
        {
            get { return EmbeddedStringReader.ReadString(290946); }
        }
        public string fenladex_software_incorrect_installed
        {
            get { return EmbeddedStringReader.ReadString(290999); }
        }
        public string fenladex_solitary_bus_view
        {
            get { return EmbeddedStringReader.ReadString(291080); }
        }
        public string fenladex_solitary_bus_views
        {
            get { return EmbeddedStringReader.ReadString(291139); }
        }
        public string fenladex_somali
        {
            get { return EmbeddedStringReader.ReadString(291200); }
        }
        public string fenladex_some_table_id
        {
            get { return EmbeddedStringReader.ReadString(291237); }
        }
        public string fenladex_some_table_ids
        {
            get { return EmbeddedStringReader.ReadString(291288); }
        }
        public string fenladex_sorting_order
        {
            get { return EmbeddedStringReader.ReadString(291341); }
        }
        public string fenladex_sorting_orders
        {
            get { return EmbeddedStringReader.ReadString(291392); }
        }
        public string fenladex_sotho_southern
        {
            get { return EmbeddedStringReader.ReadString(291445); }
        }
        public string fenladex_source
        {
            // fenladex_source is followed by six keys that extend its name, up to
            // fenladex_source_of_referential_constraint. Each has its own literal, and none of
            // these getters builds its value from the shorter key.
            get { return EmbeddedStringReader.ReadString(291498); }
        }
        public string fenladex_source_code
        {
            get { return EmbeddedStringReader.ReadString(291535); }
        }
        public string fenladex_source_code_line
        {
            get { return EmbeddedStringReader.ReadString(291582); }
        }
        public string fenladex_source_code_lines
        {
            get { return EmbeddedStringReader.ReadString(291639); }
        }
        /// <summary>
        /// fenladex_source_codes (291698) comes after fenladex_source_code_lines rather than next
        /// to fenladex_source_code, because "sourcecodel" sorts before "sourcecodes" when
        /// underscores are ignored.
        /// </summary>
        public string fenladex_source_codes
        {
            get { return EmbeddedStringReader.ReadString(291698); }
        }
        public string fenladex_source_column
        {
            get { return EmbeddedStringReader.ReadString(291747); }
        }
        public string fenladex_source_of_referential_constraint
        {
            get { return EmbeddedStringReader.ReadString(291798); }
        }
        public string fenladex_spanish
        {
            get { return EmbeddedStringReader.ReadString(291887); }
        }
        /// <summary>
        /// fenladex_spe and fenladex_spe_all, like fenladex_stg and fenladex_stg_all further down,
        /// are two members with two literals (291926 and 291957). The _all form is not made by
        /// adding to the shorter key.
        /// </summary>
        public string fenladex_spe
        {
            get { return EmbeddedStringReader.ReadString(291926); }
        }
        public string fenladex_spe_all
        {
            get { return EmbeddedStringReader.ReadString(291957); }
        }
        public string fenladex_speatr239_documentation
        {
            get { return EmbeddedStringReader.ReadString(291996); }
        }
        public string fenladex_speatr239_user_message
        {
            get { return EmbeddedStringReader.ReadString(292067); }
        }
        public string fenladex_specification
        {
            get { return EmbeddedStringReader.ReadString(292136); }
        }
        /// <summary>
        /// fenladex_specification_file_prefix (292187) falls between the singular key at 292136 and
        /// the plural key at 292262, because "specificationf" sorts before "specifications" once
        /// underscores are dropped.
        /// </summary>
        public string fenladex_specification_file_prefix
        {
            get { return EmbeddedStringReader.ReadString(292187); }
        }
        public string fenladex_specifications
        {
            get { return EmbeddedStringReader.ReadString(292262); }
        }
        public string fenladex_spell_check_flag
        {
            get { return EmbeddedStringReader.ReadString(292315); }
        }
        public string fenladex_sql
        {
            get { return EmbeddedStringReader.ReadString(292372); }
        }
        public string fenladex_sql_area
        {
            get { return EmbeddedStringReader.ReadString(292403); }
        }
        public string fenladex_sql_authentication
        {
            get { return EmbeddedStringReader.ReadString(292444); }
        }
        public string fenladex_sql_execution_start
        {
            get { return EmbeddedStringReader.ReadString(292505); }
        }
        public string fenladex_sql_file_value
        {
            get { return EmbeddedStringReader.ReadString(292568); }
        }
        public string fenladex_sql_from_dms
        {
            get { return EmbeddedStringReader.ReadString(292621); }
        }
        public string fenladex_sql_from_file
        {
            get { return EmbeddedStringReader.ReadString(292670); }
        }
        public string fenladex_sql_hash_value
        {
            get { return EmbeddedStringReader.ReadString(292721); }
        }
        /// <summary>
        /// The order among the sql keys ignores underscores. fenladex_sqlloader (292774) sits
        /// between fenladex_sql_hash_value (292721) and fenladex_sql_parameters (292817), since
        /// "sqlhash" &lt; "sqlloader" &lt; "sqlparameters". A new key placed where its name sorts
        /// that way keeps the literals rising.
        /// </summary>
        public string fenladex_sqlloader
        {
            get { return EmbeddedStringReader.ReadString(292774); }
        }
        public string fenladex_sql_parameters
        {
            get { return EmbeddedStringReader.ReadString(292817); }
        }
        public string fenladex_sql_recall_named
        {
            get { return EmbeddedStringReader.ReadString(292870); }
        }
        /// <summary>
        /// This key, like every other one here, is read from stored text and is not built at
        /// runtime. Changing the text it leads to means changing the stored text, not this getter.
        /// </summary>
        public string fenladex_sqlserver_download_driver_url
        {
            // The literal 292927 follows fenladex_sql_recall_named's 292870 and comes before
            // fenladex_sql_statement's 293010. That matches the same underscore-free order:
            // "sqlrecall" < "sqlserver" < "sqlstatement".
            get { return EmbeddedStringReader.ReadString(292927); }
        }
        public string fenladex_sql_statement
        {
            get { return EmbeddedStringReader.ReadString(293010); }
        }
        public string fenladex_sql_statements
        {
            get { return EmbeddedStringReader.ReadString(293061); }
        }
        public string fenladex_sql_text
        {
            get { return EmbeddedStringReader.ReadString(293114); }
        }
        public string fenladex_sql_trace
        {
            get { return EmbeddedStringReader.ReadString(293155); }
        }
        public string fenladex_sql_value
        {
            get { return EmbeddedStringReader.ReadString(293198); }
        }
        public string fenladex_sql_with_file_pattern
        {
            get { return EmbeddedStringReader.ReadString(293241); }
        }
        public string fenladex_stack
        {
            get { return EmbeddedStringReader.ReadString(293308); }
        }
        public string fenladex_start_position
        {
            get { return EmbeddedStringReader.ReadString(293343); }
        }
        public string fenladex_statistics
        {
            get { return EmbeddedStringReader.ReadString(293396); }
        }
        public string fenladex_status
        {
            get { return EmbeddedStringReader.ReadString(293441); }
        }
        /// <summary>
        /// The std_select and std_where groups have the same shape: base, _view, _view_l, _views,
        /// in that order. Their literals run from 293478 to 293679 and from 293750 to 293945, and
        /// no key in one group refers to its counterpart in the other.
        /// </summary>
        public string fenladex_std_select_clause
        {
            get { return EmbeddedStringReader.ReadString(293478); }
        }
        public string fenladex_std_select_clause_view
        {
            get { return EmbeddedStringReader.ReadString(293537); }
        }
        /// <summary>
        /// The properties ending in "_l" are distinct members with their own offsets, separate from
        /// their counterparts without the suffix.
        /// </summary>
        public string fenladex_std_select_clause_view_l
        {
            get { return EmbeddedStringReader.ReadString(293606); }
        }
        public string fenladex_std_select_clause_views
        {
            get { return EmbeddedStringReader.ReadString(293679); }
        }
        public string fenladex_std_where_clause
        {
            get { return EmbeddedStringReader.ReadString(293750); }
        }
        public string fenladex_std_where_clause_view
        {
            get { return EmbeddedStringReader.ReadString(293807); }
        }
        public string fenladex_std_where_clause_view_l
        {
            get { return EmbeddedStringReader.ReadString(293874); }
        }
        public string fenladex_std_where_clause_views
        {
            get { return EmbeddedStringReader.ReadString(293945); }
        }
        public string fenladex_stg
        {
            get { return EmbeddedStringReader.ReadString(294014); }
        }
        public string fenladex_stg_all
        {
            get { return EmbeddedStringReader.ReadString(294045); }
        }
        public string fenladex_storage_group_plus_name
        {
            get { return EmbeddedStringReader.ReadString(294084); }
        }
        public string fenladex_string2datatype_sql
        {
            get { return EmbeddedStringReader.ReadString(294155); }
        }
        /// <summary>
        /// The fenladex_studio_ keys make up the largest block here, read from 294218 to 297813.
        /// Twenty of them have a _supertip partner, but others have none, among them
        /// fenladex_studio_output, fenladex_studio_security, fenladex_studio_setup and
        /// fenladex_studio_exit. A caller must not assume that a partner exists for every command.
        /// </summary>
        public string fenladex_studio
        {
            get { return EmbeddedStringReader.ReadString(294218); }
        }
        public string fenladex_studio_administration
        {
            get { return EmbeddedStringReader.ReadString(294255); }
        }
        public string fenladex_studio_applications
        {
            get { return EmbeddedStringReader.ReadString(294322); }
        }
        /// <summary>
        /// fenladex_studio_apply_patch and its partner come after fenladex_studio_applications
        /// because "applic" sorts before "applyp", with 'i' ahead of 'y'.
        /// </summary>
        public string fenladex_studio_apply_patch
        {
            get { return EmbeddedStringReader.ReadString(294385); }
        }
        public string fenladex_studio_apply_patch_supertip
        {
            get { return EmbeddedStringReader.ReadString(294446); }
        }
        /// <summary>
        /// fenladex_studio_auto_complete and fenladex_studio_autocomplete are two separate members with
        /// different offsets. Removing either one would break callers bound to that exact name
        /// through the interface.
        /// </summary>
        public string fenladex_studio_auto_complete
        {
            get { return EmbeddedStringReader.ReadString(294525); }
        }
        public string fenladex_studio_autocomplete
        {
            get { return EmbeddedStringReader.ReadString(294590); }
        }
        public string fenladex_studio_build
        {
            get { return EmbeddedStringReader.ReadString(294653); }
        }
        public string fenladex_studio_build_all
        {
            get { return EmbeddedStringReader.ReadString(294702); }
        }
        public string fenladex_studio_build_all_supertip
        {
            get { return EmbeddedStringReader.ReadString(294759); }
        }
        /// <summary>
        /// fenladex_studio_build_all_supertip (294759) comes before fenladex_studio_build_supertip
        /// (294834) because "buildall" sorts before "buildsupertip". Partners are therefore not
        /// always adjacent, so find them by name, not by position.
        /// </summary>
        public string fenladex_studio_build_supertip
        {
            get { return EmbeddedStringReader.ReadString(294834); }
        }
        public string fenladex_studio_compare_applications
        {
            get { return EmbeddedStringReader.ReadString(294901); }
        }
        public string fenladex_studio_compare_applications_supertip
        {
            get { return EmbeddedStringReader.ReadString(294980); }
        }
        public string fenladex_studio_compare_contents
        {
            get { return EmbeddedStringReader.ReadString(295077); }
        }
        public string fenladex_studio_compare_contents_supertip
        {
            get { return EmbeddedStringReader.ReadString(295148); }
        }
        public string fenladex_studio_configuration
        {
            get { return EmbeddedStringReader.ReadString(295237); }
        }
        public string fenladex_studio_configuration_supertip
        {
            get { return EmbeddedStringReader.ReadString(295302); }
        }
        public string fenladex_studio_connect
        {
            get { return EmbeddedStringReader.ReadString(295385); }
        }
        /// <summary>
        /// fenladex_studio_connection (295438) sits between fenladex_studio_connect and its
        /// _supertip partner, because "connecti" sorts before "connects" when underscores are
        /// ignored.
        /// </summary>
        public string fenladex_studio_connection
        {
            get { return EmbeddedStringReader.ReadString(295438); }
        }
        public string fenladex_studio_connect_supertip
        {
            get { return EmbeddedStringReader.ReadString(295497); }
        }
        public string fenladex_studio_disconnect
        {
            get { return EmbeddedStringReader.ReadString(295568); }
        }
        public string fenladex_studio_disconnect_supertip
        {
            get { return EmbeddedStringReader.ReadString(295627); }
        }
        public string fenladex_studio_distribute_excel
        {
            // The three fenladex_studio_distribute_ keys have no _supertip partners, unlike the
            // three fenladex_studio_export_ keys that follow. Both groups cover excel, sqlloader
            // and xml in that order.
            get { return EmbeddedStringReader.ReadString(295704); }
        }
        public string fenladex_studio_distribute_sqlloader
        {
            get { return EmbeddedStringReader.ReadString(295775); }
        }
        public string fenladex_studio_distribute_xml
        {
            get { return EmbeddedStringReader.ReadString(295854); }
        }
        public string fenladex_studio_exit
        {
            get { return EmbeddedStringReader.ReadString(295921); }
        }
        public string fenladex_studio_export_excel
        {
            get { return EmbeddedStringReader.ReadString(295968); }
        }
        public string fenladex_studio_export_excel_supertip
        {
            get { return EmbeddedStringReader.ReadString(296031); }
        }
        public string fenladex_studio_export_sqlloader
        {
            get { return EmbeddedStringReader.ReadString(296112); }
        }
        public string fenladex_studio_export_sqlloader_supertip
        {
            get { return EmbeddedStringReader.ReadString(296183); }
        }
        public string fenladex_studio_export_xml
        {
            get { return EmbeddedStringReader.ReadString(296272); }
        }
        public string fenladex_studio_export_xml_supertip
        {
            get { return EmbeddedStringReader.ReadString(296331); }
        }
        public string fenladex_studio_go_to_definition
        {
            get { return EmbeddedStringReader.ReadString(296408); }
        }
        public string fenladex_studio_go_to_definition_supertip
        {
            get { return EmbeddedStringReader.ReadString(296479); }
        }
        public string fenladex_studio_help
        {
            get { return EmbeddedStringReader.ReadString(296568); }
        }
        public string fenladex_studio_help_supertip
        {
            get { return EmbeddedStringReader.ReadString(296615); }
        }
        public string fenladex_studio_loading
        {
            get { return EmbeddedStringReader.ReadString(296680); }
        }
        public string fenladex_studio_merge_applications
        {
            get { return EmbeddedStringReader.ReadString(296733); }
        }
        public string fenladex_studio_merge_applications_supertip
        {
            get { return EmbeddedStringReader.ReadString(296808); }
        }
        public string fenladex_studio_open_in_new
        {
            get { return EmbeddedStringReader.ReadString(296901); }
        }
        public string fenladex_studio_open_in_new_supertip
        {
            get { return EmbeddedStringReader.ReadString(296962); }
        }
        public string fenladex_studio_output
        {
            get { return EmbeddedStringReader.ReadString(297041); }
        }
        public string fenladex_studio_preferences
        {
            get { return EmbeddedStringReader.ReadString(297092); }
        }
        public string fenladex_studio_preferences_supertip
        {
            get { return EmbeddedStringReader.ReadString(297153); }
        }
        public string fenladex_studio_publish_datamodel
        {
            get { return EmbeddedStringReader.ReadString(297232); }
        }
        public string fenladex_studio_publish_datamodel_supertip
        {
            get { return EmbeddedStringReader.ReadString(297305); }
        }
        public string fenladex_studio_publish_erd
        {
            get { return EmbeddedStringReader.ReadString(297396); }
        }
        public string fenladex_studio_publish_erd_supertip
        {
            get { return EmbeddedStringReader.ReadString(297457); }
        }
        public string fenladex_studio_search
        {
            get { return EmbeddedStringReader.ReadString(297536); }
        }
        public string fenladex_studio_search_supertip
        {
            get { return EmbeddedStringReader.ReadString(297587); }
        }
        public string fenladex_studio_security
        {
            get { return EmbeddedStringReader.ReadString(297656); }
        }
        public string fenladex_studio_setup
        {
            get { return EmbeddedStringReader.ReadString(297711); }
        }
        public string fenladex_studio_wizards
        {
            get { return EmbeddedStringReader.ReadString(297760); }
        }
        public string fenladex_studio_wizards_supertip
        {
            get { return EmbeddedStringReader.ReadString(297813); }
        }
        public string fenladex_subject
        {
            get { return EmbeddedStringReader.ReadString(297884); }
        }
        public string fenladex_sundanese
        {
            get { return EmbeddedStringReader.ReadString(297923); }
        }
        public string fenladex_supported_by_draritix
        {
            get { return EmbeddedStringReader.ReadString(297966); }
        }
        /// <summary>
        /// fenladex_supported_by_draritix (297966) comes before fenladex_support_options (298035)
        /// because "supporte" sorts before "supporto", with 'e' ahead of 'o'.
        /// </summary>
        public string fenladex_support_options
        {
            get { return EmbeddedStringReader.ReadString(298035); }
        }
        public string fenladex_swahili
        {
            get { return EmbeddedStringReader.ReadString(298090); }
        }
        public string fenladex_swati
        {
            get { return EmbeddedStringReader.ReadString(298129); }
        }
        public string fenladex_swedish
        {
            get { return EmbeddedStringReader.ReadString(298164); }
        }
        public string fenladex_sync
        {
            // The _supertip partner of fenladex_sync is read from 299270, far below this key's
            // 298203. The sync_back, sync_error, synchronization, synchronizing and sync_progress
            // keys all sort between "sync" and "syncsupertip" once underscores are dropped.
            get { return EmbeddedStringReader.ReadString(298203); }
        }
        public string fenladex_sync_back
        {
            get { return EmbeddedStringReader.ReadString(298236); }
        }
        /// <summary>
        /// The sync error keys come in pairs: one for a value that is not numeric and one for a
        /// value that is null. Each pair is listed once for the primary key and once for the
        /// transaction's last-updated value.
        /// </summary>
        public string fenladex_sync_error_pk_not_numeric
        {
            get { return EmbeddedStringReader.ReadString(298279); }
        }
        public string fenladex_sync_error_pk_value_null
        {
            get { return EmbeddedStringReader.ReadString(298354); }
        }
        public string fenladex_sync_error_transaction_last_updated_not_numeric
        {
            // As in the primary-key pair above it, not_numeric comes before value_null here. Both
            // members of each error kind therefore hold the same relative position in the two
            // pairs.
            get { return EmbeddedStringReader.ReadString(298427); }
        }
        public string fenladex_sync_error_transaction_last_updated_value_null
        {
            get { return EmbeddedStringReader.ReadString(298546); }
        }
        public string fenladex_synchronization
        {
            // fenladex_synchronization and the seven keys after it that start with "synchroniz"
            // take the literals from 298663 to 299134. They sort between the sync_error keys and
            // fenladex_sync_progress because "synch" comes after "synce" and before "syncp".
            get { return EmbeddedStringReader.ReadString(298663); }
        }
        public string fenladex_synchronization_cancelled
        {
            get { return EmbeddedStringReader.ReadString(298718); }
        }
        public string fenladex_synchronization_complete
        {
            get { return EmbeddedStringReader.ReadString(298793); }
        }
        public string fenladex_synchronizing
        {
            get { return EmbeddedStringReader.ReadString(298866); }
        }
        /// <summary>
        /// The "synchronizing" keys are kept together here, each with its own offset: filling
        /// blocks, filling rows, SQL, and starting threads.
        /// </summary>
        public string fenladex_synchronizing_filling_blocks
        {
            get { return EmbeddedStringReader.ReadString(298917); }
        }
        public string fenladex_synchronizing_filling_rows
        {
            get { return EmbeddedStringReader.ReadString(298998); }
        }
        public string fenladex_synchronizing_sql
        {
            get { return EmbeddedStringReader.ReadString(299075); }
        }
        public string fenladex_synchronizing_starting_threads
        {
            get { return EmbeddedStringReader.ReadString(299134); }
        }
        public string fenladex_sync_progress
        {
            get { return EmbeddedStringReader.ReadString(299219); }
        }
        public string fenladex_sync_supertip
        {
            // This getter pairs with fenladex_sync far above. Changing either literal affects only
            // its own property, because neither getter reads the other.
            get { return EmbeddedStringReader.ReadString(299270); }
        }
        public string fenladex_sync_to_database_form
        {
            get { return EmbeddedStringReader.ReadString(299321); }
        }
        public string fenladex_syntax
        {
            // fenladex_syntax heads a group whose members add a suffix: csharp, css, default,
            // error, html and javascript. Each is read from its own literal between 299425 and
            // 299670, and fenladex_syntax_error is placed among them only because of its name.
            get { return EmbeddedStringReader.ReadString(299388); }
        }
        public string fenladex_syntax_csharp
        {
            get { return EmbeddedStringReader.ReadString(299425); }
        }
        public string fenladex_syntax_css
        {
            get { return EmbeddedStringReader.ReadString(299476); }
        }
        public string fenladex_syntax_default
        {
            get { return EmbeddedStringReader.ReadString(299521); }
        }
        public string fenladex_syntax_error
        {
            get { return EmbeddedStringReader.ReadString(299574); }
        }
        public string fenladex_syntax_html
        {
            get { return EmbeddedStringReader.ReadString(299623); }
        }
        public string fenladex_syntax_javascript
        {
            // 299670 is the largest literal in the list. A property placed after this one by name
            // continues the rising run of literals only if it is given a larger value.
            get { return EmbeddedStringReader.ReadString(299670); }
        }
    }
}
