using System;
using System.Collections.Generic;

using Draritix.Basics;

using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// One download served by a node of Draritix Cloud, as written to the download log.
/// </summary>
[JsonDocumentation(
   "One download served by a node of Draritix Cloud, as written to the download log.",
   Title = "Download Log Entry",
   AvailableSince = "27.0"
  )]
public class DownloadLogEntryModel
{
  /// <summary>
  /// Full name of the .NET type of this object, <c>Draritix.Cloud.Shared.Models.DownloadLogEntryModel</c>, which tells a reader what shape the JSON has.
  /// </summary>
  [JsonDocumentation(
     "Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.DownloadLogEntryModel, which tells a reader what shape the JSON has.",
     Example = "Draritix.Cloud.Shared.Models.DownloadLogEntryModel",
     AvailableSince = "27.0"
    )]
  [JsonProperty("MetadataType")]
  [System.Text.Json.Serialization.JsonPropertyName("MetadataType")]
  public string MetadataType { get { return _MetadataType; } }

  /// <summary>
  /// Unique identifier of the file that was downloaded.
  /// </summary>
  [JsonDocumentation(
     "Unique identifier of the file that was downloaded.",
     AvailableSince = "27.0"
    )]
  [JsonProperty("FileUid")]
  [System.Text.Json.Serialization.JsonPropertyName("FileUid")]
  public Guid? FileUid { get; set; }

  /// <summary>
  /// Unique identifier of the deliverable of the file.
  /// </summary>
  [JsonDocumentation(
     "Unique identifier of the deliverable of the file.",
     AvailableSince = "27.0"
    )]
  [JsonProperty("DeliverableUid")]
  [System.Text.Json.Serialization.JsonPropertyName("DeliverableUid")]
  public Guid? DeliverableUid { get; set; }

  /// <summary>
  /// Code of the release of the file.
  /// </summary>
  [JsonDocumentation(
     "Code of the release of the file.",
     Example = "27.0.101",
     AvailableSince = "27.0"
    )]
  [JsonProperty("ReleaseCode")]
  [System.Text.Json.Serialization.JsonPropertyName("ReleaseCode")]
  public string ReleaseCode { get; set; }

  /// <summary>
  /// Moment in UTC at which the download was asked for.
  /// </summary>
  [JsonDocumentation(
     "Moment in UTC at which the download was asked for.",
     Example = "2026-11-18T09:00:00Z",
     AvailableSince = "27.0"
    )]
  [JsonProperty("DateRequestedUtc")]
  [System.Text.Json.Serialization.JsonPropertyName("DateRequestedUtc")]
  public DateTime? DateRequestedUtc { get; set; }

  /// <summary>
  /// Short link through which the download was asked for, when one was used.
  /// </summary>
  [JsonDocumentation(
     "Short link through which the download was asked for, when one was used.",
     Example = "draritix-query-tool",
     AvailableSince = "27.0"
    )]
  [JsonProperty("Slug")]
  [System.Text.Json.Serialization.JsonPropertyName("Slug")]
  public string Slug { get; set; }

  /// <summary>
  /// Address of the client in IPv6 notation; personal data, kept for at least seven years.
  /// </summary>
  [JsonDocumentation(
     "Address of the client in IPv6 notation; personal data, kept for at least seven years.",
     Example = "::ffff:192.0.2.1",
     AvailableSince = "27.0"
    )]
  [JsonProperty("IpAddress")]
  [System.Text.Json.Serialization.JsonPropertyName("IpAddress")]
  public string IpAddress { get; set; }

  /// <summary>
  /// Draritix web identity of the visitor from the identity cookie; personal data, kept for at least seven years.
  /// </summary>
  [JsonDocumentation(
     "Draritix web identity of the visitor from the identity cookie; personal data, kept for at least seven years.",
     AvailableSince = "27.0"
    )]
  [JsonProperty("Iwid")]
  [System.Text.Json.Serialization.JsonPropertyName("Iwid")]
  public string Iwid { get; set; }

  /// <summary>
  /// Unique identifier of the organisation of the logged-on user, when logged on.
  /// </summary>
  [JsonDocumentation(
     "Unique identifier of the organisation of the logged-on user, when logged on.",
     AvailableSince = "27.0"
    )]
  [JsonProperty("PartyUid")]
  [System.Text.Json.Serialization.JsonPropertyName("PartyUid")]
  public Guid? PartyUid { get; set; }

