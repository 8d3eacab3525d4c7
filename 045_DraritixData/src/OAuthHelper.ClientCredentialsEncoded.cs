/*
 * Obtains an OAuth access token with the client-credentials grant. It checks the client ID, secret
 * and token URL, posts them as a JSON body to the token URL, and parses the JSON reply into a
 * tuple: token, refresh token, raw answer, start time and all reply properties. The HTTP call runs
 * inside a tracing activity. When disk or trace logging is requested, a native call log entry is
 * written on success, on a DraritixHttpException that is classified into a SQL exception, or on
 * any other failure, all sharing one UUID. Any exception leaving the method gets the client ID,
 * scope and secret/URL lengths added to its Data before being rethrown.
 */
using Draritix.Basics;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace Draritix.Data;

/// <summary>
/// Basic OAuth handling helper functions.
/// </summary>
public static partial class OAuthHelper
{
  /// <summary>
  /// Matches the values of secret parameters in a form-encoded payload.
  /// </summary>
  private static readonly Regex FormEncodedSecretValuesRegex = new Regex("(?<=(?:^|&)(?:client_secret|refresh_token|access_token|id_token|assertion|password|code_verifier|code)=)[^&]*", RegexOptions.IgnoreCase | RegexOptions.Compiled);

  /// <summary>
  /// Matches the values of token and client secret properties in a JSON payload.
  /// </summary>
  private static readonly Regex JsonSecretValuesRegex = new Regex("(?<=\"(?:access_token|refresh_token|id_token|token|client_secret)\"\\s*:\\s*\")[^\"]*", RegexOptions.IgnoreCase | RegexOptions.Compiled);

