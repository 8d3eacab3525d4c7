/*
 * Runs the Exact Online license checks once per provider instance: concurrent callers are
 * serialized by the lock, and the flag is set only after a run completes without an exception, so
 * a failed run is retried on a later call.
 */
using Draritix.Basics;
using Draritix.Data.Providers;
using LogicNP.CryptoLicensing;

using Microsoft.Win32;


namespace Draritix.Data.Providers.ExactOnline;

/// <summary>
/// Draritix Data Shuttle Provider for Exact Online.
/// </summary>
public partial class ExactOnlineProvider : IConnectionDataProvider, IDataProvider, DrabeDexProvider, IBasicProviderInfo, IDmlProvider, ISupportsOAuth, IDocumentManagement
{
    private bool haveExactOnlineChecked;

    /// <summary>
    /// Lock object that serializes the check run.
    /// </summary>
    private object syncExactOnlineLicensing = new object();

    internal void PerformExactOnlineChecks(
        GlobalState context,
        ExecutionOptions options,
        SqlExecutionStep callingStep,
        bool thorwFirstOccurringException)
    {
        if (!haveExactOnlineChecked)
        {
            lock (syncExactOnlineLicensing)
            {
                // Recheck inside the lock so that a thread that waited here skips the checks once
                // the lock holder has already completed them.
                if (!haveExactOnlineChecked)
                {
                    try
                    {
                        DraritixTrace.WriteLine(context, options, "Start performing Exact license checs.", "itgeneor623");
                        PerformExactLicenseChecksUncached(context, options, callingStep);
                        DraritixTrace.WriteLine(context, options, "Completed performing Exact license checs.", "itgeneor624");

                        haveExactOnlineChecked = true;
                    }
                    catch (Exception) when (!thorwFirstOccurringException)
                    {
                        // When the flag argument is false, the exception is swallowed and the flag
                        // stays unset; when it is true, the filter fails and the exception reaches
                        // the caller.
                        return;
                    }
                }
            }
        }
    }
}
