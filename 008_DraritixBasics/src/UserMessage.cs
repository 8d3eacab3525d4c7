using Newtonsoft.Json;
using System.Text.Json.Serialization;
using System.Text;

namespace Draritix.Basics;

/// <summary>
/// User message.
/// </summary>
[JsonDocumentation("A single user message to display to the end user: its severity, text, natural key and optional call-to-action, with the display frequency limits that govern it.",
    Title="User Message",
    AvailableSince="17.32")]
public sealed class UserMessage 
{
    /// <summary>
    /// Level, being Ixxx, Dxxx, Wxxx, Exxx, Sxxx, Fxxx or Axxx where:
    ///
    /// <list type="bullet">
    /// <item>A (Advertorial)</item>
    /// <item>F (Fatal/Failure)</item>
    /// <item>S (System errors)</item>
    /// <item>E (Error)</item>
    /// <item>W (Warning)</item>
    /// <item>I (Normal Information)</item>
    /// <item>D (Additional Information)</item>
    /// </list>
    /// </summary>
    [JsonDocumentation("Level of the message, such as Error, Warning, Information, Debug or Advertorial.",
        AvailableSince = "17.32")]
    [JsonProperty("Level")]
    [JsonPropertyName("Level")]
    public string Level { get; set; }

    /// <summary>
    /// The Ixx, Dxx, Wxx and Exx of the messages are mapped to a smaller set Error, Warning and Information.
    /// </summary>
    [JsonDocumentation("Level of the message, mapped to the smaller Error/Warning/Information set.",
        AvailableSince="17.32")]
    [JsonProperty("MessageType")]
    [JsonPropertyName("MessageType")]
    public MessageType MessageType =>
        Level switch
            {
                "E" => MessageType.Error,
                "S" => MessageType.Security,
                "W" => MessageType.Warning,
                "I" => MessageType.Information,
                "D" => MessageType.Information,
                "M" => MessageType.Information,
                // Unspecified defaults to information.
                _ => Fatal ? MessageType.Error : MessageType.Information,
            };

    /// <summary>
    /// The unique identifier of the message.
    /// </summary>
    [JsonDocumentation("Code of the message.",
        AvailableSince="17.32")]
    [JsonProperty("MessageCode")]
    [JsonPropertyName("MessageCode")]
    public string MessageCode { get; set; }

    /// <summary>
    /// The message to be displayed on the screen.
    /// </summary>
    [JsonDocumentation("Text of the message.",
        AvailableSince="17.32")]
    [JsonProperty("Text")]
    [JsonPropertyName("Text")]
    public string Text { get; set; }

    /// <summary>
    /// Kind of Request.
    /// </summary>
    [JsonDocumentation("Kind of request the message concerns.",
        AvailableSince="27.0")]
    [JsonProperty("KindRequest")]
    [JsonPropertyName("KindRequest")]
    public string KindRequest { get; set; }

    /// <summary>
    /// Messages can be related to a specific information reference, designated by text.
    /// </summary>
    [JsonDocumentation("Natural key of the record the message concerns.",
        AvailableSince="27.0")]
    [JsonProperty("NaturalKey")]
    [JsonPropertyName("NaturalKey")]
    public string NaturalKey { get; set; }

    /// <summary>
    /// If true, application is deactivated.
    /// </summary>
    [JsonDocumentation("Whether the message indicates a fatal problem that should cause the application to deactivate.",
        AvailableSince="17.32")]
    [JsonProperty("Fatal")]
    [JsonPropertyName("Fatal")]
    public bool Fatal { get; set; }

    /// <summary>
    /// The unique identifier of the message.
    /// Obsoleted.
    /// </summary>
    [JsonDocumentation("Unique identifier of the message; obsoleted, superseded by Label.",
        AvailableSince="17.32")]
    [JsonProperty("Id")]
    [JsonPropertyName("Id")]
    public decimal? Id { get; set; }

    /// <summary>
    /// The textual unique identifier of the message.
    /// </summary>
    [JsonDocumentation("Unique text label of the message.",
        AvailableSince="22.0")]
    [JsonProperty("Label")]
    [JsonPropertyName("Label")]
    public string Label { get; set; }

    /// <summary>
    /// Button text of the action 1.
    /// </summary>
    [JsonDocumentation("Text of the button of the message's first action.",
        AvailableSince="22.0")]
    [JsonProperty("Action1Text")]
    [JsonPropertyName("Action1Text")]
    public string Action1Text { get; set; }

