using Newtonsoft.Json;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.Odoo.Errors
{
    /// <summary>
    /// Error object.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true, Feature = "renaming")]
    public class Error
    {
        /// <summary>
        /// Text of the message with information about the error.
        /// </summary>
        [JsonPropertyAttribute("message")]
        [JsonPropertyName("message")]
        public string Message { get; set; }

        /// <summary>
        /// Field on which the message applies to.
        /// </summary>
        [JsonPropertyAttribute("field")]
        [JsonPropertyName("field")]
        public string Field { get; set; }
    }

    /// <summary>
    /// Message with errors.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true, Feature = "renaming")]
    public class Message
    {
        /// <summary>
        /// Errors.
        /// </summary>
        [JsonPropertyAttribute("errors")]
        [JsonPropertyName("errors")]
        public List<Error> Errors { get; set; }
    }
}
