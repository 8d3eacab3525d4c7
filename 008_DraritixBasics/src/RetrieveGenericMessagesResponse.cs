/*
 * Holds the reply to that request: a list of generic messages, an optional expiry time up to which
 * the reply may be cached, and the type name in MetadataType. GenericMessages and DateExpiryUtc
 * both stay null until a caller or deserializer assigns them.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

using Newtonsoft.Json;


namespace Draritix.Basics;

[JsonDocumentation("Response to a retrieve generic messages request: the messages to display, and until when the response may be cached.", Title = "Retrieve Generic Messages Response", AvailableSince = "24.0")]
public sealed class RetrieveGenericMessagesResponse
    : BaseCustomerServiceResponse
{
    [JsonDocumentation("Generic broadcast messages to display.", AvailableSince = "24.0")]
    [JsonProperty("GenericMessages")]
    [JsonPropertyName("GenericMessages")]
    public List<GenericMessage> GenericMessages { get; set; }

    /// <summary>
    /// Nullable, so a reply that lacks this key deserializes with no expiry rather than with
    /// DateTime.MinValue.
    /// </summary>
    [JsonDocumentation("Date and time (UTC) until which the response may be cached.", Example = "2026-01-01T00:00:00Z", AvailableSince = "24.0")]
    [JsonProperty("DateExpiryUtc")]
    [JsonPropertyName("DateExpiryUtc")]
    public DateTime? DateExpiryUtc { get; set; }

    [JsonDocumentation("Full name of the .NET type of this object, Draritix.Basics.RetrieveGenericMessagesResponse, which tells a reader what shape the JSON has.", Example = "Draritix.Basics.RetrieveGenericMessagesResponse", AvailableSince = "24.0")]
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(RetrieveGenericMessagesResponse).FullName;

    /// <summary>
    /// The sole constructor, public and parameterless, so serializers and object initializers can
    /// create an instance.
    /// </summary>
    public RetrieveGenericMessagesResponse()
    {
    }
}
