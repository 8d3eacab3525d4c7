using System.Text.Json.Serialization;

using Draritix.Basics;

using Newtonsoft.Json;

using Microsoft.Extensions.Configuration;

namespace Draritix.Producer.Data.Hub;

/// <summary>
/// Settings of Draritix Data Hub.
/// </summary>
[JsonDocumentation("Settings of Draritix Data Hub.", Title = "Draritix Data Hub Settings", AvailableSince = "24.0")]
public class DataHubConfig
{
    /// <summary>
    /// Description of the service in its spans.
    ///
    /// The Elastic APM agent and its real user monitoring are no longer used since 27.0.
    /// Their former settings are accepted and ignored.
    /// </summary>
    [JsonDocumentation("Description of the service in its spans. The Elastic APM agent and its real user monitoring are no longer used since 27.0; their former settings are accepted and ignored.", AvailableSince = "24.0")]
    [JsonProperty("ElasticApm")]
    [JsonPropertyName("ElasticApm")]
    [ConfigurationKeyName("ElasticApm")]
    public ElasticApmConfig ElasticApmConfig { get; set; } = new();
}
