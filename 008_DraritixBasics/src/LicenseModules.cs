namespace Draritix.Basics;

/// <summary>
/// Licensing definitions.
/// </summary>
public static class LicenseModules
{
    /// <summary>
    /// Allow usage of ANSI SQL connection pooling via DraritixSql.
    /// </summary>
    public const string AllowAnsiSqlConnectionPooling = "AllowAnsiSqlConnectionPooling";

    /// <summary>
    /// Allow opening files of a DMS like OneDrive and SharePoint.
    /// </summary>
    public const string AllowDmsOpenFile = "AllowDmsOpenFile";

    /// <summary>
    /// Allow saving files of a DMS like OneDrive and SharePoint.
    /// </summary>
    public const string AllowDmsSaveFile = "AllowDmsSaveFile";

    /// <summary>
    /// Allow connection to the Exact Online Premium Azure database.
    /// </summary>
    public const string ConnectToExactOnlinePremiumAzureDatabase = "ConnectToExactOnlinePremiumAzureDatabase";

    /// <summary>
    /// Allow connection to an Exact Online accountant division of all divisions.
    /// </summary>
    public const string ConnectToExactOnlineSubscriptionAccountant = "ConnectToExactOnlineSubscriptionAccountant";

    /// <summary>
    /// Allow connection to the main Exact Online division of an entrepeneur.
    /// </summary>
    public const string ConnectToExactOnlineSubscriptionEntrepreneur = "ConnectToExactOnlineSubscriptionEntrepreneur";

    /// <summary>
    /// Allow connection to the main Exact Online division of a premium subscription.
    /// </summary>
    public const string ConnectToExactOnlineSubscriptionPremium = "ConnectToExactOnlineSubscriptionPremium";

    /// <summary>
    /// Allow OEM partners to have recognisable OEM connections in non-redistributable tools
    /// using documented secrets.
    /// </summary>
    public const string ConnectAsOem = "ConnectAsOem";

    /// <summary>
    /// Allow connection to the Exact Online country 
    ///   BE
    /// division.
    /// </summary>
    public const string CountryBeExactOnline = "CountryBeExactOnline";

    /// <summary>
    /// Allow connection to the Exact Online country 
    ///   DE
    /// division.
    /// </summary>
    public const string CountryDeExactOnline = "CountryDeExactOnline";

    /// <summary>
    /// Allow connection to the Exact Online country 
    ///   ES
    /// division.
    /// </summary>
    public const string CountryEsExactOnline = "CountryEsExactOnline";

    /// <summary>
    /// Allow connection to the Exact Online country 
    ///   FR
    /// division.
    /// </summary>
    public const string CountryFrExactOnline = "CountryFrExactOnline";

    /// <summary>
    /// Allow connection to the Exact Online country 
    ///   GB
    /// division.
    /// </summary>
    public const string CountryGbExactOnline = "CountryGbExactOnline";

    /// <summary>
    /// Allow connection to the Exact Online country 
    ///   NL
    /// division.
    /// </summary>
    public const string CountryNlExactOnline = "CountryNlExactOnline";

    /// <summary>
    /// Allow connection to the Exact Online country 
    ///   PREMIUM
    /// division.
    /// </summary>
    public const string CountryPremiumExactOnline = "CountryPremiumExactOnline";

    /// <summary>
    /// Allow connection to the Exact Online country 
    ///   US
    /// division.
    /// </summary>
    public const string CountryUsExactOnline = "CountryUsExactOnline";

    /// <summary>
    /// Allow using the extension function 'Advanced Set Iterator' in queries following prior named license 'AllowDraritixSqlAdvancedSetIterator'.
    /// </summary>
    public const string DraritixSqlAdvancedSetIterator = "DraritixSqlAdvancedSetIterator";

    /// <summary>
    /// Allow usage of CSV file providers in queries for example usage.
    /// </summary>
    public const string DraritixSqlCsvTable = "DraritixSqlCsvTable";

    /// <summary>
    /// Allow using logical Duet views for queries against the cloud.
    /// </summary>
    public const string DraritixSqlDCLogicalView = "DraritixSqlDCLogicalView";

    /// <summary>
    /// Provides time travel queries for Duet to Hive.
    /// </summary>
    public const string DraritixSqlDCTimeTravel = "DraritixSqlDCTimeTravel";

    /// <summary>
    /// Allow using trickle loader on Duet to Hive loading tables.
    /// </summary>
    public const string DraritixSqlDCTrickleLoader = "DraritixSqlDCTrickleLoader";

    /// <summary>
    /// Functions from the Data Pack, which concerns against one data source for extraction.
    /// </summary>
    public const string DraritixSqlDataPack = "DraritixSqlDataPack";

    /// <summary>
    /// Functions from the Data Hub, which concerns against multiple data sources for extraction.
    /// </summary>
    public const string DraritixSqlDataWarehousePack = "DraritixSqlDataWarehousePack";

    /// <summary>
    /// Allow using DML DELETE statement via DraritixSQL class.
    /// </summary>
    public const string DraritixSqlDelete = "DraritixSqlDelete";

    /// <summary>
    /// Allow using distributed queries via DraritixSQL.
    /// </summary>
    public const string DraritixSqlDistributed = "DraritixSqlDistributed";

    /// <summary>
    /// Allow usage of Excel file providers in queries for example usage.
    /// </summary>
    public const string DraritixSqlExcelTable = "DraritixSqlExcelTable";

    /// <summary>
    /// Allow using script execution service.
    /// </summary>
    public const string DraritixSqlExecuteFile = "DraritixSqlExecuteFile";

    /// <summary>
    /// Allow using function package 'Advanced'.
    /// </summary>
    public const string DraritixSqlFuncAdvanced = "DraritixSqlFuncAdvanced";

    /// <summary>
    /// Allow using advanced grouping functions in queries following prior named license 'AllowDraritixSqlFuncAdvancedGroup'.
    /// 
    /// [Deprecated]
    /// </summary>
    public const string DraritixSqlFuncAdvancedGroup = "DraritixSqlFuncAdvancedGroup";

    /// <summary>
    /// Allow using grouping functions in queries following prior named license 'AllowDraritixSqlFuncGroup'.
    /// 
    /// [Deprecated]
    /// </summary>
    public const string DraritixSqlFuncGroup = "DraritixSqlFuncGroup";

    /// <summary>
    /// Allow using standard functions in queries always possible in licences linked to global Draritix Shield and following prior named license 'AllowDraritixSqlFuncStandard'.
    /// 
    /// [Deprecated]
    /// </summary>
    public const string DraritixSqlFuncStandard = "DraritixSqlFuncStandard";

    /// <summary>
    /// Allow using function package 'XmlHttp'.
    /// </summary>
    public const string DraritixSqlFuncXmlHttp = "DraritixSqlFuncXmlHttp";

    /// <summary>
    /// Allow using hints in queries like Optimizer_hints='CloudCacheReadWrite:6h'.
    /// </summary>
    public const string DraritixSqlHints = "DraritixSqlHints";

    /// <summary>
    /// Allow usage of Html file providers in queries for example usage.
    /// </summary>
    public const string DraritixSqlHtmlTable = "DraritixSqlHtmlTable";

    /// <summary>
    /// Allow using nested queries via 'SELECT ... FROM ( SELECT ... )'.
    /// </summary>
    public const string DraritixSqlInlineSelectFrom = "DraritixSqlInlineSelectFrom";

    /// <summary>
    /// Allow using nested queries in CTE via 'SELECT ... FROM x WITH ( SELECT ... )'.
    /// </summary>
    public const string DraritixSqlInlineSelectUse = "DraritixSqlInlineSelectUse";

    /// <summary>
    /// Allow using DML INSERT statement via DraritixSQL class.
    /// </summary>
    public const string DraritixSqlInsert = "DraritixSqlInsert";

    /// <summary>
    /// Allow using extensions to querying over internet.
    /// </summary>
    public const string DraritixSqlInternetTable = "DraritixSqlInternetTable";

    /// <summary>
    /// Allow usage of Json file providers in queries for example usage.
    /// </summary>
    public const string DraritixSqlJsonTable = "DraritixSqlJsonTable";

    /// <summary>
    /// Allow using a message feed notification channel.
    /// </summary>
    public const string DraritixSqlMessageFeeds = "DraritixSqlMessageFeeds";

    /// <summary>
    /// Allow running queries against packages following prior named license 'AllowDraritixSqlPackages'.
    /// </summary>
    public const string DraritixSqlPackages = "DraritixSqlPackages";

    /// <summary>
    /// Allow using parallelized queries via DraritixSql.
    /// 
    /// Historically this were FORK queries.
    /// </summary>
    public const string DraritixSqlParallel = "DraritixSqlParallel";

