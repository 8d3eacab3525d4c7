namespace Draritix.Basics;

using JetBrains.Annotations;
using Newtonsoft.Json;
using System.Net;
using System.Text.Json.Serialization;

/// <summary>
/// A statistic of work after execution.
/// </summary>
[JsonDocumentation(

    "A single logged session I/O: its timing, size and outcome, and the request, licence, GUI and caller context it was executed under.",
    Title = "Session Statistic",
    AvailableSince = "23.0"

    )]

[PublicAPI]
public sealed class SessionStatistic : IMeasurable
{
    /// <summary>
    /// Determines the size of the object on disk when logged.
    /// </summary>
    public long GetEstimateSizeBytes(
        GlobalState                   owner,
        ExecutionOptions? executionOptions) => SizeUtility.GetEstimateSizeBytes(owner, executionOptions, SortingOrder) +
        SizeUtility.GetEstimateSizeBytes(owner, executionOptions, Action) +
        SizeUtility.GetEstimateSizeBytes(owner, executionOptions, BillingId) +
        SizeUtility.GetEstimateSizeBytes(owner, executionOptions, BillingPoolIdentityId) +
        SizeUtility.GetEstimateSizeBytes(owner, executionOptions, BillingReference) +
        SizeUtility.GetEstimateSizeBytes(owner, executionOptions, BytesReceived) +
        SizeUtility.GetEstimateSizeBytes(owner, executionOptions, BytesSent) +
        SizeUtility.GetEstimateSizeBytes(owner, executionOptions, CallSafeName) +
        SizeUtility.GetEstimateSizeBytes(owner, executionOptions, ClientId) +
        SizeUtility.GetEstimateSizeBytes(owner, executionOptions, DataContainerAlias) +
        SizeUtility.GetEstimateSizeBytes(owner, executionOptions, DataContainerId) +
        SizeUtility.GetEstimateSizeBytes(owner, executionOptions, DurationOnClockMs) +
        SizeUtility.GetEstimateSizeBytes(owner, executionOptions, DurationOnCpuMs) +
        SizeUtility.GetEstimateSizeBytes(owner, executionOptions, DurationOnIoMs) +
        SizeUtility.GetEstimateSizeBytes(owner, executionOptions, DurationOnSleepMs) +
        SizeUtility.GetEstimateSizeBytes(owner, executionOptions, ErrorMessage) +
        SizeUtility.GetEstimateSizeBytes(owner, executionOptions, ErrorMessageCode) +
        SizeUtility.GetEstimateSizeBytes(owner, executionOptions, ExecutableName) +
        SizeUtility.GetEstimateSizeBytes(owner, executionOptions, ExecutionDateUtc) +
        SizeUtility.GetEstimateSizeBytes(owner, executionOptions, FromApplicationCache) +
        SizeUtility.GetEstimateSizeBytes(owner, executionOptions, FromDiskCache) +
        SizeUtility.GetEstimateSizeBytes(owner, executionOptions, FromMemoryCache) +
        SizeUtility.GetEstimateSizeBytes(owner, executionOptions, GuiAction) +
        SizeUtility.GetEstimateSizeBytes(owner, executionOptions, GuiIpV6AddressExternal) +
        SizeUtility.GetEstimateSizeBytes(owner, executionOptions, GuiIpV6PortExternal) +
        SizeUtility.GetEstimateSizeBytes(owner, executionOptions, GuiModuleName) +
        SizeUtility.GetEstimateSizeBytes(owner, executionOptions, GuiModuleVersion) +
        SizeUtility.GetEstimateSizeBytes(owner, executionOptions, Draretro) +
        SizeUtility.GetEstimateSizeBytes(owner, executionOptions, InboundCorrelationIds) +
        SizeUtility.GetEstimateSizeBytes(owner, executionOptions, IpV6AddressExternalSender) +
        SizeUtility.GetEstimateSizeBytes(owner, executionOptions, IsInternalOnly) +
        SizeUtility.GetEstimateSizeBytes(owner, executionOptions, IsSharedEnvironment) +
        SizeUtility.GetEstimateSizeBytes(owner, executionOptions, Iuid) +
        SizeUtility.GetEstimateSizeBytes(owner, executionOptions, LicenseContractCode) +
        SizeUtility.GetEstimateSizeBytes(owner, executionOptions, LicenseKeyIdentifier) +
        SizeUtility.GetEstimateSizeBytes(owner, executionOptions, MachineNameFull) +
        SizeUtility.GetEstimateSizeBytes(owner, executionOptions, ManagedThreadId) +
        SizeUtility.GetEstimateSizeBytes(owner, executionOptions, ParameterListText) +
        SizeUtility.GetEstimateSizeBytes(owner, executionOptions, Partition) +
        SizeUtility.GetEstimateSizeBytes(owner, executionOptions, PoolIdentity) +
        SizeUtility.GetEstimateSizeBytes(owner, executionOptions, ProcessId) +
        SizeUtility.GetEstimateSizeBytes(owner, executionOptions, ProviderName) +
        SizeUtility.GetEstimateSizeBytes(owner, executionOptions, ProviderObjectId) +
        SizeUtility.GetEstimateSizeBytes(owner, executionOptions, PublicQueryParameters) +
        SizeUtility.GetEstimateSizeBytes(owner, executionOptions, RecursionLevel) +
        SizeUtility.GetEstimateSizeBytes(owner, executionOptions, RemoteCorrelationIds) +
        SizeUtility.GetEstimateSizeBytes(owner, executionOptions, RequestId) +
        SizeUtility.GetEstimateSizeBytes(owner, executionOptions, RoundTrips) +
        SizeUtility.GetEstimateSizeBytes(owner, executionOptions, RowCount) +
        SizeUtility.GetEstimateSizeBytes(owner, executionOptions, SessionId) +
        SizeUtility.GetEstimateSizeBytes(owner, executionOptions, SqlExecutionId) +
        SizeUtility.GetEstimateSizeBytes(owner, executionOptions, SqlExecutionStepId) +
        SizeUtility.GetEstimateSizeBytes(owner, executionOptions, SqlStatementId) +
        SizeUtility.GetEstimateSizeBytes(owner, executionOptions, Successful) +
        SizeUtility.GetEstimateSizeBytes(owner, executionOptions, TaskId) +
        SizeUtility.GetEstimateSizeBytes(owner, executionOptions, Uid) +
        SizeUtility.GetEstimateSizeBytes(owner, executionOptions, Url) +
        SizeUtility.GetEstimateSizeBytes(owner, executionOptions, UserAgent) +
        SizeUtility.GetEstimateSizeBytes(owner, executionOptions, UserName)
        + SizeUtility.GetEstimateSizeBytes(owner, executionOptions, ProtocolKind)
        + SizeUtility.GetEstimateSizeBytes(owner, executionOptions, ProtocolForm);
    /// <summary>
    /// Sorting order of this session I/O, in relation to all other logged session I/Os within one session.
    /// </summary>
    [JsonDocumentation(
        "Sorting order of this I/O across all logged session I/Os within one session.",
        AvailableSince = "23.0")]
    [JsonProperty("SortingOrder")]
    [JsonPropertyName("SortingOrder")]
    public long SortingOrder { get; set; }

