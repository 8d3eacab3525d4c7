/*
 * Looks up UI text in a table keyed by language code and then by text key, and falls back to the
 * key itself when either lookup misses. Where the options give no GUI language, the code uses
 * "en". The Untranslated overloads return their text unchanged. The bool overload reports success
 * by comparing the result with the key.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace Draritix.Basics;

public static partial class TranslationsManual
{
    [Localizable(false)]
    private static Dictionary<string, Dictionary<string, string>> _manualTranslations = new();

    public static string Untranslated(GlobalState owner, ExecutionOptions executionOptions, string resourceCode, string text)
    {
        return text;
    }

    public static string Untranslated(string resourceCode, string text)
    {
        return text;
    }

    public static string GetTranslationOfKey(GlobalState owner, ExecutionOptions executionOptions, string key)
    {
        return GetTranslationOfKey(owner, executionOptions, key, executionOptions.GuiLanguage ?? "en");
    }

    public static string GetTranslationOfKey(GlobalState owner, ExecutionOptions executionOptions, string key, string languageCode)
    {
        if (_manualTranslations.TryGetValue(languageCode, out Dictionary<string, string>? translations)
            && translations.TryGetValue(key, out string? translation_value))
        {
            return translation_value;
        }

        // Either an unknown language code or an unknown key ends up here, so the caller gets the
        // key itself back as the display text.
        return key;
    }

    public static bool GetTranslationOfKey(GlobalState owner, ExecutionOptions executionOptions, string key, [NotNullWhen(true)] out string? value)
    {
        value = GetTranslationOfKey(owner, executionOptions, key, executionOptions.GuiLanguage ?? "en");

        // A translation that equals its key, such as "OK" mapped to "OK", is also reported as
        // false.
        if (value == key)
        {
            return false;
        }

        return true;
    }
}
