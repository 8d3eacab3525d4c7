/*
 * Summarizes one object in the object listing with its capability flags, its naming fields and a
 * Urls instance, which Json.NET fills for each element of the sobjects array of the RootObject in
 * this namespace. It repeats many of the flags from the per-object describe reply but has no field
 * list, so field details come from the RootObject of the Fields namespace.
 */
namespace Draritix.Data.Providers.Salesforce.Metadata.Objects
{
    using System.Reflection;

    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    [Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public class Sobject
    {
        [JsonProperty("activateable")]
        public bool activateable { get; set; }

        [JsonProperty("createable")]
        public bool createable { get; set; }

        [JsonProperty("custom")]
        public bool custom { get; set; }

        [JsonProperty("customSetting")]
        public bool customSetting { get; set; }

        [JsonProperty("deletable")]
        public bool deletable { get; set; }

        [JsonProperty("deprecatedAndHidden")]
        public bool deprecatedAndHidden { get; set; }

        [JsonProperty("feedEnabled")]
        public bool feedEnabled { get; set; }

        /// <summary>
        /// Typed as string here, while the Fields RootObject holds the same key as object. A JSON
        /// null leaves it null.
        /// </summary>
        [JsonProperty("keyPrefix")]
        public string keyPrefix { get; set; }

        [JsonProperty("label")]
        public string label { get; set; }

        [JsonProperty("labelPlural")]
        public string labelPlural { get; set; }

        [JsonProperty("layoutable")]
        public bool layoutable { get; set; }

        [JsonProperty("mergeable")]
        public bool mergeable { get; set; }

        [JsonProperty("mruEnabled")]
        public bool mruEnabled { get; set; }

        [JsonProperty("name")]
        public string name { get; set; }

        [JsonProperty("queryable")]
        public bool queryable { get; set; }

        [JsonProperty("replicateable")]
        public bool replicateable { get; set; }

        [JsonProperty("retrieveable")]
        public bool retrieveable { get; set; }

        [JsonProperty("searchable")]
        public bool searchable { get; set; }

        [JsonProperty("triggerable")]
        public bool triggerable { get; set; }

        [JsonProperty("undeletable")]
        public bool undeletable { get; set; }

        [JsonProperty("updateable")]
        public bool updateable { get; set; }

        /// <summary>
        /// Binds to the Urls class of the Objects namespace, which has ten more link properties
        /// than the Urls class in the Fields namespace.
        /// </summary>
        [JsonProperty("urls")]
        public Urls urls { get; set; }
    }
}
