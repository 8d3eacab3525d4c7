namespace Draritix.Basics;

using System;

/// <summary>
/// Classifies sleep records per cause.
/// </summary>
/// <remarks>
/// Classification is by message code: the pace of the progress feature itself (itgenqtp010), a
/// sleep refused by the platform (itgendmy037, itgenhbr, itgenoda), our own limiters (itgenncr,
/// itgensrt, itgengpr) and the buffer (itgenpmr), where some buffer codes denote starvation or
/// another cause.
/// </remarks>
public static class ProgressSleepClassifier
{
    /// <summary>
    /// Message code of a pause held back on purpose by the progress pace feature.
    /// </summary>
    public const string PACED_MESSAGE_CODE = "itgenqtp010";

    /// <summary>
    /// Message code of a sleep refused by the platform.
    /// </summary>
    public const string REFUSED_BY_DUMMY_MESSAGE_CODE = "itgendmy037";

    /// <summary>
    /// Classifies one sleep record by its message code.
    /// </summary>
    public static ProgressSleepCause GetCause(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string? messageCodeOrigin)
    {
        if (string.IsNullOrEmpty(messageCodeOrigin))
        {
            return ProgressSleepCause.Other;
        }

        // Not null or empty here, because of the check above.
        var messageCode = messageCodeOrigin!;

        // The exact codes are checked before the prefix groups, so each exact code is classified
        // by its own rule even if it shares a prefix with a group.
        if (string.Equals(messageCode, PACED_MESSAGE_CODE, StringComparison.OrdinalIgnoreCase))
        {
            return ProgressSleepCause.Paced;
        }

        if (string.Equals(messageCode, REFUSED_BY_DUMMY_MESSAGE_CODE, StringComparison.OrdinalIgnoreCase))
        {
            return ProgressSleepCause.RefusedByPlatform;
        }

        if (messageCode.StartsWith("itgenpmr", StringComparison.OrdinalIgnoreCase))
        {
            // These buffer codes are checked before the fallback below, which sends every other
            // itgenpmr code to Buffer.
            if (string.Equals(messageCode, "itgenpmr054", StringComparison.OrdinalIgnoreCase) ||
                string.Equals(messageCode, "itgenpmr024", StringComparison.OrdinalIgnoreCase))
            {
                return ProgressSleepCause.Starved;
            }

            if (string.Equals(messageCode, "itgenpmr052", StringComparison.OrdinalIgnoreCase) ||
                string.Equals(messageCode, "itgenpmr055", StringComparison.OrdinalIgnoreCase))
            {
                return ProgressSleepCause.Other;
            }

            return ProgressSleepCause.Buffer;
        }

        if (messageCode.StartsWith("itgenncr", StringComparison.OrdinalIgnoreCase) ||
            messageCode.StartsWith("itgensrt", StringComparison.OrdinalIgnoreCase) ||
            messageCode.StartsWith("itgengpr", StringComparison.OrdinalIgnoreCase))
        {
            return ProgressSleepCause.OurLimiter;
        }

        // Checked after the own-limiter prefixes. A code with none of the known prefixes falls
        // through to Other.
        if (messageCode.StartsWith("itgenhbr", StringComparison.OrdinalIgnoreCase) ||
            messageCode.StartsWith("itgenoda", StringComparison.OrdinalIgnoreCase))
        {
            return ProgressSleepCause.RefusedByPlatform;
        }

        return ProgressSleepCause.Other;
    }
}
