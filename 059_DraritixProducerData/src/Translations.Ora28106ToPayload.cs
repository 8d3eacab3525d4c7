using System.Resources;
using Draritix.Data;

namespace Draritix.Producer.Data
{
  /// <summary>
  /// Contains sentence translations.
  /// </summary> 
  public partial class Translations
    : TranslationsBase
  {
    /// <summary>
    /// <p>Translation for FENLADEX ORA-02292 FENLADEX_MDE_MLE_FK.</p>
    /// </summary>
    public string FENLADEX_ORA_02292_FENLADEX_MDE_MLE_FK
    {
      // Every getter here passes a key literal that is spelled exactly like its property,
      // including case. Renaming a property leaves the key unchanged, and editing the literal
      // points the property at a different entry. So change both together, or the property and the
      // text lookup drift apart.
      get { return GetTranslation("FENLADEX_ORA_02292_FENLADEX_MDE_MLE_FK"); }
    }

    /// <summary>
    /// <p>Translation for FENLADEX ORA-02292 FENLADEX_MPR_MDE_FK.</p>
    /// </summary>
    public string FENLADEX_ORA_02292_FENLADEX_MPR_MDE_FK
    {
      get { return GetTranslation("FENLADEX_ORA_02292_FENLADEX_MPR_MDE_FK"); }
    }

    /// <summary>
    /// <p>Translation for FENLADEX ORA-02292 FENLADEX_MVE_MDE_FK.</p>
    /// </summary>
    public string FENLADEX_ORA_02292_FENLADEX_MVE_MDE_FK
    {
      get { return GetTranslation("FENLADEX_ORA_02292_FENLADEX_MVE_MDE_FK"); }
    }

    /// <summary>
    /// <p>Translation for FENLADEX ORA-02292 FENLADEX_MVE_VIW_FK.</p>
    /// </summary>
    public string FENLADEX_ORA_02292_FENLADEX_MVE_VIW_FK
    {
      get { return GetTranslation("FENLADEX_ORA_02292_FENLADEX_MVE_VIW_FK"); }
    }

    /// <summary>
    /// <p>Translation for FENLADEX ORA-02292 FENLADEX_RCT_TCN_FK_FROM.</p>
    /// </summary>
    public string FENLADEX_ORA_02292_FENLADEX_RCT_TCN_FK_FROM
    {
      // The _FROM and _TO suffixes make this key and the next one two separate lookups. They
      // differ only in the suffix, so swapping the literals would silently show one text in place
      // of the other.
      get { return GetTranslation("FENLADEX_ORA_02292_FENLADEX_RCT_TCN_FK_FROM"); }
    }

    /// <summary>
    /// <p>Translation for FENLADEX ORA-02292 FENLADEX_RCT_TCN_FK_TO.</p>
    /// </summary>
    public string FENLADEX_ORA_02292_FENLADEX_RCT_TCN_FK_TO
    {
      get { return GetTranslation("FENLADEX_ORA_02292_FENLADEX_RCT_TCN_FK_TO"); }
    }

    /// <summary>
    /// <p>Translation for FENLADEX ORA-02292 FENLADEX_RFN_FTN_FK.</p>
    /// </summary>
    public string FENLADEX_ORA_02292_FENLADEX_RFN_FTN_FK
    {
      get { return GetTranslation("FENLADEX_ORA_02292_FENLADEX_RFN_FTN_FK"); }
    }

    /// <summary>
    /// <p>Translation for FENLADEX ORA-02292 FENLADEX_RFN_RLE_FK.</p>
    /// </summary>
    public string FENLADEX_ORA_02292_FENLADEX_RFN_RLE_FK
    {
      get { return GetTranslation("FENLADEX_ORA_02292_FENLADEX_RFN_RLE_FK"); }
    }

    /// <summary>
    /// <p>Translation for FENLADEX ORA-02292 FENLADEX_SPE_APN_FK.</p>
    /// </summary>
    public string FENLADEX_ORA_02292_FENLADEX_SPE_APN_FK
    {
      get { return GetTranslation("FENLADEX_ORA_02292_FENLADEX_SPE_APN_FK"); }
    }

    /// <summary>
    /// <p>Translation for FENLADEX ORA-02292 FENLADEX_STG_LGE_FK.</p>
    /// </summary>
    public string FENLADEX_ORA_02292_FENLADEX_STG_LGE_FK
    {
      get { return GetTranslation("FENLADEX_ORA_02292_FENLADEX_STG_LGE_FK"); }
    }

    /// <summary>
    /// <p>Translation for FENLADEX ORA-02292 FENLADEX_TBE_APN_FK.</p>
    /// </summary>
    public string FENLADEX_ORA_02292_FENLADEX_TBE_APN_FK
    {
      get { return GetTranslation("FENLADEX_ORA_02292_FENLADEX_TBE_APN_FK"); }
    }

    /// <summary>
    /// <p>Translation for FENLADEX ORA-02292 FENLADEX_TCN_IDX_FK.</p>
    /// </summary>
    public string FENLADEX_ORA_02292_FENLADEX_TCN_IDX_FK
    {
      get { return GetTranslation("FENLADEX_ORA_02292_FENLADEX_TCN_IDX_FK"); }
    }

    /// <summary>
    /// <p>Translation for FENLADEX ORA-02292 FENLADEX_TCN_TBE_FK.</p>
    /// </summary>
    public string FENLADEX_ORA_02292_FENLADEX_TCN_TBE_FK
    {
      get { return GetTranslation("FENLADEX_ORA_02292_FENLADEX_TCN_TBE_FK"); }
    }

    /// <summary>
    /// <p>Translation for FENLADEX ORA-02292 FENLADEX_TLN_ALE_FK.</p>
    /// </summary>
    public string FENLADEX_ORA_02292_FENLADEX_TLN_ALE_FK
    {
      get { return GetTranslation("FENLADEX_ORA_02292_FENLADEX_TLN_ALE_FK"); }
    }

    /// <summary>
    /// <p>Translation for FENLADEX ORA-02292 FENLADEX_TLN_APN_FK.</p>
    /// </summary>
    public string FENLADEX_ORA_02292_FENLADEX_TLN_APN_FK
    {
      get { return GetTranslation("FENLADEX_ORA_02292_FENLADEX_TLN_APN_FK"); }
    }

    /// <summary>
    /// <p>Translation for FENLADEX ORA-02292 FENLADEX_TLN_LGE_FK.</p>
    /// </summary>
    public string FENLADEX_ORA_02292_FENLADEX_TLN_LGE_FK
    {
      get { return GetTranslation("FENLADEX_ORA_02292_FENLADEX_TLN_LGE_FK"); }
    }

    /// <summary>
    /// <p>Translation for FENLADEX ORA-02292 FENLADEX_URE_RLE_FK.</p>
    /// </summary>
    public string FENLADEX_ORA_02292_FENLADEX_URE_RLE_FK
    {
      get { return GetTranslation("FENLADEX_ORA_02292_FENLADEX_URE_RLE_FK"); }
    }

    /// <summary>
    /// <p>Translation for FENLADEX ORA-02292 FENLADEX_URE_USR_FK.</p>
    /// </summary>
    public string FENLADEX_ORA_02292_FENLADEX_URE_USR_FK
    {
      get { return GetTranslation("FENLADEX_ORA_02292_FENLADEX_URE_USR_FK"); }
    }

    /// <summary>
    /// <p>Translation for FENLADEX ORA-02292 FENLADEX_VCN_VIW_FK.</p>
    /// </summary>
    public string FENLADEX_ORA_02292_FENLADEX_VCN_VIW_FK
    {
      get { return GetTranslation("FENLADEX_ORA_02292_FENLADEX_VCN_VIW_FK"); }
    }

    /// <summary>
    /// <p>Translation for FENLADEX ORA-02292 FENLADEX_VET_TBE_FK.</p>
    /// </summary>
    public string FENLADEX_ORA_02292_FENLADEX_VET_TBE_FK
    {
      get { return GetTranslation("FENLADEX_ORA_02292_FENLADEX_VET_TBE_FK"); }
    }

    /// <summary>
    /// <p>Translation for FENLADEX ORA-02292 FENLADEX_VET_VIW_FK.</p>
    /// </summary>
    public string FENLADEX_ORA_02292_FENLADEX_VET_VIW_FK
    {
      get { return GetTranslation("FENLADEX_ORA_02292_FENLADEX_VET_VIW_FK"); }
    }

    /// <summary>
    /// <p>Translation for FENLADEX ORA-02292 FENLADEX_VIW_APN_FK.</p>
    /// </summary>
    public string FENLADEX_ORA_02292_FENLADEX_VIW_APN_FK
    {
      get { return GetTranslation("FENLADEX_ORA_02292_FENLADEX_VIW_APN_FK"); }
    }

    /// <summary>
    /// <p>Translation for FENLADEX ORA-02292 LFS_CIG_GBR_AMR_FK.</p>
    /// </summary>
    public string FENLADEX_ORA_02292_LFS_CIG_GBR_AMR_FK
    {
      // This key keeps the FENLADEX_ORA_02292 prefix even though the constraint name after it has a
      // different leading part. The key is the whole literal, not a prefix plus a separate lookup.
      get { return GetTranslation("FENLADEX_ORA_02292_LFS_CIG_GBR_AMR_FK"); }
    }

    /// <summary>
    /// <p>Translation for FENLADEX ORA-02292 LFS_MIM_MNU_SUB_FK.</p>
    /// </summary>
    public string FENLADEX_ORA_02292_LFS_MIM_MNU_SUB_FK
    {
      get { return GetTranslation("FENLADEX_ORA_02292_LFS_MIM_MNU_SUB_FK"); }
    }

    /// <summary>
    /// <p>Translation for FENLADEX ORA-02292 TEMPLATE.</p>
    /// </summary>
    public string FENLADEX_ORA_02292_TEMPLATE
    {
      // The ORA-02292 group ends with two keys named TEMPLATE and TEMPLATE2 instead of a
      // constraint name. They are looked up the same way as the constraint-specific keys above.
      get { return GetTranslation("FENLADEX_ORA_02292_TEMPLATE"); }
    }

    /// <summary>
    /// <p>Translation for FENLADEX ORA-02292 TEMPLATE2.</p>
    /// </summary>
    public string FENLADEX_ORA_02292_TEMPLATE2
    {
      get { return GetTranslation("FENLADEX_ORA_02292_TEMPLATE2"); }
    }

    /// <summary>
    /// <p>Translation for FENLADEX ORA-28106 during setting variable.</p>
    /// </summary>
    public string fenladex_ora28106_during_setting_variable
    {
      // From here on the keys are lower case, while the ORA-02292 group above is upper case. The
      // literal must keep the exact case used in the translation source.
      get { return GetTranslation("fenladex_ora28106_during_setting_variable"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_order_by_clause.</p>
    /// </summary>
    public string fenladex_order_by_clause
    {
      // The singular and plural keys, such as fenladex_order_by_clause and fenladex_order_by_clauses,
      // are independent entries. One is never derived from the other here.
      get { return GetTranslation("fenladex_order_by_clause"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_order_by_clauses.</p>
    /// </summary>
    public string fenladex_order_by_clauses
    {
      get { return GetTranslation("fenladex_order_by_clauses"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_order_clause.</p>
    /// </summary>
    public string fenladex_order_clause
    {
      get { return GetTranslation("fenladex_order_clause"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_orientation_and_size.</p>
    /// </summary>
    public string fenladex_orientation_and_size
    {
      get { return GetTranslation("fenladex_orientation_and_size"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_origin.</p>
    /// </summary>
    public string fenladex_origin
    {
      get { return GetTranslation("fenladex_origin"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_original_system_reference.</p>
    /// </summary>
    public string fenladex_original_system_reference
    {
      // fenladex_original_system_reference and fenladex_orig_system_reference are two distinct keys with
      // similar meaning. Both exist, so removing one as a duplicate changes which text its callers
      // receive.
      get { return GetTranslation("fenladex_original_system_reference"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_orig_system_group.</p>
    /// </summary>
    public string fenladex_orig_system_group
    {
      get { return GetTranslation("fenladex_orig_system_group"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_orig_system_reference.</p>
    /// </summary>
    public string fenladex_orig_system_reference
    {
      get { return GetTranslation("fenladex_orig_system_reference"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_oriya.</p>
    /// </summary>
    public string fenladex_oriya
    {
      get { return GetTranslation("fenladex_oriya"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_oromo.</p>
    /// </summary>
    public string fenladex_oromo
    {
      get { return GetTranslation("fenladex_oromo"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_ossetian.</p>
    /// </summary>
    public string fenladex_ossetian
    {
      get { return GetTranslation("fenladex_ossetian"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_os_user.</p>
    /// </summary>
    public string fenladex_os_user
    {
      get { return GetTranslation("fenladex_os_user"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_other.</p>
    /// </summary>
    public string fenladex_other
    {
      get { return GetTranslation("fenladex_other"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_output.</p>
    /// </summary>
    public string fenladex_output
    {
      get { return GetTranslation("fenladex_output"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_output_invalid_target_type.</p>
    /// </summary>
    public string fenladex_output_invalid_target_type
    {
      get { return GetTranslation("fenladex_output_invalid_target_type"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_own_are_max_number.</p>
    /// </summary>
    public string fenladex_own_are_max_number
    {
      // The five *_max_number keys differ only in the three-letter part after own_. Each one is
      // its own lookup.
      get { return GetTranslation("fenladex_own_are_max_number"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_own_mde_max_number.</p>
    /// </summary>
    public string fenladex_own_mde_max_number
    {
      get { return GetTranslation("fenladex_own_mde_max_number"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_own_tbe_max_number.</p>
    /// </summary>
    public string fenladex_own_tbe_max_number
    {
      get { return GetTranslation("fenladex_own_tbe_max_number"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_own_tcn_max_number.</p>
    /// </summary>
    public string fenladex_own_tcn_max_number
    {
      get { return GetTranslation("fenladex_own_tcn_max_number"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_own_viw_max_number.</p>
    /// </summary>
    public string fenladex_own_viw_max_number
    {
      get { return GetTranslation("fenladex_own_viw_max_number"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_package_body.</p>
    /// </summary>
    public string fenladex_package_body
    {
      get { return GetTranslation("fenladex_package_body"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_package_name.</p>
    /// </summary>
    public string fenladex_package_name
    {
      get { return GetTranslation("fenladex_package_name"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_package_specification.</p>
    /// </summary>
    public string fenladex_package_specification
    {
      get { return GetTranslation("fenladex_package_specification"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_package_specification_value.</p>
    /// </summary>
    public string fenladex_package_specification_value
    {
      get { return GetTranslation("fenladex_package_specification_value"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_page.</p>
    /// </summary>
    public string fenladex_page
    {
      get { return GetTranslation("fenladex_page"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_page_count.</p>
    /// </summary>
    public string fenladex_page_count
    {
      get { return GetTranslation("fenladex_page_count"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_pali.</p>
    /// </summary>
    public string fenladex_pali
    {
      get { return GetTranslation("fenladex_pali"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_panjabi.</p>
    /// </summary>
    public string fenladex_panjabi
    {
      get { return GetTranslation("fenladex_panjabi"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_paragraph_count.</p>
    /// </summary>
    public string fenladex_paragraph_count
    {
      get { return GetTranslation("fenladex_paragraph_count"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_parameter.</p>
    /// </summary>
    public string fenladex_parameter
    {
      get { return GetTranslation("fenladex_parameter"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_parameter_is_mandatory.</p>
    /// </summary>
    public string fenladex_parameter_is_mandatory
    {
      get { return GetTranslation("fenladex_parameter_is_mandatory"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_parameters.</p>
    /// </summary>
    public string fenladex_parameters
    {
      get { return GetTranslation("fenladex_parameters"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_parameter_values.</p>
    /// </summary>
    public string fenladex_parameter_values
    {
      get { return GetTranslation("fenladex_parameter_values"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_parameter_values_supertip.</p>
    /// </summary>
    public string fenladex_parameter_values_supertip
    {
      get { return GetTranslation("fenladex_parameter_values_supertip"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_param_list_no_match_with_java_map.</p>
    /// </summary>
    public string fenladex_param_list_no_match_with_java_map
    {
      // The key text is kept verbatim, including the words java_map. It is an identifier, not
      // prose.
      get { return GetTranslation("fenladex_param_list_no_match_with_java_map"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_par_mb_per_second.</p>
    /// </summary>
    public string fenladex_par_mb_per_second
    {
      get { return GetTranslation("fenladex_par_mb_per_second"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_par_milliseconds.</p>
    /// </summary>
    public string fenladex_par_milliseconds
    {
      get { return GetTranslation("fenladex_par_milliseconds"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_partition.</p>
    /// </summary>
    public string fenladex_partition
    {
      get { return GetTranslation("fenladex_partition"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_partition_details.</p>
    /// </summary>
    public string fenladex_partition_details
    {
      get { return GetTranslation("fenladex_partition_details"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_partition_failure.</p>
    /// </summary>
    public string fenladex_partition_failure
    {
      get { return GetTranslation("fenladex_partition_failure"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_partition_flag.</p>
    /// </summary>
    public string fenladex_partition_flag
    {
      get { return GetTranslation("fenladex_partition_flag"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_partition_list.</p>
    /// </summary>
    public string fenladex_partition_list
    {
      get { return GetTranslation("fenladex_partition_list"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_partitions.</p>
    /// </summary>
    public string fenladex_partitions
    {
      get { return GetTranslation("fenladex_partitions"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_partition_user.</p>
    /// </summary>
    public string fenladex_partition_user
    {
      get { return GetTranslation("fenladex_partition_user"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_partition_user_details.</p>
    /// </summary>
    public string fenladex_partition_user_details
    {
      get { return GetTranslation("fenladex_partition_user_details"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_partition_user_list.</p>
    /// </summary>
    public string fenladex_partition_user_list
    {
      get { return GetTranslation("fenladex_partition_user_list"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_partition_users.</p>
    /// </summary>
    public string fenladex_partition_users
    {
      get { return GetTranslation("fenladex_partition_users"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_partition_value_required.</p>
    /// </summary>
    public string fenladex_partition_value_required
    {
      get { return GetTranslation("fenladex_partition_value_required"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_par1_with_par2.</p>
    /// </summary>
    public string fenladex_par1_with_par2
    {
      // par1 and par2 are part of the key name exactly as written here.
      get { return GetTranslation("fenladex_par1_with_par2"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_password.</p>
    /// </summary>
    public string fenladex_password
    {
      // This property returns the translated text stored under the key fenladex_password. It is a
      // label or message lookup and holds no password value.
      get { return GetTranslation("fenladex_password"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_password_access.</p>
    /// </summary>
    public string fenladex_password_access
    {
      get { return GetTranslation("fenladex_password_access"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_password_box_mode.</p>
    /// </summary>
    public string fenladex_password_box_mode
    {
      get { return GetTranslation("fenladex_password_box_mode"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_password_edit.</p>
    /// </summary>
    public string fenladex_password_edit
    {
      get { return GetTranslation("fenladex_password_edit"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_password_edit_model.</p>
    /// </summary>
    public string fenladex_password_edit_model
    {
      get { return GetTranslation("fenladex_password_edit_model"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_password_edit_template.</p>
    /// </summary>
    public string fenladex_password_edit_template
    {
      get { return GetTranslation("fenladex_password_edit_template"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_password_inherited_definitions.</p>
    /// </summary>
    public string fenladex_password_inherited_definitions
    {
      get { return GetTranslation("fenladex_password_inherited_definitions"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_password_is_invalid.</p>
    /// </summary>
    public string fenladex_password_is_invalid
    {
      get { return GetTranslation("fenladex_password_is_invalid"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_password_published_document.</p>
    /// </summary>
    public string fenladex_password_published_document
    {
      get { return GetTranslation("fenladex_password_published_document"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_passwords.</p>
    /// </summary>
    public string fenladex_passwords
    {
      get { return GetTranslation("fenladex_passwords"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_passwords_different.</p>
    /// </summary>
    public string fenladex_passwords_different
    {
      // fenladex_passwords_different and fenladex_passwords are separate keys, even though they share
      // the same leading words.
      get { return GetTranslation("fenladex_passwords_different"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_password_set.</p>
    /// </summary>
    public string fenladex_password_set
    {
      get { return GetTranslation("fenladex_password_set"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_paste.</p>
    /// </summary>
    public string fenladex_paste
    {
      get { return GetTranslation("fenladex_paste"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_paste_supertip.</p>
    /// </summary>
    public string fenladex_paste_supertip
    {
      get { return GetTranslation("fenladex_paste_supertip"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_payload.</p>
    /// </summary>
    public string fenladex_payload
    {
      get { return GetTranslation("fenladex_payload"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_payload_column_nr.</p>
    /// </summary>
    public string fenladex_payload_column_nr
    {
      // fenladex_payload_column_nr and fenladex_payload_columns_nr differ by a single letter, and each
      // resolves to its own entry.
      get { return GetTranslation("fenladex_payload_column_nr"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_payload_columns_nr.</p>
    /// </summary>
    public string fenladex_payload_columns_nr
    {
      get { return GetTranslation("fenladex_payload_columns_nr"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_payload_column1.</p>
    /// </summary>
    public string fenladex_payload_column1
    {
      // Each numbered column key comes in two forms: a bare one, such as fenladex_payload_column1,
      // and one ending in s, such as fenladex_payload_column1s. Both forms are separate lookups.
      get { return GetTranslation("fenladex_payload_column1"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_payload_column1s.</p>
    /// </summary>
    public string fenladex_payload_column1s
    {
      get { return GetTranslation("fenladex_payload_column1s"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_payload_column10.</p>
    /// </summary>
    public string fenladex_payload_column10
    {
      get { return GetTranslation("fenladex_payload_column10"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_payload_column10s.</p>
    /// </summary>
    public string fenladex_payload_column10s
    {
      get { return GetTranslation("fenladex_payload_column10s"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_payload_column100.</p>
    /// </summary>
    public string fenladex_payload_column100
    {
      // Column 100 sits between column 10 and column 11 because of that string ordering. It is not
      // out of place.
      get { return GetTranslation("fenladex_payload_column100"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_payload_column100s.</p>
    /// </summary>
    public string fenladex_payload_column100s
    {
      get { return GetTranslation("fenladex_payload_column100s"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_payload_column11.</p>
    /// </summary>
    public string fenladex_payload_column11
    {
      get { return GetTranslation("fenladex_payload_column11"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_payload_column11s.</p>
    /// </summary>
    public string fenladex_payload_column11s
    {
      get { return GetTranslation("fenladex_payload_column11s"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_payload_column12.</p>
    /// </summary>
    public string fenladex_payload_column12
    {
      get { return GetTranslation("fenladex_payload_column12"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_payload_column12s.</p>
    /// </summary>
    public string fenladex_payload_column12s
    {
      get { return GetTranslation("fenladex_payload_column12s"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_payload_column13.</p>
    /// </summary>
    public string fenladex_payload_column13
    {
      get { return GetTranslation("fenladex_payload_column13"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_payload_column13s.</p>
    /// </summary>
    public string fenladex_payload_column13s
    {
      get { return GetTranslation("fenladex_payload_column13s"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_payload_column14.</p>
    /// </summary>
    public string fenladex_payload_column14
    {
      get { return GetTranslation("fenladex_payload_column14"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_payload_column14s.</p>
    /// </summary>
    public string fenladex_payload_column14s
    {
      get { return GetTranslation("fenladex_payload_column14s"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_payload_column15.</p>
    /// </summary>
    public string fenladex_payload_column15
    {
      get { return GetTranslation("fenladex_payload_column15"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_payload_column15s.</p>
    /// </summary>
    public string fenladex_payload_column15s
    {
      get { return GetTranslation("fenladex_payload_column15s"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_payload_column16.</p>
    /// </summary>
    public string fenladex_payload_column16
    {
      get { return GetTranslation("fenladex_payload_column16"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_payload_column16s.</p>
    /// </summary>
    public string fenladex_payload_column16s
    {
      get { return GetTranslation("fenladex_payload_column16s"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_payload_column17.</p>
    /// </summary>
    public string fenladex_payload_column17
    {
      get { return GetTranslation("fenladex_payload_column17"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_payload_column17s.</p>
    /// </summary>
    public string fenladex_payload_column17s
    {
      get { return GetTranslation("fenladex_payload_column17s"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_payload_column18.</p>
    /// </summary>
    public string fenladex_payload_column18
    {
      get { return GetTranslation("fenladex_payload_column18"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_payload_column18s.</p>
    /// </summary>
    public string fenladex_payload_column18s
    {
      get { return GetTranslation("fenladex_payload_column18s"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_payload_column19.</p>
    /// </summary>
    public string fenladex_payload_column19
    {
      get { return GetTranslation("fenladex_payload_column19"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_payload_column19s.</p>
    /// </summary>
    public string fenladex_payload_column19s
    {
      get { return GetTranslation("fenladex_payload_column19s"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_payload_column2.</p>
    /// </summary>
    public string fenladex_payload_column2
    {
      // Column 2 appears only after the whole 1x run has finished, for the same string-ordering
      // reason.
      get { return GetTranslation("fenladex_payload_column2"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_payload_column2s.</p>
    /// </summary>
    public string fenladex_payload_column2s
    {
      get { return GetTranslation("fenladex_payload_column2s"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_payload_column20.</p>
    /// </summary>
    public string fenladex_payload_column20
    {
      get { return GetTranslation("fenladex_payload_column20"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_payload_column20s.</p>
    /// </summary>
    public string fenladex_payload_column20s
    {
      get { return GetTranslation("fenladex_payload_column20s"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_payload_column21.</p>
    /// </summary>
    public string fenladex_payload_column21
    {
      get { return GetTranslation("fenladex_payload_column21"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_payload_column21s.</p>
    /// </summary>
    public string fenladex_payload_column21s
    {
      get { return GetTranslation("fenladex_payload_column21s"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_payload_column22.</p>
    /// </summary>
    public string fenladex_payload_column22
    {
      get { return GetTranslation("fenladex_payload_column22"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_payload_column22s.</p>
    /// </summary>
    public string fenladex_payload_column22s
    {
      get { return GetTranslation("fenladex_payload_column22s"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_payload_column23.</p>
    /// </summary>
    public string fenladex_payload_column23
    {
      get { return GetTranslation("fenladex_payload_column23"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_payload_column23s.</p>
    /// </summary>
    public string fenladex_payload_column23s
    {
      get { return GetTranslation("fenladex_payload_column23s"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_payload_column24.</p>
    /// </summary>
    public string fenladex_payload_column24
    {
      get { return GetTranslation("fenladex_payload_column24"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_payload_column24s.</p>
    /// </summary>
    public string fenladex_payload_column24s
    {
      get { return GetTranslation("fenladex_payload_column24s"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_payload_column25.</p>
    /// </summary>
    public string fenladex_payload_column25
    {
      get { return GetTranslation("fenladex_payload_column25"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_payload_column25s.</p>
    /// </summary>
    public string fenladex_payload_column25s
    {
      get { return GetTranslation("fenladex_payload_column25s"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_payload_column26.</p>
    /// </summary>
    public string fenladex_payload_column26
    {
      get { return GetTranslation("fenladex_payload_column26"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_payload_column26s.</p>
    /// </summary>
    public string fenladex_payload_column26s
    {
      get { return GetTranslation("fenladex_payload_column26s"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_payload_column27.</p>
    /// </summary>
    public string fenladex_payload_column27
    {
      get { return GetTranslation("fenladex_payload_column27"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_payload_column27s.</p>
    /// </summary>
    public string fenladex_payload_column27s
    {
      get { return GetTranslation("fenladex_payload_column27s"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_payload_column28.</p>
    /// </summary>
    public string fenladex_payload_column28
    {
      get { return GetTranslation("fenladex_payload_column28"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_payload_column28s.</p>
    /// </summary>
    public string fenladex_payload_column28s
    {
      get { return GetTranslation("fenladex_payload_column28s"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_payload_column29.</p>
    /// </summary>
    public string fenladex_payload_column29
    {
      get { return GetTranslation("fenladex_payload_column29"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_payload_column29s.</p>
    /// </summary>
    public string fenladex_payload_column29s
    {
      get { return GetTranslation("fenladex_payload_column29s"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_payload_column3.</p>
    /// </summary>
    public string fenladex_payload_column3
    {
      // Column 3 follows the 2x run, again because of string ordering rather than numeric value.
      get { return GetTranslation("fenladex_payload_column3"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_payload_column3s.</p>
    /// </summary>
    public string fenladex_payload_column3s
    {
      get { return GetTranslation("fenladex_payload_column3s"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_payload_column30.</p>
    /// </summary>
    public string fenladex_payload_column30
    {
      get { return GetTranslation("fenladex_payload_column30"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_payload_column30s.</p>
    /// </summary>
    public string fenladex_payload_column30s
    {
      get { return GetTranslation("fenladex_payload_column30s"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_payload_column31.</p>
    /// </summary>
    public string fenladex_payload_column31
    {
      // The numbered columns shown here cover 1 through 31, plus 100. Each number has both a bare
      // key and an s key.
      get { return GetTranslation("fenladex_payload_column31"); }
    }

    /// <summary>
    /// <p>Translation for fenladex_payload_column31s.</p>
    /// </summary>
    public string fenladex_payload_column31s
    {
      get { return GetTranslation("fenladex_payload_column31s"); }
    }
  }
}
