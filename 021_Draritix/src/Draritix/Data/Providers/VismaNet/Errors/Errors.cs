/*
 * Two shapes of error payload that either Newtonsoft.Json or System.Text.Json can read. Error2 has
 * five string fields with an "Exception" prefix, and Error3 has a single lowercase "message"
 * field.
 */
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.VismaNet.Errors
{
    public class Error2
    {
        [JsonProperty(PropertyName = "ExceptionType")]
        [JsonPropertyName("ExceptionType")]
        public string ExceptionType { get; set; }

        [JsonProperty(PropertyName = "ExceptionMessage")]
        [JsonPropertyName("ExceptionMessage")]
        public string ExceptionMessage { get; set; }

        [JsonProperty(PropertyName = "ExceptionFaultCode")]
        [JsonPropertyName("ExceptionFaultCode")]
        public string ExceptionFaultCode { get; set; }

        /// <summary>
        /// The JSON key ends in uppercase "ID" but the property ends in "Id". Only the attributes
        /// link them, so renaming the property leaves the key unchanged.
        /// </summary>
        [JsonProperty(PropertyName = "ExceptionMessageID")]
        [JsonPropertyName("ExceptionMessageID")]
        public string ExceptionMessageId { get; set; }

        [JsonProperty(PropertyName = "ExceptionDetails")]
        [JsonPropertyName("ExceptionDetails")]
        public string ExceptionDetails { get; set; }

    }

    public class Error3
    {
        [JsonProperty(PropertyName = "message")]
        [JsonPropertyName("message")]
        public string Message { get; set; }

    }
}
