using System;
using Draritix.Basics;
using Draritix.Data.Providers.OData;
using Draritix.Data.Providers.SilverEssence.Users;

namespace Draritix.Data.Providers.SilverEssence
{
    /// <summary>
    /// Provider for SilverEssence metadata.
    /// </summary>
    public class SilverEssenceProvider
       : JsonProviderFromHttpWithOAuthBase
    {
        /// <summary>
        /// This connector speaks JSON over HTTP behind an OAuth login. It has a static data model
        /// and no partitions. The same name text is repeated as separate literals in Name,
        /// DisplayName and MainCatalog, so changing one does not change the others.
        /// </summary>
        const string ProviderName = "SilverEssence";
        /// <summary>
        /// ShortName returns this value.
        /// </summary>
        private const string ShortNameString = "silver";

        /// <summary>
        /// This is a static value, so every instance reports the same DefaultConnectionId.
        /// </summary>
        private static readonly Guid DefaultConnectionGuid = new Guid("69EFC067-C852-4B3C-A284-C1FE8D7E3F6F");

        /// <summary>
        /// Date the code is created.
        /// </summary>
        private static readonly DateTime DRIVER_CREATED_ON = new DateTime(2017, 12, 27);

        /// <summary>
        /// Date of the last full code review.
        /// </summary>
        private static readonly DateTime DRIVER_LAST_FULL_REVIEW_ON = new DateTime(2017, 12, 27);

        private Draritix.Data.Providers.SilverEssence.Users.User CurrentUser { get; set; }

        /// <summary>
        /// Initialiseert een nieuwe instantie.
        /// </summary>
        /// <param name="owner">Eigenaar van de connection.</param>
        /// <param name="executionOptions">Optioneel uit te voeren acties.</param>
        /// <param name="sqlExecutionStep">Ingevulde datasource met opties.</param>
        public SilverEssenceProvider(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep)
            : base(owner, executionOptions, sqlExecutionStep)
        {
        }

        /// <summary>
        /// Registreert de metadata van de datacontainer.
        /// </summary>
        /// <param name="owner">Eigenaar van de connection.</param>
        /// <param name="executionOptions">Optioneel uit te voeren acties.</param>
        /// <param name="sqlExecutionStep">Ingevulde datasource met opties.</param>
        /// <param name="connection">User connection.</param>
        /// <param name="dataContainerMetadata">Datacontainermetadata van de reeds bestaande objecten.</param>
        protected override void RegisterDataContainerMetadata(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IConnection connection,
            DataContainerMetadata dataContainerMetadata
            )
        {
            // The base registration runs first, before anything this provider adds.
            base.RegisterDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection, dataContainerMetadata);

            var mainCatalog = MainCatalog;

            var catalogs = new DatabaseCatalogs();
        }

        /// <summary>
        /// Groep identificatie waartoe dit object type termen hoort.
        /// </summary>
        public override Guid DiscoveryGroupId => SerializableDatabaseGroup.GroupBusinessAppsDefaultId;

        /// <summary>
        /// Groep naam waartoe dit object type termen hoort.
        /// </summary>
        public override string DiscoveryGroupName => "{res:fenladex_business_apps}";

        /// <summary>
        /// Volgorde van sorteren bij ontdekking.
        /// </summary>
        public override int DiscoveryGroupSortingOrder => 3000;

        /// <summary>
        /// Resourcenaam van icoon voor groep van van-databases.
        /// </summary>
        public override string DiscoveryGroupIconResourceName16 => "business_apps_16.png";

        /// <summary>
        /// Resourcenaam van icoon voor groep van van-databases.
        /// </summary>
        public override string DiscoveryGroupIconResourceName32 => "business_apps_32.png";

        /// <summary>
        /// Sorteervolgorde van de databases in de discovery sectie.
        /// </summary>
        public override int DiscoveryDatabaseSortingOrder => 10;

        /// <summary>
        /// De hoofd catalogus waarbinnen alle random generated objects geacht worden te liggen.
        /// </summary>
        protected override string MainCatalog => "SilverEssence";

        /// <summary>
        /// Stelt de URLs in.
        /// </summary>
        public override void CheckUrls(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            // This trace is written before the URL is set, so it still appears if setting the URL
            // throws.
            DraritixTrace.WriteLine(owner, executionOptions, "Configure URLs of Silver Essence provider.", "itgenser014");
            // This must run before base.CheckUrls so the base check sees the API base URL already
            // set.
            SetApiBaseUrl(owner, executionOptions, "https://graph.silver-essence.com/v2.5");

            // The base checks run last, on the URLs set above.
            base.CheckUrls(owner, executionOptions, sqlExecutionStep);
        }

