using System.Text.Json.Serialization;

using Draritix.Basics;

using Microsoft.Extensions.Configuration;

using Newtonsoft.Json;

namespace Draritix.UniversalSQL.Server.Models.Configuration;

/// <summary>
/// How the credentials of a BI tool reach Draritix Data Guard when Draritix Connect is the identity provider.
/// </summary>
[JsonDocumentation(title: "Draritix Connect Credential Exchange Settings", description: "How the credentials of a BI tool reach Draritix Data Guard when Draritix Connect is the identity provider: exchanged once at Draritix Connect for a token, or forwarded with every call.", availableSince: "27.0")]
public class DataGuardConnectConfigModel
{
  /// <summary>
  /// Whether the credentials of a BI tool are exchanged once at Draritix Connect for a token, with which Draritix Data Guard is called.
  /// </summary>
  [JsonDocumentation(
     description:
     "Whether the credentials of a BI tool are exchanged once at Draritix Connect for a token of the user, with which Draritix Data Guard is then called, instead of forwarding the password on every call. Requires 'ClientId', 'ClientSecret' and 'MetadataAddress' of this group, naming a client of Draritix Connect which may use the password grant.",
     example: "true",
     availableSince: "27.0"
   )]
  [JsonProperty("Enabled")]
  [JsonPropertyName("Enabled")]
  [ConfigurationKeyName("Enabled")]
  public bool Enabled { get; set; }

  /// <summary>
  /// Identifier of the application client at Draritix Connect, with which the server obtains its application token.
  /// </summary>
  [JsonDocumentation(
     description:
     "Identifier of the application client at Draritix Connect, with which the server obtains its application token and exchanges the credentials of a BI tool. Required when 'Enabled'.",
     example: "draritix-universalsql-server",
     availableSince: "27.0"
   )]
  [JsonProperty("ClientId")]
  [JsonPropertyName("ClientId")]
  [ConfigurationKeyName("ClientId")]
  public string? ClientId { get; set; }

  /// <summary>
  /// Secret of the application client at Draritix Connect.
  /// </summary>
  [JsonDocumentation(
     description:
     "Secret of the application client at Draritix Connect, from the secret store of the environment. Required when 'Enabled'.",
     format: "password",
     availableSince: "27.0"
   )]
  [JsonProperty("ClientSecret")]
  [JsonPropertyName("ClientSecret")]
  [ConfigurationKeyName("ClientSecret")]
  public string? ClientSecret { get; set; }

  /// <summary>
  /// Address of the OpenID Connect discovery document of Draritix Connect, from which the address to obtain tokens is read.
  /// </summary>
  [JsonDocumentation(
     description:
     "Address of the OpenID Connect discovery document of Draritix Connect, from which the address to obtain tokens is read. Required when 'Enabled'.",
     example: "https://identity.example/.well-known/openid-configuration",
     availableSince: "27.0"
   )]
  [JsonProperty("MetadataAddress")]
  [JsonPropertyName("MetadataAddress")]
  [ConfigurationKeyName("MetadataAddress")]
  public string? MetadataAddress { get; set; }

  /// <summary>
  /// C# object type name for serialization.
  /// </summary>
  [JsonDocumentation(
     description:
     "Full name of the .NET type of this object, Draritix.UniversalSQL.Server.Models.Configuration.DataGuardConnectConfigModel, which tells a reader what shape the JSON has.",
     example: "Draritix.UniversalSQL.Server.Models.Configuration.CloudApiConnectConfigModel",
     availableSince: "27.0"
   )]
  [JsonProperty("MetadataType")]
  [JsonPropertyName("MetadataType")]
  public string? MetadataType { get; } = typeof(DataGuardConnectConfigModel).FullName;
}
