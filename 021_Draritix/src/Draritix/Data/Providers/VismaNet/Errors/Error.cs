/*
 * Holds an error body whose fields use snake_case JSON names. Each property carries both a
 * Newtonsoft.Json and a System.Text.Json attribute, so either serializer reads and writes the same
 * names, and absent fields stay null.
 */
using System.Text.Json.Serialization;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.VismaNet.Errors;

public class Error
{
    [JsonProperty(PropertyName = "error")]
    [JsonPropertyName("error")]
    public string? ErrorCode
    {
        get; set;
    }

    [JsonProperty(PropertyName = "error_description")]
    [JsonPropertyName("error_description")]
    public string? ErrorDescription
    {
        get; set;
    }

    [JsonProperty(PropertyName = "error_uri")]
    [JsonPropertyName("error_uri")]
    public string? ErrorUri
    {
        get; set;
    }
}
