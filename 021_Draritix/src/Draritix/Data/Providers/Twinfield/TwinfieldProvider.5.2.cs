/*
 * Fetches the text body of a GET request for a table, first from the HTTP memory cache, then from
 * the disk cache, and otherwise from the server in a retry loop. A successful non-blank answer is
 * stored back into whichever caches the cache settings allow. When a try fails, the exception is
 * tagged with request details and then sorted: OAuth failures lead to re-authentication,
 * recoverable failures get per-category retry limits with randomized exponential backoff, and
 * anything else is rethrown. The nullable delay and the try counter are kept across all tries of
 * one call, so every kind of failure feeds the same backoff and count.
 */
using System;
using System.Linq;
using System.Net;

using Newtonsoft.Json;

using Draritix.Basics;
using Draritix.Data.Interfaces;
using Draritix.Data.Providers.Soap;

namespace Draritix.Data.Providers.Twinfield
{
  public partial class TwinfieldProvider :
    SoapWithOAuthProvider
  {
    /// <summary>
    /// Returns the response text for relativeUrl, or throws. On every return
    /// errorProcessingInstructions is null. statistics comes from the cache lookup that hit or from
    /// DoRequest. Retries continue while the failure category's try limit allows; otherwise the
    /// original exception or a ValidationException escapes.
    /// </summary>
    private string A(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep executionStep,
      string relativeUrl,
      string mimeType,
      ObjectDefinition tableDefinition,
      QueryObject queryObject,
      string tableAlias,
      CacheSettings cacheSettings,
      string currentFullTableName,
      bool unusedOption,
      bool skipReauthentication,
      ParameterList parameters,
      out ExecutionStatistics statistics,
      out Providers.OData.ODataErrorProcessingInstructions errorProcessingInstructions)
    {
      // Cache settings are required even when no caching is allowed, because their flags, ages and
      // store options are read on every path.
      if (cacheSettings == null)
        throw new DraritixSystemException(owner, executionOptions, "itgenodr015", "Cache settings missing.");
      // This absolute URL only feeds the cache id here; each try builds its own url again from the
      // same inputs.
      string absoluteUrl = GenericProvider.MakeUrlAbsolute(relativeUrl, this.GetApiBaseUrlTrimSlash(owner, executionOptions, tableDefinition));
      // The same cache id is used for both cache lookups, both cache stores and the DoRequest
      // call, so a stored answer is found again under this key.
      string cacheId = this.GetResultCacheId(owner, executionOptions, executionStep, cacheSettings, absoluteUrl, tableDefinition, tableAlias, this.DataContainerId, (string) null, (string) null, currentFullTableName, absoluteUrl, true);
      // An explicit currentFullTableName wins; otherwise the name comes from the table definition,
      // and it is null when both are missing.
      string fullQualifiedName = string.IsNullOrEmpty(currentFullTableName) ? tableDefinition?.GetFullQualifiedName(owner, executionOptions, executionStep) : currentFullTableName;
      bool allowMemoryCache = cacheSettings.AllowRetrieveFromHttpMemoryCache;
      bool allowDiskCache = cacheSettings.AllowRetrieveFromDiskCache;
      // No extra cache key is used in this method; null is passed consistently to lookups,
      // DoRequest and nothing else.
      string extraCacheKey = (string) null;
      HttpResponseCacheObject memoryCacheObject;
      // Memory is consulted before disk. An entry older than RetrieveFromHttpMemoryCacheMaxAgeSec
      // is not used, and a hit returns its body without any network call.
      if (allowMemoryCache && this.TryGetHttpFromMemoryCache(owner, executionOptions, executionStep, tableDefinition, parameters, currentFullTableName, extraCacheKey, cacheId, cacheSettings.RetrieveFromHttpMemoryCacheMaxAgeSec, absoluteUrl, this.DataContainerId, out memoryCacheObject, out statistics))
      {
        errorProcessingInstructions = (Providers.OData.ODataErrorProcessingInstructions) null;
        return memoryCacheObject.ResponseTextBody;
      }
      HttpResponseCacheObject diskCacheObject;
      // Disk lookup also honours the encryption requirement. It is reached only when memory is
      // disallowed or missed.
      if (allowDiskCache && this.TryGetHttpFromDiskCache(owner, executionOptions, executionStep, tableDefinition, parameters, currentFullTableName, extraCacheKey, cacheSettings, cacheId, cacheSettings.RetrieveFromDiskCacheMaxAgeSec, cacheSettings.RequireEncryption, absoluteUrl, this.DataContainerId, true, tableAlias, fullQualifiedName, out diskCacheObject, out statistics))
      {
        errorProcessingInstructions = (Providers.OData.ODataErrorProcessingInstructions) null;
        return diskCacheObject.ResponseTextBody;
      }
      // These two flags stay false in this method and only appear in the per-try trace, next to
      // the allow flags.
      bool usedMemoryCache = false;
      bool usedDiskCache = false;
      int tries = 0;
      // The delay stays null until the first failure that sleeps; its value then carries over
      // between tries, growing by a multiplier and capped per category.
      long? nextDelayMs = new long?();
      // startedUtc measures the whole call for messages; tryStartedUtc is reset each try and
      // drives the 15 second rule for bad requests.
      DateTime startedUtc = DateTime.UtcNow;
      DateTime tryStartedUtc = DateTime.UtcNow;
      // The loop ends only by return or throw, unless continueRetry is cleared.
      bool continueRetry = true;
      do
      {
        tryStartedUtc = DateTime.UtcNow;
        // tries counts every attempt of this call, whatever failed before, and is compared against
        // the limit of whichever failure category applies now.
        ++tries;
        string url = (string) null;
        HttpWebRequest requestObject = (HttpWebRequest) null;
        try
        {
          url = GenericProvider.MakeUrlAbsolute(relativeUrl, this.GetApiBaseUrlTrimSlash(owner, executionOptions, tableDefinition));
          DraritixTrace.WriteLine(owner, executionOptions, string.Format("Get data in try #{0:N0} from URL '{1}'. Disk cache: {2}/{3}, memory cache {4}/{5}.", (object) tries, (object) HttpHelper.AnonymizeUrl(owner, executionOptions, url, false), (object) usedDiskCache, (object) allowDiskCache, (object) usedMemoryCache, (object) allowMemoryCache), "itgentfr063", null, null, null, new long?((long) tries), newTableAlias: tableAlias, currentFullTableName: fullQualifiedName);
          this.ValidateUrl(owner, executionOptions, url);
          // The request gets the try number together with the base GET timeout and the on-retry
          // maximum timeout, and is bounded by MaximumUrlLength.
          requestObject = HttpHelper.GetHttpGetWebRequest(owner, executionOptions, Manager, url, mimeType, (string) null, this.HttpGetTimeoutMs, this.HttpGetTimeoutMaxOnRetryMs, new int?(tries), false, (string) null, true, false, this.MaximumUrlLength, new bool?());
          this.A(owner, executionOptions, executionStep, requestObject);
          string responseText = this.DoRequest(owner, executionOptions, executionStep, requestObject, url, tableDefinition, tableAlias, currentFullTableName, (ParameterList) null, (string) null, cacheId, extraCacheKey, out statistics);
          // A blank body or missing statistics counts as no response: the text is still returned
          // below, but it skips the URL check and both cache stores.
          bool hasResponse = !string.IsNullOrWhiteSpace(responseText) && statistics != null;
          if (hasResponse && this.SupportsOAuthAuthentication)
          {
            string returnUrl = statistics?.ReturnUrl;
            // With OAuth, an answer that came from another URL (for example after a redirect) is
            // rejected. The throw lands in the catch below, so it is classified and possibly
            // retried like any other failure.
            if (url != returnUrl)
            {
              DraritixSystemException systemException = new DraritixSystemException(owner, executionOptions, "itgentfr025", $"Answer was returned by a different URL as requested. Request to '{url}' gave response from '{returnUrl}'.");
              systemException.Data.AddOrKeepUntyped(owner, executionOptions, (object) "draritix-odata-get-bytes-return-url", (object) returnUrl);
              throw systemException;
            }
          }
          // Memory and disk each get their own cache object, built with their own compression
          // level; only the flags in cacheSettings decide which are written.
          if (hasResponse && cacheSettings.StoreAnswerInHttpMemoryCache)
          {
            HttpResponseCacheObject memoryCacheEntry = new HttpResponseCacheObject(owner, executionOptions, responseText, statistics?.Headers, statistics?.ReturnUrl, "GET", (string) null, this.HttpMemoryCacheCompressionLevel, cacheId, this.DataContainerId, this.GetUserLogOnCode(owner, executionOptions), statistics?.ResponseContentType, statistics?.ResponseStatusCode, tableAlias, fullQualifiedName, statistics);
            this.MemorizeInHttpMemoryCache(owner, executionOptions, executionStep, memoryCacheEntry, this.DataContainerId);
          }
          if (hasResponse && cacheSettings.StoreAnswerInDiskCache)
          {
            HttpResponseCacheObject diskCacheEntry = new HttpResponseCacheObject(owner, executionOptions, responseText, statistics?.Headers, statistics?.ReturnUrl, "GET", (string) null, this.HttpDiskCacheCompressionLevel, cacheId, this.DataContainerId, this.GetUserLogOnCode(owner, executionOptions), statistics?.ResponseContentType, statistics?.ResponseStatusCode, tableAlias, fullQualifiedName, statistics);
            this.MemorizeInHttpDiskCache(owner, executionOptions, executionStep, cacheSettings, diskCacheEntry, this.DataContainerId, cacheSettings.RequireEncryption, this.HttpDiskCacheIgnoreWriteErrors, cacheSettings.Compression, oDataRetrieve: true, newTableAlias: tableAlias, tableDefinition: tableDefinition, currentFullTableName: currentFullTableName);
          }
          errorProcessingInstructions = (Providers.OData.ODataErrorProcessingInstructions) null;
          return responseText;
        }
        catch (Exception ex)
        {
          // These details are attached to the exception itself, so a later bare rethrow still
          // carries the URLs, mime type and try count.
          ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-relative-url", (object) relativeUrl);
          ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-absolute-url", (object) url);
          ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-mime-type", (object) mimeType);
          ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-tries", (object) tries);
          // OAuth failures get their own path only while tries is below an() and re-authentication
          // is not suppressed. Past that, they fall through to the recoverable check like other
          // exceptions.
          if (ex is Providers.OAuth.OAuthException && tries < this.an() && !skipReauthentication)
          {
            DraritixTrace.WriteLine(owner, executionOptions, $"OAuth Exception on GET; try to reauthenticate in try {tries:N0} out of {this.an():N0}.", "itgentfr064", null, null, null, new long?((long) tries), newTableAlias: tableAlias, currentFullTableName: fullQualifiedName);
            // If Reauthenticate returns false, the original OAuth exception is rethrown unchanged.
            continueRetry = this.Reauthenticate(owner, executionOptions, executionStep);
            if (!continueRetry)
              throw;
            long oauthInitialDelayMs = this.aO();
            long oauthMaxDelayMs = this.ao();
            double oauthDelayMultiplier = this.aP();
            // The first delay is the initial value times 1 plus a random fraction. A delay carried
            // over from an earlier failure is raised to at least this initial value but never
            // lowered.
            if (!nextDelayMs.HasValue)
              nextDelayMs = new long?((long) (oauthInitialDelayMs * (1.0 + this.rndTimeVariationsOnException.NextDouble())));
            else if (nextDelayMs.Value < oauthInitialDelayMs)
              nextDelayMs = new long?(oauthInitialDelayMs);
            long oauthSleepMs = nextDelayMs ?? 0L;
            DraritixTrace.WriteLine(owner, executionOptions, $"Sleep on OAuth unauthorized for {oauthSleepMs:N0} ms.", "itgentfr153", delayMs: new long?(oauthSleepMs), newTableAlias: tableAlias, currentFullTableName: fullQualifiedName);
            ThreadUtility.Sleep(owner, executionOptions, executionStep, oauthSleepMs, "itgentfr218", tableAlias, fullQualifiedName);
            // Backoff growth with truncation. Example: a 1500 ms sleep and a multiplier of 2 give
            // 3000; with a cap of 2000 the next sleep is 2000.
            nextDelayMs = new long?((long) (int) (nextDelayMs * oauthDelayMultiplier).Value);
            if (nextDelayMs > oauthMaxDelayMs)
              nextDelayMs = new long?(oauthMaxDelayMs);
          }
          else
          {
            // Classification uses the first recoverable exception anywhere in the exception tree,
            // not necessarily ex. If none exists, isRecoverable is false and the failure is
            // rethrown below.
            Exception firstRecoverable = ex.GetExceptionsInTree(owner, executionOptions).Where<Exception>((Func<Exception, bool>) (e => e.IsRecoverable())).FirstOrDefault<Exception>();
            bool isRecoverable = firstRecoverable?.IsRecoverable() ?? false;
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-first-recoverable", (object) firstRecoverable?.GetType().Name);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-first-recoverable-code", (object) firstRecoverable?.GetMessageCode(owner, executionOptions, "itgentfr277"));
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-first-recoverable-recoverable", (object) isRecoverable);
            if (isRecoverable)
            {
              int retryMaxTries;
              long retryInitialDelayMs;
              long retryMaxDelayMs;
              double retryDelayMultiplier;
              bool isSystemError;
              // Each branch only picks four values: the try limit, initial delay, maximum delay
              // and multiplier. It also sets which wrapper type the warning uses; the shared sleep
              // and retry logic follows after the chain.
              if (firstRecoverable is System.Net.Sockets.SocketException socketException)
              {
                DraritixTrace.WriteLine(owner, executionOptions, $"A socket exception occurred: {socketException.SocketErrorCode}.", "itgentfr065", newTableAlias: tableAlias, currentFullTableName: fullQualifiedName);
                isSystemError = false;
                retryMaxTries = this.j();
                retryInitialDelayMs = this.k();
                retryMaxDelayMs = this.L();
                retryDelayMultiplier = this.l();
              }
              else if (firstRecoverable is System.IO.IOException)
              {
                DraritixTrace.WriteLine(owner, executionOptions, "An I/O exception occurred: " + ex.Message + ".", "itgentfr066", newTableAlias: tableAlias, currentFullTableName: fullQualifiedName);
                isSystemError = false;
                retryMaxTries = this.M();
                retryInitialDelayMs = this.m();
                retryMaxDelayMs = this.N();
                retryDelayMultiplier = this.n();
              }
              else if (firstRecoverable is Providers.ApiOverloadException apiOverloadException)
              {
                DraritixTrace.WriteLine(owner, executionOptions, "An API overload exception occurred: " + ex.Message + ".", "itgentfr154", newTableAlias: tableAlias, currentFullTableName: fullQualifiedName);
                isSystemError = false;
                retryMaxTries = this.al();
                // The server-supplied backoff bounds can only raise the configured initial and
                // maximum delays, never lower them.
                retryInitialDelayMs = Math.Max((long) this.aM(), apiOverloadException.MinimumBackoffTimeMs);
                retryMaxDelayMs = Math.Max((long) this.am(), apiOverloadException.MaximumBackoffTimeMs);
                retryDelayMultiplier = this.aN();
              }
              else if (firstRecoverable is WebException || (firstRecoverable as ValidationException)?.InnerException is WebException)
              {
                WebException webException = firstRecoverable as WebException ?? (firstRecoverable as ValidationException)?.InnerException as WebException;
                HttpWebResponse response = webException?.Response as HttpWebResponse;
                // statusCode can be null when there is no HTTP response. In that case none of the
                // status branches match, and only the timeout check or the final generic branch
                // applies.
                HttpStatusCode? statusCode = HttpHelper.GetHttpGetWebResponseStatusCode(owner, executionOptions, response, true);
                if (response != null)
                {
                  DraritixTrace.WriteLine(owner, executionOptions, $"A web server exception occurred with status code '{response.StatusCode}': {firstRecoverable.Message}.", "itgentfr155", newTableAlias: tableAlias, currentFullTableName: fullQualifiedName);
                  ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-status-code", (object) statusCode);
                }
                if (statusCode == HttpStatusCode.ServiceUnavailable)
                {
                  isSystemError = false;
                  retryMaxTries = this.aF();
                  retryInitialDelayMs = this.K();
                  retryMaxDelayMs = this.t();
                  retryDelayMultiplier = this.Y();
                }
                else if (statusCode == HttpStatusCode.TooManyRequests)
                {
                  isSystemError = false;
                  retryMaxTries = this.al();
                  retryInitialDelayMs = this.aM();
                  retryMaxDelayMs = this.am();
                  retryDelayMultiplier = this.aN();
                }
                else if (statusCode == HttpStatusCode.BadGateway)
                {
                  isSystemError = false;
                  retryMaxTries = this.af();
                  retryInitialDelayMs = this.q();
                  retryMaxDelayMs = this.U();
                  retryDelayMultiplier = this.y();
                }
                else if (statusCode == HttpStatusCode.GatewayTimeout || statusCode == (HttpStatusCode) 524 || statusCode == (HttpStatusCode) 522)
                {
                  isSystemError = false;
                  retryMaxTries = this.aH();
                  retryInitialDelayMs = this.R();
                  retryMaxDelayMs = this.v();
                  retryDelayMultiplier = this.aA();
                }
                else if (statusCode == HttpStatusCode.Forbidden)
                {
                  isSystemError = false;
                  retryMaxTries = this.ah();
                  retryInitialDelayMs = this.r();
                  retryMaxDelayMs = this.W();
                  retryDelayMultiplier = this.aa();
                }
                else if (statusCode == HttpStatusCode.Unauthorized)
                {
                  DraritixTrace.WriteLine(owner, executionOptions, "A web exception occurred: " + ex.Message + ".", "itgentfr156", newTableAlias: tableAlias, currentFullTableName: fullQualifiedName);
                  isSystemError = false;
                  retryMaxTries = this.ai();
                  retryInitialDelayMs = this.s();
                  retryMaxDelayMs = this.X();
                  retryDelayMultiplier = this.ab();
                }
                else if (statusCode == HttpStatusCode.NotImplemented)
                {
                  DraritixTrace.WriteLine(owner, executionOptions, "A web exception occurred: " + ex.Message + ".", "itgentfr157", newTableAlias: tableAlias, currentFullTableName: fullQualifiedName);
                  // isSystemError only chooses the wrapper type for the retry report:
                  // DraritixSystemException if true, DraritixSqlException if false.
                  isSystemError = true;
                  retryMaxTries = this.aJ();
                  retryInitialDelayMs = this.T();
                  retryMaxDelayMs = this.x();
                  retryDelayMultiplier = this.aC();
                }
                else if (statusCode == HttpStatusCode.UnprocessableEntity)
                {
                  isSystemError = true;
                  DraritixTrace.WriteLine(owner, executionOptions, "A web exception occurred: " + ex.Message + ".", "itgentfr158", newTableAlias: tableAlias, currentFullTableName: fullQualifiedName);
                  retryMaxTries = this.ag();
                  retryInitialDelayMs = this.Q();
                  retryMaxDelayMs = this.V();
                  retryDelayMultiplier = this.z();
                }
                else if (statusCode == HttpStatusCode.BadRequest)
                {
                  // Measured from the start of this try only. Example: a 400 after 20 s is retried
                  // with the bad-request settings, while a 400 after 3 s gets a limit of 1 and is
                  // rethrown at once.
                  TimeSpan timeSpan = DateTime.UtcNow - tryStartedUtc;
                  if (timeSpan.TotalSeconds > 15.0)
                  {
                    isSystemError = false;
                    retryMaxTries = this.aG();
                    retryInitialDelayMs = this.p();
                    retryMaxDelayMs = this.u();
                    retryDelayMultiplier = this.Z();
                  }
                  else
                  {
                    isSystemError = true;
                    // A limit of 1 makes tries < retryMaxTries false on the first failure, which
                    // leads straight to the plain rethrow further down.
                    retryMaxTries = 1;
                    retryInitialDelayMs = 0L;
                    retryMaxDelayMs = 0L;
                    retryDelayMultiplier = 1.0;
                  }
                }
                else if (webException?.Status == WebExceptionStatus.Timeout)
                {
                  isSystemError = false;
                  // The timeout is read from the request when one was built; if creating the
                  // request itself failed, it is traced as null.
                  int? timeoutMs = requestObject == null ? new int?() : new int?(requestObject.Timeout);
                  DraritixTrace.WriteLine(owner, executionOptions, $"A web timeout exception occurred (timeout {timeoutMs:N0} ms): {webException.Message}.", "itgentfr159", delayMs: timeoutMs, newTableAlias: tableAlias, currentFullTableName: fullQualifiedName);
                  retryMaxTries = this.aI();
                  retryInitialDelayMs = this.S();
                  retryMaxDelayMs = this.w();
                  retryDelayMultiplier = this.aB();
                }
                else
                {
                  isSystemError = true;
                  DraritixTrace.WriteLine(owner, executionOptions, "A web exception occurred: " + ex.Message + ".", "itgentfr160", newTableAlias: tableAlias, currentFullTableName: fullQualifiedName);
                  retryMaxTries = this.O();
                  retryInitialDelayMs = this.o();
                  retryMaxDelayMs = this.P();
                  retryDelayMultiplier = this.ac();
                }
              }
              else if (firstRecoverable is JsonException)
              {
                DraritixTrace.WriteLine(owner, executionOptions, "A JSON exception occurred: " + ex.Message + ".", "itgentfr161", newTableAlias: tableAlias, currentFullTableName: fullQualifiedName);
                isSystemError = false;
                retryMaxTries = this.aj();
                retryInitialDelayMs = this.aK();
                retryMaxDelayMs = this.ak();
                retryDelayMultiplier = this.aL();
              }
              else
              {
                // Catch-all for recoverable exceptions of other types, using the configured values
                // for other download errors; the trace names the outer exception's type, not the
                // recoverable one's.
                string simplifiedTypeName = DataBasicUtility.GetSimplifiedTypeName(owner, executionOptions, ex.GetType());
                DraritixTrace.WriteLine(owner, executionOptions, $"An exception occurred of type '{simplifiedTypeName}': {ex.Message}.", "itgentfr162", newTableAlias: tableAlias, currentFullTableName: fullQualifiedName);
                isSystemError = true;
                retryMaxTries = this.downloadErrorOtherExceptionMaxTries;
                retryInitialDelayMs = this.downloadErrorOtherExceptionSleepInitialMs;
                retryMaxDelayMs = this.downloadErrorOtherExceptionSleepMaxMs;
                retryDelayMultiplier = this.downloadErrorOtherExceptionSleepMultiplicator;
              }
              // Same start rule as the OAuth path. Example: an initial 1000 ms with a random
              // fraction of 0.5 gives a first sleep of 1500 ms; a later failure with a carried
              // 2000 ms keeps 2000.
              if (!nextDelayMs.HasValue)
                nextDelayMs = new long?((long) (int) (retryInitialDelayMs * (1.0 + this.rndTimeVariationsOnException.NextDouble())));
              else if (nextDelayMs.Value < retryInitialDelayMs)
                nextDelayMs = new long?(retryInitialDelayMs);
              // A retry happens while the try count is below the limit. Example: with a limit of
              // 3, failures on tries 1 and 2 sleep and loop, and the third failure goes to the
              // final branches.
              if (tries < retryMaxTries)
              {
                string messageCode;
                // Tries 1 to 5 each get their own message code; try 6 and later share one code.
                switch (tries)
                {
                  case 1:
                    messageCode = "itgentfr067";
                    break;
                  case 2:
                    messageCode = "itgentfr068";
                    break;
                  case 3:
                    messageCode = "itgentfr069";
                    break;
                  case 4:
                    messageCode = "itgentfr070";
                    break;
                  case 5:
                    messageCode = "itgentfr071";
                    break;
                  default:
                    messageCode = "itgentfr072";
                    break;
                }
                // The new message id appears both in the warning text and in the wrapper
                // exception, which links the trace line to the reported warning.
                Guid messageId = Guid.NewGuid();
                TimeSpan timeSpan = DateTime.UtcNow - startedUtc;
                long elapsedMs = (long) timeSpan.TotalMilliseconds;
                string retryMessage = $"Try again on failing to retrieve text data of partition '{tableAlias}' after {elapsedMs:N0} ms using '{HttpHelper.AnonymizeUrl(owner, executionOptions, url, false)}' of '{tableDefinition?.CallSafeName}'. Waiting for {nextDelayMs:N0} ms and try again. Try #{tries:N0} of {retryMaxTries:N0}; message ID '{messageId}'. {ex}";
                Exception retryException;
                if (isSystemError)
                  retryException = new DraritixSystemException(owner, executionOptions, messageCode, retryMessage, (string) null, (string) null, tries.ToString(), ex, false, new Guid?(messageId), false, (string) null, (string) null, (string) null, (string) null, (string) null, (string) null, (string) null, (string) null, (string) null);
                else
                  retryException = new DraritixSqlException(owner, executionOptions, messageCode, retryMessage, (string) null, (string) null, tries.ToString(), ex, false, new Guid?(messageId), false, (string) null, (string) null, (string) null, (string) null, (string) null, (string) null, (string) null, (string) null, (string) null);
                // The retry is traced and then reported to the manager as a warning; it is not
                // thrown, so the loop continues after the sleep.
                DraritixTrace.WriteLine(owner, executionOptions, retryMessage, "itgentfr163", newTableAlias: tableAlias, currentFullTableName: (string) null);
                ((IBasicProviderManager) this.Manager).HandleUnexpectedException(owner, executionOptions, new Guid?(), retryException, false, (string) null, false, (string) null, LoggingLevel.Warning, (string) null, (string) null, (string) null, (IBasicProviderInfo) this);
                long sleepMs = nextDelayMs ?? 0L;
                DraritixTrace.WriteLine(owner, executionOptions, $"Sleep on OData get for {sleepMs:N0} ms.", "itgentfr164", delayMs: new long?(sleepMs), newTableAlias: tableAlias, currentFullTableName: fullQualifiedName);
                ThreadUtility.Sleep(owner, executionOptions, executionStep, sleepMs, "itgentfr219", tableAlias, fullQualifiedName);
                // The next delay is grown and capped right after sleeping, so the following
                // failure starts from the larger value.
                nextDelayMs = new long?((long) (int) (nextDelayMs * retryDelayMultiplier).Value);
                if (nextDelayMs > retryMaxDelayMs)
                  nextDelayMs = new long?(retryMaxDelayMs);
                // After every recoverable-failure sleep, the code tries to re-authenticate. A
                // failure there is only traced, and the next try proceeds anyway.
                try
                {
                  this.Reauthenticate(owner, executionOptions, executionStep);
                }
                catch (Exception reauthenticationException)
                {
                  DraritixTrace.WriteLine(owner, executionOptions, $"Re-authentication during exception handling failed, ignore till next try: {reauthenticationException}", "itgentfr165", newTableAlias: tableAlias, currentFullTableName: fullQualifiedName);
                }
              }
              else if (retryMaxTries == 1)
                throw;
              else
              {
                TimeSpan totalTimeSpan = DateTime.UtcNow - startedUtc;
                // The elapsed time is cut to whole seconds for the translated hint, which also
                // shows the try count and CommercialName.
                double seconds = (double) (int) totalTimeSpan.TotalSeconds;
                // A ValidationException keeps its own message code in the wrapper; any other
                // exception gets the generic crash code.
                string code = ex is ValidationException validationException ? validationException.MessageCode : "itgentfr073";
                throw new ValidationException(owner, executionOptions, code, StringifyFormat.FormatSafe(((ITranslator) Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_odata_crash_msg_par1"), (object) DateTime.UtcNow), StringifyFormat.FormatSafe(((ITranslator) Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_odata_crash_hint_par3"), (object) tries, (object) seconds, (object) this.CommercialName), (string) null, url, ex, false, new Guid?(), new bool?());
              }
            }
            else
            {
              // Non-recoverable failures get a trace with type, message code, elapsed time and
              // anonymized URL, then the original exception is rethrown with the data attached
              // above.
              TimeSpan failedTimeSpan = DateTime.UtcNow - startedUtc;
              long failedAfterMs = (long) failedTimeSpan.TotalMilliseconds;
              string failureMessage = $"Non-recoverable generic exception of type '{ex.GetType().Name}' and message code '{ex.GetMessageCode(owner, executionOptions, "itgentfr132")}' when retrieving text data of partition '{tableAlias}' after {failedAfterMs:N0} ms using '{HttpHelper.AnonymizeUrl(owner, executionOptions, url, false)}' of '{tableDefinition?.CallSafeName}'. {ex}";
              DraritixTrace.WriteLine(owner, executionOptions, failureMessage, "itgentfr166", delayMs: new long?(failedAfterMs), newTableAlias: tableAlias, currentFullTableName: fullQualifiedName);
              throw;
            }
          }
        }
      }
      while (continueRetry);
      // Reached only if the loop ends without returning or throwing.
      throw new DraritixSystemException(owner, executionOptions, "itgentfr023", "Internal error! Action did not succeed, but no error.");
    }
  }
}
