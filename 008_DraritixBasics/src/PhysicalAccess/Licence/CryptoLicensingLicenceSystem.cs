/*
 * Turns a CryptoLicensing license's state into two outputs for callers of this ILicenceSystem
 * implementation: a translated, multi-line explanation and a single short status code. The
 * explanation adds one line for every problem flag that is set, in a fixed order, while the status
 * code walks a priority chain and returns the first match. Both read the license's Status flags
 * and check the device's domain and logon user against the licence's usage constraints. Neither
 * method keeps state between calls, so they can be called in any order.
 */
using System;
using System.Linq;
using System.Text;

using Draritix.Basics;

using LogicNP.CryptoLicensing;

namespace Draritix.Basics;

internal partial class CryptoLicensingLicenceSystem : ILicenceSystem
{
    /// <summary>
    /// Builds the user-facing explanation by testing each LicenseStatus flag on its own and
    /// appending one translated line per flag that is set, so several problems give several lines.
    /// Every text comes from TranslationsUtility with the given state and options, and falls back
    /// to the inline default when no translation exists. An empty result is replaced by a
    /// translated "status unclear" message, so the return value is never empty.
    /// </summary>
    private static string
        GetStatusDescription(
            GlobalState globalState,
            ExecutionOptions executionOptions,
            CryptoLicense license,
            LicenseInfo licenseInfo)
    {
        // Collects one line per detected problem; AppendLine leaves a trailing newline that is
        // trimmed before returning.
        var builder =
            new StringBuilder();

        // A license disabled on the service gets only this one line: the whole flag and constraint
        // analysis below sits in the else branch and is skipped.
        if (license.IsLicenseDisabledInService())
        {
            var message =
                    TranslationsUtility.GetTranslationOfKeyWithDefault(globalState, executionOptions, "fenladex_license_disabled", "The license key has been disabled on the license server.");

            builder.AppendLine(message);
        }
        else
        {
            // Status is read once here, so every flag check below sees the same value.
            LicenseStatus status =
                license.Status;

            // The if blocks are independent rather than else-if, so each set flag adds its line.
            // For example, a status with both KeyExpired and Tampered yields the expired line
            // first and the tampered line later, following the order of these checks.
            if (status.HasFlag(LicenseStatus.NotValidated))
            {
                var translation = TranslationsUtility.GetTranslationOfKeyWithDefault(globalState, executionOptions, "fenladex_license_key_not_validated", "License key has not yet been validated.");

                builder.AppendLine(translation);
            }

            if (status.HasFlag(LicenseStatus.SerialCodeFailed))
            {
                var translation = TranslationsUtility.GetTranslationOfKeyWithDefault(globalState, executionOptions, "fenladex_serial_code_validation_failed", "The validation of the serial code failed.");

                builder.AppendLine(translation);
            }

            if (status.HasFlag(LicenseStatus.SignatureFailed))
            {
                var translation = TranslationsUtility.GetTranslationOfKeyWithDefault(globalState, executionOptions, "fenladex_license_signature_invalid", "De handtekening van de licentiesleutel is ongeldig.");

                builder.AppendLine(translation);
            }

            if (status.HasFlag(LicenseStatus.AnotherDevice))
            {
                var translation = TranslationsUtility.GetTranslationOfKeyWithDefault(globalState, executionOptions, "fenladex_license_intent_another_device", "The license key is intended for use on another device.");

                builder.AppendLine(translation);
            }

            if (status.HasFlag(LicenseStatus.KeyExpired))
            {
                var translation = TranslationsUtility.GetTranslationOfKeyWithDefault(globalState, executionOptions, "fenladex_license_key_expired", "The license key has expired.");

                builder.AppendLine(translation);
            }

            if (status.HasFlag(LicenseStatus.UseModeInvalid))
            {
                var translation = TranslationsUtility.GetTranslationOfKeyWithDefault(globalState, executionOptions, "fenladex_license_key_use_mode_invalid", "The license key usage mode is invalid.");

                builder.AppendLine(translation);
            }

            if (status.HasFlag(LicenseStatus.ActivationFailed))
            {
                // GetRemainingActivationCount returns a nullable int, and a null count makes the
                // lifted <= comparison false. A license with an unknown count, or one without a
                // maximum, therefore gets the generic "activation failed" text instead of the
                // limit message.
                if (license.GetRemainingActivationCount() <= 0 &&
                    license.HasMaxActivations)
                {
                    // Read only when a maximum exists, so the number shown is the licence's real
                    // limit.
                    var maxActivations =
                        license.MaxActivations;

                    var translation =
                        TranslationsUtility
                            .GetTranslationOfKeyWithDefault(
                                globalState,
                                executionOptions,
                                "fenladex_max_licact_reached_par1",
                                "The number of license key activations has already reached {0:N0}, which is the maximum number of activations.");

                    // The translation is formatted with maxActivations as argument 0. The N0
                    // specifier prints it as a whole number with group separators, so a limit of
                    // 1500 shows as "1,500" in an English culture.
                    builder.AppendLine(
                        StringifyFormat.FormatSafe(
                            translation,
                            maxActivations));
                }
                else
                {
                    var translation = TranslationsUtility.GetTranslationOfKeyWithDefault(globalState, executionOptions, "fenladex_lickeyact_failed", "License key activation failed.");

                    builder.AppendLine(translation);
                }
            }

            if (status.HasFlag(LicenseStatus.EndOfLifeAlreadyReached))
            {
                var translation = TranslationsUtility.GetTranslationOfKeyWithDefault(globalState, executionOptions, "fenladex_lickey_eol_days", "The license key has reached the end of its lifetime in days.");

                builder.AppendLine(translation);
            }

            if (status.HasFlag(LicenseStatus.EndOfLifeReachedUseDays))
            {
                var translation = TranslationsUtility.GetTranslationOfKeyWithDefault(globalState, executionOptions, "fenladex_lickey_eol_run_days", "The software has been used on more days then the license key allows.");

                builder.AppendLine(translation);
            }

            if (status.HasFlag(LicenseStatus.EndOfLifeReachedUseCount))
            {
                var translation = TranslationsUtility.GetTranslationOfKeyWithDefault(globalState, executionOptions, "fenladex_lickey_eol_exec_times", "The software has been run more often than allowed by the license key.");

                builder.AppendLine(translation);
            }

            if (status.HasFlag(LicenseStatus.Tampered))
            {
                var translation = TranslationsUtility.GetTranslationOfKeyWithDefault(globalState, executionOptions, "fenladex_lickey_tampered", "The license key has been tampered with.");

                builder.AppendLine(translation);
            }

            if (status.HasFlag(LicenseStatus.ValidationFailed))
            {
                var translation = TranslationsUtility.GetTranslationOfKeyWithDefault(globalState, executionOptions, "fenladex_lickey_val_failure_generic", "A generic license key validation failure occurred.");

                builder.AppendLine(translation);
            }

            if (status.HasFlag(LicenseStatus.EndOfLifeReachedNoComputers))
            {
                var translation = TranslationsUtility.GetTranslationOfKeyWithDefault(globalState, executionOptions, "fenladex_lickey_eol_number_instances", "The number of instances of the software has exceeded the limits specified by the license key.");

                builder.AppendLine(translation);
            }

            if (status.HasFlag(LicenseStatus.EndOfLifeReachedMaxTime))
            {
                var translation = TranslationsUtility.GetTranslationOfKeyWithDefault(globalState, executionOptions, "fenladex_lickey_eol_runtime", "The run-time of the software has exceeded the maximum allowed run-time specified by the license key.");

                builder.AppendLine(translation);
            }

            if (status.HasFlag(LicenseStatus.EndOfLifeReachedMaxCumTime))
            {
                var translation = TranslationsUtility.GetTranslationOfKeyWithDefault(globalState, executionOptions, "fenladex_fenladex_liceol_eol_cum_runtime", "The cumulative run-time of the software has exceeded the maximum allowed cumulative run-time specified by the license key.");

                builder.AppendLine(translation);
            }

            if (status.HasFlag(LicenseStatus.EvaluationExpired))
            {
                var translation = TranslationsUtility.GetTranslationOfKeyWithDefault(globalState, executionOptions, "fenladex_eval_period_expired", "The evaluation period as specified by the license key has expired.");

                builder.AppendLine(translation);
            }

            if (status.HasFlag(LicenseStatus.DownloadFailed))
            {
                var translation = TranslationsUtility.GetTranslationOfKeyWithDefault(globalState, executionOptions, "fenladex_validation_lickey_failed", "The validation of the license key on the Internet failed.");

                builder.AppendLine(translation);
            }

            if (status.HasFlag(LicenseStatus.SoftwareHostFailed))
            {
                var translation = TranslationsUtility.GetTranslationOfKeyWithDefault(globalState, executionOptions, "fenladex_swhost_failure", "Software host failure.");

                builder.AppendLine(translation);
            }

            if (status.HasFlag(LicenseStatus.SoftwareNameFailed))
            {
                var translation = TranslationsUtility.GetTranslationOfKeyWithDefault(globalState, executionOptions, "fenladex_swname_failure", "Software name failure.");

                builder.AppendLine(translation);
            }

            if (status.HasFlag(LicenseStatus.KeyWithdrawn))
            {
                var translation = TranslationsUtility.GetTranslationOfKeyWithDefault(globalState, executionOptions, "fenladex_lickey_withdrawn", "The license key has been withdrawn.");

                builder.AppendLine(translation);
            }

            if (status.HasFlag(LicenseStatus.EnvironmentFailed))
            {
                var translation = TranslationsUtility.GetTranslationOfKeyWithDefault(globalState, executionOptions, "fenladex_unsupported_runtime_env", "Unsupported runtime environment.");

                builder.AppendLine(translation);
            }

            if (status.HasFlag(LicenseStatus.WinDomainFailed))
            {
                var translation = TranslationsUtility.GetTranslationOfKeyWithDefault(globalState, executionOptions, "fenladex_dev_domain_wrong", "The device is member of a Windows domain other than those specified by the license.");

                builder.AppendLine(translation);
            }

            if (status.HasFlag(LicenseStatus.LocalClockFailed))
            {
                var translation = TranslationsUtility.GetTranslationOfKeyWithDefault(globalState, executionOptions, "fenladex_clock_failure", "System clock failure.");

                builder.AppendLine(translation);
            }

            if (status.HasFlag(LicenseStatus.LocalClockDeviation))
            {
                var translation = TranslationsUtility.GetTranslationOfKeyWithDefault(globalState, executionOptions, "fenladex_clock_deviation_atomic", "System clock deviates too much from atomic clock.");

                builder.AppendLine(translation);
            }

            if (status.HasFlag(LicenseStatus.SoftwareVerificationFailed))
            {
                var translation = TranslationsUtility.GetTranslationOfKeyWithDefault(globalState, executionOptions, "fenladex_sw_verification_failure", "Software verification failure.");

                builder.AppendLine(translation);
            }

            if (status.HasFlag(LicenseStatus.WinRemoteSessionFailed))
            {
                var translation = TranslationsUtility.GetTranslationOfKeyWithDefault(globalState, executionOptions, "fenladex_lickey_rdp_failure", "The license key is used in a remote session like that of Remote Desktop, Terminal Services or Citrix other than specified by the license.");

                builder.AppendLine(translation);
            }

            if (status.HasFlag(LicenseStatus.NameFailed))
            {
                var translation = TranslationsUtility.GetTranslationOfKeyWithDefault(globalState, executionOptions, "fenladex_device_diff_name_lickey", "The device has a different name than specified by the license key.");

                builder.AppendLine(translation);
            }

            if (status.HasFlag(LicenseStatus.IOStorageFailed))
            {
                var translation = TranslationsUtility.GetTranslationOfKeyWithDefault(globalState, executionOptions, "fenladex_io_storage_failure", "I/O storage failure.");

                builder.AppendLine(translation);
            }

            // This generic line is added in addition to any specific lines above it, not in place
            // of them.
            if (status.HasFlag(LicenseStatus.AnyFailure))
            {
                var translation = TranslationsUtility.GetTranslationOfKeyWithDefault(globalState, executionOptions, "fenladex_lickey_val_failed", "License key validation failed.");

                builder.AppendLine(translation);
            }

            // The device's domain name is read once and used only for the constraint check below.
            string userDomainName =
                DeviceInfoUtility.UserDomainName;

            // The check applies only when licenseInfo is present, the licence lists at least one
            // domain and the device reports a non-empty domain. If licenseInfo is null, the ?.
            // chain gives null and the property pattern fails. Names are compared with invariant
            // culture and case ignored, so a licence listing "CORP" accepts a device in "corp".
            if (licenseInfo?.UsageConstraints.WindowsDomains is
                {
                    Length: > 0
                } &&
                !string.IsNullOrEmpty(userDomainName) &&
                !licenseInfo
                    .UsageConstraints
                    .WindowsDomains
                    .Contains(
                        userDomainName,
                        StringComparer.InvariantCultureIgnoreCase))
            {
                var translation = TranslationsUtility.GetTranslationOfKeyWithDefault(globalState, executionOptions, "fenladex_dev_domain_diff", "The device is member of a Windows domain other than those specified by the license.");

                builder.AppendLine(translation);
            }

            // This follows the domain rule but matches the user's logon code against the licensed
            // users. There is no emptiness test on the logon code here, unlike the domain check.
            if (licenseInfo?.UsageConstraints.WindowsUsers is
                {
                    Length: > 0
                } &&
                !licenseInfo
                    .UsageConstraints
                    .WindowsUsers
                    .Contains(
                        DeviceInfoUtility.UserLogonCode,
                        StringComparer.InvariantCultureIgnoreCase))
            {
                var translation = TranslationsUtility.GetTranslationOfKeyWithDefault(globalState, executionOptions, "fenladex_win_user_different", "The user is other than those specified by the license.");

                builder.AppendLine(translation);
            }
        }

        // TrimEnd removes the newline left by the last AppendLine. The result is empty when the
        // license is not disabled, no flag matched and both constraint checks passed.
        var result = builder.ToString().TrimEnd();

        if (string.IsNullOrEmpty(result))
        {
            result = TranslationsUtility.GetTranslationOfKeyWithDefault(globalState, executionOptions, "fenladex_lickey_status_unclear", "License key status unclear.");
        }

        return
            result;
    }

