namespace Draritix.Web.Core.IpValidation.MaxMind;

using Draritix.Basics;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

/// <summary>
/// MaxMind Geolocation Insight names.
/// </summary>
[JsonDocumentation(
  "Many of the objects listed below include a names key. The value of that key is in turn an object which maps locale codes to a name in the appropriate language and script.",
  AvailableSince = "25.0"
)]
public class Names
{
  /// <summary>
  /// German.
  /// </summary>
  [JsonDocumentation(
    "German",
    AvailableSince = "25.0"
  )]
  [JsonProperty("de")]
  [JsonPropertyName("de")]
  public string de { get; set; }


  /// <summary>
  /// English.
  /// </summary>
  [JsonDocumentation(
    "English",
    AvailableSince = "25.0"
  )]
  [JsonProperty("en")]
  [JsonPropertyName("en")]
  public string en { get; set; }


  /// <summary>
  /// Español.
  /// </summary>
  [JsonDocumentation(
    "Spanish.",
    AvailableSince = "25.0"
  )]
  [JsonProperty("es")]
  [JsonPropertyName("es")]
  public string es { get; set; }


  /// <summary>
  /// French.
  /// </summary>
  [JsonDocumentation(
    "French.",
    AvailableSince = "25.0"
  )]
  [JsonProperty("fr")]
  [JsonPropertyName("fr")]
  public string fr { get; set; }


  /// <summary>
  /// Japanese.
  /// </summary>
  [JsonDocumentation(
    "Japanese.",
    AvailableSince = "25.0"
  )]
  [JsonProperty("ja")]
  [JsonPropertyName("ja")]
  public string ja { get; set; }


  /// <summary>
  /// Portuguese (Brazil).
  /// </summary>
  [JsonDocumentation(
    "Brazilian Portuguese.",
    AvailableSince = "25.0"
  )]
  [JsonProperty("pt-BR")]
  [JsonPropertyName("pt-BR")]
  public string ptBR { get; set; }


  /// <summary>
  /// Russian.
  /// </summary>
  [JsonDocumentation(
    "Russian.",
    AvailableSince = "25.0"
  )]
  [JsonProperty("ru")]
  [JsonPropertyName("ru")]
  public string ru { get; set; }


  /// <summary>
  /// Chinese (Simplified).
  /// </summary>
  [JsonDocumentation(
    "Chinese (simplified).",
    AvailableSince = "25.0"
  )]
  [JsonProperty("zh-CN")]
  [JsonPropertyName("zh-CN")]
  public string zhCN { get; set; }


  /// <summary>
  /// MetadataType.
  /// </summary>
  [JsonDocumentation(
    "Full name of the .NET type of this object, Draritix.Web.Core.IpValidation.MaxMind.Names, which tells a reader what shape the JSON has.",
    Example        = "Draritix.Web.Core.IpValidation.MaxMind.Names",
    AvailableSince = "25.0"
  )]
  [JsonProperty("MetadataType")]
  [JsonPropertyName("MetadataType")]
  public string MetadataType { get; } = typeof(Names).FullName;
}
