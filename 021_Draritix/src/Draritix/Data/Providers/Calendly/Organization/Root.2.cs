using Newtonsoft.Json;

// ReSharper disable InconsistentNaming
// ReSharper disable RedundantUsingDirective

namespace Draritix.Data.Providers.Calendly.Organization;

/// <summary>
/// Class for the JSON structure returned by the Calendly API.
/// 
/// </summary>
public class Root
{
    /// <summary>
    /// Both attributes keep the "resource" name the same under Newtonsoft.Json and
    /// System.Text.Json.
    /// </summary>
    [JsonProperty("resource")]
    [System.Text.Json.Serialization.JsonPropertyName("resource")]
    public Resource Resource { get; set; }
}
