/*
 * Gathers the switches that choose which TDS trace output goes to the console and which goes to
 * the Draritix trace, next to two settings for the console format. The switches come in matching
 * pairs, one Console and one Trace switch for each of six categories and for each of eleven packet
 * types, so either destination can be enabled without the other. Every switch is a bool that
 * starts false, except ConsoleError and TraceError, which start true; with an empty configuration
 * section only those two are on. Keys are pinned to the property names by ConfigurationKeyName and
 * JsonPropertyName, and absent keys keep the initializer values.
 */
using Draritix.Basics;

using Microsoft.Extensions.Configuration;

using System.Text.Json.Serialization;

namespace Draritix.UniversalSQL.Server.Models.Configuration;

/// <summary>
/// Defines which parts of the TDS protocol traffic of
/// Draritix UniversalSQL Server are written to the console and to the
/// Draritix trace.
/// TDS is the protocol between an application and Microsoft SQL Server: a
/// stream of messages which carry log-on requests, statements, rows
/// of data and protocol tokens.
/// For each kind of output there is a switch which writes it to the console,
/// and one which writes it to the Draritix trace, kept apart per category.
/// Complete TDS messages, which carry an entire log-on or an entire statement,
/// also get a switch per packet type, because their content is larger and less
/// often wanted.
/// </summary>
[JsonDocumentation($"Which parts of the TDS protocol traffic of Draritix UniversalSQL Server are written to the console and to the Draritix trace: per category of item, and for complete TDS messages per packet type.",  Title = "TDS Trace Settings", AvailableSince = "25.0")]
public class TdsTraceConfig
{
    /// <summary>
    /// Whether the TDS trace on the console is written as one JSON object per
    /// line instead of as text, so that it can be collected and filtered with
    /// tools built for such logs.
    /// </summary>
    [JsonDocumentation("Whether the TDS trace on the console is written as one JSON object per line (NDJSON) instead of as text.", AvailableSince = "25.0")]
    [JsonPropertyName("TdsTraceAsNdJson")]
    [ConfigurationKeyName("TdsTraceAsNdJson")]
    public bool TdsTraceAsNdJson { get; set; }

    /// <summary>
    /// Maximum number of characters of the contents of an item in the
    /// TDS trace on the console in text notation; longer contents are
    /// shortened in the middle with an ellipsis.
    /// </summary>
    [JsonDocumentation("Maximum number of characters of the contents of an item in the TDS trace on the console in text notation; longer contents are shortened in the middle with an ellipsis.", Default = 20000, AvailableSince = "25.0")]
    [JsonPropertyName("MaxTdsTraceContentsLength")]
    [ConfigurationKeyName("MaxTdsTraceContentsLength")]
    public int? MaxTdsTraceContentsLength { get; set; } = 20000;

    /// <summary>
    /// It starts false, so text lines stay off the console unless this is set. TraceText is its
    /// counterpart for the Draritix trace.
    /// </summary>
    [JsonDocumentation("Whether the text lines of the TDS trace, such as the steps of the TLS handshake, are written to the console.", AvailableSince = "25.0")]
    [JsonPropertyName("ConsoleText")]
    [ConfigurationKeyName("ConsoleText")]
    public bool ConsoleText { get; set; }

    /// <summary>
    /// This is one of only two switches that start true, so configuration must set it to false to
    /// turn console errors off. TraceError is set independently.
    /// </summary>
    [JsonDocumentation("Whether errors in the TDS traffic, both errors sent to the client and failures of the server, are written to the console.", Default=true, AvailableSince = "25.0")]
    [JsonPropertyName("ConsoleError")]
    [ConfigurationKeyName("ConsoleError")]
    public bool ConsoleError { get; set; } = true;

