/*
 * Holds a contact and a phone number string under the "provided_by" key of TaxSourcing. SentBy has
 * the same shape.
 */
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.Minox.Administrations
{
    public class ProvidedBy
    {
        [JsonProperty("contact")]
        [System.Text.Json.Serialization.JsonPropertyName("contact")]
        public string Contact { get; set; }
        [JsonProperty("phone_number")]
        [System.Text.Json.Serialization.JsonPropertyName("phone_number")]
        public string PhoneNumber { get; set; }
    }
}
