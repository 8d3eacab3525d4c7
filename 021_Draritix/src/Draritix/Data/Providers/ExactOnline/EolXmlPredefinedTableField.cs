/*
 * Holds the description of one field of a predefined table as a plain settable record: its table
 * and field names, a .NET and a database type name, an XPath and XML type, a label, size limits,
 * documentation and nullability. Each property carries both a Newtonsoft JsonProperty and a
 * System.Text.Json JsonPropertyName with the same key, so either serializer reads and writes
 * identical JSON.
 */
namespace Draritix.Data.Providers.ExactOnline
{
    using Newtonsoft.Json;

    public class EolXmlPredefinedTableField
    {
        [JsonProperty("TableFullQualifiedName")]
        [System.Text.Json.Serialization.JsonPropertyName("TableFullQualifiedName")]
        public string TableFullQualifiedName { get; set; }

        [JsonProperty("Name")]
        [System.Text.Json.Serialization.JsonPropertyName("Name")]
        public string Name { get; set; }

        [JsonProperty("DotnetDataType")]
        [System.Text.Json.Serialization.JsonPropertyName("DotnetDataType")]
        public string DotnetDataType { get; set; }

        [JsonProperty("DatabaseDataType")]
        [System.Text.Json.Serialization.JsonPropertyName("DatabaseDataType")]
        public string DatabaseDataType { get; set; }

        [JsonProperty("XPath")]
        [System.Text.Json.Serialization.JsonPropertyName("XPath")]
        public string XPath { get; set; }

        [JsonProperty("XmlType")]
        [System.Text.Json.Serialization.JsonPropertyName("XmlType")]
        public string XmlType { get; set; }

        [JsonProperty("LabelSingular")]
        [System.Text.Json.Serialization.JsonPropertyName("LabelSingular")]
        public string LabelSingular { get; set; }

        /// <summary>
        /// MaxLength, Scale and Precision are nullable shorts, so a missing or null JSON value
        /// leaves null, which stays distinct from 0.
        /// </summary>
        [JsonProperty("MaxLength")]
        [System.Text.Json.Serialization.JsonPropertyName("MaxLength")]
        public short? MaxLength { get; set; }

        [JsonProperty("Scale")]
        [System.Text.Json.Serialization.JsonPropertyName("Scale")]
        public short? Scale { get; set; }

        [JsonProperty("Precision")]
        [System.Text.Json.Serialization.JsonPropertyName("Precision")]
        public short? Precision { get; set; }

        [JsonProperty("Documentation")]
        [System.Text.Json.Serialization.JsonPropertyName("Documentation")]
        public string Documentation { get; set; }

        /// <summary>
        /// Null here means the value was not given, which is not the same as false.
        /// </summary>
        [JsonProperty("Nullable")]
        [System.Text.Json.Serialization.JsonPropertyName("Nullable")]
        public bool? Nullable { get; set; }
    }
}
