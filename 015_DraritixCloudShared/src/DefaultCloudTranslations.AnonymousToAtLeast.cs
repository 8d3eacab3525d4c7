using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.CodeDom.Compiler;

using Draritix.Data;
using Draritix.Basics;

namespace Draritix.Cloud.Shared
{
    /// <summary>
    /// Translations for the cloud Draritix Software components supporting users.
    /// </summary>
    public partial class DefaultCloudTranslations : DefaultTranslations
    {
        /// <summary>
        /// Gets the translation of the caption for the anonymous user.
        /// </summary>
        public static string fenladex_cloud_anonymous(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Every method in this class passes a key literal that matches its own method name
            // exactly. Keep the two in step: renaming the method without its literal, or the
            // reverse, makes the lookup use a different key from the one the name suggests.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_anonymous");
        }

        /// <summary>
        /// Gets the translation of the message displayed when the anonymous user needs VPN access.
        /// </summary>
        public static string fenladex_cloud_anonymous_vpn(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The language comes from owner and executionOptions, which are passed through
            // unchanged. No language is chosen here, so the same key can yield different text for
            // different callers.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_anonymous_vpn");
        }

        /// <summary>
        /// Gets the translation of the caption to indicate that an answer is lacking.
        /// </summary>
        public static string fenladex_cloud_answer_failure(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The result is returned as received from TranslationsBase.GetTranslationOfKey. This
            // class adds no fallback, caching or trimming, so what a missing key or null argument
            // produces depends on that method alone.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_answer_failure");
        }

        /// <summary>
        /// Gets the translation of the caption used to indicate success with an answer.
        /// </summary>
        public static string fenladex_cloud_answer_success(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_answer_success");
        }

        /// <summary>
        /// Gets the translation of the label on the button to submit answers to questions.
        /// </summary>
        public static string fenladex_cloud_answered_question(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_answered_question");
        }

        /// <summary>
        /// Gets the translation of the tip for the login count of any application.
        /// </summary>
        public static string fenladex_cloud_any_login_count_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Tip entries use the caption key plus the suffix "_tip". This key has no caption
            // counterpart in this class, unlike the application login count, which has both.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_any_login_count_tip");
        }

        /// <summary>
        /// Gets the translation of the caption for the API client id (from the application into Draritix Cloud).
        /// </summary>
        public static string fenladex_cloud_api_client_id(GlobalState owner, ExecutionOptions executionOptions)
        {
            // This caption and its tip are separate lookups with separate keys. Adding a tip for
            // another caption needs its own method and key.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_api_client_id");
        }

