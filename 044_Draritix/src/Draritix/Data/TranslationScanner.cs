using Draritix.Basics;
using Draritix.Data;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Draritix.Data;

/// <summary>
/// Scans records strings for and translatable keys of the form: Hello, Hats {res:key_name?paramater_0&amp;parameter_1}.
/// </summary>
public static class TranslationScanner
{
    /// <summary>
    /// The text that starts a translation key.
    /// </summary>
    private const string TRANSLATION_KEY_PREFIX =
        "{res:";

    /// <summary>
    /// Parses a string with translatable values of the form: Hello, Hats {res:key_name?paramater_0&amp;parameter_1}.
    /// </summary>
    /// <returns>The parsed input.</returns>
    /// <param name="owner">Context of the resources.</param>
    /// <param name="executionOptions">Options for the resource retrievals.</param>
    /// <param name="translator">Translator to use.</param>
    /// <param name="input">String to parse.</param>
    /// <param name="languageCode">Language code to use.</param>
    /// <param name="foundTranslation">Whether translations have been found.</param>
    public static string Parse(
        GlobalState owner, ExecutionOptions executionOptions, ITranslator translator, string input, string? languageCode,
        out bool foundTranslation)
    {
        // Parsing starts at the first character; the recursive overload advances this shared
        // cursor.
        int num = 0;
        bool foundTranslationsForOwner = false;
        string result = Parse(owner, executionOptions, translator, input, ref num, languageCode,
            ref foundTranslationsForOwner, inParameterString: false);
        foundTranslation = foundTranslationsForOwner;
        return result;
    }

    /// <summary>
    /// Parses a string with translatable values of the form: Hello, Hats {res:key_name?paramater_0&amp;parameter_1}.
    /// </summary>
    /// <returns>The parsed input.</returns>
    /// <param name="globalState">Context of the resources.</param>
    /// <param name="options">Options for the resource retrievals.</param>
    /// <param name="currentTranslator">Translator to use.</param>
    /// <param name="input">Input to parse.</param>
    /// <param name="position">Pointer.</param>
    /// <param name="languageCode">Language code to use.</param>
    /// <param name="foundTranslations">Whether translations have been found.</param>
    /// <param name="inParameterString">Whether in parameter scan mode.</param>
    private static string Parse(GlobalState globalState, ExecutionOptions options, ITranslator currentTranslator, string input, ref int position, string? languageCode,
        ref bool foundTranslations, bool inParameterString)
    {
        // Capacity is the remaining length, because nested calls start partway through the input.
        StringBuilder stringBuilder = new StringBuilder(input.Length - position);
        while (position < input.Length)
        {
            char c2 = input[position];
            // In parameter mode, '&' and '}' end the current parameter and are left for the caller
            // to consume; at top level they are copied as plain text.
            if (inParameterString && (c2 == '&' || c2 == '}'))
            {
                break;
            }

            // Only a full "{res:" starts a key; a lone '{' or a truncated prefix near the end is
            // copied unchanged.
            if (c2 == '{' && IsIntroductionOfTranslationMessage(input, position))
            {
                stringBuilder.Append(ParseTranslationMessage(globalState, options, currentTranslator, input, ref position, languageCode, ref foundTranslations));
            }
            else
            {
                stringBuilder.Append(c2);
                position++;
            }
        }

        return stringBuilder.ToString();
    }

    /// <summary>
    /// Checks whether a translation {res:xxx} is being started at the position.
    /// </summary>
    /// <param name="input">Text to check.</param>
    /// <param name="index">Zero-based position in the input text to check.</param>
    /// <returns>Whether the parseer is at the start of a translation message.</returns>
    private static bool IsIntroductionOfTranslationMessage(string input, int index)
    {
        return index + "{res:".Length <= input.Length &&
               string.CompareOrdinal(input, index, "{res:", 0, "{res:".Length) == 0;
    }

    /// <summary>
    /// Parses a string with translatable values of the form: Hello, Hats {res:key_name?paramater_0&amp;parameter_1}.
    /// </summary>
    /// <returns>The parsed input.</returns>
    /// <param name="globalState">Context of the resources.</param>
    /// <param name="options">Options for the resource retrievals.</param>
    /// <param name="currentTranslator">Translator to use.</param>
    /// <param name="input">String to parse.</param>
    /// <param name="position">Pointer.</param>
    /// <param name="languageCode">Language code to use.</param>
    /// <param name="foundTranslations">Whether translations have been found.</param>
    private static string ParseTranslationMessage(GlobalState globalState, ExecutionOptions options, ITranslator currentTranslator, string input, ref int position,
        string? languageCode,
        ref bool foundTranslations)
    {
        // Skips the prefix, which the caller has already matched.
        position += "{res:".Length;
        int num = position;
        // The key runs to the first '?' or '}', or to the end of input if neither occurs, so
        // "{res:abc" yields key "abc".
        while (position < input.Length && input[position] != '?' && input[position] != '}')
        {
            position++;
        }

        string str = input.Substring(num, position - num);
        string[]? array = null;
        if (position < input.Length && input[position] == '?')
        {
            // Each parameter is parsed recursively, so parameters may contain nested keys, which
            // are translated first.
            position++;
            List<string> list = new List<string>();
            while (true)
            {
                // An empty parameter, as in "?&x", is still added as an empty string, so positions
                // are kept.
                list.Add(Parse(globalState, options, currentTranslator, input, ref position, languageCode, ref foundTranslations, inParameterString: true));
                // A missing '}' after the last parameter does not fail; the end of input closes
                // the key.
                if (position >= input.Length || input[position] != '&')
                {
                    break;
                }

                position++;
            }

            array = list.ToArray();
        }

        // The closing brace is consumed only if present, so unterminated keys at the end of input
        // are accepted.
        if (position < input.Length && input[position] == '}')
        {
            position++;
        }

        ITranslator translator = currentTranslator;
        GlobalState owner = globalState;
        ExecutionOptions executionOptions = options;
        string textKey = str;
        string text = languageCode;
        if (languageCode == null)
        {
            // The check comes after parsing, so an input without keys never needs a language code.
            throw new DraritixSystemException(globalState, options, "itgentse279", "Missing language code.");
        }

        string text2 = translator.GetTranslationOfKey(owner, executionOptions, textKey, text, out bool foundTranslation);
        // The flag only ever turns on; one hit anywhere, including inside parameters, makes the
        // result true.
        foundTranslations = foundTranslations || foundTranslation;
        string text3;
        if (!foundTranslation)
        {
            // When untranslated, the key and its parameters are joined with spaces, e.g. key "k"
            // with "a","b" gives "k a b".
            text3 = ((array == null) ? str : StringifyFormat.JoinNull(" ", str.Yield().Concat(array)) ?? str);
        }
        else
        {
            if (array != null)
            {
                string formatString = text2;
                object[] valuesNotNull = array;
                text3 = StringifyFormat.FormatSafe(formatString, valuesNotNull);
                if (text3 == null)
                {
                    // A failed format produces an empty string rather than the raw template.
                    return string.Empty;
                }
            }
            else
            {
                // A found translation may still be null; it becomes empty text.
                text3 = text2 ?? string.Empty;
            }
        }

        return text3;
    }
}
