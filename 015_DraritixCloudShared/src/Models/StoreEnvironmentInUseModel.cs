using Draritix.Basics;

using Newtonsoft.Json;

using System.Text.Json.Serialization;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// The organisation that already serves the environment of a provider, which stops first use of the app store.
/// </summary>
/// <since>27.1</since>
[JsonDocumentation("The organisation that already serves the environment of a provider, which stops first use of the app store.", Title = "Store environment in use", AvailableSince = "27.1")]
public class StoreEnvironmentInUseModel
{
    /// <summary>
    /// Name of the organisation that already serves the environment.
    /// </summary>
    /// <since>27.1</since>
    [JsonDocumentation("Name of the organisation that already serves the environment.", Example = "Acme B.V.", AvailableSince = "27.1")]
    [JsonProperty(propertyName: "OrganisationName")]
    [JsonPropertyName(name: "OrganisationName")]
    public string OrganisationName { get; set; }

    /// <summary>
    /// Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.StoreEnvironmentInUseModel, which tells a reader what shape the JSON has.
    /// </summary>
    [JsonProperty(propertyName: "MetadataType")]
    [JsonPropertyName("MetadataType")]
    [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.StoreEnvironmentInUseModel, which tells a reader what shape the JSON has.", AvailableSince = "27.1")]
    public string MetadataType { get; } = typeof(StoreEnvironmentInUseModel).FullName;
}
