/*
 * Maps one error diagnostic, made of a uri string and a message string. Diagnostics wraps it under
 * the "diagnostic" key.
 */
namespace Draritix.Data.Providers.KoopNl.Json.Errors
{
    public class Diagnostic
    {
        [Newtonsoft.Json.JsonPropertyAttribute("uri")]
        [System.Text.Json.Serialization.JsonPropertyName("uri")]
        public string Uri { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("message")]
        [System.Text.Json.Serialization.JsonPropertyName("message")]
        public string Message { get; set; }
    }

    public class Diagnostics
    {
        /// <summary>
        /// This is a single object rather than a list, so the response carries one diagnostic per
        /// Diagnostics wrapper.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("diagnostic")]
        [System.Text.Json.Serialization.JsonPropertyName("diagnostic")]
        public Diagnostic Diagnostic { get; set; }
    }
}
