using Newtonsoft.Json;
using System.Runtime.CompilerServices;

// ReSharper disable InconsistentNaming
namespace Draritix.Data.Providers.Postman
{
    /// <summary>
    /// Src is read as a plain string. Nothing here checks that the path exists or has the file type
    /// the comment names.
    /// </summary>
    public class CertificateKey : Base
    {

        /// <summary>
        /// Gets or sets the src
        /// Specifies the source of a /path/to/keystore. This must be of.pfx,.p12 type
        /// </summary>
        [JsonProperty("src")]
        [System.Text.Json.Serialization.JsonPropertyName("src")]
        public string Src { get; set; }
    }
}
// ReSharper restore InconsistentNaming
