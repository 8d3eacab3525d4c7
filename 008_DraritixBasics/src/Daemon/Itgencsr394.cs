using System;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using System.Text.Json.Serialization;

namespace Draritix.Basics.Daemon;

/// <summary>
/// Message for server daemons.
/// </summary>
[JsonDocumentation(
    "Payload of an itgencsr394 daemon task: a password-reset notification for a user, with up to ten positional message parameters.",
    Title = "Itgencsr394",
    AvailableSince = "25.0"
)]
public class Itgencsr394 : IJsonEnvelopeTag
{
    /// <summary>
    /// Set from the type at construction. The property has no setter, so a deserialized object
    /// keeps this value whatever the incoming JSON holds.
    /// </summary>
    private readonly string _metadataType = typeof(Itgencsr394).FullName;

    /// <summary>
    /// Metadata type name.
    /// </summary>
    [JsonDocumentation(
        "Full name of the .NET type of this object, Draritix.Basics.Daemon.Itgencsr394, which tells a reader what shape the JSON has.",
        Example = "Draritix.Basics.Daemon.Itgencsr394",
        AvailableSince = "25.0"
    )]
    [System.Text.Json.Serialization.JsonPropertyName("MetadataType")]
    [Newtonsoft.Json.JsonProperty("MetadataType")]
    public string MetadataType
    {
        // Read-only, so it is written out on serialization but not taken from the input.
        get { return _metadataType; }
    }

    /// <summary>
    /// Email address of the user.
    /// </summary>
    [JsonDocumentation(
        "Email address of the user the password reset concerns.",
        Example = "user@example.com", AvailableSince = "25.0"
    )]
    [System.Text.Json.Serialization.JsonPropertyName("userEmailAddress")]
    [Newtonsoft.Json.JsonProperty("userEmailAddress")]
    public string UserEmailAddress { get; set; }

    /// <summary>
    /// Connection pool identity of the user.
    /// </summary>
    [JsonDocumentation(
        "Identifier of the connection pool identity of the user.",
        AvailableSince = "25.0"
    )]
    [System.Text.Json.Serialization.JsonPropertyName("userPoolIdentity")]
    [Newtonsoft.Json.JsonProperty("userPoolIdentity")]
    public string UserPoolIdentity { get; set; }

    /// <summary>
    /// Date and time passwords were reset in UTC.
    /// </summary>
    [JsonDocumentation(
        "Date and time (UTC) the password was reset.",
        Example = "2026-01-01T00:00:00Z", AvailableSince = "25.0"
    )]
    [System.Text.Json.Serialization.JsonPropertyName("dateResetUtc")]
    [Newtonsoft.Json.JsonProperty("dateResetUtc")]
    public DateTime? DateResetUtc { get; set; }

    /// <summary>
    /// First parameter of message.
    /// </summary>
    [JsonDocumentation(
        "First positional parameter substituted into the notification template.",
        AvailableSince = "25.0"
    )]
    [System.Text.Json.Serialization.JsonPropertyName("Parameter1")]
    [Newtonsoft.Json.JsonProperty("Parameter1")]
    public string Parameter1 { get; set; }

    /// <summary>
    /// Second parameter of message.
    /// </summary>
    [JsonDocumentation(
        "Second positional parameter substituted into the notification template.",
        AvailableSince = "25.0"
    )]
    [System.Text.Json.Serialization.JsonPropertyName("Parameter2")]
    [Newtonsoft.Json.JsonProperty("Parameter2")]
    public string Parameter2 { get; set; }

    /// <summary>
    /// Third parameter of message.
    /// </summary>
    [JsonDocumentation(
        "Third positional parameter substituted into the notification template.",
        AvailableSince = "25.0"
    )]
    [System.Text.Json.Serialization.JsonPropertyName("Parameter3")]
    [Newtonsoft.Json.JsonProperty("Parameter3")]
    public string Parameter3 { get; set; }