    /// <summary>
    /// It is paired with TraceProtocol. Protocol tokens form a category of their own, apart from
    /// the row data and row metadata switches that follow.
    /// </summary>
    [JsonDocumentation("Whether the protocol tokens of the TDS traffic, such as log-on acknowledgements, environment changes, informational messages and completion tokens, are written to the console.", AvailableSince = "25.0")]
    [JsonPropertyName("ConsoleProtocol")]
    [ConfigurationKeyName("ConsoleProtocol")]
    public bool ConsoleProtocol { get; set; }

    /// <summary>
    /// It is kept apart from ConsoleRowMetadata, so row values and column descriptions can each be
    /// switched on alone.
    /// </summary>
    [JsonDocumentation("Whether the rows sent to the client are written to the console, including their data.", AvailableSince = "25.0")]
    [JsonPropertyName("ConsoleRowData")]
    [ConfigurationKeyName("ConsoleRowData")]
    public bool ConsoleRowData { get; set; }

    /// <summary>
    /// Console column metadata switch, default false, independent of ConsoleRowData.
    /// </summary>
    [JsonDocumentation("Whether the column metadata of the result sets sent to the client is written to the console.", AvailableSince = "25.0")]
    [JsonPropertyName("ConsoleRowMetadata")]
    [ConfigurationKeyName("ConsoleRowMetadata")]
    public bool ConsoleRowMetadata { get; set; }

    /// <summary>
    /// This is the raw byte switch for the console. Complete messages fall under the eleven
    /// ConsolePacketType switches that follow, each a separate property that this one does not set.
    /// </summary>
    [JsonDocumentation("Whether the raw bytes sent and received are written to the console; complete TDS messages are governed by the settings per packet type instead.", AvailableSince = "25.0")]
    [JsonPropertyName("ConsoleWire")]
    [ConfigurationKeyName("ConsoleWire")]
    public bool ConsoleWire { get; set; }

    /// <summary>
    /// This is the catch-all for packet types other than the ten named in the switches below, and
    /// it defaults to false like all packet type switches.
    /// </summary>
    [JsonDocumentation("Whether complete TDS messages of an unknown packet type are written to the console.", AvailableSince = "25.0")]
    [JsonPropertyName("ConsolePacketTypeUnknown")]
    [ConfigurationKeyName("ConsolePacketTypeUnknown")]
    public bool ConsolePacketTypeUnknown { get; set; }

    /// <summary>
    /// It covers the answers of the server, and TracePacketTypeTabularResult is its counterpart for
    /// the Draritix trace.
    /// </summary>
    [JsonDocumentation("Whether complete TDS messages of packet type TabularResult, the answers of the server, are written to the console.", AvailableSince = "25.0")]
    [JsonPropertyName("ConsolePacketTypeTabularResult")]
    [ConfigurationKeyName("ConsolePacketTypeTabularResult")]
    public bool ConsolePacketTypeTabularResult { get; set; }

    /// <summary>
    /// It is independent of ConsolePacketTypeSqlBatch, so remote procedure calls and SQL batches
    /// can be shown apart.
    /// </summary>
    [JsonDocumentation("Whether complete TDS messages of packet type RpcRequest, the remote procedure calls of a client, are written to the console.", AvailableSince = "25.0")]
    [JsonPropertyName("ConsolePacketTypeRpcRequest")]
    [ConfigurationKeyName("ConsolePacketTypeRpcRequest")]
    public bool ConsolePacketTypeRpcRequest { get; set; }

    /// <summary>
    /// This is the counterpart of ConsolePacketTypeRpcRequest for statements sent as batches, and
    /// it defaults to false.
    /// </summary>
    [JsonDocumentation("Whether complete TDS messages of packet type SqlBatch, the SQL batches of a client, are written to the console.", AvailableSince = "25.0")]
    [JsonPropertyName("ConsolePacketTypeSqlBatch")]
    [ConfigurationKeyName("ConsolePacketTypeSqlBatch")]
    public bool ConsolePacketTypeSqlBatch { get; set; }

