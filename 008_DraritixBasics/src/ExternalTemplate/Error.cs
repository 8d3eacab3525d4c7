using System.Text.Json.Serialization;
using Newtonsoft.Json;

namespace Draritix.Basics.ExternalTemplate;

/// <summary>
/// Container for the error attributes of a notification, rendered as JSON towards the external template service.
/// </summary>
[JsonDocumentation(
    "An error being reported in an external template notification: its identifiers, code, text and the natural key it concerns.",
    Title = "Error",
    AvailableSince = "27.0")]
public sealed class Error
{
    /// <summary>
    /// Message ID of the error.
    /// </summary>
    [JsonDocumentation("Unique identifier of the message the error occurred in.", AvailableSince="27.0")]
    [JsonProperty(PropertyName = "messageuid")]
    [JsonPropertyName("messageuid")]
    public global::System.Guid? MessageUid { get; set; }

    /// <summary>
    /// Uid of the error.
    /// </summary>
    [JsonDocumentation("Unique identifier of the error.", AvailableSince="27.0")]
    [JsonProperty(PropertyName = "uid")]
    [JsonPropertyName("uid")]
    public global::System.Guid? Uid { get; set; }

    /// <summary>
    /// Code of the error.
    /// </summary>
    [JsonDocumentation("Code of the error.", AvailableSince="27.0")]
    [JsonProperty(PropertyName = "code")]
    [JsonPropertyName("code")]
    public string Code { get; set; }

    /// <summary>
    /// Text of the error.
    /// </summary>
    [JsonDocumentation("Text of the error.", AvailableSince="27.0")]
    [JsonProperty(PropertyName = "text")]
    [JsonPropertyName("text")]
    public string Text { get; set; }

    /// <summary>
    /// Natural key of the error.
    /// </summary>
    [JsonDocumentation("Natural key of the record the error concerns.", AvailableSince="27.0")]
    [JsonProperty(PropertyName = "naturalkey")]
    [JsonPropertyName("naturalkey")]
    public string NaturalKey { get; set; }
}
