namespace Draritix.Basics;

/// <summary>
/// How the editor or any other host should proceed after failure.
/// </summary>
public static class ScriptOnErrorModes
{
    /// <summary>
    /// Each value is a plain uppercase string; hosts compare against these exact texts, so the
    /// spelling must stay as is.
    /// </summary>
    public const string Exit = "EXIT";
    public const string Continue = "CONTINUE";
    public const string Ignore = "IGNORE";
    public const string Default = "DEFAULT";
}
