/*
 * Turns translation keys, from the signup keys to subscription, into one static accessor per key,
 * so callers use a compile-checked method name instead of a raw key string. Every method takes a
 * nullable GlobalState and the ExecutionOptions and passes both unchanged to GetTranslationOfKey.
 * It adds as the key a string literal spelled exactly like its own name. No method holds state or
 * caches a result, so each call repeats the lookup and calls may come in any order. The members
 * are kept in ordinal order of their keys.
 */
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Cloud.Shared;

public partial class DefaultCloudTranslations : DefaultTranslations
{ 

    /// <summary>
    /// The key literal must stay identical to the method name; renaming only one side makes the
    /// accessor ask for a key that no longer matches its name. This is the first signup key, and it
    /// has a _tip form with no plain confirmation_code key beside it. Most later signup keys come
    /// as a label key followed by a key of the same stem ending in _tip, such as first_name and
    /// first_name_tip.
    /// </summary>
    public static string fenladex_cloud_signup_confirmation_code_tip(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_signup_confirmation_code_tip"); 
     }
    /// <summary>
    /// The question key and its _tip key share the data_platform stem and are looked up separately.
    /// The same question-and-tip pairing repeats for data_tool and for language below.
    /// </summary>
    public static string fenladex_cloud_signup_data_platform_question(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_signup_data_platform_question"); 
     }
    public static string fenladex_cloud_signup_data_platform_tip(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_signup_data_platform_tip"); 
     }
    public static string fenladex_cloud_signup_data_tool_question(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_signup_data_tool_question"); 
     }
    public static string fenladex_cloud_signup_data_tool_tip(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_signup_data_tool_tip"); 
     }
    /// <summary>
    /// No null check happens here: owner reaches GetTranslationOfKey exactly as given, null
    /// included. Any handling of a missing owner therefore depends on that call alone.
    /// </summary>
    public static string fenladex_cloud_signup_email_address(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_signup_email_address"); 
     }
    public static string fenladex_cloud_signup_email_address_tip(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_signup_email_address_tip"); 
     }
    /// <summary>
    /// Ordinal order explains the sequence of the name keys: first_name precedes language_question,
    /// which precedes last_name, because "lan" sorts before "las". New accessors keep this order by
    /// being placed where their key sorts.
    /// </summary>
    public static string fenladex_cloud_signup_first_name(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_signup_first_name"); 
     }
    public static string fenladex_cloud_signup_first_name_tip(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_signup_first_name_tip"); 
     }
    public static string fenladex_cloud_signup_language_question(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_signup_language_question"); 
     }
    public static string fenladex_cloud_signup_language_tip(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_signup_language_tip"); 
     }
    public static string fenladex_cloud_signup_last_name(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_signup_last_name"); 
     }
    public static string fenladex_cloud_signup_last_name_tip(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_signup_last_name_tip"); 
     }
    /// <summary>
    /// mobile_number and phone_number are distinct keys, each with its own _tip partner. Asking for
    /// one never yields the other's text through this code.
    /// </summary>
    public static string fenladex_cloud_signup_mobile_number(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_signup_mobile_number"); 
     }
    public static string fenladex_cloud_signup_mobile_number_tip(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_signup_mobile_number_tip"); 
     }
    /// <summary>
    /// page_description stands alone with no _tip partner. It sorts before password because 'g'
    /// comes before 's'.
    /// </summary>
    public static string fenladex_cloud_signup_page_description(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_signup_page_description"); 
     }
    public static string fenladex_cloud_signup_password(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_signup_password"); 
     }
    public static string fenladex_cloud_signup_password_tip(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_signup_password_tip"); 
     }
    public static string fenladex_cloud_signup_phone_number(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_signup_phone_number"); 
     }
    public static string fenladex_cloud_signup_phone_number_tip(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_signup_phone_number_tip"); 
     }
    /// <summary>
    /// This is the last signup key and, unlike the labels above, it has no _tip partner.
    /// </summary>
    public static string fenladex_cloud_signup_resend_confirmation_code(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_signup_resend_confirmation_code"); 
     }
    /// <summary>
    /// From here on, the keys leave the signup stem but keep the ordinal order. For example, site,
    /// site_disclaimer and sitemap follow one another because the underscore (0x5F) sorts before
    /// the letter m (0x6D).
    /// </summary>
    public static string fenladex_cloud_simplicate(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_simplicate"); 
     }
    public static string fenladex_cloud_site(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_site"); 
     }
    public static string fenladex_cloud_site_disclaimer(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_site_disclaimer"); 
     }
    public static string fenladex_cloud_sitemap(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sitemap"); 
     }
    public static string fenladex_cloud_skip(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_skip"); 
     }
    /// <summary>
    /// skip and skip_for_now are two independent keys. The shorter key is a prefix of the longer
    /// one but is not derived from it.
    /// </summary>
    public static string fenladex_cloud_skip_for_now(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_skip_for_now"); 
     }
    /// <summary>
    /// The two connector keys end differently (_dot versus _dot_par2) and are fetched by separate
    /// calls. Nothing here combines them or fills in anything suggested by the par2 suffix.
    /// </summary>
    public static string fenladex_cloud_slider_part_connector0_dot(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_slider_part_connector0_dot"); 
     }
    public static string fenladex_cloud_slider_part_connector1_dot_par2(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_slider_part_connector1_dot_par2"); 
     }
    public static string fenladex_cloud_smartsheet(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_smartsheet"); 
     }
    public static string fenladex_cloud_snelstart(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_snelstart"); 
     }
    /// <summary>
    /// In the snr group, most keys are followed by a _hint key with the same stem. own_oauth_hint,
    /// retrieve_access_key_hint, subscription_key_hint's neighbours and token_hint are exceptions:
    /// own_oauth, retrieve_access_key and token appear only as hints, and
    /// do_you_have_a_coupling_key appears only without one.
    /// </summary>
    public static string fenladex_cloud_snr_app_short_name(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_snr_app_short_name"); 
     }
    public static string fenladex_cloud_snr_app_short_name_hint(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_snr_app_short_name_hint"); 
     }
    public static string fenladex_cloud_snr_byoa(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_snr_byoa"); 
     }
    public static string fenladex_cloud_snr_byoa_hint(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_snr_byoa_hint"); 
     }
    public static string fenladex_cloud_snr_could_not_acquire_coupling_key(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_snr_could_not_acquire_coupling_key"); 
     }
    public static string fenladex_cloud_snr_could_not_acquire_coupling_key_hint(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_snr_could_not_acquire_coupling_key_hint"); 
     }
    /// <summary>
    /// Traced call: fenladex_cloud_snr_do_you_have_a_coupling_key(null, options) becomes
    /// GetTranslationOfKey(null, options, "fenladex_cloud_snr_do_you_have_a_coupling_key"). The
    /// method returns that call's string unchanged.
    /// </summary>
    public static string fenladex_cloud_snr_do_you_have_a_coupling_key(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_snr_do_you_have_a_coupling_key"); 
     }
    public static string fenladex_cloud_snr_no_i_dont_have_a_coupling_key(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_snr_no_i_dont_have_a_coupling_key"); 
     }
    public static string fenladex_cloud_snr_no_i_dont_have_a_coupling_key_hint(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_snr_no_i_dont_have_a_coupling_key_hint"); 
     }
    public static string fenladex_cloud_snr_own_oauth_hint(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_snr_own_oauth_hint"); 
     }
    public static string fenladex_cloud_snr_retrieve_access_key_hint(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_snr_retrieve_access_key_hint"); 
     }
    public static string fenladex_cloud_snr_subscription_key(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_snr_subscription_key"); 
     }
    public static string fenladex_cloud_snr_subscription_key_hint(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_snr_subscription_key_hint"); 
     }
    public static string fenladex_cloud_snr_token_hint(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_snr_token_hint"); 
     }
    public static string fenladex_cloud_snr_use_draritix_app(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_snr_use_draritix_app"); 
     }
    public static string fenladex_cloud_snr_use_draritix_app_hint(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_snr_use_draritix_app_hint"); 
     }
    public static string fenladex_cloud_snr_using_existing_auth(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_snr_using_existing_auth"); 
     }
    public static string fenladex_cloud_snr_using_existing_auth_hint(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_snr_using_existing_auth_hint"); 
     }
    /// <summary>
    /// The yes and no coupling-key answers are separate keys with separate hints. Their order
    /// follows the key text, so the "no" pair comes before the question's neighbours only where
    /// ordinal order puts it.
    /// </summary>
    public static string fenladex_cloud_snr_yes_i_have_a_coupling_key(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_snr_yes_i_have_a_coupling_key"); 
     }
    public static string fenladex_cloud_snr_yes_i_have_a_coupling_key_hint(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_snr_yes_i_have_a_coupling_key_hint"); 
     }
    public static string fenladex_cloud_software_100p_made_in_eu(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_software_100p_made_in_eu"); 
     }
    /// <summary>
    /// The result comes back exactly as the lookup returns it. These accessors do no trimming,
    /// formatting or placeholder filling, even for keys ending in par1 like this one.
    /// </summary>
    public static string fenladex_cloud_some_alternatives_for_par1(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_some_alternatives_for_par1"); 
     }
    public static string fenladex_cloud_sorting_order(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sorting_order"); 
     }
    public static string fenladex_cloud_source_code(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_source_code"); 
     }
    /// <summary>
    /// The three specify_*_hint keys have no plain partner key. mob_fixed_type sorts before
    /// mob_type because 'f' comes before 't'.
    /// </summary>
    public static string fenladex_cloud_specify_fixed_type_hint(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_specify_fixed_type_hint"); 
     }
    public static string fenladex_cloud_specify_mob_fixed_type_hint(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_specify_mob_fixed_type_hint"); 
     }
    public static string fenladex_cloud_specify_mob_type_hint(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_specify_mob_type_hint"); 
     }
    /// <summary>
    /// The sql keys are grouped by their shared prefix only. sql_select_statement, sql_server,
    /// sql_statement and sql_statement_id follow ordinal order ('l' &lt; 'r' &lt; 't'), and the _id
    /// form comes after its stem.
    /// </summary>
    public static string fenladex_cloud_sql_execution_id(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sql_execution_id"); 
     }
    public static string fenladex_cloud_sql_execution_step_id(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sql_execution_step_id"); 
     }
    public static string fenladex_cloud_sql_parameters(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sql_parameters"); 
     }
    public static string fenladex_cloud_sql_query_tool(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sql_query_tool"); 
     }
    public static string fenladex_cloud_sql_select_statement(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sql_select_statement"); 
     }
    public static string fenladex_cloud_sql_server(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sql_server"); 
     }
    public static string fenladex_cloud_sql_statement(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sql_statement"); 
     }
    public static string fenladex_cloud_sql_statement_id(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sql_statement_id"); 
     }
    /// <summary>
    /// For sqr002 the _hint key sorts before the _msg key, so the hint accessor comes first. The
    /// same holds for stp009 further down.
    /// </summary>
    public static string fenladex_cloud_sqr002_hint(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sqr002_hint"); 
     }
    public static string fenladex_cloud_sqr002_msg(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sqr002_msg"); 
     }
    public static string fenladex_cloud_stack_exchange(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_stack_exchange"); 
     }
    /// <summary>
    /// start_date and start_date_utc are separate lookups. No _utc key in this block is computed
    /// from its plain counterpart; each is fetched by its own literal.
    /// </summary>
    public static string fenladex_cloud_start_date(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_start_date"); 
     }
    public static string fenladex_cloud_start_date_utc(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_start_date_utc"); 
     }
    /// <summary>
    /// The start_*_free_use keys differ only in their middle part, and each has its own accessor. A
    /// new variant needs its own method placed at its sorted position.
    /// </summary>
    public static string fenladex_cloud_start_exact_online_free_use(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_start_exact_online_free_use"); 
     }
    public static string fenladex_cloud_start_free_use(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_start_free_use"); 
     }
    public static string fenladex_cloud_start_page(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_start_page"); 
     }
    public static string fenladex_cloud_start_par1(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_start_par1"); 
     }
    public static string fenladex_cloud_start_public_data_free_use(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_start_public_data_free_use"); 
     }
    public static string fenladex_cloud_start_right_of_use(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_start_right_of_use"); 
     }
    public static string fenladex_cloud_start_right_of_use_utc(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_start_right_of_use_utc"); 
     }
    /// <summary>
    /// start_time_utc exists only in its _utc form; no plain start_time key is paired with it.
    /// </summary>
    public static string fenladex_cloud_start_time_utc(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_start_time_utc"); 
     }
    public static string fenladex_cloud_start_trial_par1(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_start_trial_par1"); 
     }
    public static string fenladex_cloud_start_utc(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_start_utc"); 
     }
    public static string fenladex_cloud_start_visma_eaccounting_free_use(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_start_visma_eaccounting_free_use"); 
     }
    public static string fenladex_cloud_start_xml_auditfile_free_use(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_start_xml_auditfile_free_use"); 
     }
    /// <summary>
    /// startup_sql sorts after every start_ key because "start_" has an underscore where "startu"
    /// has a 'u', and the underscore sorts first.
    /// </summary>
    public static string fenladex_cloud_startup_sql(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_startup_sql"); 
     }
    public static string fenladex_cloud_state(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_state"); 
     }
    public static string fenladex_cloud_staticness_of_ip(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_staticness_of_ip"); 
     }
    public static string fenladex_cloud_statistics(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_statistics"); 
     }
    public static string fenladex_cloud_status(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_status"); 
     }
    public static string fenladex_cloud_status_code(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_status_code"); 
     }
    /// <summary>
    /// The six step keys are six separate methods, not one method indexed by number. A step beyond
    /// 6 has no accessor to call.
    /// </summary>
    public static string fenladex_cloud_step_1(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_step_1"); 
     }
    public static string fenladex_cloud_step_2(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_step_2"); 
     }
    public static string fenladex_cloud_step_3(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_step_3"); 
     }
    public static string fenladex_cloud_step_4(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_step_4"); 
     }
    public static string fenladex_cloud_step_5(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_step_5"); 
     }
    public static string fenladex_cloud_step_6(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_step_6"); 
     }
    public static string fenladex_cloud_stp009_hint(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_stp009_hint"); 
     }
    /// <summary>
    /// Like sqr002, stp009 has a message key and a hint key, fetched by independent calls. A caller
    /// needing both makes two lookups.
    /// </summary>
    public static string fenladex_cloud_stp009_msg(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_stp009_msg"); 
     }
    public static string fenladex_cloud_stripo(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_stripo"); 
     }
    /// <summary>
    /// sub_object_* and sub_product_* sort before subdivision because the underscore after "sub"
    /// precedes 'd'.
    /// </summary>
    public static string fenladex_cloud_sub_object_entity(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sub_object_entity"); 
     }
    public static string fenladex_cloud_sub_object_key(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sub_object_key"); 
     }
    public static string fenladex_cloud_sub_product_code(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sub_product_code"); 
     }
    public static string fenladex_cloud_sub_product_name(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sub_product_name"); 
     }
    public static string fenladex_cloud_subdivision(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_subdivision"); 
     }
    /// <summary>
    /// subdivision_1 through subdivision_3 are distinct keys next to the plain subdivision key. The
    /// numbered keys are not built from the plain one.
    /// </summary>
    public static string fenladex_cloud_subdivision_1(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_subdivision_1"); 
     }
    public static string fenladex_cloud_subdivision_2(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_subdivision_2"); 
     }
    public static string fenladex_cloud_subdivision_3(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_subdivision_3"); 
     }
    /// <summary>
    /// This is the last key in the block's ordinal range. Like every accessor here, it returns
    /// GetTranslationOfKey's result directly with no conversion, so its value depends only on the
    /// key literal and the two forwarded arguments.
    /// </summary>
    public static string fenladex_cloud_subscription(GlobalState? owner, ExecutionOptions executionOptions) {
         return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_subscription"); 
     }
}
