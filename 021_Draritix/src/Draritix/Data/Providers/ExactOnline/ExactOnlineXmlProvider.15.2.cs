/*
 * Fetches one page of Exact Online XML for a table or property and returns it as an XmlDocument,
 * along with paging details and timings in out parameters. Each pass of a do-while loop tries the
 * HTTP memory cache, then the disk cache, then a GET request. A source that yields a body sets
 * succeeded, and a shared tail then parses the body, checks it for error elements and copies
 * paging data from it. HTTP failures are logged, tagged with Data entries and classified by status
 * code, and rate-limit headers from both good and failed answers update partition state. Fresh
 * HTTP answers are written back to both caches.
 */
using System;
using System.Net;
using System.Xml;
using System.Net.Http;
using System.Data.Common;
using System.IO;
using System.Collections.Generic;

using Draritix.Basics;
using Draritix.Data;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.ExactOnline;

public partial class ExactOnlineXmlProvider : XmlProviderFromHttpBase
{
    /// <summary>
    /// Fetches one page of XML for a table or property. The memory cache is tried first, then the
    /// disk cache, then an HTTP GET. A failed HTTP attempt is retried until downloadAttempt reaches
    /// 10. An exception thrown outside the inner retry handlers leaves the method at once. The
    /// result is null, with zero counts and a null skip token, when a 403 is ignored through
    /// HttpWorkerConfig.IgnoreHttp403Errors.
    /// </summary>
    private XmlDocument GetXmlFromUrl(
        GlobalState                 owner,
        ExecutionOptions            options
        , SqlExecutionStep          executionStep
        , string                    absoluteUrl
        , string                    cacheId
        , string                    partitionCode
        , string                    topic
        , QueryObject               query
        , XmlObjectDefinition       tableDefinition
        , int                       recordCountMaxaAllowed
        , string                    skipTokenString          // When empty no skip token is used.
        , string                    propertyName
        , ParameterList             parameterList
        , Guid                      statementExecutionUid
        , out int                   recordCountRetrieved
        , out int                   lastIdentifierRetrieved
        , out string                skipToken
        , out long                  elapsedCumulativeMs
        , out long                  timeOnServerMs

    )
    {
        // When propertyName is null or empty the key is the table's fully qualified name,
        // otherwise the property name itself. It is null when both propertyName is empty and
        // tableDefinition is null. The key only labels traces, APM spans and cache objects; it
        // never changes the URL or the request.
        string naturalKey =
            string.IsNullOrEmpty(propertyName) 
                ? tableDefinition?.GetFullQualifiedName(owner, options, executionStep)
                : propertyName;

        // Rate-limit lookups and updates use this derived code. Traces, cache objects, session
        // logging and exception decoration keep the raw partitionCode, so the two values can
        // differ in what gets logged.
        string effectivePartitionCode 
            = GetPartitionCodeNotNull(partitionCode, tableDefinition);

        // This check runs before the skip token is appended, because in C# a null string
        // concatenated with "&TSPaging=..." yields a non-null string and would hide the missing
        // URL.
        absoluteUrl.CheckNotNull(owner, options, nameof(absoluteUrl));

        if (!string.IsNullOrEmpty(skipTokenString))
        {
            absoluteUrl +=
                "&TSPaging=" +
                skipTokenString;
        }

        // The URL traced here already carries any skip token and is passed through
        // HttpHelper.AnonymizeUrl before it is written.
        DraritixTrace.WriteLine(
            owner,
            options,
            $"Load Exact Online data using URL '{HttpHelper.AnonymizeUrl(owner, options, absoluteUrl)}'.",
            "itgenexl300",
            naturalKey: naturalKey,
            partitionCode: partitionCode
        );

        // Stop with ambiguity exceptions.

        string[] parameterNameSubset;

        // The duplicate check runs after TSPaging has been appended. A caller URL that already
        // contains TSPaging, combined with a non-empty skipTokenString, therefore fails here. The
        // throw happens before any cache lookup or HTTP call, so no retry is attempted.
        if (HttpHelper.HasDuplicateUrlQueryStringParameters(absoluteUrl, out parameterNameSubset))
        {
            throw new DraritixSystemException(
                owner,
                options,
                "itgenexl044",
                "The service URL has multiple occurrences of the same parameter name, which Exact Online does not handle reliably.",
                $"Please check the following parameter names: {StringifyFormat.JoinNull(", ", parameterNameSubset)}"
            );
        }

        // These locals are declared outside the loop, so they keep their values from one attempt
        // to the next. In particular, xmlData, result, executionStatistics, downloadAttempt,
        // retrievalFinished and hasCompletedWithoutError survive a failed pass.
        string                                 xmlData = null;
        XmlDocument                            result  = null;
        // The out parameters must be definitely assigned before the method can return. The loop
        // reassigns them only on some paths, so they are set to their empty values here.
        skipToken                      = null;
        recordCountRetrieved     = 0;
        elapsedCumulativeMs             = 0;
        lastIdentifierRetrieved        = 0;
        string                                 contentType                 = null;
        string                                 transferEncoding            = null;
        string                                 contentLength               = null;
        // The counter starts at 1, and the retry handlers rethrow once it is 10 or more. A request
        // is therefore made at most ten times, numbered 1 to 10.
        int                                    downloadAttempt             = 1;
        bool                                   retrievalFinished           = false;
        // Cache permissions, maximum ages, encryption and compression are read once per call.
        // Every attempt, and both the lookups and the stores, use the same settings.
        CacheSettings                          cacheSettings               = HttpWorkerConfig.GetCacheSettingsFromExecutionOptions(owner, options, IsPublicDataSource);

        // Filled either by a successful cache lookup or by the HTTP success path. It is read by
        // RegisterSessionIO and, later, by the cache-store step for headers, return URL, content
        // type and status code.
        ExecutionStatistics                    executionStatistics         = null;
        // Becomes true only after the HTTP block ends without an exception escaping it. The
        // cache-store steps require it, so an answer that came from a cache is not written back.
        bool                                   hasCompletedWithoutError    = false;
        // Taken once before the loop, so elapsedCumulativeMs covers every attempt, delay and cache
        // lookup. It is not limited to the final request.
        DateTime                               retrievalStartTime          = DateTime.UtcNow;

        do
        {
            // Per-attempt values are reset at the start of every pass. timeOnServerCallMs, in
            // particular, holds only the current attempt's GetResponse time.
            timeOnServerMs                                                 = 0;
            string                             requestPayload              = null;
            long                               delayCumulativeMs           = 0;
            long                               timeOnServerCallMs          = 0;
            bool                               succeeded                   = false;
            // This placeholder is replaced either by null on success or by the exception's
            // messages in a retry handler. That happens before RegisterSessionIO reads it in the
            // logging finally block.
            string                             errorMessages               = "UNSET-ExactOnlineXmlProvider";
            string                             errorMessageCode            = null;

            try
            {
                // Each successful cache lookup clears this flag, so later sources are skipped
                // within the same pass. The flag is set to true again on every attempt.
                bool                           httpLookupRequired          = true;

                HttpResponseCacheObject        httpResponseCacheObject;

                // requestPayload is always null here because the request is a GET. It is still
                // passed so the memory-cache lookup can distinguish entries.
                if (httpLookupRequired
                    && cacheSettings.AllowRetrieveFromHttpMemoryCache
                    && TryGetHttpFromMemoryCache(
                           owner,
                           options,
                           executionStep,
                           tableDefinition,
                           parameterList,
                           propertyName,
                           requestPayload,
                           cacheId,
                           cacheSettings.RetrieveFromHttpMemoryCacheMaxAgeSec,
                           absoluteUrl,
                           DataContainerId,
                           out httpResponseCacheObject,
                           out executionStatistics)
                   )
                {
                    // An empty cached body throws a DraritixSystemException rather than falling
                    // through to HTTP. This exception is outside the retry handlers, so the outer
                    // catch only adds partition properties and rethrows, ending the method.
                    xmlData = httpResponseCacheObject.ResponseTextBody;
                    httpLookupRequired     = false;

                    if (string.IsNullOrEmpty(xmlData))
                    {
                        throw new DraritixSystemException(
                            owner,
                            options,
                            "itgenexl100",
                            "The XML data from the memory cache has no contents.");
                    }

                    // Marks the cache hit as a success so the shared tail parses it.
                    // hasCompletedWithoutError stays as it was, so the answer is not stored back
                    // into the caches.
                    errorMessages    = null;
                    errorMessageCode = null;
                    succeeded        = true;
                }

                // The disk cache is consulted only when the memory cache missed or was not
                // allowed. It receives the encryption requirement, partition code and natural key
                // in addition to the memory-cache arguments.
                if (httpLookupRequired
                    && cacheSettings.AllowRetrieveFromDiskCache
                    && TryGetHttpFromDiskCache(
                        owner,
                        options,
                        executionStep,
                        tableDefinition,
                        parameterList,
                        propertyName,
                        requestPayload,
                        cacheSettings,
                        cacheId,
                        cacheSettings.RetrieveFromDiskCacheMaxAgeSec,
                        cacheSettings.RequireEncryption,
                        absoluteUrl,
                        DataContainerId,
                        true,
                        partitionCode,
                        naturalKey,
                        out httpResponseCacheObject,
                        out executionStatistics)
                   )
                {
                    // An empty disk entry is treated like an empty memory entry: it throws without
                    // retrying and without falling back to HTTP.
                    xmlData            = httpResponseCacheObject.ResponseTextBody;
                    httpLookupRequired = false;

                    if (string.IsNullOrEmpty(xmlData))
                    {
                        throw new DraritixSystemException(
                            owner,
                            options,
                            "itgenexl101",
                            "The XML data from the disk cache has no contents.");
                    }

                    errorMessages    = null;
                    errorMessageCode = null;
                    succeeded        = true;
                }

                if (httpLookupRequired)
                {
                    // startTime is taken before the rate-limit delay, so the _t1 measured later
                    // includes that delay. LogNativeCall and the failure traces also use this
                    // value.
                    DateTime                   startTime                   = DateTime.UtcNow;
                    HttpWebRequest             request;

                    ValidateUrl(owner, options, absoluteUrl);

                    // downloadAttempt and both timeout settings are passed through, so the helper
                    // can base the request's timeout on the attempt number. The request is also
                    // checked against MaximumUrlLength there.
                    request = HttpHelper.GetHttpGetWebRequest(
                        owner,
                        options,
                        Manager,
                        absoluteUrl,
                        getTimeoutMs:                HttpGetTimeoutMs,
                        getTimeoutMaxOnRetryMs:      HttpGetTimeoutMaxOnRetryMs,
                        attempt:                     downloadAttempt,
                        maximumUrlLength:            MaximumUrlLength
                        );

                    // Headers are modified before the size estimate is taken, so the estimate is
                    // computed from the finished request.
                    ModifyHttpGetWebRequestHeader(owner, options, executionStep, request);

                    long estimatedSize = HttpHelper.GetHttpGetWebRequestEstimatedSize(request);
                    // Any wait needed for the partition's rate limit happens here, before the span
                    // starts. The waited milliseconds are summed into delayCumulativeMs so they
                    // can be subtracted from _t1 when computing _t2.
                    long delayMs = DelayBeforeRequestWhenRequired(owner, options, executionStep, absoluteUrl, partitionCode, tableDefinition);

                    delayCumulativeMs += delayMs;

                    try
                    {
                        // An exception thrown here lies outside the inner retry handlers. A
                        // WebException from this call goes straight to the status-code handler
                        // below on any attempt, and any other exception goes to the generic
                        // handler, which rethrows.
                        SimulateHttpErrors(owner, options);
                        HttpWebResponse           response = null;

                        // options is accessed null-conditionally, so the span is null when options
                        // is null. Every later use of the span is null-conditional for the same
                        // reason.
                        ElasticApmSpanStartInformation elasticApmSpanInformation
                            = options
                                ?.StartElasticApmSpanLocked(
                                    owner,
                                    $"Exact Online XML {request.Method}",
                                    "request",
                                    "http",
                                    null,
                                    "itgenexl337");

                        // The "nk" label holds the full URL, including any TSPaging token, unlike
                        // the traces, which anonymize it.
                        elasticApmSpanInformation
                            ?.SetLabel(
                                "nk",
                                absoluteUrl);

                        elasticApmSpanInformation
                            ?.SetLabel(
                                "table",
                                naturalKey);

                        elasticApmSpanInformation
                            ?.SetLabel(
                                "partition",
                                partitionCode);

                        // The outer layer records any escaping exception on the APM span and then
                        // rethrows. Its finally block always ends the span and disposes a response
                        // that was obtained.
                        try
                        {
                            try
                            {
                                // The handlers of this innermost try swallow failures on attempts
                                // 1 to 9: they reset the outputs, mark the attempt as failed and
                                // let the loop run again. Only on the tenth attempt do they
                                // rethrow.
                                try
                                {
                                    DateTime               startCallTime = DateTime.UtcNow;

                                    try
                                    {
                                        // The start time is taken again immediately before the
                                        // call, so timeOnServerCallMs measures only GetResponse
                                        // and not the statement before it.
                                        startCallTime = DateTime.UtcNow;

                                        response = (HttpWebResponse)request.GetResponse();
                                    }
                                    finally
                                    {
                                        // Because this is in a finally block, the time spent in a
                                        // GetResponse call that throws is still added. Failed
                                        // calls therefore count toward the server time passed to
                                        // RegisterSessionIO.
                                        timeOnServerCallMs += (long)((TimeSpan)(DateTime.UtcNow - startCallTime)).TotalMilliseconds;
                                    }

                                    string                 contentTypeLocal = response.ContentType;
                                    transferEncoding         = response.GetResponseHeader(Microsoft.Net.Http.Headers.HeaderNames.TransferEncoding);
                                    HttpStatusCode         responseStatus   = response.StatusCode;
                                    string                 responseUrl      = response.ResponseUri?.AbsoluteUri;

                                    // HttpWebRequest raises WebException for error status codes,
                                    // so this check mainly covers other statuses and redirects
                                    // that were followed. The comparison ignores case. An OK
                                    // answer from a different final URI becomes
                                    // CreateAuthenticationException, and any other status becomes
                                    // itgenexl028. Both are caught by the generic handler below
                                    // and retried.
                                    if (responseStatus != HttpStatusCode.OK
                                        || !string.Equals(responseUrl, request.RequestUri.AbsoluteUri, StringComparison.InvariantCultureIgnoreCase)
                                       )
                                    {
                                        DraritixTrace.WriteLine(
                                            owner,
                                            options,
                                            "Handle error on retrieving answer from Exact Online.",
                                            "itgenexl301",
                                            naturalKey: naturalKey,
                                            partitionCode: partitionCode);

                                        throw responseStatus == HttpStatusCode.OK
                                            ? CreateAuthenticationException(owner, options, executionStep                   )
                                            : new DraritixSystemException(owner, options, "itgenexl028", $"Could not retrieve data from the provider due to error code {responseStatus} on {responseUrl}.");
                                    }

                                    DraritixTrace.WriteLine(
                                        owner,
                                        options,
                                        $"Retrieved HTTP response with status code {responseStatus} on URI '{HttpHelper.AnonymizeUrl(owner, options, responseUrl)}'.",
                                        "itgenexl302",
                                        naturalKey: naturalKey,
                                        partitionCode: partitionCode);

                                    // Disposing the reader also closes the response stream. A read
                                    // failure is traced at debug level and rethrown. An
                                    // IOException lands in the IOException handler; any other
                                    // exception lands in the generic handler.
                                    using(StreamReader reader = new StreamReader(response.GetResponseStream()))
                                    {
                                        try
                                        {
                                            xmlData = reader.ReadToEnd();
                                        }
                                        catch (Exception e)
                                        {
                                            DraritixTrace.WriteLine(
                                                owner,
                                                options,
                                                $"Could not read XML from the whole response stream due to an error. Status code was {response.StatusCode}: {e}",
                                                "itgenexl303",
                                                naturalKey: naturalKey,
                                                partitionCode: partitionCode,
                                                loggingLevel: LoggingLevel.Debug);

                                            throw;
                                        }
                                    }

                                    // An empty HTTP body throws inside the inner try, unlike an
                                    // empty cache entry, so the generic handler retries it until
                                    // the tenth attempt.
                                    if (string.IsNullOrEmpty(xmlData))
                                    {
                                        throw new DraritixSystemException(
                                            owner,
                                            options,
                                            "itgenexl102",
                                            "The XML data from the web service has no contents.");
                                    }

                                    // One header dictionary serves two purposes: the execution
                                    // statistics kept for cache storage, and the rate-limit
                                    // information for the partition.
                                    Dictionary<string, string> headers
                                        = HttpHelperExtended.GetHttpHeadersDictionary(
                                            owner,
                                            options,
                                            response
                                        );

                                    executionStatistics
                                        = new ExecutionStatistics(
                                            absoluteUrl,
                                            headers,
                                            false,
                                            false,
                                            cacheId,
                                            xmlData.Length,
                                            contentTypeLocal,
                                            response.StatusCode,
                                            DateTime.UtcNow,
                                            null
                                        );

                                    // Rate-limit state is refreshed from every successful answer.
                                    // The WebException path does the same for failed answers that
                                    // carry headers, so partition limits follow both kinds of
                                    // answer.
                                    RateLimitInfo rateLimitInfo
                                        = GetRateLimitInfo(
                                            owner,
                                            options,
                                            effectivePartitionCode,
                                            headers,
                                            tableDefinition
                                        );

                                    UpdatePartitionRateLimitInfo(
                                        owner,
                                        options,
                                        executionStep,
                                        effectivePartitionCode,
                                        rateLimitInfo,
                                        absoluteUrl,
                                        tableDefinition);

                                    // The success flags are set before the logging calls that
                                    // follow. If LogNativeCall or a header helper throws, the
                                    // generic handler sets succeeded back to false and nulls
                                    // result, and the page is fetched again on the next attempt.
                                    errorMessages    = null;
                                    errorMessageCode = null;
                                    succeeded        = true;

                                    HttpStatusCode? httpGetWebResponseStatusCode = HttpHelper.GetHttpGetWebResponseStatusCode(owner, options, response);
                                    string requestUserFriendlyString             = HttpHelper.GetHttpRequestHeadersUserFriendlyString(owner, options, request);
                                    string responseUserFriendlyString            = HttpHelper.GetHttpResponseHeadersUserFriendlyString(owner, options, response);

                                    LogNativeCall(
                                        owner,
                                        options,
                                        executionStep,
                                        statementExecutionUid,
                                        "itgenerr139",
                                        CallDirection.Outbound,
                                        absoluteUrl,
                                        startTime,
                                        "GET",
                                        responseStatus: $"{httpGetWebResponseStatusCode}",
                                        payload: xmlData,
                                        exception: null,
                                        requestUserFriendlyString,
                                        responseUserFriendlyString,
                                        tableDefinition,
                                        partitionCode,
                                        propertyName,
                                        parameterList,
                                        GetRequestContents(owner, options, request),
                                        GetResponseContents(owner, options, response));
                                } 
                                catch (IOException i)
                                {
                                    HttpStatusCode? httpGetWebResponseStatusCode    = HttpHelper.GetHttpGetWebResponseStatusCode(owner, options, response);
                                    string          requestUserFriendlyString       = HttpHelper.GetHttpRequestHeadersUserFriendlyString(owner, options, request);

                                    LogNativeCall(
                                        owner,
                                        options,
                                        executionStep,
                                        statementExecutionUid,
                                        "itgenerr158",
                                        CallDirection.Outbound,
                                        absoluteUrl,
                                        startTime,
                                        "GET",
                                        responseStatus: $"{httpGetWebResponseStatusCode}",
                                        payload: xmlData,
                                        exception: null,
                                        requestUserFriendlyString,
                                        null,
                                        tableDefinition,
                                        partitionCode,
                                        propertyName,
                                        parameterList,
                                        GetRequestContents(owner, options, request),
                                        GetResponseContents(owner, options, response),
                                        success: false
                                    );

                                    // Every output is reset, so a failed attempt leaves nothing
                                    // partial behind if the loop goes round again. These outputs
                                    // are overwritten before the method returns.
                                    errorMessages    = i.GetAllMessages(owner, options);
                                    errorMessageCode = i.GetMessageCode(owner, options, "itgenerr192");
                                    succeeded        = false;
                                    recordCountRetrieved   = 0;
                                    lastIdentifierRetrieved = 0;
                                    skipToken        = null;
                                    result           = null;
                                    timeOnServerMs         = 0;
                                    elapsedCumulativeMs    = 0;

                                    // The Data entries record what was known at the time of
                                    // failure. transferEncoding is null if the failure came before
                                    // the headers were read, and the attempt number is included so
                                    // the state is visible when the exception finally escapes.
                                    i.Data.AddOrKeepUntyped(
                                        owner,
                                        options,
                                        "draritix-exactonline-web-response-header-transfer-encoding",
                                        transferEncoding);

                                    i.Data.AddOrKeepUntyped(
                                        owner,
                                        options,
                                        "draritix-exactonline-web-response-header-content-length",
                                        contentLength);

                                    i.Data.AddOrKeepUntyped(
                                        owner,
                                        options,
                                        "draritix-exactonline-servicepointmanager-defaultconnectionlimit",
                                        ServicePointManager.DefaultConnectionLimit);

                                    i.Data.AddOrKeepUntyped(
                                        owner,
                                        options,
                                        "draritix-exactonline-download-attempt",
                                        downloadAttempt);

                                    // At the tenth attempt the IOException passes through the
                                    // logging finally, the span capture, the generic catch below
                                    // (it is not a WebException) and the outer catch that adds
                                    // partition properties, and then leaves the method.
                                    if (downloadAttempt >= 10)
                                    {
                                        throw;
                                    }

                                    DraritixTrace.WriteLine(
                                        owner,
                                        options,
                                        $"Ignoring I/O exception now. Going to do a second attempt for get data from web service. Exception: {i}",
                                        "itgenexl304",
                                        naturalKey: naturalKey,
                                        partitionCode: partitionCode,
                                        loggingLevel: LoggingLevel.Debug);
                                } 
                                catch (Exception e)
                                {
                                    e.Data.AddOrKeepUntyped(owner, options, "draritix-exactonline-download-attempt", downloadAttempt);

                                    HttpStatusCode? httpGetWebResponseStatusCode    = HttpHelper.GetHttpGetWebResponseStatusCode(owner, options, response);
                                    string          requestUserFriendlyString       = HttpHelper.GetHttpRequestHeadersUserFriendlyString(owner, options, request);
                                    string          responseUserFriendlyString      = HttpHelper.GetHttpResponseHeadersUserFriendlyString(owner, options, response);

                                    LogNativeCall(
                                        owner,
                                        options,
                                        executionStep,
                                        statementExecutionUid,
                                        "itgenerr157",
                                        CallDirection.Outbound,
                                        absoluteUrl,
                                        startTime,
                                        "GET",
                                        responseStatus: $"{httpGetWebResponseStatusCode}",
                                        payload: xmlData,
                                        exception: null,
                                        requestUserFriendlyString,
                                        null,
                                        tableDefinition,
                                        partitionCode,
                                        propertyName,
                                        parameterList,
                                        GetRequestContents(owner, options, request),
                                        GetResponseContents(owner, options, response),
                                        success: false
                                    );

                                    errorMessages    = e.GetAllMessages(owner, options);
                                    errorMessageCode = e.GetMessageCode(owner, options, "itgenerr193");
                                    succeeded        = false;
                                    recordCountRetrieved   = 0;
                                    lastIdentifierRetrieved = 0;
                                    skipToken        = null;
                                    result           = null;
                                    timeOnServerMs         = 0;
                                    elapsedCumulativeMs    = 0;

                                    if (downloadAttempt >= 10)
                                    {
                                        throw;
                                    }

                                    (e as WebException)?.Response?.Dispose();

                                    // Before this trace, the WebException's response, if any, was
                                    // disposed so that a retried attempt does not keep it open.
                                    DraritixTrace.WriteLine(
                                        owner,
                                        options,
                                        $"Ignoring exception during get data from web service. Going to do a second attempt. Exception: {e}",
                                        "itgenexl305",
                                        naturalKey: naturalKey,
                                        partitionCode: partitionCode,
                                        loggingLevel: LoggingLevel.Debug);
                                }
                            }
                            finally
                            {
                                // Runs for successful and failed attempts alike. Any exception
                                // from tracing or RegisterSessionIO is swallowed by the catch
                                // below, so logging never changes the attempt's outcome.
                                try
                                {
                                    // _t1 is the wall time since startTime, including the
                                    // rate-limit delay. _t2 removes both the delay and the server
                                    // call, leaving the remaining overhead. For example, with _t1
                                    // 3000, a delay of 500 and a server time of 2000, _t2 is 500.
                                    long _t1 = (long)(DateTime.UtcNow - startTime).TotalMilliseconds;
                                    long _t2 = _t1 - delayCumulativeMs - timeOnServerCallMs;

                                    // Log slow requests in combination with the URL.

                                    if (_t1 > 2500)
                                    {
                                        DraritixTrace.WriteLine(
                                            owner,
                                            options,
                                            $"Warning, retrieval of URL '{HttpHelper.AnonymizeUrl(owner, options, absoluteUrl)}' took more than {(double)2500:N0} ms: {_t1:N0} ms at {DateTime.UtcNow} (UTC).",
                                            "itgenexl306",
                                            naturalKey: naturalKey,
                                            partitionCode: partitionCode);
                                    }
                                    else
                                    {
                                        DraritixTrace.WriteLine(
                                            owner,
                                            options,
                                            $"Retrieval of URL '{HttpHelper.AnonymizeUrl(owner, options, absoluteUrl)}' took {_t1:N0} ms.",
                                            "itgenexl307",
                                            naturalKey: naturalKey, partitionCode: partitionCode);
                                    }

                                    long thresholdMs = 0;

                                    // Records one READ per attempt with its timings, success flag,
                                    // error text and body length. The cache flags are derived from
                                    // executionStatistics, whose value can also come from a cache
                                    // lookup or an earlier attempt.
                                    RegisterSessionIO(
                                        owner,
                                        options,
                                        executionStep,
                                        "READ",
                                        startTime,
                                        _t1,
                                        _t2,
                                        timeOnServerCallMs,
                                        delayCumulativeMs,
                                        succeeded,
                                        absoluteUrl,
                                        errorMessages,
                                        errorMessageCode,
                                        partitionCode,
                                        xmlData?.Length ?? 0,
                                        estimatedSize,
                                        recordsAffected: 1,
                                        thresholdMs,
                                        tableDefinition,
                                        Manager.ConcurrentActions,
                                        propertyName,
                                        retried:               null,
                                        parameterList: parameterList,
                                        requestPayload,
                                        executionStatistics,
                                        executionStatistics?.FromMemoryCache == true,
                                        executionStatistics?.FromDiskCache == true,
                                        synced: false
                                    );
                                }
                                catch (Exception e)
                                {
                                    DraritixTrace.WriteLine(
                                        owner,
                                        options,
                                        $"Ignoring exception during logging: {e}",
                                        "itgenexl308",
                                        naturalKey:    naturalKey,
                                        partitionCode: partitionCode,
                                        loggingLevel:  LoggingLevel.Debug);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            elasticApmSpanInformation?.CaptureException(owner, options, ex);

                            throw;
                        }
                        finally
                        {
                            // The span is ended and the response disposed whatever the outcome.
                            // response is null when GetResponse threw, which is why the dispose is
                            // guarded.
                            options
                                ?.EndElasticApmSpanLocked(
                                    owner,
                                    elasticApmSpanInformation);

                            if (response != null)
                            {
                                response.Dispose();
                            }
                        }

                        // This point is also reached when a retry handler swallowed the failure.
                        // The flag alone therefore does not mean data arrived; the cache stores
                        // are additionally guarded by succeeded.
                        hasCompletedWithoutError = true;
                    }
                    catch (WebException e)
                    {
                        DraritixTrace.WriteLine(
                            owner,
                            options,
                            $"Exact Online download started at {startTime} failed with web exception: {e}",
                            "itgenexl309",
                            naturalKey: naturalKey,
                            partitionCode: partitionCode,
                            loggingLevel: LoggingLevel.Debug);

                        // exceptionDecorated, when set, is the exception thrown at the final
                        // attempt in place of e. ignoreHttpError stays null unless a status case
                        // reads a HttpWorkerConfig switch, and null is treated the same as false.
                        Exception          exceptionDecorated = null;
                        bool?              ignoreHttpError = null;

                        e.Data.AddOrKeepUntyped(owner, options, "draritix-exactonline-request-url", request.Address.AbsoluteUri);
                        e.Data.AddOrKeepUntyped(owner, options, "draritix-exception-natural-key",   absoluteUrl);
                        e.Data.AddOrKeepUntyped(owner, options, "draritix-exactonline-web-status",  e.Status);
                        e.Data.AddOrKeepUntyped(owner, options, "draritix-exactonline-url",         absoluteUrl);

                        AddPartitionPropertiesToException(owner, options, executionStep, e, partitionCode, tableDefinition, query, parameterList);

                        string              exceptionMessageCode = null;

                        using HttpWebResponse     response = e.Response as HttpWebResponse;

                        if (response != null)
                        {
                            Dictionary<string, string> headers
                                = HttpHelperExtended.GetHttpHeadersDictionary(
                                    owner,
                                    options,
                                    response
                                );

                            // Rate-limit state is updated from the failed response's headers
                            // before the switch, so the 429 case below delays using the freshly
                            // read limits.
                            RateLimitInfo rateLimitInfo
                                = GetRateLimitInfo(
                                    owner,
                                    options,
                                    effectivePartitionCode,
                                    headers,
                                    tableDefinition
                                );

                            UpdatePartitionRateLimitInfo(owner, options, executionStep, effectivePartitionCode, rateLimitInfo, absoluteUrl, tableDefinition);
                            e.Data.AddOrKeepUntyped(owner, options, "draritix-exactonline-response-status", response.StatusCode);

                            HttpHelper.DecorateExceptionWhenNecessary(owner, options, e, response);

                            HttpStatusCode?     responseStatus = null;

                            // Every case sets exceptionMessageCode, which is attached to e after
                            // the switch. The cases for 500, 502, 503, 429, 400, 422, 403, 404 and
                            // 402 also read their own ignore switch from HttpWorkerConfig.
                            switch (response.StatusCode)
                            {
                                case HttpStatusCode.InternalServerError:
                                {
                                    ignoreHttpError = HttpWorkerConfig.IgnoreHttp500Errors;

                                    DraritixTrace.WriteLine(
                                        owner,
                                        options,
                                        $"The server error occurred at {startTime} UTC on '{absoluteUrl}' when executing XML request (skip exception based upon '{"ignore-http-500-errors"}': {ignoreHttpError}):",
                                        "itgenexl119",
                                        naturalKey: naturalKey,
                                        partitionCode: partitionCode
                                    );

                                    string debugInformation;

                                    // GetDebugInformation also writes the response text into
                                    // errorMessages. That text is later attached to e as
                                    // "draritix-odata-error-message", while the full debug output
                                    // goes only to the sensitive trace.
                                    debugInformation
                                        = HttpHelper.GetDebugInformation(
                                            owner,
                                            options,
                                            request,
                                            response,
                                            null,
                                            true,
                                            out errorMessages,
                                            out _
                                        );

                                    DraritixTrace.WriteSensitiveLine(
                                        owner,
                                        options,
                                        debugInformation,
                                        "itgenexl123",
                                        naturalKey:    naturalKey,
                                        partitionCode: partitionCode
                                    );

                                    exceptionMessageCode = "itgenexl145";

                                    break;
                                }

                                case HttpStatusCode.BadGateway:
                                {
                                    ignoreHttpError = HttpWorkerConfig.IgnoreHttp502Errors;

                                    DraritixTrace.WriteLine(
                                        owner,
                                        options,
                                        $"Web server bad gateway error occurred at {startTime} UTC on '{absoluteUrl}' when executing XML request (skip exception based upon '{"ignore-http-502-errors"}': {ignoreHttpError}):",
                                        "itgenexl120",
                                        naturalKey: naturalKey,
                                        partitionCode: partitionCode,
                                        loggingLevel: LoggingLevel.Debug
                                    );

                                    string debugInformation;

                                    debugInformation
                                        = HttpHelper.GetDebugInformation(
                                            owner,
                                            options,
                                            request,
                                            response,
                                            null,
                                            true,
                                            out errorMessages,
                                            out _
                                        );

                                    DraritixTrace.WriteSensitiveLine(
                                        owner,
                                        options,
                                        debugInformation,
                                        "itgenexl121",
                                        naturalKey: naturalKey,
                                        partitionCode: partitionCode
                                    );

                                    exceptionMessageCode = "itgenexl146";

                                    break;
                                }

                                case HttpStatusCode.ServiceUnavailable:
                                {
                                    ignoreHttpError = HttpWorkerConfig.IgnoreHttp503Errors;

                                    DraritixTrace.WriteLine(
                                        owner,
                                        options,
                                        $"Web server service unavailable error occurred at {startTime} UTC on '{absoluteUrl}' when executing XML request (skip exception based upon '{"ignore-http-503-errors"}': {ignoreHttpError}):",
                                        "itgenexl122",
                                        naturalKey: naturalKey,
                                        partitionCode: partitionCode,
                                        loggingLevel: LoggingLevel.Debug
                                    );

                                    string debugInformation;

                                    debugInformation
                                        = HttpHelper.GetDebugInformation(
                                            owner,
                                            options,
                                            request,
                                            response,
                                            null,
                                            true,
                                            out errorMessages,
                                            out _
                                        );

                                    DraritixTrace.WriteSensitiveLine(
                                        owner,
                                        options,
                                        debugInformation,
                                        "itgenexl124",
                                        naturalKey: naturalKey,
                                        partitionCode: partitionCode
                                    );

                                    // The 503 body is tested in order. JSON that deserializes to
                                    // an error object yields a ValidationException carrying its
                                    // ErrorId. Otherwise an offline answer yields a
                                    // ValidationException with another message. Only the "--
                                    // akamai --" and "WAF ERROR PAGE" markers, or neither, just
                                    // pick a code. The first match breaks out of the switch.
                                    ExactOnlineAkamaiError akamaiError;

                                    try
                                    {
                                        if (!string.IsNullOrEmpty(errorMessages))
                                        {
                                            // Body text that is not valid JSON throws and becomes
                                            // null in the catch below. The JSON literal null also
                                            // yields a null object, so only a real object moves on
                                            // to the Akamai branch.
                                            akamaiError = JsonConvert.DeserializeObject<ExactOnlineAkamaiError>(errorMessages);
                                        }
                                        else
                                        {
                                            akamaiError = null;
                                        }
                                    }
                                    catch (Exception)
                                    {
                                        akamaiError = null;
                                    }

                                    if (akamaiError is not null)
                                    {
                                        exceptionMessageCode = "itgenexl198";

                                        exceptionDecorated
                                            = new ValidationException(
                                                owner, options, exceptionMessageCode,
                                                ((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, options, "fenladex_sql_eor647_user_message"),
                                                ((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, options, "fenladex_sql_eor647_hint"),
                                                parameter1:  akamaiError?.ErrorId,
                                                innerException:         e);

                                        break;
                                    }

                                    if (EolUtility.IsOffline(owner, options, errorMessages))
                                    {
                                        exceptionMessageCode = "itgenexl196";

                                        exceptionDecorated
                                            = new ValidationException(
                                                owner, options, exceptionMessageCode,
                                                ((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, options, "fenladex_sql_obr013_user_message"),
                                                innerException: e);

                                        break;
                                    }

                                    if (errorMessages?.Contains("-- akamai --") == true)
                                    {
                                        exceptionMessageCode = "itgenexl160";
                                        break;
                                    }

                                    if (errorMessages?.Contains("WAF ERROR PAGE") == true)
                                    {
                                        exceptionMessageCode = "itgenexl197";
                                        break;
                                    }

                                    exceptionMessageCode = "itgenexl147";

                                    break;
                                }

                                case HttpStatusCode.Unauthorized:
                                {
                                    // When authentication errors are not ignored, the original
                                    // WebException is rethrown at once, on any attempt, skipping
                                    // the retry. It still passes through the outer catch, which
                                    // adds partition properties.
                                    if (!IgnoreAuthenticationErrors(owner, options, executionStep                  ))
                                        throw;

                                    // When authentication errors are ignored, ignoreHttpError is
                                    // still null at this point. A 401 is therefore retried and
                                    // rethrown at the tenth attempt like any unswitched status.
                                    DraritixTrace.WriteLine(
                                        owner,
                                        options,
                                        $"Web server unauthorized error occurred at {startTime} UTC on '{absoluteUrl}' when executing XML request (skip exception: {ignoreHttpError}):",
                                        "itgenexl125",
                                        naturalKey: naturalKey,
                                        partitionCode: partitionCode,
                                        loggingLevel: LoggingLevel.Debug
                                    );

                                    DraritixTrace.WriteSensitiveLine(
                                        owner,
                                        options,
                                        HttpHelper.GetDebugInformation(
                                            owner,
                                            options,
                                            request,
                                            response,
                                            null,
                                            true,
                                            out errorMessages,
                                            out _
                                        ),
                                        "itgenexl126",
                                        naturalKey: naturalKey,
                                        partitionCode: partitionCode,
                                        loggingLevel: LoggingLevel.Debug
                                    );

                                    exceptionMessageCode = "itgenexl148";

                                    break;
                                }

                                // 501 has no ignore switch, so it is always retried up to the
                                // tenth attempt and then rethrown as e, since no replacement
                                // exception is built.
                                case HttpStatusCode.NotImplemented:
                                {
                                    DraritixTrace.WriteLine(
                                        owner,
                                        options,
                                        $"Web server not implemented error occurred at {startTime} UTC on '{absoluteUrl}' when executing XML request (skip exception: {ignoreHttpError}):",
                                        "itgenexl127",
                                        naturalKey: naturalKey,
                                        partitionCode: partitionCode,
                                        loggingLevel: LoggingLevel.Debug
                                    );

                                    DraritixTrace.WriteSensitiveLine(
                                        owner,
                                        options,
                                        HttpHelper.GetDebugInformation(
                                            owner,
                                            options,
                                            request,
                                            response,
                                            null,
                                            true,
                                            out errorMessages,
                                            out _
                                        ),
                                        "itgenexl128",
                                        naturalKey: naturalKey,
                                        partitionCode: partitionCode,
                                        loggingLevel: LoggingLevel.Debug
                                    );

                                    exceptionMessageCode = "itgenexl149";

                                    break;
                                }

                                case HttpStatusCode.TooManyRequests:
                                {
                                    ignoreHttpError = HttpWorkerConfig.IgnoreHttp429Errors;

                                    DraritixTrace.WriteLine(
                                        owner,
                                        options,
                                        $"Web server indicated we are doing too many requests in a short time at {startTime} UTC on '{absoluteUrl}' when executing request (skip exception based upon '{"ignore-http-429-errors"}': {ignoreHttpError}):",
                                        "itgenexl129",
                                        naturalKey: naturalKey,
                                        partitionCode: partitionCode,
                                        quantity: DefaultPartitionSlotbasedRateLimitSlots,
                                        timeoutMs: DefaultPartitionSlotbasedRateLimitLengthMs,
                                        loggingLevel: LoggingLevel.Debug
                                    );

                                    DraritixTrace.WriteSensitiveLine(
                                        owner,
                                        options,
                                        HttpHelper.GetDebugInformation(
                                            owner,
                                            options,
                                            request,
                                            response,
                                            null,
                                            true,
                                            out errorMessages,
                                            out _
                                        ),
                                        "itgenexl130",
                                        naturalKey: naturalKey,
                                        partitionCode: partitionCode,
                                        loggingLevel: LoggingLevel.Debug
                                    );

                                    PartitionSlotbasedRateLimit.LogToTrace(owner, options, partitionCode, DataContainerId);

                                    exceptionMessageCode = "itgenexl150";

                                    // The wait for a 429 happens here, inside the handler and
                                    // before the next attempt. It is given the rate-limit
                                    // information just read, the error text and the headers, so
                                    // the retry starts only after this call returns.
                                    DelayForPartition(
                                        owner,
                                        options,
                                        executionStep,
                                        effectivePartitionCode,
                                        rateLimitInfo,
                                        errorMessages,
                                        (ObjectDefinition)tableDefinition,
                                        headers
                                    );

                                    break;
                                }

                                case HttpStatusCode.GatewayTimeout:
                                case (HttpStatusCode)522:
                                case (HttpStatusCode)524:
                                {
                                    // The three gateway-style timeouts share one code. Their
                                    // traces take the table's qualified name even for property
                                    // requests, where naturalKey would hold the property name.
                                    DraritixTrace.WriteLine(
                                        owner,
                                        options,
                                        $"Web server gateway timeout error occurred at {startTime} UTC on '{absoluteUrl}' when executing XML request (skip exception: {ignoreHttpError}):",
                                        "itgenexl190",
                                        naturalKey: tableDefinition?.GetFullQualifiedName(owner, options, executionStep),
                                        partitionCode: partitionCode,
                                        loggingLevel: LoggingLevel.Debug
                                    );

                                    DraritixTrace.WriteSensitiveLine(
                                        owner,
                                        options,
                                        HttpHelper.GetDebugInformation(
                                            owner,
                                            options,
                                            request,
                                            response,
                                            null,
                                            true,
                                            out errorMessages,
                                            out _
                                        ),
                                        "itgenexl131",
                                        naturalKey: tableDefinition?.GetFullQualifiedName(owner, options, executionStep),
                                        partitionCode: partitionCode,
                                        loggingLevel: LoggingLevel.Debug
                                    );

                                    exceptionMessageCode = "itgenexl151";

                                    break;
                                }

                                case (HttpStatusCode)599:
                                {
                                    DraritixTrace.WriteLine(
                                        owner,
                                        options,
                                        $"Network connect timeout error occurred at {startTime} UTC on '{absoluteUrl}' when executing XML request (skip exception: {ignoreHttpError}):",
                                        "itgenexl132",
                                        naturalKey:    naturalKey,
                                        partitionCode: partitionCode,
                                        loggingLevel:  LoggingLevel.Debug);

                                    DraritixTrace.WriteSensitiveLine(
                                        owner,
                                        options,
                                        HttpHelper.GetDebugInformation(
                                            owner,
                                            options,
                                            request,
                                            response,
                                            null,
                                            true,
                                            out errorMessages,
                                            out _
                                        ),
                                        "itgenexl133",
                                        naturalKey: naturalKey,
                                        partitionCode: partitionCode);

                                    exceptionMessageCode = "itgenexl152";

                                    break;
                                }

                                case HttpStatusCode.RequestTimeout:
                                {
                                    DraritixTrace.WriteLine(
                                        owner,
                                        options,
                                        $"Request timeout error occurred at {startTime} UTC on '{absoluteUrl}' when executing XML request (skip exception: {ignoreHttpError}):",
                                        "itgenexl134",
                                        naturalKey: naturalKey,
                                        partitionCode: partitionCode,
                                        loggingLevel: LoggingLevel.Debug);

                                    DraritixTrace.WriteSensitiveLine(
                                        owner,
                                        options,
                                        HttpHelper.GetDebugInformation(
                                            owner,
                                            options,
                                            request,
                                            response,
                                            null,
                                            true,
                                            out errorMessages,
                                            out _
                                        ),
                                        "itgenexl135",
                                        naturalKey: naturalKey,
                                        partitionCode: partitionCode,
                                        loggingLevel: LoggingLevel.Debug);

                                    exceptionMessageCode = "itgenexl153";

                                    break;
                                }

                                case HttpStatusCode.BadRequest:
                                {
                                    ignoreHttpError = HttpWorkerConfig.IgnoreHttp400Errors;

                                    DraritixTrace.WriteLine(
                                        owner,
                                        options,
                                        $"HTTP bad request on '{absoluteUrl}'. Skip exception based upon '{"ignore-http-400-errors"}': {ignoreHttpError}.",
                                        "itgenexl136",
                                        naturalKey: naturalKey,
                                        partitionCode: partitionCode,
                                        loggingLevel: LoggingLevel.Debug
                                    );

                                    // For 400 and the cases below, the error text is the response
                                    // payload itself, taken from the response, rather than output
                                    // from GetDebugInformation, and no sensitive debug trace is
                                    // written.
                                    HttpWebResponsePayload   payloadHttpWebResponse = HttpHelper.TryGetPayloadFromHttpWebResponse(owner, options, response);

                                    errorMessages         = payloadHttpWebResponse?.Payload;

                                    contentType           = payloadHttpWebResponse?.DocumentContentType;

                                    responseStatus        = payloadHttpWebResponse?.StatusCode;

                                    exceptionMessageCode = "itgenexl154";

                                    break;
                                }

                                case HttpStatusCode.UnprocessableEntity:
                                {
                                    ignoreHttpError = HttpWorkerConfig.IgnoreHttp422Errors;

                                    DraritixTrace.WriteLine(
                                        owner,
                                        options,
                                        $"HTTP unprocessable entity on '{absoluteUrl}'. Skip exception based upon '{"ignore-http-422-errors"}': {ignoreHttpError}.",
                                        "itgenexl137",
                                        naturalKey: naturalKey,
                                        partitionCode: partitionCode,
                                        loggingLevel: LoggingLevel.Debug
                                    );

                                    HttpWebResponsePayload   payloadHttpWebResponse = HttpHelper.TryGetPayloadFromHttpWebResponse(owner, options, response);

                                    errorMessages         = payloadHttpWebResponse?.Payload;

                                    contentType           = payloadHttpWebResponse?.DocumentContentType;

                                    responseStatus        = payloadHttpWebResponse?.StatusCode;

                                    exceptionMessageCode = "itgenexl155";

                                    break;
                                }

                                case HttpStatusCode.Forbidden:
                                {
                                    ignoreHttpError = HttpWorkerConfig.IgnoreHttp403Errors;

                                    DraritixTrace.WriteLine(
                                        owner,
                                        options,
                                        $"HTTP forbidden error on '{absoluteUrl}'. Skip exception based upon '{"ignore-http-403-errors"}': {ignoreHttpError}.",
                                        "itgenexl138",
                                        naturalKey: naturalKey,
                                        partitionCode: partitionCode,
                                        loggingLevel: LoggingLevel.Debug
                                    );

                                    HttpWebResponsePayload   payloadHttpWebResponse = HttpHelper.TryGetPayloadFromHttpWebResponse(owner, options, response);

                                    errorMessages         = payloadHttpWebResponse?.Payload;

                                    contentType           = payloadHttpWebResponse?.DocumentContentType;

                                    responseStatus        = payloadHttpWebResponse?.StatusCode;

                                    exceptionMessageCode = "itgenexl156";

                                    // When 403 errors are ignored, an unthrown
                                    // DraritixSystemException is handed to
                                    // Manager.HandleUnexpectedException at debug level.
                                    // retrievalFinished then ends the loop after this pass, and
                                    // the reset below makes the method return null with empty
                                    // paging outputs.
                                    if (ignoreHttpError != null
                                        && ignoreHttpError ==  true)
                                    {
                                        DraritixSystemException ise
                                            = new (
                                                owner,
                                                options,
                                                "itgenexl036",
                                                $"HTTP forbidden error occurred on URL '{absoluteUrl}'.",
                                                innerException: e);

                                        DraritixTrace.WriteLine(
                                            owner,
                                            options,
                                            $"Ignore EOL error given with unauthorized modules, message ID '{ise.Uid}'.",
                                            "itgenexl310");

                                        Manager.HandleUnexpectedException(
                                            owner,
                                            options,
                                            ise.Uid,
                                            ise,
                                            false,
                                            null,
                                            false,
                                            null,
                                            LoggingLevel.Debug,
                                            null,
                                            null,
                                            null,
                                            this);

                                        retrievalFinished = true;

                                        break;
                                    }

                                    // When 403 errors are not ignored, this ValidationException,
                                    // whose translated hint is formatted with the partition code
                                    // and topic, is what the tenth attempt throws in place of e.
                                    exceptionDecorated
                                        = new ValidationException(
                                            owner, options,
                                            "itgenexl054",
                                            ((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, options, "fenladex_sql_exl054_user_message"),
                                            StringifyFormat.FormatSafe(((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, options, "fenladex_sql_exl054_hint_par2"), partitionCode, topic),
                                            innerException:         e);

                                    break;
                                }

                                case HttpStatusCode.NotFound:
                                {
                                    ignoreHttpError = HttpWorkerConfig.IgnoreHttp404Errors;

                                    DraritixTrace.WriteLine(
                                        owner,
                                        options,
                                        $"HTTP not found error on '{absoluteUrl}'. Skip exception based upon '{"ignore-http-404-errors"}': {ignoreHttpError}.",
                                        "itgenexl139",
                                        naturalKey:    naturalKey,
                                        partitionCode: partitionCode,
                                        loggingLevel:  LoggingLevel.Debug
                                    );

                                    HttpWebResponsePayload   payloadHttpWebResponse = HttpHelper.TryGetPayloadFromHttpWebResponse(owner, options, response);

                                    errorMessages         = payloadHttpWebResponse?.Payload;

                                    contentType           = payloadHttpWebResponse?.DocumentContentType;

                                    responseStatus        = payloadHttpWebResponse?.StatusCode;

                                    exceptionMessageCode = "itgenexl157";

                                    break;
                                }

                                case HttpStatusCode.PaymentRequired:
                                {
                                    ignoreHttpError = HttpWorkerConfig.IgnoreHttp402Errors;

                                    DraritixTrace.WriteLine(
                                        owner,
                                        options,
                                        $"HTTP not found error on '{absoluteUrl}'. Skip exception based upon '{"ignore-http-402-errors"}': {ignoreHttpError}.",
                                        "itgenexl140",
                                        naturalKey:    naturalKey,
                                        partitionCode: partitionCode,
                                        loggingLevel:  LoggingLevel.Debug);

                                    HttpWebResponsePayload   payloadHttpWebResponse = HttpHelper.TryGetPayloadFromHttpWebResponse(owner, options, response);

                                    errorMessages         = payloadHttpWebResponse?.Payload;

                                    contentType           = payloadHttpWebResponse?.DocumentContentType;

                                    responseStatus        = payloadHttpWebResponse?.StatusCode;

                                    exceptionMessageCode = "itgenexl158";

                                    break;
                                }

                                default:
                                {
                                    DraritixTrace.WriteLine(
                                        owner,
                                        options,
                                        $"Generic HTTP error {response.StatusCode} on '{absoluteUrl}'. Skip exception: {ignoreHttpError}.",
                                        "itgenexl141",
                                        naturalKey: naturalKey,
                                        partitionCode: partitionCode,
                                        loggingLevel: LoggingLevel.Debug
                                    );

                                    HttpWebResponsePayload   payloadHttpWebResponse = HttpHelper.TryGetPayloadFromHttpWebResponse(owner, options, response);

                                    errorMessages        = payloadHttpWebResponse?.Payload;

                                    contentType          = payloadHttpWebResponse?.DocumentContentType;

                                    responseStatus       = payloadHttpWebResponse?.StatusCode;

                                    exceptionMessageCode = "itgenexl159";

                                    break;
                                }
                            }
                        }
                        else
                        {
                            // Without an HTTP response there is no payload to inspect, so only the
                            // failure kind picks the code. errorMessages is cleared in each case.
                            switch (e.Status)
                            {
                                case WebExceptionStatus.KeepAliveFailure:
                                {
                                    DraritixTrace.WriteLine(
                                        owner,
                                        options,
                                        $"Web server keep alive failure without HTTP payload occurred at {startTime} UTC when executing XML request:",
                                        "itgenexl143",
                                        naturalKey: naturalKey,
                                        partitionCode: partitionCode,
                                        loggingLevel: LoggingLevel.Debug
                                    );

                                    errorMessages        = null;
                                    exceptionMessageCode = "itgenexl162";
                                    break;
                                }

                                case WebExceptionStatus.Timeout:
                                {
                                    // request.Timeout is the value the helper set for this
                                    // attempt, so the trace shows the timeout that actually
                                    // expired.
                                    long timeoutMs = request.Timeout;

                                    DraritixTrace.WriteLine(
                                        owner,
                                        options,
                                        $"Web server gateway timeout error without HTTP payload occurred at {startTime} UTC when executing XML request (timeout {timeoutMs:N0} ms):",
                                        "itgenexl142",
                                        naturalKey: naturalKey,
                                        partitionCode: partitionCode,
                                        loggingLevel: LoggingLevel.Debug
                                    );

                                    errorMessages        = null;
                                    exceptionMessageCode = "itgenexl161";

                                    break;
                                }

                                default:
                                {
                                    DraritixTrace.WriteLine(
                                        owner,
                                        options,
                                        $"Web server internal server error without HTTP payload occurred at {startTime} UTC when executing XML request. No payload.",
                                        "itgenexl144",
                                        naturalKey: naturalKey,
                                        partitionCode: partitionCode,
                                        loggingLevel: LoggingLevel.Debug);

                                    errorMessages        = null;
                                    exceptionMessageCode = "itgenexl163";

                                    break;
                                }
                            }

                            // Failures without an HTTP response are never ignored. They retry
                            // until the tenth attempt and then rethrow.
                            ignoreHttpError = false;
                        }

                        // The message code and error text are attached to e whether it is thrown
                        // or swallowed. When a replacement exception is thrown, e is its inner
                        // exception for the ValidationExceptions built above, so the tags are
                        // still reachable.
                        e.Data.AddOrKeepUntyped(owner, options, "draritix-exception-message-code", exceptionMessageCode);
                        e.Data.AddOrKeepUntyped(owner, options, "draritix-odata-error-message", errorMessages          );

                        e.Data.AddOrKeepUntyped(owner, options, "draritix-exactonline-download-attempt", downloadAttempt);

                        // When ignoreHttpError is true nothing is thrown, whatever the attempt
                        // number. The outputs are reset and the loop runs again until the tenth
                        // attempt, unless a case such as the ignored 403 has already set
                        // retrievalFinished. When it is null or false, the tenth attempt rethrows
                        // and earlier attempts retry.
                        if (ignoreHttpError != true)
                        {
                            if (downloadAttempt >= 10)
                            {
                                // When no replacement exception was built, a bare rethrow keeps
                                // the original stack trace. Either exception then passes through
                                // the outer catch and leaves the method.
                                if (exceptionDecorated is null || exceptionDecorated == e)
                                    throw;

                                throw exceptionDecorated;
                            }
                        }
                        else if (downloadAttempt >= 10)
                        {
                            // An ignored error at the tenth attempt ends the loop instead of
                            // throwing, so the method returns a null document.
                            retrievalFinished = true;
                        }

                        // Outputs are cleared so that a swallowed failure leaves no stale data.
                        // When retrievalFinished was set above, these empty values are what the
                        // caller receives.
                        result                         = null;
                        recordCountRetrieved                 = 0;
                        skipToken                      = null;
                        lastIdentifierRetrieved              = 0;
                        elapsedCumulativeMs                  = 0;
                        timeOnServerMs                       = 0;

                        DraritixTrace.WriteLine(
                            owner,
                            options,
                            $"Ignoring web exception during try #{downloadAttempt:N0} to get data from web service. Going to do another attempt. Exception: {e}",
                            "itgenexl311",
                            naturalKey: naturalKey,
                            partitionCode: partitionCode,
                            loggingLevel: LoggingLevel.Debug);
                    }
                    catch (Exception e)
                    {
                        DraritixTrace.WriteLine(
                            owner,
                            options,
                            $"Exact Online download started at {startTime} failed with generic exception: {e}",
                            "itgenexl312",
                            naturalKey: naturalKey,
                            partitionCode: partitionCode,
                            loggingLevel: LoggingLevel.Debug);

                        throw;
                    }
                }

                // This tail is shared by memory-cache, disk-cache and HTTP results. It runs only
                // when the current attempt set succeeded, and it is outside every retry handler,
                // so its exceptions end the method.
                if (succeeded)
                {
                    if (string.IsNullOrEmpty(xmlData))
                    {
                        throw new DraritixSystemException(
                                            owner,
                                            options,
                                            "itgenexl103",
                                            "The XML data retrieved has no contents.");
                    }

                    // XmlDocument.LoadXml throws XmlException on malformed text. Because that
                    // happens outside the retry handlers, a malformed body is not fetched again.
                    result                     = new XmlDocument();

                    result.LoadXml(xmlData);

                    // Measured from retrievalStartTime, so it spans every attempt. For example,
                    // two failed passes and one success over 12 seconds give 12000.
                    // timeOnServerMs, by contrast, is only this attempt's call time, and it is 0
                    // for cache hits.
                    elapsedCumulativeMs              = (long)(DateTime.UtcNow - retrievalStartTime).TotalMilliseconds;

                    timeOnServerMs                   = timeOnServerCallMs;

                    XmlElement errorElement
                        = FailOnAnswerWithErrors(
                            owner,
                            options,
                            executionStep                  ,
                            result,
                            topic,
                            false,
                            absoluteUrl,
                            partitionCode,
                            tableDefinition,
                            query,
                            out errorMessages,
                            out errorMessageCode,
                            out Exception dataReadException,
                            out long _,
                            out long recordCountWarning,
                            out long recordCountNormal,
                            out long recordCountNoAccess,
                            out long recordCountFatality);

                    // Categories are checked in order: fatal, no-access, normal, then warnings.
                    // The first non-zero category whose ignore check fails throws
                    // dataReadException. For instance, 2 ignored no-access errors and 1 unignored
                    // warning throw at the warning check. When all four counts are zero, nothing
                    // is thrown.
                    if (dataReadException is not null)
                    {
                        if (recordCountFatality != 0)
                        {
                            if (IgnoreFatalityErrors())
                            {
                                DraritixTrace.WriteLine(
                                    owner,
                                    options,
                                    $"Ignore {recordCountFatality:N0} fatal errors in XML.",
                                    "itgenexl313",
                                    naturalKey: naturalKey,
                                    partitionCode: partitionCode,
                                    loggingLevel: LoggingLevel.Debug);
                            }
                            else
                            {
                                throw dataReadException;
                            }
                        }

                        if (recordCountNoAccess != 0)
                        {
                            if (IgnoreNoAccessErrors())
                            {
                                DraritixTrace.WriteLine(
                                    owner,
                                    options,
                                    $"Ignore {recordCountNoAccess:N0} no-access errors in XML.",
                                    "itgenexl314",
                                    naturalKey: naturalKey,
                                    partitionCode: partitionCode,
                                    loggingLevel: LoggingLevel.Debug);
                            }
                            else
                            {
                                throw dataReadException;
                            }
                        }

                        if (recordCountNormal != 0)
                        {
                            if (IgnoreNormalErrors())
                            {
                                DraritixTrace.WriteLine(
                                    owner,
                                    options,
                                    $"Ignore {recordCountNormal:N0} normal errors in XML.",
                                    "itgenexl315",
                                    naturalKey: naturalKey,
                                    partitionCode: partitionCode,
                                    loggingLevel: LoggingLevel.Debug);
                            }
                            else
                            {
                                throw dataReadException;
                            }
                        }

                        if (recordCountWarning != 0)
                        {
                            if (IgnoreWarnings())
                            {
                                DraritixTrace.WriteLine(
                                    owner,
                                    options,
                                    $"Ignore {recordCountWarning:N0} warnings in XML.",
                                    "itgenexl316",
                                    naturalKey: naturalKey,
                                    partitionCode: partitionCode);
                            }
                            else
                            {
                                throw dataReadException;
                            }
                        }
                    }

                    // The element returned by FailOnAnswerWithErrors supplies the record count,
                    // last identifier and skip token. When no element is returned, all three are
                    // set to their empty values, so skipToken is null.
                    if (!(errorElement is null))
                    {
                        RetrieveErrorInfo(
                            owner,
                            options,
                            errorElement ,
                            out recordCountRetrieved,
                            out lastIdentifierRetrieved,
                            out skipToken);
                    }
                    else
                    {
                        recordCountRetrieved           = 0;
                        lastIdentifierRetrieved        = 0;
                        skipToken                      = null;
                    }

                    // A parsed and checked page ends the loop on this attempt, whichever source
                    // supplied it.
                    retrievalFinished          = true;

                    errorMessages              = null;

                    // Store in cache when HTTP request actually executed.
                    if (hasCompletedWithoutError
                        && cacheSettings.StoreAnswerInHttpMemoryCache)
                    {
                        // Headers and return URL come from the statistics built on the HTTP
                        // success path. hasCompletedWithoutError together with succeeded ensures
                        // the stored entry matches the body just fetched.
                        Dictionary<string, string> headers = executionStatistics?.Headers;
                        string returnUrl = executionStatistics?.ReturnUrl;

                        // The memory copy is built with the memory-cache compression level,
                        // separately from the disk copy, which uses its own level.
                        HttpResponseCacheObject httpResponseCacheMemoryObject
                            = new HttpResponseCacheObject(
                                owner,
                                options,
                                xmlData,
                                headers,
                                returnUrl,
                                "GET",
                                null,
                                compressionLevel:                     HttpWorkerConfig.HttpMemoryCacheCompressionLevel,

                                cacheId:                              cacheId,
                                dataContainerId:                      DataContainerId,
                                userLogOnCode:                        GetUserLogOnCode(owner, options),
                                contentType:                          executionStatistics?.ResponseContentType,
                                responseStatus:                       executionStatistics?.ResponseStatusCode,
                                partitionCode:                        partitionCode,
                                naturalKey:                           naturalKey,
                                executionStatistics:                  executionStatistics
                            );

                        MemorizeInHttpMemoryCache(
                            owner, options, executionStep,
                            httpResponseCacheMemoryObject,
                            DataContainerId
                        );
                    }

                    // The disk copy honours the encryption and compression settings. Write
                    // failures are governed by HttpWorkerConfig.HttpDiskCacheIgnoreWriteErrors.
                    if (hasCompletedWithoutError
                        && cacheSettings.StoreAnswerInDiskCache)
                    {
                        // A second cache object is built for disk with
                        // HttpDiskCacheCompressionLevel, so each store gets the compression
                        // configured for it.
                        HttpResponseCacheObject httpResponseCacheDiskObject
                                                = new HttpResponseCacheObject(
                            owner,
                            options,
                            xmlData,
                            executionStatistics?.Headers,
                            executionStatistics?.ReturnUrl,
                            "GET",
                            null,
                            compressionLevel:                     HttpWorkerConfig.HttpDiskCacheCompressionLevel,
                            cacheId:                              cacheId,
                            dataContainerId:                      DataContainerId,
                            userLogOnCode:                        GetUserLogOnCode(owner, options),
                            contentType:                          executionStatistics?.ResponseContentType,
                            responseStatus:                       executionStatistics?.ResponseStatusCode,
                            partitionCode:                        partitionCode,
                            naturalKey:                           naturalKey,
                            executionStatistics:                  executionStatistics
                        );

                        MemorizeInHttpDiskCache(
                            owner,
                            options,
                            executionStep,
                            cacheSettings,
                            httpResponseCacheDiskObject,
                            DataContainerId,
                            cacheSettings.RequireEncryption,
                            HttpWorkerConfig.HttpDiskCacheIgnoreWriteErrors,
                            cacheSettings.Compression,
                            synced:                   true,
                            partitionCode:            partitionCode,
                            queryObject:              tableDefinition,
                            naturalKey:               propertyName
                        );
                    }
                }
            }
            catch (Exception e)
            {
                // Every exception that escapes an attempt is decorated with partition details and
                // rethrown. Nothing is retried from this point; retries come only from the inner
                // handlers swallowing a failure.
                AddPartitionPropertiesToException(owner, options, executionStep, e, partitionCode, tableDefinition, query, parameterList);

                throw;
            }

            // The counter increases after each pass that did not throw. Nine swallowed failures
            // bring it to 10, and the tenth failure is then rethrown or, if ignored, ends the
            // loop.
            downloadAttempt++;
        } while (!retrievalFinished);

        // result is null when a 403 or another ignored error ended the loop. Otherwise it is the
        // loaded document from the last successful pass.
        return result;
    }
}
