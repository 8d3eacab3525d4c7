/*
 * Holds one error entry, a message and an error code, which Json.NET fills from a JSON error reply
 * through the key names given in its attributes.
 */
namespace Draritix.Data.Providers.Salesforce.Errors
{
    using System.Reflection;

    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    [Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public class Error
    {
        [JsonProperty("message")]
        public string message { get; set; }

        [JsonProperty("errorCode")]
        public string errorCode { get; set; }
    }
}
