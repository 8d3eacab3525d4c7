namespace Draritix.Basics;

/// <summary>
/// The languages the user interface can be displayed in: one for each user interface language
/// module of the licence (<see cref="LicenseModules"/>).
/// </summary>
public static class KnownLanguages
{
    /// <summary>
    /// Language used when no other language is chosen or known.
    /// </summary>
    public const string DefaultLanguageCode = "en";

    /// <summary>
    /// The display languages by language code.
    /// </summary>
    public static IReadOnlyDictionary<string, KnownLanguage> DisplayLanguages { get; } =
        new[]
        {
            new KnownLanguage("ar", "Arabic", LicenseModules.UiLanguageAr),
            new KnownLanguage("cs", "Czech", LicenseModules.UiLanguageCs),
            new KnownLanguage("da", "Danish", LicenseModules.UiLanguageDa),
            new KnownLanguage("de", "German", LicenseModules.UiLanguageDe),
            new KnownLanguage("en", "English", LicenseModules.UiLanguageEn),
            new KnownLanguage("es", "Spanish", LicenseModules.UiLanguageEs),
            new KnownLanguage("fi", "Finnish", LicenseModules.UiLanguageFi),
            new KnownLanguage("fr", "French", LicenseModules.UiLanguageFr),
            new KnownLanguage("hi", "Hindi", LicenseModules.UiLanguageHi),
            new KnownLanguage("it", "Italian", LicenseModules.UiLanguageIt),
            new KnownLanguage("ja", "Japanese", LicenseModules.UiLanguageJa),
            new KnownLanguage("ko", "Korean", LicenseModules.UiLanguageKo),
            new KnownLanguage("nb", "Norwegian Bokmal", LicenseModules.UiLanguageNb),
            new KnownLanguage("nl", "Dutch", LicenseModules.UiLanguageNl),
            new KnownLanguage("pl", "Polish", LicenseModules.UiLanguagePl),
            new KnownLanguage("pt", "Portuguese", LicenseModules.UiLanguagePt),
            new KnownLanguage("ru", "Russian", LicenseModules.UiLanguageRu),
            new KnownLanguage("sv", "Swedish", LicenseModules.UiLanguageSv),
            new KnownLanguage("zh", "Chinese", LicenseModules.UiLanguageZh)
        }
        .ToDictionary(language => language.Code, StringComparer.Ordinal);

    /// <summary>
    /// The writing direction of the language, as HTML names it: "rtl" for a language written from
    /// right to left, such as Arabic, else "ltr".
    /// </summary>
    public static string GetLanguageDirection(GlobalState owner, ExecutionOptions executionOptions, string languageCode)
    {
        return System.Globalization.CultureInfo.GetCultureInfo(languageCode).TextInfo.IsRightToLeft ? "rtl" : "ltr";
    }

    /// <summary>
    /// Whether the language code is one of the display languages.
    /// </summary>
    public static bool IsValidDisplayLanguage(GlobalState owner, ExecutionOptions executionOptions, string languageCode)
    {
        return !string.IsNullOrEmpty(languageCode) && DisplayLanguages.ContainsKey(languageCode);
    }

    /// <summary>
    /// The display language of a language or locale text such as "nl", "NL-be" or "en_US"; the
    /// default when the text names no display language.
    /// </summary>
    /// <param name="text">The language or locale text.</param>
    /// <param name="ignoreRegion">Whether a region after the language, such as "-BE", is dropped; else only a bare language code is recognised.</param>
    /// <param name="defaultLanguageCode">Returned when the text names no display language.</param>
    public static string ExtractDisplayLanguageCode(GlobalState owner, ExecutionOptions executionOptions, string text, bool ignoreRegion, string defaultLanguageCode = null)
    {
        string languageCode = text?.Trim().ToLowerInvariant();

        if (ignoreRegion && !string.IsNullOrEmpty(languageCode))
        {
            languageCode = languageCode.Split('-', '_')[0];
        }

        return IsValidDisplayLanguage(owner, executionOptions, languageCode) ? languageCode : defaultLanguageCode;
    }
}
