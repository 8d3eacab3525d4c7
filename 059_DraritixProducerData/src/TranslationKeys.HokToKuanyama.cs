using Draritix.Data;

namespace Draritix.Producer.Data
{
  /// <summary>
  /// Provider for language specific field names, messages and values.
  /// </summary>
  public partial class TranslationKeys : Draritix.Data.ITranslationKeys
  {
    ///<summary>
    /// HOK_LOAD_ORDER_TIP
    ///</summary>
    public string fenladex_hok_load_order_tip
    {
      // Every getter in this class returns the exact text of its own member name. The value is
      // used as the lookup key, so a caller can go from property to key without any mapping table.
      // The literal and the member name must stay identical. Change only one and the key no longer
      // matches its member, and lookups under the old text find nothing.
      get { return "fenladex_hok_load_order_tip" ; }
    }

    ///<summary>
    /// HOK_LOCATION_URL_TIP
    ///</summary>
    public string fenladex_hok_location_url_tip
    {
      // The tip keys sit beside the key of the item they describe and share its stem. Keep the
      // stem the same when renaming so the pair stays together.
      get { return "fenladex_hok_location_url_tip" ; }
    }

    ///<summary>
    /// HOME_TAB
    ///</summary>
    public string fenladex_home_tab
    {
      // String literals are interned by the runtime, so each call returns the same instance and
      // allocates nothing. The value is never null or empty.
      get { return "fenladex_home_tab" ; }
    }

    ///<summary>
    /// HOOK
    ///</summary>
    public string fenladex_hook
    {
      get { return "fenladex_hook" ; }
    }

    ///<summary>
    /// HOOKS
    ///</summary>
    public string fenladex_hooks
    {
      get { return "fenladex_hooks" ; }
    }

    ///<summary>
    /// HTML
    ///</summary>
    public string fenladex_html
    {
      get { return "fenladex_html" ; }
    }

    ///<summary>
    /// HTML_WITH_FILE_PATTERN
    ///</summary>
    public string fenladex_html_with_file_pattern
    {
      get { return "fenladex_html_with_file_pattern" ; }
    }

    ///<summary>
    /// HUNGARIAN
    ///</summary>
    public string fenladex_hungarian
    {
      get { return "fenladex_hungarian" ; }
    }

    ///<summary>
    /// IAN
    ///</summary>
    public string fenladex_ian
    {
      get { return "fenladex_ian" ; }
    }

    ///<summary>
    /// IAN_ALL
    ///</summary>
    public string fenladex_ian_all
    {
      get { return "fenladex_ian_all" ; }
    }

    ///<summary>
    /// IBM_DB2_UDB
    ///</summary>
    public string fenladex_ibm_db2_udb
    {
      // The IBM DB2 keys share one stem and differ only by suffix. The prefix, sample, driver and
      // help variants each return a separate key, so each can be translated on its own.
      get { return "fenladex_ibm_db2_udb" ; }
    }

    ///<summary>
    /// IBM_DB2_UDB_CONNECTION_NAME_PREFIX
    ///</summary>
    public string fenladex_ibm_db2_udb_connection_name_prefix
    {
      // This returns the key for the connection name prefix, not the prefix itself. Any text built
      // from it comes from the looked-up translation.
      get { return "fenladex_ibm_db2_udb_connection_name_prefix" ; }
    }

    ///<summary>
    /// IBM_DB2_UDB_CONNECTION_SAMPLE
    ///</summary>
    public string fenladex_ibm_db2_udb_connection_sample
    {
      get { return "fenladex_ibm_db2_udb_connection_sample" ; }
    }

    ///<summary>
    /// IBM_DB2_UDB_DOWNLOAD_DRIVER_URL
    ///</summary>
    public string fenladex_ibm_db2_udb_download_driver_url
    {
      // Even keys named for a URL return only the key text. The address itself is whatever the
      // translation holds under this key.
      get { return "fenladex_ibm_db2_udb_download_driver_url" ; }
    }

    ///<summary>
    /// IBM_DB2_UDB_HELP_URL
    ///</summary>
    public string fenladex_ibm_db2_udb_help_url
    {
      get { return "fenladex_ibm_db2_udb_help_url" ; }
    }

