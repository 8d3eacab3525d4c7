using Newtonsoft.Json;
using System.Reflection;

namespace Draritix.Data.Providers.TeamleaderOrbitRegular.Errors
{
    /// <summary>
    /// The error structure returned by the Teamleader Orbit API.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true, Feature = "renaming")]
    public class Error
    {
        /// <summary>
        /// The error message.
        /// </summary>
        [JsonProperty("MSG")]
        public string MessageText { get; set; }

        /// <summary>
        /// The error number.
        /// </summary>
        [JsonProperty("err")]
        public long? ErrorNumber { get; set; }
    }
}
