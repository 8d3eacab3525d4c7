/*
 * Synchronous entry points of the HTTP worker, each wrapping an asynchronous request routine.
 * Every public request method hands a lambda to ExecuteWithDebugRecording, together with the
 * method name, URL, body and naming details it needs for recording. The lambda blocks on the async
 * routine with GetAwaiter().GetResult(). The caller then unpacks the returned HttpWorkerResult
 * into the payload, the execution statistics and, where offered, the OData error processing
 * instructions. The private helpers shorten URLs to their path, pick a usable data container id,
 * tell WRITE apart from other methods, and classify transport failures as transient.
 */
using System.Diagnostics.CodeAnalysis;
using System.Net;
using System.Text;

using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Http;

/// <summary>
/// Worker for the HTTP wrapper to generalize request/response steps.
/// </summary>
public static partial class HttpWorker
{
    /// <summary>
    /// Gets the call safe name for the URL with a question mark present.
    /// </summary>
    private static string StripQueryString(string url)
    {
        // Only the first '?' counts, so "orders?a=1?b=2" gives "orders". A leading '?' gives an
        // empty string.
        int index = url.IndexOf('?');
        if (index >= 0)
        {
            return url.Substring(0, index);
        }
        // A URL without '?' comes back unchanged, so the same instance is returned.
        return url;
    }

    /// <summary>
    /// Gets the call safe name for a provider without HTTP options.
    /// </summary>
    private static string GetDataContainerId(IHttpBasedProvider provider)
    {
        // Do not include the data container alias in the call safe name, as the alias is not unique.
        // It can be changed by the customer even while the Logger functionality is active.
        string dataContainerId = provider.DataContainerId;
        // Null is the signal for "no usable id": it is returned both for an empty id and for the
        // placeholder DataContainerIdBeforeSet, which stands for a provider whose container id is
        // not yet set.
        if (!string.IsNullOrEmpty(dataContainerId) && !(dataContainerId == DraretroBasicUtility.DataContainerIdBeforeSet))
        {
            return dataContainerId;
        }
        return null;
    }

    /// <summary>
    /// Can the HTTP method return values?
    /// </summary>
    private static bool IsNotWriteMethod(string method)
    {
        // The comparison is ordinal and case-sensitive, so "write" or "Write" count as able to
        // return values. A null method also gives true.
        return !string.Equals(method, "WRITE", StringComparison.Ordinal);
    }

    /// <summary>
    /// Executes a request and returns the response as a string.
    /// </summary>
    public static string DoRequest(Draritix.Basics . GlobalState owner, Draritix.Basics . ExecutionOptions executionOptions, Draritix.Basics . SqlExecutionStep sqlExecutionStep, IHttpBasedProvider self, string sessionIOAction, Draritix.Basics . IDraritixHttpRequest request, string url, ObjectDefinition objectDefinition, QueryObject queryObject, string partitionCode, string callSafeNameOverrule, string anonymizedPostText, bool allowRetryOnNoConnectionMade, bool allowRetryOnConnectionLoss, ParameterList parameters, Guid nativeCallUid, bool throwExceptionOnNonSuccessfulStatusCode, object requestBody, long timeoutInitialMs, long timeoutMaxOnRetryMs, string resultCacheId, string publicQueryParameters, Encoding responseEncoding, out ExecutionStatistics executionStatisticsOut, out ODataErrorProcessingInstructions oDataErrorProcessingInstructions)
    {
        // The debug recorder gets the request's own Method and the raw URL, not the stripped one.
        // The lambda defers the blocking async call so ExecuteWithDebugRecording controls when it
        // runs and can record around it. Every request argument is forwarded unchanged, including
        // the response encoding that only the text variant takes.
        HttpWorkerResult<string> result = ExecuteWithDebugRecording<string>(owner, executionOptions, sqlExecutionStep, self, sessionIOAction, request . Method, url, requestBody, partitionCode, objectDefinition, callSafeNameOverrule, () => ExecuteRequestTextAsync(owner, executionOptions, sqlExecutionStep, self, sessionIOAction, request, url, objectDefinition, queryObject, partitionCode, callSafeNameOverrule, anonymizedPostText, allowRetryOnNoConnectionMade, allowRetryOnConnectionLoss, parameters, nativeCallUid, throwExceptionOnNonSuccessfulStatusCode, requestBody, timeoutInitialMs, timeoutMaxOnRetryMs, resultCacheId, publicQueryParameters, responseEncoding) . GetAwaiter() . GetResult());
        // A result without statistics is treated as an internal error. It raises a system
        // exception with its own code, itgenhbr257, before any out parameter is assigned.
        var executionStatistics = result.ExecutionStatistics ?? throw new DraritixSystemException(owner, executionOptions, "itgenhbr257", "Missing execution statistics.");
        executionStatisticsOut = executionStatistics;
        // The instructions are passed through as delivered by the result, so they may be null when
        // the response held no error.
        oDataErrorProcessingInstructions = result . ODataErrorProcessingInstructions;
        return result . Payload;
    }

