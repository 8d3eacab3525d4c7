/*
 * Stores one handled request as a flat set of properties, most of them nullable. Each property
 * carries three independent names: a column string in ObtaRelbaseColumnName, and a JSON key given
 * twice, once for System.Text.Json and once for Newtonsoft.Json. Each also carries a
 * JsonDocumentation text, and most string properties carry a ListSearchMode string. Apart from
 * storage, the class has GetAbsoluteUrl, which rebuilds a URL from Protocol, HostName and
 * RelativePath, and Label and ToString, which both return RequestId. MetadataType is fixed per
 * instance from the class itself, so it is written out with the data but never read back in.
 */
using System;
using System.Linq;
using System.Net;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Web.Core.Lists;
using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// A property left unassigned stays null, except StartUtc, DatabaseCacheOnly and FromResponseCache.
/// Those three are non-nullable and fall back to default(DateTime) and false, so a reader cannot
/// tell "not recorded" from a real false or minimum date.
/// </summary>
[JsonDocumentation("A single monitored request handled by an Draritix Cloud node: its network identity, timing, SQL statement, API usage and outcome.", Title = "Monitoring History", AvailableSince = "25.0")]
public class MonitoringHistoryModel
{
    /// <summary>
    /// Taken from typeof of this class rather than GetType(), so an instance of a derived class
    /// would still report this class's full name. Being readonly and set in the field initializer,
    /// it holds the same value from construction onward.
    /// </summary>
    private readonly string _metadataType = typeof(MonitoringHistoryModel).FullName;

    /// <summary>
    /// A public parameterless constructor lets Newtonsoft.Json and System.Text.Json create the
    /// object first and then assign each settable property from its JSON key.
    /// </summary>
    public MonitoringHistoryModel()
    {
    }

