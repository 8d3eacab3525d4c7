/*
 * Keeps a fixed, in-memory catalogue of products and answers lookups against it. Each product's
 * display name is a public string constant, and each product is a private static Product built
 * from a long list of positional arguments. A dictionary keyed by those names ties the two
 * together, and all three public methods read only that dictionary: one finds a product by exact
 * name, one scans for a deliverable code, and one copies out every entry. C# runs static field
 * initializers in the order they are written, so the product fields must stay above the
 * dictionary, or it would be filled with nulls.
 */
using System.Collections.Generic;
using System.Linq;


namespace Draritix.Basics;

/// <summary />
public class ProductNames
{
    #region Constantes

    /// <summary />
    public const string GetMyReport = "Draritix Get My Report for Exact Online";
    
    /// <summary />
    public const string DraritixAuthenticator = "Draritix Authenticator";

    /// <summary />
    public const string DraritixKeychain = "Draritix Keychain";

    /// <summary />
    public const string DraritixBridgeConnectorsForPowerBi = "Draritix Bridge Connectors for Power BI";

    /// <summary />
    public const string DraritixBridgeForPowerBiUsers = "Draritix Bridge for Power BI Users";
    
    /// <summary />
    public const string DraritixBridgeForDevelopers   = "Draritix Bridge for Developers";

    /// <summary />
    public const string DraritixAppOnline             = "Draritix App Online";

    /// <summary />
    public const string DraritixOnlineSqlEditor = "Draritix Online SQL Editor";

    /// <summary />
    public const string DraritixBridgeOnline = "Draritix Bridge Online";

    /// <summary />
    public const string DraritixBridgeOnlineSamples = "Draritix Bridge Online Samples";

    /// <summary />
    public const string DraritixCloud = "Draritix Cloud";

    /// <summary />
    public const string ObtaRelComparer = "Draritix Data Comparer";

    /// <summary />
    public const string ObtaRelCache = "Draritix Data Cache";

    /// <summary />
    public const string ObtaRelReplicator = "Draritix Data Replicator";

    /// <summary />
    public const string DraritixMasterDataManagement = "Draritix Master Data Management";

    /// <summary />
    public const string ObtaRelGuard = "Draritix Data Guard";
    
    /// <summary />
    public const string DraritixCloudScheduler = "Draritix Cloud Scheduler";

    /// <summary />
    public const string DraritixWaypoint = "Draritix Waypoint";

    /// <summary />
    public const string DraritixCompositionForWord = "Draritix Composition for Word";

    /// <summary />
    public const string DraritixCompositionForPowerPoint = "Draritix Composition for PowerPoint";

    /// <summary />
    public const string DraritixControlForExcel = "Draritix Control for Excel";

    /// <summary />
    public const string DraritixCustomerService = "Draritix Customer Service";

    /// <summary />
    public const string DraritixLicenseService = "Draritix Licence Service";

    /// <summary />
    public const string ObtaRelAccessPoint = "Draritix Data Access Point";

    /// <summary />
    public const string ObtaRelHub = "Draritix Data Hub";

    /// <summary />
    public const string DraritixEstate = "Draritix Estate";

    /// <summary />
    public const string DraritixVision = "Draritix Vision";

    /// <summary />
    public const string ObtaRelHubForWindows = "Draritix Data Hub for Windows";

    /// <summary />
    public const string ObtaRelHubMultiPlatform = "Draritix Data Hub (multi-platform)";

    /// <summary />
    public const string ObtaRelLoader = "Draritix Data Loader";

    /// <summary />
    public const string DraritixOptimizer = "Draritix Optimizer";

    /// <summary />
    public const string DraritixQueryTool = "Draritix Query Tool";

    /// <summary />
    public const string DraritixQueryToolMultiPlatform = "Draritix Query Tool Multi-Platform";

    /// <summary />
    public const string DraritixRuntime = "Draritix Runtime";

    /// <summary />
    public const string Unknown = "Unknown";

    /// <summary />
    public const string DraritixProducer = "Draritix Producer";

    /// <summary />
    public const string DraritixScheduler = "Draritix Scheduler";

    /// <summary />
    public const string DraritixScript = "Draritix Script";

    /// <summary />
    public const string DraritixProxy = "Draritix Proxy";

    /// <summary />
    public const string DraritixWebService = "Draritix Web Service";

    /// <summary />
    public const string DraritixStudio = "Draritix Studio";

    /// <summary />
    public const string DraritixSupportAssistant = "Draritix Support Assistant";

    /// <summary />
    public const string ObtaRelGenerator = "Draritix Data Generator";

    /// <summary />
    public const string DraritixWebhookReceiver = "Draritix Webhook Receiver";

    /// <summary />
    public const string DraritixDaemon = "Draritix Daemon";

    /// <summary />
    public const string DraritixBusinessServer = "Draritix Business Server";

    /// <summary />
    public const string DraritixBusiness = "Draritix Business";

    /// <summary />
    public const string DraritixBuildTool = "Draritix Build Tool";

    /// <summary />
    public const string DraritixEstateForOutlook = "Draritix Estate for Outlook";

