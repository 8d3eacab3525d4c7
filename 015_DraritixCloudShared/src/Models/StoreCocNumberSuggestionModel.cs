using Draritix.Basics;

using Newtonsoft.Json;

using System.Text.Json.Serialization;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// The Chamber of Commerce number of the Exact Online division at first use of the app store, kept as a suggestion
/// for linking the organisation.
/// </summary>
/// <since>27.1</since>
[JsonDocumentation("The Chamber of Commerce number of the Exact Online division at first use of the app store, kept as a suggestion for linking the organisation.", Title = "Store CoC number suggestion", AvailableSince = "27.1")]
public class StoreCocNumberSuggestionModel
{
    /// <summary>
    /// Chamber of Commerce number of the division.
    /// </summary>
    /// <since>27.1</since>
    [JsonDocumentation("Chamber of Commerce number of the division.", Example = "12345678", AvailableSince = "27.1")]
    [JsonProperty(propertyName: "CocNumber")]
    [JsonPropertyName(name: "CocNumber")]
    public string CocNumber { get; set; }

    /// <summary>
    /// Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.StoreCocNumberSuggestionModel, which tells a reader what shape the JSON has.
    /// </summary>
    [JsonProperty(propertyName: "MetadataType")]
    [JsonPropertyName("MetadataType")]
    [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.StoreCocNumberSuggestionModel, which tells a reader what shape the JSON has.", AvailableSince = "27.1")]
    public string MetadataType { get; } = typeof(StoreCocNumberSuggestionModel).FullName;
}
