using System.Diagnostics.CodeAnalysis;
using System.Linq;

using Draritix.Basics;

using Microsoft.Extensions.Configuration;

using Newtonsoft.Json;

namespace Draritix.UniversalSQL.Server.Models.Configuration;

/// <summary>
/// How the credentials of a BI tool are exchanged for a token.
/// </summary>
[JsonDocumentationAttribute("How the credentials of a BI tool reach Draritix Data Guard when Draritix Connect is the identity provider: exchanged once at Draritix Connect for a token, or forwarded with every call.", Title = "Draritix Connect Credential Exchange Settings", AvailableSince = "27.0")]
public class CloudApiConnectConfigModel
{
  /// <summary>
  /// Whether the credentials of the BI tool are exchanged for a token of the user.
  /// </summary>
  [JsonProperty("Enabled")]
  [System.Text.Json.Serialization.JsonPropertyName("Enabled")]
  [Microsoft.Extensions.Configuration.ConfigurationKeyName("Enabled")]
  [JsonDocumentation("Whether the credentials of a BI tool are exchanged once at Draritix Connect for a token of the user, with which Draritix Data Guard is then called, instead of forwarding the password on every call. Requires 'ClientId', 'ClientSecret' and 'MetadataAddress' of this group, naming a client of Draritix Connect which may use the password grant.", Example = "true", AvailableSince = "27.0")]
  public bool Enabled { get; set; }

  /// <summary>
  /// Client with which the application obtains its own token and exchanges user credentials.
  /// </summary>
  [JsonProperty("ClientId")]
  [System.Text.Json.Serialization.JsonPropertyName("ClientId")]
  [Microsoft.Extensions.Configuration.ConfigurationKeyName("ClientId")]
  [JsonDocumentation("Identifier of the application client at Draritix Connect, with which the server obtains its application token and exchanges the credentials of a BI tool. Required when 'Enabled'.", Example = "draritix-universalsql-server", AvailableSince = "27.0")]
  public string ClientId { get; set; }

  /// <summary>
  /// Secret of the application client at Draritix Connect.
  /// </summary>
  [JsonProperty("ClientSecret")]
  [System.Text.Json.Serialization.JsonPropertyName("ClientSecret")]
  [Microsoft.Extensions.Configuration.ConfigurationKeyName("ClientSecret")]
  [JsonDocumentation("Secret of the application client at Draritix Connect, from the secret store of the environment. Required when 'Enabled'.", Format = "password", AvailableSince = "27.0")]
  public string ClientSecret { get; set; }

  /// <summary>
  /// OpenID Connect discovery document of Draritix Connect, from which the address to obtain tokens is read.
  /// </summary>
  [JsonProperty("MetadataAddress")]
  [System.Text.Json.Serialization.JsonPropertyName("MetadataAddress")]
  [Microsoft.Extensions.Configuration.ConfigurationKeyName("MetadataAddress")]
  [JsonDocumentation("Address of the OpenID Connect discovery document of Draritix Connect, from which the address to obtain tokens is read. Required when 'Enabled'.", Example = "https://connect.example/.well-known/openid-configuration", AvailableSince = "27.0")]
  public string MetadataAddress { get; set; }

  /// <summary>
  /// Metadata type.
  /// </summary>
  [JsonProperty("MetadataType")]
  [System.Text.Json.Serialization.JsonPropertyName("MetadataType")]
  [JsonDocumentation("Full name of the .NET type of this object, Draritix.UniversalSQL.Server.Models.Configuration.CloudApiConnectConfigModel, which tells a reader what shape the JSON has.", Example = "Draritix.UniversalSQL.Server.Models.Configuration.CloudApiConnectConfigModel", AvailableSince = "27.0")]
  public string MetadataType { get; } = typeof(CloudApiConnectConfigModel).FullName;
}
