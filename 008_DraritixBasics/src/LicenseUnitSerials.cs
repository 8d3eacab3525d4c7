/*
 * Declares the license unit serials as string constants in a single static class, grouped by
 * identifier prefix: Allow and DraritixSql feature switches, ConnectTo and Country options, Is
 * flags, Prod units, Provider and Udf keys, UiLanguage codes, UserType values and a few support
 * and subscription entries. The class has no state and no method, so other code must compare a
 * string against these values. Each member is const, so its value is copied into every assembly
 * compiled against it. A changed value therefore reaches another assembly only after that assembly
 * is rebuilt.
 */
namespace Draritix.Basics
{
    /// <summary>
    /// The compiler does not require distinct values, and several constants below share one string.
    /// Code that looks a serial up by value cannot tell such constants apart. A switch also cannot
    /// list two of them as case labels, because duplicate constant labels are a compile error.
    /// </summary>
    public static class LicenseUnitSerials
    {
        /// <summary>
        /// Most values in this class are lower-case ASCII. C# string equality and string switch
        /// compare ordinally and case-sensitively, so a serial matches only when its text is
        /// identical: ansisqlconnpool matches, but AnsiSqlConnPool does not.
        /// </summary>
        public const string AllowAnsiSqlConnectionPooling = "ansisqlconnpool";

        /// <summary>
        /// dmsopenfile and dmssavefile differ only in the verb, so in an exact comparison they are
        /// two unrelated serials.
        /// </summary>
        public const string AllowDmsOpenFile = "dmsopenfile";

        public const string AllowDmsSaveFile = "dmssavefile";

        /// <summary>
        /// This constant, the three ConnectToExactOnlineSubscription constants and ConnectAsOem all
        /// start with licext, as do the two UserTypeAccountant constants further down. A
        /// StartsWith("licext") test would match all seven of these values together.
        /// </summary>
        public const string ConnectToExactOnlinePremiumAzureDatabase = "licextpremaz";

        public const string ConnectToExactOnlineSubscriptionAccountant = "licextsubacc";

        public const string ConnectToExactOnlineSubscriptionEntrepreneur = "licextsubent";

        public const string ConnectToExactOnlineSubscriptionPremium = "licextsubprem";

        public const string ConnectAsOem = "licextoem";

        /// <summary>
        /// Each Country value is a lower-case key followed by -eol: CountryBeExactOnline gives
        /// be-eol and CountryUsExactOnline gives us-eol. CountryPremiumExactOnline follows the same
        /// pattern, with premium in place of the two letters.
        /// </summary>
        public const string CountryBeExactOnline = "be-eol";

        public const string CountryDeExactOnline = "de-eol";

        public const string CountryEsExactOnline = "es-eol";

        public const string CountryFrExactOnline = "fr-eol";

        public const string CountryGbExactOnline = "gb-eol";

        public const string CountryNlExactOnline = "nl-eol";

        public const string CountryPremiumExactOnline = "premium-eol";

        public const string CountryUsExactOnline = "us-eol";

        /// <summary>
        /// DraritixSql values use plain words or short forms with no shared prefix.
        /// DraritixSqlSelect, DraritixSqlInsert, DraritixSqlUpdate and DraritixSqlDelete hold the
        /// bare keywords select, insert, update and delete, so this group cannot be picked out by a
        /// prefix test.
        /// </summary>
        public const string DraritixSqlAdvancedSetIterator = "advsetiter";

        /// <summary>
        /// The table-type serials end in table (csvtable, exceltable, htmltable, internettable,
        /// jsontable, xmltable). This keeps them apart from the Provider values excel and xml, even
        /// though those two are prefixes of exceltable and xmltable.
        /// </summary>
        public const string DraritixSqlCsvTable = "csvtable";

        public const string DraritixSqlDataPack = "datapack";

        public const string DraritixSqlDataWarehousePack = "dwhpack";

        /// <summary>
        /// The three DraritixSqlDC values, logview, timetravel and trickleloader, carry no shared
        /// marker, so nothing in the strings ties them to each other.
        /// </summary>
        public const string DraritixSqlDCLogicalView = "logview";

        public const string DraritixSqlDCTimeTravel = "timetravel";

        public const string DraritixSqlDCTrickleLoader = "trickleloader";

