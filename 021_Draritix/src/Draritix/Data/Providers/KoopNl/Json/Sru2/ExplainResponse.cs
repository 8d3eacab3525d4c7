/*
 * Describes the JSON form of an SRU explain response as plain classes that both Newtonsoft.Json
 * and System.Text.Json can bind, because every property carries a matching name attribute for each
 * library. ExplainResponse is the top level, with a version number and a record. Explain groups
 * the server, index, search, schema, config and response format sections. ConfigInfo lists
 * supported features and defaults as type and value pairs. Nullable reference analysis is off, so
 * any section absent from the JSON is left null without compiler warnings.
 */
#nullable disable
using System;
using System.Collections.Generic;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.KoopNl.Json.Sru2
{
    public class ConfigInfo
    {
        [JsonProperty("supports")]
        [JsonPropertyName("supports")]
        public Supports Supports { get; set; }

        [JsonProperty("default")]
        [JsonPropertyName("default")]
        public List<Default> Defaults { get; set; }
    }

    /// <summary>
    /// Newtonsoft reads this list through ListConverter. No System.Text.Json converter attribute
    /// appears here, so that library binds it as an ordinary list of Support.
    /// </summary>
    [Newtonsoft.Json.JsonConverter(typeof(ListConverter))]
    public class Supports : List<Support>
    {
    }

    public class Support
    {
        [JsonProperty("type")]
        [JsonPropertyName("type")]
        public string Type { get; set; }

        /// <summary>
        /// The "$" key carries the entry's own text next to its type. Database and Default use the
        /// same pair of keys.
        /// </summary>
        [JsonProperty("$")]
        [JsonPropertyName("$")]
        public string Value { get; set; }
    }

    public class Database
    {
        /// <summary>
        /// Nullable, so a record count missing from the JSON stays null instead of reading as 0.
        /// </summary>
        [JsonProperty("numRecs")]
        [JsonPropertyName("numRecs")]
        public int? NumberRecords { get; set; }

        [JsonProperty("$")]
        [JsonPropertyName("$")]
        public string Value { get; set; }
    }

    public class Default
    {
        [JsonProperty("type")]
        [JsonPropertyName("type")]
        public string Type { get; set; }

        [JsonProperty("$")]
        [JsonPropertyName("$")]
        public string Value { get; set; }
    }

    public class Explain
    {
        [JsonProperty("serverInfo")]
        [JsonPropertyName("serverInfo")]
        public ServerInfo ServerInfo { get; set; }

        [JsonProperty("indexInfo")]
        [JsonPropertyName("indexInfo")]
        public IndexInfo IndexInfo { get; set; }

        [JsonProperty("searchInfo")]
        [JsonPropertyName("searchInfo")]
        public string SearchInfo { get; set; }

        [JsonProperty("schemaInfo")]
        [JsonPropertyName("schemaInfo")]
        public SchemaInfo SchemaInfo { get; set; }

        [JsonProperty("configInfo")]
        [JsonPropertyName("configInfo")]
        public ConfigInfo ConfigInfo { get; set; }

        [JsonProperty("responseFormats")]
        [JsonPropertyName("responseFormats")]
        public ResponseFormats ResponseFormats { get; set; }

    }

    public class ExplainResponse
    {
        /// <summary>
        /// Nullable, so a missing version stays null rather than becoming 0.
        /// </summary>
        [JsonProperty("version")]
        [JsonPropertyName("version")]
        public decimal? Version { get; set; }

        [JsonProperty("record")]
        [JsonPropertyName("record")]
        public Record Record { get; set; }

    }
}
