using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.Brevo.Errors;

/// <summary>
/// MessageText is ignored by both serializers, so it is never written out. It uses Message unless
/// that is null or empty, then falls back to ErrorText, which may itself be null. For example,
/// Message "" with ErrorText "x" gives "x".
/// </summary>
public class Error
{
    /// <summary>
    /// Gets or sets the code.
    /// </summary>
    /// <value>
    /// The code.
    /// </value>
    [JsonProperty(PropertyName = "code")]
    [JsonPropertyName("code")]
    public string Code { get; set; }

    /// <summary>
    /// Gets or sets the message.
    /// </summary>
    /// <value>
    /// The message.
    /// </value>
    [JsonProperty(PropertyName = "message")]
    [JsonPropertyName("message")]
    public string Message { get; set; }

    /// <summary>
    /// Gets or sets the error.
    /// </summary>
    /// <value>
    /// The error.
    /// </value>
    [JsonProperty(PropertyName = "error")]
    [JsonPropertyName("error")]
    public string ErrorText { get; set; }

    /// <summary>
    /// Gets the error message.
    /// </summary>
    /// <value>
    /// The error message.
    /// </value>
    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public string MessageText => !string.IsNullOrEmpty(Message) ? Message : ErrorText;
}
