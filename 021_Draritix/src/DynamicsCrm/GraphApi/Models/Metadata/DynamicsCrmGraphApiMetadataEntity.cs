/*
 * Shapes a JSON object description. RootObject carries a name, an id and a Metadata block, and
 * that block lists fields (name, description and type text), a type string and a map of
 * connections. Paired attributes bind the keys for both Newtonsoft.Json and System.Text.Json, so
 * either library reads the same document.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

using System.Text.Json.Serialization;

namespace DynamicsCrm.GraphApi.Models.Metadata
{
    public class Metadata
    {
        [Newtonsoft.Json.JsonProperty("fields")]
        [System.Text.Json.Serialization.JsonPropertyName("fields")]
        public List<Field> fields { get; set; }

        [Newtonsoft.Json.JsonProperty("type")]
        [System.Text.Json.Serialization.JsonPropertyName("type")]
        public string type { get; set; }

        /// <summary>
        /// Each member of the "connections" JSON object becomes one dictionary entry, mapping the
        /// member name to its string value.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("connections")]
        [System.Text.Json.Serialization.JsonPropertyName("connections")]
        public Dictionary<string, string> connections { get; set; }
    }

    public class RootObject
    {
        [Newtonsoft.Json.JsonProperty("name")]
        [System.Text.Json.Serialization.JsonPropertyName("name")]
        public string name { get; set; }

        [Newtonsoft.Json.JsonProperty("metadata")]
        [System.Text.Json.Serialization.JsonPropertyName("metadata")]
        public Metadata metadata { get; set; }

        [Newtonsoft.Json.JsonProperty("id")]
        [System.Text.Json.Serialization.JsonPropertyName("id")]
        public string id { get; set; }
    }

    public class Field
    {
        [Newtonsoft.Json.JsonProperty("name")]
        [System.Text.Json.Serialization.JsonPropertyName("name")]
        public string name { get; set; }

        [Newtonsoft.Json.JsonProperty("description")]
        [System.Text.Json.Serialization.JsonPropertyName("description")]
        public string description { get; set; }

        /// <summary>
        /// The field type is held as plain text and is not mapped to any enumeration.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("type")]
        [System.Text.Json.Serialization.JsonPropertyName("type")]
        public string type { get; set; }
    }
}
