/*
 * Sends a request body to an API URL and returns the raw response bytes, checking an in-memory
 * HTTP cache and then a disk cache before going to the network. Both cache lookups and stores
 * share one result cache id, built from the absolute URL, the call name, the partition and a
 * suffix made of the method and part of a checksum of the body. A live call builds and validates
 * the absolute URL, prepares the web request, writes the body and passes the request to
 * DoRequestBytes. Successful authenticated answers are written back to whichever caches the
 * settings allow. Failures go round a retry loop in which the try counter and the backoff delay
 * carry over between tries. OAuth failures reauthenticate and back off, recoverable errors choose
 * per-type retry limits and delays, and every other failure is rethrown.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Draritix.Basics;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData.Protocol;
using Draritix.Data.Providers.Projection;
using Draritix.RestApi.Common;
using Newtonsoft.Json;
using Draritix.Data.Providers.Database;
using Draritix.Interface.Data;
using Draritix.Data.Build;

namespace Draritix.Data.Providers.OData;

public abstract partial class ODataProvider
{
    /// <summary>
    /// Returns the response body as bytes, taken from a cache hit or from a live request. The out
    /// parameter executionStatistics is filled by whichever cache lookup is tried, or by
    /// DoRequestBytes on a live call. The method defaults to POST, and the request may retry
    /// several times before it returns or throws.
    /// </summary>
    protected byte[] PostReturningBytes(
        GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string relativeUrl, Dictionary<string, string> inHeaders, byte[] postData, string anonymizedPostText, CacheSettings cacheSettings,
                                      ObjectDefinition objectDefinition, QueryObject queryObject, bool allowRetryOnConnectionLoss, ParameterList parameters, out ExecutionStatistics executionStatistics,
                                      string acceptMimeType = "application/json", string contentType = null, bool authenticate = true, bool preventRetryOnAuthenticationFailure = false, string partitionCode = null,
                                      string method = null, string callSafeNameOverrule = null, bool throwExceptionOnNonSuccessfulStatusCode = true, string publicQueryParameters = null)
    {
        // Despite its name, this holds the anonymized relative URL rather than post data. It is
        // used only in trace messages, so the real URL stays out of those traces.
        var postDataTextAnonimized      = HttpHelper.AnonymizeUrl(owner, executionOptions, relativeUrl);
        // This absolute URL only feeds the cache key. The URL actually requested is built again
        // inside the loop from ApiBaseUrl and relativeUrl.
        var url                         = MakeUrlAbsolute(relativeUrl, GetApiBaseUrlTrimSlash(owner, executionOptions, objectDefinition));

        // The key suffix is "-" followed by the method and characters 1 to 8 of the body checksum.
        // For example, method "PATCH" and checksum "Xabcdefgh…" give "-PATCHabcdefgh". If the
        // checksum is null, the null-conditional call yields null and Append adds nothing, so the
        // suffix is just "-PATCH".
        var methodPostData = new StringBuilder(32);
        methodPostData.Append("-");
        if (!string.IsNullOrEmpty(method))
        {
            methodPostData.Append(method);
        }

        // Substring(1, 8) needs a checksum of at least nine characters. A null method adds nothing
        // here because the POST default is applied only further down, so a null method and an
        // explicit "POST" produce different keys.
        methodPostData.Append(Encryption.DetermineChecksum(owner, executionOptions, postData)?.Substring(1, 8));

        var methodPostDataMd5OrRange = methodPostData.ToString();

        // This id is used for both cache lookups and both cache stores. Any change to the inputs
        // therefore changes which stored answers can be found.
        var resultCacheId =
            GetResultCacheId(owner, executionOptions, sqlExecutionStep, cacheSettings, url, objectDefinition, partitionCode, this.DataContainerId, null, methodPostDataMd5OrRange, callSafeNameOverrule, url, true);

        // The log name is the call-name override when one is given, otherwise the object
        // definition's qualified name. It is null when neither is available.
        var logTableName =
            string.IsNullOrEmpty(callSafeNameOverrule)
                ? objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)
                : callSafeNameOverrule;

        // The memory cache is tried first. On a hit the cached body is returned at once and
        // executionStatistics comes from the cached entry.
        var useStoreInHttpMemoryCache = cacheSettings.AllowRetrieveFromHttpMemoryCache;
        var usedHttpMemoryCache       = false;

        if (useStoreInHttpMemoryCache)
        {
            usedHttpMemoryCache =
                TryGetHttpFromMemoryCache(owner, executionOptions, sqlExecutionStep, objectDefinition, parameters, callSafeNameOverrule, publicQueryParameters, resultCacheId, cacheSettings.RetrieveFromHttpMemoryCacheMaxAgeSec,
                                          url, this.DataContainerId, out var httpMemoryCacheObject, out executionStatistics);

            if (usedHttpMemoryCache)
            {
                return httpMemoryCacheObject.ResponseBinaryBody;
            }

            // This trace is written only after a memory-cache miss.
            DraritixTrace.WriteLine(owner, executionOptions, $"Post message to '{postDataTextAnonimized}', since answer not in memory cache.", "itgenoda644");
        }

        // The disk cache is tried only when memory was not allowed or missed. A disk hit is
        // returned directly and is not copied into the memory cache here.
        var useRetrieveFromHttpDiskCache = cacheSettings.AllowRetrieveFromDiskCache;
        var usedHttpDiskCache            = false;

        if (useRetrieveFromHttpDiskCache)
        {
            usedHttpDiskCache =
                TryGetHttpFromDiskCache(owner, executionOptions, sqlExecutionStep, objectDefinition, parameters, callSafeNameOverrule, publicQueryParameters, cacheSettings, resultCacheId,
                                        cacheSettings.RetrieveFromDiskCacheMaxAgeSec, cacheSettings.RequireEncryption, url, this.DataContainerId, true, partitionCode, logTableName, out var httpDiskCacheObject,
                                        out executionStatistics);

            if (usedHttpDiskCache)
            {
                return httpDiskCacheObject.ResponseBinaryBody;
            }
        }

        // A null body becomes an empty array so that Length and Write below still work. The JSON
        // content-type default applies only when a body was given, so with a null body contentType
        // stays as passed, which may be null.
        if (postData == null)
        {
            postData = new byte[] { };
        }
        else
        {
            contentType = contentType.IfNullOrEmpty("application/json; charset=utf-8");
        }

        // The default is applied after the cache key was computed, so it affects only the request
        // itself.
        method = method.IfNullOrEmpty("POST");

        // postTry counts every attempt, whether the retry came from an OAuth failure or a
        // recoverable error. lastSleepOnExceptionMs holds the current backoff and is shared by
        // both retry paths. t1 marks the start for the elapsed times reported in messages.
        var         postTry                         = 0;
        long?       lastSleepOnExceptionMs          = null;
        var         t1                              = DateTime.UtcNow;
        byte[]      resultBytes;
        // retryPost is never set to false, so the loop ends only by a return or a throw.
        var         retryPost                       = true;
        bool        authenticationStillOk;

        do
        {
            // The absolute URL is reset on each try so that the exception data attached below
            // reflects only this attempt. It stays null when the failure happens before the URL is
            // built.
            var relativeUrlAbsolute = (string)null;
            postTry++;

            DraritixTrace.WriteLine(owner, executionOptions, $"{method} try #{postTry:N0} on '{postDataTextAnonimized}'.", "itgenoda645");

            // Both timeouts are read again on each try and are passed, together with postTry, to
            // the request helper.
            var httpPostTimeoutMs        = HttpPostTimeoutMs;
            var httpPostTimeoutMaxTimeMs = HttpPostTimeoutMaxOnRetryMs;

            try
            {
                var stringBuilder = new StringBuilder(256);

                // An absolute relativeUrl is used exactly as given. A relative one needs
                // ApiBaseUrl, and the ValidationException thrown when that is empty is caught by
                // the handler below and classified like any other failure.
                if (new Uri(relativeUrl, UriKind.RelativeOrAbsolute).IsAbsoluteUri)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"The URI '{postDataTextAnonimized}' is already absolute. No need to prefix it.", "itgenoda646");
                }
                else
                {
                    if (string.IsNullOrEmpty(this.ApiBaseUrl))
                    {
                        throw new ValidationException(owner, executionOptions, "itgenoda492", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda492_user_message"), Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda492_hint"));
                    }

                    stringBuilder.Append(GetApiBaseUrlTrimSlash(owner, executionOptions, objectDefinition));

                    // A slash is inserted only when the relative part lacks one. For example, base
                    // "api" and "Orders" give "api/Orders", while "/Orders" is appended as is.
                    if (!string.IsNullOrEmpty(relativeUrl) && !relativeUrl.StartsWith("/"))
                    {
                        stringBuilder.Append("/");
                    }
                }

                stringBuilder.Append(relativeUrl);
                relativeUrlAbsolute = stringBuilder.ToString();

                DraritixTrace.WriteLine(
                    owner, executionOptions, $"{method} {postData.Length:N0} bytes of data to URL '{postDataTextAnonimized}'. Disk cache: {usedHttpDiskCache}/{useRetrieveFromHttpDiskCache}, memory cache {usedHttpMemoryCache}/{useStoreInHttpMemoryCache}.", "itgenoda647");

                // Will fail if not valid.
                this.ValidateUrl(owner, executionOptions, relativeUrlAbsolute);

                // The helper is given "POST", but the request method is overwritten just below
                // with the actual method.
                var request = HttpHelper.GetHttpPostWebRequest(owner, executionOptions, this.Manager, relativeUrlAbsolute, acceptMimeType, null, httpPostTimeoutMs, httpPostTimeoutMaxTimeMs, postTry, false, contentType, "POST", null, true, false, MaximumUrlLength, null);

                // Length, type, method and headers must all be set before GetRequestStream is
                // called, because HttpWebRequest does not allow them to change after the request
                // stream has been obtained.
                request.ContentLength = postData.Length;
                request.ContentType   = contentType;
                request.Method        = method;

                // Caller headers overwrite any headers of the same name that the helper already
                // set.
                if (inHeaders != null)
                {
                    foreach (var item in inHeaders)
                    {
                        request.Headers[item.Key] = item.Value;
                    }
                }

                // Authentication is applied after the caller headers, so whatever it sets is
                // applied last.
                if (authenticate)
                {
                    AddAuthenticationToRequest(owner, executionOptions, sqlExecutionStep, request);
                }

                // The body is written in full and the stream is disposed before DoRequestBytes
                // reads the response.
                using (var requestStream = request.GetRequestStream())
                {
                    requestStream.Write(postData, 0, postData.Length);
                }

                const bool throwExceptionOnErrorResponse = true;

                // With throwExceptionOnErrorResponse set to true, error responses surface as
                // exceptions and go to the retry handling below. Each try gets a fresh Guid.
                resultBytes =
                    DoRequestBytes(owner, executionOptions, request, relativeUrlAbsolute, objectDefinition, queryObject, partitionCode, callSafeNameOverrule, null, throwExceptionOnErrorResponse, allowRetryOnConnectionLoss, parameters, Guid.NewGuid(), throwExceptionOnNonSuccessfulStatusCode, postData, httpPostTimeoutMs, httpPostTimeoutMaxTimeMs, resultCacheId, publicQueryParameters, sqlExecutionStep, out executionStatistics, out var _);

                // An answer is cached only when bytes and statistics are both present and the call
                // was authenticated, so unauthenticated calls are never cached. Memory and disk
                // each get a separate cache object built with its own compression level.
                if (resultBytes != null &&
                    executionStatistics != null &&
                    authenticate)
                {
                    if (cacheSettings.StoreAnswerInHttpMemoryCache)
                    {
                        var httpResponseCacheMemoryObject =
                            new HttpResponseCacheObject(owner, executionOptions, resultBytes, executionStatistics?.Headers, executionStatistics?.ReturnUrl, method, null, HttpMemoryCacheCompressionLevel, resultCacheId, this.DataContainerId, this.GetUserLogOnCode(owner, executionOptions), executionStatistics?.ResponseContentType, executionStatistics?.ResponseStatusCode, partitionCode, logTableName, executionStatistics);

                        this.MemorizeInHttpMemoryCache(owner, executionOptions, sqlExecutionStep, httpResponseCacheMemoryObject, this.DataContainerId);
                    }

                    if (cacheSettings.StoreAnswerInDiskCache)
                    {
                        var httpResponseCacheDiskObject =
                            new HttpResponseCacheObject(owner, executionOptions, resultBytes, executionStatistics?.Headers, executionStatistics?.ReturnUrl, method, null, HttpDiskCacheCompressionLevel, resultCacheId, this.DataContainerId, this.GetUserLogOnCode(owner, executionOptions), executionStatistics?.ResponseContentType, executionStatistics?.ResponseStatusCode, partitionCode, logTableName, executionStatistics);

                        MemorizeInHttpDiskCache(owner, executionOptions, sqlExecutionStep, cacheSettings, httpResponseCacheDiskObject, this.DataContainerId, cacheSettings.RequireEncryption, this.HttpDiskCacheIgnoreWriteErrors, cacheSettings.Compression, true, partitionCode, objectDefinition, callSafeNameOverrule);
                    }
                }

                return resultBytes;
            }
            catch (Exception e)
            {
                // Request context is attached to the exception for diagnostics. The absolute URL
                // may be null if the failure happened before it was built.
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-post-bytes-relative-url", relativeUrl);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-post-bytes-mime-type", acceptMimeType);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-post-bytes-absolute-url", relativeUrlAbsolute);

                // The OAuth path is taken only while tries remain under oauthExceptionMaxTries and
                // retrying is not prevented. Otherwise the OAuth exception falls through to the
                // general recovery classification below.
                if (e is OAuthException && postTry < oauthExceptionMaxTries && !preventRetryOnAuthenticationFailure)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"OAuth Exception on POST bytes; try to reauthenticate in try {postTry:N0} out of {oauthExceptionMaxTries:N0}.", "itgenoda648");

                    // If reauthentication reports failure, the original exception is rethrown
                    // unchanged.
                    authenticationStillOk = Reauthenticate(owner, executionOptions, sqlExecutionStep);

                    if (!authenticationStillOk)
                    {
                        throw;
                    }

                    {
                        // The first sleep is the initial value times one plus a random number in
                        // [0, 1), so an initial value of 1000 gives 1000 to 1999 ms. A backoff
                        // left below the initial value by an earlier branch is raised to the
                        // initial value.
                        var initialSleep = oauthExceptionSleepInitialMs;
                        var maxSleep     = oauthExceptionSleepMaxMs;
                        var multiplier   = oauthExceptionSleepMultiplicator;

                        if (!lastSleepOnExceptionMs.HasValue)
                        {
                            lastSleepOnExceptionMs = (int)(initialSleep * (1 + rndTimeVariationsOnException.NextDouble()));
                        }
                        else if (lastSleepOnExceptionMs.Value < initialSleep)
                        {
                            lastSleepOnExceptionMs = initialSleep;
                        }

                        var actualSleepMs = lastSleepOnExceptionMs ?? 0;

                        DraritixTrace.WriteLine(owner, executionOptions, $"Sleep on OAuth unauthorized for {actualSleepMs:N0} ms.", "itgenoda649", sleepMs:actualSleepMs, logTableName:callSafeNameOverrule ?? objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), partitionCode:partitionCode);

                        ThreadUtility.Sleep(owner, executionOptions, sqlExecutionStep, actualSleepMs, "itgenoda797", partitionCode:partitionCode, logTableName:logTableName);
                        // After each sleep the delay grows by the multiplier and is capped below.
                        // For example, 1500 ms with multiplier 2 becomes 3000, and a cap of 2000
                        // reduces it to 2000.
                        lastSleepOnExceptionMs = (int)(lastSleepOnExceptionMs * multiplier).Value;

                        if (lastSleepOnExceptionMs > maxSleep)
                        {
                            lastSleepOnExceptionMs = maxSleep;
                        }
                    }
                    // The loop restarts, so postTry increases and the request is built again from
                    // scratch.
                    continue;
                }

                // Item2 of the returned tuple is the exception to classify, which need not be e
                // itself. A null result counts as not recoverable.
                var exception = GetRecoveryInformationFromException(owner, executionOptions, e, allowRetryOnConnectionLoss).Item2;

                var retryableException = exception?.IsRecoverable() ?? false;

                if (retryableException)
                {
                    int    maximumTries;
                    long   initialSleepTimeMs;
                    long   maximumSleepTimeMs;
                    double sleepTimeMultiplicator;

                    // The type tests run in order and the first match picks the four retry
                    // settings: maximum tries, initial sleep, maximum sleep and multiplier.
                    if (exception is SocketException socketException)
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, $"A socket exception occurred: {socketException.SocketErrorCode}.", "itgenoda650");

                        maximumTries             = downloadErrorSocketExceptionMaxTries;
                        initialSleepTimeMs       = downloadErrorSocketExceptionSleepInitialMs;
                        maximumSleepTimeMs       = downloadErrorSocketExceptionSleepMaxMs;
                        sleepTimeMultiplicator   = downloadErrorSocketExceptionSleepMultiplicator;
                    }
                    else if (exception is IOException)
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, $"An I/O exception occurred: {e.Message}.", "itgenoda651");

                        maximumTries             = downloadErrorIoExceptionMaxTries;
                        initialSleepTimeMs       = downloadErrorIoExceptionSleepInitialMs;
                        maximumSleepTimeMs       = downloadErrorIoExceptionSleepMaxMs;
                        sleepTimeMultiplicator   = downloadErrorIoExceptionSleepMultiplicator;
                    }
                    else if (exception is ApiOverloadException apiOverloadException)
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, $"An API overload exception occurred: {e.Message}.", "itgenoda652");

                        maximumTries             = downloadErrorTooManyRequestsMaxTries;
                        // Server-supplied backoff bounds can raise the configured ones but never
                        // lower them. For example, a configured 500 ms initial sleep and an
                        // exception minimum of 2000 ms give 2000 ms.
                        initialSleepTimeMs       = Math.Max(downloadErrorTooManyRequestsSleepInitialMs, apiOverloadException.MinimumBackoffTimeMs);
                        maximumSleepTimeMs       = Math.Max(downloadErrorTooManyRequestsSleepMaxMs,     apiOverloadException.MaximumBackoffTimeMs);
                        sleepTimeMultiplicator   = downloadErrorTooManyRequestsSleepMultiplicator;
                    }
                    else if (exception is WebException webException)
                    {
                        var httpWebResponse   = webException.Response as HttpWebResponse;
                        // The status code is read from the response, which can be null when the
                        // exception carries no response. In that case only the fallback checks
                        // further down can match.
                        var httpStatusCodeNew = HttpHelper.GetHttpGetWebResponseStatusCode(owner, executionOptions, httpWebResponse, true);

                        if (httpWebResponse != null)
                        {
                            DraritixTrace.WriteLine(owner, executionOptions, $"A web server exception occurred with status code '{httpWebResponse.StatusCode}': {webException.Message}.", "itgenoda653");
                        }

                        if (httpStatusCodeNew == HttpStatusCode.InternalServerError)
                        {
                            maximumTries             = downloadErrorInternalServerErrorMaxTries;
                            initialSleepTimeMs       = downloadErrorInternalServerErrorSleepInitialMs;
                            maximumSleepTimeMs       = downloadErrorInternalServerErrorSleepMaxMs;
                            sleepTimeMultiplicator   = downloadErrorInternalServerErrorSleepMultiplicator;
                        }
                        else if (httpStatusCodeNew == HttpStatusCode.ServiceUnavailable)
                        {
                            maximumTries             = downloadErrorServerUnavailableMaxTries;
                            initialSleepTimeMs       = downloadErrorServerUnavailableSleepInitialMs;
                            maximumSleepTimeMs       = downloadErrorServerUnavailableSleepMaxMs;
                            sleepTimeMultiplicator   = downloadErrorServerUnavailableSleepMultiplicator;
                        }
                        else if (httpStatusCodeNew == HttpStatusCode.TooManyRequests)
                        {
                            maximumTries             = downloadErrorTooManyRequestsMaxTries;
                            initialSleepTimeMs       = downloadErrorTooManyRequestsSleepInitialMs;
                            maximumSleepTimeMs       = downloadErrorTooManyRequestsSleepMaxMs;
                            sleepTimeMultiplicator   = downloadErrorTooManyRequestsSleepMultiplicator;
                        }
                        else if (httpStatusCodeNew == HttpStatusCode.BadGateway)
                        {
                            maximumTries             = downloadErrorBadGatewayMaxTries;
                            initialSleepTimeMs       = downloadErrorBadGatewaySleepInitialMs;
                            maximumSleepTimeMs       = downloadErrorBadGatewaySleepMaxMs;
                            sleepTimeMultiplicator   = downloadErrorBadGatewaySleepMultiplicator;
                        }
                        else if (httpStatusCodeNew == HttpStatusCode.GatewayTimeout
                                 || httpStatusCodeNew == (HttpStatusCode)524 // A Timeout Occurred
                                 || httpStatusCodeNew == (HttpStatusCode)522 // Connection timed out
                                )
                        {
                            maximumTries             = downloadErrorGatewayTimeoutMaxTries;
                            initialSleepTimeMs       = downloadErrorGatewayTimeoutSleepInitialMs;
                            maximumSleepTimeMs       = downloadErrorGatewayTimeoutSleepMaxMs;
                            sleepTimeMultiplicator   = downloadErrorGatewayTimeoutSleepMultiplicator;
                        }
                        else if (httpStatusCodeNew == (HttpStatusCode)599) // Network Connect Timeout Error
                        {
                            maximumTries             = downloadErrorNetworkConnectTimeoutMaxTries;
                            initialSleepTimeMs       = downloadErrorNetworkConnectTimeoutSleepInitialMs;
                            maximumSleepTimeMs       = downloadErrorNetworkConnectTimeoutSleepMaxMs;
                            sleepTimeMultiplicator   = downloadErrorNetworkConnectTimeoutSleepMultiplicator;
                        }
                        else if (httpStatusCodeNew == (HttpStatusCode)590) // Pipe Connect Timeout Error
                        {
                            maximumTries             = downloadError590MaxTries;
                            initialSleepTimeMs       = downloadError590SleepInitialMs;
                            maximumSleepTimeMs       = downloadError590SleepMaxMs;
                            sleepTimeMultiplicator   = downloadError590SleepMultiplicator;
                        }
                        else if (httpStatusCodeNew == HttpStatusCode.RequestTimeout)
                        {
                            maximumTries             = downloadErrorRequestTimeoutMaxTries;
                            initialSleepTimeMs       = downloadErrorRequestTimeoutSleepInitialMs;
                            maximumSleepTimeMs       = downloadErrorRequestTimeoutSleepMaxMs;
                            sleepTimeMultiplicator   = downloadErrorRequestTimeoutSleepMultiplicator;
                        }
                        else if (httpStatusCodeNew == HttpStatusCode.Forbidden)
                        {
                            maximumTries             = downloadErrorForbiddenMaxTries;
                            initialSleepTimeMs       = downloadErrorForbiddenSleepInitialMs;
                            maximumSleepTimeMs       = downloadErrorForbiddenSleepMaxMs;
                            sleepTimeMultiplicator   = downloadErrorForbiddenSleepMultiplicator;
                        }
                        else if (httpStatusCodeNew == HttpStatusCode.Unauthorized)
                        {
                            DraritixTrace.WriteLine(owner, executionOptions, $"A web exception occurred: {e.Message}.", "itgenoda654");

                            maximumTries             = downloadErrorUnauthorizedMaxTries;
                            initialSleepTimeMs       = downloadErrorUnauthorizedSleepInitialMs;
                            maximumSleepTimeMs       = downloadErrorUnauthorizedSleepMaxMs;
                            sleepTimeMultiplicator   = downloadErrorUnauthorizedSleepMultiplicator;
                        }
                        else if (httpStatusCodeNew == HttpStatusCode.NotImplemented)
                        {
                            DraritixTrace.WriteLine(owner, executionOptions, $"A web exception occurred: {e.Message}.", "itgenoda655");

                            maximumTries             = downloadErrorNotImplementedMaxTries;
                            initialSleepTimeMs       = downloadErrorNotImplementedSleepInitialMs;
                            maximumSleepTimeMs       = downloadErrorNotImplementedSleepMaxMs;
                            sleepTimeMultiplicator   = downloadErrorNotImplementedSleepMultiplicator;
                        }
                        else if (httpStatusCodeNew == HttpStatusCode.UnprocessableEntity)
                        {
                            DraritixTrace.WriteLine(owner, executionOptions, $"A web exception occurred: {e.Message}.", "itgenoda656");

                            maximumTries             = downloadErrorUnprocessableEntityMaxTries;
                            initialSleepTimeMs       = downloadErrorUnprocessableEntitySleepInitialMs;
                            maximumSleepTimeMs       = downloadErrorUnprocessableEntitySleepMaxMs;
                            sleepTimeMultiplicator   = downloadErrorUnprocessableEntitySleepMultiplicator;
                        }
                        else if (httpStatusCodeNew == HttpStatusCode.NotFound)
                        {
                            DraritixTrace.WriteLine(owner, executionOptions, $"A web exception occurred: {e.Message}.", "itgenoda781");

                            maximumTries             = downloadErrorNotFoundMaxTries;
                            initialSleepTimeMs       = downloadErrorNotFoundSleepInitialMs;
                            maximumSleepTimeMs       = downloadErrorNotFoundSleepMaxMs;
                            sleepTimeMultiplicator   = downloadErrorNotFoundSleepMultiplicator;
                        }
                        else if (httpStatusCodeNew == HttpStatusCode.BadRequest)
                        {
                            maximumTries             = downloadErrorBadRequestMaxTries;
                            initialSleepTimeMs       = downloadErrorBadRequestSleepInitialMs;
                            maximumSleepTimeMs       = downloadErrorBadRequestSleepMaxMs;
                            sleepTimeMultiplicator   = downloadErrorBadRequestSleepMultiplicator;
                        }
                        else if (webException.Status == WebExceptionStatus.Timeout)
                        {
                            DraritixTrace.WriteLine(owner, executionOptions, $"A web timeout exception occurred (timeout {httpPostTimeoutMs:N0} ms): {e.Message}.", "itgenoda657");

                            maximumTries             = downloadErrorTimeoutMaxTries;
                            initialSleepTimeMs       = downloadErrorTimeoutSleepInitialMs;
                            maximumSleepTimeMs       = downloadErrorTimeoutSleepMaxMs;
                            sleepTimeMultiplicator   = downloadErrorTimeoutSleepMultiplicator;
                        }
                        else
                        {
                            DraritixTrace.WriteLine(owner, executionOptions, $"A web exception occurred: {e.Message}.", "itgenoda658");

                            maximumTries             = downloadErrorWebExceptionMaxTries;
                            initialSleepTimeMs       = downloadErrorWebExceptionSleepInitialMs;
                            maximumSleepTimeMs       = downloadErrorWebExceptionSleepMaxMs;
                            sleepTimeMultiplicator   = downloadErrorWebExceptionSleepMultiplicator;
                        }
                    }
                    else if (exception is JsonException)
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, $"A JSON exception occurred: {e.Message}.", "itgenoda659");

                        maximumTries             = downloadErrorJsonExceptionMaxTries;
                        initialSleepTimeMs       = downloadErrorJsonExceptionSleepInitialMs;
                        maximumSleepTimeMs       = downloadErrorJsonExceptionSleepMaxMs;
                        sleepTimeMultiplicator   = downloadErrorJsonExceptionSleepMultiplicator;
                    }
                    else
                    {
                        // The type name in the trace comes from e, not from the classified
                        // exception.
                        var stype = e.GetType();
                        var sname = DataBasicUtility.GetSimplifiedTypeName(owner, executionOptions, stype);

                        DraritixTrace.WriteLine(owner, executionOptions, $"An exception occurred of type '{sname}': {e.Message}.", "itgenoda660");

                        maximumTries             = downloadErrorOtherExceptionMaxTries;
                        initialSleepTimeMs       = downloadErrorOtherExceptionSleepInitialMs;
                        maximumSleepTimeMs       = downloadErrorOtherExceptionSleepMaxMs;
                        sleepTimeMultiplicator   = downloadErrorOtherExceptionSleepMultiplicator;
                    }

                    // This applies the same jitter-and-floor start as the OAuth path. Because the
                    // variable is shared, a delay that grew on one path carries over to the other.
                    if (!lastSleepOnExceptionMs.HasValue)
                    {
                        lastSleepOnExceptionMs = (int)(initialSleepTimeMs * (1 + rndTimeVariationsOnException.NextDouble()));
                    }
                    else if (lastSleepOnExceptionMs.Value < initialSleepTimeMs)
                    {
                        lastSleepOnExceptionMs = initialSleepTimeMs;
                    }

                    // The shared postTry is compared with the limit for the current failure type.
                    // With maximumTries 3, tries 1 and 2 sleep and retry, and try 3 falls through
                    // to the throws below.
                    if (postTry < maximumTries)
                    {
                        string messageCode;

                        // Tries 1 to 5 each get their own message code, and try 6 onward share one
                        // code.
                        switch (postTry)
                        {
                            case 1:
                                messageCode = "itgenoda351";
                                break;
                            case 2:
                                messageCode = "itgenoda352";
                                break;
                            case 3:
                                messageCode = "itgenoda353";
                                break;
                            case 4:
                                messageCode = "itgenoda354";
                                break;
                            case 5:
                                messageCode = "itgenoda355";
                                break;
                            default:
                                messageCode = "itgenoda356";
                                break;
                        }

                        // The text reports elapsed milliseconds since the first try, the upcoming
                        // sleep and the try count against the current limit.
                        var textBase =
                            $"Try again on failing to retrieve text data of partition '{partitionCode}' after {(DateTime.UtcNow - t1).TotalMilliseconds:N0} ms using '{HttpHelper.AnonymizeUrl(owner, executionOptions, relativeUrlAbsolute)}' of '{objectDefinition?.CallSafeName}'. Waiting for {lastSleepOnExceptionMs:N0} ms and try again. Try #{postTry:N0} of {maximumTries:N0}";

                        var guid = Guid.NewGuid();
                        var text = $"{textBase}; message ID '{guid}'. {e}";

                        DraritixTrace.WriteLine(owner, executionOptions, text, "itgenoda661");

                        // The failure is reported to the manager as a warning, not an error. The
                        // same Guid appears in the trace text, so log and trace entries can be
                        // matched.
                        this.Manager.HandleUnexpectedException(owner, executionOptions, null, new DraritixSystemException(owner, executionOptions, messageCode, text, null, null, postTry.ToString(), e, false, guid), false, null, false, null, LoggingLevel.Warning, null, null, null, this);

                        var sleepTime = lastSleepOnExceptionMs ?? 0;

                        DraritixTrace.WriteLine(owner, executionOptions, $"Sleep on OData post bytes for {sleepTime:N0} ms.", "itgenoda662", sleepMs:sleepTime, logTableName:callSafeNameOverrule ?? objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), partitionCode:partitionCode);

                        ThreadUtility.Sleep(owner, executionOptions, sqlExecutionStep, sleepTime, "itgenoda798", partitionCode:partitionCode, logTableName:logTableName);
                        // The delay grows by the type's multiplier and is then capped at that
                        // type's maximum. For example, 4000 ms times 1.5 gives 6000, and a maximum
                        // of 5000 reduces it to 5000.
                        lastSleepOnExceptionMs = (int)(lastSleepOnExceptionMs * sleepTimeMultiplicator).Value;

                        if (lastSleepOnExceptionMs > maximumSleepTimeMs)
                        {
                            lastSleepOnExceptionMs = maximumSleepTimeMs;
                        }

                        // Reauthentication before the retry is best effort. A failure here is only
                        // traced, so the next try still runs and surfaces any lasting problem.
                        try
                        {
                            Reauthenticate(owner, executionOptions, sqlExecutionStep);
                        }
                        catch (Exception eau)
                        {
                            DraritixTrace.WriteLine(owner, executionOptions, $"Re-authentication during exception handling failed, ignore till next try: {eau}", "itgenoda663");
                        }

                        continue;
                    }

                    // A limit of exactly one rethrows the original exception unchanged. Any other
                    // exhausted limit is wrapped in the ValidationException below.
                    if (maximumTries == 1)
                    {
                        throw;
                    }

                    var result     = "itgenoda357";
                    var elapsed    = DateTime.UtcNow - t1;
                    var elapsedSec = (int)elapsed.TotalSeconds;

                    // The user message is formatted with the current UTC time, and the hint with
                    // the try count, the elapsed whole seconds and DisplayName. The absolute URL
                    // and the original exception travel with it.
                    throw new ValidationException(owner, executionOptions, result, Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda357_user_message_par1").FormatSafe(DateTime.UtcNow), Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda357_hint_par3").FormatSafe(postTry, elapsedSec, DisplayName), null, relativeUrlAbsolute, e);
                }
                else
                {
                    // The message code falls back to "itgenoda518" when the exception carries
                    // none. The bare rethrow keeps the original stack trace.
                    var text = $"Non-recoverable generic exception of type '{e.GetType().Name}' and message code '{e.GetMessageCode(owner, executionOptions, "itgenoda518")}' when retrieving byte data of partition '{partitionCode}' after {(DateTime.UtcNow - t1).TotalMilliseconds:N0} ms using '{HttpHelper.AnonymizeUrl(owner, executionOptions, relativeUrlAbsolute)}' of '{objectDefinition?.CallSafeName}'. {e}";

                    DraritixTrace.WriteLine(owner, executionOptions, text, "itgenoda664");

                    throw;
                }
            }
        }
        while (retryPost);

        // This is a guard: the loop ends only by a return or a throw, so reaching this line
        // signals an internal error.
        throw new DraritixSystemException(owner, executionOptions, "itgenoda358", "Internal error! Action did not succeed, but no error.");
    }
}
