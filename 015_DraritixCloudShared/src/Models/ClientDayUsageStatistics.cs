using Draritix.Basics;
using Newtonsoft.Json;
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// One client's usage for one day, split into rows/bytes/duration/requests/API-calls/API-rows
/// from the response cache, fresh and from another source.
/// </summary>
[JsonDocumentation ("One client's usage for one day, split into rows/bytes/duration/requests/API-calls/API-rows from the response cache, fresh and from another source.", Title = "Client Day Usage Statistics", AvailableSince = "26.0")]
[JsonObject (MemberSerialization.OptIn)]
public class ClientDayUsageStatistics
{
  /// <summary>
  /// Number of requests this day that were served from the response cache.
  /// </summary>
  public long RequestCountFromResponseCache;

  /// <summary>
  /// Number of requests this day that were served fresh, bypassing the response cache.
  /// </summary>
  public long RequestCountFresh;

  /// <summary>
  /// Total duration in milliseconds of the requests served from the response cache this day.
  /// </summary>
  public double DurationMsFromResponseCache;

  /// <summary>
  /// Total duration in milliseconds of the requests served fresh, bypassing the response cache, this day.
  /// </summary>
  public double DurationMsFresh;

  /// <summary>
  /// Number of API calls this day that were served from the response cache.
  /// </summary>
  public long ApiCallsCountFromResponseCache;

  /// <summary>
  /// Number of API calls this day that were served fresh, bypassing the response cache.
  /// </summary>
  public long ApiCallsCountFresh;

  /// <summary>
  /// Number of API rows this day that were served from the response cache.
  /// </summary>
  public long ApiRowsCountFromResponseCache;

  /// <summary>
  /// Number of API rows this day that were served fresh, bypassing the response cache.
  /// </summary>
  public long ApiRowsCountFresh;

  /// <summary>
  /// Number of rows this day that were served from the response cache.
  /// </summary>
  public long RowsFromResponseCache;

  /// <summary>
  /// Number of rows this day that were served fresh, bypassing the response cache.
  /// </summary>
  public long RowsFresh;

  /// <summary>
  /// Number of bytes this day that were served from the response cache.
  /// </summary>
  public long BytesFromResponseCache;

  /// <summary>
  /// Number of bytes this day that were served fresh, bypassing the response cache.
  /// </summary>
  public long BytesFresh;

  /// <summary>
  /// typeof of this class, not GetType(), so a subclass would still report this class's full name.
  /// The value is fixed per instance and cannot be changed.
  /// </summary>
  private readonly string _metadataType = typeof (ClientDayUsageStatistics).FullName;

  /// <summary>
  /// Full name of the .NET type of this object,
  /// <see cref="Draritix.Cloud.Shared.Models.ClientDayUsageStatistics"/>,
  /// which tells a reader what shape the JSON has.
  /// </summary>
  [JsonDocumentation ("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.ClientDayUsageStatistics, which tells a reader what shape the JSON has.", Example = "Draritix.Cloud.Shared.Models.ClientDayUsageStatistics", AvailableSince = "26.0")]
  [JsonProperty ("MetadataType")]
  [JsonPropertyName ("MetadataType")]
  public string MetadataType
  {
    // This property is get-only, so on deserialization any incoming MetadataType value is dropped
    // and the value is taken from the field.
    get => _metadataType;
  }

  /// <summary>
  /// Date and time in UTC at which this client's usage was last registered.
  /// </summary>
  [JsonDocumentation ("Date and time in UTC at which this client's usage was last registered.", Example = "2026-09-26T23:59:59Z", AvailableSince = "26.0")]
  [JsonProperty ("LastRegistrationUtc")]
  [JsonPropertyName ("LastRegistrationUtc")]
  public DateTime LastRegistrationUtc
  {
    // This value is set only by the constructors and is serialized as given, with no conversion to
    // UTC.
    get;
    private set;
  }

  /// <summary>
  /// Number of requests this day that were served from the response cache.
  /// </summary>
  [JsonDocumentation ("Number of requests this day that were served from the response cache.", Example = "120", AvailableSince = "26.0")]
  [EditorBrowsable (EditorBrowsableState.Never)]
  [JsonProperty ("RequestCountFromResponseCache")]
  [JsonPropertyName ("RequestCountFromResponseCache")]
  public long __RequestCountFromResponseCache
  {
    // The public fields carry the same names the JSON uses, and these double-underscore wrappers
    // are what the attributes put on the wire. EditorBrowsable Never hides the wrappers from code
    // completion so callers work with the fields. The wrappers have no setter, so these values
    // come back from JSON only through whatever sets the fields.
    get => RequestCountFromResponseCache;
  }

