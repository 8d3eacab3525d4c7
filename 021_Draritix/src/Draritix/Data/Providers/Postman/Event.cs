using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.CompilerServices;

// ReSharper disable InconsistentNaming
namespace Draritix.Data.Providers.Postman
{
    /// <summary>
    /// Listen is enforced only under Newtonsoft, through Required.Always. System.Text.Json leaves
    /// it null when "listen" is absent. Disabled defaults to false when the key is missing.
    /// </summary>
    public class Event : Base
    {

        /// <summary>
        /// Gets or sets the id
        /// A unique, user defined identifier that can  be used to refer to this example from definitions,  and possibly from examples in the future (in case  this specification introduces the concept of reusable  components).
        /// </summary>
        [JsonProperty("id")]
        [System.Text.Json.Serialization.JsonPropertyName("id")]
        public string Id { get; set; }


        /// <summary>
        /// Gets or sets the listen
        /// </summary>
        [JsonProperty("listen", Required = Required.Always)]
        [System.Text.Json.Serialization.JsonPropertyName("listen")]
        [Required]
        public string Listen { get; set; }


        /// <summary>
        /// Gets or sets the script
        /// Represents a script that is executed by the Postman Sandbox.
        /// </summary>
        [JsonProperty("script")]
        [System.Text.Json.Serialization.JsonPropertyName("script")]
        public Script Script { get; set; }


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
            // For example, Listen "test" with Id "e1" gives "test (e1)". String concatenation
            // treats a null Listen as empty, giving " (e1)".
            if (!string.IsNullOrEmpty( Id )) return Listen + " (" + Id + ")";
            // Without an id the result is Listen alone, which may be null.
            return Listen;
        }
    }
}
// ReSharper restore InconsistentNaming
