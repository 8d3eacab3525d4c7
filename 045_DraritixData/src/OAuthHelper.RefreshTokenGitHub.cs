/*
 * Exchanges an OAuth refresh token for a new access token by posting a form-encoded refresh_token
 * grant to a token URL and reading a form-encoded reply. The single method validates its inputs
 * and builds the real request body along with anonymized copies for tracing and logging. It sends
 * the request inside an activity span and returns the access token, any new refresh token, the raw
 * reply, the request start time and a computed expiry. Failures pass through three nested
 * handlers. The innermost turns HTTP errors into classified exceptions, the middle one logs the
 * call if that has not happened yet, and the outermost attaches diagnostic data before rethrowing.
 * A successLogged flag and one shared call id keep each request to at most one native call log
 * entry, written only when disk or trace logging is enabled.
 */
namespace Draritix.Data
{
    using Draritix.Basics;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Design;
    using System.Data;
    using System.Diagnostics.CodeAnalysis;
    using System.Dynamic;
    using System.Linq;
    using System.Net;
    using System.Reflection;    
    using System.Security.Cryptography;
    using System.Text;
    using System.Threading;
    using Exception = System.Exception;
    using HttpStatusCode = System.Net.HttpStatusCode;

    /// <summary>
    /// Helper functions for OAuth.
    /// </summary>
    public static partial class OAuthHelper
    {
        /// <summary>
        /// Exchanges an OAuth refresh token for an access token for GitHub GHES.
        /// </summary>
        /// <param name="owner">Owner session.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="sqlExecutionStep">SQL execution step.</param>
        /// <param name="manager">Provider manager.</param>
        /// <param name="providerName">Name of the provider.</param>
        /// <param name="dataContainerAlias">The alias of the data container.</param>
        /// <param name="refreshToken">The refresh token issued by the OAuth server.</param>
        /// <param name="redirectUri">URI to redirect to, e.g. https://localhost/</param>
        /// <param name="clientId">The OAuth client ID.</param>
        /// <param name="clientSecret">The OAuth 2 client secret without any encryption or encoding; plain text.</param>
        /// <param name="tokenUrl">The url to exchange the refresh token.</param>
        /// <param name="accesTokenLastAcquiredUtc">Last access token acquired, if any.</param>
        /// <param name="userLogOnCode">The user log on code to use while logging, if any.</param>
        /// <param name="logNativeCallsToDisk">Should native invocations to the OAuth server be logged to disk?</param>
        /// <param name="logNativeCallsToTrace">Should native invocations to the OAuth server be logged to the trace file?</param>
        /// <param name="logNativeCallsToDiskFileNamePath">If specified: the name of the file which contains all native OAuth server invocations. Especially useful for debugging.</param>
        /// <returns>A tuple (access token, refresh token, responsePayload, headCheckPerformedLastAtUtc, headCheckPerformedResultLastAtUtc).</returns>
        public static (String AccessToken, String RefreshToken, String ResponsePayload, DateTime HeadCheckPerformedLastAtUtc, DateTime? HeadCheckPerformedResultLastAtUtc) ExchangeOAuthRefreshTokenForAccessTokenGitHub(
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
            string logNativeCallsToDiskFileNamePath
        )
        {
            // The outer try covers validation, the HTTP exchange and reply parsing, so every
            // failure reaches the catch that attaches diagnostic data, including the input checks
            // below.
            try
            {
                // Each input is checked for null or empty before its length, so the Length reads
                // never run on null; the first failing check throws and the rest are skipped.
                if (string.IsNullOrEmpty(clientSecret))
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenoah122", "Missing client secret.");
                }

                // Secrets of five characters or fewer are rejected, so the shortest accepted
                // client secret has six characters.
                if (clientSecret.Length <= 5)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenoah123", $"The client secret has an unrealistic short value for security-sensitive information ({clientSecret.Length:N0} characters).");
                }

                if (string.IsNullOrEmpty(refreshToken))
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenoah124", "Missing original refresh token.");
                }

