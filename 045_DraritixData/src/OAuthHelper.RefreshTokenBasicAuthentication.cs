/*
 * Exchanges an OAuth 2.0 refresh token for a new access token at a token endpoint, sending the
 * client credentials in an HTTP Basic Authorization header. The method checks its inputs, posts a
 * form-encoded body holding the grant type and refresh token, then parses the JSON answer for the
 * access token, an optional new refresh token and the expiry. Around the call it opens an activity
 * span and, when disk or trace logging is on, records the native call through NativeCallLogger;
 * the responseWasRecorded flag keeps later catch blocks from logging a call that was already
 * recorded. HTTP failures are translated into classified exceptions, and exceptions leaving the
 * main try block get diagnostic entries in their Data dictionary. Values written to logs are
 * masked by AnonymizeTokens and AlsoAnonymizeContentForTagName.
 */
using Draritix.Basics;
using Microsoft.Net.Http.Headers;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using static Draritix.Basics.ExtensionMethods;

namespace Draritix.Data
{
    /// <summary>
    /// Helper class for OAuth 2.0 compliant endpoints.
    /// </summary>
    public static partial class OAuthHelper
    {
        /// <summary>
        /// Acquires a new access token and refresh token using an OAuth refresh token.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="executionOptions">Options.</param>
        /// <param name="sqlExecutionStep">Step where URL must be attached to.</param>
        /// <param name="manager">Data Container manager.</param>
        /// <param name="providerName">Name of the provider.</param>
        /// <param name="dataContainerAlias">Alias of the Data Container.</param>
        /// <param name="refreshToken">Refresh token.</param>
        /// <param name="redirectUri">Original redirect URL used to initially obtain the authorization code with scopes.</param>
        /// <param name="clientId">Original client ID used on OAuth end point.</param>
        /// <param name="clientSecret">Original client secret.</param>
        /// <param name="tokenUrl">Original end point URL for tokens.</param>
        /// <param name="accesTokenLastAcquiredUtc">Last acquisition date and time in UTC.</param>
        /// <param name="userLogOnCode">User log-on code for identification.</param>
        /// <param name="logNativeCallsToDisk">Log all native web service calls to local disk (true|false)?</param>
        /// <param name="logNativeCallsToTrace">Log all native web service calls to trace (true|false)?</param>
        /// <param name="logNativeCallsToDiskFileNamePath">Log all native web service calls to the named file.</param>
        public static (string, string, string, DateTime, DateTime?) ExchangeOAuthRefreshTokenForAccessTokenCredentialsAsBasicAuthentication(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IProviderManager manager,
            string providerName,
            string dataContainerAlias,
            string refreshToken,
            string redirectUri,
            string clientId,
            string clientSecret, 
            string tokenUrl,
            DateTime? accesTokenLastAcquiredUtc,
            string userLogOnCode,
            bool logNativeCallsToDisk,
            bool logNativeCallsToTrace,
            string logNativeCallsToDiskFileNamePath)
        {
            // These are declared outside the try block so the failure paths can see what was
            // produced before the failure. requestDataString holds the masked form body used for
            // debug output, and responseDataString holds the raw answer body that is parsed at the
            // end.
            string? requestDataString = null;
            string? responseDataString = null;
            // These three receive the out values of GetUncompressedAnswer on success, or of
            // GetDebugInformation when a translated failure carries an HTTP payload.
            HttpStatusCode? webExceptionHttpStatusCode = null;
            string? httpCode = null;
            string? responsePayload = null;

            try
            {
                // Each input is checked first for null or empty and then for a minimum length. The
                // first failing check throws with its own message code, so a caller seeing
                // itgenoah172 knows the secret was present but too short. For example, a
                // 5-character secret fails the "<= 5" test and a 6-character secret passes.
                if (string.IsNullOrEmpty(clientSecret))
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenoah171", "Missing client secret.");
                }

                if (clientSecret.Length <= 5)
                {
                    throw new DraritixSystemException(
                        owner, executionOptions,
                        "itgenoah172", 
                        $"The client secret has an unrealistic short value for security-sensitive information ({clientSecret.Length:N0} characters).");
                }

                if (string.IsNullOrEmpty(refreshToken))
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenoah173", "Missing original refresh token.");
                }

