using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;

// ReSharper disable InconsistentNaming
namespace Draritix.Data.Providers.Postman
{
    public class ProxyConfig : Base
    {

        /// <summary>
        /// Gets or sets the match. Default value is <c>"http+https://*/*"</c>.
        /// </summary>
        [JsonProperty("match")]
        [System.Text.Json.Serialization.JsonPropertyName("match")]
        public string Match { get; set; } = "http+https://*/*";


        /// <summary>
        /// Gets or sets the host
        /// </summary>
        [JsonProperty("host")]
        [System.Text.Json.Serialization.JsonPropertyName("host")]
        public string Host { get; set; }


        /// <summary>
        /// Gets or sets the port. Default value is <c>(int)8080</c>.
        /// </summary>
        [JsonProperty("port")]
        [System.Text.Json.Serialization.JsonPropertyName("port")]
        public int Port { get; set; } = 8080;


        /// <summary>
        /// Gets or sets the tunnel
        /// </summary>
        [JsonProperty("tunnel")]
        [System.Text.Json.Serialization.JsonPropertyName("tunnel")]
        public bool Tunnel { get; set; }


        /// <summary>
        /// Gets or sets the disabled
        /// </summary>
        [JsonProperty("disabled")]
        [System.Text.Json.Serialization.JsonPropertyName("disabled")]
        public bool Disabled { get; set; }
    }
}
// ReSharper restore InconsistentNaming
