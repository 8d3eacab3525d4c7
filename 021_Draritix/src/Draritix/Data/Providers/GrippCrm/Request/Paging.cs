/*
 * Holds two integers serialized as firstresult and maxresults. If left unset, each is written as
 * 0.
 */
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.GrippCrm.Request;

public class Paging
{
    [JsonProperty("firstresult")]
    [JsonPropertyName("firstresult")]
    public int FirstResult { get; set; }

    [JsonProperty("maxresults")]
    [JsonPropertyName("maxresults")]
    public int MaxResults { get; set; }
}