        public const string DraritixSqlDelete = "delete";

        public const string DraritixSqlDistributed = "distributed";

        public const string DraritixSqlExcelTable = "exceltable";

        public const string DraritixSqlExecuteFile = "execfile";

        /// <summary>
        /// funcadv is a prefix of funcadvancedgroup just below. A StartsWith test for
        /// DraritixSqlFuncAdvanced would also accept DraritixSqlFuncAdvancedGroup, so only
        /// full-string comparison keeps the two apart.
        /// </summary>
        public const string DraritixSqlFuncAdvanced = "funcadv";

        public const string DraritixSqlFuncAdvancedGroup = "funcadvancedgroup";

        public const string DraritixSqlFuncGroup = "funcgroup";

        public const string DraritixSqlFuncStandard = "funcstd";

        /// <summary>
        /// The value funcxml reflects only the first part of the identifier, so search by the
        /// value, not by a form built from the name.
        /// </summary>
        public const string DraritixSqlFuncXmlHttp = "funcxml";

        public const string DraritixSqlHints = "hints";

        public const string DraritixSqlHtmlTable = "htmltable";

        /// <summary>
        /// inlineselectfrom and inlineselectuse share the inlineselect prefix and differ only in
        /// the last word.
        /// </summary>
        public const string DraritixSqlInlineSelectFrom = "inlineselectfrom";

        public const string DraritixSqlInlineSelectUse = "inlineselectuse";

        public const string DraritixSqlInsert = "insert";

        public const string DraritixSqlInternetTable = "internettable";

        public const string DraritixSqlJsonTable = "jsontable";

        public const string DraritixSqlMessageFeeds = "msgfeeds";

        /// <summary>
        /// The value is the singular package while the identifier is plural; the string, not the
        /// name, is what gets compared.
        /// </summary>
        public const string DraritixSqlPackages = "package";

        public const string DraritixSqlParallel = "parallel";

        /// <summary>
        /// The value is spelled pipelinedtablefunctions, with pipelined, whereas the identifier
        /// reads Pipelines. A serial built from the identifier text would not match.
        /// </summary>
        public const string DraritixSqlPipelinesTableFunctions = "pipelinedtablefunctions";

        public const string DraritixSqlProcedural = "proc";

        public const string DraritixSqlSelect = "select";

        /// <summary>
        /// setiterator and advsetiter, the value of DraritixSqlAdvancedSetIterator, share no
        /// prefix, so the two iterator serials are independent strings.
        /// </summary>
        public const string DraritixSqlSetIterator = "setiterator";

        public const string DraritixSqlSynchronize = "synchronize";

        public const string DraritixSqlUpdate = "update";

        public const string DraritixSqlViews = "views";

        public const string DraritixSqlXmlTable = "xmltable";

        /// <summary>
        /// All four Is values start with is. IsPublicData holds isopendata, so here too the value
        /// and the identifier differ in wording.
        /// </summary>
        public const string IsFreemium = "isfreemium";

        public const string IsPublicData = "isopendata";

        public const string IsTrial = "istrial";

        public const string IsUnpaid = "isunpaid";

        /// <summary>
        /// 44 Prod constants hold the same string "0": the 10 from here through
        /// ProdDraritixCompositionForWord, ProdDraritixConnect, ProdDraritixControlForExcel, and
        /// the 32 from ProdDraritixCredentialsServer through ProdOnlineSqlEditor. Any string equal
        /// to "0" matches all of them, so a value read back cannot say which constant was meant.
        /// </summary>
        public const string ProdDraritixBridgeForDevelopers = "0";

        public const string ProdDraritixBridgeOnline = "0";

        public const string ProdDraritixBusinessDrive = "0";

        public const string ProdDraritixBusinessForOutlook = "0";

        public const string ProdDraritixBusinessForWindows = "0";

        public const string ProdDraritixBusinessServer = "0";

        public const string ProdDraritixCloud = "0";

        public const string ProdObtaRelGuard = "0";

        public const string ProdDraritixCompositionForPowerPoint = "0";

        public const string ProdDraritixCompositionForWord = "0";

