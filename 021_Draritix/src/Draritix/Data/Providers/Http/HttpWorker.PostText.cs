/*
 * Sends a request body over HTTP and returns the response as text. It first checks an in-memory
 * response cache and then an on-disk one, both keyed on the absolute URL, the method and either a
 * caller-supplied body key or part of a body checksum. On a miss it builds the request, writes the
 * body and runs it through ExecuteRequestTextAsync. For authenticated calls with a non-blank
 * payload, it stores the answer in whichever caches the settings allow. A failure is recorded in
 * the exception's Data dictionary and then either retried after a growing sleep (OAuth failures
 * after reauthenticating, or recoverable failures using classified retry settings) or rethrown.
 * The try counter, current sleep and start times are locals that carry over from one loop pass to
 * the next.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading.Tasks;
using Draritix.Basics;
using Draritix.Data.Providers.OData;
using GlobalState = Draritix.Basics.GlobalState;

#nullable enable

namespace Draritix.Data.Providers.Http
{
  public static partial class HttpWorker
  { 
    /// <summary>
    /// Returns on a cache hit or on the first successful request; every failure path either loops
    /// for another try or throws, so the caller never receives a result built from a failed call.
    /// </summary>
    internal static async Task<HttpWorkerResult<string>> PostTextAsync(GlobalState owner, ExecutionOptions executionOptions,
      Draritix.Basics.SqlExecutionStep sqlExecutionStep, IHttpBasedProvider self, string? sessionIOAction,
      string? relativeUrl, Dictionary<string, string>? inHeaders, byte[]? postData, string? postDataCacheKey,
      CacheSettings cacheSettings, ObjectDefinition? objectDefinition, QueryObject? queryObject, bool authenticate,
      ParameterList? parameters, string? partitionCode, string? callSafeNameOverrule, bool allowRetryOnConnectionLoss,
      bool throwExceptionOnNonSuccessfulStatusCode, string? contentType, string? acceptMimeType, string? method,
      bool preventRetryOnAuthenticationFailure, string? anonymizedPostText, string? publicQueryParameters)
    {
      // Worker configuration supplies the timeouts, cache compression levels, OAuth retry limits
      // and the body read timeout used below.
      HttpWorkerConfig hwc = self.HttpWorkerConfig;

      // The anonymized form is only written to trace output; the absolute URL on the next line is
      // what gets validated, requested and used in the cache id.
      string absoluteUrlAnonymized = HttpHelper.AnonymizeUrl(owner, executionOptions, relativeUrl, false);
      string absoluteUrl           = MakeUrlAbsolute(relativeUrl, self.GetApiBaseUrlTrimSlash(owner, executionOptions, objectDefinition));

      // A non-empty overrule wins; otherwise the object definition's qualified name is used, and
      // the result is null when both are absent. It labels cache objects and delay calls.
      string? callSafeNameOrOverrule = !String.IsNullOrEmpty(callSafeNameOverrule)
                                       ? callSafeNameOverrule
                                       : objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

      // Overwritten by a cache lookup and by each successful request; traces read its correlation
      // ids, so it stays null until one of those has run.
      ExecutionStatistics? executionStatistics = null;

      ODataErrorProcessingInstructions? errorProcessingInstructions = null;

      {
        // The key content is "-", then the method as passed in, then the body key or checksum
        // fragment. For example, method "POST" with body key "abc" gives "-POSTabc". Because the
        // method is defaulted only later, a null method gives "-abc", which is a different cache
        // key from an explicit "POST".
        StringBuilder keyContentBuilder = new StringBuilder(32);

        keyContentBuilder.Append("-");

        if (!String.IsNullOrEmpty(method))
        {
          keyContentBuilder.Append(method);
        }

        if (!String.IsNullOrEmpty(postDataCacheKey))
        {
          keyContentBuilder.Append(postDataCacheKey);
        }
        else
        {
          // The null-conditional appends nothing when no checksum is returned. Otherwise it takes
          // the eight characters after the first one, which requires a checksum at least nine
          // characters long.
          keyContentBuilder.Append(Encryption.DetermineChecksum(owner, executionOptions, postData)?.Substring(1, 8));
        }

        string  keyContent        = keyContentBuilder.ToString();
        // Left null, so the caller's inHeaders play no part in the cache id; two calls differing
        // only in headers share cached answers.
        string? additionalHeaders = null;

        string resultCacheId = self.GetResultCacheId(owner, executionOptions, sqlExecutionStep, cacheSettings,
          absoluteUrl, objectDefinition, partitionCode,
          self.DataContainerId, additionalHeaders, keyContent, callSafeNameOverrule, absoluteUrl, true);

        // The tried flags come straight from the settings. The used flags stay false, since a
        // cache hit returns before the request trace that reports them.
        bool triedHttpMemory = cacheSettings.AllowRetrieveFromHttpMemoryCache;
        bool triedHttpDisk   = cacheSettings.AllowRetrieveFromDiskCache;
        bool usedHttpMemory  = false;
        bool usedHttpDisk    = false;

        if (triedHttpMemory)
        {
          // A memory hit returns the decoded text body with the cached statistics and no
          // error-processing instructions, so no request is sent.
          if (HttpWorker.TryGetHttpFromMemoryCache(owner, executionOptions, sqlExecutionStep, self,
                objectDefinition, parameters, callSafeNameOverrule, publicQueryParameters,
                resultCacheId, cacheSettings.RetrieveFromHttpMemoryCacheMaxAgeSec, absoluteUrl,
                self.DataContainerId, out HttpResponseCacheObject? httpResponseMemoryCacheObject,
                out executionStatistics))
          {
            errorProcessingInstructions = null;

            return new HttpWorkerResult<string>(
              httpResponseMemoryCacheObject.GetResponseTextBody(owner, executionOptions),
              executionStatistics, errorProcessingInstructions);
          }

          // Logged only when the memory cache was allowed and missed; when it is not allowed, the
          // disk lookup follows silently.
          DraritixTrace.WriteLine(owner, executionOptions,
            $"Post message to '{absoluteUrlAnonymized}', since answer not in memory cache.", DataGppKeyValues.FenlaDexOda623,
            LoggingLevel.Debug,
            remoteCorrelationId: executionStatistics?.RemoteCorrelationIds);
        }

        if (triedHttpDisk)
        {
          // The disk lookup runs independently of the memory setting, so a disk hit is still used
          // when memory retrieval is disabled.
          if (HttpWorker.TryGetHttpFromDiskCache(owner, executionOptions, sqlExecutionStep, self, objectDefinition,
                parameters, callSafeNameOverrule,
                publicQueryParameters, cacheSettings, resultCacheId, absoluteUrl, self.DataContainerId,
                self.DataContainerAlias,
                true, partitionCode, callSafeNameOrOverrule,
                out HttpResponseCacheObject? httpResponseDiskCacheObject, out executionStatistics))
          {
            errorProcessingInstructions = null;

            return new HttpWorkerResult<string>(
              httpResponseDiskCacheObject.GetResponseTextBody(owner, executionOptions),
              executionStatistics, errorProcessingInstructions);
          }
        }

        // A null body becomes an empty array, so Length and Write below work unchanged. A JSON
        // content type is defaulted only when a body is given, so with no body contentType may
        // stay null.
        if (postData == null)
        {
          postData = Array.Empty<byte>();
        }
        else
        {
          contentType = contentType.IfNullOrEmpty("application/json; charset=utf-8");
        }

        // Defaulted only after the cache key was built, so the default plays no part in the key.
        method = method.IfNullOrEmpty("POST");

        // Shared retry state across loop passes: try_ counts every attempt, and sleepMsException
        // stays null until the first failure. lastTryStartAtUtc is set once here, so the elapsed
        // time given to the classifier is measured from this point.
        int      try_                = 0;
        double?  sleepMsException    = null;
        DateTime firstTryStartAtUtc  = DateTime.UtcNow;
        DateTime lastTryStartAtUtc   = DateTime.UtcNow;
        bool     keepTrying          = true;

        // These values go to ExecuteRequestTextAsync. httpTimeoutMs also appears in timeout traces
        // and, when it differs from the default, in exception data.
        long httpTimeoutMs        = hwc.HttpPostTimeoutMs;
        long httpMaxTimeoutMs     = hwc.HttpPostTimeoutMaxOnRetryMs;

        string? objectDefinitionFullQualifiedName = objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

        string? url = null;
        
        while (keepTrying)
        {
          // Cleared at the start of each try so that the URL recorded in exception data belongs to
          // the current attempt.
          url = null;

          // A snapshot of the counter for this attempt; try_ itself is what the catch block reads
          // and records.
          int tryCurrent = ++try_;

          DraritixTrace.WriteLine(owner, executionOptions,
            $"{method} try #{tryCurrent:N0} on '{absoluteUrlAnonymized}'.",
            DataGppKeyValues.FenlaDexOda624, LoggingLevel.Debug,
            remoteCorrelationId: executionStatistics?.RemoteCorrelationIds, number: tryCurrent);

          try
          {
            url = absoluteUrl;

            DraritixTrace.WriteLine(owner, executionOptions,
              $"{method} {postData.Length:N0} bytes of data to URL '{absoluteUrlAnonymized}'. Disk cache: {usedHttpDisk}/{triedHttpDisk}, memory cache {usedHttpMemory}/{triedHttpMemory}.",
              DataGppKeyValues.FenlaDexOda626, LoggingLevel.Debug,
              remoteCorrelationId: executionStatistics?.RemoteCorrelationIds,
              number: postData.Length);

            // Security/safety check, since we need to authenticate ourselves and in some cases that would allow
            // sending authentication headers to an unknown party.
            //
            HttpWorker.ValidateUrl(owner, executionOptions, hwc, url);

            // The first try uses HttpPostTimeoutMs and later tries use HttpPostTimeoutMaxOnRetryMs
            // for both timeout arguments. The "POST" passed here is replaced by the resolved
            // method a few lines below.
            IDraritixHttpRequest httpRequest = HttpHelper.GetHttpPostRequest(owner, executionOptions,
              self.Manager as IBasicProviderManager, url,
              acceptMimeType, null, tryCurrent > 1 ? hwc.HttpPostTimeoutMaxOnRetryMs : hwc.HttpPostTimeoutMs,
              tryCurrent > 1 ? hwc.HttpPostTimeoutMaxOnRetryMs : hwc.HttpPostTimeoutMs,
              null, false,
              contentType,
              "POST", null, true, false);

            // Applies the body read timeout only when it lies strictly between 0 and
            // Int32.MaxValue, which also makes the cast safe. For example, 30000 becomes 30000,
            // while 0 keeps the request's own default.
            httpRequest.ReadWriteTimeout = hwc.bodyReadTimeoutMs > 0 && hwc.bodyReadTimeoutMs < Int32.MaxValue
                                         ? (int) hwc.bodyReadTimeoutMs
                                         : httpRequest.ReadWriteTimeout;

            // ContentLength must equal the number of bytes written to the request stream below;
            // both come from postData.Length.
            httpRequest.ContentLength = postData.Length;
            httpRequest.ContentType   = contentType;
            httpRequest.Method        = method;

            if (inHeaders != null)
            {
              // Assigned through the indexer, so a header that is already present on the request
              // is replaced rather than added twice.
              foreach (KeyValuePair<string, string> pair in inHeaders)
              {
                httpRequest.Headers[pair.Key] = pair.Value;
              }
            }

            if (authenticate)
            {
              // Authentication is added after the caller's headers have been applied.
              self.AddAuthenticationToRequest(owner, executionOptions, sqlExecutionStep, httpRequest);
            }

            {
              using Stream requestStream = httpRequest.GetRequestStream(owner, executionOptions);
              // The surrounding block disposes the request stream as soon as the body is written,
              // before the request is executed.
              requestStream.Write(postData, 0, postData.Length);
            }

            // Each try passes a fresh Guid together with the body, both timeouts and the result
            // cache id. The retry handling here decides whether another try follows.
            HttpWorkerResult<string> performHttpRequestAsTextResult = await ExecuteRequestTextAsync(
              owner, executionOptions, sqlExecutionStep, self, sessionIOAction, httpRequest, url, objectDefinition,
              queryObject, partitionCode, callSafeNameOverrule, anonymizedPostText,
              true, allowRetryOnConnectionLoss, parameters,
              Guid.NewGuid(), throwExceptionOnNonSuccessfulStatusCode, postData,
              httpTimeoutMs, httpMaxTimeoutMs,
              resultCacheId, publicQueryParameters, null).ConfigureAwait(false);

            ExecutionStatistics? resultExecutionStatistics = performHttpRequestAsTextResult.ExecutionStatistics;

            // This throw is inside the try, so a missing-statistics result goes through the same
            // annotation and recovery handling as any transport failure.
            if (resultExecutionStatistics == null)
            {
              throw new DraritixSystemException(owner, executionOptions, DataGppKeyValues.FenlaDexHbr264,
                        $"Missing execution statistics.");
            }

            executionStatistics = resultExecutionStatistics;

            errorProcessingInstructions = performHttpRequestAsTextResult.ODataErrorProcessingInstructions;

            string? payload = performHttpRequestAsTextResult.Payload;

            // A blank payload is still returned but never cached. Caching also requires an
            // authenticated call and a positive answer from the provider's per-cache check.
            if (!String.IsNullOrWhiteSpace(payload))
            {
              if (authenticate)
              {
                if (cacheSettings.StoreAnswerInHttpMemoryCache &&
                    self.CanStoreAnswerInHttpMemoryCache(owner, executionOptions, sqlExecutionStep,
                      payload, executionStatistics))
                {
                  // Memory and disk get separate cache objects because each uses its own
                  // compression level from the worker configuration.
                  HttpResponseCacheObject httpResponseCacheObject = new HttpResponseCacheObject(owner,
                    executionOptions, payload, executionStatistics.Headers, executionStatistics.ReturnUrl,
                    method, null,
                    hwc.HttpMemoryCacheCompressionLevel, resultCacheId,
                    self.DataContainerId, self.GetUserLogOnCode(owner, executionOptions),
                    executionStatistics.ResponseContentType, executionStatistics.ResponseStatusCode, partitionCode,
                    callSafeNameOrOverrule, executionStatistics);

                  HttpWorker.MemorizeInHttpMemoryCache(owner, executionOptions, sqlExecutionStep,
                    self, httpResponseCacheObject, self.DataContainerId);
                }

                if (cacheSettings.StoreAnswerInDiskCache &&
                    self.CanStoreAnswerInHttpDiskCache(owner, executionOptions, sqlExecutionStep,
                      payload, executionStatistics))
                {
                  HttpResponseCacheObject httpResponseCacheObject = new HttpResponseCacheObject(owner,
                    executionOptions, payload, executionStatistics.Headers, executionStatistics.ReturnUrl,
                    method, null,
                    hwc.HttpDiskCacheCompressionLevel, resultCacheId,
                    self.DataContainerId, self.GetUserLogOnCode(owner, executionOptions),
                    executionStatistics.ResponseContentType, executionStatistics.ResponseStatusCode, partitionCode,
                    callSafeNameOrOverrule, executionStatistics);

                  // Disk storage passes HttpDiskCacheIgnoreWriteErrors, which lets the
                  // configuration decide whether a failed cache write affects this call.
                  HttpWorker.MemorizeInHttpDiskCache(owner, executionOptions, sqlExecutionStep,
                    self, cacheSettings, httpResponseCacheObject, self.Name,
                    self.DataContainerId, self.DataContainerAlias, hwc.HttpDiskCacheIgnoreWriteErrors, true,
                    partitionCode, objectDefinition, callSafeNameOverrule);
                }
              }
            }

            // Returns whatever payload came back, including null or whitespace, with the
            // statistics and any error-processing instructions from the request.
            return new HttpWorkerResult<string>(payload, executionStatistics,
              errorProcessingInstructions);
          }
          catch (Exception ottf)
          {
            // Update all data in exception data for better error handling in caller.
            //
            ottf.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-post-relative-url", relativeUrl);
            // Every failure is annotated with the request context and retry state before any retry
            // decision, so the exception that finally leaves this method carries these values.
            ottf.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-post-mime-type", acceptMimeType);
            ottf.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-post-absolute-url", url);
            ottf.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-post-method", method);
            ottf.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-post-tries", try_);
            ottf.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-post-sleep-ms-exception", sleepMsException);
            ottf.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-post-start-first-try-utc", firstTryStartAtUtc.ToString("yyyyMMddHHmmssfff"));
            ottf.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-post-start-last-try-utc", lastTryStartAtUtc.ToString("yyyyMMddHHmmssfff"));

            // The timeout is recorded only when it differs from the configured default, keeping
            // routine failures free of that entry.
            if (httpTimeoutMs != hwc.DefaultHttpPostTimeoutMs)
            {
              ottf.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-post-timeout-ms", httpTimeoutMs);
            }

            // Object name is known at this point in processing.
            //
            ottf.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-post-object-name", objectDefinitionFullQualifiedName);

            // Query object is know at this point in processing.
            //
            ottf.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-post-query-object", queryObject?.ToString());

            // Content type is know at this point in processing.
            //
            ottf.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-post-content-type", contentType);

            ottf.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-post-authenticate", authenticate);

            ottf.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-post-prevent-retry-on-authentication-failure", preventRetryOnAuthenticationFailure);

            ottf.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-post-partition-code", partitionCode);

            ottf.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-post-parameters", parameters?.ToString());

            ottf.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-post-allow-retry-on-connection-loss", allowRetryOnConnectionLoss);

            ottf.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-post-call-safe-name-overrule", callSafeNameOverrule);

            ottf.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-post-throw-exception-non-successful", throwExceptionOnNonSuccessfulStatusCode);

            // The OAuth path needs all three conditions. With oauthExceptionMaxTries of 3, tries 1
            // and 2 reauthenticate here; an OAuth failure on try 3 falls through to the general
            // recovery handling instead.
            if (ExtensionMethods.IsSelfOrInnerOAuthException(ottf) &&
                try_ < hwc.oauthExceptionMaxTries &&
                !preventRetryOnAuthenticationFailure)
            {
              DraritixTrace.WriteLine(owner, executionOptions,
                $"OAuth Exception on POST; try to reauthenticate in try {try_:N0} out of {hwc.oauthExceptionMaxTries:N0}.",
                DataGppKeyValues.FenlaDexOda627, LoggingLevel.Warning,
                remoteCorrelationId: executionStatistics?.RemoteCorrelationIds, number: try_);

              // The reauthentication result controls the loop; when it reports failure, the
              // original exception is rethrown with its stack trace preserved.
              keepTrying = self.Reauthenticate(owner, executionOptions, sqlExecutionStep);

              if (!keepTrying)
              {
                ExceptionDispatchInfo.Capture(ottf).Throw();

                throw;
              }

              long oauthExceptionSleepInitialMs      = hwc.oauthExceptionSleepInitialMs;
              long oauthExceptionSleepMaxMs          = hwc.oauthExceptionSleepMaxMs;
              double oauthExceptionSleepMultiplicator = hwc.oauthExceptionSleepMultiplicator;

              // On the first failure the sleep is the initial value plus a random variation. If
              // the factor returned 0.2 with an initial 1000 ms, the sleep is 1200 ms. A smaller
              // sleep left by an earlier failure is raised to the initial value.
              if (sleepMsException == null)
              {
                sleepMsException = (long)(oauthExceptionSleepInitialMs * (1 + NextTimeVariationOnExceptionFactor()));
              }
              else if (sleepMsException < oauthExceptionSleepInitialMs)
              {
                sleepMsException = oauthExceptionSleepInitialMs;
              }

              double sleepMsExceptionToApply = sleepMsException ?? 0;

              DraritixTrace.WriteLine(owner, executionOptions,
                $"Sleep on OAuth unauthorized for {sleepMsExceptionToApply:N0} ms.", DataGppKeyValues.FenlaDexOda628,
                LoggingLevel.Debug, objectOrAction: callSafeNameOverrule ??
                                                    objectDefinition?.GetFullQualifiedName(owner,
                                                      executionOptions, sqlExecutionStep),
                partitionCode: partitionCode,
                remoteCorrelationId: executionStatistics?.RemoteCorrelationIds,
                time: sleepMsExceptionToApply);

              // The delay takes the execution's cancellation token, so a cancelled run stops
              // waiting instead of sleeping out the backoff.
              await ThreadUtility.Delay(owner, executionOptions, sqlExecutionStep, sleepMsExceptionToApply,
                executionOptions.CancellationToken, DataGppKeyValues.FenlaDexOda795,
                "unauthorized oauth http api", partitionCode, callSafeNameOrOverrule, try_, null).ConfigureAwait(false);

              // Grows the sleep for the next OAuth failure and caps it at
              // oauthExceptionSleepMaxMs.
              sleepMsException = NextBackoffSleepMs(sleepMsException.Value, oauthExceptionSleepMultiplicator);
              if (sleepMsException > oauthExceptionSleepMaxMs)
              {
                sleepMsException = oauthExceptionSleepMaxMs;
              }
            }
            else
            {
              // Only the second item of the recovery information is used. The failure counts as
              // recoverable only when that exception is non-null and reports itself as
              // recoverable.
              Exception? recoveryException = self.GetRecoveryInformationFromException(owner, executionOptions, ottf,
                allowRetryOnConnectionLoss).Item2;

              bool recoverableException = recoveryException != null && recoveryException.IsRecoverable() == true;

              if (recoverableException)
              {
                Exception exceptionForHandling = recoveryException ?? ottf;

                // The failure is reduced to a kind plus an optional HTTP status and web status.
                // The classifier combines these with the elapsed time, and the lookup turns the
                // classification into the maximum tries and the sleep bounds.
                HttpFailureKind failureKind = HttpFailureDescriptor.Describe(owner, executionOptions, exceptionForHandling,
                  out HttpStatusCode? failureStatusCode, out WebExceptionStatus? failureWebExceptionStatus);

                HttpErrorClassification classification = HttpErrorClassifier.Classify(failureKind, failureStatusCode,
                  failureWebExceptionStatus, DateTime.UtcNow - lastTryStartAtUtc);

                HttpRetrySettings retrySettings = HttpRetrySettingsLookup.GetSettings(owner, executionOptions, hwc, classification);

                // For an overload exception, the retry settings take on the minimum and maximum
                // backoff that the exception carries.
                if (exceptionForHandling is ApiOverloadException apiOverloadException)
                {
                  retrySettings = retrySettings.WithPlatformRequestedSleep(apiOverloadException.MinimumBackoffTimeMs,
                    apiOverloadException.MaximumBackoffTimeMs);
                }

                int    httpMaxTries       = retrySettings.MaxTries;
                double sleepInitialMs     = retrySettings.SleepInitialMs;
                double sleepMaxMs         = retrySettings.SleepMaxMs;
                double sleepMultiplicator = retrySettings.SleepMultiplicator;

                // These branches only choose the trace text and code for the failure kind; they do
                // not change the retry decision.
                if (failureKind == HttpFailureKind.Socket)
                {
                  DraritixTrace.WriteLine(owner, executionOptions,
                    $"A socket exception occurred: {(exceptionForHandling as SocketException)?.SocketErrorCode}.",
                    DataGppKeyValues.FenlaDexOda629, LoggingLevel.Warning,
                    remoteCorrelationId: executionStatistics?.RemoteCorrelationIds);
                }
                else if (failureKind == HttpFailureKind.Io)
                {
                  DraritixTrace.WriteLine(owner, executionOptions,
                    $"An I/O exception occurred: {ottf.Message}.", DataGppKeyValues.FenlaDexOda630, LoggingLevel.Warning,
                    remoteCorrelationId: executionStatistics?.RemoteCorrelationIds);
                }
                else if (failureKind == HttpFailureKind.ApiOverload)
                {
                  DraritixTrace.WriteLine(owner, executionOptions,
                    $"An API overload exception occurred: {ottf.Message}.", DataGppKeyValues.FenlaDexOda631, LoggingLevel.Warning,
                    remoteCorrelationId: executionStatistics?.RemoteCorrelationIds);
                }
                else if (failureKind == HttpFailureKind.Json)
                {
                  DraritixTrace.WriteLine(owner, executionOptions,
                    $"A JSON exception occurred: {ottf.Message}.", DataGppKeyValues.FenlaDexOda638, LoggingLevel.Warning,
                    remoteCorrelationId: executionStatistics?.RemoteCorrelationIds);
                }
                else if (failureKind == HttpFailureKind.Transport)
                {
                  HttpFailureResponseFacts? responseFacts = HttpFailureDescriptor.DescribeResponse(exceptionForHandling);

                  if (responseFacts != null)
                  {
                    DraritixTrace.WriteLine(owner, executionOptions,
                      $"A web server exception occurred with status code '{responseFacts.StatusCode}': {responseFacts.TransportMessage}.",
                      DataGppKeyValues.FenlaDexOda632, LoggingLevel.Warning,
                      remoteCorrelationId: executionStatistics?.RemoteCorrelationIds);
                  }

                  // Each error family gets its own trace code. The timeout family also records the
                  // timeout that was in effect.
                  switch (classification.Family)
                  {
                    case HttpErrorFamily.Unauthorized:
                      DraritixTrace.WriteLine(owner, executionOptions,
                        $"A web exception occurred: {ottf.Message}.", DataGppKeyValues.FenlaDexOda633, LoggingLevel.Warning,
                        remoteCorrelationId: executionStatistics?.RemoteCorrelationIds);
                      break;
                    case HttpErrorFamily.NotImplemented:
                      DraritixTrace.WriteLine(owner, executionOptions,
                        $"A web exception occurred: {ottf.Message}.", DataGppKeyValues.FenlaDexOda634, LoggingLevel.Warning,
                        remoteCorrelationId: executionStatistics?.RemoteCorrelationIds);
                      break;
                    case HttpErrorFamily.UnprocessableEntity:
                      DraritixTrace.WriteLine(owner, executionOptions,
                        $"A web exception occurred: {ottf.Message}.", DataGppKeyValues.FenlaDexOda635, LoggingLevel.Warning,
                        remoteCorrelationId: executionStatistics?.RemoteCorrelationIds);
                      break;
                    case HttpErrorFamily.NotFound:
                      DraritixTrace.WriteLine(owner, executionOptions,
                        $"A web exception occurred: {ottf.Message}.", DataGppKeyValues.FenlaDexOda780, LoggingLevel.Warning,
                        remoteCorrelationId: executionStatistics?.RemoteCorrelationIds);
                      break;
                    case HttpErrorFamily.Timeout:
                      DraritixTrace.WriteLine(owner, executionOptions,
                        $"A web timeout exception occurred (timeout {httpTimeoutMs:N0} ms): {ottf.Message}.",
                        DataGppKeyValues.FenlaDexOda636, LoggingLevel.Warning,
                        remoteCorrelationId: executionStatistics?.RemoteCorrelationIds, timeout: httpTimeoutMs);
                      break;
                    case HttpErrorFamily.Unknown:
                    case HttpErrorFamily.TransportFailure:
                      DraritixTrace.WriteLine(owner, executionOptions,
                        $"A web exception occurred: {ottf.Message}.", DataGppKeyValues.FenlaDexOda637, LoggingLevel.Warning,
                        remoteCorrelationId: executionStatistics?.RemoteCorrelationIds);
                      break;
                  }
                }
                else
                {
                  string exceptionAsTypeName = Draritix.Basics.DataBasicUtility.GetSimplifiedTypeName(owner, executionOptions, ottf.GetType());
                  DraritixTrace.WriteLine(owner, executionOptions,
                    $"An exception occurred of type '{exceptionAsTypeName}': {ottf.Message}.", DataGppKeyValues.FenlaDexOda639,
                    LoggingLevel.Warning, remoteCorrelationId: executionStatistics?.RemoteCorrelationIds);
                }

                // The same start rule as the OAuth path, but truncated to int. For example, an
                // initial 500 ms with a factor of 0.1 gives 550 ms.
                if (!sleepMsException.HasValue)
                {
                  sleepMsException = (int)(sleepInitialMs * (1 + NextTimeVariationOnExceptionFactor()));
                }
                else if (sleepMsException < sleepInitialMs)
                {
                  sleepMsException = sleepInitialMs;
                }

                // Retries while the current try is below the maximum. With MaxTries 3, failures on
                // tries 1 and 2 sleep and retry, and a failure on try 3 gives up.
                if (tryCurrent < httpMaxTries)
                {
                  // Tries 1 to 5 each have their own message code; try 6 and later share the last
                  // one.
                  string tryMessageCode =
                    tryCurrent == 1 ? DataGppKeyValues.FenlaDexOda345 :
                    tryCurrent == 2 ? DataGppKeyValues.FenlaDexOda346 :
                    tryCurrent == 3 ? DataGppKeyValues.FenlaDexOda347 :
                    tryCurrent == 4 ? DataGppKeyValues.FenlaDexOda348 :
                    tryCurrent == 5 ? DataGppKeyValues.FenlaDexOda349 :
                    DataGppKeyValues.FenlaDexOda350;

                  Guid messageId           = Guid.NewGuid();

                  string message =
                    $"Try again on failing to retrieve text data of partition '{partitionCode}' after {(DateTime.UtcNow - firstTryStartAtUtc).TotalMilliseconds:N0} ms using '{HttpHelper.AnonymizeUrl(owner, executionOptions, url, false)}' of '{objectDefinition?.CallSafeName}'. Waiting for {sleepMsException:N0} ms and try again. Try #{try_:N0} of {httpMaxTries:N0}; message ID '{messageId}'. {ottf}";

                  DraritixTrace.WriteLine(owner, executionOptions, message, DataGppKeyValues.FenlaDexOda640,
                    LoggingLevel.Warning, remoteCorrelationId: executionStatistics?.RemoteCorrelationIds);

                  // The failure is also reported to the manager as a warning hidden from the user.
                  // The try number serves as the natural key, and the message id links the report
                  // to the trace line above.
                  self.Manager.HandleUnexpectedException(owner, executionOptions, null,
                    new DraritixSystemException(owner, executionOptions,
                      tryMessageCode,
                      message,
                      naturalKey: try_.ToString(),
                      uid: messageId,
                      innerException: ottf),
                    showErrorToUser: false, level: LoggingLevel.Warning, originatingProvider: self);

                  // Uses the normal retry wait unless the failure is an overload and retrying on
                  // connection loss is not allowed; that case takes the overload wait, which also
                  // receives the first try's start time.
                  double sleepMs = allowRetryOnConnectionLoss || failureKind != HttpFailureKind.ApiOverload
                                 ? GetRetryWaitMs(owner, executionOptions, exceptionForHandling,
                                     sleepMsException.GetValueOrDefault(), sleepMaxMs)
                                 : GetOverloadWaitWithoutRetryMs(owner, executionOptions, exceptionForHandling, ottf,
                                     sleepMsException.GetValueOrDefault(), sleepMaxMs, firstTryStartAtUtc);
                                   
                  DraritixTrace.WriteLine(owner, executionOptions,
                    $"Sleep on OData post for {sleepMs:N0} ms.", DataGppKeyValues.FenlaDexOda641, LoggingLevel.Debug,
                    objectOrAction: callSafeNameOverrule ??
                                    objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),
                    partitionCode: partitionCode,
                    remoteCorrelationId: executionStatistics?.RemoteCorrelationIds,
                    time: sleepMs);

                  await ThreadUtility.Delay(owner, executionOptions, sqlExecutionStep, sleepMs,
                    executionOptions.CancellationToken, DataGppKeyValues.FenlaDexOda796,
                    "retry odata api", partitionCode, callSafeNameOrOverrule, try_, null).ConfigureAwait(false);

                  // The next sleep builds on the wait actually applied. For example, 550 ms with a
                  // multiplicator of 2 gives 1100 ms, capped to 1000 ms when sleepMaxMs is 1000.
                  sleepMsException = (long)(sleepMs * sleepMultiplicator);
                  if (sleepMsException > sleepMaxMs)
                  {
                    sleepMsException = sleepMaxMs;
                  }

                  try
                  {
                    // Reauthenticates before the next attempt. A failure here is logged and
                    // ignored, so the retry still goes ahead and the next try surfaces any lasting
                    // problem.
                    self.Reauthenticate(owner, executionOptions, sqlExecutionStep);
                  }
                  catch (Exception reauthenticateException)
                  {
                    DraritixTrace.WriteLine(owner, executionOptions,
                      $"Re-authentication during exception handling failed, ignore till next try: {reauthenticateException}",
                      DataGppKeyValues.FenlaDexOda642, LoggingLevel.Warning,
                      remoteCorrelationId: executionStatistics?.RemoteCorrelationIds);
                  }
                }
                else
                {
                  // With a single allowed try, the original exception is rethrown unwrapped
                  // instead of being turned into the exhausted-retries validation error.
                  if (httpMaxTries == 1)
                  {
                    ExceptionDispatchInfo.Capture(ottf).Throw();
                  }

                  string? existingMessageCode = ottf.GetMessageCode(owner, executionOptions, DataGppKeyValues.FenlaDexOda359);

                  // Picks the exhausted-retries code from the exception's existing code,
                  // defaulting to FenlaDexOda359 when it has none.
                  string exhaustedMessageCode = existingMessageCode == DataGppKeyValues.FenlaDexOda138
                                              ? DataGppKeyValues.FenlaDexOda782
                                              : DataGppKeyValues.FenlaDexOda906;

                  // Whole seconds only: the int cast truncates, so 12.7 seconds is reported as 12.
                  double elapsedSec = (int)(DateTime.UtcNow - firstTryStartAtUtc).TotalSeconds;

                  // Wraps the last failure in a ValidationException built from translated text,
                  // with the try count, elapsed seconds and the provider's translated commercial
                  // name as format arguments.
                  throw new ValidationException(owner, executionOptions, exhaustedMessageCode,
                    StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_odata_crash_msg_par1"), DateTime.UtcNow),
                    StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_odata_crash_hint_par3"),
                      new object[] { try_, elapsedSec, Helpers.Translations.GetTranslation(owner, executionOptions, self.CommercialName) }),
                    null, url, ottf);
                }
              }
              else
              {
                // A non-recoverable failure is logged with its type, message code, partition,
                // elapsed time and anonymized URL, and is then rethrown without another try.
                string message =
                  $"Non-recoverable generic exception of type '{ottf.GetType().Name}' and message code '{ottf.GetMessageCode(owner, executionOptions, DataGppKeyValues.FenlaDexOda517)}' when retrieving text data of partition '{partitionCode}' after {(DateTime.UtcNow - firstTryStartAtUtc).TotalMilliseconds:N0} ms using '{HttpHelper.AnonymizeUrl(owner, executionOptions, url, false)}' of '{objectDefinition?.CallSafeName}'. {ottf}";

                // A cancellation, whether requested on the token or recognized from the exception,
                // is logged as a warning rather than an error.
                LoggingLevel loggingLevel = executionOptions.CancellationToken.IsCancellationRequested ||
                                            ErrorConstants.IsCancellationException(owner, executionOptions, ottf)
                                            ? LoggingLevel.Warning
                                            : LoggingLevel.Error;

                DraritixTrace.WriteLine(owner, executionOptions, message, DataGppKeyValues.FenlaDexOda643,
                  loggingLevel, remoteCorrelationId: executionStatistics?.RemoteCorrelationIds);

                // Rethrows the original exception with its stack trace preserved.
                ExceptionDispatchInfo.Capture(ottf).Throw();
              }
            }
          }
        }
      }

      // Reached only if the loop ends without returning or throwing.
      throw new DraritixSystemException(owner, executionOptions, DataGppKeyValues.FenlaDexOda024,
        $"Internal error! Action did not succeed, but no error.");
    }
  }
}
