using System;
using System.Text.RegularExpressions;

using Draritix.Basics;

namespace Draritix.Basics
{
    /// <summary>
    /// Every rejection is traced at debug level with its own message code, so a caller only sees
    /// false or null and must read the trace for the reason.
    /// </summary>
    public static class EmailBasicUtility
    {
        /// <summary>
        /// Cleans an email address.
        /// </summary>
        /// <param name="owner">Owning connection.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="emailAddress">Email address to clean.</param>
        /// <param name="allowPlusSign">Allow PlusSign in email address.</param>
        /// <param name="checkTld">Check Tld is a valid value according to IANA in the TLD preload list.</param>
        /// <returns>null if invalid format, else cleaned formatted email address.</returns>
        public static string GetCleanedEmailAddress(
            GlobalState       owner,
            ExecutionOptions  executionOptions,
            string            emailAddress,
            bool              allowPlusSign = false,
            bool              checkTld = true
            )
        {
            // Any exception is tagged with the raw input and rethrown unchanged.
            try
            {
                if(emailAddress == null)
                {
                    // A null address is passed through as null and is never traced as invalid.
                    return emailAddress;
                };

                string
                    result =
                        emailAddress.ToLower().TrimAllWhitespaces();

                if(!allowPlusSign && result.Contains("+"))
                {
                   result = Regex.Replace(result, @"\+.*@", "@");
                };

                // The cleaned form is validated, so a valid result is always lowercase and has no
                // whitespace.
                return IsValidEmailAddressFormat(owner, executionOptions, result, allowPlusSign, checkTld) ?
                        result :
                        null;
            }

            catch(Exception rootException)
            {
                rootException.Data.AddOrKeepUntyped( owner, executionOptions, "draritix-email-clean-email-address", emailAddress);
                // A bare throw keeps the original stack trace.
                throw;
            }
        }


        /// <summary>
        /// Validates an email address format.
        /// </summary>
        /// <returns>false if invalid format, else true.</returns>
        public static bool IsValidEmailAddressFormat(
            GlobalState       owner,
            ExecutionOptions  executionOptions,
            string            emailAddress,
            bool              allowPlusSign = false,
            bool              checkTld      = true,
            bool              allowUseOfHardCodedTldFallbackList = true)
        {
            try
            {
                // A null or empty address falls through to the "empty" trace at the end of the
                // method.
                if(!string.IsNullOrEmpty(emailAddress))
                {
                    if(emailAddress.Length < 5)
                    {
                        LogInvalidEmailAddress(
                            owner,
                            executionOptions,
                            $"Email address '{emailAddress}' too short.",
                            "itgeneby001",
                            emailAddress
                            );

                        return false;
                    };

                    if(!emailAddress.Contains("@"))
                    {
                        LogInvalidEmailAddress(
                            owner,
                            executionOptions,
                            $"Email address '{emailAddress}' does not contain an at-sign.",
                            "itgeneby002",
                            emailAddress
                            );

                        return false;
                    };

                    // This only requires a dot somewhere in the address. The domain is checked
                    // more strictly below.
                    if(!emailAddress.Contains("."))
                    {
                        LogInvalidEmailAddress(
                            owner,
                            executionOptions,
                            $"Email address '{emailAddress}' does not contain a dot as domain level separator.",
                            "itgeneby003",
                            emailAddress
                            );

                        return false;
                    };

                    // The plus sign is accepted in the local part only when the caller allows it.
                    string
                        localPartCharacters =
                            allowPlusSign ? "[+a-zA-Z0-9!#$%&'*/=?^_`{|}~.-]" : "[a-zA-Z0-9!#$%&'*/=?^_`{|}~.-]";

                    // The domain needs at least one dot after a first label of letters, digits or
                    // hyphens. The local part is group 1 and the domain is group 2.
                    Match match =
                        Regex.Match(
                            emailAddress,
                            "^(" + localPartCharacters + @"+)@([a-zA-Z0-9-]+\.[a-zA-Z0-9.-]+)$"
                                    , RegexOptions.IgnoreCase
                        );

                    if(!match.Success)
                    {
                        LogInvalidEmailAddress(
                            owner,
                            executionOptions,
                            $"Email address '{emailAddress}' does not match pattern 'name@host.tld'.",
                            "itgeneby004",
                            emailAddress
                            );

                        return false;
                    };

                    if(match.Groups.Count != 3)
                    {
                        LogInvalidEmailAddress(
                            owner,
                            executionOptions,
                            $"Email address '{emailAddress}' has wrong format.",
                            "itgeneby005",
                            emailAddress
                            );

                        return false;
                    };

                    // From here on, every check applies to the domain part only.
                    string
                        domain =
                            match.Groups[2].Value;

                    // A trailing dot would make the top-level domain read below empty.
                    if(domain.EndsWith("."))
                    {
                        LogInvalidEmailAddress(
                            owner,
                            executionOptions,
                            $"Email address '{emailAddress}' ends with a dot.",
                            "itgeneby006",
                            emailAddress
                            );

                        return false;
                    };

                    if(domain.StartsWith("."))
                    {
                        LogInvalidEmailAddress(
                            owner,
                            executionOptions,
                            $"Email address '{emailAddress}' starts with a dot.",
                            "itgeneby007",
                            emailAddress
                            );

                        return false;
                    };

                    // "a@x..com" matches the pattern, so consecutive dots need their own check.
                    if(domain.Contains(".."))
                    {
                        LogInvalidEmailAddress(
                            owner,
                            executionOptions,
                            $"Email address '{emailAddress}' has consecutive dots.",
                            "itgeneby008",
                            emailAddress
                            );

                        return false;
                    };

                    if(checkTld)
                    {
                        // Earlier checks make sure a dot exists and the domain does not end with
                        // one. For example, "mail.example.co.uk" gives "uk".
                        int
                            lastDot =
                                domain.LastIndexOf(".");

                        string
                            tld =
                                domain.Substring(lastDot + 1);

                        // The lookup may fall back to a built-in list when
                        // allowUseOfHardCodedTldFallbackList is true.
                        if(!HttpHelper
                              .IsOnTldPreloadListCached(
                                owner,
                                executionOptions,
                                tld,
                                null,
                                allowUseOfHardCodedTldFallbackList
                              )
                          )
                        {
                            LogInvalidEmailAddress(
                                owner,
                                executionOptions,
                                $"Email address '{emailAddress}' has invalid TLD '{tld}'.",
                                "itgeneby010",
                                emailAddress
                                );

                            return false;
                        };
                    };

                    return true;
                };

                // This is reached only for null or empty input.
                LogInvalidEmailAddress(
                    owner,
                    executionOptions,
                    $"Email address '{emailAddress}' empty.",
                    "itgeneby009",
                    emailAddress
                    );

                return false;
            }

            catch(Exception rootException)
            {
                // The data key differs from the one used in cleaning, so traces show which step
                // failed.
                rootException.Data.AddOrKeepUntyped( owner, executionOptions, "draritix-email-validate-email-address", emailAddress);
                throw;
            }
        }

        /// <summary>
        /// Traces a rejected email address at debug level.
        /// </summary>
        private static void LogInvalidEmailAddress(
            GlobalState       owner,
            ExecutionOptions  executionOptions,
            string            message,
            string            messageCode,
            string            emailAddress
            )
        {
            // Only the message, code, level and address are filled in. Every other slot is passed
            // as null.
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                message,
                messageCode,
                null,
                null,
                null,
                null,
                LoggingLevel.Debug,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                emailAddress,
                null
                );
        }
    }
}