    /// <summary>
    /// Fourth parameter of message.
    /// </summary>
    [JsonDocumentation(
        "Fourth positional parameter substituted into the notification template.",
        AvailableSince = "25.0"
    )]
    [System.Text.Json.Serialization.JsonPropertyName("Parameter4")]
    [Newtonsoft.Json.JsonProperty("Parameter4")]
    public string Parameter4 { get; set; }

    /// <summary>
    /// Fifth parameter of message.
    /// </summary>
    [JsonDocumentation(
        "Fifth positional parameter substituted into the notification template.",
        AvailableSince = "25.0"
    )]
    [System.Text.Json.Serialization.JsonPropertyName("Parameter5")]
    [Newtonsoft.Json.JsonProperty("Parameter5")]
    public string Parameter5 { get; set; }

    /// <summary>
    /// Sixth parameter of message.
    /// </summary>
    [JsonDocumentation(
        "Sixth positional parameter substituted into the notification template.",
        AvailableSince = "25.0"
    )]
    [System.Text.Json.Serialization.JsonPropertyName("Parameter6")]
    [Newtonsoft.Json.JsonProperty("Parameter6")]
    public string Parameter6 { get; set; }

    /// <summary>
    /// Seventh parameter of message.
    /// </summary>
    [JsonDocumentation(
        "Seventh positional parameter substituted into the notification template.",
        AvailableSince = "25.0"
    )]
    [System.Text.Json.Serialization.JsonPropertyName("Parameter7")]
    [Newtonsoft.Json.JsonProperty("Parameter7")]
    public string Parameter7 { get; set; }

    /// <summary>
    /// Eight parameter of message.
    /// </summary>
    [JsonDocumentation(
        "Eighth positional parameter substituted into the notification template.",
        AvailableSince = "25.0"
    )]
    [System.Text.Json.Serialization.JsonPropertyName("Parameter8")]
    [Newtonsoft.Json.JsonProperty("Parameter8")]
    public string Parameter8 { get; set; }

    /// <summary>
    /// Nineth parameter of message.
    /// </summary>
    [JsonDocumentation(
        "Ninth positional parameter substituted into the notification template.",
        AvailableSince = "25.0"
    )]
    [System.Text.Json.Serialization.JsonPropertyName("Parameter9")]
    [Newtonsoft.Json.JsonProperty("Parameter9")]
    public string Parameter9 { get; set; }

    /// <summary>
    /// Tenth parameter of message.
    /// </summary>
    [JsonDocumentation(
        "Tenth positional parameter substituted into the notification template.",
        AvailableSince = "25.0"
    )]
    [System.Text.Json.Serialization.JsonPropertyName("Parameter10")]
    [Newtonsoft.Json.JsonProperty("Parameter10")]
    public string Parameter10 { get; set; }
}

/// <summary>
/// Message envelope for server daemons.
/// </summary>
[JsonDocumentation(
    "Envelope wrapping an itgencsr394 daemon task message with its addressee and the caller, GUI, " +
        "session and tracing context needed to route and bill it.",
    Title = "Itgencsr394 Envelope",
    AvailableSince = "25.0"
)]
public class Itgencsr394Envelope
{
    /// <summary>
    /// Metadata type name.
    /// </summary>
    [JsonDocumentation(
        "Full name of the .NET type of this object, Draritix.Basics.Daemon.Itgencsr394Envelope, " +
            "which tells a reader what shape the JSON has.",
        Example = "Draritix.Basics.Daemon.Itgencsr394Envelope", AvailableSince = "25.0"
    )]
    [System.Text.Json.Serialization.JsonPropertyName("MetadataType")]
    [Newtonsoft.Json.JsonProperty("MetadataType")]
    public string MetadataType
    {
        // Getter-only with an initializer, so it always holds the envelope's full type name, even
        // after deserialization.
        get;
    } = typeof(Itgencsr394Envelope).FullName;

    /// <summary>
    /// Empty constructor for JSON serialization.
    /// </summary>
    public Itgencsr394Envelope()
    {
        // A fresh envelope never starts with a null addressee or payload. A deserializer can still
        // set either to null if the JSON holds null.
        Addressee = new JsonAddressee();
        // Starts as an empty payload whose MetadataType is already filled in. The user fields and
        // parameters stay null until set.
        Payload = new Itgencsr394();
    }

