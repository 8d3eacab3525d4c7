using System.Collections.Generic;
using System.Text.Json.Serialization;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.ExactOnline.EolAzureAdB2CSettings
{
    // https://docs.microsoft.com/en-au/azure/active-directory-b2c/customize-ui-with-html
    public class XhrSettings
    {
        #region Public Properties

        /// <summary>
        /// Get or set a value indicating retry is enabled.
        /// </summary>
        [JsonProperty("retryEnabled")]
        [JsonPropertyName("retryEnabled")]
        public bool RetryEnabled { get; set; }

        /// <summary>
        /// Get or set the maximum retry attempts.
        /// </summary>
        [JsonProperty("retryMaxAttempts")]
        [JsonPropertyName("retryMaxAttempts")]
        public int RetryMaxAttempts { get; set; }

        /// <summary>
        /// Get or set the retry delay.
        /// </summary>
        [JsonProperty("retryDelay")]
        [JsonPropertyName("retryDelay")]
        public int RetryDelay { get; set; }

        /// <summary>
        /// Get or set the exponent of the retry, count  = delay * exponent ^ (#attempts - 1).
        /// </summary>
        [JsonProperty("retryExponent")]
        [JsonPropertyName("retryExponent")]
        public int RetryExponent { get; set; }

        /// <summary>
        /// Get or set the HTTP status codes to retry.
        /// </summary>
        [JsonProperty("retryOn")]
        [JsonPropertyName("retryOn")]
        public List<string> RetryOn { get; set; }

        #endregion
    }
}