    /// <summary>
    /// Allow using multiple pipelines within one query.
    /// </summary>
    public const string DraritixSqlPipelinesTableFunctions = "DraritixSqlPipelinesTableFunctions";

    /// <summary>
    /// Allow using procedural extensions.
    /// </summary>
    public const string DraritixSqlProcedural = "DraritixSqlProcedural";

    /// <summary>
    /// Allow using DML SELECT query via DraritixSql class.
    /// </summary>
    public const string DraritixSqlSelect = "DraritixSqlSelect";

    /// <summary>
    /// Allow using set iterator functions following prior named license 'AllowDraritixSqlSetIterator'.
    /// </summary>
    public const string DraritixSqlSetIterator = "DraritixSqlSetIterator";

    /// <summary>
    /// Allow using synchronization statements via DraritixSql.
    /// </summary>
    public const string DraritixSqlSynchronize = "DraritixSqlSynchronize";

    /// <summary>
    /// Allow using DML UPDATE statement via DraritixSQL class.
    /// </summary>
    public const string DraritixSqlUpdate = "DraritixSqlUpdate";

    /// <summary>
    /// Allow using views in queries.
    /// </summary>
    public const string DraritixSqlViews = "DraritixSqlViews";

    /// <summary>
    /// Allow usage of Xml file providers in queries for example usage.
    /// </summary>
    public const string DraritixSqlXmlTable = "DraritixSqlXmlTable";

    /// <summary>
    /// Freemium code.
    ///</summary>
    public const string IsFreemium = "IsFreemium";


    /// <summary>
    /// Connection to commercially non-exploitable open data like CBS and RIVM.
    ///</summary>
    public const string IsPublicData = "IsPublicData";

    /// <summary>
    /// Trial period.
    ///</summary>
    public const string IsTrial = "IsTrial";

    /// <summary>
    /// Subscription for which no payment is required.
    ///</summary>
    public const string IsUnpaid = "IsUnpaid";

    /// <summary>
    /// Allow using product 'Draritix Bridge for developers'.
    /// </summary>
    public const string ProdDraritixBridgeForDevelopers = "ProdDraritixBridge";

    /// <summary>
    /// Product check on 'Draritix Bridge Online'.
    /// </summary>
    public const string ProdDraritixBridgeOnline = "ProdDraritixBridgeOnline";

    /// <summary>
    /// Allow using product 'Draritix BusinessDrive'.
    /// </summary>
    public const string ProdDraritixBusinessDrive = "ProdDraritixBusinessDrive";

    /// <summary>
    /// Allow usage of glue product 'Draritix Business for Outlook'.
    /// </summary>
    public const string ProdDraritixBusinessForOutlook = "ProdDraritixBusinessForOutlook";

    /// <summary>
    /// Allow usage of glue product 'Draritix Business for Windows'.
    /// </summary>
    public const string ProdDraritixBusinessForWindows = "ProdDraritixBusinessForWindows";

    /// <summary>
    /// Allow using product 'Draritix BusinessServer'.
    /// </summary>
    public const string ProdDraritixBusinessServer = "ProdDraritixBusinessServer";

    /// <summary>
    /// Allow using product 'Draritix Cloud'.
    /// </summary>
    public const string ProdDraritixCloud = "ProdDraritixCloud";

    /// <summary>
    /// Allow using product 'Draritix DataGuard'.
    /// </summary>
    public const string ProdObtaRelGuard = "ProdDraritixCloudApi";

    /// <summary>
    /// Allow usage of glue product 'Draritix Composition for PowerPoint'.
    /// </summary>
    public const string ProdDraritixCompositionForPowerPoint = "ProdDraritixCompositionForPowerPoint";

    /// <summary>
    /// Allow usage of glue product 'Draritix Composition for Word'.
    /// </summary>
    public const string ProdDraritixCompositionForWord = "ProdDraritixCompositionForWord";

    /// <summary>
    /// Allow using product 'Draritix Composition Model view for Blocks'.
    /// </summary>
    public const string ProdDraritixCompositionModelViewBlocks = "ProdDraritixCompositionModelViewBlocks";

    /// <summary>
    /// Allow using product 'Draritix Composition Model view for Document Properties'.
    /// </summary>
    public const string ProdDraritixCompositionModelViewDocumentProperties = "ProdDraritixCompositionModelViewDocumentProperties";

    /// <summary>
    /// Allow using product 'Draritix Composition Model view for Extensions'.
    /// </summary>
    public const string ProdDraritixCompositionModelViewExtensions = "ProdDraritixCompositionModelViewExtensions";

    /// <summary>
    /// Allow using product 'Draritix Composition Model view for Parameters'.
    /// </summary>
    public const string ProdDraritixCompositionModelViewParameters = "ProdDraritixCompositionModelViewParameters";

    /// <summary>
    /// Allow using product 'Draritix Composition Model view for Resources'.
    /// </summary>
    public const string ProdDraritixCompositionModelViewResources = "ProdDraritixCompositionModelViewResources";

    /// <summary>
    /// Allow using product 'Draritix Composition Model view for Revisions'.
    /// </summary>
    public const string ProdDraritixCompositionModelViewRevisions = "ProdDraritixCompositionModelViewRevisions";

    /// <summary>
    /// Allow usage of glue product 'Draritix Control for Excel'.
    /// </summary>
    public const string ProdDraritixControlForExcel = "ProdDraritixControlForExcel";

    /// <summary>
    /// Allow using product 'Draritix Control Model view for Blocks'.
    /// </summary>
    public const string ProdDraritixControlModelViewBlocks = "ProdDraritixControlModelViewBlocks";

    /// <summary>
    /// Allow using product 'Draritix Control Model view for Extensions'.
    /// </summary>
    public const string ProdDraritixControlModelViewExtensions = "ProdDraritixControlModelViewExtensions";

    /// <summary>
    /// Allow using product 'Draritix Control Model view for License'.
    /// </summary>
    public const string ProdDraritixControlModelViewLicense = "ProdDraritixControlModelViewLicense";

    /// <summary>
    /// Allow using product 'Draritix Control Model view for Parameters'.
    /// </summary>
    public const string ProdDraritixControlModelViewParameters = "ProdDraritixControlModelViewParameters";

    /// <summary>
    /// Allow using product 'Draritix Control Model view for Pending changes'.
    /// </summary>
    public const string ProdDraritixControlModelViewPendingChanges = "ProdDraritixControlModelViewPendingChanges";

    /// <summary>
    /// Allow using product 'Draritix Control Model view for Revisions'.
    /// </summary>
    public const string ProdDraritixControlModelViewRevisions = "ProdDraritixControlModelViewRevisions";

    /// <summary>
    /// Allow using product 'Draritix Control Model view for Statistics'.
    /// </summary>
    public const string ProdDraritixControlModelViewStatistics = "ProdDraritixControlModelViewStatistics";

    /// <summary>
    /// Allow using product 'Draritix Control Model view for Triggers'.
    /// </summary>
    public const string ProdDraritixControlModelViewTriggers = "ProdDraritixControlModelViewTriggers";

    /// <summary>
    /// Allow using product 'Draritix CustomerService'.
    /// </summary>
    public const string ProdDraritixCustomerService = "ProdDraritixCustomerService";

    /// <summary>
    /// Allow using product 'Draritix Daemon'.
    /// </summary>
    public const string ProdDraritixDaemon = "ProdDraritixDaemon";

    /// <summary>
    /// Allow using product 'Draritix DataAccessPoint'.
    /// </summary>
    public const string ProdObtaRelAccessPoint = "ProdObtaRelAccessPoint";

    /// <summary>
    /// Allow using product 'Draritix DataComparer'.
    /// </summary>
    public const string ProdObtaRelComparer = "ProdObtaRelComparer";

    /// <summary>
    /// Allow using product 'Draritix DataHub for dotnet'.
    /// </summary>
    public const string ProdObtaRelHubCore = "ProdObtaRelHubCore";

    /// <summary>
    /// Allow using product 'Draritix DataHubW'.
    /// </summary>
    public const string ProdObtaRelHubWindows = "ProdObtaRelHubWindows";

    /// <summary>
    /// Allow using product 'Draritix DataLoader'.
    /// </summary>
    public const string ProdObtaRelLoader = "ProdObtaRelLoader";

    /// <summary>
    /// Dotnet optimization service.
    /// </summary>
    public const string ProdDraritixDotnetOptimizer = "ProdDraritixDotnetOptimizer";

    /// <summary>
    /// Allow using product 'Draritix Drive'.
    /// </summary>
    public const string ProdDraritixDrive = "ProdDraritixDrive";

    /// <summary>
    /// Allow using product 'Draritix Estate'.
    /// </summary>
    public const string ProdDraritixEstate = "ProdDraritixEstate";

    /// <summary>
    /// Allow usage of product 'Get My Report'.
    /// 
    /// [Deprecated]
    /// </summary>
    public const string ProdDraritixGetMyReport = "ProdDraritixGetMyReport";

