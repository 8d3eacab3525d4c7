using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using Draritix.Basics;
using Draritix.Data;
using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// A data container an application of the app store needs from the user organisation.
/// </summary>
[JsonDocumentationAttribute("A data container an application of the app store needs from the user organisation.",
    Title = "Application requirement",
    AvailableSince = "27.1")]
public class ApplicationRequirementModel
{
    /// <summary>
    /// Identifier of the requirement.
    /// </summary>
    [JsonDocumentation(
        "Identifier of the requirement.",
        AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("id")]
    [JsonProperty("Id")]
    [JsonPropertyName("Id")]
    public long? Id
    {
        // This is null until the row has a database ID.
        get;
        set;
    }

    /// <summary>
    /// Unique identifier of the requirement.
    /// </summary>
    [JsonDocumentation(
        "Unique identifier of the requirement.",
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
    /// Alias the module code uses for the data container, such as eol.
    /// </summary>
    [JsonDocumentation(
        "Alias the module code uses for the data container, such as eol.",
        AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("alias")]
    [JsonProperty("Alias")]
    [JsonPropertyName("Alias")]
    public string Alias
    {
        // This is a non-nullable string without an initializer, so it is null until it is set or
        // read.
        get;
        set;
    }

    /// <summary>
    /// Connector code the data container must have, such as ExactOnlineAll.
    /// </summary>
    [JsonDocumentation(
        "Connector code the data container must have, such as ExactOnlineAll.",
        AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("provider")]
    [JsonProperty("Provider")]
    [JsonPropertyName("Provider")]
    public string? Provider
    {
        // This may be null, unlike the other texts of the requirement.
        get;
        set;
    }

    /// <summary>
    /// Whether the application opens only once the requirement is bound.
    /// </summary>
    [JsonDocumentation(
        "Whether the application opens only once the requirement is bound.",
        AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("mandatory_flag")]
    [JsonProperty("Mandatory")]
    [JsonPropertyName("Mandatory")]
    public bool Mandatory
    {
        // The initializer makes a requirement mandatory unless false is set. A JSON object without
        // Mandatory keeps true under both serializers.
        get;
        set;
    } = true;

    /// <summary>
    /// Why the application needs it, shown before install.
    /// </summary>
    [JsonDocumentation(
        "Why the application needs it, shown before install.",
        AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("description")]
    [JsonProperty("Description")]
    [JsonPropertyName("Description")]
    public string Description
    {
        get;
        set;
    }

    /// <summary>
    /// Order on the detail page and when binding.
    /// </summary>
    [JsonDocumentation(
        "Order on the detail page and when binding.",
        AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("sorting_order")]
    [JsonProperty("SortingOrder")]
    [JsonPropertyName("SortingOrder")]
    public long? SortingOrder
    {
        // This is nullable, so a requirement may have no place in the order.
        get;
        set;
    }

    /// <summary>
    /// Description of the requirement per ISO 639-1 language; a language without one shows the
    /// description of the requirement. Kept in <c>cs_application_text_translations</c>.
    /// </summary>
    [JsonDocumentation(
        "Description of the requirement per ISO 639-1 language; a language without one shows the description of the requirement. Kept in cs_application_text_translations.",
        AvailableSince = "27.1")]
    [JsonProperty("Descriptions")]
    [JsonPropertyName("Descriptions")]
    public Dictionary<string, string> Descriptions
    {
        // This has no column name, so it is not read from the requirement row. It has no
        // initializer and stays null until it is filled.
        get;
        set;
    }

    /// <summary>
    /// Full name of the .NET type of this object,
    /// <c>Draritix.Cloud.Shared.Models.ApplicationRequirementModel</c>, which tells a reader what shape the JSON has.
    /// </summary>
    [JsonDocumentation(
        "Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.ApplicationRequirementModel, which tells a reader what shape the JSON has.",
        AvailableSince = "27.1")]
    [JsonProperty(nameof(MetadataType))]
    [JsonPropertyName(nameof(MetadataType))]
    public string MetadataType { get; } = typeof(ApplicationRequirementModel).FullName;
}
