/*
 * Holds one field entry of a JSON metadata description as a plain bag of mutable auto-properties
 * that Newtonsoft.Json fills on reading and writes back out. Every property carries a JsonProperty
 * attribute that names its exact JSON key. Renaming a C# property therefore leaves the wire format
 * unchanged as long as its attribute stays. There is no logic or validation: values land as the
 * JSON gives them, and absent keys keep the CLR defaults.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.Salesforce.Metadata.Fields
{
    /// <summary>
    /// The class declares no constructor, so Newtonsoft.Json creates it through the implicit
    /// parameterless one and then sets each matched property. Under default settings, JSON keys
    /// that match no attribute are ignored.
    /// </summary>
    public class Field
    {
        /// <summary>
        /// A bool property reads false when its key is missing. A JSON null for any bool makes
        /// Newtonsoft.Json throw, because bool is not nullable.
        /// </summary>
        [JsonProperty("aggregatable")]
        public bool aggregatable
        {
            get;
            set;
        }
        [JsonProperty("autoNumber")]
        public bool autoNumber
        {
            get;
            set;
        }

        /// <summary>
        /// An int property defaults to 0 when its key is absent, so a missing byteLength looks the
        /// same as a real 0. A JSON null here throws, as with the bools.
        /// </summary>
        [JsonProperty("byteLength")]
        public int byteLength
        {
            get;
            set;
        }

        [JsonProperty("calculated")]
        public bool calculated
        {
            get;
            set;
        }

        /// <summary>
        /// Properties typed object take whatever the JSON holds: null, a boxed primitive (whole
        /// numbers arrive as long), or a JObject or JArray for nested data. Callers must test the
        /// runtime type before casting.
        /// </summary>
        [JsonProperty("calculatedFormula")]
        public object calculatedFormula
        {
            get;
            set;
        }

        [JsonProperty("cascadeDelete")]
        public bool cascadeDelete
        {
            get;
            set;
        }

        [JsonProperty("caseSensitive")]
        public bool caseSensitive
        {
            get;
            set;
        }

        [JsonProperty("controllerName")]
        public object controllerName
        {
            get;
            set;
        }

        [JsonProperty("createable")]
        public bool createable
        {
            get;
            set;
        }

        [JsonProperty("custom")]
        public bool custom
        {
            get;
            set;
        }

        [JsonProperty("defaultValue")]
        public object defaultValue
        {
            get;
            set;
        }

        [JsonProperty("defaultValueFormula")]
        public object defaultValueFormula
        {
            get;
            set;
        }

        [JsonProperty("defaultedOnCreate")]
        public bool defaultedOnCreate
        {
            get;
            set;
        }

        [JsonProperty("dependentPicklist")]
        public bool dependentPicklist
        {
            get;
            set;
        }

        [JsonProperty("deprecatedAndHidden")]
        public bool deprecatedAndHidden
        {
            get;
            set;
        }

        [JsonProperty("digits")]
        public int digits
        {
            get;
            set;
        }

        [JsonProperty("displayLocationInDecimal")]
        public bool displayLocationInDecimal
        {
            get;
            set;
        }

        [JsonProperty("encrypted")]
        public bool encrypted
        {
            get;
            set;
        }

        [JsonProperty("externalId")]
        public bool externalId
        {
            get;
            set;
        }

        [JsonProperty("extraTypeInfo")]
        public object extraTypeInfo
        {
            get;
            set;
        }

        [JsonProperty("filterable")]
        public bool filterable
        {
            get;
            set;
        }

        [JsonProperty("filteredLookupInfo")]
        public object filteredLookupInfo
        {
            get;
            set;
        }

        [JsonProperty("groupable")]
        public bool groupable
        {
            get;
            set;
        }

        [JsonProperty("highScaleNumber")]
        public bool highScaleNumber
        {
            get;
            set;
        }

        [JsonProperty("htmlFormatted")]
        public bool htmlFormatted
        {
            get;
            set;
        }

        [JsonProperty("idLookup")]
        public bool idLookup
        {
            get;
            set;
        }

        [JsonProperty("inlineHelpText")]
        public object inlineHelpText
        {
            get;
            set;
        }

        /// <summary>
        /// String properties stay null when the key is missing or null, unlike the bool and int
        /// ones, so code that reads label must handle null.
        /// </summary>
        [JsonProperty("label")]
        public string label
        {
            get;
            set;
        }

        [JsonProperty("length")]
        public int length
        {
            get;
            set;
        }

        [JsonProperty("mask")]
        public object mask
        {
            get;
            set;
        }

        [JsonProperty("maskType")]
        public object maskType
        {
            get;
            set;
        }

        /// <summary>
        /// Nothing here requires name to be present; an entry without it deserializes with name
        /// null.
        /// </summary>
        [JsonProperty("name")]
        public string name
        {
            get;
            set;
        }

        [JsonProperty("nameField")]
        public bool nameField
        {
            get;
            set;
        }

        [JsonProperty("namePointing")]
        public bool namePointing
        {
            get;
            set;
        }

        [JsonProperty("nillable")]
        public bool nillable
        {
            get;
            set;
        }

        [JsonProperty("permissionable")]
        public bool permissionable
        {
            get;
            set;
        }

        /// <summary>
        /// A missing key leaves picklistValues null, while an empty JSON array gives an empty list.
        /// Each element is typed as described for the single object properties.
        /// </summary>
        [JsonProperty("picklistValues")]
        public List<object> picklistValues
        {
            get;
            set;
        }

        [JsonProperty("precision")]
        public int precision
        {
            get;
            set;
        }

        [JsonProperty("queryByDistance")]
        public bool queryByDistance
        {
            get;
            set;
        }

        [JsonProperty("referenceTargetField")]
        public object referenceTargetField
        {
            get;
            set;
        }

        /// <summary>
        /// Elements arrive as objects even when they are plain JSON strings, so each one needs a
        /// cast or ToString to be read as text.
        /// </summary>
        [JsonProperty("referenceTo")]
        public List<object> referenceTo
        {
            get;
            set;
        }

        [JsonProperty("relationshipName")]
        public string relationshipName
        {
            get;
            set;
        }

        [JsonProperty("relationshipOrder")]
        public object relationshipOrder
        {
            get;
            set;
        }

        [JsonProperty("restrictedDelete")]
        public bool restrictedDelete
        {
            get;
            set;
        }

        [JsonProperty("restrictedPicklist")]
        public bool restrictedPicklist
        {
            get;
            set;
        }

        [JsonProperty("scale")]
        public int scale
        {
            get;
            set;
        }

        [JsonProperty("soapType")]
        public string soapType
        {
            get;
            set;
        }

        [JsonProperty("sortable")]
        public bool sortable
        {
            get;
            set;
        }

        /// <summary>
        /// type and soapType are plain strings, not enums, so an unexpected value is kept verbatim
        /// and does not fail deserialization.
        /// </summary>
        [JsonProperty("type")]
        public string type
        {
            get;
            set;
        }

        [JsonProperty("unique")]
        public bool unique
        {
            get;
            set;
        }

        [JsonProperty("updateable")]
        public bool updateable
        {
            get;
            set;
        }

        /// <summary>
        /// On serialization every property is written under its attribute name, nulls included,
        /// unless the serializer settings say otherwise.
        /// </summary>
        [JsonProperty("writeRequiresMasterRead")]
        public bool writeRequiresMasterRead
        {
            get;
            set;
        }

    }
}
