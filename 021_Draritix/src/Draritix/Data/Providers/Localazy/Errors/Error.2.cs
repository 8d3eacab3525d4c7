/*
 * Holds an error response body. Dual attributes map the JSON names success, error and code for
 * both Newtonsoft.Json and System.Text.Json, and Success is nullable, so an absent field stays
 * null.
 */
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.Localazy.Errors;

/// <summary>
/// Error of Localazy.
/// </summary>
public class Error
{
    [JsonProperty("success")]
    [JsonPropertyName("success")]
    public bool? Success { get; set; }

    [JsonProperty("error")]
    [JsonPropertyName("error")]
    public string ErrorMessage {
        get;
        set;
    }


    [JsonProperty("code")]
    [JsonPropertyName("code")]
    public string ErrorCode {
        get;
        set;
    }
}
