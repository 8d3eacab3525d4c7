/*
 * Describes an address object nested in the organization data. It is mapped by camelCase names for
 * both JSON libraries.
 */
using System.Text.Json.Serialization;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.VismaNet.Organization;

public class Address
{
    /// <summary>
    /// AddressId is a non-nullable int, so a missing addressId leaves 0. An explicit null is a
    /// deserialization error in either library.
    /// </summary>
    [JsonProperty("addressId")]
    [JsonPropertyName("addressId")]
    public int AddressId
    {
        get; set;
    }

    [JsonProperty("addressLine1")]
    [JsonPropertyName("addressLine1")]
    public string AddressLine1
    {
        get; set;
    }

    [JsonProperty("addressLine2")]
    [JsonPropertyName("addressLine2")]
    public string AddressLine2
    {
        get; set;
    }

    [JsonProperty("postalCode")]
    [JsonPropertyName("postalCode")]
    public string PostalCode
    {
        get; set;
    }

    [JsonProperty("city")]
    [JsonPropertyName("city")]
    public string City
    {
        get; set;
    }

    [JsonProperty("country")]
    [JsonPropertyName("country")]
    public Country Country
    {
        get; set;
    }
}
