namespace Draritix.Web.Core;

using System;

using Newtonsoft.Json;
using Draritix.Basics;

/// <summary>
/// One entry of an address list, with its own validity.
/// </summary>
[JsonDocumentation("One entry of an address list, with its own validity.", AvailableSince = "27.1")]
public sealed class IpAddressListEntry
{
    /// <summary>
    /// Client IP address in IPv6 notation.
    /// </summary>
    [JsonDocumentation("Client IP address in IPv6 notation.", Example = "::ffff:192.0.2.10", AvailableSince = "27.1")]
    [JsonProperty("address")]
    [System.Text.Json.Serialization.JsonPropertyName("address")]
    public string Address { get; set; } = string.Empty;

    /// <summary>
    /// Last successful log-on or use of a product from a customer address, in UTC.
    /// </summary>
    [JsonDocumentation("Last successful log-on or use of a product from a customer address, in UTC.", AvailableSince = "27.1")]
    [JsonProperty("lastSeenUtc")]
    [System.Text.Json.Serialization.JsonPropertyName("lastSeenUtc")]
    public DateTime? LastSeenUtc { get; set; }

    /// <summary>
    /// End of a block, in UTC; the receiver refuses the address until then.
    /// </summary>
    [JsonDocumentation("End of a block, in UTC; the receiver refuses the address until then.", AvailableSince = "27.1")]
    [JsonProperty("untilUtc")]
    [System.Text.Json.Serialization.JsonPropertyName("untilUtc")]
    public DateTime? UntilUtc { get; set; }

    /// <summary>
    /// Message code of the block, such as itgenack007.
    /// </summary>
    [JsonDocumentation("Message code of the block, such as itgenack007.", AvailableSince = "27.1")]
    [JsonProperty("reasonCode")]
    [System.Text.Json.Serialization.JsonPropertyName("reasonCode")]
    public string? ReasonCode { get; set; }

    /// <summary>
    /// Server and product that made the block.
    /// </summary>
    [JsonDocumentation("Server and product that made the block.", AvailableSince = "27.1")]
    [JsonProperty("origin")]
    [System.Text.Json.Serialization.JsonPropertyName("origin")]
    public string? Origin { get; set; }

    /// <summary>
    /// Language advised for a customer address, from its country and first subdivision as Draritix
    /// Customer Service knows them, such as nl for Flanders; absent when unknown. A receiver uses it
    /// to choose the language of a visitor without a language header, without asking Draritix
    /// Customer Service.
    /// </summary>
    [JsonDocumentation("Language advised for a customer address, from its country and first subdivision as Draritix Customer Service knows them, such as nl for Flanders; absent when unknown. A receiver uses it to choose the language of a visitor without a language header, without asking Draritix Customer Service.", Example="nl", AvailableSince = "27.1")]
    [JsonProperty("languageCode", NullValueHandling = NullValueHandling.Ignore)]
    [System.Text.Json.Serialization.JsonPropertyName("languageCode")]
    [System.Text.Json.Serialization.JsonIgnore(Condition = System.Text.Json.Serialization.JsonIgnoreCondition.WhenWritingNull)]
    public string? LanguageCode { get; set; }
}
