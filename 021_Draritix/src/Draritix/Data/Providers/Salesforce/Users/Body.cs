/*
 * Holds the body of a status post. Its message segments are kept as untyped list entries and its
 * text as object, so both accept null or any JSON token.
 */
namespace Draritix.Data.Providers.Salesforce.Users
{
    using System.Collections.Generic;
    using System.Reflection;

    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    [Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public class Body
    {
        [JsonProperty("messageSegments")]
        public List<object> messageSegments { get; set; }

        [JsonProperty("text")]
        public object text { get; set; }
    }
}
