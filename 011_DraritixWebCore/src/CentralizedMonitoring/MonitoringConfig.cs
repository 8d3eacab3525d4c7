using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;
using Draritix.Basics;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;

namespace Draritix.Web.Core.CentralizedMonitoring;

/// <summary>
/// Centralised Monitoring Settings
/// </summary>
[JsonDocumentation(
    "Settings of the forwarding of the requests handled by the web application to a central Draritix monitoring server over a WebSocket, for live monitoring.",
    Title = "Centralised Monitoring Settings",
    AvailableSince = "25.0")]
public class MonitoringConfig
{
    /// <summary>
    /// The WebSocket URL of the central monitoring server.
    /// </summary>
    [ConfigurationKeyName("CentralizedMonitoringWebSocketUri")]
    [JsonProperty("CentralizedMonitoringWebSocketUri")]
    [JsonPropertyName("CentralizedMonitoringWebSocketUri")]
    [JsonDocumentation(
        "WebSocket URL of the central monitoring server. Required for centralised monitoring; without it the monitoring reports an error.",
        Format = "uri",
        Example = "wss://monitoring.example.com/ws",
        AvailableSince = "25.0")]
    public string? CentralizedMonitoringWebSocketUri
    {
        // Left unset, this is null until PreflightCheck runs, so code that opens the socket should
        // call PreflightCheck first.
        get;
        set;
    }

    /// <summary>
    /// Callers may read CentralizedMonitoringWebSocketUri as non-null after this returns, because
    /// every null or empty value throws instead of returning.
    /// </summary>
    [MemberNotNull(nameof(CentralizedMonitoringWebSocketUri))]
    public void PreflightCheck(GlobalState owner, ExecutionOptions executionOptions)
    {
        // An empty string is rejected too, since new Uri on an empty string would fail later with
        // a less useful error when the socket is opened.
        if (String.IsNullOrEmpty(CentralizedMonitoringWebSocketUri))
        {
            // The code itgencmy068 identifies this failure; keep it stable if anything matches on
            // it.
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgencmy068",
                "Monitoring is not configured.");
        }
    }

    /// <summary>
    /// Gets the full name of this configuration type, which tells a reader what shape the JSON has.
    /// </summary>
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    [JsonDocumentation(
        "Full name of the .NET type of this object, Draritix.Web.Core.CentralizedMonitoring.MonitoringConfig, which tells a reader what shape the JSON has.",
        Example = "Draritix.Web.Core.CentralizedMonitoring.MonitoringConfig",
        AvailableSince = "25.0")]
    public string MetadataType { get; } = typeof(MonitoringConfig).FullName;

    /// <summary>
    /// Gets or sets the interval in milliseconds between runs of the monitoring forwarder, which sends the collected request updates to the central monitoring server.
    /// </summary>
    [ConfigurationKeyName("RunIntervalMonitoringHandlerMs")]
    [JsonProperty("RunIntervalMonitoringHandlerMs")]
    [JsonPropertyName("RunIntervalMonitoringHandlerMs")]
    [JsonDocumentation(
        "Interval in milliseconds at which the collected request updates are sent to the central monitoring server.",
        Default = 1000,
        AvailableSince = "25.0")]
    public int RunIntervalMonitoringHandlerMs { get; set; } = 1000;

    /// <summary>
    /// Gets or sets the delay in milliseconds before a new WebSocket to the central monitoring server is opened up after one failed, to give the server time to restart.
    /// </summary>
    [ConfigurationKeyName("CentralizedMonitoringRestartDelayMs")]
    [JsonProperty("CentralizedMonitoringRestartDelayMs")]
    [JsonPropertyName("CentralizedMonitoringRestartDelayMs")]
    [JsonDocumentation(
        "Delay in milliseconds before the WebSocket to the central monitoring server is opened again after it failed, giving the server time to restart.",
        Default = 5000,
        AvailableSince = "25.0")]
    public int CentralizedMonitoringRestartDelayMs { get; set; } = 5000;

    /// <summary>
    /// Gets or sets the most milliseconds one attempt to connect to, close or send to the central monitoring server may take before it is abandoned.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Zero or less waits without limit.
    /// </para>
    /// </remarks>
    [ConfigurationKeyName("CentralizedMonitoringSendTimeoutMs")]
    [JsonProperty("CentralizedMonitoringSendTimeoutMs")]
    [JsonPropertyName("CentralizedMonitoringSendTimeoutMs")]
    [JsonDocumentation(
        "Most milliseconds one attempt to connect to, close or send to the central monitoring server may take before it is abandoned and retried once. The request updates which arrive meanwhile wait for the next round, so this bounds how many can pile up while the server does not answer. Zero or less waits without limit.",
        Default = 10000,
        AvailableSince = "27.1")]
    public int CentralizedMonitoringSendTimeoutMs { get; set; } = 10000;

    /// <summary>
    /// Gets or sets the most request updates sent in one message to the central monitoring server.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Zero or less sends all updates of a round in one message.
    /// </para>
    /// </remarks>
    [ConfigurationKeyName("CentralizedMonitoringMaximumUpdatesPerMessage")]
    [JsonProperty("CentralizedMonitoringMaximumUpdatesPerMessage")]
    [JsonPropertyName("CentralizedMonitoringMaximumUpdatesPerMessage")]
    [JsonDocumentation(
        "Most request updates sent in one message to the central monitoring server; the updates of one round are split over as many messages as needed. Zero or less sends all updates of a round in one message.",
        Default = 1000,
        AvailableSince = "27.1")]
    public int CentralizedMonitoringMaximumUpdatesPerMessage { get; set; } = 1000;

    /// <summary>
    /// Gets or sets whether the sessions of the product are reported to the central monitoring server, which registers them in Draritix Customer Service.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The requests of a session are reported either way.
    /// </para>
    /// </remarks>
    [ConfigurationKeyName("SessionRegistrationEnabled")]
    [JsonProperty("SessionRegistrationEnabled")]
    [JsonPropertyName("SessionRegistrationEnabled")]
    [JsonDocumentation(
        "Whether the sessions of the product are reported to the central monitoring server, which registers them in Draritix Customer Service. The requests of a session are reported either way. A restart applies a change.",
        Default = true,
        Example = "true",
        AvailableSince = "27.0")]
    public bool SessionRegistrationEnabled { get; set; } = true;
}