        /// <summary>
        /// The 14 Composition and Control ModelView constants are the only Prod entries with values
        /// of their own. Blocks, Extensions, Parameters and Revisions occur in both families and
        /// are kept apart by the comp and ctrl prefixes, for example compmodelviewblocks against
        /// ctrlmodelviewblocks.
        /// </summary>
        public const string ProdDraritixCompositionModelViewBlocks = "compmodelviewblocks";

        /// <summary>
        /// This value and five others in the ModelView families start directly with modelview, with
        /// no comp or ctrl, so a test on those prefixes misses them. The six are
        /// modelviewdocumentproperties, modelviewresources, modelviewlicense, modelviewchanges,
        /// modelviewstatistics and modelviewtriggers.
        /// </summary>
        public const string ProdDraritixCompositionModelViewDocumentProperties = "modelviewdocumentproperties";

        public const string ProdDraritixCompositionModelViewExtensions = "compmodelviewextensions";

        public const string ProdDraritixCompositionModelViewParameters = "compmodelviewparameters";

        public const string ProdDraritixCompositionModelViewResources = "modelviewresources";

        public const string ProdDraritixCompositionModelViewRevisions = "compmodelviewrevisions";

        public const string ProdDraritixConnect = "0";

        public const string ProdDraritixControlForExcel = "0";

        public const string ProdDraritixControlModelViewBlocks = "ctrlmodelviewblocks";

        public const string ProdDraritixControlModelViewExtensions = "ctrlmodelviewextensions";

        public const string ProdDraritixControlModelViewLicense = "modelviewlicense";

        public const string ProdDraritixControlModelViewParameters = "ctrlmodelviewparameters";

        /// <summary>
        /// The value is modelviewchanges, without the word pending that the identifier contains.
        /// </summary>
        public const string ProdDraritixControlModelViewPendingChanges = "modelviewchanges";

        public const string ProdDraritixControlModelViewRevisions = "ctrlmodelviewrevisions";

        public const string ProdDraritixControlModelViewStatistics = "modelviewstatistics";

        public const string ProdDraritixControlModelViewTriggers = "modelviewtriggers";

        public const string ProdDraritixCredentialsServer = "0";

        public const string ProdDraritixCurrencyTools = "0";

        public const string ProdDraritixCustomerService = "0";

        public const string ProdDraritixDaemon = "0";

        public const string ProdObtaRelAccessPoint = "0";

        public const string ProdObtaRelComparer = "0";

        public const string ProdObtaRelHubCore = "0";

        public const string ProdObtaRelHubWindows = "0";

        public const string ProdObtaRelLoader = "0";

        public const string ProdDraritixDocumentation = "0";

        public const string ProdDraritixDotnetOptimizer = "0";

        public const string ProdDraritixDrive = "0";

        public const string ProdDraritixEstate = "0";

        public const string ProdDraritixGetMyReport = "0";

        public const string ProdDraritixLicenseService = "0";

        public const string ProdDraritixMasterDataManagement = "0";

        public const string ProdDraritixMcpServer = "0";

        public const string ProdDraritixProducer = "0";

        public const string ProdDraritixProducerRuntime = "0";

        public const string ProdDraritixProxy = "0";

        public const string ProdDraritixQueryTool = "0";

        public const string ProdDraritixScheduler = "0";

        public const string ProdDraritixSearch = "0";

        public const string ProdDraritixStatuspage = "0";

        public const string ProdDraritixStudio = "0";

        public const string ProdDraritixSupportAssistant = "0";

        public const string ProdDraritixUniversalSqlServer = "0";

        public const string ProdDraritixVision = "0";

        public const string ProdDraritixWaypoint = "0";

        public const string ProdDraritixWebhookReceiver = "0";

        public const string ProdDraritixWebService = "0";

        public const string ProdOnlineSqlEditor = "0";

        /// <summary>
        /// Provider values are short keys, mostly lower-case words. Several differ from their
        /// identifiers: ProviderBrevo holds sendinblue, ProviderWaypoint holds wpt and
        /// ProviderSimplicate holds simpli. Code must therefore use the constants or the exact
        /// strings.
        /// </summary>
        public const string ProviderAccuWeather = "accuweather";

        public const string ProviderActiveCampaign = "activecampaign";

        public const string ProviderAfasOnline = "afasonl";

        public const string ProviderAmazonWebServices = "aws";

        public const string ProviderAtlassianConfluence = "confluence";

