namespace Draritix.Data.Debugging;

/// <summary>
/// How much detail a PSQL debugger journal has; each level includes the ones before it.
/// </summary>
public enum PSqlDebugJournalLevel
{
    /// <summary>
    /// The start, end and duration of the run.
    /// </summary>
    Time,

    /// <summary>
    /// Also every call of a procedure or function.
    /// </summary>
    Calls,

    /// <summary>
    /// Also every statement.
    /// </summary>
    Statements,

    /// <summary>
    /// Also the values of the variables.
    /// </summary>
    Everything
}
