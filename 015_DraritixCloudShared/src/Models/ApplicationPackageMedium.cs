using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

using Draritix.Basics;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// A screenshot or video on the store page of the application.
/// </summary>
[JsonDocumentation(
        Title = "Medium",
        AvailableSince = VersionAttribute.Vs271)]
public class ApplicationPackageMedium
{
    /// <summary>
    /// Whether the medium is a screenshot or a video, matched ignoring case: screenshot or video.
    /// </summary>
    [JsonPropertyName("kind")]
    [JsonDocumentation(
            Required = true,
            Example = "screenshot",
            AllowedValues =
            [
                    "screenshot",
                    "video"
            ],
            IgnoreCase = true,
            AvailableSince = VersionAttribute.Vs271)]
    public string Kind { get; set; }

    /// <summary>
    /// The image or video file.
    /// </summary>
    [JsonPropertyName("asset")]
    [JsonDocumentation(
            Required = true,
            AvailableSince = VersionAttribute.Vs271)]
    public ApplicationPackageAsset Asset { get; set; }

    /// <summary>
    /// Caption under the medium, at most 240 characters.
    /// </summary>
    [JsonPropertyName("caption")]
    [JsonDocumentation(
            MaxLength = 240,
            AvailableSince = VersionAttribute.Vs271)]
    public string Caption { get; set; }

    /// <summary>
    /// ISO 639-1 code of the language for which the medium shows; left out for every language.
    /// </summary>
    [JsonPropertyName("languageCode")]
    [JsonDocumentation(
            Example = "nl",
            Pattern = "^[a-z]{2}$",
            AvailableSince = VersionAttribute.Vs271)]
    public string LanguageCode { get; set; }

    /// <summary>
    /// Order of the medium on the store page, from low to high.
    /// </summary>
    [JsonPropertyName("sortingOrder")]
    [JsonDocumentation(
            Example = "10",
            Minimum = 0,
            AvailableSince = VersionAttribute.Vs271)]
    public long? SortingOrder { get; set; }

    /// <summary>
    /// Caption per ISO 639-1 language code; a language left out shows the caption.
    /// </summary>
    [JsonPropertyName("captions")]
    [JsonDocumentation(
            KeyPattern = "^[a-z]{2}$",
            MaxLength = 240,
            AvailableSince = VersionAttribute.Vs271)]
    public Dictionary<string, string> Captions { get; set; }
}
