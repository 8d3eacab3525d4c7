using System.Runtime.ExceptionServices;

namespace Draritix.Basics;

/// <summary>
/// Handling of errors shared by the parts: raising collected exceptions, classifying message
/// codes and completing values with the operating system.
/// </summary>
public static class ErrorConstants
{
    /// <summary>
    /// Message codes raised when a run is stopped on request. Basics raises none of its own.
    /// </summary>
    private static readonly HashSet<string> CancellationMessageCodes = new(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Throws the exceptions collected: a single one as it is, with its original stack trace, more
    /// as one aggregate exception. Nothing happens for none.
    /// </summary>
    public static void ThrowOneOrMoreExceptions(GlobalState owner, ExecutionOptions executionOptions, IList<Exception>? exceptions)
    {
        if (exceptions == null || exceptions.Count == 0)
        {
            return;
        }

        if (exceptions.Count == 1)
        {
            ExceptionDispatchInfo.Capture(exceptions[0]).Throw();
        }

        throw new AggregateException(exceptions);
    }

    /// <summary>
    /// Whether a message code is raised when a run is stopped on request.
    /// </summary>
    public static bool IsCancellationMessageCode(string? messageCode)
    {
        return !string.IsNullOrEmpty(messageCode) && CancellationMessageCodes.Contains(messageCode);
    }

    /// <summary>
    /// A value followed by the operating system it applies to, such as "corp\jdoe (Windows)", so a
    /// user on different systems is told apart.
    /// </summary>
    public static string CompleteWithOperatingSystemSpecificValue(GlobalState owner, ExecutionOptions executionOptions, string value)
    {
        return $"{value} ({OsPlatformUtility.GetOSPlatformName(owner, executionOptions)})";
    }
}
