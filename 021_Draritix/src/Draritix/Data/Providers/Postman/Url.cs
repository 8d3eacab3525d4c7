using Draritix.Basics;

using Newtonsoft.Json;

using System;
using System.Linq;
using System.Runtime.CompilerServices;

// ReSharper disable InconsistentNaming
namespace Draritix.Data.Providers.Postman
{
    /// <summary>
    /// Several members are optional, so any of them may be null after a read. Host uses
    /// StringToArrayOfStringJsonConverter only under Newtonsoft, because that attribute is
    /// Newtonsoft's.
    /// </summary>
    public class Url : Base
    {

        /// <summary>
        /// Gets or sets the raw
        /// Represents a request URL.
        /// </summary>
        [JsonProperty("raw")]
        [System.Text.Json.Serialization.JsonPropertyName("raw")]
        public string Raw { get; set; }


        /// <summary>
        /// Gets or sets the protocol
        /// </summary>
        [JsonProperty("protocol")]
        [System.Text.Json.Serialization.JsonPropertyName("protocol")]
        public string Protocol { get; set; }


        /// <summary>
        /// Gets or sets the host
        /// </summary>
        [JsonProperty("host")]
        [System.Text.Json.Serialization.JsonPropertyName("host")]
        [JsonConverter(typeof(StringToArrayOfStringJsonConverter))]
        public string[] Host { get; set; }


        /// <summary>
        /// Gets or sets the path
        /// Represents an array of path elements, with  individual variables.
        /// </summary>
        [JsonProperty("path")]
        [System.Text.Json.Serialization.JsonPropertyName("path")]
        public UrlPathList Path { get; set; }


        /// <summary>
        /// Gets or sets the port
        /// </summary>
        [JsonProperty("port")]
        [System.Text.Json.Serialization.JsonPropertyName("port")]
        public string Port { get; set; }


        /// <summary>
        /// Gets or sets the query
        /// </summary>
        [JsonProperty("query")]
        [System.Text.Json.Serialization.JsonPropertyName("query")]
        public Query Queries { get; set; }


        /// <summary>
        /// Gets or sets the hash
        /// Represents the fragment that is accessed from a url  on the browser.
        /// </summary>
        [JsonProperty("hash")]
        [System.Text.Json.Serialization.JsonPropertyName("hash")]
        public string Hash { get; set; }


        /// <summary>
        /// Gets or sets the variable
        /// </summary>
        [JsonProperty("variable")]
        [System.Text.Json.Serialization.JsonPropertyName("variable")]
        public VariableList Variable { get; set; }

        /// <summary>
        /// Converts this instance to a string.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString( )
        {
            // Raw wins outright whenever it is non-empty. The parts below are used only when it is
            // absent.
            if (!string.IsNullOrEmpty( Raw ))
                return Raw;

            var result =
                new UriBuilder();

            // An empty array keeps the default host of "localhost".
            if (Host is { } &&
                Host.Any())
                result.Host = StringifyFormat.JoinNull(".", Host);

            // UriBuilder rejects a scheme name that is not valid by throwing ArgumentException, so
            // an odd Protocol value makes ToString throw.
            if (!string.IsNullOrEmpty( Protocol ))
                result.Scheme = Protocol;

            // The builder writes the fragment after a "#".
            if (!string.IsNullOrEmpty( Hash ))
                result.Fragment = Hash;

            // Path, Port, Queries and Variable do not reach this string. Only the host, scheme and
            // fragment differ from the defaults.
            return result.ToString();
        }
    }
}
// ReSharper restore InconsistentNaming
