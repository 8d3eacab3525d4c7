/*
 * Obtains a new OAuth access token for a SOAP provider by exchanging the stored refresh token at
 * the token endpoint. The method either hands off to the manager when no refresh token exists, or
 * looks up endpoint details from the connection-string attributes. It then posts a refresh_token
 * grant and parses the JSON reply. From that reply it stores the access token, stores any rotated
 * refresh token, and fires an OAuth refresh event. Flow events are recorded before and after the
 * request. Any exception escaping the main block is tagged with client and endpoint flags before
 * being rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;
using Draritix.Data.Providers;

using Newtonsoft.Json.Linq;

using DraritixTrace = Draritix.Basics.DraritixTrace;


namespace Draritix.Data.Providers.Soap;

/// <summary>
/// SOAP provider using the template pattern for OAuth authentication.
/// The provider provides an access token to the template instances which set it in the right HTTP/HTTPS headers.
/// </summary>
public abstract partial class SoapWithOAuthProvider : SoapProvider, ISupportsOAuth
{
    /// <summary>
    /// Acquires a new OAuth access token. Unlocked at the outside.
    /// </summary>
    /// <param name="owner">Owner for muting and tracing.</param>
    /// <param name="executionOptions">Execution context holding the options for this run.</param>
    /// <param name="sqlExecutionStep">Step being executed; is checked for cancellation.</param> 
    /// <returns>Whether the acquisition was successful.</returns>
    protected bool AcquireOAuthAccessTokenUnlocked(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
        // Without a refresh token there is nothing to exchange, so the token endpoint is never
        // contacted on this path.
        if (string.IsNullOrEmpty(OAuthRefreshToken))
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"No {DisplayName} OAuth refresh token available. Try to show the logon dialog client side.",
                "itgenswr160",
                LoggingLevel.Debug,
                providerName: Name,
                dataContainerAlias: DataContainerAlias,
                tags: LoggingTags.OAuthTags
            );

            // The manager's result becomes this method's result; per the trace text, that path
            // tries an interactive logon on the client side instead of a refresh grant.
            return Manager.RefreshOAuthToken(owner, executionOptions, sqlExecutionStep, this);
        }

        // The resolved attributes are used twice: to find the OAuth endpoint, and to describe the
        // attribute origins in the missing-secret trace further down.
        var resultConnectionAttributes = ShowAllConnectionStringAttributes(
            owner,
            executionOptions,
            out var found
        );

        // A null result is not an error: the method traces it and returns false without throwing
        // and without reaching the catch that tags exceptions.
        var oauthDetails = GetOAuthAuthenticationEndpoint(owner, executionOptions, sqlExecutionStep, ApiBaseUrl, resultConnectionAttributes);
        if (oauthDetails is null)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"No {DisplayName} OAuth end point information available.",
                "itgenswr161",
                LoggingLevel.Debug,
                providerName: Name,
                dataContainerAlias: DataContainerAlias,
                tags: LoggingTags.OAuthTags
            );

            return false;
        }

        // Everything thrown from here on, including the validation throws and JSON parsing errors,
        // passes through the catch at the end, which attaches client details to the exception
        // data.
        try
        {
            // Both the URL and the refresh token are passed through the anonymizing helpers, so
            // the debug trace does not show them in full.
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Retrieve new {DisplayName} access token from OAuth URL '{HttpHelper.AnonymizeUrl(owner, executionOptions, oauthDetails.TokenUrl, false)}' using refresh token '{HttpHelper.AnonymizeToken(owner, executionOptions, OAuthRefreshToken)}' for client ID '{oauthDetails.ClientId}'.",
                "itgenswr162",
                LoggingLevel.Debug,
                providerName: Name,
                dataContainerAlias: DataContainerAlias,
                tags: LoggingTags.OAuthTags
            );

            // The four traces below only report how often tokens and refresh tokens were set
            // before; they do not change state.
            if (LastTimeOauthRefreshTokenSetUtc.HasValue)
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"A new {DisplayName} refresh token was retrieved {OAuthRefreshTokenUpdates:N0} times. Last one was retrieved at {LastTimeOauthRefreshTokenSetUtc} (UTC).",
                    "itgenswr163",
                    LoggingLevel.Debug,
                    providerName: Name,
                    dataContainerAlias: DataContainerAlias,
                    tags: LoggingTags.OAuthTags
                );
            }
            else
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"A new {DisplayName} refresh token was retrieved {OAuthRefreshTokenUpdates:N0} times.",
                    "itgenswr164",
                    LoggingLevel.Debug,
                    providerName: Name,
                    dataContainerAlias: DataContainerAlias,
                    tags: LoggingTags.OAuthTags
                );
            }

            if (LastTimeOAuthTokenSetUtc.HasValue)
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"A {DisplayName} token was retrieved {OAuthTokenUpdates:N0} times. Last one was retrieved at {LastTimeOAuthTokenSetUtc} (UTC).",
                    "itgenswr165",
                    LoggingLevel.Debug,
                    providerName: Name,
                    dataContainerAlias: DataContainerAlias,
                    tags: LoggingTags.OAuthTags
                );
            }
            else
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"A {DisplayName} token was retrieved {OAuthTokenUpdates:N0} times.",
                    "itgenswr166",
                    LoggingLevel.Debug,
                    providerName: Name,
                    dataContainerAlias: DataContainerAlias,
                    tags: LoggingTags.OAuthTags
                );
            }

            // Repeated inside the try so that a failure here is tagged by the outer catch; it also
            // backs the null-forgiving operator used a few lines down.
            if (string.IsNullOrEmpty(OAuthRefreshToken))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenswr058", $"{DisplayName} refresh token is not set.");
            }

            if (string.IsNullOrEmpty(oauthDetails.ClientId))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenswr059", $"{DisplayName} client ID is not set.");
            }

            // The secret is copied to a local because it is sent in the form, stored in the new
            // token and recorded in every flow event.
            var clientSecret = oauthDetails.ClientSecret;
            if (string.IsNullOrEmpty(clientSecret))
            {
                // Only the attribute names and their origins are written, not their values, to
                // help find where the secret should have come from.
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"End point {DisplayName} client secret not available on refresh OAuth access token using information from the following connection string attributes: {resultConnectionAttributes.ComposedConnectionStringWithoutValuesAndWithOrigin}.",
                    "itgenswr167",
                    LoggingLevel.Debug,
                    providerName: Name,
                    dataContainerAlias: DataContainerAlias,
                    tags: LoggingTags.OAuthTags
                );

                var missingSecretException = new DraritixSystemException(owner, executionOptions, "itgenswr060", $"No {DisplayName} client secret set for client ID '{oauthDetails.ClientId}'.");

                // The API base URL is attached so whoever handles the exception can tell which
                // endpoint lacked a secret.
                missingSecretException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-api-base-url", ApiBaseUrl);

                throw missingSecretException;
            }

            if (string.IsNullOrEmpty(oauthDetails.TokenUrl))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenswr061", $"{DisplayName} token URL is not set.");
            }

            // The earlier empty check guarantees a non-null value here.
            var oauthRefreshToken = OAuthRefreshToken!;

            // http://web.archive.org/web/20230202185001/https://developer.mailchimp.com/documentation/mailchimp/guides/how-to-use-oauth2/

            var formData = new Dictionary<string, string>(4);
            // These four fields form a standard OAuth 2.0 refresh_token grant, with the client
            // credentials sent in the form body.
            formData.AddSafe(owner, executionOptions, "grant_type", "refresh_token");
            formData.AddSafe(owner, executionOptions, "refresh_token", oauthRefreshToken);
            formData.AddSafe(owner, executionOptions, "client_id", oauthDetails.ClientId);
            formData.AddSafe(owner, executionOptions, "client_secret", clientSecret);

            // Taken before the request, so the computed expiry is counted from request start and
            // is never later than the server's own clock; it also feeds the event duration.
            var referenceTime = DateTime.UtcNow;

            // Caching is switched off (CacheType.None), because replaying a cached token response
            // would return a token that may already be used or expired.
            var cacheSettings = PredefinedCacheSettings.AllUserDisabledSettings
                .ClonePredefinedAndMerge(owner, executionOptions, CacheType.None, IsPublicDataSource);

            string result;

            ObjectDefinition? objectDefinition = null;
            QueryObject? queryPassingOData = null;

            try
            {
                // Recorded before the POST, so the flow-event history shows the attempt even when
                // the request throws.
                OAuthFlowEvents.RegisterEvent(
                    owner,
                    executionOptions,
                    this,
                    "itgenswr062",
                    $"Request new {DisplayName} access token.",
                    oauthDetails.TokenUrl,
                    oauthDetails.ClientId,
                    clientSecret,
                    null,
                    oauthRefreshToken
                );

                // Sends the form to the token URL as a read operation; the reply body comes back
                // as a string.
                result = Post(owner, executionOptions, sqlExecutionStep, "READ", oauthDetails.TokenUrl,
                    formData, cacheSettings, null, objectDefinition, queryPassingOData,
                    false, false, true, null, null, "application/json",
                    "Token");

            }
            catch (Exception)
            {
                // On a failed request, the table of recorded flow events goes to the sensitive
                // trace at error level. The exception is then rethrown unchanged so the outer
                // catch can add its context.
                DraritixTrace.WriteSensitiveLine(owner, executionOptions, OAuthFlowEvents.GetTableText(owner, executionOptions, 25), "itgenswr168", LoggingLevel.Error);

                throw;
            }

            // An empty or null body skips all parsing and falls through to the "could not get"
            // event and a false return.
            if (!string.IsNullOrEmpty(result))
            {
                // A body starting with '<' is markup, such as an HTML error page, rather than
                // JSON; it is rejected before JObject.Parse would fail on it less clearly.
                if (result.StartsWith("<"))
                {
                    var exception = new DraritixSystemException(owner, executionOptions, "itgenswr063", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_swr063_user_message"));

                    // The raw response is kept in the exception data for diagnosis.
                    exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-refresh-oauth-access-token-response", result);

                    throw exception;
                }

                // Input that is not valid JSON makes this throw, and the exception is then tagged
                // by the outer catch.
                var jsonObject = JObject.Parse(result);

                string? accessToken = null;

                if (string.IsNullOrEmpty(accessToken))
                {
                    // The standard access_token field is tried first; the null-conditional yields
                    // null when the field is absent.
                    accessToken = jsonObject["access_token"]?.Value<string>();
                }

                if (string.IsNullOrEmpty(accessToken))
                {
                    // Fallback for responses that name the field "token" instead of access_token.
                    accessToken = jsonObject["token"]?.Value<string>();
                }

                var tokenType = jsonObject["token_type"]?.Value<string>();

                var refreshToken = jsonObject["refresh_token"]?.Value<string>();
                // Absent expires_in leaves this null, so the stored token then carries no expiry.
                var expiresIn = jsonObject["expires_in"]?.Value<int>();

                // All response fields are kept and passed into the token object, including ones
                // not read above.
                var properties = jsonObject.ToObject<Dictionary<string, object>>();

                // Example: a request starting at 10:00:00 UTC with expires_in 3600 gives an expiry
                // of 11:00:00 UTC.
                DateTime? expiresAtUtc = expiresIn.HasValue
                    ? referenceTime.AddSeconds(expiresIn.Value)
                    : null;

                // If neither field held a token, the throw inside the argument list fires before
                // SetOAuthToken runs, so the stored token stays unchanged.
                SetOAuthToken(
                    owner,
                    executionOptions,
                    new OAuthToken(
                        owner,
                        executionOptions,
                        accessToken ?? throw new DraritixSystemException(owner, executionOptions, "itgenswr205", "Missing access token."),
                        OAuthTokenType.AccessToken,
                        expiresAtUtc,
                        oauthDetails.ClientId,
                        clientSecret,
                        oauthDetails.RedirectUrl,
                        this, 
                        properties
                    )
                );

                OAuthFlowEvents.RegisterEvent(owner, executionOptions, this, "itgenswr064", $"Acquired new {DisplayName} access token.", oauthDetails.TokenUrl, oauthDetails.ClientId, clientSecret, accessToken, oauthRefreshToken, expiresAt: expiresAtUtc);

                // The stored refresh token is replaced only when the server sends a non-empty,
                // different one; if the server omits it, the current one stays in use for the next
                // refresh.
                if (!string.IsNullOrEmpty(refreshToken) && OAuthRefreshToken != refreshToken)
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"A new {DisplayName} refresh token has been received.",
                        "itgenswr169",
                        LoggingLevel.Debug,
                        providerName: Name,
                        dataContainerAlias: DataContainerAlias,
                        tags: LoggingTags.OAuthTags
                    );

                    // Done before the event below, so the event and the later refresh data reflect
                    // the rotated token.
                    SetOAuthRefreshToken(owner, executionOptions, refreshToken);

                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Retrieved new {DisplayName} OAuth access token with new refresh token. The access token expires in {expiresIn:N0} seconds at {expiresAtUtc:dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff} (UTC).",
                        "itgenswr170",
                        LoggingLevel.Debug,
                        providerName: Name,
                        dataContainerAlias: DataContainerAlias,
                        tags: LoggingTags.OAuthTags
                    );

                    // Unlike the earlier event, this one records the newly received refresh token.
                    OAuthFlowEvents.RegisterEvent(owner, executionOptions, this, "itgenswr065", $"Received new {DisplayName} refresh token when acquiring access token.", oauthDetails.TokenUrl, oauthDetails.ClientId, clientSecret, accessToken, refreshToken, expiresAt: expiresAtUtc);
                }
                else
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Retrieved {DisplayName} OAuth access token with NO new refresh token. The access token expires in {expiresIn:N0} seconds at {expiresAtUtc} (UTC).",
                        "itgenswr171",
                        LoggingLevel.Debug,
                        providerName: Name,
                        dataContainerAlias: DataContainerAlias,
                        tags: LoggingTags.OAuthTags
                    );
                }

                // The duration covers the time from before the POST until now, including parsing
                // and storing the token.
                var eventContext = new EventContext
                {
                    ActionName = ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eventcontext_got_oauth_token_refresh"),
                    ProviderName = Name,
                    DataContainerAlias = DataContainerAlias,
                    Duration = DateTime.UtcNow - referenceTime
                };

                // The token is already stored at this point, so a missing database, data container
                // or token throws after the state has changed. The OAuthRefreshToken passed here
                // is the rotated value when one was received.
                Manager.FireEvent(owner, executionOptions, sqlExecutionStep, "itgenoda898", EventType.OAuthTokenRefresh, eventContext, new OAuthTokenRefreshData(owner, executionOptions, Database ?? throw new DraritixSystemException(owner, executionOptions, "itgenswr209", "Missing database."), DataContainer ?? throw new DraritixSystemException(owner, executionOptions, "itgenswr210", "Missing data container."), GetOAuthToken(owner, executionOptions) ?? throw new DraritixSystemException(owner, executionOptions, "itgenswr211", "Missing OAuth token."), OAuthRefreshToken, this));

                // True is returned only after the token is stored and the event has fired.
                return true;
            }

            // Reached only for an empty response body; the event is recorded with no access token
            // before the method reports failure.
            OAuthFlowEvents.RegisterEvent(owner, executionOptions, this, "itgenswr066", $"Could not get {DisplayName} access token.",
                oauthDetails.TokenUrl, oauthDetails.ClientId, clientSecret, null,
                OAuthRefreshToken);

            return false;

        }
        catch (Exception ex)
        {
            // The tagging records the client ID and whether a TOTP secret or client secret was
            // set, but not the secrets themselves.
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-client-id", oauthDetails.ClientId);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-refresh-has-totp-secret", oauthDetails.IsTotpSecretSet);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-refresh-has-client-secret", oauthDetails.IsClientSecretSet);
            // The null-conditional keeps the tagging from throwing when no response type is
            // configured.
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-refresh-type", oauthDetails.ResponseType?.Code);

            // A bare rethrow keeps the original exception and stack trace, with the added data
            // entries.
            throw;
        }

    }

}
