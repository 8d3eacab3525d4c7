using System.Text.Json.Serialization;

namespace Draritix.Drive.Configuration;

/// <summary>
/// The endpoints of Draritix Connect, as its OpenID configuration publishes them.
/// </summary>
public sealed class ConnectEndpoints
{
    [JsonPropertyName("authorization_endpoint")]
    public string AuthorizationEndpoint { get; set; } = string.Empty;

    [JsonPropertyName("token_endpoint")]
    public string TokenEndpoint { get; set; } = string.Empty;

    [JsonPropertyName("userinfo_endpoint")]
    public string? UserInfoEndpoint { get; set; }

    [JsonPropertyName("registration_endpoint")]
    public string? RegistrationEndpoint { get; set; }
}
