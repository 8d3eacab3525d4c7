using System.ComponentModel;
using System.Resources;

using Draritix.Basics.Properties;

namespace Draritix.Basics;


/// <summary>
/// License definition information.
/// </summary>
public sealed class LicenseVariant
{
    /// <summary>
    /// Retrieve or set the code of this license variant.
    /// </summary>
    /// <remarks>Kind, major, minor and culture.</remarks>
    public string Code { get; private set; }

    /// <summary>
    /// Retrieve or modify the language to use for this license variant.
    /// </summary>
    public LicenseLanguage PreferredLicenseLanguage { get; private set; }

    /// <summary>
    /// Retrieve or set the English title of the license.
    /// </summary>
    public string TitleEnglish { get; private set; }

    /// <summary>
    /// Retrieve or set the Dutch title of the license.
    /// </summary>
    public string TitleDutch { get; private set; }

    /// <summary>
    /// Retrieve or set the English license template.
    /// </summary>
    public string TemplateTextEnglish { get; private set; }

    /// <summary>
    /// Retrieve or set the Dutch license template.
    /// </summary>
    public string TemplateTextDutch { get; private set; }


    /// <summary>
    /// Creates a new instance of <see cref="LicenseVariant"/>.
    /// </summary>
    /// <param name="code">Code of the license.</param>
    /// <param name="preferredLanguage">Preferred user interface language for this license variant.</param>
    /// <param name="titleEnglish">Title in English of the license.</param>
    /// <param name="titleDutch">Title in Dutch of the license.</param>
    /// <param name="templateTextEnglish">Template of the text in English for the license.</param>
    /// <param name="templateTextDutch">Template of the text in Dutch for the license.</param>
    [Localizable(false)]
    public LicenseVariant(string code, LicenseLanguage preferredLanguage, string titleEnglish, string titleDutch, string templateTextEnglish, string templateTextDutch)
    {
        // Values are stored as given with no null or empty checks; a variant relies on its
        // resource strings being present.
        Code              = code;
        PreferredLicenseLanguage  = preferredLanguage;
        TitleEnglish      = titleEnglish;
        TitleDutch        = titleDutch;
        TemplateTextDutch = templateTextDutch;
        TemplateTextEnglish = templateTextEnglish;
    }

    /// <summary>
    /// Gets the appropriate title based on the specified <see cref="LicenseLanguage"/> value.
    /// </summary>
    /// <param name="preferredLanguage">Language to use; when null, <see cref="PreferredLicenseLanguage"/> is used.</param>
    /// <returns>Title of the license.</returns>
    public string GetTitle(LicenseLanguage? preferredLanguage)
    {
        // A null argument falls back to the variant's own language, so a Dutch variant yields
        // Dutch text unless English is asked for explicitly.
        var actualPreferredLanguage = preferredLanguage ?? PreferredLicenseLanguage;

        // Any language other than Dutch, including values added to LicenseLanguage later, falls
        // through to the English title.
        return actualPreferredLanguage switch
        {
            LicenseLanguage.Dutch => TitleDutch,
            _                     => TitleEnglish
        };
    }

    /// <summary>
    /// Gets the appropriate text based on the specified <see cref="LicenseLanguage"/> value.
    /// </summary>
    /// <param name="preferredLanguage">Language to use; when null, <see cref="PreferredLicenseLanguage"/> is used.</param>
    /// <returns>Text of the license.</returns>
    public string GetText(LicenseLanguage? preferredLanguage)
    {
        // Same fallback rule as GetTitle, so title and text always come from the same language for
        // one call.
        var actualPreferredLanguage = preferredLanguage ?? PreferredLicenseLanguage;

        // Every non-Dutch language returns the English template; a new language needs its own case
        // here and in GetTitle.
        return actualPreferredLanguage switch
        {
            LicenseLanguage.Dutch => TemplateTextDutch,
            _                     => TemplateTextEnglish
        };
    }
}

