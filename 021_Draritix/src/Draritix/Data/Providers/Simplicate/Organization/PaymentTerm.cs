/*
 * Binds a payment term object (name, day count, method and id) from JSON, with attributes for both
 * serializers that name the same keys.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using Newtonsoft.Json;
namespace Draritix.Data.Providers.Simplicate.Organization
{
    public class PaymentTerm
    {
        [System.Text.Json.Serialization.JsonPropertyName("name")]
        [Newtonsoft.Json.JsonProperty(PropertyName = "name")]
        public string Name
        {
            get;
            set;
        }
        /// <summary>
        /// This is a non-nullable int, so a missing days key leaves 0 and a JSON null fails
        /// deserialization.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("days")]
        [Newtonsoft.Json.JsonProperty(PropertyName = "days")]
        public int Days
        {
            get;
            set;
        }
        [System.Text.Json.Serialization.JsonPropertyName("method")]
        [Newtonsoft.Json.JsonProperty(PropertyName = "method")]
        public string Method
        {
            get;
            set;
        }
        /// <summary>
        /// The id is text, unlike Days.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("id")]
        [Newtonsoft.Json.JsonProperty(PropertyName = "id")]
        public string Id
        {
            get;
            set;
        }
    }
}