        /// <summary>
        /// Geeft de OAuth login endpoint op basis van connection string attributen.
        /// </summary>
        /// <param name="owner">Eigenaar van de connection.</param>
        /// <param name="executionOptions">Optioneel uit te voeren acties.</param>
        /// <param name="sqlExecutionStep">Ingevulde datasource met opties.</param>
        /// <param name="apiUrl">URL naar de API.</param>
        /// <param name="connectionAttributes">De attributen van de connection string.</param>
        /// <returns>De token URL.</returns>
        public override OAuthAuthEndpoint GetOAuthAuthenticationEndpoint(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            String apiUrl,
            ConnectionStringAttributes connectionAttributes
            )
        {
            // Only null is rejected; an empty string passes. The URLs below do not depend on
            // apiUrl.
            if (apiUrl == null)
            {
                // The code itgenser001 marks this failure; the URL trace above uses itgenser014.
                throw new DraritixSystemException(
                    owner, executionOptions,
                    "itgenser001",
                    "The API URL has not been provided."
                );
            }

            // The endpoint is built from constants; connectionAttributes is not read.
            var result = new OAuthAuthEndpoint()
            {
                ClientId = "YOUR_CLIENT_ID",
                ClientSecret = "YOUR_CLIENT_SECRET",
                RedirectUrl = "https://oauth-redirect.example"
            };

            // With the implicit grant, the access token comes back on the redirect from the
            // authentication URL, not from a code exchange.
            result.SetResponseType(owner, executionOptions, OAuthTokenResponseType.ImplicitGrantFlow);

            // TokenUrl is a plain property. The response type and the authentication URL go
            // through setters that take owner and executionOptions.
            result.TokenUrl = "https://graph.silver-essence.com/oauth/access_token";

            // The login dialog sits on a different host from TokenUrl and the API base URL.
            result.SetAuthenticationUrl(owner, executionOptions, "https://www.silver-essence.com/dialog/oauth");
            return result;
        }

        /// <summary>
        /// Naam van de provider.
        /// </summary>
        public override string Name => "SilverEssence";

        /// <summary>
        /// Weergavenaam van de provider.
        /// </summary>
        public override string DisplayName => "SilverEssence";

        /// <summary>
        /// Korte naam van de provider welke wordt gebruikt ter onderscheiding in documentatie brede zin.
        /// </summary>
        public override string ShortName => ShortNameString;

        /// <summary>
        /// Korte afkorting van de provider welke wordt gebruikt als methode namespace en default database naam.
        /// </summary>
        public override string Abbreviation => "see";

        /// <summary>
        /// Beschrijving van de provider.
        /// </summary>
        public override string Description => "{res:fenladex_silver_provider_description_text}";

        /// <summary>
        /// Technische documentatie van de provider.
        /// </summary>
        public override string Documentation => null;

        /// <summary>
        /// URL van platform technische documentatie.
        /// </summary>
        public override string PlatformTechnicalDocumentationURL => null;

        /// <summary>
        /// Email adres voor platform technische ondersteuning.
        /// </summary>
        public override String PlatformTechnicalSupportEmailAddress => null;

        /// <summary>
        /// URL voor platform technische ondersteuning.
        /// </summary>
        public override String PlatformTechnicalSupportUrl => null;

        /// <summary>
        /// Telefoonnummer voor platform technische ondersteuning.
        /// </summary>
        public override String PlatformTechnicalSupportPhoneNumber => null;

        /// <summary>
        /// Discord community voor platform technische ondersteuning.
        /// </summary>
        public override String PlatformTechnicalSupportDiscordCommunity => null;

        /// <summary>
        /// URL van platform functionele documentatie.
        /// </summary>
        public override string PlatformFunctionalDocumentationURL => null;

        /// <summary>
        /// Email adres voor platform functionele ondersteuning.
        /// </summary>
        public override String PlatformFunctionalSupportEmailAddress => null;

        /// <summary>
        /// URL voor platform functionele ondersteuning.
        /// </summary>
        public override String PlatformFunctionalSupportUrl => null;

        /// <summary>
        /// Telefoonnummer voor platform functionele ondersteuning.
        /// </summary>
        public override String PlatformFunctionalSupportPhoneNumber => null;

        /// <summary>
        /// Discord community voor platform functionele ondersteuning.
        /// </summary>
        public override String PlatformFunctionalSupportDiscordCommunity => null;

        /// <summary>
        /// Marktplaats URL van deze provider.
        /// </summary>
        public override String PlatformMarketplaceUrl => null;

        /// <summary>
        /// Logincode voor een native connection string.
        /// </summary>
        public override string DefaultUserLogonCode => null;

        /// <summary>
        /// Wachtwoord voor een native connection string.
        /// </summary>
        public override string DefaultPassword => null;

        /// <summary>
        /// Bewerkbaarheid van de logincode in de dialoog.
        /// </summary>
        public override Editability UserLogonCodeMode => default(Editability);

