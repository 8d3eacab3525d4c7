/*
 * Holds the email notification switch read from JSON, with its id and "$type" tag, named for both
 * Newtonsoft.Json and System.Text.Json.
 */
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.YouTrack.Admin
{
    public class EmailSettings
    {
        public EmailSettings() { }
        /// <summary>
        /// A missing "isEnabled" key leaves false, the bool default, so absence reads as disabled.
        /// </summary>
        [JsonProperty("isEnabled")]
        [System.Text.Json.Serialization.JsonPropertyName("isEnabled")]
        public bool IsEnabled { get; set; }

        [JsonProperty("id")]
        [System.Text.Json.Serialization.JsonPropertyName("id")]
        public string Id { get; set; }

        [JsonProperty("$type")]
        [System.Text.Json.Serialization.JsonPropertyName("$type")]
        public string Type { get; set; }
    }
}
