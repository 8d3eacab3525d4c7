/*
 * Defines the command line options for accepting a license variant, for a person's first name,
 * last name and work phone number, and for asking for the license state. Get builds these options
 * with descriptions for parsing. Apply later rebuilds each option without a description and copies
 * its parsed value into static properties of AgreementAcceptance, PersonInformationSupply and this
 * class. Descriptions are looked up by key through the translator and fall back to the English
 * text whenever translation is unavailable, fails or yields nothing usable. Apply must run before
 * code reads those static properties, or they still hold their earlier values.
 */
using System;
using System.Collections.Generic;

namespace Draritix.Producer;

public static class AcceptanceStartupOptions
{
    /// <summary>
    /// Each Key constant is a translation key, and the Message constant after it is the English
    /// text used when that key has no usable translation; GetTranslation picks between the two.
    /// </summary>
    private const string KeyAcceptLicense = "fenladex_hub_opt_accept_license";
    private const string MessageAcceptLicense = "Accepts the license agreement of the variant of the license key, named by its code. Environment variable DRARITIX_ACCEPT_LICENSE does the same.";
    private const string KeyPersonFirstName = "fenladex_hub_opt_person_first_name";
    private const string MessagePersonFirstName = "First name of the person, used when none is stored. Environment variable DRARITIX_PERSON_FIRST_NAME does the same.";
    private const string KeyPersonLastName = "fenladex_hub_opt_person_last_name";
    private const string MessagePersonLastName = "Last name of the person, used when none is stored. Environment variable DRARITIX_PERSON_LAST_NAME does the same.";
    private const string KeyLicenseInfo = "fenladex_hub_opt_license_info";
    private const string MessageLicenseInfo = "Writes the state of the license, the agreement and the personal information as JSON and ends. It accepts nothing and never writes the license key.";
    private const string KeyPersonPhoneWork = "fenladex_hub_opt_person_phone_work";
    private const string MessagePersonPhoneWork = "Work phone number of the person, used when none is stored. Environment variable DRARITIX_PERSON_PHONE_WORK_NUMBER does the same.";

    /// <summary>
    /// Apply only ever turns this on, so a later parse without the license-info option keeps an
    /// earlier true.
    /// </summary>
    public static bool LicenseInfoRequested { get; set; }

    /// <summary>
    /// With describe false the option carries an empty message and no translation lookup runs,
    /// which is how Apply rebuilds it just to query the parsed line. It has no argument name, and
    /// Apply reads it with Has rather than GetValue.
    /// </summary>
    public static Draritix.Basics.CommandLineOption GetLicenseInfo(
        Draritix.Basics.GlobalState owner,
        Draritix.Basics.ExecutionOptions executionOptions,
        bool describe = true) =>
        new Draritix.Basics.CommandLineOption(
            optionKey: "licenseinfo",
            argumentName: null,
            optionMessage: describe ? GetTranslation(owner, executionOptions, KeyLicenseInfo, MessageLicenseInfo) : string.Empty,
            optionLongNames: new string[] { "license-info" });

    /// <summary>
    /// Takes a variant argument, whose parsed value Apply copies into
    /// AgreementAcceptance.CommandLineVariantCode.
    /// </summary>
    public static Draritix.Basics.CommandLineOption GetAcceptLicense(
        Draritix.Basics.GlobalState owner,
        Draritix.Basics.ExecutionOptions executionOptions,
        bool describe = true) =>
        new Draritix.Basics.CommandLineOption(
            optionKey: "acceptlicense",
            argumentName: "variant",
            optionMessage: describe ? GetTranslation(owner, executionOptions, KeyAcceptLicense, MessageAcceptLicense) : string.Empty,
            optionLongNames: new string[]
            {
                "accept-license"
            });

    /// <summary>
    /// The person options are private, so outside code reaches them only through Get and Apply.
    /// </summary>
    private static Draritix.Basics.CommandLineOption GetPersonFirstName(
        Draritix.Basics.GlobalState owner,
        Draritix.Basics.ExecutionOptions executionOptions,
        bool describe = true) =>
        new Draritix.Basics.CommandLineOption(
            optionKey: "personfirstname",
            argumentName: "name",
            optionMessage: describe ? GetTranslation(owner, executionOptions, KeyPersonFirstName, MessagePersonFirstName) : string.Empty,
            optionLongNames: new string[]
            {
                "person-first-name"
            });

