/*
 * Exchanges an OAuth authorization code for an access token at a token endpoint, sending the
 * client credentials either as form fields or as an HTTP Basic header. Inputs are checked first,
 * then the refresh-token and access-token update counters are logged, and the form post is sent.
 * The JSON reply is then parsed. A new refresh token is stored only when it differs from the
 * current one, and the access token is handed to SetOAuthToken. Flow events and a refresh event
 * record each stage. Any exception inside the main try gets anonymized request details attached to
 * its Data before it is rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;
using Newtonsoft.Json.Linq;

namespace Draritix.Data.Providers.OData;

public abstract partial class JsonProviderFromHttpWithOAuthBase : JsonProviderFromHttpBase, ISupportsOAuth, IConnectionDataProvider, IDataProvider, DrabeDexProvider, IBasicProviderInfo, IDmlProvider
{
    /// <summary>
    /// Only tokenUrl and redirectUri are checked before the try, so their exceptions carry no Data
    /// entries. A missing code or client ID is checked inside the try and does get them.
    /// clientSecret is never checked, so an empty secret is posted or encoded as it is.
    /// </summary>
    protected virtual void ExchangeOAuthAuthorizationCodeForAccessToken(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        string authorizationCode,
        string redirectUri,
        string tokenUrl,
        string clientId,
        string clientSecret,
        OAuthTokenResponseType oAuthTokenResponseType,
        ObjectDefinition objectDefinition)
    {
        // A null or empty token URL fails here. Nothing has been logged or posted yet.
        if (string.IsNullOrEmpty(tokenUrl))
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenoda203",
                "Missing " + this.DisplayName + " token URL.");
        }

        if (string.IsNullOrEmpty(redirectUri))
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenoda202",
                "Missing " + this.DisplayName + " redirect URL.");
        }

        // The anonymized copies are made once, before the try, so the trace lines and the final
        // catch block can both use them. The raw URL, redirect URI and secret are still what gets
        // sent to the endpoint.
        string? anonymizedTokenUrl = HttpHelper.AnonymizeUrl(owner, executionOptions, tokenUrl);
        string? anonymizedRedirectUri = HttpHelper.AnonymizeUrl(owner, executionOptions, redirectUri);
        string? anonymizedClientSecret = HttpHelper.AnonymizeSecret(owner, executionOptions, clientSecret);

        // This initial value only makes the variable definitely assigned. It is set again just
        // before the post, so expiry and elapsed time are measured from the request and not from
        // the logging.
        DateTime requestSent = DateTime.UtcNow;

        try
        {
            // These checks sit inside the try, so their exceptions reach the outer catch and get
            // the redirect URI, client ID, secret flag and token URL attached.
            if (string.IsNullOrEmpty(authorizationCode))
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenoda201",
                    "Missing " + this.DisplayName + " authorization code.");
            }

            if (string.IsNullOrEmpty(clientId))
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenoda204",
                    "Missing " + this.DisplayName + " client ID.");
            }

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Retrieve {this.DisplayName} access token using authorization code from OAuth URL '{anonymizedTokenUrl}' for client ID '{clientId}' using authorization code '{HttpHelper.AnonymizeToken(owner, executionOptions, authorizationCode)}', redirect URI '{anonymizedRedirectUri}' and client secret '{anonymizedClientSecret}'.",
                tags: LoggingTags.OAuthTags);

            // The two branches differ only in whether a last-update time exists to print. Times
            // use day-month-year order with five fractional second digits.
            if (null != LastTimeOauthRefreshTokenSetUtc)
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"A new {this.DisplayName} refresh token was retrieved {OauthRefreshTokenUpdates:N0} times. Last one was retrieved at {LastTimeOauthRefreshTokenSetUtc?.ToString(@"dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")} (UTC).",
                    tags: LoggingTags.OAuthTags);
            }
            else
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"A new {this.DisplayName} refresh token was retrieved {OauthRefreshTokenUpdates:N0} times.",
                    tags: LoggingTags.OAuthTags);
            }

            // Same pattern for access tokens: the count is always logged, and the time only when
            // one has been recorded.
            if (null != LastTimeOAuthTokenSetUtc)
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"A {this.DisplayName} token was retrieved {OAuthTokenUpdates:N0} times. Last one was retrieved at {LastTimeOAuthTokenSetUtc!.Value.ToString(@"dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")} (UTC).",
                    tags: LoggingTags.OAuthTags);
            }
            else
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"A {this.DisplayName} token was retrieved {OAuthTokenUpdates:N0} times.",
                    tags: LoggingTags.OAuthTags);
            }

            // Reset just before the request, so a token with expires_in 3600 sent at 12:00:00 UTC
            // expires at 13:00:00 UTC, regardless of how long the logging took.
            requestSent = DateTime.UtcNow;

            string? responseBuffer;

            // Only the two authorization code flows are handled. Any other value falls through to
            // the itgenoda856 exception, which the outer catch decorates like the rest.
            if (oAuthTokenResponseType == OAuthTokenResponseType.AuthorizationCodeGrantFlow)
            {
                // The client ID and secret travel in the form body here, next to the grant type,
                // code and redirect URI. The 8 is only an initial capacity for the five entries.
                var postParameters = new Dictionary<string, string>(8);

                postParameters.AddSafe(owner, executionOptions, "grant_type", "authorization_code");
                postParameters.AddSafe(owner, executionOptions, "code", authorizationCode);
                postParameters.AddSafe(owner, executionOptions, "client_id", clientId);
                postParameters.AddSafe(owner, executionOptions, "client_secret", clientSecret);
                postParameters.AddSafe(owner, executionOptions, "redirect_uri", redirectUri);

                QueryObject? queryObject = null;

                // Caching starts from the all-user-disabled preset, merged as a temporary cache
                // type and told whether the data source is public.
                CacheSettings cacheSettings = PredefinedCacheSettings.AllUserDisabledSettings.ClonePredefinedAndMerge(owner, executionOptions, CacheType.Temporary, IsPublicDataSource);

                try
                {
                    // The event is registered before the post, so the flow event table shows the
                    // attempt even when the request throws.
                    OAuthFlowEvents.RegisterEvent(
                        owner,
                        executionOptions,
                        this,
                        "itgenoda212",
                        "Request new " + this.DisplayName + " access token.",
                        tokenUrl,
                        clientId,
                        clientSecret,
                        authorizationCode: authorizationCode);

                    // Both out values are discarded, and the response body is all this method
                    // uses. Retry on connection loss is allowed for this call.
                    responseBuffer = PostFormUrlEncoded(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        "READ",
                        tokenUrl,
                        inHeaders: null,
                        postValues: postParameters,
                        cacheSettings: cacheSettings,
                        objectDefinition: objectDefinition,
                        queryObject: queryObject,
                        allowRetryOnConnectionLoss: true, parameters: null, partitionCode: null,
                        out var _,
                        out var _);
                }
                catch (Exception exOauthCode)
                {
                    // Only the exception and the anonymized token URL go to the normal OAuth
                    // trace. The raw form values and the event table go to WriteSensitiveLine
                    // instead.
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"An exception occurred during exchange of {this.DisplayName} OAuth authorization code for an access token: {exOauthCode}",
                        tags: LoggingTags.OAuthTags);
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"{this.DisplayName} token URL: {anonymizedTokenUrl}",
                        tags: LoggingTags.OAuthTags);

                    // Builds text such as "grant_type: authorization_code, code: …, client_id: …",
                    // which includes the raw code and secret. That is why it is only written
                    // through the sensitive channel.
                    string postValues =
                        StringifyFormat.JoinNull(
                            ", ",
                            postParameters.Select(i => i.Key + ": " + i.Value));

                    DraritixTrace.WriteSensitiveLine(
                        owner,
                        executionOptions,
                        "Post values = " + postValues);
                    DraritixTrace.WriteSensitiveLine(
                        owner,
                        executionOptions,
                        this.OAuthFlowEvents.GetTableText(owner, executionOptions, 25));

                    // A bare throw keeps the original exception and stack trace. The outer catch
                    // then adds the request details.
                    throw;
                }
            }
            else if(oAuthTokenResponseType == OAuthTokenResponseType.AuthorizationCodeBasicAuthGrantFlow)
            {
                // In this flow the client credentials leave the body, so only the grant type, code
                // and redirect URI are posted.
                var postParameters = new Dictionary<string, string>(3);

                postParameters.AddSafe(owner, executionOptions, "grant_type", "authorization_code");
                postParameters.AddSafe(owner, executionOptions, "code", authorizationCode);
                postParameters.AddSafe(owner, executionOptions, "redirect_uri", redirectUri);

                var headers = new Dictionary<string, string>(1);

                // Client ID "app" and secret "pw" become "app:pw", then its UTF-8 bytes without a
                // byte order mark, then the base64 text "YXBwOnB3", which gives the header "Basic
                // YXBwOnB3". A null secret concatenates as empty, giving "app:".
                var encoded = clientId + ":" + clientSecret;
                var base64Values = Convert.ToBase64String(EncodingUtility.Utf8NoBom.GetBytes(encoded));

                headers.AddSafe(owner, executionOptions, "Authorization", "Basic" + " " + base64Values);
                
                QueryObject? queryObject = null;

                CacheSettings cacheSettings = PredefinedCacheSettings.AllUserDisabledSettings.ClonePredefinedAndMerge(owner, executionOptions, CacheType.Temporary, IsPublicDataSource);

                try
                {
                    // Same ordering as the other flow: record the attempt first, so it is visible
                    // if the post fails.
                    OAuthFlowEvents.RegisterEvent(
                        owner,
                        executionOptions,
                        this,
                        "itgenoda851",
                        "Request new " + this.DisplayName + " access token.",
                        tokenUrl,
                        clientId,
                        clientSecret,
                        authorizationCode: authorizationCode);

                    // Identical to the body-credentials post except that the Basic Authorization
                    // header is passed in inHeaders.
                    responseBuffer = PostFormUrlEncoded(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        "READ",
                        tokenUrl,
                        inHeaders: headers,
                        postValues: postParameters,
                        cacheSettings: cacheSettings,
                        objectDefinition: objectDefinition,
                        queryObject: queryObject,
                        allowRetryOnConnectionLoss: true, parameters: null, partitionCode: null,
                        out var _,
                        out var _);
                }
                catch (Exception exOauthCode)
                {
                    // The failure logging matches the other flow. The dumped post values lack the
                    // client secret here, because the secret only travels in the header.
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"An exception occurred during exchange of {this.DisplayName} OAuth authorization code for an access token: {exOauthCode}",
                        tags: LoggingTags.OAuthTags);
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"{this.DisplayName} token URL: {anonymizedTokenUrl}",
                        tags: LoggingTags.OAuthTags);

                    string postValues =
                        StringifyFormat.JoinNull(
                            ", ",
                            postParameters.Select(i => i.Key + ": " + i.Value));

                    DraritixTrace.WriteSensitiveLine(
                        owner,
                        executionOptions,
                        "Post values = " + postValues);
                    DraritixTrace.WriteSensitiveLine(
                        owner,
                        executionOptions,
                        this.OAuthFlowEvents.GetTableText(owner, executionOptions, 25));

                    throw;
                }
            }
            else
            {
                // Uses the flow's Code in the message and the anonymized URL, so the raw endpoint
                // is not exposed.
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenoda856",
                    $"Unsupported flow '{oAuthTokenResponseType.Code}' from endpoint '{anonymizedTokenUrl}'.");
            }

            // A null or empty body skips all parsing and goes to the itgenoda214 event and the
            // itgenoda019 exception below.
            if (!string.IsNullOrEmpty(responseBuffer))
            {
                // JObject.Parse throws if the body is not a JSON object, for example an array or
                // an HTML error page. That exception is decorated by the outer catch.
                JToken responseJson = JObject.Parse(responseBuffer);

                // A "token" property is used first, and "access_token" only when "token" is
                // absent, so providers that use either name are accepted.
                JToken? accessTokenToken = responseJson["token"] ?? responseJson["access_token"];
                string? accessToken = accessTokenToken?.Value<string>();

                JToken? tokenTypeToken = responseJson["token_type"];

                JToken? refreshTokenToken = responseJson["refresh_token"];
                string? newRefreshToken = refreshTokenToken?.Value<string>();

                JToken? expiresInSecondsToken = responseJson["expires_in"];
                // When expires_in is missing, the expiry stays null and the log lines below print
                // an empty count and time.
                int? expiresInSeconds = expiresInSecondsToken?.Value<int>();

                DateTime? accessTokenExpiresAtUtcTime;

                if (expiresInSeconds != null)
                {
                    accessTokenExpiresAtUtcTime = requestSent.AddSeconds(expiresInSeconds.Value);
                }
                else
                {
                    accessTokenExpiresAtUtcTime = null;
                }

                // A reply without refresh_token keeps the stored one; any other change goes
                // through SetOAuthRefreshToken and is logged by length only.
                if (!string.IsNullOrEmpty(newRefreshToken) && OAuthRefreshToken != newRefreshToken)
                {
                    // Only the lengths of the new and old refresh tokens are logged, never their
                    // values.
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"A new {this.DisplayName} refresh token ({newRefreshToken?.Length??0:N0} characters) has been received together with the access token to replace the old refresh token ({OAuthRefreshToken?.Length ?? 0:N0}).",
                        tags: LoggingTags.OAuthTags);

                    SetOAuthRefreshToken(
                        owner,
                        executionOptions,
                        newRefreshToken);

                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Retrieved {this.DisplayName} OAuth access token with new refresh token. The access token expires in {expiresInSeconds:N0} seconds at {accessTokenExpiresAtUtcTime?.ToString(@"dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")} (UTC).",
                        tags: LoggingTags.OAuthTags);

                    // This event records the new refresh token, the access token and the computed
                    // expiry next to the code that produced them.
                    OAuthFlowEvents.RegisterEvent(
                        owner,
                        executionOptions,
                        this,
                        "itgenoda213",
                        "Received new " + this.DisplayName + " refresh token when acquiring access token.",
                        clientId,
                        clientId,
                        clientSecret,
                        accessToken,
                        newRefreshToken,
                        authorizationCode,
                        tokenExpiryDateUtc: accessTokenExpiresAtUtcTime);
                }
                else
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Retrieved {this.DisplayName} OAuth access token with NO new refresh token. The access token expires in {expiresInSeconds:N0} seconds at {accessTokenExpiresAtUtcTime?.ToString(@"dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")} (UTC).",
                        tags: LoggingTags.OAuthTags);
                }

                // This check comes after the refresh token handling. A reply that carries a new
                // refresh_token but no access token therefore still replaces the stored refresh
                // token before this exception is thrown.
                if (string.IsNullOrEmpty(accessToken))
                {
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgenoda227",
                        "The " + this.DisplayName + " authorization endpoint must return an access token.",
                        "Make sure that the access token is returned in the response using either the token or access_token element.");
                }

                // The whole reply, including fields such as token_type and scope, is converted to
                // a dictionary and passed into the OAuthToken.
                var odataErrorDetails = responseJson.ToObject<Dictionary<string, object>>();

                // The null-forgiving operator relies on the IsNullOrEmpty check above. The token
                // keeps the client ID, secret and redirect URI along with its expiry.
                SetOAuthToken(
                    owner,
                    executionOptions,
                    new OAuthToken(
                        owner,
                        executionOptions,
                        accessToken!,
                        OAuthTokenType.AccessToken,
                        accessTokenExpiresAtUtcTime,
                        clientId,
                        clientSecret,
                        redirectUri,
                        this,
                        odataErrorDetails));

                // Recorded only after SetOAuthToken returns, so this event means the token was
                // actually stored.
                OAuthFlowEvents.RegisterEvent(
                    owner,
                    executionOptions,
                    this,
                    "itgenoda886",
                    "Acquired new " + this.DisplayName + " access token.",
                    clientId,
                    clientId,
                    clientSecret,
                    accessToken,
                    authorizationCode: authorizationCode,
                    tokenExpiryDateUtc: accessTokenExpiresAtUtcTime);

                // The elapsed time covers the post, parsing and storing. For example, a request
                // sent at 12:00:00.000 and finished at 12:00:00.850 reports 850 milliseconds.
                RaiseOAuthTokenRefreshEvent(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    "itgenoda719",
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eventcontext_got_oauth_token_from_code_grant"),
                    DateTime.UtcNow - requestSent);
            }
            else
            {
                // An empty reply is registered as a failed attempt before the exception, so the
                // event table shows it.
                OAuthFlowEvents.RegisterEvent(
                    owner,
                    executionOptions,
                    this,
                    "itgenoda214",
                    "Could not get " + this.DisplayName + " access token.",
                    clientId,
                    clientId,
                    clientSecret,
                    authorizationCode: authorizationCode);

                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenoda019",
                    $"No {this.DisplayName} access token response from endpoint '{anonymizedTokenUrl}'.");
            }
        }
        catch (Exception ex)
        {
            // Only anonymized URL values, the raw client ID and a boolean for whether a secret was
            // given are attached. The secret itself is never added. logFindingAsError false is
            // passed to each call.
            ex.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-odata-exchange-oauth-code-token-redirect-uri",
                anonymizedRedirectUri,
                logFindingAsError: false);
            ex.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-odata-exchange-oauth-code-token-client-id",
                clientId,
                logFindingAsError: false);
            ex.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-odata-exchange-oauth-code-token-has-client-secret",
                !string.IsNullOrEmpty(clientSecret),
                logFindingAsError: false);
            ex.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-odata-exchange-oauth-code-token-token-url",
                anonymizedTokenUrl,
                logFindingAsError: false);

            // Rethrows the same exception object, so callers see the original type and stack trace
            // with these Data entries added.
            throw;
        }
    }
}
