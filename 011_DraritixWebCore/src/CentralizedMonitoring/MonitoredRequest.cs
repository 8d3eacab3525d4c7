using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;
using Draritix.Basics;
using Draritix.Data;
using JsonProperty = Newtonsoft.Json.JsonPropertyAttribute;

namespace Draritix.Web.Core.CentralizedMonitoring;

/// <summary>
/// A monitored HTTP request: its identity, timing, size, outcome and the request/licence/GUI/caller context it carried, with its phases.
/// </summary>
[JsonDocumentation("A monitored HTTP request: its identity, timing, size, outcome and the request/licence/GUI/caller context it carried, with its phases.", Title = "Monitored Request", AvailableSince = "22.0")]
public class MonitoredRequest
{
  /// <summary>
  /// The type name is read once per instance and kept in a field, so MetadataType serialises as a
  /// constant string and has no setter for either JSON library to fill on reading.
  /// </summary>
  private readonly string _metadataType = typeof(MonitoredRequest).FullName;

  /// <summary>
  /// Full name of the .NET type of this object, Draritix.Web.Core.CentralizedMonitoring.MonitoredRequest,
  /// which tells a reader what shape the JSON has.
  /// </summary>
  [JsonDocumentation(
    "Full name of the .NET type of this object, Draritix.Web.Core.CentralizedMonitoring.MonitoredRequest, " +
      "which tells a reader what shape the JSON has.",
    Example = "Draritix.Web.Core.CentralizedMonitoring.MonitoredRequest",
    AvailableSince = "24.0")
  ]
  [JsonProperty("MetadataType")]
  [JsonPropertyName("MetadataType")]
  public string MetadataType =>
    _metadataType;

  #region Identification.&#x9;&#x9;   

  /// <summary>
  /// ID.
  /// </summary>
  [JsonDocumentation("ID.", AvailableSince = "25.0")]
  [JsonProperty("Id")]
  [JsonPropertyName("Id")]
  public long? Id { get; set; }

  /// <summary>
  /// Unique ID.
  /// </summary>
  [JsonDocumentation("Unique ID.", AvailableSince = "25.0")]
  [JsonProperty("Uid")]
  [JsonPropertyName("Uid")]
  public Guid? Uid { get; set; }

  /// <summary>
  /// Session ID.
  /// </summary>
  [JsonDocumentation("Session ID.", AvailableSince = "24.0")]
  [JsonProperty("SessionId")]
  [JsonPropertyName("SessionId")]
  public string? SessionId { get; set; }

  /// <summary>
  /// Session unique ID.
  /// </summary>
  [JsonDocumentation("Session unique ID.", AvailableSince = "25.0")]
  [JsonProperty("SessionUid")]
  [JsonPropertyName("SessionUid")]
  public Guid? SessionUid { get; set; }

  /// <summary>
  /// Node.
  /// </summary>
  [JsonDocumentation("Node.", AvailableSince = "25.0")]
  [JsonProperty("Node")]
  [JsonPropertyName("Node")]
  public string? Node { get; set; }

  /// <summary>
  /// Node engine version.
  /// </summary>
  [JsonDocumentation("Node engine version.", AvailableSince = "25.0")]
  [JsonProperty("NodeEngineVersion")]
  [JsonPropertyName("NodeEngineVersion")]
  public string? NodeEngineVersion { get; set; }

  /// <summary>
  /// Request ID.
  /// </summary>
  [JsonDocumentation("Request ID.", AvailableSince = "22.0")]
  [JsonProperty("RequestId")]
  [JsonPropertyName("RequestId")]
  public string? RequestId { get; set; }

  /// <summary>
  /// W3C trace id of the request: the 32 hexadecimal characters shared by every product the request passed through.
  /// </summary>
  [JsonDocumentation("W3C trace id of the request: the 32 hexadecimal characters shared by every product the request passed through.", Example = "0af7651916cd43dd8448eb211c80319c", AvailableSince = "28.0")]
  [JsonProperty("TraceId")]
  [JsonPropertyName("TraceId")]
  public string? TraceId { get; set; }

  /// <summary>
  /// Method.
  /// </summary>
  [JsonDocumentation("Method.", AvailableSince = "23.0")]
  [JsonProperty("Method")]
  [JsonPropertyName("Method")]
  public string? Method { get; init; }

  /// <summary>
  /// IPv6 port.
  /// </summary>
  [JsonDocumentation("IPv6 port.", AvailableSince = "24.0")]
  [JsonProperty("IpV6Port")]
  [JsonPropertyName("IpV6Port")]
  public ushort? IpV6Port { get; init; }

  /// <summary>
  /// Remote IP address in IPv6-format.
  /// </summary>
  [JsonDocumentation("Remote IP address in IPv6-format.", Format = "ipv6", AvailableSince = "22.0")]
  [JsonProperty("IpAddress")]
  [JsonPropertyName("IpAddress")]
  public IPAddress? IpV6Address
  {
    // The getter returns the field as it was set by init, so any mapping has already happened when
    // the value is read.
    get;

    init =>
      field =
        value?.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork
          ? value.MapToIPv6()
          : value;
  }

  /// <summary>
  /// Local IP address in IPv6-format.
  /// </summary>
  [JsonDocumentation("Local IP address in IPv6-format.", Format = "ipv6", AvailableSince = "22.0")]
  [JsonProperty("LocalIpAddress")]
  [JsonPropertyName("LocalIpAddress")]
  public IPAddress? LocalIpV6Address
  {
    // The getter returns the field as it was set by init, already in IPv6 form.
    get;

    init =>
      field =
        value?.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork
          ? value.MapToIPv6()
          : value;
  }

  /// <summary>
  /// Local IPv6 port.
  /// </summary>
  [JsonDocumentation("Local IPv6 port.", AvailableSince = "25.0")]
  [JsonProperty("LocalIpV6Port")]
  [JsonPropertyName("LocalIpV6Port")]
  public ushort? LocalIpV6Port { get; init; }

