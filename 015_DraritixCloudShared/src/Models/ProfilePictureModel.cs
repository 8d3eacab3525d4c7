using System.Text.Json.Serialization;
using Draritix.Basics;
using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models
{
    /// <summary>
    /// A user's profile picture, its binary image data.
    /// </summary>
    [JsonDocumentation("A user's profile picture, its binary image data.", Title = "Profile Picture", AvailableSince = "20.0")]
    public class ProfilePictureModel
    {
        /// <summary>
        /// Binary image data of the profile picture.
        /// </summary>
        [JsonDocumentation("Binary image data of the profile picture.", AvailableSince = "20.0")]
        [JsonProperty(nameof(PictureData))]
        [JsonPropertyName(nameof(PictureData))]
        public byte[] PictureData { get; set; }

        /// <summary>
        /// Full name of the .NET type of this object, <c>Draritix.Cloud.Shared.Models.ProfilePictureModel</c>, which tells a reader what shape the JSON has.
        /// </summary>
        [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.ProfilePictureModel, which tells a reader what shape the JSON has.", Example = "Draritix.Cloud.Shared.Models.ProfilePictureModel", AvailableSince = "24.0")]
        [JsonProperty(nameof(MetadataType))]
        [JsonPropertyName(nameof(MetadataType))]
        public string MetadataType { get; } = typeof(ProfilePictureModel).FullName;
    }
}
