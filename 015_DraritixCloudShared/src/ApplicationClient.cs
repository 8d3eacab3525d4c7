/*
 * Picks the application client settings used for sign-in. When Draritix Connect is enabled, it
 * builds a CognitoConfig from the Connect client id, client secret and a metadata address.
 * Otherwise it returns the Cognito config as given. Either path throws DraritixSystemException
 * when a required value is missing, naming the configuration section to fix.
 */
using Draritix.Basics;

using Draritix.Cloud.Shared.Models;

namespace Draritix.Cloud.Shared;

public static class ApplicationClient
{
    public static CognitoConfig Choose(
        GlobalState owner,
        ExecutionOptions executionOptions,
        bool isConnectEnabled,
        string? connectIssuer,
        string? connectMetadataAddress,
        string? connectClientId,
        string? connectClientSecret,
        string connectSection,
        CognitoConfig? cognito,
        string cognitoSection)
    {
        if (isConnectEnabled)
        {
            // An explicit metadata address wins. Otherwise the issuer is used with trailing
            // slashes removed, so issuer 'x/' gives 'x/.well-known/openid-configuration'. With
            // neither value set, the address stays null.
            var metadataAddress = !string.IsNullOrEmpty(connectMetadataAddress)
                ? connectMetadataAddress
                : string.IsNullOrEmpty(connectIssuer)
                    ? null
                    : connectIssuer.TrimEnd('/') + "/.well-known/openid-configuration";

            // All three values must be non-empty. The Cognito section is never used as a fallback
            // here, so a missing Connect value fails even when Cognito is fully configured.
            if (string.IsNullOrEmpty(connectClientId) || string.IsNullOrEmpty(connectClientSecret) || string.IsNullOrEmpty(metadataAddress))
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgencgf005",
                    $"Draritix Connect is enabled, but the application client is not complete in '{connectSection}'.",
                    $"Please set 'ClientId' and 'ClientSecret' in '{connectSection}' and the 'Issuer' of Draritix Connect. The section '{cognitoSection}' is for AWS Cognito only and is not read while Draritix Connect is enabled.");
            }

            return new CognitoConfig
            {
                ClientId = connectClientId,
                ClientSecret = connectClientSecret,
                MetadataAddress = metadataAddress
            };
        }

        // Only null is rejected here. The fields of a non-null Cognito config are returned without
        // any checks.
        if (cognito == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgencgf006",
                $"The application client at AWS Cognito is not configured in '{cognitoSection}'.",
                $"Please set '{cognitoSection}', or enable Draritix Connect.");
        }

        return cognito;
    }
}
