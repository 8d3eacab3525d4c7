namespace Draritix.Basics;

/// <summary>
/// A language the user interface can be displayed in.
/// </summary>
public sealed class KnownLanguage
{
    /// <summary>
    /// Construct a display language.
    /// </summary>
    /// <param name="code">Language code (ISO-2).</param>
    /// <param name="name">English name of the language.</param>
    /// <param name="licenseModuleCode">Code of the licence module that allows the language.</param>
    public KnownLanguage(string code, string name, string licenseModuleCode)
    {
        Code = code;
        Name = name;
        LicenseModuleCode = licenseModuleCode;
    }

    /// <summary>
    /// English.
    /// </summary>
    public static KnownLanguage en => KnownLanguages.DisplayLanguages["en"];

    /// <summary>
    /// Language code (ISO-2).
    /// </summary>
    public string Code { get; }

    /// <summary>
    /// English name of the language.
    /// </summary>
    public string Name { get; }

    /// <summary>
    /// Culture of the language.
    /// </summary>
    public System.Globalization.CultureInfo CultureInfo => System.Globalization.CultureInfo.GetCultureInfo(Code);

    /// <summary>
    /// Resource key of the name of the language, such as fenladex_dutch (<see cref="TranslationKeys"/>):
    /// the last word of the English name in lower case.
    /// </summary>
    public string ResourceCode => "fenladex_" + Name.Split(' ')[^1].ToLowerInvariant();

    /// <summary>
    /// Code of the licence module that allows the language.
    /// </summary>
    public string LicenseModuleCode { get; }

    /// <summary>
    /// Feature number of the licence module in the licence key, as recorded in the licence module
    /// catalogue.
    /// </summary>
    public int? CryptoLicensingFeature
    {
        get
        {
            GlobalState owner = GlobalState.ForProperty(nameof(CryptoLicensingFeature));

            return LicenseConstants.GetLicenseModules(owner, null).TryGetValue(LicenseModuleCode, out LicenseModule module)
                ? module.CryptoLicensingFeature
                : null;
        }
    }
}