  /// <summary>
  /// Number of requests this day that were served fresh, bypassing the response cache.
  /// </summary>
  [JsonDocumentation ("Number of requests this day that were served fresh, bypassing the response cache.", Example = "30", AvailableSince = "26.0")]
  [EditorBrowsable (EditorBrowsableState.Never)]
  [JsonProperty ("RequestCountFresh")]
  [JsonPropertyName ("RequestCountFresh")]
  public long __RequestCountFresh
  {
    get => RequestCountFresh;
  }

  /// <summary>
  /// Number of requests this day that were served from a source other than the response cache or a fresh call.
  /// </summary>
  [JsonDocumentation ("Number of requests this day that were served from a source other than the response cache or a fresh call.", Example = "2", AvailableSince = "26.0")]
  [JsonProperty ("RequestCountOther")]
  [JsonPropertyName ("RequestCountOther")]
  public long RequestCountOther
  {
    // The "Other" counters are properties with private setters, not public fields. They can be set
    // only through the full constructor, and the one-argument constructor leaves them at zero.
    get;
    private set;
  }

  /// <summary>
  /// Total duration in milliseconds of the requests served from the response cache this day.
  /// </summary>
  [JsonDocumentation ("Total duration in milliseconds of the requests served from the response cache this day.", Example = "500", AvailableSince = "26.0")]
  [EditorBrowsable (EditorBrowsableState.Never)]
  [JsonProperty ("DurationMsFromResponseCache")]
  [JsonPropertyName ("DurationMsFromResponseCache")]
  public double __DurationMsFromResponseCache
  {
    get => DurationMsFromResponseCache;
  }

  /// <summary>
  /// Total duration in milliseconds of the requests served fresh, bypassing the response cache, this day.
  /// </summary>
  [JsonDocumentation ("Total duration in milliseconds of the requests served fresh, bypassing the response cache, this day.", Example = "1500", AvailableSince = "26.0")]
  [EditorBrowsable (EditorBrowsableState.Never)]
  [JsonProperty ("DurationMsFresh")]
  [JsonPropertyName ("DurationMsFresh")]
  public double __DurationMsFresh
  {
    get => DurationMsFresh;
  }

  /// <summary>
  /// Total duration in milliseconds of the requests served from another source this day.
  /// </summary>
  [JsonDocumentation ("Total duration in milliseconds of the requests served from another source this day.", Example = "100", AvailableSince = "26.0")]
  [JsonProperty ("DurationMsOther")]
  [JsonPropertyName ("DurationMsOther")]
  public double DurationMsOther
  {
    // Durations are doubles summed in milliseconds, so fractions of a millisecond add up. For
    // example, 0.4 + 0.7 = 1.1 ms across two requests. The daily limits in
    // ClientLicenseUsageStatistics use long milliseconds.
    get;
    private set;
  }

  /// <summary>
  /// Number of API calls this day that were served from the response cache.
  /// </summary>
  [JsonDocumentation ("Number of API calls this day that were served from the response cache.", Example = "80", AvailableSince = "26.0")]
  [EditorBrowsable (EditorBrowsableState.Never)]
  [JsonProperty ("ApiCallsFromResponseCache")]
  [JsonPropertyName ("ApiCallsFromResponseCache")]
  public long __ApiCallsFromResponseCache
  {
    // The JSON name drops "Count" (ApiCallsFromResponseCache), unlike the field
    // ApiCallsCountFromResponseCache. Renaming the C# member keeps the wire name, but changing the
    // attribute string breaks existing readers.
    get => ApiCallsCountFromResponseCache;
  }

  /// <summary>
  /// Number of API calls this day that were served fresh, bypassing the response cache.
  /// </summary>
  [JsonDocumentation ("Number of API calls this day that were served fresh, bypassing the response cache.", Example = "20", AvailableSince = "26.0")]
  [EditorBrowsable (EditorBrowsableState.Never)]
  [JsonProperty ("ApiCallsFresh")]
  [JsonPropertyName ("ApiCallsFresh")]
  public long __ApiCallsFresh
  {
    get => ApiCallsCountFresh;
  }

  /// <summary>
  /// Number of API calls this day that were served from another source.
  /// </summary>
  [JsonDocumentation ("Number of API calls this day that were served from another source.", Example = "1", AvailableSince = "26.0")]
  [JsonProperty ("ApiCallsOther")]
  [JsonPropertyName ("ApiCallsOther")]
  public long ApiCallsCountOther
  {
    get;
    private set;
  }

