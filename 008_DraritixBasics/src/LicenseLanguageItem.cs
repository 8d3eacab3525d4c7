namespace Draritix.Basics;

/// <summary>
/// Language item for licensing.
/// </summary>
public sealed class LicenseLanguageItem
{
  private string _description;
  private LicenseLanguage _language;

  /// <summary>
  /// Language item for licensing.
  /// </summary>
  /// <param name="description">Describes the language item.</param>
  /// <param name="language">The associated language.</param>
  public LicenseLanguageItem(string description, LicenseLanguage language)
  {
    // Both properties have public setters, so the description and language can be replaced after
    // construction.
    Description = description;
    Language = language;
  }

  /// <summary>
  /// Description.
  /// </summary>
  public string
    Description
  {
    get => _description;

    set => _description = value;
  }

  /// <summary>
  /// Associated language.
  /// </summary>
  public LicenseLanguage
    Language
  {
    // The language is held as given, with no check on its value.
    get => _language;

    set => _language = value;
  }
}
