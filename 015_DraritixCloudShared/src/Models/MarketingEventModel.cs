/*
 * Holds a marketing event as a plain data object that serializes to the same JSON keys under both
 * Newtonsoft.Json and System.Text.Json, because every property carries a matching name for each.
 * Callers fill the settable properties, and ToString renders only the message code and text for
 * display or logging.
 */
using System.Text;
using System.Text.Json.Serialization;

using Draritix.Basics;

using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// Model of a raised marketing event.
/// </summary>
[JsonDocumentation("A raised marketing event, carrying its message and up to ten free parameters.", Title = "Marketing Event", AvailableSince = "22.0")]
public class MarketingEventModel
{
    /// <summary>
    /// The paired JsonProperty and JsonPropertyName attributes must keep the same name, or the two
    /// serializers would write different keys for this value.
    /// </summary>
    [JsonDocumentation("Message code identifying the kind of marketing event.", Example = "itgencld123", AvailableSince = "22.0")]
    [JsonProperty("MessageCode")]
    [JsonPropertyName("MessageCode")]
    public string? MessageCode { get; set; }

    /// <summary>
    /// Nothing here checks or limits these strings, so a null value stays null and is written
    /// according to the serializer's own null handling.
    /// </summary>
    [JsonDocumentation("Human-readable message text describing the marketing event.", Example = "Trial started.", AvailableSince = "22.0")]
    [JsonProperty("MessageText")]
    [JsonPropertyName("MessageText")]
    public string? MessageText { get; set; }

    /// <summary>
    /// RequestId is a string rather than a Guid, so any identifier format is carried as it is.
    /// </summary>
    [JsonDocumentation("Identifier of the request that triggered the marketing event.", Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301", AvailableSince = "22.0")]
    [JsonProperty("RequestId")]
    [JsonPropertyName("RequestId")]
    public string? RequestId { get; set; }

    /// <summary>
    /// The ten parameter slots are independent nullable strings, and ToString ignores them and
    /// RequestId, so they appear only in serialized output.
    /// </summary>
    [JsonDocumentation("First free parameter substituted into the message text.", AvailableSince = "25.0")]
    [JsonProperty("Parameter1")]
    [JsonPropertyName("Parameter1")]
    public string? Parameter1 { get; set; }

    [JsonDocumentation("Second free parameter substituted into the message text.", AvailableSince = "25.0")]
    [JsonProperty("Parameter2")]
    [JsonPropertyName("Parameter2")]
    public string? Parameter2 { get; set; }

    [JsonDocumentation("Third free parameter substituted into the message text.", AvailableSince = "25.0")]
    [JsonProperty("Parameter3")]
    [JsonPropertyName("Parameter3")]
    public string? Parameter3 { get; set; }

    [JsonDocumentation("Fourth free parameter substituted into the message text.", AvailableSince = "25.0")]
    [JsonProperty("Parameter4")]
    [JsonPropertyName("Parameter4")]
    public string? Parameter4 { get; set; }

    [JsonDocumentation("Fifth free parameter substituted into the message text.", AvailableSince = "25.0")]
    [JsonProperty("Parameter5")]
    [JsonPropertyName("Parameter5")]
    public string? Parameter5 { get; set; }

    [JsonDocumentation("Sixth free parameter substituted into the message text.", AvailableSince = "25.0")]
    [JsonProperty("Parameter6")]
    [JsonPropertyName("Parameter6")]
    public string? Parameter6 { get; set; }

    [JsonDocumentation("Seventh free parameter substituted into the message text.", AvailableSince = "25.0")]
    [JsonProperty("Parameter7")]
    [JsonPropertyName("Parameter7")]
    public string? Parameter7 { get; set; }

    [JsonDocumentation("Eighth free parameter substituted into the message text.", AvailableSince = "25.0")]
    [JsonProperty("Parameter8")]
    [JsonPropertyName("Parameter8")]
    public string? Parameter8 { get; set; }

    [JsonDocumentation("Ninth free parameter substituted into the message text.", AvailableSince = "25.0")]
    [JsonProperty("Parameter9")]
    [JsonPropertyName("Parameter9")]
    public string? Parameter9 { get; set; }

    [JsonDocumentation("Tenth free parameter substituted into the message text.", AvailableSince = "25.0")]
    [JsonProperty("Parameter10")]
    [JsonPropertyName("Parameter10")]
    public string? Parameter10 { get; set; }

    /// <summary>
    /// Get-only and initialized from typeof, so it always names this class, even for an instance of
    /// a subclass. With default serializer settings it is written to JSON but never set when
    /// reading JSON.
    /// </summary>
    [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.MarketingEventModel, which tells a reader what shape the JSON has.", Example = "Draritix.Cloud.Shared.Models.MarketingEventModel", AvailableSince = "24.0")]
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(MarketingEventModel).FullName;

    /// <inheritdoc />
    public override string ToString()
    {
        // 256 is only the starting capacity, and a longer code and text simply grow the builder.
        var result = new StringBuilder(256);

        // Appending a null string adds nothing, so a missing code gives " - Trial started." and a
        // missing code and text give " - ". A code of "itgencld123" with text "Trial started."
        // gives "itgencld123 - Trial started.".
        result.Append(MessageCode);
        result.Append(" - ");
        result.Append(MessageText);

        return result.ToString();
    }
}
