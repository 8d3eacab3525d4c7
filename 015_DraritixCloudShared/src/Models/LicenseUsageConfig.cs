using Draritix.Basics;
using Microsoft.Extensions.Configuration;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// Settings of the daily limits on the use of a database licence: the limits shown on the licence usage dashboard when
/// a licence sets none, the enforcement of the limits of the licence and the licences exempted from it.
/// "Fresh" counts what is retrieved from the platforms, "total" adds what is served from the response cache.
/// </summary>
[JsonDocumentation(Title = "Licence Usage Limits", AvailableSince = "23.0")]
public class LicenseUsageConfig
{
  /// <summary>
  /// Readonly, so it can only be assigned in a constructor or its own initializer. MetadataType
  /// exposes it without a setter.
  /// </summary>
  readonly string _metadataType;

  /// <summary>
  /// Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.LicenseUsageConfig, which tells
  /// a reader what shape the JSON has.
  /// </summary>

  [Newtonsoft.Json.JsonProperty(nameof(MetadataType))]
  [JsonPropertyName (nameof(MetadataType))]
  [JsonDocumentation(Example = "Draritix.Cloud.Shared.Models.LicenseUsageConfig", AvailableSince = "24.0")]
  public string MetadataType
  {
    // The property has a getter only. Both JSON libraries write it when serializing but have
    // nothing to set when reading, so an incoming MetadataType value is not kept.
    get { return _metadataType; }
  }

  /// <summary>
  /// Daily limit on the number of bytes retrieved fresh, shown on the licence usage dashboard when the licence sets
  /// none. The default also applies when not positive.
  /// </summary>
  [Newtonsoft.Json.JsonProperty(nameof(MaxBytesFreshPerDay))]
  [JsonPropertyName (nameof(MaxBytesFreshPerDay))]
  [ConfigurationKeyName(nameof(MaxBytesFreshPerDay))]
  [JsonDocumentation(Default = 1000000000, AvailableSince = "23.0")]
  public long? MaxBytesFreshPerDay { get; set; } = 1000000000;

  /// <summary>
  /// The daily limit on the number of bytes retrieved fresh used by this licence, where the limit is defaulted when
  /// the licence sets none. Even an explicit non positive limit falls back to the default.
  /// </summary>
  public long GetMaxBytesFreshPerDayDefaulted()
  {
    // Zero cannot express "no allowance" here: 0 and negatives fall back like null, so a limit of
    // 0 becomes 1000000000. The HasValue test comes first, so a null property never reaches Value.
    if (MaxBytesFreshPerDay.HasValue && MaxBytesFreshPerDay.Value > 0)
    {
      // The value is used unchanged, with no upper bound. Any positive long up to long.MaxValue is
      // accepted.
      return MaxBytesFreshPerDay.Value;
    }

    // This fallback repeats the property initializer and the documented default. If one of the
    // three changes alone, an absent key, an explicit null and a non positive value give different
    // limits.
    return 1000000000;
  }

  /// <summary>
  /// Daily limit on the total number of bytes, shown on the licence usage dashboard when the licence sets none. The
  /// default also applies when not positive.
  /// </summary>
  [Newtonsoft.Json.JsonProperty(nameof(MaxBytesTotalPerDay))]
  [JsonPropertyName (nameof(MaxBytesTotalPerDay))]
  [ConfigurationKeyName(nameof(MaxBytesTotalPerDay))]
  [JsonDocumentation(Default = 1000000000, AvailableSince = "23.0")]
  public long? MaxBytesTotalPerDay { get; set; } = 1000000000;

