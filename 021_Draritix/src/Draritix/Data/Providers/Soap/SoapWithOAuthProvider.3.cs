/*
 * Refreshes the provider's OAuth access token by sending the stored refresh token to the token URL
 * of the resolved authentication endpoint. It then stores the returned access token and, if one is
 * returned, a replacement refresh token. When no refresh token is stored, the work goes to
 * Manager.RefreshOAuthToken instead. Along the way it traces counters, records OAuthFlowEvents
 * before and after the request, and fires an OAuthTokenRefresh event through Manager. It returns
 * false for a missing endpoint or an empty response and throws for missing settings or unusable
 * responses; those exceptions carry endpoint diagnostics in their Data.
 */
using System;
using System.Collections.Generic;
using Draritix.Basics;
using Newtonsoft.Json.Linq;

using static Draritix.Basics.Helpers;

namespace Draritix.Data.Providers.Soap
{
    /// <summary>
    /// Provider for SOAP web services using OAuth.
    /// </summary>
    public abstract partial class SoapWithOAuthProvider
      : SoapProvider, ISupportsOAuth
    {
        /// <summary>
        /// Acquires the OAuth access token.
        ///
        /// Not re-entrant.
        /// </summary>
        protected bool AcquireOAuthAccessTokenUnlocked(
          GlobalState owner
          , ExecutionOptions executionOptions
          , SqlExecutionStep sqlExecutionStep
        )
        {
            // Without a refresh token no refresh grant can be built, so the result of
            // Manager.RefreshOAuthToken, called with this provider, is returned as is and none of
            // the steps below run.
            if (String.IsNullOrEmpty(OAuthRefreshToken))
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"No {DisplayName} OAuth refresh token available. Try to show the logon dialog client side.", "itgenswr160",
                    tags: LoggingTags.OAuthTags, providerName: Name, dataContainerAlias: DataContainerAlias);

                return Manager.RefreshOAuthToken(owner, executionOptions, this);
            }

            // Only the resolved attributes are needed, for endpoint lookup and for the attribute
            // listing traced when the client secret is missing; the out flag is discarded.
            ConnectionStringAttributes connectionAttributes = ResolveConnectionAttributes(owner, executionOptions, out bool _);

            // The endpoint supplies the token URL, client ID, client secret and redirect URL used
            // for the request and for the stored token.
            OAuthAuthEndpoint endpoint = GetOAuthAuthenticationEndpoint(owner, executionOptions, sqlExecutionStep, ApiBaseUrl, connectionAttributes);

