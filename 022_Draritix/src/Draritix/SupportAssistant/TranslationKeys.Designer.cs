namespace Draritix.SupportAssistant;

#pragma warning disable CS1591, SYSLIB1600

/// <summary>
/// Class with constants for all message codes in
/// the resource dictionaries of the folder
/// "Resources/Localization/{language}".
///
/// This file has been generated.
/// </summary>
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Draritix.QueryTool", null)]
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
[global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage()]
public static class TranslationKeys
{
  public const string fenladex_sa_about = "fenladex_sa_about";
  public const string fenladex_sa_ai_activated_par2 = "fenladex_sa_ai_activated_par2";
  public const string fenladex_sa_ai_crash_act_par2 = "fenladex_sa_ai_crash_act_par2";
  public const string fenladex_sa_ai_disabled_par2 = "fenladex_sa_ai_disabled_par2";
  public const string fenladex_sa_ai_enabled_del_par1 = "fenladex_sa_ai_enabled_del_par1";
  public const string fenladex_sa_ai_may_disabled_next_par2 = "fenladex_sa_ai_may_disabled_next_par2";
  public const string fenladex_sa_ai_qtn_exp_par2 = "fenladex_sa_ai_qtn_exp_par2";
  public const string fenladex_sa_ai_qtn_not_asked = "fenladex_sa_ai_qtn_not_asked";
  public const string fenladex_sa_ai_repaired_par1 = "fenladex_sa_ai_repaired_par1";
  public const string fenladex_sa_ai_slow_exempt_par1 = "fenladex_sa_ai_slow_exempt_par1";
  public const string fenladex_sa_an_anl = "fenladex_sa_an_anl";
  public const string fenladex_sa_anl_completed_par2 = "fenladex_sa_anl_completed_par2";
  public const string fenladex_sa_anl_fail_gen_error = "fenladex_sa_anl_fail_gen_error";
  public const string fenladex_sa_anl_failed = "fenladex_sa_anl_failed";
  public const string fenladex_sa_anl_filename_par1 = "fenladex_sa_anl_filename_par1";
  public const string fenladex_sa_anl_fixsize = "fenladex_sa_anl_fixsize";
  public const string fenladex_sa_anl_gac_search_par1 = "fenladex_sa_anl_gac_search_par1";
  public const string fenladex_sa_anl_general = "fenladex_sa_anl_general";
  public const string fenladex_sa_anl_linenr_par1 = "fenladex_sa_anl_linenr_par1";
  public const string fenladex_sa_anl_message_par1 = "fenladex_sa_anl_message_par1";
  public const string fenladex_sa_anl_provprop = "fenladex_sa_anl_provprop";
  public const string fenladex_sa_anl_readonly = "fenladex_sa_anl_readonly";
  public const string fenladex_sa_anl_searched_name_par1 = "fenladex_sa_anl_searched_name_par1";
  public const string fenladex_sa_anl_started_par2 = "fenladex_sa_anl_started_par2";
  public const string fenladex_sa_anl_vvsd = "fenladex_sa_anl_vvsd";
  public const string fenladex_sa_avoid_prob_par1 = "fenladex_sa_avoid_prob_par1";
  public const string fenladex_sa_ci_found_more = "fenladex_sa_ci_found_more";
  public const string fenladex_sa_ci_msg1 = "fenladex_sa_ci_msg1";
  public const string fenladex_sa_ci_no_in_use = "fenladex_sa_ci_no_in_use";
  public const string fenladex_sa_ci_rsa_error = "fenladex_sa_ci_rsa_error";
  public const string fenladex_sa_configuration = "fenladex_sa_configuration";
  public const string fenladex_sa_contents = "fenladex_sa_contents";
  public const string fenladex_sa_copyright_par1 = "fenladex_sa_copyright_par1";
  public const string fenladex_sa_en_no_changes_par1 = "fenladex_sa_en_no_changes_par1";
  public const string fenladex_sa_enable = "fenladex_sa_enable";
  public const string fenladex_sa_enable_par1 = "fenladex_sa_enable_par1";
  public const string fenladex_sa_file_exit = "fenladex_sa_file_exit";
  public const string fenladex_sa_file_menu = "fenladex_sa_file_menu";
  public const string fenladex_sa_file_tools = "fenladex_sa_file_tools";
  public const string fenladex_sa_fld_rsa_files_par1 = "fenladex_sa_fld_rsa_files_par1";
  public const string fenladex_sa_general = "fenladex_sa_general";
  public const string fenladex_sa_help = "fenladex_sa_help";
  public const string fenladex_sa_ikc_files = "fenladex_sa_ikc_files";
  public const string fenladex_sa_inst_prov_par2 = "fenladex_sa_inst_prov_par2";
  public const string fenladex_sa_inst_providers = "fenladex_sa_inst_providers";
  public const string fenladex_sa_language = "fenladex_sa_language";
  public const string fenladex_sa_language_arabic = "fenladex_sa_language_arabic";
  public const string fenladex_sa_language_chinese = "fenladex_sa_language_chinese";
  public const string fenladex_sa_language_czech = "fenladex_sa_language_czech";
  public const string fenladex_sa_language_danish = "fenladex_sa_language_danish";
  public const string fenladex_sa_language_dutch = "fenladex_sa_language_dutch";
  public const string fenladex_sa_language_english = "fenladex_sa_language_english";
  public const string fenladex_sa_language_finnish = "fenladex_sa_language_finnish";
  public const string fenladex_sa_language_french = "fenladex_sa_language_french";
  public const string fenladex_sa_language_german = "fenladex_sa_language_german";
  public const string fenladex_sa_language_hindi = "fenladex_sa_language_hindi";
  public const string fenladex_sa_language_italian = "fenladex_sa_language_italian";
  public const string fenladex_sa_language_japanese = "fenladex_sa_language_japanese";
  public const string fenladex_sa_language_korean = "fenladex_sa_language_korean";
  public const string fenladex_sa_language_norwegian_bokmal = "fenladex_sa_language_norwegian_bokmal";
  public const string fenladex_sa_language_polish = "fenladex_sa_language_polish";
  public const string fenladex_sa_language_portuguese = "fenladex_sa_language_portuguese";
  public const string fenladex_sa_language_russian = "fenladex_sa_language_russian";
  public const string fenladex_sa_language_spanish = "fenladex_sa_language_spanish";
  public const string fenladex_sa_language_swedish = "fenladex_sa_language_swedish";
  public const string fenladex_sa_languages_menu = "fenladex_sa_languages_menu";
  public const string fenladex_sa_machine_config_par1 = "fenladex_sa_machine_config_par1";
  public const string fenladex_sa_no_own_options = "fenladex_sa_no_own_options";
  public const string fenladex_sa_option_syntax = "fenladex_sa_option_syntax";
  public const string fenladex_sa_product_forums = "fenladex_sa_product_forums";
  public const string fenladex_sa_release_notes = "fenladex_sa_release_notes";
  public const string fenladex_sa_reset = "fenladex_sa_reset";
  public const string fenladex_sa_rstkc1 = "fenladex_sa_rstkc1";
  public const string fenladex_sa_rstkc2 = "fenladex_sa_rstkc2";
  public const string fenladex_sa_rstkc3 = "fenladex_sa_rstkc3";
  public const string fenladex_sa_rstkc4 = "fenladex_sa_rstkc4";
  public const string fenladex_sa_rstkc5 = "fenladex_sa_rstkc5";
  public const string fenladex_sa_rstkc6 = "fenladex_sa_rstkc6";
  public const string fenladex_sa_rstkc7 = "fenladex_sa_rstkc7";
  public const string fenladex_sa_rstkc8 = "fenladex_sa_rstkc8";
  public const string fenladex_sa_rstkc9_par1 = "fenladex_sa_rstkc9_par1";
  public const string fenladex_sa_sales_email = "fenladex_sa_sales_email";
  public const string fenladex_sa_sales_phone = "fenladex_sa_sales_phone";
  public const string fenladex_sa_sat009_msg = "fenladex_sa_sat009_msg";
  public const string fenladex_sa_start_par1 = "fenladex_sa_start_par1";
  public const string fenladex_sa_still_running_par1 = "fenladex_sa_still_running_par1";
  public const string fenladex_sa_support_site_par1 = "fenladex_sa_support_site_par1";
  public const string fenladex_sa_use_tip_par2 = "fenladex_sa_use_tip_par2";
  public const string fenladex_sa_visit_url_par1 = "fenladex_sa_visit_url_par1";
  public const string fenladex_sa_website_par1 = "fenladex_sa_website_par1";
}
