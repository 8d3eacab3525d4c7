/*
 * Exposes static accessors on the partial DefaultCloudTranslations class. Each accessor turns one
 * fixed text key into display text by passing the caller's GlobalState, the caller's
 * ExecutionOptions and a hard-coded key literal to GetTranslationOfKey. No accessor keeps state,
 * caches a result, changes its arguments or calls another accessor. The result therefore depends
 * only on what GetTranslationOfKey returns for those three values. Callers can use the accessors
 * in any order, and the key literal, not the method name, decides which entry is read.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Cloud.Shared
{
  public partial class DefaultCloudTranslations : DefaultTranslations
  {
    /// <summary>
    /// Gets its result in a single call: owner and executionOptions go to GetTranslationOfKey
    /// unchanged, along with this accessor's own key. The return value is handed back as is, with
    /// no trimming, fallback or null check here.
    /// </summary>
    public static string fenladex_cloud_security_warning_preauthenticate_paragraph(GlobalState owner, ExecutionOptions executionOptions)
    {
      // The key is a plain string literal. Editing it changes which entry is read. Renaming the
      // method leaves the lookup exactly as it was.
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_security_warning_preauthenticate_paragraph");
    }

    /// <summary>
    /// The all-partitions and default-partitions keys are looked up independently. Neither accessor
    /// falls back to the other, so each key needs its own entry.
    /// </summary>
    public static string fenladex_cloud_select_all_partitions(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_select_all_partitions");
    }

    /// <summary>
    /// Only the key literal separates this accessor from the all-partitions one. Both pass the
    /// caller's state and options through the same way.
    /// </summary>
    public static string fenladex_cloud_select_default_partitions(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_select_default_partitions");
    }

    /// <summary>
    /// The _dot suffix is part of the key text only. The accessor appends no punctuation, so any
    /// trailing dot must already be in the translated entry.
    /// </summary>
    public static string fenladex_cloud_select_log_in_button_dot(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_select_log_in_button_dot");
    }

    public static string fenladex_cloud_select_next_button_dot(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_select_nex_button_dot");
    }

    /// <summary>
    /// Like the other _dot accessors, this returns the looked-up text exactly as
    /// GetTranslationOfKey yields it. Any full stop the caller expects has to come from the entry
    /// itself.
    /// </summary>
    public static string fenladex_cloud_select_ok_button_dot(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_select_ok_button_dot");
    }

    /// <summary>
    /// This plain select_partitions key is separate from the all and default variants above. This
    /// code has no fallback between the three.
    /// </summary>
    public static string fenladex_cloud_select_partitions(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_select_partitions");
    }

    /// <summary>
    /// Resolves the sign-up button prompt key independently of the log-in, next and ok prompts. A
    /// caller showing several prompts must call each accessor.
    /// </summary>
    public static string fenladex_cloud_select_sign_up_button_dot(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_select_sign_up_button_dot");
    }

    /// <summary>
    /// Looks up the selection key once per call and returns the result without caching. Repeated
    /// calls send a fresh request to GetTranslationOfKey each time.
    /// </summary>
    public static string fenladex_cloud_selection(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_selection");
    }

    /// <summary>
    /// Passes the self-triggered event key through with the caller's state and options. The
    /// accessor never formats or combines the result.
    /// </summary>
    public static string fenladex_cloud_self_triggered_event_dot(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_self_triggered_event_dot");
    }

    /// <summary>
    /// This key and fenladex_cloud_send_mail below are two distinct keys. Sharing a meaning in English
    /// does not merge them, and each needs its own entry.
    /// </summary>
    public static string fenladex_cloud_send_email(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_send_email");
    }

    /// <summary>
    /// Has the same shape as the send_email accessor above but passes a different literal, so the
    /// two lookups stay independent.
    /// </summary>
    public static string fenladex_cloud_send_mail(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_send_mail");
    }

    /// <summary>
    /// The _tip key is linked to send_mail only by naming. Nothing here ties the two, and a caller
    /// wanting both the label and its tip must make two calls.
    /// </summary>
    public static string fenladex_cloud_send_mail_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_send_mail_tip");
    }

    /// <summary>
    /// The key is passed exactly as written, with no case change or prefixing, so the stored entry
    /// must use this spelling.
    /// </summary>
    public static string fenladex_cloud_sendinblue(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sendinblue");
    }

    /// <summary>
    /// Only the first part of a two-key pair. This call does not include the _par2 text.
    /// </summary>
    public static string fenladex_cloud_sent_by_draritix_cloud_on(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sent_by_draritix_cloud_on");
    }

    /// <summary>
    /// Returns only the _par2 text. A caller that shows both parts must call both accessors and
    /// join the results itself, because neither lookup pulls in the other.
    /// </summary>
    public static string fenladex_cloud_sent_by_draritix_cloud_on_par2(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sent_by_draritix_cloud_on_par2");
    }

    /// <summary>
    /// The numeric suffixes on the seo_description keys only make the key names unique. This code
    /// neither checks nor trims the length of the returned text.
    /// </summary>
    public static string fenladex_cloud_seo_description_2000(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_seo_description_2000");
    }

    /// <summary>
    /// A separate key from the other seo_description variants. Nothing here picks a variant or
    /// falls back to a shorter or longer one when an entry is absent.
    /// </summary>
    public static string fenladex_cloud_seo_description_250(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_seo_description_250");
    }

    /// <summary>
    /// As with its siblings, the number is matched as part of the literal key string and has no
    /// other effect in this code.
    /// </summary>
    public static string fenladex_cloud_seo_description_4000(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_seo_description_4000");
    }

    /// <summary>
    /// Each numbered description needs its own entry. A caller choosing among them must call the
    /// matching accessor directly.
    /// </summary>
    public static string fenladex_cloud_seo_description_45(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_seo_description_45");
    }

    public static string fenladex_cloud_seo_description_450(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_seo_description_450");
    }

    public static string fenladex_cloud_seo_description_80(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_seo_description_80");
    }

    /// <summary>
    /// Resolves the usp key under the same seo_ prefix. The shared prefix creates no grouping or
    /// shared lookup in this code.
    /// </summary>
    public static string fenladex_cloud_seo_usp(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_seo_usp");
    }

    public static string fenladex_cloud_sequence(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sequence");
    }

    /// <summary>
    /// Serial code and serial number are two separate literal keys, each resolved on its own with
    /// no sharing between them.
    /// </summary>
    public static string fenladex_cloud_serial_code(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_serial_code");
    }

    public static string fenladex_cloud_serial_number(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_serial_number");
    }

    /// <summary>
    /// The server_name, server_url and server_url_tip accessors are independent. The tip is fetched
    /// only when its own accessor is called.
    /// </summary>
    public static string fenladex_cloud_server_name(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_server_name");
    }

    public static string fenladex_cloud_server_url(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_server_url");
    }

    /// <summary>
    /// Returns the tip text for the server URL field. Pairing it with the field label is left
    /// entirely to the caller.
    /// </summary>
    public static string fenladex_cloud_server_url_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_server_url_tip");
    }

    /// <summary>
    /// The service_ prefixed keys that follow are looked up one by one. The common prefix is only
    /// part of each literal.
    /// </summary>
    public static string fenladex_cloud_service_account(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_service_account");
    }

    public static string fenladex_cloud_service_availability(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_service_availability");
    }

    public static string fenladex_cloud_service_message(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_service_message");
    }

    public static string fenladex_cloud_service_tickets(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_service_tickets");
    }

    /// <summary>
    /// The session group also includes fenladex_cloud_sessions below. The singular and plural forms
    /// are separate keys, and neither one is derived from the other.
    /// </summary>
    public static string fenladex_cloud_session(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_session");
    }

    /// <summary>
    /// The redirected and refresh variants of the expired-session text are distinct keys. This code
    /// does not choose between them, so the caller decides which one to show.
    /// </summary>
    public static string fenladex_cloud_session_expired_redirected(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_session_expired_redirected");
    }

    /// <summary>
    /// Like its redirected sibling, this accessor forwards one literal and returns the result
    /// without adding a condition or fallback.
    /// </summary>
    public static string fenladex_cloud_session_expired_refresh(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_session_expired_refresh");
    }

    /// <summary>
    /// Forwards the session_id key through the same single call as every other accessor in this
    /// class.
    /// </summary>
    public static string fenladex_cloud_session_id(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_session_id");
    }

    /// <summary>
    /// The _par1 suffix marks its own key. The io_statistics and galvodor keys that follow are unrelated
    /// lookups despite the shared prefix.
    /// </summary>
    public static string fenladex_cloud_session_io_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_session_io_par1");
    }

    public static string fenladex_cloud_session_io_statistics(GlobalState owner, ExecutionOptions executionOptions)
    {
      // Returns the text for the io_statistics key without reference to the _par1 entry above. A
      // screen showing both must request each.
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_session_io_statistics");
    }

    public static string fenladex_cloud_session_galvodor(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_session_galvodor");
    }

    public static string fenladex_cloud_sessions(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sessions");
    }

    public static string fenladex_cloud_settings(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_settings");
    }

    /// <summary>
    /// The JSON and XML settings tips are separate keys. Neither accessor checks a format or picks
    /// between the two.
    /// </summary>
    public static string fenladex_cloud_settings_json_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_settings_json_tip");
    }

    public static string fenladex_cloud_settings_xml_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_settings_xml_tip");
    }

    public static string fenladex_cloud_setup(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_setup");
    }

    /// <summary>
    /// The key literal is used exactly as it stands, suffix included. Lookup succeeds only for an
    /// entry with that exact spelling.
    /// </summary>
    public static string fenladex_cloud_setup_bridge_online_adf_par3(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_setup_bridge_online_adf_par3");
    }

    public static string fenladex_cloud_setup_bridge_online_azure_data_factory(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_setup_bridge_online_azure_data_factory");
    }

    public static string fenladex_cloud_setup_bridge_online_power_bi(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_setup_bridge_online_power_bi");
    }

    /// <summary>
    /// The instructions heading, its _par1 text and the numbered step keys below are all separate
    /// lookups. This accessor returns only the heading entry.
    /// </summary>
    public static string fenladex_cloud_setup_bridge_online_power_bi_instructions(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_setup_bridge_online_power_bi_instructions");
    }

    public static string fenladex_cloud_setup_bridge_online_power_bi_instructions_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_setup_bridge_online_power_bi_instructions_par1");
    }

    /// <summary>
    /// Each instruction step is its own key, and the accessors neither number nor order them. A
    /// caller building the list sets the order and makes one call per step.
    /// </summary>
    public static string fenladex_cloud_setup_bridge_online_power_bi_instructions_step_1(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_setup_bridge_online_power_bi_instructions_step_1");
    }

    public static string fenladex_cloud_setup_bridge_online_power_bi_instructions_step_2(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_setup_bridge_online_power_bi_instructions_step_2");
    }

    public static string fenladex_cloud_setup_bridge_online_power_bi_instructions_step_3(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_setup_bridge_online_power_bi_instructions_step_3");
    }

    public static string fenladex_cloud_setup_bridge_online_power_bi_instructions_step_4(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_setup_bridge_online_power_bi_instructions_step_4");
    }

    public static string fenladex_cloud_setup_bridge_online_power_bi_instructions_step_5(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_setup_bridge_online_power_bi_instructions_step_5");
    }

    /// <summary>
    /// The step keys run from step_1 to step_6 here. Adding a further step takes a new accessor
    /// with its own literal key, because nothing generates these keys.
    /// </summary>
    public static string fenladex_cloud_setup_bridge_online_power_bi_instructions_step_6(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_setup_bridge_online_power_bi_instructions_step_6");
    }

    /// <summary>
    /// The _par2 and _par3 keys are independent. The caller must fetch each paragraph and join the
    /// results in whatever order it shows them.
    /// </summary>
    public static string fenladex_cloud_setup_bridge_online_power_bi_par2(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_setup_bridge_online_power_bi_par2");
    }

    public static string fenladex_cloud_setup_bridge_online_power_bi_par3(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_setup_bridge_online_power_bi_par3");
    }

    public static string fenladex_cloud_setup_bridge_online_power_query(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_setup_bridge_online_power_query");
    }

    /// <summary>
    /// The key uses the short form pq rather than spelling out power_query. Because the literal
    /// goes through unchanged, the entry must carry that exact short form.
    /// </summary>
    public static string fenladex_cloud_setup_bridge_online_pq_par3(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_setup_bridge_online_pq_par3");
    }

    /// <summary>
    /// The setup_mfa and setup_mfa_complete keys are resolved separately. Nothing here tracks setup
    /// progress or chooses between them.
    /// </summary>
    public static string fenladex_cloud_setup_mfa(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_setup_mfa");
    }

    public static string fenladex_cloud_setup_mfa_complete(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_setup_mfa_complete");
    }

    /// <summary>
    /// show_all, show_all_databases and show_all_tip are three literal keys. The tip is not
    /// attached to the label by this code.
    /// </summary>
    public static string fenladex_cloud_show_all(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_show_all");
    }

    public static string fenladex_cloud_show_all_databases(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_show_all_databases");
    }

    public static string fenladex_cloud_show_all_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_show_all_tip");
    }

    public static string fenladex_cloud_show_filters(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_show_filters");
    }

    /// <summary>
    /// The show_mine and show_my_databases keys mirror the show_all pair but are looked up
    /// independently with their own literals.
    /// </summary>
    public static string fenladex_cloud_show_mine(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_show_mine");
    }

    public static string fenladex_cloud_show_my_databases(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_show_my_databases");
    }

    public static string fenladex_cloud_shown_to_user(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_shown_to_user");
    }

    /// <summary>
    /// Returns the translated label only. This code performs no shuffling or other operation on
    /// results; it just supplies text.
    /// </summary>
    public static string fenladex_cloud_shuffle_results(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_shuffle_results");
    }

    /// <summary>
    /// Forwards the sie key as written, with nothing else done to it or to the returned text.
    /// </summary>
    public static string fenladex_cloud_sie(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sie");
    }

    public static string fenladex_cloud_sign_in_unavailable(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sign_in_unavailable");
    }

    /// <summary>
    /// The hint key is separate from sign_in_unavailable above. A caller showing the message and
    /// its hint makes two calls.
    /// </summary>
    public static string fenladex_cloud_sign_in_unavailable_hint(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sign_in_unavailable_hint");
    }

    public static string fenladex_cloud_sign_up(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sign_up");
    }

    /// <summary>
    /// The numbered _alt keys, from 1 to 5, and the unnumbered sign_up_alt key are separate
    /// entries. Nothing here picks one by number or falls back between them.
    /// </summary>
    public static string fenladex_cloud_sign_up_1_alt(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sign_up_1_alt");
    }

    public static string fenladex_cloud_sign_up_2_alt(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sign_up_2_alt");
    }

    public static string fenladex_cloud_sign_up_3_alt(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sign_up_3_alt");
    }

    public static string fenladex_cloud_sign_up_4_alt(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sign_up_4_alt");
    }

    public static string fenladex_cloud_sign_up_5_alt(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sign_up_5_alt");
    }

    /// <summary>
    /// This unnumbered _alt key is looked up on its own and is not a default for the numbered
    /// variants above.
    /// </summary>
    public static string fenladex_cloud_sign_up_alt(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sign_up_alt");
    }

    /// <summary>
    /// The ca_alt and ca_dot keys differ only in their suffix. Each resolves independently, and a
    /// missing _dot entry is not replaced by the _alt text in this code.
    /// </summary>
    public static string fenladex_cloud_sign_up_ca_alt(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sign_up_ca_alt");
    }

    public static string fenladex_cloud_sign_up_ca_dot(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sign_up_ca_dot");
    }

    /// <summary>
    /// Resolves the db_alt key only. Its _dot partner on the next accessor is a different literal
    /// and a different lookup.
    /// </summary>
    public static string fenladex_cloud_sign_up_db_alt(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sign_up_db_alt");
    }

    public static string fenladex_cloud_sign_up_db_dot(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sign_up_db_dot");
    }

    public static string fenladex_cloud_sign_up_first_dot(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sign_up_first_dot");
    }

    /// <summary>
    /// The qr and totp keys have only an _alt form among the accessors here. Each call returns just
    /// that one entry.
    /// </summary>
    public static string fenladex_cloud_sign_up_qr_alt(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sign_up_qr_alt");
    }

    public static string fenladex_cloud_sign_up_sc_alt(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sign_up_sc_alt");
    }

    /// <summary>
    /// The sc_dot key follows the same suffix pattern as ca_dot and db_dot. The dot belongs to the
    /// key name, not to anything this code appends.
    /// </summary>
    public static string fenladex_cloud_sign_up_sc_dot(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sign_up_sc_dot");
    }

    public static string fenladex_cloud_sign_up_step_par2(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sign_up_step_par2");
    }

    /// <summary>
    /// Returns the sign-up success text unchanged. Any values a caller wants inside the message
    /// must be combined outside this accessor.
    /// </summary>
    public static string fenladex_cloud_sign_up_succeeded_message(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sign_up_succeeded_message");
    }

    public static string fenladex_cloud_sign_up_totp_alt(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sign_up_totp_alt");
    }

    /// <summary>
    /// The signatory keys pair each field label with a _tip key. The pairing exists only in the
    /// names, and each label or tip needs its own call.
    /// </summary>
    public static string fenladex_cloud_signatory(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_signatory");
    }

    public static string fenladex_cloud_signatory_email(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_signatory_email");
    }

    public static string fenladex_cloud_signatory_email_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_signatory_email_tip");
    }

    /// <summary>
    /// The signatory mobile and phone keys are distinct. The accessors treat them as unrelated
    /// literals even though they sit side by side.
    /// </summary>
    public static string fenladex_cloud_signatory_mobile(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_signatory_mobile");
    }

    public static string fenladex_cloud_signatory_mobile_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_signatory_mobile_tip");
    }

    public static string fenladex_cloud_signatory_name(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_signatory_name");
    }

    public static string fenladex_cloud_signatory_name_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_signatory_name_tip");
    }

    public static string fenladex_cloud_signatory_phone(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_signatory_phone");
    }

    public static string fenladex_cloud_signatory_phone_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_signatory_phone_tip");
    }

    /// <summary>
    /// These keys use the signup_ prefix without an underscore, unlike the sign_up_ keys above. The
    /// literal goes through unchanged, so the two spellings are different key strings.
    /// </summary>
    public static string fenladex_cloud_signup_company_name(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_signup_company_name");
    }

    public static string fenladex_cloud_signup_company_name_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_signup_company_name_tip");
    }

    /// <summary>
    /// The confirm_password key and its _tip are separate lookups, and this code does no password
    /// handling. It only returns the label text.
    /// </summary>
    public static string fenladex_cloud_signup_confirm_password(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_signup_confirm_password");
    }

    public static string fenladex_cloud_signup_confirm_password_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_signup_confirm_password_tip");
    }

    /// <summary>
    /// The last accessor follows the same pattern as the rest: it passes the caller's owner and
    /// executionOptions with the signup_confirmation_code literal and returns the result as is.
    /// </summary>
    public static string fenladex_cloud_signup_confirmation_code(GlobalState owner, ExecutionOptions executionOptions)
    {
      return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_signup_confirmation_code");
    }
  }
}
