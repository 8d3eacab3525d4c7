/*
 * Builds three glossary result sets for the data dictionary: one row per glossary, one row per
 * term with its details, and one row per term per language. Each Add method appends column
 * definitions and advances a shared position counter by ref, so several column groups can be
 * chained. Each Enumerate method lazily yields one pooled sparse array per row, filling slots 0,
 * 1, 2 and so on in the same order as its matching Add method. Rows come from the glossaries in
 * Globals.dms.Metadata. The term sets also read
 * Globals.dms.ServiceContext.GlossaryPresentCollection. Text that needs localisation is emitted as
 * "{res:...}" or "{itrns:...}" tokens rather than resolved text.
 */
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;
using static Draritix.Basics.Helpers;

namespace Draritix.Data;

/// <summary>
/// Data Dictionary provider.
/// </summary>
public partial class DataDictionaryProvider: GenericServiceDataProvider
{
    /// <summary>
    /// Appends six glossary columns starting at position and leaves position one past the last.
    /// Their order must match the slot order in EnumerateResultSetGlossary, because rows are filled
    /// by position, so a column inserted here needs a matching SetValue there.
    /// </summary>
    private static void AddGenericPartialColumns(GlobalState globalState, ExecutionOptions executionOptions, DatabaseColumnDefinitionCollection columns, ref int position)
    {
        columns.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, position++, "CODE", "string", "varchar2", 240, true, "Code of the glossary.", null, null, null, null, "{res:fenladex_code}", null, null, null, null, null, false));
        columns.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, position++, "DESCRIPTION", "string", "varchar2", 4_000, true, "Description of the glossary, as exported. May hold resource references.", null, null, null, null, "{res:fenladex_description}", null, null, null, null, null, true));
        columns.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, position++, "DESCRIPTION_I18N", "string", "varchar2", 4_000, true, "Description of the glossary in the current user interface language.", null, null, null, null, "{res:fenladex_description_i18n}", null, null, null, null, null, true));
        columns.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, position++, "LANGUAGE_CODE", "string", "varchar2", 240, true, "Code of the language in which the terms of the glossary are written.", null, null, null, null, "{res:fenladex_language_code}", null, null, null, null, null, true));
        columns.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, position++, "COPYRIGHT", "string", "varchar2", 4_000, true, "Copyright statement of the glossary.", null, null, null, null, "{res:fenladex_copyright}", null, null, null, null, null, true));
        // DOCUMENTATION is a clob with a null length, unlike the varchar2 columns sized 240 or
        // 4,000. The $ prefix with doubled braces yields the same "{res:...}" text as the plain
        // literals above.
        columns.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, position++, "DOCUMENTATION", "string", "clob", null, true, "Longer documentation of the glossary.", null, null, null, null, $"{{res:fenladex_documentation}}", null, null, null, null, null, true));
    }

    /// <summary>
    /// Appends eight term columns whose positions must line up with the eight SetValue calls in
    /// EnumerateResultSetDetailed, from GLOSSARY_CODE in slot 0 to TRANSLATION_I18N in slot 7.
    /// </summary>
    private static void AddResultSetDetailed(GlobalState globalState, ExecutionOptions executionOptions, DatabaseColumnDefinitionCollection columns, ref int position)
    {
        columns.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, position++, "GLOSSARY_CODE", "string", "varchar2", 240, true, "Code of the glossary the term belongs to.", null, null, null, null, "{res:fenladex_glossary_code}", null, null, null, null, null, false));
        columns.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, position++, "TERM", "string", "varchar2", 240, true, "The word or phrase itself.", null, null, null, null, "{res:fenladex_term}", null, null, null, null, null, false));
        columns.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, position++, "DEFINITION", "string", "varchar2", 4_000, true, "What the term means, as exported. May hold resource references.", null, null, null, null, "{res:fenladex_definition}", null, null, null, null, null, true));
        columns.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, position++, "DEFINITION_I18N", "string", "varchar2", 4_000, true, "What the term means, in the current user interface language.", null, null, null, null, "{res:fenladex_definition_i18n}", null, null, null, null, null, true));
        // LANGUAGE_INDEPENDENT is the only boolean column; the row side stores
        // termMetadata.LanguageIndependent directly in this slot.
        columns.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, position++, "LANGUAGE_INDEPENDENT", "boolean", "boolean", null, true, "Whether the term is the same in every language and is not to be translated.", null, null, null, null, "{res:fenladex_language_independent_flag}", null, null, null, null, null, false));
        columns.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, position++, "DOCUMENTATION", "string", "clob", null, true, "Longer documentation of the term.", null, null, null, null, $"{{res:fenladex_documentation}}", null, null, null, null, null, true));
        columns.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, position++, "RESOURCE_CODE", "string", "varchar2", 240, true, "Code of the resource whose English text is the term, from which the translations of the term are taken.", null, null, null, null, "{res:fenladex_resource_code}", null, null, null, null, null, true));
        columns.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, position++, "TRANSLATION_I18N", "string", "varchar2", 4_000, true, "Translation of the term into the current user interface language.", null, null, null, null, $"{{res:fenladex_translation}}", null, null, null, null, null, true));
    }

    /// <summary>
    /// Appends five columns in the slot order used by EnumerateResultSetLanguage: glossary code,
    /// term, language code, translation and resource code.
    /// </summary>
    private static void AddResultSetLanguage(GlobalState globalState, ExecutionOptions executionOptions, DatabaseColumnDefinitionCollection columns, ref int position)
    {
        columns.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, position++, "GLOSSARY_CODE", "string", "varchar2", 240, true, "Code of the glossary the term belongs to.", null, null, null, null, "{res:fenladex_glossary_code}", null, null, null, null, null, false));
        columns.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, position++, "TERM", "string", "varchar2", 240, true, "The word or phrase itself.", null, null, null, null, "{res:fenladex_term}", null, null, null, null, null, false));
        columns.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, position++, "LANGUAGE_CODE", "string", "varchar2", 240, true, "Code of the language of the translation.", null, null, null, null, "{res:fenladex_language_code}", null, null, null, null, null, false));
        columns.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, position++, "TRANSLATION", "string", "varchar2", 4_000, true, "Reviewed translation of the term into the language. The term itself when it is the same in every language. Empty when no reviewed translation is known yet.", null, null, null, null, "{res:fenladex_translation}", null, null, null, null, null, true));
        columns.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, position++, "RESOURCE_CODE", "string", "varchar2", 240, true, "Code of the resource whose English text is the term, from which the translation is taken.", null, null, null, null, "{res:fenladex_resource_code}", null, null, null, null, null, true));
    }

    /// <summary>
    /// Asks Translations.GetLanguageTranslations for the table of the language code "en".
    /// </summary>
    private static LanguageTranslations GetEnglishTranslations(GlobalState globalState, ExecutionOptions executionOptions)
    {
        return Translations.GetLanguageTranslations(globalState, executionOptions, "en");
    }

    private static IEnumerable<ISparseArray> EnumerateResultSetGlossary(GlobalState globalState, ExecutionOptions executionOptions, SparseArrayPool sparseArrayPool)
    {
        // Yields one row per glossary from GetGlossaries. Nothing runs until the caller
        // enumerates, and each row is built only when the caller asks for the next one.
        foreach (var columnMetadata in Globals.dms.Metadata.GetGlossaries())
        {
            // Resetting position for each glossary makes every row start at slot 0, in step with
            // the column positions.
            var position = 0;

            // Each row takes its own array from the pool, so yielded rows are separate objects.
            var outputArray = sparseArrayPool.Get();

            outputArray.SetValue(position++, columnMetadata.Code);
            outputArray.SetValue(position++, columnMetadata.Description);
            // DESCRIPTION receives the exported description as is; DESCRIPTION_I18N wraps it as
            // "{itrns:...}", in the same way as the definition columns.
            outputArray.SetValue(position++, "{itrns:" + columnMetadata.Description + "}");
            outputArray.SetValue(position++, columnMetadata.Language.Code);
            outputArray.SetValue(position++, columnMetadata.Copyright);
            outputArray.SetValue(position++, columnMetadata.Documentation);

            yield return outputArray;
        }
    }

    private static IEnumerable<ISparseArray> EnumerateResultSetDetailed(GlobalState globalState, ExecutionOptions executionOptions, SparseArrayPool sparseArrayPool)
    {
        foreach (var glossaryMetadata in Globals.dms.Metadata.GetGlossaries())
        {
            foreach (var termMetadata in glossaryMetadata.Terms)
            {
                // Picks the token for the term. Only a flag equal to true keeps the raw term; any
                // other value gives the resource form. For example, a ResourceTermCode of "T1"
                // gives "{res:T1}", while a language-independent term "SQL" stays "SQL".
                var term = $"{(termMetadata.LanguageIndependent == true ? termMetadata.Term : $"{{res:{termMetadata.ResourceTermCode}}}")}";

                // Picks the definition token by the same rule using ResourceDefinitionCode. The
                // result goes to DEFINITION as is and to DEFINITION_I18N wrapped in "{itrns:...}".
                var definition = $"{(termMetadata.LanguageIndependent == true ? termMetadata.Definition : $"{{res:{termMetadata.ResourceDefinitionCode}}}")}";

                // Take(1) runs the body at most once per term. Each term yields exactly one row
                // when GlossaryPresentCollection has any element and none when it is empty. The
                // element itself is not read.
                foreach (var presentation in Globals.dms.ServiceContext.GlossaryPresentCollection.Take(1))
                {
                    var outputArray = sparseArrayPool.Get();

                    var position2 = 0;

                    outputArray.SetValue(position2++, glossaryMetadata.Code);
                    // TERM always receives the raw term text, even for a language-dependent term.
                    // The localised form goes to the last slot.
                    outputArray.SetValue(position2++, termMetadata.Term);
                    outputArray.SetValue(position2++, definition);
                    outputArray.SetValue(position2++, "{itrns:" + definition + "}");
                    outputArray.SetValue(position2++, termMetadata.LanguageIndependent);
                    outputArray.SetValue(position2++, termMetadata.Documentation);
                    outputArray.SetValue(position2++, termMetadata.ResourceTermCode);
                    // Wraps the token chosen above, giving for example "{itrns:{res:T1}}" or
                    // "{itrns:SQL}". Doubled braces in the interpolated string are literal braces.
                    outputArray.SetValue(position2++, $"{{itrns:{term}}}");

                    yield return outputArray;
                }
            }
        }
    }

    /// <summary>
    /// Yields one row for each combination of glossary, term and matching presentation, so a term
    /// may appear once per language or not at all.
    /// </summary>
    private static IEnumerable<ISparseArray> EnumerateResultSetLanguage(GlobalState globalState, ExecutionOptions executionOptions, SparseArrayPool sparseArrayPool)
    {
        foreach (var glossaryMetadata in Globals.dms.Metadata.GetGlossaries())
        {
            foreach (var termMetadata in glossaryMetadata.Terms)
            {
                var term = $"{(termMetadata.LanguageIndependent == true ? termMetadata.Term : $"{{res:{termMetadata.ResourceTermCode}}}")}";

                // Keeps only presentations whose glossary code and term equal this glossary's code
                // and this term. A term with no match produces no row, and several matches produce
                // one row each, distinguished by LanguageCode.
                foreach (var presentation in Globals.dms.ServiceContext.GlossaryPresentCollection.Where(p => p.Glossary.Code == glossaryMetadata.Code && p.Term == termMetadata.Term))
                {
                    var outputArray = sparseArrayPool.Get();

                    var position2 = 0;

                    outputArray.SetValue(position2++, glossaryMetadata.Code);
                    outputArray.SetValue(position2++, termMetadata.Term);
                    outputArray.SetValue(position2++, presentation.LanguageCode);
                    // TRANSLATION gets the same token for every language row of a term. The
                    // language of a row is carried only by LANGUAGE_CODE in slot 2.
                    outputArray.SetValue(position2++, "{itrns:" + term + "}");
                    outputArray.SetValue(position2++, termMetadata.ResourceTermCode);

                    yield return outputArray;
                }
            }
        }
    }
}
