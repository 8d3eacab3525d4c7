/*
 * Holds three follow counts as ints. Nothing here checks that total equals people plus records;
 * each property stores whatever the JSON carries, and an absent key reads as 0.
 */
namespace Draritix.Data.Providers.Salesforce.Users
{
    using System.Reflection;

    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    [Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public class FollowingCounts
    {
        [JsonProperty("people")]
        public int people { get; set; }

        [JsonProperty("records")]
        public int records { get; set; }

        [JsonProperty("total")]
        public int total { get; set; }
    }
}
