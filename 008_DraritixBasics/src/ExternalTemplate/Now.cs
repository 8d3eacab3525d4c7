namespace Draritix.Basics.ExternalTemplate;

using Newtonsoft.Json;

using global::System;
using global::System.Text.Json;
using global::System.Text.Json.Serialization;

/// <summary>
/// The moment an external template notification was generated.
/// </summary>
[JsonDocumentation("The moment an external template notification was generated.", AvailableSince = "27.0", Title = "Now")]
public sealed class Now
{
    /// <summary>
    /// Date and time (UTC) the notification was generated.
    /// </summary>
    [JsonDocumentation("Date and time (UTC) the notification was generated.", AvailableSince = "27.0", Example = "2026-01-01T00:00:00Z")]
    [JsonProperty(PropertyName = "utc")]
    [JsonPropertyName("utc")]
    // ReSharper disable once UnusedAutoPropertyAccessor.Global
    public DateTime? Utc { get; set; }
}
