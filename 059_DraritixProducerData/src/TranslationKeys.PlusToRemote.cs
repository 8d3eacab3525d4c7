/*
 * Each read-only string property returns the result of Accessors.EmbeddedStringReader.ReadString
 * called with a fixed integer key written into its getter. No field holds a result, so every read
 * of a property makes a fresh ReadString call, and the properties can be read in any order. The
 * class implements Draritix.Data.ITranslationKeys, so a caller holding that interface reaches
 * these same getters. Members are declared in the order of their names sorted with underscores
 * ignored. The keys rise strictly along that order, so no two properties here share a key.
 */
namespace Draritix.Producer.Data
{
    ///<summary>
    /// <see cref="Draritix.Data.ITranslationKeys"/>.
    /// </summary>
    public partial class TranslationKeys : Draritix.Data.ITranslationKeys
    {
        /// <summary>
        /// Like every property in this class, this one has only a getter, so callers can read the
        /// text but never assign it. There is no null check, fallback or try block around the call.
        /// Whatever ReadString returns or throws for this key reaches the caller unchanged.
        /// </summary>
        public string fenladex_plus_sign_word
        {
            // The key is a literal in the call itself, so changing it here changes the returned
            // text without touching any caller. Callers bind only to the property name, never to
            // the number.
            get { return Accessors.EmbeddedStringReader.ReadString(271685); }
        }

        public string fenladex_point_in_time
        {
            get { return Accessors.EmbeddedStringReader.ReadString(271738); }
        }

        public string fenladex_polish
        {
            get { return Accessors.EmbeddedStringReader.ReadString(271789); }
        }

        public string fenladex_popup_editor
        {
            get { return Accessors.EmbeddedStringReader.ReadString(271826); }
        }

        public string fenladex_port
        {
            get { return Accessors.EmbeddedStringReader.ReadString(271875); }
        }

        /// <summary>
        /// fenladex_portuguese follows fenladex_port because "port" is a prefix of "portuguese",
        /// and the shorter name sorts first. Key 271908 likewise follows 271875.
        /// </summary>
        public string fenladex_portuguese
        {
            get { return Accessors.EmbeddedStringReader.ReadString(271908); }
        }

        public string fenladex_position
        {
            get { return Accessors.EmbeddedStringReader.ReadString(271953); }
        }

        /// <summary>
        /// fenladex_position and fenladex_positions are separate getters with keys 271953 and
        /// 271994. Nothing here builds the plural from the singular, so a caller that wants the
        /// plural text must read this property.
        /// </summary>
        public string fenladex_positions
        {
            get { return Accessors.EmbeddedStringReader.ReadString(271994); }
        }

        /// <summary>
        /// The optional and required variants and their _user_message companions are four
        /// independent reads, with keys 272037, 272108, 272205 and 272276. Choosing between the
        /// optional and required wording is left to callers.
        /// </summary>
        public string fenladex_positive_value_optional
        {
            get { return Accessors.EmbeddedStringReader.ReadString(272037); }
        }

        public string fenladex_positive_value_optional_user_message
        {
            // This is read independently of fenladex_positive_value_optional. A caller that shows
            // both reads the store twice.
            get { return Accessors.EmbeddedStringReader.ReadString(272108); }
        }

        public string fenladex_positive_value_required
        {
            get { return Accessors.EmbeddedStringReader.ReadString(272205); }
        }

        public string fenladex_positive_value_required_user_message
        {
            get { return Accessors.EmbeddedStringReader.ReadString(272276); }
        }

        /// <summary>
        /// fenladex_possible comes after the fenladex_positive_ entries because, with underscores
        /// ignored, "positive" sorts before "possible": i precedes s at the fourth letter. Its key
        /// 272373 is larger than 272276 to match.
        /// </summary>
        public string fenladex_possible
        {
            get { return Accessors.EmbeddedStringReader.ReadString(272373); }
        }

        public string fenladex_precision
        {
            get { return Accessors.EmbeddedStringReader.ReadString(272414); }
        }

