/*
 * Holds the four link strings of one object's describe reply, which Json.NET maps from the urls
 * key of RootObject. Any link absent from the JSON stays null, and each string is stored exactly
 * as given, without being resolved against a base address.
 */
namespace Draritix.Data.Providers.Salesforce.Metadata.Fields
{
    using System.Reflection;

    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    [Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public class Urls
    {
        [JsonProperty("rowTemplate")]
        public string rowTemplate { get; set; }

        [JsonProperty("defaultValues")]
        public string defaultValues { get; set; }

        [JsonProperty("describe")]
        public string describe { get; set; }

        [JsonProperty("sobject")]
        public string sobject { get; set; }
    }
}
