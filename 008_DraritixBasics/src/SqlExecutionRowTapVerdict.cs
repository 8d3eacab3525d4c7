namespace Draritix.Basics;

/// <summary>
/// What sits behind a row tap for one run: pass lets rows through, stop signals stop to the engine.
/// </summary>
public enum SqlExecutionRowTapVerdict
{
    /// <summary>
    /// Pass is zero, so a verdict left at its default lets rows through.
    /// </summary>
    Pass,
    Stop
}
