#nullable enable

namespace Draritix.Basics;

/// <summary>
/// All possible deliverable codes, used to store a audit trail.
/// </summary>
public static class DeliverableCodes
{
    /// <summary>
    /// Draritix Authenticator.
    /// </summary>
    public const string DraritixAuthenticator = "AUT";

    /// <summary>
    /// Bridge for Developers, open data analysis with .NET.
    /// </summary>
    public const string DraritixBridgeForDevelopers = "BRP";

    /// <summary>
    /// Bridge Online.
    /// </summary>
    public const string DraritixBridgeOnline = "BOL";

    /// <summary>
    /// Bridge Online Samples.
    /// </summary>
    public const string DraritixBridgeOnlineSamples = "BOLS";

    /// <summary>
    /// Draritix Build Tool.
    /// </summary>
    public const string DraritixBuildTool = "BT";

    /// <summary>
    /// Business for Outlook.
    /// </summary>
    public const string DraritixBusinessForOutlook = "BOK";

    /// <summary>
    /// Business for Windows.
    /// </summary>
    public const string DraritixBusinessForWindows = "BAP";

    /// <summary>
    /// Business Server.
    /// </summary>
    public const string DraritixBusinessServer = "BSR";

    /// <summary>
    /// Cloud.
    /// </summary>
    public const string DraritixCloud = "CLD";

    /// <summary>
    /// Data Guard.
    /// </summary>
    public const string ObtaRelGuard = "CAI";

    /// <summary>
    /// Documentation.
    /// </summary>
    public const string DraritixDocumentation = "CDO";

    /// <summary>
    /// Search.
    /// </summary>
    public const string DraritixSearch = "CSE";

    /// <summary>
    /// Statuspage.
    /// </summary>
    public const string DraritixStatuspage = "CST";

    /// <summary>
    /// Composition for Word.
    /// </summary>
    public const string DraritixCompositionForWord = "CWD";

    /// <summary>
    /// Control for Excel.
    /// </summary>
    public const string DraritixControlForExcel = "CEL";

    /// <summary>
    /// Daemon.
    /// </summary>
    public const string DraritixDaemon = "WRD";

    /// <summary>
    /// Data Access Point.
    /// </summary>
    public const string ObtaRelAccessPoint = "DAP";

    /// <summary>
    /// Data Generator.
    /// </summary>
    public const string ObtaRelGenerator = "DG";

    /// <summary>
    /// Data Hub for Windows.
    /// </summary>
    public const string ObtaRelHubForWindows = "HUB";

    /// <summary>
    /// Data Hub for Multi Platform.
    /// </summary>
    public const string ObtaRelHubMultiPlatform = "HBC";

    /// <summary>
    /// Data Loader.
    /// </summary>
    public const string ObtaRelLoader = "DLR";

    /// <summary>
    /// Drive.
    /// </summary>
    public const string DraritixDrive = "DRV";

    /// <summary>
    /// Estate for Outlook.
    /// </summary>
    public const string DraritixEstateForOutlook = "EOK";

    /// <summary>
    /// Estate for Windows.
    /// </summary>
    public const string DraritixEstateForWindows = "EAP";

    /// <summary>
    /// Model Context Protocol server.
    /// </summary>
    public const string DraritixMcpServer = "MCP";

    /// <summary>
    /// Optimizer.
    /// </summary>
    public const string DraritixOptimizer = "OPT";

    /// <summary>
    /// Producer Web.
    /// </summary>
    public const string DraritixProducerWeb = "PWB";

    /// <summary>
    /// Query Tool.
    /// </summary>
    public const string DraritixQueryTool = "QTL";

    /// <summary>
    /// Query Tool Multi-Platform.
    /// </summary>
    public const string DraritixQueryToolMultiPlatform = "QTM";

    /// <summary>
    /// Runtime.
    /// </summary>
    public const string DraritixRuntime = "PRE";

    /// <summary>
    /// Studio.
    /// </summary>
    public const string DraritixStudio = "STO";

    /// <summary>
    /// Support Assistant.
    /// </summary>
    public const string DraritixSupportAssistant = "SAT";

    /// <summary>
    /// Universal SQL Server.
    /// </summary>
    public const string DraritixUniversalSqlServer = "USL";

    /// <summary>
    /// Webservice Engine.
    /// </summary>
    public const string DraritixWebService = "WSE";
}
