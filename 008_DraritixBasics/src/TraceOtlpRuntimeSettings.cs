namespace Draritix.Basics;

/// <summary>
/// Settings of the shipping of spans to an OTLP receiver. Every property has a fallback.
/// </summary>
[JsonDocumentation("Settings of the shipping of spans to an OTLP receiver.",
                   Title          = "Trace Otlp Runtime Settings",
                   AvailableSince = "27.1")]
public class TraceOtlpRuntimeSettings
{
    /// <summary>
    /// The interval of the shipping of spans to the OTLP receiver, in milliseconds. Fallback: the default in
    /// the exporter.
    /// </summary>
    [JsonDocumentation("The interval between two shipments of spans, in milliseconds. When absent: the "
                       + "default of the exporter. A value of at most 0 counts as absent.",
                       Example        = "5000",
                       AvailableSince = "27.1")]
    public int? FlushMs { get; set; }

    /// <summary>
    /// Whether the document of a shipment is compressed with gzip. Fallback: compress, which is the normal
    /// case. Override with false for a receiver which cannot read gzip.
    /// </summary>
    [JsonDocumentation("Whether the document of a shipment is compressed with gzip. Set to false for a "
                       + "receiver which cannot read gzip.",
                       Example        = "true",
                       Default        = true,
                       AvailableSince = "27.1")]
    public bool CompressionEnabled { get; set; } = true;
}
