using System;
using System.Collections.Generic;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// The content state of one public web page in one language: the hash of its Markdown
/// and when that hash last changed, which the page states as its change date and its
/// sitemap entry as lastmod.
/// </summary>
[JsonDocumentation(Title = "Web Page State", AvailableSince = "27.1")]
public class WebPageStateModel
{
  /// <summary>
  /// Full name of the .NET type of this object,
  /// <c>Draritix.Cloud.Shared.Models.WebPageStateModel</c>,
  /// which tells a reader what shape the JSON has.
  /// </summary>
  [JsonDocumentation(Example = "Draritix.Cloud.Shared.Models.WebPageStateModel", AvailableSince = "27.1")]
  [Newtonsoft.Json.JsonProperty("MetadataType")]
  [System.Text.Json.Serialization.JsonPropertyName("MetadataType")]
  public string MetadataType { get; } = typeof(WebPageStateModel).FullName;


  /// <summary>
  /// Path of the page without host, query and .md; the language is part of it.
  /// </summary>
  [JsonDocumentation(Example = "/nl/exactonline", AvailableSince = "27.1")]
  [Newtonsoft.Json.JsonProperty("Path")]
  [System.Text.Json.Serialization.JsonPropertyName("Path")]
  [ObtaRelbaseColumnName("path")]
  public string Path { get; set; }


  /// <summary>
  /// Language the page is written in, as stated by the page.
  /// </summary>
  [JsonDocumentation(Example = "nl", AvailableSince = "27.1")]
  [Newtonsoft.Json.JsonProperty("LanguageCode")]
  [System.Text.Json.Serialization.JsonPropertyName("LanguageCode")]
  [ObtaRelbaseColumnName("language_code")]
  public string LanguageCode { get; set; }


  /// <summary>
  /// SHA-256 in hexadecimal of the Markdown of the page
  /// without front matter and without its volatile parts.
  /// </summary>
  [JsonDocumentation(Example = "9f86d081884c7d659a2feaa0c55ad015a3bf4f1b2b0b822cd15d6c15b0f00a08", AvailableSince = "27.1")]
  [Newtonsoft.Json.JsonProperty("ContentHash")]
  [System.Text.Json.Serialization.JsonPropertyName("ContentHash")]
  [ObtaRelbaseColumnName("content_hash")]
  public string ContentHash { get; set; }


  /// <summary>
  /// Moment in UTC the hash was first seen with its current value.
  /// On a report, the date the site computed for a page not seen before;
  /// the service ignores it for a page it knows.
  /// </summary>
  [JsonDocumentation(Example = "2026-11-17T18:00:00Z", AvailableSince = "27.1")]
  [Newtonsoft.Json.JsonProperty("DateContentChangedUtc")]
  [System.Text.Json.Serialization.JsonPropertyName("DateContentChangedUtc")]
  [ObtaRelbaseColumnName("date_content_changed")]
  public DateTime? DateContentChangedUtc { get; set; }
}


/// <summary>
/// The content states of public web pages of one site, as reported by the site or answered by the service.
/// </summary>
[JsonDocumentation(Title = "Web Page States", AvailableSince = "27.1")]
public class WebPageStatesModel
{
  /// <summary>
  /// Full name of the .NET type of this object,
  /// <c>Draritix.Cloud.Shared.Models.WebPageStatesModel</c>,
  /// which tells a reader what shape the JSON has.
  /// </summary>
  [JsonDocumentation(Example = "Draritix.Cloud.Shared.Models.WebPageStatesModel", AvailableSince = "27.1")]
  [Newtonsoft.Json.JsonProperty("MetadataType")]
  [System.Text.Json.Serialization.JsonPropertyName("MetadataType")]
  public string MetadataType { get; } = typeof(WebPageStatesModel).FullName;


  /// <summary>
  /// The page states.
  /// </summary>
  [JsonDocumentation(AvailableSince = "27.1")]
  [Newtonsoft.Json.JsonProperty("Pages")]
  [System.Text.Json.Serialization.JsonPropertyName("Pages")]
  public List<WebPageStateModel> Pages { get; set; } = [];
}
