using System.Net;

using Draritix.Basics;
using Draritix.Data.Providers.OData;

using Newtonsoft.Json;

using ValidationException = Draritix.Basics.ValidationException;

namespace Draritix.Data.Providers.Http;

public abstract partial class HttpBasedProvider : GenericConnectionDataProvider
{
    /// <summary>
    /// Gets the text answer of a GET on relativeUrl. It looks in the memory cache first, then the
    /// disk cache, and otherwise asks the server with retries. A fresh answer is stored in the
    /// caches that cacheSettings allows. cacheSettings must not be null. Every exception leaving
    /// this method carries request details in its Data.
    /// </summary>
    protected string GetInternal(
        GlobalState owner,
        ExecutionOptions? executionOptions,
        SqlExecutionStep sqlExecutionStep,
        // ReSharper disable once AnnotateCanBeNullParameter
        string relativeUrl,
        Dictionary<string, string>? headers,
        string? mimeType,
        ObjectDefinition? objectDefinition,
        QueryObject? queryObject,
        string partitionCode,
        CacheSettings? cacheSettings,
        string? callSafeNameOverrule,
        bool allowRetryOnConnectionLoss,
        bool preventRetryOnAuthenticationFailure,
        ParameterList? parameters,
        string? dataContainerIdOverrule,
        // ReSharper disable once OptionalParameterRefOut
        bool throwExceptionOnNonSuccessfulStatusCode, out ExecutionStatistics? executionStatistics,
        out ODataErrorProcessingInstructions? oDataErrorProcessingInstructions,
        string? publicQueryParameters,
        bool authenticate)
    {
        try
        {
            // The settings are required even when no cache is used, because the cache flags and
            // the cache ID always come from them.
            if (cacheSettings is null)
            {
                throw new DraritixSystemException(
                    owner, executionOptions,
                    "itgenodr015",
                    "Cache settings missing.");
            }

            string dataContainerIdForCache;

            if (!String.IsNullOrEmpty(dataContainerIdOverrule))
            {
                dataContainerIdForCache = dataContainerIdOverrule;
            }
            else
            {
                dataContainerIdForCache = DataContainerId;
            }

            // An empty container ID is allowed only when the execution options ask for no cache
            // storage or retrieval. A null executionOptions counts as asking for none. The flags
            // in cacheSettings are not part of this check.
            if (String.IsNullOrEmpty(dataContainerIdForCache))
            {
                if (executionOptions?.StoreInDiskCache == true
                    || executionOptions?.StoreInHttpMemoryCache == true
                    || executionOptions?.RetrieveFromDiskCache == true
                    || executionOptions?.RetrieveFromHttpMemoryCache == true)
                {
                    throw new DraritixSystemException(
                        owner, executionOptions,
                        "itgenodr029",
                        "Data container ID missing.");
                }
            }

            // Built once for the cache ID and the cache validation. Each try builds its URL again
            // inside the loop.
            var absoluteUrlForCacheValidation     = MakeUrlAbsolute(relativeUrl, GetApiBaseUrlTrimSlash(owner, executionOptions, objectDefinition));
            // This ID keys the cache lookups and the cache entries, and it goes along to
            // DoRequest.
            var requestId                         = GetResultCacheId(owner, executionOptions, sqlExecutionStep, cacheSettings, absoluteUrlForCacheValidation, objectDefinition, partitionCode, dataContainerIdForCache, null, null, callSafeNameOverrule, absoluteUrlForCacheValidation, true);
            var fullTableNameForStatistics        = objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

            // Whether the caches are read depends on cacheSettings alone. Memory is tried before
            // disk. A hit that yields no cached object falls through to the next source.
            var retrieveFromHttpMemoryCache       = cacheSettings.AllowRetrieveFromHttpMemoryCache;
            var retrieveFromHttpDiskCacheAllowed  = cacheSettings.AllowRetrieveFromDiskCache;
            // Sums every wait of this call, OAuth and other errors alike.
            var sleepOnExceptionTotalMs           = 0L;
            bool foundInHttpMemoryCache;
            bool foundInHttpDiskCache;

            if (retrieveFromHttpMemoryCache)
            {
                foundInHttpMemoryCache =
                    TryGetHttpFromMemoryCache(
                        owner, executionOptions, sqlExecutionStep, objectDefinition, parameters,
                        callSafeNameOverrule,
                        publicQueryParameters,
                        requestId, cacheSettings.RetrieveFromHttpMemoryCacheMaxAgeSec, absoluteUrlForCacheValidation, dataContainerIdForCache,
                        out var cached, out executionStatistics);

                // Both out values must be set before returning; executionStatistics already comes
                // from the cache lookup.
                if (foundInHttpMemoryCache && cached is not null)
                {
                    oDataErrorProcessingInstructions = null;

                    return cached.ResponseTextBody;
                }
            }
            else
            {
                foundInHttpMemoryCache = false;
            }

            if (retrieveFromHttpDiskCacheAllowed)
            {
                foundInHttpDiskCache =
                    TryGetHttpFromDiskCache(
                        owner, executionOptions, sqlExecutionStep, objectDefinition, parameters,
                        callSafeNameOverrule,
                        publicQueryParameters,
                        cacheSettings, requestId, cacheSettings.RetrieveFromDiskCacheMaxAgeSec, cacheSettings.RequireEncryption, absoluteUrlForCacheValidation,
                        dataContainerIdForCache, true, partitionCode, fullTableNameForStatistics,
                        out var cached,
                        out executionStatistics);

                if (foundInHttpDiskCache && cached is not null)
                {
                    oDataErrorProcessingInstructions = null;

                    return cached.ResponseTextBody;
                }
            }
            else
            {
                foundInHttpDiskCache = false;
            }

            // sleepOnException stays null until the first retryable failure. From then on it is
            // shared by all error kinds, OAuth included, so the wait keeps growing when the kind
            // of error changes between tries. firstTryStarted measures the whole call for
            // messages. lastTryStarted is reset on every try and feeds the 15 second check on bad
            // requests.
            var     tries              = 0;
            long?   sleepOnException   = null;
            var     firstTryStarted    = DateTime.UtcNow;
            var     lastTryStarted     = DateTime.UtcNow;
            var     keepTrying         = true;
            // Copied once, so all tries of this call use the same timeout values.
            var     httpGetTimeoutMs   = HttpGetTimeoutMs;
            var     timeoutMaxOnRetryMs= HttpGetTimeoutMaxOnRetryMs;


            do
            {
                lastTryStarted = DateTime.UtcNow;
                tries++;

                // Declared outside the try so the catch can record it. It stays null when building
                // the URL fails.
                string? url = null;

                try
                {
                    url =
                        MakeUrlAbsolute(
                            relativeUrl, GetApiBaseUrlTrimSlash(owner, executionOptions, objectDefinition));

                    // The URL is anonymized before logging. For each cache, the flags show found
                    // against allowed.
                    owner.WriteLine(
                        executionOptions,
                        $"Get data in try #{tries:N0} from URL '{HttpHelper.AnonymizeUrl(owner, executionOptions, url)}'. Disk cache: {foundInHttpDiskCache}/{retrieveFromHttpDiskCacheAllowed}, memory cache {foundInHttpMemoryCache}/{retrieveFromHttpMemoryCache}.",
                        "itgenoda426",
                        traceSource: Name,
                        traceConnectionAlias: DataContainerAlias,
                        traceConnection: fullTableNameForStatistics,
                        traceConnectionPartition: partitionCode,
                        tryNumber: tries);

                    ValidateUrl(owner, executionOptions, url);

                    // Redirects are not followed here, so the final URL can be compared below.
                    // GZip is off and the proxy is used.
                    var httpRequest =
                        HttpHelper.GetHttpGetWebRequest(
                            owner, executionOptions, Manager, url, mimeType, null, httpGetTimeoutMs, timeoutMaxOnRetryMs, tries, followRedirect:false, null, useProxy:true, supportsGZipCompression:false, MaximumUrlLength, null);

                    // Caller headers are set after the request is built and before authentication
                    // runs on it.
                    if (headers is not null)
                    {
                        foreach (var keyValuePair in headers)
                        {
                            httpRequest.Headers[keyValuePair.Key] = keyValuePair.Value;
                        }
                    }

                    if (authenticate)
                    {
                        AddAuthenticationToRequest(owner, executionOptions, sqlExecutionStep, httpRequest);
                    }

                    // DoRequest is told not to retry bad requests, because this loop decides on
                    // them itself with the 15 second rule below.
                    var disableRetryOnBadRequestException = true;

                    var text     = DoRequest(
                        owner, executionOptions, httpRequest, url, objectDefinition, queryObject,
                        partitionCode,
                        callSafeNameOverrule,
                        null, disableRetryOnBadRequestException, allowRetryOnConnectionLoss, parameters,
                        Guid.NewGuid(),
                        throwExceptionOnNonSuccessfulStatusCode,
                        null, // no joined object name
                        httpGetTimeoutMs,
                        timeoutMaxOnRetryMs,
                        requestId,
                        publicQueryParameters,
                        sqlExecutionStep,
                        out executionStatistics,
                        out oDataErrorProcessingInstructions);

                    // Sanity check on return URL.
                    var sensibleReturnUrl  = !String.IsNullOrWhiteSpace(text) && executionStatistics is not null;

                    // Redirects are not followed, so DoRequest can report a final URL that differs
                    // from the requested one. For providers with OAuth, such a URL goes to
                    // ThrowErrorOnDeviatingReturnUrl. The check runs before both cache writes, so
                    // an answer stopped here is never stored. A blank answer or missing statistics
                    // skips the check.
                    if (sensibleReturnUrl
                        && SupportsOAuthAuthentication)
                    {
                        if (!string.IsNullOrEmpty(executionStatistics?.ReturnUrl)
                            && url != executionStatistics?.ReturnUrl)
                        {
                            ThrowErrorOnDeviatingReturnUrl(owner, executionOptions, url, executionStatistics?.ReturnUrl, text);
                        }
                    }

                    // Only a non-blank answer with statistics is cached, yet a blank answer is
                    // still returned below. The stored URL is the final URL when known, otherwise
                    // the requested one.
                    if (sensibleReturnUrl
                        && cacheSettings.StoreAnswerInHttpMemoryCache)
                    {
                        var toMemorize =
                            new HttpResponseCacheObject(
                                owner, executionOptions, text,
                                executionStatistics?.Headers,
                                executionStatistics?.ReturnUrl   ?? url,
                                "GET", null,
                                HttpMemoryCacheCompressionLevel, requestId, dataContainerIdForCache,
                                GetUserLogOnCode(owner, executionOptions),
                                executionStatistics?.ResponseContentType,
                                executionStatistics?.ResponseStatusCode,
                                partitionCode,
                                fullTableNameForStatistics,
                                executionStatistics
                            );

                        MemorizeInHttpMemoryCache(owner, executionOptions, sqlExecutionStep, toMemorize, dataContainerIdForCache);
                    }

                    // Memory and disk cache can both receive the same answer. Each entry is built
                    // with the compression level of its own cache.
                    if (sensibleReturnUrl
                        && cacheSettings.StoreAnswerInDiskCache)
                    {
                        var toMemorize =
                            new HttpResponseCacheObject(
                                owner, executionOptions, text,
                                executionStatistics?.Headers,
                                executionStatistics?.ReturnUrl   ?? url,
                                "GET",
                                null,
                                HttpDiskCacheCompressionLevel,
                                requestId,
                                dataContainerIdForCache,
                                GetUserLogOnCode(owner, executionOptions),
                                executionStatistics?.ResponseContentType,
                                executionStatistics?.ResponseStatusCode,
                                partitionCode,
                                fullTableNameForStatistics,
                                executionStatistics
                            );

                        MemorizeInHttpDiskCache(
                            owner, executionOptions, sqlExecutionStep, cacheSettings, toMemorize,
                            dataContainerIdForCache, cacheSettings.RequireEncryption,
                            HttpDiskCacheIgnoreWriteErrors,
                            cacheSettings.Compression, true, partitionCode, objectDefinition, callSafeNameOverrule);
                    }

                    // The answer is returned whether or not it was cached.
                    return text;
                }
                catch (Exception thisException)
                {
                    thisException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-relative-url", relativeUrl);
                    thisException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-absolute-url", url);
                    thisException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-mime-type", mimeType);
                    thisException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-tries", tries);
                    thisException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-data-container-id-overrule", dataContainerIdOverrule);
                    thisException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-tries", tries);
                    thisException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-sleep-ms-exception", sleepOnException);
                    thisException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-start-first-try-utc", firstTryStarted);
                    thisException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-start-last-try-utc", lastTryStarted);

                    // The timeouts are recorded only when they differ from the defaults.
                    if (HttpGetTimeoutMs != DefaultHttpGetTimeoutMs)
                    {
                        thisException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-timeout-ms", httpGetTimeoutMs);
                    }

                    if (HttpGetTimeoutMaxOnRetryMs != DefaultHttpGetTimeoutMaxOnRetryMs)
                    {
                        thisException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-timeout-max-ms", timeoutMaxOnRetryMs);
                    }

                    thisException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-object-name", fullTableNameForStatistics);
                    thisException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-query-object", queryObject?.ToString());
                    thisException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-prevent-retry-on-authentication-failure", preventRetryOnAuthenticationFailure);
                    thisException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-partition-code", partitionCode);
                    thisException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-parameters", parameters?.ToString());
                    thisException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-allow-retry-on-connection-loss", allowRetryOnConnectionLoss);
                    thisException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-call-safe-name-overrule", callSafeNameOverrule);
                    thisException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-throw-exception-non-successful", throwExceptionOnNonSuccessfulStatusCode);
                    
                    // OAuth failures have their own limit and backoff unless the caller opts out.
                    // Once tries reach oauthExceptionMaxTries, or when
                    // preventRetryOnAuthenticationFailure is set, the exception goes through the
                    // general classification in the else branch instead.
                    if (thisException is OAuthException
                        && tries < oauthExceptionMaxTries
                        && !preventRetryOnAuthenticationFailure)
                    {
                        owner.WriteLine(
                            executionOptions,
                            $"OAuth Exception on GET; try to reauthenticate in try {tries:N0} out of {oauthExceptionMaxTries:N0}.",
                            "itgenoda427",
                            tryNumber: tries,
                            traceConnectionPartition: partitionCode,
                            traceConnection: fullTableNameForStatistics,
                            traceSource: Name);

                        // When re-authentication reports failure, the original exception is
                        // rethrown with the context gathered above. This is the only place where
                        // keepTrying turns false.
                        keepTrying =
                            Reauthenticate(owner, executionOptions, sqlExecutionStep);

                        if (!keepTrying)
                        {
                            throw;
                        }

                        // Same scheme as the general path: a random first wait, raised to the
                        // OAuth minimum, then grown by the multiplier and capped after the sleep.
                        var sleepMinMs = oauthExceptionSleepInitialMs;
                        var sleepMaxMs = oauthExceptionSleepMaxMs;
                        var sleepMult  = oauthExceptionSleepMultiplicator;

                        if (sleepOnException is null)
                        {
                            sleepOnException = (long) ( sleepMinMs * (1 + rndTimeVariationsOnException.NextDouble()) );
                        }
                        else
                        {
                            if (sleepOnException.Value < sleepMinMs)
                            {
                                sleepOnException = sleepMinMs;
                            }
                        }

                        var sleepMsOnException = sleepOnException.Value;

                        owner.WriteLine(
                            executionOptions,
                            $"Sleep on OAuth unauthorized for {sleepMsOnException:N0} ms.",
                            "itgenhbr014",
                            traceSource: Name,
                            traceConnection: fullTableNameForStatistics,
                            traceConnectionPartition: partitionCode);

                        ThreadUtility.Sleep(owner, executionOptions, sqlExecutionStep, sleepMsOnException, "itgenhbr133", partitionCode);

                        sleepOnExceptionTotalMs += sleepMsOnException;

                        sleepOnException = (long) (sleepOnException.Value * sleepMult);

                        if (sleepOnException > sleepMaxMs)
                        {
                            sleepOnException = sleepMaxMs;
                        }
                    }
                    else
                    {
                        // Yields whether the exception is retryable, plus the exception to
                        // classify, which can differ from the caught one. A non-retryable
                        // exception is logged and rethrown unchanged.
                        var (isSqlException, sqlException) = GetRecoveryInformationFromException(owner, executionOptions, thisException, allowRetryOnConnectionLoss);

                        if (isSqlException)
                        {
                            bool   isSystemError;
                            int    maximumTriesForExceptions;
                            long   sleepMinMs;
                            long   sleepMaxMs;
                            double sleepMult;
                            string userFacingErrorCode;

                            // Every branch must assign all six settings. Definite assignment makes
                            // the compiler enforce this for a new branch.
                            if (sqlException is System.Net.Sockets.SocketException socketException)
                            {
                                owner.WriteLine(
                                    executionOptions,
                                    $"A socket exception occurred: {socketException.SocketErrorCode}.",
                                    "itgenoda428",
                                    traceConnectionPartition: partitionCode,
                                    traceConnection: fullTableNameForStatistics,
                                    traceSource: Name);

                                isSystemError               = false;
                                maximumTriesForExceptions   = downloadErrorSocketExceptionMaxTries;
                                sleepMinMs                  = downloadErrorSocketExceptionSleepInitialMs;
                                sleepMaxMs                  = downloadErrorSocketExceptionSleepMaxMs;
                                sleepMult                   = downloadErrorSocketExceptionSleepMultiplicator;
                                userFacingErrorCode         = "itgenoda451";
                            }
                            else if (sqlException is System.IO.IOException)
                            {
                                owner.WriteLine(
                                    executionOptions,
                                    $"An I/O exception occurred: {thisException.Message}.",
                                    "itgenoda429",
                                    traceSource:              Name,
                                    traceConnectionPartition: partitionCode,
                                    traceConnection:          fullTableNameForStatistics
                                );

                                isSystemError             = false;
                                maximumTriesForExceptions = downloadErrorIoExceptionMaxTries;
                                sleepMinMs                = downloadErrorIoExceptionSleepInitialMs;
                                sleepMaxMs                = downloadErrorIoExceptionSleepMaxMs;
                                sleepMult                 = downloadErrorIoExceptionSleepMultiplicator;
                                userFacingErrorCode       = "itgenoda488";
                            }
                            else if (sqlException is ApiOverloadException apiOverloadException)
                            {
                                owner.WriteLine(
                                    executionOptions,
                                    $"An API overload exception occurred: {thisException.Message}.",
                                    "itgenhbr015",
                                    traceSource:              Name,
                                    traceConnectionPartition: partitionCode,
                                    traceConnection:          fullTableNameForStatistics
                                );

                                isSystemError             = false;
                                maximumTriesForExceptions = downloadErrorTooManyRequestsMaxTries;
                                // Backoff hints from the server can raise the configured bounds
                                // but never lower them. Example: a configured minimum of 1,000 ms
                                // and a hint of 5,000 ms give 5,000 ms.
                                sleepMinMs                = Math.Max(downloadErrorTooManyRequestsSleepInitialMs, apiOverloadException.MinimumBackoffTimeMs);
                                sleepMaxMs                = Math.Max(downloadErrorTooManyRequestsSleepMaxMs, apiOverloadException.MaximumBackoffTimeMs);
                                sleepMult                 = downloadErrorTooManyRequestsSleepMultiplicator;
                                userFacingErrorCode       = "itgenoda489";
                            }
                            else if (sqlException is WebException
                                ||
                                (sqlException is ValidationException validationExceptionWeb
                                 && validationExceptionWeb.InnerException is WebException))
                            {
                                var webException    = sqlException as WebException
                                                      ?? (sqlException as ValidationException)?.InnerException as WebException;

                                var webResponse     = webException?.Response as HttpWebResponse;

                                var httpStatusCode  = HttpHelper.GetHttpGetWebResponseStatusCode(owner, executionOptions, webResponse, true);

                                if (webResponse is not null)
                                {
                                    owner.WriteLine(
                                        executionOptions,
                                        $"A {DisplayName} web server exception occurred with status code '{httpStatusCode}': {sqlException.Message}.",
                                        "itgenhbr001",
                                        traceSource:              Name,
                                        traceConnectionPartition: partitionCode,
                                        traceConnection:          fullTableNameForStatistics);

                                    // The status code is recorded only when a response exists.
                                    thisException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-status-code", httpStatusCode);
                                }

                                switch (httpStatusCode)
                                {
                                    case HttpStatusCode.InternalServerError:
                                        isSystemError                     = false;
                                        maximumTriesForExceptions         = downloadErrorInternalServerErrorMaxTries;
                                        sleepMinMs                        = downloadErrorInternalServerErrorSleepInitialMs;
                                        sleepMaxMs                        = downloadErrorInternalServerErrorSleepMaxMs;
                                        sleepMult                         = downloadErrorInternalServerErrorSleepMultiplicator;
                                        userFacingErrorCode               = "itgenoda490";
                                        break;

                                    case HttpStatusCode.ServiceUnavailable:
                                        isSystemError                     = false;
                                        maximumTriesForExceptions         = downloadErrorServerUnavailableMaxTries;
                                        sleepMinMs                        = downloadErrorServerUnavailableSleepInitialMs;
                                        sleepMaxMs                        = downloadErrorServerUnavailableSleepMaxMs;
                                        sleepMult                         = downloadErrorServerUnavailableSleepMultiplicator;
                                        userFacingErrorCode               = "itgenoda491";
                                        break;

#if NETFRAMEWORK
                                    case (HttpStatusCode)429: // TooManyRequests, which .NET Framework does not name
#else
                                    case HttpStatusCode.TooManyRequests:
#endif
                                        isSystemError                     = false;
                                        maximumTriesForExceptions         = downloadErrorTooManyRequestsMaxTries;
                                        sleepMinMs                        = downloadErrorTooManyRequestsSleepInitialMs;
                                        sleepMaxMs                        = downloadErrorTooManyRequestsSleepMaxMs;
                                        sleepMult                         = downloadErrorTooManyRequestsSleepMultiplicator;
                                        userFacingErrorCode               = "itgenoda799";
                                        break;

                                    case HttpStatusCode.BadGateway:
                                        isSystemError                     = false;
                                        maximumTriesForExceptions         = downloadErrorBadGatewayMaxTries;
                                        sleepMinMs                        = downloadErrorBadGatewaySleepInitialMs;
                                        sleepMaxMs                        = downloadErrorBadGatewaySleepMaxMs;
                                        sleepMult                         = downloadErrorBadGatewaySleepMultiplicator;
                                        userFacingErrorCode               = "itgenoda800";
                                        break;

                                    case HttpStatusCode.GatewayTimeout:
                                    // Status codes missing from the enum are cast from their
                                    // numbers. They share the gateway timeout settings.
                                    case (HttpStatusCode) 524:
                                    case (HttpStatusCode) 522:
                                        isSystemError                     = false;
                                        maximumTriesForExceptions         = downloadErrorGatewayTimeoutMaxTries;
                                        sleepMinMs                        = downloadErrorGatewayTimeoutSleepInitialMs;
                                        sleepMaxMs                        = downloadErrorGatewayTimeoutSleepMaxMs;
                                        sleepMult                         = downloadErrorGatewayTimeoutSleepMultiplicator;
                                        userFacingErrorCode               = "itgenoda801";
                                        break;

                                    case (HttpStatusCode) 599:
                                        isSystemError                    = false;
                                        maximumTriesForExceptions        = downloadErrorNetworkConnectTimeoutMaxTries;
                                        sleepMinMs                       = downloadErrorNetworkConnectTimeoutSleepInitialMs;
                                        sleepMaxMs                       = downloadErrorNetworkConnectTimeoutSleepMaxMs;
                                        sleepMult                        = downloadErrorNetworkConnectTimeoutSleepMultiplicator;
                                        userFacingErrorCode              = "itgenoda802";
                                        break;

                                    case (HttpStatusCode) 590:
                                        isSystemError                    = false;
                                        maximumTriesForExceptions        = downloadError590MaxTries;
                                        sleepMinMs                       = downloadError590SleepInitialMs;
                                        sleepMaxMs                       = downloadError590SleepMaxMs;
                                        sleepMult                        = downloadError590SleepMultiplicator;
                                        userFacingErrorCode              = "itgenoda803";
                                        break;

                                    case HttpStatusCode.RequestTimeout:
                                        isSystemError                     = false;
                                        maximumTriesForExceptions         = downloadErrorRequestTimeoutMaxTries;
                                        sleepMinMs                        = downloadErrorRequestTimeoutSleepInitialMs;
                                        sleepMaxMs                        = downloadErrorRequestTimeoutSleepMaxMs;
                                        sleepMult                         = downloadErrorRequestTimeoutSleepMultiplicator;
                                        userFacingErrorCode               = "itgenoda804";
                                        break;

                                    case HttpStatusCode.Forbidden:
                                        isSystemError                    = false;
                                        maximumTriesForExceptions        = downloadErrorForbiddenMaxTries;
                                        sleepMinMs                       = downloadErrorForbiddenSleepInitialMs;
                                        sleepMaxMs                       = downloadErrorForbiddenSleepMaxMs;
                                        sleepMult                        = downloadErrorForbiddenSleepMultiplicator;
                                        userFacingErrorCode              = "itgenoda805";
                                        break;

                                    case HttpStatusCode.Unauthorized:
                                        owner.WriteLine(
                                            executionOptions,
                                            $"A web exception occurred: {thisException.Message}.",
                                            "itgenhbr016",
                                            traceSource:              Name,
                                            traceConnectionPartition: partitionCode,
                                            traceConnection:          fullTableNameForStatistics);

                                        isSystemError                    = false;
                                        maximumTriesForExceptions        = downloadErrorUnauthorizedMaxTries;
                                        sleepMinMs                       = downloadErrorUnauthorizedSleepInitialMs;
                                        sleepMaxMs                       = downloadErrorUnauthorizedSleepMaxMs;
                                        sleepMult                        = downloadErrorUnauthorizedSleepMultiplicator;
                                        userFacingErrorCode              = "itgenoda806";
                                        break;

                                    case HttpStatusCode.NotImplemented:
                                        owner.WriteLine(
                                            executionOptions,
                                            $"A web exception occurred: {thisException.Message}.",
                                            "itgenhbr017",
                                            traceSource:              Name,
                                            traceConnectionPartition: partitionCode,
                                            traceConnection:          fullTableNameForStatistics);

                                        // isSystemError only picks the type of the warning
                                        // exception reported between tries. It does not change the
                                        // retry limits.
                                        isSystemError                    = true;
                                        maximumTriesForExceptions        = downloadErrorNotImplementedMaxTries;
                                        sleepMinMs                       = downloadErrorNotImplementedSleepInitialMs;
                                        sleepMaxMs                       = downloadErrorNotImplementedSleepMaxMs;
                                        sleepMult                        = downloadErrorNotImplementedSleepMultiplicator;
                                        userFacingErrorCode              = "itgenoda807";
                                        break;

#if NETFRAMEWORK
                                    case (HttpStatusCode)422: // UnprocessableEntity, which .NET Framework does not name
#else
                                    case HttpStatusCode.UnprocessableEntity:
#endif
                                        isSystemError = true;

                                        owner.WriteLine(
                                            executionOptions,
                                            $"A web exception occurred: {thisException.Message}.",
                                            "itgenhbr018",
                                            traceSource:              Name,
                                            traceConnectionPartition: partitionCode,
                                            traceConnection:          fullTableNameForStatistics);

                                        maximumTriesForExceptions        = downloadErrorUnprocessableEntityMaxTries;
                                        sleepMinMs                       = downloadErrorUnprocessableEntitySleepInitialMs;
                                        sleepMaxMs                       = downloadErrorUnprocessableEntitySleepMaxMs;
                                        sleepMult                        = downloadErrorUnprocessableEntitySleepMultiplicator;
                                        userFacingErrorCode              = "itgenoda808";
                                        break;

                                    case HttpStatusCode.BadRequest:
                                        // A 400 that arrives within 15 seconds of this try's start
                                        // is not retried. The limit of 1 try makes the check
                                        // further down rethrow the original exception, even when
                                        // earlier tries failed for other reasons. A 400 that comes
                                        // later is retried with the bad request limits. Example: a
                                        // 400 after 3 s rethrows at once, while one after 20 s
                                        // sleeps and tries again.
                                        var durationSinceLastTryStarted = DateTime.UtcNow - lastTryStarted;

                                        if (durationSinceLastTryStarted.TotalSeconds <= 15)
                                        {
                                            isSystemError                    = true;
                                            maximumTriesForExceptions        =  1;
                                            sleepMinMs                       =  0;
                                            sleepMaxMs                       =  0;
                                            sleepMult                        =  1;
                                            userFacingErrorCode              = "itgenoda810";
                                        } else
                                        {
                                            isSystemError                    = false;
                                            maximumTriesForExceptions        = downloadErrorBadRequestMaxTries;
                                            sleepMinMs                       = downloadErrorBadRequestSleepInitialMs;
                                            sleepMaxMs                       = downloadErrorBadRequestSleepMaxMs;
                                            sleepMult                        = downloadErrorBadRequestSleepMultiplicator;
                                            userFacingErrorCode              = "itgenoda809";
                                        }
                                        break;

                                    default:
                                        // A timeout is found from the exception status, not from a
                                        // status code. The break inside this block leaves the
                                        // switch, so the generic handling below is skipped.
                                        if (webException?.Status == WebExceptionStatus.Timeout)
                                        {
                                            isSystemError    = false;

                                            owner.WriteLine(
                                                executionOptions,
                                                $"A web timeout exception occurred (timeout {httpGetTimeoutMs:N0} ms): {webException.Message}.",
                                                "itgenhbr019",
                                                timeoutMs:                httpGetTimeoutMs,
                                                traceConnectionPartition: partitionCode,
                                                traceConnection:          fullTableNameForStatistics,
                                                traceSource:              Name
                                                );

                                            maximumTriesForExceptions        = downloadErrorTimeoutMaxTries;
                                            sleepMinMs                       = downloadErrorTimeoutSleepInitialMs;
                                            sleepMaxMs                       = downloadErrorTimeoutSleepMaxMs;
                                            sleepMult                        = downloadErrorTimeoutSleepMultiplicator;
                                            userFacingErrorCode              = "itgenoda811";

                                            break;
                                        }

                                        // Any other web error is a system error with the generic
                                        // web exception limits.
                                        isSystemError = true;

                                        owner.WriteLine(
                                            executionOptions,
                                            $"A web exception occurred: {thisException.Message}.",
                                            "itgenhbr020",
                                            traceSource:              Name,
                                            traceConnectionPartition: partitionCode,
                                            traceConnection:          fullTableNameForStatistics);

                                        maximumTriesForExceptions        = downloadErrorWebExceptionMaxTries;
                                        sleepMinMs                       = downloadErrorWebExceptionSleepInitialMs;
                                        sleepMaxMs                       = downloadErrorWebExceptionSleepMaxMs;
                                        sleepMult                        = downloadErrorWebExceptionSleepMultiplicator;
                                        userFacingErrorCode              = "itgenoda812";
                                        break;
                                }
                            }
                            else if (sqlException is JsonException)
                            {
                                owner.WriteLine(
                                    executionOptions,
                                    $"A JSON exception occurred: {thisException.Message}.",
                                    "itgenhbr021",
                                    traceSource:              Name,
                                    traceConnectionPartition: partitionCode,
                                    traceConnection:          fullTableNameForStatistics);

                                isSystemError              = false;
                                maximumTriesForExceptions  = downloadErrorJsonExceptionMaxTries;
                                sleepMinMs                 = downloadErrorJsonExceptionSleepInitialMs;
                                sleepMaxMs                 = downloadErrorJsonExceptionSleepMaxMs;
                                sleepMult                  = downloadErrorJsonExceptionSleepMultiplicator;
                                userFacingErrorCode        = "itgenoda813";
                            }
                            else
                            {
                                var exceptionTypeName  = DataBasicUtility.GetSimplifiedTypeName(owner, executionOptions, thisException.GetType());

                                owner.WriteLine(
                                    executionOptions,
                                    $"An other exception occurred of type '{exceptionTypeName}': {thisException.Message}.",
                                    "itgenhbr022",
                                    traceSource:              Name,
                                    traceConnectionPartition: partitionCode,
                                    traceConnection:          fullTableNameForStatistics);

                                isSystemError             = true;
                                maximumTriesForExceptions = downloadErrorOtherExceptionMaxTries;
                                sleepMinMs                = downloadErrorOtherExceptionSleepInitialMs;
                                sleepMaxMs                = downloadErrorOtherExceptionSleepMaxMs;
                                sleepMult                 = downloadErrorOtherExceptionSleepMultiplicator;
                                userFacingErrorCode       = "itgenoda814";
                            }

                            // The first wait is random, from the minimum up to just under twice
                            // the minimum, which spreads out callers that failed together. Later
                            // waits keep their grown value but are raised to the minimum of the
                            // current error kind. Example: a minimum of 2,000 ms gives a first
                            // wait of 2,000 to 3,999 ms.
                            if (sleepOnException is null)
                            {
                                sleepOnException = (int) (sleepMinMs * (1 + rndTimeVariationsOnException.NextDouble()));
                            }
                            else
                            {
                                if (sleepOnException.Value < sleepMinMs)
                                {
                                    sleepOnException = sleepMinMs;
                                }
                            }

                            // The limit counts all tries, the first one included. Example: with a
                            // limit of 3, failures on tries 1 and 2 sleep and retry, and a failure
                            // on try 3 ends the call.
                            if (tries < maximumTriesForExceptions)
                            {
                                string tryErrorCode;

                                // Tries 1 to 5 each have their own message code; all later tries
                                // share one.
                                switch (tries)
                                {
                                    case 1:
                                        tryErrorCode   = "itgenoda324";
                                        break;
                                    case 2:
                                        tryErrorCode   = "itgenoda325";
                                        break;
                                    case 3:
                                        tryErrorCode   = "itgenoda326";
                                        break;
                                    case 4:
                                        tryErrorCode   = "itgenoda327";
                                        break;
                                    case 5:
                                        tryErrorCode   = "itgenoda328";
                                        break;
                                    default:
                                        tryErrorCode   = "itgenoda329";
                                        break;
                                }

                                var reference = Guid.NewGuid();

                                var messageTranslated = Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_try_again_on_failing_par9");

                                var searchingErrorMessage = StringifyFormat.FormatSafe(messageTranslated, partitionCode, (DateTime.UtcNow - firstTryStarted).TotalMilliseconds, HttpHelper.AnonymizeUrl(owner, executionOptions, url), objectDefinition?.CallSafeName, sleepOnException, tries, maximumTriesForExceptions, reference, thisException);

                                // Reported as a warning and never thrown. The reference GUID links
                                // it to the logged message.
                                var searchingErrorException =
                                    isSystemError
                                        ? (DraritixException) new DraritixSystemException(owner, executionOptions, tryErrorCode, searchingErrorMessage, null, null, tries.ToString(), thisException, false, reference, false, null, partitionCode, fullTableNameForStatistics)
                                        : new DraritixSqlException(owner, executionOptions, tryErrorCode, searchingErrorMessage, null, null, tries.ToString(), thisException, false, reference, false, null, partitionCode, fullTableNameForStatistics);

                                owner.WriteLine(
                                    executionOptions,
                                    searchingErrorMessage,
                                    "itgenhbr023",
                                    traceSource:              Name,
                                    traceConnectionPartition: partitionCode,
                                    traceConnection:          fullTableNameForStatistics,
                                    traceConnectionAlias:     DataContainerAlias,
                                    tryNumber:                tries);

                                Manager.HandleUnexpectedException(owner, executionOptions, null, searchingErrorException, false, null, false, null, LoggingLevel.Warning, null, null, null, this);

                                var sleepMsOnException = sleepOnException ?? 0;

                                owner.WriteLine(
                                    executionOptions,
                                    $"Sleep on OData get for {sleepMsOnException:N0} ms due to {userFacingErrorCode}.",
                                    "itgenhbr024",
                                    traceConnectionPartition: partitionCode,
                                    traceConnection:          fullTableNameForStatistics,
                                    traceConnectionAlias:     DataContainerAlias,
                                    traceSource:              Name,
                                    tryNumber: tries);

                                ThreadUtility.Sleep(owner, executionOptions, sqlExecutionStep, sleepMsOnException, "itgenhbr134", partitionCode);

                                sleepOnExceptionTotalMs += sleepMsOnException;

                                // The wait grows only after sleeping, so the next try waits
                                // longer. The result is truncated and capped at the maximum of the
                                // current kind. Example: a wait of 3,000 ms, multiplier 2 and
                                // maximum 5,000 ms give a next wait of 5,000 ms, and it stays
                                // there.
                                sleepOnException = (int) (sleepOnException.Value * sleepMult);

                                if (sleepOnException > sleepMaxMs)
                                {
                                    sleepOnException = sleepMaxMs;
                                }

                                // Re-authentication runs before every retry of a classified error.
                                // A failure there is logged and swallowed, so the next try still
                                // happens.
                                try
                                {
                                    Reauthenticate(owner, executionOptions, sqlExecutionStep);
                                }
                                catch (Exception exception)
                                {
                                    owner.WriteLine(
                                        executionOptions,
                                        $"Re-authentication during exception handling failed, ignore till next try: {exception}",
                                        "itgenhbr025",
                                        traceSource:              Name,
                                        traceConnectionPartition: partitionCode,
                                        traceConnection:          fullTableNameForStatistics);

                                    // Ignore, retry.
                                }
                            }
                            else
                            {
                                // With a limit of 1 the original exception is rethrown unwrapped,
                                // keeping its type and stack trace, with the context added above.
                                if (maximumTriesForExceptions == 1)
                                {
                                    throw;
                                }

                                // Mess with the exception to enhance the information for reporting.
                                double secondsForFirstTry  = (int) (DateTime.UtcNow - firstTryStarted).TotalSeconds;
                                
                                // A ValidationException keeps its own message code in the wrapper;
                                // any other exception gets itgenoda330. The original becomes the
                                // inner exception. The hint reports the tries and the whole
                                // seconds since the first try.
                                var messageCodeForWrap  =
                                    thisException is ValidationException validationException
                                        ? validationException.MessageCode
                                        : "itgenoda330";

                                var cancelException =
                                    new ValidationException(
                                        owner, executionOptions,
                                        messageCodeForWrap,
                                        StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_odata_crash_msg_par1"), DateTime.UtcNow),
                                        StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_odata_crash_hint_par3"), tries, secondsForFirstTry, CommercialName),
                                        null,
                                        url,
                                        thisException,
                                        false,
                                        null,
                                        null,
                                        null,
                                        null,
                                        null,
                                        partitionCode,
                                        fullTableNameForStatistics
                                    );

                                // The user-facing code of the error kind travels in Data under the
                                // key "xxx".
                                cancelException.Data.AddOrKeepUntyped(owner, executionOptions, "xxx", userFacingErrorCode);

                                throw cancelException;
                            }
                        }
                        else
                        {
                            // The URL is anonymized for the log, while the full exception text is
                            // included.
                            var message = 
                                $"Non-recoverable generic exception of type '{thisException.GetType().Name}' and message code '{thisException.GetMessageCode(owner, executionOptions, "itgenoda515")}' when retrieving text data of partition '{partitionCode}' after {(DateTime.UtcNow - firstTryStarted).TotalMilliseconds:N0} ms using '{HttpHelper.AnonymizeUrl(owner, executionOptions, url)}' of '{objectDefinition?.CallSafeName}'. {thisException}";
                            
                            owner.WriteLine(
                                executionOptions,
                                message,
                                "itgenhbr026",
                                traceSource:              Name,
                                traceConnectionPartition: partitionCode,
                                traceConnection:          fullTableNameForStatistics,
                                traceConnectionAlias:     DataContainerAlias,
                                tryNumber:                tries);

                            throw;
                        }
                    }
                }
            } while (keepTrying);

            // Reached only if the loop ends without a return or a throw. In the loop above,
            // keepTrying turns false only right before a rethrow.
            throw new DraritixSystemException(
                owner, executionOptions,
                "itgenoda023",
                "Internal error! Action did not succeed, but no error.");
        }
        catch (Exception thisException)
        {
            // This also covers failures before the loop, such as missing settings and the cache
            // lookups, and exceptions thrown from the inner catch.
            thisException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-relative-url"                     , relativeUrl);
            thisException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-mime-type"                       , mimeType);
            thisException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-partition-code"                  , partitionCode);
            thisException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-call-safe-name"                  , callSafeNameOverrule);
            thisException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-allow-retry-on-connection-loss"  , allowRetryOnConnectionLoss);
            thisException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-prevent-retry"                    , preventRetryOnAuthenticationFailure ? "Y" : "N");
            thisException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-data-container-id-overrule"       , dataContainerIdOverrule);
            thisException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-throw-non-success"               , throwExceptionOnNonSuccessfulStatusCode ? "Y" : "N");
            thisException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-full-table-name"                 , objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));
            thisException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-query-object"                    , queryObject?.ToString());
            thisException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-parameters"                      , parameters?.ToString());

            // A bare throw keeps the original stack trace.
            throw;
        }
    }
}
