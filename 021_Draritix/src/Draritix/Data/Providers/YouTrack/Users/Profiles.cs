/*
 * Keeps only the "$type" tag of a profiles object read from JSON; other keys are not mapped.
 */
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.YouTrack.Users
{
    public class Profiles
    {
        public Profiles() { }
        [JsonProperty("$type")]
        [System.Text.Json.Serialization.JsonPropertyName("$type")]
        public string Type { get; set; }
    }
}
