using Draritix.Cryptography;
using Draritix.Data.Exceptions;
using Draritix.Data.Functions;
using Draritix.Sql.SqlNodes;
using Draritix.Sql.Statements;
using Draritix.Sql.TDML;
using Draritix.Rest;
using Draritix.Data.Partitions;
using Draritix.Data.Providers.ExactOnline;
using Draritix.Data.Providers.Generic;
using Draritix.Data.Draritix.Insights;
using Draritix.Data.Providers.MySQL;
using Draritix.Data.Providers.Xml;
using Draritix.Data.Providers.OData.v3;
using Draritix.Data.Providers.OData.v4;
using Draritix.Data.Providers.Oracle;
using Draritix.Data.Providers.PostgreSQL;
using Draritix.Data.Providers.CheckVAT;
using Draritix.Data.Providers.SqlServer;
using Draritix.Data.Functions;
using Draritix.Data.Parameters;
using Draritix.Data.Attributes;
using Draritix.Data.ObjectLoaders;
using Microsoft.OData.Edm;
using Microsoft.OData.Edm.Csdl;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net.Http.Json;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Transactions;
using System.Web;
using System.Xml;
using Draritix.Data.Documents;
using System.Net.Http;
using Draritix.Basics;
using System.Threading;
using Draritix.Sql.Queries;
using Draritix.Sql.DocumentProcessing;
using Draritix.Data.ActiveDirectory;
using Draritix.Data.Draritix.CardsGIS;
using System.Data;
using Draritix.Conversion;
using Draritix.Basics.OAuth;
using Draritix.Basics.Exceptions;
using Draritix.Collections;
using Draritix.Coordinates.Projections;
using Draritix.Coordinates.Datums;
using Draritix.Rest.Parts;
using Draritix.Security;
using Draritix.Sql.Parsing;
using Draritix.Basics.Exceptions.Settings;
using EdiFabric.Core.ModelValidation;
using DecimalEx;
using Draritix.Data.Draritix.RSSCloud;
using Draritix.Misc;
using Draritix.Data.Draritix.DocumentManagement;
using Draritix.Sql;
using Draritix.Reporting.VBA;
using Draritix.Data.Providers.Excel;
using Draritix.Data.Draritix.Base;
using Draritix.Collections.Files;
using System.ComponentModel.Design;
using Draritix.Application.DocumentAnalysis;
using Microsoft.Extensions.ObjectPool;
using Draritix.Data.Connection.Exceptions;
using Draritix.Server.Application;
using Draritix.Rest.Files;
using Draritix.Rest.Parms.Oauth20.Response;
using Draritix.Application;
using static Draritix.Data.ObjectLoaders.ObjectLoader;

namespace Draritix.Data.Providers.ExactOnline;