    /// <summary>
    /// URL of the action 1.
    /// </summary>
    [JsonDocumentation("Address opened by the message's first action.",
        Format = "uri",
        AvailableSince="22.0")]
    [JsonProperty("Action1Url")]
    [JsonPropertyName("Action1Url")]
    public string Action1Url { get; set; }

    /// <summary>
    /// Maximum number of times the message can be shown.
    /// </summary>
    [JsonDocumentation("Maximum number of times the message may be displayed.",
        AvailableSince="17.32")]
    [JsonProperty("MaxNumberOfShows")]
    [JsonPropertyName("MaxNumberOfShows")]
    public int? MaxNumberOfShows { get; set; }

    /// <summary>
    /// Minimum number of seconds between two shows of the same message.
    /// </summary>
    [JsonDocumentation("Minimum time, in seconds, between two displays of the message.",
        AvailableSince="17.32")]
    [JsonProperty("TimeBetweenShowsSec")]
    [JsonPropertyName("TimeBetweenShowsSec")]
    public int? TimeBetweenShowsSec { get; set; }

    /// <summary>
    /// Is Action 1 set correctly.
    /// </summary>
    [JsonDocumentation("Whether the message has a first action, that is, both its text and address are set.",
        AvailableSince="22.0")]
    [JsonProperty("HasAction1")]
    [JsonPropertyName("HasAction1")]
    public bool HasAction1 => !string.IsNullOrEmpty(Action1Url) && !string.IsNullOrEmpty(Action1Text);

    /// <summary>
    /// Moment (in UTC) the message object was instantiated.
    /// Can be used by callers for prioritization.
    /// </summary>
    [JsonDocumentation("Date and time (UTC) the message was instantiated.",
        Example = "2026-01-01T00:00:00Z",
        AvailableSince="17.32")]
    [JsonProperty("Instantiated")]
    [JsonPropertyName("Instantiated")]
    public DateTime InstantiatedUtc { get; } = DateTime.UtcNow;

    /// <summary>
    /// Full name of the .NET type this object serializes; a stable discriminator for clients and agents.
    /// </summary>
    [JsonDocumentation("Full name of the .NET type of this object, Draritix.Basics.UserMessage, which tells a reader what shape the JSON has.",
        AvailableSince = "24.0",
        Example = "Draritix.Basics.UserMessage")]
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(UserMessage).FullName;

    /// <summary>
    /// Textual representation.
    /// </summary>
    public string GetDisplayText()
    {
        // Capacity is a size hint only: the text lengths plus 1 for the separator between them.
        // AppendSeparated is assumed to skip empty parts, so the result can be empty.
        var sb = new StringBuilder(
            (Text?.Length ?? 0) +
            (KindRequest?.Length ?? 0) +
            1)
            .AppendSeparated(Text, " ")
            .AppendSeparated(KindRequest, " ");

        return sb.ToString();
    }

    /// <summary>
    /// Textual representation.
    /// </summary>
    public override string ToString()
    {
        // The extra 64 leaves room for the fixed parts besides Text and MessageCode: the fatal
        // marker, the type name, separators, kind, natural key and Id.
        var sb = new StringBuilder(
                (Text?.Length ?? 0) +
                (MessageCode?.Length ?? 0) +
                64);

        // The fatal marker comes before the type so it leads the line, e.g. "FATAL! Error E001:
        // Disk full".
        if (Fatal)
            sb.Append("FATAL! ");

        // Appends the mapped MessageType, not the raw Level, so unknown levels show as
        // Information, or as Error when Fatal is set.
        sb.Append(MessageType);

        // The colon is written only with a code, so a message without a code reads "Warning Text"
        // instead of "Warning: Text".
        if (!string.IsNullOrEmpty(MessageCode))
        {
            sb.Append(" ");
            sb.Append(MessageCode);
            sb.Append(":");
        }

        if (!string.IsNullOrEmpty(Text))
        {
            sb.Append(" ");
            sb.Append(Text);
        }

        if (!string.IsNullOrEmpty(KindRequest))
        {
            sb.Append(" ");
            sb.Append(KindRequest);
        }

        if (!string.IsNullOrEmpty(NaturalKey))
        {
            sb.Append(" (");

            sb.Append(NaturalKey);
            sb.Append(")");
        }

        // Id is obsolete but still printed when set, so older messages stay identifiable in logs;
        // the decimal is formatted with the current culture.
        if (Id != null)
        {
            sb.Append(" (");

            sb.Append(Id);
            sb.Append(")");
        }

        return sb.ToString();
    }
}