        public string fenladex_preference
        {
            get { return Accessors.EmbeddedStringReader.ReadString(272457); }
        }

        public string fenladex_preferences
        {
            get { return Accessors.EmbeddedStringReader.ReadString(272502); }
        }

        /// <summary>
        /// The _details and _list entries read their own keys, 272549 and 272612. They are not
        /// produced by joining fenladex_preferences with a suffix at run time.
        /// </summary>
        public string fenladex_preferences_details
        {
            get { return Accessors.EmbeddedStringReader.ReadString(272549); }
        }

        public string fenladex_preferences_list
        {
            get { return Accessors.EmbeddedStringReader.ReadString(272612); }
        }

        public string fenladex_prefix
        {
            get { return Accessors.EmbeddedStringReader.ReadString(272669); }
        }

        public string fenladex_prefixes
        {
            get { return Accessors.EmbeddedStringReader.ReadString(272706); }
        }

        /// <summary>
        /// fenladex_pre_load follows fenladex_prefixes rather than preceding fenladex_prefix.
        /// Dropping the underscore gives "preload", and "pref" sorts before "prel", so its key
        /// 272747 comes after 272706.
        /// </summary>
        public string fenladex_pre_load
        {
            get { return Accessors.EmbeddedStringReader.ReadString(272747); }
        }

        public string fenladex_prepare_database
        {
            get { return Accessors.EmbeddedStringReader.ReadString(272788); }
        }

        public string fenladex_preparing
        {
            get { return Accessors.EmbeddedStringReader.ReadString(272845); }
        }

        public string fenladex_previous
        {
            get { return Accessors.EmbeddedStringReader.ReadString(272888); }
        }

        public string fenladex_previous_results
        {
            get { return Accessors.EmbeddedStringReader.ReadString(272929); }
        }

        public string fenladex_previous_value
        {
            get { return Accessors.EmbeddedStringReader.ReadString(272986); }
        }

        public string fenladex_primary_key
        {
            get { return Accessors.EmbeddedStringReader.ReadString(273039); }
        }

        /// <summary>
        /// fenladex_print, fenladex_printer and fenladex_print_preview appear in that order because
        /// "printer" sorts before "printpreview" once the underscore is dropped. Their keys 273086,
        /// 273121 and 273160 follow the same order.
        /// </summary>
        public string fenladex_print
        {
            get { return Accessors.EmbeddedStringReader.ReadString(273086); }
        }

        public string fenladex_printer
        {
            get { return Accessors.EmbeddedStringReader.ReadString(273121); }
        }

        public string fenladex_print_preview
        {
            get { return Accessors.EmbeddedStringReader.ReadString(273160); }
        }

        public string fenladex_privileges
        {
            get { return Accessors.EmbeddedStringReader.ReadString(273211); }
        }

        public string fenladex_procedure
        {
            get { return Accessors.EmbeddedStringReader.ReadString(273256); }
        }

        /// <summary>
        /// This entry and fenladex_proc_log_are are not adjacent. The latter sorts as "proclogare",
        /// which places it after every "process" name, so its key 273689 comes after
        /// fenladex_processing_main_document at 273616.
        /// </summary>
        public string fenladex_procedure_logging_attribute_rules
        {
            get { return Accessors.EmbeddedStringReader.ReadString(273299); }
        }

        public string fenladex_process
        {
            get { return Accessors.EmbeddedStringReader.ReadString(273390); }
        }

        public string fenladex_processed_at
        {
            get { return Accessors.EmbeddedStringReader.ReadString(273429); }
        }

        public string fenladex_processed_flag
        {
            get { return Accessors.EmbeddedStringReader.ReadString(273478); }
        }

        public string fenladex_processing_headers_and_footers
        {
            get { return Accessors.EmbeddedStringReader.ReadString(273531); }
        }

        public string fenladex_processing_main_document
        {
            get { return Accessors.EmbeddedStringReader.ReadString(273616); }
        }

