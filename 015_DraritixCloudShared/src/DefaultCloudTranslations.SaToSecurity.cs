/*
 * Gives callers one static, strongly named method per text key, so code asks for a text by calling
 * a method instead of typing the key string itself. Each method takes the same two arguments, an
 * owning GlobalState and the current ExecutionOptions, and passes them unchanged to
 * TranslationsBase.GetTranslationOfKey with one fixed key literal. The string it returns is
 * exactly what that call returns. The methods keep no state, never call each other and need no
 * order of calls, so any of them can be used alone at any time. This partial part adds only static
 * members to DefaultCloudTranslations and no fields or instance logic.
 */
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Cloud.Shared;

public partial class DefaultCloudTranslations : DefaultTranslations
{
    /// <summary>
    /// The key literal in the body matches the method name letter for letter. That is what lets a
    /// reader find a call site from a key, or a key from a call site, with a plain text search. If
    /// the method is renamed or the literal is edited without the other, the two drift apart and
    /// the lookup key no longer matches what the name suggests. For example,
    /// fenladex_cloud_sa_unaverr_p2(owner, opts) becomes GetTranslationOfKey(owner, opts,
    /// "fenladex_cloud_sa_unaverr_p2").
    /// </summary>
    public static string fenladex_cloud_sa_unaverr_p2(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Neither argument is checked or changed here. A null owner or null options reaches
        // GetTranslationOfKey as is, and whatever that method does with it, returning or throwing,
        // passes straight through to the caller. Nothing here catches or replaces the result.
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sa_unaverr_p2");
    }
    public static string fenladex_cloud_sa_unaverr_p3(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sa_unaverr_p3");
    }
    /// <summary>
    /// The "p3b" key is a separate literal of its own and is not built from the "p3" key. The two
    /// methods make two independent lookups, and neither result depends on the other.
    /// </summary>
    public static string fenladex_cloud_sa_unaverr_p3b(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sa_unaverr_p3b");
    }
    public static string fenladex_cloud_sa_unaverr_p4(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sa_unaverr_p4");
    }
    public static string fenladex_cloud_sa_unaverr_p5(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sa_unaverr_p5");
    }
    /// <summary>
    /// Every call makes a new GetTranslationOfKey request. No result is stored in this class, so if
    /// the owner or options change between calls, the next call can return a different string.
    /// </summary>
    public static string fenladex_cloud_sa_use_and_limitations(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sa_use_and_limitations");
    }
    public static string fenladex_cloud_sa_user_resp1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sa_user_resp1");
    }
    public static string fenladex_cloud_sa_user_resp2(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sa_user_resp2");
    }
    public static string fenladex_cloud_sa_user_responsibility(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sa_user_responsibility");
    }
    /// <summary>
    /// The return type is string, and the method returns the looked-up value without parsing,
    /// trimming or formatting it. Any validation or layout of the text is left to the caller.
    /// </summary>
    public static string fenladex_cloud_sales_phone(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sales_phone");
    }
    public static string fenladex_cloud_salesevent_check_that_company(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_salesevent_check_that_company");
    }
    /// <summary>
    /// Keys that share the "salesevent" prefix are still fetched one by one. A caller that needs
    /// several of them calls each method in turn, and this code builds nothing that joins them.
    /// </summary>
    public static string fenladex_cloud_salesevent_code(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_salesevent_code");
    }
    public static string fenladex_cloud_salesevent_draritix_cloud_has(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_salesevent_draritix_cloud_has");
    }
    public static string fenladex_cloud_salesevent_draritix_cloud_sales_event(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_salesevent_draritix_cloud_sales_event");
    }
    public static string fenladex_cloud_salesevent_please_process(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_salesevent_please_process");
    }
    public static string fenladex_cloud_salesevent_time(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_salesevent_time");
    }
    public static string fenladex_cloud_salesevent_turn_this_ticket(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_salesevent_turn_this_ticket");
    }
    public static string fenladex_cloud_salesforce(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_salesforce");
    }
    public static string fenladex_cloud_sample(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sample");
    }
    public static string fenladex_cloud_samples(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_samples");
    }
    /// <summary>
    /// The plain "save" key and the longer "save_..._tip" keys below it are all separate literals.
    /// Adding a new variant means adding a new method with a matching literal, because no key here
    /// is put together at run time from parts.
    /// </summary>
    public static string fenladex_cloud_save(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_save");
    }
    public static string fenladex_cloud_save_and_continue(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_save_and_continue");
    }
    public static string fenladex_cloud_save_application_module_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_save_application_module_tip");
    }
    public static string fenladex_cloud_save_application_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_save_application_tip");
    }
    public static string fenladex_cloud_save_change_password_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_save_change_password_tip");
    }
    public static string fenladex_cloud_save_data_container_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_save_data_container_tip");
    }
    public static string fenladex_cloud_save_database_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_save_database_tip");
    }
    public static string fenladex_cloud_save_delegation_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_save_delegation_tip");
    }
    public static string fenladex_cloud_save_edit_application_module_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_save_edit_application_module_tip");
    }
    public static string fenladex_cloud_save_edit_application_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_save_edit_application_tip");
    }
    public static string fenladex_cloud_save_known_data_container_partition_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_save_known_data_container_partition_tip");
    }
    public static string fenladex_cloud_save_known_data_container_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_save_known_data_container_tip");
    }
    /// <summary>
    /// The literal must stay exactly as written for this lookup to ask for the same key. Changing
    /// its spelling here, even to match a similar name such as the "save_organisation_tip" method
    /// below, would send a different string to GetTranslationOfKey.
    /// </summary>
    public static string fenladex_cloud_save_my_organsation_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_save_my_organsation_tip");
    }
    public static string fenladex_cloud_save_organisation_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_save_organisation_tip");
    }
    public static string fenladex_cloud_save_profile_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_save_profile_tip");
    }
    public static string fenladex_cloud_save_user_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_save_user_tip");
    }
    public static string fenladex_cloud_saved_message(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_saved_message");
    }
    /// <summary>
    /// Like the other methods, this one has no overloads and no optional parameters. Both arguments
    /// must be given on every call, even where a caller has only one of them to hand.
    /// </summary>
    public static string fenladex_cloud_sbi_code(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sbi_code");
    }
    public static string fenladex_cloud_sbi_description(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_sbi_description");
    }
    public static string fenladex_cloud_scan_qr_code(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_scan_qr_code");
    }
    public static string fenladex_cloud_schema_org_award_text(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_schema_org_award_text");
    }
    public static string fenladex_cloud_scope(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_scope");
    }
    public static string fenladex_cloud_scope_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_scope_tip");
    }
    /// <summary>
    /// Keys are passed on exactly as written, so "scr_375" with an underscore and "scr014" without
    /// one are different strings. Nothing here changes spacing, case or separators before the
    /// lookup.
    /// </summary>
    public static string fenladex_cloud_scr_375_msg(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_scr_375_msg");
    }
    public static string fenladex_cloud_scr_377_hint(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_scr_377_hint");
    }
    /// <summary>
    /// Texts split into "par1", "par2" or "par3" pieces are each fetched through their own method.
    /// Putting the pieces together, and choosing their order and separators, is left to the calling
    /// code.
    /// </summary>
    public static string fenladex_cloud_scr_377_msg_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_scr_377_msg_par1");
    }
    public static string fenladex_cloud_scr014_hint(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_scr014_hint");
    }
    public static string fenladex_cloud_scr014_user_message(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_scr014_user_message");
    }
    /// <summary>
    /// The method returns only the piece named by its key. No other part with the same number is
    /// fetched alongside it.
    /// </summary>
    public static string fenladex_cloud_scr167_par2(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_scr167_par2");
    }
    public static string fenladex_cloud_scr190_hint(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_scr190_hint");
    }
    public static string fenladex_cloud_scr190_user_message(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_scr190_user_message");
    }
    public static string fenladex_cloud_scr212_msg_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_scr212_msg_par1");
    }
    public static string fenladex_cloud_scr213_hint(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_scr213_hint");
    }
    public static string fenladex_cloud_scr213_user_message(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_scr213_user_message");
    }
    public static string fenladex_cloud_scr505_user_message(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_scr505_user_message");
    }
    public static string fenladex_cloud_scr506_user_message(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_scr506_user_message");
    }
    public static string fenladex_cloud_scr521_user_message(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_scr521_user_message");
    }
    public static string fenladex_cloud_scr522_user_message(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_scr522_user_message");
    }
    public static string fenladex_cloud_scr545_user_message(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_scr545_user_message");
    }
    public static string fenladex_cloud_scr546_user_message(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_scr546_user_message");
    }
    public static string fenladex_cloud_scr547_user_message(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_scr547_user_message");
    }
    public static string fenladex_cloud_scr548_user_message(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_scr548_user_message");
    }
    public static string fenladex_cloud_scr549_user_message(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_scr549_user_message");
    }
    public static string fenladex_cloud_scr550_user_message(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_scr550_user_message");
    }
    public static string fenladex_cloud_scr551_user_message(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_scr551_user_message");
    }
    public static string fenladex_cloud_scr552_user_message(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_scr552_user_message");
    }
    /// <summary>
    /// The "message_par1" and "user_message_par2" keys for the same number differ in more than
    /// their suffix. Each method passes its own literal exactly, so a caller pairing them must call
    /// both methods by their own names.
    /// </summary>
    public static string fenladex_cloud_scr555_message_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_scr555_message_par1");
    }
    public static string fenladex_cloud_scr555_user_message_par2(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_scr555_user_message_par2");
    }
    public static string fenladex_cloud_scr575_hint(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_scr575_hint");
    }
    public static string fenladex_cloud_scr575_user_message_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_scr575_user_message_par1");
    }
    public static string fenladex_cloud_scr577_hint(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_scr577_hint");
    }
    public static string fenladex_cloud_scr577_user_message_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_scr577_user_message_par1");
    }
    public static string fenladex_cloud_scr579_hint(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_scr579_hint");
    }
    public static string fenladex_cloud_scr579_user_message_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_scr579_user_message_par1");
    }
    public static string fenladex_cloud_scr590_hint(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_scr590_hint");
    }
    public static string fenladex_cloud_scr590_user_message_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_scr590_user_message_par1");
    }
    public static string fenladex_cloud_scr602_user_message(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_scr602_user_message");
    }
    public static string fenladex_cloud_scr643_msg(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_scr643_msg");
    }
    public static string fenladex_cloud_scr652_hint(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_scr652_hint");
    }
    public static string fenladex_cloud_scr652_user_message(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_scr652_user_message");
    }
    public static string fenladex_cloud_scr680_hint(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_scr680_hint");
    }
    public static string fenladex_cloud_scr680_user_message_par2(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_scr680_user_message_par2");
    }
    public static string fenladex_cloud_scr681_hint(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_scr681_hint");
    }
    public static string fenladex_cloud_scr681_user_message_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_scr681_user_message_par1");
    }
    public static string fenladex_cloud_scr708_hint(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_scr708_hint");
    }
    public static string fenladex_cloud_scr708_user_message(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_scr708_user_message");
    }
    public static string fenladex_cloud_scr709_hint(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_scr709_hint");
    }
    public static string fenladex_cloud_scr709_user_message_par2(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_scr709_user_message_par2");
    }
    public static string fenladex_cloud_scr710_hint(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_scr710_hint");
    }
    public static string fenladex_cloud_scr710_user_message(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_scr710_user_message");
    }
    public static string fenladex_cloud_scr711_hint(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_scr711_hint");
    }
    public static string fenladex_cloud_scr711_user_message_par2(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_scr711_user_message_par2");
    }
    public static string fenladex_cloud_scr754_hint(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_scr754_hint");
    }
    public static string fenladex_cloud_scr754_user_message_par2(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_scr754_user_message_par2");
    }
    /// <summary>
    /// The "scr754b" key is its own literal beside "scr754". Calling one method never fetches the
    /// other's text.
    /// </summary>
    public static string fenladex_cloud_scr754b_hint(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_scr754b_hint");
    }
    /// <summary>
    /// Here the part marker comes after "hint" instead of after "user_message". The method still
    /// passes its whole literal without splitting it, so the position of the marker only matters as
    /// part of the exact key string.
    /// </summary>
    public static string fenladex_cloud_scr796_hint_par2(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_scr796_hint_par2");
    }
    public static string fenladex_cloud_scr796_user_message(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_scr796_user_message");
    }
    public static string fenladex_cloud_scr809_message_par3(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_scr809_message_par3");
    }
    public static string fenladex_cloud_scr810_message_par3(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_scr810_message_par3");
    }
    public static string fenladex_cloud_scr826_hint_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_scr826_hint_par1");
    }
    public static string fenladex_cloud_scr826_user_message(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_scr826_user_message");
    }
    public static string fenladex_cloud_scr827_message_par3(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_scr827_message_par3");
    }
    public static string fenladex_cloud_search(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_search");
    }
    /// <summary>
    /// Despite "count" in the key, the method returns a string from the lookup and reads or updates
    /// no number. Any counting happens outside this method.
    /// </summary>
    public static string fenladex_cloud_secret_reset_count(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_secret_reset_count");
    }
    public static string fenladex_cloud_secret_reset_count_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_secret_reset_count_tip");
    }
    public static string fenladex_cloud_security_code(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_security_code");
    }
    /// <summary>
    /// Like every method here, this last one is a single delegating call. Adding a new text means
    /// adding another method of the same shape with a literal equal to its name.
    /// </summary>
    public static string fenladex_cloud_security_warning_exclamation(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_security_warning_exclamation");
    }
}
