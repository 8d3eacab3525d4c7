/*
 * Holds one level of an exception chain, with the same members as Error. Its three text members
 * take the System.Text.Json scalar converter, so numbers and booleans arrive as text and objects
 * or arrays throw. InnerException points to the next level and is null when the answer has none.
 */
using System.Text.Json.Serialization;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.IonBiz.Errors;

public class InnerExceptionDefinition
{
    [JsonProperty ("Message")]
    [System.Text.Json.Serialization.JsonConverter (typeof (ScalarTextSystemTextJsonConverter))]
    [JsonPropertyName ("Message")]
    public string MessageText {
        get;
        set;
    }

    [JsonProperty ("ExceptionMessage")]
    [System.Text.Json.Serialization.JsonConverter (typeof (ScalarTextSystemTextJsonConverter))]
    [JsonPropertyName ("ExceptionMessage")]
    public string ExceptionMessageText {
        get;
        set;
    }

    [JsonProperty ("ExceptionType")]
    [System.Text.Json.Serialization.JsonConverter (typeof (ScalarTextSystemTextJsonConverter))]
    [JsonPropertyName ("ExceptionType")]
    public string ExceptionType {
        get;
        set;
    }

    /// <summary>
    /// This member has the same type as its class, so the chain can nest to any depth.
    /// </summary>
    [JsonProperty ("InnerException")]
    [JsonPropertyName ("InnerException")]
    public InnerExceptionDefinition InnerException {
        get;
        set;
    }
}
