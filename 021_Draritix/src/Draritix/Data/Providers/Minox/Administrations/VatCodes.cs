/*
 * Holds the high and low VAT ids as ints. A missing key reads as 0 rather than null.
 */
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.Minox.Administrations
{
    public class VatCodes
    {
        [JsonProperty("high_vat_id")]
        [System.Text.Json.Serialization.JsonPropertyName("high_vat_id")]
        public int HighVatId { get; set; }
        [JsonProperty("low_vat_id")]
        [System.Text.Json.Serialization.JsonPropertyName("low_vat_id")]
        public int LowVatId { get; set; }
    }
}
