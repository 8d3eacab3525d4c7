/*
 * Maps the explain response JSON into a tree of plain classes. Root holds an ExplainResponse, and
 * a Record carries its schema string plus RecordData, which wraps an Explain. IndexInfo lists the
 * Set entries and the Index entries. Each Index carries capability flags, a title, a Map whose
 * Name holds a set string and a "$" value, and config info. SchemaInfo, ServerInfo and
 * ResponseFormats describe the schemas, the host, port and database, and the response formats.
 * Every property carries both serializer attributes, so Newtonsoft.Json and System.Text.Json bind
 * the same keys.
 */
using System.Collections.Generic;

namespace Draritix.Data.Providers.KoopNl.Json.Sru2
{
    public class Index
    {
        [Newtonsoft.Json.JsonPropertyAttribute("id")]
        [System.Text.Json.Serialization.JsonPropertyName("id")]
        public string Id { get; set; }

        /// <summary>
        /// Scan, Search and Sort are nullable, so an absent key gives null rather than false, and a
        /// caller must test for true, e.g. Search == true.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("scan")]
        [System.Text.Json.Serialization.JsonPropertyName("scan")]
        public bool? Scan { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("search")]
        [System.Text.Json.Serialization.JsonPropertyName("search")]
        public bool? Search { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("sort")]
        [System.Text.Json.Serialization.JsonPropertyName("sort")]
        public bool? Sort { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("title")]
        [System.Text.Json.Serialization.JsonPropertyName("title")]
        public string Title { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("map")]
        [System.Text.Json.Serialization.JsonPropertyName("map")]
        public Map Map { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("configInfo")]
        [System.Text.Json.Serialization.JsonPropertyName("configInfo")]
        public ConfigInfo ConfigInfo { get; set; }

        /// <summary>
        /// Lists and debug views show the index by its title; this returns null when the "title"
        /// key was missing.
        /// </summary>
        public override string ToString()
        {
            return Title;
        }
    }

    public class IndexInfo
    {
        /// <summary>
        /// The singular JSON key "set" binds to the plural list Sets, so the key must hold a JSON
        /// array.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("set")]
        [System.Text.Json.Serialization.JsonPropertyName("set")]
        public List<Set> Sets { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("index")]
        [System.Text.Json.Serialization.JsonPropertyName("index")]
        public List<Index> Indexes { get; set; }
    }

    public class Map
    {
        [Newtonsoft.Json.JsonPropertyAttribute("name")]
        [System.Text.Json.Serialization.JsonPropertyName("name")]
        public Name Name { get; set; }
    }

    public class Name
    {
        [Newtonsoft.Json.JsonPropertyAttribute("set")]
        [System.Text.Json.Serialization.JsonPropertyName("set")]
        public string Set { get; set; }

        /// <summary>
        /// Value is bound from the literal key "$", which no C# identifier can spell, so this
        /// attribute mapping is the only thing linking the two.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("$")]
        [System.Text.Json.Serialization.JsonPropertyName("$")]
        public string Value { get; set; }
    }

    public class Record
    {
        /// <summary>
        /// RecordSchema is kept as a string, and RecordData is always read in the Explain shape by
        /// these classes.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("recordSchema")]
        [System.Text.Json.Serialization.JsonPropertyName("recordSchema")]
        public string RecordSchema { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("recordData")]
        [System.Text.Json.Serialization.JsonPropertyName("recordData")]
        public RecordData RecordData { get; set; }
    }

    public class RecordData
    {
        [Newtonsoft.Json.JsonPropertyAttribute("explain")]
        [System.Text.Json.Serialization.JsonPropertyName("explain")]
        public Explain Explain { get; set; }
    }

    public class ResponseFormat
    {
        [Newtonsoft.Json.JsonPropertyAttribute("nameString")]
        [System.Text.Json.Serialization.JsonPropertyName("nameString")]
        public string NameString { get; set; }

        /// <summary>
        /// Unlike the camelCase keys around it, this key is the upper-case "URI"; the attributes
        /// pin that exact spelling for both serializers.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("URI")]
        [System.Text.Json.Serialization.JsonPropertyName("URI")]
        public string URI { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("mediaType")]
        [System.Text.Json.Serialization.JsonPropertyName("mediaType")]
        public string MediaType { get; set; }
    }

    public class ResponseFormats
    {
        /// <summary>
        /// The property keeps the singular name of its JSON key but holds a list of formats.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("responseFormat")]
        [System.Text.Json.Serialization.JsonPropertyName("responseFormat")]
        public List<ResponseFormat> ResponseFormat { get; set; }
    }

    /// <summary>
    /// This Root is the entry point for explain responses, while the Errors namespace has its own
    /// Root. Code that imports both namespaces must qualify which one it means.
    /// </summary>
    public class Root
    {
        [Newtonsoft.Json.JsonPropertyAttribute("explainResponse")]
        [System.Text.Json.Serialization.JsonPropertyName("explainResponse")]
        public ExplainResponse ExplainResponse { get; set; }
    }

    public class Schema
    {
        [Newtonsoft.Json.JsonPropertyAttribute("identifier")]
        [System.Text.Json.Serialization.JsonPropertyName("identifier")]
        public string Identifier { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("location")]
        [System.Text.Json.Serialization.JsonPropertyName("location")]
        public string Location { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("name")]
        [System.Text.Json.Serialization.JsonPropertyName("name")]
        public string Name { get; set; }

        /// <summary>
        /// Retrieve and Sort are nullable like the Index flags, so null means the key was absent
        /// rather than false.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("retrieve")]
        [System.Text.Json.Serialization.JsonPropertyName("retrieve")]
        public bool? Retrieve { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("sort")]
        [System.Text.Json.Serialization.JsonPropertyName("sort")]
        public bool? Sort { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("title")]
        [System.Text.Json.Serialization.JsonPropertyName("title")]
        public string Title { get; set; }
    }

    public class SchemaInfo
    {
        /// <summary>
        /// The singular "schema" key fills the Schemas list.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("schema")]
        [System.Text.Json.Serialization.JsonPropertyName("schema")]
        public List<Schema> Schemas { get; set; }
    }

    public class ServerInfo
    {
        [Newtonsoft.Json.JsonPropertyAttribute("protocol")]
        [System.Text.Json.Serialization.JsonPropertyName("protocol")]
        public string Protocol { get; set; }

        /// <summary>
        /// This version is a whole number, unlike the decimal version in the error response.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("version")]
        [System.Text.Json.Serialization.JsonPropertyName("version")]
        public int? Version { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("host")]
        [System.Text.Json.Serialization.JsonPropertyName("host")]
        public string Host { get; set; }

        /// <summary>
        /// Port is nullable, so it stays null when the response omits it.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("port")]
        [System.Text.Json.Serialization.JsonPropertyName("port")]
        public int? Port { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("database")]
        [System.Text.Json.Serialization.JsonPropertyName("database")]
        public Database Database { get; set; }
    }

    /// <summary>
    /// Name.Set in an index map is only a string; none of these classes link it to a Set entry, so
    /// any lookup must match it by hand.
    /// </summary>
    public class Set
    {
        [Newtonsoft.Json.JsonPropertyAttribute("identifier")]
        [System.Text.Json.Serialization.JsonPropertyName("identifier")]
        public string Identifier { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("name")]
        [System.Text.Json.Serialization.JsonPropertyName("name")]
        public string Name { get; set; }
    }
}
