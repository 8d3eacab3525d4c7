/*
 * Holds the licence limits and agreement data for a party database as a model that both
 * Newtonsoft.Json and System.Text.Json serialize under the same property names. Each daily cap
 * comes as a total and a fresh pair, and the nullable ones are null when unset. The three
 * agreement dates are serialized as AgreementStartDate, AgreementEndDate and
 * AgreementRegistrationDate, without the Utc suffix of their C# names, so renaming a property does
 * not change its JSON name. MetadataType has no setter and its initializer sets it to this class's
 * full name on every new instance. DecorateException copies a subset of these values into an
 * exception's Data under fixed keys.
 */
using System;

using Draritix.Basics;

using Newtonsoft.Json;

using System.Text.Json.Serialization;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// Licensing restrictions that apply to a party database, from maximum retrieval rates to agreement dates.
/// </summary>
/// <since negotiator="Draritix.Scheduler.Cloud.Model.IPartyDatabaseLicense">23.0</since>
[JsonDocumentation(
  description:
  "Licence limits and agreement dates that apply to a party database, used to enforce daily usage caps and to decorate license exceptions.",
  Title = "Party Database License",
  AvailableSince = "23.0")]
public class PartyDatabaseLicenseModel
{
  /// <since negotiator="Draritix.Scheduler.Cloud.Model.IPartyDatabaseLicense">23.0</since>
  [JsonDocumentation(description: "Minimum age in seconds a Bridge Online OLTP cache item must reach before this subscription type allows it to be refreshed.", Example = "60", AvailableSince = "23.0")]
  [JsonProperty("BridgeOnlineSubscriptionTypeMinAgeSecOltp")]
  [JsonPropertyName("BridgeOnlineSubscriptionTypeMinAgeSecOltp")]
  public long BridgeOnlineSubscriptionTypeMinAgeSecOltp { get; set; }

  /// <since negotiator="Draritix.Scheduler.Cloud.Model.IPartyDatabaseLicense">23.0</since>
  [JsonDocumentation(description: "Maximum number of rows this licence allows to be retrieved per day, cached or not.", Example = "1000000", AvailableSince = "23.0")]
  [JsonProperty("MaxRowsPerDay")]
  [JsonPropertyName("MaxRowsPerDay")]
  public long? MaxRowsPerDay { get; set; }

  /// <since negotiator="Draritix.Scheduler.Cloud.Model.IPartyDatabaseLicense">23.0</since>
  [JsonDocumentation(description: "Maximum number of rows this licence allows to be retrieved freshly, bypassing the cache, per day.", Example = "100000", AvailableSince = "23.0")]
  [JsonProperty("MaxRowsFreshPerDay")]
  [JsonPropertyName("MaxRowsFreshPerDay")]
  public long? MaxRowsFreshPerDay { get; set; }

  /// <since negotiator="Draritix.Scheduler.Cloud.Model.IPartyDatabaseLicense">23.0</since>
  [JsonDocumentation(description: "Maximum number of requests this licence allows per day, cached or not.", Example = "10000", AvailableSince = "23.0")]
  [JsonProperty("MaxRequestsPerDay")]
  [JsonPropertyName("MaxRequestsPerDay")]
  public long? MaxRequestsPerDay { get; set; }

  /// <since negotiator="Draritix.Scheduler.Cloud.Model.IPartyDatabaseLicense">23.0</since>
  [JsonDocumentation(description: "Maximum number of requests this licence allows freshly, bypassing the cache, per day.", Example = "1000", AvailableSince = "23.0")]
  [JsonProperty("MaxRequestsFreshPerDay")]
  [JsonPropertyName("MaxRequestsFreshPerDay")]
  public long? MaxRequestsFreshPerDay { get; set; }

  /// <since negotiator="Draritix.Scheduler.Cloud.Model.IPartyDatabaseLicense">23.0</since>
  [JsonDocumentation(description: "Maximum number of bytes this licence allows to be retrieved per day, cached or not.", Example = "104857600", AvailableSince = "23.0")]
  [JsonProperty("MaxBytesPerDay")]
  [JsonPropertyName("MaxBytesPerDay")]
  public long? MaxBytesPerDay { get; set; }

