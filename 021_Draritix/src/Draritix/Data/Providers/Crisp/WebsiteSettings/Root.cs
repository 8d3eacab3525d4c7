/*
 * Top-level envelope of a website settings response: an error flag and a reason string beside the
 * Data payload, which stays null when the data key is absent.
 */
using Newtonsoft.Json;

using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.Crisp.WebsiteSettings
{
    public class Root
    {
        [JsonProperty("error")]
        [JsonPropertyName("error")]
        public bool Error { get; set; }

        [JsonProperty("reason")]
        [JsonPropertyName("reason")]
        public string Reason { get; set; }

        [JsonProperty("data")]
        [JsonPropertyName("data")]
        public Data Data { get; set; }
    }
}
