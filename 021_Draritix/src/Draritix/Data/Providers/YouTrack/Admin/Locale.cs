/*
 * Describes one locale read from JSON: a display name, a locale code, a language, a community
 * flag, an id and a "$type" tag, each named for both Newtonsoft.Json and System.Text.Json.
 */
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.YouTrack.Admin
{
    public class Locale
    {
        public Locale() { }
        [JsonProperty("name")]
        [System.Text.Json.Serialization.JsonPropertyName("name")]
        public string Name { get; set; }

        /// <summary>
        /// Named Locale_ because C# forbids a member sharing its enclosing type's name; the JSON
        /// key stays "locale".
        /// </summary>
        [JsonProperty("locale")]
        [System.Text.Json.Serialization.JsonPropertyName("locale")]
        public string Locale_ { get; set; }

        /// <summary>
        /// A missing "community" key leaves false.
        /// </summary>
        [JsonProperty("community")]
        [System.Text.Json.Serialization.JsonPropertyName("community")]
        public bool Community { get; set; }

        [JsonProperty("id")]
        [System.Text.Json.Serialization.JsonPropertyName("id")]
        public string Id { get; set; }

        [JsonProperty("language")]
        [System.Text.Json.Serialization.JsonPropertyName("language")]
        public string Language { get; set; }

        [JsonProperty("$type")]
        [System.Text.Json.Serialization.JsonPropertyName("$type")]
        public string Type { get; set; }
    }
}
