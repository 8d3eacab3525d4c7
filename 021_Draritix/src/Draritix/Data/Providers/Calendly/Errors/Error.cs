/*
 * Models an error body with a title, a message and a list of details, readable by Newtonsoft or
 * System.Text.Json.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.Calendly.Errors
{
    public class Error
    {
        [JsonProperty("details"), JsonPropertyName("details")]
        public List<Detail>? Details { get; set; }
        /// <summary>
        /// The C# name differs from its JSON key, message.
        /// </summary>
        [JsonProperty("message"), JsonPropertyName("message")]
        public string? ErrorMessage { get; set; }
        [JsonProperty("title"), JsonPropertyName("title")]
        public string? Title { get; set; }
    }
}