            // A missing endpoint gives false rather than an exception, so callers can tell
            // "nothing to try" apart from a failed attempt.
            if (endpoint == null)
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"No {DisplayName} OAuth end point information available.", "itgenswr161",
                        tags: LoggingTags.OAuthTags, providerName: Name, dataContainerAlias: DataContainerAlias);

                return false;
            }

            // Every exception raised below, including the validation throws, reaches the outer
            // catch, which adds endpoint details to its Data and rethrows it. Endpoint is known to
            // be non-null there.
            try
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Retrieve new {DisplayName} access token from OAuth URL '{HttpHelper.AnonymizeUrl(owner, executionOptions, endpoint.TokenUrl)}' using refresh token '{HttpHelper.AnonymizeToken(owner, executionOptions, OAuthRefreshToken)}' for client ID '{endpoint.ClientId}'.", "itgenswr162",
                    tags: LoggingTags.OAuthTags, providerName: Name, dataContainerAlias: DataContainerAlias);

                // The two counter traces differ only in whether a last-retrieval time is known.
                // The timestamp is printed only when it has a value.
                if (LastTimeOauthRefreshTokenSetUtc.HasValue)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"A new {DisplayName} refresh token was retrieved {OAuthRefreshTokenUpdates:N0} times. Last one was retrieved at {LastTimeOauthRefreshTokenSetUtc} (UTC).", "itgenswr163",
                        tags: LoggingTags.OAuthTags, quantity: OAuthRefreshTokenUpdates, providerName: Name, dataContainerAlias: DataContainerAlias);
                }
                else
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"A new {DisplayName} refresh token was retrieved {OAuthRefreshTokenUpdates:N0} times.", "itgenswr164",
                        tags: LoggingTags.OAuthTags, quantity: OAuthRefreshTokenUpdates, providerName: Name, dataContainerAlias: DataContainerAlias);
                }

                if (LastTimeOAuthTokenSetUtc.HasValue)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"A {DisplayName} token was retrieved {OAuthTokenUpdates:N0} times. Last one was retrieved at {LastTimeOAuthTokenSetUtc} (UTC).", "itgenswr165",
                        tags: LoggingTags.OAuthTags, quantity: OAuthTokenUpdates, providerName: Name, dataContainerAlias: DataContainerAlias);
                }
                else
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"A {DisplayName} token was retrieved {OAuthTokenUpdates:N0} times.", "itgenswr166",
                        tags: LoggingTags.OAuthTags, quantity: OAuthTokenUpdates, providerName: Name, dataContainerAlias: DataContainerAlias);
                }

                // Each required value is checked before any request is made. A missing refresh
                // token, client ID, client secret or token URL throws its own error code.
                if (string.IsNullOrEmpty(OAuthRefreshToken))
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenswr058", DisplayName + " refresh token is not set.");
                }

                if (string.IsNullOrEmpty(endpoint.ClientId))
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenswr059", DisplayName + " client ID is not set.");
                }

                // The client secret comes from the endpoint only. When it is missing, the trace
                // below lists the connection string attributes without their values, to show where
                // the lookup came from.
                string usedClientSecret = endpoint.ClientSecret;

                if (string.IsNullOrEmpty(usedClientSecret))
                {
                    DraritixTrace
                        .WriteLine(owner
                            , executionOptions
                            , $"End point {DisplayName} client secret not available on refresh OAuth access token using information from the following connection string attributes: {connectionAttributes.ComposedConnectionStringWithoutValuesAndWithOrigin}."
                            , "itgenswr167"
                            , tags: LoggingTags.OAuthTags, providerName: Name, dataContainerAlias: DataContainerAlias
                        );

                    DraritixSystemException ise
                      = new(owner, executionOptions, "itgenswr060", $"No {DisplayName} client secret set for client ID '{endpoint.ClientId}'.");

                    // The API base URL is attached to the exception so the failing configuration
                    // can be identified from the error alone.
                    ise.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-api-base-url", ApiBaseUrl);

                    throw ise;
                }

                if (string.IsNullOrEmpty(endpoint.TokenUrl))
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenswr061", DisplayName + " token URL is not set.");
                }

                // The local copy is the token actually sent. It is used in the flow events even
                // after OAuthRefreshToken may be replaced further down.
                var refreshToken = OAuthRefreshToken;
                // Capacity 4 matches the four fields of the standard OAuth 2.0 refresh-token grant
                // added below.
                var loginParameters = new Dictionary<string, string>(4);
                loginParameters.AddSafe(owner, executionOptions, "grant_type", "refresh_token");
                loginParameters.AddSafe(owner, executionOptions, "refresh_token", refreshToken);
                loginParameters.AddSafe(owner, executionOptions, "client_id", endpoint.ClientId);
                loginParameters.AddSafe(owner, executionOptions, "client_secret", usedClientSecret);

                // Captured before the request, so the expiry computed from expires_in and the
                // event Duration are both measured from the moment the request started.
                DateTime requestTimeUtc = DateTime.UtcNow;

                // Both stay null. They are passed to Post as is.
                ObjectDefinition objectDefinition
                    = null;

                QueryObject queryObject
                    = null;

                // The settings start from the predefined all-user-disabled settings and are merged
                // with a temporary cache type and this provider's IsPublicDataSource flag.
                var cacheSettings
                  = PredefinedCacheSettings.AllUserDisabledSettings.ClonePredefinedAndMerge(
                    owner, executionOptions, CacheType.Temporary, IsPublicDataSource)
                  ;

                string loginResult;

                try
                {
                    // Recorded before the request with no access token yet, so the flow history
                    // shows the attempt even if Post throws.
                    OAuthFlowEvents
                      .RegisterEvent(
                        owner
                        , executionOptions
                        , this
                        , "itgenswr062"
                        , $"Request new {DisplayName} access token."
                        , endpoint.TokenUrl
                        , endpoint.ClientId
                        , usedClientSecret
                        , null
                        , refreshToken
                        );

                    loginResult
                      = Post(
                        owner
                        , executionOptions
                        , sqlExecutionStep
                        , "READ"
                        , endpoint.TokenUrl
                        , loginParameters
                        , cacheSettings
                        , null
                        , objectDefinition
                        , queryObject
                        , false
                        , false
                        , true
                        , null
                        , null
                        , "application/json"
                        , "Token"
                        );
                }
                catch (Exception)
                {
                    // On a failed request the OAuthFlowEvents table text is written as a sensitive
                    // error line, then the exception is rethrown unchanged to the outer catch.
                    DraritixTrace.WriteSensitiveLine(owner, executionOptions
                        , OAuthFlowEvents.GetTableText(owner, executionOptions, 25)
                        , "itgenswr168", DraritixTrace.Error
                        );

                    throw;
                }

                // A null or empty body skips all parsing. Control goes to the "could not get"
                // event and a return of false.
                if (!string.IsNullOrEmpty(loginResult))
                {
                    // A body starting with "<" is not a JSON object, so it is rejected with a
                    // translated user message before JObject.Parse. The raw body is kept in the
                    // exception Data for diagnosis.
                    if (loginResult.StartsWith("<"))
                    {
                        DraritixSystemException
                          ise
                          = new(owner, executionOptions, "itgenswr063", Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_swr063_user_message"));
                        ;

                        ise.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-refresh-oauth-access-token-response", loginResult);

                        throw ise;
                    }

                    // Any other body that is not a JSON object makes Parse throw, and that
                    // exception is enriched by the outer catch.
                    var declaration
                        = JObject.Parse(loginResult);

                    string accessToken = null;

                    if (String.IsNullOrEmpty(accessToken))
                    {
                        // "access_token" is preferred and "token" is the fallback. For example,
                        // {"token":"abc"} yields "abc", and an empty access_token also falls
                        // through to "token".
                        accessToken = declaration["access_token"]?.Value<string>();
                    }

                    if (String.IsNullOrEmpty(accessToken))
                    {
                        accessToken = declaration["token"]?.Value<string>();
                    }

                    var tokenType = declaration["token_type"]?.Value<string>();

                    string refreshTokenHere = declaration["refresh_token"]?.Value<string>();

                    // expires_in is read as an integer. When it is absent the expiry stays null,
                    // and the token is stored without an expiry time.
                    int? actualExpiresIn = declaration["expires_in"]?.Value<int>();

                    // The whole response is kept as a dictionary and handed to the OAuthToken, so
                    // fields not read here remain available.
                    var tokens = declaration.ToObject<Dictionary<string, object>>();

                    // Worked example: a request started at 10:00:00 UTC with expires_in 3600 gives
                    // an expiry of 11:00:00 UTC. Because the start time precedes the round trip,
                    // the computed expiry is slightly earlier than the server's.
                    DateTime? actualExpiryTimeUtc
                        = actualExpiresIn.HasValue
                        ? requestTimeUtc.AddSeconds(actualExpiresIn.Value)
                        : null;

                    // The access token is stored before the refresh token is compared or replaced.
                    // When neither field gave a token, the ?? throw stops here and nothing is
                    // stored.
                    SetOAuthToken(
                        owner
                        , executionOptions
                        , new OAuthToken(
                            owner
                            , executionOptions
                            , accessToken ?? throw new DraritixSystemException(owner, executionOptions, "itgenswr205", "Missing access token.")
                            , OAuthTokenType.AccessToken
                            , actualExpiryTimeUtc
                            , endpoint.ClientId
                            , usedClientSecret
                            , endpoint.RedirectUrl
                            , this
                            , tokens
                            )
                        );

                    // This event carries the new access token together with the refresh token that
                    // was sent, not any replacement.
                    OAuthFlowEvents
                      .RegisterEvent(
                        owner
                        , executionOptions
                        , this
                        , "itgenswr064"
                        , $"Acquired new {DisplayName} access token."
                        , endpoint.TokenUrl
                        , endpoint.ClientId
                        , usedClientSecret
                        , accessToken
                        , refreshToken
                        , tokenExpiryDateUtc: actualExpiryTimeUtc
                        )
                      ;

                    // This branch runs whenever the response carries a refresh token that differs
                    // from the stored one. A response without refresh_token keeps the stored
                    // token, and the else branch runs then too.
                    if (!string.IsNullOrEmpty(refreshTokenHere) && OAuthRefreshToken != refreshTokenHere)
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, $"A new {DisplayName} refresh token has been received.", "itgenswr169"
                          , tags: LoggingTags.OAuthTags, providerName: Name, dataContainerAlias: DataContainerAlias
                        );

                        // After this call OAuthRefreshToken holds the new value. The
                        // OAuthTokenRefreshData built below therefore receives the replacement
                        // token.
                        SetOAuthRefreshToken(
                            owner
                            , executionOptions
                            , refreshTokenHere
                            );

                        DraritixTrace.WriteLine(owner, executionOptions, $"Retrieved new {DisplayName} OAuth access token with new refresh token. The access token expires in {actualExpiresIn:N0} seconds at {actualExpiryTimeUtc:dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff} (UTC).", "itgenswr170"
                          , tags: LoggingTags.OAuthTags, providerName: Name, dataContainerAlias: DataContainerAlias
                        );

                        // Logged with the new refresh token so the flow history shows which token
                        // to expect on the next refresh.
                        OAuthFlowEvents
                          .RegisterEvent(
                            owner
                            , executionOptions
                            , this
                            , "itgenswr065"
                            , $"Received new {DisplayName} refresh token when acquiring access token."
                            , endpoint.TokenUrl
                            , endpoint.ClientId
                            , usedClientSecret
                            , accessToken
                            , refreshTokenHere
                            , tokenExpiryDateUtc: actualExpiryTimeUtc
                            );
                    }
                    else
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, $"Retrieved {DisplayName} OAuth access token with NO new refresh token. The access token expires in {actualExpiresIn:N0} seconds at {actualExpiryTimeUtc} (UTC).", "itgenswr171"
                          , tags: LoggingTags.OAuthTags, providerName: Name, dataContainerAlias: DataContainerAlias
                        );
                    }

                    // Duration spans the request, parsing, token storage and the events above,
                    // measured from requestTimeUtc.
                    EventContext eventContext
                        = new EventContext
                            {
                                ActionName = Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eventcontext_got_oauth_token_refresh"),
                                ProviderName = Name,
                                DataContainerAlias = DataContainerAlias,
                                Duration = DateTime.UtcNow - requestTimeUtc
                            }
                            ;

                    // Database, data container and stored token must all be present or this
                    // throws. Such a throw happens after the new token has already been stored.
                    Manager
                      .FireEvent(
                        owner
                        , executionOptions
                        , sqlExecutionStep
                        , "itgenoda898"
                        , EventType.OAuthTokenRefresh
                        , eventContext
                        , new OAuthTokenRefreshData(
                            owner
                            , executionOptions
                            , Database ?? throw new DraritixSystemException(owner, executionOptions, "itgenswr209", "Missing database.")
                            , DataContainer ?? throw new DraritixSystemException(owner, executionOptions, "itgenswr210", "Missing data container.")
                            , GetOAuthToken(owner, executionOptions) ?? throw new DraritixSystemException(owner, executionOptions, "itgenswr211", "Missing OAuth token.")
                            , OAuthRefreshToken
                            , this
                            )
                        );

                    // True only after the token was stored and the refresh event fired.
                    return true;
                }

                // Reached only for an empty response. No access token is logged, and false lets
                // the caller handle it without an exception.
                OAuthFlowEvents
                  .RegisterEvent(
                    owner
                    , executionOptions
                    , this
                    , "itgenswr066"
                    , $"Could not get {DisplayName} access token."
                    , endpoint.TokenUrl
                    , endpoint.ClientId
                    , usedClientSecret
                    , null
                    , refreshToken
                    );

                return false;
            }
            catch (Exception e)
            {
                // The client ID, whether TOTP and client secrets are set, and the response type
                // code (null when there is no response type) are added to any exception leaving
                // this method.
                e.Data
                  .AddOrKeepUntyped(owner, executionOptions, "draritix-exception-client-id", endpoint.ClientId);

                e.Data
                  .AddOrKeepUntyped(owner, executionOptions, "draritix-odata-refresh-has-totp-secret", endpoint.IsTotpSecretSet);

                e.Data
                  .AddOrKeepUntyped(owner, executionOptions, "draritix-odata-refresh-has-client-secret", endpoint.IsClientSecretSet);

                e.Data
                  .AddOrKeepUntyped(owner, executionOptions, "draritix-odata-refresh-type", endpoint.ResponseType?.Code);

                // A bare throw keeps the original stack trace while carrying the added Data
                // entries.
                throw;
            }
        }
    }
}
