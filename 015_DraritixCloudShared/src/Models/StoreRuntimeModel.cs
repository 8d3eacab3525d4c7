using System;
using System.Collections.Generic;

using Draritix.Basics;

using Newtonsoft.Json;

using System.Text.Json.Serialization;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// What the runtime of Draritix Cloud needs to open an installation of an application of the app store: the
/// application, its modules, the user organisation and the bound data containers.
/// </summary>
/// <since>27.1</since>
[JsonDocumentation("What the runtime of Draritix Cloud needs to open an installation of an application of the app store: the application, its modules, the user organisation and the bound data containers.", Title = "Store runtime", AvailableSince = "27.1")]
public class StoreRuntimeModel
{
    /// <summary>
    /// The installation that is opened.
    /// </summary>
    /// <since>27.1</since>
    [JsonProperty(propertyName: "Installation")]
    [JsonPropertyName(name: "Installation")]
    [JsonDocumentation("The installation that is opened.", AvailableSince = "27.1")]
    public ApplicationInstallationModel Installation { get; set; }

    /// <summary>
    /// Unique identifier of the set of bindings opened; empty when the installation has none.
    /// </summary>
    /// <since>27.1</since>
    [JsonProperty(propertyName: "BindingSetUid")]
    [JsonPropertyName(name: "BindingSetUid")]
    [JsonDocumentation("Unique identifier of the set of bindings opened; empty when the installation has none.", AvailableSince = "27.1")]
    public Guid? BindingSetUid { get; set; }

    /// <summary>
    /// The application, with its startup SQL and the modules run on install, startup and removal.
    /// </summary>
    /// <since>27.1</since>
    [JsonProperty(propertyName: "Application")]
    [JsonPropertyName(name: "Application")]
    [JsonDocumentation("The application, with its startup SQL and the modules run on install, startup and removal.", AvailableSince = "27.1")]
    public ApplicationModel Application { get; set; }

    /// <summary>
    /// The organisation that installed the application.
    /// </summary>
    /// <since>27.1</since>
    [JsonProperty(propertyName: "Organisation")]
    [JsonPropertyName(name: "Organisation")]
    [JsonDocumentation("The organisation that installed the application.", AvailableSince = "27.1")]
    public PartyModel Organisation { get; set; }

    /// <summary>
    /// Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.StoreRuntimeModel, which tells a reader what shape the JSON has.
    /// </summary>
    [JsonProperty(propertyName: "MetadataType")]
    [JsonPropertyName("MetadataType")]
    [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.StoreRuntimeModel, which tells a reader what shape the JSON has.", AvailableSince = "27.1")]
    public string MetadataType { get; } = typeof(StoreRuntimeModel).FullName;

    /// <summary>
    /// The modules of the application.
    /// </summary>
    /// <since>27.1</since>
    [JsonProperty(propertyName: "Modules")]
    [JsonPropertyName(name: "Modules")]
    [JsonDocumentation("The modules of the application.", AvailableSince = "27.1")]
    public List<ApplicationModuleModel> Modules { get; set; } = [];

    /// <summary>
    /// The data containers of the user organisation bound to the requirements of the application.
    /// </summary>
    /// <since>27.1</since>
    [JsonProperty(propertyName: "Bindings")]
    [JsonPropertyName(name: "Bindings")]
    [JsonDocumentation("The data containers of the user organisation bound to the requirements of the application.", AvailableSince = "27.1")]
    public List<StoreRuntimeBindingModel> Bindings { get; set; } = [];
}
