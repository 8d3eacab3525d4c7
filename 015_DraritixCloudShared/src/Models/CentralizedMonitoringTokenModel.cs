using System.Text.Json.Serialization;
using Draritix.Basics;
using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// The centralised request monitoring token a node uses for authentication.
/// </summary>
[JsonDocumentation(
    "The authentication token this node uses to connect to centralised request monitoring.",
    Title = "Centralized Monitoring Token",
    AvailableSince = "25.0")]
public class CentralizedMonitoringTokenModel
{
    /// <summary>
    /// The .NET type of this object.
    /// </summary>
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    [JsonDocumentation(
        "Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.CentralizedMonitoringTokenModel, which tells a reader what shape the JSON has.",
        Example = "Draritix.Cloud.Shared.Models.CentralizedMonitoringTokenModel",
        AvailableSince = "25.0")]
    public string MetadataType { get; } = typeof(CentralizedMonitoringTokenModel).FullName;

    /// <summary>
    /// Authentication token of centralised request monitoring.
    /// </summary>
    [JsonProperty("Token")]
    [JsonPropertyName("Token")]
    [JsonDocumentation(
        "Authentication token for centralised request monitoring.",
        Format = "password",
        AvailableSince = "25.0")]
    public string Token { get; set; }
}
