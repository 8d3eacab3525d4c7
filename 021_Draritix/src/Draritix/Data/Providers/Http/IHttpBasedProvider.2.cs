using System;
using System.Collections.Generic;
using System.Net.Http;

using Draritix.Basics;
using Draritix.Data.Providers.OData;

#nullable enable

namespace Draritix.Data.Providers.Http;

public interface IHttpBasedProvider : IConnectionDataProvider
{
    /// <summary>
    /// Configuration primarily about throttling of HTTP request handling.
    /// </summary>
    HttpWorkerConfig HttpWorkerConfig
    {
        // Get-only through this interface; throttling settings are read here, not replaced.
        get;
    }

    /// <summary>
    /// Semaphore used for native API calls.
    /// </summary>
    NativeCallSemaphore MaxParallelNativeCallSemaphore
    {
        // Bounds how many native API calls run at once; every wait on it needs a matching release,
        // also when the call throws.
        get;
    }

    /// <summary>
    /// Shared HTTP cache.
    /// </summary>
    HttpFetchAndCacheStatistics HttpFetchAndCacheStatistics
    {
        // Shared, so its figures cover all requests going through this provider rather than a
        // single query.
        get;
    }

    /// <summary>
    /// Indicates whether OAuth re-authentication can and should be performed at <see cref="AddAuthenticationToRequest"/> under <see cref="RequestAuthenticationMode.Reauthenticate"/>.
    /// </summary>
    bool SupportsOAuthAuthentication
    {
        // Read-only; when false, AddAuthenticationToRequest under
        // RequestAuthenticationMode.Reauthenticate is not to attempt OAuth re-authentication.
        get;
    }

    /// <summary>
    /// Remove persisted OAuth authentication file on <see cref="System.Security.Cryptography.CryptographicException"/>.
    /// </summary>
    bool RemoveFileOnCryptographicException
    {
        // Settable, unlike the other properties; when true, a CryptographicException on the
        // persisted OAuth file removes that file, so the next use has to authenticate again.
        get;
        set;
    }

