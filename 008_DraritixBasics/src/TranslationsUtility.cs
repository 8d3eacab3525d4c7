using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Text;
using Draritix.Basics;
using Newtonsoft.Json;

namespace Draritix.Basics;

/// <summary>
/// Utility functions for I18N.
/// </summary>
public static class TranslationsUtility
{
    /// <summary>
    /// Null values are left out of written JSON; the IP address converter lets addresses be read
    /// and written as JSON values.
    /// </summary>
    private static JsonSerializerSettings _jsonSerializerSettings = new JsonSerializerSettings
        {
            NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore,
            Formatting = Newtonsoft.Json.Formatting.Indented,
            Converters = new JsonConverter[] { new NSJIPAddressConverter() }
        };

    private static readonly JsonSerializer jsonSerializer = CreateJsonSerializer();

    private static JsonSerializer CreateJsonSerializer()
    {
        // One serializer built once from the shared settings and reused by every call to
        // GetLanguageTranslations.
        var result = JsonSerializer.Create(_jsonSerializerSettings);
        // Makes deserialization throw when anything but whitespace or comments follows the JSON
        // object, so a file with trailing content is rejected.
        result.CheckAdditionalContent = true;
        return result;
    }

    private const string HashOpen = "<hash>";
    private const string HashClose = "</hash>";

