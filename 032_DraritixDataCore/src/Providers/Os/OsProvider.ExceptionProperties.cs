using System;
using Draritix.Basics;
using Draritix.Data.Providers;

namespace Draritix.Data.Core.Providers.Os;

/// <summary>
/// Provider to <b>local and network operating system</b> and several other utilities. 
/// </summary>
public partial class OsProvider
    : GenericServiceDataProvider
{
    /// <summary>
    /// This value is never read in the code shown.
    /// </summary>
    private static readonly System.DateTime DRIVER_LAST_FULL_REVIEW_ON = new DateTime(2026, 12, 2);

    /// <summary>
    /// Adds the provider specific properties to the exception.
    /// </summary>
    /// <param name="owner">Owner of the references.</param>
    /// <param name="executionOptions">Options to control the execution.</param>
    /// <param name="sqlExecutionStep">Execution step to extract properties from.</param>
    /// <param name="executionStatistics">Provider specific settings.</param>
    /// <param name="ex">Exception to change, if needed.</param>
    protected override void AddProviderPropertiesToException(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ExecutionStatistics executionStatistics,
        Exception ex)
    {
        // The base properties are added first, so a failure in the OS version lookup below cannot
        // prevent them from being attached.
        base.AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, executionStatistics, ex);

        // Any failure while adding the OS version is caught here, so the original exception is
        // never replaced by one raised during its own error analysis.
        try
        {
            // This version can be looked up for debugging purposes.
            ex.Data.AddOrKeepUntyped(
                owner, executionOptions,
                "draritix-os-version", BaseSystemHelper.GetOSVersion(owner, executionOptions),
                false);
        }
        #pragma warning disable IDE0059
        catch (Exception oops)
        #pragma warning restore IDE0059
        {
            // Let exception slip through, as part of the error analysis may possibly 
            // go wrong with an actual exception.
            //
            // But, do keep the exception for debugging purposes.
            DraritixTrace.WriteLine(
                owner, executionOptions,
                $"Silently ignored exception during determination of user-friendly exception: {oops}",
                "itgencor030",
                LoggingLevel.Warning);
            // The failure text is stored on the original exception under its own key, so it stays
            // visible wherever that exception is inspected later.
            ex.Data.AddOrKeepUntyped(
                owner, executionOptions,
                "draritix-os-add-properties-error", oops.ToString(),
                false);
        }
    }
}
