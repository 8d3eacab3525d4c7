using System.Text.Json.Serialization;
using Newtonsoft.Json;

namespace Draritix.Basics.ExternalTemplate;

/// <summary>
/// Container for the values in a notification, rendered as JSON towards the external template service.
/// </summary>
[JsonDocumentation(
    "Top-level container for an external template notification: recipient, sender, mail details, contextual data and system information.",
    Title = "Data",
    AvailableSince = "27.0")]
public sealed class Data
{
    /// <summary>
    /// To.
    /// </summary>
    [JsonDocumentation("Recipient of the notification.", AvailableSince="27.0")]
    [JsonProperty(PropertyName = "to")]
    [JsonPropertyName("to")]
    public To To { get; set; }

    /// <summary>
    /// From.
    /// </summary>
    [JsonDocumentation("Sender of the notification.", AvailableSince="27.0")]
    [JsonProperty(PropertyName = "from")]
    [JsonPropertyName("from")]
    public From From { get; set; }

    /// <summary>
    /// Mail.
    /// </summary>
    [JsonDocumentation("Mail-specific details of the notification.", AvailableSince="27.0")]
    [JsonProperty(PropertyName = "mail")]
    [JsonPropertyName("mail")]
    public Mail Mail { get; set; }

    /// <summary>
    /// Context.
    /// </summary>
    [JsonDocumentation("Context the notification concerns.", AvailableSince="27.0")]
    [JsonProperty(PropertyName = "context")]
    [JsonPropertyName("context")]
    public Context Context { get; set; }

    /// <summary>
    /// System.
    /// </summary>
    [JsonDocumentation("System information relevant to the notification.", AvailableSince="27.0")]
    [JsonProperty(PropertyName = "system")]
    [JsonPropertyName("system")]
    public System System { get; set; }
}