    ///<summary>
    /// IC_CANNOT_PUBLISH_TO_SAME_LOCATION
    ///</summary>
    public string fenladex_ic_cannot_publish_to_same_location
    {
      // The "ic" keys keep the lowercase stem of the member name in their value, matching the rule
      // that the value equals the member name.
      get { return "fenladex_ic_cannot_publish_to_same_location" ; }
    }

    ///<summary>
    /// ICELANDIC
    ///</summary>
    public string fenladex_icelandic
    {
      get { return "fenladex_icelandic" ; }
    }

    ///<summary>
    /// ICN
    ///</summary>
    public string fenladex_icn
    {
      get { return "fenladex_icn" ; }
    }

    ///<summary>
    /// ICN_ALL
    ///</summary>
    public string fenladex_icn_all
    {
      get { return "fenladex_icn_all" ; }
    }

    ///<summary>
    /// ICNATR235_DOCUMENTATION
    ///</summary>
    public string fenladex_icnatr235_documentation
    {
      // The documentation and user message keys come in pairs with the same numbered stem. Adding
      // one half without the other leaves a numbered entry with only one of its two texts.
      get { return "fenladex_icnatr235_documentation" ; }
    }

    ///<summary>
    /// ICNATR235_USER_MESSAGE
    ///</summary>
    public string fenladex_icnatr235_user_message
    {
      // The second half of the pair that starts at the documentation key with the same number.
      get { return "fenladex_icnatr235_user_message" ; }
    }

    ///<summary>
    /// ICON_URL
    ///</summary>
    public string fenladex_icon_url
    {
      get { return "fenladex_icon_url" ; }
    }

    ///<summary>
    /// ICON_URLS
    ///</summary>
    public string fenladex_icon_urls
    {
      get { return "fenladex_icon_urls" ; }
    }

    ///<summary>
    /// IC_REPOSITORY_EXPECTED
    ///</summary>
    public string fenladex_ic_repository_expected
    {
      get { return "fenladex_ic_repository_expected" ; }
    }

    ///<summary>
    /// ID
    ///</summary>
    public string fenladex_id
    {
      get { return "fenladex_id" ; }
    }

    ///<summary>
    /// ID_CAN_NOT_BE_CHANGED
    ///</summary>
    public string fenladex_id_can_not_be_changed
    {
      get { return "fenladex_id_can_not_be_changed" ; }
    }

    ///<summary>
    /// IDENTIFIER
    ///</summary>
    public string fenladex_identifier
    {
      get { return "fenladex_identifier" ; }
    }

    ///<summary>
    /// IDO
    ///</summary>
    public string fenladex_ido
    {
      get { return "fenladex_ido" ; }
    }

    ///<summary>
    /// IDS
    ///</summary>
    public string fenladex_ids
    {
      get { return "fenladex_ids" ; }
    }

    ///<summary>
    /// IDX
    ///</summary>
    public string fenladex_idx
    {
      get { return "fenladex_idx" ; }
    }

    ///<summary>
    /// IDX_ALL
    ///</summary>
    public string fenladex_idx_all
    {
      // The "_all" keys are separate from their singular stem, so the singular and plural labels
      // can be translated differently.
      get { return "fenladex_idx_all" ; }
    }

    ///<summary>
    /// IDXATR044_DOCUMENTATION
    ///</summary>
    public string fenladex_idxatr044_documentation
    {
      // The number in this key is part of the key text. Renumbering it makes it a different key.
      get { return "fenladex_idxatr044_documentation" ; }
    }

    ///<summary>
    /// IDXATR044_USER_MESSAGE
    ///</summary>
    public string fenladex_idxatr044_user_message
    {
      get { return "fenladex_idxatr044_user_message" ; }
    }

    ///<summary>
    /// IDXATR054_DOCUMENTATION
    ///</summary>
    public string fenladex_idxatr054_documentation
    {
      get { return "fenladex_idxatr054_documentation" ; }
    }

    ///<summary>
    /// IDXATR054_USER_MESSAGE
    ///</summary>
    public string fenladex_idxatr054_user_message
    {
      get { return "fenladex_idxatr054_user_message" ; }
    }

    ///<summary>
    /// IDXATR055_DOCUMENTATION
    ///</summary>
    public string fenladex_idxatr055_documentation
    {
      get { return "fenladex_idxatr055_documentation" ; }
    }

