/*
 * Models the JSON form of an SRU explain response. Root wraps explainResponse, and a Record pairs
 * a recordSchema with RecordData that holds the Explain. IndexInfo lists Sets and Indexes. Each
 * Index reaches its name through Map and then Name, and Name reads its text from the "$" key.
 * Flags and numbers are nullable, so a missing key stays null and is not read as false or zero.
 * Every property carries matching Newtonsoft and System.Text.Json names.
 */
using System;
using System.Collections.Generic;
using Draritix.Basics;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Draritix.Data.Providers.KoopNl.Json.Sru2 {
    /// <summary>
    /// One searchable index; its three bool? flags tell an absent key (null) apart from an explicit
    /// false.
    /// </summary>
    public class Index {
        [JsonProperty("id")]
        [System.Text.Json.Serialization.JsonPropertyName("id")]
        public string Id { get; set; }

        [JsonProperty("scan")]
        [System.Text.Json.Serialization.JsonPropertyName("scan")]
        public bool? Scan { get; set; }

        [JsonProperty("search")]
        [System.Text.Json.Serialization.JsonPropertyName("search")]
        public bool? Search { get; set; }

        [JsonProperty("sort")]
        [System.Text.Json.Serialization.JsonPropertyName("sort")]
        public bool? Sort { get; set; }

        [JsonProperty("title")]
        [System.Text.Json.Serialization.JsonPropertyName("title")]
        public string Title { get; set; }

        [JsonProperty("map")]
        [System.Text.Json.Serialization.JsonPropertyName("map")]
        public Map Map { get; set; }

        [JsonProperty("configInfo")]
        [System.Text.Json.Serialization.JsonPropertyName("configInfo")]
        public ConfigInfo ConfigInfo { get; set; }

        /// <summary>
        /// Returns Title unchanged, so an index without a title gives a null string.
        /// </summary>
        public override string ToString()
        {
            return this.Title;
        }

    }

    /// <summary>
    /// The JSON keys are singular ("set", "index") while the properties are plural lists; a missing
    /// key leaves the list null rather than empty.
    /// </summary>
    public class IndexInfo {
        [JsonProperty("set")]
        [System.Text.Json.Serialization.JsonPropertyName("set")]
        public List<Set> Sets { get; set; }

        [JsonProperty("index")]
        [System.Text.Json.Serialization.JsonPropertyName("index")]
        public List<Index> Indexes { get; set; }
    }

    /// <summary>
    /// Map only wraps the Name that identifies the index.
    /// </summary>
    public class Map {
        [JsonProperty("name")]
        [System.Text.Json.Serialization.JsonPropertyName("name")]
        public Name Name { get; set; }
    }

    /// <summary>
    /// Set holds the "set" attribute, and Value takes the element text stored under the "$" key.
    /// </summary>
    public class Name {
        [JsonProperty("set")]
        [System.Text.Json.Serialization.JsonPropertyName("set")]
        public string Set { get; set; }

        [JsonProperty("$")]
        [System.Text.Json.Serialization.JsonPropertyName("$")]
        public string Value { get; set; }
    }

    /// <summary>
    /// RecordSchema is kept as a plain string; the payload lives in RecordData.
    /// </summary>
    public class Record {
        [JsonProperty("recordSchema")]
        [System.Text.Json.Serialization.JsonPropertyName("recordSchema")]
        public string RecordSchema { get; set; }

        [JsonProperty("recordData")]
        [System.Text.Json.Serialization.JsonPropertyName("recordData")]
        public RecordData RecordData { get; set; }
    }

    public class RecordData {
        [JsonProperty("explain")]
        [System.Text.Json.Serialization.JsonPropertyName("explain")]
        public Explain Explain { get; set; }
    }

    /// <summary>
    /// The "URI" key is upper case; under default System.Text.Json settings, names match
    /// case-sensitively, so "uri" would not fill this property.
    /// </summary>
    public class ResponseFormat {
        [JsonProperty("nameString")]
        [System.Text.Json.Serialization.JsonPropertyName("nameString")]
        public string NameString { get; set; }

        [JsonProperty("URI")]
        [System.Text.Json.Serialization.JsonPropertyName("URI")]
        public string URI { get; set; }

        [JsonProperty("mediaType")]
        [System.Text.Json.Serialization.JsonPropertyName("mediaType")]
        public string MediaType { get; set; }
    }

    public class ResponseFormats {
        [JsonProperty("responseFormat")]
        [System.Text.Json.Serialization.JsonPropertyName("responseFormat")]
        public List<ResponseFormat> ResponseFormat { get; set; }
    }

    /// <summary>
    /// Shares its name with the Root in the Errors namespace; the two are told apart only by
    /// namespace, so files that import both need qualified names.
    /// </summary>
    public class Root {
        [JsonProperty("explainResponse")]
        [System.Text.Json.Serialization.JsonPropertyName("explainResponse")]
        public ExplainResponse ExplainResponse { get; set; }
    }

    /// <summary>
    /// Describes one record schema the server offers; Retrieve and Sort are nullable for the same
    /// absent-key reason as in Index.
    /// </summary>
    public class Schema {
        [JsonProperty("identifier")]
        [System.Text.Json.Serialization.JsonPropertyName("identifier")]
        public string Identifier { get; set; }

        [JsonProperty("location")]
        [System.Text.Json.Serialization.JsonPropertyName("location")]
        public string Location { get; set; }

        [JsonProperty("name")]
        [System.Text.Json.Serialization.JsonPropertyName("name")]
        public string Name { get; set; }

        [JsonProperty("retrieve")]
        [System.Text.Json.Serialization.JsonPropertyName("retrieve")]
        public bool? Retrieve { get; set; }

        [JsonProperty("sort")]
        [System.Text.Json.Serialization.JsonPropertyName("sort")]
        public bool? Sort { get; set; }

        [JsonProperty("title")]
        [System.Text.Json.Serialization.JsonPropertyName("title")]
        public string Title { get; set; }
    }

    /// <summary>
    /// The JSON key "schema" fills a list, so several schemas can appear under it.
    /// </summary>
    public class SchemaInfo {
        [JsonProperty("schema")]
        [System.Text.Json.Serialization.JsonPropertyName("schema")]
        public List<Schema> Schemas { get; set; }
    }

    /// <summary>
    /// Version and Port are int?, so a missing key leaves them null instead of 0.
    /// </summary>
    public class ServerInfo {
        [JsonProperty("protocol")]
        [System.Text.Json.Serialization.JsonPropertyName("protocol")]
        public string Protocol { get; set; }

        [JsonProperty("version")]
        [System.Text.Json.Serialization.JsonPropertyName("version")]
        public int? Version { get; set; }

        [JsonProperty("host")]
        [System.Text.Json.Serialization.JsonPropertyName("host")]
        public string Host { get; set; }

        [JsonProperty("port")]
        [System.Text.Json.Serialization.JsonPropertyName("port")]
        public int? Port { get; set; }

        [JsonProperty("database")]
        [System.Text.Json.Serialization.JsonPropertyName("database")]
        public Database Database { get; set; }
    }

    /// <summary>
    /// A named set that the index Name entries can point to through their Set value.
    /// </summary>
    public class Set {
        [JsonProperty("identifier")]
        [System.Text.Json.Serialization.JsonPropertyName("identifier")]
        public string Identifier { get; set; }

        [JsonProperty("name")]
        [System.Text.Json.Serialization.JsonPropertyName("name")]
        public string Name { get; set; }
    }
}
