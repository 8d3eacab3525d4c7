using System;
using Draritix.Basics;
using Draritix.Data;

using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// Whether the working copy of an application still equals its current release: the modules, the startup SQL and the
/// requirements a release freezes.
/// </summary>
[JsonDocumentation("Whether the working copy of an application still equals its current release: the modules, the startup SQL and the requirements a release freezes.", Title="Application release comparison", AvailableSince="27.1")]
public class ApplicationReleaseComparisonModel
{
  /// <summary>
  /// Unique identifier of the current release; empty without one.
  /// </summary>
  [JsonDocumentation("Unique identifier of the current release; empty without one.", AvailableSince="27.1")]
  [JsonProperty("ReleaseUid")]
  [JsonPropertyName("ReleaseUid")]
  public Guid? ReleaseUid { get; set; }

  /// <summary>
  /// Code of the current release, such as 1.7; empty without one.
  /// </summary>
  [JsonDocumentation("Code of the current release, such as 1.7; empty without one.", AvailableSince="27.1")]
  [JsonProperty("ReleaseCode")]
  [JsonPropertyName("ReleaseCode")]
  public string ReleaseCode { get; set; }

  /// <summary>
  /// Whether a module, the startup SQL or a requirement of the working copy differs from the current release; false
  /// without one.
  /// </summary>
  [JsonDocumentation("Whether a module, the startup SQL or a requirement of the working copy differs from the current release; false without one.", AvailableSince="27.1")]
  [JsonProperty("WorkingCopyDiffers")]
  [JsonPropertyName("WorkingCopyDiffers")]
  public bool WorkingCopyDiffers { get; set; }

  /// <summary>
  /// Full name of the .NET type of this object, which tells a reader what shape the JSON has.
  /// </summary>
  [JsonDocumentation("Full name of the .NET type of this object, which tells a reader what shape the JSON has.", AvailableSince="27.1")]
  [JsonProperty("MetadataType")]
  [JsonPropertyName("MetadataType")]
  public string MetadataType { get; } = typeof(ApplicationReleaseComparisonModel).FullName;
}
