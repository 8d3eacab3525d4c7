/*
 * Holds helpdesk language settings, bound from JSON by either Newtonsoft.Json or System.Text.Json
 * through paired attributes that name the same snake_case key. The JsonObject attribute is read
 * only by Newtonsoft.Json.
 */
using System.Text.Json.Serialization;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.Freshservice
{
    /// <summary>
    /// Helpdesk settings.
    /// </summary>
    [JsonObject("Helpdesk")]
    public class Helpdesk
    {
        private string primaryLanguage;
        /// <summary>
        /// A missing key leaves an array null, while an empty JSON array gives a zero-length array,
        /// so callers may see either.
        /// </summary>
        private string[] supportedLanguages;
        private string[] portalLanguages;

        [JsonProperty("primary_language")]
        [System. Text.Json.Serialization.JsonPropertyName("primary_language")]
        public string PrimaryLanguage { get => primaryLanguage; set => primaryLanguage = value; }

        [JsonProperty("supported_languages")]
        [System.Text.Json.Serialization.JsonPropertyName("supported_languages")]
        public string[] SupportedLanguages { get => supportedLanguages; set => supportedLanguages = value; }

        [JsonProperty("portal_languages")]
        [System.Text.Json.Serialization.JsonPropertyName("portal_languages")]
        public string[] PortalLanguages { get => portalLanguages; set => portalLanguages = value; }
    }
}