    /// <summary>
    /// Unique identifier of this session I/O.
    /// </summary>
    [JsonDocumentation(
        "Unique identifier of this session I/O.",
        AvailableSince = "23.0")]
    [JsonProperty("Uid")]
    [JsonPropertyName("Uid")]
    public Guid Uid { get; set; }

    /// <summary>
    /// Number of bytes received to Draritix.
    /// </summary>
    [JsonDocumentation(
        "Number of bytes received during the I/O.",
        AvailableSince = "23.0")]
    [JsonProperty("BytesReceived")]
    [JsonPropertyName("BytesReceived")]
    public long? BytesReceived { get; set; }

    /// <summary>
    /// Number of bytes sent through the Draritix.
    /// </summary>
    [JsonDocumentation(
        "Number of bytes sent during the I/O.",
        AvailableSince = "23.0")]
    [JsonProperty("BytesSent")]
    [JsonPropertyName("BytesSent")]
    public long? BytesSent { get; set; }

    /// <summary>
    /// Recording of how many network roundtrips were needed for execution of the I/O.
    /// </summary>
    [JsonDocumentation(
        "Number of network round trips the I/O took.",
        AvailableSince = "23.0")]
    [JsonProperty("RoundTrips")]
    [JsonPropertyName("RoundTrips")]
    public int? RoundTrips { get; set; }

