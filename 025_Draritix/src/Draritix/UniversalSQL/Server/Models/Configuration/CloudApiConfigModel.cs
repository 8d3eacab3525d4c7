using System;
using System.Diagnostics.CodeAnalysis;

using Draritix.Basics;
using Draritix.Cloud.Shared.Models;

using Microsoft.Extensions.Configuration;

using Newtonsoft.Json;

namespace Draritix.UniversalSQL.Server.Models.Configuration;

/// <summary>
/// Configuration of the Draritix Server specific sections.
/// </summary>
[JsonDocumentationAttribute("Connection of Draritix UniversalSQL Server in Draritix Cloud mode to the Draritix Data Guard, with which it validates users and retrieves their databases.", Title = "Draritix Data Guard Connection Settings", AvailableSince = "25.0")]

public class CloudApiConfigModel
{
  /// <summary>
  /// Reference to the Draritix Cloud API server.
  /// </summary>
  [JsonProperty("ApiServer")]
  [System.Text.Json.Serialization.JsonPropertyName("ApiServer")]
  [Microsoft.Extensions.Configuration.ConfigurationKeyName("ApiServer")]
  [JsonDocumentation("Base URL of the Draritix Data Guard, without a trailing slash; the paths of the API are appended to it. Required in Draritix Cloud mode.", Example = "https://api.example.com", Format = "uri", AvailableSince = "25.0")]
  public string ApiServer { get; set; }

  /// <summary>
  /// Access data to the cloud as an application.
  /// </summary>
  [JsonProperty("Cognito")]
  [System.Text.Json.Serialization.JsonPropertyName("Cognito")]
  [Microsoft.Extensions.Configuration.ConfigurationKeyName("Cognito")]
  [JsonDocumentation("AWS Cognito application client with which the server obtains its access token for the Draritix Data Guard. Required in Draritix Cloud mode unless 'Connect:Enabled', in which case the client of Draritix Connect in 'Connect' is used and this group is not read.", AvailableSince = "25.0")]
  public CognitoConfig Cognito { get; set; }

  /// <summary>
  /// How the credentials of a BI tool reach the Draritix Data Guard when Draritix Connect is the identity provider.
  /// </summary>
  [JsonProperty("Connect")]
  [System.Text.Json.Serialization.JsonPropertyName("Connect")]
  [Microsoft.Extensions.Configuration.ConfigurationKeyName("Connect")]
  [JsonDocumentation("Exchange of the credentials of a BI tool at Draritix Connect.", AvailableSince = "27.0")]
  public CloudApiConnectConfigModel Connect { get; set; }

  /// <summary>
  /// Checks whether the configuration is complete and valid.
  /// 
  /// <exception cref="DraritixSystemException" />
  /// </summary>
  /// <param name="owner">Environment of execution.</param>
  /// <param name="executionOptions">Controls which options are used during code execution.</param>
  [MemberNotNull(nameof(ApiServer))]
  public void PreflightCheck(GlobalState owner, ExecutionOptions executionOptions)
  {
    // IsNullOrEmpty refuses null and "" but lets whitespace through, so a value of only spaces
    // passes this check. The MemberNotNull attribute relies on this throw: after a normal return,
    // callers may treat ApiServer as not null.
    if (string.IsNullOrEmpty(ApiServer))
    {
      // The error code "itgentsr072" identifies this failure; keep it unchanged if only the
      // message text is edited.
      throw new DraritixSystemException(
        owner, executionOptions,
        "itgentsr072",
        "Cloud API server is not configured.");
    }

    // The address check runs first, so a missing ApiServer is reported before any identity
    // provider client is resolved; the client then checks its own settings, so the Cognito or
    // Connect group it uses can still refuse the setup after this point.
    IdentityProviderClient
      .Get(owner, executionOptions, this)
      .PreflightCheck(owner, executionOptions);
  }
}
