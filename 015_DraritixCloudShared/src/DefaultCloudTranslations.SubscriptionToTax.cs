/*
 * Maps a fixed set of text keys to their current text. Each method passes its own key, together
 * with the caller's GlobalState and ExecutionOptions, to GetTranslationOfKey and returns whatever
 * string comes back. Every method is static, keeps no state of its own and differs from the others
 * only in its key literal, which is spelled exactly like the method name. Callers may therefore
 * ask for any entry in any order. The result depends only on the key and on what owner and
 * executionOptions bring into the shared lookup.
 */
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Cloud.Shared;

/// <summary>
/// Text translations based on a key.
/// </summary>
public partial class DefaultCloudTranslations: DefaultTranslations
{
  /// <summary>
  /// Passes owner and executionOptions through untouched and adds nothing of its own. Any choice
  /// the lookup makes between texts for the same key comes from those two arguments, not from this
  /// class.
  /// </summary>
  public static string fenladex_cloud_subscription_guaranteed_lowest_price(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    // The literal has to match the key held by the text source. Renaming the method alone leaves
    // the lookup unchanged. Editing only the literal makes the method return a different entry
    // under the same name.
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_subscription_guaranteed_lowest_price");
  }

  /// <summary>
  /// This is the first of fourteen keys that share the prefix
  /// fenladex_cloud_subscription_guaranteed_lowest_price_term_. They run in ordinal order of their
  /// suffix, from all_other down to tables, and a new term key keeps that order when it is placed
  /// by the same comparison.
  /// </summary>
  public static string fenladex_cloud_subscription_guaranteed_lowest_price_term_all_other(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_subscription_guaranteed_lowest_price_term_all_other");
  }

  /// <summary>
  /// Like every method here, this one hands a full literal key to the lookup. The caller receives
  /// the finished string and does no further key building.
  /// </summary>
  public static string fenladex_cloud_subscription_guaranteed_lowest_price_term_dutch_market(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_subscription_guaranteed_lowest_price_term_dutch_market");
  }

  public static string fenladex_cloud_subscription_guaranteed_lowest_price_term_eco_system(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_subscription_guaranteed_lowest_price_term_eco_system");
  }

  /// <summary>
  /// evidence_based and evidence_based_par2 are two separate keys with separate entries. Changing
  /// the text of one does not change the other, and a caller that shows both must call both
  /// methods.
  /// </summary>
  public static string fenladex_cloud_subscription_guaranteed_lowest_price_term_evidence_based(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_subscription_guaranteed_lowest_price_term_evidence_based");
  }

  /// <summary>
  /// In ordinal order, evidence_based_par2 sorts directly after evidence_based because the shorter
  /// string is a prefix of the longer one. That is why the par2 variant follows its base here.
  /// </summary>
  public static string fenladex_cloud_subscription_guaranteed_lowest_price_term_evidence_based_par2(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_subscription_guaranteed_lowest_price_term_evidence_based_par2");
  }

  public static string fenladex_cloud_subscription_guaranteed_lowest_price_term_future(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_subscription_guaranteed_lowest_price_term_future");
  }

  public static string fenladex_cloud_subscription_guaranteed_lowest_price_term_long_lasting(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_subscription_guaranteed_lowest_price_term_long_lasting");
  }

  /// <summary>
  /// performance and performance_par2 follow the same base-plus-par2 pairing as evidence_based.
  /// Each is fetched on its own, so the caller decides how the two pieces are combined.
  /// </summary>
  public static string fenladex_cloud_subscription_guaranteed_lowest_price_term_performance(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_subscription_guaranteed_lowest_price_term_performance");
  }

  public static string fenladex_cloud_subscription_guaranteed_lowest_price_term_performance_par2(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_subscription_guaranteed_lowest_price_term_performance_par2");
  }

  public static string fenladex_cloud_subscription_guaranteed_lowest_price_term_platforms(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_subscription_guaranteed_lowest_price_term_platforms");
  }

  public static string fenladex_cloud_subscription_guaranteed_lowest_price_term_release(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_subscription_guaranteed_lowest_price_term_release");
  }

  public static string fenladex_cloud_subscription_guaranteed_lowest_price_term_service(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_subscription_guaranteed_lowest_price_term_service");
  }

  public static string fenladex_cloud_subscription_guaranteed_lowest_price_term_subset(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_subscription_guaranteed_lowest_price_term_subset");
  }

  public static string fenladex_cloud_subscription_guaranteed_lowest_price_term_tables(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_subscription_guaranteed_lowest_price_term_tables");
  }