        public string fenladex_proc_log_are
        {
            get { return Accessors.EmbeddedStringReader.ReadString(273689); }
        }

        /// <summary>
        /// fenladex_product and fenladex_product_name are independent reads, with keys 273738 and
        /// 273777. The name text is not derived from the product text.
        /// </summary>
        public string fenladex_product
        {
            get { return Accessors.EmbeddedStringReader.ReadString(273738); }
        }

        public string fenladex_product_name
        {
            get { return Accessors.EmbeddedStringReader.ReadString(273777); }
        }

        public string fenladex_program
        {
            get { return Accessors.EmbeddedStringReader.ReadString(273826); }
        }

        public string fenladex_project
        {
            get { return Accessors.EmbeddedStringReader.ReadString(273865); }
        }

        public string fenladex_properties
        {
            get { return Accessors.EmbeddedStringReader.ReadString(273904); }
        }

        /// <summary>
        /// fenladex_properties precedes fenladex_property because "propertie" sorts before
        /// "property", i coming before y. Keys 273904 and 273949 follow the same order.
        /// </summary>
        public string fenladex_property
        {
            get { return Accessors.EmbeddedStringReader.ReadString(273949); }
        }

        public string fenladex_property_comparison
        {
            get { return Accessors.EmbeddedStringReader.ReadString(273990); }
        }

        /// <summary>
        /// The four fenladex_provide_file_prefix_for_ getters differ only in their key: 274053,
        /// 274154, 274247 and 274358. None takes an argument, so a caller selects the file kind by
        /// choosing the property.
        /// </summary>
        public string fenladex_provide_file_prefix_for_metadata_files
        {
            get { return Accessors.EmbeddedStringReader.ReadString(274053); }
        }

        public string fenladex_provide_file_prefix_for_seed_files
        {
            get { return Accessors.EmbeddedStringReader.ReadString(274154); }
        }

        public string fenladex_provide_file_prefix_for_specification_files
        {
            get { return Accessors.EmbeddedStringReader.ReadString(274247); }
        }

        public string fenladex_provide_file_prefix_for_translation_files
        {
            get { return Accessors.EmbeddedStringReader.ReadString(274358); }
        }

        /// <summary>
        /// This entry follows the four file-prefix entries because "providefu" sorts after
        /// "providefi". Its key 274465 continues the rising sequence.
        /// </summary>
        public string fenladex_provide_function_code_to_on_logon_dotnet
        {
            get { return Accessors.EmbeddedStringReader.ReadString(274465); }
        }

        /// <summary>
        /// The four fenladex_prr_ tip getters read keys 274570, 274619, 274686 and 274753. None of
        /// them calls another property, so each tip text stands apart from the others.
        /// </summary>
        public string fenladex_prr_code_tip
        {
            get { return Accessors.EmbeddedStringReader.ReadString(274570); }
        }

        public string fenladex_prr_current_value_tip
        {
            get { return Accessors.EmbeddedStringReader.ReadString(274619); }
        }

        public string fenladex_prr_default_value_tip
        {
            get { return Accessors.EmbeddedStringReader.ReadString(274686); }
        }

        public string fenladex_prr_description_tip
        {
            get { return Accessors.EmbeddedStringReader.ReadString(274753); }
        }

        /// <summary>
        /// fenladex_p_split_into_4tuples_not_valid sorts as "psplit". It therefore sits after the
        /// fenladex_prr_ entries and before fenladex_ptn, and its key 274816 lies between 274753
        /// and 274901.
        /// </summary>
        public string fenladex_p_split_into_4tuples_not_valid
        {
            get { return Accessors.EmbeddedStringReader.ReadString(274816); }
        }

        public string fenladex_ptn
        {
            get { return Accessors.EmbeddedStringReader.ReadString(274901); }
        }

        /// <summary>
        /// The ptnatr001 _documentation and _user_message pair uses keys 274932 and 275003. The
        /// same two-suffix pattern recurs for rctatr046, rctatr048 and rctatr238, and each pair has
        /// its own keys.
        /// </summary>
        public string fenladex_ptnatr001_documentation
        {
            get { return Accessors.EmbeddedStringReader.ReadString(274932); }
        }

