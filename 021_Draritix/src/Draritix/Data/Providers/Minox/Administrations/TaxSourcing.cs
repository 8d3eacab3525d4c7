/*
 * Combines a method string with ProvidedBy and SentBy contact details. Each nested object is read
 * from its own JSON key under both serializers.
 */
using Draritix.Data.Providers.Minox.Administrations;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.Minox.Administrations
{
    public class TaxSourcing
    {
        [JsonProperty("method")]
        [System.Text.Json.Serialization.JsonPropertyName("method")]
        public string Method { get; set; }
        /// <summary>
        /// Either nested object is null when its key is missing.
        /// </summary>
        [JsonProperty("provided_by")]
        [System.Text.Json.Serialization.JsonPropertyName("provided_by")]
        public ProvidedBy ProvidedBy { get; set; }
        [JsonProperty("sent_by")]
        [System.Text.Json.Serialization.JsonPropertyName("sent_by")]
        public SentBy SentBy { get; set; }
    }
}
