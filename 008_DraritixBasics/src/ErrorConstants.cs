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
    /// One exception for the exceptions collected: null for none, an aggregate exception for more
    /// than one, else the one exception, where an aggregate exception is replaced by what its
    /// inner exceptions simplify to, carrying the data of the aggregate exception too.
    /// </summary>
    public static Exception SimplifyAggregateExceptions(GlobalState owner, ExecutionOptions executionOptions, IEnumerable<Exception> exceptions)
    {
        if (exceptions == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenerc001", "No exceptions provided.");
        }

        List<Exception> exceptionList = exceptions as List<Exception> ?? exceptions.ToList();

        if (exceptionList.Count == 0)
        {
            return null;
        }

        if (exceptionList.Count > 1)
        {
            return new AggregateException(exceptionList);
        }

        Exception result = exceptionList[0];

        if (result is AggregateException aggregateException)
        {
            result = SimplifyAggregateExceptions(owner, executionOptions, aggregateException.InnerExceptions) ?? aggregateException;

            if (!ReferenceEquals(result, aggregateException))
            {
                foreach (System.Collections.DictionaryEntry entry in aggregateException.Data)
                {
                    result.Data.AddOrKeepUntyped(owner, executionOptions, entry.Key, entry.Value, false);
                }
            }
        }

        return result;
    }

    /// <summary>
    /// The one exception inside an aggregate exception of one, simplified the same way and
    /// carrying the data of the aggregate exception too; an aggregate exception of more or none as
    /// it is.
    /// </summary>
    public static Exception SimplifyAggregateException(GlobalState owner, ExecutionOptions executionOptions, AggregateException aggregateException)
    {
        if (aggregateException == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenerc002", "No exception provided.");
        }

        return aggregateException.InnerExceptions.Count == 1
            ? SimplifyAggregateExceptions(owner, executionOptions, [aggregateException])
            : aggregateException;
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
