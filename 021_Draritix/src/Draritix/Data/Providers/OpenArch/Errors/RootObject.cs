/*
 * Models an error reply as an integer code and a description, each bound to the same snake_case
 * JSON key under both Newtonsoft.Json and System.Text.Json.
 */
using Newtonsoft.Json;

namespace Draritix.Data.Providers.OpenArch.Errors
{
    public class RootObject
    {
        [JsonProperty("error_code")]
        [System.Text.Json.Serialization.JsonPropertyName("error_code")]
        public int error_code { get; set; }

        [JsonProperty("error_description")]
        [System.Text.Json.Serialization.JsonPropertyName("error_description")]
        public string error_description { get; set; }

    }
}