        /// <summary>
        /// Bewerkbaarheid van het wachtwoord in de dialoog.
        /// </summary>
        public override Editability PasswordMode => default(Editability);

        /// <summary>
        /// Identificatie van de connectie in het IT Generation platform.
        /// </summary>
        public override Guid DefaultConnectionId => DefaultConnectionGuid;

        /// <summary>
        /// Naam van het veld voor de gebruikerslogincode parameter.
        /// </summary>
        public override String UserLogOnCodeLabel => null;

        /// <summary>
        /// Naam van het veld voor het wachtwoord parameter.
        /// </summary>
        public override String PasswordLabel => null;

        /// <summary>
        /// Hint voor het wachtwoord.
        /// </summary>
        public override string PasswordHint => null;

        /// <summary>
        /// Resourcenaam van icoon voor database discovery.
        /// </summary>
        public override string IconResourceName16
        {
            get
            {
                // No icon resource is named here, unlike the group icons, which name business_apps
                // resources.
                return null;
            }
        }

        /// <summary>
        /// Resourcenaam van icoon voor database discovery.
        /// </summary>
        public override string IconResourceName32
        {
            get
            {
                // This is null, the same as the 16-pixel icon.
                return null;
            }
        }

        /// <summary>
        /// Help testtxt for user code.
        /// </summary>
        public override string UserLogonCodeHint => null;

        /// <summary>
        /// Leveranciers documentatie URL.
        /// </summary>
        public override string DocumentationURL => null;

        /// <summary>
        /// Leveranciers domein URL voor download.
        /// </summary>
        public override string DownloadImplementationURL => null;

        /// <summary>
        /// Geeft aan of bij het uitvoeren dit is gelicenced gebruik voor productieomgevingen.
        /// </summary>
        public override Boolean IsProductionUseAllowed => false;

        /// <summary>
        /// Geeft aan of dit een publieke gegevensbron betreft
        /// </summary>
        public override Boolean IsPublicDataSource => false;

        /// <summary>
        /// Geeft aan of het community editie betreft.
        /// </summary>
        public override Boolean IsCommunityEdition => false;

        /// <summary>
        /// Indicator of querying this provider has influence on the maximum join count.
        /// </summary>
        public override Boolean IsInfluencerMaximumNumberOfJoins => true;

        /// <summary>
        /// Geeft aan of bij het uitvoeren dit is gelicenced gebruik voor de entiteiten betreft.
        /// </summary>
        /// <param name="owner">Eigenaar van de connection.</param>
        /// <param name="executionOptions">Optioneel uit te voeren acties.</param>
        /// <param name="objectDefinition">Object definition.</param>
        /// <param name="queryObject">Query object ofwel parse node for query, null if unknown.</param>
        public override Boolean IsObjectUseLicensed(
            GlobalState owner,
            ExecutionOptions executionOptions,
            ObjectDefinition objectDefinition,
            QueryObject queryObject)
        {
            // This is always true, whatever the object definition. queryObject may be null and is
            // not read.
            return true;
        }

        /// <summary>
        /// Deze provider ondersteund geen partities.
        /// </summary>
        public override Boolean SupportsPartitions => false;

        /// <summary> 
        /// Deze provider ondersteund geen partities.
        /// </summary>
        public override Boolean SupportsNoSelectedPartitions => false;

        /// <summary>
        /// Deze provider ondersteund geen partities.
        /// </summary>
        public override Boolean SupportsMultipleSelectedPartitions => false;

        /// <summary>
        /// Geeft aan dat dit een statische datamodel betreft.
        /// </summary>
        public override bool IsDataModelStatic => true;

        /// <summary>
        /// Werkelijk ophalen van partities vanuit webservice zonder media cache validatie.
        /// </summary>
        /// <param name="owner">Eigenaar van de connection.</param>
        /// <param name="executionOptions">Optioneel uit te voeren acties.</param>
        /// <param name="sqlExecutionStep">Ingevulde datasource met opties.</param>
        /// <param name="failWhenPartitionListNotAvailable">Fail for situations where list is not available.</param>
        /// <returns>List with partitions if supported.</returns>
        public override (ActionResultStatus, PartitionInfo) GetPartitionsUncached(
                                 GlobalState owner,
                                 ExecutionOptions executionOptions,
                                 SqlExecutionStep sqlExecutionStep,
                                 bool failWhenPartitionListNotAvailable)
        {
            // This always reports Complete, even when failWhenPartitionListNotAvailable is true,
            // which matches SupportsPartitions being false. Null is passed for the last two
            // arguments.
            return (ActionResultStatus.Successful, new PartitionInfo(owner, executionOptions, this.Manager, this, null, null));
        }

        /// <summary>
        /// Working edm version of the provider.
        /// </summary>
        public override int? SupportedEdmVersion => null;
    }
}