  /// <summary>
  /// Protocol version.
  /// </summary>
  [JsonDocumentation("Protocol version.", AvailableSince = "22.0")]
  [JsonProperty("ProtocolVersion")]
  [JsonPropertyName("ProtocolVersion")]
  public string? ProtocolVersion { get; set; }

  /// <summary>
  /// User agent.
  /// </summary>
  [JsonDocumentation("User agent.", AvailableSince = "24.0")]
  [JsonProperty("UserAgent")]
  [JsonPropertyName("UserAgent")]
  public string? UserAgent { get; init; }

  /// <summary>
  /// Request path relative to root.
  /// </summary>
  [JsonDocumentation("Request path relative to root.", AvailableSince = "25.0")]
  [JsonProperty("RelativePath")]
  [JsonPropertyName("RelativePath")]
  public string? RelativePath { get; init; }

  /// <summary>
  /// Full request path.
  /// </summary>
  [JsonDocumentation("Full request path.", AvailableSince = "25.0")]
  [JsonProperty("FullPath")]
  [JsonPropertyName("FullPath")]
  public string? FullPath { get; init; }

  /// <summary>
  /// Route template (which the path matches).
  /// </summary>
  [JsonDocumentation("Route template (which the path matches).", AvailableSince = "23.0")]
  [JsonProperty("RouteTemplate")]
  [JsonPropertyName("RouteTemplate")]
  public string? RouteTemplate { get; init; }

  /// <summary>
  /// Status code.
  /// </summary>
  [JsonDocumentation("Status code.", AvailableSince = "22.0")]
  [JsonProperty("StatusCode")]
  [JsonPropertyName("StatusCode")]
  public int? StatusCode { get; set; }

  /// <summary>
  /// Written response length in network bytes.
  /// </summary>
  [JsonDocumentation("Written response length in network bytes.", AvailableSince = "22.0")]
  [JsonProperty("UncompressedResponseLength")]
  [JsonPropertyName("UncompressedResponseLength")]
  public long? UncompressedResponseLengthNetwork { get; set; }

  /// <summary>
  /// Compressed response length in network bytes.
  /// </summary>
  [JsonDocumentation("Compressed response length in network bytes.", AvailableSince = "22.0")]
  [JsonProperty("CompressedResponseLength")]
  [JsonPropertyName("CompressedResponseLength")]
  public long? CompressedResponseLengthNetwork { get; set; }

  /// <summary>
  /// Ultimate response length in network bytes.
  /// </summary>
  [JsonDocumentation("Ultimate response length in network bytes.", AvailableSince = "22.0")]
  [JsonProperty("ResponseLength")]
  [JsonPropertyName("ResponseLength")]
  public long? ResponseLengthNetwork =>
    CompressedResponseLengthNetwork ?? UncompressedResponseLengthNetwork;

  /// <summary>
  /// Compression ratio.
  /// </summary>
  [JsonDocumentation("Compression ratio.", AvailableSince = "23.0")]
  [JsonProperty("CompressionRatio")]
  [JsonPropertyName("CompressionRatio")]
  public decimal? CompressionRatio =>
    UncompressedResponseLengthNetwork is > 0
    && CompressedResponseLengthNetwork is > 0
      ? UncompressedResponseLengthNetwork.Value / (decimal)CompressedResponseLengthNetwork.Value
      : null;
  
  /// <summary>
  /// User name.
  /// </summary>
  [JsonDocumentation("User name.", AvailableSince = "22.0")]
  [JsonProperty("User")]
  [JsonPropertyName("User")]
  public string? User { get; set; }

  /// <summary>
  /// User email address.
  /// </summary>
  [JsonDocumentation("User email address.", AvailableSince = "22.0")]
  [JsonProperty("UserEmailAddress")]
  [JsonPropertyName("UserEmailAddress")]
  public string? UserEmailAddress { get; set; }

