/*
 * Holds the sender details shared by requests to Customer Service: installation, licence,
 * application, GUI module, user, data container and pool identity, plus the time the request
 * occurred. Each property is written under the same JSON name by both Newtonsoft.Json and
 * System.Text.Json, except TimeOccurredUtc, which appears as TimeOccurred. The class implements
 * IMeasurable, so a request's approximate memory footprint can be computed. Derived requests such
 * as AiIssueReportRequestV1 override GetEstimateSizeBytes, call this base version and add their
 * own fields, so the sender fields are counted exactly once per request.
 */
using System;

using Newtonsoft.Json;

namespace Draritix.Basics;

/// <summary>
/// Base members that identify the sender of a request to Draritix Customer Service: installation, licence, application, GUI and user.
/// </summary>
[JsonDocumentation("Base members that identify the sender of a request to Draritix Customer Service: installation, licence, application, GUI and user.", Title="Base Customer Service Request", AvailableSince="27.0")]
public abstract class BaseCustomerServiceRequest: IMeasurable
{
  /// <inheritdoc/>
  public virtual long GetEstimateSizeBytes(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Sums the SizeUtility estimate of each of the fourteen properties declared in this class,
    // strings and the DateTime alike, without caching, so the result follows the current property
    // values. A property added to this class is not counted until it is added to this sum as well.
    // The owner and executionOptions are only passed through to SizeUtility. Derived classes build
    // on this figure: AiIssueReportRequestV1 adds its own strings plus every parameter key and
    // value.
    return
      SizeUtility.GetEstimateSizeBytes(owner, executionOptions, Draretro) +
      SizeUtility.GetEstimateSizeBytes(owner, executionOptions, TimeOccurredUtc) +
      SizeUtility.GetEstimateSizeBytes(owner, executionOptions, LicenseContractCode) +
      SizeUtility.GetEstimateSizeBytes(owner, executionOptions, LicenseKeyIdentifier) +
      SizeUtility.GetEstimateSizeBytes(owner, executionOptions, ApplicationName) +
      SizeUtility.GetEstimateSizeBytes(owner, executionOptions, ApplicationVersion) +
      SizeUtility.GetEstimateSizeBytes(owner, executionOptions, GuiOsUser) +
      SizeUtility.GetEstimateSizeBytes(owner, executionOptions, GuiMachine) +
      SizeUtility.GetEstimateSizeBytes(owner, executionOptions, GuiModule) +
      SizeUtility.GetEstimateSizeBytes(owner, executionOptions, GuiModuleName) +
      SizeUtility.GetEstimateSizeBytes(owner, executionOptions, GuiModuleVersion) +
      SizeUtility.GetEstimateSizeBytes(owner, executionOptions, Iuid) +
      SizeUtility.GetEstimateSizeBytes(owner, executionOptions, DataContainerId) +
      SizeUtility.GetEstimateSizeBytes(owner, executionOptions, PoolIdentity);
  }

  /// <summary>
  /// Draritix Installation ID of the sender.
  /// </summary>
  [JsonDocumentation("Draritix Installation ID identifying the installation that sends the request.", AvailableSince="27.0")]
  [Newtonsoft.Json.JsonProperty("Draretro")]
  [System.Text.Json.Serialization.JsonPropertyName("Draretro")]
  public string? Draretro { get; set; }

  /// <summary>
  /// Date and time the request occurred.
  /// </summary>
  [JsonDocumentation("Date and time (UTC) the request occurred.", Example = "2026-01-01T00:00:00Z", AvailableSince="27.0")]
  [Newtonsoft.Json.JsonProperty("TimeOccurred")]
  [System.Text.Json.Serialization.JsonPropertyName("TimeOccurred")]
  public DateTime TimeOccurredUtc { get; set; }

  /// <summary>
  /// License contract code.
  /// </summary>
  [JsonDocumentation("Code of the licence contract of the sender.", AvailableSince="27.0")]
  [Newtonsoft.Json.JsonProperty("LicenseContractCode")]
  [System.Text.Json.Serialization.JsonPropertyName("LicenseContractCode")]
  public string? LicenseContractCode { get; set; }