  /// <summary>
  /// The daily limit on the total number of bytes used by this licence, where the limit is defaulted when the
  /// licence sets none.
  /// </summary>
  public long GetMaxBytesTotalPerDayDefaulted()
  {
    // Null, zero and negative values all fall back. An explicit null in JSON overrides the
    // initializer, so it is handled the same as a non positive value.
    if (MaxBytesTotalPerDay.HasValue && MaxBytesTotalPerDay.Value > 0)
    {
      // The value is used unchanged, with no upper bound. Nothing checks it against the fresh
      // bytes limit.
      return MaxBytesTotalPerDay.Value;
    }

    // This fallback equals the initializer of MaxBytesTotalPerDay and the fresh bytes fallback.
    // With both at 1000000000, the total limit does not exceed the fresh one by default, even
    // though total includes fresh.
    return 1000000000;
  }

  /// <summary>
  /// Daily limit on the number of requests answered fresh, shown on the licence usage dashboard when the licence sets
  /// none. The default also applies when not positive.
  /// </summary>
  [Newtonsoft.Json.JsonProperty(nameof(MaxRequestsFreshPerDay))]
  [JsonPropertyName (nameof(MaxRequestsFreshPerDay))]
  [ConfigurationKeyName(nameof(MaxRequestsFreshPerDay))]
  [JsonDocumentation(Default = 1000, AvailableSince = "23.0")]
  public long? MaxRequestsFreshPerDay { get; set; } = 1000;

  /// <summary>
  /// The daily limit on the number of requests answered fresh used by this licence, where the limit is defaulted when
  /// the licence sets none.
  /// </summary>
  public long GetMaxRequestsFreshPerDayDefaulted()
  {
    // Null, zero or negative all yield 1000. A request limit of 0 therefore cannot be configured
    // through this method.
    if (MaxRequestsFreshPerDay.HasValue && MaxRequestsFreshPerDay.Value > 0)
    {
      // The value is used unchanged, with no upper bound.
      return MaxRequestsFreshPerDay.Value;
    }

    // Fallback of 1000 requests. It must match the initializer and the documented default of
    // MaxRequestsFreshPerDay.
    return 1000;
  }

  /// <summary>
  /// Daily limit on the total number of requests, shown on the licence usage dashboard when the licence sets none. The
  /// default also applies when not positive.
  /// </summary>
  [Newtonsoft.Json.JsonProperty(nameof(MaxRequestsTotalPerDay))]
  [JsonPropertyName (nameof(MaxRequestsTotalPerDay))]
  [ConfigurationKeyName(nameof(MaxRequestsTotalPerDay))]
  [JsonDocumentation(Default = 1000, AvailableSince = "23.0")]
  public long? MaxRequestsTotalPerDay { get; set; } = 1000;

  /// <summary>
  /// The daily limit on the total number of requests used by this licence, where the limit is defaulted when the
  /// licence sets none.
  /// </summary>
  public long GetMaxRequestsTotalPerDayDefaulted()
  {
    // Same rule as for the fresh requests: only a positive value is used. Anything else yields
    // 1000.
    if (MaxRequestsTotalPerDay.HasValue && MaxRequestsTotalPerDay.Value > 0)
    {
      // The value is used unchanged. Nothing relates it to the fresh requests limit.
      return MaxRequestsTotalPerDay.Value;
    }

    // Fallback of 1000 requests, equal to the fresh requests fallback. It must match the
    // initializer and the documented default.
    return 1000;
  }

  /// <summary>
  /// Daily limit on the number of rows retrieved fresh, shown on the licence usage dashboard when the licence sets
  /// none. The default also applies when not positive.
  /// </summary>
  [Newtonsoft.Json.JsonProperty(nameof(MaxRowsFreshPerDay))]
  [JsonPropertyName (nameof(MaxRowsFreshPerDay))]
  [ConfigurationKeyName(nameof(MaxRowsFreshPerDay))]
  [JsonDocumentation(Default = 1000000, AvailableSince = "23.0")]
  public long? MaxRowsFreshPerDay { get; set; } = 1000000;

