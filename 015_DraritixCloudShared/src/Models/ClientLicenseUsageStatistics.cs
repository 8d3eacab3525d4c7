using Draritix.Basics;
using Newtonsoft.Json;
using System.Collections.Concurrent;
using System.Text.Json.Serialization;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// A client's usage of one license, its daily statistics and the daily limits the license contract
/// allows, cached or fresh.
/// </summary>
[JsonDocumentation ("A client's usage of one license, its daily statistics and the daily limits the license contract allows, cached or fresh.", Title = "Client License Usage Statistics", AvailableSince = "26.0")]
public class ClientLicenseUsageStatistics
{
  private readonly string _metadataType = typeof (ClientLicenseUsageStatistics).FullName;

  /// <summary>
  /// Full name of the .NET type of this object,
  /// <see cref="Draritix.Cloud.Shared.Models.ClientLicenseUsageStatistics"/>,
  /// which tells a reader what shape the JSON has.
  /// </summary>
  [JsonDocumentation ("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.ClientLicenseUsageStatistics, which tells a reader what shape the JSON has.", Example = "Draritix.Cloud.Shared.Models.ClientLicenseUsageStatistics", AvailableSince = "26.0")]
  [JsonProperty ("MetadataType")]
  [JsonPropertyName ("MetadataType")]
  public string MetadataType
  {
    get => _metadataType;
  }

  /// <summary>
  /// Usage statistics of this client for this license, keyed by the day they occurred on.
  /// </summary>
  [JsonDocumentation ("Usage statistics of this client for this license, keyed by the day they occurred on.", AvailableSince = "26.0")]
  [JsonProperty ("Statistics")]
  [JsonPropertyName ("Statistics")]
  public ConcurrentDictionary<DateTime, ClientDayUsageStatistics> Statistics
  {
    // The keys are full DateTime values, and DateTime equality compares only ticks and ignores
    // Kind. Two different times on the same day therefore make two entries unless the caller
    // truncates keys to the date. The same instant tagged as UTC and as local compares equal.
    get => _dayStatisticsPerDayUtc;
  }

  /// <summary>
  /// The dictionary is created once and never replaced, so every reader of Statistics shares this
  /// one instance. It allows concurrent adds and lookups per day without external locking. Updates
  /// to the counters inside a stored ClientDayUsageStatistics are not covered by the dictionary's
  /// thread safety.
  /// </summary>
  private readonly ConcurrentDictionary<DateTime, ClientDayUsageStatistics> _dayStatisticsPerDayUtc = new ();

  /// <summary>
  /// License contract code this client's usage is measured against.
  /// </summary>
  [JsonDocumentation ("License contract code this client's usage is measured against.", Example = "ABC123", AvailableSince = "26.0")]
  [JsonProperty ("LicenseContractCode")]
  [JsonPropertyName ("LicenseContractCode")]
  public string LicenseContractCode
  {
    // The constructor takes the code as given, with no null or empty check. The private setter
    // means it cannot be changed after construction.
    get;
    private set;
  }

  /// <summary>
  /// Maximum number of rows this licence allows to be retrieved per day, cached or not.
  /// </summary>
  [JsonDocumentation ("Maximum number of rows this licence allows to be retrieved per day, cached or not.", Example = "1000000", AvailableSince = "26.0")]
  [JsonProperty ("MaxRowsPerDay")]
  [JsonPropertyName ("MaxRowsPerDay")]
  public long? MaxRowsPerDay
  {
    // A null limit means the contract states no value for that measure. Nothing in this class
    // compares the limits with the daily statistics, and unlike the code, the limits keep public
    // setters and can be changed after construction.
    get;
    set;
  }

  /// <summary>
  /// Maximum number of rows this licence allows to be retrieved freshly, bypassing the cache, per day.
  /// </summary>
  [JsonDocumentation ("Maximum number of rows this licence allows to be retrieved freshly, bypassing the cache, per day.", Example = "100000", AvailableSince = "26.0")]
  [JsonProperty ("MaxRowsFreshPerDay")]
  [JsonPropertyName ("MaxRowsFreshPerDay")]
  public long? MaxRowsFreshPerDay
  {
    // No rule ties a fresh limit to its total limit. For example, MaxRowsFreshPerDay 100000 under
    // MaxRowsPerDay 1000000 is accepted, and so is the reverse.
    get;
    set;
  }