/// <summary>
/// Provides access to Exact Online.
/// 
/// The provider operates as a <para>single</para> provider, even though a
/// selection may involve multiple calls to either rest or XML.
/// </summary>
public partial class ExactOnlineProvider
:
    IConnectionDataProvider,
    IDataProvider,
    DrabeDexProvider,
    IBasicProviderInfo,
    IDmlProvider,
    ISupportsOAuth,
    IDocumentManagement,
    IPreemptiveLoadSource,
    IFileManagementProvider,
    IFileManagementWebAddressProvider
{
    DataContainerMetadata IDataProvider.GetDataContainerMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
        EnsureMetadataLoaded(owner, executionOptions, sqlExecutionStep);

        // Reached when EnsureMetadataLoaded ended without publishing a container.
        if (dataContainerMetadata == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgeneor765", "Could not retrieve generic metadata.");
        }

        return dataContainerMetadata;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [MemberNotNull("combinedDataContainerMetadata")]
    private void EnsureMetadataLoaded(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
        // One lock serialises the one-time build. Concurrent first callers wait here rather than
        // building twice.
        lock (metadataLock)
        {
            if (combinedMetadata == null)
            {
                if (lazyCombinedMetadata == null)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgeneor697", "Can't retrieve metadata.");
                }

                // Forces the lazy value inside the lock, so it is evaluated by at most one thread.
                combinedMetadata = lazyCombinedMetadata.Value;

                // Every combined definition is registered under its fully qualified name in a
                // container sized to the combined count.
                CombinedDataContainerMetadata metadata = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep);

                DataContainerMetadata containerMetadata = new DataContainerMetadata(
                    owner,
                    executionOptions,
                    this,
                    metadata.Count);

                foreach (CombinedObjectDefinition definition in metadata)
                {
                    containerMetadata.Add(
                        owner, executionOptions, sqlExecutionStep,
                        definition.ObjectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),
                        definition.ObjectDefinition);
                }

                // Published only after all definitions are added. Callers of
                // GetDataContainerMetadata therefore see a complete container or nothing.
                dataContainerMetadata = containerMetadata;
            }
        }
    }

    /// <summary>
    /// Indication for using REST.
    /// </summary>
    public bool UseRestProvider
    {
        get
        {
            // The value is held in supportsPaging. Any other code that reads or writes that field
            // sees or changes this property.
            return supportsPaging;
        }

        private set
        {
            supportsPaging = value;
        }
    }

    /// <summary>
    /// Indication for using XML.
    /// </summary>
    public bool UseXmlProvider
    {
        get
        {
            // The value is held in supportsFilters. Any other code that reads or writes that field
            // sees or changes this property.
            return supportsFilters;
        }

        private set
        {
            supportsFilters = value;
        }
    }

    /// <summary>
    /// Indication for using premium.
    /// </summary>
    public bool UsePremiumProvider
    {
        get
        {
            // The value is held in supportsUpdates. Any other code that reads or writes that field
            // sees or changes this property.
            return supportsUpdates;
        }

        private set
        {
            supportsUpdates = value;
        }
    }

    /// <summary>
    /// Code for logging on the service or daemon.
    /// </summary>
    public string GetUserLogOnCode(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Only the REST provider is asked. XML and premium settings are not consulted.
        return RestProvider.GetUserLogOnCode(
            owner,
            executionOptions);
    }

    /// <summary>
    /// User password for access.
    /// </summary>
    public string Password
    {
        get
        {
            return RestProvider.Password;
        }
    }

    /// <summary>
    /// Sets Exact Online accountancy subscription.
    /// </summary>
    public void SetIsExactOnlineAccountancySubscription(GlobalState owner, ExecutionOptions executionOptions, bool value)
    {
        // The trace is written only on an actual change. Repeating the same value is silent.
        if (value != supportsInserts)
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"Change Is Exact Online accountancy Subscription from {supportsInserts} to {value}.", "itgeneor539");

            supportsInserts = value;
        }
    }

    /// <summary>
    /// Retrieves Exact Online accountancy subscription.
    /// </summary>
    public bool GetIsExactOnlineAccountancySubscription(GlobalState owner, ExecutionOptions executionOptions)
    {
        return supportsInserts;
    }

    /// <summary>
    /// Sets Exact Online premium subscription.
    /// </summary>
    public void SetIsExactOnlinePremiumSubscription(GlobalState owner, ExecutionOptions executionOptions, bool value)
    {
        if (value != supportsDeletes)
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"Change is Exact Online Premium Subscription from {supportsDeletes} to {value}.", "itgeneor689");

            supportsDeletes = value;
        }
    }

    /// <summary>
    /// Retrieves Exact Online premium subscription.
    /// </summary>
    public bool GetIsExactOnlinePremiumSubscription(GlobalState owner, ExecutionOptions executionOptions)
    {
        return supportsDeletes;
    }

    /// <summary>
    /// Sets Exact Online App Developer subscription.
    /// </summary>
    public void SetIsExactOnlineAppDeveloperSubscription(GlobalState owner, ExecutionOptions executionOptions, bool value)
    {
        if (value != supportsBatching)
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"Change is Exact Online App Developer Subscription from {supportsBatching} to {value}.", "itgeneor701");

            supportsBatching = value;
        }
    }

    /// <summary>
    /// Retrieves Exact Online App Developer subscription.
    /// </summary>
    public bool GetIsExactOnlineAppDeveloperSubscription(GlobalState owner, ExecutionOptions executionOptions)
    {
        return supportsBatching;
    }

    /// <summary>
    /// Retrieves Exact Online Entrepreneur subscription.
    /// </summary>
    public bool GetIsExactOnlineEntrepreneurSubscription(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Derived rather than stored: any customer without the accountancy subscription counts as
        // Entrepreneur. Changing the accountancy flag flips this result.
        return !GetIsExactOnlineAccountancySubscription(owner, executionOptions);
    }

    /// <summary>
    /// Session storage: timestamp when connection was opened.
    /// </summary>
    public DateTime? ConnectionOpenedAtUtc
    {
        get
        {
            return RestProvider.ConnectionOpenedAtUtc;
        }
    }

    /// <summary>
    /// Partitions used in this session: billing id --> reference --> partition class name.
    /// 
    /// We query all underlying providers (XML, REST and premium), as these providers have their own partition
    /// management. This may results in <code>null</code> results.
    /// </summary>
    public ConcurrentDictionary<
    string,                        // Billing Id
    ConcurrentDictionary<
    string,                        // Reference, typically a document id, when underlying provider supports it.
    ConcurrentDictionary<
    string,                        // Attribute type, either AdministrationCode or PartitionUserLogOnCode
    string                         // Attribute value for statistics.
    >
    >
    > GetPartitionsUsedPerBillingIdAndReference(GlobalState owner, ExecutionOptions executionOptions)
    {
        ConcurrentDictionary<
        string,                        // Billing Id
        ConcurrentDictionary<
        string,                        // Reference, typically a document id, when underlying provider supports it.
        ConcurrentDictionary<
        string,                        // Attribute type, either AdministrationCode or PartitionUserLogOnCode
        string                         // Attribute value for statistics.
        >
        >
        > result = new ConcurrentDictionary<
        string,                        // Billing Id
        ConcurrentDictionary<
        string,                        // Reference, typically a document id, when underlying provider supports it.
        ConcurrentDictionary<
        string,                        // Attribute type, either AdministrationCode or PartitionUserLogOnCode
        string                         // Attribute value for statistics.
        >
        >
        >();

        // The top-level key is the billing id, then the reference, then the attribute type. Each
        // level is merged across sub providers.
        foreach (IConnectionDataProvider provider in EnumerateEnabledProviders(owner, executionOptions))
        {
            ConcurrentDictionary<
            string,
            ConcurrentDictionary<
            string,
            ConcurrentDictionary<
            string,
            string
            >
            >
            > partitionsPerBillingId = provider.GetPartitionsUsedPerBillingIdAndReference(
            owner, 
            executionOptions);

            foreach (KeyValuePair<
            string,
            ConcurrentDictionary<
            string,
            ConcurrentDictionary<
            string,
            string
            >
            >
            > partitionReference in partitionsPerBillingId)
            {
                string partitionReferenceKey = partitionReference.Key;

                ConcurrentDictionary<
                    string,
                    ConcurrentDictionary<
                    string,
                    string
                    >
                    > resultReference;

                if (!result.TryGetValue(partitionReferenceKey, out resultReference))
                {
                    resultReference = new ConcurrentDictionary<
                    string,
                    ConcurrentDictionary<
                    string,
                    string
                    >
                    >(
                    );

                    // result is local to this call and no other thread can reach it, so GetOrAdd
                    // always stores this very instance. That is why the returned value can be
                    // ignored.
                    result.GetOrAdd(partitionReferenceKey, resultReference);
                }

                foreach (KeyValuePair<
                    string,
                    ConcurrentDictionary<
                    string,
                    string
                    >
                    > partitionAttribute in partitionReference.Value)
                {
                    string partitionAttributeKey = partitionAttribute.Key;

                    ConcurrentDictionary<
                        string,
                        string> resultAttribute;

                    if (!resultReference.TryGetValue(partitionAttributeKey, out resultAttribute))
                    {
                        resultAttribute = new ConcurrentDictionary<
                        string,
                        string
                        >(
                        );

                        resultReference.GetOrAdd(partitionAttributeKey, resultAttribute);
                    }

                    foreach (KeyValuePair<string, string> partitionKeyValue in partitionAttribute.Value)
                    {
                        // GetOrAdd never overwrites. When several sub providers report the same
                        // attribute key, the value from the first enumerated provider is kept.
                        resultAttribute.GetOrAdd(
                            partitionKeyValue.Key,
                            partitionKeyValue.Value
                            );
                    }
                }
            }
        }

        // With no enabled providers, or none that report partitions, the result is an empty
        // dictionary rather than null.
        return result;
    }

    /// <summary>
    /// All partition codes selected for this connection.
    /// 
    /// Thread-safety is not required.
    /// </summary>
    protected string[] SelectedPartitionCodes
    {
        get
        {
            // The REST provider alone holds the selection. The setter also writes it there without
            // copying.
            string[] partitionCodes = RestProvider.SelectedPartitionCodes;

            // A copy is returned so callers cannot change the REST provider's array through this
            // property. Null is passed through unchanged.
            return partitionCodes == null
            ? null
            : partitionCodes.ToArray();
        }

        set
        {
            RestProvider.SelectedPartitionCodes = value;
        }
    }

    /// <summary>
    /// Changed rows during this session.
    /// 
    /// Thread-safety is not required.
    /// </summary>
    public List<SessionChangedRow> SessionChangedRows
    {
        get
        {
            // REST rows come first, followed by XML rows not already present. Duplicates are
            // judged by SessionChangedRow's default equality. The list is a new one on each call,
            // so changes to it do not reach either provider.
            return RestProvider.SessionChangedRows.Union(
                XmlProvider.SessionChangedRows).ToList();
        }
    }

    /// <summary>
    /// Get the maximum number of parallel native call requests.
    /// </summary>
    public decimal? GetNativeCallSemaphoreStatistics(GlobalState owner, ExecutionOptions executionOptions)
    {
        return RestProvider.GetNativeCallSemaphoreStatistics(
            owner,
            executionOptions);
    }

    /// <summary>
    /// Reset maximum time waited to capacity of getting in the native semaphore Criticial Section.
    /// </summary>
    public void ResetNativeCallSemaphoreStatistics(GlobalState owner, ExecutionOptions executionOptions)
    {
        RestProvider.ResetNativeCallSemaphoreStatistics(
            owner,
            executionOptions);
    }

    /// <summary>
    /// Get the maximum number of workers for local partitioned processing.
    /// </summary>
    public (int, int) GetMaximumNumberPartitionWorkers(GlobalState owner, ExecutionOptions executionOptions)
    {
        return RestProvider.GetMaximumNumberPartitionWorkers(
            owner,
            executionOptions);
    }

    /// <summary>
    /// Get the maximum number of parallel native call requests.
    /// </summary>
    public int? GetMaximumNumberOfParallelNativeCallRequests(GlobalState owner, ExecutionOptions executionOptions)
    {
        return RestProvider.GetMaximumNumberOfParallelNativeCallRequests(
            owner,
            executionOptions);
    }

    /// <summary>
    /// Get the current maximum number of parallel native call requests.
    /// </summary>
    public int GetCurrentMaximumNumberOfParallelNativeCallRequests(GlobalState owner, ExecutionOptions executionOptions)
    {
        return RestProvider.GetCurrentMaximumNumberOfParallelNativeCallRequests(
            owner,
            executionOptions);
    }

    /// <summary>
    /// Get the maximum number of usable partitions.
    /// </summary>
    public virtual int? GetMaximumNumberOfUsablePartitions(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        string partitionCode,
        string billingId,
        string dataContainerId,
        IProviderManager manager,
        ObjectDefinition objectDefinition,
        string clientId,
        string redirectUrl)
    {
        return RestProvider.GetMaximumNumberOfUsablePartitions(
            owner,
            executionOptions,
            sqlExecutionStep,
            partitionCode,
            billingId,
            dataContainerId,
            manager,
            objectDefinition,
            clientId,
            redirectUrl);
    }

    /// <summary>
    /// Get the reason this partition can not be used. Null implies usable.
    /// </summary>
    public virtual string ValidateNewPartitionUseForBillingId(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        Partition partition,
        string partitionCode,
        string billingId,
        string billingReference,
        string dataContainerId,
        string billingName,
        IProviderManager manager,
        ObjectDefinition objectDefinition,
        QueryObject queryObject,
        ParameterList parameters,
        string clientId,
        string redirectUri)
    {
        return RestProvider.ValidateNewPartitionUseForBillingId(
            owner,
            executionOptions,
            sqlExecutionStep,
            partition,
            partitionCode,
            billingId,
            billingReference,
            dataContainerId,
            billingName,
            manager,
            objectDefinition,
            queryObject,
            parameters,
            clientId,
            redirectUri);
    }

    /// <summary>
    /// Partition is used for the first time during a session.
    /// 
    /// Can be used to detect partition use during a session.
    /// </summary>
    public virtual void RegisterPartitionFirstUseInSession(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        Partition partition,
        string dataContainerId,
        string providerName,
        IProviderManager manager,
        ObjectDefinition objectDefinition,
        QueryObject queryObject,
        ParameterList parameters)
    {
        RestProvider.RegisterPartitionFirstUseInSession(
            owner,
            executionOptions,
            sqlExecutionStep,
            partition,
            dataContainerId,
            providerName,
            manager,
            objectDefinition,
            queryObject,
            parameters);
    }

    /// <summary>
    /// Case is significant when comparing values.
    /// </summary>
    public bool StringComparisonIsCaseSensitive
    {
        get
        {
            return RestProvider.StringComparisonIsCaseSensitive;
        }
    }

    /// <summary>
    /// Case is significant when comparing naming values.
    /// </summary>
    public bool IdentifierNameComparisonIsCaseSensitive
    {
        get
        {
            return RestProvider.IdentifierNameComparisonIsCaseSensitive;
        }
    }

    /// <summary>
    /// The database environment version, f.e. "Dynamics CRM 2013".
    /// </summary>
    public string GetDatabaseVersion(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        return RestProvider.GetDatabaseVersion(
            owner,
            executionOptions);
    }

    /// <summary>
    /// The database environment version, f.e. "Dynamics CRM 2013".
    /// </summary>
    public void SetDatabaseVersion(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string value
        )
    {
        RestProvider.SetDatabaseVersion(
            owner,
            executionOptions,
            value
            );
    }

    /// <summary>
    /// The hosting service tier or null if it can not be determined.
    /// </summary>
    public string DatabaseServiceTier
    {
        get
        {
            return RestProvider.DatabaseServiceTier;
        }
    }

    /// <summary>
    /// The hosting pricing tier or null if it can not be determined.
    /// </summary>
    public string DatabasePricingTier
    {
        get
        {
            return RestProvider.DatabasePricingTier;
        }
    }

    /// <summary>
    /// The database pool description or null if it can not be determined.
    /// </summary>
    public string DatabasePoolDescription
    {
        get
        {
            return RestProvider.DatabasePoolDescription;
        }
    }

    /// <summary>
    /// The database environment version number, f.e. "7.0" when the database version is "Dynamics CRM 2015".
    /// </summary>
    public string GetDatabaseVersionNumber(
        GlobalState owner,
        ExecutionOptions executionOptions
        )
    {
        return RestProvider.GetDatabaseVersionNumber(
            owner,
            executionOptions);
    }

    /// <summary>
    /// The database environment version number, f.e. "7.0" when the database version is "Dynamics CRM 2015".
    /// </summary>
    public void SetDatabaseVersionNumber(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string value
        )
    {
        RestProvider.SetDatabaseVersionNumber(
            owner,
            executionOptions,
            value
            );
    }

    /// <summary>
    /// Retrieves the current transaction id.
    /// </summary>
    public long TransactionId
    {
        get
        {
            // Always -1; the combined provider tracks no transaction id.
            return -1;
        }
    }

    /// <summary>
    /// Retrieves the current change id or now().
    /// </summary>
    public long RowChangeId
    {
        get
        {
            // Always -1, never the current time, despite the summary above.
            return -1;
        }
    }

    /// <summary>
    /// Retrieve information on the HTTP memory cache elements.
    /// </summary>
    public IEnumerable<KeyValuePair<string, HttpResponseCacheObject>> HttpMemoryCacheElements
    {
        get
        {
            // Only one cache is reported: the REST cache when a REST provider exists, and the XML
            // cache only when it does not. The two are never combined.
            if (RestProvider != null)
            {
                return RestProvider.HttpMemoryCacheElements;
            }
            else if (XmlProvider != null)
            {
                return XmlProvider.HttpMemoryCacheElements;
            }
            else
            {
                return Enumerable.Empty<KeyValuePair<string, HttpResponseCacheObject>>();
            }
        }
    }

    public int BulkInsertCount
    {
        get
        {
            return ((RestProvider == null) ? 0 : RestProvider.BulkInsertCount)
            + ((XmlProvider == null) ? 0 : XmlProvider.BulkInsertCount);
        }
    }

    public int BulkInsertPageCount
    {
        get
        {
            // Counts from both providers are added, with a missing provider counted as zero. For
            // example, REST with 3 pages and XML with 2 gives 5.
            return ((RestProvider == null) ? 0 : RestProvider.BulkInsertPageCount)
            + ((XmlProvider == null) ? 0 : XmlProvider.BulkInsertPageCount);
        }
    }

    public long BulkInsertRowCount
    {
        get
        {
            return ((RestProvider == null) ? 0L : RestProvider.BulkInsertRowCount)
            + ((XmlProvider == null) ? 0L : XmlProvider.BulkInsertRowCount);
        }
    }

    public double BulkInsertDurationTotalMs
    {
        get
        {
            return ((RestProvider == null) ? 0D : RestProvider.BulkInsertDurationTotalMs)
            + ((XmlProvider == null) ? 0D : XmlProvider.BulkInsertDurationTotalMs);
        }
    }

    public double BulkInsertDurationMaxMs
    {
        get
        {
            // The maximum is taken, not the sum, because this is the longest single duration. For
            // example, REST at 120 ms and XML at 80 ms gives 120 ms.
            return Math.Max(
                (RestProvider == null) ? 0D : RestProvider.BulkInsertDurationMaxMs,
                (XmlProvider == null) ? 0D : XmlProvider.BulkInsertDurationMaxMs);
        }
    }

    /// <summary>
    /// HTTP statistics on retrieval from either network or caches.
    /// </summary>
    public IHttpFetchAndCacheStatistics HttpFetchAndCacheStatistics
    {
        get
        {
            // The method itself is passed, not a list of providers taken now. A new statistics
            // object is created on every access.
            return new CombinedHttpFetchAndCacheStatistics(EnumerateEnabledProviders);
        }
    }

    /// <summary>
    /// Predefined code tables supported by this provider.
    /// </summary>
    public PredefinedDomains GetPredefinedCodeValueTables(
        GlobalState owner,
        ExecutionOptions executionOptions
        )
    {
        if (predefinedDomains == null)
        {
            lock (candidateLock)
            {
                if (predefinedDomains == null)
                {
                    // Results are built in a local and published only when complete, so a thread
                    // passing the unlocked null check never sees a half-filled set. The result is
                    // cached for the lifetime of this instance.
                    PredefinedDomains result = new PredefinedDomains();

                    // Gather the collated.

                    foreach (IConnectionDataProvider subProvider in EnumerateEnabledProviders(owner, executionOptions))
                    {
                        PredefinedDomains partial = subProvider.GetPredefinedCodeValueTables(
                            owner,
                            executionOptions);

                        if (partial != null)
                        {
                            result.AddRange(
                                owner,
                                executionOptions,
                                partial
                                );

                            // The first partial whose catalog name differs from the default sets
                            // the catalog name. Later partials cannot replace it, because the
                            // default check then fails. For example, partials named default, "A"
                            // and "B" give "A".
                            if (result.CatalogName == PredefinedDomains.DefaultCatalogName)
                            {
                                result.CatalogName = partial.CatalogName;
                            }
                        }
                    }

                    predefinedDomains = result;
                }
            }
        }

        return predefinedDomains;
    }

    /// <summary>
    /// Maps a SQL filter into a table function call.
    /// </summary>
    public virtual SimpleFilterToTableFunctionParameterMapping GetFilterToTableFunctionParameterMapping(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep)
    {
        // Double-checked so the lock is taken only until the first mapping exists. The mapping
        // starts empty.
        if (tableFunctionParameterMapping == null)
        {
            lock (documentLock)
            {
                if (tableFunctionParameterMapping == null)
                {
                    // Construct lazy.

                    tableFunctionParameterMapping = new SimpleFilterToTableFunctionParameterMapping();
                }
            }
        }

        return tableFunctionParameterMapping;
    }

    /// <summary>
    /// Predefined views supported by this connection specific to provider and specific of this data source.
    /// </summary>
    public PredefinedQueryDefinitions GetViews(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep
        )
    {
        if (predefinedQueryDefinitions == null)
        {
            lock (fileLock)
            {
                if (predefinedQueryDefinitions == null)
                {
                    // Only the REST and XML providers are consulted, in that order, and neither is
                    // checked for null here, unlike the bulk-insert counters. Both must be present
                    // when views are requested.
                    PredefinedQueryDefinitions result = new PredefinedQueryDefinitions();

                    // Gather the collated.

                    result.AddRange(
                        owner,
                        executionOptions,
                        RestProvider.GetViews(
                            owner,
                            executionOptions,
                            sqlExecutionStep));

                    result.AddRange(
                        owner,
                        executionOptions,
                        XmlProvider.GetViews(
                            owner,
                            executionOptions,
                            sqlExecutionStep));

                    predefinedQueryDefinitions = result;
                }
            }
        }

        return predefinedQueryDefinitions;
    }

    /// <summary>
    /// Predefined packages supported by this connection.
    /// </summary>
    public PredefinedPackages GetPsqlPackages(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep
        )
    {
        if (predefinedPackages == null)
        {
            lock (cacheLock)
            {
                if (predefinedPackages == null)
                {
                    // Construct lazy.
                    predefinedPackages = new PredefinedPackages();

                    // The generic packages must be added before excludedPackageNames is built;
                    // otherwise nothing would be excluded.
                    ProviderPSqlPackages.AddGenericProviderPackages(
                        owner,
                        executionOptions,
                        predefinedPackages);

                    // A snapshot of the generic package names taken before any sub provider is
                    // merged. A sub-provider package with one of these names is skipped entirely,
                    // so the generic packages are never altered by sub providers.
                    HashSet<string> excludedPackageNames = new HashSet<string>(predefinedPackages.Keys);

                    foreach (IConnectionDataProvider subProvider in EnumerateEnabledProviders(owner, executionOptions))
                    {
                        // Packages added by an earlier sub provider are not in the snapshot. When
                        // a later sub provider offers the same name, it reaches the merge branch
                        // below instead of being skipped.
                        foreach (PredefinedPackage subPackage
                        in subProvider.GetPsqlPackages(owner, executionOptions, sqlExecutionStep)
                            .Where(u => !excludedPackageNames.Contains(u.Key))
                            .Select(u => u.Value))
                        {
                            // The key is the package name. Same-named packages from different sub
                            // providers, such as XML and REST, end up as one package whose
                            // functions come from both.
                            if (predefinedPackages.TryGetValue(
                                subPackage.Name,
                                out PredefinedPackage mainPackage))
                            {
                                // When multiple provider packages are construct (f.e. XML and REST),
                                // than the function are added from both.

                                foreach (PredefinedPackageFunction function in subPackage.Functions.Values)
                                {
                                    mainPackage.Functions.AddSafe(
                                        owner,
                                        executionOptions,
                                        function.Name,
                                        function);
                                }
                            }
                            else
                            {
                                // Add package.

                                predefinedPackages.Add(
                                    owner,
                                    executionOptions,
                                    subPackage) ;
                            }
                        }
                    }
                }
            }
        }

        return predefinedPackages;
    }

    /// <summary>
    /// Predefined native library routines supported by this connection.
    /// </summary>
    public NativeRoutines GetNativeRoutines(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep
        )
    {
        // A new, empty collection on every call; this provider exposes no native routines.
        return new NativeRoutines();
    }

    /// <summary>
    /// Retrieve the parameters for a routine.
    /// </summary>
    public NativeRoutineParameters GetNativeRoutineParameters(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        NativeRoutine routine)
    {
        NativeRoutine routine2 = routine;

        // The first call attaches an empty parameter collection to the routine itself. Later calls
        // return that same instance.
        return routine2.Parameters != null
        ? routine2.Parameters
        : routine2.Parameters = new NativeRoutineParameters();
    }

    /// <summary>
    /// Retrieves the SQL statement for the sample of the routine.
    /// </summary>
    public string GetNativeRoutineSampleStatement(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        NativeRoutine routine)
    {
        // The sample statement is the routine's qualified name alone.
        return routine.QualifiedName;
    }

    /// <summary>
    /// Retrieves the source code for the sample of the routine.
    /// </summary>
    public (string sourceLanguageDescription, string source) GetNativeRoutineSource(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        NativeRoutine routine)
    {
        // No source is available, so both the description and the source are null.
        return (null, null);
    }

    /// <summary>
    /// Builds the merged catalogue by asking every enabled sub provider for its database metadata,
    /// in the order EnumerateEnabledProviders yields them. A sub provider that fails does not stop
    /// the others; its outcome is recorded and all outcomes are aggregated at the end.
    /// </summary>
    protected virtual CombinedDataContainerMetadata RegisterDataContainerMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
        CombinedDataContainerMetadata result = new CombinedDataContainerMetadata();

        List<SubProviderResult> attemptResults = new List<SubProviderResult>();

        // Important: the sequence determines the trail of metadata retrieval.

        foreach (IConnectionDataProvider subProvider
        in EnumerateEnabledProviders(owner, executionOptions))
        {
            Exception finalException = null;
            // Starts as Failed so that a sub provider whose GetDatabaseMetadata throws is recorded
            // as failed, not with a stale or default status.
            ActionResultStatus actionResultStatus = ActionResultStatus.Failed;

            try
            {
                (ActionResultStatus status, DatabaseMetadata databaseMetadata) = subProvider.GetDatabaseMetadata(
                    owner,
                    executionOptions,
                    sqlExecutionStep);

                actionResultStatus = status;

                if (databaseMetadata == null)
                {
                    // Null metadata with a non-success status is accepted quietly: no objects are
                    // added and no exception is recorded. Null together with a success status
                    // contradicts itself and is raised here. It is caught below and recorded with
                    // the status the provider returned.
                    if (actionResultStatus.IsSuccessState())
                    {
                        // Not null, but also null.

                        throw new DraritixSystemException(owner, executionOptions,
                            "itgeneor365",
                            $"Database metadata could not be determined for sub provider '{subProvider.Name}'.");
                    }
                }
                else
                {
                    CombinedObjectDefinitionSource origin;

                    // The origin is chosen by reference equality with the two known sub providers.
                    // Any other enabled provider, including one that is neither of these two, is
                    // tagged Premium.
                    if (subProvider == XmlProvider)
                    {
                        origin = CombinedObjectDefinitionSource.Xml;
                    }
                    else if (subProvider == RestProvider)
                    {
                        origin = CombinedObjectDefinitionSource.Rest;
                    }
                    else
                    {
                        origin = CombinedObjectDefinitionSource.Premium;
                    }

                    result
                        .AddRange(
                            databaseMetadata
                            .Values
                            .SelectMany(u => u)
                            .Select(
                                u =>
                                {
                                    ObjectDefinition value = u.Value;

                                    // This writes into the sub provider's own ObjectDefinition
                                    // instance, so its CallSafeName is changed for that provider
                                    // too, not only for the combined view.
                                    value.CallSafeName = value.GetFullQualifiedName(
                                        owner,
                                        executionOptions,
                                        sqlExecutionStep);

                                    return new CombinedObjectDefinition(origin, value);
                                }));
                }
            }
            catch (Exception ee)
            {
                // The exception is swallowed here so the loop continues with the next sub
                // provider. It only surfaces through the aggregated status below.
                finalException = ErrorConstants.SimplifyException(owner, executionOptions, ee);
            }
            finally
            {
                // Runs on success, on failure and on the null-metadata path alike, so
                // attemptResults always holds exactly one entry per enabled sub provider.
                attemptResults.Add(
                    new(subProvider.Name, actionResultStatus, null, finalException));
            }
        }

        // Runs only after every sub provider has been tried, so partial results from the providers
        // that succeeded are already in result.
        AggregateSubProviderStatus(owner, executionOptions, attemptResults);

        return result;
    }

    /// <summary>
    /// Throws an error for an unknown table.
    /// </summary>
    [DoesNotReturn]
    public void ThrowErrorForUnknownTable(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        string fullyQualifiedName)
    {
        // The DoesNotReturn contract relies on the REST provider throwing here.
        RestProvider.ThrowErrorForUnknownTable(
            owner,
            executionOptions, sqlExecutionStep,
            fullyQualifiedName);
    }

    /// <summary>
    /// Retrieves a nice exception for an unknown table.
    /// </summary>
    public (string messageId, string message, string hint) GetErrorForUnknownTable(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        string fullyQualifiedName)
    {
        return RestProvider.GetErrorForUnknownTable(
            owner,
            executionOptions, sqlExecutionStep,
            fullyQualifiedName,
            true);
    }
}
