/*
 * Fetches one response body over HTTP GET from the provider's XML API. It retries in a loop until
 * a try succeeds or an error is judged final. Each try rebuilds the absolute URL and the request,
 * adds authentication and runs it through HttpWorker.DoRequest; a non-blank answer may then be
 * stored in the HTTP memory cache and the disk cache, under a cache id computed once before the
 * loop. On failure the exception gets context in its Data, then takes either an OAuth path that
 * re-authenticates and backs off, or a generic path that picks a retry budget by exception type or
 * HTTP status. Both paths share the try counter and the next wait time, so a wait grown by one
 * error kind carries over into the next.
 */
using Draritix.Basics;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData;
using Draritix.Data.Providers.ExactOnline;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Threading;

namespace Draritix.Data.Providers.ExactOnline
{
    public partial class ExactOnlineXmlProvider
    {

        /// <summary>
        /// <p>Get as string using the XML API at the specified url using a HTTP GET.</p>
        /// <p>This methods takes a variable number of tries into account.</p>
        /// </summary>
        /// <param name="owner">The global state to base error messages on.</param>
        /// <param name="executionOptions">The execution options to base error messages and warnings on.</param> 
        /// <param name="sqlExecutionStep">Step in execution used for debugging/error reporting.</param>
        /// <returns>the text of a succesful request.</returns>
        protected string Get(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
                             string          relativeUrl, 
                             ObjectDefinition objectDefinition,
                             ParameterList   parameters,
                             out ExecutionStatistics executionStatistics, 
                             out ODataErrorProcessingInstructions oDataErrorProcessingInstructions,
                             string     contentType        = "application/json",
                             string     userAgent          = null,
                             int?       timeoutMs          = null,
                             bool       preventRetry       = false,
                             CookieContainer cookies       = null,
                             string     partitionCode      = null
                             )
        {
            // Read into a local once, so every try and the catch block work from the same
            // configuration object.
            Http.HttpWorkerConfig httpWorkerConfig = HttpWorkerConfig;

            // These flags keep their initial values in this method. authenticationHeaderMaybe
            // gates the authentication step, allowRetryOnConnectionLoss is passed to
            // GetRecoveryInformationFromException, and the last two are written to the exception
            // data for diagnostics.
            bool 
                authenticationHeaderMaybe         = true,
                allowRetryOnConnectionLoss        = true,
                throwExceptionNonSuccessfulStatus = true;

            QueryObject? queryObject     = null; // No paging, we already know the ODataPath here.
            // Stays null here. It is passed to the cache id, to DoRequest and to the disk cache,
            // and it is recorded in the exception data.
            string       callSafeName    = null;
            // Supplies DoRequest's allowRetryOnNoConnectionMade argument on every try.
            bool         retryOnMissing  = true;
            // Null in this method, so dataContainerIdToUse below resolves to DataContainerId. It
            // is still recorded in the exception data when a try fails.
            string       dataContainerIdOverrule = null;
            
            // Retrieve configuration from execution options.
            CacheSettings cacheSettings = httpWorkerConfig.GetCacheSettingsFromExecutionOptions(owner, executionOptions, IsPublicDataSource);

            // The caller's content type becomes the Accept MIME type of every request; the
            // parameter defaults to application/json.
            string acceptMimeType = contentType;

            // Checked as part of the condition that admits the OAuth path, and recorded in the
            // exception data on each failure.
            bool authenticationFailureOccured = false;
            // Running total of the milliseconds slept by both retry paths.
            double totalSleepTimeMs = 0;

            
            // A non-empty overrule wins over the provider's DataContainerId; a null or empty
            // overrule counts as absent.
            string dataContainerIdToUse = !String.IsNullOrEmpty(dataContainerIdOverrule) ?
                                              dataContainerIdOverrule :
                                              DataContainerId;

            // Cache entries carry the data container id. The call therefore fails before any
            // request when that id is null or empty and at least one of the four cache options
            // compares equal to true; options that are false or unset do not trigger the error.
            if (String.IsNullOrEmpty(dataContainerIdToUse) &&
                (executionOptions.StoreInDiskCache == true
                 ||
                 executionOptions.StoreInHttpMemoryCache == true
                 ||
                 executionOptions.RetrieveFromDiskCache == true
                 ||
                 executionOptions.RetrieveFromHttpMemoryCache == true
                )
               )
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenodr029", "Data container ID missing.");
            }

            // Built once before the loop only to derive the cache id; each try builds its own
            // absoluteUrl inside the loop.
            string absoluteApiUri = HttpWorker.MakeUrlAbsolute(relativeUrl, GetApiBaseUrlTrimSlash(owner, executionOptions, objectDefinition)); 
            // The same id goes to DoRequest as resultCacheId and into both cache objects as
            // uniqueHttpCallIdentifier, so every try of this call uses one key for cache reads and
            // writes.
            string cacheResultId = ((IHttpBasedProvider)this).GetResultCacheId(owner, executionOptions, sqlExecutionStep, cacheSettings, absoluteApiUri, objectDefinition, partitionCode, dataContainerIdToUse, null, null, callSafeName, absoluteApiUri, eatIdenticalPrefixes: true);
            // Null when objectDefinition is null. It is used only for tracing, for the cache
            // objects and for the exception data.
            string objectName = objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);
            
            // Counts tries across both retry paths. It is 1 during the first try and is compared
            // with both oauthExceptionMaxTries and the per-kind exceptionMaxTries.
            int    triesCurrent  = 0;
            // Null until the first failure. After that it holds the wait before the next try and
            // grows after each sleep, and the OAuth and generic paths share it.
            double? sleepTimeNext = null;
            // Fixed for the whole call. The time elapsed since then feeds the failure log, the
            // retry message and the hint of the final exception.
            DateTime startFirstTryUtc   = DateTime.UtcNow;
            // Reset at the start of every try; the BadRequest branch measures from it how long the
            // current try ran.
            DateTime startCurrentTryUtc = DateTime.UtcNow;

            // Refresh authentication data if needed.

            bool 
                continueOAuthRetry = true;

            // An explicit timeoutMs argument overrides the configured HttpGetTimeoutMs. The retry
            // maximum always comes from configuration.
            long
                timeoutMsToUse          = timeoutMs ?? httpWorkerConfig.HttpGetTimeoutMs,
                timeoutMaxOnRetryMsToUse = httpWorkerConfig.HttpGetTimeoutMaxOnRetryMs;

