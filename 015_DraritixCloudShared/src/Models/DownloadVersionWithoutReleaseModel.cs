using System.Text.Json.Serialization;
using Draritix.Basics;
using Draritix.Data;

using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// An application and version used in the last 180 days that matches no release of a deliverable,
/// from the sessions and the logging.
/// </summary>
[JsonDocumentation(
   "An application and version used in the last 180 days that matches no release of a deliverable, from the sessions and the logging.",
   Title = "Version in Use without a Release",
   AvailableSince = "27.0"
)]
public class DownloadVersionWithoutReleaseModel
{
   /// <summary>
   /// Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.DownloadVersionWithoutReleaseModel,
   /// which tells a reader what shape the JSON has.
   /// </summary>
   [JsonDocumentation(
      "Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.DownloadVersionWithoutReleaseModel, which tells a reader what shape the JSON has.",
      Example = "Draritix.Cloud.Shared.Models.DownloadVersionWithoutReleaseModel",
      AvailableSince = "27.0"
   )]
   [JsonProperty("MetadataType")]
   [JsonPropertyName("MetadataType")]
   public string MetadataType { get; } = typeof(DownloadVersionWithoutReleaseModel).FullName;

   /// <summary>
   /// Name under which the application identified itself in the sessions or the logging.
   /// </summary>
   [JsonDocumentation(
      "Name under which the application identified itself in the sessions or the logging.",
      Example = "Draritix Query Tool",
      AvailableSince = "27.0"
   )]
   [ObtaRelbaseColumnName("application_name")]
   [JsonProperty("ApplicationName")]
   [JsonPropertyName("ApplicationName")]
   public string ApplicationName { get; set; }

   /// <summary>
   /// First three numbers of the version in use.
   /// </summary>
   [JsonDocumentation(
      "First three numbers of the version in use.",
      Example = "27.0.40",
      AvailableSince = "27.0"
   )]
   [ObtaRelbaseColumnName("version_code")]
   [JsonProperty("VersionCode")]
   [JsonPropertyName("VersionCode")]
   public string VersionCode { get; set; }

   /// <summary>
   /// Code of the deliverable whose name matches the application, when one does; empty when the
   /// name matches none.
   /// </summary>
   [JsonDocumentation(
      "Code of the deliverable whose name matches the application, when one does; empty when the name matches none.",
      Example = "draritix-query-tool",
      AvailableSince = "27.0"
   )]
   [ObtaRelbaseColumnName("deliverable_code")]
   [JsonProperty("DeliverableCode")]
   [JsonPropertyName("DeliverableCode")]
   public string DeliverableCode { get; set; }

   /// <summary>
   /// Moment in UTC at which the version was last seen in use.
   /// </summary>
   [JsonDocumentation(
      "Moment in UTC at which the version was last seen in use.",
      AvailableSince = "27.0"
   )]
   [ObtaRelbaseColumnName("date_last_seen")]
   [JsonProperty("DateLastSeenUtc")]
   [JsonPropertyName("DateLastSeenUtc")]
   public DateTime? DateLastSeenUtc { get; set; }

   /// <summary>
   /// Number of sessions that used the version.
   /// </summary>
   [JsonDocumentation(
      "Number of sessions that used the version.",
      AvailableSince = "27.0"
   )]
   [ObtaRelbaseColumnName("session_count")]
   [JsonProperty("SessionCount")]
   [JsonPropertyName("SessionCount")]
   public long? SessionCount { get; set; }

   /// <summary>
   /// Number of organisations that used the version.
   /// </summary>
   [JsonDocumentation(
      "Number of organisations that used the version.",
      AvailableSince = "27.0"
   )]
   [ObtaRelbaseColumnName("party_count")]
   [JsonProperty("PartyCount")]
   [JsonPropertyName("PartyCount")]
   public long? PartyCount { get; set; }
}
