/*
 * Gives callers one typed static accessor per translation key. Each accessor takes the caller's
 * GlobalState and ExecutionOptions and passes both unchanged to GetTranslationOfKey. With them it
 * passes a string literal identical to the accessor's own name, and it returns that result
 * directly. The accessors keep no state, cache nothing and never call one another, so they can be
 * used in any order and any number of times. The text that comes back is decided entirely by
 * GetTranslationOfKey together with the two forwarded arguments.
 */
namespace Draritix.Cloud.Shared;

using Draritix.Basics;

using Draritix.Data;

public partial class DefaultCloudTranslations : DefaultTranslations
{
  /// <summary>
  /// Every accessor here follows one pattern: the literal must equal the method name character for
  /// character. For example, fenladex_invalid_license_key_dot(owner, options) looks up
  /// "fenladex_invalid_license_key_dot". The compiler cannot check that match, so when an accessor
  /// is added or renamed, the name and the literal have to be changed together.
  /// </summary>
  public static string fenladex_invalid_license_key_dot(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_invalid_license_key_dot"); }

  /// <summary>
  /// This accessor is separate from the plain _dot accessor above. A caller showing both the
  /// message and its hint makes two lookups, each with the owner and executionOptions it holds, and
  /// neither call depends on the other having run first.
  /// </summary>
  public static string fenladex_invalid_license_key_hint_dot(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_invalid_license_key_hint_dot"); }

  /// <summary>
  /// Here owner and executionOptions are not read, checked or stored. They are only forwarded, so
  /// any validation of them, including what happens when one is null, takes place inside
  /// GetTranslationOfKey. Passing different options for the same key is the only way a caller can
  /// get a different result from this method.
  /// </summary>
  public static string fenladex_ips_instance(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_ips_instance"); }

  /// <summary>
  /// A provider description is fetched as one whole text in a single lookup. No keys are combined
  /// here, so even a long description is one call with one literal.
  /// </summary>
  public static string fenladex_jira_service_desk_provider_description(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_jira_service_desk_provider_description"); }

  /// <summary>
  /// The result is returned unchanged. This accessor adds no fallback, trimming or formatting, so
  /// the caller receives exactly what GetTranslationOfKey yields for the key, whatever that is.
  /// </summary>
  public static string fenladex_kind_request(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_kind_request"); }

  /// <summary>
  /// This key and its _description companion just below are two independent entries fetched by two
  /// calls. A change to the description text therefore cannot affect what this label lookup
  /// returns.
  /// </summary>
  public static string fenladex_knack_api_key(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_knack_api_key"); }

  public static string fenladex_knack_api_key_description(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_knack_api_key_description"); }

  /// <summary>
  /// The same label-and-description pairing repeats for the application id. The two accessors share
  /// nothing but the name stem, so each literal has to be kept in step with its own method name.
  /// </summary>
  public static string fenladex_knack_application_id(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_knack_application_id"); }

  public static string fenladex_knack_application_id_description(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_knack_application_id_description"); }

  /// <summary>
  /// The _hint and _label keys for the same log-on code are fetched by separate accessors. Nothing
  /// in this class ties them together beyond the shared stem, so a caller that needs both must call
  /// both.
  /// </summary>
  public static string fenladex_knack_log_on_code_hint(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_knack_log_on_code_hint"); }

  public static string fenladex_knack_log_on_code_label(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_knack_log_on_code_label"); }

  /// <summary>
  /// The plain, _tip, _views and _views_tip keys are four distinct lookups. None of these accessors
  /// calls another, so each string is resolved on its own with the arguments given to that call.
  /// </summary>
  public static string fenladex_knack_objects(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_knack_objects"); }

  public static string fenladex_knack_objects_tip(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_knack_objects_tip"); }

  public static string fenladex_knack_objects_views(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_knack_objects_views"); }

  public static string fenladex_knack_objects_views_tip(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_knack_objects_views_tip"); }

  public static string fenladex_knack_provider_description(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_knack_provider_description"); }

  /// <summary>
  /// The digits inside this name are part of the key text only; nothing here parses or uses them.
  /// To this class, fenladex_lic750_msg_par1 and fenladex_lic847_msg_par1 are simply two unrelated
  /// literals.
  /// </summary>
  public static string fenladex_lic750_msg_par1(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_lic750_msg_par1"); }

  public static string fenladex_lic847_msg_par1(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_lic847_msg_par1"); }

  /// <summary>
  /// For each numbered code, the _hint and _msg keys have their own accessors, and here the hint is
  /// listed first. That order has no effect on behaviour, because every method is independent and
  /// static.
  /// </summary>
  public static string fenladex_lic874_hint(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_lic874_hint"); }

  public static string fenladex_lic874_msg(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_lic874_msg"); }

  public static string fenladex_lic875_hint(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_lic875_hint"); }

  public static string fenladex_lic875_msg(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_lic875_msg"); }

  public static string fenladex_lic876_hint(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_lic876_hint"); }

  public static string fenladex_lic876_msg(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_lic876_msg"); }

  /// <summary>
  /// Only owner and executionOptions reach the lookup. The _par1 suffix does not change how the key
  /// is fetched, so any value the caller wants placed in the final text must be applied to the
  /// returned string after this call.
  /// </summary>
  public static string fenladex_license_miss_app_hint_par1(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_license_miss_app_hint_par1"); }

  public static string fenladex_license_miss_app_par1(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_license_miss_app_par1"); }

  /// <summary>
  /// The token label and its _tip text are two separate keys. Fetching one never fetches or checks
  /// the other.
  /// </summary>
  public static string fenladex_localazy_token(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_localazy_token"); }

  public static string fenladex_localazy_token_tip(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_localazy_token_tip"); }

  /// <summary>
  /// The message_code and message_text keys each come with a _tip variant, giving four separate
  /// lookups for the last access-token failure. They share no logic, so changing the wording of one
  /// entry never changes another.
  /// </summary>
  public static string fenladex_message_code_last_failure_access_token(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_message_code_last_failure_access_token"); }

  public static string fenladex_message_code_last_failure_access_token_tip(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_message_code_last_failure_access_token_tip"); }

  public static string fenladex_message_text_last_failure_access_token(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_message_text_last_failure_access_token"); }

  public static string fenladex_message_text_last_failure_access_token_tip(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_message_text_last_failure_access_token_tip"); }

  /// <summary>
  /// This key also carries a _par1 suffix, but the accessor passes no user value and no extra
  /// argument. Whatever belongs in the text must be supplied by the caller once the string has been
  /// returned.
  /// </summary>
  public static string fenladex_mfa_not_enabled_for_user_par1(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_mfa_not_enabled_for_user_par1"); }

  public static string fenladex_microsoft_onenote_provider_description(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_microsoft_onenote_provider_description"); }

  public static string fenladex_mollie_api_key(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_mollie_api_key"); }

  public static string fenladex_mollie_api_key_tip(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_mollie_api_key_tip"); }

  /// <summary>
  /// The 12 in this name is literal key text. The method computes no duration and takes no number,
  /// so a caller cannot vary the figure through an argument; a different figure would need a
  /// different key or different stored text.
  /// </summary>
  public static string fenladex_more_than_12_minutes(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_more_than_12_minutes"); }

  public static string fenladex_my_sql_provider_description(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_my_sql_provider_description"); }

  /// <summary>
  /// The log-on code and its _hint are fetched by two independent calls. The same holds for the
  /// token pair that follows.
  /// </summary>
  public static string fenladex_nmbrs_log_on_code(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_nmbrs_log_on_code"); }

  public static string fenladex_nmbrs_log_on_code_hint(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_nmbrs_log_on_code_hint"); }

  public static string fenladex_nmbrs_token(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_nmbrs_token"); }

  public static string fenladex_nmbrs_token_hint(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_nmbrs_token_hint"); }

  /// <summary>
  /// Statistic labels such as this one and fenladex_number_of_requests below are plain text
  /// lookups. They count nothing and compute nothing; they only return the translation of a fixed
  /// key.
  /// </summary>
  public static string fenladex_node_error_statistics(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_node_error_statistics"); }

  public static string fenladex_number_of_requests(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_number_of_requests"); }

  /// <summary>
  /// The context language, database name and server name keys each pair with a _tip key. That gives
  /// six accessors, all built the same way and with no shared helper between a label and its tip.
  /// </summary>
  public static string fenladex_odoo_context_language(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_odoo_context_language"); }

  public static string fenladex_odoo_context_language_tip(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_odoo_context_language_tip"); }

  public static string fenladex_odoo_database_name(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_odoo_database_name"); }

  public static string fenladex_odoo_database_name_tip(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_odoo_database_name_tip"); }

  public static string fenladex_odoo_server_name(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_odoo_server_name"); }

  public static string fenladex_odoo_server_name_tip(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_odoo_server_name_tip"); }

  /// <summary>
  /// This is a fixed message key. The accessor does not inspect any system state, so the text it
  /// returns does not depend on how many systems are actually running.
  /// </summary>
  public static string fenladex_one_system_not_operational(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_one_system_not_operational"); }

  /// <summary>
  /// _supertip is simply another suffix in the literal. The accessor treats it exactly like a _tip
  /// key, with the same forwarding and no extra arguments.
  /// </summary>
  public static string fenladex_openexra_app_id(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_openexra_app_id"); }

  public static string fenladex_openexra_app_id_supertip(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_openexra_app_id_supertip"); }

  public static string fenladex_oracle_provider_description(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_oracle_provider_description"); }

  public static string fenladex_organisation_cloud_city(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_organisation_cloud_city"); }

  public static string fenladex_organisation_cloud_city_tip(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_organisation_cloud_city_tip"); }

  /// <summary>
  /// Even a short, general key like this one goes through the same path with the same two
  /// arguments. There is no shared constant and no cached copy, so every call reaches
  /// GetTranslationOfKey again.
  /// </summary>
  public static string fenladex_password(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_password"); }

  /// <summary>
  /// The code and the _par3 suffix are only part of the literal. The accessor passes no third
  /// value, and the number in the suffix means nothing to this method.
  /// </summary>
  public static string fenladex_pcr011_msg_par3(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_pcr011_msg_par3"); }

  public static string fenladex_pdr030_msg(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_pdr030_msg"); }

  public static string fenladex_pdr031_msg(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_pdr031_msg"); }

  public static string fenladex_postgresql_provider_description(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_postgresql_provider_description"); }

  /// <summary>
  /// The fenladex_product_description_ accessors from here to the end of the class share one stem
  /// and differ only in their final segment. To find the accessor for a segment, join the stem to
  /// it; for example, the segment csv gives fenladex_product_description_csv.
  /// </summary>
  public static string fenladex_product_description_access(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_access"); }

  public static string fenladex_product_description_accountview(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_accountview"); }

  public static string fenladex_product_description_activecampaign(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_activecampaign"); }

  public static string fenladex_product_description_acumatica(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_acumatica"); }

  public static string fenladex_product_description_adp(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_adp"); }

  public static string fenladex_product_description_afas(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_afas"); }

  public static string fenladex_product_description_airtable(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_airtable"); }

  public static string fenladex_product_description_asana(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_asana"); }

  public static string fenladex_product_description_autotask(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_autotask"); }

  public static string fenladex_product_description_basecamp(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_basecamp"); }

  public static string fenladex_product_description_basecone(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_basecone"); }

  /// <summary>
  /// Digits in a segment stay exactly as written in both the method name and the literal. The key
  /// is never rebuilt from parts, so it needs no escaping or conversion.
  /// </summary>
  public static string fenladex_product_description_bdjson(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_bdjson"); }

  public static string fenladex_product_description_bouw7(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_bouw7"); }

  public static string fenladex_product_description_brevo(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_brevo"); }

  public static string fenladex_product_description_bullhorncrm(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_bullhorncrm"); }

  public static string fenladex_product_description_calendly(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_calendly"); }

  public static string fenladex_product_description_cbsnl(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_cbsnl"); }

  public static string fenladex_product_description_chargebee(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_chargebee"); }

  public static string fenladex_product_description_cir(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_cir"); }

  /// <summary>
  /// The product accessors are not strictly in alphabetical order, so search by name rather than
  /// relying on position. Their order changes nothing, because no accessor refers to another.
  /// </summary>
  public static string fenladex_product_description_cytemex(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_cytemex"); }

  public static string fenladex_product_description_couchbase(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_couchbase"); }

  public static string fenladex_product_description_crisp(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_crisp"); }

  public static string fenladex_product_description_csv(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_csv"); }

  /// <summary>
  /// Segments made of several words keep their underscores in both the method name and the literal.
  /// Changing the separator or the casing in only one of the two would point the lookup at a
  /// different key.
  /// </summary>
  public static string fenladex_product_description_data_dictionary(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_data_dictionary"); }

  public static string fenladex_product_description_data_replicator(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_data_replicator"); }

  public static string fenladex_product_description_db2(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_db2"); }

  public static string fenladex_product_description_deepl(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_deepl"); }

  public static string fenladex_product_description_discourse(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_discourse"); }

  public static string fenladex_product_description_documentcloud(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_documentcloud"); }

  public static string fenladex_product_description_dropbox(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_dropbox"); }

  /// <summary>
  /// This entry has no special path. It is fetched like every other key and does not skip or
  /// short-circuit the lookup.
  /// </summary>
  public static string fenladex_product_description_dummy(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_dummy"); }

  public static string fenladex_product_description_dynamics(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_dynamics"); }

  public static string fenladex_product_description_easyflex(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_easyflex"); }

  /// <summary>
  /// Only the description text is produced here. The accessor fetches no data other than the
  /// translation that GetTranslationOfKey returns for this literal.
  /// </summary>
  public static string fenladex_product_description_ecb_exchange_rates(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_ecb_exchange_rates"); }

  public static string fenladex_product_description_edifact(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_edifact"); }

  public static string fenladex_product_description_exactonline(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_exactonline"); }

  public static string fenladex_product_description_excel(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_excel"); }

  public static string fenladex_product_description_ezbase(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_ezbase"); }

  public static string fenladex_product_description_facebook(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_facebook"); }

  public static string fenladex_product_description_fiscaal_gemak(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_fiscaal_gemak"); }

  public static string fenladex_product_description_fortnox(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_fortnox"); }

  public static string fenladex_product_description_fox_pro(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_fox_pro"); }

  public static string fenladex_product_description_freshdesk(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_freshdesk"); }

  public static string fenladex_product_description_freshservice(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_freshservice"); }

  public static string fenladex_product_description_ftp(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_ftp"); }

  /// <summary>
  /// Some segments split a name with an underscore and others do not. Each accessor must keep its
  /// own spelling in its literal, because two differently spelled literals are two different keys
  /// as passed here.
  /// </summary>
  public static string fenladex_product_description_git_hub(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_git_hub"); }

  public static string fenladex_product_description_gitlab(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_gitlab"); }

  public static string fenladex_product_description_graph(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_graph"); }

  public static string fenladex_product_description_gripp_crm(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_gripp_crm"); }

  public static string fenladex_product_description_horeko(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_horeko"); }

  public static string fenladex_product_description_html(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_html"); }

  /// <summary>
  /// This is the last accessor, and like all the others it is static, so callers need no instance
  /// of the class. All the context for the lookup arrives through owner and executionOptions.
  /// </summary>
  public static string fenladex_product_description_hub_spot(GlobalState owner, ExecutionOptions executionOptions) { return GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_hub_spot"); }
}
