using System.Text.Json.Serialization;

using Draritix.Basics;

using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models;

/// <summary>   Usage statistics heatmap per subscription license / agreement. </summary>
[JsonDocumentation("A single license's cell in the usage statistics dashboard heatmap: its label and the CSS class expressing its usage intensity.", Title = "Usage Statistics Dashboard License Response", AvailableSince = "22.0")]
public class UsageStatisticsDashboardLicenseResponse
{
    /// <summary>   Constructor. </summary>
    public UsageStatisticsDashboardLicenseResponse()
    {

    } 
    
    /// <summary>   Constructor. </summary>
    /// <param name="label">                    The label. </param>
    /// <param name="intensityCssClassName">    Name of the intensity CSS class. </param>
    public UsageStatisticsDashboardLicenseResponse(string? label, string? intensityCssClassName)
    {
        // Same shape as the monitoring license response; the two types are kept separate, so a
        // change to one must be copied to the other by hand to keep the JSON alike.
        Label                 = label;
        // The intensity class is applied to the agreement's heatmap cell as is, so it must name a
        // class that the dashboard style sheet defines.
        IntensityCssClassName = intensityCssClassName;
    }

    /// <summary>   Gets the label. </summary>
    /// <value> The label. </value>
    [JsonDocumentation("Pre-formatted label shown for this license's cell.", Example = "ABC123", AvailableSince = "22.0")]
    [JsonProperty(nameof(Label))]
    [JsonPropertyName(nameof(Label))]
    public string? Label { get; }

    /// <summary>   Gets the name of the intensity css class. </summary>
    /// <value> The name of the intensity css class. </value>
    [JsonDocumentation("Name of the CSS class expressing this license's usage intensity in the heatmap.", Example = "intensity-high", AvailableSince = "22.0")]
    [JsonProperty(nameof(IntensityCssClassName))]
    [JsonPropertyName(nameof(IntensityCssClassName))]
    public string? IntensityCssClassName { get; }
}
