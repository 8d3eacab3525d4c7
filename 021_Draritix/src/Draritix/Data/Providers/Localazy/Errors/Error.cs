using Newtonsoft.Json;

namespace Draritix.Data.Providers.Localazy.Errors;

/// <summary>
/// Error response format used by the API
/// </summary>
public class Error
{
    /// <summary>
    /// False if an error occurred
    /// </summary>
    [JsonProperty("success")]
    [System.Text.Json.Serialization.JsonPropertyName("success")]
    public bool? Success { get; set; }

    /// <summary>
    /// error Error message explaining the reason of the failure
    /// </summary>
    [JsonProperty("error")]
    [System.Text.Json.Serialization.JsonPropertyName("error")]
    public string? ErrorMessage { get; set; }

    /// <summary>
    /// code Error code
    /// </summary>
    [JsonProperty("code")]
    [System.Text.Json.Serialization.JsonPropertyName("code")]
    public string? ErrorCode { get; set; }
}
