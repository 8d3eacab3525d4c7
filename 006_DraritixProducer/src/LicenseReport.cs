/*
 * Builds a one-line JSON report on the licensing state. It first registers helpers and, when there
 * is an entry assembly, applies that application's settings to the options. It then resolves a
 * licence key from ordered sources, checks it and reads its license info. Exceptions raised during
 * that check are stored as the report's problem text instead of being thrown. Installation and
 * user settings add agreement-acceptance and personal-data fields, and the result is written as
 * the sections licenseKey, license, agreement (with a nested requested object) and person. Finally
 * the JSON is passed through JsonLeadingCommaFormatter.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using DataContext = Draritix.Producer.Data.DataContext;

namespace Draritix.Producer;

/// <summary>
/// A JSON report on the licensing state of the installation, with a versioned schema.
/// </summary>
public static class LicenseReport
{
    /// <summary>
    /// Builds the report as JSON with leading commas.
    /// </summary>
    public static string Build(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // Called first, before any licensing, settings or assembly lookup below uses owner and
        // executionOptions.
        UtilityBaseCore.RegisterHelpers(owner, executionOptions);

        // Apply the settings of the application that is running.
        Assembly entryAssembly = Assembly.GetEntryAssembly();

        // GetEntryAssembly can return null, for example when called from unmanaged code; the
        // options passed in are then used unchanged.
        if (entryAssembly != null)
        {
            AssemblyInfo.SetApplicationAssembly(
                owner,
                executionOptions,
                entryAssembly);

            // The options are recomputed after the application assembly is set, and every later
            // call in Build uses this reassigned value.
            executionOptions = ProducerExecutionOptions.GetExecutionOptions(
                owner,
                executionOptions,
                null);
        }

        string activationKey = null;

        // A null candidate means no source yielded a key; activationKey is non-null only when the
        // chosen key came from user settings.
        LicenceKeyCandidate candidate = ResolveLicensingCandidate(
            owner,
            executionOptions,
            out activationKey);

        // Present only means some source gave a non-empty key; validity is decided separately
        // below.
        bool licenceKeyPresent = candidate != null;
        bool licenseKeyValid = false;
        string problem = null;
        LicenseInfo licenseInfo = null;

        if (licenceKeyPresent)
        {
            try
            {
                IProviderManager manager = null;

                // The connection manager is optional: any failure while getting it leaves manager
                // null, and the check still runs.
                try
                {
                    manager = ((DataContextBase)DataContext.Current).GetConnectionManager(
                        owner,
                        executionOptions);
                }
                catch (Exception)
                {
                    manager = null;
                }

                // The origin detail is passed for keys from the default file and from user
                // settings, where it holds a path; it is not passed for command-line or
                // environment keys.
                Basics.LicenseUtility.CheckNewLicense(
                    owner,
                    executionOptions,
                    manager,
                    candidate.Key,
                    activationKey,
                    false,
                    candidate.Origin == LicenceKeyOrigin.CommandLine || candidate.Origin == LicenceKeyOrigin.Environment
                        ? null
                        : candidate.OriginDetail);

                // Validity comes from whether the application is allowed after the check, not from
                // CheckNewLicense itself; the third out value is discarded.
                licenseKeyValid = LicenseHelper.IsApplicationAllowedByLicense(
                    owner,
                    executionOptions,
                    false,
                    out string reason,
                    out string reasonDetail,
                    out string _);

                if (!licenseKeyValid)
                {
                    // Interpolating null gives an empty string, so reason "Expired" with no detail
                    // gives "Expired", and two nulls give an empty string.
                    problem = $"{reason} {reasonDetail}".Trim();
                }

                licenseInfo = Basics.LicenseUtility.GetLicenseInfo(
                    owner,
                    executionOptions);
            }
            catch (Exception e)
            {
                // Catches failures in the check, the validity test or the info read.
                // licenseKeyValid keeps whatever value it had reached, and licenseInfo stays null
                // if the failure came before GetLicenseInfo.
                problem = e.GetAllMessages(owner, executionOptions);
            }
        }

        ProductInstallationUserSettings installationUserSettings = ProductInstallationUserSettings.GetCurrent(
            owner,
            executionOptions);

        GlobalUserSettings userSettings = GlobalUserSettings.GetCurrent(
            owner,
            executionOptions);

        // Null when there is no key or the info could not be read; the license and agreement
        // fields below derive from it.
        string requestedVariantCode = licenseInfo?.VariantCode;

        // False for a null or empty code; otherwise true only if an available variant has exactly
        // this code, since string == compares ordinally.
        bool variantKnownToThisRelease =
            !string.IsNullOrEmpty(requestedVariantCode) &&
            LicenseVariants.AvailableLicenseVariants.Any(a => a.Code == requestedVariantCode);

        // The text and the title are read only when license info exists.
        string licenseText = licenseInfo == null
            ? null
            : Basics.LicenseUtility.GetLicenseText(
                owner,
                executionOptions);

        string licenseTitle = licenseInfo == null
            ? null
            : Basics.LicenseUtility.GetLicenseTitle(
                owner,
                executionOptions)?.Trim();

        // Accepted requires a stored acceptance time, license info, and an ordinal match between
        // the last accepted variant and the current one. For example, acceptance of "A" followed
        // by a license for "B" gives false. string.Equals treats two nulls as equal.
        bool agreementAccepted =
            installationUserSettings.DateTimeLicenseAcceptedUtc != null &&
            licenseInfo != null &&
            string.Equals(
                installationUserSettings.LastAcceptedLicenseVariantCode,
                requestedVariantCode,
                StringComparison.Ordinal);

        (string requestedVariant, string requestedVia) = AgreementAcceptance.GetRequested(
            owner,
            executionOptions);

        using MemoryStream memoryStream = new MemoryStream();

        // The output is compact, and the relaxed encoder leaves non-ASCII characters unescaped in
        // the license text.
        using (Utf8JsonWriter writer = new Utf8JsonWriter(memoryStream, new JsonWriterOptions
               {
                   Indented = false,
                   Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
               }))
        {
            writer.WriteStartObject();

            // A constant 1 that identifies the layout of the fields that follow.
            writer.WriteNumber("schema", 1);
            writer.WriteString("product", ApplicationHelper.GetApplicationNameVersion(
                owner,
                executionOptions));

            writer.WriteStartObject("licenseKey");
            writer.WriteBoolean("present", candidate != null);
            // Null when there is no candidate; otherwise the enum member's name.
            writer.WriteString("origin", candidate?.Origin.ToString());
            writer.WriteBoolean("valid", licenseKeyValid);
            writer.WriteString("problem", problem);
            writer.WriteEndObject();

            writer.WriteStartObject("license");
            writer.WriteString("contractCode", licenseInfo?.LicenseContractCode);
            writer.WriteString("variantCode", requestedVariantCode);
            writer.WriteBoolean("variantKnownToThisRelease", variantKnownToThisRelease);
            // The Z is literal text and the value is not converted, so an expiration of 31 January
            // 2030 13:05:00 is written as "2030-01-31T13:05:00Z".
            writer.WriteString(
                "expirationDateUtc",
                licenseInfo?.ExpirationDateUtc is DateTime expiration
                    ? expiration.ToString("yyyy-MM-ddTHH:mm:ssZ")
                    : null);
            // False when there is no license info.
            writer.WriteBoolean("isTrial", licenseInfo?.IsTrialLicense ?? false);
            writer.WriteEndObject();

            writer.WriteStartObject("agreement");
            writer.WriteString("variantCode", requestedVariantCode);
            writer.WriteString("title", licenseTitle);
            writer.WriteString("text", licenseText);
            // The digest is computed from the same licenseText that is written in the text field.
            writer.WriteString(
                "textDigestSha256",
                AgreementAcceptance.GetDigest(licenseText));
            writer.WriteBoolean("accepted", agreementAccepted);
            writer.WriteString(
                "acceptedVariantCode",
                installationUserSettings.LastAcceptedLicenseVariantCode);
            writer.WriteString(
                "acceptedAtUtc",
                installationUserSettings.DateTimeLicenseAcceptedUtc is DateTime acceptedAt
                    ? acceptedAt.ToString("yyyy-MM-ddTHH:mm:ssZ")
                    : null);
            // When a time is stored but no channel, the acceptance is reported as "interactive";
            // when neither is stored, the value is null.
            writer.WriteString(
                "acceptedVia",
                installationUserSettings.LicenseAcceptedVia ??
                (installationUserSettings.DateTimeLicenseAcceptedUtc != null
                    ? "interactive"
                    : null));

            writer.WriteStartObject("requested");
            writer.WriteString("channel", requestedVia);
            writer.WriteString("value", requestedVariant);
            // True only when a non-empty requested value equals the license's variant code
            // ordinally.
            writer.WriteBoolean(
                "matchesVariant",
                !string.IsNullOrEmpty(requestedVariant) &&
                string.Equals(requestedVariant, requestedVariantCode, StringComparison.Ordinal));
            writer.WriteEndObject();

            writer.WriteEndObject();

            writer.WriteStartObject("person");
            // Each flag needs a stored, non-whitespace value and no hint from the matching
            // validation call.
            writer.WriteBoolean(
                "firstNameAcceptable",
                IsAcceptable(
                    userSettings.PersonFirstName,
                    Validation.GetFirstNameHint(owner, executionOptions, userSettings.PersonFirstName)));
            writer.WriteBoolean(
                "lastNameAcceptable",
                IsAcceptable(
                    userSettings.PersonLastName,
                    Validation.GetLastNameHint(owner, executionOptions, userSettings.PersonLastName)));
            writer.WriteBoolean(
                "phoneWorkNumberAcceptable",
                IsAcceptable(
                    userSettings.PersonPhoneWorkNumber,
                    Validation.GetPhoneNumberHint(owner, executionOptions, userSettings.PersonPhoneWorkNumber)));
            writer.WriteString("via", userSettings.PersonInformationVia);
            writer.WriteEndObject();

            writer.WriteEndObject();
        }

        // The writer's using block has already ended here, so its buffered output has been flushed
        // to the stream before the bytes are decoded and reformatted with leading commas.
        return JsonLeadingCommaFormatter.Format(Encoding.UTF8.GetString(memoryStream.ToArray()));
    }

    /// <summary>
    /// Resolves the best known licensing key, together with what is known about where it came from.
    /// </summary>
    private static LicenceKeyCandidate ResolveLicensingCandidate(
        GlobalState owner,
        ExecutionOptions executionOptions,
        out string activationKey)
    {
        // This is captured by the user-settings lambda and set only if Choose runs that lambda.
        string userSettingsActivationKey = null;

        // The sources are listed as command line, environment, default license file and user
        // settings; which candidate is returned is decided by Choose.
        LicenceKeyCandidate candidate = LicenceKeyResolver.Choose(
            owner,
            executionOptions,
            [
                () =>
                {
                    // An empty externally provided key counts as absent.
                    if (!String.IsNullOrEmpty(LicenseHelper.LicenseKeyExternalProvided))
                    {
                        return new LicenceKeyCandidate(
                            LicenseHelper.LicenseKeyExternalProvided,
                            LicenceKeyOrigin.CommandLine,
                            null);
                    }

                    return null;
                },
                () => LicenceKeyResolver.ReadFromEnvironment(
                    owner,
                    executionOptions),
                () =>
                {
                    (string key, string path) = LicenseHelper
                        .GetLicenseKeyFromDefaultLicenseFile(owner, executionOptions);

                    // The file path is kept as the candidate's origin detail.
                    if (!string.IsNullOrEmpty(key))
                    {
                        return new LicenceKeyCandidate(key, LicenceKeyOrigin.File, path);
                    }

                    return null;
                },
                () =>
                {
                    SerializableByteArray encrypted = UserSettings
                        .GetEncryptedLicenseKey(owner, executionOptions);

                    // With no stored encrypted key, this source yields nothing and the activation
                    // key is not read.
                    if (encrypted == null)
                    {
                        return null;
                    }

                    string key = Basics.LicenseUtility.DecryptLicenseKey(
                        owner,
                        executionOptions,
                        encrypted.Bytes,
                        false,
                        null);

                    // This is read even when decryption gives an empty key, but it is returned
                    // only when the chosen candidate comes from user settings.
                    userSettingsActivationKey = UserSettings.GetLicenseActivationKey(
                        owner,
                        executionOptions);

                    if (!string.IsNullOrEmpty(key))
                    {
                        return new LicenceKeyCandidate(
                            key,
                            LicenceKeyOrigin.UserSettings,
                            ProductInstallationUserSettings.LastUsedUserSettingsFile);
                    }

                    return null;
                }
            ]);

        // For example, a chosen File candidate gives a null activation key even if the
        // user-settings lambda ran; a null candidate also gives null.
        activationKey = candidate?.Origin == LicenceKeyOrigin.UserSettings
            ? userSettingsActivationKey
            : null;

        return candidate;
    }

    /// <summary>
    /// Whether a stored value is acceptable: a value is stored and no hint explains a problem with it.
    /// </summary>
    private static bool IsAcceptable(
        string value,
        string hint)
    {
        // "  " with no hint gives false, and "Ann" with any non-null hint also gives false.
        return !String.IsNullOrWhiteSpace(value) && hint == null;
    }
}
