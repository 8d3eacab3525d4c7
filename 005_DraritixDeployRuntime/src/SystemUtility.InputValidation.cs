/*
 * Validates data entered during a deployment and keeps the shared lookup tables and lazily created
 * values that this validation uses. An email address is checked in a fixed order: explicit allow
 * rules, explicit deny rules, optional RFC format checking, then the blocked categories, then a
 * rule that limits the company's own domain to its network. Separate DNS helpers check for MX and
 * A records, and both take the host name after the last at-sign. Phone numbers are checked with
 * the PhoneNumbers library against a single default region, and first and last names are checked
 * against length and block lists. The email and DNS methods call Initialize before they do any
 * work, and the lazily created values are guarded by double-checked locks.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

using PhoneNumbers;

using WixSharp;

namespace Draritix.Deploy.Runtime
{
    /// <summary>
    /// System resource utility methods.
    /// </summary>
    public static partial class SystemUtility
    {
        #region Properties

        /// <summary>
        /// Evaluated once, when the type initializes, by comparing the current UTC time with a
        /// fixed cutoff. It is true only before that cutoff, and a process that started earlier
        /// keeps its value. Every LogLineIf call in this file passes this flag, so after the cutoff
        /// those diagnostic lines are skipped.
        /// </summary>
        internal static bool diagnosticLoggingEnabled = DateTime.UtcNow <= new DateTime(2024, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        /// <summary>
        /// Read once from this assembly's metadata and kept as text for the life of the process.
        /// </summary>
        private static string assemblyVersion = typeof(SystemUtility).Assembly.GetName().Version.ToString();
        private static object valueLock1 = new object();
        private static string cachedValue1 = null;
        private static object valueLock2 = new object();
        private static string cachedValue2 = null;
        private static object valueLock3 = new object();
        private static string cachedValue3 = null;
        private static object valueLock4 = new object();
        private static string cachedValue4 = null;
        /// <summary>
        /// Uses OrdinalIgnoreCase, so "guest" and "GUEST" both match the "Guest" entry.
        /// </summary>
        private static readonly HashSet<string> genericUserNames = new HashSet<string>(
            new[]
            {
                "Gebruiker"
                ,"1"
                ,"2"
                ,"3"
                ,"Account"
                ,"algemeen"
                ,"consultant"
                ,"demo"
                ,"eigenaar"
                ,"Guest"
                ,"mobileuser"
                ,"mobileusers"
                ,"owner"
                ,"pc"
                ,"prod"                
                ,"stagiair"
                ,"support"
                ,"test"
                ,"User"
                ,"usuario"
            }
            , StringComparer.OrdinalIgnoreCase
        );

        /// <summary>
        /// Uses the same case-insensitive comparison as the generic user names.
        /// </summary>
        private static HashSet<string> excludedIdentifiers = new HashSet<string>(
            new[]
            {
                "1"
            }
            , StringComparer.OrdinalIgnoreCase
        );

        #region Email address verification

        /// <summary>
        /// Outer lock for every read of the pattern objects and domain sets below. Inside it, code
        /// that takes a second lock takes it on the specific pattern object after this one; keeping
        /// that order everywhere keeps the two locks from deadlocking.
        /// </summary>
        private static object emailAddressPatternsLock = new object();
        /// <summary>
        /// One pattern set per category. The second argument is the key that
        /// IsBusinessEmailAddressUncached also uses as its category label.
        /// </summary>
        private static EmailAddressPatterns nonBusinessEmailAddressPatterns = new EmailAddressPatterns(null, "non-business");
        private static EmailAddressPatterns anonymousEmailAddressPatterns = new EmailAddressPatterns(null, "anonymous");
        private static EmailAddressPatterns temporaryEmailAddressPatterns = new EmailAddressPatterns(null, "temporary");
        private static EmailAddressPatterns allowedEmailAddressPatterns = new EmailAddressPatterns(null, "allowed");
        private static EmailAddressPatterns disallowedEmailAddressPatterns = new EmailAddressPatterns(null, "disallowed");
        private static EmailAddressPatterns disallowedCountriesEmailAddressPatterns = new EmailAddressPatterns(null, "disallowed-countries");
        private static HashSet<string> nonBusinessDomains = new HashSet<string>();
        private static HashSet<string> anonymousDomains = new HashSet<string>();
        private static HashSet<string> temporaryDomains = new HashSet<string>();
        private static HashSet<string> allowedDomains = new HashSet<string>();
        private static HashSet<string> disallowedDomains = new HashSet<string>();

        #endregion

        private static bool flag1 = false;
        private static SemaphoreSlim semaphore1 = new SemaphoreSlim(1, 1);
        private static object lock1 = new object();
        private static readonly object lock2 = new object();
        private static bool flag2 = false;
        private static bool flag3 = false;
        private static object lock3 = new object();
        private static bool flag4 = false;
        private static bool flag5 = false;
        private static object lock4 = new object();
        private static bool flag6 = false;
        private static bool flag7 = false;
        private static object lock5 = new object();
        private static object lock6 = new object();
        private static bool flag8 = false;
        private static bool flag9 = false;
        private static object lock7 = new object();
        private static object lock8 = new object();
        private static object lock9 = new object();
        private static readonly string[] officeVersions = new string[] { "15.0", "16.0" };
        private static object lock10 = new object();
        private static object lock11 = new object();
        private static Dictionary<string, bool> booleanResultCache = new Dictionary<string, bool>();
        private static Dictionary<string, (bool, bool, string, string)> checkResultCache = new Dictionary<string, (bool, bool, string, string)>();

        #region Network taps

        /// <summary>
        /// Each entry is stored as an IPv4-mapped IPv6 address. An IPv4 IPAddress is not equal to
        /// its mapped form, so a lookup must also call MapToIPv6 on IPv4 input before Contains can
        /// succeed.
        /// </summary>
        private static HashSet<IPAddress> lanExternalIpAddresses = new HashSet<IPAddress>()
        {
            IPAddress.Parse("203.0.113.1").MapToIPv6()
            , IPAddress.Parse("203.0.113.2").MapToIPv6()
            , IPAddress.Parse("203.0.113.3").MapToIPv6()
        };

        /// <summary>
        /// Stored in the same IPv4-mapped IPv6 form as the LAN set above, so lookups need the same
        /// mapping.
        /// </summary>
        private static HashSet<IPAddress> cloudIpAddresses = new HashSet<IPAddress>()
        {
            IPAddress.Parse("203.0.113.10").MapToIPv6()
            , IPAddress.Parse("203.0.113.11").MapToIPv6()
            , IPAddress.Parse("203.0.113.12").MapToIPv6()
            , IPAddress.Parse("203.0.113.13").MapToIPv6()
            , IPAddress.Parse("203.0.113.14").MapToIPv6()
            , IPAddress.Parse("203.0.113.15").MapToIPv6()
            , IPAddress.Parse("203.0.113.16").MapToIPv6()
            , IPAddress.Parse("203.0.113.17").MapToIPv6()
            , IPAddress.Parse("203.0.113.18").MapToIPv6()
            , IPAddress.Parse("203.0.113.19").MapToIPv6()
            , IPAddress.Parse("203.0.113.20").MapToIPv6()
            , IPAddress.Parse("203.0.113.21").MapToIPv6()
            , IPAddress.Parse("203.0.113.22").MapToIPv6()
            , IPAddress.Parse("203.0.113.23").MapToIPv6()
            , IPAddress.Parse("203.0.113.24").MapToIPv6()
            , IPAddress.Parse("203.0.113.25").MapToIPv6()
        };

        /// <summary>
        /// Uses the default comparer, so a lookup matches only when the casing is exact.
        /// </summary>
        private static HashSet<string> developmentWorkstationNames = new HashSet<string>()
        {
            "WS102", "WS172", "WS193", "WS197", "WS198", "WS203", "WS206", "WS207", "WS212", "WS227", "WS236", "WS238", "YB-484"
        };

        #endregion

        private static bool flag10 = false;
        private static SemaphoreSlim semaphore2 = new SemaphoreSlim(1, 1);
        private static ConcurrentDictionary<string, EmailValidationOutcome> emailValidationOutcomeCache = new ConcurrentDictionary<string, EmailValidationOutcome>();
        private static object ipAddressDeviceInternalLock = new object();

        /// <summary>
        /// Compared against the trimmed input as an exact string. Formatting characters such as
        /// spaces or dashes are not removed first, so "0612 345678" does not match "0612345678".
        /// </summary>
        private static HashSet<string> blockedPhoneNumbers = new HashSet<string>()
        {
            "+31800555", "000000000", "0000000000", "00000000000", "000000000000", "0000000000000", "00000000000000", "000000000000000", "0000000000000000", "00000000000000000", "000000000000000000", "0000000000000000000", "0123456789", "0201234567", "061234567", "0612345678", "0800555", "1234567890"
        };

        private static readonly object phoneNumberUtilLock = new object();

        /// <summary>
        /// Case-sensitive exact match after trimming: "test" is rejected, but "Test" passes this
        /// list.
        /// </summary>
        private static HashSet<string> blockedFirstNames = new HashSet<string>()
        {
            "abc", "abcd", "abcde", "admin", "beheer", "bla", "blah", "first", "gui", "info", "interim", "onbekend", "test", "tympro", "voornaam", "xx"
        };

        /// <summary>
        /// Same case-sensitive rule as the first-name list.
        /// </summary>
        private static HashSet<string> blockedLastNames = new HashSet<string>()
        {
            "abc", "abcd", "abcde", "achternaam", "admin", "bla", "blah", "doe", "info", "last", "onbekend", "test", "tympro", "xx"
        };

        /// <summary>
        /// Holds an empty Version until GetOperatingSystemVersion succeeds for the first time. The
        /// flag after it records that success.
        /// </summary>
        private static Version operatingSystemVersion = new Version();
        private static bool operatingSystemVersionDetermined = false;
        private static object operatingSystemVersionLock = new object();

        /// <summary>
        /// Exact, case-sensitive comparison. An ID equal to one of these clashes with a property
        /// name that the installer reserves.
        /// </summary>
        private static HashSet<string> reservedWixIds = new HashSet<string>()
        {
            "x64", "WindowsVolume", "CustomActionData", "Date"
        };

        #endregion

        #region Email address verification

        /// <summary>
        /// Determine if the email address offered is business-oriented;
        /// it must not be a casually used email address.
        /// </summary>
        /// <param name="sessionState">State of the installation session, possibly <code>null</code>.</param>
        /// <param name="staticValues">Static values, to be filled on every deployment.</param>
        /// <param name="emailValidationRequest">E-mail validation request.</param>
        /// <returns>Outcome of the validation.</returns>
        public static EmailValidationOutcome IsBusinessEmailAddressUncached(SessionState sessionState, StaticValues staticValues, EmailValidationRequest emailValidationRequest)
        {
            // A missing request is an error that throws, whereas a missing address inside the
            // request only produces a rejecting outcome.
            if (emailValidationRequest == null)
            {
                throw new DeployException(sessionState, "itgenmsj221", "Missing email validation request.");
            }
            
            // Runs before any lookup, so the pattern sets and domain sets are in whatever state
            // Initialize leaves them.
            Initialize(sessionState);

            var emailAddress = emailValidationRequest.EmailAddress;

            if (string.IsNullOrEmpty(emailAddress))
            {
                // Returns an outcome with a false first flag and its own message code, so an empty
                // address is reported apart from a malformed one.
                return new EmailValidationOutcome(false, true, "itgenmsj266", emailValidationRequest);
            }

            var indexOfAt = emailAddress.IndexOf('@');

            // IndexOf returns -1 when there is no '@' and 0 when the address starts with one. Both
            // cases are rejected here, so a domain is only taken when some local part exists.
            if (indexOfAt <= 0)
            {
                return new EmailValidationOutcome(false, true, "itgenmsj222", emailValidationRequest);
            }

            var domain = emailAddress.Substring(indexOfAt).ToLower(); // Include at-symbol or otherwise not specific enough.

            #region Allowed by explicit setting?

            // Allow rules are checked before deny rules, so an address that matches both is
            // accepted. An allowed address also returns before the RFC check and the category
            // checks.
            lock (emailAddressPatternsLock)
            {
                // Locked on the allowed-pattern object, inside the outer lock, in the order
                // described at the outer lock's field.
                lock (allowedEmailAddressPatterns)
                {
                    if (allowedDomains.Contains(domain))
                    {
                        LogUtility.LogLineIf(sessionState, diagnosticLoggingEnabled, $"Email address '{emailAddress}' matches explicitly allowed domain '{domain}'.", "itgenmsj223");
                        return new EmailValidationOutcome(true, true, "itgenmsj224", emailValidationRequest);
                    }

                    // GetEmailAddressMatchesPattern reports the matching pattern through the out
                    // variable, and that pattern is used only in the log line.
                    if (allowedEmailAddressPatterns.GetEmailAddressMatchesPattern(sessionState, emailAddress, out var emailAddressPattern))
                    {
                        LogUtility.LogLineIf(sessionState, diagnosticLoggingEnabled, $"Email address '{emailAddress}' matches explicitly allowed pattern '{emailAddressPattern}'.", "itgenmsj225");
                        return new EmailValidationOutcome(true, true, "itgenmsj226", emailValidationRequest);
                    }
                }
            }

            // Deny rules run before the RFC check, so a listed address is rejected with a deny
            // code even if its format is also invalid.
            lock (emailAddressPatternsLock)
            {
                lock (disallowedEmailAddressPatterns)
                {
                    if (disallowedDomains.Contains(domain))
                    {
                        LogUtility.LogLineIf(sessionState, diagnosticLoggingEnabled, $"Email address '{emailAddress}' matches explicitly disallowed domain '{domain}'.", "itgenmsj227");
                        return new EmailValidationOutcome(false, true, "itgenmsj228", emailValidationRequest);
                    }

                    if (disallowedEmailAddressPatterns.GetEmailAddressMatchesPattern(sessionState, emailAddress, out var emailAddressPattern))
                    {
                        LogUtility.LogLineIf(sessionState, diagnosticLoggingEnabled, $"Email address '{emailAddress}' matches explicitly disallowed pattern '{emailAddressPattern}'.", "itgenmsj229");
                        return new EmailValidationOutcome(false, true, "itgenmsj230", emailValidationRequest);
                    }
                }
            }

            #endregion

            #region RFC compliance

            // Only when the request asks for it. When it does not, malformed addresses that still
            // contain an '@' after the first character continue to the category checks.
            if (emailValidationRequest.VerifyRfcConformance)
            {
                if (!IsValidEmailAddressFormat(sessionState, emailAddress))
                {
                    LogUtility.LogLineIf(sessionState, diagnosticLoggingEnabled, $"Email address does not match RFC conformance rules.", "itgenmsj231");
                    return new EmailValidationOutcome(false, true, "itgenmsj232", emailValidationRequest);
                }
                LogUtility.LogLineIf(sessionState, diagnosticLoggingEnabled, "Email address matches RFC conformance rules.", "itgenmsj233");
            }
            else
            {
                LogUtility.LogLineIf(sessionState, diagnosticLoggingEnabled, "Email address does not have to conform to RFC rules.", "itgenmsj234");
            }

            #endregion

            #region Explicitly disallowed by domain

            lock (emailAddressPatternsLock)
            {
                // Lists only the categories the request does not permit, and each entry pairs a
                // pattern set with an optional domain set. A request that permits all four
                // categories leaves this empty, and the loop below does nothing.
                var customPatternPairsToVerify = new Dictionary<string, (EmailAddressPatterns, HashSet<string>)>();

                if (!emailValidationRequest.AllowNonBusiness)
                {
                    customPatternPairsToVerify.Add("non-business", (nonBusinessEmailAddressPatterns, nonBusinessDomains));
                }

                if (!emailValidationRequest.AllowNonServiceArea)
                {
                    // Non-service-area has no domain set, so the domain test below is skipped for
                    // it and only its patterns are tried.
                    customPatternPairsToVerify.Add("non-service-area", (disallowedCountriesEmailAddressPatterns, null));
                }

                if (!emailValidationRequest.AllowTemporary)
                {
                    customPatternPairsToVerify.Add("temporary", (temporaryEmailAddressPatterns, temporaryDomains));
                }

                if (!emailValidationRequest.AllowAnonymous)
                {
                    customPatternPairsToVerify.Add("anonymous", (anonymousEmailAddressPatterns, anonymousDomains));
                }

                // The first category that matches returns a rejection, so later categories are not
                // checked once one has matched.
                foreach (var customPatternPair in customPatternPairsToVerify)
                {
                    #region Explicitly disallowed by domain

                    // The domain-set hit is tested before the patterns of the same category, and
                    // each path has its own message code. A log shows whether a listed domain or a
                    // pattern caused the rejection.
                    if (customPatternPair.Value.Item2 != null && customPatternPair.Value.Item2.Contains(domain))
                    {
                        LogUtility.LogLineIf(sessionState, diagnosticLoggingEnabled, $"Email address '{emailAddress}' matches {customPatternPair.Key} pattern '{domain}'.", "itgenmsj243");
                        string messageCode;

                        // Maps the category key to a message code. The default branch is reached
                        // only by a key that is not one of the four added above.
                        switch (customPatternPair.Key)
                        {
                            case "non-business":
                                messageCode = "itgenmsj244";
                                break;

                            case "non-service-area":
                                messageCode = "itgenmsj245";
                                break;

                            case "temporary":
                                messageCode = "itgenmsj246";
                                break;

                            case "anonymous":
                                messageCode = "itgenmsj247";
                                break;

                            default:
                                messageCode = "itgenmsj248";
                                break;
                        }

                        return new EmailValidationOutcome(false, true, messageCode, emailValidationRequest);
                    }

                    // Reached only when the domain set missed or was absent. The null check allows
                    // a pair that carries no pattern set.
                    if (customPatternPair.Value.Item1 != null && customPatternPair.Value.Item1.GetEmailAddressMatchesPattern(sessionState, emailAddress, out var emailAddressPattern))
                    {
                        LogUtility.LogLineIf(sessionState, diagnosticLoggingEnabled, $"Email address '{emailAddress}' matches {customPatternPair.Key} pattern '{emailAddressPattern}'.", "itgenmsj249");
                        string messageCode;

                        switch (customPatternPair.Key)
                        {
                            case "non-business":
                                messageCode = "itgenmsj250";
                                break;

                            case "non-service-area":
                                messageCode = "itgenmsj251";
                                break;

                            case "temporary":
                                messageCode = "itgenmsj252";
                                break;

                            case "anonymous":
                                messageCode = "itgenmsj253";
                                break;

                            default:
                                messageCode = "itgenmsj254";
                                break;
                        }

                        return new EmailValidationOutcome(false, true, messageCode, emailValidationRequest);
                    }

                    // Logged for each category that did not match, so the log lists every category
                    // that was examined.
                    LogUtility.LogLineIf(sessionState, diagnosticLoggingEnabled, $"Email address does not match a '{customPatternPair.Key}' email address.", "itgenmsj255");

                    #endregion
                }
            }

            #endregion

            #region Draritix from the networks

            // The search is anywhere in the address and ignores case, so any domain starting with
            // "draritix" after the at-sign is caught, including longer names.
            if (!emailValidationRequest.AllowDraritix && emailAddress.IndexOf("@draritix", StringComparison.OrdinalIgnoreCase) != -1)
            {
                // A company address is rejected only when both checks fail: the requester's
                // external IP is not recognised as the company LAN, and the machine is not one of
                // its development workstations. Passing either check lets the address through.
                if (!IsUserFromDraritixLan(sessionState, staticValues, emailValidationRequest.ExternalIpAddressRequester) &&
                    !RunsOnDraritixDevelopmentWorkstationExcludingLicenseCheck(sessionState, staticValues))
                {
                    var machineName = MachineNameFull;

                    // The log records the machine name, the internal device IP and the external
                    // IPv6 address, to explain why the address was refused.
                    LogUtility.LogLineIf(sessionState, diagnosticLoggingEnabled, $"Draritix email address validation for '{emailAddress}' is only allowed from within Draritix corporate network. This one is not part of Draritix network: on machine {machineName} on device IP address internal {GetIpAddressDeviceInternal(sessionState)} and external user IP address {staticValues.IpAddressV6}.", "itgenmsi208");
                    return new EmailValidationOutcome(false, true, "itgenmsj256", emailValidationRequest);
                }

                LogUtility.LogLineIf(sessionState, diagnosticLoggingEnabled, "Draritix email address validation allowed.", "itgenmsj257");
            }

            #endregion

            // Reached only when no rule rejected the address and no allow rule returned earlier.
            return new EmailValidationOutcome(true, true, "itgenmsj220", emailValidationRequest);
        }
     

        /// <summary>
        /// Get the IP-address of the active interface.
        /// </summary>
        /// <returns>IP-address or null.</returns>
        [CanBeNull]
        public static IPAddress GetIpAddressDeviceInternal(SessionState sessionState)
        {
            // Double-checked locking: the lock is taken only while px is null, and Initialize is
            // called inside it only if px is still null. The value read afterwards is returned,
            // and it may still be null, as the CanBeNull attribute states.
            if (px == null)
            {
                lock (ipAddressDeviceInternalLock)
                {
                    if (px == null)
                    {
                        Initialize(sessionState);
                    }

                    return px;
                }
            }

            return px;
        }

        /// <summary>
        /// Determine whether an MX-record exists for the host name of the email address by querying the DNS.
        /// </summary>
        /// <param name="sessionState">State of the installation session, possibly <code>null</code>.</param>
        /// <param name="emailAddress">Email address to validate.</param>
        /// <param name="maxTries">Maximum number of tries.</param>
        /// <param name="retryIntervalMs">Interval between retries in milliseconds.</param>
        /// <returns>Whether a record exists and whether the lookup succeeded.</returns>
        public static (bool, bool) MxRecordExists(SessionState sessionState, string emailAddress, int? maxTries, int? retryIntervalMs)
        {
            // The first item of the result means that a record exists, and the second means that
            // the lookup completed. Empty input counts as a completed lookup that found nothing.
            if (string.IsNullOrEmpty(emailAddress))
            {
                return (false, true);
            }
            
            Initialize(sessionState);

            var emailParts = emailAddress.Split('@');
            var emailHostName = emailParts.LastOrDefault();

            if (!string.IsNullOrEmpty(emailHostName))
            {
                try
                {
                    // Item1 of the DNS result is only logged as a response code. The decision
                    // depends on Item2 alone, so any non-empty MX list counts as a record that
                    // exists.
                    var dnsResult        = nDnsQuery.GetMxRecords(sessionState, emailHostName, maxTries, retryIntervalMs);
                    var mxRecords        = dnsResult.Item2;
                    var numberOfMxTuples = mxRecords.Count;

                    // With a null maxTries or retryIntervalMs, the N0 placeholders in this log
                    // line come out empty.
                    LogUtility.LogLineIf(sessionState, diagnosticLoggingEnabled, $"Found {numberOfMxTuples:N0} DNS MX-records for email address '{emailAddress}' using host name '{emailHostName}' in at most {maxTries:N0} tries, apart by {retryIntervalMs:N0} ms (DNS response code {dnsResult.Item1:N0}).", "itgenmsi166");

                    return (numberOfMxTuples > 0, true);
                }
                catch (Exception ex)
                {
                    LogUtility.LogLineIf(sessionState, diagnosticLoggingEnabled, $"No DNS MX-record found for '{emailAddress}' due to '{ex}'.", "itgenmsi165");
                    // Any exception from the query, including exceptions after retries, turns into
                    // a failed lookup. The caller can then tell a DNS failure apart from a domain
                    // that has no MX records.
                    return (false, false);
                }
            }

            LogUtility.LogLineIf(sessionState, diagnosticLoggingEnabled, $"No host name on email address to validate MX-record for.", "itgenmsi164");

            return (false, true);
        }

        /// <summary>
        /// Determine whether an A-record exists for the host name of the email address by querying the DNS.
        /// </summary>
        /// <param name="sessionState">State of the installation session, possibly <code>null</code>.</param>
        /// <param name="emailAddress">Email address to validate.</param>
        /// <param name="maxTries">Maximum number of tries.</param>
        /// <param name="retryIntervalMs">Interval between retries in milliseconds.</param>
        /// <returns>Whether a record exists and whether the lookup succeeded.</returns>
        public static (bool, bool) ARecordExists(SessionState sessionState, string emailAddress, int? maxTries, int? retryIntervalMs)
        {
            // Follows the same return convention as MxRecordExists: the first item means a record
            // exists, and the second means the lookup completed.
            if (string.IsNullOrEmpty(emailAddress))
            {
                return (false, true);
            }

            Initialize(sessionState);

            var emailParts = emailAddress.Split('@');
            var emailHostName = emailParts.LastOrDefault();
            if (!string.IsNullOrEmpty(emailHostName))
            {
                var emailHostNameAlternativeWithWww = $"www.{emailHostName}";

                List<string> aRecords;

                try
                {
                    var dnsResponse = nDnsQuery.GetARecords(sessionState, emailHostName, maxTries, retryIntervalMs);
                    aRecords = dnsResponse.Item2;

                    LogUtility.LogLineIf(sessionState, diagnosticLoggingEnabled, $"Found {aRecords.Count:N0} A DNS-records for email address '{emailAddress}' (DNS response code {dnsResponse.Item1:N0}).", "itgenmsi210");
                }
                catch (Exception ex)
                {
                    LogUtility.LogLineIf(sessionState, diagnosticLoggingEnabled, $"No DNS-record of type 'A' found for '{emailHostName}' due to '{ex}'.", "itgenmsi211");
                    return (false, false);
                }

                // The www name is queried only when the bare host returned zero records. The
                // result then depends only on that second answer.
                if (aRecords.Count == 0)
                {
                    try
                    {
                        aRecords = nDnsQuery.GetARecords(sessionState, emailHostNameAlternativeWithWww, maxTries, retryIntervalMs).Item2;
                    }
                    catch (Exception ex)
                    {
                        LogUtility.LogLineIf(sessionState, diagnosticLoggingEnabled, $"No DNS-record of type 'A' found for alternative '{emailHostNameAlternativeWithWww}' due to '{ex}'.", "itgenmsi205");
                        // A failure on the fallback query is reported as a failed lookup, even
                        // though the first query succeeded and found nothing.
                        return (false, false);
                    }
                }

                return (aRecords.Count != 0, true);
            }

            LogUtility.LogLineIf(sessionState, diagnosticLoggingEnabled, $"No host name on email address to A DNS-record existence check.", "itgenmsi206");

            return (false, true);
        }

        /// <summary>
        /// Initialized in separate method to delay DLLs loading until phone numbers are processed.
        /// </summary>
        /// <param name="sessionState">State of the installation session, possibly <code>null</code>.</param>
        /// <returns>Phone number utility.</returns>
        internal static PhoneNumberUtil GetPhoneNumberUtil(SessionState sessionState)
        {
            // Double-checked locking around the shared library instance, so that at most one
            // thread creates it.
            if (pz == null)
            {
                lock (phoneNumberUtilLock)
                {
                    if (pz == null)
                    {
                        try
                        {
                            pz = PhoneNumberUtil.GetInstance();
                        }
                        catch (Exception ex)
                        {
                            // The failure is logged and rethrown. pz stays null in that case, so
                            // the next call tries to create the instance again.
                            LogUtility.LogLine(sessionState, $"Instantiation of phone number utility failed: {ex}", "itgenmsj359");
                            throw;
                        }

                    }
                }
            }

            return pz;
        }

        /// <summary>
        /// Is the phone number offered a valid phone number?
        /// </summary>
        /// <param name="sessionState">State of the installation session, possibly <code>null</code>.</param>
        /// <param name="staticValues">Static values, to be filled on every deployment.</param>
        /// <param name="phoneNumber">Phone number to validate.</param>
        /// <param name="phoneNumberCountryCode">Country code; like 'DE', 'FR', 'NL', ...</param>
        /// <returns><code>true</code> on a valid phone number.</returns>
        public static (bool, string, string) IsAcceptablePhoneNumber(SessionState sessionState, StaticValues staticValues, string phoneNumber, string phoneNumberCountryCode)
        {
            // Trimmed only for the length test, the block list and the log lines. The parse below
            // receives the untrimmed original.
            var phoneNumberToTest = phoneNumber?.Trim();

            // Input shorter than four characters after trimming, including null, empty or blank
            // input, is rejected without a parse.
            if (phoneNumberToTest != null && !string.IsNullOrEmpty(phoneNumberToTest) && phoneNumberToTest.Length >= 4)
            {
                if (blockedPhoneNumbers.Contains(phoneNumberToTest))
                {
                    LogUtility.LogLine(sessionState,  "Blocked phone number on validation: " + phoneNumberToTest, "itgenmsj323");
                    return (false, null, null);
                }

                // Always ends up with exactly one region. The priority is the explicit argument as
                // given, then the deployment's country uppercased, then "NL".
                var possiblePhoneNumberParseCountryCodes = new List<string>(1);

                if (phoneNumberCountryCode != null && !string.IsNullOrEmpty(phoneNumberCountryCode))
                {
                    LogUtility.LogLine(sessionState, "Add country code to test: "+phoneNumberCountryCode, "itgenmsj618");

                    // Unlike the fallback country, the explicit code is not uppercased here.
                    possiblePhoneNumberParseCountryCodes.Add(phoneNumberCountryCode);
                }
                else
                {
                    var countryIsoCode = staticValues.CountryIsoCode;

                    if (countryIsoCode != null && !string.IsNullOrEmpty(countryIsoCode))
                    {
                        LogUtility.LogLine(sessionState, "Add country code to test: " + countryIsoCode, "itgenmsj619");

                        possiblePhoneNumberParseCountryCodes.Add(countryIsoCode.ToUpper());
                    }
                    else
                    {
                        LogUtility.LogLine(sessionState, "Add country code to test: NL", "itgenmsj620");

                        possiblePhoneNumberParseCountryCodes.Add("NL");
                    }
                }

                string possiblePhoneNumberParseCountryCodesJoined = string.Join(", ", possiblePhoneNumberParseCountryCodes);

                LogUtility.LogLine(sessionState, "Use the following default country codes for parse: " + possiblePhoneNumberParseCountryCodesJoined, "itgenmsj361");

                // Distinct has no effect on a single entry, but the loop would try several regions
                // in order and stop at the first valid parse.
                foreach (var phoneNumberCountryCodeToTest in possiblePhoneNumberParseCountryCodes.Distinct())
                {
                    try
                    {
                        var phoneNumberUtil = GetPhoneNumberUtil(sessionState);

                        if (phoneNumberUtil != null)
                        {
                            // For a number written with a leading '+' and its country code, that
                            // country code is used. Otherwise the number is read as a national
                            // number of this region, so "0612345678" parsed with "NL" is treated
                            // as a Dutch number.
                            var parsedPhoneNumber = phoneNumberUtil.Parse(phoneNumber, phoneNumberCountryCodeToTest);
                            var result = phoneNumberUtil.IsValidNumber(parsedPhoneNumber);
                            if (result)
                            {
                                LogUtility.LogLine(sessionState, "Validated " + phoneNumberCountryCodeToTest + " phone number: " + phoneNumberToTest, "itgenmsj321");

                                // A valid number returns true together with the national and the
                                // international formatting of the same parsed value.
                                var national     = phoneNumberUtil.Format(parsedPhoneNumber, PhoneNumberFormat.NATIONAL);
                                var internalised = phoneNumberUtil.Format(parsedPhoneNumber, PhoneNumberFormat.INTERNATIONAL);

                                return (result, national, internalised);
                            }

                            LogUtility.LogLine(sessionState, "Not a phone number in " + phoneNumberCountryCodeToTest + ": " + phoneNumberToTest, "itgenmsj322");
                        }
                        else
                        {
                            LogUtility.LogLine(sessionState, "No phone number utility availability; use default behaviour.", "itgenmsj360");
                            return (true, phoneNumberToTest, phoneNumberToTest);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Parse errors are logged and swallowed. Invalid or unparsable input in
                        // every region falls through to the false result below.
                        LogUtility.LogLine(sessionState, $"Error on validating phone number '{phoneNumberToTest}' in {phoneNumberCountryCodeToTest}: {ex}", "itgenmsj320");
                    }
                }

                // No success.

                return (false, null, null);
            }

            return (false, null, null);
        }

        /// <summary>
        /// Is the first name valid for storage?
        /// </summary>
        /// <param name="firstName">First name to validate.</param>
        /// <returns><code>true</code> when acceptable.</returns>
        public static bool IsAcceptableFirstName(string firstName)
        {
            // After trimming, a name needs at least two characters and must not be an exact,
            // case-sensitive entry in the block list. For example, " Al " is accepted and "xx" is
            // rejected.
            var result = false;

            if (!string.IsNullOrEmpty(firstName))
            {
                var firstNameToTest = firstName.Trim();
                if (!string.IsNullOrEmpty(firstNameToTest) && firstNameToTest.Length >= 2 && !blockedFirstNames.Contains(firstNameToTest))
                {
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Is the last name valid for storage?
        /// </summary>
        /// <param name="lastName">Last name to validate.</param>
        /// <returns><code>true</code> on acceptance.</returns>
        public static bool IsAcceptableLastName(string lastName)
        {
            // Same rules as IsAcceptableFirstName, but checked against the last-name block list.
            var result = false;

            if (!string.IsNullOrEmpty(lastName))
            {
                var lastNameToTest = lastName.Trim();
                if (!string.IsNullOrEmpty(lastNameToTest) && lastNameToTest.Length >= 2 && !blockedLastNames.Contains(lastNameToTest))
                {
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Get the operating system version.
        /// </summary>
        /// <returns>version with Major, Minor and Build parts. See https://en.wikipedia.org/wiki/List_of_Microsoft_Windows_versions</returns>
        internal static Version GetOperatingSystemVersion(SessionState sessionState)
        {
            // Double-checked locking so that the native call runs once. If it fails, the exception
            // is thrown and the flag stays false, so a later call tries again.
            if (!operatingSystemVersionDetermined)
            {
                lock (operatingSystemVersionLock)
                {
                    if (!operatingSystemVersionDetermined)
                    {
                        // The structure size has to be filled in before the call, because
                        // RtlGetVersion reads it to learn which layout of the structure it is
                        // given.
                        var osVersionInfo = new OSVERSIONINFOEXW()
                        {
                            OSVersionInfoSize = Marshal.SizeOf(typeof(OSVERSIONINFOEXW))
                        };

                        var rtlGetVersionReturn = RtlGetVersion(ref osVersionInfo);
                        if (rtlGetVersionReturn != NTSTATUS.Success)
                        {
                            throw new DeployException(sessionState, "itgenmsi872", $"Can not determine OS version due to error code '{rtlGetVersionReturn}'.");
                        }

                        // Only the major, minor and build numbers are kept, and the revision is
                        // always 0.
                        operatingSystemVersion = new Version(osVersionInfo.MajorVersion, osVersionInfo.MinorVersion, osVersionInfo.BuildNumber, 0);
                        // Set after the version is stored, so a thread that sees true outside the
                        // lock reads a filled-in value.
                        operatingSystemVersionDetermined = true;
                    }
                }
            }

            return operatingSystemVersion;
        }

        /// <summary>
        /// Format an error which should be shown in a span next to a field as huge error
        /// on top of the screen.
        /// </summary>
        /// <param name="sessionState">State of the installation session, possibly <code>null</code>.</param>
        /// <param name="msg">Message to show.</param>
        /// <param name="hint">Hint to provide.</param>
        /// <param name="messageCode">Message code to use.</param>
        /// <returns>Error to show.</returns>
        [NotNull]
        public static string FormatErrorProviderError(SessionState sessionState, string msg, string hint, [NotNull] string messageCode)
        {
            // Returns the message, the hint and the code in parentheses on three lines. For
            // example, ("Invalid", "Use digits", "x1") gives "Invalid", "Use digits" and "(x1)",
            // separated by Environment.NewLine.
            return new StringBuilder(256)
                .Append($"{msg}{Environment.NewLine}")
                .Append($"{hint}{Environment.NewLine}")
                .Append($"({messageCode})")
                .ToString()
            ;
        }

        /// <summary>
        /// Obtain a valid Wix ID. 
        /// </summary>
        /// <param name="sessionState">State of the installation session, possibly <code>null</code>.</param>
        /// <param name="txt">Text to convert.</param>
        /// <param name="context">Context of the Id.</param>
        /// <returns>Id text.</returns>
        [NotNull]
        public static Id GetValidWixId(SessionState sessionState, string txt, string context)
        {
            // Wraps the sanitised text in a WixSharp Id. GetValidWixIdText describes the rewriting
            // rules.
            return new Id(GetValidWixIdText(sessionState, txt, context));
        }

        /// <summary>
        /// Check the Wix ID of the directory is non-standard.
        /// </summary>
        /// <param name="sessionState">State of the installation session, possibly <code>null</code>.</param>
        /// <param name="dir">Directory to verify.</param>
        public static void IsDirIdValid(SessionState sessionState, Dir dir)
        {
            // Only an exact, case-sensitive match throws. An ID such as "date" passes this check.
            if (reservedWixIds.Contains(dir.Id))
            {
                throw new DeployException(sessionState, "itgenmsk004", $"The name '{dir.Id}' of the directory with name '{dir.Name}' equals a MSI public property.", "Please rename the ID of this directory.");
            }
        }

        /// <summary>
        /// Obtain a valid Wix ID. 
        /// </summary>
        /// <param name="sessionState">State of the installation session, possibly <code>null</code>.</param>
        /// <param name="txt">Text to convert.</param>
        /// <param name="context">Context of the Id.</param>
        /// <returns>Id text, or <code>null</code> when no text is offered.</returns>
        public static string GetValidWixIdText(SessionState sessionState, string txt, string context)
        {
            // Every character outside ASCII letters, digits, underscore and period is dropped, so
            // "My Dir-1" becomes "MyDir1"; input made only of such characters gives "_", not
            // null.
            var result = txt == null || string.IsNullOrEmpty(txt)
                ? null
                : txt.Aggregate(
                    new StringBuilder(txt.Length), (a, ch) => ((ch >= 'a' && ch <= 'z') || (ch >= 'A' && ch <= 'Z') || (ch >= '0' && ch <= '9') || ch == '_' || ch == '.') ? a.Append(ch) : a
                ).ToString();

            // A WiX identifier may not start with a digit, so one is prefixed: "1st" becomes
            // "_1st". Input that was filtered down to nothing becomes "_".
            if (result != null && (result.Length == 0 || char.IsDigit(result[0])))
            {
                result = "_" + result;
            }

            var rewriteCount = 0;

            // Null input skips the rewriting and is returned as null after the log line.
            if (result != null && !string.IsNullOrEmpty(result))
            {
                // Appends underscores until the ID is no longer reserved: "Date" becomes "Date_"
                // with one rewrite. No reserved entry ends in '_', so the loop stops after one
                // pass.
                while (reservedWixIds.Contains(result))
                {
                    result += "_";
                    rewriteCount++;
                }
            }

            // Logged for every call, including null input, and the log shows the number of
            // underscore suffixes that were added.
            LogUtility.LogLine(sessionState, $"Wix ID '{result}' for '{txt}' for context '{context}' ({rewriteCount} rewrites).", "itgenmsj731");

            return result;
        }

        #endregion
    }
}
