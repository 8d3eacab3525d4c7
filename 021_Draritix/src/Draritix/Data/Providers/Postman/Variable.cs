using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;

// ReSharper disable InconsistentNaming
namespace Draritix.Data.Providers.Postman
{
    /// <summary>
    /// Value is typed object, so it keeps any JSON type: a JToken or primitive under Newtonsoft, a
    /// JsonElement under System.Text.Json. The summary prints it through its own ToString.
    /// </summary>
    public class Variable : Base
    {

        /// <summary>
        /// Gets or sets the id
        /// A variable ID is a unique user-defined identifier that  can be used to reference this variable elsewhere.
        /// </summary>
        [JsonProperty("id")]
        [System.Text.Json.Serialization.JsonPropertyName("id")]
        public string Id { get; set; }


        /// <summary>
        /// Gets or sets the key
        /// </summary>
        [JsonProperty("key")]
        [System.Text.Json.Serialization.JsonPropertyName("key")]
        public string Key { get; set; }


        /// <summary>
        /// Gets or sets the value
        /// </summary>
        [JsonProperty("value")]
        [System.Text.Json.Serialization.JsonPropertyName("value")]
        public object Value { get; set; }


        /// <summary>
        /// Gets or sets the type
        /// </summary>
        [JsonProperty("type")]
        [System.Text.Json.Serialization.JsonPropertyName("type")]
        public string Type { get; set; }


        /// <summary>
        /// Gets or sets the name
        /// </summary>
        [JsonProperty("name")]
        [System.Text.Json.Serialization.JsonPropertyName("name")]
        public string Name { get; set; }


        /// <summary>
        /// Gets or sets the description
        /// </summary>
        [JsonProperty("description")]
        [System.Text.Json.Serialization.JsonPropertyName("description")]
        public Description Description { get; set; }


        /// <summary>
        /// Gets or sets the system
        /// </summary>
        [JsonProperty("system")]
        [System.Text.Json.Serialization.JsonPropertyName("system")]
        public bool System { get; set; }


        /// <summary>
        /// Gets or sets the disabled
        /// </summary>
        [JsonProperty("disabled")]
        [System.Text.Json.Serialization.JsonPropertyName("disabled")]
        public bool Disabled { get; set; }

        /// <summary>
        /// Converts this instance to a string.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString( )
        {
            // Precedence is Key with Id, then Key, then Name. For example, Key "token", Value
            // "abc", Id "v1" gives "token=abc (v1)". A null Value prints as empty: "token=".
            if (!string.IsNullOrEmpty( Key ) &&
                !string.IsNullOrEmpty( Id )
            )
                return $"{Key}={Value} ({Id})";

            // An Id without a Key never appears in the summary.
            if (!string.IsNullOrEmpty( Key ))
                return $"{Key}={Value}";

            // Name stands in only when Key is empty, and its Id is not shown.
            if (!string.IsNullOrEmpty( Name ))
                return $"{Name}={Value}";

            // Null when neither Key nor Name is set, even if Id or Value are present.
            return null;
        }
    }
}
// ReSharper restore InconsistentNaming
