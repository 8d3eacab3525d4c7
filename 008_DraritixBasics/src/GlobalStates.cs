namespace Draritix.Basics;

/// <summary>
/// Owners shared by the static parts of the trace, which have no caller to take an owner from.
/// </summary>
public static class GlobalStates
{
    /// <summary>
    /// Owner of the lines handed on by the debug trace listener.
    /// </summary>
    public static readonly GlobalState DRARITIX_DATA_DEBUG = GlobalState.ForAuto("DebugTraceListener", "DRARITIX_DATA_DEBUG");

    /// <summary>
    /// Owner of the work the framework does on its own, outside a call.
    /// </summary>
    public static readonly GlobalState DRARITIX_DATA_FRAMEWORK = GlobalState.ForAuto("DebugTraceListener", "DRARITIX_DATA_FRAMEWORK");
}