    /// <summary />
    public const string DraritixEstateForWindows = "Draritix Estate for Windows";

    /// <summary />
    public const string DraritixBusinessForOutlook = "Draritix Business for Outlook";

    /// <summary />
    public const string DraritixBusinessForWindows = "Draritix Business for Windows";

    /// <summary />
    public const string DraritixProducerWeb = "Draritix Producer Web";

    /// <summary />
    public const string DraritixDrive = "Draritix Drive";

    /// <summary />
    public const string AccessOData = "Draritix Access OData";

    /// <summary />
    public const string DraritixUniversalSql = "Draritix UniversalSQL";

    /// <summary />
    public const string DraritixUniversalSqlServer = "Draritix UniversalSQL Server";

    /// <summary />
    public const string DraritixMcpServer = "Draritix MCP Server";

    /// <summary />
    public const string DraritixCredentialsServer = "Draritix Credentials Server";

    /// <summary />
    public const string DraritixConnect = "Draritix Connect";

    /// <summary />
    public const string DraritixSearch = "Draritix Search";

    /// <summary />
    public const string DraritixDocumentation = "Draritix Documentation";

    /// <summary />
    public const string DraritixStatuspage = "Draritix Statuspage";

    /// <summary />
    public const string DraritixDriveService = "Draritix Drive Service";

    /// <summary />
    public const string ValutaTools = "Valuta Tools";

    /// <summary />
    public const string UnitTest = "Unit Test";

    /// <summary />
    public const string Forums = "Forums";

    /// <summary />
    public const string Chat = "Chat";

    /// <summary />
    public const string OpenArchivaris = "Open Archivaris";

    /// <summary />
    public const string NationalePolitiekeIndex = "Nationale Politieke Index";

    #endregion

    /// <summary />
    private static readonly Product AccessODataProduct = new Product(AccessOData, AccessOData, "accessodata", "Product.Access OData", new string[] {  }, "access-odata", "https://go.vendor.example/doc/draritix-access-odata", "https://go.vendor.example/doc/draritix-access-odata.pdf", ProductPhase.Production, "https://access-odata.vendor.example", false, null, null, null);

    /// <summary />
    private static readonly Product ChatProduct = new Product(Chat, Chat, "unspecified", "Support.Chat", new string[] {  }, null, null, null, ProductPhase.Production, null, false, null, null, null);

    /// <summary />
    private static readonly Product ForumsProduct = new Product(Forums, "forums.vendor.example", "unspecified", "Support.Forums", new string[] {  }, null, null, null, ProductPhase.Production, "https://forums.vendor.example", false, null, null, null);

    /// <summary />
    private static readonly Product GetMyReportProduct = new Product(GetMyReport, "Draritix Get My Report for Exact Online", "getmyreport", "Product.Get My Report", new string[] { "Product.Get My Report.Exact Online", "Uses.Exact Online" }, "get-my-report", "https://go.vendor.example/doc/draritix-get-my-report-for-exact-online", "https://go.vendor.example/doc/draritix-get-my-report-for-exact-online.pdf", ProductPhase.Production, "https://get-my-report.vendor.example", false, null, null, null);

    /// <summary />
    private static readonly Product AppOnlineProduct = new Product(DraritixAppOnline, "Draritix App Online", "cloud", null, new string[] {  }, "draritix-app-online", "https://go.vendor.example/doc/draritix-bridge-online", "https://go.vendor.example/doc/draritix-bridge-online.pdf", ProductPhase.Production, "https://app-online.vendor.example", false, null, null, null);

    /// <summary />
    private static readonly Product AuthenticatorProduct = new Product(DraritixAuthenticator, DraritixAuthenticator, "authenticator", "Product.Authenticator", new string[] { "Uses.Windows" }, "draritix-authenticator", "https://go.vendor.example/doc/draritix-authenticator", "https://go.vendor.example/doc/draritix-authenticator.pdf", ProductPhase.Production, "https://go.vendor.example/download/draritix-authenticator", false, "AUT", "fenladex_cloud_dl_desc_aut", "Second factor for logging on to Draritix products.");

    /// <summary />
    private static readonly Product BridgeConnectorsForPowerBiProduct = new Product("Draritix Bridge Connectors for Power BI", "Draritix Bridge Connectors for Power BI", "bridge", "Product.Bridge Connectors for Power BI", new string[] { "Product.Bridge", "Uses.Power Automate", "Uses.Windows" }, "draritix-bridge-connectors-for-power-bi", null, null, ProductPhase.Dead, "https://go.vendor.example/download/draritix-bridge-connectors-for-power-bi", false, null, null, null);

    /// <summary />
    private static readonly Product BridgeForDevelopersProduct = new Product(DraritixBridgeForDevelopers, "Draritix Bridge for Developers", "bridge", "Product.Bridge for Developers", new string[] { "Uses.Windows" }, "draritix-bridge-for-developers", "https://go.vendor.example/doc/draritix-bridge-for-developers", "https://go.vendor.example/doc/draritix-bridge-for-developers.pdf", ProductPhase.Production, "https://go.vendor.example/download/draritix-bridge-for-developers", false, "BRP", "fenladex_cloud_dl_desc_brp", "ADO.NET provider of Draritix UniversalSQL for developers.");

