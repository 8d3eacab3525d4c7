using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Serialization;
using Draritix.Basics;
using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// The store texts of an application in one language, by field; the fields of the application are
/// the fallback for a language or field without a text.
/// </summary>
[JsonDocumentationAttribute("The store texts of an application in one language, by field; the fields of the application are the fallback for a language or field without a text.",
    Title = "Application translation",
    AvailableSince = "27.1")]
public class ApplicationTranslationModel
{
    /// <summary>
    /// Unique identifier of the translation, the same for an application and language at every read; empty for a new one.
    /// </summary>
    [JsonDocumentation(
        "Unique identifier of the translation, the same for an application and language at every read; empty for a new one.",
        AvailableSince = "27.1")]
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
    [JsonProperty("ApplicationUid")]
    [JsonPropertyName("ApplicationUid")]
    public Guid ApplicationUid
    {
        get;
        set;
    }

    /// <summary>
    /// ISO 639-1 code of the language, such as nl.
    /// </summary>
    [JsonDocumentation(
        "ISO 639-1 code of the language, such as nl.",
        AvailableSince = "27.1")]
    [JsonProperty("LanguageCode")]
    [JsonPropertyName("LanguageCode")]
    public string LanguageCode
    {
        get;
        set;
    }

    /// <summary>
    /// The texts in the language by field code, such as NAME, TAGLINE, DESCRIPTION or
    /// DATA_LOCATION; a field without a text takes that of the application.
    /// </summary>
    [JsonDocumentation(
        "The texts in the language by field code, such as NAME, TAGLINE, DESCRIPTION or DATA_LOCATION; a field without a text takes that of the application.",
        AvailableSince = "27.1")]
    [JsonProperty("Texts")]
    [JsonPropertyName("Texts")]
    public Dictionary<string, string> Texts { get; set; } = new(StringComparer.Ordinal);

    /// <summary>
    /// The text of a field in the language, nothing where there is none.
    /// </summary>
    /// <param name="fieldCode">Field code.</param>
    /// <returns>Text or nothing.</returns>
    public string? Text(string fieldCode)
    {
        // A text that is missing, empty or only white space all give null, so the caller falls
        // back to the field of the application. The lookup is ordinal, so "name" does not find
        // "NAME".
        return
            Texts.TryGetValue(fieldCode, out string? text) &&
            !string.IsNullOrWhiteSpace(text)
                ? text
                : null;
    }

    /// <summary>
    /// Unique identifier of the translation for an application and language, the same at every
    /// read and write, so that the administration edits the row of a translation.
    /// </summary>
    /// <param name="applicationUid">Identifier of the application.</param>
    /// <param name="languageCode">Language code.</param>
    /// <returns>Identifier of the translation.</returns>
    public static Guid UidOf(Guid applicationUid, string languageCode)
    {
        // The text hashed is the application uid in "D" form, then a slash, then the language in
        // lower case, such as "<uid>/nl". MD5 gives 16 bytes, the size a Guid takes. This makes
        // "NL" and "nl" give the same identifier. Any change to this string changes the identifier
        // of every translation. A null language code throws here.
        return new Guid(MD5.HashData(Encoding.UTF8.GetBytes(
            $"{applicationUid:D}/{languageCode.ToLowerInvariant()}")));
    }

    /// <summary>
    /// Full name of the .NET type of this object,
    /// <c>Draritix.Cloud.Shared.Models.ApplicationTranslationModel</c>, which tells a reader what shape the JSON has.
    /// </summary>
    [JsonDocumentation(
        "Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.ApplicationTranslationModel, which tells a reader what shape the JSON has.",
        AvailableSince = "27.1")]
    [JsonProperty(nameof(MetadataType))]
    [JsonPropertyName(nameof(MetadataType))]
    public string MetadataType { get; } = typeof(ApplicationTranslationModel).FullName;
}
