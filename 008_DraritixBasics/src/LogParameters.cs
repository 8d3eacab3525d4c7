namespace Draritix.Basics;

/// <summary>
/// The context of a trace line given through <see cref="GlobalStateTraceExtensions.WriteTrace"/>.
/// </summary>
public class LogParameters
{
    public string? DataContainerId { get; set; }
    public string? DataContainerAlias { get; set; }
    public string? PartitionCode { get; set; }
    public string? CallSafeName { get; set; }
    public string? BackendCorrelationId { get; set; }
    public object? DataOperation5 { get; set; }
    public object? DataOperation8 { get; set; }
    public object? DataOperation10 { get; set; }
}
