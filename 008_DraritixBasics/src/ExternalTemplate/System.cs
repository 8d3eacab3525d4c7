namespace Draritix.Basics.ExternalTemplate;

using Newtonsoft.Json;

using global::System.Text.Json;
using global::System.Text.Json.Serialization;

/// <summary>
/// System-level information for an external template notification: the moment it was generated.
/// </summary>
[JsonDocumentation("System-level information for an external template notification: the moment it was generated.", AvailableSince = "27.0", Title = "System")]
public sealed class System
{
    /// <summary>
    /// Moment the notification was generated.
    /// </summary>
    [JsonDocumentation("Moment the notification was generated.", AvailableSince = "27.0")]
    [JsonProperty(PropertyName = "now")]
    [JsonPropertyName("now")]
    // ReSharper disable once UnusedAutoPropertyAccessor.Global
    public Now Now { get; set; }
}
