using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.Nasa.Errors
{
    /// <summary>
    /// Shape of an error reply body. The lower-case names mirror the JSON keys, and each property
    /// carries both attributes so Newtonsoft.Json and System.Text.Json bind the same names.
    /// </summary>
    [SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Models equal to actual data model.")]
    public class Error
    {
        [JsonProperty("code")]
        [JsonPropertyName("code")]  // In .NET 5.0 and up the Text.Json replaces the Newtonsoft library.
        public string code { get; set; }

        [JsonProperty("msg")]
        [JsonPropertyName("msg")]  // In .NET 5.0 and up the Text.Json replaces the Newtonsoft library.
        public string msg { get; set; }

        [JsonProperty("service_version")]
        [JsonPropertyName("service_version")]  // In .NET 5.0 and up the Text.Json replaces the Newtonsoft library.
        public string service_version { get; set; }
    }
}