                // The refresh token needs at least 9 characters: a token of length 8 throws
                // itgenoah174, and one of length 9 passes.
                if (refreshToken.Length <= 8)
                {
                    throw new DraritixSystemException(
                        owner, executionOptions,
                        "itgenoah174",
                        $"The refresh token has an unrealistic short value for security-sensitive information ({refreshToken.Length:N0} characters).");
                }

                if (string.IsNullOrEmpty(tokenUrl))
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenoah175", "Missing token URL.");
                }

                if (tokenUrl.Length <= 12)
                {
                    throw new DraritixSystemException(
                        owner, executionOptions,
                        "itgenoah176",
                        $"The token URL has an unrealistic short value ({tokenUrl.Length:N0} characters).");
                }

                if (string.IsNullOrEmpty(clientId))
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenoah177", "Missing client ID.");
                }

                // The client ID needs at least 5 characters. Because the checks run in order, a
                // request with both a short secret and a short client ID reports only the secret.
                if (clientId.Length <= 4)
                {
                    throw new DraritixSystemException(
                        owner, 
                        executionOptions,
                        "itgenoah178",
                        $"The client ID has an unrealistic short value ({clientId.Length:N0} characters).");
                }

                // This is the only log line that names the refresh token, and both the URL and the
                // token go through the HttpHelper anonymizers before being written.
                DraritixTrace.WriteSensitiveLine(owner, executionOptions, $"Retrieve access token using refresh token from OAuth URL '{HttpHelper.AnonymizeUrl(owner, executionOptions, tokenUrl, false)}' using refresh token '{HttpHelper.AnonymizeToken(owner, executionOptions, refreshToken)}'.", "itgenoah150", LoggingLevel.Info, null, null, null);

                // Only the grant type and the refresh token go into the body. The client ID and
                // secret travel in the Basic Authorization header set below, not as form fields.
                var formBody = new Dictionary<string, string>(4);
                formBody.AddSafe(owner, executionOptions, "grant_type", "refresh_token");
                formBody.AddSafe(owner, executionOptions, "refresh_token", refreshToken);

                // requestData is the body actually sent. Each key and value is URL-encoded and the
                // pairs are joined as key=value, giving for example
                // grant_type=refresh_token&refresh_token=<encoded token>.
                var requestData =
                   StringifyFormat.JoinNull("&",
                              formBody.Select(b => $"{HttpHelper.UrlEncode(owner, executionOptions, b.Key, false)}={HttpHelper.UrlEncode(owner, executionOptions, b.Value, false)}"));

                // This second rendering of the same pairs replaces the values of refresh_token and
                // client_secret with a fixed marker. It is passed only to GetDebugInformation in
                // the failure path, while the body that goes over the wire stays unmasked.
                requestDataString = 
                    String.Join("&",
                        formBody.Select(
                            b => $"{HttpHelper.UrlEncode(owner, executionOptions, b.Key, false)}=" +
                                 $"{(AlsoAnonymizeContentForTagName(b.Key) ? "***anonymized value***" : HttpHelper.UrlEncode(owner, executionOptions, b.Value, false))}"));

                // The body is encoded as UTF-8 without a byte order mark. Its byte count feeds
                // ContentLength, so the header matches exactly what is written to the request
                // stream.
                byte[] OAUTH2_TOKEN_REQUEST = EncodingUtility.Utf8NoBom.GetBytes(requestData);

                // The POST request carries the form content type. It must exist before
                // ContentLength and the Authorization header are set on it.
                var tokenRequest = HttpHelper.GetHttpPostRequest(
                    owner,
                    executionOptions,
                    null,
                    tokenUrl, null, null, 100000, 100000, null, false,
                    contentType: "application/x-www-form-urlencoded",
                    method: "POST");

                tokenRequest.ContentLength = OAUTH2_TOKEN_REQUEST.Length;

                // The Basic credential is Base64 of the UTF-8 bytes of "clientId:clientSecret".
                // For example, client ID "abcde" with secret "secret1" becomes
                // "YWJjZGU6c2VjcmV0MQ==", and the header value is "Basic YWJjZGU6c2VjcmV0MQ==".
                var authValue = Convert.ToBase64String(EncodingUtility.Utf8NoBom.GetBytes($"{clientId}:{clientSecret}"));

                tokenRequest.Headers.Add(HeaderNames.Authorization, $"Basic {authValue}");

                DraritixTrace.WriteLine(owner, executionOptions, $"Get access_token and new refresh_token on '{tokenUrl}' for client ID '{clientId}'.", "itgenoah151", LoggingLevel.Info, tags: LoggingTags.OAuthTags);
                // begin is taken before the body is sent. It serves as the start time of every
                // native-call log entry, as the acquisition time returned in the tuple, and as the
                // base for the expiry time.
                var begin = DateTime.UtcNow;

                // The body is written in full and the request stream is disposed before the
                // response is requested.
                using (var stream = tokenRequest.GetRequestStream(owner, executionOptions))
                {
                    stream.Write(OAUTH2_TOKEN_REQUEST, 0, OAUTH2_TOKEN_REQUEST.Length);
                }

                // Native calls are logged when disk or trace logging is on; with both flags off
                // all three NativeCallLogger paths are skipped.
                bool nativeCallCreatedSucceeded = logNativeCallsToDisk | logNativeCallsToTrace;
                // The method name is combined with a suffix ("success", "exception2-…" or
                // "exception1-…") to form the callId, which shows which path wrote a log entry.
                const string callCode = nameof(ExchangeOAuthRefreshTokenForAccessTokenCredentialsAsBasicAuthentication);

                // One identifier is shared by all three logging paths, so whichever path logs, its
                // entry carries the same call GUID.
                var callGuid = Uuid7Utility.CreateNew();

                // The request body is masked once and reused for every log entry, so raw tokens do
                // not reach the native-call log.
                var logRequestData = AnonymizeTokens(requestData);
                bool responseWasRecorded = false;

                try
                {
                    // span can be null, so every later use goes through the null-conditional
                    // operator and EndActivitySpanLocked receives whatever was returned.
                    var span = executionOptions.StartActivityLocked(
                                owner,
                                $"OAuth Refresh Token for Access Token",
                                type: "request",
                                subType: "http",
                                action: null,
                                originCode: "itgenoah152");

                    // The span is labelled with the token URL.
                    span?.SetLabel("nk", tokenUrl);

                    try
                    {
                        try
                        {
                            // The response object stays open until reading and logging are done;
                            // status code and headers are read from it inside this block.
                            using (var streamReader = tokenRequest.GetResponse(owner, executionOptions))
                            {
                                DateTime endResponse = DateTime.UtcNow;

                                // GetUncompressedAnswer returns the body text, with a 30000
                                // default buffer size, and reports the status code and payload
                                // through out parameters.
                                responseDataString =
                                    HttpHelper.GetUncompressedAnswer(owner, executionOptions, streamReader,
                                        defaultResponseBufferSize: 30000, statuscode: out httpCode, responsePayload: out responsePayload, webExceptionHttpStatusCode: out webExceptionHttpStatusCode);

                                // A successful call is logged only when disk or trace logging is
                                // on. The response body is masked before logging, just like the
                                // request.
                                if (nativeCallCreatedSucceeded)
                                {
                                    var suffix = "success";
                                    var callId = $"{callCode}-{suffix}";

                                    var webResponseHttpStatusCode = HttpHelper.GetHttpGetWebResponseStatusCode(owner, executionOptions, streamReader);
                                    var requestHeaders = HttpHelper.GetHttpRequestHeadersUserFriendlyString(owner, executionOptions, tokenRequest);
                                    var responseHeaders = HttpHelper.GetHttpResponseHeadersUserFriendlyString(owner, executionOptions, streamReader);
                                    var method = HttpHelper.GetHttpRequestMethod(owner, executionOptions, tokenRequest);

                                    NativeCallLogger.Log(
                                        owner, 
                                        executionOptions,
                                        sqlExecutionStep: sqlExecutionStep,
                                        callGuid,
                                        "itgenoah153",
                                        CallDirection.Inbound,
                                        tokenUrl,
                                        begin,
                                        endResponse,
                                        method,
                                        statusCode: $"{webResponseHttpStatusCode}",
                                        responsePayload: AnonymizeTokens(responseDataString),
                                        logRequestData,
                                        requestHeaders,
                                        responseHeaders,
                                        null,
                                        null,
                                        callCode,
                                        null,
                                        logRequestData,
                                        AnonymizeTokens(responseDataString),
                                        callId,
                                        true,
                                        null,
                                        userLogOnCode,
                                        logNativeCallsToDisk,
                                        logNativeCallsToTrace,
                                        logNativeCallsToDiskFileNamePath);

                                    // Setting the flag here stops the inner and outer catch blocks
                                    // from writing a second entry if something throws after this
                                    // point.
                                    responseWasRecorded = true;
                                }
                            }
                        }
                        catch (Exception exception)
                        {
                            // endResponse is taken at the moment of failure, so the logged
                            // duration runs from begin to the failure.
                            DateTime endResponse = DateTime.UtcNow;
                            
                            // The span records the original exception before it is translated.
                            span?.CaptureException(owner, executionOptions, exception);

                            Exception convertedException;
                            string responseHeaders;
                            string? rawTransportFailure;

                            // HTTP-layer exceptions take one of two routes. They are handled from
                            // the HTTP payload when the translated failure has a status code, and
                            // by transport status when it has none.
                            if (exception is DraritixHttpException iex)
                            {
                                string translatedFailureCode;
                                string? transportFailureReason;

                                var translatedTransportException = HttpHelper.TryTranslateTransportFailure(owner, executionOptions, iex);

                                // With a payload, such as a 400 answer from the token endpoint,
                                // the response headers, the message code for the status and the
                                // debug text all come from that payload. GetDebugInformation also
                                // fills rawTransportFailure, which becomes the logged payload.
                                if (translatedTransportException is not null &&
                                    translatedTransportException.ResponsePayload?.StatusCode is not null)
                                {
                                    responseHeaders = HttpHelper.GetHttpResponseHeadersUserFriendlyString(owner, executionOptions, translatedTransportException.ResponsePayload);
                                    translatedFailureCode = HttpHelper.GetHttpResponseMessageCode(owner, executionOptions, (HttpStatusCode)translatedTransportException.ResponsePayload.StatusCode!);

                                    transportFailureReason = HttpHelper.GetDebugInformation(owner, executionOptions, tokenRequest, translatedTransportException.ResponsePayload, requestDataString, true, out rawTransportFailure, out webExceptionHttpStatusCode);
                                }
                                else
                                {
                                    // Without a payload there are no headers or raw failure text
                                    // to log, so only the transport status drives the trace
                                    // message and the failure code.
                                    responseHeaders = null!;
                                    rawTransportFailure = null;
                                    transportFailureReason = null;

                                    switch (iex.TransportStatus)
                                    {
                                        // Only this branch reports the configured request timeout
                                        // and formats begin with an explicit day-month-year
                                        // pattern; the other branches use the default DateTime
                                        // formatting.
                                        case WebExceptionStatus.Timeout:
                                            var timeout = tokenRequest.Timeout;

                                            DraritixTrace.WriteLine(
                                                owner,
                                                executionOptions,
                                                $"Web server gateway timeout error without HTTP payload occurred at {begin.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")} UTC when executing OAuth request (timeout {timeout:N0} ms):",
                                                "itgenoah154",
                                                LoggingLevel.Warning,
                                                value: timeout,
                                                tags: LoggingTags.OAuthTags);

                                            translatedFailureCode = "itgenoah155";
                                            break;

                                        case WebExceptionStatus.KeepAliveFailure:
                                            DraritixTrace.WriteLine(
                                                owner,
                                                executionOptions,
                                                $"Web server keep alive failure without HTTP payload occurred at {begin} UTC when executing OAuth request:",
                                                "itgenoah156",
                                                LoggingLevel.Warning,
                                                tags: LoggingTags.OAuthTags);
                                            translatedFailureCode = "itgenoah157";
                                            break;

                                        case WebExceptionStatus.SecureChannelFailure:
                                            DraritixTrace.WriteLine(
                                                owner,
                                                executionOptions,
                                                $"Web server secure channel failure without HTTP payload occurred at {begin} UTC when executing OAuth request:",
                                                "itgenoah158",
                                                LoggingLevel.Warning,
                                                tags: LoggingTags.OAuthTags);
                                            translatedFailureCode = "itgenoah159";
                                            break;

                                        // Every transport status not listed above lands here, and
                                        // its name is embedded in the trace message.
                                        default:
                                            DraritixTrace.WriteLine(
                                                owner,
                                                executionOptions,
                                                $"Web server internal server error '{iex.TransportStatus}' without HTTP payload occurred at {begin} UTC when executing OAuth request. No payload.",
                                                "itgenoah160",
                                                LoggingLevel.Warning,
                                                tags: LoggingTags.OAuthTags);
                                            translatedFailureCode = "itgenoah161";
                                            break;
                                    }
                                }

                                // The classified exception replaces the original and is the one
                                // thrown at the end of this catch block. The provider, container
                                // alias and redirect URI are passed along as context.
                                convertedException = ClassifyOAuthException(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    manager,
                                    providerName,
                                    dataContainerAlias,
                                    translatedFailureCode,
                                    iex,
                                    rawTransportFailure,
                                    transportFailureReason,
                                    redirectUri,
                                    true);
                            }
                            else
                            {
                                // Exceptions other than DraritixHttpException are rethrown as they
                                // are, without translation.
                                convertedException = exception;
                                responseHeaders = null!;
                                rawTransportFailure = null;
                            }

                            // A failure is logged here only if the success path did not already
                            // log. The status code is null and the payload is the raw failure
                            // text, which is null when the failure had no HTTP payload.
                            if (!responseWasRecorded &&
                                nativeCallCreatedSucceeded)
                            {
                                // The callId combines the method name with "exception2-" and the
                                // message code taken from the original exception, not from the
                                // converted one.
                                var suffix = $"exception2-{exception.GetMessageCode(owner, executionOptions, "itgenoah162")}";
                                var callId = $"{callCode}-{suffix}";

                                var requestHeaders = HttpHelper.GetHttpRequestHeadersUserFriendlyString(owner, executionOptions, tokenRequest);
                                var method = HttpHelper.GetHttpRequestMethod(owner, executionOptions, tokenRequest);

                                NativeCallLogger.Log(
                                    owner, 
                                    executionOptions,
                                    sqlExecutionStep: sqlExecutionStep,
                                    callGuid,
                                    "itgenoah163",
                                    CallDirection.Inbound,
                                    tokenUrl,
                                    begin,
                                    endResponse,
                                    method,
                                    statusCode: null,
                                    responsePayload: rawTransportFailure,
                                    logRequestData,
                                    requestHeaders,
                                    responseHeaders,
                                    null,
                                    null,
                                    callCode,
                                    null,
                                    logRequestData,
                                    rawTransportFailure,
                                    callId,
                                    false,
                                    null,
                                    userLogOnCode,
                                    logNativeCallsToDisk,
                                    logNativeCallsToTrace,
                                    logNativeCallsToDiskFileNamePath
                                );

                                responseWasRecorded = true;
                            }

                            // What leaves here is the classified exception for HTTP failures, or
                            // the original for anything else. Either way the outer catch sees it
                            // with responseWasRecorded already true when logging is on.
                            throw convertedException;
                        }
                    }
                    finally
                    {
                        // The span is closed in the finally block on both success and failure,
                        // before the outer catch block runs.
                        executionOptions.EndActivitySpanLocked(owner, span);
                    }
                }
                catch (Exception exception)
                {
                    // This block also catches failures that escape the inner handling, such as an
                    // exception while starting the span. It writes an entry only if no earlier
                    // path recorded one.
                    DateTime endResponse = DateTime.UtcNow;

                    if (nativeCallCreatedSucceeded && !responseWasRecorded)
                    {
                        // This entry has no payload and no response headers; the exception object
                        // itself is passed to the logger instead.
                        string? noPayload = null;

                        var suffix = $"exception1-{exception.GetMessageCode(owner, executionOptions, "itgenoah164")}";
                        var callId = $"{callCode}-{suffix}";

                        var requestHeaders = HttpHelper.GetHttpRequestHeadersUserFriendlyString(owner, executionOptions, tokenRequest);
                        var method = HttpHelper.GetHttpRequestMethod(owner, executionOptions, tokenRequest);

                        NativeCallLogger.Log(
                            owner,
                            executionOptions,
                            sqlExecutionStep: sqlExecutionStep,
                            callGuid,
                            "itgenoah165",
                            CallDirection.Inbound,
                            tokenUrl,
                            begin,
                            endResponse,
                            method,
                            statusCode: null,
                            responsePayload: noPayload,
                            logRequestData,
                            requestHeaders,
                            null,
                            null,
                            null,
                            callCode,
                            null,
                            logRequestData,
                            noPayload,
                            callId,
                            false,
                            null,
                            userLogOnCode,
                            logNativeCallsToDisk,
                            logNativeCallsToTrace,
                            logNativeCallsToDiskFileNamePath,
                            null,
                            exception: exception
                        );
                    }

                    // A bare throw keeps the original stack trace and hands the exception to the
                    // outermost catch for annotation.
                    throw;
                }

                // Process the content.
                if (!string.IsNullOrEmpty(responseDataString))
                {
                    // A body that is not a JSON object makes Parse throw, and that exception is
                    // annotated by the outer catch like any other.
                    var jobject = JObject.Parse(responseDataString);

                    // The access token is looked up first under "token" and then under
                    // "access_token", and the first non-empty value wins. For example, the body
                    // {"access_token":"x","expires_in":3600} finds no "token" entry and takes "x"
                    // from the second lookup.
                    string? accessToken = null;

                    if (string.IsNullOrEmpty(accessToken))
                    {
                        var tokenEntryAccess = "token";

                        if (!string.IsNullOrEmpty(tokenEntryAccess))
                        {
                            accessToken = jobject[tokenEntryAccess]?.Value<string>();
                        }
                    }

                    if (string.IsNullOrEmpty(accessToken))
                    {
                        var tokenEntryAccess = "access_token";

                        if (!string.IsNullOrEmpty(tokenEntryAccess))
                        {
                            accessToken = jobject[tokenEntryAccess]?.Value<string>();
                        }
                    }

                    // If neither key yields a value, the call counts as failed even though the
                    // endpoint answered.
                    if (string.IsNullOrEmpty(accessToken))
                    {
                        throw new DraritixSystemException(owner, executionOptions, validationCode: "itgenoah166", errorMessage: $"Could not acquire a new access token.");
                    }

                    // The new refresh token is optional. When the endpoint sends none, this is
                    // null and the tuple carries null in that slot.
                    var newRefreshToken = jobject["refresh_token"]?.Value<string>();
                    
                    if (!string.IsNullOrEmpty(newRefreshToken))
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, $"Acquired a new refresh token.", "itgenoah167", LoggingLevel.Info, tags: LoggingTags.OAuthTags);
                    }

                    // expires_in is read as a nullable int, so a missing entry gives null rather
                    // than zero.
                    var expiresInSeconds = jobject["expires_in"]?.Value<int?>(); // Else: https://www.oauth.com/oauth2-servers/making-authenticated-requests/refreshing-an-access-token/
                    
                    // The expiry is measured from begin, not from the moment the response arrived.
                    // For example, begin 10:00:00 UTC with expires_in 3600 gives 11:00:00 UTC;
                    // without expires_in the expiry is null.
                    var expireTimeUtc =
                        expiresInSeconds is not null
                            ? begin.AddSeconds(expiresInSeconds.Value)
                            : (DateTime?)null;

                    // The tuple order is: access token, new refresh token or null, raw response
                    // body, acquisition time (begin), and expiry time or null.
                    return (accessToken, newRefreshToken, responseDataString, begin, expireTimeUtc);
                }
                else
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenoah168", "No access tokens received for refresh token from OAuth endpoint.");
                }
            }
            catch (Exception e)
            {
                // Every exception leaving the main block is tagged with context before it is
                // rethrown: the client ID and redirect URI, whether a secret was present, and the
                // lengths of the refresh token, secret and token URL, but not the secret or token
                // values themselves.
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-client-id", clientId);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oauth-exchange-token-has-client-secret", !string.IsNullOrEmpty(clientSecret));
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oauth-exchange-token-access-redirect-uri", redirectUri);
                // The null-conditional lengths turn a null input into 0. For example, a null
                // secret is recorded as has-client-secret false with length 0.
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oauth-exchange-token-access-refresh-token-length", refreshToken?.Length ?? 0);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oauth-exchange-token-access-client-secret-length", clientSecret?.Length ?? 0);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oauth-exchange-token-access-token-url-length", tokenUrl?.Length ?? 0);

                // The same exception object is rethrown with its added Data entries and its
                // original stack trace.
                throw;
            }
        }

        /// <summary>
        /// Null or empty text is returned unchanged. Otherwise the form-encoded pattern is applied
        /// first and the JSON pattern second, and each match is replaced by "***", so the same
        /// masking works for both request bodies and JSON responses.
        /// </summary>
        private static string? AnonymizeTokens(string? text)
        {
            return string.IsNullOrEmpty(text)
                ? text
                : JsonSecretValuesRegex.Replace(
                    FormEncodedSecretValuesRegex.Replace(text, "***"),
                    "***");
        }

        /// <summary>
        /// The match is exact and case-sensitive on the form key. For example, "refresh_token" is
        /// masked, while "grant_type" and "Refresh_Token" are not.
        /// </summary>
        static bool AlsoAnonymizeContentForTagName(string key)
        {
            return key is "refresh_token" or "client_secret";
        }
    }
}
