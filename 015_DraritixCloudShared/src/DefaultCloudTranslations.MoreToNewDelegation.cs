using Draritix.Basics;
using Draritix.Data;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;

namespace Draritix.Cloud.Shared
{
    /// <summary>
    /// Cloud shared translation funtions.
    /// </summary>
    public partial class DefaultCloudTranslations: DefaultTranslations
    {
        /// <summary>
        /// Retrieves the translation for the key with text 'More information'.
        /// </summary>
        public static string fenladex_cloud_more_information(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Every method here passes a literal key that equals its own method name. Renaming a
            // method does not rename the key, and changing the literal breaks the lookup for every
            // language, so the two must stay in step.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_more_information");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'Most 1000 permanent/temporary references can be used.'.
        /// </summary>
        public static string fenladex_cloud_most1000par_dot(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The text states a limit of 1000 references, but this method only returns the text.
            // Changing that limit elsewhere does not update this string, so the translations must
            // be edited to match.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_most1000par_dot");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'My messages'.
        /// </summary>
        public static string fenladex_cloud_my_messages(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_my_messages");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'My organization accepts'.
        /// </summary>
        public static string fenladex_cloud_my_org_accepts_dot(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The key ends in "_dot" although the English text has no full stop. Lookup depends
            // only on the literal key, so the suffix has no effect on the returned text.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_my_org_accepts_dot");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'My organization accepts/requires'.
        /// </summary>
        public static string fenladex_cloud_my_org_accepts_required_dot(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The key is separate from the "accepts" variant above, so each language can translate
            // the two phrases independently.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_my_org_accepts_required_dot");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'My organization'.
        /// </summary>
        public static string fenladex_cloud_my_organisation(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_my_organisation");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'My profile'.
        /// </summary>
        public static string fenladex_cloud_my_profile(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_my_profile");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'MySQL'.
        /// </summary>
        public static string fenladex_cloud_my_sql(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_my_sql");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'Name'.
        /// </summary>
        public static string fenladex_cloud_name(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The "_tip" entry below is a separate key for the tooltip of this field; both need a
            // translation in every supported language.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_name");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'The name of the entity'.
        /// </summary>
        public static string fenladex_cloud_name_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_name_tip");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'NASA'.
        /// </summary>
        public static string fenladex_cloud_nasa(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_nasa");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'Natural key'.
        /// </summary>
        public static string fenladex_cloud_natural_key(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The "_par1" variant below takes a placeholder; this entry is the plain label without
            // one.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_natural_key");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'Natural key ({0})'.
        /// </summary>
        public static string fenladex_cloud_natural_key_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The translated text holds a {0} placeholder, so the caller must pass the result
            // through a format call with one argument, such as the entity or column name; shown as
            // is, the placeholder appears literally.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_natural_key_par1");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'Need confirmation you want to disable MFA?'.
        /// </summary>
        public static string fenladex_cloud_need_confirmation_you_want_to_disable_mfa(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_need_confirmation_you_want_to_disable_mfa");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'Needs repair'.
        /// </summary>
        public static string fenladex_cloud_needs_repair(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_needs_repair");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'Service jobs needing repair since'.
        /// </summary>
        public static string fenladex_cloud_needs_repair_date_start(GlobalState owner, ExecutionOptions executionOptions)
        {
            // This label pairs with the "_tip" entry below, which explains the same field.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_needs_repair_date_start");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'The starting date since which service jobs needed to be repaired'.
        /// </summary>
        public static string fenladex_cloud_needs_repair_date_start_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_needs_repair_date_start_tip");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'Indicator whether the service job is aborted because repair was needed longer then one day'.
        /// </summary>
        public static string fenladex_cloud_needs_repair_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The tooltip text names a one-day threshold, but this method only returns the text. A
            // change to that threshold elsewhere must be mirrored in every translation.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_needs_repair_tip");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'Network out (MB)'.
        /// </summary>
        public static string fenladex_cloud_network_out_mb(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The unit shown in the label is MB, so the value displayed next to it must be in
            // megabytes.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_network_out_mb");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'Network size'.
        /// </summary>
        public static string fenladex_cloud_network_size(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_network_size");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'API Network size (kB)'.
        /// </summary>
        public static string fenladex_cloud_network_size_api_kb(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The unit shown in the label is kB, and the API value shown beside it must be in that
            // unit for the label to be correct.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_network_size_api_kb");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'Network size (kB)'.
        /// </summary>
        public static string fenladex_cloud_network_size_kb(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_network_size_kb");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New'.
        /// </summary>
        public static string fenladex_cloud_new(GlobalState owner, ExecutionOptions executionOptions)
        {
            // This is the generic "New" caption; the specific "new ..." entries below are separate
            // keys and do not fall back to it.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New application'.
        /// </summary>
        public static string fenladex_cloud_new_application(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_application");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'Define a new application for the module'.
        /// </summary>
        public static string fenladex_cloud_new_application_module_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            // This is a separate key from the general application tooltip below, so the module
            // context can be worded differently in each language.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_application_module_tip");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'Define a new application'.
        /// </summary>
        public static string fenladex_cloud_new_application_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_application_tip");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New Data Container'.
        /// </summary>
        public static string fenladex_cloud_new_data_container(GlobalState owner, ExecutionOptions executionOptions)
        {
            // This is the generic caption. Each data source below has its own key with the source
            // name already in the text, and the "_par1" entry covers sources without one.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_data_container");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New Active Campaign data container'.
        /// </summary>
        public static string fenladex_cloud_new_data_container_active_campaign(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_data_container_active_campaign");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New AFAS Online data container'.
        /// </summary>
        public static string fenladex_cloud_new_data_container_afas_online(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_data_container_afas_online");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New Atlassian data container'.
        /// </summary>
        public static string fenladex_cloud_new_data_container_atlassian(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_data_container_atlassian");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New Autotask data container'.
        /// </summary>
        public static string fenladex_cloud_new_data_container_autotask(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_data_container_autotask");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New CBS NL data container'.
        /// </summary>
        public static string fenladex_cloud_new_data_container_cbs_nl(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_data_container_cbs_nl");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New Chargebee data container'.
        /// </summary>
        public static string fenladex_cloud_new_data_container_chargebee(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_data_container_chargebee");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New Discourse data container'.
        /// </summary>
        public static string fenladex_cloud_new_data_container_discourse(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_data_container_discourse");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New Dummy data container'.
        /// </summary>
        public static string fenladex_cloud_new_data_container_dummy(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_data_container_dummy");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New Exact Online data container'.
        /// </summary>
        public static string fenladex_cloud_new_data_container_exact_online(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_data_container_exact_online");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New Freshdesk data container'.
        /// </summary>
        public static string fenladex_cloud_new_data_container_freshdesk(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_data_container_freshdesk");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New IBM DB2/UDB data container'.
        /// </summary>
        public static string fenladex_cloud_new_data_container_ibm_db2_udb(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_data_container_ibm_db2_udb");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New Knack data container'.
        /// </summary>
        public static string fenladex_cloud_new_data_container_knack(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_data_container_knack");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New COR data container'.
        /// </summary>
        public static string fenladex_cloud_new_data_container_logius_cor(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The key contains "logius_cor" while the English text reads only "COR"; the lookup
            // uses the key as written.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_data_container_logius_cor");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New Loket data container'.
        /// </summary>
        public static string fenladex_cloud_new_data_container_loket(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_data_container_loket");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New Microsoft data container'.
        /// </summary>
        public static string fenladex_cloud_new_data_container_microsoft(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_data_container_microsoft");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New Microsoft Microsoft Graph data container'.
        /// </summary>
        public static string fenladex_cloud_new_data_container_microsoft_graph(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The English text repeats "Microsoft" in this entry; the returned text is whatever
            // each translation holds for the key.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_data_container_microsoft_graph");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New MySQL data container'.
        /// </summary>
        public static string fenladex_cloud_new_data_container_my_sql(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_data_container_my_sql");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New NMBRS NL data container'.
        /// </summary>
        public static string fenladex_cloud_new_data_container_nmbrs_nl(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_data_container_nmbrs_nl");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New Oracle data container'.
        /// </summary>
        public static string fenladex_cloud_new_data_container_oracle(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_data_container_oracle");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New {0} data container'.
        /// </summary>
        public static string fenladex_cloud_new_data_container_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The translated text holds a {0} placeholder for the data source name; for example,
            // formatting it with "Oracle" yields the same English text as the fixed Oracle entry.
            // The caller must supply exactly one argument.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_data_container_par1");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New PayPal data container'.
        /// </summary>
        public static string fenladex_cloud_new_data_container_paypal(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_data_container_paypal");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New PostgreSQL data container'.
        /// </summary>
        public static string fenladex_cloud_new_data_container_postgresql(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_data_container_postgresql");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New Public Data data container'.
        /// </summary>
        public static string fenladex_cloud_new_data_container_public_data(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_data_container_public_data");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New Robaws data container'.
        /// </summary>
        public static string fenladex_cloud_new_data_container_robaws(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_data_container_robaws");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New Roller data container'.
        /// </summary>
        public static string fenladex_cloud_new_data_container_roller(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_data_container_roller");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New Salesforce data container'.
        /// </summary>
        public static string fenladex_cloud_new_data_container_salesforce(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_data_container_salesforce");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New Sample data container'.
        /// </summary>
        public static string fenladex_cloud_new_data_container_sample(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_data_container_sample");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New Simplicate data container'.
        /// </summary>
        public static string fenladex_cloud_new_data_container_simplicate(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_data_container_simplicate");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New Snelstart data container'.
        /// </summary>
        public static string fenladex_cloud_new_data_container_snelstart(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_data_container_snelstart");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New SQL Server data container'.
        /// </summary>
        public static string fenladex_cloud_new_data_container_sql_server(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_data_container_sql_server");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New Teradata data container'.
        /// </summary>
        public static string fenladex_cloud_new_data_container_teradata(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_data_container_teradata");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New Tweede Kamer data container'.
        /// </summary>
        public static string fenladex_cloud_new_data_container_tweede_kamer_nl(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_data_container_tweede_kamer_nl");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New Twinfield data container'.
        /// </summary>
        public static string fenladex_cloud_new_data_container_twinfield(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_data_container_twinfield");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New Visma E-accounting data container'.
        /// </summary>
        public static string fenladex_cloud_new_data_container_visma_eaccounting(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_data_container_visma_eaccounting");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New Visma Severa data container'.
        /// </summary>
        public static string fenladex_cloud_new_data_container_visma_severa(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_data_container_visma_severa");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New YouTrack data container'.
        /// </summary>
        public static string fenladex_cloud_new_data_container_youtrack(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_data_container_youtrack");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New YUKI data container'.
        /// </summary>
        public static string fenladex_cloud_new_data_container_yuki(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_data_container_yuki");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New Zoom data container'.
        /// </summary>
        public static string fenladex_cloud_new_data_container_zoom(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_data_container_zoom");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New database'.
        /// </summary>
        public static string fenladex_cloud_new_database(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The database captions mirror the data container captions above, one key per source.
            // Adding a source means adding a key in both groups and in every language.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_database");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New Active Campaign database'.
        /// </summary>
        public static string fenladex_cloud_new_database_active_campaign(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_database_active_campaign");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New AFAS Online database'.
        /// </summary>
        public static string fenladex_cloud_new_database_afas_online(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_database_afas_online");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New Atlassian database'.
        /// </summary>
        public static string fenladex_cloud_new_database_atlassian(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_database_atlassian");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New Autotask database'.
        /// </summary>
        public static string fenladex_cloud_new_database_autotask(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_database_autotask");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New CBS NL database'.
        /// </summary>
        public static string fenladex_cloud_new_database_cbs_nl(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_database_cbs_nl");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New Chargebee database'.
        /// </summary>
        public static string fenladex_cloud_new_database_chargebee(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_database_chargebee");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New Discourse database'.
        /// </summary>
        public static string fenladex_cloud_new_database_discourse(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_database_discourse");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New Dummy database'.
        /// </summary>
        public static string fenladex_cloud_new_database_dummy(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_database_dummy");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New Exact Online database'.
        /// </summary>
        public static string fenladex_cloud_new_database_exact_online(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_database_exact_online");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New Freshdesk database'.
        /// </summary>
        public static string fenladex_cloud_new_database_freshdesk(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_database_freshdesk");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New IBM DB2/UDB database'.
        /// </summary>
        public static string fenladex_cloud_new_database_ibm_db2_udb(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_database_ibm_db2_udb");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New Knack database'.
        /// </summary>
        public static string fenladex_cloud_new_database_knack(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_database_knack");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New COR database'.
        /// </summary>
        public static string fenladex_cloud_new_database_logius_cor(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The key contains "logius_cor" while the English text reads only "COR"; the lookup
            // uses the key as written.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_database_logius_cor");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New Loket database'.
        /// </summary>
        public static string fenladex_cloud_new_database_loket(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_database_loket");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New Microsoft database'.
        /// </summary>
        public static string fenladex_cloud_new_database_microsoft(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_database_microsoft");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New Microsoft Microsoft Graph database'.
        /// </summary>
        public static string fenladex_cloud_new_database_microsoft_graph(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_database_microsoft_graph");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New MySQL database'.
        /// </summary>
        public static string fenladex_cloud_new_database_my_sql(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_database_my_sql");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New NMBRS NL database'.
        /// </summary>
        public static string fenladex_cloud_new_database_nmbrs_nl(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_database_nmbrs_nl");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New Oracle database'.
        /// </summary>
        public static string fenladex_cloud_new_database_oracle(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_database_oracle");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New {0} database'.
        /// </summary>
        public static string fenladex_cloud_new_database_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The translated text holds a {0} placeholder for the data source name and must be
            // formatted with one argument by the caller. The per-source entries below are separate
            // keys, so each language can word them differently from this generic pattern.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_database_par1");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New PayPal database'.
        /// </summary>
        public static string fenladex_cloud_new_database_paypal(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_database_paypal");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New PostgreSQL database'.
        /// </summary>
        public static string fenladex_cloud_new_database_postgresql(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_database_postgresql");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New Public Data database'.
        /// </summary>
        public static string fenladex_cloud_new_database_public_data(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_database_public_data");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New Robaws database'.
        /// </summary>
        public static string fenladex_cloud_new_database_robaws(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_database_robaws");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New Roller database'.
        /// </summary>
        public static string fenladex_cloud_new_database_roller(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_database_roller");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New Salesforce database'.
        /// </summary>
        public static string fenladex_cloud_new_database_salesforce(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_database_salesforce");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New Sample database'.
        /// </summary>
        public static string fenladex_cloud_new_database_sample(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_database_sample");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New Simplicate database'.
        /// </summary>
        public static string fenladex_cloud_new_database_simplicate(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_database_simplicate");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New Snelstart database'.
        /// </summary>
        public static string fenladex_cloud_new_database_snelstart(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_database_snelstart");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New SQL Server database'.
        /// </summary>
        public static string fenladex_cloud_new_database_sql_server(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_database_sql_server");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New Teradata database'.
        /// </summary>
        public static string fenladex_cloud_new_database_teradata(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_database_teradata");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'Define a new database'.
        /// </summary>
        public static string fenladex_cloud_new_database_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            // This tooltip key sits between the per-source keys because the entries are sorted by
            // key name; reordering them has no effect on lookup.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_database_tip");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New Tweede Kamer database'.
        /// </summary>
        public static string fenladex_cloud_new_database_tweede_kamer_nl(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_database_tweede_kamer_nl");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New Twinfield database'.
        /// </summary>
        public static string fenladex_cloud_new_database_twinfield(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_database_twinfield");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New Visma E-accounting database'.
        /// </summary>
        public static string fenladex_cloud_new_database_visma_eaccounting(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_database_visma_eaccounting");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New Visma Severa database'.
        /// </summary>
        public static string fenladex_cloud_new_database_visma_severa(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_database_visma_severa");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New YouTrack database'.
        /// </summary>
        public static string fenladex_cloud_new_database_youtrack(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_database_youtrack");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New YUKI database'.
        /// </summary>
        public static string fenladex_cloud_new_database_yuki(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_database_yuki");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New Zoom database'.
        /// </summary>
        public static string fenladex_cloud_new_database_zoom(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_database_zoom");
        }
        
        /// <summary>
        /// Retrieves the translation for the key with text 'New delegation'.
        /// </summary>
        public static string fenladex_cloud_new_delegation(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_new_delegation");
        }
    }
}
