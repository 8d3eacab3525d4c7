namespace Draritix.Web.Core.IpValidation.MaxMind;

using Draritix.Basics;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

/// <summary>
/// MaxMind Geolocation Insight administrative subdivision information.
/// </summary>
[JsonDocumentation(
  "A array of JSON objects. Each of these objects contains details about a subdivision of the country in which the IP address resides. Subdivisions are arranged from largest to smallest.",
  AvailableSince = "25.0"
)]
public class Subdivision
{
  /// <summary>
  /// Confidence.
  /// </summary>
  [JsonDocumentation(
    "A value from 0-100 representing our confidence that the region is correct.",
    AvailableSince = "25.0"
  )]
  [JsonProperty("confidence")]
  [JsonPropertyName("confidence")]
  public int? Confidence { get; set; }


  /// <summary>
  /// GeoNameId.
  /// </summary>
  [JsonDocumentation(
    "A unique identifier for the region as specified by GeoNames.",
    AvailableSince = "25.0"
  )]
  [JsonProperty("geoname_id")]
  [JsonPropertyName("geoname_id")]
  public int? GeoNameId { get; set; }


  /// <summary>
  /// IsoCode.
  /// </summary>
  [JsonDocumentation(
    "A string of up to three characters containing the region-portion of the ISO 3166-2 code for the region associated with the IP address.",
    AvailableSince = "25.0"
  )]
  [JsonProperty("iso_code")]
  [JsonPropertyName("iso_code")]
  public string IsoCode { get; set; }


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
