/*
 * Holds the next invoice, quotation, order and subscription numbers read from JSON under both
 * serializers.
 */
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.Minox.Administrations
{
    public class NextNumber
    {
        /// <summary>
        /// These are non-nullable ints, so a missing key reads as 0 and cannot be told apart from
        /// an explicit 0.
        /// </summary>
        [JsonProperty("invoice_number")]
        [System.Text.Json.Serialization.JsonPropertyName("invoice_number")]
        public int InvoiceNumber { get; set; }
        [JsonProperty("quotation_number")]
        [System.Text.Json.Serialization.JsonPropertyName("quotation_number")]
        public int QuotationNumber { get; set; }
        [JsonProperty("order_number")]
        [System.Text.Json.Serialization.JsonPropertyName("order_number")]
        public int OrderNumber { get; set; }
        [JsonProperty("subscription_number")]
        [System.Text.Json.Serialization.JsonPropertyName("subscription_number")]
        public int SubscriptionNumber { get; set; }
    }
}
