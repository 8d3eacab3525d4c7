using System.Collections.Concurrent;

namespace Draritix.Basics;

/// <summary>
/// Writing a line to the trace only once per subject, so that an event repeating for the same
/// subject, such as the same IP address or table, does not flood the trace.
/// </summary>
public static class LoggingMaps
{
    /// <summary>
    /// Number of subjects remembered; when exceeded, the map starts afresh.
    /// </summary>
    private const int MAXIMUM_SUBJECTS = 10_000;

    /// <summary>
    /// The subjects logged, per message code.
    /// </summary>
    private static readonly ConcurrentDictionary<string, byte> LoggedSubjects = new(StringComparer.Ordinal);

    /// <summary>
    /// Writes the line to the trace unless a line with the same message code was written for the
    /// same key and sub key before.
    /// </summary>
    /// <param name="key">Subject of the line, such as an IP address.</param>
    /// <param name="subKey">Further part of the subject; may be null.</param>
    /// <param name="naturalKey">Natural key written with the line.</param>
    /// <param name="tags">Tags grouping the line, from <see cref="LoggingTags"/>.</param>
    /// <returns>Whether the line was written.</returns>
    public static bool LogConditionally(this GlobalState owner,
                                        ExecutionOptions executionOptions,
                                        string key,
                                        string subKey,
                                        string message,
                                        string messageCode,
                                        LoggingLevel level,
                                        string naturalKey = null,
                                        string[] tags = null,
                                        string path = null,
                                        object tag1 = null,
                                        object tag2 = null,
                                        object tag3 = null,
                                        object tag4 = null,
                                        object tag5 = null,
                                        object tag6 = null,
                                        object tag10 = null)
    {
        if (LoggedSubjects.Count >= MAXIMUM_SUBJECTS)
        {
            LoggedSubjects.Clear();
        }

        if (!LoggedSubjects.TryAdd($"{messageCode}\u0001{key}\u0001{subKey}", 0))
        {
            return false;
        }

        DraritixTrace.WriteLine(owner, executionOptions, message, messageCode, level, null, naturalKey, null, null, tags, path: path, tag1: tag1, parameter2: tag2, parameter3: tag3, parameter4: tag4, parameter5: tag5, parameter6: tag6, tag10: tag10);

        return true;
    }
}
