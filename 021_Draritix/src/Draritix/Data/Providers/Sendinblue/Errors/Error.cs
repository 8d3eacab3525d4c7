/*
 * Holds an error reply's code and message as strings; the PropertyName form of JsonProperty sets
 * the same key as the positional form, and System.Text.Json uses the same key.
 */
using Newtonsoft.Json;

namespace Draritix.Data.Providers.Sendinblue.Errors;

public class Error
{
    private string code;

    private string message;

    [JsonProperty(PropertyName = "code")]
    [System.Text.Json.Serialization.JsonPropertyName("code")]
    public string Code
    {
        get { return code; }
        set { code = value; }
    }

    [JsonProperty(PropertyName = "message")]
    [System.Text.Json.Serialization.JsonPropertyName("message")]
    public string Message
    {
        get { return message; }
        set { message = value; }
    }
}
