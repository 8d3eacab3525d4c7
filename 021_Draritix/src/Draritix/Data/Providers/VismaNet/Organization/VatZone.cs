/*
 * Describes a VAT zone object in the organization data, with camelCase names mapped for both JSON
 * libraries.
 */
using System.Text.Json.Serialization;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.VismaNet.Organization;

public class VatZone
{
    [JsonProperty("id")]
    [JsonPropertyName("id")]
    public string Id
    {
        get; set;
    }

    [JsonProperty("description")]
    [JsonPropertyName("description")]
    public string Description
    {
        get; set;
    }

    [JsonProperty("defaultVatCategory")]
    [JsonPropertyName("defaultVatCategory")]
    public string DefaultVatCategory
    {
        get; set;
    }

    /// <summary>
    /// errorInfo is read as a plain string on the zone itself, separate from the Error types.
    /// </summary>
    [JsonProperty("errorInfo")]
    [JsonPropertyName("errorInfo")]
    public string ErrorInfo
    {
        get; set;
    }
}
