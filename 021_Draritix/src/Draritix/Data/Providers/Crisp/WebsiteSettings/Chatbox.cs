/*
 * Models the chatbox section of a website settings payload as a flat set of options: string tile,
 * theme and locale fields, boolean toggles, and lists of page, country, locale and IP rules. Each
 * property carries both a Newtonsoft JsonProperty and a System.Text.Json JsonPropertyName with the
 * same snake_case key, so either serializer reads and writes the same wire names. A key missing
 * from the input leaves booleans false and strings and lists null.
 */
using Newtonsoft.Json;

using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.Crisp.WebsiteSettings
{
    /// <summary>
    /// Holds the chatbox options of one settings response. Every member is a public get/set
    /// property with no validation, so any combination of values can be built and sent.
    /// </summary>
    public class Chatbox
    {
        [JsonProperty("tile")]
        [JsonPropertyName("tile")]
        public string Tile { get; set; }

        /// <summary>
        /// The C# names here and below do not follow the keys, for example wait_game maps to
        /// SuggestWaitGame. The attribute string, not the property name, decides the wire key.
        /// Renaming a property is therefore invisible on the wire, while editing a key string
        /// changes it for both serializers at once.
        /// </summary>
        [JsonProperty("wait_game")]
        [JsonPropertyName("wait_game")]
        public bool SuggestWaitGame { get; set; }

        [JsonProperty("website_logo")]
        [JsonPropertyName("website_logo")]
        public bool ShowWbsiteLogo { get; set; }

        [JsonProperty("last_operator_face")]
        [JsonPropertyName("last_operator_face")]
        public bool DisplaylastOperatorFace { get; set; }

        [JsonProperty("ongoing_operator_face")]
        [JsonPropertyName("ongoing_operator_face")]
        public bool DisplayOngoingOperatorFace { get; set; }

        [JsonProperty("activity_metrics")]
        [JsonPropertyName("activity_metrics")]
        public bool DisplayActivityMetrics { get; set; }

        [JsonProperty("operator_privacy")]
        [JsonPropertyName("operator_privacy")]
        public bool EnableOperatorPrivacy { get; set; }

        [JsonProperty("availability_tooltip")]
        [JsonPropertyName("availability_tooltip")]
        public bool DisplayAvailabilityTooltip { get; set; }

        [JsonProperty("hide_vacation")]
        [JsonPropertyName("hide_vacation")]
        public bool HideVacation { get; set; }

        [JsonProperty("hide_on_away")]
        [JsonPropertyName("hide_on_away")]
        public bool HideChatboxOnAway { get; set; }

        [JsonProperty("hide_on_mobile")]
        [JsonPropertyName("hide_on_mobile")]
        public bool HideOnMobile { get; set; }

        [JsonProperty("position_reverse")]
        [JsonPropertyName("position_reverse")]
        public bool ReversePosition { get; set; }

        [JsonProperty("email_visitors")]
        [JsonPropertyName("email_visitors")]
        public bool AskVisitorsEmailAddress { get; set; }

        [JsonProperty("phone_visitors")]
        [JsonPropertyName("phone_visitors")]
        public bool AskVisitorsPhoneNumber { get; set; }

        [JsonProperty("force_identify")]
        [JsonPropertyName("force_identify")]
        public bool ForceIdentify { get; set; }

        [JsonProperty("ignore_privacy")]
        [JsonPropertyName("ignore_privacy")]
        public bool IgnorePrivacy { get; set; }

        [JsonProperty("visitor_compose")]
        [JsonPropertyName("visitor_compose")]
        public bool VisitorCompose { get; set; }

        [JsonProperty("file_transfer")]
        [JsonPropertyName("file_transfer")]
        public bool DisplayFileUploadTools { get; set; }

        [JsonProperty("overlay_search")]
        [JsonPropertyName("overlay_search")]
        public bool DisplaySearchOverlay { get; set; }

        [JsonProperty("overlay_mode")]
        [JsonPropertyName("overlay_mode")]
        public bool DisplaySearchBeforeContact { get; set; }

        [JsonProperty("helpdesk_link")]
        [JsonPropertyName("helpdesk_link")]
        public bool DisplayHelpdeskLink { get; set; }

        [JsonProperty("helpdesk_only")]
        [JsonPropertyName("helpdesk_only")]
        public bool DisplayHelpdeskViewOnly { get; set; }

        [JsonProperty("status_health_dead")]
        [JsonPropertyName("status_health_dead")]
        public bool DisplayStatusWhenUnhealthy { get; set; }

        [JsonProperty("check_domain")]
        [JsonPropertyName("check_domain")]
        public bool CheckDomain { get; set; }

        /// <summary>
        /// Theme, welcome message and locale keys are kept as raw strings with no enum mapping, so
        /// any value the payload sends passes through unchanged.
        /// </summary>
        [JsonProperty("color_theme")]
        [JsonPropertyName("color_theme")]
        public string ColorTheme { get; set; }

        [JsonProperty("text_theme")]
        [JsonPropertyName("text_theme")]
        public string TextTheme { get; set; }

        [JsonProperty("welcome_message")]
        [JsonPropertyName("welcome_message")]
        public string WelcomeMessageType { get; set; }

        [JsonProperty("locale")]
        [JsonPropertyName("locale")]
        public string ForcedLocale { get; set; }

        /// <summary>
        /// The page and IP lists are typed List&lt;object&gt;, so each element comes back as a
        /// serializer-specific value. System.Text.Json yields a JsonElement, while Newtonsoft
        /// yields a primitive or a JToken. Code reading these lists must handle both if both
        /// serializers are in use.
        /// </summary>
        [JsonProperty("allowed_pages")]
        [JsonPropertyName("allowed_pages")]
        public List<object> AllowedPages { get; set; }

        [JsonProperty("blocked_pages")]
        [JsonPropertyName("blocked_pages")]
        public List<object> BlockedPages { get; set; }

        /// <summary>
        /// The country and locale lists are List&lt;string&gt;, so their elements bind directly as
        /// strings.
        /// </summary>
        [JsonProperty("blocked_countries")]
        [JsonPropertyName("blocked_countries")]
        public List<string> BlockedCountries { get; set; }

        [JsonProperty("blocked_locales")]
        [JsonPropertyName("blocked_locales")]
        public List<string> BlockedLocales { get; set; }

        [JsonProperty("blocked_ips")]
        [JsonPropertyName("blocked_ips")]
        public List<object> BlockedIpAddresses { get; set; }
    }
}
