namespace Draritix.Basics;

/// <summary>
/// Translates keys of texts into the user's language.
/// </summary>
public interface ITranslator
{
    /// <summary>
    /// Gets the translation of a key.
    /// </summary>
    string GetTranslationOfKey(GlobalState owner, ExecutionOptions executionOptions, string key);

    /// <summary>
    /// Gets the translation of a key into the language, telling whether a translation was found.
    /// </summary>
    string GetTranslationOfKey(GlobalState owner, ExecutionOptions executionOptions, string key, string languageCode, out bool foundTranslation);

    /// <summary>
    /// Gets the translation of a text with resource references such as "{res:key}"; the text
    /// itself when there is none.
    /// </summary>
    string GetTranslation(GlobalState owner, ExecutionOptions executionOptions, string text);

    /// <summary>
    /// Gets the translation of a text with resource references, telling whether a translation was
    /// found.
    /// </summary>
    string GetTranslation(GlobalState owner, ExecutionOptions executionOptions, string text, out bool foundTranslation);
}