    /// <summary>
    /// Get-only. Both serializers write it, but on deserialization an incoming MetadataType key
    /// finds no setter, so the value taken from the field stays in place.
    /// </summary>
    [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.MonitoringHistoryModel, which tells a reader what shape the JSON has.", Example = "Draritix.Cloud.Shared.Models.MonitoringHistoryModel", AvailableSince = "25.0")]
    [System.Text.Json.Serialization.JsonPropertyName("MetadataType")]
    [JsonProperty("MetadataType")]
    public string MetadataType => _metadataType;

    /// <summary>
    /// The C# name, the column string and the JSON key are separate, so renaming the property
    /// changes neither the column nor the key. On every property here the JsonPropertyName and
    /// JsonProperty values are equal, so both serializers produce the same key; changing only one
    /// of them makes the two outputs differ.
    /// </summary>
    [JsonDocumentation("Identifier of this monitored request.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("id")]
    [System.Text.Json.Serialization.JsonPropertyName("Id")]
    [JsonProperty("Id")]
    public long? Id { get; set; }

    /// <summary>
    /// Kept apart from the numeric Id, with its own column, so either identifier may be null while
    /// the other is set.
    /// </summary>
    [JsonDocumentation("Unique identifier of this monitored request.", AvailableSince = "25.0", Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301")]
    [ObtaRelbaseColumnName("uid")]
    [System.Text.Json.Serialization.JsonPropertyName("Uid")]
    [JsonProperty("Uid")]
    public Guid? Uid { get; set; }

    /// <summary>
    /// Text rather than a number, and tagged with a prefix search mode; the Guid SessionUid below
    /// carries no ListSearchMode at all.
    /// </summary>
    [JsonDocumentation("Identifier of the session this request was handled under.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("session_id")]
    [System.Text.Json.Serialization.JsonPropertyName("SessionId")]
    [ListSearchMode("prefix")]
    [JsonProperty("SessionId")]
    public string SessionId { get; set; }

    [JsonDocumentation("Unique identifier of the session this request was handled under.", AvailableSince = "25.0", Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301")]
    [ObtaRelbaseColumnName("session_uid")]
    [System.Text.Json.Serialization.JsonPropertyName("SessionUid")]
    [JsonProperty("SessionUid")]
    public Guid? SessionUid { get; set; }

    [JsonDocumentation("Name of the Draritix Cloud node that handled this request.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("node")]
    [System.Text.Json.Serialization.JsonPropertyName("Node")]
    [ListSearchMode("prefix")]
    [JsonProperty("Node")]
    public string Node { get; set; }

    /// <summary>
    /// The column is nde_uid, which does not follow the property name, so any lookup by column must
    /// use that string and not NodeUid.
    /// </summary>
    [JsonDocumentation("Unique identifier of the Draritix Cloud node that handled this request.", AvailableSince = "25.0", Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301")]
    [ObtaRelbaseColumnName("nde_uid")]
    [System.Text.Json.Serialization.JsonPropertyName("NodeUid")]
    [JsonProperty("NodeUid")]
    public Guid? NodeUid { get; set; }

    [JsonDocumentation("Version of the Draritix SQL engine running on the node that handled this request.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("node_engine_version")]
    [System.Text.Json.Serialization.JsonPropertyName("NodeEngineVersion")]
    [ListSearchMode("prefix")]
    [JsonProperty("NodeEngineVersion")]
    public string NodeEngineVersion { get; set; }

    /// <summary>
    /// Label and ToString both return this value, so a null RequestId makes both of them return
    /// null as well.
    /// </summary>
    [JsonDocumentation("Identifier of this request, for correlation with the trace and the logging.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("request_id")]
    [System.Text.Json.Serialization.JsonPropertyName("RequestId")]
    [ListSearchMode("prefix")]
    [JsonProperty("RequestId")]
    public string RequestId { get; set; }

    /// <summary>
    /// Held as a plain string; nothing in this class checks its length or that it is hexadecimal.
    /// </summary>
    [JsonDocumentation("W3C trace id of this request, shared by the requests of every product in the same trace.", AvailableSince = "28.0", Example = "0af7651916cd43dd8448eb211c80319c")]
    [ObtaRelbaseColumnName("trace_id")]
    [System.Text.Json.Serialization.JsonPropertyName("TraceId")]
    [ListSearchMode("prefix")]
    [JsonProperty("TraceId")]
    public string TraceId { get; set; }

    /// <summary>
    /// Method and Protocol are the only fields using the exact search mode; the other searchable
    /// text fields use prefix or contains.
    /// </summary>
    [JsonDocumentation("HTTP method of this request.", AvailableSince = "25.0", Example = "GET")]
    [ObtaRelbaseColumnName("method")]
    [System.Text.Json.Serialization.JsonPropertyName("Method")]
    [ListSearchMode("exact")]
    [JsonProperty("Method")]
    public string Method { get; set; }

    /// <summary>
    /// The property and JSON key say IpV6Port, while the column is plain remote_port. The ushort?
    /// type limits a value to 0 through 65535 and uses null for an unknown port.
    /// </summary>
    [JsonDocumentation("Port number of the client that sent this request.", AvailableSince = "25.0", Example = "51823")]
    [ObtaRelbaseColumnName("remote_port")]
    [System.Text.Json.Serialization.JsonPropertyName("RemoteIpV6Port")]
    [JsonProperty("RemoteIpV6Port")]
    public ushort? RemoteIpV6Port { get; set; }

    /// <summary>
    /// Held as System.Net.IPAddress rather than a string, so its text form comes from IPAddress and
    /// not from this class.
    /// </summary>
    [JsonDocumentation("IP address of the client that sent this request, in IPv6 notation.", AvailableSince = "25.0", Example = "2001:db8::1", Format = "ipv6")]
    [ObtaRelbaseColumnName("remote_ip_address")]
    [System.Text.Json.Serialization.JsonPropertyName("RemoteIpV6Address")]
    [JsonProperty("RemoteIpV6Address")]
    public IPAddress RemoteIpV6Address { get; set; }

    /// <summary>
    /// Mirrors the remote pair above: the column local_port and the key LocalIpV6Port name the same
    /// value differently.
    /// </summary>
    [JsonDocumentation("Port number of the node that received this request.", AvailableSince = "25.0", Example = "443")]
    [ObtaRelbaseColumnName("local_port")]
    [System.Text.Json.Serialization.JsonPropertyName("LocalIpV6Port")]
    [JsonProperty("LocalIpV6Port")]
    public ushort? LocalIpV6Port { get; set; }

    [JsonDocumentation("IP address of the node that received this request, in IPv6 notation.", AvailableSince = "25.0", Example = "2001:db8::1", Format = "ipv6")]
    [ObtaRelbaseColumnName("local_ip_address")]
    [System.Text.Json.Serialization.JsonPropertyName("LocalIpV6Address")]
    [JsonProperty("LocalIpV6Address")]
    public IPAddress LocalIpV6Address { get; set; }

    /// <summary>
    /// GetAbsoluteUrl reads this value and builds a URL only when it equals one of the strings in
    /// ProtocolHttpVariants exactly.
    /// </summary>
    [JsonDocumentation("Network protocol this request was received over.", AvailableSince = "25.0", Example = "HTTP/2")]
    [ObtaRelbaseColumnName("protocol")]
    [System.Text.Json.Serialization.JsonPropertyName("Protocol")]
    [ListSearchMode("exact")]
    [JsonProperty("Protocol")]
    public string Protocol { get; set; }

    [JsonDocumentation("User agent string of the client that sent this request.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("user_agent")]
    [System.Text.Json.Serialization.JsonPropertyName("UserAgent")]
    [ListSearchMode("contains")]
    [JsonProperty("UserAgent")]
    public string UserAgent { get; set; }

    /// <summary>
    /// GetAbsoluteUrl returns this string unchanged when HostName is empty, and otherwise passes it
    /// as the path to UriBuilder.
    /// </summary>
    [JsonDocumentation("Path of this request, relative to the root of the host.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("relative_path")]
    [System.Text.Json.Serialization.JsonPropertyName("RelativePath")]
    [ListSearchMode("contains")]
    [JsonProperty("RelativePath")]
    public string RelativePath { get; set; }

    [JsonDocumentation("HTTP status code returned for this request.", AvailableSince = "25.0", Example = "200")]
    [ObtaRelbaseColumnName("status_code")]
    [System.Text.Json.Serialization.JsonPropertyName("StatusCode")]
    [JsonProperty("StatusCode")]
    public int? StatusCode { get; set; }

    /// <summary>
    /// The C# name ends in Network, but the JSON key and the column do not, so serialized output
    /// uses UncompressedResponseLength as the key.
    /// </summary>
    [JsonDocumentation("Size in bytes of the response body before compression.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("response_length_bytes_uncompressed")]
    [System.Text.Json.Serialization.JsonPropertyName("UncompressedResponseLength")]
    [JsonProperty("UncompressedResponseLength")]
    public long? UncompressedResponseLengthNetwork { get; set; }

    /// <summary>
    /// Read together with the uncompressed length above. For example, 10000 uncompressed and 2500
    /// compressed bytes mean the body went over the network at a quarter of its size.
    /// </summary>
    [JsonDocumentation("Size in bytes of the response body as sent over the network, after compression.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("response_length_bytes_compressed")]
    [System.Text.Json.Serialization.JsonPropertyName("CompressedResponseLength")]
    [JsonProperty("CompressedResponseLength")]
    public long? CompressedResponseLengthNetwork { get; set; }

    [JsonDocumentation("Pool identity under which this request connected to the data container.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("pool_identity")]
    [System.Text.Json.Serialization.JsonPropertyName("PoolIdentity")]
    [ListSearchMode("contains")]
    [JsonProperty("PoolIdentity")]
    public string PoolIdentity { get; set; }

    [JsonDocumentation("Email address of the user who made this request.", AvailableSince = "25.0", Example = "jane.doe@example.com")]
    [ObtaRelbaseColumnName("user_email_address")]
    [System.Text.Json.Serialization.JsonPropertyName("UserEmailAddress")]
    [ListSearchMode("contains")]
    [JsonProperty("UserEmailAddress")]
    public string UserEmailAddress { get; set; }

    /// <summary>
    /// A single-letter code held as an ordinary string; nothing here restricts it to the documented
    /// letters.
    /// </summary>
    [JsonDocumentation("How the request was authenticated: A authenticated, R log-on refused, V anonymous but a known visitor by the IWID of the cookie, N anonymous.", AvailableSince = "27.0", Example = "R")]
    [ObtaRelbaseColumnName("logon_state")]
    [System.Text.Json.Serialization.JsonPropertyName("LogonState")]
    [JsonProperty("LogonState")]
    public string LogonState { get; set; }

    [JsonDocumentation("Email address offered on a log-on attempt in the request, whether or not the log-on succeeded; not verified.", AvailableSince = "27.0", Example = "jane.doe@example.com")]
    [ObtaRelbaseColumnName("user_email_address_offered")]
    [System.Text.Json.Serialization.JsonPropertyName("UserEmailAddressOffered")]
    [ListSearchMode("contains")]
    [JsonProperty("UserEmailAddressOffered")]
    public string UserEmailAddressOffered { get; set; }

    /// <summary>
    /// Unlike most neighbouring text fields it carries no ListSearchMode, as LogonState does not.
    /// </summary>
    [JsonDocumentation("Pool identity of the user behind the credentials offered in the request, also when the log-on was refused.", AvailableSince = "27.0")]
    [ObtaRelbaseColumnName("pool_identity_offered")]
    [System.Text.Json.Serialization.JsonPropertyName("PoolIdentityOffered")]
    [JsonProperty("PoolIdentityOffered")]
    public string PoolIdentityOffered { get; set; }

    [JsonDocumentation("IWID of the visitor from the Draritix.Iwid cookie, as the browser sent it; not verified.", AvailableSince = "27.0", Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301")]
    [ObtaRelbaseColumnName("iwid")]
    [System.Text.Json.Serialization.JsonPropertyName("Iwid")]
    [ListSearchMode("contains")]
    [JsonProperty("Iwid")]
    public string Iwid { get; set; }

    /// <summary>
    /// Non-nullable, so an unset value reads as DateTime.MinValue rather than null. The
    /// DateTimeKind is neither set nor checked here, so whether the value is really UTC depends on
    /// whoever assigns it.
    /// </summary>
    [JsonDocumentation("Moment (UTC) this request started.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("date_start")]
    [System.Text.Json.Serialization.JsonPropertyName("StartUtc")]
    [JsonProperty("StartUtc")]
    public DateTime StartUtc { get; set; }

    [JsonDocumentation("Moment (UTC) this request completed. Absent while the request is still running.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("date_end")]
    [System.Text.Json.Serialization.JsonPropertyName("EndUtc")]
    [JsonProperty("EndUtc")]
    public DateTime? EndUtc { get; set; }

    /// <summary>
    /// Stored as given, not computed from StartUtc and EndUtc. A start of 10:00:00.000 and an end
    /// of 10:00:01.250 correspond to 1250, but this class never checks that the three values agree.
    /// </summary>
    [JsonDocumentation("Duration of this request in milliseconds.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("duration_ms")]
    [System.Text.Json.Serialization.JsonPropertyName("DurationMs")]
    [JsonProperty("DurationMs")]
    public long? DurationMs { get; set; }

    /// <summary>
    /// The text and the code below are separate strings, so either may be set without the other.
    /// </summary>
    [JsonDocumentation("Text of the exception thrown while handling this request. Absent for a successful request or a controlled exception, which is not recorded here.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("exception_message_text")]
    [System.Text.Json.Serialization.JsonPropertyName("ExceptionMessageText")]
    [ListSearchMode("contains")]
    [JsonProperty("ExceptionMessageText")]
    public string ExceptionMessageText { get; set; }

    [JsonDocumentation("Message code of the exception thrown while handling this request. Absent for a successful request or a controlled exception, which is not recorded here.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("exception_message_code")]
    [System.Text.Json.Serialization.JsonPropertyName("ExceptionMessageCode")]
    [ListSearchMode("prefix")]
    [JsonProperty("ExceptionMessageCode")]
    public string ExceptionMessageCode { get; set; }

    /// <summary>
    /// GetAbsoluteUrl reads this as host or host:port, splitting on ':' to find the port.
    /// </summary>
    [JsonDocumentation("Host name this request was addressed to.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("host_name")]
    [System.Text.Json.Serialization.JsonPropertyName("HostName")]
    [ListSearchMode("prefix")]
    [JsonProperty("HostName")]
    public string HostName { get; set; }

    /// <summary>
    /// Search mode none, as on all the header fields below. SqlParameters is one string rather than
    /// a collection, so its internal layout is whatever the writer produced.
    /// </summary>
    [JsonDocumentation("SQL statement executed for this request, when the request involved one.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("sql_statement")]
    [System.Text.Json.Serialization.JsonPropertyName("SqlStatement")]
    [ListSearchMode("none")]
    [JsonProperty("SqlStatement")]
    public string SqlStatement { get; set; }

    [JsonDocumentation("Parameters bound to the SQL statement executed for this request.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("sql_parameters")]
    [System.Text.Json.Serialization.JsonPropertyName("SqlParameters")]
    [ListSearchMode("none")]
    [JsonProperty("SqlParameters")]
    public string SqlParameters { get; set; }

    [JsonDocumentation("Number of rows returned for this request.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("number_of_rows")]
    [System.Text.Json.Serialization.JsonPropertyName("NumberOfRows")]
    [JsonProperty("NumberOfRows")]
    public long? NumberOfRows { get; set; }

    [JsonDocumentation("Moment (UTC) the last row of this request's result set was returned.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("date_last_row_returned")]
    [System.Text.Json.Serialization.JsonPropertyName("DateLastRowReturned")]
    [JsonProperty("DateLastRowReturned")]
    public DateTime? DateLastRowReturned { get; set; }

    /// <summary>
    /// The property says SqlEngineIn, but the column is number_of_rows_api_in; code that looks the
    /// value up by column needs the column string.
    /// </summary>
    [JsonDocumentation("Number of rows the SQL engine received as input while handling this request.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("number_of_rows_api_in")]
    [System.Text.Json.Serialization.JsonPropertyName("NumberOfRowsSqlEngineIn")]
    [JsonProperty("NumberOfRowsSqlEngineIn")]
    public long? NumberOfRowsSqlEngineIn { get; set; }

    /// <summary>
    /// Remote and cached counts are separate and no total is stored. For example, 3 remote calls
    /// and 5 cache answers are held as 3 and 5, and a caller must add them to get 8.
    /// </summary>
    [JsonDocumentation("Number of remote API calls made to the data source while handling this request.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("number_of_api_calls")]
    [System.Text.Json.Serialization.JsonPropertyName("NumberOfApiCalls")]
    [JsonProperty("NumberOfApiCalls")]
    public long? NumberOfApiCalls { get; set; }

    [JsonDocumentation("Number of API calls answered from cache instead of a remote call while handling this request.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("number_of_api_calls_from_cache")]
    [System.Text.Json.Serialization.JsonPropertyName("NumberOfApiCallsFromCache")]
    [JsonProperty("NumberOfApiCallsFromCache")]
    public long? NumberOfApiCallsFromCache { get; set; }

    [JsonDocumentation("Number of rows returned by remote API calls while handling this request.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("number_of_api_rows")]
    [System.Text.Json.Serialization.JsonPropertyName("NumberOfApiRows")]
    [JsonProperty("NumberOfApiRows")]
    public long? NumberOfApiRows { get; set; }

    [JsonDocumentation("Number of rows answered from cache instead of a remote API call while handling this request.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("number_of_api_rows_from_cache")]
    [System.Text.Json.Serialization.JsonPropertyName("NumberOfApiRowsFromCache")]
    [JsonProperty("NumberOfApiRowsFromCache")]
    public long? NumberOfApiRowsFromCache { get; set; }

    /// <summary>
    /// Counted in kilobytes, unlike the response lengths, which are in bytes. A value of 2048 here
    /// is 2048 KB, not 2048 bytes.
    /// </summary>
    [JsonDocumentation("Network traffic in kilobytes received from remote API calls while handling this request.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("network_size_api_in_kb")]
    [System.Text.Json.Serialization.JsonPropertyName("NetworkSizeApiInKb")]
    [JsonProperty("NetworkSizeApiInKb")]
    public long? NetworkSizeApiInKb { get; set; }

    [JsonDocumentation("Number of partitions selected as visible for this request.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("number_of_selected_partitions")]
    [System.Text.Json.Serialization.JsonPropertyName("NumberOfSelectedPartitions")]
    [JsonProperty("NumberOfSelectedPartitions")]
    public int? NumberOfSelectedPartitions { get; set; }

    [JsonDocumentation("Billing identifier of the licence under which this request was handled.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("billing_id")]
    [System.Text.Json.Serialization.JsonPropertyName("BillingId")]
    [ListSearchMode("prefix")]
    [JsonProperty("BillingId")]
    public string BillingId { get; set; }

    [JsonDocumentation("Product code of the Draritix product that made this request.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("product_code")]
    [System.Text.Json.Serialization.JsonPropertyName("ProductCode")]
    [ListSearchMode("prefix")]
    [JsonProperty("ProductCode")]
    public string ProductCode { get; set; }

    /// <summary>
    /// These Database properties map to pde_ columns, so the C# prefix and the column prefix
    /// differ.
    /// </summary>
    [JsonDocumentation("Identifier of the party database queried by this request.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("pde_id")]
    [System.Text.Json.Serialization.JsonPropertyName("DatabaseId")]
    [JsonProperty("DatabaseId")]
    public long? DatabaseId { get; set; }

    [JsonDocumentation("Unique identifier of the party database queried by this request.", AvailableSince = "25.0", Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301")]
    [ObtaRelbaseColumnName("pde_uid")]
    [System.Text.Json.Serialization.JsonPropertyName("DatabaseUid")]
    [JsonProperty("DatabaseUid")]
    public Guid? DatabaseUid { get; set; }

    [JsonDocumentation("Name of the party database queried by this request.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("pde_name")]
    [System.Text.Json.Serialization.JsonPropertyName("DatabaseName")]
    [ListSearchMode("contains")]
    [JsonProperty("DatabaseName")]
    public string DatabaseName { get; set; }

    /// <summary>
    /// The C# name DatabaseUrlSegment is serialized under the different key BridgeUrlSegment and
    /// the column pde_bridge_url_segment.
    /// </summary>
    [JsonDocumentation("URL segment that globally and uniquely identifies the party database queried by this request, as used in Draritix Bridge Online.", AvailableSince = "26.0")]
    [ObtaRelbaseColumnName("pde_bridge_url_segment")]
    [System.Text.Json.Serialization.JsonPropertyName("BridgeUrlSegment")]
    [ListSearchMode("prefix")]
    [JsonProperty("BridgeUrlSegment")]
    public string DatabaseUrlSegment { get; set; }

    [JsonDocumentation("Fully qualified name of the table this request concerned, when the request was scoped to a single table.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("table_full_qualified_name")]
    [System.Text.Json.Serialization.JsonPropertyName("TableFullQualifiedName")]
    [ListSearchMode("contains")]
    [JsonProperty("TableFullQualifiedName")]
    public string TableFullQualifiedName { get; set; }

    [JsonDocumentation("Maximum number of rows this request's table may return per day, as capped by the licence.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("max_number_of_rows_per_day")]
    [System.Text.Json.Serialization.JsonPropertyName("MaxNumberOfRowsPerDay")]
    [JsonProperty("MaxNumberOfRowsPerDay")]
    public long? MaxNumberOfRowsPerDay { get; set; }

    /// <summary>
    /// This and the following header fields hold raw header text exactly as stored, each with
    /// search mode none.
    /// </summary>
    [JsonDocumentation("Value of the OData header requesting that null-valued properties be omitted from the response.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("header_odata_omit_null_values")]
    [System.Text.Json.Serialization.JsonPropertyName("HeaderOdataOmitNullValues")]
    [ListSearchMode("none")]
    [JsonProperty("HeaderOdataOmitNullValues")]
    public string HeaderOdataOmitNullValues { get; set; }

    [JsonDocumentation("Value of the HTTP Accept-Encoding request header.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("header_accept_encoding")]
    [System.Text.Json.Serialization.JsonPropertyName("HeaderAcceptEncoding")]
    [ListSearchMode("none")]
    [JsonProperty("HeaderAcceptEncoding")]
    public string HeaderAcceptEncoding { get; set; }

    [JsonDocumentation("Value of the HTTP Accept-Language request header.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("header_accept_language")]
    [System.Text.Json.Serialization.JsonPropertyName("HeaderAcceptLanguage")]
    [ListSearchMode("none")]
    [JsonProperty("HeaderAcceptLanguage")]
    public string HeaderAcceptLanguage { get; set; }

    [JsonDocumentation("Value of the HTTP Cache-Control request header.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("header_cache_control")]
    [System.Text.Json.Serialization.JsonPropertyName("HeaderCacheControl")]
    [ListSearchMode("none")]
    [JsonProperty("HeaderCacheControl")]
    public string HeaderCacheControl { get; set; }

    [JsonDocumentation("Value of the HTTP Sec-CH-UA-Platform client hint request header, naming the client's operating system.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("header_sec_ch_ua_platform")]
    [System.Text.Json.Serialization.JsonPropertyName("HeaderSecChUaPlatform")]
    [ListSearchMode("none")]
    [JsonProperty("HeaderSecChUaPlatform")]
    public string HeaderSecChUaPlatform { get; set; }

    [JsonDocumentation("Value of the HTTP Sec-CH-UA client hint request header, naming the client's browser and version.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("header_sec_ch_ua")]
    [System.Text.Json.Serialization.JsonPropertyName("HeaderSecChUa")]
    [ListSearchMode("none")]
    [JsonProperty("HeaderSecChUa")]
    public string HeaderSecChUa { get; set; }

    [JsonDocumentation("Value of the HTTP Sec-CH-UA-Model client hint request header, naming the client's device model.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("header_sec_ch_ua_model")]
    [System.Text.Json.Serialization.JsonPropertyName("HeaderSecChUaModel")]
    [ListSearchMode("none")]
    [JsonProperty("HeaderSecChUaModel")]
    public string HeaderSecChUaModel { get; set; }

    [JsonDocumentation("Value of the HTTP Sec-CH-UA-Mobile client hint request header, indicating whether the client is a mobile device.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("header_sec_ch_ua_mobile")]
    [System.Text.Json.Serialization.JsonPropertyName("HeaderSecChUaMobile")]
    [ListSearchMode("none")]
    [JsonProperty("HeaderSecChUaMobile")]
    public string HeaderSecChUaMobile { get; set; }

    [JsonDocumentation("Value of the HTTP Referer request header.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("header_referer")]
    [System.Text.Json.Serialization.JsonPropertyName("HeaderReferer")]
    [ListSearchMode("none")]
    [JsonProperty("HeaderReferer")]
    public string HeaderReferer { get; set; }

    [JsonDocumentation("Value of the HTTP Accept request header: the media types the client accepts.", AvailableSince = "26.0")]
    [ObtaRelbaseColumnName("header_accept")]
    [System.Text.Json.Serialization.JsonPropertyName("HeaderAccept")]
    [ListSearchMode("none")]
    [JsonProperty("HeaderAccept")]
    public string HeaderAccept { get; set; }

    [JsonDocumentation("Content type of the response, such as text/html; charset=utf-8.", AvailableSince = "26.0")]
    [ObtaRelbaseColumnName("response_content_type")]
    [System.Text.Json.Serialization.JsonPropertyName("ResponseContentType")]
    [ListSearchMode("none")]
    [JsonProperty("ResponseContentType")]
    public string ResponseContentType { get; set; }

    /// <summary>
    /// The delay below is in milliseconds, so 2000 means a two-second pause attached to this count
    /// of failed attempts.
    /// </summary>
    [JsonDocumentation("Number of consecutive failed log-on attempts recorded for this client before this request.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("login_consecutive_failed_attempts")]
    [System.Text.Json.Serialization.JsonPropertyName("LoginConsecutiveFailedAttempts")]
    [JsonProperty("LoginConsecutiveFailedAttempts")]
    public int? LoginConsecutiveFailedAttempts { get; set; }

    [JsonDocumentation("Delay in milliseconds applied to this request because of consecutive failed log-on attempts.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("login_consecutive_failed_delay_ms")]
    [System.Text.Json.Serialization.JsonPropertyName("LoginConsecutiveFailedDelayMs")]
    [JsonProperty("LoginConsecutiveFailedDelayMs")]
    public int? LoginConsecutiveFailedDelayMs { get; set; }

    /// <summary>
    /// This and FromResponseCache are plain bool, so an unrecorded value reads as false, the same
    /// as a recorded false.
    /// </summary>
    [JsonDocumentation("Whether this request was restricted to loading data from cache only, without contacting the underlying data source.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("database_cache_only")]
    [System.Text.Json.Serialization.JsonPropertyName("DatabaseCacheOnly")]
    [JsonProperty("DatabaseCacheOnly")]
    public bool DatabaseCacheOnly { get; set; }

    [JsonDocumentation("Whether the response to this request was served from the response cache.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("from_response_cache")]
    [System.Text.Json.Serialization.JsonPropertyName("FromResponseCache")]
    [JsonProperty("FromResponseCache")]
    public bool FromResponseCache { get; set; }

    /// <summary>
    /// Given in seconds, so 300 means five minutes; null leaves the age unrecorded.
    /// </summary>
    [JsonDocumentation("Minimum age in seconds a cached response for this request must have to be reused, rather than fetched again.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("response_cache_min_age_sec")]
    [System.Text.Json.Serialization.JsonPropertyName("ResponseCacheMinAgeSec")]
    [JsonProperty("ResponseCacheMinAgeSec")]
    public int? ResponseCacheMinAgeSec { get; set; }

    [JsonDocumentation("Registered owner of the IP address the client sent this request from.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("remote_ip_address_owner")]
    [System.Text.Json.Serialization.JsonPropertyName("RemoteIpAddressOwner")]
    [ListSearchMode("contains")]
    [JsonProperty("RemoteIpAddressOwner")]
    public string RemoteIpAddressOwner { get; set; }

    /// <summary>
    /// The three throttle waits are stored separately and their sum is not kept. For example, 100,
    /// 0 and 250 ms mean 350 ms spent waiting in total.
    /// </summary>
    [JsonDocumentation("Time in milliseconds this request waited on the throttle that limits identical concurrent requests.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("throttle_identical_requests_wait_ms")]
    [System.Text.Json.Serialization.JsonPropertyName("ThrottleIdenticalRequestsWaitMs")]
    [JsonProperty("ThrottleIdenticalRequestsWaitMs")]
    public long? ThrottleIdenticalRequestsWaitMs { get; set; }

    [JsonDocumentation("Time in milliseconds this request waited on the licence throttle.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("throttle_license_wait_ms")]
    [System.Text.Json.Serialization.JsonPropertyName("ThrottleLicenseWaitMs")]
    [JsonProperty("ThrottleLicenseWaitMs")]
    public long? ThrottleLicenseWaitMs { get; set; }

    [JsonDocumentation("Time in milliseconds this request waited on the throttle that limits the number of concurrently active requests.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("throttle_active_requests_wait_ms")]
    [System.Text.Json.Serialization.JsonPropertyName("ThrottleActiveRequestsWaitMs")]
    [JsonProperty("ThrottleActiveRequestsWaitMs")]
    public long? ThrottleActiveRequestsWaitMs { get; set; }

    /// <summary>
    /// The PoolIdentity Id, Uid and Name triple maps to piy_ columns, while the separate
    /// PoolIdentity string above maps to pool_identity.
    /// </summary>
    [JsonDocumentation("Identifier of the pool identity that made this request.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("piy_id")]
    [System.Text.Json.Serialization.JsonPropertyName("PoolIdentityId")]
    [JsonProperty("PoolIdentityId")]
    public long? PoolIdentityId { get; set; }

    [JsonDocumentation("Unique identifier of the pool identity that made this request.", AvailableSince = "25.0", Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301")]
    [ObtaRelbaseColumnName("piy_uid")]
    [System.Text.Json.Serialization.JsonPropertyName("PoolIdentityUid")]
    [JsonProperty("PoolIdentityUid")]
    public Guid? PoolIdentityUid { get; set; }

    [JsonDocumentation("Name of the pool identity that made this request.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("piy_name")]
    [System.Text.Json.Serialization.JsonPropertyName("PoolIdentityName")]
    [ListSearchMode("contains")]
    [JsonProperty("PoolIdentityName")]
    public string PoolIdentityName { get; set; }

    /// <summary>
    /// The Party Id, Uid and Name triple maps to pty_ columns, following the same split as the pool
    /// identity triple.
    /// </summary>
    [JsonDocumentation("Identifier of the party (organisation) this request was made under.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("pty_id")]
    [System.Text.Json.Serialization.JsonPropertyName("PartyId")]
    [JsonProperty("PartyId")]
    public long? PartyId { get; set; }

    [JsonDocumentation("Unique identifier of the party (organisation) this request was made under.", AvailableSince = "25.0", Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301")]
    [ObtaRelbaseColumnName("pty_uid")]
    [System.Text.Json.Serialization.JsonPropertyName("PartyUid")]
    [JsonProperty("PartyUid")]
    public Guid? PartyUid { get; set; }

    [JsonDocumentation("Name of the party (organisation) this request was made under.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("pty_name")]
    [System.Text.Json.Serialization.JsonPropertyName("PartyName")]
    [ListSearchMode("contains")]
    [JsonProperty("PartyName")]
    public string PartyName { get; set; }

    /// <summary>
    /// The JsonIgnore attributes from both libraries keep this out of either serializer's output.
    /// It reads RequestId on every access, so it follows any later change to RequestId.
    /// </summary>
    [JsonDocumentation("Display label for this request, equal to its request identifier. Not part of the JSON contract; kept for the application's own use.", AvailableSince = "25.0")]
    [System.Text.Json.Serialization.JsonIgnore]
    [JsonIgnore]
    public string Label => RequestId;

    /// <summary>
    /// Returns RequestId, which may be null. Callers of ToString must allow null, while string
    /// interpolation of this object yields an empty string for it.
    /// </summary>
    public override string ToString()
    {
        return RequestId;
    }

    /// <summary>
    /// Matched with LINQ Contains on a string array, which uses ordinary case-sensitive string
    /// equality, so values such as http or HTTP/1.1 do not match.
    /// </summary>
    private static readonly string[] ProtocolHttpVariants = new[] { "HTTP", "HTTP/2", "HTTP/3" };

    /// <summary>
    /// Has three outcomes: null when Protocol is not an accepted HTTP variant, RelativePath
    /// unchanged when there is no host, and otherwise a URL built by UriBuilder from a scheme,
    /// host, port and path derived from HostName.
    /// </summary>
    public string GetAbsoluteUrl(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Null and empty are rejected first; any other value must equal one of the three variants
        // exactly, or no URL is produced.
        if (string.IsNullOrEmpty(Protocol) || !ProtocolHttpVariants.Contains(Protocol))
        {
            return null;
        }

        // With no host, the path alone is returned; it may be null or relative, so the caller does
        // not always get an absolute URL.
        if (string.IsNullOrEmpty(HostName))
        {
            return RelativePath;
        }

        // StringSplitOptions.None keeps empty parts, so a value like myhost: splits into two parts
        // with an empty port string.
        string[] hostParts = HostName.Split(':', StringSplitOptions.None);
        string host;
        int port;

        // Two parts means host and port. For example, myhost:8080 gives host myhost and port 8080.
        // int.Parse throws FormatException for an empty or non-numeric port, such as the one from
        // myhost:, and OverflowException beyond the int range.
        if (hostParts.Length == 2)
        {
            host = hostParts[0];
            port = int.Parse(hostParts[1]);
        }
        else if (hostParts.Length == 1)
        {
            // No colon: the whole HostName is the host and port 443 is assumed, which also selects
            // https below.
            host = hostParts[0];
            port = 443;
        }
        else
        {
            // Two or more colons: no split is used, the entire HostName becomes the host, and the
            // port falls back to 443.
            host = HostName;
            port = 443;
        }

        // The scheme is http only when the port is exactly 80; every other port, including 443 and
        // 8080, gets https. Host myhost, port 8080 and path /v1/items give an https URL with that
        // host, port and path. UriBuilder throws ArgumentOutOfRangeException for a parsed port
        // below -1 or above 65535.
        return new UriBuilder(port == 80 ? "http" : "https", host, port, RelativePath).ToString();
    }
}
