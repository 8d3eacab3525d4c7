/*
 * Declares the naming vocabulary and per-instance connection state of a Matomo data provider built
 * on a JSON-over-HTTP provider base. String constants group table and report names by Matomo
 * module. Further constants give the snake_case parameter keys and relative request paths for
 * write-style calls such as recording hits, invalidating archived reports and adding or generating
 * scheduled reports. Instance fields hold the site URL, API token, extra headers and predefined
 * packages, and none of them is readonly. Because the class is partial, every member declared
 * here, private ones included, is visible to all declarations of MatomoProvider.
 */
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Xml.XPath;

using Draritix.Data.Providers.OData;
using Draritix.Types;
using Draritix.Util;

using Microsoft.OData.Edm;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.Matomo;

/// <summary>
/// Provider for Matomo API.
/// </summary>
public partial class MatomoProvider : JsonProviderFromHttpBase
{
    /// <summary>
    /// Holds the same string as MatomoApiName, so using one in place of the other changes no
    /// output.
    /// </summary>
    private const string ProviderName = "Matomo";

    /// <summary>
    /// Singular and plural names are distinct tables: VisitsSummary versus VisitsSummaries. The
    /// same pairing recurs below for VisitFrequency and VisitFrequencies.
    /// </summary>
    private const string VisitsSummaryTable = "VisitsSummary";
    private const string VisitsSummariesTable = "VisitsSummaries";

    /// <summary>
    /// Each block below opens with a Matomo module name such as Actions, Referrers or UserCountry,
    /// followed by the names of reports under that module.
    /// </summary>
    private const string ActionsReport = "Actions";
    private const string PageUrlsReport = "PageUrls";
    private const string PageTitlesReport = "PageTitles";
    private const string DownloadsReport = "Downloads";
    private const string OutlinksReport = "Outlinks";
    private const string SiteSearchKeywordsReport = "SiteSearchKeywords";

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
    /// The value is the bare word Type rather than DeviceType, so any code matching report names by
    /// string has to look for Type.
    /// </summary>
    private const string DeviceTypeReport = "Type";
    private const string BrandReport = "Brand";
    private const string ModelReport = "Model";
    private const string OsFamiliesReport = "OsFamilies";
    private const string BrowsersReport = "Browsers";
    private const string ResolutionReport = "Resolution";
    /// <summary>
    /// Has the same value as ResolutionReport, so a dictionary or comparison keyed on the string
    /// cannot tell the two apart. A switch that used both as case labels would not compile, because
    /// the labels would be duplicates.
    /// </summary>
    private const string ResolutionSummaryReport = "Resolution";

    private const string VisitFrequencyReport = "VisitFrequency";
    private const string VisitFrequenciesReport = "VisitFrequencies";
    private const string VisitorInterestReport = "VisitorInterest";
    /// <summary>
    /// The value is the longer NumberOfVisitsPerVisitDuration, not the shorter word in the
    /// constant's name.
    /// </summary>
    private const string VisitDurationReportName = "NumberOfVisitsPerVisitDuration";
    private const string VisitsPerPageReport = "NumberOfVisitsPerPage";
    private const string VisitTimeReport = "VisitTime";
    private const string VisitInfoServerTimeReport = "VisitInformationPerServerTime";
    private const string VisitInfoLocalTimeReport = "VisitInformationPerLocalTime";

    private const string GoalsReport = "Goals";
    private const string GoalConversionsReport = "GoalConversions";
    /// <summary>
    /// Equal to GoalsReport, so string-keyed lookups have the same limit as the Resolution pair
    /// above.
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
    /// Named as a module, while the Insights and MoversAndShakers names after it carry full
    /// prefixes, so each of those values is unique on its own.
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
    /// Shares the value Users with UsersReport in the UserId block. The module, UsersManager or
    /// UserId, has to be known to tell which report the string means.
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