  /// <since negotiator="Draritix.Scheduler.Cloud.Model.IPartyDatabaseLicense">23.0</since>
  [JsonDocumentation(description: "Maximum number of bytes this licence allows to be retrieved freshly, bypassing the cache, per day.", Example = "10485760", AvailableSince = "23.0")]
  [JsonProperty("MaxBytesFreshPerDay")]
  [JsonPropertyName("MaxBytesFreshPerDay")]
  public long? MaxBytesFreshPerDay { get; set; }

  /// <summary>
  /// Maximum number of milliseconds of past calls in total.
  /// </summary>
  [JsonDocumentation(description: "Maximum total call duration in milliseconds this licence allows per day, cached or not.", Example = "3600000", AvailableSince = "23.0")]
  [JsonProperty("MaxDurationMsPerDay")]
  [JsonPropertyName("MaxDurationMsPerDay")]
  public long? MaxDurationMsPerDay { get; set; }

  /// <since negotiator="Draritix.Scheduler.Cloud.Model.IPartyDatabaseLicense">23.0</since>
  [JsonDocumentation(description: "Maximum total call duration in milliseconds this licence allows freshly, bypassing the cache, per day.", Example = "360000", AvailableSince = "23.0")]
  [JsonProperty("MaxDurationMsFreshPerDay")]
  [JsonPropertyName("MaxDurationMsFreshPerDay")]
  public long? MaxDurationMsFreshPerDay { get; set; }

  /// <since negotiator="Draritix.Scheduler.Cloud.Model.IPartyDatabaseLicense">25.0</since>
  [JsonDocumentation(description: "Maximum number of API calls this licence allows per day, cached or not.", Example = "50000", AvailableSince = "25.0")]
  [JsonProperty("MaxApiCallsPerDay")]
  [JsonPropertyName("MaxApiCallsPerDay")]
  public long? MaxApiCallsPerDay { get; set; }

  /// <since negotiator="Draritix.Scheduler.Cloud.Model.IPartyDatabaseLicense">25.0</since>
  [JsonDocumentation(description: "Maximum number of API calls this licence allows freshly, bypassing the cache, per day.", Example = "5000", AvailableSince = "25.0")]
  [JsonProperty("MaxApiCallsFreshPerDay")]
  [JsonPropertyName("MaxApiCallsFreshPerDay")]
  public long? MaxApiCallsFreshPerDay { get; set; }

  /// <since negotiator="Draritix.Scheduler.Cloud.Model.IPartyDatabaseLicense">25.0</since>
  [JsonDocumentation(description: "Maximum number of API rows this licence allows to be retrieved per day, cached or not.", Example = "500000", AvailableSince = "25.0")]
  [JsonProperty("MaxApiRowsPerDay")]
  [JsonPropertyName("MaxApiRowsPerDay")]
  public long? MaxApiRowsPerDay { get; set; }

  /// <since negotiator="Draritix.Scheduler.Cloud.Model.IPartyDatabaseLicense">25.0</since>
  [JsonDocumentation(description: "Maximum number of API rows this licence allows to be retrieved freshly, bypassing the cache, per day.", Example = "50000", AvailableSince = "25.0")]
  [JsonProperty("MaxApiRowsFreshPerDay")]
  [JsonPropertyName("MaxApiRowsFreshPerDay")]
  public long? MaxApiRowsFreshPerDay { get; set; }

  /// <since negotiator="Draritix.Scheduler.Cloud.Model.IPartyDatabaseLicense">23.0</since>
  [JsonDocumentation(description: "Identifier used to bill usage of this database.", Example = "INV-2026-001", AvailableSince = "23.0")]
  [JsonProperty("BillingId")]
  [JsonPropertyName("BillingId")]
  public string BillingId { get; set; }

