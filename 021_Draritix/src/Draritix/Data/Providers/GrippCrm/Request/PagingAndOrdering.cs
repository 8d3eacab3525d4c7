/*
 * Bundles one Paging and a list of Ordering into a single IParam, serialized under paging and
 * orderings.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.GrippCrm.Request;

public class PagingAndOrdering : IParam
{
    [JsonProperty("paging")]
    [JsonPropertyName("paging")]
    public Paging Paging { get; set; }

    [JsonProperty("orderings")]
    [JsonPropertyName("orderings")]
    public List<Ordering> Orderings { get; set; }
}
