using System.Collections.Generic;
using Newtonsoft.Json;

// ReSharper disable InconsistentNaming
// ReSharper disable RedundantUsingDirective

namespace Draritix.Data.Providers.Calendly.Errors;

/// <summary>
/// Class for the JSON structure returned by the Calendly API.
/// </summary>
public class Error
{
    /// <summary>
    /// Holds the per-parameter messages. It stays null when the reply has no "details".
    /// </summary>
    [JsonProperty("details")]
    [System.Text.Json.Serialization.JsonPropertyName("details")]
    public List<Detail> Details { get; set; }

    /// <summary>
    /// Named ErrorMessage in code but read from "message" in JSON.
    /// </summary>
    [JsonProperty("message")]
    [System.Text.Json.Serialization.JsonPropertyName("message")]
    public string ErrorMessage { get; set; }

    [JsonProperty("title")]
    [System.Text.Json.Serialization.JsonPropertyName("title")]
    public string Title { get; set; }
}
