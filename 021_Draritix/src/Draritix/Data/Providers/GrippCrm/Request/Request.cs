/*
 * A Get names a method and carries an ordered list of parameter objects and an optional id. Root
 * is a list of IRequest, so it serializes as a JSON array of requests.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.GrippCrm.Request;

public class Get : IRequest
{
    [JsonProperty("method")]
    [JsonPropertyName("method")]
    public string Method { get; set; }

    [JsonProperty("params")]
    [JsonPropertyName("params")]
    public List<object> Params { get; set; }

    [JsonProperty("id")]
    [JsonPropertyName("id")]
    public int? Id { get; set; }
}

public class Root : List<IRequest>
{
}