    /// <summary>
    /// Recorded how many rows were handled by the I/O.
    /// </summary>
    [JsonDocumentation(
        "Number of rows handled by the I/O.",
        AvailableSince = "23.0")]
    [JsonProperty("RowCount")]
    [JsonPropertyName("RowCount")]
    public long? RowCount { get; set; }

    /// <summary>
    /// Recursion level at which the I/O was executed.
    /// </summary>
    /// <remarks>
    /// Zero for the top-level call.
    /// </remarks>
    [JsonDocumentation(
        "Recursion level at which the I/O was executed, zero for a top-level call.",
        AvailableSince = "23.0")]
    [JsonProperty("RecursionLevel")]
    [JsonPropertyName("RecursionLevel")]
    public int RecursionLevel { get; set; }

    /// <summary>
    /// Specific partition on which the I/O was executed.
    /// </summary>
    [JsonDocumentation(
        "Specific partition on which the I/O was executed.",
        AvailableSince = "23.0")]
    [JsonProperty("Partition")]
    [JsonPropertyName("Partition")]
    public string? Partition { get; set; }

    /// <summary>
    /// Action being executed.
    /// </summary>
    /// <remarks>
    /// Typically 'READ' or 'WRITE'.
    /// </remarks>
    [JsonDocumentation(
        "Action being executed, typically 'READ' or 'WRITE'.",
        Example = "READ",
        AvailableSince = "23.0")]
    [JsonProperty("Action")]
    [JsonPropertyName("Action")]
    public string? Action { get; set; }

    /// <summary>
    /// Alias of the data container on which the action is being executed.
    /// </summary>
    [JsonDocumentation(
        "Alias of the data container on which the action is being executed.",
        AvailableSince = "23.0")]
    [JsonProperty("DataContainerAlias")]
    [JsonPropertyName("DataContainerAlias")]
    public string? DataContainerAlias { get; set; }

    /// <summary>
    /// Identifier of the data container on which the action is being executed.
    /// </summary>
    [JsonDocumentation(
        "Identifier of the data container on which the action is being executed.",
        AvailableSince = "23.0")]
    [JsonProperty("DataContainerId")]
    [JsonPropertyName("DataContainerId")]
    public string? DataContainerId { get; set; }

    /// <summary>
    /// Identifier of the client where the request originated.
    /// </summary>
    [JsonDocumentation(
        "Identifier of the client that performed the I/O.",
        AvailableSince = "23.0")]
    [JsonProperty("ClientId")]
    [JsonPropertyName("ClientId")]
    public string? ClientId { get; set; }

    /// <summary>
    /// Identifier of the request.
    /// </summary>
    [JsonDocumentation(
        "Identifier of the request the I/O belongs to.",
        AvailableSince = "23.0")]
    [JsonProperty("RequestId")]
    [JsonPropertyName("RequestId")]
    public string? RequestId { get; set; }

    /// <summary>
    /// Trace id (the W3C <c>traceparent</c> value) of the work the I/O belongs to.
    /// </summary>
    [JsonDocumentation(
        "W3C trace id of the work the I/O belongs to.",
        Example = "0af7651916cd43dd8448eb211c80319c",
        AvailableSince = "28.0")]
    [JsonProperty("TraceId")]
    [JsonPropertyName("TraceId")]
    public string? TraceId { get; set; }

    /// <summary>
    /// Correlation identifiers received with the inbound request kicking off the executed action.
    /// </summary>
    [JsonDocumentation(
        "Correlation identifiers of the inbound request that triggered the I/O.",
        AvailableSince = "26.0")]
    [JsonProperty("InboundCorrelationIds")]
    [JsonPropertyName("InboundCorrelationIds")]
    public string? InboundCorrelationIds { get; set; }

    /// <summary>
    /// IP address outside of the network for the GUI.
    /// </summary>
    /// <remarks>
    /// For example the public IP address for the network.
    /// </remarks>
    [JsonDocumentation(
        "External IP address of the GUI.",
        Format = "ipv6",
        AvailableSince = "26.0")]
    [JsonProperty("GuiIpAddressExternal")]
    [JsonPropertyName("GuiIpAddressExternal")]
    public IPAddress? GuiIpV6AddressExternal { get; set; }

    /// <summary>
    /// Port used outside of the network for the GUI.
    /// </summary>
    [JsonDocumentation(
        "External network port of the GUI.",
        AvailableSince = "26.0")]
    [JsonProperty("GuiIpV6PortExternal")]
    [JsonPropertyName("GuiIpV6PortExternal")]
    public ushort? GuiIpV6PortExternal { get; set; }

