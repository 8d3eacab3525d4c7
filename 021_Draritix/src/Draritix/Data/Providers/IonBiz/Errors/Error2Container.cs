/*
 * Code and message of one error. Under System.Text.Json each member accepts a string, number or
 * boolean as text, while an object or array fails the read.
 */
using System.Text.Json.Serialization;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.IonBiz.Errors;

public class Error2Container
{
    [JsonProperty ("code")]
    [System.Text.Json.Serialization.JsonConverter (typeof (ScalarTextSystemTextJsonConverter))]
    [JsonPropertyName ("code")]
    public string Code {
        get;
        set;
    }

    [JsonProperty ("message")]
    [System.Text.Json.Serialization.JsonConverter (typeof (ScalarTextSystemTextJsonConverter))]
    [JsonPropertyName ("message")]
    public string Message {
        get;
        set;
    }
}