    /// <summary>
    /// Returns a HTTP client to use.
    /// </summary>
    /// <param name="owner">Owning object.</param>
    /// <param name="executionOptions">Provider with session information.</param>
    /// <returns>HTTP client instance to use.</returns>
    HttpClient GetHttpClient(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// Adds authentication to a HTTP request.
    /// </summary>
    /// <param name="owner">Owning object.</param>
    /// <param name="executionOptions">Provider with session information.</param>
    /// <param name="sqlExecutionStep">Current execution step containing session, url loading mode and rate limiting information.</param>
    /// <param name="request">Request to add the authentication to.</param>
    void AddAuthenticationToRequest(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IDraritixHttpRequest request);

    /// <summary>
    /// Router URL verification.
    /// </summary>
    /// <param name="owner">Owning object.</param>
    /// <param name="executionOptions">Provider with session information.</param>
    /// <param name="url">URL to verify.</param>
    /// <param name="returnUrl">URL in HTTP response preventing forwarding.</param>
    /// <param name="payload">HTTP response payload.</param>
    void ValidateResponseUrl(GlobalState owner, ExecutionOptions executionOptions, string url, string? returnUrl, string? payload);

    /// <summary>
    /// Handles a HTTP (401 Status) response which might be caused by authentication issues by reauthentication or refreshing memory (re-reading rate limits).
    /// </summary>
    /// <param name="owner">Owning object.</param>
    /// <param name="executionOptions">Provider with session information.</param>
    /// <param name="sqlExecutionStep">Current execution step containing session, url loading mode and rate limiting information.</param>
    /// <returns>Flag indicating whether the request could be immediately retried (on expired access token).</returns>
    bool Reauthenticate(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep);

    /// <summary>
    /// Gets the base url for the provider's API (native requests will have at least <see cref="GetApiBaseUrlTrimSlash"/> as prefix).
    /// </summary>
    /// <param name="owner">Owning object.</param>
    /// <param name="executionOptions">Provider with session information.</param>
    /// <param name="objectDefinition">Object being queried.</param>
    /// <returns>Base url for the provider's API without a trailing forward slash.</returns>
    string? GetApiBaseUrlTrimSlash(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition? objectDefinition);

    /// <summary>
    /// Delays before request when required by HTTP status codes.
    /// </summary>
    /// <param name="owner">Owning object.</param>
    /// <param name="executionOptions">Provider with session information.</param>
    /// <param name="sqlExecutionStep">Current execution step containing session, url loading mode and rate limiting information.</param>
    /// <param name="url">URL to execute the request.</param>
    /// <param name="partitionCode">Partition to execute the request within.</param>
    /// <param name="objectDefinition">Object to delay for.</param>
    /// <returns>Time in seconds waited before.</returns>
    double DelayBeforeRequestWhenRequired (
        GlobalState owner, 
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        string url,
        string partitionCode,
        ObjectDefinition objectDefinition);


    /// <summary>
    /// Should be called after every request.
    /// </summary>
    /// <param name="owner">Owning object.</param>
    /// <param name="executionOptions">Provider with session information.</param>
    /// <param name="sqlExecutionStep">Current execution step containing session, url loading mode and rate limiting information.</param>
    /// <param name="url">URL to execute the request.</param>
    /// <param name="partitionCode">Partition to execute the request within.</param>
    /// <param name="objectDefinition">Object to delay for.</param>
    /// <param name="executionStatistics">Timing statistics.</param>
    /// <returns>Time in seconds waited before.</returns>
    double DelayAfterRequestWhenRequired (
        GlobalState owner, 
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        string url,
        string partitionCode,
        ObjectDefinition objectDefinition,
        ExecutionStatistics executionStatistics);

    /// <summary>
    /// Returns any correlation IDs in the HTTP headers.
    /// </summary>
    /// <param name="owner">Owning object.</param>
    /// <param name="executionOptions">Provider with session information.</param>
    /// <param name="httpHeaders">HTTP headers to search.</param>
    /// <returns>Correlation IDs found, if any.</returns>
    string? GetRemoteCorrelationIds(
        GlobalState owner, 
        ExecutionOptions executionOptions,
        Dictionary<string, string> httpHeaders);

    /// <summary>
    /// Logs a native API call.
    /// </summary>
    /// <param name="owner">Owning object.</param>
    /// <param name="executionOptions">Provider with session information.</param>
    /// <param name="sqlExecutionStep">Current execution step containing session, url loading mode and rate limiting information.</param>
    /// <param name="nativeCallUid">UID of this native call for cross-referencing.</param>
    /// <param name="messageCode">Error code as reported by the REST-service.</param>
    /// <param name="callDirection">Direction of the message.</param>
    /// <param name="url">URL of the service operation that was called or executed.</param>
    /// <param name="startUtc">Time the message was sent.</param>
    /// <param name="endUtc">Time the response was received.</param>
    /// <param name="msg">Error or reply message of the service operation</param>
    /// <param name="responseStatus">Status code of the provider's response.</param>
    /// <param name="responseBody">Primary response payload based on the used provider.</param>
    /// <param name="requestBody">Primary request payload based on the used provider.</param>
    /// <param name="requestHttpHeaders">HTTP headers of the request.</param>
    /// <param name="responseHttpHeaders">HTTP headers of the response.</param>
    /// <param name="objectDefinition">Object in the SQL query (Draritix SQL and/or provider's meta model).</param>
    /// <param name="partitionCode">Partition being handled.</param>
    /// <param name="callSafeNameOverrule">Outgoing invocation name passed to PostgreSQL to prevent name length issues.</param>
    /// <param name="parameters">Parameters passed.</param>
    /// <param name="nativeRequestContents">The native request contents.</param>
    /// <param name="nativeResponseContents">The native response contents.</param>
    /// <param name="success">Flag indicating whether the call was successful or not.</param>
    /// <param name="additionalContext">Additional description context of this entry.</param>
    /// <param name="remoteCorrelationIds">Correlation IDs on the remote side.</param>
    /// <param name="ex">When available, the exception occurred.</param>
    void LogNativeCall (
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        Guid? nativeCallUid,
        string messageCode,
        CallDirection callDirection,
        string? url,
        DateTime startUtc,
        DateTime? endUtc,
        string msg,
        string? responseStatus,
        object? responseBody,
        object? requestBody,
        string? requestHttpHeaders,
        string? responseHttpHeaders,
        ObjectDefinition? objectDefinition,
        string partitionCode,
        string? callSafeNameOverrule,
        ParameterList parameters,
        string? nativeRequestContents,
        string? nativeResponseContents,
        string additionalContext,
        bool success,
        string? remoteCorrelationIds,
        Exception? ex);

    /// <summary>
    /// Gets the limit information from <paramref name="headers"/>.
    /// </summary>
    /// <param name="owner">Owning object.</param>
    /// <param name="executionOptions">Provider with session information.</param>
    /// <param name="partitionCode">Partition to be used.</param>
    /// <param name="headers">HTTP headers to extract the information from.</param>
    /// <param name="objectDefinition">Object being queried.</param>
    /// <param name="remoteCorrelationIds">Correlation IDs on the remote side.</param>
    /// <returns>Updated <see cref="RateLimitInfo"/>.</returns>
    RateLimitInfo GetRateLimitInfo(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string partitionCode,
        Dictionary<string, string> headers,
        ObjectDefinition objectDefinition,
        string? remoteCorrelationIds);

    /// <summary>
    /// Updates the partition with information from response headers.
    /// </summary>
    /// <param name="owner">Owning object.</param>
    /// <param name="executionOptions">Provider with session information.</param>
    /// <param name="sqlExecutionStep">Current execution step containing session, url loading mode and rate limiting information.</param>
    /// <param name="partitionCode">The partition to update.</param>
    /// <param name="rateLimitInfoSoll">Values to set.</param>
    /// <param name="url">URL being processed.</param>
    /// <param name="objectDefinition">Object being queried.</param>
    /// <param name="remoteCorrelationIds">Correlation IDs on the remote side.</param>
    void UpdatePartitionRateLimitInfo(
        GlobalState owner, 
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        string  partitionCode, 
        RateLimitInfo rateLimitInfoSoll, 
        string  url, 
        ObjectDefinition objectDefinition,
        string? remoteCorrelationIds);

    /// <summary>
    /// Raises an exception when the hard API usage limits are exceeded.
    /// </summary>
    /// <param name="owner">Owning object.</param>
    /// <param name="executionOptions">Provider with session information.</param>
    /// <param name="sqlExecutionStep">Current execution step containing session, url loading mode and rate limiting information.</param>
    /// <param name="partitionCode">Partition to be used.</param>
    /// <param name="rateLimitInfo">Current value.</param>
    /// <param name="payload">Response from the server.</param>
    /// <param name="objectDefinition">Object being queried.</param>
    /// <param name="headers">Response headers from the server.</param>
    void  RaiseWhenOutOfHardApiUseLimits (
        GlobalState owner, 
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        string partitionCode, 
        RateLimitInfo rateLimitInfo, 
        string payload,
        ObjectDefinition objectDefinition,
        Dictionary<string, string> headers);

    /// <summary>
    /// Determines of resending the request is feasible and possibly overrules the exception.
    /// </summary>
    /// <param name="owner">Owning object.</param>
    /// <param name="executionOptions">Provider with session information.</param>
    /// <param name="ex">Exception that has occurred.</param>
    /// <param name="allowRetryOnConnectionLoss">Flag indicating whether to allow re-issuing the request after connection loss.</param>
    /// <returns>Flag indicating whether retrying would be fine.</returns>
    (bool retryPossible, Exception exceptionOverrule) GetRecoveryInformationFromException(
        GlobalState owner, 
        ExecutionOptions executionOptions,
        Exception ex, 
        bool allowRetryOnConnectionLoss);

    /// <summary>
    /// Gets a processing instructions structure for the provided response.
    /// </summary>
    /// <param name="owner">Owning object.</param>
    /// <param name="executionOptions">Provider with session information.</param>
    /// <param name="sqlExecutionStep">Current execution step containing session, url loading mode and rate limiting information.</param>
    /// <param name="htmlText">Response text in HTML format for technical situations.</param>
    /// <param name="objectDefinition">Meta model.</param>
    /// <param name="queryObject">Current query in Draritix SQL and/or provider's meta model.</param>
    /// <param name="partitionCode">Partition used.</param>
    /// <param name="httpWebResponse">Response from the provider.</param>
    /// <param name="parameters">Parameters in the query.</param>
    /// <param name="url">URL causing the error.</param>
    /// <param name="occurredUtc">Time the request was sent.</param>
    /// <returns>Structure containing instructions (retry, raise exception, etc.) for HTTP request processing.</returns>
    ODataErrorProcessingInstructions GetErrorFromResponseContent(
        GlobalState owner, 
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        string htmlText, 
        ObjectDefinition? objectDefinition, 
        QueryObject? queryObject, 
        string? partitionCode, 
        HttpWebResponsePayload httpWebResponse, 
        ParameterList? parameters, 
        string url, 
        DateTime occurredUtc);

    /// <summary>
    /// Returns the full qualified .NET exception type which might be translated to an alternative depending on the provider.
    /// </summary>
    /// <param name="owner">Owning object.</param>
    /// <param name="executionOptions">Provider with session information.</param>
    /// <param name="httpStatusCode">Status code of the response. Use <code>null</code> when not reaching the remote party.</param>
    /// <param name="reason">Provider's message regarding the status code, if available.</param>
    /// <param name="anonymizedUrl">URL that could not be invoked.</param>
    /// <param name="objectDefinition">Object being queried.</param>
    /// <param name="queryObject">Current query.</param>
    /// <param name="partitionCode">Partition causing the exception.</param>
    /// <param name="ex">Inner exception.</param>
    /// <returns>Exception with the proper database exception type.</returns>
    Exception GetExceptionForHttpReason(
        GlobalState owner, 
        ExecutionOptions executionOptions,
        System.Net.HttpStatusCode? httpStatusCode, 
        string? reason, 
        string anonymizedUrl, 
        ObjectDefinition? objectDefinition, 
        QueryObject? queryObject, 
        string? partitionCode, 
        Exception ex);

    /// <summary>
    /// Returns the provider's exception to use when authentication is impossible.
    /// </summary>
    /// <param name="owner">Owning object.</param>
    /// <param name="executionOptions">Provider with session information.</param>
    /// <param name="sqlExecutionStep">Current execution step containing session, url loading mode and rate limiting information.</param>
    /// <param name="messageCode">Provider specific message code to report.</param>
    /// <param name="ex">Underlying cause exception.</param>
    /// <param name="errorMessage">Reported error message from the remote party.</param>
    /// <param name="kindRequest">Which kind of a request was being processed.</param>
    /// <param name="url">URL under processing.</param>
    /// <param name="objectDefinition">Object being queried or otherwise processed.</param>
    /// <param name="partitionCode">Partition causing the exception.</param>
    /// <returns>Exception containing the Draritix SQL and provider specific messages with underlying causes.</returns>
    Exception CreateAuthenticationException(
        GlobalState owner, 
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        string messageCode,
        Exception ex, 
        string? errorMessage, 
        string? kindRequest, 
        string url, 
        ObjectDefinition? objectDefinition, 
        string? partitionCode);

    /// <summary>
    /// Adds additional information regarding exception processing.
    /// </summary>
    /// <param name="owner">Owning object.</param>
    /// <param name="executionOptions">Provider with session information.</param>
    /// <param name="sqlExecutionStep">Current execution step containing session, url loading mode and rate limiting information.</param>
    /// <param name="ex">Exception that occurred.</param>
    /// <param name="partitionCode">Partition used during processing.</param>
    /// <param name="objectDefinition">Object under processing.</param>
    /// <param name="queryObject">Path of the query.</param>
    /// <param name="parameters">Parameters used.</param>
    void AddPartitionPropertiesToException(
        GlobalState owner, 
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        Exception ex, 
        string? partitionCode, 
        ObjectDefinition? objectDefinition,  
        QueryObject? queryObject, 
        ParameterList parameters);

    /// <summary>
    /// Gets the identifier to be used for a HTTP request.
    /// </summary>
    /// <param name="owner">Owning object.</param>
    /// <param name="executionOptions">Provider with session information.</param>
    /// <param name="sqlExecutionStep">Current execution step containing session, url loading mode and rate limiting information.</param>
    /// <param name="cacheSettings">Settings to use when <see cref="CacheMode.Yes"/>.</param>
    /// <param name="absoluteUrl">URL (relative or absolute) to GET.</param>
    /// <param name="objectDefinition">Object used when processing HTTP response.</param>
    /// <param name="partitionCode">Partition code used when processing HTTP response.</param>
    /// <param name="dataContainerId">Grouping identifier of the result cache.</param>
    /// <param name="prefix">Prefix before URL if any.</param>
    /// <param name="postfix">Postfix after URL if any.</param>
    /// <param name="fullQualifiedNameOverrule">Optional overruling name for semantic caching.</param>
    /// <param name="originalAbsoluteUrl">Optional original URL extra processing.</param>        
    /// <param name="eatIdenticalPrefixes">Whether or not to eat common prefixes to allow for caching balanced data  in parts.</param>        
    /// <returns>Identifier of the result cache entry.</returns>
    string GetResultCacheId (
        GlobalState owner, 
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        CacheSettings? cacheSettings,
        string absoluteUrl, 
        ObjectDefinition? objectDefinition, 
        string? partitionCode, 
        string? dataContainerId, 
        string? prefix, 
        string? postfix, 
        string? fullQualifiedNameOverrule,
        string? originalAbsoluteUrl,
        bool eatIdenticalPrefixes);
}
