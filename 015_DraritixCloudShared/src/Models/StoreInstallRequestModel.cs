using Draritix.Basics;

using Newtonsoft.Json;

using System.Text.Json.Serialization;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// Body of the request that installs an application of the app store for the organisation of the user; the
/// application is named by the path.
/// </summary>
/// <since>27.1</since>
[JsonDocumentation("Body of the request that installs an application of the app store for the organisation of the user; the application is named by the path.", Title = "Store install request", AvailableSince = "27.1")]
public class StoreInstallRequestModel
{
    /// <summary>
    /// Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.StoreInstallRequestModel, which tells a reader what shape the JSON has.
    /// </summary>
    [JsonProperty(propertyName: "MetadataType")]
    [JsonPropertyName("MetadataType")]
    [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.StoreInstallRequestModel, which tells a reader what shape the JSON has.", AvailableSince = "27.1")]
    public string MetadataType { get; } = typeof(StoreInstallRequestModel).FullName;
}