  /// <summary>
  /// The plural key ending in _terms comes after every key ending in _term_. At the first position
  /// where they differ, the underscore (0x5F) is lower than s (0x73) in ordinal comparison.
  /// </summary>
  public static string fenladex_cloud_subscription_guaranteed_lowest_price_terms(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_subscription_guaranteed_lowest_price_terms");
  }

  /// <summary>
  /// The _text key closes the guaranteed_lowest_price block because t sorts after the earlier
  /// suffixes that begin with term.
  /// </summary>
  public static string fenladex_cloud_subscription_guaranteed_lowest_price_text(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_subscription_guaranteed_lowest_price_text");
  }

  /// <summary>
  /// guaranteed_text follows the whole guaranteed_lowest_price block. At the position after
  /// guaranteed_, l (0x6C) is lower than t (0x74).
  /// </summary>
  public static string fenladex_cloud_subscription_guaranteed_text(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_subscription_guaranteed_text");
  }

  /// <summary>
  /// The spelling speficic is part of the lookup key. Changing it in the literal alone would make
  /// this method look up a different entry than the one currently stored under that spelling.
  /// </summary>
  public static string fenladex_cloud_subscription_speficic_conditions(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_subscription_speficic_conditions");
  }

  /// <summary>
  /// support_text, support_text2a and support_text2b are three independent keys. Each call passes
  /// its own complete literal, so asking for support_text does not pull in the 2a or 2b texts.
  /// </summary>
  public static string fenladex_cloud_subscription_support_text(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_subscription_support_text");
  }

  public static string fenladex_cloud_subscription_support_text2a(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_subscription_support_text2a");
  }

  public static string fenladex_cloud_subscription_support_text2b(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_subscription_support_text2b");
  }

  /// <summary>
  /// successful, successful_action and successful_tip come before the successfully_ keys. After the
  /// shared stem, the underscore (0x5F) in successful_ is lower than l (0x6C) in successfully,
  /// while the bare key successful, being a prefix, comes first of all.
  /// </summary>
  public static string fenladex_cloud_successful(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_successful");
  }

  public static string fenladex_cloud_successful_action(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_successful_action");
  }

  public static string fenladex_cloud_successful_tip(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_successful_tip");
  }

  /// <summary>
  /// This is the first of three successfully_ keys. The reset-password message is followed by a
  /// hint and a message for the reset code, all fetched independently.
  /// </summary>
  public static string fenladex_cloud_successfully_reset_your_password_message(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_successfully_reset_your_password_message");
  }

  public static string fenladex_cloud_successfully_sent_password_reset_code_hint(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_successfully_sent_password_reset_code_hint");
  }

  public static string fenladex_cloud_successfully_sent_password_reset_code_message(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_successfully_sent_password_reset_code_message");
  }

  /// <summary>
  /// The seven sum_ keys h1_par1, h2_par1, p1a_par1, p1b_par1, p1c, p1f and pd3_par2 are mirrored
  /// one for one by tab_ keys further down. Adding or renaming one of them does not change its
  /// counterpart.
  /// </summary>
  public static string fenladex_cloud_sum_h1_par1(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sum_h1_par1");
  }

  public static string fenladex_cloud_sum_h2_par1(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sum_h2_par1");
  }

  public static string fenladex_cloud_sum_p1a_par1(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sum_p1a_par1");
  }

  public static string fenladex_cloud_sum_p1b_par1(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sum_p1b_par1");
  }

  /// <summary>
  /// p1c and p1f have no _par suffix, unlike the other sum_ keys. The literal has to match that
  /// shorter form exactly.
  /// </summary>
  public static string fenladex_cloud_sum_p1c(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sum_p1c");
  }

  public static string fenladex_cloud_sum_p1f(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sum_p1f");
  }

  public static string fenladex_cloud_sum_pd3_par2(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sum_pd3_par2");
  }

  /// <summary>
  /// sumatra, sumatra_connector and sumatra_connector_title form the same three-key pattern as
  /// tableau, tableau_connector and tableau_connector_title further down.
  /// </summary>
  public static string fenladex_cloud_sumatra(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sumatra");
  }

  public static string fenladex_cloud_sumatra_connector(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sumatra_connector");
  }

  public static string fenladex_cloud_sumatra_connector_title(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sumatra_connector_title");
  }

  /// <summary>
  /// sumctr_par1 sorts after the sumatra keys because c (0x63) is higher than a (0x61) at the first
  /// differing position. It pairs with tabctr_par1 in the tab_ group.
  /// </summary>
  public static string fenladex_cloud_sumctr_par1(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sumctr_par1");
  }

  /// <summary>
  /// The documentation and downloads groups each have a base key plus _expl and _most_pop. The
  /// three texts of a group are fetched one by one, so the caller decides their layout.
  /// </summary>
  public static string fenladex_cloud_sup_documentation(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sup_documentation");
  }

