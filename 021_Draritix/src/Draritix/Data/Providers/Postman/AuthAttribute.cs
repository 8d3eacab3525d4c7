using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;

// ReSharper disable InconsistentNaming
namespace Draritix.Data.Providers.Postman
{
    /// <summary>
    /// Key is required only for Newtonsoft reads, where a missing or null "key" throws. Value is
    /// object because attribute values can be any JSON type, and Type describes that value.
    /// </summary>
    public class AuthAttribute : Base
    {

        /// <summary>
        /// Gets or sets the key
        /// </summary>
        [JsonProperty("key", Required = Required.Always)]
        [System.Text.Json.Serialization.JsonPropertyName("key")]
        [Required]
        public string Key { get; set; }


        /// <summary>
        /// Gets or sets the value
        /// Value of the attribute
        /// </summary>
        [JsonProperty("value")]
        [System.Text.Json.Serialization.JsonPropertyName("value")]
        public object Value { get; set; }


        /// <summary>
        /// Gets or sets the type
        /// Indicates the type of the attribute value
        /// </summary>
        [JsonProperty("type")]
        [System.Text.Json.Serialization.JsonPropertyName("type")]
        public string Type { get; set; }
    }
}
// ReSharper restore InconsistentNaming
