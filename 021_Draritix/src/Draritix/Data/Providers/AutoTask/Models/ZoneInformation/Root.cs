/*
 * Maps a JSON object that describes a zone: its name, two URLs kept as plain strings, and a
 * number.
 */
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.AutoTask.Models.ZoneInformation;

public class Root
{
    [JsonProperty(PropertyName = "zoneName")]
    [JsonPropertyName("zoneName")]
    public string ZoneName { get; set; }

    [JsonProperty(PropertyName = "url")]
    [JsonPropertyName("url")]
    public string Url { get; set; }

    [JsonProperty(PropertyName = "webUrl")]
    [JsonPropertyName("webUrl")]
    public string WebUrl { get; set; }

    /// <summary>
    /// The short JSON key ci differs from the property name, so only these two attributes link
    /// them.
    /// </summary>
    [JsonProperty(PropertyName = "ci")]
    [JsonPropertyName("ci")]
    public int ClusterNumber { get; set; }
}
