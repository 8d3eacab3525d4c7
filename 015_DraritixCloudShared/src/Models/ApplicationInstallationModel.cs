using System;
using Draritix.Basics;
using Draritix.Data;

using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// An application of the app store installed by an organisation, for all its users.
/// </summary>
[JsonDocumentation("An application of the app store installed by an organisation, for all its users.", Title="Application installation", AvailableSince="27.1")]
public class ApplicationInstallationModel
{
  /// <summary>
  /// Identifier of the installation.
  /// </summary>
  [JsonDocumentation("Identifier of the installation.", AvailableSince="27.1")]
  [ObtaRelbaseColumnName("id")]
  [JsonProperty("Id")]
  [JsonPropertyName("Id")]
  public long? Id { get; set; }

  /// <summary>
  /// Unique identifier of the installation; the key an application stores its rows under.
  /// </summary>
  [JsonDocumentation("Unique identifier of the installation; the key an application stores its rows under.", AvailableSince="27.1")]
  [ObtaRelbaseColumnName("uid")]
  [JsonProperty("Uid")]
  [JsonPropertyName("Uid")]
  public Guid Uid { get; set; }

  /// <summary>
  /// Unique identifier of the installed application.
  /// </summary>
  [JsonDocumentation("Unique identifier of the installed application.", AvailableSince="27.1")]
  [ObtaRelbaseColumnName("app_uid")]
  [JsonProperty("ApplicationUid")]
  [JsonPropertyName("ApplicationUid")]
  public Guid ApplicationUid { get; set; }

  /// <summary>
  /// Name of the installed application.
  /// </summary>
  [JsonDocumentation("Name of the installed application.", AvailableSince="27.1")]
  [ObtaRelbaseColumnName("app_name")]
  [JsonProperty("ApplicationName")]
  [JsonPropertyName("ApplicationName")]
  public string ApplicationName { get; set; }

  /// <summary>
  /// Identifier of the user organisation.
  /// </summary>
  [JsonDocumentation("Identifier of the user organisation.", AvailableSince="27.1")]
  [ObtaRelbaseColumnName("pty_id")]
  [JsonProperty("PartyId")]
  [JsonPropertyName("PartyId")]
  public long PartyId { get; set; }

  /// <summary>
  /// Name of the user organisation.
  /// </summary>
  [JsonDocumentation("Name of the user organisation.", AvailableSince="27.1")]
  [ObtaRelbaseColumnName("pty_name")]
  [JsonProperty("PartyName")]
  [JsonPropertyName("PartyName")]
  public string PartyName { get; set; }

  /// <summary>
  /// ACTIVE opens; REMOVED does not open.
  /// </summary>
  [JsonDocumentation("ACTIVE opens; REMOVED does not open.", AvailableSince="27.1")]
  [ObtaRelbaseColumnName("state")]
  [JsonProperty("State")]
  [JsonPropertyName("State")]
  public string State { get; set; }

  /// <summary>
  /// Moment in UTC of the latest install.
  /// </summary>
  [JsonDocumentation("Moment in UTC of the latest install.", AvailableSince="27.1")]
  [ObtaRelbaseColumnName("date_installed")]
  [JsonProperty("DateInstalled")]
  [JsonPropertyName("DateInstalled")]
  public DateTime DateInstalled { get; set; }

  /// <summary>
  /// Identifier of the superuser who installed it.
  /// </summary>
  [JsonDocumentation("Identifier of the superuser who installed it.", AvailableSince="27.1")]
  [ObtaRelbaseColumnName("piy_id_installed_by")]
  [JsonProperty("InstalledByPoolIdentityId")]
  [JsonPropertyName("InstalledByPoolIdentityId")]
  public long InstalledByPoolIdentityId { get; set; }

  /// <summary>
  /// Name of the superuser who installed it.
  /// </summary>
  [JsonDocumentation("Name of the superuser who installed it.", AvailableSince="27.1")]
  [ObtaRelbaseColumnName("installed_by_name")]
  [JsonProperty("InstalledByName")]
  [JsonPropertyName("InstalledByName")]
  public string InstalledByName { get; set; }

  /// <summary>
  /// Moment in UTC of the removal; empty while installed.
  /// </summary>
  [JsonDocumentation("Moment in UTC of the removal; empty while installed.", AvailableSince="27.1")]
  [ObtaRelbaseColumnName("date_removed")]
  [JsonProperty("DateRemoved")]
  [JsonPropertyName("DateRemoved")]
  public DateTime? DateRemoved { get; set; }

  /// <summary>
  /// Identifier of the superuser who removed it; empty while installed.
  /// </summary>
  [JsonDocumentation("Identifier of the superuser who removed it; empty while installed.", AvailableSince="27.1")]
  [ObtaRelbaseColumnName("piy_id_removed_by")]
  [JsonProperty("RemovedByPoolIdentityId")]
  [JsonPropertyName("RemovedByPoolIdentityId")]
  public long? RemovedByPoolIdentityId { get; set; }

  /// <summary>
  /// Name of the superuser who removed it; empty while installed.
  /// </summary>
  [JsonDocumentation("Name of the superuser who removed it; empty while installed.", AvailableSince="27.1")]
  [ObtaRelbaseColumnName("removed_by_name")]
  [JsonProperty("RemovedByName")]
  [JsonPropertyName("RemovedByName")]
  public string RemovedByName { get; set; }

  /// <summary>
  /// Release the installation is held on; empty follows the current release.
  /// </summary>
  [JsonDocumentation("Release the installation is held on; empty follows the current release.", AvailableSince="27.1")]
  [ObtaRelbaseColumnName("ars_uid_pinned")]
  [JsonProperty("PinnedReleaseUid")]
  [JsonPropertyName("PinnedReleaseUid")]
  public Guid? PinnedReleaseUid { get; set; }

  /// <summary>
  /// Whether the pin waits for a binding the current release needs.
  /// </summary>
  [JsonDocumentation("Whether the pin waits for a binding the current release needs.", AvailableSince="27.1")]
  [ObtaRelbaseColumnName("pinned_for_bindings_flag")]
  [JsonProperty("PinnedForBindings")]
  [JsonPropertyName("PinnedForBindings")]
  public bool PinnedForBindings { get; set; }

  /// <summary>
  /// Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.ApplicationInstallationModel, which tells a reader what shape the JSON has.
  /// </summary>
  [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.ApplicationInstallationModel, which tells a reader what shape the JSON has.", AvailableSince="27.1")]
  [JsonProperty("MetadataType")]
  [JsonPropertyName("MetadataType")]
  public string MetadataType { get; } = typeof(ApplicationInstallationModel).FullName;
}
