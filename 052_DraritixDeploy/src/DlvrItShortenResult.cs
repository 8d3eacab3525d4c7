/*
 * Holds one JSON result of a URL shortening request: a status plus the long and short addresses,
 * mapped to their JSON property names.
 */
using System.Runtime.CompilerServices;
using Draritix.Deploy;
using Newtonsoft.Json;
using System.Reflection;

namespace Draritix.Deploy
{
    [System.Reflection.ObfuscationAttribute(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public class DlvrItShortenResult
    {
        [JsonProperty(PropertyName = "status")]
        public string Status { get; set; }

        [JsonProperty(PropertyName = "long")]
        public string LongUrl { get; set; }

        [JsonProperty(PropertyName = "short")]
        public string ShortUrl { get; set; }

        /// <summary>
        /// Get-only and set to this class's full type name, so it is written out with the data
        /// fields on serialization.
        /// </summary>
        [JsonProperty("MetadataType")]
        public string MetadataType { get; } = typeof(DlvrItShortenResult).FullName;
    }
}
