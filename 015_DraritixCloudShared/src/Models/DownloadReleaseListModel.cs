using System.Collections.Generic;
using System.Text.Json.Serialization;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Web.Core;

using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
///   Every published file of every release of one product, newest release first.
/// </summary>
[JsonDocumentation("Every published file of every release of one product, newest release first.", Title="Download Releases", AvailableSince="27.0")]  
public class DownloadReleaseListModel
{
  /// <summary>
  ///   Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.DownloadReleaseListModel, which tells a reader what shape the JSON has. 
  /// </summary>
  [JsonProperty("MetadataType")]
  [JsonPropertyName("MetadataType")]
  [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.DownloadReleaseListModel, which tells a reader what shape the JSON has.", Example="Draritix.Cloud.Shared.Models.DownloadReleaseListModel", AvailableSince="27.0")]  
  public string MetadataType { get; } = typeof(DownloadReleaseListModel).FullName;

  /// <summary>
  ///   Code of the deliverable.
  /// </summary>
  [JsonProperty("DeliverableCode")]
  [JsonPropertyName("DeliverableCode")]
  [JsonDocumentation("Code of the deliverable.", Example="draritix-query-tool", AvailableSince="27.0")]  
  public string DeliverableCode { get; set; }

  /// <summary>
  ///   Name of the product as shown to users; empty when the product has no published file.
  /// </summary>
  [JsonProperty("ProductName")]
  [JsonPropertyName("ProductName")]
  [JsonDocumentation("Name of the product as shown to users; empty when the product has no published file.", Example="Draritix Query Tool", AvailableSince="27.0")]  
  public string ProductName { get; set; }

  /// <summary>
  ///   Code of the newest production release, shown first and highlighted.
  /// </summary>
  [JsonProperty("RecommendedReleaseCode")]
  [JsonPropertyName("RecommendedReleaseCode")]
  [JsonDocumentation("Code of the newest production release, shown first and highlighted.", Example="27.0.101", AvailableSince="27.0")]  
  public string RecommendedReleaseCode { get; set; }

  /// <summary>
  ///   Every published file, ordered by release from new to old, then by operating system and architecture.
  /// </summary>
  [JsonProperty("Files")]
  [JsonPropertyName("Files")]
  [JsonDocumentation("Every published file, ordered by release from new to old, then by operating system and architecture.", AvailableSince="27.0")]
  public List<DownloadFileModel> Files { get; set; } = [];
}
