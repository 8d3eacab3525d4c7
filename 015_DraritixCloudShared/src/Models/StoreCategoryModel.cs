using Draritix.Basics;
using Draritix.Data;

using Newtonsoft.Json;

using System;

using System.Text.Json.Serialization;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// A category of the app store, seeded by Draritix; its name comes from the resource texts by its code.
/// </summary>
/// <since>27.1</since>
[JsonDocumentation("A category of the app store, seeded by Draritix; its name comes from the resource texts by its code.", Title = "Store category", AvailableSince = "27.1")]
public class StoreCategoryModel
{
    /// <summary>
    /// Unique identifier of the category.
    /// </summary>
    /// <since>27.1</since>
    [JsonDocumentation("Unique identifier of the category.", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("uid")]
    [JsonProperty(propertyName: "Uid")]
    [JsonPropertyName(name: "Uid")]
    public Guid Uid { get; set; }

    /// <summary>
    /// Unique code of the category, such as finance.
    /// </summary>
    /// <since>27.1</since>
    [JsonDocumentation("Unique code of the category, such as finance.", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("code")]
    [JsonProperty(propertyName: "Code")]
    [JsonPropertyName(name: "Code")]
    public string Code { get; set; }

    /// <summary>
    /// Order in the category filter of the store.
    /// </summary>
    /// <since>27.1</since>
    [JsonDocumentation("Order in the category filter of the store.", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("sorting_order")]
    [JsonProperty(propertyName: "SortingOrder")]
    [JsonPropertyName(name: "SortingOrder")]
    public long? SortingOrder { get; set; }

    /// <summary>
    /// Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.StoreCategoryModel, which tells a reader what shape the JSON has.
    /// </summary>
    [JsonProperty(propertyName: "MetadataType")]
    [JsonPropertyName("MetadataType")]
    [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.StoreCategoryModel, which tells a reader what shape the JSON has.", AvailableSince = "27.1")]
    public string MetadataType { get; } = typeof(StoreCategoryModel).FullName;
}
