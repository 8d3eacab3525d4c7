/*
 * Executes one request against an OpenAPI (Swagger) described HTTP API and returns the response
 * text together with its execution statistics. The HTTP memory cache and the disk cache are
 * checked first, and a hit returns at once. On a miss, a loop builds the request, adds
 * authentication, headers and an optional body, sends it through HttpWorker, and stores the answer
 * in whichever caches allow it. Failures are sorted by exception type and HTTP status code into
 * per-case retry limits and exponential back-off settings from HttpWorkerConfig. Between tries the
 * thread sleeps and the provider re-authenticates. When the tries run out, the error is raised as
 * a ValidationException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using NSwag;

namespace Draritix.Data.Providers.Swagger.Http
{
  public abstract partial class SwaggerHttpProvider:
    JsonProviderFromHttpWithOAuthBase,
    ISwaggerProvider
  {
    #region Http Provider
    /// <summary>
    /// Sets response and executionStatistics from a cache hit or from a live call, or throws. Cache
    /// settings, the request and the operation are required; objectDefinition may be null only when
    /// callSafeNameOverrule gives the name. The body is sent only for POST, DELETE, PUT and PATCH.
    /// Only these verbs can come from operation.Method, and only as get, post, delete or put; any
    /// other verb must arrive through requestSwaggerRequest.Method.
    /// </summary>
    private void ExecuteSwaggerRequest(
      GlobalState owner,
      ExecutionOptions executionOptions,
      string sessionIOAction,
      OpenApiOperationDescription operation,
      SwaggerRequest requestSwaggerRequest,
      string partitionCode,
      SwaggerObjectDefinition objectDefinition,
      QueryObject queryObject,
      string callSafeNameOverrule,
      string absoluteUrl,
      bool allowRetryOnConnectionLoss,
      CacheSettings cacheSettings,
      ParameterList parameters,
      string acceptMimeType,
      string publicQueryParameters,
      SqlExecutionStep sqlExecutionStep,
      out string response,
      out ExecutionStatistics executionStatistics)
    {
      // The worker configuration is read once here, so every timeout, try limit and back-off value
      // used by the loop comes from this single snapshot.
      var config = HttpWorkerConfig;

      // The three argument checks run before any cache lookup or network call, so a bad call fails
      // fast with its own message code and does no I/O.
      if (cacheSettings == null)
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgensgr023",
          "Missing cache settings.");
      }

      if (requestSwaggerRequest == null)
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgensgr024",
          "Missing request.");
      }

      if (operation == null)
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgensgr025",
          "Missing operation description.");
      }

      string method = null;

      // The request's checksum is one of the inputs to the cache id. Two requests that differ only
      // in body, headers or method therefore get different cache entries, even when the URL is the
      // same.
      string requestSwaggerRequestRequestUrl = requestSwaggerRequest.DetermineChecksum(owner, executionOptions);

      string sessionBeginLine = null;

      // Memory and disk lookups, and both cache writes after a live call, use this single id. A
      // lookup therefore finds what an earlier identical call stored.
      var cacheId =
        GetResultCacheId(
          owner,
          executionOptions,
          sqlExecutionStep,
          cacheSettings,
          absoluteUrl,
          objectDefinition,
          partitionCode,
          DataContainerId,
          sessionBeginLine,
          requestSwaggerRequestRequestUrl,
          callSafeNameOverrule,
          absoluteUrl,
          true);

      // A non-empty callSafeNameOverrule wins. Otherwise the name comes from objectDefinition, and
      // it is null when objectDefinition is null. The value is used in messages and in the cache
      // entries.
      string fqn = string.IsNullOrEmpty(callSafeNameOverrule) ? objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep) : callSafeNameOverrule;

      // Both outputs are cleared before any lookup, so callers never see stale values. A cache hit
      // then fills them from the stored entry.
      response            = null;
      executionStatistics = null;

      bool isRetrievedFromHttpMemoryCache = false;

      // The memory cache is tried before the disk cache. A hit requires both a true result and a
      // non-null entry; otherwise the code falls through to the disk cache and then to the live
      // call.
      if (cacheSettings.AllowRetrieveFromHttpMemoryCache)
      {
        isRetrievedFromHttpMemoryCache =
          HttpWorker.TryGetHttpFromMemoryCache(
            owner,
            executionOptions,
            sqlExecutionStep,
            this,
            objectDefinition,
            parameters,
            callSafeNameOverrule,
            publicQueryParameters,
            cacheId,
            cacheSettings.RetrieveFromHttpMemoryCacheMaxAgeSec,
            absoluteUrl,
            DataContainerId,
            out var cachedHttpResponse,
            out executionStatistics);

        if (isRetrievedFromHttpMemoryCache &&
            cachedHttpResponse != null)
        {
          // The cached entry yields the response text. executionStatistics was already filled by
          // the lookup's out parameter, so returning here leaves both outputs complete.
          response = cachedHttpResponse.GetResponseTextBody(owner, executionOptions);

          method = cachedHttpResponse.Method;

          return;
        }
      }

      bool isRetrievedFromHttpDiskCache = false;

      // The disk lookup needs more context than the memory lookup, such as the full cache
      // settings, the container alias, the partition and the name, which it presumably uses to
      // locate the stored file.
      if (cacheSettings.AllowRetrieveFromDiskCache)
      {
        isRetrievedFromHttpDiskCache =
          HttpWorker.TryGetHttpFromDiskCache(
            owner,
            executionOptions,
            sqlExecutionStep,
            this,
            objectDefinition,
            parameters,
            callSafeNameOverrule,
            publicQueryParameters,
            cacheSettings,
            cacheId,
            absoluteUrl,
            DataContainerId,
            DataContainerAlias,
            true,
            partitionCode,
            fqn,
            out var cachedHttpResponse,
            out executionStatistics);

        if (isRetrievedFromHttpDiskCache &&
            cachedHttpResponse != null)
        {
          response = cachedHttpResponse.GetResponseTextBody(owner, executionOptions);

          method = cachedHttpResponse.Method;

          return;
        }
      }

      // Loop state shared by all tries. tryCounter starts at 1 on the first pass. start measures
      // the total time for messages, and lastStart measures only the current try.
      // sleepExceptionBackoffMs stays null until the first failure and then carries the back-off
      // across tries.
      var tryCounter = 0;

      double? sleepExceptionBackoffMs = null;

      DateTime start = DateTime.UtcNow;

      DateTime lastStart = DateTime.UtcNow;
      bool retry             = true;
      // Initialised here and read by the OAuth branch's condition.
      bool secondLoginTried  = false;

      // The base timeout and its retry ceiling go together with the try number to both the request
      // builder and DoRequest, which decide the effective timeout for each try.
      long httpGetTimeoutMs         = config.HttpGetTimeoutMs;
      long httpGetTimeoutMaxMsOnRetry = config.HttpGetTimeoutMaxOnRetryMs;

      do
      {
        // lastStart is reset every pass, so the bad-request rule below measures only how long the
        // failing try took, not the whole call.
        lastStart = DateTime.UtcNow;

        tryCounter++;

        IDraritixHttpRequest httpRequest = null;

        try
        {
          var started = DateTime.UtcNow;

          // A fresh request object is built on every try. A request that failed or was half
          // written is never reused, and the URL length limit from the config is applied on each
          // build.
          httpRequest =
            HttpHelper.GetHttpGetRequest(
              owner,
              executionOptions,
              Manager,
              absoluteUrl,
              acceptMimeType,
              null,
              httpGetTimeoutMs,
              httpGetTimeoutMaxMsOnRetry,
              tryCounter,
              false,
              null,
              true,
              false,
              config.MaxAcceptedUrlLength,
              null,
              GetHttpClient(
                owner,
                executionOptions),
              Name);

          // Authentication is added per try, after any Reauthenticate call made while handling the
          // previous failure, so each attempt carries the current credentials.
          AddAuthenticationToRequest(owner, executionOptions, sqlExecutionStep, httpRequest);

          // An explicit method on the request takes precedence. Otherwise the operation's verb is
          // mapped from lowercase. For example, operation.Method "patch", or "GET" in uppercase,
          // reaches the else branch and throws itgensgr015.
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
              owner,
              executionOptions,
              "itgensgr015",
              $"Unsupported HTTP method '{operation.Method}' on table '{fqn}'.",
              partitionCode: partitionCode,
              tableName: fqn);
          }

          // The verb is set on the request before the body is decided. The body test below
          // compares it case-insensitively, so a caller-supplied "post" still gets a body.
          httpRequest.Method = method;

          // Each header of the Swagger request is assigned through the indexer. They are applied
          // after authentication was added.
          if (requestSwaggerRequest.Headers.Count > 0)
          {
            foreach (var header in requestSwaggerRequest.Headers)
            {
              httpRequest.Headers[header.Key] = header.Value;
            }
          }

          // These stay null for methods without a body. DoRequest then receives null bodyBytes.
          string bodyString      = null;
          byte[] bodyBytes       = null;
          string bodyContentType = null;

          if (string.Equals(method, "POST", StringComparison.OrdinalIgnoreCase) ||
              string.Equals(method, "DELETE", StringComparison.OrdinalIgnoreCase) ||
              string.Equals(method, "PUT", StringComparison.OrdinalIgnoreCase) ||
              string.Equals(method, "PATCH", StringComparison.OrdinalIgnoreCase))
          {
            // A raw body string takes precedence and is sent with the request's own content type,
            // without looking at what the operation consumes.
            if (!string.IsNullOrEmpty(requestSwaggerRequest.BodyRawString))
            {
              bodyContentType = requestSwaggerRequest.BodyContentType;
              bodyString      = requestSwaggerRequest.BodyRawString;
            }
            else if (requestSwaggerRequest.Body.Count > 0)
            {
              // Candidate content types are the operation's Consumes, else ActualConsumes, else an
              // empty list. ToList makes a copy, so the Add calls below never change the
              // operation. The caller's BodyContentType, or application/json when none is given,
              // is appended last.
              var preferredContentTypes =
                operation.Operation.Consumes?.ToList() ??
                operation.Operation.ActualConsumes?.ToList() ??
                new List<string>(1);

              if (!string.IsNullOrEmpty(requestSwaggerRequest.BodyContentType))
              {
                preferredContentTypes.Add(requestSwaggerRequest.BodyContentType);
              }
              else
              {
                preferredContentTypes.Add("application/json");
              }

              // The joined list is used only to report the candidates in the itgensgr016 error.
              var targetContentTypesString = StringifyFormat.JoinNull(", ", preferredContentTypes);

              // Form encoding beats JSON whenever both are candidates. Example: Consumes
              // [application/xml] with no BodyContentType gives [application/xml,
              // application/json] and a JSON body. With BodyContentType "text/plain" it gives
              // [application/xml, text/plain], which matches neither and throws.
              if (preferredContentTypes.Contains("application/x-www-form-urlencoded"))
              {
                bodyContentType = "application/x-www-form-urlencoded";
                // Each body entry becomes key=value, with both sides URL-encoded and the value
                // first converted to a string. The pairs are joined with &, for example a=1&b=2.
                bodyString = StringifyFormat.JoinNull("&", requestSwaggerRequest.Body.Select(i => HttpHelper.UrlEncode(owner, executionOptions, i.Key, false) + "=" + HttpHelper.UrlEncode(owner, executionOptions, DataBasicUtility.ConvertToString(owner, executionOptions, i.Value), false)));
              }
              else if (preferredContentTypes.Contains("application/json"))
              {
                bodyContentType = "application/json";
                // The body dictionary is serialised with TreeToJsonConverter, which handles the
                // value types found in the dictionary.
                bodyString = JsonConvert.SerializeObject(requestSwaggerRequest.Body,new TreeToJsonConverter(owner, executionOptions));
              }
              else
              {
                throw new DraritixSystemException(
                  owner,
                  executionOptions,
                  "itgensgr016",
                  $"Unsupported request content types '{targetContentTypesString}' on table '{fqn}'.",
                  partitionCode: partitionCode,
                  tableName: fqn);
              }
            }
            else if (requestSwaggerRequest.FormData.Count > 0)
            {
              bodyContentType = null;
              bodyString      = null;
            }
            else
            {
              bodyContentType = null;
              bodyString      = null;
            }

            // The text is converted to UTF-8 without a byte order mark. ContentLength is the byte
            // count, not the character count: "é" counts as two bytes. Content type and length are
            // set before the request stream is opened.
            if (bodyString != null)
            {
              bodyBytes = EncodingUtility.Utf8NoBom.GetBytes(bodyString);

              httpRequest.ContentType = bodyContentType;

              httpRequest.ContentLength = bodyBytes.Length; // Bytes

              // Write data.

              using (var dataStream = httpRequest.GetRequestStream(owner, executionOptions))
              {
                // The using block disposes the stream right after the write. The same bodyBytes
                // array is also handed to DoRequest.
                dataStream.Write(bodyBytes, 0, bodyBytes.Length);
              }
            }
          }

          var allowConnectionReset = true;

          // DoRequest sends the prepared request and returns the response text. A new Guid is
          // passed on every try, and executionStatistics receives status, headers, content type
          // and return URL. Failures surface as exceptions and are handled by the catch block
          // below.
          response =
            HttpWorker.DoRequest(
              owner,
              executionOptions,
              sqlExecutionStep,
              this,
              sessionIOAction,
              httpRequest,
              absoluteUrl,
              objectDefinition,
              queryObject,
              partitionCode,
              callSafeNameOverrule,
              sessionBeginLine,
              allowConnectionReset,
              allowRetryOnConnectionLoss,
              parameters,
              Guid.NewGuid(),
              true,
              bodyBytes,
              httpGetTimeoutMs,
              httpGetTimeoutMaxMsOnRetry,
              cacheId,
              publicQueryParameters,
              requestSwaggerRequest.ResponseEncoding,
              out executionStatistics,
              out var errorMessage);

          // When the server redirects, executionStatistics.ReturnUrl differs from the requested
          // URL. The cached entry records where the answer actually came from.
          var returnUrl = executionStatistics.ReturnUrl ?? absoluteUrl;

          // The answer is written to the memory cache only when storing is enabled, it did not
          // come from that cache in this call, and CanStoreAnswerInHttpMemoryCache accepts the
          // response and statistics.
          if (cacheSettings.StoreAnswerInHttpMemoryCache &&
              !isRetrievedFromHttpMemoryCache &&
              CanStoreAnswerInHttpMemoryCache(owner, executionOptions, sqlExecutionStep, response, executionStatistics))
          {
            // Each cache gets its own entry object, because memory and disk use separate
            // compression levels from the config. The entry also holds the user's logon code,
            // status, content type, partition and name.
            var httpResponseCacheObject =
              new HttpResponseCacheObject(
                owner,
                executionOptions,
                response,
                executionStatistics.Headers,
                returnUrl,
                method,
                null,
                config.HttpMemoryCacheCompressionLevel,
                cacheId,
                DataContainerId,
                GetUserLogOnCode(owner, executionOptions),
                executionStatistics.ResponseContentType,
                executionStatistics.ResponseStatusCode,
                partitionCode,
                fqn,
                executionStatistics);

            HttpWorker.MemorizeInHttpMemoryCache(owner, executionOptions, sqlExecutionStep, this, httpResponseCacheObject, DataContainerId);
          }

          // The disk store follows the same three-part condition as the memory store, but uses its
          // own flag and check. One answer can therefore land in both caches.
          if (cacheSettings.StoreAnswerInDiskCache &&
              !isRetrievedFromHttpDiskCache &&
              CanStoreAnswerInHttpDiskCache(owner, executionOptions, sqlExecutionStep, response, executionStatistics))
          {
            var httpResponseCacheObject =
              new HttpResponseCacheObject(
                owner,
                executionOptions,
                response,
                executionStatistics.Headers,
                returnUrl,
                method,
                null,
                config.HttpDiskCacheCompressionLevel,
                cacheId,
                DataContainerId,
                GetUserLogOnCode(owner, executionOptions),
                executionStatistics.ResponseContentType,
                executionStatistics.ResponseStatusCode,
                partitionCode,
                fqn,
                executionStatistics);

            // Disk write errors are ignored when config.HttpDiskCacheIgnoreWriteErrors is set, so
            // a failed write need not fail an otherwise successful request.
            HttpWorker.MemorizeInHttpDiskCache(owner, executionOptions, sqlExecutionStep, this, cacheSettings, httpResponseCacheObject, Name, DataContainerId, DataContainerAlias, config.HttpDiskCacheIgnoreWriteErrors, true, partitionCode, objectDefinition, callSafeNameOverrule);
          }
        }
        catch (Exception exception)
        {
          // The URL and try count are attached to the exception's Data under fixed keys before any
          // rethrow, so logs and callers can see which URL failed on which try.
          exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-get-absolute-url", absoluteUrl);
          exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-get-tries", tryCounter);

          // An error answer that the provider recognises (its own message code) and that is not to be retried ends
          // the request with the provider's message.
          if (exception is DraritixHttpException { ResponsePayload: { } failure }
              && HttpWorker.GetExceptionFromResponseContent(owner, executionOptions, sqlExecutionStep, this, failure.Payload, absoluteUrl, objectDefinition, queryObject, partitionCode, parameters, failure, DateTime.UtcNow, fqn, exception, null, null, null) is { errorFound: true, retryOnFailure: not true } providerError)
          {
            // An error the provider recognised in the response payload is thrown as the provider's
            // own exception when its retry flag is anything but true. No OAuth or transient
            // handling runs for it.
            throw providerError.exception;
          }

          // An OAuth failure, in the exception or an inner one, gets its own retry path while
          // tryCounter is below oauthExceptionMaxTries. From that limit on, it falls through to
          // the general classification.
          if (exception.IsSelfOrInnerOAuthException() &&
              tryCounter < config.oauthExceptionMaxTries &&
              !secondLoginTried)
          {
            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"OAuth Exception on GET; try to reauthenticate in try {tryCounter:N0} out of {config.oauthExceptionMaxTries:N0}.",
              "itgensgr062",
              LoggingLevel.Debug,
              objectSource: fqn,
              partitionCode: partitionCode,
              counter: tryCounter);

            // When re-authentication reports false, retry is false and the original exception is
            // rethrown unchanged.
            retry = Reauthenticate(owner, executionOptions, sqlExecutionStep);

            if (!retry)
            {
              throw;
            }

            var initial = config.oauthExceptionSleepInitialMs;
            var max     = config.oauthExceptionSleepMaxMs;
            var mult    = config.oauthExceptionSleepMultiplicator;

            // The first OAuth back-off is the initial value scaled by one plus a variation factor
            // from HttpWorker. If a previous transient failure left a smaller value, it is raised
            // to the initial value.
            if (!sleepExceptionBackoffMs.HasValue)
            {
              sleepExceptionBackoffMs = (long) (initial * (1 + HttpWorker.NextTimeVariationOnExceptionFactor()));
            }
            else if (sleepExceptionBackoffMs.Value < initial)
            {
              sleepExceptionBackoffMs = initial;
            }

            var effectiveSleepMs = sleepExceptionBackoffMs.GetValueOrDefault();

            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"Sleep on OAuth unauthorized for {effectiveSleepMs:N0} ms.",
              "itgensgr103",
              LoggingLevel.Debug,
              durationMs: effectiveSleepMs,
              objectSource: fqn,
              partitionCode: partitionCode,
              correlationId: executionStatistics?.RemoteCorrelationIds);

            // The OAuth path sleeps first and then grows the delay. For example, with initial 1000
            // and factor 0.1 it sleeps 1100 ms, then stores 2200 for multiplier 2, capped at the
            // configured maximum.
            ThreadUtility.Sleep(owner, executionOptions, sqlExecutionStep, effectiveSleepMs, "itgensgr165", "unauthorized oauth http api", partitionCode, fqn, tryCounter);

            sleepExceptionBackoffMs = (long) (sleepExceptionBackoffMs.Value * mult);

            if (sleepExceptionBackoffMs > max)
            {
              sleepExceptionBackoffMs = max;
            }

            // continue in a do-while jumps to the while (retry) test. retry is true here, so the
            // next try starts.
            continue;
          }

          // The helper decides whether the failure is transient and returns the exception to
          // classify, which may differ from the one caught. Non-transient failures are logged and
          // rethrown at the end.
          var (isTransientException, sleepAndRetryException) =
            GetRecoveryInformationFromException(owner, executionOptions, exception, allowRetryOnConnectionLoss);

          if (isTransientException)
          {
            // Every branch below sets the same five values: the try limit, the back-off initial,
            // maximum and multiplier, and retryOverrule. The order matters: socket, I/O, API
            // overload, HTTP, JSON, then everything else.
            var socketException = sleepAndRetryException as SocketException;

            int    maxOverruleTries;
            double sleepExceptionBackoffOverruleInitialMs;
            double sleepExceptionBackoffOverruleMaxMs;
            double sleepExceptionBackoffOverruleMult;
            bool   retryOverrule;

            if (socketException != null)
            {
              DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"A socket exception occurred: {socketException.SocketErrorCode}.",
                "itgensgr063",
                LoggingLevel.Warning,
                objectSource: fqn,
                partitionCode: partitionCode,
                correlationId: executionStatistics?.RemoteCorrelationIds);

              retryOverrule = false;

              maxOverruleTries  = config.downloadErrorSocketExceptionMaxTries;
              sleepExceptionBackoffOverruleInitialMs = config.downloadErrorSocketExceptionSleepInitialMs;
              sleepExceptionBackoffOverruleMaxMs     = config.downloadErrorSocketExceptionSleepMaxMs;
              sleepExceptionBackoffOverruleMult      = config.downloadErrorSocketExceptionSleepMultiplicator;
            }
            else if (sleepAndRetryException is IOException)
            {
              DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"An I/O exception occurred: {exception.Message}.",
                "itgensgr064",
                LoggingLevel.Warning,
                objectSource: fqn,
                partitionCode: partitionCode,
                correlationId: executionStatistics?.RemoteCorrelationIds);

              retryOverrule = false;

              maxOverruleTries                       = config.downloadErrorIoExceptionMaxTries;
              sleepExceptionBackoffOverruleInitialMs = config.downloadErrorIoExceptionSleepInitialMs;
              sleepExceptionBackoffOverruleMaxMs     = config.downloadErrorIoExceptionSleepMaxMs;
              sleepExceptionBackoffOverruleMult      = config.downloadErrorIoExceptionSleepMultiplicator;
            }
            else if (sleepAndRetryException is ApiOverloadException apiOverloadException)
            {
              DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"An API overload exception occurred: {exception.Message}.",
                "itgensgr104",
                LoggingLevel.Warning,
                objectSource: fqn,
                partitionCode: partitionCode,
                correlationId: executionStatistics?.RemoteCorrelationIds);

              retryOverrule = false;

              maxOverruleTries                       = config.downloadErrorTooManyRequestsMaxTries;
              // For API overload, the larger of the configured value and the exception's own
              // minimum or maximum backoff wins. With a configured initial of 1000 and an
              // exception minimum of 5000, back-off starts at 5000.
              sleepExceptionBackoffOverruleInitialMs = Math.Max((double) config.downloadErrorTooManyRequestsSleepInitialMs, apiOverloadException.MinimumBackoffTimeMs);
              sleepExceptionBackoffOverruleMaxMs     = Math.Max((double) config.downloadErrorTooManyRequestsSleepMaxMs, apiOverloadException.MaximumBackoffTimeMs);
              sleepExceptionBackoffOverruleMult      = config.downloadErrorTooManyRequestsSleepMultiplicator;
            }
            else if (sleepAndRetryException is DraritixHttpException ||
                     (sleepAndRetryException as ValidationException)?.InnerException is DraritixHttpException)
            {
              var httpException = sleepAndRetryException as DraritixHttpException ??
                                  (sleepAndRetryException as ValidationException)?.InnerException as DraritixHttpException;

              HttpWebResponsePayload httpWebResponsePayload = httpException?.ResponsePayload;

              var statusCode = HttpHelper.GetHttpGetWebResponseStatusCode(owner, executionOptions, httpWebResponsePayload);

              if (httpWebResponsePayload != null)
              {
                DraritixTrace.WriteLine(
                  owner,
                  executionOptions,
                  $"A web server exception occurred with status code '{statusCode}': {sleepAndRetryException.Message}.",
                  "itgensgr105",
                  LoggingLevel.Warning,
                  objectSource: fqn,
                  partitionCode: partitionCode,
                  correlationId: executionStatistics?.RemoteCorrelationIds);

                // The status code is added to the exception data only when a payload exists.
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-get-status-code", statusCode);
              }

              if (statusCode == HttpStatusCode.InternalServerError)
              {
                retryOverrule = false;

                maxOverruleTries                       = config.downloadErrorInternalServerErrorMaxTries;
                sleepExceptionBackoffOverruleInitialMs = config.downloadErrorInternalServerErrorSleepInitialMs;
                sleepExceptionBackoffOverruleMaxMs     = config.downloadErrorInternalServerErrorSleepMaxMs;
                sleepExceptionBackoffOverruleMult      = config.downloadErrorInternalServerErrorSleepMultiplicator;
              }
              else if (statusCode == HttpStatusCode.ServiceUnavailable)
              {
                retryOverrule = false;

                maxOverruleTries                       = config.downloadErrorServerUnavailableMaxTries;
                sleepExceptionBackoffOverruleInitialMs = config.downloadErrorServerUnavailableSleepInitialMs;
                sleepExceptionBackoffOverruleMaxMs     = config.downloadErrorServerUnavailableSleepMaxMs;
                sleepExceptionBackoffOverruleMult      = config.downloadErrorServerUnavailableSleepMultiplicator;
              }
              else if (statusCode == HttpStatusCode.TooManyRequests)
              {
                retryOverrule = false;

                maxOverruleTries                       = config.downloadErrorTooManyRequestsMaxTries;
                sleepExceptionBackoffOverruleInitialMs = config.downloadErrorTooManyRequestsSleepInitialMs;
                sleepExceptionBackoffOverruleMaxMs     = config.downloadErrorTooManyRequestsSleepMaxMs;
                sleepExceptionBackoffOverruleMult      = config.downloadErrorTooManyRequestsSleepMultiplicator;
              }
              else if (statusCode == HttpStatusCode.BadGateway)
              {
                retryOverrule = false;

                maxOverruleTries                       = config.downloadErrorBadGatewayMaxTries;
                sleepExceptionBackoffOverruleInitialMs = config.downloadErrorBadGatewaySleepInitialMs;
                sleepExceptionBackoffOverruleMaxMs     = config.downloadErrorBadGatewaySleepMaxMs;
                sleepExceptionBackoffOverruleMult      = config.downloadErrorBadGatewaySleepMultiplicator;
              }
              else if (statusCode == HttpStatusCode.GatewayTimeout ||
                       (HttpStatusCode) 524 == statusCode ||
                       (HttpStatusCode) 522 == statusCode)
              {
                retryOverrule = false;

                maxOverruleTries                       = config.downloadErrorGatewayTimeoutMaxTries;
                sleepExceptionBackoffOverruleInitialMs = config.downloadErrorGatewayTimeoutSleepInitialMs;
                sleepExceptionBackoffOverruleMaxMs     = config.downloadErrorGatewayTimeoutSleepMaxMs;
                sleepExceptionBackoffOverruleMult      = config.downloadErrorGatewayTimeoutSleepMultiplicator;
              }
              else if ((HttpStatusCode) 599 == statusCode)
              {
                retryOverrule = false;

                maxOverruleTries                       = config.downloadErrorNetworkConnectTimeoutMaxTries;
                sleepExceptionBackoffOverruleInitialMs = config.downloadErrorNetworkConnectTimeoutSleepInitialMs;
                sleepExceptionBackoffOverruleMaxMs     = config.downloadErrorNetworkConnectTimeoutSleepMaxMs;
                sleepExceptionBackoffOverruleMult      = config.downloadErrorNetworkConnectTimeoutSleepMultiplicator;
              }
              else if ((HttpStatusCode) 590 == statusCode)
              {
                retryOverrule = false;

                maxOverruleTries                       = config.downloadError590MaxTries;
                sleepExceptionBackoffOverruleInitialMs = config.downloadError590SleepInitialMs;
                sleepExceptionBackoffOverruleMaxMs     = config.downloadError590SleepMaxMs;
                sleepExceptionBackoffOverruleMult      = config.downloadError590SleepMultiplicator;
              }
              else if (statusCode == HttpStatusCode.RequestTimeout)
              {
                retryOverrule = false;

                maxOverruleTries                       = config.downloadErrorRequestTimeoutMaxTries;
                sleepExceptionBackoffOverruleInitialMs = config.downloadErrorRequestTimeoutSleepInitialMs;
                sleepExceptionBackoffOverruleMaxMs     = config.downloadErrorRequestTimeoutSleepMaxMs;
                sleepExceptionBackoffOverruleMult      = config.downloadErrorRequestTimeoutSleepMultiplicator;
              }
              else if (statusCode == HttpStatusCode.Forbidden)
              {
                retryOverrule = false;

                maxOverruleTries                       = config.downloadErrorForbiddenMaxTries;
                sleepExceptionBackoffOverruleInitialMs = config.downloadErrorForbiddenSleepInitialMs;
                sleepExceptionBackoffOverruleMaxMs     = config.downloadErrorForbiddenSleepMaxMs;
                sleepExceptionBackoffOverruleMult      = config.downloadErrorForbiddenSleepMultiplicator;
              }
              else if (statusCode == HttpStatusCode.Unauthorized)
              {
                DraritixTrace.WriteLine(
                  owner,
                  executionOptions,
                  $"A web exception occurred: {exception.Message}.",
                  "itgensgr106",
                  LoggingLevel.Warning,
                  objectSource: fqn,
                  partitionCode: partitionCode,
                  correlationId: executionStatistics?.RemoteCorrelationIds);

                retryOverrule = false;

                maxOverruleTries                       = config.downloadErrorUnauthorizedMaxTries;
                sleepExceptionBackoffOverruleInitialMs = config.downloadErrorUnauthorizedSleepInitialMs;
                sleepExceptionBackoffOverruleMaxMs     = config.downloadErrorUnauthorizedSleepMaxMs;
                sleepExceptionBackoffOverruleMult      = config.downloadErrorUnauthorizedSleepMultiplicator;
              }
              else if (statusCode == HttpStatusCode.NotImplemented)
              {
                DraritixTrace.WriteLine(
                  owner,
                  executionOptions,
                  $"A web exception occurred: {exception.Message}.",
                  "itgensgr107",
                  LoggingLevel.Warning,
                  objectSource: fqn,
                  partitionCode: partitionCode,
                  correlationId: executionStatistics?.RemoteCorrelationIds);

                retryOverrule = true;

                maxOverruleTries                       = config.downloadErrorNotImplementedMaxTries;
                sleepExceptionBackoffOverruleInitialMs = config.downloadErrorNotImplementedSleepInitialMs;
                sleepExceptionBackoffOverruleMaxMs     = config.downloadErrorNotImplementedSleepMaxMs;
                sleepExceptionBackoffOverruleMult      = config.downloadErrorNotImplementedSleepMultiplicator;
              }
              else if (statusCode == HttpStatusCode.UnprocessableEntity)
              {
                retryOverrule = true;

                DraritixTrace.WriteLine(
                  owner,
                  executionOptions,
                  $"A web exception occurred: {exception.Message}.",
                  "itgensgr108",
                  LoggingLevel.Warning,
                  objectSource: fqn,
                  partitionCode: partitionCode,
                  correlationId: executionStatistics?.RemoteCorrelationIds);

                maxOverruleTries                       = config.downloadErrorUnprocessableEntityMaxTries;
                sleepExceptionBackoffOverruleInitialMs = config.downloadErrorUnprocessableEntitySleepInitialMs;
                sleepExceptionBackoffOverruleMaxMs     = config.downloadErrorUnprocessableEntitySleepMaxMs;
                sleepExceptionBackoffOverruleMult      = config.downloadErrorUnprocessableEntitySleepMultiplicator;
              }
              else if (statusCode == HttpStatusCode.BadRequest)
              {
                // A bad request counts as retryable only if the failing try took more than 15
                // seconds. A faster one gets a limit of 1: with tryCounter at least 1, the limit
                // test fails, and the limit of 1 then rethrows the original exception at once.
                var duration = DateTime.UtcNow - lastStart;

                if (duration.TotalSeconds > 15)
                {
                  retryOverrule = false;

                  maxOverruleTries                       = config.downloadErrorBadRequestMaxTries;
                  sleepExceptionBackoffOverruleInitialMs = config.downloadErrorBadRequestSleepInitialMs;
                  sleepExceptionBackoffOverruleMaxMs     = config.downloadErrorBadRequestSleepMaxMs;
                  sleepExceptionBackoffOverruleMult      = config.downloadErrorBadRequestSleepMultiplicator;
                }
                else
                {
                  retryOverrule = true;

                  maxOverruleTries                       = 1;
                  sleepExceptionBackoffOverruleInitialMs = 0;
                  sleepExceptionBackoffOverruleMaxMs     = 0;
                  sleepExceptionBackoffOverruleMult      = 1;
                }
              }
              else if (statusCode == HttpStatusCode.NotFound)
              {
                DraritixTrace.WriteLine(
                  owner,
                  executionOptions,
                  $"A web exception occurred: {exception.Message}.",
                  "itgensgr169",
                  LoggingLevel.Warning,
                  objectSource: fqn,
                  partitionCode: partitionCode,
                  correlationId: executionStatistics?.RemoteCorrelationIds);

                retryOverrule = false;

                maxOverruleTries                       = config.downloadErrorNotFoundMaxTries;
                sleepExceptionBackoffOverruleInitialMs = config.downloadErrorNotFoundSleepInitialMs;
                sleepExceptionBackoffOverruleMaxMs     = config.downloadErrorNotFoundSleepMaxMs;
                sleepExceptionBackoffOverruleMult      = config.downloadErrorNotFoundSleepMultiplicator;
              }
              else if (httpException != null &&
                       httpException.TransportStatus == WebExceptionStatus.Timeout)
              {
                retryOverrule = false;

                var timeoutMs = httpRequest?.Timeout;

                DraritixTrace.WriteLine(
                  owner,
                  executionOptions,
                  $"A web timeout exception occurred (timeout {timeoutMs:N0} ms): {httpException.Message}.",
                  "itgensgr109",
                  LoggingLevel.Warning,
                  timeoutMs: timeoutMs,
                  objectSource: fqn,
                  partitionCode: partitionCode,
                  correlationId: executionStatistics?.RemoteCorrelationIds);

                maxOverruleTries                       = config.downloadErrorTimeoutMaxTries;
                sleepExceptionBackoffOverruleInitialMs = config.downloadErrorTimeoutSleepInitialMs;
                sleepExceptionBackoffOverruleMaxMs     = config.downloadErrorTimeoutSleepMaxMs;
                sleepExceptionBackoffOverruleMult      = config.downloadErrorTimeoutSleepMultiplicator;
              }
              else
              {
                retryOverrule = true;

                DraritixTrace.WriteLine(
                  owner,
                  executionOptions,
                  $"A web exception occurred: {exception.Message}.",
                  "itgensgr110",
                  LoggingLevel.Warning,
                  objectSource: fqn,
                  partitionCode: partitionCode,
                  correlationId: executionStatistics?.RemoteCorrelationIds);

                maxOverruleTries                       = config.downloadErrorWebExceptionMaxTries;
                sleepExceptionBackoffOverruleInitialMs = config.downloadErrorWebExceptionSleepInitialMs;
                sleepExceptionBackoffOverruleMaxMs     = config.downloadErrorWebExceptionSleepMaxMs;
                sleepExceptionBackoffOverruleMult      = config.downloadErrorWebExceptionSleepMultiplicator;
              }
            }
            else if (sleepAndRetryException is Newtonsoft.Json.JsonException ||
                     sleepAndRetryException is System.Text.Json.JsonException)
            {
              DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"A JSON exception occurred: {exception.Message}.",
                "itgensgr111",
                LoggingLevel.Warning,
                objectSource: fqn,
                partitionCode: partitionCode,
                correlationId: executionStatistics?.RemoteCorrelationIds);

              retryOverrule = false;

              maxOverruleTries                       = config.downloadErrorJsonExceptionMaxTries;
              sleepExceptionBackoffOverruleInitialMs = config.downloadErrorJsonExceptionSleepInitialMs;
              sleepExceptionBackoffOverruleMaxMs     = config.downloadErrorJsonExceptionSleepMaxMs;
              sleepExceptionBackoffOverruleMult      = config.downloadErrorJsonExceptionSleepMultiplicator;
            }
            else
            {
              // A transient failure of any other type uses the "other exception" settings. Its
              // simplified type name is logged.
              var exceptionTypeName = DataBasicUtility.GetSimplifiedTypeName(owner, executionOptions, exception.GetType());

              DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"An exception occurred of type '{exceptionTypeName}': {exception.Message}.",
                "itgensgr112",
                LoggingLevel.Warning,
                objectSource: fqn,
                partitionCode: partitionCode,
                correlationId: executionStatistics?.RemoteCorrelationIds);

              retryOverrule = true;

              maxOverruleTries                       = config.downloadErrorOtherExceptionMaxTries;
              sleepExceptionBackoffOverruleInitialMs = config.downloadErrorOtherExceptionSleepInitialMs;
              sleepExceptionBackoffOverruleMaxMs     = config.downloadErrorOtherExceptionSleepMaxMs;
              sleepExceptionBackoffOverruleMult      = config.downloadErrorOtherExceptionSleepMultiplicator;
            }

            // Sleep first time, even on the last one.
            // During retries, use exponential back-off algorithm.
            if (!sleepExceptionBackoffMs.HasValue)
            {
              sleepExceptionBackoffMs = (int)(sleepExceptionBackoffOverruleInitialMs * (1 + HttpWorker.NextTimeVariationOnExceptionFactor()));
            }
            else if (sleepExceptionBackoffMs.Value < sleepExceptionBackoffOverruleInitialMs)
            {
              sleepExceptionBackoffMs = sleepExceptionBackoffOverruleInitialMs;
            }

            // A failure leads to another try only while tryCounter is below the limit. With a
            // limit of 3, tries 1 and 2 sleep and retry, and try 3 ends in the error below.
            if (tryCounter < maxOverruleTries)
            {
              // Tries 1 to 5 report distinct message codes, and try 6 onward shares itgensgr070.
              // An ApiOverloadException, tested on the caught exception, always reports
              // itgensgr164.
              var code =
                exception is ApiOverloadException ?
                  "itgensgr164" :
                tryCounter switch
                {
                  1     => "itgensgr065",
                  2     => "itgensgr066",
                  3     => "itgensgr067",
                  4     => "itgensgr068",
                  5     => "itgensgr069",
                  _ => "itgensgr070"
                };

              // The message id ties the logged message to the exception passed to the manager.
              var messageId = Guid.NewGuid();

              var message =
                $"Try again on failing to retrieve text data of partition '{partitionCode}' after {(DateTime.UtcNow - start).TotalMilliseconds:N0} ms using '{HttpHelper.AnonymizeUrl(owner, executionOptions, absoluteUrl, false)}' of '{fqn}'. Waiting for {sleepExceptionBackoffMs:N0} ms and try again. Try #{tryCounter:N0} of {maxOverruleTries:N0}; message ID '{messageId}'. {exception}";

              Exception executionException;

              // retryOverrule only chooses the type of exception reported to the manager:
              // DraritixSystemException when true, DraritixSqlException when false. Both cases
              // sleep and retry.
              if (retryOverrule)
              {
                executionException =
                  new DraritixSystemException(
                    owner,
                    executionOptions,
                    code,
                    message,
                    innerException: exception,
                    parameter1: tryCounter.ToString(),
                    uid: messageId,
                    partitionCode: partitionCode);
              }
              else
              {
                executionException =
                  new DraritixSqlException(
                    owner,
                    executionOptions,
                    code,
                    message,
                    innerException: exception,
                    parameter1: tryCounter.ToString(),
                    uid: messageId,
                    partitionCode: partitionCode);
              }

              DraritixTrace.WriteLine(
                owner,
                executionOptions,
                message,
                "itgensgr113",
                LoggingLevel.Warning,
                objectSource: fqn,
                partitionCode: partitionCode,
                correlationId: executionStatistics?.RemoteCorrelationIds);

              // The exception is handed to the manager at warning level for reporting only.
              // Nothing is thrown, so the loop goes on to the sleep and the next try.
              Manager.HandleUnexpectedException(owner, executionOptions, null, executionException, false, null, false, null, LoggingLevel.Warning, null, null, null, this);

              // Here the delay is multiplied before sleeping. With initial 500, factor 0.2 and
              // multiplier 2, the first sleep is 600 × 2 = 1200 ms, and the value is capped at
              // this branch's maximum.
              sleepExceptionBackoffMs = (int) (sleepExceptionBackoffMs.Value * sleepExceptionBackoffOverruleMult);

              if (sleepExceptionBackoffMs > sleepExceptionBackoffOverruleMaxMs)
              {
                sleepExceptionBackoffMs = sleepExceptionBackoffOverruleMaxMs;
              }

              DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Sleep on OData get for {sleepExceptionBackoffMs:N0} ms.",
                "itgensgr114",
                LoggingLevel.Debug,
                durationMs: sleepExceptionBackoffMs,
                objectSource: fqn,
                partitionCode: partitionCode,
                correlationId: executionStatistics?.RemoteCorrelationIds);

              // Back-off sleeps go through ThreadUtility with the step and the try number, so the
              // wait is tied to the current execution step.
              ThreadUtility.Sleep(owner, executionOptions, sqlExecutionStep, sleepExceptionBackoffMs.Value, "itgensgr166", "retry swagger http api", partitionCode, fqn, tryCounter);

              // Re-authentication is attempted after every transient sleep. A failure here is
              // logged and swallowed, so the next try still happens and exposes any lasting auth
              // problem.
              try
              {
                Reauthenticate(owner, executionOptions, sqlExecutionStep);
              }
              catch (Exception exceptionInner)
              {
                DraritixTrace.WriteLine(
                  owner,
                  executionOptions,
                  $"Re-authentication during exception handling failed, ignore till next try: {exceptionInner}",
                  "itgensgr115",
                  LoggingLevel.Debug,
                  objectSource: fqn,
                  partitionCode: partitionCode,
                  correlationId: executionStatistics?.RemoteCorrelationIds);
              }

              continue;
            }
            else
            {
              // A limit of 1 rethrows the original exception, for example a fast bad request,
              // without wrapping it.
              if (maxOverruleTries == 1)
              {
                // Fast track.
                throw;
              }

              var durationMs = (DateTime.UtcNow - start).TotalMilliseconds;

              // The cast applies to durationMs before the division, so this is integer division.
              // For example, 12345.6 ms becomes 12345 and then 12 s.
              var durationS = (int) durationMs / 1000;

              string messageCode;

              // A ValidationException keeps its own message code. Every other type is reported as
              // itgensgr071.
              if (exception is ValidationException exceptionValidation)
              {
                messageCode = exceptionValidation.MessageCode;
              }
              else
              {
                messageCode = "itgensgr071";
              }

              // The final error uses translated text that includes the time, the number of tries,
              // the elapsed seconds and the provider's translated commercial name. The original
              // exception is kept as the inner exception.
              throw new ValidationException(
                owner,
                executionOptions,
                messageCode,
                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_odata_crash_msg_par1").FormatSafe(DateTime.UtcNow),
                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_odata_crash_hint_par3").FormatSafe(tryCounter, durationS, Helpers.Translations.GetTranslation(owner, executionOptions, this.CommercialName)),
                url: absoluteUrl,
                innerException: exception,
                partitionCode: partitionCode);
            }
          }
          else
          {
            // A non-transient failure is logged with its type, message code, partition, elapsed
            // time and anonymised URL, then rethrown unchanged.
            var message =
              $"Non-recoverable generic exception of type '{exception.GetType().Name}' and message code '{exception.GetMessageCode(owner, executionOptions, "itgensgr076")}' when retrieving text data of partition '{partitionCode}' after {(DateTime.UtcNow - start).TotalMilliseconds:N0} ms using '{HttpHelper.AnonymizeUrl(owner, executionOptions, absoluteUrl, false)}' of '{fqn}'. {exception}";

            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              message,
              "itgensgr116",
              LoggingLevel.Warning,
              objectSource: fqn,
              partitionCode: partitionCode,
              correlationId: executionStatistics?.RemoteCorrelationIds);

            throw;
          }
        }

        // Reaching this line means DoRequest succeeded and the caches were updated. The method
        // returns with response and executionStatistics set by this try.
        return;
      }
      while (retry);

      // Reached only if the loop ends through the while test without a return or a throw. It is
      // reported as an internal error.
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgensgr072",
        "Internal error! Action did not succeed, but no error.",
        partitionCode: partitionCode);
    }
    #endregion
  }
}
