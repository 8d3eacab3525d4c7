#pragma warning disable

namespace Draritix.Data.Providers.ExactOnline.EolAzureAdB2CSettings
{
    /// <summary>
    /// Locale
    /// </summary>
    public class Locale
    {
        /// <summary>
        /// Gets or Sets Lang
        /// </summary>
        [Newtonsoft.Json.JsonProperty("lang")]
        [System.Text.Json.Serialization.JsonPropertyName("lang")]
        public string Lang { get; set; }
    }
}
