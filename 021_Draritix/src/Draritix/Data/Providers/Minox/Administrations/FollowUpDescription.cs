/*
 * Carries follow-up description settings from JSON, with each key mapped for both Newtonsoft and
 * System.Text.Json.
 */
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.Minox.Administrations
{
    public class FollowUpDescription
    {
        /// <summary>
        /// This is free text, and nothing here limits it to particular values.
        /// </summary>
        [JsonProperty("under_or_after")]
        [System.Text.Json.Serialization.JsonPropertyName("under_or_after")]
        public string UnderOrAfter { get; set; }
        [JsonProperty("extra_description")]
        [System.Text.Json.Serialization.JsonPropertyName("extra_description")]
        public string ExtraDescription { get; set; }
        /// <summary>
        /// Both flags read false when their key is absent from the JSON.
        /// </summary>
        [JsonProperty("manual_descriptions")]
        [System.Text.Json.Serialization.JsonPropertyName("manual_descriptions")]
        public bool ManualDescriptions { get; set; }
        [JsonProperty("invoice_texts")]
        [System.Text.Json.Serialization.JsonPropertyName("invoice_texts")]
        public bool InvoiceTexts { get; set; }
    }
}
