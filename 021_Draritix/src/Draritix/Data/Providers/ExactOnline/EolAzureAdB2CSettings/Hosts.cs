#pragma warning disable

namespace Draritix.Data.Providers.ExactOnline.EolAzureAdB2CSettings
{
    /// <summary>
    /// Hosts
    /// </summary>
    public class Hosts
    {
        /// <summary>
        /// Gets or Sets Tenant
        /// </summary>
        [Newtonsoft.Json.JsonProperty("tenant")]
        [System.Text.Json.Serialization.JsonPropertyName("tenant")]
        public string Tenant { get; set; }

        /// <summary>
        /// Gets or Sets Policy
        /// </summary>
        [Newtonsoft.Json.JsonProperty("policy")]
        [System.Text.Json.Serialization.JsonPropertyName("policy")]
        public string Policy { get; set; }

        /// <summary>
        /// Gets or Sets Static
        /// </summary>
        [Newtonsoft.Json.JsonProperty("static")]
        [System.Text.Json.Serialization.JsonPropertyName("static")]
        public string Static { get; set; }
    }
}
