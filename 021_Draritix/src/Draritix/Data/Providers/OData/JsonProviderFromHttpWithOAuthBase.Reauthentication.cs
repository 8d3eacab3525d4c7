/*
 * Checks that an HTTP JSON provider has a usable OAuth setup, and renews its access token without
 * letting many threads fetch tokens at the same moment. CheckUrls runs the base URL checks first.
 * When UseOAuthToken applies, it resolves the OAuth endpoint from ApiBaseUrl and the decrypted
 * connection attributes, then requires an authentication URL, a token URL and a client ID, with
 * the client-credentials flows exempt from the first and last. Reauthenticate shares
 * myLastOAuthRefreshAttemptUtc and myOAuthFlowActive between callers and only calls
 * AcquireOAuthAccessTokenUnlocked while holding myOAuthLock, at most once per 5-second window. The
 * TOTP helpers read the secret stored under TOTP_SECRET in the connection attributes.
 */
using System;
using System.Data.Common;
using System.Text.Json;
using Draritix.Basics;
using Newtonsoft.Json.Linq;
using NSwag;

namespace Draritix.Data.Providers.OData;

/// <summary>
/// Base class for JSON providers using the HTTP protocol and OAuth authentication.
/// </summary>
public abstract partial class JsonProviderFromHttpWithOAuthBase : JsonProviderFromHttpBase, ISupportsOAuth
{
    /// <summary>
    /// Check and validates that the URLs are set correctly.
    /// </summary>
    public override void CheckUrls(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep)
    {
        // The inherited URL checks run before any OAuth-specific check, so a base failure stops
        // here before OAuth settings are looked at.
        base.CheckUrls(
            owner,
            executionOptions,
            sqlExecutionStep);

        // This trace is written on every call, before it is known whether OAuth applies, so the
        // log shows a configure step for both the OAuth and the non-OAuth paths.
        DraritixTrace.WriteLine(
            owner,
            executionOptions,
                $"Configure URLs of { DisplayName } provider.",
            "itgenoda581",
            LoggingLevel.Debug,
            tags: LoggingTags.OAuthTags,
            provider: Name,
            connection: DataContainerAlias);

        // UseOAuthToken decides the whole path. When it returns true, the block validates the
        // endpoint and returns early. When it returns false, control falls through to the single
        // "does not use OAuth" trace at the end.
        if (this.UseOAuthToken(
                owner,
                executionOptions,
                sqlExecutionStep,
                this.GetDatabaseNotNull(
                    owner,
                    executionOptions),
                this.GetDataContainerNotNull(
                    owner,
                    executionOptions)))
        {
            // Passes false in the same argument slot that GetTotpSecret fills from its
            // ignoreDecryptionErrors parameter, so decryption errors are not ignored here. The
            // decryptionErrorsOccurred result is not consulted by this method.
            ConnectionStringAttributes connectionAttributes =
                this.GetDataContainerNotNull(
                        owner,
                        executionOptions)
                    .GetConnectionAttributes(
                        owner,
                        executionOptions,
                        false,
                        out Boolean decryptionErrorsOccurred);

            // The endpoint is derived from the provider's ApiBaseUrl together with the connection
            // attributes just read. A null result means no endpoint description could be produced
            // for this connection.
            OAuthAuthEndpoint? oAuthEndpoint =
                GetOAuthAuthenticationEndpoint(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    ApiBaseUrl,
                    connectionAttributes);

            // A missing endpoint is raised as a DraritixSystemException. The three checks below
            // that inspect individual endpoint fields use ValidationException instead.
            if (oAuthEndpoint == null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenexl042",
                    $"No { DisplayName } OAuth endpoint information available.");
            }

            // An empty authentication URL is accepted only for ClientCredentialsFlow and
            // ClientCredentialsFlowCredentialsEncoded. For example, ResponseType
            // ClientCredentialsFlow with AuthenticationUrl null passes, while any other response
            // type with an empty URL fails with itgenerr025.
            if (string.IsNullOrEmpty(oAuthEndpoint.AuthenticationUrl)
                && oAuthEndpoint.ResponseType != OAuthTokenResponseType.ClientCredentialsFlow
                && oAuthEndpoint.ResponseType != OAuthTokenResponseType.ClientCredentialsFlowCredentialsEncoded)
            {
                throw new ValidationException(
                    owner,
                    executionOptions,
                    "itgenerr025",
                    Helpers.Translations.GetTranslationOfKey(
                        owner,
                        executionOptions,
                        "fenladex_sql_err025_user_message"));
            }

            // Only the anonymized form of the URL is logged. In the two client-credentials flows
            // this line can run with a null or empty AuthenticationUrl, and that value is still
            // handed to AnonymizeUrl.
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"OAuth authentication URL: { HttpHelper.AnonymizeUrl(owner, executionOptions, oAuthEndpoint.AuthenticationUrl) }",
                "itgenoda582",
                LoggingLevel.Debug,
                tags: LoggingTags.OAuthTags);