  /// <summary>
  /// The daily limit on the number of rows retrieved fresh used by this licence, where the limit is defaulted when the
  /// licence sets none.
  /// </summary>
  public long GetMaxRowsFreshPerDayDefaulted()
  {
    // Only a positive row count is used. Null, zero and negatives yield 1000000.
    if (MaxRowsFreshPerDay.HasValue && MaxRowsFreshPerDay.Value > 0)
    {
      // The value is used unchanged, with no upper bound.
      return MaxRowsFreshPerDay.Value;
    }

    // Fallback of 1000000 rows. It must match the initializer and the documented default of
    // MaxRowsFreshPerDay.
    return 1000000;
  }

  /// <summary>
  /// Daily limit on the total number of rows, shown on the licence usage dashboard when the licence sets none. The
  /// default also applies when not positive.
  /// </summary>
  [Newtonsoft.Json.JsonProperty(nameof(MaxRowsTotalPerDay))]
  [JsonPropertyName (nameof(MaxRowsTotalPerDay))]
  [ConfigurationKeyName(nameof(MaxRowsTotalPerDay))]
  [JsonDocumentation(Default = 1000000, AvailableSince = "23.0")]
  public long? MaxRowsTotalPerDay { get; set; } = 1000000;

  /// <summary>
  /// The daily limit on the total number of rows used by this licence, where the limit is defaulted when the licence
  /// sets none.
  /// </summary>
  public long GetMaxRowsTotalPerDayDefaulted()
  {
    // Only a positive row count is used. Null, zero and negatives yield 1000000.
    if (MaxRowsTotalPerDay.HasValue && MaxRowsTotalPerDay.Value > 0)
    {
      // The value is used unchanged. Nothing relates it to the fresh rows limit.
      return MaxRowsTotalPerDay.Value;
    }

    // Fallback of 1000000 rows, equal to the fresh rows fallback. It must match the initializer
    // and the documented default.
    return 1000000;
  }

  /// <summary>
  /// Daily limit on the duration in milliseconds of fresh retrieval, shown on the licence usage dashboard when the
  /// licence sets none. The default also applies when not positive.
  /// </summary>
  [Newtonsoft.Json.JsonProperty(nameof(MaxDurationMsFreshPerDay))]
  [JsonPropertyName (nameof(MaxDurationMsFreshPerDay))]
  [ConfigurationKeyName(nameof(MaxDurationMsFreshPerDay))]
  [JsonDocumentation(Default = 28800000, AvailableSince = "23.0")]
  public long? MaxDurationMsFreshPerDay { get; set; } = 28800000;

  /// <summary>
  /// The daily limit on the duration in milliseconds of fresh retrieval used by this licence, where the limit is
  /// defaulted when the licence sets none.
  /// </summary>
  public long GetMaxDurationMsFreshPerDayDefaulted()
  {
    // Only a positive duration is used. A configured 0 ms falls back to 8 hours rather than
    // allowing no fresh retrieval.
    if (MaxDurationMsFreshPerDay.HasValue && MaxDurationMsFreshPerDay.Value > 0)
    {
      // The value is used unchanged, in milliseconds. For example, 3600000 is one hour.
      return MaxDurationMsFreshPerDay.Value;
    }

    // 28800000 ms is 8 hours (28800000 / 1000 / 60 / 60). It must stay equal to the initializer
    // and to the documented default of MaxDurationMsFreshPerDay, because this fallback is used
    // whenever the property is null, zero or negative.
    return 28800000;
  }

  /// <summary>
  /// Daily limit on the total duration in milliseconds, shown on the licence usage dashboard when the licence sets
  /// none. The default also applies when not positive.
  /// </summary>
  [Newtonsoft.Json.JsonProperty(nameof(MaxDurationMsTotalPerDay))]
  [JsonPropertyName (nameof(MaxDurationMsTotalPerDay))]
  [ConfigurationKeyName(nameof(MaxDurationMsTotalPerDay))]
  [JsonDocumentation(Default = 28800000, AvailableSince = "23.0")]
  public long? MaxDurationMsTotalPerDay { get; set; } = 28800000;

