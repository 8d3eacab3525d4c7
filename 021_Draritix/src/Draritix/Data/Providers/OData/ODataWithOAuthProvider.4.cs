/*
 * Implements the OAuth client-credentials token exchange and adds bearer authentication to
 * outgoing HTTP requests for this OData provider. ExchangeOAuthClientCredentialsForAccessToken
 * checks the stored client-credentials token, client ID, secret and token URL, then posts a
 * form-encoded grant request. From the JSON reply it builds an access token with an expiry and
 * stores it through SetOAuthToken. It also stores any changed refresh token.
 * AddAuthenticationToRequest reads the current token through GetOAuthToken and, when the token is
 * close to expiry, calls Reauthenticate and reads the token again before writing the Authorization
 * header. ResetHttpMemoryCache replaces the cookie container that requests share when
 * AddCookieContainerToRequest is set.
 */
#nullable enable

using Draritix.Basics;

using Microsoft.Net.Http.Headers;

using Newtonsoft.Json.Linq;

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Net;


namespace Draritix.Data.Providers.OData
{
    /// <summary>
    /// Draritix SQL provider for an <a href="http://www.odata.org/">Open Data Protocol (OData)</a> data source.
    /// </summary>
    public abstract partial class ODataWithOAuthProvider : ODataProvider, ISupportsOAuth
    {
        /// <summary>
        /// Exchanges informtion for an OAuth client token to a access token for this data source.
        /// </summary>
        protected virtual void ExchangeOAuthClientCredentialsForAccessToken(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep? sqlExecutionStep,
            OAuthToken oauthToken,
            string tokenUrl,
            ObjectDefinition? objectDefinition,
            OAuthAuthEndpoint? oauthEndpoint)
        {
            // The client-credentials token, client ID and secret are read once into locals, so all
            // checks and the request below use the same values.
            var originalTokenValue = oauthToken.TokenValue;
            var clientId = oauthToken.ClientId;
            var secret = oauthToken.ClientSecret;

            // Checks run in a fixed order: secret, original token value, token URL, client ID,
            // then token type. Only the first failing check raises its error, so a value that is
            // both missing and of the wrong type reports only the missing value.
            if (string.IsNullOrEmpty(secret))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenoda364",
                    "Missing client secret."
                    );
            }

