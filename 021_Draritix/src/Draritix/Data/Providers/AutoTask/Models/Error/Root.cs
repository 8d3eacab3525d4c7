/*
 * Maps a JSON object's errors array to a string array, with the same name given to both
 * Newtonsoft.Json and System.Text.Json.
 */
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.AutoTask.Models.Error;

public class Root
{
    [JsonProperty(PropertyName = "errors")]
    [JsonPropertyName("errors")]
    public string[] Errors { get; set; }
}
