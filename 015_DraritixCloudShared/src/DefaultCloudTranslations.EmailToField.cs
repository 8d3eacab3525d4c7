namespace Draritix.Cloud.Shared;

/// <summary>
/// Translations.
/// </summary>
public partial class DefaultCloudTranslations : Draritix.Data.DefaultTranslations
{
    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_email_reminder3_sent_date_utc'.
    /// </summary>
    public static System.String fenladex_cloud_email_reminder3_sent_date_utc(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        // Every method in this class has the same shape: it forwards the caller's state and
        // options unchanged and passes one fixed key string. The text returned therefore depends
        // on the session and options given, not on this class.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_email_reminder3_sent_date_utc");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_empty_sql_statement'.
    /// </summary>
    public static System.String fenladex_cloud_empty_sql_statement(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        // The key literal is the only thing that tells these methods apart. A typo here compiles
        // fine and shows up only when the lookup runs.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_empty_sql_statement");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_encrypt'.
    /// </summary>
    public static System.String fenladex_cloud_encrypt(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_encrypt");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_encrypt_and_validate_certificate'.
    /// </summary>
    public static System.String fenladex_cloud_encrypt_and_validate_certificate(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_encrypt_and_validate_certificate");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_encrypt_statement_tip'.
    /// </summary>
    public static System.String fenladex_cloud_encrypt_statement_tip(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_encrypt_statement_tip");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_encryption_stmt'.
    /// </summary>
    public static System.String fenladex_cloud_encryption_stmt(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_encryption_stmt");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_end_date'.
    /// </summary>
    public static System.String fenladex_cloud_end_date(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        // The "_utc" variants below are separate keys. Changing this string to one of them would
        // return a different text.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_end_date");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_end_date_utc'.
    /// </summary>
    public static System.String fenladex_cloud_end_date_utc(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        // This key differs from "fenladex_cloud_end_date" only by its suffix, and the lookup treats
        // the two as unrelated entries.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_end_date_utc");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_end_right_of_use'.
    /// </summary>
    public static System.String fenladex_cloud_end_right_of_use(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        // Each "end_right_of_use" key with or without "_utc" is its own entry. Keep each string
        // matched to its own method.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_end_right_of_use");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_end_right_of_use_utc'.
    /// </summary>
    public static System.String fenladex_cloud_end_right_of_use_utc(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_end_right_of_use_utc");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_end_utc'.
    /// </summary>
    public static System.String fenladex_cloud_end_utc(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        // The "fenladex_cloud_end_utc" key has no "date" in it. It must not be merged with
        // "end_date_utc", which is a separate entry.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_end_utc");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_ensure_totp_app_dot'.
    /// </summary>
    public static System.String fenladex_cloud_ensure_totp_app_dot(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        // The "_dot" suffix is part of the lookup key and has to stay exactly as written.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ensure_totp_app_dot");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_enter_app_info_paragraph'.
    /// </summary>
    public static System.String fenladex_cloud_enter_app_info_paragraph(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_enter_app_info_paragraph");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_enter_confirmation_code_from_mail_message'.
    /// </summary>
    public static System.String fenladex_cloud_enter_confirmation_code_from_mail_message(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_enter_confirmation_code_from_mail_message");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_enter_email_address_dot'.
    /// </summary>
    public static System.String fenladex_cloud_enter_email_address_dot(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_enter_email_address_dot");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_enter_personal_data_dot'.
    /// </summary>
    public static System.String fenladex_cloud_enter_personal_data_dot(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_enter_personal_data_dot");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_enter_repeat_pwd_dot'.
    /// </summary>
    public static System.String fenladex_cloud_enter_repeat_pwd_dot(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_enter_repeat_pwd_dot");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_enter_six_digit_dot'.
    /// </summary>
    public static System.String fenladex_cloud_enter_six_digit_dot(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        // This key and the "_email_dot" key below are two separate entries, so each method must
        // keep its own string.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_enter_six_digit_dot");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_enter_six_digit_email_dot'.
    /// </summary>
    public static System.String fenladex_cloud_enter_six_digit_email_dot(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        // This is a separate entry from "fenladex_cloud_enter_six_digit_dot", and the two are looked
        // up independently.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_enter_six_digit_email_dot");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_environment'.
    /// </summary>
    public static System.String fenladex_cloud_environment(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_environment");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_eol_token_server_offline'.
    /// </summary>
    public static System.String fenladex_cloud_eol_token_server_offline(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_eol_token_server_offline");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_epc_payment_reference_par3'.
    /// </summary>
    public static System.String fenladex_cloud_epc_payment_reference_par3(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        // The "_par3" suffix belongs to the key itself and must stay exactly as written for the
        // lookup to find this entry.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_epc_payment_reference_par3");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_error'.
    /// </summary>
    public static System.String fenladex_cloud_error(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_error");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_error_app_module_dot'.
    /// </summary>
    public static System.String fenladex_cloud_error_app_module_dot(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_error_app_module_dot");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_error_code_par1'.
    /// </summary>
    public static System.String fenladex_cloud_error_code_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        // The key keeps its "_par1" suffix exactly as written. The lookup matches the whole
        // string, so dropping or changing the suffix selects a different entry.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_error_code_par1");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_error_message'.
    /// </summary>
    public static System.String fenladex_cloud_error_message(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_error_message");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_error_occurred'.
    /// </summary>
    public static System.String fenladex_cloud_error_occurred(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        // This key and the "_dot" key below are two separate entries. Keep each method paired with
        // its own key so the two texts don't get swapped.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_error_occurred");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_error_occurred_dot'.
    /// </summary>
    public static System.String fenladex_cloud_error_occurred_dotx(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        // The method name ends in "dotx" while the key passed here ends in "_dot". Callers reach
        // the text through the method name, but the lookup uses only this string, so renaming the
        // method leaves the returned text unchanged.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_error_occurred_dot");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_error_percentage_1h'.
    /// </summary>
    public static System.String fenladex_cloud_error_percentage_1h(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        // The "_1h", "_8h", "_24h" and "_overall" keys are four separate entries, and each method
        // has to keep its own suffix.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_error_percentage_1h");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_error_percentage_24h'.
    /// </summary>
    public static System.String fenladex_cloud_error_percentage_24h(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_error_percentage_24h");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_error_percentage_8h'.
    /// </summary>
    public static System.String fenladex_cloud_error_percentage_8h(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_error_percentage_8h");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_error_percentage_overall'.
    /// </summary>
    public static System.String fenladex_cloud_error_percentage_overall(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_error_percentage_overall");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_error_promille'.
    /// </summary>
    public static System.String fenladex_cloud_error_promille(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        // This key ends in "promille", not "percentage", and is an entry of its own.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_error_promille");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_etl'.
    /// </summary>
    public static System.String fenladex_cloud_etl(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_etl");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_event'.
    /// </summary>
    public static System.String fenladex_cloud_event(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_event");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_exact_online'.
    /// </summary>
    public static System.String fenladex_cloud_exact_online(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        // The "exact_online" keys that follow differ only by their suffix. Each suffix picks a
        // separate text, so the literals must not be shared between methods.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_exact_online");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_exact_online_basic'.
    /// </summary>
    public static System.String fenladex_cloud_exact_online_basic(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_exact_online_basic");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_exact_online_be'.
    /// </summary>
    public static System.String fenladex_cloud_exact_online_be(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_exact_online_be");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_exact_online_com'.
    /// </summary>
    public static System.String fenladex_cloud_exact_online_com(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_exact_online_com");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_exact_online_de'.
    /// </summary>
    public static System.String fenladex_cloud_exact_online_de(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_exact_online_de");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_exact_online_es'.
    /// </summary>
    public static System.String fenladex_cloud_exact_online_es(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_exact_online_es");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_exact_online_fr'.
    /// </summary>
    public static System.String fenladex_cloud_exact_online_fr(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_exact_online_fr");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_exact_online_free'.
    /// </summary>
    public static System.String fenladex_cloud_exact_online_free(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_exact_online_free");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_exact_online_nl'.
    /// </summary>
    public static System.String fenladex_cloud_exact_online_nl(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_exact_online_nl");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_exact_online_preauth_eol_on_premise_results'.
    /// </summary>
    public static System.String fenladex_cloud_exact_online_preauth_eol_on_premise_results(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        // This long key must match the stored entry character for character. The lookup does no
        // partial or prefix matching in the code shown here.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_exact_online_preauth_eol_on_premise_results");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_exact_online_preauth_eol_support_results'.
    /// </summary>
    public static System.String fenladex_cloud_exact_online_preauth_eol_support_results(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_exact_online_preauth_eol_support_results");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_exact_online_preauth_results'.
    /// </summary>
    public static System.String fenladex_cloud_exact_online_preauth_results(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        // This key is shorter than the two "preauth_eol_*" keys above, and the three are distinct
        // entries.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_exact_online_preauth_results");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_exact_online_premium'.
    /// </summary>
    public static System.String fenladex_cloud_exact_online_premium(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_exact_online_premium");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_exact_online_uk'.
    /// </summary>
    public static System.String fenladex_cloud_exact_online_uk(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_exact_online_uk");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_excel_add_in'.
    /// </summary>
    public static System.String fenladex_cloud_excel_add_in(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        // The "add_in", "add_ins" and "add_ins_title" keys are three separate entries,
        // distinguished only by their endings.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_excel_add_in");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_excel_add_ins'.
    /// </summary>
    public static System.String fenladex_cloud_excel_add_ins(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_excel_add_ins");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_excel_add_ins_title'.
    /// </summary>
    public static System.String fenladex_cloud_excel_add_ins_title(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_excel_add_ins_title");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_excel_addins_h2_par2'.
    /// </summary>
    public static System.String fenladex_cloud_excel_addins_h2_par2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        // "addins" here has no underscore, unlike the "add_in" keys above. The literal has to keep
        // that exact spelling for the lookup to match.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_excel_addins_h2_par2");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_excel_addins_p1a_par2'.
    /// </summary>
    public static System.String fenladex_cloud_excel_addins_p1a_par2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        // The "p1a_par2" spelling is kept as written. The sibling keys run "p1b" through "p1g"
        // without a "_par2" suffix.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_excel_addins_p1a_par2");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_excel_addins_p1b'.
    /// </summary>
    public static System.String fenladex_cloud_excel_addins_p1b(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        // Each of the "p1b" to "p1g" keys is its own entry. The letter suffix alone decides which
        // text comes back.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_excel_addins_p1b");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_excel_addins_p1c'.
    /// </summary>
    public static System.String fenladex_cloud_excel_addins_p1c(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_excel_addins_p1c");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_excel_addins_p1d'.
    /// </summary>
    public static System.String fenladex_cloud_excel_addins_p1d(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_excel_addins_p1d");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_excel_addins_p1e'.
    /// </summary>
    public static System.String fenladex_cloud_excel_addins_p1e(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_excel_addins_p1e");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_excel_addins_p1f'.
    /// </summary>
    public static System.String fenladex_cloud_excel_addins_p1f(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_excel_addins_p1f");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_excel_addins_p1g'.
    /// </summary>
    public static System.String fenladex_cloud_excel_addins_p1g(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_excel_addins_p1g");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_exception'.
    /// </summary>
    public static System.String fenladex_cloud_exception(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        // "fenladex_cloud_exception" and "fenladex_cloud_exception_text" are separate entries.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_exception");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_exception_text'.
    /// </summary>
    public static System.String fenladex_cloud_exception_text(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_exception_text");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_exchange_between_platforms'.
    /// </summary>
    public static System.String fenladex_cloud_exchange_between_platforms(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_exchange_between_platforms");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_exchange_data'.
    /// </summary>
    public static System.String fenladex_cloud_exchange_data(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        // The keys beginning with "exchange_data" differ only by suffix, and each one is looked up
        // independently.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_exchange_data");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_exchange_data_between_par2'.
    /// </summary>
    public static System.String fenladex_cloud_exchange_data_between_par2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        // The "_par2" suffix is part of the stored key. Rename the method freely, but leave this
        // string untouched.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_exchange_data_between_par2");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_exchange_data_text'.
    /// </summary>
    public static System.String fenladex_cloud_exchange_data_text(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_exchange_data_text");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_exdiv_price_each_dot'.
    /// </summary>
    public static System.String fenladex_cloud_exdiv_price_each_dot(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_exdiv_price_each_dot");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_executable'.
    /// </summary>
    public static System.String fenladex_cloud_executable(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_executable");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_executable_name'.
    /// </summary>
    public static System.String fenladex_cloud_executable_name(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_executable_name");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_execute'.
    /// </summary>
    public static System.String fenladex_cloud_execute(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_execute");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_execute_application_par1'.
    /// </summary>
    public static System.String fenladex_cloud_execute_application_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        // The key string, including "_par1", must match the stored entry exactly. Only the method
        // name may be changed without affecting the lookup.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_execute_application_par1");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_execute_module_par1'.
    /// </summary>
    public static System.String fenladex_cloud_execute_module_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        // This entry is distinct from "fenladex_cloud_execute_module_tip" further down, even though
        // the two names share a prefix.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_execute_module_par1");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_execute_module_tip'.
    /// </summary>
    public static System.String fenladex_cloud_execute_module_tip(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_execute_module_tip");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_execute_tip'.
    /// </summary>
    public static System.String fenladex_cloud_execute_tip(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_execute_tip");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_execution_order'.
    /// </summary>
    public static System.String fenladex_cloud_execution_order(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        // The "_tip" key below is a separate entry from this one.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_execution_order");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_execution_order_tip'.
    /// </summary>
    public static System.String fenladex_cloud_execution_order_tip(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_execution_order_tip");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_execution_time'.
    /// </summary>
    public static System.String fenladex_cloud_execution_time(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_execution_time");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_existing_organisation'.
    /// </summary>
    public static System.String fenladex_cloud_existing_organisation(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_existing_organisation");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_expiration_date'.
    /// </summary>
    public static System.String fenladex_cloud_expiration_date(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_expiration_date");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_expired_no_refresh_token_hint_par2'.
    /// </summary>
    public static System.String fenladex_cloud_expired_no_refresh_token_hint_par2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        // This key and "fenladex_cloud_expired_no_refresh_token_message" are separate entries.
        // Editing one string never affects the other.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_expired_no_refresh_token_hint_par2");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_expired_no_refresh_token_message'.
    /// </summary>
    public static System.String fenladex_cloud_expired_no_refresh_token_message(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_expired_no_refresh_token_message");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_expires_in_postfix_par1'.
    /// </summary>
    public static System.String fenladex_cloud_expires_in_postfix_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        // The "_par1" suffix is part of the lookup key and must be kept as written.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_expires_in_postfix_par1");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_export'.
    /// </summary>
    public static System.String fenladex_cloud_export(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_export");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_export_to_csv'.
    /// </summary>
    public static System.String fenladex_cloud_export_to_csv(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        // Each export format has its own key for the label and a second "_tip" key, so there are
        // two lookups per format.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_export_to_csv");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_export_to_csv_tip'.
    /// </summary>
    public static System.String fenladex_cloud_export_to_csv_tip(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_export_to_csv_tip");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_export_to_excel'.
    /// </summary>
    public static System.String fenladex_cloud_export_to_excel(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_export_to_excel");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_export_to_excel_tip'.
    /// </summary>
    public static System.String fenladex_cloud_export_to_excel_tip(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_export_to_excel_tip");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_export_to_pdf'.
    /// </summary>
    public static System.String fenladex_cloud_export_to_pdf(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_export_to_pdf");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_export_to_pdf_tip'.
    /// </summary>
    public static System.String fenladex_cloud_export_to_pdf_tip(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_export_to_pdf_tip");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_extend_use_dot'.
    /// </summary>
    public static System.String fenladex_cloud_extend_use_dot(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_extend_use_dot");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_external_client_ip_address_list'.
    /// </summary>
    public static System.String fenladex_cloud_external_client_ip_address_list(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        // These "external_" keys are independent entries. Keep each literal paired with its
        // method.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_external_client_ip_address_list");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_external_no_access_from_your_ip_address'.
    /// </summary>
    public static System.String fenladex_cloud_external_no_access_from_your_ip_address(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_external_no_access_from_your_ip_address");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_external_request_id'.
    /// </summary>
    public static System.String fenladex_cloud_external_request_id(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_external_request_id");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_facebook'.
    /// </summary>
    public static System.String fenladex_cloud_facebook(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_facebook");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_fax'.
    /// </summary>
    public static System.String fenladex_cloud_fax(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_fax");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_feature1'.
    /// </summary>
    public static System.String fenladex_cloud_feature1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        // The feature keys run 1 to 5, each paired with a "_tip" key. The number in the string
        // alone decides which entry is read.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_feature1");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_feature1_tip'.
    /// </summary>
    public static System.String fenladex_cloud_feature1_tip(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        // This tip key pairs with "fenladex_cloud_feature1" by naming only. The code doesn't link the
        // two in any other way.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_feature1_tip");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_feature2'.
    /// </summary>
    public static System.String fenladex_cloud_feature2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_feature2");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_feature2_tip'.
    /// </summary>
    public static System.String fenladex_cloud_feature2_tip(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_feature2_tip");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_feature3'.
    /// </summary>
    public static System.String fenladex_cloud_feature3(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_feature3");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_feature3_tip'.
    /// </summary>
    public static System.String fenladex_cloud_feature3_tip(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_feature3_tip");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_feature4'.
    /// </summary>
    public static System.String fenladex_cloud_feature4(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_feature4");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_feature4_tip'.
    /// </summary>
    public static System.String fenladex_cloud_feature4_tip(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_feature4_tip");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_feature5'.
    /// </summary>
    public static System.String fenladex_cloud_feature5(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_feature5");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_feature5_tip'.
    /// </summary>
    public static System.String fenladex_cloud_feature5_tip(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_feature5_tip");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_female'.
    /// </summary>
    public static System.String fenladex_cloud_female(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_female");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_field_enter_value_dot'.
    /// </summary>
    public static System.String fenladex_cloud_field_enter_value_dot(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        // The trailing "_dot" is part of the key name, so this entry differs from any key without
        // that suffix.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_field_enter_value_dot");
    }

    /// <summary>
    /// Returns the translation of key 'fenladex_cloud_field_invalid_value_par1'.
    /// </summary>
    public static System.String fenladex_cloud_field_invalid_value_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        // The "_par1" suffix is part of the key. This entry differs from
        // "fenladex_cloud_field_enter_value_dot" above.
        return Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_field_invalid_value_par1");
    }
}
