/*
 * Error response body that pairs a numeric version with the Diagnostics wrapper holding the
 * diagnostic.
 */
namespace Draritix.Data.Providers.KoopNl.Json.Errors
{
    public class SearchRetrieveResponse
    {
        [Newtonsoft.Json.JsonPropertyAttribute("version")]
        [System.Text.Json.Serialization.JsonPropertyName("version")]
        public decimal Version { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("diagnostics")]
        [System.Text.Json.Serialization.JsonPropertyName("diagnostics")]
        public Diagnostics Diagnostics { get; set; }
    }
}
