/*
 * Maps a percentage and an IBAN from JSON under both serializers.
 */
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.Minox.Administrations
{
    public class GAccount
    {
        /// <summary>
        /// The type is nullable, so an absent or null percentage stays null instead of reading as
        /// 0.
        /// </summary>
        [JsonProperty("percentage")]
        [System.Text.Json.Serialization.JsonPropertyName("percentage")]
        public int? Percentage { get; set; }
        [JsonProperty("iban")]
        [System.Text.Json.Serialization.JsonPropertyName("iban")]
        public string Iban { get; set; }
    }
}