  public static string fenladex_cloud_sup_documentation_expl(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sup_documentation_expl");
  }

  public static string fenladex_cloud_sup_documentation_most_pop(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sup_documentation_most_pop");
  }

  public static string fenladex_cloud_sup_downloads(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sup_downloads");
  }

  public static string fenladex_cloud_sup_downloads_expl(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sup_downloads_expl");
  }

  public static string fenladex_cloud_sup_downloads_most_pop(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sup_downloads_most_pop");
  }

  /// <summary>
  /// The pers_ctt group has six keys: the base key plus _con, _expl, _intro, _sales and _sec, in
  /// ordinal order of their suffixes.
  /// </summary>
  public static string fenladex_cloud_sup_pers_ctt(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sup_pers_ctt");
  }

  public static string fenladex_cloud_sup_pers_ctt_con(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sup_pers_ctt_con");
  }

  public static string fenladex_cloud_sup_pers_ctt_expl(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sup_pers_ctt_expl");
  }

  public static string fenladex_cloud_sup_pers_ctt_intro(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sup_pers_ctt_intro");
  }

  public static string fenladex_cloud_sup_pers_ctt_sales(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sup_pers_ctt_sales");
  }

  public static string fenladex_cloud_sup_pers_ctt_sec(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sup_pers_ctt_sec");
  }

  /// <summary>
  /// The rem_asst group has seven keys: the base key, _alt_tools, four dl_ keys (ad, rd_mac,
  /// rd_win, tv) and _expl. The dl_ keys sort between alt_tools and expl because d is lower than e.
  /// </summary>
  public static string fenladex_cloud_sup_rem_asst(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sup_rem_asst");
  }

  public static string fenladex_cloud_sup_rem_asst_alt_tools(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sup_rem_asst_alt_tools");
  }

  public static string fenladex_cloud_sup_rem_asst_dl_ad(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sup_rem_asst_dl_ad");
  }

  public static string fenladex_cloud_sup_rem_asst_dl_rd_mac(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sup_rem_asst_dl_rd_mac");
  }

  public static string fenladex_cloud_sup_rem_asst_dl_rd_win(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sup_rem_asst_dl_rd_win");
  }

  public static string fenladex_cloud_sup_rem_asst_dl_tv(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sup_rem_asst_dl_tv");
  }

  public static string fenladex_cloud_sup_rem_asst_expl(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sup_rem_asst_expl");
  }

  /// <summary>
  /// sup_sql_grammar is the only sup_ key here that has no companion keys. It ends the sup_ run
  /// before super_user_tip.
  /// </summary>
  public static string fenladex_cloud_sup_sql_grammar(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sup_sql_grammar");
  }

  /// <summary>
  /// super_user_tip comes after every sup_ key. After sup, the underscore (0x5F) is lower than e
  /// (0x65).
  /// </summary>
  public static string fenladex_cloud_super_user_tip(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_super_user_tip");
  }

  /// <summary>
  /// superset follows super_user_tip because the underscore in super_ is lower than s in supers.
  /// </summary>
  public static string fenladex_cloud_superset(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_superset");
  }

  /// <summary>
  /// support comes after superset. At the fifth character, p (0x70) is higher than e (0x65), and
  /// the five support_ keys that follow all extend this base key.
  /// </summary>
  public static string fenladex_cloud_support(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_support");
  }

  public static string fenladex_cloud_support_channel_list(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_support_channel_list");
  }

  public static string fenladex_cloud_support_forums(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_support_forums");
  }

  /// <summary>
  /// This long key is passed exactly as written. Shortening the method name for readability would
  /// not change the lookup, but shortening the literal would.
  /// </summary>
  public static string fenladex_cloud_support_security_warning_preauthenticate_paragraph(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_support_security_warning_preauthenticate_paragraph");
  }

  public static string fenladex_cloud_support_seo_description(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_support_seo_description");
  }

  public static string fenladex_cloud_support_start_page(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_support_start_page");
  }

  /// <summary>
  /// The digits in swagger20 are part of the key. They are compared character by character like
  /// letters, which places swagger20 before switch_delegation (a before i).
  /// </summary>
  public static string fenladex_cloud_swagger20(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_swagger20");
  }

  public static string fenladex_cloud_switch_delegation(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_switch_delegation");
  }

  /// <summary>
  /// There are three system_event_mail_body keys: failure, failure_par1 and success. Nothing here
  /// chooses between failure and success, so the calling code picks the method that matches the
  /// outcome.
  /// </summary>
  public static string fenladex_cloud_system_event_mail_body_failure(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_system_event_mail_body_failure");
  }

  public static string fenladex_cloud_system_event_mail_body_failure_par1(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_system_event_mail_body_failure_par1");
  }

