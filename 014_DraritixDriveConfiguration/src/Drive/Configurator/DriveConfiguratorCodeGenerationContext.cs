namespace Drive.Configurator;

using System.Text.Json.Serialization;

/// <summary>
/// Metadata and serialization context for JSON.
/// </summary>
[JsonSerializable(typeof(global::System.Collections.Generic.List<global::Drive.Configurator.ApiHostAuthentication.OAuth2CodeAuthenticationAccountInformation>))]
internal sealed partial class DriveConfiguratorCodeGenerationContext : global::System.Text.Json.Serialization.JsonSerializerContext
{
}
