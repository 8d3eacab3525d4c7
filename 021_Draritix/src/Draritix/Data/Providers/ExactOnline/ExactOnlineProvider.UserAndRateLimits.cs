/*
 * Part of the Exact Online provider that holds its shared state and limits: constants for page
 * sizes, cache caps and REST endpoint names, lock objects, per-subscription customer details,
 * cached division and company lists, and caches keyed by name. Most data-facing members hand off
 * to RestProvider, and the data container id is pushed to both RestProvider and XmlProvider, so
 * those must be set before they are used. GetPreemptiveLoadCandidates merges candidates from every
 * enabled provider and tags each candidate with its source. Two static helpers work out wait
 * times, one near midnight and one for the per-minute rate limit, from a moment passed in by the
 * caller. A table maps processing step codes to display names, and several codes share a name.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

using Discretion2;

using Draritix.Data;
using Draritix.Data.Providers.ExactOnline.Premium;
using Draritix.Basics;

namespace Draritix.Data.Providers.ExactOnline
{
    /// <summary>
    /// Implements an Exact Online provider.
    /// </summary>
    public partial class ExactOnlineProvider : IConnectionDataProvider, IDataProvider, DrabeDexProvider, Draritix.Basics.IBasicProviderInfo, IDmlProvider, ISupportsOAuth, IDocumentManagement, IPreemptiveLoadSource, IFileManagementProvider, IFileManagementWebAddressProvider
    {
        /// <summary>
        /// Header name for the per-minute request limit; being internal, any type in the assembly
        /// can use the same spelling.
        /// </summary>
        internal const string RateLimitMinutelyLimitHeader = "X-RateLimit-Minutely-Limit";
        private const int SixtyNineDays = 69;
        private const int LeapYearDays = 366;
        /// <summary>
        /// 5961600 equals 69 × 86400, the seconds in SixtyNineDays days; the fallback on the next
        /// line holds the same value.
        /// </summary>
        private const int SixtyNineDaysSeconds = 5961600;
        private const int SixtyNineDaysSecondsFallback = 5961600;
        /// <summary>
        /// LargePageSize and SmallPageSize are separate from PageSize, which comes from
        /// RestProvider.
        /// </summary>
        internal const int LargePageSize = 2800;
        internal const int SmallPageSize = 2600;
        private IProviderManager providerManager;

        /// <summary>
        /// Stored as long so arithmetic with tick or millisecond values stays in 64-bit range.
        /// </summary>
        internal const long OneMinuteSeconds = 60L;
        internal const long MinutesPerHour = 60L;
        internal const int TimeoutSeconds = 180;
        internal const int BatchSize = 5;
        internal const int ChunkSizeBytes = 32;
        internal const int ThreadCount = 8;
        private bool isMetadataLoaded;
        private bool isSubscribed;
        private bool isReadOnly;
        private bool isLoggedIn;
        private bool supportsPaging;
        private bool supportsFilters;
        private bool supportsUpdates;
        private bool supportsInserts;
        private bool supportsDeletes;
        private bool supportsBatching;
        private SimpleFilterToTableFunctionParameterMapping tableFunctionParameterMapping;

        internal const string DivisionSegment = "division";
        internal const string DivisionCodeColumn = "DIVISION";

        private const string DocumentsEndpointName = "ExactOnlineREST.Documents.Documents";
        private const string DocumentsBulkEndpointName = "ExactOnlineREST.Documents.DocumentsBulk";
        private const string DocumentTypesEndpointName = "ExactOnlineREST.Documents.DocumentTypes";
        private const string DocumentAttachmentFilesEndpointName = "ExactOnlineREST.Documents.DocumentAttachmentFiles";
        private const string BankStatementUploadsEndpointName = "ExactOnlineREST.Cashflow.BankStatementUploads";

        /// <summary>
        /// 268435456 bytes is 256 MiB; the disk cap on the next line, 104857600 bytes, is 100 MiB.
        /// </summary>
        private const long MaxMemoryCacheBytes = 268435456L;
        private const long MaxDiskCacheBytes = 104857600L;

        private long totalBytesRead;

        /// <summary>
        /// Set once at construction, so each provider object carries its own id even when two are
        /// configured alike.
        /// </summary>
        private readonly Guid instanceId = Guid.NewGuid();

        /// <summary>
        /// Query to execute when the provider is claimed for execution of queries.
        /// </summary>
        public string OnOpenSqlStatement { get; set; }

        /// <summary>
        /// If present: does OnOpenSqlStatement contain sensitive information which must be removed from execution logs?
        /// </summary>
        public bool? OnOpenSqlStatementIsSecuritySensitive { get; set; }

        /// <summary>
        /// Parameters to use in OnOpenSqlStatement.
        /// </summary>
        public ParameterList OnOpenSqlParameters { get; set; }

        /// <summary>
        /// Query to gauge whether the value of the OnOpen* properties is still valid. 
        /// </summary>
        public string OnOpenSqlCheckStatement { get; set; }


        #region EXACT ONLINE

        /// <summary>
        /// Main category of the provider.
        /// </summary>
        public virtual string MainCategory
        {
            get { return "Cloud"; }
        }

        /// <summary>
        /// Display name of the provider.
        /// </summary>
        public virtual string DisplayName
        {
            get { return "{res:fenladex_exact_online}"; }
        }

        public Draritix.Basics.UserInformation GetUserInformation(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            // Passes straight through to RestProvider, so RestProvider must be assigned first or
            // the call throws NullReferenceException.
            return RestProvider.GetUserInformation(owner, executionOptions);
        }

        /// <summary>
        /// Cache for Exact Online system divisions.
        /// </summary>
        internal List<Exact.Web.Api.Models.SystemDivision.Row> SystemDivisionRows { get; set; }

        /// <summary>
        /// Cache for Exact Online customer cooperations.
        /// </summary>
        internal List<Exact.Web.Api.Models.CustomerCooperation.Row> CustomerCooperationRows { get; set; }

        /// <summary>
        /// Company codes.
        /// </summary>
        internal List<String> CompanyCodes { get; set; }


        /// <summary>
        /// Customer administrations by id.
        /// </summary>
        internal Dictionary<Guid, CustomerAdministration> ConnectionsById { get; set; }

        /// <summary>
        /// Globally unique id of the Exact Online subscription.
        /// </summary>
        public virtual String SubscriptionOwnerId
        {
            get
            {
                // Null when SubscriptionCustomerId has no value, rather than an empty string.
                return SubscriptionCustomerId?.ToString();
            }
        }

        /// <summary>
        /// Address line for the Exact Online subscription.
        /// </summary>
        public String SubscriptionCustomerAddressLine1 { get; internal set; }

        /// <summary>
        /// Address line for the Exact Online subscription.
        /// </summary>
        public String SubscriptionCustomerAddressLine2 { get; internal set; }

        /// <summary>
        /// Address line for the Exact Online subscription.
        /// </summary>
        public String SubscriptionCustomerAddressLine3 { get; internal set; }

        /// <summary>
        /// State for the Exact Online subscription.
        /// </summary>
        public String SubscriptionCustomerState { get; internal set; }

        /// <summary>
        /// Dutch RSIN/fiscal number for the Exact Online subscription.
        /// </summary>
        public String SubscriptionCustomerRsinNumber { get; internal set; }

        /// <summary>
        /// VAT number for the Exact Online subscription.
        /// </summary>
        public String SubscriptionCustomerVatNumber { get; internal set; }

        /// <summary>
        /// SIRET number for the Exact Online subscription.
        /// </summary>
        public String SubscriptionCustomerSiretNumber { get; internal set; }

        /// <summary>
        /// Default currency for the Exact Online subscription.
        /// </summary>
        public String SubscriptionCustomerCurrencyCode { get; internal set; }

        /// <summary>
        /// Country for the Exact Online subscription.
        /// </summary>
        public String SubscriptionCustomerCountry { get; internal set; }

        /// <summary>
        /// Postal code for the Exact Online subscription.
        /// </summary>
        public String SubscriptionCustomerPostalCode { get; internal set; }


        /// <summary>
        /// Authenticator client specific instance for which explicit permissions have been requested.
        /// </summary>
        internal EolAuthenticator Authenticator
        {
            get
            {
                 // Created on first read and reused for every later read on this instance.
                 return authenticator ?? (authenticator = new EolAuthenticator());
            }
        }

        private String BuildOAuthRedirectUrl(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, String clientId)
        {
            // The product key is looked up against the REST API base URL, so the redirect depends
            // on which Exact Online site RestProvider targets.
            String eolProductKey = EolLicenseConstraints.GetPermittedProductKey(owner, executionOptions, RestProvider.ApiBaseUrl);

            if (!string.IsNullOrEmpty(eolProductKey))
            {
                return EolLicenseConstraints.GetOAuthRedirectUrl(
                    owner,
                    executionOptions,
                    Manager,
                    eolProductKey,
                    Application.GetMyApp(owner, executionOptions),
                    true,
                    clientId);
            }

            // With no permitted product key, callers get null instead of an exception and must
            // handle the missing redirect URL.
            return null;
        }


        /// <summary>
        /// Provider for Exact Online REST data.
        /// </summary>
        public ExactOnlineRestProvider RestProvider
        {
            get { return restProvider; }
            protected set { restProvider = value; }
        }


        /// <summary>
        /// Provider for Exact Online XML data.
        /// </summary>
        public ExactOnlineXmlProvider XmlProvider
        {
            get { return xmlProvider; }
            protected set { xmlProvider = value; }
        }


        /// <summary>
        /// Provider for Exact Online Premium extensions.
        /// </summary>
        public ExactOnlinePremiumProvider PremiumProvider
        {
            get { return premiumProvider; }
            protected set { premiumProvider = value; }
        }

        #endregion EXACT ONLINE

        /// <summary>
        /// Preemptive load candidates for this session.
        /// </summary>
        public IEnumerable<PreemptiveLoadCandidate> GetPreemptiveLoadCandidates(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep sqlExecutionStep)
        {
            // Stays null until the first candidate arrives, so no list is allocated when nothing
            // qualifies.
            List<PreemptiveLoadCandidate> result = null;

            foreach (IConnectionDataProvider provider in EnumerateEnabledProviders(owner, executionOptions))
            {
                // Enabled providers that do not implement IPreemptiveLoadSource add nothing.
                if (provider is IPreemptiveLoadSource source)
                {
                    IEnumerable<PreemptiveLoadCandidate> candidates = source
                        .GetPreemptiveLoadCandidates(owner, executionOptions, sqlExecutionStep);

                    if (candidates != null)
                    {
                        foreach (PreemptiveLoadCandidate c in candidates)
                        {
                            // Candidates are changed in place: only those without a provider get
                            // the one that produced them, and a provider already set is kept.
                            if (c.Provider == null)
                            {
                                c.Provider = provider;
                            }

                            (result ??= new List<PreemptiveLoadCandidate>()).Add(c);
                        }
                    }
                }
            }

            // Returns null, not an empty sequence, when no enabled provider yields a candidate.
            return result;
        }


        #region Provider

        /// <summary>
        /// Created at construction, so ProviderAttributes is non-null unless the private setter
        /// replaces it.
        /// </summary>
        private ProviderAttributes providerAttributes = new ProviderAttributes();

        private object licenseCheckLock = new Object();
        private readonly object partitionLock = new Object();
        private readonly object lockObject = new Object();
        private readonly object customersLock = new Object();

        /// <summary>
        /// Names of the processing steps by code.
        /// </summary>
        private readonly Dictionary<int, String> processingStepNames = new Dictionary<int, String>
        {
            { 10, "Processing" },
            { 20, "Sales" },
            { 21, "Sales" },
            { 30, "Purchase" },
            { 31, "Purchase" },
            { 40, "Cash flow" },
            { 50, "VAT" },
            { 70, "Asset" },
            { 71, "Asset" },
            { 72, "Asset" },
            { 73, "Asset" },
            { 74, "Asset" },
            { 75, "Asset" },
            { 76, "Asset" },
            { 80, "Revaluation" },
            { 82, "Difference" },
            { 83, "Difference" },
            { 84, "Sales" },
            { 85, "Revaluation" },
            { 86, "Purchase" },
            { 87, "VAT" },
            { 90, "Other" },
            { 91, "Other" },
            { 120, "Delivery" },
            { 121, "Sales" },
            { 130, "Receipt" },
            { 131, "Purchase" },
            { 140, "Shop order" },
            { 141, "Shop order" },
            { 142, "Shop order" },
            { 145, "Shop order" },
            { 146, "Shop order" },
            { 147, "Shop order" },
            { 148, "Shop order" },
            { 150, "Shop order" },
            { 151, "Shop order" },
            { 152, "Shop order" },
            { 155, "Shop order" },
            { 156, "Shop order" },
            { 158, "Shop order" },
            { 159, "Shop order" },
            { 162, "Shop order" },
            { 170, "Payroll" },
            { 180, "Revaluation" },
            { 181, "Revaluation" },
            { 195, "Difference" },
            { 290, "Difference" },
            { 310, "Period closing" },
            { 320, "Processing" },
            { 321, "Processing" },
            { 322, "Processing" },
            { 323, "Processing" },
            { 324, "Processing" },
            { 325, "Processing" },
            { 326, "Processing" },
            { 327, "Processing" },
            { 328, "Processing" },
            { 3000, "Budget" }
        };

        private readonly object candidateLock = new Object();

        private readonly object documentLock = new Object();

        private readonly object fileLock = new Object();

        private readonly object cacheLock = new Object();

        /// <summary>
        /// Initial capacity of 32 only sizes the dictionary; it grows past that as needed.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, String> ObjectProviderNames = new Dictionary<String, String>(32);

        /// <summary>
        /// Keyed by provider instance, so each provider keeps its own set of missing object names.
        /// </summary>
        private System.Collections.Generic.Dictionary<IConnectionDataProvider, HashSet<String>> MissingObjectsByProvider = new Dictionary<IConnectionDataProvider, HashSet<String>>(2);

        /// <summary>
        /// Synchronizes events in the complete OAuth flow.
        /// </summary>
        private readonly OAuthFlowEvents oauthFlowEvents = new OAuthFlowEvents();

        #endregion Provider

        /// <summary>
        /// Ordinal case-insensitive lookup, so "Invoice" and "INVOICE" find the same handler.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<System.String, BinaryContent> handlersByName = new System.Collections.Generic.Dictionary<System.String, BinaryContent>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Uses the same case-insensitive comparer as handlersByName; ConcurrentDictionary allows
        /// reads and writes from several threads without an outer lock.
        /// </summary>
        private readonly System.Collections.Concurrent.ConcurrentDictionary<System.String, CacheEntry> cacheByName = new System.Collections.Concurrent.ConcurrentDictionary<System.String, CacheEntry>(StringComparer.OrdinalIgnoreCase);

        private readonly object linkedListLock = new Object();

        /// <summary>
        /// Each node pairs a session id with its attachment bytes; a linked list lets a node be
        /// removed or moved without shifting the rest.
        /// </summary>
        private readonly System.Collections.Generic.LinkedList<(Guid sessionId, Byte[] data)> attachmentLruList = new LinkedList<(Guid sessionId, Byte[] data)>();

        /// <summary>
        /// DateTime.MinValue is earlier than any real timestamp, so elapsed time since this value
        /// is always large until it is first assigned.
        /// </summary>
        private System.DateTime lastChangesCheck = System.DateTime.MinValue;

        /// <summary>
        /// The connection manager as the basic provider information hands it out, as GenericProvider does.
        /// </summary>
        IBasicProviderManager IBasicProviderInfo.Manager => Manager;

        /// <summary>
        /// Connection manager of the provider.
        /// </summary>
        public IProviderManager Manager
        {
            get
            {
                // The manager is never created here; it must be assigned beforehand, or every read
                // fails.
                if (providerManager == null)
                {
                    // A GlobalState and default ExecutionOptions are built only so the exception
                    // can be raised with its usual context.
                    Draritix.Basics.GlobalState owner = Draritix.Basics.GlobalState.ForProperty("Manager");
                    Draritix.Basics.ExecutionOptions executionOptions = Draritix.Basics.ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, false, "Manager");

                    throw new Draritix.Basics.DraritixSystemException(owner, executionOptions, "itgeneor760", "Connection manager missing.");
                }

                return providerManager;
            }
        }

        /// <summary>
        /// Attributes of the provider.
        /// </summary>
        public ProviderAttributes ProviderAttributes
        {
            get { return providerAttributes; }
            private set { providerAttributes = value; }
        }

        /// <summary>
        /// Prefix for SQL parameters.
        /// </summary>
        public char SqlPrefixParameter
        {
            // Parameters in SQL for this provider are written with a colon prefix, as in :name.
            get { return ':'; }
        }

        /// <summary>
        /// Page size used when retrieving data.
        /// </summary>
        public virtual int PageSize
        {
            // Follows RestProvider, so REST and this provider always report the same page size.
            get { return RestProvider.PageSize; }
        }

        public virtual string Feature1
        {
            get
            {
                // Reports the Premium label when supportsDeletes is set and the SaaS label
                // otherwise.
                if (supportsDeletes)
                {
                    return "Exact Online Premium";
                }

                return "Exact Online SaaS";
            }
        }

        public virtual string Feature2
        {
            get
            {
                // Chosen by supportsInserts: Accountancy when set, Entrepreneur otherwise.
                if (supportsInserts)
                {
                    return "Accountancy";
                }

                return "Entrepreneur";
            }
        }

        public virtual string Feature3
        {
            get
            {
                // Chosen by supportsBatching: Developer when set, End user otherwise.
                if (supportsBatching)
                {
                    return "Developer";
                }

                return "End user";
            }
        }

        public virtual string Feature4
        {
            // No fourth or fifth feature label; both Feature4 and Feature5 return null.
            get { return null; }
        }

        public virtual string Feature5
        {
            get { return null; }
        }

        public bool IsRemote
        {
            // This provider reports itself as neither remote nor a service provider, and it
            // reports support for ordering.
            get { return false; }
        }

        public bool SupportsOrdering
        {
            get { return true; }
        }

        public bool IsServiceProvider
        {
            get { return false; }
        }

        private void ApplyDataContainerId(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, string value)
        {
            // The same value is captured for both REST and XML providers, REST first; if the REST
            // call throws, XmlProvider keeps its previous id.
            RestProvider.SetDataContainerId(owner, executionOptions, () => value);
            XmlProvider.SetDataContainerId(owner, executionOptions, () => value);
        }

        public bool IsDataContainerIdSet
        {
            // Only the REST provider is checked here, even though ApplyDataContainerId sets both
            // providers.
            get { return RestProvider.IsDataContainerIdSet; }
        }

        public bool IsDataContainerIdSetting
        {
            get { return RestProvider.IsDataContainerIdSetting; }
        }

        public long? DefaultPartitionSlotbasedRateLimitSlots
        {
            // Null means no default slot count is given for the slot-based rate limit, either in
            // general or in its specification.
            get { return null; }
        }

        public long? DefaultPartitionSlotbasedRateLimitSlotsSpecification
        {
            get { return null; }
        }

        /// <summary>
        /// Returns the number of seconds until midnight plus a small buffer when midnight is near; otherwise null.
        /// </summary>
        internal static int? GetSecondsUntilMidnightWithBuffer(DateTime moment)
        {
            // Measures from the moment to the start of its next calendar day; DateTime.Date keeps
            // the Kind, so the answer is in whatever clock the caller passes.
            double secondsUntilMidnight = (moment.Date.AddDays(1d) - moment).TotalSeconds;

            // Three minutes or more before midnight means no wait. Example: 23:57:00 leaves
            // exactly 180 seconds and returns null; exactly 00:00:00 leaves 86400 seconds and also
            // returns null.
            if (secondsUntilMidnight >= 180d)
            {
                return null;
            }

            // Rounded up and padded by five seconds so the wait ends just after midnight. Example:
            // 23:58:30.2 leaves 89.8 seconds, which becomes 90 + 5 = 95.
            return (int)Math.Ceiling(secondsUntilMidnight) + 5;
        }

        /// <summary>
        /// Determines the delay in milliseconds until the minutely rate limit is reset, capped at the default delay.
        /// </summary>
        internal static double GetRateLimitDelayMilliseconds(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, PartitionInfo partitionInfo, string partitionCode, RateLimitInfo rateLimitInfo, double defaultDelayMs, DateTime nowUtc)
        {
            RateLimitInfo partitionRateLimitInfo = null;

            // A partition's own rate limit data is used only when partitionInfo, its Partitions
            // and a matching partitionCode entry all exist.
            if (partitionInfo?.Partitions != null && partitionInfo.Partitions.TryGet(owner, executionOptions, partitionCode, out Partition partition))
            {
                partitionRateLimitInfo = partition?.Statistics?.RateLimitInfo;
            }

            // A reset time tracked for the partition wins over the general one; when the partition
            // has none, rateLimitInfo is read and must not be null.
            DateTime? resetDateUtc = partitionRateLimitInfo?.MinutelyResetDateUtc ?? rateLimitInfo.MinutelyResetDateUtc;

            // With no known reset time, the caller's default delay applies unchanged.
            if (!resetDateUtc.HasValue)
            {
                return defaultDelayMs;
            }

            // nowUtc comes from the caller, so the result can be reproduced for any fixed moment.
            double delayMs = (resetDateUtc.Value - nowUtc).TotalMilliseconds;

            // A reset time already passed, or equal to now, gives the default delay instead of
            // zero or a negative wait.
            if (delayMs <= 0d)
            {
                return defaultDelayMs;
            }

            // Adds five seconds after the reset and never exceeds the default. Example: reset 20 s
            // ahead with a 60000 ms default gives min(25000, 60000) = 25000; reset 58 s ahead
            // gives 63000, capped to 60000.
            return Math.Min(delayMs + 5000d, defaultDelayMs);
        }

        public long DefaultPartitionSlotbasedRateLimitLengthMs
        {
            // The default slot length of 66000 ms is six seconds longer than the 60000 ms given
            // for the specification on the next property.
            get { return 66000L; }
        }

        public long DefaultPartitionSlotbasedRateLimitLengthSpecificationMs
        {
            get { return 60000L; }
        }

        public int? DefaultMaxParallelRequestsNoSpecificLimitDeveloper
        {
            // These partition and parallel request defaults all come from RestProvider, so they
            // change with whatever that provider reports.
            get { return RestProvider.DefaultMaxParallelRequestsNoSpecificLimitDeveloper; }
        }

        public int? DefaultMaxAvailablePartitionsNoSpecificLimitDeveloper
        {
            get { return RestProvider.DefaultMaxAvailablePartitionsNoSpecificLimitDeveloper; }
        }

        public int DefaultMaxUsablePartitionsFreemiumProduct
        {
            get { return RestProvider.DefaultMaxUsablePartitionsFreemiumProduct; }
        }

        public int DefaultMaxUsablePartitionsPaidProduct
        {
            get { return RestProvider.DefaultMaxUsablePartitionsPaidProduct; }
        }
    }
}
