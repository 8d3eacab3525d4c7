/*
 * Holds a sales event as a plain data object whose properties serialize under identical JSON keys
 * with Newtonsoft.Json and System.Text.Json. ToString renders only the message code and text.
 */
using System.Text;
using System.Text.Json.Serialization;

using Draritix.Basics;

using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// Model of a raised sales event.
/// </summary>
[JsonDocumentation("A raised sales event, carrying its message and the e-mail address of the person it concerns.", Title = "Sales Event", AvailableSince = "22.0")]
public class SalesEventModel
{
    [JsonDocumentation("Message code identifying the kind of sales event.", Example = "itgencld123", AvailableSince = "22.0")]
    [JsonProperty("MessageCode")]
    [JsonPropertyName("MessageCode")]
    public string? MessageCode { get; set; }

    [JsonDocumentation("Human-readable message text describing the sales event.", Example = "Trial converted to paid subscription.", AvailableSince = "22.0")]
    [JsonProperty("MessageText")]
    [JsonPropertyName("MessageText")]
    public string? MessageText { get; set; }

    /// <summary>
    /// RequestId is a string rather than a Guid, so any identifier format is accepted as it is.
    /// </summary>
    [JsonDocumentation("Identifier of the request that triggered the sales event.", Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301", AvailableSince = "22.0")]
    [JsonProperty("RequestId")]
    [JsonPropertyName("RequestId")]
    public string? RequestId { get; set; }

    /// <summary>
    /// EmailAddress is an unchecked nullable string that is serialized but left out of ToString.
    /// </summary>
    [JsonDocumentation("E-mail address of the person this sales event concerns.", Example = "user@example.com", AvailableSince = "22.0")]
    [JsonProperty("EmailAddress")]
    [JsonPropertyName("EmailAddress")]
    public string? EmailAddress { get; set; }

    /// <summary>
    /// Get-only with a typeof initializer, so it always names this class. With default settings it
    /// is written to JSON but never set when reading JSON.
    /// </summary>
    [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.SalesEventModel, which tells a reader what shape the JSON has.", Example = "Draritix.Cloud.Shared.Models.SalesEventModel", AvailableSince = "24.0")]
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(SalesEventModel).FullName;

    /// <inheritdoc />
    public override string ToString()
    {
        var result = new StringBuilder(256);

        // A null code or text appends nothing, so "itgencld123" with null text gives "itgencld123
        // - ".
        result.Append(MessageCode);
        result.Append(" - ");
        result.Append(MessageText);

        return result.ToString();
    }
}
