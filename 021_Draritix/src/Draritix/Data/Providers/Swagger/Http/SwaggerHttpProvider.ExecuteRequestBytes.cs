/*
 * Fetches the raw response bytes for one Swagger operation, trying the HTTP memory cache first,
 * then the disk cache, and only then calling the remote API. On a live call it builds a fresh
 * request on each attempt: authentication, HTTP method, headers and an encoded body for POST,
 * DELETE or PUT. A successful answer is written back to whichever caches are enabled and were not
 * the source. Failures are sorted by exception type or HTTP status into retry settings. The tries
 * counter and the delay in delayMs carry over between attempts, so each retry waits longer, up to
 * a per-category maximum.
 */
using System;
using System.Buffers;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;

using Draritix.Basics;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData;

using Microsoft.OData.Edm;

using Newtonsoft.Json;

using NJsonSchema;

using NSwag;

namespace Draritix.Data.Providers.Swagger.Http
{
  public abstract partial class SwaggerHttpProvider : JsonProviderFromHttpWithOAuthBase, ISwaggerProvider
  {
    /// <summary>
    /// Returns only after response has been set, either from a cache or from a live call. Every
    /// other outcome leaves by an exception: a validation error, an unsupported method or content
    /// type, a non-recoverable error, or exhausted retries. executionStatistics comes from
    /// whichever cache lookup or request ran last.
    /// </summary>
    private void ExecuteSwaggerRequestBytes(GlobalState                          owner
      , ExecutionOptions                   executionOptions
      , SqlExecutionStep                   sqlExecutionStep
      , string                             sessionIOAction
      , OpenApiOperationDescription        operation
      , SwaggerRequest                     requestSwaggerRequest
      , string                             partitionCode
      , SwaggerObjectDefinition            objectDefinition
      , QueryObject                        queryObject
      , string                             callSafeNameOverrule
      , string                             absoluteUrl
      , bool                               allowRetryOnConnectionLoss
      , CacheSettings                      cacheSettings
      , ParameterList                      parameters
      , string                             acceptMimeType 
      , string                             publicQueryParameters
      , out byte[]                         response
      , out ExecutionStatistics            executionStatistics)
    {
      #region Parameter validation

      // These three inputs are required. objectDefinition may be null: it is only dereferenced
      // with ?., so fullTableName then comes from callSafeNameOverrule or stays null.
      if (cacheSettings is null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgensgr031", "Missing cache settings.", partitionCode: partitionCode);
      }

      if (requestSwaggerRequest is null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgensgr032", "Missing request.", partitionCode: partitionCode);
      }

      if (operation is null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgensgr033", "Missing operation description.", partitionCode: partitionCode);
      }

      #endregion Parameter validation

      var cache    = cacheSettings;
      // Despite its name, url holds the request's checksum, not an address. It only feeds the
      // cache id below, so two requests with the same checksum share cache entries.
      var url      = requestSwaggerRequest.DetermineChecksum(owner, executionOptions);
      var bodyHash = (string)null;

      // This id is the cache key for both the lookups and the stores further down. It is computed
      // once, so every attempt in the retry loop reads and writes the same entries. bodyHash is
      // passed as null.
      var absoluteUrlForIndexUsage = GetResultCacheId(owner, executionOptions, sqlExecutionStep, cacheSettings, absoluteUrl, objectDefinition, partitionCode, DataContainerId, bodyHash, url, callSafeNameOverrule, absoluteUrl, true);

      // Dataset can be in different webdata-containers using the same cache!

      var fullTableName = !string.IsNullOrEmpty(callSafeNameOverrule)
        ? callSafeNameOverrule
        : objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

      // These flags only govern reading from the caches; storing is decided separately by the
      // StoreAnswer settings after a live fetch.
      var getFromMemoryCache = cache.AllowRetrieveFromHttpMemoryCache;
      var getFromCache       = cache.AllowRetrieveFromDiskCache;
      // Out parameters are cleared first, so a cache miss leaves them null until a lookup or the
      // live request fills them.
      response             = null; // No response retrieved.
      executionStatistics  = null;
      var method           = (string)null;
      // Read as "still needs to be fetched": it becomes false as soon as a cache supplies a
      // response, and that skips every later step.
      var fetched          = true;
      bool gotFromMemoryCache;
      bool gotFromCache;

      // The memory cache is tried first and may reject entries older than
      // RetrieveFromHttpMemoryCacheMaxAgeSec.
      if (getFromMemoryCache)
      {
        gotFromMemoryCache = HttpWorker.TryGetHttpFromMemoryCache(owner, executionOptions, sqlExecutionStep, this, objectDefinition, parameters, callSafeNameOverrule, publicQueryParameters, absoluteUrlForIndexUsage, cacheSettings.RetrieveFromHttpMemoryCacheMaxAgeSec, absoluteUrl, DataContainerId, out var cachedResponseFromMemory, out executionStatistics);
        // A hit needs both a true result and a non-null object. When the lookup reports true with
        // a null object, the code still fetches live, but gotFromMemoryCache stays true, so the
        // memory store after the fetch is skipped.
        if (
          gotFromMemoryCache
          && cachedResponseFromMemory != null)
        {
          // Both the body and the method are taken from the cached entry; method is not used
          // further on this path.
          response    = cachedResponseFromMemory.GetResponseBinaryBody(owner, executionOptions);
          method      = cachedResponseFromMemory.Method;
          fetched       = false;
        }
      }
      else
      {
        gotFromMemoryCache = false;
      }
      
      // Disk is consulted only when memory gave nothing. A memory hit therefore never refreshes or
      // reads the disk copy.
      if (fetched)
      {
        if (getFromCache)
        {
          // The disk lookup also gets the full table name and partition code, which together with
          // the cache id identify the stored entry.
          gotFromCache = HttpWorker.TryGetHttpFromDiskCache(owner, executionOptions, sqlExecutionStep, this, objectDefinition, parameters, callSafeNameOverrule, publicQueryParameters, cacheSettings, absoluteUrlForIndexUsage, absoluteUrl, DataContainerId, DataContainerAlias, true, partitionCode, fullTableName, out var cachedResponseFromDisk, out executionStatistics);

          if (
            gotFromCache
            && cachedResponseFromDisk != null)
          {
            response = cachedResponseFromDisk.GetResponseBinaryBody(owner, executionOptions);
            method   = cachedResponseFromDisk.Method;
            fetched  = false;
          }
        }
        else
        {
          gotFromCache = false;
        }

        // Only reached when neither cache supplied a body: from here on, each pass of the loop is
        // one live HTTP attempt.
        if (fetched)
        {
          // Could not fetch from cache using the same destination URL.

          // Execute API (repeatedly until it succeeds).

          var    tries                = 0;
          // Null means no failure has happened yet. Once set, the value survives across attempts
          // and across the OAuth and generic error paths, so backoff keeps growing over mixed
          // failure kinds.
          var    delayMs              = (double?)null;
          // overallFetchStarted spans all attempts and feeds the durations in log text and in the
          // final error. tryStarted is reset per attempt and drives the 15-second BadRequest rule.
          var    overallFetchStarted  = DateTime.UtcNow;
          var    tryStarted           = DateTime.UtcNow;
          var    tryAgain             = true;
          var    oauthExceptionHandled = false;

          // Timeouts are read once and passed to every attempt; the request builder also receives
          // the attempt number.
          var httpGetTimeoutMs         = HttpWorkerConfig.HttpGetTimeoutMs;
          var httpGetTimeoutMaxOnRetryMs = HttpWorkerConfig.HttpGetTimeoutMaxOnRetryMs;
          // The loop is left by the return after a successful fetch or by a throw; every handled
          // failure falls through to the next pass.
          do
          {
            tryStarted           = DateTime.UtcNow;
            tries++;
            
            // A new correlation id per attempt lets each try be traced separately in access logs.
            var logAccessCorrelationId = Guid.NewGuid();

            var originalExceptionAbsoluteUrl = (string)null;


            IDraritixHttpRequest httpRequest = null;

            try
            {
              #region Construct

              // The request object is built anew on every attempt, so authentication, headers and
              // the body stream are applied fresh each time rather than reused after a failure.
              httpRequest = HttpHelper.GetHttpGetRequest(owner, executionOptions, Manager, absoluteUrl, acceptMimeType, null, httpGetTimeoutMs, httpGetTimeoutMaxOnRetryMs, tries, false, null, true, false, HttpWorkerConfig.MaxAcceptedUrlLength, null, GetHttpClient(owner, executionOptions), Name);

              var body = (string)null;

              // authenticate
              AddAuthenticationToRequest(owner, executionOptions, sqlExecutionStep, httpRequest);

              // Determine method.
              if (!string.IsNullOrEmpty(requestSwaggerRequest.Method))
              {
                // An explicit method on the request wins over the one declared by the operation.
                method = requestSwaggerRequest.Method;
              }
              else if (operation.Method == "get")
              {
                // The operation's method is compared exactly, so only lower-case "get", "post",
                // "delete" and "put" map to a verb.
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
                // Any other declared verb, such as "patch", stops the call before anything is
                // sent. The exception is caught below and classified like any other failure.
                throw new DraritixSystemException(owner, executionOptions, "itgensgr034"
                  , $"Unsupported HTTP method '{operation.Method}' on table '{fullTableName}'."
                  , partitionCode: partitionCode
                  , tableName: fullTableName);
              }

              httpRequest.Method = method;

              // Headers are applied after authentication, so a request header whose key matches
              // one written by authentication replaces it through the indexer.
              if (requestSwaggerRequest.Headers.Count > 0)
              {
                foreach (var header in requestSwaggerRequest.Headers)
                {
                  httpRequest.Headers[header.Key] = header.Value;
                }
              }

              var requestBodyBytes = (byte[]) null;

              // Only these three verbs get a body; a GET leaves requestBodyBytes null, which is
              // what DoRequestBytes then receives.
              if (string.Equals(method, "POST", StringComparison.OrdinalIgnoreCase)
                  || string.Equals(method, "DELETE", StringComparison.OrdinalIgnoreCase)
                  || string.Equals(method, "PUT", StringComparison.OrdinalIgnoreCase))
              {
                // The operation's own Consumes list is used when present; otherwise ActualConsumes
                // is used.
                var requestContentTypes = operation.Operation.Consumes
                                          ?? operation.Operation.ActualConsumes;

                var requestContentTypesStr = StringifyFormat.JoinNull(", ", requestContentTypes);

                string contentType;

                // A raw body string takes priority over structured Body and FormData, and is sent
                // with the request's own BodyContentType without checking it against the
                // operation's content types.
                if (!string.IsNullOrEmpty(requestSwaggerRequest.BodyRawString))
                {
                  contentType = requestSwaggerRequest.BodyContentType;
                  body = requestSwaggerRequest.BodyRawString;
                }
                else if (requestSwaggerRequest.Body.Count > 0)
                {
                  // Structured Body values can only be encoded when the operation lists content
                  // types; without them the body format cannot be chosen.
                  if (requestContentTypes == null)
                  {
                    throw new DraritixSystemException(owner, executionOptions, "itgensgr035"
                      , $"No request content types on table '{fullTableName}'."
                      , partitionCode: partitionCode
                      , tableName: fullTableName);
                  }

                  // Form encoding is tested before JSON, so an operation that accepts both
                  // receives a form-encoded body.
                  if (requestContentTypes.Contains("application/x-www-form-urlencoded"))
                  {
                    contentType = "application/x-www-form-urlencoded";
                    // Each entry becomes an URL-encoded key=value pair joined by '&'. For example,
                    // two entries k1→v1 and k2→v2 give "k1=v1&k2=v2", with values first converted
                    // to strings.
                    body = StringifyFormat.JoinNull("&", requestSwaggerRequest.Body.Select(i => $"{HttpHelper.UrlEncode(owner, executionOptions, i.Key, false)}={HttpHelper.UrlEncode(owner, executionOptions, DataBasicUtility.ConvertToString(owner, executionOptions, i.Value), false)}"));
                  }
                  else if (requestContentTypes.Contains("application/json"))
                  {
                    contentType = "application/json";
                    // The whole Body tree is serialized with TreeToJsonConverter rather than the
                    // default Newtonsoft handling.
                    body = JsonConvert.SerializeObject(requestSwaggerRequest.Body, new TreeToJsonConverter(owner, executionOptions));
                  }
                  else
                  {
                    throw new DraritixSystemException(owner, executionOptions, "itgensgr159"
                      , $"Unsupported request content types '{requestContentTypesStr}' on table '{fullTableName}'."
                      , partitionCode: partitionCode
                      , tableName: fullTableName);
                  }
                }
                else if (requestSwaggerRequest.FormData.Count > 0)
                {
                  contentType = (string)null;
                  body = (string)null;
                }
                else
                {
                  contentType = (string)null;
                  body = (string)null;
                }

                // Nothing is written when no body was produced, so such a POST, PUT or DELETE goes
                // out without a content type or length set here.
                if (body != null)
                {
                  requestBodyBytes = Encoding.UTF8.GetBytes(body);
                  httpRequest.ContentType = contentType;
                  // ContentLength is the UTF-8 byte count, not the string length. For example, "é"
                  // counts as 2 bytes. It is set before the stream is written.
                  httpRequest.ContentLength = requestBodyBytes.Length;
                  using (var requestStream = httpRequest.GetRequestStream(owner, executionOptions))
                  {
                    requestStream.Write(requestBodyBytes, 0, requestBodyBytes.Length);
                  }
                }
              }

              #endregion Construct

              #region Fetch

              var forcedCallSafeNameOverrule = (string)null;
              var forcedAbsoluteUrlForIndexUsage = true;

              // The encoded body bytes are passed along as well as written to the request stream,
              // and executionStatistics is replaced by this call's statistics.
              response = HttpWorker.DoRequestBytes(owner, executionOptions, sqlExecutionStep, this, sessionIOAction, httpRequest, absoluteUrl, objectDefinition, queryObject, partitionCode, callSafeNameOverrule, forcedCallSafeNameOverrule, forcedAbsoluteUrlForIndexUsage, allowRetryOnConnectionLoss, parameters, logAccessCorrelationId, true, requestBodyBytes, httpGetTimeoutMs, httpGetTimeoutMaxOnRetryMs, absoluteUrlForIndexUsage, publicQueryParameters, out executionStatistics, out var _);

              // The answer is stored in memory only when storing is enabled, it did not come from
              // a memory hit, and CanStoreAnswerInHttpMemoryCache accepts the response and its
              // statistics.
              if (cacheSettings.StoreAnswerInHttpMemoryCache 
                  && !gotFromMemoryCache 
                  && CanStoreAnswerInHttpMemoryCache(owner, executionOptions, sqlExecutionStep, response, executionStatistics))
              {
                var httpResponseCacheObject = new HttpResponseCacheObject(owner, executionOptions, response, executionStatistics?.Headers, executionStatistics?.ReturnUrl, method, null, HttpWorkerConfig.HttpMemoryCacheCompressionLevel, absoluteUrlForIndexUsage, DataContainerId, GetUserLogOnCode(owner, executionOptions), executionStatistics?.ResponseContentType, executionStatistics?.ResponseStatusCode, partitionCode, fullTableName, executionStatistics);

                HttpWorker.MemorizeInHttpMemoryCache(owner, executionOptions, sqlExecutionStep, this, httpResponseCacheObject, DataContainerId);
              }

              // The disk store mirrors the memory store but uses its own compression level and can
              // be told to ignore write errors.
              if (cacheSettings.StoreAnswerInDiskCache
                  && !gotFromCache
                  && CanStoreAnswerInHttpDiskCache(owner, executionOptions, sqlExecutionStep, response, executionStatistics))
              {
                var httpResponseCacheObject = new HttpResponseCacheObject(owner, executionOptions, response, executionStatistics?.Headers, executionStatistics?.ReturnUrl, method, null, HttpWorkerConfig.HttpDiskCacheCompressionLevel, absoluteUrlForIndexUsage, DataContainerId, GetUserLogOnCode(owner, executionOptions), executionStatistics?.ResponseContentType, executionStatistics?.ResponseStatusCode, partitionCode, fullTableName, executionStatistics);

                HttpWorker.MemorizeInHttpDiskCache(owner, executionOptions, sqlExecutionStep, this, cacheSettings, httpResponseCacheObject, Name, DataContainerId, DataContainerAlias, HttpWorkerConfig.HttpDiskCacheIgnoreWriteErrors, true, partitionCode, objectDefinition, callSafeNameOverrule);
              }

              #endregion Fetch

              // Success leaves the loop and the method directly; the out parameters already hold
              // the fetched bytes and statistics.
              return;
            }
            catch (Exception e)
            {
              // The URL and the attempt count are attached to the exception's Data so that callers
              // catching it, even after a rethrow, can see which try failed.
              e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-get-absolute-url", originalExceptionAbsoluteUrl);
              e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-get-tries", tries);
              
              // An OAuth failure gets its own path while tries is below oauthExceptionMaxTries.
              // Once that limit is reached, the same exception goes through the generic
              // classification below.
              if (ExtensionMethods.IsSelfOrInnerOAuthException(e)
                  && tries < HttpWorkerConfig.oauthExceptionMaxTries
                  && !oauthExceptionHandled)
              {
                DraritixTrace.WriteLine(owner, executionOptions, $"OAuth Exception on GET; try to reauthenticate in try {tries:N0} out of {HttpWorkerConfig.oauthExceptionMaxTries:N0}.", "itgensgr050", webServiceObject: fullTableName, partitionCode: partitionCode, correlationid: executionStatistics?.RemoteCorrelationIds, counter: tries);

                // A false result means re-authentication failed, and the original exception is
                // rethrown unchanged.
                tryAgain = Reauthenticate(owner, executionOptions, sqlExecutionStep);

                if (!tryAgain)
                {
                  // Re-authentication failed.
                  throw;
                }

                var oauthExceptionSleepInitialMs    = HttpWorkerConfig.oauthExceptionSleepInitialMs;
                var oauthExceptionSleepMaxMs        = HttpWorkerConfig.oauthExceptionSleepMaxMs;
                var oauthExceptionSleepMultiplicator = HttpWorkerConfig.oauthExceptionSleepMultiplicator; 

                // The first OAuth delay is the initial value scaled by a random variation. A delay
                // carried over from an earlier failure is raised to at least the initial value.
                if (!delayMs.HasValue)
                {
                  delayMs = (long)(oauthExceptionSleepInitialMs
                            * (1 + HttpWorker.NextTimeVariationOnExceptionFactor()));
                }
                else if (delayMs.Value < oauthExceptionSleepInitialMs)
                {
                  delayMs = oauthExceptionSleepInitialMs;
                }

                var delayMsIndication = delayMs ?? 0;

                DraritixTrace.WriteLine(owner, executionOptions, $"Sleep on OAuth unauthorized for {delayMsIndication:N0} ms.", "itgensgr117", LoggingLevel.Debug, webServiceObject: fullTableName, partitionCode: partitionCode, correlationid: executionStatistics?.RemoteCorrelationIds, milliseconds: delayMsIndication);
                ThreadUtility.Sleep(owner, executionOptions, sqlExecutionStep, delayMsIndication, "itgensgr167", "unauthorized oauth swagger http api", partitionCode, fullTableName, tries);

                // Here the delay grows after sleeping. For example, initial 1000 ms with variation
                // 0.1 sleeps 1100 ms, and with multiplicator 2 the next delay becomes 2200 ms,
                // capped at oauthExceptionSleepMaxMs.
                delayMs = (long)(delayMs.Value * oauthExceptionSleepMultiplicator);

                if (delayMs.Value > oauthExceptionSleepMaxMs)
                {
                  delayMs = oauthExceptionSleepMaxMs;
                }
              }
              else
              {
                // Item1 says whether the failure is recoverable at all. Item2 is the inner
                // exception used to pick the retry settings below.
                var recoveryInformation  = GetRecoveryInformationFromException(owner, executionOptions, e, allowRetryOnConnectionLoss);
                var	isBusinessStatus     = recoveryInformation.Item1;
                var	innerBusinessException = recoveryInformation.Item2;

                // Non-recoverable failures are logged with the full exception text and rethrown
                // unchanged, so no retry settings are chosen.
                if (!isBusinessStatus)
                {
                  var descriptionNonRecoverable = $"Non-recoverable generic exception of type '{e.GetType().Name}' and message code '{e.GetMessageCode(owner, executionOptions, "itgensgr077")}' when retrieving text data of partition '{partitionCode}' after {(DateTime.UtcNow - overallFetchStarted).TotalMilliseconds:N0} ms using '{HttpHelper.AnonymizeUrl(owner, executionOptions, originalExceptionAbsoluteUrl)}' of '{fullTableName}'. {e}";

                  DraritixTrace.WriteLine(owner, executionOptions, descriptionNonRecoverable, "itgensgr130", webServiceObject: fullTableName, partitionCode: partitionCode, correlationid: executionStatistics?.RemoteCorrelationIds);

                  throw;
                }

                #region Configure try for different error situations

                int    maxTries;
                double sleepInitialMs, sleepMaxMs, sleepMultiplicator;
                bool isExplicitAttempt;

                // From here on isBusinessStatus is always true, because the false case has already
                // rethrown. Each branch only fills maxTries, the three sleep settings and whether
                // the attempt is reported as explicit.
                if (isBusinessStatus
                    && innerBusinessException is SocketException socketException)
                {
                  DraritixTrace.WriteLine(owner, executionOptions, $"A socket exception occurred: {socketException.SocketErrorCode}.", "itgensgr051", webServiceObject: fullTableName, partitionCode: partitionCode, correlationid: executionStatistics?.RemoteCorrelationIds);
                  isExplicitAttempt = false;
                  maxTries = HttpWorkerConfig.downloadErrorSocketExceptionMaxTries;
                  sleepInitialMs = HttpWorkerConfig.downloadErrorSocketExceptionSleepInitialMs;
                  sleepMaxMs = HttpWorkerConfig.downloadErrorSocketExceptionSleepMaxMs;
                  sleepMultiplicator = HttpWorkerConfig.downloadErrorSocketExceptionSleepMultiplicator;
                }
                else if (isBusinessStatus
                         && innerBusinessException is IOException)
                {
                  DraritixTrace.WriteLine(owner, executionOptions, $"An I/O exception occurred: {e.Message}.", "itgensgr052", webServiceObject: fullTableName, partitionCode: partitionCode, correlationid: executionStatistics?.RemoteCorrelationIds);
                  isExplicitAttempt = false;
                  maxTries = HttpWorkerConfig.downloadErrorIoExceptionMaxTries;
                  sleepInitialMs = HttpWorkerConfig.downloadErrorIoExceptionSleepInitialMs;
                  sleepMaxMs = HttpWorkerConfig.downloadErrorIoExceptionSleepMaxMs;
                  sleepMultiplicator = HttpWorkerConfig.downloadErrorIoExceptionSleepMultiplicator;
                }
                else if (isBusinessStatus && innerBusinessException is ApiOverloadException apiOverloadException)
                {
                  DraritixTrace.WriteLine(owner, executionOptions, $"An API overload exception occurred: {e.Message}.", "itgensgr118", webServiceObject: fullTableName, partitionCode: partitionCode, correlationid: executionStatistics?.RemoteCorrelationIds);
                  isExplicitAttempt = false;
                  maxTries = HttpWorkerConfig.downloadErrorTooManyRequestsMaxTries;
                  // The server's requested backoff wins when it is larger. For example, a
                  // configured initial 1000 ms and MinimumBackoffTimeMs 5000 give sleepInitialMs
                  // 5000.
                  sleepInitialMs = Math.Max(HttpWorkerConfig.downloadErrorTooManyRequestsSleepInitialMs, apiOverloadException.MinimumBackoffTimeMs);
                  sleepMaxMs = Math.Max(HttpWorkerConfig.downloadErrorTooManyRequestsSleepMaxMs, apiOverloadException.MaximumBackoffTimeMs);
                  sleepMultiplicator = HttpWorkerConfig.downloadErrorTooManyRequestsSleepMultiplicator;
                }
                else if (innerBusinessException is DraritixHttpException or ValidationException { InnerException: DraritixHttpException })
                {
                  var httpException = innerBusinessException as DraritixHttpException
                                      ?? (innerBusinessException as ValidationException)?.InnerException as DraritixHttpException;

                  var responsePayload = httpException?.ResponsePayload;

                  // The status code for classification is derived from the response payload. When
                  // a payload exists, it is also logged and stored in the exception's Data.
                  var webStatusCode = HttpHelper.GetHttpGetWebResponseStatusCode(owner, executionOptions, responsePayload);

                  if (responsePayload != null)
                  {
                    DraritixTrace.WriteLine(owner, executionOptions, $"A web server exception occurred with status code '{responsePayload.StatusCode}': {innerBusinessException.Message}.", "itgensgr119", webServiceObject: fullTableName, partitionCode: partitionCode, correlationid: executionStatistics?.RemoteCorrelationIds);
                    e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-get-status-code", responsePayload.StatusCode);
                  }

                  // Each known status code maps to its own group of HttpWorkerConfig settings;
                  // only the branch that matches supplies the retry limits for this failure.
                  if (webStatusCode == HttpStatusCode.InternalServerError)
                  {
                    isExplicitAttempt = false;
                    maxTries = HttpWorkerConfig.downloadErrorInternalServerErrorMaxTries;
                    sleepInitialMs = HttpWorkerConfig.downloadErrorInternalServerErrorSleepInitialMs;
                    sleepMaxMs = HttpWorkerConfig.downloadErrorInternalServerErrorSleepMaxMs;
                    sleepMultiplicator = HttpWorkerConfig.downloadErrorInternalServerErrorSleepMultiplicator;
                  }
                  else if (webStatusCode == HttpStatusCode.ServiceUnavailable)
                  {
                    isExplicitAttempt = false;
                    maxTries = HttpWorkerConfig.downloadErrorServerUnavailableMaxTries;
                    sleepInitialMs = HttpWorkerConfig.downloadErrorServerUnavailableSleepInitialMs;
                    sleepMaxMs = HttpWorkerConfig.downloadErrorServerUnavailableSleepMaxMs;
                    sleepMultiplicator = HttpWorkerConfig.downloadErrorServerUnavailableSleepMultiplicator;
                  }
                  else if (webStatusCode == HttpStatusCode.TooManyRequests)
                  {
                    isExplicitAttempt = false;
                    maxTries = HttpWorkerConfig.downloadErrorTooManyRequestsMaxTries;
                    sleepInitialMs = HttpWorkerConfig.downloadErrorTooManyRequestsSleepInitialMs;
                    sleepMaxMs = HttpWorkerConfig.downloadErrorTooManyRequestsSleepMaxMs;
                    sleepMultiplicator = HttpWorkerConfig.downloadErrorTooManyRequestsSleepMultiplicator;
                  }
                  else if (webStatusCode == HttpStatusCode.BadGateway)
                  {
                    isExplicitAttempt = false;
                    maxTries = HttpWorkerConfig.downloadErrorBadGatewayMaxTries;
                    sleepInitialMs = HttpWorkerConfig.downloadErrorBadGatewaySleepInitialMs;
                    sleepMaxMs = HttpWorkerConfig.downloadErrorBadGatewaySleepMaxMs;
                    sleepMultiplicator = HttpWorkerConfig.downloadErrorBadGatewaySleepMultiplicator;
                  }
                  else if (webStatusCode == HttpStatusCode.GatewayTimeout
                           || webStatusCode == (HttpStatusCode)524
                           || webStatusCode == (HttpStatusCode)522)
                  {
                    // The two numeric non-standard codes share the gateway-timeout settings.
                    isExplicitAttempt = false;
                    maxTries = HttpWorkerConfig.downloadErrorGatewayTimeoutMaxTries;
                    sleepInitialMs = HttpWorkerConfig.downloadErrorGatewayTimeoutSleepInitialMs;
                    sleepMaxMs = HttpWorkerConfig.downloadErrorGatewayTimeoutSleepMaxMs;
                    sleepMultiplicator = HttpWorkerConfig.downloadErrorGatewayTimeoutSleepMultiplicator;
                  }
                  else if (webStatusCode == (HttpStatusCode)599)
                  {
                    // Network connect timeout error.
                    isExplicitAttempt = false;
                    maxTries = HttpWorkerConfig.downloadErrorNetworkConnectTimeoutMaxTries;
                    sleepInitialMs = HttpWorkerConfig.downloadErrorNetworkConnectTimeoutSleepInitialMs;
                    sleepMaxMs = HttpWorkerConfig.downloadErrorNetworkConnectTimeoutSleepMaxMs;
                    sleepMultiplicator = HttpWorkerConfig.downloadErrorNetworkConnectTimeoutSleepMultiplicator;
                  }
                  else if (webStatusCode == (HttpStatusCode)590)
                  {
                    isExplicitAttempt = false;
                    maxTries = HttpWorkerConfig.downloadError590MaxTries;
                    sleepInitialMs = HttpWorkerConfig.downloadError590SleepInitialMs;
                    sleepMaxMs = HttpWorkerConfig.downloadError590SleepMaxMs;
                    sleepMultiplicator = HttpWorkerConfig.downloadError590SleepMultiplicator;
                  }
                  else if (webStatusCode == HttpStatusCode.RequestTimeout)
                  {
                    isExplicitAttempt = false;
                    maxTries = HttpWorkerConfig.downloadErrorRequestTimeoutMaxTries;
                    sleepInitialMs = HttpWorkerConfig.downloadErrorRequestTimeoutSleepInitialMs;
                    sleepMaxMs = HttpWorkerConfig.downloadErrorRequestTimeoutSleepMaxMs;
                    sleepMultiplicator = HttpWorkerConfig.downloadErrorRequestTimeoutSleepMultiplicator;
                  }
                  else if (webStatusCode == HttpStatusCode.Forbidden)
                  {
                    isExplicitAttempt = false;
                    maxTries = HttpWorkerConfig.downloadErrorForbiddenMaxTries;
                    sleepInitialMs = HttpWorkerConfig.downloadErrorForbiddenSleepInitialMs;
                    sleepMaxMs = HttpWorkerConfig.downloadErrorForbiddenSleepMaxMs;
                    sleepMultiplicator = HttpWorkerConfig.downloadErrorForbiddenSleepMultiplicator;
                  }
                  else if (webStatusCode == HttpStatusCode.Unauthorized)
                  {
                    DraritixTrace.WriteLine(owner, executionOptions, $"A web exception occurred: {e.Message}.", "itgensgr120", webServiceObject: fullTableName, partitionCode: partitionCode, correlationid: executionStatistics?.RemoteCorrelationIds);
                    isExplicitAttempt = false;
                    maxTries = HttpWorkerConfig.downloadErrorUnauthorizedMaxTries;
                    sleepInitialMs = HttpWorkerConfig.downloadErrorUnauthorizedSleepInitialMs;
                    sleepMaxMs = HttpWorkerConfig.downloadErrorUnauthorizedSleepMaxMs;
                    sleepMultiplicator = HttpWorkerConfig.downloadErrorUnauthorizedSleepMultiplicator;
                  }
                  else if (webStatusCode == HttpStatusCode.NotImplemented)
                  {
                    DraritixTrace.WriteLine(owner, executionOptions, $"A web exception occurred: {e.Message}.", "itgensgr121", webServiceObject: fullTableName, partitionCode: partitionCode, correlationid: executionStatistics?.RemoteCorrelationIds);
                    isExplicitAttempt = true;
                    maxTries = HttpWorkerConfig.downloadErrorNotImplementedMaxTries;
                    sleepInitialMs = HttpWorkerConfig.downloadErrorNotImplementedSleepInitialMs;
                    sleepMaxMs = HttpWorkerConfig.downloadErrorNotImplementedSleepMaxMs;
                    sleepMultiplicator = HttpWorkerConfig.downloadErrorNotImplementedSleepMultiplicator;
                  }
                  else if (webStatusCode == HttpStatusCode.UnprocessableEntity)
                  {
                    // Error in the request, retry is of little value.
                    isExplicitAttempt = true;
                    DraritixTrace.WriteLine(owner, executionOptions, $"A web exception occurred: {e.Message}.", "itgensgr122", webServiceObject: fullTableName, partitionCode: partitionCode, correlationid: executionStatistics?.RemoteCorrelationIds);
                    maxTries = HttpWorkerConfig.downloadErrorUnprocessableEntityMaxTries;
                    sleepInitialMs = HttpWorkerConfig.downloadErrorUnprocessableEntitySleepInitialMs;
                    sleepMaxMs = HttpWorkerConfig.downloadErrorUnprocessableEntitySleepMaxMs;
                    sleepMultiplicator = HttpWorkerConfig.downloadErrorUnprocessableEntitySleepMultiplicator;
                  }
                  else if (webStatusCode == HttpStatusCode.BadRequest)
                  {
                    // A BadRequest is retried only when the attempt took over 15 seconds. For
                    // example, a 20-second attempt uses the BadRequest settings, while a 2-second
                    // one gets a single try.
                    var duration = DateTime.UtcNow - tryStarted;

                    if (duration.TotalSeconds > 15)
                    {
                      isExplicitAttempt = false;
                      maxTries = HttpWorkerConfig.downloadErrorBadRequestMaxTries;
                      sleepInitialMs = HttpWorkerConfig.downloadErrorBadRequestSleepInitialMs;
                      sleepMaxMs = HttpWorkerConfig.downloadErrorBadRequestSleepMaxMs;
                      sleepMultiplicator = HttpWorkerConfig.downloadErrorBadRequestSleepMultiplicator;
                    }
                    else
                    {
                      // Do not retry as this HTTP method is clearly not supported.
                      isExplicitAttempt = true;
                      // With maxTries 1, the check tries < maxTries always fails, so the original
                      // exception is rethrown below without the final wrapping error.
                      maxTries = 1;
                      sleepInitialMs = 0;
                      sleepMaxMs = 0;
                      sleepMultiplicator = 1;
                    }
                  }
                  else if (httpException != null
                           && httpException.TransportStatus == WebExceptionStatus.Timeout)
                  {
                    // A transport timeout without a matched status code is retried with the
                    // timeout settings; the logged timeout is the one the request object carried.
                    isExplicitAttempt = false;
                    var timeout = httpRequest?.Timeout;
                    DraritixTrace.WriteLine(owner, executionOptions, $"A web timeout exception occurred (timeout {timeout:N0} ms): {httpException.Message}.", "itgensgr123", webServiceObject: fullTableName, partitionCode: partitionCode, correlationid: executionStatistics?.RemoteCorrelationIds, milliseconds: timeout);
                    maxTries = HttpWorkerConfig.downloadErrorTimeoutMaxTries;
                    sleepInitialMs = HttpWorkerConfig.downloadErrorTimeoutSleepInitialMs;
                    sleepMaxMs = HttpWorkerConfig.downloadErrorTimeoutSleepMaxMs;
                    sleepMultiplicator = HttpWorkerConfig.downloadErrorTimeoutSleepMultiplicator;
                  }
                  else
                  {
                    // Any other HTTP error is reported as an explicit attempt with the general
                    // web-exception settings.
                    isExplicitAttempt = true;
                    DraritixTrace.WriteLine(owner, executionOptions, $"A web exception occurred: {e.Message}.", "itgensgr124", webServiceObject: fullTableName, partitionCode: partitionCode, correlationid: executionStatistics?.RemoteCorrelationIds);
                    maxTries = HttpWorkerConfig.downloadErrorWebExceptionMaxTries;
                    sleepInitialMs = HttpWorkerConfig.downloadErrorWebExceptionSleepInitialMs;
                    sleepMaxMs = HttpWorkerConfig.downloadErrorWebExceptionSleepMaxMs;
                    sleepMultiplicator = HttpWorkerConfig.downloadErrorWebExceptionSleepMultiplicator;
                  }
                }
                else if (innerBusinessException is Newtonsoft.Json.JsonException or System.Text.Json.JsonException)
                {
                  // A wrong Content-Type might give a JSON decode error on the partial answer.
                  // This JSON (de)serialization exception happens on incomplete or incorrect data.
                  DraritixTrace.WriteLine(owner, executionOptions, $"A JSON exception occurred: {e.Message}.", "itgensgr125", webServiceObject: fullTableName, partitionCode: partitionCode, correlationid: executionStatistics?.RemoteCorrelationIds);
                  // Decode errors from either JSON library are treated as transient, because a
                  // partial or mislabeled answer can succeed on another try.
                  isExplicitAttempt = false;
                  maxTries = HttpWorkerConfig.downloadErrorJsonExceptionMaxTries;
                  sleepInitialMs = HttpWorkerConfig.downloadErrorJsonExceptionSleepInitialMs;
                  sleepMaxMs = HttpWorkerConfig.downloadErrorJsonExceptionSleepMaxMs;
                  sleepMultiplicator = HttpWorkerConfig.downloadErrorJsonExceptionSleepMultiplicator;
                  
                }
                else
                {
                  // Unknown exception.
                  var exceptionTypeName = DataBasicUtility.GetSimplifiedTypeName(owner, executionOptions, e.GetType());
                  DraritixTrace.WriteLine(owner, executionOptions, $"An exception occurred of type '{exceptionTypeName}': {e.Message}.", "itgensgr126", webServiceObject: fullTableName, partitionCode: partitionCode, correlationid: executionStatistics?.RemoteCorrelationIds);
                  // Any exception type not matched above is retried with the other-exception
                  // settings and is reported as an explicit attempt.
                  isExplicitAttempt = true;
                  maxTries = HttpWorkerConfig.downloadErrorOtherExceptionMaxTries;
                  sleepInitialMs = HttpWorkerConfig.downloadErrorOtherExceptionSleepInitialMs;
                  sleepMaxMs = HttpWorkerConfig.downloadErrorOtherExceptionSleepMaxMs;
                  sleepMultiplicator = HttpWorkerConfig.downloadErrorOtherExceptionSleepMultiplicator;
                }

                #endregion Configure try for different error situations

                #region React on the retryable exception

                // This is the same shared delay as in the OAuth path. The first failure seeds it
                // with random variation, and a later category with a larger initial value raises
                // it.
                if (!delayMs.HasValue)
                {
                  delayMs = sleepInitialMs * (1 + HttpWorker.NextTimeVariationOnExceptionFactor());
                }
                else if (delayMs.Value < sleepInitialMs)
                {
                  delayMs = sleepInitialMs;
                }

                // For example, with maxTries 3, failures on tries 1 and 2 sleep and loop again,
                // while the third failure goes to the final throw.
                if (tries < maxTries)
                {
                  // Tries 1 to 5 get distinct message codes; every later try shares the last one.
                  var messageCode = tries == 1
                    ? "itgensgr053"
                    : tries == 2
                      ? "itgensgr054"
                      : tries == 3
                        ? "itgensgr055"
                        : tries == 4
                          ? "itgensgr056"
                          : tries == 5
                            ? "itgensgr057"
                            : "itgensgr058";

                  var messageId = Guid.NewGuid();

                  var descriptionError = $"Try again on failing to retrieve text data of partition '{partitionCode}' after {(DateTime.UtcNow - overallFetchStarted).TotalMilliseconds:N0} ms using '{HttpHelper.AnonymizeUrl(owner, executionOptions, originalExceptionAbsoluteUrl)}' of '{fullTableName}'. Waiting for {delayMs:N0} ms and try again. Try #{tries:N0} of {maxTries:N0}; message ID '{messageId}'. {e}";

                  // The flag only chooses which exception type is reported: explicit attempts
                  // become a DraritixSystemException, the others a DraritixSqlException. Both wrap
                  // the caught exception and carry the same message id.
                  Exception exceptionToReport = isExplicitAttempt
                    ? new DraritixSystemException(owner, executionOptions, messageCode, descriptionError, parameter1: tries.ToString(), innerException: e, uid: messageId, partitionCode: partitionCode)
                    : new DraritixSqlException(owner, executionOptions, messageCode, descriptionError, parameter1: tries.ToString(), innerException: e, uid: messageId, partitionCode: partitionCode);
                  
                  DraritixTrace.WriteLine(owner, executionOptions, descriptionError, "itgensgr127", webServiceObject: fullTableName, partitionCode: partitionCode, correlationid: executionStatistics?.RemoteCorrelationIds);

                  // The failure is reported to the manager without being thrown, so the loop can
                  // continue.
                  Manager.HandleUnexpectedException(owner, executionOptions, null, exceptionToReport, originatingProvider: this);

                  // Unlike the OAuth path, the delay is multiplied before sleeping. For example,
                  // initial 1000 ms with no variation and multiplicator 2 makes the first sleep
                  // 2000 ms, capped at sleepMaxMs; the int cast drops fractions.
                  delayMs = (int)(delayMs.Value * sleepMultiplicator);

                  if (delayMs.Value > sleepMaxMs)
                  {
                    delayMs = sleepMaxMs;
                  }

                  DraritixTrace.WriteLine(owner, executionOptions, $"Sleep on OData get for {delayMs:N0} ms.", "itgensgr128", LoggingLevel.Debug, webServiceObject: fullTableName, partitionCode: partitionCode, correlationid: executionStatistics?.RemoteCorrelationIds, milliseconds: delayMs);
                  // After the sleep, re-authentication is attempted, so the next try starts with
                  // fresh credentials whatever the failure kind was.
                  ThreadUtility.Sleep(owner, executionOptions, sqlExecutionStep, delayMs.Value, "itgensgr168", "retry swagger http api", partitionCode, fullTableName, tries);

                  try
                  {
                    // Errors here are only logged. The next attempt then runs with whatever
                    // authentication is in place, and a failure there gets classified again.
                    Reauthenticate(owner, executionOptions, sqlExecutionStep);
                  }
                  catch (Exception ex)
                  {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Re-authentication during exception handling failed, ignore till next try: {ex}", "itgensgr129", webServiceObject: fullTableName, partitionCode: partitionCode, correlationid: executionStatistics?.RemoteCorrelationIds);
                  }
                }
                else
                {
                  // No further attempts allowed; throw exception.
                  if (maxTries == 1)
                  {
                    // Single-try actions are not reported as exceptions.
                    throw;
                  }

                  // Retries are exhausted: the overall time since the first attempt, in whole
                  // seconds, goes into the user-facing hint.
                  var overallDuration = DateTime.UtcNow - overallFetchStarted;

                  var overallDurationSeconds = (int)overallDuration.TotalSeconds;

                  // A ValidationException keeps its own message code; every other failure is
                  // reported under itgensgr059.
                  var messageCode = e is ValidationException validationException ? validationException.MessageCode : "itgensgr059";
                  
                  // The final error carries a translated message with the current UTC time, plus a
                  // hint with the try count, the duration and the translated commercial name. The
                  // last caught exception is its inner exception.
                  throw new ValidationException(owner, executionOptions, messageCode, StringifyFormat.FormatSafe(Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_odata_crash_msg_par1"), DateTime.UtcNow), StringifyFormat.FormatSafe(Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_odata_crash_hint_par3"), tries, overallDurationSeconds, Draritix.Basics.Helpers.Translations.GetTranslation(owner, executionOptions, CommercialName)), innerException: e, url: originalExceptionAbsoluteUrl, partitionCode: partitionCode);
                }
                #endregion React on the retryable exception
              }
            }
          } while (tryAgain);

          // At this point the waiting loop was abandoned.
          throw new DraritixSystemException(owner, executionOptions, "itgensgr060", "Internal error! Action did not succeed, but no error.", partitionCode: partitionCode);
        }
      }
    }
  }
}