    /// <summary />
    private static readonly Product BridgeForPowerBiUsersProduct = new Product(DraritixBridgeForPowerBiUsers, "Draritix Bridge for Power BI Users", "bridge", "Product.Bridge for Power BI Users", new string[] { "Product.Bridge", "Uses.Power BI", "Uses.Windows" }, "draritix-bridge-for-power-bi", null, null, ProductPhase.Dead, "https://go.vendor.example/download/draritix-bridge-connectors-for-power-bi", false, null, null, null);

    /// <summary />
    private static readonly Product BridgeOnlineProduct = new Product(DraritixBridgeOnline, "Draritix Bridge Online", "cloud", "Product.Bridge Online", new string[] { "Product.Cloud" }, "draritix-bridge-online", "https://go.vendor.example/doc/draritix-bridge-online", "https://go.vendor.example/doc/draritix-bridge-online.pdf", ProductPhase.Production, "https://bridge-online.vendor.example", false, "BOL", null, null);

    /// <summary />
    private static readonly Product BridgeOnlineSamplesProduct = new Product(DraritixBridgeOnlineSamples, "Draritix Bridge Online Samples", "cloud", null, new string[] {  }, null, null, null, ProductPhase.Production, null, false, "BOLS", "fenladex_cloud_dl_desc_bols", "Source code of a consumer of Draritix Bridge Online.");

    /// <summary />
    private static readonly Product BusinessForOutlookProduct = new Product(DraritixBusinessForOutlook, "Draritix Business for Outlook", "business", "Product.Business for Outlook", new string[] { "Product.Business", "Uses.Outlook", "Uses.Windows" }, "draritix-business-for-outlook", "https://go.vendor.example/doc/draritix-business-for-outlook", "https://go.vendor.example/doc/draritix-business-for-outlook.pdf", ProductPhase.RunOut, "https://go.vendor.example/download/draritix-business-for-outlook", false, "BOK", "fenladex_cloud_dl_desc_bok", "Project, time and invoice management in Microsoft Outlook.");

    /// <summary />
    private static readonly Product BusinessForWindowsProduct = new Product(DraritixBusinessForWindows, "Draritix Business for Windows", "business", "Product.Business for Windows", new string[] { "Product.Business", "Uses.Windows" }, "draritix-business-for-windows", "https://go.vendor.example/doc/draritix-business-for-windows", "https://go.vendor.example/doc/draritix-business-for-windows.pdf", ProductPhase.Production, "https://go.vendor.example/download/draritix-business-for-windows", false, "BAP", "fenladex_cloud_dl_desc_bap", "Project, time and invoice management on Windows.");

    /// <summary />
    private static readonly Product BusinessProduct = new Product(DraritixBusiness, "Draritix Business", "business", null, new string[] { "Product.Business" }, null, null, null, ProductPhase.Production, null, false, null, null, null);

    /// <summary />
    private static readonly Product BusinessServerProduct = new Product(DraritixBusinessServer, "Draritix Business Server", "business", "Product.Business Server", new string[] {  }, "draritix-business-server", "https://go.vendor.example/doc/draritix-business-server", "https://go.vendor.example/doc/draritix-business-server.pdf", ProductPhase.Production, "https://go.vendor.example/download/draritix-business-server", false, "BSR", "fenladex_cloud_dl_desc_bsr", "Server for the background tasks of Draritix Business.");

    /// <summary />
    private static readonly Product BuildToolProduct = new Product(DraritixBuildTool, "Draritix Build Tool", "unspecified", null, new string[] {  }, null, null, null, ProductPhase.Production, null, true, "BT", null, null);

    /// <summary />
    private static readonly Product CloudProduct = new Product(DraritixCloud, "Draritix Cloud", "cloud", "Product.Cloud", new string[] {  }, "draritix-cloud", "https://go.vendor.example/doc/draritix-cloud", "https://go.vendor.example/doc/draritix-cloud.pdf", ProductPhase.Production, "https://cloud.vendor.example", false, "CLD", null, null);

    /// <summary />
    private static readonly Product DataGuardProduct = new Product("Draritix Data Guard", "Draritix Data Guard", "cloud", "Product.Draritix Data Guard", new string[] { "Product.Cloud" }, "draritix-cloud-api", null, null, ProductPhase.Production, null, true, "CAI", null, null);

    /// <summary />
    private static readonly Product DocumentationProduct = new Product("Draritix Documentation", "Draritix Documentation", "cloud", null, new string[] { "Product.Cloud" }, "draritix-cloud", null, null, ProductPhase.Production, "https://documentation.vendor.example", false, "CDO", null, null);

    /// <summary />
    private static readonly Product CloudSchedulerProduct = new Product(DraritixCloudScheduler, "Draritix Cloud Scheduler", "cloud", "Product.Cloud Scheduler", new string[] {  }, "draritix-cloud-scheduler", null, null, ProductPhase.Gathering, null, false, null, null, null);

