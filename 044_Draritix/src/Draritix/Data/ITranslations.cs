namespace Draritix.Data;

/// <summary>
/// The translations of a data context, as shown to the user.
/// </summary>
public interface ITranslations
{
    /// <summary>
    /// Gets the translation of the key.
    /// </summary>
    string GetTranslation(string key);

    /// <summary>
    /// Sets the language code of the translations.
    /// </summary>
    void SetLanguageCode(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, string languageCode);
}
