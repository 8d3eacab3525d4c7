/*
 * Renews an OAuth access token for an OData connection by posting a refresh-token grant to the
 * token endpoint and storing what the server returns. When no refresh token is held, it hands over
 * to the manager's refresh routine. Otherwise it resolves the endpoint details from the connection
 * attributes, checks the client ID, client secret and token URL, and posts the form. The JSON
 * reply yields the access token, an optional replacement refresh token and an expiry counted from
 * just before the request. Each stage is recorded in the shared OAuth flow event log and trace,
 * and any exception leaving the try block gets endpoint and counter details attached before it is
 * rethrown.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Draritix.Basics;
using Newtonsoft.Json.Linq;

namespace Draritix.Data.Providers.OData
{
    /// <summary>
    /// OData provider with OAuth capabilities.
    /// </summary>
    public abstract partial class ODataWithOAuthProvider
        : ODataProvider, ISupportsOAuth
    {
        /// <summary>
        /// Acquires a new OAuth access token using the refresh token.
        /// </summary>
        [Obfuscation(Feature = "renaming", Exclude = true)]
        private bool AcquireOAuthAccessTokenUnlocked(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep)
        {
            // A missing refresh token ends the method here: the manager's refresh routine decides
            // the result, and none of the endpoint lookup or posting below runs.
            if (string.IsNullOrEmpty(OAuthRefreshToken))
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"No {DisplayName} OAuth refresh token available. Try to show the logon dialog client side.", code: "itgenoda551", connection: Name, dataContainerAlias: DataContainerAlias, loggingLevel: LoggingLevel.Debug, loggingTags: LoggingTags.OAuthTags);

                return Manager.RefreshOAuthToken(owner, executionOptions, sqlExecutionStep, this);
            }

            // The connection attributes are fetched once and serve two purposes: the endpoint
            // lookup, and the attribute listing in the trace when the client secret turns out to
            // be missing.
            var connectionAttributes = DataContainer.GetConnectionAttributes(owner, executionOptions, false, out _);

            var authenticationInformation = GetOAuthAuthenticationEndpoint(owner, executionOptions, sqlExecutionStep, ApiBaseUrl, connectionAttributes);

            // Without endpoint information there is nothing to post to, so the method returns
            // false rather than throwing, and the outer catch does not run for this case.
            if (authenticationInformation == null)
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"No {DisplayName} OAuth end point information available.", code: "itgenoda552", connection: Name, dataContainerAlias: DataContainerAlias, loggingLevel: LoggingLevel.Debug, loggingTags: LoggingTags.OAuthTags);

                return false;
            }

            // The secret and its flag are read before the try block so the catch handler can use
            // them. The catch records only whether a secret was set, not the secret itself.
            var customClientSecret    = authenticationInformation.ClientSecret;
            var customIsClientSecretSet = authenticationInformation.IsClientSecretSet;

            string newRefreshToken    = null;
            int?   newExpireInSeconds = null;

            try
            {
                // The token URL and refresh token pass through the anonymizing helpers before
                // being traced, while the client ID is written as is.
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Retrieve new {DisplayName} access token from OAuth URL '{HttpHelper.AnonymizeUrl(owner, executionOptions, authenticationInformation.TokenUrl, false)}' using refresh token '{HttpHelper.AnonymizeToken(owner, executionOptions, OAuthRefreshToken)}' for client ID '{authenticationInformation.ClientId}', client secret defined: {customIsClientSecretSet}.",
                    code: "itgenoda553",
                    connection: Name,
                    dataContainerAlias: DataContainerAlias,
                    loggingLevel: LoggingLevel.Debug,
                    loggingTags: LoggingTags.OAuthTags);

                // The paired counter traces differ only in whether a last-set timestamp exists.
                // The timestamp is formatted day-month-year with five fractional second digits,
                // and the count is also passed as longValue1.
                if (LastTimeOauthRefreshTokenSetUtc != null)
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"A new {DisplayName} refresh token was retrieved {OauthRefreshTokenUpdates:N0} times. Last one was retrieved at {LastTimeOauthRefreshTokenSetUtc.Value.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")} (UTC).",
                        code: "itgenoda554", connection: Name, dataContainerAlias: DataContainerAlias, loggingLevel: LoggingLevel.Debug, loggingTags: LoggingTags.OAuthTags, longValue1: OauthRefreshTokenUpdates);
                }
                else
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"A new {DisplayName} refresh token was retrieved {OauthRefreshTokenUpdates:N0} times.",
                        code: "itgenoda555", longValue1: OauthRefreshTokenUpdates, connection: Name, dataContainerAlias: DataContainerAlias, loggingLevel: LoggingLevel.Debug, loggingTags: LoggingTags.OAuthTags);
                }

                if (LastTimeOAuthTokenSetUtc != null)
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"A {DisplayName} token was retrieved {OAuthTokenUpdates:N0} times. Last one was retrieved at {LastTimeOAuthTokenSetUtc.Value.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")} (UTC).",
                        code: "itgenoda556", connection: Name, dataContainerAlias: DataContainerAlias, loggingLevel: LoggingLevel.Debug, loggingTags: LoggingTags.OAuthTags, longValue1: OAuthTokenUpdates);
                }
                else
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"A {DisplayName} token was retrieved {OAuthTokenUpdates:N0} times.",
                        code: "itgenoda557", connection: Name, dataContainerAlias: DataContainerAlias, loggingLevel: LoggingLevel.Debug, loggingTags: LoggingTags.OAuthTags, longValue1: OAuthTokenUpdates);
                }

                // The refresh token, client ID, client secret and token URL are checked in that
                // order. The first one that is null or empty raises an exception, which the outer
                // catch enriches before rethrowing.
                if (string.IsNullOrEmpty(OAuthRefreshToken))
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenoda194", $"{DisplayName} Refresh token is not set.", "itgenoda558");
                }

                if (string.IsNullOrEmpty(authenticationInformation.ClientId))
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenoda195", $"{DisplayName} client ID is not set.", "itgenoda559");
                }

                // A missing secret is traced together with the connection string attributes,
                // listed without their values. The exception also carries the API base URL so the
                // failing connection can be identified.
                if (string.IsNullOrEmpty(customClientSecret))
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"{DisplayName} end point client secret not available on refresh OAuth access token using information from the following connection string attributes: {connectionAttributes.ComposedConnectionStringWithoutValuesAndWithOrigin}.", code: "itgenoda560", connection: Name, dataContainerAlias: DataContainerAlias, loggingLevel: LoggingLevel.Debug, loggingTags: LoggingTags.OAuthTags);

                    var noClientSecretException = new DraritixSystemException(owner, executionOptions, "itgenoda196", $"No client secret set for {DisplayName} client ID '{authenticationInformation.ClientId}'.");

                    noClientSecretException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-api-base-url", ApiBaseUrl);

                    throw noClientSecretException;
                }

                if (string.IsNullOrEmpty(authenticationInformation.TokenUrl))
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenoda197", $"{DisplayName} token URL is not set.");
                }

                // Copied to a local so that the posted form and every event entry use the value
                // actually sent, even after OAuthRefreshToken is replaced by a new one further
                // down.
                var refreshToken = OAuthRefreshToken;

                // A capacity of 4 matches the four form fields added next, which together make up
                // a refresh-token grant: grant type, refresh token, client ID and client secret.
                var additionalPostData = new Dictionary<string, string>(4);

                additionalPostData.AddSafe(
                    owner,
                    executionOptions,
                    "grant_type", "refresh_token");

                additionalPostData.AddSafe(
                    owner,
                    executionOptions,
                    "refresh_token", refreshToken);

                additionalPostData.AddSafe(
                    owner,
                    executionOptions,
                    "client_id", authenticationInformation.ClientId);

                additionalPostData.AddSafe(
                    owner,
                    executionOptions,
                    "client_secret", customClientSecret);

                // Captured before the request, so the expiry is counted from the send time. With
                // expires_in 3600 and a start at 10:00:00 UTC, the expected expiry is 11:00:00
                // UTC; network delay makes this estimate err early rather than late. The same
                // start is used for the elapsed time in the refresh event.
                var inStartDateTimeUtc = DateTime.UtcNow;

                // Both are passed as null to the form post, since the token request has no object
                // definition or query.
                ObjectDefinition objectDefinition = null;
                QueryObject      queryObject      = null;

                // Caching starts from the all-disabled predefined settings, merged with the
                // execution options for the shared in-memory read-write cache type, and the merged
                // result is passed to the token request.
                var effectiveCacheSettings =
                     PredefinedCacheSettings.AllDisabledSettings
                                            .ClonePredefinedAndMerge(executionOptions, CacheType.InMemorySharedReadWrite);
                
                string resultString;

                try
                {
                    // The request is logged in the shared flow event list before sending, with the
                    // client secret and refresh token included, so a failing post leaves a record
                    // of what was attempted.
                    OAuthFlowEvents.Current.RegisterEvent(owner, executionOptions, this,
                        "itgenoda211", $"Request new {DisplayName} access token.",
                        tokenUrl: authenticationInformation.TokenUrl,
                        clientId: authenticationInformation.ClientId,
                        clientSecret: customClientSecret,
                        accessToken: null,
                        refreshToken: refreshToken);

                    // resultString receives the response body. The discarded out values and the
                    // trailing positional arguments are the same fixed values on every refresh.
                    resultString = PostFormUrlEncoded(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        authenticationInformation.TokenUrl,
                        additionalPostData,
                        effectiveCacheSettings,
                        objectDefinition, queryObject, true, out _, out _, false, true, "DEFAULT", null, "application/json", "Token", true);

                }
                catch (Exception)
                {
                    // When the post throws, the last 25 flow events go through the sensitive trace
                    // channel, because those entries hold secrets and tokens. The exception is
                    // then rethrown unchanged to the outer catch.
                    DraritixTrace.WriteSensitiveLine(owner, executionOptions, OAuthFlowEvents.Current.GetTableText(owner, executionOptions, 25), "itgenoda708");

                    throw;
                }

                // An empty body is treated as a soft failure: the event is logged and false is
                // returned instead of an exception, so no diagnostics are attached.
                if (string.IsNullOrEmpty(resultString))
                {
                    OAuthFlowEvents.Current.RegisterEvent(owner, executionOptions, this,
                        "itgenoda208", $"Could not get {DisplayName} access token.",
                        tokenUrl: authenticationInformation.TokenUrl,
                        clientId: authenticationInformation.ClientId,
                        clientSecret: customClientSecret,
                        accessToken: null,
                        refreshToken: refreshToken);

                    return false;
                }

                // A body starting with '<' is markup, such as an HTML error page, rather than
                // JSON. The raw body is attached to the exception so the server's reply can be
                // inspected, instead of JObject.Parse failing with a less telling error.
                if (resultString.StartsWith("<"))
                {
                    var unexpectedTypeException =
                        new DraritixSystemException(owner, executionOptions, "itgenoda455", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_response_not_valid_json"));

                    unexpectedTypeException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-refresh-oauth-access-token-response", resultString);

                    throw unexpectedTypeException;
                }

                // JObject.Parse throws on any other body that is not a JSON object, and that
                // exception also passes through the outer catch.
                var response = JObject.Parse(resultString);

                string token = null;

                // Microsoft Graph uses access_token whereas standards suggest token.

                if (string.IsNullOrEmpty(token))
                    token = response["access_token"]?.Value<string>();
                
                // This is the fallback when access_token is absent or empty.
                if (string.IsNullOrEmpty(token))
                    token = response["token"]?.Value<string>();

                response["token_type"]?.Value<string>();

                // These fields are optional: a missing key yields null through the
                // null-conditional access, so a reply without expires_in leaves the expiry
                // unknown.
                newRefreshToken = response["refresh_token"]?.Value<string>();

                newExpireInSeconds = response["expires_in"]?.Value<int>();
                // The expiry seconds are stored before the token is validated. Even when
                // extraction fails below, the outer catch still reports the value the server sent.
                SetLastOAuthExpiresInSec(newExpireInSeconds);

                // The whole reply, including fields not read above, is kept as a dictionary and
                // handed to the new token.
                var newValues = response.ToObject<Dictionary<string, object>>();
                
                DateTime? newExpectedExpiresAtUTC = null;

                if (newExpireInSeconds != null)
                {
                    newExpectedExpiresAtUTC = inStartDateTimeUtc.AddSeconds(newExpireInSeconds.Value);
                }

                // A reply that parses but carries neither access_token nor token is a validation
                // error. Nothing has been assigned to OAuthToken at this point.
                if (string.IsNullOrEmpty(token))
                {
                    throw new ValidationException(owner, executionOptions, "itgenoda759", "Could not extract access token from OAuth response.");
                }

                // The new token records the client ID, secret and redirect URL used to obtain it,
                // plus the expected expiry, which stays null when the server gave no expires_in.
                OAuthToken = new OAuthToken(
                    owner, executionOptions,
                    token, OAuthTokenType.AccessToken, newExpectedExpiresAtUTC,
                    authenticationInformation.ClientId,
                    customClientSecret,
                    authenticationInformation.RedirectUrl,
                    this,
                    newValues);

                // This event carries the refresh token that was sent, not any replacement; a
                // changed refresh token gets its own event below.
                OAuthFlowEvents.Current.RegisterEvent(owner, executionOptions, this,
                    "itgenoda209", $"Acquired new {DisplayName} access token.",
                    tokenUrl: authenticationInformation.TokenUrl,
                    clientId: authenticationInformation.ClientId,
                    clientSecret: customClientSecret,
                    accessToken: token,
                    refreshToken: refreshToken);

                // A reply without refresh_token leaves newRefreshToken null, and the stored refresh
                // token is then kept. The else branch runs when the server returns no refresh
                // token or the same refresh token string.
                if (!string.IsNullOrEmpty(newRefreshToken) && OAuthRefreshToken != newRefreshToken)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"A new {DisplayName} refresh token has been received.", code: "itgenoda561", connection: Name, dataContainerAlias: DataContainerAlias, loggingLevel: LoggingLevel.Debug, loggingTags: LoggingTags.OAuthTags);

                    // Once the stored refresh token is replaced, the next refresh posts the new
                    // one; the old value survives only in the local used for logging.
                    OAuthRefreshToken = newRefreshToken;

                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Retrieved new {DisplayName} OAuth access token with new refresh token. The access token expires in {newExpireInSeconds:N0} seconds at {(newExpectedExpiresAtUTC.HasValue ? newExpectedExpiresAtUTC.GetValueOrDefault().ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff"): null)} (UTC).",
                        code: "itgenoda562", connection: Name, dataContainerAlias: DataContainerAlias, loggingLevel: LoggingLevel.Debug, loggingTags: LoggingTags.OAuthTags);

                    // Only a changed, non-empty refresh token produces this extra event, and its
                    // refreshToken field holds the new value.
                    OAuthFlowEvents.Current.RegisterEvent(owner, executionOptions, this,
                        "itgenoda210", $"Received new {DisplayName} refresh token when acquiring access token.",
                        tokenUrl: authenticationInformation.TokenUrl,
                        clientId: authenticationInformation.ClientId,
                        clientSecret: customClientSecret,
                        accessToken: token,
                        refreshToken: newRefreshToken);
                }
                else
                {
                    // When expires_in was absent, the conditional yields null, so both traces show
                    // an empty expiry time in the message.
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Retrieved {DisplayName} OAuth access token with NO new refresh token. The access token expires in {newExpireInSeconds:N0} seconds at {(newExpectedExpiresAtUTC.HasValue ? newExpectedExpiresAtUTC.GetValueOrDefault().ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff") : null)} (UTC).",
                        code: "itgenoda563", connection: Name, dataContainerAlias: DataContainerAlias, loggingLevel: LoggingLevel.Debug, loggingTags: LoggingTags.OAuthTags);
                }

                // Reports success with the time from just before the request until now, which
                // covers the post, the parsing and storing the token.
                RaiseOAuthTokenRefreshEvent(owner, executionOptions, sqlExecutionStep, "itgenoda495", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eventcontext_got_oauth_token_refresh"), DateTime.UtcNow - inStartDateTimeUtc);

                return true;
            }
            catch (Exception e)
            {
                // Any exception from the try block, including the validation exceptions thrown
                // above, gets endpoint settings, counters and last-set timestamps attached. For
                // the TOTP and client secrets only flags are added, not values.
                // authenticationInformation is non-null here because the null case returned before
                // the try.
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-client-id", authenticationInformation.ClientId);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-refresh-has-totp-secret", authenticationInformation.IsTotpSecretSet);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-refresh-has-client-secret", customIsClientSecretSet);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-refresh-authentication-url", authenticationInformation.AuthenticationUrl);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-refresh-redirect-url", authenticationInformation.RedirectUrl);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-refresh-scope", authenticationInformation.Scope);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-refresh-token-url", authenticationInformation.TokenUrl);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-refresh-refresh-count", OauthRefreshTokenUpdates);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-refresh-access-count"   , OAuthTokenUpdates);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-refresh-last-oauth-refresh-set",
                    LastTimeOauthRefreshTokenSetUtc.HasValue ? LastTimeOauthRefreshTokenSetUtc.GetValueOrDefault().ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff") : null);

                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-refresh-last-oauth-access-set", 
                    LastTimeOAuthTokenSetUtc.HasValue ? LastTimeOAuthTokenSetUtc.GetValueOrDefault().ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff") : null);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-refresh-last-oauth-token-expires-sec", GetLastOAuthExpiresInSec());

                // A bare throw keeps the original exception and its stack trace, which now carry
                // the added data.
                throw;
            }
        }
    }
}
