/*
 * Fetches a provider's HTTP GET response as text. It first resolves the data container id and
 * alias, either from the overrules or from the provider, then builds the absolute URL and cache
 * id. It tries the memory cache, then the disk cache, and only then loops over live requests. A
 * successful response may be checked against a redirect for OAuth providers and stored in either
 * or both caches before it is returned. Failed tries are annotated and either retried (after
 * reauthentication or a classified, capped backoff) or turned into a final exception. An outer
 * catch adds call context to anything that leaves the method.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Authentication;
using System.Net.Sockets;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;

using Draritix.Basics;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.Http;

/// <summary>
/// Supports HTTP retrievals at different levels to a provider.
/// </summary>
public static partial class HttpWorker
{
  /// <summary>
  /// Perform a HTTP GET and return the results as text.
  /// </summary>
  /// <param name="owner">Owner of a possible long-running action.</param>
  /// <param name="executionOptions">Statement options.</param>
  /// <param name="cacheSettings">Settings regarding the use of cache.</param>
  /// <param name="dataContainerIdOverrule">Overruling data container id; used by configuration sources.</param>
  /// <param name="dataContainerAliasOverrule">Overruling alias of data container; used by configuration sources</param>
  /// <param name="self">Provider using this HTTP worker.</param>
  /// <param name="relativeUrl">URL relative to base URL. Either this one or the absolute one needs to be present.</param>
  /// <param name="objectDefinition">Object to retrieve. Leave empty for other purpose.</param>
  /// <param name="sqlExecutionStep">Execution step if called from SQL processing.</param>
  /// <param name="partitionCode">Partition code.</param>
  /// <param name="callSafeNameOverrule">Name of object being called, without quotes and schema.</param>
  /// <param name="parameters">List of parameters to add.</param>
  /// <param name="publicQueryParameters">Fail safe query parameters.</param>
  /// <param name="mimeType">MIME type.</param>
  /// <param name="headers">Alternative headers to add to the request.</param>
  /// <param name="authenticate">Whether or not authentication to correct API of partition is required.</param>
  /// <param name="queryObject">Query object.</param>
  /// <param name="allowRetryOnConnectionLoss">Allow reporting of retry on exception for non-safe operations.</param>
  /// <param name="throwExceptionOnNonSuccessfulStatusCode">Throws an exception on a response with a non-successful status code after handling - and failing - any resend.</param>
  /// <param name="preventRetryOnAuthenticationFailure">An failure to authenticate will not be retried.</param>
  /// <returns>A result of the HTTP GET action.</returns>
  public async static Task<HttpWorkerResult<string>> GetRelativeUrlToTextPayloadAsync(
    GlobalState owner,
    ExecutionOptions executionOptions,
    CacheSettings cacheSettings,
    string dataContainerIdOverrule,
    string dataContainerAliasOverrule,
    IHttpBasedProvider self,
    string relativeUrl,
    ObjectDefinition objectDefinition,
    SqlExecutionStep sqlExecutionStep,
    string partitionCode,
    string callSafeNameOverrule,
    ParameterList parameters,
    string publicQueryParameters,
    string mimeType,
    Dictionary<string, string> headers, 
    bool authenticate,
    QueryObject queryObject,
    bool allowRetryOnConnectionLoss,
    bool throwExceptionOnNonSuccessfulStatusCode,
    bool preventRetryOnAuthenticationFailure
    )
  {
    // Every exception leaving this method passes the outer catch, including the ones deliberately
    // thrown or rethrown inside the retry loop. There it gets the call context attached and is
    // rethrown with `throw;`, which keeps its stack.
    try
    {
      // The worker configuration supplies the timeouts, retry and backoff limits, cache
      // compression levels and maximum URL length used throughout. It is read once, so changes
      // made during the call are not picked up.
      var workerConfig = self.HttpWorkerConfig;

      // Both cache lookups, both cache stores and the per-try trace dereference the cache
      // settings, so a null value is rejected before any work starts.
      if (cacheSettings == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenodr015", "Cache settings missing.");
      }

      string dataContainerId;

      // A null or empty overrule falls back to the provider's own id. For example, passing "" uses
      // self.DataContainerId.
      if (!string.IsNullOrEmpty(dataContainerIdOverrule))
      {
        dataContainerId = dataContainerIdOverrule;
      }
      else
      {
        dataContainerId = self.DataContainerId;
      }

      string dataContainerAlias;

      // The same fallback applies to the alias. The resolved alias is only passed to the
      // disk-cache lookup; traces and the disk store use self.DataContainerAlias.
      if (!string.IsNullOrEmpty(dataContainerAliasOverrule))
      {
        dataContainerAlias = dataContainerAliasOverrule;
      }
      else
      {
        dataContainerAlias = self.DataContainerAlias;
      }

      // Holds the statistics of the cache hit or the latest successful response. It stays null
      // until then, which is why every trace reads its correlation ids with `?.`.
      ExecutionStatistics lastExecutionStatistics = null;

      // A container id is only required when the execution options ask for any disk or memory
      // cache use. These are the execution-option flags, not the cacheSettings flags. Comparing
      // with `== true` makes a null flag count as off.
      if (string.IsNullOrEmpty(dataContainerId) &&
          (executionOptions.StoreInDiskCache == true ||
           executionOptions.StoreInHttpMemoryCache == true ||
           executionOptions.RetrieveFromDiskCache == true ||
           executionOptions.RetrieveFromHttpMemoryCache == true)
          )
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenodr046", "Data container ID missing.");
      }

      // This URL is computed once and only feeds the cache id and cache lookups. The loop rebuilds
      // the URL on every try, so a base URL that changes between tries is used for the request
      // itself.
      var absoluteUrl = MakeUrlAbsolute(relativeUrl, self.GetApiBaseUrlTrimSlash(owner, executionOptions, objectDefinition));

      // The resulting id is shared by both cache lookups and both cache stores. That is what lets
      // a response stored by one call be found by a later call with the same URL, object,
      // partition and container.
      var resultCacheId = self.GetResultCacheId(
        owner,
        executionOptions,
        sqlExecutionStep,
        cacheSettings,
        absoluteUrl,
        objectDefinition,
        partitionCode,
        dataContainerId,
        null,
        null,
        callSafeNameOverrule,
        absoluteUrl,
        true
      );

      // Null when no object definition is given. It is only used for traces, cache entries and
      // exception data, never for building the request.
      var fullQualifiedObjectName = objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

      // The "allowed" flags come from the cache settings. The two "retrieved" flags are never set
      // here, because a cache hit returns before the loop; they only appear in the per-try trace.
      var retrieveFromHttpMemoryCache = cacheSettings.AllowRetrieveFromHttpMemoryCache;
      var retrieveFromDiskCache = cacheSettings.AllowRetrieveFromDiskCache;
      var retrievedFromHttpMemoryCache = false;
      var retrievedFromDiskCache = false;

      // Running total of milliseconds slept, added to by both the OAuth backoff and the general
      // retry backoff.
      double sleepSumMs = 0;

      // The memory cache is consulted first, limited by a maximum age in seconds taken from the
      // settings. On a hit, the cached text body is returned with the cached statistics and with
      // no OData error instructions.
      if (retrieveFromHttpMemoryCache)
      {
        if (HttpWorker.TryGetHttpFromMemoryCache(owner,
                          executionOptions,
                          sqlExecutionStep,
                          self,
                          objectDefinition,
                          parameters,
                          callSafeNameOverrule,
                          publicQueryParameters,
                          resultCacheId,
                          cacheSettings.RetrieveFromHttpMemoryCacheMaxAgeSec,
                          absoluteUrl,
                          dataContainerId,
                          out var httpCacheInMemoryObject,
                          out lastExecutionStatistics))
        {
          return new HttpWorkerResult<string>(
            httpCacheInMemoryObject.GetResponseTextBody(
              owner,
              executionOptions),
            lastExecutionStatistics,
            null
          );
        }
      }

      // The disk cache is tried only when the memory cache is disallowed or missed. Unlike the
      // memory lookup, it also receives the full cache settings, the resolved alias and the
      // object's qualified name.
      if (retrieveFromDiskCache)
      {
        if (HttpWorker.TryGetHttpFromDiskCache(
                owner,
                executionOptions,
                sqlExecutionStep,
                self,
                objectDefinition,
                parameters,
                callSafeNameOverrule,
                publicQueryParameters,
                cacheSettings,
                resultCacheId,
                absoluteUrl,
                dataContainerId,
                dataContainerAlias,
                true,
                partitionCode,
                fullQualifiedObjectName,
                out var httpObject,
                out lastExecutionStatistics))
        {
          return new HttpWorkerResult<string>(
            httpObject.GetResponseTextBody(
              owner,
              executionOptions),
            lastExecutionStatistics,
            null
          );
        }
      }

      // tryCounter counts every attempt, OAuth retries included, starting at 1. sleepNextMs stays
      // null until the first failure, so the first backoff in either retry path starts from a
      // randomized initial value.
      var tryCounter = 0;
      double? sleepNextMs = null;

      // The first-try start stays fixed for elapsed-time reporting. The last-try start is reset
      // each iteration, so the classifier receives the duration of the failed try only.
      var startTimeFirstTry = DateTime.UtcNow;
      var startTimeLastTry = DateTime.UtcNow;

      bool? reauthenticationPossible = true;
      // The timeouts are copied once and passed unchanged to both the request builder and the
      // executor on every try, together with the current try number.
      var httpGetTimeoutMs = workerConfig.HttpGetTimeoutMs;
      var httpGetTimeoutMaxOnRetryMs = workerConfig.HttpGetTimeoutMaxOnRetryMs;

      // The loop is left by returning a response, by throwing, or by `continue` after a backoff.
      // Every catch path below either continues or throws.
      while (true)
      {
        startTimeLastTry = DateTime.UtcNow;

        // The pre-increment makes the first iteration number 1, which the message-code selection
        // and all traces rely on.
        var iteration = ++tryCounter;

        // Declared outside the inner try so the catch can record it. It is null in the exception
        // data when the failure happens before the URL is built.
        string absoluteUrlByIteration = null;

        try
        {
          // The URL used in last iteration.

          absoluteUrlByIteration = MakeUrlAbsolute(relativeUrl, self.GetApiBaseUrlTrimSlash(owner, executionOptions, objectDefinition));

          // Only the anonymized form of the URL goes into the trace. The cache flags are shown as
          // "retrieved/allowed" pairs.
          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Get data in try #{iteration:N0} from URL '{HttpHelper.AnonymizeUrl(owner, executionOptions, absoluteUrlByIteration)}'. " +
            $"Disk cache: {retrievedFromDiskCache}/{cacheSettings.AllowRetrieveFromDiskCache}, memory cache {retrievedFromHttpMemoryCache}/{cacheSettings.AllowRetrieveFromHttpMemoryCache}.",
            "itgenoda426",
            LoggingLevel.Info,
            sleepFromUtc: null,
            durationMs: null,
            iteration: tryCounter,
            sourceName: self.Name,
            callSafeName: self.DataContainerAlias,
            partitionCode: partitionCode,
            fullQualifiedObjectName: fullQualifiedObjectName,
            remoteCorrelationIds: lastExecutionStatistics?.RemoteCorrelationIds
          );

          // URL validation runs before any request exists. A rejection is caught by the inner
          // catch and goes through the same retry classification as any other failure.
          HttpWorker.ValidateUrl(
            owner,
            executionOptions,
            workerConfig,
            absoluteUrlByIteration);

          // The request takes its HTTP client from the provider and is limited by the configured
          // maximum URL length. The try number and both timeout limits are handed to the builder.
          var httpWebRequest = HttpHelper.GetHttpGetRequest(
            owner,
            executionOptions,
            self.Manager,
            absoluteUrlByIteration,
            mimeType,
            null,
            httpGetTimeoutMs,
            httpGetTimeoutMaxOnRetryMs,
            tryCounter,
            false,
            null,
            true,
            false,
            workerConfig.MaxAcceptedUrlLength,
            null,
            self.GetHttpClient(owner, executionOptions),
            self.Name
          );

          // Only a body read timeout above zero and below int.MaxValue replaces the request's
          // default, which keeps the int cast in range. For example, 0 keeps the default, while
          // 30000 sets 30000 ms.
          httpWebRequest.ReadWriteTimeout = (workerConfig.bodyReadTimeoutMs > 0 && workerConfig.bodyReadTimeoutMs < int.MaxValue)
            ? (int)workerConfig.bodyReadTimeoutMs
            : httpWebRequest.ReadWriteTimeout;

          // Apply additional headers if present.

          if (headers != null)
          {
            // Assigning through the indexer replaces an existing header of the same name instead
            // of adding a second one. Caller headers are applied before authentication, so
            // anything the authentication step sets on the request comes later.
            foreach (var arbitraryHeader in headers)
            {
              httpWebRequest.Headers[arbitraryHeader.Key] = arbitraryHeader.Value;
            }
          }

          // Apply authentication if requested.
          if (authenticate)
          {
            // The null-forgiving operator only silences the compiler; a null execution step is
            // passed through as is.
            self.AddAuthenticationToRequest(
              owner,
              executionOptions,
              sqlExecutionStep!,
              httpWebRequest);
          }

          var logResponse = true;

          // Each try is executed as a "READ" with response logging on and a fresh correlation
          // Guid. It reuses the resolved cache id and public query parameters so the executor can
          // relate the request to this call.
          var responseDataResult = await HttpWorker.ExecuteRequestTextAsync(
              owner,
              executionOptions,
              sqlExecutionStep,
              self,
              "READ",
              httpWebRequest,
              absoluteUrlByIteration,
              objectDefinition,
              queryObject,
              partitionCode,
              callSafeNameOverrule,
              null,
              logResponse,
              allowRetryOnConnectionLoss,
              parameters,
              Guid.NewGuid(),
              throwExceptionOnNonSuccessfulStatusCode,
              null,
              httpGetTimeoutMs,
              httpGetTimeoutMaxOnRetryMs,
              resultCacheId,
              publicQueryParameters,
              null
            )
            .ConfigureAwait(false);

          // A response without statistics is treated as a failure. It is thrown inside the inner
          // try, so it is annotated and classified like a transport error.
          var executionStatistics = responseDataResult.ExecutionStatistics;

          if (executionStatistics == null)
          {
            throw new DraritixSystemException(owner, executionOptions, "itgenhbr262", "Missing execution statistics.");
          }

          lastExecutionStatistics = executionStatistics;

          // The OData error instructions are only passed back to the caller. They are neither
          // cached nor consulted here.
          var oDataErrorProcessingInstructions = responseDataResult.ODataErrorProcessingInstructions;

          var data = responseDataResult.Payload;

          // An empty or whitespace payload skips both the redirect check and both cache stores,
          // but it is still returned to the caller with its statistics.
          if (!string.IsNullOrWhiteSpace(data))
          {
            // For OAuth-capable providers, a response that ended at a URL other than the requested
            // one is handed to the provider together with both URLs and the body. Any exception
            // thrown there goes through the retry handling below.
            if (self.SupportsOAuthAuthentication)
            {
              // Check for SSO-cheat!
              var returnUrl = lastExecutionStatistics.ReturnUrl;

              if (!string.IsNullOrEmpty(returnUrl) &&
                  absoluteUrlByIteration != returnUrl)
              {
                self.ValidateResponseUrl(owner, executionOptions, absoluteUrlByIteration, returnUrl, data);
              }
            }

            // Storing needs both the cache setting and the provider's approval, which is based on
            // the payload and the statistics. The entry records the final URL, falling back to the
            // requested one, and uses the memory compression level.
            if (cacheSettings.StoreAnswerInHttpMemoryCache &&
              self.CanStoreAnswerInHttpMemoryCache(
                owner,
                executionOptions,
                sqlExecutionStep,
                data,
                lastExecutionStatistics))
            {
              var cachedHttpResponse = new HttpResponseCacheObject(
                owner,
                executionOptions,
                data,
                lastExecutionStatistics.Headers,
                lastExecutionStatistics.ReturnUrl ?? absoluteUrlByIteration,
                "GET",
                null,
                workerConfig.HttpMemoryCacheCompressionLevel,
                resultCacheId,
                dataContainerId,
                self.GetUserLogOnCode(owner, executionOptions),
                lastExecutionStatistics.ResponseContentType,
                lastExecutionStatistics.ResponseStatusCode,
                partitionCode,
                fullQualifiedObjectName,
                lastExecutionStatistics
                );

              // The entry is registered under the shared result cache id and container id.
              HttpWorker.MemorizeInHttpMemoryCache(
                owner,
                executionOptions,
                sqlExecutionStep,
                self,
                cachedHttpResponse,
                dataContainerId);
            }

            // The disk store is independent of the memory store, so one response can be written to
            // both. It builds its own entry with the disk compression level.
            if (cacheSettings.StoreAnswerInDiskCache &&
              self.CanStoreAnswerInHttpDiskCache(
                owner,
                executionOptions,
                sqlExecutionStep,
                data,
                lastExecutionStatistics))
            {
              var cachedHttpResponse = new HttpResponseCacheObject(
                owner,
                executionOptions,
                data,
                lastExecutionStatistics.Headers,
                lastExecutionStatistics.ReturnUrl ?? absoluteUrlByIteration,
                "GET",
                null,
                workerConfig.HttpDiskCacheCompressionLevel,
                resultCacheId,
                dataContainerId,
                self.GetUserLogOnCode(owner, executionOptions),
                lastExecutionStatistics.ResponseContentType,
                lastExecutionStatistics.ResponseStatusCode,
                partitionCode,
                fullQualifiedObjectName,
                lastExecutionStatistics);

              // Forwards the worker's setting for disk write errors along with the partition,
              // object and call-safe name used to place the entry.
              HttpWorker.MemorizeInHttpDiskCache(
                owner,
                executionOptions,
                sqlExecutionStep,
                self,
                cacheSettings,
                cachedHttpResponse,
                self.Name,
                dataContainerId,
                self.DataContainerAlias,
                workerConfig.HttpDiskCacheIgnoreWriteErrors,
                true,
                partitionCode,
                objectDefinition,
                callSafeNameOverrule);
            }
          }

          // A successful try ends the loop here, returning the payload (possibly empty or null),
          // the last statistics and the OData error instructions.
          return new HttpWorkerResult<string>(data, lastExecutionStatistics, oDataErrorProcessingInstructions);
        }
        catch (Exception exception)
        {
          // exception.Data - not Log: this could crash too.

          exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-relative-url", relativeUrl);
          // Each failed try attaches its request context to the exception's Data, including the
          // URL of that try, the counters and the timestamps. An exception that is finally
          // rethrown carries this context out.
          exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-absolute-url", absoluteUrlByIteration);
          exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-mime-type", mimeType);
          exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-tries", tryCounter);
          exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-data-container-id-overrule", dataContainerIdOverrule);
          exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-tries", tryCounter);
          exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-sleep-ms-exception", sleepNextMs);
          // Timestamps are written in UTC as compact digits with milliseconds. For example,
          // 14:05:09.123 becomes the date digits followed by 140509123.
          exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-start-first-try-utc", startTimeFirstTry.ToString("yyyyMMddHHmmssfff"));
          exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-start-last-try-utc", startTimeLastTry.ToString("yyyyMMddHHmmssfff"));

          // The timeout values are only recorded when the configuration differs from its default,
          // which keeps routine exceptions free of these keys.
          if (workerConfig.HttpGetTimeoutMs != workerConfig.DefaultHttpGetTimeoutMs)
          {
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-timeout-ms", httpGetTimeoutMs);
          }

          if (workerConfig.HttpGetTimeoutMaxOnRetryMs != workerConfig.DefaultHttpGetTimeoutMaxOnRetryMs)
          {
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-timeout-max-ms", httpGetTimeoutMaxOnRetryMs);
          }

          exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-object-name", fullQualifiedObjectName);
          exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-query-object", queryObject?.ToString());
          exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-prevent-retry-on-authentication-failure", preventRetryOnAuthenticationFailure);
          exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-partition-code", partitionCode);
          exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-parameters", parameters?.ToString());
          exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-allow-retry-on-connection-loss", allowRetryOnConnectionLoss);
          exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-call-safe-name-overrule", callSafeNameOverrule);
          exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-throw-exception-non-successful", throwExceptionOnNonSuccessfulStatusCode);

          // OAuth failures get their own retry path while the shared try counter is below the
          // OAuth maximum and the caller has not prevented it. For example, with a maximum of 3,
          // failures on tries 1 and 2 reauthenticate and retry, while a failure on try 3 falls
          // through to the general classification below.
          if (exception.IsSelfOrInnerOAuthException() &&
              tryCounter < workerConfig.oauthExceptionMaxTries && !preventRetryOnAuthenticationFailure)
          {
            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"OAuth Exception on GET; try to reauthenticate in try {tryCounter:N0} out of {workerConfig.oauthExceptionMaxTries:N0}.",
              "itgenoda427",
              LoggingLevel.Warning,
              iteration: tryCounter,
              sourceName: self.Name,
              callSafeName: self.DataContainerAlias,
              partitionCode: partitionCode,
              fullQualifiedObjectName: fullQualifiedObjectName,
              remoteCorrelationIds: lastExecutionStatistics?.RemoteCorrelationIds);

            // When reauthentication reports failure, the original exception is rethrown with its
            // stack preserved and reaches the outer catch without further retries.
            var reauth = self.Reauthenticate(owner, executionOptions, sqlExecutionStep);

            if (!reauth)
            {
              // Don't retry if reauthentication fails.
              if (!(exception is Exception ex))
                throw exception;

              ExceptionDispatchInfo.Capture(ex).Throw();
            }

            #region Handle WSO2 bug.

            // The first OAuth backoff is the initial value scaled by one plus a random variation
            // and truncated to a whole number. For example, 1000 ms with a variation of 0.2 gives
            // 1200 ms. A smaller value carried over from earlier is raised to the initial value.
            var oauthExceptionSleepInitialMs = workerConfig.oauthExceptionSleepInitialMs;
            var oauthExceptionSleepMaxMs = workerConfig.oauthExceptionSleepMaxMs;
            var oauthExceptionSleepMultiplicator = workerConfig.oauthExceptionSleepMultiplicator;

            if (!sleepNextMs.HasValue)
            {
              sleepNextMs = (long)(oauthExceptionSleepInitialMs * (1 + HttpWorker.NextTimeVariationOnExceptionFactor()));
            }
            else if (sleepNextMs.Value < oauthExceptionSleepInitialMs)
            {
              sleepNextMs = oauthExceptionSleepInitialMs;
            }

            var sleepInMs = sleepNextMs.Value;

            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"Sleep on OAuth unauthorized for {sleepInMs:N0} ms.",
              "itgenhbr228",
              LoggingLevel.Warning,
              durationMs: sleepInMs,
              partitionCode: partitionCode,
              fullQualifiedObjectName: fullQualifiedObjectName,
              sourceName: self.Name,
              callSafeName: self.DataContainerAlias,
              remoteCorrelationIds: lastExecutionStatistics?.RemoteCorrelationIds);

            // The delay honours the execution's cancellation token, so a cancelled run ends the
            // wait instead of sleeping the full time.
            await ThreadUtility.Delay(
                owner,
                executionOptions,
                sqlExecutionStep,
                sleepInMs,
                executionOptions.CancellationToken,
                "itgenhbr244",
                "unauthorized oauth http api",
                partitionCode,
                null,
                tryCounter, null
              )
              .ConfigureAwait(false);

            sleepSumMs += sleepInMs;

            // The next OAuth sleep is derived from the current one by NextBackoffSleepMs with the
            // configured multiplier, then capped. For example, a computed 2400 ms with a maximum
            // of 2000 ms becomes 2000 ms.
            sleepNextMs = HttpWorker.NextBackoffSleepMs(
              sleepNextMs.Value,
              oauthExceptionSleepMultiplicator);

            if (sleepNextMs > oauthExceptionSleepMaxMs)
            {
              sleepNextMs = oauthExceptionSleepMaxMs;
            }

            #endregion

            // Skips the general classification entirely. sleepNextMs carries over, so a later
            // general retry starts from this value, or from its own initial value if that is
            // larger.
            continue;
          }

          // The provider decides whether the failure may be retried, given whether connection-loss
          // retries are allowed. It can also supply an inner exception to classify instead of the
          // outer one.
          var (isRetryableException, innerException) = self.GetRecoveryInformationFromException(
            owner,
            executionOptions,
            exception,
            allowRetryOnConnectionLoss);

          if (isRetryableException)
          {
            var retryException = innerException ?? exception;
            // The failure kind, HTTP status and native status are derived from the retry
            // exception. The classifier also takes the duration of the failed try, and the retry
            // settings are looked up per classification, so different failure families get
            // different try counts and sleeps.
            var failureKind = HttpFailureDescriptor.Describe(
              owner, executionOptions, retryException,
              out var statusCode, out var nativeStatus);
            var errorClassification = HttpErrorClassifier.Classify(
              failureKind, statusCode, nativeStatus,
              DateTime.UtcNow - startTimeLastTry);
            var retrySettings = HttpRetrySettingsLookup.GetSettings(
              owner, executionOptions, workerConfig, errorClassification);

            // An overload response carries its own minimum and maximum backoff, which are merged
            // into the looked-up settings.
            if (retryException is ApiOverloadException overload)
            {
              // Platform asked for a wait window - hard floor regardless of configuration.
              retrySettings = retrySettings.WithPlatformRequestedSleep(
                overload.MinimumBackoffTimeMs,
                overload.MaximumBackoffTimeMs);
            }

            // These values are unpacked once per failure, so the limits of the current
            // classification apply even if earlier tries were classified differently.
            var maxTries = retrySettings.MaxTries;
            double sleepInitialMs = retrySettings.SleepInitialMs;
            double sleepMaxMs = retrySettings.SleepMaxMs;
            double sleepMultiplicator = retrySettings.SleepMultiplicator;
            var mightBeDraritixBug = errorClassification.MightBeDraritixBug;
            var sourceOfTriesMessageCode = errorClassification.SourceOfTriesMessageCode;

            // Log the the kind/family of HTTP exception.
            switch (failureKind)
            {
              // The socket error code is only available when the retry exception is a
              // SocketException; otherwise the `as` cast yields null and the message shows an
              // empty code.
              case HttpFailureKind.Socket:
                DraritixTrace.WriteLine(owner, executionOptions, $"A socket exception occurred: {(retryException as SocketException)?.SocketErrorCode}.",
                  "itgenoda428",
                  LoggingLevel.Error,
                  sleepFromUtc: null,
                  durationMs: null,
                  sourceName: self.Name,
                  callSafeName: self.DataContainerAlias,
                  partitionCode: partitionCode,
                  fullQualifiedObjectName: fullQualifiedObjectName,
                  remoteCorrelationIds: lastExecutionStatistics?.RemoteCorrelationIds);
                break;

              case HttpFailureKind.Io:
                DraritixTrace.WriteLine(owner, executionOptions, $"An I/O exception occurred: {exception.Message}.",
                  "itgenoda429",
                  LoggingLevel.Error,
                  sleepFromUtc: null,
                  durationMs: null,
                  partitionCode: partitionCode,
                  fullQualifiedObjectName: fullQualifiedObjectName,
                  sourceName: self.Name,
                  callSafeName: self.DataContainerAlias,
                  remoteCorrelationIds: lastExecutionStatistics?.RemoteCorrelationIds);
                break;

              case HttpFailureKind.ApiOverload:
                DraritixTrace.WriteLine(owner, executionOptions, $"An API overload exception occurred: {exception.Message}.",
                  "itgenhbr229",
                  LoggingLevel.Error,
                  sleepFromUtc: null,
                  durationMs: null,
                  sourceName: self.Name,
                  callSafeName: self.DataContainerAlias,
                  partitionCode: partitionCode,
                  fullQualifiedObjectName: fullQualifiedObjectName,
                  remoteCorrelationIds: lastExecutionStatistics?.RemoteCorrelationIds);
                break;

              case HttpFailureKind.Json:
                DraritixTrace.WriteLine(owner, executionOptions, $"A JSON exception occurred: {exception.Message}.",
                  "itgenhbr235",
                  LoggingLevel.Error,
                  sleepFromUtc: null,
                  durationMs: null,
                  sourceName: self.Name,
                  callSafeName: self.DataContainerAlias,
                  partitionCode: partitionCode,
                  fullQualifiedObjectName: fullQualifiedObjectName,
                  remoteCorrelationIds: lastExecutionStatistics?.RemoteCorrelationIds);
                break;

              case HttpFailureKind.Transport:
                // Only transport failures that carry a response get the status code logged and
                // stored in the exception data.
                if (HttpFailureDescriptor.DescribeResponse(retryException) is not null)
                {
                  DraritixTrace.WriteLine(owner, executionOptions, $"A {self.Name} web server exception occurred with status code '{statusCode}': {retryException.Message}.",
                    "itgenhbr227",
                    LoggingLevel.Error,
                    sleepFromUtc: null,
                    durationMs: null,
                    sourceName: self.Name,
                    callSafeName: self.DataContainerAlias,
                    partitionCode: partitionCode,
                    fullQualifiedObjectName: fullQualifiedObjectName,
                    remoteCorrelationIds: lastExecutionStatistics?.RemoteCorrelationIds);

                  exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-status-code", statusCode);
                }

                // Within transport failures, the error family selects the message code. The
                // timeout and unknown families also report the configured GET timeout, and other
                // families are not logged separately.
                switch (errorClassification.Family)
                {
                  case HttpErrorFamily.Unauthorized:
                    DraritixTrace.WriteLine(
                      owner,
                      executionOptions,
                      $"A web exception occurred: {exception.Message}.",
                      "itgenhbr230",
                      LoggingLevel.Error,
                      sleepFromUtc: null,
                      durationMs: null,
                      sourceName: self.Name,
                      callSafeName: self.DataContainerAlias,
                      partitionCode: partitionCode,
                      fullQualifiedObjectName: fullQualifiedObjectName,
                      remoteCorrelationIds: lastExecutionStatistics?.RemoteCorrelationIds);
                    break;

                  case HttpErrorFamily.NotImplemented:
                    DraritixTrace.WriteLine(
                      owner,
                      executionOptions,
                      $"A web exception occurred: {exception.Message}.",
                      "itgenhbr231",
                      LoggingLevel.Error,
                      sleepFromUtc: null,
                      durationMs: null,
                      partitionCode: partitionCode,
                      fullQualifiedObjectName: fullQualifiedObjectName,
                      sourceName: self.Name,
                      callSafeName: self.DataContainerAlias,
                      remoteCorrelationIds: lastExecutionStatistics?.RemoteCorrelationIds);
                    break;
                  case HttpErrorFamily.UnprocessableEntity:
                    DraritixTrace.WriteLine(
                      owner,
                      executionOptions,
                      $"A web exception occurred: {exception.Message}.",
                      "itgenhbr232",
                      LoggingLevel.Error,
                      sleepFromUtc: null,
                      durationMs: null,
                      partitionCode: partitionCode,
                      fullQualifiedObjectName: fullQualifiedObjectName,
                      sourceName: self.Name,
                      callSafeName: self.DataContainerAlias,
                      remoteCorrelationIds: lastExecutionStatistics?.RemoteCorrelationIds);
                    break;
                  case HttpErrorFamily.Timeout:
                    DraritixTrace.WriteLine(
                      owner,
                      executionOptions,
                      $"A web timeout exception occurred (timeout {httpGetTimeoutMs:N0} ms): {retryException.Message}.",
                      "itgenhbr233",
                      LoggingLevel.Error,
                      timeoutMs: httpGetTimeoutMs,
                      iteration: httpGetTimeoutMs,
                      partitionCode: partitionCode,
                      fullQualifiedObjectName: fullQualifiedObjectName,
                      sourceName: self.Name,
                      callSafeName: self.DataContainerAlias,
                      remoteCorrelationIds: lastExecutionStatistics?.RemoteCorrelationIds);
                    break;
                  case HttpErrorFamily.Unknown:
                    DraritixTrace.WriteLine(
                      owner,
                      executionOptions,
                      $"A unknown exception occurred (timeout {httpGetTimeoutMs:N0} ms): {retryException.Message}.",
                      "itgenhbr167",
                      LoggingLevel.Error,
                      timeoutMs: httpGetTimeoutMs,
                      iteration: httpGetTimeoutMs,
                      sourceName: self.Name,
                      callSafeName: self.DataContainerAlias,
                      partitionCode: partitionCode,
                      fullQualifiedObjectName: fullQualifiedObjectName,
                      remoteCorrelationIds: lastExecutionStatistics?.RemoteCorrelationIds);
                    break;
                  case HttpErrorFamily.TransportFailure:
                    DraritixTrace.WriteLine(owner, executionOptions, $"A web exception occurred: {exception.Message}.",
                      "itgenhbr234",
                      LoggingLevel.Error,
                      sleepFromUtc: null,
                      durationMs: null,
                      partitionCode: partitionCode,
                      fullQualifiedObjectName: fullQualifiedObjectName,
                      sourceName: self.Name,
                      callSafeName: self.DataContainerAlias,
                      remoteCorrelationIds: lastExecutionStatistics?.RemoteCorrelationIds);
                    break;
                  default:
                    break;
                }
                break;

              default:
                // Failures of any other kind are logged with a simplified type name so they can be
                // told apart in the trace.
                var exceptionType = DataBasicUtility.GetSimplifiedTypeName(owner, executionOptions, exception.GetType());
                DraritixTrace.WriteLine(owner, executionOptions, $"An other exception occurred of type '{exceptionType}': {exception.Message}.",
                  "itgenhbr236",
                  LoggingLevel.Error,
                  sleepFromUtc: null,
                  durationMs: null,
                  partitionCode: partitionCode,
                  fullQualifiedObjectName: fullQualifiedObjectName,
                  sourceName: self.Name,
                  callSafeName: self.DataContainerAlias,
                  remoteCorrelationIds: lastExecutionStatistics?.RemoteCorrelationIds);
                break;
            }

            #region Handle retry.

            // The general backoff starts like the OAuth one but truncates to int. A smaller
            // carried-over value is raised to this classification's initial value. For example,
            // 500 ms left from OAuth with an initial value of 2000 ms becomes 2000 ms.
            if (!sleepNextMs.HasValue)
            {
              sleepNextMs = (int)(sleepInitialMs * (1 + HttpWorker.NextTimeVariationOnExceptionFactor()));
            }
            else if (sleepNextMs.Value < sleepInitialMs)
            {
              sleepNextMs = sleepInitialMs;
            }

            // Retry while the shared counter is below this classification's maximum. With 3 tries,
            // failures on tries 1 and 2 sleep and retry, and a failure on try 3 gives up. OAuth
            // retries count against the same budget.
            if (
              tryCounter < maxTries)
            {
              // Picks the message code for the try-failure exception by try number. Tries 1 to 5
              // each get their own code, and later tries share the last one.
              var sleepInMs = iteration switch
              {
                1 => "itgenoda324",
                2 => "itgenoda325",
                3 => "itgenoda326",
                4 => "itgenoda327",
                5 => "itgenoda328",
                _ => "itgenoda329"
              };

              // Retry.
              var causeMessageFactor = Guid.NewGuid();

              // The translated template is filled with the partition, elapsed milliseconds,
              // anonymized URL, object name, planned sleep, try number, maximum tries, the Guid
              // and the exception.
              var messageFailTillNow =
                StringifyFormat.FormatSafe(
                  Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_try_again_on_failing_par9"),
                  partitionCode,
                  (DateTime.UtcNow - startTimeFirstTry).TotalMilliseconds,
                  HttpHelper.AnonymizeUrl(owner, executionOptions, absoluteUrlByIteration),
                  objectDefinition?.CallSafeName,
                  sleepNextMs,
                  tryCounter,
                  maxTries,
                  causeMessageFactor,
                  exception);

              // The classification decides whether the failure is wrapped as a system exception or
              // a SQL exception. Both carry the same message code, message, try number, partition
              // and object, with the original exception as the inner one.
              var tryFailed = (mightBeDraritixBug
                ? (Exception)new DraritixSystemException(owner, executionOptions,
                  sleepInMs,
                   messageFailTillNow,
                   null,
                   null,
                   tryCounter.ToString(),
                   exception,
                   false,
                   causeMessageFactor,
                   false,
                   null,
                   partitionCode,
                   fullQualifiedObjectName)
                : new DraritixSqlException(
              owner, executionOptions,
                sleepInMs,
                 messageFailTillNow,
                 null,
                 null,
                 tryCounter.ToString(),
                 exception,
                 false,
                 causeMessageFactor,
                 false,
                 null,
                 partitionCode,
                 fullQualifiedObjectName));

              // The message is logged at Error here. The wrapped exception is then reported to the
              // manager at Warning only, and it is never thrown, so the loop can still retry.
              DraritixTrace.WriteLine(owner, executionOptions, messageFailTillNow,
                "itgenhbr237",
                LoggingLevel.Error,
                partitionCode: partitionCode,
                fullQualifiedObjectName: fullQualifiedObjectName,
                sourceName: self.Name,
                callSafeName: self.DataContainerAlias,
                iteration: tryCounter,
                remoteCorrelationIds: lastExecutionStatistics?.RemoteCorrelationIds);

              self.Manager.HandleUnexpectedException(
                owner,
                executionOptions,
                null,
                tryFailed,
                false,
                null,
                false,
                null,
                LoggingLevel.Warning, // Already logged above.
                null,
                null,
                null,
                self);

              // Normally the wait comes from the retry exception, the next planned sleep and the
              // maximum. Only an overload failure with connection-loss retries disallowed uses the
              // overload variant, which also receives the original exception and the first-try
              // start time.
              var sleepMs = allowRetryOnConnectionLoss || failureKind != HttpFailureKind.ApiOverload
                ? HttpWorker.GetRetryWaitMs(owner, executionOptions, retryException, sleepNextMs ?? 0, sleepMaxMs)
                : HttpWorker.GetOverloadWaitWithoutRetryMs(owner, executionOptions, retryException, exception, sleepNextMs ?? 0, sleepMaxMs, startTimeFirstTry);
              DraritixTrace.WriteLine(owner, executionOptions, $"Sleep on OData get for {sleepMs:N0} ms due to {sourceOfTriesMessageCode}.",
                "itgenhbr238",
                LoggingLevel.Info,
                durationMs: sleepMs,
                iteration: tryCounter,
                partitionCode: partitionCode,
                fullQualifiedObjectName: fullQualifiedObjectName,
                sourceName: self.Name,
                callSafeName: self.DataContainerAlias,
                remoteCorrelationIds: lastExecutionStatistics?.RemoteCorrelationIds);

              // The retry sleep is cancellable through the execution's token, like the OAuth
              // sleep.
              await ThreadUtility.Delay(
                owner,
                executionOptions,
                sqlExecutionStep,
                sleepMs,
                executionOptions.CancellationToken,
                "itgenhbr245",
                "retry odata api",
                partitionCode,
                null,
                tryCounter, null
                )
                .ConfigureAwait(false);

              sleepSumMs += sleepMs;

              // Grows the planned sleep for the next failure and caps it at this classification's
              // maximum. The value actually slept this time was computed above.
              sleepNextMs = HttpWorker.NextBackoffSleepMs(
                sleepNextMs.Value,
                sleepMultiplicator);

              if (sleepNextMs > sleepMaxMs)
              {
                sleepNextMs = sleepMaxMs;
              }

              // Reauthentication is attempted before every general retry. If it throws, the
              // failure is only traced and the next try still runs.
              try
              {
                self.Reauthenticate(owner, executionOptions, sqlExecutionStep!);
              }
              catch (Exception ex1)
              {
                // Ignore an reauthentication exception and retry the GET, assuming we're/it's logged on.
                DraritixTrace.WriteLine(owner, executionOptions, $"Re-authentication during exception handling failed, ignore till next try: {ex1}",
                  "itgenhbr239",
                  LoggingLevel.Warning,
                  partitionCode: partitionCode,
                  fullQualifiedObjectName: fullQualifiedObjectName,
                  sourceName: self.Name,
                  callSafeName: self.DataContainerAlias,
                  remoteCorrelationIds: lastExecutionStatistics?.RemoteCorrelationIds);
              }

              continue;
            }

            // No more attempt.
            if (maxTries == 1 && exception is Exception ex2)
            {
              // Single try; just throw the exception.
              ExceptionDispatchInfo.Capture(ex2).Throw();
            }

            // Whole seconds since the first try, truncated. For example, 12.9 s becomes 12.
            var elapsedSec = (int)(DateTime.UtcNow - startTimeFirstTry).TotalSeconds;

            // A validation exception keeps its own message code in the final error; any other
            // failure gets the generic code.
            var failureCodeToShow = exception is Draritix.Basics.ValidationException exceptionValidation
              ? exceptionValidation.MessageCode
              : "itgenoda330";

            // The final exception carries a translated message with the current time and a hint
            // with the try count, elapsed seconds and the provider's translated commercial name.
            // It also includes the last URL, and the original exception is kept as the inner one.
            var validationException = new Draritix.Basics.ValidationException(
              owner, executionOptions,
              failureCodeToShow,
              StringifyFormat.FormatSafe(
                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_odata_crash_msg_par1"), DateTime.UtcNow),
              StringifyFormat.FormatSafe(
                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_odata_crash_hint_par3"), tryCounter,
                elapsedSec, Helpers.Translations.GetTranslation(owner, executionOptions, self.CommercialName)),
              null,
              absoluteUrlByIteration,
              exception, false, partitionCode: partitionCode,
              tableName: fullQualifiedObjectName);

            // Records which classification ran out of tries, so callers can tell timeouts from
            // overloads or other families.
            validationException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-http-get-source"
              , errorClassification.SourceOfTriesMessageCode, false);

            throw validationException;
          }
          else
          {
            // Non-retryable failures are logged with the exception's type, message code (with a
            // fallback code), partition, elapsed time, anonymized URL, object name and the full
            // exception text.
            var exceptionMessage =
                $"Non-recoverable generic exception of type '{exception.GetType().Name}' " +
                $"and message code '{exception.GetMessageCode(owner, executionOptions, "itgenoda515")}' " +
                $"when retrieving text data of partition '{partitionCode}' " +
                $"after {(DateTime.UtcNow - startTimeFirstTry).TotalMilliseconds:N0} ms using " +
                $"'{HttpHelper.AnonymizeUrl(owner, executionOptions, absoluteUrlByIteration)}' " +
                $"of '{objectDefinition?.CallSafeName}'. {exception}";

            // A cancelled execution logs the failure at Info instead of Error, so cancellation
            // does not appear as an error.
            var exceptionLogLevel = executionOptions.CancellationToken.IsCancellationRequested
              ? LoggingLevel.Info
              : LoggingLevel.Error;

            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              exceptionMessage,
              "itgenhbr256",
              exceptionLogLevel,
              partitionCode: partitionCode,
              fullQualifiedObjectName: fullQualifiedObjectName,
              sourceName: self.Name,
              callSafeName: self.DataContainerAlias,
              iteration: tryCounter,
              remoteCorrelationIds: lastExecutionStatistics?.RemoteCorrelationIds);

            // The original exception is rethrown with its stack intact and is annotated once more
            // by the outer catch.
            if (!(exception is Exception ex3))
              throw exception;

            ExceptionDispatchInfo.Capture(ex3).Throw();
          }

          #endregion

        }

        absoluteUrlByIteration = null;

        if (!reauthenticationPossible.Value)
        {
          throw new DraritixSystemException(owner, executionOptions, "itgenoda023", "Internal error! Action did not succeed, but no error.");
        }
      }
    }
    catch (Exception exception)
    {
      // Adds the call context to every escaping exception. The qualified name is recomputed
      // because the try-block local is not in scope here, and the two flags are stored as "Y" or
      // "N".
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-relative-url", relativeUrl);
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-mime-type", mimeType);
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-partition-code", partitionCode);
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-call-safe-name", callSafeNameOverrule);
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-allow-retry-on-connection-loss", allowRetryOnConnectionLoss);
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-prevent-retry", preventRetryOnAuthenticationFailure ? "Y" : "N");
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-data-container-id-overrule", dataContainerIdOverrule);
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-throw-non-success", throwExceptionOnNonSuccessfulStatusCode ? "Y" : "N");
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-full-table-name", objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-query-object", queryObject?.ToString());
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-parameters", parameters?.ToString());

      // A bare rethrow keeps the original stack trace and exception type for the caller.
      throw;
    }
  }
}