    ///<summary>
    /// IDXATR055_USER_MESSAGE
    ///</summary>
    public string fenladex_idxatr055_user_message
    {
      get { return "fenladex_idxatr055_user_message" ; }
    }

    ///<summary>
    /// IDXATR234_DOCUMENTATION
    ///</summary>
    public string fenladex_idxatr234_documentation
    {
      get { return "fenladex_idxatr234_documentation" ; }
    }

    ///<summary>
    /// IDXATR234_USER_MESSAGE
    ///</summary>
    public string fenladex_idxatr234_user_message
    {
      get { return "fenladex_idxatr234_user_message" ; }
    }

    ///<summary>
    /// IDX_ID
    ///</summary>
    public string fenladex_idx_id
    {
      get { return "fenladex_idx_id" ; }
    }

    ///<summary>
    /// IEA_MODEL_VERSION_TO_HIGH
    ///</summary>
    public string fenladex_iea_model_version_to_high
    {
      // The member name and the key text are spelled the same. Any change to the spelling must be
      // made in both at once.
      get { return "fenladex_iea_model_version_to_high" ; }
    }

    ///<summary>
    /// IGBO
    ///</summary>
    public string fenladex_igbo
    {
      get { return "fenladex_igbo" ; }
    }

    ///<summary>
    /// IMAGE
    ///</summary>
    public string fenladex_image
    {
      get { return "fenladex_image" ; }
    }

    ///<summary>
    /// IMAGES
    ///</summary>
    public string fenladex_images
    {
      get { return "fenladex_images" ; }
    }

    ///<summary>
    /// IMPLEMENTATION
    ///</summary>
    public string fenladex_implementation
    {
      get { return "fenladex_implementation" ; }
    }

    ///<summary>
    /// IMPLEMENTATION_KEYWORDS
    ///</summary>
    public string fenladex_implementation_keywords
    {
      get { return "fenladex_implementation_keywords" ; }
    }

    ///<summary>
    /// IMPLEMENTATION_NAME
    ///</summary>
    public string fenladex_implementation_name
    {
      get { return "fenladex_implementation_name" ; }
    }

    ///<summary>
    /// IMPLEMENTATION_NAMES
    ///</summary>
    public string fenladex_implementation_names
    {
      get { return "fenladex_implementation_names" ; }
    }

    ///<summary>
    /// IMPLEMENTATION_ORDER
    ///</summary>
    public string fenladex_implementation_order
    {
      get { return "fenladex_implementation_order" ; }
    }

    ///<summary>
    /// IMPLEMENTATION_ORDERS
    ///</summary>
    public string fenladex_implementation_orders
    {
      get { return "fenladex_implementation_orders" ; }
    }

    ///<summary>
    /// IMPLEMENTATIONS
    ///</summary>
    public string fenladex_implementations
    {
      get { return "fenladex_implementations" ; }
    }

    ///<summary>
    /// IMPLEMENTATION_XLS_RPT
    ///</summary>
    public string fenladex_implementation_xls_rpt
    {
      get { return "fenladex_implementation_xls_rpt" ; }
    }

    ///<summary>
    /// IMPORT_DOCUMENT
    ///</summary>
    public string fenladex_import_document
    {
      get { return "fenladex_import_document" ; }
    }

    ///<summary>
    /// IMPORT_MODEL
    ///</summary>
    public string fenladex_import_model
    {
      get { return "fenladex_import_model" ; }
    }

    ///<summary>
    /// IN
    ///</summary>
    public string fenladex_in
    {
      get { return "fenladex_in" ; }
    }

    ///<summary>
    /// INCLUDE
    ///</summary>
    public string fenladex_include
    {
      get { return "fenladex_include" ; }
    }

    ///<summary>
    /// INCLUDE_CALC_VALUE_FLAG
    ///</summary>
    public string fenladex_include_calc_value_flag
    {
      // The flag and prefix keys for the same stem are distinct entries, even though they label
      // related settings.
      get { return "fenladex_include_calc_value_flag" ; }
    }

    ///<summary>
    /// INCLUDE_CALC_VALUE_PREFIX
    ///</summary>
    public string fenladex_include_calc_value_prefix
    {
      get { return "fenladex_include_calc_value_prefix" ; }
    }

