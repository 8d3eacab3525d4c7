/*
 * Builds and opens one Exact Online connection that hands its work to three sub-providers: REST,
 * XML and premium. The constructor runs Initialize and then creates them in that order.
 * GetProviderAttributes publishes three API switches of its own and merges the sub-providers'
 * settings by code. Open checks the licence, stack size and container type, and merges
 * connection-string and log-on settings. It then opens REST first, so REST's token can be passed
 * to XML and premium, and each sub-provider opens on its own filtered clone of the container.
 * Helper methods page through the accountant, customer cooperation and division REST endpoints
 * with cache-aware retries, and resolve GL accounts from JSON rows, adding context to any
 * exception.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;
using Draritix.Data.Providers.ExactOnline.Premium;

namespace Draritix.Data.Providers.ExactOnline
{
    /// <summary>
    /// Connection string and options for Exact Online.
    /// </summary>
    public partial class ExactOnlineProvider
      : IConnectionDataProvider
        , ISupportsOAuth
        , IDocumentManagement
        , IPreemptiveLoadSource
        , IFileManagementProvider
        , IFileManagementWebAddressProvider
    {
        #region restLimits

        /// <summary>
        /// Names of the response headers that report the per-minute request allowance. Keeping them
        /// as internal constants lets code in this assembly read these headers without repeating
        /// the literal strings.
        /// </summary>
        internal const string RateLimitLimitHeader = "X-RateLimit-Minutely-Limit";

        /// <summary>
        /// Pairs with RateLimitLimitHeader. Both share the X-RateLimit-Minutely prefix and differ
        /// only in the last segment, so a header reader can tell the allowance from what is left of
        /// it.
        /// </summary>
        internal const string RateLimitRemainingHeader =
            "X-RateLimit-Minutely-Remaining";

        #endregion restLimits

        /// <summary>
        /// CustomerUsersCacheSeconds is 69 × 86,400 = 5,961,600 seconds, the same span as
        /// CustomerUsersCacheDays. The fallback 31,622,400 is 366 × 86,400. Change days and seconds
        /// together.
        /// </summary>
        private const int CustomerUsersCacheDays = 69;
        private const int CustomerUsersFallbackCacheDays = 366;
        private const int CustomerUsersCacheSeconds = 5961600;
        /// <summary>
        /// Same 69-day span as CustomerUsersCacheSeconds.
        /// </summary>
        private const int CustomerAccountsCacheSeconds = 5961600;
        private const int CustomerUsersFallbackCacheSeconds = 31622400;

        private string lastDivisionCode;
        /// <summary>
        /// Nullable, so besides true and false it can hold null, which is its value on every new
        /// instance until something assigns it.
        /// </summary>
        private bool? isAccountant;
        private ParameterList lastParameters;
        private string lastUrl;

        /// <summary>
        /// One page size constant per API, one for REST and one for XML. They hold different values
        /// and are not derived from each other, so changing one leaves the other as it is.
        /// </summary>
        internal const int RestPageSize = 2800;
        internal const int XmlPageSize = 2600;

        private EolAuthenticator eolAuthenticator;

        private List<Exact.Web.Api.Models.SystemDivision.Row> systemDivisionsCached;

        // Cached once per open of the provider.
        private List<Exact.Web.Api.Models.CustomerCooperation.Row> customerCooperationsCached;
        /// <summary>
        /// Filled by GetCustomerCooperations from type 10408 rows: the text before " (" in each
        /// description. It is built from a HashSet, so each name appears at most once, and its
        /// order follows HashSet enumeration, which callers should not rely on.
        /// </summary>
        private List<string> customerCooperationDivisionsCached;
        /// <summary>
        /// Also filled by GetCustomerCooperations: the whole description of each type 10407 row,
        /// plus the bracketed code of each type 10408 row. Both pass through one HashSet first, so
        /// a value that occurs in both forms is stored once.
        /// </summary>
        private List<string> customerCooperationSubscriptionOwnersCached;
        /// <summary>
        /// Keyed by Guid and null on a new instance. Like the other cached fields here, a null
        /// value stands for "not built yet", because none of them starts out as an empty
        /// collection.
        /// </summary>
        private Dictionary<Guid, CustomerRecord> globalCustomerAccountsCached;

        // Context variables per open provider.
        private string customerCode;
        private Guid? customerId;
        private string customerName;
        private string healthMessage;
        private string healthCode;
        private string healthHint;
        private string subscriptionOwnerName;
        private string subscriptionOwnerCode;
        private string subscriptionOwnerVatNumber;
        private string subscriptionOwnerCocNumber;
        private string divisionNameCached;
        private string divisionLabelCached;
        private string divisionShortNameCached;
        private string divisionOwnerCompanyNameCached;
        private string divisionOwnerCompanyCodeCached;
        private string divisionCompanyNameCached;
        private string divisionCompanyVatNumberCached;
        private string divisionCompanyCocNumberCached;

        // Copies of the sub-providers to optimize property retrieval cost.
        private ExactOnlineRestProvider restProvider;
        private ExactOnlineXmlProvider xmlProvider;
        private ExactOnlinePremiumProvider premiumProvider;

        private bool fileManagementCacheValid;
        private IProviderManager manager;
        private ConnectionStringAttributes connectionStringAttributes;

        private string connectionName;

        /// <summary>
        /// Shared numeric limits. SecondsPerMinute and TokenRefreshSeconds are declared as long, so
        /// arithmetic that combines them with other long values stays in long without casts.
        /// </summary>
        internal const long SecondsPerMinute = 60L;
        internal const long TokenRefreshSeconds = 60L;
        internal const int MaxParallelDownloads = 32;
        internal const int MaxRetryCount = 8;

        // Memory representation of entire database.
        private SerializableDatabase database;

        // Memory representation of this source metadata.
        private DataContainer dataContainer;

        /// <summary>
        /// Registration and load flags. As plain bool fields they all start false for a new
        /// instance, and nothing in the constructor sets them.
        /// </summary>
        private bool partialMetadataRegistered;
        private bool groupingMetadataRegistered;
        private bool referenceDomainsRegistered;
        private bool metadataLoaded;
        /// <summary>
        /// Lazy&lt;T&gt; defers building the combined metadata until its Value is first read. The
        /// field itself is null until a Lazy instance is assigned to it, so reading Value before
        /// that would fail on null.
        /// </summary>
        private Lazy<CombinedDataContainerMetadata> combinedDataContainerMetadata;
        private CombinedDataContainerMetadata activeDataContainerMetadata;

        // Metadata of this source only.
        private DataContainerMetadata dataContainerMetadata;

        /// <summary>
        /// Flags for what has been registered so far. They start false and sit beside the matching
        /// lock objects declared further down, one lock each for metadata, domains, function
        /// parameter mapping, query definitions and packages.
        /// </summary>
        private bool metadataRegistered;
        private bool domainsRegistered;
        private bool functionParametersRegistered;
        private bool queriesRegistered;
        private bool packagesRegistered;
        private bool documentsRegistered;

        private PredefinedDomains predefinedDomains;
        private SimpleFilterToTableFunctionParameterMapping functionParameterMapping;
        private PredefinedQueryDefinitions predefinedQueries;
        private PredefinedPackages predefinedPackages;

        /// <summary>
        /// Lower-case division field name, with a separate upper-case constant beside it. The
        /// column constants that follow all use the upper-case form, and neither spelling is
        /// produced from the other at run time.
        /// </summary>
        internal const string DivisionFieldName = "division";
        internal const string DivisionFieldNameUpper = "DIVISION";
        internal const string DivisionNameColumn = "DIVISIONNAME";
        internal const string DivisionLabelColumn = "DIVISIONLABEL";
        internal const string DivisionShortNameColumn = "DIVISIONSHORTNAME";
        internal const string DivisionOwnerCompanyGuidColumn = "DIVISIONOWNERCOMPANYGUID";
        internal const string DivisionOwnerCompanyNameColumn = "DIVISIONOWNERCOMPANYNAME";
        internal const string DivisionOwnerCompanyCodeColumn = "DIVISIONOWNERCOMPANYCODE";
        internal const string DivisionCompanyNameColumn = "DIVISIONCOMPANYNAME";
        internal const string DivisionCompanyRsinNumberColumn = "DIVISIONCOMPANYRSINNUMBER";
        internal const string DivisionCompanyVatNumberColumn = "DIVISIONCOMPANYVATNUMBER";
        internal const string DivisionCompanyWageTaxNumberColumn = "DIVISIONCOMPANYWAGETAXNUMBER";
        internal const string DivisionCompanyCocNumberColumn = "DIVISIONCOMPANYCOCNUMBER";
        internal const string DivisionCompanyIbanNumberColumn = "DIVISIONCOMPANYIBANNUMBER";

        #region Documents

        /// <summary>
        /// Full table names take the form ExactOnlineREST.&lt;area&gt;.&lt;table&gt;. This is the
        /// same form as the names passed to RestProvider.GetAndDeserializeJson below, for example
        /// ExactOnlineREST.System.AccountantInfo and ExactOnlineREST.Workflow.CustomerCooperations.
        /// </summary>
        private const string DocumentsTableName = "ExactOnlineREST.Documents.Documents";
        private const string DocumentsBulkTableName = "ExactOnlineREST.Documents.DocumentsBulk";
        private const string DocumentTypesTableName = "ExactOnlineREST.Documents.DocumentTypes";
        private const string DocumentAttachmentFilesTableName = "ExactOnlineREST.Documents.DocumentAttachmentFiles";

        #endregion Documents

        /// <summary>
        /// 268,435,456 bytes is 256 MiB across all cached files. 104,857,600 bytes is 100 MiB for a
        /// single file.
        /// </summary>
        private const long MaxCachedFilesTotalBytes = 268435456L;
        private const long MaxCachedFileBytes = 104857600L;

        private long cachedFilesTotalBytes;

        /// <summary>
        /// A new value per instance, so it is stable only for the life of this provider object.
        /// </summary>
        private readonly Guid stableGuid = Guid.NewGuid();

        /// <summary>
        /// Starts as an empty ProviderAttributes collection rather than null, so it can be read
        /// before any connect or load without a null check.
        /// </summary>
        private ProviderAttributes providerAttributesConnectedOrLoaded =
            new ProviderAttributes();

        private object connectionLock = new object();
        private readonly object systemDivisionsLock = new object();
        /// <summary>
        /// Guards the customer cooperation caches. GetCustomerCooperations takes this lock around
        /// the download and around the filling of the cooperation, division and subscription owner
        /// lists.
        /// </summary>
        private readonly object customerCooperationsLock = new object();
        private readonly object customerAccountsLock = new object();

        /// <summary>
        /// Several type codes share one description. Reporting balance counts and amounts are
        /// summed per description, and codes not listed fall under "Unknown".
        /// </summary>
        private readonly Dictionary<int, string> documentTypeToDescription =
            new Dictionary<int, string>
            {
                {10, "Processing"},
                {20, "Sales"},
                {21, "Sales"},
                {30, "Purchase"},
                {31, "Purchase"},
                {40, "Cash flow"},
                {50, "VAT"},
                {70, "Asset"},
                {71, "Asset"},
                {72, "Asset"},
                {73, "Asset"},
                {74, "Asset"},
                {75, "Asset"},
                {76, "Asset"},
                {80, "Revaluation"},
                {82, "Difference"},
                {83, "Difference"},
                {84, "Sales"},
                {85, "Revaluation"},
                {86, "Purchase"},
                {87, "VAT"},
                {90, "Other"},
                {91, "Other"},
                {120, "Delivery"},
                {121, "Sales"},
                {130, "Receipt"},
                {131, "Purchase"},
                {140, "Shop order"},
                {141, "Shop order"},
                {142, "Shop order"},
                {145, "Shop order"},
                {146, "Shop order"},
                {147, "Shop order"},
                {148, "Shop order"},
                {150, "Shop order"},
                {151, "Shop order"},
                {152, "Shop order"},
                {155, "Shop order"},
                {156, "Shop order"},
                {158, "Shop order"},
                {159, "Shop order"},
                {162, "Shop order"},
                {170, "Payroll"},
                {180, "Revaluation"},
                {181, "Revaluation"},
                {195, "Difference"},
                {290, "Difference"},
                {310, "Period closing"},
                {320, "Processing"},
                {321, "Processing"},
                {322, "Processing"},
                {323, "Processing"},
                {324, "Processing"},
                {325, "Processing"},
                {326, "Processing"},
                {327, "Processing"},
                {328, "Processing"},
                {3000, "Budget"},
            };

        private readonly object metadataLock = new object();
        private readonly object domainsLock = new object();
        private readonly object functionParameterMappingLock = new object();
        private readonly object queryDefinitionsLock = new object();
        private readonly object packagesLock = new object();

        /// <summary>
        /// Maps a full name to the name of the sub-provider that first returned metadata for it.
        /// </summary>
        private Dictionary<string, string> fullQualifiedNameToProviderName =
            new Dictionary<string, string>(32);

        /// <summary>
        /// Keyed by provider instance. Each set holds the names that provider answered with a
        /// ValidationException.
        /// </summary>
        private Dictionary<IConnectionDataProvider, HashSet<string>> fullyQualifiedNamesRejected =
            new Dictionary<IConnectionDataProvider, HashSet<string>>(2);

        /// <summary>
        /// GL account lookups go through this object. GetRequiredGlAccountInformation calls it with
        /// this provider, the key returned by GetDivisionCode and the GUID read from the JSON row.
        /// </summary>
        private ExactOnlineGlAccounts glAccounts = new ExactOnlineGlAccounts();

        private ExactOnlineAccountClassifications accountClassifications =
            new ExactOnlineAccountClassifications();

        private ExactOnlineMailboxes mailboxes = new ExactOnlineMailboxes();
        private ExactOnlineUsers users = new ExactOnlineUsers();

        private readonly OAuthFlowEvents oAuthFlowEvents = new OAuthFlowEvents();

        /// <summary>
        /// Keys compare with StringComparer.OrdinalIgnoreCase, so paths that differ only in letter
        /// case, such as "Docs/A.pdf" and "docs/a.pdf", share one entry.
        /// </summary>
        private readonly Dictionary<string, ProviderEntry>
            virtualBlobStorageFilesAndFoldersStableLabel =
                new(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// A ConcurrentDictionary, unlike the stable-label dictionary above, so it can be read and
        /// updated from several threads without an outer lock. Its keys are case-insensitive in the
        /// same way.
        /// </summary>
        private readonly ConcurrentDictionary<string, ProviderCacheEntry>
            virtualBlobStorageFilesAndFoldersVersioningApi =
                new(StringComparer.OrdinalIgnoreCase);

        private readonly object virtualFileSystemBlobStorageFilesAndFoldersStableLabelLock =
            new();

        /// <summary>
        /// Each node pairs a Guid key with raw bytes. A LinkedList lets nodes be removed from or
        /// added at either end in constant time, which suits keeping entries in order of use.
        /// </summary>
        private readonly LinkedList<(Guid key, byte[] value)>
            virtualBlobStorageFilesAndFoldersStableLabelCacheUsageOrder = new();

        /// <summary>
        /// DateTime.MinValue compares as earlier than any real timestamp, so until it is assigned,
        /// this field is older than every time it is compared with.
        /// </summary>
        private DateTime virtualBlobStorageFilesAndFoldersStableLabelTime =
            DateTime.MinValue;

        /// <summary>
        /// Creates a new instance of the Exact Online provider.
        /// </summary>
        /// <param name="owner">Where the watchers are watching.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="sqlExecutionStep">Element tracing this object lifecycle.</param>
        public ExactOnlineProvider(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep)
        {
            // Sub-providers receive this instance, so Initialize runs before they are created.
            Initialize(owner, executionOptions, sqlExecutionStep);

            // Each sub-provider gets the same owner, options and trace step, plus this instance as
            // its parent. They are created in the order REST, XML, premium, which is also the
            // order in which Open later opens them.
            RestProvider = new ExactOnlineRestProvider(
                owner,
                executionOptions,
                sqlExecutionStep,
                this);
            // The XML slot holds an XmlProviderAdapter.
            XmlProvider = new ExactOnlineXmlProvider(
                owner,
                executionOptions,
                sqlExecutionStep,
                this);

            // The premium sub-provider is created even when the premium modules are not licensed.
            // Licensing only affects whether use-premium-api may be set, as decided in
            // GetProviderAttributes.
            PremiumProvider = new ExactOnlinePremiumProvider(
                owner,
                executionOptions,
                sqlExecutionStep,
                this);
        }

        #region ConnectionStringAttributes primary providers

        /// <summary>
        /// Returns the connection string attributes of this and direct dependent providers (excluding transitive).
        /// </summary>
        /// <param name="owner">Where the watchers are watching.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="sqlExecutionStep">Element tracing this object.</param>
        /// <returns>Connection string attributes for all providers.</returns>
        public ProviderAttributes GetProviderAttributes(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep)
        {
            // Collects the attributes returned to callers. The three API switches go in first,
            // then the merged sub-provider attributes. The first switch, hide-empty-columns, is
            // bound to HideEmptyColumns, has a null label, no display order and no category, and
            // its fourth flag after the setter is false, unlike the REST and XML switches.
            var result = new ProviderAttributes();

            // First, own:
            result.Add(
                owner,
                executionOptions,
                new ProviderAttribute<bool>(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    typeof(ExactOnlineProvider),
                    "hide-empty-columns",
                    null,
                    "{res:fenladex_pae_hide_empty_columns_desc}",
                    "{res:fenladex_pae_hide_empty_columns_hint}",
                    (
                            _,
                            _,
                            _) => false,
                    (
                            g,
                            executionOptions,
                            sqlExecutionStep) => HideEmptyColumns,
                    (
                            g,
                            executionOptions,
                            sqlExecutionStep,
                            value) => HideEmptyColumns = value,
                    true,
                    true,
                    true,
                    false,
                    ProviderAttributeValueDisplaySecurityLevel.Show,
                    null,
                    null,
                    null,
                    true,
                    false,
                    false,
                    false,
                    false,
                    ProviderAttributeValueKind.Text));

            // REST switch, bound to UseRestProvider through the getter and setter lambdas, with a
            // default getter that returns false. Display order 10 in the Advanced category puts it
            // before the XML switch at 20 and the premium switch at 30. Its explanation is
            // translated when GetProviderAttributes runs, while its label and description stay as
            // resource placeholders.
            result.Add(
                owner,
                executionOptions,
                new ProviderAttribute<bool>(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    typeof(ExactOnlineProvider),
                    "use-rest-api",
                    "{res:fenladex_eol_use_rest_api}",
                    "{res:fenladex_pae_use_rest_api_desc}",
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                        owner,
                        executionOptions,
                        "fenladex_pae_use_rest_api_expl"),
                    (
                            _,
                            _,
                            _) => false,
                    (
                            g,
                            executionOptions,
                            sqlExecutionStep) => UseRestProvider,
                    (
                            g,
                            executionOptions,
                            sqlExecutionStep,
                            value) => UseRestProvider = value,
                    true,
                    true,
                    true,
                    true,
                    ProviderAttributeValueDisplaySecurityLevel.Show,
                    null,
                    10,
                    ProviderAttributeCategories.Advanced,
                    true,
                    false,
                    false,
                    false,
                    false,
                    ProviderAttributeValueKind.Text));

            // XML switch, built like the REST switch but bound to UseXmlProvider with display
            // order 20. Its explanation is likewise translated at the time the attributes are
            // built.
            result.Add(
                owner,
                executionOptions,
                new ProviderAttribute<bool>(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    typeof(ExactOnlineProvider),
                    "use-xml-api",
                    "{res:fenladex_eol_use_xml_api}",
                    "{res:fenladex_pae_use_xml_api_desc}",
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                        owner,
                        executionOptions,
                        "fenladex_pae_use_xml_api_expl"),
                    (
                            _,
                            _,
                            _) => false,
                    (
                            g,
                            executionOptions,
                            sqlExecutionStep) => UseXmlProvider,
                    (
                            g,
                            executionOptions,
                            sqlExecutionStep,
                            value) => UseXmlProvider = value,
                    true,
                    true,
                    true,
                    true,
                    ProviderAttributeValueDisplaySecurityLevel.Show,
                    null,
                    20,
                    ProviderAttributeCategories.Advanced,
                    true,
                    false,
                    false,
                    false,
                    false,
                    ProviderAttributeValueKind.Text));

            // Premium can be set from any source only when both premium modules are licensed.
            // Otherwise all four permission flags below are false.
            bool premiumLicensed = LicenseUtility.IsModuleLicensed(
                                       owner,
                                       executionOptions,
                                       "ConnectToExactOnlineSubscriptionPremium")
                                   && LicenseUtility.IsModuleLicensed(
                                       owner,
                                       executionOptions,
                                       "ConnectToExactOnlinePremiumAzureDatabase");

            // Premium switch, bound to UsePremiumProvider with display order 30. Its explanation
            // is two translated texts joined by one space. All four flags after the setter take
            // the value of premiumLicensed, so the switch keeps its getter and setter but none of
            // those four flags is true without both licences.
            result.Add(
                owner,
                executionOptions,
                new ProviderAttribute<bool>(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    typeof(ExactOnlineProvider),
                    "use-premium-api",
                    "{res:fenladex_eol_use_premium_api}",
                    "{res:fenladex_pae_use_premium_api_desc}",
                    string.Join(
                        " ",
                        ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                            owner,
                            executionOptions,
                            "fenladex_pae_use_premium_api_expl"),
                        ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                            owner,
                            executionOptions,
                            "fenladex_pae_use_premium_api_lic")),
                    (
                            g,
                            executionOptions,
                            sqlExecutionStep) => false,
                    (
                            g,
                            executionOptions,
                            sqlExecutionStep) => UsePremiumProvider,
                    (
                            g,
                            executionOptions,
                            sqlExecutionStep,
                            value) => UsePremiumProvider = value,
                    premiumLicensed,
                    premiumLicensed,
                    premiumLicensed,
                    premiumLicensed,
                    ProviderAttributeValueDisplaySecurityLevel.Show,
                    null,
                    30,
                    ProviderAttributeCategories.Advanced,
                    true,
                    false,
                    false,
                    false,
                    false,
                    ProviderAttributeValueKind.Text));

            var centrallyManagedProviders = new HashSet<string>(result.UniqueCodes);

            // Merge common attributes from all dependent providers.
            foreach (var grouping in GetDirectConnectionDataProviders(owner, executionOptions)
                         .SelectMany(u => u.GetProviderAttributes(
                             owner,
                             executionOptions,
                             sqlExecutionStep)
                             .Select(v => new
                             {
                                 Provider = u,
                                 Attribute = v
                             }))
                         .GroupBy(u => u.Attribute.Code)
                         .ToArray())
            {
                // Attributes of all direct providers are merged by code.
                if (grouping.Count() == 1)
                {
                    // Single value.

                    var firstAttribute = grouping.First().Attribute;

                    // Cloned so that re-homing to ExactOnlineProvider does not change the
                    // sub-provider's own attribute.
                    if (firstAttribute.DefiningType == typeof(ExactOnlineXmlProvider)
                        || firstAttribute.DefiningType == typeof(ExactOnlineRestProvider))
                    {
                        // The clone gets ExactOnlineProvider as its defining type, while the
                        // sub-provider keeps its own attribute with the original type.
                        firstAttribute = firstAttribute.Clone(owner, executionOptions, sqlExecutionStep);
                        firstAttribute.DefiningType = typeof(ExactOnlineProvider);
                    }

                    // An attribute with any other defining type, such as one defined by the
                    // premium sub-provider, is added as it is, without cloning, and keeps its own
                    // DefiningType.
                    result.Add(owner, executionOptions, firstAttribute);
                }
                else
                {
                    // When several providers define the same code, an attribute defined by neither
                    // the XML nor the REST provider is preferred. Otherwise the first one is used.
                    var firstAttribute = grouping.FirstOrDefault(
                            u => u.Attribute.DefiningType != typeof(ExactOnlineXmlProvider)
                                 && u.Attribute.DefiningType != typeof(ExactOnlineRestProvider))
                        ?.Attribute;

                    // Used when every attribute in the group was defined by the XML or REST
                    // provider. First then takes the one met first in the order the direct
                    // providers were enumerated.
                    if (firstAttribute == null)
                    {
                        firstAttribute = grouping.First().Attribute;
                    }

                    // Example: REST and XML both define code "x" and no one else does. The REST or
                    // XML attribute met first is chosen, and actualType becomes
                    // ExactOnlineProvider. If a third provider also defines "x" with another
                    // defining type, its attribute is chosen instead and keeps that type.
                    var actualType =
                        firstAttribute.DefiningType == typeof(ExactOnlineXmlProvider)
                        || firstAttribute.DefiningType == typeof(ExactOnlineRestProvider)
                            ? typeof(ExactOnlineProvider)
                            : firstAttribute.DefiningType;

                    // The merged attribute delegates getting and setting to that one chosen
                    // attribute. A value set through it reaches only that provider's attribute.
                    var newProviderAttribute = new GenericProviderAttribute(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        actualType,
                        firstAttribute.Type,
                        firstAttribute.Code,
                        firstAttribute
                            .Label,
                        firstAttribute
                            .Description,
                        firstAttribute
                            .Explanation,
                        (
                            g,
                            executionOptions,
                            sqlExecutionStep)
                        => firstAttribute
                            .GetValue(
                                g,
                                executionOptions,
                                sqlExecutionStep),
                        (
                            g,
                            executionOptions,
                            sqlExecutionStep)
                            => firstAttribute
                                .DefaultValueGetter?.Invoke(
                                    g,
                                    executionOptions,
                                    sqlExecutionStep),
                        (
                            g,
                            executionOptions,
                            sqlExecutionStep,
                            value)
                            => firstAttribute
                                .Setter?.Invoke(
                                    g,
                                    executionOptions,
                                    sqlExecutionStep,
                                    value),
                        firstAttribute
                            .AllowSetFromSetStatement,
                        firstAttribute
                            .AllowSetFromConnectionString,
                        firstAttribute
                            .AllowSetFromProviderFile,
                        firstAttribute
                            .AllowSetFromLogOn,
                        firstAttribute
                            .ValueDisplaySecurityLevel,
                        firstAttribute
                            .AlternativeCodes,
                        firstAttribute
                            .DisplayOrder,
                        firstAttribute
                            .Category,
                        firstAttribute
                            .IncludeInDraritixConnectionString,
                        firstAttribute
                            .IncludeInDatabaseConnectionString,
                        firstAttribute
                            .ValueRevealsOsProperties,
                        firstAttribute
                            .Obsoleted);

                    // The lambdas of the merged attribute take g, options and step as their own
                    // parameters, so the chosen attribute is read and written with the values
                    // given at call time, not those passed to GetProviderAttributes. A null Setter
                    // makes setting a no-op, and a null DefaultValueGetter gives a null default.
                    result.Add(owner, executionOptions, newProviderAttribute);
                }
            }

            // The result holds the three own switches plus one Add for each distinct code from the
            // direct sub-providers, either a single attribute or a merged one.
            return result;
        }

        #endregion ConnectionStringAttributes primary providers

        /// <summary>
        /// Opens the provider and the underlying REST, XML and premium providers.
        /// First though, we filter the attributes to the correct subsets of attributes when possible to avoid confusion.
        /// </summary>
        /// <param name="owner">Where the watchers are watching.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="sqlExecutionStep">Element responsible for executing a SQL step.</param>
        /// <param name="database">The database itself.</param>
        /// <param name="dataContainer">The data container used for open.</param>
        /// <param name="credentials">The credentials used to logon or <c>null</c> if no explicit credentials were provided.</param>
        /// <param name="context">The context of this open.</param>
        /// <param name="ignoreDecryptionErrors">Switch if decryption issues should be ignored.</param>
        /// <param name="decryptionErrorsOccurred">Returns true if any error happended during decryption of the attributes.</param>
        public void Open(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            SerializableDatabase database,
            DataContainer dataContainer,
            Credentials credentials,
            string context,
            bool ignoreDecryptionErrors,
            out bool decryptionErrorsOccurred)
        {
            // Licence presence, licence validity, stack size and container type are checked before
            // any field of this instance is set.
            if (!LicenseUtility.GetIsLicensePresent(owner, executionOptions))
            {
                // No licence present: nothing has been set on this instance yet, and the exception
                // carries a translated user message. decryptionErrorsOccurred is not assigned,
                // which the language allows when a method throws.
                throw new DraritixLicenceException(
                    owner,
                    executionOptions,
                    "itgenlic546",
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                        owner,
                        executionOptions,
                        "fenladex_sql_lic546_user_message"));
            }

            // Validity is checked only after presence, so a missing licence always reports
            // itgeneor546 and never reaches the itgeneor470 path.
            if (!LicenseUtility.GetIsLicenseValid(owner, executionOptions))
            {
                // licenseInfo may be null. The null-conditional then passes a null natural key
                // into the exception instead of failing.
                var licenseInfo = LicenseUtility.GetLicenseInfo(
                    owner,
                    executionOptions);

                var licenseException = new DraritixLicenceException(
                    owner,
                    executionOptions,
                    "itgenlic470",
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                        owner,
                        executionOptions,
                        "fenladex_sql_lic470_user_message"),
                    null,
                    null,
                    null,
                    licenseInfo?.NaturalKey);

                // Licence properties are attached to the exception before it is thrown, so
                // handlers further up see them together with the translated message.
                LicenseUtility.AddLicensePropertiesToException(
                    owner,
                    executionOptions,
                    licenseException);

                throw licenseException;
            }

            // Returns a nullable unsigned size. The comparison below treats null as unknown and
            // lets it pass.
            uint? stackSizeInBytes = BaseSystemHelper.GetStackSizeInBytes(
                owner,
                executionOptions);

            // A null stack size compares false, so an unknown size passes. Known sizes below 1024
            // × 256 = 262,144 bytes are rejected.
            if (stackSizeInBytes < 1024 * 256)
            {
                // Recomputed for the message and formatted with N0, so the hint shows 262,144 with
                // a thousands separator under the current culture.
                int minimum = 1024 * 256;

                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgeneor185",
                    "Stack size is too small.",
                    $"Please configure your system to use a stack size of at least {minimum:N0} bytes.");
            }

            // Only a SerializableDataContainer can supply the connection attributes read below.
            if (dataContainer is not SerializableDataContainer serialized)
            {
                decryptionErrorsOccurred = false;

                // Thrown before Database or DataContainer are assigned, so a rejected container
                // leaves both fields as they were before this call.
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgeneor235",
                    "The data container is missing.");
            }

            // From here on, an OAuthException from any step is caught, tagged and rethrown. Other
            // exceptions pass through unchanged, and fields set before the failure stay set.
            try
            {
                // Database and DataContainer are set before any sub-provider opens. This instance
                // therefore already refers to the shared container while each sub-provider works
                // on its own clone.
                Database = database;
                DataContainer = dataContainer;

                // Attributes are read from the serialized container under ignoreDecryptionErrors.
                // This call gives decryptionErrorsOccurred its first value inside the try.
                var connectionAttributes = serialized.GetConnectionAttributes(
                    owner,
                    executionOptions,
                    ignoreDecryptionErrors,
                    out decryptionErrorsOccurred);

                // Connection string settings are merged before the log-on settings from the
                // credentials.
                ProviderAttributes.MergeSettings(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    Manager,
                    connectionAttributes,
                    ProviderAttributeNewValueOrigin.ConnectionString,
                    true);

                // Without credentials, only connection-string values apply, because the log-on
                // merge is skipped entirely.
                if (credentials != null)
                {
                    ProviderAttributes.MergeSettings(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        Manager,
                        credentials.ProviderAttributeSettings,
                        ProviderAttributeNewValueOrigin.LogOn,
                        false);
                }

                if (credentials?.OAuthToken != null)
                {
                    // The token is handed to the REST provider before it opens. The XML and
                    // premium providers only see a token through the credentials passed to them.
                    RestProvider.SetOAuthToken(
                        owner,
                        executionOptions,
                        credentials.OAuthToken);
                }

                // Runs after both merges and the REST token hand-off, but before any sub-provider
                // opens, so it sees the final merged settings of this instance.
                OnAfterInitializeConnectionString();

                // Open as ExactOnlineRest

                var clonedDataContainerRest = (SerializableDataContainer)
                    dataContainer.Clone(
                        owner,
                        executionOptions);

                // Each sub-provider opens on its own clone of the container. The clone's
                // connection string holds only the attributes whose codes are in the given set,
                // and its provider name is replaced, so the shared container is not changed.
                var providerAttributeValueDisplaySecurityLevelRest =
                    new HashSet<string>(
                        RestProvider.ProviderAttributes.UniqueCodes);

                // The filtered attributes are read from the original dataContainer, not from the
                // clone, and their decryption flag is discarded through out _. The flags that are
                // kept come from the sub-providers' own opens.
                clonedDataContainerRest.SetConnectionString(
                    owner,
                    executionOptions,
                    dataContainer
                        .GetConnectionAttributes(
                            owner,
                            executionOptions,
                            ignoreDecryptionErrors,
                            providerAttributeValueDisplaySecurityLevelRest,
                            out _)
                        .ComposedConnectionString);

                ((DataContainer)clonedDataContainerRest).ProviderName = "ExactOnlineRest";

                // The context is prefixed with "REST ", and below with "XML " and "Premium ", so
                // each sub-provider gets a distinct context string for the same open.
                RestProvider.Open(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    database,
                    (DataContainer)clonedDataContainerRest,
                    credentials,
                    "REST " + context,
                    ignoreDecryptionErrors,
                    out decryptionErrorsOccurred);

                OAuthToken oAuthToken;

                // When the credentials carry a token other than an access token, new credentials
                // are built with the token the REST provider holds after opening. The XML and
                // premium providers then open with that token, so REST must open first.
                if (credentials?.OAuthToken != null
                    && credentials.OAuthToken.Type != OAuthTokenType.AccessToken)
                {
                    // Reads the token REST holds after its open, which can differ from the one
                    // passed in the original credentials.
                    oAuthToken = RestProvider.GetOAuthToken(
                        owner,
                        executionOptions);

                    // When REST returns no token, the original credentials go to the XML and
                    // premium providers unchanged.
                    if (oAuthToken != null)
                    {
                        // The new credentials keep the log-on code and password, carry the REST
                        // token, pass null for the next three arguments and take the database's
                        // source file timestamp as their last argument.
                        credentials = new Credentials(
                            owner,
                            executionOptions,
                            credentials.UserLogOnCode,
                            credentials.Password,
                            oAuthToken,
                            null,
                            null,
                            null,
                            database.SourceFileLastModifiedUtc);
                    }
                }

                // Open as ExactOnlineXml

                var clonedDataContainerXml = (SerializableDataContainer)
                    dataContainer.Clone(
                        owner,
                        executionOptions);

                // Same filtering for XML: only codes present in XmlProvider.ProviderAttributes
                // reach the clone's connection string, so XML sees none of the settings that only
                // REST or premium define.
                var providerAttributeValueDisplaySecurityLevelXml =
                    new HashSet<string>(
                        XmlProvider.ProviderAttributes.UniqueCodes);

                clonedDataContainerXml.SetConnectionString(
                    owner,
                    executionOptions,
                    dataContainer
                        .GetConnectionAttributes(
                            owner,
                            executionOptions,
                            ignoreDecryptionErrors,
                            providerAttributeValueDisplaySecurityLevelXml,
                            out _)
                        .ComposedConnectionString);

                ((DataContainer)clonedDataContainerXml).ProviderName = "ExactOnline";

                // The XML clone is renamed "ExactOnline" without a suffix, while the other two
                // clones become "ExactOnlineRest" and "ExactOnlinePremium". XML opens with the
                // possibly rebuilt credentials from the REST step.
                XmlProvider.Open(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    database,
                    (DataContainer)clonedDataContainerXml,
                    credentials,
                    "XML " + context,
                    ignoreDecryptionErrors,
                    out var decryptionErrorsOccurredXml);

                // Decryption errors from all three opens are combined, so any one of them reports
                // true.
                decryptionErrorsOccurred = decryptionErrorsOccurred
                                           || decryptionErrorsOccurredXml;

                //Open as ExactOnlinePremium

                var clonedDataContainerPremium = (SerializableDataContainer)
                    dataContainer.Clone(
                        owner,
                        executionOptions);

                // Premium gets its own clone filtered to the premium attribute codes. It opens
                // last, after XML, with the same credentials XML received.
                var providerAttributeValueDisplaySecurityLevelPremium =
                    new HashSet<string>(
                        PremiumProvider.ProviderAttributes.UniqueCodes);

                clonedDataContainerPremium.SetConnectionString(
                    owner,
                    executionOptions,
                    dataContainer
                        .GetConnectionAttributes(
                            owner,
                            executionOptions,
                            ignoreDecryptionErrors,
                            providerAttributeValueDisplaySecurityLevelPremium,
                            out _)
                        .ComposedConnectionString);

                ((DataContainer)clonedDataContainerPremium).ProviderName = "ExactOnlinePremium";

                PremiumProvider.Open(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    database,
                    (DataContainer)clonedDataContainerPremium,
                    credentials,
                    "Premium " + context,
                    ignoreDecryptionErrors,
                    out var decryptionErrorsOccurredPremium);

                // Example: REST reports false, XML true and premium false. The first OR gives true
                // and this one keeps true.
                decryptionErrorsOccurred = decryptionErrorsOccurred
                                           || decryptionErrorsOccurredPremium;

                // Registration happens before IsOpened is set, and IsAfterOpened is set only after
                // OnAfterOpen returns. A failure in OnAfterOpen therefore leaves IsOpened true and
                // IsAfterOpened false.
                Manager.RegisterAsActiveConnectionProvider(
                    owner,
                    executionOptions,
                    this);

                IsOpened = true;

                OnAfterOpen(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    context);

                IsAfterOpened = true;
            }
            catch (OAuthException oex)
            {
                // The provider name is attached before rethrowing, so OAuth errors from any
                // sub-provider carry this provider's name.
                oex.ProviderName = Name;

                throw;
            }
        }

        /// <summary>
        /// Returns the accountant account ID for the given division, or null when the division has
        /// no accountant. Only the first row is used.
        /// </summary>
        private Guid? GetAccountantDivisionCode(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            string lastDivisionCodeSafe,
            ref long operationsCount)
        {
            // Null parameters, query object and base URL override are passed unchanged to both
            // REST calls below.
            ParameterList parameters = null;
            QueryObject queryObject = null;
            string baseUrlOverrule = null;

            // Assigned on every normal path below: null when there are no rows, otherwise the
            // first row's Division1AccountID.
            Guid? accountantDivisionId;

            try
            {
                // The 7-day user cache preset is cloned and merged as a permanent cache that
                // honours IsPublicDataSource. The accountant lookup therefore usually comes from
                // cache.
                var cacheSettings = PredefinedCacheSettings
                    .AllUserEnabledMax7DaysSettings
                    .ClonePredefinedAndMerge(
                        owner,
                        executionOptions,
                        CacheType.Permanent,
                        IsPublicDataSource);

                // For lastDivisionCodeSafe "123" the path is "/api/v1/123/system/AccountantInfo".
                // The code is inserted as given, with no escaping here.
                string url = "/api/v1/" + lastDivisionCodeSafe + "/system/AccountantInfo";

                // Starts as null, so the failure handlers can read ResponseStatusCode through the
                // null-conditional even when no call produced statistics.
                ExecutionStatistics executionStatistics = null;

                Exact.Web.Api.Models.SystemAccountantInfo.RootObject rootObject;

                try
                {
                    rootObject =
                        RestProvider
                            .GetAndDeserializeJson<
                                Exact.Web.Api.Models.SystemAccountantInfo.RootObject>(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                url,
                                null,
                                queryObject,
                                lastDivisionCodeSafe,
                                cacheSettings,
                                true,
                                false,
                                parameters,
                                out executionStatistics,
                                "ExactOnlineREST.System.AccountantInfo",
                                baseUrlOverrule);
                }
                catch (Exception firstException)
                {
                    // A failure is retried once with forced-refresh cache settings. If the retry
                    // also fails, the ValidationException carries the first failure and the
                    // response status recorded so far.
                    try
                    {
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            "Accountant information not available. Re-try using a significantly longer cache period.",
                            "itgeneor566",
                            LoggingLevel.Warning,
                            null,
                            null,
                            null,
                            null,
                            null,
                            null,
                            null,
                            lastDivisionCodeSafe);

                        // The forced-refresh settings replace cacheSettings only for this retry,
                        // because no later call in this method uses cacheSettings.
                        cacheSettings = GetConfigurationMetadataCacheSettingsForForcedRefresh(owner, executionOptions);

                        rootObject =
                            RestProvider
                                .GetAndDeserializeJson<
                                    Exact.Web.Api.Models.SystemAccountantInfo.RootObject>(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    url,
                                    null,
                                    queryObject,
                                    lastDivisionCodeSafe,
                                    cacheSettings,
                                    true,
                                    false,
                                    parameters,
                                    out executionStatistics,
                                    "ExactOnlineREST.System.AccountantInfo",
                                    baseUrlOverrule);
                    }
                    catch (Exception)
                    {
                        // The retry's own exception is discarded and only firstException is passed
                        // on. The partition code is also passed to the new exception.
                        var retryException = new ValidationException(
                            owner,
                            executionOptions,
                            "itgeneor230",
                            ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                                owner,
                                executionOptions,
                                "fenladex_sql_eor230_user_message"),
                            null,
                            null,
                            lastDivisionCodeSafe,
                            firstException);

                        // ResponseStatusCode comes from whichever call last assigned
                        // executionStatistics, and is null when neither call did.
                        retryException.Data.AddOrKeepUntyped(
                            owner,
                            executionOptions,
                            "draritix-exactonline-rest-accountant-response-status",
                            executionStatistics?.ResponseStatusCode);

                        throw retryException;
                    }
                }

                // Missing Data is an error. Data with no rows is a valid answer meaning no
                // accountant.
                if (rootObject?.Data == null)
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        "Could not retrieve accountant information. Authenticate and try again.",
                        "itgeneor567",
                        LoggingLevel.Error,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        lastDivisionCodeSafe);

                    // Thrown inside the outer try, so the outer catch still adds the partition key
                    // to this exception before it leaves the method.
                    var ve = new ValidationException(
                        owner,
                        executionOptions,
                        "itgeneor063",
                        ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                            owner,
                            executionOptions,
                            "fenladex_sql_eor063_user_message"),
                        null,
                        null,
                        lastDivisionCodeSafe);

                    ve.Data.AddOrKeepUntyped(
                        owner,
                        executionOptions,
                        "draritix-exactonline-rest-accountant-response-status",
                        executionStatistics?.ResponseStatusCode);

                    throw ve;
                }

                var data = rootObject.Data.Rows;

                // Null Rows is handled like an empty list: no accountant, a null result and a
                // debug trace, with no exception.
                if (data == null || data.Count == 0)
                {
                    accountantDivisionId = null;

                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"There is no accountant associated with partition '{lastDivisionCodeSafe}'.",
                        "itgeneor521",
                        LoggingLevel.Debug,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        lastDivisionCodeSafe);
                }
                else
                {
                    // Any further rows are ignored. A null first row also gives a null ID through
                    // the null-conditional.
                    var d1 = data.FirstOrDefault();

                    accountantDivisionId = d1?.Division1AccountID;

                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"ID of accountant is '{accountantDivisionId}' for partition '{lastDivisionCodeSafe}'.",
                        "itgeneor522",
                        LoggingLevel.Debug,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        lastDivisionCodeSafe);
                }
            }
            catch (Exception exx)
            {
                // Every exception leaving this method, including the ValidationExceptions created
                // above, gets the partition code under this key. throw; then rethrows it with its
                // stack trace intact.
                exx.Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-exactonline-rest-account-initial-partition",
                    lastDivisionCodeSafe);

                throw;
            }

            return accountantDivisionId;
        }

        /// <summary>
        /// Fetched once per provider instance under a double-checked lock. divisionCode only
        /// matters on the first call; later calls return the cached list whatever code they pass.
        /// The same pass fills the division and subscription owner lists.
        /// </summary>
        private List<Exact.Web.Api.Models.CustomerCooperation.Row>
            GetCustomerCooperations(
                GlobalState owner,
                ExecutionOptions executionOptions,
                SqlExecutionStep sqlExecutionStep,
                string divisionCode)
        {
            // The outer null check skips the lock once the list exists. The inner check stops a
            // thread that waited on the lock from downloading a second time after another thread
            // filled the cache.
            if (customerCooperationsCached == null)
            {
                lock (customerCooperationsLock)
                {
                    if (customerCooperationsCached == null)
                    {
                        long operationsCount = 0;

                        // Uses the 30-day preset, unlike the 7-day preset of the accountant
                        // lookup. Both are merged as permanent caches that honour
                        // IsPublicDataSource.
                        var cacheSettings = PredefinedCacheSettings
                            .AllUserEnabledMax30DaysSettings
                            .ClonePredefinedAndMerge(
                                owner,
                                executionOptions,
                                CacheType.Permanent,
                                IsPublicDataSource);

                        // divisionCode only forms the URL of the first page. Later pages follow
                        // the NextUrl returned by the service.
                        var rows = RetrieveCustomerCooperations(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            divisionCode,
                            cacheSettings,
                            ref operationsCount);

                        // The list holds the dictionary's values. Dictionary makes no promise
                        // about enumeration order, so callers should not rely on the row order.
                        customerCooperationsCached = rows.Values.ToList();

                        // Fetched once and reused for the log-on code in the three traces that
                        // follow.
                        var userInformation = GetUserInformation(owner, executionOptions);

                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"Found a total of {customerCooperationsCached.Count:N0} customer cooperations.",
                            "itgeneor523",
                            LoggingLevel.Debug,
                            null,
                            userInformation?.LogOnCode,
                            null,
                            customerCooperationsCached.Count,
                            null,
                            null,
                            null,
                            divisionCode);

                        // The HashSets drop repeated names and codes before they are turned into
                        // the cached lists.
                        var divisions = new HashSet<string>();
                        var subscriptionOwners = new HashSet<string>();
                        // The per-type counters are only written to the itgeneor524 trace and
                        // never stored.
                        int type10407Count = 0;
                        int type10408Count = 0;
                        int typeOtherCount = 0;

                        foreach (var customerCooperation in rows.Values)
                        {
                            // Type 10407 contributes its whole description as a subscription
                            // owner. Type 10408 is parsed as "name (code)". Other types are only
                            // counted.
                            if (customerCooperation.TypeHID == 10407)
                            {
                                type10407Count++;

                                var description = customerCooperation.Description;

                                if (!string.IsNullOrEmpty(description))
                                {
                                    // The full description is taken as it is, including any
                                    // bracketed part it may contain.
                                    subscriptionOwners.AddOrKeep(
                                        owner,
                                        executionOptions,
                                        description);
                                }
                            }
                            else if (customerCooperation.TypeHID == 10408)
                            {
                                type10408Count++;

                                var description = customerCooperation.Description;

                                if (!string.IsNullOrEmpty(description))
                                {
                                    /* For example: Microsoft Corporation (1000) => code is 1000. */

                                    int brPos = description.IndexOf(" (");

                                    // IndexOf finds the first " (", so in a description with
                                    // several brackets everything after the first one falls into
                                    // the code.
                                    if (brPos != -1)
                                    {
                                        // Takes the text between " (" and the last character,
                                        // which is assumed to be the closing bracket. For "Name
                                        // (1000)", brPos is 4, the start is 6 and the length is 11
                                        // - 1 - 4 - 2 = 4, giving "1000".
                                        var code = description.Substring(
                                            brPos + 2,
                                            description.Length - 1 - brPos - 2);

                                        if (!string.IsNullOrEmpty(code))
                                        {
                                            subscriptionOwners.AddOrKeep(
                                                owner,
                                                executionOptions,
                                                code);
                                        }

                                        // The text before " (" goes into the divisions set, while
                                        // the bracketed code goes into the subscription owners
                                        // set. Both sets therefore end up holding company
                                        // identifiers.
                                        var codeCompanyName =
                                            description.Substring(0, brPos);

                                        // A description that starts with " (" gives brPos 0 and an
                                        // empty name, which is not added.
                                        if (!string.IsNullOrEmpty(codeCompanyName))
                                        {
                                            divisions.AddOrKeep(owner, executionOptions, codeCompanyName);
                                        }
                                    }
                                    else
                                    {
                                        // Logged when a 10408 description has no " (", so nothing
                                        // is taken from it.
                                        DraritixTrace.WriteLine(
                                            owner,
                                            executionOptions,
                                            $"There is no description on 10408 customer cooperation '{customerCooperation.Description}'.",
                                            "itgeneor856",
                                            LoggingLevel.Warning);
                                    }
                                }
                            }
                            else
                            {
                                typeOtherCount++;
                            }
                        }

                        customerCooperationDivisionsCached = divisions.ToList();

                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"Found {customerCooperationDivisionsCached.Count:N0} different divisions in customer cooperations ({type10407Count:N0}/{type10408Count:N0}/{typeOtherCount:N0}) of {DataContainerId}.",
                            "itgeneor524",
                            LoggingLevel.Debug,
                            null,
                            userInformation?.LogOnCode,
                            null,
                            customerCooperationDivisionsCached.Count,
                            null,
                            null,
                            null,
                            divisionCode,
                            null,
                            null,
                            type10407Count,
                            type10408Count,
                            typeOtherCount);

                        customerCooperationSubscriptionOwnersCached = subscriptionOwners.ToList();

                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"Found {customerCooperationSubscriptionOwnersCached.Count:N0} different subscription owners in customer cooperations of {DataContainerId}.",
                            "itgeneor525",
                            LoggingLevel.Debug,
                            null,
                            userInformation?.LogOnCode,
                            null,
                            customerCooperationSubscriptionOwnersCached.Count,
                            null,
                            null,
                            null,
                            divisionCode);

                        // Union of both lists, used only to count distinct company names for the
                        // trace. A value present in both lists counts once.
                        var allCompanyNames = customerCooperationSubscriptionOwnersCached
                            .Union(customerCooperationDivisionsCached).ToHashSet();

                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"Found {allCompanyNames.Count:N0} different company names in customer cooperations of {DataContainerId}.",
                            "itgeneor857",
                            LoggingLevel.Debug,
                            null,
                            userInformation?.LogOnCode,
                            null,
                            allCompanyNames.Count,
                            null,
                            null,
                            null,
                            divisionCode);
                    }
                }
            }

            // Returns the cached list object itself, so every call after the first hands back the
            // same instance.
            return customerCooperationsCached;
        }

        /// <summary>
        /// Follows NextUrl page by page from the workflow CustomerCooperations endpoint and
        /// collects rows keyed by Id. The loop ends when the service gives no next URL, when a page
        /// has no data or no rows, or after 30 fresh calls. A next URL equal to the current one
        /// throws. Fresh and cached calls are counted separately, and the closing trace tells
        /// whether everything was fetched.
        /// </summary>
        private Dictionary<Guid, Exact.Web.Api.Models.CustomerCooperation.Row>
            RetrieveCustomerCooperations(
                GlobalState owner,
                ExecutionOptions executionOptions,
                SqlExecutionStep sqlExecutionStep,
                string divisionCode,
                CacheSettings metadataCacheSettings,
                ref long operationsCount)
        {
            // $select=* requests every field on the first page. Later URLs come from the service
            // as they are.
            string url =
                $"/api/v1/{divisionCode}/workflow/CustomerCooperations?$select=*";

            ParameterList parameters = null;
            QueryObject queryObject = null;

            /* Avoid endless loop and no proper download of all data. */
            int pageNumber = 0;
            int downloadStatementCount = 0;
            int cachedDownloadStatementCount = 0;
            // The cap counts only fresh calls. Pages served from cache do not count, so a fully
            // cached result can span more than 30 pages.
            int maximumDownloadStatements = 30;

            // Starts with capacity zero and grows as rows from each page are added.
            var result = new Dictionary<Guid, Exact.Web.Api.Models.CustomerCooperation.Row>(0);

            // Example: 35 pages, all fetched fresh. Pages 0 to 29 are read, downloadStatementCount
            // reaches 30, and the loop exits with url still set, which leads to the partial-result
            // trace.
            while (!string.IsNullOrEmpty(url)
                   && downloadStatementCount < maximumDownloadStatements)
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Retrieve customer cooperations page #{pageNumber:N0} from '{url}'.",
                    "itgeneor526",
                    LoggingLevel.Debug,
                    null,
                    GetUserInformation(owner, executionOptions)?.LogOnCode,
                    null,
                    null,
                    null,
                    null,
                    null,
                    divisionCode,
                    null,
                    null,
                    pageNumber);

                var rootObject =
                    RestProvider
                        .GetAndDeserializeJson<
                            Exact.Web.Api.Models.CustomerCooperation.RootObject>(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            url,
                            null,
                            queryObject,
                            divisionCode,
                            metadataCacheSettings,
                            true,
                            false,
                            parameters,
                            out var executionStatistics,
                            "ExactOnlineREST.Workflow.CustomerCooperations");

                // A FromCache of false or null, including missing statistics, counts as a fresh
                // call toward the cap.
                if (executionStatistics?.FromCache == true)
                {
                    cachedDownloadStatementCount++;
                }
                else
                {
                    downloadStatementCount++;
                }

                if (rootObject != null)
                {
                    var rootObjectData = rootObject.Data;

                    if (rootObjectData != null
                        && rootObjectData.Rows != null)
                    {
                        var nextUrl = rootObjectData.NextUrl;

                        // An identical next URL would fetch the same page forever, so it is
                        // treated as an error. Only direct repetition is detected.
                        if (nextUrl == url)
                        {
                            throw new DraritixSystemException(
                                owner,
                                executionOptions,
                                "itgeneor320",
                                $"Current download URL '{url}' and next download URL '{nextUrl}' can not be identical.");
                        }

                        // A null or empty NextUrl ends the loop once this page's rows have been
                        // added.
                        url = nextUrl;

                        int count = rootObjectData.Rows.Count;

                        int existing = result.Count;

                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"Register {count:N0} additional system divisions to the existing {existing:N0} cooperations.",
                            "itgeneor527",
                            LoggingLevel.Debug,
                            null,
                            GetUserInformation(owner, executionOptions)?.LogOnCode,
                            null,
                            count,
                            null,
                            null,
                            null,
                            divisionCode,
                            null,
                            null,
                            pageNumber);

                        foreach (var customerCooperationRow in rootObjectData.Rows)
                        {
                            try
                            {
                                // Rows are keyed by Id. The row's account is attached to any
                                // exception raised while adding it.
                                result.AddSafe(owner, executionOptions, customerCooperationRow.Id, customerCooperationRow);
                            }
                            catch (Exception exception)
                            {
                                // The account is added before rethrowing. Rows added earlier stay
                                // in result, but the whole retrieval is abandoned because the
                                // exception leaves the method.
                                exception.Data.AddOrKeepUntyped(
                                    owner,
                                    executionOptions,
                                    "draritix-exact-get-customer-cooperations-account",
                                    customerCooperationRow.Account);

                                throw;
                            }
                        }
                    }
                    else
                    {
                        // No rows.

                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            "No customer cooperation data rows were found.",
                            "itgeneor528",
                            LoggingLevel.Debug,
                            null,
                            GetUserInformation(owner, executionOptions)?.LogOnCode,
                            null,
                            null,
                            null,
                            null,
                            null,
                            divisionCode,
                            null,
                            null,
                            pageNumber);

                        // A response without rows ends paging, whatever later pages might exist.
                        url = null;
                    }
                }
                else
                {
                    // No data.

                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        "No customer cooperation data was found.",
                        "itgeneor529",
                        LoggingLevel.Debug,
                        null,
                        GetUserInformation(owner, executionOptions)?.LogOnCode,
                        null,
                        null,
                        null,
                        null,
                        null,
                        divisionCode,
                        null,
                        null,
                        pageNumber);

                    url = null;
                }

                // Counts every page attempted, cached or fresh. It is zero-based in the traces.
                pageNumber++;
            }

            // A non-empty url here means the cap stopped the loop. The partial dictionary is still
            // returned; only the log line differs.
            if (string.IsNullOrEmpty(url))
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Retrieved all {result.Count:N0} customer cooperations using {downloadStatementCount:N0} fresh API calls and {cachedDownloadStatementCount:N0} cached API calls.",
                    "itgeneor788",
                    LoggingLevel.Debug,
                    null,
                    null,
                    null,
                    result.Count);
            }
            else
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Retrieved only part of the customer cooperations: {result.Count:N0} using {downloadStatementCount:N0} fresh API calls and {cachedDownloadStatementCount:N0} cached API calls due to the limit of {maximumDownloadStatements} calls per effort.",
                    "itgeneor789",
                    LoggingLevel.Debug,
                    null,
                    null,
                    null,
                    result.Count);
            }

            return result;
        }

        /// <summary>
        /// Downloads every page of divisions, keyed by numeric code. There is no page cap, so the
        /// loop ends only when the service stops returning NextUrl or the same-URL check throws.
        /// </summary>
        private Dictionary<int, Exact.Web.Api.Models.SystemDivision.Row>
            RetrieveSystemDivisions(
                GlobalState owner,
                ExecutionOptions executionOptions,
                SqlExecutionStep sqlExecutionStep,
                string divisionCode,
                CacheSettings metadataCacheSettings,
                string dataContainerIdOverrule)
        {
            // The first page expands Class_01 to Class_05 onto each division row. Later pages use
            // the service's NextUrl exactly as returned.
            string nextUrl = $"/api/v1/{divisionCode}/system/Divisions?$expand=Class_01,Class_02,Class_03,Class_04,Class_05";

            ParameterList parameters = null;
            QueryObject queryObject = null;

            int pageNumber = 0;
            int downloadStatementCount = 0;
            int cachedDownloadStatementCount = 0;

            // Keyed by the numeric division Code, which is also the key the duplicate check uses.
            var result = new Dictionary<int, Exact.Web.Api.Models.SystemDivision.Row>();

            while (!string.IsNullOrEmpty(nextUrl))
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Retrieve system divisions page #{pageNumber:N0} from '{nextUrl}'.", "itgeneor371", LoggingLevel.Debug, null, GetUserInformation(owner, executionOptions)?.LogOnCode, null, null, null, null, null, divisionCode, null, null, null, null, pageNumber);

                Exact.Web.Api.Models.SystemDivision.RootObject systemDivisionsRootObject;

                try
                {
                    systemDivisionsRootObject =
                        RestProvider
                            .GetAndDeserializeJson<
                                Exact.Web.Api.Models.SystemDivision.RootObject>(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                nextUrl,
                                null,
                                queryObject,
                                divisionCode,
                                metadataCacheSettings,
                                true,
                                false,
                                parameters,
                                out var systemDivisionsExecutionStatistics,
                                "ExactOnlineREST.System.SystemDivisions",
                                dataContainerIdOverrule);

                    // FromCache false counts a fresh download and traces whether the disk and
                    // memory cache flags were set. True counts a cached call.
                    if (systemDivisionsExecutionStatistics != null)
                    {
                        if (!systemDivisionsExecutionStatistics.FromCache)
                        {
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                $"Retrieved page #{pageNumber:N0} of system divisions directly from Exact Online without using caches.",
                                "itgeneor547",
                                LoggingLevel.Debug,
                                null,
                                GetUserInformation(owner, executionOptions)?.LogOnCode,
                                null,
                                null,
                                null,
                                null,
                                null,
                                divisionCode,
                                null,
                                null,
                                systemDivisionsExecutionStatistics.FromDiskCache,
                                systemDivisionsExecutionStatistics.FromMemoryCache,
                                pageNumber);

                            downloadStatementCount++;
                        }
                        else
                        {
                            cachedDownloadStatementCount++;
                        }
                    }
                    else
                    {
                        // Missing statistics count as a fresh call.
                        downloadStatementCount++;
                    }
                }
                catch (Exception exi)
                {
                    try
                    {
                        // After a failure, the forced-refresh settings replace
                        // metadataCacheSettings for all remaining pages, not just the retried one.
                        // If the retry fails too, itgeneor231 wraps the first failure.
                        metadataCacheSettings = GetConfigurationMetadataCacheSettingsForForcedRefresh(owner, executionOptions);

                        systemDivisionsRootObject =
                            RestProvider
                                .GetAndDeserializeJson<
                                    Exact.Web.Api.Models.SystemDivision.RootObject>(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    nextUrl,
                                    null,
                                    queryObject,
                                    divisionCode,
                                    metadataCacheSettings,
                                    true,
                                    false,
                                    parameters,
                                    out var systemDivisionsExecutionStatistics,
                                    "ExactOnlineREST.System.SystemDivisions",
                                    dataContainerIdOverrule);

                        if (systemDivisionsExecutionStatistics != null)
                        {
                            if (!systemDivisionsExecutionStatistics.FromCache)
                            {
                                DraritixTrace.WriteLine(
                                    owner,
                                    executionOptions,
                                    $"On try 2 retrieved page #{pageNumber:N0} of system divisions directly from Exact Online without using caches.",
                                    "itgeneor548",
                                    LoggingLevel.Warning,
                                    null,
                                    GetUserInformation(owner, executionOptions)?.LogOnCode,
                                    null,
                                    null,
                                    null,
                                    null,
                                    null,
                                    divisionCode,
                                    null,
                                    null,
                                    systemDivisionsExecutionStatistics.FromDiskCache,
                                    systemDivisionsExecutionStatistics.FromMemoryCache,
                                    pageNumber);

                                downloadStatementCount++;
                            }
                            else
                            {
                                cachedDownloadStatementCount++;
                            }
                        }
                        else
                        {
                            downloadStatementCount++;
                        }
                    }
                    catch (Exception)
                    {
                        // Unlike the accountant lookup, no partition code or response status is
                        // attached here. The page number is not passed to this exception either.
                        throw new ValidationException(
                            owner,
                            executionOptions,
                            "itgeneor231",
                            ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                                owner,
                                executionOptions,
                                "fenladex_sql_eor231_user_message"),
                            null,
                            null,
                            null,
                            exi);
                    }
                }

                if (systemDivisionsRootObject != null)
                {
                    var systemDivisionsRootObjectData = systemDivisionsRootObject.Data;

                    if (systemDivisionsRootObjectData != null
                        && systemDivisionsRootObjectData.Rows != null)
                    {
                        // Keeps this page's URL for the duplicate trace, because nextUrl is
                        // overwritten below before the rows are processed.
                        var currentUrl = nextUrl;
                        var nextUrlValue = systemDivisionsRootObjectData.NextUrl;

                        if (nextUrlValue == nextUrl)
                        {
                            throw new DraritixSystemException(
                                owner,
                                executionOptions,
                                "itgeneor114",
                                $"Current download URL '{nextUrl}' and next download URL '{nextUrlValue}' can not be identical.");
                        }

                        nextUrl = nextUrlValue;

                        int count = systemDivisionsRootObjectData.Rows.Count;

                        // Fetched once per page and reused in that page's count traces.
                        var logOnCode = GetUserInformation(owner, executionOptions)?.LogOnCode;

                        // While result is still empty the batch is traced as itgeneor732. Later
                        // batches trace itgeneor530 with the running total.
                        if (!result.Any())
                        {
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                $"Found {count:N0} system divisions.",
                                "itgeneor732",
                                LoggingLevel.Debug,
                                null,
                                logOnCode,
                                null,
                                count,
                                null,
                                null,
                                null,
                                divisionCode,
                                null,
                                null,
                                null,
                                null,
                                pageNumber);
                        }
                        else
                        {
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                $"Register {count:N0} additional system divisions on top of already found {result.Count:N0}.",
                                "itgeneor530",
                                LoggingLevel.Debug,
                                null,
                                logOnCode,
                                null,
                                count,
                                null,
                                null,
                                null,
                                divisionCode,
                                null,
                                null,
                                null,
                                null,
                                pageNumber);
                        }

                        // Created per page, so each itgeneor062 error lists only that page's
                        // conflicts. The duplicate check itself compares against rows from all
                        // earlier pages as well.
                        var conflict = new Dictionary<int, string>(0);

                        foreach (var systemDivisionsRow in
                                 systemDivisionsRootObjectData.Rows)
                        {
                            try
                            {
                                // Every division must have a label, because labels feed the traces
                                // and error lists.
                                if (string.IsNullOrEmpty(systemDivisionsRow.Label))
                                {
                                    // Thrown inside the per-row try, so the catch below adds the
                                    // code, the label and the page row count. The exception then
                                    // leaves the method and stops the whole download.
                                    throw new DraritixSystemException(
                                        owner,
                                        executionOptions,
                                        "itgeneor802",
                                        "Label missing.");
                                }

                                // Trimming happens only for a non-empty Country, so null and empty
                                // values are left as they are.
                                if (!string.IsNullOrEmpty(systemDivisionsRow.Country))
                                {
                                    // Country is trimmed on the row object itself before it is
                                    // stored.
                                    systemDivisionsRow.Country = systemDivisionsRow.Country.Trim();
                                }

                                // A duplicate code keeps the first row stored. Duplicates are
                                // collected so that all conflicts on this page appear in one
                                // itgeneor062 error, thrown after the page.
                                if (result.ContainsKey(systemDivisionsRow.Code))
                                {
                                    // Example: code 42, already stored from page 0, appears again
                                    // on page 1. It is traced here, kept out of result, and its
                                    // label goes into conflict under key 42.
                                    DraritixTrace.WriteLine(
                                        owner,
                                        executionOptions,
                                        $"The new system division with code '{systemDivisionsRow.Code}' and label '{systemDivisionsRow.Label}' from '{currentUrl}' is already included in the {result.Count:N0} so-far registered system divisions.",
                                        "itgeneor531",
                                        LoggingLevel.Error,
                                        null,
                                        GetUserInformation(owner, executionOptions)?.LogOnCode,
                                        null,
                                        result.Count,
                                        null,
                                        null,
                                        null,
                                        divisionCode,
                                        null,
                                        null,
                                        systemDivisionsRow.Code,
                                        systemDivisionsRow.Label);

                                    conflict.AddOrKeep(owner, executionOptions, systemDivisionsRow.Code, systemDivisionsRow.Label);
                                }
                                else
                                {
                                    result.AddSafe(owner, executionOptions, systemDivisionsRow.Code, systemDivisionsRow);
                                }
                            }
                            catch (Exception exo)
                            {
                                exo.Data.AddOrKeepUntyped(
                                    owner,
                                    executionOptions,
                                    "draritix-exact-get-system-divisions-division-code",
                                    systemDivisionsRow.Code);

                                exo.Data.AddOrKeepUntyped(
                                    owner,
                                    executionOptions,
                                    "draritix-exact-get-system-divisions-division-label",
                                    systemDivisionsRow.Label);

                                exo.Data.AddOrKeepUntyped(
                                    owner,
                                    executionOptions,
                                    "draritix-exact-get-system-divisions-download-count",
                                    count);

                                throw;
                            }
                        }

                        // Thrown only after every row of the page has been processed, so the
                        // page's non-conflicting rows are already in result. The hint receives the
                        // conflict count, the zero-based page number, the page row count and the
                        // conflicting labels joined by newlines.
                        if (conflict.Any())
                        {
                            throw new DraritixSqlException(
                                owner,
                                executionOptions,
                                "itgeneor062",
                                ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                                    owner,
                                    executionOptions,
                                    "fenladex_sql_eor062_user_message"),
                                Draritix.Basics.StringifyFormat.FormatSafe(
                                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                                        owner,
                                        executionOptions,
                                        "fenladex_sql_eor062_hint_par4"),
                                    conflict.Count,
                                    pageNumber,
                                    count,
                                    Draritix.Basics.StringifyFormat.JoinNull(
                                        "\n",
                                        conflict.Select(u => u.Value))));
                        }
                    }
                    else
                    {
                        // No rows found.

                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            "No system division data rows were found.",
                            "itgeneor532",
                            LoggingLevel.Debug,
                            null,
                            GetUserInformation(owner, executionOptions)?.LogOnCode,
                            null,
                            null,
                            null,
                            null,
                            null,
                            divisionCode);

                        nextUrl = null;
                    }
                }
                else
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        "No system division data was found.",
                        "itgeneor533",
                        LoggingLevel.Debug,
                        null,
                        GetUserInformation(owner, executionOptions)?.LogOnCode,
                        null,
                        null,
                        null,
                        null,
                        null,
                        divisionCode);

                    nextUrl = null;
                }

                pageNumber++;
            }

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Retrieved all {result.Count:N0} system division using {downloadStatementCount:N0} fresh API calls and {cachedDownloadStatementCount:N0} cached API calls.",
                "itgeneor790",
                LoggingLevel.Debug,
                null,
                null,
                null,
                result.Count);

            return result;
        #region MetadataTables
        }

        /// <summary>
        /// Resolves the GL account referenced by a GUID field of a JSON row. A missing GUID is
        /// always an error. A row without a resolvable customer ID returns null without any lookup.
        /// </summary>
        internal ExactOnlineDivisionGlAccount GetRequiredGlAccountInformation(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string jsonFieldName,
            JsonValueRef token,
            AdditionalResultInformation additionalResultInformation,
            ObjectDefinition objectDefinition,
            SqlExecutionStep sqlExecutionStep)
        {
            // The argument checks run outside the try, so these two exceptions get none of the
            // diagnostic data the catch below adds.
            if (token == null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgeneor107",
                    "Missing token.");
            }

            if (string.IsNullOrEmpty(jsonFieldName))
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgeneor108",
                    "Missing JSON field name.");
            }

            try
            {
                // An absent field gives null through the null-conditional, which leads to the
                // error path below. A present value is read as a nullable Guid.
                var id = token[jsonFieldName]?.ToObject<Guid?>();

                if (!id.HasValue)
                {
                    // Checked first, because the table name decides which error follows.
                    if (objectDefinition == null)
                    {
                        throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgeneor911",
                            "Missing object definition.");
                    }

                    // Only TransactionLines and TransactionLinesBulk get the detailed check of
                    // related fields. Every other table gets itgeneor174 with its full name.
                    switch (objectDefinition.TableName)
                    {
                        case "TransactionLines":
                        case "TransactionLinesBulk":
                        {
                            var glAccountCode = token["GLAccountCode"]?.ToObject<string>();
                            var glAccountDescription = token["GLAccountDescription"]
                                ?.ToObject<string>();
                            var created = token["Created"]?.ToObject<string>();

                            // pattern is a bit mask of missing fields: 1 for code, 2 for
                            // description, 4 for Created. For example, a missing code and Created
                            // give 1 + 4 = 5, itgeneor180, with countMissedFields 2. Values run
                            // from 0 to 7, so the default branch is not reached.
                            var pattern = 0;
                            var countMissedFields = 0;

                            if (string.IsNullOrEmpty(glAccountCode))
                            {
                                pattern += 1;
                                countMissedFields++;
                            }

                            if (string.IsNullOrEmpty(glAccountDescription))
                            {
                                pattern += 2;
                                countMissedFields++;
                            }

                            if (string.IsNullOrEmpty(created))
                            {
                                pattern += 4;
                                countMissedFields++;
                            }

                            string litmusCode;

                            switch (pattern)
                            {
                            case 0:
                                litmusCode = "itgeneor175";
                                break;
                            case 1:
                                litmusCode = "itgeneor176";
                                break;
                            case 2:
                                litmusCode = "itgeneor177";
                                break;
                            case 3:
                                litmusCode = "itgeneor178";
                                break;
                            case 4:
                                litmusCode = "itgeneor179";
                                break;
                            case 5:
                                litmusCode = "itgeneor180";
                                break;
                            case 6:
                                litmusCode = "itgeneor181";
                                break;
                            case 7:
                                litmusCode = "itgeneor182";
                                break;
                            default:
                                litmusCode = "itgeneor183";
                                break;
                            }

                            // The message states how many of the three related fields are missing,
                            // from 0 to 3, besides the GL account itself.
                            throw new DraritixSystemException(
                                owner,
                                executionOptions,
                                litmusCode,
                                $"The General Ledger account and at least {countMissedFields:N0} other crucial elements are missing in a record of table '{objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}'.",
                                "Please contact Exact Online support and have them file a bug report to have it fixed. The details are available for Exact support in question 01825576.");
                        }

                        default:
                        {
                            throw new DraritixSystemException(
                                owner,
                                executionOptions,
                                "itgeneor174",
                                "The GL account is missing in a record of table '" +
                                objectDefinition.GetFullQualifiedName(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep) + "'.");
                        }
                    }
                }

                // customerId holds what GetDivisionCode returns for the additional result
                // information. When it is null, the method returns null without any GL lookup.
                var customerId = GetDivisionCode(
                    owner,
                    executionOptions,
                    additionalResultInformation);

                if (customerId != null)
                {
                    // The lookup is handed to glAccounts with this provider, the key and the GUID
                    // read from the row.
                    return glAccounts.GetGlAccountInformationById(
                        owner,
                        executionOptions,
                        this,
                        customerId.Value,
                        id.Value,
                        sqlExecutionStep);
                }

                return null;
            }
            catch (Exception exception)
            {
                // The raw field is read again as a string only for diagnostics. A failure there is
                // swallowed so that the original exception is the one rethrown.
                string foundString = null;

                try
                {
                    foundString = token[jsonFieldName]?.ToObject<string>();
                }
                catch
                {
                    // Ignored.
                }

                // Adds the raw field text, the field name and the whole token text, so a failed
                // lookup can be traced to the row that caused it, including the exceptions thrown
                // above.
                exception.Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-exactonline-get-glaccount-information-guid",
                    foundString);

                exception.Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-exactonline-get-glaccount-information-json-field-name",
                    jsonFieldName);

                exception.Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-exactonline-get-glaccount-information-json-token",
                    token.ToString());

                // throw; rethrows the original exception with its stack trace, now carrying the
                // three added entries.
                throw;
            }
        }

        #endregion MetadataTables
    }
}
