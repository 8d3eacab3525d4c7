using Draritix.Basics;
using Draritix.Data.Core.Providers.Os;
using Draritix.Data.Providers.AccountView;
using Draritix.Data.Providers.DataCache;
using Draritix.Data.Providers.Dummy;
using Draritix.Data.Providers.IbmDb2;
using Draritix.Data.Providers.Inspectlet;
using Draritix.Data.Providers.Kdbx;
using Draritix.Data.Providers.KoopNl;
using Draritix.Data.Providers.LinkedIn;
using Draritix.Data.Providers.DraritixStatuspage;
using Draritix.Data.Providers.Localazy;
using Draritix.Data.Providers.Smartsheet;
using Draritix.Data.Providers.Mkg;
using Draritix.Data.Providers.Mollie;
using Draritix.Data.Providers.MySql;
using Draritix.Data.Providers.Nasa;
using Draritix.Data.Providers.NmbrsRest;
using Draritix.Data.Providers.Odbc;
using Draritix.Data.Providers.OpenArch;
#if !NETFRAMEWORK
using Draritix.Data.Providers.Oracle;
#endif
using Draritix.Data.Providers.PostgreSql;
using Draritix.Data.Providers.Postman;
using Draritix.Data.Providers.Script;
using Draritix.Data.Providers.Swagger.BigData;
using Draritix.Data.Providers.SqlServer;
using Draritix.Data.Providers.Swift;
using Draritix.Data.Providers.UniversalSqlMsTds;
using Draritix.Data.Providers.UniversalSqlPostgreSql;
using Draritix.Data.Providers.XmlAuditFile;
using System;
using System.Collections.Generic;

namespace Draritix.Data.Core.Providers;

