/*
 * Holds one session's aggregated statistics as a flat data record, with no logic beyond a few
 * getters. Each stored property carries three names: a column name given by ObtaRelbaseColumnName,
 * plus identical JSON names for both Newtonsoft.Json (JsonProperty) and System.Text.Json
 * (JsonPropertyName), so either serializer produces the same shape. JsonDocumentation attaches the
 * published description to each member. The read-only MetadataType is written with the data, while
 * Label is excluded from both serializers. Label and ToString both return SessionId.
 */
using System;
using System.Net;
using System.Text.Json.Serialization;

using Draritix.Basics;
using Draritix.Data;

using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// A monitoring history session record.
/// </summary>
[JsonDocumentation("Aggregated statistics of a monitored session: the requests it made, the errors it hit and the network traffic it caused, with the identity of its origin request and its user.", AvailableSince = "25.0", Title = "Monitoring History Session")]
public class MonitoringHistorySessionModel
{
  /// <summary>
  /// Uses typeof rather than GetType(), so an instance of a derived class still reports this
  /// class's full name.
  /// </summary>
  private readonly string _objectTypeName =
    typeof(MonitoringHistorySessionModel).FullName;

  /// <summary>
  /// Creates a new instance of <see cref="MonitoringHistorySessionModel" />.
  /// </summary>
  public MonitoringHistorySessionModel()
  {
  }

