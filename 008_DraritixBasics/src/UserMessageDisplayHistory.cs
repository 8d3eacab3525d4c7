/*
 * Holds one entry of the locally kept display history: the key of a shown message, when and by
 * which application it was shown, and a copy of the message's content and display limits at that
 * moment. Entries are built by the history's RegisterDisplay and kept in its Messages list.
 * Maintenance drops an entry once its DisplayStartUtc is more than 30 days old. The entries are
 * written and read as JSON by both Newtonsoft.Json and System.Text.Json, which is why each
 * property carries attributes for both.
 */
using System.Text.Json.Serialization;
using Newtonsoft.Json;
using static System.ComponentModel.DefaultValueAttribute;

namespace Draritix.Basics;

[JsonDocumentation(
    Title = "User Message Display History",
    Description = "Record of one past display of a user message: when and by which application it was shown, and "
    + "a copy of the message content at that time.",
    AvailableSince = "17.32")]
public class UserMessageDisplayHistory
{
    /// <summary>
    /// Get-only with an initializer, so both serializers write it but neither sets it when reading.
    /// Its value always comes from the type itself, whatever the JSON held.
    /// </summary>
    [JsonDocumentation(
        Description = "Full name of the .NET type of this object, Draritix.Basics.UserMessageDisplayHistory, "
        + "which tells a reader what shape the JSON has.",
        Example = "Draritix.Basics.UserMessageDisplayHistory",
        AvailableSince = "24.0")]
    [JsonProperty(nameof(MetadataType))]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(MetadataType))]
    public string MetadataType { get; } = typeof(UserMessageDisplayHistory).FullName;

    /// <summary>
    /// Parameterless constructor that the serializers use when reading stored entries back.
    /// </summary>
    public UserMessageDisplayHistory()
    {
    }

    /// <summary>
    /// Used when a display is recorded, with the key already chosen by the caller: the message
    /// label, or an ID key when there is no label. It can still be null or empty when the message
    /// had neither.
    /// </summary>
    public UserMessageDisplayHistory(
        string label)
    {
        Label = label;
    }

    /// <summary>
    /// Label is the key that the display check matches on when counting earlier displays. Label,
    /// DisplayStartUtc and ApplicationNameAndVersion are written in the order 10, 20, 30.
    /// Properties with no order value, such as MessageCode, sort before them in both serializers.
    /// </summary>
    [JsonDocumentation(
        Description = "Unique text label of the message that was displayed.",
        AvailableSince = "22.0")]
    [JsonProperty(nameof(Label),
        Order = 10)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(Label))]
    [System.Text.Json.Serialization.JsonPropertyOrder(
        10)]
    public string Label { get; set; }

    /// <summary>
    /// Maintenance compares this against the current UTC time minus 30 days. The newest value per
    /// label is the last display used for the interval check, so it must hold UTC to compare
    /// correctly.
    /// </summary>
    [JsonDocumentation(
        Description = "Date and time (UTC) the message display started.",
        Example = "2026-01-01T00:00:00Z",
        AvailableSince = "17.32")]
    [JsonProperty(nameof(DisplayStartUtc),
        Order = 20)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(DisplayStartUtc))]
    [System.Text.Json.Serialization.JsonPropertyOrder(
        20)]
    public DateTime DisplayStartUtc { get; set; }

    [JsonDocumentation(
        Description = "Name and version of the application that showed the message.",
        AvailableSince = "17.32")]
    [JsonProperty(nameof(ApplicationNameAndVersion),
        Order = 30)]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(ApplicationNameAndVersion))]
    [System.Text.Json.Serialization.JsonPropertyOrder(
        30)]
    public string ApplicationNameAndVersion { get; set; }

    [JsonDocumentation(
        Description = "Code of the message that was displayed.",
        AvailableSince = "22.0")]
    [JsonProperty(nameof(MessageCode))]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(MessageCode))]
    public string MessageCode { get; set; }

    [JsonDocumentation(
        Description = "Text of the message that was displayed.",
        AvailableSince = "22.0")]
    [JsonProperty(nameof(Text))]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(Text))]
    public string Text { get; set; }

    [JsonDocumentation(
        Description = "Kind of request the message concerned.",
        AvailableSince = "27.0")]
    [JsonProperty(nameof(KindRequest))]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(KindRequest))]
    public string KindRequest { get; set; }

    [JsonDocumentation(
        Description = "Natural key of the record the message concerned.",
        AvailableSince = "27.0")]
    [JsonProperty(nameof(NaturalKey))]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(NaturalKey))]
    public string NaturalKey { get; set; }

    [JsonDocumentation(
        Description = "Whether the message indicated a fatal problem that should cause the application to deactivate.",
        AvailableSince = "22.0")]
    [JsonProperty(nameof(Fatal))]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(Fatal))]
    public bool Fatal { get; set; }

    [JsonDocumentation(
        Description = "Text of the button of the message's first action.",
        AvailableSince = "22.0")]
    [JsonProperty(nameof(Action1Text))]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(Action1Text))]
    public string Action1Text { get; set; }

    [JsonDocumentation(
        Description = "Address opened by the message's first action.",
        AvailableSince = "22.0",
        Format = "uri")]
    [JsonProperty(nameof(Action1Url))]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(Action1Url))]
    public string Action1Url { get; set; }

    /// <summary>
    /// Copied from the message when it was shown. The display check reads the limit from the
    /// current message, not from these stored copies.
    /// </summary>
    [JsonDocumentation(
        Description = "Maximum number of times the message may be displayed.",
        AvailableSince = "22.0")]
    [JsonProperty(nameof(MaxNumberOfShows))]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(MaxNumberOfShows))]
    public int? MaxNumberOfShows { get; set; }

    /// <summary>
    /// Also only a copy at display time; a null value here means the message had no interval set.
    /// </summary>
    [JsonDocumentation(
        Description = "Minimum time, in seconds, between two displays of the message.",
        AvailableSince = "22.0")]
    [JsonProperty(nameof(TimeBetweenShowsSec))]
    [System.Text.Json.Serialization.JsonPropertyName(nameof(TimeBetweenShowsSec))]
    public int? TimeBetweenShowsSec { get; set; }
}
