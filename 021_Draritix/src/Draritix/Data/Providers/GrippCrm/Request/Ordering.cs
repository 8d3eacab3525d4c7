/*
 * Sorts on one field. Direction is a free string, and Ascending and Descending supply the asc and
 * desc values for it.
 */
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.GrippCrm.Request;

public class Ordering
{
    public const string Ascending = "asc";
    public const string Descending = "desc";

    [JsonProperty("field")]
    [JsonPropertyName("field")]
    public string Field { get; set; }

    [JsonProperty("direction")]
    [JsonPropertyName("direction")]
    public string Direction { get; set; }
}