  /// <summary>
  /// The daily limit on the total duration in milliseconds used by this licence, where the limit is defaulted when
  /// the licence sets none.
  /// </summary>
  public long GetMaxDurationMsTotalPerDayDefaulted()
  {
    // Only a positive duration is used. Null, zero and negatives yield 28800000.
    if (MaxDurationMsTotalPerDay.HasValue && MaxDurationMsTotalPerDay.Value > 0)
    {
      // The value is used unchanged, in milliseconds.
      return MaxDurationMsTotalPerDay.Value;
    }

    // 28800000 ms is 8 hours, the same as the fresh duration fallback. It must stay equal to the
    // initializer and the documented default of MaxDurationMsTotalPerDay, or a null or non
    // positive value would give a different limit than an unset one.
    return 28800000;
  }

  /// <summary>
  /// Daily limit on the number of API calls made fresh to the platforms, shown on the licence usage dashboard when
  /// the licence sets none. The default also applies when not positive.
  /// </summary>
  [Newtonsoft.Json.JsonProperty(nameof(MaxApiCallsFreshPerDay))]
  [JsonPropertyName (nameof(MaxApiCallsFreshPerDay))]
  [ConfigurationKeyName(nameof(MaxApiCallsFreshPerDay))]
  [JsonDocumentation(Default = 100000, AvailableSince = "25.0")]
  public long? MaxApiCallsFreshPerDay { get; set; } = 100000;

  /// <summary>
  /// The daily limit on the number of API calls made fresh used by this licence, where the limit is defaulted when the
  /// licence sets none.
  /// </summary>
  public long GetMaxApiCallsFreshPerDayDefaulted()
  {
    // Only a positive call count is used. Null, zero and negatives yield 100000.
    if (MaxApiCallsFreshPerDay.HasValue && MaxApiCallsFreshPerDay.Value > 0)
    {
      // The value is used unchanged, with no upper bound.
      return MaxApiCallsFreshPerDay.Value;
    }

    // Fallback of 100000 calls. It must match the initializer and the documented default of
    // MaxApiCallsFreshPerDay.
    return 100000;
  }

  /// <summary>
  /// Daily limit on the total number of API calls, shown on the licence usage dashboard when the licence sets none.
  /// The default also applies when not positive.
  /// </summary>
  [Newtonsoft.Json.JsonProperty(nameof(MaxApiCallsTotalPerDay))]
  [JsonPropertyName (nameof(MaxApiCallsTotalPerDay))]
  [ConfigurationKeyName(nameof(MaxApiCallsTotalPerDay))]
  [JsonDocumentation(Default = 100000, AvailableSince = "25.0")]
  public long? MaxApiCallsTotalPerDay { get; set; } = 100000;

  /// <summary>
  /// The daily limit on the total number of API calls used by this licence, where the limit is defaulted when the
  /// licence sets none.
  /// </summary>
  public long GetMaxApiCallsTotalPerDayDefaulted()
  {
    // Only a positive call count is used. Null, zero and negatives yield 100000.
    if (MaxApiCallsTotalPerDay.HasValue && MaxApiCallsTotalPerDay.Value > 0)
    {
      // The value is used unchanged. Nothing relates it to the fresh calls limit.
      return MaxApiCallsTotalPerDay.Value;
    }

    // Fallback of 100000 calls, equal to the fresh calls fallback. It must match the initializer
    // and the documented default.
    return 100000;
  }

  /// <summary>
  /// Daily limit on the number of rows received fresh in API calls to the platforms, shown on the licence usage
  /// dashboard when the licence sets none. The default also applies when not positive.
  /// </summary>
  [Newtonsoft.Json.JsonProperty(nameof(MaxApiRowsFreshPerDay))]
  [JsonPropertyName (nameof(MaxApiRowsFreshPerDay))]
  [ConfigurationKeyName(nameof(MaxApiRowsFreshPerDay))]
  [JsonDocumentation(Default = 100000, AvailableSince = "25.0")]
  public long? MaxApiRowsFreshPerDay { get; set; } = 100000;

