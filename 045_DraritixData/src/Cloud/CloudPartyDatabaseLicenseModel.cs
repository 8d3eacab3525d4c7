using Draritix.Basics;

using Newtonsoft.Json;

using System;
using System.Linq;
using System.Text.Json.Serialization;

namespace Draritix.Data.Cloud;

/// <summary>
/// Details a Database License.
/// </summary>
[JsonDocumentation(
    "Licence of one Draritix Cloud database: the agreement it belongs to, the daily usage limits it grants, and the features it enables.",
    Title = "Cloud Database Licence",
    AvailableSince = "26.0"
)]
public class CloudPartyDatabaseLicenseModel
{

  /// <summary>
  /// Duration in seconds after which an <see cref="IBridgeOnline">Draritix Bridge Online</see> OLTP response must be refreshed.
  /// </summary>
  [JsonProperty("BridgeOnlineSubscriptionTypeMinAgeSecOltp")]
  [JsonPropertyName("BridgeOnlineSubscriptionTypeMinAgeSecOltp")]
  [JsonDocumentation("Minimum age, in seconds, an Draritix Bridge Online OLTP response stays in the cache before it is refreshed.", AvailableSince = "26.0", Example = "60")]
  public
    Int64
    BridgeOnlineSubscriptionTypeMinAgeSecOltp
    { get;
      // Not nullable, unlike the daily limits below, so a missing value deserializes to 0 rather
      // than meaning "no limit".
      set;
    }


  /// <summary>
  /// Maximum allowed rows to be retrieved daily: cached plus freshly requested for all users simultaneously and using the same license key.
  /// </summary>
  [JsonProperty("MaxRowsPerDay")]
  [JsonPropertyName("MaxRowsPerDay")]
  [JsonDocumentation("Maximum number of rows this licence allows retrieving per day, cached and fresh together. Absent means no limit.", AvailableSince = "26.0")]
  public
    Int64?
    MaxRowsPerDay
    { get;
      // Every daily limit is nullable: null means no limit, while 0 is a real limit that allows
      // nothing. The "Fresh" variant counts only the part not served from cache, so it is at most
      // the combined figure when both are set.
      set;
    }


  /// <summary>
  /// Maximum allowed rows to be retrieved freshly (ignoring the cache) daily for all users simultaneously and using the same license key.
  /// </summary>
  [JsonProperty("MaxRowsFreshPerDay")]
  [JsonPropertyName("MaxRowsFreshPerDay")]
  [JsonDocumentation("Maximum number of rows this licence allows retrieving freshly (not from cache) per day. Absent means no limit.", AvailableSince = "26.0")]
  public
    Int64?
    MaxRowsFreshPerDay
    { get;
      set;
    }


  /// <summary>
  /// Maximum allowed requests to be returned daily: cached plus freshly requested for all users simultaneously and using the same license key.
  /// </summary>
  [JsonProperty("MaxRequestsPerDay")]
  [JsonPropertyName("MaxRequestsPerDay")]
  [JsonDocumentation("Maximum number of requests this licence allows per day, cached and fresh together. Absent means no limit.", AvailableSince = "26.0")]
  public
    Int64?
    MaxRequestsPerDay
    { get;
      set;
    }


  /// <summary>
  /// Maximum allowed requests to be retrieved freshly (ignoring the cache) daily for all users simultaneously and using the same license key.
  /// </summary>
  [JsonProperty("MaxRequestsFreshPerDay")]
  [JsonPropertyName("MaxRequestsFreshPerDay")]
  [JsonDocumentation("Maximum number of requests this licence allows freshly (not from cache) per day. Absent means no limit.", AvailableSince = "26.0")]
  public
    Int64?
    MaxRequestsFreshPerDay
    { get;
      set;
    }


  /// <summary>
  /// Maximum allowed bytes to be retrieved daily: cached plus freshly requested for all users simultaneously and using the same license key.
  /// </summary>
  [JsonProperty("MaxBytesPerDay")]
  [JsonPropertyName("MaxBytesPerDay")]
  [JsonDocumentation("Maximum number of bytes this licence allows retrieving per day, cached and fresh together. Absent means no limit.", AvailableSince = "26.0")]
  public
    Int64?
    MaxBytesPerDay
    { get;
      set;
    }


