/*
 * Determines which license variant a person asked to accept, from the command line or from the
 * environment variable named by EnvironmentVariableName, and records an acceptance.
 * CommandLineVariantCode is filled by AcceptanceStartupOptions.Apply, so Apply must run before
 * GetRequested for the command line to count. TryAcceptRequested compares the requested code with
 * the variant of the license key and, on a match, calls Record. Record stamps the installation
 * settings, saves them and logs an audit entry as a license exception through
 * ApplicationErrorHelper. GetDigest lets that entry carry a hash of the accepted text.
 */
using System;

namespace Draritix.Producer;

public static class AgreementAcceptance
{
    public const string EnvironmentVariableName = "DRARITIX_ACCEPT_LICENSE";

    /// <summary>
    /// This is the raw command line value; GetRequested trims it and treats null, empty or
    /// whitespace-only as not given.
    /// </summary>
    public static string CommandLineVariantCode { get; set; }

    public static (
        string VariantCode,
        string Channel)
        GetRequested(
            Draritix.Basics.GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions)
    {
        // Both sources are trimmed before use, so ' B ' on the command line and 'B' in the
        // environment count as the same request and raise no conflict warning.
        string fromCommandLine =
            CommandLineVariantCode?.Trim();

        string fromEnvironment =
            Environment
                .GetEnvironmentVariable(EnvironmentVariableName)
                ?.Trim();

        if (!string.IsNullOrEmpty(fromCommandLine))
        {
            // When both sources give different codes, the command line wins and the conflict is
            // only traced; for command line 'A' and environment 'B' the result is ('A',
            // "command-line").
            if (!string.IsNullOrEmpty(fromEnvironment) &&
                !string.Equals(
                    fromCommandLine,
                    fromEnvironment,
                    StringComparison.Ordinal))
            {
                Draritix.Basics.DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"The command line asks to accept license variant '{fromCommandLine}' " +
                    $"and the environment variable {EnvironmentVariableName} asks for " +
                    $"'{fromEnvironment}'. The command line is used.",
                    "itgenlhr050",
                    Draritix.Basics.LoggingLevel.Warning);
            }

            return (
                fromCommandLine,
                "command-line");
        }

        if (!string.IsNullOrEmpty(fromEnvironment))
        {
            return (
                fromEnvironment,
                "environment");
        }