  /// <summary>
  /// Maximum number of requests this licence allows per day, cached or not.
  /// </summary>
  [JsonDocumentation ("Maximum number of requests this licence allows per day, cached or not.", Example = "10000", AvailableSince = "26.0")]
  [JsonProperty ("MaxRequestsPerDay")]
  [JsonPropertyName ("MaxRequestsPerDay")]
  public long? MaxRequestsPerDay
  {
    get;
    set;
  }

  /// <summary>
  /// Maximum number of requests this licence allows freshly, bypassing the cache, per day.
  /// </summary>
  [JsonDocumentation ("Maximum number of requests this licence allows freshly, bypassing the cache, per day.", Example = "1000", AvailableSince = "26.0")]
  [JsonProperty ("MaxRequestsFreshPerDay")]
  [JsonPropertyName ("MaxRequestsFreshPerDay")]
  public long? MaxRequestsFreshPerDay
  {
    get;
    set;
  }

  /// <summary>
  /// Maximum number of bytes this licence allows to be retrieved per day, cached or not.
  /// </summary>
  [JsonDocumentation ("Maximum number of bytes this licence allows to be retrieved per day, cached or not.", Example = "104857600", AvailableSince = "26.0")]
  [JsonProperty ("MaxBytesPerDay")]
  [JsonPropertyName ("MaxBytesPerDay")]
  public long? MaxBytesPerDay
  {
    get;
    set;
  }

  /// <summary>
  /// Maximum number of bytes this licence allows to be retrieved freshly, bypassing the cache, per day.
  /// </summary>
  [JsonDocumentation ("Maximum number of bytes this licence allows to be retrieved freshly, bypassing the cache, per day.", Example = "10485760", AvailableSince = "26.0")]
  [JsonProperty ("MaxBytesFreshPerDay")]
  [JsonPropertyName ("MaxBytesFreshPerDay")]
  public long? MaxBytesFreshPerDay
  {
    get;
    set;
  }

  /// <summary>
  /// Maximum total call duration in milliseconds this licence allows per day, cached or not.
  /// </summary>
  [JsonDocumentation ("Maximum total call duration in milliseconds this licence allows per day, cached or not.", Example = "3600000", AvailableSince = "26.0")]
  [JsonProperty ("MaxDurationMsPerDay")]
  [JsonPropertyName ("MaxDurationMsPerDay")]
  public long? MaxDurationMsPerDay
  {
    // The duration limits are long milliseconds, while the recorded durations are doubles. For
    // example, 3600000 equals one hour.
    get;
    set;
  }

  /// <summary>
  /// Maximum total call duration in milliseconds this licence allows freshly, bypassing the cache, per day.
  /// </summary>
  [JsonDocumentation ("Maximum total call duration in milliseconds this licence allows freshly, bypassing the cache, per day.", Example = "360000", AvailableSince = "26.0")]
  [JsonProperty ("MaxDurationMsFreshPerDay")]
  [JsonPropertyName ("MaxDurationMsFreshPerDay")]
  public long? MaxDurationMsFreshPerDay
  {
    get;
    set;
  }

  /// <summary>
  /// Maximum number of API calls this licence allows per day, cached or not.
  /// </summary>
  [JsonDocumentation ("Maximum number of API calls this licence allows per day, cached or not.", Example = "50000", AvailableSince = "26.0")]
  [JsonProperty ("MaxApiCallsPerDay")]
  [JsonPropertyName ("MaxApiCallsPerDay")]
  public long? MaxApiCallsPerDay
  {
    get;
    set;
  }

  /// <summary>
  /// Maximum number of API calls this licence allows freshly, bypassing the cache, per day.
  /// </summary>
  [JsonDocumentation ("Maximum number of API calls this licence allows freshly, bypassing the cache, per day.", Example = "5000", AvailableSince = "26.0")]
  [JsonProperty ("MaxApiCallsFreshPerDay")]
  [JsonPropertyName ("MaxApiCallsFreshPerDay")]
  public long? MaxApiCallsFreshPerDay
  {
    get;
    set;
  }

  /// <summary>
  /// Maximum number of API rows this licence allows to be retrieved per day, cached or not.
  /// </summary>
  [JsonDocumentation ("Maximum number of API rows this licence allows to be retrieved per day, cached or not.", Example = "500000", AvailableSince = "26.0")]
  [JsonProperty ("MaxApiRowsPerDay")]
  [JsonPropertyName ("MaxApiRowsPerDay")]
  public long? MaxApiRowsPerDay
  {
    get;
    set;
  }

