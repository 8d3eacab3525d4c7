using System;

namespace Draritix.Basics;

/// <summary>
/// The answer of Draritix Customer Service to an issue report of an AI agent: stored, refused as a wrong
/// request, or not stored.
/// </summary>
[JsonDocumentation("The answer of Draritix Customer Service to an issue report of an AI agent: stored, refused as a wrong request, or not stored.", Title="AI Issue Report Response", AvailableSince="27.0")]
public sealed class AiIssueReportResponseV1: BaseCustomerServiceResponse
{
  /// <summary>
  /// The outcome: itgencsr903 stored, itgencsr904 a wrong request, itgencsr905 not stored.
  /// </summary>
  [JsonDocumentation("The outcome: itgencsr903 stored, itgencsr904 a wrong request, itgencsr905 not stored.", Example="itgencsr903", AvailableSince="27.0")]
  [Newtonsoft.Json.JsonProperty("MessageCode")]
  [System.Text.Json.Serialization.JsonPropertyName("MessageCode")]
  public string? MessageCode { get; set; }

  /// <summary>
  /// A text explaining the outcome, in English.
  /// </summary>
  [JsonDocumentation("A text explaining the outcome, in English.", AvailableSince="27.0")]
  [Newtonsoft.Json.JsonProperty("Message")]
  [System.Text.Json.Serialization.JsonPropertyName("Message")]
  public string? Message { get; set; }

  /// <summary>
  /// The reference of the stored report: the message uid of its row in cs_logging.
  /// </summary>
  [JsonDocumentation("The reference of the stored report: the message uid of its row in cs_logging.", AvailableSince="27.0")]
  [Newtonsoft.Json.JsonProperty("Reference")]
  [System.Text.Json.Serialization.JsonPropertyName("Reference")]
  public Guid? Reference { get; set; }

  /// <summary>
  /// Full name of the .NET type of this object.
  /// </summary>
  [JsonDocumentation("Full name of the .NET type of this object, Draritix.Basics.AiIssueReportResponseV1.", Example="Draritix.Basics.AiIssueReportResponseV1", AvailableSince="27.0")]
  [Newtonsoft.Json.JsonProperty("MetadataType")]
  [System.Text.Json.Serialization.JsonPropertyName("MetadataType")]
  public string MetadataType => typeof(AiIssueReportResponseV1).FullName!;
}
