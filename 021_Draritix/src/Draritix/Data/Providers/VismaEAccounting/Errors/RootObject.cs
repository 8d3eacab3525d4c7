/*
 * Carries an error body for either JSON library, with the same keys under both attributes.
 */
namespace Draritix.Data.Providers.VismaEAccounting.Errors;

using System.Text.Json.Serialization;

using Newtonsoft.Json;

public class RootObject {
    /// <summary>
    /// Nullable, so a missing or null code stays null instead of becoming 0.
    /// </summary>
    [JsonPropertyName("ErrorCode")]
    [JsonProperty("ErrorCode")]
    public int? ErrorCode {
        get;
        set;
    }

    [JsonPropertyName("DeveloperErrorMessage")]
    [JsonProperty("DeveloperErrorMessage")]
    public string DeveloperErrorMessage {
        get;
        set;
    }

    [JsonPropertyName("ErrorId")]
    [JsonProperty("ErrorId")]
    public string ErrorId {
        get;
        set;
    }
}
