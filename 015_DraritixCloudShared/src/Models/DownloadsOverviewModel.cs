using System.Collections.Generic;
using System.Text.Json.Serialization;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Web.Core;

using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
///   The downloads overview: every listed product with the files of its recommended production release.
/// </summary>
[JsonDocumentation("The downloads overview: every listed product with the files of its recommended production release.", Title="Downloads Overview", AvailableSince="27.0")]  
public class DownloadsOverviewModel
{
  /// <summary>
  ///   Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.DownloadsOverviewModel, which tells a reader what shape the JSON has. 
  /// </summary>
  [JsonProperty("MetadataType")]
  [JsonPropertyName("MetadataType")]
  [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.DownloadsOverviewModel, which tells a reader what shape the JSON has.", Example="Draritix.Cloud.Shared.Models.DownloadsOverviewModel", AvailableSince="27.0")]  
  public string MetadataType { get; } = typeof(DownloadsOverviewModel).FullName;

  /// <summary>
  ///   The listed products, ordered by group and position.
  /// </summary>
  [JsonProperty("Products")]
  [JsonPropertyName("Products")]
  [JsonDocumentation("The listed products, ordered by group and position.", AvailableSince="27.0")]  
  public List<DownloadProductModel> Products { get; set; } = [];
}
