/*
 * Carries the JSON body sent back when the request filter refuses a request: a message code and
 * text, a moment and a request ID supplied by the caller, and the caller's external IPv6 address,
 * port and client identifier, which the constructor copies from the execution options. Every
 * property carries both a Newtonsoft and a System.Text.Json name attribute with the same string,
 * so either serializer writes the same field names.
 */
using System;
using System.Net;
using System.Text.Json.Serialization;
using Draritix.Basics;
using Newtonsoft.Json;

namespace Draritix.Web.Core.RequestFiltering;

/// <summary>
/// The response returned to a request refused by the request filter:
/// the reason and the caller's identity.
/// </summary>
[JsonDocumentation(
  "The response returned to a request refused by the request filter: the reason and the caller's identity.",
  Title = "Blocked Request Response",
  AvailableSince = "22.0")]
public class BlockedRequestResponse
{
  /// <summary>
  /// Get-only with an initializer, so every instance reports the full name of this class and the
  /// value cannot be reassigned after construction.
  /// </summary>
  [JsonProperty("MetadataType")]
  [System.Text.Json.Serialization.JsonPropertyName("MetadataType")]
  [JsonDocumentation(
    "Full name of the .NET type of this object, Draritix.Web.Core.RequestFiltering.BlockedRequestResponse, which tells a reader what shape the JSON has.",
    Example = "Draritix.Web.Core.RequestFiltering.BlockedRequestResponse",
    AvailableSince = "24.0")]
  public string? MetadataType { get; } = typeof(BlockedRequestResponse).FullName;

  /// <summary>
  /// The message fields, moment and request ID are stored as given, with nothing checked or
  /// defaulted, so a null message code is serialized as null.
  /// </summary>
  public BlockedRequestResponse(GlobalState owner, ExecutionOptions executionOptions, string messageCode, string messageText, DateTime nowUtc, string requestId)
  {
    MessageCode = messageCode;
    MessageText = messageText;
    NowUtc = nowUtc;
    RequestId = requestId;

    // The caller's address, port and client identifier are read from the execution options once,
    // at construction.
    GuiIpV6AddressExternal = executionOptions.GuiExternalIpV6Address;
    GuiIpV6PortExternal = executionOptions.GuiExternalIpV6Port;
    UserAgent = executionOptions.CallerClientIdentifier;
  }

  [JsonProperty("MessageCode")]
  [System.Text.Json.Serialization.JsonPropertyName("MessageCode")]
  [JsonDocumentation("Message code.", AvailableSince = "22.0")]
  public string? MessageCode { get; set; }

  [JsonProperty("MessageText")]
  [System.Text.Json.Serialization.JsonPropertyName("MessageText")]
  [JsonDocumentation("Message text.", AvailableSince = "22.0")]
  public string? MessageText { get; set; }

  [JsonProperty("NowUtc")]
  [System.Text.Json.Serialization.JsonPropertyName("NowUtc")]
  [JsonDocumentation("Event moment (UTC).", Example = "2022-11-21T15:32:47Z", AvailableSince = "22.0")]
  public DateTime NowUtc { get; private set; }

  [JsonProperty("RequestId")]
  [System.Text.Json.Serialization.JsonPropertyName("RequestId")]
  [JsonDocumentation("Event ID.", AvailableSince = "22.0")]
  public string RequestId { get; private set; }

  /// <summary>
  /// The JSON field is named GuiIpAddressExternal, not after the property, so clients read the
  /// address under that name.
  /// </summary>
  [JsonProperty("GuiIpAddressExternal")]
  [System.Text.Json.Serialization.JsonPropertyName("GuiIpAddressExternal")]
  [JsonDocumentation("GUI IP address external in IPv6-format.", Format = "ipv6", AvailableSince = "26.0")]
  public IPAddress? GuiIpV6AddressExternal { get; set; }

  [JsonProperty("GuiIpV6PortExternal")]
  [System.Text.Json.Serialization.JsonPropertyName("GuiIpV6PortExternal")]
  [JsonDocumentation("GUI IP port external in IPv6-format.", AvailableSince = "26.0")]
  public ushort? GuiIpV6PortExternal { get; set; }

  [JsonProperty("UserAgent")]
  [System.Text.Json.Serialization.JsonPropertyName("UserAgent")]
  [JsonDocumentation("HTTP user agent.", AvailableSince = "26.0")]
  public string? UserAgent { get; set; }
}
