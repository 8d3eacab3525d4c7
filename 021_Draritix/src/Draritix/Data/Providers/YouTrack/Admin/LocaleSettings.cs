/*
 * Wraps the chosen Locale with a right-to-left flag, an id and a "$type" tag, read from JSON under
 * names given for both Newtonsoft.Json and System.Text.Json.
 */
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.YouTrack.Admin
{
    public class LocaleSettings
    {
        public LocaleSettings() { }
        [JsonProperty("locale")]
        [System.Text.Json.Serialization.JsonPropertyName("locale")]
        public Locale Locale { get; set; }

        /// <summary>
        /// Maps the "isRTL" key; when it is missing the flag stays false.
        /// </summary>
        [JsonProperty("isRTL")]
        [System.Text.Json.Serialization.JsonPropertyName("isRTL")]
        public bool IsRTL { get; set; }

        [JsonProperty("id")]
        [System.Text.Json.Serialization.JsonPropertyName("id")]
        public string Id { get; set; }

        [JsonProperty("$type")]
        [System.Text.Json.Serialization.JsonPropertyName("$type")]
        public string Type { get; set; }
    }
}
