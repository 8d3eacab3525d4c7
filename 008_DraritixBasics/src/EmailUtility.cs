using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text.RegularExpressions;

namespace Draritix.Basics;

/// <summary>
/// Utilities for identification and validation of email addresses.
/// <p/>
/// See https://en.wikipedia.org/wiki/Email_address#Verification_of_existence_of_email_address
/// </summary>
public static partial class EmailUtility
{
    /// <summary>
    /// Maximum in seconds which a validation should stayed cached.
    /// </summary>
    private const int ValidationMaximumAgeMajoritySeconds = 60 * 60;

    /// <summary>
    /// Maximum in seconds which a validation should keep staying the same on rfc.
    /// </summary>
    private const int ValidationMaximumAgeIamMinoritySeconds = 30;

    /// <summary>
    /// Maximum in seconds an outcome should be kept in cache.
    /// </summary>
    private const int ValidationMassPurgeMaximumAgeSeconds = 900;

    /// <summary>
    /// Validated email addresses for reducing validation time.
    /// </summary>
    private static ConcurrentDictionary<string, EmailValidationOutcome>
        mHistoricalEmailValidationOutcomesByRequestKey = new ConcurrentDictionary<string, EmailValidationOutcome>();

    /// <summary>
    /// Historical occurrences of validated email patterns.
    /// </summary>
    private static ConcurrentDictionary<string, bool>
        mHistoricalEmailDomainVersusTldMatches = new ConcurrentDictionary<string, bool>();

    /// <summary>
    /// Count in which updating the historical list should be prevented.
    /// </summary>
    private const int HistoricalPatternIdentificationCountLimit = 100000;

    /// <summary>
    /// Synchronization object for patterns list edits.
    /// </summary>
    private static object
        mHistoricalPatternLock = new object();

    /// <summary>
    /// System.
    /// </summary>
    private static readonly
        EmailAddressPatterns SystemServiceAreaEmailAddressPatterns;

    /// <summary>
    /// Production systems, like on VPS.
    /// </summary>
    private static readonly
        EmailAddressPatterns ProductionServiceAreaEmailAddressPatterns;

    /// <summary>
    /// Test systems, acceptance etcetera.
    /// </summary>
    private static readonly
        EmailAddressPatterns TestServiceAreaEmailAddressPatterns;

    /// <summary>
    /// Non-production systems as surviving on developers workstations.
    /// </summary>
    private static readonly
        EmailAddressPatterns WorkstationServiceAreaEmailAddressPatterns;

    /// <summary>
    /// Unknown systems.
    /// </summary>
    private static readonly
        EmailAddressPatterns UnknownServiceAreaEmailAddressPatterns;

    /// <summary>
    /// Non-personal email address divisions.
    /// </summary>
    private static readonly
        EmailAddressPatterns NonPersonalEmailDivisions;

    /// <summary>
    /// Email addresses which are distinctly different from ones of a ordinary party.
    /// </summary>
    private static readonly List<EmailAddressPatterns>
        OrdinaryEmailAddressPatterns;

    /// <summary>
    /// Generated temporary e-mail addresses, on blacklist.
    /// </summary>
    private static readonly HashSet<string>
        TemporaryTopLevelDomains;

    /// <summary>
    /// Generated anonymous e-mail addresses or e-mail forwarding services listed after first entering and buying, on blacklist.
    /// </summary>
    private static readonly HashSet<string>
        ExplicitTopLevelDomains;

    private static readonly HashSet<string>
        OfficialDomainNames;

    private static readonly HashSet<string>
        PersonalDomainNames;

    private static readonly HashSet<string>
        NonPersonalDomainNames;

    private static readonly GlobalState
        GlobalState;

    private static SemaphoreSlimInstrumented?
        semaphoreEmailValidation;

    /// <summary>
    /// For tracing.
    /// </summary>
    private static ExecutionOptions?
        executionOptions;

    private const SqlExecutionStep?
        sqlExecutionStep = null;

    private static bool
        dnsVerificationUnavailable;

