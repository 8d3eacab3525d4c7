namespace Draritix.Cloud.Shared;

using System.Resources;
using System.Runtime.CompilerServices;

using Draritix.Basics;
using Draritix.Data;

/// <summary>
/// Localizable texts for namespace Draritix.Cloud.Shared.
/// </summary>
public partial class DefaultCloudTranslations : DefaultTranslations
{
  /// <summary>
  /// This segment extends the resource file translation.
  /// </summary>
  public static string fenladex_cloud_dla_growth_above_band(GlobalState owner, ExecutionOptions executionOptions)
  {
    // The literal key must match the method name exactly, because callers find the text by the
    // method name while the lookup uses the string. Renaming only one side breaks the lookup
    // silently at run time, not at compile time.
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dla_growth_above_band");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// </summary>
  public static string fenladex_cloud_dla_this_month_target_par1(GlobalState owner, ExecutionOptions executionOptions)
  {
    // The key differs from fenladex_cloud_dla_growth_above_band and the other dla keys only by its
    // suffix. Copying a neighbouring method without editing the string returns the wrong text and
    // gives no error.
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dla_this_month_target_par1");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// </summary>
  public static string fenladex_cloud_dla_releases_this_month_par2(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dla_releases_this_month_par2");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// </summary>
  public static string fenladex_cloud_dla_oldest(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dla_oldest");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// </summary>
  public static string fenladex_cloud_dla_collected_par1(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dla_collected_par1");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// </summary>
  public static string fenladex_cloud_cld806_msg(GlobalState owner, ExecutionOptions executionOptions)
  {
    // The msg and hint keys for the same code come in pairs, as here and at the next method. When
    // a message key is added or removed, the matching hint key should be handled too, so the two
    // stay aligned.
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_cld806_msg");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// </summary>
  public static string fenladex_cloud_cld806_hint(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_cld806_hint");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// </summary>
  public static string fenladex_cloud_cld807_msg_par1(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Unlike cld806, this message key carries a par1 suffix while its hint does not. Do not assume
    // the msg and hint keys of one code share the same suffix.
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_cld807_msg_par1");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// </summary>
  public static string fenladex_cloud_cld807_hint(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_cld807_hint");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// </summary>
  public static string fenladex_cloud_cld808_msg_par1(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_cld808_msg_par1");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// </summary>
  public static string fenladex_cloud_cld808_hint(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_cld808_hint");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// </summary>
  public static string fenladex_cloud_cld816_msg(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_cld816_msg");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// </summary>
  public static string fenladex_cloud_cld816_hint(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_cld816_hint");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// </summary>
  public static string fenladex_cloud_cld817_msg(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_cld817_msg");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// </summary>
  public static string fenladex_cloud_cld817_hint(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_cld817_hint");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// </summary>
  public static string fenladex_cloud_cld822_msg(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_cld822_msg");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// </summary>
  public static string fenladex_cloud_cld822_hint(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_cld822_hint");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// </summary>
  public static string fenladex_cloud_menu_search_synonyms_administration(GlobalState owner, ExecutionOptions executionOptions)
  {
    // The menu search synonym keys share one prefix. Their order in this file does not affect
    // lookup, because each method passes its own literal key.
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_menu_search_synonyms_administration");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// </summary>
  public static string fenladex_cloud_menu_search_synonyms_admin_downloads(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_menu_search_synonyms_admin_downloads");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// </summary>
  public static string fenladex_cloud_menu_search_synonyms_download_removals(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_menu_search_synonyms_download_removals");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// </summary>
  public static string fenladex_cloud_menu_search_synonyms_short_links(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_menu_search_synonyms_short_links");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// </summary>
  public static string fenladex_cloud_menu_search_synonyms_new_short_link(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_menu_search_synonyms_new_short_link");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// </summary>
  public static string fenladex_cloud_menu_search_synonyms_downloads_dashboard(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_menu_search_synonyms_downloads_dashboard");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// This key is used to Access tokenChanged count.
  /// </summary>
  public static string fenladex_access_token_changed_count(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Only the key string reaches GetTranslationOfKey. The summary text describes the key but is
    // never used as the translation.
    return GetTranslationOfKey(owner, executionOptions, "fenladex_access_token_changed_count");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// This key is used with the parent tag Tip to describe Access tokenChanged count.
  /// </summary>
  public static string fenladex_access_token_changed_count_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_access_token_changed_count_tip");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// This key is used to Access tokenFailure count.
  /// </summary>
  public static string fenladex_access_token_failure_count(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_access_token_failure_count");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// This key is used with the parent tag Tip to describe Access tokenFailure count.
  /// </summary>
  public static string fenladex_access_token_failure_count_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_access_token_failure_count_tip");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// This key is used to Access tokenLifetime sec.
  /// </summary>
  public static string fenladex_access_token_lifetime_sec(GlobalState owner, ExecutionOptions executionOptions)
  {
    // The key name ends in sec, but this method only returns text. Any unit shown to the user
    // comes from the translated string, not from this code.
    return GetTranslationOfKey(owner, executionOptions, "fenladex_access_token_lifetime_sec");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// This key is used with the parent tag Tip to describe Access tokenLifetime sec.
  /// </summary>
  public static string fenladex_access_token_lifetime_sec_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_access_token_lifetime_sec_tip");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// This key is used to Account name.
  /// </summary>
  public static string fenladex_acn_account_name(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_acn_account_name");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// This key is used with the parent tag Description to describe Account name.
  /// </summary>
  public static string fenladex_acn_account_name_description(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_acn_account_name_description");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// This key is used to API key.
  /// </summary>
  public static string fenladex_acn_api_key(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_acn_api_key");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// This key is used with the parent tag Hint to describe API key.
  /// </summary>
  public static string fenladex_acn_key_hint(GlobalState owner, ExecutionOptions executionOptions)
  {
    // The method name matches the key fenladex_acn_key_hint, even though the summary describes the
    // API key. Keep the key string as it stands when tidying names.
    return GetTranslationOfKey(owner, executionOptions, "fenladex_acn_key_hint");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// This key is used to Connects to Active Campaign to retrieve information on campaigns, tags and more..
  /// </summary>
  public static string fenladex_activecampaign_provider_description(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_activecampaign_provider_description");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// </summary>
  public static string fenladex_add(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_add");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// </summary>
  public static string fenladex_ahr485_msg_par1(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_ahr485_msg_par1");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// </summary>
  public static string fenladex_all_systems_operational(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_all_systems_operational");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// This key is used to AOE environment type.
  /// </summary>
  public static string fenladex_aoe_environment_type(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_aoe_environment_type");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// This key is used with the parent tag Hint to describe AOE environment type.
  /// </summary>
  public static string fenladex_aoe_environment_type_hint(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_aoe_environment_type_hint");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// This key is used to AOE subscription number.
  /// </summary>
  public static string fenladex_aoe_subscription_number(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_aoe_subscription_number");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// This key is used with the parent tag Description to describe AOE subscription number.
  /// </summary>
  public static string fenladex_aoe_subscription_number_description(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_aoe_subscription_number_description");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// This key is used to AOE token.
  /// </summary>
  public static string fenladex_aoe_token(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_aoe_token");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// This key is used with the parent tag Hint to describe AOE token.
  /// </summary>
  public static string fenladex_aoe_token_hint(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_aoe_token_hint");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// </summary>
  public static string fenladex_arr009_msg(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_arr009_msg");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// This key is used to Connects to Atlassian Confluence to retrieve information on pages, spaces and more..
  /// </summary>
  public static string fenladex_atlassian_confluence_provider_description(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_atlassian_confluence_provider_description");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// This key is used to Audit event failure.
  /// </summary>
  public static string fenladex_audit_event_mail_subject_failure(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_audit_event_mail_subject_failure");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// This key is used to Audit event success.
  /// </summary>
  public static string fenladex_audit_event_mail_subject_success(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_audit_event_mail_subject_success");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// This key is used to Autotask integration code.
  /// </summary>
  public static string fenladex_autotask_integration_code(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_autotask_integration_code");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// This key is used with the parent tag Tip to describe Autotask integration code.
  /// </summary>
  public static string fenladex_autotask_integration_code_tip(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_autotask_integration_code_tip");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// </summary>
  public static string fenladex_basic_gcr015_user_message_par3(GlobalState owner, ExecutionOptions executionOptions)
  {
    // The key keeps its basic prefix although it sits in this class. Changing the prefix here
    // without changing the resource entry breaks the lookup.
    return GetTranslationOfKey(owner, executionOptions, "fenladex_basic_gcr015_user_message_par3");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// </summary>
  public static string fenladex_boe347_msg_par1(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_boe347_msg_par1");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// </summary>
  public static string fenladex_boe402_hint(GlobalState owner, ExecutionOptions executionOptions)
  {
    // In the boe group the hint method comes before its msg method, which is the reverse of the
    // cld group. The order has no effect on lookup, so re-sorting is harmless as long as each key
    // string is unchanged.
    return GetTranslationOfKey(owner, executionOptions, "fenladex_boe402_hint");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// </summary>
  public static string fenladex_boe402_msg_par2(GlobalState owner, ExecutionOptions executionOptions)
  {
    // The msg keys for boe402 to boe409 all end in par2. Each one is a separate resource entry
    // despite the shared shape, so check every literal when editing the group.
    return GetTranslationOfKey(owner, executionOptions, "fenladex_boe402_msg_par2");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// </summary>
  public static string fenladex_boe403_hint(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_boe403_hint");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// </summary>
  public static string fenladex_boe403_msg_par2(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_boe403_msg_par2");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// </summary>
  public static string fenladex_boe404_hint(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_boe404_hint");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// </summary>
  public static string fenladex_boe404_msg_par2(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_boe404_msg_par2");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// </summary>
  public static string fenladex_boe405_hint(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_boe405_hint");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// </summary>
  public static string fenladex_boe405_msg_par2(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_boe405_msg_par2");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// </summary>
  public static string fenladex_boe406_hint(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_boe406_hint");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// </summary>
  public static string fenladex_boe406_msg_par2(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_boe406_msg_par2");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// </summary>
  public static string fenladex_boe407_hint(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_boe407_hint");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// </summary>
  public static string fenladex_boe407_msg_par2(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_boe407_msg_par2");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// </summary>
  public static string fenladex_boe408_hint(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_boe408_hint");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// </summary>
  public static string fenladex_boe408_msg_par2(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_boe408_msg_par2");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// </summary>
  public static string fenladex_boe409_hint(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_boe409_hint");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// </summary>
  public static string fenladex_boe409_msg_par2(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_boe409_msg_par2");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// </summary>
  public static string fenladex_boe597_hint(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_boe597_hint");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// </summary>
  public static string fenladex_boe597_msg_par1(GlobalState owner, ExecutionOptions executionOptions)
  {
    // For boe597 and boe598 the msg key ends in par1, not par2. Do not copy the suffix from the
    // neighbouring boe codes.
    return GetTranslationOfKey(owner, executionOptions, "fenladex_boe597_msg_par1");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// </summary>
  public static string fenladex_boe598_hint(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_boe598_hint");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// </summary>
  public static string fenladex_boe598_msg_par1(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_boe598_msg_par1");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// </summary>
  public static string fenladex_boe655_hint(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_boe655_hint");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// </summary>
  public static string fenladex_boe655_msg_par2(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_boe655_msg_par2");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// </summary>
  public static string fenladex_boe656_hint(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_boe656_hint");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// </summary>
  public static string fenladex_boe656_msg_par2(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_boe656_msg_par2");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// </summary>
  public static string fenladex_boe670_hint(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_boe670_hint");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// </summary>
  public static string fenladex_boe670_msg_par2(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_boe670_msg_par2");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// </summary>
  public static string fenladex_boe671_hint(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_boe671_hint");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// </summary>
  public static string fenladex_boe671_msg_par2(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_boe671_msg_par2");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// This key is used to All API calls.
  /// </summary>
  public static string fenladex_bol_all_api_calls(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_bol_all_api_calls");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// This key is used to All API rows.
  /// </summary>
  public static string fenladex_bol_all_api_rows(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_bol_all_api_rows");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// This key is used to All bytes.
  /// </summary>
  public static string fenladex_bol_all_bytes(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_bol_all_bytes");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// This key is used to All duration.
  /// </summary>
  public static string fenladex_bol_all_duration(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_bol_all_duration");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// This key is used to All duration ms.
  /// </summary>
  public static string fenladex_bol_all_duration_ms(GlobalState owner, ExecutionOptions executionOptions)
  {
    // All duration and All duration ms are separate keys. Choosing one over the other changes only
    // the label text shown, not how the value is computed.
    return GetTranslationOfKey(owner, executionOptions, "fenladex_bol_all_duration_ms");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// This key is used to All requests.
  /// </summary>
  public static string fenladex_bol_all_requests(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_bol_all_requests");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// This key is used to All rows.
  /// </summary>
  public static string fenladex_bol_all_rows(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_bol_all_rows");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// </summary>
  public static string fenladex_bol_dashboard_applications_description(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_bol_dashboard_applications_description");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// This key is used to View usage by connected credentials.
  /// </summary>
  public static string fenladex_bol_dashboard_credentials_description(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_bol_dashboard_credentials_description");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// </summary>
  public static string fenladex_bol_dashboard_databases_description(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_bol_dashboard_databases_description");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// This key is used to View live monitoring.
  /// </summary>
  public static string fenladex_bol_dashboard_monitoring_description(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_bol_dashboard_monitoring_description");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// This key is used to Fresh API calls.
  /// </summary>
  public static string fenladex_bol_fresh_api_calls(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_bol_fresh_api_calls");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// This key is used to Fresh API rows.
  /// </summary>
  public static string fenladex_bol_fresh_api_rows(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_bol_fresh_api_rows");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// This key is used to Fresh bytes.
  /// </summary>
  public static string fenladex_bol_fresh_bytes(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_bol_fresh_bytes");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// This key is used to Fresh duration.
  /// </summary>
  public static string fenladex_bol_fresh_duration(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_bol_fresh_duration");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// This key is used to Fresh duration ms.
  /// </summary>
  public static string fenladex_bol_fresh_duration_ms(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_bol_fresh_duration_ms");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// This key is used to Fresh requests.
  /// </summary>
  public static string fenladex_bol_fresh_requests(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_bol_fresh_requests");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// This key is used to Fresh rows.
  /// </summary>
  public static string fenladex_bol_fresh_rows(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_bol_fresh_rows");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// This key is used to Go to start page..
  /// </summary>
  public static string fenladex_bol_go_to_start_page_dot_par1(GlobalState owner, ExecutionOptions executionOptions)
  {
    // The summary text ends with a doubled full stop, but the key keeps its own name with
    // dot_par1. Do not derive the key from the summary.
    return GetTranslationOfKey(owner, executionOptions, "fenladex_bol_go_to_start_page_dot_par1");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// This key is used to Last 30 days.
  /// </summary>
  public static string fenladex_bol_last_30_days(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_bol_last_30_days");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// This key is used to Last 7 days.
  /// </summary>
  public static string fenladex_bol_last_7_days(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_bol_last_7_days");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// This key is used to License usage statistics.
  /// </summary>
  public static string fenladex_bol_license_usage_statistics(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_bol_license_usage_statistics");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// This key is used to Percentage of daily maximum.
  /// </summary>
  public static string fenladex_bol_percentage_of_daily_maximum(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_bol_percentage_of_daily_maximum");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// </summary>
  public static string fenladex_bol_percentage_of_daily_maximum_par1(GlobalState owner, ExecutionOptions executionOptions)
  {
    // This key and fenladex_bol_percentage_of_daily_maximum are two separate entries. The par1
    // version has to exist in the resources on its own.
    return GetTranslationOfKey(owner, executionOptions, "fenladex_bol_percentage_of_daily_maximum_par1");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// This key is used to Today.
  /// </summary>
  public static string fenladex_bol_today(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_bol_today");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// </summary>
  public static string fenladex_bol_usage_mb_par3(GlobalState owner, ExecutionOptions executionOptions)
  {
    // The mb and sec usage keys both end in par3. Each is looked up separately, so adding one does
    // not supply the other.
    return GetTranslationOfKey(owner, executionOptions, "fenladex_bol_usage_mb_par3");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// </summary>
  public static string fenladex_bol_usage_sec_par3(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_bol_usage_sec_par3");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// This key is used to Usage, maximum, execution seconds, memory, API calls, API rows..
  /// </summary>
  public static string fenladex_bol_usage_tips(GlobalState owner, ExecutionOptions executionOptions)
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_bol_usage_tips");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// This key is used with the parent tag Hint to describe Key '{0}' for property '{1}' of type '{2}' already exists, mapped to '{3}', attempted to map '{4}'. Unqualified, fully qualified or underlying names should be unique. [Human <I$3510914>].
  /// Dedicated Bridge (ACR001): A property '{1}' of type '{2}' cannot be mapped to '{3}' as it already exists on '{5}'. If properties are marked Unqualified_Table and Fully_Qualified_Table should be removed first on '{5}. Otherwise no multiple tables should map to this external table.
  /// </summary>
  public static string fenladex_bridge_acr001_hint(GlobalState owner, ExecutionOptions executionOptions)
  {
    // The summary lists placeholders '{0}' through '{5}', so the returned text is meant to be
    // filled in by the caller. Arguments must be supplied in that numbered order, and at least six
    // of them, or the formatted message will be wrong or formatting will fail.
    return GetTranslationOfKey(owner, executionOptions, "fenladex_bridge_acr001_hint");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// This key is used to Dedicated Bridge (ACR001): A property '{1}' of type '{2}' cannot be mapped to '{3}' as it already exists on '{5}'. If properties are marked Unqualified_Table and Fully_Qualified_Table should be removed first on '{5}. Otherwise no multiple tables should map to this external table..
  /// </summary>
  public static string fenladex_bridge_acr001_user_message_par1(GlobalState owner, ExecutionOptions executionOptions)
  {
    // The summary of this text also uses '{1}', '{2}', '{3}' and '{5}'. It is paired with
    // fenladex_bridge_acr001_hint, so keep the placeholder numbering of the two texts in step when
    // either one changes.
    return GetTranslationOfKey(owner, executionOptions, "fenladex_bridge_acr001_user_message_par1");
  }

  /// <summary>
  /// This segment extends the resource file translation.
  /// </summary>
  public static string fenladex_bridge_boe038_msg_par2(GlobalState owner, ExecutionOptions executionOptions)
  {
    // The key has a bridge prefix followed by a boe code, which is different from the plain boe
    // keys above. Keep this literal exactly as it is.
    return GetTranslationOfKey(owner, executionOptions, "fenladex_bridge_boe038_msg_par2");
  }
}
