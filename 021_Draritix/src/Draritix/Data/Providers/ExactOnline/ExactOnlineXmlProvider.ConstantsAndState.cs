using System;
using System.Collections.Generic;
using Draritix.Basics;

namespace Draritix.Data.Providers.ExactOnline
{
    /// <summary>
    /// Exact Online (in browser) connection provider.
    /// </summary>
    public partial class ExactOnlineXmlProvider : XmlProviderFromHttpBase
    {
        /// <summary>
        /// No specific execution options.
        /// </summary>
        private const ExecutionOptions NoExecutionOptions = null;

        /// <summary>
        /// Name of the batch import table.
        /// </summary>
        public const string EOL_BATCH_IMPORT_XML = "eol_batch_import_xml";

        /// <summary>
        /// Pseudocolumn index with a value starting from 0.
        /// </summary>
        protected const string PSEUDO_COLUMN_ROWNUM = "ROWNUM";

        /// <summary>
        /// Path to the queryable divisions where actual data can be retrieved from administrations.
        /// </summary>
        const string QUERIABLE_DIVISIONS_IN_ADMINISTRATIONS_PATH = "/api/v1/{0}/hrm/Divisions";

        /// <summary>
        /// Path getting the data for this user.
        /// </summary>
        const string QUERY_ME_PATH = "/api/v1/current/Me";

        /// <summary>
        /// Exact Online XML provider type name.
        /// </summary>
        const string PROVIDER_TYPE_NAME = "ExactOnlineXML";

        /// <summary>
        /// Source table with divisions.
        /// </summary>
        const string DIVISION_SOURCE_TABLE = "division";

        /// <summary>
        /// Column with division code.
        /// </summary>
        const string DIVISION_CODE_COLUMN = "division_code";

        /// <summary>
        /// Default while this provider exists.
        /// </summary>
        const string DEFAULT_TOP_NODE = "eExact";

        /// <summary>
        /// Timeout in milliseconds for HTTP requests with XML data.
        /// </summary>
        const long HTTP_XML_TIMEOUT_MS = 300000L;

        /// <summary>
        /// Maximum number of classification levels.
        /// </summary>
        const int MAXIMUM_LEVELS = 10;

        /// <summary>
        /// Ordinals of the division columns.
        /// </summary>
        const int ORDINAL_DEPTH = 0;
        /// <summary>
        /// Each ordinal pairs with the COLUMN_ name that has the same suffix. Together with
        /// ORDINAL_DEPTH above, they cover positions 0 to 3: depth 0, name 1, hid 2, code 3.
        /// Declaration order does not matter, but no two may share a value.
        /// </summary>
        const int ORDINAL_DIVISION_CODE = 3;
        const int ORDINAL_DIVISION_HID = 2;
        const int ORDINAL_DIVISION_NAME = 1;

        /// <summary>
        /// Names of the division columns.
        /// </summary>
        const string COLUMN_DEPTH = "DEPTH";
        /// <summary>
        /// These names pair with the ORDINAL_ constants by suffix. Renaming or adding a column here
        /// needs a matching ordinal, or the positions and names no longer line up.
        /// </summary>
        const string COLUMN_DIVISION_CODE = "DIVISION_CODE";
        const string COLUMN_DIVISION_HID = "DIVISION_HID";
        const string COLUMN_DIVISION_NAME = "DIVISION_NAME";

        /// <summary>
        /// Infix for division-specific names.
        /// </summary>
        const string DIVISION_INFIX = "_Division_";

        /// <summary>
        /// No value.
        /// </summary>
        const string NO_VALUE = null;

        /// <summary>
        /// Prefix of server-side filters.
        /// </summary>
        const string SERVER_SIDE_FILTER_PREFIX = "ssf_";