  /// <summary>
  /// Number of bytes sent; less than the size for a cancelled or partial download.
  /// </summary>
  [JsonDocumentation(
     "Number of bytes sent; less than the size for a cancelled or partial download.",
     Example = "83886080",
     AvailableSince = "27.0"
    )]
  [JsonProperty("BytesSent")]
  [System.Text.Json.Serialization.JsonPropertyName("BytesSent")]
  public long? BytesSent { get; set; }

  /// <summary>
  /// Whether a byte range was asked for.
  /// </summary>
  [JsonDocumentation(
     "Whether a byte range was asked for.",
     Example = "false",
     AvailableSince = "27.0"
    )]
  [JsonProperty("RangeFlag")]
  [System.Text.Json.Serialization.JsonPropertyName("RangeFlag")]
  public bool? RangeFlag { get; set; }

  /// <summary>
  /// Whether the file came from the file cache of the node.
  /// </summary>
  [JsonDocumentation(
     "Whether the file came from the file cache of the node.",
     Example = "true",
     AvailableSince = "27.0"
    )]
  [JsonProperty("CacheHitFlag")]
  [System.Text.Json.Serialization.JsonPropertyName("CacheHitFlag")]
  public bool? CacheHitFlag { get; set; }

  /// <summary>
  /// HTTP status of the answer.
  /// </summary>
  [JsonDocumentation(
     "HTTP status of the answer.",
     Example = "200",
     AvailableSince = "27.0"
    )]
  [JsonProperty("HttpStatus")]
  [System.Text.Json.Serialization.JsonPropertyName("HttpStatus")]
  public int? HttpStatus { get; set; }

  /// <summary>
  /// Node of Draritix Cloud that served the download.
  /// </summary>
  [JsonDocumentation(
     "Node of Draritix Cloud that served the download.",
     Example = "cloud-node-1",
     AvailableSince = "27.0"
    )]
  [JsonProperty("NodeName")]
  [System.Text.Json.Serialization.JsonPropertyName("NodeName")]
  public string NodeName { get; set; }

  /// <summary>
  /// The value comes from typeof rather than a literal, so renaming the class or moving it to
  /// another namespace changes the text written into every log record. Readers that pick the JSON
  /// shape by this name would then no longer recognise new records, while records already written
  /// keep the old name. The field is readonly and the MetadataType property has only a getter, so
  /// neither Newtonsoft.Json nor System.Text.Json can set it when reading. An incoming MetadataType
  /// is therefore dropped, and a deserialised object always reports this type's own full name,
  /// whatever the JSON held. Adding a setter would let the stored text override the real type. Each
  /// instance evaluates the expression when it is constructed, which yields the same string every
  /// time, for example Draritix.Cloud.Shared.Models.DownloadLogEntryModel.
  /// </summary>
  private readonly string _MetadataType = typeof(DownloadLogEntryModel).FullName;
}

/// <summary>
/// A batch of at most 100 downloads for the download log, written after the answers were sent.
/// </summary>
[JsonDocumentation(
   "A batch of at most 100 downloads for the download log, written after the answers were sent.",
   Title = "Download Log Batch",
   AvailableSince = "27.0"
  )]
public class DownloadLogBatchModel
{
  /// <summary>
  /// Full name of the .NET type of this object, <c>Draritix.Cloud.Shared.Models.DownloadLogBatchModel</c>, which tells a reader what shape the JSON has.
  /// </summary>
  [JsonDocumentation(
     "Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.DownloadLogBatchModel, which tells a reader what shape the JSON has.",
     Example = "Draritix.Cloud.Shared.Models.DownloadLogBatchModel",
     AvailableSince = "27.0"
    )]
  [JsonProperty("MetadataType")]
  [System.Text.Json.Serialization.JsonPropertyName("MetadataType")]
  public string MetadataType { get { return _MetadataType; } }

  /// <summary>
  /// The downloads.
  /// </summary>
  [JsonDocumentation(
     "The downloads.",
     AvailableSince = "27.0"
    )]
  [JsonProperty("Entries")]
  [System.Text.Json.Serialization.JsonPropertyName("Entries")]
  public List<DownloadLogEntryModel> Entries { get; set; } = new List<DownloadLogEntryModel>();

  /// <summary>
  /// As in the entry model, the name is taken from typeof, so the JSON reports
  /// Draritix.Cloud.Shared.Models.DownloadLogBatchModel for as long as the class keeps its name and
  /// namespace. Because the property has no setter and the field is readonly, deserialising a batch
  /// never takes the name from the incoming text. Each entry inside Entries still carries its own
  /// MetadataType, so a reader can tell the batch from its records by this name alone.
  /// </summary>
  private readonly string _MetadataType = typeof(DownloadLogBatchModel).FullName;
}