  /// <summary>
  /// Maximum number of API rows this licence allows to be retrieved freshly, bypassing the cache, per day.
  /// </summary>
  [JsonDocumentation ("Maximum number of API rows this licence allows to be retrieved freshly, bypassing the cache, per day.", Example = "50000", AvailableSince = "26.0")]
  [JsonProperty ("MaxApiRowsFreshPerDay")]
  [JsonPropertyName ("MaxApiRowsFreshPerDay")]
  public long? MaxApiRowsFreshPerDay
  {
    get;
    set;
  }

  /// <summary>
  /// Constructs client license usage statistics for one client and one license.
  /// </summary>
  /// <param name="licenseContractCode">License contract code this client's usage is measured against.</param>
  /// <param name="maxRowsPerDay">Maximum number of rows this licence allows to be retrieved per day, cached or not.</param>
  /// <param name="maxRowsFreshPerDay">Maximum number of rows this licence allows to be retrieved freshly, bypassing the cache, per day.</param>
  /// <param name="maxRequestsPerDay">Maximum number of requests this licence allows per day, cached or not.</param>
  /// <param name="maxRequestsFreshPerDay">Maximum number of requests this licence allows freshly, bypassing the cache, per day.</param>
  /// <param name="maxBytesPerDay">Maximum number of bytes this licence allows to be retrieved per day, cached or not.</param>
  /// <param name="maxBytesFreshPerDay">Maximum number of bytes this licence allows to be retrieved freshly, bypassing the cache, per day.</param>
  /// <param name="maxDurationMsPerDay">Maximum total call duration in milliseconds this licence allows per day, cached or not.</param>
  /// <param name="maxDurationMsFreshPerDay">Maximum total call duration in milliseconds this licence allows freshly, bypassing the cache, per day.</param>
  /// <param name="maxApiCallsPerDay">Maximum number of API calls this licence allows per day, cached or not.</param>
  /// <param name="maxApiCallsFreshPerDay">Maximum number of API calls this licence allows freshly, bypassing the cache, per day.</param>
  /// <param name="maxApiRowsPerDay">Maximum number of API rows this licence allows to be retrieved per day, cached or not.</param>
  /// <param name="maxApiRowsFreshPerDay">Maximum number of API rows this licence allows to be retrieved freshly, bypassing the cache, per day.</param>
  public ClientLicenseUsageStatistics         ( string licenseContractCode      
                                              , long? maxRowsPerDay             , long? maxRowsFreshPerDay             , long? maxRequestsPerDay             , long? maxRequestsFreshPerDay
                                              , long? maxBytesPerDay            , long? maxBytesFreshPerDay            , long? maxDurationMsPerDay           , long? maxDurationMsFreshPerDay
                                              , long? maxApiCallsPerDay         , long? maxApiCallsFreshPerDay         , long? maxApiRowsPerDay              , long? maxApiRowsFreshPerDay
                                              )
  {
    // Parameters run in pairs (per day, then fresh per day) for rows, requests, bytes, duration,
    // API calls and API rows. All twelve are long?, so swapping two arguments compiles and assigns
    // the wrong limit. Statistics starts empty, and day entries must be added through the returned
    // dictionary.
    LicenseContractCode     = licenseContractCode;
    
    // Each limit is stored as passed, including null, and no range or sign check is made.
    MaxRowsPerDay           = maxRowsPerDay;
    MaxRowsFreshPerDay      = maxRowsFreshPerDay;
    
    MaxRequestsPerDay       = maxRequestsPerDay;
    MaxRequestsFreshPerDay  = maxRequestsFreshPerDay;
    
    MaxBytesPerDay          = maxBytesPerDay;
    MaxBytesFreshPerDay     = maxBytesFreshPerDay;
    
    MaxDurationMsPerDay     = maxDurationMsPerDay;
    // This is the only duration pair. Both values are whole milliseconds.
    MaxDurationMsFreshPerDay = maxDurationMsFreshPerDay;
    
    MaxApiCallsPerDay       = maxApiCallsPerDay;
    MaxApiCallsFreshPerDay  = maxApiCallsFreshPerDay;
    // The API rows pair follows the API calls pair without the spacing the other pairs use. The
    // order still matches the parameter list.
    MaxApiRowsPerDay        = maxApiRowsPerDay;
    MaxApiRowsFreshPerDay   = maxApiRowsFreshPerDay;
  }
}