    /// <summary>
    /// HTTP User Agent as reported by the caller.
    /// </summary>
    [JsonDocumentation(
        "HTTP user agent of the caller.",
        AvailableSince = "26.0")]
    [JsonProperty("UserAgent")]
    [JsonPropertyName("UserAgent")]
    public string? UserAgent { get; set; }

    /// <summary>
    /// Identifier for user for billing purposes.
    /// </summary>
    [JsonDocumentation(
        "Identifier used to bill the action.",
        AvailableSince = "23.0")]
    [JsonProperty("BillingId")]
    [JsonPropertyName("BillingId")]
    public string? BillingId { get; set; }

    /// <summary>
    /// Identifier for network of the user for billing purposes.
    /// </summary>
    [JsonDocumentation(
        "Reference used to bill the action.",
        AvailableSince = "23.0")]
    [JsonProperty("BillingReference")]
    [JsonPropertyName("BillingReference")]
    public string? BillingReference { get; set; }

    /// <summary>
    /// Identifier of the billing pool identity for billing purposes.
    /// </summary>
    [JsonDocumentation(
        "Identifier of the billing pool identity the action is billed to.",
        AvailableSince = "23.0")]
    [JsonProperty("BillingPoolIdentityId")]
    [JsonPropertyName("BillingPoolIdentityId")]
    public string? BillingPoolIdentityId { get; set; }

    /// <summary>
    /// Identifier of the pool used.
    /// </summary>
    [JsonDocumentation(
        "Identifier of the connection pool the caller used.",
        AvailableSince = "23.0")]
    [JsonProperty("PoolIdentity")]
    [JsonPropertyName("PoolIdentity")]
    public string? PoolIdentity { get; set; }

    /// <summary>
    /// Date the I/O was executed, in Coordinated Universal Time (UTC).
    /// </summary>
    [JsonDocumentation(
        "Date and time (UTC) at which the I/O started execution.",
        Example = "2026-01-01T00:00:00Z",
        AvailableSince = "23.0")]
    [JsonProperty("ExecutionDate")]
    [JsonPropertyName("ExecutionDate")]
    public DateTime ExecutionDateUtc { get; set; }

    /// <summary>
    /// Recorded clock duration of the queried generation of the result.
    /// </summary>
    [JsonDocumentation(
        "Duration of the I/O in milliseconds, measured as clock time.",
        AvailableSince = "25.0")]
    [JsonProperty("DurationMs")]
    [JsonPropertyName("DurationMs")]
    public double? DurationOnClockMs { get; set; }

    /// <summary>
    /// Recorded CPU duration for executing the command.
    /// </summary>
    [JsonDocumentation(
        "CPU duration of the I/O, in milliseconds.",
        AvailableSince = "23.0")]
    [JsonProperty("DurationOnCpuMs")]
    [JsonPropertyName("DurationOnCpuMs")]
    public double? DurationOnCpuMs { get; set; }

    /// <summary>
    /// Recorded duration in I/O for executing the command.
    /// </summary>
    [JsonDocumentation(
        "Duration spent by the I/O waiting on external I/O, in milliseconds.",
        AvailableSince = "23.0")]
    [JsonProperty("DurationOnIoMs")]
    [JsonPropertyName("DurationOnIoMs")]
    public double? DurationOnIoMs { get; set; }

    /// <summary>
    /// Recorded duration in 'Sleep' for executing the command.
    /// </summary>
    [JsonDocumentation(
        "Duration spent by the I/O sleeping, in milliseconds.",
        AvailableSince = "23.0")]
    [JsonProperty("DurationOnSleepMs")]
    [JsonPropertyName("DurationOnSleepMs")]
    public double? DurationOnSleepMs { get; set; }

    /// <summary>
    /// Whether the I/O was completed succesfully.
    /// </summary>
    [JsonDocumentation(
        "Whether the I/O completed successfully.",
        AvailableSince = "23.0")]
    [JsonProperty("Successful")]
    [JsonPropertyName("Successful")]
    public bool Successful { get; set; }

    /// <summary>
    /// URL used in the I/O.
    /// </summary>
    [JsonDocumentation(
        "Address of the resource accessed by the I/O.",
        Format = "uri",
        AvailableSince = "23.0")]
    [JsonProperty("Url")]
    [JsonPropertyName("Url")]
    public string? Url { get; set; }

