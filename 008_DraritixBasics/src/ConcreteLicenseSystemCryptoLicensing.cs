using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;

using Newtonsoft.Json;

using static Draritix.Basics.SecurityUtility;

using LogicNP.CryptoLicensing;

namespace Draritix.Basics;

/// <summary>
/// License system based on CryptoLicensing.
/// </summary>
partial class CryptoLicensingLicenceSystem
    : ILicenceSystem
{
    /// <summary>
    /// Separator for tokens from the license (listed in the license in human readable text) constraints.
    /// </summary>
    private static readonly char[] TOKEN_SEPARATOR = [','];

    /// <summary>
    /// Gets the license information, if available.
    /// </summary>
    /// <param name="owner">
    /// State shared within the process.
    /// </param>
    /// <param name="executionOptions">
    /// Additional options used for the execution of statements and routine calls, never <c>null</c>.
    /// </param>
    /// <returns>
    /// The license information, if available.
    /// </returns>
    public LicenseInfo? GetLicenseInfo(GlobalState owner, ExecutionOptions executionOptions)
    {
        // No licence result is held before a key has been checked, or after Cleanup, so there is
        // no licence information to report.
        if (licenseValidationResult == null)
        {
            return null;
        }

        // An invalid check result yields null rather than partially filled licence information, so
        // callers treat it the same as no licence at all.
        if (!licenseValidationResult.IsValid)
        {
            return null;
        }

        return licenseValidationResult.License;
    }

    /// <summary>
    /// Creates the license information from the given information.
    /// </summary>
    /// <param name="owner">
    /// State shared within the process.
    /// </param>
    /// <param name="executionOptions">
    /// Additional options used for the execution of statements and routine calls, never <c>null</c>.
    /// </param>
    /// <param name="keyFileOrigin">
    /// Location of the key file.
    /// </param>
    /// <param name="licenseEditionInfo">
    /// Basic information about the license edition.
    /// </param>
    /// <param name="licenseContractCode">
    /// Code of the contract.
    /// </param>
    /// <param name="licenseEdition">
    /// License edition.
    /// </param>
    /// <param name="license">
    /// License object of CryptoLicensing.
    /// </param>
    /// <returns>
    /// The license information from the given information.
    /// </returns>
    private LicenseInfo CreateLicenseInfo(GlobalState owner, ExecutionOptions executionOptions, string? keyFileOrigin, string? licenseEditionInfo, string? licenseContractCode, LicenseEdition licenseEdition, CryptoLicense license)
    {
        // May be null; every later fallback to assembly values goes through ?. and falls back to
        // null when there is no top-level assembly.
        var assemblyInfo = AssemblyInfo.GetTopLevelAssemblyInformation(owner, executionOptions);

        // Other contracts.
        var licensor = CreateLicensorInfo(owner, executionOptions, license, assemblyInfo);
        var licensee = CreateLicenseeInfo(owner, executionOptions, license, assemblyInfo);
        var supporter = CreateSupporterInfo(owner, executionOptions, license, assemblyInfo);
        var dealer = CreateDealerInfo(owner, executionOptions, license, assemblyInfo);

        var usageConstraints = CreateUsageConstraintsInfo(owner, executionOptions, license, assemblyInfo);

        // "#" is passed as the separator between user data fields in the licence key; the same
        // separator is used for every field read in this class.
        var licenseVariantCode = license.GetUserDataFieldValue("LicenseVariantCode", "#");

        if (!string.IsNullOrEmpty(licenseVariantCode))
        {
            // Older subscription variant codes are mapped to their successors, so an old key
            // reports the same variant as a current one. Unknown codes pass through unchanged.
            switch (licenseVariantCode)
            {
                case "invswsubscr10en":
                    licenseVariantCode = "invswsubscr11en";
                    break;
                case "invswsubscr10nl":
                    licenseVariantCode = "invswsubscr11nl";
                    break;
            }
        }
        else
        {
            // A key without a variant code gets the English subscription variant.
            licenseVariantCode = "invswsubscr11en";
        }

        var licenseeName = licensee.Name;

        // The contract code from the key, or failing that from the caller, wins over the code of
        // the top-level assembly.
        if (string.IsNullOrEmpty(licenseContractCode))
        {
            licenseContractCode = assemblyInfo?.LicenseCode;
        }

        if (string.IsNullOrEmpty(licenseeName))
        {
            licenseeName = AssemblyInfo.GetTopLevelLicenseeName(owner, executionOptions);
        }

        string
            licenseOriginText;

        // Three outcomes: no licensee and no contract code, a default licensee taken from the
        // assembly, or a licensee named in the key.
        if (string.IsNullOrEmpty(licenseeName) && string.IsNullOrEmpty(licenseContractCode))
        {
            licenseOriginText = TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_license_not_available", "No license available.");
        }
        else if (string.IsNullOrEmpty(licenseeName))
        {
            licenseeName = AssemblyInfo.GetTopLevelLicenseeName(owner, executionOptions);

            licenseOriginText = StringifyFormat.FormatSafe(TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_license_default_registered_to_par2", "License '{0}' of default licensee {1}."), licenseContractCode, licenseeName);
        }
        else
        {
            licenseOriginText = StringifyFormat.FormatSafe(TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_license_registered_to_par2", "License '{0}' registered to {1}."), licenseContractCode, licenseeName);
        }

        var isTrial = HasLicFeatureHelper(owner, executionOptions, license, "IsTrial");
        var isFreemium = HasLicFeatureHelper(owner, executionOptions, license, "IsFreemium");
        var isPublicData = HasLicFeatureHelper(owner, executionOptions, license, "IsPublicData");
        var isUnpaid = HasLicFeatureHelper(owner, executionOptions, license, "IsUnpaid");

        // The array always holds exactly one payment form. Freemium takes precedence over unpaid,
        // so a key with both features reports Freemium only.
        var result = new List<LicensePaymentForm>();

        if (isFreemium)
        {
            result.Add(LicensePaymentForm.Freemium);
        }
        else
        {
            if (isUnpaid)
            {
                result.Add(LicensePaymentForm.Unpaid);
            }
            else
            {
                result.Add(LicensePaymentForm.Paid);
            }
        }

        DateTime? licenseValidUntilUtc = null;

        if (license.HasDateExpires)
        {
            var date = license.DateExpires;

            if (licenseValidUntilUtc == null || DateTime.UtcNow > date)
            {
                licenseValidUntilUtc = date;
            }
            else
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"The current license has expired on '{date}' (UTC).", "itgenlic807", LoggingLevel.Warning, tags: LoggingTags.License);
            }
        }

        // From here each limit only replaces the valid-until date when it is earlier, so the
        // earliest limit is kept. For example, 30 remaining usage days and 10 remaining unique
        // usage days give now plus 10 days.
        if (license.HasMaxUsageDays)
        {
            // The remaining days are counted from the current UTC time, so the result moves
            // forward on every call.
            var date = DateTime.UtcNow.AddDays(license.RemainingUsageDays);

            if (licenseValidUntilUtc == null || licenseValidUntilUtc > date)
            {
                licenseValidUntilUtc = date;
            }
            else
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"The current license has no remaining usage days on '{date}' (UTC).", "itgenlic808", LoggingLevel.Warning, tags: LoggingTags.License);
            }
        }

        if (license.HasMaxUniqueUsageDays)
        {
            var date = DateTime.UtcNow.AddDays(license.RemainingUniqueUsageDays);

            if (licenseValidUntilUtc == null || licenseValidUntilUtc > date)
            {
                licenseValidUntilUtc = date;
            }
            else
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"The current license has no remaining unique usage days on '{date}' (UTC).", "itgenlic809", LoggingLevel.Warning, tags: LoggingTags.License);
            }
        }

        // A module is listed only when it has a CryptoLicensing feature and that feature is
        // present in the key; modules without a feature are never listed here.
        var licensedModules = new HashSet<string>();

        foreach (var lm in LicenseConstants.GetLicenseModules(owner, executionOptions).Values)
        {
            var feature = lm.CryptoLicensingFeature;

            if (feature != null)
            {
                if (license.IsFeaturePresentEx(feature.Value))
                {
                    licensedModules.Add(lm.Code);
                }
            }
        }

        // The list is handed to the LicenseInfo constructor while still empty and is filled
        // afterwards by AddDetails, because AddDetails needs the finished LicenseInfo.
        var details = new List<LicenseDetailsEntry>();

        // A missing model version becomes 0 through GetValueOrDefault. Text that is not a number
        // throws instead.
        var result2 = new LicenseInfo(
            owner,
            executionOptions,
            keyFileOrigin,
            ConvertToIntegerHelper(owner, executionOptions, license.GetUserDataFieldValue("LicenseModelVersion", "#")).GetValueOrDefault(),
            licenseEditionInfo,
            licenseContractCode,
            licenseVariantCode,
            license.GetUserDataFieldValue("LicenseProductCode", "#"),
            license.GetUserDataFieldValue("ProcessCode", "#") ?? assemblyInfo?.LicenseProcessCode,
            license.GetLocalMachineCodeAsString(),
            licenseEdition,
            ConvertToDateTimeHelper(owner, executionOptions, license.GetUserDataFieldValue("LicenseStartDate", "#")) ?? assemblyInfo?.LicenseStartDateUtc,
            licenseValidUntilUtc,
            license.DateGenerated,
            ConvertToDateTimeHelper(owner, executionOptions, license.GetUserDataFieldValue("LicenseSigningDate", "#")) ?? assemblyInfo?.LicenseSigningDateUtc,
            license.GetUserDataFieldValue("LicenseSigningLoc", "#") ?? assemblyInfo?.LicenseSigningLocation,
            result.ToArray(),
            license.GetUserDataFieldValue("LicenseDescription", "#") ?? assemblyInfo?.LicenseDescription,
            licenseOriginText,
            isTrialLicense: isTrial,
            isFreemium: isFreemium,
            isOpenData: isPublicData,
            isUnpaid: isUnpaid,
            licensor: licensor,
            licensee: licensee,
            supporter: supporter,
            dealer: dealer,
            usageConstraints: usageConstraints,
            detailsEntries: details,
            licensedModuleCodes: licensedModules
        );

        // This must run after construction; the entries it adds end up in the list the LicenseInfo
        // already holds.
        AddLicenseDetails(owner, executionOptions, license, result2, details);

        return result2;
    }

    /// <summary>
    /// Creates the licensee info.
    /// </summary>
    /// <param name="owner">
    /// State shared within the process.
    /// </param>
    /// <param name="executionOptions">
    /// Additional options used for the execution of statements and routine calls, never <c>null</c>.
    /// </param>
    /// <param name="license">
    /// Crypto license object.
    /// </param>
    /// <param name="assemblyInfo">
    /// Top assembly within the current execution, if any.
    /// </param>
    /// <returns>
    /// Licensee information.
    /// </returns>
    private static LicenseeInfo CreateLicenseeInfo(GlobalState owner, ExecutionOptions executionOptions, CryptoLicense license, AssemblyInfo? assemblyInfo)
    {
        var address = license.GetUserDataFieldValue("LicenseeAddress", "#");
        var postalCode = license.GetUserDataFieldValue("LicenseeZipCode", "#");
        var name = license.GetUserDataFieldValue("LicenseeName", "#");
        var city = license.GetUserDataFieldValue("LicenseeCity", "#");
        var country = license.GetUserDataFieldValue("LicenseeCountry", "#");

        var coCNumber = license.GetUserDataFieldValue("LicenseeCoCNumber", "#");
        var website = license.GetUserDataFieldValue("LicenseeWebsite", "#");
        var email = license.GetUserDataFieldValue("LicenseeEmail", "#");
        var phone = license.GetUserDataFieldValue("LicenseePhone", "#");
        var contactPersonName = license.GetUserDataFieldValue("LicenseeCPName", "#");
        var contactPersonEmail = license.GetUserDataFieldValue("LicenseeCPEmail", "#");
        var signatoryName = license.GetUserDataFieldValue("LicenseeSigName", "#");
        var signatoryTitle = license.GetUserDataFieldValue("LicenseeSigTitle", "#");

        return new LicenseeInfo(name, address, postalCode, city, country, email, phone, coCNumber, website, contactPersonName, contactPersonEmail, signatoryName, signatoryTitle);
    }

    /// <summary>
    /// Creates the licensor info.
    /// </summary>
    /// <param name="owner">
    /// State shared within the process.
    /// </param>
    /// <param name="executionOptions">
    /// Additional options used for the execution of statements and routine calls, never <c>null</c>.
    /// </param>
    /// <param name="license">
    /// Crypto license object.
    /// </param>
    /// <param name="assemblyInfo">
    /// Top assembly within the current execution, if any.
    /// </param>
    /// <returns>
    /// Licensor information.
    /// </returns>
    private static LicensorInfo CreateLicensorInfo(GlobalState owner, ExecutionOptions executionOptions, CryptoLicense license, AssemblyInfo? assemblyInfo)
    {
        var address = license.GetUserDataFieldValue("LicensorAddress", "#");
        var postalCode = license.GetUserDataFieldValue("LicensorZipCode", "#");
        var name = license.GetUserDataFieldValue("LicensorName", "#");
        var city = license.GetUserDataFieldValue("LicensorCity", "#");
        var country = license.GetUserDataFieldValue("LicensorCountry", "#");

        var coCNumber = license.GetUserDataFieldValue("LicensorCoCNumber", "#");
        var website = license.GetUserDataFieldValue("LicensorWebsite", "#");
        var email = license.GetUserDataFieldValue("LicensorEmail", "#");
        var phone = license.GetUserDataFieldValue("LicensorPhone", "#");
        var contactPersonName = license.GetUserDataFieldValue("LicensorCPName", "#");
        var contactPersonEmail = license.GetUserDataFieldValue("LicensorCPEmail", "#");
        var signatoryName = license.GetUserDataFieldValue("LicensorSigName", "#");
        var signatoryTitle = license.GetUserDataFieldValue("LicensorSigTitle", "#");

        // Website fallback order: the key, then the top-level assembly, then the built-in default.
        if (string.IsNullOrEmpty(website))
        {
            website = assemblyInfo?.LicensorWebsite;
        }

        if (string.IsNullOrEmpty(website))
        {
            website = "https://www.vendorhq.example/";
        }

        var language = executionOptions.GuiLanguage;

        // The listed vendor home pages are replaced by a page for the GUI language. Any other
        // website is kept as it is, and so is every website when no language is set.
        if (!string.IsNullOrEmpty(language))
        {
            if (website == "https://www.vendor.example"
                ||
                website == "https://www.vendorhq.example/"
                ||
                website == "https://vendor.example"
                ||
                website == "https://vendor.example/"
                ||
                website == "https://www.vendor.example"
                ||
                website == "https://www.vendor.example/"
                ||
                website == "https://vendor.example"
                ||
                website == "https://vendor.example/"
                )
            {
                website = "https://cloud.vendor.example/" + language;
            }
        }

        return new LicensorInfo(name, address, postalCode, city, country, email, phone, coCNumber, website, contactPersonName, contactPersonEmail, signatoryName, signatoryTitle, "sales@vendor.example");
    }

    /// <summary>
    /// Creates the supporter info.
    /// </summary>
    /// <param name="owner">
    /// State shared within the process.
    /// </param>
    /// <param name="executionOptions">
    /// Additional options used for the execution of statements and routine calls, never <c>null</c>.
    /// </param>
    /// <param name="license">
    /// Crypto license object.
    /// </param>
    /// <param name="assemblyInfo">
    /// Top assembly within the current execution, if any.
    /// </param>
    /// <returns>
    /// Supporter information.
    /// </returns>
    private static SupporterInfo CreateSupporterInfo(GlobalState owner, ExecutionOptions executionOptions, CryptoLicense license, AssemblyInfo? assemblyInfo)
    {
        var website = license.GetUserDataFieldValue("SupporterWebsite", "#");

        var email = license.GetUserDataFieldValue("SupporterEmail", "#");

        var phone = license.GetUserDataFieldValue("SupporterPhone", "#");

        var maintenanceStartDateUtc = ConvertToDateTimeHelper(owner, executionOptions, license.GetUserDataFieldValue("MaintStartDate", "#"));

        var maintenanceDailyRateTcEur = ConvertToDecimalHelper(owner, executionOptions, license.GetUserDataFieldValue("DailyRateTcEur", "#"));

        var maintenanceDailyRateScEur = ConvertToDecimalHelper(owner, executionOptions, license.GetUserDataFieldValue("DailyRateScEur", "#"));

        // Fields missing from the key fall back to the top-level assembly. Only the website has a
        // built-in default, so the other fields can stay null.
        email ??= assemblyInfo?.SupporterEmail;
        phone ??= assemblyInfo?.SupporterPhone;

        website ??= assemblyInfo?.SupporterWebsite ?? "https://cloud.vendor.example/support";

        maintenanceStartDateUtc ??= assemblyInfo?.MaintenanceDateStartUtc;

        maintenanceDailyRateTcEur ??= assemblyInfo?.MaintenanceDailyRateScEur;
        maintenanceDailyRateScEur ??= assemblyInfo?.MaintenanceDailyRateTcEur;

        return new SupporterInfo(email, phone, website, maintenanceStartDateUtc, maintenanceDailyRateTcEur, maintenanceDailyRateScEur, "https://forums.vendor.example", "https://forums.vendor.example/tag/{0}");
    }

    /// <summary>
    /// Creates the dealer info.
    /// </summary>
    /// <param name="owner">
    /// State shared within the process.
    /// </param>
    /// <param name="executionOptions">
    /// Additional options used for the execution of statements and routine calls, never <c>null</c>.
    /// </param>
    /// <param name="license">
    /// Crypto license object.
    /// </param>
    /// <param name="assemblyInfo">
    /// Top assembly within the current execution, if any.
    /// </param>
    /// <returns>
    /// Dealer information.
    /// </returns>
    private static DealerInfo CreateDealerInfo(GlobalState owner, ExecutionOptions executionOptions, CryptoLicense license, AssemblyInfo? assemblyInfo)
    {
        // Dealer details come only from the top-level assembly, never from the key. With no
        // assembly every field is null.
        return new DealerInfo(assemblyInfo?.DealerName, assemblyInfo?.DealerAddress, assemblyInfo?.DealerPostalCode, assemblyInfo?.DealerCity, assemblyInfo?.DealerCountry, assemblyInfo?.DealerEmail, assemblyInfo?.DealerPhone, assemblyInfo?.DealerCoCNumber, assemblyInfo?.DealerWebsite, assemblyInfo?.DealerContactPersonName, assemblyInfo?.DealerContactPersonEmail);
    }

    /// <summary>
    /// Creates validity constraints.
    /// </summary>
    /// <param name="owner">
    /// State shared within the process.
    /// </param>
    /// <param name="executionOptions">
    /// Additional options used for the execution of statements and routine calls, never <c>null</c>.
    /// </param>
    /// <param name="license">
    /// Crypto license object.
    /// </param>
    /// <param name="assemblyInfo">
    /// Top assembly within the current execution, if any.
    /// </param>
    /// <returns>
    /// Validity constraints.
    /// </returns>
    private static UsageConstraintsInfo CreateUsageConstraintsInfo(GlobalState owner, ExecutionOptions executionOptions, CryptoLicense license, AssemblyInfo? assemblyInfo)
    {
        // These fields hold comma-separated lists. They are split further below with empty entries
        // dropped, so "a,,b" gives two entries, while spaces around entries are kept.
        var hosts = license.GetUserDataFieldValue("HostName", "#");
        var windowsDomains = license.GetUserDataFieldValue("WindowsDomains", "#");
        var windowsUsers = license.GetUserDataFieldValue("WindowsUsers", "#");

        var connectionDataSourceNames = license.GetUserDataFieldValue("ConnectionNames", "#");
        var websites = license.GetUserDataFieldValue("SiteIDs", "#");
        var expectedPartitions = license.GetUserDataFieldValue("PartitionCodes", "#");
        var versions = license.GetUserDataFieldValue("Versions", "#");

        var applicationUsers = license.GetUserDataFieldValue("ApplicationUsers", "#");

        // A missing field yields null, and null < 1 is false, so an absent limit passes without an
        // exception. Only an explicit value of 0 or less throws. Text that is not a number throws
        // a FormatException from the helper.
        var usablePartitions = ConvertToIntegerHelper(owner, executionOptions, license.GetUserDataFieldValue("MaxAvailablePartitions", "#"));
        if (usablePartitions < 1)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenlic660", $"The licensed maximum number of available partitions must be at least 1 instead of {usablePartitions:N0}.");
        }

        var usableSimultaneousPartitions = ConvertToIntegerHelper(owner, executionOptions, license.GetUserDataFieldValue("MaxUsablePartitions", "#"));
        if (usableSimultaneousPartitions < 1)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenlic661", $"The licensed maximum number usable partitions must be at least 1 instead of {usableSimultaneousPartitions:N0}.");
        }

        var maxParallelRequests = ConvertToIntegerHelper(owner, executionOptions, license.GetUserDataFieldValue("MaxParallelRequests", "#"));
        if (maxParallelRequests < 1)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenlic659", $"The licensed maximum number of parallel requests must be at least 1 instead of {maxParallelRequests:N0}.");
        }

        // ReSharper disable UseObjectOrCollectionInitializer - more readable this way.
        int? maxExecutions;
        int? remainingExecutions;

        if (license.HasMaxExecutions)
        {
            // The library values are narrowed to int; values above int.MaxValue do not fit after
            // this cast.
            maxExecutions = (int)license.MaxExecutions;
            remainingExecutions = (int)license.RemainingExecutions;
        }
        else
        {
            maxExecutions = null;
            remainingExecutions = null;
        }

        int? maxCumulativeRuntime;
        int? remainingCumulativeRuntime;

        if (license.HasMaxCumulativeRuntime)
        {
            maxCumulativeRuntime = (int)license.MaxCumulativeRuntime;
            remainingCumulativeRuntime = (int)license.RemainingCumulativeRuntime;
        }
        else
        {
            maxCumulativeRuntime = null;
            remainingCumulativeRuntime = null;
        }

        int? maxInstances;
        int? remainingInstances;

        if (license.HasMaxInstances)
        {
            maxInstances = (int)license.MaxInstances;
            remainingInstances = (int)license.RemainingInstances;
        }
        else
        {
            maxInstances = null;
            remainingInstances = null;
        }

        // Only display languages that carry a licence module code whose feature is present in the
        // key are listed.
        var modules = KnownLanguages.DisplayLanguages.Values.Where(m => !string.IsNullOrEmpty(m.LicenseModuleCode) && HasLicFeatureHelper(owner, executionOptions, license, m.LicenseModuleCode!)).Select(m => m.Code).ToArray();

        // Sorted so that the modules list has a stable order whatever order the language table
        // has.
        Array.Sort(modules);

        // ReSharper restore UseObjectOrCollectionInitializer

        var result = new UsageConstraintsInfo(hosts?.Split(TOKEN_SEPARATOR, StringSplitOptions.RemoveEmptyEntries), windowsDomains?.Split(TOKEN_SEPARATOR, StringSplitOptions.RemoveEmptyEntries), windowsUsers?.Split(TOKEN_SEPARATOR, StringSplitOptions.RemoveEmptyEntries), connectionDataSourceNames?.Split(TOKEN_SEPARATOR, StringSplitOptions.RemoveEmptyEntries), websites?.Split(TOKEN_SEPARATOR, StringSplitOptions.RemoveEmptyEntries), expectedPartitions?.Split(TOKEN_SEPARATOR, StringSplitOptions.RemoveEmptyEntries), versions?.Split(TOKEN_SEPARATOR, StringSplitOptions.RemoveEmptyEntries), applicationUsers?.Split(TOKEN_SEPARATOR, StringSplitOptions.RemoveEmptyEntries), usablePartitions, usableSimultaneousPartitions, maxParallelRequests, maxExecutions, remainingExecutions, maxCumulativeRuntime, remainingCumulativeRuntime, maxInstances, remainingInstances, modules);

        return result;
    }

    /// <summary>
    /// Convert a string to a date.
    /// </summary>
    /// <param name="owner">
    /// State shared within the process.
    /// </param>
    /// <param name="executionOptions">
    /// Additional options used for the execution of statements and routine calls, never <c>null</c>.
    /// </param>
    /// <param name="txt">
    /// Text representing a date, if not <c>null</c>.
    /// </param>
    /// <returns>
    /// Date.
    /// </returns>
    [return: NotNullIfNotNull(nameof(txt))]
    private static DateTime? ConvertToDateTimeHelper(GlobalState owner, ExecutionOptions executionOptions, string? txt)
    {
        // Null passes through as null, which matches the NotNullIfNotNull contract. An empty
        // string is not null, so it is parsed and throws.
        if (txt == null)
        {
            return null;
        }

        try
        {
            // The invariant culture makes key data parse the same on every machine, whatever
            // regional settings it has.
            return DateTime.Parse(txt, CultureInfo.InvariantCulture);
        }
        catch (FormatException fe)
        {
            // The offending text is attached to the exception, and throw; rethrows it with its
            // original stack. Only FormatException is enriched; an OverflowException or other
            // exception passes through without the value.
            DraritixTrace.CompleteExecutionOptionData(owner, executionOptions, fe.GetNoExecutionOptionsHandlerId(), false);
            fe.Data!.AddOrKeepUntyped(owner, executionOptions, "draritix-crypto-string2date-value", txt, false);

            throw;
        }
    }

    /// <summary>
    /// Convert a string to a decimal.
    /// </summary>
    /// <param name="owner">
    /// State shared within the process.
    /// </param>
    /// <param name="executionOptions">
    /// Additional options used for the execution of statements and routine calls, never <c>null</c>.
    /// </param>
    /// <param name="txt">
    /// Text representing a decimal, if not <c>null</c>.
    /// </param>
    /// <returns>
    /// Decimal.
    /// </returns>
    [return: NotNullIfNotNull(nameof(txt))]
    private static decimal? ConvertToDecimalHelper(GlobalState owner, ExecutionOptions executionOptions, string? txt)
    {
        if (txt == null)
        {
            return null;
        }

        try
        {
            return decimal.Parse(txt, CultureInfo.InvariantCulture);
        }
        catch (FormatException fe)
        {
            DraritixTrace.CompleteExecutionOptionData(owner, executionOptions, fe.GetNoExecutionOptionsHandlerId(), false);
            fe.Data!.AddOrKeepUntyped(owner, executionOptions, "draritix-crypto-string2decimal-value", txt, false);

            throw;
        }
    }

    /// <summary>
    /// Convert a string to an integer.
    /// </summary>
    /// <param name="owner">
    /// State shared within the process.
    /// </param>
    /// <param name="executionOptions">
    /// Additional options used for the execution of statements and routine calls, never <c>null</c>.
    /// </param>
    /// <param name="txt">
    /// Text representing an integer, if not <c>null</c>.
    /// </param>
    /// <returns>
    /// Interger.
    /// </returns>
    [return: NotNullIfNotNull(nameof(txt))]
    private static int? ConvertToIntegerHelper(GlobalState owner, ExecutionOptions executionOptions, string? txt)
    {
        if (txt == null)
        {
            return null;
        }

        try
        {
            // A value outside the int range throws an OverflowException, which is not caught here.
            return int.Parse(txt, CultureInfo.InvariantCulture);
        }
        catch (FormatException fe)
        {
            DraritixTrace.CompleteExecutionOptionData(owner, executionOptions, fe.GetNoExecutionOptionsHandlerId(), false);
            fe.Data!.AddOrKeepUntyped(owner, executionOptions, "draritix-crypto-string2int32-value", txt, false);

            throw;
        }
    }

    /// <summary>
    /// Cleanup the resources associated to the license system.
    /// </summary>
    /// <param name="owner">
    /// State shared within the process.
    /// </param>
    /// <param name="executionOptions">
    /// Additional options used for the execution of statements and routine calls, never <c>null</c>.
    /// </param>
    public void Cleanup(GlobalState owner, ExecutionOptions executionOptions)
    {
        try
        {
            // The result is cleared before the disposal that may throw, so GetLicenseInfo returns
            // null even when disposal fails.
            licenseValidationResult = null;
            cryptoLicensing?.Dispose();
            cryptoLicensing = null;
        }
        catch (Exception e)
        {
            // Cleanup never throws; a failure during disposal is only logged as a warning.
            DraritixTrace.WriteLine(owner, executionOptions, $"During license monitor dispose: {e}.", "itgensln086", LoggingLevel.Warning, tags: LoggingTags.License);
        }
    }

    /// <summary>
    /// Add license properties to an existing exception.
    /// </summary>
    /// <param name="owner">
    /// State shared within the process.
    /// </param>
    /// <param name="executionOptions">
    /// Additional options used for the execution of statements and routine calls, never <c>null</c>.
    /// </param>
    /// <param name="ex">
    /// Exception to register the license properties on.
    /// </param>
    public void AddLicensePropertiesToException(GlobalState owner, ExecutionOptions executionOptions, Exception ex)
    {
        // Without a licence object the exception is left untouched.
        if (cryptoLicensing is { } cl)
        {
            ex.Data!.AddOrKeepUntyped(owner, executionOptions, "draritix-license-status-code", cl.Status, false);
        }
    }

    /// <summary>
    /// Checks whether a given version is allowed to use.
    /// </summary>
    /// <param name="owner">
    /// State shared within the process.
    /// </param>
    /// <param name="executionOptions">
    /// Additional options used for the execution of statements and routine calls, never <c>null</c>.
    /// </param>
    /// <param name="version">
    /// Version of the component usign the license, or <c>null</c> if no version is specified.
    /// </param>
    /// <param name="licenseInfo">
    /// License to check the constraints on.
    /// </param>
    /// <returns>
    /// If the version is allowed, or the license has no constraints, <c>true</c> else <c>false</c>.
    /// </returns>
    private static bool IsVersionAllowed(GlobalState owner, ExecutionOptions executionOptions, string? version, LicenseInfo licenseInfo)
    {
        try
        {
            var versions = licenseInfo.UsageConstraints.Versions;

            // An empty version list means there is no constraint. An unspecified version is also
            // allowed, even when versions are listed.
            if (versions is { Length: > 0 })
            {
                if (!string.IsNullOrEmpty(version))
                {
                    // The comparison ignores case, so "V2" matches "v2".
                    if (!versions.Contains(version, StringComparer.InvariantCultureIgnoreCase))
                    {
                        return false;
                    }
                }
            }

            return true;
        }
        catch (DraritixLicenceException)
        {
            // This means the request has to fail.
            return false;
        }
    }

    /// <summary>
    /// Checks whether a given module is licensed.
    /// </summary>
    /// <param name="owner">
    /// State shared within the process.
    /// </param>
    /// <param name="executionOptions">
    /// Additional options used for the execution of statements and routine calls, never <c>null</c>.
    /// </param>
    /// <param name="moduleCode">
    /// Code of the module.
    /// </param>
    /// <returns>
    /// If the module is licensed for usage, <c>true</c> else <c>false</c>.
    /// </returns>
    public bool IsModuleLicensed(GlobalState owner, ExecutionOptions executionOptions, string moduleCode)
    {
        // Checked before any feature lookup, so this module stays usable even without a valid
        // licence.
        if (moduleCode == "ProdDraritixLicenseService")
        {
            // The license service is always licensed.
            return true;
        }

        // Crypto licensing feature present.
        var licFeature = LicenseConstants.LicenseModuleCodeToCryptoLicensingFeature(owner, executionOptions, moduleCode);

        // A module without a CryptoLicensing feature counts as unlicensed.
        if (!licFeature.HasValue)
        {
            return false;
        }

        return HasLicFeatureHelper(OwnCryptoLicense(owner, executionOptions), licFeature.Value);
    }

    /// <summary>
    /// Determines whether a license has the feature present for the given module.
    /// </summary>
    /// <param name="owner">
    /// State shared within the process.
    /// </param>
    /// <param name="executionOptions">
    /// Additional options used for the execution of statements and routine calls, never <c>null</c>.
    /// </param>
    /// <param name="license">
    /// Crypto license object.
    /// </param>
    /// <param name="moduleCode">
    /// Code of the module to return the Crypto feature code of, if supported.
    /// </param>
    /// <returns>
    /// Returns <c>true</c> if the module if featured by the license, else <c>false</c>.
    /// </returns>
    private static bool HasLicFeatureHelper(GlobalState owner, ExecutionOptions executionOptions, CryptoLicense license, string moduleCode)
    {
        // Crypto licensing feature present.
        var licFeature = LicenseConstants.LicenseModuleCodeToCryptoLicensingFeature(owner, executionOptions, moduleCode);

        if (!licFeature.HasValue)
        {
            return false;
        }

        return HasLicFeatureHelper(license, licFeature.Value);
    }

    /// <summary>
    /// Determines whether the licence has a feature.
    /// </summary>
    /// <param name="license">
    /// Crypto license object.
    /// </param>
    /// <param name="licFeature">
    /// Feature to test for.
    /// </param>
    /// <returns>
    /// Returns <c>true</c> if the feature is available to the licensee, else <c>false</c>.
    /// </returns>
    private static bool HasLicFeatureHelper(CryptoLicense? license, int? licFeature)
    {
        // Both a missing feature and a missing licence count as absent, so callers may pass null
        // for either.
        if (licFeature == null)
        {
            return false;
        }

        if (license is null)
        {
            return false;
        }

        return license.IsFeaturePresentEx(licFeature.Value);
    }

    /// <summary>
    /// Determine whether a the usage of the given provider is allowed by the license.
    /// </summary>
    /// <param name="owner">
    /// State shared within the process.
    /// </param>
    /// <param name="executionOptions">
    /// Additional options used for the execution of statements and routine calls, never <c>null</c>.
    /// </param>
    /// <param name="providerLicenseModule">
    /// License module of the provider to check the feature presence on.
    /// </param>
    /// <returns>
    /// Returns <c>true</c> if the provider is allowed by the license, <c>false</c> otherwise.
    /// </returns>
    public bool IsProviderAllowed(GlobalState owner, ExecutionOptions executionOptions, string providerLicenseModule)
    {
        return IsProviderAllowed(owner, executionOptions, cryptoLicensing, providerLicenseModule);
    }

    /// <summary>
    /// Determine whether a the usage of the given provider is allowed by the license.
    /// </summary>
    /// <param name="owner">
    /// State shared within the process.
    /// </param>
    /// <param name="executionOptions">
    /// Additional options used for the execution of statements and routine calls, never <c>null</c>.
    /// </param>
    /// <param name="cryptoLicense">
    /// Cryptographic license object.
    /// </param>
    /// <param name="providerLicenseModule">
    /// License module of the provider to check the feature presence on.
    /// </param>
    /// <returns>
    /// Returns <c>true</c> if the provider is allowed by the license, <c>false</c> otherwise.
    /// </returns>
    private static bool IsProviderAllowed(GlobalState owner, ExecutionOptions executionOptions, CryptoLicense? cryptoLicense, string providerLicenseModule)
    {
        // Fixed answers come first, so the always-free providers work without any licence object
        // and the disallowed ones are refused even when a key contains their feature.
        switch (providerLicenseModule)
        {
            // Always free.
            case "ProviderLastResort":
            case "ProviderLastResortOnWindows":
                return true;

            // Never allowed anymore.
            case "ProviderExactOnlineXml":
            case "ProviderExactOnlineRest":
            case "ProviderVismaEAccounting":
            case "ProviderOctopus":
                return false;

            case "ProviderInternal":
                // Machine is operated in the hosted cloud.
                if (DeviceInfoUtility.MachineOnDraritixCloud && !DeviceInfoUtility.MachineOnDraritixCloudInternalUseOnly)
                {
                    // ... but not for internal use only.
                    return false;
                }

                if (cryptoLicense is null)
                {
                    return false;
                }

                // The internal provider needs two features: the user-type feature and the feature
                // of the provider itself.
                if (!HasLicFeatureHelper(owner, executionOptions, cryptoLicense, "UserTypeDraritix"))
                {
                    // ... but without proper license type indicator.
                    return false;
                }

                return HasLicFeatureHelper(owner, executionOptions, cryptoLicense, providerLicenseModule);

            default:
                if (cryptoLicense is null)
                {
                    return false;
                }

                return HasLicFeatureHelper(owner, executionOptions, cryptoLicense, providerLicenseModule);
        }
    }

    /// <summary>
    /// Returns the code of the license system to report by the Internal.License table.
    /// </summary>
    /// <param name="owner">
    /// State shared within the process.
    /// </param>
    /// <param name="executionOptions">
    /// Additional options used for the execution of statements and routine calls, never <c>null</c>.
    /// </param>
    /// <returns>
    /// Code of the current license system implementation.
    /// </returns>
    public string GetTypeName(GlobalState owner, ExecutionOptions executionOptions)
    {
        return "CryptoLicensing";
    }

    /// <summary>
    /// Hinted minimum length of license keys.
    /// </summary>
    /// <param name="owner">
    /// State shared within the process.
    /// </param>
    /// <param name="executionOptions">
    /// Additional options used for the execution of statements and routine calls, never <c>null</c>.
    /// </param>
    /// <returns>
    /// Length of shortest articifical license key.
    /// </returns>
    public int GetLicenseKeyMinimumLength(GlobalState owner, ExecutionOptions executionOptions)
    {
        // A fixed hint that does not depend on any loaded key.
        return 1500;
    }

    private static readonly object licenseDiskAccess = new();

    private static object licenseKeyAdditionForTesting = new();

    /// <summary>
    /// Predicts the maximum length of the license key beforehand.
    /// </summary>
    /// <param name="owner">
    /// State shared within the process.
    /// </param>
    /// <param name="executionOptions">
    /// Additional options used for the execution of statements and routine calls, never <c>null</c>.
    /// </param>
    /// <returns>
    /// Length of longest an articifical license key.
    /// </returns>
    public int GetLicenseKeyMaximumLength(GlobalState owner, ExecutionOptions executionOptions)
    {
        return 16384;
    }

    private static char[] KEY_PART_SEPARATOR = new char[] { '-' };

    /// <summary>
    /// Tests whether a given text is a license key.
    /// </summary>
    /// <param name="owner">
    /// State shared within the process.
    /// </param>
    /// <param name="executionOptions">
    /// Additional options used for the execution of statements and routine calls, never <c>null</c>.
    /// </param>
    /// <param name="licenseKey">
    /// Text to test.
    /// </param>
    /// <returns>
    /// <c>true</c> when the text is a license key, else <c>false</c>.
    /// </returns>
    public static bool MyIsLicenseKey(GlobalState owner, ExecutionOptions executionOptions, [NotNullWhen(true)] string? licenseKey)
    {
        // Null and empty text are never keys. The NotNullWhen attribute lets callers rely on a
        // non-null key after a true result.
        if (string.IsNullOrEmpty(licenseKey))
        {
            // No information available for license detection.
            return false;
        }

        // We assume all valid final cryptographic license keys are sufficiently long.
        if (licenseKey.Length > 1000)
        {
            try
            {
                var encoding = EncodingUtility.Utf8NoBom;

                // Text that is not valid Base64 throws here; the catch below turns every such
                // failure into false.
                var raw = Convert.FromBase64String(licenseKey);

                var txt = encoding.GetString(raw);

                if (!string.IsNullOrEmpty(txt))
                {
                    // The decoded key text must contain the vendor marker; decoding alone is not
                    // enough to count as a key.
                    if (txt.Contains("=Example Vendor B.V.#"))
                    {
                        return true;
                    }
                    return false;
                }

                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }
        return false;
    }

    /// <summary>
    /// Gets the license key forced through the environment, if any.
    /// </summary>
    /// <param name="owner">
    /// State shared within the process.
    /// </param>
    /// <param name="executionOptions">
    /// Additional options used for the execution of statements and routine calls, never <c>null</c>.
    /// </param>
    /// <returns>
    /// The license key extracted from the environment variable, or the empty value when not set.
    /// </returns>
    public string? GetForcedLicenseKey(GlobalState owner, ExecutionOptions executionOptions)
    {
        var key = BaseEnvironmentHelper.GetMostAccurateValueOfEnvironmentVariable(owner, executionOptions, "DRARITIX_LIC_KEY");

        // Null and empty values are returned unchanged, so callers see the difference between an
        // unset variable and an empty one.
        if (string.IsNullOrEmpty(key))
        {
            return key;
        }

        // The trimmed key is registered as a secret before any further processing, so it can be
        // masked in later output. The untrimmed text is what goes on to extraction.
        RegisterSecretValue(key.Trim());

        return ExtractLicenseKeyFromText(owner, executionOptions, key);
    }
}
