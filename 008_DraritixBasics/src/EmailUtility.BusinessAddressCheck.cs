/*
 * Decides whether an email address passes a chain of checks, and whether that answer may be
 * cached. IsBusinessEmailAddressUncached derives the domain and checks the shared allow and deny
 * lists under emlLock. It then runs the optional format, MX and A checks, rejects the categories
 * the request forbids, and limits addresses containing "@draritix" to requesters on the matching
 * network. The first check that decides returns at once with its own result code, so the order of
 * the steps sets which code a caller sees. MxRecordExists resolves the host with
 * GetHostNameFromEmail and returns both whether records exist and whether the lookup reached a
 * conclusion, and the caller copies the second value into the cacheable flag.
 */
using PhoneNumbers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Draritix.Basics
{
    /// <summary>
    /// Operations in email addresses.
    /// </summary>
    public static partial class EmailUtility
    {
        /// <summary>
        /// Validate the email address using local lists and DNS lookup of mail servers.
        /// </summary>
        /// <param name="owner">Owner of the actions, like connection</param>
        /// <param name="executionOptions">How to execute</param>
        /// <param name="sqlExecutionStep">How to process results and parameters.</param>
        /// <param name="basicManager">Manager for basic operations, like internet connections.</param>
        /// <param name="emailValidationRequest">Email address validation request.</param>
        /// <returns>Outcome of the validation, including whether it may be cached.</returns>
        public static EmailValidationOutcome IsBusinessEmailAddressUncached(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IBasicProviderManager basicManager,
            EmailValidationRequest emailValidationRequest)
        {
            // A null request throws instead of returning an outcome, because every outcome below
            // is built around the request.
            if (emailValidationRequest == null)
            {
                throw new DraritixSystemException(
                    owner, executionOptions,
                    "itgeneuy052",
                    "Missing email validation request.");
            }

            // These retry limits are passed unchanged to both DNS lookups: at most five tries 500
            // ms apart, within a total of 2,500 ms, which equals five intervals of 500 ms.
            const int maxtries = 5;

            const int retryIntervalMs = 500;

            const int maxDurationLookupMs = 2500;

            // Initialize runs before the shared lists, pattern sets and emlLock are read below.
            Initialize(owner, executionOptions);

            // This starts false, and each return below sets it: true for a settled answer, or the
            // DNS helper's conclusion flag when a lookup fails.
            var cacheable = default(bool);

            // The domain is used for the exact-match lists, while the pattern sets below receive
            // the full address instead.
            var hostname = GetDomainName(owner, executionOptions, emailValidationRequest.EmailAddress, false);
            // Without a domain no list or lookup can judge the address, so it is rejected and the
            // rejection is marked cacheable.
            if (string.IsNullOrEmpty(hostname))
            {
                cacheable = true;
                return
                    new EmailValidationOutcome(
                        false,
                        cacheable,
                        "itgeneuy139",
                        emailValidationRequest);
            }

            // The allow checks run before the deny checks, so an address on both lists is
            // accepted. Both allow lists are read under the outer lock on emlLock plus the lock on
            // explicitlyAllowedEmailAddressPatterns. Any code that takes these locks must take them in the same order to avoid
            // deadlock.
            lock (emlLock)
            {
                lock (explicitlyAllowedEmailAddressPatterns)
                {
                    // A domain found on the allow list is accepted at once, skipping the deny,
                    // format, DNS, category and network checks.
                    if (allowedList.Contains(hostname))
                    {
                        DraritixTrace.WriteLine(owner, executionOptions,
                            $"Email address '{emailValidationRequest.EmailAddress}' matches explicitly allowed domain '{hostname}'.",
                            "itgeneuy135",
                            LoggingLevel.Debug,
                            null,
                            emailValidationRequest.EmailAddress,
                            argEmailAddress: emailValidationRequest.EmailAddress,
                            tags: LoggingTags.EmailTags);

                        cacheable = true;
                        return
                            new EmailValidationOutcome(
                                true,
                                cacheable,
                                "itgeneuy136",
                                emailValidationRequest);
                    }

                    // Allowed patterns are tested against the full address, and the matched
                    // pattern appears only in the trace message.
                    if (explicitlyAllowedEmailAddressPatterns.GetEmailAddressMatchesPattern(
                        owner,
                        executionOptions,
                        emailValidationRequest.EmailAddress,
                        out EmailAddressPattern allowedEmailAddressPatterns))
                    {
                        DraritixTrace.WriteLine(owner, executionOptions,
                            $"Email address '{emailValidationRequest.EmailAddress}' matches explicitly allowed pattern '{allowedEmailAddressPatterns}'.",
                            "itgeneuy069",
                            LoggingLevel.Debug,
                            null,
                            emailValidationRequest.EmailAddress,
                            argEmailAddress: emailValidationRequest.EmailAddress,
                            tags: LoggingTags.EmailTags);

                        cacheable = true;
                        return
                            new EmailValidationOutcome(
                                true,
                                cacheable,
                                "itgeneuy040",
                                emailValidationRequest);
                    }
                }
            }

            // The deny checks take emlLock and then explicitlyDisallowedEmailAddressPatterns, in the same order as the allow block above.
            // They run before the format and DNS checks, so a denied address is rejected without
            // any network lookup.
            lock (emlLock)
            {
                lock (explicitlyDisallowedEmailAddressPatterns)
                {
                    // This runs only for addresses that matched neither allow check, because those
                    // have already returned; a denied domain is rejected with a cacheable outcome.
                    if (disallowedList.Contains(hostname))
                    {
                        DraritixTrace.WriteLine(owner, executionOptions,
                            $"Email address '{emailValidationRequest.EmailAddress}' matches explicitly disallowed domain '{hostname}'.",
                            "itgeneuy137",
                            LoggingLevel.Debug,
                            argEmailAddress: emailValidationRequest.EmailAddress,
                            tags: LoggingTags.EmailTags);

                        cacheable = true;
                        return new EmailValidationOutcome(
                            false,
                            cacheable,
                            "itgeneuy138",
                            emailValidationRequest);
                    }

                    // Denied patterns are tested against the full address, the same way as the
                    // allowed patterns above.
                    if (explicitlyDisallowedEmailAddressPatterns.GetEmailAddressMatchesPattern(
                        owner,
                        executionOptions,
                        emailValidationRequest.EmailAddress,
                        out EmailAddressPattern disallowedEmailAddressPattern))
                    {
                        DraritixTrace.WriteLine(owner, executionOptions,
                            $"Email address '{emailValidationRequest.EmailAddress}' matches explicitly disallowed pattern '{disallowedEmailAddressPattern}'.",
                            "itgeneuy070",
                            LoggingLevel.Debug,
                            argEmailAddress: emailValidationRequest.EmailAddress,
                            tags: LoggingTags.EmailTags);

                        cacheable = true;
                        return new EmailValidationOutcome(
                            false,
                            cacheable,
                            "itgeneuy041",
                            emailValidationRequest);
                    }
                }
            }

            // The format check runs only when the request asks for it, and when it is skipped the
            // address goes straight on to the DNS checks.
            if (emailValidationRequest.VerifyRfcConformance)
            {
                if (!IsValidEmailAddressFormat(
                    owner,
                    executionOptions,
                    emailValidationRequest.EmailAddress))
                {
                    DraritixTrace.WriteLine(owner, executionOptions,
                        "Email address does not match RFC conformance rules.",
                        "itgeneuy071",
                        LoggingLevel.Warning,
                        argEmailAddress: emailValidationRequest.EmailAddress,
                        tags: LoggingTags.EmailTags);

                    // Format failures are cacheable like the list decisions; only the two DNS
                    // rejections below can return a non-cacheable outcome.
                    cacheable = true;
                    return new EmailValidationOutcome(
                        false,
                        cacheable,
                        "itgeneuy042",
                        emailValidationRequest);
                }

                DraritixTrace.WriteLine(owner, executionOptions,
                    "Email address matches RFC conformance rules.",
                    "itgeneuy072",
                    LoggingLevel.Debug,
                    argEmailAddress: emailValidationRequest.EmailAddress,
                    tags: LoggingTags.EmailTags);
            }
            else
            {
                DraritixTrace.WriteLine(owner, executionOptions,
                    "Email address does not have to conform to RFC rules.",
                    "itgeneuy073",
                    LoggingLevel.Debug,
                    argEmailAddress: emailValidationRequest.EmailAddress,
                    tags: LoggingTags.EmailTags);
            }

            // The MX check runs before the A check, so an address that fails both reports the MX
            // rejection code.
            if (emailValidationRequest.VerifyMxRecord)
            {
                var (mxRecordExists, mxConclusion)
                    = MxRecordExists(
                        owner,
                        executionOptions,
                        emailValidationRequest.EmailAddress,
                        maxtries,
                        retryIntervalMs,
                        maxDurationLookupMs);

                // A lookup that timed out, threw or stayed undetermined gives a non-cacheable
                // rejection, while a definite absence stays cacheable.
                cacheable = mxConclusion;

                if (!mxRecordExists)
                {
                    DraritixTrace.WriteLine(owner, executionOptions,
                        $"Email address '{emailValidationRequest.EmailAddress}' does not have an MX DNS-record; cacheable {cacheable}.",
                        "itgeneuy074",
                        LoggingLevel.Warning,
                        argEmailAddress: emailValidationRequest.EmailAddress,
                        tags: LoggingTags.EmailTags);

                    return new EmailValidationOutcome(
                        false,
                        cacheable,
                        "itgeneuy043",
                        emailValidationRequest);
                }

                DraritixTrace.WriteLine(owner, executionOptions,
                    $"Email address '{emailValidationRequest.EmailAddress}' has an MX DNS-record; cacheable {cacheable}.",
                    "itgeneuy075",
                    LoggingLevel.Debug,
                    argEmailAddress: emailValidationRequest.EmailAddress,
                    tags: LoggingTags.EmailTags);
            }
            else
            {
                DraritixTrace.WriteLine(owner, executionOptions,
                    $"Email address '{emailValidationRequest.EmailAddress}' does not have to have an MX DNS-record.",
                    "itgeneuy076",
                    LoggingLevel.Debug,
                    argEmailAddress: emailValidationRequest.EmailAddress,
                    tags: LoggingTags.EmailTags);
            }

            // This lookup takes the same retry limits as the MX lookup and returns an existence
            // flag together with a conclusion flag.
            if (emailValidationRequest.VerifyARecord)
            {
                var (aRecordExists, aConclusion)
                    = ARecordExists(
                        owner,
                        executionOptions,
                        emailValidationRequest.EmailAddress,
                        maxtries,
                        retryIntervalMs,
                        maxDurationLookupMs);

                // This overwrites the MX conclusion but affects only the rejection directly below,
                // because every later return sets cacheable to true again. As a result, an address
                // that passes is cacheable even when one of its lookups was undetermined.
                cacheable = aConclusion;

                if (!aRecordExists)
                {
                    DraritixTrace.WriteLine(owner, executionOptions,
                        $"Email address does not have a DNS-record of type 'A'; cacheable {cacheable}.",
                        "itgeneuy077",
                        LoggingLevel.Warning,
                        argEmailAddress: emailValidationRequest.EmailAddress,
                        tags: LoggingTags.EmailTags);

                    // The code differs from the MX rejection, so the outcome shows which lookup
                    // failed.
                    return new EmailValidationOutcome(
                        false,
                        cacheable,
                        "itgeneuy044",
                        emailValidationRequest);
                }

                DraritixTrace.WriteLine(owner, executionOptions,
                    $"Email address has a DNS-record of type 'A'; cacheable {cacheable}.",
                    "itgeneuy078",
                    LoggingLevel.Debug,
                    argEmailAddress: emailValidationRequest.EmailAddress,
                    tags: LoggingTags.EmailTags);
            }
            else
            {
                DraritixTrace.WriteLine(owner, executionOptions,
                    "Email address does need to have a DNS-record of type 'A'.",
                    "itgeneuy079",
                    LoggingLevel.Debug,
                    argEmailAddress: emailValidationRequest.EmailAddress,
                    tags: LoggingTags.EmailTags);
            }

            lock (emlLock)
            {
                // The dictionary holds only the categories the request forbids, keyed by a
                // category name that later selects the result code. It is built fresh on each
                // call, but the lists and pattern sets it references are shared, which is why the
                // lock is held.
                var patterns = new Dictionary<string, (EmailAddressPatterns emailAddressPatterns, HashSet<string> domains)>();
                // Each Allow flag in the request opts out of one category, and a category is added
                // only when its flag is false.
                if (!emailValidationRequest.AllowNonBusiness)
                {
                    // Non-business addresses are checked against both a domain list and a pattern
                    // set.
                    patterns.AddSafe(
                        owner,
                        executionOptions,
                        "non-business",
                        (nonBusinessEmailAddressPatterns, nonBusinessList));
                }

                if (!emailValidationRequest.AllowNonServiceArea)
                {
                    // This category has only a pattern set; its domain slot is left null, which
                    // the null test in the loop handles.
                    patterns.AddSafe(
                        owner,
                        executionOptions,
                        "non-service-area",
                        (explicitlyDisallowedCountryEmailAddressPatterns, default));
                }

                if (!emailValidationRequest.AllowTemporary)
                {
                    patterns.AddSafe(
                        owner,
                        executionOptions,
                        "temporary",
                        (temporaryEmailAddressPatterns, temporaryList));
                }

                if (!emailValidationRequest.AllowAnonymous)
                {
                    patterns.AddSafe(
                        owner,
                        executionOptions,
                        "anonymous",
                        (anonymousEmailAddressPatterns, anonymousList));
                }

                // Each forbidden category is tried in turn, and the first match rejects. The
                // domain test comes before the pattern test, and the two report different result
                // codes for the same category.
                foreach (var keyValuePair in patterns)
                {
                    // The null guard is needed for categories registered without a domain list,
                    // such as non-service-area.
                    if (keyValuePair.Value.domains != null
                        && keyValuePair.Value.domains.Contains(hostname))
                    {
                        DraritixTrace.WriteLine(owner, executionOptions,
                            $"Email address '{emailValidationRequest.EmailAddress}' matches {keyValuePair.Key} pattern '{hostname}'.",
                            "itgeneuy129",
                            LoggingLevel.Debug,
                            argEmailAddress: emailValidationRequest.EmailAddress,
                            tags: LoggingTags.EmailTags);

                        cacheable = true;
                        // The result code for a domain match is chosen by category name.
                        return new EmailValidationOutcome(
                            false,
                            cacheable,
                            keyValuePair.Key switch
                            {
                                "non-business" => "itgeneuy130",
                                "non-service-area" => "itgeneuy131",
                                "temporary" => "itgeneuy132",
                                "anonymous" => "itgeneuy133",
                                _ => "itgeneuy134"
                            },
                            emailValidationRequest);
                    }

                    // The pattern test uses the full address and is also guarded against a null
                    // pattern set.
                    if (keyValuePair.Value.emailAddressPatterns != null
                        && keyValuePair.Value.emailAddressPatterns.GetEmailAddressMatchesPattern(
                            owner,
                            executionOptions,
                            emailValidationRequest.EmailAddress,
                            out EmailAddressPattern emailAddressPattern))
                    {
                        DraritixTrace.WriteLine(owner, executionOptions,
                            $"Email address '{emailValidationRequest.EmailAddress}' matches {keyValuePair.Key} pattern '{emailAddressPattern}'.",
                            "itgeneuy080",
                            LoggingLevel.Debug,
                            argEmailAddress: emailValidationRequest.EmailAddress,
                            tags: LoggingTags.EmailTags);

                        cacheable = true;
                        return new EmailValidationOutcome(
                            false,
                            cacheable,
                            keyValuePair.Key switch
                            {
                                "non-business" => "itgeneuy048",
                                "non-service-area" => "itgeneuy059",
                                "temporary" => "itgeneuy049",
                                "anonymous" => "itgeneuy050",
                                _ => "itgeneuy045"
                            },
                            emailValidationRequest);
                    }

                    // This is logged for each forbidden category that did not match, before the
                    // loop moves on to the next one.
                    DraritixTrace.WriteLine(owner, executionOptions,
                        $"Email address does not match a '{keyValuePair.Key}' email address.",
                        "itgeneuy081",
                        LoggingLevel.Debug,
                        argEmailAddress: emailValidationRequest.EmailAddress,
                        tags: LoggingTags.EmailTags);
                }
            }

            // This is a plain substring test on "@draritix" and ignores case. It runs only after
            // all list, format, DNS and category checks have passed.
            if (!emailValidationRequest.AllowDraritix
                && emailValidationRequest.EmailAddress.IndexOf("@draritix", StringComparison.OrdinalIgnoreCase)
                != -1)
            {
                // Requesters judged to be on the network by ExternalIpAddressRequester pass this
                // check and fall through to the final accepting return.
                if (NetworkUtility.IsUserFromDraritixLan(
                    owner,
                    executionOptions,
                    basicManager,
                    emailValidationRequest.ExternalIpAddressRequester))
                {
                    DraritixTrace.WriteLine(owner, executionOptions,
                        "Draritix email address validation allowed.",
                        "itgeneuy150",
                        LoggingLevel.Debug,
                        argEmailAddress: emailValidationRequest.EmailAddress,
                        tags: LoggingTags.EmailTags);
                }
                else
                {
                    // The machine name, the value from GetDraretro, the identifier from GetIuid
                    // and the device IPv6 address are used only to build the trace message below,
                    // not to decide the outcome.
                    var machineNameFull = DeviceInfoUtility.MachineNameFull;
                    var draretro = DraretroUtility.GetDraretro(owner, executionOptions);
                    var iuid = IuidBasicUtility.GetIuid(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        basicManager,
                        draretro);

                    var ipv6Address = BaseSystemHelper.GetIpV6AddressDeviceInternal(owner, executionOptions, basicManager);

                    DraritixTrace.WriteLine(owner, executionOptions,
                        $"Draritix email address validation is only allowed from within Draritix corporate network. This one is not part of Draritix network: on machine {machineNameFull} on device IP address internal {ipv6Address} and external user IP address {emailValidationRequest.ExternalIpAddressRequester} (network classification: '{LicenseUtility.IsWithinDraritixNetworkArray(owner, executionOptions, basicManager, draretro, iuid)}').",
                        "itgeneuy082",
                        LoggingLevel.Debug,
                        argEmailAddress: emailValidationRequest.EmailAddress,
                        tags: LoggingTags.EmailTags);

                    // This rejection is marked cacheable even though it depends on the requester's
                    // IP address and not only on the email address.
                    cacheable = true;

                    return new EmailValidationOutcome(
                        false,
                        cacheable,
                        "itgeneuy046",
                        emailValidationRequest);
                }
            }

            // This is reached only when no enabled check rejected the address, so it is accepted
            // and marked cacheable.
            cacheable = true;
            return new EmailValidationOutcome(
                true,
                cacheable,
                "itgeneuy047",
                emailValidationRequest);
        }

        /// <summary>
        /// Get the host name within an email address.
        /// </summary>
        /// <param name="owner">Owner of the actions, like connection</param>
        /// <param name="executionOptions">How to execute</param>
        /// <param name="emailAddress">Email address to parse.</param>
        /// <returns>Host name or null when not found.</returns>
        public static string GetHostNameFromEmail(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string emailAddress)
        {
            // Null or empty input yields null, which MxRecordExists treats as having no host name.
            if (string.IsNullOrEmpty(emailAddress))
            {
                return null;
            }

            return emailAddress.Split('@').LastOrDefault();
        }

        /// <summary>
        /// Check existence of a valid MX-record for the email address concerned.
        /// </summary>
        /// <param name="owner">Owner of the actions, like connection</param>
        /// <param name="executionOptions">How to execute</param>
        /// <param name="emailAddress">Get host name to validate.</param>
        /// <param name="maxTries">Maximum number of DNS-record lookup tries.</param>
        /// <param name="retryIntervalMs">Interval between tries.</param>
        /// <param name="maxDurationLookupMs">Maximum number of milliseconds for DNS lookup.</param>
        /// <returns>MX-records existence and its cachability.</returns>
        public static (bool mxRecordExists, bool mxCheckConcluded) MxRecordExists(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string emailAddress,
            int? maxTries,
            int? retryIntervalMs,
            int? maxDurationLookupMs)
        {
            // Initialize runs here too, so this method does not depend on a caller having run it
            // first.
            Initialize(owner, executionOptions);

            // This uses the split on the last '@' rather than GetDomainName, so an input without
            // '@' is looked up in full as a host name.
            var hostname = GetHostNameFromEmail(
                owner,
                executionOptions,
                emailAddress);

            if (!string.IsNullOrEmpty(hostname))
            {
                try
                {
                    // The first value tells whether the lookup reached a conclusion, as the
                    // "Undetermined" message below shows. The retry limits pass through unchanged,
                    // including null when the caller supplies none.
                    var (result, mxRecords)
                        = nDnsQuery.GetMxRecords(
                            owner,
                            executionOptions,
                            hostname,
                            maxTries,
                            retryIntervalMs,
                            maxDurationLookupMs);

                    // A null record collection counts as zero records, so existence is judged by
                    // count alone.
                    var mxCount = mxRecords?.Count ?? 0;
                    if (result)
                    {
                        DraritixTrace.WriteLine(owner, executionOptions,
                            $"Found {mxCount:N0} DNS MX-records for email address '{emailAddress}' using host name '{hostname}' in at most {maxTries:N0} tries, apart by {retryIntervalMs:N0} ms.",
                            "itgeneuy060",
                            LoggingLevel.Debug,
                            argEmailAddress: emailAddress,
                            duration: retryIntervalMs,
                            tags: LoggingTags.EmailTags);
                    }
                    else
                    {
                        DraritixTrace.WriteLine(owner, executionOptions,
                            $"Undetermined; found {mxCount:N0} DNS MX-records for email address '{emailAddress}' using host name '{hostname}' in at most {maxTries:N0} tries, apart by {retryIntervalMs:N0} ms.",
                            "itgeneuy112",
                            LoggingLevel.Debug,
                            argEmailAddress: emailAddress,
                            duration: retryIntervalMs,
                            tags: LoggingTags.EmailTags);
                    }

                    // Existence and conclusion are independent: records found in an undetermined
                    // lookup give (true, false), and a concluded lookup with no records gives
                    // (false, true).
                    return (mxCount > 0, result);
                }
                catch (Exception e)
                {
                    // Any exception from the lookup is logged and turned into an absent,
                    // undetermined result instead of propagating.
                    DraritixTrace.WriteLine(owner, executionOptions,
                        $"No DNS MX-record found for '{emailAddress}' on host name '{hostname}' due to '{e}'.",
                        "itgeneuy061",
                        LoggingLevel.Debug,
                        argEmailAddress: emailAddress,
                        tags: LoggingTags.EmailTags);

                    // (false, false) makes the caller reject the address without marking the
                    // outcome cacheable.
                    return (false, false);
                }
            }

            // With no host name there is nothing to look up.
            DraritixTrace.WriteLine(owner, executionOptions,
                "No host name on email address to validate MX-record for.",
                "itgeneuy062",
                LoggingLevel.Debug,
                argEmailAddress: emailAddress,
                tags: LoggingTags.EmailTags);

            // The missing host is treated as a definite answer, so (false, true) lets the caller
            // cache the rejection.
            return (false, true);
        }
    }
}
