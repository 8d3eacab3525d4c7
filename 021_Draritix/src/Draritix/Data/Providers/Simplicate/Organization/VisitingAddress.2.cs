/*
 * Maps an address JSON object onto properties through Newtonsoft.Json attribute names, so C# names
 * may differ from JSON keys.
 */
using Newtonsoft.Json;

namespace Draritix.Data.Providers.Simplicate.Organization;

public class VisitingAddress
{
    [JsonProperty(PropertyName = "type")]
    public string Type { get; set; }

    /// <summary>
    /// The JSON key line_1 fills AddressLine1, so renaming the property keeps the mapping but
    /// changing the attribute string breaks it.
    /// </summary>
    [JsonProperty(PropertyName = "line_1")]
    public string AddressLine1 { get; set; }

    [JsonProperty(PropertyName = "postal_code")]
    public string PostalCode { get; set; }

    [JsonProperty(PropertyName = "locality")]
    public string Locality { get; set; }

    [JsonProperty(PropertyName = "country_code")]
    public string CountryCode { get; set; }

    /// <summary>
    /// Country id, code and name are held separately with no check that they agree.
    /// </summary>
    [JsonProperty(PropertyName = "country_id")]
    public string CountryId { get; set; }

    [JsonProperty(PropertyName = "id")]
    public string Id { get; set; }

    [JsonProperty(PropertyName = "country")]
    public string Country { get; set; }
}
