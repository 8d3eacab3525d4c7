/*
 * Exchanges an OAuth authorization code for tokens by POSTing a URL-encoded form to the token
 * endpoint and parsing the URL-encoded reply. The result holds the access token, refresh token,
 * raw body, request start time, optional expiry and every returned key/value pair. The response
 * phase runs inside an activity span. When disk or trace logging is requested, the call is
 * recorded once through NativeCallLogger, with the shared analysed flag stopping the success,
 * HTTP-failure and generic-failure paths from logging twice. HTTP failures are turned into a
 * classified exception, and the outermost handler attaches client id, secret presence and redirect
 * URI to whatever is thrown.
 */
using Draritix.Basics;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace Draritix.Data{

  /// <summary>
  /// Functions from the OAuth namespace.
  /// </summary>
  public static partial class OAuthHelper {
 
    /// <summary>
    /// Exchange a code for a token at GitHub.
    /// </summary>
    /// <param name="owner">Owning global state.</param>
    /// <param name="executionOptions">Execution options, required for correct logging.</param>
    /// <param name="sqlExecutionStep">Step in SQL execution if appropriate, null otherwise.</param>
    /// <param name="manager">Manager of providers.</param>
    /// <param name="providerName">Name of the provider, e.g. ExactOnline.</param>
    /// <param name="dataContainerAlias">Alias of the data container executing the operation.</param>
    /// <param name="authorizationCode">The authorization cod received for example from the login page.</param>
    /// <param name="redirectUri">URI to redirect to afterwards.</param>
    /// <param name="clientId">The application identifier for an application served from a certain URI.</param>
    /// <param name="clientSecret">The 'password' for accessing an application identifier from a certain URI.</param>
    /// <param name="tokenUrl">Endpoint to executed the token retrieval using the authorization code.</param>
    /// <param name="additionalAuthorizationUrlParameters">Additional parameters to add to the begin OAuth endpoint.</param>
    /// <param name="userLogOnCode">The code of the user associated with communication over HTTP.</param>
    /// <param name="logNativeCallsToDisk">If true, the native HTTP calls are logged to the provided disk path.</param>
    /// <param name="logNativeCallsToTrace">If true, the native HTTP calls are logged to the trace.</param>
    /// <param name="logNativeCallsToDiskFileNamePath">Path of the file to log the native calls to.</param>
    public static (string, string, string, DateTime, DateTime?, Dictionary<string, string>) ExchangeCodeForTokenGitHub(
      Draritix.Basics.GlobalState owner,
      Draritix.Basics.ExecutionOptions executionOptions,
      Draritix.Basics.SqlExecutionStep sqlExecutionStep,
      IProviderManager manager,
      string providerName,
      string dataContainerAlias,
      string authorizationCode,
      string redirectUri,
      string clientId,
      string clientSecret,
      string tokenUrl,
      Dictionary<string, string> additionalAuthorizationUrlParameters,
      string userLogOnCode,
      bool logNativeCallsToDisk,      
      bool logNativeCallsToTrace,
      string logNativeCallsToDiskFileNamePath
      ) {
  
      // Everything, including building and sending the request, runs inside this try so the
      // outermost handler can annotate any exception before rethrowing it.
      try {
  
        // The capacity is the five standard form fields plus the extra parameters; for example,
        // two extra parameters give a capacity of 7.
        var paramValues = new Dictionary<string, string>(5+additionalAuthorizationUrlParameters?.Count ?? 0);
        paramValues.AddSafe(owner, executionOptions, "grant_type", "authorization_code");
        paramValues.AddSafe(owner, executionOptions, "code", authorizationCode);
        paramValues.AddSafe(owner, executionOptions, "client_id", clientId);
        paramValues.AddSafe(owner, executionOptions, "client_secret", clientSecret);        
        paramValues.AddSafe(owner, executionOptions, "redirect_uri", redirectUri);
  
        // Extra parameters are added after the five standard fields, so they are sent after them
        // in the form body.
        if (additionalAuthorizationUrlParameters != null) {
          foreach (KeyValuePair<string, string> kvp in additionalAuthorizationUrlParameters) {
            paramValues.AddSafe(owner, executionOptions, kvp.Key, kvp.Value);
          }
        }
  
        // Each key and value is URL-encoded separately and joined as key=value pairs with '&', for
        // example grant_type=authorization_code&code=abc&client_id=....
        var paramEncoded = StringifyFormat.JoinNull("&", paramValues.Select(b => 
          HttpHelper.UrlEncode(owner, executionOptions, b.Key, false)+"="+
          HttpHelper.UrlEncode(owner, executionOptions, b.Value, false)
        ));
  
        // The body is encoded as UTF-8 without a byte order mark, so the first bytes sent are the
        // form data itself.
        var data = EncodingUtility.Utf8NoBom.GetBytes(paramEncoded);

        // The request is created as a POST with the form URL-encoded content type to match the
        // body built above.
        var request = HttpHelper.GetHttpPostRequest(owner, executionOptions, null, tokenUrl, null, null, 100000, 100000, null, false, "application/x-www-form-urlencoded", "POST", null, true, false, null, null, true, null, null);

        // ContentLength must be the byte count, not the character count; a non-ASCII character in
        // the form occupies more than one UTF-8 byte.
        request.ContentLength = data.Length;

        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"Get OAuth access_token and refresh_token on '{tokenUrl}'.",
          "itgenoah108",
          LoggingLevel.Debug,
          null, null, null, null,
          LoggingTags.OAuthTags,
          null, null, null, null, null,
          null, null, null, null, null, null, null, null, null, null,
          null, null, null, null, null,
          false,
          null,
          null
        );
                
        // The start time is taken before the body is written. It serves as the logged start, the
        // issue time in the result and the base for the expiry.
        DateTime started = DateTime.UtcNow;
        // Writing the body happens outside the span and logging try, so a failure here skips
        // native call logging and is only annotated by the outermost handler.
        using (var requestStream = request.GetRequestStream(owner, executionOptions)) {
          requestStream.Write(data, 0, data.Length);
        }

        // Raw HTTP traffic is logged when disk or trace logging is on; NativeCallLogger writes to
        // each target whose flag is set.
        var either = logNativeCallsToDisk || logNativeCallsToTrace;
        // The call type names the logged call and prefixes every activity name, such as
        // ExchangeCodeForTokenGitHub-success.
        var httpType = "ExchangeCodeForTokenGitHub";
        // One identifier is created per exchange and shared by all three logging paths, so
        // whichever path logs uses the same id.
        var nativeCallId = Uuid7Utility.CreateNew();
        // The request body is passed through AnonymizeTokens once and reused wherever the request
        // content is logged, rather than logging paramEncoded directly.
        var requestContentString = AnonymizeTokens(paramEncoded);
        // The flag is set once a log entry has been written; the failure handlers check it so an
        // exchange is never logged a second time.
        var analysed = false;

        try {
  
          // The span can be null, so every later use goes through the null-conditional operator.
          var spanError = executionOptions.StartActivityLocked(owner, "OAuth Exchange Code for Token", "request", "http", null, "itgenoah109");
          spanError?.SetLabel("nk", tokenUrl);

          try {
  
            // Disposing the response at the end of the using block happens after the body has been
            // read and logged.
            using (var httpGetDecompressedWebResponse = request.GetResponse(owner, executionOptions)) {

              DateTime stopped = DateTime.UtcNow;
              string response = null;
              string responseDetails = null;
              HttpStatusCode? statusCode = null;
              // The output is the decompressed response body and is the text parsed for tokens
              // below.
              var output = HttpHelper.GetUncompressedAnswer(owner, executionOptions, httpGetDecompressedWebResponse, 30000, out response, out responseDetails, out statusCode);
    
              // Headers and method are only collected when some logging target is on, which avoids
              // the extra work otherwise.
              if (either) {
                string activityName = httpType + "-" + "success";
                HttpStatusCode? responseStatusCode = HttpHelper.GetHttpGetWebResponseStatusCode(owner, executionOptions, httpGetDecompressedWebResponse);
                string requestHeaders = HttpHelper.GetHttpRequestHeadersUserFriendlyString(owner, executionOptions, request);
                string responseHeaders = HttpHelper.GetHttpResponseHeadersUserFriendlyString(owner, executionOptions, httpGetDecompressedWebResponse);
                string requestMethod = HttpHelper.GetHttpRequestMethod(owner, executionOptions, request);
    
                NativeCallLogger.Log(owner, executionOptions, sqlExecutionStep,
                  nativeCallId, "itgenoah110",
                  CallDirection.Inbound, 
                  tokenUrl,
                  started,
                  stopped,
                  requestMethod,
                  $"{responseStatusCode}",
                  AnonymizeTokens(output),
                  requestContentString,
                  requestHeaders,
                  responseHeaders,
                  null,
                  null,
                  httpType,
                  null,
                  requestContentString,
                  AnonymizeTokens(output),
                  activityName,
                  true,
                  null,
                  userLogOnCode,
                  logNativeCallsToDisk,
                  logNativeCallsToTrace,
                  logNativeCallsToDiskFileNamePath,
                  null,
                  null);
    
                // Marking the call as logged here means a later throw, for example for an empty
                // body, does not make the outer handler log it again.
                analysed = true;
              }
                
              // A non-empty body is treated as success even if it holds no access token; only an
              // empty body reaches the throw below.
              if (!string.IsNullOrEmpty(output)) {
                // The body is parsed as a URL-encoded key/value string, not as JSON.
                var valueCollection = HttpHelper.ParseQueryString(owner, executionOptions, output);
    
                // Properties of token answer.
                  
                var tokenType = valueCollection["token_type"];
                var accessToken = valueCollection["access_token"];
    
                // When access_token is missing or empty, the value under the key token is used
                // instead.
                if (string.IsNullOrEmpty(accessToken))
                  accessToken = valueCollection["token"];
  
                var refreshToken = valueCollection["refresh_token"];
                // Entries with a null or empty key are dropped; the remaining keys and values are
                // returned so callers can read fields not mapped to the tuple.
                var allValues = valueCollection.AllKeys.WhereNotNullOrEmpty().Select(b => (b, valueCollection[b])).ToDictionarySafe(owner, executionOptions, kvp => kvp.Item1, kvp => kvp.Item2);
  
                // expires_in is read as a number of seconds; when no integer is produced, the
                // expiry stays null.
                var expiresInSecondsParse = DataUtility.ConvertToInt32(owner, executionOptions, valueCollection["expires_in"]);
                // The expiry counts from the request start, so it errs early by the round-trip
                // time; for example, a start of 10:00:00 with expires_in 28800 gives 18:00:00.
                var expiresIn = expiresInSecondsParse.HasValue
                  ? started.AddSeconds(expiresInSecondsParse.Value)
                  : (DateTime?)null;
    
                // The tuple order is access token, refresh token, raw body, start time, expiry,
                // then all values.
                return new ValueTuple<string, string, string, DateTime, DateTime?, Dictionary<string, string>>(
                  accessToken,
                  refreshToken,
                  output,
                  started,
                  expiresIn,
                  allValues
                );
              }
    
              // This exception is not a DraritixHttpException, so it passes to the generic handler
              // below, which records it on the span and rethrows.
              throw new DraritixSystemException(
                owner, executionOptions, "itgenoah111",
                "No access token received from OAuth endpoint."
                );
            }
          } catch (DraritixHttpException oex) {
            // The stop time is taken when the failure is caught, so the logged duration includes
            // the time until the error surfaced.
            var stopped = DateTime.UtcNow;

            // The span records the exception before any translation, so it sees the original HTTP
            // exception rather than the classified one.
            spanError?.CaptureException(owner, executionOptions, oex);
    
            string responseHeadersUserFriendlyString = null;
            string responseMessageContent = null;
            string output = null;
            string responseText = null;
            HttpStatusCode? statusCode = null;
              
            // A payload only exists when the server answered; a null result or a payload without a
            // status code falls through to the transport-status switch.
            var httpWebResponsePayload = HttpHelper.TryTranslateTransportFailure(owner, executionOptions, oex)?.ResponsePayload;

            // With a server answer, the response headers, debug output, response text and status
            // code are collected for classification and logging.
            if (httpWebResponsePayload?.StatusCode != null) {
              responseHeadersUserFriendlyString = HttpHelper.GetHttpResponseHeadersUserFriendlyString(owner, executionOptions, httpWebResponsePayload);
              output = HttpHelper.GetDebugInformation(owner, executionOptions, null, httpWebResponsePayload, null, true, out responseText, out statusCode);

              responseMessageContent = HttpHelper.GetHttpResponseMessageCode(owner, executionOptions, httpWebResponsePayload.StatusCode);
              statusCode = httpWebResponsePayload.StatusCode;
            } else switch(oex.TransportStatus) {
                  
              // Each case without a payload traces a warning that includes the start time and sets
              // a message code that is passed to ClassifyOAuthException.
              case System.Net.WebExceptionStatus.Timeout:

                // The request timeout is in milliseconds and is both printed in the message and
                // passed to the trace call.
                var timeout = request.Timeout;
                  
                DraritixTrace.WriteLine(
                  owner,
                  executionOptions,
                  $"Web server gateway timeout error without HTTP payload occurred at {started.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")} UTC when executing OAuth request (timeout {timeout:N0} ms):",
                  "itgenoah112",
                  LoggingLevel.Warning,
                  null, null, null, null,
                  LoggingTags.OAuthTags,
                  null, null, null, null, null,
                  null, null, null, null, null, null, null, null, null, null,
                  null, null, null, null, null,
                  false,
                  timeout,
                  null
                );
  
                responseMessageContent = "itgenoah113";
                
                break;
  
              // A keep-alive failure gets its own message code, separate from a timeout.
              case System.Net.WebExceptionStatus.KeepAliveFailure:
                  
                DraritixTrace.WriteLine(
                  owner,
                  executionOptions,
                  $"Web server keep alive failure without HTTP payload occurred at {started.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")} UTC when executing OAuth request:",
                  "itgenoah114",
                  LoggingLevel.Warning,
                  null, null, null, null,
                  LoggingTags.OAuthTags,
                  null, null, null, null, null,
                  null, null, null, null, null, null, null, null, null, null,
                  null, null, null, null, null,
                  false,
                  null,
                  null
                );

                responseMessageContent = "itgenoah115";
                  
                break;
                  
              // Any other transport status without a payload is reported as an internal server
              // error.
              default:
  
                DraritixTrace.WriteLine(
                  owner,
                  executionOptions,
                  $"Web server internal server error without HTTP payload occurred at {started.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")} UTC when executing OAuth request. No payload.",
                  "itgenoah116",
                  LoggingLevel.Warning,
                  null, null, null, null,
                  LoggingTags.OAuthTags,
                  null, null, null, null, null,
                  null, null, null, null, null, null, null, null, null, null,
                  null, null, null, null, null,
                  false,
                  null,
                  null
                );
  
                responseMessageContent = "itgenoah117";

                break;

            }
              
            // The classified exception is built from the message code, the original exception, the
            // response text and the debug output, and it is what the caller finally receives.
            var exception = ClassifyOAuthException(
              owner, executionOptions, sqlExecutionStep,
              manager, providerName, dataContainerAlias, responseMessageContent, oex, 
              responseText,
              output, 
              redirectUri, false);

            // The call is only logged here when nothing was logged on the success path, for
            // example when GetResponse itself failed.
            if (!analysed && either) {
              string resultInformation = null;
              // The activity name embeds the classified exception's message code, giving a form
              // like ExchangeCodeForTokenGitHub-exception2-code.
              string activityName = httpType + "-" + "exception2-" + exception.GetMessageCode(owner, executionOptions, "itgenoah118");
              NativeCallLogger.Log(owner, executionOptions, sqlExecutionStep,
                nativeCallId, "itgenoah119",
    
                CallDirection.Inbound, 
                tokenUrl,
                started,
                stopped,
                request.Method,
                statusCode.HasValue ? statusCode.Value.ToString() : null,
                responseText,
                requestContentString,
                HttpHelper.GetHttpRequestHeadersUserFriendlyString(owner, executionOptions, request),
                responseHeadersUserFriendlyString,
                null,
                null,
                httpType,
                null,
                requestContentString,
                responseText,
                activityName,
                false,
                null,
                userLogOnCode,
                logNativeCallsToDisk,
                logNativeCallsToTrace,
                logNativeCallsToDiskFileNamePath,
                null,
                oex);
              analysed = true;
            }

            // An exception thrown inside a catch block is not caught by the sibling catch below,
            // but the finally still ends the span and the outer handler still sees it.
            throw exception;
          } catch (Exception ex) {
            // Any other failure, including the empty-body exception, is recorded on the span and
            // rethrown unchanged with its stack trace.
            spanError?.CaptureException(owner, executionOptions, ex);
            throw;
          } finally {
            // The span is ended on every path, including the successful return from inside the
            // using block.
            executionOptions.EndActivitySpanLocked(owner, spanError);
          }

        } catch (Exception e) {
          // This covers failures not logged yet, such as a failure starting the activity or an
          // exception from the HTTP-failure handler that was thrown before its own logging.
          if (either && !analysed) {
            var stopped = DateTime.UtcNow;
            string resultInformation = null;
            // The exception1 prefix separates these entries from the exception2 entries written by
            // the HTTP-failure handler.
            var activityName = httpType + "-" + "exception1-" + e.GetMessageCode(owner, executionOptions, "itgenoah120");
            string requestHeaders = HttpHelper.GetHttpRequestHeadersUserFriendlyString(owner, executionOptions, request);
            string requestMethod = HttpHelper.GetHttpRequestMethod(owner, executionOptions, request);

            NativeCallLogger.Log(owner, executionOptions, sqlExecutionStep,
              nativeCallId, "itgenoah121",

              CallDirection.Inbound, 
              tokenUrl,
              started,
              stopped,
              requestMethod,
              null,
              resultInformation,
              requestContentString,
              requestHeaders,
              null,
              null,
              null,
              httpType,
              null,
              requestContentString,
              resultInformation,
              activityName,
              false,
              null,
              userLogOnCode,
              logNativeCallsToDisk,
              logNativeCallsToTrace,
              logNativeCallsToDiskFileNamePath,
              null,
              e);
          }

          // The rethrow keeps the original exception and stack, so classified exceptions reach the
          // caller as they are.
          throw;
        }
  
      } catch (Exception ex) {
        // Each failure is tagged with the client id so the failing application can be identified
        // from the exception data.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-client-id", clientId);

        // Only whether a client secret was supplied is stored, as a boolean, never the secret
        // value.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oauth-exchange-code-token-has-client-secret", !string.IsNullOrEmpty(clientSecret));
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oauth-exchange-code-token-redirect-uri", redirectUri);
        // The rethrow keeps the original stack trace while carrying the added data entries.
        throw;
      }
    }
  }
}
