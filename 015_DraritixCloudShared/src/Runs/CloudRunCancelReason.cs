namespace Draritix.Cloud.Shared.Runs;

/// <summary>
/// Why a run was cancelled.
/// </summary>
public enum CloudRunCancelReason
{
    /// <summary>
    /// None is zero, so an uninitialised value means not cancelled.
    /// </summary>
    None = 0,
    User = 10,
    Abandoned = 20,
    SessionEnded = 30,
    TimeLimit = 40,
}
