using Newtonsoft.Json;

// ReSharper disable InconsistentNaming
// ReSharper disable RedundantUsingDirective

namespace Draritix.Data.Providers.Calendly.User;

/// <summary>
/// Class for the JSON structure returned by the Calendly API.
/// 
/// </summary>
public class Root
{
    /// <summary>
    /// Both serializers map this property to the "resource" wrapper of the reply.
    /// </summary>
    [JsonProperty("resource")]
    [System.Text.Json.Serialization.JsonPropertyName("resource")]
    public Resource Resource { get; set; }
}
