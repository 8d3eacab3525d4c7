using Draritix.Basics;
using System;

namespace Draritix.Data.Core;

/// <summary>
/// Provides a small utility set to retrieve information about the system and user.
/// </summary>
public static class PlatformSystemUtility
{
    /// <summary>
    /// Last cached result; meaningful only while earlyCompatibilityChecksDone lies in the future.
    /// Written inside the lock together with the expiry.
    /// </summary>
    private static EarlyCompatibilityExceptions earlyCompatibilityExceptions;

    private static readonly object competibilityChecksLock = new ();

    /// <summary>
    /// Expiry moment in UTC, not the moment the checks ran. Null until the first run completes, so
    /// the first call always runs the checks.
    /// </summary>
    private static DateTime? earlyCompatibilityChecksDone;

    /// <summary>
    /// How long are the results of the early compatibility checks valid.
    /// </summary>
    private const int EarlyCompatibilityChecksValidSeconds = 300;

    /// <summary>
    /// Gets the result of compatibility checks which need to be done early at startup of the connection.
    ///
    /// We do this explicitly at the start to throw errors early, since some system components
    /// are a bit fragile during startup and we'd get rather cryptic, hard to understand errors.
    /// </summary>
    /// <param name="owner">Global state owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="manager">Basic provider manager of this run-time environment containing knowledge for this platform.</param>
    /// <returns>Exceptions related to the results of the early checks.</returns>
    public static EarlyCompatibilityExceptions GetEarlyCompatibilityChecksResults(GlobalState owner, ExecutionOptions executionOptions, IBasicProviderManager manager)
    {
        // Fast path without the lock. A reader may see a new expiry with the old result if the two
        // static writes are observed out of order.
        if (earlyCompatibilityChecksDone != null && DateTime.UtcNow <= earlyCompatibilityChecksDone)
        {
            return earlyCompatibilityExceptions;
        }

        lock (competibilityChecksLock)
        {
            // Checked again under the lock so that concurrent callers that waited do not all
            // repeat the checks after one of them has refreshed the cache.
            if (earlyCompatibilityChecksDone != null && DateTime.UtcNow <= earlyCompatibilityChecksDone)
            {
                return earlyCompatibilityExceptions;
            }

            DraritixTrace.WriteLine(owner, executionOptions, "Early check compatibility.", "itgensuy043", LoggingLevel.Debug);

            var result = new EarlyCompatibilityExceptions();

            // The cloud reachability check is skipped entirely when the program never calls
            // customer service, whatever the license says.
            if (!CustomerServiceClientUtility.GetNeverCallsCustomerService(owner, executionOptions))
            {
                if (LicenseUtility.RequiresDraritixCloudAvailableCheck)
                {
                    try
                    {
                        // Caching for 60 minutes.
                        SystemUtility.CheckDraritixCloudReachable(owner, executionOptions, manager, 3600);
                    }
                    catch (Exception e)
                    {
                        // Each check catches its own failure so that every later check still runs
                        // and all failures end up in one result.
                        result.Add(e, true);
                    }
                }
                else
                {
                    DraritixTrace.WriteLine(owner, executionOptions, "Skip check on Draritix Cloud reachability since a check is not required by the license.", "itgensuy044", LoggingLevel.Debug);
                }
            }
            else
            {
                DraritixTrace.WriteLine(owner, executionOptions, "Skip check on Draritix Cloud reachability since this program is part of Draritix Cloud itself.", "itgensuy045", LoggingLevel.Debug);
            }

            if (LicenseUtility.GetRequiresSystemCompatibilityCheck(owner, executionOptions))
            {
                try
                {
                    SystemUtility.CheckCompatibility(owner, executionOptions);
                }
                catch (Exception e)
                {
                    result.Add(e, true);
                }
            }
            else
            {
                DraritixTrace.WriteLine(owner, executionOptions, "Skip check on system compatibility since a check is not required by the license.", "itgensuy046", LoggingLevel.Debug);
            }

            if (LicenseUtility.RequiresFreeDiskspaceSystemFolderCheck)
            {
                try
                {
                    // Falls back to 5 GB when the variable gives no value; the same 5 is also
                    // passed as the default.
                    var minGbFreeDiskSystem = BaseEnvironmentHelper.GetMostAccurateValueOfEnvironmentVariableAsInt32(owner, executionOptions, "DRARITIX_MIN_GB_FREE_SYSTEM", 5, false)
                                              ?? 5;

                    SystemUtility.CheckFreeDiskspaceSystemFolder(owner, executionOptions, manager, minGbFreeDiskSystem);
                }
                catch (Exception e)
                {
                    result.Add(e, true);
                }
            }
            else
            {
                DraritixTrace.WriteLine(owner, executionOptions, "Skip check on free disk space since a check is not required by the license.", "itgensuy047", LoggingLevel.Debug);
            }

            if (LicenseUtility.RequiresUserNameCheck)
            {
                try
                {
                    DeviceInfoUtility.CheckUserNameAcceptable(owner, executionOptions, manager);
                }
                catch (Exception e)
                {
                    result.Add(e, true);
                }
            }
            else
            {
                DraritixTrace.WriteLine(owner, executionOptions, "Skip check on user name since a check is not required by the license.", "itgensuy048", LoggingLevel.Debug);
            }

            if (LicenseUtility.RequiresMachineNameCheck)
            {
                try
                {
                    DeviceInfoUtility.CheckMachineNameAcceptable(owner, executionOptions);
                }
                catch (Exception e)
                {
                    result.Add(e, true);
                }
            }
            else
            {
                DraritixTrace.WriteLine(owner, executionOptions, "Skip check on machine name since a check is not required by the license.", "itgensuy049", LoggingLevel.Debug);
            }

            // Set before the result, and only after every check has run, so a thrown trace call
            // leaves the previous cache in place. Example: a run at 12:00:00 is reused until
            // 12:05:00 UTC.
            earlyCompatibilityChecksDone = DateTime.UtcNow.AddSeconds(EarlyCompatibilityChecksValidSeconds);
            earlyCompatibilityExceptions = result;
        }

        return earlyCompatibilityExceptions;
    }
}