            // A secret of 5 characters or fewer is rejected; 6 is the shortest accepted length.
            if (secret.Length <= 5)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenoda365",
                    $"The {DisplayName} client secret has an unrealistic short value for security-sensitive information ({secret.Length:N0} characters).");
            }

            if (string.IsNullOrEmpty(originalTokenValue))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenoda366",
                    "Missing original " + DisplayName + " client credentials."
                );
            }

            // The original token value must be longer than 8 characters; a 9-character value
            // passes.
            if (originalTokenValue.Length <= 8)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenoda367",
                    $"The {DisplayName} client credentials has an unrealistic short value for security-sensitive information ({originalTokenValue.Length:N0} characters).");
            }

            if (string.IsNullOrEmpty(tokenUrl))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenoda368",
                    "Missing " + DisplayName + " token URL."
                );
            }

            // Token URLs of 12 characters or fewer are rejected before any network call is made.
            if (tokenUrl.Length <= 12)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenoda369",
                    $"The {DisplayName} token URL has an unrealistic short value ({tokenUrl.Length:N0} characters).");
            }

            if (string.IsNullOrEmpty(clientId))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenoda370",
                    "Missing " + DisplayName + " client ID."
                );
            }

            // Client IDs need at least 5 characters.
            if (clientId.Length <= 4)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenoda371",
                   $"The {DisplayName} client ID has an unrealistic short value ({clientId.Length:N0} characters).");
            }

            // Only tokens of type ClientCredentials may start this flow. An access token or
            // authorization code passed here stops with an error instead of being sent as a grant.
            if (oauthToken.Type != OAuthTokenType.ClientCredentials)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenoda372",
                    $"Wrong {DisplayName} token type '{oauthToken.Type}' instead of client credentials."
                );
            }

            // The URL and token are passed through the owner's anonymizers before they reach the
            // sensitive trace, so the raw values are not written there.
            DraritixTrace.WriteSensitiveLine(owner, executionOptions,
                $"Retrieve {DisplayName} access token using client credentials from OAuth URL '{owner.AnonymizeUrl(executionOptions, tokenUrl, false)}' using refresh token '{owner.AnonymizeToken(executionOptions, originalTokenValue)}'.",
                "itgenoda713",
                dataSource: Name,
                containerId: DataContainerAlias
            );

            // The form holds at most four fields: grant_type, an optional scope, client_id and
            // client_secret.
            var postData = new Dictionary<string, string>(4);

            postData.AddSafe(owner, executionOptions, "grant_type", "client_credentials");

            // A scope is sent only when the endpoint exists and its scope is non-empty; otherwise
            // the field is left out of the form.
            if (!string.IsNullOrEmpty(oauthEndpoint?.Scope))
            {
                postData.AddSafe(owner, executionOptions, "scope", oauthEndpoint.Scope);
            }

            postData.AddSafe(owner, executionOptions, "client_id", clientId);
            postData.AddSafe(owner, executionOptions, "client_secret", secret);

            // The time is taken before the POST, so the computed expiry counts from before the
            // request. For example, a start of 10:00:00 and expires_in of 3600 give 11:00:00, even
            // if the reply arrived a little later.
            var refreshDateTimeUtc = DateTime.UtcNow;
            QueryObject? objectDefinitionLocal = null;

            // Cache settings start from the predefined set that disables all user caching and are
            // merged for a connection-level cache, taking into account whether the data source is
            // public.
            var cacheSettings = PredefinedCacheSettings.AllUserDisabledSettings.ClonePredefinedAndMerge(owner,
                executionOptions,
                CacheType.Connection,
                this.IsPublicDataSource);

            // For client credentials flow, the refresh token is not used to refresh the access token, so do not include it as a parameter.

            string result;

            try
            {
                // The request is recorded in the OAuth flow events before posting. If the POST
                // throws, the catch below can then dump the event table for diagnosis.
                OAuthFlowEvents.RegisterEvent(owner, executionOptions, this, "itgenoda373",
                    "Request new " + DisplayName + " access token.",
                    tokenUrl, clientId, secret, null, originalTokenValue);

                // The grant is posted as form URL-encoded data and the reply is requested as JSON.
                // The two out values are discarded; only the response body is used.
                result =
                    PostFormUrlEncoded(owner,
                        executionOptions,
                        sqlExecutionStep,
                        tokenUrl,
                        null,
                        postData,
                        cacheSettings,
                        objectDefinition,
                        objectDefinitionLocal,
                        false,
                        out _,
                        out _,
                        false,
                        true,
                        "DEFAULT",
                        null,
                        "application/json",
                        "Token",
                        true);
            }
            catch (Exception)
            {
                // On any failure the recorded OAuth flow events are written to the sensitive
                // trace. The original exception is then rethrown unchanged with a bare throw,
                // which keeps its stack trace.
                DraritixTrace.WriteSensitiveLine(owner, executionOptions,
                   OAuthFlowEvents.GetTableText(owner, executionOptions, 25), "itgenoda714",
                   dataSource: Name,
                   containerId: DataContainerAlias);

                throw;
            }

            // An empty or null body skips parsing and falls through to the failure event and
            // exception at the end of the method.
            if (!string.IsNullOrEmpty(result))
            {
                var parsedResult = JObject.Parse(result);

                // Remark, some implementations in ODATA use 'access_token' and others use 'token'.

                string? tokenString = null;
                // The key "token" is tried first and "access_token" only when that yields nothing.
                // A reply holding both therefore uses the "token" value.
                if (String.IsNullOrEmpty(tokenString))
                {
                    var tempVariable = "token";
                    if (!string.IsNullOrEmpty(tempVariable))
                    {
                        tokenString = parsedResult[tempVariable]?.Value<string>();
                    }
                }

                if (String.IsNullOrEmpty(tokenString))
                {
                    var tempVariable2 = "access_token";
                    if (!string.IsNullOrEmpty(tempVariable2))
                    {
                        tokenString = parsedResult[tempVariable2]?.Value<string>();
                    }
                }

                // The refresh token is read from the reply key named by the token type's
                // RequestQueryParameter. When that name is empty, refreshToken stays null.
                var refreshToken = string.IsNullOrEmpty(oauthToken.Type.RequestQueryParameter)
                    ? null
                    : parsedResult[oauthToken.Type.RequestQueryParameter]?.Value<string>();
                // expires_in is read as a number of seconds; when it is absent, expiresInSec is
                // null.
                var expiresInSec = parsedResult["expires_in"]?.Value<int>();
                // The whole reply is kept as a property dictionary on the new token, so fields
                // beyond the ones parsed here are not lost.
                var tokenProperties = parsedResult.ToObject<Dictionary<string, object>>();
                // Without expires_in the expiry is DateTime.MaxValue. Such a token never reaches
                // the pre-expiry window in AddAuthenticationToRequest, so it is not refreshed
                // ahead of time.
                DateTime? expiresUtc = !expiresInSec.HasValue ? DateTime.MaxValue : refreshDateTimeUtc.AddSeconds(expiresInSec.Value);

                // Expiry and properties are computed before this check, but nothing is stored
                // unless an access token string was found.
                if (string.IsNullOrEmpty(tokenString))
                {
                    throw new ValidationException(owner, executionOptions, "itgenoda761",
                        "Could not extract access token from OAuth response.");
                }

                // The stored token has type AccessToken and carries the original client ID, secret
                // and redirect URI along with the computed expiry.
                SetOAuthToken(
                    owner,
                    executionOptions,
                    new OAuthToken(
                        owner,
                        executionOptions,
                        tokenString,
                        OAuthTokenType.AccessToken,
                        expiresUtc,
                        oauthToken.ClientId,
                        secret,
                        oauthToken.RedirectUri,
                        this,
                        tokenProperties
                    ));

                OAuthFlowEvents.RegisterEvent(owner, executionOptions, this, "itgenoda374",
                    "Acquired new access token.",
                    tokenUrl,
                    clientId,
                    secret,
                    tokenString,
                    originalTokenValue,
                    null,
                    expiresUtc
                    );

                // This compares the provider's current refresh token with the one from the reply.
                // refreshToken may be null here, and in that case null is what gets passed on
                // below.
                if (OAuthRefreshToken != refreshToken)
                {
                    DraritixTrace.WriteLine(owner, executionOptions,
                        $"A new {DisplayName} refresh token has been received.",
                        "itgenoda577",
                        dataSource: Name,
                        containerId: DataContainerAlias,
                        logLevel: LoggingLevel.Debug,
                        loggingTags: LoggingTags.OAuthTags);

                    // The refresh token is stored only when it differs; an equal value leads to
                    // the debug trace in the else branch only.
                    SetOAuthRefreshToken(owner, executionOptions, refreshToken);

                    DraritixTrace.WriteLine(owner, executionOptions,
                        $"Retrieved {DisplayName} OAuth access token with new refresh token. The access token expires in {expiresInSec:N0} seconds at {expiresUtc?.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")} (UTC).",
                        "itgenoda578",
                        dataSource: Name,
                        containerId: DataContainerAlias,
                        logLevel: LoggingLevel.Debug,
                        loggingTags: LoggingTags.OAuthTags);

                    OAuthFlowEvents.RegisterEvent(owner, executionOptions, this, "itgenoda375",
                        "Received new " + DisplayName + " refresh token when acquiring access token.",
                        tokenUrl, clientId, secret, tokenString, refreshToken, null, expiresUtc);
                }
                else
                {
                    DraritixTrace.WriteLine(owner, executionOptions,
                       $"Retrieved {DisplayName} OAuth access token with NO new refresh token. The access token expires in {expiresInSec:N0} seconds at {expiresUtc?.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")} (UTC).",
                       "itgenoda579",
                       dataSource: Name,
                       containerId: DataContainerAlias,
                       logLevel: LoggingLevel.Debug,
                       loggingTags: LoggingTags.OAuthTags);
                }

                // The refresh event reports the time spent from just before the POST to now, after
                // the token has been stored.
                RaiseOAuthTokenRefreshEvent(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    "itgenoda720",
                    Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eventcontext_got_oauth_client_credentials"),
                    DateTime.UtcNow - refreshDateTimeUtc);

                return;
            }

            // Reached only when the POST returned an empty body: the failure is recorded as a flow
            // event before the exception is thrown.
            OAuthFlowEvents.RegisterEvent(owner, executionOptions, this, "itgenoda376",
                "Could not get " + DisplayName + " access token.",
                endpointUrl: tokenUrl, providerClientId: clientId, providerClientSecret: secret, providerRefreshToken: originalTokenValue
                );

            throw new DraritixSystemException(owner, executionOptions, "itgenoda377",
                "No result from " + DisplayName + " endpoint."
                );
        }

        /// <summary>
        /// Add OAuth authentication to web request to data source.
        /// </summary>
        /// <param name="owner">Owner of this IDAPS.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="sqlExecutionStep">Optional SqlExecutionStep for communication back to the outside or tracking in Data+.</param>
        /// <param name="request">Web request.</param>
        protected override void AddAuthenticationToRequest(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep? sqlExecutionStep,
            HttpWebRequest request)
        {
            // A null request is rejected first, before the try block, so its error does not get
            // the request URL added by the catch below.
            if (request == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenoda454",
                    "Missing " + DisplayName + " web request to add authentication to."
                );
            }

            try
            {
                // The token is read from provider state through GetOAuthToken; it may have been
                // stored earlier by ExchangeOAuthClientCredentialsForAccessToken.
                var oauthToken = GetOAuthToken(owner, executionOptions);

                // A missing token raises a ValidationException with translated message and hint
                // texts, and the request URI is attached.
                if (oauthToken == null)
                {
                    throw new ValidationException(owner, executionOptions,
                        "itgenoda044", StringifyFormat.FormatSafe(Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_oda044_msg_par1"), Draritix.Basics.Helpers.Translations.GetTranslation(owner, executionOptions, DisplayName)),
                        Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_oda044_hint"),
                        null,
                        request.RequestUri?.ToString()
                        );
                }

                // We can also use a new token in case the old one expires soon and cannot be refreshed.
                var expiresUtc = oauthToken.ExpiresUtc;
                if (expiresUtc != null)
                {
                    // The pre-expiry margin is clamped to between 5 and 3600 seconds. For example,
                    // a setting of 0 becomes 5, 300 stays 300, and 7200 becomes 3600.
                    var preExpirySec = Math.Min(Math.Max(RefreshOAuthTokenBeforeExpirationSec, 5), (60 * 60)); // 5 seconds - one hour.
                    var refreshDateTimeUtc = DateTime.UtcNow;

                    // With expiry 12:00:00 and a 300-second margin, a request at or after
                    // 11:55:00.001 triggers reauthentication, and one at 11:54:59 uses the current
                    // token.
                    if (refreshDateTimeUtc > expiresUtc.Value.AddSeconds(-preExpirySec))
                    {
                        try
                        {
                            // The token is read again only when Reauthenticate returns true. When
                            // it returns false, the current token is used as is, even if it is
                            // inside the margin.
                            if (Reauthenticate(owner, executionOptions, sqlExecutionStep))
                            {
                                DraritixTrace.WriteLine(owner, executionOptions,
                                    $"Acquire {DisplayName} new token. The current OAuth token was set to expire at {expiresUtc.Value.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")}. A pre-expiry limit was used of {preExpirySec:N0} seconds.",
                                    "itgenoda580",
                                    dataSource: Name,
                                    containerId: DataContainerAlias,
                                    logLevel: LoggingLevel.Debug,
                                    loggingTags: LoggingTags.OAuthTags);

                                // The re-read can return null, which is why null is checked again
                                // after this block.
                                oauthToken = GetOAuthToken(owner, executionOptions);
                            }
                        }
                        catch (Exception problem)
                        {
                            // Before rethrowing, the exception's Data is enriched with the token's
                            // expiry, redirect URI and type details. The clamped margin, the raw
                            // margin setting and the current time are added too, using
                            // AddOrKeepUntyped.
                            if (oauthToken != null)
                            {
                                problem.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-expires-utc", oauthToken.ExpiresUtc?.ToString("yyyyMMddHHmmssfff"), false);
                                problem.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-redirect-uri", oauthToken.RedirectUri, false);
                                if (oauthToken.Type != null)
                                {
                                    problem.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-token-parameter", oauthToken.Type.RequestQueryParameter, false);
                                    problem.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-type-description", oauthToken.Type.Description, false);
                                }
                            }
                            problem.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-refresh-sec-calc", preExpirySec, false);
                            problem.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-refresh-sec", RefreshOAuthTokenBeforeExpirationSec, false);
                            problem.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-refresh-utc-now", refreshDateTimeUtc.ToString("yyyyMMddHHmmssfff"), false);

                            // A bare rethrow keeps the original exception and stack trace; the
                            // outer catch then adds the request URL as well.
                            throw;
                        }
                    }
                }

                // This covers a token that disappeared during reauthentication.
                if (oauthToken == null)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenoda758",
                        $"The {DisplayName} OAuth access token is not available for adding it to the HTTP request.", null, null, request.RequestUri?.ToString());
                }

                // A token object with an empty value is reported with its expiry, redirect URI and
                // type description attached to the exception data.
                if (string.IsNullOrEmpty(oauthToken.TokenValue))
                {
                    var problem = new DraritixSystemException(owner, executionOptions, "itgenoda036",
                        $"The {DisplayName} OAuth access token is not available for adding it to the HTTP request.", null, null, request.RequestUri?.ToString());

                    problem.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-expires-utc", oauthToken.ExpiresUtc?.ToString("yyyyMMddHHmmssfff"), false);
                    problem.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-redirect-uri", oauthToken.RedirectUri, false);
                    problem.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-type-description", oauthToken.Type.Description, false);

                    throw problem;
                }

                // An authorization code must be exchanged before use and is never placed in the
                // Authorization header.
                if (oauthToken.Type == OAuthTokenType.AuthorizationCode)
                {
                    var problem = new DraritixSystemException(owner, executionOptions, "itgenoda040",
                        "The " + DisplayName + " OAuth token is an authorization code instead of an access code.");
                    problem.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-expires-utc", oauthToken.ExpiresUtc?.ToString("yyyyMMddHHmmssfff"), false);
                    problem.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-redirect-uri", oauthToken.RedirectUri, false);

                    throw problem;
                }

                // The token is sent as a standard bearer credential in the Authorization header.
                request.Headers.Add(HeaderNames.Authorization, $"Bearer {oauthToken.TokenValue}");

                // When enabled, every request gets the same provider-level container, so cookies
                // set by the server carry over to later requests until ResetHttpMemoryCache
                // replaces it.
                if (AddCookieContainerToRequest)
                {
                    request.CookieContainer = jrs;
                }
            }
            catch (Exception problem)
            {
                // Every exception thrown inside the try, including the ones raised above, gets the
                // request URL added to its data before it propagates.
                problem.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-auth-url", request.RequestUri?.ToString(), false);

                throw;
            }
        }

        /// <summary>
        /// Method which is called when the MemoryCache is explicitely reset.
        /// </summary>
        /// <param name="owner">Owner of this object.</param>
        /// <param name="executionOptions">Execution options.</param>
        [MemberNotNull(nameof(jrs))]
        protected override void ResetHttpMemoryCache(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The base reset runs first, then the cookie container is replaced. Cookies gathered
            // before the reset are not sent on later requests.
            base.ResetHttpMemoryCache(owner, executionOptions);

            // The attribute on this method tells the compiler that jrs is non-null after the call,
            // which matches this assignment.
            jrs = new CookieContainer();
        }
    }
}
