/*
 * Holds the link strings of one listed object, which Json.NET maps from the urls key of Sobject.
 * It adds ten keys to the four in the Urls class of the Fields namespace. Every key is optional,
 * so any link missing from the reply stays null.
 */
namespace Draritix.Data.Providers.Salesforce.Metadata.Objects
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

        /// <summary>
        /// The keys from here onward do not exist in the Fields Urls class. A reply that omits any
        /// of them leaves the property null, so check for null before building a request from it.
        /// </summary>
        [JsonProperty("compactLayouts")]
        public string compactLayouts { get; set; }

        [JsonProperty("approvalLayouts")]
        public string approvalLayouts { get; set; }

        [JsonProperty("listviews")]
        public string listviews { get; set; }

        [JsonProperty("quickActions")]
        public string quickActions { get; set; }

        [JsonProperty("layouts")]
        public string layouts { get; set; }

        [JsonProperty("caseArticleSuggestions")]
        public string caseArticleSuggestions { get; set; }

        [JsonProperty("caseRowArticleSuggestions")]
        public string caseRowArticleSuggestions { get; set; }

        [JsonProperty("push")]
        public string push { get; set; }

        [JsonProperty("namedLayouts")]
        public string namedLayouts { get; set; }

        [JsonProperty("passwordUtilities")]
        public string passwordUtilities { get; set; }
    }
}
