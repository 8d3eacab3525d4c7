/*
 * Holds a postal address read from JSON. Each nullable string property is bound to the same
 * camelCase key for both Newtonsoft.Json and System.Text.Json, so either serializer reads and
 * writes identical keys.
 */
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.Mollie.OrganizationsMe;

public class Address
{
    private string? _streetAndNumber;

    [JsonProperty("streetAndNumber")]
    [JsonPropertyName("streetAndNumber")]
    public string? StreetAndNumber
    {
        get => _streetAndNumber;
        set => _streetAndNumber = value;
    }

    private string? _postalCode;

    [JsonProperty("postalCode")]
    [JsonPropertyName("postalCode")]
    public string? PostalCode
    {
        get => _postalCode;
        set => _postalCode = value;
    }

    private string? _city;

    [JsonProperty("city")]
    [JsonPropertyName("city")]
    public string? City
    {
        get => _city;
        set => _city = value;
    }

    /// <summary>
    /// Country is kept as the raw string from the payload, and no format is checked.
    /// </summary>
    private string? _country;

    [JsonProperty("country")]
    [JsonPropertyName("country")]
    public string? Country
    {
        get => _country;
        set => _country = value;
    }
}
