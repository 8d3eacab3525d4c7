using System.Text.Json.Serialization;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.ExactOnline.EolAzureAdB2CSettings
{
    // https://docs.microsoft.com/en-au/azure/active-directory-b2c/customize-ui-with-html
    public class Locale
    {
        #region Public Properties

        /// <summary>
        /// Get or set the language.
        /// </summary>
        [JsonProperty("lang")]
        [JsonPropertyName("lang")]
        public string Lang { get; set; }

        #endregion
    }
}
