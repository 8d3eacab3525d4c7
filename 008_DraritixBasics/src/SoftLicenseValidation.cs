/*
 * Runs one online license check against a license server and returns whether the license is valid,
 * together with the exception that explains a failure. Back-to-back calls are spaced at least five
 * seconds apart, the arguments are checked, and then a CryptoLicensing license bound to the server
 * URL is tested in numbered steps: status, license model version, contract code, licensee name and
 * edition. Each failed step throws a DraritixLicenseException that carries diagnostic Data
 * entries. One catch block handles every failure: it pings the license service, picks an error
 * code from the ping outcome, and stores the resulting exception in LastValidationException. The
 * method reads and writes static fields of the partial class (counters, timestamps, licenseValid,
 * LastValidationException) and does no locking of its own. The monitoring transaction opened
 * before the try block is closed in finally on every path.
 */
using LogicNP.CryptoLicensing;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO.IsolatedStorage;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text.Json;

// ReSharper disable UseRawString

// ReSharper disable CommentTypo

namespace Draritix.Basics
{
    public static partial class SoftLicenseValidation
    {
        /// <summary>
        /// Validates the license key online against the license server.
        /// </summary>
        /// <param name="executionOptions">Execution options to use for logging.</param>
        /// <param name="owner">Authentication handle.</param>
        /// <param name="licenseKey">License key.</param>
        /// <param name="fileOrigin">Origin file of the license key.</param>
        /// <param name="licenseServerUrl">URL of the license server.</param>
        /// <param name="licenseServerName">Name of the license server.</param>
        /// <returns>Whether the license is valid, and the last validation exception.</returns>
        private static (bool, Exception) ValidateLicenseOnlineUnlocked(
            GlobalState                owner
          , ExecutionOptions?          executionOptions
          , string                     licenseKey
          , string?                    fileOrigin
          , string                     licenseServerUrl
          , string                     licenseServerName
        )
        {
            // The counter goes up before throttling and argument checks, so a call that is delayed
            // or rejected for a missing argument still counts. The value then shows up as #N in
            // every trace line of this call.
            NumberOfLicenseValidations++;

            var validationStartUtc = DateTime.UtcNow;

            // On the very first call no previous start exists, so no delay applies.
            if (LastLicenseValidationStartUtc != null)
            {
                var seconds = (validationStartUtc - LastLicenseValidationStartUtc.Value).TotalSeconds;

                if (seconds < 5)
                {
                    // Example: 1.3 seconds since the last start gives 5 - 1.3 = 3.7, which the
                    // cast truncates to 3, plus 1 makes 4 seconds, so the gap ends at 5.3 seconds.
                    // With 4.9 seconds elapsed, 0.1 truncates to 0 and the delay is 1 second. The
                    // +1 keeps the delay at one second or more and pushes the total gap past five
                    // seconds.
                    var secondsToDelay = (int)(5 - seconds)+1;

                    DraritixTrace.WriteLine(owner, executionOptions, $"Delay license check for {secondsToDelay:N0} seconds. Executed {NumberOfLicenseValidations:N0} validations since {FirstLicenseValidationStartUtc}.", "itgensln035", null, null, null, null, LoggingLevel.Debug, LoggingTags.License);
                    // The delay blocks the calling thread for the computed number of milliseconds
                    // before validation goes on.
                    ThreadBasicUtility.Sleep(owner, executionOptions, secondsToDelay * 1000, "itgensln095", "avoid license validation brute force attack", null, null, NumberOfLicenseValidations);
                }
            }

            // A fresh UtcNow is taken here instead of reusing validationStartUtc, so the time just
            // slept counts as part of the gap before the next call.
            LastLicenseValidationStartUtc = DateTime.UtcNow;

            // Set only once per process; it is used only in the delay trace message as the
            // reference point for the call count.
            if (FirstLicenseValidationStartUtc == null)
            {
                FirstLicenseValidationStartUtc = LastLicenseValidationStartUtc;
            }

            // These checks come after the counter, the throttle and the timestamp updates, so an
            // empty argument still costs the delay and moves the timestamps. They throw outside
            // the try block, so the catch does not ping, LastValidationException is not changed,
            // and no monitoring transaction has been opened yet.
            if (string.IsNullOrEmpty(licenseKey)) {
                throw new DraritixSystemException(owner, executionOptions, "itgenlic331", "The license key is missing for online validation.");
            }
            if (string.IsNullOrEmpty(licenseServerUrl)) {
                throw new DraritixSystemException(owner, executionOptions, "itgenlic332", "The license server URL is missing for online validation.");
            }
            if (string.IsNullOrEmpty(licenseServerName)) {
                throw new DraritixSystemException(owner, executionOptions, "itgenlic817", "The license server name is missing for online validation.");
            }

            // CreateCryptoLicense may return null. Every later use of obtainedLicense is
            // null-conditional, so a null license reaches the switch with a null status and fails
            // through the default branch.
            var obtainedLicense = CreateCryptoLicense(owner, executionOptions);
            if (obtainedLicense != null) obtainedLicense.LicenseServiceURL = licenseServerUrl;

            // Opened before the try so the finally block can always close it. With no execution
            // options the transaction stays null and no monitoring happens.
            var elasticApmTransaction = executionOptions?.StartActivityExternalTransactionLocked(owner, "CryptoLicensing", "Validate", licenseServerUrl, "request");

            // Both stay null on success. The catch sets them so the finally block can report the
            // failure and a false outcome to the monitoring transaction.
            Exception? validationException = null;
            bool? downServiceResult        = null;

            try
            {
                var stepStarted = DateTime.UtcNow;

                DraritixTrace.WriteLine(owner, executionOptions, $"Online license check {licenseServerName} #{NumberOfLicenseValidations:N0}, step 1: register information.", "itgensln036", null, null, null, null, LoggingLevel.Debug, LoggingTags.License);

                if (obtainedLicense != null)
                {
                    obtainedLicense.LicenseCode = licenseKey;
                }

                // The file origin is stored before any check, so every failure path below can add
                // it to the exception Data under the file-origin key.
                LastLicenseKeyFileOrigin = fileOrigin;
                stepStarted   = DateTime.UtcNow;
                DraritixTrace.WriteLine(owner, executionOptions, $"Online license check {licenseServerName} #{NumberOfLicenseValidations:N0}, step 2: determine status. Typically 300 ms.", "itgensln037", null, null, null, null, LoggingLevel.Debug, LoggingTags.License);
                // Status is read once and the value is used for both the trace and the switch. The
                // step-2 trace expects this read to take about 300 ms.
                var lastStatus = obtainedLicense?.Status;
                DraritixTrace.WriteLine(owner, executionOptions, $"Online license check {licenseServerName} #{NumberOfLicenseValidations:N0}, step 2 took {(DateTime.UtcNow - stepStarted).TotalMilliseconds:N0} ms.", "itgensln038", null, null, null, null, LoggingLevel.Debug, LoggingTags.License);

                // Any status other than Valid, including null, becomes a DraritixLicenseException.
                // The catch block below then handles it like any other failure.
                switch (lastStatus)
                {
                    case LicenseStatus.Valid:
                        break;

                    default:
                        stepStarted = DateTime.UtcNow;
                        DraritixTrace.WriteLine(owner, executionOptions, $"Online license check {licenseServerName} #{NumberOfLicenseValidations:N0}, step 3: check invalid license status '{lastStatus}' in depth.", "itgensln039", null, null, null, null, LoggingLevel.Debug, LoggingTags.License);
                        // The in-depth status code and report are read from the currentLicense
                        // field, not from the local obtainedLicense created above.
                        var licenseStatusCode = GetCryptoValidationStatus(owner, executionOptions, currentLicense);
                        var textBuilder       = new System.Text.StringBuilder(256);

                        var firstPart = GetLicenseValidationStatusReport(owner, executionOptions, currentLicense);

                        textBuilder.AppendSeparated(firstPart, Environment.NewLine);

                        // For these two status codes only the status report goes into the message.
                        // For every other code, the text of all status exceptions is appended on a
                        // new line when there is any.
                        if (licenseStatusCode != "itgenlic155"
                         && licenseStatusCode != "itgenlic717")
                        {
                            var secondPart = currentLicense?.GetAllStatusExceptionsAsString();

                            if (!string.IsNullOrEmpty(secondPart))
                            {
                                textBuilder.AppendSeparated(secondPart, Environment.NewLine);
                            }
                        }

                        var licenseContractCode = GetLicenseContractCode(owner, executionOptions);
                        var licenseID = GetMyLicenseID(owner, executionOptions);

                        string hint;

                        // The support hint uses the most specific identifier available: the
                        // contract code first, then the license ID, and otherwise a generic
                        // request to contact the license desk.
                        if (!string.IsNullOrEmpty(licenseContractCode))
                        {
                            hint = StringifyFormat.FormatSafe(
                                TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_ctt_support_license_hint", "Please contact support regarding license contract code '{0}'.")
                              , licenseContractCode
                            );
                        }
                        else if (licenseID != null)
                        {
                            hint = StringifyFormat.FormatSafe(
                                TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_ctt_support_license_hint_par1", "Please contact Draritix License Desk regarding your license with ID {0}.")
                              ,licenseID);
                        }
                        else
                        {
                            hint = TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_ctt_support_license_hint_par0", "Please contact Draritix License Desk regarding your license.");
                        }

                        // The status code becomes the exception code, and the license ID is passed
                        // as its string form; a null ID becomes an empty string through the
                        // interpolation.
                        var lex = new DraritixLicenseException(
                            owner
                          , executionOptions
                          , licenseStatusCode
                          , textBuilder.ToString()
                          , hint
                          , null
                          , null
                          , $"{licenseID}"
                        );

                        // These Data entries, repeated in every failure branch, let the failure be
                        // traced back to a license ID, its source file and the trial, consultant,
                        // freemium and public-data mode flags.
                        lex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-id", GetMyLicenseID(owner, executionOptions));
                        lex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-file-origin", LastLicenseKeyFileOrigin);
                        lex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-status-code", currentLicense?.Status);
                        lex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-mode-trial", IsTrial);
                        lex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-mode-consultant", AllowUserTypeConsultant);
                        lex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-mode-freemium", IsFreemium);
                        lex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-mode-open-data", IsPublicData);

                        // The status-specific exception is read again from currentLicense. When
                        // there is one, its message and stack trace are kept in Data, because the
                        // thrown exception does not wrap it.
                        var exception = currentLicense?.GetStatusException(currentLicense.Status);
                        if (exception != null)
                        {
                            lex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-status-exception-message", exception.Message);
                            lex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-status-exception-stacktrace", exception.StackTrace);
                        }

                        DraritixTrace.WriteLine(owner, executionOptions, $"Online license check {licenseServerName} #{NumberOfLicenseValidations:N0}, step 3 took {(DateTime.UtcNow - stepStarted).TotalMilliseconds:N0} ms.", "itgensln040", null, null, null, null, LoggingLevel.Debug, LoggingTags.License);
                        // Thrown inside the try block, so the catch below handles it like any
                        // other failure and also pings the license service.
                        throw lex;
                    }

                stepStarted   = DateTime.UtcNow;
                DraritixTrace.WriteLine(owner, executionOptions, $"Online license check {licenseServerName} #{NumberOfLicenseValidations:N0}, step 4: check license model version.", "itgensln041", null, null, null, null, LoggingLevel.Debug, LoggingTags.License);
                // GetValueOrDefault turns a missing version into 0. A license without a model
                // version is therefore below 6 and rejected as incompatible, not accepted.
                var licenseModelVersion = GetLicenseModelVersion(owner, executionOptions).GetValueOrDefault();
                DraritixTrace.WriteLine(owner, executionOptions, $"Online license check {licenseServerName} #{NumberOfLicenseValidations:N0}, step 4 took {(DateTime.UtcNow - stepStarted).TotalMilliseconds:N0} ms.", "itgensln042", null, null, null, null, LoggingLevel.Debug, LoggingTags.License);

                // Only model version 6 and higher pass. The same number 6 is written into the hint
                // as the version the user should ask for.
                if (licenseModelVersion < 6)
                {
                    var licenseStatusDescription = GetLicenseValidationStatusReport(owner, executionOptions, currentLicense);
                    var licenseContractCode      = GetLicenseContractCode(owner, executionOptions);

                    var lex = new DraritixLicenseException(
                        owner
                      , executionOptions
                      , "itgenlic056",
                        StringifyFormat.FormatSafe(
                            TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_cloud_lic056_user_message_par3", "Your current agreement key with ID {0} for agreement code '{1}' has version {2:N0} and is incompatible with the latest version of this application."),
                            GetMyLicenseID(owner, executionOptions)
                          , licenseContractCode
                          , licenseModelVersion
                        ),
                        StringifyFormat.FormatSafe(
                            TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_cloud_lic056_hint_par1", "Please contact your dealer to receive an updated agreement key in version {0} or switch to a trial agreement.")
                          , 6)
                    );

                    lex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-id", GetMyLicenseID(owner, executionOptions));
                    lex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-file-origin", LastLicenseKeyFileOrigin);
                    // This branch and the following ones record the status from the local
                    // obtainedLicense, while the in-depth status branch above records the status
                    // of currentLicense.
                    lex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-status-code", obtainedLicense?.Status);
                    lex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-status-description", licenseStatusDescription);
                    lex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-mode-trial", IsTrial);
                    lex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-mode-consultant", AllowUserTypeConsultant);
                    lex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-mode-freemium", IsFreemium);
                    lex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-mode-open-data", IsPublicData);

                    throw lex;
                }

                // Step 5 runs only when the check fails, so its start trace and timing appear only
                // in the log of a rejected license. The same holds for steps 6 and 7.
                if (string.IsNullOrEmpty(GetLicenseContractCode(owner, executionOptions)))
                {
                    stepStarted   = DateTime.UtcNow;
                    DraritixTrace.WriteLine(owner, executionOptions, $"Online license check {licenseServerName} #{NumberOfLicenseValidations:N0}, step 5: check contract code.", "itgensln043", null, null, null, null, LoggingLevel.Debug, LoggingTags.License);
                    var licenseStatusDescription = GetLicenseValidationStatusReport(owner, executionOptions, obtainedLicense);

                    var lex = new DraritixLicenseException(
                        owner
                      , executionOptions
                      , "itgenlic011"
                      , TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_cloud_lic011_user_message", "The license does not contain a license contract code. Please acquire a correct license.")
                    );

                    lex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-id", GetMyLicenseID(owner, executionOptions));
                    lex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-file-origin", LastLicenseKeyFileOrigin);
                    lex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-status-code", obtainedLicense?.Status);
                    lex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-status-description", licenseStatusDescription);
                    lex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-mode-trial", IsTrial);
                    lex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-mode-consultant", AllowUserTypeConsultant);
                    lex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-mode-freemium", IsFreemium);
                    lex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-mode-open-data", IsPublicData);
                    DraritixTrace.WriteLine(owner, executionOptions, $"Online license check {licenseServerName} #{NumberOfLicenseValidations:N0}, step 5 took {(DateTime.UtcNow - stepStarted).TotalMilliseconds:N0} ms.", "itgensln044", null, null, null, null, LoggingLevel.Debug, LoggingTags.License);

                    throw lex;
                }

                // A license without a licensee name is rejected even when its status is Valid and
                // its model version passes.
                if (string.IsNullOrEmpty(GetLicenseeName(owner, executionOptions)))
                {
                    stepStarted   = DateTime.UtcNow;
                    DraritixTrace.WriteLine(owner, executionOptions, $"Online license check {licenseServerName} #{NumberOfLicenseValidations:N0}, step 6: check licensee name.", "itgensln045", null, null, null, null, LoggingLevel.Debug, LoggingTags.License);

                    var licenseStatusDescription = GetLicenseValidationStatusReport(owner, executionOptions, obtainedLicense);

                    var lex = new DraritixLicenseException(
                        owner
                      , executionOptions
                      , "itgenlic065"
                      , TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_cloud_lic065_user_message", "The license does not contain the name of the licensee.")
                      , TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_cloud_lic065_hint", "Please acquire a correct license.")
                    );

                    lex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-id", GetMyLicenseID(owner, executionOptions));
                    lex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-file-origin", LastLicenseKeyFileOrigin);
                    lex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-status-code", obtainedLicense?.Status);
                    lex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-status-description", licenseStatusDescription);
                    lex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-mode-trial", IsTrial);
                    lex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-mode-consultant", AllowUserTypeConsultant);
                    lex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-mode-freemium", IsFreemium);
                    lex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-mode-open-data", IsPublicData);
                    DraritixTrace.WriteLine(owner, executionOptions, $"Online license check #{NumberOfLicenseValidations:N0}, step 6 took {(DateTime.UtcNow - stepStarted).TotalMilliseconds:N0} ms.", "itgensln046", null, null, null, null, LoggingLevel.Debug, LoggingTags.License);

                    throw lex;
                }

                // LicenseEdition.None counts as a missing edition; any other edition value passes.
                if (GetEdition(owner, executionOptions) == LicenseEdition.None)
                {
                    stepStarted   = DateTime.UtcNow;
                    DraritixTrace.WriteLine(owner, executionOptions, $"Online license check {licenseServerName} #{NumberOfLicenseValidations:N0}, step 7: check edition.", "itgensln047", null, null, null, null, LoggingLevel.Debug, LoggingTags.License);

                    var licenseStatusDescription = GetLicenseValidationStatusReport(owner, executionOptions, obtainedLicense);

                    var lex = new DraritixLicenseException(
                        owner
                      , executionOptions
                      , "itgenlic066"
                      , TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_cloud_lic066_user_message", "The license does not contain the edition.")
                      , TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_cloud_lic066_hint", "Please acquire a correct license.")
                    );

                    lex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-id", GetMyLicenseID(owner, executionOptions));
                    lex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-file-origin", LastLicenseKeyFileOrigin);
                    lex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-status-code", obtainedLicense?.Status);
                    lex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-status-description", licenseStatusDescription);
                    lex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-mode-trial", IsTrial);
                    lex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-mode-consultant", AllowUserTypeConsultant);
                    lex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-mode-freemium", IsFreemium);
                    lex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-mode-open-data", IsPublicData);
                    DraritixTrace.WriteLine(owner, executionOptions, $"Online license check {licenseServerName} #{NumberOfLicenseValidations:N0}, step 7 took {(DateTime.UtcNow - stepStarted).TotalMilliseconds:N0} ms.", "itgensln048", null, null, null, null, LoggingLevel.Debug, LoggingTags.License);

                    throw lex;
                }

                DraritixTrace.WriteLine(owner, executionOptions, $"Online license check {licenseServerName} #{NumberOfLicenseValidations:N0}, step 8: finish up approved license key.", "itgensln049", null, null, null, null, LoggingLevel.Debug, LoggingTags.License);
                // All checks passed: the previous failure is cleared, the shared licenseValid flag
                // is set, and the accepted key is remembered in lastApprovedLicenseKeySeen.
                LastValidationException = null;
                licenseValid  = true;
                lastApprovedLicenseKeySeen = licenseKey;

                DraritixTrace.WriteLine(owner, executionOptions, GetStatusAsString(owner, executionOptions), "itgensln050", null, null, null, null, LoggingLevel.Debug, LoggingTags.License);
                // Returning from inside the try still runs finally, which closes the monitoring
                // transaction with a null exception and a null outcome.
                return (licenseValid, LastValidationException);
            }
            catch (Exception e)
            {
                // The exception and the false outcome are stored for the finally block, which
                // reports them to the monitoring transaction.
                validationException = e;
                downServiceResult   = false;

                DraritixTrace.WriteLine(owner, executionOptions, "License check: catch exception.", "itgensln051", null, null, null, null, LoggingLevel.Warning, LoggingTags.License);
                // The status exceptions and the program exception are both traced at warning
                // level, because the exception thrown by a step and the license's own status
                // exceptions can differ.
                DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("License Exceptions: {0}", obtainedLicense?.GetAllStatusExceptionsAsString()), "itgensln052", null, null, null, null, LoggingLevel.Warning, LoggingTags.License);
                DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Program Exception: {0}", e.Message), "itgensln053", null, null, null, null, LoggingLevel.Warning, LoggingTags.License);

                // The ping result is an exception or null. A non-null result is treated as a
                // failed ping, which decides whether the caller gets a server-unreachable
                // exception or the original one. With no license object the result is null, so the
                // original exception is kept.
                var pingResult = obtainedLicense?.PingLicenseService();

                // These entries go onto the caught exception itself. For exceptions thrown by the
                // steps above, several keys repeat ones already added there; the license server
                // history fields are added only here.
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-id", GetMyLicenseID(owner, executionOptions));
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-file-origin", LastLicenseKeyFileOrigin);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-mode-trial", IsTrial);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-mode-consultant", AllowUserTypeConsultant);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-mode-freemium", IsFreemium);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-mode-open-data", IsPublicData);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-license-server-last-success-url", lastSuccessServerUrl);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-license-server-last-failed-url", lastFailedServerUrl);
                // Timestamps are written as 17-digit sortable strings down to milliseconds; a
                // missing timestamp stays null.
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-license-server-last-success-date", lastSuccessUtc?.ToString("yyyyMMddHHmmssfff"));
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-license-server-last-failed-date", lastFailedUtc?.ToString("yyyyMMddHHmmssfff"));

                if (pingResult != null)
                {
                    e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-service-pingable", false);
                    e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-service-ping-result", pingResult.ToString());

                    DraritixTrace.WriteLine(owner, executionOptions, $"License server negative ping result '{pingResult}' on '{licenseServerName}'.", "itgensln054", null, null, null, null, LoggingLevel.Warning, LoggingTags.License);

                    var message      = TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_license_server_unreachable_dot", "The license server is not reachable.");
                    string licenseErrorCode;

                    // Message prefixes are checked before the WebException type test. A
                    // WebException whose message starts with the second prefix therefore gets
                    // itgenlic857, not itgenlic818.
                    if (pingResult.Message.StartsWith("A connection was successfully established with the server, but then an error occurred during the login process. (provider: SSL Provider, error: 0 - The certificate chain was issued by an authority that is not trusted.)"))                    {
                        licenseErrorCode = "itgenlic856";
                    }
                    else if (pingResult.Message.StartsWith("System.Net.WebException: The underlying connection was closed: Could not establish trust relationship for the SSL/TLS secure channel."))
                    {
                        licenseErrorCode = "itgenlic857";
                    }
                    else if (pingResult is WebException webException)
                    {
                        licenseErrorCode = "itgenlic818";
                        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-web-error-status", webException.Status);

                        // Reading the failed response can throw in turn. The empty catch keeps
                        // such an error from replacing the exception that is being built.
                        try
                        {
                            if (webException.Response != null)
                            {
                                if (webException.Response is HttpWebResponse httpWebResponse)
                                {
                                    // The response body is decoded through HttpHelper. Only the
                                    // decoded text and the content encoding are kept; the other
                                    // out values are thrown away.
                                    var answer = HttpHelper.GetUncompressedAnswerFromWebResponse(owner, executionOptions, httpWebResponse, webException, out var encoding, out _, out _);

                                    if (!string.IsNullOrEmpty(answer))
                                    {
                                        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-web-error-message", answer);
                                    }

                                    if (!string.IsNullOrEmpty(encoding))
                                    {
                                        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-post-web-content-encoding", encoding);
                                    }

                                    // The HTTP status code is added under the same key already
                                    // used for the web exception status on the line above.
                                    e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-web-error-status", httpWebResponse.StatusCode);
                                }
                            }
                        }
                        catch
                        {
                            // Ignore; do not make things worse in what is already a recovery scenario.
                        }
                    }
                    else
                    {
                        // Any other failed ping is split only by type: a LicenseServiceException
                        // maps to itgenlic855 and everything else to itgenlic126.
                        licenseErrorCode = pingResult is LicenseServiceException ? $"itgenlic855" : $"itgenlic126";
                    }

                    // The new exception carries only the error code and the unreachable message.
                    // The original exception is not attached as its inner exception, so its
                    // details survive only through the Data entries copied below.
                    var lex = new DraritixLicenseException
                        (owner, executionOptions, licenseErrorCode, message);

                    // Copying every entry of e.Data carries the license, mode and server history
                    // fields, plus any web details, over to the exception the caller receives.
                    foreach (DictionaryEntry element in e.Data)
                    {
                        lex.Data.AddOrKeepUntyped(owner, executionOptions, element.Key, element.Value);
                    }

                    // When the ping fails, the caller gets the server-unreachable exception
                    // instead of the original cause, for example instead of a contract code
                    // failure that happened to occur at the same time.
                    LastValidationException = lex;
                }
                else
                {
                    // The ping succeeded, so the failure is not blamed on the server and the
                    // original exception becomes the reported one.
                    e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-service-pingable", true);

                    DraritixTrace.WriteLine(owner, executionOptions, "License server '" + licenseServerName + "' is correctly reachable with ping.", "itgensln055", null, null, null, null, LoggingLevel.Debug, LoggingTags.License);
                    LastValidationException = e;
                }

                // The status summary is traced on both the success and the failure path, so the
                // log ends every check with the same summary.
                DraritixTrace.WriteLine(owner, executionOptions, GetStatusAsString(owner, executionOptions), "itgensln056", null, null, null, null, LoggingLevel.Debug, LoggingTags.License);
                // Any failure sets the shared licenseValid flag to false, even if an earlier call
                // had set it to true.
                licenseValid = false;
            }
            finally
            {
                // Runs on the success return, on every caught failure and when an exception
                // escapes the catch, so each opened transaction is closed exactly once.
                executionOptions?.EndActivityExternalTransactionLocked(owner, elasticApmTransaction, validationException, downServiceResult);
            }

            // Reached only after the catch block, so this always returns false together with the
            // exception stored there.
            return (licenseValid, LastValidationException);
        }
    }
}
