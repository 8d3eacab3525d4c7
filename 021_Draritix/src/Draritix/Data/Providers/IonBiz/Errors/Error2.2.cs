using Newtonsoft.Json;

namespace Draritix.Data.Providers.IonBiz.Errors
{
    /// <summary>
    /// Provider specific exceptions for the API.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true, Feature = "renaming")]
    public class Error2
    {
        /// <summary>
        /// Required error container.
        /// </summary>
        [JsonProperty("error")]
        public Error2Container Error { get; set; }
    }
}
