using System;
using Draritix.Basics;
using Draritix.Data;

using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// A set of bindings of an installation, such as one per Exact Online administration; the user chooses a set when opening the application.
/// </summary>
[JsonDocumentation("A set of bindings of an installation, such as one per Exact Online administration; the user chooses a set when opening the application.", Title="Application installation binding set", AvailableSince="27.1")]
public class ApplicationInstallationBindingSetModel
{
  /// <summary>
  /// Unique ID of the row, assigned on insert.
  /// </summary>
  [JsonDocumentation("Unique ID of the row, assigned on insert.", AvailableSince="27.1")]
  [ObtaRelbaseColumnName("id")]
  [JsonProperty("Id")]
  [JsonPropertyName("Id")]
  public long? Id { get; set; }

  /// <summary>
  /// Unique identifier of the set.
  /// </summary>
  [JsonDocumentation("Unique identifier of the set.", AvailableSince="27.1")]
  [ObtaRelbaseColumnName("uid")]
  [JsonProperty("Uid")]
  [JsonPropertyName("Uid")]
  public Guid Uid { get; set; }

  /// <summary>
  /// Unique identifier of the installation.
  /// </summary>
  [JsonDocumentation("Unique identifier of the installation.", AvailableSince="27.1")]
  [ObtaRelbaseColumnName("ain_uid")]
  [JsonProperty("InstallationUid")]
  [JsonPropertyName("InstallationUid")]
  public Guid InstallationUid { get; set; }

  /// <summary>
  /// Full name of the .NET type of this object, which tells a reader what shape the JSON has.
  /// </summary>
  [JsonDocumentation("Full name of the .NET type of this object, which tells a reader what shape the JSON has.", AvailableSince="27.1")]
  [JsonProperty("MetadataType")]
  [JsonPropertyName("MetadataType")]
  public string MetadataType { get; } = typeof(ApplicationInstallationBindingSetModel).FullName;
}