    ///<summary>
    /// INCLUDE_COLUMN_FLAG
    ///</summary>
    public string fenladex_include_column_flag
    {
      get { return "fenladex_include_column_flag" ; }
    }

    ///<summary>
    /// INCLUDE_COLUMN_HEADERS
    ///</summary>
    public string fenladex_include_column_headers
    {
      get { return "fenladex_include_column_headers" ; }
    }

    ///<summary>
    /// INCLUDE_FEEDBACK_INFORMATION
    ///</summary>
    public string fenladex_include_feedback_information
    {
      get { return "fenladex_include_feedback_information" ; }
    }

    ///<summary>
    /// INCLUDE_IN_GLOSSARY
    ///</summary>
    public string fenladex_include_in_glossary
    {
      get { return "fenladex_include_in_glossary" ; }
    }

    ///<summary>
    /// INCLUDE_IN_RESOURCE
    ///</summary>
    public string fenladex_include_in_resource
    {
      get { return "fenladex_include_in_resource" ; }
    }

    ///<summary>
    /// INCLUDE_NK_COLUMN_FLAG
    ///</summary>
    public string fenladex_include_nk_column_flag
    {
      get { return "fenladex_include_nk_column_flag" ; }
    }

    ///<summary>
    /// INCLUDE_NK_COLUMNS
    ///</summary>
    public string fenladex_include_nk_columns
    {
      get { return "fenladex_include_nk_columns" ; }
    }

    ///<summary>
    /// INCLUDE_SQL_STATEMENT
    ///</summary>
    public string fenladex_include_sql_statement
    {
      get { return "fenladex_include_sql_statement" ; }
    }

    ///<summary>
    /// INCREMENT_ALONG_X
    ///</summary>
    public string fenladex_increment_along_x
    {
      get { return "fenladex_increment_along_x" ; }
    }

    ///<summary>
    /// INCREMENT_ALONG_Y
    ///</summary>
    public string fenladex_increment_along_y
    {
      get { return "fenladex_increment_along_y" ; }
    }

    ///<summary>
    /// INCREMENT_ALONG_Z
    ///</summary>
    public string fenladex_increment_along_z
    {
      get { return "fenladex_increment_along_z" ; }
    }

    ///<summary>
    /// INDEX
    ///</summary>
    public string fenladex_index
    {
      get { return "fenladex_index" ; }
    }

    ///<summary>
    /// INDEX_COLUMN
    ///</summary>
    public string fenladex_index_column
    {
      get { return "fenladex_index_column" ; }
    }

    ///<summary>
    /// INDEX_COLUMN_DETAILS
    ///</summary>
    public string fenladex_index_column_details
    {
      get { return "fenladex_index_column_details" ; }
    }

    ///<summary>
    /// INDEX_COLUMN_LIST
    ///</summary>
    public string fenladex_index_column_list
    {
      get { return "fenladex_index_column_list" ; }
    }

    ///<summary>
    /// INDEX_COLUMNS
    ///</summary>
    public string fenladex_index_columns
    {
      get { return "fenladex_index_columns" ; }
    }

    ///<summary>
    /// INDEX_DETAILS
    ///</summary>
    public string fenladex_index_details
    {
      get { return "fenladex_index_details" ; }
    }

    ///<summary>
    /// INDEXES
    ///</summary>
    public string fenladex_indexes
    {
      get { return "fenladex_indexes" ; }
    }

    ///<summary>
    /// INDEX_LIST
    ///</summary>
    public string fenladex_index_list
    {
      get { return "fenladex_index_list" ; }
    }

    ///<summary>
    /// INDONESIAN
    ///</summary>
    public string fenladex_indonesian
    {
      get { return "fenladex_indonesian" ; }
    }

    ///<summary>
    /// INFLUENCES_INSERT_FLAG
    ///</summary>
    public string fenladex_influences_insert_flag
    {
      get { return "fenladex_influences_insert_flag" ; }
    }

    ///<summary>
    /// INITIAL_CASE
    ///</summary>
    public string fenladex_initial_case
    {
      get { return "fenladex_initial_case" ; }
    }

    ///<summary>
    /// INSERT
    ///</summary>
    public string fenladex_insert
    {
      get { return "fenladex_insert" ; }
    }

