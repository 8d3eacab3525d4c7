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
}
