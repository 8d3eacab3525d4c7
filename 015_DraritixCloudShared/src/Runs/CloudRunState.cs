namespace Draritix.Cloud.Shared.Runs;

/// <summary>
/// The lifecycle state of a run.
/// </summary>
public enum CloudRunState
{
    /// <summary>
    /// Running is the only state that is not final.
    /// </summary>
    Running = 10,
    Succeeded = 20,
    Failed = 30,
    Cancelled = 40,
    TimedOut = 50,
}
