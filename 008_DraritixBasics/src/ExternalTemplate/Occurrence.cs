namespace Draritix.Basics.ExternalTemplate;

using Newtonsoft.Json;

using global::System;
using global::System.Text.Json;
using global::System.Text.Json.Serialization;

/// <summary>
/// The moment the event being reported in an external template notification occurred.
/// </summary>
[JsonDocumentation("The moment the event being reported in an external template notification occurred.", AvailableSince = "27.0", Title = "Occurrence")]
public sealed class Occurrence
{
    /// <summary>
    /// Date and time (UTC) the event occurred.
    /// </summary>
    [JsonDocumentation("Date and time (UTC) the event occurred.", AvailableSince = "27.0", Example = "2026-01-01T00:00:00Z")]
    [JsonProperty(PropertyName = "utc")]
    [JsonPropertyName("utc")]
    // ReSharper disable once UnusedAutoPropertyAccessor.Global
    public DateTime? Utc { get; set; }
}
