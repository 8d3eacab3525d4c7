using System;
using System.Collections.Generic;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// The translations of a translations helper per language, by language code.
/// </summary>
public class Translations : Dictionary<string, LanguageTranslations>
{
    /// <summary>
    /// Constructs an empty set of translations; language codes are compared case insensitive.
    /// </summary>
    public Translations()
        : base(StringComparer.OrdinalIgnoreCase)
    {
    }

    /// <summary>
    /// The translation of a key by the translations helper of the process, in the language of the session.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="key">Key of the translation.</param>
    public static string GetTranslationOfKey(GlobalState owner, ExecutionOptions executionOptions, string key)
    {
        return Helpers.Translations.GetTranslationOfKey(owner, executionOptions, key);
    }

    /// <summary>
    /// The translations of a language held by the translations helper of the process.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="languageCode">Language code.</param>
    public static LanguageTranslations GetLanguageTranslations(GlobalState owner, ExecutionOptions executionOptions, string languageCode)
    {
        if (Helpers.Translations is not BaseTranslationsHelper translationsHelper)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgentrs001", "The translations helper of the process holds no translations per language.");
        }

        return translationsHelper.GetLanguageTranslations(owner, executionOptions, languageCode);
    }
}
