using Newtonsoft.Json;

namespace Draritix.Data.Providers.TeamViewer;

/// <summary>
/// JSON error.
/// </summary>
public class JsonError
{
    /// <summary>
    /// Gets or sets the error.
    /// </summary>
    /// <value>
    /// The error.
    /// </value>
    [JsonProperty("error")]
    public string Error
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the error description.
    /// </summary>
    /// <value>
    /// The error description.
    /// </value>
    [JsonProperty("error_description")]
    public string ErrorDescription
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the error code.
    /// </summary>
    /// <value>
    /// The error code.
    /// </value>
    [JsonProperty("error_code")]
    public int ErrorCode
    {
        // A missing key reads as 0; a JSON null or non-numeric text fails deserialization.
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the error message.
    /// </summary>
    /// <value>
    /// The error message.
    /// </value>
    [JsonProperty("Message")]
    public string Message
    {
        // Unlike the snake_case keys beside it, this key is capitalised; JsonProperty keeps each
        // exact spelling.
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the error signature.
    /// </summary>
    /// <value>
    /// The error signature.
    /// </value>
    [JsonProperty("error_signature")]
    public string ErrorSignature
    {
        get;
        set;
    }
}