  /// <summary>
  /// Exchanges OAuth client credentials for an access token.
  /// </summary>
  /// <param name="owner">A reference to the global state.</param>
  /// <param name="executionOptions">A reference to the execution options.</param>
  /// <param name="providerName">The provider name.</param>
  /// <param name="dataContainerAlias">The data container alias.</param>
  /// <param name="clientId">The OAuth client ID.</param>
  /// <param name="clientSecret">The OAuth client secret.</param>
  /// <param name="tokenUrl">The volatile OAuth token URL.</param>
  /// <param name="scope">The OAuth scope, for example `https://graph.microsoft.com/.default`.</param>
  /// <param name="userLogOnCode">The user log on code.</param>
  /// <param name="logNativeCallsToDisk">Should the native call be logged to LocalApplicationData?</param>
  /// <param name="logNativeCallsToTrace">Should the native call be logged to the trace?</param>
  /// <param name="logNativeCallsToDiskFileNamePath">The file path and name to use for logging native calls to disk.</param>
  /// <param name="manager">A reference to the provider manager.</param>
  /// <param name="sqlExecutionStep">A reference to the SQL execution step.</param>
  public static (string, string, string, DateTime, Dictionary<string, object>) ExchangeOAuthClientCredentialsForAccessTokenEncoded(
    GlobalState        owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    IProviderManager   manager,
    string             providerName,
    string             dataContainerAlias,
    string             clientId,
    string             clientSecret,
    string             tokenUrl,
    string             scope,
    string             userLogOnCode,
    bool               logNativeCallsToDisk,
    bool               logNativeCallsToTrace,
    string             logNativeCallsToDiskFileNamePath
  )
  {
    // These three strings and the status code below only receive out values from the HttpHelper
    // calls; none of them is part of the returned tuple.
    string responseHeadersUserFriendlyString;
    string httpRequestHeadersUserFriendlyString;
    string debugInformation;
    HttpStatusCode? httpStatusCode;

    /*
     * Validation phase.
     */
    try
    {
      // The checks run in a fixed order: secret, token URL, then client ID. Only the first failing
      // one is reported, each with its own message code.
      if (string.IsNullOrEmpty(clientSecret))
      {
        throw
          new ValidationException(
            owner,
            executionOptions,
            "itgenoah081",
            Translations.GetTranslationOfKey(
              owner,
              executionOptions,
              "fenladex_sql_oah081_msg"));
      }

      // A secret of 5 characters or fewer is rejected, so at least 6 are needed. The message
      // carries only the length, never the secret itself.
      if (clientSecret.Length <= 5)
      {
        throw
          new ValidationException(
            owner,
            executionOptions,
            "itgenoah082",
            Translations.GetTranslationOfKey(
              owner,
              executionOptions,
              "fenladex_sql_oah082_msg_par1")
           .FormatSafe(clientSecret.Length));
      }

      // An empty or null token URL fails here, before the length check below could dereference it.
      if (string.IsNullOrEmpty(tokenUrl))
      {
        throw
          new ValidationException(
            owner,
            executionOptions,
            "itgenoah083",
            Translations.GetTranslationOfKey(
              owner,
              executionOptions,
              "fenladex_sql_oah083_msg"));
      }

      if (tokenUrl.Length <= 12)
      {
        throw
          new ValidationException(
            owner,
            executionOptions,
            "itgenoah084",
            Translations.GetTranslationOfKey(
              owner,
              executionOptions,
              "fenladex_sql_oah084_msg_par2")
           .FormatSafe(tokenUrl.Length, 12));
      }

      if (string.IsNullOrEmpty(clientId))
      {
        throw
          new ValidationException(
            owner,
            executionOptions,
            "itgenoah085",
            Translations.GetTranslationOfKey(
              owner,
              executionOptions,
              "fenladex_sql_oah085_msg"));
      }

      // Client IDs of 4 characters or fewer are rejected, so a 5-character ID is the shortest
      // accepted.
      if (clientId.Length <= 4)
      {
        throw
          new ValidationException(
            owner,
            executionOptions,
            "itgenoah086",
            Translations.GetTranslationOfKey(
              owner,
              executionOptions,
              "fenladex_sql_oah086_msg")
           .FormatSafe(clientId.Length));
      }

      /*
       * Execution phase.
       */

      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"Retrieve access token using client credentials from OAuth URL '{HttpHelper.AnonymizeUrl(owner, executionOptions, tokenUrl, false)}' using client ID '{clientId}'.",
        "itgenoah087",
        LoggingLevel.Info,
        LoggingTags: LoggingTags.OAuthTags);

      // A capacity of 4 fits the most entries that can be added: grant_type, client_id,
      // client_secret and the optional scope.
      Dictionary<string, string> nameValuePairs = new Dictionary<string, string>(4);

      nameValuePairs.AddSafe(owner, executionOptions, "grant_type"   , "client_credentials");
      nameValuePairs.AddSafe(owner, executionOptions, "client_id"    , clientId);
      nameValuePairs.AddSafe(owner, executionOptions, "client_secret", clientSecret);

      // Scope is sent only when given. A null or empty scope leaves the key out of the body
      // entirely instead of sending an empty value.
      if (!string.IsNullOrEmpty(scope))
      {
        nameValuePairs.AddSafe(owner, executionOptions, "scope"        , scope);
      }

      // Despite the method's name, the parameters are serialized as a JSON object, not
      // form-encoded. This matches the application/json content type set on the request.
      var body                        = JsonConvert.SerializeObject(nameValuePairs);
      var bodyBytes                   = Encoding.UTF8.GetBytes(body);

      var request = HttpHelper
                   .GetHttpPostRequest(
                     owner,
                     executionOptions,
                     null,
                     tokenUrl,
                     null,
                     null,
                     100000,
                     100000,
                     null,
                     false,
                     "application/json",
                     "POST",
                     null);

      // The length is set from the UTF-8 byte count rather than the string length, because
      // non-ASCII characters in the ID, secret or scope take more than one byte.
      request.ContentLength = bodyBytes.Length;

      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        "Get OAuth access_token on '" + tokenUrl + "'.",
        "itgenoah088",
        LoggingLevel.Info,
        LoggingTags: LoggingTags.OAuthTags);

      // Captured before the body is written, so logged durations include sending the request. The
      // same value is returned as the token's valid-from time.
      var startedAt = DateTime.UtcNow;

      /*
       * Write the request parameters for the body to the request stream.
       */
      using (var stream = request.GetRequestStream(owner, executionOptions))
      {
        stream.Write(bodyBytes, 0, bodyBytes.Length);
      }

      // The native call is logged when disk or trace logging is on; NativeCallLogger writes to
      // each target whose flag is set.
      var nativeCallLogToDiskRequested  =    logNativeCallsToDisk
                                           | logNativeCallsToTrace;
      // This name prefixes every completion code written to the native call log, for example
      // "ExchangeOAuthClientCredentialsForAccessTokenEncoded-success".
      var initiator = "ExchangeOAuthClientCredentialsForAccessTokenEncoded";

      // A single UUID is created per call and used by whichever log entry is written, so the entry
      // can be tied to this exchange.
      var nativeCallLogUuid             = Uuid7Utility.CreateNew();
      // The request body is masked once and reused for every log entry; the JSON pattern covers
      // client_secret as well as the token fields.
      var httpRequestContent            = AnonymizeTokens(body);
      // Guards against a second log entry for the same call: the success path and the
      // DraritixHttpException path set it, so the outer catch logs only failures that neither of
      // them recorded.
      var loggedToDisk = false;

