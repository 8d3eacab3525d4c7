using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Draritix.Basics;

/// <summary>
/// The content of the translation files of Draritix.Basics.
/// </summary>
[JsonDocumentation("The JSON file format of a translation file: leading and trailing comments, and the key-to-translated-text map.",
    Title = "Translations File Format",
    AvailableSince = "24.0")]
public class TranslationsFileFormat
{
    /// <summary>
    /// The start comment.
    /// </summary>
    [JsonDocumentation("Comments at the start of the translation file.",
        AvailableSince = "24.0")]
    [JsonPropertyName("startcomments")]
    [Newtonsoft.Json.JsonProperty("startcomments")]
    public string StartComments { get; set; }

    /// <summary>
    /// The end comment.
    /// </summary>
    [JsonDocumentation("Comments at the end of the translation file.",
        AvailableSince = "24.0")]
    [JsonPropertyName("endcomments")]
    [Newtonsoft.Json.JsonProperty("endcomments")]
    public string EndComments { get; set; }

    /// <summary>
    /// The translations.
    /// </summary>
    [JsonDocumentation("Map of translation keys to their translated text.",
        AvailableSince = "24.0")]
    [JsonPropertyName("translations")]
    [Newtonsoft.Json.JsonProperty("translations")]
    public Dictionary<string, string> Translations { get; set; }

    /// <summary>
    /// The glossaries of the application.
    /// Absent in translation files which were generated before glossaries were exported.
    /// </summary>
    [JsonDocumentation("The glossaries of the application. Absent in files generated before glossaries were exported.",
        AvailableSince = "27.0")]
    [JsonPropertyName("glossaries")]
    public List<TranslationsFileGlossary> Glossaries { get; set; }

    /// <summary>
    /// The terms of the glossaries, with their translation into the language of the file.
    /// Absent in translation files which were generated before glossaries were exported.
    /// </summary>
    [JsonDocumentation("The terms of the glossaries, with their translation into the language of the file. Absent in files generated before glossaries were exported.",
        AvailableSince = "27.0")]
    [JsonPropertyName("glossaryterms")]
    public List<TranslationsFileGlossaryTerm> GlossaryTerms { get; set; }
}