        public const string ProviderAtlassianJira = "jira";

        /// <summary>
        /// jira is a prefix of jirasd, so only exact comparison separates ProviderAtlassianJira
        /// from ProviderAtlassianJiraServiceDesk.
        /// </summary>
        public const string ProviderAtlassianJiraServiceDesk = "jirasd";

        public const string ProviderAtom = "atom";

        public const string ProviderAutotask = "autotask";

        public const string ProviderBasecone = "basecone";

        public const string ProviderBettyBlocks = "bb";

        public const string ProviderBigDataJson = "bdjson";

        public const string ProviderBitBucket = "bitbucket";

        public const string ProviderBolCom = "bolcom";

        public const string ProviderBouw7 = "bouw7";

        public const string ProviderBrevo = "sendinblue";

        public const string ProviderBullhorn = "bullhorn";

        /// <summary>
        /// The five ProviderBusiness values share the bus prefix (busdummy, buseol, busiv, busvnet,
        /// busxaf32). That prefix keeps them distinct from ProviderDummy (dummy) and
        /// ProviderExactOnline (eol).
        /// </summary>
        public const string ProviderBusinessDummy = "busdummy";

        public const string ProviderBusinessExactOnline = "buseol";

        public const string ProviderBusinessDraritixVision = "busiv";

        public const string ProviderBusinessVismaNet = "busvnet";

        public const string ProviderBusinessXaf32 = "busxaf32";

        public const string ProviderCalendly = "calendly";

        public const string ProviderCarerix = "carerix";

        public const string ProviderCaseWare = "caseware";

        public const string ProviderCbsNl = "cbsnl";

        public const string ProviderChargebee = "chargebee";

        public const string ProviderCirNl = "cirnl";

        public const string ProviderCyteMex = "cytemex";

        public const string ProviderConversion = "conversion";

        public const string ProviderCrisp = "crisp";

        public const string ProviderDataDictionary = "datadictionary";

        public const string ProviderDeepL = "deepl";

        public const string ProviderDiscourse = "discourse";

        public const string ProviderDocumentCloud = "documentcloud";

        public const string ProviderDropbox = "dropbox";

        public const string ProviderDummy = "dummy";

        public const string ProviderDynamicsAx = "dynax";

        public const string ProviderDynamicsCrm = "dyncrm";

        public const string ProviderDynamicsNav = "dynnav";

        public const string ProviderEancom = "eancom";

        public const string ProviderEasyflex = "easyflex";

        public const string ProviderEcbExchangeRates = "ecbexchange";

        public const string ProviderEdifact = "edifact";

        /// <summary>
        /// eol is a prefix of eolpremium, eolrest and eolxml below, and the Country values end in
        /// -eol. Only full-string comparison separates these serials.
        /// </summary>
        public const string ProviderExactOnline = "eol";

        public const string ProviderExactOnlinePremium = "eolpremium";

        public const string ProviderExactOnlineRest = "eolrest";

        public const string ProviderExactOnlineXml = "eolxml";

        public const string ProviderExcel = "excel";

        public const string ProviderEzBase = "ezbase";

        public const string ProviderFacebook = "facebook";

        public const string ProviderFatSecret = "fatsecret";

        public const string ProviderFirebird = "firebird";

        public const string ProviderFiscaalGemak = "fiscaalgemak";

        public const string ProviderFortnox = "fortnox";

        public const string ProviderFoxpro = "foxpro";

        public const string ProviderFreshdesk = "freshdesk";

        public const string ProviderFreshservice = "freshservice";

        public const string ProviderFtp = "ftp";

        public const string ProviderGitHub = "github";

        public const string ProviderGitLab = "gitlab";

        public const string ProviderGoogle = "google";

        public const string ProviderGrippCrm = "gripp";

        public const string ProviderHarvest = "harvest";

        public const string ProviderHipaa = "hipaa";

        public const string ProviderHoreko = "horeko";

        public const string ProviderHubSpot = "hubspot";

        public const string ProviderIbmDb2 = "db2";

        public const string ProviderInMemoryStorage = "inmem";

        public const string ProviderInspectlet = "inspectlet";

        public const string ProviderInstagram = "instagram";

        public const string ProviderInterbase = "interbase";

