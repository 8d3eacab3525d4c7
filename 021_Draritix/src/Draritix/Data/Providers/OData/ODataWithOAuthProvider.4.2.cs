/*
 * Exchanges an OAuth authorization code for an access token by posting a form-encoded grant to the
 * provider's token URL, and stores the result on the provider. The single method checks its inputs
 * and writes debug traces that read the provider's earlier token and refresh-token counters and
 * timestamps. It then posts the grant through PostFormUrlEncoded and parses the JSON reply into
 * OAuthRefreshToken and OAuthToken. Each stage is recorded in OAuthFlowEvents.Current, and a
 * successful exchange ends with RaiseOAuthTokenRefreshEvent. Exceptions raised inside the main try
 * block get anonymized request details added to their Data collection before being rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;
using Draritix.Data.Interfaces;
using Newtonsoft.Json.Linq;

namespace Draritix.Data.Providers.OData
{
    public abstract partial class ODataWithOAuthProvider : ODataProvider, ISupportsOAuth
    {
        /// <summary>
        /// Runs the authorization-code grant and replaces OAuthToken on success. A missing token
        /// URL or redirect URI is rejected before the try block, so those exceptions are not tagged
        /// by the final catch. A missing authorization code or client ID is thrown inside the try
        /// block and does get tagged. On a null or empty response the method always throws.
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
            ObjectDefinition objectDefinition
        )
        {
            // Quoted literals keep the separators fixed whatever the current culture. Day comes
            // before month, and seconds carry five fractional digits.
            const string timestampFormat = "dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff";

            // This check sits outside the try block, so its exception carries none of the Data
            // entries added at the end.
            if (string.IsNullOrEmpty(tokenUrl))
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenoda203",
                    $"Missing {DisplayName} token URL."
                );
            }

            if (string.IsNullOrEmpty(redirectUri))
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenoda202",
                    $"Missing {DisplayName} redirect URL."
                );
            }

            // The anonymized forms are computed before the try block so the final catch can use
            // them, and they replace the raw URLs and secret in every trace and exception text
            // below.
            var anonymizedTokenUrl = HttpHelper.AnonymizeUrl(owner, executionOptions, tokenUrl);
            var anonymizedRedirectUrl = HttpHelper.AnonymizeUrl(owner, executionOptions, redirectUri);
            var anonymizedSecret = HttpHelper.AnonymizeSecret(owner, executionOptions, clientSecret);

            try
            {
                // Inside the try block, so this exception is tagged with the redirect URI, client
                // ID, secret flag and token URL before it propagates.
                if (string.IsNullOrEmpty(authorizationCode))
                {
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgenoda201",
                        $"Missing {DisplayName} authorization code."
                    );
                }

                if (string.IsNullOrEmpty(clientId))
                {
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgenoda204",
                        $"Missing {DisplayName} client ID."
                    );
                }

                // The authorization code, token URL, redirect URI and secret appear only in
                // anonymized form, while the client ID is written as given.
                var let =
                $"Retrieve {DisplayName} access token using authorization code from OAuth URL '{anonymizedTokenUrl}' for client ID '{clientId}' using authorization code '{HttpHelper.AnonymizeToken(owner, executionOptions, authorizationCode)}', redirect URI '{anonymizedRedirectUrl}' and client secret '{anonymizedSecret}'.";
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    LoggingLevel.Debug,
                    LoggingTags.OAuthTags,
                    let,
                    msgId: "itgenoda564",
                    providerInstanceName: Name,
                    dataContainerAlias: DataContainerAlias
                            );

                // Reports how often a refresh token was replaced and when it last was; these
                // counters are only read here.
                if (LastTimeOauthRefreshTokenSetUtc.HasValue)
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        LoggingLevel.Debug,
                        LoggingTags.OAuthTags,
                        $"A new {DisplayName} refresh token was retrieved {OauthRefreshTokenUpdates:N0} times. Last one was retrieved at {LastTimeOauthRefreshTokenSetUtc?.ToString(timestampFormat)} (UTC).",
                        msgId: "itgenoda565",
                        providerInstanceName: Name,
                        dataContainerAlias: DataContainerAlias
                            );
                }
                else
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        LoggingLevel.Debug,
                        LoggingTags.OAuthTags,
                        $"A new {DisplayName} refresh token was retrieved {OauthRefreshTokenUpdates:N0} times.",
                        msgId: "itgenoda566",
                        providerInstanceName: Name,
                        dataContainerAlias: DataContainerAlias
                            );
                }

                // Same report for access tokens, with the timestamp added only when one has been
                // recorded.
                if (LastTimeOAuthTokenSetUtc.HasValue)
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        LoggingLevel.Debug,
                        LoggingTags.OAuthTags,
                        $"A {DisplayName} token was retrieved {OAuthTokenUpdates:N0} times. Last one was retrieved at {LastTimeOAuthTokenSetUtc.Value.ToString(timestampFormat)} (UTC).",
                        msgId: "itgenoda567",
                        providerInstanceName: Name,
                        dataContainerAlias: DataContainerAlias
                            );
                }
                else
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        LoggingLevel.Debug,
                        LoggingTags.OAuthTags,
                        $"A {DisplayName} token was retrieved {OAuthTokenUpdates:N0} times.",
                        msgId: "itgenoda568",
                        providerInstanceName: Name,
                        dataContainerAlias: DataContainerAlias
                            );
                }

                // These are the standard OAuth 2.0 authorization_code grant parameters. The 8 is
                // only an initial capacity.
                var values = new Dictionary<string, string>(8);
                values.AddSafe(owner, executionOptions, "grant_type", "authorization_code");
                values.AddSafe(owner, executionOptions, "code", authorizationCode);
                values.AddSafe(owner, executionOptions, "client_id", clientId);
                values.AddSafe(owner, executionOptions, "client_secret", clientSecret);
                values.AddSafe(owner, executionOptions, "redirect_uri", redirectUri);

                // Taken before the POST so the expiry is measured from request start. For example,
                // expires_in 3600 with a 2-second round trip gives an expiry 3600 s after start,
                // which is 3598 s after the reply arrived.
                var requestStarted = DateTime.UtcNow;
                // Passed as null to PostFormUrlEncoded; it is not assigned anywhere else in this
                // method.
                QueryObject context = null;
                // The cache settings for the token request start from
                // PredefinedCacheSettings.AllDisabledSettings, merged with executionOptions.
                var cacheSettings =
                    PredefinedCacheSettings.AllDisabledSettings
                        .ClonePredefinedAndMerge(
                                executionOptions
                                );

                string response;
                try
                {
                    // Registered before the request, so the flow table dumped in the catch below
                    // already lists this attempt when the POST fails.
                    OAuthFlowEvents.Current.RegisterEvent(
                            owner,
                            executionOptions,
                            this,
                            "itgenoda212",
                            $"Request new {DisplayName} access token.",
                            tokenUrl,
                            clientId,
                            clientSecret,
                            authorizationCode: authorizationCode
                    );

                    ExecutionStatistics innerExecutionStatistics;
                    ODataErrorProcessingInstructions innerErrorProcessingInstructions;
                    // Asks for a JSON reply and labels the call "Token". The statistics and
                    // error-processing instructions returned through out parameters are not used
                    // afterwards.
                    response = PostFormUrlEncoded(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        tokenUrl,
                        values,                   // POST values.
                        cacheSettings,
                        objectDefinition,
                        context,
                        true,
                        out innerExecutionStatistics,
                        out innerErrorProcessingInstructions,
                        supportCompareHeaderForOptimisticLocking: false,
                        contentTypeInRequestMessage: true,
                        restSyntaxVariant: "DEFAULT",
                        httpMethodOverride: null,
                        requestMessageAcceptType: "application/json",
                        logicalPurpose: "Token",
                        true
                                );
                }
                catch (Exception ex)
                {
                    // On a failed POST, the full exception is logged at error level, followed by
                    // debug and sensitive-channel details. The exception is then rethrown into the
                    // outer catch.
                    DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            LoggingLevel.Error,
                            LoggingTags.OAuthTags,
                            $"An exception occurred during exchange of {DisplayName} OAuth authorization code for an access token: {ex}",
                            msgId: "itgenoda569",
                            providerInstanceName: Name,
                            dataContainerAlias: DataContainerAlias
                    );
                    DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            LoggingLevel.Debug,
                            LoggingTags.OAuthTags,
                            $"{DisplayName} token URL: {anonymizedTokenUrl}",
                            msgId: "itgenoda570",
                            providerInstanceName: Name,
                            dataContainerAlias: DataContainerAlias
                    );
                    // Each form value is listed with client_secret and code anonymized.
                    // grant_type, client_id and redirect_uri are shown as posted.
                    string text =
                        $"Post values = {string.Join(", ", values.Select(kvp => kvp.Key + ": '" + (kvp.Key == "client_secret" ? anonymizedSecret : kvp.Key == "code" ? HttpHelper.AnonymizeToken(owner, executionOptions, kvp.Value) : kvp.Value) + "'"))}";
                    DraritixTrace.WriteSensitiveLine(
                            owner,
                            executionOptions,
                            text,
                            msgId: "itgenoda709"
                    );
                    // Dumps the recorded OAuth flow events, passing 25, on the sensitive channel
                    // only.
                    string text2 = OAuthFlowEvents.Current.GetTableText(owner, executionOptions, 25);

                    DraritixTrace.WriteSensitiveLine(
                            owner,
                            executionOptions,
                            text2,
                             msgId: "itgenoda710"
                    );

                    // A bare throw keeps the original stack trace; the outer catch then adds its
                    // Data entries.
                    throw;
                }

                // A null or empty body falls to the else branch, which records a failure event and
                // throws itgenoda019.
                if (!string.IsNullOrEmpty(response))
                {
                    // A body that is not a JSON object makes Parse throw, and that exception is
                    // tagged by the outer catch.
                    var tokenResponse = JObject.Parse(response);

                    // When the reply has both keys, "token" wins over the standard "access_token".
                    var token = tokenResponse["token"] ?? tokenResponse["access_token"];
                    var accessToken = token?.Value<string>();
                    var tokenType = tokenResponse["token_type"]?.Value<string>();
                    var refreshToken = tokenResponse["refresh_token"]?.Value<string>();
                    var expiresIn = tokenResponse["expires_in"]?.Value<int>();

                    DateTime? expiresAt;

                    // Without expires_in the token gets no expiry time.
                    if (expiresIn.HasValue)
                    {
                        expiresAt = requestStarted.AddSeconds((double)expiresIn.Value);
                    }
                    else
                    {
                        expiresAt = null;
                    }

                    // This runs before the access token is checked, so a response with a new
                    // refresh token but no access token still replaces the stored refresh token
                    // before throwing. A response without refresh_token gives null here, and the
                    // stored refresh token is then kept.
                    if (!string.IsNullOrEmpty(refreshToken) && OAuthRefreshToken != refreshToken)
                    {
                        // Logs the lengths of the new and old refresh tokens, not their values.
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            LoggingLevel.Debug,
                            LoggingTags.OAuthTags,
                            $"A new {DisplayName} refresh token ({refreshToken?.Length ?? 0:N0} characters) has been received together with the access token to replace the old refresh token ({OAuthRefreshToken?.Length ?? 0:N0}).",
                            msgId: "itgenoda571",
                            providerInstanceName: Name,
                            dataContainerAlias: DataContainerAlias
                        );

                        // Overwrites the stored refresh token. The access token has not been
                        // checked yet, as the comment above explains.
                        OAuthRefreshToken = refreshToken;
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            LoggingLevel.Debug,
                            LoggingTags.OAuthTags,
                            $"Retrieved {DisplayName} OAuth access token with new refresh token. The access token expires in {expiresIn:N0} seconds at {expiresAt?.ToString(timestampFormat)} (UTC).",
                            msgId: "itgenoda572",
                            providerInstanceName: Name,
                            dataContainerAlias: DataContainerAlias
                        );

                        // Records the new refresh token in the flow history together with the
                        // access token and the authorization code.
                        OAuthFlowEvents.Current.RegisterEvent(
                            owner,
                            executionOptions,
                            this,
                            "itgenoda213",
                            $"Received new {DisplayName} refresh token when acquiring access token.",
                            clientId,
                            clientId,
                            clientSecret,
                            accessToken,
                            refreshToken,
                            authorizationCode
                                );
                    }
                    else
                    {
                        // Reached when the reply had no refresh token or repeated the stored one;
                        // OAuthRefreshToken stays unchanged.
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            LoggingLevel.Debug,
                            LoggingTags.OAuthTags,
                            $"Retrieved {DisplayName} OAuth access token with NO new refresh token. The access token expires in {expiresIn:N0} seconds at {expiresAt?.ToString(timestampFormat)} (UTC).",
                            msgId: "itgenoda573",
                            providerInstanceName: Name,
                            dataContainerAlias: DataContainerAlias
                        );
                    }

                    // An empty or missing access token ends the exchange with an exception that
                    // includes a hint to return it as token or access_token.
                    if (string.IsNullOrEmpty(accessToken))
                    {
                        throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgenoda227",
                            $"The {DisplayName} authorization endpoint must return an access token.",
                            "Make sure that the access token is returned in the response using either the token or access_token element."
                        );
                    }

                    // The whole response is kept as a dictionary, so fields beyond those read
                    // above go with the stored token.
                    var rawToken = tokenResponse.ToObject<Dictionary<string, object>>();

                    // The new token carries the expiry computed from requestStarted plus the
                    // client ID, secret and redirect URI, and replaces the provider's current
                    // OAuthToken.
                    OAuthToken = new OAuthToken(
                        owner,
                        executionOptions,
                        accessToken,
                        OAuthTokenType.AccessToken,
                        expiresAt,
                        clientId,
                        clientSecret,
                        redirectUri,
                        this,
                        rawToken
                    );

                    // Success is recorded only after OAuthToken has been replaced.
                    OAuthFlowEvents.Current.RegisterEvent(
                        owner,
                        executionOptions,
                        this,
                        "itgenoda209",
                        $"Acquired new {DisplayName} access token.",
                        clientId,
                        clientId,
                        clientSecret,
                        accessToken,
                        authorizationCode: authorizationCode
                        );

                    // The reported duration runs from requestStarted to now, so it includes
                    // parsing and token storage as well as the HTTP round trip.
                    RaiseOAuthTokenRefreshEvent(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            "itgenoda719",
                            ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                                    owner,
                                    executionOptions,
                                    "fenladex_sql_eventcontext_got_oauth_token_from_code_grant"),
                            DateTime.UtcNow - requestStarted
                            );
                }
                else
                {
                    // Logs the empty reply in the flow history before throwing, so the event table
                    // shows the failure.
                    OAuthFlowEvents.Current.RegisterEvent(
                        owner,
                        executionOptions,
                        this,
                        "itgenoda214",
                        $"Could not get {DisplayName} access token.",
                        clientId,
                        clientId,
                        clientSecret,
                        authorizationCode: authorizationCode
                        );

                    // The message names only the anonymized token URL.
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgenoda019",
                        $"No {DisplayName} access token response from endpoint '{anonymizedTokenUrl}'."
                    );
                }
            }
            catch (Exception ex)
            {
                // Exceptions thrown anywhere in the try block, including rethrown POST failures,
                // get the anonymized redirect URI and token URL, the client ID, and only a
                // true/false flag for whether a client secret was supplied.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-exchange-oauth-code-token-redirect-uri",
                    anonymizedRedirectUrl, false);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-exchange-oauth-code-token-client-id",
                    clientId, false);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-exchange-oauth-code-token-has-client-secret",
                    !string.IsNullOrEmpty(clientSecret), false);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-exchange-oauth-code-token-token-url",
                    anonymizedTokenUrl, false);
                // Rethrows the same exception object with its added Data entries and original
                // stack trace.
                throw;
            }
        }
    }
}
