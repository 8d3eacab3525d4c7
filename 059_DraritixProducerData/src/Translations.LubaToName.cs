using Accessors;
using Draritix.Data;

namespace Draritix.Producer.Data
{
  public partial class Translations : TranslationsBase
  {
    /// <summary>
    /// Translation for 'fenladex_luba_katanga'.
    /// </summary>
    public string fenladex_luba_katanga
    {
      // Each getter has no setter and keeps no field, so the text is looked up again on every read
      // and no value is stored in this class between reads.
      get
      {
        // The number is read into a key first and only that key is passed to GetTranslation. Every
        // property in this file passes a different number, and the numbers rise in the order the
        // properties are listed.
        return GetTranslation(EmbeddedStringReader.ReadString(226262));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_luxembourgish'.
    /// </summary>
    public string fenladex_luxembourgish
    {
      get
      {
        // Changing a number here changes which text this property returns. The new number must not
        // repeat one used by another property.
        return GetTranslation(EmbeddedStringReader.ReadString(226311));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_lvl'.
    /// </summary>
    public string fenladex_lvl
    {
      get
      {
        // This property and fenladex_lvls differ only in their numbers. Keep each one with its own
        // number when editing either.
        return GetTranslation(EmbeddedStringReader.ReadString(226362));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_lvls'.
    /// </summary>
    public string fenladex_lvls
    {
      get
      {
        // Any caller that reads this property in a loop repeats both the key read and the lookup
        // each time, because this getter keeps no copy.
        return GetTranslation(EmbeddedStringReader.ReadString(226393));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_mab'.
    /// </summary>
    public string fenladex_mab
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(226426));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_macedonian'.
    /// </summary>
    public string fenladex_macedonian
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(226457));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_machine'.
    /// </summary>
    public string fenladex_machine
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(226502));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_machine_name'.
    /// </summary>
    public string fenladex_machine_name
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(226541));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_machines'.
    /// </summary>
    public string fenladex_machines
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(226590));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_maintain_local_image_cache'.
    /// </summary>
    public string fenladex_maintain_local_image_cache
    {
      get
      {
        // This property and fenladex_maintain_local_news_cache follow the same pattern and pass
        // different numbers.
        return GetTranslation(EmbeddedStringReader.ReadString(226631));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_maintain_local_news_cache'.
    /// </summary>
    public string fenladex_maintain_local_news_cache
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(226708));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_malagasy'.
    /// </summary>
    public string fenladex_malagasy
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(226783));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_malay'.
    /// </summary>
    public string fenladex_malay
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(226824));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_malayalam'.
    /// </summary>
    public string fenladex_malayalam
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(226859));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_maltese'.
    /// </summary>
    public string fenladex_maltese
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(226902));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_man'.
    /// </summary>
    public string fenladex_man
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(226941));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_manage_account'.
    /// </summary>
    public string fenladex_manage_account
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(226972));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_manager'.
    /// </summary>
    public string fenladex_manager
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(227025));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_mandatory_flag'.
    /// </summary>
    public string fenladex_mandatory_flag
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(227064));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_manually_add_service'.
    /// </summary>
    public string fenladex_manually_add_service
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(227117));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_manx'.
    /// </summary>
    public string fenladex_manx
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(227182));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_maori'.
    /// </summary>
    public string fenladex_maori
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(227215));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_marathi'.
    /// </summary>
    public string fenladex_marathi
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(227250));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_mark_row_as_new'.
    /// </summary>
    public string fenladex_mark_row_as_new
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(227289));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_mark_row_as_new_supertip'.
    /// </summary>
    public string fenladex_mark_row_as_new_supertip
    {
      get
      {
        // The supertip property passes its own number. It does not reuse the number of
        // fenladex_mark_row_as_new.
        return GetTranslation(EmbeddedStringReader.ReadString(227344));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_mark_row_as_updated'.
    /// </summary>
    public string fenladex_mark_row_as_updated
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(227417));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_mark_row_as_updated_supertip'.
    /// </summary>
    public string fenladex_mark_row_as_updated_supertip
    {
      get
      {
        // The same holds for the updated pair: the label and its supertip each have their own
        // number.
        return GetTranslation(EmbeddedStringReader.ReadString(227480));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_marshallese'.
    /// </summary>
    public string fenladex_marshallese
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(227561));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_master_table_per_view'.
    /// </summary>
    public string fenladex_master_table_per_view
    {
      get
      {
        // The singular and plural forms, per_view and per_views, are separate properties with
        // separate numbers.
        return GetTranslation(EmbeddedStringReader.ReadString(227608));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_master_tables_per_view'.
    /// </summary>
    public string fenladex_master_tables_per_view
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(227675));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_max_columns_export'.
    /// </summary>
    public string fenladex_max_columns_export
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(227744));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_maximum_age_password_days'.
    /// </summary>
    public string fenladex_maximum_age_password_days
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(227805));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_maximum_length'.
    /// </summary>
    public string fenladex_maximum_length
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(227880));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_maximum_number_of_composition_users'.
    /// </summary>
    public string fenladex_maximum_number_of_composition_users
    {
      get
      {
        // Each licence limit label has its own property and its own number, so a screen can show
        // several limits side by side.
        return GetTranslation(EmbeddedStringReader.ReadString(227933));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_maximum_number_of_control_users'.
    /// </summary>
    public string fenladex_maximum_number_of_control_users
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(228028));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_maximum_number_of_developers'.
    /// </summary>
    public string fenladex_maximum_number_of_developers
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(228115));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_maximum_number_of_named_users'.
    /// </summary>
    public string fenladex_maximum_number_of_named_users
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(228196));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_maximum_number_of_own_attribute_rules'.
    /// </summary>
    public string fenladex_maximum_number_of_own_attribute_rules
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(228279));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_maximum_number_of_own_modules'.
    /// </summary>
    public string fenladex_maximum_number_of_own_modules
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(228378));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_maximum_number_of_own_table_columns'.
    /// </summary>
    public string fenladex_maximum_number_of_own_table_columns
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(228461));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_maximum_number_of_own_tables'.
    /// </summary>
    public string fenladex_maximum_number_of_own_tables
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(228556));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_maximum_number_of_own_views'.
    /// </summary>
    public string fenladex_maximum_number_of_own_views
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(228637));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_maximum_number_of_querytool_users'.
    /// </summary>
    public string fenladex_maximum_number_of_querytool_users
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(228716));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_maximum_number_of_results'.
    /// </summary>
    public string fenladex_maximum_number_of_results
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(228807));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_maximum_number_of_threads'.
    /// </summary>
    public string fenladex_maximum_number_of_threads
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(228882));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_maxlength'.
    /// </summary>
    public string fenladex_maxlength
    {
      get
      {
        // fenladex_maxlength comes after fenladex_maximum_number_of_threads, and fenladex_max_rows_export
        // comes after it, yet the numbers still rise. The numbers follow the order of the listing,
        // not an alphabetical sort of the names.
        return GetTranslation(EmbeddedStringReader.ReadString(228957));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_max_rows_export'.
    /// </summary>
    public string fenladex_max_rows_export
    {
      get
      {
        // Placing this property elsewhere in the file does not change its number. Only this
        // argument decides which text is read.
        return GetTranslation(EmbeddedStringReader.ReadString(229000));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_may_read_abbr'.
    /// </summary>
    public string fenladex_may_read_abbr
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(229055));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_may_read_and_write_abbr'.
    /// </summary>
    public string fenladex_may_read_and_write_abbr
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(229106));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_mde'.
    /// </summary>
    public string fenladex_mde
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(229177));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_mde_all'.
    /// </summary>
    public string fenladex_mde_all
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(229208));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_mdeatr236_documentation'.
    /// </summary>
    public string fenladex_mdeatr236_documentation
    {
      get
      {
        // The documentation and user_message properties for the same prefix pass different
        // numbers. They are separate texts.
        return GetTranslation(EmbeddedStringReader.ReadString(229247));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_mdeatr236_user_message'.
    /// </summary>
    public string fenladex_mdeatr236_user_message
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(229318));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_mde_id'.
    /// </summary>
    public string fenladex_mde_id
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(229387));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_mde_id_pre_exec'.
    /// </summary>
    public string fenladex_mde_id_pre_exec
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(229424));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_mde_ids'.
    /// </summary>
    public string fenladex_mde_ids
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(229479));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_mdl_allow_changes_outside_blocks_tip'.
    /// </summary>
    public string fenladex_mdl_allow_changes_outside_blocks_tip
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(229518));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_mdl_author_tip'.
    /// </summary>
    public string fenladex_mdl_author_tip
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(229615));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_mdl_code_tip'.
    /// </summary>
    public string fenladex_mdl_code_tip
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(229668));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_mdl_comment_tip'.
    /// </summary>
    public string fenladex_mdl_comment_tip
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(229717));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_mdl_company_tip'.
    /// </summary>
    public string fenladex_mdl_company_tip
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(229772));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_mdl_copyright_tip'.
    /// </summary>
    public string fenladex_mdl_copyright_tip
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(229827));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_mdl_description_tip'.
    /// </summary>
    public string fenladex_mdl_description_tip
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(229886));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_mdl_name_tip'.
    /// </summary>
    public string fenladex_mdl_name_tip
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(229949));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_mdl_password_access_tip'.
    /// </summary>
    public string fenladex_mdl_password_access_tip
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(229998));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_mdl_password_edit_tip'.
    /// </summary>
    public string fenladex_mdl_password_edit_tip
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(230069));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_mdl_version_tip'.
    /// </summary>
    public string fenladex_mdl_version_tip
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(230136));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_message'.
    /// </summary>
    public string fenladex_message
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(230191));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_message_code'.
    /// </summary>
    public string fenladex_message_code
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(230230));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_message_codes'.
    /// </summary>
    public string fenladex_message_codes
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(230279));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_metadata'.
    /// </summary>
    public string fenladex_metadata
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(230330));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_metadata_file_prefix'.
    /// </summary>
    public string fenladex_metadata_file_prefix
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(230371));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_microsoft_clickonce'.
    /// </summary>
    public string fenladex_microsoft_clickonce
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(230436));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_microsoft_excel'.
    /// </summary>
    public string fenladex_microsoft_excel
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(230499));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_microsoft_odbc'.
    /// </summary>
    public string fenladex_microsoft_odbc
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(230554));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_microsoft_odbc_help_url'.
    /// </summary>
    public string fenladex_microsoft_odbc_help_url
    {
      get
      {
        // This property returns the text for a help link through the same lookup as any label. The
        // caller gets whatever string GetTranslation yields for this key.
        return GetTranslation(EmbeddedStringReader.ReadString(230607));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_microsoft_office_powerpoint_presentation'.
    /// </summary>
    public string fenladex_microsoft_office_powerpoint_presentation
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(230678));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_microsoft_office_word_document'.
    /// </summary>
    public string fenladex_microsoft_office_word_document
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(230783));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_microsoft_sql_server'.
    /// </summary>
    public string fenladex_microsoft_sql_server
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(230868));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_microsoft_sql_server_connection_name_prefix'.
    /// </summary>
    public string fenladex_microsoft_sql_server_connection_name_prefix
    {
      get
      {
        // This prefix text comes through the same lookup as every other property here.
        return GetTranslation(EmbeddedStringReader.ReadString(230933));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_microsoft_sql_server_connection_sample'.
    /// </summary>
    public string fenladex_microsoft_sql_server_connection_sample
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(231044));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_microsoft_sql_server_help_url'.
    /// </summary>
    public string fenladex_microsoft_sql_server_help_url
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(231145));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_microsoft_word'.
    /// </summary>
    public string fenladex_microsoft_word
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(231228));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_microsoft_xps'.
    /// </summary>
    public string fenladex_microsoft_xps
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(231281));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_microsoft_xps_document'.
    /// </summary>
    public string fenladex_microsoft_xps_document
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(231332));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_mle'.
    /// </summary>
    public string fenladex_mle
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(231401));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_mle_all'.
    /// </summary>
    public string fenladex_mle_all
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(231432));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_mle_id'.
    /// </summary>
    public string fenladex_mle_id
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(231471));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_mode_held'.
    /// </summary>
    public string fenladex_mode_held
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(231508));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_model_access_password_form'.
    /// </summary>
    public string fenladex_model_access_password_form
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(231551));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_model_edit_password_form'.
    /// </summary>
    public string fenladex_model_edit_password_form
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(231628));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_model_has_no_blocks'.
    /// </summary>
    public string fenladex_model_has_no_blocks
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(231701));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_model_has_no_parameters'.
    /// </summary>
    public string fenladex_model_has_no_parameters
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(231764));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_model_has_no_resources'.
    /// </summary>
    public string fenladex_model_has_no_resources
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(231835));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_model_is_valid'.
    /// </summary>
    public string fenladex_model_is_valid
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(231904));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_mode_requested'.
    /// </summary>
    public string fenladex_mode_requested
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(231957));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_modify'.
    /// </summary>
    public string fenladex_modify
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(232010));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_module'.
    /// </summary>
    public string fenladex_module
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(232047));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_module_details'.
    /// </summary>
    public string fenladex_module_details
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(232084));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_module_language'.
    /// </summary>
    public string fenladex_module_language
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(232137));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_module_language_description'.
    /// </summary>
    public string fenladex_module_language_description
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(232192));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_module_language_details'.
    /// </summary>
    public string fenladex_module_language_details
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(232271));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_module_language_list'.
    /// </summary>
    public string fenladex_module_language_list
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(232342));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_module_languages'.
    /// </summary>
    public string fenladex_module_languages
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(232407));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_module_list'.
    /// </summary>
    public string fenladex_module_list
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(232464));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_module_parameter'.
    /// </summary>
    public string fenladex_module_parameter
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(232511));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_module_parameter_details'.
    /// </summary>
    public string fenladex_module_parameter_details
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(232568));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_module_parameter_list'.
    /// </summary>
    public string fenladex_module_parameter_list
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(232641));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_module_parameters'.
    /// </summary>
    public string fenladex_module_parameters
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(232708));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_module_role_pre_exec'.
    /// </summary>
    public string fenladex_module_role_pre_exec
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(232767));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_modules'.
    /// </summary>
    public string fenladex_modules
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(232832));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_module_view_usage'.
    /// </summary>
    public string fenladex_module_view_usage
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(232871));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_module_view_usage_details'.
    /// </summary>
    public string fenladex_module_view_usage_details
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(232930));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_module_view_usage_list'.
    /// </summary>
    public string fenladex_module_view_usage_list
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(233005));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_module_view_usages'.
    /// </summary>
    public string fenladex_module_view_usages
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(233074));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_mongolian'.
    /// </summary>
    public string fenladex_mongolian
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(233135));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_more_than_one_reference'.
    /// </summary>
    public string fenladex_more_than_one_reference
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(233178));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_mpr'.
    /// </summary>
    public string fenladex_mpr
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(233249));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_mpratr252_documentation'.
    /// </summary>
    public string fenladex_mpratr252_documentation
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(233280));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_mpratr252_user_message'.
    /// </summary>
    public string fenladex_mpratr252_user_message
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(233351));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_multicore_jit_profile'.
    /// </summary>
    public string fenladex_multicore_jit_profile
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(233420));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_must_provide_login_code'.
    /// </summary>
    public string fenladex_must_provide_login_code
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(233487));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_mve'.
    /// </summary>
    public string fenladex_mve
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(233558));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_mve_all'.
    /// </summary>
    public string fenladex_mve_all
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(233589));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_mveatr237_documentation'.
    /// </summary>
    public string fenladex_mveatr237_documentation
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(233628));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_mveatr237_user_message'.
    /// </summary>
    public string fenladex_mveatr237_user_message
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(233699));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_my_application'.
    /// </summary>
    public string fenladex_my_application
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(233768));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_my_applications'.
    /// </summary>
    public string fenladex_my_applications
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(233821));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_my_function'.
    /// </summary>
    public string fenladex_my_function
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(233876));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_my_function_id'.
    /// </summary>
    public string fenladex_my_function_id
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(233923));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_my_function_ids'.
    /// </summary>
    public string fenladex_my_function_ids
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(233976));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_my_functions'.
    /// </summary>
    public string fenladex_my_functions
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(234031));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_my_public_application'.
    /// </summary>
    public string fenladex_my_public_application
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(234080));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_my_public_applications'.
    /// </summary>
    public string fenladex_my_public_applications
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(234147));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_my_role'.
    /// </summary>
    public string fenladex_my_role
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(234216));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_my_roles'.
    /// </summary>
    public string fenladex_my_roles
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(234255));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_mysql_connection_sample'.
    /// </summary>
    public string fenladex_mysql_connection_sample
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(234296));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_mysql_download_driver_url'.
    /// </summary>
    public string fenladex_mysql_download_driver_url
    {
      get
      {
        // This property returns a link through the same translation lookup as the labels.
        return GetTranslation(EmbeddedStringReader.ReadString(234367));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_mysql_help_url'.
    /// </summary>
    public string fenladex_mysql_help_url
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(234442));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_my_tooltip'.
    /// </summary>
    public string fenladex_my_tooltip
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(234495));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_name'.
    /// </summary>
    public string fenladex_name
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(234540));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_name_database'.
    /// </summary>
    public string fenladex_name_database
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(234573));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_name_databases'.
    /// </summary>
    public string fenladex_name_databases
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(234624));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_named_range_border'.
    /// </summary>
    public string fenladex_named_range_border
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(234677));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_named_range_data'.
    /// </summary>
    public string fenladex_named_range_data
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(234738));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_name_licensee'.
    /// </summary>
    public string fenladex_name_licensee
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(234795));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_name_licenses'.
    /// </summary>
    public string fenladex_name_licenses
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(234846));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_name_product'.
    /// </summary>
    public string fenladex_name_product
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(234897));
      }
    }
    /// <summary>
    /// Translation for 'fenladex_name_products'.
    /// </summary>
    public string fenladex_name_products
    {
      get
      {
        // This is the last property in this part of the class. Any property added after it should
        // keep the rule that each one passes its own distinct number.
        return GetTranslation(EmbeddedStringReader.ReadString(234946));
      }
    }
  }
}
