/*
 * Sends a byte body to an HTTP API and returns the response bytes. It checks the memory cache
 * first, then the disk cache, using a cache id that includes the method and a checksum of the
 * body. On a miss it builds the request URL from the provider's API base URL, writes the body,
 * awaits ExecuteRequestBytesAsync and, for authenticated calls, stores the answer in each cache
 * that the settings and provider allow. All failures pass through one catch block: OAuth failures
 * lead to reauthentication and a backoff sleep, other recoverable failures are classified into
 * retry settings and slept on, and the rest are rethrown. The attempt counter and sleep length
 * persist across loop iterations and are shared by both retry paths.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;

using Draritix.Basics;


namespace Draritix.Data.Providers.Http;

public static partial class HttpWorker
{
  /// <summary>
  /// Returns the response body together with the execution statistics of the call or cache hit; the
  /// third result argument is null on every success path. Callers that pass a null postData send an
  /// empty body, and an empty method becomes "POST" before sending.
  /// </summary>
  public static async Task<HttpWorkerResult<byte[]>> PostBytesAsync (
    GlobalState                      owner
  , ExecutionOptions                 executionOptions
  , IHttpBasedProvider               self
  , string                           relativeUrl
  , ObjectDefinition                 objectDefinition
  , string                           method
  , byte[]                           postData
  , SqlExecutionStep                 sqlExecutionStep
  , CacheSettings                    cacheSettings
  , string                           partitionCode                  = null
  , string                           callSafeNameOverrule           = null
  , ParameterList                    parameters                     = null
  , string                           publicQueryParameters          = null
  , string                           contentType                    = null
  , string                           acceptMimeType                 = null
  , Dictionary<string, string>       inHeaders                      = null
  , bool                             authenticate                   = true
  , string                           sessionIOAction                = null
  , QueryObject                      queryObject                    = null
  , bool                             allowRetryOnConnectionLoss     = true
  , bool                             throwExceptionOnNonSuccessfulStatusCode = true
  , bool                             preventRetryOnAuthenticationFailure      = false
  )
  {
    // The config is read once; the per-attempt timeouts and all retry limits below come from this
    // same instance.
    HttpWorkerConfig httpWorkerConfig = self.HttpWorkerConfig;

    // Stays null until a cache lookup or the request fills it, which is why trace calls in the
    // catch block read it with "?.".
    ExecutionStatistics executionStatistics = null;

    // This anonymized form of relativeUrl is what trace messages show instead of the real URL.
    string anonymizeAbsoluteUrl = HttpHelper.AnonymizeUrl (owner, executionOptions, relativeUrl);

    // This absolute URL feeds the cache id and both cache lookups, while the URL actually
    // requested is rebuilt inside the loop from relativeUrl and the same base URL.
    string absoluteUrl = MakeUrlAbsolute(relativeUrl, self.GetApiBaseUrlTrimSlash (owner, executionOptions, objectDefinition));

    // Builds the method-and-checksum part of the cache id, so that two calls to the same URL with
    // different bodies or methods get different cache entries.
    StringBuilder build = new StringBuilder(32);
    build.Append("-");
    if (!String.IsNullOrEmpty(method))
    {
      build.Append (method);
    }
    // Takes eight characters starting at the second character of the body checksum. For method
    // "PUT" the part becomes "-PUT" followed by those eight characters. A null checksum appends
    // nothing, leaving "-PUT". The checksum is taken from postData as passed, before a null body
    // is replaced by an empty array.
    build.Append (Encryption.DetermineChecksum (owner, executionOptions, postData)?.Substring(1, 8));
    
    string methodWithChecksum = build.ToString ();
    string impersonationLevel = null;
    
    // The cache id combines the request URL, object, partition, data container, impersonation
    // level and method checksum. The same id is used for both lookups and for storing the answer
    // later, so a stored answer can be found again by an identical call.
    string cacheId = 
      self.GetResultCacheId(
          owner
        , executionOptions
        , sqlExecutionStep
        , cacheSettings
        , absoluteUrl
        , objectDefinition
        , partitionCode
        , self.DataContainerId
        , impersonationLevel
        , methodWithChecksum
        , callSafeNameOverrule
        , absoluteUrl
        , true
        );
    
    // The name used for disk caching and sleep tagging: the explicit overrule wins, otherwise the
    // fully qualified object name, or null when neither exists.
    string useCallSafeName =
      !String.IsNullOrEmpty (callSafeNameOverrule)
             ? callSafeNameOverrule
             : objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);
    
    bool usedHttpMemoryCache = false;
    
    // A memory cache hit returns at once with the cached body and its statistics, and no request
    // is sent.
    if (cacheSettings.AllowRetrieveFromHttpMemoryCache)
    {
      if (HttpWorker.TryGetHttpFromMemoryCache(
                         owner
                       , executionOptions
                       , sqlExecutionStep
                       , self
                       , objectDefinition
                       , parameters
                       , callSafeNameOverrule
                       , publicQueryParameters
                       , cacheId
                       , cacheSettings.RetrieveFromHttpMemoryCacheMaxAgeSec
                       , absoluteUrl
                       , self.DataContainerId
                       , out var memoryCacheObject
                       , out executionStatistics
                       )
         )
      {
        return new HttpWorkerResult<byte[]> (memoryCacheObject.GetResponseBinaryBody(owner, executionOptions), executionStatistics, null);
      }
      else
      {
        // On a miss only a debug trace is written and processing continues to the disk cache
        // check.
        DraritixTrace.WriteLine (owner, executionOptions, $"Post message to '{anonymizeAbsoluteUrl}', since answer not in memory cache.", "itgenoda644", LoggingLevel.Debug);
        
        usedHttpMemoryCache = false;
      }
    }
    else
    {
      usedHttpMemoryCache = false;
    }
    
    bool usedHttpDiskCache = false;
    
    // A disk cache hit also returns immediately. Disk lookup additionally needs the container
    // alias, partition and call-safe name to locate the entry.
    if (cacheSettings.AllowRetrieveFromDiskCache)
    {
      if (HttpWorker.TryGetHttpFromDiskCache(
                           owner
                         , executionOptions
                         , sqlExecutionStep
                         , self
                         , objectDefinition
                         , parameters
                         , callSafeNameOverrule
                         , publicQueryParameters
                         , cacheSettings
                         , cacheId
                         , absoluteUrl
                         , self.DataContainerId
                         , self.DataContainerAlias
                         , true
                         , partitionCode
                         , useCallSafeName
                         , out var diskCacheObject
                         , out executionStatistics
                         )
         )
      {
        return new HttpWorkerResult<byte[]> (diskCacheObject.GetResponseBinaryBody(owner, executionOptions), executionStatistics, null);
      }
      else
      {
        usedHttpDiskCache = false;
      }                  
    }
    else
    {
      usedHttpDiskCache = false;
    }
    
    // A null body becomes an empty array so that Length, LongLength and Write below work. In that
    // case contentType is left exactly as passed, which may be null. Only a real body gets the
    // JSON content type default when none was given.
    if (postData == null)
    {
      postData = [];
    }
    else
    {
      contentType = contentType.IfNullOrEmpty("application/json; charset=utf-8");
    }

    // An empty or null method falls back to POST for both the trace lines and request.Method.
    method = method.IfNullOrEmpty ("POST");

    // The attempt counter and the carried-over sleep length live outside the loop so that each
    // retry increases the backoff instead of restarting it.
    int attempt = 0;
    double? actualSleepOnExceptionMs = null;
    // firstRetryTimeStampUtc is used to report elapsed time and for the overload wait;
    // firstTimeStampUtc gives the elapsed time used for error classification. Both are set once,
    // before the first attempt.
    DateTime firstRetryTimeStampUtc = DateTime.UtcNow;
    DateTime firstTimeStampUtc      = DateTime.UtcNow;

    bool allowRetryOnAuthenticationFailure = true;
    do
    {
      string actualAbsoluteUrl = null;

      attempt++;
      
      DraritixTrace.WriteLine(owner, executionOptions, $"{method} try #{attempt:N0} on '{anonymizeAbsoluteUrl}'.", "itgenoda645", LoggingLevel.Debug, count: attempt);
      
      // The first attempt uses HttpPostTimeoutMs for the request. Any later attempt uses
      // HttpPostTimeoutMaxOnRetryMs instead.
      long httpPostTimeoutMs = httpWorkerConfig.HttpPostTimeoutMs;
      long httpPostTimeoutMaxOnRetryMs = httpWorkerConfig.HttpPostTimeoutMaxOnRetryMs;

      try
      {
      
        StringBuilder buildUrl = new StringBuilder(256);
        
        // An absolute relativeUrl is used unchanged; a relative one gets the API base URL in front
        // of it.
        if (new Uri(relativeUrl, UriKind.RelativeOrAbsolute).IsAbsoluteUri)
        {
          DraritixTrace.WriteLine (owner, executionOptions, $"The URI '{anonymizeAbsoluteUrl}' is already absolute. No need to prefix it.", "itgenoda646", LoggingLevel.Debug);
        }
        else
        {
          string prefixUrl = self.GetApiBaseUrlTrimSlash (owner, executionOptions, objectDefinition);

          // Without a base URL a relative path cannot be resolved. The ValidationException thrown
          // here is still caught below and goes through the recovery classification like any other
          // failure.
          if (String.IsNullOrEmpty(prefixUrl))
          {
            throw new ValidationException (
                      owner
                    , executionOptions
                    , "itgenoda492"
                    , ((ITranslator)Helpers.Translations).GetTranslationOfKey (owner, executionOptions, "fenladex_sql_oda492_user_message")
                    , ((ITranslator)Helpers.Translations).GetTranslationOfKey (owner, executionOptions, "fenladex_sql_oda492_hint")
                    );
          }

          buildUrl.Append (prefixUrl);
                           
          if (!String.IsNullOrEmpty (relativeUrl) && relativeUrl[0] != '/')
          {
            buildUrl.Append ("/");
          }
        }

        buildUrl.Append (relativeUrl);
        
        actualAbsoluteUrl = buildUrl.ToString ();

        DraritixTrace.WriteLine(owner, executionOptions, $"{method} {postData.Length:N0} bytes of data to URL '{anonymizeAbsoluteUrl}'. Disk cache: {usedHttpDiskCache}/{cacheSettings.AllowRetrieveFromDiskCache}, memory cache {usedHttpMemoryCache}/{cacheSettings.AllowRetrieveFromHttpMemoryCache}.", "itgenoda647", LoggingLevel.Debug, count: postData.Length);

        // Validation runs before any request object exists. A rejected URL throws into the catch
        // block with actualAbsoluteUrl already set, so it gets attached to the exception data.
        ValidateUrl(owner, executionOptions, httpWorkerConfig, actualAbsoluteUrl);

        // The two timeout arguments both take the base timeout on attempt 1 and the retry maximum
        // from attempt 2 on. The method passed here is later overwritten by request.Method.
        IDraritixHttpRequest request =
          HttpHelper.GetHttpPostRequest (
              owner
            , executionOptions
            , self.Manager
            , actualAbsoluteUrl
            , acceptMimeType
            , null
            , attempt > 1 ? httpPostTimeoutMaxOnRetryMs : httpPostTimeoutMs
            , attempt > 1 ? httpPostTimeoutMaxOnRetryMs : httpPostTimeoutMs
            , null
            , false
            , contentType
            , "POST"
            , null
            , true
            , false
            );

        // The body read timeout applies only when it lies strictly between 0 and Int32.MaxValue,
        // which makes the int cast lossless. A value of 0, for example, keeps the request's own
        // ReadWriteTimeout.
        request.ReadWriteTimeout = httpWorkerConfig.bodyReadTimeoutMs > 0 && httpWorkerConfig.bodyReadTimeoutMs < Int32.MaxValue 
                                   ? (int) httpWorkerConfig.bodyReadTimeoutMs 
                                   : request.ReadWriteTimeout;

        // Length, type and the final method are set on the request after creation, so they
        // override whatever GetHttpPostRequest configured.
        request.ContentLength = postData.LongLength;
        request.ContentType   = contentType;
        request.Method        = method;

        // Caller headers are assigned through the indexer, so a key that already exists is
        // replaced rather than duplicated. They are applied before authentication is added.
        if (inHeaders != null)
        {
          foreach (KeyValuePair<string, string> aHeader in inHeaders)
          {
            request.Headers[aHeader.Key] = aHeader.Value;
          }
        }

        if (authenticate)
        {
          self.AddAuthenticationToRequest(
              owner
            , executionOptions
            , sqlExecutionStep
            , request
            );
        }

        // The whole body is written and the stream disposed before the request is executed. Each
        // retry creates a new request and writes the body again.
        using (Stream dataStream = request.GetRequestStream(owner, executionOptions))
        {
          dataStream.Write(postData, 0, postData.Length);
        }

        // The body and both timeouts are passed along as well, and each attempt gets a fresh Guid.
        // The same cacheId is forwarded so the executed request is linked to this call's cache
        // entry.
        HttpWorkerResult<byte[]> requestResult =
          await ExecuteRequestBytesAsync(
              owner
            , executionOptions
            , sqlExecutionStep
            , self
            , sessionIOAction
            , request
            , actualAbsoluteUrl
            , objectDefinition
            , queryObject
            , partitionCode
            , callSafeNameOverrule
            , null
            , true
            , allowRetryOnConnectionLoss
            , parameters
            , Guid.NewGuid ()
            , throwExceptionOnNonSuccessfulStatusCode
            , postData
            , httpPostTimeoutMs
            , httpPostTimeoutMaxOnRetryMs
            , cacheId
            , publicQueryParameters
            )
            .ConfigureAwait(false);

        // Missing statistics are turned into an exception, which lands in the catch block below
        // and is classified like any other failure.
        executionStatistics = requestResult.ExecutionStatistics ?? throw new DraritixSystemException (owner, executionOptions, "itgenhbr265", "Missing execution statistics.");

        byte[] httpResponseBytes = requestResult.Payload;

        // Answers are cached only when a body came back and the call was authenticated.
        // Unauthenticated calls are never stored in either cache.
        if (httpResponseBytes != null && executionStatistics != null && authenticate)
        {
          // The memory cache needs both the cache setting and the provider's approval of this
          // particular answer. The entry is compressed at the memory cache compression level.
          if (cacheSettings.StoreAnswerInHttpMemoryCache
              && self.CanStoreAnswerInHttpMemoryCache(owner, executionOptions, sqlExecutionStep, httpResponseBytes, executionStatistics)
             )
          {
            HttpResponseCacheObject httpResponseCacheObject = new HttpResponseCacheObject(
                                                                                          owner
                                                                                        , executionOptions
                                                                                        , httpResponseBytes
                                                                                        , executionStatistics?.Headers
                                                                                        , executionStatistics?.ReturnUrl
                                                                                        , method
                                                                                        , null
                                                                                        , compressionLevel
                                                                                          : httpWorkerConfig
                                                                                            .HttpMemoryCacheCompressionLevel
                                                                                        , uniqueHttpCallIdentifier: cacheId
                                                                                        , dataContainerId:          self.DataContainerId
                                                                                        , userLogOnCode:            self.GetUserLogOnCode(owner, executionOptions)
                                                                                        , responseContentType:      executionStatistics?.ResponseContentType
                                                                                        , executionStatistics?.ResponseStatusCode
                                                                                        , partitionCode
                                                                                        , useCallSafeName
                                                                                        , executionStatistics
                                                                                         );
            // The entry is stored under the cache object's cacheId and container, the same keys
            // the memory lookup above uses.
            HttpWorker.MemorizeInHttpMemoryCache (
                                                  owner
                                                , executionOptions
                                                , sqlExecutionStep
                                                , self
                                                , httpResponseCacheObject
                                                , self.DataContainerId
                                                 );
          }

          // This check is independent of the memory cache one, so an answer can be written to both
          // caches. The disk entry is built separately with the disk compression level.
          if (cacheSettings.StoreAnswerInDiskCache
              && self.CanStoreAnswerInHttpDiskCache(owner, executionOptions, sqlExecutionStep, httpResponseBytes, executionStatistics)
             )
          {
            HttpResponseCacheObject httpResponseCacheObject = new HttpResponseCacheObject(
                                                                                          owner
                                                                                        , executionOptions
                                                                                        , httpResponseBytes
                                                                                        , executionStatistics?.Headers
                                                                                        , executionStatistics?.ReturnUrl
                                                                                        , method
                                                                                        , null
                                                                                        , compressionLevel
                                                                                          : httpWorkerConfig
                                                                                            .HttpDiskCacheCompressionLevel
                                                                                        , uniqueHttpCallIdentifier: cacheId
                                                                                        , dataContainerId:          self.DataContainerId
                                                                                        , userLogOnCode:            self.GetUserLogOnCode(owner, executionOptions)
                                                                                        , responseContentType:      executionStatistics?.ResponseContentType
                                                                                        , executionStatistics?.ResponseStatusCode
                                                                                        , partitionCode
                                                                                        , useCallSafeName
                                                                                        , executionStatistics
                                                                                         );

            // Disk storage follows the configured rule on ignoring write errors, and receives
            // partition, object and overrule so the entry matches the disk lookup parameters.
            HttpWorker.MemorizeInHttpDiskCache
            ( owner
            , executionOptions
            , sqlExecutionStep,
              self
            , cacheSettings
            , httpResponseCacheObject
            , self.Name
            , self.DataContainerId
            , self.DataContainerAlias
            , httpWorkerConfig.HttpDiskCacheIgnoreWriteErrors
            , true
            , partitionCode
            , objectDefinition
            , callSafeNameOverrule
            );
          }
        }

        // Success returns the response bytes whether or not they were cached.
        return new HttpWorkerResult<byte[]> (httpResponseBytes, executionStatistics, null);
      }
      catch (Exception originalException)
      {
        // Attaches the relative URL, the accepted MIME type and the built URL to the exception
        // under fixed keys, so the context travels with any rethrow. The built URL is still null
        // when the failure happened before it was assembled.
        originalException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-post-bytes-relative-url"      , relativeUrl);
        originalException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-post-bytes-mime-type",          acceptMimeType);
        originalException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-post-bytes-absolute-url",          actualAbsoluteUrl);

        // OAuth failures take this path only while attempt is below oauthExceptionMaxTries and the
        // caller allows it. For example, with a maximum of 3, attempts 1 and 2 reauthenticate
        // here, while attempt 3 goes to the generic recovery branch below instead of being
        // rethrown directly.
        if (originalException.IsSelfOrInnerOAuthException () && attempt < httpWorkerConfig.oauthExceptionMaxTries && !preventRetryOnAuthenticationFailure)
        {
          // HTTP authorization seems to be expired according to OAuth, let's reauthenticate.
          
          DraritixTrace.WriteLine(owner, executionOptions, $"OAuth Exception on POST bytes; try to reauthenticate in try {attempt:N0} out of {httpWorkerConfig.oauthExceptionMaxTries:N0}.", "itgenoda648", LoggingLevel.Warning, count: attempt, correlationIds: executionStatistics?.RemoteCorrelationIds);
          
          // If reauthentication reports that retrying is pointless, the original exception is
          // rethrown with its stack intact.
          allowRetryOnAuthenticationFailure = self.Reauthenticate(owner, executionOptions, sqlExecutionStep);

          if (!allowRetryOnAuthenticationFailure)
          {
            throw;
          }

          long sleepInitialMs           = httpWorkerConfig.oauthExceptionSleepInitialMs;
          long sleepMaxMs               = httpWorkerConfig.oauthExceptionSleepMaxMs;
          double sleepMultiplicator     = httpWorkerConfig.oauthExceptionSleepMultiplicator;
          
          // To avoid synchrone retries, do not start with sleepInitialMs as a good practice also for unauthorized: so employ the pseudo-random fuzz using the algorithm for backoff.
          
          double actualSleepBeforeRetryMs;

          // The first sleep is the initial value scaled by 1 plus a variation factor and truncated
          // to int. With initial 1000 and a factor of 0.25 this gives 1250 ms. A carried-over
          // sleep below the initial value is raised to it.
          if (!actualSleepOnExceptionMs.HasValue)
          {
            actualSleepOnExceptionMs = (int) (sleepInitialMs * (1 + Draritix.Data.Providers.Http.HttpWorker.NextTimeVariationOnExceptionFactor ()));
          }
          else if (actualSleepOnExceptionMs.Value < sleepInitialMs)
          {
            actualSleepOnExceptionMs = sleepInitialMs;
          }

          actualSleepBeforeRetryMs = actualSleepOnExceptionMs.GetValueOrDefault ();

          DraritixTrace.WriteLine(owner, executionOptions, $"Sleep on OAuth unauthorized for {actualSleepBeforeRetryMs:N0} ms.", "itgenoda649", LoggingLevel.Debug, durationMs: actualSleepBeforeRetryMs, queryExecution: callSafeNameOverrule ?? objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), sharedCallToken: partitionCode, correlationIds: executionStatistics?.RemoteCorrelationIds);
          // The delay observes the execution's cancellation token, so a cancelled run stops
          // waiting and the exception leaves this method.
          await ThreadUtility.Delay (owner, executionOptions, sqlExecutionStep, actualSleepBeforeRetryMs, cancellationToken: executionOptions.CancellationToken, messageCodeOrigin: "itgenoda797", descriptionOrigin: "unauthorized oauth http api", partitionCode: partitionCode, tableName: useCallSafeName, consecutiveSleeps: attempt, tags: null).ConfigureAwait (false);

          // The next sleep is derived from the current one and the multiplier, then capped. For
          // example, a computed 9000 ms with a maximum of 8000 becomes 8000 ms.
          actualSleepOnExceptionMs =
            Draritix.Data.Providers.Http.HttpWorker.NextBackoffSleepMs (actualSleepOnExceptionMs.Value, sleepMultiplicator);
          
          if (actualSleepOnExceptionMs > sleepMaxMs)
          {
            actualSleepOnExceptionMs = sleepMaxMs;
          }
        }
        else
        {
          int overloadedMaxTries;
          double sleepInitialMs;
          double overloadedMaxBackoffTimeMs;
          double sleepMultiplicator;

          // Item2 of the recovery information is the specific exception that decides
          // recoverability. A null result counts as non-recoverable.
          Exception specificException =
            self.GetRecoveryInformationFromException
            ( owner
            , executionOptions,
              originalException
            , allowRetryOnConnectionLoss
            ).Item2;

          bool shouldRetry = specificException?.IsRecoverable () ?? false;

          // Non-recoverable failures are logged at Warning level when the run was cancelled and at
          // Error level otherwise, then rethrown unchanged.
          if (!shouldRetry)
          {
            string msgOnProblem = $"Non-recoverable generic exception of type '{originalException.GetType().Name}' and message code '{originalException.GetMessageCode(owner, executionOptions, "itgenoda518")}' when retrieving byte data of partition '{partitionCode}' after {(DateTime.UtcNow - firstRetryTimeStampUtc).TotalMilliseconds:N0} ms using '{HttpHelper.AnonymizeUrl(owner, executionOptions, actualAbsoluteUrl)}' of '{objectDefinition?.CallSafeName}'. {originalException}";

            DraritixTrace.WriteLine(owner, executionOptions, msgOnProblem, "itgenoda664", executionOptions.CancellationToken.IsCancellationRequested || ErrorConstants.IsCancellationException(owner, executionOptions, originalException) ? LoggingLevel.Warning : LoggingLevel.Error, correlationIds: executionStatistics?.RemoteCorrelationIds);

            throw;
          }

          Exception retryException = specificException ?? originalException;

          // Derives the failure kind plus any HTTP status code and web exception status from the
          // retry exception. The classifier combines these with the time since the first attempt
          // to pick the retry settings for this error.
          HttpFailureKind failureDescriptor =
            HttpFailureDescriptor.Describe (
              owner
            , executionOptions
            , retryException
            , out HttpStatusCode? httpStatusCode
            , out WebExceptionStatus? webExceptionStatus
            );

          HttpErrorClassification errorClassification =
            HttpErrorClassifier.Classify (failureDescriptor, httpStatusCode, webExceptionStatus, DateTime.UtcNow - firstTimeStampUtc);
          HttpRetrySettings retrySettings = HttpRetrySettingsLookup.GetSettings (owner, executionOptions, httpWorkerConfig, errorClassification);

          // When the API itself reports overload, its requested minimum and maximum backoff
          // replace the configured sleep bounds.
          ApiOverloadException platformOverloadException = retryException as ApiOverloadException;

          if (platformOverloadException != null)
          {
            retrySettings = retrySettings.WithPlatformRequestedSleep (
                                                                      platformOverloadException
                                                                   .MinimumBackoffTimeMs
                                                                    , platformOverloadException
                                                                   .MaximumBackoffTimeMs
                                                                     );
          }

          overloadedMaxTries = retrySettings.MaxTries;
          sleepInitialMs    = retrySettings.SleepInitialMs;
          overloadedMaxBackoffTimeMs    = retrySettings.SleepMaxMs;
          sleepMultiplicator    = retrySettings.SleepMultiplicator;

          // This switch only writes diagnostics; it does not change whether or how long the method
          // waits.
          switch (failureDescriptor)
          {
            case HttpFailureKind.Socket :
              DraritixTrace.WriteLine(owner, executionOptions, $"A socket exception occurred: {(retryException as System.Net.Sockets.SocketException)?.SocketErrorCode}.", "itgenoda650", LoggingLevel.Warning, correlationIds: executionStatistics?.RemoteCorrelationIds);

              break;

            case HttpFailureKind.Io :
              DraritixTrace.WriteLine(owner, executionOptions, $"An I/O exception occurred: {originalException.Message}.", "itgenoda651", LoggingLevel.Warning, correlationIds: executionStatistics?.RemoteCorrelationIds);
              break;

            case HttpFailureKind.ApiOverload :
              DraritixTrace.WriteLine(owner, executionOptions, $"An API overload exception occurred: {originalException.Message}.", "itgenoda652", LoggingLevel.Warning, correlationIds: executionStatistics?.RemoteCorrelationIds);
              break;

            case HttpFailureKind.Json :
              DraritixTrace.WriteLine(owner, executionOptions, $"A JSON exception occurred: {originalException.Message}.", "itgenoda659", LoggingLevel.Warning, correlationIds: executionStatistics?.RemoteCorrelationIds);
              break;

            case HttpFailureKind.Transport :
              // Response facts are logged only when the exception carries a response. The error
              // family switch below always logs.
              HttpFailureResponseFacts failureFacts = HttpFailureDescriptor.DescribeResponse (retryException);

              if (failureFacts != null)
              {
                DraritixTrace.WriteLine(owner, executionOptions, $"A web server exception occurred with status code '{failureFacts.StatusCode}': {failureFacts.TransportMessage}.", "itgenoda653", LoggingLevel.Warning, correlationIds: executionStatistics?.RemoteCorrelationIds);
              }

              switch (errorClassification.Family)
              {
                case HttpErrorFamily.Unauthorized :
                  DraritixTrace.WriteLine(owner, executionOptions, $"A web exception occurred: {originalException.Message}.", "itgenoda654", LoggingLevel.Warning, correlationIds: executionStatistics?.RemoteCorrelationIds);
                  break;

                case HttpErrorFamily.NotImplemented :
                  DraritixTrace.WriteLine(owner, executionOptions, $"A web exception occurred: {originalException.Message}.", "itgenoda655", LoggingLevel.Warning, correlationIds: executionStatistics?.RemoteCorrelationIds);
                  break;

                case HttpErrorFamily.UnprocessableEntity :
                  DraritixTrace.WriteLine(owner, executionOptions, $"A web exception occurred: {originalException.Message}.", "itgenoda656", LoggingLevel.Warning, correlationIds: executionStatistics?.RemoteCorrelationIds);
                  break;

                case HttpErrorFamily.NotFound :
                  DraritixTrace.WriteLine(owner, executionOptions, $"A web exception occurred: {originalException.Message}.", "itgenoda781", LoggingLevel.Warning, correlationIds: executionStatistics?.RemoteCorrelationIds);
                  break;

                case HttpErrorFamily.Timeout :
                  DraritixTrace.WriteLine(owner, executionOptions, $"A web timeout exception occurred (timeout {httpPostTimeoutMs:N0} ms): {originalException.Message}.", "itgenoda657", LoggingLevel.Warning, correlationIds: executionStatistics?.RemoteCorrelationIds, timeoutMs: httpPostTimeoutMs);
                  break;

                case HttpErrorFamily.Unknown :
                case HttpErrorFamily.TransportFailure :
                  DraritixTrace.WriteLine(owner, executionOptions, $"A web exception occurred: {originalException.Message}.", "itgenoda658", LoggingLevel.Warning, correlationIds: executionStatistics?.RemoteCorrelationIds);
                  break;
              }

              break;

            default :
              string specificExceptionTypeName =
                DataBasicUtility.GetSimplifiedTypeName (owner, executionOptions, originalException.GetType ());

              DraritixTrace.WriteLine(owner, executionOptions, $"An exception occurred of type '{specificExceptionTypeName}': {originalException.Message}.", "itgenoda660", LoggingLevel.Warning, correlationIds: executionStatistics?.RemoteCorrelationIds);

              break;
          }

          // The sleep is seeded the same way as in the OAuth branch but from the classified
          // initial value. The carried-over value from an earlier OAuth retry is reused when it
          // already meets this initial value.
          if (!actualSleepOnExceptionMs.HasValue)
          {
            actualSleepOnExceptionMs =
              (int) (
                      sleepInitialMs
                    * (1 + Draritix.Data.Providers.Http.HttpWorker.NextTimeVariationOnExceptionFactor ())
                    );
          }
          else if (actualSleepOnExceptionMs.Value < sleepInitialMs)
          {
            actualSleepOnExceptionMs = sleepInitialMs;
          }

          // Retries while attempt is below MaxTries. With MaxTries 4, attempts 1 to 3 sleep and
          // retry, and attempt 4 gives up.
          if (attempt < overloadedMaxTries)
          {
            // Attempts 1 to 5 each get their own message code; attempt 6 and later share the last
            // one.
            string messageCode = attempt switch
            {
              1 => "itgenoda351"
            , 2 => "itgenoda352"
            , 3 => "itgenoda353"
            , 4 => "itgenoda354"
            , 5 => "itgenoda355"
            , _ => "itgenoda356"
            };

            // One Guid ties the trace line to the exception reported to the manager, so the two
            // can be matched in logs.
            Guid droppedMessageLogId = Guid.NewGuid();
            
            string s = $"Try again on failing to retrieve text data of partition '{partitionCode}' after {(DateTime.UtcNow - firstRetryTimeStampUtc).TotalMilliseconds:N0} ms using '{HttpHelper.AnonymizeUrl(owner, executionOptions, actualAbsoluteUrl)}' of '{objectDefinition?.CallSafeName}'. Waiting for {actualSleepOnExceptionMs:N0} ms and try again. Try #{attempt:N0} of {overloadedMaxTries:N0}; message ID '{droppedMessageLogId}'. {originalException}";

            DraritixTrace.WriteLine(owner, executionOptions, s, "itgenoda661", LoggingLevel.Warning, correlationIds: executionStatistics?.RemoteCorrelationIds);
            
            // The failed attempt is reported at Warning level, wrapping the original exception
            // with the attempt number as natural key. Reporting does not stop the retry.
            self.Manager.HandleUnexpectedException(
                owner
              , executionOptions
              , null
              , new DraritixSystemException (
                                              owner
                                            , executionOptions
                                            , messageCode
                                            , s
                                            , naturalKey:
                                              attempt.ToString()
                                            , innerException:
                                              originalException
                                            , uid:
                                              droppedMessageLogId
                                             )
              , false
              , null
              , false
              , null
              , LoggingLevel.Warning
              , null
              , null
              , null
              , self
                );

            // The overload-specific wait, which also receives the time of the first attempt, is
            // used only when retry on connection loss is disallowed and the failure is an API
            // overload. Every other case uses the general retry wait, bounded by the classified
            // maximum.
            double overloadWaitWithoutRetryMs = allowRetryOnConnectionLoss || failureDescriptor != HttpFailureKind.ApiOverload
                                              ? HttpWorker.GetRetryWaitMs(owner, executionOptions, retryException, actualSleepOnExceptionMs.GetValueOrDefault(), overloadedMaxBackoffTimeMs)
                                              : HttpWorker.GetOverloadWaitWithoutRetryMs(
                                                  owner
                                                , executionOptions
                                                , retryException
                                                , originalException
                                                , actualSleepOnExceptionMs.GetValueOrDefault()
                                                , overloadedMaxBackoffTimeMs
                                                , firstRetryTimeStampUtc
                                                );

            DraritixTrace.WriteLine(owner, executionOptions, $"Sleep on OData post bytes for {overloadWaitWithoutRetryMs:N0} ms.", "itgenoda662", LoggingLevel.Debug, durationMs: overloadWaitWithoutRetryMs, queryExecution: callSafeNameOverrule ?? objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), sharedCallToken: partitionCode, correlationIds: executionStatistics?.RemoteCorrelationIds);
            await ThreadUtility.Delay (owner, executionOptions, sqlExecutionStep, overloadWaitWithoutRetryMs, cancellationToken: executionOptions.CancellationToken, messageCodeOrigin: "itgenoda798", descriptionOrigin: "retry odata api", partitionCode: partitionCode, tableName: useCallSafeName, consecutiveSleeps: attempt, tags: null).ConfigureAwait (false);

            // The next sleep grows from the wait actually used. A 2000 ms wait with multiplier 1.5
            // gives 3000 ms; with a maximum of 2500 it is capped to 2500 ms.
            actualSleepOnExceptionMs = (long) (overloadWaitWithoutRetryMs * sleepMultiplicator);

            if (actualSleepOnExceptionMs > overloadedMaxBackoffTimeMs)
            {
              actualSleepOnExceptionMs = overloadedMaxBackoffTimeMs;
            }

            // Web service does not always required reauthentication, sometimes server in bad shape.
            
            try
            {
              // Reauthentication is attempted before every generic retry. A failure here is only
              // logged, so the next attempt still runs with whatever credentials remain.
              self.Reauthenticate (owner, executionOptions, sqlExecutionStep);
            }
            catch (Exception ex)
            {
              DraritixTrace.WriteLine(owner, executionOptions, $"Re-authentication during exception handling failed, ignore till next try: {ex}", "itgenoda663", LoggingLevel.Warning, correlationIds: executionStatistics?.RemoteCorrelationIds);
            }
          }
          else
          {
            // With a single allowed try, the original exception is rethrown as is rather than
            // wrapped.
            if (overloadedMaxTries == 1)
            {
              throw;
            }

            const string processingMode = "itgenoda905";

            // Elapsed seconds are truncated, so 12.9 s is reported as 12. The exception carries
            // attempt count, seconds, translated display name, the built URL and the original as
            // inner exception.
            double secondsRetried = (int) (DateTime.UtcNow - firstRetryTimeStampUtc).TotalSeconds;

            throw new ValidationException (
                                           owner
                                         , executionOptions
                                         , processingMode
                                         , ((ITranslator)Helpers.Translations).GetTranslationOfKey (owner, executionOptions, "fenladex_sql_oda357_user_message_par1").FormatSafe (DateTime.UtcNow)
                                         , ((ITranslator)Helpers.Translations).GetTranslationOfKey (owner, executionOptions, "fenladex_sql_oda357_hint_par3").FormatSafe
                                           (
                                            attempt
                                          , secondsRetried
                                          , ((ITranslator)Helpers.Translations).GetTranslationOfKey (owner, executionOptions, self.DisplayName)
                                            )
                                         , null
                                         , actualAbsoluteUrl
                                         , originalException
                                           );
          }
        }
      }

      // Cleared so the next iteration starts without a URL; it is rebuilt at the start of the try
      // block.
      actualAbsoluteUrl = null;
    }
    while (allowRetryOnAuthenticationFailure);

    // Reached only if the loop condition turns false without a return or throw, which the paths
    // above never produce.
    throw new DraritixSystemException (owner, executionOptions, "itgenoda358", "Internal error! Action did not succeed, but no error.");
  }
}