  /// <summary>
  /// Maximum allowed bytes to be retrieved freshly (ignoring the cache) daily for all users simultaneously and using the same license key.
  /// </summary>
  [JsonProperty("MaxBytesFreshPerDay")]
  [JsonPropertyName("MaxBytesFreshPerDay")]
  [JsonDocumentation("Maximum number of bytes this licence allows retrieving freshly (not from cache) per day. Absent means no limit.", AvailableSince = "26.0")]
  public
    Int64?
    MaxBytesFreshPerDay
    { get;
      set;
    }


  /// <summary>
  /// Maximum allowed duration to request data daily: cached plus freshly requested for all users simultaneously and using the same license key.
  /// </summary>
  /// <remarks>
  /// Durations are measured in milliseconds.
  /// </remarks>
  [JsonProperty("MaxDurationMsPerDay")]
  [JsonPropertyName("MaxDurationMsPerDay")]
  [JsonDocumentation("Maximum total duration, in milliseconds, this licence allows spending on retrieval per day, cached and fresh together. Absent means no limit.", AvailableSince = "26.0")]
  public
    Int64?
    MaxDurationMsPerDay
    { get;
      // Milliseconds: a daily limit of one hour is 3600000.
      set;
    }


  /// <summary>
  /// Maximum allowed duration to request data freshly (ignoring the cache) daily for all users simultaneously and using the same license key.
  /// </summary>
  /// <remarks>
  /// Durations are measured in milliseconds.
  /// </remarks>
  [JsonProperty("MaxDurationMsFreshPerDay")]
  [JsonPropertyName("MaxDurationMsFreshPerDay")]
  [JsonDocumentation("Maximum total duration, in milliseconds, this licence allows spending on fresh (not from cache) retrieval per day. Absent means no limit.", AvailableSince = "26.0")]
  public
    Int64?
    MaxDurationMsFreshPerDay
    { get;
      set;
    }


  /// <summary>
  /// Maximum number of allowed calls daily to the underlying API: cached plus freshly requested for all users simultaneously and using the same license key.
  /// </summary>
  [JsonProperty("MaxApiCallsPerDay")]
  [JsonPropertyName("MaxApiCallsPerDay")]
  [JsonDocumentation("Maximum number of calls to the underlying platform API this licence allows per day, cached and fresh together. Absent means no limit.", AvailableSince = "26.0")]
  public
    Int64?
    MaxApiCallsPerDay
    { get;
      set;
    }


  /// <summary>
  /// Maximum number of allowed calls freshly (ignoring the cache) daily to the underlying API for all users simultaneously and using the same license key.
  /// </summary>
  [JsonProperty("MaxApiCallsFreshPerDay")]
  [JsonPropertyName("MaxApiCallsFreshPerDay")]
  [JsonDocumentation("Maximum number of calls to the underlying platform API this licence allows freshly (not from cache) per day. Absent means no limit.", AvailableSince = "26.0")]
  public
    Int64?
    MaxApiCallsFreshPerDay
    { get;
      set;
    }


  /// <summary>
  /// Maximum number of allowed rows to be returned daily by the underlying API: cached plus freshly requested for all users simultaneously and using the same license key.
  /// </summary>
  [JsonProperty("MaxApiRowsPerDay")]
  [JsonPropertyName("MaxApiRowsPerDay")]
  [JsonDocumentation("Maximum number of rows returned by the underlying platform API this licence allows per day, cached and fresh together. Absent means no limit.", AvailableSince = "26.0")]
  public
    Int64?
    MaxApiRowsPerDay
    { get;
      set;
    }