        /// <summary>
        /// Filter names.
        /// </summary>
        const string FILTER_CODE = "code";
        /// <summary>
        /// Filter names are all lower case, like FILTER_CODE above. Any new filter should follow
        /// the same form so it compares alike with the existing ones.
        /// </summary>
        const string FILTER_NUMBER = "number";
        const string FILTER_ID = "id";
        const string FILTER_HID = "hid";
        const string FILTER_TRANSDATE = "transdate";
        const string FILTER_GLSCHEMEID = "glschemeid";
        const string FILTER_GLSCHEMECODE = "glschemecode";
        /// <summary>
        /// This equals SERVER_SIDE_FILTER_PREFIX followed by FILTER_GLSCHEMECODE. If either of
        /// those changes, this literal must change with it, because it is written out in full
        /// rather than built from them.
        /// </summary>
        const string FILTER_SSF_GLSCHEMECODE = "ssf_glschemecode";
        const string FILTER_GLCLASSIFICATIONTREE = "glclassificationtree";
        const string FILTER_USERNAME = "username";
        const string FILTER_STATUS = "status";
        const string FILTER_ACCOUNT = "account";
        const string FILTER_GLACCOUNT = "glaccount";
        const string FILTER_GLACCOUNTCODE = "glaccountcode";
        const string FILTER_WAREHOUSECODE = "warehousecode";
        const string FILTER_ASSORTMENTCODE = "assortmentcode";
        const string FILTER_ITEMGROUPCODE = "itemgroupcode";
        const string FILTER_TYPE = "type";
        const string FILTER_GLCLASSIFICATIONCODE = "glclassificationcode";
        const string FILTER_INVOICEDEBTORCODE = "invoicedebtorcode";
        const string FILTER_ACCOUNTCODE = "accountcode";
        const string FILTER_PROJECTCODE = "projectcode";
        const string FILTER_BANKNAME = "bankname";
        const string FILTER_EMPLOYEEHID = "employeehid";
        const string FILTER_EMPLOYEEIDS = "employeeids";
        const string FILTER_EMPLOYEERESTRICTIONITEMS = "employeerestrictionitems";
        const string FILTER_BANKCOUNTRY = "bankcountry";
        const string FILTER_MAILBOX = "mailbox";
        const string FILTER_ADMINISTRATION = "administration";
        const string FILTER_ITEMCODE = "itemcode";
        const string FILTER_JOURNALSTATUS = "journalstatus";
        const string FILTER_ADMINISTRATIONCODE = "administrationcode";
        const string FILTER_YEAR = "year";
        const string FILTER_PREVYEARS = "prevyears";
        /// <summary>
        /// This equals SERVER_SIDE_FILTER_PREFIX followed by FILTER_PREVYEARS. It is written out in
        /// full, so keep it in step with both of those by hand.
        /// </summary>
        const string FILTER_SSF_PREVYEARS = "ssf_prevyears";
        const string FILTER_INVOICEACCOUNTCODE = "invoiceaccountcode";
        const string FILTER_INVOICECODE = "invoicecode";
        const string FILTER_JOURNAL = "journal";
        const string FILTER_ORDERACCOUNTCODE = "orderaccountcode";
        const string FILTER_ITEMSTATUS = "itemstatus";
        const string FILTER_ISPURCHASE = "ispurchase";
        const string FILTER_ISSTOCK = "isstock";
        const string FILTER_ISSALES = "issales";
        const string FILTER_ISMAKE = "ismake";
        const string FILTER_ISORDERCONTROLED = "isordercontroled";
        const string FILTER_ISTIME = "istime";
        const string FILTER_ISWEBSHOP = "iswebshop";
        const string FILTER_ISSERIAL = "isserial";
        const string FILTER_ISBATCH = "isbatch";
        const string FILTER_OVERDUE = "overdue";
        const string FILTER_REMINDERS = "reminders";
        const string FILTER_SUBSCRIPTIONTYPE = "subscriptiontype";
        const string FILTER_HEADERSTATUS = "headerstatus";
        const string FILTER_LINESTATUS = "linestatus";
        const string FILTER_WARESCALEID = "warescaleid";
        const string FILTER_PAYROLLCOMPONENTGROUPID = "payrollcomponentgroupid";
        /// <summary>
        /// From here on, most range filters come in pairs that share a stem and end in _from and
        /// _to. Adding or renaming one half without the other leaves a range with only one bound.
        /// </summary>
        const string FILTER_NUMBER_FROM = "number_from";
        const string FILTER_NUMBER_TO = "number_to";
        const string FILTER_QUOTATIONNUMBER_FROM = "quotationnumber_from";
        const string FILTER_QUOTATIONNUMBER_TO = "quotationnumber_to";
        const string FILTER_INVOICENUMBER_FROM = "invoicenumber_from";
        const string FILTER_INVOICENUMBER_TO = "invoicenumber_to";
        const string FILTER_TRANSFERNUMBER_FROM = "transfernumber_from";
        const string FILTER_TRANSFERNUMBER_TO = "transfernumber_to";
        const string FILTER_ASSEMBLYNUMBER_FROM = "assemblynumber_from";
        const string FILTER_ASSEMBLYNUMBER_TO = "assemblynumber_to";
        /// <summary>
        /// Start and end dates each have their own from and to pair. Startdate_from through
        /// enddate_to are therefore four separate bounds, not one range.
        /// </summary>
        const string FILTER_STARTDATE_FROM = "startdate_from";
        const string FILTER_STARTDATE_TO = "startdate_to";
        const string FILTER_ENDDATE_FROM = "enddate_from";
        const string FILTER_ENDDATE_TO = "enddate_to";
        const string FILTER_DATE_FROM = "date_from";
        const string FILTER_DATE_TO = "date_to";
        const string FILTER_SALESTRANSACTIONTYPE = "salestransactiontype";
        const string FILTER_PLANNEDTRANSFERDATE_FROM = "plannedtransferdate_from";
        const string FILTER_PLANNEDTRANSFERDATE_TO = "plannedtransferdate_to";
        const string FILTER_ENTRYDATE_FROM = "entrydate_from";
        const string FILTER_ENTRYDATE_TO = "entrydate_to";
        const string FILTER_TRANSACTIONDATE_FROM = "transactiondate_from";
        const string FILTER_TRANSACTIONDATE_TO = "transactiondate_to";
        const string FILTER_DATECREATED_FROM = "datecreated_from";
        const string FILTER_DATECREATED_TO = "datecreated_to";
        const string FILTER_DATEMODIFIED_FROM = "datemodified_from";
        const string FILTER_DATEMODIFIED_TO = "datemodified_to";
        const string FILTER_PERIOD_FROM = "period_from";
        const string FILTER_PERIOD_TO = "period_to";
        /// <summary>
        /// Year and yearrange are separate stems with their own pairs. FILTER_YEAR, the single
        /// value above, is distinct from both.
        /// </summary>
        const string FILTER_YEAR_FROM = "year_from";
        const string FILTER_YEAR_TO = "year_to";
        const string FILTER_YEARRANGE_FROM = "yearrange_from";
        const string FILTER_YEARRANGE_TO = "yearrange_to";
        const string FILTER_PAYROLLYEAR_FROM = "payrollyear_from";
        const string FILTER_PAYROLLYEAR_TO = "payrollyear_to";
        const string FILTER_ORDERNUMBER_FROM = "ordernumber_from";
        const string FILTER_ORDERNUMBER_TO = "ordernumber_to";
        const string FILTER_STOCKCOUNTNUMBER_FROM = "stockcountnumber_from";
        const string FILTER_STOCKCOUNTNUMBER_TO = "stockcountnumber_to";
        const string FILTER_SUBSCRIPTIONRESTRICTIONS = "subscriptionrestrictions";
        /// <summary>
        /// The stems fromdate and todate each carry their own _from and _to suffixes, so
        /// todate_from is the lower bound on the to-date, not an upper bound on anything.
        /// </summary>
        const string FILTER_FROMDATE_FROM = "fromdate_from";
        const string FILTER_FROMDATE_TO = "fromdate_to";
        const string FILTER_TODATE_FROM = "todate_from";
        const string FILTER_TODATE_TO = "todate_to";

