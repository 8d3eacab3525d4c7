using System.Text.Json.Serialization;
using Draritix.Basics;
using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// The permissions a user has in centralised request monitoring.
/// </summary>
[JsonDocumentation(
    "A user's permission scope in centralised request monitoring: whether they may see every request or only their own.",
    Title = "Centralized Monitoring Settings",
    AvailableSince = "25.0")]
public class CentralizedMonitoringSettingsModel
{
    /// <summary>
    /// The .NET type of this object.
    /// </summary>
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    [JsonDocumentation(
        "Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.CentralizedMonitoringSettingsModel, which tells a reader what shape the JSON has.",
        Example = "Draritix.Cloud.Shared.Models.CentralizedMonitoringSettingsModel",
        AvailableSince = "25.0")]
    public string MetadataType { get; } = typeof(CentralizedMonitoringSettingsModel).FullName;

    /// <summary>
    /// Whether this user may see every monitored request, rather than only their own requests.
    /// </summary>
    [JsonProperty("CanSeeAllRequests")]
    [JsonPropertyName("CanSeeAllRequests")]
    [JsonDocumentation(
        "Whether this user may see every monitored request, rather than only their own.",
        AvailableSince = "25.0")]
    public bool CanSeeAllRequests { get; set; }
}
