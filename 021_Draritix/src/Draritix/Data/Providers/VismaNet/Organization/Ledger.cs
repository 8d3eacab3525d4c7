/*
 * Describes a ledger reference with a string id and description, read under camelCase names.
 */
using System.Text.Json.Serialization;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.VismaNet.Organization;

public class Ledger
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
}
