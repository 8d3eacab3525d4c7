/*
 * Downloads one page of XML from the Exact Online web service and retries until one of three
 * things happens: a usable answer arrives, an ignored HTTP error turns the page into no rows, or
 * the attempts run out. Each pass of the loop tries the HTTP memory cache first, then the disk
 * cache, and only then sends an authenticated GET. That GET is timed and logged, and its response
 * headers feed the partition rate-limit bookkeeping. Failures are sorted by HTTP status or
 * transport status into message codes, optional translated exceptions and retry settings, with a
 * sleep between attempts. A good answer is parsed, checked for errors reported inside the XML,
 * counted into rows and written back to the caches when the web was reached.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Xml;
using Draritix.Basics;
using Draritix.Data.Providers.Http;
using Microsoft.Net.Http.Headers;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.ExactOnline;

public partial class ExactOnlineXmlProvider : XmlProviderFromHttpBase
{
  /// <summary>
  /// Returns the parsed document, or null when an ignored HTTP error ends the loop, in which case
  /// all out counts are zero and nextTsPaging is null. elementCount, rowCount and nextTsPaging come
  /// from FetchRootElement on the root element that FailOnAnswerWithErrors returns. xmlLength and
  /// processedXmlLength count characters of the answer text, not bytes. cacheId keys both the cache
  /// lookups and the cache writes.
  /// </summary>
  private XmlDocument? DownloadXmlDocument(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? step, string absoluteUrl, string cacheId, string? partition, string topic, QueryObject? queryObject, XmlObjectDefinition? objectDefinition, int pageIndex, string? tsPaging, string? tableNameOverride, ParameterList? parameters, Guid callId, out int elementCount, out int rowCount, out string nextTsPaging, out long xmlLength, out long processedXmlLength)
  {
    // Filled with the body and status of the latest error response, either through
    // GetDebugInformation by ref or directly from the payload. They are declared outside the loop,
    // so they survive from one attempt to the next, and the 503 branch inspects lastHttpAnswer to
    // pick its message code.
    string? lastHttpAnswer = null;
    HttpStatusCode? lastHttpStatusCode = null;

    // Held in a local so that every attempt reads its timeouts, ignore flags, retry lookups and
    // cache compression levels from this one object.
    var workerConfig = HttpWorkerConfig;

    // A non-empty override wins; otherwise the qualified name of the object definition is used,
    // and with neither the name stays null. Here it only labels traces, sessions, cache entries
    // and exceptions.
    var tableName = string.IsNullOrEmpty(tableNameOverride) ? objectDefinition?.GetFullQualifiedName(owner, executionOptions, step) : tableNameOverride;

    // Computed once before the loop and passed to the rate-limit helpers both after a good
    // response and after an error response with a payload, so both paths update the limits of the
    // same partition.
    var partitionCodeOption = GetPartitionCodeNotNull(partition, objectDefinition);

    absoluteUrl.CheckNotNull(owner, executionOptions, nameof(absoluteUrl));

    // The paging token is appended with '&', so the base URL must already carry a query string.
    // For example, a base ending in '?x=1' with tsPaging 'abc' becomes '?x=1&TSPaging=abc'. The
    // token is inserted as given, without URL encoding.
    if (!string.IsNullOrEmpty(tsPaging))
    {
      absoluteUrl = $"{absoluteUrl}&TSPaging={tsPaging}";
    }

    // The URL passes through AnonymizeUrl before it is traced, and the trace carries table and
    // partition so runs can be filtered on them.
    DraritixTrace.WriteLine(owner, executionOptions, $"Load Exact Online data using URL '{HttpHelper.AnonymizeUrl(owner, executionOptions, absoluteUrl)}'.", "itgenexl300", LoggingLevel.Debug, table: tableName, partition: partition);

    // Perform some checks to prevent people from making silly errors.

    string[] duplicateParameters = null;

    // This check runs after the TSPaging append, so a token that repeats a TSPaging parameter
    // already in the URL is rejected as well. The repeated names come back in duplicateParameters
    // for the hint text. It also runs before any cache lookup, so such a URL is refused even when
    // a cached answer exists.
    if (HttpHelper.HasDuplicateUrlQueryStringParameters(absoluteUrl, out duplicateParameters))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenexl044", "The service URL has multiple occurrences of the same parameter name, which Exact Online does not handle reliably.", $"Please check the following parameter names: {StringifyFormat.JoinNull(", ", duplicateParameters)}");
    }

    // Kept outside the loop so the final pass can hand its text and document out of the loop. The
    // error paths reset xmlDocument to null, so a failed attempt never leaves a partial document
    // behind.
    string? xmlContents = null;

    XmlDocument? xmlDocument = null;

    // Out parameters must be assigned before the method can return. These start empty and are
    // overwritten only when an answer is parsed, while processedXmlLength is assigned at the top
    // of each attempt instead.
    nextTsPaging = null;
    elementCount = 0;
    xmlLength = 0;
    rowCount = 0;

    // Read from the response headers and copied into the Data of an IOException, so a log of a
    // broken body shows how that body was transferred.
    string? transferEncoding = null;
    string? contentLength = null;

    // attempt starts at 1 and grows by one at the end of every pass. It is passed to the request
    // builder and compared with the maximum tries to decide when to give up. Apart from an
    // exception, success is the only way out of the loop.
    var attempt                   = 1;
    var success                   = false;

    // Derived once from the execution options and from whether the source is public. It decides
    // which caches may be read and which may be written for all attempts.
    var cacheSettings             = workerConfig.GetCacheSettingsFromExecutionOptions(owner, executionOptions, IsPublicDataSource);

    // Filled either as an out value of a cache lookup or after a web response. It carries headers
    // and correlation ids for rate-limit updates, session logging and cache writes, and a good
    // parse without it throws further down.
    ExecutionStatistics? statistics = null;

    // Set once a web round-trip ends without an escaping exception and never reset afterwards. The
    // cache writes after parsing depend on it, so they happen only after the web has been reached
    // in this call.
    var retrievedFromWeb          = false;

    // Each of these is passed by ref into CalculateSleepTimeMs, one for download retries and one
    // for parse retries, so each backoff sequence keeps its own state across attempts.
    double? repeatAbortAfterMs    = null;
    double? parseRepeatAbortAfterMs = null;

    // Each pass is one attempt. Every failure either throws out of the method or leaves a sleep
    // time, and the loop repeats until success is set.
    do
    {
      // Checked at the start of every attempt, so a cancelled run stops before it touches the
      // caches or the web again.
      executionOptions.CancellationToken.ThrowIfCancellationRequested();

      // Reset per attempt so a failed pass cannot report a length from an earlier one; it also
      // makes sure the out parameter is assigned on every path.
      processedXmlLength = 0;

      // Stays null in this method and is passed to both cache lookups as is.
      string? cacheKeyPrefix    = null;
      // Zero means the next attempt starts at once. The retry branches and a failed parse set it
      // to a wait time.
      double sleepMsAfterFailure = 0d;
      var localOk               = false;
      // Starts as a marker text rather than null, so a session completed without any branch
      // deciding the outcome shows that. Each successful source clears it, and the IOException
      // branch replaces it with the exception messages.
      var errorMessage          = (string?)"UNSET-ExactOnlineXmlProvider";
      var errorMessageCode      = (string?)null;

      try
      {
        // Turns false as soon as a source delivers text, so the sources are tried strictly in the
        // order memory cache, disk cache, web, and later ones are skipped.
        var notRetrieved = true;

        // The memory cache is asked first, with the maximum age taken from the cache settings. A
        // hit also fills statistics from the cached entry.
        if (notRetrieved && cacheSettings.AllowRetrieveFromHttpMemoryCache && HttpWorker.TryGetHttpFromMemoryCache(owner, executionOptions, step, this, objectDefinition, parameters, tableNameOverride, cacheKeyPrefix, cacheId, cacheSettings.RetrieveFromHttpMemoryCacheMaxAgeSec, absoluteUrl, DataContainerId, out var resultFromHttpMemoryCache, out statistics))
        {
          xmlContents = resultFromHttpMemoryCache.GetResponseTextBody(owner, executionOptions);
          notRetrieved = false;

          // A cached entry with an empty body is treated as an error, not as a miss, so the disk
          // cache and the web are not tried in its place.
          if (string.IsNullOrEmpty(xmlContents))
          {
            throw new DraritixSystemException(owner, executionOptions, "itgenexl100", "The XML data from the memory cache has no contents.");
          }

          errorMessage     = null;
          errorMessageCode = null;
          localOk          = true;
        }

        // Only reached when the memory cache gave nothing. A disk hit also fills statistics, which
        // must not be null once the answer has been parsed.
        if (notRetrieved && cacheSettings.AllowRetrieveFromDiskCache && HttpWorker.TryGetHttpFromDiskCache(owner, executionOptions, step, this, objectDefinition, parameters, tableNameOverride, cacheKeyPrefix, cacheSettings, cacheId, absoluteUrl, DataContainerId, DataContainerAlias, true, partition, tableName, out var resultFromHttpDiskCache, out statistics))
        {
          xmlContents = resultFromHttpDiskCache.GetResponseTextBody(owner, executionOptions);
          notRetrieved = false;

          if (string.IsNullOrEmpty(xmlContents))
          {
            throw new DraritixSystemException(owner, executionOptions, "itgenexl101", "The XML data from the disk cache has no contents.");
          }

          errorMessage     = null;
          errorMessageCode = null;
          localOk          = true;
        }

        // Reached only when both caches missed or were not allowed to be read.
        if (notRetrieved)
        {
          // The session is opened per web attempt and disposed when the block ends. Its start time
          // is the base of the total duration reported in the finally block below.
          using (var sessionIO = BeginSessionIO(owner, executionOptions, step, "READ", absoluteUrl, partition, objectDefinition, tableNameOverride, parameters))
          {
            var startDateTimeUtc = sessionIO.StartedUtc;
            // Set when GetResponse returns or fails. The finally blocks fill it in if it is still
            // empty, so the duration always has an end point.
            DateTime? endDateTimeUtc = null;

            {
              // Create the web request.
              HttpWorker.ValidateUrl(owner, executionOptions, workerConfig, absoluteUrl);

              // Built anew in every attempt. The attempt number is passed next to the normal
              // timeout and the maximum timeout on retry, together with the URL length limit and
              // the provider's HTTP client.
              var request =
                HttpHelper.GetHttpGetRequest(
                  owner,
                  executionOptions,
                  Manager,
                  absoluteUrl,
                  "application/xml",
                  null,
                  workerConfig.HttpGetTimeoutMs,
                  workerConfig.HttpGetTimeoutMaxOnRetryMs,
                  attempt,
                  false,
              null,
              true,
              false,
              workerConfig.MaxAcceptedUrlLength,
              null,
              GetHttpClient(owner, executionOptions),
              Name);

              // Authentication is added after the request is built and before it is sent. After a
              // 401 and a successful reauthentication, the next attempt builds and signs a fresh
              // request.
              AddAuthenticationToRequest(owner, executionOptions, step, request);

              // Estimated from the request before it is sent and only reported to the session when
              // it completes.
              long estimatedSize = HttpHelper.GetHttpGetWebRequestEstimatedSize(request);

              // ownerDelay collects the waiting this provider imposes before the request, and
              // requestMs the time spent in GetResponse. Both are taken off the total to get the
              // net time.
              double ownerDelay = 0d;
              double requestMs  = 0d;

              // This wait happens outside the timed GetResponse call, so it counts in the total
              // and in ownerDelay but not in requestMs.
              ownerDelay += DelayBeforeRequestWhenRequired(owner, executionOptions, step, absoluteUrl, partition, objectDefinition);

              try
              {
                // Placed inside the try, so whatever it raises meets the same handlers as a real
                // request failure.
                HttpWorker.SimulateHttpErrors(owner, executionOptions, workerConfig);

                IDraritixHttpResponse? parameterResponse = null;

                // The activity may be null, hence the null-conditional calls. It is labelled with
                // URL, table and partition, and it is ended in the outer finally whatever the
                // outcome.
                var activity = executionOptions.StartActivityLocked(owner, $"Exact Online XML {request.Method}", "request", "http", null, "itgenexl337");
                activity?.SetLabel("nk", absoluteUrl);
                activity?.SetLabel("table", tableName);
                activity?.SetLabel("partition", partition);

                try
                {
                  try
                  {
                    var requestStartedUtc = DateTime.UtcNow;

                    try
                    {
                      try
                      {
                        // The finally below records the end time and adds the elapsed time to
                        // requestMs even when GetResponse throws, so a failed request still counts
                        // in the timing.
                        try
                        {
                          parameterResponse = request.GetResponse(owner, executionOptions);
                        }
                        finally
                        {
                          endDateTimeUtc = DateTime.UtcNow;
                          requestMs += (endDateTimeUtc.Value - requestStartedUtc).TotalMilliseconds;
                        }

                        var contentType = parameterResponse.ContentType;

                        transferEncoding = parameterResponse.GetResponseHeader(HeaderNames.TransferEncoding);

                        var status = parameterResponse.StatusCode;

                        // responseUrl is null when the response has no URI, and it then never
                        // equals the request URI, so such a response takes the error path.
                        var responseUrl = parameterResponse.ResponseUri == null ? null : parameterResponse.ResponseUri.AbsoluteUri;

                        // Two cases fail here: a non-OK status, and an OK response whose URI
                        // differs from the one requested. The URI comparison ignores case, so only
                        // a different address triggers the second case.
                        if (status != HttpStatusCode.OK || !string.Equals(responseUrl, request.RequestUri.AbsoluteUri, StringComparison.InvariantCultureIgnoreCase))
                        {
                          DraritixTrace.WriteLine(owner, executionOptions, $"Handle error on retrieving answer from Exact Online.", "itgenexl301", LoggingLevel.Debug, table: tableName, partition: partition);

                          Exception exception;

                          // A non-OK status becomes a generic error naming the status and the
                          // response URI. An OK status from another URI becomes the provider's
                          // authentication exception instead.
                          if (status != HttpStatusCode.OK)
                          {
                            exception = new DraritixSystemException(owner, executionOptions, "itgenexl028", StringifyFormat.FormatSafe("Could not retrieve data from the provider due to error code {0} on {1}.", status, responseUrl));
                          }
                          else
                          {
                            exception = CreateAuthenticationException(owner, executionOptions, step, "itgenexl339");
                          }

                          throw exception;
                        }

                        DraritixTrace.WriteLine(owner, executionOptions, $"Retrieved HTTP response with status code {status} on URI '{HttpHelper.AnonymizeUrl(owner, executionOptions, responseUrl, false)}'.", "itgenexl302", LoggingLevel.Debug, table: tableName, partition: partition);

                        // The whole body is read into one string. A failure while reading is
                        // traced as a warning and rethrown, and an IOException then lands in the
                        // retry handler below.
                        using (StreamReader? outputStreamReader = new StreamReader(parameterResponse.GetResponseStream(owner, executionOptions)))
                        {
                          try
                          {
                            xmlContents = outputStreamReader.ReadToEnd();
                          }
                          catch (Exception e)
                          {
                            // Data stream truncated. Do not continue the job.
                            DraritixTrace.WriteLine(owner, executionOptions, $"Could not read XML from the whole response stream due to an error. Status code was {parameterResponse.StatusCode}: {e}", "itgenexl303", LoggingLevel.Warning, table: tableName, partition: partition);
                            throw;
                          }
                        }

                        // An empty body after a 200 counts as an error rather than as an empty
                        // page.
                        if (string.IsNullOrEmpty(xmlContents))
                        {
                          throw new DraritixSystemException(owner, executionOptions, "itgenexl102", "The XML data from the web service has no contents.");
                        }

                        // Correlation ids are read once and shared by the statistics, the
                        // rate-limit update and the call log.
                        String remoteCorrelationIds = GetRemoteCorrelationIds(owner, executionOptions, null);

                        Dictionary<String, String> headers =
                          HttpHelperExtended.
                            GetHttpHeadersDictionary(
                              owner, executionOptions, parameterResponse);

                        // The statistics keep the answer length in characters and the time of the
                        // response in UTC. They also keep the headers that a later cache entry
                        // stores.
                        statistics =
                          new ExecutionStatistics(
                            absoluteUrl, headers, false, false, cacheId, xmlContents.Length, contentType, parameterResponse.StatusCode, DateTime.UtcNow, remoteCorrelationIds);

                        // Handle partition-based rate limits.
                        RateLimitInfo raw = GetRateLimitInfo(owner, executionOptions, partitionCodeOption, headers, objectDefinition, remoteCorrelationIds);

                        // Rate-limit headers are read from every good response, not only from 429
                        // answers, so the partition's limits are updated on each call.
                        UpdatePartitionRateLimitInfo(
                          owner, executionOptions, step, partitionCodeOption, raw, absoluteUrl, objectDefinition, remoteCorrelationIds);

                        // Marks the attempt as good, both for the session logging in the finally
                        // block and for the parse step after the web block.
                        errorMessage = null;
                        errorMessageCode = null;
                        localOk = true;

                        HttpStatusCode? responseStatusCode2 =
                          HttpHelper.GetHttpGetWebResponseStatusCode(owner, executionOptions, parameterResponse);

                        var requestHeaders = HttpHelper.GetHttpRequestHeadersUserFriendlyString(owner, executionOptions, request);

                        var responseHeaders = HttpHelper.GetHttpResponseHeadersUserFriendlyString(owner, executionOptions, parameterResponse);

                        // Logged as a successful outbound GET with both header sets and the full
                        // answer text, before the response is disposed in the outer finally.
                        LogNativeCall(owner, executionOptions, step, callId, "itgenerr139", CallDirection.Outbound, absoluteUrl, startDateTimeUtc, endDateTimeUtc, "GET", $"{responseStatusCode2}", xmlContents, null, requestHeaders, responseHeaders, objectDefinition, partition, tableNameOverride, parameters, HttpHelper.GetRequestContents(owner, executionOptions, request), HttpHelper.GetResponseContents(owner, executionOptions, parameterResponse), null, true, statistics.RemoteCorrelationIds);
                      }
                      catch (IOException ioex)
                      {
                        // Keeps an end time already set by the GetResponse finally, so a failure
                        // while reading the body does not move it.
                        endDateTimeUtc = endDateTimeUtc ?? DateTime.UtcNow;

                        var responseStatusCode3 = HttpHelper.GetHttpGetWebResponseStatusCode(owner, executionOptions, parameterResponse);

                        var requestHeaders = HttpHelper.GetHttpRequestHeadersUserFriendlyString(owner, executionOptions, request);

                        // Logged as a failed call without response headers. statistics may still
                        // be null here if the failure came before it was built.
                        LogNativeCall(owner, executionOptions, step, callId, "itgenerr158", CallDirection.Outbound, absoluteUrl, startDateTimeUtc, endDateTimeUtc, "GET", $"{responseStatusCode3}", xmlContents, null, requestHeaders, null, objectDefinition, partition, tableNameOverride, parameters, HttpHelper.GetRequestContents(owner, executionOptions, request), HttpHelper.GetResponseContents(owner, executionOptions, parameterResponse), null, false, statistics?.RemoteCorrelationIds, ioex);

                        errorMessage = ioex.GetAllMessages(owner, executionOptions);
                        errorMessageCode = ioex.GetMessageCode(owner, executionOptions, "itgenerr192");

                        // Nullify output since it might contain partial results.
                        localOk = false;

                        elementCount = 0;
                        rowCount = 0;
                        nextTsPaging = null;
                        xmlDocument = null;
                        processedXmlLength = 0;
                        xmlLength = 0;

                        // AddOrKeep leaves values that are already on the exception untouched.
                        // These entries record the transfer encoding, the content length and the
                        // attempt number for whoever logs the exception.
                        ioex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-web-response-header-transfer-encoding", transferEncoding);
                        ioex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-web-response-header-content-length", contentLength);
                        ioex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-download-attempt", attempt);

                        // Retry settings for a broken body come from the classifier with a
                        // response failure kind and no status, transport status or elapsed time,
                        // so every IOException here gets the same settings.
                        var retrySettings =
                          HttpRetrySettingsLookup.GetSettings(
                            owner, executionOptions, workerConfig, HttpErrorClassifier.Classify(HttpFailureKind.Response, null, null, TimeSpan.Zero));

                        ioex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-download-max-attempts", retrySettings.MaxTries);

                        // With MaxTries of 3, attempts 1 and 2 sleep and retry, and attempt 3
                        // rethrows the IOException.
                        if (attempt >= retrySettings.MaxTries)
                        {
                          throw;
                        }

                        // The backoff comes from the retry settings, with repeatAbortAfterMs
                        // carrying state between calls. The exception is swallowed here, so
                        // retrievedFromWeb is still set below, but localOk stays false, so nothing
                        // is parsed and the loop runs again.
                        sleepMsAfterFailure = CalculateSleepTimeMs(retrySettings, ref repeatAbortAfterMs);

                        DraritixTrace.WriteLine(owner, executionOptions, $"Ignoring I/O exception during try #{attempt:N0} of at most {retrySettings.MaxTries:N0} to get data from web service. Going to do another attempt after {sleepMsAfterFailure:N0} ms. Exception: " +
                          ioex.ToString(), "itgenexl304", LoggingLevel.Warning, durationMs: sleepMsAfterFailure, number: attempt, table: tableName, partition: partition, value1: attempt.ToString());
                      }
                    }
                    finally
                    {
                      // Runs whether the attempt succeeded, swallowed an IOException or threw, and
                      // completes the session once per web attempt.
                      if (!endDateTimeUtc.HasValue)
                      {
                        endDateTimeUtc = DateTime.UtcNow;
                      }

                      try
                      {
                        // totalMs runs from session start to request end and includes the
                        // provider's delay; netMs is what remains after removing that delay and
                        // the request time. For example, 3,000 ms total, 400 ms delay and 2,300 ms
                        // request give 300 ms net. Since 3,000 exceeds 2,500, the slow-retrieval
                        // text is traced.
                        var totalMs = (endDateTimeUtc.Value - startDateTimeUtc).TotalMilliseconds;
                        var netMs = totalMs - ownerDelay - requestMs;

                        // Both branches trace at Debug level; only the text differs above the
                        // 2,500 ms mark.
                        if (totalMs > 2500d)
                        {
                          DraritixTrace.WriteLine(owner, executionOptions, $"Warning, retrieval of URL '{HttpHelper.AnonymizeUrl(owner, executionOptions, absoluteUrl, false)}' took more than {2500d:N0} ms: {totalMs:N0} ms at {DateTime.UtcNow} (UTC).", "itgenexl306", LoggingLevel.Debug, table: tableName, partition: partition);
                        }
                        else
                        {
                          DraritixTrace.WriteLine(owner, executionOptions, $"Retrieval of URL '{HttpHelper.AnonymizeUrl(owner, executionOptions, absoluteUrl, false)}' took {totalMs:N0} ms.", "itgenexl307", LoggingLevel.Debug, table: tableName, partition: partition);
                        }

                        // Reports one request with the estimated size and the answer length, using
                        // the localOk flag and error text decided above. The cache flags come from
                        // statistics and are false when it is null.
                        var loggedSessionIO = sessionIO.Complete(owner, executionOptions, totalMs, netMs, requestMs, ownerDelay, localOk, null, errorMessage, errorMessageCode, null, xmlContents?.Length ?? 0, estimatedSize, 1, 0L, statistics?.FromMemoryCache ?? false, statistics?.FromDiskCache ?? false, false, cacheId, statistics?.RemoteCorrelationIds);

                        // The logged session is attached to the statistics, so it travels with
                        // them into a cache entry built later.
                        if (statistics != null)
                        {
                          statistics.LoggedSessionIO = loggedSessionIO;
                        }
                      }
                      catch (Exception loggingException)
                      {
                        // A logging failure is traced and swallowed, so it cannot replace the
                        // outcome of the request or an exception already on its way out.
                        DraritixTrace.WriteLine(owner, executionOptions, "Ignoring exception during logging: " + loggingException.ToString(), "itgenexl308", LoggingLevel.Warning, table: tableName, partition: partition);
                      }
                    }
                  }
                  catch (Exception activityException)
                  {
                    // Every exception from the request path is recorded on the activity and then
                    // rethrown unchanged to the typed handlers below.
                    activity?.CaptureException(owner, executionOptions, activityException, false);
                    throw;
                  }
                }
                finally
                {
                  // The activity is ended and the response disposed on every path, including the
                  // IOException retry and any rethrown failure.
                  executionOptions.EndActivitySpanLocked(owner, activity);

                  if (parameterResponse != null) {
                    #pragma warning disable CA2000 // Dispose objects before losing scope
                    parameterResponse.Dispose();
                    #pragma warning restore CA2000 // Dispose objects before losing scope
                  }
                }

                // Reached when the request block finished without an escaping exception, which
                // includes an IOException that was swallowed for a retry.
                retrievedFromWeb = true;
              }
              catch (DraritixHttpException cancelledException) when (executionOptions.CancellationToken.IsCancellationRequested)
              {
                // The when filter routes HTTP failures that coincide with a cancellation here
                // instead of into the retry handling. The token then throws, so neither a retry
                // nor a translated error follows.
                DraritixTrace.WriteLine(owner, executionOptions, $"Exact Online download started at {startDateTimeUtc} ended on attempt #{attempt:N0} since the read was called off: {cancelledException.Message}", "itgenexl364", LoggingLevel.Debug, table: tableName, partition: partition, value1: attempt.ToString());

                executionOptions.CancellationToken.ThrowIfCancellationRequested();
              }
              catch (DraritixHttpException httpException)
              {
                // Handles HTTP failures outside of a cancellation by picking a message code, an
                // optional translated exception and an ignore decision, then either ending the
                // loop, scheduling a retry or throwing.
                DraritixTrace.WriteLine(owner, executionOptions, $"Exact Online download started at {startDateTimeUtc} failed with web exception: {httpException}", "itgenexl309", LoggingLevel.Warning, table: tableName, partition: partition, handlerId: httpException.GetNoExecutionOptionsHandlerId());

                // A branch sets translatedException when it wants a different error thrown once
                // retries are used up. ignoreError stays null unless a branch reads an ignore
                // flag, and null counts as not ignored.
                Exception? translatedException = null;
                bool? ignoreError = null;
                string messageCode;

                // Context is attached as Data before any branch can throw, so the HTTP exception
                // carries the request URL, natural key and transport status however it leaves,
                // even as an inner exception.
                httpException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-request-url", request.RequestUri.AbsoluteUri);
                httpException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-natural-key", absoluteUrl);
                httpException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-web-status", httpException.TransportStatus);
                httpException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-url", absoluteUrl);

                AddPartitionPropertiesToException(owner, executionOptions, step, httpException, partition, objectDefinition, queryObject, parameters);

                var responsePayload = httpException.ResponsePayload;

                // A payload with a status means the server answered. Without one, the failure
                // happened at transport level and is sorted by TransportStatus further down.
                if (responsePayload != null && responsePayload.StatusCode.HasValue)
                {
                  var payloadHeaders = HttpHelperExtended.GetHttpHeadersDictionary(owner, executionOptions, responsePayload);

                  // Error answers carry rate-limit headers too, so they update the partition's
                  // limits the same way a good response does. The 429 branch then passes this
                  // rateLimitInfo on.
                  var rateLimitInfo = GetRateLimitInfo(owner, executionOptions, partitionCodeOption, payloadHeaders, objectDefinition, statistics?.RemoteCorrelationIds);

                  UpdatePartitionRateLimitInfo(owner, executionOptions, step, partitionCodeOption, rateLimitInfo, absoluteUrl, objectDefinition, statistics?.RemoteCorrelationIds);

                  httpException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-response-status", responsePayload.StatusCode);

                  HttpHelper.DecorateExceptionWhenNecessary(owner, executionOptions, httpException, responsePayload);

                  // A GET sends no body, so null is passed to the debug output.
                  string? requestBody = null;

                  switch (responsePayload.StatusCode.Value)
                  {
                    // For 500, 502 and 503, GetDebugInformation fills lastHttpAnswer and
                    // lastHttpStatusCode by ref, and the 503 branch reads them next. The later
                    // branches fill them through GetDebugInformationFacts or straight from the
                    // payload.
                    case HttpStatusCode.InternalServerError:
                      // With this flag set, a 500 ends the loop with no rows instead of being
                      // retried or thrown.
                      ignoreError = workerConfig.IgnoreHttp500Errors;

                      DraritixTrace.WriteLine(owner, executionOptions, $"The server error occurred at {startDateTimeUtc} UTC on '{absoluteUrl}' when executing XML request (skip exception based upon 'ignore-http-500-errors': {ignoreError}):", "itgenexl119", LoggingLevel.Debug, table: tableName, partition: partition);

                      DraritixTrace.WriteSensitiveLine(owner, executionOptions, HttpHelper.GetDebugInformation(owner, executionOptions, request, responsePayload, requestBody, true, ref lastHttpAnswer, ref lastHttpStatusCode), "itgenexl123", LoggingLevel.Debug, table: tableName, partition: partition);

                      messageCode = "itgenexl145";
                      break;

                    case HttpStatusCode.BadGateway:
                      ignoreError = workerConfig.IgnoreHttp502Errors;

                      DraritixTrace.WriteLine(owner, executionOptions, $"Web server bad gateway error occurred at {startDateTimeUtc} UTC on '{absoluteUrl}' when executing XML request (skip exception based upon 'ignore-http-502-errors': {ignoreError}):", "itgenexl120", LoggingLevel.Warning, table: tableName, partition: partition);

                      DraritixTrace.WriteSensitiveLine(owner, executionOptions, HttpHelper.GetDebugInformation(owner, executionOptions, request, responsePayload, requestBody, true, ref lastHttpAnswer, ref lastHttpStatusCode), "itgenexl121", LoggingLevel.Debug, table: tableName, partition: partition);

                      messageCode = "itgenexl146";
                      break;

                    case HttpStatusCode.ServiceUnavailable:
                      ignoreError = workerConfig.IgnoreHttp503Errors;

                      DraritixTrace.WriteLine(owner, executionOptions, $"Web server service unavailable error occurred at {startDateTimeUtc} UTC on '{absoluteUrl}' when executing XML request (skip exception based upon 'ignore-http-503-errors': {ignoreError}):", "itgenexl122", LoggingLevel.Warning, table: tableName, partition: partition);

                      DraritixTrace.WriteSensitiveLine(owner, executionOptions, HttpHelper.GetDebugInformation(owner, executionOptions, request, responsePayload, requestBody, true, ref lastHttpAnswer, ref lastHttpStatusCode), "itgenexl124", LoggingLevel.Debug, table: tableName, partition: partition);

                      // The 503 body is read as JSON of an ExactOnlineAkamaiError. Any parse
                      // failure is first added to the exception's Data, then swallowed, leaving
                      // akamaiError null, so parsing can never turn a 503 into a different error.
                      ExactOnlineAkamaiError? akamaiError = null;

                      try
                      {
                        if (!string.IsNullOrEmpty(lastHttpAnswer))
                        {
                          try
                          {
                            akamaiError = JsonConvert.DeserializeObject<ExactOnlineAkamaiError>(lastHttpAnswer, BasicJsonUtility.DefaultJsonSerializerSettings);
                          }
                          catch (Exception jsonException)
                          {
                            // The body is cut to about 4096 characters with an ellipsis before it
                            // goes into Data.
                            jsonException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonlinexml-akamai-json", lastHttpAnswer?.CutOutWithEllipsis(4096));
                            throw;
                          }
                        }
                      }
                      catch (Exception)
                      {
                        akamaiError = null;
                      }

                      // The checks run in order: a parsed error object, then an offline answer,
                      // then two text markers, then a generic code. The first two also build a
                      // translated validation exception, while the marker cases only change the
                      // message code.
                      if (akamaiError != null)
                      {
                        messageCode = "itgenexl198";
                        // The parsed error id goes into the validation exception, and the HTTP
                        // exception becomes its inner exception.
                        translatedException = new ValidationException(owner, executionOptions, messageCode, Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor647_user_message"), Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor647_hint"), akamaiError.ErrorId, null, httpException);
                      }
                      else if (EolUtility.IsOffline(owner, executionOptions, lastHttpAnswer))
                      {
                        messageCode = "itgenexl196";
                        translatedException = new ValidationException(owner, executionOptions, messageCode, Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_obr013_user_message"), null, null, null, httpException);
                      }
                      else if (lastHttpAnswer?.Contains("-- akamai --") == true)
                      {
                        messageCode = "itgenexl160";
                      }
                      else if (lastHttpAnswer?.Contains("WAF ERROR PAGE") == true)
                      {
                        messageCode = "itgenexl197";
                      }
                      else
                      {
                        messageCode = "itgenexl147";
                      }
                      break;

                    // No ignore flag is read for 401, so the trace shows ignoreError as empty and
                    // this error is never skipped.
                    case HttpStatusCode.Unauthorized:
                      DraritixTrace.WriteLine(owner, executionOptions, $"Web server unauthorized error occurred at {startDateTimeUtc} UTC on '{absoluteUrl}' when executing XML request (skip exception: {ignoreError}):", "itgenexl125", LoggingLevel.Warning, table: tableName, partition: partition, value1: attempt.ToString());

                      // GetDebugInformationFacts stores body and status in the shared variables,
                      // so the debug line after it is built without the ref arguments.
                      HttpHelper.GetDebugInformationFacts(responsePayload, true, ref lastHttpAnswer, ref lastHttpStatusCode);

                      DraritixTrace.WriteSensitiveLine(owner, executionOptions, HttpHelper.GetDebugInformation(owner, executionOptions, request, responsePayload, requestBody, true), "itgenexl126", LoggingLevel.Debug, table: tableName, partition: partition, value1: attempt.ToString());

                      // A failed reauthentication throws at once, without further attempts. A
                      // successful one falls through to the retry logic, where a 401 uses the
                      // OAuth retry settings and the next attempt sends a freshly authenticated
                      // request.
                      if (!Reauthenticate(owner, executionOptions, step))
                      {
                        DraritixTrace.WriteLine(owner, executionOptions, "Could not reauthenticate after HTTP 401 Unauthorized. Throw.", "itgenexl347", LoggingLevel.Warning, table: tableName, partition: partition, value1: attempt.ToString());

                        throw new DraritixSqlException(owner, executionOptions, "itgenexl346", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_exl346_user_message"), null, null, null, httpException);
                      }

                      DraritixTrace.WriteLine(owner, executionOptions, "Successfully reauthenticated after HTTP 401 Unauthorized. Continue.", "itgenexl348", LoggingLevel.Warning, table: tableName, partition: partition, value1: attempt.ToString());

                      messageCode = "itgenexl148";
                      break;

                    case HttpStatusCode.NotImplemented:
                      DraritixTrace.WriteLine(owner, executionOptions, $"Web server not implemented error occurred at {startDateTimeUtc} UTC on '{absoluteUrl}' when executing XML request (skip exception: {ignoreError}):", "itgenexl127", LoggingLevel.Warning, table: tableName, partition: partition, value1: attempt.ToString());

                      HttpHelper.GetDebugInformationFacts(responsePayload, true, ref lastHttpAnswer, ref lastHttpStatusCode);

                      DraritixTrace.WriteSensitiveLine(owner, executionOptions, HttpHelper.GetDebugInformation(owner, executionOptions, request, responsePayload, requestBody, true), "itgenexl128", LoggingLevel.Debug, table: tableName, partition: partition, value1: attempt.ToString());

                      messageCode = "itgenexl149";
                      break;

                    // The trace carries the default slot count and slot length. After the
                    // slot-based limits are logged, RaiseWhenOutOfHardApiUseLimits receives this
                    // answer's rate-limit info, body and headers.
                    case HttpStatusCode.TooManyRequests:
                      ignoreError = workerConfig.IgnoreHttp429Errors;

                      DraritixTrace.WriteLine(owner, executionOptions, $"Web server indicated we are doing too many requests in a short time at {startDateTimeUtc} UTC on '{absoluteUrl}' when executing request (skip exception based upon 'ignore-http-429-errors': {ignoreError}):", "itgenexl129", LoggingLevel.Warning, table: tableName, partition: partition, value1: DefaultPartitionSlotbasedRateLimitSlots, value2: DefaultPartitionSlotbasedRateLimitLengthMs, value4: attempt.ToString());

                      HttpHelper.GetDebugInformationFacts(responsePayload, true, ref lastHttpAnswer, ref lastHttpStatusCode);

                      DraritixTrace.WriteSensitiveLine(owner, executionOptions, HttpHelper.GetDebugInformation(owner, executionOptions, request, responsePayload, requestBody, true), "itgenexl130", LoggingLevel.Debug, table: tableName, partition: partition, value1: attempt.ToString());

                      PartitionSlotbasedRateLimits?.LogToTrace(owner, executionOptions, partition, DataContainerId);

                      messageCode = "itgenexl150";

                      RaiseWhenOutOfHardApiUseLimits(owner, executionOptions, step, partitionCodeOption, rateLimitInfo, lastHttpAnswer, objectDefinition, payloadHeaders);
                      break;

                    // 504 and the two numeric codes share one message code and the plain retry
                    // handling.
                    case HttpStatusCode.GatewayTimeout:
                    case (HttpStatusCode)522:
                    case (HttpStatusCode)524:
                      DraritixTrace.WriteLine(owner, executionOptions, $"Web server gateway timeout error occurred at {startDateTimeUtc} UTC on '{absoluteUrl}' when executing XML request (skip exception: {ignoreError}):", "itgenexl190", LoggingLevel.Warning, table: tableName, partition: partition, value1: attempt.ToString());

                      HttpHelper.GetDebugInformationFacts(responsePayload, true, ref lastHttpAnswer, ref lastHttpStatusCode);

                      DraritixTrace.WriteSensitiveLine(owner, executionOptions, HttpHelper.GetDebugInformation(owner, executionOptions, request, responsePayload, requestBody, true), "itgenexl131", LoggingLevel.Debug, table: tableName, partition: partition, value1: attempt.ToString());

                      messageCode = "itgenexl151";
                      break;

                    case (HttpStatusCode)599:
                      DraritixTrace.WriteLine(owner, executionOptions, $"Network connect timeout error occurred at {startDateTimeUtc} UTC on '{absoluteUrl}' when executing XML request (skip exception: {ignoreError}):", "itgenexl132", LoggingLevel.Warning, table: tableName, partition: partition, value1: attempt.ToString());

                      HttpHelper.GetDebugInformationFacts(responsePayload, true, ref lastHttpAnswer, ref lastHttpStatusCode);

                      DraritixTrace.WriteSensitiveLine(owner, executionOptions, HttpHelper.GetDebugInformation(owner, executionOptions, request, responsePayload, requestBody, true), "itgenexl133", LoggingLevel.Debug, table: tableName, partition: partition, value1: attempt.ToString());

                      messageCode = "itgenexl152";
                      break;

                    case HttpStatusCode.RequestTimeout:
                      DraritixTrace.WriteLine(owner, executionOptions, $"Request timeout error occurred at {startDateTimeUtc} UTC on '{absoluteUrl}' when executing XML request (skip exception: {ignoreError}):", "itgenexl134", LoggingLevel.Warning, table: tableName, partition: partition, value1: attempt.ToString());

                      HttpHelper.GetDebugInformationFacts(responsePayload, true, ref lastHttpAnswer, ref lastHttpStatusCode);

                      DraritixTrace.WriteSensitiveLine(owner, executionOptions, HttpHelper.GetDebugInformation(owner, executionOptions, request, responsePayload, requestBody, true), "itgenexl135", LoggingLevel.Debug, table: tableName, partition: partition, value1: attempt.ToString());

                      messageCode = "itgenexl153";
                      break;

                    // For 400, 422, 403, 404, 402, 413 and all other codes, the body and status
                    // are taken straight from the payload rather than through the debug helper.
                    case HttpStatusCode.BadRequest:
                      ignoreError = workerConfig.IgnoreHttp400Errors;

                      DraritixTrace.WriteLine(owner, executionOptions, $"HTTP bad request on '{absoluteUrl}'. Skip exception based upon 'ignore-http-400-errors': {ignoreError}.", "itgenexl136", LoggingLevel.Warning, table: tableName, partition: partition, value1: attempt.ToString());

                      lastHttpAnswer = responsePayload.Payload;
                      lastHttpStatusCode = responsePayload.StatusCode;

                      messageCode = "itgenexl154";
                      break;

                    case HttpStatusCode.UnprocessableEntity:
                      ignoreError = workerConfig.IgnoreHttp422Errors;

                      DraritixTrace.WriteLine(owner, executionOptions, $"HTTP unprocessable entity on '{absoluteUrl}'. Skip exception based upon 'ignore-http-422-errors': {ignoreError}.", "itgenexl137", LoggingLevel.Warning, table: tableName, partition: partition, value1: attempt.ToString());

                      lastHttpAnswer = responsePayload.Payload;
                      lastHttpStatusCode = responsePayload.StatusCode;

                      messageCode = "itgenexl155";
                      break;

                    // 403 is the only branch that completes its own ignore handling. With the flag
                    // set it reports a warning and sets success; otherwise it prepares a
                    // validation exception naming partition and topic.
                    case HttpStatusCode.Forbidden:
                      ignoreError = workerConfig.IgnoreHttp403Errors;

                      DraritixTrace.WriteLine(owner, executionOptions, $"HTTP forbidden error on '{absoluteUrl}'. Skip exception based upon 'ignore-http-403-errors': {ignoreError}.", "itgenexl138", LoggingLevel.Warning, table: tableName, partition: partition, value1: attempt.ToString());

                      lastHttpAnswer = responsePayload.Payload;
                      lastHttpStatusCode = responsePayload.StatusCode;

                      messageCode = "itgenexl156";

                      if (ignoreError.GetValueOrDefault())
                      {
                        var forbiddenException = new DraritixSystemException(owner, executionOptions, "itgenexl036", $"HTTP forbidden error occurred on URL '{absoluteUrl}'.", null, null, null, httpException);

                        DraritixTrace.WriteLine(owner, executionOptions, $"Ignore EOL error given with unauthorized modules, message ID '{forbiddenException.Uid}'.", "itgenexl310", LoggingLevel.Debug, value1: attempt.ToString());

                        // The exception is handed to the manager as a warning instead of being
                        // thrown, so the run goes on and this page yields no rows.
                        Manager.HandleUnexpectedException(owner, executionOptions, forbiddenException.Uid, forbiddenException, false, null, false, null, LoggingLevel.Warning, null, null, null, this);

                        // Setting success here keeps the shared ignore path below from tracing the
                        // same case a second time.
                        success = true;
                      }
                      else
                      {
                        translatedException = new ValidationException(owner, executionOptions, "itgenexl054", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_exl054_user_message"), StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_exl054_hint_par2"), partition, topic), null, null, httpException);
                      }
                      break;

                    case HttpStatusCode.NotFound:
                      ignoreError = workerConfig.IgnoreHttp404Errors;

                      DraritixTrace.WriteLine(owner, executionOptions, $"HTTP not found error on '{absoluteUrl}'. Skip exception based upon 'ignore-http-404-errors': {ignoreError}.", "itgenexl139", LoggingLevel.Warning, table: tableName, partition: partition, value1: attempt.ToString());

                      lastHttpAnswer = responsePayload.Payload;
                      lastHttpStatusCode = responsePayload.StatusCode;

                      messageCode = "itgenexl157";
                      break;

                    case HttpStatusCode.PaymentRequired:
                      ignoreError = workerConfig.IgnoreHttp402Errors;

                      DraritixTrace.WriteLine(owner, executionOptions, $"HTTP payment required error on '{absoluteUrl}'. Skip exception based upon 'ignore-http-402-errors': {ignoreError}.", "itgenexl140", LoggingLevel.Warning, table: tableName, partition: partition, value1: attempt.ToString());

                      lastHttpAnswer = responsePayload.Payload;
                      lastHttpStatusCode = responsePayload.StatusCode;

                      messageCode = "itgenexl158";
                      break;

                    case HttpStatusCode.RequestEntityTooLarge:
                      DraritixTrace.WriteLine(owner, executionOptions, $"HTTP request entity too large on '{absoluteUrl}'.", "itgenexl141", LoggingLevel.Warning, table: tableName, partition: partition, value1: attempt.ToString());

                      lastHttpAnswer = responsePayload.Payload;
                      lastHttpStatusCode = responsePayload.StatusCode;

                      messageCode = "itgenexl371";

                      // The table name goes into both the message and the exception, since a 413
                      // here refers to the request made for that table.
                      translatedException = new ValidationException(owner, executionOptions, messageCode, StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_eol_xml_request_too_large_par1"), tableName), null, null, null, httpException, false, null, null, null, null, null, partition, tableName);
                      break;

                    default:
                      DraritixTrace.WriteLine(owner, executionOptions, $"Generic HTTP error {responsePayload.StatusCode} on '{absoluteUrl}'. Skip exception: {ignoreError}.", "itgenexl141", LoggingLevel.Warning, table: tableName, partition: partition, value1: attempt.ToString());

                      lastHttpAnswer = responsePayload.Payload;
                      lastHttpStatusCode = responsePayload.StatusCode;

                      messageCode = "itgenexl159";
                      break;
                  }
                }
                else
                {
                  // Without a server answer, the transport status picks the trace and the message
                  // code. lastHttpAnswer is cleared so that no body from an earlier attempt is
                  // attached.
                  switch (httpException.TransportStatus)
                  {
                    case WebExceptionStatus.Timeout:
                      // The timeout is read from the request built for this attempt, so the trace
                      // shows the value actually used.
                      long timeoutMs = request.Timeout;

                      DraritixTrace.WriteLine(owner, executionOptions, $"Web server gateway timeout error without HTTP payload occurred at {startDateTimeUtc} UTC when executing XML request (timeout {timeoutMs:N0} ms):", "itgenexl142", LoggingLevel.Warning, table: tableName, partition: partition, value1: attempt.ToString(), timeoutMs: timeoutMs);

                      lastHttpAnswer = null;
                      messageCode = "itgenexl161";
                      break;

                    case WebExceptionStatus.KeepAliveFailure:
                      DraritixTrace.WriteLine(owner, executionOptions, $"Web server keep alive failure without HTTP payload occurred at {startDateTimeUtc} UTC when executing XML request:", "itgenexl143", LoggingLevel.Warning, table: tableName, partition: partition, value1: attempt.ToString());

                      lastHttpAnswer = null;
                      messageCode = "itgenexl162";
                      break;

                    default:
                      DraritixTrace.WriteLine(owner, executionOptions, $"Web server internal server error without HTTP payload occurred at {startDateTimeUtc} UTC when executing XML request. No payload.", "itgenexl144", LoggingLevel.Warning, table: tableName, partition: partition, value1: attempt.ToString());

                      lastHttpAnswer = null;
                      messageCode = "itgenexl163";
                      break;
                  }

                  // Transport failures without a payload are never ignored; they are retried or
                  // thrown.
                  ignoreError = false;
                }

                // The chosen message code, the last answer text and the attempt number are
                // attached for whoever logs the exception.
                httpException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-message-code", messageCode);
                httpException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-error-message", lastHttpAnswer);
                httpException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-download-attempt", attempt);

                // Outputs are cleared for both outcomes: an ignored error returns a null document
                // with zero counts, and a retry starts from a clean state.
                elementCount = 0;
                rowCount = 0;
                nextTsPaging = null;
                xmlDocument = null;
                processedXmlLength = 0;
                xmlLength = 0;

                // An ignored error ends the loop after this attempt, with no rows and no retry,
                // and the method then returns null.
                if (ignoreError.GetValueOrDefault())
                {
                  if (!success)
                  {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Exact Online download answered HTTP {responsePayload?.StatusCode} on attempt #{attempt:N0}, which its 'ignore-http-nnn-errors' attribute ignores; the page answers no rows: {httpException.Message}", "itgenexl365", LoggingLevel.Warning, table: tableName, partition: partition, value1: attempt.ToString());

                    success = true;
                  }
                }
                else
                {
                  HttpRetrySettings retrySettings;
                  int maxTries;

                  // A 401 that reaches this point was reauthenticated, so its retries follow the
                  // OAuth settings from HttpWorkerConfig. Every other failure is classified by
                  // kind, status, transport status and the time spent in the request.
                  if (responsePayload?.StatusCode == HttpStatusCode.Unauthorized)
                  {
                    retrySettings = new HttpRetrySettings(HttpWorkerConfig.oauthExceptionMaxTries, HttpWorkerConfig.oauthExceptionSleepInitialMs, HttpWorkerConfig.oauthExceptionSleepMaxMs, HttpWorkerConfig.oauthExceptionSleepMultiplicator);
                    maxTries = retrySettings.MaxTries;
                  }
                  else
                  {
                    var classification = HttpErrorClassifier.Classify(HttpFailureKind.Transport, responsePayload?.StatusCode, httpException.TransportStatus, TimeSpan.FromMilliseconds(requestMs));

                    retrySettings = HttpRetrySettingsLookup.GetSettings(owner, executionOptions, workerConfig, classification);

                    // A failure that has a status but is classified as a transport failure gets a
                    // single try, so attempt 1 already meets maxTries 1 and the method gives up.
                    // In every other case the looked-up MaxTries applies.
                    maxTries = responsePayload?.StatusCode != null && classification.Family == HttpErrorFamily.TransportFailure ? 1 : retrySettings.MaxTries;
                  }

                  httpException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-download-max-attempts", maxTries);

                  // attempt counts from 1, so with maxTries 4 the first three failing attempts
                  // sleep and retry and the fourth throws.
                  if (attempt >= maxTries)
                  {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Exact Online download gives up after attempt #{attempt:N0} of at most {maxTries:N0}.", "itgenexl366", LoggingLevel.Debug, number: attempt, table: tableName, partition: partition, value1: attempt.ToString());

                    // When no branch translated the error, the original exception is rethrown with
                    // its stack. Otherwise the translated exception, which wraps it, is thrown.
                    if (translatedException == null || ReferenceEquals(translatedException, httpException))
                    {
                      throw;
                    }

                    throw translatedException;
                  }

                  // The sleep itself runs at the end of the pass; the parse step in between is
                  // skipped because localOk is false.
                  sleepMsAfterFailure = CalculateSleepTimeMs(retrySettings, ref repeatAbortAfterMs);

                  DraritixTrace.WriteLine(owner, executionOptions, $"Ignoring web exception during try #{attempt:N0} of at most {maxTries:N0} to get data from web service. Going to do another attempt after {sleepMsAfterFailure:N0} ms. Exception: " +
                    httpException.ToString(), "itgenexl311", LoggingLevel.Warning, durationMs: sleepMsAfterFailure, number: attempt, table: tableName, partition: partition, value1: attempt.ToString());
                }
              }
              catch (Exception genericException)
              {
                // Failures from the request path that are not a DraritixHttpException, such as an
                // IOException after its last try, are traced here and rethrown without retry.
                DraritixTrace.WriteLine(owner, executionOptions, $"Exact Online download started at {startDateTimeUtc} failed with generic exception: {genericException}", "itgenexl312", LoggingLevel.Warning, table: tableName, partition: partition, value1: attempt.ToString());

                throw;
              }
            }
          }
        }

        // Reached once any source delivered text. A failed web attempt leaves localOk false and
        // goes straight on to the sleep.
        if (localOk)
        {
          if (string.IsNullOrEmpty(xmlContents))
          {
            throw new DraritixSystemException(owner, executionOptions, "itgenexl103", "The XML data retrieved has no contents.");
          }

          // A null result fails this pass, and the loop tries again after parseSleepMs, starting
          // with the caches. parseRepeatAbortAfterMs keeps the parse backoff separate from the
          // download backoff.
          xmlDocument = ParseXml(owner, executionOptions, step, workerConfig, cacheSettings, cacheId, objectDefinition, partition, tableName, tableNameOverride, xmlContents, attempt, ref parseRepeatAbortAfterMs, out var parseSleepMs);

          if (xmlDocument == null)
          {
            sleepMsAfterFailure = parseSleepMs;
          }
          else
          {
            // Both lengths count characters of the whole answer, so they are equal here.
            xmlLength = xmlContents.Length;

            processedXmlLength = xmlLength;

            // Check if the XML is good otherwise.
            var rootElement = FailOnAnswerWithErrors(owner, executionOptions, step, xmlDocument, topic, false, absoluteUrl, partition, objectDefinition, queryObject, out var errorCode, out var errorTextAll, out var errorException, out var messageErrors, out var warningErrors, out var normalErrors, out var noAccessErrors, out var fatalErrors);

            // errorException is set when the answer reported errors. The four counts are then
            // checked in the order fatal, no-access, normal, warning, and the first nonzero count
            // whose flag is false throws. For example, 0 fatal and 2 normal errors with jr_ false
            // throw, while with jr_ true they are traced and the rows are still read.
            if (errorException != null)
            {
              if (fatalErrors != 0)
              {
                if (js_)
                {
                  DraritixTrace.WriteLine(owner, executionOptions, $"Ignore {fatalErrors:N0} fatal errors in XML.", "itgenexl313", LoggingLevel.Warning, number: fatalErrors, table: tableName, partition: partition);
                }
                else
                {
                  throw errorException;
                }
              }

              if (noAccessErrors != 0)
              {
                if (jv_)
                {
                  DraritixTrace.WriteLine(owner, executionOptions, $"Ignore {noAccessErrors:N0} no-access errors in XML.", "itgenexl314", LoggingLevel.Warning, number: noAccessErrors, table: tableName, partition: partition);
                }
                else
                {
                  throw errorException;
                }
              }

              if (normalErrors != 0)
              {
                if (jr_)
                {
                  DraritixTrace.WriteLine(owner, executionOptions, $"Ignore {normalErrors:N0} normal errors in XML.", "itgenexl315", LoggingLevel.Warning, number: normalErrors, table: tableName, partition: partition);
                }
                else
                {
                  throw errorException;
                }
              }

              if (warningErrors != 0)
              {
                if (jq_)
                {
                  DraritixTrace.WriteLine(owner, executionOptions, $"Ignore {warningErrors:N0} warnings in XML.", "itgenexl316", LoggingLevel.Debug, number: warningErrors, table: tableName, partition: partition);
                }
                else
                {
                  throw errorException;
                }
              }
            }

            // FetchRootElement fills both counts and the next paging value from the element that
            // FailOnAnswerWithErrors returned.
            if (rootElement != null)
            {
              // There might be rows too.
              FetchRootElement(owner, executionOptions, rootElement, out elementCount, out rowCount, out nextTsPaging);
            }
            else
            {
              // No rows at all.
              elementCount = 0;
              rowCount = 0;
              nextTsPaging = null;
            }

            // The rows are added to the statistics' logical IO, also when the answer came from a
            // cache.
            statistics?.IncreaseLogicalSessionIORows(owner, executionOptions, rowCount);

            // success is set before the statistics check, but a missing statistics object still
            // throws, so the loop never ends normally without one.
            success = true;
            errorMessage = null;

            if (statistics == null)
            {
              // No statistics object containing the header information.
              throw new DraritixSystemException(owner, executionOptions, "itgenexl351", "Execution statistics missing.");
            }

            // The memory cache and the disk cache are written independently. Each is written only
            // when the web was reached, the settings allow storing and the provider's check
            // accepts this answer. Each entry uses its own compression level and carries the
            // statistics with headers, status and logged session.
            if (retrievedFromWeb && cacheSettings.StoreAnswerInHttpMemoryCache && CanStoreAnswerInHttpMemoryCache(owner, executionOptions, step, xmlContents, statistics))
            {
              var xmlCacheObject =
                new HttpResponseCacheObject(
                  owner, executionOptions, xmlContents, statistics.Headers, statistics.ReturnUrl, "GET", null,
                  workerConfig.HttpMemoryCacheCompressionLevel, cacheId, DataContainerId, GetUserLogOnCode(owner, executionOptions),
                  statistics.ResponseContentType, statistics.ResponseStatusCode, partition, tableName, statistics);

              HttpWorker.MemorizeInHttpMemoryCache(owner, executionOptions, step, this, xmlCacheObject, DataContainerId);
            }

            if (retrievedFromWeb && cacheSettings.StoreAnswerInDiskCache && CanStoreAnswerInHttpDiskCache(owner, executionOptions, step, xmlContents, statistics))
            {
              HttpResponseCacheObject xmlCacheObject =
                new HttpResponseCacheObject(
                  owner, executionOptions, xmlContents, statistics.Headers, statistics.ReturnUrl, "GET", null,
                  workerConfig.HttpDiskCacheCompressionLevel, cacheId, DataContainerId, GetUserLogOnCode(owner, executionOptions),
                  statistics.ResponseContentType, statistics.ResponseStatusCode, partition, tableName, statistics);

              // The disk write receives the ignore-write-errors setting and the container id and
              // alias, so the cache helper decides how a failed write is handled.
              HttpWorker.MemorizeInHttpDiskCache(owner, executionOptions, step, this, cacheSettings, xmlCacheObject, Name, DataContainerId, DataContainerAlias, workerConfig.HttpDiskCacheIgnoreWriteErrors, true, partition, objectDefinition, tableNameOverride);
            }
          }
        }
      }
      catch (Exception rootException)
      {
        // Every exception leaving an attempt gets the partition properties added and is then
        // rethrown unchanged, so the sleep and the attempt increment below only run without one.
        AddPartitionPropertiesToException(owner, executionOptions, step, rootException, partition, objectDefinition, queryObject, parameters);

        throw;
      }

      if (sleepMsAfterFailure > 0)
      {
        // The sleep takes the cancellation token, and the check after it stops the loop if
        // cancellation arrived during the wait.
        ThreadUtility.Sleep(owner, executionOptions, step, sleepMsAfterFailure, "itgenexl367", "retry exact online xml download", partition, tableName, attempt, executionOptions.CancellationToken);

        executionOptions.CancellationToken.ThrowIfCancellationRequested();
      }

      // attempt also grows after the successful pass, but the loop condition ends the loop at that
      // point.
      attempt++;
    }
    while (!success);

    // Null when an ignored HTTP error set success; otherwise the document parsed in the final
    // pass.
    return xmlDocument;
  }
}
