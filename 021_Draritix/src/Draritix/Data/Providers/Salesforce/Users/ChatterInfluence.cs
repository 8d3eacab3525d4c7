/*
 * Holds an influence ranking in two fields: percentile stays as the raw JSON string, and rank is
 * an int that reads 0 when the key is absent.
 */
namespace Draritix.Data.Providers.Salesforce.Users
{
    using System.Reflection;

    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    [Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public class ChatterInfluence
    {
        [JsonProperty("percentile")]
        public string percentile { get; set; }

        [JsonProperty("rank")]
        public int rank { get; set; }
    }
}
