using System.Diagnostics.CodeAnalysis;

using System.CodeDom.Compiler;

using Draritix.Data;
using Draritix.Basics;

namespace Draritix.Cloud.Shared;

/// <summary>
/// Translations override functions of 'Cloud' within the namespace.
/// </summary>
public partial class DefaultCloudTranslations: DefaultTranslations
{
   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_logon_state_refused'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_logon_state_refused'.</returns>
   public static string fenladex_cloud_logon_state_refused(GlobalState owner, ExecutionOptions executionOptions)
   {
      // Every method here passes a fixed key together with the English source text. Translations
      // are looked up by that key, so renaming the key string breaks every stored translation for
      // it, while editing the English text leaves them untouched. By convention the key equals the
      // method name.
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_logon_state_refused", "Log-on Refused");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_logon_state_known_visitor'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_logon_state_known_visitor'.</returns>
   public static string fenladex_cloud_logon_state_known_visitor(GlobalState owner, ExecutionOptions executionOptions)
   {
      // The key string repeats the method name, and the two must stay identical for the naming
      // convention to hold.
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_logon_state_known_visitor", "Anonymous, Known Visitor");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_logon_state_anonymous'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_logon_state_anonymous'.</returns>
   public static string fenladex_cloud_logon_state_anonymous(GlobalState owner, ExecutionOptions executionOptions)
   {
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_logon_state_anonymous", "Anonymous");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_user_email_address_offered'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_user_email_address_offered'.</returns>
   public static string fenladex_cloud_user_email_address_offered(GlobalState owner, ExecutionOptions executionOptions)
   {
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_user_email_address_offered", "Email Address Offered");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_pool_identity_offered'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_pool_identity_offered'.</returns>
   public static string fenladex_cloud_pool_identity_offered(GlobalState owner, ExecutionOptions executionOptions)
   {
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_pool_identity_offered", "Pool Identity Offered");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_iwid_from_cookie'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_iwid_from_cookie'.</returns>
   public static string fenladex_cloud_iwid_from_cookie(GlobalState owner, ExecutionOptions executionOptions)
   {
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_iwid_from_cookie", "IWID from Cookie");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_nmbrs_rest_log_on_method'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_nmbrs_rest_log_on_method'.</returns>
   public static string fenladex_cloud_nmbrs_rest_log_on_method(GlobalState owner, ExecutionOptions executionOptions)
   {
      // This text is the same as the Moneybird log-on method text, but the keys are separate, so
      // each can be translated on its own.
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_nmbrs_rest_log_on_method", "Log-on Method");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_nmbrs_rest_log_on_draritix_app'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_nmbrs_rest_log_on_draritix_app'.</returns>
   public static string fenladex_cloud_nmbrs_rest_log_on_draritix_app(GlobalState owner, ExecutionOptions executionOptions)
   {
      // Same English text as the Moneybird counterpart, under its own key.
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_nmbrs_rest_log_on_draritix_app", "Draritix App Registration");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_nmbrs_rest_log_on_draritix_app_tip'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_nmbrs_rest_log_on_draritix_app_tip'.</returns>
   public static string fenladex_cloud_nmbrs_rest_log_on_draritix_app_tip(GlobalState owner, ExecutionOptions executionOptions)
   {
      // A tip paired with the label above it. The _tip suffix marks helper text shown next to a
      // control.
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_nmbrs_rest_log_on_draritix_app_tip", "Log on to Nmbrs and consent for the debtors to use. Nothing else is needed. All calls count against the monthly quota of Draritix at Nmbrs, which its customers share.");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_nmbrs_rest_log_on_own_app'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_nmbrs_rest_log_on_own_app'.</returns>
   public static string fenladex_cloud_nmbrs_rest_log_on_own_app(GlobalState owner, ExecutionOptions executionOptions)
   {
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_nmbrs_rest_log_on_own_app", "Bring Your Own App");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_nmbrs_rest_log_on_own_app_tip_par1'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_nmbrs_rest_log_on_own_app_tip_par1'.</returns>
   public static string fenladex_cloud_nmbrs_rest_log_on_own_app_tip_par1(GlobalState owner, ExecutionOptions executionOptions)
   {
      // The {0} placeholder is the redirect URL the user must register, as the _par1 suffix says.
      // A translation must keep {0} exactly once, or the URL goes missing or formatting fails.
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_nmbrs_rest_log_on_own_app_tip_par1", "Log on through an app the company registered at Nmbrs on https://developer.payroll.nmbrs.com. Enter its client ID and client secret and the subscription key of the company, and register {0} as redirect URL of the app.");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_nmbrs_rest_own_app_incomplete'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_nmbrs_rest_own_app_incomplete'.</returns>
   public static string fenladex_cloud_nmbrs_rest_own_app_incomplete(GlobalState owner, ExecutionOptions executionOptions)
   {
      // Names three required values, while the Moneybird counterpart further down names two. Keep
      // each list in step with the fields that the matching own-app form asks for.
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_nmbrs_rest_own_app_incomplete", "An own app needs its client ID, its client secret and the subscription key of the company.");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_nmbrs_rest_draritix_app_unavailable'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_nmbrs_rest_draritix_app_unavailable'.</returns>
   public static string fenladex_cloud_nmbrs_rest_draritix_app_unavailable(GlobalState owner, ExecutionOptions executionOptions)
   {
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_nmbrs_rest_draritix_app_unavailable", "The app of Draritix at Nmbrs is not available yet. Log on with an own app.");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_nmbrs_rest_subscription_key'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_nmbrs_rest_subscription_key'.</returns>
   public static string fenladex_cloud_nmbrs_rest_subscription_key(GlobalState owner, ExecutionOptions executionOptions)
   {
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_nmbrs_rest_subscription_key", "Subscription Key");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_nmbrs_rest_subscription_key_invalid'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_nmbrs_rest_subscription_key_invalid'.</returns>
   public static string fenladex_cloud_nmbrs_rest_subscription_key_invalid(GlobalState owner, ExecutionOptions executionOptions)
   {
      // The message states that the key contains a semicolon, so it should only be shown when that
      // is actually the case. Its wording sits alongside the separate Firebird semicolon message
      // further down.
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_nmbrs_rest_subscription_key_invalid", "The subscription key contains a semicolon. Copy the key again from the profile page on https://developer.payroll.nmbrs.com.");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_nmbrs_rest_subscription_key_tip'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_nmbrs_rest_subscription_key_tip'.</returns>
   public static string fenladex_cloud_nmbrs_rest_subscription_key_tip(GlobalState owner, ExecutionOptions executionOptions)
   {
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_nmbrs_rest_subscription_key_tip", "The primary or secondary key of the subscription of the company, shown on its profile page on https://developer.payroll.nmbrs.com. Needed with an own app only.");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_moneybird_api_token'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_moneybird_api_token'.</returns>
   public static string fenladex_cloud_moneybird_api_token(GlobalState owner, ExecutionOptions executionOptions)
   {
      // Same English text as the log-on API token label further down, under a separate key, so the
      // two can be translated differently.
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_moneybird_api_token", "Personal API Token");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_moneybird_api_token_missing'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_moneybird_api_token_missing'.</returns>
   public static string fenladex_cloud_moneybird_api_token_missing(GlobalState owner, ExecutionOptions executionOptions)
   {
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_moneybird_api_token_missing", "Enter the personal API token of Moneybird.");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_moneybird_draritix_app_unavailable'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_moneybird_draritix_app_unavailable'.</returns>
   public static string fenladex_cloud_moneybird_draritix_app_unavailable(GlobalState owner, ExecutionOptions executionOptions)
   {
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_moneybird_draritix_app_unavailable", "The app of Draritix at Moneybird is not available yet. Log on with an own app or with a personal API token.");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_moneybird_log_on_api_token'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_moneybird_log_on_api_token'.</returns>
   public static string fenladex_cloud_moneybird_log_on_api_token(GlobalState owner, ExecutionOptions executionOptions)
   {
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_moneybird_log_on_api_token", "Personal API Token");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_moneybird_log_on_api_token_tip'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_moneybird_log_on_api_token_tip'.</returns>
   public static string fenladex_cloud_moneybird_log_on_api_token_tip(GlobalState owner, ExecutionOptions executionOptions)
   {
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_moneybird_log_on_api_token_tip", "The personal API token of a user, created in Moneybird under Settings, External applications and AI connections with the scopes ticked there. It reaches every administration of the user and is tested before it is stored.");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_moneybird_log_on_draritix_app'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_moneybird_log_on_draritix_app'.</returns>
   public static string fenladex_cloud_moneybird_log_on_draritix_app(GlobalState owner, ExecutionOptions executionOptions)
   {
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_moneybird_log_on_draritix_app", "Draritix App Registration");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_moneybird_log_on_draritix_app_tip'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_moneybird_log_on_draritix_app_tip'.</returns>
   public static string fenladex_cloud_moneybird_log_on_draritix_app_tip(GlobalState owner, ExecutionOptions executionOptions)
   {
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_moneybird_log_on_draritix_app_tip", "Log on to Moneybird as owner of the administrations and allow the app of Draritix to read and change their data. Nothing else is needed.");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_moneybird_log_on_method'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_moneybird_log_on_method'.</returns>
   public static string fenladex_cloud_moneybird_log_on_method(GlobalState owner, ExecutionOptions executionOptions)
   {
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_moneybird_log_on_method", "Log-on Method");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_moneybird_log_on_own_app'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_moneybird_log_on_own_app'.</returns>
   public static string fenladex_cloud_moneybird_log_on_own_app(GlobalState owner, ExecutionOptions executionOptions)
   {
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_moneybird_log_on_own_app", "Bring Your Own App");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_moneybird_log_on_own_app_tip_par1'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_moneybird_log_on_own_app_tip_par1'.</returns>
   public static string fenladex_cloud_moneybird_log_on_own_app_tip_par1(
      GlobalState owner, ExecutionOptions executionOptions)
   {
      // The {0} placeholder is the callback URL the user must register. A translation must keep
      // {0}, or the user loses the value they need to copy.
      return GetTranslationOfKeyOrSourceText(
         owner, executionOptions, "fenladex_cloud_moneybird_log_on_own_app_tip_par1",
         "Log on through an app the company registered at Moneybird on https://moneybird.com/user/applications/new. Enter its client ID and client secret, and register {0} as its callback URL.");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_moneybird_own_app_incomplete'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_moneybird_own_app_incomplete'.</returns>
   public static string fenladex_cloud_moneybird_own_app_incomplete(GlobalState owner, ExecutionOptions executionOptions)
   {
      // Names only the client ID and client secret, unlike the payroll counterpart, which also
      // asks for a subscription key.
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_moneybird_own_app_incomplete", "An own app needs both its client ID and its client secret.");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_database_role'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_database_role'.</returns>
   public static string fenladex_cloud_database_role(GlobalState owner, ExecutionOptions executionOptions)
   {
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_database_role", "Role");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_database_role_tip'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_database_role_tip'.</returns>
   public static string fenladex_cloud_database_role_tip(GlobalState owner, ExecutionOptions executionOptions)
   {
      // The role text is an example value and is not translated; a translation should keep it
      // literally.
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_database_role_tip", "Optional role to use after logging on, such as RDB$ADMIN. Without a role, only the rights of the user apply.");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_firebird'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_firebird'.</returns>
   public static string fenladex_cloud_firebird(GlobalState owner, ExecutionOptions executionOptions)
   {
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_firebird", "Firebird");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_firebird_database_tip'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_firebird_database_tip'.</returns>
   public static string fenladex_cloud_firebird_database_tip(GlobalState owner, ExecutionOptions executionOptions)
   {
      // The word "databases.conf" is a server file name and must stay untranslated.
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_firebird_database_tip", "Path of the database file on the Firebird server, or its alias as defined in databases.conf on the server.");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_firebird_host_name_missing'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_firebird_host_name_missing'.</returns>
   public static string fenladex_cloud_firebird_host_name_missing(GlobalState owner, ExecutionOptions executionOptions)
   {
      // The text states that only network connections are made, so a host name is always required.
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_firebird_host_name_missing", "Enter the host name of the Firebird server. Draritix Cloud only connects to a Firebird server over the network.");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_firebird_port_number_invalid_par1'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_firebird_port_number_invalid_par1'.</returns>
   public static string fenladex_cloud_firebird_port_number_invalid_par1(GlobalState owner, ExecutionOptions executionOptions)
   {
      // Holds one placeholder, as the _par1 suffix of the key says. Its text names the range 1 to
      // 65535 and the default port 3050, so a translation has to keep those numbers in step with
      // whatever check uses this message. For an input of 70000, {0} shows "70000".
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_firebird_port_number_invalid_par1", "The port number '{0}' is not a whole number from 1 to 65535. Leave it empty for the default port 3050.");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_firebird_semicolon_not_allowed_par1'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_firebird_semicolon_not_allowed_par1'.</returns>
   public static string fenladex_cloud_firebird_semicolon_not_allowed_par1(GlobalState owner, ExecutionOptions executionOptions)
   {
      // The {0} placeholder takes the name of the field that holds the semicolon, as the _par1
      // suffix says.
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_firebird_semicolon_not_allowed_par1", "The field '{0}' contains a semicolon, which is not allowed. Remove the semicolon.");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_new_data_container_firebird'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_new_data_container_firebird'.</returns>
   public static string fenladex_cloud_new_data_container_firebird(GlobalState owner, ExecutionOptions executionOptions)
   {
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_new_data_container_firebird", "New Firebird Data Container");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_new_database_firebird'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_new_database_firebird'.</returns>
   public static string fenladex_cloud_new_database_firebird(GlobalState owner, ExecutionOptions executionOptions)
   {
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_new_database_firebird", "New Firebird Database");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_prg_pace_tip'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_prg_pace_tip'.</returns>
   public static string fenladex_cloud_prg_pace_tip(GlobalState owner, ExecutionOptions executionOptions)
   {
      // The pace tip goes with the three pace status texts that follow it.
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_pace_tip", "How fast every step of the statement may hand on its rows.");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_prg_pace_frozen'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_prg_pace_frozen'.</returns>
   public static string fenladex_cloud_prg_pace_frozen(GlobalState owner, ExecutionOptions executionOptions)
   {
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_pace_frozen", "Pace: Frozen");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_prg_pace_rate_par1'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_prg_pace_rate_par1'.</returns>
   public static string fenladex_cloud_prg_pace_rate_par1(GlobalState owner, ExecutionOptions executionOptions)
   {
      // The {0} placeholder takes the pace in rows per second, for example "Pace: 250 rows/s".
      // This is the middle state between the frozen pace and the full-speed pace below.
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_pace_rate_par1", "Pace: {0} rows/s");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_prg_pace_full_speed'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_prg_pace_full_speed'.</returns>
   public static string fenladex_cloud_prg_pace_full_speed(GlobalState owner, ExecutionOptions executionOptions)
   {
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_pace_full_speed", "Pace: Full Speed");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_prg_freeze_all'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_prg_freeze_all'.</returns>
   public static string fenladex_cloud_prg_freeze_all(GlobalState owner, ExecutionOptions executionOptions)
   {
      // Freeze All and Unleash All act on every step and are opposites of each other.
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_freeze_all", "Freeze All");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_prg_freeze_all_tip'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_prg_freeze_all_tip'.</returns>
   public static string fenladex_cloud_prg_freeze_all_tip(GlobalState owner, ExecutionOptions executionOptions)
   {
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_freeze_all_tip", "Hold every step of the statement.");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_prg_unleash_all'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_prg_unleash_all'.</returns>
   public static string fenladex_cloud_prg_unleash_all(GlobalState owner, ExecutionOptions executionOptions)
   {
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_unleash_all", "Unleash All");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_prg_unleash_all_tip'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_prg_unleash_all_tip'.</returns>
   public static string fenladex_cloud_prg_unleash_all_tip(GlobalState owner, ExecutionOptions executionOptions)
   {
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_unleash_all_tip", "Let every held step hand on its rows again at full speed.");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_prg_fold_done'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_prg_fold_done'.</returns>
   public static string fenladex_cloud_prg_fold_done(GlobalState owner, ExecutionOptions executionOptions)
   {
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_fold_done", "Fold Done");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_prg_fold_done_tip'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_prg_fold_done_tip'.</returns>
   public static string fenladex_cloud_prg_fold_done_tip(GlobalState owner, ExecutionOptions executionOptions)
   {
      // Each press folds away one layer, deepest first. The unfold tip below reverses the most
      // recent fold.
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_fold_done_tip", "Fold away the deepest layer of finished steps; press again for the layer above it.");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_prg_unfold'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_prg_unfold'.</returns>
   public static string fenladex_cloud_prg_unfold(GlobalState owner, ExecutionOptions executionOptions)
   {
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_unfold", "Unfold");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_prg_unfold_tip'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_prg_unfold_tip'.</returns>
   public static string fenladex_cloud_prg_unfold_tip(GlobalState owner, ExecutionOptions executionOptions)
   {
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_unfold_tip", "Open the layer folded away last.");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_prg_fit'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_prg_fit'.</returns>
   public static string fenladex_cloud_prg_fit(GlobalState owner, ExecutionOptions executionOptions)
   {
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_fit", "Fit");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_prg_fit_tip'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_prg_fit_tip'.</returns>
   public static string fenladex_cloud_prg_fit_tip(GlobalState owner, ExecutionOptions executionOptions)
   {
      // Fit, Zoom Out and Zoom In form one group; each label has a matching tip.
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_fit_tip", "Zoom until the whole picture is in view.");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_prg_zoom_out'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_prg_zoom_out'.</returns>
   public static string fenladex_cloud_prg_zoom_out(GlobalState owner, ExecutionOptions executionOptions)
   {
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_zoom_out", "Zoom Out");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_prg_zoom_out_tip'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_prg_zoom_out_tip'.</returns>
   public static string fenladex_cloud_prg_zoom_out_tip(GlobalState owner, ExecutionOptions executionOptions)
   {
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_zoom_out_tip", "Reduce the picture.");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_prg_zoom_in'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_prg_zoom_in'.</returns>
   public static string fenladex_cloud_prg_zoom_in(GlobalState owner, ExecutionOptions executionOptions)
   {
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_zoom_in", "Zoom In");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_prg_zoom_in_tip'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_prg_zoom_in_tip'.</returns>
   public static string fenladex_cloud_prg_zoom_in_tip(GlobalState owner, ExecutionOptions executionOptions)
   {
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_zoom_in_tip", "Enlarge the picture.");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_prg_wrap'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_prg_wrap'.</returns>
   public static string fenladex_cloud_prg_wrap(GlobalState owner, ExecutionOptions executionOptions)
   {
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_wrap", "Wrap");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_prg_wrap_tip'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_prg_wrap_tip'.</returns>
   public static string fenladex_cloud_prg_wrap_tip(GlobalState owner, ExecutionOptions executionOptions)
   {
      // Wrap is an alternative to scrolling when the chain is too wide for the panel.
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_wrap_tip", "Let the chain turn aside at the edge instead of scrolling.");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_prg_rotate'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_prg_rotate'.</returns>
   public static string fenladex_cloud_prg_rotate(GlobalState owner, ExecutionOptions executionOptions)
   {
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_rotate", "Rotate");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_prg_rotate_tip'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_prg_rotate_tip'.</returns>
   public static string fenladex_cloud_prg_rotate_tip(GlobalState owner, ExecutionOptions executionOptions)
   {
      // Wrap is one answer to a wide chain and rotating is another. The tip names one quarter
      // clockwise per press.
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_rotate_tip", "Turn the picture a quarter clockwise, so that a chain which is wider than the panel runs down it instead.");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_prg_rotate_back_tip'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_prg_rotate_back_tip'.</returns>
   public static string fenladex_cloud_prg_rotate_back_tip(GlobalState owner, ExecutionOptions executionOptions)
   {
      // Four quarter turns make a full turn of 360 degrees, which is why four presses restore the
      // start. The text of the rotate tip above and the four "statement is now at" messages depend
      // on the same quarter-turn step.
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_rotate_back_tip", "Four presses bring it back.");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_prg_stmt_at_top'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_prg_stmt_at_top'.</returns>
   public static string fenladex_cloud_prg_stmt_at_top(GlobalState owner, ExecutionOptions executionOptions)
   {
      // One of four position messages, top, right, bottom and left, that follow the clockwise
      // quarter turns named in the rotate tip. Their wording should stay parallel so a user can
      // follow the turn.
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_stmt_at_top", "The statement is now at the top.");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_prg_stmt_at_right'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_prg_stmt_at_right'.</returns>
   public static string fenladex_cloud_prg_stmt_at_right(GlobalState owner, ExecutionOptions executionOptions)
   {
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_stmt_at_right", "The statement is now at the right.");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_prg_stmt_at_bottom'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_prg_stmt_at_bottom'.</returns>
   public static string fenladex_cloud_prg_stmt_at_bottom(GlobalState owner, ExecutionOptions executionOptions)
   {
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_stmt_at_bottom", "The statement is now at the bottom.");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_prg_stmt_at_left'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_prg_stmt_at_left'.</returns>
   public static string fenladex_cloud_prg_stmt_at_left(GlobalState owner, ExecutionOptions executionOptions)
   {
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_stmt_at_left", "The statement is now at the left.");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_prg_picture'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_prg_picture'.</returns>
   public static string fenladex_cloud_prg_picture(GlobalState owner, ExecutionOptions executionOptions)
   {
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_picture", "Picture");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_prg_picture_tip'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_prg_picture_tip'.</returns>
   public static string fenladex_cloud_prg_picture_tip(GlobalState owner, ExecutionOptions executionOptions)
   {
      // The picture is written as it currently stands, including any folds, rotation and zoom.
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_picture_tip", "Write the picture as it stands to an SVG file.");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_prg_mermaid'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_prg_mermaid'.</returns>
   public static string fenladex_cloud_prg_mermaid(GlobalState owner, ExecutionOptions executionOptions)
   {
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_mermaid", "Mermaid");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_prg_mermaid_tip'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_prg_mermaid_tip'.</returns>
   public static string fenladex_cloud_prg_mermaid_tip(GlobalState owner, ExecutionOptions executionOptions)
   {
      // The Mermaid output holds the same picture as the SVG export above, but as diagram text.
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_mermaid_tip", "Write the picture as a Mermaid diagram, which a wiki, a ticket or a page of documentation draws for itself.");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_prg_release_10_rows'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_prg_release_10_rows'.</returns>
   public static string fenladex_cloud_prg_release_10_rows(GlobalState owner, ExecutionOptions executionOptions)
   {
      // The count 10 is part of both the key and the text, and the release-all tip below says "ten
      // rows". If the number changes, the key, this text and that tip have to change together.
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_release_10_rows", "Release 10 Rows");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_prg_release_all_tip'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_prg_release_all_tip'.</returns>
   public static string fenladex_cloud_prg_release_all_tip(GlobalState owner, ExecutionOptions executionOptions)
   {
      // The word "ten" has to match the count in the release key above. After the release, the
      // steps are held again.
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_release_all_tip", "Let every held step hand on ten rows and freeze again.");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_prg_clear_tip'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_prg_clear_tip'.</returns>
   public static string fenladex_cloud_prg_clear_tip(GlobalState owner, ExecutionOptions executionOptions)
   {
      // Only the picture of the last statement is cleared.
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_clear_tip", "Forget the picture of the last statement.");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_prg_help_tip'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_prg_help_tip'.</returns>
   public static string fenladex_cloud_prg_help_tip(GlobalState owner, ExecutionOptions executionOptions)
   {
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_help_tip", "Explain what the panel shows, with its own pictures.");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_prg_failed_par1'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_prg_failed_par1'.</returns>
   public static string fenladex_cloud_prg_failed_par1(GlobalState owner, ExecutionOptions executionOptions)
   {
      // Failed, running and done each fill {0} with one value, and together they make up the
      // status line. Keep {0} in every translation.
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_failed_par1", "Failed {0}");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_prg_running_par1'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_prg_running_par1'.</returns>
   public static string fenladex_cloud_prg_running_par1(GlobalState owner, ExecutionOptions executionOptions)
   {
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_running_par1", "Running {0}");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_prg_done_in_par1'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_prg_done_in_par1'.</returns>
   public static string fenladex_cloud_prg_done_in_par1(GlobalState owner, ExecutionOptions executionOptions)
   {
      // The {0} placeholder takes the elapsed time of the whole statement.
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_done_in_par1", "Done in {0}");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_prg_critical_last_par3'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_prg_critical_last_par3'.</returns>
   public static string fenladex_cloud_prg_critical_last_par3(GlobalState owner, ExecutionOptions executionOptions)
   {
      // Takes three placeholders, as the _par3 suffix says, and they must be filled in this order:
      // step, time of that step, and the time it is measured against. A translation may reorder
      // the words but must keep the indices {0}, {1} and {2}, or string formatting will place the
      // values wrongly or throw.
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_critical_last_par3", "Critical path: {0} took {1} of the last {2}");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_prg_critical_par3'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_prg_critical_par3'.</returns>
   public static string fenladex_cloud_prg_critical_par3(GlobalState owner, ExecutionOptions executionOptions)
   {
      // Same three placeholders as the "last" variant just above, in the same order. The two keys
      // differ only in the word "last", so any change to one should be mirrored in the other.
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_critical_par3", "Critical path: {0} took {1} of {2}");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_prg_limiting_par1'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_prg_limiting_par1'.</returns>
   public static string fenladex_cloud_prg_limiting_par1(GlobalState owner, ExecutionOptions executionOptions)
   {
      // The {0} placeholder names the step that limits the pace.
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_limiting_par1", "Limiting: {0}");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_prg_rows_par1'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_prg_rows_par1'.</returns>
   public static string fenladex_cloud_prg_rows_par1(GlobalState owner, ExecutionOptions executionOptions)
   {
      // This and the following counters each have a single {0} for a number, for example "1200
      // rows". The text has no singular form, so a count of 1 reads "1 rows" unless a translation
      // handles it.
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_rows_par1", "{0} rows");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_prg_received_par1'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_prg_received_par1'.</returns>
   public static string fenladex_cloud_prg_received_par1(GlobalState owner, ExecutionOptions executionOptions)
   {
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_received_par1", "{0} received");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_prg_calls_par1'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_prg_calls_par1'.</returns>
   public static string fenladex_cloud_prg_calls_par1(GlobalState owner, ExecutionOptions executionOptions)
   {
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_calls_par1", "{0} calls");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_prg_in_flight_par1'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_prg_in_flight_par1'.</returns>
   public static string fenladex_cloud_prg_in_flight_par1(GlobalState owner, ExecutionOptions executionOptions)
   {
      // The {0} placeholder takes a count, in the same form as the other counters.
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_in_flight_par1", "{0} in flight");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_prg_nodes_par1'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_prg_nodes_par1'.</returns>
   public static string fenladex_cloud_prg_nodes_par1(GlobalState owner, ExecutionOptions executionOptions)
   {
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_nodes_par1", "{0} nodes");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_prg_partitions_par1'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_prg_partitions_par1'.</returns>
   public static string fenladex_cloud_prg_partitions_par1(GlobalState owner, ExecutionOptions executionOptions)
   {
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_partitions_par1", "{0} partitions");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_prg_files_par1'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_prg_files_par1'.</returns>
   public static string fenladex_cloud_prg_files_par1(GlobalState owner, ExecutionOptions executionOptions)
   {
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_files_par1", "{0} files");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_prg_close'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_prg_close'.</returns>
   public static string fenladex_cloud_prg_close(GlobalState owner, ExecutionOptions executionOptions)
   {
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_close", "Close");
   }


   /// <summary>
   /// Retrieves the translation of key 'fenladex_cloud_prg_close_tip'
   /// for the 'Cloud' namespace and the current user.
   /// </summary>
   /// <param name="owner">The connection for which to retrieve the translation, which is used to retrieve the current user.</param>
   /// <param name="executionOptions">The options used during the runtime of the execution. Can be null.</param>
   /// <returns>Translation of key 'fenladex_cloud_prg_close_tip'.</returns>
   public static string fenladex_cloud_prg_close_tip(GlobalState owner, ExecutionOptions executionOptions)
   {
      // The label Close and this tip form a pair, like the other label and tip pairs.
      return GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_prg_close_tip", "Close this list.");
   }
}
