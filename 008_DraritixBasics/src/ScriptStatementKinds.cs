namespace Draritix.Basics;

/// <summary>
/// Kind of one statement of a script: SQL, a local statement, or
/// an operating system (shell) statement.
/// </summary>
public static class ScriptStatementKinds
{
    /// <summary>
    /// Uppercase codes logged per statement; the spelling is the value compared, so renaming breaks
    /// existing filters.
    /// </summary>
    public const string Sql = "SQL";
    public const string Local = "LOCAL";

    /// <summary>
    /// Operating system statement, short OS for readability in analytics.
    /// </summary>
    public const string OperatingSystem = "OS";
}
