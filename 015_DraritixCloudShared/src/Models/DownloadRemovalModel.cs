using System.Text.Json.Serialization;
using Draritix.Basics;
using Draritix.Data;

using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// A removal of files and image tags from Scaleway with its state, counters and journal per object.
/// </summary>
[JsonDocumentation(
   "A removal of files and image tags from Scaleway with its state, counters and journal per object.",
   Title = "Download Removal",
   AvailableSince = "27.0"
)]
public class DownloadRemovalModel
{
   /// <summary>
   /// Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.DownloadRemovalModel,
   /// which tells a reader what shape the JSON has.
   /// </summary>
   [JsonDocumentation(
      "Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.DownloadRemovalModel, which tells a reader what shape the JSON has.",
      Example = "Draritix.Cloud.Shared.Models.DownloadRemovalModel",
      AvailableSince = "27.0"
   )]
   [JsonProperty("MetadataType")]
   [JsonPropertyName("MetadataType")]
   public string MetadataType { get; } = typeof(DownloadRemovalModel).FullName;

   /// <summary>
   /// Unique identifier of the removal.
   /// </summary>
   [JsonDocumentation(
      "Unique identifier of the removal.",
      AvailableSince = "27.0"
   )]
   [ObtaRelbaseColumnName("uid")]
   [JsonProperty("Uid")]
   [JsonPropertyName("Uid")]
   public Guid? Uid { get; set; }

   /// <summary>
   /// What the administrator called the removal.
   /// </summary>
   [JsonDocumentation(
      "What the administrator called the removal.",
      Example = "Beta releases of 26.1",
      AvailableSince = "27.0"
   )]
   [ObtaRelbaseColumnName("description")]
   [JsonProperty("Description")]
   [JsonPropertyName("Description")]
   public string Description { get; set; }

   /// <summary>
   /// The selection as JSON, so it can be repeated and audited.
   /// </summary>
   [JsonDocumentation(
      "The selection as JSON, so it can be repeated and audited.",
      AvailableSince = "27.0"
   )]
   [ObtaRelbaseColumnName("selection_json")]
   [JsonProperty("SelectionJson")]
   [JsonPropertyName("SelectionJson")]
   public string SelectionJson { get; set; }

   /// <summary>
   /// State: CONFIRMED, RUNNING, COMPLETED, FAILED or CANCELLED.
   /// </summary>
   [JsonDocumentation(
      "State: CONFIRMED, RUNNING, COMPLETED, FAILED or CANCELLED.",
      Example = "RUNNING",
      AvailableSince = "27.0"
   )]
   [ObtaRelbaseColumnName("state")]
   [JsonProperty("State")]
   [JsonPropertyName("State")]
   public string State { get; set; }

   /// <summary>
   /// Number of files selected.
   /// </summary>
   [JsonDocumentation(
      "Number of files selected.",
      AvailableSince = "27.0"
   )]
   [ObtaRelbaseColumnName("file_count")]
   [JsonProperty("FileCount")]
   [JsonPropertyName("FileCount")]
   public long? FileCount { get; set; }

   /// <summary>
   /// Number of image tags selected.
   /// </summary>
   [JsonDocumentation(
      "Number of image tags selected.",
      AvailableSince = "27.0"
   )]
   [ObtaRelbaseColumnName("image_count")]
   [JsonProperty("ImageCount")]
   [JsonPropertyName("ImageCount")]
   public long? ImageCount { get; set; }

   /// <summary>
   /// Total size in bytes of the selection.
   /// </summary>
   [JsonDocumentation(
      "Total size in bytes of the selection.",
      AvailableSince = "27.0"
   )]
   [ObtaRelbaseColumnName("byte_count")]
   [JsonProperty("ByteCount")]
   [JsonPropertyName("ByteCount")]
   public long? ByteCount { get; set; }

   /// <summary>
   /// Number of files removed so far.
   /// </summary>
   [JsonDocumentation(
      "Number of files removed so far.",
      AvailableSince = "27.0"
   )]
   [ObtaRelbaseColumnName("files_removed_count")]
   [JsonProperty("FilesRemovedCount")]
   [JsonPropertyName("FilesRemovedCount")]
   public long? FilesRemovedCount { get; set; }

