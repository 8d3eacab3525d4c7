/*
 * Describes a time zone read from JSON: presentation text, an id, an integer offset and a "$type"
 * tag, each named for both Newtonsoft.Json and System.Text.Json.
 */
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.YouTrack.Admin
{
    public class TimeZone
    {
        public TimeZone() { }
        [JsonProperty("presentation")]
        [System.Text.Json.Serialization.JsonPropertyName("presentation")]
        public string Presentation { get; set; }

        [JsonProperty("id")]
        [System.Text.Json.Serialization.JsonPropertyName("id")]
        public string Id { get; set; }

        /// <summary>
        /// The JSON key is "offset" while the property is OffsetMinutes; a missing key leaves 0.
        /// </summary>
        [JsonProperty("offset")]
        [System.Text.Json.Serialization.JsonPropertyName("offset")]
        public int OffsetMinutes { get; set; }

        [JsonProperty("$type")]
        [System.Text.Json.Serialization.JsonPropertyName("$type")]
        public string Type { get; set; }
    }
}
