/*
 * Binds the data guard connection settings from configuration or JSON under fixed key names and
 * checks them before use. ApiServer holds the base URL, and Cognito and Connect hold the client
 * settings. PreflightCheck first rejects a missing server URL, then hands this whole model to
 * IdentityProviderClient.Get and runs that client's own preflight check.
 */
using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;
using Draritix.Basics;
using Draritix.Cloud.Shared.Models;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;

namespace Draritix.UniversalSQL.Server.Models.Configuration;

[JsonDocumentation("Connection of Draritix UniversalSQL Server in Draritix Cloud mode to the Draritix Data Guard, with which it validates users and retrieves their databases.", Title = "Draritix Data Guard Connection Settings", AvailableSince = "25.0")]
public class DataGuardConfigModel
{
    [JsonDocumentation("Base URL of the Draritix Data Guard, without a trailing slash; the paths of the API are appended to it. Required in Draritix Cloud mode.", Example = "https://api.example.com", Format = "uri", AvailableSince = "25.0")]
    [JsonProperty("ApiServer")]
    [JsonPropertyName("ApiServer")]
    [ConfigurationKeyName("ApiServer")]
    public string ApiServer { get; set; }

    [JsonDocumentation("AWS Cognito application client with which the server obtains its access token for the Draritix Data Guard. Required in Draritix Cloud mode unless 'Connect:Enabled', in which case the client of Draritix Connect in 'Connect' is used and this group is not read.", AvailableSince = "25.0")]
    [JsonProperty("Cognito")]
    [JsonPropertyName("Cognito")]
    [ConfigurationKeyName("Cognito")]
    public CognitoConfig Cognito { get; set; }

    [JsonDocumentation("Exchange of the credentials of a BI tool at Draritix Connect.", AvailableSince = "27.0")]
    [JsonProperty("Connect")]
    [JsonPropertyName("Connect")]
    [ConfigurationKeyName("Connect")]
    public DataGuardConnectConfigModel Connect { get; set; }

    /// <summary>
    /// MemberNotNull lets the compiler treat ApiServer as non-null after a normal return, which
    /// holds because a null or empty value throws before any other step.
    /// </summary>
    [MemberNotNull(nameof(ApiServer))]
    public void PreflightCheck(GlobalState owner, ExecutionOptions executionOptions)
    {
        // An empty string counts as unconfigured just like null, so both end in the same error
        // code.
        if (string.IsNullOrEmpty(ApiServer))
        {
            throw new DraritixSystemException(
                owner, executionOptions, 
                "itgentsr072", "Draritix Data Guard server is not configured.");
        }

        // This runs only once the URL check has passed, and the client is chosen from the whole
        // model rather than from ApiServer alone.
        IdentityProviderClient.Get(owner, executionOptions, this).PreflightCheck(owner, executionOptions);
    }
}
