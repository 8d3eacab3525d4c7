namespace Draritix.Web.Core.Monitoring;

/// <summary>
/// Measurements common to every node: the writer counters, the requests in flight and the
/// fill of the trace ring.
/// </summary>
public sealed record CommonNodeState(
    IReadOnlyList<WriterState> Writers,
    IReadOnlyList<InFlightRequest> InFlight,
    int TraceRingLines,
    DateTime? TraceRingOldestUtc);