    /// <summary />
    private static readonly Product SearchProduct = new Product("Draritix Search", "Draritix Search", "cloud", null, new string[] { "Product.Cloud" }, "draritix-cloud", null, null, ProductPhase.Production, "https://search.vendor.example", false, "CSE", null, null);

    /// <summary />
    private static readonly Product StatuspageProduct = new Product("Draritix Statuspage", "Draritix Statuspage", "cloud", null, new string[] { "Product.Cloud" }, "draritix-cloud", null, null, ProductPhase.Production, "https://statuspage.vendor.example", false, "CST", null, null);

    /// <summary />
    private static readonly Product CompositionForPowerPointProduct = new Product(DraritixCompositionForPowerPoint, "Draritix Composition for PowerPoint", "composition", "Product.Composition", new string[] { "Uses.Windows" }, null, null, null, ProductPhase.Dead, null, false, null, null, null);

    /// <summary />
    private static readonly Product CompositionForWordProduct = new Product(DraritixCompositionForWord, "Draritix Composition for Word", "composition", "Product.Composition", new string[] { "Uses.Word", "Uses.Windows" }, "draritix-composition-for-word", "https://go.vendor.example/doc/draritix-composition-for-word", "https://go.vendor.example/doc/draritix-composition-for-word.pdf", ProductPhase.RunOut, "https://go.vendor.example/download/draritix-composition-for-word", false, "CWD", "fenladex_cloud_dl_desc_cwd", "Word add-in that fills documents with data of Draritix applications.");

    /// <summary />
    private static readonly Product ConnectProduct = new Product(DraritixConnect, "Draritix Connect", "cloud", null, new string[] {  }, null, null, null, ProductPhase.Production, null, false, null, null, null);

    /// <summary />
    private static readonly Product ControlForExcelProduct = new Product(DraritixControlForExcel, "Draritix Control for Excel", "control", "Product.Control", new string[] { "Uses.Excel", "Uses.Windows" }, "draritix-control-for-excel", "https://go.vendor.example/doc/draritix-control-for-excel", "https://go.vendor.example/doc/draritix-control-for-excel.pdf", ProductPhase.Production, "https://go.vendor.example/download/draritix-control-for-excel", false, "CEL", "fenladex_cloud_dl_desc_cel", "Excel add-in for reports and updates on cloud platforms.");

    /// <summary />
    private static readonly Product CredentialsServerProduct = new Product(DraritixCredentialsServer, "Draritix Credentials Server", "crdserver", null, new string[] {  }, null, "https://go.vendor.example/doc/draritix-credentials-server", null, ProductPhase.Production, null, false, null, null, null);

    /// <summary />
    private static readonly Product CustomerServiceProduct = new Product(DraritixCustomerService, "Draritix Customer Service", "customerservice", "Product.Customer Service", new string[] {  }, "draritix-customer-service", null, null, ProductPhase.Production, null, true, null, null, null);

    /// <summary />
    private static readonly Product DaemonProduct = new Product(DraritixDaemon, "Draritix Daemon", "customerservice", "Product.Daemon", new string[] {  }, "draritix-daemon", null, null, ProductPhase.Production, null, true, "WRD", null, null);

    /// <summary />
    private static readonly Product DataAccessPointProduct = new Product(ObtaRelAccessPoint, ObtaRelAccessPoint, "dataaccesspoint", "Product.Data Access Point", new string[] {  }, "draritix-data-access-point", "https://go.vendor.example/doc/draritix-data-access-point", "https://go.vendor.example/doc/draritix-data-access-point.pdf", ProductPhase.Production, null, false, "DAP", null, null);

    /// <summary />
    private static readonly Product DataCacheProduct = new Product(ObtaRelCache, ObtaRelCache, "unspecified", null, new string[] {  }, "draritix-data-replicator", null, null, ProductPhase.Production, null, false, null, null, null);

    /// <summary />
    private static readonly Product DataComparerProduct = new Product(ObtaRelComparer, ObtaRelComparer, "unspecified", null, new string[] {  }, null, null, null, ProductPhase.Gathering, null, false, null, null, null);

    /// <summary />
    private static readonly Product DataGeneratorProduct = new Product(ObtaRelGenerator, ObtaRelGenerator, "datagenerator", "Product.Data Generator", new string[] { "Uses.Windows" }, "draritix-data-generator", null, null, ProductPhase.Production, null, true, "DG", null, null);

    /// <summary />
    private static readonly Product DataHubProduct = new Product(ObtaRelHub, ObtaRelHub, "datahub", null, new string[] {  }, "draritix-data-hub", "https://go.vendor.example/doc/draritix-data-hub", "https://go.vendor.example/doc/draritix-data-hub.pdf", ProductPhase.Production, "https://go.vendor.example/download/draritix-data-hub-windows", false, null, null, null);

    /// <summary />
    private static readonly Product DataHubForWindowsProduct = new Product(ObtaRelHubForWindows, ObtaRelHubForWindows, "datahub", "Product.Data Hub", new string[] { "Uses.Windows" }, "draritix-data-hub", "https://go.vendor.example/doc/draritix-data-hub", "https://go.vendor.example/doc/draritix-data-hub.pdf", ProductPhase.RunOut, "https://go.vendor.example/download/draritix-data-hub-windows", false, "HUB", null, null);

