using Draritix.Basics;
using Draritix.Cloud.Shared;
using Draritix.Cloud.Shared.Models;

namespace AddressBlocking;

/// <summary>
/// The application tokens of the server itself at its user pool: the token address is read from
/// the pool's OpenID metadata, and the token is asked for there with the pool's client
/// credentials.
/// </summary>
internal static class AppTokenProvider
{
    /// <summary>
    /// The token endpoint of the user pool that <paramref name="getCognitoConfig"/> names.
    /// </summary>
    public static async Task<string> GetTokenUrlAsync(GlobalState owner, ExecutionOptions executionOptions, Func<CognitoConfig> getCognitoConfig)
    {
        var metadata = await DataGuardHelper.GetOpenIdMetadata(owner, executionOptions, getCognitoConfig().MetadataAddress).ConfigureAwait(false);

        return metadata.TokenEndpoint;
    }

    /// <summary>
    /// A new access token of the server at the user pool that <paramref name="getCognitoConfig"/>
    /// names.
    /// </summary>
    public static async Task<string> GetAccessTokenAsync(GlobalState owner, ExecutionOptions executionOptions, Func<CognitoConfig> getCognitoConfig)
    {
        var cognitoConfig = getCognitoConfig();
        var tokenUrl = await GetTokenUrlAsync(owner, executionOptions, () => cognitoConfig).ConfigureAwait(false);
        var response = await DataGuardHelper.GetOAuthAppToken(owner, executionOptions, tokenUrl, cognitoConfig).ConfigureAwait(false);

        return response.access_token;
    }
}
