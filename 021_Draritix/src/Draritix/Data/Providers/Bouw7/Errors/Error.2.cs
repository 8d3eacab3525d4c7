/*
 * Maps an error body to the same JSON names under both Newtonsoft.Json and System.Text.Json.
 */
using Newtonsoft.Json;
using System;
using JsonPropertyNameAttribute = System.Text.Json.Serialization.JsonPropertyNameAttribute;

namespace Draritix.Data.Providers.Bouw7.Errors;

public class Error
{
    [JsonProperty("type")]
    [JsonPropertyName("type")]
    public string Type { get; set; }

    [JsonProperty("message")]
    [JsonPropertyName("message")]
    public string Message { get; set; }

    /// <summary>
    /// Typed as double, so the JSON "date" must hold a number rather than a date string.
    /// </summary>
    [JsonProperty("date")]
    [JsonPropertyName("date")]
    public double Date { get; set; }

    [JsonProperty("trace")]
    [JsonPropertyName("trace")]
    public string Trace { get; set; }
}
