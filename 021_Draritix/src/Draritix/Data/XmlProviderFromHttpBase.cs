using System;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;
using Draritix.Data.Providers.Http;

namespace Draritix.Data;

/// <summary>
/// XML data provider for XML documents served over HTTP, the XML twin of the JSON provider from
/// HTTP: a derived provider builds the requests of an object (one a partition), reads the rows of
/// each answer and logs on; this base asks for the server-side filters, hands each request's rows
/// on as the rows of its partition, and logs on when a connection opens.
/// </summary>
#nullable disable
public abstract class XmlProviderFromHttpBase : XmlProviderBase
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
    protected virtual string PartitionCodePostfixDocumentXpath => null;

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
}
