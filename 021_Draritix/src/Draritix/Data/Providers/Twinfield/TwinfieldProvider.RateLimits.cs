/*
 * Handles the Twinfield-specific parts of this SOAP and OAuth provider: turning cached JSON
 * response text into objects, putting a bearer token on outgoing requests, mapping known fault and
 * error texts to coded exceptions, and reading credit-based rate-limit headers. Each failure path
 * adds context to Exception.Data under draritix-twinfield-* keys and then rethrows, so the
 * original exception type and stack trace reach the caller. The throughput table and the
 * rate-limit and ray header names are read from static members of the class. DeserializeResponse
 * also evicts the failing entry from the shared HTTP memory cache, so a bad payload is not
 * deserialized again from cache.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;

using App.Discretion;

using Draritix.Basics;
using Draritix.Data.Providers.Soap;

using Microsoft.Net.Http.Headers;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.Twinfield;

/// <summary>
/// Provider for Twinfield.
/// </summary>
public partial class TwinfieldProvider
    : SoapWithOAuthProvider
{
    #region Connectors

    /// <summary>
    /// Returns default(T) for null or empty text. Otherwise it deserializes the text with a fresh
    /// JsonSerializer, traces slow runs, and on any failure removes cacheKey from the shared
    /// response cache before rethrowing.
    /// </summary>
    private T DeserializeResponse<T>(
      GlobalState owner, ExecutionOptions executionOptions
    , string cacheKey, string text)
    {
      // Empty input is not treated as a failure, so the cache entry is kept and the caller gets
      // null for reference types or zero for value types.
      if (string.IsNullOrEmpty(text))
      {
        return default;
      }

      try
      {
        var deserializer   = new JsonSerializer();
        using var reader   = new JsonTextReader(new StringReader(text));
        // The clock starts after the reader is built, so the measured time covers only
        // Deserialize.
        var       startUtc = DateTime.UtcNow;

        T result;

        try
        {
          result = deserializer.Deserialize<T>(reader);
        }
        catch (JsonReaderException jsonReaderException)
        {
          // Only the first 64 characters are searched. Math.Min keeps the count in range, so a
          // 20-character text is searched over all 20. An HTML page is rethrown as a coded,
          // translated exception that keeps the reader error as its inner exception.
          if (text.IndexOf("<html", 0, Math.Min(64, text.Length), StringComparison.OrdinalIgnoreCase) != -1)
          {
            throw new
              DraritixSqlException(owner, executionOptions, "itgentfr074", Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_tfr074_user_message"), Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_tfr074_hint"), innerException: jsonReaderException);
          }
          else
          {
            // Any other JSON syntax error is rethrown unchanged.
            throw;
          }
        }

        var deserializeMs = (DateTime.UtcNow - startUtc).TotalMilliseconds;
        // text is known to be non-empty here, so the fallback to 0 never applies and the size is
        // the character count.
        var payloadSize   = text?.Length                 ?? 0;

        TraceWarningWhenDeserializationSlow(owner, executionOptions, deserializeMs, payloadSize);

        return result;
      }
      catch (Exception exception)
      {
        // This outer catch also receives the HTML exception thrown by the inner catch, so the
        // cache entry is removed on every failure, including the slow-trace call. TryRemove simply
        // returns false when the key is absent.
        HttpFetchAndCacheStatistics.HttpMemoryResponseCache.TryRemove(cacheKey, out _);

        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-deserialize-cache-key", cacheKey);
        // Only a shortened start of the payload is stored, cut at 1024 characters with an
        // ellipsis, to keep the exception data small.
        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-deserialize-payload-start", text?.CutOutWithEllipsis(1024));
        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-deserialize-payload-size", text?.Length ?? 0);

        throw;
      }
    }
    
    #endregion Connectors        

    #region Authentication

    /// <summary>
    /// Adds authentication to provided request.
    /// </summary>
    /// <param name="owner">Owner of the resource.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">SQL execution step calling this command execution.</param>
    /// <param name="request">The request.</param>
    protected override void AddAuthenticationToRequest(
      GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep
    , IDraritixHttpRequest request)
    {
      // This check sits outside the try block, so the catch below can read request.RequestUri
      // without a null request.
      if (request == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgentfr075", @"Missing web request to add authentication to.");
      }

      try
      {
        // The token is checked in a fixed order, each step with its own code: missing token, then
        // empty token value, then wrong token type. Only a non-empty access token reaches the
        // header.
        var oauthToken = GetOAuthToken(owner, executionOptions);

        if (oauthToken == null)
        {
          throw
            new DraritixSystemException(owner, executionOptions, "itgentfr044", @"The OAuth token value is missing for adding it to the HTTP request.", @"Please set the OAuth token first.", url: request.RequestUri?.ToString());
        }

        if (string.IsNullOrEmpty(oauthToken.TokenValue))
        {
          var result =
            new DraritixSystemException(owner, executionOptions, "itgentfr036", @"The OAuth access token is not available for adding it to the HTTP request.", url: request.RequestUri?.ToString());

          // The expiry becomes a fixed-width 17-digit stamp down to milliseconds. It is null when
          // no expiry is set.
          result.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-add-expires-utc", oauthToken.ExpiresUtc?.ToString(@"yyyyMMddHHmmssfff"));
          result.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-add-redirect-uri", oauthToken.RedirectUri);
          result.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-add-type-description", oauthToken.Type.Description);

          throw
            result;
        }

        // An authorization code still has to be exchanged for an access token, so it cannot be
        // sent as a bearer value.
        if (oauthToken.Type == OAuthTokenType.AuthorizationCode)
        {
          var result =
            new DraritixSystemException(owner, executionOptions, "itgentfr040", @"The OAuth token is an authorization code instead of an access code.");

          result.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-add-expires-utc", oauthToken.ExpiresUtc?.ToString(@"yyyyMMddHHmmssfff"));
          result.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-add-redirect-uri", oauthToken.RedirectUri);

          throw
            result;
        }

        var authValue =
          $"Bearer {oauthToken.TokenValue}";

        request.Headers.Add(HeaderNames.Authorization, authValue);
      }
      catch (Exception exception)
      {
        // Every failure is tagged with the request URL, including failures raised inside
        // GetOAuthToken.
        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-add-auth-url", request.RequestUri?.ToString());

        throw;
      }
    }

    #endregion Authentication

    #region Task processing

    /// <summary>
    /// Delay before request when required; none for this provider.
    /// </summary>
    protected override double DelayBeforeRequestWhenRequired(GlobalState owner, ExecutionOptions executionOptions
                                                           , SqlExecutionStep sqlExecutionStep, string url, string partitionCode, ObjectDefinition objectDefinition)
    {
      // Always zero, whatever the partition, URL or object, so no wait is inserted before any
      // request from this provider.
      return 0d;
    }

    #endregion Task processing    

    #region SOAP

    /// <summary>
    /// Specific SOAP error extraction.
    /// </summary>
    protected override SoapError ExtractSoapErrorFromText(
      GlobalState owner, ExecutionOptions executionOptions, string text, string partitionCode
    , DateTime webRequestStartUtc)
    {
      // The base class parses the fault. This override only reclassifies recognized faults by
      // replacing FaultCode with an internal code and setting IsHandled. Unrecognized faults are
      // returned exactly as the base parsed them.
      var result =
        base.ExtractSoapErrorFromText(owner, executionOptions, text, partitionCode, webRequestStartUtc);

      // Null means the base found no SOAP fault in the text.
      if (result == null)
      {
        return
          result;
      }

      if (result.FaultCode == "soap:Receiver")
      {
        // The IsNullOrEmpty check comes first, so the later StartsWith calls never run on a null
        // message.
        if (string.IsNullOrEmpty(result.FaultMessage))
        {
          result.FaultCode =
            "itgentfr214";
          result.IsHandled = true;
        }
        else if (result.FaultMessage ==
                 "Server was unable to process request. ---> Invalid name character in 'http://www.twinfield.com/_Unexpected'.")
        {
          result.FaultCode =
            "itgentfr091";
          result.IsHandled = true;
        }
        else if (result.FaultMessage.StartsWith("Server was unable to process request. ---> Value cannot be null."))
        {
          result.FaultCode =
            "itgentfr215";
          result.IsHandled = true;
        }
        else if (result.FaultMessage.StartsWith(
                     "Server was unable to process request. ---> Connection info not found for organisation code"))
        {
          result.FaultCode =
            "itgentfr216";
          result.IsHandled = true;
        }
      }
      else if (result.FaultCode == "soap:Sender")
      {
        // Sender faults must match exactly. A null message or any other text matches no case and
        // stays unhandled.
        switch (result.FaultMessage)
        {
          // This Dutch message says access is denied because the company is missing from the
          // request header. The code depends on whether the caller supplied a partition: an empty
          // partitionCode gets one code and a set one gets another.
          case "Toegang geweigerd. Company ontbreekt in request header.":
            if (string.IsNullOrEmpty(partitionCode))
            {
              result.FaultCode =
                "itgentfr180";
            }
            else
            {
              result.FaultCode =
                "itgentfr092";
            }

            result.IsHandled = true;

            break;

          case "Access denied. Token invalid.":
            {
              result.FaultCode =
                "itgentfr093";
              result.IsHandled = true;

              break;
            }
        }
      }

      return result;
    }

    /// <summary>
    /// Gets the SOAP error.
    /// </summary>
    /// <param name="owner">Owner of the resource.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">Context of the statement being executed.</param>
    /// <param name="htmlText">The HTML text.</param>
    /// <param name="responseHeaders">HTTP headers of the service response.</param>
    /// <param name="ignore">When set to <c>true</c> [ignore].</param>
    /// <param name="webRequestStartUtc">Start of the webrequest in UTC.</param>
    public override DraritixSqlException
      GetSoapErrorFromPlainHtml(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep
                              , ParameterList parameters, string htmlText, WebHeaderCollection responseHeaders
                              , ObjectDefinition objectDefinition, string partitionCode, DateTime webRequestStartUtc
                              , out bool ignore, out SoapError soapError)
    {
      try
      {
        // Whole-body exact matches only, so any difference in spacing falls through to the base.
        // Each matched case returns without calling the base, with ignore set to false and no SOAP
        // error.
        switch (htmlText)
        {
          case "{\"error\":\"invalid_client\"}":
            {
              ignore    = false;
              soapError = null;

              return new
                DraritixSqlException(owner, executionOptions, "itgentfr090", Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_tfr090_user_message"), Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_tfr090_hint"), partitionCode: partitionCode);
            }

          case "{ \"statusCode\": 404, \"message\": \"Resource not found\" }":
            {
              ignore    = false;
              soapError = null;

              return
                new
                  DraritixSqlException(owner, executionOptions, "itgentfr096", Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_tfr096_user_message"), partitionCode: partitionCode);
            }

          case "{\"error\":\"invalid_request\"}":
            {
              ignore    = false;
              soapError = null;

              return
                new
                  DraritixSqlException(owner, executionOptions, "itgentfr097", Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_tfr097_user_message"), partitionCode: partitionCode);
            }
        }

        // For every other text, the base class decides ignore and soapError and builds the
        // exception.
        var result =
          base.GetSoapErrorFromPlainHtml(owner, executionOptions, sqlExecutionStep, parameters, htmlText, responseHeaders
                                       , objectDefinition
                                       , partitionCode, webRequestStartUtc, out ignore, out soapError);

        // Only s:Client faults whose detail contains a BudgetNotFound code are upgraded. ignore is
        // forced to false even if the base set it to true, and the base result is kept as the
        // inner exception.
        if (soapError?.FaultCode == @"s:Client")
        {
          // A null FaultDetail yields null, which ?? false turns into no match.
          if (soapError.FaultDetail?.Contains(@"<Code>BudgetNotFound</Code>") ?? false)
          {
            // Fatal in context.
            ignore = false;

            return
              new
                DraritixSqlException(owner, executionOptions, "itgentfr249", Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_tfr249_user_message"), partitionCode: partitionCode, innerException: result);
          }
        }

        return result;
      }
      catch (Exception exception)
      {
        // Failures while classifying are tagged with the raw text, partition, request start time
        // and table name. The out parameters do not matter on this path because the method throws.
        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-get-error-html", htmlText);
        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-get-error-partition", partitionCode);
        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-get-error-start-utc", webRequestStartUtc.ToString("yyyyMMddHHmmssfff"));
        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-get-error-table-name", objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));

        throw;
      }
    }

    #endregion SOAP

    #region API throughput

    /// <summary>
    /// Lazily built definitions per partition.
    /// </summary>
    private static readonly Lazy<Dictionary<string, EntityDefinition>> partitionThroughputsLazy;

    /// <summary>
    /// Definitions per partition.
    /// </summary>
    private static Dictionary<string, EntityDefinition> PartitionThroughputs => partitionThroughputsLazy.Value;

    /// <summary>
    /// Static Twinfield Office Online Cloud throughput.
    /// </summary>
    public static StaticThroughputTable StaticThroughputOfTwinfieldProvider => ThroughputTableHolder.ThroughputTable;

    /// <summary>
    /// Provider-specific throughput.
    /// </summary>
    public override StaticThroughputTable StaticThroughput => StaticThroughputOfTwinfieldProvider;

    #endregion API throughput

    #region API rate-limiting

    /// <summary>
    /// Reads Twinfield's rate limit headers of a call made by this provider.
    /// </summary>
    protected override RateLimitInfo GetRateLimitInfo(GlobalState owner, ExecutionOptions executionOptions
                                                    , string partitionCode
                                                    , Dictionary<string, string> headers
                                                    , ObjectDefinition objectDefinition
                                                    , string remoteCorrelationIds)
    {
      // Without headers, the result carries only owner and options, with no credit figures.
      if (headers == null)
      {
        return new RateLimitInfo(owner, executionOptions);
      }

      // The three credit headers are read as numbers: the per-minute limit, the credits remaining
      // and the credits charged for this call.
      var creditsPerMinuteLimit  = HttpHelperExtended.GetHeaderLong(owner, executionOptions, headers, RateLimitLimitHeader);
      var creditsRemaining       = HttpHelperExtended.GetHeaderLong(owner, executionOptions, headers, RateLimitRemainingHeader);
      var creditsChargedThisCall = HttpHelperExtended.GetHeaderLong(owner, executionOptions, headers, RateLimitCreditedHeader);

      // The arguments are positional. The charge goes in the first value slot and the limit and
      // remaining count go in the eighth and ninth slots, so swapping them would misreport
      // throttling. All other slots stay null.
      return new RateLimitInfo(owner, executionOptions
                             , creditsChargedThisCall
                             , null, null, null
                             , null, null
                             , null
                             , creditsPerMinuteLimit, creditsRemaining
                             , null
                             , null
                             , null
                             , null
                             , partitionCode, objectDefinition, remoteCorrelationIds);
    }

    /// <summary>
    /// Reads a non-negative whole number of seconds header from a Twinfield API response.
    /// Malformed values are traced and ignored.
    /// </summary>
    private static long? GetRetryAfterSeconds(GlobalState owner, ExecutionOptions executionOptions, HttpWebResponsePayload response
                                            , string headerName
                                            , string partitionCode, string fullQualifiedTableName)
    {
      // A null response or a missing header gives null through the null-conditional call and the
      // check below.
      var stringValue = response?.GetResponseHeader(headerName);

      if (string.IsNullOrEmpty(stringValue))
      {
        return null;
      }

      // Invariant integer parsing accepts "30" and allows surrounding whitespace and a sign. Text
      // such as "1.5", or the HTTP-date form that Retry-After may carry, fails here, is traced as
      // a warning and yields null.
      if (!long.TryParse(stringValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out var longValue))
      {
        DraritixTrace.WriteLine(owner, executionOptions, $@"Twinfield answered header '{headerName}' with '{stringValue}', which is not a whole number of seconds.", "itgentfr295", LoggingLevel.Warning, null, headerName, null, null, null, null, fullQualifiedTableName, partitionCode);

        return null;
      }

      // A parsed negative value such as "-5" yields null. Zero is returned as 0.
      return longValue is < 0 ? null : longValue;
    }

    /// <summary>
    /// Gets the X-RateLimit info log for a response payload, e.g., " (limit 300 credits per minute, 95 left, 3 charged for this call)". Empty when nothing was reported.
    /// </summary>
    private static string GetRateLimitSuffix(HttpWebResponsePayload response)
    {
      if (response == null)
      {
        return string.Empty;
      }

      var limit     = response.GetResponseHeader(RateLimitLimitHeader);
      var remaining = response.GetResponseHeader(RateLimitRemainingHeader);
      var credited  = response.GetResponseHeader(RateLimitCreditedHeader);

      // Empty is returned only when all three headers are absent or empty. Otherwise each missing
      // value prints as "?": limit "300", remaining absent and charge "3" gives " (limit 300
      // credits per minute, ? left, 3 charged for this call)".
      if (string.IsNullOrEmpty(limit)     &&
          string.IsNullOrEmpty(remaining) &&
          string.IsNullOrEmpty(credited))
      {
        return string.Empty;
      }

      // The leading space lets callers append the suffix straight to a log message. An
      // empty-string header prints as empty rather than "?", because ?? replaces only null.
      return $" (limit {limit ?? "?"} credits per minute, {remaining ?? "?"} left, {credited ?? "?"} charged for this call)";
    }

    /// <summary>
    /// Twinfield's request ray identifier, the recognizable ID support can be given to track down a specific call.
    /// </summary>
    public override string GetRemoteCorrelationIds(GlobalState owner, ExecutionOptions executionOptions
                                                 , Dictionary<string, string> httpHeaders)
    {
      // A null dictionary makes the conditional call yield null, and "is true" turns that into
      // false, so the result is null. A present header gives "ray: " followed by its value.
      return httpHeaders?.TryGetValue(CloudflareRayHeader, out var ray) is true
               ? $"ray: {ray}"
               : null;
    }

    #endregion API rate-limiting                    
}