            // Unlike the authentication URL, the token URL is required for every response type,
            // client-credentials flows included.
            if (string.IsNullOrEmpty(oAuthEndpoint.TokenUrl))
            {
                // The message is a translated template filled with the translated DisplayName
                // through FormatSafe, so the provider name appears in the user's language.
                throw new ValidationException(
                    owner,
                    executionOptions,
                    "itgenerr026",
                    StringifyFormat.FormatSafe(
                        Helpers.Translations.GetTranslationOfKey(
                            owner,
                            executionOptions,
                            "fenladex_sql_err026_msg_par1"),
                        Helpers.Translations.GetTranslation(
                            owner,
                            executionOptions,
                            DisplayName)));
            }

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"{ DisplayName } OAuth token URL: { HttpHelper.AnonymizeUrl(owner, executionOptions, oAuthEndpoint.TokenUrl) }",
                "itgenoda583",
                LoggingLevel.Debug,
                tags: LoggingTags.OAuthTags,
                provider: Name,
                connection: DataContainerAlias);

            // A missing client ID is fatal except in the two client-credentials flows. There it is
            // only traced at Debug level, and validation continues.
            if (string.IsNullOrEmpty(oAuthEndpoint.ClientId))
            {
                if (oAuthEndpoint.ResponseType == OAuthTokenResponseType.ClientCredentialsFlow
                    || oAuthEndpoint.ResponseType == OAuthTokenResponseType.ClientCredentialsFlowCredentialsEncoded)
                {
                    // Reached only for client-credentials flows, so the check completes without
                    // error even though the client ID is empty.
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"The { DisplayName } OAuth client ID could not be determined.",
                        "itgenoda584",
                        LoggingLevel.Debug,
                        tags: LoggingTags.OAuthTags,
                        provider: Name,
                        connection: DataContainerAlias);
                }
                else
                {
                    // Any response type other than the two client-credentials flows ends here when
                    // ClientId is null or empty.
                    throw new ValidationException(
                        owner,
                        executionOptions,
                        "itgenerr027",
                        StringifyFormat.FormatSafe(
                            Helpers.Translations.GetTranslationOfKey(
                                owner,
                                executionOptions,
                                "fenladex_sql_err027_msg_par1"),
                            Helpers.Translations.GetTranslation(
                                owner,
                                executionOptions,
                                DisplayName)));
                }
            }

            // The client ID is written in clear text, but for the secret only the
            // IsClientSecretSet flag is written, never its value.
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"{ DisplayName } OAuth client ID: { oAuthEndpoint.ClientId }, has client secret { oAuthEndpoint.IsClientSecretSet}.",
                "itgenoda585",
                LoggingLevel.Debug,
                tags: LoggingTags.OAuthTags,
                provider: Name,
                connection: DataContainerAlias);

            // This early return keeps the non-OAuth trace below from also being written for OAuth
            // providers.
            return;
        }

        // Reached only when UseOAuthToken returned false. No endpoint or attribute lookups happen
        // on this path.
        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"{ DisplayName } does not use OAuth.",
            "itgenoda586",
            LoggingLevel.Debug,
            tags: LoggingTags.OAuthTags,
            provider: Name,
            connection: DataContainerAlias);
    }

    /// <summary>
    /// Try to re-authenticate.
    /// </summary>
    protected override Boolean Reauthenticate(
        GlobalState owner,
        ExecutionOptions? executionOptions,
        SqlExecutionStep? sqlExecutionStep)
    {
        // The outer try exists so that any exception, whether from tracing or from the token
        // fetch, leaves with the last-attempt state attached to Exception.Data.
        try
        {
            // Before any attempt the null-conditional yields null, so the timestamp prints as
            // empty text.
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Re-authenticating { DisplayName } OAuth; last renewal attempt was { myLastOAuthRefreshAttemptUtc?.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")}.",
                "itgenoda520",
                LoggingLevel.Debug,
                tags: LoggingTags.OAuthTags,
                provider: Name,
                connection: DataContainerAlias);

            // The cooldown is 2 * 2.5 = 5 seconds after the last attempt, whether it succeeded,
            // failed or threw. Before any attempt myLastOAuthRefreshAttemptUtc is null, and GetValueOrDefault yields
            // DateTime.MinValue, so the first call always gets through. For example, if the last
            // attempt was at 10:00:00 UTC, calls before 10:00:05 return the stored result without
            // asking for a new token.
            if (myLastOAuthRefreshAttemptUtc.GetValueOrDefault()
                    .AddSeconds(2 * 2.5d)
                <= DateTime.UtcNow)
            {
                // Renewal attempts are serialized on myOAuthLock. The condition is checked again inside so
                // that threads queued behind a renewal don't each fetch their own token in turn.
                lock (myOAuthLock)
                {
                    // Try again while we were awaiting the lock.

                    if (myLastOAuthRefreshAttemptUtc.GetValueOrDefault()
                            .AddSeconds(2 * 2.5d)
                        <= DateTime.UtcNow)
                    {
                        // A null stamp means no attempt has been recorded for this instance yet.
                        // This tells the initial fetch apart from a renewal after an earlier
                        // attempt.
                        if (myLastOAuthRefreshAttemptUtc == null)
                        {
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                $"Get initial { DisplayName } OAuth access token.",
                                "itgenoda723",
                                LoggingLevel.Debug,
                                tags: LoggingTags.OAuthTags,
                                provider: Name,
                                connection: DataContainerAlias);
                        }
                        else
                        {
                            // Despite the wording "renewed", the printed time is the last attempt,
                            // which may have failed or thrown.
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                $"{ DisplayName } OAuth access token renewed at '{myLastOAuthRefreshAttemptUtc?.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")}' (UTC) expired. Try to get a new one.",
                                "itgenoda587",
                                LoggingLevel.Debug,
                                tags: LoggingTags.OAuthTags,
                                provider: Name,
                                connection: DataContainerAlias);
                        }

                        // This inner try handles only the token fetch, so that a thrown error
                        // still stamps the attempt time before leaving the lock.
                        try
                        {
                            // The fetch runs while this thread holds myOAuthLock, so no other
                            // renewal through this method can overlap it.
                            if (AcquireOAuthAccessTokenUnlocked(
                                owner,
                                executionOptions,
                                sqlExecutionStep))
                            {
                                // The stamp and the flag are both written inside the lock before
                                // the trace. Threads that acquire the lock next see the new stamp
                                // and take the no-refresh branch.
                                myLastOAuthRefreshAttemptUtc = DateTime.UtcNow;
                                myOAuthFlowActive = true;

                                DraritixTrace.WriteLine(
                                    owner,
                                    executionOptions,
                                    $"{ DisplayName } OAuth access token refreshed on { myLastOAuthRefreshAttemptUtc?.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")} (UTC).",
                                    "itgenoda588",
                                    LoggingLevel.Debug,
                                    tags: LoggingTags.OAuthTags,
                                    provider: Name,
                                    connection: DataContainerAlias);
                            }
                            else
                            {
                                // A false result is also stamped. A failed fetch therefore starts
                                // the same 5-second cooldown as a successful one, and callers in
                                // that window get false back.
                                myLastOAuthRefreshAttemptUtc = DateTime.UtcNow;
                                myOAuthFlowActive = false;

                                DraritixTrace.WriteLine(
                                    owner,
                                    executionOptions,
                                    $"Failed to refresh { DisplayName } OAuth access token last refreshed on { myLastOAuthRefreshAttemptUtc?.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")} (UTC).",
                                    "itgenoda589",
                                    LoggingLevel.Debug,
                                    tags: LoggingTags.OAuthTags,
                                    provider: Name,
                                    connection: DataContainerAlias);
                            }

                            // Returns the outcome of this thread's own attempt: true after a
                            // successful fetch, false after a failed one.
                            return myOAuthFlowActive;
                        }
                        catch (Exception reAuthenticateException)
                        {
                            // An exception also stamps myLastOAuthRefreshAttemptUtc, so the cooldown applies after it too,
                            // but myOAuthFlowActive keeps the outcome of the attempt before it. Calls during the
                            // next 5 seconds therefore return that older result. The exception is
                            // rethrown after logging.
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                $"Failed to refresh { DisplayName } OAuth access token due to: { reAuthenticateException }",
                                "itgenoda838",
                                LoggingLevel.Error,
                                tags: LoggingTags.OAuthTags,
                                provider: Name,
                                connection: DataContainerAlias);

                            // This cooldown period is to prevent indefinite immediate attempts, e.g. when a user is deactivated.

                            myLastOAuthRefreshAttemptUtc = DateTime.UtcNow;

                            // A bare throw keeps the original stack trace. The outer catch then
                            // attaches the just-updated stamp before rethrowing again.
                            throw;
                        }
                    }
                    else
                    {
                        // Another thread finished an attempt while this one waited on the lock.
                        // The stored flag reports how that attempt went.
                        if (myOAuthFlowActive)
                        {
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                $"No need to refresh the { DisplayName } OAuth access token from OAuth provider since a request for a new access token was very recently SUCCESSFULLY tried by another thread at { myLastOAuthRefreshAttemptUtc?.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")} (UTC).",
                                "itgenoda590",
                                LoggingLevel.Debug,
                                tags: LoggingTags.OAuthTags,
                                provider: Name,
                                connection: DataContainerAlias);
                        }
                        else
                        {
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                $"No need to refresh the { DisplayName } OAuth access token from OAuth provider since a request for a new access token was very recently tried WITHOUT success by another thread at { myLastOAuthRefreshAttemptUtc?.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")} (UTC).",
                                "itgenoda778",
                                LoggingLevel.Debug,
                                tags: LoggingTags.OAuthTags,
                                provider: Name,
                                connection: DataContainerAlias);
                        }

                        // Here this thread made no attempt itself. The returned value is the
                        // outcome another thread stored in myOAuthFlowActive, so false means the earlier attempt
                        // failed.
                        return myOAuthFlowActive;
                    }
                }
            }
            else
            {
                // This fast path takes no lock. It reads the shared fields directly and reports
                // the outcome of the attempt made within the last 5 seconds.
                if (myOAuthFlowActive)
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"No need to refresh the { DisplayName } OAuth access token since a request for a new access token was recently successfully tried by another thread at { myLastOAuthRefreshAttemptUtc?.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")} (UTC).",
                        "itgenoda591",
                        LoggingLevel.Debug,
                        tags: LoggingTags.OAuthTags,
                        provider: Name,
                        connection: DataContainerAlias);
                }
                else
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"No need to refresh the { DisplayName } OAuth access token since a request for a new access token was recently tried WITHOUT success by another thread at { myLastOAuthRefreshAttemptUtc?.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")} (UTC).",
                        "itgenoda777",
                        LoggingLevel.Debug,
                        tags: LoggingTags.OAuthTags,
                        provider: Name,
                        connection: DataContainerAlias);
                }

                // No fetch happens on this path. The caller receives the stored outcome, so a
                // recent failure keeps returning false until the cooldown ends.
                return myOAuthFlowActive;
            }
        }
        catch (Exception reAuthenticateException)
        {
            // Adds the last attempt time under a fixed key, in the same format the traces use. It
            // is null only if the exception came before any attempt was ever stamped, for example
            // from the first trace on a fresh instance.
            reAuthenticateException.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-odata-reauthenticate-last-attempt-utc",
                myLastOAuthRefreshAttemptUtc?.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff"),
                false);

            // Adds the stored success flag as a boxed Boolean alongside the timestamp, so a
            // handler can see both values from when the exception left this method.
            reAuthenticateException.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-odata-reauthenticate-last-attempt-success",
                myOAuthFlowActive,
                false);

            // Rethrown unchanged apart from the added Data entries, so callers still see the
            // original exception type.
            throw;
        }
    }

    /// <summary>
    /// Returns if this provider supports OAuth.
    /// </summary>
    public override Boolean SupportsOAuthAuthentication => true;

    /// <summary>
    /// Grant flow to use.
    /// </summary>
    protected virtual OAuthTokenResponseType ImplicitGrantFlow => myGrantType;

    /// <summary>
    /// Returns the TOTP secret.
    /// </summary>
    protected String? GetTotpSecret(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SerializableDataContainer setting,
        Boolean ignoreDecryptionErrors,
        out Boolean decryptionErrorsOccurred)
    {
        // The caller's ignoreDecryptionErrors choice is passed through, and
        // decryptionErrorsOccurred is handed back to the caller exactly as GetConnectionAttributes
        // set it.
        ConnectionStringAttributes connectionAttributes =
            setting.GetConnectionAttributes(
                owner,
                executionOptions,
                ignoreDecryptionErrors,
                out decryptionErrorsOccurred);

        // The actual lookup is shared with GetTotpSecretFromConnection, for callers that already
        // hold decrypted attributes.
        return
            GetTotpSecretFromConnection(
                owner,
                executionOptions,
                connectionAttributes);
    }

    /// <summary>
    /// Returns the TOTP secret.
    /// </summary>
    protected String? GetTotpSecretFromConnection(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ConnectionStringAttributes connectionAttributes)
    {
        // The array holds one key, so only TOTP_SECRET is tried. Adding more keys to the array
        // would check them in order, and the first one found would win.
        foreach (String totpSecret in new String[] { TOTP_SECRET })
        {
            if (connectionAttributes
                .TryGetValue(
                    owner,
                    executionOptions,
                    totpSecret,
                    out String? tokenSecret))
            {
                // The value is returned as stored, without trimming or an empty check. It may be
                // null, since the out variable is declared as String?.
                return tokenSecret;
            }
        }

        // Null means the connection has no TOTP secret attribute at all.
        return null;
    }
}
