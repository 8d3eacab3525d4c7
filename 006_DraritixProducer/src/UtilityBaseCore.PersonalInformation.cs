/*
 * Checks that the current user's e-mail addresses and personal details pass validation, and sends
 * the user back to fill them in until they do. Both methods loop. Each pass validates fields of
 * the current GlobalUserSettings through Validation, and on failure it takes one of three paths:
 * it throws at once when the user interface is headless; on a Yes answer it opens the
 * personal-info preferences pane and goes round again; on any other answer it throws a descriptive
 * exception. A pass counter stops both loops at five passes. Failure details are attached to the
 * exception's Data dictionary so they travel with it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using Antlr4.Runtime;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

using Microsoft.VisualBasic;
using DataContext = Draritix.Producer.Data.DataContext;

namespace Draritix.Producer
{
    /// <summary>
    /// Base utility class.
    /// </summary>
    public abstract partial class UtilityBaseCore
    {
        /// <summary>
        /// Complete e-mail addresses.
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">Execution options.</param>
        public void CompleteEmailAddress(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Set only when a pass finds nothing to report; the pass counter below limits how
            // often the user can be sent back to the preferences dialog.
            bool valid = false;
            int tryCount = 0;

            // Fetched once, outside the loop; each later pass reads this same object's properties
            // again after the preferences dialog has been shown.
            GlobalUserSettings globalUserSettings = GlobalUserSettings.GetCurrent(owner, executionOptions);

            while (!valid)
            {
                // Rebuilt on every pass and keyed by address, so it holds only the failures found
                // in this pass; an empty dictionary means the pass succeeded.
                Dictionary<string?, ValidateEmailAddressResponse?> currentStatus = new Dictionary<string?, ValidateEmailAddressResponse?>();

                string? emailAddress = globalUserSettings.PersonEmailAddress;

                // An empty or null main address is neither validated nor recorded, so it does not
                // by itself fail the pass.
                if (!string.IsNullOrEmpty(emailAddress))
                {
                    ValidateEmailAddressResponse? res = Validation.CheckAcceptableEmailAddress(owner, executionOptions, emailAddress, false, false, globalUserSettings.LastLanguage);

                    // The key check means an address that fails twice, such as the same address
                    // used as main and news address, is logged and recorded only once.
                    if (!res.Valid && !currentStatus.ContainsKey(emailAddress))
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, $"Main address '{emailAddress}' is not acceptable due to {res?.MessageCode}, source {res?.SourceCode}.", "itgenube284", LoggingLevel.Info);

                        currentStatus.AddSafeUntyped(owner, executionOptions, emailAddress, res);
                    }
                }

                // The support-messages and news addresses get the same check; like the main
                // address, they are skipped when empty.
                foreach (string? emailAddressOptional in new string?[] { globalUserSettings.PersonEmailAddressSupportMessages, globalUserSettings.PersonEmailAddressNews })
                {
                    if (!string.IsNullOrEmpty(emailAddressOptional))
                    {
                        ValidateEmailAddressResponse? res = Validation.CheckAcceptableEmailAddress(owner, executionOptions, emailAddressOptional, false, false, globalUserSettings.LastLanguage);

                        if (!res.Valid && !currentStatus.ContainsKey(emailAddressOptional))
                        {
                            DraritixTrace.WriteLine(owner, executionOptions, $"Optional address '{emailAddressOptional}' is not acceptable due to {res.SourceCode}.", "itgenube285", LoggingLevel.Info);

                            currentStatus.AddSafeUntyped(owner, executionOptions, emailAddressOptional, res);
                        }
                    }
                }

                if (!currentStatus.Any())
                {
                    // Valid.
                    valid = true;
                }
                else
                {
                    // Computed before the try so the catch block can attach them. Each list is
                    // sorted on its own, so the n-th message code need not belong to the n-th
                    // address.
                    string? emailAddressesStatus         = StringifyFormat.JoinNull(", ", currentStatus.Select(f => f.Key).OrderBy(f => f));
                    string? emailAddressMessageCodeStatus = StringifyFormat.JoinNull(", ", currentStatus.Select(f => f.Value.MessageCode).OrderBy(f => f));
                    string? emailAddressSourceCodeStatus  = StringifyFormat.JoinNull(", ", currentStatus.Select(f => f.Value.SourceCode).OrderBy(f => f));

                    try
                    {
                        // Without a user interface there is nobody to ask, so a failing pass ends
                        // in a ValidationException that names the addresses.
                        if (GenericUIHelper.UserInteraction.HeadlessUserInterface)
                        {
                            if (string.IsNullOrEmpty(emailAddressesStatus))
                            {
                                throw new ValidationException(owner, executionOptions, "itgenuty583", DataContext.Current.Translations.fenladex_email_address_missing_dot, DataContext.Current.Translations.fenladex_email_address_missing_hint);
                            }

                            throw new ValidationException(owner, executionOptions, "itgenuty584", DataContext.Current.Translations.fenladex_email_address_is_invalid_dot_par1.FormatSafe(emailAddressesStatus));
                        }

                        // Yes is passed as the default answer; the message text and identifier
                        // differ depending on whether any address text was collected.
                        QuestionResult? doComplete = string.IsNullOrEmpty(emailAddressesStatus)
                            ? GenericUIHelper.AskQuestionYesNo(owner, executionOptions, null, DataContext.Current.Translations.fenladex_email_address_missing_question, null, null, MessageType.Error, QuestionResult.Yes, "itgenuty545")
                            : GenericUIHelper.AskQuestionYesNo(owner, executionOptions, null, DataContext.Current.Translations.fenladex_email_address_is_invalid_question_par1.FormatSafe(emailAddressesStatus), null, null, MessageType.Error, QuestionResult.Yes, "itgenuty311");

                        // Yes opens the personal-info pane and falls through to the counter, so
                        // the next pass re-validates the addresses.
                        if (doComplete == QuestionResult.Yes)
                        {
                            OpenPreferencesDialog(owner, executionOptions, PreferencePanes.PersonalInfo);
                        }
                        else
                        {
                            // Unlike the sorted lists, this text keeps dictionary order and pairs
                            // each address with its message code as "address (code)". Declining is
                            // reported as a DraritixLicenceException rather than a
                            // ValidationException.
                            string? emailAddressesPrettyStatus = StringifyFormat.JoinNull(", ", currentStatus.Select(f => f.Key + " (" + f.Value.MessageCode + ")"));

                            if (string.IsNullOrEmpty(emailAddressesPrettyStatus))
                            {
                                throw new DraritixLicenceException(owner, executionOptions, "itgenuty634", DataContext.Current.Translations.fenladex_email_address_is_missing);
                            }

                            throw new DraritixLicenceException(owner, executionOptions, "itgenuty512", DataContext.Current.Translations.fenladex_email_address_is_invalid_par1.FormatSafe(emailAddressesPrettyStatus));
                        }
                    }
                    catch (Exception rex)
                    {
                        // Runs for any exception from the try block, including ones raised by the
                        // question or the dialog, so every failure leaving this method here
                        // carries the three status lists.
                        rex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-complete-email-addresses",    emailAddressesStatus,       false);
                        rex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-complete-email-message-codes", emailAddressMessageCodeStatus, false);
                        rex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-complete-email-source-codes",  emailAddressSourceCodeStatus,  false);
                        
                        // A bare rethrow keeps the original stack trace and exception type.
                        // Callers see a ValidationException or a DraritixLicenceException, never a
                        // wrapper.
                        throw;
                    }
                }

                // Reached on every pass that does not throw, including the one that found all
                // addresses acceptable.
                tryCount++;

                // From the second pass on, each pass is traced with its number.
                if (tryCount > 1)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"No valid email address present on try #{tryCount:N0}.", "itgenube286", LoggingLevel.Info, null, null, null, tryCount);
                }

                // Trace: invalid on passes 1 to 4 with Yes each time gives counts 1 to 4; pass 5
                // raises the count to 5 and throws here, so the loop runs at most five times.
                if (tryCount >= 5)
                {
                    throw new ValidationException(owner, executionOptions, "itgenuty588", DataContext.Current.Translations.fenladex_uty588_user_message);
                }
            }
        }

        /// <summary>
        /// Complete personal information.
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">Execution options.</param>
        public void CompletePersonalInformation(GlobalState owner, ExecutionOptions executionOptions)
        {
            bool valid = false;
            int tryCount = 0;

            while (!valid)
            {
                // Re-read on every pass, unlike in the e-mail check, so each pass validates
                // whatever GetCurrent returns at that moment.
                GlobalUserSettings? globalUserSettings = GlobalUserSettings.GetCurrent(owner, executionOptions);

                if (globalUserSettings == null)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenutz184", "Missing global user settings.");
                }

                // Apply reports whether it changed the settings; only then are they saved, and
                // this happens before validation reads them.
                if (PersonInformationSupply.Apply(owner, executionOptions, globalUserSettings))
                {
                    globalUserSettings.Save(owner, executionOptions);
                }

                bool firstNameValid   = Validation.CheckAcceptableFirstName(owner, executionOptions, globalUserSettings.PersonFirstName, false);
                bool lastNameValid    = Validation.CheckAcceptableLastName(owner, executionOptions, globalUserSettings.PersonLastName, false);
                bool phoneNumberValid = Validation.CheckAcceptablePhoneNumber(owner, executionOptions, globalUserSettings.PersonPhoneWorkNumber, false);

                // All three fields must pass; each flag is kept separately to choose the error and
                // build the reason text below.
                valid = firstNameValid && lastNameValid && phoneNumberValid;

                if (!valid)
                {
                    // Headless mode throws the most specific error it can. All three invalid gives
                    // one combined code; otherwise the phone number is reported before the last
                    // name, and the last name before the first name.
                    if (GenericUIHelper.UserInteraction.HeadlessUserInterface)
                    {
                        if (!firstNameValid && !lastNameValid && !phoneNumberValid)
                        {
                            throw new ValidationException(owner, executionOptions, "itgenutz239", DataContext.Current.Translations.fenladex_personal_information_invalid_dot);
                        }

                        // Here and in the two name checks, the identifier depends on whether the
                        // phone number is empty. An empty phone stops here with itgenuty709, while
                        // a non-empty valid phone with a bad last name yields itgenuty692 below.
                        if (!phoneNumberValid)
                        {
                            throw new ValidationException(owner, executionOptions, string.IsNullOrEmpty(globalUserSettings.PersonPhoneWorkNumber) ? "itgenuty709" : "itgenuty691", DataContext.Current.Translations.fenladex_phone_number_invalid_dot);
                        }

                        if (!lastNameValid)
                        {
                            throw new ValidationException(owner, executionOptions, string.IsNullOrEmpty(globalUserSettings.PersonPhoneWorkNumber) ? "itgenuty710" : "itgenuty692", DataContext.Current.Translations.fenladex_last_name_invalid_dot);
                        }

                        if (!firstNameValid)
                        {
                            throw new ValidationException(owner, executionOptions, string.IsNullOrEmpty(globalUserSettings.PersonPhoneWorkNumber) ? "itgenuty711" : "itgenuty694", DataContext.Current.Translations.fenladex_first_name_invalid_dot);
                        }

                        throw new ValidationException(owner, executionOptions, "itgenuty693", DataContext.Current.Translations.fenladex_personal_information_invalid_dot);
                    }

                    // With a user interface present the user is asked instead, with Yes as the
                    // default.
                    QuestionResult? doComplete = GenericUIHelper.AskQuestionYesNo(owner, executionOptions, null, DataContext.Current.Translations.fenladex_personal_information_invalid_question, null, null, MessageType.Error, QuestionResult.Yes, "itgenuty524");

                    // Yes opens the pane, and the loop re-reads and re-validates the settings on
                    // the next pass.
                    if (doComplete == QuestionResult.Yes)
                    {
                        OpenPreferencesDialog(owner, executionOptions, PreferencePanes.PersonalInfo);
                    }
                    else
                    {
                        // Each invalid field adds one entry showing its value, or the
                        // missing-value text when it is empty; valid fields are left out.
                        var reasons = new List<string>();

                        if (!firstNameValid)
                        {
                            reasons.Add(DataContext.Current.Translations.fenladex_first_name_par1.FormatSafe(string.IsNullOrEmpty(globalUserSettings.PersonFirstName) ? DataContext.Current.Translations.fenladex_value_missing : globalUserSettings.PersonFirstName));
                        }

                        if (!lastNameValid)
                        {
                            reasons.Add(DataContext.Current.Translations.fenladex_last_name_par1.FormatSafe(string.IsNullOrEmpty(globalUserSettings?.PersonLastName) ? DataContext.Current.Translations.fenladex_value_missing : globalUserSettings.PersonLastName));
                        }

                        if (!phoneNumberValid)
                        {
                            reasons.Add(DataContext.Current.Translations.fenladex_phone_number_par1.FormatSafe(string.IsNullOrEmpty(globalUserSettings?.PersonPhoneWorkNumber) ? DataContext.Current.Translations.fenladex_value_missing : globalUserSettings.PersonPhoneWorkNumber));
                        }

                        string reasonText = DataContext.Current.Translations.fenladex_personal_information_invalid_par1.FormatSafe(StringifyFormat.JoinNull(", ", reasons));

                        var ex = new ValidationException(owner, executionOptions, "itgenuty525", reasonText);

                        // The validity flags and raw values go into Data so the exception carries
                        // exactly what was checked, alongside the translated message.
                        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-on-logon-succeeded-first-name-valid",  firstNameValid, false);
                        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-on-logon-succeeded-first-name-value", globalUserSettings?.PersonFirstName, false);
                        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-on-logon-succeeded-last-name-valid",  lastNameValid,  false);
                        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-on-logon-succeeded-last-name-value",  globalUserSettings.PersonLastName, false);
                        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-on-logon-succeeded-phone-number-valid",  phoneNumberValid,  false);
                        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-on-logon-succeeded-phone-number-value",  globalUserSettings.PersonPhoneWorkNumber, false);

                        throw ex;
                    }
                }
                
                tryCount++;
                
                // Counted on every pass that does not throw, including a valid one; the fifth pass
                // throws itgenuty589. Unlike the e-mail check, no retry trace is written.
                if (tryCount >= 5)
                {
                    throw new ValidationException(owner, executionOptions, "itgenuty589", DataContext.Current.Translations.fenladex_uty589_user_message);
                }
            }
        }
    }
}
