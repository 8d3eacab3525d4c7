/*
 * Holds the daily limits of one license contract together with its usage per UTC day, serialized
 * under the same JSON names for Newtonsoft.Json and System.Text.Json. The contract code is fixed
 * at construction, while each limit keeps a public setter. Nothing in the class compares usage
 * with a limit. Per-day entries sit in a ConcurrentDictionary that starts empty and is keyed by
 * DateTime. DateTime equality compares ticks only, so a 00:00 key and a 09:30 key on the same day
 * are separate entries.
 */
using System;
using System.Collections.Concurrent;
using System.Text.Json.Serialization;

using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
///     Usage statistics per license contracy.
/// </summary>
public class BolLicenseUsageStatistics
{
    /// <summary>
    /// Each limit is nullable and stored as given, so null stays distinct from zero. Nothing checks
    /// that a fresh limit is at most the matching total limit.
    /// </summary>
    public BolLicenseUsageStatistics(string licenseContractCode, long? maxRowsPerDay, long? maxRowsFreshPerDay, long? maxRequestsPerDay, long? maxRequestsFreshPerDay, long? maxBytesPerDay, long? maxBytesFreshPerDay, long? maxDurationMsPerDay, long? maxDurationMsFreshPerDay)
    {
        LicenseContractCode = licenseContractCode;

        MaxRowsPerDay = maxRowsPerDay;
        MaxRowsFreshPerDay = maxRowsFreshPerDay;
        MaxRequestsPerDay = maxRequestsPerDay;
        MaxRequestsFreshPerDay = maxRequestsFreshPerDay;
        MaxBytesPerDay = maxBytesPerDay;
        MaxBytesFreshPerDay = maxBytesFreshPerDay;
        MaxDurationMsPerDay = maxDurationMsPerDay;
        MaxDurationMsFreshPerDay = maxDurationMsFreshPerDay;
    }

    /// <summary>
    ///     Type of metadata.
    /// </summary>
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(BolLicenseUsageStatistics).FullName;

    /// <summary>
    /// The private setter means that only the constructor sets the code here, and a null code is
    /// stored as is.
    /// </summary>
    [JsonProperty("LicenseContractCode")]
    [JsonPropertyName("LicenseContractCode")]
    public string LicenseContractCode { get; private set; }

    [JsonProperty("MaxRowsPerDay")]
    [JsonPropertyName("MaxRowsPerDay")]
    public long? MaxRowsPerDay { get; set; }

    [JsonProperty("MaxRowsFreshPerDay")]
    [JsonPropertyName("MaxRowsFreshPerDay")]
    public long? MaxRowsFreshPerDay { get; set; }

    [JsonProperty("MaxRequestsPerDay")]
    [JsonPropertyName("MaxRequestsPerDay")]
    public long? MaxRequestsPerDay { get; set; }

    [JsonProperty("MaxRequestsFreshPerDay")]
    [JsonPropertyName("MaxRequestsFreshPerDay")]
    public long? MaxRequestsFreshPerDay { get; set; }

    [JsonProperty("MaxBytesPerDay")]
    [JsonPropertyName("MaxBytesPerDay")]
    public long? MaxBytesPerDay { get; set; }

    [JsonProperty("MaxBytesFreshPerDay")]
    [JsonPropertyName("MaxBytesFreshPerDay")]
    public long? MaxBytesFreshPerDay { get; set; }

    [JsonProperty("MaxDurationMsPerDay")]
    [JsonPropertyName("MaxDurationMsPerDay")]
    public long? MaxDurationMsPerDay { get; set; }

    [JsonProperty("MaxDurationMsFreshPerDay")]
    [JsonPropertyName("MaxDurationMsFreshPerDay")]
    public long? MaxDurationMsFreshPerDay { get; set; }

    /// <summary>
    ///     Usage per day
    /// </summary>
    [JsonProperty("Statistics")]
    [JsonPropertyName("Statistics")]
    public ConcurrentDictionary<DateTime, BolDayUsageStatistics> Statistics { get; } = new();
}