    /// <summary>
    /// Recording of the error message that occurred during execution of the I/O.
    /// </summary>
    [JsonDocumentation(
        "Error message that occurred during execution of the I/O.",
        AvailableSince = "23.0")]
    [JsonProperty("ErrorMessage")]
    [JsonPropertyName("ErrorMessage")]
    public string? ErrorMessage { get; set; }

    /// <summary>
    /// Recording of the error message code that occurred during execution of the I/O.
    /// </summary>
    [JsonDocumentation(
        "Code of the error message that occurred during execution of the I/O.",
        AvailableSince = "24.0")]
    [JsonProperty("ErrorMessageCode")]
    [JsonPropertyName("ErrorMessageCode")]
    public string? ErrorMessageCode { get; set; }

    /// <summary>
    /// Name of the object called with undefined values identified by question marks.
    /// </summary>
    [JsonDocumentation(
        "Call-safe name of the object the I/O was executed against.",
        AvailableSince = "23.0")]
    [JsonProperty("CallSafeName")]
    [JsonPropertyName("CallSafeName")]
    public string? CallSafeName { get; set; }

    /// <summary>
    /// Code of the licence contract.
    /// </summary>
    [JsonDocumentation(
        "Code of the licence contract of the user's licence.",
        AvailableSince = "23.0")]
    [JsonProperty("LicenseContractCode")]
    [JsonPropertyName("LicenseContractCode")]
    public string? LicenseContractCode { get; set; }

    /// <summary>
    /// Identifier of the used licence key.
    /// </summary>
    [JsonDocumentation(
        "Identifier of the licence key of the user's licence.",
        AvailableSince = "23.0")]
    [JsonProperty("LicenseKeyIdentifier")]
    [JsonPropertyName("LicenseKeyIdentifier")]
    public string? LicenseKeyIdentifier { get; set; }

    /// <summary>
    /// Platform where command has been executed.
    /// </summary>
    [JsonDocumentation(
        "Name of the platform driver that executed the I/O.",
        AvailableSince = "23.0")]
    [JsonProperty("ProviderName")]
    [JsonPropertyName("ProviderName")]
    public string? ProviderName { get; set; }

    /// <summary>
    /// Draritix Installation ID for identification of the used installation.
    /// </summary>
    [JsonDocumentation(
        "Draritix Installation ID identifying the installation that performed the I/O.",
        AvailableSince = "23.0")]
    [JsonProperty("Draretro")]
    [JsonPropertyName("Draretro")]
    public string? Draretro { get; set; }

    /// <summary>
    /// Draritix User ID for identification of the user.
    /// </summary>
    [JsonDocumentation(
        "Draritix User ID identifying the user that performed the I/O.",
        AvailableSince = "23.0")]
    [JsonProperty("Iuid")]
    [JsonPropertyName("Iuid")]
    public string? Iuid { get; set; }

    /// <summary>
    /// Identifier of session used of the used I/O.
    /// </summary>
    [JsonDocumentation(
        "Identifier of the session the I/O belongs to.",
        AvailableSince = "23.0")]
    [JsonProperty("SessionId")]
    [JsonPropertyName("SessionId")]
    public string? SessionId { get; set; }

    /// <summary>
    /// Managed thread id of the used I/O.
    /// </summary>
    [JsonDocumentation(
        "Identifier of the managed thread that executed the I/O.",
        AvailableSince = "23.0")]
    [JsonProperty("ManagedThreadId")]
    [JsonPropertyName("ManagedThreadId")]
    public int? ManagedThreadId { get; set; }

    /// <summary>
    /// Identifier of the task used of the used I/O.
    /// </summary>
    [JsonDocumentation(
        "Identifier of the task that executed the I/O.",
        AvailableSince = "23.0")]
    [JsonProperty("TaskId")]
    [JsonPropertyName("TaskId")]
    public int? TaskId { get; set; }

    /// <summary>
    /// The query parameters marked as public.
    /// </summary>
    [JsonDocumentation(
        "Query parameters of the I/O that are safe to log without redaction.",
        AvailableSince = "23.0")]
    [JsonProperty("PublicQueryParameters")]
    [JsonPropertyName("PublicQueryParameters")]
    public string? PublicQueryParameters { get; set; }