        // Both parts are null when neither source gives a code, and TryAcceptRequested treats that
        // as nothing to accept.
        return (
            null,
            null);
    }

    /// <summary>
    /// Returns true only when a code was requested and it equals the license key's variant code,
    /// after which acceptance has been recorded; otherwise nothing is stored and false is returned.
    /// </summary>
    public static bool TryAcceptRequested(
        Draritix.Basics.GlobalState owner,
        Draritix.Basics.ExecutionOptions executionOptions,
        Draritix.Basics.LicenseInfo licenseInfo)
    {
        (
            string requested,
            string channel
        ) =
            GetRequested(
                owner,
                executionOptions);

        if (string.IsNullOrEmpty(requested) ||
            string.IsNullOrEmpty(channel))
        {
            return
                false;
        }

        // A null licenseInfo gives a null variant code, which never equals the non-empty requested
        // code, so it ends in the mismatch branch.
        string variantCode =
            licenseInfo?.VariantCode;

        // The comparison is ordinal and therefore case-sensitive: a request for 'b' against a key
        // of variant 'B' is rejected.
        if (!string.Equals(requested, variantCode, StringComparison.Ordinal))
        {
            Draritix.Basics.DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"The {channel} asks to accept license variant '{requested}' " +
                $"and the license key is of variant '{variantCode}'. " +
                $"Nothing is accepted.",
                "itgenlhr048",
                Draritix.Basics.LoggingLevel.Warning);

            // Besides the trace, the mismatch is reported to the user as an error message naming
            // the key's variant and the requested one.
            GenericUIHelper.ReportMessage(
                owner,
                executionOptions,
                null,
                Draritix.Basics.StringifyFormat.FormatSafe(
                    Draritix.Producer.Data.DataContext.Current.Translations.fenladex_license_variant_mismatch_par2,
                    variantCode,
                    requested),
                null,
                null,
                Draritix.Basics.MessageType.Error,
                "itgenlhr047");

            return
                false;
        }

        // requested is passed as the switch value; at this point it equals variantCode, having
        // passed the check above.
        Record(
            owner,
            executionOptions,
            channel,
            requested);

        Draritix.Basics.DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"The agreement of license variant '{variantCode}' was accepted through the {channel}.",
            "itgenlhr049",
            Draritix.Basics.LoggingLevel.Info);

        return
            true;
    }

    /// <summary>
    /// Records acceptance for whatever license LicenseUtility returns now rather than for a
    /// caller's LicenseInfo, so the stored variant comes from that lookup. The audit exception is
    /// only logged and never thrown.
    /// </summary>
    public static void Record(
        Draritix.Basics.GlobalState owner,
        Draritix.Basics.ExecutionOptions executionOptions,
        string channel,
        string switchValue)
    {
        Draritix.Basics.LicenseInfo license =
            Draritix.Basics.LicenseUtility
                .GetLicenseInfo(
                    owner,
                    executionOptions);

        ProductInstallationUserSettings installation =
            ProductInstallationUserSettings
                .GetCurrent(
                    owner,
                    executionOptions);

        // The acceptance time comes from GetUtcNowCorrected rather than the local clock, and the
        // same value later goes into the audit data.
        installation.DateTimeLicenseAcceptedUtc =
            Draritix.Basics.CustomerServiceClientUtility
                .GetUtcNowCorrected(
                    owner,
                    executionOptions);

        installation.LastAcceptedLicenseVariantCode =
            license?.VariantCode;

        installation.LicenseAcceptedVia =
            channel;

        // The exception is built before the settings are saved, and its message names the variant
        // and the application.
        Draritix.Basics.DraritixLicenceException licenceException =
            new Draritix.Basics.DraritixLicenceException(
                owner,
                executionOptions,
                "itgenlic164",
                Draritix.Basics.StringifyFormat.FormatSafe(
                    Draritix.Producer.Data.DataContext
                        .Current.Translations.fenladex_lic164_user_message_par2,
                    license?.VariantCode,
                    ApplicationHelper.GetApplicationName(
                        owner,
                        executionOptions)));

        // The settings are saved before the audit entry is assembled, so a throw in the steps
        // below leaves the stored acceptance in place.
        UtilityBaseCore.Current
            .SaveApplicationSettings(
                owner,
                executionOptions,
                false);

        // A null language is passed to both the text lookup and the title lookup.
        Draritix.Basics.LicenseLanguage? licenseLanguage =
            null;

        string licenseText =
            Draritix.Basics.LicenseUtility
                .GetLicenseText(
                    owner,
                    executionOptions,
                    licenseLanguage);

        string licenseTitle =
            Draritix.Basics.LicenseUtility
                .GetLicenseTitle(
                    owner,
                    executionOptions,
                    licenseLanguage);

        licenceException
            .Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-producer-agreement-accepted-time",
                installation.DateTimeLicenseAcceptedUtc);

        licenceException
            .Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-producer-agreement-accepted-variant",
                installation.LastAcceptedLicenseVariantCode);

        licenceException
            .Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-producer-agreement-accepted-text",
                licenseText);

        licenceException
            .Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-producer-agreement-accepted-title",
                licenseTitle);

        // The digest ties the logged entry to the exact accepted text; a null text yields a null
        // digest.
        licenceException
            .Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-producer-agreement-accepted-text-digest",
                GetDigest(licenseText));

        licenceException
            .Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-producer-agreement-accepted-via",
                channel);

        licenceException
            .Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-producer-agreement-accepted-switch-value",
                switchValue);

        licenceException
            .Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-producer-agreement-accepted-contract",
                license?.LicenseContractCode);

        licenceException
            .Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-producer-agreement-accepted-product",
                ApplicationHelper.GetApplicationNameVersion(
                    owner,
                    executionOptions));

        // The entry is logged at Error level with showErrorToUser false, so nothing is shown.
        // ApplicationErrorHelper does not count a license exception as a programming fault, so no
        // window title is attached.
        ApplicationErrorHelper.HandleUnexpectedException(
            owner,
            executionOptions,
            null,
            licenceException,
            showErrorToUser: false,
            level: Draritix.Basics.LoggingLevel.Error);
    }

    /// <summary>
    /// Hashes the text's UTF-8 bytes with SHA-256 and converts them with ByteArrayToHexLower. It
    /// returns null only for null text; an empty string still gets a digest.
    /// </summary>
    public static string GetDigest(
        string text)
    {
        if (text is null)
        {
            return
                null;
        }

        using System.Security.Cryptography.SHA256 sha256 =
            System.Security.Cryptography.SHA256
                .Create();

        return
            Draritix.Basics.Encryption.ByteArrayToHexLower(
                        sha256.ComputeHash(
                            System.Text.Encoding.UTF8.GetBytes(text)
                    )
                );
    }
}
