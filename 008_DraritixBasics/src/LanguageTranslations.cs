namespace Draritix.Basics;

/// <summary>
/// The translations of one language as read from a translations text: the values of its hash line
/// and the translations and glossaries of its JSON part.
/// </summary>
public sealed class LanguageTranslations
{
    /// <summary>
    /// Construct empty translations.
    /// </summary>
    public LanguageTranslations(GlobalState owner, ExecutionOptions executionOptions)
    {
    }

    /// <summary>
    /// Code of the language (ISO-2).
    /// </summary>
    public string LanguageCode { get; set; }

    /// <summary>
    /// Highest transaction number of the translations, when supplied.
    /// </summary>
    public long? HighestTransactionNumber { get; set; }

    /// <summary>
    /// Number of translations according to the hash line.
    /// </summary>
    public long? AllTranslationsCount { get; set; }

    /// <summary>
    /// When the translations were generated.
    /// </summary>
    public DateTime? GenerationTimestampUtc { get; set; }

    /// <summary>
    /// The hash line of the translations text.
    /// </summary>
    public string HashLine { get; set; }

    /// <summary>
    /// Translations by key.
    /// </summary>
    public Dictionary<string, string> Translations { get; set; }

    /// <summary>
    /// Number of translations loaded.
    /// </summary>
    public int TranslationsCount => Translations?.Count ?? 0;

    /// <summary>
    /// Glossaries of the translations.
    /// </summary>
    public List<TranslationsFileGlossary> Glossaries { get; set; }

    /// <summary>
    /// Glossary terms of the translations.
    /// </summary>
    public List<TranslationsFileGlossaryTerm> GlossaryTerms { get; set; }

    /// <summary>
    /// The full translations text the translations were read from.
    /// </summary>
    public string TranslationsTextSource { get; private set; }

    /// <summary>
    /// Position in <see cref="TranslationsTextSource"/> where the JSON with the translations starts.
    /// </summary>
    public int TranslationsTextStart { get; private set; }

    /// <summary>
    /// The JSON with the translations, as read; null when the translations were not read from a text.
    /// </summary>
    public string TranslationsText => TranslationsTextSource?.Substring(TranslationsTextStart);

    /// <summary>
    /// Empties the translations, the glossaries and the text they were read from, so that none is
    /// found any longer.
    /// </summary>
    public void Clear()
    {
        Translations?.Clear();
        Glossaries?.Clear();
        GlossaryTerms?.Clear();
        AllTranslationsCount = 0;
        SetTranslationsTextSource(null, 0);
    }

    /// <summary>
    /// Keeps the text the translations were read from and where their JSON starts in it.
    /// </summary>
    public void SetTranslationsTextSource(string text, int start)
    {
        TranslationsTextSource = text;
        TranslationsTextStart = start;
    }
}