    /// <summary>
    /// Retrieves the cleaned (aliasless unless allowPlusSign) email address or null if invalid.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions">Execution tracing information.</param>
    /// <param name="emailAddress"></param>
    /// <param name="allowPlusSign"></param>
    /// <returns>null, if invalid (for instance missing TLD such as 'com' or 'nl'. If allowed a cleaned one.</returns>
    /// <exception cref="Exception"></exception>
    public static string? GetCleanedEmailAddress(GlobalState owner, ExecutionOptions executionOptions, string? emailAddress, bool allowPlusSign = false, bool checkTld = true)
    {
        try
        {
            // Null is passed straight through and is never validated. An empty string continues
            // and ends up as null from the format check.
            if (emailAddress == null) return emailAddress;
            
            var recordedInputEmailAddress = emailAddress.ToLower().TrimAllWhitespaces();

            if (!allowPlusSign && recordedInputEmailAddress.Contains("+"))
            {
                // Remove anything after first + sign before at sign
                recordedInputEmailAddress = Regex.Replace(recordedInputEmailAddress, @"\+.*@", "@");
            }
  
            // Validation runs on the cleaned value. An address whose only plus sign was an alias
            // in front of the at-sign therefore passes even when allowPlusSign is false. The last
            // argument permits the hard-coded TLD fallback list.
            if (!IsValidEmailAddressFormat(owner, executionOptions, recordedInputEmailAddress, allowPlusSign, checkTld, true))
            { 
              return null;
            }

            return recordedInputEmailAddress;
        }
        catch (Exception ex)
        {
            // The input address is attached to the exception data for diagnosis, and the exception
            // is rethrown with its original stack.
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-email-clean-email-address", emailAddress, false);
            throw;
        }
    }

    [return: NotNullIfNotNull("emailAddress")]
    public static string? GetEmailTld(string? emailAddress)
    {
        if (string.IsNullOrEmpty(emailAddress))
        {
            return null;
        }

        var pos = emailAddress.LastIndexOf(".");

        if (pos == -1)
        {
            return string.Empty;
        }

        return emailAddress.Substring(pos + 1);
    }

