using System.Text.Json.Serialization;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.ExactOnline.EolAzureAdB2CSettings
{
    // https://docs.microsoft.com/en-au/azure/active-directory-b2c/customize-ui-with-html
    public class Hosts
    {
        #region Public Properties

        /// <summary>
        /// Get or set the JSON property holding the guid of the tenant.
        /// </summary>
        [JsonProperty("tenant")]
        [JsonPropertyName("tenant")]
        public string Tenant { get; set; }

        /// <summary>
        /// Get or set the JSON property holding the policy, example: B2C_1A_C2Sign_SignInStart.
        /// </summary>
        [JsonProperty("policy")]
        [JsonPropertyName("policy")]
        public string Policy { get; set; }

        /// <summary>
        /// Get or set the JSON property holding the hostname of the server, example: exactonline.nl.
        /// </summary>
        [JsonProperty("static")]
        [JsonPropertyName("static")]
        public string Static { get; set; }

        #endregion
    }
}