  /// <since negotiator="Draritix.Scheduler.Cloud.Model.IPartyDatabaseLicense">23.0</since>
  [JsonDocumentation(description: "Product code of the agreement that licenses this database.", Example = "BRIDGE-ONLINE", AvailableSince = "23.0")]
  [JsonProperty("AgreementProductCode")]
  [JsonPropertyName("AgreementProductCode")]
  public string AgreementProductCode { get; set; }

  /// <since negotiator="Draritix.Scheduler.Cloud.Model.IPartyDatabaseLicense">23.0</since>
  [JsonDocumentation(description: "Date and time in UTC from which the licensing agreement for this database takes effect.", Example = "2026-01-01T00:00:00Z", AvailableSince = "23.0")]
  [JsonProperty("AgreementStartDate")]
  [JsonPropertyName("AgreementStartDate")]
  public DateTime? AgreementStartDateUtc { get; set; }

  /// <since negotiator="Draritix.Scheduler.Cloud.Model.IPartyDatabaseLicense">23.0</since>
  [JsonDocumentation(description: "Date and time in UTC on which the licensing agreement for this database ends.", Example = "2026-12-31T23:59:59Z", AvailableSince = "23.0")]
  [JsonProperty("AgreementEndDate")]
  [JsonPropertyName("AgreementEndDate")]
  public DateTime? AgreementEndDateUtc { get; set; }

  /// <since negotiator="Draritix.Scheduler.Cloud.Model.IPartyDatabaseLicense">23.0</since>
  [JsonDocumentation(description: "Date and time in UTC on which the licensing agreement for this database was registered.", Example = "2025-12-15T09:30:00Z", AvailableSince = "23.0")]
  [JsonProperty("AgreementRegistrationDate")]
  [JsonPropertyName("AgreementRegistrationDate")]
  public DateTime? AgreementRegistrationDateUtc { get; set; }

  /// <since negotiator="Draritix.Scheduler.Cloud.Model.IPartyDatabaseLicense">23.0</since>
  [JsonDocumentation(description: "Maximum number of Bridge Online requests this licence allows to run in parallel, summed across all its users.", Example = "10", AvailableSince = "23.0")]
  [JsonProperty("BridgeOnlineMaxParallelRequestsAcrossAllUsers")]
  [JsonPropertyName("BridgeOnlineMaxParallelRequestsAcrossAllUsers")]
  public int BridgeOnlineMaxParallelRequestsAcrossAllUsers { get; set; }

  /// <since negotiator="Draritix.Scheduler.Cloud.Model.IPartyDatabaseLicense">23.0</since>
  [JsonDocumentation(description: "Maximum Bridge Online throughput in megabytes per minute this licence allows, summed across all its users.", Example = "50", AvailableSince = "23.0")]
  [JsonProperty("BridgeOnlineMaxThroughputMBPerMinuteAcrossAllUsers")]
  [JsonPropertyName("BridgeOnlineMaxThroughputMBPerMinuteAcrossAllUsers")]
  public decimal BridgeOnlineMaxThroughputMBPerMinuteAcrossAllUsers { get; set; }

  /// <since negotiator="Draritix.Scheduler.Cloud.Model.IPartyDatabaseLicense">23.0</since>
  [JsonDocumentation(description: "Maximum number of Bridge Online partitions this licence allows to be detected.", Example = "5", AvailableSince = "23.0")]
  [JsonProperty("BridgeOnlineMaxAvailablePartitions")]
  [JsonPropertyName("BridgeOnlineMaxAvailablePartitions")]
  public int BridgeOnlineMaxAvailablePartitions { get; set; }

  /// <since negotiator="Draritix.Scheduler.Cloud.Model.IPartyDatabaseLicense">23.0</since>
  [JsonDocumentation(description: "Whether this subscription allows read access to companies of independent entrepreneurs in Exact Online.", AvailableSince = "23.0")]
  [JsonProperty("ExactOnlineReadAccessToCompanyIndependent")]
  [JsonPropertyName("ExactOnlineReadAccessToCompanyIndependent")]
  public bool ExactOnlineReadAccessToCompanyIndependent { get; set; }