      string answer;

      try
      {
        // The activity may be null, which is why every use below goes through the null-conditional
        // operator. The finally block closes it on every exit path.
        var httpActivity = executionOptions
                          .StartActivityLocked(owner, "OAuth Client Credentials for Roller Access Token", "request", "http", null, "itgenoah107");

        httpActivity?.SetLabel("nk", tokenUrl);

        try
        {
          // Two catch clauses sit on this try. An exception thrown from the DraritixHttpException
          // handler is not caught by the sibling Exception handler; it goes straight to the outer
          // catch.
          try
          {
            // Disposing the response at the end of the using block releases the connection after
            // the answer has been read and logged.
            using (var webResponse = request.GetResponse(owner, executionOptions))
            {
              var completedAt = DateTime.UtcNow;

              answer = HttpHelper
                      .GetUncompressedAnswer(
                        owner,
                        executionOptions,
                        webResponse,
                        30000,
                        out responseHeadersUserFriendlyString,
                        out httpRequestHeadersUserFriendlyString,
                        out httpStatusCode);

              // Only on success is the real response body logged, passed through AnonymizeTokens
              // so tokens in the reply are masked the same way as the request.
              if (nativeCallLogToDiskRequested)
              {
                var completionCode = $"{initiator}" + "-" + "success";

                var httpStatus = HttpHelper
                                .GetHttpGetWebResponseStatusCode(
                                  owner,
                                  executionOptions,
                                  webResponse);

                var httpRequestHeaders  = HttpHelper.GetHttpRequestHeadersUserFriendlyString(owner, executionOptions, request);
                var httpResponseHeaders = HttpHelper.GetHttpResponseHeadersUserFriendlyString(owner, executionOptions, webResponse);
                var httpRequestMethod   = HttpHelper.GetHttpRequestMethod(owner, executionOptions, request);

                NativeCallLogger.Log(
                     owner,
                     executionOptions,
                     sqlExecutionStep,

                     nativeCallLogUuid,
                     "itgenoah089",
                     CallDirection.Inbound,
                     tokenUrl,
                     startedAt,
                     completedAt,
                     httpRequestMethod,
                     $"{httpStatus}",
                     AnonymizeTokens(answer),
                     httpRequestContent,
                     httpRequestHeaders,
                     httpResponseHeaders,
                     null,
                     null,
                     initiator,
                     null,
                     httpRequestContent,
                     AnonymizeTokens(answer),
                     completionCode,
                     true,
                     null,
                     userLogOnCode,
                     logNativeCallsToDisk,
                     logNativeCallsToTrace,
                     logNativeCallsToDiskFileNamePath);

                // Setting the flag here stops the outer catch from adding a failure entry if
                // something throws after this successful log, for instance while the response is
                // disposed.
                loggedToDisk = true;
              }
            }
          }
          catch (DraritixHttpException iex)
          {
            // A separate completion time is taken for the failure log. The shared startedAt still
            // marks when the request began.
            var completedAt = DateTime.UtcNow;

            httpActivity
               ?.CaptureException(owner, executionOptions, iex);

            string completionCode;
            string responseHeadersUserFriendlyString2;
            string debugInformation2;

            // The transport failure is translated to see whether an HTTP response payload exists.
            // The branch below depends on whether that payload has a status code.
            var httpException =
              HttpHelper
               .TryTranslateTransportFailure(
                 owner,
                 executionOptions,
                 iex);

            // With a status code, the completion code, response headers and debug information all
            // come from the payload. GetDebugInformation also fills debugInformation and
            // httpStatusCode through out parameters.
            if (httpException is not null
             && httpException.ResponsePayload?.StatusCode != null)
            {
              var httpStatus = HttpHelper
                              .GetHttpGetWebResponseStatusCode(
                                owner,
                                executionOptions,
                                httpException.ResponsePayload);

              responseHeadersUserFriendlyString2 = HttpHelper
                                                  .GetHttpResponseHeadersUserFriendlyString(
                                                    owner,
                                                    executionOptions,
                                                    httpException.ResponsePayload);

              completionCode = HttpHelper
                              .GetHttpResponseMessageCode(
                                owner,
                                executionOptions,
                                httpException.ResponsePayload.StatusCode);

              debugInformation2 = HttpHelper
                                 .GetDebugInformation(
                                   owner,
                                   executionOptions,
                                   null,
                                   httpException.ResponsePayload,
                                   null,
                                   true,
                                   out debugInformation,
                                   out httpStatusCode);
            }
            else
            {
              // Without a payload, there are no headers or debug text to report. The completion
              // code is chosen from the transport status instead.
              responseHeadersUserFriendlyString2 = null;
              debugInformation = null;
              debugInformation2 = null;

              switch (iex.TransportStatus)
              {
                // A timeout maps to itgenoah091. The trace message reports the request's own
                // Timeout value in milliseconds.
                case WebExceptionStatus.Timeout:
                  var timeoutMilliSecs = request.Timeout;

                  DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Web server gateway timeout error without HTTP payload occurred at {startedAt} UTC when executing OAuth request (timeout {timeoutMilliSecs:N0} ms):",
                    "itgenoah090",
                    LoggingLevel.Warning,
                    timeoutMs: timeoutMilliSecs,
                    LoggingTags: LoggingTags.OAuthTags);

                  completionCode = "itgenoah091";
                  break;
                // A keep-alive failure maps to itgenoah093.
                case WebExceptionStatus.KeepAliveFailure:
                  DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Web server keep alive failure without HTTP payload occurred at {startedAt} UTC when executing OAuth request:",
                    "itgenoah092",
                    LoggingLevel.Warning,
                    LoggingTags: LoggingTags.OAuthTags);

                  completionCode = "itgenoah093";
                  break;
                // Every other transport status, including ones unrelated to server errors, maps to
                // itgenoah095.
                default:
                  DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Web server internal server error without HTTP payload occurred at {startedAt} UTC when executing OAuth request. No payload.",
                    "itgenoah094",
                    LoggingLevel.Warning,
                    LoggingTags: LoggingTags.OAuthTags);

                  completionCode = "itgenoah095";
                  break;
              }
            }

