/*
 * Fetches a binary HTTP answer for a provider by trying the in-memory HTTP cache first, then the
 * disk cache, and otherwise sending a GET inside a retry loop. Both caches use one cache id built
 * from the absolute URL. A fresh answer is stored back into each cache that the settings and the
 * provider allow. Each try builds the request, adds authentication when asked and passes it to
 * ExecuteRequestBytesAsync; every failure inside the try, including those thrown by the checks
 * after the response, reaches one catch. That catch either reauthenticates and sleeps after OAuth
 * failures, or turns the failure into retry settings and sleeps with growing backoff, with one
 * sleep value shared by both paths, until the tries run out and it throws.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Draritix.Basics;

namespace Draritix.Data.Providers.Http;

/// <summary>
/// Easy programming interface to retrieve information through HTTP.
/// </summary>
public static partial class HttpWorker
{
    /// <summary>
    /// Retrieve HTTP byte page answer.
    /// </summary>
    /// <param name="owner">Standard owner for system resources.</param>
    /// <param name="executionOptions">Execution context with options and output writer.</param>
    /// <param name="sqlExecutionStep">The SQL execution step; when null, no SQL statement is known.</param>
    /// <param name="self">The provider in which to make the request.</param>
    /// <param name="relativeUrl">URL to call, relative to the API base URL.</param>
    /// <param name="mimeType">MIME-type used in the Accept header.</param>
    /// <param name="objectDefinition">Data provider object identifier/name.</param>
    /// <param name="queryObject">SQL query object.</param>
    /// <param name="partitionCode">SQL object partition.</param>
    /// <param name="cacheSettings">Caching settings to use.</param>
    /// <param name="callSafeNameOverrule">Safe name to use in trace; overrules other values.</param>
    /// <param name="authenticate">Whether to add authentication to the request.</param>
    /// <param name="allowRetryOnConnectionLoss">Whether to allow retry on connection loss.</param>
    /// <param name="throwExceptionOnNonSuccessfulStatusCode">Whether to fail on a non-successful status code.</param>
    /// <param name="parameters">Provider-dependent list of parameters.</param>
    /// <param name="preventRetryOnAuthenticationFailure">Whether to skip re-authentication and retry on an OAuth failure.</param>
    /// <param name="timeoutInitialMs">Initial web server request timeout in milliseconds.</param>
    /// <param name="publicQueryParameters">Textual explanation of query performed; optional.</param>
    /// <returns>Array of response binary body.</returns>
    private static async Task<HttpWorkerResult<byte[]>> GetBytesInternalAsync(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        IHttpBasedProvider self,
        string relativeUrl,
        string? mimeType,
        ObjectDefinition? objectDefinition,
        QueryObject? queryObject,
        string? partitionCode,
        CacheSettings? cacheSettings,
        string? callSafeNameOverrule,
        bool authenticate,
        bool allowRetryOnConnectionLoss,
        bool throwExceptionOnNonSuccessfulStatusCode,
        ParameterList? parameters,
        bool preventRetryOnAuthenticationFailure,
        long? timeoutInitialMs,
        string? publicQueryParameters)
    {
        // Configuration is read once from the provider and supplies the timeouts, retry limits,
        // OAuth sleep bounds, URL limits and cache compression level used below.
        var workerConfig = self.HttpWorkerConfig;
        // Stays null until a cache lookup or a request fills it. Trace lambdas in the catch read
        // it with null-propagation, so a first-try failure logs no backend correlation id.
        ExecutionStatistics? executionStatistics = null;

        // Cache settings are required even when no cache is used, because the retrieve and store
        // flags below are read from them without further null checks.
        if (cacheSettings == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenoda144",
                "Cache settings missing.");
        }

        // The relative URL is joined to the provider's base URL, which may depend on the object
        // definition. This absolute form feeds the cache id and the memory and disk lookups.
        string normalizedUrl =
            MakeUrlAbsolute(
                relativeUrl,
                self.GetApiBaseUrlTrimSlash(owner, executionOptions, objectDefinition));

        // One cache id serves the memory lookup, the disk lookup, both stores and the request
        // itself. The normalized URL is passed in two argument positions, and the call passes two
        // nulls and a true flag.
        var cacheId =
            self.GetResultCacheId(
                owner,
                executionOptions,
                sqlExecutionStep,
                cacheSettings,
                normalizedUrl,
                objectDefinition,
                partitionCode,
                self.DataContainerId,
                null,
                null, 
                callSafeNameOverrule,
                normalizedUrl,
                true);
            
        // A non-empty overrule name wins. Otherwise the object's fully qualified name is used, or
        // null when there is no object definition. This value labels cache entries written below.
        string? effectiveObjectName = !string.IsNullOrEmpty(callSafeNameOverrule) ? callSafeNameOverrule : objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);
        // The retrieve flags only control lookups. Storing is controlled separately by
        // StoreAnswerInHttpMemoryCache and StoreAnswerInDiskCache, so an answer can be written to
        // a cache it was not read from.
        bool allowMemoryCacheRetrieve = cacheSettings.AllowRetrieveFromHttpMemoryCache;
        bool allowDiskCacheRetrieve = cacheSettings.AllowRetrieveFromDiskCache;
        // These two flags are only read by the trace in each try. A hit returns at once, so when
        // the loop runs both are always false.
        bool retrievedFromMemoryCache;
        bool retrievedFromDiskCache;
        // The memory cache is checked before the disk cache. A hit also returns its statistics,
        // and the max-age setting in seconds bounds how old an accepted entry may be.
        if (allowMemoryCacheRetrieve)
        {
            if (HttpWorker.TryGetHttpFromMemoryCache(owner, executionOptions, sqlExecutionStep, self, objectDefinition, parameters, callSafeNameOverrule, publicQueryParameters, cacheId, cacheSettings.RetrieveFromHttpMemoryCacheMaxAgeSec, normalizedUrl, self.DataContainerId, out var cachedAnswer, out executionStatistics))
            {
                retrievedFromMemoryCache = true;
                _ = cachedAnswer.ResponseBinaryBodyCompressedLength;
                // A memory hit skips the network and the disk cache. The body comes from the cache
                // object, and the third result value is null as on every success path.
                return new(
                    cachedAnswer.GetResponseBinaryBody(owner, executionOptions),
                    executionStatistics,
                    null);
            }

            retrievedFromMemoryCache = false;
        }
        else
        {
            retrievedFromMemoryCache = false;
        }

        // The disk cache is only consulted after a memory miss or when memory retrieval is off. A
        // disk hit is returned without being copied into the memory cache here.
        if (allowDiskCacheRetrieve)
        {
            if (HttpWorker.TryGetHttpFromDiskCache(owner, executionOptions, sqlExecutionStep, self, objectDefinition, parameters, callSafeNameOverrule, publicQueryParameters, cacheSettings, cacheId, normalizedUrl, self.DataContainerId, self.DataContainerAlias, true, partitionCode, effectiveObjectName, out var cachedAnswer, out executionStatistics))
            {
                retrievedFromDiskCache = true;

                // A disk hit returns the same result shape as a memory hit.
                return new(
                    cachedAnswer.GetResponseBinaryBody(owner, executionOptions),
                    executionStatistics,
                    null);
            }

            retrievedFromDiskCache = false;
        }
        else
        {
            retrievedFromDiskCache = false;
        }

        // requestLabel is passed to every request and is never assigned in this method, so it
        // stays null.
        string? requestLabel = null;
        int tryCount = 0;
        // The sleep before the next retry. It is null until the first failure and is shared by the
        // OAuth branch and the generic retry branch, so backoff built up in one carries over into
        // the other.
        double? currentSleepMs = null;
        // startedUtc measures total elapsed time across all tries for messages and overload waits.
        // tryStartUtc is reset per try and feeds the error classification.
        DateTime startedUtc = DateTime.UtcNow;
        DateTime tryStartUtc = DateTime.UtcNow;
        // Only the OAuth branch assigns this, and it rethrows itself when the value is false.
        bool retryAllowed = true;
        // A caller-given timeout wins over the configured GET timeout. After this line the value
        // is never null, so the .Value reads below are always set.
        timeoutInitialMs = timeoutInitialMs ?? workerConfig.HttpGetTimeoutMs;
        var timeoutMaxOnRetryMs2 = workerConfig.HttpGetTimeoutMaxOnRetryMs;
        string? objectFullName = objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);
        // Declared outside the loop and assigned in both catch branches. In the OAuth branch it
        // holds the OAuth sleep multiplicator; in the generic branch it holds the retry settings'
        // maximum sleep.
        double backoffMaxMs;
        // The loop ends only by returning a result or by throwing. A failed try that may be
        // retried falls through to the next pass.
        while (true)
        {
            // Reset at the top of every try, so the duration passed to the classifier covers only
            // the current attempt.
            tryStartUtc = DateTime.UtcNow;

            // Try numbers start at 1. getTryNumber is a copy for this pass, while the message
            // lambda reads the shared tryCount.
            int getTryNumber = ++tryCount;
            owner.WriteTrace(
                executionOptions,
                () => $"GET try #{tryCount:N0} on '{HttpHelper.AnonymizeUrl(owner, executionOptions, relativeUrl)}'.",
                "itgenoda598",
                LoggingLevel.Debug,
                () => new LogParameters
                      {
                          DataContainerId = self.Name,
                          DataContainerAlias = self.DataContainerAlias,
                          PartitionCode = partitionCode,
                          CallSafeName = objectFullName,
                          DataOperation10 = getTryNumber
                      });

            // Both are declared before the try so the catch can read them. They stay null when the
            // failure happens before they are assigned.
            string? absoluteUrl = null;
            IDraritixHttpRequest? httpRequest = null;

            try
            {
                // The absolute URL is rebuilt inside the try, so a failure while resolving the
                // base URL takes the same retry handling as a failed request.
                absoluteUrl =
                    MakeUrlAbsolute(
                        relativeUrl,
                        self.GetApiBaseUrlTrimSlash(owner, executionOptions, objectDefinition));

                owner.WriteTrace(
                    executionOptions,
                    () => $"Get bytes from URL '{HttpHelper.AnonymizeUrl(owner, executionOptions, absoluteUrl)}'. Disk cache: {retrievedFromDiskCache}/{allowDiskCacheRetrieve}/{cacheSettings.StoreAnswerInDiskCache}, memory cache {retrievedFromMemoryCache}/{allowMemoryCacheRetrieve}{cacheSettings.StoreAnswerInHttpMemoryCache}.",
                    "itgenoda599",
                    LoggingLevel.Debug,
                    () => new LogParameters
                          {
                              DataContainerId = self.Name,
                              DataContainerAlias = self.DataContainerAlias,
                              PartitionCode = partitionCode,
                              CallSafeName = objectFullName,
                          });

                // Validation runs before a request object exists. A rejected URL throws into the
                // catch with httpRequest still null.
                HttpWorker.ValidateUrl(owner, executionOptions, workerConfig, absoluteUrl);

                // The request is created per try with the current tryCount, the initial and
                // maximum retry timeouts, and the configured maximum URL length, using the
                // provider's HTTP client and manager.
                httpRequest =
                    HttpHelper.GetHttpGetRequest(
                        owner,
                        executionOptions,
                        self.Manager,
                        absoluteUrl,
                        mimeType: mimeType,
                        timeoutMs: timeoutInitialMs.Value,
                        timeoutMaxOnRetryMs: timeoutMaxOnRetryMs2,
                        retryCount: tryCount,
                        buffersSubmitted: false,
                        headers: null,
                        traceTry: true,
                        traceFinishResult: false,
                        maxAcceptedUrlLength: workerConfig.MaxAcceptedUrlLength,
                        httpClient: self.GetHttpClient(owner, executionOptions),
                        dataContainerId: self.Name);

                // The body read timeout only replaces the request's own value when the configured
                // value lies strictly between 0 and Int32.MaxValue, which keeps the cast to int in
                // range. For example, 30000 becomes 30000, while 0 or a negative value keeps the
                // request's current ReadWriteTimeout.
                httpRequest.ReadWriteTimeout = (workerConfig.bodyReadTimeoutMs > 0 && workerConfig.bodyReadTimeoutMs < Int32.MaxValue) ? (int)workerConfig.bodyReadTimeoutMs : httpRequest.ReadWriteTimeout;

                // Authentication is added to each new request, so credentials renewed by
                // Reauthenticate in the catch are used on the next try.
                if (authenticate)
                {
                    self.AddAuthenticationToRequest(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        httpRequest);
                }

                const bool bytesAsBase64 = true;
                // Each call gets a new Guid, "READ" as the operation and the cache id. The throw
                // flag decides whether a non-success status becomes an exception that enters the
                // catch below.
                var result2 =
                    await
                        HttpWorker.ExecuteRequestBytesAsync(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            self,
                            "READ",
                            httpRequest,
                            absoluteUrl,
                            objectDefinition,
                            queryObject,
                            partitionCode,
                            callSafeNameOverrule,
                            requestLabel,
                            bytesAsBase64,
                            allowRetryOnConnectionLoss,
                            parameters,
                            Guid.NewGuid(),
                            throwExceptionOnNonSuccessfulStatusCode,
                            null,
                            timeoutInitialMs.Value,
                            timeoutMaxOnRetryMs2,
                            cacheId,
                            publicQueryParameters)
                        .ConfigureAwait(false);

                var resultExecutionStatistics = result2.ExecutionStatistics;

                // Missing statistics are treated as a system error. Because this throw is inside
                // the try, it reaches the catch and goes through the same recovery classification
                // as a network failure.
                if (resultExecutionStatistics == null)
                {
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgenhbr263",
                        "Missing execution statistics.");
                }

                executionStatistics = resultExecutionStatistics;

                // The payload may be null. Each cache store and the host check below require it to
                // be non-null, and the result then reports zero retrieved bytes.
                var answerData = result2.Payload;

                // This check applies only to providers that support OAuth and only when a payload
                // came back.
                if (answerData != null && executionStatistics != null && self.SupportsOAuthAuthentication)
                {
                    // When the requested URL differs from the URL that produced the response, and
                    // the requested URL contains the given host prefix, the answer is rejected.
                    if (absoluteUrl != executionStatistics?.ReturnUrl && absoluteUrl.Contains("https://start.exactonline."))
                    {
                        // The inner system exception carries both URLs in its message, and the
                        // return URL is also stored in its Data before it is wrapped.
                        var mex = new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgenoda074",
                            $"Answer was returned by a different URL as requested. Request to '{absoluteUrl}' gave response from '{executionStatistics?.ReturnUrl}'.");

                        mex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-bytes-return-url", executionStatistics?.ReturnUrl);

                        // The wrapping authentication exception is thrown inside the try, so it
                        // reaches the catch, where the OAuth reauthentication branch can handle
                        // it.
                        throw self.CreateAuthenticationException(owner, executionOptions, sqlExecutionStep, "itgenoda903", mex, null, null, absoluteUrl, objectDefinition, partitionCode);
                    }
                }

                // The answer is memorized in memory only when the settings ask for it and the
                // provider's CanStoreAnswerInHttpMemoryCache accepts this payload and its
                // statistics.
                if (answerData != null && executionStatistics != null && cacheSettings.StoreAnswerInHttpMemoryCache && self.CanStoreAnswerInHttpMemoryCache(owner, executionOptions, sqlExecutionStep, answerData, executionStatistics))
                {
                    // The cache object stores the body with headers, return URL, method GET,
                    // content type, status code, cache id, container id, the user's log-on code,
                    // partition and effective object name. It uses the configured memory-cache
                    // compression level.
                    HttpResponseCacheObject memoryStorableResponseCacheObject =
                        new 
                        (
                            owner,
                            executionOptions,
                            answerData!,
                            executionStatistics?.Headers,
                            executionStatistics?.ReturnUrl,
                            method: "GET",
                            null,
                            workerConfig.HttpMemoryCacheCompressionLevel,
                            cacheId,
                            self.DataContainerId,
                            ((IDataProvider)self).GetUserLogOnCode(owner, executionOptions),
                            executionStatistics?.ResponseContentType,
                            executionStatistics?.ResponseStatusCode,
                            partitionCode,
                            effectiveObjectName,
                            executionStatistics);

                    HttpWorker.MemorizeInHttpMemoryCache(owner, executionOptions, sqlExecutionStep, self, memoryStorableResponseCacheObject, self.DataContainerId);
                }

                // The disk store is decided separately from the memory store. A payload can go to
                // both, one or neither, depending on the settings flags and the provider's
                // CanStoreAnswerInHttpDiskCache.
                if (answerData != null && executionStatistics != null && cacheSettings.StoreAnswerInDiskCache && self.CanStoreAnswerInHttpDiskCache(owner, executionOptions, sqlExecutionStep, answerData, executionStatistics))
                {
                    // A second cache object is built from the same arguments rather than reusing
                    // the memory one, because the memory one exists only when the memory store
                    // condition held.
                    HttpResponseCacheObject earlyResponseCacheObject =
                        new
                        (
                            owner,
                            executionOptions,
                            answerData!,
                            executionStatistics?.Headers,
                            executionStatistics?.ReturnUrl,
                            method: "GET",
                            null,
                            workerConfig.HttpMemoryCacheCompressionLevel,
                            cacheId,
                            self.DataContainerId,
                            ((IDataProvider)self).GetUserLogOnCode(owner, executionOptions),
                            executionStatistics?.ResponseContentType,
                            executionStatistics?.ResponseStatusCode,
                            partitionCode,
                            effectiveObjectName,
                            executionStatistics);

                    // The configured HttpDiskCacheIgnoreWriteErrors flag is passed on, together
                    // with the provider name, container id and alias, partition, object definition
                    // and overrule name.
                    HttpWorker.MemorizeInHttpDiskCache(owner, executionOptions, sqlExecutionStep, self, cacheSettings, earlyResponseCacheObject, self.Name, self.DataContainerId, self.DataContainerAlias, workerConfig.HttpDiskCacheIgnoreWriteErrors, true, partitionCode, objectDefinition, callSafeNameOverrule);
                }

                // Strip huge payload from statistics.
                executionStatistics =
                    new ExecutionStatistics(
                        executionStatistics?.ReturnUrl,
                        executionStatistics?.Headers,
                        false,
                        false,
                        cacheId,
                        retrievedBytes: answerData != null ? answerData.Length : 0,
                        executionStatistics?.ResponseContentType,
                        executionStatistics?.ResponseStatusCode ?? 0,
                        executionStatistics?.CreationDateUtc ?? DateTime.UtcNow,
                        executionStatistics?.RemoteCorrelationIds,
                        null);

                // On success the caller gets the raw payload with rebuilt statistics that carry
                // its length, for example 2048 bytes, or 0 when the payload is null.
                return
                    new HttpWorkerResult<byte[]>(
                        answerData,
                        executionStatistics,
                        null);
            }
            catch (Exception e)
            {
                // Request context is attached to the exception's Data before any branch runs, so
                // it travels with the exception whether it is rethrown as-is or wrapped in a new
                // one.
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-relative-url", relativeUrl);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-absolute-url", absoluteUrl);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-mime-type", mimeType);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-tries", tryCount);

                // OAuth failures are retried only while tryCount is below oauthExceptionMaxTries
                // and the caller did not forbid it. For example, with a limit of 3, tries 1 and 2
                // reauthenticate, and an OAuth failure on try 3 falls through to the generic
                // recovery below.
                if (e.IsSelfOrInnerOAuthException() && tryCount < workerConfig.oauthExceptionMaxTries && !preventRetryOnAuthenticationFailure)
                {
                    owner.WriteTrace(
                        executionOptions,
                        () => $"OAuth Exception on GET bytes; try to reauthenticate in try {tryCount:N0} out of {workerConfig.oauthExceptionMaxTries:N0}.",
                        "itgenoda600",
                        LoggingLevel.Warning,
                        () => new LogParameters
                              {
                                  BackendCorrelationId = executionStatistics?.RemoteCorrelationIds,
                                  DataOperation10 = tryCount
                              });

                    // Reauthentication decides whether the OAuth retry goes ahead. When it returns
                    // false, the original exception is rethrown with its context data.
                    retryAllowed = self.Reauthenticate(owner, executionOptions, sqlExecutionStep);

                    if (!retryAllowed)
                    {
                        throw;
                    }

                    // The OAuth sleep uses its own initial, maximum and multiplicator settings,
                    // separate from the HTTP retry settings used further down.
                    long authErrorTimeoutMs = workerConfig.oauthExceptionSleepInitialMs;
                    long oauthSleepMaxMs = workerConfig.oauthExceptionSleepMaxMs;
                    backoffMaxMs = workerConfig.oauthExceptionSleepMultiplicator;

                    // The first sleep is the initial value scaled up by a variation factor and
                    // cast to int. For example, 1000 ms with a factor of 0.2 gives 1200 ms. A
                    // sleep left over from an earlier failure is raised to at least the initial
                    // value.
                    if (currentSleepMs == null)
                    {
                        currentSleepMs = (int)(authErrorTimeoutMs * (1.0 + NextTimeVariationOnExceptionFactor()));
                    }
                    else
                    {
                        if (currentSleepMs.Value < authErrorTimeoutMs)
                        {
                            currentSleepMs = authErrorTimeoutMs;
                        }
                    }

                    // currentSleepMs is always set here, so the 0.0 fallback does not apply.
                    double sleepTimeAuthenticationErrorMs = currentSleepMs ?? 0.0;

                    owner.WriteTrace(
                        executionOptions,
                        () => $"Sleep on OAuth unauthorized for {sleepTimeAuthenticationErrorMs:N0} ms.",
                        "itgenoda601",
                        LoggingLevel.Debug,
                        () => new LogParameters
                              {
                                  PartitionCode = partitionCode,
                                  CallSafeName = callSafeNameOverrule ?? objectFullName,
                                  BackendCorrelationId = executionStatistics?.RemoteCorrelationIds,
                                  DataOperation5 = sleepTimeAuthenticationErrorMs
                              });

                    // The delay honours the execution's cancellation token, so a cancelled run
                    // stops waiting and does not continue into another try.
                    await
                        ThreadUtility.Delay(
                                 owner,
                                 executionOptions,
                                 sqlExecutionStep,
                                 sleepTimeAuthenticationErrorMs,
                                 executionOptions.CancellationToken,
                                 "itgenoda791",
                                 "unauthorized oauth http api",
                                 partitionCode,
                                 objectFullName,
                                 tryCount, null)
                             .ConfigureAwait(false);

                    // The next OAuth sleep is derived from the current one and the multiplicator
                    // held in backoffMaxMs, then capped at oauthExceptionSleepMaxMs.
                    currentSleepMs = HttpWorker.NextBackoffSleepMs(currentSleepMs.Value, backoffMaxMs);

                    if (currentSleepMs.GetValueOrDefault() > oauthSleepMaxMs)
                    {
                        currentSleepMs = oauthSleepMaxMs;
                    }

                    // continue skips the generic recovery code and starts the next try, with
                    // tryCount increased at the top of the loop.
                    continue;
                }

                // The provider decides whether the failure can be retried, taking
                // allowRetryOnConnectionLoss into account. It may also return a different
                // exception to base the recovery on.
                var recoveryInformationFromException =
                    self.GetRecoveryInformationFromException(
                        owner,
                        executionOptions,
                        e,
                        allowRetryOnConnectionLoss);

                bool retryPossible = recoveryInformationFromException.retryPossible;

                if (retryPossible)
                {
                    // Classification, status extraction and platform-requested backoff use the
                    // recovery exception when the provider gives one. Most trace messages and the
                    // rethrow still use the caught exception e.
                    var ex = recoveryInformationFromException.exceptionToRecover ?? e;

                    // The failure is reduced to a kind plus an optional HTTP status code and web
                    // exception status. These three values and the duration of the current try
                    // feed the classifier.
                    HttpFailureKind httpFailureKind =
                        HttpFailureDescriptor.Describe(
                            owner,
                            executionOptions,
                            ex,
                            out HttpStatusCode? httpStatusCode,
                            out WebExceptionStatus? webExceptionStatus);

                    var httpErrorClassification =
                        HttpErrorClassifier.Classify(
                            httpFailureKind,
                            httpStatusCode,
                            webExceptionStatus,
                            DateTime.UtcNow - tryStartUtc);

                    // Retry settings depend on the classified error, so different failures can
                    // allow different numbers of tries and different sleep bounds.
                    var retrySettings =
                        HttpRetrySettingsLookup.GetSettings(
                            owner,
                            executionOptions,
                            workerConfig,
                            httpErrorClassification);

                    // An overload signalled by the platform replaces the sleep bounds with the
                    // minimum and maximum backoff it asked for.
                    if (ex is ApiOverloadException apiOverloadException)
                    {
                        retrySettings =
                            retrySettings.WithPlatformRequestedSleep(
                                apiOverloadException.MinimumBackoffTimeMs,
                                apiOverloadException.MaximumBackoffTimeMs);
                    }

                    // The maximum tries, initial sleep, maximum sleep and multiplicator all come
                    // from the possibly adjusted settings and drive the wait and limit logic
                    // below.
                    var tryCountMax = retrySettings.MaxTries;
                    var waitBetweenMsErrorInitial = retrySettings.SleepInitialMs;
                    backoffMaxMs = retrySettings.SleepMaxMs;
                    var backoffMultiplicator = retrySettings.SleepMultiplicator;

                    // The block from here to the end of the else branch only writes traces with a
                    // code per failure kind. It does not change the retry decision.
                    if (httpFailureKind == HttpFailureKind.Socket)
                    {
                        owner.WriteTrace(
                            executionOptions,
                            () => $"A socket exception occurred: {(ex as SocketException)?.SocketErrorCode}.",
                            "itgenoda602",
                            LoggingLevel.Warning,
                            () => new LogParameters
                                  {
                                      BackendCorrelationId = executionStatistics?.RemoteCorrelationIds
                                  });
                    }
                    else if (httpFailureKind == HttpFailureKind.Io)
                    {
                        owner.WriteTrace(
                            executionOptions,
                            () => $"An I/O exception occurred: {e.Message}.",
                            "itgenoda603",
                            LoggingLevel.Warning,
                            () => new LogParameters
                                  {
                                      BackendCorrelationId = executionStatistics?.RemoteCorrelationIds
                                  });
                    }
                    else if (httpFailureKind == HttpFailureKind.ApiOverload)
                    {
                        owner.WriteTrace(
                            executionOptions,
                            () => $"An API overload exception occurred: {e.Message}.",
                            "itgenoda604",
                            LoggingLevel.Warning,
                            () => new LogParameters
                                  {
                                      BackendCorrelationId = executionStatistics?.RemoteCorrelationIds
                                  });
                    }
                    else if (httpFailureKind == HttpFailureKind.Json)
                    {
                        owner.WriteTrace(
                            executionOptions,
                            () => $"A JSON exception occurred: {e.Message}.",
                            "itgenoda611",
                            LoggingLevel.Warning,
                            () => new LogParameters
                                  {
                                      BackendCorrelationId = executionStatistics?.RemoteCorrelationIds
                                  });
                    }
                    else if (httpFailureKind == HttpFailureKind.Transport)
                    {
                        // Response details are only available for some transport failures. When
                        // none can be described, the status code is neither traced nor added to
                        // the exception data.
                        var responseFacts = HttpFailureDescriptor.DescribeResponse(ex);

                        if (responseFacts != null)
                        {
                            owner.WriteTrace(
                                executionOptions,
                                () => $"A web server exception occurred with status code '{responseFacts.StatusCode}': {ex.Message}.",
                                "itgenoda605",
                                LoggingLevel.Warning,
                                () => new LogParameters
                                      {
                                          BackendCorrelationId = executionStatistics?.RemoteCorrelationIds
                                      });

                            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-status-code", responseFacts.StatusCode);
                            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-status-code", responseFacts.ReasonHeader);
                        }

                        // Within transport failures, each error family gets its own trace code.
                        // Families without a case here write no extra trace.
                        switch (httpErrorClassification.Family)
                        {
                            case HttpErrorFamily.Unauthorized:
                                owner.WriteTrace(
                                    executionOptions,
                                    () => $"A web exception occurred: {e.Message}.",
                                    "itgenoda606",
                                    LoggingLevel.Warning,
                                    () => new LogParameters
                                          {
                                              BackendCorrelationId = executionStatistics?.RemoteCorrelationIds
                                          });
                                break;
                            case HttpErrorFamily.NotImplemented:
                                owner.WriteTrace(
                                    executionOptions,
                                    () => $"A web exception occurred: {e.Message}.",
                                    "itgenoda607",
                                    LoggingLevel.Warning,
                                    () => new LogParameters
                                          {
                                              BackendCorrelationId = executionStatistics?.RemoteCorrelationIds
                                          });
                                break;
                            case HttpErrorFamily.UnprocessableEntity:
                                owner.WriteTrace(
                                    executionOptions,
                                    () => $"A web exception occurred: {e.Message}.",
                                    "itgenoda608",
                                    LoggingLevel.Warning,
                                    () => new LogParameters
                                          {
                                              BackendCorrelationId = executionStatistics?.RemoteCorrelationIds
                                          });
                                break;
                            case HttpErrorFamily.NotFound:
                                owner.WriteTrace(
                                    executionOptions,
                                    () => $"A web exception occurred: {e.Message}.",
                                    "itgenoda779",
                                    LoggingLevel.Warning,
                                    () => new LogParameters
                                          {
                                              BackendCorrelationId = executionStatistics?.RemoteCorrelationIds
                                          });
                                break;
                            case HttpErrorFamily.Timeout:
                                // The timeout is read from the request when one was built. It
                                // stays null when the failure happened before the request existed.
                                int? requestTimeout = httpRequest?.Timeout;

                                owner.WriteTrace(
                                    executionOptions,
                                    () => $"A web timeout exception occurred (timeout {requestTimeout:N0} ms): {e.Message}.",
                                    "itgenoda609",
                                    LoggingLevel.Warning,
                                    () => new LogParameters
                                          {
                                              BackendCorrelationId = executionStatistics?.RemoteCorrelationIds,
                                              DataOperation8 = requestTimeout
                                          });
                                break;
                            case HttpErrorFamily.Unknown:
                            case HttpErrorFamily.TransportFailure:
                                owner.WriteTrace(
                                    executionOptions,
                                    () => $"A web exception occurred: {e.Message}.",
                                    "itgenoda610",
                                    LoggingLevel.Warning,
                                    () => new LogParameters
                                          {
                                              BackendCorrelationId = executionStatistics?.RemoteCorrelationIds
                                          });
                                break;
                        }
                    }
                    else
                    {
                        // Failures of any other kind are traced with a shortened name of the
                        // caught exception's type.
                        string typeName =
                            DataBasicUtility.GetSimplifiedTypeName(
                                owner,
                                executionOptions,
                                type: e.GetType());

                        owner.WriteTrace(
                            executionOptions,
                            () => $"An exception occurred of type '{typeName}': {e.Message}.",
                            "itgenoda612",
                            LoggingLevel.Warning,
                            () => new LogParameters
                                  {
                                      BackendCorrelationId = executionStatistics?.RemoteCorrelationIds
                                  });
                    }

                    // The seeding matches the OAuth branch but uses the retry settings' initial
                    // sleep. A sleep carried over from earlier tries is raised to at least that
                    // initial value.
                    if (currentSleepMs == null)
                    {
                        currentSleepMs = (int)(waitBetweenMsErrorInitial * (1.0 + NextTimeVariationOnExceptionFactor()));
                    }
                    else
                    {
                        if (currentSleepMs.Value < waitBetweenMsErrorInitial)
                        {
                            currentSleepMs = waitBetweenMsErrorInitial;
                        }
                    }

                    // Retries continue while tryCount is below MaxTries. For example, with
                    // MaxTries 4, tries 1 to 3 sleep and retry, and a failure on try 4 takes the
                    // else branch and throws.
                    if (tryCount < tryCountMax)
                    {
                        // Each try number from 1 to 5 gets its own message code for the warning,
                        // and try 6 and later share the last code.
                        string partSubSequent =
                            tryCount switch
                            {
                                1 => "itgenoda317",
                                2 => "itgenoda318",
                                3 => "itgenoda319",
                                4 => "itgenoda320",
                                5 => "itgenoda321",
                                _ => "itgenoda322"
                            };

                        // The message includes the elapsed time since the first try, the
                        // anonymized URL, the coming sleep and the full exception text. It is
                        // built once for both the trace and the warning exception.
                        string message = $"Try again on failing to retrieve byte data of partition '{partitionCode}' after {(DateTime.UtcNow - startedUtc).TotalMilliseconds:N0} ms using '{HttpHelper.AnonymizeUrl(owner, executionOptions, absoluteUrl)}' of '{objectFullName}'. Waiting for {currentSleepMs:N0} ms and try again. Try #{tryCount:N0} of {tryCountMax:N0}. {e}";

                        owner.WriteTrace(
                            executionOptions,
                            () => message,
                            "itgenoda613",
                            LoggingLevel.Warning,
                            () => new LogParameters
                                  {
                                      BackendCorrelationId = executionStatistics?.RemoteCorrelationIds
                                  });

                        // The warning exception wraps the failure with the try number. It is not
                        // thrown; it is passed to the manager's exception handling at Warning
                        // level.
                        var warningException =
                            new DraritixSystemException(
                                owner,
                                executionOptions,
                                partSubSequent,
                                message,
                                null,
                                null,
                                tryCount.ToString(),
                                e,
                                false,
                                Guid.NewGuid());

                        self.Manager.HandleUnexpectedException(owner, executionOptions, null, warningException, false, null, false, null, LoggingLevel.Warning, null, null, null, self);

                        // The normal retry wait is used when connection-loss retry is allowed or
                        // the failure is not an overload. Otherwise the overload wait takes the
                        // exception, the sleep bound and the start time into account.
                        double retryWaitMs
                            = allowRetryOnConnectionLoss || httpFailureKind != HttpFailureKind.ApiOverload
                                  ? HttpWorker.GetRetryWaitMs(owner, executionOptions, ex, currentSleepMs.GetValueOrDefault(), backoffMaxMs)
                                  : HttpWorker.GetOverloadWaitWithoutRetryMs(owner, executionOptions, ex, e, currentSleepMs.GetValueOrDefault(), backoffMaxMs, startedUtc);

                        owner.WriteTrace(
                            executionOptions,
                            () => $"Sleep on OData get bytes for {retryWaitMs:N0} ms.",
                            "itgenoda614",
                            LoggingLevel.Debug,
                            () => new LogParameters
                                  {
                                      PartitionCode = partitionCode,
                                      CallSafeName = callSafeNameOverrule ?? objectFullName,
                                      BackendCorrelationId = executionStatistics?.RemoteCorrelationIds,
                                      DataOperation5 = retryWaitMs
                                  });

                        await
                            ThreadUtility.Delay(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    retryWaitMs,
                                    executionOptions.CancellationToken,
                                       "itgenoda792",
                                       "retry odata api",
                                    partitionCode,
                                    objectFullName,
                                    tryCount, null)
                                .ConfigureAwait(false);
                        
                        // The next sleep is the wait just used times the multiplicator, capped at
                        // the maximum. For example, 2000 ms times 2 gives 4000 ms, which a 3000 ms
                        // maximum lowers to 3000 ms.
                        currentSleepMs = (long)(retryWaitMs * backoffMultiplicator);

                        if (currentSleepMs.GetValueOrDefault() > backoffMaxMs)
                        {
                            currentSleepMs = backoffMaxMs;
                        }

                        // Reauthentication is attempted before every generic retry. Its result is
                        // ignored, and any failure is only traced so that the next try still
                        // happens.
                        try
                        {
                            self.Reauthenticate(owner, executionOptions, sqlExecutionStep);
                        }
                        catch (Exception e2)
                        {
                            owner.WriteTrace(
                                executionOptions,
                                () => $"Re-authentication during exception handling failed, ignore till next try: {e2}",
                                "itgenoda615",
                                LoggingLevel.Warning,
                                () => new LogParameters
                                      {
                                          BackendCorrelationId = executionStatistics?.RemoteCorrelationIds
                                      });
                        }
                    }
                    else
                    {
                        // When the settings allow a single try, the original exception is rethrown
                        // unchanged rather than wrapped.
                        if (tryCountMax == 1)
                        {
                            // Do not retry.
                            throw;
                        }

                        string message = "itgenoda904";

                        // After several tries the failure becomes a validation exception with
                        // translated text. The hint is filled with the try count, the elapsed
                        // whole seconds and the provider's translated commercial name, and the
                        // original exception is kept as the inner one.
                        throw
                            new ValidationException(
                                owner,
                                executionOptions,
                                message,
                                StringifyFormat.FormatSafe(Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_odata_crash_msg_par1"), DateTime.UtcNow),
                                StringifyFormat.FormatSafe(Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_odata_crash_hint_par3"), tryCount, (int)((DateTime.UtcNow - startedUtc).TotalSeconds), Helpers.Translations.GetTranslation(owner, executionOptions, self.CommercialName)),
                                null,
                                absoluteUrl,
                                e);
                    }
                }
                else
                {
                    // Failures the provider reports as not retryable are traced with their message
                    // code, which falls back to the given code, and are then rethrown.
                    string message = $"Non-recoverable generic exception of type '{e.GetType().Name}' and message code '{e.GetMessageCode(owner, executionOptions, "itgenoda516")}' when retrieving byte data of partition '{partitionCode}' after {(DateTime.UtcNow - startedUtc).TotalMilliseconds:N0} ms using '{HttpHelper.AnonymizeUrl(owner, executionOptions, absoluteUrl)}' of '{objectFullName}'. {e}";

                    // A cancellation, whether from the token or recognised from the exception, is
                    // traced as a warning rather than an error before the rethrow.
                    owner.WriteTrace(
                        executionOptions,
                        () => message,
                        "itgenoda616",
                        (executionOptions.CancellationToken.IsCancellationRequested || ErrorConstants.IsCancellationException(owner, executionOptions, e)) ? LoggingLevel.Warning : LoggingLevel.Error,
                        () => new LogParameters
                              {
                                  PartitionCode = partitionCode,
                                  CallSafeName = objectFullName,
                                  BackendCorrelationId = executionStatistics?.RemoteCorrelationIds
                              });

                    throw;
                }
            }

            // Reached only after the generic retry path has slept. retryAllowed is only set to
            // false in the OAuth branch, which rethrows in that case itself, so here it is true
            // and the loop starts another try.
            if (!retryAllowed)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenoda902",
                    "Internal error! Action did not succeed, but no error.");
            }
        }
    }
}