    /// <summary>
    /// Checks whether the exception stems from a transient transport condition.
    /// </summary>
    private static bool IsTransientHttpException(Draritix.Basics . GlobalState owner, Draritix.Basics. ExecutionOptions executionOptions, DraritixHttpException exception)
    {
        // A DraritixHttpException without a transport status, such as one raised for an HTTP
        // status code, is never transient here.
        if (exception.TransportStatus.HasValue)
        {
            var transientStatuses = TransientWebExceptionStatuses;
            WebExceptionStatus? transportStatus = exception.TransportStatus;
            // GetValueOrDefault would give the enum's default for a missing status. The outer
            // HasValue check already rules that case out, so membership in
            // TransientWebExceptionStatuses alone decides the outcome.
            if (transientStatuses.Contains(transportStatus.GetValueOrDefault()) && transportStatus.HasValue)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Executes a request and returns the response as bytes.
    /// </summary>
    public static byte[] DoRequestBytes(Draritix.Basics . GlobalState owner, Draritix.Basics . ExecutionOptions executionOptions, Draritix.Basics . SqlExecutionStep sqlExecutionStep, IHttpBasedProvider self, string sessionIOAction, Draritix.Basics . IDraritixHttpRequest request, string url, ObjectDefinition objectDefinition, QueryObject queryObject, string partitionCode, string callSafeNameOverrule, string anonymizedPostData, bool allowRetryOnNoConnectionMade, bool allowRetryOnConnectionLoss, ParameterList parameters, Guid nativeCallUid, bool throwExceptionOnNonSuccessfulStatusCode, object requestBody, long timeoutInitialMs, long timeoutMaxOnRetryMs, string resultCacheId, string publicQueryParameters, out ExecutionStatistics executionStatisticsOut, out ODataErrorProcessingInstructions oDataErrorProcessingInstructions)
    {
        // This mirrors DoRequest but yields raw bytes, so no response encoding is forwarded. The
        // body is still handed to the recorder as requestBody.
        HttpWorkerResult<byte[]> result = ExecuteWithDebugRecording<byte[]>(owner, executionOptions, sqlExecutionStep, self, sessionIOAction, request . Method, url, requestBody, partitionCode, objectDefinition, callSafeNameOverrule, () => ExecuteRequestBytesAsync(owner, executionOptions, sqlExecutionStep, self, sessionIOAction, request, url, objectDefinition, queryObject, partitionCode, callSafeNameOverrule, anonymizedPostData, allowRetryOnNoConnectionMade, allowRetryOnConnectionLoss, parameters, nativeCallUid, throwExceptionOnNonSuccessfulStatusCode, requestBody, timeoutInitialMs, timeoutMaxOnRetryMs, resultCacheId, publicQueryParameters) . GetAwaiter() . GetResult());
        // Its own error code, itgenhbr258, keeps this failure distinguishable from the text
        // variant's.
        var executionStatistics = result.ExecutionStatistics ?? throw new DraritixSystemException(owner, executionOptions, "itgenhbr258", "Missing execution statistics.");
        executionStatisticsOut = executionStatistics;
        oDataErrorProcessingInstructions = result . ODataErrorProcessingInstructions;
        return result . Payload;
    }

    /// <summary>
    /// GET (HTTPS) data.
    /// 
    /// Extends the Result by %call_duration_fetch, %call_duration_fetch, %call_count_of_requests, %call_count_fetch, %call_count_provider_requests, %call_count_provider_from_api, %call_count_provider_from_cache, %call_offered_additional_term
    /// </summary>
    /// <param name="dataContainerIdOverrule">A value of <code>null</code> disables the HTTP cache.</param>
    /// <param name="dataContainerAliasOverrule">A value of <code>null</code> disables the HTTP cache.</param>
    public static string GetInternal(Draritix.Basics . GlobalState owner, Draritix.Basics . ExecutionOptions executionOptions, Draritix.Basics . SqlExecutionStep sqlExecutionStep, IHttpBasedProvider self, string relativeUrl, Dictionary<string, string> headers, string mimeType, ObjectDefinition objectDefinition, QueryObject queryObject, string partitionCode, CacheSettings cacheSettings, string callSafeNameOverrule, bool allowRetryOnConnectionLoss, bool preventRetryOnAuthenticationFailure, ParameterList parameters, string dataContainerIdOverrule, string dataContainerAliasOverrule, bool throwExceptionOnNonSuccessfulStatusCode, out ExecutionStatistics executionStatisticsOut, out ODataErrorProcessingInstructions oDataErrorProcessingInstructions, string publicQueryParameters, bool authenticate)
    {
        // The recorder always sees "GET", a null session action and no body. The relative URL goes
        // in as given. The async routine receives the cache settings and both overrule values,
        // which according to the parameter docs switch the HTTP cache off when null.
        HttpWorkerResult<string> result = ExecuteWithDebugRecording<string>(owner, executionOptions, sqlExecutionStep, self, null, "GET", relativeUrl, null, partitionCode, objectDefinition, callSafeNameOverrule, () => GetRelativeUrlToTextPayloadAsync(owner, executionOptions, cacheSettings, dataContainerIdOverrule, dataContainerAliasOverrule, self, relativeUrl, objectDefinition, sqlExecutionStep, partitionCode, callSafeNameOverrule, parameters, publicQueryParameters, mimeType, headers, authenticate, queryObject, allowRetryOnConnectionLoss, throwExceptionOnNonSuccessfulStatusCode, preventRetryOnAuthenticationFailure) . GetAwaiter() . GetResult());
        // Missing statistics raise itgenhbr259 here; each wrapper uses a distinct code so a
        // failure can be traced to its entry point.
        var executionStatistics = result.ExecutionStatistics ?? throw new DraritixSystemException(owner, executionOptions, "itgenhbr259", "Missing execution statistics.");
        executionStatisticsOut = executionStatistics;
        oDataErrorProcessingInstructions = result . ODataErrorProcessingInstructions;
        return result . Payload;
    }

    /// <summary>
    /// GET (HTTPS) byte data.
    /// </summary>
    /// <param name="cacheSettings">A value of <code>null</code> disables the HTTP cache.</param>
    public static byte[] GetBytesInternal(Draritix.Basics . GlobalState owner, Draritix.Basics . ExecutionOptions executionOptions, Draritix.Basics . SqlExecutionStep sqlExecutionStep, IHttpBasedProvider self, string relativeUrl, string mimeType, ObjectDefinition objectDefinition, QueryObject queryObject, string partitionCode, CacheSettings cacheSettings, string callSafeNameOverrule, bool authenticate, bool allowRetryOnConnectionLoss, bool preventRetryOnAuthenticationFailure, ParameterList parameters, bool throwExceptionOnNonSuccessfulStatusCode, long? timeoutInitialMs, out ExecutionStatistics executionStatisticsOut, string publicQueryParameters = null)
    {
        // Unlike GetInternal, this wrapper returns no OData error instructions and forwards a
        // nullable initial timeout. Cache behaviour depends on cacheSettings alone, with no
        // container overrule arguments.
        HttpWorkerResult<byte[]> result = ExecuteWithDebugRecording<byte[]>(owner, executionOptions, sqlExecutionStep, self, null, "GET", relativeUrl, null, partitionCode, objectDefinition, callSafeNameOverrule, () => GetBytesInternalAsync(owner, executionOptions, sqlExecutionStep, self, relativeUrl, mimeType, objectDefinition, queryObject, partitionCode, cacheSettings, callSafeNameOverrule, authenticate, allowRetryOnConnectionLoss, preventRetryOnAuthenticationFailure, parameters, throwExceptionOnNonSuccessfulStatusCode, timeoutInitialMs, publicQueryParameters) . GetAwaiter() . GetResult());
        // Missing statistics raise itgenhbr260 before executionStatisticsOut is assigned.
        var executionStatistics = result.ExecutionStatistics ?? throw new DraritixSystemException(owner, executionOptions, "itgenhbr260", "Missing execution statistics.");
        executionStatisticsOut = executionStatistics;
        return result . Payload;
    }

    /// <summary>
    /// POST (HTTPS) data.
    /// </summary>
    /// <remarks>
    /// Extends the Result by %call_count_fetch and %call_duration_fetch and %call_offered_additional.
    /// </remarks>
    /// <param name="cacheSettings">A value of <code>null</code> disables the HTTP cache.</param>
    /// <param name="postDataCacheKey">Additional cache key represented postData being a stream (or string).</param>
    public static string Post(Draritix.Basics . GlobalState owner, Draritix.Basics . ExecutionOptions executionOptions, Draritix.Basics . SqlExecutionStep sqlExecutionStep, IHttpBasedProvider self, string sessionIOAction, string relativeUrl, Dictionary<string, string> inHeaders, byte[] postData, string anonymizedPostText, CacheSettings cacheSettings, ObjectDefinition objectDefinition, QueryObject queryObject, bool allowRetryOnConnectionLoss, ParameterList parameters, out ExecutionStatistics executionStatisticsOut, out ODataErrorProcessingInstructions oDataErrorProcessingInstructions, string acceptMimeType = "application/json", string contentType = null, bool authenticate = true, bool preventRetryOnAuthenticationFailure = false, string partitionCode = null, string method = null, string callSafeNameOverrule = null, bool throwExceptionOnNonSuccessfulStatusCode = true, string publicQueryParameters = null, string postDataCacheKey = null)
    {
        // The "POST" fallback applies only to what is recorded. PostTextAsync receives the method
        // exactly as passed, so it sees null when the caller left the default. postDataCacheKey
        // travels only to the async routine, which can use it as an extra cache key for the body.
        HttpWorkerResult<string> result = ExecuteWithDebugRecording<string>(owner, executionOptions, sqlExecutionStep, self, sessionIOAction, method ?? "POST", relativeUrl, postData, partitionCode, objectDefinition, callSafeNameOverrule, () => PostTextAsync(owner, executionOptions, sqlExecutionStep, self, sessionIOAction, relativeUrl, inHeaders, postData, postDataCacheKey, cacheSettings, objectDefinition, queryObject, authenticate, parameters, partitionCode, callSafeNameOverrule, allowRetryOnConnectionLoss, throwExceptionOnNonSuccessfulStatusCode, contentType, acceptMimeType, method, preventRetryOnAuthenticationFailure, anonymizedPostText, publicQueryParameters) . GetAwaiter() . GetResult());
        // Missing statistics raise itgenhbr261, so a caller of Post never gets a null statistics
        // object back.
        var executionStatistics = result.ExecutionStatistics ?? throw new DraritixSystemException(owner, executionOptions, "itgenhbr261", "Missing execution statistics.");
        executionStatisticsOut = executionStatistics;
        oDataErrorProcessingInstructions = result . ODataErrorProcessingInstructions;
        return result . Payload;
    }

    /// <summary>
    /// POST (HTTPS) data.
    /// </summary>
    /// <remarks>
    /// Extends the Result by %call_count_fetch and %call_duration_fetch and %call_offered_additional.
    /// </remarks>
    /// <param name="cacheSettings">A value of <code>null</code> disables the HTTP cache.</param>
    public static byte[] PostReturningBytes(Draritix.Basics . GlobalState owner, Draritix.Basics . ExecutionOptions executionOptions, Draritix.Basics . SqlExecutionStep sqlExecutionStep, IHttpBasedProvider self, string sessionIOAction, string relativeUrl, Dictionary<string, string> inHeaders, byte[] postData, string anonymizedPostText, CacheSettings cacheSettings, ObjectDefinition objectDefinition, QueryObject queryObject, bool allowRetryOnConnectionLoss, ParameterList parameters, out ExecutionStatistics executionStatistics, string acceptMimeType = "application/json", string contentType = null, bool authenticate = true, bool preventRetryOnAuthenticationFailure = false, string partitionCode = null, string method = null, string callSafeNameOverrule = null, bool throwExceptionOnNonSuccessfulStatusCode = true, string publicQueryParameters = null)
    {
        // As in Post, the recorder sees method ?? "POST" while PostBytesAsync gets the raw method.
        // The argument order of PostBytesAsync differs from PostTextAsync, so arguments must be
        // matched by name when this call is changed.
        HttpWorkerResult<byte[]> result = ExecuteWithDebugRecording<byte[]>(owner, executionOptions, sqlExecutionStep, self, sessionIOAction, method ?? "POST", relativeUrl, postData, partitionCode, objectDefinition, callSafeNameOverrule, () => PostBytesAsync(owner, executionOptions, self, relativeUrl, objectDefinition, method, postData, sqlExecutionStep, cacheSettings, partitionCode, callSafeNameOverrule, parameters, publicQueryParameters, contentType, acceptMimeType, inHeaders, authenticate, sessionIOAction, queryObject, allowRetryOnConnectionLoss, throwExceptionOnNonSuccessfulStatusCode, preventRetryOnAuthenticationFailure) . GetAwaiter() . GetResult());
        // No null check is made here, unlike the other wrappers. The statistics out value is
        // whatever the result carries, including null.
        executionStatistics = result.ExecutionStatistics;
        return result . Payload;
    }

    /// <summary>
    /// Tries to find HTTP data in the memory/query cache.
    /// </summary>
    /// <param name="expectedUrl">Url provided by the caller before overruling, if any applies.</param>
    public static bool TryGetHttpFromMemoryCache(Draritix.Basics . GlobalState owner, Draritix.Basics . ExecutionOptions executionOptions, Draritix.Basics . SqlExecutionStep sqlExecutionStep, IHttpBasedProvider self, ObjectDefinition objectDefinition, ParameterList parameters, string callSafeNameOverrule, string publicQueryParameters, string resultCacheId, int? maxAgeSec, string expectedUrl, string dataContainerId, [NotNullWhen (true)] out Draritix.Basics . HttpResponseCacheObject httpResponseCacheObject, [NotNullWhen (true)] out ExecutionStatistics executionStatistics)
    {
        // The statistics object is read from the provider so the overload can receive it
        // separately. The explicit cast to IDataProvider selects the overload with that signature
        // rather than recursing into this method.
        HttpFetchAndCacheStatistics statistics = self.HttpFetchAndCacheStatistics;
        // Both out values come straight from the overload. The NotNullWhen attributes promise
        // non-null objects only when it returns true.
        return TryGetHttpFromMemoryCache(owner, executionOptions, sqlExecutionStep, (IDataProvider)self, statistics, objectDefinition, parameters, callSafeNameOverrule, publicQueryParameters, resultCacheId, maxAgeSec, expectedUrl, dataContainerId, out httpResponseCacheObject, out executionStatistics);
    }

    /// <summary>
    /// Asks the provider for the error a response text (or the faulting part of it) holds. Gives the exception that
    /// error describes, else <paramref name="exception"/>; the processing instructions (null when the text holds no
    /// error); whether to retry (the instructions' recoverability, else <paramref name="retryOnFailure"/>); and whether
    /// an error was found.
    /// </summary>
    public static (Exception exception, ODataErrorProcessingInstructions oDataErrorProcessingInstructions, bool? retryOnFailure, bool errorFound) GetExceptionFromResponseContent(Draritix.Basics . GlobalState owner, Draritix.Basics . ExecutionOptions executionOptions, Draritix.Basics . SqlExecutionStep sqlExecutionStep, IHttpBasedProvider self, string htmlText, string url, ObjectDefinition objectDefinition, QueryObject queryObject, string partitionCode, ParameterList parameters, HttpWebResponsePayload httpWebResponse, DateTime occurredUtc, string naturalKey, Exception exception, string mimeType, string content, bool? retryOnFailure)
    {
        // The HTML text takes precedence over the plain content; content is used only when
        // htmlText is null. All other request details are passed so the provider can build its
        // error description.
        var instructions = self.GetErrorFromResponseContent(owner, executionOptions, sqlExecutionStep, htmlText ?? content, objectDefinition, queryObject, partitionCode, httpWebResponse, parameters, url, occurredUtc);

        // With no instructions the tuple is (exception, null, retryOnFailure, false). With
        // instructions, the exception they produce replaces the passed one unless GetException
        // returns null. The retry flag becomes IsRecoverable whatever retryOnFailure was, and
        // errorFound is true.
        return (instructions?.GetException(owner, executionOptions, naturalKey) ?? exception, instructions, instructions != null ? instructions.IsRecoverable : retryOnFailure, instructions != null);
    }
}
