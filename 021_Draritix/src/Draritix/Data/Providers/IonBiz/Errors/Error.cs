/*
 * Holds an error answer of the service with message, exception message, exception type and a
 * nested inner exception. Each member is mapped by Newtonsoft.Json and System.Text.Json under the
 * same JSON name. Under System.Text.Json the three text members also accept a number or boolean as
 * its raw text, and an object or array there throws a JsonException.
 */
using System.Text.Json.Serialization;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.IonBiz.Errors;

public class Error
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
    /// This member is an object, so it takes no scalar converter and is read as an
    /// InnerExceptionDefinition.
    /// </summary>
    [JsonProperty ("InnerException")]
    [JsonPropertyName ("InnerException")]
    public InnerExceptionDefinition InnerException {
        get;
        set;
    }
}
