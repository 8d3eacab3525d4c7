namespace Draritix.Cloud.Shared.Runs;

/// <summary>
/// The kind of one run event.
/// </summary>
public enum CloudRunEventKind
{
    /// <summary>
    /// The gaps of ten leave room to add kinds in between without renumbering.
    /// </summary>
    RunStarted = 10,
    StatementStarted = 20,
    Output = 30,
    StatementEnded = 40,
    Held = 50,
    Resumed = 60,
    CancelRequested = 70,
    RunEnded = 80,
}
