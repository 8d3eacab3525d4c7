/*
 * Supplies display text for cloud features by key lookup. Each public static method passes its
 * GlobalState owner and ExecutionOptions unchanged to TranslationsBase.GetTranslationOfKey,
 * together with a string key spelled exactly like the method's own name, and returns the result as
 * is. No state is kept here and no call depends on another, so the methods can be called in any
 * order. Names ending in _par1 or _par2 mark text with one or two format placeholders, which these
 * methods leave unfilled for the caller. The stored translations must hold an entry under each
 * literal key, and the compiler does not check that the two match.
 */
using Draritix.Data;

namespace Draritix.Cloud.Shared;

public partial class DefaultCloudTranslations : DefaultTranslations
{
  /// <summary>
  /// text, {0} is a list of Web Service providers which are currently not operational
  /// </summary>
  public static string fenladex_scr642_msg_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_scr642_msg_par1");}

  /// <summary>
  /// text, {0} = URL
  /// </summary>
  public static string fenladex_scr842_msg_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_scr842_msg_par1");}

  /// <summary>
  /// text, {0} scheme name.
  /// </summary>
  public static string fenladex_scr854_msg_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_scr854_msg_par1");}

  /// <summary>
  /// text
  /// </summary>
  public static string fenladex_scr855_hint(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_scr855_hint");}

  /// <summary>
  /// text, {0} environment name.
  /// </summary>
  public static string fenladex_scr855_msg_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_scr855_msg_par1");}

  /// <summary>
  /// text.
  /// </summary>
  public static string fenladex_scr856_hint(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_scr856_hint");}

  /// <summary>
  /// text, {0} environment name
  /// </summary>
  public static string fenladex_scr856_msg_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_scr856_msg_par1");}

  /// <summary>
  /// text failure
  /// </summary>
  public static string fenladex_security_event_mail_subject_failure(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_security_event_mail_subject_failure");}

  /// <summary>
  /// text success
  /// </summary>
  public static string fenladex_security_event_mail_subject_success(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_security_event_mail_subject_success");}

  /// <summary>
  /// text provider name for Simplicate
  /// </summary>
  public static string fenladex_simplicate_provider_description(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_simplicate_provider_description");}

  /// <summary>
  /// single authentication.
  /// </summary>
  public static string fenladex_single_authentication_identifier(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_single_authentication_identifier");}

  /// <summary>
  /// text
  /// </summary>
  public static string fenladex_single_authentication_identifier_tip(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_single_authentication_identifier_tip");}

  /// <summary>
  /// SNR provider. coupling key.
  /// </summary>
  public static string fenladex_snr_coupling_key(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_snr_coupling_key");}

  /// <summary>
  /// SNR provider. retrieve access key
  /// </summary>
  public static string fenladex_snr_retrieve_access_key(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_snr_retrieve_access_key");}

  /// <summary>
  /// SNR provider. step 1.
  /// </summary>
  public static string fenladex_snr_step_1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_snr_step_1");}

  /// <summary>
  /// SNR provider. step 2.
  /// </summary>
  public static string fenladex_snr_step_2_paste_access_key_retrieved(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_snr_step_2_paste_access_key_retrieved");}

  /// <summary>
  /// SNR provider. token.
  /// </summary>
  public static string fenladex_snr_token(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_snr_token");}

  /// <summary>
  /// text. SPE API key.
  /// </summary>
  public static string fenladex_spe_api_key(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_spe_api_key");}

  /// <summary>
  /// text
  /// </summary>
  public static string fenladex_spe_api_key_hint(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_spe_api_key_hint");}

  /// <summary>
  /// text
  /// </summary>
  public static string fenladex_spe_api_secret(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_spe_api_secret");}

  /// <summary>
  /// text
  /// </summary>
  public static string fenladex_spe_api_secret_hint(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_spe_api_secret_hint");}

  /// <summary>
  /// text, SPE environment name.
  /// </summary>
  public static string fenladex_spe_environment_name(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_spe_environment_name");}

  /// <summary>
  /// text
  /// </summary>
  public static string fenladex_spe_environment_name_tip(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_spe_environment_name_tip");}

  /// <summary>
  /// text provider name for SQL Server
  /// </summary>
  public static string fenladex_sql_server_provider_description(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_server_provider_description");}

  /// <summary>
  /// text failure
  /// </summary>
  public static string fenladex_system_event_mail_body_failure(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_system_event_mail_body_failure");}

  /// <summary>
  /// text success
  /// </summary>
  public static string fenladex_system_event_mail_body_success(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_system_event_mail_body_success");}

  /// <summary>
  /// text failure
  /// </summary>
  public static string fenladex_system_event_mail_subject_failure(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_system_event_mail_subject_failure");}

  /// <summary>
  /// text Failure in operation '{0}'
  /// </summary>
  public static string fenladex_system_event_mail_subject_failure_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_system_event_mail_subject_failure_par1");}

  /// <summary>
  /// text success
  /// </summary>
  public static string fenladex_system_event_mail_subject_success(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_system_event_mail_subject_success");}

  /// <summary>
  /// text, {0} scheme name
  /// </summary>
  public static string fenladex_systems_not_operational_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_systems_not_operational_par1");}

  /// <summary>
  /// text provider name for Teradata
  /// </summary>
  public static string fenladex_teradata_provider_description(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_teradata_provider_description");}

  /// <summary>
  /// test environment.
  /// </summary>
  public static string fenladex_test_environment(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_test_environment");}

  /// <summary>
  /// text, tracing id
  /// </summary>
  public static string fenladex_trace_id(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_trace_id");}

  /// <summary>
  /// text, {0} tracing identifier.
  /// </summary>
  public static string fenladex_trace_id_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_trace_id_par1");}

  /// <summary>
  /// Twinfield. environment.
  /// </summary>
  public static string fenladex_twinfield_environment(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_twinfield_environment");}

  /// <summary>
  /// Twinfield. title, cluster or cluster-code.
  /// </summary>
  public static string fenladex_twinfield_environment_description(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_twinfield_environment_description");}

  /// <summary>
  /// translation.text, 'Unknown table {0}'
  /// </summary>
  public static string fenladex_unknown_table_tip_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_table_tip_par1");}

  /// <summary>
  /// Translation text, 'Unknown table {0}. Maybe you mean {1}.'
  /// </summary>
  public static string fenladex_unknown_table_with_tip_par2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_table_with_tip_par2");}

  /// <summary>
  /// test environment.
  /// </summary>
  public static string fenladex_use_test_environment(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_use_test_environment");}

  /// <summary>
  /// text
  /// </summary>
  public static string fenladex_use_test_environment_tip(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_use_test_environment_tip");}

  /// <summary>
  /// text, Visma Severa. API key.
  /// </summary>
  public static string fenladex_visma_severa_api_key(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_visma_severa_api_key");}

  /// <summary>
  /// text
  /// </summary>
  public static string fenladex_visma_severa_api_key_hint(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_visma_severa_api_key_hint");}

  /// <summary>
  /// text
  /// </summary>
  public static string fenladex_visma_severa_log_on_code_hint(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_visma_severa_log_on_code_hint");}

  /// <summary>
  /// text, log on code
  /// </summary>
  public static string fenladex_visma_severa_log_on_code_label(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_visma_severa_log_on_code_label");}

  /// <summary>
  /// text provider name for Zoom
  /// </summary>
  public static string fenladex_zoom_provider_description(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_zoom_provider_description");}

  //--- Cloud appstore metadata keys ---
  public static string fenladex_cloud_appstore_publisher_required(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_publisher_required");}
  /// <summary>
  /// Label text for the app store visibility setting, fetched under the key
  /// fenladex_cloud_appstore_visibility. The tooltip is a separate key with the _tip suffix, so a
  /// screen that shows both makes two independent lookups with the same owner and options.
  /// </summary>
  public static string fenladex_cloud_appstore_visibility(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_visibility");}
  /// <summary>
  /// Tooltip text that pairs with fenladex_cloud_appstore_visibility. The _tip suffix is only part
  /// of the key string and implies no code link between the two methods. Renaming one key without
  /// the other breaks the pairing only in the stored translations, not at compile time.
  /// </summary>
  public static string fenladex_cloud_appstore_visibility_tip(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_visibility_tip");}
  /// <summary>
  /// First of three visibility choices, together with customers and public. Each choice is its own
  /// method and key, so adding a fourth option needs both a new method here and a new stored entry
  /// under a matching key.
  /// </summary>
  public static string fenladex_cloud_appstore_visibility_private(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_visibility_private");}
  /// <summary>
  /// Text for the customers visibility choice. It is looked up the same way as the private and
  /// public choices. The key string must stay identical to the method name, because a spelling
  /// drift between them is only seen at runtime.
  /// </summary>
  public static string fenladex_cloud_appstore_visibility_customers(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_visibility_customers");}
  /// <summary>
  /// Text for the public visibility choice, the last of the three visibility keys. Like its
  /// siblings, it takes no format arguments, since its name has no _par suffix.
  /// </summary>
  public static string fenladex_cloud_appstore_visibility_public(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_visibility_public");}
  /// <summary>
  /// Label text for the review state of an app store entry. It takes no placeholders, so the caller
  /// shows the returned string directly, without string formatting.
  /// </summary>
  public static string fenladex_cloud_appstore_review_state(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_review_state");}
  /// <summary>
  /// Label text for the store code field. Its tooltip follows as
  /// fenladex_cloud_appstore_store_code_tip, and the two are fetched separately.
  /// </summary>
  public static string fenladex_cloud_appstore_store_code(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_store_code");}
  /// <summary>
  /// Tooltip text for the store code field, paired by name with fenladex_cloud_appstore_store_code.
  /// Nothing here ties the two calls together apart from the shared key stem.
  /// </summary>
  public static string fenladex_cloud_appstore_store_code_tip(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_store_code_tip");}
  /// <summary>
  /// Label text for the tagline field. It returns the stored translation unchanged, with no
  /// trimming, length limit or formatting applied in this method.
  /// </summary>
  public static string fenladex_cloud_appstore_tagline(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_tagline");}
  /// <summary>
  /// Tooltip text for the tagline field, paired by name with fenladex_cloud_appstore_tagline.
  /// </summary>
  public static string fenladex_cloud_appstore_tagline_tip(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_tagline_tip");}
  /// <summary>
  /// Label text for the accent color field. It returns only display text, and any check on the
  /// color value itself happens elsewhere, not in this lookup.
  /// </summary>
  public static string fenladex_cloud_appstore_accent_color(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_accent_color");}
  /// <summary>
  /// Tooltip text for the accent color field, paired by name with
  /// fenladex_cloud_appstore_accent_color.
  /// </summary>
  public static string fenladex_cloud_appstore_accent_color_tip(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_accent_color_tip");}
  /// <summary>
  /// Label text for the dpa_url field, looked up under the literal key
  /// fenladex_cloud_appstore_dpa_url. Like the other labels here, it has no _par suffix and so no
  /// format arguments.
  /// </summary>
  public static string fenladex_cloud_appstore_dpa_url(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_dpa_url");}
  /// <summary>
  /// Tooltip text for the dpa_url field, paired by name with fenladex_cloud_appstore_dpa_url.
  /// </summary>
  public static string fenladex_cloud_appstore_dpa_url_tip(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_dpa_url_tip");}
  /// <summary>
  /// Label text for the data location field. Its tooltip is the _tip key that follows, and the two
  /// are fetched by separate calls.
  /// </summary>
  public static string fenladex_cloud_appstore_data_location(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_data_location");}
  /// <summary>
  /// Tooltip text for the data location field, paired by name with
  /// fenladex_cloud_appstore_data_location.
  /// </summary>
  public static string fenladex_cloud_appstore_data_location_tip(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_data_location_tip");}
  /// <summary>
  /// Label text for the data usage field. Its tooltip is the _tip key that follows.
  /// </summary>
  public static string fenladex_cloud_appstore_data_usage(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_data_usage");}
  /// <summary>
  /// Tooltip text for the data usage field, paired by name with fenladex_cloud_appstore_data_usage.
  /// This is the last label and tooltip pair in the metadata group.
  /// </summary>
  public static string fenladex_cloud_appstore_data_usage_tip(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_data_usage_tip");}
  /// <summary>
  /// Message text for the case where a superuser is required. It is a plain lookup that makes no
  /// permission check itself, and any check belongs to the caller that chooses to show this text.
  /// </summary>
  public static string fenladex_cloud_appstore_superuser_required(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_superuser_required");}
  /// <summary>
  /// Message text for an application that was not found. It has no placeholder, so the returned
  /// text cannot name the missing application unless the caller adds that text itself.
  /// </summary>
  public static string fenladex_cloud_appstore_application_not_found(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_application_not_found");}
  /// <summary>
  /// Message text for an installation that was not found. Like the application message above, it
  /// carries no format argument.
  /// </summary>
  public static string fenladex_cloud_appstore_installation_not_found(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_installation_not_found");}
  /// <summary>
  /// Message text for a requirement that was not found. It is fetched on its own and has no link to
  /// the other not-found messages apart from the shared key stem.
  /// </summary>
  public static string fenladex_cloud_appstore_requirement_not_found(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_requirement_not_found");}
  /// <summary>
  /// Message text for a binding to another database. Its name has no _par suffix, unlike the
  /// binding_provider_mismatch_par2 and binding_missing_par1 keys below, so it takes no format
  /// arguments.
  /// </summary>
  public static string fenladex_cloud_appstore_binding_other_database(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_binding_other_database");}
  /// <summary>
  /// Text with two placeholders, {0} and {1}; the _par2 suffix follows the same rule as
  /// fenladex_unknown_table_with_tip_par2. The stored translation and every caller that formats it
  /// must agree on two arguments.
  /// </summary>
  public static string fenladex_cloud_appstore_binding_provider_mismatch_par2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_binding_provider_mismatch_par2");}
  /// <summary>
  /// Text with one placeholder, {0}. The _par1 suffix marks one format argument, as in
  /// fenladex_trace_id_par1.
  /// </summary>
  public static string fenladex_cloud_appstore_installations_exist_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_installations_exist_par1");}
  /// <summary>
  /// Text with two placeholders, as its _par2 suffix marks. A caller that formats it with fewer
  /// arguments than the stored text uses fails at formatting time, so the translation and each call
  /// site must agree on two.
  /// </summary>
  public static string fenladex_cloud_appstore_no_longer_available_par2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_no_longer_available_par2");}
  /// <summary>
  /// Text with one placeholder for a missing binding, as the _par1 suffix marks. It is a sibling of
  /// binding_other_database and binding_provider_mismatch_par2 but is looked up independently of
  /// them.
  /// </summary>
  public static string fenladex_cloud_appstore_binding_missing_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_binding_missing_par1");}

  /// <summary>
  /// checkbox label on the database edit page.
  /// </summary>
  public static string fenladex_cloud_database_allow_use_ast(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_allow_use_ast");}

  /// <summary>
  /// tooltip for the use-AST checkbox.
  /// </summary>
  public static string fenladex_cloud_database_allow_use_ast_tip(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_allow_use_ast_tip");}

  //--- Cloud appstore manage page keys ---
  public static string fenladex_cloud_appstore_title(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_title");}

  /// <summary>
  /// Section heading for the own section, one of three section keys together with partner and
  /// public. Each heading is a separate lookup with no formatting.
  /// </summary>
  public static string fenladex_cloud_appstore_section_own(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_section_own");}

  /// <summary>
  /// Section heading for the partner section, the second of the three section keys.
  /// </summary>
  public static string fenladex_cloud_appstore_section_partner(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_section_partner");}

  /// <summary>
  /// Section heading for the public section. Its key differs from
  /// fenladex_cloud_appstore_visibility_public, so the two texts can be translated differently even
  /// though both names end in public.
  /// </summary>
  public static string fenladex_cloud_appstore_section_public(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_section_public");}

  /// <summary>
  /// Status text for an installed entry, distinct from the install action text that follows.
  /// Keeping them as two keys lets a state and an action show different wording.
  /// </summary>
  public static string fenladex_cloud_appstore_installed(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_installed");}

  /// <summary>
  /// Text for the install action. It is a separate key from fenladex_cloud_appstore_installed.
  /// </summary>
  public static string fenladex_cloud_appstore_install(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_install");}

  /// <summary>
  /// Text for the open action. It takes no arguments and returns the stored text unchanged.
  /// </summary>
  public static string fenladex_cloud_appstore_open(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_open");}

  /// <summary>
  /// Text for the remove action. Its confirmation text is the separate key
  /// fenladex_cloud_appstore_remove_confirm.
  /// </summary>
  public static string fenladex_cloud_appstore_remove(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_remove");}

  /// <summary>
  /// Label text for connections. Its key is separate from
  /// fenladex_cloud_appstore_choose_connection, which is a separate lookup.
  /// </summary>
  public static string fenladex_cloud_appstore_connections(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_connections");}

  /// <summary>
  /// Label text for the publisher. It differs from fenladex_cloud_appstore_publisher_name and from
  /// fenladex_cloud_appstore_publisher_required, and each of the three has its own stored entry.
  /// </summary>
  public static string fenladex_cloud_appstore_publisher(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_publisher");}

  /// <summary>
  /// Text for the verified mark. Its tooltip is fenladex_cloud_appstore_publisher_verified_tip.
  /// </summary>
  public static string fenladex_cloud_appstore_verified(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_verified");}

  /// <summary>
  /// Text shown for free. It is looked up separately from fenladex_cloud_appstore_price, so a
  /// caller picks one of the two keys rather than formatting a price into it.
  /// </summary>
  public static string fenladex_cloud_appstore_free(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_free");}

  /// <summary>
  /// Label text for the price. It has no _par suffix, so the amount itself is not placed into this
  /// text by formatting.
  /// </summary>
  public static string fenladex_cloud_appstore_price(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_price");}

  /// <summary>
  /// Label text for needs. It takes no arguments, so any list of needed items is shown by the
  /// caller next to this text rather than inside it.
  /// </summary>
  public static string fenladex_cloud_appstore_needs(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_needs");}

  /// <summary>
  /// Text shown when none are available. It is a plain lookup, and deciding when the list is empty
  /// is left to the caller.
  /// </summary>
  public static string fenladex_cloud_appstore_none_available(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_none_available");}

  /// <summary>
  /// Prompt text for choosing a connection, distinct from the connections label above.
  /// </summary>
  public static string fenladex_cloud_appstore_choose_connection(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_choose_connection");}

  /// <summary>
  /// Text for the save action on the manage page. It is a separate key from any general save text,
  /// so it can be translated independently.
  /// </summary>
  public static string fenladex_cloud_appstore_save(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_save");}

  /// <summary>
  /// Confirmation text for removing. It is fetched by its own call, so the action text and the
  /// confirmation text are two independent lookups with the same owner and options.
  /// </summary>
  public static string fenladex_cloud_appstore_remove_confirm(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_remove_confirm");}

  /// <summary>
  /// Message text for the case where staff is required. As with superuser_required, this method
  /// only returns text and performs no permission check.
  /// </summary>
  public static string fenladex_cloud_appstore_staff_required(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_staff_required");}

  /// <summary>
  /// Message text for settings that are not allowed. It has no placeholder, so the text cannot name
  /// the setting involved.
  /// </summary>
  public static string fenladex_cloud_appstore_settings_not_allowed(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_settings_not_allowed");}

  /// <summary>
  /// Heading text for reviews. Its key differs from fenladex_cloud_appstore_review_state and from
  /// fenladex_cloud_appstore_no_reviews, and each has its own stored entry.
  /// </summary>
  public static string fenladex_cloud_appstore_reviews(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_reviews");}

  /// <summary>
  /// Text for the approve action. It pairs with fenladex_cloud_appstore_reject only by naming, and
  /// the two lookups are independent.
  /// </summary>
  public static string fenladex_cloud_appstore_approve(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_approve");}

  /// <summary>
  /// Text for the reject action, the counterpart of approve. It takes no arguments.
  /// </summary>
  public static string fenladex_cloud_appstore_reject(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_reject");}

  /// <summary>
  /// Label text for remarks. It returns the stored text only, with no formatting.
  /// </summary>
  public static string fenladex_cloud_appstore_remarks(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_remarks");}

  /// <summary>
  /// Text shown when there are no reviews. Deciding that the review list is empty is left to the
  /// caller, and this method only returns the wording.
  /// </summary>
  public static string fenladex_cloud_appstore_no_reviews(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_no_reviews");}

  /// <summary>
  /// Heading text for settings. Its key differs from fenladex_cloud_appstore_settings_not_allowed,
  /// which is a separate message lookup.
  /// </summary>
  public static string fenladex_cloud_appstore_settings(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_settings");}

  /// <summary>
  /// Label for the publisher name. Its tooltip is fenladex_cloud_appstore_publisher_name_tip.
  /// </summary>
  public static string fenladex_cloud_appstore_publisher_name(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_publisher_name");}

  /// <summary>
  /// Label for the publisher logo. Its tooltip is fenladex_cloud_appstore_publisher_logo_tip.
  /// </summary>
  public static string fenladex_cloud_appstore_publisher_logo(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_publisher_logo");}

  /// <summary>
  /// Tab title for the app store. This key uses the fenladex_cloud_tab_ stem, not
  /// fenladex_cloud_appstore_, so a search by the appstore stem misses it.
  /// </summary>
  public static string fenladex_cloud_tab_app_store(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_tab_app_store");}

  /// <summary>
  /// Tab title for advanced. Like the app store tab, it uses the fenladex_cloud_tab_ stem.
  /// </summary>
  public static string fenladex_cloud_tab_advanced(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_tab_advanced");}

  /// <summary>
  /// Tooltip text for the publisher name field. It is declared after the tab keys, not beside
  /// fenladex_cloud_appstore_publisher_name, but pairs with it only through the shared key stem.
  /// </summary>
  public static string fenladex_cloud_appstore_publisher_name_tip(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_publisher_name_tip");}

  /// <summary>
  /// Tooltip text for the publisher logo field. It pairs by name with
  /// fenladex_cloud_appstore_publisher_logo and is fetched by a separate call.
  /// </summary>
  public static string fenladex_cloud_appstore_publisher_logo_tip(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_publisher_logo_tip");}

  /// <summary>
  /// Tooltip for the verified mark. It pairs with fenladex_cloud_appstore_verified, although its stem
  /// includes publisher.
  /// </summary>
  public static string fenladex_cloud_appstore_publisher_verified_tip(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_appstore_publisher_verified_tip");}
}