        public const string ProviderInternal = "internal";

        /// <summary>
        /// Most ProviderDraritix values spell the product name in lower case, for example
        /// draritixbusiness. draritixbusiness is itself a prefix of draritixbusinessforoutlook, and
        /// draritixcloud is a prefix of draritixcloudoauth. ProviderDraritixAdoNet (adonet),
        /// ProviderDraritixBridgeOnline (bridgeonline), ProviderDraritixCredentialsServer
        /// (conncrdserver) and ProviderDraritixWebService (ws) do not follow that spelling.
        /// </summary>
        public const string ProviderDraritixAdoNet = "adonet";

        public const string ProviderDraritixBridgeOnline = "bridgeonline";

        public const string ProviderDraritixBusiness = "draritixbusiness";

        public const string ProviderDraritixBusinessForOutlook = "draritixbusinessforoutlook";

        public const string ProviderDraritixCloud = "draritixcloud";

        public const string ProviderDraritixCloudOAuth = "draritixcloudoauth";

        public const string ProviderDraritixCompositionForPowerPoint = "draritixcompositionforpowerpoint";

        public const string ProviderDraritixCompositionForWord = "draritixcompositionforword";

        public const string ProviderDraritixControl = "draritixcontrol";

        public const string ProviderDraritixCredentialsServer = "conncrdserver";

        public const string ProviderDraritixCustomerService = "draritixcustomerservice";

        /// <summary>
        /// ProviderObtaRelCache and ProviderObtaRelCloud hold datacache and datacloud, values that
        /// share a data prefix rather than the identifier wording.
        /// </summary>
        public const string ProviderObtaRelCache = "datacache";

        public const string ProviderObtaRelCloud = "datacloud";

        public const string ProviderDraritixEstate = "draritixestate";

        public const string ProviderDraritixProducer = "draritixproducer";

        public const string ProviderDraritixVisionForOutlook = "draritixvisionforoutlook";

        public const string ProviderDraritixWebhookRegistration = "draritixwebhookregistration";

        public const string ProviderDraritixWebService = "ws";

        public const string ProviderIonProjects = "ionbiz";

        public const string ProviderKadaster = "kadaster";

        public const string ProviderKeePass = "keepass";

        public const string ProviderKnack = "knack";

        /// <summary>
        /// All twelve KoopNl values start with koop followed by a short suffix. No other constant
        /// here starts with koop, so a koop prefix test selects exactly this group.
        /// </summary>
        public const string ProviderKoopNlBwb = "koopbwb";

        public const string ProviderKoopNlCvdr = "koopcvdr";

        public const string ProviderKoopNlEuropeseRichtlijnen = "kooper";

        public const string ProviderKoopNlOfficielePublicaties = "koopop";

        public const string ProviderKoopNlPlooi = "koopplooi";

        public const string ProviderKoopNlPucOpenData = "kooppucod";

        public const string ProviderKoopNlSamenwerkendeCatalogi = "koopsc";

        public const string ProviderKoopNlSgDigitaal = "koopsgd";

        public const string ProviderKoopNlStaatsalmanak = "koopsa";

        public const string ProviderKoopNlTuchtrecht = "kooptr";

        public const string ProviderKoopNlVerdragenbank = "koopvb";

        public const string ProviderKoopNlWetgevingskader = "koopwd";

        public const string ProviderLastResort = "";

        public const string ProviderLastResortOnWindows = "";

        public const string ProviderLdap = "ldap";

        public const string ProviderLinkedIn = "linkedin";

        public const string ProviderLocalazy = "localazy";

        public const string ProviderLogging = "logging";

        public const string ProviderLogiusCor = "cor";

        /// <summary>
        /// The two LoketNl providers hold unrelated strings, lnlrest and loketnl. UdfLoketNlSoap
        /// further down is udfloketnl, which is udf prepended to the Soap value.
        /// </summary>
        public const string ProviderLoketNlRest = "lnlrest";

        public const string ProviderLoketNlSoap = "loketnl";

        public const string ProviderMagento = "magento";

        public const string ProviderMail = "mail";

        public const string ProviderMailChimp = "mailchimp";

        public const string ProviderMapping = "mapping";

        public const string ProviderMatomo = "matomo";

        public const string ProviderMendix = "mendix";

