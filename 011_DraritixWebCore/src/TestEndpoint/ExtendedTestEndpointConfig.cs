using System.Text.Json.Serialization;
using Microsoft.Extensions.Configuration;
using Draritix.Basics;
using Newtonsoft.Json;

namespace Draritix.Web.Core.TestEndpoint;

/// <summary>
/// Settings of the test endpoint <c>/test</c> of the web application, which reports extended diagnostics
/// such as the number of sessions and the ratio of exceptions.
/// </summary>
[JsonDocumentation("Settings of the test endpoint `/test` of the web application, which reports extended diagnostics such as the number of sessions and the ratio of exceptions.", AvailableSince = "24.0", Title = "Test Endpoint Settings")]
public class ExtendedTestEndpointConfig : BasicTestEndpointConfig
{
    /// <summary>
    /// Secret which a caller passes as <c>Authorization: Bearer &lt;secret&gt;</c>, or in the query parameter <c>secret</c>, to receive the
    /// sensitive diagnostics as well, such as the product version and the number of sessions. The header is preferred,
    /// since access logs record the query string. A wrong secret fails the request; when empty, the sensitive
    /// diagnostics are never returned. Without a secret the test endpoint still answers its other diagnostics.
    /// </summary>
    [JsonDocumentation("Secret which a caller passes as `Authorization: Bearer <secret>`, or in the query parameter `secret`, to receive the sensitive diagnostics as well, such as the product version and the number of sessions. The header is preferred, since access logs record the query string. A wrong secret fails the request; when empty, the sensitive diagnostics are never returned. Without a secret the test endpoint still answers its other diagnostics.", AvailableSince = "24.0", Format = "password"), ConfigurationKeyName(nameof(PresharedSecret))]
    [JsonProperty(nameof(PresharedSecret))]
    [JsonPropertyName(nameof(PresharedSecret))]
    public string? PresharedSecret { get; set; }
}
