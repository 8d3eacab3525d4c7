#pragma warning disable

namespace Draritix.Data.Providers.ExactOnline.EolAzureAdB2CSettings
{
    /// <summary>
    /// Root
    /// </summary>
    public class Root
    {
        /// <summary>
        /// Gets or Sets RemoteResource
        /// </summary>
        [Newtonsoft.Json.JsonProperty("remoteResource")]
        [System.Text.Json.Serialization.JsonPropertyName("remoteResource")]
        public string RemoteResource { get; set; }

        /// <summary>
        /// Gets or Sets RetryLimit
        /// </summary>
        [Newtonsoft.Json.JsonProperty("retryLimit")]
        [System.Text.Json.Serialization.JsonPropertyName("retryLimit")]
        public int RetryLimit { get; set; }

        /// <summary>
        /// Gets or Sets TrimSpacesInPassword
        /// </summary>
        [Newtonsoft.Json.JsonProperty("trimSpacesInPassword")]
        [System.Text.Json.Serialization.JsonPropertyName("trimSpacesInPassword")]
        public bool TrimSpacesInPassword { get; set; }

        /// <summary>
        /// Gets or Sets Api
        /// </summary>
        [Newtonsoft.Json.JsonProperty("api")]
        [System.Text.Json.Serialization.JsonPropertyName("api")]
        public string Api { get; set; }

        /// <summary>
        /// Gets or Sets Csrf
        /// </summary>
        [Newtonsoft.Json.JsonProperty("csrf")]
        [System.Text.Json.Serialization.JsonPropertyName("csrf")]
        public string Csrf { get; set; }

        /// <summary>
        /// Gets or Sets TransId
        /// </summary>
        [Newtonsoft.Json.JsonProperty("transId")]
        [System.Text.Json.Serialization.JsonPropertyName("transId")]
        public string TransId { get; set; }

        /// <summary>
        /// Gets or Sets PageViewId
        /// </summary>
        [Newtonsoft.Json.JsonProperty("pageViewId")]
        [System.Text.Json.Serialization.JsonPropertyName("pageViewId")]
        public string PageViewId { get; set; }

        /// <summary>
        /// Gets or Sets SuppressElementCss
        /// </summary>
        [Newtonsoft.Json.JsonProperty("suppressElementCss")]
        [System.Text.Json.Serialization.JsonPropertyName("suppressElementCss")]
        public bool SuppressElementCss { get; set; }

        /// <summary>
        /// Gets or Sets IsPageViewIdSentWithHeader
        /// </summary>
        [Newtonsoft.Json.JsonProperty("isPageViewIdSentWithHeader")]
        [System.Text.Json.Serialization.JsonPropertyName("isPageViewIdSentWithHeader")]
        public bool IsPageViewIdSentWithHeader { get; set; }

        /// <summary>
        /// Gets or Sets AllowAutoFocusOnPasswordField
        /// </summary>
        [Newtonsoft.Json.JsonProperty("allowAutoFocusOnPasswordField")]
        [System.Text.Json.Serialization.JsonPropertyName("allowAutoFocusOnPasswordField")]
        public bool AllowAutoFocusOnPasswordField { get; set; }

        /// <summary>
        /// Gets or Sets PageMode
        /// </summary>
        [Newtonsoft.Json.JsonProperty("pageMode")]
        [System.Text.Json.Serialization.JsonPropertyName("pageMode")]
        public int PageMode { get; set; }

        /// <summary>
        /// Gets or Sets Config
        /// </summary>
        [Newtonsoft.Json.JsonProperty("config")]
        [System.Text.Json.Serialization.JsonPropertyName("config")]
        public Config Config { get; set; }

        /// <summary>
        /// Gets or Sets Hosts
        /// </summary>
        [Newtonsoft.Json.JsonProperty("hosts")]
        [System.Text.Json.Serialization.JsonPropertyName("hosts")]
        public Hosts Hosts { get; set; }

        /// <summary>
        /// Gets or Sets Locale
        /// </summary>
        [Newtonsoft.Json.JsonProperty("locale")]
        [System.Text.Json.Serialization.JsonPropertyName("locale")]
        public Locale Locale { get; set; }

        /// <summary>
        /// Gets or Sets TenantBranding
        /// </summary>
        [Newtonsoft.Json.JsonProperty("tenantBranding")]
        [System.Text.Json.Serialization.JsonPropertyName("tenantBranding")]
        public TenantBranding TenantBranding { get; set; }

        /// <summary>
        /// Gets or Sets XhrSettings
        /// </summary>
        [Newtonsoft.Json.JsonProperty("xhrSettings")]
        [System.Text.Json.Serialization.JsonPropertyName("xhrSettings")]
        public XhrSettings XhrSettings { get; set; }
    }
}
