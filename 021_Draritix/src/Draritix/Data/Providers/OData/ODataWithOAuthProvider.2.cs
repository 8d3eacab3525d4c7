/*
 * Exchanges an OAuth 2 authorization code for an access token for an OData provider, as one part
 * of the partial ODataWithOAuthProvider class. The method checks its inputs, logs the provider's
 * token counters, then posts a form-encoded token request in one of two shapes: client credentials
 * in the form body, or client credentials in an HTTP Basic Authorization header. The JSON reply is
 * read for the access token, refresh token and expiry. A changed refresh token is stored through
 * SetOAuthRefreshToken before the access token is stored through SetOAuthToken and a refresh event
 * is raised, with OAuthFlowEvents entries recorded along the way.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Draritix.Basics;
using Draritix.Data.Interfaces;
using Draritix.Data.Providers.Classic;
using Draritix.Data.Providers.Helper;
using Draritix.Data.Providers.Helpers;
using Newtonsoft.Json.Linq;
using System.Linq;

namespace Draritix.Data.Providers.OData
{
    public abstract partial class ODataWithOAuthProvider : Draritix.Data.Providers.OData.ODataProvider, ISupportsOAuth
    {
        /// <summary>
        /// Using the authorization code received during OAuth 2 authorization, obtains a token.
        /// </summary>
        protected virtual void ExchangeOAuthAuthorizationCodeForAccessToken(
            GlobalState                owner,
            ExecutionOptions           executionOptions,
            SqlExecutionStep           sqlExecutionStep, 
            string                     authorizationCode,
            string                     redirectUri,
            string                     tokenUrl,
            string                     clientId,
            string                     clientSecret,
            OAuthTokenResponseType                  oAuthTokenResponseType,
            ObjectDefinition objectDefinition
            )
        {
            // The token URL and redirect URI checks sit before the outer try, so these two
            // exceptions leave without the context entries that the outer catch adds to e.Data.
            if (String.IsNullOrEmpty(tokenUrl))
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenoda203",
                    $"Missing {DisplayName} token URL.");
            }

            if (String.IsNullOrEmpty(redirectUri))
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenoda202",
                    $"Missing {DisplayName} redirect URL.");
            }

            // These values from HttpHelper are computed before the try so that the log lines and
            // the outer catch can use them instead of the raw URLs and client secret.
            var anonymizedTokenUrl    = HttpHelper.AnonymizeUrl(owner, executionOptions, tokenUrl, false);
            var anonymizedRedirectUrl = HttpHelper.AnonymizeUrl(owner, executionOptions, redirectUri, false);
            var anonymizedSecret      = HttpHelper.AnonymizeSecret(owner, executionOptions, clientSecret);

            // This first timestamp is overwritten just before the request is sent.
            DateTime startAction = DateTime.UtcNow;

            try
            {
                // Unlike the URL checks, a missing authorization code or client ID is raised
                // inside the try, so these exceptions do get the redirect URI, client ID, secret
                // flag and token URL attached to e.Data.
                if (String.IsNullOrEmpty(authorizationCode))
                {
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgenoda201",
                        $"Missing {DisplayName} authorization code.");
                }

                if (String.IsNullOrEmpty(clientId))
                {
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgenoda204",
                        $"Missing {DisplayName} client ID.");
                }

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Retrieve {DisplayName} access token using authorization code from OAuth URL '{anonymizedTokenUrl}' for client ID '{clientId}' using authorization code '{HttpHelper.AnonymizeToken(owner, executionOptions, authorizationCode)}', redirect URI '{anonymizedRedirectUrl}' and client secret '{anonymizedSecret}'.",
                    "itgenoda564",
                    logTags: LoggingTags.OAuthTags, logLevel: LoggingLevel.Info, dataConnectorName: Name, dataConnectorId: DataContainerAlias);

                // The refresh-token counter and its timestamp come from the provider's own state,
                // so this line reports history from earlier exchanges. When no refresh token has
                // been set yet, only the count is logged.
                if (LastTimeOauthRefreshTokenSetUtc != null)
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"A new {DisplayName} refresh token was retrieved {OauthRefreshTokenUpdates:N0} times. Last one was retrieved at {LastTimeOauthRefreshTokenSetUtc?.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")} (UTC).",
                        "itgenoda565",
                        logTags: LoggingTags.OAuthTags, logLevel: LoggingLevel.Info, dataConnectorName: Name, dataConnectorId: DataContainerAlias);
                }
                else
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"A new {DisplayName} refresh token was retrieved {OauthRefreshTokenUpdates:N0} times.",
                        "itgenoda566", logTags: LoggingTags.OAuthTags, logLevel: LoggingLevel.Info, dataConnectorName: Name, dataConnectorId: DataContainerAlias);
                }


                // The same pattern applies to the access token counter. The timestamp format is
                // day-month-year followed by time with five fractional second digits.
                if (LastTimeOAuthTokenSetUtc != null)
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"A {DisplayName} token was retrieved {OAuthTokenUpdates:N0} times. Last one was retrieved at {LastTimeOAuthTokenSetUtc.Value.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")} (UTC).",
                        "itgenoda567",
                        logTags: LoggingTags.OAuthTags, logLevel: LoggingLevel.Info, dataConnectorName: Name, dataConnectorId: DataContainerAlias);
                }
                else
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"A {DisplayName} token was retrieved {OAuthTokenUpdates:N0} times.",
"itgenoda568", logTags: LoggingTags.OAuthTags, logLevel: LoggingLevel.Info, dataConnectorName: Name, dataConnectorId: DataContainerAlias);
                }

                // Both supported flows assign postResult, and any other flow throws, so postResult
                // is always assigned by the time it is tested below.
                string postResult;

                // The clock is reset here so that the expiry is counted from the moment the
                // request starts. The duration passed to RaiseOAuthTokenRefreshEvent is measured
                // from this point too.
                startAction = DateTime.UtcNow;

                // The AuthorizationCodeGrantFlow value sends the client ID and secret as form
                // fields. AuthorizationCodeBasicAuthGrantFlow moves them into an Authorization
                // header.
                if (oAuthTokenResponseType == OAuthTokenResponseType.AuthorizationCodeGrantFlow)
                {
                    // Five fields are added here. The capacity of 8 is only an initial size and
                    // does not limit the count.
                    Dictionary<string, string> postValues = new Dictionary<string, string>(8);

                    postValues.AddSafe(owner, executionOptions, "grant_type",    "authorization_code");
                    postValues.AddSafe(owner, executionOptions, "code",          authorizationCode);
                    postValues.AddSafe(owner, executionOptions, "client_id",     clientId);
                    postValues.AddSafe(owner, executionOptions, "client_secret", clientSecret);
                    postValues.AddSafe(owner, executionOptions, "redirect_uri",  redirectUri);

                    QueryObject      queryObject   = null;

                    // Cache settings start from the predefined all-user-disabled set and are
                    // merged for the Http cache type and the public-data-source flag of this
                    // provider.
                    var cacheSettings =
                        PredefinedCacheSettings.AllUserDisabledSettings.ClonePredefinedAndMerge(
                            owner,
                            executionOptions,
                            CacheType.Http,
                            IsPublicDataSource);

                    try
                    {
                        // The request is recorded in OAuthFlowEvents before it is sent, so the
                        // event table printed on failure already holds this attempt.
                        OAuthFlowEvents.RegisterEvent(owner, executionOptions, this, "itgenoda212", $"Request new {DisplayName} access token.",
                                                                                              tokenUrl, clientId, clientSecret, null, null, authorizationCode);

                        // No extra headers are passed in this flow, because the credentials travel
                        // in postValues. The response is expected as application/json.
                        postResult = PostFormUrlEncoded(owner, executionOptions, sqlExecutionStep, tokenUrl, null, postValues, cacheSettings, objectDefinition, queryObject, true, out ExecutionStatistics urlStatistics, out ODataErrorProcessingInstructions urlProcessingInstructions, false, true, "DEFAULT", null, "application/json","Token");
                    }
                    catch (Exception e)
                    {
                        // The full exception text is logged at error level, then the token URL is
                        // logged in its anonymized form.
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"An exception occurred during exchange of {DisplayName} OAuth authorization code for an access token: {e}",
                            "itgenoda569",
                            logTags: LoggingTags.OAuthTags, logLevel: LoggingLevel.Error, dataConnectorName: Name, dataConnectorId: DataContainerAlias);
                            
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"{DisplayName} token URL: {anonymizedTokenUrl}",
                            "itgenoda570",
                            logTags: LoggingTags.OAuthTags, logLevel: LoggingLevel.Info, dataConnectorName: Name, dataConnectorId: DataContainerAlias);

                        // The post values, client secret included, are joined into one "key:
                        // value" list. They go only to WriteSensitiveLine and never to the regular
                        // trace.
                        String postLogString = StringifyFormat.JoinNull(", ", postValues.Select(h => $"{h.Key}: {h.Value}"));

                        var postDataString = $"Post values = {postLogString}";

                        DraritixTrace.WriteSensitiveLine(
                            owner,
                            executionOptions,
                            postDataString,
                            "itgenoda709");

                        // Up to 25 rows of the recorded OAuth flow events are rendered as text and
                        // written through the sensitive channel, to give context for the failed
                        // request.
                        var tableString = OAuthFlowEvents.GetTableText(owner, executionOptions, 25);

                        DraritixTrace.WriteSensitiveLine(
                            owner,
                            executionOptions,
                            tableString,
                            "itgenoda710");

                        // A bare throw keeps the original stack trace. The exception then passes
                        // through the outer catch, which adds the context entries.
                        throw;
                    }
                }
                else if (oAuthTokenResponseType == OAuthTokenResponseType.AuthorizationCodeBasicAuthGrantFlow)
                {
                    // This flow keeps only the grant type, code and redirect URI in the body. The
                    // client ID and secret go into the header built below.
                    Dictionary<string, string> postValues = new Dictionary<string, string>(3);

                    postValues.AddSafe(owner, executionOptions, "grant_type",        "authorization_code");
                    postValues.AddSafe(owner, executionOptions, "code",              authorizationCode);
                    postValues.AddSafe(owner, executionOptions, "redirect_uri",      redirectUri);

                    Dictionary<string, string> headerValues = new Dictionary<string, string>(1);

                    // HTTP Basic credentials are "clientId:clientSecret", UTF-8 encoded and then
                    // Base64 encoded. For example, client ID "abc" with secret "xyz" gives
                    // "abc:xyz", which encodes to "YWJjOnh5eg==", so the header becomes "Basic
                    // YWJjOnh5eg==".
                    var encodedCredentials = $"{clientId}:{clientSecret}";
                    var encodedAuthorization = Convert.ToBase64String(Encoding.UTF8.GetBytes(encodedCredentials));

                    headerValues.AddSafe(owner, executionOptions, "Authorization", $"Basic {encodedAuthorization}");

                    QueryObject      queryObject   = null;

                    var cacheSettings =
                        PredefinedCacheSettings.AllUserDisabledSettings.ClonePredefinedAndMerge(
                            owner,
                            executionOptions,
                            CacheType.Http,
                            IsPublicDataSource);

                    try
                    {
                        OAuthFlowEvents.RegisterEvent(owner, executionOptions, this, "itgenoda851", $"Request new {DisplayName} access token.",
tokenUrl, clientId, clientSecret, null, null, authorizationCode);

                        // This call is identical to the body-credentials flow except that
                        // headerValues is passed in place of null.
                        postResult = PostFormUrlEncoded(owner, executionOptions, sqlExecutionStep, tokenUrl, headerValues, postValues, cacheSettings, objectDefinition, queryObject, true, out ExecutionStatistics urlStatistics, out ODataErrorProcessingInstructions urlProcessingInstructions, false, true, "DEFAULT", null, "application/json", "Token");
                    }
                    catch (Exception e)
                    {
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"An exception occurred during exchange of {DisplayName} OAuth authorization code for an access token: {e}",
                            "itgenoda852",
                            logTags: LoggingTags.OAuthTags, logLevel: LoggingLevel.Error, dataConnectorName: Name, dataConnectorId: DataContainerAlias);

                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"{DisplayName} token URL: {anonymizedTokenUrl}",
                            "itgenoda853", logTags: LoggingTags.OAuthTags, logLevel: LoggingLevel.Info, dataConnectorName: Name, dataConnectorId: DataContainerAlias);

                        String postLogString =
                            StringifyFormat.JoinNull(", ", postValues.Select(h => $"{h.Key}: {h.Value}"));

                        var postDataString = $"Post values = {postLogString}";

                        DraritixTrace.WriteSensitiveLine(
                            owner,
                            executionOptions,
                            postDataString,
                            "itgenoda854");

                        var tableString = OAuthFlowEvents.GetTableText(owner, executionOptions, 25);

                        DraritixTrace.WriteSensitiveLine(
                            owner,
                            executionOptions,
                            tableString,
                            "itgenoda855");

                        // As in the other flow, the error and the sensitive details are logged
                        // before the exception is rethrown unchanged.
                        throw;
                    }

                }
                else
                {
                    // Any other flow value is rejected. Because this throw is inside the try, it
                    // also receives the context entries in e.Data.
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgenoda856",
                        $"Unsupported flow '{oAuthTokenResponseType.Code}' from endpoint '{anonymizedTokenUrl}'.");
                }

                // A null or empty response body skips parsing and leads to the failure event and
                // exception at the end of this block.
                if (!String.IsNullOrEmpty(postResult))
                {
                    // JObject.Parse throws if the body is not a JSON object. That exception
                    // reaches the outer catch, gets its context entries and is rethrown.
                    var parsedResult =
                        JObject.Parse(
                            postResult);

                    // Responses from generator: .token
                    // https://learn.microsoft.com/en-us/advertising/guides/authentication-oauth-get-tokens?view=bingads-13
                    // .access_token

                    var token =
                        (parsedResult["token"]
                         ??
                         parsedResult["access_token"])
                        ?.Value<string>();

                    // When token_type is missing, the type becomes an empty string rather than
                    // null.
                    JToken tokenTypeNode = parsedResult["token_type"];
                    var tokenType = tokenTypeNode == null ? "" : tokenTypeNode.Value<string>();

                    // The refresh token stays null when the response has no refresh_token field,
                    // and that null keeps the stored refresh token below.
                    var refreshToken = parsedResult["refresh_token"]?.Value<string>();

                    // A missing expires_in gives a null expiry. In that case expiresAtUtc is null
                    // and is passed to OAuthToken unchanged.
                    int? expiresIn = parsedResult["expires_in"] == null ? (int?)null : parsedResult["expires_in"].Value<int>();

                    // The expiry is the request start time plus the lifetime. For example, a
                    // request started at 10:00:00 UTC with expires_in 3600 expires at 11:00:00
                    // UTC.
                    DateTime? expiresAtUtc = expiresIn.HasValue ? startAction.AddSeconds(expiresIn.Value) : (DateTime?)null;

                    // A response without refresh_token keeps the stored value; otherwise plain
                    // string inequality decides whether the refresh token is replaced through
                    // SetOAuthRefreshToken.
                    if (refreshToken != null && OAuthRefreshToken != refreshToken)
                    {
                        // Only the lengths of the new and old refresh tokens are logged, never
                        // their contents.
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"A new {DisplayName} refresh token ({(refreshToken == null ? 0 : refreshToken.Length):N0} characters) has been received together with the access token to replace the old refresh token ({(OAuthRefreshToken == null ? 0 : OAuthRefreshToken.Length):N0}).",
"itgenoda571", logTags: LoggingTags.OAuthTags, logLevel: LoggingLevel.Info, dataConnectorName: Name, dataConnectorId: DataContainerAlias);

                        // The refresh token is stored before the access token is checked. A reply
                        // with a new refresh_token but no access token still replaces the stored
                        // refresh token and then throws itgenoda227.
                        SetOAuthRefreshToken(
                            owner,
                            executionOptions,
                            refreshToken);

                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"Retrieved {DisplayName} OAuth access token with new refresh token. The access token expires in {expiresIn:N0} seconds at {expiresAtUtc?.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")} (UTC).",
                            "itgenoda572",
                            logTags: LoggingTags.OAuthTags, logLevel: LoggingLevel.Info, dataConnectorName: Name, dataConnectorId: DataContainerAlias);

                        // This event records the new refresh token together with the access token
                        // and its expiry, separately from the later "acquired" event.
                        OAuthFlowEvents.RegisterEvent(owner, executionOptions, this, "itgenoda213", $"Received new {DisplayName} refresh token when acquiring access token.",
                                                                      clientId, clientId, clientSecret, token, refreshToken, authorizationCode, expiresAtUtc);
                    }
                    else
                    {
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"Retrieved {DisplayName} OAuth access token with NO new refresh token. The access token expires in {expiresIn:N0} seconds at {expiresAtUtc?.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")} (UTC).",
"itgenoda573", logTags: LoggingTags.OAuthTags, logLevel: LoggingLevel.Info, dataConnectorName: Name, dataConnectorId: DataContainerAlias);
                    }

                    // Either the token or the access_token field must yield a non-empty string,
                    // and the token field is tried first when both are present.
                    if (String.IsNullOrEmpty(token))
                    {
                        throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgenoda227",
                            $"The {DisplayName} authorization endpoint must return an access token.",
                            "Make sure that the access token is returned in the response using either the token or access_token element.");
                    }

                    // The whole response object is converted to a dictionary and handed to the
                    // OAuthToken. This keeps response fields beyond the ones read above.
                    var newOAuthTokenAdditionalProperties = parsedResult.ToObject<Dictionary<String, Object>>();

                    // The client ID, secret and redirect URI are stored with the access token,
                    // together with this provider instance.
                    SetOAuthToken(
                        owner,
                        executionOptions,
                        new OAuthToken(
                            owner,
                            executionOptions,
                            token,
                            OAuthTokenType.AccessToken,
                            expiresAtUtc,
                            clientId,
                            clientSecret,
                            redirectUri,
                            this,
                            newOAuthTokenAdditionalProperties
                            )
                        );

                    // The refresh token argument is null here, because any new refresh token was
                    // already recorded in the event above.
                    OAuthFlowEvents.RegisterEvent(owner, executionOptions, this, "itgenoda209", $"Acquired new {DisplayName} access token.",
                                                                  clientId, clientId, clientSecret, token, null, authorizationCode, expiresAtUtc);

                    // The event text comes from a translation key, and the elapsed time covers the
                    // request, parsing and storing, all counted from the reset start time.
                    RaiseOAuthTokenRefreshEvent(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        "itgenoda719",
                        Helpers.Translations.GetTranslationOfKey(
                            owner,
                            executionOptions,
                            "fenladex_sql_eventcontext_got_oauth_token_from_code_grant"),
                        DateTime.UtcNow - startAction);
                }

                else
                {
                    // An empty reply is recorded as a failed attempt before the exception is
                    // thrown. The outer catch then adds the usual context entries.
                    OAuthFlowEvents.RegisterEvent(owner, executionOptions, this, "itgenoda214", $"Could not get {DisplayName} access token.",
                                                                  clientId, clientId, clientSecret, null, null, authorizationCode);

                    throw new DraritixSystemException(
                        owner,
                        executionOptions,

                        "itgenoda019",
                        $"No {DisplayName} access token response from endpoint '{anonymizedTokenUrl}'."
                        );
                }
            }
            catch (Exception e)
            {
                // Context entries are attached under fixed keys so that callers can inspect the
                // exchange from e.Data. The URLs are stored in their anonymized forms.
                e.Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-odata-exchange-oauth-code-token-redirect-uri",
                    anonymizedRedirectUrl        );

                e.Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-odata-exchange-oauth-code-token-client-id",
                    clientId
                    );

                // Only whether a client secret was supplied is recorded, as a boolean, not the
                // secret itself.
                e.Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-odata-exchange-oauth-code-token-has-client-secret",
                    !String.IsNullOrEmpty(clientSecret)
                    );

                e.Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-odata-exchange-oauth-code-token-token-url",
                    anonymizedTokenUrl
                    );

                // A bare throw rethrows the same exception with its stack trace, now carrying the
                // added Data entries.
                throw;
            }
        }
    }
}
