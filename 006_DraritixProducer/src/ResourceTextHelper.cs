using System;

using Draritix.Basics;
using Draritix.Producer.Data;

namespace Draritix.Producer;

/// <summary>
/// Helpers for translating text to and from the resource file.
/// </summary>
public static class ResourceTextHelper
{
    /// <summary>
    /// Translates the text when a translation exists, returning nothing otherwise.
    /// </summary>
    public static string TranslateOrNothing(GlobalState owner, ExecutionOptions executionOptions, string text)
    {
        // An empty or null translation counts as missing.
        string translation = Helpers.Translations.GetTranslation(owner, executionOptions, text);

        if (String.IsNullOrEmpty(translation))
        {
            return null;
        }

        // A result of the form "{res:...}" is an unresolved resource reference, not a translation,
        // so it also yields null.
        if (translation.StartsWith("{res:", StringComparison.Ordinal)
            && translation.EndsWith("}", StringComparison.Ordinal))
        {
            return null;
        }

        return translation;
    }

    /// <summary>
    /// Translates the text when a translation exists, returning the source text otherwise.
    /// </summary>
    public static string TranslateOrSourceText(GlobalState owner, ExecutionOptions executionOptions, string text, string sourceText)
    {
        // Falls back to the source text whenever TranslateOrNothing gives null.
        return TranslateOrNothing(owner, executionOptions, text) ?? sourceText;
    }
}