            // The completion code and any debug text are handed to ClassifyOAuthException. Its
            // result is both used for the log code and thrown, replacing the original
            // DraritixHttpException.
            var sqlException = ClassifyOAuthException(
                owner,
                executionOptions,
                sqlExecutionStep,
                manager,
                providerName,
                dataContainerAlias,
                completionCode,
                iex,
                debugInformation,
                debugInformation2,
                null,
                false);

            if (!loggedToDisk
             && nativeCallLogToDiskRequested)
            {
              // The code gets an "exception2" marker, distinguishing this classified HTTP failure
              // from the outer "exception1" entries. The message code comes from the classified
              // exception, with itgenoah096 passed to GetMessageCode.
              var logCompletionCode = $"{initiator}" + "-" + "exception2-" + sqlException.GetMessageCode(owner, executionOptions, "itgenoah096");

              var httpRequestHeaders = HttpHelper.GetHttpRequestHeadersUserFriendlyString(
                                         owner,
                                         executionOptions,
                                         request);
              var httpRequestMethod   = HttpHelper
                                       .GetHttpRequestMethod(
                                         owner,
                                         executionOptions,
                                         request);

              NativeCallLogger.Log(
                   owner,
                   executionOptions,
                   sqlExecutionStep,

                   nativeCallLogUuid,
                   "itgenoah097",
                   CallDirection.Inbound,
                   tokenUrl,
                   startedAt,
                   completedAt,
                   httpRequestMethod,
                   null,
                   debugInformation,
                   httpRequestContent,
                   httpRequestHeaders,
                   responseHeadersUserFriendlyString2,
                   null,
                   null,
                   initiator,
                   null,
                   httpRequestContent,
                   debugInformation,
                   logCompletionCode,
                   false,
                   null,
                   userLogOnCode,
                   logNativeCallsToDisk,
                   logNativeCallsToTrace,
                   logNativeCallsToDiskFileNamePath,
                   null,
                   iex);

              loggedToDisk = true;
            }

