/*
 * Describes a contact object nested in the organization data, with camelCase names mapped for both
 * JSON libraries. A missing contactId leaves 0.
 */
using System.Text.Json.Serialization;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.VismaNet.Organization;

public class Contact
{
    [JsonProperty("contactId")]
    [JsonPropertyName("contactId")]
    public int ContactId
    {
        get; set;
    }

    [JsonProperty("name")]
    [JsonPropertyName("name")]
    public string Name
    {
        get; set;
    }

    [JsonProperty("attention")]
    [JsonPropertyName("attention")]
    public string Attention
    {
        get; set;
    }
}