  /// <summary>
  /// The daily limit on the number of API rows received fresh used by this licence, where the limit is defaulted when
  /// the licence sets none.
  /// </summary>
  public long GetMaxApiRowsFreshPerDayDefaulted()
  {
    // Only a positive row count is used. Null, zero and negatives yield 100000.
    if (MaxApiRowsFreshPerDay.HasValue && MaxApiRowsFreshPerDay.Value > 0)
    {
      // The value is used unchanged, with no upper bound.
      return MaxApiRowsFreshPerDay.Value;
    }

    // This fallback is 100000 while the total API rows fallback is 1000000000. The two row
    // fallbacks differ by a factor of 10000, unlike the other fresh and total pairs, which share
    // one value.
    return 100000;
  }

  /// <summary>
  /// Daily limit on the total number of rows received in API calls, shown on the licence usage dashboard when the
  /// licence sets none. The default also applies when not positive.
  /// </summary>
  [Newtonsoft.Json.JsonProperty(nameof(MaxApiRowsTotalPerDay))]
  [JsonPropertyName (nameof(MaxApiRowsTotalPerDay))]
  [ConfigurationKeyName(nameof(MaxApiRowsTotalPerDay))]
  [JsonDocumentation(Default = 1000000000, AvailableSince = "25.0")]
  public long? MaxApiRowsTotalPerDay { get; set; } = 1000000000;

  /// <summary>
  /// The daily limit on the total number of API rows used by this licence, where the limit is defaulted when the
  /// licence sets none.
  /// </summary>
  public long GetMaxApiRowsTotalPerDayDefaulted()
  {
    // Only a positive row count is used. Null, zero and negatives yield 1000000000.
    if (MaxApiRowsTotalPerDay.HasValue && MaxApiRowsTotalPerDay.Value > 0)
    {
      // The value is used unchanged. Nothing relates it to the fresh API rows limit.
      return MaxApiRowsTotalPerDay.Value;
    }

    // 1000000000 is the total API rows fallback. It must match the initializer and the documented
    // default of MaxApiRowsTotalPerDay.
    return 1000000000;
  }

  /// <summary>
  /// Factor by which the measured use is multiplied on the licence usage dashboard, to try the display with other
  /// volumes.
  /// </summary>
  [Newtonsoft.Json.JsonProperty(nameof(LicenseUsageDisplayFactor))]
  [JsonPropertyName (nameof(LicenseUsageDisplayFactor))]
  [ConfigurationKeyName(nameof(LicenseUsageDisplayFactor))]
  [JsonDocumentation(Default = 1.0, AvailableSince = "23.0")]
  public decimal? LicenseUsageDisplayFactor { get; set; } = 1.0M;

  /// <summary>
  /// Whether a request for a database whose licence has exceeded a daily limit is refused, with HTTP status 429 Too
  /// Many Requests for a request from a browser script and a licence error otherwise. When false, the excess is only
  /// logged. True since 27.0, so that a product enforces the limits without a setting of its own.
  /// </summary>
  [Newtonsoft.Json.JsonProperty(nameof(LicenseUsageRaiseErrorOnLimitExceeded))]
  [JsonPropertyName (nameof(LicenseUsageRaiseErrorOnLimitExceeded))]
  [ConfigurationKeyName(nameof(LicenseUsageRaiseErrorOnLimitExceeded))]
  [JsonDocumentation(Default = true, AvailableSince = "23.0")]
  public bool LicenseUsageRaiseErrorOnLimitExceeded { get; set; } = true;

