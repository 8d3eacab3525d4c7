namespace Draritix.Basics;

/// <summary>
/// Overall outcome of a script execution, repeated on every event of an execution
/// and on the run end event.
/// </summary>
public static class ScriptRunOutcomes
{
    /// <summary>
    /// Execution still in progress (mid-run events only).
    /// </summary>
    public const string Running = "RUNNING";

    /// <summary>
    /// Execution ended correctly.
    /// </summary>
    public const string Completed = "COMPLETED";

    /// <summary>
    /// Execution failed.
    /// </summary>
    public const string Failed = "FAILED";

    /// <summary>
    /// Execution aborted from the outside, with a cancel token or an IDE run abort.
    /// </summary>
    public const string Aborted = "ABORTED";
}
