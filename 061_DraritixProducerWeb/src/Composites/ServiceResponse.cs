/*
 * Carries a service reply mapped to JSON through Newtonsoft.Json. Each JsonProperty attribute pins
 * the JSON key to the property's exact name, so renaming a property leaves the wire format
 * unchanged.
 */
using Newtonsoft.Json;

namespace Composites
{
    internal class ServiceResponse
    {
        [JsonProperty("Error")]
        public bool Error { get; set; }

        [JsonProperty("Message")]
        public string Message { get; set; }

        [JsonProperty("MessageCode")]
        public string MessageCode { get; set; }

        [JsonProperty("KindRequest")]
        public string KindRequest { get; set; }

        [JsonProperty("NaturalKey")]
        public string NaturalKey { get; set; }

        [JsonProperty("PartitionCode")]
        public string PartitionCode { get; set; }

        [JsonProperty("LoggingLevel")]
        public string LoggingLevel { get; set; }
    }
}