  public static string fenladex_cloud_system_event_mail_body_success(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_system_event_mail_body_success");
  }

  public static string fenladex_cloud_system_messages(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_system_messages");
  }

  /// <summary>
  /// tab_config1_dot_par1 has no sum_ counterpart. It sorts before tab_h1_par1 because c is lower
  /// than h.
  /// </summary>
  public static string fenladex_cloud_tab_config1_dot_par1(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_tab_config1_dot_par1");
  }

  /// <summary>
  /// From here the tab_ keys repeat the sum_ shapes h1_par1 through pd3_par2, so the two groups can
  /// be fetched with parallel calls.
  /// </summary>
  public static string fenladex_cloud_tab_h1_par1(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_tab_h1_par1");
  }

  public static string fenladex_cloud_tab_h2_par1(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_tab_h2_par1");
  }

  public static string fenladex_cloud_tab_p1a_par1(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_tab_p1a_par1");
  }

  public static string fenladex_cloud_tab_p1b_par1(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_tab_p1b_par1");
  }

  public static string fenladex_cloud_tab_p1c(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_tab_p1c");
  }

  public static string fenladex_cloud_tab_p1f(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_tab_p1f");
  }

  public static string fenladex_cloud_tab_pd3_par2(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_tab_pd3_par2");
  }

  /// <summary>
  /// tabctr_par1 sorts after every tab_ key because c (0x63) is higher than the underscore (0x5F).
  /// It sorts before the table_ keys because c is lower than l.
  /// </summary>
  public static string fenladex_cloud_tabctr_par1(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_tabctr_par1");
  }

  /// <summary>
  /// There are four table_count keys: par3, var2_par3, var2_par4 and var3_par3. Each is a distinct
  /// entry, and the caller decides which variant to show.
  /// </summary>
  public static string fenladex_cloud_table_count_par3(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_table_count_par3");
  }

  public static string fenladex_cloud_table_count_var2_par3(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_table_count_var2_par3");
  }

  public static string fenladex_cloud_table_count_var2_par4(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_table_count_var2_par4");
  }

  public static string fenladex_cloud_table_count_var3_par3(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_table_count_var3_par3");
  }

  /// <summary>
  /// table_full_qualified_name and table_name are separate entries, so their texts can differ
  /// independently.
  /// </summary>
  public static string fenladex_cloud_table_full_qualified_name(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_table_full_qualified_name");
  }

  public static string fenladex_cloud_table_name(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_table_name");
  }

  /// <summary>
  /// tableau comes after table_name because the underscore (0x5F) is lower than a (0x61) at the
  /// sixth character.
  /// </summary>
  public static string fenladex_cloud_tableau(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_tableau");
  }

  /// <summary>
  /// tableau_config2_dot has no _par1 suffix, while config3 and config4 carry one. Each literal has
  /// to match its own stored form.
  /// </summary>
  public static string fenladex_cloud_tableau_config2_dot(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_tableau_config2_dot");
  }

  public static string fenladex_cloud_tableau_config3_dot_par1(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_tableau_config3_dot_par1");
  }

  public static string fenladex_cloud_tableau_config4_dot_par1(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_tableau_config4_dot_par1");
  }

  public static string fenladex_cloud_tableau_connector(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_tableau_connector");
  }

  public static string fenladex_cloud_tableau_connector_title(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_tableau_connector_title");
  }

  /// <summary>
  /// There are four picture alt keys, picture1 to picture4, all ending in _alt_par1. One method is
  /// called per picture.
  /// </summary>
  public static string fenladex_cloud_tableau_picture1_alt_par1(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_tableau_picture1_alt_par1");
  }

  public static string fenladex_cloud_tableau_picture2_alt_par1(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_tableau_picture2_alt_par1");
  }

  public static string fenladex_cloud_tableau_picture3_alt_par1(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_tableau_picture3_alt_par1");
  }

  public static string fenladex_cloud_tableau_picture4_alt_par1(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_tableau_picture4_alt_par1");
  }

  /// <summary>
  /// tables follows the tableau keys because a (0x61) is lower than s (0x73) at the sixth
  /// character.
  /// </summary>
  public static string fenladex_cloud_tables(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_tables");
  }

  public static string fenladex_cloud_tags(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_tags");
  }

  /// <summary>
  /// task_id sorts after tags because g is lower than s at the third character.
  /// </summary>
  public static string fenladex_cloud_task_id(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_task_id");
  }

  /// <summary>
  /// tax_office_number is the last key in this part. It sorts after task_id because x (0x78) is
  /// higher than s (0x73) at the third character.
  /// </summary>
  public static string fenladex_cloud_tax_office_number(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_tax_office_number");
  }

}
