using System;

using Draritix.Basics;

using Newtonsoft.Json;

using System.Text.Json.Serialization;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// Attempt to log-on to a party database.
/// </summary>
/// <since negotiator="Draritix.Scheduler.Cloud.Model.IPartyDatabaseLogOnAttempt">27.0</since>
[JsonDocumentation(
  description: "A single attempt to open a party database, its timing and, on failure, the exception raised.",
  Title = "Party Database Log-On Attempt",
  AvailableSince = "27.0")]
public class PartyDatabaseLogOnAttemptModel
{
  /// <since negotiator="Draritix.Scheduler.Cloud.Model.IPartyDatabaseLogOnAttempt">27.0</since>
  [JsonDocumentation(description: "Date and time in UTC at which this log-on attempt started.", Example = "2026-09-26T10:00:00Z", AvailableSince = "27.0")]
  [JsonProperty("LogOnAttemptUtc")]
  [JsonPropertyName("LogOnAttemptUtc")]
  public DateTime LogOnAttemptUtc { get; set; }

  /// <since negotiator="Draritix.Scheduler.Cloud.Model.IPartyDatabaseLogOnAttempt">27.0</since>
  [JsonDocumentation(description: "Message code of the failure, present when the attempt failed.", Example = "itgencld123", AvailableSince = "27.0")]
  [JsonProperty("ExceptionCode")]
  [JsonPropertyName("ExceptionCode")]
  public string ExceptionCode { get; set; }

  /// <since negotiator="Draritix.Scheduler.Cloud.Model.IPartyDatabaseLogOnAttempt">27.0</since>
  [JsonDocumentation(description: "Message text of the failure, present when the attempt failed.", AvailableSince = "27.0")]
  [JsonProperty("ExceptionMessage")]
  [JsonPropertyName("ExceptionMessage")]
  public string ExceptionMessage { get; set; }

  /// <since negotiator="Draritix.Scheduler.Cloud.Model.IPartyDatabaseLogOnAttempt">27.0</since>
  [JsonDocumentation(description: "Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.PartyDatabaseLogOnAttemptModel, which tells a reader what shape the JSON has.", Example = "Draritix.Cloud.Shared.Models.PartyDatabaseLogOnAttemptModel", AvailableSince = "27.0")]
  [JsonProperty("MetadataType")]
  [JsonPropertyName("MetadataType")]
  public string MetadataType { get; } = typeof(PartyDatabaseLogOnAttemptModel).FullName;
}