   /// <summary>
   /// Number of image tags removed so far.
   /// </summary>
   [JsonDocumentation(
      "Number of image tags removed so far.",
      AvailableSince = "27.0"
   )]
   [ObtaRelbaseColumnName("images_removed_count")]
   [JsonProperty("ImagesRemovedCount")]
   [JsonPropertyName("ImagesRemovedCount")]
   public long? ImagesRemovedCount { get; set; }

   /// <summary>
   /// Number of objects whose removal failed so far.
   /// </summary>
   [JsonDocumentation(
      "Number of objects whose removal failed so far.",
      AvailableSince = "27.0"
   )]
   [ObtaRelbaseColumnName("failed_count")]
   [JsonProperty("FailedCount")]
   [JsonPropertyName("FailedCount")]
   public long? FailedCount { get; set; }

   /// <summary>
   /// Moment in UTC at which Draritix Daemon started the removal.
   /// </summary>
   [JsonDocumentation(
      "Moment in UTC at which Draritix Daemon started the removal.",
      AvailableSince = "27.0"
   )]
   [ObtaRelbaseColumnName("date_started")]
   [JsonProperty("DateStartedUtc")]
   [JsonPropertyName("DateStartedUtc")]
   public DateTime? DateStartedUtc { get; set; }

   /// <summary>
   /// Moment in UTC at which Draritix Daemon finished the removal.
   /// </summary>
   [JsonDocumentation(
      "Moment in UTC at which Draritix Daemon finished the removal.",
      AvailableSince = "27.0"
   )]
   [ObtaRelbaseColumnName("date_completed")]
   [JsonProperty("DateCompletedUtc")]
   [JsonPropertyName("DateCompletedUtc")]
   public DateTime? DateCompletedUtc { get; set; }

   /// <summary>
   /// Moment in UTC at which the administrator confirmed the removal.
   /// </summary>
   [JsonDocumentation(
      "Moment in UTC at which the administrator confirmed the removal.",
      AvailableSince = "27.0"
   )]
   [ObtaRelbaseColumnName("date_created")]
   [JsonProperty("DateCreatedUtc")]
   [JsonPropertyName("DateCreatedUtc")]
   public DateTime? DateCreatedUtc { get; set; }

   /// <summary>
   /// User code of the administrator who confirmed the removal.
   /// </summary>
   [JsonDocumentation(
      "User code of the administrator who confirmed the removal.",
      AvailableSince = "27.0"
   )]
   [ObtaRelbaseColumnName("created_by")]
   [JsonProperty("CreatedBy")]
   [JsonPropertyName("CreatedBy")]
   public string CreatedBy { get; set; }

   /// <summary>
   /// Log-on code, the email address, of the administrator who confirmed the removal; empty
   /// when the user code in CreatedBy belongs to no pool identity.
   /// </summary>
   [JsonDocumentation(
      "Log-on code, the email address, of the administrator who confirmed the removal; empty when the user code in CreatedBy belongs to no pool identity.",
      Example  = "jane.doe@example.com",
      AvailableSince = "27.0"
   )]
   [JsonProperty("CreatedByLogOnCode")]
   [JsonPropertyName("CreatedByLogOnCode")]
   public string CreatedByLogOnCode { get; set; }

   /// <summary>
   /// Moment in UTC the removal was last changed.
   /// </summary>
   [JsonDocumentation(
      "Moment in UTC the removal was last changed.",
      AvailableSince = "27.0"
   )]
   [ObtaRelbaseColumnName("date_modified")]
   [JsonProperty("DateModifiedUtc")]
   [JsonPropertyName("DateModifiedUtc")]
   public DateTime? DateModifiedUtc { get; set; }

   /// <summary>
   /// The journal per object; filled when one removal is asked for, empty in a list.
   /// </summary>
   [JsonDocumentation(
      "The journal per object; filled when one removal is asked for, empty in a list.",
      AvailableSince = "27.0"
   )]
   [JsonProperty("Journal")]
   [JsonPropertyName("Journal")]
   public List<DownloadRemovalJournalRowModel> Journal { get; set; } = [];
}