  /// <summary>
  /// Identifier of the licence key.
  /// </summary>
  [JsonDocumentation("Identifier of the licence key of the sender.", AvailableSince="27.0")]
  [Newtonsoft.Json.JsonProperty("LicenseKeyIdentifier")]
  [System.Text.Json.Serialization.JsonPropertyName("LicenseKeyIdentifier")]
  public string? LicenseKeyIdentifier { get; set; }

  /// <summary>
  /// Application name.
  /// </summary>
  [JsonDocumentation("Name of the sending application, without version.", AvailableSince="27.0")]
  [Newtonsoft.Json.JsonProperty("ApplicationName")]
  [System.Text.Json.Serialization.JsonPropertyName("ApplicationName")]
  public string? ApplicationName { get; set; }

  /// <summary>
  /// Application version.
  /// </summary>
  [JsonDocumentation("Version of the sending application.", AvailableSince="27.0")]
  [Newtonsoft.Json.JsonProperty("ApplicationVersion")]
  [System.Text.Json.Serialization.JsonPropertyName("ApplicationVersion")]
  public string? ApplicationVersion { get; set; }

  /// <summary>
  /// Operating system user.
  /// </summary>
  [JsonDocumentation("Operating system user the sending application runs as.", AvailableSince="27.0")]
  [Newtonsoft.Json.JsonProperty("GuiOsUser")]
  [System.Text.Json.Serialization.JsonPropertyName("GuiOsUser")]
  public string? GuiOsUser { get; set; }

  /// <summary>
  /// Machine name.
  /// </summary>
  [JsonDocumentation("Name of the machine the sending application runs on.", AvailableSince="27.0")]
  [Newtonsoft.Json.JsonProperty("GuiMachine")]
  [System.Text.Json.Serialization.JsonPropertyName("GuiMachine")]
  public string? GuiMachine { get; set; }

  /// <summary>
  /// Module.
  /// </summary>
  [JsonDocumentation("Module of the sending application.", AvailableSince="27.0")]
  [Newtonsoft.Json.JsonProperty("GuiModule")]
  [System.Text.Json.Serialization.JsonPropertyName("GuiModule")]
  public string? GuiModule { get; set; }

  /// <summary>
  /// Module name.
  /// </summary>
  [JsonDocumentation("Name of the module of the sending application.", AvailableSince="27.0")]
  [Newtonsoft.Json.JsonProperty("GuiModuleName")]
  [System.Text.Json.Serialization.JsonPropertyName("GuiModuleName")]
  public string? GuiModuleName { get; set; }

  /// <summary>
  /// Module version.
  /// </summary>
  [JsonDocumentation("Version of the module of the sending application.", AvailableSince="27.0")]
  [Newtonsoft.Json.JsonProperty("GuiModuleVersion")]
  [System.Text.Json.Serialization.JsonPropertyName("GuiModuleVersion")]
  public string? GuiModuleVersion { get; set; }

  /// <summary>
  /// Draritix User ID.
  /// </summary>
  [JsonDocumentation("Draritix user ID of the user on whose behalf the request is sent.", AvailableSince="27.0")]
  [Newtonsoft.Json.JsonProperty("Iuid")]
  [System.Text.Json.Serialization.JsonPropertyName("Iuid")]
  public string? Iuid { get; set; }

  /// <summary>
  /// ID of the data container the request concerns.
  /// </summary>
  [JsonDocumentation("ID of the data container the request concerns.", AvailableSince="27.0")]
  [Newtonsoft.Json.JsonProperty("DataContainerId")]
  [System.Text.Json.Serialization.JsonPropertyName("DataContainerId")]
  public string? DataContainerId { get; set; }

  /// <summary>
  /// Pool identity of the user on whose behalf the request is sent.
  /// </summary>
  [JsonDocumentation("Pool identity of the user on whose behalf the request is sent.", AvailableSince="27.0")]
  [Newtonsoft.Json.JsonProperty("PoolIdentity")]
  [System.Text.Json.Serialization.JsonPropertyName("PoolIdentity")]
  public string? PoolIdentity { get; set; }
}
