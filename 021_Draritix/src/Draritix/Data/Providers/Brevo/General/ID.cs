/*
 * Wraps one optional numeric id, read and written as JSON "id".
 */
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.Brevo.General;

public class ID
{
    [JsonProperty(PropertyName = "id")]
    [JsonPropertyName("id")]
    public long? Id { get; set; }
}
