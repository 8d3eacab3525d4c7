using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net;
using Draritix.Basics;
using Draritix.Data.Providers.Http;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.OData;

/// <summary>
/// Provides support for requesting and receiving JSON-formatted data over HTTP.
/// </summary>
public abstract partial class JsonProviderFromHttpBase : HttpBasedProvider,
  IJsonConsumingProvider
{
  #region Methods

  /// <summary>
  /// Executes a request using HTTP POST where the data is send as 'application/x-www-form-urlencoded'.
  /// </summary>
  /// <param name="owner">Owning global state object.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="sqlExecutionStep">Optional SQL execution step.</param>
  /// <param name="sessionIOAction">Session I/O action, typically one of READ, INSERT, UPDATE, or DELETE.</param>
  /// <param name="relativeUrl">Full URL (relative to a default schema URL).</param>
  /// <param name="inHeaders">HTTP headers to add.</param>
  /// <param name="postValues">HTTP post values.</param>
  /// <param name="cacheSettings">Caching behavior.</param>
  /// <param name="objectDefinition">The data source definition to be called.</param>
  /// <param name="queryObject">The query object to be used to retrieve the data.</param>
  /// <param name="allowRetryOnConnectionLoss">Indicates whether the query is allowed to be retried on loss of connection.</param>
  /// <param name="parameters">Parameters associated with the query.</param>
  /// <param name="partitionCode">Partition code.</param>
  /// <param name="executionStatistics">Execution statistics of the response, like headers returned.</param>
  /// <param name="oDataErrorProcessingInstructions">To return data typically used for error processing.</param>
  /// <param name="mimeType">MIME type of the returned data, 'application/json' by default.</param>
  /// <param name="authenticate">With or without authentication behind the scenes; with by default.</param>
  /// <param name="preventRetryOnAuthenticationFailure">Set to <c>true</c> to prevent a retry when authentication fails; set to <c>false</c> by default, allowing retries on authentication failures.</param>
  /// <param name="method">The method to use instead of POST.</param>
  /// <param name="callSafeNameOverrule">Un-anonymized name of the call to execute.</param>
  /// <param name="throwExceptionOnNonSuccessfulStatusCode"><c>true</c> when an exception is thrown on non-successful HTTP status codes, <c>false</c> otherwise.</param>
  /// <returns>The body of the response to the query.</returns>
  protected String PostFormUrlEncoded(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep? sqlExecutionStep,
    string sessionIOAction,
    String relativeUrl,
    Dictionary<String, String>? inHeaders,
    Dictionary<String, String>? postValues,
    CacheSettings? cacheSettings,
    ObjectDefinition? objectDefinition,
    QueryObject? queryObject,
    bool allowRetryOnConnectionLoss,
    ParameterList parameters,
    string partitionCode,
    [NotNullWhen(true)] out ExecutionStatistics? executionStatistics,
    out ODataErrorProcessingInstructions? oDataErrorProcessingInstructions,
    String mimeType = "application/json",
    bool authenticate = true,
    bool preventRetryOnAuthenticationFailure = false,
    string? method = null,
    String? callSafeNameOverrule = null,
    bool throwExceptionOnNonSuccessfulStatusCode = true)
  {
    // 'early' is so the 'catch' can indicate what we were doing.
    executionStatistics = null;
    // earlyStage first names the stage and is then overwritten with the encoded form body. The
    // catch therefore logs "init" if encoding itself failed and the full body otherwise.
    string
      earlyStage = "init";

    try
    {
      // Keys and values are URL-encoded separately and joined with '&' in dictionary order. For
      // example, {a: 1, b: 2} becomes a=1&b=2.
      earlyStage =
          StringifyFormat.JoinNull(
          "&",
          postValues?.Select(
            i =>
              HttpHelper.UrlEncode(owner, executionOptions, i.Key) + "=" + HttpHelper.UrlEncode(owner, executionOptions, i.Value)
            )
          );

      // An empty form sends no body at all rather than an empty one.
      Byte[]?
        postData =
            !String.IsNullOrEmpty(earlyStage)
              ? EncodingUtility.Utf8NoBom.GetBytes(earlyStage)
              : null;

      String?
        contentEncoding
          =  null;

      // The fixed content type declares UTF-8, which matches the BOM-less UTF-8 bytes built above.
      return
        HttpWorker.Post
          (
            owner, executionOptions, sqlExecutionStep, this, sessionIOAction, relativeUrl, inHeaders, postData, contentEncoding,
            cacheSettings, objectDefinition, queryObject, allowRetryOnConnectionLoss,
            parameters,
            out executionStatistics,
            out oDataErrorProcessingInstructions,
            mimeType,
            "application/x-www-form-urlencoded; charset=utf-8",
            authenticate,
            preventRetryOnAuthenticationFailure,
            partitionCode,
            method,
            callSafeNameOverrule,
            throwExceptionOnNonSuccessfulStatusCode);
    }
    catch (Exception exception)
    {
      // executionStatistics may still be null when Post throws before filling it; the correlation
      // ids are then left out of these lines.
      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        "An exception occurred during posting a form with URL encoded values.",
        "itgenoda617",
        LoggingLevel.Error,
        remoteCorrelationIds: executionStatistics?.RemoteCorrelationIds,
        providerName: Name
      );

      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"MIME type: {mimeType}",
        "itgenoda618",
        LoggingLevel.Info,
        remoteCorrelationIds: executionStatistics?.RemoteCorrelationIds,
        providerName: Name);

      // The URL and form body can hold sensitive values, so they are written only through the
      // sensitive trace.
      DraritixTrace.WriteSensitiveLine(
        owner,
        executionOptions,
        $"POST URL: {relativeUrl}",
        "itgenoda619",
        LoggingLevel.Info,
        providerName: Name);

      DraritixTrace.WriteSensitiveLine(
        owner,
        executionOptions,
        $"Post URL encoded string = {earlyStage}",
        "itgenoda620",
        LoggingLevel.Info);

      // The request settings are attached to the exception so that handlers further up can see
      // them. The plain throw below keeps the original stack trace.
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-post-form-url-encoded-mime-type", mimeType);
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-post-form-url-encoded-method", method);
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-post-form-url-call-safe-name-overrule", callSafeNameOverrule);
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-post-form-url-relative-url", relativeUrl);
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-post-form-url-allow-retry-on-connection-loss", allowRetryOnConnectionLoss);
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-post-form-url-authenticate", authenticate);
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-post-form-url-prevent-retry-on-authentication-failure", preventRetryOnAuthenticationFailure);
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-post-form-url-partition-code", partitionCode);
      throw;
    }
  } // PostFormUrlEncoded


  /// <summary>
  /// Executes a request using HTTP POST where the data is send as 'multipart/form-data'.
  /// </summary>
  /// <param name="owner">Owning global state object.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="sqlExecutionStep">Optional SQL execution step.</param>
  /// <param name="sessionIOAction">Session I/O action, typically one of READ, INSERT, UPDATE, or DELETE.</param>
  /// <param name="relativeUrl">Full URL (relative to a default schema URL).</param>
  /// <param name="postValues">Data to post.</param>
  /// <param name="cacheSettings">Caching behavior.</param>
  /// <param name="objectDefinition">The data source definition to be called.</param>
  /// <param name="queryObject">The query object to be used to retrieve the data.</param>
  /// <param name="allowRetry">Indicates whether the query is allowed to be retried.</param>
  /// <param name="parameters">Parameters associated with the query.</param>
  /// <param name="executionStatistics">Execution statistics of the response, like headers returned.</param>
  /// <param name="oDataErrorProcessingInstructions">To return data typically used for error processing.</param>
  /// <param name="mimeType">MIME type of the returned data, 'application/json' by default.</param>
  /// <param name="authenticate">With or without authentication behind the scenes; with by default.</param>
  /// <param name="preventRetryOnAuthenticationFailure">Set to <c>true</c> to prevent a retry when authentication fails; set to <c>false</c> by default, allowing retries on authentication failures.</param>
  /// <param name="partitionCode">Partition code.</param>
  /// <param name="method">Optional method to use over POST.</param>
  /// <param name="callSafeNameOverrule">Un-anonymized name of the call to execute.</param>
  /// <returns>The body of the response to the query.</returns>
  protected String PostFormMultipartFormData(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep? sqlExecutionStep,
    string sessionIOAction,
    String relativeUrl,
    Dictionary<String, String>? postValues,
    CacheSettings? cacheSettings,
    ObjectDefinition? objectDefinition,
    QueryObject? queryObject,
    bool allowRetry,
    ParameterList parameters,
    [NotNullWhen(true)] out ExecutionStatistics? executionStatistics,
    out ODataErrorProcessingInstructions? oDataErrorProcessingInstructions,
    String mimeType = "application/json",
    bool authenticate = true,
    bool preventRetryOnAuthenticationFailure = false,
    string? partitionCode = null,
    string? method = null,
    String? callSafeNameOverrule = null)
  {
    // The content type comes from the same Build call as the body because a multipart content type
    // must name the boundary used inside the body. Every value is sent as a text part.
    byte[]
      data =
        MultipartFormData.Build(
          postValues
            .Select(i => MultipartFormDataPart.Text(i.Key, i.Value)),
          out String
            contentType);

    String?
      contentEncoding  =  null;

    // No extra headers are sent; the generated content type is passed separately.
    Dictionary<String, String>?
      headers
        = null;

    return
      HttpWorker.Post(
        owner, executionOptions, sqlExecutionStep, this, sessionIOAction, relativeUrl, headers, data, contentEncoding,
        cacheSettings, objectDefinition, queryObject, allowRetry,
        parameters,
        out executionStatistics,
        out oDataErrorProcessingInstructions,
        mimeType,
        contentType,
        authenticate,
        preventRetryOnAuthenticationFailure,
        partitionCode,
        method,
        callSafeNameOverrule);

  } // PostFormMultipartFormData


  /// <summary>
  /// Executes a request using HTTP POST.
  /// </summary>
  /// <param name="owner">Owning global state object.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="sqlExecutionStep">Optional SQL execution step.</param>
  /// <param name="sessionIOAction">Session I/O action, typically one of READ, INSERT, UPDATE, or DELETE.</param>
  /// <param name="relativeUrl">Full URL (relative to a default schema URL).</param>
  /// <param name="inHeaders">HTTP headers to add.</param>
  /// <param name="postData">Data to post.</param>
  /// <param name="anonymizedPostText">Text representative of the posted data to log</param>
  /// <param name="cacheSettings">Caching behavior.</param>
  /// <param name="objectDefinition">The data source definition to be called.</param>
  /// <param name="queryObject">The query object to be used to retrieve the data.</param>
  /// <param name="allowRetry">Indicates whether the query is allowed to be retried.</param>
  /// <param name="parameters">Parameters associated with the query.</param>
  /// <param name="executionStatistics">Execution statistics of the response, like headers returned.</param>
  /// <param name="oDataErrorProcessingInstructions">To return data typically used for error processing.</param>
  /// <param name="partitionCode">Partition code.</param>
  /// <param name="method">Optional method to use over POST.</param>
  /// <param name="acceptMimeType">Desired response mime type.</param>
  /// <param name="contentType">Mime type of the data to be posted.</param>
  /// <param name="callSafeNameOverrule">Un-anonymized name of the call to execute.</param>
  /// <param name="preventRetryOnAuthenticationFailure">Set to <c>true</c> to prevent a retry when authentication fails.</param>
  /// <param name="publicQueryParameters">Query parameters that are not lost in caching.</param>
  /// <returns>The body of the response to the query.</returns>
  protected T? PostTyped<T>(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep? sqlExecutionStep,
    string sessionIOAction,
    String relativeUrl,
    Dictionary<String, String>? inHeaders,
    Byte[]? postData,
    String? anonymizedPostText,
    CacheSettings? cacheSettings,
    ObjectDefinition? objectDefinition,
    QueryObject? queryObject,
    bool allowRetry,
    ParameterList parameters,
    [NotNullWhen(true)] out ExecutionStatistics? executionStatistics,
    out ODataErrorProcessingInstructions? oDataErrorProcessingInstructions,
    string? partitionCode = null,
    String? method = null,
    string? acceptMimeType = "application/json",
    string? contentType = "application/json; charset=utf-8",
    String? callSafeNameOverrule = null,
    bool preventRetryOnAuthenticationFailure = false,
    string? publicQueryParameters = null
    )
  {
    try
    {
      // Retry settings are read once per call, so configuration changes made during the retries do
      // not affect this call.
      var config = HttpWorkerConfig;

      T
        result
          = default;

      executionStatistics
        = null;
      oDataErrorProcessingInstructions
        = null;

      int
        tryCounter
          = 0;

      Boolean tryAgain = false;

      long
        sleepMs = config.invalidJsonOnPostSleepInitialMs;

      // Computed once outside the loop; it is only used as context for the wait.
      string?
        objectDefinitionFullQualifiedName =
          objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

      // tryAgain works in reverse. The loop runs while it is false, and every path that should end
      // the loop sets it to true: after a successful parse, after a non-OK or empty answer, and
      // just before each rethrow. Only the retry branch sets it back to false.
      while (!tryAgain)
      {
        string?
          json;

        // authenticate is fixed to true here, so this method cannot post without authentication.
        json
          = HttpWorker.Post(
            owner, executionOptions, sqlExecutionStep, this, sessionIOAction, relativeUrl, inHeaders,
            postData, anonymizedPostText, cacheSettings, objectDefinition, queryObject, allowRetry,
            parameters,
            out executionStatistics,
            out oDataErrorProcessingInstructions,
            acceptMimeType,
            contentType,
            authenticate: true,
            preventRetryOnAuthenticationFailure,
            partitionCode,
            method,
            callSafeNameOverrule,
            true,
            publicQueryParameters,
            null) // postDataCacheKey
          ;

        // A missing status counts as OK. Deserialization is skipped only when the JSON is null or
        // the status is explicitly not OK, and in that case the method returns default(T) instead
        // of throwing.
        if (json is not null &&
            (executionStatistics?.ResponseStatusCode ?? System.Net.HttpStatusCode.OK) ==
            System.Net.HttpStatusCode.OK)
        {
          try
          {
            result
              = DeserializeJson<T>(
                owner,
                executionOptions,
                sqlExecutionStep,
                relativeUrl,
                json,
                relativeUrl,
                objectDefinition,
                queryObject,
                partitionCode,
                parameters);

            tryAgain
              = true;
          }
          catch (Exception exception)
            when (IsJsonParseFailure(exception))
          {
            // On READ the malformed answer is evicted whether or not another try follows. The next
            // request then reaches the service instead of getting the same cached text back, and a
            // final failure leaves no bad answer in the cache.
            if (sessionIOAction == "READ")
            {
              HttpWorker.EvictAnswerFromCachesByCacheId(owner, executionOptions, sqlExecutionStep, this,
                cacheSettings, executionStatistics?.CacheKey, objectDefinition, partitionCode, callSafeNameOverrule);
            }

            // Retries happen only for READ, so a write is never sent twice because its answer
            // failed to parse. tryCounter starts at 0 and goes up after each pass. With
            // invalidJsonOnPostMaxTries of 3, the request goes out at most 4 times, with 3 waits
            // in between.
            if (sessionIOAction == "READ" &&
                tryCounter < config.invalidJsonOnPostMaxTries)
            {
              // A new trace id for each retry keeps every logged attempt separately traceable.
              var
                traceId
                  = Guid.NewGuid();

              ((IBasicProviderManager)Manager).HandleUnexpectedException
              (
                owner,
                executionOptions,
                null,
                new DraritixSystemException(
                  owner, executionOptions,
                  "itgenoda338",
                  $"Try again on receiving invalid JSON: try #{tryCounter:N0}, maximum tries {config.invalidJsonOnPostMaxTries:N0}.",
                  null,
                  null,
                  tryCounter.ToString(),
                  exception,
                  false,
                  uid: traceId),
                false,
                null,
                false,
                null,
                LoggingLevel.Error,
                null,
                null,
                null,
                this);

              // Each wait is stretched by a variation factor so that callers which failed at the
              // same moment do not all retry in lockstep.
              ThreadUtility.Sleep(owner, executionOptions, sqlExecutionStep,
                (int) (sleepMs * (1 + HttpWorker.NextTimeVariationOnExceptionFactor())),
                "itgenoda794", "invalid json rate limit odata api", partitionCode, objectDefinitionFullQualifiedName, tryCounter);

              // The base wait grows by the multiplicator and is capped at the maximum. For
              // example, an initial 500 ms, a multiplicator of 2 and a maximum of 4000 ms give
              // base waits of 500, 1000, 2000, 4000 and 4000 ms, each stretched by the variation
              // before sleeping.
              sleepMs
                = (int) (sleepMs * config.invalidJsonOnPostSleepMultiplicator);

              if (sleepMs > config.invalidJsonOnPostSleepMaxMs)
              {
                sleepMs
                  = config.invalidJsonOnPostSleepMaxMs;
              }

              tryAgain
                = false;
            }
            else
            {
              tryAgain = true;
              // The raw JSON is attached before the rethrow so the exception carries the exact
              // text that could not be parsed.
              exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-post-json", json);
              throw;
            }
          }
          catch (Exception exception)
          {
            exception.Data.AddOrKeepUntyped(owner, executionOptions,  "draritix-odata-post-json", json);
            tryAgain = true;
            throw;
          }
        }
        else
        {
          result
            = default;

          tryAgain
            = true;
        }

        // This is logged on every pass that received text, including passes about to be retried,
        // so a retried call shows one line per attempt.
        if (json is not null)
        {
          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Retrieved {json.Length:N0} characters of JSON-formatted data for type '{typeof(T).Name}' from URL '{HttpHelper.AnonymizeUrl(owner, executionOptions, relativeUrl)}'.",
            "itgenoda621",
            LoggingLevel.Info,
            remoteCorrelationIds: executionStatistics?.RemoteCorrelationIds,
            providerName: Name,
            totalBytes: json.Length);
        }

        tryCounter++;
      }

      return
        result;
    }
    catch (Exception exception)
    {
      // Every failure leaving PostTyped gets the URL and partition details added here before it
      // propagates unchanged. This includes the rethrows from the loop, which already carry the
      // JSON.
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-relative-url", relativeUrl);
      AddPartitionPropertiesToException(owner, executionOptions, sqlExecutionStep, exception, partitionCode, objectDefinition, queryObject, parameters);

      throw;
    }
  } // PostTyped                                           


  /// <summary>
  /// Executes a request using HTTP POST with JSON-encoded data and receive back a JSON-encoded response.
  /// </summary>
  /// <param name="owner">Owning global state object.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="sqlExecutionStep">Optional SQL execution step.</param>
  /// <param name="sessionIOAction">Session I/O action, typically one of READ, INSERT, UPDATE, or DELETE.</param>
  /// <param name="relativeUrl">Full URL (relative to a default schema URL).</param>
  /// <param name="postValues">HTTP post values.</param>
  /// <param name="cacheSettings">Caching behavior.</param>
  /// <param name="objectDefinition">The data source definition to be called.</param>
  /// <param name="queryObject">The query object to be used to retrieve the data.</param>
  /// <param name="allowRetry">Indicates whether the query is allowed to be retried.</param>
  /// <param name="parameters">Parameters associated with the query.</param>
  /// <param name="executionStatistics">Execution statistics of the response, like headers returned.</param>
  /// <param name="oDataErrorProcessingInstructions">To return data typically used for error processing.</param>
  /// <param name="mimeType">MIME type of the returned data, 'application/json' by default.</param>
  /// <param name="authenticate">With or without authentication behind the scenes; with by default.</param>
  /// <param name="preventRetryOnAuthenticationFailure">Set to <c>true</c> to prevent a retry when authentication fails; set to <c>false</c> by default, allowing retries on authentication failures.</param>
  /// <param name="partitionCode">Partition code.</param>
  /// <param name="method">The method to use instead of POST.</param>
  /// <param name="callSafeNameOverrule">Un-anonymized name of the call to execute.</param>
  /// <param name="publicQueryParameters">Query parameters that are not lost in caching.</param>
  /// <param name="postDataCacheKey">The name to use for the caching of post data.</param>
  /// <returns>The body of the response to the query.</returns>
  protected String? PostJson(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep? sqlExecutionStep,
    string sessionIOAction,
    String relativeUrl,
    Dictionary<String, Object?>? postValues,
    CacheSettings? cacheSettings,
    ObjectDefinition? objectDefinition,
    QueryObject? queryObject,
    bool allowRetry,
    ParameterList parameters,
    [NotNullWhen(true)] out ExecutionStatistics? executionStatistics,
    out ODataErrorProcessingInstructions? oDataErrorProcessingInstructions,
    String mimeType = "application/json",
    bool authenticate = true,
    bool preventRetryOnAuthenticationFailure = false,
    string? partitionCode = null,
    string? method = null,
    String? callSafeNameOverrule = null,
    string? publicQueryParameters = null,
    string? postDataCacheKey = null)
  {
    // Newtonsoft.Json serializes a null dictionary to the text null. This overload therefore
    // always sends a body, unlike the string overload.
    string?
      postString =
        JsonConvert.SerializeObject(postValues);

    byte[]?
      postData =
        postString is not null
          ? EncodingUtility.Utf8NoBom.GetBytes(postString)
          : null;

    // postString is for anonymized diagnostics, so we can skip it.
    String?
      anonymizedPostText
        = null;

    Dictionary<String, String>?
      headers
        = null;

    return
      HttpWorker.Post(
        owner, executionOptions, sqlExecutionStep, this, sessionIOAction, relativeUrl, headers, postData, anonymizedPostText,
        cacheSettings, objectDefinition, queryObject, allowRetry,
        parameters,
        out executionStatistics,
        out oDataErrorProcessingInstructions,
        mimeType,
        "application/json; charset=utf-8",
        authenticate,
        preventRetryOnAuthenticationFailure,
        partitionCode,
        method,
        callSafeNameOverrule,
        true,
        publicQueryParameters,
        postDataCacheKey);

  } // PostJson


  /// <summary>
  /// Executes a request using HTTP POST with JSON-encoded data and receive back a JSON-encoded response.
  /// </summary>
  /// <param name="owner">Owning global state object.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="sqlExecutionStep">Optional SQL execution step.</param>
  /// <param name="sessionIOAction">Session I/O action, typically one of READ, INSERT, UPDATE, or DELETE.</param>
  /// <param name="relativeUrl">Full URL (relative to a default schema URL).</param>
  /// <param name="postString">HTTP post data.</param>
  /// <param name="cacheSettings">Caching behavior.</param>
  /// <param name="objectDefinition">The data source definition to be called.</param>
  /// <param name="queryObject">The query object to be used to retrieve the data.</param>
  /// <param name="allowRetry">Indicates whether the query is allowed to be retried.</param>
  /// <param name="parameters">Parameters associated with the query.</param>
  /// <param name="executionStatistics">Execution statistics of the response, like headers returned.</param>
  /// <param name="oDataErrorProcessingInstructions">To return data typically used for error processing.</param>
  /// <param name="mimeType">MIME type of the returned data, 'application/json' by default.</param>
  /// <param name="authenticate">With or without authentication behind the scenes; with by default.</param>
  /// <param name="preventRetryOnAuthenticationFailure">Set to <c>true</c> to prevent a retry when authentication fails; set to <c>false</c> by default, allowing retries on authentication failures.</param>
  /// <param name="partitionCode">Partition code or <c>null</c>.</param>
  /// <param name="method">The method to use instead of POST.</param>
  /// <param name="callSafeNameOverrule">Un-anonymized name of the call to execute.</param>
  /// <param name="postDataCacheKey">Key to cache the post data as well or <c>null</c> to not cache it.</param>
  /// <param name="publicQueryParameters">Query parameters that are not lost in caching.</param>
  /// <returns>The body of the response to the query.</returns>
  protected String? PostJson(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep? sqlExecutionStep,
    string sessionIOAction,
    String relativeUrl,
    String? postString,
    CacheSettings? cacheSettings,
    ObjectDefinition? objectDefinition,
    QueryObject? queryObject,
    bool allowRetry,
    ParameterList parameters,
    [NotNullWhen(true)] out ExecutionStatistics? executionStatistics,
    out ODataErrorProcessingInstructions? oDataErrorProcessingInstructions,
    String mimeType = "application/json",
    bool authenticate = true,
    bool preventRetryOnAuthenticationFailure = false,
    string? partitionCode = null,
    string? method = null,
    String? callSafeNameOverrule = null,
    string? postDataCacheKey = null,
    String? publicQueryParameters = null)
  {
    // A null or empty string sends no body rather than an empty JSON document.
    byte[]?
      postData =
        !String.IsNullOrEmpty(postString)
          ? EncodingUtility.Utf8NoBom.GetBytes(postString)
          : null;

    // postString is for anonymized diagnostics, so we can skip it.
    String?
      anonymizedPostText
        = null;

    Dictionary<String, String>?
      headers
        = null;

    return
      HttpWorker.Post(
        owner, executionOptions, sqlExecutionStep, this, sessionIOAction, relativeUrl, headers, postData, anonymizedPostText,
        cacheSettings, objectDefinition, queryObject, allowRetry,
        parameters,
        out executionStatistics,
        out oDataErrorProcessingInstructions,
        mimeType,
        "application/json; charset=utf-8",
        authenticate,
        preventRetryOnAuthenticationFailure,
        partitionCode,
        method,
        callSafeNameOverrule,
        true,
        publicQueryParameters,
        postDataCacheKey);

  } // PostJson


  /// <summary>
  /// Executes a request using HTTP POST with an object that can be serialized to JSON-encoded data and receive back a JSON-encoded response.
  /// </summary>
  /// <param name="owner">Owning global state object.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="sqlExecutionStep">Optional SQL execution step.</param>
  /// <param name="sessionIOAction">Session I/O action, typically one of READ, INSERT, UPDATE, or DELETE.</param>
  /// <param name="relativeUrl">Full URL (relative to a default schema URL).</param>
  /// <param name="postObject">HTTP post typed.</param>
  /// <param name="cacheSettings">Caching behavior.</param>
  /// <param name="allowRetry">Indicates whether the query is allowed to be retried.</param>
  /// <param name="parameters">Parameters associated with the query.</param>
  /// <param name="executionStatistics">Execution statistics of the response, like headers returned.</param>
  /// <param name="oDataErrorProcessingInstructions">To return data typically used for error processing.</param>
  /// <param name="partitionCode">Partition code.</param>
  /// <param name="callSafeNameOverrule">Un-anonymized name of the call to execute.</param>
  /// <param name="contentType">Mime type of the data to be posted.</param>
  /// <returns>The body of the response to the query.</returns>
  protected TResponse? PostTyped<TRequest, TResponse>(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep? sqlExecutionStep,
    string sessionIOAction,
    String relativeUrl,
    TRequest postObject,
    CacheSettings? cacheSettings,
    bool allowRetry,
    ParameterList parameters,
    [NotNullWhen(true)] out ExecutionStatistics? executionStatistics,
    out ODataErrorProcessingInstructions? oDataErrorProcessingInstructions,
    string? partitionCode = null,
    string? callSafeNameOverrule = null,
    string? contentType = null
    )
  {
    executionStatistics
      = null;

    string?
      postString;

    // Only a non-null object is serialized and timed. The logged size counts characters, not the
    // UTF-8 bytes that are actually posted.
    if (postObject != null)
    {
      var
        preparationTimestamp
          = DateTime.UtcNow;

      postString =
        JsonConvert.SerializeObject(postObject);

      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"Serialization of object to JSON-data took {(DateTime.UtcNow - preparationTimestamp).TotalMilliseconds:N0} ms. Serialized size is {postString.Length:N0} characters.",
        "itgenoda622",
        LoggingLevel.Info,
        providerName: Name,
        totalBytes: postString.Length);
    }
    else
    {
      postString
        = null;
    }

    Byte[]?
      postData;

    // An empty serialized string is treated the same as no object, and no body is sent.
    if (!String.IsNullOrEmpty(postString))
    {
      postData =
        EncodingUtility.Utf8NoBom.GetBytes(postString);
    }
    else
    {
      postData
        = null;
    }

    // postString is for anonymized diagnostics, so we can skip it.
    String?
      anonymizedPostText
        = null;

    Dictionary<String, String>?
      inHeaders
        = null;

    // contentType is forwarded as given, so a null here reaches PostTyped as null instead of
    // taking its JSON default. The accept type is fixed to application/json, and no object
    // definition, query object or method is passed on.
    return
        PostTyped<TResponse>(
          owner, executionOptions, sqlExecutionStep, sessionIOAction, relativeUrl, inHeaders, postData, anonymizedPostText,
          cacheSettings, null, null, allowRetry,
          parameters,
          out executionStatistics,
          out oDataErrorProcessingInstructions,
          partitionCode,
          null,
          "application/json",
          contentType,
          callSafeNameOverrule);
  } // PostTyped

  #endregion Methods
} // class JsonProviderFromHttpBase
