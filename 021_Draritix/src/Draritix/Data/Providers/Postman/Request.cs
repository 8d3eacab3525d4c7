using Newtonsoft.Json;

using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;

// ReSharper disable InconsistentNaming
namespace Draritix.Data.Providers.Postman
{
    /// <summary>
    /// UrlJsonConverter is a Newtonsoft attribute, so only Newtonsoft reads go through it.
    /// System.Text.Json binds "url" straight onto Url. Every property is optional here, so any of
    /// them can be null after a read.
    /// </summary>
    public class Request : Base
    {

        /// <summary>
        /// Gets or sets the url
        /// Represents a request URL.
        /// </summary>
        [JsonProperty("url")]
        [System.Text.Json.Serialization.JsonPropertyName("url")]
        [JsonConverter(typeof(UrlJsonConverter))]
        public Url Url { get; set; }


        /// <summary>
        /// Gets or sets the auth
        /// Represents the authentication method to use for all requests in a collection, folder, or request.
        /// </summary>
        [JsonProperty("auth")]
        [System.Text.Json.Serialization.JsonPropertyName("auth")]
        public Auth Auth { get; set; }


        /// <summary>
        /// Gets or sets the proxy
        /// Represents a configuration for a proxy.
        /// </summary>
        [JsonProperty("proxy")]
        [System.Text.Json.Serialization.JsonPropertyName("proxy")]
        public ProxyConfig Proxy { get; set; }


        /// <summary>
        /// Gets or sets the certificate
        /// Represents a client certificate configuration.
        /// </summary>
        [JsonProperty("certificate")]
        [System.Text.Json.Serialization.JsonPropertyName("certificate")]
        public Certificate Certificate { get; set; }


        /// <summary>
        /// Gets or sets the method
        /// </summary>
        [JsonProperty("method")]
        [System.Text.Json.Serialization.JsonPropertyName("method")]
        public string Method { get; set; }


        /// <summary>
        /// Gets or sets the description
        /// A representation of the interface between HTTP method and context.
        /// </summary>
        [JsonProperty("description")]
        [System.Text.Json.Serialization.JsonPropertyName("description")]
        public Description Description { get; set; }


        /// <summary>
        /// Gets or sets the header
        /// Represents a single HTTP Header
        /// </summary>
        [JsonProperty("header")]
        [System.Text.Json.Serialization.JsonPropertyName("header")]
        public HeaderList Headers { get; set; }


        /// <summary>
        /// Gets or sets the body
        /// </summary>
        [JsonProperty("body")]
        [System.Text.Json.Serialization.JsonPropertyName("body")]
        public Body Body { get; set; }


        /// <summary>
        /// Converts this instance to a string.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString( )
        {
            return $"{Url} ({Method})";
        }
    }
}
// ReSharper restore InconsistentNaming
