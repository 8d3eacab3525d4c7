/*
 * Holds a user's photo links as two URL strings, plus photoVersionId typed as object so that
 * either a JSON null or a string deserializes. Json.NET fills it from the photo key of Me.
 */
namespace Draritix.Data.Providers.Salesforce.Users
{
    using System.Reflection;

    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    [Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public class Photo
    {
        [JsonProperty("largePhotoUrl")]
        public string largePhotoUrl { get; set; }

        [JsonProperty("photoVersionId")]
        public object photoVersionId { get; set; }

        [JsonProperty("smallPhotoUrl")]
        public string smallPhotoUrl { get; set; }
    }
}