    /// <summary />
    private static readonly Product DataHubMultiPlatformProduct = new Product(ObtaRelHubMultiPlatform, ObtaRelHubMultiPlatform, "datahub", "Product.Data Hub", new string[] {  }, "draritix-data-hub", "https://go.vendor.example/doc/draritix-data-hub", "https://go.vendor.example/doc/draritix-data-hub.pdf", ProductPhase.Production, "https://go.vendor.example/download/draritix-data-hub-mp-windows", false, "HBC", "fenladex_cloud_dl_desc_hbc", "Run Draritix UniversalSQL scripts from the command line.");

    /// <summary />
    private static readonly Product DataLoaderProduct = new Product(ObtaRelLoader, ObtaRelLoader, "dataloader", "Product.Data Loader", new string[] { "Uses.Windows" }, "draritix-data-loader", "https://go.vendor.example/doc/draritix-data-loader", "https://go.vendor.example/doc/draritix-data-loader.pdf", ProductPhase.Production, "https://go.vendor.example/download/draritix-data-loader", false, "DLR", "fenladex_cloud_dl_desc_dlr", "Load files and data into a platform, unattended.");

    /// <summary />
    private static readonly Product DriveProduct = new Product(DraritixDrive, DraritixDrive, "drive", null, new string[] {  }, "draritix-drive", null, null, ProductPhase.Production, "https://go.vendor.example/download/draritix-drive", false, "DRV", "fenladex_cloud_dl_desc_drv", "Your cloud platforms as a drive in Windows Explorer.");

    /// <summary />
    private static readonly Product DriveServiceProduct = new Product(DraritixDriveService, DraritixDriveService, "drive", null, new string[] {  }, null, null, null, ProductPhase.Production, null, false, null, null, null);

    /// <summary />
    private static readonly Product EstateProduct = new Product(DraritixEstate, DraritixEstate, "estate", null, new string[] {  }, null, "https://go.vendor.example/doc/draritix-estate", "https://go.vendor.example/doc/draritix-estate.pdf", ProductPhase.RunOut, null, false, null, null, null);

    /// <summary />
    private static readonly Product EstateForOutlookProduct = new Product(DraritixEstateForOutlook, DraritixEstateForOutlook, "estate", "Product.Estate for Outlook", new string[] { "Product.Estate", "Uses.Windows", "Uses.Oracle RDBMS" }, "draritix-estate-for-outlook", "https://go.vendor.example/doc/draritix-estate", "https://go.vendor.example/doc/draritix-estate.pdf", ProductPhase.RunOut, "https://go.vendor.example/download/draritix-estate-for-outlook", false, "EOK", "fenladex_cloud_dl_desc_eok", "Project management for real estate development in Microsoft Outlook.");

    /// <summary />
    private static readonly Product EstateForWindowsProduct = new Product(DraritixEstateForWindows, DraritixEstateForWindows, "estate", "Product.Estate for Windows", new string[] { "Product.Estate", "Uses.Windows", "Uses.Oracle RDBMS" }, "draritix-estate-for-windows", "https://go.vendor.example/doc/draritix-estate", "https://go.vendor.example/doc/draritix-estate.pdf", ProductPhase.RunOut, "https://go.vendor.example/download/draritix-estate-for-windows", false, "EAP", "fenladex_cloud_dl_desc_eap", "Project management for real estate development on Windows.");

    /// <summary />
    private static readonly Product KeychainProduct = new Product(DraritixKeychain, DraritixKeychain, "keychain", null, new string[] {  }, "draritix-keychain", null, null, ProductPhase.Production, null, false, null, null, null);

    /// <summary />
    private static readonly Product LicenseServiceProduct = new Product(DraritixLicenseService, DraritixLicenseService, "customerservice", null, new string[] {  }, null, null, null, ProductPhase.Production, null, true, null, null, null);

    /// <summary />
    private static readonly Product MasterDataManagementProduct = new Product(DraritixMasterDataManagement, DraritixMasterDataManagement, "unspecified", null, new string[] {  }, null, null, null, ProductPhase.Gathering, null, false, null, null, null);

    /// <summary />
    private static readonly Product McpServerProduct = new Product(DraritixMcpServer, DraritixMcpServer, "mcpserver", null, new string[] {  }, null, "https://go.vendor.example/doc/draritix-mcp-server", null, ProductPhase.Production, null, false, "MCP", null, null);

    /// <summary />
    private static readonly Product OnlineSqlEditorProduct = new Product(DraritixOnlineSqlEditor, DraritixOnlineSqlEditor, "unspecified", null, new string[] {  }, null, null, null, ProductPhase.Dead, null, false, null, null, null);

    /// <summary />
    private static readonly Product OptimizerProduct = new Product(DraritixOptimizer, DraritixOptimizer, "optimizer", "Product.Optimizer", new string[] { "Uses.Windows" }, "draritix-optimizer", null, null, ProductPhase.RunOut, "https://go.vendor.example/download/draritix-optimizer", false, "OPT", "fenladex_cloud_dl_desc_opt", "Analyses and improves .NET assemblies.");