            // Assigned only from DoRequest; a successful try returns it from inside the loop.
            string contentToReturn;

            // Each pass is one try. The loop is left by returning the content or by throwing. A
            // catch that decides to retry sleeps and then falls through to the condition. That
            // condition stays true unless Reauthenticate returns false, and in that case the code
            // rethrows before reaching it.
            do
            {
                // Pre-emptive action to respect the cancel button being pressed in long / (too) many tries situations.
                executionOptions.CancellationToken.ThrowIfCancellationRequested();

                startCurrentTryUtc = DateTime.UtcNow;
                // Raised before any work, so the catch always sees a count of at least 1, even
                // when building the URL fails.
                triesCurrent++;

                // Null until the URL is built, so a failure in GetApiBaseUrlTrimSlash or
                // MakeUrlAbsolute is tagged and logged with a null absolute URL.
                string absoluteUrl = null;

                try
                {
                    // Recomputed on every try from what GetApiBaseUrlTrimSlash returns at that
                    // moment, while the cache id keeps the value computed before the loop.
                    absoluteUrl = HttpWorker.MakeUrlAbsolute(relativeUrl, GetApiBaseUrlTrimSlash(owner, executionOptions, objectDefinition));

                    // Validation sits inside the try block, so a rejected URL goes through the
                    // same catch classification as any other failure.
                    HttpWorker.ValidateUrl(owner, executionOptions, httpWorkerConfig, absoluteUrl);

                    // A fresh request for each try. The try number is passed as retryCount
                    // together with the initial and maximum timeouts, and the provider's Name is
                    // passed as dataContainerId.
                    IDraritixHttpRequest request =
                        HttpHelper.GetHttpGetRequest(
                            owner,
                            executionOptions,
                            Manager,
                            absoluteUrl,
                            acceptMimeType, // No HTML requests.
                            timeoutMs:
                                       timeoutMsToUse,
                            timeoutMaxOnRetryMs: timeoutMaxOnRetryMsToUse,
                            retryCount:          triesCurrent,
                            maxAcceptedUrlLength: httpWorkerConfig.MaxAcceptedUrlLength,
                            httpClient: GetHttpClient(owner, executionOptions),
                            dataContainerId: Name
                        );

                    // Runs on every try because the request is new each time.
                    // authenticationHeaderMaybe is true in this method, so authentication is
                    // always added, after any Reauthenticate call made in an earlier catch.
                    if (authenticationHeaderMaybe)
                    {
                        AddAuthenticationToRequest(owner, executionOptions, sqlExecutionStep, request);
                    }

                    DateTime 
                        startGetUtc;

                    startGetUtc = DateTime.UtcNow;

                    // DoRequest performs the call and fills both out parameters.
                    // throwExceptionOnNonSuccessfulStatusCode is passed as true, and the catch
                    // below reads HTTP status codes from the exceptions it receives. Each try gets
                    // a new nativeCallUid.
                    contentToReturn =
                        HttpWorker.DoRequest
                            (
                             owner, executionOptions,
                             sqlExecutionStep,
                             this,
                             "READ",
                             request,
                             absoluteUrl,
                             objectDefinition, // so an explicit object URI.
                             queryObject,
                             partitionCode,
                             callSafeName,
                             anonymizedPostText: null,
                             allowRetryOnNoConnectionMade: retryOnMissing,
                             allowRetryOnConnectionLoss: true,
                             parameters: parameters,
                             nativeCallUid: Guid.NewGuid(),
                             throwExceptionOnNonSuccessfulStatusCode: true,
                             requestBody: null,
                             timeoutInitialMs: timeoutMsToUse,
                             timeoutMaxOnRetryMs: timeoutMaxOnRetryMsToUse,
                             resultCacheId: cacheResultId,
                             publicQueryParameters: null,
                             responseEncoding: null
                             , out executionStatistics
                            , out oDataErrorProcessingInstructions
                            );                    
                                
                    // A null, empty or whitespace-only answer is still returned, but it is never
                    // written to either cache.
                    bool cacheAnswers = !String.IsNullOrWhiteSpace(contentToReturn);

                    // Memory and disk caching are decided independently, so one answer can be
                    // stored in both, each with its own compression level.
                    if (cacheAnswers &&
                        cacheSettings.StoreAnswerInHttpMemoryCache &&
                        this.CanStoreAnswerInHttpMemoryCache(owner, executionOptions, sqlExecutionStep, contentToReturn, executionStatistics))
                    {
                        // The stored URL is the one reported in the execution statistics, falling
                        // back to the requested URL when that is null.
                        HttpResponseCacheObject httpResponseCacheObject = new HttpResponseCacheObject(
                            owner, executionOptions,
                            contentToReturn,
                            executionStatistics.Headers,
                            executionStatistics.ReturnUrl ?? absoluteUrl,
                            "GET",
                            null,
                            compressionLevel: httpWorkerConfig.HttpMemoryCacheCompressionLevel,
                            uniqueHttpCallIdentifier: cacheResultId,
                            dataContainerId: dataContainerIdToUse,
                            userLogOnCode: GetUserLogOnCode(owner, executionOptions),
                            responseContentType: executionStatistics.ResponseContentType,
                            responseStatusCode: executionStatistics.ResponseStatusCode,
                            partitionCode: partitionCode,
                            objectName: objectName,
                            executionStatistics: executionStatistics);

                        HttpWorker.MemorizeInHttpMemoryCache(owner, executionOptions, sqlExecutionStep, this, httpResponseCacheObject, dataContainerIdToUse);
                    }

                    if (cacheAnswers &&
                        cacheSettings.StoreAnswerInDiskCache &&
                        this.CanStoreAnswerInHttpDiskCache(owner, executionOptions, sqlExecutionStep, contentToReturn, executionStatistics))
                    {
                        // Built separately from the memory-cache object because it uses the disk
                        // compression level; all other fields are the same.
                        HttpResponseCacheObject httpResponseCacheObject = new HttpResponseCacheObject(
                            owner, executionOptions,
                            contentToReturn,
                            executionStatistics.Headers,
                            executionStatistics.ReturnUrl ?? absoluteUrl, 
                            "GET",
                            null,
                            compressionLevel: httpWorkerConfig.HttpDiskCacheCompressionLevel,
                            uniqueHttpCallIdentifier: cacheResultId,
                            dataContainerId: dataContainerIdToUse,
                            userLogOnCode: GetUserLogOnCode(owner, executionOptions),
                            responseContentType: executionStatistics.ResponseContentType,
                            responseStatusCode: executionStatistics.ResponseStatusCode,
                            partitionCode: partitionCode,
                            objectName: objectName,
                            executionStatistics: executionStatistics
                        );

                        // HttpDiskCacheIgnoreWriteErrors is passed along to decide how disk write
                        // failures are handled, together with the provider name, the data
                        // container id and alias, and the partition code.
                        HttpWorker.MemorizeInHttpDiskCache(owner, executionOptions, sqlExecutionStep, this, cacheSettings, httpResponseCacheObject, Name, dataContainerIdToUse, DataContainerAlias, httpWorkerConfig.HttpDiskCacheIgnoreWriteErrors, true, partitionCode: partitionCode, objectDefinition, callSafeName);
                    }                    
                    
                    // Returning from inside the try block ends the loop on the first successful
                    // try.
                    return contentToReturn;
                }
                catch (Exception eInner)
                {
                    // Context is attached to the caught exception itself. Whichever path rethrows
                    // it or wraps it as an inner exception therefore carries the URLs, MIME type,
                    // try count, pending wait and timings.
                    eInner.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-relative-url", relativeUrl);
                    eInner.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-absolute-url", absoluteUrl);
                    eInner.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-mime-type", acceptMimeType);
                    eInner.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-tries", triesCurrent);

                    eInner.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-data-container-id-overrule", dataContainerIdOverrule);
                    eInner.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-tries", triesCurrent);
                    eInner.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-sleep-ms-exception", sleepTimeNext);
                    // Times are written as UTC in the fixed, sortable yyyyMMddHHmmssfff form.
                    eInner.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-start-first-try-utc", startFirstTryUtc.ToString("yyyyMMddHHmmssfff"));
                    eInner.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-start-last-try-utc", startCurrentTryUtc.ToString("yyyyMMddHHmmssfff"));

                    // The timeouts are recorded only when configuration differs from the defaults.
                    // An explicit timeoutMs argument with a default configuration does not add the
                    // first entry, even though timeoutMsToUse then differs.
                    if (httpWorkerConfig.HttpGetTimeoutMs                 != httpWorkerConfig.DefaultHttpGetTimeoutMs)
                    {
                        eInner.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-timeout-ms", timeoutMsToUse);
                    }
                    if (httpWorkerConfig.HttpGetTimeoutMaxOnRetryMs != httpWorkerConfig.DefaultHttpGetTimeoutMaxOnRetryMs)
                    {
                        eInner.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-timeout-max-ms", timeoutMaxOnRetryMsToUse);
                    }
                    eInner.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-object-name", objectName);
                    eInner.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-query-object", queryObject?.ToString());
                    eInner.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-prevent-retry-on-authentication-failure", authenticationFailureOccured);
                    eInner.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-partition-code", partitionCode);
                    eInner.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-parameters", parameters?.ToString());
                    eInner.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-allow-retry-on-connection-loss", allowRetryOnConnectionLoss);
                    eInner.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-call-safe-name-overrule", callSafeName);
                    eInner.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-throw-exception-non-successful", throwExceptionNonSuccessfulStatus);

                    // Adds partition-related properties through a shared helper, using the same
                    // query object and parameters that were passed to DoRequest.
                    AddPartitionPropertiesToException(owner, executionOptions, sqlExecutionStep, eInner, partitionCode, objectDefinition, queryObject, parameters);

                    // Used only to choose the type of the exception that reports a retry: true
                    // yields DraritixSystemException, false yields DraritixSqlException. Every
                    // generic branch assigns it; the OAuth path never reads it.
                    bool forceRecoveryNoMaxTriesCheck;

                    // Checks the caught exception and its inner exceptions for an OAuth failure;
                    // this decides which of the two paths handles the failure.
                    bool isSelfOrInnerOAuthException = eInner.IsSelfOrInnerOAuthException();

                    // OAuth failures get their own budget, counted on the shared try counter. Once
                    // triesCurrent reaches HttpWorkerConfig.oauthExceptionMaxTries, the same exception falls
                    // through to the generic classification below.
                    if (isSelfOrInnerOAuthException &&
                        triesCurrent < HttpWorkerConfig.oauthExceptionMaxTries &&
                        !authenticationFailureOccured
                       )
                    {
                        // Logs the try number against the OAuth budget before re-authentication is
                        // attempted.
                        DraritixTrace.WriteLine(owner, executionOptions, $"OAuth Exception on GET; try to reauthenticate in try {triesCurrent:N0} out of {HttpWorkerConfig.oauthExceptionMaxTries:N0}.", "itgenexl324", LoggingLevel.Info, parameter1: triesCurrent, partitionCode: partitionCode, objectName: objectName, executionProviderName: Name, executionNodeName: DataContainerAlias);

                        // The re-authentication can load the token from the configuration or request a new one from system of record.
                        // The latter cannot be done too often, so that is why we've sleep code below.
                        continueOAuthRetry = Reauthenticate(owner, executionOptions, sqlExecutionStep);

                        // A false result ends the OAuth path by rethrowing the original exception
                        // together with the data added above.
                        if (!continueOAuthRetry)
                        {
                            throw;
                        }

                        // Bounds for the OAuth wait: the start value, the ceiling and the growth
                        // factor read from HttpWorkerConfig.
                        long 
                            oauthExceptionSleepInitialMsToUse    = HttpWorkerConfig.oauthExceptionSleepInitialMs,
                            oauthExceptionSleepMaxMsToUse        = HttpWorkerConfig.oauthExceptionSleepMaxMs;
                            
                        double 
                            oauthExceptionSleepMultiplicatorToUse = HttpWorkerConfig.oauthExceptionSleepMultiplicator;
                    
                        // Handle this more tha others as it is an important one.
                        if (!sleepTimeNext.HasValue)
                        {
                            // The first wait is the initial value stretched by a variation factor
                            // and truncated to whole milliseconds. With an initial of 1,000 ms and
                            // a factor of 0.1, the wait would be 1,100 ms.
                            sleepTimeNext = (long)(oauthExceptionSleepInitialMsToUse * (1.0 + HttpWorker.NextTimeVariationOnExceptionFactor()));
                        }
                        else 
                        if (sleepTimeNext.Value < oauthExceptionSleepInitialMsToUse)
                        {
                            // A wait left over from an earlier, shorter error kind is raised to
                            // the OAuth minimum, so an OAuth failure never waits less than
                            // HttpWorkerConfig.oauthExceptionSleepInitialMs.
                            sleepTimeNext = oauthExceptionSleepInitialMsToUse;
                        }

                        // sleepTimeNext has a value here because both branches above assigned it
                        // or left an existing value.
                        double 
                            sleepTimeCurrent = sleepTimeNext.Value; 

                        DraritixTrace.WriteLine(owner, executionOptions, $"Sleep on OAuth unauthorized for {sleepTimeCurrent:N0} ms.", "itgenhbr014", LoggingLevel.Warning, null, null, sleepTimeCurrent, partitionCode: partitionCode, objectName: objectName, executionProviderName: Name, executionNodeName: DataContainerAlias);
                        // The wait happens inside the catch, before the loop condition sends
                        // control to the next try.
                        ThreadUtility.Sleep(owner, executionOptions, sqlExecutionStep, sleepTimeCurrent, "itgenhbr133", "rate limit exact online xml api",  partitionCode: partitionCode);
                        totalSleepTimeMs += sleepTimeCurrent;

                        // Grows the wait, then caps it. Starting from 1,100 ms with factor 2 and a
                        // ceiling of 4,000 ms, the following waits are 2,200, 4,000 and 4,000 ms.
                        sleepTimeNext = (long)(sleepTimeNext.Value * oauthExceptionSleepMultiplicatorToUse);

                        if (sleepTimeNext > oauthExceptionSleepMaxMsToUse)
                        {
                            sleepTimeNext = oauthExceptionSleepMaxMsToUse;
                        }
                    }
                    else
                    {
                        // Decide whether to throw actually.
                        (bool exceptionRecovareableMaybe, Exception possibleUnderlyingException) recoveryInformation = GetRecoveryInformationFromException(owner,
                            executionOptions,
                            eInner,
                            allowRetryOnConnectionLoss
                        );

                        bool 
                            exceptionRecoverable = recoveryInformation.exceptionRecovareableMaybe;

                        Exception
                            possibleUnderlyingException = recoveryInformation.possibleUnderlyingException;

                        // A non-recoverable failure is logged with the elapsed time and an
                        // anonymized URL, then rethrown at once, without sleeping or
                        // re-authenticating.
                        if (!exceptionRecoverable)
                        {
                            // Log the failure.
                            string failureLogEntry =
                                $"Non-recoverable generic exception of type '{eInner.GetType().Name}' and message code '{eInner.GetMessageCode(owner, executionOptions, "itgenexl333")}' when retrieving text data of partition '{partitionCode}' after {(DateTime.UtcNow - startFirstTryUtc).TotalMilliseconds:N0} ms using '{HttpHelper.AnonymizeUrl(owner, executionOptions, absoluteUrl, false)}' of '{objectDefinition?.CallSafeName}'. {eInner}";

                            DraritixTrace.WriteLine(owner, executionOptions, failureLogEntry, "itgenhbr026", LoggingLevel.Warning, partitionCode: partitionCode, objectName: objectName, executionProviderName: Name, executionNodeName: DataContainerAlias);

                            throw;
                        }

                        // Every case below assigns these four values and
                        // forceRecoveryNoMaxTriesCheck, so all five are definitely assigned after
                        // the switch.
                        int
                            exceptionMaxTries;

                        double
                            exceptionSleepInitialMs,
                            exceptionSleepMaxMs,
                            exceptionSleepMultiplicator;

                        // Patterns are tested in order: socket, I/O, API overload, HTTP (either
                        // direct or wrapped in a ValidationException), JSON, and finally anything
                        // else.
                        switch (possibleUnderlyingException)
                        {
                            case SocketException socketException:
                                // A socket failure traces its SocketErrorCode; the I/O case below
                                // traces the message of eInner instead.
                                DraritixTrace.WriteLine(owner, executionOptions, $"A socket exception occurred: {socketException.SocketErrorCode}.", "itgenexl325", LoggingLevel.Info, partitionCode: partitionCode, objectName: objectName, executionProviderName: Name, executionNodeName: DataContainerAlias);
                                forceRecoveryNoMaxTriesCheck = false;
                                exceptionMaxTries            = httpWorkerConfig.downloadErrorSocketExceptionMaxTries            ;
                                exceptionSleepInitialMs      = httpWorkerConfig.downloadErrorSocketExceptionSleepInitialMs      ;
                                exceptionSleepMaxMs          = httpWorkerConfig.downloadErrorSocketExceptionSleepMaxMs          ;
                                exceptionSleepMultiplicator  = httpWorkerConfig.downloadErrorSocketExceptionSleepMultiplicator  ;
                                break;
                            case IOException ioException:
                                DraritixTrace.WriteLine(owner, executionOptions,"An I/O exception occurred: " + eInner.Message + ".", "itgenexl363", LoggingLevel.Info, partitionCode: partitionCode, objectName: objectName, executionProviderName: Name, executionNodeName: DataContainerAlias);
                                forceRecoveryNoMaxTriesCheck = false;
                                exceptionMaxTries            = httpWorkerConfig.downloadErrorIoExceptionMaxTries            ;
                                exceptionSleepInitialMs      = httpWorkerConfig.downloadErrorIoExceptionSleepInitialMs      ;
                                exceptionSleepMaxMs          = httpWorkerConfig.downloadErrorIoExceptionSleepMaxMs          ;
                                exceptionSleepMultiplicator  = httpWorkerConfig.downloadErrorIoExceptionSleepMultiplicator  ;
                                break;

                            case ApiOverloadException apiOverloadException:
                                DraritixTrace.WriteLine(owner, executionOptions, $"An API overload exception occurred: {eInner.Message}.", "itgenhbr015", LoggingLevel.Info, partitionCode: partitionCode, objectName: objectName, executionProviderName: Name, executionNodeName: DataContainerAlias);
                                forceRecoveryNoMaxTriesCheck = false;
                                exceptionMaxTries           = httpWorkerConfig.downloadErrorTooManyRequestsMaxTries;
                                // The server-stated backoff can only raise the configured bounds.
                                // With a configured initial of 1,000 ms and a MinimumBackoffTimeMs
                                // of 5,000 ms, waiting starts at 5,000 ms. The maximum tries and
                                // the growth factor stay at the configured too-many-requests
                                // values.
                                exceptionSleepInitialMs     = Math.Max(httpWorkerConfig.downloadErrorTooManyRequestsSleepInitialMs, apiOverloadException.MinimumBackoffTimeMs);
                                exceptionSleepMaxMs         = Math.Max(httpWorkerConfig.downloadErrorTooManyRequestsSleepMaxMs    , apiOverloadException.MaximumBackoffTimeMs);
                                exceptionSleepMultiplicator = httpWorkerConfig.downloadErrorTooManyRequestsSleepMultiplicator;
                                break;

                            // Matches a ValidationException only when its inner exception is a
                            // DraritixHttpException; both labels share the block below.
                            case ValidationException vEx when vEx.InnerException is DraritixHttpException:
                            case DraritixHttpException webException:
                                {
                                    // Takes the exception itself when it is a
                                    // DraritixHttpException, and otherwise the inner
                                    // DraritixHttpException of the matched ValidationException.
                                    DraritixHttpException invanetiveHttpException =
                                        possibleUnderlyingException as DraritixHttpException
                                        ??
                                        (
                                         possibleUnderlyingException as ValidationException
                                         is
                                             ValidationException validationException
                                         &&
                                             validationException.InnerException
                                         is
                                             DraritixHttpException innerInvanetiveHttpException
                                             ? innerInvanetiveHttpException
                                             :
                                             null
                                        );

                                    HttpWebResponsePayload
                                        respPayload = invanetiveHttpException?.ResponsePayload;

                                    // The status code selects the budget in the chain below. When
                                    // no listed status matches, the transport status is checked
                                    // for a timeout; otherwise the unknown-web-exception budget
                                    // applies.
                                    HttpStatusCode? httpStatusCode = HttpHelper.GetHttpGetWebResponseStatusCode(owner, executionOptions, respPayload);

                                    // The status is traced and stored in the exception data only
                                    // when a response payload exists.
                                    if (respPayload != null)
                                    {
                                        DraritixTrace.WriteLine(owner, executionOptions, $"A {Name} web server exception occurred with status code '{httpStatusCode}': {possibleUnderlyingException.Message}.", "itgenhbr001", LoggingLevel.Info, partitionCode: partitionCode, objectName: objectName, executionProviderName: Name, executionNodeName: DataContainerAlias);
                                        eInner.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-status-code", httpStatusCode);
                                    }

                                    // Statuses 500, 503, 429, 502 and the gateway-timeout group
                                    // each have their own configured budget, and all of them leave
                                    // forceRecoveryNoMaxTriesCheck false.
                                    if (httpStatusCode == HttpStatusCode.InternalServerError)
                                    {
                                        forceRecoveryNoMaxTriesCheck = false;
                                        exceptionMaxTries            = httpWorkerConfig.downloadErrorInternalServerErrorMaxTries;
                                        exceptionSleepInitialMs      = httpWorkerConfig.downloadErrorInternalServerErrorSleepInitialMs;
                                        exceptionSleepMaxMs          = httpWorkerConfig.downloadErrorInternalServerErrorSleepMaxMs;
                                        exceptionSleepMultiplicator  = httpWorkerConfig.downloadErrorInternalServerErrorSleepMultiplicator;
                                    }
                                    else
                                    if (httpStatusCode == HttpStatusCode.ServiceUnavailable)
                                    {
                                        forceRecoveryNoMaxTriesCheck = false;
                                        exceptionMaxTries            = httpWorkerConfig.downloadErrorServerUnavailableMaxTries;
                                        exceptionSleepInitialMs      = httpWorkerConfig.downloadErrorServerUnavailableSleepInitialMs;
                                        exceptionSleepMaxMs          = httpWorkerConfig.downloadErrorServerUnavailableSleepMaxMs;
                                        exceptionSleepMultiplicator  = httpWorkerConfig.downloadErrorServerUnavailableSleepMultiplicator;
                                    }
                                    else
                                    if (httpStatusCode == HttpStatusCode.TooManyRequests)
                                    {
                                        forceRecoveryNoMaxTriesCheck = false;
                                        exceptionMaxTries            = httpWorkerConfig.downloadErrorTooManyRequestsMaxTries;
                                        exceptionSleepInitialMs      = httpWorkerConfig.downloadErrorTooManyRequestsSleepInitialMs;
                                        exceptionSleepMaxMs          = httpWorkerConfig.downloadErrorTooManyRequestsSleepMaxMs;
                                        exceptionSleepMultiplicator  = httpWorkerConfig.downloadErrorTooManyRequestsSleepMultiplicator;
                                    }
                                    else
                                    if (httpStatusCode == HttpStatusCode.BadGateway)
                                    {
                                        forceRecoveryNoMaxTriesCheck = false;
                                        exceptionMaxTries            = httpWorkerConfig.downloadErrorBadGatewayMaxTries;
                                        exceptionSleepInitialMs      = httpWorkerConfig.downloadErrorBadGatewaySleepInitialMs;
                                        exceptionSleepMaxMs          = httpWorkerConfig.downloadErrorBadGatewaySleepMaxMs;
                                        exceptionSleepMultiplicator  = httpWorkerConfig.downloadErrorBadGatewaySleepMultiplicator;
                                    }
                                    else
                                    if (httpStatusCode == HttpStatusCode.GatewayTimeout ||
                                        httpStatusCode == (HttpStatusCode)524 ||
                                        httpStatusCode == (HttpStatusCode)522)
                                    {
                                        forceRecoveryNoMaxTriesCheck = false;
                                        exceptionMaxTries            = httpWorkerConfig.downloadErrorGatewayTimeoutMaxTries;
                                        exceptionSleepInitialMs      = httpWorkerConfig.downloadErrorGatewayTimeoutSleepInitialMs;
                                        exceptionSleepMaxMs          = httpWorkerConfig.downloadErrorGatewayTimeoutSleepMaxMs;
                                        exceptionSleepMultiplicator  = httpWorkerConfig.downloadErrorGatewayTimeoutSleepMultiplicator;
                                    }
                                    else
                                    if (httpStatusCode == (HttpStatusCode)599)
                                    {
                                        forceRecoveryNoMaxTriesCheck = false;
                                        exceptionMaxTries            = httpWorkerConfig.downloadErrorNetworkConnectTimeoutMaxTries;
                                        exceptionSleepInitialMs      = httpWorkerConfig.downloadErrorNetworkConnectTimeoutSleepInitialMs;
                                        exceptionSleepMaxMs          = httpWorkerConfig.downloadErrorNetworkConnectTimeoutSleepMaxMs;
                                        exceptionSleepMultiplicator  = httpWorkerConfig.downloadErrorNetworkConnectTimeoutSleepMultiplicator;
                                    }
                                    else
                                    if (httpStatusCode == (HttpStatusCode)590)
                                    {
                                        // Near Live Maintenance.
                                        forceRecoveryNoMaxTriesCheck = false;
                                        exceptionMaxTries            = httpWorkerConfig.downloadError590MaxTries;
                                        exceptionSleepInitialMs      = httpWorkerConfig.downloadError590SleepInitialMs;
                                        exceptionSleepMaxMs          = httpWorkerConfig.downloadError590SleepMaxMs;
                                        exceptionSleepMultiplicator  = httpWorkerConfig.downloadError590SleepMultiplicator;
                                    }
                                    else
                                    if (httpStatusCode == HttpStatusCode.RequestTimeout)
                                    {
                                        forceRecoveryNoMaxTriesCheck = false;
                                        exceptionMaxTries            = httpWorkerConfig.downloadErrorRequestTimeoutMaxTries;
                                        exceptionSleepInitialMs      = httpWorkerConfig.downloadErrorRequestTimeoutSleepInitialMs;
                                        exceptionSleepMaxMs          = httpWorkerConfig.downloadErrorRequestTimeoutSleepMaxMs;
                                        exceptionSleepMultiplicator  = httpWorkerConfig.downloadErrorRequestTimeoutSleepMultiplicator;
                                    }
                                    else
                                    if (httpStatusCode == HttpStatusCode.Forbidden)
                                    {
                                        forceRecoveryNoMaxTriesCheck = false;
                                        exceptionMaxTries            = httpWorkerConfig.downloadErrorForbiddenMaxTries;
                                        exceptionSleepInitialMs      = httpWorkerConfig.downloadErrorForbiddenSleepInitialMs;
                                        exceptionSleepMaxMs          = httpWorkerConfig.downloadErrorForbiddenSleepMaxMs;
                                        exceptionSleepMultiplicator  = httpWorkerConfig.downloadErrorForbiddenSleepMultiplicator;
                                    }
                                    else
                                    if (httpStatusCode == HttpStatusCode.Unauthorized)
                                    {
                                        DraritixTrace.WriteLine(owner, executionOptions, "A web exception occurred: " + eInner.Message + ".", "itgenhbr016", LoggingLevel.Info, partitionCode: partitionCode, objectName: objectName, executionProviderName: Name, executionNodeName: DataContainerAlias);
                                        forceRecoveryNoMaxTriesCheck = false;
                                        exceptionMaxTries            = httpWorkerConfig.downloadErrorUnauthorizedMaxTries;
                                        exceptionSleepInitialMs      = httpWorkerConfig.downloadErrorUnauthorizedSleepInitialMs;
                                        exceptionSleepMaxMs          = httpWorkerConfig.downloadErrorUnauthorizedSleepMaxMs;
                                        exceptionSleepMultiplicator  = httpWorkerConfig.downloadErrorUnauthorizedSleepMultiplicator;
                                    }
                                    else
                                    if (httpStatusCode == HttpStatusCode.NotImplemented)
                                    {
                                        DraritixTrace.WriteLine(owner, executionOptions, "A web exception occurred: " + eInner.Message + ".", "itgenhbr017", LoggingLevel.Info, partitionCode: partitionCode, objectName: objectName, executionProviderName: Name, executionNodeName: DataContainerAlias);
                                        forceRecoveryNoMaxTriesCheck = true;
                                        exceptionMaxTries            = httpWorkerConfig.downloadErrorNotImplementedMaxTries;
                                        exceptionSleepInitialMs      = httpWorkerConfig.downloadErrorNotImplementedSleepInitialMs;
                                        exceptionSleepMaxMs          = httpWorkerConfig.downloadErrorNotImplementedSleepMaxMs;
                                        exceptionSleepMultiplicator  = httpWorkerConfig.downloadErrorNotImplementedSleepMultiplicator;
                                    }
                                    else
                                    if (httpStatusCode == HttpStatusCode.UnprocessableEntity)
                                    {
                                        forceRecoveryNoMaxTriesCheck = true;
                                        DraritixTrace.WriteLine(owner, executionOptions, "A web exception occurred: " + eInner.Message + ".", "itgenhbr018", LoggingLevel.Info, partitionCode: partitionCode, objectName: objectName, executionProviderName: Name, executionNodeName: DataContainerAlias);
                                        exceptionMaxTries            = httpWorkerConfig.downloadErrorUnprocessableEntityMaxTries;
                                        exceptionSleepInitialMs      = httpWorkerConfig.downloadErrorUnprocessableEntitySleepInitialMs;
                                        exceptionSleepMaxMs          = httpWorkerConfig.downloadErrorUnprocessableEntitySleepMaxMs;
                                        exceptionSleepMultiplicator  = httpWorkerConfig.downloadErrorUnprocessableEntitySleepMultiplicator;
                                    }
                                    else
                                    if (httpStatusCode == HttpStatusCode.BadRequest)
                                    {
                                        // Interesting for Exact on Premise/on Linux where large response results in a bad request while
                                        // still starting the transfer.

                                        TimeSpan
                                            totalDuration = DateTime.UtcNow - startCurrentTryUtc;

                                        // A 400 after more than 15 seconds of the current try is
                                        // retried under the bad-request budget. A quicker 400 gets
                                        // a budget of one try, so the check below finds
                                        // triesCurrent not below 1 and the original exception is
                                        // rethrown unchanged. For example, a 400 after 20 s may
                                        // retry, while a 400 after 3 s ends the call.
                                        if (totalDuration.TotalSeconds > 15)
                                        {
                                            forceRecoveryNoMaxTriesCheck = false;
                                            exceptionMaxTries = httpWorkerConfig.downloadErrorBadRequestMaxTries;
                                            exceptionSleepInitialMs = httpWorkerConfig.downloadErrorBadRequestSleepInitialMs;
                                            exceptionSleepMaxMs = httpWorkerConfig.downloadErrorBadRequestSleepMaxMs;
                                            exceptionSleepMultiplicator = httpWorkerConfig.downloadErrorBadRequestSleepMultiplicator;
                                        }
                                        else
                                        {
                                            forceRecoveryNoMaxTriesCheck = true;
                                            exceptionMaxTries = 1;
                                            exceptionSleepInitialMs = 0;
                                            exceptionSleepMaxMs = 0;
                                            exceptionSleepMultiplicator = 1;
                                        }
                                    }
                                    else if (
                                        invanetiveHttpException is { TransportStatus: WebExceptionStatus.Timeout }
                                        )
                                    {
                                        // Reached when no listed status matched and the transport
                                        // reports a timeout; the trace includes the timeout used
                                        // for this try.
                                        forceRecoveryNoMaxTriesCheck = false;
                                        DraritixTrace.WriteLine(owner, executionOptions, $"A web timeout exception occurred (timeout {timeoutMsToUse:N0} ms): {invanetiveHttpException?.Message}.", "itgenhbr019", LoggingLevel.Info, durationMs: timeoutMsToUse, providerName: Name, tableName: objectName, partitionCode: partitionCode, dataContainerAlias: DataContainerAlias);
                                        exceptionMaxTries            = httpWorkerConfig.downloadErrorTimeoutMaxTries;
                                        exceptionSleepInitialMs      = httpWorkerConfig.downloadErrorTimeoutSleepInitialMs;
                                        exceptionSleepMaxMs          = httpWorkerConfig.downloadErrorTimeoutSleepMaxMs;
                                        exceptionSleepMultiplicator  = httpWorkerConfig.downloadErrorTimeoutSleepMultiplicator;
                                    }
                                    else
                                    {
                                        // Unknown web exception.
                                        forceRecoveryNoMaxTriesCheck = true;
                                        // Any other HTTP failure, including one without a status
                                        // code, uses the generic web-exception budget and the
                                        // system exception type.
                                        DraritixTrace.WriteLine(owner, executionOptions, "A web exception occurred: " + eInner.Message + ".", "itgenhbr020", LoggingLevel.Info, partitionCode: partitionCode, objectName: objectName, executionProviderName: Name, executionNodeName: DataContainerAlias);
                                        exceptionMaxTries            = httpWorkerConfig.downloadErrorWebExceptionMaxTries;
                                        exceptionSleepInitialMs      = httpWorkerConfig.downloadErrorWebExceptionSleepInitialMs;
                                        exceptionSleepMaxMs          = httpWorkerConfig.downloadErrorWebExceptionSleepMaxMs;
                                        exceptionSleepMultiplicator  = httpWorkerConfig.downloadErrorWebExceptionSleepMultiplicator;
                                    }
                                    break;
                                }
                            
                            // A JSON parsing failure is retried under its own budget and reported
                            // with the SQL exception type.
                            case JsonException jsonException:
                                DraritixTrace.WriteLine(owner, executionOptions, $"A JSON exception occurred: {eInner.Message}.", "itgenhbr021", LoggingLevel.Info, partitionCode: partitionCode, objectName: objectName, executionProviderName: Name, executionNodeName: DataContainerAlias);
                                forceRecoveryNoMaxTriesCheck = false;
                                exceptionMaxTries            = httpWorkerConfig.downloadErrorJsonExceptionMaxTries;
                                exceptionSleepInitialMs      = httpWorkerConfig.downloadErrorJsonExceptionSleepInitialMs;
                                exceptionSleepMaxMs          = httpWorkerConfig.downloadErrorJsonExceptionSleepMaxMs;
                                exceptionSleepMultiplicator  = httpWorkerConfig.downloadErrorJsonExceptionSleepMultiplicator;
                                break;

                            default:
                                {
                                    // Anything unmatched is traced with a simplified type name and
                                    // uses the other-exception budget.
                                    string exceptionTypeName = DataBasicUtility.GetSimplifiedTypeName(owner, executionOptions, eInner.GetType());
                                    DraritixTrace.WriteLine(owner, executionOptions, $"An other exception occurred of type '{exceptionTypeName}': {eInner.Message}.", "itgenhbr022", LoggingLevel.Info, partitionCode: partitionCode, objectName: objectName, executionProviderName: Name, executionNodeName: DataContainerAlias);
                                    forceRecoveryNoMaxTriesCheck = true;
                                    exceptionMaxTries            = httpWorkerConfig.downloadErrorOtherExceptionMaxTries;
                                    exceptionSleepInitialMs      = httpWorkerConfig.downloadErrorOtherExceptionSleepInitialMs;
                                    exceptionSleepMaxMs          = httpWorkerConfig.downloadErrorOtherExceptionSleepMaxMs;
                                    exceptionSleepMultiplicator  = httpWorkerConfig.downloadErrorOtherExceptionSleepMultiplicator;
                                }
                                break;
                        }

                        // The wait is shared with the OAuth path. A first failure starts at this
                        // kind's initial wait plus variation; a carried-over wait smaller than
                        // that initial is raised to it, and a larger one is kept. With an initial
                        // of 2,000 ms and a carried wait of 4,000 ms, the next sleep stays 4,000
                        // ms.
                        if (sleepTimeNext == null)
                        {
                            sleepTimeNext = (int)(exceptionSleepInitialMs * (1.0 + HttpWorker.NextTimeVariationOnExceptionFactor()));
                        } else
                        if (sleepTimeNext < exceptionSleepInitialMs)
                        {
                            sleepTimeNext = exceptionSleepInitialMs;
                        }

                        // triesCurrent counts the tries already made. With a budget of 3, initial
                        // 2,000 ms (no variation) and multiplicator 1.5, tries 1 and 2 are
                        // followed by waits of 2,000 and 3,000 ms, and the third failure goes to
                        // the else branch.
                        if (triesCurrent < exceptionMaxTries)
                        {
                            // Wait before trying again.
                            string messageCode;

                            // Tries one to five each get their own message code; the sixth and all
                            // later tries share one.
                            switch (triesCurrent)
                            {
                                case 1: messageCode = "itgenexl326";break;
                                case 2: messageCode = "itgenexl327";break;
                                case 3: messageCode = "itgenexl328";break;
                                case 4: messageCode = "itgenexl329";break;
                                case 5: messageCode = "itgenexl330";break;
                                default: messageCode = "itgenexl331";break;
                            } 

                            // A new id for each retry. It appears in the message and as parameter2
                            // of the reported exception, which links the trace line to the report.
                            Guid
                                uuid7 = Uuid7Utility.CreateNew();

                            // The translated text receives the partition, elapsed milliseconds,
                            // anonymized URL, call-safe name, next wait, try number, maximum
                            // tries, the id and the exception, in that argument order.
                            string errorMessageToUse = Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_try_again_on_failing_par9").FormatSafe(
                                    partitionCode,
                                    (DateTime.UtcNow - startFirstTryUtc).TotalMilliseconds,
                                    HttpHelper.AnonymizeUrl(owner, executionOptions, absoluteUrl, false),
                                    objectDefinition?.CallSafeName,
                                    sleepTimeNext,
                                    triesCurrent,
                                    exceptionMaxTries,
                                    uuid7,
                                    eInner
                                    );

                            Exception
                                resultingException;

                            // This choice affects only the type of the reported exception; both
                            // types carry the same message, try number, id and inner exception.
                            if (forceRecoveryNoMaxTriesCheck)
                            {
                                resultingException = new DraritixSystemException(owner, executionOptions, messageCode, errorMessageToUse, parameter1: triesCurrent.ToString(), innerException: eInner, parameter2: uuid7.ToString());
                            }
                            else
                            {
                                resultingException = new DraritixSqlException(owner, executionOptions, messageCode, errorMessageToUse, parameter1: triesCurrent.ToString(), innerException: eInner, parameter2: uuid7.ToString());
                            }

                            DraritixTrace.WriteLine(owner, executionOptions, errorMessageToUse, "itgenhbr023", LoggingLevel.Info, partitionCode: partitionCode, objectName: objectName, executionProviderName: Name, executionNodeName: DataContainerAlias);
                            // The retry is reported through the manager at Info level. The
                            // exception built here is handed over for reporting, not thrown by
                            // this method.
                            Manager.HandleUnexpectedException(owner, executionOptions, null, resultingException, false, null, false, null, LoggingLevel.Info, null, null, null, this);

                            // sleepTimeNext always has a value here because the block above
                            // assigned it; the fallback of 0 only satisfies the nullable type.
                            double 
                                sleepTime = sleepTimeNext ?? 0;

                            DraritixTrace.WriteLine(owner, executionOptions, $"Sleep on OData get for {sleepTime:N0} ms.", "itgenhbr024", LoggingLevel.Warning, null, null, sleepTime, partitionCode: partitionCode, objectName: objectName, executionProviderName: Name, executionNodeName: DataContainerAlias);
                            ThreadUtility.Sleep(owner, executionOptions, sqlExecutionStep, sleepTime, "itgenhbr134", "rate limit exact online xml api",  partitionCode: partitionCode);
                            totalSleepTimeMs += sleepTime;

                            // Grows the wait and truncates it to an integer, then caps it at this
                            // kind's maximum. For example, 3,000 ms times 1.5 gives 4,500 ms,
                            // which becomes 4,000 ms if that is the maximum.
                            sleepTimeNext = (int)(sleepTimeNext.Value * exceptionSleepMultiplicator);

                            if (sleepTimeNext > exceptionSleepMaxMs)
                            {
                                sleepTimeNext = exceptionSleepMaxMs;
                            }

                            // Re-authenticates before every generic retry. Its result is not used,
                            // and a failure is only traced, so the next try still runs.
                            try
                            {
                                Reauthenticate(owner, executionOptions, sqlExecutionStep);
                            }
                            catch (Exception e)
                            {
                                DraritixTrace.WriteLine(owner, executionOptions, $"Re-authentication during exception handling failed, ignore till next try: {e}", "itgenhbr025", LoggingLevel.Info, partitionCode: partitionCode, objectName: objectName, executionProviderName: Name, executionNodeName: DataContainerAlias);
                            }
                        }
                        else
                        {
                            // A single-try budget, such as the one for a quick BadRequest,
                            // rethrows the original exception instead of wrapping it.
                            if (exceptionMaxTries == 1)
                            {
                                throw;
                            }

                            string messageCode;
                            TimeSpan
                                totalDuration = DateTime.UtcNow - startFirstTryUtc;
                            // A ValidationException passes its own message code on to the wrapper;
                            // any other exception gets a fixed code.
                            switch (eInner)
                            {
                                case ValidationException validationException:
                                    messageCode   = validationException.MessageCode;
                                    break;
                                default:
                                    messageCode = "itgenexl332"; 
                                    break;
                            }

                            // The final error puts the current UTC time in its message and adds a
                            // hint with the try count, the whole seconds elapsed and the
                            // translated commercial name. The original exception becomes the inner
                            // exception, and the absolute URL is passed as parameter1.
                            throw new ValidationException(owner, executionOptions, messageCode,
                                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_odata_crash_msg_par1").FormatSafe(DateTime.UtcNow),
                                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_odata_crash_hint_par3").FormatSafe(triesCurrent, Math.Truncate(totalDuration.TotalSeconds), Helpers.Translations.GetTranslation(owner, executionOptions, CommercialName)),
                                innerException: eInner, parameter1: absoluteUrl
                            );
                        }

                    }
                }
            } while (continueOAuthRetry);

            // Reached only if the loop condition becomes false without a return or a throw inside
            // the loop.
            throw new DraritixSystemException(owner, executionOptions, "itgenexl236", "Internal error! Action did not succeed, but no error.");
        }
    }
}
