using System;
using Draritix.Basics;

namespace Draritix.Sql.V1;

/// <summary>
///  Shared AWS.
/// </summary>
internal static class AwsShared
{
    /// <summary>
    /// Answers an error because of a reacting operation on a resource based on the actual exception.
    /// </summary>
    /// <param name="owner">State of the owning component.</param>
    /// <param name="executionOptions">State of the execution options</param>
    /// <param name="actionResourceName">Name of the resource on which the action will act.</param>
    /// <param name="ex">Exception found that caused failure.</param>
    [System.Diagnostics.CodeAnalysis.DoesNotReturn]
    internal static void ThrowErrorForAwsError(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string         actionResourceName,
        Exception      ex)
    {
        // The code is chosen from the exception as passed in, before simplification, so a missing
        // cause and a known cause always get different codes.
        var errorCodeInXmpfile = ex == null
            ? "itgenpse248"
            : "itgenpse247";

        if (ex != null)
        {
            ex = ErrorConstants.SimplifyAggregateExceptions(owner, executionOptions, [ex]);
        }

        // actionResourceName is used as a translation key.
        var resourceName = ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, actionResourceName);

        // This always throws, matching DoesNotReturn; the translated resource name fills the
        // message template through FormatSafe.
        throw new ValidationException(
            owner,
            executionOptions,
            errorCodeInXmpfile,
            ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                owner,
                executionOptions,
                "fenladex_sql_pse188_msg_par1").FormatSafe(resourceName),
            null,
            null,
            null,
            ex);
    }
}
