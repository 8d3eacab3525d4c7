using System;
using System.Net;
using System.Text.Json.Serialization;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Web.Core.Lists;

using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// A single logging message registered by an Draritix product: its severity, text and the full context of the caller who raised it.
/// </summary>
[ListSearchDocument(SearchDocumentColumnName)]
[JsonDocumentation("A single logging message registered by an Draritix product: its severity, text and the full context of the caller who raised it.", Title = "Logging", AvailableSince = "20.0")]
public class LoggingModel
{
    /// <summary>
    /// The list search attribute on the class reads this name, so it has to stay a compile-time
    /// constant to be used as an attribute argument. Changing the text changes which database
    /// column the list search reads as its search document.
    /// </summary>
    public const string SearchDocumentColumnName = "search_doc";

    /// <summary>
    /// Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.LoggingModel, which tells a reader what shape the JSON has.
    /// </summary>
    [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.LoggingModel, which tells a reader what shape the JSON has.", Example = "Draritix.Cloud.Shared.Models.LoggingModel", AvailableSince = "24.0")]
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(LoggingModel).FullName!;

    /// <summary>
    /// A fresh instance leaves Level, MessageCode, Text, CallerApplicationUser, PartyName and
    /// UserName null despite their non-nullable types, because the `null!` initializers only
    /// silence the compiler. Code that builds an instance directly must set these itself.
    /// MessageUid starts as Guid.Empty, and the three DateTime properties start at
    /// DateTime.MinValue.
    /// </summary>
    public LoggingModel() { }

    /// <summary>
    /// Identifier of this logging message.
    /// </summary>
    [JsonDocumentation("Identifier of this logging message.", AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("id")]
    [JsonProperty("Id")]
    [JsonPropertyName("Id")]
    public long? Id { get; set; }

    /// <summary>
    /// Unique identifier of this logging message.
    /// </summary>
    [JsonDocumentation("Unique identifier of this logging message.", Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301", AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("uid")]
    [JsonProperty("Uid")]
    [JsonPropertyName("Uid")]
    public Guid? Uid { get; set; }

    /// <summary>
    /// Unique identifier shared by every logging message that originated from the same underlying event, for grouping repeats.
    /// </summary>
    [JsonDocumentation("Unique identifier shared by every logging message that originated from the same underlying event, for grouping repeats.", Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301", AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("message_uid")]
    [JsonProperty("MessageUid")]
    [JsonPropertyName("MessageUid")]
    public Guid MessageUid { get; set; }

    /// <summary>
    /// Severity of this logging message, such as Failure, Error, Warning or Information.
    /// </summary>
    [JsonDocumentation("Severity of this logging message, such as Failure, Error, Warning or Information.", AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("lvl")]
    [JsonProperty("Level")]
    [JsonPropertyName("Level")]
    [ListSearchMode("exact")]
    public string Level { get; set; } = null!;

    /// <summary>
    /// Message code of this logging message.
    /// </summary>
    [JsonDocumentation("Message code of this logging message.", AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("message_code")]
    [JsonProperty("MessageCode")]
    [JsonPropertyName("MessageCode")]
    [ListSearchMode("prefix")]
    public string MessageCode { get; set; } = null!;

    /// <summary>
    /// Text of this logging message.
    /// </summary>
    [JsonDocumentation("Text of this logging message.", AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("txt")]
    [JsonProperty("Text")]
    [JsonPropertyName("Text")]
    [ListSearchMode("contains")]
    public string Text { get; set; } = null!;

    /// <summary>
    /// Application-level user identity of the caller that raised this logging message.
    /// </summary>
    [JsonDocumentation("Application-level user identity of the caller that raised this logging message.", AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("caller_appl_user")]
    [JsonProperty("CallerApplicationUser")]
    [JsonPropertyName("CallerApplicationUser")]
    [ListSearchMode("contains")]
    public string CallerApplicationUser { get; set; } = null!;

    /// <summary>
    /// Name of the machine running the user interface that raised this logging message.
    /// </summary>
    [JsonDocumentation("Name of the machine running the user interface that raised this logging message.", AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("gui_machine")]
    [JsonProperty("GuiMachine")]
    [JsonPropertyName("GuiMachine")]
    [ListSearchMode("prefix")]
    public string? GuiMachine { get; set; }

    /// <summary>
    /// Module of the user interface that raised this logging message. Superseded by `GuiModuleName`; kept for older callers.
    /// </summary>
    [JsonDocumentation("Module of the user interface that raised this logging message. Superseded by `GuiModuleName`; kept for older callers.", AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("gui_module")]
    [JsonProperty("GuiModule")]
    [JsonPropertyName("GuiModule")]
    [ListSearchMode("prefix")]
    public string? GuiModule { get; set; }

    /// <summary>
    /// Name of the module of the user interface that raised this logging message.
    /// </summary>
    [JsonDocumentation("Name of the module of the user interface that raised this logging message.", AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("gui_module_name")]
    [JsonProperty("GuiModuleName")]
    [JsonPropertyName("GuiModuleName")]
    [ListSearchMode("contains")]
    public string? GuiModuleName { get; set; }

    /// <summary>
    /// Version of the module of the user interface that raised this logging message.
    /// </summary>
    [JsonDocumentation("Version of the module of the user interface that raised this logging message.", AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("gui_module_version")]
    [JsonProperty("GuiModuleVersion")]
    [JsonPropertyName("GuiModuleVersion")]
    [ListSearchMode("prefix")]
    public string? GuiModuleVersion { get; set; }

    /// <summary>
    /// Contract code of the licence under which this logging message was raised.
    /// </summary>
    [JsonDocumentation("Contract code of the licence under which this logging message was raised.", AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("license_code")]
    [JsonProperty("LicenseContractCode")]
    [JsonPropertyName("LicenseContractCode")]
    [ListSearchMode("prefix")]
    public string? LicenseContractCode { get; set; }

    /// <summary>
    /// Moment (UTC) the underlying event this logging message reports on occurred.
    /// </summary>
    [JsonDocumentation("Moment (UTC) the underlying event this logging message reports on occurred.", AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("date_occurred")]
    [JsonProperty("DateOccurredUtc")]
    [JsonPropertyName("DateOccurredUtc")]
    public DateTime DateOccurredUtc { get; set; }

    /// <summary>
    /// External IP address of the user interface that raised this logging message, in IPv6 notation.
    /// </summary>
    [JsonDocumentation("External IP address of the user interface that raised this logging message, in IPv6 notation.", Example = "2001:db8::1", Format = "ipv6", AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("gui_ip_address_external")]
    [JsonProperty("GuiIpAddressExternal")]
    [JsonPropertyName("GuiIpAddressExternal")]
    public IPAddress? GuiIpV6AddressExternal { get; set; }

    /// <summary>
    /// Internal IP address of the user interface that raised this logging message, in IPv6 notation.
    /// </summary>
    [JsonDocumentation("Internal IP address of the user interface that raised this logging message, in IPv6 notation.", Example = "2001:db8::1", Format = "ipv6", AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("gui_ip_address_internal")]
    [JsonProperty("GuiIpAddressInternal")]
    [JsonPropertyName("GuiIpAddressInternal")]
    public IPAddress? GuiIpV6AddressInternal { get; set; }

    /// <summary>
    /// Natural key of the record this logging message concerns, when it concerns one.
    /// </summary>
    [JsonDocumentation("Natural key of the record this logging message concerns, when it concerns one.", AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("last_nk")]
    [JsonProperty("LastNk")]
    [JsonPropertyName("LastNk")]
    [ListSearchMode("prefix")]
    public string? LastNk { get; set; }

    /// <summary>
    /// Stack trace of the caller at the moment this logging message was raised.
    /// </summary>
    [JsonDocumentation("Stack trace of the caller at the moment this logging message was raised.", AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("caller_stack")]
    [JsonProperty("CallerStackTrace")]
    [JsonPropertyName("CallerStackTrace")]
    [ListSearchMode("none")]
    public string? CallerStackTrace { get; set; }

    /// <summary>
    /// Operating system user account running the user interface that raised this logging message.
    /// </summary>
    [JsonDocumentation("Operating system user account running the user interface that raised this logging message.", AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("gui_os_user")]
    [JsonProperty("GuiOsUser")]
    [JsonPropertyName("GuiOsUser")]
    [ListSearchMode("prefix")]
    public string? GuiOsUser { get; set; }

    /// <summary>
    /// Draritix installation identifier of the caller that raised this logging message.
    /// </summary>
    [JsonDocumentation("Draritix installation identifier of the caller that raised this logging message.", AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("draretro")]
    [JsonProperty("Draretro")]
    [JsonPropertyName("Draretro")]
    [ListSearchMode("prefix")]
    public string? Draretro { get; set; }

    /// <summary>
    /// System name of the Draritix driver in use when this logging message was raised.
    /// </summary>
    [JsonDocumentation("System name of the Draritix driver in use when this logging message was raised.", Example = "ExactOnlineRest", AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("provider_name")]
    [JsonProperty("ProviderName")]
    [JsonPropertyName("ProviderName")]
    [ListSearchMode("prefix")]
    public string? ProviderName { get; set; }

    /// <summary>
    /// Identifier of the licence key active when this logging message was raised.
    /// </summary>
    [JsonDocumentation("Identifier of the licence key active when this logging message was raised.", AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("license_key_identifier")]
    [JsonProperty("LicenseKeyIdentifier")]
    [JsonPropertyName("LicenseKeyIdentifier")]
    [ListSearchMode("prefix")]
    public string? LicenseKeyIdentifier { get; set; }

    /// <summary>
    /// OAuth client identifier active when this logging message was raised.
    /// </summary>
    [JsonDocumentation("OAuth client identifier active when this logging message was raised.", AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("client_id")]
    [JsonProperty("ClientId")]
    [JsonPropertyName("ClientId")]
    [ListSearchMode("prefix")]
    public string? ClientId { get; set; }

    /// <summary>
    /// Identifier of the request during which this logging message was raised, for correlation with the trace and the logging.
    /// </summary>
    [JsonDocumentation("Identifier of the request during which this logging message was raised, for correlation with the trace and the logging.", AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("request_id")]
    [JsonProperty("RequestId")]
    [JsonPropertyName("RequestId")]
    [ListSearchMode("prefix")]
    public string? RequestId { get; set; }

    /// <summary>
    /// W3C trace id of the work during which this logging message was raised.
    /// </summary>
    [JsonDocumentation("W3C trace id of the work during which this logging message was raised.", Example = "0af7651916cd43dd8448eb211c80319c", AvailableSince = "28.0")]
    [ObtaRelbaseColumnName("trace_id")]
    [JsonProperty("TraceId")]
    [JsonPropertyName("TraceId")]
    [ListSearchMode("prefix")]
    public string? TraceId { get; set; }

    /// <summary>
    /// Site (website or environment) this logging message was raised on.
    /// </summary>
    [JsonDocumentation("Site (website or environment) this logging message was raised on.", AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("site")]
    [JsonProperty("Site")]
    [JsonPropertyName("Site")]
    [ListSearchMode("prefix")]
    public string? Site { get; set; }

    /// <summary>
    /// Whether this logging message has been shown to the user it concerns.
    /// </summary>
    [JsonDocumentation("Whether this logging message has been shown to the user it concerns.", AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("shown_to_user_flag")]
    [JsonProperty("ShownToUser")]
    [JsonPropertyName("ShownToUser")]
    public bool ShownToUser { get; set; }

    /// <summary>
    /// Application partition this logging message was raised in.
    /// </summary>
    [JsonDocumentation("Application partition this logging message was raised in.", AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("appl_partition_c")]
    [JsonProperty("Partition")]
    [JsonPropertyName("Partition")]
    [ListSearchMode("none")]
    public string? Partition { get; set; }

    /// <summary>
    /// Billing reference active when this logging message was raised.
    /// </summary>
    [JsonDocumentation("Billing reference active when this logging message was raised.", AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("billing_reference")]
    [JsonProperty("BillingReference")]
    [JsonPropertyName("BillingReference")]
    [ListSearchMode("prefix")]
    public string? BillingReference { get; set; }

    /// <summary>
    /// Billing identifier of the licence under which this logging message was raised.
    /// </summary>
    [JsonDocumentation("Billing identifier of the licence under which this logging message was raised.", AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("billing_id")]
    [JsonProperty("BillingId")]
    [JsonPropertyName("BillingId")]
    [ListSearchMode("prefix")]
    public string? BillingId { get; set; }

    /// <summary>
    /// Pool identity active when this logging message was raised.
    /// </summary>
    [JsonDocumentation("Pool identity active when this logging message was raised.", AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("pool_identity")]
    [JsonProperty("PoolIdentity")]
    [JsonPropertyName("PoolIdentity")]
    [ListSearchMode("prefix")]
    public string? PoolIdentity { get; set; }

    /// <summary>
    /// .NET managed thread identifier of the caller that raised this logging message.
    /// </summary>
    [JsonDocumentation(".NET managed thread identifier of the caller that raised this logging message.", AvailableSince = "23.0")]
    [ObtaRelbaseColumnName("managed_thread_id")]
    [JsonProperty("ManagedThreadId")]
    [JsonPropertyName("ManagedThreadId")]
    public int? ManagedThreadId { get; set; }

    /// <summary>
    /// .NET task identifier of the caller that raised this logging message.
    /// </summary>
    [JsonDocumentation(".NET task identifier of the caller that raised this logging message.", AvailableSince = "23.0")]
    [ObtaRelbaseColumnName("task_id")]
    [JsonProperty("TaskId")]
    [JsonPropertyName("TaskId")]
    public int? TaskId { get; set; }

    /// <summary>
    /// Name of the party (organisation) this logging message concerns.
    /// </summary>
    [JsonDocumentation("Name of the party (organisation) this logging message concerns.", AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("pty_name")]
    [JsonProperty("PartyName")]
    [JsonPropertyName("PartyName")]
    [ListSearchMode("none")]
    public string PartyName { get; set; } = null!;

    /// <summary>
    /// Identifier of the party (organisation) this logging message concerns.
    /// </summary>
    [JsonDocumentation("Identifier of the party (organisation) this logging message concerns.", AvailableSince = "20.0")]
    [ObtaRelbaseColumnName("pty_id")]
    [JsonProperty("PartyId")]
    [JsonPropertyName("PartyId")]
    public long? PartyId { get; set; }

    /// <summary>
    /// Roles activated for the caller when this logging message was raised.
    /// </summary>
    [JsonDocumentation("Roles activated for the caller when this logging message was raised.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("activated_roles")]
    [JsonProperty("ActivatedRoles")]
    [JsonPropertyName("ActivatedRoles")]
    [ListSearchMode("none")]
    public string? ActivatedRoles { get; set; }

    /// <summary>
    /// Session action (Oracle CLIENT_INFO action) of the caller that raised this logging message.
    /// </summary>
    [JsonDocumentation("Session action (Oracle CLIENT_INFO action) of the caller that raised this logging message.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("caller_action")]
    [JsonProperty("CallerAction")]
    [JsonPropertyName("CallerAction")]
    [ListSearchMode("none")]
    public string? CallerAction { get; set; }

    /// <summary>
    /// Oracle audit session identifier (AUDSID) of the caller that raised this logging message.
    /// </summary>
    [JsonDocumentation("Oracle audit session identifier (AUDSID) of the caller that raised this logging message.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("caller_audsid")]
    [JsonProperty("CallerAudsid")]
    [JsonPropertyName("CallerAudsid")]
    public long? CallerAudsid { get; set; }

    /// <summary>
    /// Character set of the client that raised this logging message.
    /// </summary>
    [JsonDocumentation("Character set of the client that raised this logging message.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("caller_client_charset")]
    [JsonProperty("CallerClientCharset")]
    [JsonPropertyName("CallerClientCharset")]
    [ListSearchMode("none")]
    public string? CallerClientCharset { get; set; }

    /// <summary>
    /// Driver name of the client that raised this logging message.
    /// </summary>
    [JsonDocumentation("Driver name of the client that raised this logging message.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("caller_client_driver")]
    [JsonProperty("CallerClientDriver")]
    [JsonPropertyName("CallerClientDriver")]
    [ListSearchMode("none")]
    public string? CallerClientDriver { get; set; }

    /// <summary>
    /// Session client identifier (Oracle CLIENT_IDENTIFIER) of the caller that raised this logging message.
    /// </summary>
    [JsonDocumentation("Session client identifier (Oracle CLIENT_IDENTIFIER) of the caller that raised this logging message.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("caller_client_identifier")]
    [JsonProperty("CallerClientIdentifier")]
    [JsonPropertyName("CallerClientIdentifier")]
    [ListSearchMode("none")]
    public string? CallerClientIdentifier { get; set; }

    /// <summary>
    /// Free-form client info (Oracle CLIENT_INFO) of the caller that raised this logging message.
    /// </summary>
    [JsonDocumentation("Free-form client info (Oracle CLIENT_INFO) of the caller that raised this logging message.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("caller_client_info")]
    [JsonProperty("CallerClientInfo")]
    [JsonPropertyName("CallerClientInfo")]
    [ListSearchMode("none")]
    public string? CallerClientInfo { get; set; }

    /// <summary>
    /// Version of the client that raised this logging message.
    /// </summary>
    [JsonDocumentation("Version of the client that raised this logging message.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("caller_client_version")]
    [JsonProperty("CallerClientVersion")]
    [JsonPropertyName("CallerClientVersion")]
    [ListSearchMode("none")]
    public string? CallerClientVersion { get; set; }

    /// <summary>
    /// Context in which the caller raised this logging message.
    /// </summary>
    [JsonDocumentation("Context in which the caller raised this logging message.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("caller_context")]
    [JsonProperty("CallerContext")]
    [JsonPropertyName("CallerContext")]
    [ListSearchMode("none")]
    public string? CallerContext { get; set; }

    /// <summary>
    /// Database the caller was connected to when this logging message was raised.
    /// </summary>
    [JsonDocumentation("Database the caller was connected to when this logging message was raised.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("caller_database")]
    [JsonProperty("CallerDatabase")]
    [JsonPropertyName("CallerDatabase")]
    [ListSearchMode("none")]
    public string? CallerDatabase { get; set; }

    /// <summary>
    /// Event the caller was processing when this logging message was raised.
    /// </summary>
    [JsonDocumentation("Event the caller was processing when this logging message was raised.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("caller_event")]
    [JsonProperty("CallerEvent")]
    [JsonPropertyName("CallerEvent")]
    [ListSearchMode("none")]
    public string? CallerEvent { get; set; }

    /// <summary>
    /// Language of the caller that raised this logging message.
    /// </summary>
    [JsonDocumentation("Language of the caller that raised this logging message.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("caller_language")]
    [JsonProperty("CallerLanguage")]
    [JsonPropertyName("CallerLanguage")]
    [ListSearchMode("none")]
    public string? CallerLanguage { get; set; }

    /// <summary>
    /// Moment the caller's session logged on, as reported by the caller.
    /// </summary>
    [JsonDocumentation("Moment the caller's session logged on, as reported by the caller.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("caller_logon_time")]
    [JsonProperty("CallerLogonTime")]
    [JsonPropertyName("CallerLogonTime")]
    public DateTime? CallerLogonTime { get; set; }

    /// <summary>
    /// Name of the machine the caller connected from.
    /// </summary>
    [JsonDocumentation("Name of the machine the caller connected from.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("caller_machine")]
    [JsonProperty("CallerMachine")]
    [JsonPropertyName("CallerMachine")]
    [ListSearchMode("none")]
    public string? CallerMachine { get; set; }

    /// <summary>
    /// Session module (Oracle CLIENT_INFO module) of the caller that raised this logging message.
    /// </summary>
    [JsonDocumentation("Session module (Oracle CLIENT_INFO module) of the caller that raised this logging message.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("caller_module")]
    [JsonProperty("CallerModule")]
    [JsonPropertyName("CallerModule")]
    [ListSearchMode("none")]
    public string? CallerModule { get; set; }

    /// <summary>
    /// Operating system user account of the caller that raised this logging message.
    /// </summary>
    [JsonDocumentation("Operating system user account of the caller that raised this logging message.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("caller_os_user")]
    [JsonProperty("CallerOsUser")]
    [JsonPropertyName("CallerOsUser")]
    [ListSearchMode("none")]
    public string? CallerOsUser { get; set; }

    /// <summary>
    /// Port number the caller connected from.
    /// </summary>
    [JsonDocumentation("Port number the caller connected from.", Example = "51823", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("caller_port")]
    [JsonProperty("CallerPort")]
    [JsonPropertyName("CallerPort")]
    public int? CallerPort { get; set; }

    /// <summary>
    /// Operating system process identifier of the caller that raised this logging message.
    /// </summary>
    [JsonDocumentation("Operating system process identifier of the caller that raised this logging message.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("caller_process")]
    [JsonProperty("CallerProcess")]
    [JsonPropertyName("CallerProcess")]
    [ListSearchMode("none")]
    public string? CallerProcess { get; set; }

    /// <summary>
    /// Name of the program of the caller that raised this logging message.
    /// </summary>
    [JsonDocumentation("Name of the program of the caller that raised this logging message.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("caller_program")]
    [JsonProperty("CallerProgram")]
    [JsonPropertyName("CallerProgram")]
    [ListSearchMode("none")]
    public string? CallerProgram { get; set; }

    /// <summary>
    /// Oracle session identifier (SID) of the caller that raised this logging message.
    /// </summary>
    [JsonDocumentation("Oracle session identifier (SID) of the caller that raised this logging message.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("caller_sid")]
    [JsonProperty("CallerSid")]
    [JsonPropertyName("CallerSid")]
    public long? CallerSid { get; set; }

    /// <summary>
    /// Database user of the caller that raised this logging message.
    /// </summary>
    [JsonDocumentation("Database user of the caller that raised this logging message.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("caller_user")]
    [JsonProperty("CallerUser")]
    [JsonPropertyName("CallerUser")]
    [ListSearchMode("none")]
    public string? CallerUser { get; set; }

    /// <summary>
    /// Name of the executable that raised this logging message.
    /// </summary>
    [JsonDocumentation("Name of the executable that raised this logging message.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("executable_name")]
    [JsonProperty("ExecutableName")]
    [JsonPropertyName("ExecutableName")]
    [ListSearchMode("none")]
    public string? ExecutableName { get; set; }

    /// <summary>
    /// Action being performed in the user interface when this logging message was raised.
    /// </summary>
    [JsonDocumentation("Action being performed in the user interface when this logging message was raised.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("gui_action")]
    [JsonProperty("GuiAction")]
    [JsonPropertyName("GuiAction")]
    [ListSearchMode("none")]
    public string? GuiAction { get; set; }

    /// <summary>
    /// Context of the user interface when this logging message was raised.
    /// </summary>
    [JsonDocumentation("Context of the user interface when this logging message was raised.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("gui_context")]
    [JsonProperty("GuiContext")]
    [JsonPropertyName("GuiContext")]
    [ListSearchMode("none")]
    public string? GuiContext { get; set; }

    /// <summary>
    /// External IP address of the last network hop that sent the event this logging message reports on.
    /// </summary>
    [JsonDocumentation("External IP address of the last network hop that sent the event this logging message reports on.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("ip_address_external_sender")]
    [JsonProperty("IpAddressExternalSender")]
    [JsonPropertyName("IpAddressExternalSender")]
    [ListSearchMode("prefix")]
    public string? IpAddressExternalSender { get; set; }

    /// <summary>
    /// Fully qualified name of the machine that raised this logging message.
    /// </summary>
    [JsonDocumentation("Fully qualified name of the machine that raised this logging message.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("machine_name_full")]
    [JsonProperty("FullMachineName")]
    [JsonPropertyName("FullMachineName")]
    [ListSearchMode("none")]
    public string? FullMachineName { get; set; }

    /// <summary>
    /// Operating system process identifier of the caller that raised this logging message.
    /// </summary>
    [JsonDocumentation("Operating system process identifier of the caller that raised this logging message.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("process_id")]
    [JsonProperty("ProcessId")]
    [JsonPropertyName("ProcessId")]
    public long? ProcessId { get; set; }

    /// <summary>
    /// Identifier of the session that raised this logging message.
    /// </summary>
    [JsonDocumentation("Identifier of the session that raised this logging message.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("session_id")]
    [JsonProperty("SessionId")]
    [JsonPropertyName("SessionId")]
    [ListSearchMode("prefix")]
    public string? SessionId { get; set; }

    /// <summary>
    /// Parameters bound to the SQL statement running when this logging message was raised.
    /// </summary>
    [JsonDocumentation("Parameters bound to the SQL statement running when this logging message was raised.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("sql_parameters")]
    [JsonProperty("SqlParameters")]
    [JsonPropertyName("SqlParameters")]
    [ListSearchMode("none")]
    public string? SqlParameters { get; set; }

    /// <summary>
    /// SQL statement running when this logging message was raised.
    /// </summary>
    [JsonDocumentation("SQL statement running when this logging message was raised.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("sql_statement")]
    [JsonProperty("SqlStatement")]
    [JsonPropertyName("SqlStatement")]
    [ListSearchMode("none")]
    public string? SqlStatement { get; set; }

    /// <summary>
    /// Name of the user that raised this logging message.
    /// </summary>
    [JsonDocumentation("Name of the user that raised this logging message.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("user_name")]
    [JsonProperty("UserName")]
    [JsonPropertyName("UserName")]
    [ListSearchMode("contains")]
    public string UserName { get; set; } = null!;

    /// <summary>
    /// Title of the window active in the user interface when this logging message was raised.
    /// </summary>
    [JsonDocumentation("Title of the window active in the user interface when this logging message was raised.", AvailableSince = "25.0")]
    [ObtaRelbaseColumnName("window_title")]
    [JsonProperty("WindowTitle")]
    [JsonPropertyName("WindowTitle")]
    [ListSearchMode("none")]
    public string? WindowTitle { get; set; }

    /// <summary>
    /// Moment (UTC) this logging message was created.
    /// </summary>
    [JsonDocumentation("Moment (UTC) this logging message was created.", AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("date_created")]
    [JsonProperty("DateCreatedUtc")]
    [JsonPropertyName("DateCreatedUtc")]
    public DateTime DateCreatedUtc { get; set; }

    /// <summary>
    /// Moment (UTC) this logging message was last modified.
    /// </summary>
    [JsonDocumentation("Moment (UTC) this logging message was last modified.", AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("date_modified")]
    [JsonProperty("DateModifiedUtc")]
    [JsonPropertyName("DateModifiedUtc")]
    public DateTime DateModifiedUtc { get; set; }

    /// <summary>
    /// Whether one or more fields of this logging message were masked because they carry sensitive data.
    /// </summary>
    [JsonDocumentation("Whether one or more fields of this logging message were masked because they carry sensitive data.", AvailableSince = "22.0")]
    [ObtaRelbaseColumnName("has_hidden_fields_flag")]
    [JsonProperty("HideSensitiveData")]
    [JsonPropertyName("HideSensitiveData")]
    public bool HideSensitiveData { get; set; }

    /// <summary>
    /// Display label combining the identifier, message code, party, licence contract and billing references of this logging message. Not part of the JSON contract; kept for the application's own use.
    /// </summary>
    [JsonDocumentation("Display label combining the identifier, message code, party, licence contract and billing references of this logging message. Not part of the JSON contract; kept for the application's own use.", AvailableSince = "22.0")]
    [Newtonsoft.Json.JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public string Label
    {
        // The label is rebuilt on every read and never cached, so it always reflects the current
        // property values. Both JsonIgnore attributes keep it out of the JSON written by
        // Newtonsoft.Json and System.Text.Json, and neither library reads it back. With no
        // getter-only setter and no database column attribute, it exists only in memory.
        get
        {
            // 128 is only the starting capacity. The builder grows when the parts are longer, so
            // long party names or references are never cut off.
            System.Text.StringBuilder sb = new(128);

            // Id is a long?, and StringBuilder has no overload for a nullable long, so this call
            // boxes the value. When Id is null, nothing is appended and the label starts with ":
            // ".
            sb.Append(Id);
            // The separator is always written, even when Id is null. It keeps the message code at
            // a fixed position after the colon.
            sb.Append(": ");
            // A null string appends nothing rather than throwing. The label stays readable even on
            // an instance whose non-nullable strings were never set.
            sb.Append(MessageCode);
            // Every separator is written whether or not the part after it is empty. This keeps the
            // order of the parts fixed, but it means a missing part leaves doubled or trailing
            // spaces. For example, Id 42, MessageCode "BVX-001", PartyName "Acme" and the other
            // three null give "42: BVX-001 Acme" followed by three spaces.
            sb.Append(' ');
            // PartyName is declared non-nullable but can still be null on an instance that was
            // never filled. In that case the label shows two spaces in a row between the code and
            // the licence code.
            sb.Append(PartyName);
            sb.Append(' ');
            // LicenseContractCode is nullable. When it is missing, only the surrounding spaces
            // remain.
            sb.Append(LicenseContractCode);
            sb.Append(' ');
            // BillingId comes before BillingReference here, which is the reverse of the order in
            // the summary text. Anything that splits the label on spaces depends on this order and
            // on the empty slots that null parts leave.
            sb.Append(BillingId);
            sb.Append(' ');
            // BillingReference is the last part, so no separator follows it. When it is null, the
            // label ends in the space written before it.
            sb.Append(BillingReference);

            // The result is never null. With every part missing, it is ":" followed by five
            // spaces.
            return sb.ToString();
        }
    }
}
