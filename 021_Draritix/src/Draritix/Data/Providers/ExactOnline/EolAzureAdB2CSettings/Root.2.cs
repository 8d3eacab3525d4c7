using System.Text.Json.Serialization;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.ExactOnline.EolAzureAdB2CSettings
{
    // https://docs.microsoft.com/en-au/azure/active-directory-b2c/customize-ui-with-html
    public class Root
    {
        #region Public Properties

        /// <summary>
        /// Get or set the remote resource.
        /// </summary>
        [JsonProperty("remoteResource")]
        [JsonPropertyName("remoteResource")]
        public string RemoteResource { get; set; }

        /// <summary>
        /// Get or set the value of retry limited allowed.
        /// </summary>
        [JsonProperty("retryLimit")]
        [JsonPropertyName("retryLimit")]
        public int RetryLimit { get; set; }

        /// <summary>
        /// Get or set a value indicating if spaces in a password need trimming.
        /// </summary>
        [JsonProperty("trimSpacesInPassword")]
        [JsonPropertyName("trimSpacesInPassword")]
        public bool TrimSpacesInPassword { get; set; }

        /// <summary>
        /// Get or set the API.
        /// </summary>
        [JsonProperty("api")]
        [JsonPropertyName("api")]
        public string Api { get; set; }

        /// <summary>
        /// Get or set the CSRF.
        /// </summary>
        [JsonProperty("csrf")]
        [JsonPropertyName("csrf")]
        public string Csrf { get; set; }

        /// <summary>
        /// Get or set the transaction id.
        /// </summary>
        [JsonProperty("transId")]
        [JsonPropertyName("transId")]
        public string TransId { get; set; }

        /// <summary>
        /// Get or set the page view id.
        /// </summary>
        [JsonProperty("pageViewId")]
        [JsonPropertyName("pageViewId")]
        public string PageViewId { get; set; }

        /// <summary>
        /// Get or set a indicating if element CSS is suppressed.
        /// </summary>
        [JsonProperty("suppressElementCss")]
        [JsonPropertyName("suppressElementCss")]
        public bool SuppressElementCss { get; set; }

        /// <summary>
        /// Get or set a indicating if the page view id is sent with the header.
        /// </summary>
        [JsonProperty("isPageViewIdSentWithHeader")]
        [JsonPropertyName("isPageViewIdSentWithHeader")]
        public bool IsPageViewIdSentWithHeader { get; set; }

        /// <summary>
        /// Get or set a indicating if auto focus is allowed on the password field (to suppress when password is not visible).
        /// </summary>
        [JsonProperty("allowAutoFocusOnPasswordField")]
        [JsonPropertyName("allowAutoFocusOnPasswordField")]
        public bool AllowAutoFocusOnPasswordField { get; set; }

        /// <summary>
        /// Get or set a value indicating the page mode.
        /// </summary>
        [JsonProperty("pageMode")]
        [JsonPropertyName("pageMode")]
        public int PageMode { get; set; }

        /// <summary>
        /// Get or set the config.
        /// </summary>
        [JsonProperty("config")]
        [JsonPropertyName("config")]
        public Config Config { get; set; }

        /// <summary>
        /// Get or set the hosts
        /// </summary>
        [JsonProperty("hosts")]
        [JsonPropertyName("hosts")]
        public Hosts Hosts { get; set; }

        /// <summary>
        /// Get or set the locale.
        /// </summary>
        [JsonProperty("locale")]
        [JsonPropertyName("locale")]
        public Locale Locale { get; set; }

        /// <summary>
        /// Get or set the tenant branding.
        /// </summary>
        [JsonProperty("tenantBranding")]
        [JsonPropertyName("tenantBranding")]
        public TenantBranding TenantBranding { get; set; }

        /// <summary>
        /// Get or set the XHR settings.
        /// </summary>
        [JsonProperty("xhrSettings")]
        [JsonPropertyName("xhrSettings")]
        public XhrSettings XhrSettings { get; set; }

        #endregion
    }
}
