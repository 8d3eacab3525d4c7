namespace Draritix.Cloud.Shared;

using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

using Draritix.Basics;
using Draritix.Data;

/// <summary>
/// Default translations.
/// C# implementation to be more efficient in the client server communication.
/// </summary>
/// <remarks>
/// These are the defaults, they can be overridden as explained in the Draritix Data Hub Knowledge Center.
/// </remarks>
public partial class DefaultCloudTranslations : DefaultTranslations
{
    /// <summary>
    /// Translation for "Cloud with Access and Refresh Token".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Cloud with Access and Refresh Token"</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_cloud_with_access_and_refresh_token(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_with_access_and_refresh_token");
    }

    /// <summary>
    /// Translation for "Refresh tokens for services like Drive and EasyWebshop are long valid token enabling to do API calls in the name of a user..".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Refresh tokens for services like Drive and EasyWebshop are long valid token enabling to do API calls in the name of a user."</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_cloud_with_access_and_refresh_token_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_with_access_and_refresh_token_tip");
    }

    /// <summary>
    /// Translation for "Cloud with Authorization Code".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Cloud with Authorization Code"</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_cloud_with_authorization_code(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_with_authorization_code");
    }

    /// <summary>
    /// Translation for "First authorize the other system, and then exchange an authorization code into an access and maybe refresh token.".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "First authorize the other system, and then exchange an authorization code into an access and maybe refresh token."</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_cloud_with_authorization_code_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_with_authorization_code_tip");
    }

    /// <summary>
    /// Translation for "With captions".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "With captions"</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_cloud_with_captions(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_with_captions");
    }

    /// <summary>
    /// Translation for "Within the Draritix Data Hub there are several ways to configure option:".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Within the Draritix Data Hub there are several ways to configure option:"</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_cloud_within_par3(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_within_par3");
    }

    /// <summary>
    /// Translation for "Word Add-In".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Word Add-In"</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_cloud_word_add_in(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_word_add_in");
    }

    /// <summary>
    /// Translation for "Word Add-ins".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Word Add-ins"</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_cloud_word_add_ins(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_word_add_ins");
    }

    /// <summary>
    /// Translation for "Word Add-ins".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Word Add-ins"</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_cloud_word_add_ins_title(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_word_add_ins_title");
    }

    /// <summary>
    /// Translation for "In Word the following Add-ins are available to query sources and support aspects of writing documents.".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "In Word the following Add-ins are available to query sources and support aspects of writing documents."</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_cloud_word_addins_h2_par2(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_word_addins_h2_par2");
    }

    /// <summary>
    /// Translation for "{1} has an integrated Microsoft Word (desktop) Add-In for direct access to your <span class=&quot;data-reference&quot;>SQL View</span> and many live data sources.".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "{1} has an integrated Microsoft Word (desktop) Add-In for direct access to your <span class=&quot;data-reference&quot;>SQL View</span> and many live data sources."</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_cloud_word_addins_p1a_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_word_addins_p1a_par1");
    }

    /// <summary>
    /// Translation for "Versions.<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Versions."</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_cloud_word_addins_p1b(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_word_addins_p1b");
    }

    /// <summary>
    /// Translation for "It has two versions: <ul><li>cloud (recommended)</li><li>classical.", par1".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "It has two versions: <ul><li>cloud (recommended)</li><li>classical.""</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_cloud_word_addins_p1c_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_word_addins_p1c_par1");
    }

    /// <summary>
    /// Translation for "The version connecting through Cloud to data sources can be used on all types of devices and can only be used after logging on. The Cloud Add-In is integrated with other Microsoft Office Applications.".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "The version connecting through Cloud to data sources can be used on all types of devices and can only be used after logging on. The Cloud Add-In is integrated with other Microsoft Office Applications."</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_cloud_word_addins_p1d(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_word_addins_p1d");
    }

    /// <summary>
    /// Translation for "The version using a local data source connector gateway can only be used on Windows and produces directly an Excel spreadsheet in the thin client variant.".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "The version using a local data source connector gateway can only be used on Windows and produces directly an Excel spreadsheet in the thin client variant."</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_cloud_word_addins_p1e(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_word_addins_p1e");
    }

    /// <summary>
    /// Translation for "Work phone".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Work phone"</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_cloud_work_phone(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_work_phone");
    }

    /// <summary>
    /// Translation for "{1} years ago".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "{1} years ago"</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_cloud_years_ago_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_years_ago_par1");
    }

    /// <summary>
    /// Translation for "Yes".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Yes"</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_cloud_yes(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_yes");
    }

    /// <summary>
    /// Translation for "You are now back in {1} as yourself.".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "You are now back in {1} as yourself."</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_cloud_you_are_now_back_delegation_message_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_you_are_now_back_delegation_message_par1");
    }

    /// <summary>
    /// Translation for "Yours to see:<ul>{1}</ul>You can find the tables {2}.".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Yours to see:<ul>{1}</ul>You can find the tables {2}."</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_cloud_you_can_find_these_tables_documentation_par2(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_you_can_find_these_tables_documentation_par2");
    }

    /// <summary>
    /// Translation for "You can preauthenticate query access to the service (source) {1} for account {2} by using these steps:".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "You can preauthenticate query access to the service (source) {1} for account {2} by using these steps:"</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_cloud_you_can_preauthenticate_paragraph(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_you_can_preauthenticate_paragraph");
    }

    /// <summary>
    /// Translation for "First visit this web site with a browser and logon with this account before you allow access through the <span class=&quot;product-reference&quot;>Draritix Data Hub</span>.".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "First visit this web site with a browser and logon with this account before you allow access through the <span class=&quot;product-reference&quot;>Draritix Data Hub</span>."</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_cloud_you_can_preauthenticate_support_paragraph(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_you_can_preauthenticate_support_paragraph");
    }

    /// <summary>
    /// Translation for "You have no privileges to access this page.".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "You have no privileges to access this page."</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_cloud_you_have_no_privileges_to_see_this_page(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_you_have_no_privileges_to_access_this_page");
    }

    /// <summary>
    /// Translation for "You need to confirm your account to activate it. Confirmation has been arranged via an email with the correct code.".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "You need to confirm your account to activate it. Confirmation has been arranged via an email with the correct code."</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_cloud_you_need_to_confirm_your_account_message(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_you_need_to_confirm_your_account_message");
    }

    /// <summary>
    /// Translation for "You need to reset your credentials to activate your account. Confirmation has been arranged via an email with the correct code.".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "You need to reset your credentials to activate your account. Confirmation has been arranged via an email with the correct code."</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_cloud_you_need_to_reset_your_password_message(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_you_need_to_reset_your_password_message");
    }

    /// <summary>
    /// Translation for "Your account has been confirmed and activated.".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Your account has been confirmed and activated."</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_cloud_your_account_has_been_confirmed_message(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_your_account_has_been_confirmed_message");
    }

    /// <summary>
    /// Translation for "Your account needs confirmation, please check our email for a verification code.".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Your account needs confirmation, please check our email for a verification code."</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_cloud_your_account_needs_confirmation_message(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_your_account_needs_confirmation_message");
    }

    /// <summary>
    /// Translation for "Your confirmation code has been resent.".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Your confirmation code has been resent."</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_cloud_your_confirmation_code_has_been_resent_message(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_your_confirmation_code_has_been_resent_message");
    }

    /// <summary>
    /// Translation for "Your account is blocked, please see the organization administrator.".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Your account is blocked, please see the organization administrator."</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_cloud_your_organisation_is_blocked(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_your_organisation_is_blocked");
    }

    /// <summary>
    /// Translation for "Your account is blocked due to unpaid invoices, please see the organization administrator.".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Your account is blocked due to unpaid invoices, please see the organization administrator."</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_cloud_your_organisation_is_blocked_due_to_unpaid_invoices(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_your_organisation_is_blocked_due_to_unpaid_invoices");
    }

    /// <summary>
    /// Translation for "Your password has been changed and you are logged on.".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Your password has been changed and you are logged on."</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_cloud_your_password_has_been_changed_message(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_your_password_has_been_changed_message");
    }

    /// <summary>
    /// Translation for "Your profile is incomplete.".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Your profile is incomplete."</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_cloud_your_profile_is_incomplete(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_your_profile_is_incomplete");
    }

    /// <summary>
    /// Translation for "Your reference".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Your reference"</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_cloud_your_reference(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_your_reference");
    }

    /// <summary>
    /// Translation for "YouTrack".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "YouTrack"</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_cloud_youtrack(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_youtrack");
    }

    /// <summary>
    /// Translation for "&lt;1 m€.".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "&lt;1 m€."</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_cloud_yrev_1meur_dot(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_yrev_1meur_dot");
    }

    /// <summary>
    /// Translation for "&gt;3 m€.".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "&gt;3 m€."</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_cloud_yrev_3meur_dot(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_yrev_3meur_dot");
    }

    /// <summary>
    /// Translation for "&gt;{1} m€.".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "&gt;{1} m€."</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_cloud_yrev_xmeur_dot_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_yrev_xmeur_dot_par1");
    }

    /// <summary>
    /// Translation for "Yuki".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Yuki"</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_cloud_yuki(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_yuki");
    }

    /// <summary>
    /// Translation for "Zoom".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Zoom"</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_cloud_zoom(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_zoom");
    }

    /// <summary>
    /// Translation for "... <b>fenladex_colon_as_separator</b>.".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "... <b>fenladex_colon_as_separator</b>."</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_colon_as_separator(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_colon_as_separator");
    }

    /// <summary>
    /// Translation for "{1} can be used with these data sources.".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "{1} can be used with these data sources."</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_connect_cloud_sources_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_connect_cloud_sources_par1");
    }

    /// <summary>
    /// Translation for "Copy Client Identifier".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Copy Client Identifier"</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_copy_client_id(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_copy_client_id");
    }

    /// <summary>
    /// Translation for "Copy the client identifier for pasting into the form to authorize { 1 }. This takes a moment.".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Copy the client identifier for pasting into the form to authorize { 1 }. This takes a moment."</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_copy_client_id_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_copy_client_id_tip");
    }

    /// <summary>
    /// Translation for "Copy Redirect URL".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Copy Redirect URL"</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_copy_redirect_url(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_copy_redirect_url");
    }

    /// <summary>
    /// Translation for "Copy the redirection URL for pasting into the form to authorize { 1 }. This takes a moment.".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Copy the redirection URL for pasting into the form to authorize { 1 }. This takes a moment."</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_copy_redirect_url_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_copy_redirect_url_tip");
    }

    /// <summary>
    /// Translation for "Crisp Identifier".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Crisp Identifier"</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_crisp_identifier(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_crisp_identifier");
    }

    /// <summary>
    /// Translation for "Crisp identifier for the web site to chat.".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Crisp identifier for the web site to chat."</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_crisp_identifier_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_crisp_identifier_tip");
    }

    /// <summary>
    /// Translation for "Crisp Key".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Crisp Key"</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_crisp_key(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_crisp_key");
    }

    /// <summary>
    /// Translation for "Crisp key to authenticate against the chat server.".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Crisp key to authenticate against the chat server."</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_crisp_key_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_crisp_key_tip");
    }

    /// <summary>
    /// Translation for "Crisp Website Identifier".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Crisp Website Identifier"</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_crisp_website_id(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_crisp_website_id");
    }

    /// <summary>
    /// Translation for "Crisp identifier for the web site to chat.".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Crisp identifier for the web site to chat."</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_crisp_website_id_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_crisp_website_id_tip");
    }

    /// <summary>
    /// Translation for "Access Token Expiry Date".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Access Token Expiry Date"</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_date_access_token_expiry_utc(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_date_access_token_expiry_utc");
    }

    /// <summary>
    /// Translation for "Read only date and time of the next scheduled automatic refresh of the access token.".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Read only date and time of the next scheduled automatic refresh of the access token."</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_date_access_token_expiry_utc_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_date_access_token_expiry_utc_tip");
    }

    /// <summary>
    /// Translation for "Last Change of Access Token Date".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Last Change of Access Token Date"</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_date_last_change_access_token_utc(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_date_last_change_access_token_utc");
    }

    /// <summary>
    /// Translation for "Read only date and time of the last change of the access token.".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Read only date and time of the last change of the access token."</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_date_last_change_access_token_utc_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_date_last_change_access_token_utc_tip");
    }

    /// <summary>
    /// Translation for "Last Change of Refresh Token Date".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Last Change of Refresh Token Date"</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_date_last_change_refresh_token_utc(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_date_last_change_refresh_token_utc");
    }

    /// <summary>
    /// Translation for "Read only date and time of the last change of the refresh token.".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Read only date and time of the last change of the refresh token."</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_date_last_change_refresh_token_utc_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_date_last_change_refresh_token_utc_tip");
    }

    /// <summary>
    /// Translation for "Last Failure of Access Token Date".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Last Failure of Access Token Date"</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_date_last_failure_access_token_utc(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_date_last_failure_access_token_utc");
    }

    /// <summary>
    /// Translation for "Read only date and time of the last notified failure to achieve a new access token.".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Read only date and time of the last notified failure to achieve a new access token."</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_date_last_failure_access_token_utc_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_date_last_failure_access_token_utc_tip");
    }

    /// <summary>
    /// Translation for "Last Manual Reauthentication Date".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Last Manual Reauthentication Date"</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_date_last_manual_reauthentication_utc(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_date_last_manual_reauthentication_utc");
    }

    /// <summary>
    /// Translation for "Read only date and time of the last manual reauthentication.".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Read only date and time of the last manual reauthentication."</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_date_last_manual_reauthentication_utc_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_date_last_manual_reauthentication_utc_tip");
    }

    /// <summary>
    /// Translation for "Previous Change of Access Token Date".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Previous Change of Access Token Date"</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_date_prev_change_access_token_utc(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_date_prev_change_access_token_utc");
    }

    /// <summary>
    /// Translation for "Read only date and time of the previous change of the access token.".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Read only date and time of the previous change of the access token."</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_date_prev_change_access_token_utc_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_date_prev_change_access_token_utc_tip");
    }

    /// <summary>
    /// Translation for "Previous Change of Refresh Token Date".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Previous Change of Refresh Token Date"</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_date_prev_change_refresh_token_utc(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_date_prev_change_refresh_token_utc");
    }

    /// <summary>
    /// Translation for "Read only date and time of the previous change of the refresh token.".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Read only date and time of the previous change of the refresh token."</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_date_prev_change_refresh_token_utc_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_date_prev_change_refresh_token_utc_tip");
    }

    /// <summary>
    /// Translation for "Discourse API Key".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Discourse API Key"</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_discourse_api_key(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_discourse_api_key");
    }

    /// <summary>
    /// Translation for "Key to access the forum, example: e.g. <strong>API_KEY_PLACEHOLDER</strong>, usually without the delimiters.".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Key to access the forum, example: e.g. <strong>API_KEY_PLACEHOLDER</strong>, usually without the delimiters."</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_discourse_api_key_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_discourse_api_key_tip");
    }

    /// <summary>
    /// Translation for "Discourse Server Name".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Discourse Server Name"</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_discourse_server_name(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_discourse_server_name");
    }

    /// <summary>
    /// Translation for "Name of the forum server.".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Name of the forum server."</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_discourse_server_name_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_discourse_server_name_tip");
    }

    /// <summary>
    /// Translation for "Dropbox Use Business APIs".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Dropbox Use Business APIs"</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_dropbox_use_business_apis(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_dropbox_use_business_apis");
    }

    /// <summary>
    /// Translation for "Specifies if to use Dropbox Business.".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Specifies if to use Dropbox Business."</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_dropbox_use_business_apis_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_dropbox_use_business_apis_tip");
    }

    /// <summary>
    /// Translation for "Edm045 Msg Par1".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Edm045 Msg Par1"</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_edm045_msg_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_edm045_msg_par1");
    }

    /// <summary>
    /// Translation for "Edm054 Msg Par1".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Edm054 Msg Par1"</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_edm054_msg_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_edm054_msg_par1");
    }

    /// <summary>
    /// Translation for "Edm057 Msg Par1".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Edm057 Msg Par1"</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_edm057_msg_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_edm057_msg_par1");
    }

    /// <summary>
    /// Translation for "Draritix EasyWebshop License Key".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Draritix EasyWebshop License Key"</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_efx_license_key(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_efx_license_key");
    }

    /// <summary>
    /// Translation for "Use free demo license (30 MBs of data or 10 API calls per query) or dedicated (no limits) licensed service of EasyWebshop running in the cloud..".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Use free demo license (30 MBs of data or 10 API calls per query) or dedicated (no limits) licensed service of EasyWebshop running in the cloud."</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_efx_license_key_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_efx_license_key_tip");
    }

    /// <summary>
    /// Translation for "Email Address".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Email Address"</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_email_address(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_email_address");
    }

    /// <summary>
    /// Translation for "Email Reminder 1 Address".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Email Reminder 1 Address"</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_email_reminder1_address(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_email_reminder1_address");
    }

    /// <summary>
    /// Translation for "Email Reminder 2 Address".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Email Reminder 2 Address"</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_email_reminder2_address(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_email_reminder2_address");
    }

    /// <summary>
    /// Translation for "Email Reminder 3 Address".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Email Reminder 3 Address"</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_email_reminder3_address(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_email_reminder3_address");
    }

    /// <summary>
    /// Translation for "Exception Id".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Exception Id"</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_exception_id(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_exception_id");
    }

    /// <summary>
    /// Translation for "Freshdesk API Key".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Freshdesk API Key"</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_freshdesk_api_key(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_freshdesk_api_key");
    }

    /// <summary>
    /// Translation for "API Key to access the forum, example: e.g. <strong>API_KEY_PLACEHOLDER</strong>, usually without the delimiters.".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "API Key to access the forum, example: e.g. <strong>API_KEY_PLACEHOLDER</strong>, usually without the delimiters."</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_freshdesk_api_key_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_freshdesk_api_key_tip");
    }

    /// <summary>
    /// Translation for "Freshdesk Company Name".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Freshdesk Company Name"</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_freshdesk_company(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_freshdesk_company");
    }

    /// <summary>
    /// Translation for "Fill in the sub-domain for accessing Freshdesk as in https://subdomain.freshdesk.com/support/login (name of the forum server).".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Fill in the sub-domain for accessing Freshdesk as in https://subdomain.freshdesk.com/support/login (name of the forum server)."</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_freshdesk_company_description(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_freshdesk_company_description");
    }

    /// <summary>
    /// Translation for "Freshdesk Using API Key".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Freshdesk Using API Key"</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_freshdesk_using_api_key(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_freshdesk_using_api_key");
    }

    /// <summary>
    /// Translation for "Specifies if to use Freshdesk access with the API key instead of error-prone stored username and password from DRARITIX.HCR.".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Specifies if to use Freshdesk access with the API key instead of error-prone stored username and password from DRARITIX.HCR."</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_freshdesk_using_api_key_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_freshdesk_using_api_key_tip");
    }

    /// <summary>
    /// Translation for "Freshdesk Using Username and Password".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Freshdesk Using Username and Password"</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_freshdesk_using_username_and_password(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_freshdesk_using_username_and_password");
    }

    /// <summary>
    /// Translation for "Specifies if to use Freshdesk access with a username and password directly from DRARITIX.HCR.".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Specifies if to use Freshdesk access with a username and password directly from DRARITIX.HCR."</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_freshdesk_using_username_and_password_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_freshdesk_using_username_and_password_tip");
    }

    /// <summary>
    /// Translation for "Freshservice API Key".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Freshservice API Key"</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_freshservice_api_key(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_freshservice_api_key");
    }

    /// <summary>
    /// Translation for "API Key to access the forum, example: e.g. <strong>API_KEY_PLACEHOLDER</strong>, usually without the delimiters.".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "API Key to access the forum, example: e.g. <strong>API_KEY_PLACEHOLDER</strong>, usually without the delimiters."</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_freshservice_api_key_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_freshservice_api_key_tip");
    }

    /// <summary>
    /// Translation for "Freshservice Company Name".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Freshservice Company Name"</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_freshservice_company(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_freshservice_company");
    }

    /// <summary>
    /// Translation for "Fill in the sub-domain for accessing Freshservice as in https://subdomain.freshservice.com/support/login (name of the forum server).".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Fill in the sub-domain for accessing Freshservice as in https://subdomain.freshservice.com/support/login (name of the forum server)."</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_freshservice_company_description(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_freshservice_company_description");
    }

    /// <summary>
    /// Translation for "GitLab Log On code hint".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "GitLab Log On code hint"</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_gitlab_log_on_code_hint(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_gitlab_log_on_code_hint");
    }

    /// <summary>
    /// Translation for "GitLab Password hint".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "GitLab Password hint"</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_gitlab_password_hint(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_gitlab_password_hint");
    }

    /// <summary>
    /// Translation for "New Relic API Key".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "New Relic API Key"</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_grp_api_key(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_grp_api_key");
    }

    /// <summary>
    /// Translation for "GRP API Key. Requires a paid account.".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "GRP API Key. Requires a paid account."</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_grp_api_key_hint(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_grp_api_key_hint");
    }

    /// <summary>
    /// Translation for "Hint: Customer ID's are a meaningful identifier for the {1} system. It should return a table for each value used to access the service in {1}.".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Hint: Customer ID's are a meaningful identifier for the {1} system. It should return a table for each value used to access the service in {1}."</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_hcr010_hint(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_hcr010_hint");
    }

    /// <summary>
    /// Translation for "Hint: Check at the service Providers page for the format of the account names.".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Hint: Check at the service Providers page for the format of the account names."</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_hcr090_hint(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_hcr090_hint");
    }

    /// <summary>
    /// Translation for "Hint: Check at the service Providers page for the format of the server names.".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Hint: Check at the service Providers page for the format of the server names."</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_hcr094_hint(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_hcr094_hint");
    }

    /// <summary>
    /// Translation for "IBM Db2 UDB Provider description.".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "IBM Db2 UDB Provider description."</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_ibm_db2_udb_provider_description(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_ibm_db2_udb_provider_description");
    }

    /// <summary>
    /// Translation for "Identifier is ambiguous: {1}".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Identifier is ambiguous: {1}"</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_identifier_ambiguous_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_identifier_ambiguous_par1");
    }

    /// <summary>
    /// Translation for "You can use { 1 } as an alias in several places in an execution context.".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "You can use { 1 } as an alias in several places in an execution context."</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_identifier_ambiguous_tip_par1(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "xxitgen_identifier_ambiguous_tip_par1xx");
    }

    /// <summary>
    /// Translation for "Inspectlet Identifier".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Inspectlet Identifier"</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_inspectlet_identifier(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_inspectlet_identifier");
    }

    /// <summary>
    /// Translation for "Inspectlet identifier for usability portal.".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Inspectlet identifier for usability portal."</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_inspectlet_identifier_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_inspectlet_identifier_tip");
    }

    /// <summary>
    /// Translation for "Inspectlet Key".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Inspectlet Key"</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_inspectlet_key(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_inspectlet_key");
    }

    /// <summary>
    /// Translation for "Inspectlet key for usability portal.".<br />
    /// <br />
    /// Original code:
    /// <pre>ShortCode: 0, Text: "Inspectlet key for usability portal."</pre>
    /// </summary>
    /// <param name="owner">Owner of the execution context to find translations.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Content matching the active language if an owner is specified; else the default language; else the key only.</returns>
    /// <remarks>Generated code for a manual translation.</remarks>
    public static string fenladex_inspectlet_key_tip(GlobalState owner, ExecutionOptions executionOptions)
    {
        return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_inspectlet_key_tip");
    }
}