/// <summary>
/// Handles provider-specific information.
/// </summary>
public static class Providers
{
    /// <summary>
    /// The provider classes of the program by the name that data containers give them (the names of KnownProviders);
    /// each is registered unless the caller loads a provider of that name itself.
    /// </summary>
    private static readonly Dictionary<string, Type> ProviderTypes = new Dictionary<string, Type>
    {
        ["AccountView"] = typeof(AccountViewProvider),
        ["BigDataJson"] = typeof(SwaggerBigDataFileProvider),
        ["Dummy"] = typeof(DummyProvider),
        ["IbmDb2Udb"] = typeof(IbmDb2Provider),
        ["InMemoryStorage"] = typeof(InMemoryStorageProvider),
        ["Inspectlet"] = typeof(InspectletProvider),
        ["KeePass"] = typeof(KeePassProvider),
        ["LinkedIn"] = typeof(LinkedInProvider),
        ["Mkg"] = typeof(MkgProvider),
        ["MySql"] = typeof(MySqlProvider),
        ["Nasa"] = typeof(NasaProvider),
        ["NmbrsRest"] = typeof(NmbrsRestProvider),
        ["Odbc"] = typeof(OdbcProvider),
        ["OpenArch"] = typeof(OpenArchProvider),
        ["PostgreSql"] = typeof(PostgreSqlProvider),
        ["Postman"] = typeof(PostmanProvider),
        ["Script"] = typeof(DraritixScriptProvider),
        ["SqlServer"] = typeof(SqlServerProvider),
        ["SwiftMt940Rabo"] = typeof(SwiftMt940RaboProvider),
        ["UniversalSqlMsTds"] = typeof(UniversalSqlMsTdsProvider),
        ["UniversalSqlMySql"] = typeof(UniversalSqlMySqlProvider),
        ["UniversalSqlPostgreSql"] = typeof(UniversalSqlPostgreSqlProvider),
        ["Xaa31"] = typeof(Xaa31Provider),
        ["DataCache"] = typeof(DataCacheProvider),
        // 021's SaaS families: the OData V4 services
        ["Matomo"] = typeof(Draritix.Data.Providers.Matomo.MatomoProvider),
        ["MicrosoftCloudOneNote"] = typeof(Draritix.Data.Providers.MicrosoftOneNote.MicrosoftOneNoteProvider),
        ["SilverEssence"] = typeof(Draritix.Data.Providers.SilverEssence.SilverEssenceProvider),
        // 021's SaaS families
        ["Autotask"] = typeof(Draritix.Data.Providers.AutoTask.AutoTaskProvider),
        ["GitLab"] = typeof(Draritix.Data.Providers.GitLab.GitLabProvider),
        ["Simplicate"] = typeof(Draritix.Data.Providers.Simplicate.SimplicateProvider),
        ["VismaNet"] = typeof(Draritix.Data.Providers.VismaNet.VismaNetProvider),
        ["LeadDesk"] = typeof(Draritix.Data.Providers.LeadDesk.LeadDeskProvider),
        ["KoopNlBwb"] = typeof(KoopNlBwbProvider),
        ["KoopNlCvdr"] = typeof(KoopNlCvdrProvider),
        ["KoopNlEuropeseRichtlijnen"] = typeof(KoopNlEuropeseRichtlijnenProvider),
        ["KoopNlOfficielePublicaties"] = typeof(KoopNlOfficielePublicatiesProvider),
        ["KoopNlPlooi"] = typeof(KoopNlPlooiProvider),
        ["KoopNlPucOpenData"] = typeof(KoopNlPucOpenDataProvider),
        ["KoopNlSamenwerkendeCatalogi"] = typeof(KoopNlSamenwerkendeCatalogiProvider),
        ["KoopNlSgDigitaal"] = typeof(KoopNlSgDigitaalProvider),
        ["KoopNlStaatsalmanak"] = typeof(KoopNlStaatsalmanakProvider),
        ["KoopNlTuchtrecht"] = typeof(KoopNlTuchtrechtProvider),
        ["KoopNlVerdragenbank"] = typeof(KoopNlVerdragenbankProvider),
        ["KoopNlWetgevingskader"] = typeof(KoopNlWetgevingskaderProvider),
        ["Mollie"] = typeof(MollieProvider),
        ["TweedeKamerV2"] = typeof(Draritix.Data.Providers.TweedeKamerV2.TweedeKamerV2Provider),
        ["Discourse"] = typeof(Draritix.Data.Providers.Discourse.DiscourseProvider),
        ["VismaEAccounting"] = typeof(Draritix.Data.Providers.VismaEAccounting.VismaEAccountingProvider),
        ["Localazy"] = typeof(LocalazyProvider),
        // Nextcloud, ActiveCampaign
        ["Nextcloud"] = typeof(Draritix.Data.Providers.Nextcloud.NextcloudProvider),
        ["ActiveCampaign"] = typeof(Draritix.Data.Providers.ActiveCampaign.ActiveCampaignProvider),
        ["DraritixStatuspage"] = typeof(DraritixStatuspageProvider),
        ["Smartsheet"] = typeof(SmartsheetProvider),
        // OpenExchangeRates and Edifact (no file registers the tables of either)
        ["OpenExchangeRates"] = typeof(Draritix.Data.Providers.OpenExchangeRates.OpenExchangeRatesProvider),
        ["Edifact"] = typeof(Draritix.Data.Providers.Edifact.EdifactProvider),
        // Rdw, CbsNl, BridgeOnline, Chargebee, Brevo (as Sendinblue), Crisp, Knack, Atlassian
        ["RdwNl"] = typeof(Draritix.Data.Providers.Rdw.RdwNlProvider),
        ["CbsNl"] = typeof(Draritix.Data.Providers.CbsNl.CbsNlProvider),
        ["DraritixBridgeOnline"] = typeof(Draritix.Data.Providers.BridgeOnline.BridgeOnlineProvider),
        ["Chargebee"] = typeof(Draritix.Data.Providers.Chargebee.ChargebeeProvider),
        ["Sendinblue"] = typeof(Draritix.Data.Providers.Brevo.BrevoProvider),
        ["Crisp"] = typeof(Draritix.Data.Providers.Crisp.CrispProvider),
        ["Knack"] = typeof(Draritix.Data.Providers.Knack.KnackProvider),
        ["JIRA"] = typeof(Draritix.Data.Providers.Atlassian.JiraProvider),
        // 021's SaaS families Facebook, Freshdesk, Freshservice, Calendly, StackExchange, Roller, Dropbox
        ["Calendly"] = typeof(Draritix.Data.Providers.Calendly.CalendlyProvider),
        ["Dropbox"] = typeof(Draritix.Data.Providers.Dropbox.DropboxProvider),
        ["Facebook"] = typeof(Draritix.Data.Providers.Facebook.FacebookProvider),
        ["Freshdesk"] = typeof(Draritix.Data.Providers.Freshdesk.FreshdeskProvider),
        ["Freshservice"] = typeof(Draritix.Data.Providers.Freshservice.FreshserviceProvider),
        ["Roller"] = typeof(Draritix.Data.Providers.Roller.RollerProvider),
        ["StackExchange"] = typeof(Draritix.Data.Providers.StackExchange.StackExchangeProvider),
        // Webflow, Pipedrive, Moneybird, IonBiz, TeamleaderFocus (Teamleader), TeamleaderOrbitRegular (Orbit)
        ["Webflow"] = typeof(Draritix.Data.Providers.Webflow.WebflowProvider),
        ["PipeDrive"] = typeof(Draritix.Data.Providers.Pipedrive.PipedriveProvider),
        ["Moneybird"] = typeof(Draritix.Data.Providers.Moneybird.MoneybirdProvider),
        ["IonBiz"] = typeof(Draritix.Data.Providers.IonBiz.IonBizProvider),
        ["Teamleader"] = typeof(Draritix.Data.Providers.TeamleaderFocus.TeamleaderFocusProvider),
        ["Orbit"] = typeof(Draritix.Data.Providers.TeamleaderOrbitRegular.TeamleaderOrbitRegularProvider),
        // 021's SOAP families
        ["Yuki"] = typeof(Draritix.Data.Providers.Yuki.YukiProvider),
        ["LoketNl"] = typeof(Draritix.Data.Providers.LoketNlSoap.LoketNlSoapProvider),
        ["Easyflex"] = typeof(Draritix.Data.Providers.Easyflex.EasyflexProvider),
        ["NmbrsNl"] = typeof(Draritix.Data.Providers.Nmbrs.NmbrsNlProvider),
        ["Waypoint"] = typeof(Draritix.Data.Providers.Waypoint.WaypointProvider),
        // Twinfield on SoapWithOAuthProvider
        ["Twinfield"] = typeof(Draritix.Data.Providers.Twinfield.TwinfieldProvider),
        // 021's SaaS families on the JSON base
        ["OpenBesluitvorming"] = typeof(Draritix.Data.Providers.OpenBesluitvorming.OpenBesluitvormingProvider),
        ["SnelStart"] = typeof(Draritix.Data.Providers.Snelstart.SnelstartProvider),
        ["Stripo"] = typeof(Draritix.Data.Providers.Stripo.StripoProvider),
        ["DeepL"] = typeof(Draritix.Data.Providers.DeepL.DeepLProvider),
        ["GrippCrm"] = typeof(Draritix.Data.Providers.GrippCrm.GrippCrmProvider),
        ["AfasOnline"] = typeof(Draritix.Data.Providers.AfasOnline.AfasOnlineProvider),
        ["Odoo"] = typeof(Draritix.Data.Providers.Odoo.OdooProvider),
        ["Notubiz"] = typeof(Draritix.Data.Providers.Notubiz.NotubizProvider),
        // Exact Online: the combined provider and its REST, XML and Premium providers under their own names
        ["ExactOnlineAll"] = typeof(Draritix.Data.Providers.ExactOnline.ExactOnlineProvider),
        ["ExactOnlineRest"] = typeof(Draritix.Data.Providers.ExactOnline.ExactOnlineRestProvider),
        ["ExactOnline"] = typeof(Draritix.Data.Providers.ExactOnline.ExactOnlineXmlProvider),
        ["ExactOnlinePremium"] = typeof(Draritix.Data.Providers.ExactOnline.ExactOnlinePremiumProvider),
    };

