/*
 * Maps the emails section of the website settings data into four boolean toggles, bound to the
 * same keys for Newtonsoft and System.Text.Json. Any key absent from the input leaves its flag
 * false.
 */
using Newtonsoft.Json;

using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.Crisp.WebsiteSettings
{
    public class Emails
    {
        [JsonProperty("rating")]
        [JsonPropertyName("rating")]
        public bool AskRating { get; set; }

        [JsonProperty("transcript")]
        [JsonPropertyName("transcript")]
        public bool NotifyTranscript { get; set; }

        [JsonProperty("enrich")]
        [JsonPropertyName("enrich")]
        public bool EnableProfileEnrichment { get; set; }

        [JsonProperty("junk_filter")]
        [JsonPropertyName("junk_filter")]
        public bool EnableJunkFilter { get; set; }
    }
}
