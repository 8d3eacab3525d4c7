using System.Collections.Generic;
using System.Text.Json.Serialization;
using Draritix.Basics;
using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// Everything the detail page of an application in the app store shows: the application, what it
/// needs, its texts per language and its media.
/// </summary>
[JsonDocumentationAttribute("Everything the detail page of an application in the app store shows: the application, what it needs, its texts per language and its media.",
    Title = "Store application detail",
    AvailableSince = "27.1")]
public class StoreApplicationDetailModel
{
    /// <summary>
    /// Full name of the .NET type of this object,
    /// <c>Draritix.Cloud.Shared.Models.StoreApplicationDetailModel</c>, which tells a reader what shape the JSON has.
    /// </summary>
    [JsonDocumentation(
        "Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.StoreApplicationDetailModel, which tells a reader what shape the JSON has.",
        AvailableSince = "27.1")]
    [JsonProperty(nameof(MetadataType))]
    [JsonPropertyName(nameof(MetadataType))]
    public string MetadataType { get; } = typeof(StoreApplicationDetailModel).FullName;

    /// <summary>
    /// The application.
    /// </summary>
    [JsonDocumentation(
        "The application.",
        AvailableSince = "27.1")]
    [JsonProperty("Application")]
    [JsonPropertyName("Application")]
    public StoreApplicationModel Application { get; set; } = new();

    /// <summary>
    /// The data containers the application needs, in their order.
    /// </summary>
    [JsonDocumentation(
        "The data containers the application needs, in their order.",
        AvailableSince = "27.1")]
    [JsonProperty("Requirements")]
    [JsonPropertyName("Requirements")]
    public List<ApplicationRequirementModel> Requirements { get; set; } = [];

    /// <summary>
    /// The store texts per language.
    /// </summary>
    [JsonDocumentation(
        "The store texts per language.",
        AvailableSince = "27.1")]
    [JsonProperty("Translations")]
    [JsonPropertyName("Translations")]
    public List<ApplicationTranslationModel> Translations { get; set; } = [];

    /// <summary>
    /// The screenshots and videos, in their order.
    /// </summary>
    [JsonDocumentation(
        "The screenshots and videos, in their order.",
        AvailableSince = "27.1")]
    [JsonProperty("Media")]
    [JsonPropertyName("Media")]
    public List<ApplicationMediumModel> Media { get; set; } = [];
}