        public const string ProviderMicrosoftCloudOneNote = "clonenote";

        public const string ProviderMicrosoftGraph = "graph";

        public const string ProviderMinox = "minox";

        public const string ProviderMkg = "mkg";

        public const string ProviderMollie = "mollie";

        public const string ProviderMongoDb = "mongodb";

        public const string ProviderMySql = "mysql";

        public const string ProviderMoneybird = "moneybird";

        public const string ProviderNasa = "nasa";

        public const string ProviderNedapPep = "pep";

        public const string ProviderNetSuite = "netsuite";

        public const string ProviderNextcloud = "nextcloud";

        public const string ProviderNimble = "nimble";

        /// <summary>
        /// nmbrs is a prefix of nmbrsrest, the next value.
        /// </summary>
        public const string ProviderNmbrsNl = "nmbrs";

        public const string ProviderNmbrsRest = "nmbrsrest";

        public const string ProviderNotAvailable = "";

        public const string ProviderNotubiz = "notubiz";

        /// <summary>
        /// The four OAuth providers all begin with oauth, followed by credentialsserver, headless,
        /// webbrowser or windowsforms.
        /// </summary>
        public const string ProviderOAuthCredentialsServer = "oauthcredentialsserver";

        public const string ProviderOAuthHeadless = "oauthheadless";

        public const string ProviderOAuthWebBrowser = "oauthwebbrowser";

        public const string ProviderOAuthWindowsForms = "oauthwindowsforms";

        public const string ProviderOctopus = "octo";

        public const string ProviderOdata = "odata";

        public const string ProviderOdbc = "odbc";

        public const string ProviderOdoo = "odoo";

        public const string ProviderOpenArch = "openarch";

        public const string ProviderOpenBesluitvorming = "obv";

        public const string ProviderOpenExchangeRates = "openexchangerates";

        public const string ProviderOpenOnderwijsData = "openondrwijs";

        public const string ProviderOpenSpendingNl = "openspendingnl";

        /// <summary>
        /// ProviderOracleCore and ProviderOracleManaged both hold oraclemanaged, and oracle, the
        /// value of ProviderOracleLegacy, is a prefix of it. Among the non-empty Provider values
        /// this is the only repeated string, so these two cannot be told apart by value.
        /// </summary>
        public const string ProviderOracleCore = "oraclemanaged";

        public const string ProviderOracleLegacy = "oracle";

        public const string ProviderOracleManaged = "oraclemanaged";

        public const string ProviderOs = "os";

        public const string ProviderOssus = "ossus";

        public const string ProviderOutlook = "outlook";

        public const string ProviderOverheidIo = "overheidio";

        public const string ProviderPayPal = "paypal";

        public const string ProviderPinterest = "pinterest";

        public const string ProviderPipeDrive = "pipedrive";

        public const string ProviderPodio = "podio";

        public const string ProviderPostgreSql = "postgresql";

        public const string ProviderPostman = "postman";

        public const string ProviderProActive = "proactive";

        public const string ProviderRdwNl = "rdwnl";

        public const string ProviderReeleezee = "reeleezee";

        public const string ProviderRijkswaterstaatNl = "rwsnl";

        public const string ProviderRobaws = "robaws";

        public const string ProviderRoller = "roller";

        public const string ProviderRss = "rss";

        public const string ProviderSalesforce = "salesforce";

        public const string ProviderSftp = "sftp";

        /// <summary>
        /// SIE is the only upper-case value in this class. Because string comparison is ordinal,
        /// sie would not match it unless the caller ignores case.
        /// </summary>
        public const string ProviderSie = "SIE";

        public const string ProviderSilverEssence = "silveressence";

        public const string ProviderSimplicate = "simpli";

        public const string ProviderStatuspage = "statuspage";

        public const string ProviderWaypoint = "wpt";

        public const string ProviderSmartsheet = "smartsheet";

        public const string ProviderWebflow = "webflow";

        public const string ProviderSlack = "slack";

        public const string ProviderSnelStart = "snelstart";

        public const string ProviderSqlite = "sqlite";

        public const string ProviderSqlServer = "sqlserver";

        public const string ProviderStackExchange = "stackexchange";

        public const string ProviderStripo = "stripo";

        public const string ProviderSwiftMt940Rabo = "swiftmt940rabo";

