#pragma warning disable

namespace Draritix.Data.Providers.ExactOnline.EolAzureAdB2CSettings
{
    /// <summary>
    /// TenantBranding
    /// </summary>
    public class TenantBranding
    {
        /// <summary>
        /// Gets or Sets Locale
        /// </summary>
        [Newtonsoft.Json.JsonProperty("Locale")]
        [System.Text.Json.Serialization.JsonPropertyName("Locale")]
        public string Locale { get; set; }

        /// <summary>
        /// Gets or Sets BannerLogoUrl
        /// </summary>
        [Newtonsoft.Json.JsonProperty("bannerLogoUrl")]
        [System.Text.Json.Serialization.JsonPropertyName("bannerLogoUrl")]
        public string BannerLogoUrl { get; set; }

        /// <summary>
        /// Gets or Sets BackgroundColor
        /// </summary>
        [Newtonsoft.Json.JsonProperty("backgroundColor")]
        [System.Text.Json.Serialization.JsonPropertyName("backgroundColor")]
        public string BackgroundColor { get; set; }
    }
}
