using System.Collections.Generic;
using Draritix.Basics;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// An error or informational message shown to the user,
/// with the context needed to look up help tips for it.
/// </summary>
[JsonDocumentation(Title = "View Error Message", AvailableSince = "20.0")]
public class ViewErrorMessageModel
{
  /// <summary>
  /// Whether to search for help tips matching this message.
  /// </summary>
  [JsonDocumentation(AvailableSince = "22.0")]
  [Newtonsoft.Json.JsonProperty("SearchForHints")]
  [System.Text.Json.Serialization.JsonPropertyName("SearchForHints")]
  public bool SearchForHints { get; set; }

  /// <summary>
  /// Text of the error or informational message.
  /// </summary>
  [JsonDocumentation(Example = "Access denied.", AvailableSince = "20.0")]
  [Newtonsoft.Json.JsonProperty("MessageText")]
  [System.Text.Json.Serialization.JsonPropertyName("MessageText")]
  public string MessageText { get; set; }

  /// <summary>
  /// Kind of message requested, used to narrow the search for matching help tips.
  /// </summary>
  [JsonDocumentation(Example = "Error", AvailableSince = "20.0")]
  [Newtonsoft.Json.JsonProperty("MessageKindRequest")]
  [System.Text.Json.Serialization.JsonPropertyName("MessageKindRequest")]
  public string MessageKindRequest { get; set; }

  /// <summary>
  /// Message code identifying the kind of error or informational message.
  /// </summary>
  [JsonDocumentation(Example = "itgencld123", AvailableSince = "20.0")]
  [Newtonsoft.Json.JsonProperty("MessageCode")]
  [System.Text.Json.Serialization.JsonPropertyName("MessageCode")]
  public string MessageCode { get; set; }

  /// <summary>
  /// E-mail address of the user the message was shown to.
  /// </summary>
  [JsonDocumentation(Example = "user@example.com", AvailableSince = "24.0")]
  [Newtonsoft.Json.JsonProperty("UserEmailAddress")]
  [System.Text.Json.Serialization.JsonPropertyName("UserEmailAddress")]
  public string UserEmailAddress { get; set; }

  /// <summary>
  /// Unique identifier of this message.
  /// </summary>
  [JsonDocumentation(Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301", AvailableSince = "20.0")]
  [Newtonsoft.Json.JsonProperty("MessageUid")]
  [System.Text.Json.Serialization.JsonPropertyName("MessageUid")]
  public System.Guid? MessageUid { get; set; }

  /// <summary>
  /// Name of the CSS class applied when rendering this message.
  /// </summary>
  [JsonDocumentation(Example = "alert-danger", AvailableSince = "20.0")]
  [Newtonsoft.Json.JsonProperty("CssClass")]
  [System.Text.Json.Serialization.JsonPropertyName("CssClass")]
  public string CssClass { get; set; }

  /// <summary>
  /// Natural key of the entity the message concerns, when applicable.
  /// </summary>
  [JsonDocumentation(AvailableSince = "24.0")]
  [Newtonsoft.Json.JsonProperty("NaturalKey")]
  [System.Text.Json.Serialization.JsonPropertyName("NaturalKey")]
  public string NaturalKey { get; set; }

  /// <summary>
  /// Application partition code the message concerns, when applicable.
  /// </summary>
  [JsonDocumentation(Example = "001", AvailableSince = "24.0")]
  [Newtonsoft.Json.JsonProperty("PartitionCode")]
  [System.Text.Json.Serialization.JsonPropertyName("PartitionCode")]
  public string PartitionCode { get; set; }

  /// <summary>
  /// Identifier of the HTTP request during which the message was raised;
  /// the id support asks for first.
  /// </summary>
  [JsonDocumentation(Example = "0HNH4K1M3Q8BF:0000000B", AvailableSince = "28.0")]
  [Newtonsoft.Json.JsonProperty("RequestId")]
  [System.Text.Json.Serialization.JsonPropertyName("RequestId")]
  public string RequestId { get; set; }

  /// <summary>
  /// W3C trace id of the work during which the message was raised; it finds the
  /// lines of every product the request passed through.
  /// </summary>
  [JsonDocumentation(Example = "0af7651916cd43dd8448eb211c80319c", AvailableSince = "28.0")]
  [Newtonsoft.Json.JsonProperty("TraceId")]
  [System.Text.Json.Serialization.JsonPropertyName("TraceId")]
  public string TraceId { get; set; }

  /// <summary>
  /// Session ID which the trace lines of the request during
  /// which the message was raised carry; quoted together with the trace id.
  /// </summary>
  [JsonDocumentation(AvailableSince = "28.0")]
  [System.Text.Json.Serialization.JsonPropertyName("SessionId")]
  public string SessionId { get; set; }

  /// <summary>
  /// Help tips found for this message.
  /// </summary>
  [JsonDocumentation(AvailableSince = "22.0")]
  [Newtonsoft.Json.JsonProperty("Tips")]
  [System.Text.Json.Serialization.JsonPropertyName("Tips")]
  public List<OnlineHelpTip> Tips { get; set; }
}
