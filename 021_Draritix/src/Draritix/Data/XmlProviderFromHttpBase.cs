using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;

using Draritix.Basics;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData;

namespace Draritix.Data;

/// <summary>
/// XML data provider for XML documents served over HTTP, the XML twin of the JSON provider from
/// HTTP: a derived provider builds the requests of an object (one a partition), reads the rows of
/// each answer and logs on; this base asks for the server-side filters, hands each request's rows
/// on as the rows of its partition, and logs on when a connection opens. It is what the HTTP worker asks of a
/// provider (<see cref="IHttpBasedProvider"/>), with the behaviour of <see cref="HttpBasedProvider"/> for a provider that has no rules of its own.
/// </summary>
#nullable disable
public abstract class XmlProviderFromHttpBase : XmlProviderBase, IHttpBasedProvider
{
    /// <summary>
    /// New XML provider over HTTP.
    /// </summary>
    protected XmlProviderFromHttpBase(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        : base(owner, executionOptions, sqlExecutionStep)
    {
    }

    /// <summary>
    /// The address the URLs of the requests start with.
    /// </summary>
    public string ApiBaseUrl { get; protected set; }

    /// <summary>
    /// The address the URLs of the requests start with, without a closing slash.
    /// </summary>
    public virtual string GetApiBaseUrlTrimSlash(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition) =>
        string.IsNullOrEmpty(ApiBaseUrl) ? ApiBaseUrl : ApiBaseUrl.TrimEnd('/');

    /// <summary>
    /// Retry, timeout, cache and simulation settings of the requests, as its JSON twin's HTTP worker reads them.
    /// </summary>
    protected virtual HttpWorkerConfig HttpWorkerConfig { get; } = new HttpWorkerConfig();

    /// <summary>
    /// Varies the waits before retries, so parallel requests do not retry in step.
    /// </summary>
    protected readonly Random rndTimeVariationsOnException = new Random();

    /// <summary>
    /// Whether the service is reached with an OAuth token.
    /// </summary>
    public virtual bool SupportsOAuthAuthentication => false;

    /// <summary>
    /// Time-out of a GET request in milliseconds.
    /// </summary>
    protected virtual long DefaultHttpGetTimeoutMs => 60 * 1000;

    /// <summary>
    /// Maximum number of requests the platform accepts at the same time; null for no limit.
    /// </summary>
    public virtual int? MaxParallelRequestsPlatform => null;

    /// <summary>
    /// Slots a session may take on a partition within the period of the slot-based rate limit; null for none.
    /// </summary>
    public virtual long? DefaultPartitionSlotbasedRateLimitSlots => null;

    /// <summary>
    /// Slots of the partition's slot-based rate limit as the service specifies it; null for none.
    /// </summary>
    public virtual long? DefaultPartitionSlotbasedRateLimitSlotsSpecification => null;

    /// <summary>
    /// Period of the slot-based rate limit of a partition in milliseconds.
    /// </summary>
    public virtual long DefaultPartitionSlotbasedRateLimitLengthMs => 60 * 1000;

    /// <summary>
    /// Period of the slot-based rate limit of a partition in milliseconds as the service specifies it.
    /// </summary>
    public virtual long DefaultPartitionSlotbasedRateLimitLengthSpecificationMs => 60 * 1000;

    /// <summary>
    /// Path in an answer of the element holding its partition code; null when the request names it.
    /// </summary>
    protected virtual string PartitionCodeDocumentXpath => null;

    /// <summary>
    /// Text added to the partition code found in an answer; null for none.
    /// </summary>
    protected virtual string PartitionCodePostfixDocumentXpath { get; set; }

    /// <summary>
    /// Whether a derived provider reads its tables in the second form of its table list; nothing in the base reads it.
    /// </summary>
    protected virtual bool UseTablesV2 => false;

    /// <summary>
    /// Log on using the credentials; true when the provider may be used.
    /// </summary>
    protected virtual bool Login(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Credentials credentials) => true;

    /// <summary>
    /// Log on again after the authentication expired; true when it succeeded.
    /// </summary>
    protected virtual bool Reauthenticate(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) => false;

    /// <summary>
    /// Add authentication to the current request.
    /// </summary>
    protected virtual void AddAuthenticationToRequest(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IDraritixHttpRequest request)
    {
    }

    /// <summary>
    /// Adds statistics of a partition to it; the base has none.
    /// </summary>
    public virtual void LoadPartitionStatistics(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Partition partition, string dataContainerId, string providerShortName, IProviderManager manager)
    {
    }

    /// <summary>
    /// The filters of the query that the service applies, as text for the URL (null for none),
    /// and as the server-side filters of the requests; the base applies none on the server.
    /// </summary>
    protected virtual string GetServerSideFilters(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string topic, string requestedTable, XmlObjectDefinition xmlObjectDefinition, QueryObject queryObject, XmlDatabaseColumnDefinitionCollection fields, out ServerSideFilters serverSideFilters)
    {
        serverSideFilters = null;

        return null;
    }

    /// <summary>
    /// The requests that retrieve the rows of an object, each for one partition.
    /// </summary>
    protected abstract IEnumerable<ServiceRequest> ConstructServiceRequests(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string dataTopic, string requestedTable, XmlObjectDefinition xmlObjectDefinition, QueryObject queryObject, XmlDatabaseColumnDefinitionCollection fields, string urlFilter, ParameterList parameters, ServerSideFilters serverSideFilters);

    /// <summary>
    /// The rows that the service answers to one request.
    /// </summary>
    protected abstract IAsyncEnumerable<ISparseArray> GetRowsDataFromWebService(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, ServiceRequest serviceRequest, string topic, XmlObjectDefinition objectDefinition, XmlDatabaseColumnDefinitionCollection allFields, QueryObject queryObject, ParameterList parameters, SharedResultSetObjects sharedObjects);

    /// <summary>
    /// Logs on when the connection opens; a refused log-on is reported as an incorrect user or password.
    /// </summary>
    public override void OnOpen(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SerializableDatabase database, DataContainer dataContainer, Credentials credentials)
    {
        base.OnOpen(owner, executionOptions, sqlExecutionStep, database, dataContainer, credentials);

        if (!Login(owner, executionOptions, sqlExecutionStep, credentials))
        {
            throw new ValidationException(owner, executionOptions, "itgenxmh001", Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_odata_incorrect_user_pwd"));
        }
    }

    /// <summary>
    /// Reads the rows of the object: the rows of each request are those of its partition.
    /// </summary>
    protected override PartitionData[] FetchData(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, string topic, string requestedFullyQualifiedName, XmlObjectDefinition xmlObjectDefinition, QueryObject queryObject, XmlDatabaseColumnDefinitionCollection allAvailableFields, ParameterList parameters)
    {
        string urlFilter = GetServerSideFilters(owner, executionOptions, sqlExecutionStep, topic, requestedFullyQualifiedName, xmlObjectDefinition, queryObject, allAvailableFields, out ServerSideFilters serverSideFilters);

        var sharedObjects = new SharedResultSetObjects(owner, executionOptions, $"{Name} {requestedFullyQualifiedName}", Manager.ShareStrings, Manager.ShareByteArrays, Manager.CompressSparseArrays);

        return ConstructServiceRequests(owner, executionOptions, sqlExecutionStep, topic, requestedFullyQualifiedName, xmlObjectDefinition, queryObject, allAvailableFields, urlFilter, parameters, serverSideFilters)
            .Select(serviceRequest => new PartitionData(owner, executionOptions, DataContainerId, Abbreviation, serviceRequest.PartitionCode, this,
                GetRowsDataFromWebService(owner, executionOptions, sqlExecutionStep, sparseArrayPool, serviceRequest, topic, xmlObjectDefinition, allAvailableFields, queryObject, parameters, sharedObjects)))
            .ToArray();
    }

    private readonly DraritixHttpClientHolder httpClientHolder = new DraritixHttpClientHolder(() => new DraritixHttpClientSettings());

    HttpWorkerConfig IHttpBasedProvider.HttpWorkerConfig => HttpWorkerConfig;

    HttpFetchAndCacheStatistics IHttpBasedProvider.HttpFetchAndCacheStatistics => (HttpFetchAndCacheStatistics)HttpFetchAndCacheStatistics;

    /// <summary>
    /// Bounds the calls running at the same time on the source; none unless the provider sets one.
    /// </summary>
    public Draritix.Data.Providers.NativeCallSemaphore MaxParallelNativeCallSemaphore { get; protected set; }

    /// <summary>
    /// Whether a disk cache file that cannot be decrypted is removed.
    /// </summary>
    public bool RemoveFileOnCryptographicException { get; set; }

    public virtual HttpClient GetHttpClient(GlobalState owner, ExecutionOptions executionOptions) => httpClientHolder.GetClient(owner, executionOptions);

    void IHttpBasedProvider.AddAuthenticationToRequest(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IDraritixHttpRequest request)
        => AddAuthenticationToRequest(owner, executionOptions, sqlExecutionStep, request);

    bool IHttpBasedProvider.Reauthenticate(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        => Reauthenticate(owner, executionOptions, sqlExecutionStep);

    RateLimitInfo IHttpBasedProvider.GetRateLimitInfo(GlobalState owner, ExecutionOptions executionOptions, string partitionCode, Dictionary<string, string> headers, ObjectDefinition objectDefinition, string remoteCorrelationIds)
        => GetRateLimitInfo(owner, executionOptions, partitionCode, headers, objectDefinition, remoteCorrelationIds);

    void IHttpBasedProvider.ValidateResponseUrl(GlobalState owner, ExecutionOptions executionOptions, string url, string returnUrl, string payload)
    {
    }

    double IHttpBasedProvider.DelayBeforeRequestWhenRequired(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string url, string partitionCode, ObjectDefinition objectDefinition)
        => DelayBeforeRequestWhenRequired(owner, executionOptions, sqlExecutionStep, url, partitionCode, objectDefinition);

    /// <summary>
    /// Milliseconds to wait before a request; none unless the provider spaces its requests.
    /// </summary>
    protected virtual double DelayBeforeRequestWhenRequired(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string url, string partitionCode, ObjectDefinition objectDefinition) => 0;

    double IHttpBasedProvider.DelayAfterRequestWhenRequired(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string url, string partitionCode, ObjectDefinition objectDefinition, ExecutionStatistics executionStatistics) => 0;

    void IHttpBasedProvider.UpdatePartitionRateLimitInfo(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string partitionCode, RateLimitInfo rateLimitInfoSoll, string url, ObjectDefinition objectDefinition, string remoteCorrelationIds)
    {
    }

    void IHttpBasedProvider.RaiseWhenOutOfHardApiUseLimits(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string partitionCode, RateLimitInfo rateLimitInfo, string payload, ObjectDefinition objectDefinition, Dictionary<string, string> headers)
    {
    }

    /// <summary>
    /// Whether a failure may be tried again: a transient or throttled one; a lost connection without an answer only
    /// when <paramref name="allowRetryOnConnectionLoss"/>. The exception to recover is null when no retry is possible.
    /// </summary>
    public virtual (bool retryPossible, Exception exceptionToRecover) GetRecoveryInformationFromException(GlobalState owner, ExecutionOptions executionOptions, Exception ex, bool allowRetryOnConnectionLoss)
        => HttpBasedProvider.GetDefaultRecoveryInformation(owner, executionOptions, ex, allowRetryOnConnectionLoss);

    /// <summary>
    /// The instructions for an error that the answer's content holds; null when the status code tells it all.
    /// </summary>
    public virtual ODataErrorProcessingInstructions GetErrorFromResponseContent(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string htmlText, ObjectDefinition objectDefinition, QueryObject queryObject, string partitionCode, HttpWebResponsePayload httpWebResponse, ParameterList parameters, string url, DateTime occurredUtc)
        => null;

    /// <summary>
    /// The exception for an unsuccessful answer of the source.
    /// </summary>
    public virtual Exception GetExceptionForHttpReason(GlobalState owner, ExecutionOptions executionOptions, HttpStatusCode? httpStatusCode, string reason, string anonymizedUrl, ObjectDefinition objectDefinition, QueryObject queryObject, string partitionCode, Exception ex)
        => new ValidationException(owner, executionOptions, "itgenhbr272", $"{Name} answered HTTP {(int?)httpStatusCode} {reason} on '{anonymizedUrl}'.", null, null, null, ex, partitionCode: partitionCode, tableName: objectDefinition?.GetFullQualifiedName(owner, executionOptions, null));

    /// <summary>
    /// The exception for a failed sign-on.
    /// </summary>
    public virtual Exception CreateAuthenticationException(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string messageCode, Exception ex, string errorMessage, string kindRequest, string url, ObjectDefinition objectDefinition, string partitionCode)
        => new ValidationException(owner, executionOptions, messageCode, errorMessage, kindRequest, null, null, ex, url: url, partitionCode: partitionCode, tableName: objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));

    /// <summary>
    /// Adds the partition, object, query and parameters of a call to its exception.
    /// </summary>
    public virtual void AddPartitionPropertiesToException(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Exception ex, string partitionCode, ObjectDefinition objectDefinition, QueryObject queryObject, ParameterList parameters)
        => HttpBasedProvider.AddDefaultPartitionProperties(owner, executionOptions, sqlExecutionStep, ex, partitionCode, objectDefinition, queryObject, parameters);

    /// <summary>
    /// The key of an answer in the caches: the provider, data container, partition, object and URL, hashed.
    /// </summary>
    string IHttpBasedProvider.GetResultCacheId(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, CacheSettings cacheSettings, string absoluteUrl, ObjectDefinition objectDefinition, string partitionCode, string dataContainerId, string prefix, string postfix, string fullQualifiedNameOverrule, string originalAbsoluteUrl, bool eatIdenticalPrefixes)
    {
        string objectName = fullQualifiedNameOverrule ?? objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);
        string key = string.Join("\n", Name, dataContainerId, partitionCode, objectName, absoluteUrl);

        return prefix + Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(key))).ToLowerInvariant() + postfix;
    }

    /// <summary>
    /// The base settings, followed by those of the HTTP worker.
    /// </summary>
    public override ProviderAttributes GetProviderAttributes(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
        ProviderAttributes result = base.GetProviderAttributes(owner, executionOptions, sqlExecutionStep);
        HttpWorker.RegisterProviderAttributes(owner, executionOptions, sqlExecutionStep, result, typeof(XmlProviderFromHttpBase), HttpWorkerConfig);
        return result;
    }
}