    /// <summary>
    /// Retrieves the language translations from the provided text.
    ///
    /// Contains:
    /// - the language code (ISO-2);
    /// - the highest transaction number, when supplied;
    /// - the count of translations;
    /// - the creation timestamp;
    /// - the line with the hash code;
    /// - the translations JSON text.
    /// </summary>
    /// <param name="owner">          The state. </param>
    /// <param name="executionOptions">          Execution context. </param>
    /// <param name="text">           The text. </param>
    /// <param name="sourceContext">  Indication of where the translations have come from, e.g. a file path
    ///                               or a resolved resource name. </param>
    /// 
    public static LanguageTranslations GetLanguageTranslations(GlobalState owner, ExecutionOptions executionOptions, string text, string sourceContext)
    {
        if (string.IsNullOrEmpty(text))
        {
            throw new DraritixSystemException(
                    owner, executionOptions,
                "itgentlt005",
                "No translations.");
        }

        // The signature is the text between the first "<hash>" and the first "</hash>" after it;
        // anything before "<hash>" is ignored.
        int hashStart = text.IndexOf(HashOpen);

        if (hashStart == -1)
        {
            var exception = new DraritixSystemException(
                    owner, executionOptions,
                    "itgentlt001",
                    $"Can not determine start of the unique signature for the translations.",
                    null, null, sourceContext
                );

            // Extra data is added before throwing so the log shows the search result and the
            // source of the file.
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-translationstore-extracthash-hash-start", hashStart);
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-translationstore-extracthash-source-context", sourceContext);

            throw exception;
        }

        int contentStart = hashStart + HashOpen.Length;

        // The search starts after the opening tag, so a "</hash>" placed before "<hash>" is not
        // found here and yields itgentlt002.
        int hashEnd = text.IndexOf(HashClose, contentStart);

        if (hashEnd == -1)
        {
            var exception = new DraritixSystemException(
                    owner, executionOptions,
                    "itgentlt002",
                    $"Can not determine end of the unique signature for the translations.",
                    null, null, sourceContext
                );

            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-translationstore-extracthash-hash-end", hashEnd);
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-translationstore-extracthash-source-context", sourceContext);

            throw exception;
        }

        if (hashEnd < contentStart)
        {
            var exception = new DraritixSystemException(
                    owner, executionOptions,
                    "itgentlt003",
                    $"The end of the unique signature for the translations is not at the expected location.",
                    null, null, sourceContext
                );

            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-translationstore-extracthash-hash-end", hashEnd);
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-translationstore-extracthash-source-context", sourceContext);

            throw exception;
        }

        // The JSON begins after the closing tag, once leading whitespace is skipped below.
        int seamStart = hashEnd + HashClose.Length;

        // Only the text between the tags, for example "en|...|12-3400|20240101120000|Master
        // Repository|abc".
        var hashLine = text.Substring(contentStart, (seamStart - HashClose.Length) - contentStart);

        // Fields are separated by '|' and picked by position; the last field is never checked by
        // the loop below.
        var hashParts = hashLine.Split('|');

        string languageCode = null;
        long? highestTransactionNumber = null;
        long? allTranslationCount = null;
        DateTime? timestampUtcGeneration = null;

        // Length - 1 leaves out the last field. With more than nine fields before it, field 9
        // reaches the default branch and throws itgentlt009.
        for (int i = 0; i < hashParts.Length - 1; i++)
        {
            var p = hashParts[i];

            switch (i)
            {
                // Fields 1 to 5 are accepted with any content, including empty.
                case 1: // Unused
                    break;
                case 2: // Unused
                    break;
                case 3: // Unused
                    break;
                case 4: // Unused
                    break;
                case 5: // Unused
                    break;

                case 0:
                    // Only the length is checked, so any two characters pass as a language code.
                    if (p.Length != 2)
                    {
                        throw new DraritixSystemException(
                                owner, executionOptions,
                                "itgentlt006",
                                $"Invalid language code '{p}' in hash line '{hashLine}'.");
                    }

                    languageCode = p;
                    break;
                case 6:
                    // Field 6 must hold exactly one '-', as in "12-3400": highest transaction
                    // number 12 and 3400 translations.
                    var transactions = p.Split('-');

                    if (transactions.Length != 2)
                    {
                        throw new DraritixSystemException(
                                owner, executionOptions,
                                "itgentlt007",
                                $"Invalid entry '{p}' with {transactions.Length:N0} elements instead of 2 in hash line '{hashLine}'.");
                    }

                    // Convert.ToInt64 throws FormatException for non-numeric parts and returns 0
                    // for a null part, but never sees null here.
                    highestTransactionNumber = Convert.ToInt64(transactions[0]);
                    allTranslationCount = Convert.ToInt64(transactions[1]);
                    break;
                // An unparseable timestamp does not fail the load; GenerationTimestampUtc then
                // stays null. The value is parsed with DateTimeStyles.None, so its Kind is
                // Unspecified.
                case 7:
                    // Timestamp of file creation.
                    if (DateTime.TryParseExact(p, "yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out var timestampUtc))
                    {
                        timestampUtcGeneration = timestampUtc;
                    }

                    break;
                case 8:
                    // The comparison is exact and case-sensitive; any other repository name is
                    // refused.
                    if (p != "Master Repository")
                    {
                        throw new DraritixSystemException(
                                owner, executionOptions,
                                "itgentlt008",
                                $"Invalid entry '{p}' as repository in hash line '{hashLine}'.");
                    }

                    break;
                default:
                    throw new DraritixSystemException(
                            owner, executionOptions,
                            "itgentlt009",
                            $"Invalid entry at field {i} in hash line '{hashLine}'.");
            }
        }

        // Skips only newline, carriage return, tab and space; other whitespace stays and goes to
        // the JSON reader.
        var i18nStart1 = seamStart;

        while (i18nStart1 < text.Length &&
               (text[i18nStart1] == '\n' || text[i18nStart1] == '\r' ||
                text[i18nStart1] == '\t' || text[i18nStart1] == ' '))
        {
            i18nStart1++;
        }

        // The count logged and passed is the number of characters after the signature and
        // whitespace.
        DraritixTrace.WriteLine(
                owner, executionOptions,
                $"Provided translations list; source '{sourceContext}'. Loaded language '{languageCode}', hash line '{hashLine}' and {(text.Length - i18nStart1):N0} characters of translations.",
                "itgentlt004",
                LoggingLevel.Debug,
                null, null, null,
                text.Length - i18nStart1,
                LoggingTags.I18n);

        TranslationsFileFormat tff;

        // A failed parse rethrows the original exception with "throw;", which keeps its stack
        // trace. At most 4096 characters of the JSON text are attached to the exception.
        try
        {
            using (TextReader tr = new RangedStringReader(text, i18nStart1))
            {
                using (JsonReader jsonReader = new JsonTextReader(tr))
                {
                    tff = jsonSerializer.Deserialize<TranslationsFileFormat>(jsonReader);
                }
            }
        }
        catch (Newtonsoft.Json.JsonReaderException jre)
        {
            // Leave a larger extract.
            jre.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-translations-json", text.Substring(i18nStart1).CutOutWithEllipsis(4096));
            throw;
        }
        catch (Exception e)
        {
            // Leave a larger extract.
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-translations-json", text.Substring(i18nStart1).CutOutWithEllipsis(4096));
            throw;
        }

        // The full text and the JSON offset are kept in the result along with the parsed values.
        LanguageTranslations result = new LanguageTranslations(owner, executionOptions);

        result.LanguageCode = languageCode;
        result.HighestTransactionNumber = highestTransactionNumber;
        result.AllTranslationsCount = allTranslationCount;
        result.GenerationTimestampUtc = timestampUtcGeneration;
        result.HashLine = hashLine;

        result.SetTranslationsTextSource(text, i18nStart1);

        // A missing "translations" member fails the load just like an empty document, with
        // itgentlt010.
        if (tff != null && tff.Translations != null)
        {
            result.Translations = tff.Translations;

            // Earlier generations of the translations used `&1`, `&2` and `&3' to indicate the position
            // of the parameters. That notation is no longer available.
            ReplaceLegacyParameters(owner, executionOptions, result.Translations, sourceContext);
            // Files from before glossaries were exported have no glossary members; empty lists
            // stand in for them, so callers never get null.
            result.Glossaries = tff.Glossaries ?? new List<TranslationsFileGlossary>();
            result.GlossaryTerms = tff.GlossaryTerms ?? new List<TranslationsFileGlossaryTerm>();
        }
        else
        {
            throw new DraritixSystemException(
                    owner, executionOptions,
                    "itgentlt010",
                    "Deserialized object is null"
                );
        }

        return result;
    }

    /// <summary>
    /// Replaces the legacy parameter positions `&1`, `&2' and `&3', which are no longer available, by the indexed placeholders `{0}', `{1}' and `{2}'.
    /// </summary>
    /// <param name="text">  The text which may contain the old parameters. May be <c>null</c>. </param>
    /// <returns> The text with the old parameters replaced; the provided text itself when nothing needed replacing. </returns>
    [return: NotNullIfNotNull("text")]
    public static string ReplaceLegacyParameters(string text)
    {
        // Null and empty text are returned unchanged, which keeps the NotNullIfNotNull contract.
        if (string.IsNullOrEmpty(text))
        {
            return text;
        }

        // The builder is created only at the first marker, so text without markers returns the
        // same instance. The dictionary overload relies on that identity.
        StringBuilder result = null;
        int copied = 0;

        // A '&' as the last character has no digit after it and ends the loop. Searching from
        // position + 1 means "&&1" keeps the first '&' and converts the second.
        for (int position = text.IndexOf('&'); position >= 0 && position + 1 < text.Length; position = text.IndexOf('&', position + 1))
        {
            char digit = text[position + 1];

            // Any digit 1 to 9 is converted, not only 1 to 3. "&0" and "&" followed by a non-digit
            // are kept as they are.
            if (digit >= '1' && digit <= '9')
            {
                result ??= new StringBuilder(text.Length + 8);
                result.Append(text, copied, position - copied);
                result.Append('{');
                // Lowers the digit by one character code: '1' becomes '0', so "&1" turns into
                // "{0}" and "&9" into "{8}".
                result.Append((char)(digit - 1));
                result.Append('}');

                // Skips the '&' and the digit; the next copy starts just after them.
                copied = position + 2;
            }
        }

        if (result == null)
        {
            return text;
        }

        // Copies the rest of the text after the last converted marker.
        result.Append(text, copied, text.Length - copied);

        return result.ToString();
    }

    /// <summary>
    /// Replaces the legacy parameters of all values of the provided translations by the indexed placeholders.
    /// </summary>
    /// <param name="owner">          The state. </param>
    /// <param name="executionOptions">          Execution context. </param>
    /// <param name="translations">   The translations to update, in place. </param>
    /// <param name="sourceContext">  Indication of where the translations have come from, e.g. a file path. </param>
    /// <returns> The number of translations which contained legacy parameters and were replaced. </returns>
    public static int ReplaceLegacyParameters(GlobalState owner, ExecutionOptions executionOptions, Dictionary<string, string> translations, string sourceContext)
    {
        // Changes are collected first, because assigning to the dictionary while enumerating it
        // throws InvalidOperationException.
        List<KeyValuePair<string, string>> updated = null;

        foreach (KeyValuePair<string, string> translation in translations)
        {
            string newValue = ReplaceLegacyParameters(translation.Value);

            // Reference comparison works because the single-text overload returns the same
            // instance when nothing changed.
            if (!ReferenceEquals(newValue, translation.Value))
            {
                updated ??= new List<KeyValuePair<string, string>>();
                updated.Add(new KeyValuePair<string, string>(translation.Key, newValue));
            }
        }

        // Without changes there is no trace entry and the result is 0.
        if (updated == null)
        {
            return 0;
        }

        foreach (KeyValuePair<string, string> translation in updated)
        {
            translations[translation.Key] = translation.Value;
        }

        DraritixTrace.WriteLine(
                owner, executionOptions,
                $"Replaced the legacy parameters of {updated.Count:N0} of {translations.Count:N0} translations from '{sourceContext}' by indexed placeholders.",
                "itgentlt011",
                LoggingLevel.Debug,
                null, null, null,
                updated.Count,
                LoggingTags.I18n);

        return updated.Count;
    }
    
    /// <summary>
    /// Retrieves the translation of the provided resource key if translations are available.
    /// </summary>
    /// <param name="resourceKey">Key of the resource to translate.</param>
    /// <param name="defaultTranslation">The default translation to be used when no translation is available.</param>
    public static string GetTranslationOfKeyWithDefault(GlobalState owner, ExecutionOptions executionOptions, string resourceKey, string defaultTranslation)
    {
        // Without resolved translations, or when the key is missing or its translation is empty,
        // the default is returned. The default may be null.
        if (Helpers.TranslationsIsResolved)
        {
            string result = Helpers.Translations.GetTranslationOfKey(owner, executionOptions, resourceKey, out bool foundInTranslations);

            if (foundInTranslations && !string.IsNullOrEmpty(result))
            {
                return result;
            }
        }

        return defaultTranslation;
    }
}
