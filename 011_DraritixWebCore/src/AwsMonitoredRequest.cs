/*
 * Turns one centralized monitoring request into a flat record for AWS CloudWatch logs. Its public
 * properties are serialized through either Newtonsoft.Json or System.Text.Json, under the key
 * names given in their attributes. The static factory FromCentralizedMonitoringRequest builds each
 * instance: it rejects a null request, picks the first and last entries of the request's phase
 * collection, and derives one throttle figure. It then copies everything into a new object in a
 * single object initializer. Most values come from the MonitoredRequest, while caller identity,
 * GUI context, party and external request ID come from the ExecutionOptions. No state is kept
 * between calls, and each call returns a fresh object.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Web.Core.CentralizedMonitoring;
using System;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text.Json.Serialization;
using Newtonsoft.Json;

namespace Draritix.Web.Core;

/// <summary>
/// Object describing a monitored request converted to the format usable to written to AWS CloudWatch logs.
/// </summary>
[JsonDocumentation(
    "A monitored request, converted to the format written to AWS CloudWatch logs: its timing, size, outcome and request/licence/GUI context, plus the first and last phase of its execution.",
    AvailableSince = "23.0",
    Title          = "Aws Monitored Request")]
public class AwsMonitoredRequest
{
    #region Metadata

    /// <summary>
    /// Get-only and initialized from typeof(...).FullName, so every instance writes the same
    /// constant string and no initializer can change it. The Newtonsoft and System.Text.Json
    /// attributes carry identical names on this and every other property, so either serializer
    /// emits the same keys.
    /// </summary>
    [JsonDocumentation("Full name of the .NET type of this object, Draritix.Web.Core.AwsMonitoredRequest, which tells a reader what shape the JSON has.",
        AvailableSince = "24.0",
        Example        = "Draritix.Web.Core.AwsMonitoredRequest")]
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(AwsMonitoredRequest).FullName;

    #endregion

    #region ORDERED_AS_IN_AWS_LOG

    #region Performance and statistics
    
    /// <summary>
    /// Marked required with an init accessor, so the compiler rejects any object initializer that
    /// omits it, and it cannot change after construction. The factory fills it from the monitored
    /// request's own RequestId.
    /// </summary>
    [JsonDocumentation("Request ID.",
        AvailableSince = "23.0")]
    [JsonProperty("RequestId")]
    [JsonPropertyName("RequestId")]
    public required string RequestId { get; init; }

    /// <summary>
    /// Init-only, so it is fixed once the object is built. It is copied as-is from the monitored
    /// request, and a request without a trace id leaves it null.
    /// </summary>
    [JsonDocumentation("W3C trace id of the request, shared by every product the request passed through.",
        AvailableSince = "28.0",
        Example        = "0af7651916cd43dd8448eb211c80319c")]
    [JsonProperty("TraceId")]
    [JsonPropertyName("TraceId")]
    public string? TraceId { get; init; }

    /// <summary>
    /// Copied unchanged from the monitored request, so whatever address family the request recorded
    /// is what gets logged. The Format value only affects the generated documentation.
    /// </summary>
    [JsonDocumentation("Remote IP address in IPv6-format.",
        AvailableSince = "23.0",
        Format         = "ipv6")]
    [JsonProperty("IpV6Address")]
    [JsonPropertyName("IpV6Address")]
    public IPAddress? IpV6Address { get; set; }

    /// <summary>
    /// A ushort, so any port stored here lies in the range 0 to 65535. It stays null when the
    /// monitored request has no port.
    /// </summary>
    [JsonDocumentation("Remote IP port in IPv6-format.",
        AvailableSince = "25.0")]
    [JsonProperty("IpV6Port")]
    [JsonPropertyName("IpV6Port")]
    public ushort? IpV6Port { get; set; }

    /// <summary>
    /// Not read from a request header: the factory assigns executionOptions.CallerClientIdentifier,
    /// so the value reflects how the caller identified itself to the execution options.
    /// </summary>
    [JsonDocumentation("HTTP user agent.",
        AvailableSince = "26.0")]
    [JsonProperty("UserAgent")]
    [JsonPropertyName("UserAgent")]
    public string UserAgent { get; set; }

    /// <summary>
    /// The JSON key is LocalIpAddress, not the property name, so log queries must use that key.
    /// </summary>
    [JsonDocumentation("Local IP address.",
        AvailableSince = "23.0",
        Format         = "ipv6")]
    [JsonProperty("LocalIpAddress")]
    [JsonPropertyName("LocalIpAddress")]
    public IPAddress? LocalIpV6Address { get; set; }

    /// <summary>
    /// Stored as text exactly as the monitored request reports it, with no parsing.
    /// </summary>
    [JsonDocumentation("Protocol version.",
        AvailableSince = "23.0")]
    [JsonProperty("ProtocolVersion")]
    [JsonPropertyName("ProtocolVersion")]
    public string? ProtocolVersion { get; set; }

    /// <summary>
    /// Required, so construction fails to compile without it. The factory fills it from the
    /// request's RelativePath, so it holds the path relative to the application rather than a full
    /// URL.
    /// </summary>
    [JsonDocumentation("Request path.",
        AvailableSince = "23.0")]
    [JsonProperty("Path")]
    [JsonPropertyName("Path")]
    public required string Path { get; init; }

    /// <summary>
    /// Nullable, so a request that has not produced a status yet can still be logged.
    /// </summary>
    [JsonDocumentation("Status code.",
        AvailableSince = "23.0")]
    [JsonProperty("StatusCode")]
    [JsonPropertyName("StatusCode")]
    public int? StatusCode { get; set; }

    /// <summary>
    /// Serialized under the short key ResponseLength. The value is copied from the monitored
    /// request's UncompressedResponseLengthNetwork.
    /// </summary>
    [JsonDocumentation("Written response length in network bytes.",
        AvailableSince = "23.0")]
    [JsonProperty("ResponseLength")]
    [JsonPropertyName("ResponseLength")]
    public long? UncompressedResponseLengthNetwork { get; set; }

    /// <summary>
    /// Copied directly from the monitored request. It is null when the request recorded no
    /// compressed length.
    /// </summary>
    [JsonDocumentation("Compressed request length in network bytes.",
        AvailableSince = "23.0")]
    [JsonProperty("CompressedResponseLengthNetwork")]
    [JsonPropertyName("CompressedResponseLengthNetwork")]
    public long? CompressedResponseLengthNetwork { get; set; }

    [JsonDocumentation("Written request length in network bytes.",
        AvailableSince = "24.0")]
    [JsonProperty("UncompressedResponseLengthNetwork")]
    [JsonPropertyName("UncompressedResponseLengthNetwork")]
    public long? UncompressedRequestLengthNetwork { get; set; }

    [JsonDocumentation("Compressed response length in network bytes.",
        AvailableSince = "24.0")]
    [JsonProperty("CompressedRequestLengthNetwork")]
    [JsonPropertyName("CompressedRequestLengthNetwork")]
    public long? CompressedRequestLengthNetwork { get; set; }

    /// <summary>
    /// Taken from the monitored request's User value.
    /// </summary>
    [JsonDocumentation("User name (pool identity).",
        AvailableSince = "23.0")]
    [JsonProperty("User")]
    [JsonPropertyName("User")]
    public string? User { get; set; }

    [JsonDocumentation("User email address.",
        AvailableSince = "23.0")]
    [JsonProperty("UserEmailAddress")]
    [JsonPropertyName("UserEmailAddress")]
    public string? UserEmailAddress { get; set; }

    /// <summary>
    /// Non-nullable, so every record carries a start time. It is copied from the monitored
    /// request's StartUtc.
    /// </summary>
    [JsonDocumentation("Start date of the request in UTC.",
        AvailableSince = "23.0",
        Example        = "2022-11-21T15:32:47Z")]
    [JsonProperty("StartUtc")]
    [JsonPropertyName("StartUtc")]
    public DateTime StartUtc { get; set; }

    /// <summary>
    /// Copied from the monitored request, so it normally pairs with IsCompleted: an unfinished
    /// request leaves it null.
    /// </summary>
    [JsonDocumentation("End date of the request in UTC, or null if not completed yet.",
        AvailableSince = "23.0",
        Example        = "2022-11-21T15:32:47Z")]
    [JsonProperty("EndUtc")]
    [JsonPropertyName("EndUtc")]
    public DateTime? EndUtc { get; set; }

    /// <summary>
    /// Copied from DurationOnClockMs. That same source value is also the starting point for the
    /// derived ProcessingTimeDelayMs figure.
    /// </summary>
    [JsonDocumentation("Clock duration of the request in milliseconds.",
        AvailableSince = "23.0")]
    [JsonProperty("ClockDurationMs")]
    [JsonPropertyName("ClockDurationMs")]
    public double? ClockDurationMs { get; set; }

    /// <summary>
    /// Copied from DurationOnCpuMs. Together with the I/O and sleep durations it lets readers split
    /// clock time into where it went.
    /// </summary>
    [JsonDocumentation("CPU duration of the request in milliseconds.",
        AvailableSince = "24.0")]
    [JsonProperty("CpuDurationMs")]
    [JsonPropertyName("CpuDurationMs")]
    public double? CpuDurationMs { get; set; }

    /// <summary>
    /// Copied from DurationOnIoMs.
    /// </summary>
    [JsonDocumentation("I/O duration of the request in milliseconds.",
        AvailableSince = "24.0")]
    [JsonProperty("IoDurationMs")]
    [JsonPropertyName("IoDurationMs")]
    public double? IoDurationMs { get; set; }

    /// <summary>
    /// Copied from DurationOnSleepMs.
    /// </summary>
    [JsonDocumentation("Sleep duration of the request in milliseconds.",
        AvailableSince = "24.0")]
    [JsonProperty("SleepDurationMs")]
    [JsonPropertyName("SleepDurationMs")]
    public double? SleepDurationMs { get; set; }

    /// <summary>
    /// Set from Phases?.Count ?? 0, so it equals the number of entries in the request's phase
    /// collection. For example, three recorded phases give 3.
    /// </summary>
    [JsonDocumentation("Number of phases executed.",
        AvailableSince = "23.0")]
    [JsonProperty("PhaseCount")]
    [JsonPropertyName("PhaseCount")]
    public int PhaseCount { get; set; }
    
    #endregion

    #region Exception handling
    
    /// <summary>
    /// Copied from the monitored request. Read it together with EndUtc, which stays null for an
    /// incomplete request.
    /// </summary>
    [JsonDocumentation("Whether the request has completed.",
        AvailableSince = "23.0")]
    [JsonProperty("IsCompleted")]
    [JsonPropertyName("IsCompleted")]
    public bool IsCompleted { get; set; }

    /// <summary>
    /// Filled by calling GetExceptionFullText() on the monitored request, so it holds that method's
    /// full text rather than a bare message.
    /// </summary>
    [JsonDocumentation("Exception text thrown handing the request (controlled exceptions will be left out).",
        AvailableSince = "23.0")]
    [JsonProperty("Exception")]
    [JsonPropertyName("Exception")]
    public string? Exception { get; set; }

    /// <summary>
    /// Copied from the monitored request's RemoteIpAddressOwner.
    /// </summary>
    [JsonDocumentation("Owner of the IP address.",
        AvailableSince = "23.0")]
    [JsonProperty("IpAddressOwner")]
    [JsonPropertyName("IpAddressOwner")]
    public string? IpAddressOwner { get; set; }

    /// <summary>
    /// Copied unchanged from the monitored request's ExceptionMessageCode.
    /// </summary>
    [JsonDocumentation("Exception message code (controlled exceptions will be left out).",
        AvailableSince = "23.0")]
    [JsonProperty("ExceptionMessageCode")]
    [JsonPropertyName("ExceptionMessageCode")]
    public string? ExceptionMessageCode { get; set; }

    #endregion

    #region Product

    /// <summary>
    /// Copied from the monitored request's ProductCode.
    /// </summary>
    [JsonDocumentation("Product code.",
        AvailableSince = "23.0")]
    [JsonProperty("ProductCode")]
    [JsonPropertyName("ProductCode")]
    public string? ProductCode { get; set; }

    /// <summary>
    /// Filled from the raw Referer header text recorded on the monitored request.
    /// </summary>
    [JsonDocumentation("Referer.",
        AvailableSince = "23.0")]
    [JsonProperty("Referer")]
    [JsonPropertyName("Referer")]
    public string? Referer { get; set; }

    /// <summary>
    /// Copied from the monitored request's BillingId.
    /// </summary>
    [JsonDocumentation("Billing ID.",
        AvailableSince = "23.0")]
    [JsonProperty("BillingId")]
    [JsonPropertyName("BillingId")]
    public string? BillingId { get; set; }

    /// <summary>
    /// Copied as text from the monitored request's SqlStatement.
    /// </summary>
    [JsonDocumentation("SQL statement.",
        AvailableSince = "23.0")]
    [JsonProperty("SqlStatement")]
    [JsonPropertyName("SqlStatement")]
    public string? SqlStatement { get; set; }

    /// <summary>
    /// Typed as string rather than bool, so any value written here appears in the log as text.
    /// </summary>
    [JsonDocumentation("Whether to anonymize strings.",
        AvailableSince = "23.0")]
    [JsonProperty("AnonymizeStrings")]
    [JsonPropertyName("AnonymizeStrings")]
    public string? AnonymizeStrings { get; set; }

    [JsonDocumentation("Whether to anonymize person data.",
        AvailableSince = "23.0")]
    [JsonProperty("AnonymizePersonData")]
    [JsonPropertyName("AnonymizePersonData")]
    public string? AnonymizePersonData { get; set; }

    [JsonDocumentation("Whether to require that the OData download requests omitting null values.",
        AvailableSince = "23.0")]
    [JsonProperty("RequireOmitNullValues")]
    [JsonPropertyName("RequireOmitNullValues")]
    public string? RequireOmitNullValues { get; set; }

    [JsonDocumentation("Whether to require that the OData download specifies a referer-header.",
        AvailableSince = "23.0")]
    [JsonProperty("RequireRefererHeader")]
    [JsonPropertyName("RequireRefererHeader")]
    public string? RequireRefererHeader { get; set; }

    [JsonDocumentation(
        "To require that user brings his own App registration.",
        AvailableSince = "23.0")]
    [JsonProperty("RequireByoa")]
    [JsonPropertyName("RequireByoa")]
    public string? RequireByoa { get; set; }

    [JsonDocumentation("Cognito user ID.",
        AvailableSince = "23.0")]
    [JsonProperty("CognitoUserId")]
    [JsonPropertyName("CognitoUserId")]
    public string? CognitoUserId { get; set; }

    /// <summary>
    /// Filled from the monitored request's SqlParameters, so it describes the parameters bound to
    /// SqlStatement.
    /// </summary>
    [JsonDocumentation("Parameter values.",
        AvailableSince = "23.0")]
    [JsonProperty("ParameterValues")]
    [JsonPropertyName("ParameterValues")]
    public string? ParameterValues { get; set; }

    /// <summary>
    /// Filled from the monitored request's TableFullQualifiedName.
    /// </summary>
    [JsonDocumentation("Fully qualified name.",
        AvailableSince = "23.0")]
    [JsonProperty("FullQualifiedName")]
    [JsonPropertyName("FullQualifiedName")]
    public string? FullQualifiedName { get; set; }

    /// <summary>
    /// Copied directly from ThrottleIdenticalRequestsWaitMs, in milliseconds.
    /// </summary>
    [JsonDocumentation("Identical requests throttle delay (ms).",
        AvailableSince = "23.0")]
    [JsonProperty("IdenticalRequestsDelayMs")]
    [JsonPropertyName("IdenticalRequestsDelayMs")]
    public long? IdenticalRequestsDelayMs { get; set; } // milliseconds

    /// <summary>
    /// Copied directly from ThrottleActiveRequestsWaitMs, in milliseconds.
    /// </summary>
    [JsonDocumentation("Maximum active requests throttle delay (ms).",
        AvailableSince = "23.0")]
    [JsonProperty("MaxActiveRequestsDelayMs")]
    [JsonPropertyName("MaxActiveRequestsDelayMs")]
    public long? MaxActiveRequestsDelayMs { get; set; } // ms

    /// <summary>
    /// Not copied but derived in the factory: clock duration minus both throttle waits, and only
    /// when both waits are known. For example, 1500 - 200 - 300 gives 1000.
    /// </summary>
    [JsonDocumentation("Processing throttle delay (ms).",
        AvailableSince = "23.0")]
    [JsonProperty("ProcessingTimeDelayMs")]
    [JsonPropertyName("ProcessingTimeDelayMs")]
    public long? ProcessingTimeDelayMs { get; set; } // milliseconds

    /// <summary>
    /// Serialized under the key DemoModeStartUtc, which is shorter than the property name.
    /// </summary>
    [JsonDocumentation("Start date of the demo mode in UTC.",
        AvailableSince = "23.0",
        Example        = "2022-11-21T15:32:47Z")]
    [JsonProperty("DemoModeStartUtc")]
    [JsonPropertyName("DemoModeStartUtc")]
    public DateTime? DemoModeStartDateUtc { get; set; }

    /// <summary>
    /// Filled from the monitored request's MaxNumberOfRowsPerDay.
    /// </summary>
    [JsonDocumentation("Daily maximum number of rows.",
        AvailableSince = "23.0")]
    [JsonProperty("MaxRowsPerDay")]
    [JsonPropertyName("MaxRowsPerDay")]
    public long? MaxRowsPerDay { get; set; }

    [JsonDocumentation("Cache max age (sec).",
        AvailableSince = "23.0")]
    [JsonProperty("CacheMaxAgeSec")]
    [JsonPropertyName("CacheMaxAgeSec")]
    public long? CacheMaxAgeSec { get; set; }

    /// <summary>
    /// Copied from the monitored request's NumberOfRows. It stays null when no row count was
    /// recorded.
    /// </summary>
    [JsonDocumentation("Number of rows.",
        AvailableSince = "23.0")]
    [JsonProperty("NumberOfRows")]
    [JsonPropertyName("NumberOfRows")]
    public long? NumberOfRows { get; set; }

    /// <summary>
    /// This and the following PhaseFirst fields come from the first entry of Phases.Values through
    /// null-conditional access. When there are no phases, every one of them is null.
    /// </summary>
    [JsonDocumentation("Sequence number of the first phase.",
        AvailableSince = "23.0")]
    [JsonProperty("PhaseFirstSeq")]
    [JsonPropertyName("PhaseFirstSeq")]
    public int? PhaseFirstSeq { get; set; }

    /// <summary>
    /// The first phase's Phase value, taken from the same entry as PhaseFirstSeq.
    /// </summary>
    [JsonDocumentation("Phase of the first phase.",
        AvailableSince = "23.0")]
    [JsonProperty("PhaseFirstPhase")]
    [JsonPropertyName("PhaseFirstPhase")]
    public string? PhaseFirstPhase { get; set; }

    /// <summary>
    /// The first phase's MessageCode, taken from the same entry.
    /// </summary>
    [JsonDocumentation("Message code of the first phase.",
        AvailableSince = "23.0")]
    [JsonProperty("PhaseFirstMessageCode")]
    [JsonPropertyName("PhaseFirstMessageCode")]
    public string? PhaseFirstMessageCode { get; set; }

    /// <summary>
    /// The first phase's Description, taken from the same entry.
    /// </summary>
    [JsonDocumentation("Description of the first phase.",
        AvailableSince = "23.0")]
    [JsonProperty("PhaseFirstDescription")]
    [JsonPropertyName("PhaseFirstDescription")]
    public string? PhaseFirstDescription { get; set; }

    /// <summary>
    /// The first phase's StartUtc, taken from the same entry. It is null when there are no phases.
    /// </summary>
    [JsonDocumentation("Start of the first phase (UTC).",
        AvailableSince = "23.0",
        Example        = "2022-11-21T15:32:47Z")]
    [JsonProperty("PhaseFirstStartUtc")]
    [JsonPropertyName("PhaseFirstStartUtc")]
    public DateTime? PhaseFirstStartUtc { get; set; }

    /// <summary>
    /// The first phase's EndUtc, taken from the same entry. It is null when there are no phases.
    /// </summary>
    [JsonDocumentation("End of the first phase (UTC).",
        AvailableSince = "23.0",
        Example        = "2022-11-21T15:32:47Z")]
    [JsonProperty("PhaseFirstEndUtc")]
    [JsonPropertyName("PhaseFirstEndUtc")]
    public DateTime? PhaseFirstEndUtc { get; set; }

    /// <summary>
    /// This and the following PhaseLast fields come from the last entry of Phases.Values. With a
    /// single phase they repeat the PhaseFirst values, because both picks land on the same entry.
    /// </summary>
    [JsonDocumentation("Sequence number of the last phase.",
        AvailableSince = "23.0")]
    [JsonProperty("PhaseLastSeq")]
    [JsonPropertyName("PhaseLastSeq")]
    public int? PhaseLastSeq { get; set; }

    /// <summary>
    /// The last phase's Phase value, taken from the same entry as PhaseLastSeq.
    /// </summary>
    [JsonDocumentation("Phase of the last phase.",
        AvailableSince = "23.0")]
    [JsonProperty("PhaseLastPhase")]
    [JsonPropertyName("PhaseLastPhase")]
    public string? PhaseLastPhase { get; set; }

    /// <summary>
    /// The last phase's MessageCode, taken from the same entry.
    /// </summary>
    [JsonDocumentation("Message code of the last phase.",
        AvailableSince = "23.0")]
    [JsonProperty("PhaseLastMessageCode")]
    [JsonPropertyName("PhaseLastMessageCode")]
    public string? PhaseLastMessageCode { get; set; }

    /// <summary>
    /// The last phase's Description, taken from the same entry.
    /// </summary>
    [JsonDocumentation("Description of the last phase.",
        AvailableSince = "23.0")]
    [JsonProperty("PhaseLastDescription")]
    [JsonPropertyName("PhaseLastDescription")]
    public string? PhaseLastDescription { get; set; }

    /// <summary>
    /// The last phase's StartUtc, taken from the same entry. It is null when there are no phases.
    /// </summary>
    [JsonDocumentation("Start of the last phase (UTC).",
        AvailableSince = "23.0",
        Example        = "2022-11-21T15:32:47Z")]
    [JsonProperty("PhaseLastStartUtc")]
    [JsonPropertyName("PhaseLastStartUtc")]
    public DateTime? PhaseLastStartUtc { get; set; }

    /// <summary>
    /// The last phase's EndUtc, taken from the same entry. It is null when there are no phases.
    /// </summary>
    [JsonDocumentation("End of the last phase (UTC).",
        AvailableSince = "23.0",
        Example        = "2022-11-21T15:32:47Z")]
    [JsonProperty("PhaseLastEndUtc")]
    [JsonPropertyName("PhaseLastEndUtc")]
    public DateTime? PhaseLastEndUtc { get; set; }

    /// <summary>
    /// Filled from the header value HeaderOdataOmitNullValues as raw text, not as a parsed flag.
    /// </summary>
    [JsonDocumentation("Whether it was requested to omit null values.",
        AvailableSince = "23.0")]
    [JsonProperty("PreferOmitNullValues")]
    [JsonPropertyName("PreferOmitNullValues")]
    public string? PreferOmitNullValues { get; set; }

    /// <summary>
    /// Filled from the raw Accept-Encoding header text recorded on the request.
    /// </summary>
    [JsonDocumentation("What accepted encodings are.",
        AvailableSince = "23.0")]
    [JsonProperty("PreferAcceptEncoding")]
    [JsonPropertyName("PreferAcceptEncoding")]
    public string? PreferAcceptEncoding { get; set; }

    /// <summary>
    /// Filled from the raw Accept header text recorded on the request.
    /// </summary>
    [JsonDocumentation("Value of the Accept request header.",
        AvailableSince = "26.0")]
    [JsonProperty("HeaderAccept")]
    [JsonPropertyName("HeaderAccept")]
    public string? HeaderAccept { get; set; }

    /// <summary>
    /// Copied from the monitored request's ResponseContentType.
    /// </summary>
    [JsonDocumentation("Content type of the response.",
        AvailableSince = "26.0")]
    [JsonProperty("ResponseContentType")]
    [JsonPropertyName("ResponseContentType")]
    public string? ResponseContentType { get; set; }

    /// <summary>
    /// Nullable, so null means the request did not say whether it came from the response cache.
    /// </summary>
    [JsonDocumentation("Whether the request was answered from response cache.",
        AvailableSince = "23.0")]
    [JsonProperty("FromResponseCache")]
    [JsonPropertyName("FromResponseCache")]
    public bool? FromResponseCache { get; set; }

    /// <summary>
    /// Filled from the monitored request's DatabaseCacheOnly.
    /// </summary>
    [JsonDocumentation("Whether all requests will be answered from response cache only.",
        AvailableSince = "23.0")]
    [JsonProperty("DatabaseResponseCacheOnly")]
    [JsonPropertyName("DatabaseResponseCacheOnly")]
    public bool? DatabaseResponseCacheOnly { get; set; }

    /// <summary>
    /// Init-only, so it is set once from the monitored request's RouteTemplate.
    /// </summary>
    [JsonDocumentation("Route template (which path matches).",
        AvailableSince = "23.0")]
    [JsonProperty("RouteTemplate")]
    [JsonPropertyName("RouteTemplate")]
    public string? RouteTemplate { get; init; }
    #endregion

    #region GUI

    /// <summary>
    /// This and the other GUI fields come from the ExecutionOptions, not from the monitored
    /// request.
    /// </summary>
    [JsonDocumentation("GUI action.",
        AvailableSince = "23.0")]
    [JsonProperty("GuiAction")]
    [JsonPropertyName("GuiAction")]
    public string? GuiAction { get; set; }

    /// <summary>
    /// Copied from executionOptions.GuiLanguage.
    /// </summary>
    [JsonDocumentation("GUI language.",
        AvailableSince = "23.0")]
    [JsonProperty("GuiLanguage")]
    [JsonPropertyName("GuiLanguage")]
    public string? GuiLanguage { get; set; }

    /// <summary>
    /// Copied from executionOptions.GuiModuleName.
    /// </summary>
    [JsonDocumentation("GUI module name.",
        AvailableSince = "23.0")]
    [JsonProperty("GuiModuleName")]
    [JsonPropertyName("GuiModuleName")]
    public string? GuiModuleName { get; set; }

    /// <summary>
    /// Copied from executionOptions.GuiModuleVersion.
    /// </summary>
    [JsonDocumentation("GUI module version.",
        AvailableSince = "23.0")]
    [JsonProperty("GuiModuleVersion")]
    [JsonPropertyName("GuiModuleVersion")]
    public string? GuiModuleVersion { get; set; }

    /// <summary>
    /// Copied from executionOptions.GuiOsUser.
    /// </summary>
    [JsonDocumentation("GUI OS user.",
        AvailableSince = "23.0")]
    [JsonProperty("GuiOsUser")]
    [JsonPropertyName("GuiOsUser")]
    public string? GuiOsUser { get; set; }

    /// <summary>
    /// Obtained by calling executionOptions.GetExternalRequestId(owner), so it needs the
    /// GlobalState passed to the factory.
    /// </summary>
    [JsonDocumentation("External request ID.",
        AvailableSince = "23.0")]
    [JsonProperty("ExternalRequestId")]
    [JsonPropertyName("ExternalRequestId")]
    public string? ExternalRequestId { get; set; }

    /// <summary>
    /// Copied from executionOptions.PartyUid.
    /// </summary>
    [JsonDocumentation("Party UID.",
        AvailableSince = "23.0")]
    [JsonProperty("PartyUid")]
    [JsonPropertyName("PartyUid")]
    public Guid? PartyUid { get; set; }

    #endregion

    #region HTTP "sec-ch-" headers for caller hardware and software.

    /// <summary>
    /// The header is stored on the request in a different form. The factory boxes it to object and
    /// converts it with DataUtility.ConvertToInt32, passing owner and executionOptions along.
    /// </summary>
    [JsonDocumentation("GB memory.",
        AvailableSince = "23.0")]
    [JsonProperty("DeviceMemoryGb")]
    [JsonPropertyName("DeviceMemoryGb")]
    public int? DeviceMemoryGb { get; set; }

    /// <summary>
    /// Raw text of the model client hint header, copied as-is.
    /// </summary>
    [JsonDocumentation("Model.",
        AvailableSince = "23.0")]
    [JsonProperty("SecChUaModel")]
    [JsonPropertyName("SecChUaModel")]
    public string? SecChUaModel { get; set; }

    /// <summary>
    /// Raw text of the agent client hint header, copied as-is.
    /// </summary>
    [JsonDocumentation("Agent.",
        AvailableSince = "23.0")]
    [JsonProperty("SecChUa")]
    [JsonPropertyName("SecChUa")]
    public string? SecChUa { get; set; }

    /// <summary>
    /// Raw text of the platform client hint header, copied as-is.
    /// </summary>
    [JsonDocumentation("Platform.",
        AvailableSince = "23.0")]
    [JsonProperty("SecChUaPlatform")]
    [JsonPropertyName("SecChUaPlatform")]
    public string? SecChUaPlatform { get; set; }

    /// <summary>
    /// Filled from the Accept-Language header recorded on the request.
    /// </summary>
    [JsonDocumentation("Accept language.",
        AvailableSince = "23.0")]
    [JsonProperty("PreferAcceptLanguage")]
    [JsonPropertyName("PreferAcceptLanguage")]
    public string? PreferAcceptLanguage { get; set; }

    /// <summary>
    /// Filled from the Cache-Control header recorded on the request.
    /// </summary>
    [JsonDocumentation("Cache control.",
        AvailableSince = "23.0")]
    [JsonProperty("PreferCacheControl")]
    [JsonPropertyName("PreferCacheControl")]
    public string? PreferCacheControl { get; set; }

    /// <summary>
    /// Copied from the monitored request's Method.
    /// </summary>
    [JsonDocumentation("Method.",
        AvailableSince = "23.0")]
    [JsonProperty("Method")]
    [JsonPropertyName("Method")]
    public string? Method { get; set; }

    #endregion

    #endregion

    /// <summary>
    /// Converts a centralized monitoring request to the format written to AWS CloudWatch logs.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="monitoredRequest">Centralized monitoring request to convert.</param>
    public static AwsMonitoredRequest FromCentralizedMonitoringRequest(GlobalState owner, ExecutionOptions executionOptions, MonitoredRequest monitoredRequest)
    {
        // Checked before any member is read, so every later dereference of monitoredRequest is
        // guarded. A null request surfaces as a DraritixSystemException with code itgenamt001
        // instead of a NullReferenceException.
        if (monitoredRequest == null)
        {
            // Passes owner and executionOptions so that the exception carries the same global
            // state and options as the call that failed.
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenamt001",
                "Missing monitored request.");
        }

        // FirstOrDefault and LastOrDefault return null on an empty collection, so a request with
        // no phases leaves every phase field null. Which entry counts as first depends on the
        // enumeration order of the collection's Values.
        MonitoredRequestPhase firstPhase = monitoredRequest.Phases.Values.FirstOrDefault();
        // With exactly one phase, lastPhase refers to the same entry as firstPhase.
        MonitoredRequestPhase lastPhase  = monitoredRequest.Phases.Values.LastOrDefault();
        DateTime?             demoModeStartDateUtc = null;

        #region Calculations
        
        // Computed only when both throttle waits have values; otherwise it stays null. Each wait
        // is subtracted from the clock duration, and the cast to long drops any fractional
        // milliseconds. For example, a clock duration of 1500.6, an identical-request wait of 200
        // and an active-request wait of 300 give 1000. The result feeds ProcessingTimeDelayMs.
        long? IdenticalRequestThrottleWaitMs =
            monitoredRequest.ThrottleIdenticalRequestsWaitMs.HasValue &&
            monitoredRequest.ThrottleActiveRequestsWaitMs.HasValue
                ? (long)(monitoredRequest.DurationOnClockMs - monitoredRequest.ThrottleIdenticalRequestsWaitMs -
                         monitoredRequest.ThrottleActiveRequestsWaitMs)
                : null;

        long? MaxRequestsThrottleWaitMs = null;
        
        #endregion

        // One object initializer sets every property, including the required RequestId and Path
        // that the compiler insists on. The init-only TraceId and RouteTemplate can only be set
        // here. Values are read in initializer order, and the GetExternalRequestId and
        // ConvertToInt32 calls run during construction, so an exception from either aborts the
        // conversion without returning a partial object.
        AwsMonitoredRequest awsMonitoredRequest = new()
        {
            RequestId                        = monitoredRequest.RequestId,
            TraceId                          = monitoredRequest.TraceId,
            IpV6Address                      = monitoredRequest.IpV6Address,
            IpV6Port                         = monitoredRequest.IpV6Port,
            UserAgent                        = executionOptions.CallerClientIdentifier,
            LocalIpV6Address                 = monitoredRequest.LocalIpV6Address,
            ProtocolVersion                  = monitoredRequest.ProtocolVersion,
            Path                             = monitoredRequest.RelativePath,
            RouteTemplate                    = monitoredRequest.RouteTemplate,
            StatusCode                       = monitoredRequest.StatusCode,
            UncompressedResponseLengthNetwork             = monitoredRequest.UncompressedResponseLengthNetwork,
            CompressedResponseLengthNetwork             = monitoredRequest.CompressedResponseLengthNetwork,
            UncompressedRequestLengthNetwork  = null,
            CompressedRequestLengthNetwork  = null,
            User                             = monitoredRequest.User,
            UserEmailAddress                 = monitoredRequest.UserEmailAddress,
            StartUtc                         = monitoredRequest.StartUtc,
            EndUtc                           = monitoredRequest.EndUtc,
            ClockDurationMs                  = monitoredRequest.DurationOnClockMs,
            CpuDurationMs                    = monitoredRequest.DurationOnCpuMs,
            IoDurationMs                     = monitoredRequest.DurationOnIoMs,
            SleepDurationMs                  = monitoredRequest.DurationOnSleepMs,
            IsCompleted                      = monitoredRequest.IsCompleted,
            Exception                        = monitoredRequest.GetExceptionFullText(),
            ExceptionMessageCode             = monitoredRequest.ExceptionMessageCode,
            IpAddressOwner                   = monitoredRequest.RemoteIpAddressOwner,
            IdenticalRequestsDelayMs         = monitoredRequest.ThrottleIdenticalRequestsWaitMs,
            MaxActiveRequestsDelayMs         = monitoredRequest.ThrottleActiveRequestsWaitMs,
            ProcessingTimeDelayMs            = IdenticalRequestThrottleWaitMs,
            NumberOfRows                     = monitoredRequest.NumberOfRows,
            CacheMaxAgeSec                   = MaxRequestsThrottleWaitMs,
            MaxRowsPerDay                    = monitoredRequest.MaxNumberOfRowsPerDay,
            DemoModeStartDateUtc             = demoModeStartDateUtc,
            SqlStatement                     = monitoredRequest.SqlStatement,
            BillingId                        = monitoredRequest.BillingId,
            ProductCode                      = monitoredRequest.ProductCode,
            FullQualifiedName                = monitoredRequest.TableFullQualifiedName,
            AnonymizePersonData              = null,
            RequireOmitNullValues            = null,
            RequireRefererHeader             = null,
            RequireByoa                      = null,
            AnonymizeStrings                 = null,
            ParameterValues                  = monitoredRequest.SqlParameters,
            CognitoUserId                    = monitoredRequest.User,
            FromResponseCache                = monitoredRequest.FromResponseCache,
            DatabaseResponseCacheOnly        = monitoredRequest.DatabaseCacheOnly,
            Referer                          = monitoredRequest.HeaderReferer,
            PreferOmitNullValues             = monitoredRequest.HeaderOdataOmitNullValues,
            PreferAcceptEncoding             = monitoredRequest.HeaderAcceptEncoding,
            HeaderAccept                     = monitoredRequest.HeaderAccept,
            ResponseContentType              = monitoredRequest.ResponseContentType,
            PhaseCount                       = monitoredRequest.Phases?.Count ?? 0,
            PhaseFirstSeq                    = firstPhase?.Seq,
            PhaseFirstPhase                  = firstPhase?.Phase,
            PhaseFirstMessageCode            = firstPhase?.MessageCode,
            PhaseFirstDescription            = firstPhase?.Description,
            PhaseFirstStartUtc               = firstPhase?.StartUtc,
            PhaseFirstEndUtc                 = firstPhase?.EndUtc,
            PhaseLastSeq                     = lastPhase?.Seq,
            PhaseLastPhase                   = lastPhase?.Phase,
            PhaseLastMessageCode             = lastPhase?.MessageCode,
            PhaseLastDescription             = lastPhase?.Description,
            PhaseLastStartUtc                = lastPhase?.StartUtc,
            PhaseLastEndUtc                  = lastPhase?.EndUtc,
            PartyUid                         = executionOptions.PartyUid,
            GuiAction                        = executionOptions.GuiAction,
            GuiLanguage                      = executionOptions.GuiLanguage,
            GuiModuleName                    = executionOptions.GuiModuleName,
            GuiModuleVersion                 = executionOptions.GuiModuleVersion,
            GuiOsUser                        = executionOptions.GuiOsUser,
            ExternalRequestId                = executionOptions.GetExternalRequestId(owner),
            DeviceMemoryGb                   = DataUtility.ConvertToInt32(owner,
                                                  executionOptions,
                                                  (object)monitoredRequest.HeaderDeviceMemoryGb),
            SecChUaModel                     = monitoredRequest.HeaderSecChUaModel,
            SecChUa                          = monitoredRequest.HeaderSecChUa,
            SecChUaPlatform                  = monitoredRequest.HeaderSecChUaPlatform,
            PreferCacheControl               = monitoredRequest.HeaderCacheControl,
            PreferAcceptLanguage             = monitoredRequest.HeaderAcceptLanguage,
            Method                           = monitoredRequest.Method
        };

        // Each call returns a newly built instance, so callers may change its settable properties
        // without affecting other records.
        return awsMonitoredRequest;
    }
}