  /// <summary>
  /// Full name of the .NET type of this object,
  /// Draritix.Cloud.Shared.Models.MonitoringHistorySessionModel,
  /// which tells a reader what shape the JSON has.
  /// </summary>
  [JsonProperty(@"MetadataType")]
  [JsonPropertyName(@"MetadataType")]
  [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models." +
                     "MonitoringHistorySessionModel, which tells a reader what shape the JSON has.",
      Example = "Draritix.Cloud.Shared.Models.MonitoringHistorySessionModel", AvailableSince = "25.0")]
  public string MetadataType
  {
    // Getter only: both serializers write this value but have no setter to fill when reading, so
    // an incoming MetadataType is not applied.
    get
    {
      // Returns the per-instance copy captured at construction; the value never changes
      // afterwards.
      return _objectTypeName;
    }
  }


  /// <summary>
  /// Nullable, so a freshly constructed instance has no Id until one is assigned or deserialized.
  /// </summary>
  [JsonDocumentation("Identifier of this monitored session.", AvailableSince = "25.0")]
  [ObtaRelbaseColumnName("id")]
  [JsonProperty("Id")]
  [JsonPropertyName("Id")]
  public long? Id { get; set; }


  /// <summary>
  /// Null by default, like Id; nothing here generates a value.
  /// </summary>
  [JsonDocumentation("Unique identifier of this monitored session.", Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301", AvailableSince = "25.0")]
  [ObtaRelbaseColumnName("uid")]
  [JsonProperty("Uid")]
  [JsonPropertyName("Uid")]
  public Guid? Uid { get; set; }


  /// <summary>
  /// Label and ToString return this value directly, so they are null whenever it is unset.
  /// </summary>
  [JsonDocumentation("Identifier of the session these statistics were aggregated for.", AvailableSince = "25.0")]
  [ObtaRelbaseColumnName("session_id")]
  [JsonProperty("SessionId")]
  [JsonPropertyName("SessionId")]
  public string SessionId { get; set; }


  /// <summary>
  /// Plain node name; NodeUid identifies the same node, but nothing keeps the two in step.
  /// </summary>
  [JsonDocumentation("Name of the Draritix Cloud node that handled this session.", AvailableSince = "25.0")]
  [ObtaRelbaseColumnName("node")]
  [JsonProperty("Node")]
  [JsonPropertyName("Node")]
  public string Node { get; set; }


  /// <summary>
  /// The JSON name NodeUid maps to the column nde_uid, so the two names do not share a prefix.
  /// </summary>
  [JsonDocumentation("Unique identifier of the Draritix Cloud node that handled this session.", Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301", AvailableSince = "25.0")]
  [ObtaRelbaseColumnName("nde_uid")]
  [JsonProperty("NodeUid")]
  [JsonPropertyName("NodeUid")]
  public Guid? NodeUid { get; set; }


  /// <summary>
  /// Stored as free text rather than a Version, so no format is enforced.
  /// </summary>
  [JsonDocumentation("Version of the Draritix SQL engine running on the node that handled this session.", AvailableSince = "25.0")]
  [ObtaRelbaseColumnName("node_engine_version")]
  [JsonProperty("NodeEngineVersion")]
  [JsonPropertyName("NodeEngineVersion")]
  public string NodeEngineVersion { get; set; }


  /// <summary>
  /// Kept separate from OriginTraceId; either can be set without the other.
  /// </summary>
  [JsonDocumentation("Identifier of the request that started this session, for correlation with the trace and the logging.", AvailableSince = "25.0")]
  [ObtaRelbaseColumnName("origin_request_id")]
  [JsonProperty("OriginRequestId")]
  [JsonPropertyName("OriginRequestId")]
  public string OriginRequestId { get; set; }


  /// <summary>
  /// The only member marked AvailableSince 28.0; every other member states 25.0.
  /// </summary>
  [JsonDocumentation("W3C trace id of the request that started this session.", Example = "0af7651916cd43dd8448eb211c80319c", AvailableSince = "28.0")]
  [ObtaRelbaseColumnName("origin_trace_id")]
  [JsonProperty("OriginTraceId")]
  [JsonPropertyName("OriginTraceId")]
  public string OriginTraceId { get; set; }


  [JsonDocumentation("Host name the request that started this session was addressed to.", AvailableSince = "25.0")]
  [ObtaRelbaseColumnName("origin_host_name")]
  [JsonProperty("OriginHostName")]
  [JsonPropertyName("OriginHostName")]
  public string OriginHostName { get; set; }


  /// <summary>
  /// Free text; the method name is not checked against a list.
  /// </summary>
  [JsonDocumentation("HTTP method of the request that started this session.", Example = "GET", AvailableSince = "25.0")]
  [ObtaRelbaseColumnName("origin_method")]
  [JsonProperty("OriginMethod")]
  [JsonPropertyName("OriginMethod")]
  public string OriginMethod { get; set; }


  /// <summary>
  /// The column is origin_remote_port, but the JSON name carries IpV6; a ushort? covers ports 0 to
  /// 65535, with null when unknown.
  /// </summary>
  [JsonDocumentation("Port number of the client that sent the request that started this session.", Example = "51823", AvailableSince = "25.0")]
  [ObtaRelbaseColumnName("origin_remote_port")]
  [JsonProperty("OriginRemoteIpV6Port")]
  [JsonPropertyName("OriginRemoteIpV6Port")]
  public ushort? OriginRemoteIpV6Port { get; set; }


  /// <summary>
  /// Documented with Format "ipv6", but the IPAddress type itself does not restrict the address
  /// family.
  /// </summary>
  [JsonDocumentation("IP address of the client that sent the request that started this session, in IPv6 notation.", Example = "2001:db8::1", Format="ipv6", AvailableSince = "25.0")]
  [ObtaRelbaseColumnName("origin_remote_ip_address")]
  [JsonProperty("OriginRemoteIpV6Address")]
  [JsonPropertyName("OriginRemoteIpV6Address")]
  public IPAddress OriginRemoteIpV6Address { get; set; }


  [JsonDocumentation("Network protocol the request that started this session was received over.", Example = "HTTP/2", AvailableSince = "25.0")]
  [ObtaRelbaseColumnName("origin_protocol")]
  [JsonProperty("OriginProtocol")]
  [JsonPropertyName("OriginProtocol")]
  public string OriginProtocol { get; set; }


  [JsonDocumentation("User agent string of the client that sent the request that started this session.", AvailableSince = "25.0")]
  [ObtaRelbaseColumnName("origin_user_agent")]
  [JsonProperty("OriginUserAgent")]
  [JsonPropertyName("OriginUserAgent")]
  public string OriginUserAgent { get; set; }


  [JsonDocumentation("Value of the HTTP Referer header of the request that started this session.", AvailableSince = "25.0")]
  [ObtaRelbaseColumnName("origin_referer")]
  [JsonProperty("OriginReferer")]
  [JsonPropertyName("OriginReferer")]
  public string OriginReferer { get; set; }


  /// <summary>
  /// Holds only the path relative to the host root; the host itself is in OriginHostName.
  /// </summary>
  [JsonDocumentation("Path of the request that started this session, relative to the root of the host.", AvailableSince = "25.0")]
  [ObtaRelbaseColumnName("origin_relative_path")]
  [JsonProperty("OriginRelativePath")]
  [JsonPropertyName("OriginRelativePath")]
  public string OriginRelativePath { get; set; }


  /// <summary>
  /// The C# name ends in NetworkKb but the JSON name is UncompressedResponseLengthKb, so renaming
  /// the property does not change the JSON, and vice versa.
  /// </summary>
  [JsonDocumentation("Total size in kilobytes of the response bodies of this session before compression.", AvailableSince = "25.0")]
  [ObtaRelbaseColumnName("response_length_bytes_uncompressed_kb")]
  [JsonProperty("UncompressedResponseLengthKb")]
  [JsonPropertyName("UncompressedResponseLengthKb")]
  public long UncompressedResponseLengthNetworkKb { get; set; }


  /// <summary>
  /// Unlike the uncompressed total, the C# and JSON names match here.
  /// </summary>
  [JsonDocumentation("Total size in kilobytes of the response bodies of this session as sent over the network, after compression.", AvailableSince = "25.0")]
  [ObtaRelbaseColumnName("response_length_bytes_compressed_kb")]
  [JsonProperty("CompressedResponseLengthNetworkKb")]
  [JsonPropertyName("CompressedResponseLengthNetworkKb")]
  public long CompressedResponseLengthNetworkKb { get; set; }


  [JsonDocumentation("Number of requests in this session that raised an exception.", AvailableSince = "25.0")]
  [ObtaRelbaseColumnName("exception_count")]
  [JsonProperty("ExceptionCount")]
  [JsonPropertyName("ExceptionCount")]
  public int ExceptionCount { get; set; }


  /// <summary>
  /// The class stores this number and does not derive it. For example, 5 exceptions in 200 requests
  /// would be 5 × 1000 / 200 = 25.
  /// </summary>
  [JsonDocumentation("Number of requests in this session that raised an exception, per thousand requests.", AvailableSince = "25.0")]
  [ObtaRelbaseColumnName("exception_promille")]
  [JsonProperty("ExceptionPromille")]
  [JsonPropertyName("ExceptionPromille")]
  public int ExceptionPromille { get; set; }


  /// <summary>
  /// An int, capped near 2.1 billion, while the engine input count below is a long.
  /// </summary>
  [JsonDocumentation("Total number of rows returned by this session.", AvailableSince = "25.0")]
  [ObtaRelbaseColumnName("number_of_rows")]
  [JsonProperty("NumberOfRows")]
  [JsonPropertyName("NumberOfRows")]
  public int NumberOfRows { get; set; }


  /// <summary>
  /// The JSON name says SqlEngineIn while the column is number_of_rows_api_in; both refer to this
  /// one value.
  /// </summary>
  [JsonDocumentation("Total number of rows the SQL engine received as input during this session.", AvailableSince = "25.0")]
  [ObtaRelbaseColumnName("number_of_rows_api_in")]
  [JsonProperty("NumberOfRowsSqlEngineIn")]
  [JsonPropertyName("NumberOfRowsSqlEngineIn")]
  public long NumberOfRowsSqlEngineIn { get; set; }


  [JsonDocumentation("Total number of remote API calls made to the data source during this session.", AvailableSince = "25.0")]
  [ObtaRelbaseColumnName("number_of_api_calls")]
  [JsonProperty("NumberOfApiCalls")]
  [JsonPropertyName("NumberOfApiCalls")]
  public long NumberOfApiCalls { get; set; }


  /// <summary>
  /// Nullable unlike NumberOfApiCalls, so a missing value stays null instead of being read as zero.
  /// </summary>
  [JsonDocumentation("Total number of API calls answered from cache instead of a remote call during this session.", AvailableSince = "25.0")]
  [ObtaRelbaseColumnName("number_of_api_calls_from_cache")]
  [JsonProperty("NumberOfApiCallsFromCache")]
  [JsonPropertyName("NumberOfApiCallsFromCache")]
  public long? NumberOfApiCallsFromCache { get; set; }


  /// <summary>
  /// Counted in kilobytes, like the response sizes above.
  /// </summary>
  [JsonDocumentation("Total network traffic in kilobytes received from remote API calls during this session.", AvailableSince = "25.0")]
  [ObtaRelbaseColumnName("network_size_api_in_kb")]
  [JsonProperty("NetworkSizeApiInKb")]
  [JsonPropertyName("NetworkSizeApiInKb")]
  public long NetworkSizeApiInKb { get; set; }


  /// <summary>
  /// A free-text identity, kept apart from PoolIdentityName and its identifiers below, with no
  /// syncing between them.
  /// </summary>
  [JsonDocumentation("Pool identity under which this session connected to the data container.", AvailableSince = "25.0")]
  [ObtaRelbaseColumnName("pool_identity")]
  [JsonProperty("PoolIdentity")]
  [JsonPropertyName("PoolIdentity")]
  public string PoolIdentity { get; set; }


  [JsonDocumentation("Email address of the user who owned this session.", Example = "jane.doe@example.com", AvailableSince = "25.0")]
  [ObtaRelbaseColumnName("user_email_address")]
  [JsonProperty("UserEmailAddress")]
  [JsonPropertyName("UserEmailAddress")]
  public string UserEmailAddress { get; set; }


  /// <summary>
  /// Not nullable, so an unset start defaults to DateTime.MinValue; the Utc in the name is not
  /// enforced through DateTime.Kind.
  /// </summary>
  [JsonDocumentation("Moment (UTC) this session started.", AvailableSince = "25.0")]
  [ObtaRelbaseColumnName("date_start")]
  [JsonProperty("StartDateUtc")]
  [JsonPropertyName("StartDateUtc")]
  public DateTime StartDateUtc { get; set; }


  /// <summary>
  /// Null means no expiry is set.
  /// </summary>
  [JsonDocumentation("Moment (UTC) this session expires. Absent while the session is still within its lifetime with no expiry set.", AvailableSince = "25.0")]
  [ObtaRelbaseColumnName("date_expiration")]
  [JsonProperty("ExpirationDateUtc")]
  [JsonPropertyName("ExpirationDateUtc")]
  public DateTime? ExpirationDateUtc { get; set; }


  /// <summary>
  /// Null while the session is active; when set, nothing here checks that it falls after
  /// StartDateUtc.
  /// </summary>
  [JsonDocumentation("Moment (UTC) this session ended. Absent while the session is still active.", AvailableSince = "25.0")]
  [ObtaRelbaseColumnName("date_end")]
  [JsonProperty("EndDateUtc")]
  [JsonPropertyName("EndDateUtc")]
  public DateTime? EndDateUtc { get; set; }


  /// <summary>
  /// These request counts are separate fields; nothing here checks that active or database-driven
  /// requests stay within NumberOfRequests.
  /// </summary>
  [JsonDocumentation("Number of requests in this session that were still active at the last measurement.", AvailableSince = "25.0")]
  [ObtaRelbaseColumnName("number_of_active_requests")]
  [JsonProperty("NumberOfActiveRequests")]
  [JsonPropertyName("NumberOfActiveRequests")]
  public int NumberOfActiveRequests { get; set; }


  [JsonDocumentation("Number of requests in this session that queried the underlying database.", AvailableSince = "25.0")]
  [ObtaRelbaseColumnName("number_of_database_driven_requests")]
  [JsonProperty("NumberOfDatabaseDrivenRequests")]
  [JsonPropertyName("NumberOfDatabaseDrivenRequests")]
  public int NumberOfDatabaseDrivenRequests { get; set; }


  /// <summary>
  /// The denominator behind ExceptionPromille, stored independently of it.
  /// </summary>
  [JsonDocumentation("Total number of requests handled in this session.", AvailableSince = "25.0")]
  [ObtaRelbaseColumnName("number_of_requests")]
  [JsonProperty("NumberOfRequests")]
  [JsonPropertyName("NumberOfRequests")]
  public int NumberOfRequests { get; set; }


  /// <summary>
  /// The piy_ columns form a trio: Id, Uid and Name of one pool identity. All three are nullable
  /// strings or values that are set independently.
  /// </summary>
  [JsonDocumentation("Identifier of the pool identity that owned this session.", AvailableSince = "25.0")]
  [ObtaRelbaseColumnName("piy_id")]
  [JsonProperty("PoolIdentityId")]
  [JsonPropertyName("PoolIdentityId")]
  public long? PoolIdentityId { get; set; }


  [JsonDocumentation("Unique identifier of the pool identity that owned this session.", Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301", AvailableSince = "25.0")]
  [ObtaRelbaseColumnName("piy_uid")]
  [JsonProperty("PoolIdentityUid")]
  [JsonPropertyName("PoolIdentityUid")]
  public Guid? PoolIdentityUid { get; set; }


  [JsonDocumentation("Name of the pool identity that owned this session.", AvailableSince = "25.0")]
  [ObtaRelbaseColumnName("piy_name")]
  [JsonProperty("PoolIdentityName")]
  [JsonPropertyName("PoolIdentityName")]
  public string PoolIdentityName { get; set; }


  /// <summary>
  /// Same pattern as the pool identity, with pty_ columns for the party's Id, Uid and Name.
  /// </summary>
  [JsonDocumentation("Identifier of the party (organisation) this session was made under.", AvailableSince = "25.0")]
  [ObtaRelbaseColumnName("pty_id")]
  [JsonProperty("PartyId")]
  [JsonPropertyName("PartyId")]
  public long? PartyId { get; set; }


  [JsonDocumentation("Unique identifier of the party (organisation) this session was made under.", Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301", AvailableSince = "25.0")]
  [ObtaRelbaseColumnName("pty_uid")]
  [JsonProperty("PartyUid")]
  [JsonPropertyName("PartyUid")]
  public Guid? PartyUid { get; set; }


  [JsonDocumentation("Name of the party (organisation) this session was made under.", AvailableSince = "25.0")]
  [ObtaRelbaseColumnName("pty_name")]
  [JsonProperty("PartyName")]
  [JsonPropertyName("PartyName")]
  public string PartyName { get; set; }


  /// <summary>
  /// Display label for this session, equal to its session identifier. Not part of the JSON contract; kept for the application's own
  /// use.
  /// </summary>
  [JsonDocumentation("Display label for this session, equal to its session identifier. Not part of the JSON contract; kept for the application's own use.", AvailableSince = "25.0")]
  [Newtonsoft.Json.JsonIgnore]
  [System.Text.Json.Serialization.JsonIgnore]
  public string Label
  {
    // Both serializers ignore this getter, so it is never written to or read from JSON.
    get
    {
      // Reads SessionId on each call rather than caching it, so it always reflects the current
      // value.
      return SessionId;
    }
  }

  /// <summary>
  /// String representation.
  /// </summary>
  /// <returns>The session identifier.</returns>
  public override string ToString()
  {
    // Returns null when SessionId is unset; string interpolation renders that as empty text.
    return SessionId;
  }
}