                // The refresh token must have at least nine characters.
                if (refreshToken.Length <= 8)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenoah125", $"The refresh token has an unrealistic short value for security-sensitive information ({refreshToken.Length:N0} characters).");
                }

                if (string.IsNullOrEmpty(tokenUrl))
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenoah126", "Missing token URL.");
                }

                if (tokenUrl.Length <= 12)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenoah127", $"The token URL has an unrealistic short value ({tokenUrl.Length:N0} characters).");
                }

                if (string.IsNullOrEmpty(clientId))
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenoah128", "Missing client ID.");
                }

                // The client ID must have at least five characters.
                if (clientId.Length <= 4)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenoah129", $"The client ID has an unrealistic short value ({clientId.Length:N0} characters).");
                }

                // The sensitive trace line shows the URL and the refresh token only through their
                // anonymizing helpers.
                DraritixTrace.WriteSensitiveLine(owner, executionOptions, $"Retrieve access token using refresh token from OAuth URL '{HttpHelper.AnonymizeUrl(owner, executionOptions, tokenUrl)}' using refresh token '{HttpHelper.AnonymizeToken(owner, executionOptions, refreshToken)}'.", "itgenoah130", LoggingLevel.Debug);

                // These four pairs form the refresh_token grant, with the client credentials sent
                // in the form body.
                var nameValueCollection = new Dictionary<string, string>(4);
                nameValueCollection.AddSafe(owner, executionOptions, "grant_type", "refresh_token");
                nameValueCollection.AddSafe(owner, executionOptions, @"refresh_token", refreshToken);
                nameValueCollection.AddSafe(owner, executionOptions, "client_id", clientId);
                nameValueCollection.AddSafe(owner, executionOptions, "client_secret", clientSecret);

                // Keys and values are URL-encoded separately and joined as key=value pairs with
                // "&", giving a body with pairs such as grant_type=refresh_token; this is the only
                // rendering actually sent.
                string postData = StringifyFormat.JoinNull("&", nameValueCollection.Select(b => $"{HttpHelper.UrlEncode(owner, executionOptions, b.Key)}={HttpHelper.UrlEncode(owner, executionOptions, b.Value)}"));
                // A second rendering of the same pairs swaps in a placeholder for the value of
                // each key that AlsoAnonymizeContentForTagName flags; it goes only into the HTTP
                // error debug text below.
                string anonymizedPostData = string.Join("&", nameValueCollection.Select(x =>
                {
                    var escapedKey = HttpHelper.UrlEncode(owner, executionOptions, x.Key);
                    var escapedValue = AlsoAnonymizeContentForTagName(x.Key) ? "***anonymized value***" : HttpHelper.UrlEncode(owner, executionOptions, x.Value);
                    return $@"{escapedKey}={escapedValue}";
                }));

                var postBytes = EncodingUtility.Utf8NoBom.GetBytes(postData);

                // Prepare the HTTP request to the OAuth 2 token URL.
                IDraritixHttpRequest webRequest = HttpHelper.GetHttpPostRequest(owner, executionOptions, null, tokenUrl, null, null, 100000, 100000, null, false, "application/x-www-form-urlencoded", "POST", null, true, false, null, null, true);
                // ContentLength comes from the encoded byte array, so the declared length matches
                // exactly what is written to the request stream.
                webRequest.ContentLength = postBytes.Length;

                DraritixTrace.WriteLine(owner, executionOptions, $@"Get access_token and new refresh_token on '{tokenUrl}' for client ID '{clientId}'.", "itgenoah131", LoggingLevel.Debug, logTags: LoggingTags.OAuthTags);

                // Write the request to the token URL.
                var headCheckPerformedLastAtUtc = DateTime.UtcNow;

                // The timestamp taken just above, before the body is written, is the request start
                // in every native call log entry, the fourth returned tuple item, and the base to
                // which expires_in is added.
                using (var requestStream = webRequest.GetRequestStream(owner, executionOptions))
                {
                    requestStream.Write(postBytes, 0, postBytes.Length);                    
                }

                // A native call entry is written when either disk or trace logging is requested;
                // both flags are also passed to the logger to choose its targets.
                var nativeCallsToLog = logNativeCallsToDisk || logNativeCallsToTrace;
                // The method's own name prefixes each identification code, so the success and the
                // two failure paths differ only by the suffixes "success", "exception2-" and
                // "exception1-".
                var trackingCallName = $"{nameof(ExchangeOAuthRefreshTokenForAccessTokenGitHub)}";
                // One id is created per call and shared by all three logging sites, so whichever
                // path logs uses the same id.
                var nativeCallId = Uuid7Utility.CreateNew();

                // This token-anonymized body is what the native call logs record as the request,
                // distinct from anonymizedPostData used in the error debug text.
                string anonymizedRequestBody = AnonymizeTokens(postData);
                // The flag is set after an inner log entry is written; the middle catch checks it
                // so a failure already logged is not logged a second time.
                bool successLogged = false;
                // It stays null unless a response body is read, and is checked after the try
                // block.
                string webAnswer = null;
                try
                {
                    // The span may be null, hence the null-conditional calls; the finally below
                    // ends it on both success and failure.
                    var span = executionOptions.StartActivityLocked(owner, $@"OAuth Refresh Token for Access Token", "request", "http", null, "itgenoah132");
                    span?.SetLabel("nk", tokenUrl);

                    try
                    {
                        try
                        {
                            // The response is disposed when this block ends, after its body has
                            // been read and, when enabled, logged with its headers.
                            using (var webResponse = webRequest.GetResponse(owner, executionOptions))
                            {
                                // Taken right after GetResponse returns, this is the response time
                                // in the success entry.
                                var responseReceivedAtUtc = DateTime.UtcNow;

                                // Only the uncompressed body is kept; the other out values are
                                // discarded.
                                webAnswer = HttpHelper.GetUncompressedAnswer(owner, executionOptions, webResponse, 30000, out string _, out string _, out HttpStatusCode? _);

                                if (nativeCallsToLog)
                                {
                                    string identificationCode = $"{trackingCallName}" + '-' + "success";
                                    HttpStatusCode? httpResponseStatusCode = HttpHelper.GetHttpGetWebResponseStatusCode(owner, executionOptions, webResponse);
                                    var httpRequestHeaders = HttpHelper.GetHttpRequestHeadersUserFriendlyString(owner, executionOptions, webRequest);
                                    var httpResponseHeaders = HttpHelper.GetHttpResponseHeadersUserFriendlyString(owner, executionOptions, webResponse);
                                    var method = HttpHelper.GetHttpRequestMethod(owner, executionOptions, webRequest);

                                    // The success entry records the anonymized reply and request,
                                    // both header sets and the status code; the flag is set only
                                    // after Log returns, so a throw from the logger is logged as a
                                    // failure by the catch below.
                                    NativeCallLogger.Log(owner, executionOptions, sqlExecutionStep, nativeCallId, "itgenoah133", CallDirection.Inbound, tokenUrl, headCheckPerformedLastAtUtc, responseReceivedAtUtc, method, $"{httpResponseStatusCode}", AnonymizeTokens(webAnswer), anonymizedRequestBody, httpRequestHeaders, httpResponseHeaders, null, null, trackingCallName, null, anonymizedRequestBody, AnonymizeTokens(webAnswer), identificationCode, true, null, userLogOnCode, logNativeCallsToDisk, logNativeCallsToTrace, logNativeCallsToDiskFileNamePath, null, null);
                                    successLogged = true;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Exceptions from sending, reading or success logging land here, and
                            // the span records each one first.
                            var responseReceivedAtUtc = DateTime.UtcNow;
                            span?.CaptureException(owner, executionOptions, ex, false);
                            string anonymizedResponsePayload = null;
                            string httpResponseHeaders;

                            Exception newException;
                            // Only DraritixHttpException is classified; the branches below differ
                            // by whether the server sent an HTTP response.
                            if (ex is DraritixHttpException exWeb)
                            {
                                string codeLocal;
                                string convertedMessageMessage;
                                var translatedTransportFailureWebException = HttpHelper.TryTranslateTransportFailure(owner, executionOptions, exWeb);

                                // A translated failure carrying a status code means the server
                                // answered with an error, so headers, a status-based message code
                                // and debug text are extracted; the debug call also yields the
                                // anonymized response payload used for logging and classification.
                                if (translatedTransportFailureWebException?.ResponsePayload?.StatusCode != null)
                                {
                                    // Something found in the HTTP response.
                                    httpResponseHeaders = HttpHelper.GetHttpResponseHeadersUserFriendlyString(owner, executionOptions, translatedTransportFailureWebException.ResponsePayload);

                                    codeLocal = HttpHelper.GetHttpResponseMessageCode(owner, executionOptions, translatedTransportFailureWebException.ResponsePayload.StatusCode);

                                    convertedMessageMessage = HttpHelper.GetDebugInformation(owner, executionOptions, webRequest, translatedTransportFailureWebException.ResponsePayload, anonymizedPostData, true, out anonymizedResponsePayload, out _);
                                }
                                else
                                {
                                    // Just a transport failure without a response error.
                                    httpResponseHeaders = null;
                                    // With no response, headers, payload and message stay null,
                                    // and the transport status alone picks the message code and
                                    // trace text.
                                    anonymizedResponsePayload = null;
                                    convertedMessageMessage = null;

                                    switch (exWeb.TransportStatus)
                                    {
                                        case WebExceptionStatus.Timeout:
                                            var timeout = webRequest.Timeout;

                                            // Only the timeout message formats the request start
                                            // as day-month-year with five fractional second digits
                                            // and reports the request's Timeout in milliseconds;
                                            // the other cases print the DateTime with default
                                            // formatting.
                                            DraritixTrace.WriteLine(owner, executionOptions, $"Web server gateway timeout error without HTTP payload occurred at {headCheckPerformedLastAtUtc.ToString(@"dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")} UTC when executing OAuth request (timeout {timeout:N0} ms):", "itgenoah134", LoggingLevel.Error, timeoutMs: timeout, logTags: LoggingTags.OAuthTags);
                                            codeLocal = "itgenoah145";
                                            break;

                                        case WebExceptionStatus.KeepAliveFailure:
                                            DraritixTrace.WriteLine(owner, executionOptions, $"Web server keep alive failure without HTTP payload occurred at {headCheckPerformedLastAtUtc} UTC when executing OAuth request:", "itgenoah135", LoggingLevel.Error, logTags: LoggingTags.OAuthTags);
                                            codeLocal = "itgenoah146";
                                            break;

                                        case WebExceptionStatus.SecureChannelFailure:
                                            DraritixTrace.WriteLine(owner, executionOptions, $"Web server secure channel failure without HTTP payload occurred at {headCheckPerformedLastAtUtc} UTC when executing OAuth request:", "itgenoah136", LoggingLevel.Error, logTags: LoggingTags.OAuthTags);
                                            codeLocal = "itgenoah147";
                                            break;

                                        // Any other transport status lands here with its own code
                                        // and the status name in the trace.
                                        default:
                                            DraritixTrace.WriteLine(owner, executionOptions, $"Web server internal server error '{exWeb.TransportStatus}' without HTTP payload occurred at {headCheckPerformedLastAtUtc} UTC when executing OAuth request. No payload.", "itgenoah137", LoggingLevel.Error, logTags: LoggingTags.OAuthTags);
                                            codeLocal = "itgenoah148";
                                            break;
                                    }
                                }

                                // ClassifyOAuthException turns the collected code, payload and
                                // message into the exception actually thrown, with the original
                                // exception passed along.
                                newException = ClassifyOAuthException(owner, executionOptions, sqlExecutionStep, manager, providerName, dataContainerAlias, codeLocal, ex, anonymizedResponsePayload, convertedMessageMessage, redirectUri, true);
                            }
                            else
                            {
                                // Exceptions of other types are rethrown as they are, with no
                                // headers or payload for the log.
                                newException = ex;
                                httpResponseHeaders = null;
                                anonymizedResponsePayload = null;
                            }

                            // A failure entry is written only if nothing was logged for this call
                            // yet; its status code is null and its identification code ends with
                            // the exception's message code.
                            if (successLogged == false && nativeCallsToLog)
                            {
                                string identificationCode = $"{trackingCallName}" + '-' + "exception2-" + ex.GetMessageCode(owner, executionOptions, "itgenoah138");
                                var httpRequestHeaders = HttpHelper.GetHttpRequestHeadersUserFriendlyString(owner, executionOptions, webRequest);
                                var method = HttpHelper.GetHttpRequestMethod(owner, executionOptions, webRequest);

                                NativeCallLogger.Log(owner, executionOptions, sqlExecutionStep, nativeCallId, "itgenoah139", CallDirection.Inbound, tokenUrl, headCheckPerformedLastAtUtc, responseReceivedAtUtc, method, null, anonymizedResponsePayload, anonymizedRequestBody, httpRequestHeaders, httpResponseHeaders, null, null, trackingCallName, null, anonymizedRequestBody, anonymizedResponsePayload, identificationCode, false, null, userLogOnCode, logNativeCallsToDisk, logNativeCallsToTrace, logNativeCallsToDiskFileNamePath, null, ex);
                                // Setting the flag here stops the middle catch from writing a
                                // second entry when newException reaches it.
                                successLogged = true;
                            }

                            // The exception passes through the finally, which ends the span, and
                            // then into the catch below.
                            throw newException;
                        }
                    }
                    finally
                    {
                        executionOptions.EndActivitySpanLocked(owner, span);
                    }
                }
                catch (Exception ex)
                {
                    // This catch sees the rethrown newException as well as failures from outside
                    // the inner handler, such as starting or ending the span.
                    var responseReceivedAtUtc = DateTime.UtcNow;

                    // Because the inner catch sets the flag after logging, only failures not
                    // logged there are logged here, without response headers or payload.
                    if (nativeCallsToLog && successLogged == false)
                    {
                        string anonymizedResponsePayload = null;
                        string identificationCode = $"{trackingCallName}" + '-' + "exception1-" + ex.GetMessageCode(owner, executionOptions, "itgenoah140");
                        var httpRequestHeaders = HttpHelper.GetHttpRequestHeadersUserFriendlyString(owner, executionOptions, webRequest);
                        var method = HttpHelper.GetHttpRequestMethod(owner, executionOptions, webRequest);

                        NativeCallLogger.Log(owner, executionOptions, sqlExecutionStep, nativeCallId, "itgenoah141", CallDirection.Inbound, tokenUrl, headCheckPerformedLastAtUtc, responseReceivedAtUtc, method, null, anonymizedResponsePayload, anonymizedRequestBody, httpRequestHeaders, null, null, null, trackingCallName, null, anonymizedRequestBody, anonymizedResponsePayload, identificationCode, false, null, userLogOnCode, logNativeCallsToDisk, logNativeCallsToTrace, logNativeCallsToDiskFileNamePath, null, ex);
                    }

                    throw;
                }

                // The reply is read as URL-encoded form data, not JSON; a null or empty reply is
                // an error.
                if (!string.IsNullOrEmpty(webAnswer))
                {
                    var parsedQueryString = HttpHelper.ParseQueryString(owner, executionOptions, webAnswer);
                    // access_token is preferred and token is the fallback key; if neither has a
                    // value the call fails even though the HTTP request succeeded.
                    var accessToken = parsedQueryString["access_token"];

                    if (string.IsNullOrEmpty(accessToken))
                    {
                        accessToken = parsedQueryString["token"];
                    }

                    if (string.IsNullOrEmpty(accessToken))
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgenoah142", "Could not acquire a new access token.");
                    }

                    // A new refresh token is optional: it is returned as the reply gave it,
                    // possibly null or empty, and only its presence is traced.
                    var refreshTokenNew = parsedQueryString["refresh_token"];

                    if (!string.IsNullOrEmpty(refreshTokenNew))
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, "Acquired a new refresh token.", "itgenoah143", LoggingLevel.Debug, logTags: LoggingTags.OAuthTags);
                    }

                    parsedQueryString.AllKeys.WhereNotNullOrEmpty().Select(b => (b, parsedQueryString[b])).ToDictionarySafe(owner, executionOptions, kvp => kvp.Item1, kvp => kvp.Item2);

                    // Expires in is in seconds. Lifetime of the access token.
                    int? accessTokenRemainingLifetimeMaximumSeconds = DataUtility.ConvertToInt32(owner, executionOptions, parsedQueryString["expires_in"]);

                    // expires_in seconds are counted from the request start, not the response
                    // time; a start of 12:00:00 UTC with expires_in 3600 gives 13:00:00 UTC, and
                    // when the conversion yields no value the fifth item is null.
                    var accessTokenValidToDateTimeUtc = accessTokenRemainingLifetimeMaximumSeconds.HasValue ? headCheckPerformedLastAtUtc.AddSeconds(accessTokenRemainingLifetimeMaximumSeconds.Value) : (DateTime?)null;

                    // The fourth item is the request start time and the fifth the computed expiry;
                    // the raw reply, tokens included, is returned as ResponsePayload.
                    return (accessToken, refreshTokenNew, webAnswer, headCheckPerformedLastAtUtc, accessTokenValidToDateTimeUtc);
                }
                else
                {
                    // A successful response with a null or empty body ends here.
                    throw new DraritixSystemException(owner, executionOptions, "itgenoah144", "No access tokens received for refresh token from OAuth endpoint.");
                }
            }
            catch (Exception ex)
            {
                // The data attached here holds the client ID, the redirect URI, whether a secret
                // was present and the lengths of refresh token, secret and URL, but not the secret
                // or token values themselves.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-client-id", clientId, false);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oauth-exchange-token-has-client-secret", !string.IsNullOrEmpty(clientSecret), false);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oauth-exchange-token-access-redirect-uri", redirectUri, false);
                // The lengths fall back to 0 because this catch also receives the validation
                // failures thrown when these inputs are null.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oauth-exchange-token-access-refresh-token-length", refreshToken?.Length ?? 0, false);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oauth-exchange-token-access-client-secret-length", clientSecret?.Length ?? 0, false);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oauth-exchange-token-access-token-url-length", tokenUrl?.Length ?? 0, false);

                // A bare throw rethrows the same exception object together with its added Data
                // entries.
                throw;
            }
        }
    }
}