    ///<summary>
    /// INSERT_FLAG
    ///</summary>
    public string fenladex_insert_flag
    {
      get { return "fenladex_insert_flag" ; }
    }

    ///<summary>
    /// INSERT_FLAGS
    ///</summary>
    public string fenladex_insert_flags
    {
      get { return "fenladex_insert_flags" ; }
    }

    ///<summary>
    /// INSERT_IS_NOT_ALLOWED
    ///</summary>
    public string fenladex_insert_is_not_allowed
    {
      get { return "fenladex_insert_is_not_allowed" ; }
    }

    ///<summary>
    /// INSERT_SC
    ///</summary>
    public string fenladex_insert_sc
    {
      get { return "fenladex_insert_sc" ; }
    }

    ///<summary>
    /// INSERT_SQL_FROM_DMS
    ///</summary>
    public string fenladex_insert_sql_from_dms
    {
      get { return "fenladex_insert_sql_from_dms" ; }
    }

    ///<summary>
    /// INSERT_SQL_FROM_FILE
    ///</summary>
    public string fenladex_insert_sql_from_file
    {
      get { return "fenladex_insert_sql_from_file" ; }
    }

    ///<summary>
    /// INSERT_STATEMENTS
    ///</summary>
    public string fenladex_insert_statements
    {
      get { return "fenladex_insert_statements" ; }
    }

    ///<summary>
    /// INSTALLATION
    ///</summary>
    public string fenladex_installation
    {
      get { return "fenladex_installation" ; }
    }

    ///<summary>
    /// INSTALLATIONS
    ///</summary>
    public string fenladex_installations
    {
      get { return "fenladex_installations" ; }
    }

    ///<summary>
    /// INSTALL_DATABASE
    ///</summary>
    public string fenladex_install_database
    {
      get { return "fenladex_install_database" ; }
    }

    ///<summary>
    /// INSTALL_DATABASE_SUPERTIP
    ///</summary>
    public string fenladex_install_database_supertip
    {
      // The supertip key is separate from the plain install database key, so the longer tip text
      // can differ from the short label.
      get { return "fenladex_install_database_supertip" ; }
    }

    ///<summary>
    /// INSTALL_LOCATION
    ///</summary>
    public string fenladex_install_location
    {
      get { return "fenladex_install_location" ; }
    }

    ///<summary>
    /// INSTRUCTIONS
    ///</summary>
    public string fenladex_instructions
    {
      get { return "fenladex_instructions" ; }
    }

    ///<summary>
    /// INTERACTION
    ///</summary>
    public string fenladex_interaction
    {
      get { return "fenladex_interaction" ; }
    }

    ///<summary>
    /// INTERACTION_DETAILS
    ///</summary>
    public string fenladex_interaction_details
    {
      get { return "fenladex_interaction_details" ; }
    }

    ///<summary>
    /// INTERACTION_LIST
    ///</summary>
    public string fenladex_interaction_list
    {
      get { return "fenladex_interaction_list" ; }
    }

    ///<summary>
    /// INTERACTION_NUMBER
    ///</summary>
    public string fenladex_interaction_number
    {
      get { return "fenladex_interaction_number" ; }
    }

    ///<summary>
    /// INTERACTION_NUMBERS
    ///</summary>
    public string fenladex_interaction_numbers
    {
      get { return "fenladex_interaction_numbers" ; }
    }

    ///<summary>
    /// INTERACTIONS
    ///</summary>
    public string fenladex_interactions
    {
      get { return "fenladex_interactions" ; }
    }

    ///<summary>
    /// INTERLINGUA
    ///</summary>
    public string fenladex_interlingua
    {
      get { return "fenladex_interlingua" ; }
    }

    ///<summary>
    /// INTERLINGUE
    ///</summary>
    public string fenladex_interlingue
    {
      get { return "fenladex_interlingue" ; }
    }

    ///<summary>
    /// INTERNAL_ERROR
    ///</summary>
    public string fenladex_internal_error
    {
      get { return "fenladex_internal_error" ; }
    }