        /// <summary>
        /// Gets the translation of the tip for the API client id.
        /// </summary>
        public static string fenladex_cloud_api_client_id_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_api_client_id_tip");
        }

        /// <summary>
        /// Gets the translation of the caption for the API client secret (from the application into Draritix Cloud).
        /// </summary>
        public static string fenladex_cloud_api_client_secret(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_api_client_secret");
        }

        /// <summary>
        /// Gets the translation of the tip for the API client secret.
        /// </summary>
        public static string fenladex_cloud_api_client_secret_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            // This lookup returns only the caption text for the field, never a secret value. The
            // key is a fixed literal that takes no input from the caller.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_api_client_secret_tip");
        }

        /// <summary>
        /// Gets the translation of the caption for the API key.
        /// </summary>
        public static string fenladex_cloud_api_key(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_api_key");
        }

        /// <summary>
        /// Gets the translation of the caption for the API secret.
        /// </summary>
        public static string fenladex_cloud_api_secret(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_api_secret");
        }

        /// <summary>
        /// Gets the translation of the caption for the API token.
        /// </summary>
        public static string fenladex_cloud_api_token(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_api_token");
        }

        /// <summary>
        /// Gets the translation of the label for the Draritix Cloud application administration APP.
        /// </summary>
        public static string fenladex_cloud_app_center(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_app_center");
        }

        /// <summary>
        /// Gets the translation of the caption of the Application login count.
        /// </summary>
        public static string fenladex_cloud_app_login_count(GlobalState owner, ExecutionOptions executionOptions)
        {
            // This caption pairs with fenladex_cloud_app_login_count_tip. Both keys share the
            // "fenladex_cloud_app_login_count" stem, so renaming one entry usually means renaming the
            // other.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_app_login_count");
        }

        /// <summary>
        /// Gets the translation of the tip for the login count of the Application.
        /// </summary>
        public static string fenladex_cloud_app_login_count_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_app_login_count_tip");
        }

        /// <summary>
        /// Gets the translation of the caption for Application online.
        /// </summary>        
        public static string fenladex_cloud_app_online(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_app_online");
        }

        /// <summary>
        /// Gets the translation of the anchor of the Application Online Overview monitoring page.
        /// </summary>
        public static string fenladex_cloud_app_online_monitoring(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_app_online_monitoring");
        }

        /// <summary>
        /// Gets the translation of the caption on the button of the Application Administration Settings.
        /// </summary>        
        public static string fenladex_cloud_app_settings(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_app_settings");
        }

        /// <summary>
        /// Gets the translation of the caption for the title or the identification of the Draritix application used.
        /// </summary>
        public static string fenladex_cloud_application(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_application");
        }

        /// <summary>
        /// Gets the translation of caption of the application banner SVG URL hyperlink.
        /// </summary>        
        public static string fenladex_cloud_application_banner_svg_url(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Application field keys follow the pattern "fenladex_cloud_application_<field>", with an
            // optional "_tip" suffix. New entries that keep this pattern stay grouped with their
            // siblings in the alphabetical order the class uses.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_application_banner_svg_url");
        }

        /// <summary>
        /// Gets the translation of the tip of the application banner SVG URL hyperlink.
        /// </summary>        
        public static string fenladex_cloud_application_banner_svg_url_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_application_banner_svg_url_tip");
        }

        /// <summary>
        /// Gets the translation of the caption of the application code.
        /// </summary>        
        public static string fenladex_cloud_application_code(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_application_code");
        }

        /// <summary>
        /// Gets the translation of the tip of the application code.
        /// </summary>        
        public static string fenladex_cloud_application_code_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_application_code_tip");
        }

        /// <summary>
        /// Gets the translation of the caption of the agreement for the application copyright.
        /// </summary>        
        public static string fenladex_cloud_application_copyright(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_application_copyright");
        }

        /// <summary>
        /// Gets the translation of the tip of the agreement for the application copyright.
        /// </summary>        
        public static string fenladex_cloud_application_copyright_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_application_copyright_tip");
        }

        /// <summary>
        /// Gets the translation of the caption of the application current release date.
        /// </summary>        
        public static string fenladex_cloud_application_current_release(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_application_current_release");
        }

        /// <summary>
        /// Gets the translation of the tip of the application current release date.
        /// </summary>        
        public static string fenladex_cloud_application_current_release_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_application_current_release_tip");
        }

        /// <summary>
        /// Gets the translation of the caption of the Application initial release date.
        /// </summary>        
        public static string fenladex_cloud_application_date_initial_release(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The date keys put "date" before the event, as in "date_initial_release". The current
            // release key has no "date" segment, so the two patterns are not interchangeable when
            // keys are built or searched.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_application_date_initial_release");
        }

        /// <summary>
        /// Gets the translation of the tip of the Application initial release date.
        /// </summary>        
        public static string fenladex_cloud_application_date_initial_release_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_application_date_initial_release_tip");
        }

        /// <summary>
        /// Gets the translation of the caption of the Application last release date.
        /// </summary>        
        public static string fenladex_cloud_application_date_last_release(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_application_date_last_release");
        }

        /// <summary>
        /// Gets the translation of the tip of the Application last release date.
        /// </summary>        
        public static string fenladex_cloud_application_date_last_release_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_application_date_last_release_tip");
        }

        /// <summary>
        /// Gets the translation of the caption of the Application publication end date.
        /// </summary>        
        public static string fenladex_cloud_application_date_publication_end(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_application_date_publication_end");
        }

        /// <summary>
        /// Gets the translation of the tip of the Application publication end date.
        /// </summary>        
        public static string fenladex_cloud_application_date_publication_end_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_application_date_publication_end_tip");
        }

        /// <summary>
        /// Gets the translation of the caption of the Application publication start date.
        /// </summary>        
        public static string fenladex_cloud_application_date_publication_start(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_application_date_publication_start");
        }

        /// <summary>
        /// Gets the translation of the tip of the Application publication start date.
        /// </summary>        
        public static string fenladex_cloud_application_date_publication_start_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_application_date_publication_start_tip");
        }

        /// <summary>
        /// Gets the translation of the caption in the Administration of application for the Application Description.
        /// </summary>
        public static string fenladex_cloud_application_description(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_application_description");
        }

        /// <summary>
        /// Gets the translation of the tip of the button in the Administration of application for the Application Description.
        /// </summary>
        public static string fenladex_cloud_application_description_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_application_description_tip");
        }

        /// <summary>
        /// Gets the translation of the caption for application documentation in the Administration of application.
        /// </summary>        
        public static string fenladex_cloud_application_documentation(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_application_documentation");
        }

        /// <summary>
        /// Gets the translation of the tip button for application documentation in the Administration of application.
        /// </summary>        
        public static string fenladex_cloud_application_documentation_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_application_documentation_tip");
        }

        /// <summary>
        /// Gets the translation of the agreement for the free application (there is no charge).
        /// </summary>        
        public static string fenladex_cloud_application_free(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_application_free");
        }

        /// <summary>
        /// Gets the translation of the tip of the agreement for the free application.
        /// </summary>        
        public static string fenladex_cloud_application_free_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_application_free_tip");
        }

        /// <summary>
        /// Gets the translation of the caption of the application icon SVG URL hyperlink.
        /// </summary>        
        public static string fenladex_cloud_application_icon_svg_url(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_application_icon_svg_url");
        }

        /// <summary>
        /// Gets the translation of the tip of the application icon SVG URL hyperlink.
        /// </summary>        
        public static string fenladex_cloud_application_icon_svg_url_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_application_icon_svg_url_tip");
        }

        /// <summary>
        /// Gets the translation of the caption of the Application ID.
        /// </summary>
        public static string fenladex_cloud_application_id(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_application_id");
        }

        /// <summary>
        /// Gets the translation of the caption button with the context-sensitive help URL.
        /// </summary>        
        public static string fenladex_cloud_application_knowledge_base_url(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_application_knowledge_base_url");
        }

        /// <summary>
        /// Gets the translation of the tip of the button with the context-sensitive help URL.
        /// </summary>        
        public static string fenladex_cloud_application_knowledge_base_url_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_application_knowledge_base_url_tip");
        }

        /// <summary>
        /// Gets the translation of the caption of the application logo SVG URL hyperlink.
        /// </summary>        
        public static string fenladex_cloud_application_logo_svg_url(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_application_logo_svg_url");
        }

        /// <summary>
        /// Gets the translation of the tip of the application logo SVG URL hyperlink.
        /// </summary>        
        public static string fenladex_cloud_application_logo_svg_url_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_application_logo_svg_url_tip");
        }

        /// <summary>
        /// Gets the translation of the caption of the SQL script executed after logging in in a managed mode.
        /// </summary>        
        public static string fenladex_cloud_application_managed_startup_sql(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Three startup SQL captions exist: managed, staff and plain. Each has its own key and
            // tip, and this class only returns their labels; it neither holds nor runs any script.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_application_managed_startup_sql");
        }

        /// <summary>
        /// Gets the translation of the tip of the SQL script executed after logging in in a managed mode.
        /// </summary>        
        public static string fenladex_cloud_application_managed_startup_sql_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_application_managed_startup_sql_tip");
        }

        /// <summary>
        /// Gets the translation of the caption of the manual hyperlink/button.
        /// </summary>        
        public static string fenladex_cloud_application_manual_url(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_application_manual_url");
        }

        /// <summary>
        /// Gets the translation of the tip of the manual hyperlink/button.
        /// </summary>        
        public static string fenladex_cloud_application_manual_url_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_application_manual_url_tip");
        }

        /// <summary>
        /// Gets the translation of the caption of the Module Parameter one.
        /// </summary>        
        public static string fenladex_cloud_application_module_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            // This method takes no value for the parameter its name refers to. The text is
            // returned as stored, so any placeholder in it has to be filled in by the caller.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_application_module_par1");
        }

        /// <summary>
        /// Gets the translation of the caption of the Application Module Parameter one Unique ID.
        /// </summary>        
        public static string fenladex_cloud_application_module_uid_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Like the other "_par1" entries, this one returns the raw template text. The caller
            // supplies the value that belongs in it.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_application_module_uid_par1");
        }

        /// <summary>
        /// Gets the translation of the caption of the Application Name.
        /// </summary>        
        public static string fenladex_cloud_application_name(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_application_name");
        }

        /// <summary>
        /// Gets the translation of the tip of the Application Name.
        /// </summary>        
        public static string fenladex_cloud_application_name_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_application_name_tip");
        }

        /// <summary>
        /// Gets the translation of the caption of the Application Parameter one.
        /// </summary>        
        public static string fenladex_cloud_application_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The text is returned unformatted, with the parameter left for the caller to supply.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_application_par1");
        }

        /// <summary>
        /// Gets the translation of the caption of the Prefix.
        /// </summary>
        public static string fenladex_cloud_application_prefix(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_application_prefix");
        }

        /// <summary>
        /// Gets the translation of the tip of the application Prefix.
        /// </summary>
        public static string fenladex_cloud_application_prefix_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_application_prefix_tip");
        }

        /// <summary>
        /// Gets the translation of the caption of Application pricing model.
        /// </summary>
        public static string fenladex_cloud_application_pricing_model(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_application_pricing_model");
        }

        /// <summary>
        /// Gets the translation of the tip of the Application pricing model.
        /// </summary>
        public static string fenladex_cloud_application_pricing_model_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_application_pricing_model_tip");
        }

        /// <summary>
        /// Gets the translation of the caption of the application privacy policy hyperlink.
        /// </summary>
        public static string fenladex_cloud_application_privacy_policy_url(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_application_privacy_policy_url");
        }

        /// <summary>
        /// Gets the translation of the tip of the application privacy policy hyperlink.
        /// </summary>
        public static string fenladex_cloud_application_privacy_policy_url_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_application_privacy_policy_url_tip");
        }

        /// <summary>
        /// Gets the translation of the caption of the Application Published indicator.
        /// </summary>        
        public static string fenladex_cloud_application_published(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_application_published");
        }

        /// <summary>
        /// Gets the translation of the tip of the Application Published indicator.
        /// </summary>        
        public static string fenladex_cloud_application_published_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_application_published_tip");
        }

        /// <summary>
        /// Gets the translation of the caption of the release notes hyperlink/button.
        /// </summary>        
        public static string fenladex_cloud_application_release_notes(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_application_release_notes");
        }

        /// <summary>
        /// Gets the translation of the tip of the release notes hyperlink/button.
        /// </summary>        
        public static string fenladex_cloud_application_release_notes_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_application_release_notes_tip");
        }

        /// <summary>
        /// Gets the translation of the caption to indicate the (user interface) requirements.
        /// </summary>
        public static string fenladex_cloud_application_requirements(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_application_requirements");
        }

        /// <summary>
        /// Gets the translation of the tip for the (user interface) requirements.
        /// </summary>
        public static string fenladex_cloud_application_requirements_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_application_requirements_tip");
        }

        /// <summary>
        /// Gets the translation of the caption of the application service database hyperlink.
        /// </summary>        
        public static string fenladex_cloud_application_service_database(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_application_service_database");
        }

        /// <summary>
        /// Gets the translation of the tip of the application service database hyperlink.
        /// </summary>        
        public static string fenladex_cloud_application_service_database_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_application_service_database_tip");
        }

        /// <summary>
        /// Gets the translation of the caption of the SQL script executed after logging in for staff users.
        /// </summary>        
        public static string fenladex_cloud_application_staff_startup_sql(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_application_staff_startup_sql");
        }

        /// <summary>
        /// Gets the translation of the tip of the SQL script executed after logging in for staff users.
        /// </summary>        
        public static string fenladex_cloud_application_staff_startup_sql_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_application_staff_startup_sql_tip");
        }

        /// <summary>
        /// Gets the translation of the caption of the SQL script executed after logging in.
        /// </summary>        
        public static string fenladex_cloud_application_startup_sql(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_application_startup_sql");
        }

        /// <summary>
        /// Gets the translation of the tip of the SQL script executed after logging in.
        /// </summary>        
        public static string fenladex_cloud_application_startup_sql_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_application_startup_sql_tip");
        }

        /// <summary>
        /// Gets the translation of the caption of the application support e-mail address.
        /// </summary>        
        public static string fenladex_cloud_application_support_email_address(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_application_support_email_address");
        }

        /// <summary>
        /// Gets the translation of the tip of the application support e-mail address.
        /// </summary>        
        public static string fenladex_cloud_application_support_email_address_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_application_support_email_address_tip");
        }

        /// <summary>
        /// Gets the translation of the caption of the application support phone number.
        /// </summary>        
        public static string fenladex_cloud_application_support_phone(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_application_support_phone");
        }

        /// <summary>
        /// Gets the translation of the tip of the application support phone number.
        /// </summary>        
        public static string fenladex_cloud_application_support_phone_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_application_support_phone_tip");
        }

        /// <summary>
        /// Gets the translation of the caption of the application support URL.
        /// </summary>
        public static string fenladex_cloud_application_support_url(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_application_support_url");
        }

        /// <summary>
        /// Gets the translation of the tip of the application support URL.
        /// </summary>
        public static string fenladex_cloud_application_support_url_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_application_support_url_tip");
        }

        /// <summary>
        /// Gets the translation of the caption of the Application Terms of Service hyperlink.
        /// </summary>        
        public static string fenladex_cloud_application_tos_url(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_application_tos_url");
        }

        /// <summary>
        /// Gets the translation of the tip of the Application Terms of Service hyperlink.
        /// </summary>        
        public static string fenladex_cloud_application_tos_url_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_application_tos_url_tip");
        }

        /// <summary>
        /// Gets the translation of the caption of the Application version.
        /// </summary>        
        public static string fenladex_cloud_application_version(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_application_version");
        }

        /// <summary>
        /// Gets the translation of the caption on the button to bring the browser to the website of the application.
        /// </summary>        
        public static string fenladex_cloud_application_website_url(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_application_website_url");
        }

        /// <summary>
        /// Gets the translation of the tip of the button to bring the browser to the website of the application.
        /// </summary>        
        public static string fenladex_cloud_application_website_url_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_application_website_url_tip");
        }

        /// <summary>
        /// Gets the translation of the caption of the Application YouTube URL.
        /// </summary>        
        public static string fenladex_cloud_application_youtube_url(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_application_youtube_url");
        }

        /// <summary>
        /// Gets the translation of the tip of the Application YouTube URL.
        /// </summary>        
        public static string fenladex_cloud_application_youtube_url_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_application_youtube_url_tip");
        }

        /// <summary>
        /// Gets the translation of the heading for the choice of the Draritix Cloud application.
        /// </summary>
        public static string fenladex_cloud_applications(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_applications");
        }

        /// <summary>
        /// Gets the translation of the caption for the yes/no question whether approval is needed.
        /// </summary>
        public static string fenladex_cloud_approval_required(GlobalState owner, ExecutionOptions executionOptions)
        {
            // This caption and its tip label a yes/no choice. The boolean itself is held
            // elsewhere; only the label text comes from this lookup.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_approval_required");
        }

        /// <summary>
        /// Gets the translation of the tip for the yes/no question whether approval is needed.
        /// </summary>
        public static string fenladex_cloud_approval_required_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_approval_required_tip");
        }

        /// <summary>
        /// Gets the translation of the caption for the approximate location where the short session is issued.
        /// </summary>
        public static string fenladex_cloud_approximate_location(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_approximate_location");
        }

        /// <summary>
        /// Gets the translation of the tip for the approximate location where the short session is issued.
        /// </summary>
        public static string fenladex_cloud_approximate_location_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_approximate_location_tip");
        }

        /// <summary>
        /// Gets the translation of the caption to ask whether the security event is unexpected.
        /// </summary>
        public static string fenladex_cloud_are_you_unaware_what_caused_the_security_event(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The full question is encoded in the key. Shortening the key means changing the
            // stored translations under the same new key as well.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_are_you_unaware_what_caused_the_security_event");
        }

        /// <summary>
        /// Gets the translation of the caption of the ARIA management e-mail address.
        /// </summary>
        public static string fenladex_cloud_aria_email_address(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_aria_email_address");
        }

        /// <summary>
        /// Gets the translation of the caption of the main phone number of ARIA.
        /// </summary>
        public static string fenladex_cloud_aria_main_phone(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_aria_main_phone");
        }

        /// <summary>
        /// Gets the translation of the caption of the main sales phone number of ARIA.
        /// </summary>
        public static string fenladex_cloud_aria_main_sales_phone(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_aria_main_sales_phone");
        }

        /// <summary>
        /// Gets the translation of the caption of the ARIA main website.
        /// </summary>
        public static string fenladex_cloud_aria_main_website(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_aria_main_website");
        }

        /// <summary>
        /// Gets the translation of the caption for the ARIA support entry point.
        /// </summary>
        public static string fenladex_cloud_aria_support_start_page(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_aria_support_start_page");
        }

        /// <summary>
        /// Gets the translation of the caption for the start page of the ARIA videos.
        /// </summary>
        public static string fenladex_cloud_aria_videos_start_page(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_aria_videos_start_page");
        }

        /// <summary>
        /// Gets the translation of the word 'as' in lower case.
        /// </summary>
        public static string fenladex_cloud_as_lc(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Per the summary, the "_lc" suffix marks the lower-case form of the word. That makes
            // it suitable for composing inside a sentence, where a capitalized caption would not
            // fit.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_as_lc");
        }

        /// <summary>
        /// Gets the translation of the caption to indicate to post a question in the public forums.
        /// </summary>
        public static string fenladex_cloud_ask_forums_question(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ask_forums_question");
        }

        /// <summary>
        /// Gets the translation of the column caption of the table with the ASP.Net Core sessions.
        /// </summary>
        public static string fenladex_cloud_asp_net_core_session_id(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_asp_net_core_session_id");
        }

        /// <summary>
        /// Gets the translation of the text indicating that an asterisk disables the IP check.
        /// </summary>
        public static string fenladex_cloud_asterisk_to_disable_ip_check_dot(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The stored text is a whole sentence, as the "_dot" suffix in the key shows. Callers
            // should not add their own full stop.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_asterisk_to_disable_ip_check_dot");
        }

        /// <summary>
        /// Gets the translation of the caption of the minimum length of characters of a new password.
        /// </summary>
        public static string fenladex_cloud_at_least_n_characters_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The minimum length is not passed in here. The caller inserts it into the returned
            // template, so the number and the text are kept separately.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_at_least_n_characters_par1");
        }

        /// <summary>
        /// Gets the translation of the caption to indicate the password rule for lower case characters.
        /// </summary>
        public static string fenladex_cloud_at_least_one_lowercase_character(GlobalState owner, ExecutionOptions executionOptions)
        {
            // This is one of the password rule captions. Each rule has its own key, so adding a
            // rule means adding a method and a key together.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_at_least_one_lowercase_character");
        }
    }
}
