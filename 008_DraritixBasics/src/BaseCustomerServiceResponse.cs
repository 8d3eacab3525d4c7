/*
 * Defines the shared base of Customer Service response objects. Each property carries matching
 * Newtonsoft.Json and System.Text.Json name attributes, so both serializers write the same JSON
 * keys, and a JsonDocumentation attribute that describes the member.
 */
using System.Collections.Concurrent;
using static Draritix.Basics.JsonDocumentationAttribute;


namespace Draritix.Basics;

/// <summary>
/// The class is abstract and its constructor is protected, so only derived response types are
/// created; every property is settable and starts unset.
/// </summary>
[JsonDocumentation("Base members every Draritix Customer Service response carries: which server node answered, the request's correlation identifiers and caller context, and the server's own clock at the time of the response.", Title = "Base Customer Service Response", AvailableSince = "27.0")]
public abstract class BaseCustomerServiceResponse
{
    [JsonDocumentation("Name of the Draritix Customer Service node that answered the request.", AvailableSince = "27.0")]
    [Newtonsoft.Json.JsonProperty("NodeName")]
    [System.Text.Json.Serialization.JsonPropertyName("NodeName")]
    public string NodeName { get; set; }

    [JsonDocumentation("Identifier of the HTTP request.", AvailableSince = "27.0")]
    [Newtonsoft.Json.JsonProperty("RequestId")]
    [System.Text.Json.Serialization.JsonPropertyName("RequestId")]
    public string RequestId { get; set; }

    [JsonDocumentation("Correlation identifiers the request arrived with.", AvailableSince = "27.0")]
    [Newtonsoft.Json.JsonProperty("InboundCorrelationIds")]
    [System.Text.Json.Serialization.JsonPropertyName("InboundCorrelationIds")]
    public string InboundCorrelationIds { get; set; }

    [JsonDocumentation("HTTP user agent of the caller.", AvailableSince = "27.0")]
    [Newtonsoft.Json.JsonProperty("UserAgent")]
    [System.Text.Json.Serialization.JsonPropertyName("UserAgent")]
    public string UserAgent { get; set; }

    /// <summary>
    /// The JSON key is GuiIpAddressExternal, not the property name, so renaming the property leaves
    /// the wire format unchanged, while editing the attribute strings changes it for clients.
    /// </summary>
    [JsonDocumentation(
            "External IP address of the GUI.",
            Format = "ipv6",
            AvailableSince = "27.0"
        )]
    [Newtonsoft.Json.JsonProperty("GuiIpAddressExternal")]
    [System.Text.Json.Serialization.JsonPropertyName("GuiIpAddressExternal")]
    public System.Net.IPAddress GuiIpV6AddressExternal { get; set; }

    /// <summary>
    /// The port is nullable, so an unknown port stays null instead of 0; set values range from 0 to
    /// 65535.
    /// </summary>
    [JsonDocumentation("External network port of the GUI.", AvailableSince = "27.0")]
    [Newtonsoft.Json.JsonProperty("GuiIpV6PortExternal")]
    [System.Text.Json.Serialization.JsonPropertyName("GuiIpV6PortExternal")]
    public ushort? GuiIpV6PortExternal { get; set; }

    /// <summary>
    /// The property is virtual, so derived responses may override it; nothing here converts the
    /// value to UTC, so callers set a UTC time.
    /// </summary>
    [JsonDocumentation(
    "Date and time (UTC) on the server at the moment of the response.",
    Example = "2026-01-01T00:00:00Z",
    AvailableSince = "27.0"
    )]
    [Newtonsoft.Json.JsonProperty("UtcTime")]
    [System.Text.Json.Serialization.JsonPropertyName("UtcTime")]
    public virtual System.DateTime UtcTime { get; set; }

    protected BaseCustomerServiceResponse()
    {
    }
}