    /// <summary>
    /// Allow using product 'Draritix CurrencyTools'.
    /// </summary>
    public const string ProdDraritixCurrencyTools = "ProdDraritixCurrencyTools";

    /// <summary>
    /// Allow using product 'Draritix LicenseService'.
    /// </summary>
    public const string ProdDraritixLicenseService = "ProdDraritixLicenseService";

    /// <summary>
    /// Allow usage of product 'Draritix Master Data Management'.
    /// 
    /// [Deprecated]
    /// </summary>
    public const string ProdDraritixMasterDataManagement = "ProdDraritixMasterDataManagement";

    /// <summary>
    /// Allow using product 'Draritix Composition'.
    /// </summary>
    public const string ProdDraritixProducer = "ProdDraritixProducer";

    /// <summary>
    /// Allow using product 'Draritix Composition Runtime'.
    /// </summary>
    public const string ProdDraritixProducerRuntime = "ProdDraritixProducerRuntime";

    /// <summary>
    /// Allow using product 'Draritix Proxy'.
    /// </summary>
    public const string ProdDraritixProxy = "ProdDraritixProxy";

    /// <summary>
    /// Allow using product 'Draritix QueryTool'.
    /// </summary>
    public const string ProdDraritixQueryTool = "ProdDraritixQueryTool";

    /// <summary>
    /// Allow using product 'Draritix Scheduler'.
    /// </summary>
    public const string ProdDraritixScheduler = "ProdDraritixScheduler";

    /// <summary>
    /// Allow using product 'Draritix Studio'.
    /// </summary>
    public const string ProdDraritixStudio = "ProdDraritixStudio";

    /// <summary>
    /// Allow using product 'Draritix Waypoint Active Agents'.
    /// </summary>
    public const string ProdDraritixWaypoint = "ProdDraritixWaypoint";

    /// <summary>
    /// Allow using product 'Draritix Search'.
    /// </summary>
    public const string ProdDraritixSearch = "ProdDraritixSearch";

    /// <summary>
    /// Allow using product 'Draritix Connect'.
    /// </summary>
    public const string ProdDraritixConnect = "ProdDraritixConnect";

    /// <summary>
    /// Allow using product 'Draritix Statuspage'.
    /// </summary>
    public const string ProdDraritixStatuspage = "ProdDraritixStatuspage";

    /// <summary>
    /// Allow using product 'Draritix Documentation'.
    /// </summary>
    public const string ProdDraritixDocumentation = "ProdDraritixDocumentation";

    /// <summary>
    /// Allow using product 'Draritix Support Assistant'.
    /// </summary>
    public const string ProdDraritixSupportAssistant = "ProdDraritixSupportAssistant";

    /// <summary>
    /// Allow using product 'Draritix UniversalSqlServer'.
    /// </summary>
    public const string ProdDraritixUniversalSqlServer = "ProdDraritixUniversalSqlServer";

    /// <summary>
    /// Allow using product 'Draritix McpServer'.
    /// </summary>
    public const string ProdDraritixMcpServer = "ProdDraritixMcpServer";

    /// <summary>
    /// Allow usage of the Credentials product for storing OAuth keys.
    /// 
    /// [Deprecated]
    /// </summary>
    public const string ProdDraritixCredentialsServer = "ProdDraritixCredentialsServer";

    /// <summary>
    /// Allow using product 'Draritix Vision'.
    /// </summary>
    public const string ProdDraritixVision = "ProdDraritixVision";

    /// <summary>
    /// Allow using product 'Draritix WebService'.
    /// </summary>
    public const string ProdDraritixWebService = "ProdDraritixWebService";

    /// <summary>
    /// Allow using product 'Draritix WebhookReceiver'.
    /// </summary>
    public const string ProdDraritixWebhookReceiver = "ProdDraritixWebhookReceiver";

    /// <summary>
    /// Allow using product 'Draritix SqlEditor'.
    /// </summary>
    public const string ProdOnlineSqlEditor = "ProdOnlineSqlEditor";

    /// <summary>
    /// Allow using extension for connection to AccuWeather REST.
    /// </summary>
    public const string ProviderAccuWeather = "ProviderAccuWeather";

    /// <summary>
    /// Allow using extension for connection to ActiveCampaign REST.
    /// </summary>
    public const string ProviderActiveCampaign = "ProviderActiveCampaign";

    /// <summary>
    /// Allow using extension for connection to AFAS OnLine REST.
    /// </summary>
    public const string ProviderAfasOnline = "ProviderAfasOnline";

    /// <summary>
    /// Allow using extension for connection to Amazon Web Services API.
    /// </summary>
    public const string ProviderAmazonWebServices = "ProviderAmazonWebServices";

    /// <summary>
    /// Allow using extension for connection to Atlassian Confluence using API.
    /// </summary>
    public const string ProviderAtlassianConfluence = "ProviderAtlassianConfluence";

    /// <summary>
    /// Allow using extension for connection to Atlassian Jira API.
    /// </summary>
    public const string ProviderAtlassianJira = "ProviderAtlassianJira";

    /// <summary>
    /// Allow using extension for connection to Atlassian Jira Service Desk API.
    /// </summary>
    public const string ProviderAtlassianJiraServiceDesk = "ProviderAtlassianJiraServiceDesk";

    /// <summary>
    /// Allow using extension for retrieval of ATOM feeds.
    /// </summary>
    public const string ProviderAtom = "ProviderAtom";

    /// <summary>
    /// Allow using extension for connection to Autotask REST.
    /// </summary>
    public const string ProviderAutotask = "ProviderAutotask";

    /// <summary>
    /// Allow using extension for connection to Basecone API.
    /// </summary>
    public const string ProviderBasecone = "ProviderBasecone";

    /// <summary>
    /// Allow using extension for connection to BettyBlocks JSON.
    /// </summary>
    public const string ProviderBettyBlocks = "ProviderBettyBlocks";

    /// <summary>
    /// Allow using extension for connection to BigDataJson.
    /// </summary>
    public const string ProviderBigDataJson = "ProviderBigDataJson";

    /// <summary>
    /// Allow using extension for connection to BitBucket REST.
    /// </summary>
    public const string ProviderBitBucket = "ProviderBitBucket";

    /// <summary>
    /// Allow using extension for connection to Bol.com OpenAPI v3.
    /// </summary>
    public const string ProviderBolCom = "ProviderBolCom";

    /// <summary>
    /// Allow using extension for connection to Bouw7 API.
    /// </summary>
    public const string ProviderBouw7 = "ProviderBouw7";

    /// <summary>
    /// Allow using extension for connection to Brevo REST.
    /// </summary>
    public const string ProviderBrevo = "ProviderBrevo";

    /// <summary>
    /// Allow using extension for connection to Bullhorn API.
    /// </summary>
    public const string ProviderBullhorn = "ProviderBullhorn";

    /// <summary>
    /// Allow using extension for connection to BusinessDummy.
    /// </summary>
    public const string ProviderBusinessDummy = "ProviderBusinessDummy";

    /// <summary>
    /// Allow using extension for connection to Exact Online with Draritix support.
    /// </summary>
    public const string ProviderBusinessExactOnline = "ProviderBusinessExactOnline";

    /// <summary>
    /// Allow using extension for connection to Draritix Vision.
    /// </summary>
    public const string ProviderBusinessDraritixVision = "ProviderBusinessDraritixVision";

    /// <summary>
    /// Allow using extension for connection to Visma.net with Draritix support.
    /// </summary>
    public const string ProviderBusinessVismaNet = "ProviderBusinessVismaNet";

    /// <summary>
    /// Allow using extension for connection to Business XAF 3.2 files with expressions.
    /// </summary>
    public const string ProviderBusinessXaf32 = "ProviderBusinessXaf32";

    /// <summary>
    /// Allow using extension for connection to Calendly API.
    /// </summary>
    public const string ProviderCalendly = "ProviderCalendly";

    /// <summary>
    /// Allow using extension for connection to Carerix API v3.
    /// </summary>
    public const string ProviderCarerix = "ProviderCarerix";

    /// <summary>
    /// Allow using extension for connection to CaseWare.
    /// </summary>
    public const string ProviderCaseWare = "ProviderCaseWare";

    /// <summary>
    /// Allow using extension for connection to CbsNl.
    /// </summary>
    public const string ProviderCbsNl = "ProviderCbsNl";

    /// <summary>
    /// Allow using extension for connection to Chargebee REST.
    /// </summary>
    public const string ProviderChargebee = "ProviderChargebee";

    /// <summary>
    /// Allow using extension for connection to CirNl.
    /// </summary>
    public const string ProviderCirNl = "ProviderCirNl";

