/*
 * Validates a license key against an online license service through a CryptoLicense object and
 * turns the outcome into a LicenseValidationResult. Calls are spaced at least five seconds apart
 * using counters and timestamps shared on the class. The key, server URL and server name are
 * checked before any network work starts. Inside a traced external-transaction activity the
 * license status is read, user data fields are parsed into a LicenseInfo, and a fixed sequence of
 * checks (status, model version, contract code, licensee name, edition) throws a licence exception
 * at the first failure. The catch block turns any such exception into a failed result, pinging the
 * service to tell an unreachable server apart from a rejected license.
 */
using System;
using System.Collections;
using System.Text;

using Draritix.Basics;

using LogicNP.CryptoLicensing;

namespace Draritix.Basics
{
    internal partial class CryptoLicensingLicenceSystem : Draritix.Basics.ILicenceSystem
    {
        /// <summary>
        /// Returns Success only when every check passes. A missing key, URL or name throws straight
        /// to the caller. Anything that fails after the activity starts is returned as Fail instead
        /// of thrown, because the catch block takes every exception raised inside the try.
        /// </summary>
        private Draritix.Basics.LicenseValidationResult ValidateLicenseOnlineUnlocked(
            Draritix.Basics.GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions,
            LogicNP.CryptoLicensing.CryptoLicense license,
            string licenseKey,
            string fileOrigin,
            string licenseServerUrl,
            string licenseServerName)
        {
            // Sends each trace line with the License tag and this call's owner and options. The
            // long run of nulls and false leaves every other trace field unset, so call sites only
            // vary the message, code, level, duration and operational counter.
            void WriteLicenseTrace(string message, string messageCode, LoggingLevel level, double? durationInMs = null, long? logOperational = null)
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    message,
                    messageCode,
                    level,
                    null,
                    null,
                    durationInMs,
                    logOperational,
                    LoggingTags.License,
                    null, null, null, null, null,
                    null, null, null, null, null, null, null, null, null, null,
                    null, null, null, null, null,
                    false,
                    null,
                    null);
            }

            // Counted on every call, before the throttle and the argument checks, so rejected
            // calls also raise the number shown in traces and passed as the operational value.
            NumberOfLicenseValidations++;

            DateTime dtLicenseValidationStart = DateTime.UtcNow;

            LicenseInfo licenseInfo = null;

            {
                // The first call has no previous start, so it never waits.
                if (LastLicenseValidationStartUtc.HasValue)
                {
                    double passedSinceLast = (dtLicenseValidationStart - LastLicenseValidationStartUtc.Value).TotalSeconds;

                    if (passedSinceLast < 5)
                    {
                        // Waits until about six seconds after the previous start: the cast
                        // truncates, then one second is added. For example, 1.3 seconds since the
                        // last start gives (int)3.7 + 1 = 4 seconds, 4.9 gives 0 + 1 = 1, and 0
                        // gives 6.
                        int delaySecondsRemaining = (int)(5 - passedSinceLast) + 1;

                        WriteLicenseTrace(
                            $"Delay license check for {delaySecondsRemaining:N0} seconds. Executed {NumberOfLicenseValidations:N0} validations since {FirstLicenseValidationStartUtc}.",
                            "itgensln035",
                            LoggingLevel.Debug);

                        // Blocks the calling thread for the computed milliseconds before any
                        // further work is done.
                        ThreadBasicUtility.Sleep(owner, executionOptions, delaySecondsRemaining * 1000, "itgensln095", "avoid license validation brute force attack", null, null, NumberOfLicenseValidations);
                    }
                }
            }

            // Taken again after the sleep, so the next call's gap is measured from when this
            // validation actually goes ahead, not from when it was requested.
            LastLicenseValidationStartUtc = DateTime.UtcNow;

            // Set only on the first call, and reported in the delay trace as the start of the
            // counting period.
            if (!FirstLicenseValidationStartUtc.HasValue)
            {
                FirstLicenseValidationStartUtc = LastLicenseValidationStartUtc;
            }