        public string fenladex_ptnatr001_user_message
        {
            get { return Accessors.EmbeddedStringReader.ReadString(275003); }
        }

        public string fenladex_publication_canceled
        {
            get { return Accessors.EmbeddedStringReader.ReadString(275072); }
        }

        /// <summary>
        /// This is a distinct entry from fenladex_publication_canceled above, with key 275137 against
        /// 275072. Callers choose which one to show.
        /// </summary>
        public string fenladex_publication_canceled_close_document
        {
            get { return Accessors.EmbeddedStringReader.ReadString(275137); }
        }

        /// <summary>
        /// fenladex_publication_complete reads key 275232 and does not share a key with either
        /// canceled entry. "complete" sorts after "canceled", so it follows both.
        /// </summary>
        public string fenladex_publication_complete
        {
            get { return Accessors.EmbeddedStringReader.ReadString(275232); }
        }

        public string fenladex_publish
        {
            get { return Accessors.EmbeddedStringReader.ReadString(275297); }
        }

        public string fenladex_publish_form
        {
            get { return Accessors.EmbeddedStringReader.ReadString(275336); }
        }

        /// <summary>
        /// The supertip properties read their own keys and do not derive from the base property.
        /// fenladex_publish at 275297 and this one at 275385 are unrelated lookups.
        /// </summary>
        public string fenladex_publish_supertip
        {
            get { return Accessors.EmbeddedStringReader.ReadString(275385); }
        }

        /// <summary>
        /// fenladex_publish_to_new_model and its _supertip come after fenladex_publish_supertip
        /// because "supertip" sorts before "tonewmodel". Their keys are 275442 and 275507.
        /// </summary>
        public string fenladex_publish_to_new_model
        {
            get { return Accessors.EmbeddedStringReader.ReadString(275442); }
        }

        public string fenladex_publish_to_new_model_supertip
        {
            get { return Accessors.EmbeddedStringReader.ReadString(275507); }
        }

        /// <summary>
        /// Key 275590 precedes fenladex_purging_old_data at 275621, since "pur" is a prefix of
        /// "purging".
        /// </summary>
        public string fenladex_pur
        {
            get { return Accessors.EmbeddedStringReader.ReadString(275590); }
        }

        public string fenladex_purging_old_data
        {
            get { return Accessors.EmbeddedStringReader.ReadString(275621); }
        }

        public string fenladex_pushto
        {
            get { return Accessors.EmbeddedStringReader.ReadString(275678); }
        }

        public string fenladex_quechua
        {
            get { return Accessors.EmbeddedStringReader.ReadString(275715); }
        }

        /// <summary>
        /// fenladex_queries comes before fenladex_query because "queri" sorts before "query".
        /// fenladex_quechua precedes both, since "quec" sorts before "quer".
        /// </summary>
        public string fenladex_queries
        {
            get { return Accessors.EmbeddedStringReader.ReadString(275754); }
        }

        public string fenladex_query
        {
            get { return Accessors.EmbeddedStringReader.ReadString(275793); }
        }

        /// <summary>
        /// The capital F is part of this member name, and C# names are case sensitive. If
        /// ITranslationKeys declares this name, a property spelled with a lowercase f would not
        /// implement it.
        /// </summary>
        public string fenladex_query_export_Form
        {
            get { return Accessors.EmbeddedStringReader.ReadString(275828); }
        }

        public string fenladex_query_for_block_does_not_contain_columns
        {
            get { return Accessors.EmbeddedStringReader.ReadString(275887); }
        }

        /// <summary>
        /// fenladex_query_tool and fenladex_querytool below are two different members with different
        /// keys, 275992 and 276037. Merging or renaming either changes which text callers receive.
        /// </summary>
        public string fenladex_query_tool
        {
            get { return Accessors.EmbeddedStringReader.ReadString(275992); }
        }

