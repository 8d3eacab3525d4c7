/*
 * Binds an error body whose "errors" key is a list of strings; if the key is absent, Errors stays
 * null.
 */
namespace Draritix.Data.Providers.Knack.Errors
{
    using System.Collections.Generic;

    public class Message2
    {
        [Newtonsoft.Json.JsonPropertyAttribute("errors")]
        [System.Text.Json.Serialization.JsonPropertyName("errors")]
        public List<string> Errors { get; set; }
    }
}
