/*
 * Holds a date field format read from JSON: a pattern, a date pattern, a presentation string, an
 * id and a "$type" tag. Every property carries both a Newtonsoft.Json and a System.Text.Json name,
 * so either serializer reads the same keys.
 */
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.YouTrack.Admin
{
    public class DateFieldFormat
    {
        /// <summary>
        /// The public parameterless constructor lets either serializer create the object before
        /// filling it; absent string keys stay null.
        /// </summary>
        public DateFieldFormat() { }
        [JsonProperty("pattern")]
        [System.Text.Json.Serialization.JsonPropertyName("pattern")]
        public string Pattern { get; set; }

        [JsonProperty("datePattern")]
        [System.Text.Json.Serialization.JsonPropertyName("datePattern")]
        public string DatePattern { get; set; }

        [JsonProperty("presentation")]
        [System.Text.Json.Serialization.JsonPropertyName("presentation")]
        public string Presentation { get; set; }

        [JsonProperty("id")]
        [System.Text.Json.Serialization.JsonPropertyName("id")]
        public string Id { get; set; }

        [JsonProperty("$type")]
        [System.Text.Json.Serialization.JsonPropertyName("$type")]
        public string Type { get; set; }
    }
}
