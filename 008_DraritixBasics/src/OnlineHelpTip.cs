/*
 * Plain data record for one online help tip, serialised under the same property names by
 * Newtonsoft.Json and System.Text.Json. Each property reads and writes its private field directly,
 * with no validation, change tracking or link between properties, so any rule about the values
 * must be kept by whoever fills the object.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;

namespace Draritix.Basics;

[JsonDocumentation("A single online help tip: its language, title, content and category tags, and the interaction counters that measure its use.", Title = "Online Help Tip", AvailableSince = "27.0")]
public class OnlineHelpTip
{
    /// <summary>
    /// Fields start at their defaults: null for the strings, dates and lists, false for the flags
    /// and zero for the count, so a new instance has no tags or blurbs collection until one is
    /// assigned.
    /// </summary>
    private string languageCode;
    private string title;
    private string readMoreUrl;
    private DateTime? createdUtc;
    private DateTime? modifiedUtc;
    private List<string> tags;
    private List<string> blurbs;
    private bool isQuestion;
    private bool hasAnswer;
    private int interactionCount;

    /// <summary>
    /// User Interface Language Code of the entry.
    /// </summary>
    [JsonDocumentation("User interface language code of the tip.", AvailableSince = "27.0", Example = "en")]
    [JsonProperty(PropertyName = "LanguageCode")]
    [System.Text.Json.Serialization.JsonPropertyName("LanguageCode")]
    public string LanguageCode
    {
      // No check is made that the value is a known language code.
      get => languageCode;
      set => languageCode = value;
    }


    /// <summary>
    /// Title of the entry.
    /// </summary>
    [JsonDocumentation("Title of the tip.", AvailableSince = "27.0")]
    [JsonProperty(PropertyName = "Title")]
    [System.Text.Json.Serialization.JsonPropertyName("Title")]
    public string Title
    {
      get => title;
      set => title = value;
    }


    /// <summary>
    /// Uri to full text.
    /// </summary>
    [JsonDocumentation("Address of the page with the full text of the tip.", AvailableSince = "27.0", Format = "uri")]
    [JsonProperty(PropertyName = "ReadMoreUrl")]
    [System.Text.Json.Serialization.JsonPropertyName("ReadMoreUrl")]
    public string ReadMoreUrl
    {
      // Kept as a plain string; it is not parsed or checked as a URI.
      get => readMoreUrl;
      set => readMoreUrl = value;
    }


    /// <summary>
    /// UTC date and time this entry was created.
    /// </summary>
    [JsonDocumentation("Date and time (UTC) the tip was created.", AvailableSince = "27.0", Example = "2026-01-01T00:00:00Z")]
    [JsonProperty(PropertyName = "CreatedUtc")]
    [System.Text.Json.Serialization.JsonPropertyName("CreatedUtc")]
    public DateTime? CreatedUtc
    {
      // Nullable, so null stands for an unknown time; no check makes this a UTC value or keeps it
      // earlier than ModifiedUtc.
      get => createdUtc;
      set => createdUtc = value;
    }


    /// <summary>
    /// UTC date and time this entry was last modified.
    /// </summary>
    [JsonDocumentation("Date and time (UTC) the tip was last modified.", AvailableSince = "27.0", Example = "2026-01-01T00:00:00Z")]
    [JsonProperty(PropertyName = "ModifiedUtc")]
    [System.Text.Json.Serialization.JsonPropertyName("ModifiedUtc")]
    public DateTime? ModifiedUtc
    {
      get => modifiedUtc;
      set => modifiedUtc = value;
    }

    /// <summary>
    /// Tags of entry.
    /// </summary>
    [JsonDocumentation("Tags classifying the tip, used to select tips relevant to a context.", AvailableSince = "27.0")]
    [JsonProperty(PropertyName = "Tags")]
    [System.Text.Json.Serialization.JsonPropertyName("Tags")]
    public List<string> Tags
    {
      // The setter stores the list reference itself, so later changes made through the caller's
      // list are visible here and the reverse.
      get => tags;
      set => tags = value;
    }


    /// <summary>
    /// Blurbs of entry.
    /// </summary>
    [JsonDocumentation("Short pieces of text making up the body of the tip.", AvailableSince = "27.0")]
    [JsonProperty(PropertyName = "Blurbs")]
    [System.Text.Json.Serialization.JsonPropertyName("Blurbs")]
    public List<string> Blurbs
    {
      // Same reference semantics as Tags; null and an empty list are both possible and distinct.
      get => blurbs;
      set => blurbs = value;
    }


    /// <summary>
    /// Is is a question?
    /// </summary>
    [JsonDocumentation("Whether the tip is phrased as a question.", AvailableSince = "27.0")]
    [JsonProperty(PropertyName = "IsQuestion")]
    [System.Text.Json.Serialization.JsonPropertyName("IsQuestion")]
    public bool IsQuestion
    {
      get => isQuestion;
      set => isQuestion = value;
    }


    /// <summary>
    /// Does it have an answer.
    /// </summary>
    [JsonDocumentation("Whether the tip has an answer; only relevant when the tip is a question.", AvailableSince = "27.0")]
    [JsonProperty(PropertyName = "HasAnswer")]
    [System.Text.Json.Serialization.JsonPropertyName("HasAnswer")]
    public bool HasAnswer
    {
      // Stored independently of IsQuestion, so a tip that is not a question can still carry true
      // here.
      get => hasAnswer;
      set => hasAnswer = value;
    }


    /// <summary>
    /// Number of interactions.
    /// </summary>
    [JsonDocumentation("Number of times the tip was interacted with.", AvailableSince = "27.0")]
    [JsonProperty(PropertyName = "InteractionCount")]
    [System.Text.Json.Serialization.JsonPropertyName("InteractionCount")]
    public int InteractionCount
    {
      // Any int is accepted, including negative values; nothing here increments the counter.
      get => interactionCount;
      set => interactionCount = value;
    }
}