    ///<summary>
    /// INTERNAL_ERROR_DELETE_MUST_PROCESS_EXACTLY_ONE
    ///</summary>
    public string fenladex_internal_error_delete_must_process_exactly_one
    {
      // This key and the one below differ only by "exactly_one" versus "exactly_1_id". They are
      // two separate entries and must not be merged.
      get { return "fenladex_internal_error_delete_must_process_exactly_one" ; }
    }

    ///<summary>
    /// INTERNAL_ERROR_DELETE_MUST_PROCESS_EXACTLY_1_ID
    ///</summary>
    public string fenladex_internal_error_delete_must_process_exactly_1_id
    {
      // A different key from the one above. Its value carries the digit 1 exactly as written in
      // the member name.
      get { return "fenladex_internal_error_delete_must_process_exactly_1_id" ; }
    }

    ///<summary>
    /// INTERNAL_ERROR_UPDATE_MUST_PROCESS_EXACTLY_ONE
    ///</summary>
    public string fenladex_internal_error_update_must_process_exactly_one
    {
      // The update pair mirrors the delete pair above. Each of the four keys is looked up on its
      // own.
      get { return "fenladex_internal_error_update_must_process_exactly_one" ; }
    }

    ///<summary>
    /// INTERNAL_ERROR_UPDATE_MUST_PROCESS_EXACTLY_1_ID
    ///</summary>
    public string fenladex_internal_error_update_must_process_exactly_1_id
    {
      get { return "fenladex_internal_error_update_must_process_exactly_1_id" ; }
    }

    ///<summary>
    /// INTRODUCTION_GIVE_FEEDBACK
    ///</summary>
    public string fenladex_introduction_give_feedback
    {
      get { return "fenladex_introduction_give_feedback" ; }
    }

    ///<summary>
    /// INUKTITUT
    ///</summary>
    public string fenladex_inuktitut
    {
      get { return "fenladex_inuktitut" ; }
    }

    ///<summary>
    /// INUPIAQ
    ///</summary>
    public string fenladex_inupiaq
    {
      get { return "fenladex_inupiaq" ; }
    }

    ///<summary>
    /// INVALID_CAN_NOT_ALTER_AUDIT
    ///</summary>
    public string fenladex_invalid_can_not_alter_audit
    {
      get { return "fenladex_invalid_can_not_alter_audit" ; }
    }

    ///<summary>
    /// INVALID_FLAG_VALUE
    ///</summary>
    public string fenladex_invalid_flag_value
    {
      get { return "fenladex_invalid_flag_value" ; }
    }

    ///<summary>
    /// INVALID_LICENSE
    ///</summary>
    public string fenladex_invalid_license
    {
      get { return "fenladex_invalid_license" ; }
    }

    ///<summary>
    /// INVALID_MSG_FORMAT
    ///</summary>
    public string fenladex_invalid_msg_format
    {
      get { return "fenladex_invalid_msg_format" ; }
    }

    ///<summary>
    /// INVALID_PASSWORD_USER_MESSAGE
    ///</summary>
    public string fenladex_invalid_password_user_message
    {
      // This returns the key of the message, not a password or any part of one.
      get { return "fenladex_invalid_password_user_message" ; }
    }

    ///<summary>
    /// INVALID_SYNTAX
    ///</summary>
    public string fenladex_invalid_syntax
    {
      get { return "fenladex_invalid_syntax" ; }
    }

    ///<summary>
    /// DRARITIX_COMPOSITION
    ///</summary>
    public string fenladex_draritix_composition
    {
      // The product name keys are grouped here, not in strict alphabetical order. Position in the
      // class has no effect on the returned key.
      get { return "fenladex_draritix_composition" ; }
    }

    ///<summary>
    /// DRARITIX_COMPOSITION_FOR_POWERPOINT
    ///</summary>
    public string fenladex_draritix_composition_for_powerpoint
    {
      // The "_for_powerpoint" suffix makes this a key distinct from the plain composition key.
      get { return "fenladex_draritix_composition_for_powerpoint" ; }
    }

    ///<summary>
    /// DRARITIX_CONTROL
    ///</summary>
    public string fenladex_draritix_control
    {
      get { return "fenladex_draritix_control" ; }
    }

    ///<summary>
    /// DRARITIX_ESTATE
    ///</summary>
    public string fenladex_draritix_estate
    {
      get { return "fenladex_draritix_estate" ; }
    }

