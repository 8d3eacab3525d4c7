using System.Text.Json.Serialization;

namespace Draritix.Basics;

/// <summary>
/// A glossary of the application: a named list of terms which are to be translated
/// in exactly the same way everywhere.
/// </summary>
[JsonDocumentation("A glossary of the application: a named list of terms which are to be translated in the same way everywhere.",
    Title = "Translations File Glossary",
    AvailableSince = "27.0")]
public class TranslationsFileGlossary
{
    /// <summary>
    /// The code of the glossary, unique within the application.
    /// </summary>
    [JsonDocumentation("Code of the glossary, unique within the application.",
        AvailableSince = "27.0")]
    [JsonPropertyName("code")]
    public string Code { get; set; }

    /// <summary>
    /// The description of the glossary.
    /// May be stored as a resource reference, which is resolved when the glossary is shown.
    /// </summary>
    [JsonDocumentation("Description of the glossary. May hold resource references, which are resolved when shown.",
        AvailableSince = "27.0")]
    [JsonPropertyName("description")]
    public string Description { get; set; }

    /// <summary>
    /// The code of the language in which the terms of the glossary are written.
    /// The language of the application when the glossary names none.
    /// </summary>
    [JsonDocumentation("Code of the language in which the terms of the glossary are written; the language of the application when the glossary names none.",
        AvailableSince = "27.0")]
    [JsonPropertyName("language")]
    public string Language { get; set; }

    /// <summary>
    /// The copyright statement of the glossary, when it was taken over from a third party.
    /// </summary>
    [JsonDocumentation("Copyright statement of the glossary, when it was taken over from a third party.",
        AvailableSince = "27.0")]
    [JsonPropertyName("copyright")]
    public string Copyright { get; set; }

    /// <summary>
    /// Longer documentation of the glossary.
    /// </summary>
    [JsonDocumentation("Longer documentation of the glossary.",
        AvailableSince = "27.0")]
    [JsonPropertyName("documentation")]
    public string Documentation { get; set; }
}
