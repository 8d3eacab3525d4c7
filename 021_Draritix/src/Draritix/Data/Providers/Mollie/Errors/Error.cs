/*
 * Shapes of an error response body from Mollie: a list of errors, each with a message and the
 * field it concerns. Both Newtonsoft.Json and System.Text.Json can read them.
 */
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.Mollie.Errors
{
    public class Error
    {
        [JsonProperty("message")]
        [JsonPropertyName("message")]
        public string Message { get; set; }

        [JsonProperty("field")]
        [JsonPropertyName("field")]
        public string Field { get; set; }
    }

    public class Message
    {
        /// <summary>
        /// Stays null when the JSON has no errors property.
        /// </summary>
        [JsonProperty("errors")]
        [JsonPropertyName("errors")]
        public System.Collections.Generic.List<Error> Errors { get; set; }
    }

}
