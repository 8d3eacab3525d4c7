/*
 * Fetches text from a relative or absolute URL by HTTP GET and retries in a loop until one try
 * succeeds or an error is judged final. Each pass rebuilds and validates the absolute URL, builds
 * a request through HttpHelper, logs it, and passes it to another Get overload, which returns the
 * body along with the content type, status code and execution statistics. A non-blank body is
 * stored in the HTTP memory cache, the disk cache, or both, under a result cache ID fixed before
 * the loop. On failure, diagnostic data is attached to the exception first. OAuth errors trigger
 * reauthentication and a retry. Other errors are sorted by kind and HTTP status into a retry
 * budget with randomized, growing, capped sleeps, and errors that run out of tries or cannot be
 * recovered are rethrown or wrapped.
 */
using System;
using System.Net;

using Draritix.Basics;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.ExactOnline
{
    /// <summary>
    /// Provider for XML over HTTP.
    /// </summary>
    public partial class ExactOnlineXmlProvider : XmlProviderFromHttpBase
    {
        /// <summary>
        /// Gets text from the URL through a GET request.
        /// </summary>
        /// <param name="owner">Statement level properties and support.</param>
        /// <param name="executionOptions">More detailed options valid for the complete execution.</param>
        /// <param name="sqlExecutionStep">SQL statement execution control structure.</param>
        /// <param name="relativeUrl">Relative URL on the server.</param>
        /// <param name="objectDefinition"></param>
        /// <param name="parameters"></param>
        /// <param name="documentContentType">Content type of the document.</param>
        /// <param name="statusCode">Status code of the HTTP GET request.</param>
        /// <param name="contentType">Type of document.</param>
        /// <param name="userAgent">User agent.</param>
        /// <param name="timeoutMs">Optional timeout of communication in milliseconds.</param>
        /// <param name="preventRetry">Truisms that throw an exception immediately on an occurring communication problem. Default is false.</param>
        /// <param name="cookies">Collection of cookies to use in the communication. Default is null.</param>
        /// <param name="partitionCode">Optional partition</param>
        /// <returns>Text data.</returns>
        protected string Get(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            string relativeUrl,
            ObjectDefinition objectDefinition,
            ParameterList parameters,
            out string documentContentType,
            out HttpStatusCode? statusCode,
            string contentType = "application/json",
            string userAgent = null,
            int? timeoutMs = null,
            bool preventRetry = false,
            CookieContainer cookies = null,
            string partitionCode = null)
        {
            // Every request built in the loop is passed to LogHttpGetRequest while this stays
            // true.
            bool logHttpRequest = true;

            // In this method this flag is only written into the exception data. It does not
            // control whether a failure throws.
            bool throwExceptionNonSuccessful = true;

            // These locals keep their initial values through the loop and are passed to cache-ID
            // building, disk caching and exception data. queryObject and parameters also go to
            // AddPartitionPropertiesToException.
            QueryObject queryObject = null;
            string callSafeNameOverrule = null;
            bool allowRetryOnConnectionLoss = true;
            string dataContainerIdOverrule = null;

            // The cache settings come from the execution options and IsPublicDataSource. Their
            // StoreAnswerInHttpMemoryCache and StoreAnswerInDiskCache flags later decide where a
            // successful body is written, and the disk write also takes their encryption and
            // compression choices.
            CacheSettings cacheSettings = HttpWorkerConfig.GetCacheSettingsFromExecutionOptions(owner, executionOptions, IsPublicDataSource);

            // The requested content type, "application/json" by default, is used as the MIME type
            // of every request and is recorded in the exception data on failure.
            string mimeTypeOverrule = contentType;

            // This flag is passed to the request builder and also gates the OAuth retry branch;
            // the OAuth retry is taken only while it is false.
            var preventRetryOnAuthenticationFailure = false;

            // Holds the total milliseconds slept across both the OAuth path and the generic retry
            // path.
            long totalSleepTimeMs = 0L;

            string dataContainerIdFallback;

            // A non-empty overrule takes precedence. Otherwise the provider's own DataContainerId
            // becomes the container under which cache entries are stored.
            if (!String.IsNullOrEmpty(dataContainerIdOverrule))
            {
                dataContainerIdFallback = dataContainerIdOverrule;
            }
            else
            {
                dataContainerIdFallback = DataContainerId;
            }

            // Without a container ID, any request to store in or read from a disk or memory cache
            // fails before any network call. When executionOptions is null, each ?. comparison
            // yields null, which is not equal to true, so no exception is thrown.
            if (String.IsNullOrEmpty(dataContainerIdFallback) &&
                (executionOptions?.StoreInDiskCache == true ||
                 executionOptions?.StoreInHttpMemoryCache == true ||
                 executionOptions?.RetrieveFromDiskCache == true ||
                 executionOptions?.RetrieveFromHttpMemoryCache == true
                )
               )
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenodr029",
                    "Data container ID missing.");

            // If the relative URL is actually an absolute URL, the last line replaces the absolute URL and a relative URL is calculated.
            string absoluteUrl = GenericProvider.MakeUrlAbsolute(relativeUrl, GetApiBaseUrlTrimSlash(owner, executionOptions, objectDefinition));

            // The cache ID is computed once, from the URL as resolved before the loop. Cached
            // entries therefore keep the same key even if the base URL changes between tries.
            string resultCacheId = GetResultCacheId(owner, executionOptions, sqlExecutionStep, cacheSettings, absoluteUrl, objectDefinition, partitionCode, dataContainerIdFallback, null, null, callSafeNameOverrule, absoluteUrl, true);
            // This is null when no object definition is given. It labels every trace line and
            // cache object written below.
            string fullQualifiedObjectName = objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

            // Starts at zero and is incremented at the top of every pass, so the first request
            // runs as try 1. Every retry budget below is compared against this count.
            int downloadTry = 0;

            // Stays null until the first failure. From then on it carries the current back-off
            // across all later failures, whether they go through the OAuth path or the generic
            // path.
            long? sleepTimeExceptionMs = null;
            // The first-try time is used to report the total elapsed time in retry messages and in
            // the final exception. The latest-try time is used by the BadRequest case to measure
            // how long the failed try ran.
            DateTime timeStartFirstTry = DateTime.UtcNow;
            DateTime timeStartLatestTry = DateTime.UtcNow;

            // Only a failed reauthentication in the OAuth branch sets this to false. The check at
            // the top of the loop reads it.
            var success = true;

            // The configured timeouts are read once and passed unchanged to every request,
            // together with the current try number.
            var currentHttpGetTimeoutMs = HttpGetTimeoutMs;
            var currentHttpTimeoutMaxOnRetryMs = HttpGetTimeoutMaxOnRetryMs;

            // The loop ends only by returning a body or by throwing. Every catch path either
            // continues with a new try or throws.
            while (true)
            {
                // Cannot be part of the exception handling block; the `success` flag would become `true` again.
                if (!success)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenexl236", "Internal error! Action did not succeed, but no error.");
                }

                // Each pass records its own start time before the try counter goes up, so
                // BadRequest timing covers only this request.
                timeStartLatestTry = DateTime.UtcNow;
                downloadTry++;
                // This stays null if building the URL throws, so the exception data may then
                // record a null absolute URL.
                string absoluteUrlDuringTry = null;

                string returnValue;

                // Changing URL to absolute URL with every try; the variable `absoluteUrlDuringTry` will change due to a possible OAuth action.

                try
                {
                    // The URL is rebuilt on every pass because reauthentication between tries may
                    // change the API base URL. An absolute relativeUrl is used as it stands.
                    absoluteUrlDuringTry = GenericProvider.MakeUrlAbsolute(relativeUrl, GetApiBaseUrlTrimSlash(owner, executionOptions, objectDefinition));

                    // Validation runs inside the try block, so a rejected URL goes through the
                    // same classification and retry handling as a communication error.
                    ValidateUrl(owner, executionOptions, absoluteUrlDuringTry);

                    // The request carries the current try number and the current timeouts, and it
                    // is limited by MaximumUrlLength.
                    var request =
                        HttpHelper.GetHttpGetWebRequest(
                            owner,
                            executionOptions,
                            Manager,
                            absoluteUrlDuringTry,
                            mimeTypeOverrule,
                            null,
                            currentHttpGetTimeoutMs,
                            currentHttpTimeoutMaxOnRetryMs,
                            downloadTry,
                            preventRetryOnAuthenticationFailure,
                            null,
                            true,
                            false,
                            this.MaximumUrlLength
                        );

                    if (logHttpRequest)
                    {
                        LogHttpGetRequest(owner, executionOptions, sqlExecutionStep, request);
                    }

                    var timeStartQuery = DateTime.UtcNow;

                    // The overload that takes a built request does the actual exchange. It fills
                    // both out parameters, and its statistics supply the headers, return URL,
                    // content type and status code for the cache objects.
                    returnValue =
                        Get(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            request,
                            absoluteUrlDuringTry,
                            partitionCode,
                            objectDefinition,
                            null,
                            resultCacheId,
                            out documentContentType,
                            out statusCode,
                            out var httpExecutionStatistics
                        );

                    // A null, empty or whitespace body is still returned to the caller, but it is
                    // never cached.
                    if (!String.IsNullOrWhiteSpace(returnValue))
                    {
                        // The memory-cache entry stores the body with the response metadata. It
                        // prefers the URL returned by the server and falls back to the requested
                        // URL, and it is compressed at the memory-cache level.
                        if (cacheSettings.StoreAnswerInHttpMemoryCache)
                        {
                            var httpMemoryCacheObject =
                                new HttpResponseCacheObject(
                                    owner,
                                    executionOptions,
                                    returnValue,
                                    httpExecutionStatistics?.Headers,
                                    httpExecutionStatistics?.ReturnUrl ?? absoluteUrlDuringTry,
                                    "GET",
                                    null,
                                    HttpWorkerConfig.HttpMemoryCacheCompressionLevel,
                                    resultCacheId,
                                    dataContainerIdFallback,
                                    GetUserLogOnCode(owner, executionOptions),
                                    httpExecutionStatistics?.ResponseContentType,
                                    httpExecutionStatistics?.ResponseStatusCode,
                                    partitionCode,
                                    fullQualifiedObjectName,
                                    httpExecutionStatistics
                                );

                            // The entry is filed under the result cache ID and the container ID
                            // checked before the loop.
                            MemorizeInHttpMemoryCache(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                httpMemoryCacheObject,
                                dataContainerIdFallback);

                        } // of if (cacheSettings.StoreAnswerInMemoryCache)

                        // The disk entry is built separately because it uses the disk compression
                        // level. When both flags are set, the memory write and the disk write
                        // happen independently.
                        if (cacheSettings.StoreAnswerInDiskCache)
                        {
                            var diskCacheObject =
                                new HttpResponseCacheObject(
                                    owner,
                                    executionOptions,
                                    returnValue,
                                    httpExecutionStatistics?.Headers,
                                    httpExecutionStatistics?.ReturnUrl ?? absoluteUrlDuringTry,
                                    "GET",
                                    null,
                                    HttpWorkerConfig.HttpDiskCacheCompressionLevel,
                                    resultCacheId,
                                    dataContainerIdFallback,
                                    GetUserLogOnCode(owner, executionOptions),
                                    httpExecutionStatistics?.ResponseContentType,
                                    httpExecutionStatistics?.ResponseStatusCode,
                                    partitionCode,
                                    fullQualifiedObjectName,
                                    httpExecutionStatistics
                                );

                            // The write follows the cache settings' encryption and compression.
                            // HttpDiskCacheIgnoreWriteErrors decides whether a failed disk write
                            // should break an otherwise successful download.
                            MemorizeInHttpDiskCache(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                cacheSettings,
                                diskCacheObject,
                                dataContainerIdFallback,
                                cacheSettings.RequireEncryption,
                                HttpWorkerConfig.HttpDiskCacheIgnoreWriteErrors,
                                cacheSettings.Compression,
                                true,
                                partitionCode,
                                objectDefinition,
                                callSafeNameOverrule
                            );
                        } // of if ( cacheSettings.StoreAnswerInDiskCache)
                    } // of if ( !String.IsNullOrWhiteSpace(returnValue))
                }
                catch (Exception exception)
                {
                    #region Build exception data and log in diagnostics.

                    // The diagnostic data is attached before any recovery decision. Whether the
                    // exception is later rethrown or wrapped as an inner exception, it carries the
                    // URLs, try count, back-off and timing.
                    exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-relative-url", relativeUrl);
                    exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-absolute-url", absoluteUrlDuringTry);
                    exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-mime-type", mimeTypeOverrule);

                    exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-tries", downloadTry);
                    exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-data-container-id-overrule", dataContainerIdOverrule);
                    exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-tries", downloadTry);
                    exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-sleep-ms-exception", sleepTimeExceptionMs);
                    // Start times are written as compact UTC timestamps, for example
                    // 20240102030405678 for 03:04:05.678.
                    exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-start-first-try-utc", timeStartFirstTry.ToString("yyyyMMddHHmmssfff"));
                    exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-start-last-try-utc", timeStartLatestTry.ToString("yyyyMMddHHmmssfff"));

                    // Timeouts are recorded only when they differ from the defaults, which keeps
                    // the data short in the common case.
                    if (HttpGetTimeoutMs != DefaultHttpGetTimeoutMs)
                    {
                        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-timeout-ms", currentHttpGetTimeoutMs);
                    }

                    if (HttpGetTimeoutMaxOnRetryMs != HttpWorkerConfig.DefaultHttpGetTimeoutMaxOnRetryMs)
                    {
                        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-timeout-max-ms", currentHttpTimeoutMaxOnRetryMs);
                    }

                    exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-object-name", fullQualifiedObjectName);
                    exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-query-object", queryObject?.ToString());
                    exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-prevent-retry-on-authentication-failure", preventRetryOnAuthenticationFailure);
                    exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-partition-code", partitionCode);
                    exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-parameters", parameters?.ToString());

                    exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-allow-retry-on-connection-loss", allowRetryOnConnectionLoss);
                    exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-call-safe-name-overrule", callSafeNameOverrule);
                    exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-throw-exception-non-successful", throwExceptionNonSuccessful);

                    // Partition-specific properties are added through a separate helper that
                    // receives the partition code, object definition, query object and parameters.
                    AddPartitionPropertiesToException(owner, executionOptions, sqlExecutionStep, exception, partitionCode, objectDefinition, queryObject, parameters);

                    #endregion

                    #region Recover from known exceptions.

                    // OAuth failures get their own retry budget only while the try count is below
                    // HttpWorkerConfig.oauthExceptionMaxTries. An OAuthException past that limit falls through to
                    // the generic recovery classification below.
                    if (exception is OAuthException &&
                        downloadTry < HttpWorkerConfig.oauthExceptionMaxTries &&
                        !preventRetryOnAuthenticationFailure)
                    {
                        // The warning states the current try and the OAuth try limit, for example
                        // "try 2 out of 3".
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"OAuth Exception on GET; try to reauthenticate in try {downloadTry:N0} out of {HttpWorkerConfig.oauthExceptionMaxTries:N0}.",
                            "itgenexl324",
                            null,
                            null,
                            null,
                            downloadTry,
                            LoggingLevel.Warning,
                            null,
                            Name,
                            fullQualifiedObjectName,
                            partitionCode,
                            DataContainerAlias
                        );

                        // A false result from reauthentication ends the OAuth path. The rethrow
                        // below then sends the original OAuthException to the caller.
                        success = ReauthenticateDuringOperation(owner, executionOptions, sqlExecutionStep);

                        if (!success)
                        {
                            // A bare throw keeps the original stack trace.
                            throw;
                        }

                        // Reading the three settings into locals makes the initial value, the cap
                        // and the multiplier in this pass come from a single read.
                        long oauthExceptionSleepInitialMsLockalCopy = HttpWorkerConfig.oauthExceptionSleepInitialMs;
                        long oauthExceptionSleepMaxMsLockalCopy = HttpWorkerConfig.oauthExceptionSleepMaxMs;
                        double oauthExceptionSleepMultiplicatorLockalCopy = HttpWorkerConfig.oauthExceptionSleepMultiplicator;

                        if (sleepTimeExceptionMs == null)
                        {
                            // On the first failure the sleep is the initial value scaled by one
                            // plus rndTimeVariationsOnException.NextDouble(). For example, an
                            // initial 1,000 ms with a draw of 0.4 gives 1,400 ms.
                            sleepTimeExceptionMs = (long)(oauthExceptionSleepInitialMsLockalCopy * (1 + rndTimeVariationsOnException.NextDouble()));
                        }
                        else
                        {
                            // A back-off carried over from an earlier, shorter generic failure is
                            // raised to at least the OAuth initial value. No random share is added
                            // in that case.
                            if (sleepTimeExceptionMs < oauthExceptionSleepInitialMsLockalCopy)
                            {
                                sleepTimeExceptionMs = oauthExceptionSleepInitialMsLockalCopy;
                            }
                        }

                        long oauthSleepTimeMs = sleepTimeExceptionMs.Value;

                        DraritixTrace.WriteLine(owner, executionOptions, $"Sleep on OAuth unauthorized for {oauthSleepTimeMs:N0} ms.", "itgenhbr014", null, null, null, null, LoggingLevel.Debug, null, Name, fullQualifiedObjectName, partitionCode, DataContainerAlias);

                        // The sleep goes through ThreadUtility with the execution step and
                        // partition code, not a plain thread sleep.
                        ThreadUtility.Sleep(owner, executionOptions, sqlExecutionStep, oauthSleepTimeMs, "itgenhbr133", partitionCode);

                        totalSleepTimeMs += oauthSleepTimeMs;

                        // The back-off grows for the next OAuth failure and is capped. For
                        // example, 1,400 ms times 2 is 2,800 ms, and with a cap of 2,000 ms it
                        // becomes 2,000 ms.
                        sleepTimeExceptionMs = (long)(sleepTimeExceptionMs * oauthExceptionSleepMultiplicatorLockalCopy);

                        if (sleepTimeExceptionMs > oauthExceptionSleepMaxMsLockalCopy)
                        {
                            sleepTimeExceptionMs = oauthExceptionSleepMaxMsLockalCopy;
                        }

                        // Goes back to the top of the loop, which rebuilds the URL with the
                        // refreshed authentication and increments the try counter.
                        continue;
                    } // of if (exception is OAuthException && downloadTry < HttpWorkerConfig.oauthExceptionMaxTries && !preventRetryOnAuthenticationFailure)
                    else
                    {
                        // Every non-OAuth failure, and every OAuth failure past its limit, is
                        // classified here. The switch below matches on the returned exception
                        // rather than on the caught one.
                        var (recoverable, recoverableException) =
                            GetRecoveryInformationFromException(owner, executionOptions, exception, allowRetryOnConnectionLoss);

                        long sleepTimeFactorMs;
                        long sleepTimeFactorMaxMs;
                        double growthMultiplicatorFactor;
                        int triesMaximum;

                        // This stays true unless a case clears it. In the retry branch it decides
                        // whether the logged communication exception is a DraritixSystemException
                        // or a DraritixSqlException.
                        var rethrowAtMaximumTries = true;

                        if (recoverable)
                        {
                            switch (recoverableException)
                            {
                                // A socket error is retried under its own socket budget, and its
                                // error code is traced.
                                case System.Net.Sockets.SocketException se:

                                    DraritixTrace.WriteLine(owner, executionOptions, $"A socket exception occurred: {se.SocketErrorCode}.", "itgenexl325", null, null, null, null, LoggingLevel.Warning, null, Name, fullQualifiedObjectName, partitionCode, DataContainerAlias);

                                    rethrowAtMaximumTries = false;
                                    triesMaximum = HttpWorkerConfig.downloadErrorSocketExceptionMaxTries;
                                    sleepTimeFactorMs = HttpWorkerConfig.downloadErrorSocketExceptionSleepInitialMs;
                                    sleepTimeFactorMaxMs = HttpWorkerConfig.downloadErrorSocketExceptionSleepMaxMs;
                                    growthMultiplicatorFactor = HttpWorkerConfig.downloadErrorSocketExceptionSleepMultiplicator;
                                    break;

                                case System.IO.IOException _:

                                    DraritixTrace.WriteLine(owner, executionOptions, $"An I/O exception occurred: {exception.Message}.", "itgenexl326", null, null, null, null, LoggingLevel.Warning, null, Name, fullQualifiedObjectName, partitionCode, DataContainerAlias);

                                    rethrowAtMaximumTries = false;
                                    triesMaximum = HttpWorkerConfig.downloadErrorIoExceptionMaxTries;
                                    sleepTimeFactorMs = HttpWorkerConfig.downloadErrorIoExceptionSleepInitialMs;
                                    sleepTimeFactorMaxMs = HttpWorkerConfig.downloadErrorIoExceptionSleepMaxMs;
                                    growthMultiplicatorFactor = HttpWorkerConfig.downloadErrorIoExceptionSleepMultiplicator;
                                    break;

                                // For API overload, the initial back-off and the cap are each the
                                // larger of the configured value and the bounds carried by the
                                // exception. For example, a configured initial of 2,000 ms and an
                                // exception minimum of 5,000 ms give 5,000 ms.
                                case ApiOverloadException aoe:

                                    DraritixTrace.WriteLine(owner, executionOptions, $"An API overload exception occurred: {exception.Message}.", "itgenhbr015", null, null, null, null, LoggingLevel.Warning, null, Name, fullQualifiedObjectName, partitionCode, DataContainerAlias);

                                    rethrowAtMaximumTries = false;
                                    triesMaximum = HttpWorkerConfig.downloadErrorTooManyRequestsMaxTries;
                                    sleepTimeFactorMs = Math.Max(HttpWorkerConfig.downloadErrorTooManyRequestsSleepInitialMs, aoe.MinimumBackoffTimeMs);
                                    sleepTimeFactorMaxMs = Math.Max(HttpWorkerConfig.downloadErrorTooManyRequestsSleepMaxMs, aoe.MaximumBackoffTimeMs);
                                    growthMultiplicatorFactor = HttpWorkerConfig.downloadErrorTooManyRequestsSleepMultiplicator;
                                    break;

                                // This case matches a WebException, or a ValidationException that
                                // wraps one. The next line takes the WebException from whichever
                                // form arrived.
                                case System.Net.WebException _ or Draritix.Basics.ValidationException {InnerException: System.Net.WebException }:

                                    // For 5xx errors:
                                    // https://docs.microsoft.com/en-us/previous-versions/msp-n-p/bb225730(v=msdn.10)
                                    //
                                    // Also register the status code in the exception data to be visible in the message.
                                    var we = recoverableException as System.Net.WebException ?? (recoverableException as Draritix.Basics.ValidationException)?.InnerException as System.Net.WebException;
                                    // The response is null when no HTTP answer came back, for
                                    // example on a connect failure. The status lookup below then
                                    // has no response to read.
                                    var httpWebResponse = we?.Response as System.Net.HttpWebResponse;

                                    // The status code chosen here selects the retry budget in the
                                    // inner switch.
                                    var httpStatusCode = HttpHelper.GetHttpGetWebResponseStatusCode(owner, executionOptions, httpWebResponse, true);

                                    // The status code is logged and added to the exception data
                                    // only when a response exists.
                                    if (httpWebResponse != null)
                                    {
                                        DraritixTrace.WriteLine(owner, executionOptions, $"A {DisplayName} web server exception occurred with status code '{httpStatusCode}': {recoverableException.Message}.", "itgenhbr001", null, null, null, null, LoggingLevel.Warning, null, Name, fullQualifiedObjectName, partitionCode, DataContainerAlias);

                                        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-status-code", httpStatusCode);
                                    } // of if ( httpWebResponse != null)

                                    // Each status code maps to its own group of config values: the
                                    // maximum tries, the initial sleep, the sleep cap and the
                                    // growth multiplier.
                                    switch (httpStatusCode)
                                    {
                                        case HttpStatusCode.InternalServerError:

                                            rethrowAtMaximumTries = false;
                                            triesMaximum = HttpWorkerConfig.downloadErrorInternalServerErrorMaxTries;
                                            sleepTimeFactorMs = HttpWorkerConfig.downloadErrorInternalServerErrorSleepInitialMs;
                                            sleepTimeFactorMaxMs = HttpWorkerConfig.downloadErrorInternalServerErrorSleepMaxMs;
                                            growthMultiplicatorFactor = HttpWorkerConfig.downloadErrorInternalServerErrorSleepMultiplicator;

                                            break;
                                        case HttpStatusCode.ServiceUnavailable:

                                            rethrowAtMaximumTries = false;
                                            triesMaximum = HttpWorkerConfig.downloadErrorServerUnavailableMaxTries;
                                            sleepTimeFactorMs = HttpWorkerConfig.downloadErrorServerUnavailableSleepInitialMs;
                                            sleepTimeFactorMaxMs = HttpWorkerConfig.downloadErrorServerUnavailableSleepMaxMs;
                                            growthMultiplicatorFactor = HttpWorkerConfig.downloadErrorServerUnavailableSleepMultiplicator;

                                            break;
                                        case HttpStatusCode.TooManyRequests:

                                            rethrowAtMaximumTries = false;
                                            triesMaximum = HttpWorkerConfig.downloadErrorTooManyRequestsMaxTries;
                                            sleepTimeFactorMs = HttpWorkerConfig.downloadErrorTooManyRequestsSleepInitialMs;
                                            sleepTimeFactorMaxMs = HttpWorkerConfig.downloadErrorTooManyRequestsSleepMaxMs;
                                            growthMultiplicatorFactor = HttpWorkerConfig.downloadErrorTooManyRequestsSleepMultiplicator;

                                            break;
                                        case HttpStatusCode.BadGateway:

                                            rethrowAtMaximumTries = false;
                                            triesMaximum = HttpWorkerConfig.downloadErrorBadGatewayMaxTries;
                                            sleepTimeFactorMs = HttpWorkerConfig.downloadErrorBadGatewaySleepInitialMs;
                                            sleepTimeFactorMaxMs = HttpWorkerConfig.downloadErrorBadGatewaySleepMaxMs;
                                            growthMultiplicatorFactor = HttpWorkerConfig.downloadErrorBadGatewaySleepMultiplicator;

                                            break;

                                        // These three timeout statuses share the gateway-timeout
                                        // budget.
                                        case HttpStatusCode.GatewayTimeout:
                                        case (HttpStatusCode)524: // Timeout occurred (Cloudflare)
                                        case (HttpStatusCode)522: // Connection timed out (Cloudflare)

                                            rethrowAtMaximumTries = false;
                                            triesMaximum = HttpWorkerConfig.downloadErrorGatewayTimeoutMaxTries;
                                            sleepTimeFactorMs = HttpWorkerConfig.downloadErrorGatewayTimeoutSleepInitialMs;
                                            sleepTimeFactorMaxMs = HttpWorkerConfig.downloadErrorGatewayTimeoutSleepMaxMs;
                                            growthMultiplicatorFactor = HttpWorkerConfig.downloadErrorGatewayTimeoutSleepMultiplicator;

                                            break;

                                        case (HttpStatusCode)599: // Network connect timeout error

                                            rethrowAtMaximumTries = false;
                                            triesMaximum = HttpWorkerConfig.downloadErrorNetworkConnectTimeoutMaxTries;
                                            sleepTimeFactorMs = HttpWorkerConfig.downloadErrorNetworkConnectTimeoutSleepInitialMs;
                                            sleepTimeFactorMaxMs = HttpWorkerConfig.downloadErrorNetworkConnectTimeoutSleepMaxMs;
                                            growthMultiplicatorFactor = HttpWorkerConfig.downloadErrorNetworkConnectTimeoutSleepMultiplicator;

                                            break;

                                        case (HttpStatusCode)590: // Network read timeout error

                                            rethrowAtMaximumTries = false;
                                            triesMaximum = HttpWorkerConfig.downloadError590MaxTries;
                                            sleepTimeFactorMs = HttpWorkerConfig.downloadError590SleepInitialMs;
                                            sleepTimeFactorMaxMs = HttpWorkerConfig.downloadError590SleepMaxMs;
                                            growthMultiplicatorFactor = HttpWorkerConfig.downloadError590SleepMultiplicator;

                                            break;

                                        case HttpStatusCode.RequestTimeout:

                                            rethrowAtMaximumTries = false;
                                            triesMaximum = HttpWorkerConfig.downloadErrorRequestTimeoutMaxTries;
                                            sleepTimeFactorMs = HttpWorkerConfig.downloadErrorRequestTimeoutSleepInitialMs;
                                            sleepTimeFactorMaxMs = HttpWorkerConfig.downloadErrorRequestTimeoutSleepMaxMs;
                                            growthMultiplicatorFactor = HttpWorkerConfig.downloadErrorRequestTimeoutSleepMultiplicator;

                                            break;

                                        // Forbidden is retried under its own budget rather than
                                        // failing at once.
                                        case HttpStatusCode.Forbidden:

                                            rethrowAtMaximumTries = false;
                                            triesMaximum = HttpWorkerConfig.downloadErrorForbiddenMaxTries;
                                            sleepTimeFactorMs = HttpWorkerConfig.downloadErrorForbiddenSleepInitialMs;
                                            sleepTimeFactorMaxMs = HttpWorkerConfig.downloadErrorForbiddenSleepMaxMs;
                                            growthMultiplicatorFactor = HttpWorkerConfig.downloadErrorForbiddenSleepMultiplicator;

                                            break;

                                        // Unauthorized is retried under its own budget. The
                                        // reauthentication attempt after each retry sleep gives
                                        // the next try fresh credentials.
                                        case HttpStatusCode.Unauthorized:

                                            DraritixTrace.WriteLine(owner, executionOptions, $"A web exception occurred: {exception.Message}.", "itgenhbr016", null, null, null, null, LoggingLevel.Warning, null, Name, fullQualifiedObjectName, partitionCode, DataContainerAlias);

                                            rethrowAtMaximumTries = false;
                                            triesMaximum = HttpWorkerConfig.downloadErrorUnauthorizedMaxTries;
                                            sleepTimeFactorMs = HttpWorkerConfig.downloadErrorUnauthorizedSleepInitialMs;
                                            sleepTimeFactorMaxMs = HttpWorkerConfig.downloadErrorUnauthorizedSleepMaxMs;
                                            growthMultiplicatorFactor = HttpWorkerConfig.downloadErrorUnauthorizedSleepMultiplicator;

                                            break;

                                        // NotImplemented gets a budget but keeps
                                        // rethrowAtMaximumTries true, so its retries are logged as
                                        // system exceptions.
                                        case HttpStatusCode.NotImplemented:

                                            DraritixTrace.WriteLine(owner, executionOptions, $"A web exception occurred: {exception.Message}.", "itgenhbr017", null, null, null, null, LoggingLevel.Warning, null, Name, fullQualifiedObjectName, partitionCode, DataContainerAlias);

                                            rethrowAtMaximumTries = true;
                                            triesMaximum = HttpWorkerConfig.downloadErrorNotImplementedMaxTries;
                                            sleepTimeFactorMs = HttpWorkerConfig.downloadErrorNotImplementedSleepInitialMs;
                                            sleepTimeFactorMaxMs = HttpWorkerConfig.downloadErrorNotImplementedSleepMaxMs;
                                            growthMultiplicatorFactor = HttpWorkerConfig.downloadErrorNotImplementedSleepMultiplicator;

                                            break;

                                        // UnprocessableEntity follows the same pattern: it has a
                                        // budget, and its retries are logged as system exceptions.
                                        case HttpStatusCode.UnprocessableEntity:

                                            rethrowAtMaximumTries = true;

                                            DraritixTrace.WriteLine(owner, executionOptions, $"A web exception occurred: {exception.Message}.", "itgenhbr018", null, null, null, null, LoggingLevel.Warning, null, Name, fullQualifiedObjectName, partitionCode, DataContainerAlias);

                                            triesMaximum = HttpWorkerConfig.downloadErrorUnprocessableEntityMaxTries;
                                            sleepTimeFactorMs = HttpWorkerConfig.downloadErrorUnprocessableEntitySleepInitialMs;
                                            sleepTimeFactorMaxMs = HttpWorkerConfig.downloadErrorUnprocessableEntitySleepMaxMs;
                                            growthMultiplicatorFactor = HttpWorkerConfig.downloadErrorUnprocessableEntitySleepMultiplicator;

                                            break;

                                        case HttpStatusCode.BadRequest:

                                            // The time is measured from the start of this try, not
                                            // from the first try.
                                            var diffSeconds = DateTime.UtcNow - timeStartLatestTry;

                                            // A 400 that took more than 15 seconds is treated as
                                            // retryable. A quick 400 gets triesMaximum 1, so try 1
                                            // is not below 1 and the original exception is
                                            // rethrown unchanged further down.
                                            if (diffSeconds.TotalSeconds > 15) // Slow systems provide time-out behavior.
                                            {
                                                rethrowAtMaximumTries = false;
                                                triesMaximum = HttpWorkerConfig.downloadErrorBadRequestMaxTries;

                                                sleepTimeFactorMs = HttpWorkerConfig.downloadErrorBadRequestSleepInitialMs;
                                                sleepTimeFactorMaxMs = HttpWorkerConfig.downloadErrorBadRequestSleepMaxMs;
                                                growthMultiplicatorFactor = HttpWorkerConfig.downloadErrorBadRequestSleepMultiplicator;
                                            }
                                            else
                                            {
                                                rethrowAtMaximumTries = true;
                                                triesMaximum = 1;

                                                sleepTimeFactorMs = 0;
                                                sleepTimeFactorMaxMs = 0;
                                                growthMultiplicatorFactor = 1;
                                            }

                                            break;

                                        default:
                                            {
                                                // A web error with an unmatched status but a Timeout
                                                // status code uses the timeout budget. The break
                                                // leaves the switch from inside the if block.
                                                if (we?.Status == WebExceptionStatus.Timeout)
                                                {
                                                    rethrowAtMaximumTries = false;

                                                    DraritixTrace.WriteLine(owner, executionOptions, $"A web timeout exception occurred (timeout {currentHttpGetTimeoutMs:N0} ms): {we?.Message}.", "itgenhbr019", null, null, null, currentHttpGetTimeoutMs, LoggingLevel.Warning, null, Name, fullQualifiedObjectName, partitionCode, DataContainerAlias);

                                                    triesMaximum = HttpWorkerConfig.downloadErrorTimeoutMaxTries;
                                                    sleepTimeFactorMs = HttpWorkerConfig.downloadErrorTimeoutSleepInitialMs;
                                                    sleepTimeFactorMaxMs = HttpWorkerConfig.downloadErrorTimeoutSleepMaxMs;
                                                    growthMultiplicatorFactor = HttpWorkerConfig.downloadErrorTimeoutSleepMultiplicator;

                                                    break;
                                                }

                                                // Any other web error uses the generic web-exception
                                                // budget.
                                                rethrowAtMaximumTries = true;

                                                DraritixTrace.WriteLine(owner, executionOptions, $"A web exception occurred: {exception.Message}.", "itgenhbr020", null, null, null, null, LoggingLevel.Warning, null, Name, fullQualifiedObjectName, partitionCode, DataContainerAlias);

                                                triesMaximum = HttpWorkerConfig.downloadErrorWebExceptionMaxTries;
                                                sleepTimeFactorMs = HttpWorkerConfig.downloadErrorWebExceptionSleepInitialMs;
                                                sleepTimeFactorMaxMs = HttpWorkerConfig.downloadErrorWebExceptionSleepMaxMs;
                                                growthMultiplicatorFactor = HttpWorkerConfig.downloadErrorWebExceptionSleepMultiplicator;
                                                break;
                                            }
                                    } // of inner switch ( httpWebResponse?... )

                                    break;

                                default:

                                    // JSON parse errors on the body get their own budget.
                                    if (recoverableException is Newtonsoft.Json.JsonException)
                                    {
                                        DraritixTrace.WriteLine(owner, executionOptions, $"A JSON exception occurred: {exception.Message}.", "itgenhbr021", null, null, null, null, LoggingLevel.Warning, null, Name, fullQualifiedObjectName, partitionCode, DataContainerAlias);

                                        rethrowAtMaximumTries = false;
                                        triesMaximum = HttpWorkerConfig.downloadErrorJsonExceptionMaxTries;
                                        sleepTimeFactorMs = HttpWorkerConfig.downloadErrorJsonExceptionSleepInitialMs;
                                        sleepTimeFactorMaxMs = HttpWorkerConfig.downloadErrorJsonExceptionSleepMaxMs;
                                        growthMultiplicatorFactor = HttpWorkerConfig.downloadErrorJsonExceptionSleepMultiplicator;
                                        break;
                                    }

                                    // Any other recoverable exception is logged with its
                                    // simplified type name and uses the "other exception" budget.
                                    var realTypeName = DataBasicUtility.GetSimplifiedTypeName(owner, executionOptions, exception.GetType());

                                    DraritixTrace.WriteLine(owner, executionOptions, $"An other exception occurred of type '{realTypeName}': {exception.Message}.", "itgenhbr022", null, null, null, null, LoggingLevel.Warning, null, Name, fullQualifiedObjectName, partitionCode, DataContainerAlias);

                                    rethrowAtMaximumTries = true;
                                    triesMaximum = HttpWorkerConfig.downloadErrorOtherExceptionMaxTries;
                                    sleepTimeFactorMs = HttpWorkerConfig.downloadErrorOtherExceptionSleepInitialMs;
                                    sleepTimeFactorMaxMs = HttpWorkerConfig.downloadErrorOtherExceptionSleepMaxMs;
                                    growthMultiplicatorFactor = HttpWorkerConfig.downloadErrorOtherExceptionSleepMultiplicator;
                                    break;
                            } // of switch ( recoverableException )

                            // The first failure seeds the back-off from this category's initial
                            // value plus a random share. For example, 500 ms with a draw of 0.2
                            // gives 600 ms.
                            if (!sleepTimeExceptionMs.HasValue)
                            {
                                sleepTimeExceptionMs = (long)(sleepTimeFactorMs * (1 + rndTimeVariationsOnException.NextDouble()));
                            }
                            else
                            {
                                // A carried-over back-off below this category's initial value is
                                // raised to that value. A larger carried-over value is kept as it
                                // is.
                                if (sleepTimeExceptionMs < sleepTimeFactorMs)
                                {
                                    sleepTimeExceptionMs = sleepTimeFactorMs;
                                }
                            }

                            // Retries happen while the try count is below the budget. With a
                            // budget of 3, tries 1 and 2 sleep and retry, and a failure on try 3
                            // goes on to the final throw.
                            if (downloadTry < triesMaximum)
                            {
                                string messageKey;

                                // Tries 1 to 5 each get their own message key, and every later try
                                // shares one key.
                                switch (downloadTry)
                                {
                                    case 1:
                                        messageKey = "itgenexl326";
                                        break;
                                    case 2:
                                        messageKey = "itgenexl327";
                                        break;
                                    case 3:
                                        messageKey = "itgenexl328";
                                        break;
                                    case 4:
                                        messageKey = "itgenexl329";
                                        break;
                                    case 5:
                                        messageKey = "itgenexl330";
                                        break;
                                    default:
                                        messageKey = "itgenexl331";
                                        break;
                                }

                                // A fresh error ID links the logged message to the communication
                                // exception built from it.
                                var errorId = Guid.NewGuid();

                                // The translated message is filled with the partition, elapsed
                                // milliseconds, anonymized URL, call-safe name, next sleep, try
                                // number, budget, error ID and the original exception.
                                var message =
                                    StringifyFormat.FormatSafe(
                                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_try_again_on_failing_par9"),
                                        partitionCode,
                                        (DateTime.UtcNow - timeStartFirstTry).TotalMilliseconds,
                                        HttpHelper.AnonymizeUrl(owner, executionOptions, absoluteUrlDuringTry, false),
                                        objectDefinition?.CallSafeName,
                                        sleepTimeExceptionMs,
                                        downloadTry,
                                        triesMaximum,
                                        errorId,
                                        exception
                                    );

                                Exception communicationException;

                                // The exception built here is not thrown. It is handed to the
                                // manager for logging, with the original exception as its inner
                                // exception.
                                if (rethrowAtMaximumTries)
                                {
                                    communicationException =
                                        new DraritixSystemException(
                                            owner,
                                            executionOptions,
                                            messageKey,
                                            message,
                                            null,
                                            null,
                                            downloadTry.ToString(),
                                            exception,
                                            false,
                                            errorId
                                        );
                                }
                                else
                                {
                                    communicationException =
                                        new DraritixSqlException(
                                            owner,
                                            executionOptions,
                                            messageKey,
                                            message,
                                            null,
                                            null,
                                            downloadTry.ToString(),
                                            exception,
                                            false,
                                            errorId
                                        );
                                }

                                DraritixTrace.WriteLine(owner, executionOptions, message, "itgenhbr023", null, null, null, null, LoggingLevel.Warning, null, Name, fullQualifiedObjectName, partitionCode, DataContainerAlias);

                                // The manager logs the exception at Warning level and the loop
                                // then continues, so this call does not end the retry.
                                Manager.HandleUnexpectedException(owner, executionOptions, null, communicationException, false, null, false, null, LoggingLevel.Warning, null, null, null, this);

                                // sleepTimeExceptionMs always has a value at this point, so the
                                // fallback to zero only satisfies the nullable type.
                                var sleepTimeMsOnException = sleepTimeExceptionMs ?? 0;

                                DraritixTrace.WriteLine(owner, executionOptions, $"Sleep on OData get for {sleepTimeMsOnException:N0} ms.", "itgenhbr024", null, null, null, null, LoggingLevel.Debug, null, Name, fullQualifiedObjectName, partitionCode, DataContainerAlias);

                                ThreadUtility.Sleep(owner, executionOptions, sqlExecutionStep, sleepTimeMsOnException, "itgenhbr134", partitionCode);

                                totalSleepTimeMs += sleepTimeMsOnException;

                                // The back-off grows and is capped. For example, 600 ms times 2 is
                                // 1,200 ms, and with a cap of 1,000 ms it becomes 1,000 ms.
                                sleepTimeExceptionMs = (long)(sleepTimeExceptionMs * growthMultiplicatorFactor);

                                if (sleepTimeExceptionMs > sleepTimeFactorMaxMs)
                                {
                                    sleepTimeExceptionMs = sleepTimeFactorMaxMs;
                                }

                                // The code attempts reauthentication after every generic retry
                                // sleep. A failure here is only traced, so the next try still
                                // runs.
                                try
                                {
                                    ReauthenticateDuringOperation(owner, executionOptions, sqlExecutionStep);
                                }
                                catch (Exception okex)
                                {
                                    DraritixTrace.WriteLine(owner, executionOptions, $"Re-authentication during exception handling failed, ignore till next try: {okex}", "itgenhbr025", null, null, null, null, LoggingLevel.Warning, null, Name, fullQualifiedObjectName, partitionCode, DataContainerAlias);
                                }

                                // Starts the next try, which rebuilds the URL and increments the
                                // try counter.
                                continue;
                            } // of if ( downloadTry < triesMaximum)

                            // If nothing has been recovered from above, rethrow (= unrecoverable).
                            //
                            if (triesMaximum == 1)
                            {
                                // With a budget of one try, the original exception is rethrown
                                // unchanged and its stack trace is kept.
                                throw;
                            }

                            var duration = DateTime.UtcNow - timeStartFirstTry;

                            // The message code of a ValidationException is kept. Any other
                            // exception type gets the fallback code.
                            string messageCode = (exception as Draritix.Basics.ValidationException)?.MessageCode ?? "itgenexl332";

                            // When retries run out, the failure is wrapped in a
                            // ValidationException. It carries the crash time, the try count, the
                            // whole seconds since the first try, the last URL, and the original
                            // exception as its inner exception.
                            throw new Draritix.Basics.ValidationException(
                                owner,
                                executionOptions,
                                messageCode,
                                StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_odata_crash_msg_par1"), DateTime.UtcNow),
                                StringifyFormat.FormatSafe
                                (
                                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_odata_crash_hint_par3"),
                                    downloadTry,
                                    (int)duration.TotalSeconds,
                                    CommercialName
                                ),

                                null,

                                absoluteUrlDuringTry,

                                exception
                            );
                        }

                        // A non-recoverable failure is only logged at Debug level with the
                        // exception type, message code, partition, elapsed time and anonymized
                        // URL, and it is then rethrown as it is.
                        var nonRecoverableMessage = $"Non-recoverable generic exception of type '{exception.GetType().Name}' and message code '{exception.GetMessageCode(owner, executionOptions, "itgenexl333")}' when retrieving text data of partition '{partitionCode}' after {(DateTime.UtcNow - timeStartFirstTry).TotalMilliseconds:N0} ms using '{HttpHelper.AnonymizeUrl(owner, executionOptions, absoluteUrlDuringTry, false)}' of '{objectDefinition?.CallSafeName}'. {exception}";

                        DraritixTrace.WriteLine(owner, executionOptions, nonRecoverableMessage, "itgenhbr026", null, null, null, null, LoggingLevel.Debug, null, Name, fullQualifiedObjectName, partitionCode, DataContainerAlias);

                        throw;
                    }

                    #endregion
                } // of catch

                // This is reached only when the try block completed, so returnValue and both out
                // parameters have been set by the inner Get call.
                return returnValue;
            }
        }
    }
}