    /// <summary>
    /// Allow using extension for retrieval of CyteMex.
    /// </summary>
    public const string ProviderCyteMex = "ProviderCyteMex";

    /// <summary>
    /// Allow using extension for parsing of conversion file.
    /// </summary>
    public const string ProviderConversion = "ProviderConversion";

    /// <summary>
    /// Allow using extension for connection to Crisp.chat API v1.
    /// </summary>
    public const string ProviderCrisp = "ProviderCrisp";

    /// <summary>
    /// Allow using extension for connection to DataDictionary.
    /// </summary>
    public const string ProviderDataDictionary = "ProviderDataDictionary";

    /// <summary>
    /// Allow using extension for connection to Discourse REST.
    /// </summary>
    public const string ProviderDiscourse = "ProviderDiscourse";

    /// <summary>
    /// Allow using extension for connection to BP Documentcloud API.
    /// </summary>
    public const string ProviderDocumentCloud = "ProviderDocumentCloud";

    /// <summary>
    /// Allow using extension for connection to Dropbox v2.
    /// </summary>
    public const string ProviderDropbox = "ProviderDropbox";

    /// <summary>
    /// Allow using extension for connection to Dummy.
    /// </summary>
    public const string ProviderDummy = "ProviderDummy";

    /// <summary>
    /// Allow using extension for connection to DynamicsAx.
    /// </summary>
    public const string ProviderDynamicsAx = "ProviderDynamicsAx";

    /// <summary>
    /// Allow using extension for connection to DynamicsCrm.
    /// </summary>
    public const string ProviderDynamicsCrm = "ProviderDynamicsCrm";

    /// <summary>
    /// Allow using extension for connection to DynamicsNav.
    /// </summary>
    public const string ProviderDynamicsNav = "ProviderDynamicsNav";

    /// <summary>
    /// Allow using extension for connection to EANCOM messages.
    /// </summary>
    public const string ProviderEancom = "ProviderEancom";

    /// <summary>
    /// Allow using extension for connection to Easyflex.
    /// </summary>
    public const string ProviderEasyflex = "ProviderEasyflex";

    /// <summary>
    /// Allow using extension for connection to ECB Exchange Rates.
    /// </summary>
    public const string ProviderEcbExchangeRates = "ProviderEcbExchangeRates";

    /// <summary>
    /// Allow using extension for connection to EDIFACT with EANCOM deviations.
    /// </summary>
    public const string ProviderEdifact = "ProviderEdifact";

    /// <summary>
    /// Allow using extension for connection to Exact Online.
    /// </summary>
    public const string ProviderExactOnline = "ProviderExactOnline";

    /// <summary>
    /// Allow using extension for connection to Exact OnlinePremium REST.
    /// </summary>
    public const string ProviderExactOnlinePremium = "ProviderExactOnlinePremium";

    /// <summary>
    /// Allow using extension for connection to Exact Online (REST).
    /// </summary>
    public const string ProviderExactOnlineRest = "ProviderExactOnlineRest";

    /// <summary>
    /// Allow using extension for connection to Exact Online (XML).
    /// </summary>
    public const string ProviderExactOnlineXml = "ProviderExactOnlineXml";

    /// <summary>
    /// Allow using extension for connection to Excel.
    /// </summary>
    public const string ProviderExcel = "ProviderExcel";

    /// <summary>
    /// Allow using extension for connection to EzBase.
    /// </summary>
    public const string ProviderEzBase = "ProviderEzBase";

    /// <summary>
    /// Allow using extension for connection to Facebook Graph API v12.0.
    /// </summary>
    public const string ProviderFacebook = "ProviderFacebook";

    /// <summary>
    /// Allow using extension for connection to FatSecret REST API v1.
    /// </summary>
    public const string ProviderFatSecret = "ProviderFatSecret";

    /// <summary>
    /// Allow using extension for connection to Firebird API.
    /// </summary>
    public const string ProviderFirebird = "ProviderFirebird";

    /// <summary>
    /// Allow using extension for connection to FiscaalGemak.
    /// </summary>
    public const string ProviderFiscaalGemak = "ProviderFiscaalGemak";

    /// <summary>
    /// Allow using extension for connection to Fortnox REST REST.
    /// </summary>
    public const string ProviderFortnox = "ProviderFortnox";

    /// <summary>
    /// Allow using extension for connection to Foxpro.
    /// </summary>
    public const string ProviderFoxpro = "ProviderFoxpro";

    /// <summary>
    /// Allow using extension for connection to Freshdesk REST.
    /// </summary>
    public const string ProviderFreshdesk = "ProviderFreshdesk";

    /// <summary>
    /// Allow using extension for connection to Freshservice v2.
    /// </summary>
    public const string ProviderFreshservice = "ProviderFreshservice";

    /// <summary>
    /// Allow using extension for connection to FTP.
    /// </summary>
    public const string ProviderFtp = "ProviderFtp";

    /// <summary>
    /// Allow using extension for connection to to Github REST.
    /// </summary>
    public const string ProviderGitHub = "ProviderGitHub";

    /// <summary>
    /// Allow using extension for connection to GitLab (REST).
    /// </summary>
    public const string ProviderGitLab = "ProviderGitLab";

    /// <summary>
    /// Allow using extension for connection to Google.
    /// </summary>
    public const string ProviderGoogle = "ProviderGoogle";

    /// <summary>
    /// Allow using extension for connection to GrippCRM.
    /// </summary>
    public const string ProviderGrippCrm = "ProviderGrippCrm";

    /// <summary>
    /// Allow using extension for connection to Harvest REST.
    /// </summary>
    public const string ProviderHarvest = "ProviderHarvest";

    /// <summary>
    /// Allow using extension for connection to HIPAA X12.
    /// </summary>
    public const string ProviderHipaa = "ProviderHipaa";

    /// <summary>
    /// Allow using extension for connection to horeka.com API v1.
    /// </summary>
    public const string ProviderHoreko = "ProviderHoreko";

    /// <summary>
    /// Allow using extension for connection to HubSpot REST.
    /// </summary>
    public const string ProviderHubSpot = "ProviderHubSpot";

    /// <summary>
    /// Allow using extension for connection to IBM Db2.
    /// </summary>
    public const string ProviderIbmDb2 = "ProviderIbmDb2";

    /// <summary>
    /// Allow using extension for connection to InMemoryStorage.
    /// </summary>
    public const string ProviderInMemoryStorage = "ProviderInMemoryStorage";

    /// <summary>
    /// Allow using extension for connection to Inspectlet.
    /// </summary>
    public const string ProviderInspectlet = "ProviderInspectlet";

    /// <summary>
    /// Allow using extension for connection to a Instagram Basic Display UserAccessToken.
    /// </summary>
    public const string ProviderInstagram = "ProviderInstagram";

    /// <summary>
    /// Allow using extension for connection to Interbase API.
    /// </summary>
    public const string ProviderInterbase = "ProviderInterbase";

    /// <summary>
    /// Allow using extension for connecting to tables internally managed by Draritix products.
    /// </summary>
    public const string ProviderInternal = "ProviderInternal";

    /// <summary>
    /// Allow using extension for connection to Draritix Ado.Net.
    /// </summary>
    public const string ProviderDraritixAdoNet = "ProviderDraritixAdoNet";

    /// <summary>
    /// Allow using extension for connection to Draritix BridgeOnline.
    /// </summary>
    public const string ProviderDraritixBridgeOnline = "ProviderDraritixBridgeOnline";

    /// <summary>
    /// Allow using extension for connection to Draritix Business.
    /// </summary>
    public const string ProviderDraritixBusiness = "ProviderDraritixBusiness";

    /// <summary>
    /// Allow using extension for connection to Draritix Business for Outlook.
    /// </summary>
    public const string ProviderDraritixBusinessForOutlook = "ProviderDraritixBusinessForOutlook";

    /// <summary>
    /// Allow using extension for connection to Draritix Cloud.
    /// </summary>
    public const string ProviderDraritixCloud = "ProviderDraritixCloud";

    /// <summary>
    /// Allow using extension for connection to Draritix CloudOAuth.
    /// </summary>
    public const string ProviderDraritixCloudOAuth = "ProviderDraritixCloudOAuth";

    /// <summary>
    /// Allow using extension for connection to DraritixComposition for PowerPoint.
    /// </summary>
    public const string ProviderDraritixCompositionForPowerPoint = "ProviderDraritixCompositionForPowerPoint";

    /// <summary>
    /// Allow using extension for connection to Draritix Composition for Word.
    /// </summary>
    public const string ProviderDraritixCompositionForWord = "ProviderDraritixCompositionForWord";

    /// <summary>
    /// Allow using extension for connection to Draritix Control.
    /// </summary>
    public const string ProviderDraritixControl = "ProviderDraritixControl";

