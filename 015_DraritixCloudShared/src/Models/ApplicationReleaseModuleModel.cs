using System;
using Draritix.Basics;
using Draritix.Data;

using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// A module of an application as it was at the moment of a release.
/// </summary>
[JsonDocumentation("A module of an application as it was at the moment of a release.", Title="Application release module", AvailableSince="27.1")]
public class ApplicationReleaseModuleModel
{
  /// <summary>
  /// Unique identifier of the release module.
  /// </summary>
  [JsonDocumentation("Unique identifier of the release module.", AvailableSince="27.1")]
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
  /// Unique identifier of the module that was copied.
  /// </summary>
  [JsonDocumentation("Unique identifier of the module that was copied.", AvailableSince="27.1")]
  [ObtaRelbaseColumnName("ame_uid")]
  [JsonProperty("ModuleUid")]
  [JsonPropertyName("ModuleUid")]
  public Guid ModuleUid { get; set; }

  /// <summary>
  /// Code of the module.
  /// </summary>
  [JsonDocumentation("Code of the module.", AvailableSince="27.1")]
  [ObtaRelbaseColumnName("code")]
  [JsonProperty("Code")]
  [JsonPropertyName("Code")]
  public string Code { get; set; }

  /// <summary>
  /// Source code of the module at the moment of release.
  /// </summary>
  [JsonDocumentation("Source code of the module at the moment of release.", AvailableSince="27.1")]
  [ObtaRelbaseColumnName("source_code")]
  [JsonProperty("SourceCode")]
  [JsonPropertyName("SourceCode")]
  public string SourceCode { get; set; }

  /// <summary>
  /// Whether the module can be run.
  /// </summary>
  [JsonDocumentation("Whether the module can be run.", AvailableSince="27.1")]
  [ObtaRelbaseColumnName("executable_flag")]
  [JsonProperty("Executable")]
  [JsonPropertyName("Executable")]
  public bool Executable { get; set; }

  /// <summary>
  /// Unique identifier of the module language.
  /// </summary>
  [JsonDocumentation("Unique identifier of the module language.", AvailableSince="27.1")]
  [ObtaRelbaseColumnName("mle_uid")]
  [JsonProperty("ModuleLanguageUid")]
  [JsonPropertyName("ModuleLanguageUid")]
  public Guid ModuleLanguageUid { get; set; }

  /// <summary>
  /// Code of the module language.
  /// </summary>
  [JsonDocumentation("Code of the module language.", AvailableSince="27.1")]
  [ObtaRelbaseColumnName("mle_code")]
  [JsonProperty("ModuleLanguageCode")]
  [JsonPropertyName("ModuleLanguageCode")]
  public string ModuleLanguageCode { get; set; }

  /// <summary>
  /// MIME content type of the module language.
  /// </summary>
  [JsonDocumentation("MIME content type of the module language.", AvailableSince="27.1")]
  [ObtaRelbaseColumnName("mle_mime_content_type")]
  [JsonProperty("ModuleLanguageMimeContentType")]
  [JsonPropertyName("ModuleLanguageMimeContentType")]
  public string ModuleLanguageMimeContentType { get; set; }

  /// <summary>
  /// Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.ApplicationReleaseModuleModel, which tells a
  /// reader what shape the JSON has.
  /// </summary>
  [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.ApplicationReleaseModuleModel, which tells a reader what shape the JSON has.", AvailableSince="27.1")]
  [JsonProperty("MetadataType")]
  [JsonPropertyName("MetadataType")]
  public string MetadataType { get; } = typeof(ApplicationReleaseModuleModel).FullName;
}
