using System.Text.Json.Serialization;
using Draritix.Basics;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;

namespace Draritix.Web.Core.TestEndpoint;

/// <summary>
/// Whether a diagnostic endpoint of the web application is served.
/// </summary>
[JsonDocumentation("Whether a diagnostic endpoint of the web application is served.", AvailableSince = "24.0", Title = "Diagnostic Endpoint Settings")]
public class BasicTestEndpointConfig
{
    /// <summary>
    /// Whether the endpoint is served, when <c>true</c>, or not, when <c>false</c>.
    /// </summary>
    [JsonDocumentation("Whether the endpoint is served. When false, the endpoint is not available.", AvailableSince = "24.0"), ConfigurationKeyName(nameof(Enable))]
    [JsonProperty(nameof(Enable))]
    [JsonPropertyName(nameof(Enable))]
    public bool Enable { get; set; }
}