    /// <summary />
    private static readonly Product ProducerProduct = new Product(DraritixProducer, DraritixProducer, "studio", null, new string[] {  }, null, null, null, ProductPhase.Production, "https://go.vendor.example/download/draritix-studio", false, null, null, null);

    /// <summary />
    private static readonly Product ProducerWebProduct = new Product(DraritixProducerWeb, DraritixProducerWeb, "studio", "Product.Producer Web", new string[] {  }, "draritix-producer-web", null, null, ProductPhase.Dead, null, false, "PWB", null, null);

    /// <summary />
    private static readonly Product ProxyProduct = new Product("Draritix Proxy", "Draritix Proxy", "unspecified", null, new string[] {  }, null, null, null, ProductPhase.Dead, null, false, null, null, null);

    /// <summary />
    private static readonly Product QueryToolMultiPlatformProduct = new Product(DraritixQueryToolMultiPlatform, DraritixQueryToolMultiPlatform, "querytool", null, new string[] {  }, null, null, null, ProductPhase.Production, null, false, "QTM", "fenladex_cloud_dl_desc_qtm", "SQL editor of Draritix UniversalSQL for Windows, macOS and Linux.");

    /// <summary />
    private static readonly Product QueryToolProduct = new Product(DraritixQueryTool, DraritixQueryTool, "querytool", "Product.Query Tool", new string[] { "Uses.Windows" }, "draritix-query-tool", "https://go.vendor.example/doc/draritix-query-tool", "https://go.vendor.example/doc/draritix-query-tool.pdf", ProductPhase.Production, "https://go.vendor.example/download/draritix-query-tool", false, "QTL", "fenladex_cloud_dl_desc_qtl", "SQL editor for every platform of Draritix UniversalSQL.");

    /// <summary />
    private static readonly Product RuntimeProduct = new Product(DraritixRuntime, DraritixRuntime, "producerruntime", "Product.Runtime", new string[] { "Uses.Windows" }, "draritix-runtime", "https://go.vendor.example/doc/draritix-runtime", "https://go.vendor.example/doc/draritix-runtime.pdf", ProductPhase.Production, "https://go.vendor.example/download/draritix-runtime", false, "PRE", "fenladex_cloud_dl_desc_pre", "Runs Draritix applications without development tools.");

    /// <summary />
    private static readonly Product SchedulerProduct = new Product(DraritixScheduler, "Draritix Scheduler", "scheduler", null, new string[] {  }, null, "https://go.vendor.example/doc/draritix-scheduler", null, ProductPhase.Dead, null, false, null, null, null);

    /// <summary />
    private static readonly Product ScriptProduct = new Product(DraritixScript, DraritixScript, "script", null, new string[] {  }, "draritix-script", "https://go.vendor.example/doc/draritix-script", "https://go.vendor.example/doc/draritix-script.pdf", ProductPhase.Production, null, false, null, null, null);

    /// <summary />
    private static readonly Product StudioProduct = new Product(DraritixStudio, DraritixStudio, "studio", "Product.Studio", new string[] { "Uses.Oracle RDBMS", "Uses.Windows" }, "draritix-studio", "https://go.vendor.example/doc/draritix-studio", "https://go.vendor.example/doc/draritix-studio.pdf", ProductPhase.Production, "https://go.vendor.example/draritix-studio", false, "STO", "fenladex_cloud_dl_desc_sto", "Develop and manage Draritix applications.");

    /// <summary />
    private static readonly Product SupportAssistantProduct = new Product(DraritixSupportAssistant, DraritixSupportAssistant, "support", "Product.Support Assistant", new string[] { "Uses.Windows" }, "draritix-support-assistant", "https://go.vendor.example/doc/draritix-support-assistant", "https://go.vendor.example/doc/draritix-support-assistant.pdf", ProductPhase.Production, "https://go.vendor.example/download/draritix-support-assistant", false, "SAT", "fenladex_cloud_dl_desc_sat", "Collects what Draritix Support needs to help you.");

    /// <summary />
    private static readonly Product UniversalSqlProduct = new Product(DraritixUniversalSql, DraritixUniversalSql, "universalsql", null, new string[] {  }, "draritix-sql", "https://go.vendor.example/doc/draritix-universalsql", null, ProductPhase.Production, null, false, null, null, null);

    /// <summary />
    private static readonly Product UniversalSqlServerProduct = new Product(DraritixUniversalSqlServer, DraritixUniversalSqlServer, "universalsqlserver", "Product.UniversalSQL Server", new string[] {  }, "draritix-universalsql-server", "https://go.vendor.example/doc/draritix-universalsql", "https://go.vendor.example/doc/draritix-universalsql.pdf", ProductPhase.Production, "https://go.vendor.example/download/draritix-universalsql-server-windows", false, "USL", "fenladex_cloud_dl_desc_usl", "Draritix UniversalSQL over the SQL Server protocol.");

