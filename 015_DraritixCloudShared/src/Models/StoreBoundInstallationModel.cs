using System;

using Draritix.Basics;

using Newtonsoft.Json;

using System.Text.Json.Serialization;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// An installation of the organisation of the user that binds a data container of a database, and so stops
/// working when that container is deleted or the database no longer allows applications from the store.
/// </summary>
/// <since>27.1</since>
[JsonDocumentation("An installation of the organisation of the user that binds a data container of a database, and so stops working when that container is deleted or the database no longer allows applications from the store.", Title = "Store bound installation", AvailableSince = "27.1")]
public class StoreBoundInstallationModel
{
    /// <summary>
    /// Unique identifier of the installation.
    /// </summary>
    /// <since>27.1</since>
    [JsonDocumentation("Unique identifier of the installation.", Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301", AvailableSince = "27.1")]
    [JsonProperty(propertyName: "InstallationUid")]
    [JsonPropertyName(name: "InstallationUid")]
    public Guid InstallationUid { get; set; }

    /// <summary>
    /// Name of the installed application.
    /// </summary>
    /// <since>27.1</since>
    [JsonDocumentation("Name of the installed application.", Example = "Stock Alert", AvailableSince = "27.1")]
    [JsonProperty(propertyName: "ApplicationName")]
    [JsonPropertyName(name: "ApplicationName")]
    public string ApplicationName { get; set; }

    /// <summary>
    /// Name of the organisation whose installation it is.
    /// </summary>
    /// <since>27.1</since>
    [JsonDocumentation("Name of the organisation whose installation it is.", Example = "Acme B.V.", AvailableSince = "27.1")]
    [JsonProperty(propertyName: "OrganisationName")]
    [JsonPropertyName(name: "OrganisationName")]
    public string OrganisationName { get; set; }

    /// <summary>
    /// Alias of the requirement of the application that the data container satisfies.
    /// </summary>
    /// <since>27.1</since>
    [JsonDocumentation("Alias of the requirement of the application that the data container satisfies.", Example = "eol", AvailableSince = "27.1")]
    [JsonProperty(propertyName: "RequirementAlias")]
    [JsonPropertyName(name: "RequirementAlias")]
    public string RequirementAlias { get; set; }

    /// <summary>
    /// Code of the provider the requirement asks for.
    /// </summary>
    /// <since>27.1</since>
    [JsonDocumentation("Code of the provider the requirement asks for.", Example = "ExactOnlineAll", AvailableSince = "27.1")]
    [JsonProperty(propertyName: "ProviderCode")]
    [JsonPropertyName(name: "ProviderCode")]
    public string ProviderCode { get; set; }

    /// <summary>
    /// ID of the bound data container.
    /// </summary>
    /// <since>27.1</since>
    [JsonDocumentation("ID of the bound data container.", Example = "1234", AvailableSince = "27.1")]
    [JsonProperty(propertyName: "DataContainerId")]
    [JsonPropertyName(name: "DataContainerId")]
    public long DataContainerId { get; set; }

    /// <summary>
    /// Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.StoreBoundInstallationModel, which tells a reader what shape the JSON has.
    /// </summary>
    [JsonProperty(propertyName: "MetadataType")]
    [JsonPropertyName("MetadataType")]
    [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.StoreBoundInstallationModel, which tells a reader what shape the JSON has.", AvailableSince = "27.1")]
    public string MetadataType { get; } = typeof(StoreBoundInstallationModel).FullName;
}