        /// <summary>
        /// This one is spelled without an underscore, unlike fenladex_query_tool above. The
        /// fenladex_querytool_ entries that follow use this spelling, with the single exception of
        /// fenladex_query_tool_supertip.
        /// </summary>
        public string fenladex_querytool
        {
            get { return Accessors.EmbeddedStringReader.ReadString(276037); }
        }

        public string fenladex_querytool_administration
        {
            get { return Accessors.EmbeddedStringReader.ReadString(276080); }
        }

        public string fenladex_querytool_application_sessions
        {
            get { return Accessors.EmbeddedStringReader.ReadString(276153); }
        }

        public string fenladex_querytool_configuration
        {
            get { return Accessors.EmbeddedStringReader.ReadString(276238); }
        }

        public string fenladex_querytool_configuration_supertip
        {
            get { return Accessors.EmbeddedStringReader.ReadString(276309); }
        }

        public string fenladex_querytool_connect
        {
            get { return Accessors.EmbeddedStringReader.ReadString(276398); }
        }

        public string fenladex_querytool_connection
        {
            get { return Accessors.EmbeddedStringReader.ReadString(276457); }
        }

        public string fenladex_querytool_contents
        {
            get { return Accessors.EmbeddedStringReader.ReadString(276522); }
        }

        public string fenladex_querytool_copy
        {
            get { return Accessors.EmbeddedStringReader.ReadString(276583); }
        }

        /// <summary>
        /// fenladex_querytool_database_sessions precedes fenladex_querytool_dbms_output and
        /// fenladex_querytool_db_sessions_r, because "da" sorts before "db" and "dbm" before "dbs".
        /// The keys 276636, 276715 and 276782 rise in the same order.
        /// </summary>
        public string fenladex_querytool_database_sessions
        {
            get { return Accessors.EmbeddedStringReader.ReadString(276636); }
        }

        public string fenladex_querytool_dbms_output
        {
            get { return Accessors.EmbeddedStringReader.ReadString(276715); }
        }

        /// <summary>
        /// This entry and fenladex_querytool_database_sessions are separate reads with separate
        /// keys. Callers receive different text depending on which one they use.
        /// </summary>
        public string fenladex_querytool_db_sessions_r
        {
            get { return Accessors.EmbeddedStringReader.ReadString(276782); }
        }

        /// <summary>
        /// fenladex_querytool_db_sql_area at 276853 and fenladex_querytool_sql_area at 277932 are
        /// distinct lookups. Their keys are far apart because "dbsqlarea" and "sqlarea" sort far
        /// apart.
        /// </summary>
        public string fenladex_querytool_db_sql_area
        {
            get { return Accessors.EmbeddedStringReader.ReadString(276853); }
        }

        public string fenladex_querytool_describe
        {
            get { return Accessors.EmbeddedStringReader.ReadString(276920); }
        }

        public string fenladex_querytool_disconnect
        {
            get { return Accessors.EmbeddedStringReader.ReadString(276981); }
        }

        public string fenladex_querytool_execute
        {
            get { return Accessors.EmbeddedStringReader.ReadString(277046); }
        }

        public string fenladex_querytool_exit
        {
            get { return Accessors.EmbeddedStringReader.ReadString(277105); }
        }

        public string fenladex_querytool_explain_plan
        {
            get { return Accessors.EmbeddedStringReader.ReadString(277158); }
        }

        public string fenladex_querytool_file
        {
            get { return Accessors.EmbeddedStringReader.ReadString(277227); }
        }

        public string fenladex_querytool_help
        {
            get { return Accessors.EmbeddedStringReader.ReadString(277280); }
        }

        public string fenladex_querytool_help_supertip
        {
            get { return Accessors.EmbeddedStringReader.ReadString(277333); }
        }

        public string fenladex_querytool_history
        {
            get { return Accessors.EmbeddedStringReader.ReadString(277404); }
        }

        public string fenladex_querytool_open_template
        {
            get { return Accessors.EmbeddedStringReader.ReadString(277463); }
        }

