using System.Text.Json.Serialization;

namespace Draritix.Basics;

/// <summary>
/// A term of a glossary, with its translation into the language of the translation file.
/// </summary>
[JsonDocumentation("A term of a glossary, with its translation into the language of the translation file.",
    Title = "Translations File Glossary Term",
    AvailableSince = "27.0")]
public class TranslationsFileGlossaryTerm
{
    /// <summary>
    /// The code of the glossary the term belongs to.
    /// </summary>
    [JsonDocumentation("Code of the glossary the term belongs to.",
        AvailableSince = "27.0")]
    [JsonPropertyName("glossary")]
    public string Glossary { get; set; }

    /// <summary>
    /// The term itself, unique within its glossary.
    /// </summary>
    [JsonDocumentation("The word or phrase itself, unique within its glossary.",
        AvailableSince = "27.0")]
    [JsonPropertyName("term")]
    public string Term { get; set; }

    /// <summary>
    /// What the term means.
    /// May be stored as a resource reference, which is resolved when the term is shown.
    /// </summary>
    [JsonDocumentation("What the term means. May hold resource references, which are resolved when shown.",
        AvailableSince = "27.0")]
    [JsonPropertyName("definition")]
    public string Definition { get; set; }

    /// <summary>
    /// Whether the term is the same in every language, and therefore is not to be translated.
    /// </summary>
    [JsonDocumentation("Whether the term is the same in every language and is not to be translated.",
        AvailableSince = "27.0")]
    [JsonPropertyName("languageindependent")]
    public bool LanguageIndependent { get; set; }

    /// <summary>
    /// Longer documentation of the term.
    /// </summary>
    [JsonDocumentation("Longer documentation of the term.",
        AvailableSince = "27.0")]
    [JsonPropertyName("documentation")]
    public string Documentation { get; set; }

    /// <summary>
    /// The code of the resource whose English text is the term,
    /// and from which the translation at <see cref="Translation"/> was taken.
    /// Absent when no resource carries the term.
    /// </summary>
    [JsonDocumentation("Code of the resource whose English text is the term and from which the translation is taken; absent when no resource carries the term.",
        AvailableSince = "27.0")]
    [JsonPropertyName("resource")]
    public string Resource { get; set; }

    /// <summary>
    /// The reviewed translation of the term into the language of the translation file.
    /// Absent when no translation for the term is known.
    /// </summary>
    [JsonDocumentation("Reviewed translation of the term into the language of the translation file; absent when none is known.",
        AvailableSince = "27.0")]
    [JsonPropertyName("translation")]
    public string Translation { get; set; }
}
