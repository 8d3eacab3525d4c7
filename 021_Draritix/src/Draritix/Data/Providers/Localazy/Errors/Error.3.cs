/*
 * Describes one API error entry: the field concerned, a message and a code, each mapped to the
 * same JSON name for both Newtonsoft.Json and System.Text.Json.
 */
using System.Text.Json.Serialization;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.Localazy.Errors
{
    public class Error
    {
        [JsonProperty("field")]
        [JsonPropertyName("field")]
        public string FieldName { get; set; }

        [JsonProperty("message")]
        [JsonPropertyName("message")]
        public string ErrorMessage { get; set; }

        [JsonProperty("code")]
        [JsonPropertyName("code")]
        public string ErrorCode { get; set; }
    }
}
