/*
 * Wraps the "error" member, which may arrive as an object, an array, a scalar or null; each
 * serializer routes it through its own converter, which returns a container or null.
 */
using System.Text.Json.Serialization;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.IonBiz.Errors;

public class Error2
{
    [JsonProperty ("error")]
    [Newtonsoft.Json.JsonConverter (typeof (Error2ContainerConverter))]
    [System.Text.Json.Serialization.JsonConverter (typeof (Error2ContainerSystemTextJsonConverter))]
    [JsonPropertyName ("error")]
    public Error2Container Error {
        get;
        set;
    }
}