  /// <summary>
  /// Maximum number of allowed rows to be returned freshly (ignoring the cache) daily by the underlying API for all users simultaneously and using the same license key.
  /// </summary>
  [JsonProperty("MaxApiRowsFreshPerDay")]
  [JsonPropertyName("MaxApiRowsFreshPerDay")]
  [JsonDocumentation("Maximum number of rows returned by the underlying platform API this licence allows freshly (not from cache) per day. Absent means no limit.", AvailableSince = "26.0")]
  public
    Int64?
    MaxApiRowsFreshPerDay
    { get;
      set;
    }


  /// <summary>
  /// Billing identifier of the agreement.
  /// </summary>
  [JsonProperty("BillingId")]
  [JsonPropertyName("BillingId")]
  [JsonDocumentation("Billing identifier of the agreement this licence belongs to.", AvailableSince = "26.0")]
  public
    String
    BillingId
    { get;
      set;
    }
    

  /// <summary>
  /// Product code of the agreement.
  /// </summary>
  [JsonProperty("AgreementProductCode")]
  [JsonPropertyName("AgreementProductCode")]
  [JsonDocumentation("Product code of the agreement this licence belongs to.", AvailableSince = "26.0", Example = "trial")]
  public
    String
    AgreementProductCode
    { get;
      set;
    }


  /// <summary>
  /// Moment the agreement starts in UTC.
  /// </summary>
  [JsonProperty("AgreementStartDate")]
  [JsonPropertyName("AgreementStartDate")]
  [JsonDocumentation("Moment the agreement this licence belongs to starts, in UTC.", AvailableSince = "26.0")]
  public
    DateTime?
    AgreementStartDateUtc
    { get;
      set;
    }


  /// <summary>
  /// Moment the agreement ends in UTC. Trying to open the database fails when passed.
  /// </summary>
  [JsonProperty("AgreementEndDate")]
  [JsonPropertyName("AgreementEndDate")]
  [JsonDocumentation("Moment the agreement this licence belongs to ends, in UTC. Opening the database fails once this moment has passed.", AvailableSince = "26.0")]
  public
    DateTime?
    AgreementEndDateUtc
    { get;
      // Null when the agreement has no end moment; the date decorations below then record a null
      // value rather than leaving the key out.
      set;
    }


  /// <summary>
  /// Moment the agreement is registered in UTC.
  /// </summary>
  [JsonProperty("AgreementRegistrationDate")]
  [JsonPropertyName("AgreementRegistrationDate")]
  [JsonDocumentation("Moment the agreement this licence belongs to was registered, in UTC.", AvailableSince = "26.0")]
  public
    DateTime?
    AgreementRegistrationDateUtc
    { get;
      set;
    }


  /// <summary>
  /// Maximum number of parallel requests for <see cref="T:Draritix.Data.IBridgeOnline" />.
  /// </summary>
  [JsonProperty("BridgeOnlineMaxParallelRequestsAcrossAllUsers")]
  [JsonPropertyName("BridgeOnlineMaxParallelRequestsAcrossAllUsers")]
  [JsonDocumentation("Maximum number of requests this licence allows in parallel on Draritix Bridge Online, across every user of the licence.", AvailableSince = "26.0", Example = "5")]
  public
    Int32
    BridgeOnlineMaxParallelRequestsAcrossAllUsers
  { get;
    // Plain Int32, Decimal and bool values here default to 0 or false when the property is
    // missing, which cannot be told apart from an explicit 0 or false.
    set;
  }


  /// <summary>
  /// Maximum throughput in megabytes per minute for <see cref="IBridgeOnline"/>.
  /// </summary>
  [JsonProperty("BridgeOnlineMaxThroughputMBPerMinuteAcrossAllUsers")]
  [JsonPropertyName("BridgeOnlineMaxThroughputMBPerMinuteAcrossAllUsers")]
  [JsonDocumentation("Maximum throughput this licence allows on Draritix Bridge Online, in megabytes per minute, across every user of the licence.", AvailableSince = "26.0")]
  public
    Decimal
    BridgeOnlineMaxThroughputMBPerMinuteAcrossAllUsers
    { get;
      set;
    }