    /// <summary>
    /// Identifier of the object being in the platform driver.
    /// </summary>
    [JsonDocumentation(
        "Identifier of the platform driver object the I/O was executed against.",
        AvailableSince = "23.0")]
    [JsonProperty("ProviderObjectId")]
    [JsonPropertyName("ProviderObjectId")]
    public Guid? ProviderObjectId { get; set; }

    /// <summary>
    /// Parameter list of the query being captured that could also be reconstructed from the query.
    /// </summary>
    [JsonDocumentation(
        "Parameters of the I/O, rendered as text.",
        AvailableSince = "23.0")]
    [JsonProperty("ParameterListText")]
    [JsonPropertyName("ParameterListText")]
    public string? ParameterListText { get; set; }

    /// <summary>
    /// Name of the GUI module for logging purposes.
    /// </summary>
    [JsonDocumentation(
        "Name of the GUI module for logging purposes.",
        AvailableSince = "23.0")]
    [JsonProperty("GuiModuleName")]
    [JsonPropertyName("GuiModuleName")]
    public string? GuiModuleName { get; set; }

    /// <summary>
    /// Version of the GUI module for logging purposes.
    /// </summary>
    [JsonDocumentation(
        "Version of the GUI module for logging purposes.",
        AvailableSince = "23.0")]
    [JsonProperty("GuiModuleVersion")]
    [JsonPropertyName("GuiModuleVersion")]
    public string? GuiModuleVersion { get; set; }

    /// <summary>
    /// Action of the GUI at the moment the actual I/O was executed.
    /// </summary>
    [JsonDocumentation(
        "Action the GUI was performing when the I/O was executed.",
        AvailableSince = "23.0")]
    [JsonProperty("GuiAction")]
    [JsonPropertyName("GuiAction")]
    public string? GuiAction { get; set; }

    /// <summary>
    /// Full machine name of this client.
    /// </summary>
    [JsonDocumentation(
        "Full name of the machine that executed the I/O.",
        AvailableSince = "23.0")]
    [JsonProperty("MachineNameFull")]
    [JsonPropertyName("MachineNameFull")]
    public string? MachineNameFull { get; set; }

    /// <summary>
    /// Name of the executable.
    /// </summary>
    [JsonDocumentation(
        "Name of the executable that performed the I/O.",
        AvailableSince = "23.0")]
    [JsonProperty("ExecutableName")]
    [JsonPropertyName("ExecutableName")]
    public string? ExecutableName { get; set; }

    /// <summary>
    /// Name of the user executing the query.
    /// </summary>
    [JsonDocumentation(
        "Name of the operating system user account that performed the I/O.",
        AvailableSince = "23.0")]
    [JsonProperty("UserName")]
    [JsonPropertyName("UserName")]
    public string? UserName { get; set; }

    /// <summary>
    /// Native identifier of process which ran query.
    /// </summary>
    [JsonDocumentation(
        "Identifier of the operating system process that performed the I/O.",
        AvailableSince = "23.0")]
    [JsonProperty("ProcessId")]
    [JsonPropertyName("ProcessId")]
    public uint? ProcessId { get; set; }

    /// <summary>
    /// Whether the I/O was answered from the in-memory cache.
    /// </summary>
    [JsonDocumentation(
        "Whether the I/O was answered from the in-memory cache.",
        AvailableSince = "24.0")]
    [JsonProperty("FromMemoryCache")]
    [JsonPropertyName("FromMemoryCache")]
    public bool FromMemoryCache { get; set; }

    /// <summary>
    /// Whether the I/O was answered from the on-disk cache.
    /// </summary>
    [JsonDocumentation(
        "Whether the I/O was answered from the on-disk cache.",
        AvailableSince = "24.0")]
    [JsonProperty("FromDiskCache")]
    [JsonPropertyName("FromDiskCache")]
    public bool FromDiskCache { get; set; }

    /// <summary>
    /// Whether the I/O was answered from an application-specific cache.
    /// </summary>
    [JsonDocumentation(
        "Whether the I/O was answered from an application-specific cache.",
        AvailableSince = "24.0")]
    [JsonProperty("FromApplicationCache")]
    [JsonPropertyName("FromApplicationCache")]
    public bool FromApplicationCache { get; set; }

