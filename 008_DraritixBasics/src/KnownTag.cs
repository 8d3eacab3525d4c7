/*
 * Holds the program's fixed tag strings as public string constants on one static class, grouped
 * into regions whose values share a prefix ending in a dot: 'Uses.', 'Product.', 'Visit.',
 * 'Support.' and 'Conversion.'. The class has no state and no methods, so callers refer to a
 * constant by name and compare, store or emit its string value. Each member is a C# const, so its
 * value is copied into every assembly compiled against it, and a changed value only reaches those
 * callers once they are rebuilt. The text after the prefix is free form: it may hold spaces, more
 * dots, digits, hyphens or '#', and its spelling need not match the identifier.
 */
namespace Draritix.Basics;

/// <summary>
/// Static tags.
/// </summary>
public static class KnownTag
{
    #region Uses

    /// <summary>
    /// Every value in this region begins with the five characters 'Uses.', so the name part starts
    /// at index 5; here that part is '2Solar'. Because these are const fields, they can be used
    /// directly as switch case labels and attribute arguments. Entries are mostly alphabetical but
    /// not strictly, and position has no effect on any value, so a new entry may go anywhere in the
    /// region as long as its value does not repeat an existing one.
    /// </summary>
    public const string Uses2Solar = "Uses.2Solar";
    public const string Uses4PS = "Uses.4PS";
    public const string UsesAccess = "Uses.Access";
    public const string UsesAccountView = "Uses.AccountView";
    public const string UsesAccountViewNet = "Uses.AccountViewNet";
    public const string UsesActCRM = "Uses.Act CRM";
    public const string UsesActiveCampaign = "Uses.ActiveCampaign";
    public const string UsesActOn = "Uses.Act-On";
    public const string UsesAcumatica = "Uses.Acumatica";
    public const string UsesAdobeAnalytics = "Uses.Adobe Analytics";
    public const string UsesAdp = "Uses.ADP";
    public const string UsesAdyen = "Uses.Adyen";
    public const string UsesAfasOnline = "Uses.AFAS Online";
    public const string UsesAFASSB = "Uses.AFAS SB";
    public const string UsesAirtable = "Uses.Airtable";
    /// <summary>
    /// This value is the leading part of five other values in this region, which continue with
    /// either a space or a dot. A StartsWith test with it therefore matches six tags, while an
    /// equality test matches only this one.
    /// </summary>
    public const string UsesAmazon = "Uses.Amazon";
    public const string UsesAmazonAthena = "Uses.Amazon Athena";
    public const string UsesAmazonDynamoDB = "Uses.Amazon DynamoDB";
    public const string UsesAmazonMarketplace = "Uses.Amazon Marketplace";
    /// <summary>
    /// Here the separator after the first word is a dot, not a space, so the value holds two dots.
    /// Splitting on '.' gives three pieces rather than two, and only a split at the first dot keeps
    /// the remainder whole. The value is not equal to the shorter value without the first word
    /// declared further down.
    /// </summary>
    public const string UsesAmazonRedshift = "Uses.Amazon.Redshift";
    public const string UsesAmazonS3 = "Uses.Amazon S3";
    public const string UsesAppsmith = "Uses.Appsmith";
    public const string UsesAsana = "Uses.Asana";
    /// <summary>
    /// This value is the leading part of the next three values, and the second of those is itself
    /// the leading part of the third. A prefix test with this value matches four tags, and one with
    /// the next-but-one value matches two.
    /// </summary>
    public const string UsesAtlassian = "Uses.Atlassian";
    public const string UsesAtlassianConfluence = "Uses.Atlassian Confluence";
    public const string UsesAtlassianJira = "Uses.Atlassian JIRA";
    public const string UsesAtlassianJiraServiceDesk = "Uses.Atlassian JIRA Service Desk";
    /// <summary>
    /// This value is the leading part of the next value, which only adds two digits. A StartsWith
    /// test with it matches both, so telling them apart needs an equality test.
    /// </summary>
    public const string UsesAtom = "Uses.Atom";
    public const string UsesAtom10 = "Uses.Atom10";
    /// <summary>
    /// The name part itself contains a dot, so splitting on '.' gives three pieces, not two; code
    /// that wants the name part back should cut at the first dot only.
    /// </summary>
    public const string UsesAuthorizeNet = "Uses.Authorize.Net";
    public const string UsesAutoCad = "Uses.AutoCAD";
    public const string UsesAutotask = "Uses.Autotask";
    public const string UsesAvalaraAvaTax = "Uses.Avalara AvaTax";
    public const string UsesAvro = "Uses.Avro";
    public const string UsesAzureActiveDirectory = "Uses.Azure Active Directory";
    public const string UsesAzureAnalysisServices = "Uses.Azure Analysis Services";
    public const string UsesAzureDataCatalog = "Uses.Azure Data Catalog";
    public const string UsesAzureDataFactory = "Uses.Azure Data Factory";
    public const string UsesAzureDataLakeStorage = "Uses.Azure Data Lake Storage";
    public const string UsesAzureDevOps = "Uses.Azure DevOps";
    public const string UsesAzureManagement = "Uses.Azure Management";
    public const string UsesAzureSynapse = "Uses.Azure Synapse";
    public const string UsesAzureTable = "Uses.Azure Table";
    public const string UsesBasecamp = "Uses.Basecamp";
    public const string UsesBasecone = "Uses.Basecone";
    public const string UsesBettyBlocks = "Uses.BettyBlocks";
    public const string UsesBigCommerce = "Uses.BigCommerce";
    public const string UsesBigDataJson = "Uses.Big Data JSON";
    public const string UsesBigQuery = "Uses.BigQuery";
    public const string UsesBingAds = "Uses.Bing Ads";
    public const string UsesBingSearch = "Uses.Bing Search";
    public const string UsesBiOnFocusTwinfield = "Uses.BI-ON-FOCUS Twinfield";
    public const string UsesBitBucket = "Uses.BitBucket";
    public const string UsesBizview = "Uses.Bizview";
    public const string UsesBolCom = "Uses.BOLcom";
    public const string UsesBoomi = "Uses.Boomi";
    public const string UsesBouw7 = "Uses.Bouw7";
    public const string UsesBox = "Uses.Box";
    public const string UsesBrevo = "Uses.Brevo";
    public const string UsesBridgeOnline = "Uses.Bridge Online";
    public const string UsesBrightHR = "Uses.BrightHR";
    public const string UsesBugzilla = "Uses.Bugzilla";
    /// <summary>
    /// This value is the leading part of the next one, which appends three capital letters with no
    /// space, so a prefix test with it matches both tags.
    /// </summary>
    public const string UsesBullhorn = "Uses.Bullhorn";
    public const string UsesBullhornCrm = "Uses.BullhornCRM";
    public const string UsesBusinessCentral = "Uses.Business Central";
    public const string UsesCalendly = "Uses.Calendly";
    public const string UsesCanopyDeploy = "Uses.CanopyDeploy";
    public const string UsesCarerix = "Uses.Carerix";
    public const string UsesCaseWare = "Uses.CaseWare";
    public const string UsesCassandra = "Uses.Cassandra";
    public const string UsesCbs = "Uses.CBS";
    public const string UsesCData = "Uses.CData";
    public const string UsesChargebee = "Uses.Chargebee";
    /// <summary>
    /// The name part repeats that of the chat constant in the Support region, but the prefixes
    /// differ, so the two strings are never equal and a check for one does not match the other.
    /// </summary>
    public const string UsesChat = "Uses.Chat";
    public const string UsesCir = "Uses.CIR";
    public const string UsesCloudant = "Uses.Cloudant";
    public const string UsesCM = "Uses.CM";
    public const string UsesCockroachDB = "Uses.CockroachDB";
    public const string UsesCognos = "Uses.Cognos";
    public const string UsesCommitly = "Uses.Commitly";
    public const string UsesCyteMex = "Uses.CyteMex";
    public const string UsesConfluence = "Uses.Confluence";
    /// <summary>
    /// This is a 'Uses.' tag whose name part equals the word used as the prefix of the Conversion
    /// region. It is not equal to, and is not a prefix of, any 'Conversion.' value.
    /// </summary>
    public const string UsesConversion = "Uses.Conversion";
    public const string UsesCosmosDB = "Uses.Cosmos DB";
    public const string UsesCouchbase = "Uses.Couchbase";
    public const string UsesCouchDB = "Uses.CouchDB";
    public const string UsesCrisp = "Uses.Crisp";
    /// <summary>
    /// The '#' character is part of the value; any step that strips or escapes punctuation yields a
    /// different string that no longer equals this constant.
    /// </summary>
    public const string UsesCsharp = "Uses.C#";
    public const string UsesCsv = "Uses.CSV";
    public const string UsesCustomErp = "Uses.Custom ERP";
    public const string UsesDatabricks = "Uses.Databricks";
    public const string UsesDataDictionary = "Uses.Data Dictionary";
    public const string UsesDataReplicator = "Uses.Data Replicator";
    public const string UsesDataspark = "Uses.Dataspark";
    public const string UsesDavista = "Uses.Davista";
    public const string UsesDeepL = "Uses.DeepL";
    public const string UsesDealer4dealer = "Uses.Dealer4dealer";
    public const string UsesDiscourse = "Uses.Discourse";
    public const string UsesDocumentCloud = "Uses.DocumentCloud";
    public const string UsesDocuSign = "Uses.DocuSign";
    public const string UsesDropbox = "Uses.Dropbox";
    public const string UsesDummy = "Uses.Dummy";
    public const string UsesDyflexis = "Uses.Dyflexis";
    public const string UsesDynamicsCrm = "Uses.DynamicsCRM";
    public const string UsesDynamicsFO = "Uses.DynamicsFO";
    public const string UsesDynamicsNAV = "Uses.DynamicsNAV";
    public const string UsesEasyflex = "Uses.Easyflex";
    public const string UsesEBayAnalytics = "Uses.eBay Analytics";
    public const string UsesEboekhouden = "Uses.Eboekhouden";
    public const string UsesEcb = "Uses.ECB";
    public const string UsesElasticsearch = "Uses.Elasticsearch";
    public const string UsesEmaSphere = "Uses.EMASphere";
    public const string UsesEnterpriseDB = "Uses.EnterpriseDB";
    public const string UsesEpicorERP = "Uses.Epicor ERP";
    public const string UsesERPNext = "Uses.ERPNext";
    public const string UsesExactFinancials = "Uses.Exact Financials";
    public const string UsesExactGlobe = "Uses.Exact Globe";
    /// <summary>
    /// This value is the leading part of the value two lines below, which adds a space and one more
    /// word. A prefix test with it matches both, while the next value, written without spaces,
    /// starts differently and matches neither.
    /// </summary>
    public const string UsesExactOnline = "Uses.Exact Online";
    public const string UsesExactOnlineForDraritixBusiness = "Uses.ExactOnlineForDraritixBusiness";
    public const string UsesExactOnlinePremium = "Uses.Exact Online Premium";
    /// <summary>
    /// The name part here is a short form that does not spell out the words of the identifier.
    /// Comparisons see only the value, so any code or data must use this exact short text.
    /// </summary>
    public const string UsesExactOnlinePremiumPowreBiConnector = "Uses.EOLP PBI";
    public const string UsesExactSynergy = "Uses.Exact Synergy";
    public const string UsesExcel = "Uses.Excel";
    public const string UsesEzBase = "Uses.EzBase";
    /// <summary>
    /// This value is the leading part of the next one, which adds a space and a word, so a prefix
    /// test with it matches two tags.
    /// </summary>
    public const string UsesFacebook = "Uses.Facebook";
    public const string UsesFacebookAds = "Uses.Facebook Ads";
    public const string UsesFilelinx = "Uses.Filelinx";
    public const string UsesFinancialForce = "Uses.FinancialForce";
    public const string UsesFirebird = "Uses.Firebird";
    public const string UsesFiscaalGemak = "Uses.Fiscaal Gemak";
    public const string UsesFormitable = "Uses.Formitable";
    public const string UsesFortnox = "Uses.Fortnox";
    public const string UsesFoxPro = "Uses.FoxPro";
    public const string UsesFreshBooks = "Uses.FreshBooks";
    public const string UsesFreshdesk = "Uses.Freshdesk";
    public const string UsesFreshservice = "Uses.Freshservice";
    public const string UsesFtp = "Uses.FTP";
    public const string UsesGitHub = "Uses.GitHub";
    public const string UsesGitLab = "Uses.GitLab";
    /// <summary>
    /// Thirteen other values in this region begin with this value followed by a space, so a
    /// StartsWith test with it matches fourteen tags. Two of those, the cloud and search ones, are
    /// themselves prefixes of one longer value each. A value further up that holds only the second
    /// word of the big-query entry does not begin with this text and is not matched.
    /// </summary>
    public const string UsesGoogle = "Uses.Google";
    public const string UsesGoogleAnalytics = "Uses.Google Analytics";
    public const string UsesGoogleBigQuery = "Uses.Google BigQuery";
    public const string UsesGoogleCalendar = "Uses.Google Calendar";
    public const string UsesGoogleCloud = "Uses.Google Cloud";
    public const string UsesGoogleCloudStorage = "Uses.Google Cloud Storage";
    public const string UsesGoogleContacts = "Uses.Google Contacts";
    public const string UsesGoogleDataCatalog = "Uses.Google Data Catalog";
    public const string UsesGoogleDataStudio = "Uses.Google Data Studio";
    public const string UsesGoogleDrive = "Uses.Google Drive";
    public const string UsesGoogleSearch = "Uses.Google Search";
    public const string UsesGoogleSpanner = "Uses.Google Spanner";
    public const string UsesGraphQL = "Uses.GraphQL";
    public const string UsesGreenplum = "Uses.Greenplum";
    public const string UsesHarperDB = "Uses.HarperDB";
    public const string UsesHBase = "Uses.HBase";
    public const string UsesHCLDomino = "Uses.HCL Domino";
    public const string UsesHDFS = "Uses.HDFS";
    public const string UsesHighrise = "Uses.Highrise";
    public const string UsesHive = "Uses.Hive";
    public const string UsesIBMCloudObjectStorage = "Uses.IBM Cloud Object Storage";
    public const string UsesIBMCloudSQLQuery = "Uses.IBM Cloud SQL Query";
    public const string UsesIBMInformix = "Uses.IBM Informix";
    public const string UsesImpala = "Uses.Impala";
    public const string UsesKafka = "Uses.Kafka";
    public const string UsesKintone = "Uses.Kintone";
    public const string UsesLibreOffice = "Uses.LibreOffice";
    /// <summary>
    /// This entry and the four below it go back to letters earlier than the entries just above. The
    /// order is for reading only; no value depends on where it is declared.
    /// </summary>
    public const string UsesGoogleSearchConsole = "Uses.Google Search Console";
    public const string UsesGoogleSheets = "Uses.Google Sheets";
    public const string UsesGrafana = "Uses.Grafana";
    /// <summary>
    /// This value is the leading part of the value holding the two extra capital letters declared
    /// further up. A prefix test with it matches both, although they are not next to each other in
    /// the list.
    /// </summary>
    public const string UsesGraph = "Uses.Graph";
    /// <summary>
    /// This value is the leading part of the next one, which appends three letters with no space,
    /// so a prefix test with it matches two tags.
    /// </summary>
    public const string UsesGripp = "Uses.Gripp";
    public const string UsesGrippCrm = "Uses.GrippCrm";
    public const string UsesHarvest = "Uses.Harvest";
    public const string UsesHoreko = "Uses.Horeko";
    public const string UsesHtml = "Uses.HTML";
    public const string UsesHubSpot = "Uses.HubSpot";
    public const string UsesIndisoft = "Uses.Indisoft";
    public const string UsesInformer = "Uses.Informer";
    public const string UsesInspectlet = "Uses.Inspectlet";
    public const string UsesInstagram = "Uses.Instagram";
    public const string UsesInternal = "Uses.Internal";
    public const string UsesDraritixStatuspage = "Uses.Draritix Statuspage";
    /// <summary>
    /// The name part of this value is a different word from the second half of the identifier.
    /// Lookups by value must use 'IonProjects'.
    /// </summary>
    public const string UsesIonBiz = "Uses.IonProjects";
    public const string UsesJava = "Uses.Java";
    public const string UsesJDEdwards = "Uses.JD Edwards";
    public const string UsesJiraCloud = "Uses.JIRA Cloud";
    public const string UsesJiraServiceDesk = "Uses.JIRA ServiceDesk";
    public const string UsesJiraSoftware = "Uses.JIRA Software";
    public const string UsesJortt = "Uses.Jortt";
    public const string UsesJson = "Uses.JSON";
    public const string UsesKadaster = "Uses.Kadaster";
    public const string UsesKeeping = "Uses.Keeping";
    public const string UsesKing = "Uses.KING";
    public const string UsesKleos = "Uses.Kleos";
    public const string UsesKnack = "Uses.Knack";
    public const string UsesKoopNlBwb = "Uses.Koop BWB";
    public const string UsesKoopNlCvdr = "Uses.Koop CVDR";
    public const string UsesKoopNlEuropeseRichtlijnen = "Uses.Koop Europese Richtlijnen";
    public const string UsesKoopNlOfficielePublicaties = "Uses.Koop Officiele Publicaties";
    public const string UsesKoopNlPlooi = "Uses.Koop PLOOI";
    public const string UsesKoopNlPucOpenData = "Uses.Koop PUC Open Data";
    public const string UsesKoopNlSamenwerkendeCatalogi = "Uses.Koop Samenwerkende Catalogi";
    public const string UsesKoopNlSgDigitaal = "Uses.Koop SG Digitaal";
    public const string UsesKoopNlStaatsalmanak = "Uses.Koop Staatsalmanak";
    public const string UsesKoopNlTuchtrecht = "Uses.Koop Tuchtrecht";
    public const string UsesKoopNlVerdragenbank = "Uses.Koop Verdragenbank";
    public const string UsesKoopNlWetgevingskader = "Uses.Koop Wetgevingskader";
    public const string UsesKPI = "Uses.KPI";
    public const string UsesLeadDesk = "Uses.LeadDesk";
    public const string UsesLegalsense = "Uses.Legalsense";
    public const string UsesLightspeed = "Uses.Lightspeed";
    public const string UsesLinkedIn = "Uses.LinkedIn";
    public const string UsesLinux = "Uses.Linux";
    public const string UsesLocalazy = "Uses.Localazy";
    public const string UsesLogiusCor = "Uses.Logius COR";
    public const string UsesLoket = "Uses.Loket";
    public const string UsesLucaNet = "Uses.LucaNet";
    public const string UsesMac = "Uses.Mac";
    public const string UsesMagento = "Uses.Magento";
    /// <summary>
    /// This value is the leading part of the next one, so a StartsWith test with it also matches
    /// that tag even though no separator follows.
    /// </summary>
    public const string UsesMail = "Uses.Mail";
    public const string UsesMailChimp = "Uses.MailChimp";
    public const string UsesMariaDB = "Uses.MariaDB";
    public const string UsesMarkLogic = "Uses.MarkLogic";
    public const string UsesMatomo = "Uses.Matomo";
    public const string UsesMendix = "Uses.Mendix";
    public const string UsesMetabase = "Uses.Metabase";
    public const string UsesMetacom = "Uses.Metacom";
    public const string UsesMicrosoftCloudOneNote = "Uses.MicrosoftCloudOneNote";
    public const string UsesMicrosoftDataverse = "Uses.Microsoft Dataverse";
    public const string UsesMicrosoftPlanner = "Uses.Microsoft Planner";
    public const string UsesMicrosoftTeams = "Uses.Microsoft Teams";
    public const string UsesMicroStrategy = "Uses.MicroStrategy";
    public const string UsesMinox = "Uses.Minox";
    public const string UsesMkg = "Uses.MKG";
    public const string UsesMle = "Uses.MLE";
    public const string UsesMollie = "Uses.Mollie";
    public const string UsesMoneybird = "Uses.Moneybird";
    /// <summary>
    /// This value is the leading part of the next one, which appends three letters with no space;
    /// an equality test is needed to match only this tag.
    /// </summary>
    public const string UsesMonday = "Uses.Monday";
    public const string UsesMondayCom = "Uses.MondayCom";
    public const string UsesMongoDb = "Uses.MongoDB";
    public const string UsesMT940 = "Uses.MT 940";
    public const string UsesMuis = "Uses.Muis";
    public const string UsesMuleSoft = "Uses.MuleSoft";
    public const string UsesMultivers = "Uses.Multivers";
    public const string UsesMYOBAccountRight = "Uses.MYOB AccountRight";
    public const string UsesMySQL = "Uses.MySQL";
    public const string UsesNasa = "Uses.Nasa";
    public const string UsesNCentral = "Uses.N-Central";
    public const string UsesNdjson = "Uses.NDJSON";
    public const string UsesNeo4J = "Uses.Neo4J";
    /// <summary>
    /// Only three letters follow the prefix, and the next value begins with those same letters. A
    /// prefix test with this value therefore also matches that tag, even though no separator
    /// follows.
    /// </summary>
    public const string UsesNet = "Uses.Net";
    public const string UsesNetSuite = "Uses.NetSuite";
    public const string UsesNextcloud = "Uses.Nextcloud";
    public const string UsesNextens = "Uses.Nextens";
    public const string UsesNmbrs = "Uses.Nmbrs";
    public const string UsesNocore = "Uses.Nocore";
    public const string UsesNodeJS = "Uses.NodeJS";
    public const string UsesNostradamus = "Uses.Nostradamus";
    public const string UsesNotubiz = "Uses.Notubiz";
    public const string UsesOctopus = "Uses.Octopus";
    public const string UsesOdbc = "Uses.ODBC";
    public const string UsesOdoo = "Uses.Odoo";
    public const string UsesONSNedap = "Uses.ONS Nedap";
    public const string UsesOpenArch = "Uses.OpenArch";
    public const string UsesOpenBesluitvorming = "Uses.OpenBesluitvorming";
    public const string UsesOpenExchangeRates = "Uses.Open Exchange Rates";
    public const string UsesOpenSpending = "Uses.Open Spending";
    public const string UsesOpenSpendingNl = "Uses.OpenSpending NL";
    public const string UsesOracleEloqua = "Uses.Oracle Eloqua";
    public const string UsesOracleFinancialsCloud = "Uses.Oracle Financials Cloud";
    public const string UsesOracleHCMCloud = "Uses.Oracle HCM Cloud";
    public const string UsesOracleRdbms = "Uses.Oracle RDBMS";
    public const string UsesOracleSales = "Uses.Oracle Sales";
    public const string UsesOracleServiceCloud = "Uses.Oracle Service Cloud";
    /// <summary>
    /// This value is the leading part of the reporting value declared later, and it is equal to the
    /// value of another constant in this region. Either identifier yields the same string, so no
    /// comparison can tell which one was used.
    /// </summary>
    public const string UsesOrbit = "Uses.Orbit";
    public const string UsesOutlook = "Uses.Outlook";
    public const string UsesOutreachio = "Uses.Outreach.io";
    public const string UsesParabola = "Uses.Parabola";
    public const string UsesParquet = "Uses.Parquet";
    public const string UsesPaylocity = "Uses.Paylocity";
    public const string UsesPayPal = "Uses.PayPal";
    public const string UsesPayt = "Uses.Payt";
    public const string UsesPentaho = "Uses.Pentaho";
    public const string UsesPeopleSoft = "Uses.PeopleSoft";
    public const string UsesPerfectView = "Uses.PerfectView";
    public const string UsesPhoenix = "Uses.Phoenix";
    public const string UsesPinterest = "Uses.Pinterest";
    public const string UsesPipedrive = "Uses.Pipedrive";
    public const string UsesPluriform = "Uses.Pluriform";
    public const string UsesPodio = "Uses.Podio";
    public const string UsesPostgreSql = "Uses.PostgreSQL";
    public const string UsesPostman = "Uses.Postman";
    public const string UsesPowerApps = "Uses.Power Apps";
    public const string UsesPowerAutomate = "Uses.Power Automate";
    public const string UsesClaude = "Uses.Claude";
    public const string UsesPowerBi = "Uses.Power BI";
    public const string UsesPowerQuery = "Uses.Power Query";
    public const string UsesPowerShell = "Uses.PowerShell";
    public const string UsesPresto = "Uses.Presto";
    public const string UsesProActive = "Uses.ProActive";
    public const string UsesProgress = "Uses.Progress";
    public const string UsesPython = "Uses.Python";
    public const string UsesQics = "Uses.Qics";
    /// <summary>
    /// This value is the leading part of the next one, which adds a space and a short suffix, so a
    /// prefix test with it matches both.
    /// </summary>
    public const string UsesQicsPBI = "Uses.Qics PBI";
    /// <summary>
    /// This value is the leading part of the next one, which appends four letters with no space.
    /// </summary>
    public const string UsesQlik = "Uses.Qlik";
    public const string UsesQlikView = "Uses.QlikView";
    public const string UsesQualtrics = "Uses.Qualtrics";
    public const string UsesQuickBase = "Uses.QuickBase";
    /// <summary>
    /// This value is the leading part of the next two values, each of which adds a space and a
    /// word. A prefix test with it matches three tags.
    /// </summary>
    public const string UsesQuickBooks = "Uses.QuickBooks";
    public const string UsesQuickBooksOnline = "Uses.QuickBooks Online";
    public const string UsesQuickBooksPOS = "Uses.QuickBooks POS";
    public const string UsesRaisersEdgeNXT = "Uses.Raisers Edge NXT";
    public const string UsesRdw = "Uses.RDW";
    /// <summary>
    /// This value is the leading part of the next one, which adds three more words after a space.
    /// </summary>
    public const string UsesReckon = "Uses.Reckon";
    public const string UsesReckonAccountsHosted = "Uses.Reckon Accounts Hosted";
    public const string UsesRedis = "Uses.Redis";
    public const string UsesRedshift = "Uses.Redshift";
    public const string UsesReeleezee = "Uses.Reeleezee";
    public const string UsesRevit = "Uses.Revit";
    public const string UsesRobaws = "Uses.Robaws";
    public const string UsesRoller = "Uses.Roller";
    public const string UsesRoutIt = "Uses.RoutIT";
    public const string UsesRss = "Uses.RSS";
    public const string UsesSage200 = "Uses.Sage 200";
    public const string UsesSage300 = "Uses.Sage 300";
    /// <summary>
    /// The next value puts a space before the digits, so neither value is a prefix of the other and
    /// a test for one matches neither the other nor its added suffix.
    /// </summary>
    public const string UsesSage50 = "Uses.Sage50";
    public const string UsesSage50UK = "Uses.Sage 50 UK";
    public const string UsesSageCloudAccounting = "Uses.Sage Cloud Accounting";
    public const string UsesSageIntacct = "Uses.Sage Intacct";
    public const string UsesSageX3 = "Uses.SageX3";
    /// <summary>
    /// This value is the leading part of the next one, which adds a space and one word.
    /// </summary>
    public const string UsesSalesforce = "Uses.Salesforce";
    public const string UsesSalesforceEinstein = "Uses.Salesforce Einstein";
    public const string UsesSalesloft = "Uses.Salesloft";
    /// <summary>
    /// Seven other values in this region begin with this value. Three continue with a dot and four
    /// with a space, so a prefix test with it matches eight tags. Splitting on '.' breaks only the
    /// first three into three pieces.
    /// </summary>
    public const string UsesSAP = "Uses.SAP";
    public const string UsesSAPBusinessByDesign = "Uses.SAP.BusinessByDesign";
    public const string UsesSAPBusinessOne = "Uses.SAP.Business One";
    public const string UsesSAPConcur = "Uses.SAP Concur";
    public const string UsesSAPFieldglass = "Uses.SAP Fieldglass";
    public const string UsesSAPHana = "Uses.SAP.Hana";
    public const string UsesSAPHybrisC4C = "Uses.SAP Hybris C4C";
    public const string UsesSAPSuccessFactors = "Uses.SAP SuccessFactors";
    public const string UsesSASDataSets = "Uses.SAS Data Sets";
    public const string UsesSendGrid = "Uses.SendGrid";
    public const string UsesSendinblue = "Uses.Sendinblue";
    public const string UsesServiceNow = "Uses.ServiceNow";
    public const string UsesSftp = "Uses.Sftp";
    public const string UsesShiftbase = "Uses.Shiftbase";
    public const string UsesShipStation = "Uses.ShipStation";
    public const string UsesShopify = "Uses.Shopify";
    public const string UsesSie = "Uses.SIE";
    public const string UsesSimba = "Uses.Simba";
    public const string UsesSimplicate = "Uses.Simplicate";
    public const string UsesSingleStore = "Uses.SingleStore";
    public const string UsesSlack = "Uses.Slack";
    public const string UsesSmartsheet = "Uses.Smartsheet";
    public const string UsesSMS = "Uses.SMS";
    public const string UsesSnapchatAds = "Uses.Snapchat Ads";
    public const string UsesSnelStart = "Uses.SnelStart";
    public const string UsesSnowflake = "Uses.Snowflake";
    public const string UsesSolarMonkey = "Uses.SolarMonkey";
    public const string UsesSpark = "Uses.Spark";
    public const string UsesSplunk = "Uses.Splunk";
    public const string UsesSqlServer = "Uses.SQL Server";
    public const string UsesSquare = "Uses.Square";
    public const string UsesStackExchange = "Uses.StackExchange";
    public const string UsesStreak = "Uses.Streak";
    public const string UsesStripe = "Uses.Stripe";
    public const string UsesStripo = "Uses.Stripo";
    public const string UsesStudytube = "Uses.Studytube";
    public const string UsesSugarCrm = "Uses.Sugar CRM";
    public const string UsesSuiteCRM = "Uses.SuiteCRM";
    public const string UsesSumatra = "Uses.Sumatra";
    public const string UsesSuperOffice = "Uses.SuperOffice";
    public const string UsesSuperset = "Uses.Superset";
    public const string UsesSurveyMonkey = "Uses.Survey Monkey";
    public const string UsesSynergist = "Uses.Synergist";
    public const string UsesSynergy = "Uses.Synergy";
    public const string UsesSynology = "Uses.Synology";
    public const string UsesSyntessAtrium = "Uses.Syntess Atrium";
    public const string UsesTableau = "Uses.Tableau";
    public const string UsesTally = "Uses.Tally";
    public const string UsesTaxJar = "Uses.TaxJar";
    /// <summary>
    /// The value holds only the first word of the identifier; the identifier's second word does not
    /// appear in it.
    /// </summary>
    public const string UsesTeamleaderFocus = "Uses.Teamleader";
    /// <summary>
    /// This value equals that of an earlier constant in this region. Both evaluate to the same
    /// string, so no comparison can tell them apart, and both cannot appear as separate case labels
    /// in one switch, because the compiler rejects duplicate case values.
    /// </summary>
    public const string UsesTeamleaderOrbit = "Uses.Orbit";
    public const string UsesTeamleaderOrbitReporting = "Uses.OrbitReporting";
    public const string UsesTempo = "Uses.Tempo";
    public const string UsesTigerGraph = "Uses.TigerGraph";
    public const string UsesTimebutler = "Uses.Timebutler";
    public const string UsesTimechimp = "Uses.Timechimp";
    public const string UsesTimetell = "Uses.Timetell";
    public const string UsesTimewax = "Uses.Timewax";
    public const string UsesTixly = "Uses.Tixly";
    public const string UsesTOPdesk = "Uses.TOPdesk";
    public const string UsesTrello = "Uses.Trello";
    public const string UsesTribeCRM = "Uses.Tribe CRM";
    public const string UsesTrifacta = "Uses.Trifacta";
    public const string UsesTSheets = "Uses.TSheets";
    /// <summary>
    /// The value ends in 'v2' while the identifier has no version. In the next constant the
    /// identifier ends in 'V2' while its value ends in 'v5'. Comparisons use only the values, which
    /// differ by that last digit.
    /// </summary>
    public const string UsesTweedeKamerNl = "Uses.Tweede Kamer NL v2";
    public const string UsesTweedeKamerV2 = "Uses.Tweede Kamer NL v5";
    public const string UsesTwilio = "Uses.Twilio";
    public const string UsesTwinfield = "Uses.Twinfield";
    public const string UsesTwitter = "Uses.Twitter";
    public const string UsesUberEats = "Uses.Uber Eats";
    public const string UsesUniconta = "Uses.Uniconta";
    public const string UsesUnit4BusinessSuite = "Uses.Unit4 Business Suite";
    public const string UsesUnit4Multivers = "Uses.Unit4 Multivers";
    /// <summary>
    /// This value and the next two begin with 'UniversalSQL Server', the name part of a constant in
    /// the Product region. The prefixes differ, so none of them equals or starts with that Product
    /// value.
    /// </summary>
    public const string UsesUniversalSqlMsTds = "Uses.UniversalSQL Server MS-TDS";
    public const string UsesUniversalSqlMySql = "Uses.UniversalSQL Server MySQL";
    public const string UsesUniversalSqlPostgreSql = "Uses.UniversalSQL Server PostgreSQL";
    public const string UsesUnknown = "Uses.Unknown";
    /// <summary>
    /// This value is the leading part of the next one, which adds a space and three capital
    /// letters.
    /// </summary>
    public const string UsesVeeva = "Uses.Veeva";
    public const string UsesVeevaCRM = "Uses.Veeva CRM";
    public const string UsesVies = "Uses.VIES";
    public const string UsesVirusTotal = "Uses.VirusTotal";
    public const string UsesVisionplanner = "Uses.Visionplanner";
    public const string UsesVismaAccountView = "Uses.Visma AccountView";
    public const string UsesVismaeAccounting = "Uses.Visma eAccounting";
    public const string UsesVismaNetFinancials = "Uses.Visma Net Financials";
    public const string UsesVismaNetHrm = "Uses.Visma Net HRM";
    public const string UsesVismaSevera = "Uses.Visma Severa";
    public const string UsesVisualStudio = "Uses.Visual Studio";
    public const string UsesVolda = "Uses.Volda";
    public const string UsesVplan = "Uses.Vplan";
    public const string UsesWaveFinancial = "Uses.Wave Financial";
    public const string UsesWebService = "Uses.Web Service";
    public const string UsesWikipedia = "Uses.Wikipedia";
    public const string UsesWinbooks = "Uses.Winbooks";
    public const string UsesWindows = "Uses.Windows";
    public const string UsesWmi = "Uses.WMI";
    public const string UsesWaypoint = "Uses.Waypoint";
    public const string UsesWebflow = "Uses.Webflow";
    public const string UsesWooCommerce = "Uses.WooCommerce";
    /// <summary>
    /// This value is the leading part of the next one, so a StartsWith test with it also matches
    /// that tag even though no separator follows.
    /// </summary>
    public const string UsesWord = "Uses.Word";
    public const string UsesWordPress = "Uses.WordPress";
    public const string UsesWorkable = "Uses.Workable";
    public const string UsesWorkday = "Uses.Workday";
    public const string UsesXaa = "Uses.XAA";
    public const string UsesXaf = "Uses.XAF";
    public const string UsesXas = "Uses.XAS";
    /// <summary>
    /// This value is the leading part of the next one, which adds a space and one word.
    /// </summary>
    public const string UsesXero = "Uses.Xero";
    public const string UsesXeroWorkflowMax = "Uses.Xero WorkflowMax";
    public const string UsesXml = "Uses.XML";
    public const string UsesYoobi = "Uses.Yoobi";
    public const string UsesYourMembership = "Uses.YourMembership";
    public const string UsesYouTrack = "Uses.YouTrack";
    public const string UsesYuki = "Uses.Yuki";
    public const string UsesZendesk = "Uses.Zendesk";
    public const string UsesZenvoices = "Uses.Zenvoices";
    /// <summary>
    /// The next four values begin with this value, two followed directly by a word and two by a
    /// space and a word. A prefix test with it matches five tags.
    /// </summary>
    public const string UsesZoho = "Uses.Zoho";
    public const string UsesZohoBooks = "Uses.ZohoBooks";
    public const string UsesZohoCreator = "Uses.Zoho Creator";
    public const string UsesZohoDesk = "Uses.ZohoDesk";
    public const string UsesZohoProjects = "Uses.Zoho Projects";
    public const string UsesZoom = "Uses.Zoom";
    public const string UsesZuora = "Uses.Zuora";

