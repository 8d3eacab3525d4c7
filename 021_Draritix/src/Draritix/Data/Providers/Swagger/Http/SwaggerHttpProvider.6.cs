/*
 * Fetches the raw response bytes for one Swagger-described API operation by trying the HTTP memory
 * cache first, then the disk cache, and only then the remote service. A live call builds a fresh
 * request through HttpHelper, adds authentication, picks the HTTP verb and, for POST, PUT and
 * DELETE, encodes a body as raw text, form-urlencoded pairs or JSON before
 * HttpWorker.DoRequestBytes sends it. Answers fetched live are written back to the memory and disk
 * caches when the cache settings and the CanStore checks allow. Failures are sorted by exception
 * type and HTTP status into per-category attempt limits and backoff settings from
 * HttpWorkerConfig, with a separate OAuth path that reauthenticates before retrying. The backoff
 * wait is carried from one failed attempt to the next, and the loop ends only by returning a
 * response or by throwing.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Mime;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using NSwag;


using Draritix.Basics;
using Draritix.Data.Providers.OData;
using Draritix.Data;
using Draritix.Data.Providers;
using Draritix.Data.Providers.Http;
using HttpServiceMetadata = Draritix.Data.Providers.Swagger.Http.SwaggerObjectDefinition;
using HttpServiceTableMetadata = Draritix.Data.Providers.Swagger.Http.SwaggerObjectDefinition;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Draritix.Data.Providers.Swagger.Http;

/// <summary>
/// Provider for working with (web) API's which exposed swagger metadata.
/// </summary>
public abstract partial class SwaggerHttpProvider
    : JsonProviderFromHttpWithOAuthBase
    , ISwaggerProvider
    , IJsonConsumingProvider
{
    /// <summary>
    /// On success, response holds the body bytes and executionStatistics describes whichever source
    /// answered, either a cache or the live call. The method throws DraritixSystemException up
    /// front when cacheSettings, requestSwaggerRequest or operation is null. It does not return on
    /// failure: errors that cannot be retried, or that outlast their attempt limit, are rethrown or
    /// wrapped, so a caller that gets control back always has a response.
    /// </summary>
    private void ExecuteSwaggerRequestBytes(
        GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string sessionIOAction,
        OpenApiOperationDescription operation, SwaggerRequest requestSwaggerRequest,
        string partitionCode, HttpServiceMetadata objectDefinition, QueryObject queryObject, string callSafeNameOverrule,
        string absoluteUrl, bool allowRetryOnConnectionLoss,
        CacheSettings cacheSettings, ParameterList parameters, string acceptMimeType, string publicQueryParameters, out byte[] response,
        out ExecutionStatistics executionStatistics)
    {
        // Read once, so every attempt, timeout, backoff and cache compression level in this call
        // comes from the same configuration object.
        var httpConfig = this.HttpWorkerConfig;

        // The three null checks run before any cache lookup or request. A missing input then fails
        // with its own message code instead of a null reference later on. cacheSettings drives
        // both cache lookups, requestSwaggerRequest supplies query, body and headers, and
        // operation supplies the verb and the accepted content types.
        if (cacheSettings == null)
        {
            throw new DraritixSystemException(
                owner, executionOptions, "itgensgr031", "Missing cache settings.",
                partitionCode: partitionCode);
        }

        if (requestSwaggerRequest == null)
        {
            throw new DraritixSystemException(
                owner, executionOptions, "itgensgr032", "Missing request.",
                partitionCode: partitionCode);
        }

        if (operation == null)
        {
            throw new DraritixSystemException(
                owner, executionOptions, "itgensgr033", "Missing operation description.",
                partitionCode: partitionCode);
        }

        // This query string only feeds the cache id below. The request itself is sent to
        // absoluteUrl exactly as given.
        var requestQueryString = requestSwaggerRequest.AsQueryString(owner, executionOptions);
        // Body text used for the cache id. A non-empty raw string wins, otherwise Body is
        // serialized to JSON through TreeToJsonConverter, and an empty Body gives null. This runs
        // before the verb and content type are chosen, so a body later sent form-urlencoded is
        // still keyed by its JSON form.
        string requestFormData =
            !string.IsNullOrEmpty(requestSwaggerRequest.BodyRawString)
                ? requestSwaggerRequest.BodyRawString
                : requestSwaggerRequest.Body.Count > 0
                    ? JsonConvert.SerializeObject(requestSwaggerRequest.Body, new TreeToJsonConverter(owner, executionOptions))
                    : null;

        // Key shared by both caches and passed on to DoRequestBytes. It is built from the URL,
        // object definition, partition, DataContainerId, body text and query string, so two calls
        // that differ in any of these get separate cache entries.
        var resultCacheId = this.GetResultCacheId(
            owner,
            executionOptions,
            sqlExecutionStep,
            cacheSettings,
            absoluteUrl,
            objectDefinition,
            partitionCode,
            DataContainerId, // multi-tenant database.
            requestFormData,
            requestQueryString,
            callSafeNameOverrule,
            absoluteUrl,
            true);

        // Name used in traces, exception messages and cache objects. It is the override when that
        // is non-empty, otherwise the object definition's fully qualified name, and null when
        // objectDefinition is null.
        var callForOutput =
            string.IsNullOrEmpty(callSafeNameOverrule)
                ? objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)
                : callSafeNameOverrule;

        // These flags only decide whether the caches are read. Storing a live answer is controlled
        // separately by StoreAnswerInHttpMemoryCache and StoreAnswerInDiskCache further down.
        var useHttpMemoryCache = cacheSettings.AllowRetrieveFromHttpMemoryCache;
        var useDiskCache       = cacheSettings.AllowRetrieveFromDiskCache;

        // Both out values start as null. The trace calls in the catch block can then read
        // executionStatistics?.RemoteCorrelationIds safely before any request has filled it.
        response = null;
        executionStatistics = null;

        // Verb stored with cache objects. On a cache hit it takes the verb that was saved with the
        // cached answer.
        string method = null;

        // Set to false by the first cache hit. It gates both the disk lookup and the live request.
        var doRetrieveFromSource = true;

        // Records whether each cache already held this id. A live answer is then not written back
        // into a cache that reported having it.
        bool existsInMemoryCache;
        bool existsInDiskCache;

        if (useHttpMemoryCache)
        {
            // Looks up resultCacheId within RetrieveFromHttpMemoryCacheMaxAgeSec. It also sets
            // executionStatistics, which then describe the cached call rather than a new one.
            existsInMemoryCache = HttpWorker.TryGetHttpFromMemoryCache(
                owner,
                executionOptions,
                sqlExecutionStep,
                this,
                objectDefinition,
                parameters,
                callSafeNameOverrule,
                publicQueryParameters,
                resultCacheId,
                cacheSettings.RetrieveFromHttpMemoryCacheMaxAgeSec,
                absoluteUrl,
                DataContainerId, 
                out var cacheObjectFromMemory,
                out executionStatistics
            );

            // A hit needs both the flag and an object. If the lookup reports existence but returns
            // no object, the source is still queried, but the live answer is not stored back in
            // memory because existsInMemoryCache stays true.
            if (existsInMemoryCache && cacheObjectFromMemory != null)
            {
                response  = cacheObjectFromMemory.GetResponseBinaryBody(owner, executionOptions);
                method    = cacheObjectFromMemory.Method;

                doRetrieveFromSource = false;
            }
        }
        else
        {
            // Counted as a miss, so a live answer may later be stored in memory.
            existsInMemoryCache = false;
        }

        if (doRetrieveFromSource)
        {
            // The disk cache is read only after a memory miss, and only when the settings allow
            // it.
            if (useDiskCache)
            {
                // Unlike the memory lookup, this one passes the whole cacheSettings, the container
                // alias, the partition and callForOutput. Any executionStatistics set by a failed
                // memory lookup are overwritten here.
                existsInDiskCache = HttpWorker.TryGetHttpFromDiskCache(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    this,
                    objectDefinition,
                    parameters,
                    callSafeNameOverrule,
                    publicQueryParameters,
                    cacheSettings,
                    resultCacheId,
                    absoluteUrl,
                    DataContainerId,
                    DataContainerAlias,
                    true,
                    partitionCode,
                    callForOutput,
                    out var cacheObjectFromDisk,
                    out executionStatistics
                );

                // As with memory, a reported entry without an object still leads to a live
                // request, and that answer is then not stored back on disk.
                if (existsInDiskCache && cacheObjectFromDisk != null)
                {
                    response  = cacheObjectFromDisk.GetResponseBinaryBody(owner, executionOptions);
                    method    = cacheObjectFromDisk.Method;
                    
                    doRetrieveFromSource = false; 
                }
            }
            else
            {
                // Counted as a miss, so a live answer may later be stored on disk.
                existsInDiskCache = false;
            }
            
            if (doRetrieveFromSource)
            {
                // Retry state kept for the whole loop. currentTry counts attempts from 1.
                // waitBeforeRetryTimeMs carries the backoff from one failure to the next, and the
                // OAuth path and the general path read and grow the same value.
                var    currentTry            = 0;
                double? waitBeforeRetryTimeMs = null;

                // currentStart stays fixed and gives the total elapsed time in messages.
                // previousEnd is reset at the start of each attempt, so in the BadRequest rule it
                // measures how long the current attempt took.
                var currentStart = DateTime.UtcNow;
                var previousEnd  = DateTime.UtcNow;

                // Only the OAuth path assigns this flag. Every other outcome leaves the loop
                // through return or throw.
                var tryAgain = true;

                var forcedReauthentication = false;
                
                // Timeout base and ceiling from configuration. Both are passed, together with
                // currentTry, to the request builder and to DoRequestBytes.
                var addTimeToHttpGetTimeoutMs      = httpConfig.HttpGetTimeoutMs;
                var addTimeToHttpGetTimeoutMaxMs   = httpConfig.HttpGetTimeoutMaxOnRetryMs;

                while (tryAgain)
                {
                    previousEnd = DateTime.UtcNow;
                    currentTry++;

                    string currentAbsoluteUrl = null;

                    // Declared outside the try so the timeout trace in the catch block can read
                    // httpWebRequest?.Timeout. It stays null if building the request throws.
                    IDraritixHttpRequest httpWebRequest = null;

                    const string securityContext = null;

                    try
                    {
                        // A new request object is built for every attempt. It uses the provider's
                        // HttpClient, the accept MIME type and the maximum URL length from
                        // configuration.
                        httpWebRequest = HttpHelper.GetHttpGetRequest(
                            owner,
                            executionOptions,
                            (IBasicProviderManager)Manager,
                            absoluteUrl,
                            acceptMimeType,
                            securityContext,
                            addTimeToHttpGetTimeoutMs,
                            addTimeToHttpGetTimeoutMaxMs,
                            currentTry,
                            false,
                            null,
                            true,
                            false,
                            httpConfig.MaxAcceptedUrlLength,
                            null,
                            this.GetHttpClient(owner, executionOptions),
                            Name);

                        // Authentication is added again on each attempt, so credentials refreshed
                        // by Reauthenticate after a failure apply to the next try.
                        AddAuthenticationToRequest(
                            owner, executionOptions, sqlExecutionStep, httpWebRequest);
                        
                        // An explicit method on the request wins. Otherwise the Swagger
                        // operation's method is mapped with case-sensitive comparisons against
                        // lower-case names: "get" gives GET, but "GET", "patch" or any other value
                        // throws itgensgr034. That throw is inside the try, so the handler below
                        // treats it like any other failure.
                        if (!string.IsNullOrEmpty(requestSwaggerRequest.Method))
                        {
                            method = requestSwaggerRequest.Method;
                        }
                        else if (operation.Method == "get")
                        {
                            method = "GET";
                        }
                        else if (operation.Method == "post")
                        {
                            method = "POST";
                        }
                        else if (operation.Method == "delete")
                        {
                            method = "DELETE";
                        }
                        else if (operation.Method == "put")
                        {
                            method = "PUT";
                        }
                        else
                        {
                            throw new DraritixSystemException(
                                owner, executionOptions, "itgensgr034",
                                $"Unsupported HTTP method '{operation.Method}' on table '{callForOutput}'.",
                                partitionCode: partitionCode, callIdentification: callForOutput);
                        }

                        // The chosen verb is set on the request and, after success, saved into the
                        // cache objects.
                        httpWebRequest.Method = method;

                        // Extra headers go through the indexer. If a key appears twice, the last
                        // value wins, and a name already in the request's header collection is
                        // replaced.
                        if (requestSwaggerRequest.Headers.Count > 0)
                        {
                            foreach (var header in requestSwaggerRequest.Headers)
                            {
                                httpWebRequest.Headers[header.Key] = header.Value;
                            }
                        }

                        // Stays null for GET and for requests without a body. It is also passed to
                        // DoRequestBytes alongside the request.
                        byte[] buffer = null;

                        // Only these three verbs carry a body. The comparison ignores case because
                        // an explicit method from the request may be written in any case.
                        if (method.Equals("POST", StringComparison.OrdinalIgnoreCase) ||
                            method.Equals("DELETE", StringComparison.OrdinalIgnoreCase) ||
                            method.Equals("PUT", StringComparison.OrdinalIgnoreCase))
                        {
                            // Declared Consumes takes precedence over ActualConsumes. The joined
                            // list is used only in the error message.
                            var requestContentTypes = operation.Operation.Consumes ?? operation.Operation.ActualConsumes;
                            var requestContentTypesOutput = StringifyFormat.JoinNull(", ", requestContentTypes);
                            var requestContentType        = string.Empty;
                            
                            // Body sources are tried in order: first the raw string with its own
                            // BodyContentType, then the Body dictionary encoded according to the
                            // operation's content types, then nothing. The body text computed
                            // earlier for the cache id is overwritten here.
                            if (!String.IsNullOrEmpty(requestSwaggerRequest.BodyRawString))
                            {
                                requestContentType = requestSwaggerRequest.BodyContentType;
                                requestFormData    = requestSwaggerRequest.BodyRawString;
                            }
                            else if (requestSwaggerRequest.Body.Count > 0)
                            {
                                // A Body dictionary cannot be encoded without declared content
                                // types, so this fails instead of picking a format.
                                if (requestContentTypes == null)
                                {
                                    throw new DraritixSystemException(
                                        owner, executionOptions, "itgensgr035",
                                        $"No request content types on table '{callForOutput}'.",
                                        partitionCode: partitionCode, callIdentification: callForOutput);
                                }

                                // Form-urlencoded is chosen whenever it is listed, even if JSON is
                                // listed too. Each value is first turned into a string through
                                // DataBasicUtility.ConvertToString, then key and value are
                                // URL-encoded and the pairs are joined with '&'. For example, Body
                                // entries name=abc and id=3 become name=abc&id=3.
                                if (requestContentTypes.Contains(MediaTypeNames.Application.FormUrlEncoded))
                                {
                                    requestContentType = MediaTypeNames.Application.FormUrlEncoded;

                                    requestFormData =
                                        StringifyFormat.JoinNull(
                                            "&",
                                            requestSwaggerRequest
                                               .Body
                                               .Select(
                                                   i =>
                                                       $"{HttpHelper.UrlEncode(owner, executionOptions, i.Key, false)}=" +
                                                       $"{HttpHelper.UrlEncode(owner, executionOptions, DataBasicUtility.ConvertToString(owner, executionOptions, i.Value), false)}"));
                                }
                                else if (requestContentTypes.Contains(MediaTypeNames.Application.Json))
                                {
                                    // JSON is used only when form-urlencoded is not offered. It is
                                    // serialized with the same converter as the cache id text, so
                                    // body and key match in this case.
                                    requestContentType = MediaTypeNames.Application.Json;

                                    requestFormData =
                                         JsonConvert.SerializeObject(
                                            requestSwaggerRequest.Body,
                                            new TreeToJsonConverter(owner, executionOptions));
                                }
                                else
                                {
                                    // Any set of content types that lists neither form-urlencoded
                                    // nor JSON is refused with itgensgr159 and the joined list.
                                    throw new DraritixSystemException(
                                        owner, executionOptions, "itgensgr159",
                                        $"Unsupported request content types '{requestContentTypesOutput}' on table '{callForOutput}'.",
                                        partitionCode: partitionCode, callIdentification: callForOutput);
                                }
                            }
                            else if (requestSwaggerRequest.FormData.Count > 0)
                            {
                                // With only FormData entries, nothing is encoded here and the
                                // request goes out without content, the same as when no body
                                // source is present.
                                requestContentType = null;
                                requestFormData = null;
                            }
                            else
                            {
                                requestContentType = null;
                                requestFormData = null;
                            }
                            
                            // The body is encoded as UTF-8, and ContentLength is the byte count,
                            // not the character count. For example, the 4-character text "café" is
                            // 5 bytes, because é takes two bytes.
                            if (requestFormData != null)
                            {
                                buffer = UTF8Encoding.UTF8.GetBytes(requestFormData);

                                httpWebRequest.ContentType   = requestContentType;
                                httpWebRequest.ContentLength = buffer.Length;

                                // Request stream to write into.
                                using var requestStream = httpWebRequest.GetRequestStream(owner, executionOptions);

                                // The using declaration disposes the stream when this block ends,
                                // after the whole buffer has been written.
                                requestStream.Write(buffer, 0, buffer.Length);
                            }
                        }

                        // Passed to DoRequestBytes as no security context and with retry allowed.
                        // Retry on connection loss follows the caller's
                        // allowRetryOnConnectionLoss.
                        string securityContext2 = null;
                        bool   allowRetry       = true;

                        // Sends the prepared request and returns the body bytes. A new Guid is
                        // passed on every attempt, along with the buffer and timeouts. Any
                        // exception it throws lands in the catch below and is classified there.
                        response = HttpWorker.DoRequestBytes(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            this,
                            sessionIOAction,
                            httpWebRequest,
                            absoluteUrl,
                            objectDefinition,
                            queryObject,
                            partitionCode,
                            callSafeNameOverrule,
                            securityContext2,
                            allowRetry,
                            allowRetryOnConnectionLoss,
                            parameters,
                            Guid.NewGuid(),
                            true,
                            buffer,
                            addTimeToHttpGetTimeoutMs,
                            addTimeToHttpGetTimeoutMaxMs,
                            resultCacheId,
                            publicQueryParameters,
                            out executionStatistics,
                            out var oDataErrorProcessingInstructions);

                        // A memory write needs three things: the store setting, no entry reported
                        // by the earlier lookup, and approval from CanStoreAnswerInHttpMemoryCache
                        // for these bytes and statistics. The cache object keeps headers, return
                        // URL, verb, content type and status, so a later hit can restore the
                        // method. It is compressed at HttpMemoryCacheCompressionLevel and tagged
                        // with the container and the user log-on code.
                        if (cacheSettings.StoreAnswerInHttpMemoryCache)
                        {
                            if (!existsInMemoryCache)
                            {
                                if (CanStoreAnswerInHttpMemoryCache(
                                        owner,
                                        executionOptions,
                                        sqlExecutionStep,
                                        response,
                                        executionStatistics))
                                {
                                    var memoryHttpResponse = new HttpResponseCacheObject(
                                        owner,
                                        executionOptions,
                                        response,
                                        executionStatistics?.Headers,
                                        executionStatistics?.ReturnUrl,
                                        method,
                                        null,
                                        httpConfig.HttpMemoryCacheCompressionLevel,
                                        resultCacheId,
                                        DataContainerId,
                                        GetUserLogOnCode(owner, executionOptions),
                                        executionStatistics?.ResponseContentType,
                                        executionStatistics?.ResponseStatusCode,
                                        partitionCode,
                                        callForOutput,
                                        executionStatistics);

                                    HttpWorker.MemorizeInHttpMemoryCache(
                                        owner,
                                        executionOptions,
                                        sqlExecutionStep,
                                        this,
                                        memoryHttpResponse,
                                        DataContainerId);
                                }
                            }
                        }

                        // The disk write follows the same three conditions using
                        // CanStoreAnswerInHttpDiskCache. It uses the disk compression level, the
                        // container alias, the partition and the object definition.
                        // HttpDiskCacheIgnoreWriteErrors is passed on for the handling of failed
                        // writes.
                        if (cacheSettings.StoreAnswerInDiskCache)
                        {
                            if (!existsInDiskCache)
                            {
                                if (CanStoreAnswerInHttpDiskCache(
                                        owner,
                                        executionOptions,
                                        sqlExecutionStep,
                                        response,
                                        executionStatistics))
                                {
                                    var diskHttpResponse = new HttpResponseCacheObject(
                                        owner,
                                        executionOptions,
                                        response,
                                        executionStatistics?.Headers,
                                        executionStatistics?.ReturnUrl,
                                        method,
                                        null,
                                        httpConfig.HttpDiskCacheCompressionLevel,
                                        resultCacheId,
                                        DataContainerId,
                                        GetUserLogOnCode(owner, executionOptions),
                                        executionStatistics?.ResponseContentType,
                                        executionStatistics?.ResponseStatusCode,
                                        partitionCode,
                                        callForOutput,
                                        executionStatistics);

                                    HttpWorker.MemorizeInHttpDiskCache(
                                        owner,
                                        executionOptions,
                                        sqlExecutionStep,
                                        this,
                                        cacheSettings,
                                        diskHttpResponse,
                                        Name,
                                        DataContainerId,
                                        DataContainerAlias,
                                        httpConfig.HttpDiskCacheIgnoreWriteErrors,
                                        true,
                                        partitionCode,
                                        objectDefinition,
                                        callSafeNameOverrule);
                                }
                            }
                        }

                        // Reached only after the request and both cache steps have completed. The
                        // cache writes sit in the same try, so an exception from them goes through
                        // the same retry handling as a failed request.
                        return;
                    }
                    catch (Exception queryException)
                    {
                        // The attempt's URL and try number are attached to the exception's Data
                        // under fixed keys, so they travel with it when it is rethrown or wrapped.
                        queryException.Data.AddOrKeepUntyped(
                            owner, executionOptions, "draritix-swagger-get-absolute-url", currentAbsoluteUrl, false);
                        queryException.Data.AddOrKeepUntyped(
                            owner, executionOptions, "draritix-swagger-get-tries", currentTry, false);

                        // OAuth failures, found on the exception itself or on an inner exception,
                        // take their own path while currentTry is below oauthExceptionMaxTries.
                        // That path reauthenticates, sleeps and loops without going through
                        // GetRecoveryInformationFromException.
                        var isOAuthException = queryException.IsSelfOrInnerOAuthException();

                        if (isOAuthException && 
                            currentTry < httpConfig.oauthExceptionMaxTries &&
                            !forcedReauthentication)
                        {
                            DraritixTrace.WriteLine(
                                owner, executionOptions,
                                $"OAuth Exception on GET; try to reauthenticate in try {currentTry:N0} out of {httpConfig.oauthExceptionMaxTries:N0}.",
                                "itgensgr050",
                                LoggingLevel.Warning,
                                callIdentification: callForOutput,
                                partitionCode: partitionCode,
                                remoteCorrelationIds: executionStatistics?.RemoteCorrelationIds,
                                incrementalRecords: currentTry);

                            // If Reauthenticate reports false, the original exception is rethrown
                            // unchanged. Otherwise tryAgain stays true and the loop makes another
                            // attempt.
                            tryAgain = Reauthenticate(owner, executionOptions, sqlExecutionStep);

                            if (!tryAgain)
                            {
                                throw;
                            }

                            // OAuth backoff. The first wait is the initial value scaled by 1 plus
                            // NextTimeVariationOnExceptionFactor, then truncated. A wait carried
                            // over from earlier failures is raised to at least the initial value.
                            // The sleep uses the current value, and only afterwards is it
                            // multiplied for the next failure.
                            var minimumMs = httpConfig.oauthExceptionSleepInitialMs;
                            var maximumMs = httpConfig.oauthExceptionSleepMaxMs;
                            var multiply  = httpConfig.oauthExceptionSleepMultiplicator;

                            if (!waitBeforeRetryTimeMs.HasValue)
                            {
                                waitBeforeRetryTimeMs = ((long)(minimumMs * (1 + NextTimeVariationOnExceptionFactor())));
                            }
                            else if (waitBeforeRetryTimeMs.Value < minimumMs)
                            {
                                waitBeforeRetryTimeMs = minimumMs;
                            }

                            // A value was set just above in every branch, so the fallback to 0
                            // covers only the nullable type.
                            var msToSleep = waitBeforeRetryTimeMs ?? 0;

                            DraritixTrace.WriteLine(
                                owner, executionOptions,
                                $"Sleep on OAuth unauthorized for {msToSleep:N0} ms.",
                                "itgensgr117",
                                LoggingLevel.Debug,
                                divisionPartType: msToSleep,
                                callIdentification: callForOutput,
                                partitionCode: partitionCode,
                                remoteCorrelationIds: executionStatistics?.RemoteCorrelationIds);

                            // Blocks this thread for the computed wait. The try number is passed
                            // so the sleep can be reported per attempt.
                            ThreadUtility.Sleep(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                msToSleep,
                                "itgensgr167",
                                "unauthorized oauth swagger http api",
                                partitionCode: partitionCode,
                                callIdentification: callForOutput,
                                incrementalRecords: currentTry);

                            // Grows the wait for the next OAuth failure. Example: initial 1000 ms
                            // and a variation factor of 0.25 give a first sleep of 1250 ms. A
                            // multiplier of 2 then makes 2500 ms, which is cut to the maximum when
                            // that is lower, for instance 2000 ms.
                            waitBeforeRetryTimeMs *= multiply;
                            waitBeforeRetryTimeMs = ((long)(waitBeforeRetryTimeMs));

                            if (waitBeforeRetryTimeMs > maximumMs && waitBeforeRetryTimeMs.HasValue)
                            {
                                waitBeforeRetryTimeMs = maximumMs;
                            }
                        }
                        else
                        {
                            // All other failures are interpreted first. Retry says whether any
                            // retry is allowed at all, and the interpreted exception, not the raw
                            // one, selects the retry category. The log messages still show
                            // queryException.Message.
                            var recoveryInformationFromException = GetRecoveryInformationFromException(
                                owner, executionOptions, queryException, allowRetryOnConnectionLoss);

                            var doRetry = recoveryInformationFromException.Retry;
                            var exception = recoveryInformationFromException.InterpretedException;

                            int    maximumAttempts;
                            double minimumMs;
                            double maximumMs;
                            double multiply;

                            // Each category below sets the attempt limit, initial and maximum
                            // wait, multiplier, and throwOnUnrecoverable. That flag never throws
                            // by itself. It only decides whether the warning handed to the manager
                            // is a DraritixSystemException (true) or a DraritixSqlException
                            // (false).
                            bool throwOnUnrecoverable;

                            if (doRetry)
                            {
                                // Socket failures log their SocketErrorCode and use the
                                // socket-exception settings.
                                if (exception is SocketException socketException)
                                {
                                    DraritixTrace.WriteLine(
                                        owner, executionOptions,
                                        $"A socket exception occurred: {socketException.SocketErrorCode}.",
                                        "itgensgr051",
                                        LoggingLevel.Warning,
                                        callIdentification: callForOutput,
                                        partitionCode: partitionCode,
                                        remoteCorrelationIds: executionStatistics?.RemoteCorrelationIds);

                                    throwOnUnrecoverable = false;

                                    maximumAttempts = httpConfig.downloadErrorSocketExceptionMaxTries;
                                    minimumMs       = httpConfig.downloadErrorSocketExceptionSleepInitialMs;
                                    maximumMs       = httpConfig.downloadErrorSocketExceptionSleepMaxMs;
                                    multiply        = httpConfig.downloadErrorSocketExceptionSleepMultiplicator;
                                }
                                else if (exception is System.IO.IOException)
                                {
                                    // I/O failures, which include broken streams during transfer,
                                    // use the I/O-exception settings.
                                    DraritixTrace.WriteLine(
                                        owner, executionOptions,
                                        $"An I/O exception occurred: {queryException.Message}.",
                                        "itgensgr052",
                                        LoggingLevel.Warning,
                                        callIdentification: callForOutput,
                                        partitionCode: partitionCode,
                                        remoteCorrelationIds: executionStatistics?.RemoteCorrelationIds);

                                    throwOnUnrecoverable = false;

                                    maximumAttempts = httpConfig.downloadErrorIoExceptionMaxTries;
                                    minimumMs       = httpConfig.downloadErrorIoExceptionSleepInitialMs;
                                    maximumMs       = httpConfig.downloadErrorIoExceptionSleepMaxMs;
                                    multiply        = httpConfig.downloadErrorIoExceptionSleepMultiplicator;
                                }
                                else if (exception is ApiOverloadException apiOverloadException)
                                {
                                    // Server backoff hints can only lengthen the wait. Each bound
                                    // is the larger of the configured value and the exception's
                                    // value. For example, a configured initial wait of 1000 ms and
                                    // a hint of 5000 ms give 5000 ms. Attempt count and multiplier
                                    // come from the too-many-requests settings.
                                    DraritixTrace.WriteLine(
                                        owner, executionOptions,
                                        $"An API overload exception occurred: {queryException.Message}.",
                                        "itgensgr118",
                                        LoggingLevel.Warning,
                                        callIdentification: callForOutput,
                                        partitionCode: partitionCode,
                                        remoteCorrelationIds: executionStatistics?.RemoteCorrelationIds);

                                    throwOnUnrecoverable = false;

                                    maximumAttempts = httpConfig.downloadErrorTooManyRequestsMaxTries;
                                    minimumMs       =
                                        Math.Max(
                                            httpConfig.downloadErrorTooManyRequestsSleepInitialMs,
                                            apiOverloadException.MinimumBackoffTimeMs);
                                    maximumMs       =
                                        Math.Max(
                                            httpConfig.downloadErrorTooManyRequestsSleepMaxMs,
                                            apiOverloadException.MaximumBackoffTimeMs);
                                    multiply        = httpConfig.downloadErrorTooManyRequestsSleepMultiplicator;
                                }
                                else if ((exception as DraritixHttpException ??
                                          (exception as ValidationException)?.InnerException as
                                              DraritixHttpException) is DraritixHttpException draritixHttpException)
                                {
                                    // An HTTP error is recognised either directly or as the inner
                                    // exception of a ValidationException. Its status code, taken
                                    // from the response payload, then picks the settings.
                                    var webResponsePayload = draritixHttpException.ResponsePayload;

                                    // The status is read from the payload through HttpHelper. When
                                    // the payload is null, nothing is traced or tagged, but the
                                    // status checks below still run on whatever this call
                                    // returned.
                                    var httpStatusCode =
                                        HttpHelper.GetHttpGetWebResponseStatusCode(owner, executionOptions, webResponsePayload);

                                    if (webResponsePayload != null)
                                    {
                                        DraritixTrace.WriteLine(
                                            owner, executionOptions,
                                            $"A web server exception occurred with status code '{webResponsePayload.StatusCode}': {exception.Message}.",
                                            "itgensgr119",
                                            LoggingLevel.Warning,
                                            callIdentification: callForOutput,
                                            partitionCode: partitionCode,
                                            remoteCorrelationIds: executionStatistics?.RemoteCorrelationIds);

                                        // The status code is also stored in the exception's Data,
                                        // so it is still available if the exception is rethrown or
                                        // wrapped later.
                                        queryException.Data.AddOrKeepUntyped(
                                            owner, executionOptions,
                                            "draritix-swagger-get-status-code",
                                            webResponsePayload.StatusCode,
                                            false);
                                    }

                                    // Statuses 500, 503, 429 and 502 each have their own retryable
                                    // settings. 429 uses the same settings as
                                    // ApiOverloadException, but without the server hints.
                                    if (httpStatusCode == HttpStatusCode.InternalServerError)
                                    {
                                        throwOnUnrecoverable = false;

                                        maximumAttempts = httpConfig.downloadErrorInternalServerErrorMaxTries;
                                        minimumMs       = httpConfig.downloadErrorInternalServerErrorSleepInitialMs;
                                        maximumMs       = httpConfig.downloadErrorInternalServerErrorSleepMaxMs;
                                        multiply        = httpConfig.downloadErrorInternalServerErrorSleepMultiplicator;
                                    }
                                    else if (httpStatusCode == HttpStatusCode.ServiceUnavailable)
                                    {
                                        throwOnUnrecoverable = false;

                                        maximumAttempts = httpConfig.downloadErrorServerUnavailableMaxTries;
                                        minimumMs       = httpConfig.downloadErrorServerUnavailableSleepInitialMs;
                                        maximumMs       = httpConfig.downloadErrorServerUnavailableSleepMaxMs;
                                        multiply        = httpConfig.downloadErrorServerUnavailableSleepMultiplicator;
                                    }
                                    else if (httpStatusCode == HttpStatusCode.TooManyRequests)
                                    {
                                        throwOnUnrecoverable = false;

                                        maximumAttempts = httpConfig.downloadErrorTooManyRequestsMaxTries;
                                        minimumMs       = httpConfig.downloadErrorTooManyRequestsSleepInitialMs;
                                        maximumMs       = httpConfig.downloadErrorTooManyRequestsSleepMaxMs;
                                        multiply        = httpConfig.downloadErrorTooManyRequestsSleepMultiplicator;
                                    }
                                    else if (httpStatusCode == HttpStatusCode.BadGateway)
                                    {
                                        throwOnUnrecoverable = false;

                                        maximumAttempts = httpConfig.downloadErrorBadGatewayMaxTries;
                                        minimumMs       = httpConfig.downloadErrorBadGatewaySleepInitialMs;
                                        maximumMs       = httpConfig.downloadErrorBadGatewaySleepMaxMs;
                                        multiply        = httpConfig.downloadErrorBadGatewaySleepMultiplicator;
                                    }
                                    else
                                    {
                                        // GatewayTimeout and the numeric codes 524 and 522 share
                                        // the gateway-timeout settings. The codes 599 and 590 each
                                        // have their own settings after this.
                                        if (httpStatusCode == HttpStatusCode.GatewayTimeout ||
                                            httpStatusCode == (HttpStatusCode)524 ||
                                            httpStatusCode == (HttpStatusCode)522
                                            )
                                        {
                                            throwOnUnrecoverable = false;

                                            maximumAttempts = httpConfig.downloadErrorGatewayTimeoutMaxTries;
                                            minimumMs       = httpConfig.downloadErrorGatewayTimeoutSleepInitialMs;
                                            maximumMs       = httpConfig.downloadErrorGatewayTimeoutSleepMaxMs;
                                            multiply        = httpConfig.downloadErrorGatewayTimeoutSleepMultiplicator;
                                        }
                                        else if (httpStatusCode == (HttpStatusCode)599)
                                        {
                                            throwOnUnrecoverable = false;

                                            maximumAttempts = httpConfig.downloadErrorNetworkConnectTimeoutMaxTries;
                                            minimumMs       = httpConfig.downloadErrorNetworkConnectTimeoutSleepInitialMs;
                                            maximumMs       = httpConfig.downloadErrorNetworkConnectTimeoutSleepMaxMs;
                                            multiply        = httpConfig.downloadErrorNetworkConnectTimeoutSleepMultiplicator;
                                        }
                                        else if (httpStatusCode == (HttpStatusCode)590)
                                        {
                                            throwOnUnrecoverable = false;

                                            maximumAttempts = httpConfig.downloadError590MaxTries;
                                            minimumMs       = httpConfig.downloadError590SleepInitialMs;
                                            maximumMs       = httpConfig.downloadError590SleepMaxMs;
                                            multiply        = httpConfig.downloadError590SleepMultiplicator;
                                        }
                                        else if (httpStatusCode == HttpStatusCode.RequestTimeout)
                                        {
                                            // RequestTimeout is retried with its own settings,
                                            // separate from the transport-level timeout handled
                                            // further down.
                                            throwOnUnrecoverable = false;

                                            maximumAttempts = httpConfig.downloadErrorRequestTimeoutMaxTries;
                                            minimumMs       = httpConfig.downloadErrorRequestTimeoutSleepInitialMs;
                                            maximumMs       = httpConfig.downloadErrorRequestTimeoutSleepMaxMs;
                                            multiply        = httpConfig.downloadErrorRequestTimeoutSleepMultiplicator;
                                        }
                                        else if (httpStatusCode == HttpStatusCode.Forbidden)
                                        {
                                            // Forbidden is retried like the server-side statuses,
                                            // using its own configured limits.
                                            throwOnUnrecoverable = false;

                                            maximumAttempts = httpConfig.downloadErrorForbiddenMaxTries;
                                            minimumMs       = httpConfig.downloadErrorForbiddenSleepInitialMs;
                                            maximumMs       = httpConfig.downloadErrorForbiddenSleepMaxMs;
                                            multiply        = httpConfig.downloadErrorForbiddenSleepMultiplicator;
                                        }
                                        else if (httpStatusCode == HttpStatusCode.Unauthorized)
                                        {
                                            // A 401 reaches this branch when the OAuth path above
                                            // did not take it, for example when the exception was
                                            // not marked as OAuth or oauthExceptionMaxTries was
                                            // already reached. It is retried with the unauthorized
                                            // settings.
                                            DraritixTrace.WriteLine(
                                                owner, executionOptions,
                                                $"A web exception occurred: {queryException.Message}.",
                                                "itgensgr120",
                                                LoggingLevel.Warning,
                                                callIdentification: callForOutput,
                                                partitionCode: partitionCode,
                                                remoteCorrelationIds: executionStatistics?.RemoteCorrelationIds);

                                            throwOnUnrecoverable = false;

                                            maximumAttempts = httpConfig.downloadErrorUnauthorizedMaxTries;
                                            minimumMs       = httpConfig.downloadErrorUnauthorizedSleepInitialMs;
                                            maximumMs       = httpConfig.downloadErrorUnauthorizedSleepMaxMs;
                                            multiply        = httpConfig.downloadErrorUnauthorizedSleepMultiplicator;
                                        }
                                        else if (httpStatusCode == HttpStatusCode.NotImplemented)
                                        {
                                            // NotImplemented and, after it, UnprocessableEntity
                                            // are reported as system exceptions but are still
                                            // retried up to their configured limits.
                                            DraritixTrace.WriteLine(
                                                owner, executionOptions,
                                                $"A web exception occurred: {queryException.Message}.",
                                                "itgensgr121",
                                                LoggingLevel.Warning,
                                                callIdentification: callForOutput,
                                                partitionCode: partitionCode,
                                                remoteCorrelationIds: executionStatistics?.RemoteCorrelationIds);

                                            throwOnUnrecoverable = true;

                                            maximumAttempts = httpConfig.downloadErrorNotImplementedMaxTries;
                                            minimumMs       = httpConfig.downloadErrorNotImplementedSleepInitialMs;
                                            maximumMs       = httpConfig.downloadErrorNotImplementedSleepMaxMs;
                                            multiply        = httpConfig.downloadErrorNotImplementedSleepMultiplicator;
                                        }
                                        else if (httpStatusCode == HttpStatusCode.UnprocessableEntity)
                                        {
                                            DraritixTrace.WriteLine(
                                                owner, executionOptions,
                                                $"A web exception occurred: {queryException.Message}.",
                                                "itgensgr122",
                                                LoggingLevel.Warning,
                                                callIdentification: callForOutput,
                                                partitionCode: partitionCode,
                                                remoteCorrelationIds: executionStatistics?.RemoteCorrelationIds);

                                            throwOnUnrecoverable = true;

                                            maximumAttempts = httpConfig.downloadErrorUnprocessableEntityMaxTries;
                                            minimumMs       = httpConfig.downloadErrorUnprocessableEntitySleepInitialMs;
                                            maximumMs       = httpConfig.downloadErrorUnprocessableEntitySleepMaxMs;
                                            multiply        = httpConfig.downloadErrorUnprocessableEntitySleepMultiplicator;
                                        }
                                        else if (httpStatusCode == HttpStatusCode.BadRequest)
                                        {
                                            // A 400 is retried only when the failed attempt took
                                            // more than 15 seconds. A quick 400, for example after
                                            // 2 seconds, gets maximumAttempts 1, so the check
                                            // further down rethrows the original exception at
                                            // once.
                                            if ((DateTime.UtcNow - previousEnd).TotalSeconds > 15)
                                            {
                                                throwOnUnrecoverable = false;

                                                maximumAttempts = httpConfig.downloadErrorBadRequestMaxTries;
                                                minimumMs       = httpConfig.downloadErrorBadRequestSleepInitialMs;
                                                maximumMs       = httpConfig.downloadErrorBadRequestSleepMaxMs;
                                                multiply        = httpConfig.downloadErrorBadRequestSleepMultiplicator;
                                            }
                                            else
                                            {
                                                throwOnUnrecoverable = true;

                                                maximumAttempts = 1;
                                                minimumMs       = 0;
                                                maximumMs       = 0;
                                                multiply        = 1;
                                            }
                                        }
                                        else
                                        {
                                            // Any other status is split on transport status. A
                                            // timeout logs the request's timeout in ms, which is
                                            // null if no request was built, and uses the timeout
                                            // settings. Everything else uses the generic
                                            // web-exception settings and is reported as a system
                                            // exception.
                                            if (draritixHttpException?.TransportStatus == WebExceptionStatus.Timeout)
                                            {
                                                int? timeout = httpWebRequest?.Timeout;

                                                DraritixTrace.WriteLine(
                                                    owner, executionOptions,
                                                    $"A web timeout exception occurred (timeout {timeout:N0} ms): {draritixHttpException.Message}.",
                                                    "itgensgr123",
                                                    LoggingLevel.Warning,
                                                    divisionPartType: timeout,
                                                    callIdentification: callForOutput,
                                                    partitionCode: partitionCode,
                                                    remoteCorrelationIds: executionStatistics?.RemoteCorrelationIds);

                                                throwOnUnrecoverable = false;

                                                maximumAttempts = httpConfig.downloadErrorTimeoutMaxTries;
                                                minimumMs       = httpConfig.downloadErrorTimeoutSleepInitialMs;
                                                maximumMs       = httpConfig.downloadErrorTimeoutSleepMaxMs;
                                                multiply        = httpConfig.downloadErrorTimeoutSleepMultiplicator;
                                            }
                                            else
                                            {
                                                DraritixTrace.WriteLine(
                                                    owner, executionOptions,
                                                    $"A web exception occurred: {queryException.Message}.",
                                                    "itgensgr124",
                                                    LoggingLevel.Warning,
                                                    callIdentification: callForOutput,
                                                    partitionCode: partitionCode,
                                                    remoteCorrelationIds: executionStatistics?.RemoteCorrelationIds);

                                                throwOnUnrecoverable = true;

                                                maximumAttempts = httpConfig.downloadErrorWebExceptionMaxTries;
                                                minimumMs       = httpConfig.downloadErrorWebExceptionSleepInitialMs;
                                                maximumMs       = httpConfig.downloadErrorWebExceptionSleepMaxMs;
                                                multiply        = httpConfig.downloadErrorWebExceptionSleepMultiplicator;
                                            }
                                        }
                                    }
                                }
                                else if (exception is Newtonsoft.Json.JsonException || exception is global::System.Text.Json.JsonException)
                                {
                                    // Parse errors from either Newtonsoft.Json or System.Text.Json
                                    // count as retryable, with the JSON-exception settings.
                                    DraritixTrace.WriteLine(
                                        owner, executionOptions,
                                        $"A JSON exception occurred: {queryException.Message}.",
                                        "itgensgr125",
                                        LoggingLevel.Warning,
                                        callIdentification: callForOutput,
                                        partitionCode: partitionCode,
                                        remoteCorrelationIds: executionStatistics?.RemoteCorrelationIds);

                                    throwOnUnrecoverable = false;

                                    maximumAttempts = httpConfig.downloadErrorJsonExceptionMaxTries;
                                    minimumMs       = httpConfig.downloadErrorJsonExceptionSleepInitialMs;
                                    maximumMs       = httpConfig.downloadErrorJsonExceptionSleepMaxMs;
                                    multiply        = httpConfig.downloadErrorJsonExceptionSleepMultiplicator;
                                }
                                else
                                {
                                    // Any other exception logs the simplified name of the raw
                                    // exception's type and uses the other-exception settings. It
                                    // is still retried, but reported as a system exception.
                                    var exceptionTypeName = DataBasicUtility.GetSimplifiedTypeName(
                                        owner, executionOptions, queryException.GetType());

                                    DraritixTrace.WriteLine(
                                        owner, executionOptions,
                                        $"An exception occurred of type '{exceptionTypeName}': {queryException.Message}.",
                                        "itgensgr126",
                                        LoggingLevel.Warning,
                                        callIdentification: callForOutput,
                                        partitionCode: partitionCode,
                                        remoteCorrelationIds: executionStatistics?.RemoteCorrelationIds);

                                    throwOnUnrecoverable = true;

                                    maximumAttempts = httpConfig.downloadErrorOtherExceptionMaxTries;
                                    minimumMs       = httpConfig.downloadErrorOtherExceptionSleepInitialMs;
                                    maximumMs       = httpConfig.downloadErrorOtherExceptionSleepMaxMs;
                                    multiply        = httpConfig.downloadErrorOtherExceptionSleepMultiplicator;
                                }

                                // Only the first failure draws the variation factor. For example,
                                // a minimum of 2000 ms and a factor of 0.1 give 2200 ms. A wait
                                // carried over from earlier failures, including OAuth ones, is
                                // kept, or raised to this category's minimum when it is lower.
                                if (waitBeforeRetryTimeMs == null)
                                {
                                    waitBeforeRetryTimeMs = minimumMs * (1 + NextTimeVariationOnExceptionFactor());
                                }
                                else if (waitBeforeRetryTimeMs.Value < minimumMs)
                                {
                                    waitBeforeRetryTimeMs = minimumMs;
                                }
                                else
                                {
                                    // Keep old wait time.
                                }

                                // currentTry counts the attempt that just failed. With
                                // maximumAttempts 3, failures on tries 1 and 2 are retried, and a
                                // failure on try 3 goes to the exhausted branch.
                                if (currentTry < maximumAttempts)
                                {
                                    string idOfMessageToUser;

                                    // Tries 1 to 5 each get their own message id. Try 6 and every
                                    // later try share a single id.
                                    switch (currentTry)
                                    {
                                        case 1:
                                            idOfMessageToUser = "itgensgr053";
                                            break;
                                        case 2:
                                            idOfMessageToUser = "itgensgr054";
                                            break;
                                        case 3:
                                            idOfMessageToUser = "itgensgr055";
                                            break;
                                        case 4:
                                            idOfMessageToUser = "itgensgr056";
                                            break;
                                        case 5:
                                            idOfMessageToUser = "itgensgr057";
                                            break;
                                        default:
                                            idOfMessageToUser = "itgensgr058";
                                            break;
                                    }

                                    // One new id links the trace line, the reported exception and
                                    // its messageCode for this failure.
                                    var mid = Guid.NewGuid();

                                    // The message carries the partition, elapsed time, anonymized
                                    // URL, object name, planned wait, attempt counts, message id
                                    // and the full original exception text.
                                    var messageForConnectedUser =
                                        $"Try again on failing to retrieve text data of partition '{partitionCode}' after {(DateTime.UtcNow - currentStart).TotalMilliseconds:N0} ms using '{HttpHelper.AnonymizeUrl(owner, executionOptions, currentAbsoluteUrl)}' of '{callForOutput}'."
                                        + $" Waiting for {waitBeforeRetryTimeMs:N0} ms and try again."
                                        + $" Try #{currentTry:N0} of {maximumAttempts:N0}; message ID '{mid}'. {queryException}";

                                    // This exception is built only to be reported, not thrown.
                                    // After reporting, the loop continues to the sleep and the
                                    // next try.
                                    var exceptionForUnprocessed =
                                        throwOnUnrecoverable
                                            ? new DraritixSystemException(
                                                owner, executionOptions,
                                                idOfMessageToUser, messageForConnectedUser,
                                                trace: currentTry.ToString(), innerException: queryException,
                                                messageCode: mid, rowKeyError: partitionCode)
                                            : (Exception)new DraritixSqlException(
                                                owner, executionOptions,
                                                idOfMessageToUser, messageForConnectedUser,
                                                trace: currentTry.ToString(), innerException: queryException,
                                                messageCode: mid, rowKeyError: partitionCode);

                                    // The message is traced first and then handed as
                                    // exceptionForUnprocessed to the manager's
                                    // HandleUnexpectedException at Warning level, together with
                                    // this provider.
                                    DraritixTrace.WriteLine(
                                        owner, executionOptions,
                                        messageForConnectedUser,
                                        "itgensgr127",
                                        LoggingLevel.Warning,
                                        callIdentification: callForOutput,
                                        partitionCode: partitionCode,
                                        remoteCorrelationIds: executionStatistics?.RemoteCorrelationIds);

                                    ((IBasicProviderManager)Manager).HandleUnexpectedException(
                                        owner,
                                        executionOptions,
                                        null,
                                        exceptionForUnprocessed,
                                        false,
                                        null,
                                        false,
                                        null,
                                        LoggingLevel.Warning,
                                        null,
                                        null,
                                        null,
                                        this);

                                    // In this path the multiplier is applied before sleeping, then
                                    // the value is truncated to whole milliseconds and capped. For
                                    // example, from 2200 ms with multiplier 2 and maximum 3000 ms,
                                    // the first sleep is 4400 capped to 3000 ms. Later failures
                                    // keep this grown value.
                                    waitBeforeRetryTimeMs *= multiply;
                                    waitBeforeRetryTimeMs = (int)(waitBeforeRetryTimeMs);

                                    if (waitBeforeRetryTimeMs > maximumMs)
                                    {
                                        waitBeforeRetryTimeMs = maximumMs;
                                    }

                                    DraritixTrace.WriteLine(
                                        owner, executionOptions,
                                        $"Sleep on OData get for {waitBeforeRetryTimeMs:N0} ms.",
                                        "itgensgr128",
                                        LoggingLevel.Debug,
                                        divisionPartType: waitBeforeRetryTimeMs,
                                        callIdentification: callForOutput,
                                        partitionCode: partitionCode,
                                        remoteCorrelationIds: executionStatistics?.RemoteCorrelationIds);

                                    // Blocks this thread for the capped wait before the next
                                    // attempt. The try number is passed as incremental records.
                                    ThreadUtility.Sleep(
                                        owner,
                                        executionOptions,
                                        sqlExecutionStep,
                                        waitBeforeRetryTimeMs.Value,
                                        "itgensgr168",
                                        "retry swagger http api",
                                        partitionCode: partitionCode,
                                        callIdentification: callForOutput,
                                        incrementalRecords: currentTry);

                                    // Reauthenticates before the next try, whatever the failure
                                    // was. Errors from it are only traced, so the next attempt
                                    // goes ahead and succeeds or fails on its own.
                                    try
                                    {
                                        Reauthenticate(owner, executionOptions, sqlExecutionStep);
                                    }
                                    catch (Exception reauthenticationException)
                                    {
                                        DraritixTrace.WriteLine(
                                            owner, executionOptions,
                                            $"Re-authentication during exception handling failed, ignore till next try: {reauthenticationException}",
                                            "itgensgr129",
                                            LoggingLevel.Warning,
                                            callIdentification: callForOutput,
                                            partitionCode: partitionCode,
                                            remoteCorrelationIds: executionStatistics?.RemoteCorrelationIds);
                                    }
                                }
                                else
                                {
                                    // With a single allowed attempt, as in the quick 400 case, the
                                    // original exception is rethrown unchanged.
                                    if (maximumAttempts == 1)
                                    {
                                        throw;
                                    }

                                    // Retries are exhausted. The original exception is wrapped
                                    // with the total elapsed time, truncated to whole seconds.
                                    var elapsedTimeTotal    = DateTime.UtcNow - currentStart;
                                    var elapsedTimeTotalSec = (int)elapsedTimeTotal.TotalSeconds;

                                    // A ValidationException cause keeps its own message code. Any
                                    // other cause gets itgensgr059.
                                    var idOfMessageToUser           =
                                        queryException is ValidationException validationException
                                            ? validationException.MessageCode
                                            : "itgensgr059";

                                    // Message text from translation key
                                    // fenladex_odata_crash_msg_par1, formatted with the current
                                    // UTC time.
                                    var messageToUser =
                                        ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                                            owner,
                                            executionOptions,
                                            "fenladex_odata_crash_msg_par1").FormatSafe(DateTime.UtcNow);
                                    // Hint text from translation key
                                    // fenladex_odata_crash_hint_par3, formatted with the number of
                                    // tries, the elapsed seconds and the provider's translated
                                    // commercial name.
                                    var hintToUser    =
                                        ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                                                        owner,
                                                        executionOptions,
                                                        "fenladex_odata_crash_hint_par3")
                                                    .FormatSafe(currentTry, elapsedTimeTotalSec,
                                                                ((ITranslator)Helpers.Translations).GetTranslation(
                                                                    owner, executionOptions, CommercialName));

                                    // Thrown with the original exception as inner, the attempt
                                    // URL, and the partition as rowKeyError. This leaves the loop
                                    // and the method.
                                    throw new ValidationException(
                                        owner,
                                        executionOptions,
                                        idOfMessageToUser,
                                        messageToUser,
                                        hintToUser,
                                        null,
                                        absoluteUrl: currentAbsoluteUrl,
                                        innerException: queryException,
                                        false,
                                        messageCode: null,
                                        null,
                                        rowKeyError: partitionCode
                                    );
                                }
                            }
                            else
                            {
                                // Failures that the recovery information marks as not retryable
                                // are traced with their type, message code (itgensgr077 when none
                                // is found), partition, elapsed time and anonymized URL. They are
                                // then rethrown unchanged.
                                var logMessage =
                                    $"Non-recoverable generic exception of type '{queryException.GetType().Name}' and message code '{queryException.GetMessageCode(owner, executionOptions, "itgensgr077")}' when retrieving text data of partition '{partitionCode}' after {(DateTime.UtcNow - currentStart).TotalMilliseconds:N0} ms using '{HttpHelper.AnonymizeUrl(owner, executionOptions, currentAbsoluteUrl)}' of '{callForOutput}'"
                                    + $". {queryException}";

                                DraritixTrace.WriteLine(
                                    owner, executionOptions,
                                    logMessage,
                                    "itgensgr130",
                                    LoggingLevel.Warning,
                                    callIdentification: callForOutput,
                                    partitionCode: partitionCode,
                                    remoteCorrelationIds: executionStatistics?.RemoteCorrelationIds);

                                throw;
                            }
                        }
                    }
                }

                // Guards the end of the retry loop. Every attempt either returns or throws, so
                // leaving the loop without a response is reported as an internal error with
                // itgensgr060.
                throw new DraritixSystemException(
                    owner, executionOptions, "itgensgr060", "Internal error! Action did not succeed, but no error.",
                    partitionCode: partitionCode);
            }
        }
    }
}
