namespace Draritix.Basics;

/// <summary>
/// Helper that translates texts and keys into the user's language; registered by the program.
/// </summary>
public interface ITranslationsHelper
{
    /// <summary>
    /// Gets the translation of a key.
    /// </summary>
    string GetTranslationOfKey(GlobalState owner, ExecutionOptions executionOptions, string key);

    /// <summary>
    /// Gets the translation of a key, telling whether a translation was found.
    /// </summary>
    string GetTranslationOfKey(GlobalState owner, ExecutionOptions executionOptions, string key, out bool foundTranslation);

    /// <summary>
    /// Gets the translation of a key while the program starts, before the user's language is
    /// known.
    /// </summary>
    string GetTranslationOfKeyBoot(GlobalState owner, ExecutionOptions executionOptions, string key);

    /// <summary>
    /// Gets the translation of a text with resource references such as "{res:key}"; the text
    /// itself when there is none.
    /// </summary>
    string GetTranslation(GlobalState owner, ExecutionOptions executionOptions, string text);

    /// <summary>
    /// Gets the translation of a text with resource references into the language; the text itself
    /// when there is none.
    /// </summary>
    string GetTranslation(GlobalState owner, ExecutionOptions executionOptions, string text, string languageCode);

    /// <summary>
    /// Provides the translations per language.
    /// </summary>
    Draritix.Data.Translations Translations { get; }

    /// <summary>
    /// Gets the translation count for the default language.
    /// </summary>
    int GetTranslationCountDefaultLanguage(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// Adds or replaces translations with the provided new translations (JSON) for the language
    /// code; returns the number of translations added or replaced.
    /// </summary>
    int AddOrReplaceProductSpecificTranslations(GlobalState owner, ExecutionOptions executionOptions, string languageCode, string newTranslations, bool translationsHaveChanged);
}