    #endregion Uses

    #region Product

    /// <summary>
    /// Every value in this region begins with the eight characters 'Product.', so the name part
    /// starts at index 8; here it is 'Access OData'. None of these values equals a 'Uses.' value,
    /// even where the words after the dot are the same.
    /// </summary>
    public const string ProductAccessOData = "Product.Access OData";
    public const string ProductAppOnline = "Product.App Online";
    public const string ProductAuthenticator = "Product.Authenticator";
    /// <summary>
    /// The next four values begin with this value followed by a space, so a StartsWith test with it
    /// matches five tags. Among those four, the online value has the same name part as a constant
    /// in the Uses region, but a different prefix.
    /// </summary>
    public const string ProductBridge = "Product.Bridge";
    public const string ProductBridgeConnectorsForPowerBi = "Product.Bridge Connectors for Power BI";
    public const string ProductBridgeForDevelopers = "Product.Bridge for Developers";
    public const string ProductBridgeForPowerBiUsers = "Product.Bridge for Power BI Users";
    public const string ProductBridgeOnline = "Product.Bridge Online";
    /// <summary>
    /// The next three values begin with this value followed by a space, so a prefix test with it
    /// matches four tags.
    /// </summary>
    public const string ProductBusiness = "Product.Business";
    public const string ProductBusinessForOutlook = "Product.Business for Outlook";
    public const string ProductBusinessForWindows = "Product.Business for Windows";
    public const string ProductBusinessServer = "Product.Business Server";
    /// <summary>
    /// This value is the leading part of the scheduler value two lines below, but not of the value
    /// between them. That one begins with a different word, so a prefix test with this value
    /// matches two tags.
    /// </summary>
    public const string ProductCloud = "Product.Cloud";
    /// <summary>
    /// The value has an extra leading word that the identifier leaves out. Code that builds the tag
    /// from the identifier's words would not produce this string.
    /// </summary>
    public const string ProductDataGuard = "Product.Draritix Data Guard";
    public const string ProductCloudScheduler = "Product.Cloud Scheduler";
    public const string ProductComposition = "Product.Composition";
    public const string ProductControl = "Product.Control";
    /// <summary>
    /// This value is the leading part of the next one, which adds three words, so a prefix test
    /// with it matches both.
    /// </summary>
    public const string ProductCustomerService = "Product.Customer Service";
    public const string ProductCustomerServiceWebhookReceiver = "Product.Customer Service Webhook Receiver";
    public const string ProductDaemon = "Product.Daemon";
    public const string ProductDataAccessPoint = "Product.Data Access Point";
    public const string ProductDataGenerator = "Product.Data Generator";
    public const string ProductDataHub = "Product.Data Hub";
    public const string ProductDataLoader = "Product.Data Loader";
    /// <summary>
    /// The next two values begin with this value followed by a space, so a prefix test with it
    /// matches three tags.
    /// </summary>
    public const string ProductEstate = "Product.Estate";
    public const string ProductEstateForOutlook = "Product.Estate for Outlook";
    public const string ProductEstateForWindows = "Product.Estate for Windows";
    /// <summary>
    /// The next three values begin with this value followed by a dot, so the name parts hold
    /// further dots. A prefix test with this value matches four tags. The next value is in turn the
    /// leading part of the two after it, which each add one more dot and a two-letter segment.
    /// </summary>
    public const string ProductGetMyReport = "Product.Get My Report";
    public const string ProductGetMyReportExactOnline = "Product.Get My Report.Exact Online";
    public const string ProductGetMyReportExactOnlineBe = "Product.Get My Report.Exact Online.be";
    public const string ProductGetMyReportExactOnlineNl = "Product.Get My Report.Exact Online.nl";
    public const string ProductNationalePolitiekeIndex = "Product.Nationale Politieke Index";
    public const string ProductOnlineSqlEditor = "Product.Online SQL Editor";
    public const string ProductOpenArchivaris = "Product.Open Archivaris";
    public const string ProductOptimizer = "Product.Optimizer";
    public const string ProductProducerWeb = "Product.Producer Web";
    public const string ProductQueryTool = "Product.Query Tool";
    public const string ProductRuntime = "Product.Runtime";
    public const string ProductStudio = "Product.Studio";
    public const string ProductSupportAssistant = "Product.Support Assistant";
    public const string ProductUnitTest = "Product.Unit Test";
    /// <summary>
    /// The three 'Uses.' values ending in a server kind begin with this name part but carry the
    /// other prefix, so they never equal or start with this value.
    /// </summary>
    public const string ProductUniversalSqlServer = "Product.UniversalSQL Server";
    public const string ProductValutaTools = "Product.Valuta Tools";
    public const string ProductWebhookReceiver = "Product.Webhook Receiver";
    /// <summary>
    /// The same name part appears in the Uses region; the prefix alone keeps the two strings
    /// distinct.
    /// </summary>
    public const string ProductWaypoint = "Product.Waypoint";
    public const string ProductConnect = "Product.Connect";
    public const string ProductDocumentation = "Product.Documentation";
    public const string ProductSearch = "Product.Search";
    public const string ProductStatuspage = "Product.Statuspage";

