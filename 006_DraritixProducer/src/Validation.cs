/*
 * Validates user-entered first name, last name, phone number and email address before they are
 * accepted. Each of the three user-information fields follows the same path: a public Check method
 * calls a private AsInternal method, which asks the matching Get...Hint method for a translated
 * hint (null meaning acceptable), traces any failure and throws a ValidationException when
 * failOnInvalid is set; if it returns false instead, the public method prints the hint to the
 * console. All three accept any value when the license does not require user information. Email
 * addresses pass through an empty check, a local format check and a remote customer-service check,
 * with two static caches shared across calls: one of accepted results keyed by address and MX
 * flag, and one of every service reply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection.Emit;
using System.Security.Principal;
using System.Text.RegularExpressions;
using Draritix.Basics;
using Draritix.Data;
using ICSharpCode.SharpZipLib.Zip;
using Draritix.Producer.Data;
using DataContext = Draritix.Producer.Data.DataContext;

namespace Draritix.Producer
{
    /// <summary>
    /// All state is static, so the suspicious-value lists and both email caches are shared by every
    /// caller in the process.
    /// </summary>
    public static class Validation
    {
        /// <summary>
        /// Names whose normalized length is below this get the in-full hint; for example a
        /// one-letter name (length 1) is rejected, while a two-letter one (length 2) passes this
        /// check.
        /// </summary>
        private const int MinimumNameLength = 2;
        /// <summary>
        /// Phone numbers shorter than this after normalizing get the in-full hint; a 6-digit entry
        /// fails, while a 10-digit one passes this step.
        /// </summary>
        private const int MinimumPhoneNumberLength = 9;

        #region User first name

        /// <summary>
        /// Compared by exact match against the lowercased, normalized first name, so entries must
        /// be lowercase; input 'Admin' lowercases to 'admin' and is refused with the own-name hint.
        /// </summary>
        private static HashSet<string> GlobalFirstNameSuspiciousList = new HashSet<string>() {"test", "bla", "blah", "abc", "abcd", "abcde", "first", "voornaam", "gui", "beheer", "admin", "info", "onbekend"};

        /// <summary>
        /// Public entry point for the first name. The internal check traces and may throw; only
        /// when it returns false, which happens only with failOnInvalid off, is a translated
        /// message printed to the console.
        /// </summary>
        public static bool CheckAcceptableFirstName(
            GlobalState owner,
            ExecutionOptions executionOptions, 
            string firstName, 
            bool failOnInvalid = true)
        {
            var acceptable = CheckAcceptableFirstNameAsInternal(owner, executionOptions, firstName, failOnInvalid);

            if (!acceptable)
            {
                // The hint is fetched again rather than passed back from the internal check, so
                // the printed text pairs the generic must-provide sentence with the specific
                // reason, for example the in-full hint for a one-letter name.
                var message = $"{DataContext.Current.Translations.fenladex_must_provide_first_name} {GetFirstNameHint(owner, executionOptions, firstName)}";

                // The print comes after the internal trace, so an unacceptable name that does not
                // throw is both traced at error level and shown on the console.
                ConsoleUtility.Print(owner, executionOptions, message, false, true, ConsoleColor.Gray, "itgenvln019", false);
            }

            return acceptable;
        }


        /// <summary>
        /// Returns null when the name is acceptable or user information is not required, otherwise
        /// a translated hint. Checks run in order empty, too short, suspicious, so the first
        /// failing rule decides which hint is returned.
        /// </summary>
        public static string GetFirstNameHint(GlobalState owner, ExecutionOptions executionOptions, string firstName)
        {
            if (!Basics.LicenseUtility.RequiresUserInformation)
            {
                return null;
            }

            // Null becomes empty, so null and blank input both land in the first branch;
            // lowercasing lets the suspicious-list lookup ignore case.
            var normalized = (firstName ?? string.Empty).TrimAllWhitespaces().ToLower();

            if (string.IsNullOrEmpty(normalized))
            {
                return DataContext.Current.Translations.fenladex_please_enter_first_name_try_again;
            }

            if (normalized.Length < MinimumNameLength)
            {
                return DataContext.Current.Translations.fenladex_please_enter_first_name_in_full;
            }

            if (GlobalFirstNameSuspiciousList.Contains(normalized))
            {
                return DataContext.Current.Translations.fenladex_please_enter_own_first_name;
            }

            return null;
        }

        /// <summary>
        /// Turns the hint into a yes/no decision: any non-null hint means not acceptable. The
        /// failure is traced at error level first and the exception thrown afterwards, so the trace
        /// is written even when the call throws.
        /// </summary>
        private static bool CheckAcceptableFirstNameAsInternal(
            GlobalState owner,
            ExecutionOptions executionOptions, 
            string firstName, 
            bool failOnInvalid)
        {
            // Without a licensed need for user information, every value passes, including null,
            // and nothing is traced.
            if (!Basics.LicenseUtility.RequiresUserInformation)
            {
                return true;
            }

            var hint = GetFirstNameHint(owner, executionOptions, firstName);
            var acceptable = hint == null;

            if (!acceptable)
            {
                // The raw value decides which trace is written, so whitespace-only input takes the
                // second branch and appears quoted in the message along with the hint.
                if (string.IsNullOrEmpty(firstName))
                {
                    DraritixTrace.WriteLine(
                        owner, 
                        executionOptions,
                        $"Empty global user first name is not acceptable.",
                        "itgenvln010",
                        LoggingLevel.Error);
                }
                else
                {
                    DraritixTrace.WriteLine(
                        owner, 
                        executionOptions, 
                        $"User first name '{firstName}' is not acceptable: {hint}",
                        "itgenvln009",
                        LoggingLevel.Error);
                }
            }

            if (failOnInvalid && !acceptable)
            {
                // The exception carries the generic must-provide text plus the same hint that the
                // public method would otherwise print.
                throw new Draritix.Basics.ValidationException(
                    owner,
                    executionOptions,
                    "itgenube165",
                    DataContext.Current.Translations.fenladex_must_provide_first_name,
                    hint);
            }

            return acceptable;
        }

        #endregion

        #region User last name

        /// <summary>
        /// Same exact, lowercase matching as the first-name list, applied to the normalized last
        /// name.
        /// </summary>
        private static HashSet<string> GlobalLastNameSuspiciousList = new HashSet<string>() {"test", "bla", "blah", "abc", "abcd", "abcde", "last", "doe", "achternaam", "admin", "info", "onbekend"};


        /// <summary>
        /// Mirrors the first-name flow: the internal check may throw, and a console message with
        /// the last-name hint is printed only when it returns false.
        /// </summary>
        public static bool CheckAcceptableLastName(
            GlobalState owner, 
            ExecutionOptions executionOptions, 
            string lastName, 
            bool failOnInvalid = true)
        {
            var acceptable = CheckAcceptableLastNameAsInternal(owner, executionOptions, lastName, failOnInvalid);

            if (!acceptable)
            {
                var message = $"{DataContext.Current.Translations.fenladex_must_provide_last_name} {GetLastNameHint(owner, executionOptions, lastName)}";

                ConsoleUtility.Print(owner, executionOptions, message, false, true, ConsoleColor.Gray, "itgenvln018", false);
            }

            return acceptable;
        }

        /// <summary>
        /// Same three ordered checks as GetFirstNameHint with last-name texts: empty, shorter than
        /// MinimumNameLength, then the suspicious list.
        /// </summary>
        public static string GetLastNameHint(GlobalState owner, ExecutionOptions executionOptions, string lastName)
        {
            if (!Basics.LicenseUtility.RequiresUserInformation)
            {
                return null;
            }

            var normalized = (lastName ?? string.Empty).TrimAllWhitespaces().ToLower();

            if (string.IsNullOrEmpty(normalized))
            {
                return DataContext.Current.Translations.fenladex_please_enter_last_name_try_again;
            }

            if (normalized.Length < MinimumNameLength)
            {
                return DataContext.Current.Translations.fenladex_please_enter_last_name_in_full;
            }

            if (GlobalLastNameSuspiciousList.Contains(normalized))
            {
                return DataContext.Current.Translations.fenladex_please_enter_own_last_name;
            }

            return null;
        }

        private static bool CheckAcceptableLastNameAsInternal(
            GlobalState owner, 
            ExecutionOptions executionOptions, 
            string lastName, 
            bool failOnInvalid)
        {
            if (!Basics.LicenseUtility.RequiresUserInformation)
            {
                return true;
            }

            var hint = GetLastNameHint(owner, executionOptions, lastName);
            var acceptable = hint == null;

            if (!acceptable)
            {
                if (string.IsNullOrEmpty(lastName))
                {
                    DraritixTrace.WriteLine(
                        owner, 
                        executionOptions,
                        $"Empty global user last name is not acceptable.",
                        "itgenvln012",
                        LoggingLevel.Error);
                }
                else
                {
                    DraritixTrace.WriteLine(
                        owner, 
                        executionOptions, 
                        $"User last name '{lastName}' is not acceptable: {hint}",
                        "itgenvln011",
                        LoggingLevel.Error);
                }
            }

            if (failOnInvalid && !acceptable)
            {
                throw new Draritix.Basics.ValidationException(
                    owner,
                    executionOptions,
                    "itgenube166",
                    DataContext.Current.Translations.fenladex_must_provide_last_name,
                    hint);
            }

            return acceptable;
        }

        #endregion     
        
        #region User phone number

        /// <summary>
        /// Matched exactly against the whitespace-normalized number with no case change; an input
        /// that normalizes to one of these strings gets the reachable-number hint even though it
        /// passed the character and length checks.
        /// </summary>
        private static HashSet<string> GlobalPhoneNumberSuspiciousList = new HashSet<string>() {"1234567890", "0123456789", "0201234567", "0612345678", "061234567", "000000000", "0000000000", "00000000000", "000000000000", "0000000000000", "00000000000000", "000000000000000", "0000000000000000", "00000000000000000", "000000000000000000", "0000000000000000000", "0800543", "+31800543"};


        /// <summary>
        /// Phone-number counterpart of CheckAcceptableFirstName: the console message appears only
        /// when the internal check returns false rather than throwing.
        /// </summary>
        public static bool CheckAcceptablePhoneNumber(
            GlobalState owner,
            ExecutionOptions executionOptions, 
            string phoneNumber, 
            bool failOnInvalid = true)
        {
            var acceptable = CheckAcceptablePhoneNumberAsInternal(owner, executionOptions, phoneNumber, failOnInvalid);

            if (!acceptable)
            {
                var message = $"{DataContext.Current.Translations.fenladex_must_provide_phone_number} {GetPhoneNumberHint(owner, executionOptions, phoneNumber)}";

                ConsoleUtility.Print(owner, executionOptions, message, false, true, ConsoleColor.Gray, "itgenvln020", false);
            }

            return acceptable;
        }


        /// <summary>
        /// Checks run in order: empty, allowed characters, minimum length, suspicious list. The
        /// first failing rule supplies the hint, and null means acceptable.
        /// </summary>
        public static string GetPhoneNumberHint(GlobalState owner, ExecutionOptions executionOptions, string phoneNumber)
        {
            if (!Basics.LicenseUtility.RequiresUserInformation)
            {
                return null;
            }

            // Unlike the name checks there is no lowercasing. Null becomes empty, so a null number
            // returns the try-again hint before the regex runs.
            var normalized = (phoneNumber ?? string.Empty).TrimAllWhitespaces();

            if (string.IsNullOrEmpty(normalized))
            {
                return DataContext.Current.Translations.fenladex_please_enter_phone_number_try_again;
            }

            // Invalid number?
            if (!Regex.IsMatch(phoneNumber ?? string.Empty, "^[0-9+ -]+$"))
            {
                // The pattern allows only digits, '+', space and hyphen, so a value such as
                // '06/123', or any value containing letters, lands here.
                return DataContext.Current.Translations.fenladex_please_enter_phone_number_characters;
            }

            // Length is counted on the normalized string, while the character check above tested
            // the raw input, so whatever TrimAllWhitespaces leaves counts toward the minimum.
            if (normalized.Length < MinimumPhoneNumberLength)
            {
                return DataContext.Current.Translations.fenladex_please_enter_phone_number_in_full;
            }

            if (GlobalPhoneNumberSuspiciousList.Contains(normalized))
            {
                return DataContext.Current.Translations.fenladex_please_enter_reachable_phone_number;
            }

            return null;
        }

        /// <summary>
        /// Same decision, trace and throw sequence as the name checks, driven by
        /// GetPhoneNumberHint.
        /// </summary>
        private static bool CheckAcceptablePhoneNumberAsInternal(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string phoneNumber,
            bool failOnInvalid)
        {
            if (!Basics.LicenseUtility.RequiresUserInformation)
            {
                return true;
            }

            var hint = GetPhoneNumberHint(owner, executionOptions, phoneNumber);
            var acceptable = hint == null;

            if (!acceptable)
            {
                if (string.IsNullOrEmpty(phoneNumber))
                {
                    DraritixTrace.WriteLine(
                        owner, 
                        executionOptions,
                        $"Empty global user phone number is not acceptable.",
                        "itgenvln014",
                        LoggingLevel.Error);
                }
                else
                {
                    DraritixTrace.WriteLine(
                        owner, 
                        executionOptions, 
                        $"User phone number '{phoneNumber}' is not acceptable: {hint}",
                        "itgenvln013",
                        LoggingLevel.Error);
                }
            }

            // When this throws, the trace above has already been written and the console print in
            // CheckAcceptablePhoneNumber is skipped.
            if (failOnInvalid && !acceptable)
            {
                throw new Draritix.Basics.ValidationException(
                    owner,
                    executionOptions,
                    "itgenube167",
                    DataContext.Current.Translations.fenladex_must_provide_phone_number,
                    hint);
            }

            return acceptable;
        }

        #endregion
        
        #region Email Address

        /// <summary>
        /// One remote validation result together with the flags it was requested with;
        /// ValidateEmailAddress uses the flags to decide whether a stored reply can answer a new
        /// request.
        /// </summary>
        private class AcceptableEmailAddressCacheEntry
        {
            private string emailAddress;
            private bool verifyMxRecord;
            private bool verifyARecord;
            /// <summary>
            /// The service reply as received, valid or invalid; ValidateEmailAddress returns this
            /// same instance to every matching caller.
            /// </summary>
            private ValidateEmailAddressResponse response;

            public AcceptableEmailAddressCacheEntry(string emailAddress, bool verifyMxRecord, bool verifyARecord,
                ValidateEmailAddressResponse response)
            {
                this.emailAddress = emailAddress;
                this.verifyMxRecord = verifyMxRecord;
                this.verifyARecord = verifyARecord;
                this.response = response;
            }

            public String EmailAddress
            {
                get
                {
                    return emailAddress;
                }
                set
                {
                    emailAddress = value;
                }
            }

            public bool VerifyMxRecord
            {
                get
                {
                    return verifyMxRecord;
                }
                set
                {
                    verifyMxRecord = value;
                }
            }

            public bool VerifyARecord
            {
                get
                {
                    return verifyARecord;
                }
                set
                {
                    verifyARecord = value;
                }
            }

            public ValidateEmailAddressResponse Response
            {
                get
                {
                    return response;
                }
                set
                {
                    response = value;
                }
            }
        }

        /// <summary>
        /// Holds accepted results only, keyed by address and MX flag as 'address|True' or
        /// 'address|False'; entries are only ever added in this class.
        /// </summary>
        private static Dictionary<string, ValidateEmailAddressResponse> AcceptableEmailAddressLocally = new Dictionary<string, ValidateEmailAddressResponse>();
        /// <summary>
        /// Every service reply, valid or not, searched linearly by ValidateEmailAddress; it is a
        /// plain list with no removal in this class.
        /// </summary>
        private static List<AcceptableEmailAddressCacheEntry> AcceptableEmailAddressCache = new List<AcceptableEmailAddressCacheEntry>();

        /// <summary>
        /// Checks whether the email address is an acceptable email address.
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="emailAddress">Email address to check.</param>
        /// <param name="verifyMxRecord">Whether to verify an existing MX record.</param>
        /// <param name="failOnInvalid">Fail (throw exception) for incorrect email address when set, otherwise return error.</param>
        /// <param name="languageCode">Language of the current request.</param>
        /// <returns>Validation response.</returns>
        public static ValidateEmailAddressResponse CheckAcceptableEmailAddress(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string emailAddress,
            bool verifyMxRecord,
            bool failOnInvalid,
            string languageCode)
        {
            // All validation, caching and throwing happen in the internal call; unlike the name
            // checks, the printed message carries no hint, only the must-provide text.
            var acceptable = CheckAcceptableEmailAddressAsInternal(owner, executionOptions, emailAddress, verifyMxRecord, failOnInvalid, languageCode);

            if (!acceptable.Valid)
            {
                var message = $"{DataContext.Current.Translations.fenladex_must_provide_email_address}";

                ConsoleUtility.Print(owner, executionOptions, message, false, true, ConsoleColor.Gray, "itgenvln021", false);
            }

            return acceptable;
        }

        /// <summary>
        /// Returns a response rather than a bool. Cheap steps (two local cache lookups, the empty
        /// check, the format check) run before the remote service, and each failure either throws
        /// when failOnInvalid is set or is traced and returned with its own source and message
        /// codes.
        /// </summary>
        private static ValidateEmailAddressResponse CheckAcceptableEmailAddressAsInternal(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string emailAddress,
            bool verifyMxRecord,
            bool failOnInvalid,
            string languageCode)
        {
            var formatValid = false;
            // The key includes the MX flag, so a pass recorded without the MX check is not reused
            // for a request that asks for one.
            var key = $"{emailAddress}|{verifyMxRecord}";

            try
            {
                // A hit returns a fresh response with Valid set to true and the cached codes,
                // skipping every check below; only valid results are ever stored in this
                // dictionary.
                if (AcceptableEmailAddressLocally.TryGetValue(key, out var resultOk1))
                {
                    return new ValidateEmailAddressResponse(
                        true,
                        resultOk1.SourceCode,
                        resultOk1.MessageCode);
                }

                // A pass recorded with the MX check also covers a request without it: for a call
                // with verifyMxRecord false, the key 'a@b|False' misses and 'a@b|True' is tried
                // next.
                var keyInitial = $"{emailAddress}|{true}";

                if (AcceptableEmailAddressLocally.TryGetValue(keyInitial, out var resultOk2))
                {
                    return new ValidateEmailAddressResponse(
                        true,
                        resultOk2.SourceCode,
                        resultOk2.MessageCode);
                }

                // Empty or null input is rejected here, after the cache lookups, and never reaches
                // the format check or the service.
                if (string.IsNullOrEmpty(emailAddress))
                {
                    if (failOnInvalid)
                    {
                        throw new Draritix.Basics.ValidationException(
                            owner,
                            executionOptions,
                            "itgenube130",
                            DataContext.Current.Translations.fenladex_must_provide_email_address,
                            DataContext.Current.Translations.fenladex_please_enter_email_address_try_again);
                    }

                    // Fixed codes distinguish this empty-input failure from the format failure
                    // below, which uses a different pair.
                    var responseEmailAddressEmtpy = new ValidateEmailAddressResponse(false, "itgenvln001", "itgenvln007");

                    DraritixTrace.WriteLine(
                        owner, 
                        executionOptions,
                        $"Email address '{emailAddress}' could not validate to due to {responseEmailAddressEmtpy.MessageCode}, source {responseEmailAddressEmtpy.SourceCode}.",
                        "itgenvln015",
                        LoggingLevel.Error);

                    return responseEmailAddressEmtpy;
                }

                // Performance: first locally validate before using a webrequest for unknown email addresses. Return immediately when appropriate.
                formatValid = EmailUtility.IsValidEmailAddressFormat(owner, executionOptions, emailAddress, false, true, true);

                // A format failure stops before any remote call, so malformed input never costs a
                // service request. formatValid is declared outside the try so the catch block can
                // record whether this step passed.
                if (!formatValid)
                {
                    if (failOnInvalid)
                    {
                        throw new Draritix.Basics.ValidationException(
                            owner,
                            executionOptions,
                            "itgenube109",
                            DataContext.Current.Translations.fenladex_entered_email_address_invalid,
                            DataContext.Current.Translations.fenladex_ube109_hint_par1.FormatSafe(emailAddress));
                    }

                    var responseEmailAddressInvalid = new ValidateEmailAddressResponse(false, "itgenvln002", "itgenvln008");

                    DraritixTrace.WriteLine(
                        owner, 
                        executionOptions,
                        $"Email address '{emailAddress}' could not validate to due to {responseEmailAddressInvalid.MessageCode}, source {responseEmailAddressInvalid.SourceCode}.",
                        "itgenvln016",
                        LoggingLevel.Error);

                    return responseEmailAddressInvalid;
                }

                // Asks the service with the caller's MX flag and the A-record check off. Results are
                // shared through the service-result cache in ValidateEmailAddress.
                var resultMinors = ValidateEmailAddress(owner, executionOptions, emailAddress, verifyMxRecord, false, languageCode);
                // Only the service's Valid flag matters from here on; its codes are passed through
                // to the caller or to the exception unchanged.
                var responseDefinitelyInvalid = !resultMinors.Valid;

                // When throwing, the service's source and message codes are attached to the
                // exception data, so a caller catching it can still tell why the service refused
                // the address.
                if (failOnInvalid == true && responseDefinitelyInvalid)
                {
                    var exceptionEmailIncorrect = new Draritix.Basics.ValidationException(
                        owner,
                        executionOptions,
                        "itgenube110",
                        DataContext.Current.Translations.fenladex_enter_valid_business_email_par1.FormatSafe(emailAddress),
                        DataContext.Current.Translations.fenladex_enter_valid_business_email_hint,
                        null,
                        emailAddress);

                    exceptionEmailIncorrect.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-acceptable-support-source-code", resultMinors.SourceCode);
                    exceptionEmailIncorrect.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-acceptable-support-message-code", resultMinors.MessageCode);

                        throw exceptionEmailIncorrect;
                }

                // Without failOnInvalid, the service's own response object is returned as is and
                // nothing is added to the local dictionary, so the next call for this address
                // reaches ValidateEmailAddress again and is answered from its cache there.
                if (responseDefinitelyInvalid)
                {
                    DraritixTrace.WriteLine(
                        owner, 
                        executionOptions,
                        $"Email address '{emailAddress}' could not validate to due to {resultMinors.MessageCode}, source {resultMinors.SourceCode}.",
                        "itgenvln017",
                        LoggingLevel.Error);

                    return resultMinors;
                }

                if (!responseDefinitelyInvalid)
                {
                    // Only valid responses reach this point, so the dictionary holds accepted
                    // addresses only; the result is filed under the request's own key, which may
                    // be the MX-less one.
                    AcceptableEmailAddressLocally.AddSafe(owner, executionOptions, key, resultMinors);
                }

                // Callers get a new response object with the same three values rather than the
                // instance held in the service cache.
                return new ValidateEmailAddressResponse(
                    resultMinors.Valid,
                    resultMinors.SourceCode,
                    resultMinors.MessageCode);
            }
            catch (Exception ex)
            {
                // Every exception from the block, including the ValidationExceptions thrown above,
                // is tagged with the address, whether its format passed, and the MX flag, then
                // rethrown with its original stack.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-acceptable-support-email-address", emailAddress);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-acceptable-support-email-valid", formatValid);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-acceptable-support-email-verify-mx", verifyMxRecord);

                throw;
            }
        }

        /// <summary>
        /// Asks the remote customer service about an address, reusing an earlier reply when one
        /// with at least the requested checks exists; it does no empty or format check of its own.
        /// </summary>
        public static ValidateEmailAddressResponse ValidateEmailAddress(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string emailAddress,
            bool verifyMxRecord,
            bool verifyARecord,
            string languageCode)
        {
            // A stored entry matches when each of its flags either equals the request or is true:
            // an entry made with MX true and A false answers a request for MX false, A false, but
            // not one for MX false, A true. FirstOrDefault takes the earliest match.
            var foundInCache = AcceptableEmailAddressCache
                .Where(e => e.EmailAddress == emailAddress && (e.VerifyMxRecord == verifyMxRecord || e.VerifyMxRecord)
                                                           && (e.VerifyARecord == verifyARecord || e.VerifyARecord)).FirstOrDefault();
            
            if (foundInCache == null)
            {
                // Identifiers for the call are gathered only on a cache miss, so a repeated
                // address makes no service or identifier lookups.
                string draretro = Basics.DraretroUtility.GetDraretro(owner, executionOptions);
                string iuid = IuidUtility.GetIuid(owner, executionOptions, null, DataContext.Current.GetConnectionManager(owner, executionOptions), draretro);
                string dataContainerId = DraretroBasicUtility.GetDefaultDataContainerId(owner, executionOptions);

                var result = CustomerServiceClientUtility.ValidateEmailAddress(
                    owner, 
                    executionOptions,
                    DataContext.Current.GetConnectionManager(owner, executionOptions), 
                    draretro, 
                    iuid,
                    dataContainerId,
                    emailAddress,
                    verifyMxRecord,
                    verifyARecord,
                    languageCode);

                // The reply is stored with the flags actually requested, valid or not, so a later
                // identical or weaker request reuses it even when it was a refusal.
                foundInCache = new AcceptableEmailAddressCacheEntry(
                    emailAddress, 
                    verifyMxRecord, 
                    verifyARecord, result);

                AcceptableEmailAddressCache.Add(foundInCache);
            }

            return foundInCache.Response;
        }

        #endregion
    }
}
