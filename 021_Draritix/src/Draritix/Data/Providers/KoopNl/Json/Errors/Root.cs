/*
 * Top level of the KoopNl error JSON, where the whole body sits under the "searchRetrieveResponse"
 * key.
 */
namespace Draritix.Data.Providers.KoopNl.Json.Errors
{
    public class Root
    {
        [Newtonsoft.Json.JsonPropertyAttribute("searchRetrieveResponse")]
        [System.Text.Json.Serialization.JsonPropertyName("searchRetrieveResponse")]
        public SearchRetrieveResponse SearchRetrieveResponse { get; set; }
    }
}
