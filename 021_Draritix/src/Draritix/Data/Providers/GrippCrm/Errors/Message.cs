/*
 * Models an error response body: Newtonsoft.Json fills Description from the description key and
 * Errors with one Error per element of the errors array, leaving Errors null when that key is
 * missing.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.GrippCrm.Errors
{
    [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public class Message
    {
        /// <summary>
        /// Description.
        /// </summary>
        [JsonProperty("description")]
        public string Description { get; set; }

        /// <summary>
        /// Errors.
        /// </summary>
        [JsonProperty("errors")]
        public List<Error> Errors { get; set; }
    }
}
