/*
 * Picks glossary term text, trims translations and returns the provider's stored glossary.
 */
using Draritix.Basics;
using Draritix.Data.Providers;

namespace Draritix.Data;

public partial class DataDictionaryProvider : GenericServiceDataProvider
{
    private static string GetGlossaryTermText(TranslationsFileGlossaryTerm term,TranslationsFileGlossaryTerm translation)
    {
        // Language-dependent terms use the translation, null when none exists;
        // language-independent terms keep their own text.
        if (!term.LanguageIndependent)
        {
            return translation?.Translation;
        }

        return term.Term;
    }
    
    private static string GetTrimmedTranslation(GlobalState owner,ExecutionOptions executionOptions,string text)
    {
        // Null or empty text yields null without calling the translator.
        if (!string.IsNullOrEmpty(text))
        {
            return ((ITranslator)Helpers.Translations).GetTranslation(owner,executionOptions,text)?.Trim();
        }

        return null;
    }
    
    public override ProviderGlossary GetGlossary(GlobalState owner,ExecutionOptions executionOptions)
    {
        // Ignores owner and options.
        return DataDictionaryGlossary;
    }
}