            // Rethrowing the classified exception sends it to the outer catch. There, loggedToDisk
            // prevents a second entry when logging ran here.
            throw
              sqlException;
          }
          catch (Exception ex)
          {
            // Other exceptions are recorded on the activity and rethrown unchanged, so the outer
            // catch can log them.
            httpActivity
               ?.CaptureException(owner, executionOptions, ex);

            throw;
          }
        }
        finally
        {
          // Runs on success and on every failure, so the activity span is always ended even when
          // an exception propagates.
          executionOptions.EndActivitySpanLocked(owner, httpActivity);
        }
      }
      catch (Exception ex)
      {
        // Marks when the failure reached this handler; it becomes the completion time of the
        // failure log entry.
        var failureAt = DateTime.UtcNow;

        // This logs failures that neither earlier path recorded. It includes errors while reading
        // the response and exceptions other than DraritixHttpException, as well as
        // DraritixHttpException failures when the inner path did not log.
        if (nativeCallLogToDiskRequested
         && !loggedToDisk)
        {
          // No response body is available here, so null is logged as the response content.
          string responseContent = null;
          var logCompletionCode = $"{initiator}" + "-" + "exception1-" + ex.GetMessageCode(owner, executionOptions, "itgenoah098");

          var httpRequestHeaders = HttpHelper.GetHttpRequestHeadersUserFriendlyString(
                                     owner,
                                     executionOptions,
                                     request);
          var httpRequestMethod = HttpHelper
                                 .GetHttpRequestMethod(
                                   owner,
                                   executionOptions,
                                   request);

          NativeCallLogger.Log(
              owner,
              executionOptions,
              sqlExecutionStep,

              nativeCallLogUuid,
              "itgenoah099",
              CallDirection.Inbound,
              tokenUrl,
              startedAt,
              failureAt,
              httpRequestMethod,
              null,
              responseContent,
              httpRequestContent,
              httpRequestHeaders,
              null,
              null,
              null,
              initiator,
              null,
              httpRequestContent,
              responseContent,
              logCompletionCode,
              false,
              null,
              userLogOnCode,
              logNativeCallsToDisk,
              logNativeCallsToTrace,
              logNativeCallsToDiskFileNamePath,
              null,
              ex);
        }

        // A bare throw keeps the original exception and stack trace. The method's outermost catch
        // then still attaches its diagnostic data.
        throw;
      }

      // An empty or null answer skips parsing and falls through to the "No access token received"
      // exception below.
      if (!string.IsNullOrEmpty(answer))
      {
        // Parsing sits outside the logged try block. A reply that is not a JSON object throws
        // here, and the exception only picks up the Data entries from the final catch; no native
        // call failure entry is written for it.
        var json = JObject.Parse(answer);

        string token = null;
        if (string.IsNullOrEmpty(token))
        {
          var alternateName = "token";
          if (!string.IsNullOrEmpty(alternateName))
          {
            // The "token" property is tried first, and "access_token" only when "token" is missing
            // or empty. For a reply of {"access_token":"abc","expires_in":3600}, token ends up as
            // "abc".
            token = json[alternateName]?.Value<string>();
          }
        }
        if (string.IsNullOrEmpty(token))
        {
          var alternateName = "access_token";
          if (!string.IsNullOrEmpty(alternateName))
          {
            token = json[alternateName]?.Value<string>();
          }
        }

        // A refresh token is optional. When the reply has none, null is returned in its place.
        var retrievedRefreshToken = json["refresh_token"]?.Value<string>();

        // Validity is counted from when the request started, not from when the reply arrived, so
        // any expiry worked out from it errs on the early side.
        var validFrom = startedAt;

        // Every top-level property of the reply is returned, including the token fields
        // themselves. Callers can therefore read values such as expires_in from this dictionary.
        var additionalValues = json
                        .ToObject<Dictionary<string, object>>();

        return (token, retrievedRefreshToken, answer, validFrom, additionalValues);
      }

      // Thrown inside the outer try, so this exception also receives the client ID and length
      // entries before it leaves the method.
      throw
        new DraritixSystemException(
          owner,
          executionOptions,
          "itgenoah100",
          "No access token received from OAuth endpoint.");
    }
    catch (Exception ex)
    {
      // Each failure leaving the method, whether from validation, the HTTP call or parsing, is
      // tagged with the client ID as diagnostic data.
      ex.Data
       .AddOrKeepUntyped(
         owner,
         executionOptions,
         "draritix-exception-client-id",
         clientId);

      // Only whether a secret was supplied is recorded, not its value.
      ex.Data
       .AddOrKeepUntyped(
         owner,
         executionOptions,
         "draritix-oauth-exchange-credentials-has-client-secret",
         !string.IsNullOrEmpty(clientSecret));

      ex.Data
       .AddOrKeepUntyped(
         owner,
         executionOptions,
         "draritix-oauth-exchange-credentials-access-scope",
         scope);

      // A null secret or URL is recorded as length 0 instead of failing inside this handler. This
      // keeps the original exception from being replaced.
      ex.Data
       .AddOrKeepUntyped(
         owner,
         executionOptions,
         "draritix-oauth-exchange-credentials-access-client-secret-length",
         clientSecret?.Length ?? 0);

      ex.Data
       .AddOrKeepUntyped(
         owner,
         executionOptions,
         "draritix-oauth-exchange-credentials-access-token-url-length",
         tokenUrl?.Length ?? 0);

      // The exception is rethrown unchanged apart from the added Data entries.
      throw;
    }
  }
}
