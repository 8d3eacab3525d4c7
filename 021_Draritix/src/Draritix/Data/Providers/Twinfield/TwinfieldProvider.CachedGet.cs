/*
 * Reads the text body of a GET request to the provider's API, looking first in the in-memory HTTP
 * response cache, then in the disk cache, and sending the request through HttpWorker only when
 * neither gives a hit. Both lookups and both stores use one cache key built from the absolute URL,
 * so a body stored here can be found by a later call with the same inputs. Non-blank responses are
 * stored in memory and on disk when the cache settings and the CanStore checks allow it, after an
 * OAuth-capable provider has confirmed the response came from the requested URL. Failures are
 * tagged in the exception's Data and then either re-authenticate and sleep (OAuth errors), retry
 * with per-category try limits and growing sleeps from HttpWorkerConfig (recoverable errors), or
 * are rethrown. One backoff value, secondsToWait, carries over between tries of both kinds, so
 * waits keep growing across mixed failures.
 */
using Draritix.Basics;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData;
using Draritix.Data.Providers.Soap;
using Microsoft.Net.Http.Headers;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using ExecutionOptions = Draritix.Basics.ExecutionOptions;

namespace Draritix.Data.Providers.Twinfield;

public partial class TwinfieldProvider
  : SoapWithOAuthProvider
{
  /// <summary>
  /// Returns the response text or throws; a blank body is returned as is. The three return paths
  /// each set errorProcessingInstructions to null. executionStatistics comes from whichever cache
  /// lookup hit or from HttpWorker.DoRequest on the last try. credentials reach only the two cache
  /// lookups; the live request gets its authentication from AddAuthenticationToRequest instead.
  /// allowRetryOnOAuthException only gates the re-authenticate-and-sleep branch in the catch; with
  /// it false, OAuth failures go through the recoverable classification like any other exception.
  /// </summary>
  private string? GetPayloadDetail(        GlobalState         owner,
                                           ExecutionOptions?   executionOptions,
                                           SqlExecutionStep    sqlExecutionStep,
                                           string              relativeUrl,
                                           string?             mimeType,
                                           ObjectDefinition?   objectDefinition,
                                           QueryObject?        queryObjectFilter,
                                           string              dataBindingPartitionCode,
                                           CacheSettings?      cacheSettings,
                                           string?             requestScopeType,
                                           bool                allow404,
                                           bool                allowRetryOnOAuthException,
                                           ParameterList?      credentials,
                                           out ExecutionStatistics
                                                               executionStatistics,
                                           out ODataErrorProcessingInstructions
                                                               errorProcessingInstructions
    ) {
    // The configuration is read once, so every try of this call uses the same timeouts, try
    // limits, sleep settings and compression levels, even if the provider's HttpWorkerConfig
    // property changes while retries are sleeping.
    HttpWorkerConfig httpWorkerConfig = this.HttpWorkerConfig;

    // The settings are needed even when caching is off, because the retrieve and store flags below
    // are read from them. A null value fails here, before any URL is built or any request is sent.
    if (cacheSettings == null)
      throw new DraritixSystemException(owner,
                                         executionOptions,
                                         "itgenodr015",
                                         "Cache settings missing.",
                                         null);

    // Joins relativeUrl to the API base URL with its trailing slash trimmed, which keeps the join
    // from producing a double slash. This value feeds the cache key and both cache lookups. Each
    // try rebuilds the URL on its own, but the key stays tied to this first value.
    string relativeUrlAbsoulte           = HttpWorker.MakeUrlAbsolute(relativeUrl,
                                                                      GetApiBaseUrlTrimSlash(owner,
                                                                                             executionOptions,
                                                                                             objectDefinition
                                                                                            )
                                                                     );
    // The key comes from the IHttpBasedProvider implementation of GetResultCacheId, called through
    // the interface on this instance. The absolute URL is passed twice. Memory lookup, disk
    // lookup, both stores and DoRequest all get this same string, so changing any argument here
    // changes which stored answers the lookups can find.
    string cachingKey                    = ((Draritix.Data.Providers.Http.IHttpBasedProvider)this).GetResultCacheId(owner,
                                                 executionOptions,
                                                            sqlExecutionStep,
                                                 cacheSettings,
                                                            relativeUrlAbsoulte,
                                                            objectDefinition,
                                                            dataBindingPartitionCode,
                                                            DataContainerId,
                                                 null,
                                                 null,
                                                 requestScopeType,
                                                 relativeUrlAbsoulte,
                                                            true
                                                           );
    // Uses the caller's request scope when it has text; otherwise falls back to the object
    // definition's full qualified name. Example: requestScopeType "" with a null objectDefinition
    // gives null. The resolved value goes to the disk lookup, the traces and the cache objects.
    // The raw requestScopeType goes to the memory lookup, DoRequest and the disk store.
    string? requestScopeTypeResolved     = (string.IsNullOrEmpty(requestScopeType))
                                             ? objectDefinition?.GetFullQualifiedName(owner,
                                                                             executionOptions,
                                                                             sqlExecutionStep
                                                                            )
                                             : requestScopeType;

    // Only reading is switched here. Writing uses StoreAnswerInHttpMemoryCache and
    // StoreAnswerInDiskCache further down, so a call can skip reading a cache and still refresh it
    // with a new answer.
    bool alowRetrieveFromHttpMemoryCache = cacheSettings.AllowRetrieveFromHttpMemoryCache;
    bool alowRetrieveFromDiskCache       = cacheSettings.AllowRetrieveFromDiskCache;
    // This GET has no body. The null is passed to both cache lookups and to DoRequest, so all
    // three see the same request shape when they match or record the request.
    string? requestBody                  = null;

    // A memory hit ends the call at once. No request is sent, the disk cache is not consulted and
    // nothing is stored. executionStatistics then comes from the lookup. The answer must be
    // younger than RetrieveFromHttpMemoryCacheMaxAgeSec to count as a hit.
    if (alowRetrieveFromHttpMemoryCache
         && HttpWorker.TryGetHttpFromMemoryCache(owner,
                                                       executionOptions,
                                                       sqlExecutionStep,
                                                       this,
                                                       objectDefinition,
                                                       credentials,
                                                       requestScopeType,
                                                       requestBody,
                                                       cachingKey,
                                                       cacheSettings.RetrieveFromHttpMemoryCacheMaxAgeSec,
                                                       relativeUrlAbsoulte,
                                                       DataContainerId,
                                                       out HttpResponseCacheObject? httpResponseCacheObject,
                                                out executionStatistics
                                                      )
       ) {
      errorProcessingInstructions = null;

      // The null-forgiving operator relies on the Try pattern: a true result is taken to mean the
      // cache object was filled.
      return httpResponseCacheObject!.GetResponseTextBody(owner,
                                                          executionOptions
                                                         );
    }

    // Reached only after a memory miss or with memory retrieval off. A disk hit is returned
    // straight away and is not copied into the memory cache here, so the next call with the same
    // key reads from disk again unless something else fills memory.
    if (alowRetrieveFromDiskCache
         && HttpWorker.TryGetHttpFromDiskCache(owner,
                                                     executionOptions,
                                                     sqlExecutionStep,
                                                     this,
                                                     objectDefinition,
                                                     credentials,
                                                     requestScopeType,
                                                     requestBody,
                                                     cacheSettings,
                                                     cachingKey,
                                                     relativeUrlAbsoulte,
                                                     DataContainerId,
                                                     DataContainerAlias,
                                                     true,
                                                     dataBindingPartitionCode,
                                                     requestScopeTypeResolved,
                                                     out HttpResponseCacheObject? httpResponseCacheObject2,
                                              out executionStatistics
                                                    )
       ) {
      errorProcessingInstructions = null;

      return httpResponseCacheObject2!.GetResponseTextBody(owner,
                                                           executionOptions
                                                          );
    }

    // The two flags below are only shown in the try trace next to the retrieve flags.
    bool      memoryCacheHit           = false;
    bool      parametersDeniedButRetry = false;
    // Counts tries starting from 1 on the first pass. It is compared against each category's max
    // tries and against PageSize in the OAuth branch, and it picks the message code of a retry
    // report.
    int       try1                     = 0;
    // Stays null until the first handled failure. It holds the value passed to the sleep calls as
    // milliseconds, and it is grown and capped after each sleep.
    double?   secondsToWait            = null;
    // Start of the whole retry process, used for the total duration in retry reports, the final
    // ValidationException and the non-recoverable trace.
    DateTime  processStart             = DateTime.UtcNow;
    // Reset at the start of every try, so the BadRequest branch measures only how long the failing
    // try took.
    DateTime  loopStart                = DateTime.UtcNow;
    // The loop condition. It is changed only by the result of Reauthenticate in the OAuth branch,
    // and a false result is followed by an immediate rethrow.
    bool      allowRetry               = true;
    // Passed to DoRequest as its timeout-retry bounds. Building the request uses the same two
    // config values separately, together with the try number.
    long      retryOnTimeoutInitialMs  = httpWorkerConfig.HttpGetTimeoutMs;
    long      retryOnTimeoutMaxMs      = httpWorkerConfig.HttpGetTimeoutMaxOnRetryMs;

    do {
      // Cancellation is checked before each try, including the try after a backoff sleep. It sits
      // outside the inner try block, so the cancellation exception escapes without the Data tags
      // and retry handling below. A null executionOptions skips the check.
      executionOptions?.CancellationToken.ThrowIfCancellationRequested();
      loopStart = DateTime.UtcNow;

      try1++;

      // Declared outside the try so the catch can tag and log them. absoulteUrl stays null if
      // building it throws, and request stays null if anything fails before GetHttpGetRequest
      // returns, which makes the timeout trace show no timeout.
      string?      absoulteUrl     = null;
      IDraritixHttpRequest? request = null;

      try {
        // Recomputed on every try from the current API base URL. The cache key still uses the URL
        // computed before the loop.
        absoulteUrl = HttpWorker.MakeUrlAbsolute(relativeUrl,
                                                 GetApiBaseUrlTrimSlash(owner,
                                                                        executionOptions,
                                                                        objectDefinition
                                                                       )
                                                );

        DraritixTrace.WriteLine(owner,
                                executionOptions,
                                $"Get data in try #{try1:N0} from URL '{HttpHelper.AnonymizeUrl(owner, executionOptions, absoulteUrl, false)}'. Disk cache: {parametersDeniedButRetry}/{alowRetrieveFromDiskCache}, memory cache {memoryCacheHit}/{alowRetrieveFromHttpMemoryCache}.",
                                "itgentfr063",
                                Draritix.Basics.LoggingLevel.Debug,
                                null,
                                null,
                                null,
                                try1,
                                null,
                                null,
                                requestScopeTypeResolved,
                                dataBindingPartitionCode
                               );

        // Validation runs before a request is built. A rejected URL throws into the catch below
        // and is classified like any other failure, so whether it is retried depends on how its
        // exception tree answers IsRecoverable.
        HttpWorker.ValidateUrl(owner,
                               executionOptions,
                               httpWorkerConfig,
                               absoulteUrl
                              );

        // A new request is built on every try. The try number and the initial and maximum GET
        // timeouts are passed so the helper can set this try's timeout. MaxAcceptedUrlLength
        // limits the URL, and the provider's own HttpClient is used.
        request = HttpHelper.GetHttpGetRequest(owner,
                                               executionOptions,
                                               Manager,
                                               absoulteUrl,
                                               mimeType,
                                               null,
                                               httpWorkerConfig.HttpGetTimeoutMs,
                                               httpWorkerConfig.HttpGetTimeoutMaxOnRetryMs,
                                               try1,
                                               false,
                                               null,
                                               true,
                                               false,
                                               httpWorkerConfig.MaxAcceptedUrlLength,
                                               null,
                                               GetHttpClient(owner, executionOptions),
                                               Name
                                              );

        // Authentication goes on after the request is built and before it is sent. The request is
        // rebuilt each try, so credentials renewed by Reauthenticate in the catch are picked up on
        // the next pass.
        AddAuthenticationToRequest(owner,
                                         executionOptions,
                                         sqlExecutionStep,
                                         request
                                         );

        // Sends the request as a READ action with a new Guid per try, the cache key and the
        // timeout-retry bounds. It fills executionStatistics and errorProcessingInstructions. The
        // instructions it returns are overwritten with null before the successful return below.
        string responseTextBody = HttpWorker.DoRequest(owner,
                                                       executionOptions,
                                                       sqlExecutionStep,
                                                       this,
                                                       "READ",
                                                       request,
                                                       absoulteUrl,
                                                       objectDefinition,
                                                       queryObjectFilter,
                                                       dataBindingPartitionCode,
                                                       requestScopeType,
                                                       null,
                                                       true,
                                                       true,
                                                       null,
                                                       Guid.NewGuid(),
                                                       true,
                                                       null,
                                                       retryOnTimeoutInitialMs,
                                                       retryOnTimeoutMaxMs,
                                                       cachingKey,
                                                       requestBody,
                                                       null,
                                                       out executionStatistics,
                                                       out errorProcessingInstructions
                                                      );

        // A null, empty or whitespace-only body is still returned, but it skips the URL check and
        // both stores. This keeps blank answers out of the caches.
        bool weHaveABody = !string.IsNullOrWhiteSpace(responseTextBody);

        // Only providers that support OAuth compare the answering URL with the requested one.
        if (weHaveABody
             && SupportsOAuthAuthentication
           ) {
          string? returnUrl2 = executionStatistics.ReturnUrl;

          // This is an exact string comparison, so a trailing slash or a different query string
          // counts as a mismatch, and so does a null ReturnUrl. The exception is thrown inside the
          // try, so the catch below tags it and classifies it like any other failure.
          if (absoulteUrl != returnUrl2) {
            DraritixSystemException urlsDifferException =
              new DraritixSystemException(owner,
                                           executionOptions,
                                           "itgentfr025",
                                           $"Answer was returned by a different URL as requested. Request to '{absoulteUrl}' gave response from '{returnUrl2}'.",
                                           null
                                          );

            // Keeps the answering URL on the exception so callers and logs can see where the
            // response came from.
            urlsDifferException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-get-bytes-return-url", returnUrl2, false);

            throw urlsDifferException;
          }
        }

        // Storing in memory needs three things: a non-blank body, the store flag, and
        // CanStoreAnswerInHttpMemoryCache accepting this body and its statistics. The memory and
        // disk stores are decided independently, so one answer can land in both.
        if (weHaveABody
             && (cacheSettings.StoreAnswerInHttpMemoryCache)
             && CanStoreAnswerInHttpMemoryCache(owner,
                                                      executionOptions,
                                                      sqlExecutionStep,
                                                      responseTextBody,
                                                      executionStatistics
                                                     )
           ) {
          // The cache object records the body, headers, answering URL, content type, status code,
          // the current user's log-on code, the partition and the resolved scope, under the same
          // key the lookups use. The compression level is the memory-cache setting.
          HttpResponseCacheObject responseHttpResponseCacheObject = new HttpResponseCacheObject(owner,
                                                                                                  executionOptions,
                                                                                                  responseTextBody,
                                                                                                  executionStatistics.Headers,
                                                                                                  executionStatistics.ReturnUrl,
                                                                                                  "GET",
                                                                                                  null,
                                                                                                  httpWorkerConfig.HttpMemoryCacheCompressionLevel,
                                                                                                  cachingKey,
                                                                                                  DataContainerId,
                                                                                                  GetUserLogOnCode(owner,
                                                                                                               executionOptions
                                                                                                              ),
                                                                                                  executionStatistics.ResponseContentType,
                                                                                                  executionStatistics.ResponseStatusCode,
                                                                                                  dataBindingPartitionCode,
                                                                                                  requestScopeTypeResolved,
                                                                                                  executionStatistics
                                                                                                 );

          HttpWorker.MemorizeInHttpMemoryCache(owner,
                                                     executionOptions,
                                                     sqlExecutionStep,
                                                     this,
                                                     responseHttpResponseCacheObject,
                                                     DataContainerId
                                                    );
        }

        // The disk store mirrors the memory store but uses the disk compression level and the disk
        // CanStore check. It also passes HttpDiskCacheIgnoreWriteErrors, along with the provider
        // name and the container alias, to MemorizeInHttpDiskCache.
        if (weHaveABody
             && (cacheSettings.StoreAnswerInDiskCache)
             && CanStoreAnswerInHttpDiskCache(owner,
                                                    executionOptions,
                                                    sqlExecutionStep,
                                                    responseTextBody,
                                                    executionStatistics
                                                   )
           ) {
          HttpResponseCacheObject responseHttpResponseCacheObject = new HttpResponseCacheObject(owner,
                                                                                                  executionOptions,
                                                                                                  responseTextBody,
                                                                                                  executionStatistics.Headers,
                                                                                                  executionStatistics.ReturnUrl,
                                                                                                  "GET",
                                                                                                  null,
                                                                                                  httpWorkerConfig.HttpDiskCacheCompressionLevel,
                                                                                                  cachingKey,
                                                                                                  DataContainerId,
                                                                                                  GetUserLogOnCode(owner,
                                                                                                               executionOptions
                                                                                                              ),
                                                                                                  executionStatistics.ResponseContentType,
                                                                                                  executionStatistics.ResponseStatusCode,
                                                                                                  dataBindingPartitionCode,
                                                                                                  requestScopeTypeResolved,
                                                                                                  executionStatistics
                                                                                                 );

          HttpWorker.MemorizeInHttpDiskCache(owner,
                                                   executionOptions,
                                                   sqlExecutionStep,
                                                   this,
                                                   cacheSettings,
                                                   responseHttpResponseCacheObject,
                                                   Name,
                                                   DataContainerId,
                                                   DataContainerAlias,
                                                   httpWorkerConfig.HttpDiskCacheIgnoreWriteErrors,
                                                   true,
                                                   dataBindingPartitionCode,
                                                   objectDefinition,
                                                   requestScopeType
                                                  );
        }

        // Success clears the instructions, whatever DoRequest returned in them.
        errorProcessingInstructions = null;

        return responseTextBody;
      }
      catch (Exception ex)
      {
        // Each failed try tags the caught exception with the relative and absolute URL, the MIME
        // type and the try number before any decision is made. A rethrown exception therefore
        // carries where it failed and on which try.
        ex.Data.AddOrKeepUntyped(owner,
                                 executionOptions,
                                 "draritix-twinfield-get-relative-url",
                                 relativeUrl,
                                 false
                                );
        ex.Data.AddOrKeepUntyped(owner,
                                 executionOptions,
                                 "draritix-twinfield-get-absolute-url",
                                 absoulteUrl,
                                 false
                                );
        ex.Data.AddOrKeepUntyped(owner,
                                 executionOptions,
                                 "draritix-twinfield-get-mime-type",
                                 mimeType,
                                 false
                                );
        ex.Data.AddOrKeepUntyped(owner,
                                 executionOptions,
                                 "draritix-twinfield-get-tries",
                                 try1,
                                 false
                                );

        // This branch handles an OAuth exception anywhere in the chain while try1 is below
        // PageSize and allowRetryOnOAuthException is true. In every other case an OAuth exception
        // goes through the recoverable classification below.
        if (ex.IsSelfOrInnerOAuthException()
            && try1 < PageSize
            && allowRetryOnOAuthException
           ) {
          DraritixTrace.WriteLine(owner,
                                   executionOptions,
                                   $"OAuth Exception on GET; try to reauthenticate in try {try1:N0} out of {PageSize:N0}.",
                                   "itgentfr064",
                                   Draritix.Basics.LoggingLevel.Info,
                                   null,
                                   null,
                                   null,
                                   try1,
                                   null,
                                   null,
                                   requestScopeTypeResolved,
                                   dataBindingPartitionCode
                                  );

          // A false result from Reauthenticate rethrows the original OAuth exception with its tags
          // and leaves the loop. A true result keeps allowRetry true, so after the sleep the loop
          // runs another try with a freshly authenticated request.
          allowRetry = this.Reauthenticate(owner, executionOptions, sqlExecutionStep);

          if (!allowRetry) {
            throw;
          }

          // Always wait, so backoff to prevent hammering using the same user.
          long   retryOnUnauthorizedSleepInitialMs     = Offset;
          long   retryOnUnauthorizedSleepMaximumMs     = Limit;
          double retryOnUnauthorizedSleepMultiplicator = RetryDelayFactor;

          // On the first handled failure the wait is the initial value stretched by one random
          // variation. Example: Offset 1000 and a variation of 0.25 give (long)(1000 * 1.25) =
          // 1250. Later failures keep the grown value but raise it to at least Offset.
          if (!secondsToWait.HasValue) {
            secondsToWait = (long)(retryOnUnauthorizedSleepInitialMs
                                      * (1 + Draritix.Data.Providers.Http.HttpWorker.NextTimeVariationOnExceptionFactor())
                                  );
          }
          else {
            if (secondsToWait.Value < retryOnUnauthorizedSleepInitialMs)
              secondsToWait = retryOnUnauthorizedSleepInitialMs;
          }

          // The null-forgiving operator is backed by the branch above, which sets secondsToWait on
          // both paths.
          double sleepMs = secondsToWait!.Value;

          DraritixTrace.WriteLine(owner,
                                   executionOptions,
                                   $"Sleep on OAuth unauthorized for {sleepMs:N0} ms.",
                                   "itgentfr153",
                                   Draritix.Basics.LoggingLevel.Info,
                                   null,
                                   null,
                                   sleepMs,
                                   null,
                                   null,
                                   null,
                                   requestScopeTypeResolved,
                                   dataBindingPartitionCode
                                  );

          // The sleep is tagged with its message code, purpose, partition, scope and try number
          // for tracing.
          ThreadUtility.Sleep(owner,
                                             executionOptions,
                              sqlExecutionStep,
                              sleepMs,
                              "itgentfr218",
                              "rate limit twinfield api",
                              dataBindingPartitionCode,
                              requestScopeTypeResolved,
                              try1
                             );

          // The wait grows only after sleeping, so the current try sleeps the old value. Example:
          // 1250 times factor 2 gives 2500. With Limit 2000 the next wait is capped to 2000. The
          // int cast drops any fraction.
          secondsToWait = (int)(secondsToWait! * retryOnUnauthorizedSleepMultiplicator);

          if (secondsToWait > (double)retryOnUnauthorizedSleepMaximumMs)
          { secondsToWait = retryOnUnauthorizedSleepMaximumMs; }
        }
        else {
          // Walks the exception tree and takes the first exception whose IsRecoverable gives any
          // answer, true or false. Only that first answer counts. If it says false, a later
          // exception that would say true is ignored. If no exception answers, the result is
          // false.
          Exception? firstRecoverableException = ex.GetExceptionsInTree(owner, executionOptions)
                                                    .Where(kv => kv.IsRecoverable() != null)
                                                    .FirstOrDefault();

          bool isRecoverabableException = firstRecoverableException?.IsRecoverable() ?? false;

          // The chosen exception's type name, message code and verdict are stored on the outer
          // exception so a rethrown failure shows why it was or was not retried.
          ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-get-first-recoverable", firstRecoverableException?.GetType().Name, false);
          ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-get-first-recoverable-code", firstRecoverableException?.GetMessageCode(owner, executionOptions, "itgentfr277"), false);
          ex.Data.AddOrKeepUntyped(owner,
                                   executionOptions,
                                   "draritix-twinfield-get-first-recoverable-recoverable",
                                   isRecoverabableException,
                                   false
                                  );

          // Each category below sets four values: the total try limit, the initial sleep, the
          // sleep cap and the growth factor. The type tests run in order and the first match wins,
          // so a type that fits several patterns takes the earlier branch.
          if (isRecoverabableException) {
            bool   retryAllowed;
            int    downloadErrorJetExceptionMaxTries;
            double downloadErrorJetExceptionSleepInitialMs;
            double downloadErrorJetExceptionSleepMaxMs;
            double downloadErrorJetExceptionSleepMultiplicator;

            if (firstRecoverableException is SocketException socketException) {
              DraritixTrace.WriteLine(owner,
                                       executionOptions,
                                       $"A socket exception occurred: {socketException.SocketErrorCode}.",
                                       "itgentfr065",
                                       Draritix.Basics.LoggingLevel.Warning,
                                       null,
                                       null,
                                       null,
                                       null,
                                       null,
                                       null,
                                       requestScopeTypeResolved,
                                       dataBindingPartitionCode
                                      );

              // In every branch below, retryAllowed only picks the wrapper type that reports a
              // failed try to the manager: true gives a DraritixSystemException, false a
              // DraritixSqlException. It never stops the loop. Only the try limit at the check
              // further down and the throws decide whether another try happens.
              retryAllowed             = false;
              downloadErrorJetExceptionMaxTries           = httpWorkerConfig.downloadErrorSocketExceptionMaxTries;
              downloadErrorJetExceptionSleepInitialMs     = httpWorkerConfig.downloadErrorSocketExceptionSleepInitialMs;
              downloadErrorJetExceptionSleepMaxMs         = httpWorkerConfig.downloadErrorSocketExceptionSleepMaxMs;
              downloadErrorJetExceptionSleepMultiplicator = httpWorkerConfig.downloadErrorSocketExceptionSleepMultiplicator;
            }
            else if (firstRecoverableException is IOException) {
              DraritixTrace.WriteLine(owner,
                                       executionOptions,
                                       $"An I/O exception occurred: {ex.Message}.",
                                       "itgentfr066",
                                       Draritix.Basics.LoggingLevel.Warning,
                                       null,
                                       null,
                                       null,
                                       null,
                                       null,
                                       null,
                                       requestScopeTypeResolved,
                                       dataBindingPartitionCode
                                      );

              retryAllowed             = false;
              downloadErrorJetExceptionMaxTries           = httpWorkerConfig.downloadErrorIoExceptionMaxTries;
              downloadErrorJetExceptionSleepInitialMs     = httpWorkerConfig.downloadErrorIoExceptionSleepInitialMs;
              downloadErrorJetExceptionSleepMaxMs         = httpWorkerConfig.downloadErrorIoExceptionSleepMaxMs;
              downloadErrorJetExceptionSleepMultiplicator = httpWorkerConfig.downloadErrorIoExceptionSleepMultiplicator;
            }
            else if (firstRecoverableException is ApiOverloadException apiOverloadException) {
              DraritixTrace.WriteLine(owner,
                                       executionOptions,
                                       $"An API overload exception occurred: {ex.Message}.",
                                       "itgentfr154",
                                       Draritix.Basics.LoggingLevel.Warning,
                                       null,
                                       null,
                                       null,
                                       null,
                                       null,
                                       null,
                                       requestScopeTypeResolved,
                                       dataBindingPartitionCode
                                      );

              retryAllowed             = false;
              downloadErrorJetExceptionMaxTries           = httpWorkerConfig.downloadErrorTooManyRequestsMaxTries;
              downloadErrorJetExceptionSleepInitialMs     = Math.Max(httpWorkerConfig.downloadErrorTooManyRequestsSleepInitialMs,
                                                                     apiOverloadException.MinimumBackoffTimeMs
                                                                    );
              downloadErrorJetExceptionSleepMaxMs         = Math.Max(httpWorkerConfig.downloadErrorTooManyRequestsSleepMaxMs,
                                                                     apiOverloadException.MaximumBackoffTimeMs
                                                                    );
              downloadErrorJetExceptionSleepMultiplicator = httpWorkerConfig.downloadErrorTooManyRequestsSleepMultiplicator;
            }
            else if ((firstRecoverableException is DraritixHttpException)
                      || ((firstRecoverableException is ValidationException)
                           && (firstRecoverableException.InnerException is DraritixHttpException))
                    ) {
              // The status code can come from a DraritixHttpException that is thrown directly or
              // one wrapped as the inner exception of a ValidationException. Any other wrapper is
              // not unwrapped.
              DraritixHttpException? draritixHttpException = (firstRecoverableException as DraritixHttpException)
                                                               ?? (firstRecoverableException as ValidationException)?.
                                                                 InnerException as DraritixHttpException;
              // The payload is null when the unwrapped exception is missing or carries no
              // response. In that case the status trace and the status-code tag are skipped, and
              // the status code comes from the helper for a null payload.
              HttpWebResponsePayload? responsePayload        = draritixHttpException?.ResponsePayload;

              HttpStatusCode? statusCode = HttpHelper.GetHttpGetWebResponseStatusCode(owner, executionOptions, responsePayload);

              if (responsePayload != null) {
                DraritixTrace.WriteLine(owner,
                                         executionOptions,
                                         $"A web server exception occurred with status code '{responsePayload.StatusCode}': {firstRecoverableException.Message}.",
                                         "itgentfr155",
                                         Draritix.Basics.LoggingLevel.Warning,
                                         null,
                                         null,
                                         null,
                                         null,
                                         null,
                                         null,
                                         requestScopeTypeResolved,
                                         dataBindingPartitionCode
                                        );

                ex.Data.AddOrKeepUntyped(owner,
                                         executionOptions,
                                         "draritix-twinfield-get-status-code",
                                         statusCode,
                                         false
                                        );
              }

              // The status codes are tested in order. A code that matches none of them, and is not
              // a transport timeout, falls to the generic web-exception settings at the end.
              if (statusCode == HttpStatusCode.ServiceUnavailable) {
                retryAllowed             = false;
                downloadErrorJetExceptionMaxTries           = httpWorkerConfig.downloadErrorServerUnavailableMaxTries;
                downloadErrorJetExceptionSleepInitialMs     = httpWorkerConfig.downloadErrorServerUnavailableSleepInitialMs;
                downloadErrorJetExceptionSleepMaxMs         = httpWorkerConfig.downloadErrorServerUnavailableSleepMaxMs;
                downloadErrorJetExceptionSleepMultiplicator = httpWorkerConfig.downloadErrorServerUnavailableSleepMultiplicator;
              }
              else if (statusCode == HttpStatusCode.TooManyRequests) {
                retryAllowed                                = false;
                downloadErrorJetExceptionMaxTries           = httpWorkerConfig.downloadErrorTooManyRequestsMaxTries;
                downloadErrorJetExceptionSleepMultiplicator = httpWorkerConfig.downloadErrorTooManyRequestsSleepMultiplicator;

                // The Retry-After header of the rejected response decides the first wait. One
                // second is added and the sum is turned into milliseconds: 30 seconds gives 31000
                // ms. Without the header the wait starts at 1000 ms.
                long? retryAfterSeconds = GetRetryAfterSeconds(owner,
                                                               executionOptions,
                                                               responsePayload,
                                                               HeaderNames.RetryAfter,
                                                               dataBindingPartitionCode,
                                                               requestScopeTypeResolved
                                                              );

                if (retryAfterSeconds != null) {
                  downloadErrorJetExceptionSleepInitialMs = (retryAfterSeconds.Value + 1) * 1000;

                  DraritixTrace.WriteLine(owner,
                                           executionOptions,
                                           $"Twinfield rejected the request for exceeding the rate limit and asks to wait {retryAfterSeconds.Value:N0} seconds{GetRateLimitSuffix(responsePayload)}.",
                                           "itgentfr293",
                                           Draritix.Basics.LoggingLevel.Info,
                                           null,
                                           null,
                                           null,
                                           retryAfterSeconds.Value,
                                           null,
                                           null,
                                           requestScopeTypeResolved,
                                           dataBindingPartitionCode
                                          );
                }
                else {
                  downloadErrorJetExceptionSleepInitialMs = 1000;

                  DraritixTrace.WriteLine(owner,
                                           executionOptions,
                                           $"Twinfield rejected the request without stating a retry interval, so the concurrency limit was reached rather than the rate limit{GetRateLimitSuffix(responsePayload)}.",
                                           "itgentfr294",
                                           Draritix.Basics.LoggingLevel.Info,
                                           null,
                                           null,
                                           null,
                                           null,
                                           null,
                                           null,
                                           requestScopeTypeResolved,
                                           dataBindingPartitionCode
                                          );
                }

                // The cap is raised to at least the initial wait. Without this, a capped growth
                // step could cut later waits below what the server asked for. Example: Retry-After
                // 120 gives an initial 121000, so a config cap of 60000 becomes 121000.
                downloadErrorJetExceptionSleepMaxMs = Math.Max(httpWorkerConfig.downloadErrorTooManyRequestsSleepMaxMs,
                                                                   downloadErrorJetExceptionSleepInitialMs
                                                                );
              }
              else if (statusCode == HttpStatusCode.BadGateway) {
                retryAllowed                                = false;
                downloadErrorJetExceptionMaxTries           = httpWorkerConfig.downloadErrorBadGatewayMaxTries;
                downloadErrorJetExceptionSleepInitialMs     = httpWorkerConfig.downloadErrorBadGatewaySleepInitialMs;
                downloadErrorJetExceptionSleepMaxMs         = httpWorkerConfig.downloadErrorBadGatewaySleepMaxMs;
                downloadErrorJetExceptionSleepMultiplicator = httpWorkerConfig.downloadErrorBadGatewaySleepMultiplicator;
              }
              else if (statusCode == HttpStatusCode.GatewayTimeout     // Microsoft.
                        || statusCode == (HttpStatusCode)524              // Cloudflare
                        || statusCode == (HttpStatusCode)522              // Cloudflare
                      ) {
                retryAllowed                                = false;
                downloadErrorJetExceptionMaxTries           = httpWorkerConfig.downloadErrorGatewayTimeoutMaxTries;
                downloadErrorJetExceptionSleepInitialMs     = httpWorkerConfig.downloadErrorGatewayTimeoutSleepInitialMs;
                downloadErrorJetExceptionSleepMaxMs         = httpWorkerConfig.downloadErrorGatewayTimeoutSleepMaxMs;
                downloadErrorJetExceptionSleepMultiplicator = httpWorkerConfig.downloadErrorGatewayTimeoutSleepMultiplicator;
              }
              else if (statusCode == HttpStatusCode.Forbidden) {
                retryAllowed                                = false;
                downloadErrorJetExceptionMaxTries           = httpWorkerConfig.downloadErrorForbiddenMaxTries;
                downloadErrorJetExceptionSleepInitialMs     = httpWorkerConfig.downloadErrorForbiddenSleepInitialMs;
                downloadErrorJetExceptionSleepMaxMs         = httpWorkerConfig.downloadErrorForbiddenSleepMaxMs;
                downloadErrorJetExceptionSleepMultiplicator = httpWorkerConfig.downloadErrorForbiddenSleepMultiplicator;
              }
              else if (statusCode == HttpStatusCode.Unauthorized) {
                DraritixTrace.WriteLine(owner,
                                         executionOptions,
                                         $"A web exception occurred: {ex.Message}.",
                                         "itgentfr156",
                                         Draritix.Basics.LoggingLevel.Warning,
                                         null,
                                         null,
                                         null,
                                         null,
                                         null,
                                         null,
                                         requestScopeTypeResolved,
                                         dataBindingPartitionCode
                                        );

                retryAllowed             = false;
                downloadErrorJetExceptionMaxTries           = httpWorkerConfig.downloadErrorUnauthorizedMaxTries;
                downloadErrorJetExceptionSleepInitialMs     = httpWorkerConfig.downloadErrorUnauthorizedSleepInitialMs;
                downloadErrorJetExceptionSleepMaxMs         = httpWorkerConfig.downloadErrorUnauthorizedSleepMaxMs;
                downloadErrorJetExceptionSleepMultiplicator = httpWorkerConfig.downloadErrorUnauthorizedSleepMultiplicator;
              }
              else if (statusCode == HttpStatusCode.NotImplemented) {
                DraritixTrace.WriteLine(owner,
                                         executionOptions,
                                         $"A web exception occurred: {ex.Message}.",
                                         "itgentfr157",
                                         Draritix.Basics.LoggingLevel.Warning,
                                         null,
                                         null,
                                         null,
                                         null,
                                         null,
                                         null,
                                         requestScopeTypeResolved,
                                         dataBindingPartitionCode
                                        );

                // In our case a retry may work.

                retryAllowed             = true;
                downloadErrorJetExceptionMaxTries           = httpWorkerConfig.downloadErrorNotImplementedMaxTries;
                downloadErrorJetExceptionSleepInitialMs     = httpWorkerConfig.downloadErrorNotImplementedSleepInitialMs;
                downloadErrorJetExceptionSleepMaxMs         = httpWorkerConfig.downloadErrorNotImplementedSleepMaxMs;
                downloadErrorJetExceptionSleepMultiplicator = httpWorkerConfig.downloadErrorNotImplementedSleepMultiplicator;
              }
              else if (statusCode == HttpStatusCode.UnprocessableEntity) {
                retryAllowed = true;

                DraritixTrace.WriteLine(owner,
                                         executionOptions,
                                         $"A web exception occurred: {ex.Message}.",
                                         "itgentfr158",
                                         Draritix.Basics.LoggingLevel.Warning,
                                         null,
                                         null,
                                         null,
                                         null,
                                         null,
                                         null,
                                         requestScopeTypeResolved,
                                         dataBindingPartitionCode
                                        );

                // These settings apply to the 422 case. retryAllowed is true here only to pick the
                // wrapper type.
                downloadErrorJetExceptionMaxTries           = httpWorkerConfig.downloadErrorUnprocessableEntityMaxTries;
                downloadErrorJetExceptionSleepInitialMs     = httpWorkerConfig.downloadErrorUnprocessableEntitySleepInitialMs;
                downloadErrorJetExceptionSleepMaxMs         = httpWorkerConfig.downloadErrorUnprocessableEntitySleepMaxMs;
                downloadErrorJetExceptionSleepMultiplicator = httpWorkerConfig.downloadErrorUnprocessableEntitySleepMultiplicator;
              }
              else if (statusCode == HttpStatusCode.BadRequest) {
                // Only the time spent in the failing try counts, from loopStart. A 400 that took
                // more than 15 seconds uses the configured bad-request settings.
                TimeSpan duration = DateTime.UtcNow - loopStart;

                if (duration.TotalSeconds > 15) {
                  retryAllowed             = false;
                  downloadErrorJetExceptionMaxTries           = httpWorkerConfig.downloadErrorBadRequestMaxTries;
                  downloadErrorJetExceptionSleepInitialMs     = httpWorkerConfig.downloadErrorBadRequestSleepInitialMs;
                  downloadErrorJetExceptionSleepMaxMs         = httpWorkerConfig.downloadErrorBadRequestSleepMaxMs;
                  downloadErrorJetExceptionSleepMultiplicator = httpWorkerConfig.downloadErrorBadRequestSleepMultiplicator;
                }
                else {
                  retryAllowed             = true;
                  // A fast 400 gets a try limit of 1. At the limit check below, try1 < 1 is false,
                  // and the max-tries-equal-one path rethrows the original exception with no
                  // sleep. A quick bad request therefore fails on its first try.
                  downloadErrorJetExceptionMaxTries           = 1;
                  downloadErrorJetExceptionSleepInitialMs     = 0;
                  downloadErrorJetExceptionSleepMaxMs         = 0;
                  downloadErrorJetExceptionSleepMultiplicator = 1;
                }
              }
              else if (draritixHttpException is
                         {
                           TransportStatus: WebExceptionStatus.Timeout
                         }
                      ) {
                retryAllowed = false;

                int? timeout = request?.Timeout;

                DraritixTrace.WriteLine(owner,
                                         executionOptions,
                                         $"A web timeout exception occurred (timeout {timeout:N0} ms): {draritixHttpException.Message}.",
                                         "itgentfr159",
                                         Draritix.Basics.LoggingLevel.Warning,
                                         null,
                                         null,
                                         null,
                                         null,
                                         null,
                                         null,
                                         requestScopeTypeResolved,
                                         dataBindingPartitionCode,
                                         null,
                                         null,
                                         null,
                                         null,
                                         null,
                                         null,
                                         null,
                                         null,
                                         null,
                                         null,
                                         null,
                                         null,
                                         null,
                                         null,
                                         null,
                                         null,
                                         null,
                                         false,
                                         timeout
                                        );

                downloadErrorJetExceptionMaxTries           = httpWorkerConfig.downloadErrorTimeoutMaxTries;
                downloadErrorJetExceptionSleepInitialMs     = httpWorkerConfig.downloadErrorTimeoutSleepInitialMs;
                downloadErrorJetExceptionSleepMaxMs         = httpWorkerConfig.downloadErrorTimeoutSleepMaxMs;
                downloadErrorJetExceptionSleepMultiplicator = httpWorkerConfig.downloadErrorTimeoutSleepMultiplicator;
              }
              else {
                // Any other status code, or no status code at all, uses the generic web-exception
                // settings.
                retryAllowed             = true;

                DraritixTrace.WriteLine(owner,
                                         executionOptions,
                                         $"A web exception occurred: {ex.Message}.",
                                         "itgentfr160",
                                         Draritix.Basics.LoggingLevel.Warning,
                                         null,
                                         null,
                                         null,
                                         null,
                                         null,
                                         null,
                                         requestScopeTypeResolved,
                                         dataBindingPartitionCode
                                        );

                downloadErrorJetExceptionMaxTries           = httpWorkerConfig.downloadErrorWebExceptionMaxTries;
                downloadErrorJetExceptionSleepInitialMs     = httpWorkerConfig.downloadErrorWebExceptionSleepInitialMs;
                downloadErrorJetExceptionSleepMaxMs         = httpWorkerConfig.downloadErrorWebExceptionSleepMaxMs;
                downloadErrorJetExceptionSleepMultiplicator = httpWorkerConfig.downloadErrorWebExceptionSleepMultiplicator;
              }
            }
            else if (firstRecoverableException is JsonException) {
              DraritixTrace.WriteLine(owner,
                                       executionOptions,
                                       $"A JSON exception occurred: {ex.Message}.",
                                       "itgentfr161",
                                       Draritix.Basics.LoggingLevel.Warning,
                                       null,
                                       null,
                                       null,
                                       null,
                                       null,
                                       null,
                                       requestScopeTypeResolved,
                                       dataBindingPartitionCode
                                      );

              retryAllowed             = false;
              downloadErrorJetExceptionMaxTries           = httpWorkerConfig.downloadErrorJsonExceptionMaxTries;
              downloadErrorJetExceptionSleepInitialMs     = httpWorkerConfig.downloadErrorJsonExceptionSleepInitialMs;
              downloadErrorJetExceptionSleepMaxMs         = httpWorkerConfig.downloadErrorJsonExceptionSleepMaxMs;
              downloadErrorJetExceptionSleepMultiplicator = httpWorkerConfig.downloadErrorJsonExceptionSleepMultiplicator;
            }
            else
            {
              // The trace names the type of the outer caught exception, not the recoverable
              // exception that put this branch in play.
              string simplifiedTypeName = DataBasicUtility.GetSimplifiedTypeName(owner,
                                                                      executionOptions,
                                                                      ex.GetType()
                                                                     );

              DraritixTrace.WriteLine(owner,
                                       executionOptions,
                                       $"An exception occurred of type '{simplifiedTypeName}': {ex.Message}.",
                                       "itgentfr162",
                                       Draritix.Basics.LoggingLevel.Warning,
                                       null,
                                       null,
                                       null,
                                       null,
                                       null,
                                       null,
                                       requestScopeTypeResolved,
                                       dataBindingPartitionCode
                                      );

              retryAllowed             = true;

              downloadErrorJetExceptionMaxTries           = httpWorkerConfig.downloadErrorOtherExceptionMaxTries;
              downloadErrorJetExceptionSleepInitialMs     = httpWorkerConfig.downloadErrorOtherExceptionSleepInitialMs;
              downloadErrorJetExceptionSleepMaxMs         = httpWorkerConfig.downloadErrorOtherExceptionSleepMaxMs;
              downloadErrorJetExceptionSleepMultiplicator = httpWorkerConfig.downloadErrorOtherExceptionSleepMultiplicator;
            }

            // The first recoverable failure starts the wait at this category's initial value
            // stretched by one random variation, cast to int. Example: 500 ms with a variation of
            // 0.1 gives 550. Later failures keep the grown value but raise it to at least this
            // category's initial, so switching to a category with a larger initial jumps straight
            // to it.
            if (!secondsToWait.HasValue) {
              secondsToWait = (int)(downloadErrorJetExceptionSleepInitialMs
                                        * (1 + Draritix.Data.Providers.Http.HttpWorker.NextTimeVariationOnExceptionFactor())
                                   );
            }
            else {
              if (secondsToWait.Value < downloadErrorJetExceptionSleepInitialMs)
                secondsToWait = downloadErrorJetExceptionSleepInitialMs;
            }

            // The limit counts total tries, including the first. Example: max tries 3 means tries
            // 1 and 2 sleep and loop, and try 3 fails for good. The limit comes from the category
            // of the current failure, so a change of category between tries changes the limit.
            if (try1 < downloadErrorJetExceptionMaxTries) {
              // Tries 1 to 5 each get their own message code. Try 6 and later share the last one.
              string messageCode = try1 switch {
                                     1 => "itgentfr067",
                                     2 => "itgentfr068",
                                     3 => "itgentfr069",
                                     4 => "itgentfr070",
                                     5 => "itgentfr071",
                                     _ => "itgentfr072"
                                   };

              // The tag appears in the message text and is passed to the wrapper exception, which
              // links this trace line to the report sent to the manager.
              Guid   tag               = Guid.NewGuid();
              TimeSpan duration        = DateTime.UtcNow - processStart;
              double   durationMs      = duration.TotalMilliseconds;
              string   messageWithTags = $"Try again on failing to retrieve text data of partition '{dataBindingPartitionCode}' after {durationMs:N0} ms using '{HttpHelper.AnonymizeUrl(owner, executionOptions, absoulteUrl, false)}' of '{objectDefinition?.CallSafeName}'. Waiting for {secondsToWait:N0} ms and try again. Try #{try1:N0} of {downloadErrorJetExceptionMaxTries:N0}; message ID '{tag}'. {ex}";
              // The wrapper is not thrown. It carries the original exception as inner exception
              // and the try number as text, and it is only handed to the manager below.
              Exception exTry = retryAllowed
                                  ? new DraritixSystemException(owner,
                                                                        executionOptions,
                                                                        messageCode,
                                                                        messageWithTags,
                                                                        null,
                                                                        null,
                                                                        try1.ToString(),
                                                                        ex,
                                                                        false,
                                                                        tag,
                                                                        false,
                                                                        null,
                                                                        null,
                                                                        null,
                                                                        null,
                                                                        null,
                                                                        null,
                                                                        null,
                                                                        null,
                                                                        null
                                                                       )
                                  : new DraritixSqlException(owner,
                                                                      executionOptions,
                                                            messageCode,
                                                            messageWithTags,
                                                            null,
                                                            null,
                                                            try1.ToString(),
                                                            ex,
                                                            false,
                                                            tag,
                                                            false,
                                                            null,
                                                            null,
                                                            null,
                                                            null,
                                                            null,
                                                            null,
                                                            null,
                                                            null,
                                                            null
                                                           );

              DraritixTrace.WriteLine(owner,
                                       executionOptions,
                                       messageWithTags,
                                       "itgentfr163",
                                       Draritix.Basics.LoggingLevel.Warning,
                                       null,
                                       null,
                                       null,
                                       null,
                                       null,
                                       null,
                                       null,
                                       dataBindingPartitionCode
                                      );

              // The failed try is reported to the manager at Info level with this provider as
              // source, and control stays in the loop.
              Manager.HandleUnexpectedException(owner,
                                                executionOptions,
                                                null,
                                                exTry,
                                                false,
                                                null,
                                                false,
                                                null,
                                                Draritix.Basics.LoggingLevel.Info,
                                                null,
                                                null,
                                                null,
                                                this
                                               );

              // secondsToWait has already been set above, so the default of 0 is not used on this
              // path.
              double sleepTime = secondsToWait.GetValueOrDefault(0);

              DraritixTrace.WriteLine(owner,
                                       executionOptions,
                                       $"Sleep on OData get for {sleepTime:N0} ms.",
                                       "itgentfr164",
                                       Draritix.Basics.LoggingLevel.Debug,
                                       null,
                                       null,
                                       sleepTime,
                                       null,
                                       null,
                                       null,
                                       requestScopeTypeResolved,
                                       dataBindingPartitionCode
                                      );

              ThreadUtility.Sleep(owner,
                                             executionOptions,
                                  sqlExecutionStep,
                                  sleepTime,
                                  "itgentfr219",
                                  "rate limit twinfield api",
                                  dataBindingPartitionCode,
                                  requestScopeTypeResolved,
                                  try1
                                 );

              // As in the OAuth branch, growth happens after the sleep and then the cap applies.
              // Example: 550 times 2 gives 1100, capped to 1000 when the maximum is 1000.
              secondsToWait = (int)(secondsToWait! * downloadErrorJetExceptionSleepMultiplicator);

              if (secondsToWait > downloadErrorJetExceptionSleepMaxMs)
              { secondsToWait = downloadErrorJetExceptionSleepMaxMs; }

              // Every recoverable retry re-authenticates before the next try, whatever the
              // category. Its return value is ignored, and any failure is only traced, so the next
              // try runs with whatever authentication is then available.
              try {
                Reauthenticate(owner, executionOptions, sqlExecutionStep);
              }
              catch (Exception exReauthenticate)
              {
                DraritixTrace.WriteLine(owner,
                                         executionOptions,
                                         $"Re-authentication during exception handling failed, ignore till next try: {exReauthenticate}",
                                         "itgentfr165",
                                         Draritix.Basics.LoggingLevel.Info,
                                         null,
                                         null,
                                         null,
                                         null,
                                         null,
                                         null,
                                         requestScopeTypeResolved,
                                         dataBindingPartitionCode
                                        );
                // ignore
              }
            }
            else {
              // With a limit of one try, the original exception is rethrown unchanged apart from
              // the Data tags. This covers the fast-400 case and any category configured for a
              // single try.
              if (downloadErrorJetExceptionMaxTries == 1)
                throw;

              // The overall duration is truncated to whole seconds for the hint text. Example:
              // 12.9 s becomes 12.
              TimeSpan duration          = DateTime.UtcNow - processStart;
              int      durationOverallSecsX = (int)duration.TotalSeconds;

              // Once retries run out, the failure becomes a ValidationException. It keeps the
              // message code of an original ValidationException, or uses a fixed code otherwise.
              // Its message and hint are translated and formatted with the current time, the try
              // count, the total seconds and the translated commercial name. The absolute URL and
              // the original exception go along with it.
              throw new ValidationException(owner,
                                            executionOptions,
                                            ex is ValidationException ve
                                              ? ve.MessageCode
                                              : "itgentfr073",
                                            Draritix.Basics.StringifyFormat.FormatSafe(Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner,
                                                                                                                                     executionOptions,
                                                                                                                                     "fenladex_odata_crash_msg_par1"
                                                                                                                                    ),
                                                                            DateTime.UtcNow
                                                                           ),
                                            Draritix.Basics.StringifyFormat.FormatSafe(Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner,
                                                                                                                                     executionOptions,
                                                                                                                                     "fenladex_odata_crash_hint_par3"
                                                                                                                                    ),
                                                                            try1,
                                                                            durationOverallSecsX,
                                                                                        Draritix.Basics.Helpers.Translations.GetTranslation(owner,
                                                                                                                                           executionOptions,
                                                                                        CommercialName
                                                                                                                                          )
                                                                           ),
                                            null,
                                            absoulteUrl,
                                            ex,
                                            false,
                                            null,
                                            null
                                           );
            }
          }
          else {
            // Non-recoverable failures, including trees where no exception answers IsRecoverable,
            // are traced with their type, message code, partition, total time and anonymized URL,
            // then rethrown as they are with their Data tags.
            TimeSpan duration       = DateTime.UtcNow - processStart;
            double   durationOverallMs = duration.TotalMilliseconds;

            string errorMessage = $"Non-recoverable generic exception of type '{ex.GetType().Name}' and message code '{ex.GetMessageCode(owner, executionOptions, "itgentfr132")}' when retrieving text data of partition '{dataBindingPartitionCode}' after {durationOverallMs:N0} ms using '{HttpHelper.AnonymizeUrl(owner, executionOptions, absoulteUrl, false)}' of '{objectDefinition?.CallSafeName}'. {ex}";

            DraritixTrace.WriteLine(owner,
                                     executionOptions,
                                     errorMessage,
                                     "itgentfr166",
                                     Draritix.Basics.LoggingLevel.Warning,
                                     null,
                                     null,
                                     durationOverallMs,
                                     null,
                                     null,
                                     null,
                                     requestScopeTypeResolved,
                                     dataBindingPartitionCode
                                    );

            throw;
          }
        }
      }
    } while (allowRetry);

    throw new DraritixSystemException(owner,
                                       executionOptions,
                                       "itgentfr023",
                                       "Internal error! Action did not succeed, but no error.",
                                       null
                                      );
  }
}