  /// <summary>
  /// Factor by which the measured number of rows retrieved fresh is multiplied when deciding whether the daily limit
  /// of the licence is exceeded, to simulate other use; a decision that differs from the one without the factor is
  /// logged. The measured use counts as is when absent.
  /// </summary>
  [Newtonsoft.Json.JsonProperty(nameof(LicenseUsageMeasurementRatioFreshRows))]
  [JsonPropertyName (nameof(LicenseUsageMeasurementRatioFreshRows))]
  [ConfigurationKeyName(nameof(LicenseUsageMeasurementRatioFreshRows))]
  [JsonDocumentation(AvailableSince = "23.0")]
  public decimal? LicenseUsageMeasurementRatioFreshRows { get; set; }

  /// <summary>
  /// Factor by which the measured total number of rows is multiplied when deciding whether the daily limit of the
  /// licence is exceeded, to simulate other use; a decision that differs from the one without the factor is logged.
  /// The measured use counts as is when absent.
  /// </summary>
  [Newtonsoft.Json.JsonProperty(nameof(LicenseUsageMeasurementRatioTotalRows))]
  [JsonPropertyName (nameof(LicenseUsageMeasurementRatioTotalRows))]
  [ConfigurationKeyName(nameof(LicenseUsageMeasurementRatioTotalRows))]
  [JsonDocumentation(AvailableSince = "23.0")]
  public decimal? LicenseUsageMeasurementRatioTotalRows { get; set; }

  /// <summary>
  /// Factor by which the measured number of API calls made fresh is multiplied when deciding whether the daily limit
  /// of the licence is exceeded, to simulate other use; a decision that differs from the one without the factor is
  /// logged. The measured use counts as is when absent.
  /// </summary>
  [Newtonsoft.Json.JsonProperty(nameof(LicenseUsageMeasurementRatioFreshApiCalls))]
  [JsonPropertyName (nameof(LicenseUsageMeasurementRatioFreshApiCalls))]
  [ConfigurationKeyName(nameof(LicenseUsageMeasurementRatioFreshApiCalls))]
  [JsonDocumentation(AvailableSince = "25.0")]
  public decimal? LicenseUsageMeasurementRatioFreshApiCalls { get; set; }

  /// <summary>
  /// Factor by which the measured total number of API calls is multiplied when deciding whether the daily limit of the
  /// licence is exceeded, to simulate other use; a decision that differs from the one without the factor is logged.
  /// The measured use counts as is when absent.
  /// </summary>
  [Newtonsoft.Json.JsonProperty(nameof(LicenseUsageMeasurementRatioTotalApiCalls))]
  [JsonPropertyName (nameof(LicenseUsageMeasurementRatioTotalApiCalls))]
  [ConfigurationKeyName(nameof(LicenseUsageMeasurementRatioTotalApiCalls))]
  [JsonDocumentation(AvailableSince = "25.0")]
  public decimal? LicenseUsageMeasurementRatioTotalApiCalls { get; set; }

  /// <summary>
  /// Factor by which the measured number of rows received fresh in API calls is multiplied when deciding whether the
  /// daily limit of the licence is exceeded, to simulate other use; a decision that differs from the one without the
  /// factor is logged. The measured use counts as is when absent.
  /// </summary>
  [Newtonsoft.Json.JsonProperty(nameof(LicenseUsageMeasurementRatioFreshApiRows))]
  [JsonPropertyName (nameof(LicenseUsageMeasurementRatioFreshApiRows))]
  [ConfigurationKeyName(nameof(LicenseUsageMeasurementRatioFreshApiRows))]
  [JsonDocumentation(AvailableSince = "25.0")]
  public decimal? LicenseUsageMeasurementRatioFreshApiRows { get; set; }

  /// <summary>
  /// Factor by which the measured total number of rows received in API calls is multiplied when deciding whether the
  /// daily limit of the licence is exceeded, to simulate other use; a decision that differs from the one without the
  /// factor is logged. The measured use counts as is when absent.
  /// </summary>
  [Newtonsoft.Json.JsonProperty(nameof(LicenseUsageMeasurementRatioTotalApiRows))]
  [JsonPropertyName (nameof(LicenseUsageMeasurementRatioTotalApiRows))]
  [ConfigurationKeyName(nameof(LicenseUsageMeasurementRatioTotalApiRows))]
  [JsonDocumentation(AvailableSince = "25.0")]
  public decimal? LicenseUsageMeasurementRatioTotalApiRows { get; set; }