        public string fenladex_querytool_preferences
        {
            get { return Accessors.EmbeddedStringReader.ReadString(277534); }
        }

        public string fenladex_querytool_preferences_supertip
        {
            get { return Accessors.EmbeddedStringReader.ReadString(277601); }
        }

        public string fenladex_querytool_results
        {
            get { return Accessors.EmbeddedStringReader.ReadString(277686); }
        }

        public string fenladex_querytool_save_wa
        {
            get { return Accessors.EmbeddedStringReader.ReadString(277745); }
        }

        public string fenladex_querytool_sessions
        {
            get { return Accessors.EmbeddedStringReader.ReadString(277804); }
        }

        public string fenladex_querytool_space_usage
        {
            get { return Accessors.EmbeddedStringReader.ReadString(277865); }
        }

        public string fenladex_querytool_sql_area
        {
            get { return Accessors.EmbeddedStringReader.ReadString(277932); }
        }

        /// <summary>
        /// The spelling with an underscore differs from the neighbouring fenladex_querytool_ entries,
        /// yet its key, 277993, still sits in declaration order between 277932 and 278056.
        /// </summary>
        public string fenladex_query_tool_supertip
        {
            get { return Accessors.EmbeddedStringReader.ReadString(277993); }
        }

        public string fenladex_querytool_template
        {
            get { return Accessors.EmbeddedStringReader.ReadString(278056); }
        }

        public string fenladex_querytool_templates
        {
            get { return Accessors.EmbeddedStringReader.ReadString(278117); }
        }

        public string fenladex_querytool_trace_activity
        {
            get { return Accessors.EmbeddedStringReader.ReadString(278180); }
        }

        public string fenladex_querytool_view_list
        {
            get { return Accessors.EmbeddedStringReader.ReadString(278253); }
        }

        /// <summary>
        /// fenladex_querytool_view_list precedes fenladex_querytool_views because "viewl" sorts
        /// before "views". Their keys are 278253 and 278316.
        /// </summary>
        public string fenladex_querytool_views
        {
            get { return Accessors.EmbeddedStringReader.ReadString(278316); }
        }

        public string fenladex_querytool_window
        {
            get { return Accessors.EmbeddedStringReader.ReadString(278371); }
        }

        /// <summary>
        /// This entry comes after every fenladex_querytool_ entry rather than beside
        /// fenladex_query_tool. As "queryused" it sorts after "querytoolwindow", and its key 278428
        /// is larger than 278371.
        /// </summary>
        public string fenladex_query_used_to_determine_problem
        {
            get { return Accessors.EmbeddedStringReader.ReadString(278428); }
        }

        /// <summary>
        /// fenladex_question follows every query entry because "quer" sorts before "ques". Its key
        /// is 278515.
        /// </summary>
        public string fenladex_question
        {
            get { return Accessors.EmbeddedStringReader.ReadString(278515); }
        }

        public string fenladex_quickstart_wizard_form
        {
            get { return Accessors.EmbeddedStringReader.ReadString(278556); }
        }

        public string fenladex_rct
        {
            get { return Accessors.EmbeddedStringReader.ReadString(278625); }
        }

        /// <summary>
        /// fenladex_rct_all precedes fenladex_rctatr046_documentation because "rctall" sorts before
        /// "rctatr". Its key 278656 lies between 278625 and 278695.
        /// </summary>
        public string fenladex_rct_all
        {
            get { return Accessors.EmbeddedStringReader.ReadString(278656); }
        }

        public string fenladex_rctatr046_documentation
        {
            get { return Accessors.EmbeddedStringReader.ReadString(278695); }
        }

        public string fenladex_rctatr046_user_message
        {
            get { return Accessors.EmbeddedStringReader.ReadString(278766); }
        }

        public string fenladex_rctatr048_documentation
        {
            get { return Accessors.EmbeddedStringReader.ReadString(278835); }
        }

        public string fenladex_rctatr048_user_message
        {
            get { return Accessors.EmbeddedStringReader.ReadString(278906); }
        }

