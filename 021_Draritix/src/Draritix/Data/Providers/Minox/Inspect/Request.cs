/*
 * Wraps a single token string, serialized under the "token" key by either Newtonsoft or
 * System.Text.Json.
 */
using Newtonsoft.Json;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.Minox.Inspect
{
    /// <summary>
    /// Class Request.
    /// </summary>
    public class Request
    {
        [System.Text.Json.Serialization.JsonPropertyName("token")]
        [JsonProperty("token")]
        public string Token { get; set; }
    }
}
