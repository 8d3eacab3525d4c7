using System.Text.Json.Serialization;
using Newtonsoft.Json;

namespace Draritix.Basics.ExternalTemplate;

/// <summary>
/// Container freebodyelement as JSON for external displaying.
/// </summary>
[JsonDocumentation(
    "One free-form paragraph of the body of an external template notification.",
    Title = "Free Body Element",
    AvailableSince = "27.0")]
public sealed class Freebodyelement
{
    /// <summary>
    /// Paragraph.
    /// </summary>
    [JsonDocumentation("Text of the paragraph.", AvailableSince="27.0")]
    [JsonProperty(PropertyName = "paragraph")]
    [JsonPropertyName("paragraph")]
    public string Paragraph { get; set; }
}
