/*
 * Holds an error body with a single lowercase message field, null when absent.
 */
using System.Text.Json.Serialization;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.VismaNet.Errors;

public class Error3
{
    [JsonProperty(PropertyName = "message")]
    [JsonPropertyName("message")]
    public string? Message
    {
        get; set;
    }
}
