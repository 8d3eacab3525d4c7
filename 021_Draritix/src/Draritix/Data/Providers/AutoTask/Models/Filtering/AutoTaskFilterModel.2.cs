/*
 * Describes a filter tree for JSON: group nodes hold child filters of either kind, and field nodes
 * pair one field with a value, all under an operator. Both serializers are given the same names
 * and order, so "op" is written before "items", "field" and "value".
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using JsonPropertyNameAttribute = System.Text.Json.Serialization.JsonPropertyNameAttribute;
using JsonPropertyOrderAttribute = System.Text.Json.Serialization.JsonPropertyOrderAttribute;

namespace Draritix.Data.Providers.AutoTask.Models.Filtering;

public abstract class AutoTaskFilterModel
{
    [JsonProperty("op", Order = 10)]
    [JsonPropertyName("op")]
    [JsonPropertyOrderAttribute(10)]
    public string Operator { get; set; }
}

public class AutoTaskGroupFilterModel : AutoTaskFilterModel
{
    /// <summary>
    /// Starts empty, so children can be added at once; a group may nest groups.
    /// </summary>
    [JsonProperty("items", Order = 20)]
    [JsonPropertyName("items")]
    [JsonPropertyOrderAttribute(20)]
    public List<AutoTaskFilterModel> Items { get; set; } = new List<AutoTaskFilterModel>();
}

public class AutoTaskFieldFilterModel : AutoTaskFilterModel
{
    [JsonProperty("field", Order = 20)]
    [JsonPropertyName("field")]
    [JsonPropertyOrderAttribute(20)]
    public string Field { get; set; }

    [JsonProperty("value", Order = 30)]
    [JsonPropertyName("value")]
    [JsonPropertyOrderAttribute(30)]
    public object Value { get; set; }
}
