/*
 * Holds helpdesk language settings. Each property has both Newtonsoft and System.Text.Json name
 * attributes, so either serializer maps it to the same snake_case JSON key.
 */
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.Freshservice
{
    [JsonObject("Helpdesk")]
    public class Helpdesk
    {
        [JsonProperty("primary_language")]
        [JsonPropertyName("primary_language")]
        public string PrimaryLanguage { get; set; }

        /// <summary>
        /// Neither serializer sets a property whose key is missing from the input, so these arrays
        /// stay null in that case rather than empty.
        /// </summary>
        [JsonProperty("supported_languages")]
        [JsonPropertyName("supported_languages")]
        public string[] SupportedLanguages { get; set; }

        [JsonProperty("portal_languages")]
        [JsonPropertyName("portal_languages")]
        public string[] PortalLanguages { get; set; }
    }

}
