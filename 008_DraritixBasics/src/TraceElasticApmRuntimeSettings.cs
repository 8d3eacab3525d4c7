namespace Draritix.Basics;

/// <summary>
/// Settings of the former trace to Elastic APM. They are accepted and ignored: spans reach a monitoring
/// product over OTLP.
/// </summary>
[JsonDocumentation("Settings of the former trace to Elastic APM. Accepted and ignored since 27.0: the "
                   + "trace is no longer sent to Elastic, and spans reach a monitoring product over OTLP.",
                   Title          = "Trace Elastic Apm Runtime Settings",
                   AvailableSince = "27.1")]
public class TraceElasticApmRuntimeSettings
{
    /// <summary>
    /// The cloud identifier of the Elastic deployment.
    /// </summary>
    [JsonDocumentation("The cloud identifier of the Elastic deployment which receives the trace. Treated as a "
                       + "secret: it is never written to the trace or to the sample.",
                       Format = "password",
                       AvailableSince = "27.1")]
    public string? CloudId { get; set; }

    /// <summary>
    /// The Elastic API key.
    /// </summary>
    [JsonDocumentation("The API key with which the trace is sent to Elastic. A secret: it is never written "
                       + "to the trace or to the sample.",
                       Format = "password",
                       AvailableSince = "27.1")]
    public string? ApiKey { get; set; }

    /// <summary>
    /// Whether the connection with Elastic is checked when the trace starts. Fallback: `false`.
    /// </summary>
    [JsonDocumentation("Whether the connection with Elastic is checked when the trace starts.",
                       Example        = "false",
                       AvailableSince = "27.1")]
    public bool PerformChecksEnabled { get; set; } = false;
}
