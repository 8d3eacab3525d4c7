using System.Text.Json.Serialization;
using Draritix.Basics;
using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models
{
    /// <summary>
    /// The country a user logged on from, as determined from the client address at the end of a successful log-on.
    /// </summary>
    [JsonDocumentation("The country a user logged on from, as determined from the client address at the end of a successful log-on.", Title = "Log-On Country", AvailableSince = "27.1")]
    public class LogOnCountryModel
    {
        /// <summary>
        /// Two-letter ISO 3166 code of the country of the client address.
        /// </summary>
        [JsonDocumentation("Two-letter ISO 3166 code of the country of the client address.", Example = "NL", Label = "Country Code", AvailableSince = "27.1")]
        [JsonProperty("CountryIsoCode")]
        [JsonPropertyName("CountryIsoCode")]
        public string CountryIsoCode { get; set; }

        /// <summary>
        /// Name of the country of the client address, as shown to the user.
        /// </summary>
        [JsonDocumentation("Name of the country of the client address, as shown to the user.", Example = "Netherlands", Label = "Country", AvailableSince = "27.1")]
        [JsonProperty("CountryName")]
        [JsonPropertyName("CountryName")]
        public string CountryName { get; set; }

        /// <summary>
        /// Full name of the .NET type of this object, <c>Draritix.Cloud.Shared.Models.LogOnCountryModel</c>, which tells a reader what shape the JSON has.
        /// </summary>
        [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.LogOnCountryModel, which tells a reader what shape the JSON has.", Example = "Draritix.Cloud.Shared.Models.LogOnCountryModel", AvailableSince = "27.1")]
        [JsonProperty(nameof(MetadataType))]
        [JsonPropertyName(nameof(MetadataType))]
        public string MetadataType { get; } = typeof(LogOnCountryModel).FullName;
    }
}
