/*
 * Maps the JSON result of a dlvr.it post for one account, binding the short keys id, msg and
 * status to descriptive property names.
 */
using Newtonsoft.Json;

using System.Reflection;

namespace Draritix.Deploy
{
    /// <summary>
    /// Result of delivery of post.
    /// </summary>
    [Obfuscation(ApplyToMembers = true, Exclude = true, Feature = "renaming")]
    public class DlvrItPostResult
    {
        [JsonProperty(PropertyName = "id")]
        public string AccountId { get; set; }
        
        [JsonProperty(PropertyName = "msg")]
        public string ExecutionResultMessage { get; set; }
        
        [JsonProperty(PropertyName = "status")]
        public string Status { get; set; }
        
        /// <summary>
        /// Get-only and set to the type's full name, so serialised output names its type.
        /// </summary>
        [JsonProperty("MetadataType")]
        public string MetadataType { get; } = typeof(DlvrItPostResult).FullName;
    }
}
