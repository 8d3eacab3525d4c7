using Newtonsoft.Json;

// ReSharper disable InconsistentNaming
// ReSharper disable RedundantUsingDirective

namespace Draritix.Data.Providers.Calendly.Errors;

/// <summary>
/// Class for the JSON structure returned by the Calendly API.
/// </summary>
public class Detail
{
    /// <summary>
    /// Text describing what is wrong with the named parameter.
    /// </summary>
    [JsonProperty("message")]
    [System.Text.Json.Serialization.JsonPropertyName("message")]
    public string Message { get; set; }

    /// <summary>
    /// Name of the request parameter this detail refers to.
    /// </summary>
    [JsonProperty("parameter")]
    [System.Text.Json.Serialization.JsonPropertyName("parameter")]
    public string Parameter { get; set; }
}
