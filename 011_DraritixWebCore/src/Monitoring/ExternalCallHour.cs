namespace Draritix.Web.Core.Monitoring;

/// <summary>
/// The external call counters of one hour.
/// </summary>
public sealed record ExternalCallHour(DateTime StartUtc, long Calls, long Failures, double AverageMs, double MaximumMs);