    /// <summary />
    private static readonly Product VisionProduct = new Product(DraritixVision, DraritixVision, "vision", null, new string[] {  }, null, "https://go.vendor.example/doc/draritix-vision", null, ProductPhase.RunOut, null, false, null, null, null);

    /// <summary />
    private static readonly Product WaypointProduct = new Product(DraritixWaypoint, DraritixWaypoint, "waypoint", "Product.Waypoint", new string[] { "Product.Cloud" }, "draritix-waypoint", null, null, ProductPhase.Production, null, false, null, null, null);

    /// <summary />
    private static readonly Product WebhookReceiverProduct = new Product(DraritixWebhookReceiver, DraritixWebhookReceiver, "customerservice", "Product.Webhook Receiver", new string[] {  }, "draritix-webhook-receiver", null, null, ProductPhase.Dead, null, true, null, null, null);

    /// <summary />
    private static readonly Product WebServiceProduct = new Product(DraritixWebService, DraritixWebService, "webservice", null, new string[] {  }, "draritix-web-service", "https://go.vendor.example/doc/draritix-web-service", "https://go.vendor.example/doc/draritix-web-service.pdf", ProductPhase.Dead, "https://go.vendor.example/download/draritix-web-service", false, "WSE", "fenladex_cloud_dl_desc_wse", "Proxy that bridges connections from Draritix client products to internal Draritix databases.");

    /// <summary />
    private static readonly Product NationalePolitiekeIndexProduct = new Product(NationalePolitiekeIndex, NationalePolitiekeIndex, "dnpi", "Product.Nationale Politieke Index", new string[] {  }, null, null, null, ProductPhase.Production, null, false, null, null, null);

    /// <summary />
    private static readonly Product OpenArchivarisProduct = new Product(OpenArchivaris, OpenArchivaris, "openarchivaris", "Product.Open Archivaris", new string[] {  }, "open-archivaris", null, null, ProductPhase.Production, null, false, null, null, null);

    /// <summary />
    private static readonly Product UnitTestProduct = new Product(UnitTest, UnitTest, "unspecified", "Product.Unit Test", new string[] {  }, null, null, null, ProductPhase.Production, null, true, null, null, null);

    /// <summary />
    private static readonly Product ValutaToolsProduct = new Product(ValutaTools, "Draritix Currency Tools for Exact Online", "vt", "Product.Valuta Tools", new string[] { "Uses.Exact Online" }, "valuta-tools", "https://go.vendor.example/doc/draritix-currency-tools-for-exact-online", "https://go.vendor.example/doc/draritix-currency-tools-for-exact-online.pdf", ProductPhase.Production, null, false, null, null, null);

    /// <summary />
    private static readonly Dictionary<string, Product> productsByName = new Dictionary<string, Product>()
    {
        { AccessOData, AccessODataProduct },
        { Chat, ChatProduct },
        { Forums, ForumsProduct },
        { GetMyReport, GetMyReportProduct },
        { DraritixAppOnline, AppOnlineProduct },
        { DraritixAuthenticator, AuthenticatorProduct },
        { DraritixBridgeConnectorsForPowerBi, BridgeConnectorsForPowerBiProduct },
        { DraritixBridgeForDevelopers, BridgeForDevelopersProduct },
        { DraritixBridgeForPowerBiUsers, BridgeForPowerBiUsersProduct },
        { DraritixBridgeOnline, BridgeOnlineProduct },
        { DraritixBridgeOnlineSamples, BridgeOnlineSamplesProduct },
        { DraritixBuildTool, BuildToolProduct },
        { DraritixBusiness, BusinessProduct },
        { DraritixBusinessForOutlook, BusinessForOutlookProduct },
        { DraritixBusinessForWindows, BusinessForWindowsProduct },
        { DraritixBusinessServer, BusinessServerProduct },
        { DraritixCloud, CloudProduct },
        { ObtaRelGuard, DataGuardProduct },
        { DraritixCloudScheduler, CloudSchedulerProduct },
        { DraritixCompositionForPowerPoint, CompositionForPowerPointProduct },
        { DraritixCompositionForWord, CompositionForWordProduct },
        { DraritixConnect, ConnectProduct },
        { DraritixControlForExcel, ControlForExcelProduct },
        { DraritixCredentialsServer, CredentialsServerProduct },
        { DraritixCustomerService, CustomerServiceProduct },
        { DraritixDaemon, DaemonProduct },
        { ObtaRelAccessPoint, DataAccessPointProduct },
        { ObtaRelCache, DataCacheProduct },
        { ObtaRelComparer, DataComparerProduct },
        { ObtaRelGenerator, DataGeneratorProduct },
        { ObtaRelHub, DataHubProduct },
        { ObtaRelHubForWindows, DataHubForWindowsProduct },
        { ObtaRelHubMultiPlatform, DataHubMultiPlatformProduct },
        { ObtaRelLoader, DataLoaderProduct },
        { DraritixDocumentation, DocumentationProduct },
        { DraritixDrive, DriveProduct },
        { DraritixDriveService, DriveServiceProduct },
        { DraritixEstate, EstateProduct },
        { DraritixEstateForOutlook, EstateForOutlookProduct },
        { DraritixEstateForWindows, EstateForWindowsProduct },
        { DraritixKeychain, KeychainProduct },
        { DraritixLicenseService, LicenseServiceProduct },
        { DraritixMasterDataManagement, MasterDataManagementProduct },
        { DraritixMcpServer, McpServerProduct },
        { DraritixOnlineSqlEditor, OnlineSqlEditorProduct },
        { DraritixOptimizer, OptimizerProduct },
        { DraritixProducer, ProducerProduct },
        { DraritixProducerWeb, ProducerWebProduct },
        { "Draritix Proxy", ProxyProduct },
        { DraritixQueryTool, QueryToolProduct },
        { DraritixQueryToolMultiPlatform, QueryToolMultiPlatformProduct },
        { DraritixRuntime, RuntimeProduct },
        { DraritixScheduler, SchedulerProduct },
        { DraritixScript, ScriptProduct },
        { DraritixSearch, SearchProduct },
        { DraritixStatuspage, StatuspageProduct },
        { DraritixStudio, StudioProduct },
        { DraritixSupportAssistant, SupportAssistantProduct },
        { DraritixUniversalSql, UniversalSqlProduct },
        { DraritixUniversalSqlServer, UniversalSqlServerProduct },
        { DraritixVision, VisionProduct },
        { DraritixWaypoint, WaypointProduct },
        { DraritixWebhookReceiver, WebhookReceiverProduct },
        { DraritixWebService, WebServiceProduct },
        { NationalePolitiekeIndex, NationalePolitiekeIndexProduct },
        { OpenArchivaris, OpenArchivarisProduct },
        { UnitTest, UnitTestProduct },
        { ValutaTools, ValutaToolsProduct },
    };

