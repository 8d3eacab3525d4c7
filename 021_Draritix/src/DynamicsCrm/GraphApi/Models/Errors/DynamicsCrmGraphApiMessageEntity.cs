/*
 * Three nested classes mirror a JSON error reply. Message holds an "error" object, which carries a
 * code, a message and an "innererror" with message, type and stack trace text. Each property has
 * both a Newtonsoft.Json and a System.Text.Json name attribute, so either serializer maps the same
 * lowercase keys.
 */
using Newtonsoft.Json;

using System.Text.Json.Serialization;

namespace DynamicsCrm.GraphApi.Models.Errors
{
    public class Innererror
    {
        [Newtonsoft.Json.JsonProperty("message")]
        [System.Text.Json.Serialization.JsonPropertyName("message")]
        public string message { get; set; }

        [Newtonsoft.Json.JsonProperty("type")]
        [System.Text.Json.Serialization.JsonPropertyName("type")]
        public string type { get; set; }

        [Newtonsoft.Json.JsonProperty("stacktrace")]
        [System.Text.Json.Serialization.JsonPropertyName("stacktrace")]
        public string stacktrace { get; set; }
    }

    public class Error
    {
        [Newtonsoft.Json.JsonProperty("code")]
        [System.Text.Json.Serialization.JsonPropertyName("code")]
        public string code { get; set; }

        [Newtonsoft.Json.JsonProperty("message")]
        [System.Text.Json.Serialization.JsonPropertyName("message")]
        public string message { get; set; }

        /// <summary>
        /// Stays null when the reply has no "innererror" member.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("innererror")]
        [System.Text.Json.Serialization.JsonPropertyName("innererror")]
        public Innererror innererror { get; set; }
    }

    public class Message
    {
        [Newtonsoft.Json.JsonProperty("error")]
        [System.Text.Json.Serialization.JsonPropertyName("error")]
        public Error error { get; set; }
    }
}