  /// <summary>
  /// Maximum number of table partitions to detect by <see cref="IBridgeOnline"/>.
  /// </summary>
  [JsonProperty("BridgeOnlineMaxAvailablePartitions")]
  [JsonPropertyName("BridgeOnlineMaxAvailablePartitions")]
  [JsonDocumentation("Maximum number of table partitions this licence allows Draritix Bridge Online to detect.", AvailableSince = "26.0", Example = "10")]
  public
    Int32
    BridgeOnlineMaxAvailablePartitions
  { get;
    set;
  }


  /// <summary>
  /// Is access allowed to all companies of independent entrepreneurs.
  /// </summary>
  [JsonProperty("ExactOnlineReadAccessToCompanyIndependent")]
  [JsonPropertyName("ExactOnlineReadAccessToCompanyIndependent")]
  [JsonDocumentation("Whether this licence allows read access to companies of independent entrepreneurs in Exact Online.", AvailableSince = "26.0", Example = "false")]
  public
    bool
    ExactOnlineReadAccessToCompanyIndependent
  { get;
    set;
  }


  /// <summary>
  /// Use Draritix Data Connectors through an accountancy subscription.
  /// </summary>
  [JsonProperty("ExactOnlineUseForAccountancySubscription")]
  [JsonPropertyName("ExactOnlineUseForAccountancySubscription")]
  [JsonDocumentation("Whether this licence allows use with an Exact Online accountancy subscription.", AvailableSince = "26.0", Example = "false")]
  public
    bool
    ExactOnlineUseForAccountancySubscription
  { get;
    set;
  }


  /// <summary>
  /// Use Draritix Data Connectors through a premium subscription.
  /// </summary>
  [JsonProperty("ExactOnlineUseForPremiumSubscription")]
  [JsonPropertyName("ExactOnlineUseForPremiumSubscription")]
  [JsonDocumentation("Whether this licence allows use with an Exact Online Premium subscription.", AvailableSince = "26.0", Example = "false")]
  public
    bool
    ExactOnlineUseForPremiumSubscription
  { get;
    set;
  }


  /// <summary>
  /// Use Draritix Data Connectors through an entrepreneur subscription.
  /// </summary>
  [JsonProperty("ExactOnlineUseForEntrepreneurSubscription")]
  [JsonPropertyName("ExactOnlineUseForEntrepreneurSubscription")]
  [JsonDocumentation("Whether this licence allows use with an Exact Online subscription for an independent entrepreneur.", AvailableSince = "26.0", Example = "false")]
  public
    bool
    ExactOnlineUseForEntrepreneurSubscription
  { get;
    set;
  }


