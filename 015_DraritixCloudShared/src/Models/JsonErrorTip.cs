namespace Draritix.Cloud.Shared.Models;

using Basics;

using Newtonsoft.Json;

using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

/// <summary>
/// A single online help tip matched to an error or informational message, together with the data
/// needed to list it and to decide where its full text is read.
/// </summary>
[JsonDocumentation("A single online help tip matched to an error or informational message, " +
                   "with its blurbs, tags and, if question-based, whether it has an answer.",
                   Title = "Json Error Tip",
                   AvailableSince = "26.0")]
public class JsonErrorTip
{
    /// <summary>
    /// Language code this tip's text is written in.
    /// </summary>
    [JsonDocumentation("Language code this tip's text is written in.",
                       Example = "nl-NL",
                       AvailableSince = "26.0")]
    [JsonProperty("LanguageCode")]
    [JsonPropertyName("LanguageCode")]
    public string LanguageCode { get; set; }

    /// <summary>
    /// Title of this tip.
    /// </summary>
    [JsonDocumentation("Title of this tip.",
                       Example = "Why do I get access denied?",
                       AvailableSince = "26.0")]
    [JsonProperty("Title")]
    [JsonPropertyName("Title")]
    public string Title { get; set; }

    /// <summary>
    /// URL where the full text of this tip can be read.
    /// </summary>
    [JsonDocumentation("URL where the full text of this tip can be read.",
                       Format = "uri",
                       Example = "https://forums.example/t/why-access-denied",
                       AvailableSince = "26.0")]
    [JsonProperty("ReadMoreUrl")]
    [JsonPropertyName("ReadMoreUrl")]
    public string ReadMoreUrl { get; set; }

    /// <summary>
    /// Date and time in UTC at which this tip was created.
    /// </summary>
    [JsonDocumentation("Date and time in UTC at which this tip was created.",
                       Example = "2026-01-15T10:00:00Z",
                       AvailableSince = "26.0")]
    [JsonProperty("CreatedUtc")]
    [JsonPropertyName("CreatedUtc")]
    public DateTime? CreatedUtc { get; set; }

    /// <summary>
    /// Date and time in UTC at which this tip was last modified.
    /// </summary>
    [JsonDocumentation("Date and time in UTC at which this tip was last modified.",
                       Example = "2026-06-01T08:00:00Z",
                       AvailableSince = "26.0")]
    [JsonProperty("ModifiedUtc")]
    [JsonPropertyName("ModifiedUtc")]
    public DateTime? ModifiedUtc { get; set; }

    /// <summary>
    /// Tags associated with this tip; used to match it to a message.
    /// </summary>
    [JsonDocumentation("Tags associated with this tip, used to match it to a message.",
                       Example = "access-denied",
                       AvailableSince = "26.0")]
    [JsonProperty("Tags")]
    [JsonPropertyName("Tags")]
    public List<string> Tags { get; set; }

    /// <summary>
    /// Short excerpts of this tip's text, shown as a preview.
    /// </summary>
    [JsonDocumentation("Short excerpts of this tip's text shown as a preview.",
                       AvailableSince = "26.0")]
    [JsonProperty("Blurbs")]
    [JsonPropertyName("Blurbs")]
    public List<string> Blurbs { get; set; }

    /// <summary>
    /// Whether this tip is a forum question rather than a wiki article.
    /// </summary>
    [JsonDocumentation("Whether this tip is a forum question rather than a wiki article.",
                       AvailableSince = "26.0")]
    [JsonProperty("IsQuestion")]
    [JsonPropertyName("IsQuestion")]
    public bool IsQuestion { get; set; }

    /// <summary>
    /// Whether this tip has an accepted answer; meaningful only when <see cref="IsQuestion"/> is set.
    /// </summary>
    [JsonDocumentation("Whether this tip has an accepted answer, meaningful only when it is question-based.",
                       AvailableSince = "26.0")]
    [JsonProperty("HasAnswer")]
    [JsonPropertyName("HasAnswer")]
    public bool HasAnswer { get; set; }
}