    /// <summary>
    /// Correlation identifiers of the remote calls the I/O made.
    /// </summary>
    [JsonDocumentation(
        "Correlation identifiers of the remote calls the I/O made.",
        AvailableSince = "24.0")]
    [JsonProperty("RemoteCorrelationIds")]
    [JsonPropertyName("RemoteCorrelationIds")]
    public string? RemoteCorrelationIds { get; set; }

    /// <summary>
    /// Identifier of the SQL execution step the I/O belongs to.
    /// </summary>
    [JsonDocumentation(
        "Identifier of the SQL execution step the I/O belongs to.",
        AvailableSince = "24.0")]
    [JsonProperty("SqlExecutionStepId")]
    [JsonPropertyName("SqlExecutionStepId")]
    public long? SqlExecutionStepId { get; set; }

    /// <summary>
    /// Identifier of the SQL execution the I/O belongs to.
    /// </summary>
    [JsonDocumentation(
        "Identifier of the SQL execution the I/O belongs to.",
        AvailableSince = "24.0")]
    [JsonProperty("SqlExecutionId")]
    [JsonPropertyName("SqlExecutionId")]
    public Guid? SqlExecutionId { get; set; }

    /// <summary>
    /// Identifier of the SQL statement the I/O belongs to.
    /// </summary>
    [JsonDocumentation(
        "Identifier of the SQL statement the I/O belongs to.",
        AvailableSince = "24.0")]
    [JsonProperty("SqlStatementId")]
    [JsonPropertyName("SqlStatementId")]
    public Guid? SqlStatementId { get; set; }

    /// <summary>
    /// IP address outside of the network for the sender.
    /// </summary>
    /// <remarks>
    /// For example the public IP address for the network.
    /// </remarks>
    [JsonDocumentation(
        "External IP address of the sender.",
        Format = "ipv6",
        AvailableSince = "24.0")]
    [JsonProperty("IpV6AddressExternalSender")]
    [JsonPropertyName("IpV6AddressExternalSender")]
    public IPAddress? IpV6AddressExternalSender { get; set; }

    /// <summary>
    /// Whether this environment is shared across multiple organisations.
    /// </summary>
    [JsonDocumentation(
        "Whether the I/O was executed in a shared environment.",
        AvailableSince = "24.0")]
    [JsonProperty("IsSharedEnvironment")]
    [JsonPropertyName("IsSharedEnvironment")]
    public bool IsSharedEnvironment { get; set; }

    /// <summary>
    /// Whether this environment is only for internal use by Draritix.
    /// </summary>
    [JsonDocumentation(
        "Whether the I/O was executed in an internal-only environment.",
        AvailableSince = "24.0")]
    [JsonProperty("IsInternalOnly")]
    [JsonPropertyName("IsInternalOnly")]
    public bool IsInternalOnly { get; set; }

    /// <summary>
    /// What the I/O went over: <c>Network</c>, <c>Disk</c>, or <c>Local</c> for neither, such as an in-memory table.
    /// </summary>
    [JsonDocumentation(
            "What the I/O went over: Network, Disk, or Local for neither, such as an in-memory table.",
        Example   = "Network",
        AvailableSince = "27.1")]
    [JsonProperty("ProtocolKind")]
    [JsonPropertyName("ProtocolKind")]
    public string? ProtocolKind { get; set; }

    /// <summary>
    /// The protocol the I/O used, such as <c>Http</c>, <c>Tcp</c>, <c>Ftp</c>, <c>Sftp</c>, <c>Smtp</c>, <c>Imap</c>, <c>Pop3</c>, <c>File</c>, <c>Memory</c> or <c>OperatingSystem</c>.
    /// </summary>
    [JsonDocumentation(
            "The protocol the I/O used, such as Http, Tcp, Ftp, Sftp, Smtp, Imap, Pop3, File, Memory or OperatingSystem.",
        Example   = "Http",
        AvailableSince = "27.1")]
    [JsonProperty("ProtocolForm")]
    [JsonPropertyName("ProtocolForm")]
    public string? ProtocolForm { get; set; }

    /// <summary>
    /// Full name of the .NET type of this object, so the JSON tells a reader what shape it has.
    /// </summary>
    [JsonDocumentation(
            "Full name of the .NET type of this object, Draritix.Basics.SessionStatistic, which tells a reader what shape the JSON has.",
        Example = "Draritix.Basics.SessionStatistic",
        AvailableSince = "24.0")]
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(SessionStatistic).FullName!;
}