        /// <summary>
        /// This holds the value exposed through PartitionCodePostfixDocumentXpath. Like any string
        /// field, it is null until that property is set.
        /// </summary>
        string cachedDivisionCode;

        /// <summary>
        /// Underlying Exact Online provider.
        /// </summary>
        private ExactOnlineProvider exactOnlineProvider;

        private bool stateFlag1;
        private bool stateFlag2;
        private bool stateFlag3;
        private bool stateFlag4;
        private bool stateFlag5;

        private long statistics1First;
        private long statistics1Second;
        private double statistics1Value;
        private int statistics1Count;

        private long statistics2First;
        private long statistics2Second;
        private double statistics2Value;
        private int statistics2Count;

        private long statistics3First;
        private long statistics3Second;
        private double statistics3Value;
        private int statistics3Count;

        private long statistics4First;
        private long statistics4Second;
        private double statistics4Value;
        private int statistics4Count;

        private long statistics5First;
        private long statistics5Second;
        private long statistics5Third;
        private double statistics5Value;
        private int statistics5Count;

        private long statistics6First;
        private long statistics6Second;
        private double statistics6Value;
        private int statistics6Count;

        private long statistics7First;
        private long statistics7Second;
        private double statistics7Value;

        /// <summary>
        /// Rate limit settings.
        /// </summary>
        const int RATE_LIMIT_REQUESTS = 60;
        /// <summary>
        /// Fifty-eight is two below the 60 in RATE_LIMIT_REQUESTS, and 62040 ms is 2040 ms longer
        /// than a minute. A budget of 58 requests per 62.04 seconds averages about 0.93 requests
        /// per second, against 1.0 for 60 per 60 seconds.
        /// </summary>
        const int RATE_LIMIT_REQUESTS_SAFE = 58;
        /// <summary>
        /// Keep this above 60000 ms if the safe count is meant to stay below the nominal rate of 60
        /// requests per minute.
        /// </summary>
        const long RATE_LIMIT_PERIOD_MS = 62040L;

