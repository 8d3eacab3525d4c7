/*
 * Exchanges an OAuth refresh token for a new access token by posting a form-encoded refresh_token
 * grant to a token endpoint and reading the JSON answer. Inputs are validated first, and then the
 * request body is built twice: once for sending and once with sensitive values masked for
 * diagnostics. The HTTP call runs inside a tracing span. Failures are translated into classified
 * exceptions, and native-call logging writes a record per call, guarded by a flag shared between
 * two nested handlers so a failure is not logged twice. Any exception leaving the method gets
 * diagnostic entries attached to its Data before it is rethrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;

using Draritix.Basics;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Draritix.Data;

public static partial class OAuthHelper
{
    /// <summary>
    /// Returns the access token, the refresh token from the answer, the raw JSON answer, the UTC
    /// time the request started and an optional expiry time. Throws DraritixSystemException if any
    /// of these is too short: client secret of 5 characters or fewer, refresh token of 8 or fewer,
    /// token URL of 12 or fewer, or client ID of 4 or fewer. For example, a 6-character secret
    /// passes and a 5-character one fails.
    /// </summary>
    public static (string access_token, string refresh_token, string raw_answer, DateTime refresh_token_acquired_at, DateTime? refresh_token_expires_at) ExchangeOAuthRefreshTokenForAccessToken(
        GlobalState? owner,
        ExecutionOptions? executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        IProviderManager? manager,
        string? providerName,
        string? dataContainerAlias,
        string refreshToken,
        string? redirectUri,
        string clientId,
        string? clientSecret,
        string tokenUrl,
        DateTime? accesTokenLastAcquiredUtc,
        string userLogOnCode,
        bool logNativeCallsToDisk,
        bool logNativeCallsToTrace,
        string? logNativeCallsToDiskFileNamePath)
    {
        // This outer try exists so that the catch at the end enriches every exception, including
        // the validation exceptions thrown just below.
        try
        {
            if (string.IsNullOrEmpty(clientSecret))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenoah003",
                    "Missing client secret.");
            }

            // The empty check runs first, so a null secret raises the "missing" exception and
            // never reaches this Length access.
            if (clientSecret.Length <= 5)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenoah004",
                    $"The client secret has an unrealistic short value for security-sensitive information ({clientSecret.Length:N0} characters).");
            }

            if (string.IsNullOrEmpty(refreshToken))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenoah005",
                    "Missing original refresh token.");
            }

            if (refreshToken.Length <= 8)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenoah006",
                    $"The refresh token has an unrealistic short value for security-sensitive information ({refreshToken.Length:N0} characters).");
            }

            if (string.IsNullOrEmpty(tokenUrl))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenoah007",
                    "Missing token URL.");
            }

            if (tokenUrl.Length <= 12)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenoah008",
                    $"The token URL has an unrealistic short value ({tokenUrl.Length:N0} characters).");
            }

            if (string.IsNullOrEmpty(clientId))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenoah009",
                    "Missing client ID.");
            }

            if (clientId.Length <= 4)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenoah010",
                    $"The client ID has an unrealistic short value ({clientId.Length:N0} characters).");
            }

            // This line goes to the sensitive trace channel, and both the URL and the refresh
            // token pass through the anonymizers before being written.
            DraritixTrace.WriteSensitiveLine(owner, executionOptions,
                $"Retrieve access token using refresh token from OAuth URL '{HttpHelper.AnonymizeUrl(owner, executionOptions, tokenUrl)}' using refresh token '{HttpHelper.AnonymizeToken(owner, executionOptions, refreshToken)}'.", "itgenoah079", LoggingLevel.Debug);

            // Prepare parameters.
            //
            Dictionary<string, string> valuesMap = new(4);

            // These four keys form the refresh_token grant body, and their insertion order is the
            // order they appear in the encoded body.
            valuesMap.AddSafe(owner, executionOptions, "grant_type", "refresh_token");
            valuesMap.AddSafe(owner, executionOptions, "refresh_token", refreshToken);
            valuesMap.AddSafe(owner, executionOptions, "client_id", clientId);
            valuesMap.AddSafe(owner, executionOptions, "client_secret", clientSecret);

            // Each key and value is URL-encoded separately and joined as key=value pairs with '&',
            // giving for example
            // grant_type=refresh_token&refresh_token=...&client_id=...&client_secret=....
            string postDataString = StringifyFormat.JoinNull("&",
                    valuesMap.Select(b =>
                        $"{HttpHelper.UrlEncode(owner, executionOptions, b.Key)}={HttpHelper.UrlEncode(owner, executionOptions, b.Value)}"));

            // Same layout as the sent body, but any key for which AlsoAnonymizeContentForTagName
            // returns true gets a fixed placeholder instead of its value. This masked string is
            // used only for the debug information built when an HTTP error carries a payload.
            string postDataStringLogging = StringifyFormat.JoinNull("&",
                valuesMap.Select(x =>
                    $"{HttpHelper.UrlEncode(owner, executionOptions, x.Key)}=" +
                    (AlsoAnonymizeContentForTagName(x.Key)
                        ? "***anonymized value***"
                        : HttpHelper.UrlEncode(owner, executionOptions, x.Value))));

            // UTF-8 without a BOM, so the byte count set as ContentLength below matches exactly
            // what is written to the request stream.
            byte[] postData = EncodingUtility.Utf8NoBom.GetBytes(postDataString);

            IDraritixHttpRequest httpWebRequest = HttpHelper.GetHttpPostRequest(owner, executionOptions,
                null, tokenUrl, null, null, 10 * 10_000, 10 * 10_000, null, false, "application/x-www-form-urlencoded",
                "POST");

            // ContentLength is set before the request stream is opened, and it must equal the
            // number of bytes written at the Write call.
            httpWebRequest.ContentLength = postData.Length;

            // Unlike the earlier sensitive trace, this debug line writes the token URL and client
            // ID as they are.
            DraritixTrace.WriteLine(owner, executionOptions,
                $"Get access_token and new refresh_token on '{tokenUrl}' for client ID '{clientId}'.", "itgenoah041",
                LoggingLevel.Debug, tags: LoggingTags.OAuthTags);

            // This start time is the timestamp for the native-call logs, the acquired-at value
            // that is returned, and the base for the computed expiry.
            DateTime nativeRequestStartUtc = DateTime.UtcNow;

            using (Stream stream = httpWebRequest.GetRequestStream(owner, executionOptions))
            {
                stream.Write(postData, 0, postData.Length);
            }

            // Native-call logging is active if either sink is enabled. The trace id ties together
            // whichever success or failure record gets written for this call.
            bool logNativeCalls = logNativeCallsToDisk || logNativeCallsToTrace;
            string operationName = nameof(ExchangeOAuthRefreshTokenForAccessToken);
            Guid operationTraceId = Uuid7Utility.CreateNew();
            // The sent body is passed through AnonymizeTokens for every native-call log record, so
            // the raw postDataString is never logged.
            string? requestDataLogging = AnonymizeTokens(postDataString);
            // Shared by both catch blocks below. Whichever handler writes a native-call record
            // first sets it, so later handlers skip their own record.
            bool wroteNativeTraceSuccess = false;

            string? answerJson;

            try
            {
                // The span may be null, so every span call uses the null-conditional operator. It
                // is labelled with the token URL.
                SpanInformation? oauthSpan = executionOptions.StartActivityLocked(owner, "OAuth Refresh Token for Access Token", "request", "http", null, "itgenoah105");
                oauthSpan?.SetLabel("nk", tokenUrl);

                try
                {
                    try
                    {
                        // The response is disposed only after the answer has been read and the
                        // success record written.
                        using (IDraritixHttpResponse responseMessage = httpWebRequest.GetResponse(owner, executionOptions))
                        {
                            DateTime nativeRequestFinishUtc = DateTime.UtcNow;

                            // The three out values from reading the answer are discarded. Only the
                            // decompressed body text is kept.
                            answerJson = HttpHelper.GetUncompressedAnswer(owner,
                                executionOptions, responseMessage, 30 * 1000, out _, out _, out _);

                            if (logNativeCalls)
                            {
                                string logTimeSegment = $"{nameof(ExchangeOAuthRefreshTokenForAccessToken)}-success";
                                HttpStatusCode? responseStatusCode = HttpHelper.GetHttpGetWebResponseStatusCode(owner, executionOptions, responseMessage);
                                string? requestDataSanitized = HttpHelper.GetHttpRequestHeadersUserFriendlyString(owner, executionOptions, httpWebRequest);
                                string? responseDataSanitized = HttpHelper.GetHttpResponseHeadersUserFriendlyString(owner, executionOptions, responseMessage);
                                string requestMethod = HttpHelper.GetHttpRequestMethod(owner, executionOptions, httpWebRequest);
                                // The success record logs the answer through AnonymizeTokens both
                                // times it is passed. Request and response headers are logged as
                                // the user-friendly strings computed just above.
                                NativeCallLogger.Log(owner, executionOptions, sqlExecutionStep, operationTraceId, "itgenoah068", CallDirection.Inbound, tokenUrl, nativeRequestStartUtc, nativeRequestFinishUtc, requestMethod, $"{responseStatusCode}", AnonymizeTokens(answerJson), requestDataLogging, requestDataSanitized, responseDataSanitized, null, null, operationName, null, requestDataLogging, AnonymizeTokens(answerJson), logTimeSegment, true, null, userLogOnCode, logNativeCallsToDisk, logNativeCallsToTrace, logNativeCallsToDiskFileNamePath, null, null);
                                // Setting the flag here means that if disposing the response
                                // throws afterwards, neither catch writes a second record.
                                wroteNativeTraceSuccess = true;
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        // The failure time is taken first and the exception is attached to the
                        // span before any translation, so the span sees the original exception.
                        DateTime nativeRequestFinishErrorUtc = DateTime.UtcNow;
                        oauthSpan?.CaptureException(owner, executionOptions, exception);
                        Exception errorException;
                        string? responseHeadersError;
                        string? answerJsonError;

                        // Only DraritixHttpException is translated into a classified OAuth
                        // exception. Any other exception is rethrown as it is, with no response
                        // headers or answer.
                        if (exception is DraritixHttpException httpEx)
                        {
                            string? errorCode = null;
                            string? debugLogging = null;

                            DraritixHttpException? draritixHttpException = HttpHelper.TryTranslateTransportFailure(owner, executionOptions, httpEx);
                            // A translated exception with a status code means the server answered.
                            // Headers, an error code derived from the status, and debug
                            // information built from the masked body are collected, and that call
                            // also yields the error answer text.
                            if (draritixHttpException?.ResponsePayload?.StatusCode != null)
                            {
                                responseHeadersError = HttpHelper.GetHttpResponseHeadersUserFriendlyString(owner, executionOptions, draritixHttpException.ResponsePayload);
                                errorCode = HttpHelper.GetHttpResponseMessageCode(owner, executionOptions, draritixHttpException.ResponsePayload.StatusCode);
                                debugLogging = HttpHelper.GetDebugInformation(owner, executionOptions, httpWebRequest, draritixHttpException.ResponsePayload, postDataStringLogging, true, out answerJsonError, out _);
                            }
                            else
                            {
                                // No HTTP payload, so there are no headers or answer, and the
                                // error code has to come from the transport status.
                                responseHeadersError = null;
                                answerJsonError = null;

                                if (httpEx.TransportStatus.HasValue)
                                {
                                    // Only timeout, keep-alive failure and secure-channel failure
                                    // get their own trace line and error code. Any other status
                                    // leaves errorCode null for the generic branch below.
                                    switch (httpEx.TransportStatus)
                                    {
                                        case WebExceptionStatus.Timeout:
                                            {
                                                // The timeout is read back from the request so that
                                                // the logged value is the one actually used.
                                                long timeoutMs = httpWebRequest.Timeout;
                                                DraritixTrace.WriteLine(owner, executionOptions,
                                                    $"Web server gateway timeout error without HTTP payload occurred at {nativeRequestStartUtc.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")} UTC when executing OAuth request (timeout {timeoutMs:N0} ms):", "itgenoah042",
                                                    LoggingLevel.Error, timeoutMs: timeoutMs, tags: LoggingTags.OAuthTags);

                                                errorCode = "itgenoah029";
                                                break;
                                            }

                                        case WebExceptionStatus.KeepAliveFailure:
                                            DraritixTrace.WriteLine(owner, executionOptions,
                                                $"Web server keep alive failure without HTTP payload occurred at {nativeRequestStartUtc} UTC when executing OAuth request:", "itgenoah043",
                                                LoggingLevel.Error, tags: LoggingTags.OAuthTags);

                                            errorCode = "itgenoah030";

                                            break;

                                        case WebExceptionStatus.SecureChannelFailure:
                                            DraritixTrace.WriteLine(owner, executionOptions,
                                                $"Web server secure channel failure without HTTP payload occurred at {nativeRequestStartUtc} UTC when executing OAuth request:", "itgenoah069",
                                                LoggingLevel.Error, tags: LoggingTags.OAuthTags);

                                            errorCode = "itgenoah070";
                                            break;
                                    }
                                }

                                // Reached both when there is no transport status and when the
                                // status matched none of the three cases. A generic error code is
                                // assigned in either case.
                                if (string.IsNullOrEmpty(errorCode))
                                {
                                    DraritixTrace.WriteLine(owner, executionOptions,
                                        $"Web server internal server error '{httpEx.TransportStatus}' without HTTP payload occurred at {nativeRequestStartUtc} UTC when executing OAuth request. No payload.", "itgenoah044",
                                        LoggingLevel.Error, tags: LoggingTags.OAuthTags);

                                    errorCode = "itgenoah031";
                                }
                            }

                            // The classifier receives the chosen error code, the original HTTP
                            // exception, any error answer and debug text, and the redirect URI.
                            // Its result is what gets thrown.
                            errorException = ClassifyOAuthException(owner, executionOptions, sqlExecutionStep, manager, providerName, dataContainerAlias, errorCode, httpEx,
                                    answerJsonError, debugLogging, redirectUri, true);
                        }
                        else
                        {
                            errorException = exception;
                            responseHeadersError = null;
                            answerJsonError = null;
                        }

                        // The flag check prevents a second record when the success record was
                        // already written before the failure.
                        if (!wroteNativeTraceSuccess && logNativeCalls)
                        {
                            string logTimeSegment = $"{nameof(ExchangeOAuthRefreshTokenForAccessToken)}-exception2-{exception.GetMessageCode(owner, executionOptions, "itgenoah074")}";
                            string? requestDataSanitized = HttpHelper.GetHttpRequestHeadersUserFriendlyString(owner, executionOptions, httpWebRequest);
                            string requestMethodInException = HttpHelper.GetHttpRequestMethod(owner, executionOptions, httpWebRequest);
                            NativeCallLogger.Log(owner, executionOptions, sqlExecutionStep, operationTraceId, "itgenoah052", CallDirection.Inbound, tokenUrl, nativeRequestStartUtc, nativeRequestFinishErrorUtc, requestMethodInException, null, answerJsonError, requestDataLogging, requestDataSanitized, responseHeadersError, null, null, operationName, null, requestDataLogging, answerJsonError, logTimeSegment, false, null, userLogOnCode, logNativeCallsToDisk, logNativeCallsToTrace, logNativeCallsToDiskFileNamePath, null, null);
                            wroteNativeTraceSuccess = true;
                        }

                        throw errorException;
                    }
                }
                finally
                {
                    // The span is ended on both the success and failure paths, before the outer
                    // catch below runs.
                    executionOptions.EndActivitySpanLocked(owner, oauthSpan);
                }
            }
            catch (Exception exception)
            {
                // Exceptions arrive here after the inner handler has finished, including ones
                // thrown while starting or ending the span or while writing the inner failure
                // record.
                DateTime nativeRequestFinishErrorUtc = DateTime.UtcNow;

                // A record is written only if nothing was logged yet, so a failure already logged
                // by the inner catch is not logged again. This record also carries the exception
                // object.
                if (logNativeCalls && !wroteNativeTraceSuccess)
                {
                    string? answerJsonError = null;
                    string logTimeSegment = $"{nameof(ExchangeOAuthRefreshTokenForAccessToken)}-exception1-{exception.GetMessageCode(owner, executionOptions, "itgenoah075")}";
                    string? requestDataSanitized = HttpHelper.GetHttpRequestHeadersUserFriendlyString(owner, executionOptions, httpWebRequest);
                    string requestMethodInException = HttpHelper.GetHttpRequestMethod(owner, executionOptions, httpWebRequest);
                    NativeCallLogger.Log(owner, executionOptions, sqlExecutionStep, operationTraceId, "itgenoah053", CallDirection.Inbound, tokenUrl, nativeRequestStartUtc, nativeRequestFinishErrorUtc, requestMethodInException, null, answerJsonError, requestDataLogging, requestDataSanitized, null, null, null, operationName, null, requestDataLogging, answerJsonError, logTimeSegment, false, null, userLogOnCode, logNativeCallsToDisk, logNativeCallsToTrace, logNativeCallsToDiskFileNamePath, null, exception);
                }

                // A bare rethrow keeps the original stack trace and passes the exception to the
                // outermost catch.
                throw;
            }

            // An empty or null answer skips parsing and reaches the "no access tokens received"
            // exception at the end.
            if (!string.IsNullOrEmpty(answerJson))
            {
                // JObject.Parse throws on malformed JSON or on an answer that is not a JSON
                // object. That exception is caught only by the outermost catch, not by the
                // native-logging handlers.
                JToken? jsonToken = JObject.Parse(answerJson);

                // IBM API Connect Access Token response JSON are KEY/VALE pairs

                // IBM API Connect v5    : access_token
                // IBM API Connect v2018 : token
                //
                // https://www.ibm.com/support/knowledgecenter/SSMNED_5.0.0/com.ibm.apic.quickstart.doc/rapic_oauth_oidc_v5subs.html
                // https://www.ibm.com/support/knowledgecenter/SSFS6T/com.ibm.apic.toolkit.doc/rapic_oauth_oidc_v5subs_endpt.html

                string? token = null;

                // The "token" key is tried first and "access_token" second, and the first
                // non-empty value wins. For {"access_token":"abc"}, the first lookup finds nothing
                // and the second returns "abc".
                if (string.IsNullOrEmpty(token))
                {
                    string? keyAccessToken2 = "token";

                    if (!string.IsNullOrEmpty(keyAccessToken2))
                        token = jsonToken?[keyAccessToken2]?.Value<string>();
                }

                if (string.IsNullOrEmpty(token))
                {
                    string? keyAccessToken2 = "access_token";

                    if (!string.IsNullOrEmpty(keyAccessToken2))
                        token = jsonToken?[keyAccessToken2]?.Value<string>();
                }

                // Neither key gave a non-empty string, so the answer is treated as a failure even
                // though it was valid JSON.
                if (string.IsNullOrEmpty(token))
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenoah025",
                        "Could not acquire a new access token.");
                }

                // The refresh_token key may be missing. In that case the returned refresh token is
                // null despite the non-nullable tuple element, so callers must check it.
                string? refreshTokenNew = jsonToken?["refresh_token"]?.Value<string>();

                if (!string.IsNullOrEmpty(refreshTokenNew))
                {
                    DraritixTrace.WriteLine(owner, executionOptions,
                        $"Acquired a new refresh token '{HttpHelper.AnonymizeToken(owner, executionOptions, refreshTokenNew)}'.", "itgenoah045",
                        LoggingLevel.Debug, tags: LoggingTags.OAuthTags);
                }

                // expires_in is read as a nullable int. When it is missing, the expiry stays null
                // instead of defaulting.
                int? tokenExpirationSeconds = jsonToken?["expires_in"]?.Value<int?>();

                // The expiry counts from the request start, not the finish. For example, a start
                // of 10:00:00 UTC with expires_in 3600 gives 11:00:00 UTC, slightly earlier than
                // the server's own clock would give.
                DateTime? refreshTokenExpiresAt = tokenExpirationSeconds == null
                    ? null
                    : nativeRequestStartUtc.AddSeconds(tokenExpirationSeconds.Value);

                return (token, refreshTokenNew!, answerJson, nativeRequestStartUtc, refreshTokenExpiresAt);
            }

            // Reached only when the answer string is null or empty.
            throw new DraritixSystemException(owner, executionOptions, "itgenoah012",
                "No access tokens received for refresh token from OAuth endpoint.");
        }
        catch (Exception exception)
        {
            // Only the client ID, the redirect URI, whether a secret was present, and the lengths
            // of the refresh token, secret and token URL are attached, never the secret or token
            // values. Null inputs are recorded as length 0.
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-client-id", clientId);
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oauth-exchange-token-has-client-secret", !string.IsNullOrEmpty(clientSecret));
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oauth-exchange-token-access-redirect-uri", redirectUri);
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oauth-exchange-token-access-refresh-token-length", refreshToken?.Length ?? 0);
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oauth-exchange-token-access-client-secret-length", clientSecret?.Length ?? 0);
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oauth-exchange-token-access-token-url-length", tokenUrl?.Length ?? 0);
            // A bare rethrow keeps the original exception type and stack trace, and callers see it
            // with these extra Data entries added.
            throw;
        }
    }
}