    /// <summary>
    /// Checks if the email address is on a list of valid TLD's.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions">Execution tracing information.</param>
    /// <param name="emailAddress"></param>
    /// <param name="allowPlusSign">.</param>
    /// <param name="checkTld"></param>
    /// <param name="allowUseOfHardCodedTldFallbackList"></param>
    /// <returns>true, if valid (format and TLD).</returns>
    public static bool IsValidEmailAddressFormat(
      GlobalState owner
      , ExecutionOptions executionOptions
      , [NotNullWhen(true)]string? emailAddress
      , bool allowPlusSign = false
      , bool checkTld = true
      , bool allowUseOfHardCodedTldFallbackList = true
    )
    {
        try
        {
            if (string.IsNullOrEmpty(emailAddress))
            {
                DraritixTrace.WriteLine(
                    owner
                    , executionOptions
                    , $"Email address '{emailAddress}' empty."
                    , "itgeneby009"
                    , LoggingLevel.Debug
                    , null, null, null, null, null
                    , null, null, null, null, null
                    , null, null, null, null, null, null, null, null, null, null
                    , emailAddress
                );

                return false;
            }

            if (emailAddress.Length < 5)
            {
                DraritixTrace.WriteLine(
                    owner
                    , executionOptions
                    , $"Email address '{emailAddress}' too short."
                    , "itgeneby001"
                    , LoggingLevel.Debug
                    , null, null, null, null, null
                    , null, null, null, null, null
                    , null, null, null, null, null, null, null, null, null, null
                    , emailAddress
                );

                return false;
            }

            if (!emailAddress.Contains("@"))
            {
                DraritixTrace.WriteLine(
                    owner
                    , executionOptions
                    , $"Email address '{emailAddress}' does not contain an at-sign."
                    , "itgeneby002"
                    , LoggingLevel.Debug
                    , null, null, null, null, null
                    , null, null, null, null, null
                    , null, null, null, null, null, null, null, null, null, null
                    , emailAddress
                );

                return false;
            }

            if (!emailAddress.Contains("."))
            {
                DraritixTrace.WriteLine(
                    owner
                    , executionOptions
                    , $"Email address '{emailAddress}' does not contain a dot as domain level separator."
                    , "itgeneby003"
                    , LoggingLevel.Debug
                    , null, null, null, null, null
                    , null, null, null, null, null
                    , null, null, null, null, null, null, null, null, null, null
                    , emailAddress
                );

                return false;
            }

            // Only the local part may contain a plus sign, and only when allowPlusSign is true.
            // Quoted local parts and non-ASCII characters are never accepted.
            string name = allowPlusSign ? "[+a-zA-Z0-9!#$%&'*/=?^_`{|}~.-]" : "[a-zA-Z0-9!#$%&'*/=?^_`{|}~.-]";
            string domain_part = "[a-zA-Z0-9-]";
            string local_part = "[a-zA-Z0-9.-]";

            // Group 1 is the part before the at-sign and group 2 is the host. The first host label
            // may not contain a dot, so the host always holds at least one dot and never starts
            // with one. The text after that first dot may contain further dots, which is why the
            // dot checks below are needed.
            Match match = Regex.Match(
                emailAddress
                , $@"^({name}+)@({domain_part}+\.{local_part}+)$"
                , RegexOptions.IgnoreCase
            );

            if (!match.Success)
            {
                DraritixTrace.WriteLine(
                    owner
                    , executionOptions
                    , $"Email address '{emailAddress}' does not match pattern 'name@host.tld'."
                    , "itgeneby004"
                    , LoggingLevel.Debug
                    , null, null, null, null, null
                    , null, null, null, null, null
                    , null, null, null, null, null, null, null, null, null, null
                    , emailAddress
                );

                return false;
            }

            if (match.Groups.Count != 3)
            {
                DraritixTrace.WriteLine(
                    owner
                    , executionOptions
                    , $"Email address '{emailAddress}' has wrong format."
                    , "itgeneby005"
                    , LoggingLevel.Debug
                    , null, null, null, null, null
                    , null, null, null, null, null
                    , null, null, null, null, null, null, null, null, null, null
                    , emailAddress
                );

                return false;
            }

            /*
             * No consecutive dots in local_part:
             *
             * name@host[SINGLE-DOT]tld
             *
             */
            var host = match.Groups[2].Value;

            // The regex still lets a host such as "example.nl." through, because later labels may
            // contain dots.
            if (host.EndsWith("."))
            {
                DraritixTrace.WriteLine(
                    owner
                    , executionOptions
                    , $"Email address '{emailAddress}' ends with a dot."
                    , "itgeneby006"
                    , LoggingLevel.Debug
                    , null, null, null, null, null
                    , null, null, null, null, null
                    , null, null, null, null, null, null, null, null, null, null
                    , emailAddress
                );

                return false;
            }

            if (host.StartsWith("."))
            {
                DraritixTrace.WriteLine(
                    owner
                    , executionOptions
                    , $"Email address '{emailAddress}' starts with a dot."
                    , "itgeneby007"
                    , LoggingLevel.Debug
                    , null, null, null, null, null
                    , null, null, null, null, null
                    , null, null, null, null, null, null, null, null, null, null
                    , emailAddress
                );

                return false;
            }

            // The regex also accepts a host such as "mail.example..nl", so consecutive dots are
            // rejected here.
            if (host.Contains(".."))
            {
                DraritixTrace.WriteLine(
                    owner
                    , executionOptions
                    , $"Email address '{emailAddress}' has consecutive dots."
                    , "itgeneby008"
                    , LoggingLevel.Debug
                    , null, null, null, null, null
                    , null, null, null, null, null
                    , null, null, null, null, null, null, null, null, null, null
                    , emailAddress
                );

                return false;
            }

            if (checkTld)
            {
                // The TLD is taken from the host, so "mail.example.com" is checked as "com". The
                // last argument decides whether the hard-coded TLD list may be used when the
                // cached list is not available.
                string tld = GetEmailTld(host);
                bool everythingOkay = HttpHelper.IsOnTldPreloadListCached(owner, executionOptions, tld, null, allowUseOfHardCodedTldFallbackList);

                if (!everythingOkay)
                {
                    DraritixTrace.WriteLine(
                        owner
                        , executionOptions
                        , $"Email address '{emailAddress}' has invalid TLD '{tld}'."
                        , "itgeneby010"
                        , LoggingLevel.Debug
                        , null, null, null, null, null
                        , null, null, null, null, null
                        , null, null, null, null, null, null, null, null, null, null
                        , emailAddress
                    );

                    return false;
                }
            }

            return true;
        }
        catch (Exception ex)
        { 
          ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-email-validate-email-address", emailAddress, false);
          throw;
        }
    }