  /// <summary>
  /// IWID of the visitor from the Draritix.Iwid cookie, as the browser sent it; not verified.
  /// </summary>
  [JsonDocumentation("IWID of the visitor from the Draritix.Iwid cookie, as the browser sent it; not verified.", Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301", AvailableSince = "27.0")]
  [JsonProperty("Iwid")]
  [JsonPropertyName("Iwid")]
  public string? Iwid { get; set; }

  /// <summary>
  /// Email address offered on a log-on attempt in the request, in lower case, whether or not the log-on succeeded.
  /// </summary>
  [JsonDocumentation("Email address offered on a log-on attempt in the request, in lower case, whether or not the log-on succeeded.", AvailableSince = "27.0")]
  [JsonProperty("UserEmailAddressOffered")]
  [JsonPropertyName("UserEmailAddressOffered")]
  public string? UserEmailAddressOffered { get; set; }

  /// <summary>
  /// Pool identity of the user behind the credentials offered in the request, also when the log-on was refused.
  /// </summary>
  [JsonDocumentation("Pool identity of the user behind the credentials offered in the request, also when the log-on was refused.", AvailableSince = "27.0")]
  [JsonProperty("PoolIdentityOffered")]
  [JsonPropertyName("PoolIdentityOffered")]
  public string? PoolIdentityOffered { get; set; }

  #endregion

  #region Timing.&#x9;&#x9;

  /// <summary>
  /// Start date of the request in UTC.
  /// </summary>
  [JsonDocumentation("Start date of the request in UTC.", Example = "2022-11-21T15:32:47Z", AvailableSince = "22.0")]
  [JsonProperty("StartUtc")]
  [JsonPropertyName("StartUtc")]
  public DateTime StartUtc { get; set; }

  /// <summary>
  /// End date of the request in UTC, or null if not completed yet.
  /// </summary>
  [JsonDocumentation("End date of the request in UTC, or null if not completed yet.", Example = "2022-11-21T15:32:47Z", AvailableSince = "22.0")]
  [JsonProperty("EndUtc")]
  [JsonPropertyName("EndUtc")]
  public DateTime? EndUtc { get; set; }

  /// <summary>
  /// Duration of the request in milliseconds.
  /// </summary>
  [JsonDocumentation("Duration of the request in milliseconds.", AvailableSince = "24.0")]
  [JsonProperty("DurationMs")]
  [JsonPropertyName("DurationMs")]
  // ReSharper disable once MemberCanBePrivate.Global
  public double DurationOnClockMs =>
    (EndUtc.GetValueOrDefault(DateTime.UtcNow) - StartUtc).TotalMilliseconds;

  /// <summary>
  /// CPU duration of the request in milliseconds.
  /// </summary>
  [JsonDocumentation("CPU duration of the request in milliseconds.", AvailableSince = "24.0")]
  [JsonProperty("DurationOnCpuMs")]
  [JsonPropertyName("DurationOnCpuMs")]
  public double DurationOnCpuMs =>
    0;

  /// <summary>
  /// I/O duration of the request in milliseconds.
  /// </summary>
  [JsonDocumentation("I/O duration of the request in milliseconds.", AvailableSince = "24.0")]
  [JsonProperty("DurationOnIoMs")]
  [JsonPropertyName("DurationOnIoMs")]
  public double DurationOnIoMs =>
    0;

  /// <summary>
  /// Sleep duration of the request in milliseconds.
  /// </summary>
  [JsonDocumentation("Sleep duration of the request in milliseconds.", AvailableSince = "24.0")]
  [JsonProperty("DurationOnSleepMs")]
  [JsonPropertyName("DurationOnSleepMs")]
  public double DurationOnSleepMs =>
    0;

  /// <summary>
  /// Whether the request has completed.
  /// </summary>
  [JsonDocumentation("Whether the request has completed.", AvailableSince = "22.0")]
  [JsonProperty("IsCompleted")]
  [JsonPropertyName("IsCompleted")]
  public bool IsCompleted =>
    EndUtc != null;
 
  #endregion
  
  #region Exception.&#x9;&#x9;   

  /// <summary>
  /// Message text of the exception thrown handling the request, without its kind request, natural key and partition code (controlled exceptions will be left out).
  /// </summary>
  [JsonDocumentation("Message text of the exception thrown handling the request, without its kind request, natural key and partition code (controlled exceptions will be left out).", Example = "The data download was cancelled after 15 minutes, 43 seconds, probably by the user.", AvailableSince = "22.0")]
  [JsonProperty("Exception")]
  [JsonPropertyName("Exception")]
  public string? Exception { get; set; }

  /// <summary>
  /// What the user is asked to do about the exception thrown handling the request.
  /// </summary>
  [JsonDocumentation("What the user is asked to do about the exception thrown handling the request.", Example = "Please optimize your query as described on https://go.example/en/power-bi-tuning. Then re-run the query.", AvailableSince = "27.1")]
  [JsonProperty("ExceptionKindRequest")]
  [JsonPropertyName("ExceptionKindRequest")]
  public string? ExceptionKindRequest { get; set; }

  /// <summary>
  /// What the exception thrown handling the request happened to, such as the URL or the fully qualified name of a table.
  /// </summary>
  [JsonDocumentation("What the exception thrown handling the request happened to, such as the URL or the fully qualified name of a table.", Example = "/acme-teamleader-focus/odata4/Teamleader.V2.TimeTrackings", AvailableSince = "27.1")]
  [JsonProperty("ExceptionNaturalKey")]
  [JsonPropertyName("ExceptionNaturalKey")]
  public string? ExceptionNaturalKey { get; set; }

  /// <summary>
  /// Code of the partition, such as the administration, the exception thrown handling the request happened on.
  /// </summary>
  [JsonDocumentation("Code of the partition, such as the administration, the exception thrown handling the request happened on.", Example = "868056", AvailableSince = "27.1")]
  [JsonProperty("ExceptionPartitionCode")]
  [JsonPropertyName("ExceptionPartitionCode")]
  public string? ExceptionPartitionCode { get; set; }

  /// <summary>
  /// Exception message code (controlled exceptions will be left out).
  /// </summary>
  [JsonDocumentation("Exception message code (controlled exceptions will be left out).", AvailableSince = "22.0")]
  [JsonProperty("ExceptionMessageCode")]
  [JsonPropertyName("ExceptionMessageCode")]
  public string? ExceptionMessageCode { get; set; }

  /// <summary>
  /// Cancellation token.
  /// </summary>
  [JsonDocumentation("Cancellation token.", AvailableSince = "22.0")]
  [Newtonsoft.Json.JsonIgnore]
  [System.Text.Json.Serialization.JsonIgnore]
  public CancellationTokenSource? CancellationTokenSource { get; set; }

  #endregion

  #region Response.&#x9;&#x9;   

  /// <summary>
  /// Phases are keyed by their sequence number. A concurrent dictionary is used because several
  /// threads can add phases to one request while it is still running.
  /// </summary>
  private ConcurrentDictionary<int, MonitoredRequestPhase> _phases = new ();

  /// <summary>
  /// Request phases.
  /// </summary>
  [JsonDocumentation("Request phases.", AvailableSince = "22.0")]
  [JsonProperty("Phases")]
  [JsonPropertyName("Phases")]
  public ConcurrentDictionary<int, MonitoredRequestPhase> Phases 
  { get => _phases; set => _phases = value; }

  #endregion

  #region Caller.&#x9;&#x9;

  /// <summary>
  /// Host name.
  /// </summary>
  [JsonDocumentation("Host name.", AvailableSince = "24.0")]
  [JsonProperty("HostName")]
  [JsonPropertyName("HostName")]
  public string? HostName { get; set; }
  #endregion

  #region Product data.&#x9;&#x9;   

  /// <summary>
  /// SQL statement.
  /// </summary>
  [JsonDocumentation("SQL statement.", AvailableSince = "25.0")]
  [JsonProperty("SqlStatement")]
  [JsonPropertyName("SqlStatement")]
  public string? SqlStatement { get; set; }

  /// <summary>
  /// SQL parameters.
  /// </summary>
  [JsonDocumentation("SQL parameters.", AvailableSince = "25.0")]
  [JsonProperty("SqlParameters")]
  [JsonPropertyName("SqlParameters")]
  public string? SqlParameters { get; set; }

  /// <summary>
  /// Number of rows.
  /// </summary>
  [JsonDocumentation("Number of rows.", AvailableSince = "25.0")]
  [JsonProperty("NumberOfRows")]
  [JsonPropertyName("NumberOfRows")]
  public long? NumberOfRows { get; set; }

  /// <summary>
  /// Number of rows processed in Universal SQL.
  /// </summary>
  [JsonDocumentation("Number of rows processed in Universal SQL.", AvailableSince = "25.0")]
  [JsonProperty("NumberOfRowsSqlEngineIn")]
  [JsonPropertyName("NumberOfRowsSqlEngineIn")]
  public long? NumberOfRowsSqlEngineIn { get; set; }

  /// <summary>
  /// Number of API calls actually made.
  /// </summary>
  [JsonDocumentation("Number of API calls actually made.", AvailableSince = "25.0")]
  [JsonProperty("NumberOfApiCallsActual")]
  [JsonPropertyName("NumberOfApiCallsActual")]
  public long? NumberOfApiCallsActual { get; set; }

  /// <summary>
  /// Number of API calls from cache.
  /// </summary>
  [JsonDocumentation("Number of API calls from cache.", AvailableSince = "25.0")]
  [JsonProperty("NumberOfApiCallsFromCache")]
  [JsonPropertyName("NumberOfApiCallsFromCache")]
  public long? NumberOfApiCallsFromCache { get; set; }

  /// <summary>
  /// Number of API rows from calls actually made.
  /// </summary>
  [JsonDocumentation("Number of API rows from calls actually made.", AvailableSince = "25.0")]
  [JsonProperty("NumberOfApiRowsActual")]
  [JsonPropertyName("NumberOfApiRowsActual")]
  public long? NumberOfApiRowsActual { get; set; }

  /// <summary>
  /// Number of API rows from cache.
  /// </summary>
  [JsonDocumentation("Number of API rows from cache.", AvailableSince = "25.0")]
  [JsonProperty("NumberOfApiRowsFromCache")]
  [JsonPropertyName("NumberOfApiRowsFromCache")]
  public long? NumberOfApiRowsFromCache { get; set; }

  /// <summary>
  /// Network size (KB) in through APIs.
  /// </summary>
  [JsonDocumentation("Network size (KB) in through APIs.", AvailableSince = "25.0")]
  [JsonProperty("NetworkSizeKbIn")]
  [JsonPropertyName("NetworkSizeKbIn")]
  public long? NetworkSizeKbIn { get; set; }

  /// <summary>
  /// Date the last row was returned.
  /// </summary>
  [JsonDocumentation("Date the last row was returned.", Example = "2022-11-21T15:32:47Z", AvailableSince = "25.0")]
  [JsonProperty("DateLastRowReturned")]
  [JsonPropertyName("DateLastRowReturned")]
  public DateTime? DateLastRowReturned { get; set; }

  /// <summary>
  /// Number of selected partitions.
  /// </summary>
  [JsonDocumentation("Number of selected partitions.", AvailableSince = "25.0")]
  [JsonProperty("NumberOfSelectedPartitions")]
  [JsonPropertyName("NumberOfSelectedPartitions")]
  public int? NumberOfSelectedPartitions { get; set; }

  #endregion

  #region Licence.&#x9;&#x9;

  /// <summary>
  /// Billing ID.
  /// </summary>
  [JsonDocumentation("Billing ID.", AvailableSince = "25.0")]
  [JsonProperty("BillingId")]
  [JsonPropertyName("BillingId")]
  public string? BillingId { get; set; }

  /// <summary>
  /// Product code.
  /// </summary>
  [JsonDocumentation("Product code.", AvailableSince = "25.0")]
  [JsonProperty("ProductCode")]
  [JsonPropertyName("ProductCode")]
  public string? ProductCode { get; set; }

  /// <summary>
  /// Database UID.
  /// </summary>
  [JsonDocumentation("Database UID.", AvailableSince = "25.0")]
  [JsonProperty("DatabaseUid")]
  [JsonPropertyName("DatabaseUid")]
  public Guid? DatabaseUid { get; set; }

  /// <summary>
  /// Table full qualified name.
  /// </summary>
  [JsonDocumentation("Table full qualified name.", AvailableSince = "25.0")]
  [JsonProperty("TableFullQualifiedName")]
  [JsonPropertyName("TableFullQualifiedName")]
  public string? TableFullQualifiedName { get; set; }

  /// <summary>
  /// Maximum number of rows per day.
  /// </summary>
  [JsonDocumentation("Maximum number of rows per day.", AvailableSince = "25.0")]
  [JsonProperty("MaxNumberOfRowsPerDay")]
  [JsonPropertyName("MaxNumberOfRowsPerDay")]
  public long? MaxNumberOfRowsPerDay { get; set; }

  #endregion

  #region GUI.&#x9;&#x9;

  /// <summary>
  /// Device memory (GB) header.
  /// </summary>
  [JsonDocumentation("Device memory (GB) header.", AvailableSince = "25.0")]
  [JsonProperty("HeaderDeviceMemoryGb")]
  [JsonPropertyName("HeaderDeviceMemoryGb")]
  public string? HeaderDeviceMemoryGb { get; set; }

  /// <summary>
  /// Odata omit null values header.
  /// </summary>
  [JsonDocumentation("Odata omit null values header.", AvailableSince = "25.0")]
  [JsonProperty("HeaderOdataOmitNullValues")]
  [JsonPropertyName("HeaderOdataOmitNullValues")]
  public string? HeaderOdataOmitNullValues { get; set; }

  /// <summary>
  /// Accept encoding header.
  /// </summary>
  [JsonDocumentation("Accept encoding header.", AvailableSince = "25.0")]
  [JsonProperty("HeaderAcceptEncoding")]
  [JsonPropertyName("HeaderAcceptEncoding")]
  public string? HeaderAcceptEncoding { get; set; }

  /// <summary>
  /// Accept language header.
  /// </summary>
  [JsonDocumentation("Accept language header.", AvailableSince = "25.0")]
  [JsonProperty("HeaderAcceptLanguage")]
  [JsonPropertyName("HeaderAcceptLanguage")]
  public string? HeaderAcceptLanguage { get; set; }

  /// <summary>
  /// Cache control header.
  /// </summary>
  [JsonDocumentation("Cache control header.", AvailableSince = "25.0")]
  [JsonProperty("HeaderCacheControl")]
  [JsonPropertyName("HeaderCacheControl")]
  public string? HeaderCacheControl { get; set; }

  /// <summary>
  /// Sec ch ua platform header.
  /// </summary>
  [JsonDocumentation("Sec ch ua platform header.", AvailableSince = "25.0")]
  [JsonProperty("HeaderSecChUaPlatform")]
  [JsonPropertyName("HeaderSecChUaPlatform")]
  public string? HeaderSecChUaPlatform { get; set; }

  /// <summary>
  /// Sec ch ua header.
  /// </summary>
  [JsonDocumentation("Sec ch ua header.", AvailableSince = "25.0")]
  [JsonProperty("HeaderSecChUa")]
  [JsonPropertyName("HeaderSecChUa")]
  public string? HeaderSecChUa { get; set; }

  /// <summary>
  /// Sec ch ua model header.
  /// </summary>
  [JsonDocumentation("Sec ch ua model header.", AvailableSince = "25.0")]
  [JsonProperty("HeaderSecChUaModel")]
  [JsonPropertyName("HeaderSecChUaModel")]
  public string? HeaderSecChUaModel { get; set; }

  /// <summary>
  /// Sec ch ua mobile header.
  /// </summary>
  [JsonDocumentation("Sec ch ua mobile header.", AvailableSince = "25.0")]
  [JsonProperty("HeaderSecChUaMobile")]
  [JsonPropertyName("HeaderSecChUaMobile")]
  public string? HeaderSecChUaMobile { get; set; }

  /// <summary>
  /// Referer header.
  /// </summary>
  [JsonDocumentation("Referer header.", AvailableSince = "25.0")]
  [JsonProperty("HeaderReferer")]
  [JsonPropertyName("HeaderReferer")]
  public string? HeaderReferer { get; set; }

  /// <summary>
  /// Value of the Accept request header: the media types the client accepts.
  /// </summary>
  [JsonDocumentation("Value of the Accept request header: the media types the client accepts.", AvailableSince = "26.0")]
  [JsonProperty("HeaderAccept")]
  [JsonPropertyName("HeaderAccept")]
  public string? HeaderAccept { get; set; }

  /// <summary>
  /// Content type of the response, such as text/html; charset=utf-8.
  /// </summary>
  [JsonDocumentation("Content type of the response, such as text/html; charset=utf-8.", AvailableSince = "26.0")]
  [JsonProperty("ResponseContentType")]
  [JsonPropertyName("ResponseContentType")]
  public string? ResponseContentType { get; set; }

  /// <summary>
  /// Number of consecutive failed logon attempts.
  /// </summary>
  [JsonDocumentation("Number of consecutive failed logon attempts.", AvailableSince = "25.0")]
  [JsonProperty("LoginConsecutiveFailedAttempts")]
  [JsonPropertyName("LoginConsecutiveFailedAttempts")]
  public int? LoginConsecutiveFailedAttempts { get; set; }

  /// <summary>
  /// Consecutive failed login delay (ms).
  /// </summary>
  [JsonDocumentation("Consecutive failed login delay (ms).", AvailableSince = "25.0")]
  [JsonProperty("LoginConsecutiveFailedDelayMs")]
  [JsonPropertyName("LoginConsecutiveFailedDelayMs")]
  public int? LoginConsecutiveFailedDelayMs { get; set; }

  /// <summary>
  /// Whether to load from cache only.
  /// </summary>
  [JsonDocumentation("Whether to load from cache only.", AvailableSince = "25.0")]
  [JsonProperty("DatabaseCacheOnly")]
  [JsonPropertyName("DatabaseCacheOnly")]
  public bool DatabaseCacheOnly { get; set; }

  /// <summary>
  /// Whether the response was loaded from response cache.
  /// </summary>
  [JsonDocumentation("Whether the response was loaded from response cache.", AvailableSince = "25.0")]
  [JsonProperty("FromResponseCache")]
  [JsonPropertyName("FromResponseCache")]
  public bool FromResponseCache { get; set; }

  /// <summary>
  /// Response cache min age (sec).
  /// </summary>
  [JsonDocumentation("Response cache min age (sec).", AvailableSince = "25.0")]
  [JsonProperty("ResponseCacheMinAgeSec")]
  [JsonPropertyName("ResponseCacheMinAgeSec")]
  public int? ResponseCacheMinAgeSec { get; set; }
  
  #endregion

  #region Throttle.&#x9;&#x9;

  /// <summary>
  /// Remote IP address owner.
  /// </summary>
  [JsonDocumentation("Remote IP address owner.", AvailableSince = "25.0")]
  [JsonProperty("RemoteIpAddressOwner")]
  [JsonPropertyName("RemoteIpAddressOwner")]
  public string? RemoteIpAddressOwner { get; set; }

  /// <summary>
  /// Time waited (ms) for the identical requests throttle.
  /// </summary>
  [JsonDocumentation("Time waited (ms) for the identical requests throttle.", AvailableSince = "25.0")]
  [JsonProperty("ThrottleIdenticalRequestsWaitMs")]
  [JsonPropertyName("ThrottleIdenticalRequestsWaitMs")]
  public long? ThrottleIdenticalRequestsWaitMs { get; set; }

  /// <summary>
  /// Time waited (ms) for the license throttle.
  /// </summary>
  [JsonDocumentation("Time waited (ms) for the license throttle.", AvailableSince = "25.0")]
  [JsonProperty("ThrottleLicenseWaitMs")]
  [JsonPropertyName("ThrottleLicenseWaitMs")]
  public long? ThrottleLicenseWaitMs { get; set; }

  /// <summary>
  /// Time waited (ms) for the active requests throttle.
  /// </summary>
  [JsonDocumentation("Time waited (ms) for the active requests throttle.", AvailableSince = "25.0")]
  [JsonProperty("ThrottleActiveRequestsWaitMs")]
  [JsonPropertyName("ThrottleActiveRequestsWaitMs")]
  public long? ThrottleActiveRequestsWaitMs { get; set; }

  /// <summary>
  /// Processing time (ms).
  /// </summary>
  [JsonDocumentation("Processing time (ms).", AvailableSince = "25.0")]
  [JsonProperty("ProcessingTimeMs")]
  [JsonPropertyName("ProcessingTimeMs")]
  public double? ProcessingTimeMs =>
    DurationOnClockMs - (ThrottleIdenticalRequestsWaitMs ?? 0) - (ThrottleLicenseWaitMs ?? 0) - (ThrottleActiveRequestsWaitMs ?? 0);

  #endregion

  /// <summary>
  /// This counter is the source of phase sequence numbers for this instance. It is only changed
  /// through Interlocked, and replacing Phases through its setter does not reset it.
  /// </summary>
  private int seqNo = 0;

  /// <summary>
  /// Add the phase.
  /// </summary>
  /// <param name="owner">GlobalState.</param>
  /// <param name="executionOptions">Execution options for the group.</param>
  /// <param name="phase">Phase to add.</param>
  public void AddPhase(
    GlobalState owner,
    ExecutionOptions executionOptions,
    MonitoredRequestPhase phase
  )
  {
    // Interlocked.Increment returns a distinct value on every call, even when threads add phases
    // at the same moment. The first phase gets 1, the next 2, and so on, so no two phases from
    // this method share a key.
    phase.Seq = Interlocked.Increment(ref seqNo);

    // The key is always new when it comes from the counter above, so this normally adds the phase.
    // If the key exists already, for example because the dictionary was replaced through the
    // Phases setter, the stored phase is overwritten by this one rather than throwing.
    Phases.AddOrUpdate(
      phase.Seq,
      phase,
      (
        _,
        // ReSharper disable once UnusedParameter.Local
        _
      ) =>
        phase
    );
  }

  /// <summary>
  /// Returns the exception text of an exception as a message text, a kind request, a natural key and a partition code.
  /// </summary>
  /// <param name="owner">GlobalState.</param>
  /// <param name="executionOptions">Execution options for the group.</param>
  /// <param name="exception">Exception, empty for none.</param>
  /// <param name="fallbackText">Message text to use when the exception text is empty, or null for none.</param>
  /// <returns>Message text, kind request, natural key and partition code, each empty or null if not available.</returns>
  public static (string exceptionText, string? exceptionKindRequest, string? exceptionNaturalKey, string? exceptionPartitionCode) GetExceptionParts(
    GlobalState owner,
    ExecutionOptions executionOptions,
    Exception exception,
    string fallbackText
  )
  {
    // Trim matters here: a message made only of whitespace becomes empty, and the return statement
    // then uses fallbackText in its place.
    var exceptionText =
      exception.GetAllMessages(
          owner,
          executionOptions,
          false
        )
        .Trim();

    // Capacity 1 is chosen because most exception chains carry at most one kind request and one
    // natural key. The list grows if more turn up.
    var exceptionKindRequests = new List<string>(1);
    var exceptionNaturalKeys = new List<string>(1);

    // The walk covers the outer exception, its InnerException chain and every branch of an
    // AggregateException. Duplicates and blank values are dropped on the way, so the lists hold
    // distinct trimmed values in the order they were found.
    CollectExceptionStrings(exception, exceptionKindRequests, exceptionNaturalKeys);

    // Kind requests are sentences asking the user to do something, so they are joined with a
    // space. For example, "Optimise the query." and "Then re-run it." become "Optimise the query.
    // Then re-run it.". An empty list gives null rather than an empty string.
    var exceptionKindRequest =
      exceptionKindRequests.Count == 0
        ? null
        : string.Join(" ", exceptionKindRequests);

    // Natural keys are names such as paths or table names, so they are joined with a comma. For
    // example, "/a" and "/b" become "/a, /b". An empty list gives null.
    var exceptionNaturalKey =
      exceptionNaturalKeys.Count == 0
        ? null
        : string.Join(", ", exceptionNaturalKeys);

    // Whitespace around the partition code is removed here. When no partition is found, the null
    // is passed on as null.
    var exceptionPartitionCode =
      Error.GetPartition(exception)?.Trim();

    // The returned message text is never empty unless fallbackText is empty. The other three parts
    // are either null or hold a non-empty value.
    return (
      exceptionText.Length == 0 ? fallbackText : exceptionText,
      exceptionKindRequest,
      exceptionNaturalKey,
      exceptionPartitionCode
    );
  }

  /// <summary>
  /// This method walks an exception and everything beneath it, adding the kind request and natural
  /// key of each ValidationException it meets. The two collections are filled in place and shared
  /// across the recursive calls, so duplicates are detected across all branches.
  /// </summary>
  private static void CollectExceptionStrings(
    Exception? exception,
    ICollection<string> kindRequests,
    ICollection<string> naturalKeys
  )
  {
    // This loop follows the InnerException chain until it reaches null. A null exception passed in
    // therefore adds nothing.
    for (; exception != null; exception = exception.InnerException)
    {
      // A validation exception whose Data holds the draritix-exception-message-hide entry
      // contributes no parts. The walk still continues to its inner exceptions, so a visible
      // validation error nested inside it is still collected.
      if (exception is ValidationException validationException && exception.Data["draritix-exception-message-hide"] == null)
      {
        AddExceptionPart(kindRequests, validationException.KindRequest);
        AddExceptionPart(naturalKeys, validationException.NaturalKey);
      }

      // An AggregateException holds several inner exceptions, while its InnerException property is
      // only the first of them. Each branch is therefore walked through recursion.
      if (exception is AggregateException aggregateException)
      {
        foreach (var innerException in aggregateException.InnerExceptions)
        {
          CollectExceptionStrings(innerException, kindRequests, naturalKeys);
        }

        // The loop stops here because the recursion has already covered every branch, including
        // the one InnerException points to. Continuing the loop would walk that first branch a
        // second time.
        return;
      }
    }
  }

  /// <summary>
  /// This method adds a part only when it has content and is not in the collection yet. Comparison
  /// is ordinal and case-sensitive, so "Login" and "login" are both kept.
  /// </summary>
  private static void AddExceptionPart(
    ICollection<string> parts,
    string? part
  )
  {
    // Whitespace is removed with TrimAllWhitespaces before the emptiness and duplicate checks. As
    // a result, two values that differ only in that whitespace count as one, and a null part stays
    // null.
    var trimmed = part?.TrimAllWhitespaces();

    // Empty values and values already in the collection are skipped. This keeps the later joins
    // free of doubled separators and repeated words.
    if (string.IsNullOrEmpty(trimmed) || parts.Contains(trimmed))
    {
      return;
    }

    parts.Add(trimmed);
  }

  /// <summary>
  /// Add an exception to the monitored request.
  /// Messages added where Exception was empty already, will be kept as is.
  /// </summary>
  /// <param name="messageCode">Code of the message or empty if none, such as for 'SEC_20001'.</param>
  /// <param name="messageText">Text of the message as produced by API Gateway, hence GTW-9202: The selected database connection Draritix Demo API V2 uses the api 'draritixdemoapiv2' which is downloading data.
  /// Exceptions, empty if no exception.</param>
  /// <param name="kindRequest">Kind of the item concerned by the http request as produced by API Gateway, such as 'Login' or 'Command'.</param>
  /// <param name="naturalKey">Natural key of the item concerned by the http request as produced by API Gateway, such as a user email or the path the request was sent to.</param>
  /// <param name="partitionCode">Code of the partition the exception happened on, such as 'administration code', or null or empty for none.</param>
  public void AddException(
    string? messageCode,
    string? messageText,
    string? kindRequest,
    string? naturalKey,
    string? partitionCode
  )
  {
    // Each of the five fields is combined on its own. A call can therefore add a natural key to an
    // existing error without touching its message code, and a null or empty argument leaves that
    // field as it was.
    ExceptionMessageCode = CombineExceptionPart(ExceptionMessageCode, messageCode);
    Exception = CombineExceptionPart(Exception, messageText);
    ExceptionKindRequest = CombineExceptionPart(ExceptionKindRequest, kindRequest);
    ExceptionNaturalKey = CombineExceptionPart(ExceptionNaturalKey, naturalKey);
    ExceptionPartitionCode = CombineExceptionPart(ExceptionPartitionCode, partitionCode);
  }

  // The first non-empty value is kept; a following non-empty value only joins in when it isn't empty or identical already.
  private static string? CombineExceptionPart(
    string? alreadySet,
    string? added
  )
  {
    // When nothing is stored yet, the new value is taken as it is, even when it is null or empty.
    // An empty stored value is replaced in the same way.
    if (string.IsNullOrEmpty(alreadySet))
    {
      return added;
    }

    // When the new value is empty, or is exactly the stored one, the stored value is kept. Adding
    // "GTW-1" twice therefore leaves "GTW-1" and not "GTW-1, GTW-1".
    if (string.IsNullOrEmpty(added) || alreadySet == added)
    {
      return alreadySet;
    }

    // When both values are non-empty and they differ, they are joined with a comma in the order
    // they arrived. For example, "SEC_20001" followed by "GTW-9202" gives "SEC_20001, GTW-9202".
    return string.Join(", ", alreadySet, added);
  }

  /// <summary>
  /// All parts of the exception, message text, kind request, natural key and partition code.
  /// </summary>
  public string? GetExceptionFullText()
  {
    // This method builds the text from up to four parts, in a fixed order: message, kind request,
    // natural key in parentheses, then partition code. Each part is added only when it is not
    // empty.
    var parts = new List<string>(4);

    if (!string.IsNullOrEmpty(Exception))
    {
      parts.Add(Exception);
    }

    if (!string.IsNullOrEmpty(ExceptionKindRequest))
    {
      parts.Add(ExceptionKindRequest);
    }

    if (!string.IsNullOrEmpty(ExceptionNaturalKey))
    {
      // The natural key is wrapped in parentheses so that it reads apart from the sentences around
      // it. For example, "Timeout. Retry later. (/x/odata4/T) 868056".
      parts.Add("(" + ExceptionNaturalKey + ")");
    }

    if (!string.IsNullOrEmpty(ExceptionPartitionCode))
    {
      parts.Add(ExceptionPartitionCode);
    }

    // When every part is empty, the result is null rather than an empty string. Callers can then
    // tell that there is no error at all.
    return parts.Count == 0 ? null : string.Join(" ", parts);
  }
 
  /// <summary>
  /// Text summary.
  /// </summary>
  public override string ToString()
  {
    // An initial capacity of 128 is only a starting size. The builder grows when the user agent or
    // the path makes the text longer.
    var sb = new System.Text.StringBuilder(128);

    // A null user, email address, path, address, user agent or session is appended as nothing. The
    // text then shows empty quotes such as '' in that place.
    sb.Append("User '");
    sb.Append(User);

    sb.Append("' with email address '");
    sb.Append(UserEmailAddress);

    sb.Append("' on path '");
    sb.Append(RelativePath);

    sb.Append("' from '");
    sb.Append(IpV6Address?.ToString());

    sb.Append("' using '");
    sb.Append(UserAgent);

    sb.Append("' with session '");
    sb.Append(SessionId);

    sb.Append("' running for ");
    // For a request that has not ended, DurationOnClockMs measures up to the current time, so
    // repeated calls on an active request show growing values. N0 rounds and groups the number
    // using the current culture; for example, 12345.6 is shown as "12,346" under en-US.
    sb.AppendFormat("{0:N0}", DurationOnClockMs);
    sb.Append(" ms ");

    sb.Append("(");

    sb.AppendFormat("{0:N0}", DurationOnCpuMs);
    sb.Append(" CPU ms");

    sb.Append(", ");

    sb.AppendFormat("{0:N0}", DurationOnIoMs);
    sb.Append(" I/O ms");

    sb.Append(", ");

    sb.AppendFormat("{0:N0}", DurationOnSleepMs);
    sb.Append(" sleep ms");

    // IsCompleted depends only on EndUtc being set, not on StatusCode. A request with a status but
    // no end time is therefore shown as active.
    if (IsCompleted)
    {
      sb.Append(", completed");
    }
    else
    {
      sb.Append(", active");
    }

    sb.Append(").");

    return sb.ToString();
  }

  /// <summary>
  /// Clone the monitored request without the phases.
  /// </summary>
  /// <param name="owner">GlobalState.</param>
  /// <param name="executionOptions">Execution options.</param>
  public Task<MonitoredRequest> CloneWithoutPhases(
    GlobalState owner,
    ExecutionOptions executionOptions
  ) =>
    Task.FromResult(
      new MonitoredRequest
      {
        Id                              = Id,
        Uid                             = Uid,
        Node                            = Node,
        NodeEngineVersion               = NodeEngineVersion,
        RequestId                       = RequestId,
        TraceId                         = TraceId,
        HostName                        = HostName,
        Method                          = Method,
        EndUtc                          = EndUtc,
        Exception                       = Exception,
        ExceptionKindRequest            = ExceptionKindRequest,
        ExceptionNaturalKey             = ExceptionNaturalKey,
        ExceptionPartitionCode          = ExceptionPartitionCode,
        ExceptionMessageCode            = ExceptionMessageCode,
        IpV6Address                     = IpV6Address,
        IpV6Port                        = IpV6Port,
        UserAgent                       = UserAgent,
        LocalIpV6Address                = LocalIpV6Address,
        LocalIpV6Port                   = LocalIpV6Port,
        ProtocolVersion                 = ProtocolVersion,
        RelativePath                    = RelativePath,
        FullPath                        = FullPath,
        RouteTemplate                   = RouteTemplate,
        SessionId                       = SessionId,
        SessionUid                      = SessionUid,
        StartUtc                        = StartUtc,
        StatusCode                      = StatusCode,
        User                            = User,
        UserEmailAddress                = UserEmailAddress,
        Iwid                            = Iwid,
        UserEmailAddressOffered         = UserEmailAddressOffered,
        PoolIdentityOffered             = PoolIdentityOffered,
        UncompressedResponseLengthNetwork = UncompressedResponseLengthNetwork,
        CompressedResponseLengthNetwork = CompressedResponseLengthNetwork,
        BillingId                       = BillingId,
        DatabaseCacheOnly               = DatabaseCacheOnly,
        DatabaseUid                     = DatabaseUid,
        DateLastRowReturned             = DateLastRowReturned,
        NetworkSizeKbIn                 = NetworkSizeKbIn,
        NumberOfApiCallsActual          = NumberOfApiCallsActual,
        NumberOfApiCallsFromCache       = NumberOfApiCallsFromCache,
        NumberOfApiRowsActual           = NumberOfApiRowsActual,
        NumberOfApiRowsFromCache        = NumberOfApiRowsFromCache,
        NumberOfRowsSqlEngineIn         = NumberOfRowsSqlEngineIn,
        FromResponseCache               = FromResponseCache,
        HeaderAcceptEncoding            = HeaderAcceptEncoding,
        HeaderAcceptLanguage            = HeaderAcceptLanguage,
        HeaderCacheControl              = HeaderCacheControl,
        HeaderDeviceMemoryGb            = HeaderDeviceMemoryGb,
        HeaderOdataOmitNullValues       = HeaderOdataOmitNullValues,
        HeaderReferer                   = HeaderReferer,
        HeaderAccept                    = HeaderAccept,
        ResponseContentType             = ResponseContentType,
        HeaderSecChUa                   = HeaderSecChUa,
        HeaderSecChUaMobile             = HeaderSecChUaMobile,
        HeaderSecChUaModel              = HeaderSecChUaModel,
        HeaderSecChUaPlatform           = HeaderSecChUaPlatform,
        LoginConsecutiveFailedAttempts  = LoginConsecutiveFailedAttempts,
        LoginConsecutiveFailedDelayMs   = LoginConsecutiveFailedDelayMs,
        MaxNumberOfRowsPerDay           = MaxNumberOfRowsPerDay,
        NumberOfRows                    = NumberOfRows,
        NumberOfSelectedPartitions      = NumberOfSelectedPartitions,
        ProductCode                     = ProductCode,
        RemoteIpAddressOwner            = RemoteIpAddressOwner,
        ResponseCacheMinAgeSec          = ResponseCacheMinAgeSec,
        SqlParameters                   = SqlParameters,
        SqlStatement                    = SqlStatement,
        TableFullQualifiedName          = TableFullQualifiedName,
        ThrottleActiveRequestsWaitMs    = ThrottleActiveRequestsWaitMs,
        ThrottleIdenticalRequestsWaitMs = ThrottleIdenticalRequestsWaitMs,
        ThrottleLicenseWaitMs           = ThrottleLicenseWaitMs
      }
    );
}
