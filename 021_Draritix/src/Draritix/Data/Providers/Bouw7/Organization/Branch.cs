/*
 * Maps a branch record and its nested Division from JSON for either serializer.
 */
namespace Draritix.Data.Providers.Bouw7.Organization;

using Newtonsoft.Json;
using Text = System.Text.Json.Serialization;

public class Branch
{
    /// <summary>
    /// Plain int: a missing key leaves 0, unlike the nullable ids used for custom attributes.
    /// </summary>
    [JsonProperty("id")]
    [Text.JsonPropertyName("id")]
    public int Id { get; set; }

    [JsonProperty("name")]
    [Text.JsonPropertyName("name")]
    public string Name { get; set; }

    [JsonProperty("code")]
    [Text.JsonPropertyName("code")]
    public string Code { get; set; }

    [JsonProperty("division")]
    [Text.JsonPropertyName("division")]
    public Division Division { get; set; }
} // Branch