        /// <summary>
        /// Names of derived tables.
        /// </summary>
        internal const string TABLE_GL_ACCOUNT_CLASSIFICATION_RELATIONS = "GLAccountClassificationRelations";
        /// <summary>
        /// These names are internal, so other types in the same assembly can refer to them. The
        /// string value is the table name itself, so changing it also changes the name under which
        /// the table is reached.
        /// </summary>
        internal const string TABLE_GL_CLASSIFICATION_MEMBER_ACCOUNTS = "GLClassificationMemberAccounts";
        internal const string TABLE_GL_CLASSIFICATION_MEMBER_CLASSIFICATIONS = "GLClassificationMemberClassifications";
        internal const string TABLE_PROJECT_PLANNING_LINES_EXTENDED = "ProjectPlanningLinesExtended";
        internal const string TABLE_TIME_TRANSACTIONS_EXTENDED = "TimeTransactionsExtended";
        internal const string TABLE_UPLOAD_XML_TOPICS = "UploadXMLTopics";
        /// <summary>
        /// UploadXMLTopicFragments shares its leading name with UploadXMLTopics. Both are listed
        /// separately and must stay distinct.
        /// </summary>
        internal const string TABLE_UPLOAD_XML_TOPIC_FRAGMENTS = "UploadXMLTopicFragments";
        internal const string TABLE_ALL_ADMINISTRATION_CUSTOMERS = "AllAdministrationCustomers";
        /// <summary>
        /// AllAdministrations, AllUserAdministrations and the other All tables each need their own
        /// name. Two constants with equal values would map to the same table.
        /// </summary>
        internal const string TABLE_ALL_ADMINISTRATIONS = "AllAdministrations";
        internal const string TABLE_ALL_USER_ADMINISTRATIONS = "AllUserAdministrations";
        internal const string TABLE_ALL_ADMINISTRATION_CLASSIFICATIONS = "AllAdministrationClassifications";
        internal const string TABLE_ALL_ADMINISTRATION_ASSIGNED_TYPES = "AllAdministrationAssignedTypes";
        internal const string TABLE_ALL_USERS = "AllUsers";

        private System.Security.Cryptography.MD5 hashAlgorithm;
        private long hashSequence;
        private int hashCounter;

        /// <summary>
        /// HTTP POST with XMl data in the body has extremely long respone times on the server side.
        /// </summary>
        protected long HttpPostTimeoutMs => 300 * 1000;

        /// <summary>
        /// HTTP POST with XML data in the body has extremely long response times on the server side,
        /// but there we are being strict due to the pending retry.
        /// </summary>
        protected long HttpPostTimeoutMaxOnRetryMs => 300 * 1000;

        /// <summary>
        /// HTTP GET with XML data in the body has extremely long respone times on the server side.
        /// </summary>
        protected long HttpGetTimeoutMs => 300 * 1000;

        /// <summary>
        /// HTTP GET with XML data in the body has extremely long response times on the server side,
        /// but there we are being strict due to the pending retry.
        /// </summary>
        protected long HttpGetTimeoutMaxOnRetryMs => 300 * 1000;

        /// <summary>
        /// Long default timeout.
        /// </summary>
        protected override long DefaultHttpGetTimeoutMs => 28 * 1000;

        /// <summary>
        /// Maximum number of concurrent requests.
        /// </summary>
        public override int? MaxParallelRequestsPlatform => 8;

        /// <summary>
        /// The provider supports pushing down of scalar requests.
        /// </summary>
        public override bool SupportsNativeScalarRequests => true;

