/*
 * Abstract base for every filter node; it holds only the operator, and its order 10 is the lowest
 * in the hierarchy, so op leads each serialized node.
 */
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.AutoTask.Models.Filtering;

public abstract class AutoTaskFilterModel
{
    [JsonProperty("op", Order = 10)]
    [JsonPropertyName("op")]
    [JsonPropertyOrder(10)]
    public string Operator { get; set; }
}
