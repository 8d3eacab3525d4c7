/*
 * Builds the JSON body of the heartbeat endpoint, with each property tagged for both
 * Newtonsoft.Json and System.Text.Json under the same name, so either serializer writes the same
 * keys. The parameterless constructor chains into the full constructor with fixed defaults: the
 * message code "itgenhre001", nulls for the texts and nullable values, default DateTime and Guid,
 * zero counters and GlobalState.ProcessUid. The full constructor copies its arguments into the
 * properties, but it takes the request ID, inbound correlation IDs and user agent from the passed
 * ExecutionOptions rather than from parameters. CalculationDurationMs, TotalCalculationDurationMs
 * and MaxCalculationDurationMs are never set by a constructor, so they stay null, null and 0 until
 * a caller assigns them.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text.Json.Serialization;
using Draritix.Basics;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;

namespace Draritix.Web.Core.TestEndpoint;

/// <summary>
/// The response of the heartbeat endpoint: a fast check that the node is alive, with its health, identity and calculation/exception counters.
/// </summary>
[JsonDocumentation("The response of the heartbeat endpoint: a fast check that the node is alive, with its health, identity and calculation/exception counters.", AvailableSince = "24.0", Title = "Heartbeat Endpoint Response")]
public class HeartbeatEndpointResponse
{
    /// <summary>
    /// Owner built once for the type from its own name; the parameterless constructor passes it on,
    /// and the execution options below are created for it.
    /// </summary>
    private static GlobalState _owner = GlobalState.ForMethod(nameof(HeartbeatEndpointResponse));

    /// <summary>
    /// Static field initializers run in textual order, so _owner is already assigned when this line
    /// runs; placing this field above _owner would hand null to GetDefaultExecutionOptions. The
    /// result is created once per type, so every instance built by the parameterless constructor
    /// carries the request ID, correlation IDs and caller identifier of this one shared object, not
    /// of the current request.
    /// </summary>
    private static readonly ExecutionOptions _executionOptions =
        AspNetCoreHelper.GetDefaultExecutionOptions(_owner, null, nameof(_executionOptions), null, false, null);
  
    /// <summary>
    /// Full name of the .NET type of this object, <c>Draritix.Web.Core.TestEndpoint.HeartbeatEndpointResponse</c>,
    /// which tells a reader what shape the JSON has.
    /// </summary>
    [JsonDocumentation("Full name of the .NET type of this object, Draritix.Web.Core.TestEndpoint.HeartbeatEndpointResponse, which tells a reader what shape the JSON has.",
        Example = "Draritix.Web.Core.TestEndpoint.HeartbeatEndpointResponse",
        AvailableSince = "24.0")]
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof (HeartbeatEndpointResponse).FullName!;

    /// <summary>
    /// Constructor with default values.
    /// </summary>
    public HeartbeatEndpointResponse()
        : this(
            _owner,
            _executionOptions,
            "itgenhre001",
            null,
            null,
            null,
            null,
            null,
            default(DateTime),
            default(Guid),
            null,
            null,
            null,
            null,
            null,
            null,
            0,
            0,
            GlobalState.ProcessUid)
    {
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    public HeartbeatEndpointResponse(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string messageCode,
        string source,
        string? healthCode,
        bool? isHealthy,
        string messageText,
        bool? successful,
        DateTime nowUtc,
        Guid eventUid,
        IPAddress ipAddressRequester,
        ushort? ipPortRequester,
        string? productName,
        string? productVersion,
        DateTime? processStartUtc,
        string instanceIdentification,
        long calculationNumber,
        long calculationNumberFail,
        Guid processUid
    )
    {
        // Counters are copied as given, with no check that CalculationNumberFail stays at or below
        // CalculationNumber; the parameterless constructor passes 0 for both.
        CalculationNumber = calculationNumber;
        CalculationNumberFail = calculationNumberFail;
        // The parameterless constructor passes default(Guid), so EventUid is the all-zero Guid
        // unless a caller supplies one.
        EventUid = eventUid;
        // HealthCode and IsHealthy are set independently, so a caller must keep the code and the
        // flag consistent itself.
        HealthCode = healthCode;
        // Member access on executionOptions throws NullReferenceException when it is null, so this
        // line makes the options a required argument.
        InboundCorrelationIds = executionOptions.InboundCorrelationIds;
        InstanceIdentification = instanceIdentification;
        // The requester address is stored without a null check; the parameterless constructor
        // leaves it null, and it cannot be changed afterwards since the property has no setter.
        IPAddressRequester = ipAddressRequester;
        // The port is nullable, so a request with no known remote port can report null instead of
        // 0.
        IPPortRequester = ipPortRequester;
        IsHealthy = isHealthy;
        // MessageCode and MessageText stay settable after construction, so a handler can replace
        // the default code from the parameterless constructor.
        MessageCode = messageCode;
        MessageText = messageText;
        // No clock is read here; the caller must pass the moment, and the parameterless
        // constructor leaves default(DateTime), which serializes as the year 1.
        NowUtc = nowUtc;
        // ProcessStartUtc is nullable and get-only, so only the full constructor can fill it.
        ProcessStartUtc = processStartUtc;
        // The parameterless constructor passes GlobalState.ProcessUid, which ties the response to
        // the running process rather than to the single event identified by EventUid.
        ProcessUid = processUid;
        // ProductName and ProductVersion are declared as non-nullable strings, yet the constructor
        // accepts null for both and stores it unchanged.
        ProductName = productName;
        ProductVersion = productVersion;
        // RequestId has no setter, so this assignment is the only place it is filled, always from
        // the execution options.
        RequestId = executionOptions.RequestId;
        // Source is copied without a check; the parameterless constructor passes null although the
        // property is declared non-nullable.
        Source = source;
        // Successful is nullable, so null distinguishes a test that was not run from one that
        // failed with false.
        Successful = successful;
        // The user agent comes from the caller client identifier of the execution options, not
        // from a request header read here.
        UserAgent = executionOptions.CallerClientIdentifier;
    }

    /// <summary>
    /// Message code.
    /// </summary>
    [JsonDocumentation("Message code.", AvailableSince = "24.0")]
    [JsonProperty("MessageCode")]
    [JsonPropertyName("MessageCode")]
    public string MessageCode { get; set; }

    /// <summary>
    /// Source.
    /// </summary>
    [JsonDocumentation("Source.", AvailableSince = "24.0")]
    [JsonProperty("Source")]
    [JsonPropertyName("Source")]
    public string Source { get; set; }

    /// <summary>
    /// Health-indicator code.
    /// </summary>
    [JsonDocumentation("Health-indicator code.", AvailableSince = "24.0")]
    [JsonProperty("HealthCode")]
    [JsonPropertyName("HealthCode")]
    public string? HealthCode { get; set; }


    /// <summary>
    /// Whether the node is healthy.
    /// </summary>
    [JsonDocumentation("Whether the node is healthy.", AvailableSince = "25.0")]
    [JsonProperty("IsHealthy")]
    [JsonPropertyName("IsHealthy")]
    public bool? IsHealthy { get; set; }


    /// <summary>
    /// Message text.
    /// </summary>
    [JsonDocumentation("Message text.", AvailableSince = "24.0")]
    [JsonProperty("MessageText")]
    [JsonPropertyName("MessageText")]
    public string MessageText { get; set; }

    /// <summary>
    /// Whether the test completed successfully.
    /// </summary>
    [JsonDocumentation("Whether the test completed successfully.", AvailableSince = "24.0")]
    [JsonProperty("Successful")]
    [JsonPropertyName("Successful")]
    public bool? Successful { get; set; }

    /// <summary>
    /// Event moment (UTC).
    /// </summary>
    [JsonDocumentation("Event moment (UTC).", AvailableSince = "24.0", Example = "2022-11-21T15:32:47Z")]
    [JsonProperty("NowUtc")]
    [JsonPropertyName("NowUtc")]
    public DateTime NowUtc { get; }

    /// <summary>
    /// Instance identification.
    /// </summary>
    [JsonDocumentation("Instance identification.", AvailableSince = "25.0")]
    [JsonProperty("InstanceIdentification")]
    [JsonPropertyName("InstanceIdentification")]
    public string InstanceIdentification { get; }

    /// <summary>
    /// Request ID.
    /// </summary>
    [JsonDocumentation("Request ID.", AvailableSince = "24.0")]
    [JsonProperty("RequestId")]
    [JsonPropertyName("RequestId")]
    public string RequestId { get; }

    /// <summary>
    /// Inbound correlation IDs.
    /// </summary>
    [JsonDocumentation("Inbound correlation IDs.", AvailableSince = "26.0")]
    [JsonProperty("InboundCorrelationIds")]
    [JsonPropertyName("InboundCorrelationIds")]
    public string InboundCorrelationIds { get; set; }
    
    /// <summary>
    /// Calculation number.
    /// </summary>
    [JsonDocumentation("Calculation number.", AvailableSince = "25.0")]
    [JsonProperty("CalculationNumber")]
    [JsonPropertyName("CalculationNumber")]
    public long CalculationNumber { get; }

    /// <summary>
    /// Calculation number with failure.
    /// </summary>
    [JsonDocumentation("Calculation number with failure.", AvailableSince = "26.0")]
    [JsonProperty("CalculationNumberFail")]
    [JsonPropertyName("CalculationNumberFail")]
    public long CalculationNumberFail { get; }

    /// <summary>
    /// Event ID.
    /// </summary>
    [JsonDocumentation("Event ID.", AvailableSince = "24.0")]
    [JsonProperty("EventUid")]
    [JsonPropertyName("EventUid")]
    public Guid EventUid { get; }

    /// <summary>
    /// IP address requester.
    /// </summary>
    [JsonDocumentation("IP address requester.", AvailableSince = "24.0", Format = "ipv6")]
    [JsonProperty("IPAddressRequester")]
    [JsonPropertyName("IPAddressRequester")]
    public IPAddress IPAddressRequester { get; }

    /// <summary>
    /// IP port requester.
    /// </summary>
    [JsonDocumentation("IP port requester.", AvailableSince = "24.0")]
    [JsonProperty("IPPortRequester")]
    [JsonPropertyName("IPPortRequester")]
    public ushort? IPPortRequester { get; set; }


    /// <summary>
    /// Product version.
    /// </summary>
    [JsonDocumentation("Product version.", AvailableSince = "25.0")]
    [JsonProperty("ProductVersion")]
    [JsonPropertyName("ProductVersion")]
    public string ProductVersion { get; }
  
    /// <summary>
    /// Product name.
    /// </summary>
    [JsonDocumentation("Product name.", AvailableSince = "25.0")]
    [JsonProperty("ProductName")]
    [JsonPropertyName("ProductName")]
    public string ProductName { get; }

    /// <summary>
    /// Process start (UTC).
    /// </summary>
    [JsonDocumentation("Process start (UTC).", AvailableSince = "25.0", Example = "2022-11-21T15:32:47Z")]
    [JsonProperty("ProcessStartUtc")]
    [JsonPropertyName("ProcessStartUtc")]
    public DateTime? ProcessStartUtc { get; }

    /// <summary>
    /// Calculation duration (ms).
    /// </summary>
    [JsonDocumentation("Calculation duration (ms).", AvailableSince = "25.0")]
    [JsonProperty("CalculationDurationMs")]
    [JsonPropertyName("CalculationDurationMs")]
    public long? CalculationDurationMs { get; set; }

    /// <summary>
    /// Total calculation duration (ms).
    /// </summary>
    [JsonDocumentation("Total calculation duration (ms).", AvailableSince = "25.0")]
    [JsonProperty("TotalCalculationDurationMs")]
    [JsonPropertyName("TotalCalculationDurationMs")]
    public long? TotalCalculationDurationMs { get; set; }

    /// <summary>
    /// Maximum duration of the calculation (ms).
    /// </summary>
    [JsonDocumentation("Maximum duration of the calculation (ms).", AvailableSince = "25.0")]
    [JsonProperty("MaxCalculationDurationMs")]
    [JsonPropertyName("MaxCalculationDurationMs")]
    public long MaxCalculationDurationMs { get; set; }

    /// <summary>
    /// A UID to identify the execute process.
    /// </summary>
    [JsonDocumentation("A UID to identify the execute process.", AvailableSince = "26.0")]
    [JsonProperty("ProcessUid")]
    [JsonPropertyName("ProcessUid")]
    public Guid ProcessUid { get; set; }


    /// <summary>
    /// HTTP user agent.
    /// </summary>
    [JsonDocumentation("HTTP user agent.", AvailableSince = "26.0")]
    [JsonProperty("UserAgent")]
    [JsonPropertyName("UserAgent")]
    public string UserAgent { get; set; }
}
