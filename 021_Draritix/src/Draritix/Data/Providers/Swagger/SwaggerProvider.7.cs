/*
 * Fetches the response bytes for one Swagger operation call by trying an in-memory HTTP cache,
 * then a disk cache, and only then sending the HTTP request. DoHttpGet derives one cache id from
 * the serialized request. It resolves the HTTP method and any body from the SwaggerRequest and the
 * NSwag operation description, sends the request through DoRequestBytes, and writes a fresh answer
 * back to whichever caches the CacheSettings allow. Failures are sorted by exception type or HTTP
 * status into retry profiles: maximum tries, initial sleep, maximum sleep and growth multiplier.
 * One backoff value is carried across tries, and the code re-authenticates between tries. Cache
 * settings, request and operation must be non-null; each missing one raises its own message code.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

using Draritix.Basics;
using Draritix.Data.Providers.OData;

using Padi.Vies;

using NSwag;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.Swagger;

/// <summary>
/// Provider for retrieving data via Swagger.
/// </summary>
public abstract partial class SwaggerProvider : JsonProviderFromHttpWithOAuthBase
{
    /// <summary>
    /// Get data by performing HTTP GET operation.
    /// </summary>
    /// <param name="owner">Owning statement. Any unhandled exception(s) should be thrown when owner is not null.</param>
    /// <param name="ca">Context handling the execution request.</param>
    /// <param name="step">Execution step.</param>
    /// <param name="operation">Swagger operation description.</param>
    /// <param name="requestSwaggerRequest">Request details to pass to operation.</param>
    /// <param name="partitionCode"> Applicable partition code; can be empty.</param>
    /// <param name="fullyQualifiedObjectDefinition">Table definition to retrieve; required for partition iterations.</param>
    /// <param name="queryObject">Object holding query details.</param>
    /// <param name="fullyQualifiedObjectName">Name of object to get; only used when no object definition is passed.</param>
    /// <param name="absoluteUrl">URL to retrieve; override when already in use.</param>
    /// <param name="nullOnNotFound">Return <c>null</c> when the result could not be found.</param>
    /// <param name="cacheSettings">Cache settings to be used.</param>
    /// <param name="parameterList">Readonly values of parameters actually used for execution.</param>
    /// <param name="userAgent">User agent string for the HTTP request.</param>
    /// <param name="layer">Query string fragment for the requested OData layer.</param>
    /// <param name="text">Retrieved data.</param>
    /// <param name="technicalStats">Technical statistics of the download.</param>
    private void DoHttpGet(
        GlobalState owner,
        ExecutionOptions ca,
        SqlExecutionStep step,
        OpenApiOperationDescription operation,
        SwaggerRequest requestSwaggerRequest,
        string partitionCode,
        SwaggerObjectDefinition fullyQualifiedObjectDefinition,
        QueryObject queryObject,
        string fullyQualifiedObjectName,
        string absoluteUrl,
        bool nullOnNotFound,
        CacheSettings cacheSettings,
        ParameterList parameterList,
        string userAgent,
        string layer,
        out byte[] text,
        out ExecutionStatistics technicalStats)
    {
        // These three null checks run before any cache lookup or request, because later steps
        // dereference cacheSettings, requestSwaggerRequest and operation; each missing argument
        // fails with a distinct message code and the partition code attached.
        if (cacheSettings == null)
        {
            throw new DraritixSystemException(
                owner,
                ca,
                "itgensgr031",
                $"Missing cache settings.",
                partitionCode: partitionCode);
        }

        if (requestSwaggerRequest == null)
        {
            throw new DraritixSystemException(
                owner,
                ca,
                "itgensgr032",
                $"Missing request.",
                partitionCode: partitionCode);
        }

        if (operation == null)
        {
            throw new DraritixSystemException(
                owner,
                ca,
                "itgensgr033",
                $"Missing operation description.",
                partitionCode: partitionCode);
        }

        // The serialized request feeds GetResultCacheId, so the cache key follows the request
        // contents; for POST, PUT and DELETE the variable may later be replaced by the actual body
        // text, while for GET it only shapes the cache id.
        string odataRequestContent = requestSwaggerRequest.ToString(owner, ca);

        // Method recorded on stored cache entries; it is filled either from a cache hit or from
        // the method resolution inside the retry loop.
        string httpMethod = null;

        // Computed once before any lookup, so the same id is used to read the memory cache, read
        // the disk cache and store a freshly fetched answer in both.
        var resultCacheId = GetResultCacheId(
            owner,
            ca,
            step,
            cacheSettings,
            absoluteUrl,
            fullyQualifiedObjectDefinition,
            partitionCode,
            DataContainerId,
            null,
            odataRequestContent,
            fullyQualifiedObjectName,
            absoluteUrl,
            true);

        // Name used in logs, errors and cache entries: the explicit name when it is non-empty,
        // otherwise the definition's full name; when the name is empty and the definition is null
        // the result is null.
        var fullyQualifiedObjectNameToUse = string.IsNullOrEmpty(fullyQualifiedObjectName) ? fullyQualifiedObjectDefinition?.GetFullQualifiedName(owner, ca, step) : fullyQualifiedObjectName;

        // True only when the memory cache may be consulted; whether it actually produced an answer
        // is tracked separately in gotFromHttpMemoryCache.
        bool getDoneFromHttpMemoryCache = cacheSettings.AllowRetrieveFromHttpMemoryCache;

        HttpResponseCacheObject httpResponseCacheObjectHttpMemory;

        bool gotFromHttpMemoryCache;
        bool allowRetrieveFromDiskCache = cacheSettings.AllowRetrieveFromDiskCache;

        HttpResponseCacheObject httpResponseCacheObjectDisk;

        bool gotFromDiskCache;

        // Drives the three stages: a usable cache hit sets it false, otherwise it stays true so
        // the next stage runs. Every branch below also assigns text, httpMethod and
        // technicalStats, so the out parameters are definitely assigned on all paths.
        bool doRequest;

        if (getDoneFromHttpMemoryCache)
        {
            // Memory lookup bounded by RetrieveFromHttpMemoryCacheMaxAgeSec; technicalStats is
            // taken from this lookup whether or not it hits.
            gotFromHttpMemoryCache = TryGetHttpFromMemoryCache(
                owner,
                ca,
                step,
                fullyQualifiedObjectDefinition,
                parameterList,
                fullyQualifiedObjectName,
                layer,
                resultCacheId,
                cacheSettings.RetrieveFromHttpMemoryCacheMaxAgeSec,
                absoluteUrl,
                DataContainerId,
                out httpResponseCacheObjectHttpMemory,
                out technicalStats);

            // A hit counts only when the flag is true and an entry object came back; a true flag
            // with a null object is handled as a miss and leads on to the disk stage or a request.
            if (gotFromHttpMemoryCache && httpResponseCacheObjectHttpMemory != null)
            {
                // The cached body and method are returned as stored; on this path no request is
                // sent and nothing is written back to either cache.
                text = httpResponseCacheObjectHttpMemory.ResponseBinaryBody;
                httpMethod = httpResponseCacheObjectHttpMemory.Method;

                doRequest = false;
            }
            else
            {
                // Miss: clear the outputs so a later stage starts from a known state.
                text = null;
                httpMethod = null;

                doRequest = true;
            }

        }
        else
        {
            // Memory cache not allowed: the outputs are cleared here so every out parameter has a
            // value, whichever later branch runs.
            gotFromHttpMemoryCache = false;
            text = null;
            technicalStats = null;
            httpMethod = null;

            doRequest = true;
        }

        if (!doRequest)
        {
            // A memory hit skips the disk cache entirely, so disk is never read when memory
            // already answered.
            gotFromDiskCache = false;
        }
        else if (allowRetrieveFromDiskCache)
        {
            // Disk lookup with its own maximum age and the settings' encryption requirement;
            // partition code and resolved object name are passed for scoping, and technicalStats
            // is overwritten by this lookup.
            gotFromDiskCache = TryGetHttpFromDiskCache(
                owner,
                ca,
                step,
                fullyQualifiedObjectDefinition,
                parameterList,
                fullyQualifiedObjectName,
                layer,
                cacheSettings,
                resultCacheId,
                cacheSettings.RetrieveFromDiskCacheMaxAgeSec,
                cacheSettings.RequireEncryption,
                absoluteUrl,
                DataContainerId,
                true,
                partitionCode,
                fullyQualifiedObjectNameToUse,
                out httpResponseCacheObjectDisk,
                out technicalStats);

            // Same rule as for memory: both the flag and a non-null entry are needed; a disk hit
            // is not copied into the memory cache.
            if (gotFromDiskCache && httpResponseCacheObjectDisk != null)
            {
                text = httpResponseCacheObjectDisk.ResponseBinaryBody;
                httpMethod = httpResponseCacheObjectDisk.Method;

                doRequest = false;
            }
            else
            {
                text = null;
                httpMethod = null;

                doRequest = true;
            }
        }
        else
        {
            // Disk cache not allowed: clear outputs and fall through to the network request.
            gotFromDiskCache = false;
            text = null;
            technicalStats = null;
            httpMethod = null;

            doRequest = true;
        }

        if (doRequest)
        {
            // Per-call retry state. currentTry counts attempts starting at 1. retryingTimeoutMs
            // stays null until the first failure and then carries the backoff from one failure to
            // the next; the OAuth path and the generic error path share it.
            var currentTry = 0;
            long? retryingTimeoutMs = null;

            // dtStartUseRetries marks the start of the whole retry sequence for elapsed-time
            // messages and the final seconds count; dtRequestCompleted is reset at the top of each
            // try and measures only that try, which the 400 handling relies on.
            var dtStartUseRetries = DateTime.UtcNow;
            var dtRequestCompleted = DateTime.UtcNow;

            // Loop condition; only the OAuth branch assigns it, from Reauthenticate's result, and
            // that branch rethrows when it is false.
            var doContinue = true;
            // Part of the OAuth retry condition; that path is only taken while this is false.
            var reauthenticated = false;

            // Base timeout and its cap come from provider settings and are handed unchanged to
            // every request build, together with the current try number.
            var timeoutMs = HttpGetTimeoutMs;
            var timeoutMaxOnRetryMs = HttpGetTimeoutMaxOnRetryMs;

            // Each iteration is one attempt: build, authenticate, set method, headers and body,
            // send, and store. The catch decides whether to sleep and repeat or to throw.
            do
            {
                // Restarted per try so a 400 can be judged by how long this single try took.
                dtRequestCompleted = DateTime.UtcNow;
                currentTry++;
                string odataRequestUrl = null;

                // Declared outside the try so the timeout branch in the catch can read
                // request.Timeout; it is still null if building the request itself failed.
                HttpWebRequest request = null;

                try
                {
                    // A fresh HttpWebRequest is built on every try, because an HttpWebRequest
                    // cannot be sent again once its request stream was written or its response
                    // read; currentTry goes in as retryCount.
                    request = HttpHelper.GetHttpGetWebRequest(
                        owner,
                        ca,
                        Manager,
                        absoluteUrl,
                        userAgent,
                        null,
                        timeoutMs,
                        timeoutMaxOnRetryMs,
                        retryCount: currentTry,
                        authorizationUsed: false,
                        credentialsUsed: null,
                        acceptCompression: true,
                        false,
                        MaximumUrlLength);

                    // Stays null for GET and for calls without body content; it is passed to
                    // DoRequestBytes together with the request.
                    byte[] postData = null;

                    // Authentication is added before the operation's own headers are copied, so a
                    // header in requestSwaggerRequest.Headers replaces anything this call set
                    // under the same name.
                    AddAuthenticationToRequest(
                        owner,
                        ca,
                        step,
                        request);

                    // An explicit request method wins and is used as given. Otherwise the
                    // operation's method must be exactly lower-case get, post, delete or put and
                    // is mapped to upper case: "post" becomes POST. Any other value, such as
                    // "patch" or "GET", throws itgensgr034.
                    if (!string.IsNullOrEmpty(requestSwaggerRequest.Method))
                    {
                        httpMethod = requestSwaggerRequest.Method;
                    }
                    else if (operation.Method == "get")
                    {
                        httpMethod = "GET";
                    }
                    else if (operation.Method == "post")
                    {
                        httpMethod = "POST";
                    }
                    else if (operation.Method == "delete")
                    {
                        httpMethod = "DELETE";
                    }
                    else if (operation.Method == "put")
                    {
                        httpMethod = "PUT";
                    }
                    else
                    {
                        throw new DraritixSystemException(
                            owner,
                            ca,
                            "itgensgr034",
                            $"Unsupported HTTP method '{operation.Method}' on table '{fullyQualifiedObjectNameToUse}'.",
                            partitionCode: partitionCode,
                            tableName: fullyQualifiedObjectNameToUse);
                    }

                    // Set before headers and body are written, since HttpWebRequest does not
                    // accept a method change once the request stream is open.
                    request.Method = httpMethod;

                    // Each entry is assigned through the Headers indexer, so it overwrites any
                    // value already present under that name.
                    if (requestSwaggerRequest.Headers.Count > 0)
                    {
                        foreach (var entrySwaggerRequest in requestSwaggerRequest.Headers)
                        {
                            request.Headers[entrySwaggerRequest.Key] = entrySwaggerRequest.Value;
                        }
                    }

                    // Body handling applies only to POST, DELETE and PUT. The comparison ignores
                    // case because an explicit request method may be in any case. A GET never
                    // opens a request stream.
                    if (string.Equals("POST", httpMethod, StringComparison.OrdinalIgnoreCase)
                        || string.Equals("DELETE", httpMethod, StringComparison.OrdinalIgnoreCase)
                        || string.Equals("PUT", httpMethod, StringComparison.OrdinalIgnoreCase)
                       )
                    {
                        // Accepted content types come from the operation's own Consumes list,
                        // falling back to ActualConsumes when that is null; they decide how Body
                        // entries are encoded.
                        var consumesPath = operation.Operation.Consumes;
                        var consumes = consumesPath ?? operation.Operation.ActualConsumes;

                        // Readable, comma-separated list used only in the unsupported-type error
                        // message.
                        var humanConsumes = StringifyFormat.JoinNull(", ", consumes);

                        string contentType;

                        // A non-empty raw body string takes precedence over Body entries; it is
                        // sent as given with its own BodyContentType, and the consumes list is not
                        // checked.
                        if (!string.IsNullOrEmpty(requestSwaggerRequest.BodyRawString))
                        {
                            contentType = requestSwaggerRequest.BodyContentType;
                            odataRequestContent = requestSwaggerRequest.BodyRawString;
                        }
                        else
                        {
                            // Body entries need a declared content type; when there is no list at
                            // all the call fails with itgensgr035 instead of choosing an encoding.
                            if (requestSwaggerRequest.Body.Count > 0)
                            {
                                if (consumes == null)
                                {
                                    throw new DraritixSystemException(
                                        owner,
                                        ca,
                                        "itgensgr035",
                                        $"No request content types on table '{fullyQualifiedObjectNameToUse}'.",
                                        partitionCode: partitionCode,
                                        tableName: fullyQualifiedObjectNameToUse);
                                }

                                // Form encoding is checked first, so an operation that declares
                                // both form and JSON gets a form body. Entries are joined as
                                // key=value pairs with &: Body entries id 5 and q abc become
                                // id=5&q=abc.
                                if (consumes.Contains("application/x-www-form-urlencoded"))
                                {
                                    contentType = "application/x-www-form-urlencoded";
                                    odataRequestContent = StringifyFormat.JoinNull(
                                        "&",
                                        requestSwaggerRequest.Body
                                        .Select(entry => $"{entry.Key}={entry.Value}"));
                                }
                                else if (consumes.Contains("application/json"))
                                {
                                    // JSON serialize
                                    contentType = "application/json";

                                    // The Body collection is serialized with Newtonsoft's
                                    // JsonConvert, using TreeToJsonConverter for its contents.
                                    odataRequestContent = JsonConvert.SerializeObject(
                                        requestSwaggerRequest.Body,
                                        new TreeToJsonConverter());
                                }
                                else
                                {
                                    // Only form and JSON bodies are produced; a list that declares
                                    // neither, such as only application/xml, throws itgensgr159
                                    // naming the declared types.
                                    throw new DraritixSystemException(
                                        owner,
                                        ca,
                                        "itgensgr159",
                                        $"Unsupported request content types '{humanConsumes}' on table '{fullyQualifiedObjectNameToUse}'.",
                                        partitionCode: partitionCode,
                                        tableName: fullyQualifiedObjectNameToUse);
                                }
                            }
                            else if (requestSwaggerRequest.FormData.Count > 0)
                            {
                                contentType = null;
                                odataRequestContent = null;
                            }
                            else
                            {
                                // No raw string and no Body entries: content and type are cleared,
                                // so no request stream is opened.
                                contentType = null;
                                odataRequestContent = null;
                            }
                        }

                        // Null content means no body is written and ContentLength is left unset.
                        if (odataRequestContent != null)
                        {
                            // Encoded as UTF-8 and ContentLength is taken from the byte count
                            // rather than the character count: "é" is one character but two bytes.
                            postData = System.Text.Encoding.UTF8.GetBytes(odataRequestContent);

                            // ContentType and ContentLength must be set before GetRequestStream,
                            // because HttpWebRequest rejects header changes once the stream is
                            // open. The using declaration disposes the stream at the end of this
                            // block, completing the body before DoRequestBytes reads the response.
                            request.ContentType = contentType;
                            request.ContentLength = postData.Length;

                            using Stream postContentStream = request.GetRequestStream();

                            postContentStream.Write(postData, 0, postData.Length);
                        }
                    }

                    var keepHeaders = true;

                    // Sends the request and returns the body bytes plus technicalStats.
                    // nullOnNotFound is forwarded, so not-found handling is decided there. A new
                    // log GUID is generated per try. Any exception thrown here, or while building
                    // the request, lands in the catch below.
                    text = DoRequestBytes(
                        owner,
                        ca,
                        request: request,
                        url: absoluteUrl,
                        odMetadata: fullyQualifiedObjectDefinition,
                        cacheTypes: queryObject,
                        partitionCode: partitionCode,
                        tableNameClassified: fullyQualifiedObjectName,
                        pathSuffix: null,
                        keepHeaders: keepHeaders,
                        nullOnNotFound,
                        parameterList,
                        requestLogGuid: Guid.NewGuid(),
                        isJsonResponseExpected: true,
                        postData,
                        timeoutMs: timeoutMs,
                        timeoutMaxOnRetryMs: timeoutMaxOnRetryMs,
                        resultCacheId: resultCacheId,
                        layer,
                        step,
                        out technicalStats,
                        out var errorProcessingInstructions);

                    // Store these 'unfragmented' results in the persistent caches.
                    if (cacheSettings.StoreAnswerInHttpMemoryCache
                        && !gotFromHttpMemoryCache
                       )
                    {
                        // Built only after a successful request. Headers, return URL, content type
                        // and status are read null-conditionally from technicalStats, so a null
                        // stats object yields null fields. The entry is tagged with the logged-on
                        // account, partition and resolved object name.
                        var cacheObject = new HttpResponseCacheObject(
                            owner,
                            ca,
                            text,
                            responseHeaders: technicalStats?.Headers,
                            returnUrl: technicalStats?.ReturnUrl,
                            method: httpMethod,
                            postData: null,
                            compressionLevel: HttpMemoryCacheCompressionLevel,
                            resultCacheId: resultCacheId,
                            dataContainerId: DataContainerId,
                            forAccount: GetUserLogOnCode(owner, ca),
                            responseContentType: technicalStats?.ResponseContentType,
                            responseStatusCode: technicalStats?.ResponseStatusCode,
                            partitionCode: partitionCode,
                            fullyQualifiedObjectName: fullyQualifiedObjectNameToUse,
                            technicalStats: technicalStats);

                        // Stored under the same result cache id used for the lookup, so a later
                        // identical request can be answered from memory.
                        MemorizeInHttpMemoryCache(
                            owner,
                            ca,
                            step,
                            cacheObject,
                            DataContainerId);
                    }

                    // The disk store is decided independently of the memory store; both may run
                    // for the same answer.
                    if (cacheSettings.StoreAnswerInDiskCache
                        && !gotFromDiskCache
                       )
                    {
                        // A separate entry object is built for disk because it uses the disk
                        // compression level instead of the memory one.
                        var cacheObject = new HttpResponseCacheObject(
                            owner,
                            ca,
                            text,
                            responseHeaders: technicalStats?.Headers,
                            returnUrl: technicalStats?.ReturnUrl,
                            method: httpMethod,
                            postData: null,
                            compressionLevel: HttpDiskCacheCompressionLevel,
                            resultCacheId: resultCacheId,
                            dataContainerId: DataContainerId,
                            forAccount: GetUserLogOnCode(owner, ca),
                            responseContentType: technicalStats?.ResponseContentType,
                            responseStatusCode: technicalStats?.ResponseStatusCode,
                            partitionCode: partitionCode,
                            fullyQualifiedObjectName: fullyQualifiedObjectNameToUse,
                            technicalStats: technicalStats);

                        // Written with the settings' encryption requirement and compression;
                        // HttpDiskCacheIgnoreWriteErrors is passed through to govern how a failing
                        // write is treated.
                        MemorizeInHttpDiskCache(
                            owner,
                            ca,
                            step,
                            cacheSettings,
                            cacheObject,
                            DataContainerId,
                            cacheSettings.RequireEncryption,
                            HttpDiskCacheIgnoreWriteErrors,
                            cacheSettings.Compression,
                            true,
                            partitionCode,
                            fullyQualifiedObjectDefinition,
                            fullyQualifiedObjectName);
                    }

                    // Success ends the loop and the method; the out parameters hold the freshly
                    // fetched answer.
                    return;
                }
                catch (Exception ex)
                {
                    // Attach the URL and try count to the exception's Data before any rethrow or
                    // wrapping, so they travel with the propagated exception or its inner
                    // exception.
                    ex.Data.AddOrKeepUntyped(
                        owner,
                        ca,
                        "draritix-swagger-get-absolute-url",
                        odataRequestUrl,
                        false);
                    ex.Data.AddOrKeepUntyped(
                        owner,
                        ca,
                        "draritix-swagger-get-tries",
                        currentTry,
                        false);

                    // OAuth failures take their own path of re-authenticating, sleeping and
                    // looping again, but only while the try count is below oauthExceptionMaxTries
                    // and reauthenticated is false; otherwise they go through the generic
                    // classification below.
                    if (ex is OAuthException
                        && currentTry < oauthExceptionMaxTries
                        && !reauthenticated
                       )
                    {
                        DraritixTrace.WriteLine(
                            owner,
                            ca,
                            $"OAuth Exception on GET; try to reauthenticate in try {currentTry:N0} out of {oauthExceptionMaxTries:N0}.",
                            "itgensgr050",
                            loggingLevel: LoggingLevel.Warning,
                            tableName: fullyQualifiedObjectNameToUse,
                            partitionCode: partitionCode);

                        // Reauthenticate.
                        doContinue = Reauthenticate(owner, ca, step);

                        // When re-authentication reports false, the original OAuth exception
                        // propagates unchanged.
                        if (!doContinue)
                        {
                            throw;
                        }

                        // OAuth backoff: the first sleep is the initial value times one plus a
                        // random fraction, and later sleeps are raised to at least the initial
                        // value. Growth happens after sleeping. With initial 500, fraction 0.4,
                        // multiplier 2 and cap 4000, the sleeps run 700, 1400, 2800, then 4000.
                        var oasminLoc = oauthExceptionSleepInitialMs;
                        var oasmaxLoc = oauthExceptionSleepMaxMs;
                        var oasmuLoc = oauthExceptionSleepMultiplicator;

                        // Randomize every retry.
                        if (!retryingTimeoutMs.HasValue)
                        {
                            // First sleep.
                            retryingTimeoutMs = (long)(oasminLoc * (1 + rndTimeVariationsOnException.NextDouble()));
                        }
                        else
                        {
                            // Second to end.
                            if (retryingTimeoutMs.Value < oasminLoc)
                            {
                                retryingTimeoutMs = oasminLoc;
                            }
                        }

                        // Both branches above leave a value in retryingTimeoutMs, so rts is the
                        // computed backoff.
                        var rts = retryingTimeoutMs ?? 0;

                        DraritixTrace.WriteLine(
                            owner,
                            ca,
                            $"Sleep on OAuth unauthorized for {rts:N0} ms.",
                            "itgensgr117",
                            loggingLevel: LoggingLevel.Debug,
                            tableName: fullyQualifiedObjectNameToUse,
                            partitionCode: partitionCode);
                        ThreadUtility.Sleep(
                            owner,
                            ca,
                            step,
                            rts,
                            "itgensgr167",
                            partitionCode,
                            fullyQualifiedObjectNameToUse,
                            0);

                        // Grown after the sleep through a nullable double, then capped at the
                        // OAuth maximum; no continue is needed because doContinue is still true
                        // and the loop repeats.
                        retryingTimeoutMs = (long?)((double?)retryingTimeoutMs * oasmuLoc);

                        if (retryingTimeoutMs > oasmaxLoc)
                        {
                            retryingTimeoutMs = oasmaxLoc;
                        }
                    }
                    else
                    {
                        // Non-OAuth errors: GetRecoveryInformationFromException decides whether a
                        // retry is allowed and which inner exception to classify, with
                        // nullOnNotFound passed in so that setting can affect the decision.
                        var (allowRetry, innermostException) = GetRecoveryInformationFromException(owner, ca, ex, nullOnNotFound);

                        // Retry profile filled below: maximum tries, initial sleep, maximum sleep
                        // and growth multiplier, plus useMessage, which picks
                        // DraritixSystemException when true and DraritixSqlException when false
                        // for the per-retry report. Every branch assigns all five.
                        int downloadErrorMaxTriesLoc;
                        long sminLoc, smaxLoc;
                        double smuLoc;
                        bool useMessage;

                        // Classification order: socket, I/O and API overload exceptions are tested
                        // first. Anything that is neither a WebException nor a ValidationException
                        // wrapping one is then split into JSON errors and all other types. The
                        // remaining web errors go through the status-code switch.
                        if (allowRetry)
                        {
                            // Increasing with the number during the retries.
                            if (innermostException is System.Net.Sockets.SocketException socketException)
                            {
                                // The socket error code is logged rather than the message, and the
                                // socket-specific profile applies.
                                DraritixTrace.WriteLine(
                                    owner,
                                    ca,
                                    $"A socket exception occurred: {socketException.SocketErrorCode}.",
                                    "itgensgr051",
                                    loggingLevel: LoggingLevel.Warning,
                                    tableName: fullyQualifiedObjectNameToUse,
                                    partitionCode: partitionCode);

                                useMessage = false;
                                downloadErrorMaxTriesLoc = downloadErrorSocketExceptionMaxTries;
                                sminLoc = downloadErrorSocketExceptionSleepInitialMs;
                                smaxLoc = downloadErrorSocketExceptionSleepMaxMs;
                                smuLoc = downloadErrorSocketExceptionSleepMultiplicator;
                            }
                            else if (innermostException is System.IO.IOException)
                            {
                                // I/O errors use their own profile and are reported as SQL
                                // exceptions on retry.
                                DraritixTrace.WriteLine(
                                    owner,
                                    ca,
                                    $"An I/O exception occurred: {ex.Message}.",
                                    "itgensgr052",
                                    loggingLevel: LoggingLevel.Warning,
                                    tableName: fullyQualifiedObjectNameToUse,
                                    partitionCode: partitionCode);

                                useMessage = false;
                                downloadErrorMaxTriesLoc = downloadErrorIoExceptionMaxTries;
                                sminLoc = downloadErrorIoExceptionSleepInitialMs;
                                smaxLoc = downloadErrorIoExceptionSleepMaxMs;
                                smuLoc = downloadErrorIoExceptionSleepMultiplicator;
                            }
                            else if (innermostException is ApiOverloadException apiOverloadException)
                            {
                                DraritixTrace.WriteLine(
                                    owner,
                                    ca,
                                    $"An API overload exception occurred: {ex.Message}.",
                                    "itgensgr118",
                                    loggingLevel: LoggingLevel.Warning,
                                    tableName: fullyQualifiedObjectNameToUse,
                                    partitionCode: partitionCode);

                                // Overload backoff takes the larger of the configured value and
                                // the value the exception carries, separately for initial and
                                // maximum. For example, configured 1000 and 30000 with exception
                                // values 5000 and 20000 give 5000 and 30000.
                                useMessage = false;
                                downloadErrorMaxTriesLoc = downloadErrorTooManyRequestsMaxTries;
                                sminLoc = Math.Max(
                                    downloadErrorTooManyRequestsSleepInitialMs,
                                    apiOverloadException.MinimumBackoffTimeMs);
                                smaxLoc = Math.Max(
                                    downloadErrorTooManyRequestsSleepMaxMs,
                                    apiOverloadException.MaximumBackoffTimeMs);
                                smuLoc = downloadErrorTooManyRequestsSleepMultiplicator;
                            }
                            else if (
                                !(innermostException is System.Net.WebException)
                                && !(innermostException is ValidationException validationException
                                     && validationException.InnerException is System.Net.WebException)
                            )
                            {
                                // Newtonsoft JSON exceptions get their own profile, separate from
                                // other non-web errors.
                                if (innermostException is Newtonsoft.Json.JsonException)
                                {
                                    DraritixTrace.WriteLine(
                                        owner,
                                        ca,
                                        $"A JSON exception occurred: {ex.Message}.",
                                        "itgensgr125",
                                        loggingLevel: LoggingLevel.Warning,
                                        tableName: fullyQualifiedObjectNameToUse,
                                        partitionCode: partitionCode);

                                    useMessage = false;
                                    downloadErrorMaxTriesLoc = downloadErrorJsonExceptionMaxTries;
                                    sminLoc = downloadErrorJsonExceptionSleepInitialMs;
                                    smaxLoc = downloadErrorJsonExceptionSleepMaxMs;
                                    smuLoc = downloadErrorJsonExceptionSleepMultiplicator;
                                }
                                else
                                {
                                    // Any other exception type is logged with its simplified type
                                    // name and reported as a system exception on retry.
                                    var innerExceptionName =
                                        DataBasicUtility.GetSimplifiedTypeName(owner, ca, ex.GetType());

                                    DraritixTrace.WriteLine(
                                        owner,
                                        ca,
                                        $"An exception occurred of type '{innerExceptionName}': {ex.Message}.",
                                        "itgensgr126",
                                        loggingLevel: LoggingLevel.Warning,
                                        tableName: fullyQualifiedObjectNameToUse,
                                        partitionCode: partitionCode);

                                    useMessage = true;
                                    downloadErrorMaxTriesLoc = downloadErrorOtherExceptionMaxTries;
                                    sminLoc = downloadErrorOtherExceptionSleepInitialMs;
                                    smaxLoc = downloadErrorOtherExceptionSleepMaxMs;
                                    smuLoc = downloadErrorOtherExceptionSleepMultiplicator;
                                }
                            }
                            else
                            {
                                // Unwrap the WebException either directly or from a
                                // ValidationException's inner exception; the condition leading
                                // here admits only those two shapes.
                                var webException = innermostException as System.Net.WebException
                                                   ?? ((innermostException as ValidationException)?.InnerException as System.Net.WebException);

                                // WebException.Response is null when no HTTP response arrived,
                                // such as on a timeout; then no status is logged or stored in the
                                // exception data.
                                var webResponse = (webException?.Response as HttpWebResponse);

                                // Status code resolved by HttpHelper from the possibly null
                                // response; the switch below keys on this value.
                                var webStatusCode = HttpHelper.GetHttpGetWebResponseStatusCode(
                                    owner,
                                    ca,
                                    webResponse,
                                    true);

                                if (webResponse != null)
                                {
                                    DraritixTrace.WriteLine(
                                        owner,
                                        ca,
                                        $"A web server exception occurred with status code '{webResponse.StatusCode}': {innermostException.Message}.",
                                        "itgensgr119",
                                        loggingLevel: LoggingLevel.Warning,
                                        tableName: fullyQualifiedObjectNameToUse,
                                        partitionCode: partitionCode);

                                    // Keep the server's status code on the exception for callers
                                    // and logs.
                                    ex.Data.AddOrKeepUntyped(
                                        owner,
                                        ca,
                                        "draritix-swagger-get-status-code",
                                        webResponse.StatusCode,
                                        false);
                                }

                                // Each recognized status maps to its own configured profile;
                                // unlisted statuses are split by the WebException status in the
                                // default branch.
                                switch (webStatusCode)
                                {
                                    case HttpStatusCode.InternalServerError:
                                        {
                                            useMessage = false;
                                            downloadErrorMaxTriesLoc =
                                                downloadErrorInternalServerErrorMaxTries;
                                            sminLoc = downloadErrorInternalServerErrorSleepInitialMs;
                                            smaxLoc = downloadErrorInternalServerErrorSleepMaxMs;
                                            smuLoc = downloadErrorInternalServerErrorSleepMultiplicator;
                                        }
                                        break;
                                    case HttpStatusCode.ServiceUnavailable:
                                        {
                                            useMessage = false;
                                            downloadErrorMaxTriesLoc = downloadErrorServerUnavailableMaxTries;
                                            sminLoc = downloadErrorServerUnavailableSleepInitialMs;
                                            smaxLoc = downloadErrorServerUnavailableSleepMaxMs;
                                            smuLoc = downloadErrorServerUnavailableSleepMultiplicator;
                                        }
                                        break;
                                    case HttpStatusCode.TooManyRequests:
                                        {
                                            useMessage = false;
                                            downloadErrorMaxTriesLoc = downloadErrorTooManyRequestsMaxTries;
                                            sminLoc = downloadErrorTooManyRequestsSleepInitialMs;
                                            smaxLoc = downloadErrorTooManyRequestsSleepMaxMs;
                                            smuLoc = downloadErrorTooManyRequestsSleepMultiplicator;
                                        }
                                        break;
                                    case HttpStatusCode.BadGateway:
                                        {
                                            useMessage = false;
                                            downloadErrorMaxTriesLoc = downloadErrorBadGatewayMaxTries;
                                            sminLoc = downloadErrorBadGatewaySleepInitialMs;
                                            smaxLoc = downloadErrorBadGatewaySleepMaxMs;
                                            smuLoc = downloadErrorBadGatewaySleepMultiplicator;
                                        }
                                        break;
                                    // These three codes share the gateway-timeout profile.
                                    case HttpStatusCode.GatewayTimeout:
                                    case (HttpStatusCode)524:
                                    case (HttpStatusCode)522:
                                        {
                                            useMessage = false;
                                            downloadErrorMaxTriesLoc = downloadErrorGatewayTimeoutMaxTries;
                                            sminLoc = downloadErrorGatewayTimeoutSleepInitialMs;
                                            smaxLoc = downloadErrorGatewayTimeoutSleepMaxMs;
                                            smuLoc = downloadErrorGatewayTimeoutSleepMultiplicator;
                                        }
                                        break;
                                    case (HttpStatusCode)599:
                                        {
                                            useMessage = false;
                                            downloadErrorMaxTriesLoc =
                                                downloadErrorNetworkConnectTimeoutMaxTries;
                                            sminLoc = downloadErrorNetworkConnectTimeoutSleepInitialMs;
                                            smaxLoc = downloadErrorNetworkConnectTimeoutSleepMaxMs;
                                            smuLoc = downloadErrorNetworkConnectTimeoutSleepMultiplicator;
                                        }
                                        break;
                                    case (HttpStatusCode)590:
                                        {
                                            useMessage = false;
                                            downloadErrorMaxTriesLoc = downloadError590MaxTries;
                                            sminLoc = downloadError590SleepInitialMs;
                                            smaxLoc = downloadError590SleepMaxMs;
                                            smuLoc = downloadError590SleepMultiplicator;
                                        }
                                        break;
                                    case HttpStatusCode.RequestTimeout:
                                        {
                                            useMessage = false;
                                            downloadErrorMaxTriesLoc = downloadErrorRequestTimeoutMaxTries;
                                            sminLoc = downloadErrorRequestTimeoutSleepInitialMs;
                                            smaxLoc = downloadErrorRequestTimeoutSleepMaxMs;
                                            smuLoc = downloadErrorRequestTimeoutSleepMultiplicator;
                                        }
                                        break;
                                    case HttpStatusCode.Forbidden:
                                        {
                                            useMessage = false;
                                            downloadErrorMaxTriesLoc = downloadErrorForbiddenMaxTries;
                                            sminLoc = downloadErrorForbiddenSleepInitialMs;
                                            smaxLoc = downloadErrorForbiddenSleepMaxMs;
                                            smuLoc = downloadErrorForbiddenSleepMultiplicator;
                                        }
                                        break;
                                    // 401 is logged at warning level and retried with the
                                    // unauthorized profile; re-authentication follows the sleep
                                    // like any other generic retry.
                                    case HttpStatusCode.Unauthorized:
                                        {
                                            DraritixTrace.WriteLine(
                                                owner,
                                                ca,
                                                $"A web exception occurred: {ex.Message}.",
                                                "itgensgr120",
                                                loggingLevel: LoggingLevel.Warning,
                                                tableName: fullyQualifiedObjectNameToUse,
                                                partitionCode: partitionCode);

                                            useMessage = false;
                                            downloadErrorMaxTriesLoc = downloadErrorUnauthorizedMaxTries;
                                            sminLoc = downloadErrorUnauthorizedSleepInitialMs;
                                            smaxLoc = downloadErrorUnauthorizedSleepMaxMs;
                                            smuLoc = downloadErrorUnauthorizedSleepMultiplicator;
                                        }
                                        break;
                                    // 501 and 422 are reported as system exceptions on retry,
                                    // unlike most server-side statuses.
                                    case HttpStatusCode.NotImplemented:
                                        {
                                            DraritixTrace.WriteLine(
                                                owner,
                                                ca,
                                                $"A web exception occurred: {ex.Message}.",
                                                "itgensgr121",
                                                loggingLevel: LoggingLevel.Warning,
                                                tableName: fullyQualifiedObjectNameToUse,
                                                partitionCode: partitionCode);

                                            useMessage = true;
                                            downloadErrorMaxTriesLoc = downloadErrorNotImplementedMaxTries;
                                            sminLoc = downloadErrorNotImplementedSleepInitialMs;
                                            smaxLoc = downloadErrorNotImplementedSleepMaxMs;
                                            smuLoc = downloadErrorNotImplementedSleepMultiplicator;
                                        }
                                        break;
                                    case HttpStatusCode.UnprocessableEntity:
                                        {
                                            DraritixTrace.WriteLine(
                                                owner,
                                                ca,
                                                $"A web exception occurred: {ex.Message}.",
                                                "itgensgr122",
                                                loggingLevel: LoggingLevel.Warning,
                                                tableName: fullyQualifiedObjectNameToUse,
                                                partitionCode: partitionCode);

                                            useMessage = true;
                                            downloadErrorMaxTriesLoc = downloadErrorUnprocessableEntityMaxTries;
                                            sminLoc = downloadErrorUnprocessableEntitySleepInitialMs;
                                            smaxLoc = downloadErrorUnprocessableEntitySleepMaxMs;
                                            smuLoc = downloadErrorUnprocessableEntitySleepMultiplicator;
                                        }
                                        break;
                                    case HttpStatusCode.BadRequest:
                                        {
                                            // The time of the request is critical.
                                            var dtPart = DateTime.UtcNow - dtRequestCompleted;

                                            // A 400 that arrived after more than 15 seconds of the
                                            // current try uses the configured bad-request profile.
                                            // A fast 400 gets maximum tries 1 and zero sleep, so
                                            // the original exception is rethrown without retry.
                                            // For example, a 400 after 2 s on try 1 fails at once,
                                            // while one after 20 s is retried per the settings.
                                            if (dtPart.TotalSeconds > 15)
                                            {
                                                useMessage = false;
                                                downloadErrorMaxTriesLoc = downloadErrorBadRequestMaxTries;
                                                sminLoc = downloadErrorBadRequestSleepInitialMs;
                                                smaxLoc = downloadErrorBadRequestSleepMaxMs;
                                                smuLoc = downloadErrorBadRequestSleepMultiplicator;
                                            }
                                            else
                                            {
                                                // Be quite impatient.
                                                useMessage = true;
                                                downloadErrorMaxTriesLoc = 1;
                                                sminLoc = 0;
                                                smaxLoc = 0;
                                                smuLoc = 1;
                                            }
                                        }
                                        break;
                                    default:
                                        // Unlisted status with WebException status Timeout uses
                                        // the timeout profile and logs the request's timeout;
                                        // anything else uses the generic web-exception profile.
                                        if (
                                            webException is not null
                                            && webException.Status == System.Net.WebExceptionStatus.Timeout
                                        )
                                        {
                                            // request may still be null if building it failed, so
                                            // the timeout is read null-conditionally.
                                            var currentTimeout = request?.Timeout;

                                            DraritixTrace.WriteLine(
                                                owner,
                                                ca,
                                                $"A web timeout exception occurred (timeout {currentTimeout:N0} ms): {webException.Message}.",
                                                "itgensgr123",
                                                loggingLevel: LoggingLevel.Warning,
                                                tableName: fullyQualifiedObjectNameToUse,
                                                partitionCode: partitionCode);

                                            useMessage = false;
                                            downloadErrorMaxTriesLoc = downloadErrorTimeoutMaxTries;
                                            sminLoc = downloadErrorTimeoutSleepInitialMs;
                                            smaxLoc = downloadErrorTimeoutSleepMaxMs;
                                            smuLoc = downloadErrorTimeoutSleepMultiplicator;
                                        }
                                        else
                                        {
                                            DraritixTrace.WriteLine(
                                                owner,
                                                ca,
                                                $"A web exception occurred: {ex.Message}.",
                                                "itgensgr124",
                                                loggingLevel: LoggingLevel.Warning,
                                                tableName: fullyQualifiedObjectNameToUse,
                                                partitionCode: partitionCode);

                                            useMessage = true;
                                            downloadErrorMaxTriesLoc = downloadErrorWebExceptionMaxTries;
                                            sminLoc = downloadErrorWebExceptionSleepInitialMs;
                                            smaxLoc = downloadErrorWebExceptionSleepMaxMs;
                                            smuLoc = downloadErrorWebExceptionSleepMultiplicator;
                                        }

                                        break;
                                }
                            }

                            // Randomize every retry.
                            if (!retryingTimeoutMs.HasValue)
                            {
                                // First sleep.
                                retryingTimeoutMs = (long)(int)(sminLoc * (1 + rndTimeVariationsOnException.NextDouble()));
                            }
                            else
                            {
                                // Second to end.
                                if (retryingTimeoutMs.Value < sminLoc)
                                {
                                    // Raising to the new initial value matters when the previous
                                    // failure used a profile with a smaller initial sleep, since
                                    // retryingTimeoutMs carries over between categories.
                                    retryingTimeoutMs = sminLoc;
                                }
                            }

                            // Retry while tries remain: with a maximum of 3, failures on tries 1
                            // and 2 retry, and a failure on try 3 falls through to the final
                            // handling below.
                            if (currentTry < downloadErrorMaxTriesLoc)
                            {
                                // The message code encodes the try number; tries 6 and above share
                                // one code.
                                var currentTryMsg = currentTry switch
                                {
                                    1 => "itgensgr053",
                                    2 => "itgensgr054",
                                    3 => "itgensgr055",
                                    4 => "itgensgr056",
                                    5 => "itgensgr057",
                                    _ => "itgensgr058"
                                };

                                // One new id per retry ties together the trace line, the reported
                                // wrapper exception and the message text.
                                var messageId = Guid.NewGuid();

                                // Message with elapsed time since the first try, anonymized URL,
                                // planned wait, try count, message id and the full exception text.
                                string msgExternalHumanHuman =
                                    $"Try again on failing to retrieve text data of partition '{partitionCode}' after {(DateTime.UtcNow - dtStartUseRetries).TotalMilliseconds:N0} ms using '{HttpHelper.AnonymizeUrl(owner, ca, odataRequestUrl, false)}' of '{fullyQualifiedObjectNameToUse}'. Waiting for {retryingTimeoutMs:N0} ms and try again. Try #{currentTry:N0} of {downloadErrorMaxTriesLoc:N0}; message ID '{messageId:D}'. {ex}";
                                // This wrapper is never thrown; it is only reported through
                                // Manager.HandleUnexpectedException at warning level while the
                                // loop carries on, with the original exception kept as inner
                                // exception.
                                Exception exRethrow = useMessage
                                    ? new DraritixSystemException(
                                        owner,
                                        ca,
                                        currentTryMsg,
                                        msgExternalHumanHuman,
                                        null,
                                        null,
                                        currentTry.ToString(),
                                        innerException: ex,
                                        messageId: messageId,
                                        partitionCode: partitionCode)
                                    : new DraritixSqlException(
                                        owner,
                                        ca,
                                        currentTryMsg,
                                        msgExternalHumanHuman,
                                        null,
                                        null,
                                        currentTry.ToString(),
                                        innerException: ex,
                                        messageId: messageId,
                                        partitionCode: partitionCode);

                                // Trace the same text so the retry is visible even where the
                                // reported exception is not.
                                DraritixTrace.WriteLine(
                                    owner,
                                    ca,
                                    msgExternalHumanHuman,
                                    "itgensgr127",
                                    loggingLevel: LoggingLevel.Warning,
                                    tableName: fullyQualifiedObjectNameToUse,
                                    partitionCode: partitionCode);

                                Manager.HandleUnexpectedException(
                                    owner,
                                    ca,
                                    null,
                                    exRethrow,
                                    false,
                                    null,
                                    false,
                                    null,
                                    LoggingLevel.Warning,
                                    null,
                                    null,
                                    null,
                                    this);

                                // Grow the backoff before sleeping, then cap it. With an initial
                                // sleep of 1000, fraction 0.5, multiplier 2 and maximum 10000, the
                                // sleeps are 3000, 6000, then 10000, because 12000 is capped.
                                retryingTimeoutMs =
                                    (long?)((int?)((double?)retryingTimeoutMs * smuLoc));

                                if (retryingTimeoutMs > smaxLoc)
                                {
                                    retryingTimeoutMs = smaxLoc;
                                }

                                DraritixTrace.WriteLine(
                                    owner,
                                    ca,
                                    $"Sleep on OData get for {retryingTimeoutMs:N0} ms.",
                                    "itgensgr128",
                                    loggingLevel: LoggingLevel.Debug,
                                    tableName: fullyQualifiedObjectNameToUse,
                                    partitionCode: partitionCode);
                                // Sleep for the grown and capped backoff before trying again.
                                ThreadUtility.Sleep(
                                    owner,
                                    ca,
                                    step,
                                    retryingTimeoutMs.Value,
                                    "itgensgr168",
                                    partitionCode,
                                    fullyQualifiedObjectNameToUse,
                                    0);

                                // Re-authenticate before every generic retry; a failure here is
                                // only logged, so the next try still runs and may raise the
                                // authentication problem itself.
                                try
                                {
                                    Reauthenticate(owner, ca, step);
                                }
                                catch (Exception exAuthenticate)
                                {
                                    DraritixTrace.WriteLine(
                                        owner,
                                        ca,
                                        $"Re-authentication during exception handling failed, ignore till next try: {exAuthenticate}",
                                        "itgensgr129",
                                        loggingLevel: LoggingLevel.Warning,
                                        tableName: fullyQualifiedObjectNameToUse,
                                        partitionCode: partitionCode);
                                }

                                // Next iteration builds a fresh request with currentTry
                                // incremented.
                                continue;
                            }

                            // With a single allowed try, as for a fast 400, the original exception
                            // propagates unwrapped instead of as the retries-exhausted error.
                            if (downloadErrorMaxTriesLoc == 1)
                            {
                                // Not allowed to retry.
                                throw;
                            }

                            // Elapsed time since the first try, truncated to whole seconds for the
                            // user-facing hint.
                            var dtPart2 = DateTime.UtcNow - dtStartUseRetries;

                            var secondsMax = (int)dtPart2.TotalSeconds;

                            // A ValidationException keeps its own message code so the final error
                            // stays identifiable; any other type gets itgensgr059.
                            string messageCode =
                                ex is ValidationException ve
                                    ? ve.MessageCode
                                    : "itgensgr059";

                            // Retries exhausted: throw a translated ValidationException. Its
                            // message is formatted with the current UTC time, and its hint gets
                            // the try count, elapsed seconds and CommercialName; the last
                            // exception is kept as inner exception.
                            throw new ValidationException(
                                owner,
                                ca,
                                messageCode,
                                Helpers.Translations.GetTranslationOfKey(owner, ca, "fenladex_odata_crash_msg_par1").FormatSafe(DateTime.UtcNow),
                                Helpers.Translations.GetTranslationOfKey(owner, ca, "fenladex_odata_crash_hint_par3").FormatSafe(
                                    currentTry,
                                    secondsMax,
                                    CommercialName),
                                httpUrl: odataRequestUrl,
                                innerException: ex,
                                partitionCode: partitionCode);
                        }

                        // Reached only when GetRecoveryInformationFromException disallows a retry.
                        // The message records type name, message code (itgensgr077 is the fallback
                        // handed to GetMessageCode), partition, elapsed time and URL, and then the
                        // original exception is rethrown with its stack trace intact.
                        string errorNonRecoverable =
                            $"Non-recoverable generic exception of type '{ex.GetType().Name}' and message code '{ex.GetMessageCode(owner, ca, "itgensgr077")}' when retrieving text data of partition '{partitionCode}' after {(DateTime.UtcNow - dtStartUseRetries).TotalMilliseconds:N0} ms using '{HttpHelper.AnonymizeUrl(owner, ca, odataRequestUrl, false)}' of '{fullyQualifiedObjectNameToUse}'. {ex}";

                        DraritixTrace.WriteLine(
                            owner,
                            ca,
                            errorNonRecoverable,
                            "itgensgr130",
                            loggingLevel: LoggingLevel.Warning,
                            tableName: fullyQualifiedObjectNameToUse,
                            partitionCode: partitionCode);

                        throw;
                    }
                }
            } while (doContinue);

            // Internal-error guard after the loop: inside it, success returns and every failure
            // either continues, throws or rethrows.
            throw new DraritixSystemException(
                owner,
                ca,
                "itgensgr060",
                $"Internal error! Action did not succeed, but no error.",
                partitionCode: partitionCode);
        }
    }
}
