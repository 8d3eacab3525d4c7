using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;

// ReSharper disable InconsistentNaming
namespace Draritix.Data.Providers.Postman
{
    /// <summary>
    /// Holds one attribute list for each supported method, named after its JSON key, and Type says
    /// which list applies. Nothing here checks that the list matching Type is present, or that only
    /// one list is set. The "type" rule is enforced only by Newtonsoft: Required.Always throws when
    /// the key is missing or null. System.Text.Json does not act on the DataAnnotations [Required],
    /// so a System.Text.Json read leaves Type null when the key is absent.
    /// </summary>
    public class Auth : Base
    {

        /// <summary>
        /// Gets or sets the type
        /// Represents the authentication method to use for all requests in a collection, folder, or request.
        /// </summary>
        [JsonProperty("type", Required = Required.Always)]
        [System.Text.Json.Serialization.JsonPropertyName("type")]
        [Required]
        public string Type { get; set; }


        /// <summary>
        /// Gets or sets the noauth
        /// Represents any config attributes for the respective authentication methods.
        /// </summary>
        [JsonProperty("noauth")]
        [System.Text.Json.Serialization.JsonPropertyName("noauth")]
        public AuthAttributeList NoAuth { get; set; }


        /// <summary>
        /// Gets or sets the apikey
        /// Represents any config attributes for the respective authentication methods.
        /// </summary>
        [JsonProperty("apikey")]
        [System.Text.Json.Serialization.JsonPropertyName("apikey")]
        public AuthAttributeList ApiKey { get; set; }


        /// <summary>
        /// Gets or sets the awsv4
        /// Represents any config attributes for the respective authentication methods.
        /// </summary>
        [JsonProperty("awsv4")]
        [System.Text.Json.Serialization.JsonPropertyName("awsv4")]
        public AuthAttributeList AwsV4 { get; set; }


        /// <summary>
        /// Gets or sets the basic
        /// Represents any config attributes for the respective authentication methods.
        /// </summary>
        [JsonProperty("basic")]
        [System.Text.Json.Serialization.JsonPropertyName("basic")]
        public AuthAttributeList Basic { get; set; }


        /// <summary>
        /// Gets or sets the bearer
        /// Represents any config attributes for the respective authentication methods.
        /// </summary>
        [JsonProperty("bearer")]
        [System.Text.Json.Serialization.JsonPropertyName("bearer")]
        public AuthAttributeList Bearer { get; set; }


        /// <summary>
        /// Gets or sets the digest
        /// Represents any config attributes for the respective authentication methods.
        /// </summary>
        [JsonProperty("digest")]
        [System.Text.Json.Serialization.JsonPropertyName("digest")]
        public AuthAttributeList Digest { get; set; }


        /// <summary>
        /// Gets or sets the edgegrid
        /// Represents any config attributes for the respective authentication methods.
        /// </summary>
        [JsonProperty("edgegrid")]
        [System.Text.Json.Serialization.JsonPropertyName("edgegrid")]
        public AuthAttributeList EdgeGrid { get; set; }


        /// <summary>
        /// Gets or sets the hawk
        /// Represents any config attributes for the respective authentication methods.
        /// </summary>
        [JsonProperty("hawk")]
        [System.Text.Json.Serialization.JsonPropertyName("hawk")]
        public AuthAttributeList Hawk { get; set; }


        /// <summary>
        /// Gets or sets the ntlm
        /// Represents any config attributes for the respective authentication methods.
        /// </summary>
        [JsonProperty("ntlm")]
        [System.Text.Json.Serialization.JsonPropertyName("ntlm")]
        public AuthAttributeList Ntlm { get; set; }


        /// <summary>
        /// Gets or sets the oauth1
        /// Represents any config attributes for the respective authentication methods.
        /// </summary>
        [JsonProperty("oauth1")]
        [System.Text.Json.Serialization.JsonPropertyName("oauth1")]
        public AuthAttributeList OAuth1 { get; set; }


        /// <summary>
        /// Gets or sets the oauth2
        /// Represents any config attributes for the respective authentication methods.
        /// </summary>
        [JsonProperty("oauth2")]
        [System.Text.Json.Serialization.JsonPropertyName("oauth2")]
        public AuthAttributeList OAuth2 { get; set; }

        /// <summary>
        /// Converts this instance to a string.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString( )
        {
            // The summary is the method name alone, for example "bearer". It is null for an
            // instance built in code or read without a "type" key.
            return Type;
        }
    }
}
// ReSharper restore InconsistentNaming