    /// <summary>
    /// Register all providers that can be loaded but are not (yet) loaded.
    /// </summary>
    /// <param name="owner">Global owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">Execution step to which the trace needs to be sent.</param>
    /// <param name="manager">Provider manager that keeps track of all providers.</param>
    /// <param name="isSharedEnvironment">Do we need to register shared-environment providers?</param>
    /// <param name="providersToLoad">Dictionary with connection name as key and type as value to load.</param>
    public static void Register(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager,
        bool isSharedEnvironment,
        Dictionary<string, Type> providersToLoad)
    {
        // In a shared environment OS access is refused unless the user is a cloud administrator;
        // the refusal is thrown before any provider is registered.
        if (isSharedEnvironment && LicenseUtility.AllowAccessToOsProperties(owner, executionOptions))
        {
            if (!LicenseUtility.IsCloudSystemAdministrator(owner, executionOptions))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenpvr001", "OS-properties can not be available in a shared environment.");
            }

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "User has access to OS-properties, but is a known Cloud administrator.",
                "itgenpvr002",
                LoggingLevel.Info);
        }

        // A null dictionary is replaced by a new one; otherwise the caller's dictionary is
        // modified by the additions below.
        var actualProvidersToLoad = providersToLoad ?? new Dictionary<string, Type>();

#if !NETFRAMEWORK
        // The Oracle provider is always added, under the key OracleManaged.
        actualProvidersToLoad.AddSafe(owner, executionOptions, "OracleManaged", typeof(OracleCoreProvider));
#endif

        foreach (KeyValuePair<string, Type> providerType in ProviderTypes)
        {
            actualProvidersToLoad.AddOrKeep(owner, executionOptions, providerType.Key, providerType.Value);
        }

        // The OS provider is registered only outside shared environments, so even an allowed cloud
        // administrator does not get it in a shared one.
        if (!isSharedEnvironment && LicenseUtility.AllowAccessToOsProperties(owner, executionOptions))
        {
            actualProvidersToLoad.AddSafe(owner, executionOptions, "Os", typeof(OsProvider));
        }

        var providerRegistrations = manager.GetProviderRegistrations(owner, executionOptions, actualProvidersToLoad);

        manager.RegisterProviders(owner, executionOptions, sqlExecutionStep, providerRegistrations);
    }
}
