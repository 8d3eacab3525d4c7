/*
 * Groups email and Jabber notification settings read from JSON, each a nested object with its own
 * isEnabled flag, plus an id and a "$type" tag, all named for both Newtonsoft.Json and
 * System.Text.Json.
 */
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.YouTrack.Admin
{
    public class NotificationSettings
    {
        public NotificationSettings() { }
        /// <summary>
        /// Null when "emailSettings" is absent; the same holds for "jabberSettings" below.
        /// </summary>
        [JsonProperty("emailSettings")]
        [System.Text.Json.Serialization.JsonPropertyName("emailSettings")]
        public EmailSettings EmailSettings { get; set; }

        [JsonProperty("jabberSettings")]
        [System.Text.Json.Serialization.JsonPropertyName("jabberSettings")]
        public JabberSettings JabberSettings { get; set; }

        [JsonProperty("id")]
        [System.Text.Json.Serialization.JsonPropertyName("id")]
        public string Id { get; set; }

        [JsonProperty("$type")]
        [System.Text.Json.Serialization.JsonPropertyName("$type")]
        public string Type { get; set; }
    }
}
