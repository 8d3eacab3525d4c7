/*
 * Runs the Exact Online license checks until one call succeeds, using isReadOnly under
 * licenseCheckLock as the done marker; a failure leaves it unset, so a later call retries.
 */
using System;
using System.Runtime.CompilerServices;
using System.Web;
using Draritix.Basics;

namespace Draritix.Data.Providers.ExactOnline;

public partial class ExactOnlineProvider
{

    internal void PerformExactLicenseChecksCached(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, bool failWhenPartitionListNotAvailable)
    {
        if (!isReadOnly)
        {
            lock (licenseCheckLock)
            {
                // Rechecked inside the lock so a caller that waited for another thread's completed
                // checks skips them.
                if (!isReadOnly)
                {
                    try
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, "Start performing Exact Online license checks.", "itgeneor623");

                        PerformExactLicenseChecksUncached(owner, executionOptions, sqlExecutionStep);

                        DraritixTrace.WriteLine(owner, executionOptions, "Completed performing Exact Online license checks.", "itgeneor624");

                        // Reached only if the uncached checks return without throwing.
                        isReadOnly = true;
                    }
                    catch (Exception) when (!failWhenPartitionListNotAvailable)
                    {
                        // The failure is swallowed here; with the argument true, the exception
                        // propagates instead.
                        return;
                    }
                }
            }
        }
    }

}
