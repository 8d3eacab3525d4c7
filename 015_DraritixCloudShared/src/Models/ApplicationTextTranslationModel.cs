using System;
using System.Text.Json.Serialization;
using Draritix.Basics;
using Draritix.Data;
using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// A text of a row of an application in the store in one language: the description of a
/// requirement or the caption of a medium.
/// </summary>
[JsonDocumentationAttribute("A text of a row of an application in the store in one language: the description of a requirement or the caption of a medium.",
    Title = "Application text translation",
    AvailableSince = "27.1")]
public class ApplicationTextTranslationModel
{
    /// <summary>
    /// Unique ID of the row, assigned on insert.
    /// </summary>
    [JsonDocumentation(
        "Unique ID of the row, assigned on insert.",
        AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("id")]
    [JsonProperty("Id")]
    [JsonPropertyName("Id")]
    public long? Id
    {
        // This is null until the row is inserted. Uid is the identifier that stays the same
        // outside the database.
        get;
        set;
    }

    /// <summary>
    /// Unique identifier of the translation.
    /// </summary>
    [JsonDocumentation(
        "Unique identifier of the translation.",
        AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("uid")]
    [JsonProperty("Uid")]
    [JsonPropertyName("Uid")]
    public Guid Uid
    {
        get;
        set;
    }

    /// <summary>
    /// Unique identifier of the application.
    /// </summary>
    [JsonDocumentation(
        "Unique identifier of the application.",
        AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("app_uid")]
    [JsonProperty("ApplicationUid")]
    [JsonPropertyName("ApplicationUid")]
    public Guid ApplicationUid
    {
        get;
        set;
    }

    /// <summary>
    /// Kind of what is translated: APPLICATION, REQUIREMENT or MEDIUM.
    /// </summary>
    [JsonDocumentation(
        "Kind of what is translated: APPLICATION, REQUIREMENT or MEDIUM.",
        AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("subject_kind")]
    [JsonProperty("SubjectKind")]
    [JsonPropertyName("SubjectKind")]
    public string SubjectKind
    {
        // Together with SubjectUid, this picks out what the text belongs to. The same uid under
        // another kind is another subject.
        get;
        set;
    }

    /// <summary>
    /// Unique identifier of what is translated: the application, requirement or medium.
    /// </summary>
    [JsonDocumentation(
        "Unique identifier of what is translated: the application, requirement or medium.",
        AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("subject_uid")]
    [JsonProperty("SubjectUid")]
    [JsonPropertyName("SubjectUid")]
    public Guid SubjectUid
    {
        // Read this only with SubjectKind. For APPLICATION it is the application; for the others
        // it is the requirement or medium.
        get;
        set;
    }

    /// <summary>
    /// Field translated, one of ApplicationTextFieldCodes, such as NAME or CAPTION.
    /// </summary>
    [JsonDocumentation(
        "Field translated, one of ApplicationTextFieldCodes, such as NAME or CAPTION.",
        AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("field_code")]
    [JsonProperty("FieldCode")]
    [JsonPropertyName("FieldCode")]
    public string FieldCode
    {
        // This is compared with the codes as they stand, so its case has to match them.
        get;
        set;
    }

    /// <summary>
    /// ISO 639-1 language, such as nl.
    /// </summary>
    [JsonDocumentation(
        "ISO 639-1 language, such as nl.",
        AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("language_code")]
    [JsonProperty("LanguageCode")]
    [JsonPropertyName("LanguageCode")]
    public string LanguageCode
    {
        // UidOf lowercases the language, so keep language codes in lower case to match the
        // translations built from it.
        get;
        set;
    }

    /// <summary>
    /// The description of the requirement or the caption of the medium in the language.
    /// </summary>
    [JsonDocumentation(
        "The description of the requirement or the caption of the medium in the language.",
        AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("text")]
    [JsonProperty("Text")]
    [JsonPropertyName("Text")]
    public string Text
    {
        // This is the text in one language only. Where it is missing, the caller decides the
        // fallback, as Descriptions does for requirements.
        get;
        set;
    }

    /// <summary>
    /// Full name of the .NET type of this object, which tells a reader what shape the JSON has.
    /// </summary>
    [JsonDocumentation(
        "Full name of the .NET type of this object, which tells a reader what shape the JSON has.",
        AvailableSince = "27.1")]
    [JsonProperty(nameof(MetadataType))]
    [JsonPropertyName(nameof(MetadataType))]
    public string MetadataType { get; } = typeof(ApplicationTextTranslationModel).FullName;
}
