/*
 * Models the current user's profile JSON by composing Address, ChatterActivity, ChatterInfluence,
 * CurrentStatus, FollowingCounts, a list of PhoneNumber and Photo into one graph that Json.NET
 * builds in a single pass. Scalar strings map one to one, and nested JSON objects become instances
 * of those classes. A key missing from the reply leaves its property null, or 0 and false for the
 * value types.
 */
namespace Draritix.Data.Providers.Salesforce.Users
{
    using System.Collections.Generic;
    using System.Reflection;

    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    [Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public class Me
    {
        [JsonProperty("aboutMe")]
        public string aboutMe { get; set; }

        [JsonProperty("address")]
        public Address address { get; set; }

        [JsonProperty("chatterActivity")]
        public ChatterActivity chatterActivity { get; set; }

        [JsonProperty("chatterInfluence")]
        public ChatterInfluence chatterInfluence { get; set; }

        [JsonProperty("companyName")]
        public string companyName { get; set; }

        [JsonProperty("currentStatus")]
        public CurrentStatus currentStatus { get; set; }

        [JsonProperty("email")]
        public string email { get; set; }

        [JsonProperty("firstName")]
        public string firstName { get; set; }

        /// <summary>
        /// Both followersCount and groupCount are plain ints, so a JSON null in either one makes
        /// deserialization throw rather than yield 0.
        /// </summary>
        [JsonProperty("followersCount")]
        public int followersCount { get; set; }

        [JsonProperty("followingCounts")]
        public FollowingCounts followingCounts { get; set; }

        [JsonProperty("groupCount")]
        public int groupCount { get; set; }

        [JsonProperty("id")]
        public string id { get; set; }

        [JsonProperty("isActive")]
        public bool isActive { get; set; }

        [JsonProperty("isChatterGuest")]
        public bool isChatterGuest { get; set; }

        [JsonProperty("lastName")]
        public string lastName { get; set; }

        [JsonProperty("managerId")]
        public string managerId { get; set; }

        [JsonProperty("managerName")]
        public string managerName { get; set; }

        /// <summary>
        /// Typed as object, so whatever the JSON holds here is kept without a dedicated class,
        /// including a nested object stored as a JObject.
        /// </summary>
        [JsonProperty("mySubscription")]
        public object mySubscription { get; set; }

        [JsonProperty("name")]
        public string name { get; set; }

        /// <summary>
        /// Each element becomes a PhoneNumber whose ToString gives a one-line form. The list is
        /// null when the key is missing and empty for an empty array.
        /// </summary>
        [JsonProperty("phoneNumbers")]
        public List<PhoneNumber> phoneNumbers { get; set; }

        [JsonProperty("photo")]
        public Photo photo { get; set; }

        [JsonProperty("title")]
        public string title { get; set; }

        [JsonProperty("type")]
        public string type { get; set; }

        [JsonProperty("url")]
        public string url { get; set; }

        [JsonProperty("username")]
        public string username { get; set; }
    }
}
