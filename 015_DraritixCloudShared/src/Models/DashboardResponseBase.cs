using System.Text.Json.Serialization;

using Draritix.Basics;

using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// Base of a dashboard card response.
/// </summary>
[JsonDocumentation("Base fields shared by every dashboard card response: whether the card is shown at all.", Title = "Dashboard Response Base", AvailableSince = "22.0")]
public class DashboardResponseBase
{
    /// <summary>
    /// Whether this dashboard card is shown.
    /// </summary>
    [JsonProperty("Show")]
    [JsonPropertyName("Show")]
    [JsonDocumentation("Whether this dashboard card is shown.", AvailableSince = "22.0", Default = true)]
    public bool Show { get; set; } = true;
}
