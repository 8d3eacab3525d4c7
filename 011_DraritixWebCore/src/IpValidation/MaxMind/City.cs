namespace Draritix.Web.Core.IpValidation.MaxMind;

using Draritix.Basics;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

/// <summary>
/// MaxMind Geolocation Insight city information.
/// </summary>
[JsonDocumentation(
  "A JSON object containing details about the city associated with the IP address.",
  AvailableSince = "25.0"
)]
public class City
{
  /// <summary>
  /// Confidence.
  /// </summary>
  [JsonDocumentation(
    "A value from 0-100 representing our confidence that the city is correct.",
    AvailableSince = "25.0"
  )]
  [JsonProperty("confidence")]
  [JsonPropertyName("confidence")]
  public int? Confidence { get; set; }


  /// <summary>
  /// GeoNameId.
  /// </summary>
  [JsonDocumentation(
    "A unique identifier for the city as specified by GeoNames.",
    AvailableSince = "25.0"
  )]
  [JsonProperty("geoname_id")]
  [JsonPropertyName("geoname_id")]
  public int? GeoNameId { get; set; }


  /// <summary>
  /// Names.
  /// </summary>
  [JsonDocumentation(
    "A map from locale codes, such as en, to the localized names for the feature.",
    AvailableSince = "25.0"
  )]
  [JsonProperty("names")]
  [JsonPropertyName("names")]
  public Names Names { get; set; }
}