    /// <summary>
    /// Checks if the email address is a generic company email address.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions">Execution tracing information.</param>
    /// <param name="sqlExecutionStep"></param>
    /// <param name="basicManager">Manager.</param>
    /// <param name="emailAddress">Email address to validate.</param>
    /// <param name="verifyAll"></param>
    /// <returns>Validation outcome.</returns>
    public static EmailValidationOutcome IsBusinessEmailAddressCached(
      GlobalState owner
      , ExecutionOptions executionOptions
      , SqlExecutionStep? sqlExecutionStep
      , IBasicProviderManager? basicManager
      , string? emailAddress
      , bool verifyAll
    )
    {
        // verifyAll turns on the RFC conformance check and switches off every "allow" flag except
        // allowDraritix, which is always false. MX and A record checks are never requested through
        // this overload.
        return IsBusinessEmailAddressCached(
            owner
            , executionOptions
            , sqlExecutionStep
            , basicManager
            , emailAddress
            , verifyAll
            , false
            , false
            , !verifyAll
            , !verifyAll
            , !verifyAll
            , !verifyAll
            , false
        );
    }

    /// <summary>
    /// Checks if the email address is a generic company email address.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions">Execution tracing information.</param>
    /// <param name="sqlExecutionStep"></param>
    /// <param name="basicManager">Manager.</param>
    /// <param name="emailAddress">Email address to validate.</param>
    /// <param name="verifyRfcConformance"></param>
    /// <param name="verifyMxRecord"></param>
    /// <param name="verifyARecord"></param>
    /// <param name="allowNonBusiness"></param>
    /// <param name="allowNonServiceArea"></param>
    /// <param name="allowTemporary"></param>
    /// <param name="allowAnonymous"></param>
    /// <param name="allowDraritix"></param>
    /// <returns>Validation outcome.</returns>
    public static EmailValidationOutcome IsBusinessEmailAddressCached(GlobalState owner
      , ExecutionOptions executionOptions
      , SqlExecutionStep? sqlExecutionStep
      , IBasicProviderManager? basicManager
      , string? emailAddress
      , bool verifyRfcConformance
      , bool verifyMxRecord
      , bool verifyARecord
      , bool allowNonBusiness
      , bool allowNonServiceArea
      , bool allowTemporary
      , bool allowAnonymous
      , bool allowDraritix
    )
    {
        /*
         * Validation check only. Never needs to be compared to current email address.
         */
        var emailValidationRequest = new EmailValidationRequest(
            owner
            , executionOptions
            , emailAddress
            , verifyRfcConformance
            , verifyMxRecord
            , verifyARecord
            , allowNonBusiness
            , allowNonServiceArea
            , allowTemporary
            , allowAnonymous
            , allowDraritix
        );

        // Entries are kept per request key. A hit is returned only while it is young enough;
        // otherwise it is dropped and recomputed.
        if (mHistoricalEmailValidationOutcomesByRequestKey.TryGetValue(
                emailValidationRequest.CacheKey!
                , out var historicalValidationOutcome
            )
        )
        {
            /*
             * In scenario's with multiple concurring users, assessments can differ.
             */
            var cacheAgeDelta = DateTime.UtcNow - historicalValidationOutcome.EmailValidationRequest.CreatedUtc;
            var cacheAgeSeconds = cacheAgeDelta.TotalSeconds;

            // Valid outcomes are reused for up to 3600 seconds. Invalid outcomes are reused for
            // only 30 seconds, so an address that becomes valid is picked up quickly. For example,
            // an invalid outcome 45 seconds old is recomputed, while a valid one 45 seconds old is
            // returned.
            if (historicalValidationOutcome.IsValid && cacheAgeSeconds < ValidationMaximumAgeMajoritySeconds)
            {
                /*
                 * Valid with acceptable age, return from cache.
                 */
                return historicalValidationOutcome;
            }

            if (!historicalValidationOutcome.IsValid && cacheAgeSeconds < ValidationMaximumAgeIamMinoritySeconds)
            {
                /*
                 * Invalid with acceptable age, return from cache.
                 */
                return historicalValidationOutcome;
            }

            // The stale entry must be removed first. TryAdd below never overwrites, so without
            // this removal the fresh outcome could not be stored. If a concurrent caller adds an
            // entry in between, that entry is kept and this result is only returned.
            mHistoricalEmailValidationOutcomesByRequestKey.TryRemove(
                emailValidationRequest.CacheKey!
                , out _
            );

            // A mass purge only happens when a stale hit is older than 900 seconds. Entries that
            // are never looked up again stay in the dictionary until some other lookup triggers a
            // purge. The trigger uses ">" while the sweep uses ">=", so an entry of exactly 900
            // seconds is purged by a sweep but does not start one.
            if (cacheAgeSeconds > ValidationMassPurgeMaximumAgeSeconds)
            {
                // Create space after a while.

                var purgeCount = 0;

                // ConcurrentDictionary permits removal while it is being enumerated. Entries added
                // or removed by other threads during the sweep may or may not be seen, which is
                // why the logged count is approximate.
                foreach (var pair in mHistoricalEmailValidationOutcomesByRequestKey)
                {
                    // The age is measured again for every entry against the current time, and it
                    // reuses the variables of the original hit.
                    cacheAgeDelta = DateTime.UtcNow - pair.Value.EmailValidationRequest.CreatedUtc;
                    cacheAgeSeconds = cacheAgeDelta.TotalSeconds;

                    if (cacheAgeSeconds >= ValidationMassPurgeMaximumAgeSeconds)
                    {
                        mHistoricalEmailValidationOutcomesByRequestKey.TryRemove(
                            pair.Key
                            , out _
                        );

                        purgeCount++;
                    }
                }

                DraritixTrace.WriteLine(
                    owner
                    , executionOptions
                    , $"Mass purged approximately {purgeCount:N0} email cache validation entries."
                    , "itgeneuy113"
                    , LoggingLevel.Debug
                    , null
                    , null
                    , null
                    , purgeCount
                    , LoggingTags.EmailTags
                );

            }
        }

        var result = IsBusinessEmailAddressUncached(
            owner
            , executionOptions
            , sqlExecutionStep
            , basicManager
            , emailValidationRequest
        );

        // Outcomes that are not cacheable are recomputed on every call. That includes the full
        // uncached validation work.
        if (result.IsCacheable)
        {
            mHistoricalEmailValidationOutcomesByRequestKey.TryAdd(emailValidationRequest.CacheKey!, result);
        }
        else
        {
            DraritixTrace.WriteLine(
                owner
                , executionOptions
                , $"Email validation can not be cached."
                , "itgeneuy115"
                , LoggingLevel.Debug
                , null
                , emailValidationRequest.CacheKey!
                , null
                , null
                , LoggingTags.EmailTags
            );

        }

        return result;
    }

    public static string? GetDomainName(
      GlobalState owner
      , ExecutionOptions executionOptions
      , string? emailAddress
      , bool includeAtSign
    )
    {
        if (string.IsNullOrEmpty(emailAddress)) return null;

        var pos = emailAddress.IndexOf('@');

        // Null is returned when there is no at-sign or when the address starts with one. The rest
        // of the address is not validated.
        if (pos <= 0) return null;

        return emailAddress.Substring(pos + (includeAtSign ? 0 : 1)).ToLower();
    }

}