    /// <summary>
    /// Allow using extension for connection to Draritix CustomerService.
    /// </summary>
    public const string ProviderDraritixCustomerService = "ProviderDraritixCustomerService";

    /// <summary>
    /// Allow using extension for connection to Draritix DataCache.
    /// </summary>
    public const string ProviderObtaRelCache = "ProviderObtaRelCache";

    /// <summary>
    /// Allow using extension for connection to Draritix DataCloud.
    /// </summary>
    public const string ProviderObtaRelCloud = "ProviderObtaRelCloud";

    /// <summary>
    /// Allow using extension for checking Draritix Estate.
    /// </summary>
    public const string ProviderDraritixEstate = "ProviderDraritixEstate";

    /// <summary>
    /// Allow using extension for connection to Draritix Composition.
    /// </summary>
    public const string ProviderDraritixProducer = "ProviderDraritixProducer";

    /// <summary>
    /// Allow using extension for connection to VisionForOutlook.
    /// </summary>
    public const string ProviderDraritixVisionForOutlook = "ProviderDraritixVisionForOutlook";

    /// <summary>
    /// Allow using extension for connection to Draritix WebService.
    /// </summary>
    public const string ProviderDraritixWebService = "ProviderDraritixWebService";

    /// <summary>
    /// Allow usage of Draritix Credential Servers.
    /// 
    /// [Deprecated]
    /// </summary>
    public const string ProviderDraritixCredentialsServer = "ProviderDraritixCredentialsServer";

    /// <summary>
    /// Allow using extension for connection to Draritix WebhookRegistration.
    /// </summary>
    public const string ProviderDraritixWebhookRegistration = "ProviderDraritixWebhookRegistration";

    /// <summary>
    /// Allow using extension for connection to ION Projects.
    /// </summary>
    public const string ProviderIonProjects = "ProviderIonProjects";

    /// <summary>
    /// Allow using extension for connection to to Jortt v1 API.
    /// </summary>
    public const string ProviderJortt = "ProviderJortt";

    /// <summary>
    /// Allow using extension for connection to Kadaster.
    /// </summary>
    public const string ProviderKadaster = "ProviderKadaster";

    /// <summary>
    /// Allow using extension for connection to Keepass.
    /// </summary>
    public const string ProviderKeePass = "ProviderKeePass";

    /// <summary>
    /// Allow using extension for connection to Knack REST.
    /// </summary>
    public const string ProviderKnack = "ProviderKnack";

    /// <summary>
    /// Allow using extension for connection to KoopNlBwb.
    /// </summary>
    public const string ProviderKoopNlBwb = "ProviderKoopNlBwb";

    /// <summary>
    /// Allow using extension for connection to KoopNlCvdr.
    /// </summary>
    public const string ProviderKoopNlCvdr = "ProviderKoopNlCvdr";

    /// <summary>
    /// Allow using extension for connection to KoopNlEuropeseRichtlijnen.
    /// </summary>
    public const string ProviderKoopNlEuropeseRichtlijnen = "ProviderKoopNlEuropeseRichtlijnen";

    /// <summary>
    /// Allow using extension for connection to KoopNlOfficielePublicaties.
    /// </summary>
    public const string ProviderKoopNlOfficielePublicaties = "ProviderKoopNlOfficielePublicaties";

    /// <summary>
    /// Allow using extension for connection to KoopNlPlooi.
    /// </summary>
    public const string ProviderKoopNlPlooi = "ProviderKoopNlPlooi";

    /// <summary>
    /// Allow using extension for connection to KoopNlPucOpenData.
    /// </summary>
    public const string ProviderKoopNlPucOpenData = "ProviderKoopNlPucOpenData";

    /// <summary>
    /// Allow using extension for connection to KoopNlSamenwerkendeCatalogi.
    /// </summary>
    public const string ProviderKoopNlSamenwerkendeCatalogi = "ProviderKoopNlSamenwerkendeCatalogi";

    /// <summary>
    /// Allow using extension for connection to KoopNlSgDigitaal.
    /// </summary>
    public const string ProviderKoopNlSgDigitaal = "ProviderKoopNlSgDigitaal";

    /// <summary>
    /// Allow using extension for connection to KoopNlStaatsalmanak.
    /// </summary>
    public const string ProviderKoopNlStaatsalmanak = "ProviderKoopNlStaatsalmanak";

    /// <summary>
    /// Allow using extension for connection to KoopNlTuchtrecht.
    /// </summary>
    public const string ProviderKoopNlTuchtrecht = "ProviderKoopNlTuchtrecht";

    /// <summary>
    /// Allow using extension for connection to KoopNlVerdragenbank.
    /// </summary>
    public const string ProviderKoopNlVerdragenbank = "ProviderKoopNlVerdragenbank";

    /// <summary>
    /// Allow using extension for connection to KoopNlWetgevingskader.
    /// </summary>
    public const string ProviderKoopNlWetgevingskader = "ProviderKoopNlWetgevingskader";

    /// <summary>
    /// Allow using extension for connection to Draritix LastResort.
    /// </summary>
    public const string ProviderLastResort = "ProviderLastResort";

    /// <summary>
    /// Allow using extension for connection to Draritix LastResortOnWindows.
    /// </summary>
    public const string ProviderLastResortOnWindows = "ProviderLastResortOnWindows";

    /// <summary>
    /// Allow using extension for connection to LDAP (DNS, XML).
    /// </summary>
    public const string ProviderLdap = "ProviderLdap";

    /// <summary>
    /// Allow using extension for connection to LeadDesk API.
    /// </summary>
    public const string ProviderLeadDesk = "ProviderLeadDesk";

    /// <summary>
    /// Allow using extension for connection to LinkedIn REST api v2.
    /// </summary>
    public const string ProviderLinkedIn = "ProviderLinkedIn";

    /// <summary>
    /// Allow using extension for connection to Localazy REST api v1.
    /// </summary>
    public const string ProviderLocalazy = "ProviderLocalazy";

    /// <summary>
    /// Allow using extension for connection to Logging.
    /// </summary>
    public const string ProviderLogging = "ProviderLogging";

    /// <summary>
    /// Allow using extension for connection to LogiusCOR.
    /// </summary>
    public const string ProviderLogiusCor = "ProviderLogiusCor";

    /// <summary>
    /// Allow using extension for connection to loket.nl.
    /// </summary>
    public const string ProviderLoketNlRest = "ProviderLoketNlRest";

    /// <summary>
    /// Allow using extension for connection to Draritix LoketNlSoap.
    /// </summary>
    public const string ProviderLoketNlSoap = "ProviderLoketNlSoap";

    /// <summary>
    /// Allow using extension for connection to Magento REST.
    /// </summary>
    public const string ProviderMagento = "ProviderMagento";

    /// <summary>
    /// Allow using extension for connection to Mail.
    /// </summary>
    public const string ProviderMail = "ProviderMail";

    /// <summary>
    /// Allow using extension for connection to MailChimp API v3.
    /// </summary>
    public const string ProviderMailChimp = "ProviderMailChimp";

    /// <summary>
    /// Allow using extension for transformation of source values to target values.
    /// </summary>
    public const string ProviderMapping = "ProviderMapping";

    /// <summary>
    /// Allow using extension for connection to Matomo REST (1.12).
    /// </summary>
    public const string ProviderMatomo = "ProviderMatomo";

    /// <summary>
    /// Allow using extension for connection to DeepL API v2.
    /// </summary>
    public const string ProviderDeepL = "ProviderDeepL";

    /// <summary>
    /// Allow using extension for connection to Stripo API v1.
    /// </summary>
    public const string ProviderStripo = "ProviderStripo";

    /// <summary>
    /// Allow using extension for connection to Mendix REST api v2.
    /// </summary>
    public const string ProviderMendix = "ProviderMendix";

    /// <summary>
    /// Allow using extension for connection to Microsoft One Notes cloud service.
    /// </summary>
    public const string ProviderMicrosoftCloudOneNote = "ProviderMicrosoftCloudOneNote";

    /// <summary>
    /// Allow using extension for connection to Microsoft Graph API v1.0.
    /// </summary>
    public const string ProviderMicrosoftGraph = "ProviderMicrosoftGraph";

    /// <summary>
    /// Allow using extension for connection to Minox.
    /// </summary>
    public const string ProviderMinox = "ProviderMinox";

    /// <summary>
    /// Allow using extension for connection to MKG API.
    /// </summary>
    public const string ProviderMkg = "ProviderMkg";

    /// <summary>
    /// Allow using extension for connection to Mollie API v2.
    /// </summary>
    public const string ProviderMollie = "ProviderMollie";

    /// <summary>
    /// Allow using extension for connection to Moneybird API v3.
    /// </summary>
    public const string ProviderMoneybird = "ProviderMoneybird";

    /// <summary>
    /// Allow using extension for connection to MongoDB API.
    /// </summary>
    public const string ProviderMongoDb = "ProviderMongoDb";