    /// <summary>
    /// Whole log-on requests; setting it leaves TracePacketTypeLogin7 unchanged, as each
    /// destination has its own switch.
    /// </summary>
    [JsonDocumentation("Whether complete TDS messages of packet type Login7, the log-on requests of a client, are written to the console.", AvailableSince = "25.0")]
    [JsonPropertyName("ConsolePacketTypeLogin7")]
    [ConfigurationKeyName("ConsolePacketTypeLogin7")]
    public bool ConsolePacketTypeLogin7 { get; set; }

    /// <summary>
    /// It is kept apart from Login7 and FedAuthToken, so each way of authenticating has its own
    /// switch.
    /// </summary>
    [JsonDocumentation("Whether complete TDS messages of packet type SSPI, for integrated Windows authentication, are written to the console.", AvailableSince = "25.0")]
    [JsonPropertyName("ConsolePacketTypeSSPI")]
    [ConfigurationKeyName("ConsolePacketTypeSSPI")]
    public bool ConsolePacketTypeSSPI { get; set; }

    /// <summary>
    /// The TLS handshake steps are text lines under ConsoleText, not under this switch for PreLogin
    /// messages.
    /// </summary>
    [JsonDocumentation("Whether complete TDS messages of packet type PreLogin, which precede the log-on and negotiate encryption, are written to the console.", AvailableSince = "25.0")]
    [JsonPropertyName("ConsolePacketTypePreLogin")]
    [ConfigurationKeyName("ConsolePacketTypePreLogin")]
    public bool ConsolePacketTypePreLogin { get; set; }

    /// <summary>
    /// This is the third authentication-related packet switch, next to Login7 and SSPI, and its
    /// counterpart is TracePacketTypeFedAuthToken.
    /// </summary>
    [JsonDocumentation("Whether complete TDS messages of packet type FedAuthToken, the tokens of federated authentication, are written to the console.", AvailableSince = "25.0")]
    [JsonPropertyName("ConsolePacketTypeFedAuthToken")]
    [ConfigurationKeyName("ConsolePacketTypeFedAuthToken")]
    public bool ConsolePacketTypeFedAuthToken { get; set; }

    /// <summary>
    /// Its counterpart for the Draritix trace is TracePacketTypeTransactionManager, and it defaults
    /// to false.
    /// </summary>
    [JsonDocumentation("Whether complete TDS messages of packet type TransactionManager, the transaction manager requests of a client, are written to the console.", AvailableSince = "25.0")]
    [JsonPropertyName("ConsolePacketTypeTransactionManager")]
    [ConfigurationKeyName("ConsolePacketTypeTransactionManager")]
    public bool ConsolePacketTypeTransactionManager { get; set; }

    /// <summary>
    /// It defaults to false, so a cancel message appears on the console only when this is set.
    /// </summary>
    [JsonDocumentation("Whether complete TDS messages of packet type Attention, with which a client cancels a running request, are written to the console.", AvailableSince = "25.0")]
    [JsonPropertyName("ConsolePacketTypeAttention")]
    [ConfigurationKeyName("ConsolePacketTypeAttention")]
    public bool ConsolePacketTypeAttention { get; set; }

    /// <summary>
    /// This is the last console packet type switch. The Trace switches below list the same eleven
    /// types in a different order, so pair them by name, not by position.
    /// </summary>
    [JsonDocumentation("Whether complete TDS messages of packet type BulkLoad, the bulk load data of a client, are written to the console.", AvailableSince = "25.0")]
    [JsonPropertyName("ConsolePacketTypeBulkLoad")]
    [ConfigurationKeyName("ConsolePacketTypeBulkLoad")]
    public bool ConsolePacketTypeBulkLoad { get; set; }

    /// <summary>
    /// This is the counterpart of ConsoleText. The six category switches for the trace follow in
    /// the same order as those for the console.
    /// </summary>
    [JsonDocumentation("Whether a line is written to the Draritix trace for each text line of the TDS trace.", AvailableSince = "25.0")]
    [JsonPropertyName("TraceText")]
    [ConfigurationKeyName("TraceText")]
    public bool TraceText { get; set; }

