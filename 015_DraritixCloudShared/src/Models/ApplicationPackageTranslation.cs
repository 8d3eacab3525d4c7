using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

using Draritix.Basics;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// The store texts of the application in one language; a text left out shows the one of the
/// application.
/// </summary>
[JsonDocumentation(
        Title = "Translation",
        AvailableSince = VersionAttribute.Vs271)]
public class ApplicationPackageTranslation
{
    /// <summary>
    /// ISO 639-1 two-letter code of the language, such as nl or en, determined by the key of this
    /// entry: the property itself is not read from the file.
    /// </summary>
    [JsonIgnore]
    public string LanguageCode { get; set; }

    /// <summary>
    /// Name of the application in the language, at most 250 characters.
    /// </summary>
    [JsonPropertyName("name")]
    [JsonDocumentation(
            Required = true,
            MinLength = 1,
            MaxLength = 250,
            AvailableSince = VersionAttribute.Vs271)]
    public string Name { get; set; }

    /// <summary>
    /// Tagline in the language, at most 140 characters.
    /// </summary>
    [JsonPropertyName("tagline")]
    [JsonDocumentation(
            MaxLength = 140,
            AvailableSince = VersionAttribute.Vs271)]
    public string Tagline { get; set; }

    /// <summary>
    /// Description in the language, in Markdown, at most 4,000 characters.
    /// </summary>
    [JsonPropertyName("description")]
    [JsonDocumentation(
            MaxLength = 4_000,
            ExclusiveWith = "descriptionFile",
            AvailableSince = VersionAttribute.Vs271)]
    public string Description { get; set; }

    /// <summary>
    /// Path of the description in the ZIP package. Only in a ZIP package; read when the field
    /// itself is absent.
    /// </summary>
    [JsonPropertyName("descriptionFile")]
    [JsonDocumentation(
            Example = "texts/nl/description.md",
            Pattern = """^(?![/])(?!.*[\\:])(?!.*(^|/)\.{1,2}(/|$))(?!.*//)[^\u0000-\u001F]+$""",
            MaxLength = 400,
            AvailableSince = VersionAttribute.Vs271)]
    public string DescriptionFile { get; set; }

    /// <summary>
    /// Price text in the language; left out takes that of the application.
    /// </summary>
    [JsonPropertyName("pricingModel")]
    [JsonDocumentation(
            MaxLength = 4_000,
            AvailableSince = VersionAttribute.Vs271)]
    public string PricingModel { get; set; }

    /// <summary>
    /// What the application reads and writes, in the language; left out takes that of the
    /// application.
    /// </summary>
    [JsonPropertyName("dataUsageDescription")]
    [JsonDocumentation(
            MaxLength = 4_000,
            AvailableSince = VersionAttribute.Vs271)]
    public string DataUsageDescription { get; set; }

    /// <summary>
    /// Where the app database runs, in the language, such as Nederland; left out takes that of the
    /// application.
    /// </summary>
    [JsonPropertyName("dataLocation")]
    [JsonDocumentation(
            MaxLength = 100,
            AvailableSince = VersionAttribute.Vs271)]
    public string DataLocation { get; set; }
}
