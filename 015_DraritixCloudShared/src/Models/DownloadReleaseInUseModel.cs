using System.Text.Json.Serialization;
using Draritix.Basics;
using Draritix.Data;

using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// A release of a deliverable that a client used in the last 180 days, from the sessions and the
/// logging; never offered for removal.
/// </summary>
[JsonDocumentation(
   "A release of a deliverable that a client used in the last 180 days, from the sessions and the logging; never offered for removal.",
   Title = "Release in Use",
   AvailableSince = "27.0"
)]
public class DownloadReleaseInUseModel
{
   /// <summary>
   /// Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.DownloadReleaseInUseModel,
   /// which tells a reader what shape the JSON has.
   /// </summary>
   [JsonDocumentation(
      "Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.DownloadReleaseInUseModel, which tells a reader what shape the JSON has.",
      Example = "Draritix.Cloud.Shared.Models.DownloadReleaseInUseModel",
      AvailableSince = "27.0"
   )]
   [JsonProperty("MetadataType")]
   [JsonPropertyName("MetadataType")]
   public string MetadataType { get; } = typeof(DownloadReleaseInUseModel).FullName;

   /// <summary>
   /// Unique identifier of the deliverable.
   /// </summary>
   [JsonDocumentation(
      "Unique identifier of the deliverable.",
      AvailableSince = "27.0"
   )]
   [ObtaRelbaseColumnName("dle_uid")]
   [JsonProperty("DeliverableUid")]
   [JsonPropertyName("DeliverableUid")]
   public Guid? DeliverableUid { get; set; }

   /// <summary>
   /// Code of the deliverable.
   /// </summary>
   [JsonDocumentation(
      "Code of the deliverable.",
      Example = "draritix-query-tool",
      AvailableSince = "27.0"
   )]
   [ObtaRelbaseColumnName("deliverable_code")]
   [JsonProperty("DeliverableCode")]
   [JsonPropertyName("DeliverableCode")]
   public string DeliverableCode { get; set; }

   /// <summary>
   /// Name of the product as shown to users.
   /// </summary>
   [JsonDocumentation(
      "Name of the product as shown to users.",
      Example = "Draritix Query Tool",
      AvailableSince = "27.0"
   )]
   [ObtaRelbaseColumnName("product_name")]
   [JsonProperty("ProductName")]
   [JsonPropertyName("ProductName")]
   public string ProductName { get; set; }

   /// <summary>
   /// Code of the release in use.
   /// </summary>
   [JsonDocumentation(
      "Code of the release in use.",
      Example = "27.0.40",
      AvailableSince = "27.0"
   )]
   [ObtaRelbaseColumnName("release_code")]
   [JsonProperty("ReleaseCode")]
   [JsonPropertyName("ReleaseCode")]
   public string ReleaseCode { get; set; }

   /// <summary>
   /// State of the release in use.
   /// </summary>
   [JsonDocumentation(
      "State of the release in use.",
      Example = "PROD",
      AvailableSince = "27.0"
   )]
   [ObtaRelbaseColumnName("release_state")]
   [JsonProperty("ReleaseState")]
   [JsonPropertyName("ReleaseState")]
   public string ReleaseState { get; set; }

   /// <summary>
   /// Moment in UTC at which the release was last seen in use.
   /// </summary>
   [JsonDocumentation(
      "Moment in UTC at which the release was last seen in use.",
      AvailableSince = "27.0"
   )]
   [ObtaRelbaseColumnName("date_last_seen")]
   [JsonProperty("DateLastSeenUtc")]
   [JsonPropertyName("DateLastSeenUtc")]
   public DateTime? DateLastSeenUtc { get; set; }

   /// <summary>
   /// Number of sessions that used the release.
   /// </summary>
   [JsonDocumentation(
      "Number of sessions that used the release.",
      AvailableSince = "27.0"
   )]
   [ObtaRelbaseColumnName("session_count")]
   [JsonProperty("SessionCount")]
   [JsonPropertyName("SessionCount")]
   public long? SessionCount { get; set; }

   /// <summary>
   /// Number of organisations that used the release.
   /// </summary>
   [JsonDocumentation(
      "Number of organisations that used the release.",
      AvailableSince = "27.0"
   )]
   [ObtaRelbaseColumnName("party_count")]
   [JsonProperty("PartyCount")]
   [JsonPropertyName("PartyCount")]
   public long? PartyCount { get; set; }
}