        public const string ProviderTeamleaderFocus = "teamleader";

        /// <summary>
        /// orbit is a prefix of orbitrpt on the next line, so the two Orbit serials need exact
        /// matching.
        /// </summary>
        public const string ProviderTeamleaderOrbitRegularApi = "orbit";

        public const string ProviderTeamleaderOrbitReportingApi = "orbitrpt";

        public const string ProviderTeamViewer = "teamviewer";

        public const string ProviderTeradata = "teradata";

        public const string ProviderTimeChimp = "timechimp";

        public const string ProviderTixly = "tixly";

        public const string ProviderTransus = "transus";

        public const string ProviderTweedeKamerNl = "tknl";

        public const string ProviderTwinField = "twinfield";

        public const string ProviderTwitter = "twitter";

        public const string ProviderUbl20 = "ubl20";

        public const string ProviderUbl21 = "ubl21";

        /// <summary>
        /// usql-tds, usql-mys and usql-pg are the only Provider values that contain a hyphen.
        /// </summary>
        public const string ProviderUniversalSqlMsTds = "usql-tds";

        public const string ProviderUniversalSqlMySql = "usql-mys";

        public const string ProviderUniversalSqlPostgreSql = "usql-pg";

        public const string ProviderVies = "vies";

        public const string ProviderVirusTotal = "virustotal";

        /// <summary>
        /// accountview is a prefix of accountviewnet, so only exact comparison separates
        /// ProviderVismaAccountView from ProviderVismaAccountViewNet.
        /// </summary>
        public const string ProviderVismaAccountView = "accountview";

        public const string ProviderVismaAccountViewNet = "accountviewnet";

        public const string ProviderVismaEAccounting = "vismaeac";

        public const string ProviderVismaNet = "vismanet";

        public const string ProviderVismaSevera = "severa";

        public const string ProviderWikipedia = "wikipedia";

        public const string ProviderWmi = "wmi";

        public const string ProviderX12 = "x12";

        public const string ProviderXml = "xml";

        /// <summary>
        /// The three XmlAuditfile values, xaa, xaf and xas, differ only in the last letter.
        /// busxaf32, the value of ProviderBusinessXaf32, contains xaf but is a separate serial.
        /// </summary>
        public const string ProviderXmlAuditfileCashRegisters = "xaa";

        public const string ProviderXmlAuditfileFinancial = "xaf";

        public const string ProviderXmlAuditfileSalary = "xas";

        public const string ProviderYouTrack = "youtrack";

        public const string ProviderYuki = "yuki";

        public const string ProviderZendesk = "zendesk";

        public const string ProviderZoom = "zoom";

        /// <summary>
        /// All 34 Udf values are udf followed by a lower-case key, for example UdfJiraCloud gives
        /// udfjira. The eleven UdfEol values all begin with udfeol.
        /// </summary>
        public const string UdfCyteMex = "udfcytemex";

        public const string UdfEcbExchangeRates = "udfecbexchangerates";

        public const string UdfEolAccountPayables = "udfeolaccountpayables";

        public const string UdfEolAccountReceivables = "udfeolaccountreceivables";

        public const string UdfEolAssets = "udfeolassets";

        public const string UdfEolGeneralLedger = "udfeolgeneralledger";

        public const string UdfEolItems = "udfeolitems";

        public const string UdfEolManufacturing = "udfeolmanufacturing";

        public const string UdfEolProjects = "udfeolprojects";

        public const string UdfEolSalaries = "udfeolsalaries";

        public const string UdfEolStandard = "udfeolstandard";

        public const string UdfEolTrade = "udfeoltrade";

        public const string UdfEolUpload = "udfeolupload";

        public const string UdfFacebook = "udffacebook";

        public const string UdfFreshdesk = "udffreshdesk";

        public const string UdfJiraCloud = "udfjira";

        public const string UdfKadaster = "udfkadaster";

        public const string UdfLoketNlSoap = "udfloketnl";

        public const string UdfModel = "udfmodel";

        public const string UdfNmbrs = "udfnmbrs";

        public const string UdfOctopus = "udfoctopus";

        public const string UdfOdoo = "udfodoo";

        public const string UdfOpenExchangeRates = "udfopenexchangerates";