    /// <summary>
    /// It starts true like ConsoleError, and these two are the only switches on by default, so
    /// errors are enabled for both destinations without any configuration.
    /// </summary>
    [JsonDocumentation("Whether a line is written to the Draritix trace for each error in the TDS traffic.", Default=true, AvailableSince = "25.0")]
    [JsonPropertyName("TraceError")]
    [ConfigurationKeyName("TraceError")]
    public bool TraceError { get; set; } = true;

    /// <summary>
    /// Trace counterpart of ConsoleProtocol, default false.
    /// </summary>
    [JsonDocumentation("Whether a line is written to the Draritix trace for each protocol token of the TDS traffic.", AvailableSince = "25.0")]
    [JsonPropertyName("TraceProtocol")]
    [ConfigurationKeyName("TraceProtocol")]
    public bool TraceProtocol { get; set; }

    /// <summary>
    /// It is independent of ConsoleRowData, so row data can go to the trace while the console stays
    /// quiet, or the other way round.
    /// </summary>
    [JsonDocumentation("Whether a line is written to the Draritix trace for each row sent to the client.", AvailableSince = "25.0")]
    [JsonPropertyName("TraceRowData")]
    [ConfigurationKeyName("TraceRowData")]
    public bool TraceRowData { get; set; }

    /// <summary>
    /// This is the trace counterpart of ConsoleRowMetadata and is separate from TraceRowData.
    /// </summary>
    [JsonDocumentation("Whether a line is written to the Draritix trace for the column metadata of each result set sent to the client.", AvailableSince = "25.0")]
    [JsonPropertyName("TraceRowMetadata")]
    [ConfigurationKeyName("TraceRowMetadata")]
    public bool TraceRowMetadata { get; set; }

    /// <summary>
    /// This is the counterpart of ConsoleWire. Complete messages fall to the eleven TracePacketType
    /// switches below, not to this one.
    /// </summary>
    [JsonDocumentation("Whether a line is written to the Draritix trace for each block of raw bytes sent and received; complete TDS messages are governed by the settings per packet type instead.", AvailableSince = "25.0")]
    [JsonPropertyName("TraceWire")]
    [ConfigurationKeyName("TraceWire")]
    public bool TraceWire { get; set; }

    /// <summary>
    /// This is the catch-all like ConsolePacketTypeUnknown, for packet types other than the ten
    /// named below.
    /// </summary>
    [JsonDocumentation("Whether a line is written to the Draritix trace for each complete TDS message of an unknown packet type.", AvailableSince = "25.0")]
    [JsonPropertyName("TracePacketTypeUnknown")]
    [ConfigurationKeyName("TracePacketTypeUnknown")]
    public bool TracePacketTypeUnknown { get; set; }

    /// <summary>
    /// This is the first named trace packet type and covers the answers of the server. It pairs
    /// with ConsolePacketTypeTabularResult.
    /// </summary>
    [JsonDocumentation("Whether a line is written to the Draritix trace for each complete TDS message of packet type TabularResult, the answers of the server.", AvailableSince = "25.0")]
    [JsonPropertyName("TracePacketTypeTabularResult")]
    [ConfigurationKeyName("TracePacketTypeTabularResult")]
    public bool TracePacketTypeTabularResult { get; set; }

    /// <summary>
    /// Trace counterpart of ConsolePacketTypeRpcRequest, independent of TracePacketTypeSqlBatch.
    /// </summary>
    [JsonDocumentation("Whether a line is written to the Draritix trace for each complete TDS message of packet type RpcRequest, the remote procedure calls of a client.", AvailableSince = "25.0")]
    [JsonPropertyName("TracePacketTypeRpcRequest")]
    [ConfigurationKeyName("TracePacketTypeRpcRequest")]
    public bool TracePacketTypeRpcRequest { get; set; }