    #endregion Product

    #region Visit

    /// <summary>
    /// The Visit region has one value. Its prefix 'Visit.' is six characters long, so the name part
    /// starts at index 6. Unlike most other regions, the name part is lower case with hyphens
    /// instead of spaces and dots.
    /// </summary>
    public const string VisitAppSourceMicrosoftCom = "Visit.appsource-microsoft-com";

    #endregion Visit

    #region Support

    /// <summary>
    /// Every value in this region begins with the eight characters 'Support.', so the name part
    /// starts at index 8; here that is 'Anydesk'.
    /// </summary>
    public const string SupportAnydesk = "Support.Anydesk";
    public const string SupportChat = "Support.Chat";
    public const string SupportForums = "Support.Forums";
    public const string SupportJira = "Support.JIRA";
    public const string SupportTeamviewer = "Support.Teamviewer";
    /// <summary>
    /// The name part is the same as that of the Visit constant, but the prefixes differ, so the two
    /// strings are not equal. The identifier contains the word 'Lead', which the value does not.
    /// </summary>
    public const string SupportLeadAppSourceMicrosoft = "Support.appsource-microsoft-com";

    #endregion Support

    #region Conversion

    /// <summary>
    /// The Conversion region has one value. Its prefix 'Conversion.' is eleven characters long, so
    /// the name part starts at index 11, and it is lower case with hyphens, like the Visit value.
    /// </summary>
    public const string ConversionCloudTransactionDataContainerCreate = "Conversion.cloud-transaction-data-container-create";

    #endregion Conversion
}