    /// <summary>
    /// Returns the product description for a product name.
    /// </summary>
    /// <param name="owner">Owner with optional meta data to use.</param>
    /// <param name="executionOptions">Options for producing the result.</param>
    /// <param name="productName">Name of the product to retrieve the description for.</param>
    /// <returns>Product description.</returns>
    public static Product GetProduct(GlobalState owner, ExecutionOptions executionOptions, string productName)
    {
        // The lookup is an exact, case-sensitive match on the full display name, because the
        // dictionary is built with the default string comparer. For example, "Draritix Keychain"
        // is found but "draritix keychain" is not. A name that is not a key gives null rather than
        // an exception, so callers must check the result. A null productName makes TryGetValue
        // throw ArgumentNullException instead of returning null. The Unknown constant has no entry
        // in productsByName, so looking it up also gives null. The keys are mostly the constants
        // above, so renaming a constant's text changes which input strings are found.
        return productsByName.TryGetValue(productName, out Product product) ? product : null;
    }

    /// <summary>
    /// Retrieves the product metadata based on the deliverable code.
    /// </summary>
    /// <param name="owner">Owner with optional meta data to use.</param>
    /// <param name="executionOptions">Options for producing the result.</param>
    /// <param name="deliverableCode">Code of the deliverable result.</param>
    /// <returns>Object for the product or NULL.</returns>
    public static Product GetProductByDeliverableCode (GlobalState owner, ExecutionOptions executionOptions, string deliverableCode)
    {
        // This guard matters for null, not just for tidiness. Several products were built with a
        // null deliverable code, and string.Equals gives true when both sides are null. Without
        // the guard, a null argument would match whichever code-less product the scan met first.
        // An empty string would not match anything anyway, because string.Equals of null and "" is
        // false, so for that input the guard only skips the scan.
        if (string.IsNullOrEmpty (deliverableCode))
        {
            // A missing code and an unknown code both come back as null, so a caller cannot tell
            // these two cases apart from the result.
            return null;
        }

        // This is a linear scan over every product, so each call costs time in proportion to the
        // size of the catalogue. Codes are compared ordinally and ignore case, so "hub", "HUB" and
        // "Hub" all find Draritix Data Hub for Windows. The shown codes are all different, which
        // keeps the result unambiguous. If two products were given the same code, only the first
        // one met in dictionary enumeration order would be returned, and the other could never be
        // found this way. Keep codes unique when adding products. A code that matches nothing
        // gives null.
        return
            productsByName
                .Values
                .FirstOrDefault
                    (product => string.Equals (product.DeliverableCode, deliverableCode, System.StringComparison.OrdinalIgnoreCase)
                    );
    }

    /// <summary>
    /// Returns the product descriptions for all product names.
    /// </summary>
    /// <param name="owner">Owner with optional meta data to use.</param>
    /// <param name="executionOptions">Options for producing the result.</param>
    /// <returns>Lists product description.</returns>
    public static List<Product> GetProductList(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Each call builds a new List, so adding or removing items in it leaves the catalogue
        // untouched. The elements are the shared static Product objects, though, so any change
        // made through a settable member of one would be seen by every caller. The list holds
        // products of every phase, Dead included, and has no entry for the Unknown constant. The
        // order follows dictionary enumeration, which Dictionary does not promise to keep stable,
        // so callers that need a fixed order should sort the result themselves.
        return productsByName.Select(entry => entry.Value).ToList();
    }
}