        /// <summary>
        /// Supports OAuth authentication.
        /// </summary>
        public override bool SupportsOAuthAuthentication => true;

        /// <summary>
        /// The default namespace prefix used in the top layer of the response. In XML it looks e.g. like "x":
        /// 
        /// <x:eExact xmlns:x="http://schemas.dmsoft.nl/xml/Exact.eExact.Online">
        ///   <x:variables>
        ///   </x:variables>
        /// 
        /// This data is needed for easy of use for e.g. XPath.
        /// </summary>
        public override string TopLevelDefaultNamespacePrefix => String.Empty;
        
        /// <summary>
        /// The namespace URL.
        ///
        /// xmlns="http://schemas.dmsoft.nl/xml/Exact.eExact.Online"
        /// </summary>
        protected override string NamespaceUrl => string.Empty;

        /// <summary>
        /// Default maximum number of slots a single session may request on a partition.
        ///
        /// Using this allows for individually connections to claim TooMany(X)Requests-errors.
        /// </summary>
        public override long? DefaultPartitionSlotbasedRateLimitSlots
        {
            // The value comes from the underlying provider rather than being fixed here, so both
            // providers claim partition slots with the same settings. Changing it there changes it
            // here too.
            get => GetExactOnlineProvider().DefaultPartitionSlotbasedRateLimitSlots;
        }

        /// <summary>
        /// Default maximum number of slots a single session may request on a partition.
        ///
        /// Using this allows for individually connections to claim TooMany(X)Requests-errors.
        /// </summary>
        public override long? DefaultPartitionSlotbasedRateLimitSlotsSpecification
        {
            // Delegated like the slot count above, so the specification value always matches the
            // underlying provider's.
            get => GetExactOnlineProvider().DefaultPartitionSlotbasedRateLimitSlotsSpecification;
        }

        /// <summary>
        /// Default maximum period in milliseconds a single session may request on a partition.
        ///
        /// Using this allows for individually connections to claim TooMany(X)Requests-errors.
        /// </summary>
        public override long DefaultPartitionSlotbasedRateLimitLengthMs
        {
            // The period length is delegated as well. Slot count and period therefore come from
            // the same source and cannot drift apart between the two providers.
            get => GetExactOnlineProvider().DefaultPartitionSlotbasedRateLimitLengthMs;
        }

        /// <summary>
        /// Default maximum period in milliseconds a single session may request on a partition.
        ///
        /// Using this allows for individually connections to claim TooMany(X)Requests-errors.
        /// </summary>
        public override long DefaultPartitionSlotbasedRateLimitLengthSpecificationMs
        {
            // Delegated for the same reason as the other partition rate limit settings, so all
            // four values are read from the underlying provider.
            get => GetExactOnlineProvider().DefaultPartitionSlotbasedRateLimitLengthSpecificationMs;
        }

        /// <summary>
        /// Gets the slot-based rate limiters applicable for this connection provider.
        ///
        /// Return null in case no limiting is required.
        ///
        /// <param name="owner">Owning instance.</param>
        /// <param name="executionOptions">Specific connection options.</param>
        /// </summary>
        public override IEnumerable<SlotbasedRateLimit> GetSlotBasedRateLimiters(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The capacity of 2 is only the initial size. The list grows to hold however many
            // limiters the base returns, plus the one added below.
            var defaults = new List<SlotbasedRateLimit>(2);
            
            // The inherited limiters are kept, not replaced, so a request here must pass every
            // base limiter as well as the one appended next.
            defaults.AddRange(base.GetSlotBasedRateLimiters(owner, executionOptions));
            
            // This limiter is appended after the inherited ones, so the result always holds at
            // least one entry, and it sits last in the order.
            defaults.Add(XmlUploadRateLimit);
            
            // A new list is built on each call, so a caller that changes the returned sequence
            // does not affect what later calls return.
            return defaults;
        }

        #region Detection of partition general name

        /// <summary>
        /// XPath to the unique code of the document that can be used in the name of the partition.
        /// Most of the cases the responsedocument. However, no requests to *.exactonline.com/api/current/Me
        /// is being made in some cases. To determine the partition code in those cases, the address of the
        /// currect endpoint is being used.
        /// </summary>
        protected override string PartitionCodeDocumentXpath => null;

