using System;
using Draritix.Basics;
using Draritix.Data;

using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// A requirement a release of an application needs, frozen at the moment of release.
/// </summary>
[JsonDocumentation("A requirement a release of an application needs, frozen at the moment of release.", Title="Application release requirement", AvailableSince="27.1")]
public class ApplicationReleaseRequirementModel
{
  /// <summary>
  /// Unique identifier of the release requirement.
  /// </summary>
  [JsonDocumentation("Unique identifier of the release requirement.", AvailableSince="27.1")]
  [ObtaRelbaseColumnName("uid")]
  [JsonProperty("Uid")]
  [JsonPropertyName("Uid")]
  public Guid Uid { get; set; }

  /// <summary>
  /// Unique identifier of the release.
  /// </summary>
  [JsonDocumentation("Unique identifier of the release.", AvailableSince="27.1")]
  [ObtaRelbaseColumnName("ars_uid")]
  [JsonProperty("ReleaseUid")]
  [JsonPropertyName("ReleaseUid")]
  public Guid ReleaseUid { get; set; }

  /// <summary>
  /// Unique identifier of the requirement.
  /// </summary>
  [JsonDocumentation("Unique identifier of the requirement.", AvailableSince="27.1")]
  [ObtaRelbaseColumnName("amr_uid")]
  [JsonProperty("RequirementUid")]
  [JsonPropertyName("RequirementUid")]
  public Guid RequirementUid { get; set; }

  /// <summary>
  /// Whether the release opens only once the requirement is bound.
  /// </summary>
  [JsonDocumentation("Whether the release opens only once the requirement is bound.", AvailableSince="27.1")]
  [ObtaRelbaseColumnName("mandatory_flag")]
  [JsonProperty("Mandatory")]
  [JsonPropertyName("Mandatory")]
  public bool Mandatory { get; set; }

  /// <summary>
  /// Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.ApplicationReleaseRequirementModel, which tells
  /// a reader what shape the JSON has.
  /// </summary>
  [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.ApplicationReleaseRequirementModel, which tells a reader what shape the JSON has.", AvailableSince="27.1")]
  [JsonProperty("MetadataType")]
  [JsonPropertyName("MetadataType")]
  public string MetadataType { get; } = typeof(ApplicationReleaseRequirementModel).FullName;
}