        public string fenladex_rctatr238_documentation
        {
            get { return Accessors.EmbeddedStringReader.ReadString(278975); }
        }

        public string fenladex_rctatr238_user_message
        {
            get { return Accessors.EmbeddedStringReader.ReadString(279046); }
        }

        public string fenladex_read
        {
            get { return Accessors.EmbeddedStringReader.ReadString(279115); }
        }

        public string fenladex_read_more
        {
            get { return Accessors.EmbeddedStringReader.ReadString(279148); }
        }

        /// <summary>
        /// The button supertip reads key 279191 on its own. Its text is not built by appending to
        /// fenladex_read_more's text at 279148.
        /// </summary>
        public string fenladex_read_more_button_supertip
        {
            get { return Accessors.EmbeddedStringReader.ReadString(279191); }
        }

        /// <summary>
        /// fenladex_read_only follows fenladex_read_more_button_supertip because "readmore" sorts
        /// before "readonly".
        /// </summary>
        public string fenladex_read_only
        {
            get { return Accessors.EmbeddedStringReader.ReadString(279266); }
        }

        public string fenladex_redo
        {
            get { return Accessors.EmbeddedStringReader.ReadString(279309); }
        }

        public string fenladex_ref_columns
        {
            get { return Accessors.EmbeddedStringReader.ReadString(279342); }
        }

        /// <summary>
        /// The _l and _v suffixes name separate interface members with their own keys, 279389 and
        /// 279440. Nothing here links them to fenladex_ref_columns at 279342.
        /// </summary>
        public string fenladex_ref_columns_l
        {
            get { return Accessors.EmbeddedStringReader.ReadString(279389); }
        }

        public string fenladex_ref_columns_v
        {
            get { return Accessors.EmbeddedStringReader.ReadString(279440); }
        }

        public string fenladex_ref_constraint
        {
            get { return Accessors.EmbeddedStringReader.ReadString(279491); }
        }

        public string fenladex_ref_constraint_details
        {
            get { return Accessors.EmbeddedStringReader.ReadString(279544); }
        }

        /// <summary>
        /// fenladex_ref_constraint_details, fenladex_ref_constraint_list and
        /// fenladex_ref_constraints follow one another because "refconstraintd" sorts before
        /// "refconstraintl", which sorts before "refconstraints". Their keys are 279544, 279613 and
        /// 279676.
        /// </summary>
        public string fenladex_ref_constraint_list
        {
            get { return Accessors.EmbeddedStringReader.ReadString(279613); }
        }

        public string fenladex_ref_constraints
        {
            get { return Accessors.EmbeddedStringReader.ReadString(279676); }
        }

        public string fenladex_ref_constraints_role_from
        {
            get { return Accessors.EmbeddedStringReader.ReadString(279731); }
        }

        /// <summary>
        /// The role_from and role_to entries are independent reads, with keys 279731 and 279806. A
        /// caller needing both makes two ReadString calls.
        /// </summary>
        public string fenladex_ref_constraints_role_to
        {
            get { return Accessors.EmbeddedStringReader.ReadString(279806); }
        }

        /// <summary>
        /// This details entry and the list entry below have keys separate from
        /// fenladex_ref_constraint_details and fenladex_ref_constraint_list.
        /// </summary>
        public string fenladex_ref_constraint_vvr_details
        {
            get { return Accessors.EmbeddedStringReader.ReadString(279877); }
        }

        public string fenladex_ref_constraint_vvr_list
        {
            get { return Accessors.EmbeddedStringReader.ReadString(279954); }
        }

        public string fenladex_reference
        {
            // fenladex_reference follows the vvr entries because "refc" sorts before "refe". Key
            // 280025 comes after 279954.
            get { return Accessors.EmbeddedStringReader.ReadString(280025); }
        }

        /// <summary>
        /// fenladex_referential_constraint and fenladex_ref_constraint are different members with
        /// different keys, 280068 and 279491. They are not aliases.
        /// </summary>
        public string fenladex_referential_constraint
        {
            get { return Accessors.EmbeddedStringReader.ReadString(280068); }
        }

