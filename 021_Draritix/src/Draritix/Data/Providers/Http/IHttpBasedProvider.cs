using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Http;

/// <summary>
/// Provider exchanging data over HTTP.
/// </summary>
public interface IHttpBasedProvider : IConnectionDataProvider, IDataProvider, DrabeDexProvider, IBasicProviderInfo, IDmlProvider
{
    /// <summary>
    /// Configuration of the HTTP worker.
    /// </summary>
    HttpWorkerConfig HttpWorkerConfig { get; }

    /// <summary>
    /// Semaphore limiting the number of parallel native calls.
    /// </summary>
    NativeCallSemaphore MaxParallelNativeCallSemaphore { get; }

    /// <summary>
    /// Statistics on HTTP fetches and cache use.
    /// </summary>
    HttpFetchAndCacheStatistics HttpFetchAndCacheStatistics { get; }

    /// <summary>
    /// Whether OAuth authentication is supported.
    /// </summary>
    bool SupportsOAuthAuthentication { get; }

    /// <summary>
    /// Whether to remove a file on a cryptographic exception.
    /// </summary>
    bool RemoveFileOnCryptographicException { get; set; }

    /// <summary>
    /// Get the HTTP client to use.
    /// </summary>
    HttpClient GetHttpClient(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// Add authentication to a request.
    /// </summary>
    void AddAuthenticationToRequest(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IDraritixHttpRequest request);

    /// <summary>
    /// Validate the URL of a response.
    /// </summary>
    void ValidateResponseUrl(GlobalState owner, ExecutionOptions executionOptions, string url, string returnUrl, string payload);

    /// <summary>
    /// Authenticate again.
    /// </summary>
    bool Reauthenticate(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep);

    /// <summary>
    /// Get the API base URL without trailing slash.
    /// </summary>
    string GetApiBaseUrlTrimSlash(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition);

    /// <summary>
    /// Delay before a request when required.
    /// </summary>
    double DelayBeforeRequestWhenRequired(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string url, string partitionCode, ObjectDefinition objectDefinition);

    /// <summary>
    /// Delay after a request when required.
    /// </summary>
    double DelayAfterRequestWhenRequired(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string url, string partitionCode, ObjectDefinition objectDefinition, ExecutionStatistics executionStatistics);

    /// <summary>
    /// Get the remote correlation identifiers from HTTP headers.
    /// </summary>
    string GetRemoteCorrelationIds(GlobalState owner, ExecutionOptions executionOptions, Dictionary<string, string> httpHeaders);

    /// <summary>
    /// Log a native call.
    /// </summary>
    void LogNativeCall(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Guid? nativeCallUid, string messageCode, CallDirection callDirection, string url, DateTime startUtc, DateTime? endUtc, string msg, string responseStatus, object responseBody, object requestBody, string requestHttpHeaders, string responseHttpHeaders, ObjectDefinition objectDefinition, string partitionCode, string callSafeNameOverrule, ParameterList parameters, string nativeRequestContents, string nativeResponseContents, string additionalContext, bool success, string remoteCorrelationIds, Exception ex);

    /// <summary>
    /// Get rate limit information from headers.
    /// </summary>
    RateLimitInfo GetRateLimitInfo(GlobalState owner, ExecutionOptions executionOptions, string partitionCode, Dictionary<string, string> headers, ObjectDefinition objectDefinition, string remoteCorrelationIds);

    /// <summary>
    /// Update the rate limit information of a partition.
    /// </summary>
    void UpdatePartitionRateLimitInfo(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string partitionCode, RateLimitInfo rateLimitInfoSoll, string url, ObjectDefinition objectDefinition, string remoteCorrelationIds);

    /// <summary>
    /// Raise when out of hard API use limits.
    /// </summary>
    void RaiseWhenOutOfHardApiUseLimits(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string partitionCode, RateLimitInfo rateLimitInfo, string payload, ObjectDefinition objectDefinition, Dictionary<string, string> headers);

    /// <summary>
    /// Get recovery information from an exception.
    /// </summary>
    (bool retryPossible, Exception exceptionToRecover) GetRecoveryInformationFromException(GlobalState owner, ExecutionOptions executionOptions, Exception ex, bool allowRetryOnConnectionLoss);

    /// <summary>
    /// Get the error from response content.
    /// </summary>
    ODataErrorProcessingInstructions GetErrorFromResponseContent(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string htmlText, ObjectDefinition objectDefinition, QueryObject queryObject, string partitionCode, HttpWebResponsePayload httpWebResponse, ParameterList parameters, string url, DateTime occurredUtc);

    /// <summary>
    /// Get the exception for an HTTP reason.
    /// </summary>
    Exception GetExceptionForHttpReason(GlobalState owner, ExecutionOptions executionOptions, HttpStatusCode? httpStatusCode, string reason, string anonymizedUrl, ObjectDefinition objectDefinition, QueryObject queryObject, string partitionCode, Exception ex);

    /// <summary>
    /// Create an authentication exception.
    /// </summary>
    Exception CreateAuthenticationException(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string messageCode, Exception ex, string errorMessage, string kindRequest, string url, ObjectDefinition objectDefinition, string partitionCode);

    /// <summary>
    /// Add partition properties to an exception.
    /// </summary>
    void AddPartitionPropertiesToException(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Exception ex, string partitionCode, ObjectDefinition objectDefinition, QueryObject queryObject, ParameterList parameters);

    /// <summary>
    /// Begins the registration of an I/O of the provider in the session.
    /// </summary>
    SessionIOScope BeginSessionIO(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string action, string url, string scopeResourceName = null, ObjectDefinition objectDefinition = null, string scopeOperationStatistics = null, ParameterList parameters = null, ExecutionStatistics executionStatistics = null, string scopeFilter = null);

    /// <summary>
    /// Whether an answer may be kept in the memory cache.
    /// </summary>
    bool CanStoreAnswerInHttpMemoryCache(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, object answer, ExecutionStatistics executionStatistics);

    /// <summary>
    /// Whether an answer may be kept in the disk cache.
    /// </summary>
    bool CanStoreAnswerInHttpDiskCache(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, object answer, ExecutionStatistics executionStatistics);

    /// <summary>
    /// Get the result cache identifier.
    /// </summary>
    string GetResultCacheId(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, CacheSettings cacheSettings, string absoluteUrl, ObjectDefinition objectDefinition, string partitionCode, string dataContainerId, string prefix, string postfix, string fullQualifiedNameOverrule, string originalAbsoluteUrl, bool eatIdenticalPrefixes);
}
