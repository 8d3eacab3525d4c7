using System;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using Draritix.Basics;
using Draritix.Data;
using Newtonsoft.Json;
using JsonPropertyAttribute = Newtonsoft.Json.JsonPropertyAttribute;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// A programming or markup language available for an application module, with its MIME content
/// type.
/// </summary>
[JsonDocumentation(
        Title = "Module Language",
        AvailableSince = VersionAttribute.Vs220
        )]
public class ModuleLanguageModel
{
    /// <summary>
    /// Unique identifier of this module language.
    /// </summary>
    [ObtaRelbaseColumnName("uid")]
    [JsonDocumentation(
            Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301",
            AvailableSince = VersionAttribute.Vs220)]
    [JsonProperty("Uid")]
    [JsonPropertyName("Uid")]
    public Guid Uid { get; set; }

    /// <summary>
    /// Code of this module language.
    /// </summary>
    [ObtaRelbaseColumnName("code")]
    [JsonDocumentation(
            Example = "SQL", AvailableSince = VersionAttribute.Vs220)]
    [JsonProperty("Code")]
    [JsonPropertyName("Code")]
    public string Code { get; set; }

    /// <summary>
    /// Human-readable name of this module language.
    /// </summary>
    [ObtaRelbaseColumnName("name")]
    [JsonDocumentation(
            Example = "Draritix SQL",
            AvailableSince = VersionAttribute.Vs220)]
    [JsonProperty("Name")]
    [JsonPropertyName("Name")]
    public string Name { get; set; }

    /// <summary>
    /// Description of this module language.
    /// </summary>
    [ObtaRelbaseColumnName("description")]
    [JsonDocumentation(
            AvailableSince = VersionAttribute.Vs220)]
    [JsonProperty("Description")]
    [JsonPropertyName("Description")]
    public string Description { get; set; }

    /// <summary>
    /// MIME content type of source code written in this module language.
    /// </summary>
    [ObtaRelbaseColumnName("mime_content_type")]
    [JsonDocumentation(
            Example = "text/x-sql",
            AvailableSince = VersionAttribute.Vs220)]
    [JsonProperty("MimeContentType")]
    [JsonPropertyName("MimeContentType")]
    public string MimeContentType { get; set; }

    /// <summary>
    /// Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.ModuleLanguageModel,
    /// which tells a reader what shape the JSON has.
    /// </summary>
    [JsonDocumentation(
            Example = "Draritix.Cloud.Shared.Models.ModuleLanguageModel",
            AvailableSince = VersionAttribute.Vs240
            )]
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(ModuleLanguageModel).FullName;
}