  /// <summary>
  /// Factor by which the measured number of requests answered fresh is multiplied when deciding whether the daily
  /// limit of the licence is exceeded, to simulate other use; a decision that differs from the one without the factor
  /// is logged. The measured use counts as is when absent.
  /// </summary>
  [Newtonsoft.Json.JsonProperty(nameof(LicenseUsageMeasurementRatioFreshRequests))]
  [JsonPropertyName (nameof(LicenseUsageMeasurementRatioFreshRequests))]
  [ConfigurationKeyName(nameof(LicenseUsageMeasurementRatioFreshRequests))]
  [JsonDocumentation(AvailableSince = "23.0")]
  public decimal? LicenseUsageMeasurementRatioFreshRequests { get; set; }

  /// <summary>
  /// Factor by which the measured total number of requests is multiplied when deciding whether the daily limit of the
  /// licence is exceeded, to simulate other use; a decision that differs from the one without the factor is logged.
  /// The measured use counts as is when absent.
  /// </summary>
  [Newtonsoft.Json.JsonProperty(nameof(LicenseUsageMeasurementRatioTotalRequests))]
  [JsonPropertyName (nameof(LicenseUsageMeasurementRatioTotalRequests))]
  [ConfigurationKeyName(nameof(LicenseUsageMeasurementRatioTotalRequests))]
  [JsonDocumentation(AvailableSince = "23.0")]
  public decimal? LicenseUsageMeasurementRatioTotalRequests { get; set; }

  /// <summary>
  /// Factor by which the measured duration of fresh retrieval is multiplied when deciding whether the daily limit of
  /// the licence is exceeded, to simulate other use; a decision that differs from the one without the factor is
  /// logged. The measured use counts as is when absent.
  /// </summary>
  [Newtonsoft.Json.JsonProperty(nameof(LicenseUsageMeasurementRatioFreshDuration))]
  [JsonPropertyName (nameof(LicenseUsageMeasurementRatioFreshDuration))]
  [ConfigurationKeyName(nameof(LicenseUsageMeasurementRatioFreshDuration))]
  [JsonDocumentation(AvailableSince = "23.0")]
  public decimal? LicenseUsageMeasurementRatioFreshDuration { get; set; }

  /// <summary>
  /// Factor by which the measured total duration is multiplied when deciding whether the daily limit of the licence
  /// is exceeded, to simulate other use; a decision that differs from the one without the factor is logged. The
  /// measured use counts as is when absent.
  /// </summary>
  [Newtonsoft.Json.JsonProperty(nameof(LicenseUsageMeasurementRatioTotalDuration))]
  [JsonPropertyName (nameof(LicenseUsageMeasurementRatioTotalDuration))]
  [ConfigurationKeyName(nameof(LicenseUsageMeasurementRatioTotalDuration))]
  [JsonDocumentation(AvailableSince = "23.0")]
  public decimal? LicenseUsageMeasurementRatioTotalDuration { get; set; }

  /// <summary>
  /// Factor by which the measured number of bytes retrieved fresh is multiplied when deciding whether the daily limit
  /// of the licence is exceeded, to simulate other use; a decision that differs from the one without the factor is
  /// logged. The measured use counts as is when absent.
  /// </summary>
  [Newtonsoft.Json.JsonProperty(nameof(LicenseUsageMeasurementRatioFreshBytes))]
  [JsonPropertyName (nameof(LicenseUsageMeasurementRatioFreshBytes))]
  [ConfigurationKeyName(nameof(LicenseUsageMeasurementRatioFreshBytes))]
  [JsonDocumentation(AvailableSince = "23.0")]
  public decimal? LicenseUsageMeasurementRatioFreshBytes { get; set; }

