namespace Draritix.Web.Core.SpamHaus;

using Draritix.Basics;

using Newtonsoft.Json;

using System.Text.Json.Serialization;

/// <summary>
/// The shared metadata record of a Spamhaus DROP list: its size, record count, timestamp and
/// copyright/terms text, as published in the list's own JSON files.
/// </summary>
[JsonDocumentation(
    "The shared metadata record of a Spamhaus DROP list: its size, record count, timestamp and copyright/terms text, as published in the list's own JSON files.",
    Title = "Spamhaus List Item",
    AvailableSince = "25.0")]
public abstract class SpamHausListItem
{
    /// <summary>
    /// Record type, always "metadata".
    /// </summary>
    [JsonDocumentation("Record type, always \"metadata\".", Example = "metadata", AvailableSince = "25.0")]
    [JsonProperty("type")]
    [JsonPropertyName("type")]
    public string Type { get; set; }

    /// <summary>
    /// Moment the list was generated, as a UNIX timestamp.
    /// </summary>
    [JsonDocumentation("Moment the list was generated, as a UNIX timestamp.", AvailableSince = "25.0")]
    [JsonProperty("timestamp")]
    [JsonPropertyName("timestamp")]
    public int Timestamp { get; set; }

    /// <summary>
    /// Number of entries in the list.
    /// </summary>
    [JsonDocumentation("Number of entries in the list.", AvailableSince = "25.0")]
    [JsonProperty("size")]
    [JsonPropertyName("size")]
    public int Size { get; set; }

    /// <summary>
    /// Number of records in the list, including the metadata record itself.
    /// </summary>
    [JsonDocumentation("Number of records in the list, including the metadata record itself.", AvailableSince = "25.0")]
    [JsonProperty("records")]
    [JsonPropertyName("records")]
    public int RecordCount { get; set; }

    /// <summary>
    /// Copyright message published by Spamhaus with the list.
    /// </summary>
    [JsonDocumentation("Copyright message published by Spamhaus with the list.", AvailableSince = "25.0")]
    [JsonProperty("copyright")]
    [JsonPropertyName("copyright")]
    public string Copyright { get; set; }

    /// <summary>
    /// Terms of use published by Spamhaus with the list.
    /// </summary>
    [JsonDocumentation("Terms of use published by Spamhaus with the list.", AvailableSince = "25.0")]
    [JsonProperty("terms")]
    [JsonPropertyName("terms")]
    public string Terms { get; set; }

    /// <summary>
    /// Key of the list this item belongs to.
    /// </summary>
    public abstract string Key { get; }
}
