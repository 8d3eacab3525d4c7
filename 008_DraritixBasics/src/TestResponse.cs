using Newtonsoft.Json;
using System.Text.Json.Serialization;
namespace Draritix.Basics;

using System.Net;

/// <summary>
/// Response object with information provided by a test action.
/// </summary>
[JsonDocumentation("Response to a connectivity test request: whether it succeeded, and the responding installation's identity, version, uptime and caller context.",
    Title="Test Response",
    AvailableSince="23.0")]
public class TestResponse
{
    #region JSON body

    /// <summary>
    /// Code of the message.
    /// </summary>
    [JsonDocumentation("Code of the message accompanying the test result.",
        AvailableSince = "23.0")]
    [JsonProperty(PropertyName = "MessageCode")]
    [JsonPropertyName("MessageCode")]
    public string MessageCode { get; set; }

    /// <summary>
    /// Text of the message.
    /// </summary>
    [JsonDocumentation("Text of the message accompanying the test result.",
        AvailableSince = "23.0")]
    [JsonProperty(PropertyName = "MessageText")]
    [JsonPropertyName("MessageText")]
    public string MessageText { get; set; }

    /// <summary>
    /// Whether the test was executed successfully.
    /// </summary>
    [JsonDocumentation("Whether the test completed successfully.",
        AvailableSince = "23.0")]
    [JsonProperty(PropertyName = "Successful")]
    [JsonPropertyName("Successful")]
    public bool Successful { get; set; }

    /// <summary>
    /// Server date/time in UTC.
    /// </summary>
    [JsonDocumentation("Date and time (UTC) the response was generated.",
        Example = "2026-01-01T00:00:00Z",
        AvailableSince = "23.0")]
    [JsonProperty(PropertyName = "NowUtc")]
    [JsonPropertyName("NowUtc")]
    public DateTime NowUtc { get; private set; }

    /// <summary>
    /// Identification of this installation instance.
    /// </summary>
    [JsonDocumentation("Identification of the responding installation instance.",
        AvailableSince = "23.0")]
    [JsonProperty("InstanceIdentification")]
    [JsonPropertyName("InstanceIdentification")]
    public string InstanceIdentification { get; private set; }

    /// <summary>
    /// Identifier of the test event instance.
    /// </summary>
    [JsonDocumentation("Unique identifier of the test event.",
        AvailableSince = "23.0")]
    [JsonProperty(PropertyName = "EventUid")]
    [JsonPropertyName("EventUid")]
    public Guid EventUid { get; private set; }

    /// <summary>
    /// IP address of the caller.
    /// </summary>
    [JsonDocumentation("IP address of the requester.",
        Format = "ipv6",
        AvailableSince = "23.0")]
    [JsonProperty(PropertyName = "IPAddressRequester")]
    [JsonPropertyName("IPAddressRequester")]
    public IPAddress IPV6AddressRequester { get; private set; }

    /// <summary>
    /// The version of the product.
    /// </summary>
    [JsonDocumentation("Version of the responding product.",
        Example = "24.0.123.0",
        AvailableSince = "23.0")]
    [JsonProperty("ProductVersion")]
    [JsonPropertyName("ProductVersion")]
    public string ProductVersion { get; private set; }

    /// <summary>
    /// Date/Time of start server process.
    /// </summary>
    [JsonDocumentation("Date and time (UTC) the responding process started.",
        Example = "2026-01-01T00:00:00Z",
        AvailableSince = "23.0")]
    [JsonProperty("ProcessStartUtc")]
    [JsonPropertyName("ProcessStartUtc")]
    public DateTime? ProcessStartUtc { get; private set; }

    /// <summary>
    /// Request Identifier
    /// </summary>
    [JsonDocumentation("Identifier of the HTTP request.",
        AvailableSince = "23.0")]
    [JsonProperty(PropertyName = "RequestId")]
    [JsonPropertyName("RequestId")]
    public string RequestId { get; set; }

    /// <summary>
    /// External IP Address of GUI.
    /// </summary>
    [JsonDocumentation("External IP address of the GUI.",
        Format = "ipv6",
        AvailableSince = "26.0")]
    [JsonProperty(PropertyName = "GuiIpAddressExternal")]
    [JsonPropertyName("GuiIpAddressExternal")]
    public IPAddress GuiIpV6AddressExternal { get; set; }

    /// <summary>
    /// External Network Port of GUI.
    /// </summary>
    [JsonDocumentation("External network port of the GUI.",
        AvailableSince = "26.0")]
    [JsonProperty(PropertyName = "GuiIpV6PortExternal")]
    [JsonPropertyName("GuiIpV6PortExternal")]
    public ushort? GuiIpV6PortExternal { get; set; }

    /// <summary>
    /// HTTP user agent.
    /// </summary>
    [JsonDocumentation("HTTP user agent of the caller.",
        AvailableSince = "26.0")]
    [JsonProperty(PropertyName = "UserAgent")]
    [JsonPropertyName("UserAgent")]
    public string UserAgent { get; set; }

    #endregion JSON

    /// <summary>
    /// Duration of live.
    /// </summary>
    [JsonDocumentation("Number of seconds the responding process has been running.",
        AvailableSince = "23.0")]
    [JsonProperty(PropertyName = "UptimeSec")]
    [JsonPropertyName("UptimeSec")]
    public long? UptimeSec => ProcessStartUtc==null
       ? null
       : (long)(DateTime.UtcNow - ProcessStartUtc.Value).TotalSeconds;

    /// <summary>
    /// Full name of the .NET type this object serializes; a stable discriminator for clients and agents.
    /// </summary>
    [JsonDocumentation("Full name of the .NET type of this object, Draritix.Basics.TestResponse, which tells a reader what shape the JSON has.",
        AvailableSince = "24.0",
        Example = "Draritix.Basics.TestResponse")]
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(TestResponse).FullName;
}
