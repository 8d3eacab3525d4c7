namespace Draritix.Data;

/// <summary>
/// The accumulated figures of one execution shape.
/// </summary>
/// <param name="StatementHash">The identity hash of the execution shape.</param>
/// <param name="Count">The number of executions recorded for the shape.</param>
/// <param name="FailureCount">The number of executions that failed or were canceled.</param>
/// <param name="FirstSeenUtc">The UTC moment of the first execution recorded for the shape.</param>
/// <param name="LastSeenUtc">The UTC moment of the most recent execution recorded for the shape.</param>
/// <param name="MinMs">The shortest recorded duration, in milliseconds.</param>
/// <param name="MaxMs">The longest recorded duration, in milliseconds.</param>
/// <param name="MeanMs">The mean recorded duration, in milliseconds.</param>
public readonly record struct SlowStatementFigures(
	string StatementHash,
	long Count,
	long FailureCount,
	DateTime FirstSeenUtc,
	DateTime LastSeenUtc,
	double MinMs,
	double MaxMs,
	double MeanMs);
