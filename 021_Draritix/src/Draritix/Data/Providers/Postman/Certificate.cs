using Newtonsoft.Json;
using System.Runtime.CompilerServices;

// ReSharper disable InconsistentNaming
namespace Draritix.Data.Providers.Postman
{
    /// <summary>
    /// Every property is optional and may be null after a read. Key and Cert are nested objects
    /// rather than strings, and Matches is an array of patterns kept as plain strings.
    /// </summary>
    public class Certificate : Base
    {

        /// <summary>
        /// Gets or sets the name
        /// </summary>
        [JsonProperty("name")]
        [System.Text.Json.Serialization.JsonPropertyName("name")]
        public string Name { get; set; }


        /// <summary>
        /// Gets or sets the matches
        /// </summary>
        [JsonProperty("matches")]
        [System.Text.Json.Serialization.JsonPropertyName("matches")]
        public string[] Matches { get; set; }


        /// <summary>
        /// Gets or sets the key
        /// </summary>
        [JsonProperty("key")]
        [System.Text.Json.Serialization.JsonPropertyName("key")]
        public CertificateKey Key { get; set; }


        /// <summary>
        /// Gets or sets the cert
        /// </summary>
        [JsonProperty("cert")]
        [System.Text.Json.Serialization.JsonPropertyName("cert")]
        public CertificateCert Cert { get; set; }


        /// <summary>
        /// Gets or sets the passphrase
        /// Specifies the passphrase to use for the certificate
        /// </summary>
        [JsonProperty("passphrase")]
        [System.Text.Json.Serialization.JsonPropertyName("passphrase")]
        public string Passphrase { get; set; }
    }
}
// ReSharper restore InconsistentNaming
