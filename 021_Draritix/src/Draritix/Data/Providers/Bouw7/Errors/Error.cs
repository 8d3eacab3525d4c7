/*
 * Holds an error body with type, message, trace and date, named identically for Newtonsoft and
 * System.Text.Json.
 */
using System.Text.Json.Serialization;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.Bouw7.Errors
{
    public class Error
    {
        [JsonProperty("type")]
        [JsonPropertyName("type")]
        public string? Type { get; set; }

        [JsonProperty("message")]
        [JsonPropertyName("message")]
        public string? Message { get; set; }

        /// <summary>
        /// Typed as double rather than DateTime, so the date keeps the raw JSON number with no
        /// conversion.
        /// </summary>
        [JsonProperty("date")]
        [JsonPropertyName("date")]
        public double Date { get; set; }

        [JsonProperty("trace")]
        [JsonPropertyName("trace")]
        public string? Trace { get; set; }
    }
}
