using Draritix.Basics;
using Draritix.Cloud.Shared.Models;
using Draritix.UniversalSQL.Server.Models.Configuration;

// ReSharper disable once CheckNamespace
namespace Draritix.UniversalSQL.Server;

/// <summary>
/// Builds the <see href="CognitoConfig"/> client configuration targeting the
/// configured OpenID Connect identity provider.
/// <para>
/// The source is whichever identity provider is active: Draritix Connect
/// when <c>CloudApi:Connect</c> is enabled, otherwise Cognito via
/// <c>CloudApi:Cognito</c>. Callers consume the identical
/// <see href="CognitoConfig"/> shape either way.
/// </para>
/// </summary>
public static class IdentityProviderClient
{
    /// <summary>
    /// Unwraps the DataGuard section; resolution happens in the overload.
    /// </summary>
    public static CognitoConfig Get(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ServerConfig config
    )
    {
        return Get(owner, executionOptions, config.DataGuard);
    }

    /// <summary>
    /// Overload for helpers that carry the DataGuard configuration
    /// without the enclosing <see href="ServerConfig"/>.
    /// </summary>
    public static CognitoConfig Get(
        GlobalState owner,
        ExecutionOptions executionOptions,
        DataGuardConfigModel? dataGuard
    )
    {
        // When Draritix Connect is enabled it is the identity provider: it
        // is configured under 'CloudApi:Connect' in its own right — entirely
        // decoupled from 'CloudApi:Cognito', which is not read at all.
        var connect =
            dataGuard
                ?
                .Connect;

        // Only an explicit true selects Connect; a missing Connect block or a null or false flag
        // falls through to Cognito.
        if (connect
            ?
            .Enabled
            ==
            true
        )
        {
            // All three values are needed to reach and authenticate against the provider, so any
            // empty one fails.
            if (string.IsNullOrEmpty(connect.ClientId)
                ||
                string.IsNullOrEmpty(connect.ClientSecret)
                ||
                string.IsNullOrEmpty(connect.MetadataAddress)
            )
            {
                // Raised rather than silently falling back to whatever client
                // happens to be configured, so a half-set Connect block is
                // caught with a precise message.
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenssr601",
                    "Draritix Connect is enabled in 'CloudApi:Connect', but its client is not complete there.",
                    "Please set 'ClientId', 'ClientSecret' and 'MetadataAddress' under 'CloudApi:Connect'. The group 'CloudApi:Cognito' is for AWS Cognito only and is not read while Draritix Connect is enabled."
                );
            }

            // Connect settings are copied into the Cognito shape so callers need not know which
            // provider is active.
            return
                new CognitoConfig
                {
                    ClientId = connect.ClientId,
                    ClientSecret = connect.ClientSecret,
                    MetadataAddress = connect.MetadataAddress
                };
        }

        var cognito =
            dataGuard
                ?
                .Cognito;

        // Reached when Connect is off and no Cognito block exists; there is no further fallback.
        if (cognito is null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgentsr074",
                "Cognito is not configured."
            );
        }

        return cognito;
    }
}