    ///<summary>
    /// DRARITIX_ESTATE_OR_VISION
    ///</summary>
    public string fenladex_draritix_estate_or_vision
    {
      // A combined label key with its own entry. It is not built from the estate key and the
      // vision key.
      get { return "fenladex_draritix_estate_or_vision" ; }
    }

    ///<summary>
    /// DRARITIX_ESTATE_SAMPLES
    ///</summary>
    public string fenladex_draritix_estate_samples
    {
      get { return "fenladex_draritix_estate_samples" ; }
    }

    ///<summary>
    /// DRARITIX_NEWS
    ///</summary>
    public string fenladex_draritix_news
    {
      get { return "fenladex_draritix_news" ; }
    }

    ///<summary>
    /// DRARITIX_PRODUCER
    ///</summary>
    public string fenladex_draritix_producer
    {
      get { return "fenladex_draritix_producer" ; }
    }

    ///<summary>
    /// DRARITIX_QUERY_TOOL
    ///</summary>
    public string fenladex_draritix_query_tool
    {
      get { return "fenladex_draritix_query_tool" ; }
    }

    ///<summary>
    /// DRARITIX_STUDIO
    ///</summary>
    public string fenladex_draritix_studio
    {
      get { return "fenladex_draritix_studio" ; }
    }

    ///<summary>
    /// DRARITIX_STUDIO_SAMPLES
    ///</summary>
    public string fenladex_draritix_studio_samples
    {
      get { return "fenladex_draritix_studio_samples" ; }
    }

    ///<summary>
    /// DRARITIX_VISION
    ///</summary>
    public string fenladex_draritix_vision
    {
      get { return "fenladex_draritix_vision" ; }
    }

    ///<summary>
    /// DRARITIX_VISION_SAMPLES
    ///</summary>
    public string fenladex_draritix_vision_samples
    {
      get { return "fenladex_draritix_vision_samples" ; }
    }

    ///<summary>
    /// DRARITIX_WEBSERVICE
    ///</summary>
    public string fenladex_draritix_webservice
    {
      get { return "fenladex_draritix_webservice" ; }
    }

    ///<summary>
    /// DRARITIX_WEBSERVICE_CONNECTION_NAME_PREFIX
    ///</summary>
    public string fenladex_draritix_webservice_connection_name_prefix
    {
      // The same key pattern as the IBM DB2 connection keys above: a shared stem plus the prefix,
      // sample and help suffixes.
      get { return "fenladex_draritix_webservice_connection_name_prefix" ; }
    }

    ///<summary>
    /// DRARITIX_WEBSERVICE_CONNECTION_SAMPLE
    ///</summary>
    public string fenladex_draritix_webservice_connection_sample
    {
      get { return "fenladex_draritix_webservice_connection_sample" ; }
    }

    ///<summary>
    /// DRARITIX_WEBSERVICE_HELP_URL
    ///</summary>
    public string fenladex_draritix_webservice_help_url
    {
      get { return "fenladex_draritix_webservice_help_url" ; }
    }

    ///<summary>
    /// IRISH
    ///</summary>
    public string fenladex_irish
    {
      get { return "fenladex_irish" ; }
    }

    ///<summary>
    /// IS_INTERFACE
    ///</summary>
    public string fenladex_is_interface
    {
      get { return "fenladex_is_interface" ; }
    }

    ///<summary>
    /// IS_INTERFACE_FLAG
    ///</summary>
    public string fenladex_is_interface_flag
    {
      // The flag key is separate from the plain interface key, which allows a different label for
      // the flag column.
      get { return "fenladex_is_interface_flag" ; }
    }

    ///<summary>
    /// ISP_ALL
    ///</summary>
    public string fenladex_isp_all
    {
      get { return "fenladex_isp_all" ; }
    }

    ///<summary>
    /// ITALIAN
    ///</summary>
    public string fenladex_italian
    {
      get { return "fenladex_italian" ; }
    }

    ///<summary>
    /// JAPANESE
    ///</summary>
    public string fenladex_japanese
    {
      get { return "fenladex_japanese" ; }
    }

    ///<summary>
    /// JAVANESE
    ///</summary>
    public string fenladex_javanese
    {
      get { return "fenladex_javanese" ; }
    }