        /// <summary>
        /// Partition code handling based on document.
        /// </summary>
        protected override string PartitionCodePostfixDocumentXpath
        {
            // This is backed by a plain field rather than an XPath expression. It returns null
            // until a value has been assigned.
            get => cachedDivisionCode;
            // Whatever is assigned here is returned unchanged by the getter and overwrites any
            // earlier value.
            set => cachedDivisionCode = value;
        }

        #endregion Detection of partition general name

        /// <summary>
        /// Gets the ignore rule for a certain rule in the mapping from the XML file to the database
        /// administration.
        /// 
        /// This is mostly to ignore duplicates in the XML files.
        /// </summary>
        protected IgnoreRuleForType[] IgnoredPathsForRule20
            => new[]
            {
                new IgnoreRuleForType(
                    "GLAccountClassificationsLevel1",
                    $"/{DEFAULT_TOP_NODE}/GLAccountClassifications/GLAccountScheme/GLClassification/"),
                new IgnoreRuleForType(
                    "GLAccountClassificationsLevel2",
                    $"/{DEFAULT_TOP_NODE}/GLAccountClassifications/GLAccountScheme/GLClassification/GLClassification/"),
                new IgnoreRuleForType(
                    "GLAccountClassificationsLevel3",
                    $"/{DEFAULT_TOP_NODE}/GLAccountClassifications/GLAccountScheme/GLClassification/GLClassification/GLClassification/"),
                new IgnoreRuleForType(
                    "GLAccountClassificationsLevel4",
                    $"/{DEFAULT_TOP_NODE}/GLAccountClassifications/GLAccountScheme/GLClassification/GLClassification/GLClassification/GLClassification/"),
                new IgnoreRuleForType(
                    "GLAccountClassificationsLevel5",
                    $"/{DEFAULT_TOP_NODE}/GLAccountClassifications/GLAccountScheme/GLClassification/GLClassification/GLClassification/GLClassification/GLClassification/"),
                new IgnoreRuleForType(
                    "GLAccountClassificationsLevel6",
                    $"/{DEFAULT_TOP_NODE}/GLAccountClassifications/GLAccountScheme/GLClassification/GLClassification/GLClassification/GLClassification/GLClassification/GLClassification/"),
                new IgnoreRuleForType(
                    "GLAccountClassificationsLevel7",
                    $"/{DEFAULT_TOP_NODE}/GLAccountClassifications/GLAccountScheme/GLClassification/GLClassification/GLClassification/GLClassification/GLClassification/GLClassification/GLClassification/"),
                new IgnoreRuleForType(
                    "GLAccountClassificationsLevel8",
                    $"/{DEFAULT_TOP_NODE}/GLAccountClassifications/GLAccountScheme/GLClassification/GLClassification/GLClassification/GLClassification/GLClassification/GLClassification/GLClassification/GLClassification/"),
                new IgnoreRuleForType(
                    "GLAccountClassificationsLevel9",
                    $"/{DEFAULT_TOP_NODE}/GLAccountClassifications/GLAccountScheme/GLClassification/GLClassification/GLClassification/GLClassification/GLClassification/GLClassification/GLClassification/GLClassification/GLClassification/"),
                new IgnoreRuleForType(
                    "GLAccountClassificationsLevel10",
                    $"/{DEFAULT_TOP_NODE}/GLAccountClassifications/GLAccountScheme/GLClassification/GLClassification/GLClassification/GLClassification/GLClassification/GLClassification/GLClassification/GLClassification/GLClassification/GLClassification/"),
                new IgnoreRuleForType(
                    "GLAccountClassificationSchemeClassificationsLevel2",
                    $"/{DEFAULT_TOP_NODE}/GLAccounts/GLAccount/GLClassificationLinks/GLClassificationLink/GLAccountScheme/GLClassification/"),
                new IgnoreRuleForType(
                    "GLAccountClassificationSchemeClassificationsLevel3",
                    $"/{DEFAULT_TOP_NODE}/GLAccounts/GLAccount/GLClassificationLinks/GLClassificationLink/GLAccountScheme/GLClassification/GLClassification/"),
                new IgnoreRuleForType(
                    "GLAccountSchemeTranslations",
                    $"/{DEFAULT_TOP_NODE}/GLAccounts/GLAccount/GLClassificationLinks/GLClassificationLink/GLAccountScheme/Translations/Description/"),
                new IgnoreRuleForType(
                    "GLAccountClassificationTranslationsLevel1",
                    $"/{DEFAULT_TOP_NODE}/GLAccountClassifications/GLAccountScheme/GLClassification/Translations/Description/"),
                new IgnoreRuleForType(
                    "GLAccountClassificationTranslationsLevel2",
                    $"/{DEFAULT_TOP_NODE}/GLAccountClassifications/GLAccountScheme/GLClassification/GLClassification/Translations/Description/"),
                new IgnoreRuleForType(
                    "GLAccountClassificationTranslationsLevel3",
                    $"/{DEFAULT_TOP_NODE}/GLAccountClassifications/GLAccountScheme/GLClassification/GLClassification/GLClassification/Translations/Description/"),
                new IgnoreRuleForType(
                    "GLAccountClassificationTranslationsLevel4",
                    $"/{DEFAULT_TOP_NODE}/GLAccountClassifications/GLAccountScheme/GLClassification/GLClassification/GLClassification/GLClassification/Translations/Description/"),
                new IgnoreRuleForType(
                    "GLAccountClassificationTranslationsLevel5",
                    $"/{DEFAULT_TOP_NODE}/GLAccountClassifications/GLAccountScheme/GLClassification/GLClassification/GLClassification/GLClassification/GLClassification/Translations/Description/"),
                new IgnoreRuleForType(
                    "GLAccountClassificationTranslationsLevel6",
                    $"/{DEFAULT_TOP_NODE}/GLAccountClassifications/GLAccountScheme/GLClassification/GLClassification/GLClassification/GLClassification/GLClassification/GLClassification/Translations/Description/"),
                new IgnoreRuleForType(
                    "GLAccountClassificationTranslationsLevel7",
                    $"/{DEFAULT_TOP_NODE}/GLAccountClassifications/GLAccountScheme/GLClassification/GLClassification/GLClassification/GLClassification/GLClassification/GLClassification/GLClassification/Translations/Description/"),
                new IgnoreRuleForType(
                    "GLAccountClassificationTranslationsLevel8",
                    $"/{DEFAULT_TOP_NODE}/GLAccountClassifications/GLAccountScheme/GLClassification/GLClassification/GLClassification/GLClassification/GLClassification/GLClassification/GLClassification/GLClassification/Translations/Description/"),
                new IgnoreRuleForType(
                    "GLAccountClassificationTranslationsLevel9",
                    $"/{DEFAULT_TOP_NODE}/GLAccountClassifications/GLAccountScheme/GLClassification/GLClassification/GLClassification/GLClassification/GLClassification/GLClassification/GLClassification/GLClassification/GLClassification/Translations/Description/"),
                new IgnoreRuleForType(
                    "GLAccountClassificationTranslationsLevel10",
                    $"/{DEFAULT_TOP_NODE}/GLAccountClassifications/GLAccountScheme/GLClassification/GLClassification/GLClassification/GLClassification/GLClassification/GLClassification/GLClassification/GLClassification/GLClassification/GLClassification/Translations/Description/"),
                new IgnoreRuleForType(
                    "GLAccountClassificationTranslationsLevel8",
                    $"/{DEFAULT_TOP_NODE}/GLClassifications/GLClassification/Document/account/VATSales/GLToPay/VATNonDeductibleGLAccount/"),
                new IgnoreRuleForType(
                    "SalesForecastItemsEx",
                    $"/{DEFAULT_TOP_NODE}/SalesForecasts/SalesForecast/SalesForecastItems/SalesForecastItem/Item/"),
                new IgnoreRuleForType(
                    "FinishedAssemblySerialNumberPartSerialNumbers",
                    $"/{DEFAULT_TOP_NODE}/FinishedAssemblies/FinishedAssembly/SerialNumbers/SerialNumber/Parts/Part/SerialNumbers/"),
            };

        /// <summary>
        /// Ignored types
        /// </summary>
        protected String[] IgnoredTypesForWarning1
            => new[] { "typeDDMandates", "typeDescription", "VAT", null };

        /// <summary>
        /// Ignored types
        /// </summary>
        protected String[] IgnoredTypesForWarning4
            => new[] { "typeDDMandates", "VAT" };

        /// <summary>
        /// Ignored types
        /// </summary>
        protected String[] IgnoredTypesForWarning5
            => new[] { "typeDDMandates", "typeDescription", "VAT", null };

        /// <summary>
        /// Not needed in this context.
        /// </summary>
        protected override bool UseTablesV2 => false;
    }
}
