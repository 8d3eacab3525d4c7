using System.Text.Json.Serialization;
using Draritix.Basics;
using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models;

/// <summary> Base fields shared by every dashboard card response: whether the card is shown at all. </summary>
[JsonDocumentation(
    "Base fields shared by every dashboard card response: whether the card is shown at all.",
    AvailableSince = "22.0",
    Title = "Dashboard Response Base")]
public class DashboardResponseBase
{
    /// <summary> Shows the dashboard card. </summary>
    [JsonDocumentation(
        "Whether this dashboard card is shown.",
        AvailableSince = "22.0",
        Default = true)]
    [JsonProperty("Show")]
    [JsonPropertyName("Show")]
    public bool Show { get; set; } = true;
}
