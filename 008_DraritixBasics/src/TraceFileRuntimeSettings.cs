namespace Draritix.Basics;

/// <summary>
/// Settings of the trace files. Every property has a fallback.
/// </summary>
[JsonDocumentation("Settings of the trace files.",
                   Title          = "Trace File Runtime Settings",
                   AvailableSince = "27.1")]
public class TraceFileRuntimeSettings
{
    /// <summary>
    /// The age from which a trace file is deleted, in seconds. Fallback: 604 800, which is seven days.
    /// </summary>
    [JsonDocumentation("The age in seconds from which a trace file is deleted. When absent: 604800, which is "
                       + "seven days.",
                       Example = "604800",
                       AvailableSince = "27.1")]
    public int? DeleteAgeSec { get; set; }
}
