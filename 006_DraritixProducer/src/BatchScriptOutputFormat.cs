namespace Draritix.Producer;

/// <summary>
/// The target shell syntax of an exported batch script.
/// </summary>
public enum BatchScriptOutputFormat
{
    /// <summary>
    /// Windows command.com batch: REM, %VAR%, GOTO label, end of file.
    /// </summary>
    CommandCom,

    /// <summary>
    /// Korn shell for the UNIX based operating systems: #, $VAR, function f_label() { ... }, exit 0 or 1.
    /// </summary>
    Ksh,
}
