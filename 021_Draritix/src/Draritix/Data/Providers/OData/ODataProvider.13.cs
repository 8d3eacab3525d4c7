/*
 * Sends a request body to an OData endpoint with HttpWebRequest and returns the response text,
 * with a memory cache and a disk cache in front of the network call and a retry loop around it.
 * Post first builds a cache id from the absolute URL, the method and a key taken from
 * postDataCacheKey or from a checksum of the body, and a hit in either cache returns at once. On a
 * miss it writes the body and hands the request to DoRequest. It stores a non-blank answer from an
 * authenticated call back into the caches the settings allow. Each failure gets call context added
 * to its Data, then leads to reauthentication with a backoff sleep, a backoff chosen by error
 * class and another try, a rethrow, or a wrapping ValidationException. The backoff delay in
 * ageSleepExceptionMs is carried across tries and is shared by both retry paths.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using Draritix.Basics;
using Draritix.Data.Providers.Http;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.OData;

/// <summary>
/// Provider base class for OData using HTTP.
/// </summary>
public abstract partial class ODataProvider: HttpBasedProvider
{
    /// <summary>
    /// Posts data to an API.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Running configuration, optionally with a connection for tracing.</param>
    /// <param name="sqlExecutionStep">Step being processed.</param>
    /// <param name="relativeUrl">Url to post to.</param>
    /// <param name="inHeaders">Input headers.</param>
    /// <param name="postData">Data to be send.</param>
    /// <param name="anonymizedPostText">Text representation of post data for logging.</param>
    /// <param name="cacheSettings">Cache settings.</param>
    /// <param name="objectDefinition">Object definition being understood.</param>
    /// <param name="queryObject">Object for query optimization.</param>
    /// <param name="allowRetryOnConnectionLoss">Allow retry on lost connection?</param>
    /// <param name="parameters">Parameters for Url overrules.</param>
    /// <param name="executionStatistics">Statistics of the query.</param>
    /// <param name="oDataErrorProcessingInstructions">Instructions to discover real OData errors.</param>
    /// <param name="acceptMimeType">Mime type of answer.</param>
    /// <param name="contentType">Content-Type of answer.</param>
    /// <param name="authenticate">Authenticate?</param>
    /// <param name="preventRetryOnAuthenticationFailure">Prevent refresh of authentication if it fails?</param>
    /// <param name="partitionCode">Partition code being processed.</param>
    /// <param name="method">Method to use; for example 'PATCH'.</param>
    /// <param name="callSafeNameOverrule">Overrule for the object being processed.</param>
    /// <param name="throwExceptionOnNonSuccessfulStatusCode">Throw an exception in case of another status code than 200 OK.</param>
    /// <param name="publicQueryParameters">Normally the complete query but without sensitive data like the post data representation.</param>
    /// <param name="postDataCacheKey">Value to add to the post data key; can be used to avoid cached timeouts as unique parameter in the post data overruling.</param>
    /// <returns>Result of the post in UTF-8.</returns>
    protected string Post(
        GlobalState       owner,
        ExecutionOptions  executionOptions,
        SqlExecutionStep  sqlExecutionStep,
        string            relativeUrl,
        Dictionary<string, string> inHeaders,
        byte[]            postData,
        string            anonymizedPostText,
        CacheSettings     cacheSettings,
        ObjectDefinition  objectDefinition,
        QueryObject?      queryObject,
        bool              allowRetryOnConnectionLoss,
        ParameterList?    parameters,
        out ExecutionStatistics executionStatistics,
        out ODataErrorProcessingInstructions oDataErrorProcessingInstructions,
        string            acceptMimeType = "application/json",
        string?           contentType    = null,
        bool              authenticate  = true,
        bool              preventRetryOnAuthenticationFailure= false,
        string?           partitionCode = null,
        string?           method        = null,
        string?           callSafeNameOverrule = null,
        bool              throwExceptionOnNonSuccessfulStatusCode = true,
        string?           publicQueryParameters = null,
        string?           postDataCacheKey = null)
    {
        // The anonymized form is used only in trace output and in messages; the request itself and
        // the cache id use the absolute URL built next.
        string anonymizedUrl =
            HttpHelper.AnonymizeUrl(
                owner, executionOptions,
                relativeUrl);

        // GetApiBaseUrlTrimSlash supplies the base for this object definition and the relative URL
        // is joined to it; the resulting absolute URL is both the request target and an input of
        // the result cache id.
        string absoluteUrl =
            MakeUrlAbsolute(
                relativeUrl, GetApiBaseUrlTrimSlash(owner, executionOptions, objectDefinition));

        // An explicit overrule wins; otherwise the fully qualified name of the object definition
        // is used, and a null objectDefinition gives a null name. This name is stored in cache
        // entries, passed to the disk cache lookup and to the sleeps.
        string callSafeName =
            string.IsNullOrEmpty(callSafeNameOverrule)
              ? objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)
              : callSafeNameOverrule;

        // Builds the request-specific part of the cache key: a dash, then the method if given,
        // then either the caller's postDataCacheKey or eight characters of a checksum of the body.
        // Example: method 'PATCH' and postDataCacheKey 'x1' give '-PATCHx1'; with no method and no
        // key the result is '-' followed by the checksum slice.
        StringBuilder keyForCalculation = new StringBuilder(32);
        keyForCalculation.Append("-");

        // The method is read here before it is defaulted to POST further down, so a call with
        // method null and one with 'POST' produce different keys ('-…' versus '-POST…') and do not
        // share cache entries.
        if (!string.IsNullOrEmpty(method))
        {
            keyForCalculation.Append(method);
        }

        // A caller-supplied key replaces the body checksum entirely, so with the same URL and
        // other inputs two different bodies with the same postDataCacheKey map to the same cache
        // entry, and a key that differs per call gives each call its own entry.
        if (!string.IsNullOrEmpty(postDataCacheKey))
        {
            keyForCalculation.Append(postDataCacheKey);
        }
        else
        {
            // Takes the eight characters starting at index 1 of the checksum string. If the
            // checksum call returns null, the null-conditional yields null and
            // StringBuilder.Append of a null string adds nothing, leaving only the dash and the
            // method.
            keyForCalculation.Append(Encryption.DetermineChecksum(owner, executionOptions, postData)?.Substring(1, 8));
        }

        // The same id serves both cache lookups and both cache stores and is passed to DoRequest,
        // so a stored answer is found again only when URL, object definition, partition, data
        // container and the body key built above all match.
        string resultCacheId =
            this.GetResultCacheId(
                owner,
                executionOptions,
                sqlExecutionStep,
                cacheSettings,
                absoluteUrl,
                objectDefinition,
                partitionCode,
                DataContainerId,
                null /* lambda value */,
                keyForCalculation.ToString(),
                callSafeNameOverrule,
                absoluteUrl,
                true);

        // Whether each cache may be read is decided once from the settings; the got flags are only
        // shown in the trace line inside the loop.
        bool tryRetrieveFromHttpMemoryCache = cacheSettings.AllowRetrieveFromHttpMemoryCache;
        bool gotRetrieveFromHttpMemoryCache = false;

        bool tryRetrieveFromHttpDiskCache = cacheSettings.AllowRetrieveFromDiskCache;
        bool gotRetrieveFromHttpDiskCache = false;

        // The memory cache is checked before the disk cache. A hit returns the cached body text
        // directly, with executionStatistics filled by the lookup.
        if (tryRetrieveFromHttpMemoryCache)
        {
            if (TryGetHttpFromMemoryCache(
                    owner, executionOptions, sqlExecutionStep, objectDefinition, parameters, callSafeNameOverrule, publicQueryParameters,
                    resultCacheId, cacheSettings.RetrieveFromHttpMemoryCacheMaxAgeSec, absoluteUrl, DataContainerId, out var httpResponseCacheObjectFromHttpCache, out executionStatistics))
            {
                // Out parameters must be assigned before returning; a cached answer carries no
                // OData error instructions, so null is returned for them.
                oDataErrorProcessingInstructions = null;
                return httpResponseCacheObjectFromHttpCache.ResponseTextBody;
            }
            else
            {
                DraritixTrace.WriteLine(
                    owner, executionOptions,
                    $"Post message to '{anonymizedUrl}', since answer not in memory cache.", "itgenoda623");
                gotRetrieveFromHttpMemoryCache = false;
            }
        }

        // Reached on a memory miss or when memory reads are not allowed. The disk lookup also
        // takes its own maximum age, the encryption requirement, the partition and the call-safe
        // name, and on a hit returns like the memory path.
        if (tryRetrieveFromHttpDiskCache)
        {
            if (TryGetHttpFromDiskCache(
                    owner, executionOptions, sqlExecutionStep, objectDefinition, parameters, callSafeNameOverrule, publicQueryParameters, cacheSettings,
                    resultCacheId, cacheSettings.RetrieveFromDiskCacheMaxAgeSec, cacheSettings.RequireEncryption,
                    absoluteUrl, DataContainerId,
                    true, partitionCode, callSafeName, out var httpResponseCacheObjectFromHttpCache, out executionStatistics))
            {
                oDataErrorProcessingInstructions = null;
                return httpResponseCacheObjectFromHttpCache.ResponseTextBody;
            }
            else
            {
                gotRetrieveFromHttpDiskCache = false;
            }
        }

        // Past this point a network call follows. A null body becomes an empty array so its Length
        // and the stream write below work; a non-null body gets a JSON UTF-8 content type when the
        // caller gave none, while an empty body keeps the caller's content type, which may be
        // null.
        if (postData == null)
        {
            postData = [];
        }
        else
        {
            contentType = contentType.IfNullOrEmpty("application/json; charset=utf-8");
        }

        // Defaulted only after the cache key was built. The method sent on the wire is this value,
        // because it is set on the request after the request helper has run.
        method = method.IfNullOrEmpty("POST");

        // callTry counts attempts from 1 and is compared with the retry limits.
        // ageSleepExceptionMs holds the next backoff delay; null means no failure has set it yet,
        // and its value persists across the OAuth and the generic retry paths.
        int    callTry = 0;
        long?  ageSleepExceptionMs = null;

        // callStartUtc marks the first attempt and is the base for the elapsed times in retry and
        // failure messages and for the duration in the final ValidationException.
        DateTime callStartUtc = DateTime.UtcNow;
        DateTime callLastStartUtc = DateTime.UtcNow;

        // Only the OAuth branch assigns doRetry, from the result of Reauthenticate, and that
        // branch rethrows when the result is false.
        bool doRetry = true;

        // Timeouts are copied from provider settings and passed, together with callTry, to both
        // the request helper and DoRequest; the catch block reports postTimeoutMs only when it
        // differs from DefaultHttpPostTimeoutMs.
        long postTimeoutMs             = HttpPostTimeoutMs;
        long postTimeoutMsMaxOnRetryMs = HttpPostTimeoutMaxOnRetryMs;

        // Computed once outside the loop and attached to every failing exception under the
        // object-name key.
        string? postOperation = objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

        do
        {
            DateTime callTryStartUtc = DateTime.UtcNow;

            // Declared outside the try so the catch block can attach it to the exception and use
            // it in messages.
            string urlToCall = null;

            // Incremented before the try, so the first attempt is 1; traces, exception data, the
            // retry limits and the choice of callErrorId all use this 1-based count.
            callTry++;

            DraritixTrace.WriteLine(
                owner, executionOptions,
                $"{method} try #{callTry:N0} on '{anonymizedUrl}'.", "itgenoda624");

            try
            {
                urlToCall = absoluteUrl;

                DraritixTrace.WriteLine(
                    owner, executionOptions,
                    $"{method} {postData.Length:N0} bytes of data to URL '{anonymizedUrl}'. Disk cache: {gotRetrieveFromHttpDiskCache}/{tryRetrieveFromHttpDiskCache}, memory cache {gotRetrieveFromHttpMemoryCache}/{tryRetrieveFromHttpMemoryCache}.", "itgenoda626");

                // Validation sits inside the try, so an invalid URL goes through the same catch
                // logic as network failures: it gets the context data and is classified for retry
                // like any other exception.
                ValidateUrl(owner, executionOptions, urlToCall);

                // The helper receives callTry, both timeouts and the literal 'POST'; the content
                // length, content type and actual method are set on the request afterwards and
                // override what the helper chose.
                HttpWebRequest httpWebRequest =
                    HttpHelper.GetHttpPostWebRequest(
                        owner, executionOptions, Manager, urlToCall, acceptMimeType,
                        null, postTimeoutMs, postTimeoutMsMaxOnRetryMs,
                        callTry, false, contentType, "POST",
                        null, true, false, MaximumUrlLength);

                // ContentLength is set to exactly the byte count written to the request stream
                // below, including 0 for an empty body.
                httpWebRequest.ContentLength = postData.Length;
                httpWebRequest.ContentType   = contentType;
                httpWebRequest.Method        = method;

                // Caller headers are applied through the indexer, so a header the helper already
                // set is replaced rather than duplicated. Authentication is added after these
                // headers.
                if (inHeaders != null)
                {
                    foreach (var kvp in inHeaders)
                    {
                        httpWebRequest.Headers[kvp.Key] = kvp.Value;
                    }
                }

                // When authenticate is false no credentials are added, and such answers are never
                // stored in either cache, see the check after DoRequest.
                if (authenticate)
                {
                    AddAuthenticationToRequest(owner, executionOptions, sqlExecutionStep, httpWebRequest);
                }

                // The body is written and its stream disposed before DoRequest gets the request,
                // since HttpWebRequest needs the request body complete before the response is
                // read.
                using (Stream requestStream = httpWebRequest.GetRequestStream())
                {
                    requestStream.Write(postData, 0, postData.Length);
                }

                bool isPost = true;

                // DoRequest receives the prepared request, the body bytes, the timeouts and the
                // cache id, returns the text that Post returns, and fills both out parameters.
                // Each attempt passes a fresh Guid. Any exception it throws lands in the catch
                // below and drives the retry logic.
                string result =
                    DoRequest(
                        owner, executionOptions,
                        httpWebRequest, urlToCall, objectDefinition,
                        queryObject,
                        partitionCode, callSafeNameOverrule, anonymizedPostText,
                        isPost,
                        allowRetryOnConnectionLoss, parameters,
                        Guid.NewGuid(), throwExceptionOnNonSuccessfulStatusCode,
                        postData,
                        postTimeoutMs,
                        postTimeoutMsMaxOnRetryMs,
                        resultCacheId,
                        publicQueryParameters,
                        sqlExecutionStep,
                        out executionStatistics,
                        out oDataErrorProcessingInstructions
                    );

                // Only a non-blank answer with statistics from an authenticated call is cached.
                // Both entries use the id from the lookups above, so a later Post with the same
                // URL, method and body key can be answered from cache, within the max-age
                // settings.
                if (!string.IsNullOrWhiteSpace(result) && executionStatistics != null && authenticate)
                {
                    // Memory and disk entries are separate objects because each uses its own
                    // compression level; the disk write also takes the encryption requirement and
                    // the setting for ignoring write errors.
                    if (cacheSettings.StoreAnswerInHttpMemoryCache)
                    {
                        HttpResponseCacheObject memoryCacheObject =
                            new HttpResponseCacheObject(
                                owner, executionOptions, result, executionStatistics?.Headers, executionStatistics?.ReturnUrl,
                                method, null, HttpMemoryCacheCompressionLevel,
                                resultCacheId, DataContainerId,
                                this.GetUserLogOnCode(owner, executionOptions),
                                executionStatistics?.ResponseContentType,
                                executionStatistics?.ResponseStatusCode,
                                partitionCode, callSafeName, executionStatistics);

                        MemorizeInHttpMemoryCache(
                            owner, executionOptions,
                            sqlExecutionStep, memoryCacheObject,
                            DataContainerId);
                    }

                    if (cacheSettings.StoreAnswerInDiskCache)
                    {
                        HttpResponseCacheObject diskCacheObject =
                            new HttpResponseCacheObject(
                                owner, executionOptions, result, executionStatistics?.Headers, executionStatistics?.ReturnUrl,
                                method, null, HttpDiskCacheCompressionLevel,
                                resultCacheId, DataContainerId,
                                this.GetUserLogOnCode(owner, executionOptions),
                                executionStatistics?.ResponseContentType,
                                executionStatistics?.ResponseStatusCode,
                                partitionCode, callSafeName, executionStatistics);

                        MemorizeInHttpDiskCache(
                            owner, executionOptions,
                            sqlExecutionStep, cacheSettings, diskCacheObject,
                            DataContainerId,
                            cacheSettings.RequireEncryption, HttpDiskCacheIgnoreWriteErrors,
                            cacheSettings.Compression,
                            true, partitionCode,
                            objectDefinition,
                            callSafeNameOverrule);
                    }
                }

                // Returned even when blank or when caching was skipped; caching only affects later
                // calls.
                return result;
            }
            catch (Exception e)
            {
                // Every exception from an attempt gets the call's context before anything is
                // decided. The bare throw statements rethrow this same object and the wrappers
                // below keep it as outerException, so the data travels either way.
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-post-relative-url", relativeUrl);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-post-mime-type", acceptMimeType);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-post-absolute-url", urlToCall);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-post-method", method);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-post-tries", callTry);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-post-sleep-ms-exception", ageSleepExceptionMs);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-post-start-first-try-utc", callStartUtc);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-post-start-last-try-utc", callLastStartUtc);

                // The timeout entry is added only when it differs from the default.
                if (postTimeoutMs != DefaultHttpPostTimeoutMs)
                {
                    e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-post-timeout-ms", postTimeoutMs);
                }

                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-post-object-name", postOperation);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-post-query-object", queryObject?.ToString());
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-post-content-type", contentType);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-post-authenticate", authenticate);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-post-prevent-retry-on-authentication-failure", preventRetryOnAuthenticationFailure);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-post-partition-code", partitionCode);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-post-parameters", parameters?.ToString());
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-post-allow-retry-on-connection-loss", allowRetryOnConnectionLoss);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-post-call-safe-name-overrule", callSafeNameOverrule);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-post-throw-exception-non-successful", throwExceptionOnNonSuccessfulStatusCode);

                // OAuth failures are handled before any other classification. While callTry is
                // below oauthExceptionMaxTries and retries are not prevented, the call
                // reauthenticates, sleeps and tries again. Once the limit is reached, or when
                // prevention is set, the OAuthException falls through to the generic recovery
                // logic below.
                if (e is OAuthException && callTry < oauthExceptionMaxTries &&
                    !preventRetryOnAuthenticationFailure)
                {
                    DraritixTrace.WriteLine(
                        owner, executionOptions,
                        $"OAuth Exception on POST; try to reauthenticate in try {callTry:N0} out of {oauthExceptionMaxTries:N0}.", "itgenoda627");

                    // A false result ends the call by rethrowing the original exception; a true
                    // result keeps doRetry true so the continue below starts a new attempt.
                    doRetry =
                        Reauthenticate(owner, executionOptions, sqlExecutionStep);

                    if (!doRetry)
                    {
                        // Couple of times a result is request by the trigger but by that time there is no valid credential as oauth.
                        // In very rare occasions the automatic reauthentication fails. That is considered an exception then.
                        throw;
                    }

                    // The OAuth backoff uses its own fixed settings, unlike the per-error settings
                    // chosen further down.
                    long sleepInitialMs            = this.oauthExceptionSleepInitialMs;
                    long sleepMaxMs                = this.oauthExceptionSleepMaxMs;
                    double sleepMultiplicator      = this.oauthExceptionSleepMultiplicator;

                    // The first delay is randomized between one and two times the initial value,
                    // for example an initial 1000 ms and NextDouble 0.25 give 1250 ms. A delay
                    // carried from an earlier failure that is below the initial value is raised to
                    // it.
                    if (!ageSleepExceptionMs.HasValue)
                    {
                        ageSleepExceptionMs =
                            (long)(sleepInitialMs * (1 + rndTimeVariationsOnException.NextDouble()));
                    }
                    else if (ageSleepExceptionMs.Value < sleepInitialMs)
                    {
                        ageSleepExceptionMs = sleepInitialMs;
                    }

                    // ageSleepExceptionMs always has a value at this point; the ?? 0 only
                    // satisfies the nullable type.
                    long age = ageSleepExceptionMs ?? 0;

                    DraritixTrace.WriteLine(
                        owner, executionOptions,
                        $"Sleep on OAuth unauthorized for {age:N0} ms.", "itgenoda628",
                        null,
                        null,
                        age,
                        objectDefinition: callSafeNameOverrule ?? objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),
                        partitionCode: partitionCode);

                    // Sleeps for the current delay; the delay for the next OAuth retry is grown
                    // afterwards.
                    ThreadUtility.Sleep(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        age, "itgenoda795",
                        partitionCode,
                        callSafeName);

                    // Growth is geometric and capped: with 1250 ms, multiplier 2 and a 4000 ms
                    // maximum, the next delays are 2500 ms and then 4000 ms, since 5000 is capped.
                    double? prevAge    = ageSleepExceptionMs;
                    double  multiplier = sleepMultiplicator;

                    ageSleepExceptionMs =
                        (long)(prevAge * multiplier);

                    // Limit to chosen settings of minima and maxima to avoid drama.
                    if (ageSleepExceptionMs > sleepMaxMs)
                    {
                        ageSleepExceptionMs = sleepMaxMs;
                    }

                    // Starts the next attempt; callTry is incremented at the top of the loop.
                    continue;
                }

                // Only Item2 of the recovery information is used, the exception to classify, which
                // may differ from e. A null result, or one that does not report IsRecoverable,
                // makes the failure non-recoverable.
                Exception recoveryException =
                    GetRecoveryInformationFromException(owner, executionOptions, e, allowRetryOnConnectionLoss).Item2;

                bool isRecoverable =
                    recoveryException?.IsRecoverable()
                  ?? false;

                // Each class of recoverable failure selects four settings: the allowed number of
                // tries and the initial value, maximum and growth factor of the backoff. The type
                // checks run in order and the first matching type wins.
                if (isRecoverable)
                {
                    int    maxTries;
                    long   sleepInitialMs;
                    long   sleepMaxMs;
                    double sleepMultiplicator;

                    // Classification uses recoveryException, while several trace lines print
                    // e.Message from the exception caught in this attempt.
                    if (recoveryException is System.Net.Sockets.SocketException socketException)
                    {
                        DraritixTrace.WriteLine(
                            owner, executionOptions,
                            $"A socket exception occurred: {socketException.SocketErrorCode}.", "itgenoda629");

                        maxTries              = downloadErrorSocketExceptionMaxTries;
                        sleepInitialMs        = downloadErrorSocketExceptionSleepInitialMs;
                        sleepMaxMs            = downloadErrorSocketExceptionSleepMaxMs;
                        sleepMultiplicator    = downloadErrorSocketExceptionSleepMultiplicator;
                    }
                    else if (recoveryException is IOException ioException)
                    {
                        DraritixTrace.WriteLine(
                            owner, executionOptions,
                            $"An I/O exception occurred: {e.Message}.", "itgenoda630");
                        maxTries           = downloadErrorIoExceptionMaxTries;
                        sleepInitialMs     = downloadErrorIoExceptionSleepInitialMs;
                        sleepMaxMs         = downloadErrorIoExceptionSleepMaxMs;
                        sleepMultiplicator = downloadErrorIoExceptionSleepMultiplicator;
                    }
                    else if (recoveryException is ApiOverloadException apiOverloadException)
                    {
                        DraritixTrace.WriteLine(
                            owner, executionOptions,
                            $"An API overload exception occurred: {e.Message}.", "itgenoda631");
                        maxTries              = downloadErrorTooManyRequestsMaxTries;
                        // Math.Max lets the overload exception lengthen the configured backoff but
                        // never shorten it; with a configured initial 2000 ms and
                        // MinimumBackoffTimeMs 5000 the first wait starts from 5000 ms.
                        sleepInitialMs        = Math.Max(downloadErrorTooManyRequestsSleepInitialMs, apiOverloadException.MinimumBackoffTimeMs);
                        sleepMaxMs            = Math.Max(downloadErrorTooManyRequestsSleepMaxMs, apiOverloadException.MaximumBackoffTimeMs);
                        sleepMultiplicator    = downloadErrorTooManyRequestsSleepMultiplicator;
                    }
                    else if (recoveryException is WebException we)
                    {
                        // The cast gives null when the WebException carries no HTTP response; the
                        // status code then comes from the helper for a null response, and the
                        // trace line below is skipped.
                        HttpWebResponse? exceptionResponse = we.Response as HttpWebResponse;

                        HttpStatusCode? statusCode = 
                            HttpHelper.GetHttpGetWebResponseStatusCode(
                                owner, executionOptions, exceptionResponse, true);

                        if (exceptionResponse != null)
                        {
                            DraritixTrace.WriteLine(
                                owner, executionOptions,
                                $"A web server exception occurred with status code '{exceptionResponse.StatusCode}': {we.Message}.", "itgenoda632");
                        }

                        // HTTP status codes are compared first. Only when none of them matches
                        // does the WebExceptionStatus.Timeout check apply, and any other
                        // WebException takes the generic web settings.
                        if (statusCode == HttpStatusCode.InternalServerError)
                        {
                            // Internal server error is a common server-side error and independent from the client. Clients should wait and automatically retry.

                            maxTries              = downloadErrorInternalServerErrorMaxTries;
                            sleepInitialMs        = downloadErrorInternalServerErrorSleepInitialMs;
                            sleepMaxMs            = downloadErrorInternalServerErrorSleepMaxMs;
                            sleepMultiplicator    = downloadErrorInternalServerErrorSleepMultiplicator;
                        }
                        else if (statusCode == HttpStatusCode.ServiceUnavailable)
                        {
                            maxTries              = downloadErrorServerUnavailableMaxTries;
                            sleepInitialMs        = downloadErrorServerUnavailableSleepInitialMs;
                            sleepMaxMs            = downloadErrorServerUnavailableSleepMaxMs;
                            sleepMultiplicator    = downloadErrorServerUnavailableSleepMultiplicator;
                        }
                        else if (statusCode == HttpStatusCode.TooManyRequests)
                        {
                            maxTries              = downloadErrorTooManyRequestsMaxTries;
                            sleepInitialMs        = downloadErrorTooManyRequestsSleepInitialMs;
                            sleepMaxMs            = downloadErrorTooManyRequestsSleepMaxMs;
                            sleepMultiplicator    = downloadErrorTooManyRequestsSleepMultiplicator;
                        }
                        else if (statusCode == HttpStatusCode.BadGateway)
                        {
                            maxTries              = downloadErrorBadGatewayMaxTries;
                            sleepInitialMs        = downloadErrorBadGatewaySleepInitialMs;
                            sleepMaxMs            = downloadErrorBadGatewaySleepMaxMs;
                            sleepMultiplicator    = downloadErrorBadGatewaySleepMultiplicator;
                        }
                        else if (statusCode == HttpStatusCode.GatewayTimeout ||
                                 statusCode == (HttpStatusCode)524 /* Cloudflare */ ||
                                 statusCode == (HttpStatusCode)522 /* Cloudflare */)
                        {
                            maxTries              = downloadErrorGatewayTimeoutMaxTries;
                            sleepInitialMs        = downloadErrorGatewayTimeoutSleepInitialMs;
                            sleepMaxMs            = downloadErrorGatewayTimeoutSleepMaxMs;
                            sleepMultiplicator    = downloadErrorGatewayTimeoutSleepMultiplicator;
                        }
                        else if (statusCode == (HttpStatusCode)599)
                        {
                            // 'Connect Timeout' or 'Network connect timeout error', a proprietary code from Nginx.

                            maxTries = downloadErrorNetworkConnectTimeoutMaxTries;
                            sleepInitialMs = downloadErrorNetworkConnectTimeoutSleepInitialMs;
                            sleepMaxMs = downloadErrorNetworkConnectTimeoutSleepMaxMs;
                            sleepMultiplicator = downloadErrorNetworkConnectTimeoutSleepMultiplicator;
                        }
                        else if (statusCode == (HttpStatusCode)590)
                        {
                            maxTries              = downloadError590MaxTries;
                            sleepInitialMs        = downloadError590SleepInitialMs;
                            sleepMaxMs            = downloadError590SleepMaxMs;
                            sleepMultiplicator    = downloadError590SleepMultiplicator;
                        }
                        else if (statusCode == HttpStatusCode.RequestTimeout)
                        {
                            maxTries              = downloadErrorRequestTimeoutMaxTries;
                            sleepInitialMs        = downloadErrorRequestTimeoutSleepInitialMs;
                            sleepMaxMs            = downloadErrorRequestTimeoutSleepMaxMs;
                            sleepMultiplicator    = downloadErrorRequestTimeoutSleepMultiplicator;
                        }
                        else if (statusCode == HttpStatusCode.Forbidden)
                        {
                            maxTries              = downloadErrorForbiddenMaxTries;
                            sleepInitialMs        = downloadErrorForbiddenSleepInitialMs;
                            sleepMaxMs            = downloadErrorForbiddenSleepMaxMs;
                            sleepMultiplicator    = downloadErrorForbiddenSleepMultiplicator;
                        }
                        else if (statusCode == HttpStatusCode.Unauthorized)
                        {
                            // These Unauthorized settings are separate from the OAuth branch
                            // above, which only handles the OAuthException type.
                            DraritixTrace.WriteLine(
                                owner, executionOptions,
                                $"A web exception occurred: {e.Message}.", "itgenoda633");
                            maxTries              = downloadErrorUnauthorizedMaxTries;
                            sleepInitialMs        = downloadErrorUnauthorizedSleepInitialMs;
                            sleepMaxMs            = downloadErrorUnauthorizedSleepMaxMs;
                            sleepMultiplicator    = downloadErrorUnauthorizedSleepMultiplicator;
                        }
                        else if (statusCode == HttpStatusCode.NotImplemented)
                        {
                            DraritixTrace.WriteLine(
                                owner, executionOptions,
                                $"A web exception occurred: {e.Message}.", "itgenoda634");
                            maxTries              = downloadErrorNotImplementedMaxTries;
                            sleepInitialMs        = downloadErrorNotImplementedSleepInitialMs;
                            sleepMaxMs            = downloadErrorNotImplementedSleepMaxMs;
                            sleepMultiplicator    = downloadErrorNotImplementedSleepMultiplicator;
                        }
                        else if (statusCode == HttpStatusCode.UnprocessableEntity)
                        {
                            DraritixTrace.WriteLine(
                                owner, executionOptions,
                                $"A web exception occurred: {e.Message}.", "itgenoda635");
                            maxTries              = downloadErrorUnprocessableEntityMaxTries;
                            sleepInitialMs        = downloadErrorUnprocessableEntitySleepInitialMs;
                            sleepMaxMs            = downloadErrorUnprocessableEntitySleepMaxMs;
                            sleepMultiplicator    = downloadErrorUnprocessableEntitySleepMultiplicator;
                        }
                        else if (statusCode == HttpStatusCode.NotFound)
                        {
                            DraritixTrace.WriteLine(
                                owner, executionOptions,
                                $"A web exception occurred: {e.Message}.", "itgenoda780");
                            maxTries              = downloadErrorNotFoundMaxTries;
                            sleepInitialMs        = downloadErrorNotFoundSleepInitialMs;
                            sleepMaxMs            = downloadErrorNotFoundSleepMaxMs;
                            sleepMultiplicator    = downloadErrorNotFoundSleepMultiplicator;
                        }
                        else if (statusCode == HttpStatusCode.BadRequest)
                        {
                            maxTries           = downloadErrorBadRequestMaxTries;
                            sleepInitialMs     = downloadErrorBadRequestSleepInitialMs;
                            sleepMaxMs         = downloadErrorBadRequestSleepMaxMs;
                            sleepMultiplicator = downloadErrorBadRequestSleepMultiplicator;
                        }
                        else if (we.Status == WebExceptionStatus.Timeout)
                        {
                            // A timeout without a matched HTTP status code; the message reports
                            // the postTimeoutMs used for this call.
                            DraritixTrace.WriteLine(
                                owner, executionOptions,
                                $"A web timeout exception occurred (timeout {postTimeoutMs:N0} ms): {e.Message}.", "itgenoda636");
                            maxTries           = downloadErrorTimeoutMaxTries;
                            sleepInitialMs     = downloadErrorTimeoutSleepInitialMs;
                            sleepMaxMs         = downloadErrorTimeoutSleepMaxMs;
                            sleepMultiplicator = downloadErrorTimeoutSleepMultiplicator;
                        }
                        else
                        {
                            DraritixTrace.WriteLine(
                                owner, executionOptions,
                                $"A web exception occurred: {e.Message}.", "itgenoda637");
                            maxTries           = downloadErrorWebExceptionMaxTries;
                            sleepInitialMs     = downloadErrorWebExceptionSleepInitialMs;
                            sleepMaxMs         = downloadErrorWebExceptionSleepMaxMs;
                            sleepMultiplicator = downloadErrorWebExceptionSleepMultiplicator;
                        }
                    }
                    else if (recoveryException is JsonException jsonException)
                    {
                        DraritixTrace.WriteLine(owner, executionOptions,
                            $"A JSON exception occurred: {e.Message}.", "itgenoda638");
                        maxTries              = downloadErrorJsonExceptionMaxTries;
                        sleepInitialMs        = downloadErrorJsonExceptionSleepInitialMs;
                        sleepMaxMs            = downloadErrorJsonExceptionSleepMaxMs;
                        sleepMultiplicator    = downloadErrorJsonExceptionSleepMultiplicator;
                    }
                    else
                    {
                        // Any other recoverable exception type uses the generic settings; the
                        // trace shows a simplified name of the caught exception's type.
                        var typeName = DataBasicUtility.GetSimplifiedTypeName(owner, executionOptions, e.GetType());

                        DraritixTrace.WriteLine(
                            owner, executionOptions,
                            $"An exception occurred of type '{typeName}': {e.Message}.", "itgenoda639");
                        maxTries              = downloadErrorOtherExceptionMaxTries;
                        sleepInitialMs        = downloadErrorOtherExceptionSleepInitialMs;
                        sleepMaxMs            = downloadErrorOtherExceptionSleepMaxMs;
                        sleepMultiplicator    = downloadErrorOtherExceptionSleepMultiplicator;
                    }

                    // Same start rule as in the OAuth branch, with this error class's initial
                    // value. A delay carried from a failure of another class is raised to this
                    // class's initial value when lower, so a carried 800 ms with a 3000 ms initial
                    // becomes 3000 ms, but a higher carried delay is kept.
                    if (!ageSleepExceptionMs.HasValue)
                    {
                        ageSleepExceptionMs =
                            (int)(sleepInitialMs * (1 + rndTimeVariationsOnException.NextDouble()));
                    }
                    else if (ageSleepExceptionMs.Value < sleepInitialMs)
                    {
                        ageSleepExceptionMs = sleepInitialMs;
                    }

                    // Retries only while callTry is below maxTries: with maxTries 3, failures on
                    // tries 1 and 2 sleep and retry, and a failure on try 3 falls through to the
                    // throws below.
                    if (callTry < maxTries)
                    {
                        string callErrorId;

                        // Picks a message code by attempt number: tries 1 to 5 each have their own
                        // code and all later tries share the default one.
                        switch (callTry)
                        {
                            case 1:
                                callErrorId = "itgenoda345";
                                break;

                            case 2:
                                callErrorId = "itgenoda346";
                                break;

                            case 3:
                                callErrorId = "itgenoda347";
                                break;

                            case 4:
                                callErrorId = "itgenoda348";
                                break;

                            case 5:
                                callErrorId = "itgenoda349";
                                break;

                            default:
                                callErrorId = "itgenoda350";
                                break;
                        }

                        Guid messageId =
                            Guid.NewGuid();

                        // The message holds the elapsed time since the first attempt, the
                        // anonymized URL, the planned delay, the try count and a fresh message id,
                        // which is also passed to the wrapping exception so the trace line and the
                        // report can be matched.
                        string errorText =
                            $"Try again on failing to retrieve text data of partition '{partitionCode}' after {(DateTime.UtcNow - callStartUtc).TotalMilliseconds:N0} ms using '{HttpHelper.AnonymizeUrl(owner, executionOptions, urlToCall)}' of '{objectDefinition?.CallSafeName}'. Waiting for {ageSleepExceptionMs:N0} ms and try again. Try #{callTry:N0} of {maxTries:N0}; message ID '{messageId}'. {e}";

                        DraritixTrace.WriteLine(
                            owner, executionOptions,
                            errorText, "itgenoda640");

                        GlobalState owner1 = owner;
                        var executionOptions1 = executionOptions;
                        string callErrorId1 = callErrorId;
                        string errorText1 = errorText;
                        Exception error = e;
                        // The retry is reported to the manager as an exception wrapping the
                        // original, with the try number passed in anonymizedPostText; after the
                        // report the code goes on to sleep and retry.
                        ManagedException exception = new DraritixSystemException(owner1, executionOptions1, callErrorId1, errorText1, outerException: error, anonymizedPostText: callTry.ToString(), retryMessageId: messageId);
                        Manager.HandleUnexpectedException(owner, executionOptions, null, exception, false, null, providerInfo: this);

                        long age = ageSleepExceptionMs ?? 0;

                        DraritixTrace.WriteLine(
                            owner, executionOptions,
                            $"Sleep on OData post for {age:N0} ms.", "itgenoda641",
                            null,
                            null,
                            age,
                            objectDefinition: callSafeNameOverrule ?? objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),
                            partitionCode: partitionCode);

                        ThreadUtility.Sleep(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            age, "itgenoda796",
                            partitionCode,
                            callSafeName);

                        // The delay is grown from the value just slept and capped at this class's
                        // maximum, for example 3000 ms times 1.5 gives 4500 ms, limited to 4000 ms
                        // by a 4000 ms maximum.
                        double prevAge    = ageSleepExceptionMs.Value;
                        double multiplier = sleepMultiplicator;

                        ageSleepExceptionMs =
                            (int)(prevAge * multiplier);

                        // Limit to chosen settings of minima and maxima to avoid drama.
                        if (ageSleepExceptionMs > sleepMaxMs)
                        {
                            ageSleepExceptionMs = sleepMaxMs;
                        }

                        // Authentication is refreshed after every recoverable failure, before the
                        // next try; a failure here is only traced and the loop still continues.
                        try
                        {
                            Reauthenticate(owner, executionOptions, sqlExecutionStep);
                        }
                        catch (Exception reauthenticateException)
                        {
                            DraritixTrace.WriteLine(
                                owner, executionOptions,
                                $"Re-authentication during exception handling failed, ignore till next try: {reauthenticateException}", "itgenoda642");
                        }

                        continue;
                    }

                    // With a single allowed try the original exception is rethrown unchanged
                    // instead of being wrapped.
                    if (maxTries == 1)
                    {
                        throw;
                    }

                    // Exhausted retries end in a ValidationException whose code is mapped from the
                    // original's message code: one specific code gets its own throw code, and any
                    // other code, or the default when none is found, gets the general one.
                    string messageCode = e.GetMessageCode(owner, executionOptions, "itgenoda359");

                    string throwMessageCode =
                        messageCode switch
                               {
                                   "itgenoda138" => "itgenoda782",
                                   _ => "itgenoda359",
                               };

                    // Whole seconds since the first attempt, truncated by the int cast, so 12.9 s
                    // becomes 12; it is formatted into the hint together with the try count and
                    // CommercialName.
                    double duration = (int)(DateTime.UtcNow - callStartUtc).TotalSeconds;

                    throw new ValidationException(
                        owner,
                        executionOptions,
                        throwMessageCode,
                        StringifyFormat.FormatSafe(
                            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_odata_crash_msg_par1"),
                            DateTime.UtcNow),
                        StringifyFormat.FormatSafe(
                            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_odata_crash_hint_par3"),
                            callTry, duration, CommercialName),
                        outerException: e,
                        relatedTo: urlToCall);
                }

                // Non-recoverable failures are traced with type, message code, partition, elapsed
                // time and anonymized URL, then rethrown unchanged, so the caller gets the
                // original exception with the context data added above.
                string nonRecoverableText =
                    $"Non-recoverable generic exception of type '{e.GetType().Name}' and message code '{e.GetMessageCode(owner, executionOptions, "itgenoda517")}' when retrieving text data of partition '{partitionCode}' after {(DateTime.UtcNow - callStartUtc).TotalMilliseconds:N0} ms using '{HttpHelper.AnonymizeUrl(owner, executionOptions, urlToCall)}' of '{objectDefinition?.CallSafeName}'. {e}";

                DraritixTrace.WriteLine(
                    owner, executionOptions,
                    nonRecoverableText, "itgenoda643");

                throw;
            }
        } while (doRetry);

        throw new DraritixSystemException(
            owner,
            executionOptions,
            "itgenoda024",
            "Internal error! Action did not succeed, but no error.");
    }
        
}
