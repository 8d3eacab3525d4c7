/*
 * A filter node that nests other filter nodes under one operator, so field and group filters can
 * form a tree.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.AutoTask.Models.Filtering;

public class AutoTaskGroupFilterModel
    : AutoTaskFilterModel
{
    /// <summary>
    /// The list starts empty rather than null, so children can be added straight away.
    /// </summary>
    [JsonProperty("items", Order = 20)]
    [JsonPropertyName("items")]
    [JsonPropertyOrder(20)]
    public List<AutoTaskFilterModel> Items { get; set; } = new List<AutoTaskFilterModel>();
}
