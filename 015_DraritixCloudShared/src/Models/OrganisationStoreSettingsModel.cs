using Draritix.Basics;

using Newtonsoft.Json;

using JsonDoc = Draritix.Basics.JsonDocumentationAttribute;
using JsonExample = System.Text.Json.Serialization.JsonPropertyNameAttribute;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// The settings of an organisation in the app store: its name and logo as publisher, and the settings only Draritix staff change.
/// </summary>
[JsonDoc(title: "Organisation store settings", availableSince: "27.1")]
public class OrganisationStoreSettingsModel
{
    /// <summary>
    /// Name under which the organisation publishes; empty uses its name.
    /// </summary>
    [JsonDoc(availableSince: "27.1")]
    [JsonProperty("PublisherDisplayName")]
    [JsonExample("PublisherDisplayName")]
    public string? PublisherDisplayName
    {
        // Null and empty both leave the organisation's own name in use as publisher name.
        get;
        set;
    }

    /// <summary>
    /// Logo of the organisation as publisher, in SVG format.
    /// </summary>
    [JsonDoc(availableSince: "27.1")]
    [JsonProperty("PublisherLogoSvgUrl")]
    [JsonExample("PublisherLogoSvgUrl")]
    public string? PublisherLogoSvgUrl
    {
        // This holds a link to the logo, not the SVG markup itself, and it is not checked here.
        get;
        set;
    }

    /// <summary>
    /// Whether Draritix verified the organisation as publisher; changed by Draritix staff only.
    /// </summary>
    [JsonDoc(availableSince: "27.1")]
    [JsonProperty("PublisherVerified")]
    [JsonExample("PublisherVerified")]
    public bool PublisherVerified
    {
        // The three flags below are plain bools, so a body that omits them deserializes them as
        // false.
        get;
        set;
    }

    /// <summary>
    /// Whether the organisation may offer applications to other organisations, as CUSTOMERS or PUBLIC; changed by Draritix staff only.
    /// </summary>
    [JsonDoc(availableSince: "27.1")]
    [JsonProperty("Publisher")]
    [JsonExample("Publisher")]
    public bool Publisher
    {
        // This is false unless staff set it, so by default the organisation cannot offer
        // applications to other organisations.
        get;
        set;
    }

    /// <summary>
    /// Whether a block of the organisation stops its applications for every other organisation; changed by Draritix staff only.
    /// </summary>
    [JsonDoc(availableSince: "27.1")]
    [JsonProperty("BlockStopsApplications")]
    [JsonExample("BlockStopsApplications")]
    public bool BlockStopsApplications
    {
        // This is false by default, so a block affects other organisations' use of its
        // applications only when staff enable it.
        get;
        set;
    }

    /// <summary>
    /// Full name of the .NET type of this object, <see cref="OrganisationStoreSettingsModel"/>, which tells a reader what shape the JSON has.
    /// </summary>
    [JsonDoc(availableSince: "27.1")]
    [JsonProperty("MetadataType")]
    [JsonExample("MetadataType")]
    public string MetadataType { get; } = typeof(OrganisationStoreSettingsModel).FullName!;
}