  /// <summary>
  /// Contract code of the licence.
  /// </summary>
  [JsonProperty("LicenseContractCode")]
  [JsonPropertyName("LicenseContractCode")]
  [JsonDocumentation("Contract code of this licence.", AvailableSince = "26.0")]
  public
    String
    LicenseContractCode
    { get;
      set;
    }

  
  /// <summary>
  /// Copies the licence terms onto a licence exception's Data under fixed "draritix-license-" keys
  /// so whoever catches it can report which limits applied. Every key is written on every call,
  /// including null values, and replaces any earlier value, so decorating the same exception twice
  /// leaves only this licence's values. Keys are written in alphabetical order; the limits for API
  /// calls, API rows, throughput and parallel requests are not copied.
  /// </summary>
  public void
    DecorateException(
      Draritix.Basics.GlobalState                                   owner
      , Draritix.Basics.ExecutionOptions                            executionOptions
      , Draritix.Basics.DraritixLicenceException                    ex
    )
  {
    // Booleans and nullable numbers go in as values rather than text, so readers must handle bool,
    // Int64, Int32 and null.
    ex
      .Data
      .AddOrReplaceUntyped(
         owner
         , executionOptions
         , "draritix-license-accountancy"
         , this.ExactOnlineUseForAccountancySubscription
       );
    // Dates are stored as fixed-width text rather than DateTime, so the value is sortable as a
    // string and does not depend on culture; 2026-03-01 14:05:09.123 becomes "20260301140509123".
    // A null date stays null.
    ex
      .Data.AddOrReplaceUntyped(
         owner
         , executionOptions
         , "draritix-license-end"
         , this.AgreementEndDateUtc?.ToString("yyyyMMddHHmmssfff")
       );
    ex
      .Data
      .AddOrReplaceUntyped(
         owner
         , executionOptions
         , "draritix-license-entrepreneur"
         , this.ExactOnlineUseForEntrepreneurSubscription
       );
    ex
      .Data
      .AddOrReplaceUntyped(
         owner
         , executionOptions
         , "draritix-license-max-daily-bytes"
         , this.MaxBytesPerDay
       );
    ex
      .Data.AddOrReplaceUntyped(
         owner
         , executionOptions
         , "draritix-license-max-daily-bytes-fresh"
         , this.MaxBytesFreshPerDay
       );
    ex
      .Data
      .AddOrReplaceUntyped(
         owner
         , executionOptions
         , "draritix-license-max-daily-duration-ms"
         , this.MaxDurationMsPerDay
       );
    ex
      .Data.AddOrReplaceUntyped(
         owner
         , executionOptions
         , "draritix-license-max-daily-duration-ms-fresh"
         , this.MaxDurationMsFreshPerDay
       );
    ex
      .Data.AddOrReplaceUntyped(
         owner
         , executionOptions
         , "draritix-license-max-daily-requests"
         , this.MaxRequestsPerDay
       );
    ex
      .Data.AddOrReplaceUntyped(
         owner
         , executionOptions
         , "draritix-license-max-daily-requests-fresh"
         , this.MaxRequestsFreshPerDay
       );
    ex
      .Data
      .AddOrReplaceUntyped(
         owner
         , executionOptions
         , "draritix-license-max-daily-rows"
         , this.MaxRowsPerDay
       );
    ex
      .Data.AddOrReplaceUntyped(
         owner
         , executionOptions
         , "draritix-license-max-daily-rows-fresh"
         , this.MaxRowsFreshPerDay
       );
    // Writes the Bridge Online partition limit under a key without the bridge-online prefix;
    // readers must use this exact key.
    ex
      .Data
      .AddOrReplaceUntyped(
         owner
         , executionOptions
         , "draritix-license-max-partitions"
         , this.BridgeOnlineMaxAvailablePartitions
       );
    ex
      .Data
      .AddOrReplaceUntyped(
         owner
         , executionOptions
         , "draritix-license-premium"
         , this.ExactOnlineUseForPremiumSubscription
       );
    ex
      .Data
      .AddOrReplaceUntyped(
         owner
         , executionOptions
         , "draritix-license-product"
         , this.AgreementProductCode
       );
    ex
      .Data.AddOrReplaceUntyped(
         owner
         , executionOptions
         , "draritix-license-read-independent-company"
         , this.ExactOnlineReadAccessToCompanyIndependent
       );
    // The same 17-digit format as the start and end dates, so the three values compare directly.
    ex
      .Data.AddOrReplaceUntyped(
         owner
         , executionOptions
         , "draritix-license-registered"
         , this.AgreementRegistrationDateUtc?.ToString("yyyyMMddHHmmssfff")
       );
    ex
      .Data
      .AddOrReplaceUntyped(
         owner
         , executionOptions
         , "draritix-license-start"
         , this.AgreementStartDateUtc?.ToString("yyyyMMddHHmmssfff")
       );
  }


  /// <summary>
  /// Full type name of this object, expected by the requester.
  /// </summary>
  [JsonProperty("MetadataType")]
  [JsonPropertyName("MetadataType")]
  [JsonDocumentation("Full name of the .NET type of this object, Draritix.Data.Cloud.CloudPartyDatabaseLicenseModel, which tells a reader what shape the JSON has.", AvailableSince = "26.0", Example = "Draritix.Data.Cloud.CloudPartyDatabaseLicenseModel")]
  public
    String
    MetadataType
    { get;
    } = typeof(CloudPartyDatabaseLicenseModel).FullName;
}