  /// <summary>
  /// Factor by which the measured total number of bytes is multiplied when deciding whether the daily limit of the
  /// licence is exceeded, to simulate other use; a decision that differs from the one without the factor is logged.
  /// The measured use counts as is when absent.
  /// </summary>
  [Newtonsoft.Json.JsonProperty(nameof(LicenseUsageMeasurementRatioTotalBytes))]
  [JsonPropertyName (nameof(LicenseUsageMeasurementRatioTotalBytes))]
  [ConfigurationKeyName(nameof(LicenseUsageMeasurementRatioTotalBytes))]
  [JsonDocumentation(AvailableSince = "23.0")]
  public decimal? LicenseUsageMeasurementRatioTotalBytes { get; set; }
  
  /// <summary>
  /// Contract codes of licences whose daily limits are enforced although exemption is the default. Only used when
  /// exemption is the default.
  /// </summary>
  [Newtonsoft.Json.JsonProperty(nameof(LicenseUsageCheckIncludedContractCodes))]
  [JsonPropertyName (nameof(LicenseUsageCheckIncludedContractCodes))]
  [ConfigurationKeyName(nameof(LicenseUsageCheckIncludedContractCodes))]
  [JsonDocumentation(AvailableSince = "23.0")]
  public List<string> LicenseUsageCheckIncludedContractCodes { get; set; }

  /// <summary>
  /// Contract codes of licences exempted from the daily limits. Only used when exemption is not the default.
  /// </summary>
  [Newtonsoft.Json.JsonProperty(nameof(LicenseUsageCheckExcludedContractCodes))]
  [JsonPropertyName (nameof(LicenseUsageCheckExcludedContractCodes))]
  [ConfigurationKeyName(nameof(LicenseUsageCheckExcludedContractCodes))]
  [JsonDocumentation(AvailableSince = "23.0")]
  public List<string> LicenseUsageCheckExcludedContractCodes { get; set; }

  /// <summary>
  /// Product codes of the subscriptions whose daily limits are enforced although exemption is the default. Only used
  /// when exemption is the default.
  /// </summary>
  [Newtonsoft.Json.JsonProperty(nameof(LicenseUsageCheckIncludedProductCodes))]
  [JsonPropertyName (nameof(LicenseUsageCheckIncludedProductCodes))]
  [ConfigurationKeyName(nameof(LicenseUsageCheckIncludedProductCodes))]
  [JsonDocumentation(AvailableSince = "23.0")]
  public List<string> LicenseUsageCheckIncludedProductCodes { get; set; }

  /// <summary>
  /// Product codes of the subscriptions exempted from the daily limits. Only used when exemption is not the default.
  /// </summary>
  [Newtonsoft.Json.JsonProperty(nameof(LicenseUsageCheckExcludedProductCodes))]
  [JsonPropertyName (nameof(LicenseUsageCheckExcludedProductCodes))]
  [ConfigurationKeyName(nameof(LicenseUsageCheckExcludedProductCodes))]
  [JsonDocumentation(AvailableSince = "23.0")]
  public List<string> LicenseUsageCheckExcludedProductCodes { get; set; }

  /// <summary>
  /// Whether licences are exempted from the daily limits unless their contract or product code is listed as included;
  /// when false, the limits are enforced unless the code is listed as excluded. A request of an exempted licence
  /// which exceeds a limit is allowed and logged.
  /// </summary>
  [Newtonsoft.Json.JsonProperty(nameof(LicenseUsageCheckDefaultExempt))]
  [JsonPropertyName (nameof(LicenseUsageCheckDefaultExempt))]
  [ConfigurationKeyName(nameof(LicenseUsageCheckDefaultExempt))]
  [JsonDocumentation(AvailableSince = "23.0")]
  public bool LicenseUsageCheckDefaultExempt { get; set; }
}
