/*
 * Keeps only the "$type" tag of a user tag read from JSON; other keys are not mapped.
 */
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.YouTrack.Users
{
    public class UserTag
    {
        public UserTag() { }
        [JsonProperty("$type")]
        [System.Text.Json.Serialization.JsonPropertyName("$type")]
        public string Type { get; set; }
    }
}
