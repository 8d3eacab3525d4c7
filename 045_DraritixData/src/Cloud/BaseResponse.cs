using System;
using System.Net;
using Newtonsoft.Json;
using Draritix.Basics;
using System.Text.Json.Serialization;

namespace Draritix.Data.Cloud;

/// <summary>
/// Fields common to every response of Draritix Data Guard: the message identity
/// and the caller context (network address, GUI module, request) it was issued for.
/// </summary>
[JsonDocumentation(Title = "Draritix Data Guard Base Response", AvailableSince = "26.0")]
public abstract class BaseResponse
{
    /// <summary>
    /// Every response starts with the same message code and a fresh UUIDv7. Uuid7Utility is used
    /// because version 7 identifiers sort by creation time.
    /// </summary>
    protected BaseResponse()
    {
        MessageCode = "itgencdi007";
        MessageUid = Uuid7Utility.CreateNew();
    }

    /// <summary>
    /// Copies the caller context from the execution options so that each response records where the
    /// call came from. The owner parameter is not read here. A null executionOptions throws at the
    /// first property access.
    /// </summary>
    protected BaseResponse(
        GlobalState owner,
        ExecutionOptions executionOptions)
        : this()
    {
        // The external IPv6 address and port, the client identifier and the pool identity are
        // taken as given. No normalisation happens here.
        GuiAction = executionOptions.GuiAction;
        GuiModuleName = executionOptions.GuiModuleName;
        GuiModuleVersion = executionOptions.GuiModuleVersion;
        HttpUserAgent = executionOptions.CallerClientIdentifier;
        IpV6Address = executionOptions.GuiExternalIpV6Address;
        IpV6Port = executionOptions.GuiExternalIpV6Port;
        PoolIdentityId = executionOptions.PoolIdentityId;
        RequestId = executionOptions.RequestId;

        // Only this constructor stamps the time. The parameterless one, which deserialisation
        // uses, leaves TimeOccurredUtc at its default unless the JSON supplies it.
        TimeOccurredUtc = DateTime.UtcNow;
    }

    /// <summary>
    /// Unique identifier of this response.
    /// </summary>
    [JsonDocumentation(Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301", AvailableSince = "26.0")]
    [JsonProperty("MessageUid")]
    [JsonPropertyName("MessageUid")]
    public Guid? MessageUid { get; set; }

    /// <summary>
    /// Message code of the event: fenladex followed by three letters naming the component
    /// and three digits, unique per place in the product where a message is written.
    /// </summary>
    [JsonDocumentation(Example = "itgencdi007", AvailableSince = "26.0")]
    [JsonProperty("MessageCode")]
    [JsonPropertyName("MessageCode")]
    public string MessageCode { get; set; }

    /// <summary>
    /// Identifier of the pooled identity the response was produced for. Absent when the
    /// call was not made under a pooled identity.
    /// </summary>
    [JsonDocumentation(AvailableSince = "26.0")]
    [JsonProperty("PoolIdentityId")]
    [JsonPropertyName("PoolIdentityId")]
    public string PoolIdentityId { get; set; }

    /// <summary>
    /// Identifier of the request this response answers.
    /// </summary>
    [JsonDocumentation(AvailableSince = "26.0")]
    [JsonProperty("RequestId")]
    [JsonPropertyName("RequestId")]
    public string RequestId { get; set; }

    /// <summary>
    /// IP address of the caller, in IPv6 notation.
    /// </summary>
    [JsonDocumentation(Example = "2001:db8::1", Format = "ipv6", AvailableSince = "26.0")]
    [JsonProperty("IpV6Address")]
    [JsonPropertyName("IpV6Address")]
    public IPAddress IpV6Address { get; set; }

    /// <summary>
    /// Port of the caller, paired with &apos;IpV6Address&apos;.
    /// </summary>
    [JsonDocumentation(AvailableSince = "26.0")]
    [JsonProperty("IpV6Port")]
    [JsonPropertyName("IpV6Port")]
    public ushort? IpV6Port { get; set; }

    /// <summary>
    /// Name of the user interface module the call was made from.
    /// </summary>
    [JsonDocumentation(Example = "Draritix.Producer", AvailableSince = "26.0")]
    [JsonProperty("GuiModuleName")]
    [JsonPropertyName("GuiModuleName")]
    public string GuiModuleName { get; set; }

    /// <summary>
    /// Version of the user interface module named by &apos;GuiModuleName&apos;.
    /// </summary>
    [JsonDocumentation(AvailableSince = "26.0")]
    [JsonProperty("GuiModuleVersion")]
    [JsonPropertyName("GuiModuleVersion")]
    public string GuiModuleVersion { get; set; }

    /// <summary>
    /// Name of the user interface action the call was made from.
    /// </summary>
    [JsonDocumentation(AvailableSince = "26.0")]
    [JsonProperty("GuiAction")]
    [JsonPropertyName("GuiAction")]
    public string GuiAction { get; set; }

    /// <summary>
    /// Moment this response was produced, in UTC.
    /// </summary>
    [JsonDocumentation(AvailableSince = "26.0")]
    [JsonProperty("TimeOccurredUtc")]
    [JsonPropertyName("TimeOccurredUtc")]
    public DateTime TimeOccurredUtc { get; set; }

    /// <summary>
    /// Client identifier of the caller, sent as its HTTP user agent.
    /// </summary>
    [JsonDocumentation(Example = "Draritix_Customer_Service/26.1.119.6260", AvailableSince = "26.0")]
    [JsonProperty("HttpUserAgent")]
    [JsonPropertyName("HttpUserAgent")]
    public string HttpUserAgent { get; set; }
}
