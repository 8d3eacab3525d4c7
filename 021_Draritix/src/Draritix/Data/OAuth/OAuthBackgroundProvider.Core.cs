using System;

using Draritix.Basics;

namespace Draritix.Data.OAuth;

/// <summary>
/// Background processing provider for OAuth: obtains a token without user interaction by posting
/// the stored credentials to the log-on pages of the platform.
/// </summary>
public partial class OAuthBackgroundProvider
{
    /// <summary>
    /// New background OAuth provider.
    /// </summary>
    public OAuthBackgroundProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        : base(owner, executionOptions, sqlExecutionStep)
    {
    }

    /// <summary>
    /// Start of the time counter of time-based one-time passwords: the Unix epoch (RFC 6238).
    /// </summary>
    private static readonly DateTime bmr = DateTime.UnixEpoch;

    /// <summary>
    /// The consent token of a consent page: the value of its hidden input ConsentToken, the field
    /// that is posted back. Like the other hidden-input readers, the page itself when not found.
    /// </summary>
    private static string ExtractConsentToken(GlobalState owner, ExecutionOptions executionOptions, string pageData)
        => HttpHelper.GetHiddenInputValueByName(owner, executionOptions, pageData, "ConsentToken");

    /// <summary>
    /// Marks in the OAuth trace that the log-on reached an authentication event (such as "totp" or
    /// "consent"); with <paramref name="sensitive"/> the line is masked as personal data.
    /// </summary>
    private void DivertOAuthTraceDuringAuthenticationEvents(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, bool sensitive, string authenticationEvent)
    {
        DraritixTrace.WriteLine(owner, executionOptions, $"OAuth log-on of '{Name}' handles authentication event '{authenticationEvent}'.", "itgenobr331", LoggingLevel.Debug, tags: LoggingTags.OAuthTags, providerName: Name, isSensitive: sensitive);
    }

    /// <summary>
    /// Timeout of a request to a log-on page, in milliseconds.
    /// </summary>
    protected long HttpPostTimeoutMs => 300 * 1000;

    /// <summary>
    /// Timeout of a retried request to a log-on page, in milliseconds.
    /// </summary>
    protected long HttpPostTimeoutMaxOnRetryMs => 300 * 1000;

    /// <inheritdoc/>
    (ActionResultStatus OperationStatus, OAuthToken OauthToken) IOAuthProvider.GetOAuthToken(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SerializableDatabase database, DataContainer datacontainer, SerializableCredentialsDataContainer credentialsDataContainer, OAuthInformation oauthInfo, Credentials credentials)
    {
        if (oauthInfo == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenobr040", "Missing OAuth log on information.");
        }

        string providerName = oauthInfo.ProviderName;

        // Each platform has its own log-on pages; a platform without a background flow is left to
        // the other OAuth providers.
        OAuthToken token = providerName?.ToLowerInvariant() switch
        {
            "stackexchange" => GetOAuthAccessTokenForStackExchange(owner, executionOptions, sqlExecutionStep, database, datacontainer, providerName, oauthInfo, credentials),
            "salesforce" => GetOAuthAccessTokenForSalesforce(owner, executionOptions, sqlExecutionStep, database, datacontainer, providerName, oauthInfo, credentials),
            "loketnlrest" => GetOAuthAccessTokenForLoketNlRest(owner, executionOptions, sqlExecutionStep, database, datacontainer, providerName, oauthInfo, credentials),
            "vismaeaccounting" => GetOAuthAccessTokenForVismaEAccounting(owner, executionOptions, sqlExecutionStep, database, datacontainer, providerName, oauthInfo, credentials),
            "dynamicscrm" => GetOAuthAccessTokenForDynamicsCrm(owner, executionOptions, sqlExecutionStep, database, datacontainer, providerName, oauthInfo, credentials),
            "microsoftgraph" => GetOAuthAccessTokenForMicrosoftGraph(owner, executionOptions, sqlExecutionStep, database, datacontainer, providerName, oauthInfo, credentials),
            _ => null
        };

        return token == null
            ? (ActionResultStatus.Incapable, null)
            : (ActionResultStatus.Successful, token);
    }
}