    /// <summary>
    /// Allow using extension for connection to MicrosoftMySql API.
    /// </summary>
    public const string ProviderMySql = "ProviderMySql";

    /// <summary>
    /// Allow using extension for connection to NASA REST API v1.
    /// </summary>
    public const string ProviderNasa = "ProviderNasa";

    /// <summary>
    /// Allow using extension for connection to Nedap People Planner.
    /// </summary>
    public const string ProviderNedapPep = "ProviderNedapPep";

    /// <summary>
    /// Allow using extension for connection to NetSuite REST API.
    /// </summary>
    public const string ProviderNetSuite = "ProviderNetSuite";

    /// <summary>
    /// Allow using extension for connection to Nextcloud REST (2.0).
    /// </summary>
    public const string ProviderNextcloud = "ProviderNextcloud";

    /// <summary>
    /// Allow using extension for connection to Nimble REST v1.
    /// </summary>
    public const string ProviderNimble = "ProviderNimble";

    /// <summary>
    /// Allow using extension for connection to NmbrsNl (Dutch payroll).
    /// </summary>
    public const string ProviderNmbrsNl = "ProviderNmbrsNl";

    /// <summary>
    /// Allow using extension for connection to NmbrsRest (Dutch payroll).
    /// </summary>
    public const string ProviderNmbrsRest = "ProviderNmbrsRest";

    /// <summary>
    /// Allow using extension for connection to NotAvailable.
    /// </summary>
    public const string ProviderNotAvailable = "ProviderNotAvailable";

    /// <summary>
    /// Allow using extension for connection to Notubiz REST api v3.
    /// </summary>
    public const string ProviderNotubiz = "ProviderNotubiz";

    /// <summary>
    /// Allow using extension for connection to OAuth2CredentialsServer.
    /// </summary>
    public const string ProviderOAuthCredentialsServer = "ProviderOAuthCredentialsServer";

    /// <summary>
    /// Allow using extension for connection to OAuthHeadless.
    /// </summary>
    public const string ProviderOAuthHeadless = "ProviderOAuthHeadless";

    /// <summary>
    /// Allow using extension for connection to OAuthWebBrowser.
    /// </summary>
    public const string ProviderOAuthWebBrowser = "ProviderOAuthWebBrowser";

    /// <summary>
    /// Allow using extension for connection to OAuthWindowsForms.
    /// </summary>
    public const string ProviderOAuthWindowsForms = "ProviderOAuthWindowsForms";

    /// <summary>
    /// Allow using extension for connection to Octopus REST.
    /// </summary>
    public const string ProviderOctopus = "ProviderOctopus";

    /// <summary>
    /// Allow using extension for connection to OData.
    /// </summary>
    public const string ProviderOdata = "ProviderOdata";

    /// <summary>
    /// Allow using extension for connection to Oracle core provider via ODBC.
    /// </summary>
    public const string ProviderOdbc = "ProviderOdbc";

    /// <summary>
    /// Allow using extension for connection to Odoo API.
    /// </summary>
    public const string ProviderOdoo = "ProviderOdoo";

    /// <summary>
    /// Allow using extension for connection to OpenArch.
    /// </summary>
    public const string ProviderOpenArch = "ProviderOpenArch";

    /// <summary>
    /// Allow using extension for connection to OpenBesluitvorming.
    /// </summary>
    public const string ProviderOpenBesluitvorming = "ProviderOpenBesluitvorming";

    /// <summary>
    /// Allow using extension for connection to Open Exchange Rates.
    /// </summary>
    public const string ProviderOpenExchangeRates = "ProviderOpenExchangeRates";

    /// <summary>
    /// Allow using extension for connection to OpenOnderwijsData.
    /// </summary>
    public const string ProviderOpenOnderwijsData = "ProviderOpenOnderwijsData";

    /// <summary>
    /// Allow using extension for connection to OpenSpendingNl.
    /// </summary>
    public const string ProviderOpenSpendingNl = "ProviderOpenSpendingNl";

    /// <summary>
    /// Allow using extension for connection to Oracle packages.
    /// </summary>
    public const string ProviderOracleCore = "ProviderOracleCore";

    /// <summary>
    /// Allow using extension for connection to OracleLegacy API.
    /// </summary>
    public const string ProviderOracleLegacy = "ProviderOracleLegacy";

    /// <summary>
    /// Allow using extension for connection to OracleManaged API.
    /// </summary>
    public const string ProviderOracleManaged = "ProviderOracleManaged";

    /// <summary>
    /// Allow using extension for connection to OS for retrieving directories, files and processes.
    /// </summary>
    public const string ProviderOs = "ProviderOs";

    /// <summary>
    /// Allow using extension for connection to ossus.
    /// </summary>
    public const string ProviderOssus = "ProviderOssus";

    /// <summary>
    /// Allow using extension for connection to Microsoft Outlook.
    /// </summary>
    public const string ProviderOutlook = "ProviderOutlook";

    /// <summary>
    /// Allow using extension for connection to OverheidIo.
    /// </summary>
    public const string ProviderOverheidIo = "ProviderOverheidIo";

    /// <summary>
    /// Allow using extension for connection to PayPal.
    /// </summary>
    public const string ProviderPayPal = "ProviderPayPal";

    /// <summary>
    /// Allow using extension for connection to Pinterest REST API v5.
    /// </summary>
    public const string ProviderPinterest = "ProviderPinterest";

    /// <summary>
    /// Allow using extension for connection to PipeDrive API.
    /// </summary>
    public const string ProviderPipeDrive = "ProviderPipeDrive";

    /// <summary>
    /// Allow using extension for connection to Podio REST.
    /// </summary>
    public const string ProviderPodio = "ProviderPodio";

    /// <summary>
    /// Allow using extension for connection to PostgreSql API.
    /// </summary>
    public const string ProviderPostgreSql = "ProviderPostgreSql";

    /// <summary>
    /// Allow using extension for connection to Postman.
    /// </summary>
    public const string ProviderPostman = "ProviderPostman";

    /// <summary>
    /// Allow using extension for connection to ProAccount.
    /// </summary>
    public const string ProviderProActive = "ProviderProActive";

    /// <summary>
    /// Allow using extension for connection to Dutch vehicle and driver registry.
    /// </summary>
    public const string ProviderRdwNl = "ProviderRdwNl";

    /// <summary>
    /// Allow using extension for connection to Reeleezee.
    /// </summary>
    public const string ProviderReeleezee = "ProviderReeleezee";

    /// <summary>
    /// Allow using extension for connection to RijkswaterstaatNl.
    /// </summary>
    public const string ProviderRijkswaterstaatNl = "ProviderRijkswaterstaatNl";

    /// <summary>
    /// Allow using extension for connection to Robaws API v2.
    /// </summary>
    public const string ProviderRobaws = "ProviderRobaws";

    /// <summary>
    /// Allow using extension for connection to Roller OData v4.
    /// </summary>
    public const string ProviderRoller = "ProviderRoller";

    /// <summary>
    /// Allow using extension for retrieval of RSS feeds.
    /// </summary>
    public const string ProviderRss = "ProviderRss";

    /// <summary>
    /// Allow using extension for connection to Salesforce SOAP & REST.
    /// </summary>
    public const string ProviderSalesforce = "ProviderSalesforce";

    /// <summary>
    /// Allow using extension for connection to Sftp.
    /// </summary>
    public const string ProviderSftp = "ProviderSftp";

    /// <summary>
    /// Allow using extension for connection to Sie.
    /// </summary>
    public const string ProviderSie = "ProviderSie";

    /// <summary>
    /// Allow using extension for connection to SilverEssence.
    /// </summary>
    public const string ProviderSilverEssence = "ProviderSilverEssence";

    /// <summary>
    /// Allow using extension for connection to Simplicate v2.
    /// </summary>
    public const string ProviderSimplicate = "ProviderSimplicate";

    /// <summary>
    /// Allow using extension for connection to Slack (Admin API).
    /// </summary>
    public const string ProviderSlack = "ProviderSlack";

    /// <summary>
    /// Allow using extension for connection to SnelStart REST v2 API.
    /// </summary>
    public const string ProviderSnelStart = "ProviderSnelStart";

    /// <summary>
    /// Allow using extension for connection to SQL Server API.
    /// </summary>
    public const string ProviderSqlServer = "ProviderSqlServer";

    /// <summary>
    /// Allow using extension for connection to Sqlite API.
    /// </summary>
    public const string ProviderSqlite = "ProviderSqlite";

    /// <summary>
    /// Allow using extension for connection to StackExchange.
    /// </summary>
    public const string ProviderStackExchange = "ProviderStackExchange";