    /// <summary>
    /// Trace counterpart of ConsolePacketTypeSqlBatch, default false.
    /// </summary>
    [JsonDocumentation("Whether a line is written to the Draritix trace for each complete TDS message of packet type SqlBatch, the SQL batches of a client.", AvailableSince = "25.0")]
    [JsonPropertyName("TracePacketTypeSqlBatch")]
    [ConfigurationKeyName("TracePacketTypeSqlBatch")]
    public bool TracePacketTypeSqlBatch { get; set; }

    /// <summary>
    /// Trace counterpart of ConsolePacketTypeFedAuthToken, one of three authentication-related
    /// trace switches with SSPI and Login7.
    /// </summary>
    [JsonDocumentation("Whether a line is written to the Draritix trace for each complete TDS message of packet type FedAuthToken, the tokens of federated authentication.", AvailableSince = "25.0")]
    [JsonPropertyName("TracePacketTypeFedAuthToken")]
    [ConfigurationKeyName("TracePacketTypeFedAuthToken")]
    public bool TracePacketTypeFedAuthToken { get; set; }

    /// <summary>
    /// Trace counterpart of ConsolePacketTypeBulkLoad, set independently of it.
    /// </summary>
    [JsonDocumentation("Whether a line is written to the Draritix trace for each complete TDS message of packet type BulkLoad, the bulk load data of a client.", AvailableSince = "25.0")]
    [JsonPropertyName("TracePacketTypeBulkLoad")]
    [ConfigurationKeyName("TracePacketTypeBulkLoad")]
    public bool TracePacketTypeBulkLoad { get; set; }

    /// <summary>
    /// It defaults to false, so cancel messages reach the Draritix trace only when this is set,
    /// whatever ConsolePacketTypeAttention holds.
    /// </summary>
    [JsonDocumentation("Whether a line is written to the Draritix trace for each complete TDS message of packet type Attention, with which a client cancels a running request.", AvailableSince = "25.0")]
    [JsonPropertyName("TracePacketTypeAttention")]
    [ConfigurationKeyName("TracePacketTypeAttention")]
    public bool TracePacketTypeAttention { get; set; }

    /// <summary>
    /// Trace counterpart of ConsolePacketTypeSSPI, default false.
    /// </summary>
    [JsonDocumentation("Whether a line is written to the Draritix trace for each complete TDS message of packet type SSPI, for integrated Windows authentication.", AvailableSince = "25.0")]
    [JsonPropertyName("TracePacketTypeSSPI")]
    [ConfigurationKeyName("TracePacketTypeSSPI")]
    public bool TracePacketTypeSSPI { get; set; }

    /// <summary>
    /// Like ConsolePacketTypeLogin7, this writes whole log-on requests into the Draritix trace.
    /// </summary>
    [JsonDocumentation("Whether a line is written to the Draritix trace for each complete TDS message of packet type Login7, the log-on requests of a client.", AvailableSince = "25.0")]
    [JsonPropertyName("TracePacketTypeLogin7")]
    [ConfigurationKeyName("TracePacketTypeLogin7")]
    public bool TracePacketTypeLogin7 { get; set; }

    /// <summary>
    /// Trace counterpart of ConsolePacketTypeTransactionManager, default false.
    /// </summary>
    [JsonDocumentation("Whether a line is written to the Draritix trace for each complete TDS message of packet type TransactionManager, the transaction manager requests of a client.", AvailableSince = "25.0")]
    [JsonPropertyName("TracePacketTypeTransactionManager")]
    [ConfigurationKeyName("TracePacketTypeTransactionManager")]
    public bool TracePacketTypeTransactionManager { get; set; }

    /// <summary>
    /// This is the last trace packet type switch and the counterpart of ConsolePacketTypePreLogin.
    /// TLS handshake steps are governed by TraceText instead.
    /// </summary>
    [JsonDocumentation("Whether a line is written to the Draritix trace for each complete TDS message of packet type PreLogin, which precedes the log-on and negotiates encryption.", AvailableSince = "25.0")]
    [JsonPropertyName("TracePacketTypePreLogin")]
    [ConfigurationKeyName("TracePacketTypePreLogin")]
    public bool TracePacketTypePreLogin { get; set; }
}
