/*
 * Holds a user's current status post: its Body, a parentId string and a link. Json.NET fills it
 * from the currentStatus key of Me.
 */
namespace Draritix.Data.Providers.Salesforce.Users
{
    using System.Reflection;

    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    [Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public class CurrentStatus
    {
        [JsonProperty("body")]
        public Body body { get; set; }

        [JsonProperty("parentId")]
        public string parentId { get; set; }

        [JsonProperty("url")]
        public string url { get; set; }
    }
}