    /// <summary>
    /// Allow using extension for connection to SwiftMt940Rabo.
    /// </summary>
    public const string ProviderSwiftMt940Rabo = "ProviderSwiftMt940Rabo";

    /// <summary>
    /// Allow using extension for connection to TeamViewer.
    /// </summary>
    public const string ProviderTeamViewer = "ProviderTeamViewer";

    /// <summary>
    /// Allow using extension for connection to Teamleader Focus.
    /// </summary>
    public const string ProviderTeamleaderFocus = "ProviderTeamleaderFocus";

    /// <summary>
    /// Allow using extension for connection to Teamleader Orbit regular API.
    /// </summary>
    public const string ProviderTeamleaderOrbitRegularApi = "ProviderTeamleaderOrbitRegularApi";

    /// <summary>
    /// Allow using extension for connection to Teamleader Orbit reporting API.
    /// </summary>
    public const string ProviderTeamleaderOrbitReportingApi = "ProviderTeamleaderOrbitReportingApi";

    /// <summary>
    /// Allow using extension for connection to Teradata API.
    /// </summary>
    public const string ProviderTeradata = "ProviderTeradata";

    /// <summary>
    /// Allow using extension for connection to TimeChimp.
    /// </summary>
    public const string ProviderTimeChimp = "ProviderTimeChimp";

    /// <summary>
    /// Allow using extension for connection to Tixly private API.
    /// </summary>
    public const string ProviderTixly = "ProviderTixly";

    /// <summary>
    /// Allow using extension for connection to TransusWebsite.
    /// </summary>
    public const string ProviderTransus = "ProviderTransus";

    /// <summary>
    /// Allow using extension for connection to TweedeKamerNl.
    /// </summary>
    public const string ProviderTweedeKamerNl = "ProviderTweedeKamerNl";

    /// <summary>
    /// Allow using extension for connection to Twinfield.
    /// </summary>
    public const string ProviderTwinField = "ProviderTwinField";

    /// <summary>
    /// Allow using extension for connection to Twitter REST API v1.1 and v2.0.
    /// </summary>
    public const string ProviderTwitter = "ProviderTwitter";

    /// <summary>
    /// Allow using extension for connection to OASIS XML.
    /// </summary>
    public const string ProviderUbl20 = "ProviderUbl20";

    /// <summary>
    /// Allow using extension for connection to OASIS XML.
    /// </summary>
    public const string ProviderUbl21 = "ProviderUbl21";

    /// <summary>
    /// Allow using extension for connection to UniversalSqlMsTds API.
    /// </summary>
    public const string ProviderUniversalSqlMsTds = "ProviderUniversalSqlMsTds";

    /// <summary>
    /// Allow using extension for connection to UniversalSqlMySql API.
    /// </summary>
    public const string ProviderUniversalSqlMySql = "ProviderUniversalSqlMySql";

    /// <summary>
    /// Allow using extension for connection to UniversalSqlPostgreSql API.
    /// </summary>
    public const string ProviderUniversalSqlPostgreSql = "ProviderUniversalSqlPostgreSql";

    /// <summary>
    /// Allow using extension for connection to Vies.
    /// </summary>
    public const string ProviderVies = "ProviderVies";

    /// <summary>
    /// Allow using extension for connection to VirusTotal.
    /// </summary>
    public const string ProviderVirusTotal = "ProviderVirusTotal";

    /// <summary>
    /// Allow using extension for connection to AccountView.
    /// </summary>
    public const string ProviderVismaAccountView = "ProviderVismaAccountView";

    /// <summary>
    /// Allow using extension for connection to AccountView.NET.
    /// </summary>
    public const string ProviderVismaAccountViewNet = "ProviderVismaAccountViewNet";

    /// <summary>
    /// Allow using extension for connection to VismaEAccounting.
    /// </summary>
    public const string ProviderVismaEAccounting = "ProviderVismaEAccounting";

    /// <summary>
    /// Allow using extension for connection to Visma.net.
    /// </summary>
    public const string ProviderVismaNet = "ProviderVismaNet";

    /// <summary>
    /// Allow using extension for connection to VismaSevera.
    /// </summary>
    public const string ProviderVismaSevera = "ProviderVismaSevera";

    /// <summary>
    /// Allow using extension for connection to Wikipedia API v1.
    /// </summary>
    public const string ProviderWikipedia = "ProviderWikipedia";

    /// <summary>
    /// Allow using extension for connection to WMI.
    /// </summary>
    public const string ProviderWmi = "ProviderWmi";

    /// <summary>
    /// Allow using extension for connection to X12 parser with support for HIPAA 4010 X12 2000.
    /// </summary>
    public const string ProviderX12 = "ProviderX12";

    /// <summary>
    /// Allow using extension for connection to Xml.
    /// </summary>
    public const string ProviderXml = "ProviderXml";

    /// <summary>
    /// Allow using extension for connection to XmlAuditfileCashRegisters.
    /// </summary>
    public const string ProviderXmlAuditfileCashRegisters = "ProviderXmlAuditfileCashRegisters";

    /// <summary>
    /// Allow using extension for connection to XmlAuditfileFinancial.
    /// </summary>
    public const string ProviderXmlAuditfileFinancial = "ProviderXmlAuditfileFinancial";

    /// <summary>
    /// Allow using extension for connection to XmlAuditfileSalary.
    /// </summary>
    public const string ProviderXmlAuditfileSalary = "ProviderXmlAuditfileSalary";

    /// <summary>
    /// Allow using extension for connection to YouTrack REST.
    /// </summary>
    public const string ProviderYouTrack = "ProviderYouTrack";

    /// <summary>
    /// Allow using extension for connection to Yuki.
    /// </summary>
    public const string ProviderYuki = "ProviderYuki";

    /// <summary>
    /// Allow using extension for connection to Zendesk REST.
    /// </summary>
    public const string ProviderZendesk = "ProviderZendesk";

    /// <summary>
    /// Allow using extension for connection to Zoom REST api v2.
    /// </summary>
    public const string ProviderZoom = "ProviderZoom";

    /// <summary>
    /// Allow using extension for connection to Statuspage API v1.
    /// </summary>
    public const string ProviderStatuspage = "ProviderStatuspage";

    /// <summary>
    /// Allow using extension for connection to Waypoint REST.
    /// </summary>
    public const string ProviderWaypoint = "ProviderWaypoint";

    /// <summary>
    /// Allow using extension for connection to Smartsheet API v2.
    /// </summary>
    public const string ProviderSmartsheet = "ProviderSmartsheet";

    /// <summary>
    /// Allow using extension for connection to Webflow API v2.
    /// </summary>
    public const string ProviderWebflow = "ProviderWebflow";

    /// <summary>
    /// Allow using extension to table-valued functions within CyteMex.
    /// </summary>
    public const string UdfCyteMex = "UdfCyteMex";

    /// <summary>
    /// Allow using extension to table-valued functions within ECB Exchange Rates.
    /// </summary>
    public const string UdfEcbExchangeRates = "UdfEcbExchangeRates";

    /// <summary>
    /// Allow using extension to table-valued functions for Eol AccountPayables.
    /// </summary>
    public const string UdfEolAccountPayables = "UdfEolAccountPayables";

    /// <summary>
    /// Allow using extension to table-valued functions for Eol AccountReceivables.
    /// </summary>
    public const string UdfEolAccountReceivables = "UdfEolAccountReceivables";

    /// <summary>
    /// Allow using extension to table-valued functions for Eol Assets.
    /// </summary>
    public const string UdfEolAssets = "UdfEolAssets";

    /// <summary>
    /// Allow using extension to table-valued functions for Eol GeneralLedger.
    /// </summary>
    public const string UdfEolGeneralLedger = "UdfEolGeneralLedger";

    /// <summary>
    /// Allow using extension to table-valued functions for Eol Items.
    /// </summary>
    public const string UdfEolItems = "UdfEolItems";

    /// <summary>
    /// Allow using extension to table-valued functions for Eol Manufacturing.
    /// </summary>
    public const string UdfEolManufacturing = "UdfEolManufacturing";

    /// <summary>
    /// Allow using extension to table-valued functions for Eol Projects.
    /// </summary>
    public const string UdfEolProjects = "UdfEolProjects";

    /// <summary>
    /// Allow using extension to table-valued functions for Eol Salaries.
    /// </summary>
    public const string UdfEolSalaries = "UdfEolSalaries";

    /// <summary>
    /// Allow using extension to table-valued functions for Eol Standard.
    /// </summary>
    public const string UdfEolStandard = "UdfEolStandard";

    /// <summary>
    /// Allow using extension to table-valued functions for Eol Trade.
    /// </summary>
    public const string UdfEolTrade = "UdfEolTrade";

    /// <summary>
    /// Allow using extension to table-valued functions for Eol Upload.
    /// </summary>
    public const string UdfEolUpload = "UdfEolUpload";