    /// <summary>
    /// Addressee of the daemon task message.
    /// </summary>
    [JsonDocumentation(
        "Addressee the daemon task message is routed to.",
        AvailableSince = "25.0"
    )]
    [System.Text.Json.Serialization.JsonPropertyName("addressee")]
    [Newtonsoft.Json.JsonProperty("addressee")]
    public JsonAddressee Addressee { get; set; }

    /// <summary>
    /// Payload of the daemon task message.
    /// </summary>
    [JsonDocumentation(
        "Payload of the itgencsr394 daemon task.",
        AvailableSince = "25.0"
    )]
    [System.Text.Json.Serialization.JsonPropertyName("payload")]
    [Newtonsoft.Json.JsonProperty("payload")]
    public Itgencsr394 Payload { get; set; }

    /// <summary>
    /// Date message was occurred.
    /// </summary>
    [JsonDocumentation(
        "Date and time (UTC) the message occurred.",
        Example = "2026-01-01T00:00:00Z", AvailableSince = "25.0"
    )]
    [System.Text.Json.Serialization.JsonPropertyName("dateOccurredUtc")]
    [Newtonsoft.Json.JsonProperty("dateOccurredUtc")]
    public DateTime? DateOccurredUtc { get; set; }

    /// <summary>
    /// Trace ID of Elastic APM transaction.
    /// </summary>
    [JsonDocumentation(
        "Elastic APM transaction trace identifier the message belongs to.",
        AvailableSince = "25.0"
    )]
    [System.Text.Json.Serialization.JsonPropertyName("elasticApmTransactionTraceId")]
    [Newtonsoft.Json.JsonProperty("elasticApmTransactionTraceId")]
    public string ElasticApmTransactionTraceId { get; set; }

    /// <summary>
    /// ID of Elastic APM transaction.
    /// </summary>
    [JsonDocumentation(
        "Elastic APM transaction identifier the message belongs to.",
        AvailableSince = "25.0"
    )]
    [System.Text.Json.Serialization.JsonPropertyName("elasticApmTransactionId")]
    [Newtonsoft.Json.JsonProperty("elasticApmTransactionId")]
    public string ElasticApmTransactionId { get; set; }

    /// <summary>
    /// W3C traceparent of the work which created the message, so the consumer which handles it can
    /// continue the producer's distributed trace instead of starting an unrelated one. Empty when the
    /// messag's producer had no trace context.
    /// </summary>
    [JsonDocumentation(
        "W3C traceparent of the work which created this message; its handling continues that trace.",
        Example = "00-0af7651916cd43dd8448eb211c80319c-b7ad6b7169203331-01", AvailableSince = "28.0"
    )]
    [System.Text.Json.Serialization.JsonPropertyName("traceParent")]
    [Newtonsoft.Json.JsonProperty("traceParent")]
    public string TraceParent { get; set; }

    /// <summary>
    /// External networking address of GUI.
    /// </summary>
    [JsonDocumentation(
        "External IP address of the GUI.",
        Format = "ipv6", AvailableSince = "25.0"
    )]
    [System.Text.Json.Serialization.JsonPropertyName("guiIpAddressExternal")]
    [Newtonsoft.Json.JsonProperty("guiIpAddressExternal")]
    public IPAddress GuiIpAddressExternal { get; set; }

    /// <summary>
    /// External networking port of GUI.
    /// </summary>
    [JsonDocumentation(
        "External network port of the GUI.",
        AvailableSince = "25.0"
    )]
    [System.Text.Json.Serialization.JsonPropertyName("guiIpPortExternal")]
    [Newtonsoft.Json.JsonProperty("guiIpPortExternal")]
    public ushort? GuiIpPortExternal { get; set; }

    /// <summary>
    /// Draritix Installation ID (DRARETRO) identifying the script.
    /// </summary>
    [JsonDocumentation(
        "Draritix Installation ID identifying the installation that sent the message.",
        AvailableSince = "25.0"
    )]
    [System.Text.Json.Serialization.JsonPropertyName("draretro")]
    [Newtonsoft.Json.JsonProperty("draretro")]
    public string Draretro { get; set; }


