using Draritix.Basics;
using Draritix.Data;

using Newtonsoft.Json;

using System;

using System.Text.Json.Serialization;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// A category an application is listed under in the app store.
/// </summary>
/// <since>27.1</since>
[JsonDocumentation("A category an application is listed under in the app store.", Title = "Application category", AvailableSince = "27.1")]
public class ApplicationCategoryModel
{
    /// <summary>
    /// Unique identifier of the listing under the category; empty for a new one.
    /// </summary>
    /// <since>27.1</since>
    [JsonDocumentation("Unique identifier of the listing under the category; empty for a new one.", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("uid")]
    [JsonProperty(propertyName: "Uid")]
    [JsonPropertyName(name: "Uid")]
    public Guid Uid { get; set; }

    /// <summary>
    /// Unique identifier of the application.
    /// </summary>
    /// <since>27.1</since>
    [JsonDocumentation("Unique identifier of the application.", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("app_uid")]
    [JsonProperty(propertyName: "ApplicationUid")]
    [JsonPropertyName(name: "ApplicationUid")]
    public Guid ApplicationUid { get; set; }

    /// <summary>
    /// Unique identifier of the category in cs_store_categories.
    /// </summary>
    /// <since>27.1</since>
    [JsonDocumentation("Unique identifier of the category in cs_store_categories.", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("scy_uid")]
    [JsonProperty(propertyName: "CategoryUid")]
    [JsonPropertyName(name: "CategoryUid")]
    public Guid CategoryUid { get; set; }

    /// <summary>
    /// Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.ApplicationCategoryModel, which tells a reader what shape the JSON has.
    /// </summary>
    [JsonProperty(propertyName: "MetadataType")]
    [JsonPropertyName("MetadataType")]
    [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.ApplicationCategoryModel, which tells a reader what shape the JSON has.", AvailableSince = "27.1")]
    public string MetadataType { get; } = typeof(ApplicationCategoryModel).FullName;
}
