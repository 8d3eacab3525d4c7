namespace Draritix.Basics;

/// <summary>
/// Operations in email addresses: the preparation of the validation lists and the A-record check.
/// </summary>
public static partial class EmailUtility
{
    /// <summary>
    /// Prepares the validation lists once per process, before they are read.
    /// </summary>
    private static void Initialize(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The unlocked test skips the semaphore once prepared; the second test under the semaphore
        // stops two callers from preparing twice.
        if (_isInitialized)
        {
            return;
        }

        SyncInitialized.Wait(owner, executionOptions, "itgeneun002");

        try
        {
            if (!_isInitialized)
            {
                lock (emlLock)
                {
                    DraritixTrace.WriteLine(owner, executionOptions,
                        $"Email validation lists prepared: {validationLists.Sum(list => list.Item2.Count):N0} domains and {patterns.Sum(p => p.Count) + explicitlyDisallowedEmailAddressPatterns.Count + explicitlyDisallowedCountryEmailAddressPatterns.Count:N0} patterns.",
                        "itgeneun003",
                        LoggingLevel.Debug,
                        tags: LoggingTags.EmailTags);
                }

                _isInitialized = true;
            }
        }
        finally
        {
            SyncInitialized.Release(owner, executionOptions, "itgeneun004");
        }
    }

    /// <summary>
    /// Check existence of a DNS A-record for the host of the email address concerned.
    /// </summary>
    /// <param name="owner">Owner of the actions, like connection</param>
    /// <param name="executionOptions">How to execute</param>
    /// <param name="emailAddress">Get host name to validate.</param>
    /// <param name="maxTries">Maximum number of DNS-record lookup tries.</param>
    /// <param name="retryIntervalMs">Interval between tries.</param>
    /// <param name="maxDurationLookupMs">Maximum number of milliseconds for DNS lookup.</param>
    /// <returns>A-records existence and whether the check concluded, so the outcome may be cached.</returns>
    public static (bool aRecordExists, bool aCheckConcluded) ARecordExists(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string emailAddress,
        int? maxTries,
        int? retryIntervalMs,
        int? maxDurationLookupMs)
    {
        Initialize(owner, executionOptions);

        var hostname = GetHostNameFromEmail(owner, executionOptions, emailAddress);

        if (string.IsNullOrEmpty(hostname))
        {
            // A missing host name is a stable property of the address, so the answer is concluded.
            return (false, true);
        }

        try
        {
            var (result, aRecords) = nDnsQuery.GetARecords(owner, executionOptions, hostname, maxTries, retryIntervalMs, maxDurationLookupMs);

            var aCount = aRecords?.Count ?? 0;

            DraritixTrace.WriteLine(owner, executionOptions,
                $"Found {aCount:N0} DNS A-records for email address '{emailAddress}' using host name '{hostname}'; concluded: {result}.",
                "itgeneun005",
                LoggingLevel.Debug,
                argEmailAddress: emailAddress,
                tags: LoggingTags.EmailTags);

            return (aCount > 0, result);
        }
        catch (Exception e)
        {
            DraritixTrace.WriteLine(owner, executionOptions,
                $"No DNS A-record found for '{emailAddress}' on host name '{hostname}' due to '{e}'.",
                "itgeneun006",
                LoggingLevel.Debug,
                argEmailAddress: emailAddress,
                tags: LoggingTags.EmailTags);

            // A failed lookup may succeed later, so it is not concluded.
            return (false, false);
        }
    }
}
