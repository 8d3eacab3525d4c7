namespace Draritix.Basics.ExternalTemplate;

using Newtonsoft.Json;

using global::System;
using global::System.Text.Json;
using global::System.Text.Json.Serialization;

/// <summary>
/// The moment the recipient of an external template notification registered.
/// </summary>
[JsonDocumentation("The moment the recipient of an external template notification registered.", AvailableSince = "27.0", Title = "Registration")]
public sealed class Registration
{
    /// <summary>
    /// Date and time (UTC) the recipient registered.
    /// </summary>
    [JsonDocumentation("Date and time (UTC) the recipient registered.", AvailableSince = "27.0", Example = "2026-01-01T00:00:00Z")]
    [JsonProperty(PropertyName = "utc")]
    [JsonPropertyName("utc")]
    // ReSharper disable once UnusedAutoPropertyAccessor.Global
    public DateTime? Utc { get; set; }
}
