/*
 * Top of the admin settings tree read from JSON. It nests notification, appearance and locale
 * settings objects beside its own id and "$type" tag, and names each key for both Newtonsoft.Json
 * and System.Text.Json so either serializer fills the whole tree.
 */
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.YouTrack.Admin
{
    public class GlobalSettings
    {
        public GlobalSettings() { }
        /// <summary>
        /// Each nested object stays null when its key is absent, so check it before reading deeper.
        /// </summary>
        [JsonProperty("notificationSettings")]
        [System.Text.Json.Serialization.JsonPropertyName("notificationSettings")]
        public NotificationSettings NotificationSettings { get; set; }

        [JsonProperty("appearanceSettings")]
        [System.Text.Json.Serialization.JsonPropertyName("appearanceSettings")]
        public AppearanceSettings AppearanceSettings { get; set; }

        [JsonProperty("localeSettings")]
        [System.Text.Json.Serialization.JsonPropertyName("localeSettings")]
        public LocaleSettings LocaleSettings { get; set; }

        [JsonProperty("id")]
        [System.Text.Json.Serialization.JsonPropertyName("id")]
        public string Id { get; set; }

        [JsonProperty("$type")]
        [System.Text.Json.Serialization.JsonPropertyName("$type")]
        public string Type { get; set; }
    }
}