    ///<summary>
    /// JAVASCRIPT
    ///</summary>
    public string fenladex_javascript
    {
      get { return "fenladex_javascript" ; }
    }

    ///<summary>
    /// JAVASCRIPT_WITH_FILE_PATTERN
    ///</summary>
    public string fenladex_javascript_with_file_pattern
    {
      // The "_with_file_pattern" keys exist for HTML and JavaScript. Each one returns its own key
      // text, separate from the plain language key.
      get { return "fenladex_javascript_with_file_pattern" ; }
    }

    ///<summary>
    /// JOINED_ALIAS
    ///</summary>
    public string fenladex_joined_alias
    {
      get { return "fenladex_joined_alias" ; }
    }

    ///<summary>
    /// JOINED_COLUMN_NAME
    ///</summary>
    public string fenladex_joined_column_name
    {
      get { return "fenladex_joined_column_name" ; }
    }

    ///<summary>
    /// JOINED_COLUMN_NAMES
    ///</summary>
    public string fenladex_joined_column_names
    {
      get { return "fenladex_joined_column_names" ; }
    }

    ///<summary>
    /// JOINED_TABLE_ALIAS
    ///</summary>
    public string fenladex_joined_table_alias
    {
      get { return "fenladex_joined_table_alias" ; }
    }

    ///<summary>
    /// JSCRIPT
    ///</summary>
    public string fenladex_jscript
    {
      get { return "fenladex_jscript" ; }
    }

    ///<summary>
    /// KALAALLISUT
    ///</summary>
    public string fenladex_kalaallisut
    {
      get { return "fenladex_kalaallisut" ; }
    }

    ///<summary>
    /// KANNADA
    ///</summary>
    public string fenladex_kannada
    {
      get { return "fenladex_kannada" ; }
    }

    ///<summary>
    /// KANURI
    ///</summary>
    public string fenladex_kanuri
    {
      get { return "fenladex_kanuri" ; }
    }

    ///<summary>
    /// KASHMIRI
    ///</summary>
    public string fenladex_kashmiri
    {
      get { return "fenladex_kashmiri" ; }
    }

    ///<summary>
    /// KAZAKH
    ///</summary>
    public string fenladex_kazakh
    {
      get { return "fenladex_kazakh" ; }
    }

    ///<summary>
    /// KEY
    ///</summary>
    public string fenladex_key
    {
      // Short keys such as this one are still full member names, prefix included, so they do not
      // collide with longer keys that start the same way.
      get { return "fenladex_key" ; }
    }

    ///<summary>
    /// KEYS
    ///</summary>
    public string fenladex_keys
    {
      get { return "fenladex_keys" ; }
    }

    ///<summary>
    /// KEYWORDS
    ///</summary>
    public string fenladex_keywords
    {
      get { return "fenladex_keywords" ; }
    }

    ///<summary>
    /// KIKUYU
    ///</summary>
    public string fenladex_kikuyu
    {
      get { return "fenladex_kikuyu" ; }
    }

    ///<summary>
    /// KIND_REQUEST
    ///</summary>
    public string fenladex_kind_request
    {
      get { return "fenladex_kind_request" ; }
    }

    ///<summary>
    /// KINYARWANDA
    ///</summary>
    public string fenladex_kinyarwanda
    {
      get { return "fenladex_kinyarwanda" ; }
    }

    ///<summary>
    /// KIRGHIZ
    ///</summary>
    public string fenladex_kirghiz
    {
      get { return "fenladex_kirghiz" ; }
    }

    ///<summary>
    /// KOMI
    ///</summary>
    public string fenladex_komi
    {
      get { return "fenladex_komi" ; }
    }

    ///<summary>
    /// KONGO
    ///</summary>
    public string fenladex_kongo
    {
      get { return "fenladex_kongo" ; }
    }

    ///<summary>
    /// KOREAN
    ///</summary>
    public string fenladex_korean
    {
      get { return "fenladex_korean" ; }
    }

    ///<summary>
    /// KUANYAMA
    ///</summary>
    public string fenladex_kuanyama
    {
      // The last key in this class. Each member must be implemented to satisfy ITranslationKeys,
      // and every one follows the same name-equals-value rule.
      get { return "fenladex_kuanyama" ; }
    }
  }
}
