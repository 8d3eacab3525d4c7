/*
 * Wraps a response, reading the JSON data member into Data and the errors member into Errors2.
 */
using Draritix.Data.Providers.Simplicate.Errors;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.Simplicate.Organization;

public class Root
{
    [JsonProperty(PropertyName = "data")]
    public Data Data { get; set; }

    [JsonProperty(PropertyName = "errors")]
    public Errors2 Errors { get; set; }
}