    /// <summary>
    /// Draritix User ID (IUID) identifying the script.
    /// </summary>
    [JsonDocumentation(
        "Draritix User ID identifying the user that sent the message.",
        AvailableSince = "25.0"
    )]
    [System.Text.Json.Serialization.JsonPropertyName("iuid")]
    [Newtonsoft.Json.JsonProperty("iuid")]
    public string Iuid { get; set; }

    /// <summary>
    /// Draritix Website ID (IWID) identifying the script.
    /// </summary>
    [JsonDocumentation(
        "Draritix Website ID identifying the website that sent the message.",
        AvailableSince = "25.0"
    )]
    [System.Text.Json.Serialization.JsonPropertyName("iwid")]
    [Newtonsoft.Json.JsonProperty("iwid")]
    public string Iwid { get; set; }

    /// <summary>
    /// Session ID identifying the script.
    /// </summary>
    [JsonDocumentation(
        "Identifier of the session that sent the message.",
        AvailableSince = "25.0"
    )]
    [System.Text.Json.Serialization.JsonPropertyName("sessionId")]
    [Newtonsoft.Json.JsonProperty("sessionId")]
    public string SessionId { get; set; }

    /// <summary>
    /// Request ID identifying the script.
    /// </summary>
    [JsonDocumentation(
        "Identifier of the request that sent the message.",
        AvailableSince = "25.0"
    )]
    [System.Text.Json.Serialization.JsonPropertyName("requestId")]
    [Newtonsoft.Json.JsonProperty("requestId")]
    public string RequestId { get; set; }

    /// <summary>
    /// Client ID of the caller.
    /// </summary>
    [JsonDocumentation(
        "OAuth client identifier of the caller that sent the message.",
        AvailableSince = "25.0"
    )]
    [System.Text.Json.Serialization.JsonPropertyName("clientId")]
    [Newtonsoft.Json.JsonProperty("clientId")]
    public string ClientId { get; set; }

    /// <summary>
    /// Draritix Cloud pool idenitifty.
    /// </summary>
    [JsonDocumentation(
        "Identifier of the Draritix Cloud connection pool the caller used.",
        AvailableSince = "25.0"
    )]
    [System.Text.Json.Serialization.JsonPropertyName("poolIdentity")]
    [Newtonsoft.Json.JsonProperty("poolIdentity")]
    public string PoolIdentity { get; set; }

    /// <summary>
    /// Data container the message concerns.
    /// </summary>
    [JsonDocumentation(
        "Identifier of the data container the message concerns.",
        AvailableSince = "25.0"
    )]
    [System.Text.Json.Serialization.JsonPropertyName("dataContainerId")]
    [Newtonsoft.Json.JsonProperty("dataContainerId")]
    public string DataContainerId { get; set; }

    /// <summary>
    /// Routing steps thus far.
    /// </summary>
    [JsonDocumentation(
        "Routing steps the message has passed through.",
        AvailableSince = "25.0"
    )]
    [System.Text.Json.Serialization.JsonPropertyName("routingSteps")]
    [Newtonsoft.Json.JsonProperty("routingSteps")]
    public string RoutingSteps { get; set; }

    /// <summary>
    /// Last natural key processed for the task.
    /// </summary>
    [JsonDocumentation(
        "Last natural key processed for the task, used to resume after an interruption.",
        AvailableSince = "25.0"
    )]
    [System.Text.Json.Serialization.JsonPropertyName("lastNaturalKey")]
    [Newtonsoft.Json.JsonProperty("lastNaturalKey")]
    public string LastNaturalKey { get; set; }

    /// <summary>
    /// Partition code of the caller.
    /// </summary>
    [JsonDocumentation(
        "Code of the partition the message concerns.",
        AvailableSince = "25.0"
    )]
    [System.Text.Json.Serialization.JsonPropertyName("partitionCode")]
    [Newtonsoft.Json.JsonProperty("partitionCode")]
    public string PartitionCode { get; set; }