    /// <summary>
    /// The only internal constant in this declaration, so other types in the same assembly can read
    /// it. Every other constant here is private to MatomoProvider.
    /// </summary>
    internal const int MaxRetries = 5;

    private const string ServerSource = "server";

    /// <summary>
    /// These instance fields are not readonly, so a built provider can be pointed at another site
    /// URL or token by reassigning them.
    /// </summary>
    private string siteUrl;
    private string apiToken;
    /// <summary>
    /// Has no initializer, so it stays null until assigned, and a reader must check for null before
    /// iterating it.
    /// </summary>
    private Dictionary<string, string> customHeaders;

    /// <summary>
    /// Uses the X- prefix convention for a non-standard HTTP header name.
    /// </summary>
    private const string RequestIdHeader = "X-Matomo-Request-Id";

    private const string MatomoApiName = "Matomo";

    /// <summary>
    /// These are PascalCase operation identifiers, separate from the dotted Matomo API method names
    /// inside the path constants. For example, InvalidateArchivedReportsMethod pairs with
    /// CoreAdminHome.invalidateArchivedReports in InvalidateArchivedReportsPath.
    /// </summary>
    private const string RecordHitMethod = "RecordHit";
    private const string InvalidateArchivedReportsMethod = "InvalidateArchivedReports";

    private const string GetImageGraphMethod = "GetImageGraph";
    private const string AddScheduledReportMethod = "AddScheduledReport";
    private const string GenerateScheduledReportMethod = "GenerateScheduledReport";

    /// <summary>
    /// Parameter keys are snake_case. id_site here and id_sites below differ only by the trailing
    /// s, so the single-site key and the multi-site key must not be swapped.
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
    private const string CustomDateUtcParameter = "custom_date_utc";

    /// <summary>
    /// These keys pair with the invalidate-archived-reports path: a list of sites and dates, a
    /// period, a segment and a cascade flag.
    /// </summary>
    private const string IdSitesParameter = "id_sites";
    private const string DatesParameter = "dates";
    private const string PeriodParameter = "period";
    private const string SegmentParameter = "segment";
    private const string CascadeDownParameter = "cascade_down";

    /// <summary>
    /// api_module and api_action carry a module and action name, such as a value from the report
    /// constants above, alongside graph_type for image graphs.
    /// </summary>
    private const string ApiModuleParameter = "api_module";
    private const string ApiActionParameter = "api_action";
    private const string GraphTypeParameter = "graph_type";

    /// <summary>
    /// Parameters for image size and scheduled-report settings. id_report identifies an existing
    /// report, while report_unique_id and the display and format keys describe its content.
    /// </summary>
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
    /// A relative path with no query string, unlike the index.php paths below, so the first
    /// parameter added to it must start with a question mark.
    /// </summary>
    private const string MatomoPhpPath = "/matomo.php";
    /// <summary>
    /// Already carries a query string ending in format=json, so any further parameter must be
    /// joined with an ampersand, e.g. appending "&amp;period=day".
    /// </summary>
    private const string InvalidateArchivedReportsPath = "/index.php?module=API&method=CoreAdminHome.invalidateArchivedReports&format=json";
    /// <summary>
    /// Unlike the invalidate and add-report paths, it has no format parameter, so this string does
    /// not fix the response format. Parameters appended to it also start with an ampersand.
    /// </summary>
    private const string ImageGraphPath = "/index.php?module=API&method=ImageGraph.get";
    private const string AddScheduledReportPath = "/index.php?module=API&method=ScheduledReports.addReport&format=json";
    /// <summary>
    /// Like ImageGraphPath, it has a query string but no format=json, so the format of the
    /// generated report is left to the parameters appended after it.
    /// </summary>
    private const string GenerateScheduledReportPath = "/index.php?module=API&method=ScheduledReports.generateReport";

    /// <summary>
    /// Has no initializer, so it is null until assigned, the same as customHeaders.
    /// </summary>
    private PredefinedPackages predefinedPackages;
}
