/*
 * Holds a postal address from the user profile JSON. Only country is typed string. The city,
 * state, street and zip properties are typed object, so a null or any other JSON token in them
 * does not fail deserialization.
 */
namespace Draritix.Data.Providers.Salesforce.Users
{
    using System.Reflection;

    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    [Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public class Address
    {
        [JsonProperty("city")]
        public object city { get; set; }

        [JsonProperty("country")]
        public string country { get; set; }

        [JsonProperty("state")]
        public object state { get; set; }

        [JsonProperty("street")]
        public object street { get; set; }

        [JsonProperty("zip")]
        public object zip { get; set; }
    }
}