  /// <since negotiator="Draritix.Scheduler.Cloud.Model.IPartyDatabaseLicense">23.0</since>
  [JsonDocumentation(description: "Whether this subscription allows use of an Exact Online accountancy subscription.", AvailableSince = "23.0")]
  [JsonProperty("ExactOnlineUseForAccountancySubscription")]
  [JsonPropertyName("ExactOnlineUseForAccountancySubscription")]
  public bool ExactOnlineUseForAccountancySubscription { get; set; }

  /// <since negotiator="Draritix.Scheduler.Cloud.Model.IPartyDatabaseLicense">23.0</since>
  [JsonDocumentation(description: "Whether this subscription allows use with an Exact Online Premium subscription.", AvailableSince = "23.0")]
  [JsonProperty("ExactOnlineUseForPremiumSubscription")]
  [JsonPropertyName("ExactOnlineUseForPremiumSubscription")]
  public bool ExactOnlineUseForPremiumSubscription { get; set; }

  /// <since negotiator="Draritix.Scheduler.Cloud.Model.IPartyDatabaseLicense">23.0</since>
  [JsonDocumentation(description: "Whether this subscription allows use by independent entrepreneurs in Exact Online.", AvailableSince = "23.0")]
  [JsonProperty("ExactOnlineUseForEntrepreneurSubscription")]
  [JsonPropertyName("ExactOnlineUseForEntrepreneurSubscription")]
  public bool ExactOnlineUseForEntrepreneurSubscription { get; set; }

  /// <since negotiator="Draritix.Scheduler.Cloud.Model.IPartyDatabaseLicense">23.0</since>
  [JsonDocumentation(description: "License contract code this database is licensed under.", Example = "ABC123", AvailableSince = "23.0")]
  [JsonProperty("LicenseContractCode")]
  [JsonPropertyName("LicenseContractCode")]
  public string LicenseContractCode { get; set; }

