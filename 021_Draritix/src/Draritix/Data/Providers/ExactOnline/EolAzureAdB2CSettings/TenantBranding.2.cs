using System.Text.Json.Serialization;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.ExactOnline.EolAzureAdB2CSettings
{
    // https://docs.microsoft.com/en-au/azure/active-directory-b2c/customize-ui-with-html
    public class TenantBranding
    {
        #region Public Properties

        /// <summary>
        /// Get or set the locale.
        /// </summary>
        [JsonProperty("Locale")]
        [JsonPropertyName("Locale")]
        public string Locale { get; set; }

        /// <summary>
        /// Get or set the URL of the bannner logo.
        /// </summary>
        [JsonProperty("bannerLogoUrl")]
        [JsonPropertyName("bannerLogoUrl")]
        public string BannerLogoUrl { get; set; }

        /// <summary>
        /// Get or set the RGB encoded background color.
        /// </summary>
        [JsonProperty("backgroundColor")]
        [JsonPropertyName("backgroundColor")]
        public string BackgroundColor { get; set; }

        #endregion
    }
}
