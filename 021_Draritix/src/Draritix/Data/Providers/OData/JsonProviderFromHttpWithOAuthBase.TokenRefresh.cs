/*
 * Refreshes a provider's OAuth access token by posting a refresh_token grant to the endpoint's
 * token URL and storing what comes back. The method first traces how often and when the refresh
 * and access tokens were last set. It then checks that a refresh token, client ID, client secret
 * and token URL are present, and sends a form-encoded request built from the derived cache
 * settings. A non-empty JSON reply is parsed for the access token, its lifetime and an optional
 * rotated refresh token, which are stored through SetOAuthToken and SetOAuthRefreshToken. Flow
 * events are recorded at each stage, and any exception gets diagnostic context in its Data before
 * it is rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using Newtonsoft.Json.Converters;

namespace Draritix.Data.Providers.OData
{
    public abstract partial class JsonProviderFromHttpWithOAuthBase: JsonProviderFromHttpBase, ISupportsOAuth
    {
        #region ISupportsOAuth

        /// <summary>
        /// Tries to retrieve a new access token and refresh token based on OAuth refresh mechanism using the most recent refresh token.
        /// </summary>
        /// <param name="globalState">Global state concept.</param>
        /// <param name="executionOptions">Execution options concept.</param>
        /// <param name="sqlExecutionStep">SQL execution step.</param>
        /// <param name="connectionStringAttributes">The connection string for this provider.</param>
        /// <param name="authEndpoint">The authentication endpoint.</param>
        /// <returns><pre>true</pre> when successful, <pre>false</pre> otherwise</returns>
        /// <exception cref="ValidationException">Any exceptions.</exception>
        private bool TryRefreshOAuthAccessToken( GlobalState globalState
                                               , ExecutionOptions executionOptions
                                               , SqlExecutionStep sqlExecutionStep
                                               , ConnectionStringAttributes connectionStringAttributes
                                               , OAuthAuthEndpoint authEndpoint)
        {
            #region Properties copied to local variables

                // The secret and its flag are read once, so the same value reaches the check, the
                // request body, the stored token and the flow events, and the flag is still
                // available in the outer catch.
                string clientSecret = authEndpoint.ClientSecret;
                bool isClientSecretSet = authEndpoint.IsClientSecretSet;

            #endregion

            // Declared outside the try so the catch can report it; it stays null unless the reply
            // was parsed far enough to read expires_in.
            int? expiresInSeconds = null;

            // Everything, including the validation throws below, runs inside this try, so every
            // failure passes through the catch that adds context before rethrowing.
            try
            {
                // The token URL and the current refresh token go through HttpHelper's anonymizers;
                // the client ID is written as is, and for the secret only whether it is set.
                DraritixTrace.WriteLine(
                    globalState
                    , executionOptions
                    , $"Retrieve new {this.DisplayName} access token from OAuth URL '{
                            HttpHelper.AnonymizeUrl(globalState, executionOptions, authEndpoint.TokenUrl, false)
                        }' using refresh token '{
                            HttpHelper.AnonymizeToken(globalState, executionOptions, OAuthRefreshToken)
                        }' for client ID '{
                            authEndpoint.ClientId
                        }', client secret defined: {
                            isClientSecretSet
                        }."
                    , "itgenoda553"
                    , LoggingLevel.Debug
                    , null
                    , null
                    , null
                    , null
                    , LoggingTags.OAuthTags
                    , Name
                    , null
                    , null
                    , DataContainerAlias
                    );

                // The two branches differ only in whether a last-set time exists to print; the
                // refresh counter is logged in both.
                if (LastTimeOauthRefreshTokenSetUtc.HasValue)
                {
                    DraritixTrace.WriteLine(
                        globalState
                        , executionOptions
                        , $"A new {this.DisplayName} refresh token was retrieved {OauthRefreshTokenUpdates:N0} times. Last one was retrieved at {(LastTimeOauthRefreshTokenSetUtc).Value.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")} (UTC)."
                        , "itgenoda554"
                        , LoggingLevel.Debug
                        , null
                        , null
                        , null
                        , OauthRefreshTokenUpdates
                        , LoggingTags.OAuthTags
                        , Name
                        , null
                        , null
                        , DataContainerAlias
                        );
                }
                else
                {
                    DraritixTrace.WriteLine(
                        globalState
                        , executionOptions
                        , $"A new {this.DisplayName} refresh token was retrieved {OauthRefreshTokenUpdates:N0} times."
                        , "itgenoda555"
                        , LoggingLevel.Debug
                        , null
                        , null
                        , null
                        , OauthRefreshTokenUpdates
                        , LoggingTags.OAuthTags
                        , Name
                        , null
                        , null
                        , DataContainerAlias
                        );
                }

                // Same pattern as above, for the access token counter and its last-set time.
                if (LastTimeOAuthTokenSetUtc.HasValue)
                {
                    DraritixTrace.WriteLine(
                        globalState
                        , executionOptions
                        , $"A {this.DisplayName} token was retrieved {OAuthTokenUpdates:N0} times. Last one was retrieved at {(LastTimeOAuthTokenSetUtc).Value.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")} (UTC)."
                        , "itgenoda556"
                        , LoggingLevel.Debug
                        , null
                        , null
                        , null
                        , OAuthTokenUpdates
                        , LoggingTags.OAuthTags
                        , Name
                        , null
                        , null
                        , DataContainerAlias
                        );
                }
                else
                {
                    DraritixTrace.WriteLine(
                        globalState
                        , executionOptions
                        , $"A {this.DisplayName} token was retrieved {OAuthTokenUpdates:N0} times."
                        , "itgenoda557"
                        , LoggingLevel.Debug
                        , null
                        , null
                        , null
                        , OAuthTokenUpdates
                        , LoggingTags.OAuthTags
                        , Name
                        , null
                        , null
                        , DataContainerAlias
                        );
                }

                // Checks run in this order: refresh token, client ID, client secret, token URL.
                // The first missing value decides which exception is thrown, and nothing has been
                // sent at that point.
                if (string.IsNullOrEmpty(OAuthRefreshToken))
                {
                    throw new DraritixSystemException(
                          globalState
                        , executionOptions
                        , "itgenoda194"
                        , $"{
                            this.DisplayName} Refresh token is not set."
                        , "itgenoda558");
                }
                if (string.IsNullOrEmpty(authEndpoint.ClientId))
                {
                    throw new DraritixSystemException(
                          globalState
                        , executionOptions
                        , "itgenoda195"
                        , $"{
                            this.DisplayName} client ID is not set."
                        , "itgenoda559");
                }

                // The test uses the copied secret value, not the IsClientSecretSet flag. The trace
                // lists the connection string attributes without their values but with their
                // origin, so the source of the settings is visible without exposing them.
                if (string.IsNullOrEmpty(clientSecret))
                {
                    DraritixTrace.WriteLine(
                        globalState
                        , executionOptions
                        , $"{this.DisplayName} end point client secret not available on refresh OAuth access token using information from the following connection string attributes: {
                            connectionStringAttributes.ComposedConnectionStringWithoutValuesAndWithOrigin}."
                        , "itgenoda560"
                        , LoggingLevel.Debug
                        , null
                        , null
                        , null
                        , null
                        , LoggingTags.OAuthTags
                        , Name
                        , null
                        , null
                        , DataContainerAlias
                        );

                    var noClientSecretException = new DraritixSystemException(
                          globalState
                        , executionOptions
                        , "itgenoda196"
                        , $"No client secret set for {
                            this.DisplayName} client ID '{
                            authEndpoint.ClientId}'.");

                    // ApiBaseUrl is attached so the missing-secret error shows which service it
                    // concerns.
                    noClientSecretException.Data.AddOrKeepUntyped( globalState
                                                                 , executionOptions
                                                                 , "draritix-odata-api-base-url"
                                                                 , ApiBaseUrl
                                                                 , false
                                                                 );

                    throw noClientSecretException;
                }

                // Without a token URL there is nowhere to post, so this is checked before the body
                // is built.
                if (string.IsNullOrEmpty(authEndpoint.TokenUrl))
                {
                    throw new DraritixSystemException(
                          globalState
                        , executionOptions
                        , "itgenoda197"
                        , $"{
                            this.DisplayName} token URL is not set.");
                }

                // The refresh token actually sent is kept in a local. Later it is the key under
                // which a rotated successor is registered, and it is what the flow events report
                // as used.
                var token = OAuthRefreshToken;

                // Capacity 4 matches the four form fields of the refresh_token grant added below.
                var body = new Dictionary<string, string>(4);

                body.AddSafe(globalState, executionOptions, "grant_type"   , "refresh_token");
                body.AddSafe(globalState, executionOptions, "refresh_token", token           );
                body.AddSafe(globalState, executionOptions, "client_id"    , authEndpoint.ClientId);
                body.AddSafe(globalState, executionOptions, "client_secret", clientSecret);

                // Taken before the request, so expiry is counted from the start of the call and
                // errs early. For example, a start at 10:00:00 with expires_in 3600 gives
                // 11:00:00, even if the reply arrives at 10:00:02. It is also the start point of
                // the elapsed time passed to the refresh event.
                var acquisitionStarted = DateTime.UtcNow;

                ObjectDefinition objectDefinition = null; // do not have any effectiveness at this time.
                QueryObject      queryObject      = null;

#pragma warning disable IDE0022
                // Starts from the predefined AllUserDisabledSettings and merges in
                // CacheType.Temporary and IsPublicDataSource; the merged result is passed to the
                // POST.
                CacheSettings cacheSettings =
                    PredefinedCacheSettings.AllUserDisabledSettings.ClonePredefinedAndMerge(
                          globalState
                        , executionOptions
                        , CacheType.Temporary
                        , IsPublicDataSource
                        );
#pragma warning restore IDE0022

                string payload;
                // This inner try covers only the request event and the POST, so the flow event
                // table is dumped only for failures of the request itself.
                try
                {
                    // Registered before the call with the secret and the refresh token being used
                    // and no access token, so the event history shows the attempt even if the POST
                    // throws.
                    OAuthFlowEvents.RegisterEvent(
                          globalState
                        , executionOptions
                        , this
                        , "itgenoda211"
                        , $"Request new {this.DisplayName} access token."
                        , authEndpoint.TokenUrl
                        , authEndpoint.ClientId
                        , clientSecret
                        , null
                        , token
                        );

                    // Posts the four fields as a form-encoded body to the token URL with the
                    // "READ" operation, asks for "application/json", and returns the raw response
                    // text that is examined below.
                    payload = this.PostFormUrlEncoded(
                          globalState
                        , executionOptions
                        , sqlExecutionStep
                        , "READ"
                        , authEndpoint.TokenUrl
                        , null
                        , body
                        , cacheSettings
                        , objectDefinition
                        , queryObject
                        , true
                        , null
                        , "DEFAULT"
                        , out var httpStatisticsUpdated
                        , out var odataProcessingInstructionsUpdated
                        , "application/json"
                        , false
                        , false
                        , null
                        , "Token"
                        , true
                        );
                }
                catch (Exception)
                {
                    // Writes the recent OAuth flow events as a sensitive line at warning level,
                    // giving the sequence of token steps that led to the failed request.
                    DraritixTrace.WriteSensitiveLine(
                          globalState
                        , executionOptions
                        , OAuthFlowEvents.GetTableText(globalState, executionOptions, 25)
                        , "itgenoda708"
                        , LoggingLevel.Warning
                        );

                    // A bare rethrow keeps the original exception and stack, so the outer catch
                    // still adds its context.
                    throw;
                }

                // A null or empty reply does not throw: it goes to the else branch, which records
                // a failure event and falls through to return false.
                if (!string.IsNullOrEmpty(payload))
                {
                    // A reply starting with "<" is rejected before parsing, and the full payload
                    // is attached to the exception for diagnosis. Only the first character is
                    // tested, so other non-JSON text reaches JObject.Parse.
                    if (payload.StartsWith("<"))
                    {
                        var invalidResponseException = new DraritixSystemException(
                                  globalState
                                , executionOptions
                                , "itgenoda455"
                                , ((ITranslator)Helpers.Translations).GetTranslationOfKey(globalState, executionOptions, "fenladex_sql_response_not_valid_json")
                                );

                        invalidResponseException.Data.AddOrKeepUntyped( globalState
                                                                      , executionOptions
                                                                      , "draritix-odata-refresh-oauth-access-token-response"
                                                                      , payload
                                                                      , false
                                                                      );

                        throw invalidResponseException;
                    }

                    // JObject.Parse throws on text that is not a JSON object, including a
                    // top-level array; that exception goes straight to the outer catch.
                    JToken jObject = JObject.Parse(payload);

                    // The access token is taken from "access_token" first, and from "token" only
                    // when the first is missing or empty. A missing key yields null through the
                    // null-conditional.
                    string accessToken = null;

                    if (string.IsNullOrEmpty(accessToken))
                    {
                        const string tagName = "access_token";

                        accessToken = jObject[tagName]?.Value<string>();
                    }

                    if (string.IsNullOrEmpty(accessToken))
                    {
                        const string tagName = "token";

                        accessToken = jObject[tagName]?.Value<string>();
                    }

                    // token_type is read here but is not passed on to the stored token below.
                    var tokenType    = jObject["token_type"   ]?.Value<string>();
                    // An absent or empty refresh_token means the server did not rotate it; that is
                    // handled further down.
                    var refreshToken = jObject["refresh_token"]?.Value<string>();

                    // Read as an int of seconds; a missing key leaves it null, which means the
                    // token is stored with no expiry time.
                    var expiresIn = jObject["expires_in"]?.Value<int>();
                    expiresInSeconds = expiresIn;

                    // The whole reply, including fields not read here, is kept as a dictionary and
                    // stored with the token and with any successor entry.
                    var extraDictionary = jObject.ToObject<Dictionary<string, object>>();

                    // Null when the reply has no expires_in; otherwise the request start time plus
                    // the given seconds, as in the example above.
                    DateTime? tokenExpires = expiresIn.HasValue ? acquisitionStarted.AddSeconds(expiresIn.Value) : null;

                    // Throws only after both keys failed; nothing has been stored yet, so the
                    // provider's previous token state is left as it was.
                    if (string.IsNullOrEmpty(accessToken))
                    {
                        throw new ValidationException(
                            globalState
                            , executionOptions
                            , "itgenoda759"
                            , ((ITranslator)Helpers.Translations).GetTranslationOfKey(globalState, executionOptions, "fenladex_oda759_msg")
                        );
                    }

                    // The access token is stored before any refresh token handling, so it is
                    // already replaced even if a later step in this method throws.
                    SetOAuthToken( globalState
                                 , executionOptions
                                 , new OAuthToken( globalState
                                                 , executionOptions
                                                 , accessToken
                                                 , OAuthTokenType.AccessToken
                                                 , tokenExpires
                                                 , authEndpoint.ClientId
                                                 , clientSecret
                                                 , authEndpoint.RedirectUrl
                                                 , this
                                                 , extraDictionary
                                                 )
                                 );

                    // The event records the new access token, the refresh token that produced it,
                    // and the computed expiry.
                    OAuthFlowEvents.RegisterEvent(
                          globalState
                        , executionOptions
                        , this
                        , "itgenoda209"
                        , $"Acquired new {this.DisplayName} access token."
                        , authEndpoint.TokenUrl
                        , authEndpoint.ClientId
                        , clientSecret
                        , accessToken
                        , token
                        , null
                        , tokenExpires
                        );

                    // A rotated refresh token is adopted only when the reply carries a non-empty
                    // one that differs from the current value. If the same value is sent back, it
                    // counts as no new token and the else branch logs that.
                    if (!string.IsNullOrEmpty(refreshToken) && OAuthRefreshToken != refreshToken)
                    {
                        DraritixTrace.WriteLine(
                             globalState
                             , executionOptions
                             , $"A new {this.DisplayName} refresh token has been received."
                             , "itgenoda561"
                             , LoggingLevel.Debug
                             , null
                             , null
                             , null
                             , null
                             , LoggingTags.OAuthTags
                             , Name
                             , null
                             , null
                             , DataContainerAlias
                             );

                        // From here on the current refresh token is the new one, so the next
                        // refresh sends it instead of the one in token.
                        SetOAuthRefreshToken( globalState
                                            , executionOptions
                                            , refreshToken
                                            );

                        if (!string.IsNullOrEmpty(refreshToken))
                        {
                            // The entry is keyed by token URL, client ID and the refresh token
                            // that was sent. It holds the new refresh token, access token, expiry,
                            // the reply fields and the registration time, so it can be found from
                            // the refresh token that was used.
                            OAuthRefreshTokenSuccessors.Register(
                                   globalState
                                    , executionOptions
                                    , authEndpoint.TokenUrl
                                    , authEndpoint.ClientId
                                    , token  // Need to key it to prior token.
                                    , new OAuthRefreshTokenSuccessors.Successor(refreshToken, accessToken, tokenExpires, extraDictionary, DateTime.UtcNow)
                                );
                        }

                        // When expires_in was absent, both the seconds and the expiry time render
                        // as empty text in this message.
                        DraritixTrace.WriteLine(
                             globalState
                             , executionOptions
                             , $"Retrieved new {this.DisplayName} OAuth access token with new refresh token. The access token expires in {(expiresIn):N0} seconds at {tokenExpires?.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")} (UTC)."
                             , "itgenoda562"
                             , LoggingLevel.Debug
                             , null
                             , null
                             , null
                             , null
                             , LoggingTags.OAuthTags
                             , Name
                             , null
                             , null
                             , DataContainerAlias
                             );

                        // A separate event marks that the refresh token was rotated, and it
                        // carries the new refresh token instead of the old one.
                        OAuthFlowEvents.RegisterEvent(
                              globalState
                            , executionOptions
                            , this
                            , "itgenoda210"
                            , $"Received new {this.DisplayName} refresh token when acquiring access token."
                            , authEndpoint.TokenUrl
                            , authEndpoint.ClientId
                            , clientSecret
                            , accessToken
                            , refreshToken
                            , null
                            , tokenExpires
                            );
                        }
                    else
                    {
                        // Here the current refresh token stays in place for the next refresh; only
                        // the access token changed.
                        DraritixTrace.WriteLine(
                            globalState
                            , executionOptions
                            , $"Retrieved {this.DisplayName} OAuth access token with NO new refresh token. The access token expires in {(expiresIn):N0} seconds at {tokenExpires?.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")} (UTC)."
                            , "itgenoda563"
                            , LoggingLevel.Debug
                            , null
                            , null
                            , null
                            , null
                            , LoggingTags.OAuthTags
                            , Name
                            , null
                            , null
                            , DataContainerAlias
                            );
                    }

                    // Elapsed time runs from acquisitionStarted to now, covering the request,
                    // parsing and storing. For example, a start at 10:00:00.000 and a raise at
                    // 10:00:01.250 gives 1.25 seconds.
                    this.RaiseOAuthTokenRefreshEvent(
                          globalState
                        , executionOptions
                        , sqlExecutionStep
                        , "itgenoda495"
                        , ((ITranslator)Helpers.Translations).GetTranslationOfKey(globalState, executionOptions, "fenladex_sql_eventcontext_got_oauth_token_refresh")
                        , DateTime.UtcNow - acquisitionStarted
                        );

                    // True is returned only after an access token has been parsed and stored.
                    return true;
                }
                else
                {
                    // The event records the refresh token that was tried and no access token,
                    // showing an empty reply in the flow history.
                    OAuthFlowEvents.RegisterEvent(
                          globalState
                        , executionOptions
                        , this
                        , "itgenoda208"
                        , $"Could not get {this.DisplayName} access token."
                        , authEndpoint.TokenUrl
                        , authEndpoint.ClientId
                        , clientSecret
                        , null
                        , token
                        );
                }

                // Reached only through the empty-reply branch; every other failure leaves the
                // method by an exception.
                return false;
            }
            catch (Exception ex)
            {
                // Context is attached under fixed draritix- keys for the endpoint settings and
                // counters. The TOTP and client secrets are reported only as booleans, never as
                // values.
                ex.Data.AddOrKeepUntyped( globalState
                                        , executionOptions
                                        , "draritix-exception-client-id"
                                        , authEndpoint.ClientId
                                        , false
                                        );
                ex.Data.AddOrKeepUntyped( globalState
                                        , executionOptions
                                        , "draritix-odata-refresh-has-totp-secret"
                                        , authEndpoint.IsTotpSecretSet
                                        , false
                                        );
                ex.Data.AddOrKeepUntyped( globalState
                                        , executionOptions
                                        , "draritix-odata-refresh-has-client-secret"
                                        , isClientSecretSet
                                        , false
                                        );
                ex.Data.AddOrKeepUntyped( globalState
                                        , executionOptions
                                        , "draritix-odata-refresh-authentication-url",
                                          authEndpoint.AuthenticationUrl
                                        , false
                                        );
                ex.Data.AddOrKeepUntyped( globalState
                                        , executionOptions
                                        , "draritix-odata-refresh-redirect-url"
                                        , authEndpoint.RedirectUrl
                                        , false
                                        );
                ex.Data.AddOrKeepUntyped( globalState
                                        , executionOptions
                                        , "draritix-odata-refresh-scope"
                                        , authEndpoint.Scope
                                        , false
                                        );
                ex.Data.AddOrKeepUntyped( globalState
                                        , executionOptions
                                        , "draritix-odata-refresh-token-url"
                                        , authEndpoint.TokenUrl
                                        , false
                                        );
                ex.Data.AddOrKeepUntyped( globalState
                                        , executionOptions
                                        , "draritix-odata-refresh-refresh-count"
                                        , OauthRefreshTokenUpdates
                                        , false
                                        );
                ex.Data.AddOrKeepUntyped( globalState
                                        , executionOptions
                                        , "draritix-odata-refresh-access-count"
                                        , OAuthTokenUpdates
                                        , false
                                        );
                // Last-set times are written in the compact yyyyMMddHHmmssfff form, or null when
                // that token was never set.
                ex.Data.AddOrKeepUntyped( globalState
                                        , executionOptions
                                        , "draritix-odata-refresh-last-oauth-refresh-set"
                                        , LastTimeOauthRefreshTokenSetUtc?.ToString("yyyyMMddHHmmssfff")
                                        , false
                                        );
                ex.Data.AddOrKeepUntyped( globalState
                                        , executionOptions
                                        , "draritix-odata-refresh-last-oauth-access-set"
                                        , LastTimeOAuthTokenSetUtc?.ToString("yyyyMMddHHmmssfff")
                                        , false
                                        );
                // Non-null only when the failure came after expires_in was read, for example
                // inside SetOAuthToken or the later event and trace calls.
                ex.Data.AddOrKeepUntyped( globalState
                                        , executionOptions
                                        , "draritix-odata-refresh-last-oauth-token-expires-sec"
                                        , expiresInSeconds
                                        , false
                                        );

                // A bare throw rethrows the same exception with its stack, now carrying the added
                // Data entries.
                throw;
            }
            }

        #endregion ISupportsOAuthAccessToken
    }
}
