using Draritix.Data.Providers.ExactOnline;
using Draritix.Data.Providers.SqlServer;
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
using System.Net.Http;
using Draritix.Basics;
using System.Threading;
using System.Data;
using Draritix.Sql;
using System.ComponentModel.Design;
using Microsoft.Extensions.ObjectPool;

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
    /// Retrieves Exact Online accountancy subscription.
    /// </summary>
    public bool GetIsExactOnlineAccountancySubscription(GlobalState owner, ExecutionOptions executionOptions)
    {
        return supportsInserts;
    }

    /// <summary>
    /// Retrieves Exact Online premium subscription.
    /// </summary>
    public bool GetIsExactOnlinePremiumSubscription(GlobalState owner, ExecutionOptions executionOptions)
    {
        return supportsDeletes;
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
        return RestProvider.GetCurrentMaximumNumberOfParallelNativeCallRequests(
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
                return RestProvider.HttpFetchAndCacheStatistics.HttpMemoryResponseCache;
            }
            else if (XmlProvider != null)
            {
                return XmlProvider.HttpFetchAndCacheStatistics.HttpMemoryResponseCache;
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

    public long BulkInsertDurationTotalMs
    {
        get
        {
            return ((RestProvider == null) ? 0L : RestProvider.BulkInsertDurationTotalMs)
            + ((XmlProvider == null) ? 0L : XmlProvider.BulkInsertDurationTotalMs);
        }
    }

    public long BulkInsertDurationMaxMs
    {
        get
        {
            // The maximum is taken, not the sum, because this is the longest single duration. For
            // example, REST at 120 ms and XML at 80 ms gives 120 ms.
            return Math.Max(
                (RestProvider == null) ? 0L : RestProvider.BulkInsertDurationMaxMs,
                (XmlProvider == null) ? 0L : XmlProvider.BulkInsertDurationMaxMs);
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
}
