/*
 * Paging settings for a request body, written as "size" and "number" by either JSON serializer.
 */
using Draritix.Data.Providers.TeamleaderOrbitRegular;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.TeamleaderOrbitRegular.Requests;

public class Page
{

    [JsonProperty("size")]
    [JsonPropertyName("size")]
    public int Size { get; set; }

    [JsonProperty("number")]
    [JsonPropertyName("number")]
    public int Number { get; set; }

}