/// <summary>
/// Retrieves all license variants.
/// </summary>
public static class LicenseVariants
{
    /// <summary>
    /// Filled on first read of AvailableLicenseVariants rather than in a field initializer, so the
    /// static variant fields below are already assigned when the array is built.
    /// </summary>
    private static LicenseVariant[] _allLicenseVariants;

    /// <summary>
    /// Retrieve all license variants.
    /// </summary>
    public static LicenseVariant[] AvailableLicenseVariants
    {
        get
        {
            // The ??= check and assignment are not atomic; concurrent first reads may each build
            // an array, and the last one written wins, with identical contents.
            _allLicenseVariants ??=
            [
                DraritixSoftwareLicenseTextFree10English,
                DraritixSoftwareLicenseTextPublicData10English,
                DraritixSoftwareLicenseTextFull10English,
                DraritixSoftwareLicenseTextTrial10English,
                DraritixSoftwareLicenseTextSubscription11English,

                DraritixSoftwareLicenseTextFree10Dutch,
                DraritixSoftwareLicenseTextPublicData10Dutch,
                DraritixSoftwareLicenseTextFull10Dutch,
                DraritixSoftwareLicenseTextTrial10Dutch,
                DraritixSoftwareLicenseTextSubscription11Dutch,

                ZenlalixLicenseTextSubscription10Dutch
            ];

            // The same array instance is handed to every caller, so an element replaced by one
            // caller is seen by all later callers.
            return _allLicenseVariants;
        }
    }

    /// <summary>
    /// Contains the English free license text.
    /// </summary>
    public static readonly LicenseVariant DraritixSoftwareLicenseTextFree10English = new(
        code: "invswfree10en",
        preferredLanguage: LicenseLanguage.English,
        titleEnglish: Resources.DraritixLicenseFree10EnglishTitle,
        titleDutch: Resources.DraritixLicenseFree10DutchTitle,
        templateTextEnglish: Resources.DraritixLicenseFree10EnglishTemplate,
        templateTextDutch: Resources.DraritixLicenseFree10DutchTemplate
    );

    /// <summary>
    /// Contains the English Public Data license text.
    /// </summary>
    public static readonly LicenseVariant DraritixSoftwareLicenseTextPublicData10English = new(
        code: "invswopen10en",
        preferredLanguage: LicenseLanguage.English,
        titleEnglish: Resources.DraritixLicensePublicData10EnglishTitle,
        titleDutch: Resources.DraritixLicensePublicData10DutchTitle,
        templateTextEnglish: Resources.DraritixLicensePublicData10EnglishTemplate,
        templateTextDutch: Resources.DraritixLicensePublicData10DutchTemplate
    );

    /// <summary>
    /// Contains the English full license text.
    /// </summary>
    public static readonly LicenseVariant DraritixSoftwareLicenseTextFull10English = new(
        code: "invswfull10en",
        preferredLanguage: LicenseLanguage.English,
        titleEnglish: Resources.DraritixLicenseFull10EnglishTitle,
        titleDutch: Resources.DraritixLicenseFull10DutchTitle,
        templateTextEnglish: Resources.DraritixLicenseFull10EnglishTemplate,
        templateTextDutch: Resources.DraritixLicenseFull10DutchTemplate
    );

    /// <summary>
    /// Contains the English trial license text.
    /// </summary>
    public static readonly LicenseVariant DraritixSoftwareLicenseTextTrial10English = new(
        code: "invswtrial10en",
        preferredLanguage: LicenseLanguage.English,
        titleEnglish: Resources.DraritixLicenseTrial10EnglishTitle,
        titleDutch: Resources.DraritixLicenseTrial10DutchTitle,
        templateTextEnglish: Resources.DraritixLicenseTrial10EnglishTemplate,
        templateTextDutch: Resources.DraritixLicenseTrial10DutchTemplate
    );