    /// <summary>
    /// Application name of the caller.
    /// </summary>
    [JsonDocumentation(
        "Name of the caller's application, without its version.",
        AvailableSince = "25.0"
    )]
    [System.Text.Json.Serialization.JsonPropertyName("applicationNameWithoutVersion")]
    [Newtonsoft.Json.JsonProperty("applicationNameWithoutVersion")]
    public string ApplicationNameWithoutVersion { get; set; }

    /// <summary>
    /// Name of the GUI module.
    /// </summary>
    [JsonDocumentation(
        "Name of the GUI module, without its version.",
        AvailableSince = "25.0"
    )]
    [System.Text.Json.Serialization.JsonPropertyName("guiModuleName")]
    [Newtonsoft.Json.JsonProperty("guiModuleName")]
    public string GuiModuleName { get; set; }

    /// <summary>
    /// Name and version of the GUI module.
    /// </summary>
    [JsonDocumentation(
        "Name and version of the GUI module that sent the message.",
        AvailableSince = "25.0"
    )]
    [System.Text.Json.Serialization.JsonPropertyName("guiModule")]
    [Newtonsoft.Json.JsonProperty("guiModule")]
    public string GuiModule { get; set; }

    /// <summary>
    /// Name of the GUI action.
    /// </summary>
    [JsonDocumentation(
        "Action the GUI was performing when the message was sent.",
        AvailableSince = "25.0"
    )]
    [System.Text.Json.Serialization.JsonPropertyName("guiAction")]
    [Newtonsoft.Json.JsonProperty("guiAction")]
    public string GuiAction { get; set; }

    /// <summary>
    /// GUI Context of the GUI.
    /// </summary>
    [JsonDocumentation(
        "Context of the GUI when the message was sent.",
        AvailableSince = "25.0"
    )]
    [System.Text.Json.Serialization.JsonPropertyName("guiContext")]
    [Newtonsoft.Json.JsonProperty("guiContext")]
    public string GuiContext { get; set; }

    /// <summary>
    /// GUI machine of the GUI.
    /// </summary>
    [JsonDocumentation(
        "Name of the machine the GUI runs on.",
        AvailableSince = "25.0"
    )]
    [System.Text.Json.Serialization.JsonPropertyName("guiMachine")]
    [Newtonsoft.Json.JsonProperty("guiMachine")]
    public string GuiMachine { get; set; }

    /// <summary>
    /// License contract code of the IISS benificiary.
    /// </summary>
    [JsonDocumentation(
        "Code of the licence contract of the caller.",
        AvailableSince = "25.0"
    )]
    [System.Text.Json.Serialization.JsonPropertyName("licenseContractCode")]
    [Newtonsoft.Json.JsonProperty("licenseContractCode")]
    public string LicenseContractCode { get; set; }

    /// <summary>
    /// License key identifier of the IISS benificiary.
    /// </summary>
    [JsonDocumentation(
        "Identifier of the licence key of the caller.",
        AvailableSince = "25.0"
    )]
    [System.Text.Json.Serialization.JsonPropertyName("licenseKeyIdentifier")]
    [Newtonsoft.Json.JsonProperty("licenseKeyIdentifier")]
    public string LicenseKeyIdentifier { get; set; }

    /// <summary>
    /// Version of the GUI module.
    /// </summary>
    [JsonDocumentation(
        "Version of the GUI module that sent the message.",
        AvailableSince = "25.0"
    )]
    [System.Text.Json.Serialization.JsonPropertyName("guiModuleVersion")]
    [Newtonsoft.Json.JsonProperty("guiModuleVersion")]
    public string GuiModuleVersion { get; set; }

    /// <summary>
    /// Unique identifier of the message.
    /// </summary>
    [JsonDocumentation(
        "Unique identifier of the message.",
        AvailableSince = "25.0"
    )]
    [System.Text.Json.Serialization.JsonPropertyName("messageUid")]
    [Newtonsoft.Json.JsonProperty("messageUid")]
    public Guid? MessageUid { get; set; }
}
