/*
 * Models an error reply: a Message with a description and a list of per-field Error entries, each
 * giving a field, message and code. Each property carries both Newtonsoft and System.Text.Json
 * attributes, so either serializer reads and writes the same lowercase names.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.GrippCrm.Errors
{
    public class Error
    {
        [JsonProperty("field")]
        [JsonPropertyName("field")]
        public string Field { get; set; }

        [JsonProperty("message")]
        [JsonPropertyName("message")]
        public string Message { get; set; }

        [JsonProperty("code")]
        [JsonPropertyName("code")]
        public string Code { get; set; }
    }

    public class Message
    {
        [JsonProperty("description")]
        [JsonPropertyName("description")]
        public string Description { get; set; }

        [JsonProperty("errors")]
        [JsonPropertyName("errors")]
        public List<Error> Errors { get; set; }
    }
}
