using System.Text.Json.Serialization;

using Draritix.Basics;

using Newtonsoft.Json;

namespace Draritix.Data;

/// <summary>
/// One cached HTTP response: the URL it was fetched from and the content received.
/// </summary>
[JsonDocumentation("One cached HTTP response: the URL it was fetched from and the content received.", Title = "URL Cache Entry", AvailableSince = "17.32")]
public class UrlCacheEntryValue
{
  /// <summary>
  /// Creates a new identifier value.
  /// </summary>
  /// <param name="url">Address the content was fetched from.</param>
  /// <param name="content">Content received from 'Url'.</param>
  public UrlCacheEntryValue(string url, string? content)
  {
    // Content may be null, so an entry can exist for an address even when nothing was received.
    Url = url;
    Content = content;
  }

  /// <summary>
  /// Full name of the .NET type of this object, Draritix.Data.UrlCacheEntryValue,
  /// which tells a reader what shape the JSON has.
  /// </summary>
  [JsonDocumentation("Full name of the .NET type of this object, Draritix.Data.UrlCacheEntryValue, which tells a reader what shape the JSON has.", Example = "Draritix.Data.UrlCacheEntryValue", AvailableSince = "24.0")]
  [JsonProperty("MetadataType")]
  [JsonPropertyName("MetadataType")]
  public string MetadataType { get; } = typeof(UrlCacheEntryValue).FullName!;

  /// <summary>
  /// Address the content was fetched from.
  /// </summary>
  [JsonDocumentation("Address the content was fetched from.", Format = "uri", AvailableSince = "17.32")]
  [JsonProperty(PropertyName = "u")]
  [JsonPropertyName("u")]
  public string Url { get; set; }

  /// <summary>
  /// Content received from 'Url'.
  /// </summary>
  [JsonDocumentation("Content received from 'Url'.", AvailableSince = "17.32")]
  [JsonProperty(PropertyName = "c")]
  [JsonPropertyName("c")]
  public string? Content { get; set; }
}
