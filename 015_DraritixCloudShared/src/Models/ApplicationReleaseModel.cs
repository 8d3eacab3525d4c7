using System;
using Draritix.Basics;
using Draritix.Data;

using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// A release of an application of the app store: its modules, startup SQL and requirements, frozen at the moment of
/// release.
/// </summary>
[JsonDocumentation("A release of an application of the app store: its modules, startup SQL and requirements, frozen at the moment of release.", Title="Application release", AvailableSince="27.1")]
public class ApplicationReleaseModel
{
  /// <summary>
  /// Identifier of the release.
  /// </summary>
  [JsonDocumentation("Identifier of the release.", AvailableSince="27.1")]
  [ObtaRelbaseColumnName("id")]
  [JsonProperty("Id")]
  [JsonPropertyName("Id")]
  public long? Id { get; set; }

  /// <summary>
  /// Unique identifier of the release.
  /// </summary>
  [JsonDocumentation("Unique identifier of the release.", AvailableSince="27.1")]
  [ObtaRelbaseColumnName("uid")]
  [JsonProperty("Uid")]
  [JsonPropertyName("Uid")]
  public Guid Uid { get; set; }

  /// <summary>
  /// Unique identifier of the application.
  /// </summary>
  [JsonDocumentation("Unique identifier of the application.", AvailableSince="27.1")]
  [ObtaRelbaseColumnName("app_uid")]
  [JsonProperty("ApplicationUid")]
  [JsonPropertyName("ApplicationUid")]
  public Guid ApplicationUid { get; set; }

  /// <summary>
  /// Code the publisher gives the release, such as 2026.11.
  /// </summary>
  [JsonDocumentation("Code the publisher gives the release, such as 2026.11.", AvailableSince="27.1")]
  [ObtaRelbaseColumnName("release_code")]
  [JsonProperty("ReleaseCode")]
  [JsonPropertyName("ReleaseCode")]
  public string ReleaseCode { get; set; }

  /// <summary>
  /// DRAFT, RELEASED or WITHDRAWN.
  /// </summary>
  [JsonDocumentation("DRAFT, RELEASED or WITHDRAWN.", AvailableSince="27.1")]
  [ObtaRelbaseColumnName("state")]
  [JsonProperty("State")]
  [JsonPropertyName("State")]
  public string State { get; set; }

  /// <summary>
  /// Moment in UTC of the release.
  /// </summary>
  [JsonDocumentation("Moment in UTC of the release.", AvailableSince="27.1")]
  [ObtaRelbaseColumnName("date_released")]
  [JsonProperty("DateReleased")]
  [JsonPropertyName("DateReleased")]
  public DateTime? DateReleased { get; set; }

  /// <summary>
  /// What changed, in Markdown.
  /// </summary>
  [JsonDocumentation("What changed, in Markdown.", AvailableSince="27.1")]
  [ObtaRelbaseColumnName("release_notes")]
  [JsonProperty("ReleaseNotes")]
  [JsonPropertyName("ReleaseNotes")]
  public string ReleaseNotes { get; set; }

  /// <summary>
  /// Copy of the startup SQL of the application at the moment of release.
  /// </summary>
  [JsonDocumentation("Copy of the startup SQL of the application at the moment of release.", AvailableSince="27.1")]
  [ObtaRelbaseColumnName("startup_sql")]
  [JsonProperty("StartUpSql")]
  [JsonPropertyName("StartUpSql")]
  public string StartUpSql { get; set; }

  /// <summary>
  /// Copy of the managed startup SQL at the moment of release.
  /// </summary>
  [JsonDocumentation("Copy of the managed startup SQL at the moment of release.", AvailableSince="27.1")]
  [ObtaRelbaseColumnName("managed_startup_sql")]
  [JsonProperty("ManagedStartUpSql")]
  [JsonPropertyName("ManagedStartUpSql")]
  public string ManagedStartUpSql { get; set; }

  /// <summary>
  /// Copy of the staff startup SQL at the moment of release.
  /// </summary>
  [JsonDocumentation("Copy of the staff startup SQL at the moment of release.", AvailableSince="27.1")]
  [ObtaRelbaseColumnName("staff_startup_sql")]
  [JsonProperty("StaffStartUpSql")]
  [JsonPropertyName("StaffStartUpSql")]
  public string StaffStartUpSql { get; set; }

  /// <summary>
  /// Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.ApplicationReleaseModel, which tells a
  /// reader what shape the JSON has.
  /// </summary>
  [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.ApplicationReleaseModel, which tells a reader what shape the JSON has.", AvailableSince="27.1")]
  [JsonProperty("MetadataType")]
  [JsonPropertyName("MetadataType")]
  public string MetadataType { get; } = typeof(ApplicationReleaseModel).FullName;
}