    /// <summary>
    /// Allow using extension to table-valued functions within Facebook.
    /// </summary>
    public const string UdfFacebook = "UdfFacebook";

    /// <summary>
    /// Allow using extension to table-valued functions within Freshdesk.
    /// </summary>
    public const string UdfFreshdesk = "UdfFreshdesk";

    /// <summary>
    /// Allow using extension to table-valued functions within JiraCloud.
    /// </summary>
    public const string UdfJiraCloud = "UdfJiraCloud";

    /// <summary>
    /// Allow using extension to table-valued functions within Kadaster.
    /// </summary>
    public const string UdfKadaster = "UdfKadaster";

    /// <summary>
    /// Allow using extension to table-valued functions within LoketNlSoap.
    /// </summary>
    public const string UdfLoketNlSoap = "UdfLoketNlSoap";

    /// <summary>
    /// Allow using extension to table-valued functions within UdfModel.
    /// </summary>
    public const string UdfModel = "UdfModel";

    /// <summary>
    /// Allow using extension to table-valued functions within Nmbrs.
    /// </summary>
    public const string UdfNmbrs = "UdfNmbrs";

    /// <summary>
    /// Allow using extension to table-valued functions within Octopus.
    /// </summary>
    public const string UdfOctopus = "UdfOctopus";

    /// <summary>
    /// Allow using extension to table-valued functions within Odoo.
    /// </summary>
    public const string UdfOdoo = "UdfOdoo";

    /// <summary>
    /// Allow using extension to table-valued functions within Open Exchange Rates.
    /// </summary>
    public const string UdfOpenExchangeRates = "UdfOpenExchangeRates";

    /// <summary>
    /// Allow using extension to table-valued functions for Producer.
    /// </summary>
    public const string UdfProducer = "UdfProducer";

    /// <summary>
    /// Allow using extension to table-valued functions within RDW.
    /// </summary>
    public const string UdfRdwNl = "UdfRdwNl";

    /// <summary>
    /// Allow using extension to table-valued functions within Salesforce.
    /// </summary>
    public const string UdfSalesforce = "UdfSalesforce";

    /// <summary>
    /// Allow using extension to table-valued functions within Sql.
    /// </summary>
    public const string UdfSql = "UdfSql";

    /// <summary>
    /// Allow using extension to standard table-valued functions.
    /// </summary>
    public const string UdfStandard = "UdfStandard";

    /// <summary>
    /// Allow using extension to table-valued functions within Draritix Sync.
    /// </summary>
    public const string UdfSync = "UdfSync";

    /// <summary>
    /// Allow using extension to table-valued functions for Teamleader.
    /// </summary>
    public const string UdfTeamleader = "UdfTeamleader";

    /// <summary>
    /// Allow using extension to table-valued functions for Vision.
    /// </summary>
    public const string UdfVision = "UdfVision";

    /// <summary>
    /// Allow using extension to table-valued functions Visma.net Financials.
    /// </summary>
    public const string UdfVismaNetFinancials = "UdfVismaNetFinancials";

    /// <summary>
    /// Allow using extension to table-valued functions for VismaSevera.
    /// </summary>
    public const string UdfVismaSevera = "UdfVismaSevera";

    /// <summary>
    /// Allow using extension to table-valued functions for Wikipedia.
    /// </summary>
    public const string UdfWikipedia = "UdfWikipedia";

    /// <summary>
    /// Allow using Arabic language.
    /// </summary>
    public const string UiLanguageAr = "UiLanguageAr";

    /// <summary>
    /// Allow using Czech language.
    /// </summary>
    public const string UiLanguageCs = "UiLanguageCs";

    /// <summary>
    /// Allow using Danish language.
    /// </summary>
    public const string UiLanguageDa = "UiLanguageDa";

    /// <summary>
    /// Allow using German language.
    /// </summary>
    public const string UiLanguageDe = "UiLanguageDe";

    /// <summary>
    /// Allow using English language.
    /// </summary>
    public const string UiLanguageEn = "UiLanguageEn";

    /// <summary>
    /// Allow using Spanish language.
    /// </summary>
    public const string UiLanguageEs = "UiLanguageEs";

    /// <summary>
    /// Allow using Finnish language.
    /// </summary>
    public const string UiLanguageFi = "UiLanguageFi";

    /// <summary>
    /// Allow using French language.
    /// </summary>
    public const string UiLanguageFr = "UiLanguageFr";

    /// <summary>
    /// Allow using Hindi language.
    /// </summary>
    public const string UiLanguageHi = "UiLanguageHi";

    /// <summary>
    /// Allow using Italian language.
    /// </summary>
    public const string UiLanguageIt = "UiLanguageIt";

    /// <summary>
    /// Allow using Japanese language.
    /// </summary>
    public const string UiLanguageJa = "UiLanguageJa";

    /// <summary>
    /// Allow using Korean language.
    /// </summary>
    public const string UiLanguageKo = "UiLanguageKo";

    /// <summary>
    /// Allow using Norwegian Bokmål language.
    /// </summary>
    public const string UiLanguageNb = "UiLanguageNb";

    /// <summary>
    /// Allow using Dutch language.
    /// </summary>
    public const string UiLanguageNl = "UiLanguageNl";

    /// <summary>
    /// Allow using Polish language.
    /// </summary>
    public const string UiLanguagePl = "UiLanguagePl";

    /// <summary>
    /// Allow using Portuguese language.
    /// </summary>
    public const string UiLanguagePt = "UiLanguagePt";

    /// <summary>
    /// Allow using Russian language.
    /// </summary>
    public const string UiLanguageRu = "UiLanguageRu";

    /// <summary>
    /// Allow using Swedish language.
    /// </summary>
    public const string UiLanguageSv = "UiLanguageSv";

    /// <summary>
    /// Allow using Chinese language.
    /// </summary>
    public const string UiLanguageZh = "UiLanguageZh";

    /// <summary>
    /// Allow using an accountant read only for an independent company not member of the same group (if divording in groups).
    /// </summary>
    public const string UserTypeAccountantReadAccessAssociatedIndependentCompany = "UserTypeAccountantReadAccessAssociatedIndependentCompany";

    /// <summary>
    /// Allow using an accountant read/write for an independent company not member of the same group (if divording in groups).
    /// </summary>
    public const string UserTypeAccountantReadWriteAccessAssociatedIndependentCompany = "UserTypeAccountantReadWriteAccessAssociatedIndependentCompany";

    /// <summary>
    /// Allow using a consultant.
    /// </summary>
    public const string UserTypeConsultant = "UserTypeConsultant";

    /// <summary>
    /// Allow using a designer.
    /// </summary>
    public const string UserTypeDesigner = "UserTypeDesigner";

    /// <summary>
    /// Allow using a legal entity.
    /// </summary>
    public const string UserTypeFormLegalEntity = "UserTypeFormLegalEntity";

    /// <summary>
    /// Allow using a no legal entity.
    /// </summary>
    public const string UserTypeFormNoLegalEntity = "UserTypeFormNoLegalEntity";

    /// <summary>
    /// Allow using a hosting user type.
    /// </summary>
    public const string UserTypeHosting = "UserTypeHosting";

    /// <summary>
    /// Allow using a larger industry accountant.
    /// </summary>
    public const string UserTypeIndustryAccountantLarge = "UserTypeIndustryAccountantLarge";

    /// <summary>
    /// Allow using a smaller industry accountant.
    /// </summary>
    public const string UserTypeIndustryAccountantSmall = "UserTypeIndustryAccountantSmall";

    /// <summary>
    /// Allow using an entrepreneur.
    /// </summary>
    public const string UserTypeIndustryEntrepreneur = "UserTypeIndustryEntrepreneur";

    /// <summary>
    /// Allow using a user of the software vendor.
    /// 
    /// [Deprecated]
    /// </summary>
    public const string UserTypeDraritix = "UserTypeDraritix";

    /// <summary>
    /// Allow using an OEM user.
    /// </summary>
    public const string UserTypeOem = "UserTypeOem";

    /// <summary>
    /// Allow using a consultant of the software vendor.
    /// 
    /// [Deprecated]
    /// </summary>
    public const string UserTypeUser = "UserTypeUser";

    /// <summary>
    /// Allow using online assistance.
    /// </summary>
    public const string VariousOnlineAssistance = "VariousOnlineAssistance";

    /// <summary>
    /// Allow using email assistance.
    /// </summary>
    public const string VariousEmailAssistance = "VariousEmailAssistance";

    /// <summary>
    /// Allow using phone assistance.
    /// </summary>
    public const string VariousPhoneAssistance = "VariousPhoneAssistance";

    /// <summary>
    /// License conditional signer code UK English.
    ///</summary>
    public const string LicenseSubscriptionSoftwareEnglish = "LicenseSubscriptionSoftwareEnglish";
}
