namespace Draritix.Cloud.Shared.Runs;

/// <summary>
/// Lifecycle state of a single <c>CloudRunStatement</c> row.
/// </summary>
public enum CloudRunStatementState
{
    /// <summary>
    /// Explicit values are fixed so stored and compared numbers stay stable.
    /// </summary>
    Pending = 10,
    Running = 20,
    Succeeded = 30,
    Failed = 40,
    Cancelled = 50,
    TimedOut = 60,
    Skipped = 70,
}
