/*
 * A link as Mollie returns it: the URL in href, plus its accompanying type string, used by the
 * Links classes.
 */
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.Mollie.Shared
{
    public class HrefAndType
    {
        [JsonProperty("href")]
        [JsonPropertyName("href")]
        public string Href { get; set; }

        [JsonProperty("type")]
        [JsonPropertyName("type")]
        public string Type { get; set; }
    }

}
