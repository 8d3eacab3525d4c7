namespace Draritix.Basics;

/// <summary>
/// Handling of the exceptions met while a process runs.
/// </summary>
public static class ProcessException
{
    /// <summary>
    /// One exception met while a process runs.
    /// </summary>
    public sealed class ExceptionEntry
    {
    }
}
