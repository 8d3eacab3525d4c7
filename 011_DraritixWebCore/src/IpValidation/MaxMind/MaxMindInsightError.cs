namespace Draritix.Web.Core.IpValidation.MaxMind;

using Draritix.Basics;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

/// <summary>
/// MaxMind Geolocation Insight error.
/// </summary>
[JsonDocumentation(
  "An error returned by the MaxMind GeoIP2 Insight API in place of a successful response.",
  Title          = "MaxMind Insight Error",
  AvailableSince = "25.0"
)]
public class MaxMindInsightError
{
  /// <summary>
  /// Code.
  /// </summary>
  [JsonDocumentation(
    "Code identifying the error, as defined by the MaxMind GeoIP2 Insight API.",
    AvailableSince = "25.0"
  )]
  [JsonProperty("code")]
  [JsonPropertyName("code")]
  public string Code { get; set; }


  /// <summary>
  /// Error.
  /// </summary>
  [JsonDocumentation(
    "Human-readable text of the error, as defined by the MaxMind GeoIP2 Insight API.",
    AvailableSince = "25.0"
  )]
  [JsonProperty("error")]
  [JsonPropertyName("error")]
  public string Message { set; get; }


  /// <summary>
  /// MetadataType.
  /// </summary>
  [JsonDocumentation(
    "Full name of the .NET type of this object, Draritix.Web.Core.IpValidation.MaxMind.MaxMindInsightError, which tells a reader what shape the JSON has.",
    Example        = "Draritix.Web.Core.IpValidation.MaxMind.MaxMindInsightError",
    AvailableSince = "25.0"
  )]
  [JsonProperty("MetadataType")]
  [JsonPropertyName("MetadataType")]
  public string MetadataType { get; } = typeof(MaxMindInsightError).FullName;
}