    private static Draritix.Basics.CommandLineOption GetPersonLastName(
        Draritix.Basics.GlobalState owner,
        Draritix.Basics.ExecutionOptions executionOptions,
        bool describe = true) =>
        new Draritix.Basics.CommandLineOption(
            optionKey: "personlastname",
            argumentName: "name",
            optionMessage: describe ? GetTranslation(owner, executionOptions, KeyPersonLastName, MessagePersonLastName) : string.Empty,
            optionLongNames: new string[]
            {
                "person-last-name"
            });

    private static Draritix.Basics.CommandLineOption GetPersonPhoneWork(
        Draritix.Basics.GlobalState owner,
        Draritix.Basics.ExecutionOptions executionOptions,
        bool describe = true) =>
        new Draritix.Basics.CommandLineOption(
            optionKey: "personphonework",
            argumentName: "number",
            optionMessage: describe ? GetTranslation(owner, executionOptions, KeyPersonPhoneWork, MessagePersonPhoneWork) : string.Empty,
            optionLongNames: new string[]
            {
                "person-phone-work"
            });

    /// <summary>
    /// Returns the five options in the order listed here, each with a description resolved by
    /// GetTranslation.
    /// </summary>
    public static IReadOnlyList<Draritix.Basics.CommandLineOption> Get(
        Draritix.Basics.GlobalState owner,
        Draritix.Basics.ExecutionOptions executionOptions) =>
        new Draritix.Basics.CommandLineOption[]
        {
            GetAcceptLicense(owner, executionOptions),
            GetPersonFirstName(owner, executionOptions),
            GetPersonLastName(owner, executionOptions),
            GetPersonPhoneWork(owner, executionOptions),
            GetLicenseInfo(owner, executionOptions)
        };

    public static void Apply(
        Draritix.Basics.GlobalState owner,
        Draritix.Basics.ExecutionOptions executionOptions,
        Draritix.Basics.ParsedCommandLine parsed)
    {
        // Each value option keeps its current property value when GetValue yields null, so an
        // option absent from this command line does not erase a value set earlier.
        AgreementAcceptance.CommandLineVariantCode =
            parsed.GetValue(GetAcceptLicense(owner, executionOptions, describe: false))
                ?? AgreementAcceptance.CommandLineVariantCode;

        PersonInformationSupply.CommandLineFirstName =
            parsed.GetValue(GetPersonFirstName(owner, executionOptions, describe: false))
                ?? PersonInformationSupply.CommandLineFirstName;

        PersonInformationSupply.CommandLineLastName =
            parsed.GetValue(GetPersonLastName(owner, executionOptions, describe: false))
                ?? PersonInformationSupply.CommandLineLastName;

        PersonInformationSupply.CommandLinePhoneWorkNumber =
            parsed.GetValue(GetPersonPhoneWork(owner, executionOptions, describe: false))
                ?? PersonInformationSupply.CommandLinePhoneWorkNumber;

        // The OR keeps an earlier true; otherwise the flag follows whether the license-info option
        // is present.
        LicenseInfoRequested =
            LicenseInfoRequested
            || parsed.Has(owner, executionOptions, GetLicenseInfo(owner, executionOptions, describe: false));
    }

    /// <summary>
    /// Returns the translator's text for key, or englishText when translations are not resolved
    /// yet, when the lookup throws, or when the result is empty or equal to the key itself.
    /// </summary>
    private static string GetTranslation(
        Draritix.Basics.GlobalState owner,
        Draritix.Basics.ExecutionOptions executionOptions,
        string key,
        string englishText)
    {
        // Before translations are resolved the translator is not consulted at all, so options
        // built early describe themselves in English.
        if (!Draritix.Basics.Helpers.TranslationsIsResolved)
        {
            return englishText;
        }

        string localized = null;

        try
        {
            localized = ((Draritix.Basics.ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions, key);
        }
        catch (Exception ex)
        {
            // A failing lookup is only traced as a warning; localized stays null, which sends the
            // final check to the English text.
            Draritix.Basics.DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Translation of the description of command line option key '{key}' failed with: {ex}. Continue with the English source text.",
                "itgenaso001",
                Draritix.Basics.LoggingLevel.Warning,
                loggingTags: Draritix.Basics.LoggingTags.ExceptionHandlingTags);
        }

        // Ordinal equality with key treats an echo of the key as no translation: for key
        // fenladex_hub_opt_license_info, a result of exactly that string returns
        // MessageLicenseInfo.
        return !string.IsNullOrEmpty(localized) && !string.Equals(localized, key, System.StringComparison.Ordinal)
            ? localized
            : englishText;
    }
}