  /// <since negotiator="Draritix.Scheduler.Cloud.Model.IPartyDatabaseLicense">23.0</since>
  public void DecorateException(
    GlobalState owner,
    ExecutionOptions executionOptions,
    DraritixLicenceException ex)
  {
    // Every call passes the same owner and executionOptions through to AddOrReplaceUntyped, so
    // each entry is written in that context. A null ex throws a NullReferenceException here,
    // before any key is written. The boolean flags are non-nullable, so they always go in as true
    // or false, never as null.
    ex.Data.AddOrReplaceUntyped(owner, executionOptions, "draritix-license-accountancy", ExactOnlineUseForAccountancySubscription);
    // The null-conditional operator passes null when no end date is set. Otherwise the date
    // becomes a 17-digit stamp, for example 2026-12-31T23:59:59Z becomes "20261231235959000". The
    // format has no zone marker and ToString does not convert, so the value is written as stored
    // whatever its DateTime.Kind.
    ex.Data.AddOrReplaceUntyped(owner, executionOptions, "draritix-license-end", AgreementEndDateUtc?.ToString("yyyyMMddHHmmssfff"));
    // The calls are ordered by key name, not by property order, so a new key belongs at its
    // alphabetical place among them.
    ex.Data.AddOrReplaceUntyped(owner, executionOptions, "draritix-license-entrepreneur", ExactOnlineUseForEntrepreneurSubscription);
    // The nullable caps are passed as they are, so an unset limit arrives as null rather than 0,
    // and a reader of Data can tell a missing cap from a cap of zero.
    ex.Data.AddOrReplaceUntyped(owner, executionOptions, "draritix-license-max-daily-bytes", MaxBytesPerDay);
    // Each fresh cap has its own key, the total key plus "-fresh". With the documented examples
    // this entry holds 10485760 and the one above holds 104857600.
    ex.Data.AddOrReplaceUntyped(owner, executionOptions, "draritix-license-max-daily-bytes-fresh", MaxBytesFreshPerDay);
    // The "-ms" in the key names the unit and the value is written unconverted. The documented
    // example of 3600000 stays 3600000, which is one hour.
    ex.Data.AddOrReplaceUntyped(owner, executionOptions, "draritix-license-max-daily-duration-ms", MaxDurationMsPerDay);
    // Fresh duration follows the same rule, so the example of 360000 milliseconds, six minutes, is
    // written as 360000.
    ex.Data.AddOrReplaceUntyped(owner, executionOptions, "draritix-license-max-daily-duration-ms-fresh", MaxDurationMsFreshPerDay);
    // The request cap counts cached and fresh requests together, as the property's documentation
    // states. It is written raw, for example 10000.
    ex.Data.AddOrReplaceUntyped(owner, executionOptions, "draritix-license-max-daily-requests", MaxRequestsPerDay);
    // The fresh request cap goes under its own key, for example 1000 beside a total of 10000.
    ex.Data.AddOrReplaceUntyped(owner, executionOptions, "draritix-license-max-daily-requests-fresh", MaxRequestsFreshPerDay);
    // The row cap covers all rows retrieved in a day, cached or not. Null when unset, as with the
    // other nullable caps.
    ex.Data.AddOrReplaceUntyped(owner, executionOptions, "draritix-license-max-daily-rows", MaxRowsPerDay);
    // The fresh row cap is written separately, for example 100000 next to a total of 1000000.
    ex.Data.AddOrReplaceUntyped(owner, executionOptions, "draritix-license-max-daily-rows-fresh", MaxRowsFreshPerDay);
    // The key drops the BridgeOnline prefix of the property name. The property is a non-nullable
    // int, so an unset partition limit arrives as 0 and cannot be told apart from an explicit
    // zero.
    ex.Data.AddOrReplaceUntyped(owner, executionOptions, "draritix-license-max-partitions", BridgeOnlineMaxAvailablePartitions);
    // The premium flag is a bool with no null state, so an unset value is written as false.
    ex.Data.AddOrReplaceUntyped(owner, executionOptions, "draritix-license-premium", ExactOnlineUseForPremiumSubscription);
    // The product code is a string that may be null, and it is passed through unchanged with no
    // trimming or formatting.
    ex.Data.AddOrReplaceUntyped(owner, executionOptions, "draritix-license-product", AgreementProductCode);
    // The independent-company read flag is written under a key that shortens the property name. A
    // default instance writes false.
    ex.Data.AddOrReplaceUntyped(owner, executionOptions, "draritix-license-read-independent-company", ExactOnlineReadAccessToCompanyIndependent);
    // The registration date uses the same null-conditional and 17-digit format as the other dates,
    // for example 2025-12-15T09:30:00Z becomes "20251215093000000".
    ex.Data.AddOrReplaceUntyped(owner, executionOptions, "draritix-license-registered", AgreementRegistrationDateUtc?.ToString("yyyyMMddHHmmssfff"));
    // The start date is formatted the same way, for example 2026-01-01T00:00:00Z becomes
    // "20260101000000000". The API call and API row caps, the parallel request, throughput and
    // minimum-age limits, BillingId and LicenseContractCode are not among the keys written by this
    // method.
    ex.Data.AddOrReplaceUntyped(owner, executionOptions, "draritix-license-start", AgreementStartDateUtc?.ToString("yyyyMMddHHmmssfff"));
  }

  /// <since negotiator="Draritix.Scheduler.Cloud.Model.IPartyDatabaseLicense">24.0</since>
  [JsonDocumentation(description: "Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.PartyDatabaseLicenseModel, which tells a reader what shape the JSON has.", Example = "Draritix.Cloud.Shared.Models.PartyDatabaseLicenseModel", AvailableSince = "24.0")]
  [JsonProperty("MetadataType")]
  [JsonPropertyName("MetadataType")]
  public string MetadataType { get; } = typeof(PartyDatabaseLicenseModel).FullName;
}
