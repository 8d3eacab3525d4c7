/*
 * Holds appearance settings read from JSON: a time zone, a date field format, an id and a "$type"
 * tag, each key named for both Newtonsoft.Json and System.Text.Json.
 */
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.YouTrack.Admin
{
    public class AppearanceSettings
    {
        public AppearanceSettings() { }
        /// <summary>
        /// Resolves to this namespace's own TimeZone class, not System.TimeZone.
        /// </summary>
        [JsonProperty("timeZone")]
        [System.Text.Json.Serialization.JsonPropertyName("timeZone")]
        public TimeZone TimeZone { get; set; }

        [JsonProperty("dateFieldFormat")]
        [System.Text.Json.Serialization.JsonPropertyName("dateFieldFormat")]
        public DateFieldFormat DateFieldFormat { get; set; }

        [JsonProperty("id")]
        [System.Text.Json.Serialization.JsonPropertyName("id")]
        public string Id { get; set; }

        [JsonProperty("$type")]
        [System.Text.Json.Serialization.JsonPropertyName("$type")]
        public string Type { get; set; }
    }
}
