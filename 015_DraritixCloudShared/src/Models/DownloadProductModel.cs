using System.Collections.Generic;
using System.Text.Json.Serialization;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Web.Core;

using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
///   One product on the downloads overview, with the file of its recommended production release per platform.
/// </summary>
[JsonDocumentation("One product on the downloads overview, with the file of its recommended production release per platform.", Title="Download Product", AvailableSince="27.0")]  
public class DownloadProductModel
{
  /// <summary>
  ///   Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.DownloadProductModel, which tells a reader what shape the JSON has. 
  /// </summary>
  [JsonProperty("MetadataType")]
  [JsonPropertyName("MetadataType")]
  [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.DownloadProductModel, which tells a reader what shape the JSON has.", Example="Draritix.Cloud.Shared.Models.DownloadProductModel", AvailableSince="27.0")]  
  public string MetadataType { get; } = typeof(DownloadProductModel).FullName;

  /// <summary>
  ///   Code of the deliverable.
  /// </summary>
  [JsonProperty("DeliverableCode")]
  [JsonPropertyName("DeliverableCode")]
  [JsonDocumentation("Code of the deliverable.", Example="draritix-query-tool", AvailableSince="27.0")]  
  public string DeliverableCode { get; set; }

  /// <summary>
  ///   Name of the product as shown to users.
  /// </summary>
  [JsonProperty("ProductName")]
  [JsonPropertyName("ProductName")]
  [JsonDocumentation("Name of the product as shown to users.", Example="Draritix Query Tool", AvailableSince="27.0")]  
  public string ProductName { get; set; }

  /// <summary>
  ///   Code of the group under which the product is listed.
  /// </summary>
  [JsonProperty("DownloadsGroupCode")]
  [JsonPropertyName("DownloadsGroupCode")]
  [JsonDocumentation("Code of the group under which the product is listed.", Example="DESKTOP", AvailableSince="27.0")]  
  public string DownloadsGroupCode { get; set; }

  /// <summary>
  ///   Position of the product within its group.
  /// </summary>
  [JsonProperty("DownloadsSortOrder")]
  [JsonPropertyName("DownloadsSortOrder")]
  [JsonDocumentation("Position of the product within its group.", Example="10", AvailableSince="27.0")]  
  public int? DownloadsSortOrder { get; set; }

  /// <summary>
  ///   Code of the newest production release of the product; empty when it has none yet.
  /// </summary>
  [JsonProperty("RecommendedReleaseCode")]
  [JsonPropertyName("RecommendedReleaseCode")]
  [JsonDocumentation("Code of the newest production release of the product; empty when it has none yet.", Example="27.0.101", AvailableSince="27.0")]  
  public string RecommendedReleaseCode { get; set; }

  /// <summary>
  ///   The file of the newest production release per operating system and architecture.
  /// </summary>
  [JsonProperty("Files")]
  [JsonPropertyName("Files")]
  [JsonDocumentation("The file of the newest production release per operating system and architecture.", AvailableSince="27.0")]  
  public List<DownloadFileModel> Files { get; set; } = [];
}