  /// <summary>
  /// Number of API rows this day that were served from the response cache.
  /// </summary>
  [JsonDocumentation ("Number of API rows this day that were served from the response cache.", Example = "8000", AvailableSince = "26.0")]
  [EditorBrowsable (EditorBrowsableState.Never)]
  [JsonProperty ("ApiRowsFromResponseCache")]
  [JsonPropertyName ("ApiRowsFromResponseCache")]
  public long __ApiRowsFromResponseCache
  {
    // As with API calls, the wire name is ApiRowsFromResponseCache while the field is
    // ApiRowsCountFromResponseCache. Keep the attribute strings stable when renaming.
    get => ApiRowsCountFromResponseCache;
  }

  /// <summary>
  /// Number of API rows this day that were served fresh, bypassing the response cache.
  /// </summary>
  [JsonDocumentation ("Number of API rows this day that were served fresh, bypassing the response cache.", Example = "2000", AvailableSince = "26.0")]
  [EditorBrowsable (EditorBrowsableState.Never)]
  [JsonProperty ("ApiRowsFresh")]
  [JsonPropertyName ("ApiRowsFresh")]
  public long __ApiRowsFresh
  {
    get => ApiRowsCountFresh;
  }

  /// <summary>
  /// Number of API rows this day that were served from another source.
  /// </summary>
  [JsonDocumentation ("Number of API rows this day that were served from another source.", Example = "50", AvailableSince = "26.0")]
  [JsonProperty ("ApiRowsOther")]
  [JsonPropertyName ("ApiRowsOther")]
  public long ApiRowsCountOther
  {
    get;
    private set;
  }

  /// <summary>
  /// Number of rows this day that were served from the response cache.
  /// </summary>
  [JsonDocumentation ("Number of rows this day that were served from the response cache.", Example = "10000", AvailableSince = "26.0")]
  [EditorBrowsable (EditorBrowsableState.Never)]
  [JsonProperty ("RowsFromResponseCache")]
  [JsonPropertyName ("RowsFromResponseCache")]
  public long __RowsFromResponseCache
  {
    get => RowsFromResponseCache;
  }

  /// <summary>
  /// Number of rows this day that were served fresh, bypassing the response cache.
  /// </summary>
  [JsonDocumentation ("Number of rows this day that were served fresh, bypassing the response cache.", Example = "2500", AvailableSince = "26.0")]
  [EditorBrowsable (EditorBrowsableState.Never)]
  [JsonProperty ("RowsFresh")]
  [JsonPropertyName ("RowsFresh")]
  public long __RowsFresh
  {
    get => RowsFresh;
  }

  /// <summary>
  /// Number of rows this day that were served from another source.
  /// </summary>
  [JsonDocumentation ("Number of rows this day that were served from another source.", Example = "75", AvailableSince = "26.0")]
  [JsonProperty ("RowsOther")]
  [JsonPropertyName ("RowsOther")]
  public long RowsOther
  {
    // The rows counters use no "Count" in either the field or the JSON names, unlike the API rows
    // counters.
    get;
    private set;
  }

  /// <summary>
  /// Number of bytes this day that were served from the response cache.
  /// </summary>
  [JsonDocumentation ("Number of bytes this day that were served from the response cache.", Example = "1048576", AvailableSince = "26.0")]
  [EditorBrowsable (EditorBrowsableState.Never)]
  [JsonProperty ("BytesFromResponseCache")]
  [JsonPropertyName ("BytesFromResponseCache")]
  public long __BytesFromResponseCache
  {
    get => BytesFromResponseCache;
  }

  /// <summary>
  /// Number of bytes this day that were served fresh, bypassing the response cache.
  /// </summary>
  [JsonDocumentation ("Number of bytes this day that were served fresh, bypassing the response cache.", Example = "262144", AvailableSince = "26.0")]
  [EditorBrowsable (EditorBrowsableState.Never)]
  [JsonProperty ("BytesFresh")]
  [JsonPropertyName ("BytesFresh")]
  public long __BytesFresh
  {
    get => BytesFresh;
  }

  /// <summary>
  /// Number of bytes this day that were served from another source.
  /// </summary>
  [JsonDocumentation ("Number of bytes this day that were served from another source.", Example = "8192", AvailableSince = "26.0")]
  [JsonProperty ("BytesOther")]
  [JsonPropertyName ("BytesOther")]
  public long BytesOther
  {
    // The bytes counters are longs, so a day's total can exceed 2 GiB without wrapping.
    get;
    private set;
  }

  /// <summary>
  /// Constructs usage statistics for one day.
  /// </summary>
  /// <param name="lastRegistrationUtc">Date and time in UTC at which this client's usage was last registered.</param>
  public ClientDayUsageStatistics           (DateTime lastRegistrationUtc)
  {
    // Every counter and duration starts at zero, including the three Other values, which nothing
    // in this class can raise afterwards. The date is stored exactly as passed, and its Kind is
    // not checked or converted to UTC.
    LastRegistrationUtc = lastRegistrationUtc;
  }

