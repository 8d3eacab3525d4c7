/*
 * Holds the fixed names, request paths and per-instance settings for a provider that reads
 * Matomo's HTTP API as JSON, plus two helpers that move the API token into a form-encoded POST
 * body. Most of the file is string constants: report and module names used as table names,
 * snake_case parameter keys, and method names with their matching API paths. The instance state
 * declared here is the site URL, token, custom header map and predefined packages, none of which
 * is assigned in this file. ApplyTokenAuthPost relies on GetTokenAuthBody, which throws when
 * Password is null, so the token has to be set before a definition is switched to POST.
 */
using System;
using System.Collections.Generic;

using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Matomo
{
    public partial class MatomoProvider : JsonProviderFromHttpBase
    {
        #region Catalogs

        /// <summary>
        /// Holds the same text as MatomoApiName, so the provider name and the main catalog read
        /// alike.
        /// </summary>
        private const string ProviderName = "Matomo";


        #endregion Catalogs
        #region Tables

        /// <summary>
        /// Table names are grouped by blank lines, and a group's first entry is often a broader
        /// name followed by narrower ones. Some values repeat across constants, so code that looks
        /// tables up by string cannot tell those constants apart.
        /// </summary>
        private const string VisitsSummaryTable = "VisitsSummary";
        private const string VisitsSummariesTable = "VisitsSummaries";
        /// <summary>
        /// A group name such as "Actions" sits next to its report names; keep new reports inside
        /// the group they belong to.
        /// </summary>
        private const string ActionsReport = "Actions";
        private const string PageUrlsReport = "PageUrls";
        private const string PageTitlesReport = "PageTitles";
        private const string DownloadsReport = "Downloads";
        private const string OutlinksReport = "Outlinks";
        private const string SiteSearchKeywordsReport = "SiteSearchKeywords";

        /// <summary>
        /// Each constant maps one C# identifier to the exact text used in requests and lookups. A
        /// change to a value changes that text, not just the identifier.
        /// </summary>
        private const string ReferrersReport = "Referrers";
        private const string ReferrerTypeReport = "ReferrerType";
        private const string SearchEnginesReport = "SearchEngines";
        private const string KeywordsReport = "Keywords";
        private const string WebsitesReport = "Websites";
        private const string CampaignsReport = "Campaigns";
        private const string EventsReport = "Events";
        private const string EventsByCategoryReport = "EventsByCategory";
        private const string EventsByActionReport = "EventsByAction";
        private const string EventsByNameReport = "EventsByName";
        private const string UserCountryReport = "UserCountry";
        private const string CountryReport = "Country";
        private const string ContinentReport = "Continent";
        private const string RegionReport = "Region";
        private const string CityReport = "City";
        private const string UserLanguageReport = "UserLanguage";
        private const string LanguageReport = "Language";

        private const string DevicesDetectionReport = "DevicesDetection";
        /// <summary>
        /// The value is the bare word "Type", not a prefixed form, so it only makes sense next to
        /// the DevicesDetection name above it.
        /// </summary>
        private const string DeviceTypeReport = "Type";
        private const string BrandReport = "Brand";
        private const string ModelReport = "Model";
        private const string OsFamiliesReport = "OsFamilies";
        private const string BrowsersReport = "Browsers";
        private const string ResolutionReport = "Resolution";
        /// <summary>
        /// Same string as ResolutionReport, so both constants name one table.
        /// </summary>
        private const string ResolutionSummaryReport = "Resolution";
        private const string VisitFrequencyReport = "VisitFrequency";
        private const string VisitFrequenciesReport = "VisitFrequencies";
        private const string VisitorInterestReport = "VisitorInterest";
        /// <summary>
        /// The identifier and the value differ here, so search for the value, not the identifier,
        /// when matching against response data.
        /// </summary>
        private const string VisitDurationReportName = "NumberOfVisitsPerVisitDuration";
        private const string VisitsPerPageReport = "NumberOfVisitsPerPage";
        private const string VisitTimeReport = "VisitTime";
        private const string VisitInfoServerTimeReport = "VisitInformationPerServerTime";
        private const string VisitInfoLocalTimeReport = "VisitInformationPerLocalTime";

        private const string GoalsReport = "Goals";
        private const string GoalConversionsReport = "GoalConversions";

        /// <summary>
        /// Shares the value "Goals" with GoalsReport above.
        /// </summary>
        private const string GoalDefinitionsReport = "Goals";
        private const string EcommerceReport = "Ecommerce";
        private const string ItemsSkuReport = "ItemsSku";
        private const string ItemsNameReport = "ItemsName";
        private const string ItemsCategoryReport = "ItemsCategory";
        private const string CustomDimensionsReport = "CustomDimensions";
        private const string ValuesByDimensionReport = "ValuesByDimension";

        private const string ConfigurationReport = "Configuration";
        private const string LiveReport = "Live";
        private const string VisitsByFilterReport = "VisitsByFilter";
        private const string VisitActionsByFilterReport = "VisitActionsByFilter";

        private const string DevicePluginsReport = "DevicePlugins";
        private const string PluginReport = "Plugin";

        private const string MultiSitesReport = "MultiSites";
        private const string AllSitesReport = "AllSites";

        private const string PagePerformanceReport = "PagePerformance";
        private const string PerformanceMetricsReport = "PerformanceMetrics";

        private const string UserIdReport = "UserId";
        private const string UsersReport = "Users";
        private const string SeoReport = "SEO";
        private const string RankByUrlReport = "RankByUrl";

        private const string DbStatsReport = "DBStats";
        private const string DatabaseUsageReport = "DatabaseUsageSummary";
        private const string GeneralInformationReport = "GeneralInformation";

        private const string ReportDataSummaryReport = "ReportDataSummary";
        private const string IndividualReportsReport = "IndividualReportsSummary";

        private const string TransitionsReport = "Transitions";
        private const string TransitionsByPageUrlReport = "TransitionsByPageUrl";
        private const string TransitionsByPageTitleReport = "TransitionsByPageTitle";
        /// <summary>
        /// Named as a module rather than a report; the Insights and MoversAndShakers names below
        /// follow it.
        /// </summary>
        private const string InsightsModule = "Insights";
        private const string InsightsOverviewCountryReport = "InsightsOverviewCountry";
        private const string InsightsOverviewPageUrlsReport = "InsightsOverviewPageUrls";
        private const string InsightsOverviewPageTitlesReport = "InsightsOverviewPageTitles";
        private const string InsightsOverviewDownloadsReport = "InsightsOverviewDownloads";
        private const string InsightsOverviewWebsitesReport = "InsightsOverviewWebsites";
        private const string InsightsOverviewCampaignsReport = "InsightsOverviewCampaigns";
        private const string InsightsOverviewSocialNetworksReport = "InsightsOverviewSocialNetworks";
        private const string InsightsOverviewSearchEnginesReport = "InsightsOverviewSearchEngines";
        private const string InsightsOverviewAiAssistantsReport = "InsightsOverviewAIAssistants";
        private const string MoversAndShakersOverviewReport = "MoversAndShakersOverviewCountry";
        private const string MoversAndShakersDetailsReport = "MoversAndShakersByReport";
        private const string AiAgentsReport = "AIAgents";
        private const string TrafficSummariesReport = "TrafficSummaries";
        private const string BotTrackingReport = "BotTracking";
        private const string RequestSummariesReport = "RequestSummaries";

        private const string ContentsReport = "Contents";
        private const string ContentNamesReport = "ContentNames";
        private const string ContentPiecesReport = "ContentPieces";
        private const string AiProvidersReport = "AIProviders";
        private const string ProvidersReport = "Providers";
        private const string PrivacyManagerReport = "PrivacyManager";
        private const string AnonymisationSettingsReport = "AnonymisationSettings";
        private const string CompliancePoliciesReport = "CompliancePolicies";
        private const string ComplianceStatusesBySiteReport = "ComplianceStatusesBySite";

        private const string ScheduledReportsReport = "ScheduledReports";
        private const string ReportsReport = "Reports";

        private const string SitesManagerReport = "SitesManager";
        private const string SitesReport = "Sites";

        private const string UsersManagerReport = "UsersManager";
        /// <summary>
        /// Shares the value "Users" with UsersReport, so the two cannot be told apart by string
        /// alone.
        /// </summary>
        private const string UsersManagerUsersReport = "Users";

        private const string SegmentEditorReport = "SegmentEditor";
        private const string SegmentsReport = "Segments";
        private const string UserSitePermissionsByUserLoginReport = "UserSitePermissionsByUserLogin";

        private const string DashboardReport = "Dashboard";
        private const string DashboardsReport = "Dashboards";

        private const string TagManagerReport = "TagManager";
        private const string ContainersReport = "Containers";
        private const string ContainerVersionsByContainerReport = "ContainerVersionsByContainer";
        private const string ContainerTriggersByContainerVersionReport = "ContainerTriggersByContainerVersion";
        private const string ContainerVariablesByContainerVersionReport = "ContainerVariablesByContainerVersion";
        private const string ContainerTagsByContainerVersionReport = "ContainerTagsByContainerVersion";
        private const string AvailableContextsReport = "AvailableContexts";
        private const string AvailableTagTypesByContextReport = "AvailableTagTypesByContext";
        private const string AvailableTriggerTypesByContextReport = "AvailableTriggerTypesByContext";
        private const string AvailableVariableTypesByContextReport = "AvailableVariableTypesByContext";

        #endregion Tables

        /// <summary>
        /// Internal rather than private, so other types in the assembly can read this retry limit.
        /// </summary>
        internal const int MaxRetries = 5;

        /// <summary>
        /// Fixed source name with the value "server".
        /// </summary>
        private const string ServerSource = "server";

        /// <summary>
        /// Per-instance connection settings; they are declared here and assigned elsewhere in the
        /// partial class.
        /// </summary>
        private string siteUrl;
        private string apiToken;
        /// <summary>
        /// Extra header names and values kept per instance; null until assigned.
        /// </summary>
        private Dictionary<string, string> customHeaders;

        /// <summary>
        /// Custom header name for the request id, with a Matomo-specific prefix.
        /// </summary>
        private const string RequestIdHeader = "X-Matomo-Request-Id";
        /// <summary>
        /// Returned by MainCatalog as the catalog name.
        /// </summary>
        private const string MatomoApiName = "Matomo";

        /// <summary>
        /// Method names listed in the same order as the five path constants below, one path per
        /// method.
        /// </summary>
        private const string RecordHitMethod = "RecordHit";
        private const string InvalidateArchivedReportsMethod = "InvalidateArchivedReports";
        private const string GetImageGraphMethod = "GetImageGraph";
        private const string AddScheduledReportMethod = "AddScheduledReport";
        private const string GenerateScheduledReportMethod = "GenerateScheduledReport";

        /// <summary>
        /// Parameter keys are lower snake_case; id_site and id_sites are separate keys for the
        /// single-site and multi-site forms.
        /// </summary>
        private const string IdSiteParameter = "id_site";
        private const string UrlParameter = "url";
        private const string ActionNameParameter = "action_name";
        private const string VisitorIdParameter = "visitor_id";
        private const string IdGoalParameter = "id_goal";
        private const string RevenueParameter = "revenue";
        private const string EventCategoryParameter = "event_category";
        private const string EventActionParameter = "event_action";
        private const string EventNameParameter = "event_name";
        private const string EventValueParameter = "event_value";
        /// <summary>
        /// A date key whose name marks it as UTC.
        /// </summary>
        private const string CustomDateUtcParameter = "custom_date_utc";
        private const string IdSitesParameter = "id_sites";
        private const string DatesParameter = "dates";
        private const string PeriodParameter = "period";
        private const string SegmentParameter = "segment";
        private const string CascadeDownParameter = "cascade_down";
        private const string ApiModuleParameter = "api_module";
        private const string ApiActionParameter = "api_action";
        private const string GraphTypeParameter = "graph_type";
        private const string WidthParameter = "width";
        private const string HeightParameter = "height";
        private const string DescriptionParameter = "description";
        private const string HourParameter = "hour";
        private const string ReportFormatParameter = "report_format";
        private const string ReportUniqueIdParameter = "report_unique_id";
        private const string DisplayFormatParameter = "display_format";
        private const string EmailMeParameter = "email_me";
        private const string EvolutionGraphParameter = "evolution_graph";
        private const string IdReportParameter = "id_report";
        private const string LanguageParameter = "language";

        /// <summary>
        /// Paths are relative and begin with a slash, so they append directly to a site URL that
        /// has no trailing slash.
        /// </summary>
        private const string MatomoPhpPath = "/matomo.php";
        /// <summary>
        /// Only this path and AddScheduledReportPath add format=json; the image graph and
        /// generate-report paths do not ask for JSON.
        /// </summary>
        private const string InvalidateArchivedReportsPath = "/index.php?module=API&method=CoreAdminHome.invalidateArchivedReports&format=json";
        /// <summary>
        /// This path and the generate-report path end after the method argument, so further query
        /// values must start with an ampersand.
        /// </summary>
        private const string ImageGraphPath = "/index.php?module=API&method=ImageGraph.get";
        private const string AddScheduledReportPath = "/index.php?module=API&method=ScheduledReports.addReport&format=json";
        private const string GenerateScheduledReportPath = "/index.php?module=API&method=ScheduledReports.generateReport";

        /// <summary>
        /// Predefined packages for this instance; not set in this file.
        /// </summary>
        private PredefinedPackages predefinedPackages;

        /// <summary>
        /// Ignores both arguments and returns the same glossary for every call.
        /// </summary>
        public override ProviderGlossary GetGlossary(GlobalState owner, ExecutionOptions executionOptions)
        {
            return ProviderGlossary;
        }

        /// <summary>
        /// Main catalog is the constant "Matomo", not a value taken from instance settings.
        /// </summary>
        protected override string MainCatalog => MatomoApiName;

        /// <summary>
        /// Builds the raw bytes for a form-encoded body that carries only the token field.
        /// </summary>
        private byte[] GetTokenAuthBody(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Only a null Password throws, with error code itgenmat015. Any non-null value,
            // whatever its content, passes through.
            var tokenAuth = Password ?? throw new DraritixSystemException(owner, executionOptions, "itgenmat015", "Missing token.");

            // EscapeDataString percent-encodes reserved characters, so a token "a+b&c" becomes
            // "token_auth=a%2Bb%26c". Without this, "+" would be read as a space and "&" would
            // start a new field. UTF-8 without a BOM keeps stray bytes from appearing before
            // "token_auth".
            return EncodingUtility.Utf8NoBom.GetBytes($"token_auth={Uri.EscapeDataString(tokenAuth)}");
        }
        /// <summary>
        /// Switches a definition's select request to a POST that carries the token in the body
        /// instead of in the URL.
        /// </summary>
        private void ApplyTokenAuthPost(GlobalState owner, ExecutionOptions executionOptions, ODataObjectDefinition definition)
        {
            // The method is set before the body is built. If GetTokenAuthBody throws, the
            // definition is left with POST but without the new body and content type.
            definition.HttpMethodForSelect = "POST";
            definition.RequestBodyForSelect = GetTokenAuthBody(owner, executionOptions);
            // This content type matches the key=value encoding that GetTokenAuthBody produces; the
            // two must change together.
            definition.RequestContentTypeForSelect = "application/x-www-form-urlencoded";
        }
    }
}