    /// <summary>
    /// Maps the license state to one fixed code string, testing conditions in a strict priority
    /// order and returning on the first match. Because of that order, a status with several flags
    /// reports only the earliest one in the chain; for instance, DownloadFailed together with
    /// KeyExpired returns itgenlic143. When nothing matches, the method ends with itgenlic128.
    /// </summary>
    private static string
        GetStatusCode(
            GlobalState globalState,
            ExecutionOptions executionOptions,
            CryptoLicense license,
            LicenseInfo licenseInfo)
    {
        // This runs before any member of license is read, so a null license gets its own code
        // instead of throwing.
        if (license == null)
        {
            return "itgenlic860";
        }

        // The library turns the current Status into an exception object, which is null when it has
        // no exception to report. The checks below inspect that exception's type and message.
        Exception? statusException =
            license.GetStatusException(license.Status);

        if (statusException != null)
        {
            // These are exact, case-sensitive comparisons with the library's English message text.
            // Any difference in wording, even one character, makes them fail and lets control fall
            // through to the flag checks below.
            if (statusException.Message == "Cryptographic validation failed - license code is invalid or license code may be generated from a different license project (.licproj).")
            {
                return "itgenlic894";
            }

            if (statusException.Message == "The license code is malformed - license code in Base64 or Base32(for short license codes) format expected.")
            {
                return "itgenlic895";
            }

            // The as cast yields null for any other exception type, so the property pattern
            // matches only a SocketException whose ErrorCode is 10060.
            if ((statusException as System.Net.Sockets.SocketException) is { ErrorCode: 10060 })
            {
                return "itgenlic903";
            }
        }

        // Each OR-then-compare test is true only when Status has no bits set outside the named
        // flag. A status made of SignatureFailed alone therefore returns itgenlic896 here, while
        // SignatureFailed combined with other flags skips ahead and returns itgenlic157 further
        // down.
        if ((license.Status | LicenseStatus.SignatureFailed) ==
            LicenseStatus.SignatureFailed)
        {
            return "itgenlic896";
        }

        // The same rule applies to KeyExpired: alone it gives itgenlic897, while combined with
        // other flags it reaches the HasFlag chain and returns itgenlic155 or an earlier match.
        if ((license.Status | LicenseStatus.KeyExpired) ==
            LicenseStatus.KeyExpired)
        {
            return "itgenlic897";
        }

        if ((license.Status | LicenseStatus.LocalClockDeviation) ==
            LicenseStatus.LocalClockDeviation)
        {
            return "itgenlic898";
        }

        // These exact-match tests run in the order SignatureFailed, KeyExpired,
        // LocalClockDeviation, EndOfLifeAlreadyReached, ValidationFailed. Note that itgenlic900 is
        // checked before itgenlic899.
        if ((license.Status | LicenseStatus.EndOfLifeAlreadyReached) ==
            LicenseStatus.EndOfLifeAlreadyReached)
        {
            return "itgenlic900";
        }

        if ((license.Status | LicenseStatus.ValidationFailed) ==
            LicenseStatus.ValidationFailed)
        {
            return "itgenlic899";
        }

        // Here the disabled-on-service check comes after the exception and exact-match checks,
        // while in GetStatusDescription it is tested first. A disabled license whose status
        // matched an earlier rule gets that earlier code.
        if (license.IsLicenseDisabledInService())
        {
            return "itgenlic717";
        }

        // From here on, HasFlag tests each flag with other bits allowed, and the order of the
        // blocks sets the priority among them.
        LicenseStatus status =
            license.Status;

        if (status.HasFlag(LicenseStatus.DownloadFailed))
        {
            return
                "itgenlic143";
        }

        if (status.HasFlag(LicenseStatus.SoftwareHostFailed))
        {
            return
                "itgenlic142";
        }

        if (status.HasFlag(LicenseStatus.SoftwareNameFailed))
        {
            return
                "itgenlic141";
        }

        if (status.HasFlag(LicenseStatus.KeyWithdrawn))
        {
            return
                "itgenlic140";
        }

        if (status.HasFlag(LicenseStatus.EnvironmentFailed))
        {
            return
                "itgenlic139";
        }

        if (status.HasFlag(LicenseStatus.WinDomainFailed))
        {
            return
                "itgenlic138";
        }

        if (status.HasFlag(LicenseStatus.LocalClockFailed))
        {
            return
                "itgenlic137";
        }

        if (status.HasFlag(LicenseStatus.LocalClockDeviation))
        {
            return
                "itgenlic136";
        }

        if (status.HasFlag(LicenseStatus.SoftwareVerificationFailed))
        {
            return
                "itgenlic135";
        }

        // SignatureFailed reaches this point only when other flags are set as well, or when it was
        // not the sole bit and the earlier exact test failed.
        if (status.HasFlag(LicenseStatus.SignatureFailed))
        {
            return
                "itgenlic157";
        }

        if (status.HasFlag(LicenseStatus.SerialCodeFailed))
        {
            return
                "itgenlic158";
        }

        if (status.HasFlag(LicenseStatus.Tampered))
        {
            return
                "itgenlic148";
        }

        if (status.HasFlag(LicenseStatus.IOStorageFailed))
        {
            return
                "itgenlic132";
        }

        if (status.HasFlag(LicenseStatus.EndOfLifeReachedUseCount))
        {
            return
                "itgenlic149";
        }

        if (status.HasFlag(LicenseStatus.AnotherDevice))
        {
            return
                "itgenlic156";
        }

        // Activation failures split on the remaining count: a null count or one at or below zero
        // gives itgenlic152. A positive count gives itgenlic153, unlike the description text,
        // which also checks HasMaxActivations.
        if (status.HasFlag(LicenseStatus.ActivationFailed))
        {
            int? remainingActivations =
                license.GetRemainingActivationCount();

            if (remainingActivations is null or <= 0)
            {
                return
                    "itgenlic152";
            }

            return
                "itgenlic153";
        }

        if (status.HasFlag(LicenseStatus.EndOfLifeReachedNoComputers))
        {
            return
                "itgenlic147";
        }

        if (status.HasFlag(LicenseStatus.EndOfLifeReachedMaxTime))
        {
            return
                "itgenlic146";
        }

        if (status.HasFlag(LicenseStatus.EndOfLifeReachedMaxCumTime))
        {
            return
                "itgenlic145";
        }

        if (status.HasFlag(LicenseStatus.EvaluationExpired))
        {
            return
                "itgenlic144";
        }

        // EndOfLifeAlreadyReached and KeyExpired also appear here as plain flags. They are reached
        // only when they are combined with other bits that none of the earlier blocks matched.
        if (status.HasFlag(LicenseStatus.EndOfLifeAlreadyReached))
        {
            return
                "itgenlic151";
        }

        if (status.HasFlag(LicenseStatus.EndOfLifeReachedUseDays))
        {
            return
                "itgenlic150";
        }

        if (status.HasFlag(LicenseStatus.KeyExpired))
        {
            return
                "itgenlic155";
        }

        if (status.HasFlag(LicenseStatus.UseModeInvalid))
        {
            return
                "itgenlic154";
        }

        // This step reads licenseInfo without a null check, unlike GetStatusDescription, so it
        // must be non-null whenever no earlier rule has returned.
        string userDomainName =
            DeviceInfoUtility.UserDomainName;

        // The domain constraint uses the same rules as in the description: at least one licensed
        // domain, a non-empty device domain, and an invariant-culture, case-insensitive Contains.
        if (licenseInfo.UsageConstraints.WindowsDomains is
            {
                Length: > 0
            } &&
            !string.IsNullOrEmpty(userDomainName) &&
            !licenseInfo.UsageConstraints.WindowsDomains.Contains(
                userDomainName,
                StringComparer.InvariantCultureIgnoreCase))
        {
            return "itgenlic130";
        }

        // The user constraint is tested only when the licence lists users, and the logon code is
        // matched case-insensitively.
        if (licenseInfo.UsageConstraints.WindowsUsers is
            {
                Length: > 0
            } &&
            !licenseInfo.UsageConstraints.WindowsUsers.Contains(
                DeviceInfoUtility.UserLogonCode,
                StringComparer.InvariantCultureIgnoreCase))
        {
            return "itgenlic129";
        }

        // The remaining flags come after the constraint checks, so a domain or user mismatch takes
        // priority over NameFailed, NotValidated and the remote-session failure.
        if (status.HasFlag(LicenseStatus.NameFailed))
        {
            return
                "itgenlic133";
        }

        if (status.HasFlag(LicenseStatus.NotValidated))
        {
            return
                "itgenlic159";
        }

        if (status.HasFlag(LicenseStatus.WinRemoteSessionFailed))
        {
            return
                "itgenlic134";
        }

        // AnyFailure is tested before ValidationFailed, so itgenlic003 is returned only when
        // AnyFailure does not match.
        if (status.HasFlag(LicenseStatus.AnyFailure))
        {
            return
                "itgenlic131";
        }

        if (status.HasFlag(LicenseStatus.ValidationFailed))
        {
            return
                "itgenlic003";
        }

        // This is reached when no exception, flag or constraint rule matched above.
        return
            "itgenlic128";
    }
}
