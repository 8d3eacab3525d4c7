using System;
using System.Diagnostics.CodeAnalysis;

namespace Draritix.Basics;

/// <summary>
/// Analyses addresses.
/// </summary>
public static class UriUtility
{
    /// <summary>
    /// Determines whether a value can be interpreted as an address.
    /// </summary>
    /// <param name="owner">
    /// Calling object to be used in tracing.
    /// </param>
    /// <param name="executionOptions">
    /// Options for execution of code.
    /// </param>
    /// <param name="value">
    /// Value to test whether (also) an address.
    /// </param>
    /// <returns>
    /// <c>true</c> if the value is an address; <c>false</c> otherwise.
    /// A bare https:// or http:// is reported as not an address without tracing.
    /// </returns>
    public static bool IsUri(
        GlobalState       owner,
        ExecutionOptions  executionOptions,
        [NotNullWhen(returnValue: true)] string? value)
    {
        if (value is null)
        {
            return false;
        }

        // A bare scheme with no host is rejected up front, without tracing.
        if (value == "https://")
        {
            return false;
        }

        if (value == "http://")
        {
            return false;
        }
        
        try
        {
            // The constructor throws for malformed or relative values, so reaching the comparison
            // means the value parsed as an absolute address.
            var result = new Uri(value) != null;

            return result;
        }
        catch (Exception exception)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Interpretation of the value as an address failed with: {exception}. Report the value as not an address.",
                "itgenuru001",
                LoggingLevel.Info,
                null,
                null,
                null,
                null,
                LoggingTags.ExceptionHandlingTags);

            return false;
        }
    }
}
