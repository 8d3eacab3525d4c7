/*
 * Describes one field of an object's metadata as Json.NET fills it from a JSON field entry. Each
 * property is bound to the key named in its JsonProperty attribute, so renaming a C# property does
 * not change the mapping. A key that is absent from the JSON leaves the property at its default of
 * false, 0 or null. Instances are created as the elements of the fields list in the RootObject of
 * this namespace.
 */
namespace Draritix.Data.Providers.Salesforce.Metadata.Fields
{
    using System.Collections.Generic;
    using System.Reflection;

    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    [Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public class Field
    {
        [JsonProperty("aggregatable")]
        public bool aggregatable { get; set; }

        [JsonProperty("autoNumber")]
        public bool autoNumber { get; set; }

        /// <summary>
        /// This is a non-nullable int, so a JSON null or a number outside the int range makes
        /// Json.NET throw instead of storing a value.
        /// </summary>
        [JsonProperty("byteLength")]
        public int byteLength { get; set; }

        [JsonProperty("calculated")]
        public bool calculated { get; set; }

        /// <summary>
        /// Typed as object, so with default settings Json.NET stores a JSON string as a string, a
        /// nested object as a JObject and null as null. Callers must test the runtime type before
        /// they use the value.
        /// </summary>
        [JsonProperty("calculatedFormula")]
        public object calculatedFormula { get; set; }

        [JsonProperty("cascadeDelete")]
        public bool cascadeDelete { get; set; }

        [JsonProperty("caseSensitive")]
        public bool caseSensitive { get; set; }

        [JsonProperty("controllerName")]
        public object controllerName { get; set; }

        [JsonProperty("createable")]
        public bool createable { get; set; }

        [JsonProperty("custom")]
        public bool custom { get; set; }

        /// <summary>
        /// Also typed as object, so a default can arrive as a string, a number or a boolean and
        /// keeps its JSON kind, with integers boxed as long.
        /// </summary>
        [JsonProperty("defaultValue")]
        public object defaultValue { get; set; }

        [JsonProperty("defaultValueFormula")]
        public object defaultValueFormula { get; set; }

        [JsonProperty("defaultedOnCreate")]
        public bool defaultedOnCreate { get; set; }

        [JsonProperty("dependentPicklist")]
        public bool dependentPicklist { get; set; }

        [JsonProperty("deprecatedAndHidden")]
        public bool deprecatedAndHidden { get; set; }

        [JsonProperty("digits")]
        public int digits { get; set; }

        [JsonProperty("displayLocationInDecimal")]
        public bool displayLocationInDecimal { get; set; }

        [JsonProperty("encrypted")]
        public bool encrypted { get; set; }

        [JsonProperty("externalId")]
        public bool externalId { get; set; }

        [JsonProperty("extraTypeInfo")]
        public object extraTypeInfo { get; set; }

        [JsonProperty("filterable")]
        public bool filterable { get; set; }

        [JsonProperty("filteredLookupInfo")]
        public object filteredLookupInfo { get; set; }

        [JsonProperty("groupable")]
        public bool groupable { get; set; }

        [JsonProperty("highScaleNumber")]
        public bool highScaleNumber { get; set; }

        [JsonProperty("htmlFormatted")]
        public bool htmlFormatted { get; set; }

        [JsonProperty("idLookup")]
        public bool idLookup { get; set; }

        [JsonProperty("inlineHelpText")]
        public object inlineHelpText { get; set; }

        [JsonProperty("label")]
        public string label { get; set; }

        /// <summary>
        /// The properties length, digits, precision and scale are plain ints, so an absent key
        /// reads as 0 and cannot be told apart from an explicit 0.
        /// </summary>
        [JsonProperty("length")]
        public int length { get; set; }

        [JsonProperty("mask")]
        public object mask { get; set; }

        [JsonProperty("maskType")]
        public object maskType { get; set; }

        [JsonProperty("name")]
        public string name { get; set; }

        [JsonProperty("nameField")]
        public bool nameField { get; set; }

        [JsonProperty("namePointing")]
        public bool namePointing { get; set; }

        [JsonProperty("nillable")]
        public bool nillable { get; set; }

        [JsonProperty("permissionable")]
        public bool permissionable { get; set; }

        /// <summary>
        /// The elements are kept untyped, so each picklist entry that is a JSON object arrives as a
        /// JObject. The list is null, not empty, when the key is missing.
        /// </summary>
        [JsonProperty("picklistValues")]
        public List<object> picklistValues { get; set; }

        [JsonProperty("precision")]
        public int precision { get; set; }

        [JsonProperty("queryByDistance")]
        public bool queryByDistance { get; set; }

        [JsonProperty("referenceTargetField")]
        public object referenceTargetField { get; set; }

        /// <summary>
        /// Uses the same untyped list shape: a JSON array of names yields boxed strings, and an
        /// empty array yields an empty list rather than null.
        /// </summary>
        [JsonProperty("referenceTo")]
        public List<object> referenceTo { get; set; }

        [JsonProperty("relationshipName")]
        public string relationshipName { get; set; }

        [JsonProperty("relationshipOrder")]
        public object relationshipOrder { get; set; }

        [JsonProperty("restrictedDelete")]
        public bool restrictedDelete { get; set; }

        [JsonProperty("restrictedPicklist")]
        public bool restrictedPicklist { get; set; }

        [JsonProperty("scale")]
        public int scale { get; set; }

        [JsonProperty("soapType")]
        public string soapType { get; set; }

        [JsonProperty("sortable")]
        public bool sortable { get; set; }

        [JsonProperty("type")]
        public string type { get; set; }

        [JsonProperty("unique")]
        public bool unique { get; set; }

        [JsonProperty("updateable")]
        public bool updateable { get; set; }

        [JsonProperty("writeRequiresMasterRead")]
        public bool writeRequiresMasterRead { get; set; }
    }
}
