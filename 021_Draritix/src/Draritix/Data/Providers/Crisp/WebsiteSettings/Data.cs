/*
 * Models the data object of a website settings response. It combines identity strings with nested
 * sections that are each deserialized into their own type: Contact, Inbox, Emails and Chatbox in
 * this namespace, plus Audit.
 */
using Newtonsoft.Json;

using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.Crisp.WebsiteSettings
{
    public class Data
    {
        [JsonProperty("website_id")]
        [JsonPropertyName("website_id")]
        public string WebsiteId { get; set; }

        [JsonProperty("name")]
        [JsonPropertyName("name")]
        public string Name { get; set; }

        [JsonProperty("domain")]
        [JsonPropertyName("domain")]
        public string DomainName { get; set; }

        /// <summary>
        /// Logo is typed object, so its shape is left to the serializer: a JsonElement under
        /// System.Text.Json, a JToken or primitive under Newtonsoft, or null.
        /// </summary>
        [JsonProperty("logo")]
        [JsonPropertyName("logo")]
        public object Logo { get; set; }

        [JsonProperty("audit")]
        [JsonPropertyName("audit")]
        public Audit Audit { get; set; }

        [JsonProperty("contact")]
        [JsonPropertyName("contact")]
        public Contact Contact { get; set; }

        [JsonProperty("inbox")]
        [JsonPropertyName("inbox")]
        public Inbox Inbox { get; set; }

        [JsonProperty("emails")]
        [JsonPropertyName("emails")]
        public Emails Emails { get; set; }

        [JsonProperty("chatbox")]
        [JsonPropertyName("chatbox")]
        public Chatbox Chatbox { get; set; }
    }
}