    /// <summary>
    /// Contains the English subscription license text.
    /// </summary>
    public static readonly LicenseVariant DraritixSoftwareLicenseTextSubscription11English = new(
        code: "invswsubscr11en",
        preferredLanguage: LicenseLanguage.English,
        titleEnglish: Resources.DraritixSubscription11EnglishTitle,
        titleDutch: Resources.DraritixSubscription11DutchTitle,
        templateTextEnglish: Resources.DraritixSubscription11EnglishTemplate,
        templateTextDutch: Resources.DraritixSubscription11DutchTemplate
    );

    /// <summary>
    /// Contains the Dutch free license text.
    /// </summary>
    public static readonly LicenseVariant DraritixSoftwareLicenseTextFree10Dutch = new(
        code: "invswfree10nl",
        preferredLanguage: LicenseLanguage.Dutch,
        titleEnglish: Resources.DraritixLicenseFree10EnglishTitle,
        titleDutch: Resources.DraritixLicenseFree10DutchTitle,
        templateTextEnglish: Resources.DraritixLicenseFree10EnglishTemplate,
        templateTextDutch: Resources.DraritixLicenseFree10DutchTemplate
    );

    /// <summary>
    /// Contains the Dutch Public Data license text.
    /// </summary>
    public static readonly LicenseVariant DraritixSoftwareLicenseTextPublicData10Dutch = new(
        code: "invswopen10nl",
        preferredLanguage: LicenseLanguage.Dutch,
        titleEnglish: Resources.DraritixLicensePublicData10EnglishTitle,
        titleDutch: Resources.DraritixLicensePublicData10DutchTitle,
        templateTextEnglish: Resources.DraritixLicensePublicData10EnglishTemplate,
        templateTextDutch: Resources.DraritixLicensePublicData10DutchTemplate
    );

    /// <summary>
    /// Contains the Dutch full license text.
    /// </summary>
    public static readonly LicenseVariant DraritixSoftwareLicenseTextFull10Dutch = new(
        code: "invswfull10nl",
        preferredLanguage: LicenseLanguage.Dutch,
        titleEnglish: Resources.DraritixLicenseFull10EnglishTitle,
        titleDutch: Resources.DraritixLicenseFull10DutchTitle,
        templateTextEnglish: Resources.DraritixLicenseFull10EnglishTemplate,
        templateTextDutch: Resources.DraritixLicenseFull10DutchTemplate
    );

    /// <summary>
    /// Contains the Dutch trial license text.
    /// </summary>
    public static readonly LicenseVariant DraritixSoftwareLicenseTextTrial10Dutch = new(
        code: "invswtrial10nl",
        preferredLanguage: LicenseLanguage.Dutch,
        titleEnglish: Resources.DraritixLicenseTrial10EnglishTitle,
        titleDutch: Resources.DraritixLicenseTrial10DutchTitle,
        templateTextEnglish: Resources.DraritixLicenseTrial10EnglishTemplate,
        templateTextDutch: Resources.DraritixLicenseTrial10DutchTemplate
    );

    /// <summary>
    /// Contains the Dutch subscription license text.
    /// </summary>
    public static readonly LicenseVariant DraritixSoftwareLicenseTextSubscription11Dutch = new(
        code: "invswsubscr11nl",
        preferredLanguage: LicenseLanguage.Dutch,
        titleEnglish: Resources.DraritixSubscription11EnglishTitle,
        titleDutch: Resources.DraritixSubscription11DutchTitle,
        templateTextEnglish: Resources.DraritixSubscription11EnglishTemplate,
        templateTextDutch: Resources.DraritixSubscription11DutchTemplate
    );

    /// <summary>
    /// Contains the Dutch subscription license text.
    /// </summary>
    public static readonly LicenseVariant ZenlalixLicenseTextSubscription10Dutch = new(
        code: "auxswsubscr10nl",
        preferredLanguage: LicenseLanguage.Dutch,
        titleEnglish: Resources.ZenlalixSubscription10EnglishTitle,
        titleDutch: Resources.ZenlalixSubscription10DutchTitle,
        templateTextEnglish: Resources.ZenlalixSubscription10EnglishTemplate,
        templateTextDutch: Resources.ZenlalixSubscription10DutchTemplate
    );
}
