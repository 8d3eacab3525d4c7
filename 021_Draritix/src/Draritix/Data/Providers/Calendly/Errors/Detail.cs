/*
 * Holds one message and parameter pair from an error's details; both serializers bind these
 * lowercase JSON names.
 */
using System.Text.Json.Serialization;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.Calendly.Errors
{
    public class Detail
    {
        [JsonProperty("message"), JsonPropertyName("message")]
        public string? Message { get; set; }
        [JsonProperty("parameter"), JsonPropertyName("parameter")]
        public string? Parameter { get; set; }
    }
}
