/*
 * Holds one entry of an error response; Newtonsoft.Json maps the lowercase JSON keys field,
 * message and code onto these string properties, and leaves any property null when its key is
 * absent.
 */
using Newtonsoft.Json;

namespace Draritix.Data.Providers.GrippCrm.Errors {
    [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public class Error
    {
        /// <summary>
        /// Field.
        /// </summary>
        [JsonProperty("field")]
        public string Field { get; set; }

        /// <summary>
        /// Message.
        /// </summary>
        [JsonProperty("message")]
        public string Message { get; set; }

        /// <summary>
        /// Code.
        /// </summary>
        [JsonProperty("code")]
        public string Code { get; set; }
    }
}
