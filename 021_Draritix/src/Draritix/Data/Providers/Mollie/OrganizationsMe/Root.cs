/*
 * Deserialization target for an organization object. Identity and contact fields are plain
 * strings, the address is a nested Address and the _links block is a Links. Both serializers'
 * attributes map each property to the same JSON key, and every property is nullable.
 */
using Draritix.Data.Providers.Mollie.Shared;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.Mollie.OrganizationsMe;

public class Root
{
    /// <summary>
    /// Holds the resource type string from the payload, which is not checked here.
    /// </summary>
    private string? _resource;

    [JsonProperty("resource")]
    [JsonPropertyName("resource")]
    public string? Resource
    {
        get => _resource;
        set => _resource = value;
    }

    private string? _id;

    [JsonProperty("id")]
    [JsonPropertyName("id")]
    public string? Id
    {
        get => _id;
        set => _id = value;
    }

    private string? _name;

    [JsonProperty("name")]
    [JsonPropertyName("name")]
    public string? Name
    {
        get => _name;
        set => _name = value;
    }

    private string? _email;

    [JsonProperty("email")]
    [JsonPropertyName("email")]
    public string? Email
    {
        get => _email;
        set => _email = value;
    }

    /// <summary>
    /// Resolves to the Address class in this same namespace.
    /// </summary>
    private Address? _address;

    [JsonProperty("address")]
    [JsonPropertyName("address")]
    public Address? Address
    {
        get => _address;
        set => _address = value;
    }

    private string? _registrationNumber;

    [JsonProperty("registrationNumber")]
    [JsonPropertyName("registrationNumber")]
    public string? RegistrationNumber
    {
        get => _registrationNumber;
        set => _registrationNumber = value;
    }

    private string? _vatNumber;

    [JsonProperty("vatNumber")]
    [JsonPropertyName("vatNumber")]
    public string? VatNumber
    {
        get => _vatNumber;
        set => _vatNumber = value;
    }

    /// <summary>
    /// The JSON key carries a leading underscore, so the attribute names differ from the property
    /// name. Without the attributes, this property would stay null after deserialization.
    /// </summary>
    private Links? _links;

    [JsonProperty("_links")]
    [JsonPropertyName("_links")]
    public Links? Links
    {
        get => _links;
        set => _links = value;
    }
}
