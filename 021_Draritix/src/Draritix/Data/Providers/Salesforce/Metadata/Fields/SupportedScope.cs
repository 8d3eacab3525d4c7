/*
 * Holds one supported scope, a display label and a name, which Json.NET creates for each element
 * of RootObject.supportedScopes in this namespace.
 */
namespace Draritix.Data.Providers.Salesforce.Metadata.Fields
{
    using System.Reflection;

    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    [Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public class SupportedScope
    {
        [JsonProperty("label")]
        public string label { get; set; }

        [JsonProperty("name")]
        public string name { get; set; }
    }
}