        public string fenladex_referential_constraints
        {
            get { return Accessors.EmbeddedStringReader.ReadString(280137); }
        }

        public string fenladex_ref_key
        {
            // fenladex_ref_key and fenladex_ref_keys come after fenladex_referential_constraints,
            // not beside fenladex_ref_columns. As "refkey" they sort after "referential", so their
            // keys 280208 and 280247 exceed 280137.
            get { return Accessors.EmbeddedStringReader.ReadString(280208); }
        }

        public string fenladex_ref_keys
        {
            get { return Accessors.EmbeddedStringReader.ReadString(280247); }
        }

        public string fenladex_refresh
        {
            get { return Accessors.EmbeddedStringReader.ReadString(280288); }
        }

        public string fenladex_refresh_button
        {
            // fenladex_refresh_button reads key 280327 separately from fenladex_refresh at 280288.
            // Callers choose the button wording by picking this property.
            get { return Accessors.EmbeddedStringReader.ReadString(280327); }
        }

        public string fenladex_refreshing_model_metadata
        {
            get { return Accessors.EmbeddedStringReader.ReadString(280380); }
        }

        public string fenladex_refreshing_system_info
        {
            get { return Accessors.EmbeddedStringReader.ReadString(280455); }
        }

        public string fenladex_refresh_once
        {
            get { return Accessors.EmbeddedStringReader.ReadString(280524); }
        }

        public string fenladex_ref_table
        {
            // fenladex_ref_table follows fenladex_refresh_once because "refr" sorts before "reft".
            // Its key 280573 follows 280524.
            get { return Accessors.EmbeddedStringReader.ReadString(280573); }
        }

        public string fenladex_ref_tables
        {
            get { return Accessors.EmbeddedStringReader.ReadString(280616); }
        }

        public string fenladex_registering_pending_changes
        {
            // fenladex_registering_pending_changes precedes fenladex_register_interactions
            // because, after "registerin", g sorts before t. Keys 280661 and 280740 follow that
            // order.
            get { return Accessors.EmbeddedStringReader.ReadString(280661); }
        }

        public string fenladex_register_interactions
        {
            get { return Accessors.EmbeddedStringReader.ReadString(280740); }
        }

        public string fenladex_register_transactions
        {
            get { return Accessors.EmbeddedStringReader.ReadString(280807); }
        }

        public string fenladex_relatively_large_in_par
        {
            get { return Accessors.EmbeddedStringReader.ReadString(280874); }
        }

        public string fenladex_remark_no_connection
        {
            // The three fenladex_remark_ getters, at 280945, 281010 and 281093, do not inspect any
            // connection state. The caller decides which remark applies and reads that property.
            get { return Accessors.EmbeddedStringReader.ReadString(280945); }
        }

        public string fenladex_remark_no_connection_settings
        {
            get { return Accessors.EmbeddedStringReader.ReadString(281010); }
        }

        public string fenladex_remark_unknown_connection_type
        {
            get { return Accessors.EmbeddedStringReader.ReadString(281093); }
        }

        public string fenladex_remember_password
        {
            get { return Accessors.EmbeddedStringReader.ReadString(281178); }
        }

        public string fenladex_remember_password_supertip
        {
            // The supertip reads 281237, a key of its own. fenladex_remember_user follows both
            // password entries because "rememberp" sorts before "rememberu".
            get { return Accessors.EmbeddedStringReader.ReadString(281237); }
        }

        public string fenladex_remember_user
        {
            get { return Accessors.EmbeddedStringReader.ReadString(281314); }
        }

        /// <summary>
        /// This is the last member and has the largest key, 281365. It follows the
        /// fenladex_remember_ entries because "remo" sorts after "reme".
        /// </summary>
        public string fenladex_remote_connection_name
        {
            get { return Accessors.EmbeddedStringReader.ReadString(281365); }
        }
    }
}
