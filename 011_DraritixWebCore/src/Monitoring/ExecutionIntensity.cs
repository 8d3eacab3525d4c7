namespace Draritix.Web.Core.Monitoring;
/// <summary>
/// The activity of a running execution over its recent seconds window – a delta of cumulative counters, not a counter itself.
/// </summary>
public sealed record ExecutionIntensity(RunningExecution Execution, double Seconds, long Calls, long CallsInFlight, long CallsFailed, long BytesReceived, long BytesSent, double BytesPerSecond, long RowsOut);