        public const string UdfProducer = "udfproducer";

        public const string UdfRdwNl = "udfrdwnl";

        public const string UdfSalesforce = "udfsalesforce";

        public const string UdfSql = "udfsql";

        public const string UdfStandard = "udfstandard";

        public const string UdfSync = "udfsync";

        public const string UdfTeamleader = "udfteamleader";

        public const string UdfVision = "udfvision";

        /// <summary>
        /// UdfVismaNetFinancials holds udfvismanet, without financials, while UdfVismaSevera holds
        /// udfvismasevera. The suffix therefore does not always copy the matching Provider value
        /// (vismanet, severa).
        /// </summary>
        public const string UdfVismaNetFinancials = "udfvismanet";

        public const string UdfVismaSevera = "udfvismasevera";

        public const string UdfWikipedia = "udfwikipedia";


        /// <summary>
        /// Each of the 19 UiLanguage values is the two-letter ISO 639-1 code from the identifier's
        /// suffix, in lower case; UiLanguageNb gives nb. de, es, fr and nl also begin Country
        /// values such as de-eol, but those are separate strings.
        /// </summary>
        public const string UiLanguageAr = "ar";

        public const string UiLanguageCs = "cs";

        public const string UiLanguageDa = "da";

        public const string UiLanguageDe = "de";

        public const string UiLanguageEn = "en";

        public const string UiLanguageEs = "es";

        public const string UiLanguageFi = "fi";

        public const string UiLanguageFr = "fr";

        public const string UiLanguageHi = "hi";

        public const string UiLanguageIt = "it";

        public const string UiLanguageJa = "ja";

        public const string UiLanguageKo = "ko";

        public const string UiLanguageNb = "nb";

        public const string UiLanguageNl = "nl";

        public const string UiLanguagePl = "pl";

        public const string UiLanguagePt = "pt";

        public const string UiLanguageRu = "ru";

        public const string UiLanguageSv = "sv";

        public const string UiLanguageZh = "zh";

        /// <summary>
        /// Both UserTypeAccountant values reuse the licext prefix of the ConnectTo group and differ
        /// only in the last letter: licextea2cr against licextea2cw.
        /// </summary>
        public const string UserTypeAccountantReadAccessAssociatedIndependentCompany = "licextea2cr";

        public const string UserTypeAccountantReadWriteAccessAssociatedIndependentCompany = "licextea2cw";

        public const string UserTypeConsultant = "consultant";

        public const string UserTypeDesigner = "designer";

        /// <summary>
        /// form-legal entity and the next value, form-no legal entity, are the only values here
        /// with spaces. They match only when compared whole, spaces and hyphen included.
        /// </summary>
        public const string UserTypeFormLegalEntity = "form-legal entity";

        public const string UserTypeFormNoLegalEntity = "form-no legal entity";

        public const string UserTypeHosting = "hosting";

        /// <summary>
        /// The three Industry values share the ind- prefix: ind-acc-large, ind-acc-small and
        /// ind-ent.
        /// </summary>
        public const string UserTypeIndustryAccountantLarge = "ind-acc-large";

        public const string UserTypeIndustryAccountantSmall = "ind-acc-small";

        public const string UserTypeIndustryEntrepreneur = "ind-ent";

        /// <summary>
        /// draritix is also the start of every ProviderDraritix value that spells the product name,
        /// such as draritixbusiness. A prefix test on this user type would therefore reach beyond
        /// user types.
        /// </summary>
        public const string UserTypeDraritix = "draritix";

        /// <summary>
        /// oem is also the tail of licextoem, the value of ConnectAsOem, yet the two are distinct
        /// strings.
        /// </summary>
        public const string UserTypeOem = "oem";

        public const string UserTypeUser = "user";

        public const string VariousOnlineAssistance = "supforum";

        public const string VariousPhoneAssistance = "supmail";

        public const string VariousEmailAssistance = "supphone";

        public const string LicenseSubscriptionSoftwareEnglish = "invswsubscren";

        /// <summary>
        /// Its value tkv2 differs from tknl, the value of ProviderTweedeKamerNl, so the two are
        /// matched as separate serials.
        /// </summary>
        public const string ProviderTweedeKamerNlAlternativeTweedeKamerV2 = "tkv2";
    }
}
