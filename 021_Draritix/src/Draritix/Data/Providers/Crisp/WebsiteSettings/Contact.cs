/*
 * Maps the contact section of a website settings payload to seven string properties, each bound to
 * the same key for both Newtonsoft and System.Text.Json.
 */
using Newtonsoft.Json;

using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.Crisp.WebsiteSettings
{
    public class Contact
    {
        /// <summary>
        /// Values are kept as raw strings with no format checks. A missing key leaves the property
        /// null, so callers should null-check before use.
        /// </summary>
        [JsonProperty("email")]
        [JsonPropertyName("email")]
        public string EmailAddress { get; set; }

        [JsonProperty("phone")]
        [JsonPropertyName("phone")]
        public string PhoneNumber { get; set; }

        [JsonProperty("messenger")]
        [JsonPropertyName("messenger")]
        public string MessengerHandle { get; set; }

        [JsonProperty("telegram")]
        [JsonPropertyName("telegram")]
        public string TelegramHandle { get; set; }

        [JsonProperty("twitter")]
        [JsonPropertyName("twitter")]
        public string TwitterHandle { get; set; }

        [JsonProperty("whatsapp")]
        [JsonPropertyName("whatsapp")]
        public string WhatsappNumber { get; set; }

        [JsonProperty("instagram")]
        [JsonPropertyName("instagram")]
        public string InstagramHandle { get; set; }
    }
}
