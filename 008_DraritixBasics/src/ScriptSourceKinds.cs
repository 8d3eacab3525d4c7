namespace Draritix.Basics;

/// <summary>
/// Where the statements of a script execution come from. The values are string
/// constants for JSON exchange.
/// </summary>
public static class ScriptSourceKinds
{
    /// <summary>
    /// A script file given as a command argument or an editor file.
    /// </summary>
    public const string File = "FILE";

    /// <summary>
    /// Commands read via the standard input.
    /// </summary>
    public const string StandardInput = "STDIN";

    /// <summary>
    /// Interactive command line session.
    /// </summary>
    public const string Interactive = "INTERACTIVE";

    /// <summary>
    /// Inline script from the command line.
    /// </summary>
    public const string CommandLine = "COMMANDLINE";

    /// <summary>
    /// Script run by the editor or host through the API.
    /// </summary>
    public const string Api = "API";
}
