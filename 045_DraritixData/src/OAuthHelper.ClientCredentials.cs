/*
 * Exchanges OAuth client credentials for an access token. It checks the client ID, secret and
 * token URL, posts a URL-encoded client_credentials form to the token endpoint, and parses the
 * JSON reply into tokens and a payload dictionary. The HTTP call runs inside a tracing span. When
 * disk or trace logging is requested, at most one native call log entry is written per call, for a
 * success, a translated HTTP failure or any other failure, and the nativeLogWritten flag keeps the
 * catch blocks from logging twice. Any exception that leaves the method carries diagnostic Data
 * entries, which record whether a secret was present and how long it was, but not its value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Draritix.Basics;
using Newtonsoft.Json.Linq;

namespace Draritix.Data;

/// <summary>
/// OAuth helper functions.
/// </summary>
public static partial class OAuthHelper
{
    /// <summary>
    /// Exchanges the specified client credentials for access tokens using the OAuth flow, returning the access token
    /// and the timestamp of the request.
    /// </summary>
    /// <param name="owner">The global state owner for the operation.</param>
    /// <param name="executionOptions">Execution options to control the behaviour of the call.</param>
    /// <param name="sqlExecutionStep">The SQL execution step used for logging and tracing.</param>
    /// <param name="manager">The provider manager used for diagnostics and provider-connection metadata.</param>
    /// <param name="providerName">The provider name used for diagnostics and tracing.</param>
    /// <param name="dataContainerAlias">The data container alias used for diagnostics and tracing.</param>
    /// <param name="clientId">The OAuth client identifier. Must be a non-empty string.</param>
    /// <param name="clientSecret">The OAuth client secret. Must be a non-empty string.</param>
    /// <param name="tokenUrl">The OAuth token endpoint URL. Must be a non-empty string.</param>
    /// <param name="scope">An optional space-delimited scope string requesting limited access; pass null or empty to omit.</param>
    /// <param name="userLogOnCode">Optional user log on code for native logging.</param>
    /// <param name="logNativeCallsToDisk">Whether native OAuth calls should be logged to disk for diagnostics.</param>
    /// <param name="logNativeCallsToTrace">Whether native OAuth calls should be logged to trace for diagnostics.</param>
    /// <param name="logNativeCallsToDiskFileNamePath">The disk file path used for native call logging when enabled.</param>
    /// <returns>
    /// A tuple containing:
    /// - the exchanged access token
    /// - the exchanged refresh token if supplied
    /// - the token response returned
    /// - the time when the request was processed
    /// - all payload in the token response
    /// </returns>
    public static (string, string, string, DateTime, Dictionary<string, object> allTokenPayload) ExchangeOAuthClientCredentialsForAccessToken
    (
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager,
        string providerName,
        string dataContainerAlias,
        string clientId,
        string clientSecret,
        string tokenUrl,
        string scope,
        string userLogOnCode,
        bool logNativeCallsToDisk,
        bool logNativeCallsToTrace,
        string logNativeCallsToDiskFileNamePath
    )
    {
        // These are declared at method scope so that the out parameters of the success path and
        // the error path both fill the same variables, which the later log calls then read.
        string logNativeCall_responseMessageCode = null;
        string logNativeCall_extraHttpDebugInformation = null;
        HttpStatusCode? logNativeCall_responseStatusCode = null;
        string logNativeCall_errorResponseBody = null;
        try
        {
            // The secret is checked first, then the URL, then the client ID, so a call with
            // several bad inputs reports only the first. Each throw is inside the outer try, so it
            // also receives the diagnostic Data entries.
            if (string.IsNullOrEmpty(clientSecret))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenoah013", "Missing client secret.");
            }

            // The secret must be at least 6 characters long; a 5-character secret is rejected
            // here.
            if (clientSecret.Length <= 5)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenoah014", $"The client secret has an unrealistic short value for security-sensitive information ({clientSecret.Length:N0} characters).");
            }

            if (string.IsNullOrEmpty(tokenUrl))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenoah015", "Missing token URL.");
            }

            if (tokenUrl.Length <= 12)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenoah016", $"The token URL has an unrealistic short value ({tokenUrl.Length:N0} characters).");
            }

            if (string.IsNullOrEmpty(clientId))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenoah017", "Missing client ID.");
            }

            // The client ID must be at least 5 characters long.
            if (clientId.Length <= 4)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenoah018", $"The client ID has an unrealistic short value ({clientId.Length:N0} characters).");
            }

            // The token URL goes through AnonymizeUrl for this trace line, but the client ID is
            // written unchanged.
            DraritixTrace.WriteLine(owner, executionOptions, $"Retrieve access token using client credentials from OAuth URL '{HttpHelper.AnonymizeUrl(owner, executionOptions, tokenUrl, false)}' using client ID '{clientId}'.", "itgenoah046", LoggingLevel.Info, tags: LoggingTags.OAuthTags);

            // OAuth 2.0 client credentials POST body (RFC 6749 §4.4.2)
            var oauthBodyParameters = new Dictionary<string, string>(4);
            // The dictionary's capacity of 4 covers the three fixed pairs plus the optional scope.
            oauthBodyParameters.AddSafe(owner, executionOptions, "grant_type", "client_credentials");
            oauthBodyParameters.AddSafe(owner, executionOptions, "client_id", clientId);
            oauthBodyParameters.AddSafe(owner, executionOptions, "client_secret", clientSecret);

            // A null or empty scope leaves the field out of the body, so the form has either three
            // or four pairs.
            if (!string.IsNullOrEmpty(scope))
            {
                oauthBodyParameters.AddSafe(owner, executionOptions, "scope", scope);
            }

            // Each key and each value is URL-encoded on its own, and the pairs are joined with
            // "&", for example grant_type=client_credentials&client_id=...&client_secret=....
            var oauthUrlEncodedFormData =
                StringifyFormat.JoinNull("&",
                    oauthBodyParameters.Select(b => $"{HttpHelper.UrlEncode(owner, executionOptions, b.Key, false)}={HttpHelper.UrlEncode(owner, executionOptions, b.Value, false)}"));

            // The body is encoded as UTF-8 without a byte order mark, so the byte array holds
            // exactly the bytes that ContentLength announces.
            byte[] oauthPostData = EncodingUtility.Utf8NoBom.GetBytes(oauthUrlEncodedFormData);

            // The content type sent with the request matches the form-encoded body built above.
            var oauthResultRequest = HttpHelper.GetHttpPostRequest(owner, executionOptions, null, tokenUrl, null, null, 100000L, 100000L, null, false, "application/x-www-form-urlencoded", "POST", null);

            // ContentLength is set from the byte count, not from the length of the string.
            oauthResultRequest.ContentLength = oauthPostData.Length;

            DraritixTrace.WriteLine(owner, executionOptions, $"Get OAuth access_token on '{tokenUrl}'.", "itgenoah047", LoggingLevel.Info, tags: LoggingTags.OAuthTags);

            // This timestamp is taken before the body is written. It is the value returned to the
            // caller, the start time of every native log entry and the time shown in the transport
            // error traces.
            DateTime timeStamp = DateTime.UtcNow;
            // The using block closes the request stream before GetResponse is called.
            using (var requestStream = oauthResultRequest.GetRequestStream(owner, executionOptions))
            {
                requestStream.Write(oauthPostData, 0, oauthPostData.Length);
            }

            // If either logging target is on, logging is enabled; each target is then passed on
            // separately.
            var nativeLog = logNativeCallsToDisk | logNativeCallsToTrace;
            string key = "ExchangeOAuthClientCredentialsForAccessToken";
            // One tracking identifier is created per call and shared by whichever log entry ends
            // up being written.
            Guid logNativeCall_logTrackingIdentifier = Uuid7Utility.CreateNew();

            // The form body passes through AnonymizeTokens once, and the result fills both request
            // body slots in every log variant.
            string logNativeCall_closeStreamBody = AnonymizeTokens(oauthUrlEncodedFormData);
            bool nativeLogWritten = false;
            string oauthAnswer;
            try
            {
                // The span can be null, which is why every later use of it goes through the
                // null-conditional operator.
                var span = executionOptions.StartActivityLocked(owner, "OAuth Client Credentials for Access Token", "request", "http", null, "itgenoah106");
                span?.SetLabel("nk", tokenUrl);
                try
                {
                    try
                    {
                        // The response is disposed when this block ends, including when reading or
                        // logging fails.
                        using (var oauthResultResponse = oauthResultRequest.GetResponse(owner, executionOptions))
                        {
                            DateTime logNativeCall_timeInUtcPostResponse = DateTime.UtcNow;
                            // The out parameters fill the method-scope message code, debug
                            // information and status code variables.
                            oauthAnswer = HttpHelper.GetUncompressedAnswer(owner, executionOptions, oauthResultResponse, 30000, out logNativeCall_responseMessageCode, out logNativeCall_extraHttpDebugInformation, out logNativeCall_responseStatusCode);

                            // A success entry gets the result alias
                            // "ExchangeOAuthClientCredentialsForAccessToken-success", and the
                            // response body passes through AnonymizeTokens before it is logged.
                            if (nativeLog)
                            {
                                string callAlias = key + "-" + "success";

                                HttpStatusCode? responseStatus = HttpHelper.GetHttpGetWebResponseStatusCode(owner, executionOptions, oauthResultResponse);

                                var requestHeaders = HttpHelper.GetHttpRequestHeadersUserFriendlyString(owner, executionOptions, oauthResultRequest);
                                var responseHeaders = HttpHelper.GetHttpResponseHeadersUserFriendlyString(owner, executionOptions, oauthResultResponse);
                                var httpMethod = HttpHelper.GetHttpRequestMethod(owner, executionOptions, oauthResultRequest);

                                NativeCallLogger.Log(owner, executionOptions, sqlExecutionStep, logNativeCall_logTrackingIdentifier, "itgenoah065", CallDirection.Inbound, tokenUrl, timeStamp, logNativeCall_timeInUtcPostResponse,
                                    httpMethod, $"{responseStatus}", AnonymizeTokens(oauthAnswer),
                                    logNativeCall_closeStreamBody, requestHeaders, responseHeaders, null, null, key, null, logNativeCall_closeStreamBody, AnonymizeTokens(oauthAnswer), callAlias, true, null, userLogOnCode,
                                    logNativeCallsToDisk, logNativeCallsToTrace, logNativeCallsToDiskFileNamePath, null, null);

                                // Once this flag is set, the outer catch cannot write a second
                                // entry if a later step fails.
                                nativeLogWritten = true;
                            }
                        }
                    }
                    catch (DraritixHttpException exceptionWeb)
                    {
                        // The end time recorded for the failure entry is the time the exception is
                        // caught here.
                        var oauthResultResponseEnd = DateTime.UtcNow;

                        span?.CaptureException(owner, executionOptions, exceptionWeb);

                        string triedErrorMessageCode;
                        string oauthErrorAnswer;
                        string logNativeCall_extraHttpDebugInformation2;
                        // The translation can return null, and so can its payload or status code;
                        // any of these leads to the branch without a payload.
                        var transportEx = HttpHelper.TryTranslateTransportFailure(owner, executionOptions, exceptionWeb);
                        var resp = transportEx?.ResponsePayload;
                        // When the failure carries an HTTP status, the response headers, message
                        // code, error body and debug information all come from that payload. The
                        // out argument in GetDebugInformation overwrites the status code that was
                        // just assigned.
                        if (resp?.StatusCode != null)
                        {
                            oauthErrorAnswer = HttpHelper.GetHttpResponseHeadersUserFriendlyString(owner, executionOptions, transportEx.ResponsePayload);
                            logNativeCall_responseStatusCode = transportEx.ResponsePayload.StatusCode;
                            triedErrorMessageCode = HttpHelper.GetHttpResponseMessageCode(owner, executionOptions, logNativeCall_responseStatusCode.Value);
                            logNativeCall_extraHttpDebugInformation2 = HttpHelper.GetDebugInformation(owner, executionOptions, null, transportEx.ResponsePayload, null, true, out logNativeCall_errorResponseBody, out logNativeCall_responseStatusCode);
                            _ = transportEx.ResponsePayload.StatusCode;
                        }
                        else
                        {
                            oauthErrorAnswer = null;
                            logNativeCall_errorResponseBody = null;
                            logNativeCall_extraHttpDebugInformation2 = null;

                            // Without a payload, the transport status picks the message code:
                            // Timeout gives itgenoah026 and traces the request's timeout,
                            // KeepAliveFailure gives itgenoah027, and every other status gives
                            // itgenoah028.
                            switch (exceptionWeb.TransportStatus)
                            {
                                case WebExceptionStatus.Timeout:
                                    var timeoutMilliseconds = oauthResultRequest.Timeout;
                                    DraritixTrace.WriteLine(owner, executionOptions, $"Web server gateway timeout error without HTTP payload occurred at {timeStamp} UTC when executing OAuth request (timeout {timeoutMilliseconds:N0} ms):", "itgenoah048", LoggingLevel.Error, tags: LoggingTags.OAuthTags,
                                        timeoutMs: timeoutMilliseconds);
                                    triedErrorMessageCode = "itgenoah026";
                                    break;

                                case WebExceptionStatus.KeepAliveFailure:
                                    DraritixTrace.WriteLine(owner, executionOptions, $"Web server keep alive failure without HTTP payload occurred at {timeStamp} UTC when executing OAuth request:", "itgenoah179", LoggingLevel.Error, tags: LoggingTags.OAuthTags);
                                    triedErrorMessageCode = "itgenoah027";
                                    break;

                                default:
                                    DraritixTrace.WriteLine(owner, executionOptions, $"Web server internal server error without HTTP payload occurred at {timeStamp} UTC when executing OAuth request. No payload.", "itgenoah050", LoggingLevel.Error, tags: LoggingTags.OAuthTags);

                                    triedErrorMessageCode = "itgenoah028";
                                    break;
                            }
                        }

                        // ClassifyOAuthException receives the chosen message code, the original
                        // exception and any error body, and builds the exception that is thrown
                        // below.
                        var convertedEx = ClassifyOAuthException(owner, executionOptions, sqlExecutionStep, manager, providerName, dataContainerAlias, triedErrorMessageCode, exceptionWeb, logNativeCall_errorResponseBody, logNativeCall_extraHttpDebugInformation2, null, false);

                        // This uses the non-short-circuit "&"; the entry is written only when
                        // logging is enabled and nothing has been logged yet.
                        if (!nativeLogWritten & nativeLog)
                        {
                            // The result looks like
                            // "ExchangeOAuthClientCredentialsForAccessToken-exception2-" followed
                            // by the converted exception's message code, with itgenoah076 passed
                            // as the default.
                            string logNativeCall_responseResult = key + "-" + "exception2-" + convertedEx.GetMessageCode(owner, executionOptions, "itgenoah076");

                            var requestHeaders = HttpHelper.GetHttpRequestHeadersUserFriendlyString(owner, executionOptions, oauthResultRequest);
                            var httpMethod = HttpHelper.GetHttpRequestMethod(owner, executionOptions, oauthResultRequest);

                            NativeCallLogger.Log(owner, executionOptions, sqlExecutionStep, logNativeCall_logTrackingIdentifier, "itgenoah066", CallDirection.Inbound, tokenUrl, timeStamp, oauthResultResponseEnd,
                                httpMethod, null, logNativeCall_errorResponseBody,
                                logNativeCall_closeStreamBody, requestHeaders, oauthErrorAnswer, null, null, key, null, logNativeCall_closeStreamBody, logNativeCall_errorResponseBody, logNativeCall_responseResult, false, null, userLogOnCode,
                                logNativeCallsToDisk, logNativeCallsToTrace, logNativeCallsToDiskFileNamePath, null, exceptionWeb);
                            nativeLogWritten = true;
                        }

                        // Because this throw happens inside a catch clause, the sibling catch
                        // below does not see it. It reaches the outer catch, which skips logging
                        // because the flag is already set.
                        throw convertedEx;
                    }
                    catch (Exception exceptionWeb)
                    {
                        span?.CaptureException(owner, executionOptions, exceptionWeb);
                        // Failures other than DraritixHttpException are recorded on the span and
                        // rethrown unchanged. The outer catch then logs them with the
                        // "exception1-" result.
                        throw;
                    }
                }
                finally
                {
                    // The span is ended on every path, whether the call succeeds or throws.
                    executionOptions.EndActivitySpanLocked(owner, span);
                }
            }
            catch (Exception exceptionWeb)
            {
                // This catch logs failures that no earlier step logged, for example a non-HTTP
                // exception from GetResponse, with a null response body and a result tagged
                // "exception1-".
                var oauthResultResponseEnd3 = DateTime.UtcNow;

                if (nativeLog & !nativeLogWritten)
                {
                    string logNativeCall_responseBodyTyped = null;

                    string logNativeCall_responseResult = key + "-" + "exception1-" + exceptionWeb.GetMessageCode(owner, executionOptions, "itgenoah077");

                    var requestHeaders = HttpHelper.GetHttpRequestHeadersUserFriendlyString(owner, executionOptions, oauthResultRequest);
                    var httpMethod = HttpHelper.GetHttpRequestMethod(owner, executionOptions, oauthResultRequest);

                    NativeCallLogger.Log(owner, executionOptions, sqlExecutionStep, logNativeCall_logTrackingIdentifier, "itgenoah067", CallDirection.Inbound, tokenUrl, timeStamp, oauthResultResponseEnd3,
                        httpMethod, null, logNativeCall_responseBodyTyped,
                        logNativeCall_closeStreamBody, requestHeaders, null, null, null, key, null, logNativeCall_closeStreamBody, logNativeCall_responseBodyTyped, logNativeCall_responseResult, false, null, userLogOnCode,
                        logNativeCallsToDisk, logNativeCallsToTrace, logNativeCallsToDiskFileNamePath, null, exceptionWeb);
                }

                // The bare rethrow keeps the original exception and its stack trace.
                throw;
            }

            // A null or empty answer falls through to the exception after this block.
            if (!string.IsNullOrEmpty(oauthAnswer))
            {
                // If the answer is not a JSON object, Parse throws; the outer catch adds the Data
                // entries and rethrows that exception.
                var oauthResult = JObject.Parse(oauthAnswer);

                // A "token" field takes priority over "access_token". For example,
                // {"access_token":"abc","expires_in":3600} has no "token", so "abc" is returned.
                // If neither field is present, the access token is null and no exception is
                // thrown.
                var exchangedAccessToken = oauthResult["token"]?.Value<string>();

                if (string.IsNullOrEmpty(exchangedAccessToken))
                {
                    exchangedAccessToken = oauthResult["access_token"]?.Value<string>();
                }

                // The refresh token is null when the reply has no "refresh_token" field.
                var exchangedRefreshToken = oauthResult["refresh_token"]?.Value<string>();

                // Every top-level field of the reply, including those already extracted, is also
                // returned in this dictionary.
                var allTokenPayload = oauthResult.ToObject<Dictionary<string, object>>();

                // The tuple order is access token, refresh token, raw answer text, request
                // timestamp and payload.
                return (exchangedAccessToken, exchangedRefreshToken, oauthAnswer, timeStamp, allTokenPayload);
            }

            throw new DraritixSystemException(owner, executionOptions, "itgenoah019", "No access token received from OAuth endpoint.");
        }
        catch (Exception ex)
        {
            // The diagnostic entries record the client ID, whether a secret was present, the
            // scope, and the lengths of the secret and the URL, with 0 for null. The secret itself
            // is not stored.
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-client-id", clientId);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oauth-exchange-credentials-has-client-secret", !string.IsNullOrEmpty(clientSecret));
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oauth-exchange-credentials-access-scope", scope);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oauth-exchange-credentials-access-client-secret-length", clientSecret?.Length ?? 0);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oauth-exchange-credentials-access-token-url-length", tokenUrl?.Length ?? 0);

            // The bare rethrow preserves both the exception's type and its stack trace.
            throw;
        }
    }
}
