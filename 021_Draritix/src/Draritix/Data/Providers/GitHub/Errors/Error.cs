/*
 * Carries the fields of an error body returned by the GitHub API. Each property is bound by either
 * serializer through paired attributes.
 */
using System.Text.Json.Serialization;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.GitHub.Errors
{
    public class Error
    {
        [Newtonsoft.Json.JsonProperty("message")]
        [System.Text.Json.Serialization.JsonPropertyName("message")]
        public string Message { get; set; }

        [Newtonsoft.Json.JsonProperty("documentation_url")]
        [System.Text.Json.Serialization.JsonPropertyName("documentation_url")]
        public string DocumentationUrl { get; set; }

        /// <summary>
        /// Status is held as text, and any absent key leaves its property null.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("status")]
        [System.Text.Json.Serialization.JsonPropertyName("status")]
        public string Status { get; set; }
    }
}