            // These three checks run before the activity is started, so a missing argument throws
            // directly to the caller with no Fail result and no activity to end.
            if (string.IsNullOrEmpty(licenseKey))
            {
                throw new Draritix.Basics.DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenlic331",
                    "The license key is missing for online validation.");
            }

            if (string.IsNullOrEmpty(licenseServerUrl))
            {
                throw new Draritix.Basics.DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenlic332",
                    "The license server URL is missing for online validation.");
            }

            if (string.IsNullOrEmpty(licenseServerName))
            {
                throw new Draritix.Basics.DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenlic817",
                    "The license server name is missing for online validation.");
            }

            // Points the license at the given server before the key is assigned and the status is
            // read below.
            license.LicenseServiceURL = licenseServerUrl;

            // Opens the external-transaction activity that the finally block closes, using the
            // exception and success flag gathered in the catch block.
            Draritix.Basics.TraceActivityScope tas = executionOptions.StartActivityExternalTransactionLocked(
                owner,
                "CryptoLicensing",
                "Validate",
                license.LicenseServiceURL,
                "request",
                null);

            // Only the catch block sets these two. On the success path the activity is therefore
            // ended with a null exception and isSuccess still null.
            Exception exception = null;
            bool? isSuccess = null;
            // Filled from license.ID once Status has been read. It stays null if that read throws,
            // and the Data entries and the Fail path then carry null.
            string preAuthIdAsString = null;

            try
            {
                // Reused as the start time of each timed step: a step resets it and computes
                // checkStatus from it.
                DateTime dtStep = DateTime.UtcNow;

                WriteLicenseTrace(
                    $"Online license check {licenseServerName} #{NumberOfLicenseValidations:N0}, step 1: register information.",
                    "itgensln036",
                    LoggingLevel.Debug,
                    logOperational: NumberOfLicenseValidations);

                // The key is assigned after the URL, so the status read in step 2 evaluates this
                // key against that server.
                license.LicenseCode = licenseKey;

                dtStep = DateTime.UtcNow;

                WriteLicenseTrace(
                    $"Online license check {licenseServerName} #{NumberOfLicenseValidations:N0}, step 2: determine status. Typically 300 ms.",
                    "itgensln037",
                    LoggingLevel.Debug,
                    logOperational: NumberOfLicenseValidations);

                LicenseStatus licenseStatus;

                try
                {
                    // Reading Status is the timed step. If it throws, the URL is registered as
                    // failed and the exception is rethrown into the outer catch, which pings and
                    // registers the URL again.
                    licenseStatus = license.Status;
                }
                catch
                {
                    ProcessSessionGalvoDor.Register(licenseServerUrl, false, null, null);
                    // throw; keeps the original stack trace for the outer catch block.
                    throw;
                }

                // Reached whenever Status returns, whatever its value, so even an invalid license
                // counts as a successful contact with this URL.
                ProcessSessionGalvoDor.Register(licenseServerUrl, true, null, null);

                TimeSpan checkStatus = DateTime.UtcNow - dtStep;

                WriteLicenseTrace(
                    $"Online license check {licenseServerName} #{NumberOfLicenseValidations:N0}, step 2 took {checkStatus.TotalMilliseconds:N0} ms.",
                    "itgensln038",
                    LoggingLevel.Debug,
                    durationInMs: checkStatus.TotalMilliseconds,
                    logOperational: NumberOfLicenseValidations);

                long internalLicenseId = license.ID;
                preAuthIdAsString = internalLicenseId.ToString();

                string computedLicenseContractCode = license.GetUserDataFieldValue("LicenseCode", "#");

                // A null result from GetInt32OrNull becomes 0. Since 0 is below 6, a missing
                // version fails the model version check with itgenlic056.
                int licenseModelVersion = GetInt32OrNull(owner, executionOptions, license.GetUserDataFieldValue("LicenseModelVersion", "#"))
                ?? 0;

                string licenseEditionAsString = license.GetUserDataFieldValue("Edition", "#");

                Draritix.Basics.LicenseEdition licenseEdition;

                // An absent edition defaults to Runtime. Text that Enum.TryParse rejects becomes
                // None, which step 7 turns into itgenlic066. TryParse is case-sensitive here and
                // also accepts numeric text, even a number that names no defined member.
                if (string.IsNullOrEmpty(licenseEditionAsString))
                {
                    licenseEdition = Draritix.Basics.LicenseEdition.Runtime;
                }
                else if (!Enum.TryParse(licenseEditionAsString, out licenseEdition))
                {
                    licenseEdition = Draritix.Basics.LicenseEdition.None;
                }

                // Built before the status check so that every later exception and the Fail result
                // can carry it. A failure before this line leaves licenseInfo null in the returned
                // result.
                licenseInfo = CreateLicenseInfo(
                    owner,
                    executionOptions,
                    fileOrigin,
                    preAuthIdAsString,
                    computedLicenseContractCode,
                    licenseEdition,
                    license);

                // Step 3 runs only for a non-valid status and always ends by throwing. The throw
                // lands in the outer catch, so it becomes a Fail result rather than reaching the
                // caller.
                if (licenseStatus != LicenseStatus.Valid)
                {
                    dtStep = DateTime.UtcNow;

                    WriteLicenseTrace(
                        $"Online license check {licenseServerName} #{NumberOfLicenseValidations:N0}, step 3: check invalid license status '{licenseStatus}' in depth.",
                        "itgensln039",
                        LoggingLevel.Debug,
                        logOperational: NumberOfLicenseValidations);
                    // The message code and user text are derived from the license and licenseInfo.
                    // The code also decides below whether the raw status exceptions are appended.
                    string messagecode = GetStatusCode(owner, executionOptions, license, licenseInfo);
                    // 256 is only the starting capacity; the builder grows when the description
                    // and status exceptions are longer.
                    StringBuilder sb = new StringBuilder(256);

                    string user_description = GetStatusDescription(owner, executionOptions, license, licenseInfo);

                    sb.AppendSeparated(user_description, Environment.NewLine);

                    // For these two codes the raw status exceptions from the library are left out
                    // of the message. For every other code they are appended on a new line when
                    // present.
                    if (messagecode != "itgenlic155" && messagecode != "itgenlic717")
                    {
                        var allStatusExceptionsAsString = license.GetAllStatusExceptionsAsString();

                        if (!string.IsNullOrEmpty(allStatusExceptionsAsString))
                        {
                            sb.AppendSeparated(
                                allStatusExceptionsAsString,
                                Environment.NewLine);
                        }
                    }

                    string secondMessage;

                    // The support hint prefers the contract code, then the license ID, then a
                    // generic text without either.
                    if (!string.IsNullOrEmpty(computedLicenseContractCode))
                    {
                        secondMessage = StringifyFormat.FormatSafe(
                            TranslationsUtility.GetTranslationOfKeyWithDefault(
                                owner,
                                executionOptions,
                                "fenladex_ctt_support_license_hint",
                                "Please contact support regarding license contract code '{0}'."),
                            computedLicenseContractCode);
                    }
                    else if (preAuthIdAsString != null)
                    {
                        secondMessage = StringifyFormat.FormatSafe(
                            TranslationsUtility.GetTranslationOfKeyWithDefault(
                                owner,
                                executionOptions,
                                "fenladex_ctt_support_license_hint_par1",
                                "Please contact Draritix License Desk regarding your license with ID {0}."),
                            preAuthIdAsString);
                    }
                    else
                    {
                        secondMessage = TranslationsUtility.GetTranslationOfKeyWithDefault(
                            owner,
                            executionOptions,
                            "fenladex_ctt_support_license_hint_par0",
                            "Please contact Draritix License Desk regarding your license.");
                    }

                    // The ID falls back to an empty string for the exception itself. The Data
                    // entry below uses licenseInfo.Id rather than the ID string.
                    Draritix.Basics.DraritixLicenceException exc = new Draritix.Basics.DraritixLicenceException(owner, executionOptions, messagecode, sb.ToString(), secondMessage, null, null, preAuthIdAsString ?? "");
                    exc.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-id", licenseInfo.Id, false);
                    exc.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-file-origin", fileOrigin, false);
                    // Status is read from the license again here. Its status exception details are
                    // stored only when the library returns one for that status.
                    exc.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-status-code", license.Status, false);

                    var statusException = license.GetStatusException(license.Status);
                    if (statusException != null)
                    {
                        exc.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-status-exception-message", statusException.Message, false);
                        exc.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-status-exception-stacktrace", statusException.StackTrace, false);
                    }

                    // Step 3's duration covers building the message and the exception, measured
                    // just before the throw.
                    checkStatus = DateTime.UtcNow - dtStep;

                    WriteLicenseTrace(
                        $"Online license check {licenseServerName} #{NumberOfLicenseValidations:N0}, step 3 took {checkStatus.TotalMilliseconds:N0} ms.",
                        "itgensln040",
                        LoggingLevel.Debug,
                        durationInMs: checkStatus.TotalMilliseconds,
                        logOperational: NumberOfLicenseValidations);

                    throw exc;
                }

                dtStep = DateTime.UtcNow;

                WriteLicenseTrace(
                    $"Online license check {licenseServerName} #{NumberOfLicenseValidations:N0}, step 4: check license model version.",
                    "itgensln041",
                    LoggingLevel.Debug,
                    logOperational: NumberOfLicenseValidations);

                checkStatus = DateTime.UtcNow - dtStep;

                WriteLicenseTrace(
                    $"Online license check {licenseServerName} #{NumberOfLicenseValidations:N0}, step 4 took {checkStatus.TotalMilliseconds:N0} ms.",
                    "itgensln042",
                    LoggingLevel.Debug,
                    durationInMs: checkStatus.TotalMilliseconds,
                    logOperational: NumberOfLicenseValidations);

                string strStatusText;

                // Model versions below 6 are rejected, and 6 is also the number put into the hint.
                // For example, version 5 throws itgenlic056 with the ID, the contract code and 5
                // in the message.
                if (licenseModelVersion < 6)
                {
                    string user_description = GetStatusDescription(owner, executionOptions, license, licenseInfo);

                    string formattedErrorMessageOld = StringifyFormat.FormatSafe(
                        TranslationsUtility.GetTranslationOfKeyWithDefault(
                            owner,
                            executionOptions,
                            "fenladex_cloud_lic056_user_message_par3",
                            "Your current agreement key with ID {0} for agreement code '{1}' has version {2:N0} and is incompatible with the latest version of this application."),
                        preAuthIdAsString, computedLicenseContractCode, licenseModelVersion);

                    string formattedHintOld = StringifyFormat.FormatSafe(
                        TranslationsUtility.GetTranslationOfKeyWithDefault(
                            owner,
                            executionOptions,
                            "fenladex_cloud_lic056_hint_par1",
                            "Please contact your dealer to receive an updated agreement key in version {0} or switch to a trial agreement."),
                        6);

                    // Unlike step 3, this exception records the ID string rather than
                    // licenseInfo.Id, and it adds the status description.
                    Draritix.Basics.DraritixLicenceException exc = new Draritix.Basics.DraritixLicenceException(owner, executionOptions, "itgenlic056", formattedErrorMessageOld, formattedHintOld);
                    exc.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-id", preAuthIdAsString, false);
                    exc.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-file-origin", fileOrigin, false);
                    exc.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-status-code", license.Status, false);
                    exc.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-status-description", user_description, false);

                    throw exc;
                }

                // An empty contract code is only checked after the version, so a version 5 license
                // without a code reports the version problem first.
                if (string.IsNullOrEmpty(computedLicenseContractCode))
                {
                    dtStep = DateTime.UtcNow;

                    WriteLicenseTrace(
                        $"Online license check {licenseServerName} #{NumberOfLicenseValidations:N0}, step 5: check contract code.",
                        "itgensln043",
                        LoggingLevel.Debug,
                        logOperational: NumberOfLicenseValidations);

                    string user_description = GetStatusDescription(owner, executionOptions, license, licenseInfo);

                    string formatted = TranslationsUtility.GetTranslationOfKeyWithDefault(
                        owner,
                        executionOptions,
                        "fenladex_cloud_lic011_user_message",
                        "The license does not contain a license contract code. Please acquire a correct license.");

                    // Unlike the other check failures, this exception carries no separate hint
                    // text.
                    Draritix.Basics.DraritixLicenceException exc = new Draritix.Basics.DraritixLicenceException(owner, executionOptions, "itgenlic011", formatted);
                    exc.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-id", preAuthIdAsString, false);
                    exc.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-file-origin", fileOrigin, false);
                    exc.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-status-code", license.Status, false);
                    exc.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-status-description", user_description, false);

                    checkStatus = DateTime.UtcNow - dtStep;

                    WriteLicenseTrace(
                        $"Online license check {licenseServerName} #{NumberOfLicenseValidations:N0}, step 5 took {checkStatus.TotalMilliseconds:N0} ms.",
                        "itgensln044",
                        LoggingLevel.Debug,
                        durationInMs: checkStatus.TotalMilliseconds,
                        logOperational: NumberOfLicenseValidations);

                    throw exc;
                }

                // The licensee name comes from the LicenseInfo built above, not read from the
                // license's user data here.
                if (string.IsNullOrEmpty(licenseInfo.Licensee.Name))
                {
                    dtStep = DateTime.UtcNow;

                    WriteLicenseTrace(
                        $"Online license check {licenseServerName} #{NumberOfLicenseValidations:N0}, step 6: check licensee name.",
                        "itgensln045",
                        LoggingLevel.Debug,
                        logOperational: NumberOfLicenseValidations);

                    string user_description = GetStatusDescription(owner, executionOptions, license, licenseInfo);

                    string formattedUserMessage = TranslationsUtility.GetTranslationOfKeyWithDefault(
                        owner,
                        executionOptions,
                        "fenladex_cloud_lic065_user_message",
                        "The license does not contain the name of the licensee.");

                    string formattedHint = TranslationsUtility.GetTranslationOfKeyWithDefault(
                        owner,
                        executionOptions,
                        "fenladex_cloud_lic065_hint",
                        "Please acquire a correct license.");

                    Draritix.Basics.DraritixLicenceException exc = new Draritix.Basics.DraritixLicenceException(owner, executionOptions, "itgenlic065", formattedUserMessage, formattedHint);
                    exc.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-id", preAuthIdAsString, false);
                    exc.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-file-origin", fileOrigin, false);
                    exc.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-status-code", license.Status, false);
                    exc.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-status-description", user_description, false);

                    checkStatus = DateTime.UtcNow - dtStep;

                    WriteLicenseTrace(
                        $"Online license check #{NumberOfLicenseValidations:N0}, step 6 took {checkStatus.TotalMilliseconds:N0} ms.",
                        "itgensln046",
                        LoggingLevel.Debug,
                        durationInMs: checkStatus.TotalMilliseconds,
                        logOperational: NumberOfLicenseValidations);

                    throw exc;
                }

                // Reached with None when the edition text was present but could not be parsed, or
                // parsed to None itself. An absent edition has already become Runtime.
                if (licenseEdition == LicenseEdition.None)
                {
                    dtStep = DateTime.UtcNow;

                    WriteLicenseTrace(
                        $"Online license check {licenseServerName} #{NumberOfLicenseValidations:N0}, step 7: check edition.",
                        "itgensln047",
                        LoggingLevel.Debug,
                        logOperational: NumberOfLicenseValidations);

                    string user_description = GetStatusDescription(owner, executionOptions, license, licenseInfo);

                    string formattedErrorMessage = TranslationsUtility.GetTranslationOfKeyWithDefault(
                        owner,
                        executionOptions,
                        "fenladex_cloud_lic066_user_message",
                        "The license does not contain the edition.");

                    string formattedHint = TranslationsUtility.GetTranslationOfKeyWithDefault(
                        owner,
                        executionOptions,
                        "fenladex_cloud_lic066_hint",
                        "Please acquire a correct license.");

                    Draritix.Basics.DraritixLicenceException exc = new Draritix.Basics.DraritixLicenceException(owner, executionOptions, "itgenlic066", formattedErrorMessage, formattedHint);
                    exc.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-id", preAuthIdAsString, false);
                    exc.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-file-origin", fileOrigin, false);
                    exc.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-status-code", license.Status, false);
                    exc.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-status-description", user_description, false);

                    checkStatus = DateTime.UtcNow - dtStep;

                    WriteLicenseTrace(
                        $"Online license check {licenseServerName} #{NumberOfLicenseValidations:N0}, step 7 took {checkStatus.TotalMilliseconds:N0} ms.",
                        "itgensln048",
                        LoggingLevel.Debug,
                        durationInMs: checkStatus.TotalMilliseconds,
                        logOperational: NumberOfLicenseValidations);

                    throw exc;
                }

                // All checks have passed. From here the method returns Success unless building the
                // status text or the result throws.
                WriteLicenseTrace(
                    $"Online license check {licenseServerName} #{NumberOfLicenseValidations:N0}, step 8: finish up approved license key.",
                    "itgensln049",
                    LoggingLevel.Debug,
                    logOperational: NumberOfLicenseValidations);

                // The status text is computed only for the final trace line.
                strStatusText = licenseInfo.GetStatusText(owner, executionOptions);

                LicenseValidationResult result = LicenseValidationResult.Success(owner, executionOptions, "itgenlic919", licenseInfo, licenseKey, fileOrigin);

                WriteLicenseTrace(
                    strStatusText,
                    "itgensln050",
                    LoggingLevel.Debug);

                return result;
            }
            catch (Exception exce)
            {
                // Every exception from the try lands here, including the licence exceptions thrown
                // by the checks above. Storing it passes it to the finally block.
                exception = exce;
                isSuccess = false;

                WriteLicenseTrace(
                    "License check: catch exception.",
                    "itgensln051",
                    LoggingLevel.Warning);

                // The library's status exceptions are logged for every failure, including those
                // that step 3 left out of the user message.
                WriteLicenseTrace(
                    StringifyFormat.FormatSafe("License Exceptions: {0}", license.GetAllStatusExceptionsAsString()),
                    "itgensln052",
                    LoggingLevel.Warning);
                WriteLicenseTrace(
                    StringifyFormat.FormatSafe("Program Exception: {0}", exce.Message),
                    "itgensln053",
                    LoggingLevel.Warning);

                // A fresh ping decides how the failure is reported. A null result means the
                // service answered, and the URL is registered once more with that outcome.
                var pingException = license.PingLicenseService();
                ProcessSessionGalvoDor.Register(licenseServerUrl, pingException == null, null, null);

                // Diagnostics go on the original exception first so that, if it is replaced below,
                // they can be copied across.
                exce.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-id", preAuthIdAsString, false);
                exce.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-file-origin", fileOrigin, false);
                exce.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-license-server-last-success-url", lastSucceededLicenseValidationServer, false);
                exce.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-license-server-last-failed-url", lastFailedLicenseValidationServer, false);
                // Timestamps use a 17-digit year-to-millisecond pattern. The ?. operator leaves
                // the value null when the field has no value.
                exce.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-license-server-last-success-date", lastSucceededLicenseValidationAtUtc?.ToString("yyyyMMddHHmmssfff"), false);
                exce.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-license-server-last-failed-date", lastFailedLicenseValidationAtUtc?.ToString("yyyyMMddHHmmssfff"), false);

                Exception resultingException;

                // When the service is unreachable, the original exception is replaced by a new
                // licence exception with a fixed unreachable message. When it is reachable, the
                // original is kept.
                if (pingException != null)
                {
                    exce.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-service-pingable", false, false);
                    exce.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-service-ping-result", pingException.ToString(), false);

                    WriteLicenseTrace(
                        $"License server negative ping result '{pingException}' on '{licenseServerName}'.",
                        "itgensln054",
                        LoggingLevel.Warning);

                    string unreachableMessage = TranslationsUtility.GetTranslationOfKeyWithDefault(
                        owner,
                        executionOptions,
                        "fenladex_license_server_unreachable_dot",
                        "The license server is not reachable.");

                    string messagecode;

                    // The two message-prefix checks run before the type checks, so a matching
                    // message wins over a WebException or LicenseServiceException classification.
                    if (pingException.Message.StartsWith("A connection was successfully established with the server, but then an error occurred during the login process. (provider: SSL Provider, error: 0 - The certificate chain was issued by an authority that is not trusted.)"))
                    {
                        messagecode = "itgenlic856";
                    }
                    else if (pingException.Message.StartsWith("System.Net.WebException: The underlying connection was closed: Could not establish trust relationship for the SSL/TLS secure channel."))
                    {
                        messagecode = "itgenlic857";
                    }
                    else if (pingException is System.Net.WebException we)
                    {
                        messagecode = "itgenlic818";

                        // The web status is recorded first. If an HTTP response exists, its status
                        // code is later offered under the same key, and which value stays depends
                        // on AddOrKeepUntyped.
                        exce.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-web-error-status", we.Status, false);

                        // Reading the error body can fail too. The empty catch keeps the
                        // classification going, so the unreachable exception is still produced.
                        try
                        {
                            if (we.Response != null)
                            {
                                if (we.Response is System.Net.HttpWebResponse hwr)
                                {
                                    // The body is read uncompressed. The reported compression is
                                    // stored as well, and the other outputs are discarded.
                                    string error = HttpHelper.GetUncompressedAnswerFromWebResponse(owner, executionOptions, hwr, we, out string compression, out string _, out System.Net.HttpStatusCode? _);

                                    if (!string.IsNullOrEmpty(error))
                                    {
                                        exce.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-web-error-message", error, false);
                                    }

                                    if (!string.IsNullOrEmpty(compression))
                                    {
                                        exce.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-post-web-content-encoding", compression, false);
                                    }

                                    exce.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-web-error-status", hwr.StatusCode, false);
                                }
                            }
                        }
                        catch
                        {
                            // Best effort.
                        }
                    }
                    else if (pingException is LogicNP.CryptoLicensing.LicenseServiceException)
                    {
                        messagecode = "itgenlic855";
                    }
                    else
                    {
                        // Any other ping failure falls back to this general code.
                        messagecode = "itgenlic126";
                    }

                    // The new exception carries only the code and the unreachable text. The loop
                    // below copies every Data entry from the original, including the ping details.
                    var le = new Draritix.Basics.DraritixLicenceException(owner, executionOptions, messagecode, unreachableMessage);

                    foreach (DictionaryEntry dentry in exce.Data)
                    {
                        le.Data.AddOrKeepUntyped(owner, executionOptions, dentry.Key, dentry.Value, false);
                    }

                    resultingException = le;
                }
                else
                {
                    exce.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-service-pingable", true, false);
                    WriteLicenseTrace(
                        "License server '" + licenseServerName + "' is correctly reachable with ping.",
                        "itgensln055",
                        LoggingLevel.Debug);

                    // A reachable service keeps the original exception unchanged, for example the
                    // step 3 licence exception with its own code and hint.
                    resultingException = exce;
                }

                // The result's message code comes from the original exception, defaulting to
                // itgenlic917, even when resultingException is the replacement. licenseInfo is
                // null here if the failure happened before it was built.
                return LicenseValidationResult.Fail(owner, executionOptions, exce.GetMessageCode(owner, executionOptions, "itgenlic917"), resultingException, licenseInfo, fileOrigin);
            }
            finally
            {
                // Runs on every exit from the try, success or failure, and closes the activity
                // opened before it.
                executionOptions.EndActivityExternalTransactionLocked(
                    owner,
                    tas,
                    exception,
                    isSuccess);
            }
        }
    }
}
