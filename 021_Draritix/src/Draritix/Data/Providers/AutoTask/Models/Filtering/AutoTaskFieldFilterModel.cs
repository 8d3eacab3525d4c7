/*
 * A leaf filter that adds a field name and a value to the inherited operator, so it serializes as
 * op, field, value.
 */
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.AutoTask.Models.Filtering;

public class AutoTaskFieldFilterModel
    : AutoTaskFilterModel
{
    /// <summary>
    /// Order 20 here and 30 below sit after the base class's 10, so both serializers write op
    /// first.
    /// </summary>
    [JsonProperty("field", Order = 20)]
    [JsonPropertyName("field")]
    [JsonPropertyOrder(20)]
    public string Field { get; set; }

    [JsonProperty("value", Order = 30)]
    [JsonPropertyName("value")]
    [JsonPropertyOrder(30)]
    public object Value { get; set; }
}
