namespace Microsoft.Data.Tools.TdsLib;

/// <summary>
/// Class for language configuration.
/// </summary>
public class TdsLanguage
{
  /// <summary>
  /// Constructor.
  /// </summary>
  /// <param name="localeId">Locale identifier.</param>
  /// <param name="isoLanguageCode">ISO language code.</param>
  /// <param name="languageName">Language name.</param>
  /// <param name="locationOrType">Location or type.</param>
  public TdsLanguage(
    uint localeId,
    string isoLanguageCode,
    string languageName,
    string locationOrType)
  {
    // Values are stored exactly as passed, without validation. All properties are get-only, so an
    // instance never changes after construction.
    LocaleId = localeId;
    IsoLanguageCode = isoLanguageCode;
    LanguageName = languageName;
    LocationOrType = locationOrType;
  }

  /// <summary>
  /// Gets locale ID.
  /// </summary>
  public uint LocaleId
  {
    get;
  }

  /// <summary>
  /// Gets ISO language code.
  /// </summary>
  public string IsoLanguageCode
  {
    get;
  }

  /// <summary>
  /// Gets this language name.
  /// </summary>
  public string LanguageName
  {
    get;
  }

  /// <summary>
  /// Gets location or type.
  /// </summary>
  public string LocationOrType
  {
    get;
  }
}
