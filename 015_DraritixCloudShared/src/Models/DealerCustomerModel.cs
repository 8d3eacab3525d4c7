using System;
using System.Text.Json.Serialization;
using Draritix.Basics;
using Draritix.Data;
using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// An organisation whose dealer or OEM partner is the organisation of the user.
/// </summary>
[JsonDocumentationAttribute("An organisation whose dealer or OEM partner is the organisation of the user.",
    Title = "Dealer customer",
    AvailableSince = "27.1")]
public class DealerCustomerModel
{
    /// <summary>
    /// Unique identifier of the customer organisation.
    /// </summary>
    [JsonDocumentation(
        "Unique identifier of the customer organisation.",
        AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("uid")]
    [JsonProperty("Uid")]
    [JsonPropertyName("Uid")]
    public Guid Uid
    {
        // This identifies the customer organisation, not the dealer; the dealer is DealerUid.
        get;
        set;
    }

    /// <summary>
    /// Name of the customer organisation.
    /// </summary>
    [JsonDocumentation(
        "Name of the customer organisation.",
        AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("name")]
    [JsonProperty("Name")]
    [JsonPropertyName("Name")]
    public string Name
    {
        // Name, City and Country have no initializer and may be null when a column is empty.
        get;
        set;
    }

    /// <summary>
    /// City of the customer organisation.
    /// </summary>
    [JsonDocumentation(
        "City of the customer organisation.",
        AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("city")]
    [JsonProperty("City")]
    [JsonPropertyName("City")]
    public string City
    {
        get;
        set;
    }

    /// <summary>
    /// Country of the customer organisation.
    /// </summary>
    [JsonDocumentation(
        "Country of the customer organisation.",
        AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("country")]
    [JsonProperty("Country")]
    [JsonPropertyName("Country")]
    public string Country
    {
        get;
        set;
    }

    /// <summary>
    /// Unique identifier of the dealer.
    /// </summary>
    [JsonDocumentation(
        "Unique identifier of the dealer.",
        AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("dealer_uid")]
    [JsonProperty("DealerUid")]
    [JsonPropertyName("DealerUid")]
    public Guid DealerUid
    {
        // This is the organisation of the dealer or OEM partner. Every customer listed for a user
        // carries that user's organisation here.
        get;
        set;
    }

    /// <summary>
    /// Full name of the .NET type of this object,
    /// <c>Draritix.Cloud.Shared.Models.DealerCustomerModel</c>, which tells a reader what shape the JSON has.
    /// </summary>
    [JsonDocumentation(
        "Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.DealerCustomerModel, which tells a reader what shape the JSON has.",
        AvailableSince = "27.1")]
    [JsonProperty(nameof(MetadataType))]
    [JsonPropertyName(nameof(MetadataType))]
    public string MetadataType { get; } = typeof(DealerCustomerModel).FullName;
}
