/*
 * Models the top-level JSON of one object's describe reply. It carries the object's capability
 * flags together with its list of Field entries, its supported scopes and its Urls. Json.NET fills
 * the whole graph in one pass and creates a Field, SupportedScope or Urls instance for each nested
 * JSON object. The class shares its name with RootObject in the Objects namespace, so code that
 * uses both must qualify one of them.
 */
namespace Draritix.Data.Providers.Salesforce.Metadata.Fields
{
    using System.Collections.Generic;
    using System.Reflection;

    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    [Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public class RootObject
    {
        [JsonProperty("actionOverrides")]
        public List<object> actionOverrides { get; set; }

        [JsonProperty("activateable")]
        public bool activateable { get; set; }

        [JsonProperty("childRelationships")]
        public List<object> childRelationships { get; set; }

        [JsonProperty("compactLayoutable")]
        public bool compactLayoutable { get; set; }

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
        /// Each JSON element becomes a Field. A missing key leaves the list null, so check for null
        /// before iterating.
        /// </summary>
        [JsonProperty("fields")]
        public List<Field> fields { get; set; }

        /// <summary>
        /// Typed as object rather than string, so both a JSON null and a string value deserialize
        /// without error. Sobject in the Objects namespace types the same key as string.
        /// </summary>
        [JsonProperty("keyPrefix")]
        public object keyPrefix { get; set; }

        [JsonProperty("label")]
        public string label { get; set; }

        [JsonProperty("labelPlural")]
        public string labelPlural { get; set; }

        [JsonProperty("layoutable")]
        public bool layoutable { get; set; }

        /// <summary>
        /// Both listviewable and lookupLayoutable are typed as object, so a JSON null is accepted
        /// here where a bool property would reject it.
        /// </summary>
        [JsonProperty("listviewable")]
        public object listviewable { get; set; }

        [JsonProperty("lookupLayoutable")]
        public object lookupLayoutable { get; set; }

        [JsonProperty("mergeable")]
        public bool mergeable { get; set; }

        [JsonProperty("mruEnabled")]
        public bool mruEnabled { get; set; }

        [JsonProperty("name")]
        public string name { get; set; }

        [JsonProperty("namedLayoutInfos")]
        public List<object> namedLayoutInfos { get; set; }

        [JsonProperty("networkScopeFieldName")]
        public object networkScopeFieldName { get; set; }

        [JsonProperty("queryable")]
        public bool queryable { get; set; }

        [JsonProperty("recordTypeInfos")]
        public List<object> recordTypeInfos { get; set; }

        [JsonProperty("replicateable")]
        public bool replicateable { get; set; }

        [JsonProperty("retrieveable")]
        public bool retrieveable { get; set; }

        [JsonProperty("searchLayoutable")]
        public bool searchLayoutable { get; set; }

        [JsonProperty("searchable")]
        public bool searchable { get; set; }

        [JsonProperty("supportedScopes")]
        public List<SupportedScope> supportedScopes { get; set; }

        [JsonProperty("triggerable")]
        public bool triggerable { get; set; }

        [JsonProperty("undeletable")]
        public bool undeletable { get; set; }

        [JsonProperty("updateable")]
        public bool updateable { get; set; }

        /// <summary>
        /// Resolves to the Urls class of this namespace, which has four link properties, not to the
        /// longer Urls class in the Objects namespace.
        /// </summary>
        [JsonProperty("urls")]
        public Urls urls { get; set; }
    }
}
