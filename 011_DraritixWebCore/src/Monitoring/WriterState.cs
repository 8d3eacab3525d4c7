namespace Draritix.Web.Core.Monitoring;

/// <summary>
/// Counters and queue length of one output writer.
/// </summary>
public sealed record WriterState(string Name, long Queued, long Written, long Failed, long Dropped);