  /// <summary>
  /// Constructs usage statistics for one day from existing values.
  /// </summary>
  /// <param name="lastRegistrationUtc">Date and time in UTC at which this client's usage was last registered.</param>
  /// <param name="rowsFromResponseCache">Number of rows this day that were served from the response cache.</param>
  /// <param name="rowsFresh">Number of rows this day that were served fresh, bypassing the response cache.</param>
  /// <param name="rowsOther">Number of rows this day that were served from another source.</param>
  /// <param name="bytesFromResponseCache">Number of bytes this day that were served from the response cache.</param>
  /// <param name="bytesFresh">Number of bytes this day that were served fresh, bypassing the response cache.</param>
  /// <param name="bytesOther">Number of bytes this day that were served from another source.</param>
  /// <param name="durationMsFromResponseCache">Total duration in milliseconds of the requests served from the response cache this day.</param>
  /// <param name="durationMsFresh">Total duration in milliseconds of the requests served fresh, bypassing the response cache, this day.</param>
  /// <param name="durationMsOther">Total duration in milliseconds of the requests served from another source this day.</param>
  /// <param name="requestCountFromResponseCache">Number of requests this day that were served from the response cache.</param>
  /// <param name="requestCountFresh">Number of requests this day that were served fresh, bypassing the response cache.</param>
  /// <param name="requestCountOther">Number of requests this day that were served from a source other than the response cache or a fresh call.</param>
  /// <param name="apiCallsCountFromResponseCache">Number of API calls this day that were served from the response cache.</param>
  /// <param name="apiCallsCountFresh">Number of API calls this day that were served fresh, bypassing the response cache.</param>
  /// <param name="apiCallsCountOther">Number of API calls this day that were served from another source.</param>
  /// <param name="apiRowsCountFromResponseCache">Number of API rows this day that were served from the response cache.</param>
  /// <param name="apiRowsCountFresh">Number of API rows this day that were served fresh, bypassing the response cache.</param>
  /// <param name="apiRowsCountOther">Number of API rows this day that were served from another source.</param>
  public ClientDayUsageStatistics           ( DateTime              lastRegistrationUtc
                                            , long                  rowsFromResponseCache         , long                  rowsFresh            , long                  rowsOther             
                                            , long                  bytesFromResponseCache        , long                  bytesFresh           , long                  bytesOther            

                                            , double                durationMsFromResponseCache   , double                durationMsFresh      , double                durationMsOther       
                                            , long                  requestCountFromResponseCache , long                  requestCountFresh    , long                  requestCountOther     
                                            , long                  apiCallsCountFromResponseCache, long                  apiCallsCountFresh   , long                  apiCallsCountOther    

                                            , long                  apiRowsCountFromResponseCache , long                  apiRowsCountFresh    , long                  apiRowsCountOther     
                                            )
  {
    // The parameters come in groups of three (from cache, fresh, other) in the order rows, bytes,
    // durations, requests, API calls, API rows. Nearly all are long, so swapping two arguments at
    // a call site still compiles and silently files counts under the wrong heading.
    LastRegistrationUtc                 = lastRegistrationUtc;
     
    // Nothing checks for negative values or for overflow, so every value is stored as given.
    RowsFromResponseCache               = rowsFromResponseCache;
    RowsFresh                           = rowsFresh;
    RowsOther                           = rowsOther;
    
    BytesFromResponseCache              = bytesFromResponseCache;
    BytesFresh                          = bytesFresh;
    BytesOther                          = bytesOther;

    // The durations are the only double parameters in this list. A long passed here converts
    // implicitly and compiles without warning.
    DurationMsFromResponseCache         = durationMsFromResponseCache;
    DurationMsFresh                     = durationMsFresh;
    DurationMsOther                     = durationMsOther;
    
    RequestCountFromResponseCache       = requestCountFromResponseCache;
    RequestCountFresh                   = requestCountFresh;
    RequestCountOther                   = requestCountOther;
    
    ApiCallsCountFromResponseCache      = apiCallsCountFromResponseCache;
    ApiCallsCountFresh                  = apiCallsCountFresh;
    ApiCallsCountOther                  = apiCallsCountOther;
       
    ApiRowsCountFromResponseCache       = apiRowsCountFromResponseCache;
    ApiRowsCountFresh                   = apiRowsCountFresh;
    ApiRowsCountOther                   = apiRowsCountOther;
  }
}
